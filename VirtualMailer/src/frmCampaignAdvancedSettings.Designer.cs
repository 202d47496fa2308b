namespace VirtualMailer
{
    partial class frmCampaignAdvancedSettings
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
            this.chkReadReceipt = new Telerik.WinControls.UI.RadCheckBox();
            this.chkDeliveryReceipt = new Telerik.WinControls.UI.RadCheckBox();
            this.lblUnsubscribePrefix = new Telerik.WinControls.UI.RadLabel();
            this.txtUnsubscribePrefix = new Telerik.WinControls.UI.RadTextBox();
            this.lblUnsubscribeLinkText = new Telerik.WinControls.UI.RadLabel();
            this.txtUnsubscribeLinkText = new Telerik.WinControls.UI.RadTextBox();
            this.chkCreatedByTagline = new Telerik.WinControls.UI.RadCheckBox();
            this.btnOK = new Telerik.WinControls.UI.RadButton();
            this.btnCancel = new Telerik.WinControls.UI.RadButton();
            ((System.ComponentModel.ISupportInitialize)(this.topPanel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkReadReceipt)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkDeliveryReceipt)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblUnsubscribePrefix)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtUnsubscribePrefix)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblUnsubscribeLinkText)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtUnsubscribeLinkText)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkCreatedByTagline)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnOK)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnCancel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // topPanel
            // 
            this.topPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.topPanel.Location = new System.Drawing.Point(0, 0);
            this.topPanel.Name = "topPanel";
            this.topPanel.Padding = new System.Windows.Forms.Padding(30, 0, 0, 0);
            this.topPanel.Size = new System.Drawing.Size(700, 90);
            this.topPanel.TabIndex = 20;
            this.topPanel.Text = "<html><b>Advanced Settings</b><br />&nbsp;&nbsp;&nbsp;Receipts, the unsubscribe footer and the tagline of this campaign.</html>";
            // 
            // chkReadReceipt
            // 
            this.chkReadReceipt.Location = new System.Drawing.Point(30, 116);
            this.chkReadReceipt.Name = "chkReadReceipt";
            this.chkReadReceipt.Size = new System.Drawing.Size(300, 26);
            this.chkReadReceipt.TabIndex = 0;
            this.chkReadReceipt.Text = "Request a read receipt";
            // 
            // chkDeliveryReceipt
            // 
            this.chkDeliveryReceipt.Location = new System.Drawing.Point(30, 150);
            this.chkDeliveryReceipt.Name = "chkDeliveryReceipt";
            this.chkDeliveryReceipt.Size = new System.Drawing.Size(300, 26);
            this.chkDeliveryReceipt.TabIndex = 1;
            this.chkDeliveryReceipt.Text = "Request a delivery receipt";
            // 
            // lblUnsubscribePrefix
            // 
            this.lblUnsubscribePrefix.Location = new System.Drawing.Point(30, 196);
            this.lblUnsubscribePrefix.Name = "lblUnsubscribePrefix";
            this.lblUnsubscribePrefix.Size = new System.Drawing.Size(300, 24);
            this.lblUnsubscribePrefix.TabIndex = 21;
            this.lblUnsubscribePrefix.Text = "Unsubscribe footer text:";
            // 
            // txtUnsubscribePrefix
            // 
            this.txtUnsubscribePrefix.Location = new System.Drawing.Point(30, 224);
            this.txtUnsubscribePrefix.Name = "txtUnsubscribePrefix";
            this.txtUnsubscribePrefix.Size = new System.Drawing.Size(640, 30);
            this.txtUnsubscribePrefix.TabIndex = 2;
            // 
            // lblUnsubscribeLinkText
            // 
            this.lblUnsubscribeLinkText.Location = new System.Drawing.Point(30, 266);
            this.lblUnsubscribeLinkText.Name = "lblUnsubscribeLinkText";
            this.lblUnsubscribeLinkText.Size = new System.Drawing.Size(300, 24);
            this.lblUnsubscribeLinkText.TabIndex = 22;
            this.lblUnsubscribeLinkText.Text = "Unsubscribe link text:";
            // 
            // txtUnsubscribeLinkText
            // 
            this.txtUnsubscribeLinkText.Location = new System.Drawing.Point(30, 294);
            this.txtUnsubscribeLinkText.Name = "txtUnsubscribeLinkText";
            this.txtUnsubscribeLinkText.Size = new System.Drawing.Size(300, 30);
            this.txtUnsubscribeLinkText.TabIndex = 3;
            // 
            // chkCreatedByTagline
            // 
            this.chkCreatedByTagline.Location = new System.Drawing.Point(30, 346);
            this.chkCreatedByTagline.Name = "chkCreatedByTagline";
            this.chkCreatedByTagline.Size = new System.Drawing.Size(420, 26);
            this.chkCreatedByTagline.TabIndex = 5;
            this.chkCreatedByTagline.Text = "Add the \"Created By Virtual Mailer\" tagline";
            this.chkCreatedByTagline.ToggleStateChanged += new Telerik.WinControls.UI.StateChangedEventHandler(this.chkCreatedByTagline_ToggleStateChanged);
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(412, 400);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(124, 37);
            this.btnOK.TabIndex = 6;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(546, 400);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(124, 37);
            this.btnCancel.TabIndex = 7;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // frmCampaignAdvancedSettings
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(700, 456);
            this.Controls.Add(this.topPanel);
            this.Controls.Add(this.chkReadReceipt);
            this.Controls.Add(this.chkDeliveryReceipt);
            this.Controls.Add(this.lblUnsubscribePrefix);
            this.Controls.Add(this.txtUnsubscribePrefix);
            this.Controls.Add(this.lblUnsubscribeLinkText);
            this.Controls.Add(this.txtUnsubscribeLinkText);
            this.Controls.Add(this.chkCreatedByTagline);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmCampaignAdvancedSettings";
            this.RootElement.ApplyShapeToControl = true;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Campaign Advanced Settings";
            this.Load += new System.EventHandler(this.frmCampaignAdvancedSettings_Load);
            ((System.ComponentModel.ISupportInitialize)(this.topPanel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkReadReceipt)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkDeliveryReceipt)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblUnsubscribePrefix)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtUnsubscribePrefix)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblUnsubscribeLinkText)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtUnsubscribeLinkText)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkCreatedByTagline)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnOK)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnCancel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private Telerik.WinControls.UI.RadPanel topPanel;
        private Telerik.WinControls.UI.RadCheckBox chkReadReceipt;
        private Telerik.WinControls.UI.RadCheckBox chkDeliveryReceipt;
        private Telerik.WinControls.UI.RadLabel lblUnsubscribePrefix;
        private Telerik.WinControls.UI.RadTextBox txtUnsubscribePrefix;
        private Telerik.WinControls.UI.RadLabel lblUnsubscribeLinkText;
        private Telerik.WinControls.UI.RadTextBox txtUnsubscribeLinkText;
        private Telerik.WinControls.UI.RadCheckBox chkCreatedByTagline;
        private Telerik.WinControls.UI.RadButton btnOK;
        private Telerik.WinControls.UI.RadButton btnCancel;
    }
}
