using System;
using System.Windows.Forms;
using Telerik.WinControls.UI;
using VirtualMailer.Helpers;
using VirtualMailer.Licensing;

namespace VirtualMailer
{
    /// <summary>
    /// The campaign settings no other screen edits: read and delivery receipts, the unsubscribe
    /// footer's wording and the "Created By" tagline. OK writes them into the campaign passed in
    /// (the editor saves it with the rest) and returns DialogResult.OK.
    /// </summary>
    public partial class frmCampaignAdvancedSettings : RadForm
    {
        private readonly Campaign editCampaign;
        private bool formIsLoading = true;

        public frmCampaignAdvancedSettings(Campaign campaign)
        {
            InitializeComponent();
            editCampaign = campaign;
            TelerikThemeHelper.ConfigureTopPanel(topPanel);
            TelerikThemeHelper.ConfigureRadFormControls(this);
        }

        private void frmCampaignAdvancedSettings_Load(object sender, EventArgs e)
        {
            chkReadReceipt.Checked = editCampaign.MessageRequestReadReceipt;
            chkDeliveryReceipt.Checked = editCampaign.MessageRequestDeliveryReceipt;
            txtUnsubscribePrefix.Text = editCampaign.UnsubscribePrefixText ?? Constants.UnsubscribePrefixText;
            txtUnsubscribeLinkText.Text = editCampaign.UnsubscribeAppendTextLinked ?? Constants.UnsubscribeAppendTextLinked;
            chkCreatedByTagline.Checked = editCampaign.CreatedByTaglineEnabled;
            formIsLoading = false;
        }

        /// <summary>
        /// Removing the tagline is a licence feature: on a tier that requires it the box is ticked
        /// again after the warning.
        /// </summary>
        private void chkCreatedByTagline_ToggleStateChanged(object sender, StateChangedEventArgs args)
        {
            if (formIsLoading || chkCreatedByTagline.Checked)
                return;

            if (!LicenseEnforcer.CanRemoveTagline(this))
                chkCreatedByTagline.Checked = true;
        }

        /// <summary>
        /// Blank footer text falls back to the defaults, so the unsubscribe link always has text.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            editCampaign.MessageRequestReadReceipt = chkReadReceipt.Checked;
            editCampaign.MessageRequestDeliveryReceipt = chkDeliveryReceipt.Checked;
            editCampaign.UnsubscribePrefixText = string.IsNullOrWhiteSpace(txtUnsubscribePrefix.Text) ? Constants.UnsubscribePrefixText : txtUnsubscribePrefix.Text.Trim();
            editCampaign.UnsubscribeAppendTextLinked = string.IsNullOrWhiteSpace(txtUnsubscribeLinkText.Text) ? Constants.UnsubscribeAppendTextLinked : txtUnsubscribeLinkText.Text.Trim();
            editCampaign.CreatedByTaglineEnabled = chkCreatedByTagline.Checked;
            DialogResult = DialogResult.OK;
            Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }
    }
}
