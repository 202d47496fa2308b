/*
 * Decides whether a bounced recipient should be suppressed, returning a decision with a reason
 * code, summary, short evidence snippet and a flag for whether text heuristics were used. Evaluate
 * checks the detailed type first: Hard and AddressChanged always suppress, while Soft and
 * Temporary suppress only when the matching option is on. Anything else falls through to regex
 * heuristics over the description, diagnostic code and raw text joined together. There, any
 * temporary-failure phrase vetoes suppression before the permanent-failure patterns are tried in a
 * fixed order. The ShouldSuppress overloads keep only the boolean from Evaluate.
 */
using System;
using System.Text.RegularExpressions;

namespace VirtualMailer.Helpers
{
    /// <summary>
    /// Outcome of one evaluation. ReasonCode names the rule that fired, or is NoSuppression when
    /// none did.
    /// </summary>
    internal sealed class BounceSuppressionDecision
    {
        internal bool ShouldSuppress { get; set; }
        internal string ReasonCode { get; set; }
        internal string ReasonSummary { get; set; }
        internal string EvidenceSnippet { get; set; }
        /// <summary>
        /// True only for decisions that come from the text patterns; false for decisions based on
        /// the detailed type or an option.
        /// </summary>
        internal bool UsedHeuristic { get; set; }
    }

    internal sealed class BounceSuppressionPolicyOptions
    {
        /// <summary>
        /// Shared instance with both options off, used whenever callers pass null. Its setters are
        /// internal, so changing them changes the default for every such call.
        /// </summary>
        internal static readonly BounceSuppressionPolicyOptions Default = new BounceSuppressionPolicyOptions();

        internal bool SuppressSoftBounces { get; set; }

        internal bool SuppressTemporaryBounces { get; set; }
    }

    internal static class BounceSuppressionPolicy
    {
        /// <summary>
        /// All patterns are static, compiled once, case-insensitive, and matched against the
        /// combined text built in EvaluateHeuristicPermanentFailure.
        /// </summary>
        private static readonly Regex HardCategoryRegex = new Regex(
            @"\bcategory\s*:\s*hard\b",
            RegexOptions.IgnoreCase | RegexOptions.Compiled);

        /// <summary>
        /// Requires the 5.4.1 code followed, within 120 characters, by the access-denied phrase.
        /// The lazy gap takes the nearest phrase, and a bare 5.4.1 alone does not match.
        /// </summary>
        private static readonly Regex RecipientAccessDenied541Regex = new Regex(
            @"\b5\.4\.1\b[\s\S]{0,120}?recipient\s+address\s+rejected:\s*access\s+denied\b",
            RegexOptions.IgnoreCase | RegexOptions.Compiled);

        /// <summary>
        /// The trailing word boundary stops this from matching the first five characters of 5.1.10,
        /// because "1" followed by "0" is not a boundary.
        /// </summary>
        private static readonly Regex RecipientInvalid511Regex = new Regex(
            @"\b5\.1\.1\b",
            RegexOptions.IgnoreCase | RegexOptions.Compiled);

        private static readonly Regex RecipientNotFound510Regex = new Regex(
            @"\b5\.1\.10\b",
            RegexOptions.IgnoreCase | RegexOptions.Compiled);

        private static readonly Regex NoSuchUserRegex = new Regex(
            @"\bno\s+such\s+user\b|\buser\s+unknown\b",
            RegexOptions.IgnoreCase | RegexOptions.Compiled);

        private static readonly Regex RecipientNotFoundPhraseRegex = new Regex(
            @"\brecipientnotfound\b|\brecipient\s+not\s+found\b|\bunknown\s+recipient\b|\binvalid\s+recipient\b|\binvalid\s+address\b|\baddress\s+could(?:\s*n't|\s+not)\s+be\s+found\b",
            RegexOptions.IgnoreCase | RegexOptions.Compiled);

