// Stand-in for the MailBee mail library (namespace MailBee.BounceMail): tells bounces from other mail and
// classifies each bounced recipient. MimeKit parses the RFC 3464 report (multipart/report with
// message/delivery-status); the rules that map status codes and texts to categories come from the rules
// file the program embeds (VirtualMailer/Resources/BounceDatabase/bouncedatabase.xdb, format described there).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using MailBee.Mime;
using MimeKit;

namespace MailBee.BounceMail
{
    public enum CommonBounceType { Unknown, Hard, Soft }

    /// <summary>The program suppresses Hard and AddressChanged, and Soft or Temporary when set to.</summary>
    public enum DetailedBounceType { Unknown, Hard, AddressChanged, Soft, Temporary }

    /// <summary>RFC 3464 Action values.</summary>
    public enum DsnAction { None, Failed, Delayed, Delivered, Relayed, Expanded }

    /// <summary>One per-recipient group of a delivery-status report.</summary>
    public class DsnRecipient
    {
        public string FinalRecipientAddress { get; internal set; }
        public string OriginalRecipientAddress { get; internal set; }
        public DsnAction Action { get; internal set; }
        public string Status { get; internal set; }
        /// <summary>The Diagnostic-Code text after its type, e.g. "550 5.1.1 User unknown".</summary>
        public string DiagnosticCode { get; internal set; }
        /// <summary>The Diagnostic-Code type, e.g. "smtp".</summary>
        public string DiagnosticCodeType { get; internal set; }
    }

    public class DsnStructure
    {
        public string OriginalEnvelopeID { get; internal set; }
        public List<DsnRecipient> Recipients { get; } = new List<DsnRecipient>();
    }

    public class RecipientStatus
    {
        /// <summary>True for failed and delayed recipients, and for a bounce without a report.</summary>
        public bool IsBounced { get; internal set; }
        public string EmailAddress { get; internal set; }
        public string Description { get; internal set; }
        public CommonBounceType Common { get; internal set; }
        public DetailedBounceType Detailed { get; internal set; }
        /// <summary>The report's group for this recipient; null for a bounce without a report.</summary>
        public DsnRecipient DsnInfo { get; internal set; }
    }

    public class Result
    {
        public List<RecipientStatus> Recipients { get; } = new List<RecipientStatus>();
        /// <summary>Null when the bounce has no delivery-status report.</summary>
        public DsnStructure DsnStructure { get; internal set; }
        /// <summary>The returned message (message/rfc822) or its headers (text/rfc822-headers).</summary>
        public MailMessage OriginalMessage { get; internal set; }
    }

    public class DeliveryStatusParser
    {
        private sealed class Rule
        {
            internal string Kind, Pattern;
            internal CommonBounceType Common;
            internal DetailedBounceType Detailed;
        }

        private static readonly Regex StatusCodeRegex = new Regex(@"\b[245]\.\d{1,3}\.\d{1,3}\b");
        private readonly List<Rule> rules = new List<Rule>();

        /// <param name="bounceDatabase">The rules file: UTF-8 lines "kind common detailed pattern".</param>
        public DeliveryStatusParser(byte[] bounceDatabase)
        {
            using (var reader = new StringReader(Encoding.UTF8.GetString(bounceDatabase)))
            {
                for (string line = reader.ReadLine(); line != null; line = reader.ReadLine())
                {
                    string[] fields = line.Trim().Split(new[] { ' ', '\t' }, 4, StringSplitOptions.RemoveEmptyEntries);
                    if (fields.Length == 0 || fields[0].StartsWith("#"))
                        continue;
                    if (fields.Length < 4 || !new[] { "status", "text", "sender", "subject" }.Contains(fields[0]))
                        throw new FormatException("Bad bounce rule: " + line);
                    rules.Add(new Rule
                    {
                        Kind = fields[0],
                        Common = (CommonBounceType)Enum.Parse(typeof(CommonBounceType), fields[1]),
                        Detailed = (DetailedBounceType)Enum.Parse(typeof(DetailedBounceType), fields[2]),
                        Pattern = fields[3].Trim()
                    });
                }
            }
        }

        /// <summary>
        /// Null when the message is not a bounce, or when a rule's regex runs longer than timeout
        /// milliseconds.
        /// </summary>
        public Result ProcessWithTimeout(MailMessage message, int timeout)
        {
            try
            {
                return Process(message.Source ?? message.Build(), TimeSpan.FromMilliseconds(timeout));
            }
            catch (RegexMatchTimeoutException)
            {
                return null;
            }
        }

