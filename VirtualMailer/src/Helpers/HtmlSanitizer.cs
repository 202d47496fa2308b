/*
 * Checks email HTML for one campaign and reports problems as issues with a severity, a code and a
 * 1-based line and column. ValidateEmailHtmlForCampaign first rejects a null campaign or blank
 * HTML. It then runs two passes and concatenates their results: a stack-based walk over table tags
 * that finds bad nesting, and a regex pass that finds hash links, javascript: links and script
 * tags. Both passes turn character offsets into positions through the same line-start index and
 * binary search. Any exception is logged and returned as one extra issue rather than thrown.
 */
using HtmlAgilityPack;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;

namespace VirtualMailer.Helpers 
{ 
    public static class HtmlSanitizer
    {
        /// <summary>
        /// Hands the whole job to EmailHtmlCanonicalizer.ExtractBodyFragment and adds nothing of
        /// its own.
        /// </summary>
        public static string ExtractBodyInnerHtml(string html)
        {
            return EmailHtmlCanonicalizer.ExtractBodyFragment(html);
        }

        /// <summary>
        /// The result lists structural issues first and semantic issues second, each group in the
        /// order found, so it is not sorted by position. The campaign is checked before the HTML,
        /// so a null campaign with empty HTML gives only NULL_CAMPAIGN. Both early exits report
        /// position (1,1) because there is no offending character to point to.
        /// </summary>
        public static IReadOnlyList<HtmlValidationIssue> ValidateEmailHtmlForCampaign(string html, Campaign camp)
        {
            var issues = new List<HtmlValidationIssue>();

            try
            {
                if (camp == null)
                {
                    issues.Add(new HtmlValidationIssue(
                        HtmlIssueSeverity.Error,
                        "NULL_CAMPAIGN",
                        "Internal error: Campaign context is null.",
                        1,
                        1));

                    return issues;
                }

                if (string.IsNullOrWhiteSpace(html))
                {
                    issues.Add(new HtmlValidationIssue(
                        HtmlIssueSeverity.Error,
                        "EMPTY",
                        "HTML content is empty.",
                        1,
                        1));

                    return issues;
                }

                // Structural validation (raw, line/col aware)
                issues.AddRange(ValidateTableStructureRawWithLineNumbers(html));

                // Semantic validation (links, scripts)
                issues.AddRange(ValidateEmailSemanticRules(html));

                // Log only if problems exist
                if (issues.Count > 0)
                {
                    // Writes nothing for clean HTML. Otherwise it writes a header with the
                    // campaign's Name and ID, then one line per issue in the same layout as
                    // HtmlValidationIssue.ToString.
                    Logging.LogEntry(
                        $"[HTML Validation] Results for Campaign: {camp.Name} (ID: {camp.ID}) - {issues.Count} issues found.",
                        true);

                    foreach (var issue in issues)
                    {
                        Logging.LogEntry($" {issue.Severity} [{issue.Code}] (L{issue.Line},C{issue.Column}) {issue.Message}", true);
                    }
                }
            }
            catch (Exception ex)
            {
                var name = (camp != null) ? $"Campaign: {camp.Name} (ID: {camp.ID})" : "Unknown Campaign";

                Logging.LogEntry("[HTML Validation ERROR] " + name + " - Exception: " + ex.Message, true);
                Logging.ErrLogger(ex, "HTML Validation failed for " + name);

                // Issues added before the exception stay in the list, and this one is appended
                // after them, so a caller can get partial results plus VALIDATION_EXCEPTION.
                issues.Add(new HtmlValidationIssue(
                    HtmlIssueSeverity.Error,
                    "VALIDATION_EXCEPTION",
                    "An unexpected error occurred during HTML validation: " + ex.Message,
                    1,
                    1));

                return issues;
            }

            return issues;
        }

