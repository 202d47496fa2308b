namespace VirtualMailer
{
    partial class frmImportDataPreview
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
            this.rgvImportFile = new Telerik.WinControls.UI.RadGridView();
            this.chkFirstRowValues = new Telerik.WinControls.UI.RadCheckBox();
            this.radStatusStrip1 = new Telerik.WinControls.UI.RadStatusStrip();
            this.topPanel = new Telerik.WinControls.UI.RadPanel();
            this.btnNext = new Telerik.WinControls.UI.RadButton();
            this.cboFieldDelimiter = new Telerik.WinControls.UI.RadDropDownList();
            ((System.ComponentModel.ISupportInitialize)(this.rgvImportFile)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rgvImportFile.MasterTemplate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkFirstRowValues)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radStatusStrip1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.topPanel)).BeginInit();
            this.topPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnNext)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboFieldDelimiter)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // rgvImportFile
            // 
            this.rgvImportFile.Location = new System.Drawing.Point(18, 229);
            this.rgvImportFile.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.rgvImportFile.Name = "rgvImportFile";
            this.rgvImportFile.Size = new System.Drawing.Size(1036, 228);
            this.rgvImportFile.TabIndex = 0;
            this.rgvImportFile.Text = "radGridView1";
            // 
            // chkFirstRowValues
            // 
            this.chkFirstRowValues.Location = new System.Drawing.Point(18, 29);
            this.chkFirstRowValues.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.chkFirstRowValues.Name = "chkFirstRowValues";
            this.chkFirstRowValues.Size = new System.Drawing.Size(227, 26);
            this.chkFirstRowValues.TabIndex = 1;
            this.chkFirstRowValues.Text = "First Row Contains Headers";
            this.chkFirstRowValues.ToggleStateChanged += new Telerik.WinControls.UI.StateChangedEventHandler(this.chkFirstRowValues_ToggleStateChanged);
            // 
            // radStatusStrip1
            // 
            this.radStatusStrip1.Location = new System.Drawing.Point(0, 704);
            this.radStatusStrip1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.radStatusStrip1.Name = "radStatusStrip1";
            this.radStatusStrip1.Size = new System.Drawing.Size(1328, 32);
            this.radStatusStrip1.TabIndex = 2;
            this.radStatusStrip1.Text = "radStatusStrip1";
            // 
            // topPanel
            // 
            this.topPanel.Controls.Add(this.btnNext);
            this.topPanel.Controls.Add(this.cboFieldDelimiter);
            this.topPanel.Controls.Add(this.chkFirstRowValues);
            this.topPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.topPanel.Location = new System.Drawing.Point(0, 0);
            this.topPanel.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.topPanel.Name = "topPanel";
            this.topPanel.Size = new System.Drawing.Size(1328, 100);
            this.topPanel.TabIndex = 3;
            ((Telerik.WinControls.Primitives.BorderPrimitive)(this.topPanel.GetChildAt(0).GetChildAt(1))).Visibility = Telerik.WinControls.ElementVisibility.Collapsed;
            // 
            // btnNext
            // 
            this.btnNext.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnNext.Location = new System.Drawing.Point(1150, 29);
            this.btnNext.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnNext.Name = "btnNext";
            this.btnNext.Size = new System.Drawing.Size(165, 38);
            this.btnNext.TabIndex = 3;
            this.btnNext.Text = "Next";
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
            // 
            // cboFieldDelimiter
            // 
            this.cboFieldDelimiter.Location = new System.Drawing.Point(315, 29);
            this.cboFieldDelimiter.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.cboFieldDelimiter.Name = "cboFieldDelimiter";
            this.cboFieldDelimiter.Size = new System.Drawing.Size(188, 27);
            this.cboFieldDelimiter.TabIndex = 2;
            this.cboFieldDelimiter.Text = "cboFieldDelimiter";
            this.cboFieldDelimiter.SelectedIndexChanged += new Telerik.WinControls.UI.Data.PositionChangedEventHandler(this.cboFieldDelimiter_SelectedIndexChanged);
            // 
            // frmImportDataPreview
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1328, 736);
            this.Controls.Add(this.rgvImportFile);
            this.Controls.Add(this.topPanel);
            this.Controls.Add(this.radStatusStrip1);
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.Name = "frmImportDataPreview";
            this.RootElement.ApplyShapeToControl = true;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "frmImportDataPreview";
            this.Load += new System.EventHandler(this.frmImportDataPreview_Load);
            ((System.ComponentModel.ISupportInitialize)(this.rgvImportFile.MasterTemplate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rgvImportFile)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkFirstRowValues)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radStatusStrip1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.topPanel)).EndInit();
            this.topPanel.ResumeLayout(false);
            this.topPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnNext)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboFieldDelimiter)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private Telerik.WinControls.UI.RadGridView rgvImportFile;
        private Telerik.WinControls.UI.RadCheckBox chkFirstRowValues;
        private Telerik.WinControls.UI.RadStatusStrip radStatusStrip1;
        private Telerik.WinControls.UI.RadPanel topPanel;
        private Telerik.WinControls.UI.RadDropDownList cboFieldDelimiter;
        private Telerik.WinControls.UI.RadButton btnNext;
    }
}
