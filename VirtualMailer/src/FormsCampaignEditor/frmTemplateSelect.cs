/*
 * Lets the user pick one template from tiles that list every row of Templates in name order, and
 * hands the choice back through SelectedTemplateID. The Load handler wires the list's events
 * before it fills the list. UpdateSelection keeps the label and the OK button in step with the
 * selected tile. OK copies the tile's Value and closes with DialogResult.OK.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Telerik.WinControls.UI;
using VirtualMailer.Helpers;

namespace VirtualMailer.FormsCampaignEditor
{
    /// <summary>
    /// Picks one template from the preview tiles (as the Templates screen shows them). On OK,
    /// SelectedTemplateID holds its ID; otherwise it stays 0.
    /// </summary>
    public partial class frmTemplateSelect : RadForm
    {
        public int SelectedTemplateID { get; private set; }

        public frmTemplateSelect()
        {
            InitializeComponent();
            TelerikThemeHelper.ConfigureTopPanel(topPanel);
            TelerikThemeHelper.ConfigureBottomPanel(bottomPanel);
            TelerikThemeHelper.ConfigureRadFormControls(this);
        }

        private void frmTemplateSelect_Load(object sender, EventArgs e)
        {
            TemplatePreviewTileHelper.ConfigureListView(rlvTemplates, false);
            rlvTemplates.VisualItemFormatting += (s, args) => TemplatePreviewTileHelper.ApplyVisualStyle(args.VisualItem);
            rlvTemplates.SelectedItemsChanged += (s, args) => UpdateSelection();
            // A double-click accepts only while OK is enabled, so it does nothing when no template
            // tile is selected.
            rlvTemplates.MouseDoubleClick += (s, args) => { if (btnOK.Enabled) btnOK.PerformClick(); };

            try
            {
                using (var db = new ZenvaNoMailerEntities())
                {
                    foreach (var template in db.Templates.OrderBy(t => t.Name).ToList())
                    {
                        rlvTemplates.Items.Add(TemplatePreviewTileHelper.CreateListViewItem(template));
                    }
                }
            }
            catch (Exception ex)
            {
                Common.DisplayAndLogException(ex, "Error Loading Templates");
            }
            // Runs after loading, even a failed load, so the label and OK start out matching the
            // current selection.
            UpdateSelection();
        }

        private void UpdateSelection()
        {
            var template = rlvTemplates.SelectedItems.FirstOrDefault()?.Tag as Template;
            // A null name shows as empty text, and underscores become spaces before trimming, so
            // "Spring_Sale_" reads "Spring Sale".
            lblSelected.Text = template == null ? "Select a template." : (template.Name ?? "").Replace("_", " ").Trim();
            btnOK.Enabled = template != null;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            var item = rlvTemplates.SelectedItems.FirstOrDefault();
            if (item == null)
                return;

            // The tile's Value, as set by TemplatePreviewTileHelper.CreateListViewItem, is cast to
            // int; the property stays 0 unless this line runs.
            SelectedTemplateID = (int)item.Value;
            DialogResult = DialogResult.OK;
            Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
