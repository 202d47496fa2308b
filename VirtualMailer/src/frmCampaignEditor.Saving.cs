/*
 * Drives the campaign editor's save-and-close path and the toolbar actions around it. BindControls
 * copies toolbar and field state onto editCampaign. SaveCampaign leaves preview first, builds the
 * HTML to store, binds the other fields, validates the SendGrid sender and then commits dataLayer.
 * Dirty tracking compares the current editor signature with a snapshot retaken after each commit.
 * FormClosing reuses all of this: it binds, asks to save when the signatures differ, and finally
 * disposes dataLayer and deletes the campaign's temporary image folder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Telerik.WinControls;
using Telerik.WinControls.UI;
using Telerik.WinControls.Enumerations;
using VirtualMailer.Controls;
using VirtualMailer.Helpers;

namespace VirtualMailer
{
	partial class frmCampaignEditor : Telerik.WinControls.UI.RadForm
	{
		/// <summary>
		/// Each control gets its own tip object from GetGenericScreenTip, because the same variable
		/// is reassigned for the next button. Toggle and drop-down buttons take the tip on
		/// ButtonElement or RootElement rather than on the item itself.
		/// </summary>
		private void SetScreenTips()
		{
			RadOffice2007ScreenTipElement rosTip;

			//
			// CommandBar Buttons
			//
			rosTip = TelerikWinHelper.GetGenericScreenTip();
			rosTip.CaptionLabel.Text = "Properties";
			rosTip.MainTextLabel.Text = "Set properties of Campaign";
			cmdBtnProperties.ScreenTip = rosTip;

			rosTip = TelerikWinHelper.GetGenericScreenTip();
			rosTip.CaptionLabel.Text = "Low Priority";
			rosTip.MainTextLabel.Text = "Set priority of message to Low";
			cmdLowPriority.ButtonElement.ScreenTip = rosTip;

			rosTip = TelerikWinHelper.GetGenericScreenTip();
			rosTip.CaptionLabel.Text = "Normal Priority";
			rosTip.MainTextLabel.Text = "Set priority of message to Normal";
			cmdNormalPriority.ButtonElement.ScreenTip = rosTip;

			rosTip = TelerikWinHelper.GetGenericScreenTip();
			rosTip.CaptionLabel.Text = "High Priority";
			rosTip.MainTextLabel.Text = "Set priority of message to High";
			cmdHighPriority.ButtonElement.ScreenTip = rosTip;

			rosTip = TelerikWinHelper.GetGenericScreenTip();
			rosTip.CaptionLabel.Text = "Sync Tracking";
			rosTip.MainTextLabel.Text = "Download Open Tracking and Unsubscribe Logs";
			cmdSyncTracking.ScreenTip = rosTip;

			rosTip = TelerikWinHelper.GetGenericScreenTip();
			rosTip.CaptionLabel.Text = "Sync Bounces";
			rosTip.MainTextLabel.Text = "Download and process bounce mailbox messages";
			cmdSyncBounces.ScreenTip = rosTip;

			rosTip = TelerikWinHelper.GetGenericScreenTip();
			rosTip.CaptionLabel.Text = "CC - Carbon Copy";
			rosTip.MainTextLabel.Text = "Specify who should receive a copy of this message";
			cmdCarbonCopy.ScreenTip = rosTip;

			rosTip = TelerikWinHelper.GetGenericScreenTip();
			rosTip.CaptionLabel.Text = "BCC - Blind Carbon Copy";
			rosTip.MainTextLabel.Text = "Specify who should receive a hidden copy of this message";
			cmdBlindCopy.ScreenTip = rosTip;

			rosTip = TelerikWinHelper.GetGenericScreenTip();
			rosTip.CaptionLabel.Text = "Reply To";
			rosTip.MainTextLabel.Text = "Request that replies to this message go to a specific e-mail address";
			cmdReplyTo.ScreenTip = rosTip;

			rosTip = TelerikWinHelper.GetGenericScreenTip();
			rosTip.CaptionLabel.Text = "HTML";
			rosTip.MainTextLabel.Text = "Format this message as HTML";
			cmdHTMLFormat.ButtonElement.ScreenTip = rosTip;

			rosTip = TelerikWinHelper.GetGenericScreenTip();
			rosTip.CaptionLabel.Text = "Plain Text";
			rosTip.MainTextLabel.Text = "Format this message as Plain Text";
			cmdPlainTextFormat.ButtonElement.ScreenTip = rosTip;

			rosTip = TelerikWinHelper.GetGenericScreenTip();
			rosTip.CaptionLabel.Text = "Enable Open Tracking";
			rosTip.MainTextLabel.Text = "Track when recipients open this message (requires a tracking-enabled mail account)";
			cmdTrackingEnabled.RootElement.ScreenTip = rosTip;

			rosTip = TelerikWinHelper.GetGenericScreenTip();
			rosTip.CaptionLabel.Text = "Include Unsubscribe Option";
			rosTip.MainTextLabel.Text = "Include an unsubscribe link in the message footer allowing recipients to opt out";
			cmdUnsubscribeEnabled.RootElement.ScreenTip = rosTip;

			rosTip = TelerikWinHelper.GetGenericScreenTip();
			rosTip.CaptionLabel.Text = "Advanced Settings";
			rosTip.MainTextLabel.Text = "Edit additional options for this campaign.";
			cmdAdvancedSettings.ScreenTip = rosTip;

			rosTip = TelerikWinHelper.GetGenericScreenTip();
			rosTip.CaptionLabel.Text = "Enable Open Tracking";
			rosTip.MainTextLabel.Text = "Track when recipients open this message (requires a tracking-enabled mail account)";
			cmdTrackingEnabled.RootElement.ScreenTip = rosTip;

			rosTip = TelerikWinHelper.GetGenericScreenTip();
			rosTip.CaptionLabel.Text = "Include Unsubscribe Option";
			rosTip.MainTextLabel.Text = "Include an unsubscribe link in the message footer allowing recipients to opt out";
			cmdUnsubscribeEnabled.RootElement.ScreenTip = rosTip;

			rosTip = TelerikWinHelper.GetGenericScreenTip();
			rosTip.CaptionLabel.Text = "Recurrence";
			rosTip.MainTextLabel.Text = "Schedule execution and recurrence settings for this Campaign";
			cmdRecurrence.ScreenTip = rosTip;

			rosTip = TelerikWinHelper.GetGenericScreenTip();
			rosTip.CaptionLabel.Text = "Attach";
			rosTip.MainTextLabel.Text = "Attach a file to this message";
			cmdAttach.ScreenTip = rosTip;

			rosTip = TelerikWinHelper.GetGenericScreenTip();
			rosTip.CaptionLabel.Text = "Attach";
			rosTip.MainTextLabel.Text = "Attach a file to this message";
			cmdAttach.ScreenTip = rosTip;

			rosTip = TelerikWinHelper.GetGenericScreenTip();
			rosTip.CaptionLabel.Text = "Save as Template";
			rosTip.MainTextLabel.Text = "Save the current email content as a reusable template";
			cmdSaveTemplate.ScreenTip = rosTip;

			rosTip = TelerikWinHelper.GetGenericScreenTip();
			rosTip.CaptionLabel.Text = "Import Template";
			rosTip.MainTextLabel.Text = "Import a saved template into the editor";
			cmdImportTemplate.ScreenTip = rosTip;

			rosTip = TelerikWinHelper.GetGenericScreenTip();
			rosTip.CaptionLabel.Text = "History";
			rosTip.MainTextLabel.Text = "Review the history of this Campaign including dates and number of messages sent";
			cmdHistory.ScreenTip = rosTip;

			rosTip = TelerikWinHelper.GetGenericScreenTip();
			rosTip.CaptionLabel.Text = "Validate HTML";
			rosTip.MainTextLabel.Text = "Validate the HTML content for this Campaign";
			cmdCheckHTML.ScreenTip = rosTip;

			_tt.SetToolTip(this.radFocusButton, "Toggles Focus Mode");
		}

		/// <summary>
		/// Tile click handler; the tile's Name picks the mode. Every mode except Preview first
		/// calls RestoreFromPreview so the editor leaves the preview document before switching.
		/// Preview sets the mode first, then renders the footers into it.
		/// </summary>
		private async void EditMode(object sender, EventArgs e)
		{
			RadTileElement selected = (RadTileElement)sender;
			UpdateEditModeTileSelection(selected);

			switch (selected.Name)
			{
				case "tileEditModeDesign":
					campaignEmailEditor.RestoreFromPreview();
					await campaignEmailEditor.SetMode(VirtualMailer.Controls.CampaignEmailEditor.EditorMode.Design);
					break;
				case "tileEditModeSource":
					campaignEmailEditor.RestoreFromPreview();
					await campaignEmailEditor.SetMode(VirtualMailer.Controls.CampaignEmailEditor.EditorMode.Source);
					break;
				case "tileEditModePreview":
					await campaignEmailEditor.SetMode(VirtualMailer.Controls.CampaignEmailEditor.EditorMode.Preview);
					await LoadPreviewContent();
					break;
				case "tileEditModeAltText":
					campaignEmailEditor.RestoreFromPreview();
					await campaignEmailEditor.SetMode(VirtualMailer.Controls.CampaignEmailEditor.EditorMode.TextVersion);
					break;
			}
		}

		/// <summary>
		/// Renders the preview with the footers the sent message would carry, using the unsaved
		/// toolbar state for the unsubscribe footer and editCampaign for the tagline. With neither
		/// footer, LoadPreviewHtml is not called. Any exception is only logged, so a failed preview
		/// never interrupts editing.
		/// </summary>
		private async System.Threading.Tasks.Task LoadPreviewContent()
		{
			try
			{
				string html = campaignEmailEditor.HtmlContent;

				bool hasUnsubscribeFooter = cmdUnsubscribeEnabled.IsChecked;
				bool hasTaglineFooter = editCampaign.CreatedByTaglineEnabled;
				if (!hasUnsubscribeFooter && !hasTaglineFooter)
				{
					return;
				}

				// The account comes from the combo's current value, which may not be saved yet; it
				// stays null when nothing is selected.
				MailAccount previewAccount = null;
				if (cboMailAccount.SelectedValue != null)
				{
					int mailAccountId = (int)cboMailAccount.SelectedValue;
					previewAccount = GetMailAccountById(mailAccountId);
				}

				UnsubscribeOptions unsubOpts = null;
				if (hasUnsubscribeFooter)
				{
					string trackingUrl = previewAccount?.TrackingUrl;
					string unsubUrl;
					// When the helper returns nothing, the tracking URL's pixel_tracking.php is
					// swapped for unsubscribe.php. Either way ?id=[preview] is appended in place
					// of a real recipient id. Without a tracking URL the link is only an in-page
					// anchor.
					if (!string.IsNullOrEmpty(trackingUrl))
					{
						unsubUrl = VirtualMailer.Helpers.TrackingScriptHelper.GetUnsubscribeUrl(trackingUrl, previewAccount?.UnsubscribeScriptName);
						if (string.IsNullOrEmpty(unsubUrl)) unsubUrl = trackingUrl.Replace("pixel_tracking.php", "unsubscribe.php");
						unsubUrl += "?id=[preview]";
					}
					else
					{
						unsubUrl = "#preview-unsubscribe";
					}

					unsubOpts = new UnsubscribeOptions
					{
						UnsubscribeUrl = unsubUrl,
						PrefixText = editCampaign.UnsubscribePrefixText ?? "If you no longer wish to receive these email, please",
						LinkedText = editCampaign.UnsubscribeAppendTextLinked ?? "unsubscribe"
					};
				}

				var emailBuilder = new EmailBuilder();
				string preparedHtml = emailBuilder.RenderPreviewFragment(html, hasTaglineFooter, unsubOpts);
				await campaignEmailEditor.LoadPreviewHtml(preparedHtml);
			}
			catch (Exception ex)
			{
				VirtualMailer.Helpers.Logging.ErrLogger(ex);
			}
		}

		/// <summary>
		/// The From address is edited in a separate dialog and written to editCampaign only when
		/// that dialog reports OK. The dirty state is then rechecked.
		/// </summary>
		private void btnEmailFrom_Click(object sender, EventArgs e)
		{

			Helpers.EmailProperties UserEmailProperties = new Helpers.EmailProperties(editCampaign.MessageFromAddress, editCampaign.MessageFromName);
			UserEmailProperties = Helpers.MenuActions.LoadEmailPropertiesEditor(UserEmailProperties, this);

			if (UserEmailProperties.EditorOKButtonClicked)
			{
				editCampaign.MessageFromAddress = UserEmailProperties.Email;
				editCampaign.MessageFromName = UserEmailProperties.Name;
				txtMessageFrom.Text = UserEmailProperties.FormatForDisplay();
				CheckDirtyState();
			}
		}
		/// <summary>
		/// Replaces the campaign's mailing-list rows: every stored row for this campaign is removed
		/// and one row per list ticked in the dialog is added. SaveChanges runs at once, so the
		/// list choice is committed even if the campaign is later closed without saving. The dirty
		/// snapshot is retaken afterwards, so the committed list change does not count as an
		/// unsaved edit.
		/// </summary>
		private void btnTo_Click(object sender, EventArgs e)
		{
			frmCampaignMailListSelect f = new frmCampaignMailListSelect();
			f.StartPosition = FormStartPosition.CenterParent;
			f.Owner = this;

			f.selectedLists = editCampaign.CampaignListsSelecteds;
			f.CampaignID = editCampaign.ID;

			f.ShowDialog(this);
			if (f.OKButtonClicked)
			{
				dataLayer.CampaignListsSelecteds.RemoveRange(dataLayer.CampaignListsSelecteds.Where(db => db.CampaignID == editCampaign.ID));

				// Add the new object(s) for insert.
				foreach (CampaignListsSelected campaignListsSelect in f.newSelected)
				{
					dataLayer.CampaignListsSelecteds.Add(new CampaignListsSelected(editCampaign.ID, campaignListsSelect.MailingListID));
				}

				txtMailingLists.Text = editCampaign.SelectedMailingLists();
				dataLayer.SaveChanges();
				UpdateSummaryLabel();
				ResetEditorDirtySnapshot();
				CheckDirtyState();
				f.Dispose();
			}
		}

		/// <summary>
		/// History is keyed by the campaign ID, so a campaign not yet saved (ID 0 or less) only
		/// gets a message.
		/// </summary>
		private void btnHistory_Click(object sender, EventArgs e)
		{
			if (editCampaign == null || editCampaign.ID <= 0)
			{
				Helpers.MessageBoxHelper.Show("Please save the campaign first.", "History", MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Info);
				return;
			}

			Form frm = new VirtualMailer.FormsCampaignHistory.frmCampaignHistory(editCampaign.ID);
			frm.StartPosition = FormStartPosition.CenterParent;
			frm.Owner = this;
			frm.ShowDialog();
		}

		/// <summary>
		/// Closing is refused while an execution runs. Otherwise the controls are bound into
		/// editCampaign so the dirty check sees the latest edits. Yes saves and still cancels the
		/// close if the editor stays dirty. That happens when SaveCampaign returns early, because
		/// leaving preview failed or the SendGrid prompt was cancelled, since only a completed save
		/// retakes the snapshot. No closes without saving, and Cancel keeps the form open.
		/// </summary>
		private void frmCampaignEditor_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Guard: Skip if form disposal already completed
			if (dataLayer == null)
				return;

			if (executeInProgress)
			{
				Helpers.MessageBoxHelper.Show("This Campaign is currently being executed, please allow the execution to complete, or cancel before exiting this form.", "Execute In Progress", MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Info);
				e.Cancel = true;
				return;
			}

			try
			{
				BindControls(true);

				if (IsEditorDirty())
				{
					string messageText = $"You have unsaved changes for campaign '{editCampaign.Name}'. Would you like to save before closing?";
					DialogResult result = Helpers.MessageBoxHelper.Show(this, messageText, "Save Changes", MessageBoxButtons.YesNoCancel, Telerik.WinControls.RadMessageIcon.Question);

					if (result == DialogResult.Yes)
					{
						SaveCampaign(false);
						if (IsEditorDirty())
						{
							e.Cancel = true;
							return;
						}
						campaignSaved = true;
					}
					else if (result == DialogResult.Cancel)
					{
						e.Cancel = true;
						return;
					}
				}
			}
			catch (ObjectDisposedException)
			{
				// Form controls already disposed — no unsaved changes to check
			}

			if (campaignSaved)
			{
				// Refreshes this campaign's row in the main grid when it was saved during this
				// editing session.
				Program.MainCampaignAccounts.PopulateCampaignGridItem(editCampaign, true, true);
			}

			// Clean up temporary campaign editor images on disk
			try
			{
				// Editor images are staged under the temp folder VirtualMailer_Editor, one folder
				// per campaign ID. Failures are ignored so a locked file cannot keep the form
				// open.
				string tempCampaignImagePath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "VirtualMailer_Editor", $"Campaign_{editCampaign.ID}");
				if (System.IO.Directory.Exists(tempCampaignImagePath))
				{
					System.IO.Directory.Delete(tempCampaignImagePath, true);
				}
			}
			catch (Exception)
			{
				// Suppress cleanup errors silently to avoid blocking form close
			}

			// Setting dataLayer to null after disposing is what the guard at the top of this
			// handler checks, so a second FormClosing pass does nothing.
			dataLayer.Dispose();
			dataLayer = null;
		}

		/// <summary>
		/// Opens the account editor on the selected account if it still exists in the combo list,
		/// otherwise with -1. When MailAccount.OpenInEditor returns an editor, the combo refresh is
		/// attached to that editor's close. Otherwise the refresh runs right after the modal editor
		/// returns. The previous selection and the list count from before editing are passed on for
		/// that refresh.
		/// </summary>
		private void btnNewMailAccount_Click(object sender, EventArgs e)
		{
			int? previousSelectedMailAccountId = GetSelectedMailAccountId();
			List<MailAccountListItem> existingMailAccounts = GetMailAccountListItems();
			int mailAccountId = previousSelectedMailAccountId.HasValue && existingMailAccounts.Any(x => x.ID == previousSelectedMailAccountId.Value)
				? previousSelectedMailAccountId.Value : -1;

			frmSendAccountEditor editorHost = mailAccountId > 0 ? MailAccount.OpenInEditor(mailAccountId) : null;

			if (editorHost != null)
			{
				AttachMailAccountRefreshOnClose(editorHost, mailAccountId, previousSelectedMailAccountId, existingMailAccounts.Count);
				VirtualMailer.Helpers.MenuActions.LoadMailAccountEditor(mailAccountId, displayModal: true);
			}
			else
			{
				VirtualMailer.Helpers.MenuActions.LoadMailAccountEditor(mailAccountId, displayModal: true);
				RefreshMailAccountsAfterEditorClose(mailAccountId, previousSelectedMailAccountId, existingMailAccounts.Count);
			}
		}

		/// <summary>
		/// Only SendGrid SMTP accounts with a non-blank SMTPAuthUser are checked, comparing it with
		/// the From address case-insensitively. Yes replaces the From address and saves, Cancel
		/// blocks the save, and No saves with the mismatch kept. Every other account passes.
		/// </summary>
		private bool IsValidToSave()
		{
			if (cboMailAccount.SelectedValue != null)
			{
				int mailAccountId = (int)cboMailAccount.SelectedValue;
				MailAccount selectedAc = GetMailAccountById(mailAccountId);
				if (selectedAc != null && selectedAc.SendMethod == (int)SMTPType.SendGrid_SMTP && !string.IsNullOrWhiteSpace(selectedAc.SMTPAuthUser))
				{
					if (!editCampaign.MessageFromAddress.Equals(selectedAc.SMTPAuthUser, StringComparison.OrdinalIgnoreCase))
					{
						DialogResult res = Helpers.MessageBoxHelper.Show(
							$"The selected SendGrid account requires a specific 'SendGrid From' address.\n\nThe Campaign's 'From Address' ({editCampaign.MessageFromAddress}) does not match the Account's 'SendGrid From' address ({selectedAc.SMTPAuthUser}).\n\nSendGrid may reject these emails.\n\nDo you want to update the Campaign to use '{selectedAc.SMTPAuthUser}' instead?", 
							"SendGrid Verification Warning", 
							MessageBoxButtons.YesNoCancel, 
							Telerik.WinControls.RadMessageIcon.Exclamation);

						if (res == DialogResult.Yes)
						{
							editCampaign.MessageFromAddress = selectedAc.SMTPAuthUser;
							txtMessageFrom.Text = new Helpers.EmailProperties(editCampaign.MessageFromAddress, editCampaign.MessageFromName).FormatForDisplay();
							return true;
						}
						else if (res == DialogResult.Cancel)
						{
							return false;
						}
					}
				}
			}
			return true;
		}

		/// <summary>
		/// With synchronizeInlineImages false, temp-file image links are cut back to bare file
		/// names. With true, the HTML and dataLayer go to CampaignImageSyncService for this
		/// campaign ID. Either result is normalized again before it is returned.
		/// </summary>
		private string BuildPersistableEditorHtml(bool synchronizeInlineImages)
		{
			string rawHtml = EmailBuilder.NormalizeHtmlFragment(campaignEmailEditor.HtmlContent ?? string.Empty);
			if (!synchronizeInlineImages)
			{
				return EmailBuilder.NormalizeHtmlFragment(StripEditorTempFileUris(rawHtml));
			}

			return EmailBuilder.NormalizeHtmlFragment(
				VirtualMailer.Services.CampaignImageSyncService.SyncCampaignImages(
					dataLayer,
					editCampaign.ID,
					rawHtml));
		}

		private static string StripEditorTempFileUris(string html)
		{
			if (string.IsNullOrWhiteSpace(html))
			{
				return html ?? string.Empty;
			}

			if (html.IndexOf("VirtualMailer_Editor", StringComparison.OrdinalIgnoreCase) < 0)
			{
				return html;
			}

			string tempFileSrcPattern = @"src=[""']file:\/\/\/[^""'<>]*?VirtualMailer_Editor[^""'<>]*?\/([^\/""']+)[""']";
			return System.Text.RegularExpressions.Regex.Replace(html, tempFileSrcPattern, "src=\"$1\"", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
		}

		/// <summary>
		/// Joins the campaign's stored images with entities added to the context but not yet saved,
		/// skipping any marked Deleted. A local image counts as a duplicate when it matches a
		/// stored one by a positive ID, by file name or by content ID, ignoring case. New entities
		/// still have ID 0, so IDs alone would not catch them.
		/// </summary>
		private List<CampaignImage> GetTrackedCampaignInlineImages()
		{
			var trackedImages = dataLayer.CampaignImages
				.Where(ci => ci.CampaignID == editCampaign.ID)
				.ToList();

			foreach (var localImage in dataLayer.CampaignImages.Local.Where(ci =>
				ci.CampaignID == editCampaign.ID &&
				dataLayer.Entry(ci).State != System.Data.Entity.EntityState.Deleted).ToList())
			{
				bool alreadyTracked = trackedImages.Any(image =>
					(image.ID > 0 && image.ID == localImage.ID) ||
					(!string.IsNullOrWhiteSpace(image.FileName) &&
					 image.FileName.Equals(localImage.FileName, StringComparison.OrdinalIgnoreCase)) ||
					(!string.IsNullOrWhiteSpace(image.ContentID) &&
					 image.ContentID.Equals(localImage.ContentID, StringComparison.OrdinalIgnoreCase)));

				if (!alreadyTracked)
				{
					trackedImages.Add(localImage);
				}
			}

			return trackedImages;
		}

		/// <summary>
		/// Push editor state into the Campaign entity. With syncHtml (the default) the live
		/// editor HTML is normalized and written to editCampaign.MessageHTML as well.
		///
		/// Pass false when the caller has already synced editCampaign.MessageHTML itself
		/// (e.g., SaveCampaign with BuildPersistableEditorHtml).
		/// </summary>
		private void BindControls(bool syncHtml = true)
		{
			if (syncHtml)
			{
				string normalizedEditorHtml = BuildPersistableEditorHtml(false);
				if (editCampaign.MessageHTML != normalizedEditorHtml)
					editCampaign.MessageHTML = normalizedEditorHtml;
			}

			if (editCampaign.MessageHTMLAltText != campaignEmailEditor.AltText)
				editCampaign.MessageHTMLAltText = campaignEmailEditor.AltText;

			if (editCampaign.MessageText != txtMessagePlain.Text)
				editCampaign.MessageText = txtMessagePlain.Text;

			// Priority mapping: Low on gives 0, High on gives 2, and anything else, including
			// Normal, gives 1.
			int priorityValue = 1;
			if (cmdLowPriority.ToggleState == Telerik.WinControls.Enumerations.ToggleState.On) priorityValue = 0;
			else if (cmdHighPriority.ToggleState == Telerik.WinControls.Enumerations.ToggleState.On) priorityValue = 2;

			if (editCampaign.MessagePriority != (byte)priorityValue)
				editCampaign.MessagePriority = (byte)priorityValue;

			// Format is 0 when the HTML toggle is on and 1 otherwise; SaveCampaign treats 0 as
			// HTML when deciding on the generated text version.
			int formatValue = 1;
			if (cmdHTMLFormat.ToggleState == Telerik.WinControls.Enumerations.ToggleState.On) formatValue = 0;

			if (editCampaign.MessageFormat != (byte)formatValue)
				editCampaign.MessageFormat = (byte)formatValue;

			bool trackingEnabled = cmdTrackingEnabled.IsChecked;
			if (editCampaign.TrackingEnabled != trackingEnabled)
				editCampaign.TrackingEnabled = trackingEnabled;

			bool unsubEnabled = cmdUnsubscribeEnabled.IsChecked;
			if (editCampaign.UnsubscribeEnabled != unsubEnabled)
				editCampaign.UnsubscribeEnabled = unsubEnabled;

			if (editCampaign.AutoGenHTMLAltText != chkAutoGenAltText.IsChecked)
				editCampaign.AutoGenHTMLAltText = chkAutoGenAltText.IsChecked;

			// An empty combo leaves the stored MailAccountID unchanged rather than clearing it.
			if (cboMailAccount.SelectedValue != null)
			{
				int mailAccountId = (int)cboMailAccount.SelectedValue;
				if (editCampaign.MailAccountID != mailAccountId)
					editCampaign.MailAccountID = mailAccountId;
			}

			if (editCampaign.MessageSubject != txtSubject.Text)
				editCampaign.MessageSubject = txtSubject.Text;

			bool ccEnabled = cmdCarbonCopy.ToggleState == Telerik.WinControls.Enumerations.ToggleState.On;
			if (editCampaign.MessageCCEnabled != ccEnabled)
				editCampaign.MessageCCEnabled = ccEnabled;

			bool bccEnabled = cmdBlindCopy.ToggleState == Telerik.WinControls.Enumerations.ToggleState.On;
			if (editCampaign.MessageBCCEnabled != bccEnabled)
				editCampaign.MessageBCCEnabled = bccEnabled;

			bool replyToEnabled = cmdReplyTo.ToggleState == Telerik.WinControls.Enumerations.ToggleState.On;
			if (editCampaign.MessageReplyToEnabled != replyToEnabled)
				editCampaign.MessageReplyToEnabled = replyToEnabled;
		}

		/// <summary>
		/// Order matters. Preview is left before HtmlContent is read, and images are synced while
		/// building the HTML. BindControls(false) keeps that synced HTML from being replaced by the
		/// unsynced version BindControls(true) would produce. The SendGrid check runs after
		/// binding, so a From address it corrects is part of the same commit.
		/// </summary>
		private void SaveCampaign(bool closeForm)
		{
			// Exit preview and sync source pane BEFORE reading HtmlContent: RestoreFromPreview syncs
			// from the preview document, while Source mode uses the codemirror textarea.
			if (!EnsureNotInPreviewForSave()) return;

			string normalizedEditorHtml = BuildPersistableEditorHtml(true);

			// Write editCampaign fields down from controls. No HTML push back into the editor —
			// the live editor already holds this content; BuildPersistableEditorHtml only uses
			// HtmlContent for sync, it does not modify the editor.
			BindControls(false);

			if (!string.Equals(editCampaign.MessageHTML, normalizedEditorHtml, StringComparison.Ordinal))
				editCampaign.MessageHTML = normalizedEditorHtml;

			// With the HTML format and auto-generation on, the editor's text version is
			// regenerated from the HTML just stored on the campaign.
			if (editCampaign.MessageFormat == 0 && editCampaign.AutoGenHTMLAltText)
			{
				campaignEmailEditor.AltText = Helpers.HtmlToTextConverter.GeneratePlainTextFromHtml(editCampaign.MessageHTML);
			}

			if (IsValidToSave())
			{
				dataLayer.SaveChanges();

				// Update in-memory state. If we're staying open and the editor is still inside the
				// codemirror Source pane, leave it alone — pushing into CodeMirror resets the WebView2
				// buffer and discards unsaved user edits.
				if (!closeForm && campaignEmailEditor.CurrentMode != VirtualMailer.Controls.CampaignEmailEditor.EditorMode.Source)
				{
					// After saving, the editor is reloaded from the stored HTML so it shows synced
					// image references. This is skipped when closing, and in Source mode, where
					// pushing content would reset CodeMirror and lose edits not yet saved.
					campaignEmailEditor.HtmlContent = PrepareHtmlForEditor(editCampaign.MessageHTML);
				}

				campaignSaved = true;
				// The snapshot is retaken only after a successful commit; the early returns above
				// leave the editor dirty.
				ResetEditorDirtySnapshot();
				if (closeForm)
					this.Close();
			}
		}

		private void ResetEditorDirtySnapshot()
		{
			_cleanEditorStateSignature = GetCurrentEditorStateSignature();
		}

		/// <summary>
		/// Dirty means the current signature differs from the last snapshot by an exact ordinal
		/// comparison, so any character change, including whitespace, counts.
		/// </summary>
		private bool IsEditorDirty()
		{
			return !string.Equals(GetCurrentEditorStateSignature(), _cleanEditorStateSignature, StringComparison.Ordinal);
		}

	}
}
