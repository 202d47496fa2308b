namespace VirtualMailer
{
    partial class frmSplash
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSplash));
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.lblPromo = new Telerik.WinControls.UI.RadLabel();
            this.lblVersion = new Telerik.WinControls.UI.RadLabel();
            this.lblProduct = new Telerik.WinControls.UI.RadLabel();
            this.lblTagline = new Telerik.WinControls.UI.RadLabel();
            this.lblLicense = new Telerik.WinControls.UI.RadLabel();
            this.lblCopyRight = new Telerik.WinControls.UI.RadLabel();
            this.btnCredits = new Telerik.WinControls.UI.RadButton();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblPromo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblVersion)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblProduct)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblTagline)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblLicense)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblCopyRight)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnCredits)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBox2
            // 
            this.pictureBox2.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.pictureBox2.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.pictureBox2.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox2.Image")));
            this.pictureBox2.InitialImage = ((System.Drawing.Image)(resources.GetObject("pictureBox2.InitialImage")));
            this.pictureBox2.Location = new System.Drawing.Point(385, 16);
            this.pictureBox2.Margin = new System.Windows.Forms.Padding(0);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(259, 232);
            this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox2.TabIndex = 7;
            this.pictureBox2.TabStop = false;
            this.pictureBox2.Click += new System.EventHandler(this.pictureBox2_Click);
            // 
            // lblPromo
            // 
            this.lblPromo.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.lblPromo.AutoSize = false;
            this.lblPromo.Location = new System.Drawing.Point(233, 392);
            this.lblPromo.Name = "lblPromo";
            this.lblPromo.Size = new System.Drawing.Size(563, 117);
            this.lblPromo.TabIndex = 8;
            this.lblPromo.Text = "<html><span style=\"font-family: Segoe UI; font-size: 14pt;\"><i>Professional email" +
    " delivery powered by your infrastructure — not someone else\'s cloud.</i></span></h" +
    "tml>";
            this.lblPromo.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblPromo.Click += new System.EventHandler(this.lblPromo_Click);
            // 
            // lblVersion
            // 
            this.lblVersion.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.lblVersion.AutoSize = false;
            this.lblVersion.Location = new System.Drawing.Point(0, 527);
            this.lblVersion.Name = "lblVersion";
            this.lblVersion.Size = new System.Drawing.Size(1028, 26);
            this.lblVersion.TabIndex = 8;
            this.lblVersion.Text = "lblVersion";
            this.lblVersion.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblVersion.Click += new System.EventHandler(this.lblVersion_Click);
            // 
            // lblProduct
            // 
            this.lblProduct.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.lblProduct.AutoSize = false;
            this.lblProduct.Location = new System.Drawing.Point(0, 249);
            this.lblProduct.Name = "lblProduct";
            this.lblProduct.Size = new System.Drawing.Size(1028, 66);
            this.lblProduct.TabIndex = 8;
            this.lblProduct.Text = "<html><span style=\"font-family: Segoe UI; font-size: 34pt;\"><b>Virtual Mailer</b>" +
    "</span></html>";
            this.lblProduct.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblProduct.Click += new System.EventHandler(this.lblProduct_Click);
            // 
            // lblTagline
            // 
            this.lblTagline.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.lblTagline.AutoSize = false;
            this.lblTagline.Location = new System.Drawing.Point(0, 326);
            this.lblTagline.Name = "lblTagline";
            this.lblTagline.Size = new System.Drawing.Size(1028, 37);
            this.lblTagline.TabIndex = 8;
            this.lblTagline.Text = "<html><span style=\"font-family: Segoe UI; font-size: 12pt;\">Scale Beyond Limits<" +
    "/span></html>";
            this.lblTagline.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblTagline.Click += new System.EventHandler(this.lblTagline_Click);
            // 
            // lblLicense
            // 
            this.lblLicense.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.lblLicense.AutoSize = false;
            this.lblLicense.Location = new System.Drawing.Point(0, 501);
            this.lblLicense.Name = "lblLicense";
            this.lblLicense.Size = new System.Drawing.Size(1028, 26);
            this.lblLicense.TabIndex = 8;
            this.lblLicense.Text = "lblLicense";
            this.lblLicense.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblLicense.Click += new System.EventHandler(this.lblLicense_Click);
            // 
            // lblCopyRight
            // 
            this.lblCopyRight.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.lblCopyRight.AutoSize = false;
            this.lblCopyRight.Location = new System.Drawing.Point(0, 571);
            this.lblCopyRight.Name = "lblCopyRight";
            this.lblCopyRight.Size = new System.Drawing.Size(1028, 26);
            this.lblCopyRight.TabIndex = 8;
            this.lblCopyRight.Text = "lblCopyRight";
            this.lblCopyRight.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblCopyRight.Click += new System.EventHandler(this.lblCopyRight_Click);
            // 
            // btnCredits
            // 
            this.btnCredits.Location = new System.Drawing.Point(838, 580);
            this.btnCredits.Name = "btnCredits";
            this.btnCredits.Size = new System.Drawing.Size(160, 37);
            this.btnCredits.TabIndex = 9;
            this.btnCredits.Text = "Credits...";
            this.btnCredits.Click += new System.EventHandler(this.btnCredits_Click);
            // 
            // frmSplash
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1028, 645);
            this.ControlBox = false;
            this.Controls.Add(this.btnCredits);
            this.Controls.Add(this.lblCopyRight);
            this.Controls.Add(this.lblProduct);
            this.Controls.Add(this.lblTagline);
            this.Controls.Add(this.lblPromo);
            this.Controls.Add(this.lblLicense);
            this.Controls.Add(this.lblVersion);
            this.Controls.Add(this.pictureBox2);
            this.ForeColor = System.Drawing.Color.Black;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.Name = "frmSplash";
            this.RootElement.ApplyShapeToControl = true;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "";
            this.Load += new System.EventHandler(this.frmSplash_Load);
            this.Click += new System.EventHandler(this.frmSplash_Click);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblPromo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblVersion)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblProduct)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblTagline)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblLicense)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblCopyRight)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnCredits)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.PictureBox pictureBox2;
        internal Telerik.WinControls.UI.RadLabel lblPromo;
        internal Telerik.WinControls.UI.RadLabel lblVersion;
        internal Telerik.WinControls.UI.RadLabel lblProduct;
        internal Telerik.WinControls.UI.RadLabel lblTagline;
        internal Telerik.WinControls.UI.RadLabel lblLicense;
        internal Telerik.WinControls.UI.RadLabel lblCopyRight;
        private Telerik.WinControls.UI.RadButton btnCredits;
    }
}