        private Result Process(MimeMessage message, TimeSpan timeout)
        {
            MultipartReport report = message.Body as MultipartReport
                ?? (message.Body as Multipart)?.OfType<MultipartReport>().FirstOrDefault();
            MessageDeliveryStatus status = report?.OfType<MessageDeliveryStatus>().FirstOrDefault();
            string reportText = (report?.OfType<TextPart>().FirstOrDefault()?.Text ?? message.TextBody ?? "").Trim();
            var result = new Result { OriginalMessage = ReturnedMessage(report ?? (IEnumerable<MimeEntity>)message.BodyParts) };

            if (status == null)
            {
                // No report: a bounce only if a sender or subject rule says so.
                string from = message.From.Mailboxes.FirstOrDefault()?.Address ?? "";
                Rule bounceRule = rules.FirstOrDefault(r =>
                    (r.Kind == "sender" && IsMatch(from, r.Pattern, timeout)) ||
                    (r.Kind == "subject" && IsMatch(message.Subject ?? "", r.Pattern, timeout)));
                if (bounceRule == null)
                    return null;
                Rule rule = Classify(StatusCodeRegex.Match(reportText).Value, reportText, timeout) ?? bounceRule;
                result.Recipients.Add(new RecipientStatus
                {
                    IsBounced = true, Description = reportText, Common = rule.Common, Detailed = rule.Detailed
                });
                return result;
            }

            result.DsnStructure = new DsnStructure();
            HeaderList[] groups = status.StatusGroups.ToArray();
            result.DsnStructure.OriginalEnvelopeID = groups.Length > 0 ? groups[0]["Original-Envelope-Id"]?.Trim() : null;
            foreach (HeaderList group in groups.Skip(1))
            {
                string diagnostic = group["Diagnostic-Code"];
                int semicolon = diagnostic?.IndexOf(';') ?? -1;
                string action = group["Action"]?.Trim().Split(' ')[0];
                var dsn = new DsnRecipient
                {
                    FinalRecipientAddress = Address(group["Final-Recipient"]),
                    OriginalRecipientAddress = Address(group["Original-Recipient"]),
                    Action = Enum.TryParse(action, true, out DsnAction parsed) ? parsed : DsnAction.None,
                    Status = group["Status"]?.Trim().Split(' ')[0],
                    DiagnosticCodeType = semicolon >= 0 ? diagnostic.Substring(0, semicolon).Trim() : null,
                    DiagnosticCode = Unfold(semicolon >= 0 ? diagnostic.Substring(semicolon + 1) : diagnostic)
                };
                result.DsnStructure.Recipients.Add(dsn);

                string description = string.IsNullOrEmpty(dsn.DiagnosticCode) ? reportText : dsn.DiagnosticCode;
                Rule rule = Classify(dsn.Status, description + "\n" + reportText, timeout);
                result.Recipients.Add(new RecipientStatus
                {
                    IsBounced = dsn.Action == DsnAction.Failed || dsn.Action == DsnAction.Delayed,
                    EmailAddress = dsn.FinalRecipientAddress ?? dsn.OriginalRecipientAddress,
                    Description = description,
                    Common = rule?.Common ?? CommonBounceType.Unknown,
                    Detailed = rule?.Detailed ?? DetailedBounceType.Unknown,
                    DsnInfo = dsn
                });
            }
            return result;
        }

        /// <summary>The first status rule whose code is the status or a leading part of it ("5" covers
        /// 5.x.x, "5.1.1" only 5.1.1), or text rule whose regex matches; rules are tried in file order.</summary>
        private Rule Classify(string statusCode, string text, TimeSpan timeout) =>
            rules.FirstOrDefault(r =>
                (r.Kind == "status" && !string.IsNullOrEmpty(statusCode) && (statusCode == r.Pattern || statusCode.StartsWith(r.Pattern + "."))) ||
                (r.Kind == "text" && IsMatch(text, r.Pattern, timeout)));

        private static bool IsMatch(string input, string pattern, TimeSpan timeout) =>
            Regex.IsMatch(input, pattern, RegexOptions.IgnoreCase, timeout);

        private static MailMessage ReturnedMessage(IEnumerable<MimeEntity> parts)
        {
            foreach (MimeEntity part in parts)
            {
                if (part is MessagePart messagePart && messagePart.Message != null)
                    return MailMessage.FromMime(messagePart.Message);
            }
            return null;
        }

        /// <summary>"rfc822; user@example.com" gives user@example.com.</summary>
        private static string Address(string field)
        {
            if (string.IsNullOrWhiteSpace(field))
                return null;
            string address = field.Substring(field.IndexOf(';') + 1).Trim().Trim('<', '>');
            return address.Length > 0 ? address : null;
        }

        private static string Unfold(string value) =>
            value == null ? null : Regex.Replace(value, @"\s+", " ").Trim();
    }
}
