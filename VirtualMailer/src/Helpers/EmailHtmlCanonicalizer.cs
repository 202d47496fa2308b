/*
 * Turns email HTML into a reduced fragment with a fixed shape for storage.
 * CanonicalizeForPersistence first cuts the input down to its body content with
 * ExtractBodyFragment, parses that fragment again, and runs NormalizeNode over each top-level
 * node. NormalizeNode works bottom-up, so every child is cleaned, merged and simplified before its
 * parent is converted, checked against the tag lists and stripped of attributes. Legacy tags are
 * rewritten to their kept equivalents, blocked elements are dropped with their content, unknown
 * elements are unwrapped, and attributes, classes and URL schemes are filtered against fixed allow
 * lists. Adjacent or nested copies of the same inline tag with identical attributes are merged,
 * and attributes are written back in sorted order so the output order does not depend on the input
 * order.
 */
using HtmlAgilityPack;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace VirtualMailer.Helpers
{
    /// <summary>
    /// Holds no mutable state: every field is a read-only lookup set built once, and all work is
    /// done on the HtmlDocument each call creates.
    /// </summary>
    internal static class EmailHtmlCanonicalizer
    {
        /// <summary>
        /// Elements kept after legacy conversion; any element neither listed here nor in
        /// BlockedTags is unwrapped so its content survives. b and i are not listed because
        /// ConvertLegacyPresentationNode has already turned them into strong and em.
        /// </summary>
        private static readonly HashSet<string> AllowedTags = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "a",
            "br",
            "center",
            "div",
            "em",
            "font",
            "h1",
            "h2",
            "h3",
            "h4",
            "hr",
            "img",
            "li",
            "ol",
            "p",
            "span",
            "strong",
            "table",
            "tbody",
            "td",
            "tfoot",
            "th",
            "thead",
            "tr",
            "u",
            "ul"
        };

        /// <summary>
        /// Elements removed together with everything inside them rather than unwrapped.
        /// </summary>
        private static readonly HashSet<string> BlockedTags = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "audio",
            "button",
            "canvas",
            "embed",
            "form",
            "iframe",
            "input",
            "link",
            "meta",
            "object",
            "option",
            "script",
            "select",
            "style",
            "textarea",
            "video"
        };

        /// <summary>
        /// Only these inline tags can be merged with an adjacent equivalent sibling or collapsed
        /// into an equivalent parent.
        /// </summary>
        private static readonly HashSet<string> MergeableInlineTags = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "a",
            "em",
            "span",
            "strong",
            "u"
        };

        /// <summary>
        /// The only class names SanitizeClassList keeps; all others are dropped from class
        /// attributes.
        /// </summary>
        private static readonly HashSet<string> AllowedResponsiveClasses = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "container",
            "content-pad",
            "mobile-center",
            "mobile-image",
            "stack-column"
        };

        /// <summary>
        /// Attributes accepted on every kept element. class and style are matched earlier in
        /// SanitizeAttributes and handled by their own rules, so they do not reach
        /// IsAllowedAttribute.
        /// </summary>
        private static readonly HashSet<string> GlobalAttributes = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "align",
            "bgcolor",
            "class",
            "height",
            "style",
            "valign",
            "width"
        };

        /// <summary>
        /// Extra attributes allowed on a elements only.
        /// </summary>
        private static readonly HashSet<string> AnchorAttributes = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "href",
            "rel",
            "target",
            "title"
        };

        /// <summary>
        /// Extra attributes allowed on img elements only.
        /// </summary>
        private static readonly HashSet<string> ImageAttributes = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "alt",
            "border",
            "src"
        };

        /// <summary>
        /// Extra attributes allowed on table elements only.
        /// </summary>
        private static readonly HashSet<string> TableAttributes = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "border",
            "cellpadding",
            "cellspacing",
            "role"
        };

        /// <summary>
        /// Extra attributes allowed on td and th elements only.
        /// </summary>
        private static readonly HashSet<string> CellAttributes = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "border",
            "colspan",
            "rowspan"
        };

        /// <summary>
        /// Returns the inner markup of the body element when one exists, otherwise the html
        /// element's children minus comments and head, otherwise the whole parsed document. Null
        /// input gives an empty string, while whitespace-only input is returned unchanged. If
        /// parsing throws, the trimmed input is returned as it was, so callers can get unparsed
        /// markup back.
        /// </summary>
        internal static string ExtractBodyFragment(string html)
        {
            if (string.IsNullOrWhiteSpace(html))
                return html ?? string.Empty;

            try
            {
                // OptionFixNestedTags lets the parser repair improperly nested tags before the
                // body is searched.
                var document = new HtmlDocument
                {
                    OptionFixNestedTags = true
                };
                document.LoadHtml(html);

                // The XPath //body finds a body element at any depth, not only directly under
                // html.
                var bodyNode = document.DocumentNode.SelectSingleNode("//body");
                if (bodyNode != null)
                    return bodyNode.InnerHtml.Trim();

                var htmlNode = document.DocumentNode.SelectSingleNode("//html");
                if (htmlNode != null)
                {
                    var builder = new StringBuilder();

                    // Reached only when no body element was found; head content is dropped, while
                    // other children are kept with their own tags.
                    foreach (var child in htmlNode.ChildNodes)
                    {
                        if (child.NodeType == HtmlNodeType.Comment)
                            continue;

                        if (child.Name.Equals("head", StringComparison.OrdinalIgnoreCase))
                            continue;

                        if (child.Name.Equals("body", StringComparison.OrdinalIgnoreCase))
                        {
                            builder.Append(child.InnerHtml);
                            continue;
                        }

                        builder.Append(child.OuterHtml);
                    }

                    return builder.ToString().Trim();
                }

                // Plain fragments with neither html nor body wrappers end up here as the parsed
                // markup.
                return document.DocumentNode.InnerHtml.Trim();
            }
            catch
            {
                return html.Trim();
            }
        }

        /// <summary>
        /// Entry point for storage: returns an empty string for null, empty or whitespace input,
        /// else the canonical fragment. Example:
        /// '&lt;html&gt;&lt;body&gt;&lt;b&gt;Hi&lt;/b&gt;&lt;b&gt;
        /// there&lt;/b&gt;&lt;/body&gt;&lt;/html&gt;' extracts to '&lt;b&gt;Hi&lt;/b&gt;&lt;b&gt;
        /// there&lt;/b&gt;', both b tags become strong, and the root merge yields '&lt;strong&gt;Hi
        /// there&lt;/strong&gt;'.
        /// </summary>
        internal static string CanonicalizeForPersistence(string html)
        {
            var fragment = ExtractBodyFragment(html);
            if (string.IsNullOrWhiteSpace(fragment))
                return string.Empty;

            var document = new HtmlDocument
            {
                OptionFixNestedTags = true
            };
            // The fragment is parsed again so the tree holds only body content, with no html, head
            // or body wrappers around it.
            document.LoadHtml(fragment);

            // ToList snapshots the children because normalization removes, replaces or unwraps
            // nodes in the live collection; children an unwrap inserts in place were already
            // normalized, so they need no second pass.
            foreach (var node in document.DocumentNode.ChildNodes.ToList())
                NormalizeNode(node);

            // Top-level siblings are merged here because NormalizeNode merges only the children of
            // the element it is processing, never the document's own children.
            MergeAdjacentEquivalentInlineNodes(document.DocumentNode);
            return document.DocumentNode.InnerHtml.Trim();
        }

        /// <summary>
        /// Cleans one node and its subtree and returns the node that now stands in its place, or
        /// null when it was removed or unwrapped. Comments and any node that is neither element nor
        /// text are removed; text is kept as is.
        /// </summary>
        private static HtmlNode NormalizeNode(HtmlNode node)
        {
            if (node == null)
                return null;

            if (node.NodeType == HtmlNodeType.Comment)
            {
                node.Remove();
                return null;
            }

            if (node.NodeType == HtmlNodeType.Text)
                return node;

            if (node.NodeType != HtmlNodeType.Element)
            {
                node.Remove();
                return null;
            }

            // Children are processed first, so by the time this element is unwrapped or removed
            // its content is already clean, and sibling merging sees the final tag names of its
            // children, e.g. two former b tags that are both strong by now.
            foreach (var child in node.ChildNodes.ToList())
                NormalizeNode(child);
            MergeAdjacentEquivalentInlineNodes(node);

            // Legacy conversion must come before the allow-list checks: b and i are not in
            // AllowedTags and would otherwise be unwrapped, losing their bold and italic meaning.
            node = ConvertLegacyPresentationNode(node);
            if (node == null)
                return null;

            // Blocked elements are removed together with all their content.
            if (BlockedTags.Contains(node.Name))
            {
                node.Remove();
                return null;
            }

            // Other unknown elements, e.g. section, are unwrapped: the tag goes but its already
            // normalized children stay in place.
            if (!AllowedTags.Contains(node.Name))
            {
                UnwrapNode(node);
                return null;
            }

            // Attributes are filtered before simplification because SimplifyNode's rules depend on
            // the final attribute set, e.g. a span with no attributes left is unwrapped.
            SanitizeAttributes(node);
            return SimplifyNode(node);
        }

        /// <summary>
        /// Maps presentational tags to their kept equivalents and returns the node now in the tree,
        /// which differs from the argument whenever RenameNode replaced it.
        /// </summary>
        private static HtmlNode ConvertLegacyPresentationNode(HtmlNode node)
        {
            if (node == null || node.NodeType != HtmlNodeType.Element)
                return node;

            if (node.Name.Equals("b", StringComparison.OrdinalIgnoreCase))
                return RenameNode(node, "strong");

            if (node.Name.Equals("i", StringComparison.OrdinalIgnoreCase))
                return RenameNode(node, "em");

            if (node.Name.Equals("center", StringComparison.OrdinalIgnoreCase))
            {
                // An existing align value wins; center supplies one only when none is set.
                if (string.IsNullOrWhiteSpace(node.GetAttributeValue("align", string.Empty)))
                    node.SetAttributeValue("align", "center");
                return RenameNode(node, "div");
            }

            if (node.Name.Equals("font", StringComparison.OrdinalIgnoreCase))
            {
                // Existing style declarations are read first so the color, face and size
                // attributes then overwrite matching keys: style='color:red' with color='blue'
                // ends as color: blue.
                var declarations = EmailBuilder.ParseStyleDeclarations(node.GetAttributeValue("style", string.Empty));
                AppendLegacyFontStyles(node, declarations);
                // The color, face and size attributes are copied onto the span by RenameNode but
                // are dropped later by SanitizeAttributes, because no allow list contains them.
                var replacement = RenameNode(node, "span");
                // Style is applied to the replacement, since the original font node is detached
                // once renamed.
                ApplyStyleDeclarations(replacement, declarations);
                return replacement;
            }

            return node;
        }

        /// <summary>
        /// Folds the font element's color, face and size attributes into the declaration map; blank
        /// attributes leave existing declarations untouched.
        /// </summary>
        private static void AppendLegacyFontStyles(HtmlNode node, IDictionary<string, string> declarations)
        {
            var color = node.GetAttributeValue("color", string.Empty).Trim();
            if (!string.IsNullOrWhiteSpace(color))
                declarations["color"] = color;

            var face = node.GetAttributeValue("face", string.Empty).Trim();
            if (!string.IsNullOrWhiteSpace(face))
                declarations["font-family"] = face;

            var size = node.GetAttributeValue("size", string.Empty).Trim();
            if (!string.IsNullOrWhiteSpace(size))
                declarations["font-size"] = ConvertLegacyFontSize(size);
        }

        /// <summary>
        /// Maps the HTML size scale 1 to 7 onto pixel sizes, e.g. size='5' gives 24px. Any other
        /// value, including relative forms such as +1 or values already in px, is passed through
        /// trimmed.
        /// </summary>
        private static string ConvertLegacyFontSize(string size)
        {
            var trimmed = (size ?? string.Empty).Trim();
            switch (trimmed)
            {
                case "1": return "10px";
                case "2": return "13px";
                case "3": return "16px";
                case "4": return "19px";
                case "5": return "24px";
                case "6": return "32px";
                case "7": return "48px";
                default: return trimmed;
            }
        }

        /// <summary>
        /// Rebuilds the attribute list from scratch: names are trimmed and lowercased, event
        /// handlers (any name starting with on), data- attributes, id and editor flags are dropped,
        /// style is reparsed, class is filtered, and the rest must pass the per-tag allow list with
        /// a non-blank value that has no scriptable scheme.
        /// </summary>
        private static void SanitizeAttributes(HtmlNode node)
        {
            if (node == null || node.NodeType != HtmlNodeType.Element)
                return;

            var nodeName = node.Name;
            string styleValue = null;
            string classValue = null;
            var allowedAttributes = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

            foreach (var attribute in node.Attributes.ToList())
            {
                var name = attribute.Name ?? string.Empty;
                if (string.IsNullOrWhiteSpace(name))
                    continue;

                var normalizedName = name.Trim().ToLowerInvariant();
                if (normalizedName.StartsWith("data-", StringComparison.OrdinalIgnoreCase)
                    || normalizedName.StartsWith("data-mce-", StringComparison.OrdinalIgnoreCase)
                    || normalizedName.StartsWith("on", StringComparison.OrdinalIgnoreCase)
                    || normalizedName.Equals("contenteditable", StringComparison.OrdinalIgnoreCase)
                    || normalizedName.Equals("draggable", StringComparison.OrdinalIgnoreCase)
                    || normalizedName.Equals("spellcheck", StringComparison.OrdinalIgnoreCase)
                    || normalizedName.Equals("tabindex", StringComparison.OrdinalIgnoreCase)
                    || normalizedName.Equals("id", StringComparison.OrdinalIgnoreCase)
                    || normalizedName.Equals("className", StringComparison.OrdinalIgnoreCase)
                    || normalizedName.Equals("xmlns", StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }

                // Style is reparsed and rebuilt through EmailBuilder so its formatting is
                // normalized; if no declarations parse, the attribute is dropped entirely.
                if (normalizedName.Equals("style", StringComparison.OrdinalIgnoreCase))
                {
                    var declarations = EmailBuilder.ParseStyleDeclarations(attribute.Value);
                    if (declarations.Count > 0)
                        styleValue = EmailBuilder.BuildStyleAttribute(declarations);
                    continue;
                }

                if (normalizedName.Equals("class", StringComparison.OrdinalIgnoreCase))
                {
                    // Only class names from AllowedResponsiveClasses survive; a class attribute
                    // with none of them yields null and is not written back.
                    classValue = SanitizeClassList(attribute.Value);
                    continue;
                }

                // Checked against the element's tag name, e.g. colspan passes on td but not on
                // div.
                if (!IsAllowedAttribute(nodeName, normalizedName))
                    continue;

                // Blank values, and href or src values with a scriptable scheme, come back null,
                // which drops the attribute.
                var value = NormalizeAttributeValue(normalizedName, attribute.Value);
                if (!string.IsNullOrWhiteSpace(value))
                    allowedAttributes[normalizedName] = value;
            }

            // All attributes are removed and re-added so output order is fixed: allowed attributes
            // alphabetically, then class, then style. CanMergeNodes sorts for its own comparison,
            // but the persisted text depends on this order.
            node.Attributes.RemoveAll();

            foreach (var pair in allowedAttributes.OrderBy(pair => pair.Key, StringComparer.OrdinalIgnoreCase))
                node.SetAttributeValue(pair.Key, pair.Value);

            if (!string.IsNullOrWhiteSpace(classValue))
                node.SetAttributeValue("class", classValue);

            if (!string.IsNullOrWhiteSpace(styleValue))
                node.SetAttributeValue("style", styleValue);

            // Every img ends with an alt attribute, empty when the source had none or had a blank
            // one.
            if (node.Name.Equals("img", StringComparison.OrdinalIgnoreCase) && node.Attributes["alt"] == null)
                node.SetAttributeValue("alt", string.Empty);
        }

        /// <summary>
        /// Global attributes are allowed on every element; a, img and table also accept their own
        /// set, and td and th accept CellAttributes. Any other element gets only the global set,
        /// e.g. border on a div is rejected.
        /// </summary>
        private static bool IsAllowedAttribute(string nodeName, string attributeName)
        {
            if (GlobalAttributes.Contains(attributeName))
                return true;

            if (nodeName.Equals("a", StringComparison.OrdinalIgnoreCase))
                return AnchorAttributes.Contains(attributeName);

            if (nodeName.Equals("img", StringComparison.OrdinalIgnoreCase))
                return ImageAttributes.Contains(attributeName);

            if (nodeName.Equals("table", StringComparison.OrdinalIgnoreCase))
                return TableAttributes.Contains(attributeName);

            if ((nodeName.Equals("td", StringComparison.OrdinalIgnoreCase)
                || nodeName.Equals("th", StringComparison.OrdinalIgnoreCase))
                && CellAttributes.Contains(attributeName))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns the trimmed value, or null when it is blank or when an href or src carries a
        /// refused scheme; the caller treats null as a signal to drop the attribute.
        /// </summary>
        private static string NormalizeAttributeValue(string attributeName, string attributeValue)
        {
            var trimmed = (attributeValue ?? string.Empty).Trim();
            if (string.IsNullOrWhiteSpace(trimmed))
                return null;

            if (attributeName.Equals("href", StringComparison.OrdinalIgnoreCase)
                || attributeName.Equals("src", StringComparison.OrdinalIgnoreCase))
            {
                if (HasScriptableScheme(attributeName, trimmed))
                    return null;
            }

            return trimmed;
        }

        /// <summary>
        /// Decides whether a URL names a script or refused data scheme. Entities are decoded and
        /// every space and control character is removed first, so spaced-out or entity-encoded
        /// scheme names are still recognised, e.g. 'java script:alert(1)' compacts to
        /// 'javascript:alert(1)'.
        /// </summary>
        private static bool HasScriptableScheme(string attributeName, string value)
        {
            var decoded = HtmlEntity.DeEntitize(value) ?? string.Empty;
            var compact = new string(decoded.Where(ch => ch > ' ').ToArray());

            // No colon, or a colon in first position, means there is no scheme, so relative URLs
            // such as 'page.html' pass.
            var colonIndex = compact.IndexOf(':');
            if (colonIndex <= 0)
                return false;

            var scheme = compact.Substring(0, colonIndex);
            // A slash, question mark or hash before the first colon means the colon belongs to a
            // path, query or fragment, e.g. '/a:b' or '?x=1:2', not to a scheme.
            if (scheme.IndexOfAny(new[] { '/', '?', '#' }) >= 0)
                return false;

            if (scheme.Equals("javascript", StringComparison.OrdinalIgnoreCase)
                || scheme.Equals("vbscript", StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }

            // data URLs are refused except on src when the compacted value starts with
            // data:image/, so an inline image is kept while an href to data:text/html is dropped.
            if (scheme.Equals("data", StringComparison.OrdinalIgnoreCase))
            {
                return !(attributeName.Equals("src", StringComparison.OrdinalIgnoreCase)
                    && compact.StartsWith("data:image/", StringComparison.OrdinalIgnoreCase));
            }

            // Any other scheme, such as http, https or mailto, is accepted.
            return false;
        }

        /// <summary>
        /// Splits on whitespace, keeps only allowed class names, removes case-insensitive
        /// duplicates and sorts them, e.g. 'stack-column promo container stack-column' gives
        /// 'container stack-column'; returns null when nothing is left.
        /// </summary>
        private static string SanitizeClassList(string classValue)
        {
            if (string.IsNullOrWhiteSpace(classValue))
                return null;

            var sanitized = string.Join(
                " ",
                classValue.Split(new[] { ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries)
                    .Where(AllowedResponsiveClasses.Contains)
                    .Distinct(StringComparer.OrdinalIgnoreCase)
                    .OrderBy(name => name, StringComparer.OrdinalIgnoreCase));

            return string.IsNullOrWhiteSpace(sanitized) ? null : sanitized;
        }

        /// <summary>
        /// Applies the per-element cleanups after attributes are filtered and returns the surviving
        /// node, or null when it was unwrapped or removed. Span conversion runs first so the later
        /// steps see the final tag name: &lt;span
        /// style="font-weight:bold"&gt;&lt;strong&gt;x&lt;/strong&gt;&lt;/span&gt; becomes a strong
        /// around a strong, which the collapse step reduces to &lt;strong&gt;x&lt;/strong&gt;.
        /// </summary>
        private static HtmlNode SimplifyNode(HtmlNode node)
        {
            if (node == null || node.NodeType != HtmlNodeType.Element)
                return node;

            node = ConvertPureSemanticSpan(node);
            RemoveRedundantSemanticStyles(node);
            node = CollapseNestedEquivalentWrapper(node);
            if (node == null)
                return null;

            // An anchor whose href is missing or was stripped for its scheme is unwrapped, keeping
            // its text.
            if (node.Name.Equals("a", StringComparison.OrdinalIgnoreCase)
                && string.IsNullOrWhiteSpace(node.GetAttributeValue("href", string.Empty)))
            {
                UnwrapNode(node);
                return null;
            }

            // A span left with no attributes carries no formatting, so its content is kept without
            // it.
            if (node.Name.Equals("span", StringComparison.OrdinalIgnoreCase) && !node.Attributes.Any())
            {
                UnwrapNode(node);
                return null;
            }

            // An image without a usable src is removed.
            if (node.Name.Equals("img", StringComparison.OrdinalIgnoreCase)
                && string.IsNullOrWhiteSpace(node.GetAttributeValue("src", string.Empty)))
            {
                node.Remove();
                return null;
            }

            // Empty wrappers are removed last, after the steps above may have renamed or emptied
            // the node; ShouldRemoveEmptyWrapper decides which tags qualify.
            if (ShouldRemoveEmptyWrapper(node))
            {
                node.Remove();
                return null;
            }

            return node;
        }

        /// <summary>
        /// Turns a span whose only attribute is a single-declaration style into the matching tag:
        /// font-weight bold, 700, 800 or 900 gives strong, font-style italic gives em, and any
        /// text-decoration containing underline gives u. A second declaration or any other
        /// attribute leaves the span as it is.
        /// </summary>
        private static HtmlNode ConvertPureSemanticSpan(HtmlNode node)
        {
            if (node == null || !node.Name.Equals("span", StringComparison.OrdinalIgnoreCase))
                return node;

            if (node.Attributes.Count != 1 || node.Attributes["style"] == null)
                return node;

            var declarations = EmailBuilder.ParseStyleDeclarations(node.GetAttributeValue("style", string.Empty));
            if (declarations.Count != 1)
                return node;

            var declaration = declarations.First();
            if (declaration.Key.Equals("font-weight", StringComparison.OrdinalIgnoreCase)
                && IsBoldValue(declaration.Value))
            {
                // The style is removed before renaming so the new element carries no attributes,
                // because RenameNode copies whatever is left.
                node.Attributes.Remove("style");
                return RenameNode(node, "strong");
            }

            if (declaration.Key.Equals("font-style", StringComparison.OrdinalIgnoreCase)
                && declaration.Value.Equals("italic", StringComparison.OrdinalIgnoreCase))
            {
                node.Attributes.Remove("style");
                return RenameNode(node, "em");
            }

            if (declaration.Key.Equals("text-decoration", StringComparison.OrdinalIgnoreCase)
                && declaration.Value.IndexOf("underline", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                node.Attributes.Remove("style");
                return RenameNode(node, "u");
            }

            return node;
        }

        /// <summary>
        /// Drops declarations that repeat what the tag already means, such as font-weight: bold on
        /// strong, and keeps the rest; when nothing is dropped the style text is left exactly as it
        /// was.
        /// </summary>
        private static void RemoveRedundantSemanticStyles(HtmlNode node)
        {
            if (node == null || node.Attributes["style"] == null)
                return;

            var declarations = EmailBuilder.ParseStyleDeclarations(node.GetAttributeValue("style", string.Empty));
            var changed = false;

            if (node.Name.Equals("strong", StringComparison.OrdinalIgnoreCase)
                && declarations.TryGetValue("font-weight", out var weightValue)
                && IsBoldValue(weightValue))
            {
                declarations.Remove("font-weight");
                changed = true;
            }

            if (node.Name.Equals("em", StringComparison.OrdinalIgnoreCase)
                && declarations.TryGetValue("font-style", out var fontStyleValue)
                && fontStyleValue.Equals("italic", StringComparison.OrdinalIgnoreCase))
            {
                declarations.Remove("font-style");
                changed = true;
            }

            if (node.Name.Equals("u", StringComparison.OrdinalIgnoreCase)
                && declarations.TryGetValue("text-decoration", out var decorationValue)
                && decorationValue.IndexOf("underline", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                declarations.Remove("text-decoration");
                changed = true;
            }

            if (!changed)
                return;

            // If every declaration was dropped, ApplyStyleDeclarations removes the style attribute
            // rather than leaving an empty one.
            ApplyStyleDeclarations(node, declarations);
        }

        /// <summary>
        /// Only bold and the weights 700, 800 and 900 count; bolder, 600 or normal do not.
        /// </summary>
        private static bool IsBoldValue(string value)
        {
            var trimmed = (value ?? string.Empty).Trim();
            return trimmed.Equals("bold", StringComparison.OrdinalIgnoreCase)
                || trimmed.Equals("700", StringComparison.OrdinalIgnoreCase)
                || trimmed.Equals("800", StringComparison.OrdinalIgnoreCase)
                || trimmed.Equals("900", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Writes the declarations back through EmailBuilder.BuildStyleAttribute, or removes style
        /// when the map is null or empty.
        /// </summary>
        private static void ApplyStyleDeclarations(HtmlNode node, IDictionary<string, string> declarations)
        {
            if (node == null)
                return;

            if (declarations == null || declarations.Count == 0)
            {
                node.Attributes.Remove("style");
                return;
            }

            node.SetAttributeValue("style", EmailBuilder.BuildStyleAttribute(declarations));
        }

        /// <summary>
        /// Repeatedly absorbs a sole child element that CanMergeNodes considers equivalent, moving
        /// the grandchildren up, e.g.
        /// &lt;em&gt;&lt;em&gt;&lt;em&gt;x&lt;/em&gt;&lt;/em&gt;&lt;/em&gt; becomes
        /// &lt;em&gt;x&lt;/em&gt; over two passes. Any second child, including whitespace text,
        /// stops the loop, and the same node is returned.
        /// </summary>
        private static HtmlNode CollapseNestedEquivalentWrapper(HtmlNode node)
        {
            if (node == null)
                return null;

            while (node.ChildNodes.Count == 1 && node.ChildNodes[0].NodeType == HtmlNodeType.Element)
            {
                var child = node.ChildNodes[0];
                if (!CanMergeNodes(node, child))
                    break;

                // Grandchildren are appended in order after the inner wrapper, which is then
                // removed, so their sequence is kept.
                foreach (var grandChild in child.ChildNodes.ToList())
                    node.AppendChild(grandChild);

                child.Remove();
            }

            return node;
        }

        /// <summary>
        /// Only a, div, em, p, span, strong and u are removed when empty; elements such as td, li
        /// or table stay even with no content.
        /// </summary>
        private static bool ShouldRemoveEmptyWrapper(HtmlNode node)
        {
            if (node == null)
                return false;

            if (!node.Name.Equals("a", StringComparison.OrdinalIgnoreCase)
                && !node.Name.Equals("div", StringComparison.OrdinalIgnoreCase)
                && !node.Name.Equals("em", StringComparison.OrdinalIgnoreCase)
                && !node.Name.Equals("p", StringComparison.OrdinalIgnoreCase)
                && !node.Name.Equals("span", StringComparison.OrdinalIgnoreCase)
                && !node.Name.Equals("strong", StringComparison.OrdinalIgnoreCase)
                && !node.Name.Equals("u", StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }

            return !HasRenderableContent(node);
        }

        /// <summary>
        /// Recursively looks for non-whitespace text or a br, hr, img, table, ol or ul anywhere
        /// below the node, e.g. &lt;p&gt;&lt;span&gt; &lt;/span&gt;&lt;/p&gt; has none and is
        /// removed, while &lt;p&gt;&lt;br&gt;&lt;/p&gt; is kept.
        /// </summary>
        private static bool HasRenderableContent(HtmlNode node)
        {
            foreach (var child in node.ChildNodes)
            {
                if (child.NodeType == HtmlNodeType.Text && !string.IsNullOrWhiteSpace(child.InnerText))
                    return true;

                if (child.NodeType == HtmlNodeType.Element)
                {
                    if (child.Name.Equals("br", StringComparison.OrdinalIgnoreCase)
                        || child.Name.Equals("hr", StringComparison.OrdinalIgnoreCase)
                        || child.Name.Equals("img", StringComparison.OrdinalIgnoreCase)
                        || child.Name.Equals("table", StringComparison.OrdinalIgnoreCase)
                        || child.Name.Equals("ol", StringComparison.OrdinalIgnoreCase)
                        || child.Name.Equals("ul", StringComparison.OrdinalIgnoreCase))
                    {
                        return true;
                    }

                    if (HasRenderableContent(child))
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Merges runs of adjacent sibling elements that CanMergeNodes accepts, joining their
        /// children in order, e.g.
        /// &lt;strong&gt;a&lt;/strong&gt;&lt;strong&gt;b&lt;/strong&gt;&lt;strong&gt;c&lt;/strong&gt;
        /// becomes &lt;strong&gt;abc&lt;/strong&gt;. Text or any different element between two
        /// candidates, even a single space, keeps them apart.
        /// </summary>
        private static void MergeAdjacentEquivalentInlineNodes(HtmlNode parentNode)
        {
            if (parentNode == null || parentNode.ChildNodes.Count < 2)
                return;

            var index = 0;
            while (index < parentNode.ChildNodes.Count - 1)
            {
                var current = parentNode.ChildNodes[index];
                var next = parentNode.ChildNodes[index + 1];

                if (!CanMergeNodes(current, next))
                {
                    index++;
                    continue;
                }

                foreach (var child in next.ChildNodes.ToList())
                    current.AppendChild(child);

                next.Remove();
                // The index is not advanced after a merge, so the grown node is compared with its
                // new next sibling. Children that became adjacent inside it are not merged with
                // each other, e.g. <em><u>a</u></em><em><u>b</u></em> ends as
                // <em><u>a</u><u>b</u></em>.
                CollapseNestedEquivalentWrapper(current);
            }
        }

        /// <summary>
        /// Two nodes are equivalent only when both are elements of the same MergeableInlineTags
        /// name with the same set of attribute name=value pairs. Pairs are compared after sorting
        /// by name and ignoring case in both names and values, so href values that differ only in
        /// letter case count as equal.
        /// </summary>
        private static bool CanMergeNodes(HtmlNode leftNode, HtmlNode rightNode)
        {
            if (leftNode == null || rightNode == null)
                return false;

            if (leftNode.NodeType != HtmlNodeType.Element || rightNode.NodeType != HtmlNodeType.Element)
                return false;

            if (!MergeableInlineTags.Contains(leftNode.Name) || !MergeableInlineTags.Contains(rightNode.Name))
                return false;

            if (!leftNode.Name.Equals(rightNode.Name, StringComparison.OrdinalIgnoreCase))
                return false;

            var leftAttributes = leftNode.Attributes
                .OrderBy(attribute => attribute.Name, StringComparer.OrdinalIgnoreCase)
                .Select(attribute => attribute.Name + "=" + attribute.Value)
                .ToList();

            var rightAttributes = rightNode.Attributes
                .OrderBy(attribute => attribute.Name, StringComparer.OrdinalIgnoreCase)
                .Select(attribute => attribute.Name + "=" + attribute.Value)
                .ToList();

            return leftAttributes.SequenceEqual(rightAttributes, StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Replaces the node with a new element of the given name, copying attributes and appending
        /// the children in order, and returns the replacement; callers must continue with the
        /// returned node because the original is no longer in the tree. Same-name requests and
        /// detached nodes are returned unchanged.
        /// </summary>
        private static HtmlNode RenameNode(HtmlNode node, string newName)
        {
            if (node == null || string.IsNullOrWhiteSpace(newName))
                return node;

            if (node.Name.Equals(newName, StringComparison.OrdinalIgnoreCase))
                return node;

            if (node.ParentNode == null || node.OwnerDocument == null)
                return node;

            var replacement = node.OwnerDocument.CreateElement(newName);

            foreach (var attribute in node.Attributes.ToList())
                replacement.SetAttributeValue(attribute.Name, attribute.Value);

            foreach (var child in node.ChildNodes.ToList())
                replacement.AppendChild(child);

            node.ParentNode.ReplaceChild(replacement, node);
            return replacement;
        }

        /// <summary>
        /// Replaces the node with its own children in their original order, keeping the content
        /// while dropping the tag. A node with no parent is simply removed, content included.
        /// </summary>
        private static void UnwrapNode(HtmlNode node)
        {
            if (node == null)
                return;

            var parent = node.ParentNode;
            if (parent == null)
            {
                node.Remove();
                return;
            }

            foreach (var child in node.ChildNodes.ToList())
                parent.InsertBefore(child, node);

            parent.RemoveChild(node);
        }
    }
}
