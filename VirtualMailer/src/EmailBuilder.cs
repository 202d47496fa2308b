/*
 * Turns an HTML email fragment and optional text bodies into output ready to send. The fragment is
 * canonicalized and parsed with HtmlAgilityPack, then cleaned: tables get role="presentation",
 * inline styles are filtered to a whitelist and sorted, and single-link button cells get their
 * padding and background moved from the link onto the cell. An optional unsubscribe block and an
 * optional tagline are then inserted into the best-scoring table or div. RenderEmail wraps the
 * result in a full HTML document and appends the same unsubscribe and tagline lines to both text
 * bodies, while RenderPreviewFragment returns the bare fragment. Both store the normalized
 * fragment in EmailFragment before injecting, because GetBrandingRow reads it to choose alignment,
 * which comes from a weighted vote over align attributes, text-align and auto margins.
 */
using System;
using System.Collections.Generic;
using System.Linq;


/// <summary>
/// Settings for the unsubscribe footer; both the HTML and text builders treat a null PrefixText as
/// empty and a null LinkedText as "unsubscribe".
/// </summary>
internal class UnsubscribeOptions
{
    public string UnsubscribeUrl { get; set; }
    public string PrefixText { get; set; }
    public string LinkedText { get; set; }
}

/// <summary>
/// Each render stores its normalized fragment in the instance property EmailFragment, so concurrent
/// renders on one instance share that state.
/// </summary>
internal class EmailBuilder
{
    /// <summary>
    /// Full-document shell whose single {{ Email-HTML-Content }} placeholder RenderEmail replaces
    /// with the processed fragment; the media-query rules only apply to elements that use those
    /// class names.
    /// </summary>
    internal const string SendHTMLWrapper = @"<!DOCTYPE html>
<html>
<head>
    <meta http-equiv=""Content-Type"" content=""text/html; charset=UTF-8"" />
    <meta name=""viewport"" content=""width=device-width, initial-scale=1.0"" />
    <style type=""text/css"">
        body {
            margin: 0;
            padding: 0;
        }

        table {
            border-collapse: collapse;
        }

        img {
            border: 0;
            -ms-interpolation-mode: bicubic;
        }

        @media only screen and (max-width: 480px) {
            .container {
                width: 100% !important;
                max-width: 100% !important;
            }

            .content-pad {
                padding-left: 24px !important;
                padding-right: 24px !important;
            }

            .stack-column,
            .stack-column td {
                display: block !important;
                width: 100% !important;
            }

            .mobile-center {
                text-align: center !important;
            }

            .mobile-image {
                width: 100% !important;
                height: auto !important;
            }
        }
    </style>
</head>
<body style=""margin:0;padding:0;"">
    {{ Email-HTML-Content }}
</body>
</html>";

    /// <summary>
    /// Tagline markup; InjectBrandingIntoFragment also searches for it to detect an existing
    /// tagline, and GetTextTagline strips its tags to get the plain-text version.
    /// </summary>
    internal const string TaglineHtml = "Created with <strong>Virtual Mailer</strong>";

    /// <summary>
    /// Table-row form of the tagline, used when the chosen container is a table; {{ align }}
    /// appears twice and string.Replace fills both occurrences.
    /// </summary>
    internal const string TaglineHTMLWrapper = @"<tr>
<td align=""{{ align }}"" style=""padding-top:16px; font-size:11px; color:#aaaaaa; text-align:{{ align }}; font-family:Segoe UI, Arial, sans-serif;"">
    {{ TaglineHtml }}
  </td>
</tr>";

    /// <summary>
    /// Div form of the tagline, used for div containers and whenever the tagline is appended after
    /// the whole fragment.
    /// </summary>
    internal const string TaglineDivWrapper = @"<div align=""{{ align }}"" style=""padding-top:16px; font-size:11px; color:#aaaaaa; text-align:{{ align }}; font-family:Segoe UI, Arial, sans-serif;"">
    {{ TaglineHtml }}
</div>";

    /// <summary>
    /// Table-row form of the unsubscribe footer; the top border separates it from the content above
    /// it.
    /// </summary>
    internal const string UnsubscribeHTMLWrapperTR = @"<tr>
<td align=""{{ align }}"" style=""padding-top:20px; padding-bottom:4px; font-size:11px; color:#888888; text-align:{{ align }}; font-family:Segoe UI, Arial, sans-serif; border-top:1px solid #e0e0e0;"">
    {{ UnsubscribePrefixText }} <a href=""{{ UnsubscribeUrl }}"" style=""color:#666666; text-decoration:underline;"">{{ UnsubscribeLinkedText }}</a>
  </td>
</tr>";

    /// <summary>
    /// Div form of the unsubscribe footer, used for div containers and for the appended fallback.
    /// </summary>
    internal const string UnsubscribeHTMLWrapperDiv = @"<div align=""{{ align }}"" style=""padding-top:20px; padding-bottom:4px; font-size:11px; color:#888888; text-align:{{ align }}; font-family:Segoe UI, Arial, sans-serif; border-top:1px solid #e0e0e0;"">
    {{ UnsubscribePrefixText }} <a href=""{{ UnsubscribeUrl }}"" style=""color:#666666; text-decoration:underline;"">{{ UnsubscribeLinkedText }}</a>
</div>";

