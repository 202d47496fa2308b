using System;

namespace VirtualMailer.Models
{
    /// <summary>
    /// Simple UI/export filter for the Bounce Review inbox. All dates are inclusive
    /// 12:00 AM local dates. Recipient filtering is applied in memory after query materialization
    /// to keep provider behavior identical between SQLite and SQL Server.
    /// </summary>
    internal class BounceReviewFilter
    {
        public DateTime DateFrom { get; set; }
        public DateTime DateTo { get; set; }
        public bool SuppressedOnly { get; set; }
        public bool UnresolvedOnly { get; set; }
        public bool SentMessageIdentifiedOnly { get; set; }
        public bool MissingSentMessageOnly { get; set; }
        public string RecipientContains { get; set; }
        public int MaxRows { get; set; }

        public BounceReviewFilter()
        {
            // The default window is an inclusive 31 days: midnight 30 days ago through midnight
            // today.
            DateFrom = DateTime.Today.AddDays(-30);
            DateTo = DateTime.Today;
            // Starts as an empty string rather than null, so a fresh filter always has text to
            // match on.
            RecipientContains = string.Empty;
        }
    }
}
