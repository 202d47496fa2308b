/*
 * Drives the Contacts screen and its editor: a contact is made, edited by double-click and deleted
 * together with its list membership, then a new one is refused once 500 exist. A second test
 * checks that the Validate button stays disabled through a run. Modal boxes are answered through
 * Run and Answer, and their text is read back from MessageText.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Telerik.WinControls.UI;
using Xunit;
using static VirtualMailer.Tests.FormDriver;

namespace VirtualMailer.Tests
{
    // The Contacts screen on the Basic tier an unlicensed install gets.
    [Collection("Database file")]
    public class ContactsScreenTests : FreshDatabase
    {
        [Fact]
        public void NewEditAndDeleteAContactThroughItsEditorAndTheFiveHundredAndFirstIsRefused()
        {
            using (var screen = new frmMainContact())
            {
                screen.Show();
                var grid = Find<RadGridView>(screen, "rgvContacts");
                Find<RadButton>(screen, "btnNew").PerformClick();
                var editor = Open<frmContactEditor>();
                Find<Control>(editor, "txtEmail").Text = "ann@test.example";
                Find<Control>(editor, "txtFirstName").Text = "Ann";
                Find<Control>(editor, "txtLastName").Text = "Lee";
                Find<RadButton>(editor, "btnSave").PerformClick();
                // Saving hides the editor and adds the contact's row to the grid.
                Assert.False(editor.Visible);
                var row = grid.Rows.Single();
                // The Name column shows the last name, a comma, then the first name.
                Assert.Equal(("Lee, Ann", "ann@test.example"), ((string)row.Cells["Name"].Value, (string)row.Cells["Email Address"].Value));

                // Double-clicking the row opens the editor on the saved contact, with its fields
                // filled in.
                MailAccountsScreenTests.DoubleClick(grid, row);
                editor = Open<frmContactEditor>();
                Assert.Equal("Ann", Find<Control>(editor, "txtFirstName").Text);
                Find<Control>(editor, "txtPhone").Text = "555 0100";
                Find<RadButton>(editor, "btnSave").PerformClick();
                Assert.Equal("555 0100", grid.Rows.Single().Cells["Phone"].Value);

                using (var db = new ZenvaNoMailerEntities())
                {
                    var list = db.MailingLists.Add(new MailingList("Customers", ""));
                    // A membership on the contact, so deleting the contact must also remove this
                    // dependent member row.
                    db.MailingListAddresses.Single().MailingListMembers.Add(new MailingListMember { MailingList = list, Created = DateTime.Now });
                    db.SaveChanges();
                }
                grid.Rows.Single().IsSelected = true;
                Run(() => Find<RadButton>(screen, "btnDelete").PerformClick(), () => Answer(DialogResult.Yes));
                Assert.Empty(grid.Rows);
                using (var db = new ZenvaNoMailerEntities())
                {
                    Assert.Empty(db.MailingListAddresses);
                    Assert.Empty(db.MailingListMembers);
                    // Exactly 500 addresses reach the Basic limit, so the next New shows the limit
                    // box instead of the editor.
                    db.MailingListAddresses.AddRange(Enumerable.Range(0, 500).Select(i => new MailingListAddress("c" + i + "@test.example", "")));
                    db.SaveChanges();
                }

                // Basic allows 500 contacts.
                Run(() => Find<RadButton>(screen, "btnNew").PerformClick(), () => Answer(DialogResult.No));
                Assert.Contains("allows up to 500 Contacts", MessageText);
                Assert.Null(Open<frmContactEditor>());
            }
        }

        // Validate stays off while a run is in progress, also when the grid is rebuilt under it: a second run started
        // then would end the program.
        [Fact]
        public void ValidateStaysOffWhileARunIsInProgress()
        {
            using (var db = new ZenvaNoMailerEntities())
            {
                // An unparseable address, so validation reports one failure.
                db.MailingListAddresses.Add(new MailingListAddress("not an address", ""));
                db.SaveChanges();
            }
            using (var screen = new frmMainContact())
            {
                screen.Show();
                var validate = Find<RadButton>(screen, "btnValidateAddresses");
                bool enabledDuringRun = true;
                Run(() =>
                {
                    validate.PerformClick();
                    // Rebuilding the grid mid-run is the case under test; Enabled is read right
                    // after the rebuild, still inside the action that started the run.
                    screen.InvalidateContactGrid();
                    enabledDuringRun = validate.Enabled;
                }, () => Answer(DialogResult.OK));
                Assert.False(enabledDuringRun);
                Assert.Contains("Failed:   1", MessageText);
                // Once the result box is answered, the button is on again.
                Assert.True(validate.Enabled);
            }
        }
    }
}
