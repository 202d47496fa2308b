/*
 * Campaign editor command-bar logic: it turns command-bar clicks into dialogs, campaign field
 * changes, attachment saves, HTML checks and background sync jobs, all acting on the shared
 * editCampaign entity and the dataLayer context. MessageBarActions routes each click by the
 * clicked item's Name to a handler, and most handlers finish by calling CheckDirtyState.
 * GetCurrentEditorStateSignature flattens every saved campaign field, the selected mailing lists
 * and the attachments into one text block. Whenever code changes a toggle button's state,
 * _suppressToggleAction is raised only for that assignment, and the recurrence, copy and reply-to
 * handlers all use this pattern.
 */
using HtmlAgilityPack;
using MailBee.SmtpMail;
using Renci.SshNet;
using Renci.SshNet.Sftp;
using System;
using System.ComponentModel;
using System.Data;
using System.Data.Entity;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;
using System.Windows.Forms;
using Telerik.WinControls.UI;
using VirtualMailer.Helpers;
using VirtualMailer.Services;
using System.Security.Cryptography;
using System.Text.RegularExpressions;

using VirtualMailer.Licensing;

namespace VirtualMailer
{
    public partial class frmCampaignEditor : Telerik.WinControls.UI.RadForm
    {

        /// <summary>
        /// Builds one line of "key=value" per field, reading first from editCampaign and then from
        /// the list-selection and attachment tables by campaign ID. Rows are sorted by ID before
        /// joining, so the same data always gives the same string whatever order the query returns
        /// it in. Culture-sensitive values are formatted with the invariant culture, so the result
        /// does not change with the user's locale.
        /// </summary>
        private string GetCurrentEditorStateSignature()
        {
            // When no campaign is loaded there is nothing to describe, so the result is the empty
            // string and neither table is queried.
            if (editCampaign == null)
            {
                return string.Empty;
            }

            // 4096 is only a starting capacity; long HTML bodies make the builder grow past it.
            var sb = new StringBuilder(4096);

            AppendSignaturePart(sb, "ID", editCampaign.ID);
            AppendSignaturePart(sb, "Name", editCampaign.Name);
            AppendSignaturePart(sb, "Description", editCampaign.Description);
            AppendSignaturePart(sb, "MessageFromName", editCampaign.MessageFromName);
            AppendSignaturePart(sb, "MessageFromAddress", editCampaign.MessageFromAddress);
            AppendSignaturePart(sb, "MessageReplyToEnabled", editCampaign.MessageReplyToEnabled);
            AppendSignaturePart(sb, "MessageReplyToName", editCampaign.MessageReplyToName);
            AppendSignaturePart(sb, "MessageReplyToAddress", editCampaign.MessageReplyToAddress);
            AppendSignaturePart(sb, "MessageCCEnabled", editCampaign.MessageCCEnabled);
            AppendSignaturePart(sb, "MessageBCCEnabled", editCampaign.MessageBCCEnabled);
            AppendSignaturePart(sb, "MessageCCName", editCampaign.MessageCCName);
            AppendSignaturePart(sb, "MessageCCAddress", editCampaign.MessageCCAddress);
            AppendSignaturePart(sb, "MessageBCCName", editCampaign.MessageBCCName);
            AppendSignaturePart(sb, "MessageBCCAddress", editCampaign.MessageBCCAddress);
            AppendSignaturePart(sb, "MessageSubject", editCampaign.MessageSubject);
            AppendSignaturePart(sb, "MessageText", editCampaign.MessageText);
            AppendSignaturePart(sb, "MessageHTML", editCampaign.MessageHTML);
            AppendSignaturePart(sb, "MessageHTMLAltText", editCampaign.MessageHTMLAltText);
            AppendSignaturePart(sb, "MessageFormat", editCampaign.MessageFormat);
            AppendSignaturePart(sb, "MessagePriority", editCampaign.MessagePriority);
            AppendSignaturePart(sb, "MessageRequestDeliveryReceipt", editCampaign.MessageRequestDeliveryReceipt);
            AppendSignaturePart(sb, "MessageRequestReadReceipt", editCampaign.MessageRequestReadReceipt);
            AppendSignaturePart(sb, "MailAccountID", editCampaign.MailAccountID);
            AppendSignaturePart(sb, "TrackingEnabled", editCampaign.TrackingEnabled);
            AppendSignaturePart(sb, "UnsubscribeEnabled", editCampaign.UnsubscribeEnabled);
            AppendSignaturePart(sb, "AutoGenHTMLAltText", editCampaign.AutoGenHTMLAltText);
            AppendSignaturePart(sb, "CreatedByTaglineEnabled", editCampaign.CreatedByTaglineEnabled);
            AppendSignaturePart(sb, "UnsubscribePrefixText", editCampaign.UnsubscribePrefixText);
            AppendSignaturePart(sb, "UnsubscribeAppendTextLinked", editCampaign.UnsubscribeAppendTextLinked);
            AppendSignaturePart(sb, "RecurValue", editCampaign.RecurValue);
            // The round-trip "o" format keeps the full date and time precision. A null date stays
            // null through the ?. operator and is written as "<null>".
            AppendSignaturePart(sb, "RecurStartDate", editCampaign.RecurStartDate?.ToString("o", System.Globalization.CultureInfo.InvariantCulture));
            AppendSignaturePart(sb, "RecurEnd", editCampaign.RecurEnd?.ToString("o", System.Globalization.CultureInfo.InvariantCulture));
            AppendSignaturePart(sb, "RecurTimes", editCampaign.RecurTimes);
            AppendSignaturePart(sb, "Recur0", editCampaign.Recur0);
            AppendSignaturePart(sb, "Recur1", editCampaign.Recur1);
            AppendSignaturePart(sb, "Recur2", editCampaign.Recur2);
            AppendSignaturePart(sb, "RecurDays", editCampaign.RecurDays);
            AppendSignaturePart(sb, "RecurOffset", editCampaign.RecurOffset);
            AppendSignaturePart(sb, "RecurExecuteType", editCampaign.RecurExecuteType);
            AppendSignaturePart(sb, "RecurShowReminderBeforeExecute", editCampaign.RecurShowReminderBeforeExecute);

            // List selections live in their own table, so they are read by campaign ID and sorted.
            // For example, selected lists 7 and 3 give "SelectedMailingListIds=3,7".
            var selectedListIds = dataLayer.CampaignListsSelecteds
                .Where(x => x.CampaignID == editCampaign.ID)
                .OrderBy(x => x.MailingListID)
                .Select(x => x.MailingListID)
                .ToList();
            AppendSignaturePart(sb, "SelectedMailingListIds", string.Join(",", selectedListIds.Select(x => x.ToString(System.Globalization.CultureInfo.InvariantCulture))));

            // Only ID, Path and Description are projected. Other attachment columns therefore
            // never affect the signature.
            var fileAttachments = dataLayer.FileAttachments
                .Where(x => x.CampaignID == editCampaign.ID)
                .OrderBy(x => x.ID)
                .Select(x => new
                {
                    x.ID,
                    x.Path,
                    x.Description
                })
                .ToList();
            // Each attachment becomes "ID:Path:Description" and the entries are joined with '|'.
            // For example, attachment 12 at "a.pdf" with an empty description gives "12:a.pdf:".
            AppendSignaturePart(sb, "FileAttachments", string.Join("|", fileAttachments.Select(x => string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}:{1}:{2}", x.ID, x.Path, x.Description))));

            return sb.ToString();
        }
        /// <summary>
        /// Writes "key=value" and a newline. A null value becomes "&lt;null&gt;", so a null
        /// Description ("Description=&lt;null&gt;") stays distinct from an empty one
        /// ("Description="). Numbers and booleans go through Convert.ToString with the invariant
        /// culture, so true becomes "True".
        /// </summary>
        private static void AppendSignaturePart(StringBuilder sb, string key, object value)
        {
            sb.Append(key);
            sb.Append('=');
            sb.Append(value == null ? "<null>" : Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture));
            sb.Append('\n');
        }

        /// <summary>
        /// Opens the recurrence dialog bound directly to editCampaign, so edits made in the dialog
        /// land on the entity itself. When the license forbids recurrence, every recurrence field
        /// is captured first and written back after the dialog closes, which undoes whatever the
        /// dialog changed. Afterwards the method syncs the toggle button to RecurValue, saves
        /// through dataLayer and rechecks the dirty state.
        /// </summary>
        private void LoadRecurrenceEditor()
        {
            // Read once, so the capture before the dialog and the restore after it use the same
            // answer.
            bool canRecur = LicenseEnforcer.CanUseRecurrence(this);
            int? origValue = null;
            DateTime? origStart = null;
            DateTime? origEnd = null;
            int? origTimes = null;
            int? origR0 = null;
            int? origR1 = null;
            int? origR2 = null;
            string origDays = null;
            int? origOffset = null;
            int? origExec = null;
            bool? origShow = null;

            // The user is notified but the dialog still opens; only its effect is reverted later.
            if (!canRecur)
            {
                LicenseEnforcer.NotifyRecurrenceLimitation(this);

                // Capture current settings to restore after dialog (prevent unauthorized changes)
                origValue = editCampaign.RecurValue;
                origStart = editCampaign.RecurStartDate;
                origEnd = editCampaign.RecurEnd;
                origTimes = editCampaign.RecurTimes;
                origR0 = editCampaign.Recur0;
                origR1 = editCampaign.Recur1;
                origR2 = editCampaign.Recur2;
                origDays = editCampaign.RecurDays;
                origOffset = editCampaign.RecurOffset;
                origExec = editCampaign.RecurExecuteType;
                origShow = editCampaign.RecurShowReminderBeforeExecute;
            }

            frmCampaignRecurrence frmRecur = new frmCampaignRecurrence
            {
                EditCampaign = editCampaign
            };
            frmRecur.StartPosition = FormStartPosition.CenterParent;
            frmRecur.ShowInTaskbar = false;
            frmRecur.ControlBox = false;
            frmRecur.Text = "Schedule & Recurrence Editor";

            // Read before the dialog opens, because the dialog may change RecurValue and the
            // comparison below needs the button state from before it.
            Telerik.WinControls.Enumerations.ToggleState toggleCheckState = cmdRecurrence.ToggleState;

            frmRecur.ShowDialog(this);

            // Restore the captured settings
            if (!canRecur)
            {
                // The fallbacks apply only when a captured value was null: -1 for RecurValue
                // (treated below as "no recurrence"), 0 for the counts, 1 for the execute type and
                // true for the reminder.
                editCampaign.RecurValue = origValue ?? -1;
                editCampaign.RecurStartDate = origStart;
                editCampaign.RecurEnd = origEnd;
                editCampaign.RecurTimes = origTimes ?? 0;
                editCampaign.Recur0 = origR0 ?? 0;
                editCampaign.Recur1 = origR1 ?? 0;
                editCampaign.Recur2 = origR2 ?? 0;
                editCampaign.RecurDays = origDays;
                editCampaign.RecurOffset = origOffset ?? 0;
                editCampaign.RecurExecuteType = origExec ?? 1;
                editCampaign.RecurShowReminderBeforeExecute = origShow ?? true;
            }

            // Tag is set to true when the state after the dialog matches the button state read
            // before it: no recurrence (-1) with the button Off, or any value from 0 up with the
            // button On. In the other two combinations Tag is left as it was.
            if (editCampaign.RecurValue == -1 && toggleCheckState == Telerik.WinControls.Enumerations.ToggleState.Off)
            {
                cmdRecurrence.Tag = true;
            }
            else if (editCampaign.RecurValue > -1 && toggleCheckState == Telerik.WinControls.Enumerations.ToggleState.On)
            {
                cmdRecurrence.Tag = true;
            }
            
            // The flag is raised only around this programmatic change, so code that checks it can
            // tell the change apart from a user click.
            _suppressToggleAction = true;
            // A RecurValue of 0 or more shows the button On; -1 shows it Off.
            cmdRecurrence.ToggleState = editCampaign.RecurValue > -1 ? Telerik.WinControls.Enumerations.ToggleState.On : Telerik.WinControls.Enumerations.ToggleState.Off;
            _suppressToggleAction = false;

            // This persists the dialog's edits, or the restored values, before the dirty check
            // runs.
            dataLayer.SaveChanges();
            CheckDirtyState();
        }
        /// <summary>
        /// Seeds the properties dialog with the current name and description. Only when OK was
        /// clicked are they copied back and the window title rebuilt; for example, the name
        /// "Spring" gives "Campaign Editor - Spring". CheckDirtyState runs after either button. The
        /// dialog is disposed explicitly, because a form closed after ShowDialog is hidden, not
        /// disposed.
        /// </summary>
        private void LoadCampaignProperties()
        {
            frmItemProperties frmPropertiesEditor = new frmItemProperties();
            frmPropertiesEditor.StartPosition = FormStartPosition.CenterParent;
            frmPropertiesEditor.ItemName = editCampaign.Name;
            frmPropertiesEditor.ItemDescription = editCampaign.Description;
            frmPropertiesEditor.editType = EditorObjectType.Campaign;
            frmPropertiesEditor.ShowDialog(this);
            if (frmPropertiesEditor != null)
            {
                if (frmPropertiesEditor.OKButtonClicked)
                {
                    editCampaign.Name = frmPropertiesEditor.ItemName;
                    editCampaign.Description = frmPropertiesEditor.ItemDescription;

                    this.Text = "Campaign Editor - " + editCampaign.Name;
                }
                CheckDirtyState();
                frmPropertiesEditor.Dispose();
            }
        }
        /// <summary>
        /// Dispatches by the Name of the clicked item. The sender must be a RadItem, since the
        /// result of the "as" cast is used without a check. Names not listed fall to default and do
        /// nothing.
        /// </summary>
        private void MessageBarActions(Object sender, System.EventArgs e)
        {
            string name = (sender as Telerik.WinControls.RadItem).Name;
            switch(name)
            {
                case "cmdBtnProperties":
                    this.LoadCampaignProperties();
                    break;
                case "cmdRecurrence":
                    this.LoadRecurrenceEditor();
                    break;
                // All three priority buttons pass the sender on, and SetMessagePriority reads the
                // toggle state and name from it.
                case "cmdHighPriority":
                case "cmdLowPriority":
                case "cmdNormalPriority":
                    SetMessagePriority(sender, null);
                    break;
                case "cmdAdvancedSettings":
                    // The dirty check runs only when the advanced settings dialog returns OK.
                    if (MenuActions.LoadCampaignAdvancedSettings(editCampaign, this) == DialogResult.OK)
                    {
                        CheckDirtyState();
                    }
                    break;
                case "cmdCarbonCopy":
                    // Turning CC on opens the address editor seeded with the stored CC address and
                    // name. OK stores the edited values and enables CC. Cancel flips the button
                    // back Off under the suppression flag and disables CC. Turning CC off only
                    // clears MessageCCEnabled, so the address and name are kept and seed the
                    // editor the next time.
                    if (cmdCarbonCopy.ToggleState == Telerik.WinControls.Enumerations.ToggleState.On)
                    {
                        EmailProperties carbonCopy = new EmailProperties(this.editCampaign.MessageCCAddress, this.editCampaign.MessageCCName);
                        carbonCopy = MenuActions.LoadEmailPropertiesEditor(carbonCopy, this, "Carbon Copy", false);
                        if (carbonCopy.EditorOKButtonClicked)
                        {
                            this.editCampaign.MessageCCAddress = carbonCopy.Email;
                            this.editCampaign.MessageCCName = carbonCopy.Name;
                            this.editCampaign.MessageCCEnabled = true;
                        }
                        else
                        {
                            _suppressToggleAction = true;
                            cmdCarbonCopy.ToggleState = Telerik.WinControls.Enumerations.ToggleState.Off;
                            _suppressToggleAction = false;
                            this.editCampaign.MessageCCEnabled = false;
                        }
                    }
                    else
                    {
                        this.editCampaign.MessageCCEnabled = false;
                    }
                    CheckDirtyState();
                    break;
                case "cmdBlindCopy":
                    // Same flow as carbon copy, applied to the BCC address, name and enabled flag.
                    if (cmdBlindCopy.ToggleState == Telerik.WinControls.Enumerations.ToggleState.On)
                    {
                        EmailProperties blindCarbonCopy = new EmailProperties(this.editCampaign.MessageBCCAddress, this.editCampaign.MessageBCCName);
                        blindCarbonCopy = MenuActions.LoadEmailPropertiesEditor(blindCarbonCopy, this, "Blind Carbon Copy", false);
                        if (blindCarbonCopy.EditorOKButtonClicked)
                        {
                            this.editCampaign.MessageBCCAddress = blindCarbonCopy.Email;
                            this.editCampaign.MessageBCCName = blindCarbonCopy.Name;
                            this.editCampaign.MessageBCCEnabled = true;
                        }
                        else
                        {
                            _suppressToggleAction = true;
                            cmdBlindCopy.ToggleState = Telerik.WinControls.Enumerations.ToggleState.Off;
                            _suppressToggleAction = false;
                            this.editCampaign.MessageBCCEnabled = false;
                        }
                    }
                    else
                    {
                        this.editCampaign.MessageBCCEnabled = false;
                    }
                    CheckDirtyState();
                    break;
                case "cmdReplyTo":
                    // Same flow as carbon copy, applied to the reply-to address, name and enabled
                    // flag.
                    if (cmdReplyTo.ToggleState == Telerik.WinControls.Enumerations.ToggleState.On)
                    {
                        EmailProperties replyTo = new EmailProperties(this.editCampaign.MessageReplyToAddress, this.editCampaign.MessageReplyToName);
                        replyTo = MenuActions.LoadEmailPropertiesEditor(replyTo, this, "Reply To", false);
                        if (replyTo.EditorOKButtonClicked)
                        {
                            this.editCampaign.MessageReplyToAddress = replyTo.Email;
                            this.editCampaign.MessageReplyToName = replyTo.Name;
                            this.editCampaign.MessageReplyToEnabled = true;
                        }
                        else
                        {
                            _suppressToggleAction = true;
                            cmdReplyTo.ToggleState = Telerik.WinControls.Enumerations.ToggleState.Off;
                            _suppressToggleAction = false;
                            this.editCampaign.MessageReplyToEnabled = false;
                        }
                    }
                    else
                    {
                        this.editCampaign.MessageReplyToEnabled = false;
                    }
                    CheckDirtyState();
                    break;
                case "cmdAttach":
                    // Each chosen file becomes an attachment with an empty description. It is
                    // added to both the context set and the campaign's collection and then saved
                    // at once, not deferred to the editor's save. Choosing no files skips the
                    // loop, but the save, snapshot reset and list refresh still run.
                    foreach (FileInfo file in MenuActions.GetFileList("All files (*.*)|*.*", true, this))
                    {
                        FileAttachment attachment = new FileAttachment(file.FullName, this.editCampaign.ID, "", false);
                        dataLayer.FileAttachments.Add(attachment);
                        this.editCampaign.FileAttachments.Add(attachment);
                    }
                    dataLayer.SaveChanges();
                    // This runs right after the save, so the attachments just written are part of
                    // the new snapshot.
                    ResetEditorDirtySnapshot();
                    PopulateFileAttachments();
                    CheckDirtyState();
                    break;
                case "cmdImportTemplate":
                    ImportTemplate();
                    break;
                case "cmdSaveTemplate":
                    SaveTemplate();
                    break;
                case "cmdCheckHTML":
                    CheckHTML();
                    break;
                case "cmdSyncTracking":
                    SyncTrackingOpens();
                    break;
                case "cmdSyncBounces":
                    SyncBounces();
                    break;
                default:
                    break;
            }
        }

        private void CheckHTML()
        {
            // Validates the HTML currently in the editor, not the stored MessageHTML, so unsaved
            // edits are checked too.
            var issues = HtmlSanitizer.ValidateEmailHtmlForCampaign(campaignEmailEditor.HtmlContent, editCampaign);
            
            int errorCount = issues.Count(x => x.Severity == HtmlSanitizer.HtmlIssueSeverity.Error);
            int warningCount = issues.Count(x => x.Severity == HtmlSanitizer.HtmlIssueSeverity.Warning);
            
            if (errorCount > 0 || warningCount > 0)
            {
                string msg = $"HTML Validation complete: {errorCount} error(s) and {warningCount} warning(s) found.\r\n\r\nWould you like to open the log file for specific details?";
                // Any error selects the error icon. Warnings alone select the exclamation icon;
                // for example, 0 errors and 2 warnings give an exclamation.
                var icon = errorCount > 0 ? Telerik.WinControls.RadMessageIcon.Error : Telerik.WinControls.RadMessageIcon.Exclamation;
                
                var result = MessageBoxHelper.Show(this, msg, "HTML Validation Results", System.Windows.Forms.MessageBoxButtons.YesNo, icon);
                
                if (result == System.Windows.Forms.DialogResult.Yes)
                {
                    string logPath = Logging.LogFileName;
                    // The log opens only when a path is configured and the file exists; otherwise
                    // answering Yes has no visible effect.
                    if (!string.IsNullOrEmpty(logPath) && System.IO.File.Exists(logPath))
                    {
                        // Process.Start with a file path opens it in the application associated
                        // with its file type.
                        System.Diagnostics.Process.Start(logPath);
                    }
                }
            }
            else
            {
                MessageBoxHelper.Show(this, "HTML Validation complete: No issues found.", "HTML Validation Results", System.Windows.Forms.MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Info);
            }
        }

        /// <summary>
        /// Runs as async void from a click, so all failures are caught here. The button is disabled
        /// and the wait cursor set before any check, and the finally block restores both, even
        /// after the early returns. The account comes from the mail account combo's selection. Open
        /// logs are synced only when the license policy allows it, and unsubscribes are always
        /// synced afterwards, one after the other.
        /// </summary>
        private async void SyncTrackingOpens()
        {
            try
            {
                cmdSyncTracking.Enabled = false;
                Cursor = Cursors.WaitCursor;
                _statusManager.Update("Syncing tracking data...");

                // With no account selected the method returns without a message. The status text
                // set just above stays as it is.
                if (cboMailAccount.SelectedValue == null) return;

                int acctId = (int)cboMailAccount.SelectedValue;
                var mailAccount = GetMailAccountById(acctId);
                
                if (mailAccount == null)
                {
                    MessageBoxHelper.Show("No Mail Account associated with this campaign.", "Sync Error", MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Error);
                    return;
                }

                bool canSyncOpenLogs = Licensing.LicenseManager.CurrentPolicy.AllowTrackOpenRates;
                // The permission flag is passed in, so the readiness check can depend on whether
                // open logs will be synced.
                string validationMessage = mailAccount.GetTrackingSyncValidationMessage(canSyncOpenLogs);
                if (!string.IsNullOrWhiteSpace(validationMessage))
                {
                    MessageBoxHelper.Show(validationMessage, "Tracking Sync Not Ready", MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Exclamation);
                    _statusManager.Update("Tracking sync not ready");
                    return;
                }

                var syncService = new TrackingSyncService();
                // Without open-tracking permission no open sync is attempted, and a successful
                // result with zero counts is used instead.
                var optResult = canSyncOpenLogs
                    ? await syncService.SyncOpensAsync(mailAccount)
                    : new TrackingSyncResult { Success = true, RecordsProcessed = 0, NewOpensRecorded = 0, Message = "Open tracking log sync skipped for Basic license." };
                var result = optResult;
                var unsubResult = await syncService.SyncUnsubscribesAsync(mailAccount);


                // Without open permission only the unsubscribe outcome is reported, and its
                // Success flag chooses the title and icon.
                if (!canSyncOpenLogs)
                {
                    if (unsubResult.Success)
                    {
                        MessageBoxHelper.Show(unsubResult.Message, "Sync Complete", MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Info);
                        _statusManager.Update("Sync unsubscribe complete");
                    }
                    else
                    {
                        MessageBoxHelper.Show(unsubResult.Message, "Sync Failed", MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Error);
                        _statusManager.Update("Sync unsubscribe failed");
                    }
                    return;
                }

                if (result.Success)
                {
                    string successMessage = result.Message;
                    // The unsubscribe message is appended only when that sync succeeded and
                    // processed at least one record. With RecordsProcessed = 0, only the open sync
                    // message is shown.
                    if (unsubResult.Success && unsubResult.RecordsProcessed > 0)
                    {
                        successMessage += "\n" + unsubResult.Message;
                    }
                    MessageBoxHelper.Show(successMessage, "Sync Complete", MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Info);
                    
                    _statusManager.Update("Sync tracking complete");
                }
                else
                {
                    MessageBoxHelper.Show(result.Message, "Sync Failed", MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Error);
                    _statusManager.Update("Sync tracking failed");
                }
            }
            catch (Exception ex)
            {
                // An exception from either sync, or from the account lookup, is logged and shown
                // with its message.
                Logging.ErrLogger(ex, "");
                MessageBoxHelper.Show("Error Syncing: " + ex.Message);
            }
            finally
            {
                cmdSyncTracking.Enabled = true;
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Same shape as SyncTrackingOpens, but for bounce mail: it disables the button, validates
        /// the selected account, runs BounceSyncService and reports the result. The finally block
        /// calls ValidateTrackingAvailability instead of re-enabling the button itself, and resets
        /// the cursor.
        /// </summary>
        private async void SyncBounces()
        {
            try
            {
                cmdSyncBounces.Enabled = false;
                Cursor = Cursors.WaitCursor;
                _statusManager.Update("Syncing bounce mailbox...");

                // With no account selected the method returns without a message.
                if (cboMailAccount.SelectedValue == null) return;

                int acctId = (int)cboMailAccount.SelectedValue;
                var mailAccount = GetMailAccountById(acctId);

                if (mailAccount == null)
                {
                    MessageBoxHelper.Show("No Mail Account associated with this campaign.", "Bounce Sync Error", MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Error);
                    return;
                }

                string validationMessage = mailAccount.GetBounceSyncValidationMessage();
                if (!string.IsNullOrWhiteSpace(validationMessage))
                {
                    MessageBoxHelper.Show(validationMessage, "Bounce Sync Not Ready", MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Exclamation);
                    _statusManager.Update("Bounce sync not ready");
                    return;
                }

                var syncService = new BounceSyncService();
                var result = await syncService.SyncBouncesAsync(mailAccount);

                if (result.Success)
                {
                    MessageBoxHelper.Show(result.Message, "Bounce Sync Complete", MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Info);
                    _statusManager.Update("Bounce sync complete");
                }
                else
                {
                    MessageBoxHelper.Show(result.Message, "Bounce Sync Failed", MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Error);
                    _statusManager.Update("Bounce sync failed");
                }
            }
            catch (Exception ex)
            {
                Logging.ErrLogger(ex, "");
                MessageBoxHelper.Show("Error Syncing Bounces: " + ex.Message);
            }
            finally
            {
                ValidateTrackingAvailability();
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Accepts either a RadToggleButton control or a RadToggleButtonElement; any other sender
        /// is ignored. Only the On state acts, so turning a button Off leaves MessagePriority
        /// unchanged. High maps to 2, Normal to 1 and Low to 0. The event args are never read,
        /// which is why MessageBarActions can pass null.
        /// </summary>
        private void SetMessagePriority(object sender, System.EventArgs e)
        {
            Telerik.WinControls.Enumerations.ToggleState state;
            string name;

            if (sender is Telerik.WinControls.UI.RadToggleButton toggle)
            {
                state = toggle.ToggleState;
                name = toggle.Name;
            }
            else if (sender is Telerik.WinControls.UI.RadToggleButtonElement toggleElement)
            {
                state = toggleElement.ToggleState;
                name = toggleElement.Name;
            }
            else
            {
                return;
            }

            if (state == Telerik.WinControls.Enumerations.ToggleState.On)
            {
                switch (name)
                {
                    case "cmdHighPriority":
                        editCampaign.MessagePriority = 2;
                        break;
                    case "cmdLowPriority":
                        editCampaign.MessagePriority = 0;
                        break;
                    case "cmdNormalPriority":
                        editCampaign.MessagePriority = 1;
                        break;
                }
            }
        }
        /// <summary>
        /// Returns true when the editor is not in preview mode. In preview mode it shows a notice
        /// and returns false, so the caller should not save the recipient-only footer content that
        /// preview displays.
        /// </summary>
        private bool EnsureNotInPreviewForSave()
        {
            if (!campaignEmailEditor.IsPreviewMode)
            {
                return true;
            }

            MessageBoxHelper.Show(this,
                "Preview mode shows recipient-only footer content. Switch to Design or Source mode before saving.",
                "Preview Mode",
                MessageBoxButtons.OK,
                Telerik.WinControls.RadMessageIcon.Info);
            return false;
        }
        /// <summary>
        /// Switches between the HTML editor (MessageFormat 0) and the plain-text box (MessageFormat
        /// 1). It toggles the HTML-only edit-mode tiles, the template and Check HTML buttons, and
        /// the auto alt-text checkbox to match. Like SetMessagePriority, it reacts only to the On
        /// state and ignores other senders. Content is not converted between the two editors; one
        /// is shown and the other hidden.
        /// </summary>
        private void SetMessageFormat(object sender, System.EventArgs e)
        {
            Telerik.WinControls.Enumerations.ToggleState state;
            string name;

            if (sender is Telerik.WinControls.UI.RadToggleButton toggle)
            {
                state = toggle.ToggleState;
                name = toggle.Name;
            }
            else if (sender is Telerik.WinControls.UI.RadToggleButtonElement toggleElement)
            {
                state = toggleElement.ToggleState;
                name = toggleElement.Name;
            }
            else
            {
                return;
            }

            if (state == Telerik.WinControls.Enumerations.ToggleState.On)
            {
                switch (name)
                {
                    case "cmdHTMLFormat":
                        // HTML mode shows the HTML editor and enables every tool that works on
                        // HTML content.
                        editCampaign.MessageFormat = 0;
                        campaignEmailEditor.Visible = true;
                        txtMessagePlain.Visible = false;
                        tileEditModeDesign.Enabled = true;
                        tileEditModeSource.Enabled = true;
                        tileEditModePreview.Enabled = true;
                        tileEditModeAltText.Enabled = true;
                        cmdSaveTemplate.Enabled = true;
                        cmdImportTemplate.Enabled = true;
                        cmdCheckHTML.Enabled = true;
                        chkAutoGenAltText.Visible = true;
                        break;
                    case "cmdPlainTextFormat":
                        // Plain text mode hides the HTML editor and disables the same tools, so
                        // templates and HTML checks cannot run against a hidden editor.
                        editCampaign.MessageFormat = 1;
                        campaignEmailEditor.Visible = false;
                        txtMessagePlain.Visible = true;
                        tileEditModeDesign.Enabled = false;
                        tileEditModeSource.Enabled = false;
                        tileEditModePreview.Enabled = false;
                        tileEditModeAltText.Enabled = false;
                        cmdSaveTemplate.Enabled = false;
                        cmdImportTemplate.Enabled = false;
                        cmdCheckHTML.Enabled = false;
                        chkAutoGenAltText.Visible = false;
                        break;
                    default:
                        break;
                }
            }
        }
    }
}
