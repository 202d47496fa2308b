/*
 * Edits the FTP, FTPS or SFTP upload settings and the tracking URL of the account held by the
 * owning editor form, and starts deployment of the tracking or unsubscribe scripts. Load fills the
 * controls from the owner's EditAccount, adds the protocol choices, applies the license limits and
 * only then subscribes the change handlers. SaveMailAccount writes the trimmed, normalized values
 * back into that same EditAccount object, which both OK and deployment use. A flag shared by the
 * port and protocol handlers makes a protocol change reset the port to its default only until the
 * user types a port.
 */
using System;
using System.Windows.Forms;
using Telerik.WinControls;
using Telerik.WinControls.UI;
using VirtualMailer.Services;
using VirtualMailer.Classes;
using VirtualMailer.Helpers;
using VirtualMailer.Licensing;
using System.Threading.Tasks;

namespace VirtualMailer
{
    /// <summary>
    /// Modal dialog that is expected to be shown with an frmSendAccountEditor as its Owner, because
    /// every read and write goes through that owner's EditAccount.
    /// </summary>
    public class frmSendAccountEditorMore : RadForm
    {
        #region Variables and Properties

        /// <summary>
        /// Set from Owner in Load; it is null until then, so PopulateForm and SaveMailAccount must
        /// not run before Load.
        /// </summary>
        private frmSendAccountEditor parentForm;
        private bool OKButtonClicked { get; set; } = false;
        /// <summary>
        /// True while Load fills the controls, so the handlers that check it ignore programmatic
        /// changes.
        /// </summary>
        private bool FormIsLoading { get; set; } = false;
        /// <summary>
        /// Cleared by PopulateForm and set by any later port text change; while it is true,
        /// changing the protocol leaves the port alone.
        /// </summary>
        private bool ftpPortManuallyEdited = false; // Track if user manually edited port
        /// <summary>
        /// Limits the http warning to one showing for each instance of the form, however many times
        /// the settings are saved.
        /// </summary>
        private bool httpTrackingUrlWarningShown = false;

        // Helper property to determine if user is on Basic License
        private bool IsBasicLicense => !VirtualMailer.Licensing.LicenseManager.CurrentPolicy.AllowTrackOpenRates;

        private Telerik.WinControls.UI.RadButton btnOK;
        private Telerik.WinControls.UI.RadButton btnCancel;
        private Telerik.WinControls.UI.RadButton btnDeployTracking;
        public Telerik.WinControls.UI.RadTextBoxControl txtFTPHost;
        private Telerik.WinControls.UI.RadLabel lblFTPHost;
        public Telerik.WinControls.UI.RadMaskedEditBox txtFTPPort;
        private Telerik.WinControls.UI.RadLabel lblFTPPort;
        public Telerik.WinControls.UI.RadTextBoxControl txtFTPUser;
        private Telerik.WinControls.UI.RadLabel lblFTPUser;
        public Telerik.WinControls.UI.RadTextBoxControl txtFTPPass;
        private Telerik.WinControls.UI.RadLabel lblFTPPass;
        public Telerik.WinControls.UI.RadDropDownList cboFTPProtocol;
        private Telerik.WinControls.UI.RadLabel lblFTPProtocol;
        public Telerik.WinControls.UI.RadTextBoxControl txtFTPWebRoot;
        private Telerik.WinControls.UI.RadLabel lblFTPWebRoot;
        private Telerik.WinControls.UI.RadLabel radLabelTracking;
        private Telerik.WinControls.UI.RadTextBoxControl txtTrackingUrl;
        private Telerik.WinControls.UI.RadLabel radLabelTrackingHint;
        private Telerik.WinControls.UI.RadLabel radLabelTrackingScriptName;
        private Telerik.WinControls.UI.RadTextBoxControl txtTrackingScriptName;
        private Telerik.WinControls.UI.RadPanel topPanel;
        private Telerik.WinControls.UI.RadLabel radLabelPHPHint;
        private System.ComponentModel.IContainer components;

        #endregion

        #region Form load functions

        /// <summary>
        /// Theme and font helpers run after InitializeComponent because they need the controls to
        /// exist; the two hint labels are then set back to the smaller font over the standard one.
        /// </summary>
        public frmSendAccountEditorMore()
        {
            InitializeComponent();
            TelerikThemeHelper.ConfigureTopPanel(topPanel);
            TelerikThemeHelper.ApplyStandardFontRecursive(this, false);
            radLabelPHPHint.Font = AppTheme.SmallerFont;
            radLabelTrackingHint.Font = AppTheme.SmallerFont;
        }

