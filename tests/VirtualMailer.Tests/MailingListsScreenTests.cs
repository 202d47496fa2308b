/*
 * The tests drive the Mailing Lists screen through its own buttons and grid, using FormDriver's
 * Run, Find, Open and Answer to click controls and reply to the dialogs that follow, and then
 * check the outcome in the database through new ZenvaNoMailerEntities contexts. Each test starts
 * from FreshDatabase, and the "Database file" collection keeps these tests from running in
 * parallel with others on the same file. Seed data is saved and its context disposed before the
 * screen is built, so the screen loads the saved rows.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Telerik.WinControls.UI;
using Xunit;
using static VirtualMailer.Tests.FormDriver;

namespace VirtualMailer.Tests
{
    // The Mailing Lists screen on the Basic tier an unlicensed install gets.
    [Collection("Database file")]
    public class MailingListsScreenTests : FreshDatabase
    {
        /// <summary>
        /// Builds, registers and shows a new screen on each call; the caller owns it and disposes
        /// it through using.
        /// </summary>
        private static frmMainMailingLists ShowScreen()
        {
            var screen = new frmMainMailingLists();
            Program.MainMailingLists = screen;
            screen.Show();
            return screen;
        }

        // New on the screen, with the list "Customers" named and described as a user would; its editor opens.
        private static void NewCustomersList(frmMainMailingLists screen) =>
            Run(() => Find<RadButton>(screen, "btnNew").PerformClick(), () => FillItemProperties("Customers", "Regulars"));

        [Fact]
        public void NewListIsSavedAndOpensItsEditorAFourthIsRefusedAndDeleteSparesListsInUse()
        {
            // The screen loads with lists, one of them used by a campaign.
            using (var db = new ZenvaNoMailerEntities())
            {
                var inUse = db.MailingLists.Add(new MailingList("Partners", ""));
                db.MailingLists.Add(new MailingList("Press", ""));
                db.Campaigns.Add(new Campaign("Spring", "")).CampaignListsSelecteds.Add(new CampaignListsSelected { MailingList = inUse });
                db.SaveChanges();
            }

            using (var screen = ShowScreen())
            {
                var grid = Find<RadGridView>(screen, "MailListGrid");

                // Customers becomes the third list, which fills the Basic allowance tested below.
                NewCustomersList(screen);

                var editor = Open<frmMailListEditor>();
                Assert.Equal(("Customers", "Regulars"), (editor.EditList.Name, editor.EditList.Description));
                editor.Close();
                // Names are sorted before comparing, so the test does not depend on the grid's row
                // order.
                Assert.Equal(new[] { "Customers", "Partners", "Press" }, grid.Rows.Select(r => (string)r.Cells["List Name"].Value).OrderBy(n => n));
                using (var db = new ZenvaNoMailerEntities())
                {
                    db.MailingListAddresses.Add(new MailingListAddress("ann@test.example", "Ann"))
                        .MailingListMembers.Add(new MailingListMember(editor.EditList.ID, 0));
                    db.SaveChanges();
                }

                // Basic allows three lists.
                Run(() => Find<RadButton>(screen, "btnNew").PerformClick(), () => Answer(DialogResult.No));
                Assert.Contains("allows up to 3 Mailing Lists", MessageText);
                // A null result shows that no properties dialog opened after the refusal.
                Assert.Null(Open<frmItemProperties>());

                // Single throws if a name is missing from the grid or appears twice.
                Func<string, GridViewRowInfo> row = name => grid.Rows.Single(r => (string)r.Cells["List Name"].Value == name);
                // Clearing first leaves exactly one selected row for each delete.
                grid.ClearSelection();
                row("Partners").IsSelected = true;
                // Yes confirms the delete and OK dismisses the refusal message that follows.
                Run(() => Find<RadButton>(screen, "btnDelete").PerformClick(), () => Answer(DialogResult.Yes), () => Answer(DialogResult.OK));
                Assert.Contains("Cannot delete a Mailing List that is currently associated with a Campaign", MessageText);

                grid.ClearSelection();
                row("Customers").IsSelected = true;
                Run(() => Find<RadButton>(screen, "btnDelete").PerformClick(), () => Answer(DialogResult.Yes));
                Assert.Equal(new[] { "Partners", "Press" }, grid.Rows.Select(r => (string)r.Cells["List Name"].Value).OrderBy(n => n));
            }
            // The screen is disposed by now, so this context reads only what the screen saved.
            using (var db = new ZenvaNoMailerEntities())
            {
                Assert.Equal(new[] { "Partners", "Press" }, db.MailingLists.Select(l => l.Name).OrderBy(n => n));
                Assert.Empty(db.MailingListMembers);
                Assert.Single(db.MailingListAddresses);
            }
        }

        [Fact]
        public void TheFirstListMadeOnAnEmptyScreenIsDeletedThroughDeleteWhichIsGreyOnceTheGridIsEmpty()
        {
            // The database is empty here, so Customers is the only row the grid holds.
            using (var screen = ShowScreen())
            {
                NewCustomersList(screen);
                Open<frmMailListEditor>().Close();
                var delete = Find<RadButton>(screen, "btnDelete");
                Assert.True(delete.Enabled);
                Run(() => delete.PerformClick(), () => Answer(DialogResult.Yes));
                Assert.Empty(Find<RadGridView>(screen, "MailListGrid").Rows);
                Assert.False(delete.Enabled);
            }
            using (var db = new ZenvaNoMailerEntities())
                Assert.Empty(db.MailingLists);
        }

        [Fact]
        public void TheFilterRowButtonTurnsTheGridsFilteringOnAndOff()
        {
            using (var screen = ShowScreen())
            {
                var grid = Find<RadGridView>(screen, "MailListGrid");
                var filter = Find<RadToggleButton>(screen, "btnFilter");
                // Filtering starts off, and each toggle state sets EnableFiltering and
                // ShowFilteringRow together.
                Assert.Equal((false, false), (grid.EnableFiltering, grid.ShowFilteringRow));
                filter.ToggleState = Telerik.WinControls.Enumerations.ToggleState.On;
                Assert.Equal((true, true), (grid.EnableFiltering, grid.ShowFilteringRow));
                filter.ToggleState = Telerik.WinControls.Enumerations.ToggleState.Off;
                Assert.Equal((false, false), (grid.EnableFiltering, grid.ShowFilteringRow));
            }
        }
    }
}
