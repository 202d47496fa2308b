/*
 * Saves Ann as a member of a new source list and Bob as a member of the target list. It then opens
 * the import dialog on the target and checks two things: the grid offers Ann, with her address ID,
 * but not Bob, and the Import button is enabled only while a row is selected.
 */
using System;
using System.Linq;
using System.Reflection;
using Telerik.WinControls.UI;
using VirtualMailer.FormsMailList;
using VirtualMailer.Helpers;
using Xunit;

namespace VirtualMailer.Tests
{
    // The "import existing contacts" dialog of the mailing list editor, on the program's SQLite database.
    public class ImportContactsFromDatabaseTests
    {
        // Its grid is bound to a BindingSource that gets its contacts only after the binding.
        [Fact]
        public void ListsTheContactsOutsideTheListAndSelectingOneEnablesImport()
        {
            // The schema must exist before the entities are saved, so the test asserts that
            // migration succeeds.
            Assert.True(MigrationLogic.CheckAndMigrate());
            // The tag makes names and addresses unique, so rows that other tests leave in the
            // shared database never match these lookups.
            string tag = Guid.NewGuid().ToString("N");
            var target = new MailingList("Target " + tag, "");
            var ann = new MailingListAddress("a-" + tag + "@test.example", "Ann");
            var bob = new MailingListAddress("b-" + tag + "@test.example", "Bob");
            using (var db = new ZenvaNoMailerEntities())
            {
                db.MailingListMembers.Add(new MailingListMember { MailingList = new MailingList("Source " + tag, ""), MailingListAddress = ann, Created = DateTime.Now });
                db.MailingListMembers.Add(new MailingListMember { MailingList = target, MailingListAddress = bob, Created = DateTime.Now });
                db.SaveChanges();
            }

            using (var form = new frmImportContactsFromDatabase { CurrentMailingList = target })
            {
                form.Show();
                // Reads the form's private designer fields by reflection.
                T Field<T>(string name) => (T)typeof(frmImportContactsFromDatabase).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
                var grid = Field<RadGridView>("gridContacts");
                var import = Field<RadButton>("btnImport");
                // Bob is already in the target list, so he is not offered for import.
                Assert.DoesNotContain(grid.Rows, r => (string)r.Cells["Email"].Value == bob.EmailAddress);
                var row = grid.Rows.Single(r => (string)r.Cells["Email"].Value == ann.EmailAddress);
                Assert.Equal(ann.ID, row.Cells["ID"].Value);

                // With no row selected, Import is disabled.
                grid.ClearSelection();
                Assert.False(import.Enabled);
                row.IsSelected = true;
                Assert.True(import.Enabled);
                form.Close();
            }
        }
    }
}
