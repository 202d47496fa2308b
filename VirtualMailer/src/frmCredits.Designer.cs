namespace VirtualMailer
{
    partial class frmCredits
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

        private void InitializeComponent()
        {
            txtCredits = new Telerik.WinControls.UI.RadTextBox();
            btnClose = new Telerik.WinControls.UI.RadButton();
            ((System.ComponentModel.ISupportInitialize)txtCredits).BeginInit();
            ((System.ComponentModel.ISupportInitialize)btnClose).BeginInit();
            this.SuspendLayout();
            // 
            // txtCredits
            // 
            txtCredits.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            txtCredits.Location = new System.Drawing.Point(12, 12);
            txtCredits.Multiline = true;
            txtCredits.Name = "txtCredits";
            txtCredits.ReadOnly = true;
            txtCredits.AutoScroll = true;
            txtCredits.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            txtCredits.Size = new System.Drawing.Size(600, 400);
            txtCredits.TabIndex = 0;
            // 
            // btnClose
            // 
            btnClose.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            btnClose.Location = new System.Drawing.Point(512, 424);
            btnClose.Name = "btnClose";
            btnClose.Size = new System.Drawing.Size(100, 24);
            btnClose.TabIndex = 1;
            btnClose.Text = "Close";
            btnClose.Click += new System.EventHandler(btnClose_Click);
            // 
            // frmCredits
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(624, 460);
            this.Controls.Add(btnClose);
            this.Controls.Add(txtCredits);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmCredits";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Open Source Credits";
            this.Load += new System.EventHandler(this.frmCredits_Load);
            ((System.ComponentModel.ISupportInitialize)txtCredits).EndInit();
            ((System.ComponentModel.ISupportInitialize)btnClose).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private Telerik.WinControls.UI.RadTextBox txtCredits;
        private Telerik.WinControls.UI.RadButton btnClose;
    }
}