        private static readonly Regex DoesNotExistRegex = new Regex(
            @"\bdoes\s+not\s+exist\b|\bemail\s+account.+does\s+not\s+exist\b",
            RegexOptions.IgnoreCase | RegexOptions.Compiled);

        /// <summary>
        /// Any hit here vetoes every heuristic below, so text containing both 5.1.1 and "try again
        /// later" is not suppressed. The alternatives have no word boundaries, so they also match
        /// inside longer words such as "timeouts".
        /// </summary>
        private static readonly Regex TemporaryPhraseRegex = new Regex(
            @"mailbox\s+full|quota\s+exceeded|quot[a-z]*exceeded|try\s+again\s+later|temporar(?:y|ily)|greylist|graylist|deferred|timeout|connection\s+timed\s+out",
            RegexOptions.IgnoreCase | RegexOptions.Compiled);

        /// <summary>
        /// These overloads discard the reason and evidence; use Evaluate when those are needed.
        /// </summary>
        internal static bool ShouldSuppress(BounceEvent bounceEvent, BounceSuppressionPolicyOptions options = null)
        {
            return Evaluate(bounceEvent, options).ShouldSuppress;
        }

        internal static bool ShouldSuppress(string commonType, string detailedType, BounceSuppressionPolicyOptions options = null)
        {
            // With no text fields, only the detailed-type rules can suppress, because the
            // heuristic step sees blank text and returns no suppression.
            return Evaluate(commonType, detailedType, null, null, null, null, options).ShouldSuppress;
        }

        internal static bool ShouldSuppress(string commonType, string detailedType, string description, string diagnosticCode, string rawEvidenceText, string action, BounceSuppressionPolicyOptions options = null)
        {
            return Evaluate(commonType, detailedType, description, diagnosticCode, rawEvidenceText, action, options).ShouldSuppress;
        }

        internal static BounceSuppressionDecision Evaluate(BounceEvent bounceEvent, BounceSuppressionPolicyOptions options = null)
        {
            // A null event yields the no-suppression decision rather than throwing.
            if (bounceEvent == null)
            {
                return CreateNoSuppressionDecision();
            }

            // The raw bounce MIME is passed as the raw evidence, so the heuristics can match
            // anything in the full bounce message.
            return Evaluate(
                bounceEvent.CommonType,
                bounceEvent.DetailedType,
                bounceEvent.Description,
                bounceEvent.DiagnosticCode,
                bounceEvent.RawBounceMime,
                bounceEvent.Action,
                options);
        }

        internal static BounceSuppressionDecision Evaluate(string commonType, string detailedType, string description, string diagnosticCode, string rawEvidenceText, string action, BounceSuppressionPolicyOptions options = null)
        {
            // Null options fall back to the shared default, where both soft and temporary
            // suppression are off.
            options = options ?? BounceSuppressionPolicyOptions.Default;
            string normalizedCommon = (commonType ?? string.Empty).Trim();
            string normalizedDetailed = (detailedType ?? string.Empty).Trim();
            string normalizedAction = (action ?? string.Empty).Trim();

            // The detailed type is trimmed and compared ignoring case, so " hard " counts. This
            // check runs before the options, so Hard and AddressChanged suppress regardless of
            // configuration.
            if (string.Equals(normalizedDetailed, "Hard", StringComparison.OrdinalIgnoreCase) ||
                string.Equals(normalizedDetailed, "AddressChanged", StringComparison.OrdinalIgnoreCase))
            {
                return CreateSuppressionDecision(
                    string.Equals(normalizedDetailed, "Hard", StringComparison.OrdinalIgnoreCase) ? "DetailedTypeHard" : "DetailedTypeAddressChanged",
                    "MailBee detailed classification indicates a permanent bounce.",
                    GetBestEvidenceSnippet(description, diagnosticCode, rawEvidenceText),
                    false);
            }

            if (options.SuppressSoftBounces && string.Equals(normalizedDetailed, "Soft", StringComparison.OrdinalIgnoreCase))
            {
                return CreateSuppressionDecision(
                    "DetailedTypeSoftOption",
                    "Soft bounces are configured to be suppressed.",
                    GetBestEvidenceSnippet(description, diagnosticCode, rawEvidenceText),
                    false);
            }

            if (options.SuppressTemporaryBounces && string.Equals(normalizedDetailed, "Temporary", StringComparison.OrdinalIgnoreCase))
            {
                return CreateSuppressionDecision(
                    "DetailedTypeTemporaryOption",
                    "Temporary bounces are configured to be suppressed.",
                    GetBestEvidenceSnippet(description, diagnosticCode, rawEvidenceText),
                    false);
            }

            // Soft or Temporary with its option off, or any other detailed type, reaches the text
            // heuristics. Such a bounce is still suppressed if its text shows a permanent failure
            // and no temporary phrase.
            return EvaluateHeuristicPermanentFailure(normalizedCommon, normalizedAction, description, diagnosticCode, rawEvidenceText);
        }

