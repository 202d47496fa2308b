/*
 * Drives the campaign editor and the dialogs it opens against the program's own database, calling
 * its private handlers and reading its private fields through reflection, then checks both the
 * controls and the stored rows. The constructor migrates the database and saves two mailing lists
 * and one campaign that selects only the first. Each name carries a random tag so it cannot
 * collide with other rows, and Dispose deletes these rows again. Handlers are reached by name
 * through the Invoke helper at the end. Modal dialogs are driven by passing Run the action that
 * opens them, followed by one step per dialog.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Telerik.WinControls.UI;
using Xunit;
using static VirtualMailer.Tests.FormDriver;

namespace VirtualMailer.Tests
{
    // The campaign editor's jobs that run through its dialogs, on the program's own database. They run alone: saving
    // HTML makes its text version with HttpUtility, which sets up Mono's System.Web, and that swaps the process's
    // configuration system for one that reads the runner's config (see StartupTests) until it is put back.
    [Collection("Database file")]
    public class CampaignFormsTests : IDisposable
    {
        /// <summary>
        /// Format "N" gives 32 hex digits with no hyphens; the first eight are enough to tell this
        /// instance's lists, campaign and temp files apart from other runs'.
        /// </summary>
        private readonly string tag = Guid.NewGuid().ToString("N").Substring(0, 8);
        /// <summary>
        /// Set in the constructor and removed in Dispose; at the start the campaign's only selected
        /// list is first.
        /// </summary>
        private Campaign campaign;
        private MailingList first, second;

        public CampaignFormsTests()
        {
            // If migration reports false the test stops here, before any row is written.
            Assert.True(VirtualMailer.Helpers.MigrationLogic.CheckAndMigrate());
            first = new MailingList("First " + tag, "");
            first.Update();
            second = new MailingList("Second " + tag, "");
            second.Update();
            using (var db = new ZenvaNoMailerEntities())
            {
                campaign = new Campaign("Campaign " + tag, "");
                // The selection is added to the campaign before it is stored, so the single
                // SaveChanges below stores both the campaign and its selection.
                campaign.CampaignListsSelecteds.Add(new CampaignListsSelected(0, first.ID));
                db.Campaigns.Add(campaign);
                // SaveChanges fills campaign.ID with the stored key, and every test and Dispose
                // use it from then on.
                db.SaveChanges();
            }
        }

        public void Dispose()
        {
            using (var db = new ZenvaNoMailerEntities())
            {
                // Only rows this instance created are matched, by campaign and list IDs, and all
                // three removals go in one SaveChanges. Rows that single tests add (attachments,
                // images, accounts) are removed by those tests.
                db.CampaignListsSelecteds.RemoveRange(db.CampaignListsSelecteds.Where(s => s.CampaignID == campaign.ID).ToList());
                db.Campaigns.RemoveRange(db.Campaigns.Where(c => c.ID == campaign.ID).ToList());
                db.MailingLists.RemoveRange(db.MailingLists.Where(l => l.ID == first.ID || l.ID == second.ID).ToList());
                db.SaveChanges();
            }
        }

        [Fact]
        public void TheMailingListsTickedForACampaignAreSavedAsItsSelection()
        {
            // The editor is loaded without being shown: its HTML views are WebView2 controls, which paint
            // through Windows only.
            var editor = new frmCampaignEditor { CampaignID = campaign.ID };
            // Load fills the editor from CampaignID, which must be set first, as the initializer
            // does.
            Invoke(editor, "frmCampaignEditor_Load");

            Run(() => Invoke(editor, "btnTo_Click"), () =>
            {
                var dialog = Open<frmCampaignMailListSelect>();
                if (dialog == null) return false;
                var rows = Find<RadGridView>(dialog, "rgvMailingLists").Rows;
                // Single matches rows by the tagged names, so a missing or repeated name throws
                // instead of picking the wrong row.
                var firstRow = rows.Single(r => (string)r.Cells["mailing list"].Value == first.Name);
                var secondRow = rows.Single(r => (string)r.Cells["mailing list"].Value == second.Name);
                // first is ticked and second is not, as the constructor's selection says.
                Assert.Equal(true, firstRow.Cells["send to"].Value);
                Assert.Equal(false, secondRow.Cells["send to"].Value);
                firstRow.Cells["send to"].Value = false;
                secondRow.Cells["send to"].Value = true;
                return Click(dialog, "btnOK");
            });

            // Comparing the whole array proves the first list's selection was dropped, not only
            // that second was added.
            using (var db = new ZenvaNoMailerEntities())
                Assert.Equal(new[] { second.ID }, db.CampaignListsSelecteds.Where(s => s.CampaignID == campaign.ID).Select(s => s.MailingListID).ToArray());
            Assert.Equal(second.Name, Find<Control>(editor, "txtMailingLists").Text);
            editor.Dispose();
        }

        // Basic allows one attachment a campaign: a second file is refused; the attachments list's Remove deletes one.
        [Fact]
        public void AFileIsAttachedASecondIsRefusedAndRemoveDeletesIt()
        {
            // Both files go to the temp folder with the tag in their names. "terms" is five ASCII
            // characters, and WriteAllText with no encoding writes UTF-8 without a byte-order
            // mark, giving the "(5 B)" expected below.
            string terms = Path.Combine(Path.GetTempPath(), "terms-" + tag + ".pdf"), prices = Path.Combine(Path.GetTempPath(), "prices-" + tag + ".pdf");
            File.WriteAllText(terms, "terms");
            File.WriteAllText(prices, "prices");
            var editor = new frmCampaignEditor { CampaignID = campaign.ID };
            Invoke(editor, "frmCampaignEditor_Load");
            // EditorControl is the grid inside the combo box, where each attached file appears as
            // a row.
            var list = Find<RadMultiColumnComboBox>(editor, "comboFileAttachments").EditorControl;

            Run(() => Invoke(editor, "btnAttachFile_Click"), () => ChooseFile(terms));
            Assert.Equal("terms-" + tag + ".pdf (5 B)", list.Rows.Single().Cells["File"].Value);
            // For the second file the steps choose it and then answer No to the limit message. The
            // database check after it shows only the first file's full path was stored.
            Run(() => Invoke(editor, "btnAttachFile_Click"), () => ChooseFile(prices), () => Answer(DialogResult.No));
            Assert.Contains("allows up to 1 Attachments per Campaign", MessageText);
            using (var db = new ZenvaNoMailerEntities())
                Assert.Equal(new[] { terms }, db.FileAttachments.Where(a => a.CampaignID == campaign.ID).Select(a => a.Path));

            // The Remove button's click is raised through DataGridView's protected
            // OnCellContentClick on row 0. The column index comes from list.Columns, so it relies
            // on the DataGridView's columns being in the same order.
            var view = list.Controls.OfType<DataGridView>().Single();
            typeof(DataGridView).GetMethod("OnCellContentClick", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(view, new object[] { new DataGridViewCellEventArgs(list.Columns.ToList().IndexOf(list.Columns["Remove"]), 0) });
            // Both the list and the stored attachments must be empty, so Remove acts on the grid
            // and the database alike.
            Assert.Empty(list.Rows);
            using (var db = new ZenvaNoMailerEntities())
                Assert.Empty(db.FileAttachments.Where(a => a.CampaignID == campaign.ID));
            editor.Dispose();
            File.Delete(terms);
            File.Delete(prices);
        }

        // On Basic, turning recurrence on shows the limitation, then the editor; what it sets is undone and saved so.
        [Fact]
        public void OnBasicTheRecurrenceEditorOpensButItsScheduleIsNotKept()
        {
            var editor = new frmCampaignEditor { CampaignID = campaign.ID };
            Invoke(editor, "frmCampaignEditor_Load");
            // cmdRecurrence is private, so it is read through reflection. Setting ToggleState
            // directly starts the same path a user's click would.
            var toggle = (CommandBarToggleButton)typeof(frmCampaignEditor).GetField("cmdRecurrence", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(editor);

            // The steps answer OK to the limitation message, then pick Daily in the recurrence
            // editor and press OK.
            Run(() => toggle.ToggleState = Telerik.WinControls.Enumerations.ToggleState.On, () => Answer(DialogResult.OK), () =>
            {
                var recurrence = Open<frmCampaignRecurrence>();
                if (recurrence == null) return false;
                Find<RadRadioButton>(recurrence, "radioRecurrenceDaily").IsChecked = true;
                return Click(recurrence, "btnOK");
            });
            Assert.Contains("The Campaign Recurrence feature is not fully available", MessageText);
            Assert.Equal(Telerik.WinControls.Enumerations.ToggleState.Off, toggle.ToggleState);
            using (var db = new ZenvaNoMailerEntities())
                Assert.Equal(-1, db.Campaigns.Find(campaign.ID).RecurValue);
            editor.Dispose();
        }

        // A monthly recurrence on the last weekday, then the last weekend day, of every month, with no end date,
        // as the recurrence editor stores it.
        [Fact]
        public void AMonthlyRecurrenceOnTheLastWeekdayOrWeekendDayIsDueOnThatDayAlone()
        {
            // Built in memory only, with no database. Enumerable.Range(26, 6) yields days 26
            // through 31, and Where keeps the days RecursOnDate accepts. With Recur1 at 9 only the
            // 31st passes; after Recur1 becomes 10 only the 27th does.
            var monthly = new Campaign("Monthly", "") { RecurStartDate = new DateTime(2026, 11, 1), RecurValue = 4, Recur0 = 0, Recur1 = 9, Recur2 = 1 };
            // December 2026 ends on Thursday the 31st; its last weekend day is Sunday the 27th.
            Assert.Equal(new[] { 31 }, Enumerable.Range(26, 6).Where(day => monthly.RecursOnDate(new DateTime(2026, 12, day))));
            monthly.Recur1 = 10;
            Assert.Equal(new[] { 27 }, Enumerable.Range(26, 6).Where(day => monthly.RecursOnDate(new DateTime(2026, 12, day))));
        }

        // The advanced settings are written onto the campaign, which Save stores; Basic refuses to drop the tagline.
        [Fact]
        public void AdvancedSettingsAreSavedWithTheCampaignButBasicKeepsTheTagline()
        {
            var editor = new frmCampaignEditor { CampaignID = campaign.ID };
            Invoke(editor, "frmCampaignEditor_Load");
            // cmdAdvancedSettings is private and read through reflection; its PerformClick opens
            // the settings dialog modally, as the first step finds it.
            var button = (CommandBarButton)typeof(frmCampaignEditor).GetField("cmdAdvancedSettings", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(editor);

            // The steps fill the settings dialog, answer OK to the license warning the posted
            // uncheck raises, and finally click OK on the settings dialog, which is still open.
            Run(button.PerformClick, () =>
            {
                var settings = Open<frmCampaignAdvancedSettings>();
                if (settings == null) return false;
                Find<RadCheckBox>(settings, "chkReadReceipt").Checked = true;
                Find<Control>(settings, "txtUnsubscribePrefix").Text = "Had enough?";
                // Posted, so the warning it brings opens outside this step.
                settings.BeginInvoke(new Action(() => Find<RadCheckBox>(settings, "chkCreatedByTagline").Checked = false));
                return true;
            }, () => Answer(DialogResult.OK), () => Click(Open<frmCampaignAdvancedSettings>(), "btnOK"));
            Assert.Contains("Removing the 'Created By Virtual Mailer' tagline requires a Professional license", MessageText);
            // Save runs after the dialog has written its values onto the campaign; the check below
            // reads them back from a new context.
            Invoke(editor, "btnSave_Click");

            using (var db = new ZenvaNoMailerEntities())
            {
                var saved = db.Campaigns.Find(campaign.ID);
                // The delivery receipt, which the test does not touch, stays false.
                // CreatedByTaglineEnabled stays true, which shows the uncheck was refused.
                Assert.Equal((true, false, "Had enough?", true), (saved.MessageRequestReadReceipt, saved.MessageRequestDeliveryReceipt, saved.UnsubscribePrefixText, saved.CreatedByTaglineEnabled));
            }
            editor.Dispose();
        }

        // Deleting the campaign's account refills the open editor's list (as MailAccount.DeleteMailAccount does) without it.
        [Fact]
        public void TheOpenEditorsAccountListDropsADeletedAccount()
        {
            MailAccount kept, deleted;
            using (var db = new ZenvaNoMailerEntities())
            {
                // DbSet.Add returns the entity it was given, so kept and deleted get their IDs
                // from the SaveChanges below and can be compared with the list's values.
                kept = db.MailAccounts.Add(new MailAccount(DateTime.Now) { AccountName = "Kept " + tag });
                deleted = db.MailAccounts.Add(new MailAccount(DateTime.Now) { AccountName = "Deleted " + tag });
                db.Campaigns.Find(campaign.ID).MailAccount = deleted;
                db.SaveChanges();
            }
            var editor = new frmCampaignEditor { CampaignID = campaign.ID };
            Invoke(editor, "frmCampaignEditor_Load");
            var accounts = Find<RadDropDownList>(editor, "cboMailAccount");
            // The loaded editor selects the account the campaign uses.
            Assert.Equal(deleted.ID, accounts.SelectedValue);

            using (var db = new ZenvaNoMailerEntities())
            {
                // The campaign is unlinked before the account is removed, all behind the open
                // editor's back, so the editor still holds the old list until it is refilled.
                db.Campaigns.Find(campaign.ID).MailAccountID = null;
                db.MailAccounts.Remove(db.MailAccounts.Find(deleted.ID));
                db.SaveChanges();
            }
            editor.PopulateMailAccounts();
            Assert.Contains(kept.ID, accounts.Items.Select(i => i.Value));
            Assert.DoesNotContain(deleted.ID, accounts.Items.Select(i => i.Value));
            // With its account gone, the selection falls to the first item in the list.
            Assert.Same(accounts.Items[0], accounts.SelectedItem);
            editor.Dispose();
            using (var db = new ZenvaNoMailerEntities())
            {
                // The deleted account is already gone, so only kept is left to remove.
                db.MailAccounts.Remove(db.MailAccounts.Find(kept.ID));
                db.SaveChanges();
            }
        }

        // A picture inserted from the user's own folder before one of the campaign's images: the text between them is
        // saved.
        [Fact]
        public void SavingKeepsTheTextBetweenAnInsertedPictureAndTheCampaignsImage()
        {
            string photo = Path.Combine(Path.GetTempPath(), "photo-" + tag + ".png");
            // The file holds a single byte; only its path ends up in the HTML.
            File.WriteAllBytes(photo, new byte[] { 2 });
            using (var db = new ZenvaNoMailerEntities())
            {
                db.Campaigns.Find(campaign.ID).MessageHTML = "<p><img src=\"logo.png\"></p>";
                // The image row's FileName matches the src in the stored HTML, which makes
                // logo.png one of the campaign's own images.
                db.CampaignImages.Add(new CampaignImage { CampaignID = campaign.ID, FileName = "logo.png", Content = new byte[] { 1 } });
                db.SaveChanges();
            }
            var editor = new frmCampaignEditor { CampaignID = campaign.ID };
            Invoke(editor, "frmCampaignEditor_Load");
            var html = Find<Controls.CampaignEmailEditor>(editor, "campaignEmailEditor");
            html.HtmlContent = html.HtmlContent.Replace("<p>", "<p><img src=\"file://" + photo + "\"> between ");
            // The static configuration-system value is read before Save and written back after it,
            // so later tests in the process read the runner's configuration again.
            object runnerConfigSystem = SettingsScreenTests.ConfigSystem.GetValue(null);
            Invoke(editor, "btnSave_Click");
            SettingsScreenTests.ConfigSystem.SetValue(null, runnerConfigSystem);

            using (var db = new ZenvaNoMailerEntities())
            {
                string saved = db.Campaigns.Find(campaign.ID).MessageHTML;
                // The saved picture tag gains an empty alt attribute, and the text must still sit
                // directly before the logo's tag.
                Assert.Contains("photo-" + tag + ".png\" alt=\"\"> between <img src=\"logo.png\"", saved);
                // Image rows are removed here because Dispose does not cover them.
                db.CampaignImages.RemoveRange(db.CampaignImages.Where(i => i.CampaignID == campaign.ID).ToList());
                db.SaveChanges();
            }
            editor.Dispose();
            File.Delete(photo);
        }

        // Closing from the preview and answering Yes to save: the preview refuses the save, so the editor stays open.
        [Fact]
        public void ClosingKeepsTheEditorOpenWhenItsSaveIsRefused()
        {
            var editor = new frmCampaignEditor { CampaignID = campaign.ID };
            Invoke(editor, "frmCampaignEditor_Load");
            // The subject is changed so there is something to save; the final check shows it never
            // reached the database.
            Find<Control>(editor, "txtSubject").Text = "Changed " + tag;
            var preview = typeof(frmCampaignEditor).GetField("tileEditModePreview", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(editor);
            // Calling EditMode with the preview tile as sender switches the editor to preview
            // mode, where Save is refused.
            typeof(frmCampaignEditor).GetMethod("EditMode", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(editor, new[] { preview, EventArgs.Empty });
            // Cancel starts false; the closing handler sets it when it keeps the form open.
            var closing = new FormClosingEventArgs(CloseReason.UserClosing, false);

            // The steps answer Yes to the save prompt and OK to the refusal message.
            Run(() => typeof(frmCampaignEditor).GetMethod("frmCampaignEditor_FormClosing", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(editor, new object[] { editor, closing }),
                () => Answer(DialogResult.Yes), () => Answer(DialogResult.OK));
            Assert.Contains("Switch to Design or Source mode before saving", MessageText);
            Assert.True(closing.Cancel);
            using (var db = new ZenvaNoMailerEntities())
                Assert.NotEqual("Changed " + tag, db.Campaigns.Find(campaign.ID).MessageSubject);
            editor.Dispose();
        }

        /// <summary>
        /// Passes the editor as sender with EventArgs.Empty, so it fits handlers taking (object,
        /// EventArgs). With Instance and NonPublic only non-public methods are found, so a public
        /// or renamed handler gives null and the call throws.
        /// </summary>
        private static void Invoke(frmCampaignEditor editor, string handler) =>
            typeof(frmCampaignEditor).GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(editor, new object[] { editor, EventArgs.Empty });
    }
}
