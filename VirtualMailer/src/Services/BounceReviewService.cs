/*
 * Builds the rows for a bounce review screen. A date-ranged query loads bounce events with their
 * sent message, campaign pass, campaign and mail account left-joined. All mailing list addresses
 * are loaded into one lookup by ID and one by normalized email, and the suppressed-email set is
 * fetched once. BuildRow then turns each bounce into a review row: it copies the fields with nulls
 * replaced by empty strings, resolves a current contact, computes suppression and asks the summary
 * builders for display text. The filter is applied in memory afterwards, and the lookups serve as
 * shared, read-only state for every row of one call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VirtualMailer.Helpers;
using VirtualMailer.Models;
namespace VirtualMailer.Services
{
    /// <summary>
    /// Holds no state; each call to GetBounceReviewRows opens its own data context and builds every
    /// lookup it needs.
    /// </summary>
    internal class BounceReviewService
    {
        #region Private Methods

        /// <summary>
        /// Resolves a contact in a fixed order: the bounce's original mailing list address ID, then
        /// the sent message's address ID, then a unique match on the normalized bounced email. The
        /// first step that succeeds wins, and later steps are skipped because they test
        /// matchedContact for null.
        /// </summary>
        private static BounceReviewRow BuildRow(
            BounceBaseRecord baseRow,
            IDictionary<int, ContactLookupRecord> contactsById,
            IDictionary<string, List<ContactLookupRecord>> contactsByEmail,
            ISet<string> suppressedEmails)
        {
            // Every string is defaulted to empty here, so later code such as the RecipientContains
            // filter can call string methods without null checks.
            var row = new BounceReviewRow
            {
                BounceEventID = baseRow.BounceEventID,
                MailAccountID = baseRow.MailAccountID,
                MailAccountName = baseRow.MailAccountName ?? string.Empty,
                CampaignID = baseRow.CampaignID,
                CampaignName = baseRow.CampaignName ?? string.Empty,
                CampaignPassID = baseRow.CampaignPassID,
                SentMessageID = baseRow.SentMessageID,
                SentMessageIdentified = baseRow.SentMessageID.HasValue,
                SentMessageEmail = baseRow.SentMessageEmail ?? string.Empty,
                CampaignIdentified = baseRow.CampaignID.HasValue,
                OriginalMailingListAddressID = baseRow.OriginalMailingListAddressID,
                RecipientEmail = baseRow.RecipientEmail ?? string.Empty,
                RecipientDisplay = string.IsNullOrWhiteSpace(baseRow.RecipientEmail) ? "(unknown recipient)" : baseRow.RecipientEmail,
                NormalizedRecipientEmail = SuppressionLookupService.NormalizeEmail(baseRow.NormalizedRecipientEmail),
                EventDate = baseRow.EventDate ?? baseRow.ProcessedDate,
                ProcessedDate = baseRow.ProcessedDate,
                CommonType = baseRow.CommonType ?? string.Empty,
                DetailedType = baseRow.DetailedType ?? string.Empty,
                Description = baseRow.Description ?? string.Empty,
                DiagnosticCode = baseRow.DiagnosticCode ?? string.Empty,
                DiagnosticCodeType = baseRow.DiagnosticCodeType ?? string.Empty,
                Action = baseRow.Action ?? string.Empty,
                TrackingID = baseRow.TrackingID ?? string.Empty,
                IsSuppressionEvent = baseRow.IsSuppressionEvent,
                RemoteMessageId = baseRow.RemoteMessageId ?? string.Empty,
                RemoteMailboxUid = baseRow.RemoteMailboxUid ?? string.Empty,
                RawBounceMime = baseRow.RawBounceMime ?? string.Empty
            };

            // Built from row.RawBounceMime rather than the base record, so it sees the
            // already-defaulted non-null value.
            row.RawBounceMimePreview = BuildMimePreview(row.RawBounceMime);

            // These three locals carry results between the resolution steps. The source stays
            // empty only when no step matched at all.
            ContactLookupRecord matchedContact = null;
            string contactResolutionSource = string.Empty;
            string resolutionSummary = string.Empty;

            int? mailingListAddressId;
            ContactLookupRecord contact;

            // HasOriginalContact is set only by this first step, not when a later step resolves
            // the contact.
            mailingListAddressId = baseRow.OriginalMailingListAddressID;
            if (mailingListAddressId.HasValue &&
                contactsById.TryGetValue(mailingListAddressId.Value, out contact))
            {
                matchedContact = contact;
                row.HasOriginalContact = true;
                contactResolutionSource = "Original Contact";
            }

            // Used when the original address ID is null or no longer found, for example when the
            // bounce kept an address ID that has since been removed but the sent message points at
            // one that still exists.
            mailingListAddressId = baseRow.SentMessageMailingListAddressID;
            if (matchedContact == null &&
                mailingListAddressId.HasValue &&
                contactsById.TryGetValue(mailingListAddressId.Value, out contact))
            {
                matchedContact = contact;
                contactResolutionSource = "Sent Message Contact";
            }

            List<ContactLookupRecord> contactsForEmail;
            // The email lookup uses a case-insensitive dictionary, so a bounced address differing
            // only in letter case still finds the contact.
            if (matchedContact == null &&
                !string.IsNullOrWhiteSpace(row.NormalizedRecipientEmail) &&
                contactsByEmail.TryGetValue(row.NormalizedRecipientEmail, out contactsForEmail))
            {
                row.MatchingContactCount = contactsForEmail.Count;

                // Exactly one contact resolves the row. With several, no contact is chosen and the
                // ambiguity text is written here, so the unresolved branch below keeps it instead
                // of building a generic summary.
                if (contactsForEmail.Count == 1)
                {
                    matchedContact = contactsForEmail[0];
                    contactResolutionSource = "Email Match";
                }
                else if (contactsForEmail.Count > 1)
                {
                    row.IsAmbiguousContactMatch = true;
                    contactResolutionSource = "Ambiguous Email Match";
                    resolutionSummary = string.Format(
                        "{0} contacts currently match the bounced email address. Contact drill-down is not available until the email is unique.",
                        contactsForEmail.Count);
                }
            }

            if (matchedContact != null)
            {
                row.ContactResolved = true;
                row.ResolvedContactID = matchedContact.ID;
                row.ResolvedContactName = BuildContactDisplayName(matchedContact);
                row.ResolvedContactEmail = matchedContact.EmailAddress ?? string.Empty;
                row.ContactResolutionSource = contactResolutionSource;

                // The contact's email is normalized the same way as the bounced one, so the
                // comparison reflects the current address, which may have changed since the
                // bounce.
                string currentNormalizedEmail = SuppressionLookupService.NormalizeEmail(row.ResolvedContactEmail);
                row.CurrentEmailMatchesBouncedEmail =
                    !string.IsNullOrWhiteSpace(currentNormalizedEmail) &&
                    string.Equals(currentNormalizedEmail, row.NormalizedRecipientEmail, StringComparison.OrdinalIgnoreCase);

                // Suppression is judged on the contact's current email. It falls back to the
                // bounced address only when the contact has no usable email.
                string currentEvaluationEmail = string.IsNullOrWhiteSpace(currentNormalizedEmail)
                    ? row.NormalizedRecipientEmail
                    : currentNormalizedEmail;

                row.IsCurrentlySuppressed =
                    !string.IsNullOrWhiteSpace(currentEvaluationEmail) &&
                    suppressedEmails.Contains(currentEvaluationEmail);

                resolutionSummary = BuildResolvedSummary(row, contactResolutionSource);
            }
            else
            {
                row.ContactResolved = false;
                row.ResolvedContactName = string.Empty;
                row.ResolvedContactEmail = string.Empty;
                // Keeps "Ambiguous Email Match" when that case was hit, and otherwise reports
                // "Unresolved".
                row.ContactResolutionSource = string.IsNullOrWhiteSpace(contactResolutionSource)
                    ? "Unresolved"
                    : contactResolutionSource;

                // With no contact, suppression can only be checked against the bounced address
                // itself.
                row.IsCurrentlySuppressed =
                    !string.IsNullOrWhiteSpace(row.NormalizedRecipientEmail) &&
                    suppressedEmails.Contains(row.NormalizedRecipientEmail);

                // A non-empty summary here can only be the ambiguity text set above.
                if (string.IsNullOrWhiteSpace(resolutionSummary))
                {
                    resolutionSummary = BuildUnresolvedSummary(baseRow, row);
                }
            }

            // Kept as its own flag so the UnresolvedOnly filter can test it directly.
            row.IsUnresolved = row.ContactResolved == false;
            row.ResolutionSummary = resolutionSummary;
            row.TechnicalSummary = BuildTechnicalSummary(row);

            return row;
        }
        /// <summary>
        /// Produces a short multi-line text such as a first line "Email Match: Lee, Ann
        /// &lt;address&gt;", then one line on whether the address still matches and one on
        /// suppression. The name and the angle-bracketed email are each added only when present.
        /// </summary>
        private static string BuildResolvedSummary(BounceReviewRow row, string resolutionSource)
        {
            var builder = new System.Text.StringBuilder();

            builder.Append(resolutionSource);

            if (!string.IsNullOrWhiteSpace(row.ResolvedContactName))
            {
                builder.Append(": ");
                builder.Append(row.ResolvedContactName);
            }

            if (!string.IsNullOrWhiteSpace(row.ResolvedContactEmail))
            {
                builder.Append(" <");
                builder.Append(row.ResolvedContactEmail);
                builder.Append(">");
            }

            if (row.CurrentEmailMatchesBouncedEmail)
            {
                builder.AppendLine();
                builder.Append("Current contact email still matches the bounced address.");
            }
            else
            {
                builder.AppendLine();
                builder.Append("Current contact email no longer matches the bounced address.");
            }

            if (row.IsCurrentlySuppressed)
            {
                builder.AppendLine();
                builder.Append("The current email is currently suppressed.");
            }
            else
            {
                builder.AppendLine();
                builder.Append("The current email is not currently suppressed.");
            }

            // Trim removes any leading or trailing whitespace left when the name and email are
            // absent.
            return builder.ToString().Trim();
        }

        /// <summary>
        /// Picks a reason by checking, in order, for a missing recipient email and then for
        /// historical address IDs that no longer resolve. From BuildRow it is reached only for rows
        /// that are not ambiguous.
        /// </summary>
        private static string BuildUnresolvedSummary(BounceBaseRecord baseRow, BounceReviewRow row)
        {
            if (row.IsAmbiguousContactMatch)
            {
                return row.ResolutionSummary;
            }

            if (string.IsNullOrWhiteSpace(row.NormalizedRecipientEmail))
            {
                return "No recipient email was available for current contact matching.";
            }

            // Either ID being present means a contact reference existed but was not found in
            // contactsById, and the email step then found zero or several matches.
            if (baseRow.OriginalMailingListAddressID.HasValue ||
                baseRow.SentMessageMailingListAddressID.HasValue)
            {
                return "The historical contact reference no longer resolves, and no unique current email match was found.";
            }

            return "No current contact could be resolved for the bounced email address.";
        }

        /// <summary>
        /// One "Label: value" line per available identifier. Bounce event ID, sent message ID (or a
        /// "not identified" marker) and processed date always appear; the other lines appear only
        /// when their values are non-blank.
        /// </summary>
        private static string BuildTechnicalSummary(BounceReviewRow row)
        {
            var builder = new System.Text.StringBuilder();

            builder.AppendLine("Bounce Event ID: " + row.BounceEventID.ToString());

            if (row.SentMessageID.HasValue)
            {
                builder.AppendLine("Sent Message ID: " + row.SentMessageID.Value.ToString());
            }
            else
            {
                builder.AppendLine("Sent Message ID: (not identified)");
            }

            if (row.CampaignPassID.HasValue)
            {
                builder.AppendLine("Campaign Pass ID: " + row.CampaignPassID.Value.ToString());
            }

            if (!string.IsNullOrWhiteSpace(row.TrackingID))
            {
                builder.AppendLine("Tracking ID: " + row.TrackingID);
            }

            if (!string.IsNullOrWhiteSpace(row.RemoteMessageId))
            {
                builder.AppendLine("Remote Message ID: " + row.RemoteMessageId);
            }

            if (!string.IsNullOrWhiteSpace(row.RemoteMailboxUid))
            {
                builder.AppendLine("Remote Mailbox UID: " + row.RemoteMailboxUid);
            }

            if (!string.IsNullOrWhiteSpace(row.DiagnosticCode))
            {
                builder.AppendLine("Diagnostic Code: " + row.DiagnosticCode);
            }

            if (!string.IsNullOrWhiteSpace(row.DiagnosticCodeType))
            {
                builder.AppendLine("Diagnostic Type: " + row.DiagnosticCodeType);
            }

            if (!string.IsNullOrWhiteSpace(row.Action))
            {
                builder.AppendLine("Action: " + row.Action);
            }

            // The "g" format gives the short date and short time of the current culture.
            builder.AppendLine("Processed Date: " + row.ProcessedDate.ToString("g"));

            // Trim drops the newline that AppendLine leaves after the last line.
            return builder.ToString().Trim();
        }

        /// <summary>
        /// Returns an empty string for blank input, so the preview is never null.
        /// </summary>
        private static string BuildMimePreview(string rawMime)
        {
            if (string.IsNullOrWhiteSpace(rawMime))
            {
                return string.Empty;
            }

            // Converts CRLF first, then any lone CR, so every line break becomes a single LF
            // before being expanded to Environment.NewLine.
            string preview = rawMime.Replace("\r\n", "\n").Replace('\r', '\n');
            preview = preview.Replace("\n", Environment.NewLine);

            // The 2000-character limit counts the text after line breaks were expanded. A
            // 3000-character result keeps its first 2000 characters, followed by a blank line and
            // the truncation marker.
            if (preview.Length <= 2000)
            {
                return preview;
            }

            return preview.Substring(0, 2000) + Environment.NewLine + Environment.NewLine + "[Preview truncated]";
        }

        /// <summary>
        /// Falls through FullName, then "Last, First", then last name alone, then first name alone,
        /// then the email display name, and finally the raw email address.
        /// </summary>
        private static string BuildContactDisplayName(ContactLookupRecord contact)
        {
            if (contact == null)
            {
                return string.Empty;
            }

            if (!string.IsNullOrWhiteSpace(contact.FullName))
            {
                return contact.FullName.Trim();
            }

            string first = (contact.First ?? string.Empty).Trim();
            string last = (contact.Last ?? string.Empty).Trim();

            // With First " Ann " and Last "Lee" and no FullName, the trimmed parts give "Lee,
            // Ann".
            if (!string.IsNullOrWhiteSpace(first) && !string.IsNullOrWhiteSpace(last))
            {
                return last + ", " + first;
            }

            if (!string.IsNullOrWhiteSpace(last))
            {
                return last;
            }

            if (!string.IsNullOrWhiteSpace(first))
            {
                return first;
            }

            if (!string.IsNullOrWhiteSpace(contact.EmailDisplayName))
            {
                return contact.EmailDisplayName.Trim();
            }

            return contact.EmailAddress ?? string.Empty;
        }

        #endregion

        public BounceReviewService()
        {
        }

        /// <summary>
        /// Bounce events dated (EventDate, else ProcessedDate) from DateFrom through the whole of
        /// DateTo, newest first, each tied to the sent message, campaign and mail account that
        /// still exist. The filter's flags, recipient text and MaxRows (when above 0) then narrow
        /// the rows in memory.
        /// </summary>
        internal List<BounceReviewRow> GetBounceReviewRows(BounceReviewFilter filter)
        {
            // Truncating to midnight and adding a day makes DateTo inclusive of its whole day. A
            // DateTo of 15:30 on some day becomes an exclusive bound at the next midnight.
            DateTime dateFrom = filter.DateFrom.Date;
            DateTime dateToExclusive = filter.DateTo.Date.AddDays(1);

            using (var db = new ZenvaNoMailerEntities())
            {
                // Each join uses into plus DefaultIfEmpty, so it is a left join. A bounce with no
                // matching sent message still appears, with the sent message, pass and campaign
                // values null. Rows are ordered by the same fallback date the filter uses, with
                // the event ID descending as a tie-break.
                List<BounceBaseRecord> baseRows =
                    (from be in db.BounceEvents
                     where (be.EventDate ?? be.ProcessedDate) >= dateFrom && (be.EventDate ?? be.ProcessedDate) < dateToExclusive
                     join sm in db.SentMessages on be.SentMessageID equals (int?)sm.ID into sentMessages
                     from sm in sentMessages.DefaultIfEmpty()
                     join cp in db.CampaignPasses on sm.CampaignPassID equals cp.ID into passes
                     from cp in passes.DefaultIfEmpty()
                     join c in db.Campaigns on cp.CampaignID equals c.ID into campaigns
                     from c in campaigns.DefaultIfEmpty()
                     join ma in db.MailAccounts on be.MailAccountID equals (int?)ma.ID into accounts
                     from ma in accounts.DefaultIfEmpty()
                     orderby (be.EventDate ?? be.ProcessedDate) descending, be.ID descending
                     select new BounceBaseRecord
                     {
                         // The int? casts let the IDs come back as null when the left-joined row
                         // is missing.
                         BounceEventID = be.ID,
                         MailAccountID = be.MailAccountID,
                         MailAccountName = ma.AccountName,
                         CampaignID = (int?)c.ID,
                         CampaignName = c.Name,
                         CampaignPassID = (int?)cp.ID,
                         SentMessageID = (int?)sm.ID,
                         SentMessageEmail = sm.Email,
                         SentMessageMailingListAddressID = sm.MailingListAddressID,
                         OriginalMailingListAddressID = be.OriginalMailingListAddressID,
                         RecipientEmail = be.RecipientEmail,
                         NormalizedRecipientEmail = be.NormalizedRecipientEmail,
                         EventDate = be.EventDate,
                         ProcessedDate = be.ProcessedDate,
                         CommonType = be.CommonType,
                         DetailedType = be.DetailedType,
                         Description = be.Description,
                         DiagnosticCode = be.DiagnosticCode,
                         DiagnosticCodeType = be.DiagnosticCodeType,
                         Action = be.Action,
                         TrackingID = be.TrackingID,
                         IsSuppressionEvent = be.IsSuppressionEvent,
                         RemoteMessageId = be.RemoteMessageId,
                         RemoteMailboxUid = be.RemoteMailboxUid,
                         RawBounceMime = be.RawBounceMime
                     }).ToList();

                // Every mailing list address is read into memory, because each bounce may need a
                // lookup by ID or by email.
                List<ContactLookupRecord> contacts = db.MailingListAddresses
                    .Select(a => new ContactLookupRecord
                    {
                        ID = a.ID,
                        FullName = a.FullName,
                        First = a.First,
                        Last = a.Last,
                        EmailAddress = a.EmailAddress,
                        EmailDisplayName = a.EmailDisplayName
                    })
                    .ToList();
                // ToDictionary throws if two records share an ID.
                var contactsById = contacts.ToDictionary(a => a.ID);
                // Contacts are grouped by normalized email, case-insensitively, so one key can
                // hold several contacts. BuildRow uses the group size to detect ambiguity.
                var contactsByEmail = contacts
                    .GroupBy(a => SuppressionLookupService.NormalizeEmail(a.EmailAddress), StringComparer.OrdinalIgnoreCase)
                    .ToDictionary(g => g.Key, g => g.ToList(), StringComparer.OrdinalIgnoreCase);
                // Fetched once and passed to every BuildRow call instead of being queried per row.
                HashSet<string> suppressedEmails = SuppressionLookupService.GetSuppressedNormalizedEmails(db);

                // The Select and the Where filters are lazy. BuildRow runs only while ToList
                // enumerates, so with MaxRows set, building stops once enough rows pass the
                // filters.
                IEnumerable<BounceReviewRow> rows = baseRows.Select(b => BuildRow(b, contactsById, contactsByEmail, suppressedEmails));
                if (filter.SuppressedOnly)
                    rows = rows.Where(r => r.IsCurrentlySuppressed);
                if (filter.UnresolvedOnly)
                    rows = rows.Where(r => r.IsUnresolved);
                // The sent-message filters are combined with AND, so setting both this flag and
                // MissingSentMessageOnly always yields no rows.
                if (filter.SentMessageIdentifiedOnly)
                    rows = rows.Where(r => r.SentMessageIdentified);
                if (filter.MissingSentMessageOnly)
                    rows = rows.Where(r => !r.SentMessageIdentified);
                // The search text is trimmed and matched case-insensitively anywhere within the
                // raw recipient email.
                if (!string.IsNullOrWhiteSpace(filter.RecipientContains))
                    rows = rows.Where(r => r.RecipientEmail.IndexOf(filter.RecipientContains.Trim(), StringComparison.OrdinalIgnoreCase) >= 0);
                // Take comes after the filters, so MaxRows limits the rows that passed them and
                // keeps the newest-first order.
                if (filter.MaxRows > 0)
                    rows = rows.Take(filter.MaxRows);

                return rows.ToList();
            }
        }

        /// <summary>
        /// A flat projection of the joined query. Fields that come from left-joined tables, or from
        /// nullable bounce columns, are nullable.
        /// </summary>
        private class BounceBaseRecord
        {
            #region Public Properties

            public int BounceEventID { get; set; }
            public int? MailAccountID { get; set; }
            public string MailAccountName { get; set; }
            public int? CampaignID { get; set; }
            public string CampaignName { get; set; }
            public int? CampaignPassID { get; set; }
            public int? SentMessageID { get; set; }
            public string SentMessageEmail { get; set; }
            /// <summary>
            /// The address ID recorded on the sent message, used by BuildRow only when
            /// OriginalMailingListAddressID does not resolve.
            /// </summary>
            public int? SentMessageMailingListAddressID { get; set; }
            public int? OriginalMailingListAddressID { get; set; }
            public string RecipientEmail { get; set; }
            public string NormalizedRecipientEmail { get; set; }
            public DateTime? EventDate { get; set; }
            /// <summary>
            /// Not nullable, so it serves as the fallback when EventDate is null, both in the query
            /// and in BuildRow.
            /// </summary>
            public DateTime ProcessedDate { get; set; }
            public string CommonType { get; set; }
            public string DetailedType { get; set; }
            public string Description { get; set; }
            public string DiagnosticCode { get; set; }
            public string DiagnosticCodeType { get; set; }
            public string Action { get; set; }
            public string TrackingID { get; set; }
            public bool IsSuppressionEvent { get; set; }
            public string RemoteMessageId { get; set; }
            public string RemoteMailboxUid { get; set; }
            public string RawBounceMime { get; set; }

            #endregion
        }
        /// <summary>
        /// A read-only snapshot of a mailing list address holding only the fields needed for
        /// matching by ID or email and for building a display name.
        /// </summary>
        private class ContactLookupRecord
        {
            #region Public Properties

            public int ID { get; set; }
            public string FullName { get; set; }
            public string First { get; set; }
            public string Last { get; set; }
            public string EmailAddress { get; set; }
            public string EmailDisplayName { get; set; }

            #endregion
        }
    }
}
