/*
 * Builds one complete HTML page from a news feed in a single StringBuilder: first a style sheet
 * whose colours are read from AppTheme at call time, then either a notice or one block per item.
 * Render is the only entry point and keeps no state between calls.
 */
using System.Drawing;
using System.Linq;
using System.Net;
using System.Text;
using VirtualMailer.Classes;

namespace VirtualMailer.Services
{
    /// <summary>
    /// Turns the news feed into a page in the current theme's colours, newest item first. Titles
    /// and types are encoded; a summary is the feed's own HTML and may hold links.
    /// </summary>
    internal static class NewsFeedHtmlRenderer
    {
        internal static string Render(NewsFeed feed)
        {
            var html = new StringBuilder();
            // ColorTranslator.ToHtml may give a colour name such as "White" instead of #rrggbb;
            // CSS accepts both.
            html.Append("<!DOCTYPE html><html><head><meta charset=\"utf-8\"><style>")
                .Append("body{font-family:'Segoe UI',sans-serif;font-size:10pt;margin:16px;background:").Append(ColorTranslator.ToHtml(AppTheme.Base))
                .Append(";color:").Append(ColorTranslator.ToHtml(AppTheme.PrimaryTextColor)).Append("}")
                .Append("h2{font-size:13pt;margin:0 0 4px 0}.meta{color:").Append(ColorTranslator.ToHtml(AppTheme.SubduedTextColor)).Append(";margin-bottom:8px}")
                .Append(".item{padding:12px 0;border-bottom:1px solid ").Append(ColorTranslator.ToHtml(AppTheme.PanelDividerColor)).Append("}")
                .Append("a{color:").Append(ColorTranslator.ToHtml(AppTheme.TextAccent)).Append("}</style></head><body>");

            // A null feed and a feed with null Items both fall back to an empty sequence, so the
            // page still renders.
            var items = feed?.Items ?? Enumerable.Empty<NewsFeedItem>();
            if (!items.Any())
                html.Append("<p>No news is available right now.</p>");

            // OrderByDescending is stable, so items with equal dates keep their feed order.
            foreach (NewsFeedItem item in items.OrderByDescending(i => i.Date))
            {
                // "D" is the current culture's long date pattern, with no time of day.
                html.Append("<div class=\"item\"><h2>").Append(WebUtility.HtmlEncode(item.Title)).Append("</h2><div class=\"meta\">")
                    .Append(item.Date.ToString("D"));
                if (!string.IsNullOrWhiteSpace(item.Type))
                    html.Append(" &middot; ").Append(WebUtility.HtmlEncode(item.Type));
                html.Append("</div><div>").Append(item.Summary).Append("</div></div>");
            }

            return html.Append("</body></html>").ToString();
        }
    }
}
