/*
 * Shows a dialog that lists contacts who are not yet members of CurrentMailingList and adds the
 * selected ones to that list. The list can be narrowed to members of one other mailing list. On
 * Load the form checks the target list, fills the source dropdown and then queries the grid rows;
 * the dropdown's SelectedValue decides each later reload. Import reads the selected IDs on the UI
 * thread and writes on a background thread. It checks which contacts still exist, skips those
 * already in the list and tries one batch insert, falling back to one insert per contact. The
 * counts go to LastImportResult and the log.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Entity;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Telerik.WinControls;
using Telerik.WinControls.UI;
using VirtualMailer.Helpers;

namespace VirtualMailer.FormsMailList
{
    public class frmImportContactsFromDatabase : RadForm
    {
        /// <summary>
        /// Sentinel value for the "All contacts" dropdown entry. GetSelectedSourceMailingListId
        /// maps any value of 0 or less to null, so no source-list filter is applied.
        /// </summary>
        private const int AllContactsSourceListId = 0;
        /// <summary>
        /// Data source of the grid. Each LoadAvailableContacts call replaces its DataSource with a
        /// freshly queried list.
        /// </summary>
        private readonly BindingSource _bindingSource = new BindingSource();
        /// <summary>
        /// True only while LoadSourceMailingLists binds the dropdown, so the SelectedIndexChanged
        /// events raised by binding do not start extra reloads.
        /// </summary>
        private bool _loadingSourceMailingLists;

        private IContainer components;
        private RadGridView gridContacts;
        private RadPanel bottomPanel;
        private RadButton btnImport;
        private RadButton btnCancel;
        private RadLabel lblDisplayedCount;
        private RadPanel panelTop;
        private PictureBox headerIcon;
        private RadDropDownList cboSourceMailingList;

        /// <summary>
        /// Must be set before the form is shown. Load closes the dialog with Cancel when it is null
        /// or its ID is below 1.
        /// </summary>
        public MailingList CurrentMailingList { get; set; }

        /// <summary>
        /// Assigned only once the background import returns. It is never assigned when the user
        /// cancels or when the import task throws.
        /// </summary>
        public ImportContactsResult LastImportResult { get; private set; }

        public frmImportContactsFromDatabase()
        {
            InitializeComponent();
            // Stays disabled until UpdateImportButtonState finds at least one selected row.
            btnImport.Enabled = false;
            AcceptButton = btnImport;
            CancelButton = btnCancel;
            TelerikThemeHelper.ConfigureTopPanel(panelTop);
            TelerikThemeHelper.ConfigureBottomPanel(bottomPanel);
            TelerikThemeHelper.ApplyStandardFontRecursive(this);
            // Runs after InitializeComponent because it configures the gridContacts instance
            // created there.
            ConfigureGrid();
        }

        private void frmImportContactsFromDatabase_Load(object sender, EventArgs e)
        {
            if (CurrentMailingList == null || CurrentMailingList.ID < 1)
            {
                MessageBoxHelper.Show(this,
                    "A valid mailing list is required before importing contacts.",
                    "Import Contacts",
                    MessageBoxButtons.OK,
                    RadMessageIcon.Exclamation);
                // DialogResult is set before Close so the caller sees Cancel rather than the
                // default result.
                DialogResult = DialogResult.Cancel;
                Close();
                return;
            }

            Text = "Import Contacts - " + CurrentMailingList.Name;
            // The dropdown is bound first so that LoadAvailableContacts reads the "All contacts"
            // selection (0, so no filter) on the first load.
            LoadSourceMailingLists();
            LoadAvailableContacts();
        }

        private void ConfigureGrid()
        {
            // The helper is built for its effect on the grid, and the instance is not stored.
            new TelerikGridHelper(gridContacts, true, true, true, 34);
            gridContacts.MultiSelect = true;
            gridContacts.EnableFiltering = true;
            gridContacts.ShowFilteringRow = true;
            // Only the columns added below are shown. Their FieldName values must match
            // ContactImportGridRow property names.
            gridContacts.AutoGenerateColumns = false;
            gridContacts.SelectionMode = GridViewSelectionMode.FullRowSelect;
            gridContacts.AllowDeleteRow = false;
            gridContacts.AllowAddNewRow = false;
            gridContacts.AllowEditRow = false;
            gridContacts.Dock = DockStyle.Fill;

            gridContacts.Columns.Clear();
            // Hidden but required, because GetSelectedContactIds reads Cells["ID"] to find what to
            // import.
            gridContacts.Columns.Add(CreateTextColumn("ID", "ID", visible: false));
            gridContacts.Columns.Add(CreateTextColumn("Email", "Email"));
            gridContacts.Columns.Add(CreateTextColumn("Suppressed", "Suppressed"));
            gridContacts.Columns.Add(CreateTextColumn("First", "First"));
            gridContacts.Columns.Add(CreateTextColumn("Last", "Last"));
            gridContacts.Columns.Add(CreateTextColumn("Email Display Name", "EmailDisplayName"));
            gridContacts.Columns.Add(CreateTextColumn("Company", "Company"));
            gridContacts.Columns.Add(CreateTextColumn("Phone", "Phone"));
            gridContacts.Columns["ID"].IsVisible = false;
            gridContacts.Columns["Suppressed"].TextAlignment = ContentAlignment.MiddleCenter;
            gridContacts.Columns["Suppressed"].HeaderTextAlignment = ContentAlignment.MiddleCenter;

            gridContacts.DataSource = _bindingSource;
            // Grid handlers are attached here, not in InitializeComponent, which wires only the
            // buttons, dropdown and Load.
            gridContacts.CellFormatting += gridContacts_CellFormatting;
            gridContacts.FilterChanged += gridContacts_FilterChanged;
            gridContacts.DataBindingComplete += gridContacts_DataBindingComplete;
            gridContacts.SelectionChanged += gridContacts_SelectionChanged;
        }

        /// <summary>
        /// Name and FieldName are both set to fieldName, so cells are looked up by property name
        /// (for example "EmailDisplayName") rather than by header text.
        /// </summary>
        private static GridViewTextBoxColumn CreateTextColumn(string headerText, string fieldName, bool visible = true)
        {
            GridViewTextBoxColumn column = new GridViewTextBoxColumn();
            column.Name = fieldName;
            column.FieldName = fieldName;
            column.HeaderText = headerText;
            column.IsVisible = visible;
            column.ReadOnly = true;
            column.DisableHTMLRendering = false;
            column.TextAlignment = ContentAlignment.MiddleLeft;
            column.HeaderTextAlignment = ContentAlignment.MiddleLeft;
            return column;
        }

        /// <summary>
        /// Replaces the grid rows with every address that is not a member of the target list,
        /// ordered by Last, then First, then ID. When a source list is chosen, the rows are also
        /// limited to that list's members. Any exception is reported and closes the dialog with
        /// Cancel, whether the call came from Load or from a dropdown change.
        /// </summary>
        private void LoadAvailableContacts()
        {
            try
            {
                List<ContactImportGridRow> contacts;
                int? sourceMailingListId = GetSelectedSourceMailingListId();

                using (ZenvaNoMailerEntities db = new ZenvaNoMailerEntities())
                {
                    // The query is read-only, so change tracking, proxies and lazy loading are
                    // turned off for this context.
                    db.Configuration.AutoDetectChangesEnabled = false;
                    db.Configuration.ProxyCreationEnabled = false;
                    db.Configuration.LazyLoadingEnabled = false;

                    // Suppressed emails are fetched once per load, so each row is checked against
                    // an in-memory set rather than with another query.
                    HashSet<string> suppressedEmails = SuppressionLookupService.GetSuppressedNormalizedEmails(db);
                    IQueryable<MailingListAddress> availableAddressesQuery = db.MailingListAddresses
                        .AsNoTracking()
                        .Where(address => !address.MailingListMembers.Any(member => member.MailingListID == CurrentMailingList.ID));

                    if (sourceMailingListId.HasValue)
                    {
                        // The selected ID is copied into a plain int local, and the query
                        // expression captures that local.
                        int selectedSourceMailingListId = sourceMailingListId.Value;
                        availableAddressesQuery = availableAddressesQuery
                            .Where(address => address.MailingListMembers.Any(member => member.MailingListID == selectedSourceMailingListId));
                    }

                    // ID breaks ties between equal names so the order is stable. Suppressed starts
                    // empty and is filled in memory after ToList, because the suppression check is
                    // an ordinary C# method call.
                    contacts = availableAddressesQuery
                        .OrderBy(address => address.Last)
                        .ThenBy(address => address.First)
                        .ThenBy(address => address.ID)
                        .Select(address => new ContactImportGridRow
                        {
                            ID = address.ID,
                            Email = address.EmailAddress,
                            Suppressed = string.Empty,
                            First = address.First,
                            Last = address.Last,
                            EmailDisplayName = address.EmailDisplayName,
                            Company = address.Company,
                            Phone = address.Phone
                        })
                        .ToList();

                    // A contact whose email is found in the suppressed set gets "Yes", which
                    // gridContacts_CellFormatting colours. All others keep an empty string.
                    foreach (ContactImportGridRow contact in contacts)
                    {
                        contact.Suppressed = SuppressionLookupService.IsEmailSuppressed(contact.Email, suppressedEmails)
                            ? "Yes"
                            : string.Empty;
                    }
                }

                // Rebinding replaces every row. The count label and Import button are then
                // refreshed from the new rows.
                _bindingSource.DataSource = contacts;
                UpdateDisplayedCount();
                UpdateImportButtonState();
            }
            catch (Exception ex)
            {
                Common.DisplayAndLogException(ex, "loading contacts available for mailing list import");
                DialogResult = DialogResult.Cancel;
                Close();
            }
        }

        /// <summary>
        /// Fills the dropdown with the "All contacts" sentinel first, then other lists sorted by
        /// name. It leaves out null entries, IDs of 0 or less and the target list itself, so a list
        /// cannot be its own source.
        /// </summary>
        private void LoadSourceMailingLists()
        {
            // The finally block clears this flag even if GetMailingLists throws. That exception
            // has no catch here and reaches the Load handler.
            _loadingSourceMailingLists = true;
            try
            {
                List<SourceMailingListOption> options = new List<SourceMailingListOption>
                {
                    new SourceMailingListOption { ID = AllContactsSourceListId, Name = "All contacts" }
                };

                options.AddRange(MailingList.GetMailingLists()
                    .Where(list => list != null && list.ID > 0 && list.ID != CurrentMailingList.ID)
                    .OrderBy(list => list.Name)
                    .Select(list => new SourceMailingListOption
                    {
                        ID = list.ID,
                        Name = list.Name
                    }));

                cboSourceMailingList.DropDownStyle = RadDropDownStyle.DropDownList;
                cboSourceMailingList.DisplayMember = "Name";
                cboSourceMailingList.ValueMember = "ID";
                cboSourceMailingList.DataSource = options;
                // Selects the sentinel explicitly so the first load is unfiltered.
                cboSourceMailingList.SelectedValue = AllContactsSourceListId;
            }
            finally
            {
                _loadingSourceMailingLists = false;
            }
        }

        /// <summary>
        /// Returns null for no selection, a non-numeric value or the sentinel. For example,
        /// SelectedValue 0 becomes "0", parses to 0 and returns null, while 42 returns 42.
        /// </summary>
        private int? GetSelectedSourceMailingListId()
        {
            object selectedValue = cboSourceMailingList.SelectedValue;
            if (selectedValue == null)
            {
                return null;
            }

            int selectedListId;
            // Converting to a string before TryParse accepts the value whether it arrives boxed as
            // an int or as a string.
            if (!int.TryParse(Convert.ToString(selectedValue), out selectedListId) || selectedListId <= 0)
            {
                return null;
            }

            return selectedListId;
        }

        /// <summary>
        /// The selected IDs are read on the UI thread before Task.Run, because the worker must not
        /// touch controls. Both buttons are disabled while the import runs so it cannot be started
        /// twice.
        /// </summary>
        private async void btnImport_Click(object sender, EventArgs e)
        {
            List<int> selectedContactIds = GetSelectedContactIds();
            if (selectedContactIds.Count == 0)
            {
                return;
            }

            btnImport.Enabled = false;
            btnCancel.Enabled = false;
            UseWaitCursor = true;

            try
            {
                // After the await the code runs on the UI thread again, so the message box and
                // Close that follow can use the form.
                LastImportResult = await Task.Run(() => ImportSelectedContacts(selectedContactIds));
                LogImportResult(LastImportResult);

                string resultMessage = "Import complete.\n\n" +
                                       $"Imported: {LastImportResult.ImportedCount}\n" +
                                       $"Duplicates Ignored: {LastImportResult.DuplicatesIgnoredCount}\n" +
                                       $"Errors: {LastImportResult.ErrorCount}";

                if (LastImportResult.ErrorCount > 0)
                {
                    resultMessage += "\n\nSee log for details.";
                }

                MessageBoxHelper.Show(this,
                    resultMessage,
                    "Import Contacts",
                    MessageBoxButtons.OK,
                    RadMessageIcon.Info);

                // OK is returned even when some contacts failed; callers read the per-outcome
                // counts from LastImportResult.
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                // The dialog stays open so the user can retry. Cancel is enabled again and the
                // Import button's state is recomputed from the current selection.
                Logging.ErrLogger(ex, $"Importing existing contacts into mailing list {CurrentMailingList?.ID}");
                MessageBoxHelper.Show(this,
                    "An error occurred while importing contacts. See log for details.",
                    "Import Contacts",
                    MessageBoxButtons.OK,
                    RadMessageIcon.Error);
                btnCancel.Enabled = true;
                UpdateImportButtonState();
            }
            finally
            {
                UseWaitCursor = false;
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread and uses only the database and CurrentMailingList, never
        /// controls. The selected IDs are split into not-found errors, existing members and IDs to
        /// insert, then inserted in one batch with a per-contact fallback.
        /// </summary>
        private ImportContactsResult ImportSelectedContacts(List<int> selectedContactIds)
        {
            if (CurrentMailingList == null)
            {
                throw new InvalidOperationException("CurrentMailingList is required.");
            }

            // SelectedCount counts distinct IDs, because GetSelectedContactIds already removes
            // duplicates.
            ImportContactsResult result = new ImportContactsResult
            {
                SelectedCount = selectedContactIds.Count
            };

            Logging.LogEntry($"Import existing contacts started - List '{CurrentMailingList.Name}' (ID: {CurrentMailingList.ID}), Selected: {selectedContactIds.Count}", true);

            List<int> contactsToImport;
            using (ZenvaNoMailerEntities db = new ZenvaNoMailerEntities())
            {
                db.Configuration.AutoDetectChangesEnabled = false;
                db.Configuration.ProxyCreationEnabled = false;
                db.Configuration.LazyLoadingEnabled = false;

                // Selected contacts that are already members of the target list. The Contains call
                // on the local list becomes an IN clause in the query.
                HashSet<int> existingMemberContactIds = new HashSet<int>(
                    db.MailingListMembers
                        .Where(member => member.MailingListID == CurrentMailingList.ID
                                         && selectedContactIds.Contains(member.MailingListAddressID))
                        .Select(member => member.MailingListAddressID)
                        .ToList());

                // Selected IDs that still exist as addresses. Any ID missing here was removed
                // after the grid was loaded and is reported as an error.
                HashSet<int> existingContactIds = new HashSet<int>(
                    db.MailingListAddresses
                        .AsNoTracking()
                        .Where(address => selectedContactIds.Contains(address.ID))
                        .Select(address => address.ID)
                        .ToList());

                foreach (int contactId in selectedContactIds)
                {
                    if (!existingContactIds.Contains(contactId))
                    {
                        result.ErrorCount++;
                        result.ErrorDetails.Add($"Contact ID {contactId} was not found.");
                    }
                }

                // Worked example: selected [5, 7, 9], where 7 is already a member and 9 is
                // missing. Then contactsToImport is [5], DuplicatesIgnored is 1 and Errors is 1.
                contactsToImport = selectedContactIds
                    .Where(contactId => existingContactIds.Contains(contactId) && !existingMemberContactIds.Contains(contactId))
                    .Distinct()
                    .ToList();

                result.DuplicatesIgnoredCount = selectedContactIds.Count(contactId => existingMemberContactIds.Contains(contactId));

                if (contactsToImport.Count == 0)
                {
                    // Nothing is left to insert, so ImportedCount stays 0 and the counts found
                    // above are returned.
                    return result;
                }

                try
                {
                    // Change detection is switched back on for the write phase so SaveChanges runs
                    // it as usual.
                    db.Configuration.AutoDetectChangesEnabled = true;
                    foreach (int contactId in contactsToImport)
                    {
                        db.MailingListMembers.Add(new MailingListMember(CurrentMailingList.ID, contactId)
                        {
                            Disabled = false,
                            Unsubscribe = false
                        });
                    }

                    // One SaveChanges call sends every insert together. On success all of
                    // contactsToImport is counted as imported.
                    db.SaveChanges();
                    result.ImportedCount = contactsToImport.Count;
                    return result;
                }
                catch (Exception ex)
                {
                    // The batch failure is logged but not counted. Leaving the using block
                    // disposes the context with its pending inserts, and the loop below decides
                    // each contact's outcome.
                    Logging.ErrLogger(ex, $"Batch import failed for mailing list {CurrentMailingList.ID}. Retrying individually.");
                }
            }

            // Each contact gets its own context, so one failing insert does not leave pending
            // entities that later SaveChanges calls would send again. Membership is checked again
            // in case a row now exists.
            foreach (int contactId in contactsToImport)
            {
                try
                {
                    using (ZenvaNoMailerEntities db = new ZenvaNoMailerEntities())
                    {
                        bool alreadyMember = db.MailingListMembers.Any(member => member.MailingListID == CurrentMailingList.ID
                                                                                && member.MailingListAddressID == contactId);
                        if (alreadyMember)
                        {
                            result.DuplicatesIgnoredCount++;
                            continue;
                        }

                        db.MailingListMembers.Add(new MailingListMember(CurrentMailingList.ID, contactId)
                        {
                            Disabled = false,
                            Unsubscribe = false
                        });

                        db.SaveChanges();
                        result.ImportedCount++;
                    }
                }
                catch (Exception ex)
                {
                    // A failure affects only this contact; its message is recorded and the loop
                    // continues with the next ID.
                    result.ErrorCount++;
                    result.ErrorDetails.Add($"Contact ID {contactId}: {ex.Message}");
                    Logging.ErrLogger(ex, $"Importing contact ID {contactId} into mailing list {CurrentMailingList.ID}");
                }
            }

            return result;
        }

        /// <summary>
        /// Writes the summary counts to the log, followed by one indented line per error detail
        /// when there are any.
        /// </summary>
        private void LogImportResult(ImportContactsResult result)
        {
            Logging.LogEntry($"Import existing contacts complete - List '{CurrentMailingList.Name}' (ID: {CurrentMailingList.ID})", true);
            Logging.LogEntry($"  Selected: {result.SelectedCount}", true);
            Logging.LogEntry($"  Imported: {result.ImportedCount}", true);
            Logging.LogEntry($"  Duplicates Ignored: {result.DuplicatesIgnoredCount}", true);
            Logging.LogEntry($"  Errors: {result.ErrorCount}", true);

            if (result.ErrorDetails.Count > 0)
            {
                Logging.LogEntry("  Error Details:", true);
                foreach (string errorDetail in result.ErrorDetails)
                {
                    Logging.LogEntry("    " + errorDetail, true);
                }
            }
        }

        /// <summary>
        /// Keeps only selected data rows that have a non-null ID, converts each to an int and
        /// removes duplicates.
        /// </summary>
        private List<int> GetSelectedContactIds()
        {
            return gridContacts.SelectedRows
                .OfType<GridViewDataRowInfo>()
                .Where(row => row.Cells["ID"].Value != null)
                .Select(row => Convert.ToInt32(row.Cells["ID"].Value))
                .Distinct()
                .ToList();
        }

        private void UpdateDisplayedCount()
        {
            // ChildRows holds the rows left after the grid's filter, so the label shows visible
            // contacts rather than every loaded row.
            int displayedCount = gridContacts.ChildRows.Count;
            // Example: 1 gives "1 contact available"; 0 or 3 use "contacts".
            string countLabel = displayedCount == 1 ? "contact" : "contacts";
            lblDisplayedCount.Text = $"{displayedCount} {countLabel} available";
        }

        private void UpdateImportButtonState()
        {
            btnImport.Enabled = GetSelectedContactIds().Count > 0;
        }

        /// <summary>
        /// Telerik reuses cell elements while scrolling. The else branch clears the local ForeColor
        /// so a recycled Suppressed cell does not keep the orange colour on a row that is not
        /// suppressed.
        /// </summary>
        private void gridContacts_CellFormatting(object sender, CellFormattingEventArgs e)
        {
            if (e.CellElement.ColumnInfo.Name == "Suppressed" &&
                string.Equals(Convert.ToString(e.CellElement.Value), "Yes", StringComparison.OrdinalIgnoreCase))
            {
                e.CellElement.ForeColor = Color.FromArgb(214, 118, 34);
            }
            else if (e.CellElement.ColumnInfo.Name == "Suppressed")
            {
                e.CellElement.ResetValue(LightVisualElement.ForeColorProperty, ValueResetFlags.Local);
            }
        }

        /// <summary>
        /// Filtering changes how many rows are visible, so the count label is recomputed.
        /// </summary>
        private void gridContacts_FilterChanged(object sender, GridViewCollectionChangedEventArgs e)
        {
            UpdateDisplayedCount();
        }

        /// <summary>
        /// Runs after each rebind and refreshes both the count and the Import button from the new
        /// rows.
        /// </summary>
        private void gridContacts_DataBindingComplete(object sender, GridViewBindingCompleteEventArgs e)
        {
            UpdateDisplayedCount();
            UpdateImportButtonState();
        }

        private void gridContacts_SelectionChanged(object sender, EventArgs e)
        {
            UpdateImportButtonState();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Ignored while the dropdown is being bound or when there is no valid target list.
        /// Otherwise each change requeries the grid with the new source filter.
        /// </summary>
        private void cboSourceMailingList_SelectedIndexChanged(object sender, Telerik.WinControls.UI.Data.PositionChangedEventArgs e)
        {
            if (_loadingSourceMailingLists || CurrentMailingList == null || CurrentMailingList.ID < 1)
            {
                return;
            }

            LoadAvailableContacts();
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
        /// Designer-style layout of the grid, the top panel with the source dropdown and the bottom
        /// panel with the count label and buttons. It also attaches the Click, SelectedIndexChanged
        /// and Load handlers.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmImportContactsFromDatabase));
            gridContacts = new RadGridView();
            bottomPanel = new RadPanel();
            lblDisplayedCount = new RadLabel();
            btnCancel = new RadButton();
            btnImport = new RadButton();
            panelTop = new RadPanel();
            cboSourceMailingList = new RadDropDownList();
            headerIcon = new PictureBox();
            ((ISupportInitialize)gridContacts).BeginInit();
            ((ISupportInitialize)gridContacts.MasterTemplate).BeginInit();
            ((ISupportInitialize)bottomPanel).BeginInit();
            bottomPanel.SuspendLayout();
            ((ISupportInitialize)lblDisplayedCount).BeginInit();
            ((ISupportInitialize)btnCancel).BeginInit();
            ((ISupportInitialize)btnImport).BeginInit();
            ((ISupportInitialize)panelTop).BeginInit();
            panelTop.SuspendLayout();
            ((ISupportInitialize)cboSourceMailingList).BeginInit();
            ((ISupportInitialize)headerIcon).BeginInit();
            ((ISupportInitialize)this).BeginInit();
            SuspendLayout();

            gridContacts.Dock = DockStyle.Fill;
            gridContacts.Location = new Point(0, 125);
            gridContacts.Margin = new Padding(4, 5, 4, 5);
            gridContacts.Name = "gridContacts";
            gridContacts.Size = new Size(1503, 723);
            gridContacts.TabIndex = 0;
            gridContacts.Text = "radGridView1";

            bottomPanel.Controls.Add(lblDisplayedCount);
            bottomPanel.Controls.Add(btnCancel);
            bottomPanel.Controls.Add(btnImport);
            bottomPanel.Dock = DockStyle.Bottom;
            bottomPanel.Location = new Point(0, 848);
            bottomPanel.Margin = new Padding(4, 5, 4, 5);
            bottomPanel.Name = "bottomPanel";
            bottomPanel.Size = new Size(1503, 80);
            bottomPanel.TabIndex = 1;
            ((Telerik.WinControls.Primitives.BorderPrimitive)bottomPanel.GetChildAt(0).GetChildAt(1)).Visibility = ElementVisibility.Collapsed;

            lblDisplayedCount.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            lblDisplayedCount.Location = new Point(13, 29);
            lblDisplayedCount.Margin = new Padding(4, 5, 4, 5);
            lblDisplayedCount.Name = "lblDisplayedCount";
            lblDisplayedCount.Size = new Size(154, 26);
            lblDisplayedCount.TabIndex = 2;
            lblDisplayedCount.Text = "0 contacts available";
            lblDisplayedCount.TextAlignment = ContentAlignment.MiddleRight;

            btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnCancel.Location = new Point(1371, 25);
            btnCancel.Margin = new Padding(4, 5, 4, 5);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new Size(120, 40);
            btnCancel.TabIndex = 1;
            btnCancel.Text = "Cancel";
            btnCancel.Click += btnCancel_Click;

            btnImport.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnImport.Location = new Point(1242, 25);
            btnImport.Margin = new Padding(4, 5, 4, 5);
            btnImport.Name = "btnImport";
            btnImport.Size = new Size(120, 40);
            btnImport.TabIndex = 0;
            btnImport.Text = "Import";
            btnImport.Click += btnImport_Click;

            panelTop.Controls.Add(cboSourceMailingList);
            panelTop.Controls.Add(headerIcon);
            panelTop.Dock = DockStyle.Top;
            panelTop.Location = new Point(0, 0);
            panelTop.Name = "panelTop";
            panelTop.Padding = new Padding(30, 0, 0, 0);
            panelTop.RootElement.Padding = new Padding(30, 0, 0, 0);
            panelTop.Size = new Size(1503, 125);
            panelTop.TabIndex = 9;
            panelTop.Text = "<html><b>Import Existing Contacts</b><br /><span style=\"padding-left: 15px\">&nbsp;&nbsp;&nbsp;&nbsp;Import existing contacts, or other mailing list members to this mailing list.</span></html>";

            cboSourceMailingList.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            cboSourceMailingList.Location = new Point(1178, 49);
            cboSourceMailingList.Margin = new Padding(4, 5, 4, 5);
            cboSourceMailingList.Name = "cboSourceMailingList";
            cboSourceMailingList.Size = new Size(305, 27);
            cboSourceMailingList.TabIndex = 2;
            cboSourceMailingList.Text = "All contacts";
            cboSourceMailingList.SelectedIndexChanged += cboSourceMailingList_SelectedIndexChanged;

            headerIcon.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            headerIcon.BackColor = Color.Transparent;
            headerIcon.Image = (Image)resources.GetObject("headerIcon.Image");
            headerIcon.Location = new Point(1408, 23);
            headerIcon.Margin = new Padding(0);
            headerIcon.Name = "headerIcon";
            headerIcon.Size = new Size(75, 78);
            headerIcon.SizeMode = PictureBoxSizeMode.Zoom;
            headerIcon.TabIndex = 1;
            headerIcon.TabStop = false;
            headerIcon.Visible = false;

            AutoScaleDimensions = new SizeF(9F, 20F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(1503, 928);
            Controls.Add(gridContacts);
            Controls.Add(panelTop);
            Controls.Add(bottomPanel);
            Margin = new Padding(4, 5, 4, 5);
            MinimumSize = new Size(1190, 758);
            Name = "frmImportContactsFromDatabase";
            RootElement.ApplyShapeToControl = true;
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Import Contacts";
            Load += frmImportContactsFromDatabase_Load;

            ((ISupportInitialize)gridContacts.MasterTemplate).EndInit();
            ((ISupportInitialize)gridContacts).EndInit();
            ((ISupportInitialize)bottomPanel).EndInit();
            bottomPanel.ResumeLayout(false);
            bottomPanel.PerformLayout();
            ((ISupportInitialize)lblDisplayedCount).EndInit();
            ((ISupportInitialize)btnCancel).EndInit();
            ((ISupportInitialize)btnImport).EndInit();
            ((ISupportInitialize)panelTop).EndInit();
            panelTop.ResumeLayout(false);
            panelTop.PerformLayout();
            ((ISupportInitialize)cboSourceMailingList).EndInit();
            ((ISupportInitialize)headerIcon).EndInit();
            ((ISupportInitialize)this).EndInit();
            ResumeLayout(false);
        }

        /// <summary>
        /// One grid row. Its property names must match the FieldName of each column created in
        /// ConfigureGrid.
        /// </summary>
        private sealed class ContactImportGridRow
        {
            public int ID { get; set; }
            public string Email { get; set; }
            public string Suppressed { get; set; }
            public string First { get; set; }
            public string Last { get; set; }
            public string EmailDisplayName { get; set; }
            public string Company { get; set; }
            public string Phone { get; set; }
        }

        /// <summary>
        /// Dropdown item: ID is bound as the ValueMember and Name as the DisplayMember.
        /// </summary>
        private sealed class SourceMailingListOption
        {
            public int ID { get; set; }
            public string Name { get; set; }
        }

        /// <summary>
        /// Public so callers can read the outcome through LastImportResult after the dialog closes.
        /// </summary>
        public sealed class ImportContactsResult
        {
            public int SelectedCount { get; set; }
            public int ImportedCount { get; set; }
            public int DuplicatesIgnoredCount { get; set; }
            public int ErrorCount { get; set; }
            /// <summary>
            /// Created with the object and has no setter, so it is never null; entries are only
            /// added to it.
            /// </summary>
            public List<string> ErrorDetails { get; } = new List<string>();
        }
    }
}
