using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using MimeKit;
using VirtualMailer.Helpers;
using Xunit;

namespace VirtualMailer.Tests
{
    // Executing a campaign, as the editor's Execute button runs it (Campaign.ExecuteCampaign with the editor as
    // owner), through the loopback SMTP server of MailServers, on the Basic tier that an unlicensed install gets.
    public class CampaignExecutionTests : IClassFixture<MailServers>
    {
        private readonly MailServers servers;

        public CampaignExecutionTests(MailServers servers)
        {
            this.servers = servers;
        }

        [Fact]
        public void ExecuteSendsEachSubscribedMemberItsOwnMessageAndRecordsThePass()
        {
            // Cid has unsubscribed from the list.
            int campaignId = SaveCampaign("https://track.test.example/t/", "Ann", "Bob", "-Cid");

            Assert.True(Execute(campaignId, out _));

            var messages = Received("ann@", "bob@", "cid@");
            Assert.Equal(2, messages.Count);
            using (var db = new ZenvaNoMailerEntities())
            {
                CampaignPass pass = db.CampaignPasses.Single(p => p.CampaignID == campaignId);
                Assert.Equal((2, 2, 0), (pass.TotalNumToSend, pass.TotalNumSent, pass.TotalNumFailed));
                var sent = db.SentMessages.Where(s => s.CampaignPassID == pass.ID).OrderBy(s => s.Email).ToList();
                Assert.Equal(new[] { "ann@test.example", "bob@test.example" }, sent.Select(s => s.Email));
                for (int i = 0; i < 2; i++)
                {
                    MimeMessage message = messages[i];
                    string guid = sent[i].MessageGUID, first = i == 0 ? "Ann" : "Bob", unsubscribe = "https://track.test.example/t/unsubscribe.php?id=" + guid;
                    Assert.True(sent[i].SendSuccess.Value);
                    Assert.Equal(sent[i].Email, message.To.Mailboxes.Single().Address);
                    Assert.Equal(("news@test.example", "Hello", guid + "@test.example"), (message.From.Mailboxes.Single().Address, message.Subject, message.MessageId));
                    Assert.Contains($"<p>Dear {first} ({sent[i].Email})</p>", message.HtmlBody);
                    Assert.Contains($"<a href=\"{unsubscribe}\"", message.HtmlBody);
                    Assert.Contains(EmailBuilder.TaglineHtml, message.HtmlBody);
                    Assert.StartsWith($"Dear {first}", message.TextBody);
                    Assert.Contains("Created with Virtual Mailer", message.TextBody);
                    Assert.Equal(("<" + unsubscribe + ">", "List-Unsubscribe=One-Click"), (message.Headers["List-Unsubscribe"], message.Headers["List-Unsubscribe-Post"]));
                    // The envelope: the account's return path, and a DSN on failure with headers only, whose ENVID
                    // is the message's GUID (the bounce sync matches it to the SentMessage).
                    Assert.Equal(("returns@test.example", "returns@test.example"), (message.Headers["X-MailFrom"], sent[i].ReturnPathUsed));
                    Assert.Contains("RET=HDRS", message.Headers["X-MailOptions"]);
                    Assert.Contains("ENVID=" + guid.ToUpperInvariant(), message.Headers["X-MailOptions"]);
                    Assert.StartsWith("NOTIFY=FAILURE", message.Headers["X-RcptOptions"]);
                }
            }
        }

        // Basic allows 250 sends a day: with two left, a run to three is trimmed to the first two once the user
        // accepts (declined, nothing is sent), and a run once none are left is refused.
        [Fact]
        public void BasicDailyLimitTrimsARunOnceAcceptedAndRefusesOneWhenSpent()
        {
            int campaignId = SaveCampaign("", "Dan", "Eve", "Fay");
            var earlier = new CampaignPass { CampaignPassGUID = Guid.NewGuid().ToString(), Campaign = new Campaign("Earlier", "") };
            using (var db = new ZenvaNoMailerEntities())
            {
                for (int i = db.SentMessages.Count(m => m.Created >= DateTime.Today); i < 248; i++)
                    db.SentMessages.Add(new SentMessage(DateTime.Now, 0, 0) { CampaignPass = earlier, MailingListAddressID = null });
                db.SaveChanges();
            }
            try
            {
                Assert.False(Execute(campaignId, out string[] boxes, "No"));
                Assert.Equal(new[] { "Sending Limit Warning" }, boxes);
                Assert.True(Execute(campaignId, out boxes, "Yes"));
                Assert.Equal(new[] { "Sending Limit Warning" }, boxes);
                Assert.False(Execute(campaignId, out boxes, "OK"));
                Assert.Equal(new[] { "Sending Limit Reached" }, boxes);

                var messages = Received("dan@", "eve@", "fay@");
                Assert.Equal(2, messages.Count);
                // No tracking address, so no unsubscribe footer; the content has no table or div, so the tagline is a
                // div of its own, not a table row.
                Assert.All(messages, m => Assert.DoesNotContain("<tr>", m.HtmlBody));
                using (var db = new ZenvaNoMailerEntities())
                {
                    CampaignPass pass = db.CampaignPasses.Single(p => p.CampaignID == campaignId);
                    Assert.Equal((2, 2), (pass.TotalNumToSend, pass.TotalNumSent));
                    Assert.Equal(new[] { "dan@test.example", "eve@test.example" }, db.SentMessages.Where(m => m.CampaignPassID == pass.ID).Select(m => m.Email).OrderBy(e => e));
                }
            }
            finally
            {
                using (var db = new ZenvaNoMailerEntities())
                {
                    db.SentMessages.RemoveRange(db.SentMessages.Where(m => m.CampaignPassID == earlier.ID));
                    db.SaveChanges();
                }
            }
        }