        private void frmMailAccountEditorMore_Load(object sender, EventArgs e)
        {
            FormIsLoading = true;

            // A direct cast, so an owner of any other type throws here and a missing owner leaves
            // parentForm null.
            parentForm = (frmSendAccountEditor)Owner;

            // Populate form
            PopulateForm();

            // FTP Protocol Options
            cboFTPProtocol.Items.Clear();
            // Item values are the integer form of TrackingTransferProtocol, which is what
            // SelectedValue and SaveMailAccount read back.
            cboFTPProtocol.Items.Add(new RadListDataItem("FTPS (Recommended)", (int)TrackingTransferProtocol.Ftps));
            cboFTPProtocol.Items.Add(new RadListDataItem("SFTP (SSH)", (int)TrackingTransferProtocol.Sftp));
            cboFTPProtocol.Items.Add(new RadListDataItem("FTP (Legacy / Insecure)", (int)TrackingTransferProtocol.Ftp));
            // Set before SelectedIndexChanged is subscribed, so choosing the saved protocol does
            // not overwrite the port filled in by PopulateForm.
            cboFTPProtocol.SelectedValue = (int)parentForm.EditAccount.TransferProtocol;

            FormIsLoading = false;

            // Handle license restrictions
            ApplyLicenseState();

            // Bind event handlers
            txtTrackingUrl.TextChanged += IsValidToSave;
            // Handlers are attached after the controls are filled so that loading does not count
            // as a manual port edit or trigger validation early.
            txtTrackingScriptName.TextChanged += IsValidToSave;
            txtFTPPort.TextChanged += TxtFTPPort_TextChanged;
            cboFTPProtocol.SelectedIndexChanged += CboFTPProtocol_SelectedIndexChanged;

            // One call with null arguments sets the initial state of OK from the loaded values.
            IsValidToSave(null, null);
        }

        /// <summary>
        /// For a Basic license, the script name is forced to the default and its controls are
        /// disabled with an explanatory screen tip, and the deploy button is relabelled because
        /// only the unsubscribe script is deployed then; otherwise everything is enabled and the
        /// tips are removed.
        /// </summary>
        private void ApplyLicenseState()
        {
            if (IsBasicLicense)
            {
                txtTrackingScriptName.Text = "pixel_tracking.php";
                txtTrackingScriptName.Enabled = false;
                radLabelTrackingScriptName.Enabled = false;
                radLabelPHPHint.Enabled = false;

                var tooltip = TelerikWinHelper.GetGenericScreenTip();
                tooltip.CaptionLabel.Text = "Professional Feature";
                tooltip.MainTextLabel.Text = "Open logging script naming is available in Professional and Agency licenses.";

                radLabelTrackingScriptName.RootElement.ScreenTip = tooltip;
                radLabelPHPHint.RootElement.ScreenTip = tooltip;
                txtTrackingScriptName.RootElement.ScreenTip = tooltip;

                btnDeployTracking.Text = "Deploy Unsubscribe Script";
            }
            else
            {
                radLabelTrackingScriptName.Enabled = true;
                radLabelPHPHint.Enabled = true;
                txtTrackingScriptName.Enabled = true;

                radLabelTrackingScriptName.RootElement.ScreenTip = null;
                radLabelPHPHint.RootElement.ScreenTip = null;
                txtTrackingScriptName.RootElement.ScreenTip = null;

                btnDeployTracking.Text = "Deploy Tracking Script";
            }
        }

        #endregion

        #region Form functions

