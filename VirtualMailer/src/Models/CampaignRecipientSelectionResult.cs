/*
 * Holds the outcome of one campaign pass's recipient selection: the list of sendable addresses
 * plus per-category address counts that the caller fills in.
 */
using System.Collections.Generic;

namespace VirtualMailer.Models
{
    /// <summary>
    /// Internal result of applying VirtualMailer's campaign recipient
    /// eligibility rules to one campaign pass.
    /// </summary>
    internal sealed class CampaignRecipientSelectionResult
    {
        internal CampaignRecipientSelectionResult()
        {
            SendableAddresses = new List<MailingListAddress>();
        }

        /// <summary>
        /// Get-only and created in the constructor, so callers add to this list rather than replace
        /// it.
        /// </summary>
        internal List<MailingListAddress> SendableAddresses { get; }

        internal int TotalDistinctAddresses { get; set; }
        internal int DisabledAddresses { get; set; }
        internal int UnsubscribedAddresses { get; set; }
        internal int SuppressedAddresses { get; set; }
        internal int TotalExcludedAddresses { get; set; }

        /// <summary>
        /// Derived from the list rather than stored, so it always matches the list's contents.
        /// </summary>
        internal int TotalSendableAddresses
        {
            get { return SendableAddresses.Count; }
        }
    }
}
