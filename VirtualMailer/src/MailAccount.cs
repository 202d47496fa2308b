/*
 * Holds one mail account's sending, tracking-upload and bounce-mailbox settings, and supplies the
 * defaults, derived checks and test sends built on them. The auto-properties hold the stored
 * values, while the NotMapped members compute from them: protocol enums with fallbacks, readiness
 * flags paired with validation messages, throttle seconds, and a key that groups accounts sharing
 * one SMTP identity. Dirty tracking compares a hash of the object against a hash captured when
 * IsDirty is set to false. Static helpers find an open editor for an account and delete an account
 * after detaching its campaigns. Test sends pick an SMTP, Outlook or pickup-folder path from
 * SendMethod, and each path fills an SMTPTestResults.
 */
namespace VirtualMailer
{
    using System;
    using System.Collections.Generic;
    using VirtualMailer.Helpers;
    using MailBee;
    using MailBee.Security;
    using System.Windows.Forms;
    using Telerik.WinControls;
    using System.Linq;
    using Telerik.WinControls.UI;
    using System.ComponentModel.DataAnnotations.Schema;
    
    [Serializable]
    public class MailAccount
    {
        /// <summary>
        /// Snapshot hash for IsDirty, kept out of serialization and storage, so a deserialized or
        /// freshly loaded instance has null here until IsDirty is set to false.
        /// </summary>
        [NonSerialized()]
        [NotMapped]
        private string _cleanHash;
    
        /// <summary>
        /// Leaves every setting at its CLR default (null strings, zero numbers) and only creates
        /// Campaigns, so the collection is never null. Because strings may be null on this path,
        /// later members normalize them with "?? string.Empty".
        /// </summary>
        public MailAccount()
        {
            this.Campaigns = new HashSet<Campaign>();
        }
    
        public int ID { get; set; }
        public string AccountName { get; set; }
        /// <summary>
        /// Compared against SMTPType values to choose the test path, the SendGrid overrides in
        /// GetSMTPServer and the shape of SharedSmtpIdentityKey.
        /// </summary>
        public int SendMethod { get; set; }
        public string SMTPServer { get; set; }
        public int SMTPPort { get; set; }
        public bool SMTPRequiresAuthentication { get; set; }
        public string SMTPAuthUser { get; set; }
        public string SMTPAuthDisplayName { get; set; }
        /// <summary>
        /// Always passed through Encryption.Decrypt before it reaches MailBee, so it is kept in the
        /// form Decrypt expects.
        /// </summary>
        public string SMTPAuthPassword { get; set; }
        /// <summary>
        /// GetSMTPServer reads this as 0, as -1, or as the integer value of SecurityProtocol.Tls12
        /// or Tls13. Any other value leaves MailBee's SslProtocol unchanged.
        /// </summary>
        public int SMTPEncryptionType { get; set; }
        public bool SMTPRequireSPA { get; set; }
        public string SMTPPickupDirectory { get; set; }
        public int SessionMessagePer { get; set; }
        public int SessionSecondsBetween { get; set; }
        public int SessionDelayValue { get; set; }
        /// <summary>
        /// Cast to ThrottleDelayUnit by EffectiveThrottleSeconds. Values with no matching case
        /// count as seconds.
        /// </summary>
        public int SessionDelayUnit { get; set; }
        public bool PreventSleepWhileSending { get; set; }
        public bool SerializeSharedSmtpIdentity { get; set; }
        /// <summary>
        /// In seconds; GetSMTPServer multiplies it by 1000 for MailBee's millisecond timeout.
        /// </summary>
        public int ConnectionTimeout { get; set; }
        public int SMTPThreads { get; set; }
        public bool POPLoginBeforeSend { get; set; }
        public string POPServer { get; set; }
        public int POPPort { get; set; }
        public bool POPUseSMTPLogin { get; set; }
        public string POPAuthUser { get; set; }
        public string POPAuthPassword { get; set; }
        public bool POPRequireSPA { get; set; }
        public bool UseCustomDNSServers { get; set; }
        public string DNSServer1 { get; set; }
        public string DNSServer2 { get; set; }
        public string DNSServer3 { get; set; }
        public string DNSServer4 { get; set; }
        public string TrackingUrl { get; set; }
        public string TrackingPixelScriptName { get; set; }
        public string UnsubscribeScriptName { get; set; }
        public Nullable<System.DateTime> Created { get; set; }
        public string FTPHost { get; set; }
        public int FTPPort { get; set; }
        public string FTPUser { get; set; }
        public string FTPPassword { get; set; }
        /// <summary>
        /// Integer form of TrackingTransferProtocol. An undefined value makes
        /// HasTransferConfiguration false, and TransferProtocol reports it as Ftps.
        /// </summary>
        public int FTPProtocol { get; set; }
        public string FTPWebRoot { get; set; }
        public bool BounceProcessingEnabled { get; set; }
        public string ReturnPathAddress { get; set; }
        /// <summary>
        /// Integer form of BounceMailboxProtocol. An undefined value fails
        /// HasBounceMailboxConfiguration, and BounceProtocolType reads it as Imap.
        /// </summary>
        public int BounceProtocol { get; set; }
        public string BounceServer { get; set; }
        public int BouncePort { get; set; }
        public bool BounceUseSSL { get; set; }
        public string BounceUser { get; set; }
        public string BouncePassword { get; set; }
        public string BounceFolder { get; set; }
        public bool LeaveMessagesOnServer { get; set; }
    
