/*
 * Pulls bounce notifications from a mail account's bounce mailbox over IMAP or POP3 and records
 * one bounce event per bounced recipient. Each event is linked to the sent message it answers,
 * either by the DSN envelope ID or by recipient address within a time window. Sync runs in a fixed
 * order: load the UIDs and Message-IDs already stored, download and parse new messages, retry
 * stored events that still lack a recipient, then re-evaluate every event's suppression flag. The
 * known-ID sets and one database context are shared by all steps, and the counters in the result
 * are filled in along the way.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using MailBee.BounceMail;
using MailBee.ImapMail;
using MailBee.Mime;
using MailBee.Pop3Mail;
using MailBee.Security;
using VirtualMailer;
using VirtualMailer.Helpers;
using Logging = VirtualMailer.Helpers.Logging;

namespace VirtualMailer.Services
{
    /// <summary>
    /// Holds no instance fields, so separate calls share only the static regexes, the encoding and
    /// the timeout.
    /// </summary>
    public class BounceSyncService
    {
        /// <summary>
        /// Latin-1 maps each byte 0–255 to exactly one character and back, so storing raw MIME as a
        /// string and reloading it gives back the original bytes.
        /// </summary>
        private static readonly Encoding MimeStorageEncoding = Encoding.GetEncoding("ISO-8859-1");
        private static readonly Regex DsnRecipientRegex =
            new Regex("(?:Final-Recipient|Original-Recipient):\\s*[^;:\\r\\n]+;\\s*<?(?<email>[A-Z0-9._%+\\-]+@[A-Z0-9.\\-]+\\.[A-Z]{2,})>?",
                RegexOptions.IgnoreCase | RegexOptions.Compiled);
        private static readonly Regex FailedRecipientRegex =
            new Regex("<(?<email>[A-Z0-9._%+\\-]+@[A-Z0-9.\\-]+\\.[A-Z]{2,})>\\s+failed",
                RegexOptions.IgnoreCase | RegexOptions.Compiled);
        /// <summary>
        /// Matches an address that directly follows a phrase such as "delivered to" or "reach". It
        /// is tried after the DSN and "failed" patterns.
        /// </summary>
        private static readonly Regex DeliveryNoticeRecipientRegex =
            new Regex("(?:delivered to|deliver to|message wasn't delivered to|address to|reach)\\s+(?<email>[A-Z0-9._%+\\-]+@[A-Z0-9.\\-]+\\.[A-Z]{2,})",
                RegexOptions.IgnoreCase | RegexOptions.Compiled);
        /// <summary>
        /// Matches any address-shaped token. It is used only as a last resort, and only when the
        /// text holds exactly one distinct address.
        /// </summary>
        private static readonly Regex GenericEmailRegex =
            new Regex("(?<email>[A-Z0-9._%+\\-]+@[A-Z0-9.\\-]+\\.[A-Z]{2,})",
                RegexOptions.IgnoreCase | RegexOptions.Compiled);

        /// <summary>
        /// Milliseconds given to the parser for each message. A null parse result is handled the
        /// same way as one with no recipients.
        /// </summary>
        private const int ParserTimeoutMs = 300;

        /// <summary>
        /// Entry point. It does not throw: validation failures and exceptions both come back as a
        /// result with Success false and a message. Counters already raised before a failure stay
        /// in the result.
        /// </summary>
        public async Task<BounceSyncResult> SyncBouncesAsync(MailAccount account)
        {
            // Success starts false, so an early return or an exception reports failure without
            // further work.
            var result = new BounceSyncResult { Success = false, Message = string.Empty };
            DateTime syncStartTime = DateTime.Now;

            try
            {
                // A null account gets a fixed message. Otherwise the account's own validation
                // runs, and any non-blank text stops the sync.
                string validationMessage = account != null
                    ? account.GetBounceSyncValidationMessage()
                    : "Mail account is required.";

                if (!string.IsNullOrWhiteSpace(validationMessage))
                {
                    result.Message = validationMessage;
                    return result;
                }

                // The mail-client and database calls are synchronous, so they run on the thread
                // pool. An exception thrown inside is rethrown by the await and lands in the catch
                // below.
                await Task.Run(() => SyncBounces(account, result, syncStartTime));
            }
            catch (Exception ex)
            {
                // Changes saved per message before the failure remain in the database. Only the
                // message text and the log show that the run stopped.
                result.Message = "Error processing bounce sync: " + ex.Message;
                Logging.ErrLogger(ex, "");

                TimeSpan duration = DateTime.Now - syncStartTime;
                Logging.LogEntry($"Bounce Sync Failed - Mail Account '{account?.AccountName}' (ID: {account?.ID})", true);
                Logging.LogEntry($"  Duration: {duration:hh\\:mm\\:ss}", true);
                Logging.LogEntry($"  Error: {ex.Message}", true);
            }

            return result;
        }

        /// <summary>
        /// Does the whole sync on one database context, in a set order. The known-ID sets must be
        /// loaded before downloading. Repair must follow downloading so that events saved moments
        /// ago with an empty recipient are retried. The refresh comes last and re-checks every
        /// event.
        /// </summary>
        private void SyncBounces(MailAccount account, BounceSyncResult result, DateTime syncStartTime)
        {
            DeliveryStatusParser parser = BounceDatabaseProvider.Parser;
            // The stored bounce password is decrypted once and passed to whichever mailbox method
            // runs.
            string decryptedPassword = Encryption.Decrypt(account.BouncePassword);

            using (var db = new ZenvaNoMailerEntities())
            {
                // Both sets compare case-insensitively. ProcessDownloadedMessage adds to them
                // after each save, so a message seen twice in the same run is also skipped.
                var knownRemoteUids = new HashSet<string>(
                    db.BounceEvents.Where(x => x.MailAccountID == account.ID && x.RemoteMailboxUid != null).Select(x => x.RemoteMailboxUid),
                    StringComparer.OrdinalIgnoreCase);
                var knownRemoteMessageIds = new HashSet<string>(
                    db.BounceEvents.Where(x => x.MailAccountID == account.ID && x.RemoteMessageId != null).Select(x => x.RemoteMessageId),
                    StringComparer.OrdinalIgnoreCase);

                // Any protocol value other than Pop3 is handled as IMAP.
                if (account.BounceProtocolType == BounceMailboxProtocol.Pop3)
                {
                    ProcessPop3Mailbox(account, decryptedPassword, parser, db, knownRemoteUids, knownRemoteMessageIds, result);
                }
                else
                {
                    ProcessImapMailbox(account, decryptedPassword, parser, db, knownRemoteUids, knownRemoteMessageIds, result);
                }

                RepairIncompleteBounceEvents(account, db, parser, result);
                RefreshSuppressionSnapshots(account, db, result);
            }

            // Reached only when no step threw, so Success is true only for a complete run.
            result.Success = true;
            result.Message = $"Bounce sync complete. {result.BounceEventsRecorded} bounce events recorded, {result.HardBouncesRecorded} hard bounces classified, {result.SentMessagesMatched} sent messages matched, {result.IncompleteEventsResolved} incomplete events repaired.";

            TimeSpan duration = DateTime.Now - syncStartTime;
            Logging.LogEntry($"Bounce Sync Complete - Mail Account '{account.AccountName}' (ID: {account.ID})", true);
            Logging.LogEntry($"  Messages Scanned: {result.MessagesScanned}", true);
            Logging.LogEntry($"  Bounce Events Recorded: {result.BounceEventsRecorded}", true);
            Logging.LogEntry($"  Hard Bounces Recorded: {result.HardBouncesRecorded}", true);
            Logging.LogEntry($"  Sent Messages Matched: {result.SentMessagesMatched}", true);
            Logging.LogEntry($"  Duplicate Messages Skipped: {result.DuplicateMessagesSkipped}", true);
            Logging.LogEntry($"  Messages Deleted: {result.MessagesDeleted}", true);
            Logging.LogEntry($"  Incomplete Events Repaired: {result.IncompleteEventsResolved}", true);
            // The per-reason breakdown is logged only when at least one new suppression was
            // counted, sorted by reason code.
            if (result.SuppressionReasonCounts.Count > 0)
            {
                Logging.LogEntry("  Suppression Reasons:", true);
                foreach (KeyValuePair<string, int> reasonCount in result.SuppressionReasonCounts.OrderBy(x => x.Key))
                {
                    Logging.LogEntry($"    {reasonCount.Key}: {reasonCount.Value}", true);
                }
            }
            Logging.LogEntry($"  Duration: {duration:hh\\:mm\\:ss}", true);
            Logging.LogEntry($"  Status: Success", true);
        }

        /// <summary>
        /// Opens the folder and reads envelopes for every message. It skips messages already known
        /// by UID or Message-ID and downloads the rest in full. Messages that produced at least one
        /// bounce event are deleted by UID, unless the account keeps messages on the server.
        /// </summary>
        private void ProcessImapMailbox(MailAccount account, string decryptedPassword, DeliveryStatusParser parser, ZenvaNoMailerEntities db, HashSet<string> knownRemoteUids, HashSet<string> knownRemoteMessageIds, BounceSyncResult result)
        {
            var imap = new Imap();
            // These two flags tell the finally block whether the folder still needs closing, so it
            // is never closed twice.
            bool folderOpened = false;
            bool closedWithExpunge = false;

            try
            {
                ConfigureImapClient(imap, account);

                if (!imap.Connect(account.BounceServer, account.BouncePort))
                    throw new InvalidOperationException("Unable to connect to the IMAP bounce mailbox.");

                if (!imap.Login(account.BounceUser, decryptedPassword))
                    throw new InvalidOperationException("Unable to log in to the IMAP bounce mailbox.");

                // A blank folder setting falls back to INBOX. Other names are trimmed.
                string folderName = string.IsNullOrWhiteSpace(account.BounceFolder) ? "INBOX" : account.BounceFolder.Trim();
                if (!imap.SelectFolder(folderName))
                    throw new InvalidOperationException($"Unable to select IMAP folder '{folderName}'.");

                folderOpened = true;

                var deletableIds = new List<long>();
                // The range 1:* covers every message in the selected folder.
                EnvelopeCollection envelopes = imap.DownloadEnvelopes("1:*", false);

                if (envelopes != null)
                {
                    foreach (Envelope envelope in envelopes)
                    {
                        result.MessagesScanned++;

                        // The UID is kept as an invariant-culture string, so it compares equal to
                        // values stored earlier. It is null when the server gave no UID.
                        string remoteUid = envelope != null && envelope.Uid > 0 ? envelope.Uid.ToString(CultureInfo.InvariantCulture) : null;
                        string messageId = NormalizeMessageIdentifier(envelope != null ? envelope.MessageID : null);

                        // The duplicate check runs on envelope data alone, so known messages are
                        // never downloaded in full.
                        if (IsDuplicateMailboxMessage(remoteUid, messageId, knownRemoteUids, knownRemoteMessageIds))
                        {
                            result.DuplicateMessagesSkipped++;
                            continue;
                        }

                        // Without a UID, the message is fetched by sequence number and useUid is
                        // false. A message with neither UID nor number is skipped and counted
                        // neither as processed nor as duplicate.
                        long messageIdentifier = envelope != null && envelope.Uid > 0 ? envelope.Uid : (envelope != null ? envelope.MessageNumber : 0);
                        bool useUid = envelope != null && envelope.Uid > 0;
                        if (messageIdentifier <= 0)
                            continue;

                        MailMessage message = imap.DownloadEntireMessage(messageIdentifier, useUid);
                        int recordedCount = ProcessDownloadedMessage(account, db, parser, message, remoteUid, messageId, knownRemoteUids, knownRemoteMessageIds, result);

                        // Only messages with a UID can be queued, because the deletion below
                        // passes a UID list. Messages that produced no events stay in the mailbox.
                        if (!account.LeaveMessagesOnServer && recordedCount > 0 && envelope != null && envelope.Uid > 0)
                            deletableIds.Add(envelope.Uid);
                    }
                }

                if (deletableIds.Count > 0)
                {
                    // For example, UIDs 12 and 15 become "12,15".
                    string uidList = string.Join(",", deletableIds.Select(x => x.ToString(CultureInfo.InvariantCulture)));
                    // Closing with true expunges, which removes the deleted messages for good.
                    imap.DeleteMessages(uidList, true);
                    imap.Close(true);
                    closedWithExpunge = true;
                    result.MessagesDeleted += deletableIds.Count;
                }
                else
                {
                    // Closes without expunging. The flag is still set so that the finally block
                    // does not close again.
                    imap.Close(false);
                    closedWithExpunge = true;
                }
            }
            finally
            {
                // Cleanup errors are swallowed, so they cannot replace an exception thrown earlier
                // in the try.
                try
                {
                    if (folderOpened && !closedWithExpunge)
                        imap.Close(false);
                }
                catch
                {
                }

                try
                {
                    imap.Disconnect();
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Walks the inbox by index, skips UIDs already stored, and downloads the rest in full.
        /// Each message that produced at least one bounce event is deleted unless the account keeps
        /// messages on the server.
        /// </summary>
        private void ProcessPop3Mailbox(MailAccount account, string decryptedPassword, DeliveryStatusParser parser, ZenvaNoMailerEntities db, HashSet<string> knownRemoteUids, HashSet<string> knownRemoteMessageIds, BounceSyncResult result)
        {
            var pop3 = new Pop3();

            try
            {
                ConfigurePop3Client(pop3, account);

                if (!pop3.Connect(account.BounceServer, account.BouncePort))
                    throw new InvalidOperationException("Unable to connect to the POP3 bounce mailbox.");

                if (!pop3.Login(account.BounceUser, decryptedPassword))
                    throw new InvalidOperationException("Unable to log in to the POP3 bounce mailbox.");

                // The count is read once. POP3 message indexes start at 1.
                int inboxMessageCount = pop3.InboxMessageCount;
                for (int messageIndex = 1; messageIndex <= inboxMessageCount; messageIndex++)
                {
                    result.MessagesScanned++;

                    // A blank UID becomes null, which never matches a stored UID, so such messages
                    // fall through to the Message-ID check.
                    string remoteUid = NormalizeMessageIdentifier(pop3.GetMessageUidFromIndex(messageIndex));
                    if (knownRemoteUids.Contains(remoteUid))
                    {
                        result.DuplicateMessagesSkipped++;
                        continue;
                    }

                    // Here the Message-ID comes only from the downloaded message, so the full
                    // download happens before that check.
                    MailMessage message = pop3.DownloadEntireMessage(messageIndex);
                    string messageId = NormalizeMessageIdentifier(message != null ? message.MessageID : null);

                    // The Message-ID is used for de-duplication only when the server gave no UID.
                    if (string.IsNullOrWhiteSpace(remoteUid) && knownRemoteMessageIds.Contains(messageId))
                    {
                        result.DuplicateMessagesSkipped++;
                        continue;
                    }

                    int recordedCount = ProcessDownloadedMessage(account, db, parser, message, remoteUid, messageId, knownRemoteUids, knownRemoteMessageIds, result);
                    if (!account.LeaveMessagesOnServer && recordedCount > 0)
                    {
                        pop3.DeleteMessage(messageIndex);
                        result.MessagesDeleted++;
                    }
                }
            }
            finally
            {
                try
                {
                    pop3.Disconnect();
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Parses one downloaded message and adds a bounce event for each bounced recipient.
        /// Changes are saved once per message, and the returned count decides whether the caller
        /// deletes the message. When it returns 0, the message's IDs are not added to the known
        /// sets, so a later run fetches it again.
        /// </summary>
        private int ProcessDownloadedMessage(MailAccount account, ZenvaNoMailerEntities db, DeliveryStatusParser parser, MailMessage message, string remoteMailboxUid, string remoteMessageId, HashSet<string> knownRemoteUids, HashSet<string> knownRemoteMessageIds, BounceSyncResult result)
        {
            if (message == null)
                return 0;

            // If the parse result is null or has no recipients, the method returns 0 and no event
            // is written for the message.
            Result parseResult = parser.ProcessWithTimeout(message, ParserTimeoutMs);
            if (parseResult == null || parseResult.Recipients == null || parseResult.Recipients.Count == 0)
                return 0;

            // All events from the same message share one processed time.
            DateTime processedDate = DateTime.Now;
            DateTime? messageEventDate = GetMessageEventDate(message);
            // The raw MIME is captured once and stored on every event from this message, so
            // RepairIncompleteBounceEvents can parse it again later.
            string rawMime = ExtractRawMime(message);
            // The DSN's original envelope ID, trimmed or null, serves as the tracking key into
            // sent messages.
            string trackingId = NormalizeTrackingIdentifier(parseResult.DsnStructure?.OriginalEnvelopeID);
            int eventsAdded = 0;

            foreach (RecipientStatus recipientStatus in parseResult.Recipients)
            {
                // Recipients the parser does not flag as bounced produce no event.
                if (recipientStatus == null || !recipientStatus.IsBounced)
                    continue;

                // The first lookup passes no address, so it can match only by tracking ID. If it
                // matches, that sent message's address becomes the first candidate in
                // ResolveRecipientEmail.
                SentMessage sentMessage = FindSentMessage(db, account.ID, trackingId, null, messageEventDate);
                string recipientEmail = ResolveRecipientEmail(recipientStatus, parseResult, rawMime, sentMessage);
                string normalizedRecipientEmail = NormalizeEmailAddress(recipientEmail);

                // Falls back to the address-and-date lookup only when the tracking ID found
                // nothing and an address was resolved.
                if (sentMessage == null && !string.IsNullOrWhiteSpace(normalizedRecipientEmail))
                    sentMessage = FindSentMessage(db, account.ID, trackingId, normalizedRecipientEmail, messageEventDate);

                // If no address could be resolved, the matched sent message's address fills the
                // gap. Example: a tracking match with no parseable address in the DSN still yields
                // a recipient.
                if (string.IsNullOrWhiteSpace(recipientEmail) && sentMessage != null)
                    recipientEmail = TrimToNull(sentMessage.Email) ?? string.Empty;

                if (string.IsNullOrWhiteSpace(normalizedRecipientEmail) && sentMessage != null)
                    normalizedRecipientEmail = NormalizeEmailAddress(sentMessage.Email);

                DsnRecipient dsnRecipient = recipientStatus.DsnInfo;
                string commonType = recipientStatus.Common.ToString();
                string detailedType = recipientStatus.Detailed.ToString();
                // Lengths are capped at 4000, 1000 and 255 characters. Null fields stay null.
                string description = Truncate(recipientStatus.Description, 4000);
                string diagnosticCode = dsnRecipient != null ? Truncate(dsnRecipient.DiagnosticCode, 1000) : null;
                string diagnosticCodeType = dsnRecipient != null ? Truncate(dsnRecipient.DiagnosticCodeType, 255) : null;
                string action = dsnRecipient != null ? Truncate(dsnRecipient.Action.ToString(), 255) : null;
                // The suppression policy's decision is the only thing that makes this a hard
                // bounce.
                BounceSuppressionDecision suppressionDecision = BounceSuppressionPolicy.Evaluate(commonType, detailedType, description, diagnosticCode, rawMime, action);
                bool isHardBounce = suppressionDecision.ShouldSuppress;

                // Recipient fields are stored as empty strings, not null, when unresolved.
                // RepairIncompleteBounceEvents selects events by exactly these blanks.
                var bounceEvent = new BounceEvent
                {
                    MailAccountID = account.ID,
                    SentMessageID = sentMessage?.ID,
                    OriginalMailingListAddressID = sentMessage?.MailingListAddressID,
                    RecipientEmail = string.IsNullOrWhiteSpace(recipientEmail) ? string.Empty : recipientEmail,
                    NormalizedRecipientEmail = string.IsNullOrWhiteSpace(normalizedRecipientEmail) ? string.Empty : normalizedRecipientEmail,
                    TrackingID = trackingId,
                    CommonType = commonType,
                    DetailedType = detailedType,
                    Description = description,
                    DiagnosticCode = diagnosticCode,
                    DiagnosticCodeType = diagnosticCodeType,
                    Action = action,
                    RemoteMessageId = remoteMessageId,
                    RemoteMailboxUid = remoteMailboxUid,
                    EventDate = messageEventDate,
                    ProcessedDate = processedDate,
                    IsSuppressionEvent = isHardBounce,
                    RawBounceMime = rawMime
                };

                db.BounceEvents.Add(bounceEvent);
                eventsAdded++;
                result.BounceEventsRecorded++;
                if (isHardBounce)
                {
                    result.HardBouncesRecorded++;
                    IncrementSuppressionReasonCount(result, suppressionDecision);
                    LogSuppressionEvent(account, bounceEvent, "new bounce event", suppressionDecision);
                }

                // When several recipients of one message match the same sent message, the last
                // one's values remain. BounceRemoteId prefers the mailbox UID over the Message-ID.
                if (sentMessage != null)
                {
                    sentMessage.BounceDetected = true;
                    sentMessage.BounceDate = messageEventDate ?? processedDate;
                    sentMessage.BounceCommonType = commonType;
                    sentMessage.BounceDetailedType = detailedType;
                    sentMessage.BounceReason = description;
                    sentMessage.BounceRemoteId = !string.IsNullOrWhiteSpace(remoteMailboxUid) ? remoteMailboxUid : remoteMessageId;
                    result.SentMessagesMatched++;
                }
            }

            if (eventsAdded > 0)
            {
                // The known sets are updated only after the save succeeds. If the save throws,
                // these IDs are not treated as already handled.
                db.SaveChanges();
                if (!string.IsNullOrWhiteSpace(remoteMailboxUid))
                    knownRemoteUids.Add(remoteMailboxUid);
                if (!string.IsNullOrWhiteSpace(remoteMessageId))
                    knownRemoteMessageIds.Add(remoteMessageId);
            }

            return eventsAdded;
        }

        /// <summary>
        /// Retries stored events whose recipient fields are blank but whose raw MIME is kept. Each
        /// one is parsed again, a recipient and sent message are found, and changes are written in
        /// a single save at the end. Events without raw MIME are never selected.
        /// </summary>
        private void RepairIncompleteBounceEvents(MailAccount account, ZenvaNoMailerEntities db, DeliveryStatusParser parser, BounceSyncResult result)
        {
            // Ordering by ID gives a repeatable processing order.
            List<BounceEvent> incompleteEvents = db.BounceEvents
                .Where(be => be.MailAccountID == account.ID
                    && (be.RecipientEmail == null || be.RecipientEmail == "" || be.NormalizedRecipientEmail == null || be.NormalizedRecipientEmail == "")
                    && be.RawBounceMime != null && be.RawBounceMime != "")
                .OrderBy(be => be.ID)
                .ToList();

            if (incompleteEvents.Count == 0)
                return;

            int repairedCount = 0;
            foreach (BounceEvent bounceEvent in incompleteEvents)
            {
                SentMessage sentMessage = null;
                // An existing link to a sent message is tried first.
                if (bounceEvent.SentMessageID.HasValue)
                {
                    int sentMessageId = bounceEvent.SentMessageID.Value;
                    sentMessage = db.SentMessages.FirstOrDefault(sm => sm.ID == sentMessageId);
                }

                if (sentMessage == null)
                    sentMessage = FindSentMessage(db, account.ID, bounceEvent.TrackingID, null, bounceEvent.EventDate ?? bounceEvent.ProcessedDate);

                // If the stored MIME fails to load, the parse result is null and only the stored
                // description and raw text can supply an address.
                MailMessage parsedMessage = LoadMailMessageFromRawMime(bounceEvent.RawBounceMime);
                Result parseResult = parsedMessage != null ? parser.ProcessWithTimeout(parsedMessage, ParserTimeoutMs) : null;

                string recipientEmail = ResolveRecipientEmailForExistingEvent(parseResult, bounceEvent, sentMessage);
                if (string.IsNullOrWhiteSpace(recipientEmail) && sentMessage != null)
                    recipientEmail = TrimToNull(sentMessage.Email);

                string normalizedRecipientEmail = NormalizeEmailAddress(recipientEmail);
                // A second, address-based lookup is tried once a recipient is known and no sent
                // message has been found.
                if (sentMessage == null && !string.IsNullOrWhiteSpace(normalizedRecipientEmail))
                    sentMessage = FindSentMessage(db, account.ID, bounceEvent.TrackingID, normalizedRecipientEmail, bounceEvent.EventDate ?? bounceEvent.ProcessedDate);

                if (string.IsNullOrWhiteSpace(recipientEmail) && sentMessage != null)
                    recipientEmail = TrimToNull(sentMessage.Email);

                // Normalized again because the address may have just been filled from the sent
                // message.
                normalizedRecipientEmail = NormalizeEmailAddress(recipientEmail);

                bool changed = false;
                // The policy evaluates the event's stored fields, not the fresh parse.
                BounceSuppressionDecision suppressionDecision = BounceSuppressionPolicy.Evaluate(bounceEvent);
                bool wasHardBounce = bounceEvent.IsSuppressionEvent;
                // True only when the event moves from not suppressed to suppressed. A move the
                // other way is saved but not counted or logged.
                bool shouldBeHardBounce = !wasHardBounce && suppressionDecision.ShouldSuppress;

                if (bounceEvent.IsSuppressionEvent != suppressionDecision.ShouldSuppress)
                {
                    bounceEvent.IsSuppressionEvent = suppressionDecision.ShouldSuppress;
                    changed = true;
                }

                // The comparison ignores case, so a change that differs only in case is not
                // written.
                if (!string.IsNullOrWhiteSpace(recipientEmail) && !string.Equals(bounceEvent.RecipientEmail, recipientEmail, StringComparison.OrdinalIgnoreCase))
                {
                    bounceEvent.RecipientEmail = recipientEmail;
                    changed = true;
                }

                if (!string.IsNullOrWhiteSpace(normalizedRecipientEmail) && !string.Equals(bounceEvent.NormalizedRecipientEmail, normalizedRecipientEmail, StringComparison.OrdinalIgnoreCase))
                {
                    bounceEvent.NormalizedRecipientEmail = normalizedRecipientEmail;
                    changed = true;
                }

                if (sentMessage != null)
                {
                    if (bounceEvent.SentMessageID != sentMessage.ID)
                    {
                        bounceEvent.SentMessageID = sentMessage.ID;
                        changed = true;
                    }

                    if (bounceEvent.OriginalMailingListAddressID != sentMessage.MailingListAddressID)
                    {
                        bounceEvent.OriginalMailingListAddressID = sentMessage.MailingListAddressID;
                        changed = true;
                    }

                    // These sent-message updates do not set changed. They reach the database only
                    // when some later SaveChanges on this context runs.
                    sentMessage.BounceDetected = true;
                    sentMessage.BounceDate = bounceEvent.EventDate ?? bounceEvent.ProcessedDate;
                    if (!string.IsNullOrWhiteSpace(bounceEvent.CommonType))
                        sentMessage.BounceCommonType = bounceEvent.CommonType;
                    if (!string.IsNullOrWhiteSpace(bounceEvent.DetailedType))
                        sentMessage.BounceDetailedType = bounceEvent.DetailedType;
                    if (!string.IsNullOrWhiteSpace(bounceEvent.Description))
                        sentMessage.BounceReason = Truncate(bounceEvent.Description, 4000);
                    if (!string.IsNullOrWhiteSpace(bounceEvent.RemoteMailboxUid) || !string.IsNullOrWhiteSpace(bounceEvent.RemoteMessageId))
                        sentMessage.BounceRemoteId = !string.IsNullOrWhiteSpace(bounceEvent.RemoteMailboxUid) ? bounceEvent.RemoteMailboxUid : bounceEvent.RemoteMessageId;
                }

                if (changed)
                {
                    if (shouldBeHardBounce)
                    {
                        result.HardBouncesRecorded++;
                        IncrementSuppressionReasonCount(result, suppressionDecision);
                        LogSuppressionEvent(account, bounceEvent, "repaired bounce event", suppressionDecision);
                    }
                    repairedCount++;
                }
            }

            // One save covers all repaired events, and the counter grows by the number of changed
            // events.
            if (repairedCount > 0)
            {
                db.SaveChanges();
                result.IncompleteEventsResolved += repairedCount;
            }
        }

        /// <summary>
        /// Re-runs the suppression policy on every event of the account and flips any flag that
        /// disagrees. Newly suppressed events are counted and logged. The refresh is saved only if
        /// some flag changed.
        /// </summary>
        private void RefreshSuppressionSnapshots(MailAccount account, ZenvaNoMailerEntities db, BounceSyncResult result)
        {
            List<BounceEvent> accountEvents = db.BounceEvents
                .Where(be => be.MailAccountID == account.ID)
                .ToList();

            bool changed = false;

            foreach (BounceEvent bounceEvent in accountEvents)
            {
                BounceSuppressionDecision decision = BounceSuppressionPolicy.Evaluate(bounceEvent);
                bool wasHardBounce = bounceEvent.IsSuppressionEvent;
                // As in repair, only a move to suppressed is counted. Clearing a flag is saved
                // silently.
                bool willBeHardBounce = !wasHardBounce && decision.ShouldSuppress;

                if (bounceEvent.IsSuppressionEvent == decision.ShouldSuppress)
                    continue;

                bounceEvent.IsSuppressionEvent = decision.ShouldSuppress;
                changed = true;
                if (willBeHardBounce)
                {
                    result.HardBouncesRecorded++;
                    IncrementSuppressionReasonCount(result, decision);
                    LogSuppressionEvent(account, bounceEvent, "suppression snapshot refresh", decision);
                }
            }

            // Saving here also writes any other pending changes tracked by this context, including
            // sent-message updates left from repair.
            if (changed)
                db.SaveChanges();
        }

        /// <summary>
        /// Writes one log line per applied suppression. Missing data is replaced with fixed
        /// placeholder text, so the line is always complete.
        /// </summary>
        private void LogSuppressionEvent(MailAccount account, BounceEvent bounceEvent, string source, BounceSuppressionDecision decision)
        {
            if (bounceEvent == null)
                return;

            // Prefers the address as received, then the normalized one, then a placeholder.
            string recipientEmail = !string.IsNullOrWhiteSpace(bounceEvent.RecipientEmail)
                ? bounceEvent.RecipientEmail
                : (!string.IsNullOrWhiteSpace(bounceEvent.NormalizedRecipientEmail) ? bounceEvent.NormalizedRecipientEmail : "(unknown recipient)");
            string reasonText = Truncate(TrimToNull(bounceEvent.Description), 300) ?? "No reason available";
            string suppressionRule = decision != null ? decision.ReasonCode : "NoSuppression";
            string ruleSummary = decision != null ? decision.ReasonSummary : "No suppression decision available";
            string usedHeuristic = decision != null && decision.UsedHeuristic ? "Yes" : "No";
            // Without evidence from the decision, the truncated description is logged instead.
            string evidence = decision != null && !string.IsNullOrWhiteSpace(decision.EvidenceSnippet) ? decision.EvidenceSnippet : reasonText;

            Logging.LogEntry($"Bounce suppression applied - Mail Account '{account?.AccountName}' (ID: {account?.ID}), Recipient '{recipientEmail}', CommonType '{bounceEvent.CommonType}', DetailedType '{bounceEvent.DetailedType}', Source '{source}', SuppressionRule '{suppressionRule}', RuleSummary '{ruleSummary}', UsedHeuristic '{usedHeuristic}', Reason '{reasonText}', Evidence '{evidence}'", true);
        }

        /// <summary>
        /// Counts suppressions by reason code. Decisions that do not suppress, or have no code, are
        /// ignored.
        /// </summary>
        private static void IncrementSuppressionReasonCount(BounceSyncResult result, BounceSuppressionDecision decision)
        {
            if (result == null || decision == null || !decision.ShouldSuppress || string.IsNullOrWhiteSpace(decision.ReasonCode))
                return;

            // A code not yet present starts at 0. For example, a second event with the same code
            // raises its count to 2.
            if (!result.SuppressionReasonCounts.TryGetValue(decision.ReasonCode, out int count))
                count = 0;

            result.SuppressionReasonCounts[decision.ReasonCode] = count + 1;
        }

        /// <summary>
        /// Tries an exact tracking-ID match first: the newest sent message with that GUID whose
        /// campaign belongs to the account. If none matches and an address is given, it takes the
        /// 250 newest sends created on or after 30 days before the event date. The newest one whose
        /// normalized address equals the given one is returned.
        /// </summary>
        private SentMessage FindSentMessage(ZenvaNoMailerEntities db, int mailAccountId, string trackingId, string normalizedRecipientEmail, DateTime? eventDate)
        {
            if (!string.IsNullOrWhiteSpace(trackingId))
            {
                SentMessage trackingMatch = db.SentMessages
                    .Where(sm => sm.MessageGUID == trackingId && sm.CampaignPass.Campaign.MailAccountID == mailAccountId)
                    .OrderByDescending(sm => sm.Created)
                    .FirstOrDefault();

                if (trackingMatch != null)
                    return trackingMatch;
            }

            if (string.IsNullOrWhiteSpace(normalizedRecipientEmail))
                return null;

            // For an event 10 days ago, the lower bound is 40 days ago. Without a date, the window
            // is anchored at the current time. There is no upper bound.
            DateTime lowerBound = (eventDate ?? DateTime.Now).AddDays(-30);
            var candidates = db.SentMessages
                .Where(sm => sm.CampaignPass.Campaign.MailAccountID == mailAccountId
                    && sm.Created != null
                    && sm.Created >= lowerBound)
                .OrderByDescending(sm => sm.Created)
                .Take(250)
                .ToList();

            // The address comparison runs in memory after the list is loaded, because
            // NormalizeEmailAddress cannot be translated into a database query.
            return candidates.FirstOrDefault(sm => NormalizeEmailAddress(sm.Email) == normalizedRecipientEmail);
        }

        /// <summary>
        /// Builds an ordered list of valid, case-insensitively distinct candidates and returns the
        /// first one. Candidates come first from the matched sent message, then the parser's
        /// recipient, DSN final and original fields, then single-recipient fallbacks, then regex
        /// scans of the description and raw MIME. Returns null when nothing valid is found.
        /// </summary>
        private string ResolveRecipientEmail(RecipientStatus recipientStatus, Result parseResult, string rawMime, SentMessage sentMessage)
        {
            var candidates = new List<string>();

            AddCandidateEmail(candidates, sentMessage?.Email);
            AddCandidateEmail(candidates, recipientStatus?.EmailAddress);
            DsnRecipient dsnRecipient = recipientStatus?.DsnInfo;
            AddCandidateEmail(candidates, dsnRecipient?.FinalRecipientAddress);
            AddCandidateEmail(candidates, dsnRecipient?.OriginalRecipientAddress);
            AddCandidateEmail(candidates, GetSingleDsnStructureRecipient(parseResult));
            AddCandidateEmail(candidates, GetSingleOriginalMessageRecipient(parseResult?.OriginalMessage));
            AddCandidateEmail(candidates, ExtractPreferredEmailFromText(recipientStatus?.Description));
            AddCandidateEmail(candidates, ExtractPreferredEmailFromText(rawMime));

            if (candidates.Count > 0)
                return candidates[0];

            return null;
        }

        /// <summary>
        /// A linked sent message decides outright. Otherwise candidates are gathered from every
        /// bounced recipient and every fallback source. An address is returned only if exactly one
        /// distinct address appears; since the stored event does not say which recipient it was,
        /// any ambiguity returns null and leaves it incomplete.
        /// </summary>
        private string ResolveRecipientEmailForExistingEvent(Result parseResult, BounceEvent bounceEvent, SentMessage sentMessage)
        {
            if (sentMessage != null)
                return TrimToNull(sentMessage.Email);

            var candidates = new List<string>();
            if (parseResult?.Recipients != null)
            {
                foreach (RecipientStatus recipientStatus in parseResult.Recipients)
                {
                    if (recipientStatus == null || !recipientStatus.IsBounced)
                        continue;

                    AddCandidateEmail(candidates, ResolveRecipientEmail(recipientStatus, parseResult, bounceEvent.RawBounceMime, null));
                }
            }

            AddCandidateEmail(candidates, GetSingleDsnStructureRecipient(parseResult));
            AddCandidateEmail(candidates, GetSingleOriginalMessageRecipient(parseResult?.OriginalMessage));
            AddCandidateEmail(candidates, ExtractPreferredEmailFromText(bounceEvent.Description));
            AddCandidateEmail(candidates, ExtractPreferredEmailFromText(bounceEvent.RawBounceMime));

            return GetUniqueCandidateEmail(candidates);
        }

        /// <summary>
        /// With SSL on, port 993 (implicit TLS for IMAP) negotiates on connect and any other port
        /// uses STARTTLS. Without SSL, the mode is Manual.
        /// </summary>
        private static void ConfigureImapClient(Imap client, MailAccount account)
        {
            client.SslProtocol = SecurityProtocol.Auto;
            client.SslMode = account.BounceUseSSL
                ? (account.BouncePort == 993 ? SslStartupMode.OnConnect : SslStartupMode.UseStartTls)
                : SslStartupMode.Manual;
        }

        /// <summary>
        /// Same rule as for IMAP, with 995, the implicit-TLS port for POP3.
        /// </summary>
        private static void ConfigurePop3Client(Pop3 client, MailAccount account)
        {
            client.SslProtocol = SecurityProtocol.Auto;
            client.SslMode = account.BounceUseSSL
                ? (account.BouncePort == 995 ? SslStartupMode.OnConnect : SslStartupMode.UseStartTls)
                : SslStartupMode.Manual;
        }

        /// <summary>
        /// A match on either the UID or the Message-ID counts as a duplicate. Blank values never
        /// match.
        /// </summary>
        private static bool IsDuplicateMailboxMessage(string remoteMailboxUid, string remoteMessageId, HashSet<string> knownRemoteUids, HashSet<string> knownRemoteMessageIds)
        {
            if (!string.IsNullOrWhiteSpace(remoteMailboxUid) && knownRemoteUids.Contains(remoteMailboxUid))
                return true;

            if (!string.IsNullOrWhiteSpace(remoteMessageId) && knownRemoteMessageIds.Contains(remoteMessageId))
                return true;

            return false;
        }

        private static string NormalizeTrackingIdentifier(string trackingId)
        {
            string trimmed = TrimToNull(trackingId);
            return trimmed;
        }

        private static string NormalizeMessageIdentifier(string messageId)
        {
            string trimmed = TrimToNull(messageId);
            return trimmed;
        }

        private static string NormalizeEmailAddress(string emailAddress)
        {
            string trimmed = TrimToNull(emailAddress);
            return trimmed == null ? string.Empty : trimmed.ToLowerInvariant();
        }

        /// <summary>
        /// Gathers final and original addresses from all DSN recipients and returns one only if
        /// they collapse to a single address.
        /// </summary>
        private static string GetSingleDsnStructureRecipient(Result parseResult)
        {
            if (parseResult?.DsnStructure?.Recipients == null)
                return null;

            var candidates = new List<string>();
            foreach (DsnRecipient dsnRecipient in parseResult.DsnStructure.Recipients)
            {
                AddCandidateEmail(candidates, dsnRecipient?.FinalRecipientAddress);
                AddCandidateEmail(candidates, dsnRecipient?.OriginalRecipientAddress);
            }

            return GetUniqueCandidateEmail(candidates);
        }

        /// <summary>
        /// Looks at the To and Cc of the attached original message and returns an address only if
        /// exactly one distinct valid address is found.
        /// </summary>
        private static string GetSingleOriginalMessageRecipient(MailMessage originalMessage)
        {
            if (originalMessage == null)
                return null;

            var candidates = new List<string>();
            AddCandidatesFromEmailCollection(candidates, originalMessage.To);
            AddCandidatesFromEmailCollection(candidates, originalMessage.Cc);
            return GetUniqueCandidateEmail(candidates);
        }

        private static void AddCandidatesFromEmailCollection(List<string> candidates, EmailAddressCollection addresses)
        {
            if (addresses == null)
                return;

            foreach (EmailAddress address in addresses)
            {
                AddCandidateEmail(candidates, address?.Email);
            }
        }

        /// <summary>
        /// Drops blank or invalid addresses and case-insensitive repeats. The first spelling seen
        /// is kept and insertion order is preserved, which is the priority order callers depend on.
        /// </summary>
        private static void AddCandidateEmail(List<string> candidates, string emailAddress)
        {
            string trimmed = TrimToNull(emailAddress);
            if (trimmed == null || !VirtualMailer.Helpers.EmailProperties.IsValidEmail(trimmed))
                return;

            if (candidates.Any(existing => string.Equals(existing, trimmed, StringComparison.OrdinalIgnoreCase)))
                return;

            candidates.Add(trimmed);
        }

        private static string GetUniqueCandidateEmail(IEnumerable<string> candidates)
        {
            List<string> uniqueCandidates = candidates
                .Where(candidate => !string.IsNullOrWhiteSpace(candidate))
                .Distinct(StringComparer.OrdinalIgnoreCase)
                .ToList();

            if (uniqueCandidates.Count != 1)
                return null;

            return uniqueCandidates[0];
        }

        /// <summary>
        /// Tries the patterns from most to least specific and returns the first valid hit. Only
        /// when all three miss does it fall back to counting address tokens.
        /// </summary>
        private static string ExtractPreferredEmailFromText(string text)
        {
            if (string.IsNullOrWhiteSpace(text))
                return null;

            string email = GetFirstRegexMatch(DsnRecipientRegex, text);
            if (!string.IsNullOrWhiteSpace(email))
                return email;

            email = GetFirstRegexMatch(FailedRecipientRegex, text);
            if (!string.IsNullOrWhiteSpace(email))
                return email;

            email = GetFirstRegexMatch(DeliveryNoticeRecipientRegex, text);
            if (!string.IsNullOrWhiteSpace(email))
                return email;

            // Fall back to generic email scraping only when there is exactly one unique
            // valid address in the text. This avoids grabbing reporting-MTA or other
            // unrelated addresses when multiple emails are present.
            var genericMatches = GenericEmailRegex.Matches(text)
                .Cast<Match>()
                .Select(match => TrimToNull(match.Groups["email"].Value))
                .Where(match => !string.IsNullOrWhiteSpace(match) && VirtualMailer.Helpers.EmailProperties.IsValidEmail(match))
                .Distinct(StringComparer.OrdinalIgnoreCase)
                .ToList();

            // Zero addresses, or two or more distinct ones, give no result.
            if (genericMatches.Count != 1)
                return null;

            return genericMatches[0];
        }

        /// <summary>
        /// Only the first match is checked. If its address fails validation, null is returned
        /// without trying later matches.
        /// </summary>
        private static string GetFirstRegexMatch(Regex regex, string text)
        {
            if (regex == null || string.IsNullOrWhiteSpace(text))
                return null;

            Match match = regex.Match(text);
            if (!match.Success)
                return null;

            string email = TrimToNull(match.Groups["email"].Value);
            if (!VirtualMailer.Helpers.EmailProperties.IsValidEmail(email))
                return null;

            return email;
        }

        private static string TrimToNull(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
                return null;

            return value.Trim();
        }

        /// <summary>
        /// Returns the first set date among received, sent and header date. DateTime.MinValue is
        /// treated as unset, and null means none was set.
        /// </summary>
        private static DateTime? GetMessageEventDate(MailMessage message)
        {
            if (message == null)
                return null;

            if (message.DateReceived != DateTime.MinValue)
                return message.DateReceived;

            if (message.DateSent != DateTime.MinValue)
                return message.DateSent;

            if (message.Date != DateTime.MinValue)
                return message.Date;

            return null;
        }

        /// <summary>
        /// Turns stored Latin-1 text back into the original bytes and loads them. A failed load
        /// returns null.
        /// </summary>
        private static MailMessage LoadMailMessageFromRawMime(string rawMime)
        {
            if (string.IsNullOrWhiteSpace(rawMime))
                return null;

            var message = new MailMessage();
            byte[] bytes = MimeStorageEncoding.GetBytes(rawMime);
            bool loaded = message.LoadMessage(bytes);

            if (!loaded)
                return null;

            return message;
        }

        /// <summary>
        /// Saves the message to memory and decodes the bytes as Latin-1, so
        /// LoadMailMessageFromRawMime can restore them exactly. A failed save returns null.
        /// </summary>
        private static string ExtractRawMime(MailMessage message)
        {
            if (message == null)
                return null;

            using (var stream = new MemoryStream())
            {
                bool saved = message.SaveMessage(stream);
                if (!saved)
                    return null;

                return MimeStorageEncoding.GetString(stream.ToArray());
            }
        }

        /// <summary>
        /// Null or short strings are returned unchanged. A 5000-character value with a limit of
        /// 4000 keeps its first 4000 characters.
        /// </summary>
        private static string Truncate(string value, int maxLength)
        {
            if (string.IsNullOrEmpty(value) || value.Length <= maxLength)
                return value;

            return value.Substring(0, maxLength);
        }
    }
}
