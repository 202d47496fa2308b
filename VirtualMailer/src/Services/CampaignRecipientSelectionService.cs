/*
 * Works out which addresses a campaign can be sent to. It collects the campaign's selected mailing
 * lists and groups their memberships by address, so each address is counted once. Addresses
 * disabled or unsubscribed in any selected list, or found in the suppression set, are excluded.
 * Each reason counter is tallied on its own, so an address excluded for two reasons raises both
 * counters but TotalExcludedAddresses only once.
 */
using System.Collections.Generic;
using System.Linq;
using VirtualMailer.Helpers;
using VirtualMailer.Models;

namespace VirtualMailer.Services
{
    internal static class CampaignRecipientSelectionService
    {
        internal static CampaignRecipientSelectionResult GetSelection(ZenvaNoMailerEntities db, int campaignId)
        {
            CampaignRecipientSelectionResult result = new CampaignRecipientSelectionResult();
            // A missing context or a non-positive ID returns an empty result with all counts zero,
            // without querying.
            if (db == null || campaignId <= 0)
            {
                return result;
            }

            List<int> selectedListIds = db.CampaignListsSelecteds
                .Where(cls => cls.CampaignID == campaignId)
                .Select(cls => cls.MailingListID)
                .ToList();

            if (selectedListIds.Count == 0)
            {
                return result;
            }

            HashSet<string> suppressedEmails = SuppressionLookupService.GetSuppressedNormalizedEmails(db);

            // Any() over the group means a single disabled or unsubscribed membership excludes the
            // address, even if it is active in another selected list.
            var groupedRecipientRows = db.MailingListMembers
                .Where(m => selectedListIds.Contains(m.MailingListID))
                .GroupBy(m => m.MailingListAddressID)
                .Select(g => new
                {
                    MailingListAddressID = g.Key,
                    IsDisabled = g.Any(m => m.Disabled),
                    IsUnsubscribed = g.Any(m => m.Unsubscribe)
                })
                .ToList();

            result.TotalDistinctAddresses = groupedRecipientRows.Count;
            if (groupedRecipientRows.Count == 0)
            {
                return result;
            }

            List<int> addressIds = groupedRecipientRows
                .Select(x => x.MailingListAddressID)
                .Distinct()
                .ToList();

            // All addresses are fetched in one query and keyed by ID, rather than one query per
            // row.
            Dictionary<int, MailingListAddress> addressLookup = db.MailingListAddresses
                .Where(add => addressIds.Contains(add.ID))
                .ToList()
                .ToDictionary(add => add.ID);

            foreach (var row in groupedRecipientRows)
            {
                MailingListAddress address;
                addressLookup.TryGetValue(row.MailingListAddressID, out address);

                // An address with no row in the lookup cannot be checked for suppression, so it
                // counts as not suppressed.
                bool isSuppressed = address != null
                    && SuppressionLookupService.IsEmailSuppressed(address.EmailAddress, suppressedEmails);

                bool shouldExclude = row.IsDisabled || row.IsUnsubscribed || isSuppressed;

                if (row.IsDisabled)
                {
                    result.DisabledAddresses++;
                }

                if (row.IsUnsubscribed)
                {
                    result.UnsubscribedAddresses++;
                }

                if (isSuppressed)
                {
                    result.SuppressedAddresses++;
                }

                if (shouldExclude)
                {
                    result.TotalExcludedAddresses++;
                    continue;
                }

                // A row with no matching address is counted in TotalDistinctAddresses but is
                // neither excluded nor sendable.
                if (address != null)
                {
                    result.SendableAddresses.Add(address);
                }
            }

            return result;
        }
    }
}