        public virtual ICollection<Campaign> Campaigns { get; set; }

        /// <summary>
        /// Builds a new account with every string set to empty rather than null and with working
        /// defaults. Examples are SMTP port 587 with authentication on, 25 messages per session, a
        /// 30-second timeout, one thread, POP port 110, FTP port 21, and a bounce mailbox on port
        /// 993 over SSL using INBOX. Chaining to this() keeps Campaigns initialized.
        /// </summary>
        internal MailAccount(DateTime createdDate) : this()
        {
            this.AccountName = "";
            this.SendMethod = 0;
            this.SMTPServer = "";
            this.SMTPPort = 587;
            this.SMTPRequiresAuthentication = true;
            this.SMTPAuthUser = "";
            this.SMTPAuthPassword = "";
            this.SMTPEncryptionType = 0;
            this.SMTPRequireSPA = false;
            this.SMTPPickupDirectory = "";
            this.SessionMessagePer = 25;
            this.SessionSecondsBetween = 10;
            this.SessionDelayValue = 10;
            this.SessionDelayUnit = 0;
            this.PreventSleepWhileSending = false;
            this.SerializeSharedSmtpIdentity = true;
            this.ConnectionTimeout = 30;
            this.SMTPThreads = 1;
            this.POPLoginBeforeSend = false;
            this.POPServer = "";
            this.POPPort = 110;
            this.POPUseSMTPLogin = false;
            this.POPAuthUser = "";
            this.POPAuthPassword = "";
            this.POPRequireSPA = false;
            this.UseCustomDNSServers = false;
            this.DNSServer1 = "";
            this.DNSServer2 = "";
            this.DNSServer3 = "";
            this.DNSServer4 = "";
            this.TrackingUrl = "";
            this.FTPPort = 21;
            this.FTPProtocol = 2;
            this.TrackingPixelScriptName = "pixel_tracking.php";
            this.UnsubscribeScriptName = "unsubscribe.php";
            this.BounceProcessingEnabled = false;
            this.ReturnPathAddress = "";
            this.BounceProtocol = 0;
            this.BounceServer = "";
            this.BouncePort = 993;
            this.BounceUseSSL = true;
            this.BounceUser = "";
            this.BouncePassword = "";
            this.BounceFolder = "INBOX";
            this.LeaveMessagesOnServer = true;
            // The creation stamp comes from the caller, which keeps the constructor free of any
            // clock.
            this.Created = createdDate;
        }

        /// <summary>
        /// Null until IsDirty is first set to false, which makes the IsDirty getter return false.
        /// </summary>
        protected string CleanHash
        {
            get { return _cleanHash; }
        }

