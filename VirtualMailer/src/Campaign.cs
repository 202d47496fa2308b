/*
 * Holds one email campaign's message settings, recurrence settings and related records, and sends
 * it to its recipients. ExecuteCampaign picks the mail account, builds one reusable message for
 * SMTP-style sending or starts Outlook, then gets the recipients and applies the licence limit.
 * For each recipient it personalizes the text, adds unsubscribe and tracking parts, sends, and
 * saves a SentMessage row under a new CampaignPass. During the run it stops on cancel or on a
 * chain of failures and waits between batches. Update saves the object through a new context, and
 * IsDirty compares a stored hash with the current one.
 */
namespace VirtualMailer 
{
    using System;
    using System.Collections.Generic;
    using VirtualMailer.Helpers;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using Newtonsoft.Json;
    using Telerik.WinControls;
    using System.Linq;
    using MailBee.SmtpMail;
    using VirtualMailer.Services;
    using VirtualMailer.Models;

    /// <summary>
    /// Marked serializable so a whole campaign can be serialized, while _cleanHash is excluded from
    /// it with NonSerialized.
    /// </summary>
    [Serializable]
    public class Campaign
    {
        /// <summary>
        /// Creates every navigation collection so a new campaign never returns null for them, which
        /// lets ExecuteCampaign loop over FileAttachments and LastExecuted check CampaignPasses
        /// without extra guards.
        /// </summary>
        public Campaign()
        {
            this.CampaignImages = new HashSet<CampaignImage>();
            this.CampaignListsSelecteds = new HashSet<CampaignListsSelected>();
            this.CampaignPasses = new HashSet<CampaignPass>();
            this.FileAttachments = new HashSet<FileAttachment>();
            this.RecurrenceExceptions = new HashSet<RecurrenceException>();
            this.TrackingLogs = new HashSet<TrackingLog>();
        }
    
