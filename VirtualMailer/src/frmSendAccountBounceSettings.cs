/*
 * Edits the bounce-mailbox settings of the account held by the owning editor form, reading and
 * writing that form's EditAccount object directly. On load, the code fills the protocol list and
 * copies the account's values into the fields. Change handlers are attached only after that, and
 * formIsLoading makes the handlers wired in InitializeComponent return early. Every later edit
 * re-runs validation, which enables or disables OK. OK copies the fields back and closes; Cancel
 * closes without writing anything.
 */
using System;
using System.Windows.Forms;
using Telerik.WinControls.UI;
using Telerik.WinControls;
using VirtualMailer.Helpers;

namespace VirtualMailer
{
    /// <summary>
    /// This dialog must be shown with a frmSendAccountEditor as its Owner, because Load casts Owner
    /// to that type and every field is read from it.
    /// </summary>
    public class frmSendAccountBounceSettings : RadForm
    {
        /// <summary>
        /// Set in Load from Owner; every read and write of settings goes through its EditAccount.
        /// </summary>
        private frmSendAccountEditor parentForm;
        /// <summary>
        /// True while Load fills the controls, so the toggle, protocol and port handlers do not
        /// react to values set by code.
        /// </summary>
        private bool formIsLoading;
        /// <summary>
        /// Becomes true once the port text changes after load. While it is true, switching protocol
        /// keeps the typed port instead of replacing it with that protocol's default.
        /// </summary>
        private bool bouncePortManuallyEdited;
        private System.ComponentModel.IContainer components;
        private RadPanel topPanel;
        private RadButton btnOK;
        private RadButton btnCancel;
        private RadCheckBox chkBounceProcessingEnabled;
        private RadLabel lblReturnPathAddress;
        private RadTextBoxControl txtReturnPathAddress;
        private RadLabel lblBounceProtocol;
        private RadDropDownList cboBounceProtocol;
        private RadLabel lblBounceServer;
        private RadTextBoxControl txtBounceServer;
        private RadLabel lblBouncePort;
        private RadMaskedEditBox txtBouncePort;
        private RadCheckBox chkBounceUseSSL;
        private RadLabel lblBounceUser;
        private RadTextBoxControl txtBounceUser;
        private RadLabel lblBouncePassword;
        private RadTextBoxControl txtBouncePassword;
        private RadLabel lblBounceFolder;
        private RadTextBoxControl txtBounceFolder;
        private RadCheckBox chkLeaveMessagesOnServer;

        public frmSendAccountBounceSettings()
        {
            // The theme helpers run after InitializeComponent because they walk controls that
            // exist only once it has built them.
            InitializeComponent();
            TelerikThemeHelper.ConfigureTopPanel(topPanel);
            TelerikThemeHelper.ApplyStandardFontRecursive(this, false);
        }

        private void frmSendAccountBounceSettings_Load(object sender, EventArgs e)
        {
            formIsLoading = true;
            parentForm = (frmSendAccountEditor)Owner;

            // Each item's value is the protocol's integer, which PopulateForm matches through
            // SelectedValue and SaveMailAccount reads back.
            cboBounceProtocol.Items.Clear();
            cboBounceProtocol.Items.Add(new RadListDataItem("IMAP (Recommended)", (int)BounceMailboxProtocol.Imap));
            cboBounceProtocol.Items.Add(new RadListDataItem("POP3", (int)BounceMailboxProtocol.Pop3));

            PopulateForm();
            // Handlers are attached after PopulateForm, so filling the text boxes neither marks
            // the port as edited nor validates half-filled fields.
            txtReturnPathAddress.TextChanged += IsValidToSave;
            txtBounceServer.TextChanged += IsValidToSave;
            txtBouncePort.TextChanged += TxtBouncePort_TextChanged;
            txtBounceUser.TextChanged += IsValidToSave;
            txtBouncePassword.TextChanged += IsValidToSave;
            txtBounceFolder.TextChanged += IsValidToSave;
            formIsLoading = false;

            // Called by hand once loading ends, because the toggle event raised while PopulateForm
            // set the check box was ignored. This applies the enabled state of every field and
            // validates.
            chkBounceProcessingEnabled_ToggleStateChanged(chkBounceProcessingEnabled, null);
            IsValidToSave(null, null);
        }

