namespace VirtualMailer.FormsCampaignHistory
{
    partial class frmCampaignHistory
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

        private void InitializeComponent()
        {
            this.topPanel = new Telerik.WinControls.UI.RadPanel();
            this.rgvPasses = new Telerik.WinControls.UI.RadGridView();
            this.rgvMessages = new Telerik.WinControls.UI.RadGridView();
            this.bottomPanel = new Telerik.WinControls.UI.RadPanel();
            this.lblSummary = new Telerik.WinControls.UI.RadLabel();
            this.btnClose = new Telerik.WinControls.UI.RadButton();
            ((System.ComponentModel.ISupportInitialize)(this.topPanel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rgvPasses)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rgvPasses.MasterTemplate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rgvMessages)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rgvMessages.MasterTemplate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bottomPanel)).BeginInit();
            this.bottomPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lblSummary)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnClose)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // topPanel
            // 
            this.topPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.topPanel.Location = new System.Drawing.Point(0, 0);
            this.topPanel.Name = "topPanel";
            this.topPanel.Padding = new System.Windows.Forms.Padding(30, 0, 0, 0);
            this.topPanel.Size = new System.Drawing.Size(1200, 90);
            this.topPanel.TabIndex = 10;
            // 
            // rgvPasses
            // 
            this.rgvPasses.Dock = System.Windows.Forms.DockStyle.Top;
            this.rgvPasses.Location = new System.Drawing.Point(0, 90);
            this.rgvPasses.Name = "rgvPasses";
            this.rgvPasses.Size = new System.Drawing.Size(1200, 230);
            this.rgvPasses.TabIndex = 0;
            // 
            // rgvMessages
            // 
            this.rgvMessages.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rgvMessages.Location = new System.Drawing.Point(0, 320);
            this.rgvMessages.Name = "rgvMessages";
            this.rgvMessages.Size = new System.Drawing.Size(1200, 340);
            this.rgvMessages.TabIndex = 1;
            // 
            // bottomPanel
            // 
            this.bottomPanel.Controls.Add(this.lblSummary);
            this.bottomPanel.Controls.Add(this.btnClose);
            this.bottomPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.bottomPanel.Location = new System.Drawing.Point(0, 660);
            this.bottomPanel.Name = "bottomPanel";
            this.bottomPanel.Size = new System.Drawing.Size(1200, 64);
            this.bottomPanel.TabIndex = 11;
            // 
            // lblSummary
            // 
            this.lblSummary.Location = new System.Drawing.Point(24, 20);
            this.lblSummary.Name = "lblSummary";
            this.lblSummary.Size = new System.Drawing.Size(600, 24);
            this.lblSummary.TabIndex = 12;
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Location = new System.Drawing.Point(1046, 14);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(124, 37);
            this.btnClose.TabIndex = 2;
            this.btnClose.Text = "Close";
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // frmCampaignHistory
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(1200, 724);
            this.Controls.Add(this.rgvMessages);
            this.Controls.Add(this.rgvPasses);
            this.Controls.Add(this.topPanel);
            this.Controls.Add(this.bottomPanel);
            this.Name = "frmCampaignHistory";
            this.RootElement.ApplyShapeToControl = true;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "Campaign History";
            this.Load += new System.EventHandler(this.frmCampaignHistory_Load);
            ((System.ComponentModel.ISupportInitialize)(this.topPanel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rgvPasses.MasterTemplate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rgvPasses)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rgvMessages.MasterTemplate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rgvMessages)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bottomPanel)).EndInit();
            this.bottomPanel.ResumeLayout(false);
            this.bottomPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lblSummary)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnClose)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private Telerik.WinControls.UI.RadPanel topPanel;
        private Telerik.WinControls.UI.RadGridView rgvPasses;
        private Telerik.WinControls.UI.RadGridView rgvMessages;
        private Telerik.WinControls.UI.RadPanel bottomPanel;
        private Telerik.WinControls.UI.RadLabel lblSummary;
        private Telerik.WinControls.UI.RadButton btnClose;
    }
}
