using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Telerik.WinControls;
using Telerik.WinControls.UI;
using VirtualMailer.Helpers;
using VirtualMailer.Models;

namespace VirtualMailer
{
    /// <summary>
    /// Step 2 of the CSV import: maps the columns of csvData to the contact fields of
    /// MailingListAddressMappingFields, then imports the rows with
    /// MailingListAddress.ImportContactsFromCSV into ImportToMailingList (or as contacts only
    /// when it is null). Returns OK once the import has run.
    /// </summary>
    public partial class frmImportContactsMapping : RadForm
    {
        internal DataTable csvData { get; set; }
        internal MailingList ImportToMailingList { get; set; }

        private const string NotImported = "(Do not import)";
        private const string FieldColumn = "field";
        private const string CsvColumn = "csv column";
        private List<string> requiredFields = new List<string>();
        private bool importInProgress;

        public frmImportContactsMapping()
        {
            InitializeComponent();
            TelerikThemeHelper.ConfigureTopPanel(topPanel);
            TelerikThemeHelper.ConfigureBottomPanel(bottomPanel);
            TelerikThemeHelper.ConfigureRadFormControls(this);
            progressBar.Visible = false;
        }

        /// <summary>
        /// One row per mappable field, in the fields' order. Each CSV column is chosen for one field
        /// at most: first where its name equals the field's (ignoring case, spaces and
        /// punctuation), then where one name begins with the other ("E-mail" for EmailAddress,
        /// "First Name" for First).
        /// </summary>
        private void frmImportContactsMapping_Load(object sender, EventArgs e)
        {
            this.Text = "Import Mailing List: Step 2 (Map Fields)";
            requiredFields = MailingListAddressMappingFields.GetRequiredMapablePropertiesByOrder();
            List<string> fields = MailingListAddressMappingFields.GetMapablePropertiesByOrder();
            List<string> columns = csvData.Columns.Cast<DataColumn>().Select(c => c.ColumnName).ToList();

            var gridHelper = new TelerikGridHelper(rgvMapping, false, true, true);
            gridHelper.GenerateGridviewTextColumn("Field", 0, "Field");
            gridHelper.GenerateGridviewTextColumn("Contact Field", 260, "Display");
            gridHelper.GenerateGridviewComboColumn("CSV Column", new[] { NotImported }.Concat(columns).ToList(), -1, true);
            rgvMapping.DataSource = fields.Select(f => new MappingRow { Field = f, Display = requiredFields.Contains(f) ? f + " (required)" : f }).ToList();

            var unused = new List<string>(columns);
            var matches = new Dictionary<string, string>();
            Func<string, string, bool>[] rules =
            {
                (field, column) => field == column,
                (field, column) => column.Length > 0 && (field.StartsWith(column) || column.StartsWith(field))
            };
            foreach (var rule in rules)
            {
                foreach (string field in fields.Where(f => !matches.ContainsKey(f)))
                {
                    string match = unused.FirstOrDefault(c => rule(Normalize(field), Normalize(c)));
                    if (match != null)
                    {
                        matches[field] = match;
                        unused.Remove(match);
                    }
                }
            }
            foreach (GridViewRowInfo row in rgvMapping.Rows)
            {
                row.Cells[CsvColumn].Value = matches.TryGetValue((string)row.Cells[FieldColumn].Value, out string column) ? column : NotImported;
            }
            lblStatus.Text = $"{csvData.Rows.Count} rows to import" + (ImportToMailingList != null ? " into " + ImportToMailingList.Name : "");
        }

        private static string Normalize(string name)
        {
            return new string((name ?? "").Where(char.IsLetterOrDigit).ToArray()).ToLowerInvariant();
        }

        /// <summary>
        /// Keys are field names and values CSV column names, as ImportContactsFromCSV takes them.
        /// </summary>
        private Dictionary<string, string> GetMap()
        {
            var map = new Dictionary<string, string>();
            foreach (GridViewRowInfo row in rgvMapping.Rows)
            {
                string column = row.Cells[CsvColumn].Value as string;
                if (!string.IsNullOrEmpty(column) && column != NotImported)
                    map[(string)row.Cells[FieldColumn].Value] = column;
            }
            return map;
        }

        private async void btnImport_Click(object sender, EventArgs e)
        {
            Dictionary<string, string> map = GetMap();
            List<string> missing = requiredFields.Where(f => !map.ContainsKey(f)).ToList();
            if (missing.Count > 0)
            {
                MessageBoxHelper.Show(this, "Choose a CSV column for: " + string.Join(", ", missing), "Required Field Not Mapped", MessageBoxButtons.OK, RadMessageIcon.Exclamation);
                return;
            }

            importInProgress = true;
            rgvMapping.Enabled = false;
            btnImport.Enabled = false;
            btnCancel.Enabled = false;
            progressBar.Visible = true;
            var progress = new Progress<TaskProgress>(p =>
            {
                progressBar.Value1 = Math.Max(0, Math.Min(100, p.Progress));
                lblStatus.Text = p.Activity;
            });

            try
            {
                ImportResult result = await MailingListAddress.ImportContactsFromCSV(csvData, map, progress, ImportToMailingList?.ID);
                importInProgress = false;
                MessageBoxHelper.Show(this,
                    $"{result.Added} contacts added.\n{result.Duplicates} duplicates skipped.\n{result.Errors} rows without a valid e-mail address skipped.",
                    "Import Complete", MessageBoxButtons.OK, RadMessageIcon.Info);
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                importInProgress = false;
                Common.DisplayAndLogException(ex, "importing contacts");
                rgvMapping.Enabled = true;
                btnImport.Enabled = true;
                btnCancel.Enabled = true;
                progressBar.Visible = false;
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// The import runs to its single save once started, so the form stays open until it ends.
        /// </summary>
        private void frmImportContactsMapping_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (importInProgress)
                e.Cancel = true;
        }

        private class MappingRow
        {
            public string Field { get; set; }
            public string Display { get; set; }
        }
    }
}
