using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security;
using System.Text;
using System.Windows.Forms;
using Telerik.WinControls.UI;
using VirtualMailer.Models;

namespace VirtualMailer.Services
{
    /// <summary>
    /// Saves what a grid shows, the rows left by its filter under its visible columns, as CSV or
    /// as an Excel XML spreadsheet (.xls), to a file the user picks.
    /// </summary>
    internal static class GridExportDialogService
    {
        /// <summary>
        /// Returns the saved file's path, or null when the user cancels the save dialog.
        /// </summary>
        internal static string ExportWithPrompt(IWin32Window owner, RadGridView grid, GridExportFormat format, string defaultFileName, string dialogTitle)
        {
            bool csv = format == GridExportFormat.Csv;
            using (var dialog = new SaveFileDialog
            {
                Title = "Export " + dialogTitle,
                FileName = defaultFileName + (csv ? ".csv" : ".xls"),
                Filter = csv ? "CSV files (*.csv)|*.csv" : "Excel XML spreadsheet (*.xls)|*.xls"
            })
            {
                if (dialog.ShowDialog(owner) != DialogResult.OK)
                    return null;

                var columns = grid.Columns.Where(c => c.IsVisible).ToList();
                var lines = new List<List<string>> { columns.Select(c => c.HeaderText).ToList() };
                lines.AddRange(grid.ChildRows.Select(row => columns.Select(c => Convert.ToString(row.Cells[c.Name].Value)).ToList()));

                File.WriteAllText(dialog.FileName, csv ? ToCsv(lines) : ToExcelXml(lines, dialogTitle), Encoding.UTF8);
                return dialog.FileName;
            }
        }

        /// <summary>
        /// A value holding a comma, quote or line break is quoted, with its quotes doubled.
        /// </summary>
        private static string ToCsv(List<List<string>> lines)
        {
            var text = new StringBuilder();
            foreach (var line in lines)
            {
                text.AppendLine(string.Join(",", line.Select(value =>
                    value.IndexOfAny(new[] { ',', '"', '\r', '\n' }) >= 0 ? "\"" + value.Replace("\"", "\"\"") + "\"" : value)));
            }
            return text.ToString();
        }

        /// <summary>
        /// One worksheet with a row per line and every cell as text.
        /// </summary>
        private static string ToExcelXml(List<List<string>> lines, string sheetName)
        {
            var xml = new StringBuilder();
            xml.AppendLine("<?xml version=\"1.0\"?>");
            xml.AppendLine("<?mso-application progid=\"Excel.Sheet\"?>");
            xml.AppendLine("<Workbook xmlns=\"urn:schemas-microsoft-com:office:spreadsheet\" xmlns:ss=\"urn:schemas-microsoft-com:office:spreadsheet\">");
            xml.AppendLine("<Worksheet ss:Name=\"" + SecurityElement.Escape(sheetName) + "\"><Table>");
            foreach (var line in lines)
            {
                xml.Append("<Row>");
                foreach (string value in line)
                    xml.Append("<Cell><Data ss:Type=\"String\">").Append(SecurityElement.Escape(value)).Append("</Data></Cell>");
                xml.AppendLine("</Row>");
            }
            xml.AppendLine("</Table></Worksheet></Workbook>");
            return xml.ToString();
        }
    }
}
