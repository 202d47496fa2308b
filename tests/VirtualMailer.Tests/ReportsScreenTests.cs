/*
 * Opens the Reports screen on the Basic tier with a fresh database. The "Database file" collection
 * keeps it from running in parallel with the other tests that use that file. Two bounces are
 * stored first. The test checks that only the bounce-data button of the top bar is enabled, then
 * clicks it and checks the review's date range and the colours its grid gives to chosen cells.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using VirtualMailer.Models;
using Telerik.WinControls.UI;
using VirtualMailer.FormsCampaignHistory;
using Xunit;
using static VirtualMailer.Tests.FormDriver;

namespace VirtualMailer.Tests
{
    // The Reports screen on the Basic tier an unlicensed install gets.
    [Collection("Database file")]
    public class ReportsScreenTests : FreshDatabase
    {
        [Fact]
        public void OnBasicOnlyBounceDataStaysEnabledAndOpensTheReviewForTheScreensDates()
        {
            // In range: a hard bounce of a known contact that suppresses it, and a soft bounce of an unknown address.
            using (var db = new ZenvaNoMailerEntities())
            {
                // ann is a stored contact, and her hard bounce suppresses her. nobody@ is no
                // contact and has only a soft bounce.
                db.MailingListAddresses.Add(new MailingListAddress("ann@test.example", "Ann"));
                db.BounceEvents.Add(new BounceEvent { RecipientEmail = "ann@test.example", NormalizedRecipientEmail = "ann@test.example", CommonType = "Hard", IsSuppressionEvent = true, EventDate = DateTime.Today, ProcessedDate = DateTime.Today });
                db.BounceEvents.Add(new BounceEvent { RecipientEmail = "nobody@test.example", NormalizedRecipientEmail = "nobody@test.example", CommonType = "Soft", EventDate = DateTime.Today, ProcessedDate = DateTime.Today });
                db.SaveChanges();
            }
            using (var screen = new frmReports())
            {
                screen.Show();
                var topBar = Find<TableLayoutPanel>(screen, "tblTopBar");
                var bounceData = Find<RadButton>(screen, "btnBounceData");
                // Of the eight controls in the top bar, only btnBounceData is enabled.
                Assert.Equal(new[] { "btnBounceData" }, topBar.Controls.Cast<Control>().Where(c => c.Enabled).Select(c => c.Name));
                Assert.Equal(8, topBar.Controls.Count);
                Assert.False(Find<Control>(screen, "radSplitContainerMain").Enabled);
                var notice = Find<Control>(screen, "label1");
                Assert.Equal(("Professional Version Feature", true), (notice.Text, notice.Visible));

                bounceData.PerformClick();
                var review = Open<frmBounceReview>();
                // The review opens on the last 30 days, ending today.
                Assert.Equal((DateTime.Today.AddDays(-30), DateTime.Today),
                    (Find<RadDateTimePicker>(review, "dtFrom").Value.Date, Find<RadDateTimePicker>(review, "dtTo").Value.Date));

                // The colour a cell is drawn in: the grid's formatting as it paints the cell.
                var grid = Find<RadGridView>(review, "gridBounces");
                // The RadGridView hosts a DataGridView as a child control, and that view's
                // formatting event is where the cell colours are set.
                var view = grid.Controls.OfType<DataGridView>().Single();
                view.ClearSelection();
                Color shown = Color.Empty;
                // Records the foreground colour of the last cell that was formatted.
                view.CellFormatting += (s, e) => shown = e.CellStyle.ForeColor;
                Func<string, string, Color> colour = (recipient, column) =>
                {
                    var row = grid.Rows.Single(r => ((BounceReviewRow)r.DataBoundItem).RecipientEmail == recipient);
                    // Reading FormattedValue raises CellFormatting for that one cell, so shown
                    // holds its colour. The row is found through the grid's row order.
                    _ = view.Rows[grid.Rows.ToList().IndexOf(row)].Cells[column].FormattedValue;
                    return shown;
                };
                // ann's "current contact" cell is drawn in the orange of a suppressed contact.
                Assert.Equal(Color.FromArgb(214, 118, 34), colour("ann@test.example", "current contact"));
                Assert.Equal(Color.FromArgb(214, 180, 34), colour("nobody@test.example", "recipient"));
                // The colour of nobody@'s recipient cell is not carried into its other columns.
                Assert.NotEqual(Color.FromArgb(214, 180, 34), colour("nobody@test.example", "common type"));
                review.Close();
            }
        }
    }
}
