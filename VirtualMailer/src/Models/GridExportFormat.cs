/*
 * Declares the two grid export formats, Csv and ExcelMl, numbered 0 and 1.
 */
namespace VirtualMailer.Models
{
    internal enum GridExportFormat
    {
        Csv,
        ExcelMl
    }
}
