/*
 * Lists email campaigns in a Telerik grid and lets the user open, create, delete and filter them.
 * A single entity context, DataLayer, is shared by every handler. Load builds the columns and
 * fills the grid from it. New checks the licence and the templates before handing off to the
 * campaign editor. Delete removes a campaign and its dependent records through that same context.
 * PopulateCampaignGridItem is internal, so rows can be added or refreshed from outside the form,
 * and the paths that add, remove or filter rows call UpdateRecordCount to refresh the label.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Telerik.WinControls.UI;
using VirtualMailer.Helpers;

namespace VirtualMailer
{
    public partial class frmMainCampaigns : RadForm
    {
        /// <summary>
        /// One context lives as long as the form; grid loading, the campaign count in btnNew_Click
        /// and the deletion all read and write through it.
        /// </summary>
        ZenvaNoMailerEntities DataLayer = new ZenvaNoMailerEntities();
        /// <summary>
        /// Holds the ID of the campaign being opened by a double-click, and -1 when no open is in
        /// progress.
        /// </summary>
        private int loadingCampaign = -1;

        public frmMainCampaigns()
        {
            InitializeComponent();
            // Runs after InitializeComponent because the panel and its child controls must already
            // exist for the font to be applied to them.
            TelerikThemeHelper.ApplyStandardFontRecursive(panelTopSub, false);
        }

        private void frmMainCampaigns_Load(object sender, EventArgs e)
        {
            // The designer gives the form no border and no taskbar entry, and filling the host
            // lets the grid stretch with it.
            this.Dock = System.Windows.Forms.DockStyle.Fill;
            rgvCampaigns.Dock = System.Windows.Forms.DockStyle.Fill;

            // FilterRow setup - bind to Telerik grid
            rgvCampaigns.EnableFiltering = Properties.Settings.Default.FilterRow_Campaigns;
            // Filtering and the filter row are both driven by the same saved setting, so the grid
            // reopens in the state the user left it in.
            rgvCampaigns.ShowFilteringRow = Properties.Settings.Default.FilterRow_Campaigns;
            // Sets the toggle to match the saved setting, so the button and the grid agree when
            // the form opens.
            btnFilter.ToggleState = Properties.Settings.Default.FilterRow_Campaigns 
                ? Telerik.WinControls.Enumerations.ToggleState.On 
                : Telerik.WinControls.Enumerations.ToggleState.Off;
            btnFilter.ToggleStateChanged += new Telerik.WinControls.UI.StateChangedEventHandler(this.btnFilter_ToggleStateChanged);
            rgvCampaigns.FilterChanged += new GridViewCollectionChangedEventHandler(rgvCampaigns_FilterChanged);

            //Telerik: Grid Control
            TelerikGridHelper gridViewHelper = new TelerikGridHelper(rgvCampaigns, true, true, false, 34);
            // Columns are created in the order that PopulateCampaignGridItem passes values to
            // Rows.Add. ID comes first with width 0 so it can be read by index in the double-click
            // handler.
            gridViewHelper.GenerateGridviewTextColumn("ID", 0, "ID");
            gridViewHelper.GenerateGridviewTextColumn("Name", 150, "");
            gridViewHelper.GenerateGridviewTextColumn("Message Subject", 150, "");
            gridViewHelper.GenerateGridviewTextColumn("From", 150, "");
            gridViewHelper.GenerateGridviewTextColumn("Sending Account", 120, "");
            gridViewHelper.GenerateGridviewTextColumn("Mailing Lists", 150, "");
            gridViewHelper.GenerateGridviewDateColumn("Last Executed", 150, "");
            gridViewHelper.GenerateGridviewDateColumn("Created", 150, "");

            // Runs last because the rows added by Rows.Add need the columns above to be in place.
            PopulateCampaignGrid();
        }

        private void PopulateCampaignGrid()
        {
            // Clears the grid first, so calling this again reloads the list without leaving
            // duplicate rows.
            rgvCampaigns.Rows.Clear();

            foreach (Campaign campaignItem in DataLayer.Campaigns.Include("MailAccount").Include("CampaignPasses").OrderBy(c => c.Name).ToList())
            {
                // Passes false for updateCount, so the label is set once after the loop instead of
                // once per campaign.
                PopulateCampaignGridItem(campaignItem, false, false);
            }

            UpdateRecordCount();
        }

        /// <summary>
        /// With updateRowOnly true, it finds an existing row by its ID cell and overwrites its
        /// values. Otherwise it appends a new row. If no row has a matching ID, an update does
        /// nothing.
        /// </summary>
        internal void PopulateCampaignGridItem(Campaign campaignItem, bool updateRowOnly, bool updateCount = true)
        {
            // Populate the grid
            int ID = campaignItem.ID;
            string campaignName = campaignItem.Name;
            string messageSubject = campaignItem.MessageSubject;
            // Formats the sender from the address and the display name together, as shown in the
            // From column.
            string fromAddress = new EmailProperties(campaignItem.MessageFromAddress, campaignItem.MessageFromName).FormatForDisplay();
            // A campaign with no MailAccount shows "-" instead of an empty cell.
            string accountName = campaignItem.MailAccount?.AccountName ?? "-";
            string mailingLists = campaignItem.SelectedMailingLists();
            DateTime? LastExecuted = campaignItem.LastExecuted;
            // Expects Created to be set, because reading .Value on an empty nullable throws.
            DateTime createDate = campaignItem.Created.Value;

            if (updateRowOnly)
            {
                // Find row by ID
                int campaignID = campaignItem.ID;

                foreach (GridViewRowInfo row in rgvCampaigns.Rows)
                {
                    // Cell values are stored as objects, so the ID is converted before it is
                    // compared.
                    if (Convert.ToInt32(row.Cells["ID"].Value) == campaignID)
                    {
                        row.Cells["Name"].Value = campaignName;
                        row.Cells["Message Subject"].Value = messageSubject;
                        row.Cells["From"].Value = fromAddress;
                        row.Cells["Sending Account"].Value = campaignItem.MailAccount?.AccountName ?? "-";
                        row.Cells["Mailing Lists"].Value = campaignItem.SelectedMailingLists();
                        row.Cells["Created"].Value = createDate;
                        row.Cells["Last Executed"].Value = LastExecuted;
                        // Stops at the first match, since IDs identify a single campaign.
                        break;
                    }
                }
            }
            else
            {
                // The argument order must match the column order built in Load: ID, Name, Subject,
                // From, Account, Lists, Last Executed, Created.
                rgvCampaigns.Rows.Add(ID, campaignName, messageSubject, fromAddress, accountName, mailingLists, LastExecuted, createDate);
            }

            if (updateCount)
            {
                UpdateRecordCount();
            }
        }

        private void rgvCampaigns_CellDoubleClick(object sender, GridViewCellEventArgs e)
        {
            int rowIndex = e.RowIndex;

            // The row index is negative for header and filter cells, so those double-clicks are
            // ignored.
            if (rowIndex > -1)
            {
                GridViewCellInfo idCell = rgvCampaigns.Rows[rowIndex].Cells[0]; //ID Colmn

                // The guard only blocks a re-entrant double-click while LoadCampaignEditor is
                // still running; once that call returns, the value is -1 again.
                if (loadingCampaign == -1)
                {
                    loadingCampaign = Convert.ToInt32(idCell.Value);
                    MenuActions.LoadCampaignEditor(Convert.ToInt32(idCell.Value));
                    loadingCampaign = -1;
                }
            }
        }

        private void btnNew_Click(object sender, EventArgs e)
        {
            // The licence check is given the count of campaigns already stored in the database,
            // not the number of rows shown in the grid.
            int currentCampaignCount = DataLayer.Campaigns.Count();
            if (!Licensing.LicenseEnforcer.CanAddCampaign(currentCampaignCount, this))
                return;

            // A new campaign needs a template, so the user is stopped here before any dialog
            // opens.
            bool hasTemplates = DataLayer.Templates.Any();
            if (!hasTemplates)
            {
                MessageBoxHelper.Show("Create at least one template before creating a new campaign.", "Template Required", MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Info);
                return;
            }

            string campaignName = "";
            string campaignDescription = "";

            // First prompt: campaign name/description
            frmItemProperties form = new frmItemProperties();
            form.StartPosition = FormStartPosition.CenterParent;
            form.ItemName = campaignName;
            form.ItemDescription = campaignDescription;
            form.editType = EditorObjectType.Campaign;
            // The name dialog is shown modally; its OKButtonClicked and fields are read only after
            // it closes.
            form.ShowDialog(this);

            if (form != null)
            {
                if (form.OKButtonClicked)
                {
                    campaignName = form.ItemName;
                    campaignDescription = form.ItemDescription;

                    // Second prompt: template picker
                    using (FormsCampaignEditor.frmTemplateSelect templateForm = new FormsCampaignEditor.frmTemplateSelect())
                    {
                        // A zero or negative SelectedTemplateID counts as no selection, even when
                        // the dialog returns OK.
                        if (templateForm.ShowDialog(this) == System.Windows.Forms.DialogResult.OK && templateForm.SelectedTemplateID > 0)
                        {
                            // Opens the editor with an ID of -1, the entered name and description,
                            // and the chosen template.
                            MenuActions.LoadCampaignEditor(-1, campaignName, campaignDescription, templateForm.SelectedTemplateID);
                        }
                    }
                }
                // Runs whether or not OK was clicked, so the properties form is always disposed.
                form.Dispose();
            }
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            // Only the first selected row is acted on.
            if (rgvCampaigns.Enabled && rgvCampaigns.SelectedRows.Count > 0)
            {
                GridViewRowInfo gridRow = rgvCampaigns.SelectedRows[0];
                int selectedCampaignId = Convert.ToInt32(gridRow.Cells["ID"].Value);

                if (selectedCampaignId > 0)
                {
                    try
                    {
                        // Load campaign with related data to check dependencies
                        Campaign campaignToDelete = DataLayer.Campaigns
                            .Include("CampaignListsSelecteds")
                            .Include("CampaignPasses.SentMessages")
                            .Include("FileAttachments")
                            .Include("RecurrenceExceptions")
                            .Include("TrackingLogs")
                            .FirstOrDefault(c => c.ID == selectedCampaignId);

                        // The Includes load every dependent collection, so the counts below and
                        // the RemoveRange calls work on populated collections.
                        if (campaignToDelete != null)
                        {
                            // Count related records
                            int sentMessageCount = campaignToDelete.CampaignPasses.Sum(p => p.SentMessages.Count);
                            // The sent-message count is summed across passes. For example, two
                            // passes with 40 and 60 messages report 100.
                            int listSelectionCount = campaignToDelete.CampaignListsSelecteds.Count;
                            int attachmentCount = campaignToDelete.FileAttachments.Count;
                            int trackingLogCount = campaignToDelete.TrackingLogs.Count;
                            int passCount = campaignToDelete.CampaignPasses.Count;

                            // Show confirmation with detailed information
                            System.Text.StringBuilder confirmMessage = new System.Text.StringBuilder();
                            confirmMessage.AppendLine("Are you sure you want to delete the campaign '" + campaignToDelete.Name + "'?");
                            confirmMessage.AppendLine();
                            confirmMessage.AppendLine("WARNING: The following related records will be PERMANENTLY DELETED:");
                            confirmMessage.AppendLine(string.Format("- Sent Messages (Email History): {0}", sentMessageCount));
                            confirmMessage.AppendLine(string.Format("- Campaign Passes: {0}", passCount));
                            confirmMessage.AppendLine(string.Format("- Tracking Logs: {0}", trackingLogCount));
                            confirmMessage.AppendLine(string.Format("- File Attachments: {0}", attachmentCount));
                            confirmMessage.AppendLine(string.Format("- Selected Lists: {0}", listSelectionCount));
                            confirmMessage.AppendLine();
                            confirmMessage.AppendLine("CRITICAL: ALL sent email history associated with this campaign will be permanently lost.");
                            confirmMessage.AppendLine("This action cannot be undone. Continue?");

                            // The counts shown come from the loaded entities. RecurrenceExceptions
                            // are deleted too, but they are not listed in the message.
                            if (MessageBoxHelper.Show(confirmMessage.ToString(), "Confirm Deletion", MessageBoxButtons.YesNo, Telerik.WinControls.RadMessageIcon.Exclamation) == System.Windows.Forms.DialogResult.Yes)
                            {
                                // Remove sent messages
                                foreach (CampaignPass pass in campaignToDelete.CampaignPasses.ToList())
                                {
                                    // Iterates over a ToList copy of the passes, so the loop is
                                    // not walking the live navigation collection while its
                                    // messages are removed.
                                    DataLayer.SentMessages.RemoveRange(pass.SentMessages);
                                }

                                // Remove campaign passes
                                DataLayer.CampaignPasses.RemoveRange(campaignToDelete.CampaignPasses);

                                // Remove list selections
                                DataLayer.CampaignListsSelecteds.RemoveRange(campaignToDelete.CampaignListsSelecteds);

                                // Remove attachments
                                DataLayer.FileAttachments.RemoveRange(campaignToDelete.FileAttachments);

                                // Remove recurrence exceptions
                                DataLayer.RecurrenceExceptions.RemoveRange(campaignToDelete.RecurrenceExceptions);

                                // Remove tracking logs
                                DataLayer.TrackingLogs.RemoveRange(campaignToDelete.TrackingLogs);

                                // Now remove the campaign
                                DataLayer.Campaigns.Remove(campaignToDelete);

                                // Save all changes
                                DataLayer.SaveChanges();

                                // Remove from grid
                                rgvCampaigns.Rows.Remove(gridRow);
                                // The grid row is removed only after SaveChanges returns. If the
                                // save throws, the catch block runs and the row stays in place.
                                UpdateRecordCount();
                            }
                        }
                        else
                        {
                            // Covers a campaign that is still in the grid but can no longer be
                            // found by the query.
                            System.Windows.Forms.MessageBox.Show("Could not find the selected campaign in the database.", "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Reports only the exception message. The grid is left as it was.
                        System.Windows.Forms.MessageBox.Show("An error occurred while deleting the campaign: " + ex.Message, "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                    }
                }
            }
        }

        /**Telerik: My custom code for handling selecting different rows**/
        private void rgvCampaigns_SelectionChanged(object sender, EventArgs e)
        {
            // Group header rows are not campaigns, so Delete stays disabled while one of them is
            // selected.
            if (rgvCampaigns.SelectedRows.Count > 0 && !(rgvCampaigns.SelectedRows[0] is GridViewGroupRowInfo))
            {
                btnDelete.Enabled = true;
            }
            else
            {
                btnDelete.Enabled = false;
            }
        }


        /// <summary>
        /// Applies the new toggle state to the grid and saves it, so the next Load restores it.
        /// </summary>
        private void btnFilter_ToggleStateChanged(object sender, Telerik.WinControls.UI.StateChangedEventArgs args)
        {
            bool isOn = args.ToggleState == Telerik.WinControls.Enumerations.ToggleState.On;

            rgvCampaigns.ShowFilteringRow = isOn;
            rgvCampaigns.EnableFiltering = isOn;

            Properties.Settings.Default.FilterRow_Campaigns = isOn;
            // Save writes the change to the user settings store immediately instead of waiting for
            // the application to exit.
            Properties.Settings.Default.Save();
        }

        private void rgvCampaigns_FilterChanged(object sender, GridViewCollectionChangedEventArgs e)
        {
            // Recounts when the filter changes, because ChildRows then holds only the matching
            // rows.
            UpdateRecordCount();
        }

        private void UpdateRecordCount()
        {
            // ChildRows holds the rows that pass the current filter. For example, 10 campaigns
            // with a filter that matches 3 display "3 Campaigns".
            labelRecordCount.Text = string.Format("{0} Campaigns", rgvCampaigns.ChildRows.Count);
        }
    }
}