        private void PopulateForm()
        {
            chkBounceProcessingEnabled.Checked = parentForm.EditAccount.BounceProcessingEnabled;
            txtReturnPathAddress.Text = parentForm.EditAccount.ReturnPathAddress;
            txtBounceServer.Text = parentForm.EditAccount.BounceServer;
            txtBouncePort.Text = parentForm.EditAccount.BouncePort.ToString();
            chkBounceUseSSL.Checked = parentForm.EditAccount.BounceUseSSL;
            txtBounceUser.Text = parentForm.EditAccount.BounceUser;
            txtBouncePassword.Text = Encryption.Decrypt(parentForm.EditAccount.BouncePassword);
            // A blank stored folder is shown as INBOX, so saving without edits writes INBOX back.
            txtBounceFolder.Text = string.IsNullOrWhiteSpace(parentForm.EditAccount.BounceFolder) ? "INBOX" : parentForm.EditAccount.BounceFolder;
            chkLeaveMessagesOnServer.Checked = parentForm.EditAccount.LeaveMessagesOnServer;
            cboBounceProtocol.SelectedValue = (int)parentForm.EditAccount.BounceProtocolType;
            // Reset last, so the values just loaded count as untouched.
            bouncePortManuallyEdited = false;
        }

        private bool SaveMailAccount()
        {
            try
            {
                parentForm.EditAccount.BounceProcessingEnabled = chkBounceProcessingEnabled.Checked;
                parentForm.EditAccount.ReturnPathAddress = txtReturnPathAddress.Text.Trim();
                // Falls back to IMAP when nothing is selected, and the port default below follows
                // the same value.
                int selectedProtocolValue = cboBounceProtocol.SelectedItem != null && cboBounceProtocol.SelectedItem.Value != null
                    ? (int)cboBounceProtocol.SelectedItem.Value
                    : (int)BounceMailboxProtocol.Imap;
                parentForm.EditAccount.BounceProtocol = selectedProtocolValue;
                parentForm.EditAccount.BounceServer = txtBounceServer.Text.Trim();
                // A port that fails to parse is replaced by the protocol default. For example,
                // empty text with POP3 selected saves 995, and with IMAP saves 993.
                parentForm.EditAccount.BouncePort = ParseOrDefault(txtBouncePort.Text, GetDefaultBouncePort(selectedProtocolValue));
                parentForm.EditAccount.BounceUseSSL = chkBounceUseSSL.Checked;
                parentForm.EditAccount.BounceUser = txtBounceUser.Text.Trim();
                // The password is trimmed before encryption, so leading or trailing spaces are not
                // stored.
                parentForm.EditAccount.BouncePassword = Encryption.Encrypt(txtBouncePassword.Text.Trim());
                parentForm.EditAccount.BounceFolder = txtBounceFolder.Text.Trim();
                parentForm.EditAccount.LeaveMessagesOnServer = chkLeaveMessagesOnServer.Checked;
                return true;
            }
            catch (Exception ex)
            {
                // Any exception is logged and reported as false; fields written before the failure
                // stay changed on EditAccount.
                Logging.ErrLogger(ex, "");
                return false;
            }
        }

        private void IsValidToSave(object sender, EventArgs e)
        {
            bool valid = true;

            // With processing disabled nothing is checked and OK stays enabled, so incomplete
            // settings can be saved in that state.
            if (chkBounceProcessingEnabled.Checked)
            {
                if (!EmailProperties.IsValidEmail(txtReturnPathAddress.Text.Trim()))
                {
                    valid = false;
                }

                if (string.IsNullOrWhiteSpace(txtBounceServer.Text.Trim()))
                {
                    valid = false;
                }

                // Empty or non-numeric text parses to the fallback 0, so it fails just like an
                // explicit 0 or a negative number.
                if (ParseOrDefault(txtBouncePort.Text, 0) <= 0)
                {
                    valid = false;
                }

                if (string.IsNullOrWhiteSpace(txtBounceUser.Text.Trim()) || string.IsNullOrWhiteSpace(txtBouncePassword.Text.Trim()))
                {
                    valid = false;
                }
            }

            btnOK.Enabled = valid;
        }