        /// <summary>
        /// Copies the controls into EditAccount in field order and returns false if the tracking
        /// URL or the script name does not normalize. Values already assigned before that failure
        /// stay on EditAccount, and any exception is logged and also gives false.
        /// </summary>
        private bool SaveMailAccount()
        {
            bool saveSucceeded = false;

            try
            {
                parentForm.EditAccount.FTPHost = txtFTPHost.Text.Trim();

                // FTP Port fallback
                int port = VirtualMailer.Services.TrackingTransferClient.GetPort(parentForm.EditAccount);
                // A port that parses replaces the default from GetPort; "2121" gives 2121, while
                // empty text keeps whatever GetPort returned for the account.
                if (int.TryParse(txtFTPPort.Text.Trim(), out int parsedPort))
                    port = parsedPort;
                parentForm.EditAccount.FTPPort = port;

                parentForm.EditAccount.FTPUser = txtFTPUser.Text.Trim();
                // The password is stored encrypted, and PopulateForm decrypts it for display.
                parentForm.EditAccount.FTPPassword = Encryption.Encrypt(txtFTPPass.Text.Trim());
                // With no selected item, protocol value 2 is stored.
                parentForm.EditAccount.FTPProtocol = cboFTPProtocol.SelectedItem?.Value != null ? (int)cboFTPProtocol.SelectedItem.Value : 2;
                parentForm.EditAccount.FTPWebRoot = txtFTPWebRoot.Text.Trim();
                string normalizedTrackingUrl = txtTrackingUrl.Text.Trim();
                if (TrackingScriptHelper.TryNormalizeScriptFileName(txtTrackingScriptName.Text.Trim(), out string normalizedPixelScriptName, out _, "pixel_tracking.php") &&
                    normalizedTrackingUrl.EndsWith("/" + normalizedPixelScriptName, StringComparison.OrdinalIgnoreCase))
                {
                    normalizedTrackingUrl = normalizedTrackingUrl.Substring(0, normalizedTrackingUrl.Length - normalizedPixelScriptName.Length);
                }

                if (!TrackingScriptHelper.TryNormalizeTrackingBaseUrl(normalizedTrackingUrl, out string finalTrackingUrl, out _))
                {
                    return false;
                }

                parentForm.EditAccount.TrackingUrl = finalTrackingUrl;
                // Runs only after the URL has been normalized, so the https check sees the value
                // that is stored.
                ShowTrackingUrlHttpsWarningIfNeeded(finalTrackingUrl);

                // A Basic license always stores the default pixel script name, whatever the text
                // box holds.
                if (IsBasicLicense)
                {
                    parentForm.EditAccount.TrackingPixelScriptName = "pixel_tracking.php";
                }
                else
                {
                    if (!TrackingScriptHelper.TryNormalizeScriptFileName(txtTrackingScriptName.Text.Trim(), out string normalizedPixelScriptNameFinal, out _, "pixel_tracking.php"))
                    {
                        return false;
                    }
                    parentForm.EditAccount.TrackingPixelScriptName = normalizedPixelScriptNameFinal;
                }

                // The boolean result is not checked; the name that comes out is stored either way,
                // with "unsubscribe.php" passed as the default.
                TrackingScriptHelper.TryNormalizeScriptFileName(parentForm.EditAccount.UnsubscribeScriptName, out string normalizedUnsubscribeScriptName, out _, "unsubscribe.php");
                parentForm.EditAccount.UnsubscribeScriptName = normalizedUnsubscribeScriptName;

                saveSucceeded = true;
            }
            catch (Exception ex)
            {
                Logging.ErrLogger(ex, "");
            }
            return saveSucceeded;
        }

        /// <summary>
        /// Repeats the URL stripping and normalization from SaveMailAccount without storing
        /// anything, so OK is enabled only when the tracking URL, and for non-Basic licenses the
        /// script name, would pass those checks.
        /// </summary>
        private void IsValidToSave(object sender, EventArgs e)
        {
            bool valid = true;

            string normalizedTrackingUrl = txtTrackingUrl.Text.Trim();
            if (TrackingScriptHelper.TryNormalizeScriptFileName(txtTrackingScriptName.Text.Trim(), out string normalizedPixelScriptName, out _, "pixel_tracking.php") &&
                normalizedTrackingUrl.EndsWith("/" + normalizedPixelScriptName, StringComparison.OrdinalIgnoreCase))
            {
                normalizedTrackingUrl = normalizedTrackingUrl.Substring(0, normalizedTrackingUrl.Length - normalizedPixelScriptName.Length);
            }

            if (!TrackingScriptHelper.TryNormalizeTrackingBaseUrl(normalizedTrackingUrl, out _, out _))
            {
                valid = false;
            }

            if (!IsBasicLicense)
            {
                // Unlike the checks above, this one passes the script name text without trimming
                // it first.
                if (!TrackingScriptHelper.TryNormalizeScriptFileName(txtTrackingScriptName.Text, out _, out _, "pixel_tracking.php"))
                {
                    valid = false;
                }
            }

            btnOK.Enabled = valid;
        }

        /// <summary>
        /// Fills the controls from EditAccount, showing the normalized forms of the URL and the
        /// script name when they normalize and the raw URL or the default script name when they do
        /// not.
        /// </summary>
        internal void PopulateForm()
        {
            txtFTPHost.Text = parentForm.EditAccount.FTPHost;

            // Default the port value based on saved account
            txtFTPPort.Text = VirtualMailer.Services.TrackingTransferClient.GetPort(parentForm.EditAccount).ToString();

            txtFTPUser.Text = parentForm.EditAccount.FTPUser;
            txtFTPPass.Text = Encryption.Decrypt(parentForm.EditAccount.FTPPassword);

            txtFTPWebRoot.Text = parentForm.EditAccount.FTPWebRoot;
            if (TrackingScriptHelper.TryNormalizeTrackingBaseUrl(parentForm.EditAccount.TrackingUrl, out string normalizedTrackingBaseUrl, out _))
            {
                txtTrackingUrl.Text = normalizedTrackingBaseUrl;
            }
            else
            {
                txtTrackingUrl.Text = parentForm.EditAccount.TrackingUrl;
            }
            if (TrackingScriptHelper.TryNormalizeScriptFileName(parentForm.EditAccount.TrackingPixelScriptName, out string normalizedTrackingPixelScriptName, out _, "pixel_tracking.php"))
            {
                txtTrackingScriptName.Text = normalizedTrackingPixelScriptName;
            }
            else
            {
                txtTrackingScriptName.Text = "pixel_tracking.php";
            }

            // Reset the manual edit flag when loading existing data
            ftpPortManuallyEdited = false;
        }

