namespace VirtualMailer
{
    partial class frmMailListEditor
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMailListEditor));
            this.rgvMailListMembers = new Telerik.WinControls.UI.RadGridView();
            this.statusStrip = new Telerik.WinControls.UI.RadStatusStrip();
            this.radLabelDisplayedCount = new Telerik.WinControls.UI.RadLabelElement();
            this.btnMailFilter = new Telerik.WinControls.UI.RadToggleButtonElement();
            this.commandBarStripElement2 = new Telerik.WinControls.UI.CommandBarStripElement();
            this.commandBarRowElement = new Telerik.WinControls.UI.CommandBarRowElement();
            this.stripProperties = new Telerik.WinControls.UI.CommandBarStripElement();
            this.firstSeparator = new Telerik.WinControls.UI.CommandBarSeparator();
            this.cmdBtnProperties = new Telerik.WinControls.UI.CommandBarButton();
            this.cmdBarToggleFilter = new Telerik.WinControls.UI.CommandBarToggleButton();
            this.grpBarSeparator2 = new Telerik.WinControls.UI.CommandBarSeparator();
            this.commandBarStripElement3 = new Telerik.WinControls.UI.CommandBarStripElement();
            this.cmdBarAddMember = new Telerik.WinControls.UI.CommandBarButton();
            this.cmdBarDeleteMember = new Telerik.WinControls.UI.CommandBarButton();
            this.cmdBarEditMember = new Telerik.WinControls.UI.CommandBarButton();
            this.cmdBarToggleEnabled = new Telerik.WinControls.UI.CommandBarButton();
            this.grpBarSeparator4 = new Telerik.WinControls.UI.CommandBarSeparator();
            this.commandBarStripElement4 = new Telerik.WinControls.UI.CommandBarStripElement();
            this.cmdButtonImportContacts = new Telerik.WinControls.UI.CommandBarButton();
            this.grpBarSeparator5 = new Telerik.WinControls.UI.CommandBarSeparator();
            this.commandBarStripElement5 = new Telerik.WinControls.UI.CommandBarStripElement();
            this.cmdImportCSV = new Telerik.WinControls.UI.CommandBarButton();
            this.cmdImportOutlook = new Telerik.WinControls.UI.CommandBarButton();
            this.cmdImportDatabase = new Telerik.WinControls.UI.CommandBarButton();
            this.stripFilter = new Telerik.WinControls.UI.CommandBarStripElement();
            this.cmdBarMailList = new Telerik.WinControls.UI.RadCommandBar();
            this.commandBarButton1 = new Telerik.WinControls.UI.CommandBarButton();
            this.commandBarButton2 = new Telerik.WinControls.UI.CommandBarButton();
            this.commandBarButton3 = new Telerik.WinControls.UI.CommandBarButton();
            this.commandBarSeparator3 = new Telerik.WinControls.UI.CommandBarSeparator();
            this.commandBarToggleButton1 = new Telerik.WinControls.UI.CommandBarToggleButton();
            this.commandBarStripElement1 = new Telerik.WinControls.UI.CommandBarStripElement();
            this.topCommandBarPanel = new System.Windows.Forms.Panel();
            this.bottomCommandBarPanel = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.rgvMailListMembers)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rgvMailListMembers.MasterTemplate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusStrip)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmdBarMailList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // rgvMailListMembers
            // 
            this.rgvMailListMembers.Location = new System.Drawing.Point(0, 409);
            this.rgvMailListMembers.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.rgvMailListMembers.Name = "rgvMailListMembers";
            this.rgvMailListMembers.Size = new System.Drawing.Size(1442, 529);
            this.rgvMailListMembers.TabIndex = 6;
            this.rgvMailListMembers.Text = "radGridView1";
            // 
            // statusStrip
            // 
            this.statusStrip.Items.AddRange(new Telerik.WinControls.RadItem[] {
            this.radLabelDisplayedCount});
            this.statusStrip.Location = new System.Drawing.Point(0, 989);
            this.statusStrip.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.Size = new System.Drawing.Size(1456, 32);
            this.statusStrip.TabIndex = 7;
            this.statusStrip.Text = "radStatusStrip1";
            // 
            // radLabelDisplayedCount
            // 
            this.radLabelDisplayedCount.AccessibleDescription = "displayedCount";
            this.radLabelDisplayedCount.AccessibleName = "displayedCount";
            this.radLabelDisplayedCount.Name = "radLabelDisplayedCount";
            this.statusStrip.SetSpring(this.radLabelDisplayedCount, true);
            this.radLabelDisplayedCount.Text = "displayedCount";
            this.radLabelDisplayedCount.TextWrap = true;
            this.radLabelDisplayedCount.Visibility = Telerik.WinControls.ElementVisibility.Visible;
            // 
            // btnMailFilter
            // 
            this.btnMailFilter.AccessibleDescription = "BCC";
            this.btnMailFilter.AccessibleName = "BCC";
            this.btnMailFilter.AutoSize = false;
            this.btnMailFilter.Bounds = new System.Drawing.Rectangle(0, 0, 49, 62);
            this.btnMailFilter.Image = ((System.Drawing.Image)(resources.GetObject("btnMailFilter.Image")));
            this.btnMailFilter.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnMailFilter.Name = "btnMailFilter";
            this.btnMailFilter.Padding = new System.Windows.Forms.Padding(2, 4, 2, 0);
            this.btnMailFilter.Text = "Filter";
            this.btnMailFilter.TextAlignment = System.Drawing.ContentAlignment.TopCenter;
            this.btnMailFilter.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.btnMailFilter.Visibility = Telerik.WinControls.ElementVisibility.Visible;
            // 
            // commandBarStripElement2
            // 
            this.commandBarStripElement2.DisplayName = "commandBarStripElement2";
            this.commandBarStripElement2.Name = "commandBarStripElement2";
            this.commandBarStripElement2.Text = "";
            // 
            // commandBarRowElement
            // 
            this.commandBarRowElement.MaxSize = new System.Drawing.Size(0, 80);
            this.commandBarRowElement.MinSize = new System.Drawing.Size(25, 25);
            this.commandBarRowElement.Strips.AddRange(new Telerik.WinControls.UI.CommandBarStripElement[] {
            this.stripProperties,
            this.commandBarStripElement3,
            this.commandBarStripElement4,
            this.commandBarStripElement5});
            this.commandBarRowElement.Text = "";
            // 
            // stripProperties
            // 
            this.stripProperties.DisplayName = "commandBarStripElement1";
            this.stripProperties.Items.AddRange(new Telerik.WinControls.UI.RadCommandBarBaseItem[] {
            this.firstSeparator,
            this.cmdBtnProperties,
            this.cmdBarToggleFilter,
            this.grpBarSeparator2});
            this.stripProperties.MinSize = new System.Drawing.Size(30, 70);
            this.stripProperties.Name = "commandBarStripElement1";
            // 
            // firstSeparator
            // 
            this.firstSeparator.AccessibleDescription = "commandBarSeparator1";
            this.firstSeparator.AccessibleName = "commandBarSeparator1";
            this.firstSeparator.DisplayName = "commandBarSeparator1";
            this.firstSeparator.Name = "firstSeparator";
            this.firstSeparator.Visibility = Telerik.WinControls.ElementVisibility.Visible;
            this.firstSeparator.VisibleInOverflowMenu = false;
            // 
            // cmdBtnProperties
            // 
            this.cmdBtnProperties.AccessibleDescription = "Properties";
            this.cmdBtnProperties.AccessibleName = "Properties";
            this.cmdBtnProperties.DisplayName = "commandBarButton4";
            this.cmdBtnProperties.DrawText = true;
            this.cmdBtnProperties.Image = ((System.Drawing.Image)(resources.GetObject("cmdBtnProperties.Image")));
            this.cmdBtnProperties.MinSize = new System.Drawing.Size(65, 80);
            this.cmdBtnProperties.Name = "cmdBtnProperties";
            this.cmdBtnProperties.Padding = new System.Windows.Forms.Padding(0, 10, 0, 10);
            this.cmdBtnProperties.Text = "Properties";
            this.cmdBtnProperties.TextAlignment = System.Drawing.ContentAlignment.BottomCenter;
            this.cmdBtnProperties.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.cmdBtnProperties.Visibility = Telerik.WinControls.ElementVisibility.Visible;
            this.cmdBtnProperties.Click += new System.EventHandler(this.RibbonBarActions);
            // 
            // cmdBarToggleFilter
            // 
            this.cmdBarToggleFilter.AccessibleDescription = "Filter";
            this.cmdBarToggleFilter.AccessibleName = "Filter";
            this.cmdBarToggleFilter.DisplayName = "commandBarToggleButton1";
            this.cmdBarToggleFilter.DrawText = true;
            this.cmdBarToggleFilter.Image = ((System.Drawing.Image)(resources.GetObject("cmdBarToggleFilter.Image")));
            this.cmdBarToggleFilter.MinSize = new System.Drawing.Size(65, 80);
            this.cmdBarToggleFilter.Name = "cmdBarToggleFilter";
            this.cmdBarToggleFilter.Padding = new System.Windows.Forms.Padding(0, 10, 0, 10);
            this.cmdBarToggleFilter.Text = "Filter";
            this.cmdBarToggleFilter.TextAlignment = System.Drawing.ContentAlignment.BottomCenter;
            this.cmdBarToggleFilter.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.cmdBarToggleFilter.Visibility = Telerik.WinControls.ElementVisibility.Visible;
            this.cmdBarToggleFilter.Click += new System.EventHandler(this.RibbonBarActions);
            // 
            // grpBarSeparator2
            // 
            this.grpBarSeparator2.AccessibleDescription = "commandBarSeparator2";
            this.grpBarSeparator2.AccessibleName = "commandBarSeparator2";
            this.grpBarSeparator2.DisplayName = "commandBarSeparator2";
            this.grpBarSeparator2.Name = "grpBarSeparator2";
            this.grpBarSeparator2.Visibility = Telerik.WinControls.ElementVisibility.Visible;
            this.grpBarSeparator2.VisibleInOverflowMenu = false;
            // 
            // commandBarStripElement3
            // 
            this.commandBarStripElement3.DisplayName = "commandBarStripElement3";
            this.commandBarStripElement3.Items.AddRange(new Telerik.WinControls.UI.RadCommandBarBaseItem[] {
            this.cmdBarAddMember,
            this.cmdBarDeleteMember,
            this.cmdBarEditMember,
            this.cmdBarToggleEnabled,
            this.grpBarSeparator4});
            this.commandBarStripElement3.Name = "commandBarStripElement3";
            // 
            // cmdBarAddMember
            // 
            this.cmdBarAddMember.AccessibleDescription = "Add";
            this.cmdBarAddMember.AccessibleName = "Add";
            this.cmdBarAddMember.DisplayName = "commandBarButton4";
            this.cmdBarAddMember.DrawText = true;
            this.cmdBarAddMember.Image = ((System.Drawing.Image)(resources.GetObject("cmdBarAddMember.Image")));
            this.cmdBarAddMember.ImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.cmdBarAddMember.MinSize = new System.Drawing.Size(65, 80);
            this.cmdBarAddMember.Name = "cmdBarAddMember";
            this.cmdBarAddMember.Padding = new System.Windows.Forms.Padding(0, 10, 0, 10);
            this.cmdBarAddMember.Text = "Add";
            this.cmdBarAddMember.TextAlignment = System.Drawing.ContentAlignment.BottomCenter;
            this.cmdBarAddMember.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.cmdBarAddMember.Visibility = Telerik.WinControls.ElementVisibility.Visible;
            this.cmdBarAddMember.Click += new System.EventHandler(this.RibbonBarActions);
            // 
            // cmdBarDeleteMember
            // 
            this.cmdBarDeleteMember.AccessibleDescription = "Delete";
            this.cmdBarDeleteMember.AccessibleName = "Delete";
            this.cmdBarDeleteMember.DisplayName = "commandBarButton5";
            this.cmdBarDeleteMember.DrawText = true;
            this.cmdBarDeleteMember.Image = ((System.Drawing.Image)(resources.GetObject("cmdBarDeleteMember.Image")));
            this.cmdBarDeleteMember.MinSize = new System.Drawing.Size(65, 80);
            this.cmdBarDeleteMember.Name = "cmdBarDeleteMember";
            this.cmdBarDeleteMember.Padding = new System.Windows.Forms.Padding(0, 10, 0, 10);
            this.cmdBarDeleteMember.Text = "Delete";
            this.cmdBarDeleteMember.TextAlignment = System.Drawing.ContentAlignment.BottomCenter;
            this.cmdBarDeleteMember.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.cmdBarDeleteMember.Visibility = Telerik.WinControls.ElementVisibility.Visible;
            this.cmdBarDeleteMember.Click += new System.EventHandler(this.RibbonBarActions);
            // 
            // cmdBarEditMember
            // 
            this.cmdBarEditMember.AccessibleDescription = "Edit";
            this.cmdBarEditMember.AccessibleName = "Edit";
            this.cmdBarEditMember.DisplayName = "commandBarButton6";
            this.cmdBarEditMember.DrawText = true;
            this.cmdBarEditMember.Image = ((System.Drawing.Image)(resources.GetObject("cmdBarEditMember.Image")));
            this.cmdBarEditMember.MinSize = new System.Drawing.Size(65, 80);
            this.cmdBarEditMember.Name = "cmdBarEditMember";
            this.cmdBarEditMember.Padding = new System.Windows.Forms.Padding(0, 10, 0, 10);
            this.cmdBarEditMember.Text = "Edit";
            this.cmdBarEditMember.TextAlignment = System.Drawing.ContentAlignment.BottomCenter;
            this.cmdBarEditMember.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.cmdBarEditMember.Visibility = Telerik.WinControls.ElementVisibility.Visible;
            this.cmdBarEditMember.Click += new System.EventHandler(this.RibbonBarActions);
            // 
            // cmdBarToggleEnabled
            // 
            this.cmdBarToggleEnabled.AccessibleDescription = "Enabled";
            this.cmdBarToggleEnabled.AccessibleName = "Enabled";
            this.cmdBarToggleEnabled.DisplayName = "commandBarButton2";
            this.cmdBarToggleEnabled.DrawText = true;
            this.cmdBarToggleEnabled.Image = ((System.Drawing.Image)(resources.GetObject("cmdBarToggleEnabled.Image")));
            this.cmdBarToggleEnabled.MinSize = new System.Drawing.Size(65, 80);
            this.cmdBarToggleEnabled.Name = "cmdBarToggleEnabled";
            this.cmdBarToggleEnabled.Padding = new System.Windows.Forms.Padding(0, 10, 0, 10);
            this.cmdBarToggleEnabled.Text = "Enabled";
            this.cmdBarToggleEnabled.TextAlignment = System.Drawing.ContentAlignment.BottomCenter;
            this.cmdBarToggleEnabled.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.cmdBarToggleEnabled.Visibility = Telerik.WinControls.ElementVisibility.Visible;
            this.cmdBarToggleEnabled.Click += new System.EventHandler(this.RibbonBarActions);
            // 
            // grpBarSeparator4
            // 
            this.grpBarSeparator4.AccessibleDescription = "commandBarSeparator4";
            this.grpBarSeparator4.AccessibleName = "commandBarSeparator4";
            this.grpBarSeparator4.DisplayName = "commandBarSeparator4";
            this.grpBarSeparator4.Name = "grpBarSeparator4";
            this.grpBarSeparator4.Visibility = Telerik.WinControls.ElementVisibility.Visible;
            this.grpBarSeparator4.VisibleInOverflowMenu = false;
            // 
            // commandBarStripElement4
            // 
            this.commandBarStripElement4.DisplayName = "commandBarStripElement4";
            this.commandBarStripElement4.Items.AddRange(new Telerik.WinControls.UI.RadCommandBarBaseItem[] {
            this.cmdButtonImportContacts,
            this.grpBarSeparator5});
            this.commandBarStripElement4.Name = "commandBarStripElement4";
            // 
            // cmdButtonImportContacts
            // 
            this.cmdButtonImportContacts.AccessibleDescription = "Statistics";
            this.cmdButtonImportContacts.AccessibleName = "Statistics";
            this.cmdButtonImportContacts.DisplayName = "commandBarButton4";
            this.cmdButtonImportContacts.DrawText = true;
            this.cmdButtonImportContacts.Image = ((System.Drawing.Image)(resources.GetObject("cmdButtonImportContacts.Image")));
            this.cmdButtonImportContacts.MinSize = new System.Drawing.Size(65, 80);
            this.cmdButtonImportContacts.Name = "cmdButtonImportContacts";
            this.cmdButtonImportContacts.Padding = new System.Windows.Forms.Padding(0, 10, 0, 10);
            this.cmdButtonImportContacts.Text = "Contacts";
            this.cmdButtonImportContacts.TextAlignment = System.Drawing.ContentAlignment.BottomCenter;
            this.cmdButtonImportContacts.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.cmdButtonImportContacts.Visibility = Telerik.WinControls.ElementVisibility.Visible;
            this.cmdButtonImportContacts.Click += new System.EventHandler(this.RibbonBarActions);
            // 
            // grpBarSeparator5
            // 
            this.grpBarSeparator5.AccessibleDescription = "commandBarSeparator5";
            this.grpBarSeparator5.AccessibleName = "commandBarSeparator5";
            this.grpBarSeparator5.DisplayName = "commandBarSeparator5";
            this.grpBarSeparator5.Name = "grpBarSeparator5";
            this.grpBarSeparator5.Visibility = Telerik.WinControls.ElementVisibility.Visible;
            this.grpBarSeparator5.VisibleInOverflowMenu = false;
            // 
            // commandBarStripElement5
            // 
            this.commandBarStripElement5.DisplayName = "commandBarStripElement5";
            this.commandBarStripElement5.Items.AddRange(new Telerik.WinControls.UI.RadCommandBarBaseItem[] {
            this.cmdImportCSV,
            this.cmdImportOutlook,
            this.cmdImportDatabase});
            this.commandBarStripElement5.Name = "commandBarStripElement5";
            // 
            // cmdImportCSV
            // 
            this.cmdImportCSV.AccessibleDescription = "CSV";
            this.cmdImportCSV.AccessibleName = "CSV";
            this.cmdImportCSV.DisplayName = "commandBarButton5";
            this.cmdImportCSV.DrawText = true;
            this.cmdImportCSV.Image = ((System.Drawing.Image)(resources.GetObject("cmdImportCSV.Image")));
            this.cmdImportCSV.MinSize = new System.Drawing.Size(65, 80);
            this.cmdImportCSV.Name = "cmdImportCSV";
            this.cmdImportCSV.Padding = new System.Windows.Forms.Padding(0, 10, 0, 10);
            this.cmdImportCSV.Text = "Import";
            this.cmdImportCSV.TextAlignment = System.Drawing.ContentAlignment.BottomCenter;
            this.cmdImportCSV.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.cmdImportCSV.Visibility = Telerik.WinControls.ElementVisibility.Visible;
            this.cmdImportCSV.Click += new System.EventHandler(this.RibbonBarActions);
            // 
            // cmdImportOutlook
            // 
            this.cmdImportOutlook.AccessibleDescription = "Outlook";
            this.cmdImportOutlook.AccessibleName = "Outlook";
            this.cmdImportOutlook.DisplayName = "commandBarButton6";
            this.cmdImportOutlook.DrawText = true;
            this.cmdImportOutlook.Image = ((System.Drawing.Image)(resources.GetObject("cmdImportOutlook.Image")));
            this.cmdImportOutlook.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.cmdImportOutlook.ImageLayout = System.Windows.Forms.ImageLayout.None;
            this.cmdImportOutlook.MaxSize = new System.Drawing.Size(0, 0);
            this.cmdImportOutlook.MinSize = new System.Drawing.Size(65, 80);
            this.cmdImportOutlook.Name = "cmdImportOutlook";
            this.cmdImportOutlook.Padding = new System.Windows.Forms.Padding(0, 10, 0, 10);
            this.cmdImportOutlook.Text = "Outlook";
            this.cmdImportOutlook.TextAlignment = System.Drawing.ContentAlignment.BottomCenter;
            this.cmdImportOutlook.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.cmdImportOutlook.Visibility = Telerik.WinControls.ElementVisibility.Visible;
            this.cmdImportOutlook.Click += new System.EventHandler(this.RibbonBarActions);
            // 
            // cmdImportDatabase
            // 
            this.cmdImportDatabase.AccessibleDescription = "Database";
            this.cmdImportDatabase.AccessibleName = "Database";
            this.cmdImportDatabase.DisplayName = "commandBarButton7";
            this.cmdImportDatabase.DrawText = true;
            this.cmdImportDatabase.Image = ((System.Drawing.Image)(resources.GetObject("cmdImportDatabase.Image")));
            this.cmdImportDatabase.MaxSize = new System.Drawing.Size(0, 0);
            this.cmdImportDatabase.MinSize = new System.Drawing.Size(65, 80);
            this.cmdImportDatabase.Name = "cmdImportDatabase";
            this.cmdImportDatabase.Padding = new System.Windows.Forms.Padding(0, 10, 0, 10);
            this.cmdImportDatabase.Text = "Database";
            this.cmdImportDatabase.TextAlignment = System.Drawing.ContentAlignment.BottomCenter;
            this.cmdImportDatabase.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.cmdImportDatabase.Visibility = Telerik.WinControls.ElementVisibility.Visible;
            this.cmdImportDatabase.Click += new System.EventHandler(this.RibbonBarActions);
            // 
            // stripFilter
            // 
            this.stripFilter.DisplayName = "stripFilter";
            // 
            // cmdBarMailList
            // 
            this.cmdBarMailList.Dock = System.Windows.Forms.DockStyle.Top;
            this.cmdBarMailList.ImageScalingSize = new System.Drawing.Size(36, 36);
            this.cmdBarMailList.Location = new System.Drawing.Point(0, 5);
            this.cmdBarMailList.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
            this.cmdBarMailList.Name = "cmdBarMailList";
            this.cmdBarMailList.Rows.AddRange(new Telerik.WinControls.UI.CommandBarRowElement[] {
            this.commandBarRowElement});
            this.cmdBarMailList.Size = new System.Drawing.Size(1456, 80);
            this.cmdBarMailList.TabIndex = 9;
            this.cmdBarMailList.Text = "radCommandBar1";
            // 
            // commandBarButton1
            // 
            this.commandBarButton1.AccessibleDescription = "commandBarButton1";
            this.commandBarButton1.AccessibleName = "commandBarButton1";
            this.commandBarButton1.DisplayName = "commandBarButton1";
            this.commandBarButton1.Image = ((System.Drawing.Image)(resources.GetObject("commandBarButton1.Image")));
            this.commandBarButton1.Name = "commandBarButton1";
            this.commandBarButton1.Text = "commandBarButton1";
            this.commandBarButton1.Visibility = Telerik.WinControls.ElementVisibility.Visible;
            // 
            // commandBarButton2
            // 
            this.commandBarButton2.AccessibleDescription = "commandBarButton2";
            this.commandBarButton2.AccessibleName = "commandBarButton2";
            this.commandBarButton2.DisplayName = "commandBarButton2";
            this.commandBarButton2.Image = ((System.Drawing.Image)(resources.GetObject("commandBarButton2.Image")));
            this.commandBarButton2.Name = "commandBarButton2";
            this.commandBarButton2.Text = "commandBarButton2";
            this.commandBarButton2.Visibility = Telerik.WinControls.ElementVisibility.Visible;
            // 
            // commandBarButton3
            // 
            this.commandBarButton3.AccessibleDescription = "commandBarButton3";
            this.commandBarButton3.AccessibleName = "commandBarButton3";
            this.commandBarButton3.DisplayName = "commandBarButton3";
            this.commandBarButton3.Image = ((System.Drawing.Image)(resources.GetObject("commandBarButton3.Image")));
            this.commandBarButton3.Name = "commandBarButton3";
            this.commandBarButton3.Text = "commandBarButton3";
            this.commandBarButton3.Visibility = Telerik.WinControls.ElementVisibility.Visible;
            // 
            // commandBarSeparator3
            // 
            this.commandBarSeparator3.AccessibleDescription = "commandBarSeparator3";
            this.commandBarSeparator3.AccessibleName = "commandBarSeparator3";
            this.commandBarSeparator3.DisplayName = "commandBarSeparator3";
            this.commandBarSeparator3.Name = "commandBarSeparator3";
            this.commandBarSeparator3.Visibility = Telerik.WinControls.ElementVisibility.Visible;
            this.commandBarSeparator3.VisibleInOverflowMenu = false;
            // 
            // commandBarToggleButton1
            // 
            this.commandBarToggleButton1.AccessibleDescription = "commandBarToggleButton1";
            this.commandBarToggleButton1.AccessibleName = "commandBarToggleButton1";
            this.commandBarToggleButton1.DisplayName = "commandBarToggleButton1";
            this.commandBarToggleButton1.Image = ((System.Drawing.Image)(resources.GetObject("commandBarToggleButton1.Image")));
            this.commandBarToggleButton1.Name = "commandBarToggleButton1";
            this.commandBarToggleButton1.Text = "commandBarToggleButton1";
            this.commandBarToggleButton1.Visibility = Telerik.WinControls.ElementVisibility.Visible;
            // 
            // commandBarStripElement1
            // 
            this.commandBarStripElement1.DisplayName = "commandBarStripElement1";
            this.commandBarStripElement1.Items.AddRange(new Telerik.WinControls.UI.RadCommandBarBaseItem[] {
            this.commandBarButton1,
            this.commandBarButton2,
            this.commandBarButton3,
            this.commandBarSeparator3,
            this.commandBarToggleButton1});
            this.commandBarStripElement1.Name = "commandBarStripElement1";
            // 
            // topCommandBarPanel
            // 
            this.topCommandBarPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.topCommandBarPanel.Location = new System.Drawing.Point(0, 0);
            this.topCommandBarPanel.Name = "topCommandBarPanel";
            this.topCommandBarPanel.Size = new System.Drawing.Size(1456, 5);
            this.topCommandBarPanel.TabIndex = 10;
            // 
            // bottomCommandBarPanel
            // 
            this.bottomCommandBarPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.bottomCommandBarPanel.Location = new System.Drawing.Point(0, 85);
            this.bottomCommandBarPanel.Name = "bottomCommandBarPanel";
            this.bottomCommandBarPanel.Size = new System.Drawing.Size(1456, 5);
            this.bottomCommandBarPanel.TabIndex = 11;
            // 
            // frmMailListEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1456, 1021);
            this.Controls.Add(this.bottomCommandBarPanel);
            this.Controls.Add(this.cmdBarMailList);
            this.Controls.Add(this.topCommandBarPanel);
            this.Controls.Add(this.rgvMailListMembers);
            this.Controls.Add(this.statusStrip);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.IconScaling = Telerik.WinControls.Enumerations.ImageScaling.None;
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.Name = "frmMailListEditor";
            this.RootElement.ApplyShapeToControl = true;
            this.Text = "";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmMailListEditor_FormClosing);
            this.Load += new System.EventHandler(this.frmMailListEditor_Load);
            ((System.ComponentModel.ISupportInitialize)(this.rgvMailListMembers.MasterTemplate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rgvMailListMembers)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusStrip)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmdBarMailList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private Telerik.WinControls.UI.RadGridView rgvMailListMembers;
        private Telerik.WinControls.UI.RadStatusStrip statusStrip;
        private Telerik.WinControls.UI.RadToggleButtonElement btnMailFilter;
        private Telerik.WinControls.UI.CommandBarStripElement commandBarStripElement2;
        private Telerik.WinControls.UI.CommandBarRowElement commandBarRowElement;
        private Telerik.WinControls.UI.CommandBarStripElement stripProperties;
        private Telerik.WinControls.UI.RadCommandBar cmdBarMailList;
        private Telerik.WinControls.UI.CommandBarStripElement stripFilter;
        private Telerik.WinControls.UI.CommandBarToggleButton cmdBarToggleFilter;
        private Telerik.WinControls.UI.CommandBarSeparator grpBarSeparator2;
        private Telerik.WinControls.UI.CommandBarStripElement commandBarStripElement3;
        private Telerik.WinControls.UI.CommandBarButton commandBarButton1;
        private Telerik.WinControls.UI.CommandBarButton commandBarButton2;
        private Telerik.WinControls.UI.CommandBarButton commandBarButton3;
        private Telerik.WinControls.UI.CommandBarSeparator commandBarSeparator3;
        private Telerik.WinControls.UI.CommandBarToggleButton commandBarToggleButton1;
        private Telerik.WinControls.UI.CommandBarStripElement commandBarStripElement1;
        private Telerik.WinControls.UI.CommandBarButton cmdBarAddMember;
        private Telerik.WinControls.UI.CommandBarButton cmdBarDeleteMember;
        private Telerik.WinControls.UI.CommandBarButton cmdBarEditMember;
        private Telerik.WinControls.UI.CommandBarButton cmdBarToggleEnabled;
        private Telerik.WinControls.UI.CommandBarSeparator grpBarSeparator4;
        private Telerik.WinControls.UI.CommandBarStripElement commandBarStripElement4;
        private Telerik.WinControls.UI.CommandBarButton cmdButtonImportContacts;
        private Telerik.WinControls.UI.CommandBarSeparator grpBarSeparator5;
        private Telerik.WinControls.UI.CommandBarStripElement commandBarStripElement5;
        private Telerik.WinControls.UI.CommandBarButton cmdImportCSV;
        private Telerik.WinControls.UI.CommandBarButton cmdImportOutlook;
        private Telerik.WinControls.UI.CommandBarButton cmdImportDatabase;
        private Telerik.WinControls.UI.CommandBarButton cmdBtnProperties;
        private System.Windows.Forms.Panel topCommandBarPanel;
        private System.Windows.Forms.Panel bottomCommandBarPanel;
        private Telerik.WinControls.UI.CommandBarSeparator firstSeparator;
        private Telerik.WinControls.UI.RadLabelElement radLabelDisplayedCount;
    }
}
