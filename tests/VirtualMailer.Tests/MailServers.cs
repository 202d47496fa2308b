using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace VirtualMailer.Tests
{
    // Starts the test-only mail servers of MailServers/ on loopback, in a temporary folder, and stops them when
    // disposed: an SMTP server (python3-aiosmtpd, smtpd.py) that stores what it receives in the Maildir Smtp,
    // and an IMAP/POP3 server (dovecot, dovecot.conf) with one Maildir a user under mail/. .ci/run installs both.
    public sealed class MailServers : IDisposable
    {
        public const string SmtpUser = "sender@test.example", SmtpPassword = "smtp-secret", MailboxPassword = "secret";

        private readonly string folder = Path.Combine(Path.GetTempPath(), "vm-mail-" + Guid.NewGuid().ToString("N"));
        private readonly string source = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MailServers");
        private readonly Process dovecot, smtpd;

        public int SmtpPort { get; } = FreePort();
        public int ImapPort { get; } = FreePort();
        public int Pop3Port { get; } = FreePort();
        public string Smtp => Path.Combine(folder, "smtp");

        public MailServers()
        {
            Directory.CreateDirectory(Path.Combine(folder, "home"));
            File.WriteAllText(Path.Combine(folder, "dovecot.conf"), File.ReadAllText(Path.Combine(source, "dovecot.conf"))
                .Replace("{DIR}", folder).Replace("{IMAP}", ImapPort.ToString()).Replace("{POP3}", Pop3Port.ToString()));
            Run("chown", $"-R nobody:nogroup \"{folder}/home\"").WaitForExit();
            dovecot = Run("dovecot", $"-F -c \"{folder}/dovecot.conf\"");
            smtpd = Run("/usr/bin/python3", $"\"{source}/smtpd.py\" {SmtpPort} \"{Smtp}\" {SmtpUser} {SmtpPassword}");
            foreach (int port in new[] { SmtpPort, ImapPort, Pop3Port })
                WaitForPort(port);
        }

        /// <summary>Puts a message from MailServers/ into the user's inbox, as a delivery agent does.</summary>
        public void Deliver(string user, string messageFile)
        {
            string maildir = Path.Combine(folder, "mail", user);
            foreach (string sub in new[] { "new", "cur", "tmp" })
                Directory.CreateDirectory(Path.Combine(maildir, sub));
            File.Copy(Path.Combine(source, messageFile), Path.Combine(maildir, "new", Guid.NewGuid().ToString("N") + ".test"));
            Run("chown", $"-R nobody:nogroup \"{folder}/mail\"").WaitForExit();
        }

        /// <summary>The text of every message file left in the user's Maildir.</summary>
        public string[] Mailbox(string user) =>
            Array.ConvertAll(Directory.GetFiles(Path.Combine(folder, "mail", user), "*.test*", SearchOption.AllDirectories), File.ReadAllText);

        public void Dispose()
        {
            Run("kill", dovecot.Id.ToString()).WaitForExit();
            smtpd.Kill();
            dovecot.WaitForExit(10000);
            smtpd.WaitForExit(10000);
            Directory.Delete(folder, true);
        }

        private static Process Run(string file, string arguments) =>
            Process.Start(new ProcessStartInfo(file, arguments) { UseShellExecute = false });

        internal static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        internal static void WaitForPort(int port)
        {
            for (int i = 0; ; i++)
            {
                try
                {
                    using (new TcpClient("127.0.0.1", port))
                        return;
                }
                catch (SocketException) when (i < 150)
                {
                    Thread.Sleep(100);
                }
            }
        }
    }
}
