using System.Linq;
using VirtualMailer.Helpers;
using Xunit;

namespace VirtualMailer.Tests
{
    // The campaign editor's "Check HTML": HtmlSanitizer.ValidateEmailHtmlForCampaign's rules, each issue
    // with its severity and the line and column where it starts.
    public class HtmlValidationTests
    {
        private static string[] Issues(string html, Campaign campaign = null) =>
            HtmlSanitizer.ValidateEmailHtmlForCampaign(html, campaign ?? new Campaign("Check", ""))
                .Select(i => $"{i.Severity} {i.Code} {i.Line}:{i.Column}").ToArray();

        [Fact]
        public void ReportsMisplacedAndUnclosedTableMarkupAndUnsafeLinksWhereTheyStart()
        {
            Assert.Empty(Issues("<table><tbody><tr><td><a href=\"https://test.example/\">Hi</a></td></tr></tbody></table>"));
            Assert.Equal(new[] { "Error EMPTY 1:1" }, Issues("  "));
            Assert.Equal(new[] { "Error NULL_CAMPAIGN 1:1" }, HtmlSanitizer.ValidateEmailHtmlForCampaign("<p></p>", null)
                .Select(i => $"{i.Severity} {i.Code} {i.Line}:{i.Column}"));

            // Markup inside a comment is not structure, and the comment's line break still counts.
            Assert.Equal(new[] { "Error CELL_OUTSIDE_TR 3:6", "Error UNCLOSED_TAG 3:6", "Error UNCLOSED_TAG 1:1" },
                Issues("<table>\n<!-- <tr>\n --> <td>x"));
            Assert.Equal(new[] { "Error TR_OUTSIDE_TABLE 1:1", "Error UNEXPECTED_CLOSING_TAG 1:10" }, Issues("<tr></tr></table>"));
            Assert.Equal(new[] { "Error OVERLAPPING_TAGS 1:16", "Error MISNESTED_TAGS 1:20" }, Issues("<table><tr><td><tr></td></tr></table>"));
            Assert.Equal(new[] { "Warning A_HASH 1:4", "Error A_JAVASCRIPT 2:1", "Error SCRIPT 2:34" },
                Issues("<p><a href='#'>top</a></p>\n<a href=\" javascript:go()\">go</a><script>go()</script>"));
        }
    }
}
