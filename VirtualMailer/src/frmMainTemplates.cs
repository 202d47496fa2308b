/*
 * Shows the saved email templates as preview tiles in a list view, with a record count, hover
 * tooltips showing a cleaned-up template name, and a button that deletes the selected templates.
 * Load sets up the list, wires the handlers, subscribes to the campaign editor's static
 * TemplateSaved event and then calls LoadTemplates. LoadTemplates rebuilds every tile from a fresh
 * Entity Framework context, newest-modified first. Deletion runs in its own short-lived context
 * and then reloads the list. The mouse handlers share _activeToolTipText, so a tooltip is only
 * shown again when the hovered template changes.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Windows.Forms;
using Telerik.WinControls;
using Telerik.WinControls.UI;
using VirtualMailer.Helpers;

namespace VirtualMailer
{
    public partial class frmMainTemplates : RadForm
    {
        private readonly ToolTip _templateToolTip = new ToolTip();
        /// <summary>
        /// Text of the tooltip now on screen; empty means none is showing.
        /// </summary>
        private string _activeToolTipText = string.Empty;
        /// <summary>
        /// Context used only for listing; LoadTemplates disposes and replaces it on every reload.
        /// </summary>
        ZenvaNoMailerEntities db = new ZenvaNoMailerEntities();

        public frmMainTemplates()
        {
            InitializeComponent();
            TelerikThemeHelper.ApplyStandardFontRecursive(panelTopSub, false);
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // TemplateSaved is static, so without this removal the event would keep referencing
            // this closed form and keep reloading it.
            frmCampaignEditor.TemplateSaved -= FrmCampaignEditor_TemplateSaved;
            base.OnFormClosed(e);
        }

        private void frmMainTemplates_Load(object sender, EventArgs e)
        {
            rlvTemplates.Dock = DockStyle.Fill;
            TemplatePreviewTileHelper.ConfigureListView(rlvTemplates, true);
            // Setting AutomaticDelay resets the other three delays, so it must come before them.
            _templateToolTip.AutomaticDelay = 0;
            _templateToolTip.InitialDelay = 150;
            _templateToolTip.ReshowDelay = 50;
            _templateToolTip.AutoPopDelay = 5000;

            // WireUps
            rlvTemplates.VisualItemFormatting += rlvTemplates_VisualItemFormatting;
            rlvTemplates.SelectedItemsChanged += RlvTemplates_SelectionChanged;
            rlvTemplates.MouseMove += RlvTemplates_MouseMove;
            rlvTemplates.MouseLeave += RlvTemplates_MouseLeave;
            btnDeleteTemplate.Click += BtnDeleteTemplate_Click;

            // Initial State
            btnDeleteTemplate.Enabled = false;

            frmCampaignEditor.TemplateSaved += FrmCampaignEditor_TemplateSaved;

            LoadTemplates();
        }

        private void FrmCampaignEditor_TemplateSaved()
        {
            // The editor may raise the event on another thread, and LoadTemplates touches
            // controls, so the reload is marshalled to the UI thread.
            if (InvokeRequired)
            {
                Invoke(new Action(LoadTemplates));
                return;
            }

            LoadTemplates();
        }

        public void LoadTemplates()
        {
            try
            {
                // The list is cleared before the query, so if loading throws it stays empty or
                // partly filled behind the error message.
                rlvTemplates.Items.Clear();
                // Create a fresh context so templates saved by the campaign editor
                // are visible even if this context was stale.
                db?.Dispose();
                db = new ZenvaNoMailerEntities();
                var templates = db.Templates.OrderByDescending(t => t.ModifiedDate).ToList();

                // For example, 3 rows give "3 Templates"; a single row gives "1 Templates".
                labelRecordCount.Text = string.Format("{0} Templates", templates.Count);

                foreach (var t in templates)
                {
                    var itemUI = TemplatePreviewTileHelper.CreateListViewItem(t);
                    rlvTemplates.Items.Add(itemUI);
                }
            }
            catch (Exception ex)
            {
                Common.DisplayAndLogException(ex, "Error Loading Templates");
            }
        }

        /// <summary>
        /// "Spring_Sale " becomes "Spring Sale"; null, empty or whitespace-only names fall back to
        /// "Template".
        /// </summary>
        private static string NormalizeTemplateName(string templateName)
        {
            if (string.IsNullOrWhiteSpace(templateName))
                return "Template";

            return templateName.Replace("_", " ").Trim();
        }

        private void rlvTemplates_VisualItemFormatting(object sender, ListViewVisualItemEventArgs e)
        {
            TemplatePreviewTileHelper.ApplyVisualStyle(e.VisualItem);
        }

        private void RlvTemplates_MouseMove(object sender, MouseEventArgs e)
        {
            // Hit-test under the cursor; a point that is off every tile, or a tile whose Tag is
            // not a Template, gives null.
            var item = rlvTemplates.ElementTree.GetElementAtPoint(e.Location) as BaseListViewVisualItem;
            var template = item?.Data?.Tag as Template;
            if (template == null)
            {
                if (!string.IsNullOrEmpty(_activeToolTipText))
                {
                    _templateToolTip.Hide(rlvTemplates);
                    _activeToolTipText = string.Empty;
                }
                return;
            }

            var toolTipText = NormalizeTemplateName(template.Name);
            // Still over the same template: the current tooltip is left alone so it does not
            // flicker or restart its timer.
            if (toolTipText == _activeToolTipText)
                return;

            _templateToolTip.Hide(rlvTemplates);
            // Placed 16 px right and 20 px below the cursor, for 5000 ms.
            _templateToolTip.Show(toolTipText, rlvTemplates, e.Location.X + 16, e.Location.Y + 20, 5000);
            _activeToolTipText = toolTipText;
        }

        private void RlvTemplates_MouseLeave(object sender, EventArgs e)
        {
            _templateToolTip.Hide(rlvTemplates);
            _activeToolTipText = string.Empty;
        }

        private void RlvTemplates_SelectionChanged(object sender, EventArgs e)
        {
            // The button is enabled only while at least one tile is selected.
            btnDeleteTemplate.Enabled = rlvTemplates.SelectedItems.Count > 0;
        }

        private void BtnDeleteTemplate_Click(object sender, EventArgs e)
        {
            int count = rlvTemplates.SelectedItems.Count;
            if (count == 0) return;

            string msg = count == 1 
                ? "Are you sure you want to delete the selected template? This action cannot be undone."
                : $"Are you sure you want to delete the {count} selected templates? This action cannot be undone.";

            if (MessageBoxHelper.Show(msg, "Confirm Delete", MessageBoxButtons.YesNo, RadMessageIcon.Question) == DialogResult.Yes)
            {
                try
                {
                    using (var context = new ZenvaNoMailerEntities())
                    {
                        // Each selected item's Value is cast to int and used as the template ID;
                        // an ID no longer in the database is skipped.
                        foreach (var item in rlvTemplates.SelectedItems)
                        {
                            int templateId = (int)item.Value;
                            var template = context.Templates.FirstOrDefault(t => t.ID == templateId);

                            if (template != null)
                            {
                                // Delete Associated Attachments
                                var attachments = context.TemplateAttachments.Where(ta => ta.TemplateID == templateId).ToList();
                                // Attachment rows for the template are removed along with the
                                // template itself.
                                if (attachments.Any()) context.TemplateAttachments.RemoveRange(attachments);

                                // Delete Template
                                context.Templates.Remove(template);
                            }
                        }
                        // One SaveChanges call commits every removal from this click together.
                        context.SaveChanges();
                    }
                    MessageBoxHelper.Show("Template(s) deleted successfully.", "Deleted", MessageBoxButtons.OK, RadMessageIcon.Info);
                    // Reloads the list so the deleted tiles disappear and the count updates.
                    LoadTemplates();
                }
                catch (Exception ex)
                {
                    Common.DisplayAndLogException(ex, "Error Deleting Template");
                }
            }
        }
    }
}
