/*
 * Checks the Bounce Data query against the migrated SQLite database. The test seeds three bounces:
 * one linked to a sent message, a campaign and a mail account; one with no links and no EventDate;
 * and one dated just after the range. It then reads the range once unfiltered and once per filter.
 * The random tag keeps the seeded names and addresses apart from those of other runs.
 */
using System;
using System.Linq;
using VirtualMailer.Helpers;
using VirtualMailer.Models;
using VirtualMailer.Services;
using Xunit;

namespace VirtualMailer.Tests
{
    // The Bounce Data screen's query against the program's SQLite database. Its bounces are dated in March 2001,
    // a window no other test writes to.
    public class BounceReviewServiceTests
    {
        [Fact]
        public void ListsTheBouncesOfTheDateRangeWithTheirLinksAndAppliesTheFilters()
        {
            // The migration has to succeed first, so that the tables written below exist.
            Assert.True(MigrationLogic.CheckAndMigrate());
            string tag = Guid.NewGuid().ToString("N");
            BounceEvent linked, unresolved;
            using (var db = new ZenvaNoMailerEntities())
            {
                // A bounce is dated by EventDate and, failing that, by ProcessedDate, as the test
                // expects the query to do. Removing every such bounce of that year clears the rows
                // left by earlier runs.
                db.BounceEvents.RemoveRange(db.BounceEvents.Where(e => (e.EventDate ?? e.ProcessedDate).Year == 2001));
                var contact = new MailingListAddress(tag + "-ann@test.example", "Ann");
                var pass = new CampaignPass { CampaignPassGUID = tag, Campaign = new Campaign("Spring " + tag, "") };
                var sent = new SentMessage(DateTime.Now, 0, 0) { CampaignPass = pass, MailingListAddress = contact, Email = contact.EmailAddress };
                var account = new MailAccount { AccountName = "Bounces " + tag, Created = DateTime.Now };
                db.SentMessages.Add(sent);
                db.MailAccounts.Add(account);
                // This save gives the sent message and the account their IDs, which the linked
                // bounce then takes.
                db.SaveChanges();

                // Dated by EventDate, although processed after the range.
                linked = new BounceEvent
                {
                    MailAccountID = account.ID, SentMessageID = sent.ID, RecipientEmail = contact.EmailAddress,
                    NormalizedRecipientEmail = contact.EmailAddress, CommonType = "Hard", IsSuppressionEvent = true,
                    EventDate = new DateTime(2001, 3, 10, 9, 0, 0), ProcessedDate = new DateTime(2001, 3, 20)
                };
                // No EventDate: dated by ProcessedDate, late on the range's last day.
                unresolved = new BounceEvent
                {
                    RecipientEmail = "Nobody-" + tag + "@test.example", NormalizedRecipientEmail = "nobody-" + tag + "@test.example",
                    CommonType = "Soft", Action = "delayed", ProcessedDate = new DateTime(2001, 3, 12, 23, 30, 0)
                };
                // Dated the day after DateTo, so it must not be listed, while the unlinked bounce
                // at 23:30 on DateTo must be. DateTo therefore covers its whole day and no more.
                var outside = new BounceEvent { RecipientEmail = "late@test.example", EventDate = new DateTime(2001, 3, 13), ProcessedDate = new DateTime(2001, 3, 13) };
                db.BounceEvents.AddRange(new[] { linked, unresolved, outside });
                db.SaveChanges();
            }

            var service = new BounceReviewService();
            // Builds a filter over the same range, lets the caller set one field, and returns the
            // IDs in the order the service gives them.
            Func<Action<BounceReviewFilter>, int[]> ids = set =>
            {
                var filter = new BounceReviewFilter { DateFrom = new DateTime(2001, 3, 10), DateTo = new DateTime(2001, 3, 12) };
                set(filter);
                return service.GetBounceReviewRows(filter).Select(r => r.BounceEventID).ToArray();
            };

            var rows = service.GetBounceReviewRows(new BounceReviewFilter { DateFrom = new DateTime(2001, 3, 10), DateTo = new DateTime(2001, 3, 12) });
            // Newest first: the unlinked bounce (DateTo, 23:30) comes ahead of the linked one
            // (DateFrom, 09:00).
            Assert.Equal(new[] { unresolved.ID, linked.ID }, rows.Select(r => r.BounceEventID));
            BounceReviewRow row = rows[1];
            Assert.Equal(("Spring " + tag, "Bounces " + tag, true, true), (row.CampaignName, row.MailAccountName, row.SentMessageIdentified, row.CampaignIdentified));
            Assert.Equal(("Sent Message Contact", "Ann", true), (row.ContactResolutionSource, row.ResolvedContactName, row.IsCurrentlySuppressed));
            // Without an EventDate, the row shows the ProcessedDate as its date.
            Assert.Equal((true, false, unresolved.ProcessedDate), (rows[0].IsUnresolved, rows[0].IsCurrentlySuppressed, rows[0].EventDate));

            Assert.Equal(new[] { linked.ID }, ids(f => f.SuppressedOnly = true));
            Assert.Equal(new[] { unresolved.ID }, ids(f => f.UnresolvedOnly = true));
            Assert.Equal(new[] { linked.ID }, ids(f => f.SentMessageIdentifiedOnly = true));
            Assert.Equal(new[] { unresolved.ID }, ids(f => f.MissingSentMessageOnly = true));
            // The search is in capitals, but the stored addresses are not, so a match is expected
            // whatever the case.
            Assert.Equal(new[] { unresolved.ID }, ids(f => f.RecipientContains = "NOBODY-" + tag));
            // One row keeps only the first of the ordered rows, which is the unlinked bounce.
            Assert.Equal(new[] { unresolved.ID }, ids(f => f.MaxRows = 1));
        }
    }
}
