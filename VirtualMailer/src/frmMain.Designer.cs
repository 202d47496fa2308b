namespace VirtualMailer
{
    partial class frmMain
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMain));
            this.customShape1 = new Telerik.WinControls.OldShapeEditor.CustomShape();
            this.MainPanel = new Telerik.WinControls.UI.RadPanel();
            this.radThemeManager = new Telerik.WinControls.RadThemeManager();
            this.PanoramaTop = new Telerik.WinControls.UI.RadPanorama();
            this.tileGroupElement1 = new Telerik.WinControls.UI.TileGroupElement();
            this.tileMailAccounts = new Telerik.WinControls.UI.RadTileElement();
            this.tileCampaigns = new Telerik.WinControls.UI.RadTileElement();
            this.tileTemplates = new Telerik.WinControls.UI.RadTileElement();
            this.tileMailLists = new Telerik.WinControls.UI.RadTileElement();
            this.tileContacts = new Telerik.WinControls.UI.RadTileElement();
            this.tileReports = new Telerik.WinControls.UI.RadTileElement();
            this.tileSettings = new Telerik.WinControls.UI.RadTileElement();
            this.trayContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mnuTrayRestore = new System.Windows.Forms.ToolStripMenuItem();
            this.notifyIconTray = new System.Windows.Forms.NotifyIcon(this.components);
            this.trayContextMenu.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.MainPanel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PanoramaTop)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // customShape1
            // 
            this.customShape1.Dimension = new System.Drawing.Rectangle(0, 0, 0, 0);
            // 
            // MainPanel
            // 
            this.MainPanel.Location = new System.Drawing.Point(31, 321);
            this.MainPanel.Name = "MainPanel";
            this.MainPanel.Size = new System.Drawing.Size(876, 243);
            this.MainPanel.TabIndex = 22;
            this.MainPanel.ThemeName = "VisualStudio2012Dark";
            // 
            // PanoramaTop
            // 
            this.PanoramaTop.AllowDragDrop = false;
            this.PanoramaTop.AutoArrangeNewTiles = false;
            this.PanoramaTop.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("PanoramaTop.BackgroundImage")));
            this.PanoramaTop.CellSize = new System.Drawing.Size(120, 120);
            this.PanoramaTop.Groups.AddRange(new Telerik.WinControls.RadItem[] {
            this.tileGroupElement1});
            this.PanoramaTop.Items.AddRange(new Telerik.WinControls.RadItem[] {
            this.tileMailAccounts,
            this.tileCampaigns,
            this.tileTemplates,
            this.tileMailLists,
            this.tileContacts,
            this.tileReports,
            this.tileSettings});
            this.PanoramaTop.Location = new System.Drawing.Point(12, 54);
            this.PanoramaTop.Margin = new System.Windows.Forms.Padding(0);
            this.PanoramaTop.Name = "PanoramaTop";
            this.PanoramaTop.Padding = new System.Windows.Forms.Padding(3);
            this.PanoramaTop.RootElement.Padding = new System.Windows.Forms.Padding(3);
            this.PanoramaTop.Size = new System.Drawing.Size(996, 176);
            this.PanoramaTop.TabIndex = 23;
            this.PanoramaTop.ThemeName = "VisualStudio2012Dark";
            ((Telerik.WinControls.UI.RadPanoramaElement)(this.PanoramaTop.GetChildAt(0))).Padding = new System.Windows.Forms.Padding(15, 15, 0, 0);
            // 
            // tileGroupElement1
            // 
            this.tileGroupElement1.AccessibleDescription = "tileGroupElement1";
            this.tileGroupElement1.AccessibleName = "tileGroupElement1";
            this.tileGroupElement1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(183)))), ((int)(((byte)(33)))), ((int)(((byte)(33)))));
            this.tileGroupElement1.Name = "tileGroupElement1";
            this.tileGroupElement1.Text = "tileGroupElement1";
            this.tileGroupElement1.Visibility = Telerik.WinControls.ElementVisibility.Visible;
            // 
            // tileMailAccounts
            // 
            this.tileMailAccounts.AccessibleDescription = "tileMailAccounts";
            this.tileMailAccounts.AccessibleName = "tileMailAccounts";
            this.tileMailAccounts.AutoSize = false;
            this.tileMailAccounts.Bounds = new System.Drawing.Rectangle(0, 0, 120, 120);
            this.tileMailAccounts.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tileMailAccounts.Image = ((System.Drawing.Image)(resources.GetObject("tileMailAccounts.Image")));
            this.tileMailAccounts.ImageAlignment = System.Drawing.ContentAlignment.TopCenter;
            this.tileMailAccounts.ImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.tileMailAccounts.ImageTransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.tileMailAccounts.Margin = new System.Windows.Forms.Padding(0);
            this.tileMailAccounts.MaxSize = new System.Drawing.Size(0, 0);
            this.tileMailAccounts.MinSize = new System.Drawing.Size(0, 0);
            this.tileMailAccounts.Name = "tileMailAccounts";
            this.tileMailAccounts.NumberOfColors = 1;
            this.tileMailAccounts.Padding = new System.Windows.Forms.Padding(0);
            this.tileMailAccounts.Text = "Mail Accounts";
            this.tileMailAccounts.TextAlignment = System.Drawing.ContentAlignment.BottomLeft;
            this.tileMailAccounts.ToolTipText = " Mail Accounts ";
            this.tileMailAccounts.Visibility = Telerik.WinControls.ElementVisibility.Visible;
            // 
            // tileCampaigns
            // 
            this.tileCampaigns.AccessibleDescription = "Campaigns";
            this.tileCampaigns.AccessibleName = "Campaigns";
            this.tileCampaigns.AutoSize = false;
            this.tileCampaigns.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(106)))), ((int)(((byte)(161)))), ((int)(((byte)(227)))));
            this.tileCampaigns.Bounds = new System.Drawing.Rectangle(0, 0, 120, 120);
            this.tileCampaigns.Column = 1;
            this.tileCampaigns.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tileCampaigns.Image = ((System.Drawing.Image)(resources.GetObject("tileCampaigns.Image")));
            this.tileCampaigns.ImageAlignment = System.Drawing.ContentAlignment.TopCenter;
            this.tileCampaigns.ImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.tileCampaigns.ImageTransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.tileCampaigns.Margin = new System.Windows.Forms.Padding(0);
            this.tileCampaigns.Name = "tileCampaigns";
            this.tileCampaigns.NumberOfColors = 1;
            this.tileCampaigns.Padding = new System.Windows.Forms.Padding(0);
            this.tileCampaigns.Text = "Campaigns";
            this.tileCampaigns.TextAlignment = System.Drawing.ContentAlignment.BottomLeft;
            this.tileCampaigns.Visibility = Telerik.WinControls.ElementVisibility.Visible;
            // 
            // tileTemplates
            // 
            this.tileTemplates.AccessibleDescription = "Templates";
            this.tileTemplates.AccessibleName = "Templates";
            this.tileTemplates.AutoSize = false;
            this.tileTemplates.Bounds = new System.Drawing.Rectangle(0, 0, 120, 120);
            this.tileTemplates.Column = 2;
            this.tileTemplates.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tileTemplates.Image = ((System.Drawing.Image)(resources.GetObject("tileTemplates.Image")));
            this.tileTemplates.ImageAlignment = System.Drawing.ContentAlignment.TopCenter;
            this.tileTemplates.ImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.tileTemplates.ImageTransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.tileTemplates.Margin = new System.Windows.Forms.Padding(0);
            this.tileTemplates.Name = "tileTemplates";
            this.tileTemplates.NumberOfColors = 1;
            this.tileTemplates.Padding = new System.Windows.Forms.Padding(0);
            this.tileTemplates.Text = "Templates";
            this.tileTemplates.TextAlignment = System.Drawing.ContentAlignment.BottomLeft;
            this.tileTemplates.Visibility = Telerik.WinControls.ElementVisibility.Visible;
            // 
            // tileMailLists
            // 
            this.tileMailLists.AccessibleDescription = "Mail Lists";
            this.tileMailLists.AccessibleName = "Mail Lists";
            this.tileMailLists.AutoSize = false;
            this.tileMailLists.Bounds = new System.Drawing.Rectangle(0, 0, 120, 120);
            this.tileMailLists.Column = 3;
            this.tileMailLists.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tileMailLists.Image = ((System.Drawing.Image)(resources.GetObject("tileMailLists.Image")));
            this.tileMailLists.ImageAlignment = System.Drawing.ContentAlignment.TopCenter;
            this.tileMailLists.ImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.tileMailLists.ImageTransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.tileMailLists.Margin = new System.Windows.Forms.Padding(0);
            this.tileMailLists.Name = "tileMailLists";
            this.tileMailLists.NumberOfColors = 1;
            this.tileMailLists.Padding = new System.Windows.Forms.Padding(0);
            this.tileMailLists.Text = "Mailing Lists";
            this.tileMailLists.TextAlignment = System.Drawing.ContentAlignment.BottomLeft;
            this.tileMailLists.Visibility = Telerik.WinControls.ElementVisibility.Visible;
            // 
            // tileContacts
            // 
            this.tileContacts.AccessibleDescription = "Contacts";
            this.tileContacts.AccessibleName = "Contacts";
            this.tileContacts.AutoSize = false;
            this.tileContacts.AutoSizeMode = Telerik.WinControls.RadAutoSizeMode.FitToAvailableSize;
            this.tileContacts.Bounds = new System.Drawing.Rectangle(0, 0, 120, 120);
            this.tileContacts.Column = 4;
            this.tileContacts.Font = new System.Drawing.Font("Segoe UI Light", 10F);
            this.tileContacts.Image = ((System.Drawing.Image)(resources.GetObject("tileContacts.Image")));
            this.tileContacts.ImageAlignment = System.Drawing.ContentAlignment.TopCenter;
            this.tileContacts.ImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.tileContacts.Name = "tileContacts";
            this.tileContacts.Text = "Contacts";
            this.tileContacts.TextAlignment = System.Drawing.ContentAlignment.BottomLeft;
            this.tileContacts.Visibility = Telerik.WinControls.ElementVisibility.Visible;
            // 
            // tileReports
            // 
            this.tileReports.AccessibleDescription = "Reports";
            this.tileReports.AccessibleName = "Reports";
            this.tileReports.AutoSize = false;
            this.tileReports.Bounds = new System.Drawing.Rectangle(0, 0, 120, 120);
            this.tileReports.Column = 5;
            this.tileReports.Font = new System.Drawing.Font("Segoe UI Light", 10F);
            this.tileReports.Image = ((System.Drawing.Image)(resources.GetObject("tileReports.Image")));
            this.tileReports.ImageAlignment = System.Drawing.ContentAlignment.TopCenter;
            this.tileReports.ImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.tileReports.ImageTransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.tileReports.Margin = new System.Windows.Forms.Padding(0);
            this.tileReports.Name = "tileReports";
            this.tileReports.Padding = new System.Windows.Forms.Padding(0);
            this.tileReports.Text = "Reports";
            this.tileReports.TextAlignment = System.Drawing.ContentAlignment.BottomLeft;
            this.tileReports.Visibility = Telerik.WinControls.ElementVisibility.Visible;
            // 
            // tileSettings
            // 
            this.tileSettings.AccessibleDescription = "Settings";
            this.tileSettings.AccessibleName = "Settings";
            this.tileSettings.AutoSize = false;
            this.tileSettings.BorderBoxStyle = Telerik.WinControls.BorderBoxStyle.SingleBorder;
            this.tileSettings.Bounds = new System.Drawing.Rectangle(0, 0, 120, 120);
            this.tileSettings.Column = 6;
            this.tileSettings.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.tileSettings.Image = ((System.Drawing.Image)(resources.GetObject("tileSettings.Image")));
            this.tileSettings.ImageAlignment = System.Drawing.ContentAlignment.TopCenter;
            this.tileSettings.ImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.tileSettings.ImageTransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.tileSettings.Margin = new System.Windows.Forms.Padding(0);
            this.tileSettings.Name = "tileSettings";
            this.tileSettings.Padding = new System.Windows.Forms.Padding(0);
            this.tileSettings.Text = "Settings";
            this.tileSettings.TextAlignment = System.Drawing.ContentAlignment.BottomLeft;
            this.tileSettings.Visibility = Telerik.WinControls.ElementVisibility.Visible;
            // 
            // trayContextMenu
            // 
            this.trayContextMenu.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.trayContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuTrayRestore});
            this.trayContextMenu.Name = "trayContextMenu";
            this.trayContextMenu.Size = new System.Drawing.Size(123, 36);
            // 
            // mnuTrayRestore
            // 
            this.mnuTrayRestore.Name = "mnuTrayRestore";
            this.mnuTrayRestore.Size = new System.Drawing.Size(122, 32);
            this.mnuTrayRestore.Text = "Restore";
            this.mnuTrayRestore.Click += new System.EventHandler(this.mnuTrayRestore_Click);
            // 
            // notifyIconTray
            // 
            this.notifyIconTray.ContextMenuStrip = this.trayContextMenu;
            this.notifyIconTray.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.notifyIconTray.Text = "Virtual Mailer";
            this.notifyIconTray.Visible = false;
            this.notifyIconTray.DoubleClick += new System.EventHandler(this.notifyIconTray_DoubleClick);
            // 
            // frmMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.ClientSize = new System.Drawing.Size(1959, 1051);
            this.Controls.Add(this.MainPanel);
            this.Controls.Add(this.PanoramaTop);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "frmMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.RootElement.ApplyShapeToControl = true;
            this.Text = "";
            this.ThemeName = "VisualStudio2012Dark";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmMain_FormClosing);
            this.Load += new System.EventHandler(this.frmMain_Load);
            this.Move += new System.EventHandler(this.frmMain_Move);
            this.Resize += new System.EventHandler(this.frmMain_Resize);
            this.Shown += new System.EventHandler(this.frmMain_Shown);
            this.trayContextMenu.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.MainPanel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PanoramaTop)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private Telerik.WinControls.UI.RadPanorama PanoramaTop;
        private Telerik.WinControls.UI.RadTileElement tileMailAccounts;
        private Telerik.WinControls.UI.RadTileElement tileCampaigns;
        private Telerik.WinControls.UI.RadTileElement tileMailLists;
        private Telerik.WinControls.UI.RadTileElement tileTemplates;
        private Telerik.WinControls.UI.RadTileElement tileSettings;
        private Telerik.WinControls.UI.TileGroupElement tileGroupElement1;
        private Telerik.WinControls.UI.RadTileElement tileReports;
        private Telerik.WinControls.OldShapeEditor.CustomShape customShape1;
        private Telerik.WinControls.UI.RadPanel MainPanel;
        private Telerik.WinControls.RadThemeManager radThemeManager;
        private Telerik.WinControls.UI.RadTileElement tileContacts;
        private System.Windows.Forms.ContextMenuStrip trayContextMenu;
        private System.Windows.Forms.ToolStripMenuItem mnuTrayRestore;
        private System.Windows.Forms.NotifyIcon notifyIconTray;
    }
}