        /// <summary>
        /// Each rule is a separate regex scan over the raw HTML. Comments are not blanked here, so
        /// a match inside &lt;!-- --&gt; is reported too. Each match position is the tag's opening
        /// '&lt;', not the attribute itself.
        /// </summary>
        private static IReadOnlyList<HtmlValidationIssue> ValidateEmailSemanticRules(string html)
        {
            var issues = new List<HtmlValidationIssue>();

            var lineStarts = BuildLineStartIndex(html);

            // 1) href="#"  (warning)
            foreach (Match m in Regex.Matches(
                html,
                "<a\\b[^>]*href\\s*=\\s*[\"']#[\"']",
                RegexOptions.IgnoreCase))
            {
                // A_HASH needs the quote to follow '#' at once, so href="#" and href='#' match but
                // href="#top" does not. [^>]* keeps the search inside one opening tag.
                var lc = GetLineCol(lineStarts, m.Index);
                issues.Add(new HtmlValidationIssue(
                    HtmlIssueSeverity.Warning,
                    "A_HASH",
                    "Link uses href=\"#\". Some email clients handle this poorly; use a real URL or remove the link.",
                    lc.Line,
                    lc.Column));
            }

            // 2) javascript: links (always error)
            foreach (Match m in Regex.Matches(
                html,
                "<a\\b[^>]*href\\s*=\\s*[\"']\\s*javascript:",
                RegexOptions.IgnoreCase))
            {
                // The \s* lets whitespace come before the scheme inside the quotes, and IgnoreCase
                // also catches "JavaScript:".
                var lc = GetLineCol(lineStarts, m.Index);
                issues.Add(new HtmlValidationIssue(
                    HtmlIssueSeverity.Error,
                    "A_JAVASCRIPT",
                    "Links using javascript: are not supported in email clients.",
                    lc.Line,
                    lc.Column));
            }

            // 3) <script> tags
            foreach (Match m in Regex.Matches(
                html,
                "<script\\b",
                RegexOptions.IgnoreCase))
            {
                // \b requires a word boundary after "script", so "<script>" and "<script src=...>"
                // match. A closing "</script>" starts with "</" and is not counted again.
                var lc = GetLineCol(lineStarts, m.Index);
                issues.Add(new HtmlValidationIssue(
                    HtmlIssueSeverity.Error,
                    "SCRIPT",
                    "Script tags are not supported in email.",
                    lc.Line,
                    lc.Column));
            }

            return issues;
        }

