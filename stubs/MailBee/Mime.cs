// Stand-in for the MailBee mail library (namespace MailBee.Mime): the message the program builds for sending
// and the messages it fetches, loads and saves. MimeKit builds, parses and writes the MIME.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MimeKit;
using MimeKit.Utils;

namespace MailBee.Mime
{
    public enum MailPriority { Normal, High, Low }

    public enum NewAttachmentOptions { None, Inline }

    public enum MailTransferEncoding { None, Base64 }

    public class EmailAddress
    {
        public string Email { get; set; }
        public string DisplayName { get; set; }

        internal MailboxAddress ToMailbox() => new MailboxAddress(DisplayName ?? "", Email);
    }

    public class EmailAddressCollection : IEnumerable<EmailAddress>
    {
        private readonly List<EmailAddress> items = new List<EmailAddress>();

        public EmailAddressCollection() { }

        /// <summary>A comma-separated address list, e.g. "Ann &lt;ann@example.com&gt;, bob@example.com".</summary>
        public EmailAddressCollection(string addresses)
        {
            if (InternetAddressList.TryParse(addresses ?? "", out InternetAddressList list))
                AddRange(list);
            else if (!string.IsNullOrWhiteSpace(addresses))
                items.Add(new EmailAddress { Email = addresses.Trim() });
        }

        public void Add(string email, string displayName) => items.Add(new EmailAddress { Email = email, DisplayName = displayName });

        internal void AddRange(InternetAddressList list)
        {
            foreach (MailboxAddress mailbox in list.Mailboxes)
                Add(mailbox.Address, mailbox.Name);
        }

        internal IEnumerable<MailboxAddress> ToMailboxes() =>
            items.Where(a => !string.IsNullOrWhiteSpace(a.Email)).Select(a => a.ToMailbox());

        public IEnumerator<EmailAddress> GetEnumerator() => items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>Extra header lines added to the message as it is built.</summary>
    public class HeaderCollection
    {
        internal readonly List<KeyValuePair<string, string>> Items = new List<KeyValuePair<string, string>>();

        public void Add(string name, string value, bool replace)
        {
            if (replace)
                Remove(name);
            Items.Add(new KeyValuePair<string, string>(name, value));
        }

        public void Remove(string name) => Items.RemoveAll(h => string.Equals(h.Key, name, StringComparison.OrdinalIgnoreCase));
    }

    public class AttachmentCollection
    {
        internal sealed class Item
        {
            internal string Path, FileName, ContentId, ContentType;
            internal byte[] Data;
            internal HeaderCollection Headers;
            internal bool Inline, Base64;
        }

        internal readonly List<Item> Items = new List<Item>();

        public void Add(string filePath) => Items.Add(new Item { Path = filePath });

        /// <summary>
        /// An inline part (cid:contentId) or a file attachment from bytes. A contentType that is not a
        /// "type/subtype" is replaced by the type the file name implies.
        /// </summary>
        public void Add(byte[] data, string fileName, string contentId, string contentType, HeaderCollection headers, NewAttachmentOptions options, MailTransferEncoding encoding) =>
            Items.Add(new Item
            {
                Data = data, FileName = fileName, ContentId = contentId, ContentType = contentType, Headers = headers,
                Inline = options == NewAttachmentOptions.Inline, Base64 = encoding == MailTransferEncoding.Base64
            });

        internal void AddTo(BodyBuilder body)
        {
            foreach (Item item in Items)
            {
                if (item.Data == null)
                {
                    body.Attachments.Add(item.Path);
                    continue;
                }
                ContentType type = item.ContentType != null && ContentType.TryParse(item.ContentType, out ContentType parsed)
                    ? parsed : ContentType.Parse(MimeTypes.GetMimeType(item.FileName ?? "attachment"));
                MimeEntity part = item.Inline ? body.LinkedResources.Add(item.FileName, item.Data, type) : body.Attachments.Add(item.FileName, item.Data, type);
                if (!string.IsNullOrEmpty(item.ContentId))
                    part.ContentId = item.ContentId.Trim('<', '>');
                if (item.Base64 && part is MimePart mimePart)
                    mimePart.ContentTransferEncoding = ContentEncoding.Base64;
                foreach (var header in item.Headers?.Items ?? Enumerable.Empty<KeyValuePair<string, string>>())
                    part.Headers.Add(header.Key, header.Value);
            }
        }
    }

    public class MessageBuilderConfig
    {
        /// <summary>False: the Date header is not stamped when the message is sent or saved.</summary>
        public bool SetDateOnSend { get; set; } = true;
    }

    public class MailMessage
    {
        /// <summary>The message as loaded or downloaded; SaveMessage writes it back unchanged.</summary>
        internal MimeMessage Source { get; private set; }