        /// <summary>The messages the SMTP server stored for recipients whose address starts with one of these.</summary>
        private List<MimeMessage> Received(params string[] recipients) =>
            Directory.GetFiles(Path.Combine(servers.Smtp, "new")).Select(f => MimeMessage.Load(f))
                .Where(m => recipients.Any(r => m.To.Mailboxes.Single().Address.StartsWith(r))).OrderBy(m => m.To.ToString()).ToList();

        private int SaveCampaign(string trackingUrl, params string[] names)
        {
            Assert.True(MigrationLogic.CheckAndMigrate());
            string tag = Guid.NewGuid().ToString("N");
            var account = new MailAccount(DateTime.Now)
            {
                AccountName = "Send " + tag, SMTPServer = "127.0.0.1", SMTPPort = servers.SmtpPort, SMTPAuthUser = MailServers.SmtpUser,
                SMTPAuthPassword = Encryption.Encrypt(MailServers.SmtpPassword), SMTPEncryptionType = (int)SMTPEncryptionType.None, ReturnPathAddress = "returns@test.example",
                TrackingUrl = trackingUrl
            };
            var campaign = new Campaign("Send " + tag, "")
            {
                MailAccount = account, MessageFromAddress = "news@test.example", MessageFromName = "News", MessageSubject = "Hello",
                MessageHTML = "<p>Dear {{First}} ({{Email}})</p>", MessageHTMLAltText = "Dear {{First}}", UnsubscribeEnabled = true
            };
            var list = new MailingList("Send " + tag, "");
            using (var db = new ZenvaNoMailerEntities())
            {
                db.CampaignListsSelecteds.Add(new CampaignListsSelected { Campaign = campaign, MailingList = list, Created = DateTime.Now });
                foreach (string name in names.Select(n => n.TrimStart('-')))
                    db.MailingListMembers.Add(new MailingListMember
                    {
                        MailingList = list, Created = DateTime.Now, Unsubscribe = names.Contains("-" + name),
                        MailingListAddress = new MailingListAddress(name.ToLowerInvariant() + "@test.example", name) { First = name }
                    });
                db.SaveChanges();
            }
            return campaign.ID;
        }

        /// <summary>
        /// Runs the campaign as frmCampaignEditor.ExecuteCampaign does, with its editor as the owner, answering
        /// each message box with the given buttons; returns what ExecuteCampaign returned and the boxes' titles.
        /// Its awaits resume on this thread, as on the program's UI thread (Mono's WinForms context would resume
        /// them on the first thread that used WinForms, which may be another test's).
        /// </summary>
        private static bool Execute(int campaignId, out string[] boxes, params string[] answers)
        {
            var titles = new List<string>();
            var resumed = new BlockingCollection<Action>();
            SynchronizationContext previous = SynchronizationContext.Current;
            WindowsFormsSynchronizationContext.AutoInstall = false;
            try
            {
                using (var db = new ZenvaNoMailerEntities())
                using (var editor = new frmCampaignEditor { CampaignID = campaignId })
                using (var answer = new System.Windows.Forms.Timer { Interval = 200 })
                {
                    answer.Tick += (s, e) =>
                    {
                        Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal && f.Visible);
                        if (box == null) return;
                        titles.Add(box.Text);
                        string button = answers[titles.Count - 1];
                        box.Controls.Cast<Control>().SelectMany(c => c.Controls.Cast<Control>()).OfType<Button>().Single(b => b.Text == button).PerformClick();
                    };
                    answer.Start();
                    SynchronizationContext.SetSynchronizationContext(new ResumeHere(resumed));
                    Task<bool> run = db.Campaigns.Single(c => c.ID == campaignId).ExecuteCampaign(editor);
                    while (!run.IsCompleted)
                    {
                        Application.DoEvents();
                        if (resumed.TryTake(out Action next, 20))
                            next();
                    }
                    boxes = titles.ToArray();
                    return run.Result;
                }
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(previous);
                WindowsFormsSynchronizationContext.AutoInstall = true;
            }
        }

        private sealed class ResumeHere : SynchronizationContext
        {
            private readonly BlockingCollection<Action> queue;

            internal ResumeHere(BlockingCollection<Action> queue) => this.queue = queue;

            public override void Post(SendOrPostCallback d, object state) => queue.Add(() => d(state));
        }
    }
}
