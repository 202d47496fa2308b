/*
 * Writes one small file with each of four delimiters, picks that delimiter in the drop-down and
 * toggles the header check box. After each change it reads the form's private importDataTable.
 * Each file holds a quoted field that contains the delimiter, a value padded with spaces, and a
 * blank line.
 */
using System;
using System.Data;
using System.IO;
using System.Reflection;
using Telerik.WinControls.UI;
using Xunit;

namespace VirtualMailer.Tests
{
    // The import preview parses the chosen file again each time the header check box or the delimiter changes.
    public class ImportDataPreviewTests
    {
        [Fact]
        public void PreviewParsesEachDelimiterWithAndWithoutHeaderRow()
        {
            // The file is rewritten on each pass of the loop. It is deleted in finally even when
            // an assert fails.
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".csv");
            string[] delimiters = { ",", "\t", ";", "|" };
            try
            {
                using (var form = new frmImportDataPreview { FileToParse = new FileInfo(path) })
                {
                    // The form is never shown, so its Load handler is invoked by reflection with
                    // the arguments an event would pass.
                    Call(form, "frmImportDataPreview_Load", null, EventArgs.Empty);
                    var header = Get<RadCheckBox>(form, "chkFirstRowValues");
                    var delimiter = Get<RadDropDownList>(form, "cboFieldDelimiter");
                    for (int i = 0; i < delimiters.Length; i++)
                    {
                        string d = delimiters[i];
                        File.WriteAllText(path, $"Email{d}Name\n\"a{d}b@example.org\"{d} Ann \n\nc@example.org{d}Cy\n");
                        // Index i selects delimiters[i], so the test relies on the drop-down
                        // listing comma, tab, semicolon and pipe in that order.
                        delimiter.SelectedIndex = i;

                        // Without a header the columns are named Column1 and Column2. There are 3
                        // rows (the header line, Ann, Cy) because the blank line is dropped.
                        header.Checked = false;
                        DataTable table = Get<DataTable>(form, "importDataTable");
                        Assert.Equal(new[] { "Column1", "Column2" }, Names(table));
                        Assert.Equal(3, table.Rows.Count);
                        Assert.Equal("Email", table.Rows[0]["Column1"]);

                        // With a header the first line names the columns and 2 rows remain. The
                        // quoted field keeps its delimiter, and " Ann " comes back trimmed to
                        // "Ann".
                        header.Checked = true;
                        table = Get<DataTable>(form, "importDataTable");
                        Assert.Equal(new[] { "Email", "Name" }, Names(table));
                        Assert.Equal(2, table.Rows.Count);
                        Assert.Equal($"a{d}b@example.org", table.Rows[0]["Email"]);
                        Assert.Equal("Ann", table.Rows[0]["Name"]);
                        Assert.Equal("Cy", table.Rows[1]["Name"]);
                    }
                }
            }
            finally
            {
                File.Delete(path);
            }
        }

        /// <summary>
        /// Column names in order, so they can be compared with an expected array.
        /// </summary>
        private static string[] Names(DataTable table)
        {
            var names = new string[table.Columns.Count];
            for (int i = 0; i < names.Length; i++) names[i] = table.Columns[i].ColumnName;
            return names;
        }

        /// <summary>
        /// GetField and GetMethod return null for a wrong name, so a renamed member shows up here
        /// as a NullReferenceException.
        /// </summary>
        private static T Get<T>(object form, string field) =>
            (T)form.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);

        private static void Call(object form, string method, params object[] args) =>
            form.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, args);
    }
}