        private void chkBounceProcessingEnabled_ToggleStateChanged(object sender, StateChangedEventArgs args)
        {
            if (formIsLoading)
            {
                return;
            }

            // Every field except the enable box follows the check state, and validation then
            // reruns because its rules depend on that state.
            bool enabled = chkBounceProcessingEnabled.ToggleState == Telerik.WinControls.Enumerations.ToggleState.On;
            txtReturnPathAddress.Enabled = enabled;
            cboBounceProtocol.Enabled = enabled;
            txtBounceServer.Enabled = enabled;
            txtBouncePort.Enabled = enabled;
            chkBounceUseSSL.Enabled = enabled;
            txtBounceUser.Enabled = enabled;
            txtBouncePassword.Enabled = enabled;
            txtBounceFolder.Enabled = enabled;
            chkLeaveMessagesOnServer.Enabled = enabled;
            IsValidToSave(chkBounceProcessingEnabled, null);
        }

        private void CboBounceProtocol_SelectedIndexChanged(object sender, Telerik.WinControls.UI.Data.PositionChangedEventArgs e)
        {
            // Skipped while loading and after any manual port edit, so a typed port such as 2993
            // survives a protocol change.
            if (formIsLoading || bouncePortManuallyEdited)
            {
                return;
            }

            int selectedProtocolValue = cboBounceProtocol.SelectedItem != null && cboBounceProtocol.SelectedItem.Value != null
                ? (int)cboBounceProtocol.SelectedItem.Value
                : (int)BounceMailboxProtocol.Imap;
            // Assigning the text raises TxtBouncePort_TextChanged, which sets the manual-edit flag
            // to true.
            txtBouncePort.Text = GetDefaultBouncePort(selectedProtocolValue).ToString();
            // The port set above is a default, not a manual edit.
            bouncePortManuallyEdited = false;
            IsValidToSave(sender, EventArgs.Empty);
        }

