// Stands in for GenericParsing's GenericParserAdapter (the outside CSV library, not served), with only the
// members frmImportDataPreview calls. CsvHelper reads the delimited file; this class puts its records in a
// DataTable of string columns, named from the first row or, without a header row, Column1, Column2, ...
using System;
using System.Data;
using System.IO;
using System.Linq;
using CsvHelper;

namespace GenericParsing
{
    public class GenericParserAdapter : IDisposable
    {
        private readonly FileStream file;

        public GenericParserAdapter(string path)
        {
            file = File.OpenRead(path);
        }

        public bool FirstRowHasHeader { get; set; }
        public bool SkipEmptyRows { get; set; }
        public char ColumnDelimiter { get; set; } = ',';
        public bool TrimResults { get; set; }

        public DataTable GetDataTable()
        {
            var options = new CsvReaderOptions
            {
                Separator = ColumnDelimiter,
                HasHeader = FirstRowHasHeader,
                SkipEmptyLines = SkipEmptyRows,
                TrimWhitespace = TrimResults,
            };
            var table = new DataTable();
            using (var reader = CsvReader.Create(file, options, true))
            {
                foreach (string name in reader.Headers) table.Columns.Add(name, typeof(string));
                while (reader.Read())
                {
                    string[] fields = reader.Current.ToArray();
                    if (SkipEmptyRows && fields.All(string.IsNullOrEmpty)) continue;
                    while (table.Columns.Count < fields.Length)
                        table.Columns.Add("Column" + (table.Columns.Count + 1), typeof(string));
                    table.Rows.Add(fields);
                }
            }
            return table;
        }

        public void Dispose()
        {
            file.Dispose();
        }
    }
}
