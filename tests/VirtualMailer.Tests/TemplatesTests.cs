/*
 * Drives the campaign editor and the Templates screen through reflection and the FormDriver
 * helpers, against a fresh database. The constructor seeds the system templates and one campaign
 * with two images and one attachment. Each test loads the editor for that campaign by running its
 * Load handler directly. Dialogs raised during a step are handled by the callbacks passed with it
 * to Run, and the last message's text is then read from MessageText.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Telerik.WinControls;
using Telerik.WinControls.UI;
using VirtualMailer.FormsCampaignEditor;
using VirtualMailer.Helpers;
using Xunit;
using static VirtualMailer.Tests.FormDriver;

namespace VirtualMailer.Tests
{
    // Templates on the Basic tier an unlicensed install gets: the campaign editor saves and imports
    // them, the Templates screen lists and deletes them. The editor is loaded without being shown (its HTML views
    // are WebView2 controls, which Mono can't paint); its handlers run as its command bar calls them.
    [Collection("Database file")]
    public class TemplatesTests : FreshDatabase
    {
        /// <summary>
        /// The seeded campaign outlives the context that saved it; after that, only its ID is read,
        /// by LoadEditor and by the final image query.
        /// </summary>
        private readonly Campaign campaign;

        public TemplatesTests()
        {
            using (var db = new ZenvaNoMailerEntities())
            {
                // Seeds the system templates. The lists are expected to show a 'Simple' tile next
                // to the custom ones, and it doesn't count towards the three-template limit.
                MigrationLogic.EnsureSystemTemplates(db);
                // The HTML references logo.png but not unused.png, so saving a template shows
                // which images go with it. The subject 'Spring news' is what the name box is
                // expected to offer.
                campaign = db.Campaigns.Add(new Campaign("Spring", "") { MessageSubject = "Spring news", MessageHTML = "<p>Hi <img src=\"logo.png\"></p>" });
                // Each image and the attachment carry a single distinct byte (1, 2, 3), so the
                // assertions can tell which rows were copied by their first byte.
                db.CampaignImages.Add(new CampaignImage { Campaign = campaign, FileName = "logo.png", Content = new byte[] { 1 } });
                db.CampaignImages.Add(new CampaignImage { Campaign = campaign, FileName = "unused.png", Content = new byte[] { 2 } });
                // The template attachment is expected under the file name of this Path, terms.pdf,
                // with its byte 3.
                db.FileAttachments.Add(new FileAttachment { Campaign = campaign, Path = "/tmp/terms.pdf", PhysicalFile = new byte[] { 3 }, Created = DateTime.Now });
                db.SaveChanges();
            }
        }

        /// <summary>
        /// CampaignID is set before the Load handler runs, so the handler has a campaign to load;
        /// the form itself is never shown.
        /// </summary>
        private frmCampaignEditor LoadEditor()
        {
            var editor = new frmCampaignEditor { CampaignID = campaign.ID };
            Call(editor, "frmCampaignEditor_Load", editor, EventArgs.Empty);
            return editor;
        }

        /// <summary>
        /// GetMethod returns null for a missing name, which ends in a NullReferenceException here,
        /// and throws when the name is overloaded; exceptions from the called method arrive wrapped
        /// in a TargetInvocationException.
        /// </summary>
        private static void Call(object target, string method, params object[] args) =>
            target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, args);

        // A click on the tile, as the list view selects it.
        internal static void ClickTile(RadListView list, ListViewDataItem item)
        {
            // The non-public VisualItem is the element drawn for the item, and its Bounds place
            // the tile inside the list.
            var tile = (RadElement)typeof(ListViewDataItem).GetProperty("VisualItem", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(item);
            // For example, bounds at X 10, Y 20, 100 wide and 60 high give the point (60, 50).
            Point centre = new Point(tile.Bounds.X + tile.Bounds.Width / 2, tile.Bounds.Y + tile.Bounds.Height / 2);
            // Only a left mouse-down at that point is raised, through the list's protected
            // OnMouseDown; no mouse-up follows.
            Call(list, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, centre.X, centre.Y, 0));
        }

        [Fact]
        public void ACampaignSavedAsATemplateJoinsTheTemplatesScreenUnderAFreeNameAFourthIsRefusedAndDeleteRemovesIt()
        {
            using (var screen = new frmMainTemplates())
            using (var editor = LoadEditor())
            {
                // The screen is shown before saving, so the assertions below see it list the
                // template that the editor saves.
                screen.Show();
                // Returns false while no visible 'Save as Template' box is open. Otherwise it
                // checks that the name is prefilled with the subject, replaces it with 'Spring'
                // and presses OK.
                Func<bool> nameTemplate = () =>
                {
                    var box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == "Save as Template" && f.Visible);
                    if (box == null) return false;
                    Assert.Equal("Spring news", box.Controls.OfType<TextBox>().Single().Text);
                    box.Controls.OfType<TextBox>().Single().Text = "Spring";
                    // The OK click is posted with BeginInvoke, so it runs on the box's message
                    // loop after this callback has returned true, not inside it.
                    box.BeginInvoke((Action)box.Controls.OfType<Button>().Single(b => b.Text == "OK").PerformClick);
                    return true;
                };
                // Saving opens the name box and then a result message, which Answer closes with
                // OK.
                Run(() => Call(editor, "SaveTemplate"), nameTemplate, () => Answer(DialogResult.OK));
                Assert.Equal("Template saved successfully!", MessageText);

                var tiles = Find<RadListView>(screen, "rlvTemplates");
                // The new custom tile comes before the system one, and the record count includes
                // both.
                Assert.Equal(new[] { "Spring", "Simple" }, tiles.Items.Select(i => ((Template)i.Tag).Name));
                Assert.Equal("2 Templates", Find<RadLabel>(screen, "labelRecordCount").Text);
                using (var db = new ZenvaNoMailerEntities())
                {
                    var template = db.Templates.Single(t => t.Name == "Spring");
                    // The stored HTML gains an empty alt attribute, so the content is rewritten on
                    // save rather than copied as is.
                    Assert.Equal("<p>Hi <img src=\"logo.png\" alt=\"\"></p>", template.ContentHTML);
                    // unused.png is left out because the HTML doesn't reference it, while the
                    // campaign's file attachment comes along under its bare file name.
                    Assert.Equal(new[] { ("logo.png", (byte)1), ("terms.pdf", (byte)3) },
                        template.TemplateAttachments.Select(a => (a.FileName, a.Content[0])).OrderBy(a => a.FileName));
                    // Summer, added directly, brings the custom templates to two: Spring and
                    // Summer.
                    db.Templates.Add(new Template { Name = "Summer", ContentHTML = "<p></p>" });
                    db.SaveChanges();
                }

                // Basic allows three custom templates; the system template doesn't count. A name is used once.
                Run(() => Call(editor, "SaveTemplate"), nameTemplate, () => Answer(DialogResult.OK));
                // The second save with the name 'Spring' is refused for the duplicate name, even
                // though a third custom template would still fit.
                Assert.Contains("A custom template with that name already exists", MessageText);
                using (var db = new ZenvaNoMailerEntities())
                {
                    // Autumn makes three custom templates, the most Basic allows.
                    db.Templates.Add(new Template { Name = "Autumn", ContentHTML = "<p></p>" });
                    db.SaveChanges();
                }
                // At the limit only one dialog is handled, answered No, and no name is asked for.
                Run(() => Call(editor, "SaveTemplate"), () => Answer(DialogResult.No));
                Assert.Contains("allows up to 3 Custom Templates", MessageText);

                // Selecting the tile first gives the delete button a template to act on; the
                // confirmation is answered Yes and the result message OK.
                ClickTile(tiles, tiles.Items.Single(i => ((Template)i.Tag).Name == "Spring"));
                Run(() => Find<RadButton>(screen, "btnDeleteTemplate").PerformClick(), () => Answer(DialogResult.Yes), () => Answer(DialogResult.OK));
                Assert.Equal("Template(s) deleted successfully.", MessageText);
                // The open list drops the tile without the screen being reopened.
                Assert.DoesNotContain("Spring", tiles.Items.Select(i => ((Template)i.Tag).Name));
            }
            using (var db = new ZenvaNoMailerEntities())
            {
                Assert.DoesNotContain("Spring", db.Templates.Select(t => t.Name));
                // Summer and Autumn were added without attachments, so an empty table shows that
                // Spring's attachments were deleted with it.
                Assert.Empty(db.TemplateAttachments);
            }
        }

        [Fact]
        public void ImportingATemplateReplacesTheCampaignsContentAndImages()
        {
            Template autumn;
            using (var db = new ZenvaNoMailerEntities())
            {
                // Autumn references leaf.png, its only attachment, so the import has one image to
                // bring over.
                autumn = db.Templates.Add(new Template { Name = "Autumn", ContentHTML = "<p>Leaves <img src=\"leaf.png\"></p>" });
                db.TemplateAttachments.Add(new TemplateAttachment { Template = autumn, FileName = "leaf.png", Content = new byte[] { 4 } });
                db.SaveChanges();
            }

            using (var editor = LoadEditor())
            {
                // Import first asks a question, answered Yes, and then opens the template chooser.
                // The second callback returns false until the chooser is open, then checks the
                // tiles, picks the first one and presses OK.
                Run(() => Call(editor, "ImportTemplate"), () => Answer(DialogResult.Yes), () =>
                {
                    var select = Open<frmTemplateSelect>();
                    if (select == null) return false;
                    var tiles = Find<RadListView>(select, "rlvTemplates");
                    // The chooser lists the custom template before the system one, so Items[0]
                    // below is Autumn.
                    Assert.Equal(new[] { "Autumn", "Simple" }, tiles.Items.Select(i => ((Template)i.Tag).Name));
                    ClickTile(tiles, tiles.Items[0]);
                    return Click(select, "btnOK");
                });

                var content = Find<Controls.CampaignEmailEditor>(editor, "campaignEmailEditor").HtmlContent;
                Assert.StartsWith("<p>Leaves <img src=\"file:///", content);
                Assert.EndsWith("/leaf.png\"></p>", content);
            }
            using (var db = new ZenvaNoMailerEntities())
                Assert.Equal(new[] { "leaf.png" }, db.CampaignImages.Where(i => i.CampaignID == campaign.ID).Select(i => i.FileName));
        }
    }
}
