/*
 * Two tests of frmMailListEditor on the shared SQLite database. The first saves a list with two
 * members, a member of another list, two messages sent to Ann and a suppression bounce for Bob. It
 * then checks each grid row's suppression mark, Disabled and Unsubscribe flags, last-emailed text
 * and sent count. The second checks that the filter toggle turns the grid's filter row on and off.
 */
using System;
using System.Linq;
using System.Reflection;
using Telerik.WinControls.UI;
using VirtualMailer.Helpers;
using Xunit;

namespace VirtualMailer.Tests
{
    // The mailing list editor as the program opens it, on the program's SQLite database.
    public class MailListEditorTests
    {
        [Fact]
        public void ShowsTheListsMembersWithTheirStateInTheList()
        {
            // Migration must succeed before any entity is saved.
            Assert.True(MigrationLogic.CheckAndMigrate());
            // The tag keeps this test's lists, addresses and pass GUID apart from rows left by
            // other runs.
            string tag = Guid.NewGuid().ToString("N");
            var list = new MailingList("Members " + tag, "");
            var ann = new MailingListAddress("a-" + tag + "@test.example", "Ann");
            var bob = new MailingListAddress("b-" + tag + "@test.example", "Bob");
            using (var db = new ZenvaNoMailerEntities())
            {
                db.MailingListMembers.Add(new MailingListMember { MailingList = list, MailingListAddress = ann, Created = DateTime.Now });
                db.MailingListMembers.Add(new MailingListMember { MailingList = list, MailingListAddress = bob, Created = DateTime.Now, Disabled = true, Unsubscribe = true });
                // A member of another list is not shown.
                db.MailingListMembers.Add(new MailingListMember { MailingList = new MailingList("Other " + tag, ""), MailingListAddress = new MailingListAddress("c-" + tag + "@test.example"), Created = DateTime.Now });
                // Both messages belong to one campaign pass; only their recipient and date matter
                // to the grid.
                var pass = new CampaignPass { CampaignPassGUID = tag, Campaign = new Campaign("Sent " + tag, "") };
                // Ann gets two messages on different dates, so MessagesSent is 2 and LastEmailed
                // shows the later one.
                db.SentMessages.Add(new SentMessage(new DateTime(2026, 5, 4), 0, 0) { CampaignPass = pass, MailingListAddress = ann });
                db.SentMessages.Add(new SentMessage(new DateTime(2026, 6, 7), 0, 0) { CampaignPass = pass, MailingListAddress = ann });
                // The bounce names Bob's address and is a suppression event, so his Suppressed
                // cell reads "Yes". Ann has none, so hers is an empty string.
                db.BounceEvents.Add(new BounceEvent { RecipientEmail = bob.EmailAddress, NormalizedRecipientEmail = bob.EmailAddress, IsSuppressionEvent = true, ProcessedDate = DateTime.Now });
                db.SaveChanges();
            }

            using (var form = new frmMailListEditor { EditList = list })
            {
                form.Show();
                var grid = (RadGridView)typeof(frmMailListEditor).GetField("rgvMailListMembers", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
                var rows = grid.Rows.Select(r => (r.Cells["Email"].Value, r.Cells["Suppressed"].Value, r.Cells["Disabled"].Value,
                    r.Cells["Unsubscribe"].Value, r.Cells["LastEmailed"].Value, r.Cells["MessagesSent"].Value)).ToList();
                // Bob has no sent messages, so he shows "Never" and 0. Ann's row comes before
                // Bob's.
                Assert.Equal(new (object, object, object, object, object, object)[]
                {
                    (ann.EmailAddress, "", false, false, "06/07/2026", 2),
                    (bob.EmailAddress, "Yes", true, true, "Never", 0)
                }, rows);
                // The ID column holds each address's ID, not the membership's, in the same order
                // as the rows.
                Assert.Equal(new[] { ann.ID, bob.ID }, grid.Rows.Select(r => (int)r.Cells["ID"].Value));
                form.Close();
            }
        }

        [Fact]
        public void TheFilterButtonShowsTheFilterRowWhileItIsOn()
        {
            Assert.True(MigrationLogic.CheckAndMigrate());
            var list = new MailingList("Filter " + Guid.NewGuid().ToString("N"), "");
            list.Update();
            using (var form = new frmMailListEditor { EditList = list })
            {
                form.Show();
                var grid = (RadGridView)typeof(frmMailListEditor).GetField("rgvMailListMembers", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
                var filter = (CommandBarToggleButton)typeof(frmMailListEditor).GetField("cmdBarToggleFilter", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
                // Each click flips ToggleState, and the grid's EnableFiltering follows it: on
                // after the first click, off after the second.
                filter.PerformClick();
                Assert.Equal((Telerik.WinControls.Enumerations.ToggleState.On, true), (filter.ToggleState, grid.EnableFiltering));
                filter.PerformClick();
                Assert.Equal((Telerik.WinControls.Enumerations.ToggleState.Off, false), (filter.ToggleState, grid.EnableFiltering));
                form.Close();
            }
        }
    }
}