        /// <summary>
        /// Setting it to false records the current hash as the clean state. Setting it to true does
        /// nothing.
        /// </summary>
        public bool IsDirty
        {
            set
            {
                if (value == false)
                {
                    _cleanHash = Encryption.GetHash(this);
                }
            }
            get
            {
                // Reports dirty only after a snapshot exists and the hash has changed since. For
                // example, a loaded account whose name is edited before any snapshot is taken
                // still reads as not dirty.
                return string.IsNullOrEmpty(CleanHash) == false && Encryption.GetHash(this) != CleanHash;
            }
        }

        /// <summary>
        /// Lets callers use a valid enum even when FTPProtocol holds an unknown integer, which then
        /// reads as Ftps.
        /// </summary>
        [NotMapped]
        internal TrackingTransferProtocol TransferProtocol
        {
            get
            {
                return Enum.IsDefined(typeof(TrackingTransferProtocol), FTPProtocol)
                    ? (TrackingTransferProtocol)FTPProtocol
                    : TrackingTransferProtocol.Ftps;
            }
        }

        [NotMapped]
        internal BounceMailboxProtocol BounceProtocolType
        {
            get
            {
                return Enum.IsDefined(typeof(BounceMailboxProtocol), BounceProtocol)
                    ? (BounceMailboxProtocol)BounceProtocol
                    : BounceMailboxProtocol.Imap;
            }
        }

        /// <summary>
        /// The helper's validation message is discarded here. A URL passes only when the helper
        /// accepts it and its normalized form is not blank.
        /// </summary>
        [NotMapped]
        internal bool HasTrackingBaseUrl
        {
            get
            {
                string normalizedUrl;
                string validationMessage;
                return TrackingScriptHelper.TryNormalizeTrackingBaseUrl(TrackingUrl, out normalizedUrl, out validationMessage)
                    && !string.IsNullOrWhiteSpace(normalizedUrl);
            }
        }

        /// <summary>
        /// Needs a host, a user name and a defined protocol. The FTP password and port are not
        /// checked.
        /// </summary>
        [NotMapped]
        internal bool HasTransferConfiguration
        {
            get
            {
                return !string.IsNullOrWhiteSpace(FTPHost) &&
                    !string.IsNullOrWhiteSpace(FTPUser) &&
                    Enum.IsDefined(typeof(TrackingTransferProtocol), FTPProtocol);
            }
        }

        /// <summary>
        /// True only when both the tracking URL and the transfer settings pass.
        /// GetTrackingSyncValidationMessage returns an empty string in exactly these cases.
        /// </summary>
        [NotMapped]
        internal bool CanSyncUnsubscribes
        {
            get
            {
                return HasTrackingBaseUrl && HasTransferConfiguration;
            }
        }

        /// <summary>
        /// Uses the same conditions as unsubscribe sync, so the two flags are always equal.
        /// </summary>
        [NotMapped]
        internal bool CanSyncOpenTracking
        {
            get
            {
                return CanSyncUnsubscribes;
            }
        }

        /// <summary>
        /// Covers the same conditions as GetBounceSyncValidationMessage, except that it ignores
        /// BounceProcessingEnabled.
        /// </summary>
        [NotMapped]
        internal bool HasBounceMailboxConfiguration
        {
            get
            {
                return !string.IsNullOrWhiteSpace(ReturnPathAddress) &&
                    EmailProperties.IsValidEmail(ReturnPathAddress) &&
                    !string.IsNullOrWhiteSpace(BounceServer) &&
                    BouncePort > 0 &&
                    !string.IsNullOrWhiteSpace(BounceUser) &&
                    !string.IsNullOrWhiteSpace(BouncePassword) &&
                    Enum.IsDefined(typeof(BounceMailboxProtocol), BounceProtocol);
            }
        }

        /// <summary>
        /// Converts the per-session delay to seconds based on SessionDelayUnit.
        /// </summary>
        [NotMapped]
        internal int EffectiveThrottleSeconds
        {
            get
            {
                switch ((ThrottleDelayUnit)SessionDelayUnit)
                {
                    case ThrottleDelayUnit.Minutes:
                        // For example, a value of 10 in Minutes gives 600. Because the multiply is
                        // checked, a value above int.MaxValue / 60 throws OverflowException
                        // instead of wrapping; the Hours case has the same limit at int.MaxValue /
                        // 3600.
                        return checked(SessionDelayValue * 60);
                    case ThrottleDelayUnit.Hours:
                        return checked(SessionDelayValue * 3600);
                    default:
                        return SessionDelayValue;
                }
            }
        }