        public int ID { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string MessageFromName { get; set; }
        public string MessageFromAddress { get; set; }
        public bool? MessageReplyToEnabled { get; set; }
        public string MessageReplyToName { get; set; }
        public string MessageReplyToAddress { get; set; }
        public bool? MessageCCEnabled { get; set; }
        public bool? MessageBCCEnabled { get; set; }
        public string MessageSubject { get; set; }
        public string MessageText { get; set; }
        public string MessageHTML { get; set; }
        public string MessageHTMLAltText { get; set; }
        public bool AutoGenHTMLAltText { get; set; }
        /// <summary>
        /// ExecuteCampaign treats 1 as plain text only; any other value sends HTML with
        /// MessageHTMLAltText as the plain part.
        /// </summary>
        public byte MessageFormat { get; set; }
        /// <summary>
        /// ExecuteCampaign maps 0 to low, 2 to high and any other value to normal priority, both
        /// for SMTP and for Outlook importance.
        /// </summary>
        public byte MessagePriority { get; set; }
        public bool MessageRequestDeliveryReceipt { get; set; }
        public bool MessageRequestReadReceipt { get; set; }
        public DateTime? RecurStartDate { get; set; }
        public int? RecurValue { get; set; }
        public DateTime? RecurEnd { get; set; }
        public int? RecurTimes { get; set; }
        public int? Recur0 { get; set; }
        public int? Recur1 { get; set; }
        public int? Recur2 { get; set; }
        public string RecurDays { get; set; }
        public int? RecurOffset { get; set; }
        public int? RecurExecuteType { get; set; }
        public bool? RecurShowReminderBeforeExecute { get; set; }
        public string MySQLHost { get; set; }
        public string MySQLLogin { get; set; }
        public string MySQLPassword { get; set; }
        public string MySQLDatabase { get; set; }
        public int? MySQLPort { get; set; }
        public bool ExecuteInProgress { get; set; }
        public DateTime? Created { get; set; }
        public bool TrackingEnabled { get; set; }
        public bool UnsubscribeEnabled { get; set; }
        public string UnsubscribePrefixText { get; set; }
        public string UnsubscribeAppendTextLinked { get; set; }
        public bool CreatedByTaglineEnabled { get; set; }
        /// <summary>
        /// When this has a value, ExecuteCampaign reloads the account from the database and uses it
        /// in place of the MailAccount navigation property.
        /// </summary>
        public int? MailAccountID { get; set; }
        public string MessageCCAddress { get; set; }
        public string MessageCCName { get; set; }
        public string MessageBCCAddress { get; set; }
        public string MessageBCCName { get; set; }
    
        public virtual ICollection<CampaignImage> CampaignImages { get; set; }
        public virtual ICollection<CampaignListsSelected> CampaignListsSelecteds { get; set; }
        public virtual ICollection<CampaignPass> CampaignPasses { get; set; }
        public virtual ICollection<FileAttachment> FileAttachments { get; set; }
        public virtual ICollection<RecurrenceException> RecurrenceExceptions { get; set; }
        public virtual ICollection<TrackingLog> TrackingLogs { get; set; }
        public virtual MailAccount MailAccount { get; set; }
        /// <summary>
        /// Gives a new campaign empty strings in place of nulls, so later string work such as
        /// Contains or Split in ExecuteCampaign has a value to work on. The recurrence values match
        /// those set by ResetRecurrenceSettings.
        /// </summary>
        public Campaign(string name, string description) : this()
        {
            Name = name;
            Description = description;
            MessageFromName = "";
            MessageFromAddress = "";
            MessageReplyToEnabled = false;
            MessageReplyToName = "";
            MessageReplyToAddress = "";
            MessageCCEnabled = false;
            MessageBCCEnabled = false;
            MessageCCName = "";
            MessageCCAddress = "";
            MessageBCCName = "";
            MessageBCCAddress = "";
            MessageSubject = "";
            MessageText = "";
            MessageHTML = "";
            MessageFormat = 0;
            MessagePriority = 1;
            MessageRequestDeliveryReceipt = false;
            MessageRequestReadReceipt = false;
            RecurStartDate = null;
            RecurValue = -1;
            RecurEnd = null;
            RecurTimes = 0;
            Recur0 = 0;
            Recur1 = 0;
            Recur2 = 0;
            RecurDays = "";
            RecurOffset = 0;
            RecurExecuteType = 1;
            RecurShowReminderBeforeExecute = true;
            MySQLHost = "";
            MySQLLogin = "";
            MySQLPassword = "";
            MySQLDatabase = "";
            MySQLPort = 0;
            ExecuteInProgress = false;
            MessageHTMLAltText = "";
            AutoGenHTMLAltText = true;
            UnsubscribePrefixText = "If you no longer wish to receive these email, please";
            UnsubscribeAppendTextLinked = "unsubscribe";
            // The tagline flag is copied from the licence policy once, at construction; later
            // policy changes do not reach existing campaigns.
            CreatedByTaglineEnabled = VirtualMailer.Licensing.LicenseManager.CurrentPolicy.RequireCreatedByTagline;
            Created = DateTime.Now;
        }
        /// <summary>
        /// Holds the hash taken when IsDirty was last set to false; it stays null until then and is
        /// neither serialized nor mapped to a column.
        /// </summary>
        [NonSerialized]
        [NotMapped]
        private string _cleanHash;

        protected string CleanHash
        {
            get { return _cleanHash; }
        }
        [NotMapped]
        public bool IsDirty
        {
            // Reports false until a baseline hash exists, so a campaign is only dirty after
            // IsDirty = false has been set once and the current hash differs from it.
            get { return !string.IsNullOrEmpty(CleanHash) && (Encryption.GetHash(this) != CleanHash); }
            // Setting true does nothing; only setting false takes a new baseline hash of the
            // current state.
            set
            {
                if (!value)
                {
                    _cleanHash = Encryption.GetHash(this);
                }
            }
        }

        /// <summary>
        /// Returns true only when SaveChanges finishes; any exception is logged and gives false,
        /// and the campaign object is left as it was.
        /// </summary>
        public bool Update()
        {
            bool result = false;

            try
            {
                using (ZenvaNoMailerEntities vwe = new ZenvaNoMailerEntities())
                {
                    // The campaign is attached to a new, short-lived context, so it must not
                    // already be tracked by another open context.
                    vwe.Set<Campaign>().Attach(this);

                    // Marks the whole entity Modified so every scalar column is written, not just
                    // changed ones, because the new context has no original values to compare
                    // against.
                    var entry = vwe.ChangeTracker.Entries<Campaign>().FirstOrDefault(e => e.Entity == this);
                    if (entry != null)
                    {
                        entry.State = System.Data.Entity.EntityState.Modified;
                    }
                    vwe.SaveChanges();
                    result = true;
                }
            }
            catch (Exception ex)
            {
                // Errors are logged with an empty context string and are not rethrown, so callers
                // see only the false result.
                Logging.ErrLogger(ex, "");
            }

            return result;
        }
        /// <summary>
        /// Sets the same recurrence values the two-argument constructor uses, so a reset campaign
        /// matches a newly created one.
        /// </summary>
        internal void ResetRecurrenceSettings()
        {
            this.RecurStartDate = null;
            this.RecurValue = -1;
            this.RecurEnd = null;
            this.RecurTimes = 0;
            this.Recur0 = 0;
            this.Recur1 = 0;
            this.Recur2 = 0;
            this.RecurDays = "";
            this.RecurOffset = 0;
            this.RecurExecuteType = 1;
            this.RecurShowReminderBeforeExecute = true;
        }

        /// <summary>
        /// Not mapped; derived each time it is read from the loaded CampaignPasses.
        /// </summary>
        [NotMapped]
        public DateTime? LastExecuted
        {
            get
            {
                // With no passes there is no start date to report, so null stands for never
                // executed.
                if (CampaignPasses == null || CampaignPasses.Count == 0)
                    return null;

                // Takes the latest SendStartDate, for example passes started on the 3rd and on the
                // 10th give the 10th.
                return this.CampaignPasses.Max(p => p.SendStartDate);
            }
        }

        /// <summary>
        /// Builds a comma-separated list of the selected mailing list names, for example
        /// "Customers, Partners", or an empty string when none are selected.
        /// </summary>
        internal string SelectedMailingLists()
        {
            string selectedLists = "";

            try
            {
                foreach (var lt in this.CampaignListsSelecteds)
                {
                    var mailingList = lt.MailingList;
                    // If the navigation property is not loaded, the list is fetched by
                    // MailingListID; Single throws when no row matches, which ends the loop and
                    // falls to the catch with whatever names were gathered so far.
                    if (mailingList == null)
                    {
                        using (ZenvaNoMailerEntities vwe = new ZenvaNoMailerEntities())
                        {
                            mailingList = vwe.MailingLists.Where(x => x.ID == lt.MailingListID).Single();
                        }
                    }
                    if (mailingList != null)
                        selectedLists += mailingList.Name + ", ";
                }
                // Removes the trailing ", " left after the last name, so "A, B, " becomes "A, B".
                if (selectedLists != "")
                {
                    selectedLists = selectedLists.Substring(0, selectedLists.Length - 2);
                }
            }
            catch (Exception ex)
            {
                // On failure the partly built string is returned, and if the trim step had not run
                // yet it may still end in ", ".
                Logging.ErrLogger(ex, "");
            }
            return selectedLists;
        }

        /// <summary>
        /// Returns false when the run is refused before sending: the user declines the
        /// pickup-folder prompt, the pickup folder cannot be created, Outlook is missing, the
        /// licence allows zero messages or the shared sender lock is held. It returns true when
        /// there are no recipients or when the send loop ends, including after a cancel or abort.
        /// </summary>
        internal async System.Threading.Tasks.Task<bool> ExecuteCampaign(frmCampaignEditor ownerForm)
        {
            // A new pass GUID per execution identifies this run in the CampaignPass row and in the
            // completion log.
            var campaignPassGuid = Guid.NewGuid();
            string campaignPassID = campaignPassGuid.ToString();
            int totalMessages = 0;
            int totalNumSent = 0;
            int totalNumFailed = 0;
            int consecutiveFailures = 0;
            string lastFailureSignature = null;
            bool abortExecution = false;
            string abortReason = "";

            // One context is used for the whole run so the CampaignPass and every SentMessage are
            // written through the same connection; it is disposed on each early return and again
            // in the finally block.
            ZenvaNoMailerEntities dataConnection = new ZenvaNoMailerEntities();
            var progressStatus = new VirtualMailer.Models.TaskProgress("Initializing Execution", "");
            progressStatus.Progress = 0;

            // Waits one second before showing the first progress state.
            await Common.ApplicationWaitAsync(1000);
            ownerForm.UpdateExecuteProgress(progressStatus);

            // Falls back to the loaded MailAccount, but a fresh untracked copy from the database
            // wins when MailAccountID finds a row, so recent account edits are used.
            MailAccount executionAccount = this.MailAccount;
            if (MailAccountID.HasValue)
            {
                var dbAccount = dataConnection.MailAccounts.AsNoTracking().FirstOrDefault(m => m.ID == MailAccountID.Value);
                if (dbAccount != null)
                {
                    executionAccount = dbAccount;
                }
            }

            // For pickup-folder sending, leftover .eml files trigger a Yes/No prompt, and a
            // missing folder is created before anything is sent.
            if (executionAccount.SendMethod == (int)SMTPType.Pickup_Directory)
            {
                if (System.IO.Directory.Exists(executionAccount.SMTPPickupDirectory))
                {
                    if (System.IO.Directory.GetFiles(executionAccount.SMTPPickupDirectory, "*.eml").Length > 0)
                    {
                        if (VirtualMailer.Helpers.MessageBoxHelper.Show("The pickup directory contains existing .eml files. Do you want to continue mixed execution?",
                            "Existing Files Detected", System.Windows.Forms.MessageBoxButtons.YesNo, RadMessageIcon.Question) == System.Windows.Forms.DialogResult.No)
                        {
                            dataConnection.Dispose();
                            return false;
                        }
                    }
                }
                else
                {
                    try
                    {
                        System.IO.Directory.CreateDirectory(executionAccount.SMTPPickupDirectory);
                    }
                    catch (Exception ex)
                    {
                        Logging.ErrLogger(ex, "");
                        VirtualMailer.Helpers.MessageBoxHelper.Show("Unable to create Pickup Directory: " + ex.Message, "Error", System.Windows.Forms.MessageBoxButtons.OK, RadMessageIcon.Error);
                        dataConnection.Dispose();
                        return false;
                    }
                }
            }
            // The numeric SendMethod is cast once and then drives both the setup branches here and
            // the per-recipient send branches in the loop.
            SMTPType sendMethod = (SMTPType)executionAccount.SendMethod;
            Smtp smtpMailer = null;
            string envelopeSender = null;

            // Only these four methods build a MailBee message; Outlook sending uses its own
            // late-bound object, and any other method gets neither.
            if (sendMethod == SMTPType.SMTP || sendMethod == SMTPType.DirectSend_MX || sendMethod == SMTPType.Pickup_Directory || sendMethod == SMTPType.SendGrid_SMTP)
            {
                smtpMailer = new Smtp();

                if (sendMethod == SMTPType.DirectSend_MX)
                {
                    // Direct MX sending needs DNS servers to look up each recipient's mail host; a
                    // detection failure only warns and the run goes on.
                    try { smtpMailer.DnsServers.Autodetect(); } catch (Exception ex) { Logging.ErrLogger(ex, "DNS Autodetect Failed"); VirtualMailer.Helpers.MessageBoxHelper.Show("Failed to autodetect DNS servers. Direct Send may fail. " + ex.Message, "Warning", System.Windows.Forms.MessageBoxButtons.OK, RadMessageIcon.Exclamation); }
                }
                else
                {
                    // Every non-MX method, pickup folder included, gets the account's SMTP server
                    // added.
                    smtpMailer.SmtpServers.Add(executionAccount.GetSMTPServer(executionAccount));
                }

                // Configure From using helper logic
                if (executionAccount.SendMethod == (int)SMTPType.SendGrid_SMTP && !string.IsNullOrEmpty(executionAccount.SMTPAuthUser))
                {
                    // SendGrid
                    smtpMailer.From.Email = executionAccount.SMTPAuthUser;
                    // With SendGrid and an auth user, the From address is the auth user, and the
                    // display name falls back to the campaign's From name when the account has
                    // none.
                    if (!string.IsNullOrEmpty(executionAccount.SMTPAuthDisplayName)) smtpMailer.From.DisplayName = executionAccount.SMTPAuthDisplayName;
                    else smtpMailer.From.DisplayName = MessageFromName;
                }
                else
                {
                    smtpMailer.From.Email = MessageFromAddress;
                    smtpMailer.From.DisplayName = MessageFromName;
                }

                // The envelope sender is derived from the final From address, is passed to both
                // Send and SubmitToPickupFolder, and is stored on each SentMessage as
                // ReturnPathUsed.
                envelopeSender = executionAccount?.GetEnvelopeSenderAddress(smtpMailer.From.Email);

                // Reply-To, Cc and Bcc are added once to the shared message, so every recipient's
                // copy carries the same extra addresses.
                if (MessageReplyToEnabled == true && !string.IsNullOrEmpty(MessageReplyToAddress))
                    smtpMailer.Message.ReplyTo.Add(MessageReplyToAddress, MessageReplyToName ?? "");

                if (MessageCCEnabled == true && !string.IsNullOrEmpty(MessageCCAddress))
                    smtpMailer.Message.Cc.Add(MessageCCAddress, MessageCCName ?? "");

                if (MessageBCCEnabled == true && !string.IsNullOrEmpty(MessageBCCAddress))
                    smtpMailer.Message.Bcc.Add(MessageBCCAddress, MessageBCCName ?? "");

                smtpMailer.Subject = MessageSubject;
                // MessagePriority 2 gives high, 0 gives low and anything else gives normal.
                if (MessagePriority == 2) smtpMailer.Message.Priority = MailBee.Mime.MailPriority.High;
                else if (MessagePriority == 0) smtpMailer.Message.Priority = MailBee.Mime.MailPriority.Low;
                else smtpMailer.Message.Priority = MailBee.Mime.MailPriority.Normal;

                // Images are read with a raw SQL query by campaign ID rather than through the
                // CampaignImages navigation property.
                var allCampaignImages = dataConnection.Database.SqlQuery<CampaignImage>("SELECT * FROM CampaignImages WHERE CampaignID = {0}", ID).ToList();
                // The referenced keys come from the template HTML before personalization, so
                // images named only in token values are not found.
                var referencedImageKeys = CampaignImageSyncService.ExtractReferencedImageKeys(MessageHTML);

                foreach (var image in allCampaignImages)
                {
                    // An image counts as used when either its file name or its content ID appears
                    // among the keys taken from the HTML.
                    bool isReferencedById = !string.IsNullOrWhiteSpace(image.FileName) && referencedImageKeys.Contains(image.FileName);
                    bool isReferencedByCid = !string.IsNullOrWhiteSpace(image.ContentID) && referencedImageKeys.Contains(image.ContentID);

                    // Only used images with bytes become inline attachments; unreferenced or empty
                    // images are left off the message.
                    if ((isReferencedById || isReferencedByCid) && image.Content != null && image.Content.Length > 0)
                    {
                        // The content ID is passed twice to MailBee and the file name falls back
                        // to a fixed name when missing.
                        string attName = image.FileName ?? "image.png";
                        string attCid = image.ContentID;
                        smtpMailer.Message.Attachments.Add(
                            image.Content,
                            attName,
                            attCid, 
                            attCid,
                            null,
                            MailBee.Mime.NewAttachmentOptions.Inline, 
                            MailBee.Mime.MailTransferEncoding.Base64
                        );
                    }
                }

                // Attachments are added once here and reused for every recipient; stored bytes are
                // preferred, then a file that still exists at Path, and anything else is skipped
                // without a message.
                foreach (var fa in this.FileAttachments)
                {
                    if (fa.PhysicalFile != null && fa.PhysicalFile.Length > 0)
                    {
                        // Only the file-name part of the stored path is used as the attachment
                        // name, so folder names are not exposed.
                        string filename = System.IO.Path.GetFileName(fa.Path) ?? "attachment";
                        smtpMailer.Message.Attachments.Add(
                            fa.PhysicalFile,
                            filename,
                            (string)null, 
                            (string)null, 
                            null,
                            MailBee.Mime.NewAttachmentOptions.None, 
                            MailBee.Mime.MailTransferEncoding.Base64
                        );
                    }
                    else if (!string.IsNullOrEmpty(fa.Path) && System.IO.File.Exists(fa.Path))
                    {
                        smtpMailer.Message.Attachments.Add(fa.Path);
                    }
                }
            }

            // Outlook is driven by late-bound COM through dynamic, so no interop assembly is
            // referenced at compile time.
            dynamic outlookApp = null;
            if (sendMethod == SMTPType.Outlook_Interop)
            {
                // A null type from the ProgID lookup means Outlook is not registered on this
                // machine, which ends the run before any pass is recorded.
                Type outlookType = Type.GetTypeFromProgID("Outlook.Application");
                if (outlookType == null)
                {
                    Logging.LogEntry("Campaign Execution Aborted: Microsoft Outlook is not installed.", true);
                    VirtualMailer.Helpers.MessageBoxHelper.Show("Microsoft Outlook is not installed on this machine. Execution aborted.", "Outlook Not Found", System.Windows.Forms.MessageBoxButtons.OK, RadMessageIcon.Error);
                    dataConnection.Dispose();
                    return false;
                }
                outlookApp = Activator.CreateInstance(outlookType);
            }

            // Recipients are resolved for this campaign ID, and only the sendable addresses are
            // used; their count becomes the pass total.
            var resolvedRecipients = VirtualMailer.Services.CampaignRecipientSelectionService.GetSelection(dataConnection, ID);
            List<MailingListAddress> receivingListAddresses = resolvedRecipients.SendableAddresses;
            totalMessages = receivingListAddresses.Count;

            // With nobody to send to the run ends as a success without creating a CampaignPass.
            if (totalMessages == 0)
            {
                dataConnection.Dispose();
                return true;
            }

            // When the licence check fails but still allows some messages, only the first
            // allowedToSend recipients are kept, for example 1,000 resolved and 250 allowed sends
            // to the first 250.
            if (!VirtualMailer.Licensing.LicenseEnforcer.CanSend(totalMessages, out int allowedToSend, out string blockedReason, ownerForm))
            {
                if (allowedToSend == 0)
                {
                    dataConnection.Dispose();
                    return false;
                }
                else
                {
                    receivingListAddresses = receivingListAddresses.Take(allowedToSend).ToList();
                    totalMessages = receivingListAddresses.Count;
                }
            }

            // The key is read before the lock attempt so the finally block can release the same
            // key.
            string sharedSenderKey = executionAccount.SharedSmtpIdentityKey;
            bool sharedSenderLockAcquired = false;

            // When the account serializes its identity, only one campaign at a time may send with
            // it; a failed TryAcquire ends the run before the try block, so nothing has to be
            // released.
            if (executionAccount.SerializeSharedSmtpIdentity)
            {
                sharedSenderLockAcquired = VirtualMailer.Helpers.SharedSmtpIdentityLockManager.TryAcquire(sharedSenderKey);
                if (!sharedSenderLockAcquired)
                {
                    dataConnection.Dispose();
                    VirtualMailer.Helpers.MessageBoxHelper.Show("Another campaign is already sending with this sender. Please wait for it to finish before starting another one.", "Sender In Use", System.Windows.Forms.MessageBoxButtons.OK, RadMessageIcon.Exclamation);
                    return false;
                }

                Logging.LogEntry("Shared sender lock acquired: " + sharedSenderKey, true);
            }

            // Tracked so the finally block releases keep-awake only if this run took it.
            bool keepAwakeAcquired = false;

            try
            {
                // The pass is saved before the loop so its ID is available for each SentMessage
                // row, and it stays in the database even if the run stops early.
                CampaignPass campaignPass = new CampaignPass(DateTime.Now, campaignPassID, totalMessages, this);
                dataConnection.CampaignPasses.Add(campaignPass);
                dataConnection.SaveChanges();

                progressStatus.StatusMessage = BuildExecutionStatusMessage(totalNumSent, totalNumFailed, totalMessages);
                progressStatus.Activity = "Starting send...";
                ownerForm.UpdateExecuteProgress(progressStatus);

                // Determine throttle delay based on execution settings.
                // For 'Throttle' send mode we delay between SMTP sessions (every SessionMessagePer messages).
                int throttleSeconds = executionAccount.EffectiveThrottleSeconds;

                // Sleep prevention is taken only when the account asks for it and is released in
                // the finally block on every exit from the try.
                if (executionAccount.PreventSleepWhileSending)
                {
                    VirtualMailer.Helpers.PowerExecutionService.AcquireKeepAwake();
                    keepAwakeAcquired = true;
                    Logging.LogEntry("System sleep prevention enabled for active send.", true);
                }

                // Each recipient is handled start to finish in order: personalize, send, log the
                // result, update progress, then maybe abort or throttle.
                foreach (var listMember in receivingListAddresses)
                {
                    // Cancel is checked only at the start of each recipient, so a send already
                    // running finishes and is logged first.
                    if (ownerForm.CancelExecute)
                        break;

                    bool sendSuccess = false;
                    string errorMessage = "";
                    string failureSignature = null;
                    // The per-message GUID links the unsubscribe URL, tracking pixel, Message-ID,
                    // DSN tracking ID and the SentMessage row for this recipient.
                    var messageGuid = Guid.NewGuid();
                    string messageGUID = messageGuid.ToString();

                    // HTML, alt text and plain text are each personalized separately, so tokens
                    // work in all three bodies.
                    string personalizedHTMLBody = PersonalizeMessageContent(listMember, MessageHTML);
                    string personalizedAltText = PersonalizeMessageContent(listMember, MessageHTMLAltText);
                    string personalizedPlainTextBody = PersonalizeMessageContent(listMember, MessageText);

                // Stays null when unsubscribe is off or the account has no tracking URL, and
                // RenderEmail then gets no unsubscribe data.
                UnsubscribeOptions unsubscribeOptions = null;

                bool requiresRFC8058 = false;
                string unsubscribeHeaderValue = null;

                if (UnsubscribeEnabled && !string.IsNullOrEmpty(executionAccount.TrackingUrl))
                {
                    // Correctly derive the unsubscribe endpoint, for example
                    // https://tracking.example.com/Tracking/unsubscribe.php
                    var baseUrl = VirtualMailer.Helpers.TrackingScriptHelper.GetUnsubscribeUrl(
                        executionAccount.TrackingUrl,
                        executionAccount.UnsubscribeScriptName);

                    // If the helper gives no URL, the tracking URL is reused with the pixel script
                    // name swapped for the unsubscribe script name.
                    if (string.IsNullOrEmpty(baseUrl))
                    {
                        baseUrl = executionAccount.TrackingUrl.Replace("pixel_tracking.php", "unsubscribe.php");
                    }

                    // Each link carries this message's GUID as id, and null text settings fall
                    // back to the constructor defaults.
                    unsubscribeOptions = new UnsubscribeOptions
                    {
                        UnsubscribeUrl = baseUrl + "?id=" + messageGUID,
                        PrefixText     = UnsubscribePrefixText ?? "If you no longer wish to receive these email, please",
                        LinkedText     = UnsubscribeAppendTextLinked ?? "unsubscribe"
                    };

                    // One-click unsubscribe headers are only prepared when the tracking base is
                    // HTTPS; over plain HTTP the link appears only in the body.
                    if (VirtualMailer.Helpers.TrackingScriptHelper.IsHttpsTrackingBaseUrl(executionAccount.TrackingUrl))
                    {
                        requiresRFC8058 = true;
                        unsubscribeHeaderValue = "<" + unsubscribeOptions.UnsubscribeUrl + ">";
                    }
                }

                EmailBuilder sourceHTMLEmail = new EmailBuilder();
                // RenderEmail returns the three bodies in a fixed order, HTML at index 0, alt text
                // at 1 and plain text at 2, which the next lines rely on.
                List<string> strReturn = sourceHTMLEmail.RenderEmail(personalizedHTMLBody, personalizedAltText, personalizedPlainTextBody, CreatedByTaglineEnabled, unsubscribeOptions);

                personalizedHTMLBody = strReturn[0];
                personalizedAltText = strReturn[1];
                personalizedPlainTextBody = strReturn[2];

                if (TrackingEnabled && !string.IsNullOrEmpty(executionAccount.TrackingUrl))
                {
                    var pixelBaseUrl = VirtualMailer.Helpers.TrackingScriptHelper.GetPixelTrackingUrl(
                        executionAccount.TrackingUrl,
                        executionAccount.TrackingPixelScriptName);

                    // Falls back to the raw tracking URL when the helper cannot build a pixel URL.
                    if (string.IsNullOrEmpty(pixelBaseUrl))
                    {
                        pixelBaseUrl = executionAccount.TrackingUrl;
                    }

                    int cid = ID;
                    // The pixel URL carries the message GUID and the campaign ID, for example
                    // id=<guid>&cid=42 for campaign 42.
                    string pixelUrl = $"<img src=\"{pixelBaseUrl}?id={messageGUID}&cid={cid}\" width=\"1\" height=\"1\" border=\"0\" />";
                    if (!string.IsNullOrEmpty(personalizedHTMLBody))
                    {
                        // The pixel goes before the first closing body tag found in any letter
                        // case, or at the end when there is none; an empty HTML body gets no
                        // pixel.
                        int bodyEnd = personalizedHTMLBody.IndexOf("</body>", StringComparison.OrdinalIgnoreCase);
                        if (bodyEnd > -1) personalizedHTMLBody = personalizedHTMLBody.Insert(bodyEnd, pixelUrl);
                        else personalizedHTMLBody += pixelUrl;
                    }
                }

                if (sendMethod == SMTPType.SMTP || sendMethod == SMTPType.DirectSend_MX || sendMethod == SMTPType.Pickup_Directory || sendMethod == SMTPType.SendGrid_SMTP)
                {
                    // The shared message is reused, so the To list is replaced for each recipient,
                    // and each copy goes to exactly one address.
                    smtpMailer.To = new MailBee.Mime.EmailAddressCollection(listMember.EmailAddress);

                    // The unsubscribe headers are removed before they may be added again, so
                    // values from the previous recipient never carry over and are never doubled.
                    smtpMailer.Message.Headers.Remove("List-Unsubscribe");
                    smtpMailer.Message.Headers.Remove("List-Unsubscribe-Post");

                    // Both headers are added together so one-click unsubscribe has the URL and the
                    // POST hint it needs.
                    if (requiresRFC8058 && !string.IsNullOrWhiteSpace(unsubscribeHeaderValue))
                    {
                        smtpMailer.Message.Headers.Add("List-Unsubscribe", unsubscribeHeaderValue, true);
                        smtpMailer.Message.Headers.Add("List-Unsubscribe-Post", "List-Unsubscribe=One-Click", true);
                    }

                    // Format 1 clears the HTML body so a plain-text-only message is sent;
                    // otherwise the alt text becomes the plain part next to the HTML.
                    if (MessageFormat == 1)
                    {
                        smtpMailer.Message.BodyPlainText = personalizedPlainTextBody;
                        smtpMailer.Message.BodyHtmlText = null;
                    }
                    else
                    {
                        smtpMailer.Message.BodyPlainText = personalizedAltText;
                        smtpMailer.Message.BodyHtmlText = personalizedHTMLBody;
                    }

                    // The Message-ID domain is the part after the first '@' in the From address,
                    // or localhost when there is none, so each Message-ID is the message GUID at
                    // that domain.
                    string host = MessageFromAddress.Contains("@") ? MessageFromAddress.Split('@')[1] : "localhost";
                    smtpMailer.Message.MessageID = messageGUID + "@" + host;

                    // Delivery status notices are asked for on failure only, return headers only,
                    // and carry the message GUID so a bounce can be matched to its SentMessage
                    // row.
                    smtpMailer.DeliveryNotification.NotifyCondition = DsnNotifyCondition.Failure;
                    smtpMailer.DeliveryNotification.ReturnPortion = DsnReturnPortion.Headers;
                    smtpMailer.DeliveryNotification.TrackingID = messageGUID;

                    // Read and delivery receipts go back to the campaign From address, not to the
                    // SendGrid auth user or envelope sender.
                    if (MessageRequestReadReceipt) smtpMailer.Message.ConfirmRead = MessageFromAddress;
                    if (MessageRequestDeliveryReceipt) smtpMailer.Message.ConfirmReceipt = MessageFromAddress;

                    try
                    {
                        if (sendMethod == SMTPType.Pickup_Directory)
                        {
                            // Characters not allowed in file names are replaced with '_' in both
                            // the campaign name and the address, so the .eml name is a valid file
                            // name.
                            string safeCampaignName = string.Join("_", Name.Split(System.IO.Path.GetInvalidFileNameChars()));
                            string safeEmail = string.Join("_", listMember.EmailAddress.Split(System.IO.Path.GetInvalidFileNameChars()));
                            string fileName = $"{safeCampaignName}_{safeEmail}.eml";

                            // Pickup submission counts as sent once the file is written; real
                            // delivery happens later outside this method.
                            smtpMailer.SubmitToPickupFolder(executionAccount.SMTPPickupDirectory, fileName, envelopeSender, (string)null, false);
                            sendSuccess = true;
                            totalNumSent++;
                        }
                        else
                        {
                            System.Exception taskException = null;
                            // The blocking SMTP send runs on a worker thread so the UI stays
                            // responsive, and its exception is captured into taskException instead
                            // of escaping.
                            bool result = await System.Threading.Tasks.Task.Run(() => {
                                try
                                {
                                    return smtpMailer.Send(envelopeSender, (string)null);
                                }
                                catch (Exception threadEx)
                                {
                                    taskException = threadEx;
                                    return false;
                                }
                            });
                            
                            // A false result with no exception is logged under a fixed message so
                            // the failure still has a signature for the consecutive-failure count.
                            if (result)
                            {
                                sendSuccess = true;
                                totalNumSent++;
                            }
                            else
                            {
                                sendSuccess = false;
                                totalNumFailed++;
                                if (taskException != null)
                                {
                                    // The full exception text, stack trace included, becomes the
                                    // error message and so also the failure signature.
                                    errorMessage = taskException.ToString();
                                    Logging.ErrLogger(taskException, "");
                                }
                                else
                                {
                                    errorMessage = "SMTP failure without exception.";
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Reached by exceptions from pickup submission; for this path the
                        // signature is the exception type plus message, so the same error repeated
                        // counts as consecutive.
                        sendSuccess = false;
                        totalNumFailed++;
                        errorMessage = ex.Message;
                        failureSignature = ex.GetType().FullName + "|" + ex.Message;
                        Logging.ErrLogger(ex, "");
                    }
                }
                else if (sendMethod == SMTPType.Outlook_Interop)
                {
                    try
                    {
                        dynamic mailItem = outlookApp.CreateItem(0);
                        mailItem.Subject = MessageSubject;
                        
                        if (MessageFormat == 1)
                            mailItem.Body = personalizedPlainTextBody;
                        else
                            mailItem.HTMLBody = personalizedHTMLBody;
                            
                        // Outlook importance follows the same 0, 1 and 2 mapping as
                        // MessagePriority.
                        if (MessagePriority == 2) mailItem.Importance = 2;
                        else if (MessagePriority == 0) mailItem.Importance = 0;
                        else mailItem.Importance = 1;

                        mailItem.Recipients.Add(listMember.EmailAddress);

                        // If Outlook cannot resolve the address, the message is not sent and
                        // counts as a failure.
                        if (!mailItem.Recipients.ResolveAll())
                        {
                            sendSuccess = false;
                            errorMessage = "Recipient resolution failed in Outlook.";
                            totalNumFailed++;
                        }
                        else
                        {
                            // Stored bytes are written to a temp file named after the attachment
                            // for each recipient, because Outlook attaches files by path.
                            foreach (var fa in FileAttachments)
                            {
                                if (fa.PhysicalFile != null && fa.PhysicalFile.Length > 0)
                                {
                                    string tempFilePath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), System.IO.Path.GetFileName(fa.Path));
                                    System.IO.File.WriteAllBytes(tempFilePath, fa.PhysicalFile);
                                    mailItem.Attachments.Add(tempFilePath);
                                }
                                else if (!string.IsNullOrEmpty(fa.Path) && System.IO.File.Exists(fa.Path))
                                {
                                    mailItem.Attachments.Add(fa.Path);
                                }
                            }

                            // The item is saved before Send; a failure anywhere in this block is
                            // caught below and counts as one failed recipient.
                            mailItem.Save();
                            mailItem.Send();
                            
                            sendSuccess = true;
                            totalNumSent++;
                        }
                    }
                    catch (Exception ex)
                    {
                        sendSuccess = false;
                        totalNumFailed++;
                        errorMessage = "Outlook error: " + ex.Message;
                        failureSignature = ex.GetType().FullName + "|" + ex.Message;
                        Logging.ErrLogger(ex, "");
                    }
                }

                // 1. Failure handling and execution abort logic
                if (!sendSuccess)
                {
                    // When no signature was set, the error text is used, so every failure has
                    // something to compare against the previous one.
                    if (string.IsNullOrEmpty(failureSignature))
                    {
                        failureSignature = errorMessage ?? "Unknown failure";
                    }

                    // Only identical signatures in a row count up; for example errors A, A, B give
                    // counts 1, 2, 1, so a change of error starts the count again.
                    if (failureSignature == lastFailureSignature)
                    {
                        consecutiveFailures++;
                    }
                    else
                    {
                        consecutiveFailures = 1;
                    }

                    lastFailureSignature = failureSignature;

                    // Text that looks like a login or credential failure, such as SMTP 535 or
                    // 5.7.8, stops the run after the first occurrence, because later sends would
                    // fail the same way.
                    bool immediateFatal = false;
                    if (!string.IsNullOrEmpty(errorMessage))
                    {
                        string lowerError = errorMessage.ToLowerInvariant();
                        immediateFatal = lowerError.Contains("auth")
                            || lowerError.Contains("authentication")
                            || lowerError.Contains("credential")
                            || lowerError.Contains("username")
                            || lowerError.Contains("password")
                            || lowerError.Contains("5.7.0")
                            || lowerError.Contains("5.7.8")
                            || lowerError.Contains("535");
                    }

                    // A fatal error overrides the count; otherwise five identical failures in a
                    // row stop the run.
                    if (immediateFatal)
                    {
                        abortExecution = true;
                        abortReason = "Campaign aborted due to a fatal SMTP error: " + errorMessage;
                    }
                    else if (consecutiveFailures >= 5)
                    {
                        abortExecution = true;
                        abortReason = $"Campaign aborted after {consecutiveFailures} consecutive failures. Last error: {errorMessage}";
                    }
                }
                else
                {
                    // A success clears both the count and the last signature, so failures must
                    // follow each other without a success in between to add up.
                    consecutiveFailures = 0;
                    lastFailureSignature = null;
                }


                // 2. Database write 
                SentMessage sentMsg = new SentMessage();
                // Every processed recipient gets a row, failed ones included, keyed by the message
                // GUID and linked to this pass.
                sentMsg.MessageGUID = messageGUID;
                sentMsg.MessageHTML = personalizedHTMLBody;
                sentMsg.MessageText = personalizedPlainTextBody;
                sentMsg.Email = listMember.EmailAddress;
                sentMsg.SendSuccess = sendSuccess;
                sentMsg.SMTPLogInfo = "";
                sentMsg.ErrorMessage = errorMessage;
                sentMsg.MessageDelivered = false;
                sentMsg.MessageDeliveredDate = DateTime.Now;
                sentMsg.MessageRead = false;
                sentMsg.Created = DateTime.Now;
                sentMsg.MailingListAddressID = listMember.ID;
                sentMsg.CampaignPassID = campaignPass.ID;
                sentMsg.ReturnPathUsed = envelopeSender;
                
                dataConnection.SentMessages.Add(sentMsg);
                // Saving per message keeps the log complete up to the last processed recipient
                // even if the run stops later.
                dataConnection.SaveChanges();

                // 3. Progress UI Update
                int totalProcessed = totalNumSent + totalNumFailed;
                // Progress is the share processed so far, rounded down; for example 3 of 8 gives
                // 37.5, shown as 37.
                progressStatus.Progress = (int)(((double)totalProcessed / totalMessages) * 100);
                progressStatus.Activity = listMember.EmailAddress;
                progressStatus.StatusMessage = BuildExecutionStatusMessage(totalNumSent, totalNumFailed, totalMessages);
                // The 100 ms wait per recipient adds to run time, for example at least 100 seconds
                // for 1,000 recipients.
                await Common.ApplicationWaitAsync(100);
                ownerForm.UpdateExecuteProgress(progressStatus);

                // 4. Abort check after all logging and progress tracking
                if (abortExecution)
                {
                    // The abort check comes after the row and progress update so the failure that
                    // caused the abort is still recorded and shown.
                    Logging.LogEntry(abortReason, true);
                    VirtualMailer.Helpers.MessageBoxHelper.Show(abortReason, "Campaign Aborted", System.Windows.Forms.MessageBoxButtons.OK, RadMessageIcon.Error);
                    break;
                }

                // 5. Delays
                if ((totalMessages - (totalNumSent + totalNumFailed)) > 0)
                {
                    // A throttle wait happens after every SessionMessagePer processed messages
                    // while recipients remain; for example 50 per session and 120 recipients give
                    // waits after 50 and 100 but not after 120.
                    if (throttleSeconds > 0 && executionAccount.SessionMessagePer > 0 && ((totalNumSent + totalNumFailed) % executionAccount.SessionMessagePer == 0))
                    {
                        // A false result means cancel was pressed during the wait, which ends the
                        // loop.
                        if (!await WaitForThrottleWindowAsync(ownerForm, progressStatus, throttleSeconds))
                        {
                            break;
                        }
                    }
                }

                // Cleared so the next recipient starts without a signature.
                failureSignature = null;
            }

            // The pass is closed with the counts actually processed, which after a cancel or abort
            // are less than the recipient total.
            campaignPass.SendFinishDate = DateTime.Now;
            campaignPass.TotalNumSent = totalNumSent;
            campaignPass.TotalNumFailed = totalNumFailed;
            dataConnection.SaveChanges();

            // Duration is zero if either date is missing.
            TimeSpan duration = campaignPass.SendFinishDate.HasValue && campaignPass.SendStartDate.HasValue
                ? campaignPass.SendFinishDate.Value - campaignPass.SendStartDate.Value
                : TimeSpan.Zero;

            // Log campaign completion summary
            Logging.LogEntry($"Campaign Execution Complete - '{Name}' (ID: {ID})", true);
            Logging.LogEntry("  Campaign Pass ID: " + campaignPassID, true);
            Logging.LogEntry($"  Send Method: {sendMethod}", true);
            Logging.LogEntry($"  Total Recipients: {totalMessages}", true);
            Logging.LogEntry($"  Successfully Sent: {totalNumSent}", true);
            Logging.LogEntry($"  Failed: {totalNumFailed}", true);
            // The success rate uses the possibly license-trimmed total, for example 45 of 50 gives
            // 90.0.
            Logging.LogEntry($"  Success Rate: " + (totalMessages > 0 ? ((totalNumSent * 100.0) / totalMessages).ToString("F1") : "0") + "%", true);
            Logging.LogEntry($"  Duration: " + duration.ToString(@"hh\:mm\:ss"), true);
            Logging.LogEntry($"  Tracking Enabled: {TrackingEnabled}", true);
            Logging.LogEntry($"  Unsubscribe Enabled: {UnsubscribeEnabled}", true);

            dataConnection.Dispose();
            return true;
        }
        finally
        {
            // Runs on every exit from the try, including exceptions, so the keep-awake request and
            // the sender lock are always given back.
            if (keepAwakeAcquired)
            {
                VirtualMailer.Helpers.PowerExecutionService.ReleaseKeepAwake();
                Logging.LogEntry("System sleep prevention released.", true);
            }

            if (sharedSenderLockAcquired)
            {
                VirtualMailer.Helpers.SharedSmtpIdentityLockManager.Release(sharedSenderKey);
                Logging.LogEntry("Shared sender lock released: " + sharedSenderKey, true);
            }

            // Disposing here covers exceptions thrown from the loop, which skip the dispose before
            // the normal return.
            if (dataConnection != null)
            {
                dataConnection.Dispose();
            }
        }
    }

        /// <summary>
        /// Waits until a fixed UTC deadline, polls in short steps and returns false only when
        /// cancel is pressed.
        /// </summary>
        private async System.Threading.Tasks.Task<bool> WaitForThrottleWindowAsync(frmCampaignEditor ownerForm, VirtualMailer.Models.TaskProgress progressStatus, int throttleSeconds)
        {
            // The deadline is fixed in UTC wall-clock time, so time spent in system sleep counts
            // toward the wait and a long sleep can end it at once.
            var nextSendAllowedAtUtc = DateTime.UtcNow.AddSeconds(throttleSeconds);
            var lastResumeSeenUtc = VirtualMailer.Helpers.PowerStateService.LastResumeUtc;

            Logging.LogEntry($"Throttle wait started for {throttleSeconds} seconds.", true);

            while (DateTime.UtcNow < nextSendAllowedAtUtc)
            {
                if (ownerForm.CancelExecute)
                {
                    return false;
                }

                var observedResumeUtc = VirtualMailer.Helpers.PowerStateService.LastResumeUtc;
                // MinValue means no resume has been recorded; a changed resume time only adds a
                // log line and does not move the deadline.
                if (observedResumeUtc != DateTime.MinValue && observedResumeUtc != lastResumeSeenUtc)
                {
                    lastResumeSeenUtc = observedResumeUtc;
                    Logging.LogEntry("Throttle wait resumed after system wake.", true);
                }

                var remaining = nextSendAllowedAtUtc - DateTime.UtcNow;
                if (remaining <= TimeSpan.Zero)
                {
                    break;
                }

                progressStatus.Activity = "Waiting " + FormatThrottleDuration(remaining) + " until next batch...";
                ownerForm.UpdateExecuteProgress(progressStatus);

                // Each step waits at most one second so cancel and the countdown stay responsive,
                // and at least 100 ms; for example 350 ms left waits 350, and 40 ms left waits
                // 100.
                int waitMs = (int)Math.Min(remaining.TotalMilliseconds, 1000);
                if (waitMs < 100)
                {
                    waitMs = 100;
                }

                await Common.ApplicationWaitAsync(waitMs);
            }

            return true;
        }

        /// <summary>
        /// Gives the largest units that apply: 3,725 seconds gives "1h 2m 5s", 90 seconds gives "1m
        /// 30s", and under one second shows "1s" instead of "0s".
        /// </summary>
        private static string FormatThrottleDuration(TimeSpan remaining)
        {
            if (remaining.TotalHours >= 1)
            {
                return $"{(int)remaining.TotalHours}h {remaining.Minutes}m {remaining.Seconds}s";
            }

            if (remaining.TotalMinutes >= 1)
            {
                return $"{remaining.Minutes}m {remaining.Seconds}s";
            }

            return $"{Math.Max(1, remaining.Seconds)}s";
        }

        /// <summary>
        /// Remaining never drops below zero; for example 7 sent and 2 failed of 20 shows 11
        /// remaining, and the failed part is left out while there are no failures.
        /// </summary>
        private static string BuildExecutionStatusMessage(int sentCount, int failedCount, int totalCount)
        {
            int remainingCount = Math.Max(0, totalCount - sentCount - failedCount);

            if (failedCount > 0)
            {
                return $"Campaign progress: {sentCount:N0} sent, {failedCount:N0} failed, {remainingCount:N0} remaining of {totalCount:N0}.";
            }

            return $"Campaign progress: {sentCount:N0} sent, {remainingCount:N0} remaining of {totalCount:N0}.";
        }

        /// <summary>
        /// Applies the same token replacement to any of the three bodies for one recipient.
        /// </summary>
        private string PersonalizeMessageContent(MailingListAddress listAddress, string content)
        {
            return ReplaceTokens(content, listAddress);
        }

        /// <summary>
        /// Replaces personalization tokens in text with recipient data.
        /// </summary>
        private string ReplaceTokens(string content, MailingListAddress listAddress)
        {
            // Null or empty content becomes an empty string, so later steps never see a null body.
            if (string.IsNullOrEmpty(content)) return "";

            var result = new System.Text.StringBuilder(content);

            // Each token is replaced with the recipient's field, or removed when the field is
            // null; "{{Email}}" and "{{EmailAddress}}" both give the address.
            result.Replace("{{First}}", listAddress.First ?? "");
            result.Replace("{{Last}}", listAddress.Last ?? "");
            result.Replace("{{FullName}}", listAddress.FullName ?? "");
            result.Replace("{{Email}}", listAddress.EmailAddress ?? "");
            result.Replace("{{EmailAddress}}", listAddress.EmailAddress ?? "");
            result.Replace("{{EmailDisplayName}}", listAddress.EmailDisplayName ?? "");
            result.Replace("{{Company}}", listAddress.Company ?? "");
            // The unsubscribe token gets a fixed URL with the raw address appended, separate from
            // the tracked unsubscribe link built in ExecuteCampaign.
            result.Replace("{{Unsubscribe}}", "http://mailer.example/unsubscribe?e=" + listAddress.EmailAddress);

            return result.ToString();
        }
        /// <summary>
        /// Whether this campaign runs on a given date is decided by the Recurrence helper from this
        /// campaign's recurrence fields.
        /// </summary>
        internal bool RecursOnDate(DateTime checkDate)
        {
            return VirtualMailer.Helpers.Recurrence.CheckForRecurrence(this, checkDate);
        }

        /// <summary>
        /// Only finds an editor already open; it returns the form owned by the main window whose
        /// CampaignID equals the argument, or null when the argument is not positive, none matches,
        /// or the search throws.
        /// </summary>
        internal static frmCampaignEditor OpenInEditor(int accountID)
        {
            frmCampaignEditor campaignEditorForm = null;
            try
            {
                if (accountID > 0)
                {
                    foreach (System.Windows.Forms.Form frm in Program.MainForm.OwnedForms)
                    {
                        // Forms are matched by the name "frmCampaignEditor", and a non-matching
                        // editor is reset to null so a previous candidate is never returned.
                        if (frm.Name == "frmCampaignEditor")
                        {
                            campaignEditorForm = (frmCampaignEditor)frm;
                            if (campaignEditorForm.CampaignID == accountID)
                                break;
                            campaignEditorForm = null;
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                Logging.ErrLogger(ex, "");
            }

            return campaignEditorForm;
        }
    }
}
