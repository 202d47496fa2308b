using System;

namespace VirtualMailer.Models
{
    /// <summary>
    /// One Bounce Review row: the bounce event plus whatever sent message, campaign and contact it
    /// could be tied to. Those links are nullable ints because a bounce may match none of them.
    /// </summary>
    internal class BounceReviewRow
    {
        public int BounceEventID { get; set; }
        public int? MailAccountID { get; set; }
        public string MailAccountName { get; set; }
        public int? CampaignID { get; set; }
        public string CampaignName { get; set; }
        public int? CampaignPassID { get; set; }
        public int? SentMessageID { get; set; }
        public bool SentMessageIdentified { get; set; }
        public string SentMessageEmail { get; set; }
        public bool CampaignIdentified { get; set; }

        public int? OriginalMailingListAddressID { get; set; }
        public string RecipientEmail { get; set; }
        public string RecipientDisplay { get; set; }
        public string NormalizedRecipientEmail { get; set; }

        public DateTime EventDate { get; set; }
        public DateTime ProcessedDate { get; set; }

        public string CommonType { get; set; }
        public string DetailedType { get; set; }
        public string Description { get; set; }
        public string DiagnosticCode { get; set; }
        public string DiagnosticCodeType { get; set; }
        public string Action { get; set; }
        public string TrackingID { get; set; }

        public bool IsSuppressionEvent { get; set; }
        public bool HasOriginalContact { get; set; }
        public bool ContactResolved { get; set; }
        public int? ResolvedContactID { get; set; }
        public string ResolvedContactName { get; set; }
        public string ResolvedContactEmail { get; set; }
        public bool CurrentEmailMatchesBouncedEmail { get; set; }
        public bool IsCurrentlySuppressed { get; set; }
        public bool IsUnresolved { get; set; }
        public bool IsAmbiguousContactMatch { get; set; }
        public int MatchingContactCount { get; set; }
        public string ContactResolutionSource { get; set; }
        public string ResolutionSummary { get; set; }

        public string RemoteMessageId { get; set; }
        public string RemoteMailboxUid { get; set; }

        /// <summary>
        /// Full raw MIME retained from the provider/local file that produced this bounce.
        /// This can be large, so it is selected only for the detail row.
        /// </summary>
        public string RawBounceMime { get; set; }

        /// <summary>
        /// Short text preview shown in the detail pane. This avoids trying to render/copy
        /// the entire MIME body before the admin explicitly opens it in Notepad.
        /// </summary>
        public string RawBounceMimePreview { get; set; }

        public string TechnicalSummary { get; set; }

        /// <summary>
        /// True only when RawBounceMime holds non-whitespace text. It stays false when the MIME was
        /// never selected for this row and the property is still null.
        /// </summary>
        public bool HasRawBounceMime
        {
            get { return !string.IsNullOrWhiteSpace(RawBounceMime); }
        }
    }
}