        /// <summary>
        /// Two accounts get the same key when they would send through the same identity. Text parts
        /// are trimmed and lower-cased, so differences only in case or spacing do not split them.
        /// </summary>
        [NotMapped]
        internal string SharedSmtpIdentityKey
        {
            get
            {
                string smtpServer = (SMTPServer ?? string.Empty).Trim().ToLowerInvariant();
                string smtpUsername = (SMTPAuthUser ?? string.Empty).Trim().ToLowerInvariant();
                string pickupDirectory = (SMTPPickupDirectory ?? string.Empty).Trim().ToLowerInvariant();

                // Outlook accounts share one key per SendMethod, pickup accounts are keyed by
                // directory, and every other method is keyed by server, port and user name.
                switch ((SMTPType)SendMethod)
                {
                    case SMTPType.Outlook_Interop:
                        return string.Format("{0}|outlook", SendMethod);
                    case SMTPType.Pickup_Directory:
                        return string.Format("{0}|{1}", SendMethod, pickupDirectory);
                    default:
                        return string.Format("{0}|{1}|{2}|{3}", SendMethod, smtpServer, SMTPPort, smtpUsername);
                }
            }
        }

        /// <summary>
        /// Checks the same conditions as CanSyncUnsubscribes in a fixed order and returns the first
        /// failure's message, or an empty string when all pass.
        /// </summary>
        internal string GetTrackingSyncValidationMessage(bool allowOpenTracking)
        {
            if (!HasTrackingBaseUrl)
            {
                return "Tracking sync requires a valid Tracking URL on the selected Mail Account.";
            }

            if (string.IsNullOrWhiteSpace(FTPHost))
            {
                return "Tracking sync requires an FTP/FTPS/SFTP host on the selected Mail Account.";
            }

            if (string.IsNullOrWhiteSpace(FTPUser))
            {
                return "Tracking sync requires an FTP/FTPS/SFTP user name on the selected Mail Account.";
            }

            if (!Enum.IsDefined(typeof(TrackingTransferProtocol), FTPProtocol))
            {
                return "Tracking sync requires a valid transfer protocol on the selected Mail Account.";
            }

            return string.Empty;
        }

        /// <summary>
        /// Returns the first unmet bounce requirement as a user-facing message, or an empty string
        /// when processing is enabled and HasBounceMailboxConfiguration holds.
        /// </summary>
        internal string GetBounceSyncValidationMessage()
        {
            if (!BounceProcessingEnabled)
            {
                return "Bounce processing is not enabled on the selected Mail Account.";
            }

            if (string.IsNullOrWhiteSpace(ReturnPathAddress) || !EmailProperties.IsValidEmail(ReturnPathAddress))
            {
                return "Bounce processing requires a valid return-path email address on the selected Mail Account.";
            }

            if (string.IsNullOrWhiteSpace(BounceServer))
            {
                return "Bounce processing requires a mailbox server on the selected Mail Account.";
            }

            if (BouncePort <= 0)
            {
                return "Bounce processing requires a valid mailbox port on the selected Mail Account.";
            }

            if (!Enum.IsDefined(typeof(BounceMailboxProtocol), BounceProtocol))
            {
                return "Bounce processing requires a valid mailbox protocol on the selected Mail Account.";
            }

            if (string.IsNullOrWhiteSpace(BounceUser))
            {
                return "Bounce processing requires a mailbox user name on the selected Mail Account.";
            }

            if (string.IsNullOrWhiteSpace(BouncePassword))
            {
                return "Bounce processing requires a mailbox password on the selected Mail Account.";
            }

            return string.Empty;
        }

        internal string GetEnvelopeSenderAddress(string fallbackSender)
        {
            string candidate = (ReturnPathAddress ?? string.Empty).Trim();

            if (EmailProperties.IsValidEmail(candidate))
            {
                return candidate;
            }

            candidate = (fallbackSender ?? string.Empty).Trim();
            return EmailProperties.IsValidEmail(candidate) ? candidate : null;
        }

