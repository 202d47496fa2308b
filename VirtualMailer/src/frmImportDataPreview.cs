/*
 * Previews a delimited text file as a grid, the first step of importing contacts into a mailing
 * list. The constructor hooks Shown, Load fills the delimiter list and clears formIsLoading, and
 * Shown then asks for a file if the caller left FileToParse unset and parses it. Each change of
 * the header checkbox or delimiter parses the whole file again into importDataTable. Next checks
 * licence capacity, drops rows beyond it from the end, hands the table to the mapping form and
 * closes with OK only if that form returns OK.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using GenericParsing;
using Telerik.WinControls;
using Telerik.WinControls.UI;
using Telerik.WinControls.UI.Data;
using VirtualMailer.Helpers;

namespace VirtualMailer
{
    public partial class frmImportDataPreview : RadForm
    {
        internal FileInfo FileToParse;
        internal MailistListImportType ImportType { get; set; }
        internal MailingList ImportToMailingList { get; set; }

        private DataTable importDataTable;
        private RadLabelElement statusLabel;
        /// <summary>
        /// Starts true so the checkbox and delimiter handlers ignore the changes made while setting
        /// up (Checked = true in the constructor, SelectedIndex = 0 in Load), leaving the first
        /// parse to Shown.
        /// </summary>
        private bool formIsLoading = true;

        public frmImportDataPreview()
        {
            InitializeComponent();

            this.ShowIcon = false;
            this.ShowInTaskbar = false;

            btnNext.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            chkFirstRowValues.Checked = true;
            rgvImportFile.Dock = DockStyle.Fill;

            statusLabel = new RadLabelElement() { Text = string.Empty, TextAlignment = ContentAlignment.MiddleLeft };
            radStatusStrip1.Items.Add(statusLabel);

            // Apply Telerik themes
            TelerikThemeHelper.ConfigureTopPanel(topPanel);
            TelerikThemeHelper.StyleStatusBar(radStatusStrip1);

            // File selection happens on Shown so the calling form can set FileToParse first
            this.Shown += FrmImportDataPreview_Shown;
        }

        private void FrmImportDataPreview_Shown(object sender, EventArgs e)
        {
            // The dialog opens only when FileToParse is still null; cancelling it closes the form
            // without parsing anything.
            if (FileToParse == null && !SelectFile())
            {
                Close();
                return;
            }
            ParseAndLoadGrid();
        }

        private void frmImportDataPreview_Load(object sender, EventArgs e)
        {
            // Set up the delimiter list
            cboFieldDelimiter.DropDownStyle = RadDropDownStyle.DropDownList;
            cboFieldDelimiter.Items.Add(new RadListDataItem("Comma (,)", ","));
            cboFieldDelimiter.Items.Add(new RadListDataItem("TAB", "\t"));
            cboFieldDelimiter.Items.Add(new RadListDataItem("SemiColon (;)", ";"));
            cboFieldDelimiter.Items.Add(new RadListDataItem("Pipe (|)", "|"));
            // Selecting the comma raises SelectedIndexChanged, which returns at once because
            // formIsLoading is still true.
            cboFieldDelimiter.SelectedIndex = 0;

            this.Text = "Import Mailing List: Step 1 (Preview)";
            formIsLoading = false;
        }

        private bool SelectFile()
        {
            var fd = new OpenFileDialog
            {
                Filter = "CSV files (*.csv)|*.csv|Tab-delimited files (*.txt)|*.txt",
                Title = "Select a CSV or Tab-delimited file"
            };
            if(fd.ShowDialog() != DialogResult.OK)
            {
                return false;
            }
            FileToParse = new FileInfo(fd.FileName);
            return true;
        }

        /// <summary>
        /// Builds importDataTable from the whole file on each call, using the current header and
        /// delimiter choices. If the parser throws, the exception is shown and logged and the
        /// earlier table is kept.
        /// </summary>
        private void ParseAndLoadGrid()
        {
            if (FileToParse == null) return;

            try
            {
                using (var gpa = new GenericParserAdapter(FileToParse.FullName))
                {
                    gpa.FirstRowHasHeader = chkFirstRowValues.Checked;
                    gpa.SkipEmptyRows = true;
                    if (cboFieldDelimiter.SelectedValue != null)
                    {
                        // Each item value is a one-character string, so "\t" becomes the tab
                        // character; a longer string would throw and end in the catch below.
                        gpa.ColumnDelimiter = Convert.ToChar(cboFieldDelimiter.SelectedValue);
                    }
                    gpa.TrimResults = true;
                    importDataTable = gpa.GetDataTable();
                }

                // Configure grid via shared helper
                var gridHelper = new TelerikGridHelper(rgvImportFile, true, true, false, 34);

                rgvImportFile.AutoGenerateColumns = true;
                rgvImportFile.DataSource = importDataTable;
                // With headers on, a file of 11 non-empty lines shows "10 rows displayed", since
                // the header line and empty lines are not rows.
                statusLabel.Text = $"{importDataTable.Rows.Count} rows displayed";
            }
            catch (Exception ex)
            {
                Common.DisplayAndLogException(ex, "");
            }
        }

        private void chkFirstRowValues_ToggleStateChanged(object sender, StateChangedEventArgs args)
        {
            if (formIsLoading) return;
            ParseAndLoadGrid();
        }

        private void cboFieldDelimiter_SelectedIndexChanged(object sender, PositionChangedEventArgs e)
        {
            if (formIsLoading) return;
            ParseAndLoadGrid();
        }

        private void btnNext_Click(object sender, EventArgs e)
        {
            if (importDataTable == null) return;

            // License enforcement: check if import would exceed lead limit
            int remainingCapacity;
            // A false result stops this step; otherwise remainingCapacity becomes the largest row
            // count passed on.
            if (!Licensing.LicenseEnforcer.ValidateCsvImport(importDataTable.Rows.Count, out remainingCapacity, this))
            {
                return;
            }

            // If we can only import a portion, trim the DataTable
            if (importDataTable.Rows.Count > remainingCapacity)
            {
                // Remove overflow rows from the end
                while (importDataTable.Rows.Count > remainingCapacity)
                {
                    // Removing the last row each pass keeps the top of the file: 120 rows with a
                    // capacity of 100 drop rows 101 to 120. The table itself is changed, not a
                    // copy of it.
                    importDataTable.Rows.RemoveAt(importDataTable.Rows.Count - 1);
                }
            }

            var importMapping = new frmImportContactsMapping
            {
                csvData = importDataTable,
                Owner = this,
                StartPosition = FormStartPosition.CenterParent,
                ImportToMailingList = ImportToMailingList,
            };
            // Any result other than OK leaves this preview open, with the rows trimmed above still
            // removed.
            if(importMapping.ShowDialog() == DialogResult.OK)
            {
                DialogResult = DialogResult.OK;
                Close();
            }
        }
    }
}
