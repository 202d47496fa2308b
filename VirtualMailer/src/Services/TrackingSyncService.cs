/*
 * Downloads an account's open and unsubscribe logs through TrackingTransferClient, parses their
 * quoted CSV rows and writes the results to the database context, reporting through
 * TrackingSyncResult. The open sync parses every row first and keeps the earliest date per GUID.
 * It then loads sent messages, campaign passes and campaigns in batches of 1000, stages one
 * tracking log per row and marks unread messages as read. The unsubscribe sync instead walks each
 * row through per-row lookups from sent message to campaign pass, campaign, selected lists and
 * list members. Both methods do their blocking work inside Task.Run, save once at the end and turn
 * any exception into a failed result.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using VirtualMailer.Helpers;

namespace VirtualMailer.Services
{
    /// <summary>
    /// Outcome of one sync call, filled in by the worker lambda and returned even when an exception
    /// was caught.
    /// </summary>
    public class TrackingSyncResult
    {
        /// <summary>
        /// True also when the downloaded log is empty, so callers can tell "nothing to do" apart
        /// from a failure only by Message.
        /// </summary>
        public bool Success { get; set; }
        /// <summary>
        /// For opens this is the number of distinct GUIDs; for unsubscribes it is the number of
        /// list memberships changed, not the number of rows read.
        /// </summary>
        public int RecordsProcessed { get; set; }
        /// <summary>
        /// Only the open sync sets this; the unsubscribe sync leaves it at 0.
        /// </summary>
        public int NewOpensRecorded { get; set; }
        public string Message { get; set; }
    }

    public class TrackingSyncService
    {
        /// <summary>
        /// One parsed open row, kept per row rather than per GUID so that repeated opens of the
        /// same message each become their own tracking log.
        /// </summary>
        private sealed class OpenLogEntry
        {
            public string Guid { get; set; }
            /// <summary>
            /// Zero when the campaign field did not parse as an integer, which disables the
            /// logged-campaign fallback for this row.
            /// </summary>
            public int LoggedCampaignId { get; set; }
            /// <summary>
            /// Always UTC, either parsed from the row or the time of the sync when the timestamp
            /// was unreadable.
            /// </summary>
            public DateTime OpenDate { get; set; }
            public string IPAddress { get; set; }
            public string UserAgent { get; set; }
        }

        /// <summary>
        /// Syncs opens for one account: download, parse, resolve campaigns, stage tracking logs,
        /// mark messages read and save. It returns a failed result instead of throwing.
        /// </summary>
        public async Task<TrackingSyncResult> SyncOpensAsync(MailAccount account)
        {
            var result = new TrackingSyncResult { Success = false, RecordsProcessed = 0, NewOpensRecorded = 0 };
            // Local time, used only to measure the duration written to the log.
            DateTime syncStartTime = DateTime.Now;
            string logContent = "";

            // Both host and user must be non-empty; otherwise the lambda returns early with
            // Success still false.
            bool usingFtp = !string.IsNullOrEmpty(account.FTPHost) && !string.IsNullOrEmpty(account.FTPUser);

            try
            {
                // The download and database work run on a thread-pool thread; the lambda writes
                // into the captured result and logContent.
                await Task.Run(() =>
                {
                    if (usingFtp)
                    {
                        logContent = DownloadLogViaFtp(account);
                    }
                    else
                    {
                        result.Message = "Transfer settings not configured. Open tracking sync requires FTP, FTPS, or SFTP.";
                        // Leaves only the lambda, so the method returns result with Success false
                        // and this message.
                        return;
                    }
                    
                    // A blank download is reported as a successful sync with zero counts rather
                    // than as an error.
                    if (string.IsNullOrWhiteSpace(logContent))
                    {
                        result.Success = true;
                        result.Message = "Log file is empty or unreachable.";
                        TimeSpan dur = DateTime.Now - syncStartTime;
                        Logging.LogEntry($"Opens Sync Complete - Mail Account '{account.AccountName}' (ID: {account.ID})");
                        Logging.LogEntry($"  Total Records Processed: 0");
                        Logging.LogEntry($"  New Opens Recorded: 0");
                        Logging.LogEntry($"  Tracking Logs Inserted: 0");
                        Logging.LogEntry($"  Duration: {dur:hh\\:mm\\:ss}");
                        Logging.LogEntry($"  Status: Log file empty or unreachable");
                        return;
                    }

                    // Resolve the campaign against the matched SentMessage first,
                    // then fall back to the logged value only if it already matches a live campaign.
                    using (var db = new ZenvaNoMailerEntities())
                    {
                        // Splitting on both '\n' and '\r' with RemoveEmptyEntries turns CRLF files
                        // into clean rows without blank entries.
                        var rows = logContent.Split(new[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);
                        var parsedEntries = new List<OpenLogEntry>();
                        // GUID to first open date, compared case-insensitively so upper- and
                        // lower-case forms of one GUID count once.
                        Dictionary<string, DateTime> uniqueOpens = new Dictionary<string, DateTime>(StringComparer.OrdinalIgnoreCase);
                        int trackingLogsInserted = 0;

                        foreach (var row in rows)
                        {
                            // Rows that start with these markers after trimming are not data and
                            // are skipped before CSV parsing.
                            if (row.Trim().StartsWith("<?php") || row.Trim().StartsWith("header(") || row.Trim().StartsWith("Error:")) continue;

                            var parts = ParseCsvLine(row);
                            // Rows with fewer than five fields are dropped silently; fields past
                            // the fifth are ignored.
                            if (parts.Length >= 5)
                            {
                                string dateStr = parts[0];
                                string guid = parts[1];
                                string logCamp = parts[2];
                                string ip = parts[3];
                                string ua = parts[4];

                                // Only the length is checked: a 36-character value such as the
                                // hyphenated 8-4-4-4-12 form passes whatever its characters are.
                                if (string.IsNullOrWhiteSpace(guid) || guid.Length != 36) continue;
                                
                                DateTime opDate;
                                // The timestamp is read as UTC with a fixed format. An unparsable
                                // one does not drop the row but falls back to the current UTC
                                // time.
                                if (!DateTime.TryParseExact(dateStr, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out opDate))
                                    opDate = DateTime.UtcNow;
                                    
                                int campaignId = 0;
                                // On failure campaignId stays 0, which the fallback at resolution
                                // treats as "no logged campaign".
                                int.TryParse(logCamp, out campaignId);

                                parsedEntries.Add(new OpenLogEntry
                                {
                                    Guid = guid,
                                    LoggedCampaignId = campaignId,
                                    OpenDate = opDate,
                                    IPAddress = ip,
                                    UserAgent = ua
                                });

                                // Rows are processed in file order, so the first row seen for a
                                // GUID sets the read date; later opens only add tracking logs.
                                if (!uniqueOpens.ContainsKey(guid))
                                    uniqueOpens.Add(guid, opDate);
                            }
                        }

                        var guids = uniqueOpens.Keys.ToList();
                        // Counts distinct GUIDs, so a file of 10 rows for 3 messages reports 3.
                        result.RecordsProcessed = guids.Count;
                        var sentMessagesByGuid = LoadSentMessagesByGuid(db, guids);
                        var resolvedCampaignIds = LoadCampaignIdsByGuid(db, sentMessagesByGuid);
                        // Only rows whose GUID did not resolve through a sent message need their
                        // logged campaign checked. Distinct keeps that lookup small.
                        var unresolvedLoggedCampaignIds = parsedEntries
                            .Where(e => e.LoggedCampaignId > 0 && !resolvedCampaignIds.ContainsKey(e.Guid))
                            .Select(e => e.LoggedCampaignId)
                            .Distinct()
                            .ToList();
                        var validCampaignIds = LoadValidCampaignIdSet(db, unresolvedLoggedCampaignIds);

                        // Ensures the missing-campaign warning is written once per GUID even when
                        // that GUID has many rows.
                        var warnedMissingCampaignIdGuids = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

                        foreach (var entry in parsedEntries)
                        {
                            int resolvedCampaignId;
                            // The campaign reached through the sent message wins. The logged ID is
                            // used only when it is positive and exists in Campaigns, otherwise the
                            // ID stays 0.
                            if (!resolvedCampaignIds.TryGetValue(entry.Guid, out resolvedCampaignId))
                            {
                                resolvedCampaignId = 0;
                                if (entry.LoggedCampaignId > 0 && validCampaignIds.Contains(entry.LoggedCampaignId))
                                    resolvedCampaignId = entry.LoggedCampaignId;
                            }

                            // A false return covers both a duplicate within the two-second window
                            // and an unresolved campaign, but only the unresolved case (ID 0 or
                            // less) is logged.
                            if (InsertTrackingLog(db, entry.Guid, resolvedCampaignId, entry.OpenDate, entry.IPAddress, entry.UserAgent))
                                trackingLogsInserted++;
                            else if (resolvedCampaignId <= 0 && warnedMissingCampaignIdGuids.Add(entry.Guid))
                                Logging.LogEntry($"SyncOpens: Skipping TrackingLog insert for GUID {entry.Guid} because CampaignID could not be resolved. Logged CampaignID was '{entry.LoggedCampaignId}'.");
                        }

                        int batchSize = 1000;
                        // Walks the loaded messages in slices of 1000; each message is visited
                        // once, so NewOpensRecorded counts each message at most once.
                        for (int i = 0; i < sentMessagesByGuid.Count; i += batchSize)
                        {
                            var batch = sentMessagesByGuid.Values.Skip(i).Take(batchSize).ToList();
                            foreach (var m in batch)
                            {
                                // Messages already marked read are left alone and not counted, so
                                // an earlier read date is never overwritten.
                                if (m.MessageRead != true && uniqueOpens.ContainsKey(m.MessageGUID))
                                {
                                    m.MessageRead = true;
                                    // The read date is the first open date seen for this GUID in
                                    // the file.
                                    m.MessageReadDate = uniqueOpens[m.MessageGUID];
                                    result.NewOpensRecorded++;
                                }
                            }
                        }

                        // One save persists both the staged tracking logs and the read flags;
                        // until here nothing has been written.
                        db.SaveChanges();

                        result.Success = true;
                        result.Message = $"Sync Complete. {result.NewOpensRecorded} new opens recorded, {trackingLogsInserted} tracking logs inserted.";
                        TimeSpan dur = DateTime.Now - syncStartTime;
                        Logging.LogEntry($"Opens Sync Complete - Mail Account '{account.AccountName}' (ID: {account.ID})");
                        Logging.LogEntry($"  Total Records Processed: {result.RecordsProcessed}");
                        Logging.LogEntry($"  New Opens Recorded: {result.NewOpensRecorded}");
                        Logging.LogEntry($"  Tracking Logs Inserted: {trackingLogsInserted}");
                        Logging.LogEntry($"  Duration: {dur:hh\\:mm\\:ss}");
                        Logging.LogEntry($"  Transfer Method: {account.TransferProtocol}");
                        Logging.LogEntry($"  Status: Success");
                    }
                });
            }
            catch (Exception ex) 
            { 
                // Success is still false here, because it is set to true only after saving
                // completes.
                result.Message = "Error processing sync: " + ex.Message;
                Logging.ErrLogger(ex);
                TimeSpan dur = DateTime.Now - syncStartTime;
                Logging.LogEntry($"Opens Sync Failed - Mail Account '{account.AccountName}' (ID: {account.ID})");
                Logging.LogEntry($"  Duration: {dur:hh\\:mm\\:ss}");
                Logging.LogEntry($"  Error: {ex.Message}");
            }

            return result;
        }

        /// <summary>
        /// Syncs unsubscribes for one account by marking matching list memberships unsubscribed. It
        /// returns a failed result instead of throwing.
        /// </summary>
        public async Task<TrackingSyncResult> SyncUnsubscribesAsync(MailAccount account)
        {
            var result = new TrackingSyncResult { Success = false, RecordsProcessed = 0, NewOpensRecorded = 0 };
            DateTime syncStartTime = DateTime.Now;
            string logContent = "";
            bool usingFtp = !string.IsNullOrEmpty(account.FTPHost) && !string.IsNullOrEmpty(account.FTPUser);

            try
            {
                await Task.Run(() =>
                {
                    if (usingFtp)
                    {
                        logContent = DownloadUnsubscribeLogViaFtp(account);
                    }
                    else
                    {
                        // Unlike the open sync, a missing transfer configuration is also written
                        // to the log as a failed sync.
                        result.Message = "Transfer settings not configured. Unsubscribe sync requires FTP, FTPS, or SFTP.";
                        TimeSpan dur = DateTime.Now - syncStartTime;
                        Logging.LogEntry($"Unsubscribe Sync Failed - Mail Account '{account.AccountName}' (ID: {account.ID})");
                        Logging.LogEntry($"  Duration: {dur:hh\\:mm\\:ss}");
                        Logging.LogEntry($"  Error: Transfer settings not configured");
                        return;
                    }

                    // As with opens, an empty log counts as a successful sync with nothing
                    // recorded.
                    if (string.IsNullOrWhiteSpace(logContent))
                    {
                        result.Success = true;
                        result.Message = "Unsubscribe log file is empty or unreachable.";
                        TimeSpan dur = DateTime.Now - syncStartTime;
                        Logging.LogEntry($"Unsubscribe Sync Complete - Mail Account '{account.AccountName}' (ID: {account.ID})");
                        Logging.LogEntry($"  Total Records Processed: 0");
                        Logging.LogEntry($"  Unsubscribes Recorded: 0");
                        Logging.LogEntry($"  Duration: {dur:hh\\:mm\\:ss}");
                        Logging.LogEntry($"  Status: Log file empty or unreachable");
                        return;
                    }

                    using (var db = new ZenvaNoMailerEntities())
                    {
                        var rows = logContent.Split(new[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);
                        int unsubscribeCount = 0;

                        foreach (var row in rows)
                        {
                            if (row.Trim().StartsWith("<?php") || row.Trim().StartsWith("header(") || row.Trim().StartsWith("Error:")) continue;

                            var parts = ParseCsvLine(row);
                            // At least four fields are required, though only the date and GUID are
                            // read.
                            if (parts.Length >= 4)
                            {
                                string dateStr = parts[0];
                                string guid = parts[1];

                                if (string.IsNullOrWhiteSpace(guid) || guid.Length != 36) continue;
                                
                                DateTime unSubDate;
                                // Unlike the open sync, an unreadable timestamp skips the row,
                                // since the date decides whether a member is updated.
                                if (!DateTime.TryParseExact(dateStr, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out unSubDate))
                                {
                                    Logging.LogEntry($"SyncUnsubscribes: Failed to parse UTC timestamp '{dateStr}', skipping entry for {guid}");
                                    continue;
                                }

                                // Each row issues its own queries for message, pass, campaign,
                                // lists and members, so cost grows with rows times lists.
                                var sentMessage = db.SentMessages.FirstOrDefault(sm => sm.MessageGUID == guid);
                                if (sentMessage == null)
                                {
                                    Logging.LogEntry($"SyncUnsubscribes: SentMessage not found for GUID {guid}, skipping.");
                                    continue;
                                }

                                var campaignPass = db.CampaignPasses.FirstOrDefault(cp => cp.ID == sentMessage.CampaignPassID);
                                if (campaignPass == null)
                                {
                                    Logging.LogEntry($"SyncUnsubscribes: CampaignPass not found for SentMessage {guid}, skipping.");
                                    continue;
                                }

                                var campaign = db.Campaigns.FirstOrDefault(c => c.ID == campaignPass.CampaignID);
                                // A missing campaign skips the row without a log line, unlike the
                                // two lookups above.
                                if (campaign == null) continue;

                                // Unsubscribe the member from all mailing lists associated with this campaign
                                var campaignLists = db.CampaignListsSelecteds.Where(cls => cls.CampaignID == campaign.ID).Select(cls => cls.MailingListID).ToList();
                                foreach (int listId in campaignLists)
                                {
                                    // Membership is matched by the address the message was sent to
                                    // and the list ID.
                                    var member = db.MailingListMembers.FirstOrDefault(m => m.MailingListAddressID == sentMessage.MailingListAddressID && m.MailingListID == listId);
                                    // A member changes only when not already unsubscribed and when
                                    // either no date is stored or the new date is later. The
                                    // stored date is treated as UTC for the comparison; for
                                    // example a stored 10:00 against a logged 09:00 leaves the
                                    // member unchanged.
                                    if (member != null && (member.UnsubscribeDate == null || unSubDate > DateTime.SpecifyKind(member.UnsubscribeDate.Value, DateTimeKind.Utc)) && !member.Unsubscribe)
                                    {
                                        member.Unsubscribe = true;
                                        member.UnsubscribeDate = unSubDate;
                                        // Records which sent message caused the unsubscribe,
                                        // alongside the flag and date.
                                        member.UnsubscribedFromSentMessageId = sentMessage.ID;
                                        unsubscribeCount++;
                                        Logging.LogEntry($"SyncUnsubscribes: Unsubscribed contact {sentMessage.MailingListAddressID} from list {listId} via campaign {campaign.ID}");
                                    }
                                }
                            }
                        }

                        // All membership changes from every row are saved together here.
                        db.SaveChanges();

                        result.Success = true;
                        // One row can add several to this count, one per campaign list where the
                        // member changed.
                        result.RecordsProcessed = unsubscribeCount;
                        result.Message = $"Unsubscribe Sync Complete. {unsubscribeCount} unsubscribes processed.";
                        TimeSpan dur = DateTime.Now - syncStartTime;
                        Logging.LogEntry($"Unsubscribe Sync Complete - Mail Account '{account.AccountName}' (ID: {account.ID})");
                        // This logs the raw row count, including skipped and non-data rows, unlike
                        // RecordsProcessed.
                        Logging.LogEntry($"  Total Records Processed: {rows.Length}");
                        Logging.LogEntry($"  Unsubscribes Recorded: {unsubscribeCount}");
                        Logging.LogEntry($"  Duration: {dur:hh\\:mm\\:ss}");
                        Logging.LogEntry($"  Transfer Method: {account.TransferProtocol}");
                        Logging.LogEntry($"  Status: Success");
                    }
                });
            }
            catch (Exception ex)
            {
                result.Message = "Error processing unsubscribe sync: " + ex.Message;
                Logging.ErrLogger(ex);
                TimeSpan dur = DateTime.Now - syncStartTime;
                Logging.LogEntry($"Unsubscribe Sync Failed - Mail Account '{account.AccountName}' (ID: {account.ID})");
                Logging.LogEntry($"  Duration: {dur:hh\\:mm\\:ss}");
                Logging.LogEntry($"  Error: {ex.Message}");
            }

            return result;
        }

        /// <summary>
        /// Fetches the unsubscribe log from the account's remote tracking location; the transfer
        /// client is disposed once the content is returned.
        /// </summary>
        private string DownloadUnsubscribeLogViaFtp(MailAccount account)
        {
            using (var transferClient = new TrackingTransferClient(account))
            {
                return transferClient.DownloadFirstAvailable(TrackingTransferClient.BuildRemotePath(account, "unsubscribes_log.php"));
            }
        }

        /// <summary>
        /// Stages one tracking log unless the campaign is unresolved or a log for this GUID already
        /// exists within two seconds of the open. It returns whether a log was added.
        /// </summary>
        private bool InsertTrackingLog(ZenvaNoMailerEntities db, string guid, int campaignId, DateTime openDate, string ip, string ua)
        {
            try
            {
                // No database query is made for an unresolved campaign; the caller logs this case.
                if (campaignId <= 0)
                    return false;

                // The window spans four seconds: an open at 12:00:05 matches a stored log from
                // 12:00:03 through 12:00:07.
                DateTime twoSecondsAgo = openDate.AddSeconds(-2);
                DateTime twoSecondsAhead = openDate.AddSeconds(2);

                // The query targets stored tracking logs; a matching GUID with a time outside the
                // window still gets a new log.
                var exists = db.TrackingLogs.Where(t => t.TrackingGUID == guid && t.OpenDate >= twoSecondsAgo && t.OpenDate <= twoSecondsAhead).FirstOrDefault();
                if (exists == null)
                {
                    var log = new TrackingLog
                    {
                        TrackingGUID = guid,
                        CampaignID = campaignId,
                        OpenDate = openDate,
                        IPAddress = !string.IsNullOrEmpty(ip) ? ip : "Unknown",
                        UserAgent = !string.IsNullOrEmpty(ua) ? ua : "Unknown"
                    };
                    // Only staged; the caller's SaveChanges writes it.
                    db.TrackingLogs.Add(log);
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                // Errors are logged and reported as "not inserted" so one bad row does not abort
                // the whole sync.
                Logging.ErrLogger(ex);
                return false;
            }
        }

        /// <summary>
        /// Passes both candidate remote paths for the open log, the .php name ahead of the .csv
        /// name.
        /// </summary>
        private string DownloadLogViaFtp(MailAccount account)
        {
            using (var transferClient = new TrackingTransferClient(account))
            {
                return transferClient.DownloadFirstAvailable(
                    TrackingTransferClient.BuildRemotePath(account, "opens_log.php"),
                    TrackingTransferClient.BuildRemotePath(account, "opens_log.csv"));
            }
        }

        /// <summary>
        /// Splits on the three-character sequence quote, comma, quote, then trims quotes from each
        /// piece's ends. For "a","b","c" the pieces are "a, b and c", giving a, b, c. A line
        /// without quoted fields comes back as one element and fails the callers' field-count
        /// checks.
        /// </summary>
        private string[] ParseCsvLine(string line)
        {
            var result = new List<string>();
            foreach (var part in line.Split(new[] { "\",\"" }, StringSplitOptions.None))
            {
                result.Add(part.Trim('"'));
            }
            return result.ToArray();
        }

        /// <summary>
        /// Loads sent messages for the GUIDs in batches of 1000 so each Contains query carries a
        /// bounded list. The result is keyed case-insensitively.
        /// </summary>
        private Dictionary<string, SentMessage> LoadSentMessagesByGuid(ZenvaNoMailerEntities db, List<string> guids)
        {
            var sentMessagesByGuid = new Dictionary<string, SentMessage>(StringComparer.OrdinalIgnoreCase);

            for (int i = 0; i < guids.Count; i += 1000)
            {
                var batchGuids = guids.Skip(i).Take(1000).ToList();
                var messages = db.SentMessages
                    .Where(m => batchGuids.Contains(m.MessageGUID))
                    .ToList();

                foreach (var message in messages)
                {
                    // Messages with blank GUIDs are ignored, and if two messages share a GUID the
                    // first one loaded is kept.
                    if (!string.IsNullOrWhiteSpace(message.MessageGUID) && !sentMessagesByGuid.ContainsKey(message.MessageGUID))
                        sentMessagesByGuid.Add(message.MessageGUID, message);
                }
            }

            return sentMessagesByGuid;
        }

        /// <summary>
        /// Maps each GUID to its campaign through the message's campaign pass, loading passes in
        /// batches of 1000.
        /// </summary>
        private Dictionary<string, int> LoadCampaignIdsByGuid(ZenvaNoMailerEntities db, Dictionary<string, SentMessage> messagesByGuid)
        {
            var resolvedCampaignIds = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
            var campaignPassIds = messagesByGuid.Values
                .Select(m => m.CampaignPassID)
                .Distinct()
                .ToList();

            // No messages means no passes to query, so the empty map is returned without touching
            // the database.
            if (campaignPassIds.Count == 0)
                return resolvedCampaignIds;

            var campaignIdsByPassId = new Dictionary<int, int>();
            for (int i = 0; i < campaignPassIds.Count; i += 1000)
            {
                var batchIds = campaignPassIds.Skip(i).Take(1000).ToList();
                var campaignPassLookups = db.CampaignPasses
                    .Where(cp => batchIds.Contains(cp.ID))
                    .Select(cp => new { cp.ID, cp.CampaignID })
                    .ToList();

                foreach (var campaignPassLookup in campaignPassLookups)
                {
                    // Keeps the first campaign seen per pass ID so the Add cannot throw on a
                    // repeated key.
                    if (!campaignIdsByPassId.ContainsKey(campaignPassLookup.ID))
                        campaignIdsByPassId.Add(campaignPassLookup.ID, campaignPassLookup.CampaignID);
                }
            }

            foreach (var pair in messagesByGuid)
            {
                int campaignId;
                // GUIDs whose pass is missing or whose campaign ID is 0 or less stay out of the
                // map, which sends the caller to the logged-campaign fallback.
                if (campaignIdsByPassId.TryGetValue(pair.Value.CampaignPassID, out campaignId) && campaignId > 0)
                {
                    resolvedCampaignIds[pair.Key] = campaignId;
                }
            }

            return resolvedCampaignIds;
        }

        /// <summary>
        /// Returns the subset of the given campaign IDs that exist in Campaigns, queried in batches
        /// of 1000; an empty input yields an empty set without any query.
        /// </summary>
        private HashSet<int> LoadValidCampaignIdSet(ZenvaNoMailerEntities db, List<int> campaignIds)
        {
            var validCampaignIds = new HashSet<int>();

            for (int i = 0; i < campaignIds.Count; i += 1000)
            {
                var batchIds = campaignIds.Skip(i).Take(1000).ToList();
                var foundCampaignIds = db.Campaigns
                    .Where(c => batchIds.Contains(c.ID))
                    .Select(c => c.ID)
                    .ToList();

                foreach (var campaignId in foundCampaignIds)
                {
                    validCampaignIds.Add(campaignId);
                }
            }

            return validCampaignIds;
        }
    }
}