    /// <summary>
    /// Normalized input fragment from the latest render, taken before any unsubscribe block or
    /// tagline is added; GetBrandingRow reads it for alignment.
    /// </summary>
    private string EmailFragment { get; set; }

    /// <summary>
    /// Blank input is returned as is, with null becoming empty; otherwise the fragment is
    /// canonicalized, parsed with nested-tag fixing and cleaned by NormalizeEmailDocument, and the
    /// root's inner HTML is returned.
    /// </summary>
    internal static string NormalizeHtmlFragment(string fragment)
    {
        if (string.IsNullOrWhiteSpace(fragment))
        {
            return fragment ?? string.Empty;
        }

        try
        {
            var canonicalized = VirtualMailer.Helpers.EmailHtmlCanonicalizer.CanonicalizeForPersistence(fragment);
            var document = new HtmlAgilityPack.HtmlDocument()
            {
                OptionFixNestedTags = true,
            };

            document.LoadHtml(canonicalized);
            NormalizeEmailDocument(document.DocumentNode);
            return document.DocumentNode.InnerHtml;
        }
        catch
        {
            // If canonicalizing or parsing throws, the body is extracted and its style attributes
            // are cleaned by regex, so the style whitelist still applies without a DOM.
            return NormalizeStyleAttributeString(
                VirtualMailer.Helpers.EmailHtmlCanonicalizer.ExtractBodyFragment(fragment));
        }
    }

    /// <summary>
    /// With no plain-text body, the third list entry is empty without branding, or just the tagline
    /// with branding, because InjectBrandingIntoText turns empty text into the bare tagline.
    /// </summary>
    internal List<string> RenderEmail(string HTMLfragment, string TextFragment, bool includeBranding)
    {
        return RenderEmail(HTMLfragment, TextFragment, null, includeBranding, null);
    }

    /// <summary>
    /// Runs the same HTML steps as RenderEmail but returns the fragment without the document
    /// wrapper and builds no text bodies.
    /// </summary>
    internal string RenderPreviewFragment(string HTMLfragment, bool includeBranding, UnsubscribeOptions unsubscribe = null)
    {
        var normalizedFragment = NormalizeHtmlFragment(HTMLfragment ?? string.Empty);
        // This must be set before InjectBrandingIntoFragment runs, because its fallback path reads
        // EmailFragment through GetBrandingRow.
        EmailFragment = normalizedFragment;
        var outputFragment = normalizedFragment;

        // The unsubscribe block goes in first, so when both blocks land in the same container the
        // tagline follows it.
        if (unsubscribe != null)
            outputFragment = InjectUnsubscribeIntoFragment(outputFragment, unsubscribe);

        if (includeBranding)
            outputFragment = InjectBrandingIntoFragment(outputFragment);

        return outputFragment;
    }

    /// <summary>
    /// Returns three strings in a fixed order: the full HTML document, the text fragment and the
    /// plain-text body, each carrying the same optional unsubscribe and tagline suffixes.
    /// </summary>
    internal List<string> RenderEmail(string HTMLfragment, string TextFragment, string PlainTextBody, bool includeBranding, UnsubscribeOptions unsubscribe = null)
    {
        var normalizedFragment = NormalizeHtmlFragment(HTMLfragment ?? string.Empty);
        EmailFragment = normalizedFragment;
        var outputFragment = normalizedFragment;

        if (unsubscribe != null)
            outputFragment = InjectUnsubscribeIntoFragment(outputFragment, unsubscribe);

        if (includeBranding)
            outputFragment = InjectBrandingIntoFragment(outputFragment);

        var body = SendHTMLWrapper.Replace("{{ Email-HTML-Content }}", outputFragment);

        // Example: "Hi\n\n" with both options gives "Hi", a blank line and "--", the unsubscribe
        // line, then another blank line, "--" and the tagline, because each suffix trims trailing
        // whitespace before adding its divider.
        var text = TextFragment ?? string.Empty;
        if (unsubscribe != null)
            text = AppendUnsubscribeToText(text, unsubscribe);
        if (includeBranding)
            text = InjectBrandingIntoText(text);

        var plainTextBody = PlainTextBody ?? string.Empty;
        if (unsubscribe != null)
            plainTextBody = AppendUnsubscribeToText(plainTextBody, unsubscribe);
        if (includeBranding)
            plainTextBody = InjectBrandingIntoText(plainTextBody);

        var output = new List<string> { body, text, plainTextBody };

        return output;
    }

