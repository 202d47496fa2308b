/*
 * Load fills both boxes from ItemName and ItemDescription and titles the form from editType; OK
 * writes the trimmed text back, sets OKButtonClicked and closes with DialogResult.OK.
 */
using System;
using System.Windows.Forms;
using Telerik.WinControls.UI;
using VirtualMailer.Helpers;

namespace VirtualMailer
{
    /// <summary>
    /// Edits the name and description of a campaign or a mailing list. The caller reads ItemName
    /// and ItemDescription back only when OKButtonClicked is true.
    /// </summary>
    public partial class frmItemProperties : RadForm
    {
        public string ItemName { get; set; } = "";
        public string ItemDescription { get; set; } = "";
        internal EditorObjectType editType { get; set; }
        public bool OKButtonClicked { get; private set; }

        public frmItemProperties()
        {
            InitializeComponent();
            TelerikThemeHelper.ConfigureRadFormControls(this);
        }

        private void frmItemProperties_Load(object sender, EventArgs e)
        {
            // Any editType other than Campaign is titled as a mailing list.
            string itemType = editType == EditorObjectType.Campaign ? "Campaign" : "Mailing List";
            this.Text = itemType + " Properties";
            topPanel.Text = "<html><b>" + itemType + " Properties</b><br />&nbsp;&nbsp;&nbsp;The name and description of this " + itemType.ToLower() + ".</html>";
            TelerikThemeHelper.ConfigureTopPanel(topPanel);

            txtName.Text = ItemName ?? "";
            txtDescription.Text = ItemDescription ?? "";
            // OK stays disabled while the name is empty or whitespace; the handler is attached
            // after the boxes are filled, so the next line sets the starting state.
            txtName.TextChanged += (s, args) => btnOK.Enabled = !string.IsNullOrWhiteSpace(txtName.Text);
            btnOK.Enabled = !string.IsNullOrWhiteSpace(txtName.Text);
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Trimmed, so "  News " comes back as "News".
            ItemName = txtName.Text.Trim();
            ItemDescription = txtDescription.Text.Trim();
            OKButtonClicked = true;
            DialogResult = DialogResult.OK;
            Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Cancel leaves ItemName, ItemDescription and OKButtonClicked as they were.
            Close();
        }
    }
}
