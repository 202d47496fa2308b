/*
 * Edits one mail-sending account in a dialog. On load it fetches the account by MailAccountID from
 * the form's own entity context, or creates a new one. It then fills the drop-downs from enums,
 * copies stored values into controls and binds several text fields to the entity. Every input
 * change goes through IsValidToSave to CheckDirtyState, which copies control values into the
 * entity with BindControls and then enables OK only when IsFormValid passes and the entity reports
 * IsDirty; Test is enabled whenever the form is valid. OK and Test both persist through
 * SaveMailAccount, and on close a saved account is reloaded and pushed to the main accounts grid
 * before the context is disposed.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Threading.Tasks;
using Telerik.WinControls.UI;
using Telerik.WinControls;
using VirtualMailer.Classes;
using VirtualMailer.Helpers;

namespace VirtualMailer
{
    public partial class frmSendAccountEditor : Telerik.WinControls.UI.RadForm
    {

        #region "Global Declarations"
        /// <summary>
        /// Entity context owned by this form for its whole life. EditAccount is tracked by it.
        /// FormClosing disposes it and sets it to null, and that null is what marks the form as
        /// already closed.
        /// </summary>
        private ZenvaNoMailerEntities db = new ZenvaNoMailerEntities();
        /// <summary>
        /// Set by the caller before the form is shown. A value above zero loads that record; zero
        /// or less creates a new account.
        /// </summary>
        internal int MailAccountID;
        /// <summary>
        /// The entity every control reads from and writes to. It stays null if a positive
        /// MailAccountID matches no row.
        /// </summary>
        internal MailAccount EditAccount = null;
        /// <summary>
        /// Set in Load. On close it decides whether the main grid adds a new row or updates an
        /// existing one.
        /// </summary>
        private bool isNewAccount;
        /// <summary>
        /// Set after any successful save, including the one Test performs, so the grid is still
        /// refreshed on close if the user later cancels.
        /// </summary>
        private bool accountSaved;
        /// <summary>
        /// Set only after a successful OK save. It lets FormClosing skip the unsaved-changes prompt
        /// and refresh the grid.
        /// </summary>
        private bool OKButtonClicked = false;
        /// <summary>
        /// Set by the Cancel button so FormClosing skips the unsaved-changes prompt.
        /// </summary>
        private bool CancelButtonClicked = false;
        /// <summary>
        /// While true, CheckDirtyState and the authentication toggle handler return at once. Events
        /// raised while controls are being filled therefore neither write into EditAccount nor
        /// change button states.
        /// </summary>
        private bool formIsLoading = true;
        #endregion

        #region "Public Form Methods"
        /// <summary>
        /// Theme helpers run after InitializeComponent because they walk controls that must already
        /// exist. The two divider panels are plain WinForms panels, so they take the divider color
        /// directly.
        /// </summary>
        public frmSendAccountEditor()
        {
            InitializeComponent();
            VirtualMailer.Helpers.TelerikThemeHelper.ApplyStandardFontRecursive(this, false);
            VirtualMailer.Helpers.TelerikThemeHelper.ConfigureTopPanel(panelTop);
            panelSectionDivider.BackColor = VirtualMailer.Classes.AppTheme.PanelDividerColor;
            panelThrottleDivider.BackColor = VirtualMailer.Classes.AppTheme.PanelDividerColor;
        }
        #endregion

        #region "Form Events"
        /// <summary>
        /// The order here matters. Lists are filled before bindings refer to SelectedValue. Change
        /// handlers are wired only after values are set, and formIsLoading is cleared only near the
        /// end. Any exception, for example one from reading a null EditAccount, is logged, and the
        /// form stays open in whatever state was reached.
        /// </summary>
        private void frmMailAccountEditor_Load(object sender, EventArgs e)
        {
            try
            {
                if (MailAccountID > 0)
                {
                    // SingleOrDefault gives null when no row has this ID and throws if more than
                    // one does.
                    EditAccount = db.MailAccounts.Where(x => x.ID == MailAccountID).SingleOrDefault();
                }
                else
                {
                    // SaveMailAccount adds the account to the context only when its ID is below 1,
                    // so a new entity must start there.
                    EditAccount = new MailAccount(DateTime.Now);
                    isNewAccount = true;
                }

                if (EditAccount != null)
                {
                    PopulateForm();
                    SetupDataBindings();
                }

                Application.EnableVisualStyles();

                // wire up control state events
                this.txtAccountName.TextChanged += IsValidToSave;
                txtSMTPServer.TextChanged += IsValidToSave;
                txtSMTPPort.TextChanged += IsValidToSave;
                txtSMTPAuthUser.TextChanged += IsValidToSave;
                txtSMTPAuthDisplayName.TextChanged += IsValidToSave;
                txtSMTPAuthPassword.TextChanged += IsValidToSave;
                txtPickupDirectory.TextChanged += IsValidToSave;
                // The drop-down, spin and checkbox events have their own signatures, so lambdas
                // adapt them to IsValidToSave, which ignores both arguments.
                cboEncryptionType.SelectedIndexChanged += (s, args) => { IsValidToSave(s, args); };
                cboSMTPAccountType.SelectedIndexChanged += (s, args) => { IsValidToSave(s, args); };
                cboSessionDelayUnit.SelectedIndexChanged += (s, args) => { IsValidToSave(s, args); };
                spinSessionMessagePer.ValueChanged += (s, args) => { IsValidToSave(s, args); };
                spinSessionSecondsBetween.ValueChanged += (s, args) => { IsValidToSave(s, args); };
                // EventArgs.Empty is passed because IsValidToSave never reads the arguments.
                chkPreventSleepWhileSending.ToggleStateChanged += (s, args) => { IsValidToSave(s, EventArgs.Empty); };
                chkSerializeSharedSmtpIdentity.ToggleStateChanged += (s, args) => { IsValidToSave(s, EventArgs.Empty); };
                // Applies the field visibility for the loaded send method once. formIsLoading is
                // still true and the args are null, so the Direct Send warning box is not shown.
                cboSMTPAccountType_SelectedIndexChanged(cboSMTPAccountType, null);

                ConfigureDropDownFocus(cboSMTPAccountType);
                ConfigureDropDownFocus(cboEncryptionType);

                // Copies control values into EditAccount once while loading. Any change this copy
                // makes is then cleared by the IsDirty reset below.
                BindControls();

                this.ActiveControl = this.txtAccountName;

                // Allow user interaction now that the form is loaded
                formIsLoading = false;
                ConfigureActionButtonScreenTips();
                // Set initial dirty state (will be false since we just loaded from DB)
                EditAccount.IsDirty = false;
                // This is the first run with formIsLoading false, so it sets the starting enabled
                // state of OK and Test. OK stays disabled until an edit marks the entity dirty.
                CheckDirtyState();
            }
            catch (Exception ex)
            {
                Logging.ErrLogger(ex, "");
            }
        }
        /// <summary>
        /// Bindings use OnPropertyChanged, so each keystroke or selection is written into the
        /// entity at once. The password, port, throttle values and the two extra checkboxes are not
        /// bound; BindControls copies those instead.
        /// </summary>
        private void SetupDataBindings()
        {
            // Clear any existing bindings first to prevent doubles
            this.txtAccountName.DataBindings.Clear();
            this.cboSMTPAccountType.DataBindings.Clear();
            this.txtPickupDirectory.DataBindings.Clear();
            this.txtSMTPServer.DataBindings.Clear();
            this.txtSMTPAuthUser.DataBindings.Clear();
            this.chkSMTPRequiresAuthentication.DataBindings.Clear();
            this.cboEncryptionType.DataBindings.Clear();

            this.txtAccountName.DataBindings.Add("Text", EditAccount, "AccountName", false, DataSourceUpdateMode.OnPropertyChanged);
            this.cboSMTPAccountType.DataBindings.Add("SelectedValue", EditAccount, "SendMethod", false, DataSourceUpdateMode.OnPropertyChanged);
            this.txtPickupDirectory.DataBindings.Add("Text", EditAccount, "SMTPPickupDirectory", false, DataSourceUpdateMode.OnPropertyChanged);
            this.txtSMTPServer.DataBindings.Add("Text", EditAccount, "SMTPServer", false, DataSourceUpdateMode.OnPropertyChanged);
            this.txtSMTPAuthUser.DataBindings.Add("Text", EditAccount, "SMTPAuthUser", false, DataSourceUpdateMode.OnPropertyChanged);
            this.txtSMTPAuthDisplayName.DataBindings.Add("Text", EditAccount, "SMTPAuthDisplayName", false, DataSourceUpdateMode.OnPropertyChanged);
            this.chkSMTPRequiresAuthentication.DataBindings.Add("Checked", EditAccount, "SMTPRequiresAuthentication", false, DataSourceUpdateMode.OnPropertyChanged);
            this.cboEncryptionType.DataBindings.Add("SelectedValue", EditAccount, "SMTPEncryptionType", false, DataSourceUpdateMode.OnPropertyChanged);
        }
        /// <summary>
        /// Makes a drop-down reachable with Tab and opens its list on Space or Enter. The key is
        /// marked handled so the control does not process it further.
        /// </summary>
        private void ConfigureDropDownFocus(RadDropDownList ddl)
        {
            ddl.TabStop = true; // Ensure it can receive focus via keyboard

            ddl.KeyDown += (s, args) =>
            {
                // Open dropdown on Space or Enter when focused
                if (args.KeyCode == Keys.Space || args.KeyCode == Keys.Return)
                {
                    ddl.ShowDropDown();
                    args.Handled = true;
                }
            };
        }
        /// <summary>
        /// Builds the three drop-down lists and copies stored values into the controls that are not
        /// bound. Item values are stored as int, so selection checks elsewhere compare
        /// SelectedValue with an enum's integer value.
        /// </summary>
        private void PopulateForm()
        {
            // SECTION: CONNECTION
            cboSMTPAccountType.DropDownStyle = RadDropDownStyle.DropDownList;
            // Dynamically populate the Dropdown from the Enum
            foreach (var field in typeof(SMTPType).GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static))
            {
                var val = (SMTPType)field.GetValue(null);
                // Underscores in member names become spaces, so Pickup_Directory is shown as
                // "Pickup Directory". The member that turns into "Microsoft Graph" is left out of
                // the list.
                string name = field.Name.Replace("_", " ");
                if (name != "Microsoft Graph")
                {
                    cboSMTPAccountType.Items.Add(new RadListDataItem(name, (int)val));
                }
            }
            // 2. ENCRYPTION (Dynamic from Enum)
            cboEncryptionType.DropDownStyle = RadDropDownStyle.DropDownList;
            // Each member starts with its own name as display text. The switch overrides four of
            // them, and any other member keeps its name.
            foreach (SMTPEncryptionType type in Enum.GetValues(typeof(SMTPEncryptionType)))
            {
                string displayText = Enum.GetName(typeof(SMTPEncryptionType), type);

                switch (type)
                {
                    case SMTPEncryptionType.None:
                        displayText = "None";
                        break;
                    case SMTPEncryptionType.Auto:
                        displayText = "Auto";
                        break;
                    case SMTPEncryptionType.Tls12:
                        displayText = "TLS 1.2";
                        break;
                    case SMTPEncryptionType.Tls13:
                        displayText = "TLS 1.3";
                        break;
                }

                // Store the 'int' value of the enum as the item value
                cboEncryptionType.Items.Add(new RadListDataItem(displayText, (int)type));
            }
            // Unit item values 0, 1 and 2 are what SessionDelayUnit stores. The list is cleared
            // first so items are not doubled.
            cboSessionDelayUnit.Items.Clear();
            cboSessionDelayUnit.DropDownStyle = RadDropDownStyle.DropDownList;
            cboSessionDelayUnit.Items.Add(new RadListDataItem("Seconds", 0));
            cboSessionDelayUnit.Items.Add(new RadListDataItem("Minutes", 1));
            cboSessionDelayUnit.Items.Add(new RadListDataItem("Hours", 2));

            txtSMTPPort.Text = EditAccount.SMTPPort.ToString();
            // The entity holds the password encrypted. Only the decrypted text is shown here, and
            // BindControls encrypts it again before writing it back.
            txtSMTPAuthPassword.Text = Encryption.Decrypt(EditAccount.SMTPAuthPassword);
            cboEncryptionType.SelectedValue = EditAccount.SMTPEncryptionType;
            txtSMTPAuthUser.Text = EditAccount.SMTPAuthUser;
            chkSMTPRequiresAuthentication.Checked = EditAccount.SMTPRequiresAuthentication;
            spinSessionMessagePer.Value = EditAccount.SessionMessagePer;

            // Prefers SessionDelayValue and falls back to SessionSecondsBetween when it is zero or
            // less. For example, a value of 0 with 30 stored seconds shows 30.
            spinSessionSecondsBetween.Value = EditAccount.SessionDelayValue > 0
                ? EditAccount.SessionDelayValue
                : EditAccount.SessionSecondsBetween;
            // A unit number that ThrottleDelayUnit does not define falls back to 0, the "Seconds"
            // item.
            cboSessionDelayUnit.SelectedValue = Enum.IsDefined(typeof(ThrottleDelayUnit), EditAccount.SessionDelayUnit)
                ? EditAccount.SessionDelayUnit
                : 0;
            chkPreventSleepWhileSending.Checked = EditAccount.PreventSleepWhileSending;
            chkSerializeSharedSmtpIdentity.Checked = EditAccount.SerializeSharedSmtpIdentity;

            // Read-only so the path can only be set through the folder dialog in btnPickup_Click.
            txtPickupDirectory.IsReadOnly = true;

            // While formIsLoading is true this call has no effect, because CheckDirtyState returns
            // early.
            IsValidToSave(null, null);
        }
        /// <summary>
        /// Copies unbound control values into EditAccount. It runs on every change through
        /// CheckDirtyState and again before each save. Send method, port, password and messages per
        /// session are written only when they differ from the entity's current value.
        /// </summary>
        private void BindControls()
        {
            if (cboSMTPAccountType.SelectedValue is int selectedValue)
            {
                if (EditAccount.SendMethod != selectedValue)
                    EditAccount.SendMethod = selectedValue;
            }

            int port = 0;
            // Empty or non-numeric text leaves port at 0, because TryParse sets its out value to 0
            // on failure.
            int.TryParse(txtSMTPPort.Text.Trim(), out port);
            if (EditAccount.SMTPPort != port) EditAccount.SMTPPort = port;

            // The password is trimmed before encryption, so leading and trailing spaces are not
            // stored.
            string encPass = Encryption.Encrypt(txtSMTPAuthPassword.Text.Trim());
            if (EditAccount.SMTPAuthPassword != encPass) EditAccount.SMTPAuthPassword = encPass;

            if (EditAccount.SessionMessagePer != (int)spinSessionMessagePer.Value)
                EditAccount.SessionMessagePer = (int)spinSessionMessagePer.Value;
            
            // These throttle values and checkboxes are written on every call, whether or not they
            // changed.
            EditAccount.SessionDelayValue = (int)spinSessionSecondsBetween.Value;
            EditAccount.SessionDelayUnit = cboSessionDelayUnit.SelectedValue is int selectedDelayUnit
                ? selectedDelayUnit
                : 0;
            EditAccount.PreventSleepWhileSending = chkPreventSleepWhileSending.Checked;
            EditAccount.SerializeSharedSmtpIdentity = chkSerializeSharedSmtpIdentity.Checked;
            // Set after the value and unit, so EffectiveThrottleSeconds is read from the new pair.
            EditAccount.SessionSecondsBetween = EditAccount.EffectiveThrottleSeconds;
        }


        #endregion
        /// <summary>
        /// Returns true only if SaveChanges completes. Any exception is logged and false is
        /// returned, which keeps the form open in btnOK_Click and skips the test in btnTest_Click.
        /// A successful save leaves the form open.
        /// </summary>
        private bool SaveMailAccount()
        {
            bool saved = false;
            try
            {
                // 1. Sync UI controls to the EditAccount object
                BindControls();

                // 2. Check if this is a New Record
                // If ID is 0 or less, it's a new entity that needs to be added to the context
                if (EditAccount.ID < 1)
                {
                    // Records loaded in Load are already tracked by db, so SaveChanges writes
                    // their edits without an Add.
                    db.MailAccounts.Add(EditAccount);
                }

                // 3. Commit changes to the database
                db.SaveChanges();

                // 4. Update state tracking
                EditAccount.IsDirty = false;
                // Tells FormClosing to refresh the main grid even if the form is later closed with
                // Cancel.
                accountSaved = true;
                CheckDirtyState(); // This should disable/enable buttons accordingly

                saved = true;

                // Note: We do NOT close the form here. 
                // The user might want to click 'Test' next.

            }
            catch (Exception ex)
            {
                Logging.ErrLogger(ex, "");
            }
            return saved;
        }
        /// <summary>
        /// Runs on every close. For a close that is neither OK nor Cancel, dirty data brings up a
        /// Yes/No/Cancel prompt. Yes saves and keeps the form open if the save fails, No closes
        /// without saving, and Cancel aborts the close. The Esc key goes through btnCancel because
        /// it is the form's CancelButton.
        /// </summary>
        private void frmMailAccountEditor_FormClosing(object sender, FormClosingEventArgs e)
        {
            // 1. SAFETY CHECK: If we are already disposed or the DB is gone,
            // stop immediately to prevent ObjectDisposedExceptions.
            if (db == null) return;

            // Reached, for example, through the title-bar close box.
            if (!OKButtonClicked && !CancelButtonClicked)
            {
                try
                {
                    // Copies the controls into EditAccount first so IsDirty reflects edits that
                    // have not been synced yet.
                    CheckDirtyState();
                    if (EditAccount != null && EditAccount.IsDirty)
                    {
                        string message = "You have unsaved changes for account '" + EditAccount.AccountName + "'. Would you like to save before closing?";
                        DialogResult result = VirtualMailer.Helpers.MessageBoxHelper.Show(this, message, "Save Changes", MessageBoxButtons.YesNoCancel, Telerik.WinControls.RadMessageIcon.Question);

                        if (result == DialogResult.Yes)
                        {
                            if (!SaveMailAccount()) { e.Cancel = true; return; }
                        }
                        else if (result == DialogResult.Cancel)
                        {
                            e.Cancel = true; return;
                        }
                    }
                }
                catch (ObjectDisposedException)
                {
                    // If already disposed, just continue so we can finish cleanup.
                }
            }

            // The grid is refreshed only when something was saved during this session.
            if (OKButtonClicked || accountSaved)
            {
                MailAccount accountForGrid = null;

                // The account is reloaded with its Campaigns through a separate, short-lived
                // context, because db is disposed just below. If the ID is not positive or no row
                // is found, EditAccount itself is passed on.
                if (EditAccount != null && EditAccount.ID > 0)
                {
                    using (var gridDb = new ZenvaNoMailerEntities())
                    {
                        accountForGrid = gridDb.MailAccounts
                            .Include("Campaigns")
                            .SingleOrDefault(x => x.ID == EditAccount.ID);
                    }
                }

                MailAccount updatedAccount = accountForGrid ?? EditAccount;

                // Route the save event to the Main Form
                if (isNewAccount)
                {
                    // A new account adds a row to the main grid; an existing one updates its row
                    // in place.
                    Program.MainMailAccounts.PopulateMailAccountGridItem(updatedAccount, updateRowOnly: false);
                }
                else
                {
                    Program.MainMailAccounts.PopulateMailAccountGridItem(updatedAccount, updateRowOnly: true);
                }
            }

            // 2. FINAL CLEANUP
            // We do NOT use 'using' on the db because we want to be explicit here.
            db.Dispose();
            // The null tells a repeated FormClosing call to return at once.
            db = null;
        }
        /// <summary>
        /// Shared handler for every input-change event; both arguments are ignored.
        /// </summary>
        private void IsValidToSave(object sender, EventArgs e)
        {
            CheckDirtyState();
        }

        /// <summary>
        /// General checks run first: name, visible server, a visible port above zero, throttle
        /// ranges, and credentials when authentication is shown and checked. The send-method rules
        /// that follow can then overwrite the result. For example, value 4 resets valid to true and
        /// then requires only the name, user, display name and password, so an earlier port failure
        /// no longer counts.
        /// </summary>
        private bool IsFormValid()
        {
            bool valid = true;

            // 1. Basic Account Name Check (Required for all)
            if (txtAccountName.Text.Trim() == "")
                valid = false;

            // 2. Host and Port Validation (Only if visible/required)
            if (string.IsNullOrWhiteSpace(txtSMTPServer.Text) && txtSMTPServer.Visible)
                valid = false;

            if (txtSMTPPort.Visible)
            {
                int port = 0;
                // The masked box starts with "0", which fails this check until a positive port is
                // entered.
                if (!int.TryParse(txtSMTPPort.Text, out port) || port <= 0)
                    valid = false;
            }

            // spinSessionMessagePer has a minimum of 1 and spinSessionSecondsBetween a maximum of
            // 10000, so this check only matters if those ranges change.
            if (spinSessionMessagePer.Value < 1 || spinSessionSecondsBetween.Value < 0)
                valid = false;

            // 3. Authentication Logic (RadCheckBox)
            if (chkSMTPRequiresAuthentication.Visible && chkSMTPRequiresAuthentication.Checked)
            {
                if (string.IsNullOrWhiteSpace(txtSMTPAuthUser.Text) ||
                    string.IsNullOrWhiteSpace(txtSMTPAuthPassword.Text))
                {
                    valid = false;
                }
            }

            // 4. SMTP Type Specific Logic
            int? selectedMethod = cboSMTPAccountType.SelectedValue as int?;
            // A SelectedValue that is not an int gives null and fails validation. Casting an int
            // to the enum does not check that the value is defined.
            SMTPType? SendMethodIndex = (SMTPType?)selectedMethod;
            if (SendMethodIndex == null)
            {
                valid = false;
            }
            else
            {
                if (selectedMethod == 3 && txtPickupDirectory.Text == "") { valid = true; }
                // Case: SendGrid
                if (selectedMethod == 4)
                {
                    valid = true;

                    if (txtAccountName.Text.Trim() == "" ||
                        txtSMTPAuthUser.Text.Trim() == "" ||
                        txtSMTPAuthDisplayName.Text.Trim() == "" ||
                        txtSMTPAuthPassword.Text.Trim() == ""
                        ) valid = false;
                }
                // Case: Direct/Pickup/Local (Requires base account info and specific paths)

                else if (selectedMethod == 3 || selectedMethod == 1 || selectedMethod == 2)
                {
                    // For values 1, 2 and 3 the earlier result is replaced. If the pickup
                    // directory is visible, both it and the name must be non-empty, and the method
                    // returns false at once otherwise. If it is hidden, only an empty name fails.
                    valid = true; // Still requires at least the name/host info for SMTP Local
                    if (txtPickupDirectory.Visible)
                    {
                        if (txtPickupDirectory.Text == "" || txtAccountName.Text == "")
                        {
                            valid = false;
                            return valid;
                        }
                    }
                    if (txtPickupDirectory.Visible && txtPickupDirectory.Text != "" && txtAccountName.Text != "")
                    {
                        valid = true;
                    }
                    else if(!txtPickupDirectory.Visible && txtAccountName.Text=="")
                    {
                        valid = false;
                    }
                }
            }
            return valid;
        }

        /// <summary>
        /// Central refresh for the OK and Test buttons. Syncing controls first means IsDirty
        /// already includes edits that are not bound. It does nothing while loading or when there
        /// is no account.
        /// </summary>
        private void CheckDirtyState()
        {
            if (formIsLoading || EditAccount == null) return;

            // Sync controls to object
            BindControls();

            bool baseValid = IsFormValid();

            // STRICT LOGIC:
            // Enable Save ONLY if data is valid AND something actually changed.
            btnOK.Enabled = baseValid && EditAccount.IsDirty;

            // Enable TEST only if data is valid.
            // This allows you to test with temporary credentials (destructive test) 
            // even if you don't actually want to save them yet.
            btnTest.Enabled = baseValid;
        }
        /// <summary>
        /// The flag is set only after a successful save, so FormClosing skips the prompt and
        /// refreshes the grid.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            // Call the save logic and check if it succeeded
            if (SaveMailAccount())
            {
                OKButtonClicked = true;
                this.Close();
            }

            // If SaveMailAccount failed, the form stays open 
        }

        /// <summary>
        /// With CancelButtonClicked set, FormClosing skips the prompt. Edits are not saved and go
        /// away when db is disposed, but an earlier save from Test still refreshes the grid.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            CancelButtonClicked = true;
            this.Close();
        }
        /// <summary>
        /// Enables the user and password boxes only while the checkbox is On. It is also called
        /// from the visibility routine with null args, which it never reads. During load it returns
        /// early, so the boxes keep their designer state until a later call.
        /// </summary>
        private void chkSMTPRequiresAuthentication_ToggleStateChanged(object sender, Telerik.WinControls.UI.StateChangedEventArgs args)
        {
            if (formIsLoading) return;

            bool visible = false;

            // Compare ToggleState to the enumeration ToggleState.On.
            if (((Telerik.WinControls.UI.RadCheckBox)sender).ToggleState == Telerik.WinControls.Enumerations.ToggleState.On)
            {
                visible = true;
            }

            txtSMTPAuthUser.Enabled = visible;
            txtSMTPAuthPassword.Enabled = visible;

            // Refresh validation state to ensure buttons sync
            IsValidToSave(chkSMTPRequiresAuthentication, null);
        }

        /// <summary>
        /// The tracking and unsubscribe dialog is modal and is not given EditAccount here. After it
        /// closes, OK and Test are checked again.
        /// </summary>
        private void btnMoreSettings_Click(object sender, EventArgs e)
        {
            frmSendAccountEditorMore frm = new frmSendAccountEditorMore();
            frm.ShowDialog(this);
            CheckDirtyState();
        }
        /// <summary>
        /// The bounce tooltip summary reads EditAccount's bounce fields, so it is rebuilt after the
        /// dialog closes.
        /// </summary>
        private void btnBounceSettings_Click(object sender, EventArgs e)
        {
            frmSendAccountBounceSettings frm = new frmSendAccountBounceSettings();
            frm.ShowDialog(this);
            ConfigureActionButtonScreenTips();
            CheckDirtyState(); // Check if settings changed, might need to save before testing
        }

        /// <summary>
        /// Test always saves first. If the save fails, the connection test does not run.
        /// </summary>
        private void btnTest_Click(object sender, EventArgs e)
        {
            // Save account, regardless of OK or cancel click
            if (SaveMailAccount())
            {
                TestMailAccount(this);
            }
        }
        /// <summary>
        /// Attaches tooltips to the two settings buttons. For example, bounce processing enabled
        /// with Pop3 and a blank server gives "Current status: Enabled via POP3 to server not
        /// set."; any protocol other than Pop3 is shown as IMAP.
        /// </summary>
        private void ConfigureActionButtonScreenTips()
        {
            RadOffice2007ScreenTipElement screenTip = Helpers.TelerikWinHelper.GetGenericScreenTip();
            screenTip.CaptionLabel.Text = "Tracking and Unsubscribe Settings";
            screenTip.MainTextLabel.Text = "Configure tracking and unsubscribe script deployment.";
            this.btnMoreSettings.ButtonElement.ScreenTip = screenTip;

            string bounceSummary = "Current status: Not configured.";
            if (EditAccount != null && EditAccount.BounceProcessingEnabled)
            {
                string protocol = EditAccount.BounceProtocolType == BounceMailboxProtocol.Pop3 ? "POP3" : "IMAP";
                string server = string.IsNullOrWhiteSpace(EditAccount.BounceServer) ? "server not set" : EditAccount.BounceServer;
                bounceSummary = "Current status: Enabled via " + protocol + " to " + server + ".";
            }

            screenTip = Helpers.TelerikWinHelper.GetGenericScreenTip();
            screenTip.CaptionLabel.Text = "Bounce Mailbox Settings";
            screenTip.MainTextLabel.Text = "Configure return-path and the mailbox Virtual Mailer polls for bounced mail. Recommended: use a dedicated mailbox for bounce returns.\n\n" + bounceSummary;
            this.btnBounceSettings.ButtonElement.ScreenTip = screenTip;
        }
        /// <summary>
        /// Asks for the test recipient and stores it in preferences, then disables the form and
        /// runs TestAccountConnection on a thread-pool task while the waiting bar animates. When
        /// the task finishes it re-enables the form, logs the result and reports success or
        /// failure. If the recipient editor is not confirmed, nothing is logged or sent.
        /// </summary>
        private async void TestMailAccount(RadForm sendAccountForm)
        {
            // Null preference values are replaced with empty strings before they are given to the
            // editor.
            if (Common.cPref.TestEmailAddress == null) Common.cPref.TestEmailAddress = "";
            if (Common.cPref.TestEmailName == null) Common.cPref.TestEmailName = "";

            // edit test email address and name
            EmailProperties sendEmail = Helpers.MenuActions.LoadEmailPropertiesEditor(new EmailProperties(Common.cPref.TestEmailAddress, Common.cPref.TestEmailName), this, "Test Email", showTestMessage: true);

            // return if OK button wasn't clicked
            if (!sendEmail.EditorOKButtonClicked) return;

            Common.cPref.TestEmailAddress = sendEmail.Email;
            Common.cPref.TestEmailName = sendEmail.Name;
            // The chosen recipient is saved so the next test starts with it filled in.
            Common.cPref.Save();


            Logging.LogEntry(Environment.NewLine + Environment.NewLine + "**********************************************************************", false);
            Logging.LogEntry("Testing Mail Account " + EditAccount.AccountName, true);
            // Blocks editing, saving and closing buttons while the background test uses
            // EditAccount.
            SetFormState(false);
            // Run things async, but wait for result to return.
            Application.EnableVisualStyles();
            smtpProgressBar.Visible = true;
            smtpProgressBar.WaitingSpeed = 5;
            smtpProgressBar.WaitingStep = 4;
            smtpProgressBar.StartWaiting();

            // Offload blocking SMTP handshake to background thread to prevent UI freeze
            SMTPTestResults results = await Task.Run(() => EditAccount.TestAccountConnection(EditAccount, sendEmail, this));

            // Runs after the await, back on the UI thread, so the controls can be touched
            // directly.
            smtpProgressBar.StopWaiting();
            smtpProgressBar.ResetWaiting();
            smtpProgressBar.Visible = false;

            // Log the detailed results
            Logging.LogEntry(results.Log, true);
            Logging.LogEntry("**********************************************************************" + Environment.NewLine + Environment.NewLine, false);
            // Re-enabling also re-applies the send-method visibility and the button validation
            // through SetFormState.
            SetFormState(true);

            // Prepare user message (Success or Failure)
            string displayMessage = results.Success
                ? "All tests completed successfully."
                : "There was an error sending the test message, please check the log files for detailed information.";

            // Marshal back to UI thread for MessageBox
            this.Invoke(new Action(() =>
            {
                // Only results.Success picks the message; the detailed log has already been
                // written above.
                MessageBoxHelper.Show(this, displayMessage, "Results", MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Info);
            }));
        }

        /// <summary>
        /// Enables or disables every top-level control except the waiting bar. When enabling, the
        /// blanket reset undoes per-method rules such as SendGrid's disabled server field and the
        /// OK/Test validation, so both routines are run again.
        /// </summary>
        private void SetFormState(bool state)
        {
            // 1. Iterate through all standard controls and set the Enabled state
            foreach (Control control in this.Controls)
            {
                // Skip the progress bar as managed separately or controlled via Visible property later
                if (control != smtpProgressBar)
                {
                    control.Enabled = state;
                }
            }

            // 2. Restore specific interactive field logic
            if (state)
            {
                // Execute visibility and state routine for server parameters
                cboSMTPAccountType_SelectedIndexChanged(cboSMTPAccountType, null);

                // Execute validation checks to properly style save and test buttons
                IsValidToSave(null, null);
            }
        }
        /// <summary>
        /// Shows, hides and relabels server, port, encryption, authentication, pickup and button
        /// controls for the selected send method. A selection that is not an int returns with no
        /// changes. The Direct Send warning appears only for a user change, that is, not while
        /// loading and with non-null args.
        /// </summary>
        private void cboSMTPAccountType_SelectedIndexChanged(object sender, Telerik.WinControls.UI.Data.PositionChangedEventArgs e)
        {
            // Check if the SelectedValue is an integer
            if (!(cboSMTPAccountType.SelectedValue is int selectedType))
                return;

            // Server and authentication fields are hidden for send methods 1, 2, 3 and 5
            bool visibility = !(selectedType == (int)SMTPType.DirectSend_MX || selectedType == (int)SMTPType.Outlook_Interop || selectedType == (int)SMTPType.Pickup_Directory || selectedType == (int)SMTPType.Microsoft_Graph);

            // 1. Specialized Warnings
            if (selectedType == (int)SMTPType.DirectSend_MX && !formIsLoading && e != null)
            {
                // Direct Send (MX) warning
                MessageBoxHelper.Show(
                    "Direct Send (MX) is intended for internal corporate networks and IT professionals.\n\n" +
                    "It requires Port 25 to be open and may fail on standard residential or cloud connections.",
                    "Advanced Setting",
                    MessageBoxButtons.OK,
                    Telerik.WinControls.RadMessageIcon.Info);
            }

            // 2. Control Visibility Logic
            bool showSendButton = (selectedType == (int)SMTPType.SMTP) ||
                                  (selectedType == (int)SMTPType.SendGrid_SMTP) ||
                                  (selectedType == (int)SMTPType.DirectSend_MX) ||
                                  (selectedType == (int)SMTPType.Pickup_Directory);

            // The bounce button follows exactly the same rule as the tracking button.
            bool showBounceButton = showSendButton;

            // SendGrid fills in a fixed server, port and encryption and disables them. It hides
            // the authentication checkbox, keeps the credentials enabled and relabels them as
            // account email, name and API key.
            if (selectedType == (int)SMTPType.SendGrid_SMTP)
            {
                // SendGrid Specific Logic
                txtSMTPServer.Visible = true;
                txtSMTPServer.Text = "smtp.sendgrid.net";
                txtSMTPServer.Enabled = false;

                txtSMTPPort.Visible = true;
                txtSMTPPort.Text = "587";
                txtSMTPPort.Enabled = false;

                cboEncryptionType.Visible = true;
                cboEncryptionType.SelectedValue = 3072; // TLS 1.2
                cboEncryptionType.Enabled = false;

                chkSMTPRequiresAuthentication.Visible = false;

                txtSMTPAuthUser.Visible = true; txtSMTPAuthUser.Enabled = true;
                txtSMTPAuthPassword.Visible = true; txtSMTPAuthPassword.Enabled = true;

                btnMoreSettings.Visible = showSendButton;
                btnBounceSettings.Visible = showBounceButton;
                // Relabel fields to be API Key
                radLabel6.Text = "API Key:";
                radLabel5.Text = "SendGrid Email:";
                radLabelSMTPAuthDisplayName.Text = "SendGrid Name:";
                // Show the extra SendGrid fields
                this.txtSMTPAuthDisplayName.Visible = true;
                this.radLabelSMTPAuthDisplayName.Visible = true;
            }
            else
            {
                // Standard SMTP Logic
                this.txtSMTPServer.Visible = visibility;
                // Re-enables server, port and encryption so that switching away from SendGrid
                // makes them editable again. Labels go back to their standard text.
                this.txtSMTPServer.Enabled = true;
                this.txtSMTPPort.Visible = visibility;
                this.txtSMTPPort.Enabled = true;
                this.cboEncryptionType.Visible = visibility;
                cboEncryptionType.Enabled = true;
                this.chkSMTPRequiresAuthentication.Visible = visibility;
                this.txtSMTPAuthUser.Visible = visibility;
                this.txtSMTPAuthDisplayName.Visible = false;
                this.radLabelSMTPAuthDisplayName.Visible = false;
                this.txtSMTPAuthPassword.Visible = visibility;

                // Reset labels
                btnMoreSettings.Visible = showSendButton;
                btnBounceSettings.Visible = showBounceButton;
                radLabel6.Text = "Password:";
                radLabel5.Text = "User Name:";
                radLabelSMTPAuthDisplayName.Text = "Sender Name:";
            }

            // Each field label follows its field's visibility, with SendGrid kept visible.
            this.radLabel3.Visible = ((selectedType == (int)SMTPType.SendGrid_SMTP) || visibility);
            this.radLabel7.Visible = ((selectedType == (int)SMTPType.SendGrid_SMTP) || visibility);
            this.radLabel11.Visible = ((selectedType == (int)SMTPType.SendGrid_SMTP) || visibility);
            this.radLabel5.Visible = ((selectedType == (int)SMTPType.SendGrid_SMTP) || visibility);
            this.radLabel6.Visible = visibility;

            // 3. Auth Toggle Logic
            if (visibility && selectedType != (int)SMTPType.SendGrid_SMTP)
            {
                // Re-applies credential enabling from the checkbox state for methods that show
                // those fields.
                chkSMTPRequiresAuthentication_ToggleStateChanged(chkSMTPRequiresAuthentication, null);
            }
            else if (selectedType == (int)SMTPType.SendGrid_SMTP)
            {
                // SendGrid always needs its API key field enabled, because the checkbox is hidden
                // for it.
                txtSMTPAuthPassword.Enabled = true;
            }

            // 4. Pickup Directory Specifics
            labelPickup.Visible = (selectedType == (int)SMTPType.Pickup_Directory);
            // The pickup label, path box and browse button are shown only for Pickup_Directory.
            txtPickupDirectory.Visible = labelPickup.Visible;
            btnPickup.Visible = labelPickup.Visible;

            // IsFormValid reads control visibility, so validation runs again after these changes.
            IsValidToSave(null, null);
        }

        /// <summary>
        /// The text box changes only when the dialog returns OK. That change raises TextChanged,
        /// which revalidates, and the binding writes the path into SMTPPickupDirectory.
        /// </summary>
        private void btnPickup_Click(object sender, EventArgs e)
        {
            String pickupDirectory = "";
            FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();
            DialogResult result = folderBrowserDialog.ShowDialog();
            if (result == DialogResult.OK)
            {
                pickupDirectory = folderBrowserDialog.SelectedPath;
                txtPickupDirectory.Text = pickupDirectory;
            }
        }
    }
}
