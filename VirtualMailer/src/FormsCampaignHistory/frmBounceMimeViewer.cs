using System;
using Telerik.WinControls.UI;
using VirtualMailer.Helpers;

namespace VirtualMailer.FormsCampaignHistory
{
    /// <summary>
    /// Shows the raw MIME of a stored bounce message, read only.
    /// </summary>
    public partial class frmBounceMimeViewer : RadForm
    {
        public frmBounceMimeViewer(string title, string rawMime)
        {
            InitializeComponent();
            TelerikThemeHelper.ConfigureBottomPanel(bottomPanel);
            TelerikThemeHelper.ConfigureRadFormControls(this);
            this.Text = title;
            // Line breaks are normalised so a message stored with bare LFs shows its lines.
            txtMime.Text = (rawMime ?? "").Replace("\r\n", "\n").Replace("\n", Environment.NewLine);
            txtMime.Font = new System.Drawing.Font(System.Drawing.FontFamily.GenericMonospace, 9.5f);
            // The text opens unselected, at its top.
            ActiveControl = btnClose;
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