        /// <summary>
        /// Returns the open account editor owned by the main form whose MailAccountID matches. It
        /// returns null when accountID is zero or negative, when no editor matches, or when the
        /// scan throws, in which case the error is logged.
        /// </summary>
        internal static frmSendAccountEditor OpenInEditor(int accountID)
        {
            frmSendAccountEditor ifrm = null;

            try
            {
                if (accountID > 0)
                {
                    foreach (Form frm in Program.MainForm.OwnedForms)
                    {
                        // Editors for other accounts are reset to null so that a non-matching form
                        // is never returned once the loop ends.
                        if (frm.Name == "frmSendAccountEditor")
                        {
                            ifrm = (frmSendAccountEditor)frm;

                            if (ifrm.MailAccountID == accountID)
                            {
                                break;
                            }
                            else
                            {
                                ifrm = null;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logging.ErrLogger(ex);
            }

            return ifrm;
        }

        /// <summary>
        /// Returns true only after the delete is saved. Every refusal, cancellation, missing row or
        /// logged exception returns false.
        /// </summary>
        internal static bool DeleteMailAccount(int mailAccountID)
        {
            bool status = false;

            try
            {
                var campaignsToReset = new List<frmCampaignEditor>();

                // Refuses while the account's own editor is open, so that editor cannot keep
                // working on a deleted record.
                if (OpenInEditor(mailAccountID) != null)
                {
                    MessageBoxHelper.Show("The Mail Account is open, please close the editor form before deleting the account.",
                        "Delete", MessageBoxButtons.OK, RadMessageIcon.Error);
                    return status;
                }

                using (var dc = new ZenvaNoMailerEntities())
                {
                    MailAccount mailAccount = dc.MailAccounts.Where(x => x.ID == mailAccountID).SingleOrDefault();

                    if (mailAccount == null)
                    {
                        return status;
                    }

                    // Campaigns that use this account need confirmation first, and are then
                    // detached rather than deleted.
                    if (mailAccount.Campaigns.Count > 0)
                    {
                        if (MessageBoxHelper.Show("This mail account is used in " + mailAccount.Campaigns.Count().ToString() + " campaigns, are you sure you want to delete it?",
                            "Delete", MessageBoxButtons.YesNo, RadMessageIcon.Question) == DialogResult.No)
                        {
                            return status;
                        }

                        foreach (Campaign campaign in mailAccount.Campaigns)
                        {
                            // Campaigns earlier in the loop may already have MailAccountID set to
                            // null in memory. Returning here skips SaveChanges and disposes the
                            // context, so none of those changes are saved.
                            if (campaign.ExecuteInProgress)
                            {
                                MessageBoxHelper.Show(campaign.Name + " is currently be executed, the mail account cannot be removed at this time.", "Delete",
                                    MessageBoxButtons.OK, RadMessageIcon.Error);
                                return status;
                            }

                            // Open campaign editors are only collected at this point. They are
                            // refreshed after the save so that their account lists no longer show
                            // this account.
                            var openEditor = Campaign.OpenInEditor(campaign.ID);

                            if (openEditor != null)
                            {
                                campaignsToReset.Add(openEditor);
                            }

                            // Clears the campaign's link so the saved delete leaves no campaign
                            // pointing at a missing account.
                            campaign.MailAccountID = null;
                        }
                    }

                    dc.MailAccounts.Remove(mailAccount);
                    dc.SaveChanges();

                    foreach (frmCampaignEditor editor in campaignsToReset)
                    {
                        editor.PopulateMailAccounts();
                    }
                }

                // Reached only when the using block finishes without an early return or an
                // exception.
                status = true;
            }
            catch (Exception ex)
            {
                Logging.ErrLogger(ex);
            }

            return status;
        }

        /// <summary>
        /// Builds the MailBee server from the account passed in, not from this instance. Timeout
        /// becomes milliseconds, for example 30 gives 30000.
        /// </summary>
        internal MailBee.SmtpMail.SmtpServer GetSMTPServer(MailAccount mailAccount)
        {
            var smtpServer = new MailBee.SmtpMail.SmtpServer();

            smtpServer.Name = mailAccount.SMTPServer;
            smtpServer.Port = mailAccount.SMTPPort;
            smtpServer.Timeout = mailAccount.ConnectionTimeout * 1000;
            smtpServer.AuthPopBeforeSmtp = mailAccount.POPLoginBeforeSend;

            // SendGrid ignores the stored host, port and user name. It always uses
            // smtp.sendgrid.net:587 with the account name "apikey" and the decrypted stored
            // password as the key.
            if (mailAccount.SendMethod == (int)SMTPType.SendGrid_SMTP)
            {
                smtpServer.Name = "smtp.sendgrid.net";
                smtpServer.Port = 587;
                smtpServer.AuthMethods = AuthenticationMethods.Auto;
                smtpServer.AccountName = "apikey";
                smtpServer.Password = Encryption.Decrypt(mailAccount.SMTPAuthPassword);
            }
            else if (!string.IsNullOrEmpty(mailAccount.SMTPAuthUser))
            {
                // Credentials are set only when an SMTP user name exists. Otherwise the server is
                // sent no account name or password.
                smtpServer.AccountName = mailAccount.SMTPAuthUser;
                smtpServer.Password = Encryption.Decrypt(mailAccount.SMTPAuthPassword);
                smtpServer.AuthMethods = AuthenticationMethods.Auto;
                smtpServer.AuthOptions = AuthenticationOptions.ApopIsDigest;
            }

            // SendGrid always uses TLS 1.2 or 1.3 over STARTTLS, whatever SMTPEncryptionType
            // holds.
            if (mailAccount.SendMethod == (int)SMTPType.SendGrid_SMTP)
            {
                smtpServer.SslProtocol = SecurityProtocol.Tls12 | SecurityProtocol.Tls13;
                smtpServer.SslMode = MailBee.Security.SslStartupMode.UseStartTls;
            }
            else
            {
                // The case labels are SecurityProtocol values cast to int, so the stored number
                // must equal one of them exactly.
                switch (mailAccount.SMTPEncryptionType)
                {
                    case 0:
                        smtpServer.SslProtocol = SecurityProtocol.Auto;
                        break;

                    case (int)SecurityProtocol.Tls12:
                        smtpServer.SslProtocol = SecurityProtocol.Tls12;
                        break;

                    case (int)SecurityProtocol.Tls13:
                        smtpServer.SslProtocol = SecurityProtocol.Tls13;
                        break;
                }

                // When the value is -1, no SslMode is set at all. Any other value chooses implicit
                // TLS on port 465 and STARTTLS on every other port, so type 0 on port 587 gives
                // Auto with STARTTLS.
                if (mailAccount.SMTPEncryptionType != -1)
                {
                    if (mailAccount.SMTPPort == 465)
                    {
                        smtpServer.SslMode = MailBee.Security.SslStartupMode.OnConnect;
                    }
                    else
                    {
                        smtpServer.SslMode = MailBee.Security.SslStartupMode.UseStartTls;
                    }
                }
            }

            return smtpServer;
        }

        /// <summary>
        /// Chooses a test path from SendMethod. An unmatched SendMethod gets the new, unfilled
        /// results object back without any send being tried. The pickup test always runs with isIIS
        /// set to false.
        /// </summary>
        internal SMTPTestResults TestAccountConnection(MailAccount mailAccount, EmailProperties sendToEmail, RadForm frmSendAccountTest)
        {
            SMTPTestResults testResults = new SMTPTestResults();

            switch (mailAccount.SendMethod)
            {
                case (int)SMTPType.SMTP:
                case (int)SMTPType.DirectSend_MX:
                case (int)SMTPType.SendGrid_SMTP:
                    return TestSmtp(mailAccount, sendToEmail, testResults, frmSendAccountTest);

                case (int)SMTPType.Outlook_Interop:
                    return TestOutlookSend(mailAccount, sendToEmail, testResults);

                case (int)SMTPType.Pickup_Directory:
                    return TestPickup(mailAccount, sendToEmail, testResults, false);
            }

            return testResults;
        }

        /// <summary>
        /// The log is kept in memory with passwords hidden, so it can be returned in the results on
        /// success, on POP failure and on exceptions.
        /// </summary>
        private SMTPTestResults TestSmtp(MailAccount mailAccount, EmailProperties emailSendAddress, SMTPTestResults testResults, RadForm frmSendAccountEditor)
        {
            MailBee.SmtpMail.Smtp smtp = new MailBee.SmtpMail.Smtp();
            smtp.Log.Enabled = true;
            smtp.Log.HidePasswords = true;
            smtp.Log.LogDnsQueryBody = true;
            smtp.Log.MemoryLog = true;

            try
            {
                // Set the From address from mail account (SMTP AccountName or POP AccountName)
                if (!string.IsNullOrEmpty(mailAccount.SMTPAuthUser) && mailAccount.SMTPAuthUser.Contains("@"))
                {
                    smtp.From.Email = mailAccount.SMTPAuthUser;
                }
                else if (mailAccount.POPLoginBeforeSend && !mailAccount.POPUseSMTPLogin && !string.IsNullOrEmpty(mailAccount.POPAuthUser) && mailAccount.POPAuthUser.Contains("@"))
                {
                    smtp.From.Email = mailAccount.POPAuthUser;
                }
                else
                {
                    // Fails before any connection is made, because a From address without "@"
                    // cannot be used as the sender.
                    testResults.Success = false;
                    testResults.ErrorMessage = "Unable to determine a valid 'From' address. The SMTP Username (or POP Username if configured) must be a valid email address to act as the Sender, otherwise the server may refuse to relay.";
                    return testResults;
                }

                // The envelope sender is the return-path address when it is valid, and otherwise
                // the From address chosen above.
                string envelopeSender = mailAccount.GetEnvelopeSenderAddress(smtp.From.Email);

                smtp.To = new MailBee.Mime.EmailAddressCollection();
                smtp.To.Add(emailSendAddress.Email, emailSendAddress.Name);
                smtp.Subject = Constants.TestMessageSubject + " for Account: " + mailAccount.AccountName;
                smtp.BodyHtmlText = Constants.TestMessageContent + " " + mailAccount.AccountName;

                if (mailAccount.SendMethod == (int)SMTPType.DirectSend_MX)
                {
                    // Direct send adds no relay server and skips POP-before-SMTP. Delivery relies on
                    // the DNS servers detected here.
                    smtp.DnsServers.Autodetect();
                }
                else
                {
                    // GetSMTPServer has already copied POPLoginBeforeSend into the server's
                    // AuthPopBeforeSmtp flag. The explicit POP login below either uses the SMTP
                    // credentials or separate POP credentials, following POPUseSMTPLogin.
                    smtp.SmtpServers.Add(GetSMTPServer(mailAccount));

                    if (mailAccount.POPLoginBeforeSend)
                    {
                        bool authed;
                        if (mailAccount.POPUseSMTPLogin)
                        {
                            authed = smtp.AuthPopBeforeSmtp(mailAccount.POPServer, mailAccount.POPPort, mailAccount.SMTPAuthUser, Encryption.Decrypt(mailAccount.SMTPAuthPassword));
                        }
                        else
                        {
                            authed = smtp.AuthPopBeforeSmtp(mailAccount.POPServer, mailAccount.POPPort, mailAccount.POPAuthUser, Encryption.Decrypt(mailAccount.POPAuthPassword));
                        }

                        // A failed POP login stops the test before any SMTP send and still returns
                        // the session log.
                        if (!authed)
                        {
                            testResults.Success = false;
                            testResults.ErrorMessage = "POP3 Login Failed";
                            testResults.Log = smtp.Log.GetMemoryLog();
                            return testResults;
                        }
                    }
                }

                // No recipient override is passed, so the message goes to the To list set above.
                smtp.Send(envelopeSender, null);

                testResults.Log = smtp.Log.GetMemoryLog();
                testResults.Success = true;
                testResults.ex = null;
                testResults.ErrorMessage = "";
                return testResults;
            }
            catch (Exception ex)
            {
                // Any failure in building, connecting or sending ends here, with the exception,
                // the log and a prefixed message recorded.
                testResults.Success = false;
                testResults.ex = ex;
                testResults.Log = smtp.Log.GetMemoryLog();
                testResults.ErrorMessage = "SMTP Send Failed: " + ex.Message;
            }

            return testResults;
        }

        /// <summary>
        /// Drives Outlook through late-bound COM, so no Outlook interop assembly is needed to build
        /// the project. Success leaves Log unset.
        /// </summary>
        private SMTPTestResults TestOutlookSend(MailAccount mailAccount, EmailProperties emailSendAddress, SMTPTestResults testResults)
        {
            Logging.LogEntry("Starting Outlook Test Send...");
            try
            {
                // A null type means the ProgID is not registered, which is treated as Outlook not
                // being installed.
                Type type = Type.GetTypeFromProgID("Outlook.Application");

                if (type == null)
                {
                    Logging.LogEntry("Outlook Test Send Failed: Microsoft Outlook is not installed.");
                    testResults.ErrorMessage = "Microsoft Outlook is not installed on this machine.";
                    testResults.Success = false;
                    return testResults;
                }

                Logging.LogEntry("Outlook Application Type found, creating instance...");
                dynamic outlook = Activator.CreateInstance(type);

                // olMailItem is 0
                dynamic mailItem = outlook.CreateItem(0);

                Logging.LogEntry("Outlook Item created, setting properties...");
                mailItem.Subject = Constants.TestMessageSubject + " for Account: " + mailAccount.AccountName;
                mailItem.Body = Constants.TestMessageContent + " " + mailAccount.AccountName;
                mailItem.Importance = OutlookImportance.olImportanceNormal;

                Logging.LogEntry("Adding recipient: " + emailSendAddress.Email);
                mailItem.Recipients.Add(emailSendAddress.Email);

                // Ensure recipients can be resolved
                if (!mailItem.Recipients.ResolveAll())
                {
                    // Recipients that Outlook cannot resolve end the test before anything is saved
                    // or sent.
                    Logging.LogEntry("Outlook Test Send Failed: Recipient resolution failed.");
                    testResults.ErrorMessage = "Failed to resolve recipient addresses in Outlook.";
                    testResults.Success = false;
                    return testResults;
                }

                Logging.LogEntry("Saving and Sending Outlook message...");
                // The item is saved before it is sent. Any COM error from either call falls to the
                // catch below.
                mailItem.Save();
                mailItem.Send();

                testResults.Success = true;
                Logging.LogEntry("Outlook Test Send completed successfully.");
            }
            catch (Exception ex)
            {
                Logging.ErrLogger(ex, "Outlook Test Send Exception caught");
                testResults.Success = false;
                testResults.ex = ex;
                testResults.ErrorMessage = ex.Message;
            }

            return testResults;
        }

        /// <summary>
        /// Writes the test message to a pickup folder instead of sending it. Success means the file
        /// was written, not that the mail was delivered.
        /// </summary>
        private SMTPTestResults TestPickup(MailAccount mailAccount, EmailProperties emailSendAddress, SMTPTestResults testResults, bool isIIS)
        {
            try
            {
                MailBee.SmtpMail.Smtp smtp = new MailBee.SmtpMail.Smtp();
                // The test recipient is also used as the sender, because pickup mode has no
                // account sender to read.
                smtp.From.Email = emailSendAddress.Email;
                smtp.To.Add(emailSendAddress.Email, emailSendAddress.Name);
                smtp.Subject = Constants.TestMessageSubject + " for Account: " + mailAccount.AccountName;
                smtp.BodyPlainText = Constants.TestMessageContent + " " + mailAccount.AccountName;
                // Leaves the Date header off the message here, so stamping the date is left to
                // whatever processes the pickup folder.
                smtp.Message.Builder.SetDateOnSend = false;

                string pickupDirectory = mailAccount.SMTPPickupDirectory;

                string filePath = smtp.SubmitToPickupFolder(pickupDirectory, isIIS);

                // On success the log holds the path of the file that was written, so the user can
                // find it.
                testResults.Log = "Message saved to: " + filePath;
                testResults.Success = true;
                testResults.ErrorMessage = "";
                testResults.ex = null;
            }
            catch (Exception ex)
            {
                // Errors such as a missing or unwritable directory are reported with the
                // exception's own message.
                testResults.Success = false;
                testResults.ex = ex;
                testResults.ErrorMessage = ex.Message;
            }

            return testResults;
        }
    }
}
