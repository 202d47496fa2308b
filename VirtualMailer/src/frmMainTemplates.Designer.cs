namespace VirtualMailer
{
    partial class frmMainTemplates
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
            this.panelTopSub = new Telerik.WinControls.UI.RadPanel();
            this.labelRecordCount = new Telerik.WinControls.UI.RadLabel();
            this.btnDeleteTemplate = new Telerik.WinControls.UI.RadButton();
            this.rlvTemplates = new Telerik.WinControls.UI.RadListView();
            ((System.ComponentModel.ISupportInitialize)(this.panelTopSub)).BeginInit();
            this.panelTopSub.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.labelRecordCount)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnDeleteTemplate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rlvTemplates)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // panelTopSub
            // 
            this.panelTopSub.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.panelTopSub.Controls.Add(this.labelRecordCount);
            this.panelTopSub.Controls.Add(this.btnDeleteTemplate);
            this.panelTopSub.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTopSub.Location = new System.Drawing.Point(0, 0);
            this.panelTopSub.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.panelTopSub.Name = "panelTopSub";
            this.panelTopSub.Padding = new System.Windows.Forms.Padding(8, 0, 0, 0);
            this.panelTopSub.RootElement.Padding = new System.Windows.Forms.Padding(8, 0, 0, 0);
            this.panelTopSub.Size = new System.Drawing.Size(1077, 50);
            this.panelTopSub.TabIndex = 10;
            this.panelTopSub.GetChildAt(0).Text = "";
            this.panelTopSub.GetChildAt(0).Padding = new System.Windows.Forms.Padding(8, 0, 0, 0);
            // 
            // labelRecordCount
            // 
            this.panelTopSub.GetChildAt(0).GetChildAt(1).Visibility = Telerik.WinControls.ElementVisibility.Collapsed; // Hide Border
            ((Telerik.WinControls.Primitives.TextPrimitive)(this.panelTopSub.GetChildAt(0).GetChildAt(2))).ForeColor = System.Drawing.Color.White;
            ((Telerik.WinControls.Primitives.TextPrimitive)(this.panelTopSub.GetChildAt(0).GetChildAt(2))).Font = new System.Drawing.Font("Segoe UI Semilight", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelRecordCount.Location = new System.Drawing.Point(12, 12);
            this.labelRecordCount.Name = "labelRecordCount";
            this.labelRecordCount.Size = new System.Drawing.Size(142, 26);
            this.labelRecordCount.TabIndex = 4;
            this.labelRecordCount.Text = "labelRecordCount";
            // 
            // btnDeleteTemplate
            // 
            this.btnDeleteTemplate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDeleteTemplate.Location = new System.Drawing.Point(905, 6);
            this.btnDeleteTemplate.Name = "btnDeleteTemplate";
            this.btnDeleteTemplate.Size = new System.Drawing.Size(160, 37);
            this.btnDeleteTemplate.TabIndex = 0;
            this.btnDeleteTemplate.Text = "Delete";
            // 
            // rlvTemplates
            // 
            this.rlvTemplates.Location = new System.Drawing.Point(18, 72);
            this.rlvTemplates.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.rlvTemplates.Name = "rlvTemplates";
            this.rlvTemplates.Size = new System.Drawing.Size(180, 146);
            this.rlvTemplates.TabIndex = 11;
            this.rlvTemplates.Text = "radListView1";
            // 
            // frmMainTemplates
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1077, 686);
            this.Controls.Add(this.rlvTemplates);
            this.Controls.Add(this.panelTopSub);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.Name = "frmMainTemplates";
            this.RootElement.ApplyShapeToControl = true;
            this.Text = "frmMainTemplates";
            this.Load += new System.EventHandler(this.frmMainTemplates_Load);
            ((System.ComponentModel.ISupportInitialize)(this.panelTopSub)).EndInit();
            this.panelTopSub.ResumeLayout(false);
            this.panelTopSub.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.labelRecordCount)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnDeleteTemplate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rlvTemplates)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private Telerik.WinControls.UI.RadPanel panelTopSub;
        private Telerik.WinControls.UI.RadListView rlvTemplates;
        private Telerik.WinControls.UI.RadButton btnDeleteTemplate;
        private Telerik.WinControls.UI.RadLabel labelRecordCount;
    }
}
