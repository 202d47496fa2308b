namespace VirtualMailer.Models
{
    /// <summary>
    /// Counts of one contact import: contacts added, rows skipped as duplicates, and rows rejected
    /// for a missing or invalid email address.
    /// </summary>
    internal class ImportResult
    {
        internal int Added { get; set; }
        internal int Duplicates { get; set; }
        internal int Errors { get; set; }
    }
}
