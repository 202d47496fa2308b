/*
 * Converts HTML into the plain-text part of an email. It parses with HtmlAgilityPack, deletes
 * script and style elements, and walks the tree recursively. The walk appends trimmed text and
 * line breaks to one builder, with special handling for links and list items. Entities are decoded
 * only at the end, and the result is then reduced to nonblank trimmed lines separated by blank
 * lines.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Text;
using System.Windows.Forms;
using HtmlAgilityPack;
using HtmlDocument = HtmlAgilityPack.HtmlDocument;
using System.Web;

namespace VirtualMailer.Helpers
{
    public static class HtmlToTextConverter
    {
        /// <summary>
        /// Converts HTML to clean plain text suitable for email text part.
        /// Removes CSS/JS, decodes HTML entities, preserves line structure.
        /// </summary>
        public static string GeneratePlainTextFromHtml(string html)
        {
            if (string.IsNullOrWhiteSpace(html)) return string.Empty;

            var doc = new HtmlDocument();
            doc.LoadHtml(html);

            // Remove unwanted nodes
            var remove = doc.DocumentNode.SelectNodes("//script|//style");
            // SelectNodes returns null rather than an empty collection when nothing matches, so
            // the guard is needed.
            if (remove != null)
            {
                foreach (var node in remove)
                    node.Remove();
            }

            // Replace rendered HTML breaks with line breaks
            var sb = new StringBuilder();

            ConvertNode(doc.DocumentNode, sb);

            // Normalize whitespace
            return NormalizeWhitespace(HttpUtility.HtmlDecode(sb.ToString())).Trim();
        }

        private static void ConvertNode(HtmlNode node, StringBuilder sb)
        {
            if (node == null) return;

            // Text nodes are named "#text", so they skip the switch and reach the text check
            // below. The block tags start a new line before their content, and p and div also end
            // one after their children.
            switch (node.Name.ToLower())
            {
                case "br":
                    sb.AppendLine();
                    break;

                case "tr":
                case "div":
                case "section":
                case "p":
                    sb.AppendLine();
                    break;

                case "li":
                    sb.AppendLine();
                    sb.Append("• ");
                    break;

                // The anchor's InnerText flattens any nested markup into one string. A link whose
                // text is blank is dropped entirely, URL included. Text "Go" with a non-blank href
                // gives "Go (href)".
                case "a":
                    string href = node.GetAttributeValue("href", "");
                    string anchorText = node.InnerText?.Trim();

                    if (!string.IsNullOrWhiteSpace(anchorText))
                    {
                        sb.Append(anchorText);

                        // Append URL for plain-text email support.
                        if(!String.IsNullOrWhiteSpace(href))
                            sb.Append(" (" + href + ")");
                    }

                    return; // <a> content is handled here, no further child ops needed
            }


            // Text fragment check
            if (node.NodeType == HtmlNodeType.Text)
            {
                // Each text fragment is trimmed and followed by one space, so adjacent inline
                // fragments stay separated on the same line.
                string text = node.InnerText;
                if (!string.IsNullOrWhiteSpace(text))
                    sb.Append(text.Trim() + " ");
            }

            // Process children
            foreach (var child in node.ChildNodes)
                ConvertNode(child, sb);

            // Anything after <p> or <div> ends block
            if (node.Name.Equals("p", StringComparison.OrdinalIgnoreCase) ||
                node.Name.Equals("div", StringComparison.OrdinalIgnoreCase))
            {
                sb.AppendLine();
            }
        }

        private static string NormalizeWhitespace(string input)
        {
            var lines = input
                .Split(new[] { "\r\n", "\n" }, StringSplitOptions.None)
                .Select(l => l.Trim())
                .Where(l => !string.IsNullOrEmpty(l));

            // Every remaining break becomes a blank-line gap, and runs of blank lines collapse to
            // one gap. Example: "\n Hi \n\n There \n" becomes "Hi", two Environment.NewLine, then
            // "There".
            return string.Join(Environment.NewLine + Environment.NewLine, lines);
        }

    }
}
