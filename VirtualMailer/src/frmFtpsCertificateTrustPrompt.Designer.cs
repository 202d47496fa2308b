namespace VirtualMailer
{
    partial class frmFtpsCertificateTrustPrompt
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
            this.lblMessage = new Telerik.WinControls.UI.RadLabel();
            this.txtDetails = new Telerik.WinControls.UI.RadTextBox();
            this.btnContinueOnce = new Telerik.WinControls.UI.RadButton();
            this.btnTrustAlways = new Telerik.WinControls.UI.RadButton();
            this.btnCancel = new Telerik.WinControls.UI.RadButton();
            ((System.ComponentModel.ISupportInitialize)(this.topPanel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblMessage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDetails)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnContinueOnce)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnTrustAlways)).BeginInit();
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
            this.topPanel.Size = new System.Drawing.Size(760, 90);
            this.topPanel.TabIndex = 10;
            // 
            // lblMessage
            // 
            this.lblMessage.AutoSize = false;
            this.lblMessage.Location = new System.Drawing.Point(24, 104);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(712, 52);
            this.lblMessage.TabIndex = 11;
            // 
            // txtDetails
            // 
            this.txtDetails.AutoSize = false;
            this.txtDetails.Location = new System.Drawing.Point(24, 164);
            this.txtDetails.Multiline = true;
            this.txtDetails.Name = "txtDetails";
            this.txtDetails.ReadOnly = true;
            this.txtDetails.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtDetails.Size = new System.Drawing.Size(712, 230);
            this.txtDetails.TabIndex = 3;
            // 
            // btnContinueOnce
            // 
            this.btnContinueOnce.Location = new System.Drawing.Point(318, 412);
            this.btnContinueOnce.Name = "btnContinueOnce";
            this.btnContinueOnce.Size = new System.Drawing.Size(140, 37);
            this.btnContinueOnce.TabIndex = 1;
            this.btnContinueOnce.Text = "Continue Once";
            this.btnContinueOnce.Click += new System.EventHandler(this.btnContinueOnce_Click);
            // 
            // btnTrustAlways
            // 
            this.btnTrustAlways.Location = new System.Drawing.Point(466, 412);
            this.btnTrustAlways.Name = "btnTrustAlways";
            this.btnTrustAlways.Size = new System.Drawing.Size(140, 37);
            this.btnTrustAlways.TabIndex = 2;
            this.btnTrustAlways.Text = "Always Trust";
            this.btnTrustAlways.Click += new System.EventHandler(this.btnTrustAlways_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(614, 412);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(122, 37);
            this.btnCancel.TabIndex = 0;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // frmFtpsCertificateTrustPrompt
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(760, 468);
            this.Controls.Add(this.topPanel);
            this.Controls.Add(this.lblMessage);
            this.Controls.Add(this.txtDetails);
            this.Controls.Add(this.btnContinueOnce);
            this.Controls.Add(this.btnTrustAlways);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmFtpsCertificateTrustPrompt";
            this.RootElement.ApplyShapeToControl = true;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "FTPS Certificate";
            ((System.ComponentModel.ISupportInitialize)(this.topPanel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblMessage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDetails)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnContinueOnce)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnTrustAlways)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnCancel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private Telerik.WinControls.UI.RadPanel topPanel;
        private Telerik.WinControls.UI.RadLabel lblMessage;
        private Telerik.WinControls.UI.RadTextBox txtDetails;
        private Telerik.WinControls.UI.RadButton btnContinueOnce;
        private Telerik.WinControls.UI.RadButton btnTrustAlways;
        private Telerik.WinControls.UI.RadButton btnCancel;
    }
}