    /// <summary>
    /// Runs three passes over the parsed tree: tables get a role, every element's style is filtered
    /// and reordered, and each td is checked for the single-link button pattern.
    /// </summary>
    private static void NormalizeEmailDocument(HtmlAgilityPack.HtmlNode root)
    {
        if (root == null)
        {
            return;
        }

        // SelectNodes returns null when nothing matches, so an empty sequence stands in.
        var tables = root.SelectNodes("//table");
        foreach (var table in tables ?? Enumerable.Empty<HtmlAgilityPack.HtmlNode>())
        {
            var role = table.GetAttributeValue("role", string.Empty);
            // A missing or empty role is replaced; any other role value is kept.
            if (role.Length == 0)
            {
                table.SetAttributeValue("role", "presentation");
            }
        }

        foreach (var element in root.DescendantsAndSelf().Where(n => n.NodeType == HtmlAgilityPack.HtmlNodeType.Element))
        {
            NormalizeNodeStyle(element);
        }

        var cells = root.SelectNodes("//td");
        foreach (var cell in cells ?? Enumerable.Empty<HtmlAgilityPack.HtmlNode>())
        {
            NormalizeSingleAnchorButton(cell);
        }
    }

    /// <summary>
    /// A blank style is left alone, a style whose declarations are all filtered out loses the
    /// attribute, and anything else is rewritten. Example: "Z-INDEX:2; Color : red ;color:blue"
    /// becomes "color: blue", because z-index is rejected and the later color overwrites the
    /// earlier one.
    /// </summary>
    private static void NormalizeNodeStyle(HtmlAgilityPack.HtmlNode node)
    {
        if (node == null)
        {
            return;
        }

        var styleValue = node.GetAttributeValue("style", string.Empty);
        if (string.IsNullOrWhiteSpace(styleValue))
        {
            return;
        }

        var declarations = ParseStyleDeclarations(styleValue);
        if (declarations.Count == 0)
        {
            node.Attributes.Remove("style");
            return;
        }

        node.SetAttributeValue("style", BuildStyleAttribute(declarations));
    }

    /// <summary>
    /// Treats a td whose only meaningful child is an a element as a button when the cell or link
    /// has a background, or the link has padding or display:block. Padding, background and border
    /// move from the link to the cell, a link background-color becomes the cell's bgcolor if it has
    /// none, and the link becomes inline-block with no underline unless it already set
    /// text-decoration.
    /// </summary>
    private static void NormalizeSingleAnchorButton(HtmlAgilityPack.HtmlNode tableCell)
    {
        if (tableCell == null || !tableCell.Name.Equals("td", StringComparison.OrdinalIgnoreCase))
        {
            return;
        }

        // Whitespace-only text nodes are skipped so indentation around the link still counts as a
        // single child; comment nodes are skipped as well, since only elements and non-blank text
        // are kept.
        var children = tableCell.ChildNodes
            .Where(node =>
                node.NodeType == HtmlAgilityPack.HtmlNodeType.Element ||
                (node.NodeType == HtmlAgilityPack.HtmlNodeType.Text &&
                 !string.IsNullOrWhiteSpace(node.InnerText)))
            .ToList();

        if (children.Count != 1 || !children[0].Name.Equals("a", StringComparison.OrdinalIgnoreCase))
        {
            return;
        }

        var anchor = children[0];
        var cellStyles = ParseStyleDeclarations(tableCell.GetAttributeValue("style", string.Empty));
        var anchorStyles = ParseStyleDeclarations(anchor.GetAttributeValue("style", string.Empty));

        // Despite its name, this flag is also true with no background anywhere, for example when
        // the link only has padding or display:block.
        var tableCellHasBackground = !string.IsNullOrWhiteSpace(tableCell.GetAttributeValue("bgcolor", string.Empty))
            || cellStyles.ContainsKey("background-color")
            || anchorStyles.ContainsKey("background-color")
            || anchorStyles.ContainsKey("padding")
            || anchorStyles.ContainsKey("padding-left")
            || anchorStyles.ContainsKey("padding-right")
            || anchorStyles.ContainsKey("padding-top")
            || anchorStyles.ContainsKey("padding-bottom")
            || (anchorStyles.TryGetValue("display", out var anchorDisplay) && string.Equals(anchorDisplay, "block", StringComparison.OrdinalIgnoreCase));

        if (!tableCellHasBackground)
        {
            return;
        }

        // An existing cell bgcolor wins. Example: a cell without bgcolor around a link styled
        // "background-color: #0a0; padding: 12px" ends with bgcolor="#0a0" and style
        // "background-color: #0a0; padding: 12px", and the link keeps "display: inline-block;
        // text-decoration: none".
        var existingCellBgColor = tableCell.GetAttributeValue("bgcolor", string.Empty);
        if (string.IsNullOrWhiteSpace(existingCellBgColor)
            && anchorStyles.TryGetValue("background-color", out var anchorBackground))
        {
            tableCell.SetAttributeValue("bgcolor", anchorBackground);
            cellStyles["background-color"] = anchorBackground;
        }

        // When both elements declare a property, the cell keeps its own value, but the link's
        // value is removed either way.
        MoveStyle(anchorStyles, cellStyles, "padding");
        MoveStyle(anchorStyles, cellStyles, "padding-top");
        MoveStyle(anchorStyles, cellStyles, "padding-right");
        MoveStyle(anchorStyles, cellStyles, "padding-bottom");
        MoveStyle(anchorStyles, cellStyles, "padding-left");
        MoveStyle(anchorStyles, cellStyles, "background");
        MoveStyle(anchorStyles, cellStyles, "background-color");
        MoveStyle(anchorStyles, cellStyles, "border");
        MoveStyle(anchorStyles, cellStyles, "border-top");
        MoveStyle(anchorStyles, cellStyles, "border-right");
        MoveStyle(anchorStyles, cellStyles, "border-bottom");
        MoveStyle(anchorStyles, cellStyles, "border-left");

        // This replaces any display value, including block.
        anchorStyles["display"] = "inline-block";
        if (!anchorStyles.ContainsKey("text-decoration"))
        {
            anchorStyles["text-decoration"] = "none";
        }

        ApplyStyles(tableCell, cellStyles);
        ApplyStyles(anchor, anchorStyles);
    }