        private void CboFTPProtocol_SelectedIndexChanged(object sender, Telerik.WinControls.UI.Data.PositionChangedEventArgs e)
        {
            // Does nothing while loading, and once the user has typed a port, so a custom port
            // survives a protocol change.
            if (FormIsLoading || ftpPortManuallyEdited)
                return;

            int protocol = cboFTPProtocol.SelectedItem?.Value != null ? (int)cboFTPProtocol.SelectedItem.Value : 2; // Default to FTPS
            if (protocol == (int)TrackingTransferProtocol.Sftp)
            {
                // SFTP gets port 22 and every other choice gets 21. Setting Text can raise
                // TextChanged, which sets the manual-edit flag, so the flag is cleared again
                // below.
                txtFTPPort.Text = "22";
            }
            else
            {
                // FTPS and FTP use port 21
                txtFTPPort.Text = "21";
            }
            // The port set above is a default, not a manual edit.
            ftpPortManuallyEdited = false;
        }

        /// <summary>
        /// Any port text change after loading, whether typed or set by code, sets the flag.
        /// </summary>
        private void TxtFTPPort_TextChanged(object sender, EventArgs e)
        {
            // Mark that the user has manually edited the port, so we don't auto-override it
            if (FormIsLoading)
                return;

            // Once set by the user, the flag stays set until PopulateForm resets it.
            ftpPortManuallyEdited = true;
        }

        #endregion

        #region Buttons

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// The dialog closes even when saving fails, after the error message has been shown.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            if (!SaveMailAccount())
                Common.DisplayAndLogErrorMessage("There was an error saving the Mail Account Info");
            Close();
        }

        /// <summary>
        /// Saves first so that the deployer receives the values now on screen; if saving fails, it
        /// returns without any message.
        /// </summary>
        private async void btnDeployTracking_Click(object sender, EventArgs e)
        {
            // Save current form data to the underlying EditAccount object first
            if (!SaveMailAccount())
                return;

            btnDeployTracking.Enabled = false;
            bool deployPixelTrackingScript = !IsBasicLicense;

            // DeployScript runs on a thread-pool thread. Its overwrite-confirmation callback may
            // therefore be called off the UI thread, and the await resumes on the UI thread to
            // enable the button again.
            var result = await Task.Run(() => TrackingDeployer.DeployScript(parentForm.EditAccount,
                (msg) =>
                {
                    bool confirm = false;
                    if (InvokeRequired)
                    {
                        // Invoke blocks the worker until the user answers, so confirm holds the
                        // answer before it is returned.
                        Invoke(new MethodInvoker(() =>
                        {
                            confirm = MessageBoxHelper.Show(this, msg, "Confirm Overwrite", MessageBoxButtons.YesNo, RadMessageIcon.Question) == DialogResult.Yes;
                        }));
                    }
                    else
                    {
                        confirm = MessageBoxHelper.Show(this, msg, "Confirm Overwrite", MessageBoxButtons.YesNo, RadMessageIcon.Question) == DialogResult.Yes;
                    }
                    return confirm;
                },
                deployPixelTrackingScript,
                PromptForFtpsCertificateDecision
            ));
            
            btnDeployTracking.Enabled = true;

            if (result.Success)
            {
                MessageBoxHelper.Show(result.Message, "Success", MessageBoxButtons.OK, RadMessageIcon.Info);
            }
            else
            {
                // A failure without OfferViewLogs is shown as paused. Any other failure offers to
                // open the log files.
                if (!result.OfferViewLogs)
                {
                    MessageBoxHelper.Show(this, result.Message, "Deployment Paused", MessageBoxButtons.OK, RadMessageIcon.Exclamation);
                }
                else
                {
                    if (MessageBoxHelper.Show(result.Message + "\n\nWould you like to view the log files for more details?", "Deployment Error", MessageBoxButtons.YesNo, RadMessageIcon.Error) == System.Windows.Forms.DialogResult.Yes)
                    {
                        Common.DisplayLogFiles(this);
                    }
                }
            }
        }

