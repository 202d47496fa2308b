using VirtualMailer.Classes;
using System.Windows.Forms;
using System;

namespace VirtualMailer.Helpers
{
    partial class frmKeyProvision
    {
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmKeyProvision));
            lblTitle = new Telerik.WinControls.UI.RadLabel();
            lblDesc = new Telerik.WinControls.UI.RadLabel();
            grpAction = new Telerik.WinControls.UI.RadGroupBox();
            btnAction = new Telerik.WinControls.UI.RadButton();
            lblWarning = new Telerik.WinControls.UI.RadLabel();
            txtKeyDisplay = new Telerik.WinControls.UI.RadTextBox();
            btnImport = new Telerik.WinControls.UI.RadRadioButton();
            btnGenerate = new Telerik.WinControls.UI.RadRadioButton();
            lnkHelp = new System.Windows.Forms.LinkLabel();
            ((System.ComponentModel.ISupportInitialize)lblTitle).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lblDesc).BeginInit();
            ((System.ComponentModel.ISupportInitialize)grpAction).BeginInit();
            grpAction.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)btnAction).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lblWarning).BeginInit();
            ((System.ComponentModel.ISupportInitialize)txtKeyDisplay).BeginInit();
            ((System.ComponentModel.ISupportInitialize)btnImport).BeginInit();
            ((System.ComponentModel.ISupportInitialize)btnGenerate).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this).BeginInit();
            SuspendLayout();
            lblTitle.Font = new System.Drawing.Font("Segoe UI", 14F, System.Drawing.FontStyle.Bold);
            lblTitle.Location = new System.Drawing.Point(26, 27);
            lblTitle.Margin = new System.Windows.Forms.Padding(4);
            lblTitle.Name = "lblTitle";
            lblTitle.Size = new System.Drawing.Size(302, 43);
            lblTitle.TabIndex = 0;
            lblTitle.Text = "Encryption Key Setup";
            lblDesc.Location = new System.Drawing.Point(26, 80);
            lblDesc.Margin = new System.Windows.Forms.Padding(4);
            lblDesc.Name = "lblDesc";
            lblDesc.Size = new System.Drawing.Size(620, 48);
            lblDesc.TabIndex = 1;
            lblDesc.Text = "VirtualMailer requires a Secure Master Key to encrypt passwords in the database.\r\nSince this is the first run (or the key is missing), you must PROVISION a key.";
            grpAction.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            grpAction.Controls.Add(btnAction);
            grpAction.Controls.Add(lblWarning);
            grpAction.Controls.Add(txtKeyDisplay);
            grpAction.Controls.Add(btnImport);
            grpAction.Controls.Add(btnGenerate);
            grpAction.HeaderText = "Provisioning Method";
            grpAction.Location = new System.Drawing.Point(26, 147);
            grpAction.Margin = new System.Windows.Forms.Padding(4);
            grpAction.Name = "grpAction";
            grpAction.Padding = new System.Windows.Forms.Padding(3, 24, 3, 3);
            grpAction.RootElement.Padding = new System.Windows.Forms.Padding(3, 24, 3, 3);
            grpAction.Size = new System.Drawing.Size(694, 373);
            grpAction.TabIndex = 2;
            grpAction.Text = "Provisioning Method";
            btnAction.Location = new System.Drawing.Point(26, 307);
            btnAction.Margin = new System.Windows.Forms.Padding(4);
            btnAction.Name = "btnAction";
            btnAction.Size = new System.Drawing.Size(154, 40);
            btnAction.TabIndex = 4;
            btnAction.Text = "Generate Key";
            btnAction.Click += new System.EventHandler(btnAction_Click);
            lblWarning.Location = new System.Drawing.Point(26, 227);
            lblWarning.Margin = new System.Windows.Forms.Padding(4);
            lblWarning.Name = "lblWarning";
            lblWarning.Size = new System.Drawing.Size(645, 48);
            lblWarning.TabIndex = 3;
            lblWarning.Text = "IMPORTANT: Copy this key to a Safe Place (Password Manager).\r\nIf you lose this key, all stored passwords in the database will be PERMANENTLY LOST.";
            txtKeyDisplay.AutoSize = false;
            txtKeyDisplay.Location = new System.Drawing.Point(26, 133);
            txtKeyDisplay.Margin = new System.Windows.Forms.Padding(4);
            txtKeyDisplay.Multiline = true;
            txtKeyDisplay.Name = "txtKeyDisplay";
            txtKeyDisplay.NullText = "Generated Key will appear here...";
            txtKeyDisplay.ReadOnly = true;
            txtKeyDisplay.Size = new System.Drawing.Size(643, 80);
            txtKeyDisplay.TabIndex = 2;
            btnImport.Location = new System.Drawing.Point(26, 80);
            btnImport.Margin = new System.Windows.Forms.Padding(4);
            btnImport.Name = "btnImport";
            btnImport.Size = new System.Drawing.Size(353, 26);
            btnImport.TabIndex = 1;
            btnImport.Text = "Import Existing Key (For Restore/Multi-User)";
            btnImport.ToggleStateChanged += new Telerik.WinControls.UI.StateChangedEventHandler(btnImport_ToggleStateChanged);
            btnGenerate.Location = new System.Drawing.Point(26, 40);
            btnGenerate.Margin = new System.Windows.Forms.Padding(4);
            btnGenerate.Name = "btnGenerate";
            btnGenerate.Size = new System.Drawing.Size(402, 26);
            btnGenerate.TabIndex = 0;
            btnGenerate.TabStop = true;
            btnGenerate.Text = "Generate New Key (Recommended for New Install)";
            btnGenerate.ToggleState = Telerik.WinControls.Enumerations.ToggleState.On;
            btnGenerate.ToggleStateChanged += new Telerik.WinControls.UI.StateChangedEventHandler(btnGenerate_ToggleStateChanged);
            lnkHelp.AutoSize = true;
            lnkHelp.Location = new System.Drawing.Point(48, 544);
            lnkHelp.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            lnkHelp.Name = "lnkHelp";
            lnkHelp.Size = new System.Drawing.Size(208, 23);
            lnkHelp.TabIndex = 3;
            lnkHelp.TabStop = true;
            lnkHelp.Text = "Why do I need to do this?";
            lnkHelp.Click += new System.EventHandler(lnkHelp_Click);
            AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(778, 597);
            Controls.Add(lnkHelp);
            Controls.Add(grpAction);
            Controls.Add(lblDesc);
            Controls.Add(lblTitle);
            Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            Margin = new System.Windows.Forms.Padding(4);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmKeyProvision";
            RootElement.ApplyShapeToControl = true;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            Text = "Virtual Mailer - Encryption Key Setup";
            ((System.ComponentModel.ISupportInitialize)lblTitle).EndInit();
            ((System.ComponentModel.ISupportInitialize)lblDesc).EndInit();
            ((System.ComponentModel.ISupportInitialize)grpAction).EndInit();
            grpAction.ResumeLayout(false);
            grpAction.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)btnAction).EndInit();
            ((System.ComponentModel.ISupportInitialize)lblWarning).EndInit();
            ((System.ComponentModel.ISupportInitialize)txtKeyDisplay).EndInit();
            ((System.ComponentModel.ISupportInitialize)btnImport).EndInit();
            ((System.ComponentModel.ISupportInitialize)btnGenerate).EndInit();
            ((System.ComponentModel.ISupportInitialize)this).EndInit();
            ResumeLayout(false);
            PerformLayout();

        }

        #endregion

        private Telerik.WinControls.UI.RadLabel lblTitle;
        private Telerik.WinControls.UI.RadLabel lblDesc;
        private Telerik.WinControls.UI.RadGroupBox grpAction;
        private Telerik.WinControls.UI.RadRadioButton btnGenerate;
        private Telerik.WinControls.UI.RadRadioButton btnImport;
        private Telerik.WinControls.UI.RadTextBox txtKeyDisplay;
        private Telerik.WinControls.UI.RadLabel lblWarning;
        private Telerik.WinControls.UI.RadButton btnAction;
        private LinkLabel lnkHelp;
    }
}