    /// <summary>
    /// Does nothing if source lacks the property; otherwise removes it from source and copies it
    /// only when destination lacks it.
    /// </summary>
    private static void MoveStyle(IDictionary<string, string> source, IDictionary<string, string> destination, string propertyName)
    {
        if (!source.TryGetValue(propertyName, out var value))
        {
            return;
        }

        if (!destination.ContainsKey(propertyName))
        {
            destination[propertyName] = value;
        }

        source.Remove(propertyName);
    }

    /// <summary>
    /// Null or empty styles remove the attribute rather than writing an empty style="".
    /// </summary>
    private static void ApplyStyles(HtmlAgilityPack.HtmlNode node, IDictionary<string, string> styles)
    {
        if (styles == null || styles.Count == 0)
        {
            node.Attributes.Remove("style");
            return;
        }

        node.SetAttributeValue("style", BuildStyleAttribute(styles));
    }

    /// <summary>
    /// Splits on ';' and then at the first ':', so later colons stay in the value. Both sides are
    /// trimmed, blank names or values and non-whitelisted properties are dropped, keys are
    /// lowercased, and a later duplicate overwrites an earlier one. The dictionary ignores case, so
    /// lookups match any casing.
    /// </summary>
    internal static Dictionary<string, string> ParseStyleDeclarations(string styleValue)
    {
        var result = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        if (string.IsNullOrWhiteSpace(styleValue))
        {
            return result;
        }

        var declarations = styleValue.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
        foreach (var declaration in declarations)
        {
            var splitIndex = declaration.IndexOf(':');
            // Drops a declaration with no colon, or one that starts with a colon such as ":red".
            if (splitIndex <= 0)
            {
                continue;
            }

            var propertyName = declaration.Substring(0, splitIndex).Trim();
            var propertyValue = declaration.Substring(splitIndex + 1).Trim();
            if (string.IsNullOrWhiteSpace(propertyName) || string.IsNullOrWhiteSpace(propertyValue))
            {
                continue;
            }

            if (!IsAllowedStyleProperty(propertyName))
            {
                continue;
            }

            // Stored under the lowercase name, so "Color" and "color" collapse to one entry.
            result[propertyName.ToLowerInvariant()] = NormalizeStyleValue(propertyName, propertyValue);
        }

        return result;
    }

    /// <summary>
    /// The whitelist is checked last; a property outside both lists and without the mso- prefix is
    /// dropped.
    /// </summary>
    private static readonly HashSet<string> AllowedStyleProperties = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
    {
        "background",
        "background-color",
        "border",
        "border-bottom",
        "border-collapse",
        "border-left",
        "border-right",
        "border-spacing",
        "border-top",
        "color",
        "display",
        "font-family",
        "font-size",
        "font-style",
        "font-weight",
        "height",
        "letter-spacing",
        "line-height",
        "margin",
        "margin-bottom",
        "margin-left",
        "margin-right",
        "margin-top",
        "max-width",
        "min-width",
        "padding",
        "padding-bottom",
        "padding-left",
        "padding-right",
        "padding-top",
        "text-align",
        "text-decoration",
        "text-transform",
        "vertical-align",
        "white-space",
        "width"
    };

    /// <summary>
    /// Checked before the whitelist in IsAllowedStyleProperty.
    /// </summary>
    private static readonly HashSet<string> DisallowedStyleProperties = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
    {
        "animation",
        "bottom",
        "box-shadow",
        "clear",
        "cursor",
        "filter",
        "float",
        "left",
        "max-height",
        "min-height",
        "overflow",
        "position",
        "right",
        "top",
        "transform",
        "transition",
        "z-index"
    };

    /// <summary>
    /// Checks run in a fixed order: a blank name is rejected, any mso- prefixed name is accepted,
    /// the blacklist rejects and the whitelist decides the rest. So "mso-line-height-rule" passes,
    /// while "position" fails.
    /// </summary>
    private static bool IsAllowedStyleProperty(string propertyName)
    {
        if (string.IsNullOrWhiteSpace(propertyName))
        {
            return false;
        }

        if (propertyName.StartsWith("mso-", StringComparison.OrdinalIgnoreCase))
        {
            return true;
        }

        if (DisallowedStyleProperties.Contains(propertyName))
        {
            return false;
        }

        return AllowedStyleProperties.Contains(propertyName);
    }

