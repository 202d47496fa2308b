namespace VirtualMailer
{
    partial class frmReports
    {
        private System.ComponentModel.IContainer components = null;

        private Telerik.WinControls.UI.RadPanel panelTopSub;
        private System.Windows.Forms.TableLayoutPanel tblTopBar;
        private Telerik.WinControls.UI.RadDropDownList cboZoom;
        private Telerik.WinControls.UI.RadSplitButton btnExport;
        private Telerik.WinControls.UI.RadMenuItem exportPdfItem;
        private Telerik.WinControls.UI.RadMenuItem exportExcelItem;
        private Telerik.WinControls.UI.RadButton btnBounceData;
        private Telerik.WinControls.UI.RadButton btnRefresh;
        private Telerik.WinControls.UI.RadDateTimePicker dtTo;
        private Telerik.WinControls.UI.RadDateTimePicker dtFrom;
        private Telerik.WinControls.UI.RadDropDownList cboCampaign;
        private Telerik.WinControls.UI.RadDropDownList cboScope;

        private Telerik.WinControls.UI.RadSplitContainer radSplitContainerMain;
        private Telerik.WinControls.UI.SplitPanel splitPanelNav;
        private Telerik.WinControls.UI.RadTreeView tvReports;
        private Telerik.WinControls.UI.RadPanel pnlKpis;
        private Telerik.WinControls.UI.RadLabel lblOpenRateValue;
        private Telerik.WinControls.UI.RadLabel lblOpenRate;
        private Telerik.WinControls.UI.RadLabel lblDeliveredValue;
        private Telerik.WinControls.UI.RadLabel lblDelivered;
        private Telerik.WinControls.UI.RadLabel lblSentValue;
        private Telerik.WinControls.UI.RadLabel lblSent;
        private Telerik.WinControls.UI.SplitPanel splitPanelViewer;
        private Telerik.WinControls.UI.RadPanel pnlViewerHost;
        private Telerik.ReportViewer.WinForms.ReportViewer rptMainViewer;
        private System.Windows.Forms.Label label1;
        private Telerik.WinControls.UI.RadMenuItem exportMailItem;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.panelTopSub = new Telerik.WinControls.UI.RadPanel();
            this.tblTopBar = new System.Windows.Forms.TableLayoutPanel();
            this.cboScope = new Telerik.WinControls.UI.RadDropDownList();
            this.cboCampaign = new Telerik.WinControls.UI.RadDropDownList();
            this.dtFrom = new Telerik.WinControls.UI.RadDateTimePicker();
            this.dtTo = new Telerik.WinControls.UI.RadDateTimePicker();
            this.btnBounceData = new Telerik.WinControls.UI.RadButton();
            this.btnRefresh = new Telerik.WinControls.UI.RadButton();
            this.btnExport = new Telerik.WinControls.UI.RadSplitButton();
            this.exportPdfItem = new Telerik.WinControls.UI.RadMenuItem();
            this.exportExcelItem = new Telerik.WinControls.UI.RadMenuItem();
            this.exportMailItem = new Telerik.WinControls.UI.RadMenuItem();
            this.cboZoom = new Telerik.WinControls.UI.RadDropDownList();

            this.radSplitContainerMain = new Telerik.WinControls.UI.RadSplitContainer();
            this.splitPanelNav = new Telerik.WinControls.UI.SplitPanel();
            this.tvReports = new Telerik.WinControls.UI.RadTreeView();
            this.pnlKpis = new Telerik.WinControls.UI.RadPanel();
            this.lblOpenRateValue = new Telerik.WinControls.UI.RadLabel();
            this.lblOpenRate = new Telerik.WinControls.UI.RadLabel();
            this.lblDeliveredValue = new Telerik.WinControls.UI.RadLabel();
            this.lblDelivered = new Telerik.WinControls.UI.RadLabel();
            this.lblSentValue = new Telerik.WinControls.UI.RadLabel();
            this.lblSent = new Telerik.WinControls.UI.RadLabel();
            this.splitPanelViewer = new Telerik.WinControls.UI.SplitPanel();
            this.pnlViewerHost = new Telerik.WinControls.UI.RadPanel();
            this.label1 = new System.Windows.Forms.Label();
            this.rptMainViewer = new Telerik.ReportViewer.WinForms.ReportViewer();
            ((System.ComponentModel.ISupportInitialize)(this.panelTopSub)).BeginInit();
            this.panelTopSub.SuspendLayout();
            this.tblTopBar.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cboScope)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboCampaign)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtFrom)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtTo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnBounceData)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnRefresh)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnExport)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboZoom)).BeginInit();

            ((System.ComponentModel.ISupportInitialize)(this.radSplitContainerMain)).BeginInit();
            this.radSplitContainerMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitPanelNav)).BeginInit();
            this.splitPanelNav.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tvReports)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlKpis)).BeginInit();
            this.pnlKpis.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lblOpenRateValue)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblOpenRate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblDeliveredValue)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblDelivered)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblSentValue)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblSent)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitPanelViewer)).BeginInit();
            this.splitPanelViewer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pnlViewerHost)).BeginInit();
            this.pnlViewerHost.SuspendLayout();
            
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();

            // 
            // panelTopSub
            // 
            this.panelTopSub.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.panelTopSub.Controls.Add(this.tblTopBar);
            this.panelTopSub.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTopSub.Location = new System.Drawing.Point(0, 0);
            this.panelTopSub.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.panelTopSub.Name = "panelTopSub";
            this.panelTopSub.Padding = new System.Windows.Forms.Padding(8, 0, 8, 0);
            this.panelTopSub.RootElement.Padding = new System.Windows.Forms.Padding(8, 0, 8, 0);
            this.panelTopSub.Size = new System.Drawing.Size(1557, 50);
            this.panelTopSub.TabIndex = 8;
            ((Telerik.WinControls.UI.RadPanelElement)(this.panelTopSub.GetChildAt(0))).Text = "";
            this.panelTopSub.GetChildAt(0).Padding = new System.Windows.Forms.Padding(8, 0, 8, 0);
            ((Telerik.WinControls.Primitives.BorderPrimitive)(this.panelTopSub.GetChildAt(0).GetChildAt(1))).Visibility = Telerik.WinControls.ElementVisibility.Collapsed;

            // 
            // tblTopBar
            // 
            this.tblTopBar.ColumnCount = 9;
            this.tblTopBar.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 200F));
            this.tblTopBar.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 200F));
            this.tblTopBar.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 150F));
            this.tblTopBar.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 150F));
            this.tblTopBar.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 135F));
            this.tblTopBar.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tblTopBar.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 125F));
            this.tblTopBar.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 130F));
            this.tblTopBar.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 125F));
            this.tblTopBar.Controls.Add(this.cboScope, 0, 0);
            this.tblTopBar.Controls.Add(this.cboCampaign, 1, 0);
            this.tblTopBar.Controls.Add(this.dtFrom, 2, 0);
            this.tblTopBar.Controls.Add(this.dtTo, 3, 0);
            this.tblTopBar.Controls.Add(this.btnBounceData, 4, 0);
            this.tblTopBar.Controls.Add(this.btnRefresh, 6, 0);
            this.tblTopBar.Controls.Add(this.btnExport, 7, 0);
            this.tblTopBar.Controls.Add(this.cboZoom, 8, 0);
            this.tblTopBar.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tblTopBar.Location = new System.Drawing.Point(8, 0);
            this.tblTopBar.Margin = new System.Windows.Forms.Padding(0);
            this.tblTopBar.Name = "tblTopBar";
            this.tblTopBar.Padding = new System.Windows.Forms.Padding(0, 7, 0, 5);
            this.tblTopBar.RowCount = 1;
            this.tblTopBar.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tblTopBar.Size = new System.Drawing.Size(1541, 50);
            this.tblTopBar.TabIndex = 7;

            // 
            // cboScope
            // 
            this.cboScope.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cboScope.DropDownStyle = Telerik.WinControls.RadDropDownStyle.DropDownList;
            this.cboScope.Location = new System.Drawing.Point(0, 7);
            this.cboScope.Margin = new System.Windows.Forms.Padding(0, 0, 8, 0);
            this.cboScope.Name = "cboScope";
            this.cboScope.Size = new System.Drawing.Size(192, 38);
            this.cboScope.TabIndex = 0;
            this.cboScope.SelectedIndexChanged += new Telerik.WinControls.UI.Data.PositionChangedEventHandler(this.cboScope_SelectedIndexChanged);

            // 
            // cboCampaign
            // 
            this.cboCampaign.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cboCampaign.DropDownStyle = Telerik.WinControls.RadDropDownStyle.DropDownList;
            this.cboCampaign.Enabled = false;
            this.cboCampaign.Location = new System.Drawing.Point(200, 7);
            this.cboCampaign.Margin = new System.Windows.Forms.Padding(0, 0, 8, 0);
            this.cboCampaign.Name = "cboCampaign";
            this.cboCampaign.Size = new System.Drawing.Size(192, 38);
            this.cboCampaign.TabIndex = 1;

            // 
            // dtFrom
            // 
            this.dtFrom.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dtFrom.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtFrom.Location = new System.Drawing.Point(400, 7);
            this.dtFrom.Margin = new System.Windows.Forms.Padding(0, 0, 8, 0);
            this.dtFrom.Name = "dtFrom";
            this.dtFrom.Size = new System.Drawing.Size(142, 38);
            this.dtFrom.TabIndex = 2;
            this.dtFrom.TabStop = false;
            this.dtFrom.Text = "2/14/2026";
            this.dtFrom.Value = new System.DateTime(2026, 2, 14, 11, 26, 9, 365);

            // 
            // dtTo
            // 
            this.dtTo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dtTo.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtTo.Location = new System.Drawing.Point(550, 7);
            this.dtTo.Margin = new System.Windows.Forms.Padding(0, 0, 8, 0);
            this.dtTo.Name = "dtTo";
            this.dtTo.Size = new System.Drawing.Size(142, 38);
            this.dtTo.TabIndex = 3;
            this.dtTo.TabStop = false;
            this.dtTo.Text = "2/14/2026";
            this.dtTo.Value = new System.DateTime(2026, 2, 14, 11, 26, 9, 373);

            // 
            // btnBounceData
            // 
            this.btnBounceData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnBounceData.Location = new System.Drawing.Point(700, 7);
            this.btnBounceData.Margin = new System.Windows.Forms.Padding(0, 0, 8, 0);
            this.btnBounceData.Name = "btnBounceData";
            this.btnBounceData.Size = new System.Drawing.Size(127, 38);
            this.btnBounceData.TabIndex = 4;
            this.btnBounceData.Text = "Bounce Data";
            this.btnBounceData.Click += new System.EventHandler(this.btnBounceData_Click);

            // 
            // btnRefresh
            // 
            this.btnRefresh.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnRefresh.Location = new System.Drawing.Point(1162, 7);
            this.btnRefresh.Margin = new System.Windows.Forms.Padding(0, 0, 8, 0);
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Size = new System.Drawing.Size(117, 38);
            this.btnRefresh.TabIndex = 5;
            this.btnRefresh.Text = "Refresh";
            this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);

            // 
            // btnExport
            // 
            this.btnExport.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnExport.Items.AddRange(new Telerik.WinControls.RadItem[] {
                this.exportPdfItem,
                this.exportExcelItem,
                this.exportMailItem});
            this.btnExport.Location = new System.Drawing.Point(1287, 7);
            this.btnExport.Margin = new System.Windows.Forms.Padding(0, 0, 8, 0);
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new System.Drawing.Size(122, 38);
            this.btnExport.TabIndex = 6;
            this.btnExport.Text = "Export";

            // 
            // exportPdfItem
            // 
            this.exportPdfItem.AccessibleDescription = "PDF";
            this.exportPdfItem.AccessibleName = "PDF";
            this.exportPdfItem.Name = "exportPdfItem";
            this.exportPdfItem.Text = "PDF";
            this.exportPdfItem.Visibility = Telerik.WinControls.ElementVisibility.Visible;

            // 
            // exportExcelItem
            // 
            this.exportExcelItem.AccessibleDescription = "Excel";
            this.exportExcelItem.AccessibleName = "Excel";
            this.exportExcelItem.Name = "exportExcelItem";
            this.exportExcelItem.Text = "Excel";
            this.exportExcelItem.Visibility = Telerik.WinControls.ElementVisibility.Visible;

            // 
            // exportMailItem
            // 
            this.exportMailItem.AccessibleDescription = "Email";
            this.exportMailItem.AccessibleName = "Email";
            this.exportMailItem.Name = "exportMailItem";
            this.exportMailItem.Text = "Email";
            this.exportMailItem.Visibility = Telerik.WinControls.ElementVisibility.Visible;

            // 
            // cboZoom
            // 
            this.cboZoom.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.cboZoom.DropDownStyle = Telerik.WinControls.RadDropDownStyle.DropDownList;
            this.cboZoom.Location = new System.Drawing.Point(1417, 12);
            this.cboZoom.Margin = new System.Windows.Forms.Padding(0);
            this.cboZoom.Name = "cboZoom";
            this.cboZoom.Size = new System.Drawing.Size(125, 27);
            this.cboZoom.TabIndex = 7;

            // 
            // radSplitContainerMain
            // 
            this.radSplitContainerMain.Controls.Add(this.splitPanelNav);
            this.radSplitContainerMain.Controls.Add(this.splitPanelViewer);
            this.radSplitContainerMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.radSplitContainerMain.Location = new System.Drawing.Point(0, 50);
            this.radSplitContainerMain.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.radSplitContainerMain.Name = "radSplitContainerMain";
            this.radSplitContainerMain.RootElement.MinSize = new System.Drawing.Size(25, 25);
            this.radSplitContainerMain.Size = new System.Drawing.Size(1557, 594);
            this.radSplitContainerMain.SplitterWidth = 4;
            this.radSplitContainerMain.TabIndex = 9;
            this.radSplitContainerMain.TabStop = false;

            // 
            // splitPanelNav
            // 
            this.splitPanelNav.Controls.Add(this.tvReports);
            this.splitPanelNav.Controls.Add(this.pnlKpis);
            this.splitPanelNav.Location = new System.Drawing.Point(0, 0);
            this.splitPanelNav.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.splitPanelNav.Name = "splitPanelNav";
            this.splitPanelNav.RootElement.MinSize = new System.Drawing.Size(25, 25);
            this.splitPanelNav.Size = new System.Drawing.Size(497, 594);
            this.splitPanelNav.SizeInfo.AbsoluteSize = new System.Drawing.Size(280, 200);
            this.splitPanelNav.SizeInfo.AutoSizeScale = new System.Drawing.SizeF(-0.18F, 0F);
            this.splitPanelNav.TabIndex = 0;
            this.splitPanelNav.TabStop = false;

            // 
            // tvReports
            // 
            this.tvReports.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tvReports.Location = new System.Drawing.Point(0, 0);
            this.tvReports.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.tvReports.Name = "tvReports";
            this.tvReports.Size = new System.Drawing.Size(497, 474);
            this.tvReports.SpacingBetweenNodes = -1;
            this.tvReports.TabIndex = 0;
            this.tvReports.SelectedNodeChanged += new Telerik.WinControls.UI.RadTreeView.RadTreeViewEventHandler(this.tvReports_SelectedNodeChanged);

            // 
            // pnlKpis
            // 
            this.pnlKpis.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.pnlKpis.Controls.Add(this.lblOpenRateValue);
            this.pnlKpis.Controls.Add(this.lblOpenRate);
            this.pnlKpis.Controls.Add(this.lblDeliveredValue);
            this.pnlKpis.Controls.Add(this.lblDelivered);
            this.pnlKpis.Controls.Add(this.lblSentValue);
            this.pnlKpis.Controls.Add(this.lblSent);
            this.pnlKpis.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlKpis.Location = new System.Drawing.Point(0, 474);
            this.pnlKpis.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.pnlKpis.Name = "pnlKpis";
            this.pnlKpis.Size = new System.Drawing.Size(497, 120);
            this.pnlKpis.TabIndex = 1;
            ((Telerik.WinControls.UI.RadPanelElement)(this.pnlKpis.GetChildAt(0))).Text = "";
            ((Telerik.WinControls.Primitives.BorderPrimitive)(this.pnlKpis.GetChildAt(0).GetChildAt(1))).Visibility = Telerik.WinControls.ElementVisibility.Collapsed;

            // 
            // lblOpenRateValue
            // 
            this.lblOpenRateValue.ForeColor = System.Drawing.Color.White;
            this.lblOpenRateValue.Location = new System.Drawing.Point(142, 78);
            this.lblOpenRateValue.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.lblOpenRateValue.Name = "lblOpenRateValue";
            this.lblOpenRateValue.Size = new System.Drawing.Size(44, 26);
            this.lblOpenRateValue.TabIndex = 5;
            this.lblOpenRateValue.Text = "0.0%";

            // 
            // lblOpenRate
            // 
            this.lblOpenRate.ForeColor = System.Drawing.Color.White;
            this.lblOpenRate.Location = new System.Drawing.Point(12, 78);
            this.lblOpenRate.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.lblOpenRate.Name = "lblOpenRate";
            this.lblOpenRate.Size = new System.Drawing.Size(91, 26);
            this.lblOpenRate.TabIndex = 4;
            this.lblOpenRate.Text = "Open Rate:";

            // 
            // lblDeliveredValue
            // 
            this.lblDeliveredValue.ForeColor = System.Drawing.Color.White;
            this.lblDeliveredValue.Location = new System.Drawing.Point(142, 48);
            this.lblDeliveredValue.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.lblDeliveredValue.Name = "lblDeliveredValue";
            this.lblDeliveredValue.Size = new System.Drawing.Size(17, 26);
            this.lblDeliveredValue.TabIndex = 3;
            this.lblDeliveredValue.Text = "0";

            // 
            // lblDelivered
            // 
            this.lblDelivered.ForeColor = System.Drawing.Color.White;
            this.lblDelivered.Location = new System.Drawing.Point(12, 48);
            this.lblDelivered.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.lblDelivered.Name = "lblDelivered";
            this.lblDelivered.Size = new System.Drawing.Size(83, 26);
            this.lblDelivered.TabIndex = 2;
            this.lblDelivered.Text = "Delivered:";

            // 
            // lblSentValue
            // 
            this.lblSentValue.ForeColor = System.Drawing.Color.White;
            this.lblSentValue.Location = new System.Drawing.Point(142, 18);
            this.lblSentValue.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.lblSentValue.Name = "lblSentValue";
            this.lblSentValue.Size = new System.Drawing.Size(17, 26);
            this.lblSentValue.TabIndex = 1;
            this.lblSentValue.Text = "0";

            // 
            // lblSent
            // 
            this.lblSent.ForeColor = System.Drawing.Color.White;
            this.lblSent.Location = new System.Drawing.Point(12, 18);
            this.lblSent.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.lblSent.Name = "lblSent";
            this.lblSent.Size = new System.Drawing.Size(45, 26);
            this.lblSent.TabIndex = 0;
            this.lblSent.Text = "Sent:";

            // 
            // splitPanelViewer
            // 
            this.splitPanelViewer.Controls.Add(this.pnlViewerHost);
            this.splitPanelViewer.Location = new System.Drawing.Point(501, 0);
            this.splitPanelViewer.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.splitPanelViewer.Name = "splitPanelViewer";
            this.splitPanelViewer.RootElement.MinSize = new System.Drawing.Size(25, 25);
            this.splitPanelViewer.Size = new System.Drawing.Size(1056, 594);
            this.splitPanelViewer.SizeInfo.AutoSizeScale = new System.Drawing.SizeF(0.18F, 0F);
            this.splitPanelViewer.TabIndex = 1;
            this.splitPanelViewer.TabStop = false;

            // 
            // pnlViewerHost
            // 
            this.pnlViewerHost.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.pnlViewerHost.Controls.Add(this.label1);
            this.pnlViewerHost.Controls.Add(this.rptMainViewer);
            this.pnlViewerHost.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlViewerHost.Location = new System.Drawing.Point(0, 0);
            this.pnlViewerHost.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.pnlViewerHost.Name = "pnlViewerHost";
            this.pnlViewerHost.Padding = new System.Windows.Forms.Padding(6);
            this.pnlViewerHost.RootElement.Padding = new System.Windows.Forms.Padding(6);
            this.pnlViewerHost.Size = new System.Drawing.Size(1056, 594);
            this.pnlViewerHost.TabIndex = 0;
            ((Telerik.WinControls.UI.RadPanelElement)(this.pnlViewerHost.GetChildAt(0))).Text = "";
            this.pnlViewerHost.GetChildAt(0).Padding = new System.Windows.Forms.Padding(6);
            ((Telerik.WinControls.Primitives.BorderPrimitive)(this.pnlViewerHost.GetChildAt(0).GetChildAt(1))).Visibility = Telerik.WinControls.ElementVisibility.Collapsed;

            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.BackColor = System.Drawing.Color.White;
            this.label1.Font = new System.Drawing.Font("Segoe UI", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(9, 280);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(1042, 88);
            this.label1.TabIndex = 1;
            this.label1.Text = "Reporting Under Development";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;

            // 
            // rptMainViewer
            // 
            this.rptMainViewer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rptMainViewer.Location = new System.Drawing.Point(6, 6);
            this.rptMainViewer.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.rptMainViewer.Name = "rptMainViewer";
            this.rptMainViewer.Size = new System.Drawing.Size(1044, 582);
            this.rptMainViewer.TabIndex = 0;

            // 
            // frmReports
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1557, 644);
            this.Controls.Add(this.radSplitContainerMain);
            this.Controls.Add(this.panelTopSub);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.Name = "frmReports";
            this.RootElement.ApplyShapeToControl = true;
            this.Text = "frmReports";
            this.Load += new System.EventHandler(this.frmReports_Load);
            ((System.ComponentModel.ISupportInitialize)(this.panelTopSub)).EndInit();
            this.panelTopSub.ResumeLayout(false);
            this.tblTopBar.ResumeLayout(false);
            this.tblTopBar.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cboScope)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboCampaign)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtFrom)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtTo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnBounceData)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnRefresh)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnExport)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboZoom)).EndInit();

            ((System.ComponentModel.ISupportInitialize)(this.radSplitContainerMain)).EndInit();
            this.radSplitContainerMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitPanelNav)).EndInit();
            this.splitPanelNav.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tvReports)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlKpis)).EndInit();
            this.pnlKpis.ResumeLayout(false);
            this.pnlKpis.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lblOpenRateValue)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblOpenRate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblDeliveredValue)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblDelivered)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblSentValue)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblSent)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitPanelViewer)).EndInit();
            this.splitPanelViewer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pnlViewerHost)).EndInit();
            this.pnlViewerHost.ResumeLayout(false);

            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
