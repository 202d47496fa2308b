using System;
using System.Windows.Forms;
using Telerik.WinControls.UI;
using VirtualMailer.Helpers;

namespace VirtualMailer
{
    /// <summary>
    /// Edits the address and display name of EmailAccount in place. EditorOKButtonClicked is set
    /// on the same object, so callers that keep it can tell OK from Cancel.
    /// </summary>
    public partial class frmEmailProperties : RadForm
    {
        internal EmailProperties EmailAccount { get; set; }
        public string FormTitle { get; set; } = "";
        /// <summary>
        /// Shows the note that a test message goes to this address (the account test).
        /// </summary>
        public bool ShowTestMessage { get; set; }

        public frmEmailProperties()
        {
            InitializeComponent();
            TelerikThemeHelper.ConfigureRadFormControls(this);
        }

        private void frmEmailProperties_Load(object sender, EventArgs e)
        {
            if (EmailAccount == null)
                EmailAccount = new EmailProperties();

            string title = string.IsNullOrWhiteSpace(FormTitle) ? "Email Properties" : FormTitle;
            this.Text = title;
            topPanel.Text = "<html><b>" + title + "</b><br />&nbsp;&nbsp;&nbsp;The e-mail address and the name shown with it.</html>";
            TelerikThemeHelper.ConfigureTopPanel(topPanel);
            lblTestMessage.Visible = ShowTestMessage;

            txtEmail.Text = EmailAccount.Email ?? "";
            txtName.Text = EmailAccount.Name ?? "";
            txtEmail.TextChanged += (s, args) => IsValidToSave();
            IsValidToSave();
        }

        private void IsValidToSave()
        {
            btnOK.Enabled = EmailProperties.IsValidEmail(txtEmail.Text.Trim());
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            EmailAccount.Email = txtEmail.Text.Trim();
            EmailAccount.Name = txtName.Text.Trim();
            EmailAccount.EditorOKButtonClicked = true;
            DialogResult = DialogResult.OK;
            Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            EmailAccount.EditorOKButtonClicked = false;
            Close();
        }
    }
}
