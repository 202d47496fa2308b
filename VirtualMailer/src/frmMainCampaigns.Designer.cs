namespace VirtualMailer
{
    partial class frmMainCampaigns
    {
        private System.ComponentModel.IContainer components = null;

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
            this.rgvCampaigns = new Telerik.WinControls.UI.RadGridView();
            this.panelTopSub = new Telerik.WinControls.UI.RadPanel();
            this.labelRecordCount = new Telerik.WinControls.UI.RadLabel();
            this.btnDelete = new Telerik.WinControls.UI.RadButton();
            this.btnFilter = new Telerik.WinControls.UI.RadToggleButton();
            this.btnNew = new Telerik.WinControls.UI.RadButton();
            ((System.ComponentModel.ISupportInitialize)(this.rgvCampaigns)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rgvCampaigns.MasterTemplate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelTopSub)).BeginInit();
            this.panelTopSub.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.labelRecordCount)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnDelete)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnFilter)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnNew)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            //
            // rgvCampaigns
            //
            this.rgvCampaigns.Location = new System.Drawing.Point(18, 114);
            this.rgvCampaigns.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.rgvCampaigns.MasterTemplate.AllowAddNewRow = false;
            this.rgvCampaigns.Name = "rgvCampaigns";
            this.rgvCampaigns.Size = new System.Drawing.Size(860, 231);
            this.rgvCampaigns.TabIndex = 6;
            this.rgvCampaigns.Text = "radGridView1";
            this.rgvCampaigns.SelectionChanged += new System.EventHandler(this.rgvCampaigns_SelectionChanged);
            this.rgvCampaigns.CellDoubleClick += new Telerik.WinControls.UI.GridViewCellEventHandler(this.rgvCampaigns_CellDoubleClick);
            //
            // panelTopSub
            //
            this.panelTopSub.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.panelTopSub.Controls.Add(this.labelRecordCount);
            this.panelTopSub.Controls.Add(this.btnDelete);
            this.panelTopSub.Controls.Add(this.btnFilter);
            this.panelTopSub.Controls.Add(this.btnNew);
            this.panelTopSub.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTopSub.Location = new System.Drawing.Point(0, 0);
            this.panelTopSub.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.panelTopSub.Name = "panelTopSub";
            this.panelTopSub.Padding = new System.Windows.Forms.Padding(8, 0, 0, 0);
            this.panelTopSub.RootElement.Padding = new System.Windows.Forms.Padding(8, 0, 0, 0);
            this.panelTopSub.Size = new System.Drawing.Size(900, 100);
            this.panelTopSub.TabIndex = 7;
            ((Telerik.WinControls.UI.RadPanelElement)(this.panelTopSub.GetChildAt(0))).Text = "";
            this.panelTopSub.GetChildAt(0).Padding = new System.Windows.Forms.Padding(8, 0, 0, 0);
            this.panelTopSub.GetChildAt(0).GetChildAt(1).Visibility = Telerik.WinControls.ElementVisibility.Collapsed;
            ((Telerik.WinControls.Primitives.TextPrimitive)(this.panelTopSub.GetChildAt(0).GetChildAt(2))).ForeColor = System.Drawing.Color.White;
            ((Telerik.WinControls.Primitives.TextPrimitive)(this.panelTopSub.GetChildAt(0).GetChildAt(2))).Font = new System.Drawing.Font("Segoe UI Semilight", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            //
            // labelRecordCount
            //
            this.labelRecordCount.Location = new System.Drawing.Point(12, 12);
            this.labelRecordCount.Name = "labelRecordCount";
            this.labelRecordCount.Size = new System.Drawing.Size(142, 26);
            this.labelRecordCount.TabIndex = 3;
            this.labelRecordCount.Text = "labelRecordCount";
            //
            // btnDelete
            //
            this.btnDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDelete.BackColor = System.Drawing.Color.Transparent;
            this.btnDelete.Enabled = false;
            this.btnDelete.Location = new System.Drawing.Point(589, 6);
            this.btnDelete.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(160, 37);
            this.btnDelete.TabIndex = 2;
            this.btnDelete.Text = "Delete";
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            //
            // btnFilter
            //
            this.btnFilter.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnFilter.BackColor = System.Drawing.Color.Transparent;
            this.btnFilter.Location = new System.Drawing.Point(380, 6);
            this.btnFilter.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnFilter.Name = "btnFilter";
            this.btnFilter.Size = new System.Drawing.Size(160, 37);
            this.btnFilter.TabIndex = 3;
            this.btnFilter.Text = "Filter Row";
            this.btnFilter.ToggleStateChanged += new Telerik.WinControls.UI.StateChangedEventHandler(this.btnFilter_ToggleStateChanged);
            //
            // btnNew
            //
            this.btnNew.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnNew.BackColor = System.Drawing.Color.Transparent;
            this.btnNew.Location = new System.Drawing.Point(758, 6);
            this.btnNew.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnNew.Name = "btnNew";
            this.btnNew.Size = new System.Drawing.Size(160, 37);
            this.btnNew.TabIndex = 1;
            this.btnNew.Text = "New";
            this.btnNew.Click += new System.EventHandler(this.btnNew_Click);
            //
            // frmMainCampaigns
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(191)))), ((int)(((byte)(219)))), ((int)(((byte)(255)))));
            this.ClientSize = new System.Drawing.Size(900, 548);
            this.Controls.Add(this.rgvCampaigns);
            this.Controls.Add(this.panelTopSub);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.Name = "frmMainCampaigns";
            this.RootElement.ApplyShapeToControl = true;
            this.ShowInTaskbar = false;
            this.Text = "frmMainCampaigns";
            this.Load += new System.EventHandler(this.frmMainCampaigns_Load);
            ((System.ComponentModel.ISupportInitialize)(this.rgvCampaigns.MasterTemplate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rgvCampaigns)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelTopSub)).EndInit();
            this.panelTopSub.ResumeLayout(false);
            this.panelTopSub.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.labelRecordCount)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnDelete)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnFilter)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnNew)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private Telerik.WinControls.UI.RadGridView rgvCampaigns;
        private Telerik.WinControls.UI.RadPanel panelTopSub;
        private Telerik.WinControls.UI.RadLabel labelRecordCount;
        private Telerik.WinControls.UI.RadButton btnNew;
        private Telerik.WinControls.UI.RadToggleButton btnFilter;
        private Telerik.WinControls.UI.RadButton btnDelete;
    }
}