    /// <summary>
    /// Collapses runs of whitespace to single spaces; for font-size only, each pt value becomes px
    /// by rounding pt × 1.333333. Example: "12pt" gives 15.999996 and becomes "16px", and "10.5pt"
    /// gives 13.9999965 and becomes "14px".
    /// </summary>
    private static string NormalizeStyleValue(string propertyName, string propertyValue)
    {
        var normalized = System.Text.RegularExpressions.Regex.Replace(
            propertyValue ?? string.Empty,
            "\\s+",
            " ").Trim();

        if (string.IsNullOrWhiteSpace(normalized))
        {
            return string.Empty;
        }

        if (propertyName.Equals("font-size", StringComparison.OrdinalIgnoreCase))
        {
            normalized = System.Text.RegularExpressions.Regex.Replace(
                normalized,
                @"(\d+(\.\d+)?)pt\b",
                match =>
                {
                    // Invariant culture keeps '.' as the decimal separator on any machine locale;
                    // if a value fails to parse, the original text is kept.
                    if (!double.TryParse(match.Groups[1].Value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var pointValue))
                    {
                        return match.Value;
                    }

                    var pixels = Math.Round(pointValue * 1.333333);
                    return pixels.ToString(System.Globalization.CultureInfo.InvariantCulture) + "px";
                },
                System.Text.RegularExpressions.RegexOptions.IgnoreCase);
        }

        return normalized;
    }

    /// <summary>
    /// Skips blank values, sorts by name ignoring case and joins as "name: value; name: value" with
    /// no trailing semicolon, so equal declaration sets always serialize the same way.
    /// </summary>
    internal static string BuildStyleAttribute(IDictionary<string, string> declarations)
    {
        return string.Join(
            "; ",
            declarations
                .Where(pair => !string.IsNullOrWhiteSpace(pair.Value))
                .OrderBy(pair => pair.Key, StringComparer.OrdinalIgnoreCase)
                .Select(pair => pair.Key + ": " + pair.Value));
    }

    /// <summary>
    /// Replaces each style="…" or style='…' with its filtered form in the original quote style, or
    /// removes the attribute when nothing survives; Singleline lets a value span lines, and the
    /// lazy match stops at the first matching quote.
    /// </summary>
    private static string NormalizeStyleAttributeString(string html)
    {
        if (string.IsNullOrWhiteSpace(html))
        {
            return html ?? string.Empty;
        }

        return System.Text.RegularExpressions.Regex.Replace(
            html,
            @"style\s*=\s*([""'])(.*?)\1",
            match =>
            {
                var quote = match.Groups[1].Value;
                var declarations = ParseStyleDeclarations(match.Groups[2].Value);
                if (declarations.Count == 0)
                {
                    return string.Empty;
                }

                return "style=" + quote + BuildStyleAttribute(declarations) + quote;
            },
            System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Singleline);
    }

