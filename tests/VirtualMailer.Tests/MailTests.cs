/*
 * Runs the account connection test and the bounce sync end to end against the loopback servers of
 * the MailServers class fixture, which xUnit makes once and shares across these tests. The
 * constructor makes sure a master key exists, so that Encryption.Encrypt can store account
 * passwords the way the program stores them. The SMTP and pickup tests call TestAccountConnection
 * and then load the message it left as a file to check its headers and body. The bounce tests save
 * an account with SaveBounceAccount, deliver sample messages into a mailbox, run
 * BounceSyncService, and then read the recorded BounceEvents back from the database by the
 * account's ID.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Threading.Tasks;
using MimeKit;
using VirtualMailer.Helpers;
using VirtualMailer.Services;
using Xunit;

namespace VirtualMailer.Tests
{
    // The account test, the pickup test and the bounce sync, run as the program runs them, against the
    // loopback servers of MailServers.
    public class MailTests : IClassFixture<MailServers>
    {
        /// <summary>
        /// The shared fixture: it supplies the ports, the SMTP server's message folder, Deliver for
        /// filling a mailbox and Mailbox for reading one back.
        /// </summary>
        private readonly MailServers servers;

        public MailTests(MailServers servers)
        {
            this.servers = servers;
            // Passwords are stored encrypted with the master key that the first start provisions.
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ZenvaNoSoftware", "VirtualMailer");
            // The key and IV come from a fresh Aes instance, and they are only made when no key
            // exists, so a key already on disk is kept.
            if (!KeyStore.KeyExists())
            {
                // The folder is created first because KeyStore.SaveKeys is given only the key and
                // IV, not a path.
                Directory.CreateDirectory(folder);
                using (Aes aes = Aes.Create())
                    KeyStore.SaveKeys(aes.Key, aes.IV);
            }
        }

        [Fact]
        public void AccountTestSendsTheTestMessageThroughTheSmtpServer()
        {
            // The account has plain SMTP with no encryption, pointed at the loopback server. The
            // password is encrypted as a saved account's would be, and ReturnPathAddress is
            // checked later in the X-MailFrom header.
            var account = new MailAccount
            {
                AccountName = "Loopback", SendMethod = (int)SMTPType.SMTP, SMTPServer = "127.0.0.1", SMTPPort = servers.SmtpPort,
                SMTPAuthUser = MailServers.SmtpUser, SMTPAuthPassword = Encryption.Encrypt(MailServers.SmtpPassword),
                SMTPEncryptionType = (int)SMTPEncryptionType.None, ConnectionTimeout = 30, ReturnPathAddress = "returns@test.example"
            };

            SMTPTestResults result = account.TestAccountConnection(account, new EmailProperties("reader@test.example", "Reader"), null);

            Assert.True(result.Success, result.ErrorMessage);
            // The session log keeps the AUTH PLAIN command but masks its credentials with
            // asterisks.
            Assert.Contains("AUTH PLAIN ********", result.Log);
            // The server leaves each message as a file in a "new" subfolder, and Single also
            // asserts that exactly one message arrived.
            MimeMessage message = MimeMessage.Load(Directory.GetFiles(Path.Combine(servers.Smtp, "new")).Single());
            // The subject is the constant followed by " for Account: " and the account name, for
            // example "... for Account: Loopback".
            Assert.Equal(Constants.TestMessageSubject + " for Account: Loopback", message.Subject);
            // Over SMTP the sender is the authenticated user, not the reader; the pickup test
            // below expects the reader's address instead.
            Assert.Equal(MailServers.SmtpUser, message.From.Mailboxes.Single().Address);
            Assert.Equal("\"Reader\" <reader@test.example>", message.To.ToString());
            Assert.Equal(Constants.TestMessageContent + " Loopback", message.HtmlBody.TrimEnd());
            Assert.Equal("returns@test.example", message.Headers["X-MailFrom"]);

            // A refused login fails the test and keeps the session log.
            account.SMTPAuthPassword = Encryption.Encrypt("wrong");
            // The same account object is tested again, with only its password changed.
            result = account.TestAccountConnection(account, new EmailProperties("reader@test.example", "Reader"), null);
            Assert.False(result.Success);
            Assert.StartsWith("SMTP Send Failed: ", result.ErrorMessage);
            // 535 is the SMTP reply code for a refused authentication, so the server's answer is
            // recorded in the log.
            Assert.Contains("535", result.Log);
        }

        [Fact]
        public void PickupTestWritesTheMessageIntoThePickupFolder()
        {
            // The folder is unique to this run, so Single below can only find the file this test
            // wrote.
            string pickup = Path.Combine(Path.GetTempPath(), "vm-pickup-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(pickup);
            var account = new MailAccount { AccountName = "Pickup", SendMethod = (int)SMTPType.Pickup_Directory, SMTPPickupDirectory = pickup };

            SMTPTestResults result = account.TestAccountConnection(account, new EmailProperties("reader@test.example", "Reader"), null);

            Assert.True(result.Success, result.ErrorMessage);
            string file = Directory.GetFiles(pickup).Single();
            // For pickup the log is the single line naming the saved file.
            Assert.Equal("Message saved to: " + file, result.Log);
            MimeMessage message = MimeMessage.Load(file);
            Assert.Equal("reader@test.example", message.From.Mailboxes.Single().Address);
            Assert.Equal(Constants.TestMessageSubject + " for Account: Pickup", message.Subject);
            // The pickup message carries its content as TextBody, whereas the SMTP test reads
            // HtmlBody.
            Assert.Equal(Constants.TestMessageContent + " Pickup", message.TextBody.TrimEnd());
            Directory.Delete(pickup, true);
        }

        [Fact]
        public async Task BounceSyncFetchesTheDsnOverImapAndRecordsAHardBounce()
        {
            // With leaveMessagesOnServer false, a message that yields a recorded bounce is deleted
            // from the mailbox.
            MailAccount account = SaveBounceAccount("imap@test.example", BounceMailboxProtocol.Imap, servers.ImapPort, leaveMessagesOnServer: false);
            // One DSN for a hard failure and one ordinary letter, so exactly one of the two
            // scanned messages should become a bounce.
            servers.Deliver("imap@test.example", "dsn-hard.eml");
            servers.Deliver("imap@test.example", "letter.eml");

            BounceSyncResult result = await new BounceSyncService().SyncBouncesAsync(account);

            Assert.True(result.Success, result.Message);
            // Two scanned, one bounce recorded, and that one is hard and deleted; the letter is
            // scanned but neither recorded nor deleted.
            Assert.Equal(2, result.MessagesScanned);
            Assert.Equal(1, result.BounceEventsRecorded);
            Assert.Equal(1, result.HardBouncesRecorded);
            Assert.Equal(1, result.MessagesDeleted);
            using (var db = new ZenvaNoMailerEntities())
            {
                // The filter on this account's ID keeps out events left by other tests; Single
                // requires exactly one.
                BounceEvent bounce = db.BounceEvents.Single(e => e.MailAccountID == account.ID);
                Assert.Equal("gone@test.example", bounce.RecipientEmail);
                Assert.Equal("6f1c2a9e-0000-4000-8000-000000000001", bounce.TrackingID);
                // Four fields compared at once as a tuple: the common type, the detailed type, the
                // action, and the type of the diagnostic code.
                Assert.Equal(("Hard", "Hard", "Failed", "smtp"), (bounce.CommonType, bounce.DetailedType, bounce.Action, bounce.DiagnosticCodeType));
                Assert.StartsWith("550 5.1.1 <gone@test.example>: Recipient address rejected", bounce.DiagnosticCode);
                Assert.Equal("dsn-0001@mail.test.example", bounce.RemoteMessageId);
                // A hard bounce is marked as a suppression event.
                Assert.True(bounce.IsSuppressionEvent);
            }
            // The recorded bounce was deleted and expunged; the letter stays.
            Assert.Contains("letter-0004", Assert.Single(servers.Mailbox("imap@test.example")));
        }

        [Fact]
        public async Task BounceSyncOverPop3ClassifiesASoftBounceAndATextBounceAndLeavesThemOnTheServer()
        {
            // Over POP3 with leaveMessagesOnServer true, nothing is deleted even when it is
            // recorded.
            MailAccount account = SaveBounceAccount("pop3@test.example", BounceMailboxProtocol.Pop3, servers.Pop3Port, leaveMessagesOnServer: true);
            servers.Deliver("pop3@test.example", "dsn-soft.eml");
            servers.Deliver("pop3@test.example", "bounce-text.eml");
            servers.Deliver("pop3@test.example", "letter.eml");

            BounceSyncResult result = await new BounceSyncService().SyncBouncesAsync(account);

            Assert.True(result.Success, result.Message);
            // The tuple holds the messages scanned, the bounces recorded, the hard bounces and the
            // messages deleted. Three messages are scanned, the two bounces are recorded, only the
            // text bounce is hard, and none are deleted.
            Assert.Equal((3, 2, 1, 0), (result.MessagesScanned, result.BounceEventsRecorded, result.HardBouncesRecorded, result.MessagesDeleted));
            using (var db = new ZenvaNoMailerEntities())
            {
                // Ordering by recipient puts full@ first and left@ second, which fixes the indexes
                // used below.
                var bounces = db.BounceEvents.Where(e => e.MailAccountID == account.ID).OrderBy(e => e.RecipientEmail).ToList();
                Assert.Equal(new[] { "full@test.example", "left@test.example" }, bounces.Select(e => e.RecipientEmail));
                Assert.Equal(("Soft", "Delayed", false), (bounces[0].DetailedType, bounces[0].Action, bounces[0].IsSuppressionEvent));
                // The plain-text bounce has no Action, yet it is classed as hard and suppressing.
                Assert.Equal(("Hard", null, true), (bounces[1].DetailedType, bounces[1].Action, bounces[1].IsSuppressionEvent));
                // Each event stores the POP3 UID of its message, which is how the second sync
                // recognises it.
                Assert.All(bounces, e => Assert.NotNull(e.RemoteMailboxUid));
            }
            // All three delivered messages are still in the mailbox.
            Assert.Equal(3, servers.Mailbox("pop3@test.example").Length);

            // A second sync knows both bounces by their UIDL and records nothing new.
            result = await new BounceSyncService().SyncBouncesAsync(account);
            // Only the two recorded bounces count as duplicates; the letter was never recorded, so
            // it is not among them.
            Assert.Equal((2, 0), (result.DuplicateMessagesSkipped, result.BounceEventsRecorded));
        }

        /// <summary>
        /// Migrates the database, then saves an account with bounce processing on and a unique
        /// name. After SaveChanges the account carries its database ID, and the tests filter
        /// BounceEvents by that ID.
        /// </summary>
        private static MailAccount SaveBounceAccount(string user, BounceMailboxProtocol protocol, int port, bool leaveMessagesOnServer)
        {
            // CheckAndMigrate reports success with true; the tables must exist before the account
            // is saved.
            Assert.True(MigrationLogic.CheckAndMigrate());
            var account = new MailAccount
            {
                AccountName = "Bounces " + Guid.NewGuid().ToString("N"), BounceProcessingEnabled = true, ReturnPathAddress = user,
                BounceServer = "127.0.0.1", BouncePort = port, BounceProtocol = (int)protocol, BounceUser = user,
                BouncePassword = Encryption.Encrypt(MailServers.MailboxPassword), LeaveMessagesOnServer = leaveMessagesOnServer
            };
            using (var db = new ZenvaNoMailerEntities())
            {
                db.MailAccounts.Add(account);
                db.SaveChanges();
            }
            return account;
        }
    }
}
