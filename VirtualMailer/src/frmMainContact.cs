/*
 * Shows every stored contact in a grid and lets the user add, delete, import, export, filter and
 * bulk-validate them. Loading always goes through EnsureContactGridLoaded, which calls
 * PopulateContactGrid only after Load has built the columns, while the form is visible and while
 * _gridDirty is set; a successful rebuild clears the flag and InvalidateContactGrid sets it again.
 * PopulateContactGrid reloads the shared _suppressedEmails set before adding rows, because each
 * row's Suppressed cell is computed from it. During email validation _validationCts is non-null,
 * which keeps the Validate button disabled in UpdateRecordCount and gives the Cancel button
 * something to signal.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Telerik.WinControls;
using Telerik.WinControls.UI;
using VirtualMailer.Classes;
using VirtualMailer.Helpers;
using VirtualMailer.Licensing;
using VirtualMailer.Models;
using VirtualMailer.Services;

namespace VirtualMailer
{
    /// <summary>
    /// Form whose grid is filled from the database on demand; it holds no contact data of its own
    /// beyond the grid rows and the cached suppression set.
    /// </summary>
    public class frmMainContact : RadForm
    {
        /// <summary>
        /// Set only at the end of frmMainContact_Load, after the columns exist, so rows are never
        /// added to a grid with no columns.
        /// </summary>
        private bool _gridInitialized;
        /// <summary>
        /// Re-entrancy guard: true for the whole of PopulateContactGrid, so a visibility change or
        /// invalidation that fires mid-build returns early instead of starting a second build.
        /// </summary>
        private bool _isPopulatingGrid;
        /// <summary>
        /// Non-null only while btnValidateAddresses_Click is awaiting a validation run; it is
        /// created after the contacts load and disposed and nulled in that method's finally block.
        /// </summary>
        private CancellationTokenSource _validationCts;

        private System.ComponentModel.IContainer components;
        private Telerik.WinControls.UI.RadPanel panelTopSub;
        private Telerik.WinControls.UI.RadSplitButton btnExport;
        private Telerik.WinControls.UI.RadGridView rgvContacts;
        private Telerik.WinControls.UI.RadButton btnNew;
        private Telerik.WinControls.UI.RadToggleButton btnFilter;
        private Telerik.WinControls.UI.RadButton btnImport;
        private Telerik.WinControls.UI.RadButton btnDelete;
        private Telerik.WinControls.UI.RadLabel labelRecordCount;
        private Telerik.WinControls.UI.RadButton btnValidateAddresses;
        private Telerik.WinControls.UI.RadPanel pnlValidationProgress;
        private Telerik.WinControls.UI.RadProgressBar progressBarValidation;
        private Telerik.WinControls.UI.RadButton btnCancelValidation;

        // Cached suppression set — loaded once per PopulateContactGrid call and used
        // by every PopulateContactGridItem row to avoid one DB query per contact row.
        private HashSet<string> _suppressedEmails =
            new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Export menu entries; InitializeExportSplitButton wires each one's Click to
        /// ExportContacts with its own format and places them in btnExport.
        /// </summary>
        private readonly RadMenuItem exportCsvItem = new RadMenuItem();
        private readonly RadMenuItem exportExcelItem = new RadMenuItem();

        // Tracks whether the entity set has changed since the last grid build. The grid is
        // rebuilt lazily when visible and after changes that could affect the result set.
        private bool _gridDirty = true;

        /// <summary>
        /// InitializeComponent must run first because the font helper and
        /// InitializeExportSplitButton both use controls it creates; the grid is not filled here
        /// but waits for Load.
        /// </summary>
        public frmMainContact()
        {
            InitializeComponent();

            // Apply standard Telerik font recursively to the header panel's child controls.
            TelerikThemeHelper.ApplyStandardFontRecursive(panelTopSub);
            InitializeExportSplitButton();
        }

        /// <summary>
        /// Runs on every show and hide; before Load, _gridInitialized is false, so this does
        /// nothing, and later it rebuilds only when the grid was marked dirty while hidden.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (Visible && !Disposing)
            {
                EnsureContactGridLoaded();
            }
        }

        /// <summary>
        /// Builds the columns, applies settings and wiring, then allows the first load; the column
        /// setup must finish before _gridInitialized is set.
        /// </summary>
        private void frmMainContact_Load(object sender, EventArgs e)
        {
            // Setup grid columns
            var gvhelper = new TelerikGridHelper(rgvContacts, true, true, false, 34);
            // The eleven columns are positional: PopulateContactGridItem passes its values to
            // Rows.Add in exactly this order, so a column added or moved here must be moved there
            // too.
            gvhelper.GenerateGridviewTextColumn("ID", 0);
            gvhelper.GenerateGridviewTextColumn("Name", 200);
            gvhelper.GenerateGridviewTextColumn("Email Display Name", 150);
            gvhelper.GenerateGridviewTextColumn("Email Address", 200);
            gvhelper.GenerateGridviewTextColumn("Suppressed", 90);
            gvhelper.GenerateGridviewTextColumn("Phone", 100);
            gvhelper.GenerateGridviewTextColumn("Mobile", 100);
            gvhelper.GenerateGridviewTextColumn("State", 60);
            gvhelper.GenerateGridviewTextColumn("Postal", 80);
            gvhelper.GenerateGridviewTextColumn("Comments", 200);
            gvhelper.GenerateGridviewTextColumn("Lists", 60);

            // Center-align the "lists" column header and cell values
            rgvContacts.Columns["lists"].TextAlignment = ContentAlignment.MiddleCenter;
            rgvContacts.Columns["lists"].HeaderTextAlignment = ContentAlignment.MiddleCenter;

            // Set row height
            rgvContacts.AutoSizeRows = false;
            rgvContacts.TableElement.RowHeight = 34;

            // Wire up events
            rgvContacts.CellFormatting += rgvContacts_CellFormatting;
            rgvContacts.CellDoubleClick += rgvContacts_CellDoubleClick;
            rgvContacts.SelectionChanged += rgvContacts_SelectionChanged;
            rgvContacts.FilterChanged += rgvContacts_FilterChanged;
            rgvContacts.Dock = DockStyle.Fill;

            // Setup row filter
            rgvContacts.ShowFilteringRow = Properties.Settings.Default.FilterRow_Contacts;
            // Showing the filter row and enabling filtering are always set to the same saved
            // value, matching what btnFilter_ToggleStateChanged writes back.
            rgvContacts.EnableFiltering = Properties.Settings.Default.FilterRow_Contacts;
            rgvContacts.AllowDeleteRow = false;
            rgvContacts.MultiSelect = true;
            rgvContacts.SelectionMode = Telerik.WinControls.UI.GridViewSelectionMode.FullRowSelect;

            // Sync filter button state with saved setting
            btnFilter.ToggleState = Properties.Settings.Default.FilterRow_Contacts
                ? Telerik.WinControls.Enumerations.ToggleState.On
                : Telerik.WinControls.Enumerations.ToggleState.Off;
            btnFilter.ToggleStateChanged += btnFilter_ToggleStateChanged;

            // Mark grid as ready for population.
            _gridInitialized = true;
            // If Load runs while the form is not yet visible, this returns without loading and
            // OnVisibleChanged performs the first build later.
            EnsureContactGridLoaded();

            // Give the validation progress bar a dark track and accent fill
            var barEl = progressBarValidation.ProgressBarElement;
            // The bar element gets the track color and each of its child elements gets the accent
            // color used for the fill.
            barEl.SetValue(VisualElement.BackColorProperty, Color.FromArgb(55, 55, 58));
            foreach (RadElement child in barEl.Children)
                child.SetValue(VisualElement.BackColorProperty, AppTheme.PrimaryAccentColor);
        }

        /// <summary>
        /// Clears the split button's items before adding, so it ends up holding just the CSV and
        /// Excel entries.
        /// </summary>
        private void InitializeExportSplitButton()
        {
            exportCsvItem.AccessibleName = "CSV";
            exportCsvItem.AccessibleDescription = "CSV";
            exportCsvItem.Name = "exportCsvItem";
            exportCsvItem.Text = "CSV";
            exportCsvItem.Visibility = ElementVisibility.Visible;
            exportCsvItem.Click += exportCsvItem_Click;

            exportExcelItem.AccessibleName = "Excel";
            exportExcelItem.AccessibleDescription = "Excel";
            exportExcelItem.Name = "exportExcelItem";
            exportExcelItem.Text = "Excel";
            exportExcelItem.Visibility = ElementVisibility.Visible;
            exportExcelItem.Click += exportExcelItem_Click;

            btnExport.BackColor = System.Drawing.Color.Transparent;
            btnExport.Name = "btnExport";
            btnExport.Text = "Export";
            btnExport.ShowArrow = true;
            btnExport.Items.Clear();
            btnExport.Items.AddRange(new Telerik.WinControls.RadItem[] { exportCsvItem, exportExcelItem });
        }

        /// <summary>
        /// Entry point for other code after data changes: marks the grid stale and rebuilds at once
        /// if visible, otherwise on the next time the form is shown.
        /// </summary>
        internal void InvalidateContactGrid()
        {
            _gridDirty = true;
            EnsureContactGridLoaded();
        }

        private void EnsureContactGridLoaded()
        {
            // Each condition blocks a build: columns not ready, a build already running, nothing
            // changed, form hidden, or form being torn down.
            if (!_gridInitialized || _isPopulatingGrid || !_gridDirty || !Visible || Disposing || IsDisposed)
            {
                return;
            }

            PopulateContactGrid();
        }

        private void LayoutHeaderButtons()
        {
            if (panelTopSub == null || panelTopSub.IsDisposed)
            {
                return;
            }

            const int rightMargin = 12;
            const int buttonSpacing = 9;
            const int reservedLeftWidth = 170;

            var headerButtons = new RadControl[]
            {
                btnValidateAddresses,
                btnImport,
                btnExport,
                btnFilter,
                btnDelete,
                btnNew
            };

            int reservedWidth = Math.Max(labelRecordCount.Right + 16, reservedLeftWidth);
            int availableWidth = panelTopSub.ClientSize.Width - reservedWidth - rightMargin - (buttonSpacing * (headerButtons.Length - 1));
            int buttonWidth = headerButtons.Length > 0 ? (availableWidth / headerButtons.Length) : 160;
            buttonWidth = Math.Max(110, Math.Min(160, buttonWidth));

            int x = panelTopSub.ClientSize.Width - rightMargin - buttonWidth;
            for (int i = headerButtons.Length - 1; i >= 0; i--)
            {
                var button = headerButtons[i];
                button.Anchor = AnchorStyles.Top | AnchorStyles.Right;
                button.Size = new Size(buttonWidth, 37);
                button.Location = new Point(x, 6);
                x -= buttonWidth + buttonSpacing;
            }
        }

        /// <summary>
        /// Colors the Suppressed cell only when its text is "Yes" in any casing; every other value
        /// in that column has its local ForeColor reset, so a cell never keeps the highlight set
        /// for a different value. Other columns are left alone.
        /// </summary>
        private void rgvContacts_CellFormatting(object sender, CellFormattingEventArgs e)
        {
            if (e.CellElement.ColumnInfo.Name == "suppressed" &&
                string.Equals(Convert.ToString(e.CellElement.Value), "Yes", StringComparison.OrdinalIgnoreCase))
            {
                e.CellElement.ForeColor = Color.FromArgb(214, 118, 34);
            }
            else if (e.CellElement.ColumnInfo.Name == "suppressed")
            {
                e.CellElement.ResetValue(VisualElement.ForeColorProperty, ValueResetFlags.Local);
            }
        }

        // Projection target used by the .Select() in PopulateContactGrid so EF only retrieves
        // the columns the grid actually displays, rather than hydrating a full
        // MailingListAddress entity per row. ListCount is the server-side COUNT() from Count().
        private sealed class ContactGridRowModel
        {
            public int ID { get; set; }
            public string First { get; set; }
            public string Last { get; set; }
            public string EmailDisplayName { get; set; }
            public string EmailAddress { get; set; }
            public string Phone { get; set; }
            public string Mobile { get; set; }
            public string State { get; set; }
            public string Postal { get; set; }
            public string Comments { get; set; }
            public int ListCount { get; set; }
        }

        /// <summary>
        /// Clears and refills the grid inside one BeginUpdate/EndUpdate pair. No exception is
        /// caught here: if the query fails, the grid is left empty, _gridDirty stays true, the
        /// finally block still ends the update, refreshes the count and logs timings, and the
        /// exception reaches the caller.
        /// </summary>
        internal void PopulateContactGrid()
        {
            if (!_gridInitialized || _isPopulatingGrid)
            {
                return;
            }

            var totalTimer = System.Diagnostics.Stopwatch.StartNew();
            long suppressionMs = 0;
            long queryMs = 0;
            long uiPopulateMs = 0;
            int contactCount = 0;
            // Lets the finally block call EndUpdate only when BeginUpdate actually ran, keeping
            // the two calls paired even if BeginUpdate throws.
            bool gridUpdateStarted = false;

            // Set before any work, so every nested call made through EnsureContactGridLoaded or
            // PopulateContactGrid during this build returns immediately.
            _isPopulatingGrid = true;

            try
            {
                rgvContacts.BeginUpdate();
                gridUpdateStarted = true;
                // Rows are cleared before querying; a failed query therefore leaves an empty grid
                // rather than stale rows.
                rgvContacts.Rows.Clear();

                List<ContactGridRowModel> contacts;
                System.Diagnostics.Stopwatch uiTimer;

                using (var db = new ZenvaNoMailerEntities())
                {
                    // The query is read-only and projects into a plain class, so change detection,
                    // proxies and lazy loading are switched off for this context.
                    db.Configuration.AutoDetectChangesEnabled = false;
                    db.Configuration.ProxyCreationEnabled = false;
                    db.Configuration.LazyLoadingEnabled = false;

                    var suppressionTimer = System.Diagnostics.Stopwatch.StartNew();
                    // The whole set is replaced on every build, so suppressions added since the
                    // last build are reflected in the new rows.
                    _suppressedEmails = SuppressionLookupService.GetSuppressedNormalizedEmails(db);
                    suppressionTimer.Stop();
                    suppressionMs = suppressionTimer.ElapsedMilliseconds;

                    // Projected query: only the columns the grid renders are fetched, and the
                    // Lists count becomes a server-side COUNT(*) via the ListCount column,
                    // so no MailingListMembers are materialized. AsNoTracking avoids change
                    // tracking overhead for a read-only screen.
                    var queryTimer = System.Diagnostics.Stopwatch.StartNew();
                    // Sorted by last name, then first name, with ID as the final key so contacts
                    // with identical names keep a fixed order between rebuilds.
                    contacts = db.MailingListAddresses
                        .AsNoTracking()
                        .OrderBy(c => c.Last)
                        .ThenBy(c => c.First)
                        .ThenBy(c => c.ID)
                        .Select(c => new ContactGridRowModel
                        {
                            ID = c.ID,
                            First = c.First,
                            Last = c.Last,
                            EmailDisplayName = c.EmailDisplayName,
                            EmailAddress = c.EmailAddress,
                            Phone = c.Phone,
                            Mobile = c.Mobile,
                            State = c.State,
                            Postal = c.Postal,
                            Comments = c.Comments,
                            ListCount = c.MailingListMembers.Count()
                        })
                        .ToList();
                    queryTimer.Stop();
                    queryMs = queryTimer.ElapsedMilliseconds;
                }

                contactCount = contacts.Count;
                uiTimer = System.Diagnostics.Stopwatch.StartNew();

                foreach (var contact in contacts)
                {
                    PopulateContactGridItem(contact);
                }

                uiTimer.Stop();
                uiPopulateMs = uiTimer.ElapsedMilliseconds;
                // Cleared only after every row has been added; an exception before this point
                // leaves the grid marked stale so the next visible event retries.
                _gridDirty = false;
                // Clearing the rows dropped the old selection, so the Delete button's state is
                // recalculated against the new rows.
                SetControlState();
            }
            finally
            {
                if (gridUpdateStarted)
                {
                    rgvContacts.EndUpdate();
                }

                // Runs in finally, so the label and Validate button match what the grid holds even
                // after a failed build, for example "0 Contacts" after the rows were cleared.
                UpdateRecordCount();
                _isPopulatingGrid = false;
                totalTimer.Stop();
                // A stage that never ran because of an exception is logged as 0 ms, and
                // contactCount stays 0 when the query did not finish.
                Logging.LogEntry(
                    $"PopulateContactGrid took {totalTimer.ElapsedMilliseconds} ms for {contactCount} records. " +
                    $"Suppression lookup: {suppressionMs} ms. Query: {queryMs} ms. Grid population: {uiPopulateMs} ms.",
                    true);
            }
        }

        /// <summary>
        /// Adds one row with values in column order; the Suppressed cell holds "Yes" or an empty
        /// string, and "Yes" is what rgvContacts_CellFormatting looks for.
        /// </summary>
        private void PopulateContactGridItem(ContactGridRowModel contact)
        {
            var lastName = contact.Last;
            var firstName = contact.First;
            var displayName = BuildContactDisplayName(lastName, firstName);
            var suppressedValue = SuppressionLookupService.IsEmailSuppressed(contact.EmailAddress, _suppressedEmails) ? "Yes" : string.Empty;

            rgvContacts.Rows.Add(contact.ID,
                                 displayName,
                                 contact.EmailDisplayName,
                                 contact.EmailAddress,
                                 suppressedValue,
                                 contact.Phone,
                                 contact.Mobile,
                                 contact.State,
                                 contact.Postal,
                                 contact.Comments,
                                 contact.ListCount);
        }

        /// <summary>
        /// With both parts non-blank, ("Doe", "Jane") gives "Doe, Jane"; otherwise the parts are
        /// joined with no comma, so ("Doe", null) gives "Doe", (null, "Jane") gives "Jane" and two
        /// nulls give an empty string.
        /// </summary>
        private static string BuildContactDisplayName(string lastName, string firstName)
        {
            if (!string.IsNullOrWhiteSpace(lastName) && !string.IsNullOrWhiteSpace(firstName))
            {
                return lastName + ", " + firstName;
            }

            return lastName + firstName;
        }

        /// <summary>
        /// Delete is enabled only if at least one selected row is a data row; selecting only a
        /// non-data row, such as the filter row, leaves it disabled.
        /// </summary>
        private void SetControlState()
        {
            // Only data rows count as a valid selection
            var isValidSelection = rgvContacts.SelectedRows.Any(r => r is Telerik.WinControls.UI.GridViewDataRowInfo);

            btnDelete.Enabled = isValidSelection;
        }

        /// <summary>
        /// A negative RowIndex is excluded, so double-clicking outside the data rows opens nothing;
        /// the editor is opened for the first selected row's ID, not read from the clicked cell.
        /// </summary>
        private void rgvContacts_CellDoubleClick(object sender, GridViewCellEventArgs e)
        {
            if (e.RowIndex > -1)
                MenuActions.LoadContactEditor(Convert.ToInt32(rgvContacts.SelectedRows[0].Cells["ID"].Value));
        }

        /// <summary>
        /// Counts every contact in the database, not only the rows left by the grid filter, and
        /// asks the licence check whether one more may be added; passes -1 in place of an existing
        /// contact ID.
        /// </summary>
        private void btnNew_Click(object sender, EventArgs e)
        {
            // Enforce MaxContacts limit before allowing add
            int currentContactCount;
            using (var db = new ZenvaNoMailerEntities())
                currentContactCount = db.MailingListAddresses.Count();
            if (!LicenseEnforcer.CanAddContact(currentContactCount, 1, this))
                return;

            MenuActions.LoadContactEditor(-1);
        }

        /// <summary>
        /// Deletes the selected contacts together with their list memberships and sent-message
        /// records, then removes the same rows from the grid in place instead of rebuilding. Grid
        /// rows are removed only after SaveChanges succeeds; on any exception the grid is left
        /// unchanged and the error is logged and shown.
        /// </summary>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            if (rgvContacts.SelectedRows.Count > 0)
            {
                // The count chooses the wording: 1 gives the singular message, 3 gives "delete
                // these 3 contacts".
                int segetCount = rgvContacts.SelectedRows.Count;
                string message = segetCount == 1
                    ? "Are you sure you want to delete this contact? This will remove the contact and remove them from any associated Mailing Lists."
                    : $"Are you sure you want to delete these {segetCount} contacts? This will remove the contacts and remove them from any associated Mailing Lists.";
                if (MessageBoxHelper.Show(message, "Confirm Delete", MessageBoxButtons.YesNo, RadMessageIcon.Question) == DialogResult.Yes)
                {
                    try
                    {
                        var idsToDelete = new List<int>();
                        foreach (GridViewRowInfo row in rgvContacts.SelectedRows)
                        {
                            idsToDelete.Add(Convert.ToInt32(row.Cells["ID"].Value));
                        }

                        using (var db = new ZenvaNoMailerEntities())
                        {
                            // Both navigation collections are loaded eagerly so the loop below can
                            // remove them; the Contains filter becomes a single query over all
                            // selected IDs.
                            var addresses = db.MailingListAddresses
                                .Include("MailingListMembers")
                                .Include("SentMessages")
                                .Where(x => idsToDelete.Contains(x.ID))
                                .ToList();

                            foreach (var addr in addresses)
                            {
                                // Dependent member and sent-message rows are removed before each
                                // address, so all of them are deleted in the one SaveChanges call
                                // below.
                                if (addr.MailingListMembers != null && addr.MailingListMembers.Count > 0)
                                {
                                    db.MailingListMembers.RemoveRange(addr.MailingListMembers);
                                }
                                if (addr.SentMessages != null && addr.SentMessages.Count > 0)
                                {
                                    db.SentMessages.RemoveRange(addr.SentMessages);
                                }
                                db.MailingListAddresses.Remove(addr);
                            }
                            db.SaveChanges();

                            rgvContacts.BeginUpdate();
                            // ToList takes a snapshot because removing rows changes SelectedRows
                            // while it is being iterated.
                            foreach (GridViewRowInfo row in rgvContacts.SelectedRows.ToList())
                            {
                                rgvContacts.Rows.Remove(row);
                            }
                            rgvContacts.EndUpdate();

                            SetControlState();
                            UpdateRecordCount();
                        }
                    }
                    catch (Exception ex)
                    {
                        Logging.ErrLogger(ex, "Deleting Contact(s)");
                        MessageBoxHelper.Show("An error occurred while deleting the contact(s).", "Error", MessageBoxButtons.OK, RadMessageIcon.Error);
                    }
                }
            }
        }

        private void rgvContacts_SelectionChanged(object sender, EventArgs e)
        {
            SetControlState();
        }

        /// <summary>
        /// Clearing the selection when the filter changes means Delete, which acts on SelectedRows,
        /// only touches rows the user picks from the new filtered view.
        /// </summary>
        private void rgvContacts_FilterChanged(object sender, GridViewCollectionChangedEventArgs e)
        {
            rgvContacts.ClearSelection();
            UpdateRecordCount();
        }

        /// <summary>
        /// ChildRows counts rows left after filtering, so 500 contacts with a filter matching 12
        /// shows "12 Contacts"; Validate is enabled only with at least one row and no run in
        /// progress.
        /// </summary>
        private void UpdateRecordCount()
        {
            int count = rgvContacts.ChildRows.Count;
            labelRecordCount.Text = $"{count} Contacts";
            btnValidateAddresses.Enabled = count > 0 && _validationCts == null;
        }

        /// <summary>
        /// Applies the filter row at once and saves the setting immediately, so the next Load
        /// restores the same state.
        /// </summary>
        private void btnFilter_ToggleStateChanged(object sender, StateChangedEventArgs args)
        {
            var show = args.ToggleState == Telerik.WinControls.Enumerations.ToggleState.On;
            rgvContacts.ShowFilteringRow = show;
            rgvContacts.EnableFiltering = show;
            Properties.Settings.Default.FilterRow_Contacts = show;
            Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Only an OK result from the import dialog triggers a reload; Cancel leaves the grid as it
        /// is.
        /// </summary>
        private void btnImport_Click(object sender, EventArgs e)
        {
            try
            {
                var frm = new frmImportDataPreview { ImportType = MailistListImportType.CSV };
                frm.StartPosition = FormStartPosition.CenterParent;
                if (frm.ShowDialog(this) == DialogResult.OK)
                {
                    InvalidateContactGrid();
                }
            }
            catch (Exception ex)
            {
                Logging.ErrLogger(ex, "Error initiating Import Contact");
                MessageBoxHelper.Show("Error importing file. See logs.", "Error", MessageBoxButtons.OK, RadMessageIcon.Error);
            }
        }

        /// <summary>
        /// Clicking the main part of the split button opens the same menu as its arrow, so export
        /// always goes through a format choice.
        /// </summary>
        private void btnExport_Click(object sender, EventArgs e)
        {
            btnExport.ShowDropDown();
        }

        private void exportCsvItem_Click(object sender, EventArgs e)
        {
            ExportContacts(GridExportFormat.Csv);
        }

        private void exportExcelItem_Click(object sender, EventArgs e)
        {
            ExportContacts(GridExportFormat.ExcelMl);
        }

        /// <summary>
        /// Exports whatever the grid currently shows; a blank returned path is treated as a
        /// cancelled dialog and nothing is logged, while exceptions are shown and logged through
        /// Common.
        /// </summary>
        private void ExportContacts(GridExportFormat format)
        {
            try
            {
                var path = GridExportDialogService.ExportWithPrompt(
                    this,
                    rgvContacts,
                    format,
                    defaultFileName: "Contacts",
                    dialogTitle: "Contacts");

                if (string.IsNullOrWhiteSpace(path))
                {
                    return;
                }

                Logging.LogEntry($"Exported contacts to {path}", true);
            }
            catch (Exception ex)
            {
                Common.DisplayAndLogException(ex, "exporting contacts");
            }
        }

        /// <summary>
        /// Validates only the contacts currently shown by the filter. As an async void handler it
        /// catches every exception itself. While it awaits, the form stays responsive and the
        /// Cancel button can signal _validationCts; the finally block always hides the progress
        /// panel and releases the token source.
        /// </summary>
        private async void btnValidateAddresses_Click(object sender, EventArgs e)
        {
            var visibleIds = new List<int>();
            foreach (GridViewRowInfo rowInfo in rgvContacts.ChildRows)
            {
                if (rowInfo is GridViewDataRowInfo dataRow)
                {
                    visibleIds.Add(Convert.ToInt32(dataRow.Cells["ID"].Value));
                }
            }

            if (visibleIds.Count == 0)
            {
                MessageBoxHelper.Show("No contacts are currently displayed.",
                    "Validate Emails", MessageBoxButtons.OK, RadMessageIcon.Info);
                return;
            }

            // Load the displayed contacts without change tracking.
            List<MailingListAddress> addresses;
            try
            {
                using (var db = new ZenvaNoMailerEntities())
                {
                    db.Configuration.AutoDetectChangesEnabled = false;
                    // IDs that no longer exist in the database are simply missing from the result,
                    // so addresses.Count can be smaller than visibleIds.Count and is the number
                    // used for progress.
                    addresses = db.MailingListAddresses
                        .AsNoTracking()
                        .Where(a => visibleIds.Contains(a.ID))
                        .ToList();
                }
            }
            catch (Exception ex)
            {
                Helpers.Logging.ErrLogger(ex, "Bulk email validation");
                MessageBoxHelper.Show("An error occurred during validation. See the log for details.",
                    "Error", MessageBoxButtons.OK, RadMessageIcon.Error);
                return;
            }

            // Created only after the load succeeded, so the early returns above leave
            // _validationCts null and the button state unchanged.
            _validationCts = new CancellationTokenSource();

            // Reset and show the progress panel
            progressBarValidation.Minimum = 0;
            // The bar's range is the number of loaded addresses, so with 250 addresses Value1
            // moves from 0 to 250 as reports arrive.
            progressBarValidation.Maximum = addresses.Count;
            progressBarValidation.Value1 = 0;
            progressBarValidation.Text = $"  Starting… 0 / {addresses.Count:N0}";
            pnlValidationProgress.Visible = true;
            // Disabled here, and any UpdateRecordCount call during the run keeps it disabled
            // because _validationCts is now non-null.
            btnValidateAddresses.Enabled = false;

            // Progress<T> captures SynchronizationContext here (UI thread), so the callback
            // always runs on the UI thread regardless of where Report() is called from.
            var progress = new Progress<(int Completed, int Total, string Alert)>(p =>
            {
                progressBarValidation.Value1 = p.Completed;
                progressBarValidation.Text = $"  Checking {p.Completed:N0} / {p.Total:N0}  —  {p.Alert}";
            });

            try
            {
                // The call returns the passed and failed counts, which feed the summary below.
                var (passed, failed) =
                    await EmailProperties.ValidateBulkAsync(addresses, progress, _validationCts.Token);

                string summary = $"Validation complete.\n\n" +
                                 $"Checked:  {addresses.Count:N0}\n" +
                                 $"Passed:   {passed:N0}\n" +
                                 $"Failed:   {failed:N0}";
                // The log note is added only when at least one address failed.
                if (failed > 0)
                {
                    summary += "\n\nFailed addresses have been written to the log.";
                }

                MessageBoxHelper.Show(summary, "Email Validation Results",
                    MessageBoxButtons.OK, RadMessageIcon.Info);
            }
            catch (OperationCanceledException)
            {
                MessageBoxHelper.Show("Validation cancelled.", "Cancelled",
                    MessageBoxButtons.OK, RadMessageIcon.Info);
            }
            catch (Exception ex)
            {
                Helpers.Logging.ErrLogger(ex, "Bulk email validation");
                MessageBoxHelper.Show("An error occurred during validation. See the log for details.",
                    "Error", MessageBoxButtons.OK, RadMessageIcon.Error);
            }
            finally
            {
                // Runs after success, cancellation or error; the token source is disposed and then
                // nulled, so a later Cancel click does nothing and UpdateRecordCount sees no
                // active run.
                progressBarValidation.Text = string.Empty;
                pnlValidationProgress.Visible = false;
                btnValidateAddresses.Enabled = true;
                _validationCts.Dispose();
                _validationCts = null;
            }
        }

        /// <summary>
        /// The null-conditional makes this a no-op when no validation is running.
        /// </summary>
        private void btnCancelValidation_Click(object sender, EventArgs e)
        {
            _validationCts?.Cancel();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-style setup: BeginInit and SuspendLayout hold back layout until the matching
        /// EndInit and ResumeLayout calls at the end. The sizes and positions here are starting
        /// values; for example, Load later docks the grid to fill the form.
        /// </summary>
        private void InitializeComponent()
        {
            panelTopSub = new Telerik.WinControls.UI.RadPanel();
            btnExport = new Telerik.WinControls.UI.RadSplitButton();
            labelRecordCount = new Telerik.WinControls.UI.RadLabel();
            btnNew = new Telerik.WinControls.UI.RadButton();
            btnDelete = new Telerik.WinControls.UI.RadButton();
            btnValidateAddresses = new Telerik.WinControls.UI.RadButton();
            btnImport = new Telerik.WinControls.UI.RadButton();
            btnFilter = new Telerik.WinControls.UI.RadToggleButton();
            rgvContacts = new Telerik.WinControls.UI.RadGridView();
            pnlValidationProgress = new Telerik.WinControls.UI.RadPanel();
            btnCancelValidation = new Telerik.WinControls.UI.RadButton();
            progressBarValidation = new Telerik.WinControls.UI.RadProgressBar();
            ((System.ComponentModel.ISupportInitialize)panelTopSub).BeginInit();
            panelTopSub.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)btnExport).BeginInit();
            ((System.ComponentModel.ISupportInitialize)labelRecordCount).BeginInit();
            ((System.ComponentModel.ISupportInitialize)btnNew).BeginInit();
            ((System.ComponentModel.ISupportInitialize)btnDelete).BeginInit();
            ((System.ComponentModel.ISupportInitialize)btnValidateAddresses).BeginInit();
            ((System.ComponentModel.ISupportInitialize)btnImport).BeginInit();
            ((System.ComponentModel.ISupportInitialize)btnFilter).BeginInit();
            ((System.ComponentModel.ISupportInitialize)rgvContacts).BeginInit();
            ((System.ComponentModel.ISupportInitialize)rgvContacts.MasterTemplate).BeginInit();
            ((System.ComponentModel.ISupportInitialize)pnlValidationProgress).BeginInit();
            pnlValidationProgress.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)btnCancelValidation).BeginInit();
            ((System.ComponentModel.ISupportInitialize)progressBarValidation).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this).BeginInit();
            SuspendLayout();
            // 
            // panelTopSub
            // 
            panelTopSub.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            panelTopSub.Controls.Add(btnExport);
            panelTopSub.Controls.Add(labelRecordCount);
            panelTopSub.Controls.Add(btnNew);
            panelTopSub.Controls.Add(btnDelete);
            panelTopSub.Controls.Add(btnValidateAddresses);
            panelTopSub.Controls.Add(btnImport);
            panelTopSub.Controls.Add(btnFilter);
            panelTopSub.Dock = DockStyle.Top;
            panelTopSub.Location = new Point(0, 0);
            panelTopSub.Margin = new Padding(4, 5, 4, 5);
            panelTopSub.Name = "panelTopSub";
            panelTopSub.Padding = new Padding(8, 0, 0, 0);
            panelTopSub.RootElement.Padding = new Padding(8, 0, 0, 0);
            panelTopSub.Size = new Size(1378, 50);
            panelTopSub.TabIndex = 6;
            ((Telerik.WinControls.UI.RadPanelElement)panelTopSub.GetChildAt(0)).Text = "";
            panelTopSub.GetChildAt(0).Padding = new Padding(8, 0, 0, 0);
            panelTopSub.GetChildAt(0).GetChildAt(1).Visibility = ElementVisibility.Collapsed;
            ((Telerik.WinControls.Primitives.TextPrimitive)panelTopSub.GetChildAt(0).GetChildAt(2)).ForeColor = System.Drawing.Color.White;
            ((Telerik.WinControls.Primitives.TextPrimitive)panelTopSub.GetChildAt(0).GetChildAt(2)).Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);

            // 
            // btnExport
            // 
            btnExport.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnExport.BackColor = System.Drawing.Color.Transparent;
            btnExport.Location = new Point(360, 6);
            btnExport.Name = "btnExport";
            btnExport.Size = new Size(160, 37);
            btnExport.TabIndex = 4;
            btnExport.Text = "Export";
            btnExport.Click += btnExport_Click;
            // 
            // labelRecordCount
            // 
            labelRecordCount.Location = new Point(12, 12);
            labelRecordCount.Name = "labelRecordCount";
            labelRecordCount.Size = new Size(142, 26);
            labelRecordCount.TabIndex = 3;
            labelRecordCount.Text = "labelRecordCount";
            // 
            // btnNew
            // 
            btnNew.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnNew.BackColor = System.Drawing.Color.Transparent;
            btnNew.Location = new Point(1206, 6);
            btnNew.Margin = new Padding(4, 5, 4, 5);
            btnNew.Name = "btnNew";
            btnNew.Size = new Size(160, 37);
            btnNew.TabIndex = 0;
            btnNew.Text = "New";
            btnNew.Click += btnNew_Click;
            // 
            // btnDelete
            // 
            btnDelete.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnDelete.BackColor = System.Drawing.Color.Transparent;
            btnDelete.Location = new Point(1037, 6);
            btnDelete.Margin = new Padding(4, 5, 4, 5);
            btnDelete.Name = "btnDelete";
            btnDelete.Size = new Size(160, 37);
            btnDelete.TabIndex = 0;
            btnDelete.Text = "Delete";
            btnDelete.Click += btnDelete_Click;
            // 
            // btnValidateAddresses
            // 
            btnValidateAddresses.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnValidateAddresses.BackColor = System.Drawing.Color.Transparent;
            btnValidateAddresses.Location = new Point(530, 6);
            btnValidateAddresses.Name = "btnValidateAddresses";
            btnValidateAddresses.Size = new Size(160, 37);
            btnValidateAddresses.TabIndex = 2;
            btnValidateAddresses.Text = "Validate Emails";
            btnValidateAddresses.Click += btnValidateAddresses_Click;
            // 
            // btnImport
            // 
            btnImport.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnImport.BackColor = System.Drawing.Color.Transparent;
            btnImport.Location = new Point(699, 6);
            btnImport.Name = "btnImport";
            btnImport.Size = new Size(160, 37);
            btnImport.TabIndex = 2;
            btnImport.Text = "Import";
            btnImport.Click += btnImport_Click;
            // 
            // btnFilter
            // 
            btnFilter.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnFilter.BackColor = System.Drawing.Color.Transparent;
            btnFilter.Location = new Point(868, 6);
            btnFilter.Margin = new Padding(4, 5, 4, 5);
            btnFilter.Name = "btnFilter";
            btnFilter.Size = new Size(160, 37);
            btnFilter.TabIndex = 1;
            btnFilter.Text = "Filter Row";
            btnFilter.ToggleStateChanged += btnFilter_ToggleStateChanged;
            // 
            // rgvContacts
            // 
            rgvContacts.Location = new Point(148, 169);
            rgvContacts.Margin = new Padding(4, 5, 4, 5);
            rgvContacts.Name = "rgvContacts";
            rgvContacts.Size = new Size(360, 231);
            rgvContacts.TabIndex = 7;
            rgvContacts.Text = "radGridView1";
            // 
            // pnlValidationProgress
            // 
            pnlValidationProgress.Controls.Add(btnCancelValidation);
            pnlValidationProgress.Controls.Add(progressBarValidation);
            pnlValidationProgress.Dock = DockStyle.Bottom;
            pnlValidationProgress.Location = new Point(0, 695);
            pnlValidationProgress.Name = "pnlValidationProgress";
            pnlValidationProgress.Size = new Size(1378, 73);
            pnlValidationProgress.TabIndex = 10;
            pnlValidationProgress.Visible = false;
            // 
            // btnCancelValidation
            // 
            btnCancelValidation.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnCancelValidation.Location = new Point(1213, 22);
            btnCancelValidation.Name = "btnCancelValidation";
            btnCancelValidation.Size = new Size(148, 34);
            btnCancelValidation.TabIndex = 2;
            btnCancelValidation.Text = "Cancel";
            btnCancelValidation.Click += btnCancelValidation_Click;
            // 
            // progressBarValidation
            // 
            progressBarValidation.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            progressBarValidation.Location = new Point(12, 26);
            progressBarValidation.Name = "progressBarValidation";
            progressBarValidation.Padding = new Padding(10, 0, 0, 0);
            progressBarValidation.RootElement.Padding = new Padding(10, 0, 0, 0);
            progressBarValidation.Size = new Size(1185, 26);
            progressBarValidation.TabIndex = 1;
            progressBarValidation.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // frmMainContact
            // 
            AutoScaleDimensions = new SizeF(9F, 20F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(1378, 768);
            Controls.Add(pnlValidationProgress);
            Controls.Add(rgvContacts);
            Controls.Add(panelTopSub);
            FormBorderStyle = FormBorderStyle.None;
            Margin = new Padding(4, 5, 4, 5);
            Name = "frmMainContact";
            RootElement.ApplyShapeToControl = true;
            Text = "frmMainMailAccounts";
            Load += frmMainContact_Load;
            ((System.ComponentModel.ISupportInitialize)panelTopSub).EndInit();
            panelTopSub.ResumeLayout(false);
            panelTopSub.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)btnExport).EndInit();
            ((System.ComponentModel.ISupportInitialize)labelRecordCount).EndInit();
            ((System.ComponentModel.ISupportInitialize)btnNew).EndInit();
            ((System.ComponentModel.ISupportInitialize)btnDelete).EndInit();
            ((System.ComponentModel.ISupportInitialize)btnValidateAddresses).EndInit();
            ((System.ComponentModel.ISupportInitialize)btnImport).EndInit();
            ((System.ComponentModel.ISupportInitialize)btnFilter).EndInit();
            ((System.ComponentModel.ISupportInitialize)rgvContacts.MasterTemplate).EndInit();
            ((System.ComponentModel.ISupportInitialize)rgvContacts).EndInit();
            ((System.ComponentModel.ISupportInitialize)pnlValidationProgress).EndInit();
            pnlValidationProgress.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)btnCancelValidation).EndInit();
            ((System.ComponentModel.ISupportInitialize)progressBarValidation).EndInit();
            ((System.ComponentModel.ISupportInitialize)this).EndInit();
            ResumeLayout(false);
        }
    }
}
