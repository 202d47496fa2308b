/*
 * Shows the details of an FTPS certificate whose names don't match the host, and records the
 * user's choice in Decision. The constructor fills every label from the FtpsCertificatePromptInfo
 * passed in, so the prompt needs no Load step. Each button sets Decision before closing. The
 * caller must read Decision rather than only DialogResult, because Continue Once and Always Trust
 * both return OK.
 */
using System;
using System.Windows.Forms;
using Telerik.WinControls.UI;
using VirtualMailer.Helpers;
using VirtualMailer.Services;

namespace VirtualMailer
{
    /// <summary>
    /// Asks what to do with an FTPS certificate whose names do not match the FTP host. Decision
    /// stays Cancel unless Continue Once or Always Trust is clicked; the transfer client acts on
    /// it (Always Trust pins the certificate in FtpsCertificateTrustStore).
    /// </summary>
    internal partial class frmFtpsCertificateTrustPrompt : RadForm
    {
        /// <summary>
        /// Closing from the title bar, or by any other path that skips the buttons, leaves this
        /// initial Cancel.
        /// </summary>
        internal FtpsCertificateDecision Decision { get; private set; } = FtpsCertificateDecision.Cancel;

        internal frmFtpsCertificateTrustPrompt(FtpsCertificatePromptInfo promptInfo)
        {
            InitializeComponent();
            TelerikThemeHelper.ConfigureRadFormControls(this);

            lblMessage.Text = "The certificate does not name " + promptInfo.Host + ". Continue only if you know this server.";
            // A missing expiry prints "Unknown"; otherwise the UTC time is shown to the minute in
            // year-month-day order.
            txtDetails.Text =
                "Host: " + promptInfo.Host + ":" + promptInfo.Port + Environment.NewLine +
                "Certificate names: " + promptInfo.CertificateNamesDisplay + Environment.NewLine +
                "Subject: " + promptInfo.Subject + Environment.NewLine +
                "Issuer: " + promptInfo.Issuer + Environment.NewLine +
                "Expires (UTC): " + (promptInfo.NotAfterUtc.HasValue ? promptInfo.NotAfterUtc.Value.ToString("yyyy-MM-dd HH:mm") : "Unknown") + Environment.NewLine +
                "SHA-256 fingerprint: " + promptInfo.FingerprintDisplay + Environment.NewLine +
                "Error: " + promptInfo.PolicyErrorMessage + Environment.NewLine + Environment.NewLine +
                "To avoid this prompt, set the FTP host to a name the certificate holds: " + promptInfo.SuggestedNamesDisplay;
            topPanel.Text = "<html><b>FTPS Certificate Name Mismatch</b><br />&nbsp;&nbsp;&nbsp;" + promptInfo.Host + ":" + promptInfo.Port + "</html>";
            TelerikThemeHelper.ConfigureTopPanel(topPanel);
        }

        private void btnContinueOnce_Click(object sender, EventArgs e)
        {
            Decision = FtpsCertificateDecision.ContinueOnce;
            DialogResult = DialogResult.OK;
            Close();
        }

        private void btnTrustAlways_Click(object sender, EventArgs e)
        {
            Decision = FtpsCertificateDecision.TrustAlways;
            DialogResult = DialogResult.OK;
            Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Runs on a button click and also on Esc, because the designer makes this button the
            // form's CancelButton; the button's own DialogResult.Cancel sets the result.
            Decision = FtpsCertificateDecision.Cancel;
            Close();
        }
    }
}