        /// <summary>
        /// Shows the certificate trust dialog on the UI thread, using the same blocking Invoke as
        /// the overwrite prompt so the worker receives the user's decision. Cancel is the value
        /// returned unless the dialog provides another.
        /// </summary>
        private FtpsCertificateDecision PromptForFtpsCertificateDecision(FtpsCertificatePromptInfo promptInfo)
        {
            var decision = FtpsCertificateDecision.Cancel;

            Action showPrompt = () =>
            {
                using (var dialog = new frmFtpsCertificateTrustPrompt(promptInfo))
                {
                    dialog.ShowDialog(this);
                    decision = dialog.Decision;
                }
            };

            if (InvokeRequired)
            {
                Invoke(showPrompt);
            }
            else
            {
                showPrompt();
            }

            return decision;
        }

        private void ShowTrackingUrlHttpsWarningIfNeeded(string normalizedTrackingUrl)
        {
            // Empty URLs are skipped, and so is any URL once the warning has already been shown.
            if (httpTrackingUrlWarningShown || string.IsNullOrWhiteSpace(normalizedTrackingUrl))
                return;

            if (TrackingScriptHelper.IsHttpsTrackingBaseUrl(normalizedTrackingUrl))
                return;

            httpTrackingUrlWarningShown = true;

            const string message =
                "The tracking URL is using http:// instead of https://.\n\n" +
                "Virtual Mailer can still use this URL for tracking and unsubscribe links, " +
                "but RFC 8058 one-click unsubscribe headers will not be added for campaigns " +
                "on this account until the tracking URL uses HTTPS.\n\n" +
                "Using HTTPS is recommended and may improve deliverability.";

            MessageBoxHelper.Show(this, message, "HTTPS Recommended", MessageBoxButtons.OK, RadMessageIcon.Exclamation);
        }

        #endregion

        #region designer

