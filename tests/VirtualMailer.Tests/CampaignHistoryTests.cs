/*
 * Seeds one campaign with an older pass of one message and a newer pass of three, then opens its
 * history through the editor and checks the pass grid, the summary label and the message grid for
 * each pass. The editor is never shown: its Load handler and its History button are reached
 * through private members by reflection. The check passed to Run returns false until the history
 * form is open, and ends by clicking its Close button.
 */
using System;
using System.Linq;
using System.Reflection;
using Telerik.WinControls.UI;
using VirtualMailer.FormsCampaignHistory;
using Xunit;
using static VirtualMailer.Tests.FormDriver;

namespace VirtualMailer.Tests
{
    // A campaign's send history, opened from the campaign editor's History button.
    [Collection("Database file")]
    public class CampaignHistoryTests : FreshDatabase
    {
        // The passes newest first, and for the one picked each message's state from its SentMessage, its opens in
        // TrackingLogs and its bounce in BounceEvents.
        [Fact]
        public void HistoryShowsThePassesAndEachMessagesStateFromItsOpensAndBounces()
        {
            // Declared outside the context so its ID, set when the context saves, can still be
            // used once the context is gone.
            Campaign campaign;
            using (var db = new ZenvaNoMailerEntities())
            {
                campaign = db.Campaigns.Add(new Campaign("Spring", ""));
                var older = new CampaignPass(DateTime.Now.AddDays(-1), "p1", 1, campaign) { MessageSubject = "Old", TotalNumSent = 1, TotalNumFailed = 0 };
                var newer = new CampaignPass(DateTime.Now, "p2", 3, campaign) { MessageSubject = "New", TotalNumSent = 2, TotalNumFailed = 1 };
                older.SentMessages.Add(new SentMessage(DateTime.Now.AddDays(-1), 0, 0) { MailingListAddressID = null, Email = "dan@test.example", SendSuccess = true });
                var ann = new SentMessage(DateTime.Now, 0, 0) { MailingListAddressID = null, Email = "ann@test.example", SendSuccess = true, MessageRead = true };
                var bob = new SentMessage(DateTime.Now.AddSeconds(1), 0, 0) { MailingListAddressID = null, Email = "bob@test.example", SendSuccess = false, ErrorMessage = "550 no such user" };
                // The three messages are created a second apart, in the same order the message
                // rows are expected in below.
                var cid = new SentMessage(DateTime.Now.AddSeconds(2), 0, 0) { MailingListAddressID = null, Email = "cid@test.example", SendSuccess = true };
                foreach (var m in new[] { ann, bob, cid }) newer.SentMessages.Add(m);
                db.CampaignPasses.Add(older);
                db.CampaignPasses.Add(newer);
                // Two opens with the same GUID give that message an Opens count of 2 and the
                // status Opened.
                db.TrackingLogs.Add(new TrackingLog { TrackingGUID = ann.MessageGUID, Campaign = campaign, OpenDate = DateTime.Now });
                db.TrackingLogs.Add(new TrackingLog { TrackingGUID = ann.MessageGUID, Campaign = campaign, OpenDate = DateTime.Now });
                db.SaveChanges();
                // The bounce names its message by ID, which only exists after the first
                // SaveChanges; added before that save, SentMessageID would still be 0.
                db.BounceEvents.Add(new BounceEvent { SentMessageID = cid.ID, RecipientEmail = cid.Email, CommonType = "Hard", ProcessedDate = DateTime.Now });
                db.SaveChanges();
            }

            using (var editor = new frmCampaignEditor { CampaignID = campaign.ID })
            {
                // Load is run directly, with the editor as sender, in place of showing the form.
                typeof(frmCampaignEditor).GetMethod("frmCampaignEditor_Load", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(editor, new object[] { editor, EventArgs.Empty });
                var history = (CommandBarButton)typeof(frmCampaignEditor).GetField("cmdHistory", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(editor);
                Run(history.PerformClick, () =>
                {
                    var form = Open<frmCampaignHistory>();
                    if (form == null) return false;
                    var passes = Find<RadGridView>(form, "rgvPasses");
                    var messages = Find<RadGridView>(form, "rgvMessages");
                    Assert.Equal(new[] { "New", "Old" }, passes.Rows.Select(r => (string)r.Cells["Subject"].Value));
                    // Worked from the seeded passes: 2 passes, 1 + 2 = 3 sent and 0 + 1 = 1
                    // failed.
                    Assert.Equal("2 passes, 3 messages sent, 1 failed", Find<RadLabel>(form, "lblSummary").Text);
                    Assert.Equal(new[] { ("ann@test.example", "Opened", 2, "", ""), ("bob@test.example", "Failed", 0, "", "550 no such user"), ("cid@test.example", "Bounced", 0, "Hard", "") },
                        messages.Rows.Select(r => ((string)r.Cells["Recipient"].Value, (string)r.Cells["Status"].Value, (int)r.Cells["Opens"].Value, (string)r.Cells["Bounce"].Value, (string)r.Cells["Error"].Value)));
                    passes.ClearSelection();
                    // Picking the older pass refills the message grid with its one message, which
                    // has no open and no bounce, so it shows as Sent.
                    passes.Rows[1].IsSelected = true;
                    Assert.Equal(new[] { ("dan@test.example", "Sent") }, messages.Rows.Select(r => ((string)r.Cells["Recipient"].Value, (string)r.Cells["Status"].Value)));
                    return Click(form, "btnClose");
                });
            }
        }
    }
}