        public EmailAddress From { get; } = new EmailAddress();
        public EmailAddressCollection To { get; set; } = new EmailAddressCollection();
        public EmailAddressCollection Cc { get; private set; } = new EmailAddressCollection();
        public EmailAddressCollection Bcc { get; } = new EmailAddressCollection();
        public EmailAddressCollection ReplyTo { get; } = new EmailAddressCollection();
        public string Subject { get; set; }
        public string BodyPlainText { get; set; }
        public string BodyHtmlText { get; set; }
        public string MessageID { get; set; }
        public MailPriority Priority { get; set; }
        /// <summary>Address for a read receipt (Disposition-Notification-To).</summary>
        public string ConfirmRead { get; set; }
        /// <summary>Address for a delivery receipt (Return-Receipt-To).</summary>
        public string ConfirmReceipt { get; set; }
        public AttachmentCollection Attachments { get; } = new AttachmentCollection();
        public HeaderCollection Headers { get; } = new HeaderCollection();
        public MessageBuilderConfig Builder { get; } = new MessageBuilderConfig();

        /// <summary>The Date header; MinValue when it is absent.</summary>
        public DateTime DateSent { get; private set; } = DateTime.MinValue;
        public DateTime Date => DateSent;
        /// <summary>The date of the newest Received header; MinValue when there is none.</summary>
        public DateTime DateReceived { get; private set; } = DateTime.MinValue;

        public bool LoadMessage(byte[] data)
        {
            try
            {
                Load(MimeMessage.Load(new MemoryStream(data)));
                return true;
            }
            catch (FormatException)
            {
                return false;
            }
        }

        public bool SaveMessage(Stream stream)
        {
            (Source ?? Build()).WriteTo(stream);
            return true;
        }

        internal static MailMessage FromMime(MimeMessage source)
        {
            var message = new MailMessage();
            message.Load(source);
            return message;
        }

        /// <summary>
        /// Load copies only From, To, Cc, Subject, Message-ID, the two bodies and the two dates.
        /// Attachments, Headers, Bcc, ReplyTo, Priority and the receipt addresses keep whatever
        /// they held before. MailBee, by contrast, fills its Attachments and Headers collections
        /// from the parsed message.
        /// </summary>
        private void Load(MimeMessage source)
        {
            Source = source;
            MailboxAddress from = source.From.Mailboxes.FirstOrDefault();
            From.Email = from?.Address;
            From.DisplayName = from?.Name;
            To = new EmailAddressCollection();
            To.AddRange(source.To);
            Cc = new EmailAddressCollection();
            Cc.AddRange(source.Cc);
            Subject = source.Subject;
            MessageID = source.MessageId;
            BodyPlainText = source.TextBody;
            BodyHtmlText = source.HtmlBody;
            DateSent = source.Headers.Contains(HeaderId.Date) ? source.Date.LocalDateTime : DateTime.MinValue;
            string received = source.Headers[HeaderId.Received];
            int semicolon = received?.LastIndexOf(';') ?? -1;
            DateReceived = semicolon >= 0 && DateUtils.TryParse(received.Substring(semicolon + 1), out DateTimeOffset date)
                ? date.LocalDateTime : DateTime.MinValue;
        }

        internal MimeMessage Build()
        {
            var message = new MimeMessage();
            if (!string.IsNullOrEmpty(From.Email))
                message.From.Add(From.ToMailbox());
            message.To.AddRange(To.ToMailboxes());
            message.Cc.AddRange(Cc.ToMailboxes());
            message.Bcc.AddRange(Bcc.ToMailboxes());
            message.ReplyTo.AddRange(ReplyTo.ToMailboxes());
            message.Subject = Subject ?? "";
            if (!string.IsNullOrEmpty(MessageID))
                message.MessageId = MessageID.Trim('<', '>');
            if (Builder.SetDateOnSend)
                message.Date = DateTimeOffset.Now;
            else
                message.Headers.Remove(HeaderId.Date);
            if (Priority != MailPriority.Normal)
            {
                message.Importance = Priority == MailPriority.High ? MessageImportance.High : MessageImportance.Low;
                message.XPriority = Priority == MailPriority.High ? XMessagePriority.High : XMessagePriority.Low;
            }
            if (!string.IsNullOrEmpty(ConfirmRead))
                message.Headers.Add(HeaderId.DispositionNotificationTo, ConfirmRead);
            if (!string.IsNullOrEmpty(ConfirmReceipt))
                message.Headers.Add(HeaderId.ReturnReceiptTo, ConfirmReceipt);

            var body = new BodyBuilder { TextBody = BodyPlainText, HtmlBody = BodyHtmlText };
            Attachments.AddTo(body);
            message.Body = body.ToMessageBody();
            foreach (var header in Headers.Items)
                message.Headers.Add(header.Key, header.Value);
            return message;
        }
    }
}
