/*
 * Creates a new contact address record or edits an existing one, and can also enroll it in one
 * pending mailing list. The constructor builds the controls and stores the launch options. The
 * Load handler reads the record and the suppression set from the database, fills the text boxes
 * and the mailing-list grid, and snapshots the original values. Only after that does it wire the
 * TextChanged handlers, so filling the fields does not count as an edit. CheckForChanges compares
 * live text with the snapshots to enable Save; Save validates, rejects duplicate addresses, writes
 * through a fresh entity context, fills SavedContact and SavedMailingListMemberID, then closes
 * with DialogResult.OK. A contact ID of zero or less means create mode throughout.
 */
using System;
using System.Windows.Forms;
using System.Linq;
using VirtualMailer.Helpers;
using Telerik.WinControls;
using Telerik.WinControls.UI;
using System.Collections.Generic;
using System.Drawing;
using System.Data.Entity;
using VirtualMailer.Classes;
using System.ComponentModel;

namespace VirtualMailer
{
    public class frmContactEditor : RadForm
    {
        /// <summary>
        /// Carries the values a caller hands to the dialog; ContactID defaults to -1, which every
        /// mode check (&lt;= 0) treats as a new contact.
        /// </summary>
        internal sealed class ContactEditorLaunchOptions
        {
            public int ContactID { get; set; } = -1;
            public string InitialEmail { get; set; } = string.Empty;
            /// <summary>
            /// Kept only when above zero; otherwise ApplyLaunchOptions ignores it and no list
            /// attachment happens.
            /// </summary>
            public int? PendingMailingListID { get; set; }
            public string PendingMailingListName { get; set; } = string.Empty;
        }

        /// <summary>
        /// Positive means edit mode for that record; zero or less means create mode. It is set once
        /// in the constructor and never changed, so an instance stays in one mode even after
        /// saving.
        /// </summary>
        private int _contactID;
        /// <summary>
        /// True from construction until the end of the Load handler. While it is set,
        /// CheckForChanges does nothing and ApplyLaunchOptions leaves the email box alone, so
        /// filling the fields cannot flip the Save button.
        /// </summary>
        private bool _formIsLoading = true;
        /// <summary>
        /// Trimmed email from the launch options, copied into the email box in create mode.
        /// </summary>
        private string _prefillEmail = "";
        private int? _pendingMailingListID;
        private string _pendingMailingListName = "";
        /// <summary>
        /// IDs of the lists the loaded contact already belongs to; HasPendingMailingListAttachment
        /// uses it to decide whether the pending list still needs a membership row. Only
        /// PopulateMailingLists fills it, so it stays empty in create mode.
        /// </summary>
        private HashSet<int> _currentMailingListIDs = new HashSet<int>();

        // Original values for change tracking
        private string _origEmail = "";
        private string _origDisplayName = "";
        private string _origFirstName = "";
        private string _origLastName = "";
        private string _origCompany = "";
        private string _origAddress = "";
        private string _origCity = "";
        private string _origState = "";
        private string _origPostal = "";
        private string _origCountry = "";
        private string _origWebsite = "";
        private string _origPhone = "";
        private string _origMobile = "";
        private string _origComments = "";
        /// <summary>
        /// Creation timestamp and sent-message count of the loaded record; UpdateCreatedSummary
        /// shows them only in edit mode.
        /// </summary>
        private DateTime? _contactCreatedDate;
        private int _totalEmailsSent;
        /// <summary>
        /// Reset at the start of each load and each save attempt and set only after a successful
        /// SaveChanges, so a caller reading it after an OK close gets the stored entity.
        /// </summary>
        public MailingListAddress SavedContact { get; private set; }
        /// <summary>
        /// Membership row linking the saved contact to the pending list; stays null when no list
        /// was pending or no matching row was found.
        /// </summary>
        public int? SavedMailingListMemberID { get; private set; }

        public int ContactID
        {
            get { return _contactID; }
        }

        // Grid binding
        private BindingSource _mlBindingSource = new BindingSource();
        /// <summary>
        /// Guards the one-time creation of grid columns so that a repeated load does not add
        /// duplicate columns.
        /// </summary>
        private bool _mlGridInitialized;
        /// <summary>
        /// Normalized suppressed addresses, compared ignoring case. Each load replaces it with the
        /// database set, and both the notice label and the grid's Suppressed column use it.
        /// </summary>
        private HashSet<string> _suppressedEmails = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        // Designer controls
        private System.ComponentModel.IContainer components;
        private RadPanel panelTop;
        private PictureBox headerIcon;
        private RadLabel lblHeader;
        private RadLabel lblSectionGeneral;
        private RadLabel lblSectionAddress;
        private RadLabel lblSectionPhone;
        private RadLabel lblSectionLists;
        private Panel lineGeneral;
        private Panel lineAddress;
        private Panel linePhone;
        private Panel lineLists;
        private Panel verticalDivider;
        private RadLabel lblEmail;
        private RadTextBox txtEmail;
        private RadLabel lblDisplayName;
        private RadTextBox txtDisplayName;
        private RadLabel lblFirstName;
        private RadTextBox txtFirstName;
        private RadLabel lblLastName;
        private RadTextBox txtLastName;
        private RadLabel lblCompany;
        private RadTextBox txtCompany;
        private RadLabel lblAddress;
        private RadTextBox txtAddress;
        private RadLabel lblCity;
        private RadTextBox txtCity;
        private RadLabel lblState;
        private RadTextBox txtState;
        private RadLabel lblPostal;
        private RadTextBox txtPostal;
        private RadLabel lblCountry;
        private RadTextBox txtCountry;
        private RadLabel lblWebsite;
        private RadTextBox txtWebsite;
        private RadLabel lblPhone;
        private RadTextBox txtPhone;
        private RadLabel lblMobile;
        private RadTextBox txtMobile;
        private RadLabel lblComments;
        private RadTextBox txtComments;
        private RadLabel lblCreated;
        private RadLabel lblSuppressedNotice;
        private RadGridView grdMailingLists;
        private RadButton btnSave;
        private RadButton btnCancel;
        private Panel panelBottom;

        /// <summary>
        /// Sets only the contact ID; no prefill email or pending list.
        /// </summary>
        public frmContactEditor(int contactID) : this(new ContactEditorLaunchOptions { ContactID = contactID })
        {
        }

        /// <summary>
        /// The order matters. InitializeComponent creates the controls that ApplyLaunchOptions
        /// touches through UpdateCreatedSummary, and _contactID must be set first because the
        /// launch-option logic branches on it. Null options give ID -1 (create mode), and
        /// ApplyLaunchOptions then returns at once.
        /// </summary>
        internal frmContactEditor(ContactEditorLaunchOptions launchOptions)
        {
            InitializeComponent();
            _contactID = launchOptions?.ContactID ?? -1;
            ApplyLaunchOptions(launchOptions);

            // Common init
            this.AcceptButton = btnSave;
            this.CancelButton = btnCancel;
            btnSave.Click += BtnSave_Click;
            btnCancel.Click += BtnCancel_Click;
            this.Load += FrmContactEditor_Load;
            TelerikThemeHelper.ConfigureTopPanel(panelTop);
            TelerikThemeHelper.ConfigureRadFormControls(this, false);
            panelBottom.BackColor = AppTheme.BaseDarker;
            grdMailingLists.TableElement.DrawBorder = false;
            grdMailingLists.TableElement.BackColor = AppTheme.BaseLighter;
            grdMailingLists.CellFormatting += GrdMailingLists_CellFormatting;
            // The suppressed notice gets the same colour the grid applies to suppressed cells.
            lblSuppressedNotice.ForeColor = Color.FromArgb(214, 118, 34);
            TelerikThemeHelper.ApplyStandardFontRecursive(this, false);
        }

