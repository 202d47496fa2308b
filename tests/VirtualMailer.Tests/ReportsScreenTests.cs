using System;
using System.Linq;
using System.Windows.Forms;
using Telerik.WinControls.UI;
using VirtualMailer.FormsCampaignHistory;
using Xunit;
using static VirtualMailer.Tests.FormDriver;

namespace VirtualMailer.Tests
{
    // The Reports screen (job 37) on the Basic tier an unlicensed install gets.
    [Collection("Database file")]
    public class ReportsScreenTests : FreshDatabase
    {
        [Fact]
        public void OnBasicOnlyBounceDataStaysEnabledAndOpensTheReviewForTheScreensDates()
        {
            using (var screen = new frmReports())
            {
                screen.Show();
                var topBar = Find<TableLayoutPanel>(screen, "tblTopBar");
                var bounceData = Find<RadButton>(screen, "btnBounceData");
                Assert.Equal(new[] { "btnBounceData" }, topBar.Controls.Cast<Control>().Where(c => c.Enabled).Select(c => c.Name));
                Assert.Equal(8, topBar.Controls.Count);
                Assert.False(Find<Control>(screen, "radSplitContainerMain").Enabled);
                var notice = Find<Control>(screen, "label1");
                Assert.Equal(("Professional Version Feature", true), (notice.Text, notice.Visible));

                bounceData.PerformClick();
                var review = Open<frmBounceReview>();
                Assert.Equal((DateTime.Today.AddDays(-30), DateTime.Today),
                    (Find<RadDateTimePicker>(review, "dtFrom").Value.Date, Find<RadDateTimePicker>(review, "dtTo").Value.Date));
                review.Close();
            }
        }
    }
}