        private void TxtBouncePort_TextChanged(object sender, EventArgs e)
        {
            if (formIsLoading)
            {
                return;
            }

            bouncePortManuallyEdited = true;
            IsValidToSave(sender, e);
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // On failure the dialog stays open, so the user can retry or cancel.
            if (!SaveMailAccount())
            {
                Common.DisplayAndLogErrorMessage("There was an error saving the Mail Account Info");
                return;
            }

            Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Only POP3 maps to 995; IMAP and any other value give 993. These are the usual
        /// implicit-TLS ports for POP3 and IMAP.
        /// </summary>
        private static int GetDefaultBouncePort(int protocolValue)
        {
            return protocolValue == (int)BounceMailboxProtocol.Pop3 ? 995 : 993;
        }

        private static int ParseOrDefault(string value, int fallbackValue)
        {
            int parsedValue;
            // TryParse rejects null, empty and out-of-range text, and all of those return the
            // fallback.
            return int.TryParse(value, out parsedValue) ? parsedValue : fallbackValue;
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
        /// Builds and lays out the controls and wires the check box, protocol list, buttons and
        /// Load handlers. The text-box change handlers are added separately in Load.
        /// </summary>
        private void InitializeComponent()
        {
            topPanel = new RadPanel();
            btnOK = new RadButton();
            btnCancel = new RadButton();
            chkBounceProcessingEnabled = new RadCheckBox();
            lblReturnPathAddress = new RadLabel();
            txtReturnPathAddress = new RadTextBoxControl();
            lblBounceProtocol = new RadLabel();
            cboBounceProtocol = new RadDropDownList();
            lblBounceServer = new RadLabel();
            txtBounceServer = new RadTextBoxControl();
            lblBouncePort = new RadLabel();
            txtBouncePort = new RadMaskedEditBox();
            chkBounceUseSSL = new RadCheckBox();
            lblBounceUser = new RadLabel();
            txtBounceUser = new RadTextBoxControl();
            lblBouncePassword = new RadLabel();
            txtBouncePassword = new RadTextBoxControl();
            lblBounceFolder = new RadLabel();
            txtBounceFolder = new RadTextBoxControl();
            chkLeaveMessagesOnServer = new RadCheckBox();

            ((System.ComponentModel.ISupportInitialize)topPanel).BeginInit();
            ((System.ComponentModel.ISupportInitialize)btnOK).BeginInit();
            ((System.ComponentModel.ISupportInitialize)btnCancel).BeginInit();
            ((System.ComponentModel.ISupportInitialize)chkBounceProcessingEnabled).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lblReturnPathAddress).BeginInit();
            ((System.ComponentModel.ISupportInitialize)txtReturnPathAddress).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lblBounceProtocol).BeginInit();
            ((System.ComponentModel.ISupportInitialize)cboBounceProtocol).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lblBounceServer).BeginInit();
            ((System.ComponentModel.ISupportInitialize)txtBounceServer).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lblBouncePort).BeginInit();
            ((System.ComponentModel.ISupportInitialize)txtBouncePort).BeginInit();
            ((System.ComponentModel.ISupportInitialize)chkBounceUseSSL).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lblBounceUser).BeginInit();
            ((System.ComponentModel.ISupportInitialize)txtBounceUser).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lblBouncePassword).BeginInit();
            ((System.ComponentModel.ISupportInitialize)txtBouncePassword).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lblBounceFolder).BeginInit();
            ((System.ComponentModel.ISupportInitialize)txtBounceFolder).BeginInit();
            ((System.ComponentModel.ISupportInitialize)chkLeaveMessagesOnServer).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this).BeginInit();
            SuspendLayout();

            topPanel.Dock = DockStyle.Top;
            topPanel.Location = new System.Drawing.Point(0, 0);
            topPanel.Name = "topPanel";
            topPanel.Padding = new Padding(30, 0, 0, 0);
            topPanel.RootElement.Padding = new Padding(30, 0, 0, 0);
            topPanel.Size = new System.Drawing.Size(842, 110);
            topPanel.TabIndex = 0;
            topPanel.Text = "<html><b>Bounce Mailbox Settings</b><br />&nbsp;&nbsp;&nbsp;Configure the return-path and mailbox used for bounce processing.</html>";

            btnOK.Location = new System.Drawing.Point(554, 577);
            btnOK.Name = "btnOK";
            btnOK.Size = new System.Drawing.Size(124, 37);
            btnOK.TabIndex = 10;
            btnOK.Text = "OK";
            btnOK.Click += btnOK_Click;

            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new System.Drawing.Point(688, 577);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(124, 37);
            btnCancel.TabIndex = 11;
            btnCancel.Text = "Cancel";
            btnCancel.Click += btnCancel_Click;

            chkBounceProcessingEnabled.Location = new System.Drawing.Point(25, 150);
            chkBounceProcessingEnabled.Name = "chkBounceProcessingEnabled";
            chkBounceProcessingEnabled.Size = new System.Drawing.Size(438, 26);
            chkBounceProcessingEnabled.TabIndex = 0;
            chkBounceProcessingEnabled.Text = "Enable bounce mailbox polling for this sending account";
            chkBounceProcessingEnabled.ToggleStateChanged += chkBounceProcessingEnabled_ToggleStateChanged;

            lblReturnPathAddress.AutoSize = false;
            lblReturnPathAddress.Location = new System.Drawing.Point(14, 205);
            lblReturnPathAddress.Name = "lblReturnPathAddress";
            lblReturnPathAddress.Size = new System.Drawing.Size(217, 34);
            lblReturnPathAddress.TabIndex = 100;
            lblReturnPathAddress.Text = "Return-Path Address:";
            lblReturnPathAddress.TextAlignment = System.Drawing.ContentAlignment.MiddleRight;

            txtReturnPathAddress.Location = new System.Drawing.Point(238, 205);
            txtReturnPathAddress.Name = "txtReturnPathAddress";
            txtReturnPathAddress.Size = new System.Drawing.Size(429, 34);
            txtReturnPathAddress.TabIndex = 1;

            lblBounceProtocol.AutoSize = false;
            lblBounceProtocol.Location = new System.Drawing.Point(14, 254);
            lblBounceProtocol.Name = "lblBounceProtocol";
            lblBounceProtocol.Size = new System.Drawing.Size(217, 34);
            lblBounceProtocol.TabIndex = 101;
            lblBounceProtocol.Text = "Protocol:";
            lblBounceProtocol.TextAlignment = System.Drawing.ContentAlignment.MiddleRight;

            cboBounceProtocol.DropDownStyle = RadDropDownStyle.DropDownList;
            cboBounceProtocol.Location = new System.Drawing.Point(238, 256);
            cboBounceProtocol.Name = "cboBounceProtocol";
            cboBounceProtocol.Size = new System.Drawing.Size(282, 27);
            cboBounceProtocol.TabIndex = 2;
            cboBounceProtocol.SelectedIndexChanged += CboBounceProtocol_SelectedIndexChanged;

            lblBounceServer.AutoSize = false;
            lblBounceServer.Location = new System.Drawing.Point(14, 305);
            lblBounceServer.Name = "lblBounceServer";
            lblBounceServer.Size = new System.Drawing.Size(217, 34);
            lblBounceServer.TabIndex = 102;
            lblBounceServer.Text = "Mailbox Server:";
            lblBounceServer.TextAlignment = System.Drawing.ContentAlignment.MiddleRight;

            txtBounceServer.Location = new System.Drawing.Point(238, 302);
            txtBounceServer.Name = "txtBounceServer";
            txtBounceServer.Size = new System.Drawing.Size(282, 34);
            txtBounceServer.TabIndex = 3;

            lblBouncePort.AutoSize = false;
            lblBouncePort.Location = new System.Drawing.Point(554, 306);
            lblBouncePort.Name = "lblBouncePort";
            lblBouncePort.Size = new System.Drawing.Size(52, 26);
            lblBouncePort.TabIndex = 103;
            lblBouncePort.Text = "Port:";
            lblBouncePort.TextAlignment = System.Drawing.ContentAlignment.MiddleRight;

            txtBouncePort.Location = new System.Drawing.Point(608, 306);
            txtBouncePort.MaskType = MaskType.Numeric;
            txtBouncePort.Name = "txtBouncePort";
            txtBouncePort.Size = new System.Drawing.Size(69, 27);
            txtBouncePort.TabIndex = 4;
            txtBouncePort.TabStop = false;
            txtBouncePort.Text = "993";

            chkBounceUseSSL.Location = new System.Drawing.Point(699, 306);
            chkBounceUseSSL.Name = "chkBounceUseSSL";
            chkBounceUseSSL.Size = new System.Drawing.Size(122, 26);
            chkBounceUseSSL.TabIndex = 5;
            chkBounceUseSSL.Text = "Use SSL / TLS";

            lblBounceUser.AutoSize = false;
            lblBounceUser.Location = new System.Drawing.Point(14, 354);
            lblBounceUser.Name = "lblBounceUser";
            lblBounceUser.Size = new System.Drawing.Size(217, 34);
            lblBounceUser.TabIndex = 104;
            lblBounceUser.Text = "User Name:";
            lblBounceUser.TextAlignment = System.Drawing.ContentAlignment.MiddleRight;

            txtBounceUser.Location = new System.Drawing.Point(238, 353);
            txtBounceUser.Name = "txtBounceUser";
            txtBounceUser.Size = new System.Drawing.Size(282, 34);
            txtBounceUser.TabIndex = 6;

            lblBouncePassword.AutoSize = false;
            lblBouncePassword.Location = new System.Drawing.Point(14, 403);
            lblBouncePassword.Name = "lblBouncePassword";
            lblBouncePassword.Size = new System.Drawing.Size(217, 34);
            lblBouncePassword.TabIndex = 105;
            lblBouncePassword.Text = "Password:";
            lblBouncePassword.TextAlignment = System.Drawing.ContentAlignment.MiddleRight;

            txtBouncePassword.Location = new System.Drawing.Point(238, 404);
            txtBouncePassword.Name = "txtBouncePassword";
            txtBouncePassword.PasswordChar = '*';
            txtBouncePassword.Size = new System.Drawing.Size(282, 34);
            txtBouncePassword.TabIndex = 7;

            lblBounceFolder.AutoSize = false;
            lblBounceFolder.Location = new System.Drawing.Point(14, 452);
            lblBounceFolder.Name = "lblBounceFolder";
            lblBounceFolder.Size = new System.Drawing.Size(217, 34);
            lblBounceFolder.TabIndex = 106;
            lblBounceFolder.Text = "Mailbox Folder:";
            lblBounceFolder.TextAlignment = System.Drawing.ContentAlignment.MiddleRight;

            txtBounceFolder.Location = new System.Drawing.Point(238, 455);
            txtBounceFolder.Name = "txtBounceFolder";
            txtBounceFolder.Size = new System.Drawing.Size(282, 34);
            txtBounceFolder.TabIndex = 8;

            chkLeaveMessagesOnServer.Location = new System.Drawing.Point(238, 522);
            chkLeaveMessagesOnServer.Name = "chkLeaveMessagesOnServer";
            chkLeaveMessagesOnServer.Size = new System.Drawing.Size(296, 26);
            chkLeaveMessagesOnServer.TabIndex = 9;
            chkLeaveMessagesOnServer.Text = "Leave processed messages on server";

            AcceptButton = btnOK;
            AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = btnCancel;
            ClientSize = new System.Drawing.Size(842, 632);
            ControlBox = false;
            Controls.Add(topPanel);
            Controls.Add(chkBounceProcessingEnabled);
            Controls.Add(lblReturnPathAddress);
            Controls.Add(txtReturnPathAddress);
            Controls.Add(lblBounceProtocol);
            Controls.Add(cboBounceProtocol);
            Controls.Add(lblBounceServer);
            Controls.Add(txtBounceServer);
            Controls.Add(lblBouncePort);
            Controls.Add(txtBouncePort);
            Controls.Add(chkBounceUseSSL);
            Controls.Add(lblBounceUser);
            Controls.Add(txtBounceUser);
            Controls.Add(lblBouncePassword);
            Controls.Add(txtBouncePassword);
            Controls.Add(lblBounceFolder);
            Controls.Add(txtBounceFolder);
            Controls.Add(chkLeaveMessagesOnServer);
            Controls.Add(btnOK);
            Controls.Add(btnCancel);
            Name = "frmSendAccountBounceSettings";
            RootElement.ApplyShapeToControl = true;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Bounce Mailbox Settings";
            Load += frmSendAccountBounceSettings_Load;
            ((System.ComponentModel.ISupportInitialize)topPanel).EndInit();
            ((System.ComponentModel.ISupportInitialize)btnOK).EndInit();
            ((System.ComponentModel.ISupportInitialize)btnCancel).EndInit();
            ((System.ComponentModel.ISupportInitialize)chkBounceProcessingEnabled).EndInit();
            ((System.ComponentModel.ISupportInitialize)lblReturnPathAddress).EndInit();
            ((System.ComponentModel.ISupportInitialize)txtReturnPathAddress).EndInit();
            ((System.ComponentModel.ISupportInitialize)lblBounceProtocol).EndInit();
            ((System.ComponentModel.ISupportInitialize)cboBounceProtocol).EndInit();
            ((System.ComponentModel.ISupportInitialize)lblBounceServer).EndInit();
            ((System.ComponentModel.ISupportInitialize)txtBounceServer).EndInit();
            ((System.ComponentModel.ISupportInitialize)lblBouncePort).EndInit();
            ((System.ComponentModel.ISupportInitialize)txtBouncePort).EndInit();
            ((System.ComponentModel.ISupportInitialize)chkBounceUseSSL).EndInit();
            ((System.ComponentModel.ISupportInitialize)lblBounceUser).EndInit();
            ((System.ComponentModel.ISupportInitialize)txtBounceUser).EndInit();
            ((System.ComponentModel.ISupportInitialize)lblBouncePassword).EndInit();
            ((System.ComponentModel.ISupportInitialize)txtBouncePassword).EndInit();
            ((System.ComponentModel.ISupportInitialize)lblBounceFolder).EndInit();
            ((System.ComponentModel.ISupportInitialize)txtBounceFolder).EndInit();
            ((System.ComponentModel.ISupportInitialize)chkLeaveMessagesOnServer).EndInit();
            ((System.ComponentModel.ISupportInitialize)this).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