        /// <summary>
        /// Keeps a stack of open table-family tags. Opening tags are checked against their context
        /// and then pushed. Closing tags pop a matching top, unwind after a mis-nest, or are
        /// reported as stray. Whatever is left at the end is reported as unclosed.
        /// </summary>
        private static IReadOnlyList<HtmlValidationIssue> ValidateTableStructureRawWithLineNumbers(string html)
        {
            var issues = new List<HtmlValidationIssue>();

            // The public entry point already rejects blank input, so this only matters when the
            // method is called directly.
            if (string.IsNullOrWhiteSpace(html))
            {
                return issues;
            }

            // Precompute line boundaries (0-based char indices where each line starts)
            var lineStarts = BuildLineStartIndex(html);

            // Remove comments first (helps prevent false hits)
            html = ReplaceCommentsWithSpaces(html);

            // Match opening/closing tags of interest.
            // Handles both <tag ...> and <tag ... />
            var tagRegex = new Regex(
                @"<\s*(/)?\s*([a-zA-Z0-9]+)\b([^>]*)>",
                RegexOptions.Compiled | RegexOptions.Singleline);

            // Track open tags with their positions (index in input)
            var stack = new Stack<TagEntry>();

            // Table-related tags that are checked
            var containers = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
            {
                "table", "thead", "tbody", "tfoot", "tr", "td", "th"
            };

            // The line-start index was built before comments were blanked. A comment's newlines
            // become spaces, so only the original text gives correct lines, and the same-length
            // replacement keeps every offset valid. Tags inside comments are no longer matched.
            foreach (Match m in tagRegex.Matches(html))
            {
                bool isClosing = m.Groups[1].Success; // '/' present
                string tagName = m.Groups[2].Value;

                // Any other tag is ignored and never reaches the stack, so, for example, an
                // unclosed <div> inside a cell is never reported.
                if (!containers.Contains(tagName))
                {
                    continue;
                }

                // Skip self-closing tags (e.g., <td ... />)
                if (Regex.IsMatch(m.Value, @"/\s*>$"))
                {
                    // Self-closing forms such as <td /> or <tr/ > are never context-checked,
                    // pushed or popped.
                    continue;
                }

                int tagStart = m.Index;
                var lc = GetLineCol(lineStarts, tagStart);

                if (!isClosing)
                {
                    // Semantic checks based on stack context (only for opening)
                    switch (tagName.ToLowerInvariant())
                    {
                        case "tr":
                            // The whole stack is searched, not just the top. This check therefore
                            // passes whenever any table or section is open anywhere below, for
                            // example in <table><tr><td><tr>. That case is caught by the overlap
                            // check that follows.
                            if (!IsInsideAny(stack, "table", "thead", "tbody", "tfoot"))
                            {
                                issues.Add(new HtmlValidationIssue(
                                    HtmlIssueSeverity.Error,
                                    "TR_OUTSIDE_TABLE",
                                    "Found <tr> outside of a <table>/<thead>/<tbody>/<tfoot>.",
                                    lc.Line,
                                    lc.Column));
                            }

                            // Catch overlapping td/th when a new tr starts in same table context
                            if (HasOpenCellInCurrentTableContext(stack))
                            {
                                // For <table><tr><td><tr>, the scan meets td before table and
                                // reports this. For <table><tr><td><table><tr>, the nearest table
                                // is the inner one, so a nested table raises nothing.
                                issues.Add(new HtmlValidationIssue(
                                    HtmlIssueSeverity.Error,
                                    "OVERLAPPING_TAGS",
                                    "Found <tr> opened while a <td>/<th> is still open in the same table context. Close the cell before starting a new row.",
                                    lc.Line,
                                    lc.Column));
                            }

                            break;

                        case "td":
                        case "th":
                            // Only the immediate parent counts. In <tr><td><td>, the second cell
                            // sees an open <td> on top and is reported here, although it sits
                            // inside a row.
                            if (!IsInsideTop(stack, "tr"))
                            {
                                issues.Add(new HtmlValidationIssue(
                                    HtmlIssueSeverity.Error,
                                    "CELL_OUTSIDE_TR",
                                    $"Found <{tagName}> outside of a <tr>.",
                                    lc.Line,
                                    lc.Column));
                            }
                            break;

                        case "thead":
                        case "tbody":
                        case "tfoot":
                            // Any open <table> at any depth is enough, even one that encloses the
                            // current position through a cell.
                            if (!IsInsideAny(stack, "table"))
                            {
                                issues.Add(new HtmlValidationIssue(
                                    HtmlIssueSeverity.Error,
                                    "SECTION_OUTSIDE_TABLE",
                                    $"Found <{tagName}> outside of a <table>.",
                                    lc.Line,
                                    lc.Column));
                            }
                            break;
                    }

                    // The tag is pushed even when an issue was just added, so later closing tags
                    // can still pair with it. The name keeps its original case, and every
                    // comparison ignores case.
                    stack.Push(new TagEntry(tagName, tagStart, lc.Line, lc.Column));
                    continue;
                }

                // Closing tag
                if (stack.Count == 0)
                {
                    issues.Add(new HtmlValidationIssue(
                        HtmlIssueSeverity.Error,
                        "UNEXPECTED_CLOSING_TAG",
                        $"Found closing </{tagName}> with no matching opening tag.",
                        lc.Line,
                        lc.Column));
                    continue;
                }

                // Three outcomes follow. A match with the top pops it. A match deeper in the stack
                // reports the mis-nest and unwinds. No match anywhere adds CLOSING_TAG_NO_OPEN and
                // leaves the stack untouched.
                var top = stack.Peek();

                // If it matches the top, pop normally
                if (top.Name.Equals(tagName, StringComparison.OrdinalIgnoreCase))
                {
                    stack.Pop();
                    continue;
                }

                // If it matches something deeper in the stack, report mis-nesting and sync
                if (ContainsTag(stack, tagName))
                {
                    // Example: <table><tr><td></tr>. The top is td and tr is deeper, so this is
                    // reported, then td and tr are both popped. The dropped td is never reported
                    // as unclosed.
                    issues.Add(new HtmlValidationIssue(
                        HtmlIssueSeverity.Error,
                        "MISNESTED_TAGS",
                        $"Found </{tagName}> but the most recent open tag is <{top.Name}> (opened at L{top.Line},C{top.Column}). This indicates overlapping/mis-nested table markup.",
                        lc.Line,
                        lc.Column));

                    // Attempt recovery: unwind until we reach the matching tag, and pop it too
                    while (stack.Count > 0 && !stack.Peek().Name.Equals(tagName, StringComparison.OrdinalIgnoreCase))
                    {
                        stack.Pop();
                    }
                    // ContainsTag has just shown that the name is on the stack, so the unwind
                    // stops at it and this removes it.
                    if (stack.Count > 0)
                    {
                        // pop the matched tag itself
                        stack.Pop();
                    }

                    continue;
                }

                // Otherwise it's a closing tag with no matching open anywhere on stack
                issues.Add(new HtmlValidationIssue(
                    HtmlIssueSeverity.Error,
                    "CLOSING_TAG_NO_OPEN",
                    $"Found closing </{tagName}> without a matching opening tag.",
                    lc.Line,
                    lc.Column));
            }

            // Anything left on the stack is unclosed
            while (stack.Count > 0)
            {
                // Tags are popped innermost first, and each is reported at the position where it
                // was opened, not at the end of the input.
                var open = stack.Pop();
                issues.Add(new HtmlValidationIssue(
                    HtmlIssueSeverity.Error,
                    "UNCLOSED_TAG",
                    $"Unclosed <{open.Name}> tag (opened at L{open.Line},C{open.Column}).",
                    open.Line,
                    open.Column));
            }

            return issues;
        }

