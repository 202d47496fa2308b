/*
 * Decides which recipient addresses are suppressed from bounce records. An address counts when its
 * record is flagged as a suppression event or when BounceSuppressionPolicy.ShouldSuppress accepts
 * its bounce details. Addresses are compared after trimming and lowercasing, in a case-insensitive
 * set.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace VirtualMailer.Helpers
{
    internal static class SuppressionLookupService
    {
        /// <summary>
        /// A null context gives an empty set. The projected rows are materialized with ToList, so
        /// the policy check runs in process over every row that has an address. Duplicates collapse
        /// in the set.
        /// </summary>
        internal static HashSet<string> GetSuppressedNormalizedEmails(ZenvaNoMailerEntities db)
        {
            if (db == null)
            {
                return new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            }

            return new HashSet<string>(
                db.BounceEvents
                    .Where(be => be.NormalizedRecipientEmail != null)
                    .Select(be => new
                    {
                        be.NormalizedRecipientEmail,
                        be.CommonType,
                        be.DetailedType,
                        be.Description,
                        be.DiagnosticCode,
                        be.Action,
                        be.IsSuppressionEvent
                    })
                    .ToList()
                    .Where(be => be.IsSuppressionEvent || BounceSuppressionPolicy.ShouldSuppress(
                               be.CommonType,
                               be.DetailedType,
                               be.Description,
                               be.DiagnosticCode,
                               null,
                               be.Action))
                    .Select(be => NormalizeEmail(be.NormalizedRecipientEmail))
                    .Where(email => !string.IsNullOrWhiteSpace(email)),
                StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Each call rebuilds the full suppression set from the database. A blank address returns
        /// false without querying.
        /// </summary>
        internal static bool IsEmailSuppressed(ZenvaNoMailerEntities db, string emailAddress)
        {
            string normalized = NormalizeEmail(emailAddress);
            if (string.IsNullOrWhiteSpace(normalized))
            {
                return false;
            }

            return GetSuppressedNormalizedEmails(db).Contains(normalized);
        }

        /// <summary>
        /// Lets a caller build the set once with GetSuppressedNormalizedEmails and check many
        /// addresses against it. A null or empty set means nothing is suppressed.
        /// </summary>
        internal static bool IsEmailSuppressed(string emailAddress, ISet<string> suppressedEmails)
        {
            if (suppressedEmails == null || suppressedEmails.Count == 0)
            {
                return false;
            }

            string normalized = NormalizeEmail(emailAddress);
            if (string.IsNullOrWhiteSpace(normalized))
            {
                return false;
            }

            return suppressedEmails.Contains(normalized);
        }

        internal static string NormalizeEmail(string emailAddress)
        {
            return string.IsNullOrWhiteSpace(emailAddress)
                ? string.Empty
                : emailAddress.Trim().ToLowerInvariant();
        }
    }
}
