using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Telerik.WinControls.UI;
using VirtualMailer.Helpers;
using Xunit;

namespace VirtualMailer.Tests
{
    // The campaigns screen of the main window, on the program's SQLite database.
    public class CampaignsScreenTests
    {
        private static T Field<T>(Form form, string name) =>
            (T)form.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);

        // The confirmation box is answered by a WinForms timer ticking in its modal loop.
        [Fact]
        public void SelectingACampaignEnablesDeleteWhichRemovesItOnceConfirmed()
        {
            Assert.True(MigrationLogic.CheckAndMigrate());
            string tag = Guid.NewGuid().ToString("N");
            var campaign = new Campaign("Grid " + tag, "") { MessageSubject = "Subject " + tag, MessageFromAddress = "news@test.example" };
            using (var db = new ZenvaNoMailerEntities())
            {
                db.Campaigns.Add(campaign);
                db.SaveChanges();
            }

            using (var form = new frmMainCampaigns())
            using (var answer = new Timer { Interval = 200 })
            {
                form.Show();
                var grid = Field<RadGridView>(form, "rgvCampaigns");
                var delete = Field<RadButton>(form, "btnDelete");
                var row = grid.Rows.Single(r => (string)r.Cells["Name"].Value == campaign.Name);
                Assert.Equal(campaign.MessageSubject, row.Cells["Message Subject"].Value);

                grid.ClearSelection();
                Assert.False(delete.Enabled);
                row.IsSelected = true;
                Assert.True(delete.Enabled);

                answer.Tick += (s, e) =>
                {
                    var box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == "Confirm Deletion" && f.Visible);
                    if (box == null) return;
                    answer.Stop();
                    box.Controls.Cast<Control>().SelectMany(c => c.Controls.Cast<Control>()).OfType<Button>().Single(b => b.Text == "Yes").PerformClick();
                };
                answer.Start();
                delete.PerformClick();

                Assert.DoesNotContain(grid.Rows, r => (string)r.Cells["Name"].Value == campaign.Name);
                Assert.Equal(grid.ChildRows.Count + " Campaigns", Field<RadLabel>(form, "labelRecordCount").Text);
                form.Close();
            }

            using (var db = new ZenvaNoMailerEntities())
            {
                Assert.Null(db.Campaigns.Find(campaign.ID));
            }
        }
    }
}