        /// <summary>
        /// Stack&lt;T&gt; enumerates from the most recently pushed item down. That makes the first
        /// table seen the nearest one, and any rows or sections in between are passed over. A cell
        /// with no table under it still returns true, and an empty stack returns false.
        /// </summary>
        private static bool HasOpenCellInCurrentTableContext(Stack<TagEntry> stack)
        {
            // Scan from top until we hit the nearest 'table'.
            // If we find 'td' or 'th' first, we are inside an unclosed cell.
            // If we find 'table' first, we are clean/safe.
            foreach (var item in stack)
            {
                if (item.Name.Equals("table", StringComparison.OrdinalIgnoreCase))
                {
                    return false; // Hit table boundary; stop checking.
                }
                if (item.Name.Equals("td", StringComparison.OrdinalIgnoreCase) ||
                    item.Name.Equals("th", StringComparison.OrdinalIgnoreCase))
                {
                    return true; // Found an open cell before hitting the table start.
                }
            }
            return false;
        }

        private static bool IsInsideTop(Stack<TagEntry> stack, string expectedTop)
        {
            if (stack.Count == 0)
            {
                return false;
            }
            return stack.Peek().Name.Equals(expectedTop, StringComparison.OrdinalIgnoreCase);
        }

        private static bool IsInsideAny(Stack<TagEntry> stack, params string[] names)
        {
            foreach (var item in stack)
            {
                for (int i = 0; i < names.Length; i++)
                {
                    if (item.Name.Equals(names[i], StringComparison.OrdinalIgnoreCase))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        private static bool ContainsTag(Stack<TagEntry> stack, string name)
        {
            foreach (var item in stack)
            {
                if (item.Name.Equals(name, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Entry k is the offset where line k+1 starts. Only '\n' counts, so "\r\n" works: the '\r'
        /// stays at the end of the earlier line. A lone '\r' does not break a line, and a final
        /// newline adds no empty line. Example: "ab\ncd" gives [0,3].
        /// </summary>
        private static List<int> BuildLineStartIndex(string text)
        {
            var starts = new List<int>(128);
            starts.Add(0); // line 1 starts at 0
            for (int i = 0; i < text.Length; i++)
            {
                if (text[i] == '\n')
                {
                    // next line starts after '\n'
                    if (i + 1 < text.Length)
                    {
                        starts.Add(i + 1);
                    }
                }
            }
            return starts;
        }

        private static LineCol GetLineCol(List<int> lineStarts, int index)
        {
            // Binary search for last lineStart <= index
            int lo = 0, hi = lineStarts.Count - 1;
            int best = 0;

            while (lo <= hi)
            {
                int mid = lo + (hi - lo) / 2;
                if (lineStarts[mid] <= index)
                {
                    best = mid;
                    lo = mid + 1;
                }
                else
                {
                    hi = mid - 1;
                }
            }

            int line = best + 1; // 1-based
            int col = index - lineStarts[best] + 1; // 1-based
            return new LineCol(line, col);
        }

        /// <summary>
        /// The lazy .*? stops at the first "--&gt;", and Singleline lets a comment span lines. An
        /// unterminated "&lt;!--" is left as it is.
        /// </summary>
        private static string ReplaceCommentsWithSpaces(string html)
        {
            // Replace all <!-- ... --> with spaces so indices/line numbers remain valid
            return Regex.Replace(
                html,
                @"<!--.*?-->",
                m => new string(' ', m.Length),
                RegexOptions.Singleline);
        }

        /// <summary>
        /// Holds where an open tag began, so mis-nesting and unclosed-tag messages can name that
        /// spot after later tags have been read.
        /// </summary>
        private struct TagEntry
        {
            public string Name;
            public int Index;   // absolute char index
            public int Line;    // 1-based
            public int Column;  // 1-based

            public TagEntry(string name, int index, int line, int column)
            {
                Name = name;
                Index = index;
                Line = line;
                Column = column;
            }
        }

        private struct LineCol
        {
            public int Line;
            public int Column;
            public LineCol(int line, int column) { Line = line; Column = column; }
        }

        public enum HtmlIssueSeverity
        {
            Info,
            Warning,
            Error
        }

        /// <summary>
        /// Immutable once built. A null code becomes "UNKNOWN" and a null message becomes empty, so
        /// formatting and logging never see null text.
        /// </summary>
        public class HtmlValidationIssue
        {
            public HtmlIssueSeverity Severity { get; }
            public string Code { get; }
            public string Message { get; }
            public int Line { get; }    // 1-based
            public int Column { get; }  // 1-based

            public HtmlValidationIssue(
                HtmlIssueSeverity severity,
                string code,
                string message,
                int line,
                int column)
            {
                Severity = severity;
                Code = code ?? "UNKNOWN";
                Message = message ?? string.Empty;
                Line = line;
                Column = column;
            }

            public override string ToString()
            {
                // Uses the same layout as the per-issue log lines written during validation.
                return $"{Severity} [{Code}] (L{Line},C{Column}) {Message}";
            }
        }
    }
}
