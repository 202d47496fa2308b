namespace VirtualMailer.FormsCampaignHistory
{
    partial class frmBounceReview
    {
        private System.ComponentModel.IContainer components = null;

        private Telerik.WinControls.UI.RadPanel panelTop;


        private System.Windows.Forms.TableLayoutPanel tblTopBar;
        private Telerik.WinControls.UI.RadLabel lblFrom;
        private Telerik.WinControls.UI.RadDateTimePicker dtFrom;
        private Telerik.WinControls.UI.RadLabel lblTo;
        private Telerik.WinControls.UI.RadDateTimePicker dtTo;
        private Telerik.WinControls.UI.RadButton btnRefresh;

        private Telerik.WinControls.UI.RadButton btnOpenContact;
        private Telerik.WinControls.UI.RadButton btnOpenCampaignHistory;

        private Telerik.WinControls.UI.RadButton btnViewRawMime;
        private Telerik.WinControls.UI.RadToggleButton btnToggleFilter;

        private System.Windows.Forms.SplitContainer splitMain;
        private Telerik.WinControls.UI.RadGridView gridBounces;

        private Telerik.WinControls.UI.RadPanel pnlDetails;
        private System.Windows.Forms.TableLayoutPanel tblDetails;
        private Telerik.WinControls.UI.RadLabel lblResolution;
        private Telerik.WinControls.UI.RadLabel lblTechnical;
        private System.Windows.Forms.TextBox txtResolutionSummary;
        private System.Windows.Forms.TextBox txtTechnicalSummary;
        private Telerik.WinControls.UI.RadLabel lblDescription;
        private System.Windows.Forms.TextBox txtDescription;
        private Telerik.WinControls.UI.RadLabel lblMimePreview;
        private System.Windows.Forms.TextBox txtMimePreview;
        private Telerik.WinControls.UI.RadPanel panelHeaderBottom;
        private System.Windows.Forms.Panel panelRightButtons;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmBounceReview));
            this.panelTop = new Telerik.WinControls.UI.RadPanel();
            this.tblTopBar = new System.Windows.Forms.TableLayoutPanel();
            this.lblFrom = new Telerik.WinControls.UI.RadLabel();
            this.dtFrom = new Telerik.WinControls.UI.RadDateTimePicker();
            this.lblTo = new Telerik.WinControls.UI.RadLabel();
            this.dtTo = new Telerik.WinControls.UI.RadDateTimePicker();
            this.btnRefresh = new Telerik.WinControls.UI.RadButton();
            this.panelRightButtons = new System.Windows.Forms.Panel();
            this.btnToggleFilter = new Telerik.WinControls.UI.RadToggleButton();
            this.btnOpenContact = new Telerik.WinControls.UI.RadButton();
            this.btnViewRawMime = new Telerik.WinControls.UI.RadButton();
            this.btnOpenCampaignHistory = new Telerik.WinControls.UI.RadButton();
            this.splitMain = new System.Windows.Forms.SplitContainer();
            this.pnlDetails = new Telerik.WinControls.UI.RadPanel();
            this.tblDetails = new System.Windows.Forms.TableLayoutPanel();
            this.lblResolution = new Telerik.WinControls.UI.RadLabel();
            this.lblTechnical = new Telerik.WinControls.UI.RadLabel();
            this.txtResolutionSummary = new System.Windows.Forms.TextBox();
            this.txtTechnicalSummary = new System.Windows.Forms.TextBox();
            this.lblDescription = new Telerik.WinControls.UI.RadLabel();
            this.txtDescription = new System.Windows.Forms.TextBox();
            this.lblMimePreview = new Telerik.WinControls.UI.RadLabel();
            this.txtMimePreview = new System.Windows.Forms.TextBox();
            this.gridBounces = new Telerik.WinControls.UI.RadGridView();
            this.panelHeaderBottom = new Telerik.WinControls.UI.RadPanel();
            ((System.ComponentModel.ISupportInitialize)(this.panelTop)).BeginInit();
            this.tblTopBar.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lblFrom)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtFrom)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblTo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtTo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnRefresh)).BeginInit();
            this.panelRightButtons.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnToggleFilter)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnOpenContact)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnViewRawMime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnOpenCampaignHistory)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitMain)).BeginInit();
            this.splitMain.Panel2.SuspendLayout();
            this.splitMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pnlDetails)).BeginInit();
            this.pnlDetails.SuspendLayout();
            this.tblDetails.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lblResolution)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblTechnical)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblDescription)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblMimePreview)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridBounces)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridBounces.MasterTemplate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelHeaderBottom)).BeginInit();
            this.panelHeaderBottom.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // panelTop
            // 
            this.panelTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTop.Location = new System.Drawing.Point(0, 0);
            this.panelTop.Name = "panelTop";
            this.panelTop.Padding = new System.Windows.Forms.Padding(30, 0, 0, 0);
            this.panelTop.RootElement.Padding = new System.Windows.Forms.Padding(30, 0, 0, 0);
            this.panelTop.Size = new System.Drawing.Size(1580, 110);
            this.panelTop.TabIndex = 0;
            this.panelTop.Text = "<html><b>Bounce and Suppression Data</b><br />&nbsp;&nbsp;&nbsp;&nbsp;View details" +
    " about campaign emails that bounced</html>";
            this.panelTop.Paint += new System.Windows.Forms.PaintEventHandler(this.panelTop_Paint);
            // 
            // tblTopBar
            // 
            this.tblTopBar.ColumnCount = 6;
            this.tblTopBar.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 55F));
            this.tblTopBar.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 145F));
            this.tblTopBar.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            this.tblTopBar.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 150F));
            this.tblTopBar.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 150F));
            this.tblTopBar.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tblTopBar.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tblTopBar.Controls.Add(this.lblFrom, 0, 0);
            this.tblTopBar.Controls.Add(this.dtFrom, 1, 0);
            this.tblTopBar.Controls.Add(this.lblTo, 2, 0);
            this.tblTopBar.Controls.Add(this.dtTo, 3, 0);
            this.tblTopBar.Controls.Add(this.btnRefresh, 4, 0);
            this.tblTopBar.Controls.Add(this.panelRightButtons, 5, 0);
            this.tblTopBar.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tblTopBar.Location = new System.Drawing.Point(8, 0);
            this.tblTopBar.Margin = new System.Windows.Forms.Padding(0);
            this.tblTopBar.Name = "tblTopBar";
            this.tblTopBar.RowCount = 1;
            this.tblTopBar.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tblTopBar.Size = new System.Drawing.Size(1572, 59);
            this.tblTopBar.TabIndex = 0;
            // 
            // lblFrom
            // 
            this.lblFrom.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lblFrom.ForeColor = System.Drawing.Color.White;
            this.lblFrom.Location = new System.Drawing.Point(4, 16);
            this.lblFrom.Name = "lblFrom";
            this.lblFrom.Size = new System.Drawing.Size(47, 26);
            this.lblFrom.TabIndex = 0;
            this.lblFrom.Text = "From";
            // 
            // dtFrom
            // 
            this.dtFrom.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.dtFrom.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtFrom.Location = new System.Drawing.Point(55, 16);
            this.dtFrom.Margin = new System.Windows.Forms.Padding(0, 0, 8, 0);
            this.dtFrom.Name = "dtFrom";
            this.dtFrom.Size = new System.Drawing.Size(137, 27);
            this.dtFrom.TabIndex = 1;
            this.dtFrom.TabStop = false;
            this.dtFrom.Text = "3/24/2026";
            this.dtFrom.Value = new System.DateTime(2026, 3, 24, 11, 24, 38, 457);
            // 
            // lblTo
            // 
            this.lblTo.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lblTo.ForeColor = System.Drawing.Color.White;
            this.lblTo.Location = new System.Drawing.Point(204, 16);
            this.lblTo.Name = "lblTo";
            this.lblTo.Size = new System.Drawing.Size(27, 26);
            this.lblTo.TabIndex = 2;
            this.lblTo.Text = "To";
            // 
            // dtTo
            // 
            this.dtTo.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.dtTo.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtTo.Location = new System.Drawing.Point(237, 16);
            this.dtTo.Margin = new System.Windows.Forms.Padding(0, 0, 8, 0);
            this.dtTo.Name = "dtTo";
            this.dtTo.Size = new System.Drawing.Size(137, 27);
            this.dtTo.TabIndex = 3;
            this.dtTo.TabStop = false;
            this.dtTo.Text = "3/24/2026";
            this.dtTo.Value = new System.DateTime(2026, 3, 24, 11, 24, 38, 554);
            // 
            // btnRefresh
            // 
            this.btnRefresh.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.btnRefresh.Location = new System.Drawing.Point(400, 10);
            this.btnRefresh.Margin = new System.Windows.Forms.Padding(0, 0, 8, 0);
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Size = new System.Drawing.Size(112, 38);
            this.btnRefresh.TabIndex = 4;
            this.btnRefresh.Text = "Refresh";
            this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
            // 
            // panelRightButtons
            // 
            this.panelRightButtons.Controls.Add(this.btnToggleFilter);
            this.panelRightButtons.Controls.Add(this.btnOpenContact);
            this.panelRightButtons.Controls.Add(this.btnViewRawMime);
            this.panelRightButtons.Controls.Add(this.btnOpenCampaignHistory);
            this.panelRightButtons.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelRightButtons.Location = new System.Drawing.Point(538, 3);
            this.panelRightButtons.Name = "panelRightButtons";
            this.panelRightButtons.Size = new System.Drawing.Size(1031, 53);
            this.panelRightButtons.TabIndex = 8;
            // 
            // btnToggleFilter
            // 
            this.btnToggleFilter.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.btnToggleFilter.Location = new System.Drawing.Point(320, 7);
            this.btnToggleFilter.Margin = new System.Windows.Forms.Padding(0, 0, 8, 0);
            this.btnToggleFilter.Name = "btnToggleFilter";
            this.btnToggleFilter.Size = new System.Drawing.Size(162, 38);
            this.btnToggleFilter.TabIndex = 8;
            this.btnToggleFilter.Text = "Filter Row";
            // 
            // btnOpenContact
            // 
            this.btnOpenContact.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.btnOpenContact.Location = new System.Drawing.Point(498, 7);
            this.btnOpenContact.Margin = new System.Windows.Forms.Padding(0, 0, 8, 0);
            this.btnOpenContact.Name = "btnOpenContact";
            this.btnOpenContact.Size = new System.Drawing.Size(162, 38);
            this.btnOpenContact.TabIndex = 5;
            this.btnOpenContact.Text = "Open Contact";
            this.btnOpenContact.Click += new System.EventHandler(this.btnOpenContact_Click);
            // 
            // btnViewRawMime
            // 
            this.btnViewRawMime.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.btnViewRawMime.Location = new System.Drawing.Point(854, 7);
            this.btnViewRawMime.Margin = new System.Windows.Forms.Padding(0, 0, 8, 0);
            this.btnViewRawMime.Name = "btnViewRawMime";
            this.btnViewRawMime.Size = new System.Drawing.Size(162, 38);
            this.btnViewRawMime.TabIndex = 7;
            this.btnViewRawMime.Text = "View MIME Data";
            this.btnViewRawMime.Click += new System.EventHandler(this.btnViewRawMime_Click);
            // 
            // btnOpenCampaignHistory
            // 
            this.btnOpenCampaignHistory.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.btnOpenCampaignHistory.Location = new System.Drawing.Point(676, 7);
            this.btnOpenCampaignHistory.Margin = new System.Windows.Forms.Padding(0, 0, 8, 0);
            this.btnOpenCampaignHistory.Name = "btnOpenCampaignHistory";
            this.btnOpenCampaignHistory.Size = new System.Drawing.Size(162, 38);
            this.btnOpenCampaignHistory.TabIndex = 6;
            this.btnOpenCampaignHistory.Text = "Campaign History";
            this.btnOpenCampaignHistory.Click += new System.EventHandler(this.btnOpenCampaignHistory_Click);
            // 
            // splitMain
            // 
            this.splitMain.Location = new System.Drawing.Point(12, 1231);
            this.splitMain.Name = "splitMain";
            this.splitMain.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitMain.Panel2
            // 
            this.splitMain.Panel2.Controls.Add(this.pnlDetails);
            this.splitMain.Size = new System.Drawing.Size(1580, 710);
            this.splitMain.SplitterDistance = 536;
            this.splitMain.TabIndex = 1;
            // 
            // pnlDetails
            // 
            this.pnlDetails.Controls.Add(this.tblDetails);
            this.pnlDetails.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlDetails.Location = new System.Drawing.Point(0, 0);
            this.pnlDetails.Name = "pnlDetails";
            this.pnlDetails.Padding = new System.Windows.Forms.Padding(10);
            this.pnlDetails.RootElement.Padding = new System.Windows.Forms.Padding(10);
            this.pnlDetails.Size = new System.Drawing.Size(1580, 170);
            this.pnlDetails.TabIndex = 0;
            this.pnlDetails.Visible = false;
            // 
            // tblDetails
            // 
            this.tblDetails.ColumnCount = 2;
            this.tblDetails.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tblDetails.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tblDetails.Controls.Add(this.lblResolution, 0, 0);
            this.tblDetails.Controls.Add(this.lblTechnical, 1, 0);
            this.tblDetails.Controls.Add(this.txtResolutionSummary, 0, 1);
            this.tblDetails.Controls.Add(this.txtTechnicalSummary, 1, 1);
            this.tblDetails.Controls.Add(this.lblDescription, 0, 2);
            this.tblDetails.Controls.Add(this.txtDescription, 0, 3);
            this.tblDetails.Controls.Add(this.lblMimePreview, 0, 4);
            this.tblDetails.Controls.Add(this.txtMimePreview, 0, 5);
            this.tblDetails.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tblDetails.Location = new System.Drawing.Point(10, 10);
            this.tblDetails.Name = "tblDetails";
            this.tblDetails.RowCount = 6;
            this.tblDetails.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tblDetails.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 72F));
            this.tblDetails.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tblDetails.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 72F));
            this.tblDetails.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tblDetails.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tblDetails.Size = new System.Drawing.Size(1560, 150);
            this.tblDetails.TabIndex = 0;
            // 
            // lblResolution
            // 
            this.lblResolution.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblResolution.Location = new System.Drawing.Point(3, 3);
            this.lblResolution.Name = "lblResolution";
            this.lblResolution.Size = new System.Drawing.Size(150, 26);
            this.lblResolution.TabIndex = 0;
            this.lblResolution.Text = "Contact Resolution";
            // 
            // lblTechnical
            // 
            this.lblTechnical.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblTechnical.Location = new System.Drawing.Point(783, 3);
            this.lblTechnical.Name = "lblTechnical";
            this.lblTechnical.Size = new System.Drawing.Size(117, 26);
            this.lblTechnical.TabIndex = 1;
            this.lblTechnical.Text = "Technical Data";
            // 
            // txtResolutionSummary
            // 
            this.txtResolutionSummary.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtResolutionSummary.Location = new System.Drawing.Point(3, 29);
            this.txtResolutionSummary.Multiline = true;
            this.txtResolutionSummary.Name = "txtResolutionSummary";
            this.txtResolutionSummary.ReadOnly = true;
            this.txtResolutionSummary.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtResolutionSummary.Size = new System.Drawing.Size(774, 66);
            this.txtResolutionSummary.TabIndex = 2;
            // 
            // txtTechnicalSummary
            // 
            this.txtTechnicalSummary.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtTechnicalSummary.Location = new System.Drawing.Point(783, 29);
            this.txtTechnicalSummary.Multiline = true;
            this.txtTechnicalSummary.Name = "txtTechnicalSummary";
            this.txtTechnicalSummary.ReadOnly = true;
            this.txtTechnicalSummary.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtTechnicalSummary.Size = new System.Drawing.Size(774, 66);
            this.txtTechnicalSummary.TabIndex = 3;
            // 
            // lblDescription
            // 
            this.lblDescription.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.tblDetails.SetColumnSpan(this.lblDescription, 2);
            this.lblDescription.Location = new System.Drawing.Point(3, 101);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new System.Drawing.Size(93, 26);
            this.lblDescription.TabIndex = 4;
            this.lblDescription.Text = "Description";
            // 
            // txtDescription
            // 
            this.tblDetails.SetColumnSpan(this.txtDescription, 2);
            this.txtDescription.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtDescription.Location = new System.Drawing.Point(3, 127);
            this.txtDescription.Multiline = true;
            this.txtDescription.Name = "txtDescription";
            this.txtDescription.ReadOnly = true;
            this.txtDescription.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtDescription.Size = new System.Drawing.Size(1554, 66);
            this.txtDescription.TabIndex = 5;
            // 
            // lblMimePreview
            // 
            this.lblMimePreview.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.tblDetails.SetColumnSpan(this.lblMimePreview, 2);
            this.lblMimePreview.Location = new System.Drawing.Point(3, 199);
            this.lblMimePreview.Name = "lblMimePreview";
            this.lblMimePreview.Size = new System.Drawing.Size(150, 26);
            this.lblMimePreview.TabIndex = 6;
            this.lblMimePreview.Text = "Raw MIME Preview";
            // 
            // txtMimePreview
            // 
            this.tblDetails.SetColumnSpan(this.txtMimePreview, 2);
            this.txtMimePreview.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtMimePreview.Font = new System.Drawing.Font("Consolas", 9F);
            this.txtMimePreview.Location = new System.Drawing.Point(3, 225);
            this.txtMimePreview.Multiline = true;
            this.txtMimePreview.Name = "txtMimePreview";
            this.txtMimePreview.ReadOnly = true;
            this.txtMimePreview.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.txtMimePreview.Size = new System.Drawing.Size(1554, 1);
            this.txtMimePreview.TabIndex = 7;
            this.txtMimePreview.WordWrap = false;
            // 
            // gridBounces
            // 
            this.gridBounces.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridBounces.Location = new System.Drawing.Point(0, 169);
            // 
            // gridBounces.MasterTemplate
            // 
            this.gridBounces.MasterTemplate.AllowAddNewRow = false;
            this.gridBounces.MasterTemplate.AllowDeleteRow = false;
            this.gridBounces.MasterTemplate.AllowEditRow = false;
            this.gridBounces.Name = "gridBounces";
            this.gridBounces.Size = new System.Drawing.Size(1580, 824);
            this.gridBounces.TabIndex = 0;
            this.gridBounces.Text = "gridBounces";
            // 
            // panelHeaderBottom
            // 
            this.panelHeaderBottom.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.panelHeaderBottom.Controls.Add(this.tblTopBar);
            this.panelHeaderBottom.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelHeaderBottom.Location = new System.Drawing.Point(0, 110);
            this.panelHeaderBottom.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.panelHeaderBottom.Name = "panelHeaderBottom";
            this.panelHeaderBottom.Padding = new System.Windows.Forms.Padding(8, 0, 0, 0);
            this.panelHeaderBottom.RootElement.Padding = new System.Windows.Forms.Padding(8, 0, 0, 0);
            this.panelHeaderBottom.Size = new System.Drawing.Size(1580, 59);
            this.panelHeaderBottom.TabIndex = 8;
            ((Telerik.WinControls.UI.RadPanelElement)(this.panelHeaderBottom.GetChildAt(0))).Text = "";
            ((Telerik.WinControls.UI.RadPanelElement)(this.panelHeaderBottom.GetChildAt(0))).Padding = new System.Windows.Forms.Padding(8, 0, 0, 0);
            ((Telerik.WinControls.Primitives.BorderPrimitive)(this.panelHeaderBottom.GetChildAt(0).GetChildAt(1))).Visibility = Telerik.WinControls.ElementVisibility.Collapsed;
            ((Telerik.WinControls.Primitives.TextPrimitive)(this.panelHeaderBottom.GetChildAt(0).GetChildAt(2))).ForeColor = System.Drawing.Color.White;
            ((Telerik.WinControls.Primitives.TextPrimitive)(this.panelHeaderBottom.GetChildAt(0).GetChildAt(2))).Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            // 
            // frmBounceReview
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1580, 993);
            this.Controls.Add(this.gridBounces);
            this.Controls.Add(this.panelHeaderBottom);
            this.Controls.Add(this.splitMain);
            this.Controls.Add(this.panelTop);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(1200, 720);
            this.Name = "frmBounceReview";
            this.RootElement.ApplyShapeToControl = true;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Bounce Data";
            ((System.ComponentModel.ISupportInitialize)(this.panelTop)).EndInit();
            this.tblTopBar.ResumeLayout(false);
            this.tblTopBar.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lblFrom)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtFrom)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblTo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtTo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnRefresh)).EndInit();
            this.panelRightButtons.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.btnToggleFilter)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnOpenContact)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnViewRawMime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnOpenCampaignHistory)).EndInit();
            this.splitMain.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitMain)).EndInit();
            this.splitMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pnlDetails)).EndInit();
            this.pnlDetails.ResumeLayout(false);
            this.tblDetails.ResumeLayout(false);
            this.tblDetails.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lblResolution)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblTechnical)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblDescription)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblMimePreview)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridBounces.MasterTemplate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridBounces)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelHeaderBottom)).EndInit();
            this.panelHeaderBottom.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
