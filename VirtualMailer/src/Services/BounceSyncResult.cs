/*
 * Holds the counters and status message of a bounce synchronization run as plain settable
 * properties, plus a per-reason count map that the constructor creates.
 */
using System;
using System.Collections.Generic;

namespace VirtualMailer.Services
{
    public class BounceSyncResult
    {
        public BounceSyncResult()
        {
            // Keys compare case-insensitively, so reason strings that differ only in letter case
            // add to one counter.
            SuppressionReasonCounts = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
        }

        public bool Success { get; set; }
        public int MessagesScanned { get; set; }
        public int BounceEventsRecorded { get; set; }
        public int HardBouncesRecorded { get; set; }
        public int SentMessagesMatched { get; set; }
        public int DuplicateMessagesSkipped { get; set; }
        public int MessagesDeleted { get; set; }
        public int IncompleteEventsResolved { get; set; }
        public string Message { get; set; }

        public Dictionary<string, int> SuppressionReasonCounts { get; private set; }
    }
}