        private static BounceSuppressionDecision EvaluateHeuristicPermanentFailure(string commonType, string action, string description, string diagnosticCode, string rawEvidenceText)
        {
            // Null fields become empty strings. The joined string is the text that every pattern,
            // and every snippet index, refers to.
            string combinedText = (description ?? string.Empty) + Environment.NewLine +
                (diagnosticCode ?? string.Empty) + Environment.NewLine +
                (rawEvidenceText ?? string.Empty);

            // When all three fields are blank, only two newlines remain, which counts as
            // whitespace and returns no suppression.
            if (string.IsNullOrWhiteSpace(combinedText))
            {
                return CreateNoSuppressionDecision();
            }

            if (TemporaryPhraseRegex.IsMatch(combinedText))
            {
                return CreateNoSuppressionDecision();
            }

            // Order matters because the first matching pattern sets the reason code. For example,
            // text with both 5.1.10 and "user unknown" is reported as
            // HeuristicRecipientNotFound510.
            Match hardCategoryMatch = HardCategoryRegex.Match(combinedText);
            if (hardCategoryMatch.Success)
            {
                return CreateSuppressionDecision(
                    "HeuristicCategoryHard",
                    "Bounce text explicitly indicates a hard category.",
                    BuildContextSnippet(combinedText, hardCategoryMatch),
                    true);
            }

            Match recipientAccessDenied541Match = RecipientAccessDenied541Regex.Match(combinedText);
            if (recipientAccessDenied541Match.Success)
            {
                return CreateSuppressionDecision(
                    "HeuristicRecipientAccessDenied541",
                    "Bounce text contains the 5.4.1 recipient access denied pattern.",
                    BuildContextSnippet(combinedText, recipientAccessDenied541Match),
                    true);
            }

            Match recipientNotFound510Match = RecipientNotFound510Regex.Match(combinedText);
            if (recipientNotFound510Match.Success)
            {
                return CreateSuppressionDecision(
                    "HeuristicRecipientNotFound510",
                    "Bounce text contains the 5.1.10 recipient-not-found status code.",
                    BuildContextSnippet(combinedText, recipientNotFound510Match),
                    true);
            }

            Match recipientInvalid511Match = RecipientInvalid511Regex.Match(combinedText);
            if (recipientInvalid511Match.Success)
            {
                return CreateSuppressionDecision(
                    "HeuristicRecipientInvalid511",
                    "Bounce text contains the 5.1.1 invalid-recipient status code.",
                    BuildContextSnippet(combinedText, recipientInvalid511Match),
                    true);
            }

            Match noSuchUserMatch = NoSuchUserRegex.Match(combinedText);
            if (noSuchUserMatch.Success)
            {
                return CreateSuppressionDecision(
                    "HeuristicNoSuchUser",
                    "Bounce text contains a no-such-user style permanent failure phrase.",
                    BuildContextSnippet(combinedText, noSuchUserMatch),
                    true);
            }

            Match recipientNotFoundPhraseMatch = RecipientNotFoundPhraseRegex.Match(combinedText);
            if (recipientNotFoundPhraseMatch.Success)
            {
                return CreateSuppressionDecision(
                    "HeuristicRecipientNotFound",
                    "Bounce text contains a recipient-not-found style permanent failure phrase.",
                    BuildContextSnippet(combinedText, recipientNotFoundPhraseMatch),
                    true);
            }

            // The first alternative alone matches any text containing "does not exist", whatever
            // the subject of the sentence.
            Match doesNotExistMatch = DoesNotExistRegex.Match(combinedText);
            if (doesNotExistMatch.Success)
            {
                return CreateSuppressionDecision(
                    "HeuristicDoesNotExist",
                    "Bounce text states that the recipient email does not exist.",
                    BuildContextSnippet(combinedText, doesNotExistMatch),
                    true);
            }

            return CreateNoSuppressionDecision();
        }