        /// <summary>
        /// Can be called again after the form has loaded to change the prefill email or pending
        /// list. In that case it also writes the email into an empty box in create mode, refreshes
        /// the summary label and re-evaluates Save. During construction _formIsLoading is true, so
        /// only the fields are stored.
        /// </summary>
        internal void ApplyLaunchOptions(ContactEditorLaunchOptions launchOptions)
        {
            if (launchOptions == null)
            {
                return;
            }

            // A null or whitespace-only InitialEmail leaves any earlier prefill in place rather
            // than clearing it.
            if (!string.IsNullOrWhiteSpace(launchOptions.InitialEmail))
            {
                _prefillEmail = launchOptions.InitialEmail.Trim();
            }

            // A null, zero or negative pending ID leaves any earlier pending list unchanged. A
            // null name becomes empty, and UpdateCreatedSummary replaces an empty name with
            // generic wording.
            if (launchOptions.PendingMailingListID.HasValue)
            {
                if (launchOptions.PendingMailingListID.Value > 0)
                {
                    _pendingMailingListID = launchOptions.PendingMailingListID.Value;
                    _pendingMailingListName = launchOptions.PendingMailingListName ?? string.Empty;
                }
            }

            // Fills the box only when it is empty, so a later call cannot overwrite what the user
            // typed; on first show LoadData does the prefill instead.
            if (_contactID <= 0 && !_formIsLoading && string.IsNullOrWhiteSpace(txtEmail.Text) && !string.IsNullOrWhiteSpace(_prefillEmail))
            {
                txtEmail.Text = _prefillEmail;
            }

            UpdateCreatedSummary();

            if (!_formIsLoading)
            {
                CheckForChanges();
            }
        }

        /// <summary>
        /// Fields are filled before handlers are subscribed, and the loading flag is cleared only
        /// afterwards. The first CheckForChanges therefore sees the populated originals and sets
        /// the initial Save state.
        /// </summary>
        private void FrmContactEditor_Load(object sender, EventArgs e)
        {
            LoadData();
            SubscribeToEvents();
            _formIsLoading = false;
            CheckForChanges(); // Initial check
        }

