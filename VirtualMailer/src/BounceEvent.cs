using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace VirtualMailer
{
    /// <summary>
    /// Canonical bounce/complaint event row.
    /// Provider-specific bounce processors normalize inbound reports into this model.
    /// </summary>
    public class BounceEvent
    {
        /// <summary>
        /// Entity Framework takes a property named ID as the primary key by convention.
        /// </summary>
        public int ID { get; set; }

        /// <summary>Mail account that received the bounce report, when known.</summary>
        public int? MailAccountID { get; set; }

        /// <summary>Original SentMessages.ID, when the bounce can be matched exactly.</summary>
        public int? SentMessageID { get; set; }

        /// <summary>
        /// Optional source list/imported address ID from the original send. This
        /// is reserved for future safe writeback and should normally be unused by
        /// read-only bounce imports.
        /// </summary>
        public int? OriginalMailingListAddressID { get; set; }

        public string RecipientEmail { get; set; }
        /// <summary>
        /// Kept beside RecipientEmail so the address as reported stays next to the form used for
        /// matching.
        /// </summary>
        public string NormalizedRecipientEmail { get; set; }

        /// <summary>VirtualMailer tracking ID, when the original message had one.</summary>
        public string TrackingID { get; set; }

        /// <summary>Stable normalized type: hard, soft, undetermined, complaint, block, etc.</summary>
        public string CommonType { get; set; }

        /// <summary>Provider-specific detailed type/reason.</summary>
        public string DetailedType { get; set; }

        public string Description { get; set; }
        public string DiagnosticCode { get; set; }
        public string DiagnosticCodeType { get; set; }

        /// <summary>Use "delayed" for temporary failures; blank/"failed" is typical for permanent failures.</summary>
        public string Action { get; set; }

        public string RemoteMessageId { get; set; }
        public string RemoteMailboxUid { get; set; }
        public DateTime? EventDate { get; set; }
        /// <summary>
        /// EventDate is null when the report has no date; ProcessedDate cannot be null and is
        /// DateTime.MinValue if never assigned.
        /// </summary>
        public DateTime ProcessedDate { get; set; }

        /// <summary>True for complaints/blocks; false for pure deferrals and hard bounces.</summary>
        public bool IsSuppressionEvent { get; set; }

        public string RawBounceMime { get; set; }

        /// <summary>
        /// Evaluates the bundled conservative suppression policy for this event.
        /// Custom thresholds should call Helpers.BounceSuppressionPolicy.ShouldSuppress directly.
        /// </summary>
        [NotMapped]
        public bool IsSuppressedByDefaultPolicy
        {
            // Passing null asks for the bundled default thresholds. Because the property is
            // NotMapped, it is evaluated on every read and never stored.
            get { return Helpers.BounceSuppressionPolicy.ShouldSuppress(this, null); }
        }
    }
}
