/*
 * Edits the members of one mailing list, held in EditList, which the caller must set before the
 * form loads. On load, PopulateMembers queries the list's members through Entity Framework into
 * MemberGridRow objects, and the grid binds to them through the BindingSource bs. Every
 * command-bar button, including the export buttons built in code, routes its Click through
 * RibbonBarActions, which dispatches on the item's Name. Member edits (toggle, delete, import,
 * add) write to the database at once and then either refresh bs or patch the bound rows in place.
 * Renaming or describing the list only marks EditList dirty; FormClosing asks whether to persist
 * that through SaveMailList.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Telerik.WinControls;
using Telerik.WinControls.UI;
using VirtualMailer.Helpers;
using VirtualMailer.FormsMailList;
using VirtualMailer.Services;
using VirtualMailer.Models;
using Timer = System.Windows.Forms.Timer;
using VirtualMailer.Classes;
using VirtualMailer.Properties;

namespace VirtualMailer
{
    public partial class frmMailListEditor : RadForm
    {
        /// <summary>
        /// Shown permanently in memberCountLabel, because the Last Emailed value counts messages
        /// from every list, not just this one.
        /// </summary>
        private const string LastEmailedExplanation =
            "'Last Emailed' column includes all Mailing List runs.";

        /// <summary>
        /// Must be assigned before the form is shown. Load reads its ID and Name, and FormClosing
        /// reads IsDirty, with no null check in either place.
        /// </summary>
        internal MailingList EditList;

        #region Status Bar Fields
        /// <summary>
        /// Timer to clear the status message after a few seconds
        /// </summary>
        private Timer statusTimer;

        /// <summary>
        /// Status Label for displaying messages
        /// </summary>
        private RadLabelElement statusLabel;
        /// <summary>
        /// Created in Load and given the LastEmailedExplanation text; the displayed member count
        /// goes to the designer's radLabelDisplayedCount instead.
        /// </summary>
        private RadLabelElement memberCountLabel;
        #endregion

        /// <summary>
        /// The grid's data source for the form's whole life. PopulateMembers replaces only its
        /// DataSource, so the grid itself is bound once, in PopulateForm.
        /// </summary>
        private BindingSource bs = new BindingSource();

        /// <summary>
        /// These three items are built in code rather than the designer.
        /// InitializeExportCommandButtons configures them and appends them to
        /// commandBarStripElement5.
        /// </summary>
        readonly CommandBarButton cmdExportCsv = new CommandBarButton();
        readonly CommandBarButton cmdExportExcelMl = new CommandBarButton();
        readonly CommandBarSeparator grpBarSeparatorExport = new CommandBarSeparator();

        /// <summary>
        /// Used only as the Entity Framework projection target. The suppression check and the date
        /// text need in-memory code, so they are applied afterwards when mapping to MemberGridRow.
        /// </summary>
        private class MemberGridQueryRow
        {
            public int memID { get; set; }
            public int ID { get; set; }
            public string Email { get; set; }
            public string Suppressed { get; set; }
            public string DisplayName { get; set; }
            public string First { get; set; }
            public string Last { get; set; }
            public bool Disabled { get; set; }
            public bool Unsubscribe { get; set; }
            public DateTime Created { get; set; }
            /// <summary>
            /// Nullable because Max over a contact with no sent messages yields null, which later
            /// becomes "Never".
            /// </summary>
            public DateTime? LastEmailedDate { get; set; }
            public int MessagesSent { get; set; }
        }

        /// <summary>
        /// The bound row type. With AutoGenerateColumns on, each property name becomes a grid
        /// column name, and PopulateForm, the cell handlers and the row helpers look columns up by
        /// those strings.
        /// </summary>
        public class MemberGridRow
        {
            /// <summary>
            /// Primary key of the MailingListMembers row, used for toggles, deletes and
            /// reselection.
            /// </summary>
            public int memID { get; set; }
            /// <summary>
            /// The MailingListAddressID, i.e. the contact; this is the ID passed to the contact
            /// editor.
            /// </summary>
            public int ID { get; set; }
            public string Email { get; set; }
            /// <summary>
            /// Holds "Yes" or an empty string; CellFormatting colours the cell by comparing it with
            /// "Yes".
            /// </summary>
            public string Suppressed { get; set; }
            public string DisplayName { get; set; }
            public string First { get; set; }
            public string Last { get; set; }
            public bool Disabled { get; set; }
            public bool Unsubscribe { get; set; }
            /// <summary>
            /// Kept as preformatted text so that "Never" can share the column with dates.
            /// </summary>
            public string LastEmailed { get; set; }
            public int MessagesSent { get; set; }
            public DateTime Created { get; set; }
        }

        /// <summary>
        /// Construction order matters here. The export buttons must be added before
        /// StyleCommandBarSeparators walks the strips, or they would miss the theme colours and
        /// hover handlers.
        /// </summary>
        public frmMailListEditor()
        {
            InitializeComponent();
            InitializeExportCommandButtons();
            rgvMailListMembers.CellDoubleClick += RgvMailListMembers_CellDoubleClick;
            rgvMailListMembers.UserDeletingRow += RgvMailListMembers_UserDeletingRow;
            // WinForms docks controls in reverse z-order. Bringing the grid to the front makes its
            // Fill dock take only the space left by the top panels, the command bar and the status
            // strip.
            rgvMailListMembers.BringToFront();
            rgvMailListMembers.Dock = DockStyle.Fill;
            StyleCommandBarSeparators(cmdBarMailList);
            TelerikThemeHelper.StyleStatusBar(statusStrip);

        }

        /// <summary>
        /// Builds the status-bar labels and timer, wires the grid events, binds the data and sets
        /// the screen tips. Any exception is only logged, which can leave the form partly
        /// initialised.
        /// </summary>
        private void frmMailListEditor_Load(object sender, EventArgs e)

        {
            try
            {
                #region Status Bar Init
                // SetStatusMessage does nothing until statusLabel exists, so messages raised
                // before Load are dropped.
                statusLabel = new RadLabelElement();
                statusStrip.Items.Add(statusLabel);

                memberCountLabel = new RadLabelElement
                {
                    TextAlignment = System.Drawing.ContentAlignment.TopRight
                };
                statusStrip.Items.Add(memberCountLabel);

                statusTimer = new Timer { Interval = 5000 }; // 5 seconds
                // Each message is cleared one timer interval after the last SetStatusMessage call,
                // because that method restarts the timer.
                statusTimer.Tick += (s, args) =>
                {
                    statusLabel.Text = "";
                    statusTimer.Stop();
                };
                #endregion

                var gridHelper = new TelerikGridHelper(rgvMailListMembers, true, true, false, 34);
                rgvMailListMembers.AutoSizeColumnsMode = GridViewAutoSizeColumnsMode.Fill;
                // Must be on before PopulateForm binds bs, since PopulateForm addresses the
                // generated columns by property name.
                rgvMailListMembers.AutoGenerateColumns = true;
                rgvMailListMembers.SelectionMode = GridViewSelectionMode.FullRowSelect;
                rgvMailListMembers.MultiSelect = true;

                rgvMailListMembers.CellFormatting += RgvMailListMembers_CellFormatting;
                // ChildRows changes with filtering, so the "N members displayed" text is
                // recomputed on every filter change.
                rgvMailListMembers.FilterChanged += (s, args) => UpdateDisplayedCount();
                // Runs after every rebind, so button enablement and the count follow fresh data
                // even when the selection is cleared.
                rgvMailListMembers.DataBindingComplete += (s, args) =>
                {
                    UpdateSelectionDependentButtons();
                    UpdateDisplayedCount();
                };
                rgvMailListMembers.SelectionChanged += (s, args) =>
                {
                    UpdateSelectionDependentButtons();
                };

                // Requires EditList to be set, since it reads the list's ID and Name.
                PopulateForm();
                SetScreenTips();
                memberCountLabel.Text = LastEmailedExplanation;
                UpdateDisplayedCount();
                cmdBarMailList.ScreenTipNeeded += MainRibbonScreenTipNeeded;

                // The Outlook and Database import buttons stay visible only when
                // Common.IsDevelopmentEnvironment is true.
                if (!Common.IsDevelopmentEnvironment)
                {
                    cmdImportOutlook.Visibility = ElementVisibility.Collapsed;
                    cmdImportDatabase.Visibility = ElementVisibility.Collapsed;
                }
            }
            catch (Exception ex)
            {
                Logging.ErrLogger(ex);
            }
        }

        /// <summary>
        /// Cancels every delete the grid starts on its own. Removing members goes through
        /// DeleteMember, which confirms first and deletes in the database.
        /// </summary>
        private void RgvMailListMembers_UserDeletingRow(object sender, GridViewRowCancelEventArgs e)
        {
            e.Cancel = true;
        }

        /// <summary>
        /// Double-clicking the Disabled or Unsubscribe cell toggles that flag. Double-clicking any
        /// other cell opens the contact editor for the row's contact ID.
        /// </summary>
        private void RgvMailListMembers_CellDoubleClick(object sender, GridViewCellEventArgs e)
        {
            // Rows with a negative index are not data rows and have no memID or ID cells to read.
            if (e.RowIndex > -1)
            {
                var row = e.Row;
                var field = e.Column.Name;

                int memberID = Convert.ToInt32(row.Cells["memID"].Value);
                int contactID = Convert.ToInt32(row.Cells["ID"].Value);

                if (field == "Disabled" || field == "Unsubscribe")
                {
                    ToggleMemberStatus(memberID, field, row);
                }
                else
                {
                    EditMember(contactID);
                }
            }
        }

        /// <summary>
        /// Telerik reuses cell elements while scrolling, so a Suppressed cell that is not "Yes"
        /// must clear any orange ForeColor left by a previous row.
        /// </summary>
        private void RgvMailListMembers_CellFormatting(object sender, CellFormattingEventArgs e)
        {
            if (e.CellElement.ColumnInfo.Name == "Created")
            {
                e.CellElement.Padding = new Padding(0, 0, 5, 0); // Right padding
            }

            // The comparison ignores case, so "yes" is also coloured; any other value, including
            // an empty string, takes the reset branch.
            if (e.CellElement.ColumnInfo.Name == "Suppressed" &&
                string.Equals(Convert.ToString(e.CellElement.Value), "Yes", StringComparison.OrdinalIgnoreCase))
            {
                e.CellElement.ForeColor = Color.FromArgb(214, 118, 34);
            }
            else if (e.CellElement.ColumnInfo.Name == "Suppressed")
            {
                e.CellElement.ResetValue(VisualElement.ForeColorProperty, ValueResetFlags.Local);
            }
        }

        #region Inline Actions for Members
        /// <summary>
        /// Opens the contact editor. The callback runs only after the editor saves, by which time
        /// this form may be closed, hence the IsDisposed check before refreshing bs.
        /// </summary>
        private void EditMember(int contactID)
        {
            MenuActions.LoadContactEditor(contactID, () =>
            {
                if (!this.IsDisposed)
                {
                    PopulateMembers();
                    UpdateSelectionDependentButtons();
                    Logging.LogEntry($"Contact {contactID} updated from mailing list editor.");
                    SetStatusMessage("Member updated successfully.");
                }
            });
        }

        /// <summary>
        /// Flips one flag on one member row in its own context and patches the grid row in place,
        /// so the current position and selection are not lost. The field argument is only ever
        /// "Disabled" or "Unsubscribe"; any other value saves nothing changed. Exceptions are only
        /// logged.
        /// </summary>
        private void ToggleMemberStatus(int memberID, string field, GridViewRowInfo row)
        {
            try
            {
                using (ZenvaNoMailerEntities db = new ZenvaNoMailerEntities())
                {
                    // A member deleted elsewhere returns null, and in that case nothing changes in
                    // either the database or the grid.
                    var member = db.MailingListMembers.FirstOrDefault(m => m.ID == memberID);
                    if (member != null)
                    {
                        if (field == "Disabled")
                        {
                            member.Disabled = !member.Disabled;
                            UpdateDisabledRowState(row, member.Disabled);
                            SetStatusMessage("Member " + (member.Disabled ? "Disabled" : "Enabled"));
                        }
                        else if (field == "Unsubscribe")
                        {
                            member.Unsubscribe = !member.Unsubscribe;
                            // UnsubscribeDate is stamped in UTC on both directions of the toggle,
                            // so resubscribing also overwrites it.
                            member.UnsubscribeDate = DateTime.UtcNow;

                            // Update local grid data WITHOUT rebinding
                            var gridRow = row.DataBoundItem as MemberGridRow;
                            if (gridRow != null)
                                gridRow.Unsubscribe = member.Unsubscribe;

                            // Writes the cell as well as the bound object, so the grid shows the
                            // change without a rebind.
                            row.Cells["Unsubscribe"].Value = member.Unsubscribe;

                            SetStatusMessage("Member " + (member.Unsubscribe ? "Unsubscribed" : "Resubscribed"));
                        }

                        db.SaveChanges();
                        row.InvalidateRow();
                    }
                }
            }
            catch (Exception ex)
            {
                Logging.LogEntry(ex.Message, true);
            }
        }

        /// <summary>
        /// Keeps the bound MemberGridRow and the visible Disabled cell in step. Both the
        /// single-cell toggle and the bulk toggle use this.
        /// </summary>
        private void UpdateDisabledRowState(GridViewRowInfo row, bool isDisabled)
        {
            if (row == null) return;

            var gridRow = row.DataBoundItem as MemberGridRow;
            if (gridRow != null) gridRow.Disabled = isDisabled;

            row.Cells["Disabled"].Value = isDisabled;

            row.InvalidateRow();
        }

        /// <summary>
        /// Returns null for a missing row or an empty memID cell. Callers use that null to skip
        /// rows that have no member behind them.
        /// </summary>
        private int? GetMemberId(GridViewRowInfo row)
        {
            if (row == null || row.Cells["memID"]?.Value == null) return null;
            return Convert.ToInt32(row.Cells["memID"].Value);
        }

        #endregion

        /// <summary>
        /// Binds bs to a fresh List&lt;MemberGridRow&gt; of this list's members, ordered by email:
        /// each member's state in this list, whether its address is suppressed, and the messages
        /// sent to the contact by any list ("Never" when none).
        /// </summary>
        private void PopulateMembers()
        {
            // Copied into a local so the query captures a plain int rather than the EditList
            // object.
            int listID = EditList.ID;
            using (ZenvaNoMailerEntities db = new ZenvaNoMailerEntities())
            {
                // Loaded once per refresh and passed to IsEmailSuppressed for each row, so there
                // is no query per member.
                HashSet<string> suppressedEmails = SuppressionLookupService.GetSuppressedNormalizedEmails(db);
                // This part runs as SQL. Max and Count over SentMessages are computed in the
                // database per member, and the rows come back sorted by email before ToList.
                List<MemberGridQueryRow> queryRows = db.MailingListMembers
                    .Where(m => m.MailingListID == listID)
                    .Select(m => new MemberGridQueryRow
                    {
                        memID = m.ID,
                        ID = m.MailingListAddressID,
                        Email = m.MailingListAddress.EmailAddress,
                        DisplayName = m.MailingListAddress.EmailDisplayName,
                        First = m.MailingListAddress.First,
                        Last = m.MailingListAddress.Last,
                        Disabled = m.Disabled,
                        Unsubscribe = m.Unsubscribe,
                        Created = m.Created,
                        LastEmailedDate = m.MailingListAddress.SentMessages.Max(sm => sm.Created),
                        MessagesSent = m.MailingListAddress.SentMessages.Count()
                    })
                    .OrderBy(r => r.Email)
                    .ToList();

                // This mapping runs in memory after ToList. The suppression lookup and the fixed
                // "MM/dd/yyyy" format are applied per row, and a null last date becomes "Never".
                bs.DataSource = queryRows.Select(r => new MemberGridRow
                {
                    memID = r.memID,
                    ID = r.ID,
                    Email = r.Email,
                    Suppressed = SuppressionLookupService.IsEmailSuppressed(r.Email, suppressedEmails) ? "Yes" : "",
                    DisplayName = r.DisplayName,
                    First = r.First,
                    Last = r.Last,
                    Disabled = r.Disabled,
                    Unsubscribe = r.Unsubscribe,
                    LastEmailed = r.LastEmailedDate.HasValue ? r.LastEmailedDate.Value.ToString("MM/dd/yyyy") : "Never",
                    MessagesSent = r.MessagesSent,
                    Created = r.Created
                }).ToList();
            }
        }

        /// <summary>
        /// Sets the caption, binds bs and then hides or renames the generated columns. The Columns
        /// lookups throw if a MemberGridRow property is renamed without updating the matching
        /// string here.
        /// </summary>
        private void PopulateForm()
        {
            this.Text = "Mail List Editor - " + EditList.Name;

            // Populate members
            PopulateMembers();

            // Bind to Grid
            rgvMailListMembers.DataSource = bs;

            // Columns formatting
            rgvMailListMembers.Columns["memID"].IsVisible = false;
            // memID and ID stay as hidden columns because the double-click, delete, edit and
            // toggle code reads them from row cells.
            rgvMailListMembers.Columns["ID"].IsVisible = false;

            rgvMailListMembers.Columns["Email"].HeaderText = "Email";
            rgvMailListMembers.Columns["Suppressed"].HeaderText = "Suppressed";
            rgvMailListMembers.Columns["DisplayName"].HeaderText = "Display Name";
            rgvMailListMembers.Columns["First"].HeaderText = "First";
            rgvMailListMembers.Columns["Last"].HeaderText = "Last";
            rgvMailListMembers.Columns["Disabled"].HeaderText = "Disabled";
            rgvMailListMembers.Columns["Unsubscribe"].HeaderText = "Unsubscribe";
            rgvMailListMembers.Columns["Created"].HeaderText = "Created";
            rgvMailListMembers.Columns["LastEmailed"].HeaderText = "Last Emailed";
            rgvMailListMembers.Columns["MessagesSent"].HeaderText = "Messages Sent";
            // Created stays a DateTime, so "{0:d}" shows it as a short date in the current
            // culture. LastEmailed is already text and gets alignment only.
            rgvMailListMembers.Columns["Created"].FormatString = "{0:d}";
            rgvMailListMembers.Columns["Created"].TextAlignment = ContentAlignment.MiddleRight;
            rgvMailListMembers.Columns["LastEmailed"].TextAlignment = ContentAlignment.MiddleRight;
            rgvMailListMembers.Columns["MessagesSent"].TextAlignment = ContentAlignment.MiddleCenter;
            rgvMailListMembers.Columns["Suppressed"].TextAlignment = ContentAlignment.MiddleCenter;
        }

        /// <summary>
        /// Each button gets its own RadOffice2007ScreenTipElement from GetGenericScreenTip, so rt
        /// is replaced rather than edited between assignments.
        /// </summary>
        private void SetScreenTips()
        {
            RadOffice2007ScreenTipElement rt = TelerikWinHelper.GetGenericScreenTip();
            rt.CaptionLabel.Text = "Properties";
            rt.MainTextLabel.Text = "Set properties of Mail List";
            cmdBtnProperties.ScreenTip = rt;

            rt = TelerikWinHelper.GetGenericScreenTip();
            rt.CaptionLabel.Text = "Filter List";
            rt.MainTextLabel.Text = "Allow for filter of displayed list members";
            cmdBarToggleFilter.ScreenTip = rt;

            rt = TelerikWinHelper.GetGenericScreenTip();
            rt.CaptionLabel.Text = "Add List Member";
            rt.MainTextLabel.Text = "Add a new List Member";
            cmdBarAddMember.ScreenTip = rt;

            rt = TelerikWinHelper.GetGenericScreenTip();
            rt.CaptionLabel.Text = "Delete List Members";
            rt.MainTextLabel.Text = "Delete all selected List Members";
            cmdBarDeleteMember.ScreenTip = rt;

            rt = TelerikWinHelper.GetGenericScreenTip();
            rt.CaptionLabel.Text = "Member Properties";
            rt.MainTextLabel.Text = "Edit properties for selected List Members";
            cmdBarEditMember.ScreenTip = rt;

            rt = TelerikWinHelper.GetGenericScreenTip();
            rt.CaptionLabel.Text = "Toggle Enabled";
            rt.MainTextLabel.Text = "Toggle the enabled state for all selected List Members";
            cmdBarToggleEnabled.ScreenTip = rt;

            rt = TelerikWinHelper.GetGenericScreenTip();
            rt.CaptionLabel.Text = "Import Contacts";
            rt.MainTextLabel.Text = "Import contacts or other mailing list members into this mailing list. This process automatically skips any duplicates on import.";
            cmdButtonImportContacts.ScreenTip = rt;

            rt = TelerikWinHelper.GetGenericScreenTip();
            rt.CaptionLabel.Text = "Import From CSV";
            rt.MainTextLabel.Text = "Import List Members from a CSV file";
            cmdImportCSV.ScreenTip = rt;

            rt = TelerikWinHelper.GetGenericScreenTip();
            rt.CaptionLabel.Text = "Export to CSV";
            rt.MainTextLabel.Text = "Export the currently visible mailing list members to a CSV file.";
            cmdExportCsv.ScreenTip = rt;

            rt = TelerikWinHelper.GetGenericScreenTip();
            rt.CaptionLabel.Text = "Export to Excel";
            rt.MainTextLabel.Text = "Export the currently visible mailing list members to an Excel-compatible .xls file.";
            cmdExportExcelMl.ScreenTip = rt;

            rt = TelerikWinHelper.GetGenericScreenTip();
            rt.CaptionLabel.Text = "Import From Outlook";
            rt.MainTextLabel.Text = "Import List Members from an Outlook Contacts or Address book";
            cmdImportOutlook.ScreenTip = rt;

            rt = TelerikWinHelper.GetGenericScreenTip();
            rt.CaptionLabel.Text = "Import From Database";
            rt.MainTextLabel.Text = "Import List Members from ";
            cmdImportDatabase.ScreenTip = rt;
        }

        /// <summary>
        /// Dispatches on the clicked item's Name. The strings must match the Name set in the
        /// designer or in ConfigureExportButton, or the click does nothing.
        /// </summary>
        private void RibbonBarActions(object sender, EventArgs e)
        {
            string btnName = ((RadItem)sender).Name;

            switch (btnName)
            {
                case "cmdBtnProperties":
                    this.EditMailListProperties();
                    break;
                case "cmdBarToggleFilter":
                    ToggleFilterRow();
                    break;
                case "cmdBarAddMember":
                    AddNewMember();
                    break;
                case "cmdBarDeleteMember":
                    DeleteMember();
                    break;
                // Edits only the first selected row, using its contact ID. A row with an empty ID
                // cell does nothing.
                case "cmdBarEditMember":
                    if (rgvMailListMembers.SelectedRows.Count > 0)
                    {
                        var row = rgvMailListMembers.SelectedRows[0];
                        if (row.Cells["ID"].Value != null)
                        {
                            int contactID = Convert.ToInt32(row.Cells["ID"].Value);
                            this.EditMember(contactID);
                        }
                    }
                    break;
                case "cmdBarToggleEnabled":
                    ToggleEnabledSelectedMembers();
                    break;
                case "cmdButtonImportContacts":
                    ImportContactsFromDatabase();
                    break;
                case "cmdImportCSV":
                    LoadImportForm(MailistListImportType.CSV);
                    break;
                case "cmdImportOutlook":
                    LoadImportForm(MailistListImportType.Outlook);
                    break;
                case "cmdImportDatabase":
                    LoadImportForm(MailistListImportType.Database);
                    break;
                case "cmdExportCsv":
                    ExportMembers(GridExportFormat.Csv);
                    break;
                case "cmdExportExcelMl":
                    ExportMembers(GridExportFormat.ExcelMl);
                    break;
            }
        }

        /// <summary>
        /// The separator's name starts with "grp" so that StyleCommandBarSeparators gives it the
        /// narrow group-gap style. This must run before that styling pass in the constructor.
        /// </summary>
        private void InitializeExportCommandButtons()
        {
            grpBarSeparatorExport.Name = "grpBarSeparatorExport";
            grpBarSeparatorExport.VisibleInOverflowMenu = false;
            grpBarSeparatorExport.Visibility = ElementVisibility.Visible;

            // The CSV export button reuses the CSV import button's image; both export buttons show
            // the text "Export".
            ConfigureExportButton(cmdExportCsv, "cmdExportCsv", "Export", cmdImportCSV.Image);
            ConfigureExportButton(cmdExportExcelMl, "cmdExportExcelMl", "Export", Resources.MailingListExcelExport);

            commandBarStripElement5.Items.Add(grpBarSeparatorExport);
            commandBarStripElement5.Items.Add(cmdExportCsv);
            commandBarStripElement5.Items.Add(cmdExportExcelMl);
        }

        /// <summary>
        /// Copies the sizing and layout used by the designer's buttons and hooks Click into
        /// RibbonBarActions. Name must match a case label there.
        /// </summary>
        private void ConfigureExportButton(CommandBarButton button, string name, string text, Image image)
        {
            button.Name = name;
            button.Text = text;
            button.AccessibleName = text;
            button.AccessibleDescription = text;
            button.DisplayName = name;
            button.DrawText = true;
            button.Image = image;
            button.MinSize = new Size(65, 80);
            button.Padding = new Padding(0, 10, 0, 10);
            button.TextAlignment = ContentAlignment.BottomCenter;
            button.TextImageRelation = TextImageRelation.ImageAboveText;
            button.Visibility = ElementVisibility.Visible;
            button.Click += RibbonBarActions;
        }

        /// <summary>
        /// The default file name is the list name plus "_Members", or "MailingListMembers" when
        /// EditList is null. Errors are shown and logged rather than thrown.
        /// </summary>
        private void ExportMembers(GridExportFormat format)
        {
            try
            {
                var defaultName = EditList != null
                    ? $"{EditList.Name}_Members"
                    : "MailingListMembers";
                var path = GridExportDialogService.ExportWithPrompt(this,
                    rgvMailListMembers,
                    format,
                    defaultName,
                    "Members");

                // A null or blank path is treated as no export: nothing is shown and nothing is
                // logged.
                if (string.IsNullOrWhiteSpace(path))
                    return;

                SetStatusMessage($"Exported members to {path}");
                Logging.LogEntry($"Exported mailing list members to {path}");
            }
            catch (Exception ex)
            {
                Common.DisplayAndLogException(ex, "exporting mailing list members");
            }
        }

        /// <summary>
        /// Opens the import preview for the chosen source against EditList. Only an OK result
        /// reloads the members.
        /// </summary>
        private void LoadImportForm(MailistListImportType type)
        {
            frmImportDataPreview form = new frmImportDataPreview();
            form.StartPosition = FormStartPosition.CenterParent;
            form.ImportToMailingList = EditList;
            form.ImportType = type;
            form.Owner = this;
            if (form.ShowDialog(this) == DialogResult.OK)
            {
                PopulateMembers();
            }
        }

        /// <summary>
        /// After an OK import, reloads the members, refreshes the counts and buttons, and updates
        /// this list's entry in the main mailing-lists view.
        /// </summary>
        private void ImportContactsFromDatabase()
        {
            using (var form = new VirtualMailer.FormsMailList.frmImportContactsFromDatabase())
            {
                form.CurrentMailingList = EditList;
                form.Owner = this;

                var result = form.ShowDialog(this);
                if (result != DialogResult.OK)
                {
                    return;
                }

                PopulateMembers();
                UpdateSelectionDependentButtons();
                UpdateDisplayedCount();
                Program.MainMailingLists.PopulateMailListGridItem(EditList, true, true);

                var importResult = form.LastImportResult;
                if (importResult != null)
                {
                    // Reports the counts from the dialog's result, e.g. "12 contacts imported. 3
                    // duplicates ignored." Nothing is shown when LastImportResult is null.
                    SetStatusMessage($"{importResult.ImportedCount} contacts imported. {importResult.DuplicatesIgnoredCount} duplicates ignored.");
                }
            }
        }

        /// <summary>
        /// Name and description are changed only on EditList in memory. IsDirty is set so that
        /// FormClosing offers to save them through SaveMailList.
        /// </summary>
        private void EditMailListProperties()
        {
            frmItemProperties formProps = new frmItemProperties();
            formProps.StartPosition = FormStartPosition.CenterParent;
            formProps.ItemName = EditList.Name;
            formProps.ItemDescription = EditList.Description;
            formProps.editType = EditorObjectType.MailList;
            formProps.ShowDialog(this);
            if (formProps != null)
            {
                if (formProps.OKButtonClicked)
                {
                    EditList.Name = formProps.ItemName;
                    EditList.Description = formProps.ItemDescription;
                    this.Text = "Mail List Editor - " + EditList.Name;
                    EditList.IsDirty = true;
                }
                formProps.Dispose();
            }
        }

        /// <summary>
        /// EnableFiltering becomes true only when the toggle reads Off while Click is being
        /// handled; any other ToggleState turns filtering off.
        /// </summary>
        private void ToggleFilterRow()
        {
            bool showFilter = false;
            if (cmdBarToggleFilter.ToggleState == Telerik.WinControls.Enumerations.ToggleState.Off)
            {
                showFilter = true;
            }
            rgvMailListMembers.EnableFiltering = showFilter;
        }

        /// <summary>
        /// The quick-add dialog either opens an existing contact as-is, or launches the contact
        /// editor with the captured email and this list as the pending membership.
        /// </summary>
        private void AddNewMember()
        {
            using (var dlg = new VirtualMailer.FormsMailList.frmAddMember())
            {
                dlg.CurrentMailingList = this.EditList;
                if (dlg.ShowDialog(this) != DialogResult.OK)
                    return;

                if (dlg.OpenExistingContactEditorOnly && dlg.ExistingContactID.HasValue)
                {
                    EditMember(dlg.ExistingContactID.Value);
                    return;
                }

                // ContactID -1 is used when the dialog found no existing contact.
                // PendingMailingListName falls back to an empty string when EditList is null.
                var launchOptions = new frmContactEditor.ContactEditorLaunchOptions
                {
                    ContactID = dlg.ExistingContactID ?? -1,
                    InitialEmail = dlg.CapturedEmailAddress,
                    PendingMailingListID = EditList?.ID,
                    PendingMailingListName = EditList?.Name ?? string.Empty
                };

                OpenContactEditorFromQuickAdd(launchOptions);
            }
        }

        /// <summary>
        /// The callback does nothing if this form is gone or the editor has no SavedContact.
        /// Otherwise it reloads and selects the saved member.
        /// </summary>
        private void OpenContactEditorFromQuickAdd(frmContactEditor.ContactEditorLaunchOptions launchOptions)
        {
            MenuActions.LoadContactEditor(launchOptions, editor =>
            {
                if (this.IsDisposed || editor?.SavedContact == null)
                    return;

                PopulateMembers();
                UpdateSelectionDependentButtons();
                SelectMemberRow(editor.SavedMailingListMemberID, editor.SavedContact.ID);
                Logging.LogEntry("Member added successfully.");
                SetStatusMessage("Member added successfully.");
            });
        }

        /// <summary>
        /// Looks up an index in the bound list and selects the grid row at that index. This relies
        /// on Rows keeping the data-source order; filtering and sorting act on ChildRows, not Rows.
        /// </summary>
        private void SelectMemberRow(int? memberID, int? contactID = null)
        {
            var list = bs.DataSource as List<MemberGridRow>;
            if (list == null)
                return;

            int index = -1;
            if (memberID.HasValue)
            {
                index = list.FindIndex(m => m.memID == memberID.Value);
            }

            // Falls back to the contact ID when the member ID is null or not found. For example,
            // memID 57 missing but contact 12 present selects the first row for contact 12.
            if (index == -1 && contactID.HasValue)
            {
                index = list.FindIndex(m => m.ID == contactID.Value);
            }

            // The bounds check guards against the grid not yet holding as many rows as the list
            // after a rebind.
            if (index == -1 || index >= rgvMailListMembers.Rows.Count)
                return;

            rgvMailListMembers.ClearSelection();
            rgvMailListMembers.Rows[index].IsSelected = true;
            rgvMailListMembers.Rows[index].IsCurrent = true;
            rgvMailListMembers.TableElement.ScrollToRow(index);
        }

        /// <summary>
        /// Stop followed by Start restarts the countdown, so each new message stays for the full
        /// interval even if an older one was still showing.
        /// </summary>
        private void SetStatusMessage(string message)
        {
            if (statusLabel != null)
            {

                statusLabel.Text = message;
                statusTimer.Stop();
                statusTimer.Start();
            }

        }

        /// <summary>
        /// ChildRows holds only the rows that pass the current filter. So 1 gives "1 member
        /// displayed" and 0 gives "0 members displayed".
        /// </summary>
        private void UpdateDisplayedCount()
        {
            if (radLabelDisplayedCount == null)
                return;

            int count = rgvMailListMembers?.ChildRows?.Count ?? 0;
            string memberLabel = count == 1 ? "member" : "members";
            radLabelDisplayedCount.Text = $"{count} {memberLabel} displayed";
        }

        /// <summary>
        /// Delete, Edit and Toggle Enabled need at least one selected row; Add and the import and
        /// export buttons stay enabled regardless.
        /// </summary>
        private void UpdateSelectionDependentButtons()
        {
            bool hasSelection = rgvMailListMembers.SelectedRows.Count > 0;
            cmdBarDeleteMember.Enabled = hasSelection;
            cmdBarEditMember.Enabled = hasSelection;
            cmdBarToggleEnabled.Enabled = hasSelection;
        }

        /// <summary>
        /// Removes only the MailingListMembers rows for the selection; the contacts themselves are
        /// left untouched. Rows with an empty memID are skipped.
        /// </summary>
        private void DeleteMember()
        {
            if (rgvMailListMembers.SelectedRows.Count == 0) return;

            int selectedCount = rgvMailListMembers.SelectedRows.Count;
            if (MessageBoxHelper.Show($"Are you sure you want to remove {selectedCount} selected member(s) from this list?\n(The contact details will remain in the database)",
                                      "Confirm Remove",
                                MessageBoxButtons.YesNo,
                                RadMessageIcon.Question) == DialogResult.Yes)
            {
                try
                {
                    using (ZenvaNoMailerEntities db = new ZenvaNoMailerEntities())
                    {
                        var idsToRemove = new List<int>();
                        foreach (var row in rgvMailListMembers.SelectedRows)
                        {
                            if (row.Cells["memID"].Value != null)
                            {
                                idsToRemove.Add(Convert.ToInt32(row.Cells["memID"].Value));
                            }
                        }

                        if (idsToRemove.Count > 0)
                        {
                            var membersToRemove = db.MailingListMembers
                                .Where(m => idsToRemove.Contains(m.ID))
                                .ToList();

                            // membersToRemove holds only the IDs still present in the database, so
                            // the status count can be lower than the number of rows selected.
                            db.MailingListMembers.RemoveRange(membersToRemove);
                            db.SaveChanges();

                            PopulateMembers();
                            SetStatusMessage($"{membersToRemove.Count} members removed.");
                            // Update count in main list
                            Program.MainMailingLists.PopulateMailListGridItem(EditList, true, true);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Common.DisplayAndLogException(ex, "removing members");
                }
            }
        }

        /// <summary>
        /// Flips each selected member's Disabled flag on its own, so a mixed selection is inverted
        /// row by row. For example, false, true, false becomes true, false, true, with the status
        /// "3 members updated.". The grid is patched in place rather than rebound.
        /// </summary>
        private void ToggleEnabledSelectedMembers()
        {
            if (rgvMailListMembers.SelectedRows.Count == 0)
                return;

            try
            {
                var selectedRows = rgvMailListMembers.SelectedRows
                    .Cast<GridViewRowInfo>()
                    .Where(row => GetMemberId(row).HasValue)
                    .ToList();

                if (selectedRows.Count == 0)
                {
                    return;
                }

                // Distinct guards against the same member ID appearing twice in the selection.
                var selectedIDs = selectedRows
                    .Select(row => GetMemberId(row).Value)
                    .Distinct()
                    .ToList();

                // Falls back to the first selected ID when there is no current row or it has no
                // member ID. The current row and both scroll offsets are captured so they can be
                // restored after the update.
                int currentMemberID = GetMemberId(rgvMailListMembers.CurrentRow) ?? selectedIDs[0];
                int verticalScroll = rgvMailListMembers.TableElement.VScrollBar.Value;
                int horizontalScroll = rgvMailListMembers.TableElement.HScrollBar.Value;

                using (ZenvaNoMailerEntities db = new ZenvaNoMailerEntities())
                {
                    var membersToUpdate = db.MailingListMembers
                        .Where(m => selectedIDs.Contains(m.ID))
                        .ToList();

                    if (membersToUpdate.Count > 0)
                    {
                        foreach (var m in membersToUpdate)
                        {
                            m.Disabled = !m.Disabled;
                        }

                        db.SaveChanges();

                        // Maps member ID to the new Disabled value, so only rows whose member was
                        // actually found and saved are patched.
                        var updatedStates = membersToUpdate.ToDictionary(m => m.ID, m => m.Disabled);

                        // BeginUpdate holds redraws while many rows change. The finally block
                        // guarantees EndUpdate even if patching throws.
                        rgvMailListMembers.BeginUpdate();
                        try
                        {
                            foreach (var row in selectedRows)
                            {
                                int? memberId = GetMemberId(row);
                                if (!memberId.HasValue || !updatedStates.TryGetValue(memberId.Value, out bool isDisabled))
                                    continue;

                                UpdateDisabledRowState(row, isDisabled);
                                row.IsSelected = true;
                            }

                            var keepCurrentRow = rgvMailListMembers.Rows
                                .Cast<GridViewRowInfo>()
                                .FirstOrDefault(row => GetMemberId(row) == currentMemberID);
                            if (keepCurrentRow != null)
                            {
                                keepCurrentRow.IsCurrent = true;
                            }

                            // Each restored scroll value is clamped to the bar's Maximum, so a
                            // range that shrank during the update cannot receive an out-of-range
                            // value.
                            rgvMailListMembers.TableElement.VScrollBar.Value = Math.Min(verticalScroll,
                                rgvMailListMembers.TableElement.VScrollBar.Maximum);
                            rgvMailListMembers.TableElement.HScrollBar.Value = Math.Min(horizontalScroll,
                                rgvMailListMembers.TableElement.HScrollBar.Maximum);
                        }
                        finally
                        {
                            rgvMailListMembers.EndUpdate();
                        }

                        SetStatusMessage($"{membersToUpdate.Count} members updated.");
                    }
                }
            }
            catch (Exception ex)
            {
                Common.DisplayAndLogException(ex, "toggling enabled state");
            }
        }

        /// <summary>
        /// Calls EditList.Update and refreshes this list's entry in the main view. Returns false
        /// after logging any exception, and FormClosing relies on that result.
        /// </summary>
        private bool SaveMailList()
        {
            bool saved = false;
            try
            {
                EditList.Update();
                Program.MainMailingLists.PopulateMailListGridItem(EditList, true, true); // RefreshParent
                saved = true;
            }
            catch (Exception ex)
            {
                Logging.ErrLogger(ex);
            }
            return saved;
        }



        /// <summary>
        /// Prompts only when IsDirty is set. Yes saves and closes only if the save succeeds, No
        /// closes and drops the changes, and Cancel keeps the form open.
        /// </summary>
        private void frmMailListEditor_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (EditList.IsDirty)
            {
                string message = $"You have unsaved changes for mailing list '{EditList.Name}'. Would you like to save before closing?";
                DialogResult result = MessageBoxHelper.Show(this, message, "Save Changes", MessageBoxButtons.YesNoCancel, RadMessageIcon.Question);

                if (result == DialogResult.Yes)
                {
                    if (SaveMailList())
                    {
                        EditList.IsDirty = false;
                    }
                    else
                    {
                        // A failed save keeps the form open with the unsaved changes.
                        MessageBoxHelper.Show(this, $"Mailing list '{EditList.Name}' could not be saved.", "Save Changes", MessageBoxButtons.OK, RadMessageIcon.Error);
                        e.Cancel = true;
                    }
                }
                else if (result == DialogResult.Cancel)
                {
                    e.Cancel = true;
                }
            }
        }

        #region GUI Control

        /// <summary>
        /// Sets the screen-tip delay to 1 so that tips on the command bar appear almost at once.
        /// </summary>
        private void MainRibbonScreenTipNeeded(object sender, ScreenTipNeededEventArgs e)
        {
            e.Delay = 1;
        }

        /// <summary>
        /// Applies the theme to the command bar. The two spacer panels and the "first" separator
        /// width are all set to barHeight. It attaches hover handlers, so calling it more than once
        /// would attach them twice.
        /// </summary>
        private void StyleCommandBarSeparators(RadCommandBar bar)
        {
            const int barHeight = 18;
            commandBarRowElement.BackColor = AppTheme.BaseDarker;
            // Base of all bars
            topCommandBarPanel.BackColor = AppTheme.BaseDarker;
            topCommandBarPanel.BorderStyle = BorderStyle.None;
            topCommandBarPanel.Height = barHeight;
            bottomCommandBarPanel.BackColor = AppTheme.BaseDarker;
            bottomCommandBarPanel.BorderStyle = BorderStyle.None;
            bottomCommandBarPanel.Height = barHeight;

            foreach (var row in bar.Rows)
            {
                foreach (CommandBarStripElement strip in row.Strips)
                {
                    // Collapsing the overflow button and grip keeps strips fixed in place, so
                    // users cannot drag or overflow them.
                    strip.OverflowButton.Visibility = ElementVisibility.Collapsed;
                    strip.Grip.Visibility = ElementVisibility.Collapsed; // This hides the draggable dots

                    foreach (var item in strip.Items)
                    {
                        // Strip colour is set inside the item loop, so a strip with no items keeps
                        // its default background.
                        strip.BackColor = AppTheme.BaseDarker;
                        strip.GradientStyle = GradientStyles.Solid;
                        if (item is CommandBarButton ||
                            item is CommandBarToggleButton ||
                            item is CommandBarDropDownButton)
                        {
                            item.BackColor = AppTheme.Base;
                            item.Margin = new Padding(0, 0, 2, 0); // Left, Top, Right, Bottom
                            item.MouseEnter += CommandButtonhover_MouseEnter;
                            item.MouseLeave += CommandButtonhover_MouseLeave;
                        }
                        if (item is CommandBarSeparator sep)
                        {
                            string name = sep.Name ?? string.Empty;
                            // Separators named with a "grp" prefix become 8-pixel borderless gaps.
                            // A "first" prefix gives a barHeight-wide gap, and any other separator
                            // keeps its default look.
                            if (name.StartsWith("grp", StringComparison.OrdinalIgnoreCase))
                            {
                                sep.BackColor = AppTheme.BaseDarker;
                                sep.DrawBorder = false;
                                sep.MinSize = new Size(8, 0);
                            }
                            else if (name.StartsWith("first", StringComparison.OrdinalIgnoreCase))
                            {
                                // First separator gets a fixed minimum width
                                sep.BackColor = AppTheme.BaseDarker;
                                sep.DrawBorder = false;
                                sep.MinSize = new Size(barHeight, 0);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Applies the hover colour to whichever item raised the event; MouseLeave restores
        /// AppTheme.Base.
        /// </summary>
        private void CommandButtonhover_MouseEnter(object sender, EventArgs e)
        {
            if (sender is RadItem item)
            {
                item.BackColor = AppTheme.CommandButtonHoverColor;
            }
        }

        /// <summary>
        /// Restores AppTheme.Base, the same colour StyleCommandBarSeparators gives buttons
        /// initially, so an item returns to its styled look after hover.
        /// </summary>
        private void CommandButtonhover_MouseLeave(object sender, EventArgs e)
        {
            if (sender is RadItem item)
            {
                item.BackColor = AppTheme.Base;
            }
        }
        #endregion
    }
}
