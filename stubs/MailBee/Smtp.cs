// Stand-in for the MailBee mail library (namespace MailBee.SmtpMail): sending through a relay server or
// straight to the recipients' mail exchangers, POP-before-SMTP, pickup-folder files, DSN requests and the
// session log. MailKit's SmtpClient and Pop3Client talk to the servers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using MailBee.Mime;
using MailBee.Security;
using MailKit;
using MailKit.Net.Pop3;
using MailKit.Net.Smtp;
using MailKit.Security;
using MimeKit;

namespace MailBee.SmtpMail
{
    public enum DsnNotifyCondition { Default, Failure }

    public enum DsnReturnPortion { Default, Headers }

    /// <summary>RFC 3461 options: NOTIFY, RET and ENVID (TrackingID), sent when the server offers DSN.</summary>
    public class DeliveryNotificationOptions
    {
        public DsnNotifyCondition NotifyCondition { get; set; }
        public DsnReturnPortion ReturnPortion { get; set; }
        public string TrackingID { get; set; }
    }

    public class SmtpServer
    {
        public string Name { get; set; }
        public int Port { get; set; } = 25;
        /// <summary>Milliseconds; 0 keeps MailKit's default.</summary>
        public int Timeout { get; set; }
        /// <summary>Log in to POP3 (port 110 of the same host, same account) before sending.</summary>
        public bool AuthPopBeforeSmtp { get; set; }
        public AuthenticationMethods AuthMethods { get; set; }
        public AuthenticationOptions AuthOptions { get; set; }
        public string AccountName { get; set; }
        public string Password { get; set; }
        public SecurityProtocol SslProtocol { get; set; }
        public SslStartupMode SslMode { get; set; }
    }

    /// <summary>The session transcript kept in memory; MailKit's protocol logger writes it.</summary>
    public class SmtpLog
    {
        private readonly MemoryStream memory = new MemoryStream();

        public bool Enabled { get; set; }
        public bool HidePasswords { get; set; }
        public bool LogDnsQueryBody { get; set; }
        public bool MemoryLog { get; set; }

        public string GetMemoryLog() => Encoding.UTF8.GetString(memory.ToArray());

        internal IProtocolLogger CreateLogger() =>
            Enabled && MemoryLog ? new ProtocolLogger(memory, true) { RedactSecrets = HidePasswords } : (IProtocolLogger)new NullProtocolLogger();

        internal void WriteLine(string line)
        {
            if (!Enabled || !MemoryLog)
                return;
            byte[] bytes = Encoding.UTF8.GetBytes(line + Environment.NewLine);
            memory.Write(bytes, 0, bytes.Length);
        }
    }

    public class Smtp
    {
        private bool popAuthenticated;

        public DnsServerCollection DnsServers { get; } = new DnsServerCollection();
        /// <summary>Relay servers; the first one is used. Empty: deliver to the recipients' MX hosts.</summary>
        public List<SmtpServer> SmtpServers { get; } = new List<SmtpServer>();
        public MailMessage Message { get; } = new MailMessage();
        public DeliveryNotificationOptions DeliveryNotification { get; } = new DeliveryNotificationOptions();
        public SmtpLog Log { get; } = new SmtpLog();

        public EmailAddress From => Message.From;
        public EmailAddressCollection To { get => Message.To; set => Message.To = value; }
        public string Subject { get => Message.Subject; set => Message.Subject = value; }
        public string BodyPlainText { get => Message.BodyPlainText; set => Message.BodyPlainText = value; }
        public string BodyHtmlText { get => Message.BodyHtmlText; set => Message.BodyHtmlText = value; }

        /// <summary>False when the POP3 server refuses the login.</summary>
        public bool AuthPopBeforeSmtp(string serverName, int port, string accountName, string password)
        {
            using (var pop3 = new Pop3Client(Log.CreateLogger()))
            {
                pop3.Connect(serverName, port, SecureSocketOptions.StartTlsWhenAvailable);
                try
                {
                    pop3.Authenticate(accountName ?? "", password ?? "");
                }
                catch (AuthenticationException)
                {
                    return false;
                }
                pop3.Disconnect(true);
            }
            return popAuthenticated = true;
        }

