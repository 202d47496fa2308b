/*
 * Provides the campaign editor's commands for running a campaign, attaching files, saving and
 * importing templates, tracking unsaved edits and styling the command bar. Running starts in
 * btnExecute_Click, which checks the required campaign fields. ExecuteCampaign then locks the form
 * through SetFormState(false), stores the campaign's in-progress flag and awaits
 * editCampaign.ExecuteCampaign(this). Its finally block clears that flag and the shared
 * executeInProgress and CancelExecute fields, then unlocks the form. SaveTemplate copies the HTML,
 * a preview image and the attachments into Template rows, while ImportTemplate and
 * InitializeNewCampaignTemplate copy a template back through ReplaceCampaignImagesFromTemplate.
 * Edits raise CheckDirtyState, which lets Save or Execute be used but not both.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Data.Entity;

using System.IO;
using MailBee.Mime;
using MailBee.SmtpMail;
using VirtualMailer.FormsCampaignEditor;
using Telerik.WinControls.UI;
using Telerik.WinControls;
using Microsoft.VisualBasic;
using VirtualMailer.Models;
using VirtualMailer.Classes;
using Telerik.WinControls.Enumerations;
using GenericParsing;
using VirtualMailer.Services;
using VirtualMailer.Helpers; 

namespace VirtualMailer
{
    public partial class frmCampaignEditor : RadForm
    {

        /// <summary>
        /// Lets the user pick several files, starting in the application folder. Each picked file
        /// that exists becomes a FileAttachment, added to both the context set and the campaign's
        /// collection. Exceptions go to Common.DisplayAndLogException.
        /// </summary>
        private void GetFileAttachment()
        {
            try
            {
                OpenFileDialog fd = new OpenFileDialog();
                fd.CheckFileExists = true;
                fd.Filter = "All Files| *.*";
                fd.Multiselect = true;
                fd.InitialDirectory = Application.StartupPath;
                if (fd.ShowDialog() == DialogResult.OK)
                {
                    foreach (string szFile in fd.FileNames)
                    {
                        // A file that no longer exists at this point is skipped silently instead
                        // of throwing.
                        if (new FileInfo(szFile).Exists)
                        {
                            FileAttachment fileAttach = new FileAttachment(szFile, editCampaign.ID,"", false);
                            this.dataLayer.FileAttachments.Add(fileAttach);
                            editCampaign.FileAttachments.Add(fileAttach);
                        }

                    }
                    // One SaveChanges after the loop commits every picked file together. A
                    // cancelled dialog saves nothing.
                    dataLayer.SaveChanges();
                    PopulateFileAttachments();

                }

            }
            catch (Exception ex)
            {

                Common.DisplayAndLogException(ex, "");
            }

        }
 
        /// <summary>
        /// Passing false puts the form in busy mode: each top-level control is disabled and the
        /// progress bar and cancel button are shown. Passing true hides them again and restores the
        /// status strip's accent color.
        /// </summary>
        private void SetFormState(bool state)
        {
            foreach (Control control in this.Controls)
            {
                control.Enabled = state;
            }
            // The loop above disables the status strip along with everything else. Re-enabling it
            // here keeps it usable in both states.
            statusStripMain.Enabled = true;

            if (!state) 
            {
                // The bar is reset before it is shown, so a value left from a previous run never
                // appears.
                progressExecute.Value1 = 0;
                progressExecute.Text = "";
                progressExecute.Visibility = Telerik.WinControls.ElementVisibility.Visible;
                btnExecuteCancel.Visibility = Telerik.WinControls.ElementVisibility.Visible;
            }
            else 
            {

                progressExecute.Visibility = Telerik.WinControls.ElementVisibility.Collapsed;
                btnExecuteCancel.Visibility = Telerik.WinControls.ElementVisibility.Collapsed;
                statusStripMain.BackColor = AppTheme.PrimaryAccentColor;
                // The color is also applied to the first FillPrimitive inside the status bar
                // element. The null check covers a bar that has no such descendant.
                var content = statusStripMain.StatusBarElement.FindFirstDescendant<Telerik.WinControls.Primitives.FillPrimitive>();
                if (content != null)
                    content.BackColor = AppTheme.PrimaryAccentColor;
                
            }
            cmdBarCampaignEditor.Enabled = state;

        }   
        
        /// <summary>
        /// Runs a campaign on the UI thread, from the start of execution to the final status
        /// message. The early "already running" return still passes through finally. On that path
        /// executionStarted is false, so the stored flag is left untouched, and finalStatusMessage
        /// is empty, so the "already running" text stays on the status bar.
        /// </summary>
        private async void ExecuteCampaign()
        {
            SetFormState(false);
            // Set before the try so that finally resets it on every exit path, including
            // exceptions.
            executeInProgress = true;

            bool executionStarted = false;
            bool success = false;
            string finalStatusMessage = string.Empty;

            try
            {
                if (editCampaign.ExecuteInProgress)
                {
                    UpdateStatusBar($"Campaign '{editCampaign.Name}' is already running.");
                    return;
                }

                VirtualMailer.Helpers.Logging.LogEntry(
                    $"Beginning Execution of Campaign: {editCampaign.Name}, ID:{editCampaign.ID}", true);

                // The flag is saved before awaiting, so the stored record reads as running for the
                // whole run. executionStarted records that this call set the flag, so finally
                // clears only a flag it owns.
                editCampaign.ExecuteInProgress = true;
                executionStarted = true;
                dataLayer.SaveChanges();

                // Any exception thrown by the campaign lands in the catch below, and its message
                // becomes part of the status text.
                success = await editCampaign.ExecuteCampaign(this);

                // "hh:mm tt" gives 12-hour time with AM/PM, so 2:05 in the afternoon becomes
                // "02:05 PM".
                string completedAt = System.DateTime.Now.ToString("hh:mm tt");
                finalStatusMessage =
                    $"Campaign '{editCampaign.Name}' {(success ? "completed successfully" : "failed")} at {completedAt}.";
            }
            catch (Exception ex)
            {
                string failedAt = System.DateTime.Now.ToString("hh:mm tt");
                finalStatusMessage = $"Campaign '{editCampaign.Name}' failed at {failedAt}: {ex.Message}";
            }
            finally
            {
                executeInProgress = false;
                // Clears a cancel request from this run so that it cannot affect the next run.
                CancelExecute = false;

                if (executionStarted)
                {
                    editCampaign.ExecuteInProgress = false;
                    dataLayer.SaveChanges();
                }

                // Progress is cleared before the form is re-enabled, which hides the progress bar
                // again.
                ClearExecuteStatusDisplay();
                SetFormState(true);

                // The message is empty only on the early "already running" return.
                if (!string.IsNullOrWhiteSpace(finalStatusMessage))
                {
                    UpdateStatusBar(finalStatusMessage);
                }
            }
        } 


        /// <summary>
        /// When called off the UI thread, this re-invokes itself through the status strip's Invoke,
        /// so the text is always set on the UI thread.
        /// </summary>
        private void UpdateStatusBar(string message)
        {
            if (statusStripMain.InvokeRequired)
            {
                statusStripMain.Invoke(new Action(() => UpdateStatusBar(message)));
                return;
            }

            statusBarMessage.Text = message;
        }
        
        /// <summary>
        /// Internal entry point for progress updates. Invoke is synchronous, so a background caller
        /// waits until the progress bar has been updated.
        /// </summary>
        internal void UpdateExecuteProgress(TaskProgress progressStatus)
        {
            if (this.InvokeRequired)
            {
                // This ensures the update happens on the main thread
                this.Invoke(new Action<TaskProgress>(UpdateProgress), progressStatus);
            }
            else
            {
                UpdateProgress(progressStatus);
            }
        }
        /// <summary>
        /// Progress feeds Value1 and Activity becomes the bar text. A blank StatusMessage leaves
        /// the existing status bar text in place.
        /// </summary>
        private void UpdateProgress(TaskProgress progressStatus)
        {
            // Updating the progress bar and label on the UI thread
            progressExecute.Value1 = (progressStatus.Progress);
            progressExecute.Text = progressStatus.Activity;
            if (!string.IsNullOrWhiteSpace(progressStatus.StatusMessage))
            {
                statusBarMessage.Text = progressStatus.StatusMessage;
            }
        }

        
        /// <summary>
        /// Uses the same marshalling pattern as UpdateStatusBar, then zeroes the bar and blanks its
        /// text.
        /// </summary>
        private void ClearExecuteStatusDisplay()
        {
            if (this.InvokeRequired)
            {
                this.Invoke((Action)ClearExecuteStatusDisplay);
                return;
            }

            progressExecute.Text = string.Empty;
            progressExecute.Value1 = 0;
        }



        
        /// <summary>
        /// Only sets the flag. Nothing here stops the running task, and ExecuteCampaign's finally
        /// block resets the flag afterwards.
        /// </summary>
        private void btnExecuteCancel_Click(object sender, EventArgs e)
        {
            CancelExecute = true;
        }
        


        /// <summary>
        /// Tag acts as a one-shot marker. When it is set, the next state change is cancelled and
        /// the marker is cleared, so exactly one change is blocked.
        /// </summary>
        private void ToggleButtonStateChanging(object sender, StateChangingEventArgs args)
        {
            var btn = (RadToggleButtonElement)sender;
            if (btn.Tag != null)
            {
                btn.Tag = null;
                args.Cancel = true;
            }
        }
        /// <summary>
        /// Routes edits from the subject, plain text, mail account, alt-text option and HTML editor
        /// into CheckDirtyState. Toggle handlers do nothing while _suppressToggleAction is true, so
        /// setting toggle states from code triggers no action. The handlers are anonymous lambdas
        /// and cannot be removed, so calling this twice doubles every handler.
        /// </summary>
        private void SubscribeToChangeEvents()
        {
            // Subscribe to changed events for various controls
            txtSubject.TextChanged += (s, e) => CheckDirtyState();
            txtMessagePlain.TextChanged += (s, e) => CheckDirtyState();
            cboMailAccount.SelectedIndexChanged += (s, e) => CheckDirtyState();
            chkAutoGenAltText.ToggleStateChanged += (s, e) => CheckDirtyState();
            campaignEmailEditor.HtmlChanged += (s, e) => CheckDirtyState();

            cmdCarbonCopy.ToggleStateChanged += (s, args) =>
            {
                if (!this._suppressToggleAction)
                    MessageBarActions(s, EventArgs.Empty);
            };

            cmdBlindCopy.ToggleStateChanged += (s, args) =>
            {
                if (!this._suppressToggleAction)
                    MessageBarActions(s, EventArgs.Empty);
            };

            cmdReplyTo.ToggleStateChanged += (s, args) =>
            {
                if (!this._suppressToggleAction)
                    MessageBarActions(s, EventArgs.Empty);
            };

            cmdRecurrence.ToggleStateChanged += (s, args) =>
            {
                if (this._suppressToggleAction)
                    return;

                // Turning recurrence on opens the recurrence editor. Turning it off stores -1 in
                // RecurValue and saves immediately, before the dirty state is recomputed.
                if (args.ToggleState == ToggleState.On)
                {
                    LoadRecurrenceEditor();
                }
                else
                {
                    editCampaign.RecurValue = -1;
                    dataLayer.SaveChanges();
                    CheckDirtyState();
                }
            };

            radFocusButton.ToggleStateChanged += radFocusButton_ToggleStateChanged;

        }

        /// <summary>
        /// Focus mode hides the layout panels and the command bar, leaving only the remaining
        /// editor area visible.
        /// </summary>
        private void radFocusButton_ToggleStateChanged(object sender, StateChangedEventArgs args)
        {
            bool focusOn = args.ToggleState == ToggleState.On;

            tableLayoutPanel.Visible = !focusOn;
            topCommandBarPanel.Visible = !focusOn;
            bottomTableLayoutSpacer.Visible = !focusOn;
            cmdBarCampaignEditor.Visible = !focusOn;
        }

        /// <summary>
        /// Does nothing while the form is loading. BindControls(true) runs before IsEditorDirty is
        /// asked. Save and Execute are enabled oppositely, so a campaign with unsaved edits cannot
        /// run until it is saved.
        /// </summary>
        private void CheckDirtyState()
        {
            if (formIsLoading) return;
            BindControls(true);
            bool isDirty = IsEditorDirty();
            btnSave.Enabled = isDirty;
            btnExecute.Enabled = !isDirty;
        }

        /// <summary>
        /// Recomputing after the save lets Save turn off and Execute turn on once the editor is no
        /// longer dirty.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            SaveCampaign(false); 
            CheckDirtyState();
        }

        /// <summary>
        /// Collects every missing field into one message instead of stopping at the first. For
        /// example, a missing subject and mail account produce the header line followed by two item
        /// lines. The checks read editCampaign, not the controls.
        /// </summary>
        private void btnExecute_Click(object sender, EventArgs e)
        {
            bool canExecute = true;
            StringBuilder errorMessage = new StringBuilder();

            if (string.IsNullOrWhiteSpace(editCampaign.MessageFromAddress))
            {
                errorMessage.Append("A 'From' Email address" + Environment.NewLine);
            }

            // A count below one means no mailing list is selected.
            if (editCampaign.SelectedMailingLists().Count() < 1)
            {
                errorMessage.Append("A 'To:' Mailing List must be specified" + Environment.NewLine);
            }

            if (string.IsNullOrWhiteSpace(editCampaign.MessageSubject))
            {
                errorMessage.Append("A 'Subject' must be specified" + Environment.NewLine);
            }

            if (!editCampaign.MailAccountID.HasValue)
            {
                errorMessage.Append("A 'Mail Account' must be selected" + Environment.NewLine);
            }

            if (errorMessage.Length > 0)
            {
                string fullMessage = "Before executing a Campaign, these properties must be set:" + Environment.NewLine + Environment.NewLine + errorMessage.ToString();
                canExecute = false;
                MessageBoxHelper.Show(this, fullMessage, "Missing Data", MessageBoxButtons.OK, RadMessageIcon.Exclamation);
            }

            if (canExecute)
            {
                ExecuteCampaign();
            }
        }
        /// <summary>
        /// The guards run in order: preview mode, the licence limit on custom templates (system
        /// templates are not counted), then the name prompt, which defaults to the subject.
        /// Interaction.InputBox returns an empty string on Cancel, so a cancelled or blank name
        /// ends the save silently.
        /// </summary>
        private async void SaveTemplate()
        {
            try
            {
                if (!EnsureNotInPreviewForSave())
                    return;

                if (!VirtualMailer.Licensing.LicenseEnforcer.CanAddCustomTemplate(
                    this.dataLayer.Templates.Count(t => !t.SystemTemplate), this))
                    return;

                string templateName = Interaction.InputBox(
                    "Enter a name for this template:",
                    "Save as Template",
                    txtSubject.Text
                );

                templateName = (templateName ?? string.Empty).Trim();
                if (string.IsNullOrWhiteSpace(templateName))
                    return;

                // The duplicate check is trimmed and case-insensitive, and it covers custom
                // templates only. " News " therefore clashes with an existing "news", but a custom
                // template may share a name with a system template.
                bool duplicateName = this.dataLayer.Templates.Any(t =>
                    !t.SystemTemplate &&
                    t.Name != null &&
                    t.Name.Trim().Equals(templateName, StringComparison.OrdinalIgnoreCase));

                if (duplicateName)
                {
                    MessageBoxHelper.Show(
                        "A custom template with that name already exists. Please choose a different template name.",
                        "Duplicate Template Name",
                        MessageBoxButtons.OK,
                        RadMessageIcon.Exclamation
                    );
                    return;
                }

                string templateHtml = BuildPersistableEditorHtml(true);

                byte[] previewImage = await campaignEmailEditor.CapturePreviewAsync();

                Template template = new Template()
                {
                    Name = templateName,
                    Description = txtSubject.Text,
                    ContentHTML = templateHtml,
                    CreatedDate = DateTime.Now,
                    ModifiedDate = DateTime.Now,
                    SystemTemplate = false,
                    PreviewImage = previewImage
                };

                this.dataLayer.Templates.Add(template);
                // This first save gives template.ID its stored key, which the attachment rows
                // below need for TemplateID.
                this.dataLayer.SaveChanges();

                // Each file attachment is copied from PhysicalFile and keeps only its file name,
                // without the folder. A null ContentID is stored for these copies.
                foreach (FileAttachment attachment in this.editCampaign.FileAttachments)
                {
                    TemplateAttachment templateAttachment = new TemplateAttachment()
                    {
                        TemplateID = template.ID,
                        Content = attachment.PhysicalFile,
                        FileName = new System.IO.FileInfo(attachment.Path).Name,
                        ContentID = null
                    };

                    this.dataLayer.TemplateAttachments.Add(templateAttachment);
                }

                // An inline image is copied only when its FileName or ContentID is among the keys
                // extracted from the saved HTML. For example, an image named logo.png whose name
                // appears in the HTML is kept, while an image matching neither key is dropped.
                HashSet<string> referencedKeys =
                    VirtualMailer.Services.CampaignImageSyncService.ExtractReferencedImageKeys(templateHtml);

                List<CampaignImage> trackedImages = GetTrackedCampaignInlineImages();

                foreach (CampaignImage image in trackedImages)
                {
                    bool isReferenced =
                        (!string.IsNullOrWhiteSpace(image.FileName) && referencedKeys.Contains(image.FileName)) ||
                        (!string.IsNullOrWhiteSpace(image.ContentID) && referencedKeys.Contains(image.ContentID));

                    if (!isReferenced)
                        continue;

                    TemplateAttachment inlineAttachment = new TemplateAttachment()
                    {
                        TemplateID = template.ID,
                        Content = image.Content,
                        FileName = image.FileName,
                        ContentID = image.ContentID
                    };

                    this.dataLayer.TemplateAttachments.Add(inlineAttachment);
                }

                // The second save commits both the file attachments and the inline images.
                this.dataLayer.SaveChanges();

                // Subscribers are notified only after both saves have succeeded.
                if (TemplateSaved != null)
                    TemplateSaved();

                MessageBoxHelper.Show(
                    "Template saved successfully!",
                    "Template Saved",
                    MessageBoxButtons.OK,
                    RadMessageIcon.Info
                );
            }
            catch (Exception ex)
            {
                MessageBoxHelper.Show($"Error saving template: {ex.Message}",
                    "Error", MessageBoxButtons.OK, RadMessageIcon.Error);
            }
        }
        /// <summary>
        /// Asks for confirmation, then loads the chosen template into the editor. Images are
        /// replaced and saved before PrepareHtmlForEditor runs, because that method reads the
        /// campaign's images from the database. MessageHTML is changed but not saved here, so
        /// CheckDirtyState enables Save.
        /// </summary>
        private void ImportTemplate()
        {
            try 
            {
                var msgBox = MessageBoxHelper.Show("Importing a template will overwrite the current email content. Are you sure you want to proceed?", "Confirm Import", MessageBoxButtons.YesNo, RadMessageIcon.Exclamation);
                if (msgBox != DialogResult.Yes) return;

                frmTemplateSelect frm = new frmTemplateSelect();
                if (frm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    int selectedTemplateID = frm.SelectedTemplateID;
                    // An ID of zero or below means no template was chosen.
                    if (selectedTemplateID > 0)
                    {
                        // Get the selected template
                        Template selectedTemplate = this.dataLayer.Templates
                            .FirstOrDefault(t => t.ID == selectedTemplateID);

                        if (selectedTemplate != null)
                        {
                            // Replace campaign images and template HTML
                             ReplaceCampaignImagesFromTemplate(selectedTemplateID);
                            editCampaign.MessageHTML = selectedTemplate.ContentHTML;
                            campaignEmailEditor.HtmlContent = PrepareHtmlForEditor(selectedTemplate.ContentHTML);
                            CheckDirtyState();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Handle any error that occurred
                Common.DisplayAndLogException(ex, "Error Importing Template");
            }

        }
        /// <summary>
        /// Seeds a campaign from a template: copies the images, sets the HTML and switches the
        /// message format to HTML, then saves. An unknown ID leaves the campaign unchanged.
        /// </summary>
        private void InitializeNewCampaignTemplate(int templateID)
        {
            Template template = this.dataLayer.Templates
                .FirstOrDefault(t => t.ID == templateID);

            if (template == null)
                return;

            this.ReplaceCampaignImagesFromTemplate(templateID);

            this.editCampaign.MessageHTML = template.ContentHTML;
            this.editCampaign.MessageFormat = (byte)MessageFormatEnum.HTML;
            this.dataLayer.SaveChanges();
        }

        /// <summary>
        /// Deletes all of this campaign's images and creates one CampaignImage for every attachment
        /// of the template, including those saved with a null ContentID. A single SaveChanges
        /// commits the removals and the additions together.
        /// </summary>
        private void ReplaceCampaignImagesFromTemplate(int templateID)
        {
            List<CampaignImage> existingImages = this.dataLayer.CampaignImages
                .Where(ci => ci.CampaignID == editCampaign.ID)
                .ToList();

            if (existingImages.Count > 0)
                this.dataLayer.CampaignImages.RemoveRange(existingImages);

            List<TemplateAttachment> templateAttachments = this.dataLayer.TemplateAttachments
                .Where(ta => ta.TemplateID == templateID)
                .ToList();

            foreach (TemplateAttachment attachment in templateAttachments)
            {
                CampaignImage image = new CampaignImage
                {
                    CampaignID = editCampaign.ID,
                    FileName = attachment.FileName,
                    Content = attachment.Content,
                    ContentID = attachment.ContentID
                };

                this.dataLayer.CampaignImages.Add(image);
            }

            this.dataLayer.SaveChanges();
        }

        private string PrepareHtmlForEditor(string htmlContent)
        {
            if (string.IsNullOrEmpty(htmlContent))
            {
                return "";
            }

            try
            {
                // AsNoTracking reads the images without adding them to the context's change
                // tracker.
                List<CampaignImage> images = this.dataLayer.CampaignImages
                    .AsNoTracking()
                    .Where(ci => ci.CampaignID == editCampaign.ID)
                    .ToList();

                if (images == null || images.Count == 0)
                {
                    return htmlContent;
                }

                string tempFolder = Path.Combine(Path.GetTempPath(), "VirtualMailer_Editor", "Campaign_" + editCampaign.ID.ToString());

                if (!Directory.Exists(tempFolder))
                {
                    Directory.CreateDirectory(tempFolder);
                }

                string workingHtml = htmlContent;

                foreach (CampaignImage image in images)
                {
                    string tempFile = Path.Combine(tempFolder, image.FileName);

                    // An IOException on one file is ignored, and the src rewrite for that image
                    // still happens.
                    if (image.Content != null)
                    {
                        try
                        {
                            File.WriteAllBytes(tempFile, image.Content);
                        }
                        catch (IOException)
                        {
                            // Ignore write failures and continue.
                        }
                    }

                    // The URI is built even when Content is null, so src then points at whatever
                    // file already sits at that path, or at a missing file.
                    string fileUri = new Uri(tempFile).AbsoluteUri;

                    workingHtml = workingHtml.Replace(
                        "src=\"" + image.FileName + "\"",
                        "src=\"" + fileUri + "\""
                    );

                    workingHtml = workingHtml.Replace(
                        "src='" + image.FileName + "'",
                        "src='" + fileUri + "'"
                    );
                }

                return workingHtml;
            }
            catch (Exception)
            {
                return htmlContent;
            }
        }
 
        /// <summary>
        /// Applies the dark theme to the layout panels and gives the edit panel a 2-pixel top
        /// border only. Every strip in the bar loses its padding, overflow button and grip, command
        /// buttons get a press highlight, and separators get 15-pixel top and bottom margins.
        /// </summary>
        private void StyleCommandBarSeparators(RadCommandBar bar, int height)
        {
            tableLayoutPanel.BackColor = AppTheme.BaseDarker;
            tableLayoutPanel.Padding = new System.Windows.Forms.Padding(45, 0, 45, 0);
            tableLayoutPanel.SetColumnSpan(txtSubject, 1);
            topCommandBarPanel.BackColor = AppTheme.BaseDarker;
            topCommandBarPanel.Height = 3;

            bottomTableLayoutSpacer.BackColor = AppTheme.BaseDarker;
            bottomTableLayoutSpacer.Height = 15;
            panelEditMode.PanelElement.PanelBorder.Visibility = Telerik.WinControls.ElementVisibility.Visible;
            panelEditMode.PanelElement.PanelBorder.BoxStyle = Telerik.WinControls.BorderBoxStyle.FourBorders;
            panelEditMode.PanelElement.PanelBorder.TopWidth = 2;
            panelEditMode.PanelElement.PanelBorder.BottomWidth = 0;
            panelEditMode.PanelElement.PanelBorder.LeftWidth = 0;
            panelEditMode.PanelElement.PanelBorder.RightWidth = 0;
            panelEditMode.PanelElement.PanelBorder.TopColor = AppTheme.BaseDarker;
            foreach (CommandBarRowElement row in bar.Rows)
            {
                row.BackColor = AppTheme.BaseDarker;

                foreach (CommandBarStripElement strip in row.Strips)
                {
                    strip.Padding = new System.Windows.Forms.Padding(0);
                    strip.Margin = new System.Windows.Forms.Padding(0);
                    strip.OverflowButton.Visibility = Telerik.WinControls.ElementVisibility.Collapsed;
                    strip.Grip.Visibility = Telerik.WinControls.ElementVisibility.Collapsed;

                    foreach (var item in strip.Items)
                    {
                        // The strip color is set inside the item loop, so a strip with no items
                        // keeps its default color.
                        strip.BackColor = AppTheme.BaseDarker;
                        strip.GradientStyle = Telerik.WinControls.GradientStyles.Solid;
                        if (item is CommandBarButton || item is CommandBarToggleButton || item is CommandBarDropDownButton)
                        {
                            TelerikThemeHelper.ApplyDisabledStateSupport(item);
                            // The handlers are attached each time this method runs, so calling it
                            // again stacks duplicate press handlers.
                            item.MouseDown += (s, ev) =>
                            {
                                var btn = (LightVisualElement)s;
                                btn.DrawFill = true;
                                btn.GradientStyle = Telerik.WinControls.GradientStyles.Solid;
                                btn.BackColor = AppTheme.PrimaryAccentColor;
                            };

                            item.MouseUp += (s, ev) =>
                            {
                                var btn = (LightVisualElement)s;
                                // Resetting the local values, instead of assigning new colors,
                                // lets the theme's values show again after release.
                                btn.ResetValue(LightVisualElement.DrawFillProperty, ValueResetFlags.Local);
                                btn.ResetValue(LightVisualElement.BackColorProperty, ValueResetFlags.Local);
                                btn.ResetValue(LightVisualElement.GradientStyleProperty, ValueResetFlags.Local);
                            };
                        }
                                          
                        if (item is CommandBarSeparator)
                        {
                            item.Margin = new System.Windows.Forms.Padding(0, 15, 0, 15);
                        }
                 
                    }
                }
            }
        }
        /// <summary>
        /// Hover sets BackColor directly on the item.
        /// </summary>
        private void CommandButtonhover_MouseEnter(object sender, EventArgs e)
        {
            if (sender is RadItem item)
            {
                item.BackColor = AppTheme.CommandButtonHoverColor;
            }
        }

        /// <summary>
        /// Leaving always sets AppTheme.Base, not the color the item had before hovering.
        /// </summary>
        private void CommandButtonhover_MouseLeave(object sender, EventArgs e)
        {
            if (sender is RadItem item)
            {
                item.BackColor = AppTheme.Base;
            }
        }
        /// <summary>
        /// The licence check receives the current attachment count and the number of selected files
        /// before anything is added, so either every file is attached or none is.
        /// ResetEditorDirtySnapshot runs after the save and before CheckDirtyState recomputes Save
        /// and Execute.
        /// </summary>
        private void btnAttachFile_Click(object sender, EventArgs e)
        {
            List<FileInfo> files = VirtualMailer.Helpers.MenuActions.GetFileList("All files (*.*)|*.*", true, this);
            if (files.Count == 0) return;

            if (!VirtualMailer.Licensing.LicenseEnforcer.CanAddAttachment(editCampaign.FileAttachments.Count, files.Count, this))
                return;

            foreach (var file in files)
            {
                var fileAttach = new FileAttachment(file.FullName, editCampaign.ID, "", false);
                dataLayer.FileAttachments.Add(fileAttach);
                editCampaign.FileAttachments.Add(fileAttach);
            }
            dataLayer.SaveChanges();
            ResetEditorDirtySnapshot();
            PopulateFileAttachments();
            CheckDirtyState();
        }

        /// <summary>
        /// Releases the designer's component container when disposing, then lets the base form
        /// release the rest.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
            
    }
}
