// Stand-in for the MailBee mail library (namespaces MailBee.ImapMail and MailBee.Pop3Mail): reading a mailbox
// over IMAP or POP3 with MailKit's ImapClient and Pop3Client.
using System;
using System.Collections.Generic;
using System.Linq;
using MailBee.Mime;
using MailBee.Security;
using MailKit;
using MailKit.Net.Imap;
using MailKit.Net.Pop3;

namespace MailBee.ImapMail
{
    public class Envelope
    {
        public long Uid { get; internal set; }
        /// <summary>1-based sequence number.</summary>
        public int MessageNumber { get; internal set; }
        public string MessageID { get; internal set; }
    }

    public class EnvelopeCollection : List<Envelope> { }

    public class Imap
    {
        private readonly ImapClient client = new ImapClient();
        private IMailFolder folder;

        public SecurityProtocol SslProtocol { get; set; }
        public SslStartupMode SslMode { get; set; }

        public bool Connect(string serverName, int port)
        {
            Connection.Open(client, serverName, port, SslMode, SslProtocol);
            return true;
        }

        public bool Login(string accountName, string password) => Connection.Login(client, accountName, password);

        /// <summary>Opens the folder read-write; false when it does not exist.</summary>
        public bool SelectFolder(string folderName)
        {
            // A folder that does not exist gives false in this stub. MailBee instead throws for
            // it, unless its ThrowExceptions is turned off.
            try
            {
                folder = client.GetFolder(folderName);
                folder.Open(FolderAccess.ReadWrite);
                return true;
            }
            catch (FolderNotFoundException)
            {
                return false;
            }
        }

        /// <summary>Envelopes of a message set such as "1:*" or "3,5:7" (UIDs when indexIsUid).</summary>
        public EnvelopeCollection DownloadEnvelopes(string messageIndexSet, bool indexIsUid)
        {
            const MessageSummaryItems items = MessageSummaryItems.UniqueId | MessageSummaryItems.Envelope;
            IList<IMessageSummary> summaries = indexIsUid
                ? folder.Fetch(ParseUids(messageIndexSet), items)
                : folder.Fetch(ParseSequence(messageIndexSet, folder.Count).Select(n => n - 1).ToList(), items);
            var envelopes = new EnvelopeCollection();
            envelopes.AddRange(summaries.Select(s => new Envelope
            {
                Uid = s.UniqueId.Id,
                MessageNumber = s.Index + 1,
                MessageID = s.Envelope?.MessageId?.Trim('<', '>')
            }));
            return envelopes;
        }

        public MailMessage DownloadEntireMessage(long index, bool indexIsUid) =>
            MailMessage.FromMime(indexIsUid ? folder.GetMessage(new UniqueId((uint)index)) : folder.GetMessage((int)index - 1));

        /// <summary>Flags the messages \Deleted; Close(true) expunges them.</summary>
        public bool DeleteMessages(string messageIndexSet, bool indexIsUid)
        {
            if (indexIsUid)
                folder.AddFlags(ParseUids(messageIndexSet), MessageFlags.Deleted, true);
            else
                folder.AddFlags(ParseSequence(messageIndexSet, folder.Count).Select(n => n - 1).ToList(), MessageFlags.Deleted, true);
            return true;
        }

        public bool Close(bool expunge)
        {
            if (folder != null && folder.IsOpen)
                folder.Close(expunge);
            return true;
        }

        public bool Disconnect()
        {
            client.Disconnect(true);
            client.Dispose();
            return true;
        }

        private static UniqueIdSet ParseUids(string set) =>
            UniqueIdSet.TryParse(set, out UniqueIdSet uids) ? uids : throw new FormatException("Bad UID set: " + set);

        /// <summary>Expands a sequence set; "*" stands for the last message.</summary>
        private static List<int> ParseSequence(string set, int count)
        {
            var numbers = new List<int>();
            foreach (string range in set.Split(','))
            {
                string[] ends = range.Split(':');
                int first = ends[0] == "*" ? count : int.Parse(ends[0]);
                int last = ends.Length < 2 ? first : ends[1] == "*" ? count : int.Parse(ends[1]);
                for (int n = Math.Min(first, last); n <= Math.Max(first, last) && n <= count; n++)
                    numbers.Add(n);
            }
            return numbers;
        }
    }
}

namespace MailBee.Pop3Mail
{
    /// <summary>POP3 with 1-based message indexes; deletions take effect when the session ends.</summary>
    public class Pop3
    {
        private readonly Pop3Client client = new Pop3Client();

        public SecurityProtocol SslProtocol { get; set; }
        public SslStartupMode SslMode { get; set; }

        public int InboxMessageCount => client.Count;

        public bool Connect(string serverName, int port)
        {
            Connection.Open(client, serverName, port, SslMode, SslProtocol);
            return true;
        }

        public bool Login(string accountName, string password) => Connection.Login(client, accountName, password);

        /// <summary>The UIDL of a message, or null when the server has no UIDL.</summary>
        public string GetMessageUidFromIndex(int index) =>
            client.Capabilities.HasFlag(Pop3Capabilities.UIDL) ? client.GetMessageUid(index - 1) : null;

        public MailMessage DownloadEntireMessage(int index) => MailMessage.FromMime(client.GetMessage(index - 1));

        public bool DeleteMessage(int index)
        {
            client.DeleteMessage(index - 1);
            return true;
        }

        public bool Disconnect()
        {
            client.Disconnect(true);
            client.Dispose();
            return true;
        }
    }
}