        /// <summary>
        /// Releases the container of designer components along with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. Escape closes the form because btnCancel is the CancelButton and has
        /// DialogResult Cancel. The port box uses a numeric mask and is left out of the tab order,
        /// and the Load handler is attached here.
        /// </summary>
        private void InitializeComponent()
        {
            btnOK = new Telerik.WinControls.UI.RadButton();
            btnCancel = new Telerik.WinControls.UI.RadButton();
            btnDeployTracking = new Telerik.WinControls.UI.RadButton();
            lblFTPHost = new Telerik.WinControls.UI.RadLabel();
            txtFTPHost = new Telerik.WinControls.UI.RadTextBoxControl();
            lblFTPPort = new Telerik.WinControls.UI.RadLabel();
            txtFTPPort = new Telerik.WinControls.UI.RadMaskedEditBox();
            lblFTPUser = new Telerik.WinControls.UI.RadLabel();
            txtFTPUser = new Telerik.WinControls.UI.RadTextBoxControl();
            lblFTPPass = new Telerik.WinControls.UI.RadLabel();
            txtFTPPass = new Telerik.WinControls.UI.RadTextBoxControl();
            lblFTPProtocol = new Telerik.WinControls.UI.RadLabel();
            cboFTPProtocol = new Telerik.WinControls.UI.RadDropDownList();
            lblFTPWebRoot = new Telerik.WinControls.UI.RadLabel();
            txtFTPWebRoot = new Telerik.WinControls.UI.RadTextBoxControl();
            radLabelTracking = new Telerik.WinControls.UI.RadLabel();
            txtTrackingUrl = new Telerik.WinControls.UI.RadTextBoxControl();
            radLabelTrackingHint = new Telerik.WinControls.UI.RadLabel();
            radLabelTrackingScriptName = new Telerik.WinControls.UI.RadLabel();
            txtTrackingScriptName = new Telerik.WinControls.UI.RadTextBoxControl();
            topPanel = new Telerik.WinControls.UI.RadPanel();
            radLabelPHPHint = new Telerik.WinControls.UI.RadLabel();
            ((System.ComponentModel.ISupportInitialize)btnOK).BeginInit();
            ((System.ComponentModel.ISupportInitialize)btnCancel).BeginInit();
            ((System.ComponentModel.ISupportInitialize)btnDeployTracking).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lblFTPHost).BeginInit();
            ((System.ComponentModel.ISupportInitialize)txtFTPHost).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lblFTPPort).BeginInit();
            ((System.ComponentModel.ISupportInitialize)txtFTPPort).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lblFTPUser).BeginInit();
            ((System.ComponentModel.ISupportInitialize)txtFTPUser).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lblFTPPass).BeginInit();
            ((System.ComponentModel.ISupportInitialize)txtFTPPass).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lblFTPProtocol).BeginInit();
            ((System.ComponentModel.ISupportInitialize)cboFTPProtocol).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lblFTPWebRoot).BeginInit();
            ((System.ComponentModel.ISupportInitialize)txtFTPWebRoot).BeginInit();
            ((System.ComponentModel.ISupportInitialize)radLabelTracking).BeginInit();
            ((System.ComponentModel.ISupportInitialize)txtTrackingUrl).BeginInit();
            ((System.ComponentModel.ISupportInitialize)radLabelTrackingHint).BeginInit();
            ((System.ComponentModel.ISupportInitialize)radLabelTrackingScriptName).BeginInit();
            ((System.ComponentModel.ISupportInitialize)txtTrackingScriptName).BeginInit();
            ((System.ComponentModel.ISupportInitialize)topPanel).BeginInit();
            ((System.ComponentModel.ISupportInitialize)radLabelPHPHint).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this).BeginInit();
            SuspendLayout();
            // 
            // btnOK
            // 
            btnOK.Location = new System.Drawing.Point(686, 575);
            btnOK.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            btnOK.Name = "btnOK";
            btnOK.Size = new System.Drawing.Size(124, 37);
            btnOK.TabIndex = 15;
            btnOK.Text = "OK";
            btnOK.Click += new System.EventHandler(btnOK_Click);
            // 
            // btnCancel
            // 
            btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            btnCancel.Location = new System.Drawing.Point(820, 575);
            btnCancel.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(124, 37);
            btnCancel.TabIndex = 16;
            btnCancel.Text = "Cancel";
            btnCancel.Click += new System.EventHandler(btnCancel_Click);
            // 
            // btnDeployTracking
            // 
            btnDeployTracking.Location = new System.Drawing.Point(686, 334);
            btnDeployTracking.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            btnDeployTracking.Name = "btnDeployTracking";
            btnDeployTracking.Size = new System.Drawing.Size(258, 37);
            btnDeployTracking.TabIndex = 14;
            btnDeployTracking.Text = "Deploy Tracking Script";
            btnDeployTracking.Click += new System.EventHandler(btnDeployTracking_Click);
            // 
            // lblFTPHost
            // 
            lblFTPHost.AutoSize = false;
            lblFTPHost.Location = new System.Drawing.Point(52, 152);
            lblFTPHost.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            lblFTPHost.Name = "lblFTPHost";
            lblFTPHost.Size = new System.Drawing.Size(200, 34);
            lblFTPHost.TabIndex = 201;
            lblFTPHost.Text = "FTP Host:";
            lblFTPHost.TextAlignment = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtFTPHost
            // 
            txtFTPHost.Location = new System.Drawing.Point(260, 150);
            txtFTPHost.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            txtFTPHost.Name = "txtFTPHost";
            txtFTPHost.Size = new System.Drawing.Size(379, 34);
            txtFTPHost.TabIndex = 6;
            // 
            // lblFTPPort
            // 
            lblFTPPort.AutoSize = false;
            lblFTPPort.Location = new System.Drawing.Point(659, 150);
            lblFTPPort.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            lblFTPPort.Name = "lblFTPPort";
            lblFTPPort.Size = new System.Drawing.Size(43, 26);
            lblFTPPort.TabIndex = 202;
            lblFTPPort.Text = "Port:";
            // 
            // txtFTPPort
            // 
            txtFTPPort.Location = new System.Drawing.Point(711, 150);
            txtFTPPort.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            txtFTPPort.MaskType = Telerik.WinControls.UI.MaskType.Numeric;
            txtFTPPort.Name = "txtFTPPort";
            txtFTPPort.Size = new System.Drawing.Size(69, 27);
            txtFTPPort.TabIndex = 7;
            txtFTPPort.TabStop = false;
            txtFTPPort.Text = "0";
            // 
            // lblFTPUser
            // 
            lblFTPUser.AutoSize = false;
            lblFTPUser.Location = new System.Drawing.Point(52, 195);
            lblFTPUser.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            lblFTPUser.Name = "lblFTPUser";
            lblFTPUser.Size = new System.Drawing.Size(200, 34);
            lblFTPUser.TabIndex = 203;
            lblFTPUser.Text = "User:";
            lblFTPUser.TextAlignment = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtFTPUser
            // 
            txtFTPUser.Location = new System.Drawing.Point(260, 196);
            txtFTPUser.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            txtFTPUser.Name = "txtFTPUser";
            txtFTPUser.Size = new System.Drawing.Size(379, 34);
            txtFTPUser.TabIndex = 8;
            // 
            // lblFTPPass
            // 
            lblFTPPass.AutoSize = false;
            lblFTPPass.Location = new System.Drawing.Point(52, 238);
            lblFTPPass.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            lblFTPPass.Name = "lblFTPPass";
            lblFTPPass.Size = new System.Drawing.Size(200, 34);
            lblFTPPass.TabIndex = 204;
            lblFTPPass.Text = "Password:";
            lblFTPPass.TextAlignment = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtFTPPass
            // 
            txtFTPPass.Location = new System.Drawing.Point(260, 242);
            txtFTPPass.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            txtFTPPass.Name = "txtFTPPass";
            txtFTPPass.PasswordChar = '*';
            txtFTPPass.Size = new System.Drawing.Size(379, 34);
            txtFTPPass.TabIndex = 9;
            // 
            // lblFTPProtocol
            // 
            lblFTPProtocol.AutoSize = false;
            lblFTPProtocol.Location = new System.Drawing.Point(52, 283);
            lblFTPProtocol.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            lblFTPProtocol.Name = "lblFTPProtocol";
            lblFTPProtocol.Size = new System.Drawing.Size(200, 34);
            lblFTPProtocol.TabIndex = 205;
            lblFTPProtocol.Text = "Protocol:";
            lblFTPProtocol.TextAlignment = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cboFTPProtocol
            // 
            cboFTPProtocol.DropDownStyle = Telerik.WinControls.RadDropDownStyle.DropDownList;
            cboFTPProtocol.Location = new System.Drawing.Point(260, 288);
            cboFTPProtocol.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            cboFTPProtocol.Name = "cboFTPProtocol";
            cboFTPProtocol.Size = new System.Drawing.Size(379, 27);
            cboFTPProtocol.TabIndex = 10;
            // 
            // lblFTPWebRoot
            // 
            lblFTPWebRoot.AutoSize = false;
            lblFTPWebRoot.Location = new System.Drawing.Point(52, 430);
            lblFTPWebRoot.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            lblFTPWebRoot.Name = "lblFTPWebRoot";
            lblFTPWebRoot.Size = new System.Drawing.Size(204, 26);
            lblFTPWebRoot.TabIndex = 206;
            lblFTPWebRoot.Text = "FTP Upload Folder:";
            lblFTPWebRoot.TextAlignment = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtFTPWebRoot
            // 
            txtFTPWebRoot.Location = new System.Drawing.Point(260, 428);
            txtFTPWebRoot.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            txtFTPWebRoot.Name = "txtFTPWebRoot";
            txtFTPWebRoot.Size = new System.Drawing.Size(429, 34);
            txtFTPWebRoot.TabIndex = 12;
            // 
            // radLabelTracking
            // 
            radLabelTracking.AutoSize = false;
            radLabelTracking.Location = new System.Drawing.Point(52, 474);
            radLabelTracking.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            radLabelTracking.Name = "radLabelTracking";
            radLabelTracking.Size = new System.Drawing.Size(200, 26);
            radLabelTracking.TabIndex = 210;
            radLabelTracking.Text = "URL to FTP Folder:";
            radLabelTracking.TextAlignment = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtTrackingUrl
            // 
            txtTrackingUrl.Location = new System.Drawing.Point(260, 472);
            txtTrackingUrl.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            txtTrackingUrl.Name = "txtTrackingUrl";
            txtTrackingUrl.Size = new System.Drawing.Size(429, 34);
            txtTrackingUrl.TabIndex = 13;
            // 
            // radLabelTrackingHint
            // 
            radLabelTrackingHint.Font = new System.Drawing.Font("Segoe UI", 7.25F);
            radLabelTrackingHint.Location = new System.Drawing.Point(260, 507);
            radLabelTrackingHint.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            radLabelTrackingHint.Name = "radLabelTrackingHint";
            radLabelTrackingHint.Size = new System.Drawing.Size(379, 23);
            radLabelTrackingHint.TabIndex = 211;
            radLabelTrackingHint.Text = "Example: https://yourdomain.com/tracking/ (folder only)";
            // 
            // radLabelTrackingScriptName
            // 
            radLabelTrackingScriptName.AutoSize = false;
            radLabelTrackingScriptName.Location = new System.Drawing.Point(13, 334);
            radLabelTrackingScriptName.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            radLabelTrackingScriptName.Name = "radLabelTrackingScriptName";
            radLabelTrackingScriptName.Size = new System.Drawing.Size(239, 34);
            radLabelTrackingScriptName.TabIndex = 208;
            radLabelTrackingScriptName.Text = "Logging Script Name:";
            radLabelTrackingScriptName.TextAlignment = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtTrackingScriptName
            // 
            txtTrackingScriptName.Location = new System.Drawing.Point(260, 335);
            txtTrackingScriptName.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            txtTrackingScriptName.Name = "txtTrackingScriptName";
            txtTrackingScriptName.Size = new System.Drawing.Size(379, 34);
            txtTrackingScriptName.TabIndex = 11;
            // 
            // topPanel
            // 
            topPanel.Dock = System.Windows.Forms.DockStyle.Top;
            topPanel.Location = new System.Drawing.Point(0, 0);
            topPanel.Name = "topPanel";
            topPanel.Padding = new System.Windows.Forms.Padding(30, 0, 0, 0);
            topPanel.RootElement.Padding = new System.Windows.Forms.Padding(30, 0, 0, 0);
            topPanel.Size = new System.Drawing.Size(966, 110);
            topPanel.TabIndex = 212;
            topPanel.Text = "<html><b>Tracking & Unsubscribe Deployment</b><br />&nbsp;&nbsp;&nbsp;&nbsp;Tracking, and Unsubscribe script deployment configuration settings.</html>";
            // 
            // radLabelPHPHint
            // 
            radLabelPHPHint.Font = new System.Drawing.Font("Segoe UI", 7.25F);
            radLabelPHPHint.Location = new System.Drawing.Point(260, 371);
            radLabelPHPHint.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            radLabelPHPHint.Name = "radLabelPHPHint";
            radLabelPHPHint.Size = new System.Drawing.Size(264, 23);
            radLabelPHPHint.TabIndex = 211;
            radLabelPHPHint.Text = "Must end with .PHP (Professional Only)";
            // 
            // frmSendAccountEditorMore
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            CancelButton = btnCancel;
            ClientSize = new System.Drawing.Size(966, 630);
            ControlBox = false;
            Controls.Add(topPanel);
            Controls.Add(btnDeployTracking);
            Controls.Add(radLabelPHPHint);
            Controls.Add(radLabelTrackingHint);
            Controls.Add(txtTrackingUrl);
            Controls.Add(radLabelTracking);
            Controls.Add(txtTrackingScriptName);
            Controls.Add(radLabelTrackingScriptName);
            Controls.Add(txtFTPWebRoot);
            Controls.Add(lblFTPWebRoot);
            Controls.Add(cboFTPProtocol);
            Controls.Add(lblFTPProtocol);
            Controls.Add(txtFTPPass);
            Controls.Add(lblFTPPass);
            Controls.Add(txtFTPUser);
            Controls.Add(lblFTPUser);
            Controls.Add(txtFTPPort);
            Controls.Add(lblFTPPort);
            Controls.Add(txtFTPHost);
            Controls.Add(lblFTPHost);
            Controls.Add(btnOK);
            Controls.Add(btnCancel);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmSendAccountEditorMore";
            RootElement.ApplyShapeToControl = true;
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "Advanced Mail Account Settings";
            Load += new System.EventHandler(frmMailAccountEditorMore_Load);
            ((System.ComponentModel.ISupportInitialize)btnOK).EndInit();
            ((System.ComponentModel.ISupportInitialize)btnCancel).EndInit();
            ((System.ComponentModel.ISupportInitialize)btnDeployTracking).EndInit();
            ((System.ComponentModel.ISupportInitialize)lblFTPHost).EndInit();
            ((System.ComponentModel.ISupportInitialize)txtFTPHost).EndInit();
            ((System.ComponentModel.ISupportInitialize)lblFTPPort).EndInit();
            ((System.ComponentModel.ISupportInitialize)txtFTPPort).EndInit();
            ((System.ComponentModel.ISupportInitialize)lblFTPUser).EndInit();
            ((System.ComponentModel.ISupportInitialize)txtFTPUser).EndInit();
            ((System.ComponentModel.ISupportInitialize)lblFTPPass).EndInit();
            ((System.ComponentModel.ISupportInitialize)txtFTPPass).EndInit();
            ((System.ComponentModel.ISupportInitialize)lblFTPProtocol).EndInit();
            ((System.ComponentModel.ISupportInitialize)cboFTPProtocol).EndInit();
            ((System.ComponentModel.ISupportInitialize)lblFTPWebRoot).EndInit();
            ((System.ComponentModel.ISupportInitialize)txtFTPWebRoot).EndInit();
            ((System.ComponentModel.ISupportInitialize)radLabelTracking).EndInit();
            ((System.ComponentModel.ISupportInitialize)txtTrackingUrl).EndInit();
            ((System.ComponentModel.ISupportInitialize)radLabelTrackingHint).EndInit();
            ((System.ComponentModel.ISupportInitialize)radLabelTrackingScriptName).EndInit();
            ((System.ComponentModel.ISupportInitialize)txtTrackingScriptName).EndInit();
            ((System.ComponentModel.ISupportInitialize)topPanel).EndInit();
            ((System.ComponentModel.ISupportInitialize)radLabelPHPHint).EndInit();
            ((System.ComponentModel.ISupportInitialize)this).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