    /// <summary>
    /// Takes a weighted vote over table, td, th, div, p, section, article and heading nodes. Table,
    /// td and th weigh 3, the other nodes weigh 2, and the first six nodes scanned get +1. A node
    /// adds its weight once for its align attribute and once more for an inline text-align, and
    /// auto margins add a flat 2 to center. Blank input, no candidates, no votes or a parse error
    /// give Center.
    /// </summary>
    internal ContentAlign DetermineContentAlignment(string fragment)
    {
        if (string.IsNullOrWhiteSpace(fragment))
            return ContentAlign.Center;

        try
        {
            var doc = new HtmlAgilityPack.HtmlDocument() { OptionFixNestedTags = true };
            doc.LoadHtml(fragment);

            var leftScore = 0;
            var centerScore = 0;
            var rightScore = 0;

            Action<ContentAlign, int> addScore = delegate (ContentAlign align, int weight)
            {
                if (align == ContentAlign.Left)
                {
                    leftScore += weight;
                }
                if (align == ContentAlign.Center)
                {
                    centerScore += weight;
                }
                if (align == ContentAlign.Right)
                {
                    rightScore += weight;
                }
            };

            var candidateNodes = doc.DocumentNode.SelectNodes("//table|//td|//th|//div|//p|//section|//article|//h1|//h2|//h3|//h4|//h5|//h6");
            if (candidateNodes == null || candidateNodes.Count == 0)
                return ContentAlign.Center;

            var scannedNodes = 0;
            foreach (var node in candidateNodes)
            {
                scannedNodes++;
                var isTableCell = node.Name == "table" || node.Name == "td" || node.Name == "th";
                var baseWeight = isTableCell ? 3 : 2;
                if (scannedNodes <= 6)
                    baseWeight += 1;

                // "middle" counts as center only in the align attribute; text-align recognizes
                // only left, center and right.
                var alignAttr = node.GetAttributeValue("align", string.Empty).Trim().ToLowerInvariant();
                if (alignAttr == "left")
                    addScore(ContentAlign.Left, baseWeight);
                if (alignAttr == "center" || alignAttr == "middle")
                    addScore(ContentAlign.Center, baseWeight);
                if (alignAttr == "right")
                    addScore(ContentAlign.Right, baseWeight);

                var styleAttr = node.GetAttributeValue("style", string.Empty).ToLowerInvariant();
                if (string.IsNullOrWhiteSpace(styleAttr))
                    continue;

                // Only the first text-align in the style is counted.
                var textAlignMatch = System.Text.RegularExpressions.Regex.Match(styleAttr, @"text-align\s*:\s*(left|center|right)");
                if (textAlignMatch.Success)
                {
                    var value = textAlignMatch.Groups[1].Value;
                    if (value == "left")
                        addScore(ContentAlign.Left, baseWeight);
                    if (value == "center")
                        addScore(ContentAlign.Center, baseWeight);
                    if (value == "right")
                        addScore(ContentAlign.Right, baseWeight);
                }

                // Matches "margin: 0 auto" or any margin shorthand with auto before the next ';',
                // or margin-left and margin-right both set to auto.
                var hasAutoMargins =
                    System.Text.RegularExpressions.Regex.IsMatch(styleAttr, @"margin\s*:\s*[^;]*auto")
                    || (System.Text.RegularExpressions.Regex.IsMatch(styleAttr, @"margin-left\s*:\s*auto")
                        && System.Text.RegularExpressions.Regex.IsMatch(styleAttr, @"margin-right\s*:\s*auto"));

                if (hasAutoMargins)
                    addScore(ContentAlign.Center, 2);
            }

            if (leftScore == 0 && centerScore == 0 && rightScore == 0)
                return ContentAlign.Center;

            var maxScore = Math.Max(leftScore, Math.Max(centerScore, rightScore));
            // Center wins whenever it holds the top score. Example: left 7, center 7 gives Center;
            // left 7, right 7 gives Left, because left is checked before right; left 8, center 7
            // gives Left.
            var tieWithCenter =
                (Math.Abs(leftScore - centerScore) <= 1
                || Math.Abs(leftScore - rightScore) <= 1
                || Math.Abs(centerScore - rightScore) <= 1)
                && centerScore == maxScore;

            if (tieWithCenter)
                return ContentAlign.Center;
            if (centerScore == maxScore)
                return ContentAlign.Center;
            if (leftScore == maxScore)
                return ContentAlign.Left;
            return ContentAlign.Right;
        }
        catch
        {
            return ContentAlign.Center;
        }
    }

    /// <summary>
    /// Builds the div tagline appended after a fragment, aligned by EmailFragment rather than by
    /// the text it is appended to; the lowercased enum name supplies the CSS value, such as
    /// "center".
    /// </summary>
    private string GetBrandingRow()
    {
        var align = DetermineContentAlignment(EmailFragment);
        var cssAlign = align.ToString().ToLowerInvariant();
        return TaglineDivWrapper
            .Replace("{{ align }}", cssAlign)
            .Replace("{{ TaglineHtml }}", TaglineHtml);
    }

    /// <summary>
    /// Prefix and link text are HTML-encoded, and a null link text becomes "unsubscribe".
    /// </summary>
    private string GetUnsubscribeRow(UnsubscribeOptions opts, string alignText, bool asTableRow)
    {
        var wrapper = asTableRow ? UnsubscribeHTMLWrapperTR : UnsubscribeHTMLWrapperDiv;
        return wrapper
            .Replace("{{ align }}", alignText)
            .Replace("{{ UnsubscribePrefixText }}", System.Net.WebUtility.HtmlEncode(opts.PrefixText ?? string.Empty))
            .Replace("{{ UnsubscribeUrl }}", opts.UnsubscribeUrl ?? string.Empty)
            .Replace("{{ UnsubscribeLinkedText }}", System.Net.WebUtility.HtmlEncode(opts.LinkedText ?? "unsubscribe"));
    }

    /// <summary>
    /// Adds the footer as a row in the best-scoring table, or as the last child of the best div,
    /// aligned by that container's own HTML. With no table or div, or on any parse error, the div
    /// form is appended after the fragment, aligned by the whole fragment. A blank fragment gets no
    /// footer, while RenderEmail still adds one to the text bodies.
    /// </summary>
    private string InjectUnsubscribeIntoFragment(string fragment, UnsubscribeOptions opts)
    {
        if (string.IsNullOrWhiteSpace(fragment) || opts == null)
            return fragment ?? string.Empty;

        try
        {
            var doc = new HtmlAgilityPack.HtmlDocument();
            doc.OptionFixNestedTags = true;
            doc.LoadHtml(fragment);

            var container = FindBestBrandingContainer(doc);
            if (container == null)
            {
                var alignFallback = DetermineContentAlignment(fragment).ToString().ToLowerInvariant();
                return fragment + GetUnsubscribeRow(opts, alignFallback, false);
            }

            var align = DetermineContentAlignment(container.OuterHtml).ToString().ToLowerInvariant();
            if (container.Name.Equals("table", StringComparison.OrdinalIgnoreCase))
            {
                var unsubNode = HtmlAgilityPack.HtmlNode.CreateNode(GetUnsubscribeRow(opts, align, true));
                InsertRowIntoTable(container, unsubNode);
            }
            else
            {
                var unsubNode = HtmlAgilityPack.HtmlNode.CreateNode(GetUnsubscribeRow(opts, align, false));
                container.AppendChild(unsubNode);
            }

            return doc.DocumentNode.InnerHtml;
        }
        catch
        {
            var alignFallback = DetermineContentAlignment(fragment).ToString().ToLowerInvariant();
            return fragment + GetUnsubscribeRow(opts, alignFallback, false);
        }
    }

