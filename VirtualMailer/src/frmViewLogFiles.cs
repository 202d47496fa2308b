/*
 * Lists the .log files found directly inside logFileDirectory, showing bare file names, and opens
 * one with Process.Start when it is double-clicked. logFileDirectory has to be set before the form
 * loads, because the Load handler reads it and the double-click handler joins it back onto the
 * chosen name.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Telerik.WinControls.UI;

namespace VirtualMailer
{
    public class frmViewLogFiles : RadForm
    {
        internal String logFileDirectory;
        private IContainer components;
        private RadListControl lbLogFiles;

        public frmViewLogFiles()
        {
            InitializeComponent();
        }

        private void frmViewLogFiles_Load(object sender, EventArgs e)
        {
            // Get a list of files
            String[] jsonFiles = Directory.GetFiles(this.logFileDirectory, "*.log", SearchOption.TopDirectoryOnly);
            foreach (var item in jsonFiles)
            {
                // Only the name is stored, e.g. C:\logs\a.log shows as a.log, so the full path is
                // rebuilt on double-click.
                lbLogFiles.Items.Add(Path.GetFileName(item));
            }
        }

        private void lbLogFiles_DoubleClick(object sender, EventArgs e)
        {
            // Skips double-clicks that land with nothing selected, when SelectedItem would be
            // null.
            if (lbLogFiles.SelectedItems.Count > 0 && lbLogFiles.Items.Count > 0)
            {
                String logfile = lbLogFiles.SelectedItem.Text;
                Process.Start(Path.Combine(this.logFileDirectory, logfile));
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lbLogFiles = new RadListControl();
            ((ISupportInitialize)(this.lbLogFiles)).BeginInit();
            ((ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // lbLogFiles
            // 
            this.lbLogFiles.Dock = DockStyle.Fill;
            this.lbLogFiles.Location = new Point(0, 0);
            this.lbLogFiles.Name = "lbLogFiles";
            this.lbLogFiles.Size = new Size(390, 242);
            this.lbLogFiles.TabIndex = 0;
            this.lbLogFiles.DoubleClick += new EventHandler(this.lbLogFiles_DoubleClick);
            // 
            // frmViewLogFiles
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(390, 242);
            this.Controls.Add(this.lbLogFiles);
            this.Name = "frmViewLogFiles";
            this.RootElement.ApplyShapeToControl = true;
            this.Text = "frmViewLogFiles";
            this.Load += new EventHandler(this.frmViewLogFiles_Load);
            ((ISupportInitialize)(this.lbLogFiles)).EndInit();
            ((ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
