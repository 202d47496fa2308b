/*
 * Drives the campaigns screen: one test seeds a campaign, selects its row and deletes it through
 * the confirmation box, then checks the grid, the record count label and the database; the other
 * goes through New with no template, with a template, and at the campaign limit. Controls are read
 * from the forms' private fields through Field or Find. Modal boxes are answered either by a
 * WinForms timer or by the steps handed to Run.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Telerik.WinControls.UI;
using VirtualMailer.FormsCampaignEditor;
using VirtualMailer.Helpers;
using Xunit;
using static VirtualMailer.Tests.FormDriver;

namespace VirtualMailer.Tests
{
    // The campaigns screen of the main window on the Basic tier an unlicensed install gets.
    [Collection("Database file")]
    public class CampaignsScreenTests : FreshDatabase
    {
        /// <summary>
        /// Reads a private instance field of the form's runtime type; with a wrong name GetField
        /// returns null, so GetValue throws NullReferenceException.
        /// </summary>
        private static T Field<T>(Form form, string name) =>
            (T)form.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);

        // The confirmation box is answered by a WinForms timer ticking in its modal loop.
        [Fact]
        public void SelectingACampaignEnablesDeleteWhichRemovesItOnceConfirmed()
        {
            Assert.True(MigrationLogic.CheckAndMigrate());
            // The unique tag keeps the row lookup with Single on this one campaign.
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
                    // Stopped before clicking so the timer answers only one box.
                    answer.Stop();
                    // The buttons sit one level below the box's own controls, so the search goes
                    // through each child's controls.
                    box.Controls.Cast<Control>().SelectMany(c => c.Controls.Cast<Control>()).OfType<Button>().Single(b => b.Text == "Yes").PerformClick();
                };
                answer.Start();
                delete.PerformClick();

                Assert.DoesNotContain(grid.Rows, r => (string)r.Cells["Name"].Value == campaign.Name);
                // The label text is built from the grid's child row count after the deletion.
                Assert.Equal(grid.ChildRows.Count + " Campaigns", Field<RadLabel>(form, "labelRecordCount").Text);
                form.Close();
            }

            using (var db = new ZenvaNoMailerEntities())
            {
                // Find returning null shows the row left the database, not only the grid.
                Assert.Null(db.Campaigns.Find(campaign.ID));
            }
        }

        // New asks for a name and a template, then opens the editor on a new row holding the template's content and
        // images; it needs a template, and Basic allows three campaigns. The editor is shown: under Mono its WebView2s
        // fail to start, which it reports in a box, and throw when painted, which Program.Main's handler logs.
        [Fact]
        public void NewCampaignIsMadeFromTheChosenTemplateAndAFourthIsRefused()
        {
            // Logs exceptions raised in the message loop, such as those from painting the editor.
            System.Threading.ThreadExceptionEventHandler log = (s, e) => Logging.ErrLogger(e.Exception, "Unhandled exception in the message loop.");
            Application.ThreadException += log;
            using (var screen = new frmMainCampaigns())
            {
                Program.MainCampaignAccounts = screen;
                screen.Show();
                // With no template yet, New shows a single box, answered OK, whose text is checked
                // next.
                Run(() => Find<RadButton>(screen, "btnNew").PerformClick(), () => Answer(DialogResult.OK));
                Assert.Equal("Create at least one template before creating a new campaign.", MessageText);
                using (var db = new ZenvaNoMailerEntities())
                {
                    MigrationLogic.EnsureSystemTemplates(db);
                    var autumn = db.Templates.Add(new Template { Name = "Autumn", ContentHTML = "<p>Leaves <img src=\"leaf.png\"></p>" });
                    // The attachment's name matches the image source in the HTML, and it shows up
                    // later as the new campaign's only image.
                    db.TemplateAttachments.Add(new TemplateAttachment { Template = autumn, FileName = "leaf.png", Content = new byte[] { 4 } });
                    db.SaveChanges();
                }

                Run(() => Find<RadButton>(screen, "btnNew").PerformClick(), () => FillItemProperties("Spring", "Spring offers"), () =>
                {
                    var select = Open<frmTemplateSelect>();
                    if (select == null) return false;
                    var tiles = Find<RadListView>(select, "rlvTemplates");
                    TemplatesTests.ClickTile(tiles, tiles.Items.Single(i => ((Template)i.Tag).Name == "Autumn"));
                    return Click(select, "btnOK");
                }, () =>
                {
                    // This box is matched by its type name, not by its title.
                    var box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.GetType().Name == "MessageBoxForm");
                    box?.Close();
                    return box != null;
                });

                var editor = Open<frmCampaignEditor>();
                using (var db = new ZenvaNoMailerEntities())
                {
                    // The database was fresh, so the only campaign is the one New made, holding
                    // the chosen name, the description and the template's HTML unchanged.
                    var campaign = db.Campaigns.Single();
                    Assert.Equal((editor.CampaignID, "Spring", "Spring offers", "<p>Leaves <img src=\"leaf.png\"></p>"),
                        (campaign.ID, campaign.Name, campaign.Description, campaign.MessageHTML));
                    Assert.Equal(new[] { "leaf.png" }, db.CampaignImages.Where(i => i.CampaignID == campaign.ID).Select(i => i.FileName));
                    // Two more campaigns bring the count to three, the Basic limit, so the next
                    // New is refused.
                    db.Campaigns.Add(new Campaign("Summer", ""));
                    db.Campaigns.Add(new Campaign("Winter", ""));
                    db.SaveChanges();
                }
                // Closing asks whether to save; not saving keeps the row made at load.
                Run(editor.Close, () => Answer(DialogResult.No));
                Assert.Equal("Spring", Find<RadGridView>(screen, "rgvCampaigns").Rows.Single().Cells["Name"].Value);

                Run(() => Find<RadButton>(screen, "btnNew").PerformClick(), () => Answer(DialogResult.No));
                Assert.Contains("allows up to 3 Campaigns", MessageText);
                // Answering No leaves no properties form open.
                Assert.Null(Open<frmItemProperties>());
            }
            // Removed so that later tests do not log through this handler.
            Application.ThreadException -= log;
        }
    }
}
