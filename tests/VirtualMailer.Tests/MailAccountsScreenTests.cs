/*
 * Drives the Mail Accounts screen and its editor dialogs on the Basic tier, checking the grid rows
 * and the stored MailAccounts rows. The tests share the "Database file" collection, and their
 * Single and Empty checks over the whole table rely on each test starting with no accounts.
 * ShowScreen stores the screen in Program.MainMailAccounts before showing it. DoubleClick,
 * NewOfficeAccount and the FormDriver helpers stand in for the user's clicks and typing.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Telerik.WinControls.UI;
using Xunit;
using static VirtualMailer.Tests.FormDriver;

namespace VirtualMailer.Tests
{
    // The Mail Accounts screen on the Basic tier an unlicensed install gets.
    [Collection("Database file")]
    public class MailAccountsScreenTests : FreshDatabase
    {
        // A double-click on a row, as the grid's DataGridView raises it.
        internal static void DoubleClick(RadGridView grid, GridViewRowInfo row)
        {
            // Single requires exactly one DataGridView among the grid's child controls. Its
            // protected OnCellDoubleClick is then called for column 1 and the row's index in
            // grid.Rows; a row not in the grid gives index -1.
            var view = grid.Controls.OfType<DataGridView>().Single();
            typeof(DataGridView).GetMethod("OnCellDoubleClick", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(view, new object[] { new DataGridViewCellEventArgs(1, grid.Rows.ToList().IndexOf(row)) });
        }

        private static frmMainMailAccounts ShowScreen()
        {
            var screen = new frmMainMailAccounts();
            // The screen is stored in Program.MainMailAccounts before Show; each test disposes it
            // through its using block.
            Program.MainMailAccounts = screen;
            screen.Show();
            return screen;
        }

        // New on the screen, with the editor filled in as a user would for the account "Office".
        private static frmSendAccountEditor NewOfficeAccount(frmMainMailAccounts screen)
        {
            // Open is called as soon as PerformClick returns, so the editor is expected to be open
            // by then without going through Run.
            Find<RadButton>(screen, "btnNew").PerformClick();
            var editor = Open<frmSendAccountEditor>();
            Find<Control>(editor, "txtAccountName").Text = "Office";
            Find<Control>(editor, "txtSMTPServer").Text = "smtp.test.example";
            Find<Control>(editor, "txtSMTPAuthUser").Text = "ann";
            Find<Control>(editor, "txtSMTPAuthPassword").Text = "secret";
            return editor;
        }

        [Fact]
        public void NewAccountJoinsTheGridASecondIsRefusedEditingUpdatesItsRowAndDeleteRemovesIt()
        {
            using (var screen = ShowScreen())
            {
                var grid = Find<RadGridView>(screen, "rgvMailAccounts");
                var editor = NewOfficeAccount(screen);
                Find<RadButton>(editor, "btnOK").PerformClick();

                Assert.False(editor.Visible);
                var row = grid.Rows.Single();
                // The port "587" is never typed, so it comes from the editor's own default for a
                // new SMTP account.
                Assert.Equal(("Office", "SMTP", "smtp.test.example", "ann", "587"),
                    ((string)row.Cells["Account Name"].Value, (string)row.Cells["Method"].Value, (string)row.Cells["Server"].Value,
                     (string)row.Cells["Login Name"].Value, (string)row.Cells["Port"].Value));
                using (var db = new ZenvaNoMailerEntities())
                    Assert.Equal("secret", Helpers.Encryption.Decrypt(db.MailAccounts.Single().SMTPAuthPassword));

                // Basic allows one account: New shows the limit and opens no editor.
                Run(() => Find<RadButton>(screen, "btnNew").PerformClick(), () => Answer(DialogResult.No));
                Assert.Contains("allows up to 1 Sending Accounts", MessageText);
                // Null shows that no editor was opened after the limit message.
                Assert.Null(Open<frmSendAccountEditor>());

                DoubleClick(grid, row);
                editor = Open<frmSendAccountEditor>();
                // The double-click opens the editor on the existing account with its values filled
                // in.
                Assert.Equal("Office", Find<Control>(editor, "txtAccountName").Text);
                Find<Control>(editor, "txtAccountName").Text = "Head office";
                Find<RadButton>(editor, "btnOK").PerformClick();

                // The row is updated in place, so the grid still holds one row.
                Assert.Equal("Head office", grid.Rows.Single().Cells["Account Name"].Value);
                using (var db = new ZenvaNoMailerEntities())
                    Assert.Equal("Head office", db.MailAccounts.Single().AccountName);

                // The screen opened empty; Delete follows the selection, so the new row can be deleted.
                var delete = Find<RadButton>(screen, "btnDelete");
                Assert.True(delete.Enabled);
                Run(() => delete.PerformClick(), () => Answer(DialogResult.Yes));
                Assert.Empty(grid.Rows);
                // With the only row gone nothing is selected, so Delete is turned off again.
                Assert.False(delete.Enabled);
            }
        }

        // An account deleted while its editor is asked for (as from an open campaign editor): the editor opens empty,
        // and its close box closes it.
        [Fact]
        public void AnEditorForAnAccountWithNoRowClosesFromItsCloseBox()
        {
            // No stored account has this ID in the fresh database, so the editor opens with
            // EditAccount null.
            Helpers.MenuActions.LoadMailAccountEditor(999);
            var editor = Open<frmSendAccountEditor>();
            Assert.Null(editor.EditAccount);
            editor.Close();
            // A form shown without ShowDialog is disposed by Close, which IsDisposed confirms.
            Assert.True(editor.IsDisposed);
        }

        // The bounce mailbox dialog writes into the editor's account, which the editor's OK stores; OK stays off
        // while polling is on and a required field is empty, and choosing POP3 gives its port.
        [Fact]
        public void BounceMailboxSettingsAreSavedIntoTheEditedAccountAndStoredWithIt()
        {
            using (var screen = ShowScreen())
            {
                var editor = NewOfficeAccount(screen);
                Run(() => Find<RadButton>(editor, "btnBounceSettings").PerformClick(), () =>
                {
                    var dialog = Open<frmSendAccountBounceSettings>();
                    if (dialog == null) return false;
                    Find<RadCheckBox>(dialog, "chkBounceProcessingEnabled").Checked = true;
                    Find<Control>(dialog, "txtReturnPathAddress").Text = "returns@test.example";
                    Find<RadDropDownList>(dialog, "cboBounceProtocol").SelectedIndex = 1;
                    Find<Control>(dialog, "txtBounceServer").Text = "pop.test.example";
                    Find<Control>(dialog, "txtBounceUser").Text = "bounces";
                    // OK stays off while the password is empty and polling is on.
                    Assert.False(Find<RadButton>(dialog, "btnOK").Enabled);
                    Find<Control>(dialog, "txtBouncePassword").Text = "secret";
                    // SelectedIndex 1 is stored as BounceMailboxProtocol.Pop3 below, and choosing
                    // it fills the port with 995.
                    Assert.Equal("995", Find<Control>(dialog, "txtBouncePort").Text);
                    return Click(dialog, "btnOK");
                });
                Find<RadButton>(editor, "btnOK").PerformClick();
            }
            using (var db = new ZenvaNoMailerEntities())
            {
                var account = db.MailAccounts.Single();
                // BounceFolder is never typed, so "INBOX" comes from the dialog's default.
                Assert.Equal((true, "returns@test.example", BounceMailboxProtocol.Pop3, "pop.test.example", 995, "bounces", "INBOX"),
                    (account.BounceProcessingEnabled, account.ReturnPathAddress, account.BounceProtocolType, account.BounceServer, account.BouncePort, account.BounceUser, account.BounceFolder));
                Assert.Equal("secret", Helpers.Encryption.Decrypt(account.BouncePassword));
            }
        }

        [Fact]
        public void DeleteIsRefusedWhileACampaignOfTheAccountExecutesAndOtherwiseDetachesItsCampaigns()
        {
            Campaign campaign;
            using (var db = new ZenvaNoMailerEntities())
            {
                var account = db.MailAccounts.Add(new MailAccount(DateTime.Now) { AccountName = "Office" });
                campaign = db.Campaigns.Add(new Campaign("Spring", "") { MailAccount = account, ExecuteInProgress = true });
                db.SaveChanges();
            }

            using (var screen = ShowScreen())
            {
                var grid = Find<RadGridView>(screen, "rgvMailAccounts");
                // The row must be selected, because Delete acts on the selection.
                grid.Rows.Single().IsSelected = true;
                // Three answers: Yes to confirm, Yes to the next prompt, and OK to the message
                // refusing the delete while the campaign runs; the row stays.
                Run(() => Find<RadButton>(screen, "btnDelete").PerformClick(),
                    () => Answer(DialogResult.Yes), () => Answer(DialogResult.Yes), () => Answer(DialogResult.OK));
                Assert.Contains("Spring is currently be executed", MessageText);
                Assert.Single(grid.Rows);

                using (var db = new ZenvaNoMailerEntities())
                {
                    // Clearing ExecuteInProgress lets the second delete go through after its two
                    // Yes answers.
                    db.Campaigns.Find(campaign.ID).ExecuteInProgress = false;
                    db.SaveChanges();
                }
                Run(() => Find<RadButton>(screen, "btnDelete").PerformClick(), () => Answer(DialogResult.Yes), () => Answer(DialogResult.Yes));
                Assert.Contains("used in 1 campaigns", MessageText);
                Assert.Empty(grid.Rows);
            }
            using (var db = new ZenvaNoMailerEntities())
            {
                Assert.Empty(db.MailAccounts);
                // The campaign is kept, with its account link set to null.
                Assert.Null(db.Campaigns.Find(campaign.ID).MailAccountID);
            }
        }
    }
}