        private static BounceSuppressionDecision CreateNoSuppressionDecision()
        {
            return new BounceSuppressionDecision
            {
                ShouldSuppress = false,
                ReasonCode = "NoSuppression",
                ReasonSummary = "No suppression rule matched.",
                EvidenceSnippet = null,
                UsedHeuristic = false
            };
        }

        private static BounceSuppressionDecision CreateSuppressionDecision(string reasonCode, string summary, string evidenceSnippet, bool usedHeuristic)
        {
            return new BounceSuppressionDecision
            {
                ShouldSuppress = true,
                ReasonCode = reasonCode,
                ReasonSummary = summary,
                EvidenceSnippet = TruncateEvidence(evidenceSnippet),
                UsedHeuristic = usedHeuristic
            };
        }

        /// <summary>
        /// Prefers the diagnostic code, then the description, trimmed. Raw text is returned as it
        /// is, and TruncateEvidence normalizes it later or turns blank input into null.
        /// </summary>
        private static string GetBestEvidenceSnippet(string description, string diagnosticCode, string rawEvidenceText)
        {
            string snippet = FirstNonBlank(diagnosticCode, description);
            if (!string.IsNullOrWhiteSpace(snippet))
            {
                return snippet;
            }

            return rawEvidenceText;
        }

        private static string FirstNonBlank(params string[] values)
        {
            foreach (string value in values)
            {
                if (!string.IsNullOrWhiteSpace(value))
                {
                    return value.Trim();
                }
            }

            return null;
        }

        /// <summary>
        /// Takes up to 90 characters on each side of the match. Example: a 10-character match at
        /// index 50 in 300 characters gives start 0 and length min(300, 190) = 190, so the left
        /// side is cut short at the start of the text.
        /// </summary>
        private static string BuildContextSnippet(string sourceText, Match match)
        {
            if (string.IsNullOrWhiteSpace(sourceText) || match == null || !match.Success)
            {
                return null;
            }

            const int contextChars = 90;
            int start = Math.Max(0, match.Index - contextChars);
            // Clamping to sourceText.Length - start keeps Substring in range when the match is
            // near the end.
            int length = Math.Min(sourceText.Length - start, match.Length + contextChars * 2);
            string snippet = sourceText.Substring(start, length)
                .Replace("\r", " ")
                .Replace("\n", " ");

            return Regex.Replace(snippet, @"\s+", " ").Trim();
        }

        /// <summary>
        /// Collapses whitespace and cuts the result to at most 240 characters. Blank input gives
        /// null, so a decision never carries empty evidence.
        /// </summary>
        private static string TruncateEvidence(string evidenceSnippet)
        {
            if (string.IsNullOrWhiteSpace(evidenceSnippet))
            {
                return null;
            }

            string normalized = Regex.Replace(evidenceSnippet.Trim(), @"\s+", " ");
            return normalized.Length <= 240 ? normalized : normalized.Substring(0, 240);
        }
    }
}