        /// <summary>
        /// Resets per-load state and refreshes the suppression set. It then either prepares an
        /// empty create form or reads the record with its memberships and lists. A missing record
        /// or any exception shows a message and closes the form from inside Load, so the caller
        /// does not get an OK result.
        /// </summary>
        private void LoadData()
        {
            _contactCreatedDate = null;
            _totalEmailsSent = 0;
            _currentMailingListIDs.Clear();
            SavedContact = null;
            SavedMailingListMemberID = null;

            // The suppression set is loaded in its own short context before the mode branch, so
            // create mode also warns when a typed address is suppressed.
            using (var db = new ZenvaNoMailerEntities())
            {
                _suppressedEmails = SuppressionLookupService.GetSuppressedNormalizedEmails(db);
            }

            if (_contactID <= 0)
            {
                // New mode
                this.Text = "New Contact";
                lblHeader.Text = "<html><b><span style=\"font-size:18pt\">New Contact</span></b><br /><span style=\"color:#aaaaaa;font-size:9pt\">Contact Editor</span></html>";
                // In create mode the originals stay empty and no grid rows are bound; enabling
                // Save depends on email validity alone.
                txtEmail.Text = _prefillEmail;
                UpdateCreatedSummary();
                UpdateSuppressionNotice();
                return;
            }

            try
            {
                using (var db = new ZenvaNoMailerEntities())
                {
                    // Include loads the memberships and each membership's list with the record, so
                    // PopulateMailingLists can read list names without further queries.
                    MailingListAddress contact = db.MailingListAddresses
                    .Include("MailingListMembers.MailingList")
                    .FirstOrDefault(c => c.ID == _contactID);

                    if (contact != null)
                    {
                        // Populate Fields
                        txtEmail.Text = contact.EmailAddress ?? "";
                        txtDisplayName.Text = contact.EmailDisplayName ?? "";
                        txtFirstName.Text = contact.First ?? "";
                        txtLastName.Text = contact.Last ?? "";
                        txtCompany.Text = contact.Company ?? "";
                        txtAddress.Text = contact.Address ?? "";
                        txtCity.Text = contact.City ?? "";
                        txtState.Text = contact.State ?? "";
                        txtPostal.Text = contact.Postal ?? "";
                        txtCountry.Text = contact.Country ?? "";
                        txtWebsite.Text = contact.WebSite ?? "";
                        txtPhone.Text = contact.Phone ?? "";
                        txtMobile.Text = contact.Mobile ?? "";
                        txtComments.Text = contact.Comments ?? "";

                        // Update header with contact details
                        var fullName = string.Join(" ", new[] { contact.First, contact.Last }.Where(s => !string.IsNullOrWhiteSpace(s)));
                        // Falls back to the address alone, and to the word Contact when the
                        // address is null.
                        string displayTitle = !string.IsNullOrWhiteSpace(fullName) ? fullName + " - " + contact.EmailAddress : (contact.EmailAddress ?? "Contact");
                        string subtitle = !string.IsNullOrWhiteSpace(contact.Company) ? contact.Company : "Contact Editor";
                        lblHeader.Text = "<html><b><span style=\"font-size:18pt\">" + displayTitle + "</span></b><br /><span style=\"color:#aaaaaa;font-size:9pt\">" + subtitle + "</span></html>";

                        // Capture Originals
                        _origEmail = txtEmail.Text;
                        _origDisplayName = txtDisplayName.Text;
                        _origFirstName = txtFirstName.Text;
                        _origLastName = txtLastName.Text;
                        _origCompany = txtCompany.Text;
                        _origAddress = txtAddress.Text;
                        _origCity = txtCity.Text;
                        _origState = txtState.Text;
                        _origPostal = txtPostal.Text;
                        _origCountry = txtCountry.Text;
                        _origWebsite = txtWebsite.Text;
                        _origPhone = txtPhone.Text;
                        _origMobile = txtMobile.Text;
                        _origComments = txtComments.Text;

                        _contactCreatedDate = contact.Created;
                        // Counts every sent message for this address, across all lists and
                        // campaigns.
                        _totalEmailsSent = db.SentMessages.Count(sm => sm.MailingListAddressID == _contactID);

                        PopulateMailingLists(contact);
                        UpdateCreatedSummary();
                        UpdateSuppressionNotice();
                    }
                    else
                    {
                        MessageBoxHelper.Show("Contact not found.", "Error", MessageBoxButtons.OK, RadMessageIcon.Error);
                        this.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                Logging.ErrLogger(ex, "Loading Contact Editor");
                MessageBoxHelper.Show("Error loading contact data.", "Error", MessageBoxButtons.OK, RadMessageIcon.Error);
                this.Close();
            }
        }

        private void SubscribeToEvents()
        {
            // Wire up events only AFTER populating fields
            txtEmail.TextChanged += (s, e) => { CheckForChanges(); UpdateSuppressionNotice(); };
            txtDisplayName.TextChanged += (s, e) => CheckForChanges();
            txtFirstName.TextChanged += (s, e) => CheckForChanges();
            txtLastName.TextChanged += (s, e) => CheckForChanges();
            txtCompany.TextChanged += (s, e) => CheckForChanges();
            txtAddress.TextChanged += (s, e) => CheckForChanges();
            txtCity.TextChanged += (s, e) => CheckForChanges();
            txtState.TextChanged += (s, e) => CheckForChanges();
            txtPostal.TextChanged += (s, e) => CheckForChanges();
            txtCountry.TextChanged += (s, e) => CheckForChanges();
            txtWebsite.TextChanged += (s, e) => CheckForChanges();
            txtPhone.TextChanged += (s, e) => CheckForChanges();
            txtMobile.TextChanged += (s, e) => CheckForChanges();
            txtComments.TextChanged += (s, e) => CheckForChanges();
        }

        /// <summary>
        /// Sets up the read-only list grid. Columns are created once; each call then computes the
        /// last send date per list, rebinds a fresh row list, and records the contact's current
        /// list IDs for the pending-attachment check.
        /// </summary>
        private void PopulateMailingLists(MailingListAddress contact)
        {
            Dictionary<int, DateTime?> lastMailedByList;

            // 1. Setup grid columns ONCE (programmatic — columns not in Designer)
            if (!_mlGridInitialized)
            {
                var gridHelper = new TelerikGridHelper(grdMailingLists, false, true, false, 34);
                gridHelper.GenerateGridviewTextColumn("Name", 200, "Name", false);
                gridHelper.GenerateGridviewTextColumn("Suppressed", 90, "Suppressed", false);
                gridHelper.GenerateGridViewCheckBoxColumn("Unsub", 65, "Unsub", false);
                gridHelper.GenerateGridViewCheckBoxColumn("Disabled", 70, "Disabled", false);
                gridHelper.GenerateGridviewTextColumn("Last Mailed", 90, "LastMailed", false);
                gridHelper.GenerateGridviewDateColumn("Created", 80, "Created", true, false);

                grdMailingLists.DataSource = _mlBindingSource;
                _mlGridInitialized = true;
            }

            // 2. Build fresh row list and bind
            using (var db = new ZenvaNoMailerEntities())
            {
                // The IDs are materialized into a list so the query can translate Contains against
                // them.
                var listIDs = contact.MailingListMembers.Select(m => m.MailingListID).ToList();
                _currentMailingListIDs = new HashSet<int>(listIDs);
                // For each message sent to this contact, follows its campaign pass to the
                // campaign's selected lists, keeps the lists the contact belongs to, and takes the
                // newest message date per list. Example: two messages through campaigns that both
                // selected list 7 yield one entry for 7 holding the later date. A list never
                // targeted has no key and shows Never.
                lastMailedByList = db.SentMessages
                    .Where(sm => sm.MailingListAddressID == _contactID)
                    .SelectMany(sm => sm.CampaignPass.Campaign.CampaignListsSelecteds
                        .Where(cls => listIDs.Contains(cls.MailingListID))
                        .Select(cls => new { cls.MailingListID, sm.Created }))
                    .GroupBy(x => x.MailingListID)
                    .ToDictionary(g => g.Key, g => (DateTime?)g.Max(x => x.Created));
            }

            // Skips memberships whose list navigation is null and sorts rows by list name. The
            // Suppressed value depends only on the contact's address, so it is the same on every
            // row.
            var rows = contact.MailingListMembers
                .Where(m => m.MailingList != null)
                .OrderBy(m => m.MailingList.Name)
                .Select(m => new MailingListRow
                {
                    Name = m.MailingList.Name,
                    Suppressed = SuppressionLookupService.IsEmailSuppressed(contact.EmailAddress, _suppressedEmails) ? "Yes" : "",
                    Unsub = m.Unsubscribe,
                    Disabled = m.Disabled,
                    LastMailed = lastMailedByList.ContainsKey(m.MailingListID) && lastMailedByList[m.MailingListID].HasValue
                                        ? lastMailedByList[m.MailingListID].Value.ToString("MM/dd/yyyy")
                                        : "Never",
                    Created = m.Created
                })
                .ToList();

            // Replacing the BindingSource data source refreshes the grid without recreating the
            // columns.
            _mlBindingSource.DataSource = rows;
            grdMailingLists.DataSource = _mlBindingSource;
        }

        /// <summary>
        /// True when a list is pending and either the contact is new or the loaded contact was not
        /// already in that list. _currentMailingListIDs changes only on load, so the answer stays
        /// the same after a save within the same instance.
        /// </summary>
        private bool HasPendingMailingListAttachment()
        {
            return _pendingMailingListID.HasValue && (_contactID <= 0 || !_currentMailingListIDs.Contains(_pendingMailingListID.Value));
        }

        /// <summary>
        /// Chooses the bottom label text. In edit mode with a known creation date it shows the date
        /// and send count plus an optional attachment line. Otherwise it shows the attachment
        /// notice alone, or failing that a prompt to enter an email. The list name is HTML-encoded
        /// because the label renders markup.
        /// </summary>
        private void UpdateCreatedSummary()
        {
            string attachmentSummary = string.Empty;
            if (HasPendingMailingListAttachment())
            {
                string safeListName = System.Net.WebUtility.HtmlEncode(string.IsNullOrWhiteSpace(_pendingMailingListName)
                    ? "the selected mailing list"
                    : _pendingMailingListName);
                // The edit-mode fragment starts with a line break so it sits under the date line
                // inside the outer html wrapper. The create-mode version is a complete html block
                // because it stands alone.
                attachmentSummary = _contactID > 0
                    ? "<br /><span style=\"color:#aaaaaa;font-size:9pt\">Saving will also add this contact to mailing list: " + safeListName + "</span>"
                    : "<html><b><span style=\"font-size:11pt\">Saving will create this contact and add it to mailing list: " + safeListName + "</span></b></html>";
            }

            if (_contactID > 0 && _contactCreatedDate.HasValue)
            {
                // {0:MMM d, yyyy} renders an abbreviated month, unpadded day and four-digit year;
                // {2} is the attachment fragment or empty.
                lblCreated.Text = string.Format("<html><b><span style=\"font-size:11pt\">Created Date:&nbsp;&nbsp;{0:MMM d, yyyy},&nbsp;&nbsp;&nbsp;Total&nbsp;Emails&nbsp;Sent: {1}</span></b>{2}</html>", _contactCreatedDate.Value, _totalEmailsSent, attachmentSummary);
            }
            else if (!string.IsNullOrEmpty(attachmentSummary))
            {
                lblCreated.Text = attachmentSummary;
            }
            else
            {
                lblCreated.Text = "<html><b><span style=\"font-size:11pt\">Enter a valid email address to create this contact.</span></b></html>";
            }
        }

        /// <summary>
        /// Colours the Suppressed cell text when its value is Yes and clears the local colour
        /// otherwise. The reset is needed because the grid reuses cell elements while scrolling,
        /// and a colour left on a reused element would carry over to other rows.
        /// </summary>
        private void GrdMailingLists_CellFormatting(object sender, CellFormattingEventArgs e)
        {
            if (e.CellElement.ColumnInfo.Name == "suppressed" && string.Equals(Convert.ToString(e.CellElement.Value), "Yes", StringComparison.OrdinalIgnoreCase))
            {
                e.CellElement.ForeColor = Color.FromArgb(214, 118, 34);
            }
            else if (e.CellElement.ColumnInfo.Name == "suppressed")
            {
                e.CellElement.ResetValue(VisualElement.ForeColorProperty, ValueResetFlags.Local);
            }
        }

        /// <summary>
        /// Runs on load and on every change to the email text, so the warning follows the address
        /// as typed rather than the stored one.
        /// </summary>
        private void UpdateSuppressionNotice()
        {
            bool isSuppressed = SuppressionLookupService.IsEmailSuppressed(txtEmail.Text, _suppressedEmails);
            lblSuppressedNotice.Visible = isSuppressed;

            if (isSuppressed)
            {
                lblSuppressedNotice.Text = "This contact is suppressed because the current email address has hard-bounce history. Update the email address to restore send eligibility.";
            }
            else
            {
                lblSuppressedNotice.Text = string.Empty;
            }
        }

        /// <summary>
        /// In create mode Save needs only a valid trimmed email. In edit mode some field must
        /// differ from its loaded value, or a list attachment must be pending, and the email must
        /// still be valid. The comparisons use untrimmed text, so adding a trailing space counts as
        /// a change even though saving trims it.
        /// </summary>
        private void CheckForChanges()
        {
            if (_formIsLoading) return;

            bool hasChanges = false;
            bool validEmail = !string.IsNullOrWhiteSpace(txtEmail.Text) && EmailProperties.IsValidEmail(txtEmail.Text.Trim());

            if (_contactID <= 0)
            {
                // New Contact: Enable if email is valid
                btnSave.Enabled = validEmail;
            }
            else
            {
                // Existing Contact: Check all fields
                hasChanges = (txtEmail.Text != _origEmail) ||
                             (txtDisplayName.Text != _origDisplayName) ||
                             (txtFirstName.Text != _origFirstName) ||
                             (txtLastName.Text != _origLastName) ||
                             (txtCompany.Text != _origCompany) ||
                             (txtAddress.Text != _origAddress) ||
                             (txtCity.Text != _origCity) ||
                             (txtState.Text != _origState) ||
                             (txtPostal.Text != _origPostal) ||
                             (txtCountry.Text != _origCountry) ||
                             (txtWebsite.Text != _origWebsite) ||
                             (txtPhone.Text != _origPhone) ||
                             (txtMobile.Text != _origMobile) ||
                             (txtComments.Text != _origComments);

                btnSave.Enabled = (hasChanges || HasPendingMailingListAttachment()) && validEmail;
            }
        }

        /// <summary>
        /// On failure, validation shows its own message and focuses the email box; SaveData runs
        /// only when validation passes.
        /// </summary>
        private void BtnSave_Click(object sender, EventArgs e)
        {
            if (ValidateInput())
            {
                SaveData();
            }
        }

        /// <summary>
        /// Repeats the email checks from CheckForChanges as a final guard, checking the format on
        /// the trimmed value.
        /// </summary>
        private bool ValidateInput()
        {
            if (string.IsNullOrWhiteSpace(txtEmail.Text))
            {
                MessageBoxHelper.Show("Email address is required.", "Validation Error", MessageBoxButtons.OK, RadMessageIcon.Exclamation);
                txtEmail.Focus();
                return false;
            }

            string email = txtEmail.Text.Trim();
            if (!EmailProperties.IsValidEmail(email))
            {
                MessageBoxHelper.Show("Invalid email address format.", "Validation Error", MessageBoxButtons.OK, RadMessageIcon.Exclamation);
                txtEmail.Focus();
                return false;
            }

            return true;
        }

        /// <summary>
        /// Writes through a fresh context. Edit mode re-reads the record with its memberships,
        /// refuses an address held by another ID, copies the trimmed fields, attaches the pending
        /// list and saves. Create mode refuses any existing address, builds the record with an
        /// optional membership and saves. On success it sets the output properties and the OK
        /// result and closes. On a duplicate address or a missing record it returns with the dialog
        /// still open. Exceptions are logged and shown.
        /// </summary>
        private void SaveData()
        {
            try
            {
                using (var db = new ZenvaNoMailerEntities())
                {

                    string newEmail = txtEmail.Text.Trim();
                    SavedContact = null;
                    SavedMailingListMemberID = null;

                    if (_contactID > 0)
                    {
                        // Edit Mode
                        var contact = db.MailingListAddresses.Include("MailingListMembers").FirstOrDefault(c => c.ID == _contactID);

                        if (contact != null)
                        {
                            // Check if email changed to name a new unique address (must not collide with another ID)
                            if (!contact.EmailAddress.Equals(newEmail, StringComparison.OrdinalIgnoreCase))
                            {
                                // Check duplicate
                                var exists = db.MailingListAddresses.Any(a => a.EmailAddress == newEmail && a.ID != _contactID);
                                if (exists)
                                {
                                    MessageBoxHelper.Show("This email address is already in use by another contact.", "Duplicate Email", MessageBoxButtons.OK, RadMessageIcon.Exclamation);
                                    return;
                                }
                            }

                            contact.EmailAddress = newEmail;
                            contact.EmailDisplayName = txtDisplayName.Text.Trim();
                            contact.First = txtFirstName.Text.Trim();
                            contact.Last = txtLastName.Text.Trim();
                            contact.Company = txtCompany.Text.Trim();
                            contact.Address = txtAddress.Text.Trim();
                            contact.City = txtCity.Text.Trim();
                            contact.State = txtState.Text.Trim();
                            contact.Postal = txtPostal.Text.Trim();
                            contact.Country = txtCountry.Text.Trim();
                            contact.WebSite = txtWebsite.Text.Trim();
                            contact.Phone = txtPhone.Text.Trim();
                            contact.Mobile = txtMobile.Text.Trim();
                            contact.Comments = txtComments.Text.Trim();

                            // The attachment is queued before SaveChanges so the field updates and
                            // the new membership commit together.
                            AttachPendingMailingList(db, contact);
                            db.SaveChanges();
                            // After saving, the membership ID is read back from the database,
                            // replacing the value AttachPendingMailingList set before the save.
                            if (HasPendingMailingListAttachment())
                            {
                                SavedMailingListMemberID = db.MailingListMembers
                                    .Where(m => m.MailingListID == _pendingMailingListID.Value && m.MailingListAddressID == contact.ID)
                                    .Select(m => (int?)m.ID)
                                    .FirstOrDefault();
                            }
                            SavedContact = contact;
                        }
                        else
                        {
                            MessageBoxHelper.Show("Contact record no longer exists.", "Error", MessageBoxButtons.OK, RadMessageIcon.Error);
                            return;
                        }
                    }
                    else
                    {
                        // New Mode
                        // Check duplicate
                        if (db.MailingListAddresses.Any(a => a.EmailAddress == newEmail))
                        {
                            MessageBoxHelper.Show("This email address is already in use by another contact.", "Duplicate Email", MessageBoxButtons.OK, RadMessageIcon.Exclamation);
                            return;
                        }

                        var newContact = new MailingListAddress
                        {
                            EmailAddress = newEmail,
                            EmailDisplayName = txtDisplayName.Text.Trim(),
                            First = txtFirstName.Text.Trim(),
                            Last = txtLastName.Text.Trim(),
                            Company = txtCompany.Text.Trim(),
                            Address = txtAddress.Text.Trim(),
                            City = txtCity.Text.Trim(),
                            State = txtState.Text.Trim(),
                            Postal = txtPostal.Text.Trim(),
                            Country = txtCountry.Text.Trim(),
                            WebSite = txtWebsite.Text.Trim(),
                            Phone = txtPhone.Text.Trim(),
                            Mobile = txtMobile.Text.Trim(),
                            Comments = txtComments.Text.Trim(),
                            Created = DateTime.Now
                        };

                        // Adding the membership through the navigation collection lets the same
                        // SaveChanges insert it with the new record's key.
                        if (HasPendingMailingListAttachment())
                        {
                            newContact.MailingListMembers.Add(new MailingListMember
                            {
                                MailingListID = _pendingMailingListID.Value,
                                Disabled = false,
                                Unsubscribe = false,
                                Created = DateTime.Now
                            });
                        }

                        db.MailingListAddresses.Add(newContact);
                        db.SaveChanges();
                        // With a pending list this picks that list's membership. Without one the
                        // predicate matches any membership, but a new contact has none in that
                        // case, so the result is null.
                        SavedMailingListMemberID = newContact.MailingListMembers
                            .Where(m => _pendingMailingListID == null || m.MailingListID == _pendingMailingListID.Value)
                            .Select(m => (int?)m.ID)
                            .FirstOrDefault();
                        SavedContact = newContact;
                    }

                    // Setting DialogResult to OK before Close is what tells the caller the save
                    // succeeded.
                    this.DialogResult = DialogResult.OK;
                    this.Close();
                }
            }
            catch (Exception ex)
            {
                Logging.ErrLogger(ex, "Saving Contact");
                MessageBoxHelper.Show("Error saving contact data.", "Error", MessageBoxButtons.OK, RadMessageIcon.Error);
            }
        }

        /// <summary>
        /// Ensures the contact has a membership for the pending list. It reuses one in the loaded
        /// collection, then one found in the database, and otherwise adds a new row with Disabled
        /// and Unsubscribe false. For a newly added row the ID recorded here is the unsaved
        /// default.
        /// </summary>
        private void AttachPendingMailingList(ZenvaNoMailerEntities db, MailingListAddress contact)
        {
            if (!HasPendingMailingListAttachment())
            {
                return;
            }

            // The loaded collection is checked first because SaveData re-read the record, which
            // may already include the list even though it was absent when the form loaded.
            var existingMember = contact.MailingListMembers.FirstOrDefault(m => m.MailingListID == _pendingMailingListID.Value);
            if (existingMember != null)
            {
                SavedMailingListMemberID = existingMember.ID;
                return;
            }

            // Second check, against the database, for a row not present in the loaded collection.
            var dbExistingMember = db.MailingListMembers.FirstOrDefault(m => m.MailingListID == _pendingMailingListID.Value && m.MailingListAddressID == contact.ID);
            if (dbExistingMember == null)
            {
                dbExistingMember = new MailingListMember
                {
                    MailingListID = _pendingMailingListID.Value,
                    Disabled = false,
                    Unsubscribe = false,
                    Created = DateTime.Now
                };
                contact.MailingListMembers.Add(dbExistingMember);
            }

            SavedMailingListMemberID = dbExistingMember.ID;
        }

        /// <summary>
        /// Closing without setting a result leaves the caller with a non-OK outcome; the button
        /// itself carries DialogResult.Cancel.
        /// </summary>
        private void BtnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates every control and sets positions, sizes and tab order inside
        /// BeginInit/SuspendLayout, then resumes layout. The mailing-list grid gets no columns
        /// here; PopulateMailingLists adds them. Save starts disabled until CheckForChanges enables
        /// it.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmContactEditor));
            this.panelTop = new RadPanel();
            this.lblHeader = new RadLabel();
            this.headerIcon = new PictureBox();
            this.lblSectionGeneral = new RadLabel();
            this.lblSectionAddress = new RadLabel();
            this.lblSectionPhone = new RadLabel();
            this.lblSectionLists = new RadLabel();
            this.lineGeneral = new Panel();
            this.lineAddress = new Panel();
            this.linePhone = new Panel();
            this.lineLists = new Panel();
            this.verticalDivider = new Panel();
            this.lblEmail = new RadLabel();
            this.txtEmail = new RadTextBox();
            this.lblDisplayName = new RadLabel();
            this.txtDisplayName = new RadTextBox();
            this.lblFirstName = new RadLabel();
            this.txtFirstName = new RadTextBox();
            this.lblLastName = new RadLabel();
            this.txtLastName = new RadTextBox();
            this.lblCompany = new RadLabel();
            this.txtCompany = new RadTextBox();
            this.lblAddress = new RadLabel();
            this.txtAddress = new RadTextBox();
            this.lblCity = new RadLabel();
            this.txtCity = new RadTextBox();
            this.lblState = new RadLabel();
            this.txtState = new RadTextBox();
            this.lblPostal = new RadLabel();
            this.txtPostal = new RadTextBox();
            this.lblCountry = new RadLabel();
            this.txtCountry = new RadTextBox();
            this.lblWebsite = new RadLabel();
            this.txtWebsite = new RadTextBox();
            this.lblPhone = new RadLabel();
            this.txtPhone = new RadTextBox();
            this.lblMobile = new RadLabel();
            this.txtMobile = new RadTextBox();
            this.lblComments = new RadLabel();
            this.txtComments = new RadTextBox();
            this.lblCreated = new RadLabel();
            this.lblSuppressedNotice = new RadLabel();
            this.grdMailingLists = new RadGridView();
            this.btnSave = new RadButton();
            this.btnCancel = new RadButton();
            this.panelBottom = new Panel();
            ((ISupportInitialize)(this.panelTop)).BeginInit();
            this.panelTop.SuspendLayout();
            ((ISupportInitialize)(this.lblHeader)).BeginInit();
            ((ISupportInitialize)(this.headerIcon)).BeginInit();
            ((ISupportInitialize)(this.lblSectionGeneral)).BeginInit();
            ((ISupportInitialize)(this.lblSectionAddress)).BeginInit();
            ((ISupportInitialize)(this.lblSectionPhone)).BeginInit();
            ((ISupportInitialize)(this.lblSectionLists)).BeginInit();
            ((ISupportInitialize)(this.lblEmail)).BeginInit();
            ((ISupportInitialize)(this.txtEmail)).BeginInit();
            ((ISupportInitialize)(this.lblDisplayName)).BeginInit();
            ((ISupportInitialize)(this.txtDisplayName)).BeginInit();
            ((ISupportInitialize)(this.lblFirstName)).BeginInit();
            ((ISupportInitialize)(this.txtFirstName)).BeginInit();
            ((ISupportInitialize)(this.lblLastName)).BeginInit();
            ((ISupportInitialize)(this.txtLastName)).BeginInit();
            ((ISupportInitialize)(this.lblCompany)).BeginInit();
            ((ISupportInitialize)(this.txtCompany)).BeginInit();
            ((ISupportInitialize)(this.lblAddress)).BeginInit();
            ((ISupportInitialize)(this.txtAddress)).BeginInit();
            ((ISupportInitialize)(this.lblCity)).BeginInit();
            ((ISupportInitialize)(this.txtCity)).BeginInit();
            ((ISupportInitialize)(this.lblState)).BeginInit();
            ((ISupportInitialize)(this.txtState)).BeginInit();
            ((ISupportInitialize)(this.lblPostal)).BeginInit();
            ((ISupportInitialize)(this.txtPostal)).BeginInit();
            ((ISupportInitialize)(this.lblCountry)).BeginInit();
            ((ISupportInitialize)(this.txtCountry)).BeginInit();
            ((ISupportInitialize)(this.lblWebsite)).BeginInit();
            ((ISupportInitialize)(this.txtWebsite)).BeginInit();
            ((ISupportInitialize)(this.lblPhone)).BeginInit();
            ((ISupportInitialize)(this.txtPhone)).BeginInit();
            ((ISupportInitialize)(this.lblMobile)).BeginInit();
            ((ISupportInitialize)(this.txtMobile)).BeginInit();
            ((ISupportInitialize)(this.lblComments)).BeginInit();
            ((ISupportInitialize)(this.txtComments)).BeginInit();
            ((ISupportInitialize)(this.lblCreated)).BeginInit();
            ((ISupportInitialize)(this.lblSuppressedNotice)).BeginInit();
            ((ISupportInitialize)(this.grdMailingLists)).BeginInit();
            ((ISupportInitialize)(this.grdMailingLists.MasterTemplate)).BeginInit();
            ((ISupportInitialize)(this.btnSave)).BeginInit();
            ((ISupportInitialize)(this.btnCancel)).BeginInit();
            this.panelBottom.SuspendLayout();
            ((ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // panelTop
            // 
            this.panelTop.Controls.Add(this.lblHeader);
            this.panelTop.Controls.Add(this.headerIcon);
            this.panelTop.Dock = DockStyle.Top;
            this.panelTop.Location = new Point(0, 0);
            this.panelTop.Name = "panelTop";
            this.panelTop.Padding = new Padding(30, 0, 0, 0);
            this.panelTop.RootElement.Padding = new Padding(30, 0, 0, 0);
            this.panelTop.Size = new Size(1646, 100);
            this.panelTop.TabIndex = 0;
            // 
            // lblHeader
            // 
            this.lblHeader.AutoSize = false;
            this.lblHeader.Location = new Point(30, 10);
            this.lblHeader.Name = "lblHeader";
            this.lblHeader.Size = new Size(1370, 80);
            this.lblHeader.TabIndex = 2;
            this.lblHeader.Text = "<html><b><span style=\"font-size:18pt\">Contact Editor</span></b><br /><span style=\"color:#aaaaaa;font-size:9pt\">Contact Editor</span></html>";
            // 
            // headerIcon
            // 
            this.headerIcon.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.headerIcon.BackColor = Color.Transparent;
            this.headerIcon.Image = ((Image)(resources.GetObject("headerIcon.Image")));
            this.headerIcon.Location = new Point(1513, 11);
            this.headerIcon.Margin = new Padding(0);
            this.headerIcon.Name = "headerIcon";
            this.headerIcon.Size = new Size(112, 75);
            this.headerIcon.SizeMode = PictureBoxSizeMode.Zoom;
            this.headerIcon.TabIndex = 1;
            this.headerIcon.TabStop = false;
            // 
            // lblSectionGeneral
            // 
            this.lblSectionGeneral.AutoSize = false;
            this.lblSectionGeneral.Location = new Point(50, 135);
            this.lblSectionGeneral.Name = "lblSectionGeneral";
            this.lblSectionGeneral.Size = new Size(215, 32);
            this.lblSectionGeneral.TabIndex = 2;
            this.lblSectionGeneral.Text = "<html><b><span style=\"font-size:11pt\">General Information</span></b></html>";
            // 
            // lblSectionAddress
            // 
            this.lblSectionAddress.AutoSize = false;
            this.lblSectionAddress.Location = new Point(50, 503);
            this.lblSectionAddress.Name = "lblSectionAddress";
            this.lblSectionAddress.Size = new Size(120, 32);
            this.lblSectionAddress.TabIndex = 4;
            this.lblSectionAddress.Text = "<html><b><span style=\"font-size:11pt\">Address</span></b></html>";
            // 
            // lblSectionPhone
            // 
            this.lblSectionPhone.AutoSize = false;
            this.lblSectionPhone.Location = new Point(50, 734);
            this.lblSectionPhone.Name = "lblSectionPhone";
            this.lblSectionPhone.Size = new Size(175, 32);
            this.lblSectionPhone.TabIndex = 6;
            this.lblSectionPhone.Text = "<html><b><span style=\"font-size:11pt\">Phone Numbers</span></b></html>";
            // 
            // lblSectionLists
            // 
            this.lblSectionLists.AutoSize = false;
            this.lblSectionLists.Location = new Point(955, 135);
            this.lblSectionLists.Name = "lblSectionLists";
            this.lblSectionLists.Size = new Size(148, 32);
            this.lblSectionLists.TabIndex = 10;
            this.lblSectionLists.Text = "<html><b><span style=\"font-size:11pt\">Mailing Lists</span></b></html>";
            // 
            // lineGeneral
            // 
            this.lineGeneral.BackColor = Color.FromArgb(64, 64, 64);
            this.lineGeneral.Location = new Point(285, 156);
            this.lineGeneral.Name = "lineGeneral";
            this.lineGeneral.Size = new Size(600, 1);
            this.lineGeneral.TabIndex = 3;
            // 
            // lineAddress
            // 
            this.lineAddress.BackColor = Color.FromArgb(64, 64, 64);
            this.lineAddress.Location = new Point(165, 522);
            this.lineAddress.Name = "lineAddress";
            this.lineAddress.Size = new Size(720, 1);
            this.lineAddress.TabIndex = 5;
            // 
            // linePhone
            // 
            this.linePhone.BackColor = Color.FromArgb(64, 64, 64);
            this.linePhone.Location = new Point(249, 753);
            this.linePhone.Name = "linePhone";
            this.linePhone.Size = new Size(636, 1);
            this.linePhone.TabIndex = 7;
            // 
            // lineLists
            // 
            this.lineLists.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.lineLists.BackColor = Color.FromArgb(64, 64, 64);
            this.lineLists.Location = new Point(1107, 152);
            this.lineLists.Name = "lineLists";
            this.lineLists.Size = new Size(500, 1);
            this.lineLists.TabIndex = 11;
            // 
            // verticalDivider
            // 
            this.verticalDivider.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            this.verticalDivider.BackColor = Color.FromArgb(48, 48, 48);
            this.verticalDivider.Location = new Point(918, 121);
            this.verticalDivider.Name = "verticalDivider";
            this.verticalDivider.Size = new Size(2, 939);
            this.verticalDivider.TabIndex = 12;
            // 
            // lblEmail
            // 
            this.lblEmail.Font = new Font("Segoe UI", 9F);
            this.lblEmail.Location = new Point(50, 185);
            this.lblEmail.Name = "lblEmail";
            this.lblEmail.Size = new Size(123, 28);
            this.lblEmail.TabIndex = 10;
            this.lblEmail.Text = "Email Address";
            // 
            // txtEmail
            // 
            this.txtEmail.AutoSize = false;
            this.txtEmail.Location = new Point(50, 215);
            this.txtEmail.Name = "txtEmail";
            this.txtEmail.Size = new Size(405, 40);
            this.txtEmail.TabIndex = 11;
            // 
            // lblDisplayName
            // 
            this.lblDisplayName.Font = new Font("Segoe UI", 9F);
            this.lblDisplayName.Location = new Point(470, 181);
            this.lblDisplayName.Name = "lblDisplayName";
            this.lblDisplayName.Size = new Size(171, 28);
            this.lblDisplayName.TabIndex = 12;
            this.lblDisplayName.Text = "Email Display Name";
            // 
            // txtDisplayName
            // 
            this.txtDisplayName.AutoSize = false;
            this.txtDisplayName.Location = new Point(470, 215);
            this.txtDisplayName.Name = "txtDisplayName";
            this.txtDisplayName.Size = new Size(415, 40);
            this.txtDisplayName.TabIndex = 13;
            // 
            // lblFirstName
            // 
            this.lblFirstName.Font = new Font("Segoe UI", 9F);
            this.lblFirstName.Location = new Point(50, 260);
            this.lblFirstName.Name = "lblFirstName";
            this.lblFirstName.Size = new Size(97, 28);
            this.lblFirstName.TabIndex = 20;
            this.lblFirstName.Text = "First Name";
            // 
            // txtFirstName
            // 
            this.txtFirstName.AutoSize = false;
            this.txtFirstName.Location = new Point(50, 290);
            this.txtFirstName.Name = "txtFirstName";
            this.txtFirstName.Size = new Size(405, 40);
            this.txtFirstName.TabIndex = 21;
            // 
            // lblLastName
            // 
            this.lblLastName.Font = new Font("Segoe UI", 9F);
            this.lblLastName.Location = new Point(470, 260);
            this.lblLastName.Name = "lblLastName";
            this.lblLastName.Size = new Size(95, 28);
            this.lblLastName.TabIndex = 22;
            this.lblLastName.Text = "Last Name";
            // 
            // txtLastName
            // 
            this.txtLastName.AutoSize = false;
            this.txtLastName.Location = new Point(470, 290);
            this.txtLastName.Name = "txtLastName";
            this.txtLastName.Size = new Size(415, 40);
            this.txtLastName.TabIndex = 23;
            // 
            // lblCompany
            // 
            this.lblCompany.Font = new Font("Segoe UI", 9F);
            this.lblCompany.Location = new Point(50, 335);
            this.lblCompany.Name = "lblCompany";
            this.lblCompany.Size = new Size(87, 28);
            this.lblCompany.TabIndex = 30;
            this.lblCompany.Text = "Company";
            // 
            // txtCompany
            // 
            this.txtCompany.AutoSize = false;
            this.txtCompany.Location = new Point(50, 365);
            this.txtCompany.Name = "txtCompany";
            this.txtCompany.Size = new Size(835, 40);
            this.txtCompany.TabIndex = 31;
            // 
            // lblAddress
            // 
            this.lblAddress.Font = new Font("Segoe UI", 9F);
            this.lblAddress.Location = new Point(50, 410);
            this.lblAddress.Name = "lblAddress";
            this.lblAddress.Size = new Size(57, 28);
            this.lblAddress.TabIndex = 40;
            this.lblAddress.Text = "Street";
            // 
            // txtAddress
            // 
            this.txtAddress.AutoSize = false;
            this.txtAddress.Location = new Point(50, 440);
            this.txtAddress.Name = "txtAddress";
            this.txtAddress.Size = new Size(835, 40);
            this.txtAddress.TabIndex = 41;
            // 
            // lblCity
            // 
            this.lblCity.Font = new Font("Segoe UI", 9F);
            this.lblCity.Location = new Point(50, 553);
            this.lblCity.Name = "lblCity";
            this.lblCity.Size = new Size(40, 28);
            this.lblCity.TabIndex = 50;
            this.lblCity.Text = "City";
            // 
            // txtCity
            // 
            this.txtCity.AutoSize = false;
            this.txtCity.Location = new Point(50, 583);
            this.txtCity.Name = "txtCity";
            this.txtCity.Size = new Size(405, 40);
            this.txtCity.TabIndex = 51;
            // 
            // lblState
            // 
            this.lblState.Font = new Font("Segoe UI", 9F);
            this.lblState.Location = new Point(470, 553);
            this.lblState.Name = "lblState";
            this.lblState.Size = new Size(137, 28);
            this.lblState.TabIndex = 52;
            this.lblState.Text = "State / Province";
            // 
            // txtState
            // 
            this.txtState.AutoSize = false;
            this.txtState.Location = new Point(470, 583);
            this.txtState.Name = "txtState";
            this.txtState.Size = new Size(240, 40);
            this.txtState.TabIndex = 53;
            // 
            // lblPostal
            // 
            this.lblPostal.Font = new Font("Segoe UI", 9F);
            this.lblPostal.Location = new Point(725, 553);
            this.lblPostal.Name = "lblPostal";
            this.lblPostal.Size = new Size(106, 28);
            this.lblPostal.TabIndex = 54;
            this.lblPostal.Text = "Postal Code";
            // 
            // txtPostal
            // 
            this.txtPostal.AutoSize = false;
            this.txtPostal.Location = new Point(725, 583);
            this.txtPostal.Name = "txtPostal";
            this.txtPostal.Size = new Size(160, 40);
            this.txtPostal.TabIndex = 55;
            // 
            // lblCountry
            // 
            this.lblCountry.Font = new Font("Segoe UI", 9F);
            this.lblCountry.Location = new Point(50, 628);
            this.lblCountry.Name = "lblCountry";
            this.lblCountry.Size = new Size(74, 28);
            this.lblCountry.TabIndex = 60;
            this.lblCountry.Text = "Country";
            // 
            // txtCountry
            // 
            this.txtCountry.AutoSize = false;
            this.txtCountry.Location = new Point(50, 658);
            this.txtCountry.Name = "txtCountry";
            this.txtCountry.Size = new Size(405, 40);
            this.txtCountry.TabIndex = 61;
            // 
            // lblWebsite
            // 
            this.lblWebsite.Font = new Font("Segoe UI", 9F);
            this.lblWebsite.Location = new Point(470, 628);
            this.lblWebsite.Name = "lblWebsite";
            this.lblWebsite.Size = new Size(75, 28);
            this.lblWebsite.TabIndex = 70;
            this.lblWebsite.Text = "Website";
            // 
            // txtWebsite
            // 
            this.txtWebsite.AutoSize = false;
            this.txtWebsite.Location = new Point(470, 658);
            this.txtWebsite.Name = "txtWebsite";
            this.txtWebsite.Size = new Size(415, 40);
            this.txtWebsite.TabIndex = 71;
            // 
            // lblPhone
            // 
            this.lblPhone.Font = new Font("Segoe UI", 9F);
            this.lblPhone.Location = new Point(50, 784);
            this.lblPhone.Name = "lblPhone";
            this.lblPhone.Size = new Size(60, 28);
            this.lblPhone.TabIndex = 80;
            this.lblPhone.Text = "Phone";
            // 
            // txtPhone
            // 
            this.txtPhone.AutoSize = false;
            this.txtPhone.Location = new Point(50, 814);
            this.txtPhone.Name = "txtPhone";
            this.txtPhone.Size = new Size(405, 40);
            this.txtPhone.TabIndex = 81;
            // 
            // lblMobile
            // 
            this.lblMobile.Font = new Font("Segoe UI", 9F);
            this.lblMobile.Location = new Point(470, 784);
            this.lblMobile.Name = "lblMobile";
            this.lblMobile.Size = new Size(66, 28);
            this.lblMobile.TabIndex = 82;
            this.lblMobile.Text = "Mobile";
            // 
            // txtMobile
            // 
            this.txtMobile.AutoSize = false;
            this.txtMobile.Location = new Point(470, 814);
            this.txtMobile.Name = "txtMobile";
            this.txtMobile.Size = new Size(415, 40);
            this.txtMobile.TabIndex = 83;
            // 
            // lblComments
            // 
            this.lblComments.Font = new Font("Segoe UI", 9F);
            this.lblComments.Location = new Point(53, 868);
            this.lblComments.Name = "lblComments";
            this.lblComments.Size = new Size(57, 28);
            this.lblComments.TabIndex = 90;
            this.lblComments.Text = "Notes";
            // 
            // txtComments
            // 
            this.txtComments.AutoSize = false;
            this.txtComments.Location = new Point(50, 898);
            this.txtComments.Multiline = true;
            this.txtComments.Name = "txtComments";
            this.txtComments.ScrollBars = ScrollBars.Vertical;
            this.txtComments.Size = new Size(835, 163);
            this.txtComments.TabIndex = 91;
            // 
            // lblCreated
            // 
            this.lblCreated.AutoSize = false;
            this.lblCreated.Location = new Point(30, 41);
            this.lblCreated.Name = "lblCreated";
            this.lblCreated.Size = new Size(1306, 32);
            this.lblCreated.TabIndex = 100;
            this.lblCreated.Text = "Created Date";
            // 
            // lblSuppressedNotice
            // 
            this.lblSuppressedNotice.AutoSize = false;
            this.lblSuppressedNotice.Location = new Point(30, 8);
            this.lblSuppressedNotice.Name = "lblSuppressedNotice";
            this.lblSuppressedNotice.Size = new Size(1306, 24);
            this.lblSuppressedNotice.TabIndex = 101;
            this.lblSuppressedNotice.Text = "Suppressed";
            this.lblSuppressedNotice.Visible = false;
            // 
            // grdMailingLists
            // 
            this.grdMailingLists.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.grdMailingLists.Location = new Point(955, 183);
            this.grdMailingLists.Name = "grdMailingLists";
            this.grdMailingLists.Size = new Size(653, 875);
            this.grdMailingLists.TabIndex = 201;
            // 
            // btnSave
            // 
            this.btnSave.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnSave.Enabled = false;
            this.btnSave.Location = new Point(1367, 32);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new Size(120, 37);
            this.btnSave.TabIndex = 300;
            this.btnSave.Text = "Save";
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(1502, 32);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(120, 37);
            this.btnCancel.TabIndex = 301;
            this.btnCancel.Text = "Cancel";
            // 
            // panelBottom
            // 
            this.panelBottom.Controls.Add(this.btnSave);
            this.panelBottom.Controls.Add(this.btnCancel);
            this.panelBottom.Controls.Add(this.lblSuppressedNotice);
            this.panelBottom.Controls.Add(this.lblCreated);
            this.panelBottom.Dock = DockStyle.Bottom;
            this.panelBottom.Location = new Point(0, 1080);
            this.panelBottom.Name = "panelBottom";
            this.panelBottom.Size = new Size(1646, 93);
            this.panelBottom.TabIndex = 302;
            // 
            // frmContactEditor
            // 
            this.AutoScaleDimensions = new SizeF(9F, 20F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(1646, 1173);
            this.Controls.Add(this.panelBottom);
            this.Controls.Add(this.panelTop);
            this.Controls.Add(this.lblSectionGeneral);
            this.Controls.Add(this.lineGeneral);
            this.Controls.Add(this.lblSectionAddress);
            this.Controls.Add(this.lineAddress);
            this.Controls.Add(this.lblSectionPhone);
            this.Controls.Add(this.linePhone);
            this.Controls.Add(this.lblSectionLists);
            this.Controls.Add(this.lineLists);
            this.Controls.Add(this.verticalDivider);
            this.Controls.Add(this.txtEmail);
            this.Controls.Add(this.txtDisplayName);
            this.Controls.Add(this.txtFirstName);
            this.Controls.Add(this.txtLastName);
            this.Controls.Add(this.txtCompany);
            this.Controls.Add(this.txtAddress);
            this.Controls.Add(this.txtCity);
            this.Controls.Add(this.txtState);
            this.Controls.Add(this.txtPostal);
            this.Controls.Add(this.txtCountry);
            this.Controls.Add(this.txtWebsite);
            this.Controls.Add(this.txtPhone);
            this.Controls.Add(this.txtMobile);
            this.Controls.Add(this.txtComments);
            this.Controls.Add(this.grdMailingLists);
            this.Controls.Add(this.lblDisplayName);
            this.Controls.Add(this.lblEmail);
            this.Controls.Add(this.lblFirstName);
            this.Controls.Add(this.lblLastName);
            this.Controls.Add(this.lblCompany);
            this.Controls.Add(this.lblAddress);
            this.Controls.Add(this.lblCity);
            this.Controls.Add(this.lblState);
            this.Controls.Add(this.lblPostal);
            this.Controls.Add(this.lblCountry);
            this.Controls.Add(this.lblWebsite);
            this.Controls.Add(this.lblPhone);
            this.Controls.Add(this.lblMobile);
            this.Controls.Add(this.lblComments);
            this.Font = new Font("Segoe UI", 9F);
            this.FormBorderStyle = FormBorderStyle.Fixed3D;
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new Padding(4, 5, 4, 5);
            this.MaximizeBox = false;
            this.Name = "frmContactEditor";
            this.RootElement.ApplyShapeToControl = true;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Edit Contact";
            ((ISupportInitialize)(this.panelTop)).EndInit();
            this.panelTop.ResumeLayout(false);
            ((ISupportInitialize)(this.lblHeader)).EndInit();
            ((ISupportInitialize)(this.headerIcon)).EndInit();
            ((ISupportInitialize)(this.lblSectionGeneral)).EndInit();
            ((ISupportInitialize)(this.lblSectionAddress)).EndInit();
            ((ISupportInitialize)(this.lblSectionPhone)).EndInit();
            ((ISupportInitialize)(this.lblSectionLists)).EndInit();
            ((ISupportInitialize)(this.lblEmail)).EndInit();
            ((ISupportInitialize)(this.txtEmail)).EndInit();
            ((ISupportInitialize)(this.lblDisplayName)).EndInit();
            ((ISupportInitialize)(this.txtDisplayName)).EndInit();
            ((ISupportInitialize)(this.lblFirstName)).EndInit();
            ((ISupportInitialize)(this.txtFirstName)).EndInit();
            ((ISupportInitialize)(this.lblLastName)).EndInit();
            ((ISupportInitialize)(this.txtLastName)).EndInit();
            ((ISupportInitialize)(this.lblCompany)).EndInit();
            ((ISupportInitialize)(this.txtCompany)).EndInit();
            ((ISupportInitialize)(this.lblAddress)).EndInit();
            ((ISupportInitialize)(this.txtAddress)).EndInit();
            ((ISupportInitialize)(this.lblCity)).EndInit();
            ((ISupportInitialize)(this.txtCity)).EndInit();
            ((ISupportInitialize)(this.lblState)).EndInit();
            ((ISupportInitialize)(this.txtState)).EndInit();
            ((ISupportInitialize)(this.lblPostal)).EndInit();
            ((ISupportInitialize)(this.txtPostal)).EndInit();
            ((ISupportInitialize)(this.lblCountry)).EndInit();
            ((ISupportInitialize)(this.txtCountry)).EndInit();
            ((ISupportInitialize)(this.lblWebsite)).EndInit();
            ((ISupportInitialize)(this.txtWebsite)).EndInit();
            ((ISupportInitialize)(this.lblPhone)).EndInit();
            ((ISupportInitialize)(this.txtPhone)).EndInit();
            ((ISupportInitialize)(this.lblMobile)).EndInit();
            ((ISupportInitialize)(this.txtMobile)).EndInit();
            ((ISupportInitialize)(this.lblComments)).EndInit();
            ((ISupportInitialize)(this.txtComments)).EndInit();
            ((ISupportInitialize)(this.lblCreated)).EndInit();
            ((ISupportInitialize)(this.lblSuppressedNotice)).EndInit();
            ((ISupportInitialize)(this.grdMailingLists.MasterTemplate)).EndInit();
            ((ISupportInitialize)(this.grdMailingLists)).EndInit();
            ((ISupportInitialize)(this.btnSave)).EndInit();
            ((ISupportInitialize)(this.btnCancel)).EndInit();
            this.panelBottom.ResumeLayout(false);
            ((ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Flattened view of one membership for grid binding; the property names must match the
        /// field names passed when the columns are generated.
        /// </summary>
        public class MailingListRow
        {
            public string Name { get; set; }
            /// <summary>
            /// Either Yes or empty; the cell formatter compares against Yes.
            /// </summary>
            public string Suppressed { get; set; }
            public bool Unsub { get; set; }
            public bool Disabled { get; set; }
            /// <summary>
            /// Preformatted month/day/year text, or Never when no send matched the list.
            /// </summary>
            public string LastMailed { get; set; }
            public DateTime Created { get; set; }
        }
    }
}
