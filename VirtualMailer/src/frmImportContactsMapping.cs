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
        private List<string> requiredFields = new List<string>();
        /// <summary>
        /// One drop-down per mappable field, named "cbo" + the field; its first item means "not imported".
        /// </summary>
        private readonly Dictionary<string, RadDropDownList> fieldLists = new Dictionary<string, RadDropDownList>();
        private bool importInProgress;

        public frmImportContactsMapping()
        {
            InitializeComponent();
            TelerikThemeHelper.ConfigureTopPanel(topPanel);
            TelerikThemeHelper.ConfigureBottomPanel(bottomPanel);
            progressBar.Visible = false;
        }

        /// <summary>
        /// Lists the fields in their order, in two columns. Each CSV column is chosen for one field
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

            // Laid out in the panel as the form was scaled: two columns of label and drop-down.
            int rows = (fields.Count + 1) / 2;
            int columnWidth = pnlFields.ClientSize.Width / 2, rowHeight = (pnlFields.ClientSize.Height - 16) / rows;
            for (int i = 0; i < fields.Count; i++)
            {
                int x = (i / rows) * columnWidth, y = 12 + (i % rows) * rowHeight;
                var label = new RadLabel
                {
                    AutoSize = false,
                    Location = new System.Drawing.Point(x, y),
                    Size = new System.Drawing.Size(columnWidth * 9 / 20, rowHeight - 8),
                    Text = fields[i] + (requiredFields.Contains(fields[i]) ? " *" : ""),
                    TextAlignment = System.Drawing.ContentAlignment.MiddleRight
                };
                var list = new RadDropDownList
                {
                    DropDownStyle = RadDropDownStyle.DropDownList,
                    Location = new System.Drawing.Point(x + columnWidth / 2, y),
                    Name = "cbo" + fields[i],
                    Size = new System.Drawing.Size(columnWidth * 9 / 20, rowHeight - 8)
                };
                list.Items.Add(new RadListDataItem(NotImported, null));
                foreach (string column in columns)
                    list.Items.Add(new RadListDataItem(column, column));
                list.SelectedIndex = 0;
                pnlFields.Controls.Add(label);
                pnlFields.Controls.Add(list);
                fieldLists[fields[i]] = list;
            }

            var unused = new List<string>(columns);
            Func<string, string, bool>[] rules =
            {
                (field, column) => field == column,
                (field, column) => column.Length > 0 && (field.StartsWith(column) || column.StartsWith(field))
            };
            foreach (var rule in rules)
            {
                foreach (string field in fields.Where(f => fieldLists[f].SelectedIndex == 0))
                {
                    string match = unused.FirstOrDefault(c => rule(Normalize(field), Normalize(c)));
                    if (match != null)
                    {
                        fieldLists[field].SelectedValue = match;
                        unused.Remove(match);
                    }
                }
            }
            TelerikThemeHelper.ConfigureRadFormControls(this);
            lblStatus.Text = $"{csvData.Rows.Count} rows to import" + (ImportToMailingList != null ? " into " + ImportToMailingList.Name : "") + "; * is required.";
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
            return fieldLists.Where(f => f.Value.SelectedValue != null).ToDictionary(f => f.Key, f => (string)f.Value.SelectedValue);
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
            pnlFields.Enabled = false;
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
                pnlFields.Enabled = true;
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

    }
}