        /// <summary>
        /// Sends the message with senderEmail as MAIL FROM (the From address when null) to the given
        /// comma-separated recipients, or to To, Cc and Bcc when recipients is null. Failures throw.
        /// </summary>
        public bool Send(string senderEmail, string recipients)
        {
            MimeMessage message = Message.Build();
            MailboxAddress sender = MailboxAddress.Parse(string.IsNullOrEmpty(senderEmail) ? Message.From.Email : senderEmail);
            List<MailboxAddress> to = recipients != null
                ? InternetAddressList.Parse(recipients).Mailboxes.ToList()
                : Message.To.ToMailboxes().Concat(Message.Cc.ToMailboxes()).Concat(Message.Bcc.ToMailboxes()).ToList();

            if (SmtpServers.Count == 0)
            {
                SendDirect(message, sender, to);
                return true;
            }

            SmtpServer server = SmtpServers[0];
            if (server.AuthPopBeforeSmtp && !popAuthenticated && !AuthPopBeforeSmtp(server.Name, 110, server.AccountName, server.Password))
                throw new AuthenticationException("POP-before-SMTP login failed.");

            using (SmtpClient client = NewClient())
            {
                Connection.Open(client, server.Name, server.Port, server.SslMode, server.SslProtocol, server.Timeout);
                if (!string.IsNullOrEmpty(server.AccountName) && client.Capabilities.HasFlag(SmtpCapabilities.Authentication))
                    client.Authenticate(server.AccountName, server.Password ?? "");
                client.Send(message, sender, to);
                client.Disconnect(true);
            }
            return true;
        }

        /// <summary>Delivers to each recipient domain's mail exchangers on port 25, in preference order.</summary>
        private void SendDirect(MimeMessage message, MailboxAddress sender, List<MailboxAddress> to)
        {
            foreach (IGrouping<string, MailboxAddress> domain in to.GroupBy(m => m.Domain, StringComparer.OrdinalIgnoreCase))
            {
                List<string> hosts = DnsServers.GetMailHosts(domain.Key);
                if (Log.LogDnsQueryBody)
                    Log.WriteLine("DNS MX " + domain.Key + ": " + (hosts.Count > 0 ? string.Join(", ", hosts) : "none, using the domain"));
                if (hosts.Count == 0)
                    hosts.Add(domain.Key);

                Exception lastError = null;
                foreach (string host in hosts)
                {
                    try
                    {
                        using (SmtpClient client = NewClient())
                        {
                            // Opportunistic TLS, as between mail servers: any certificate is accepted.
                            client.ServerCertificateValidationCallback = (s, c, h, e) => true;
                            client.Connect(host, 25, SecureSocketOptions.StartTlsWhenAvailable);
                            client.Send(message, sender, domain);
                            client.Disconnect(true);
                        }
                        lastError = null;
                        break;
                    }
                    catch (Exception ex) when (!(ex is SmtpCommandException))
                    {
                        lastError = ex;
                    }
                }
                if (lastError != null)
                    throw lastError;
            }
        }

        private SmtpClient NewClient()
        {
            var client = new DsnSmtpClient(Log.CreateLogger(), DeliveryNotification);
            if (DeliveryNotification.ReturnPortion == DsnReturnPortion.Headers)
                client.DeliveryStatusNotificationType = DeliveryStatusNotificationType.HeadersOnly;
            return client;
        }

        public string SubmitToPickupFolder(string folderName, bool iisFormat) =>
            SubmitToPickupFolder(folderName, null, null, null, iisFormat);

        /// <summary>
        /// Writes the message as a file (a new unique name when fileName is null) for a pickup service
        /// and returns its path. The IIS format starts with x-sender and x-receiver lines, and its
        /// message has no Bcc header.
        /// </summary>
        public string SubmitToPickupFolder(string folderName, string fileName, string senderEmail, string recipients, bool iisFormat)
        {
            MimeMessage message = Message.Build();
            string path = Path.Combine(folderName, fileName ?? Guid.NewGuid().ToString("N") + ".eml");
            using (var file = File.Create(path))
            {
                FormatOptions options = FormatOptions.Default.Clone();
                if (iisFormat)
                {
                    var envelope = new StringBuilder("x-sender: " + (senderEmail ?? Message.From.Email) + "\r\n");
                    IEnumerable<string> to = recipients != null
                        ? InternetAddressList.Parse(recipients).Mailboxes.Select(m => m.Address)
                        : Message.To.Concat(Message.Cc).Concat(Message.Bcc).Select(a => a.Email);
                    foreach (string address in to)
                        envelope.Append("x-receiver: " + address + "\r\n");
                    byte[] bytes = Encoding.ASCII.GetBytes(envelope.ToString());
                    file.Write(bytes, 0, bytes.Length);
                    options.HiddenHeaders.Add(HeaderId.Bcc);
                }
                message.WriteTo(options, file);
            }
            return path;
        }

        private sealed class DsnSmtpClient : SmtpClient
        {
            private readonly DeliveryNotificationOptions options;

            internal DsnSmtpClient(IProtocolLogger logger, DeliveryNotificationOptions options) : base(logger)
            {
                this.options = options;
            }

            protected override DeliveryStatusNotification? GetDeliveryStatusNotifications(MimeMessage message, MailboxAddress mailbox) =>
                options.NotifyCondition == DsnNotifyCondition.Failure ? DeliveryStatusNotification.Failure : (DeliveryStatusNotification?)null;

            protected override string GetEnvelopeId(MimeMessage message) => options.TrackingID;
        }
    }
}