    /// <summary>
    /// Example: text "Hello  ", prefix "Stop?", null link text and URL U give "Hello", a blank
    /// line, "--", then "Stop? unsubscribe: U". Empty text still gets the leading divider, and
    /// Environment.NewLine makes line endings follow the host.
    /// </summary>
    private string AppendUnsubscribeToText(string textFragment, UnsubscribeOptions opts)
    {
        if (opts == null)
            return textFragment ?? string.Empty;

        var baseText = (textFragment ?? string.Empty).TrimEnd();
        var prefix = (opts.PrefixText ?? string.Empty).Trim();
        var linkedText = (opts.LinkedText ?? "unsubscribe").Trim();
        var url = opts.UnsubscribeUrl ?? string.Empty;

        var unsubscribeLine = string.IsNullOrEmpty(prefix)
            ? linkedText + ": " + url
            : prefix + " " + linkedText + ": " + url;

        var divider = Environment.NewLine + Environment.NewLine + "--" + Environment.NewLine;
        return baseText + divider + unsubscribeLine;
    }

    /// <summary>
    /// Skips blank fragments and any fragment that already contains the tagline markup in any
    /// casing, so rendering an already branded fragment again adds no second tagline.
    /// </summary>
    private string InjectBrandingIntoFragment(string fragment)
    {
        if (string.IsNullOrWhiteSpace(fragment))
            return fragment;

        if (fragment.IndexOf(TaglineHtml, StringComparison.OrdinalIgnoreCase) >= 0)
            return fragment;

        try
        {
            var doc = new HtmlAgilityPack.HtmlDocument();
            doc.OptionFixNestedTags = true;
            doc.LoadHtml(fragment);

            var container = FindBestBrandingContainer(doc);
            if (container == null)
            {
                return fragment + GetBrandingRow();
            }

            // Alignment is taken from the container itself, not from the whole fragment.
            var containerAlign = DetermineContentAlignment(container.OuterHtml).ToString().ToLowerInvariant();
            if (container.Name.Equals("table", StringComparison.OrdinalIgnoreCase))
            {
                var brandingNode = HtmlAgilityPack.HtmlNode.CreateNode(
                    TaglineHTMLWrapper
                        .Replace("{{ align }}", containerAlign)
                        .Replace("{{ TaglineHtml }}", TaglineHtml));

                InsertRowIntoTable(container, brandingNode);
            }
            else
            {
                var brandingNode = HtmlAgilityPack.HtmlNode.CreateNode(
                    TaglineDivWrapper
                        .Replace("{{ align }}", containerAlign)
                        .Replace("{{ TaglineHtml }}", TaglineHtml));

                container.AppendChild(brandingNode);
            }


            return doc.DocumentNode.InnerHtml;
        }
        catch
        {
            return fragment + GetBrandingRow();
        }
    }

    /// <summary>
    /// Returns the table or div with the highest ScoreContainer value, or null when there are none;
    /// ties keep the first candidate, because only a strictly higher score replaces the best.
    /// </summary>
    private HtmlAgilityPack.HtmlNode FindBestBrandingContainer(HtmlAgilityPack.HtmlDocument doc)
    {
        var candidates = doc.DocumentNode.SelectNodes("//table|//div");
        if (candidates == null || candidates.Count == 0)
        {
            return null;
        }

        HtmlAgilityPack.HtmlNode best = null;
        var bestScore = int.MinValue;

        foreach (var candidate in candidates)
        {
            var score = ScoreContainer(candidate);
            if (score > bestScore)
            {
                bestScore = score;
                best = candidate;
            }
        }

        return best;
    }

