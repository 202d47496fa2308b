/*
 * Sets up a reports screen. The constructor styles the tree and KPI labels, and the first Load
 * fills the scope, campaign, date and zoom pickers and a fixed two-group report tree, then locks
 * the screen when the license is basic or missing. Picking a scope toggles the campaign picker,
 * picking a tree node retitles the form, and the bounce button opens or reuses a bounce review
 * window using the current date range.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Telerik.WinControls.UI;
using VirtualMailer.Classes;
using VirtualMailer.FormsCampaignHistory;
using VirtualMailer.Licensing;

namespace VirtualMailer
{
    public partial class frmReports : Telerik.WinControls.UI.RadForm
    {
        /// <summary>
        /// Set on the first Load so that a later Load event does not rebuild the pickers and tree
        /// and discard the user's selections.
        /// </summary>
        private bool _mvpInitialized;

        public frmReports()
        {
            InitializeComponent();

            this.tvReports.ShowLines = false;
            this.tvReports.ShowRootLines = false;
            // Overrides the -1 spacing that InitializeComponent sets, so it must run after that
            // call.
            this.tvReports.SpacingBetweenNodes = 3;
            this.tvReports.ItemHeight = 26;
            this.tvReports.FullRowSelect = true;

            VirtualMailer.Helpers.TelerikThemeHelper.ApplyStandardFontRecursive(this.panelTopSub, false);

            // Apply bold style to KPI labels
            this.lblSentValue.Font = new Font(this.lblSentValue.Font.FontFamily, 12, FontStyle.Bold);
            this.lblDeliveredValue.Font = new Font(this.lblDeliveredValue.Font.FontFamily, 12, FontStyle.Bold);
            this.lblOpenRateValue.Font = new Font(this.lblOpenRateValue.Font.FontFamily, 12, FontStyle.Bold);
        }

        private void frmReports_Load(object sender, EventArgs e)
        {
            if (_mvpInitialized)
            {
                return;
            }

            // Set before any initialization step runs, so a Load raised again during setup returns
            // at once.
            _mvpInitialized = true;

            InitializeTopBar();
            InitializeReportTree();
            this.rptMainViewer.BackColor = this.pnlViewerHost.BackColor;

            // Runs last so that the basic-edition lockdown overrides the enabled states that
            // InitializeTopBar has just set.
            ApplyLicenseState();
        }

        private void ApplyLicenseState()
        {
            var currentLicense = LicenseManager.CurrentLicense;
            // A null license counts as basic, so with no license loaded the reports stay locked.
            bool isBasicEdition = currentLicense == null || currentLicense.Type == LicenseType.Basic;
            if (!isBasicEdition)
            {
                return;
            }

            ApplyBasicEditionTopBarState();
            // Disabling the split container disables the tree and the viewer together; label1 is
            // then raised in front of the viewer to show the message.
            this.radSplitContainerMain.Enabled = false;

            label1.Text = "Professional Version Feature";
            label1.Visible = true;
            label1.BringToFront();
        }

        private void ApplyBasicEditionTopBarState()
        {
            // Walks only the direct children of the top bar, disabling every one except the bounce
            // button, so bounce review stays usable in the basic edition.
            foreach (Control control in this.tblTopBar.Controls)
            {
                if (control == this.btnBounceData)
                {
                    control.Enabled = true;
                    continue;
                }

                control.Enabled = false;
            }
        }

        private void InitializeTopBar()
        {
            this.cboScope.Items.Clear();
            this.cboScope.Items.Add("All Campaigns");
            this.cboScope.Items.Add("Single Campaign");
            // Selecting index 0 raises SelectedIndexChanged, which leaves cboCampaign disabled
            // because "All Campaigns" is not the single scope.
            this.cboScope.SelectedIndex = 0;

            this.cboCampaign.Items.Clear();
            this.cboCampaign.Enabled = false;

            // Gives a 31-day range counted inclusively, from 30 days ago through today.
            dtFrom.Value = DateTime.Today.AddDays(-30);
            dtTo.Value = DateTime.Today;

            // Zoom options
            this.cboZoom.Items.Clear();
            this.cboZoom.Items.Add("50 %");
            this.cboZoom.Items.Add("75 %");
            this.cboZoom.Items.Add("100 %");
            this.cboZoom.Items.Add("125 %");
            this.cboZoom.Items.Add("150 %");
            this.cboZoom.Items.Add("Fit Width");

            // Default selection = 100%
            this.cboZoom.SelectedIndex = 2;
        }

        private void InitializeReportTree()
        {
            this.tvReports.Nodes.Clear();

            RadTreeNode overview = new RadTreeNode("Overview");
            overview.Nodes.Add(new RadTreeNode("Campaign Performance Summary"));
            overview.Nodes.Add(new RadTreeNode("Delivery Health"));

            RadTreeNode campaigns = new RadTreeNode("Campaign Analytics");
            campaigns.Nodes.Add(new RadTreeNode("Opens & Clicks"));
            campaigns.Nodes.Add(new RadTreeNode("Replies"));

            this.tvReports.Nodes.Add(overview);
            this.tvReports.Nodes.Add(campaigns);

            foreach (RadTreeNode node in this.tvReports.Nodes)
            {
                // Only the top-level group nodes get the font, one point larger than the tree's
                // and bold (for example 9 pt becomes 10 pt); child nodes keep the tree font.
                node.Font = new Font(this.tvReports.Font.FontFamily, this.tvReports.Font.Size + 1, FontStyle.Bold);
            }

            this.tvReports.ExpandAll();

            this.pnlKpis.BackColor = AppTheme.BaseDarker;
        }

        private void cboScope_SelectedIndexChanged(object sender, Telerik.WinControls.UI.Data.PositionChangedEventArgs e)
        {
            string selectedScope = this.cboScope.SelectedItem != null
                ? this.cboScope.SelectedItem.Text
                : string.Empty;

            // Matches on display text, ignoring case, so renaming the "Single Campaign" item
            // requires the same change here; a null selection gives an empty string and disables
            // the campaign picker.
            bool isSingle = string.Equals(selectedScope, "Single Campaign", StringComparison.OrdinalIgnoreCase);
            this.cboCampaign.Enabled = isSingle;
        }

        private void tvReports_SelectedNodeChanged(object sender, RadTreeViewEventArgs e)
        {
            if (this.tvReports.SelectedNode == null)
            {
                return;
            }

            // Group nodes retitle the form as well, not just report leaves.
            this.Text = "Reports - " + this.tvReports.SelectedNode.Text;
        }

        private void btnRefresh_Click(object sender, EventArgs e)
        {
        }

        private void btnBounceData_Click(object sender, EventArgs e)
        {
            try
            {
                // Reuses the first open bounce review window, so repeated clicks restore it, push
                // the current range and refresh it instead of opening another.
                frmBounceReview existingForm = Application.OpenForms
                    .OfType<frmBounceReview>()
                    .FirstOrDefault();

                if (existingForm != null)
                {
                    existingForm.WindowState = FormWindowState.Normal;
                    existingForm.SetDateRange(dtFrom.Value.Date, dtTo.Value.Date, refresh: true);
                    existingForm.Activate();
                    return;
                }

                // Passing .Date drops the time of day, so the range covers whole days.
                frmBounceReview form = new frmBounceReview(dtFrom.Value.Date, dtTo.Value.Date);
                form.StartPosition = FormStartPosition.CenterParent;
                form.Show(Program.MainForm);
            }
            catch (Exception ex)
            {
                // Any failure while finding or opening the window is logged and shown here rather
                // than escaping the click handler.
                Common.DisplayAndLogException(ex, "opening Bounce Data review");
            }
        }
    }
}