    /// <summary>
    /// Sums capped terms, with integer division truncating. Example: a table with two ancestors,
    /// class "container", 200 text characters, 5 rows, 40 descendants and width="600" scores
    /// 12+25+5+6+2+8+18 = 76. The class check is a substring test, so "content-pad" also earns the
    /// 8.
    /// </summary>
    private int ScoreContainer(HtmlAgilityPack.HtmlNode node)
    {
        var score = 0;

        // Structural preference: tables are preferred over div containers.
        score += node.Name.Equals("table", StringComparison.OrdinalIgnoreCase) ? 12 : 6;

        var textLength = (node.InnerText ?? string.Empty).Trim().Length;
        score += Math.Min(textLength, 400) / 8;

        var rowCount = node.SelectNodes(".//tr")?.Count ?? 0;
        score += Math.Min(rowCount, 20);

        var descendants = node.Descendants().Count();
        score += Math.Min(descendants, 60) / 6;

        // Depth proximity to root: deeper means more likely the wrapping content area.
        var depth = node.Ancestors().Count();
        score += Math.Min(depth, 6);

        var className = node.GetAttributeValue("class", string.Empty).ToLowerInvariant();
        if (className.Contains("container") || className.Contains("content"))
        {
            score += 8;
        }

        score += ScoreWidthHint(node);

        return score;
    }

    /// <summary>
    /// Scores the width attribute and, separately, the first width or max-width in the style, so
    /// width="600" plus style "max-width:600px" scores 36. min-width does not match, because the
    /// name must follow the start of the style or a semicolon.
    /// </summary>
    private int ScoreWidthHint(HtmlAgilityPack.HtmlNode node)
    {
        var score = 0;

        var widthAttr = node.GetAttributeValue("width", string.Empty);
        score += ScoreWidthValue(widthAttr);

        var styleAttr = node.GetAttributeValue("style", string.Empty);
        if (!string.IsNullOrWhiteSpace(styleAttr))
        {
            var widthMatch = System.Text.RegularExpressions.Regex.Match(
                styleAttr,
                @"(?:^|;)\s*(width|max-width)\s*:\s*([^;]+)",
                System.Text.RegularExpressions.RegexOptions.IgnoreCase);

            if (widthMatch.Success)
            {
                score += ScoreWidthValue(widthMatch.Groups[2].Value);
            }
        }

        return score;
    }

    /// <summary>
    /// Percentages score -18 at 95 or above, -4 at 70 or above, otherwise 6. Other values use their
    /// first number whatever the unit: 480–900 scores 18, 320 up to 480 scores 8, above 900 scores
    /// -3, and below 320 or no number scores 0. So "100%" gives -18, "600px" gives 18 and "40em"
    /// gives 0.
    /// </summary>
    private int ScoreWidthValue(string widthValue)
    {
        if (string.IsNullOrWhiteSpace(widthValue))
        {
            return 0;
        }

        var normalized = widthValue.Trim().ToLowerInvariant();

        if (normalized.EndsWith("%")
            && double.TryParse(normalized.Replace("%", string.Empty).Trim(), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var percent))
        {
            if (percent >= 95)
            {
                return -18;
            }

            if (percent >= 70)
            {
                return -4;
            }

            return 6;
        }

        var pxMatch = System.Text.RegularExpressions.Regex.Match(normalized, @"\d+(\.\d+)?");
        if (!pxMatch.Success)
        {
            return 0;
        }

        if (!double.TryParse(pxMatch.Value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var pixels))
        {
            return 0;
        }

        if (pixels >= 480 && pixels <= 900)
        {
            return 18;
        }

        if (pixels >= 320 && pixels < 480)
        {
            return 8;
        }

        if (pixels > 900)
        {
            return -3;
        }

        return 0;
    }

    /// <summary>
    /// Appends to the last direct tbody; without one, inserts before the first direct tfoot;
    /// otherwise appends to the table itself.
    /// </summary>
    private void InsertRowIntoTable(HtmlAgilityPack.HtmlNode table, HtmlAgilityPack.HtmlNode brandingRow)
    {
        var tbody = table.SelectSingleNode("./tbody[last()]");
        if (tbody != null)
        {
            tbody.AppendChild(brandingRow);
            return;
        }

        var tfoot = table.SelectSingleNode("./tfoot[1]");
        if (tfoot != null)
        {
            table.InsertBefore(brandingRow, tfoot);
            return;
        }

        table.AppendChild(brandingRow);
    }

    /// <summary>
    /// Text that already contains the tagline is returned unchanged, empty or whitespace-only text
    /// becomes the tagline alone, and anything else is trimmed at the end and followed by a blank
    /// line, "--" and the tagline.
    /// </summary>
    private string InjectBrandingIntoText(string textFragment)
    {
        var baseText = textFragment ?? string.Empty;
        var tagline = GetTextTagline();
        if (string.IsNullOrWhiteSpace(tagline))
            return baseText;

        if (baseText.IndexOf(tagline, StringComparison.OrdinalIgnoreCase) >= 0)
            return baseText;

        var trimmed = baseText.TrimEnd();
        if (trimmed.Length == 0)
            return tagline;

        return trimmed + Environment.NewLine + Environment.NewLine + "--" + Environment.NewLine + tagline;
    }

    /// <summary>
    /// Strips tags with a lazy regex and decodes entities, leaving the tagline's visible text
    /// without the bold markup.
    /// </summary>
    internal string GetTextTagline()
    {
        return System.Net.WebUtility.HtmlDecode(System.Text.RegularExpressions.Regex.Replace(TaglineHtml, "<.*?>", string.Empty));
    }
}
