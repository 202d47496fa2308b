/*
 * Handles parts of the campaign editor: hover styling for tiles, the file attachment dropdown, the
 * mail account combo and the controls that depend on it, and loading the campaign's values into
 * the form. PopulateMailAccounts rebuilds the account combo, picks which account to select, then
 * sets the tracking controls; changing the selection also re-applies the SendGrid sender lock.
 * Mail account lookups each open their own short-lived context with no change tracking, while
 * attachment removal goes through the form's dataLayer context and is saved at once.
 * AttachMailAccountRefreshOnClose adds a one-shot handler to an account editor window that, when
 * the window closes, reloads the accounts and chooses what to select.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Core.Objects;
using System.Linq;
using System.Windows.Forms;
using VirtualMailer.Helpers;
using MailBee.Mime;
using Telerik.WinControls.UI;
using System.IO;
using Telerik.WinControls;
using Newtonsoft.Json;
using VirtualMailer.Services;
using VirtualMailer.Classes;
using Telerik.WinControls.Enumerations;
using VirtualMailer.Models;
using System.Web;
using System.Data.Entity.Infrastructure;
using VirtualMailer.Licensing;


namespace VirtualMailer
{
  public partial class frmCampaignEditor : RadForm
  {
    /// <summary>
    /// Hover highlight: a tile whose Tag is a boxed true is treated as a checked toggle and keeps
    /// its own styling; any other tile gets the darker background and a 1px border.
    /// </summary>
    private void EditModeTileMouseEnter(object sender, EventArgs e)
    {
      RadTileElement tile = (RadTileElement)sender;

      // Skip highlight for toggle buttons that are checked (IsChecked == true)
      if (tile.Tag is bool isChecked && isChecked)
        return;

      tile.BackColor = AppTheme.BaseDarker;
      tile.BorderBoxStyle = BorderBoxStyle.SingleBorder;
      tile.BorderWidth = 1;
      tile.BorderColor = AppTheme.TileBorderColor;
      tile.DrawBorder = true;
    }

    /// <summary>
    /// Undoes the hover styling with the same Tag check, so leaving a checked toggle does not reset
    /// its checked look.
    /// </summary>
    private void EditModeTileMouseLeave(object sender, EventArgs e)
    {
      RadTileElement tile = (RadTileElement)sender;

      // Skip un-highlight for toggle buttons that are checked (IsChecked == true)
      if (tile.Tag is bool isChecked && isChecked)
        return;

      tile.BackColor = AppTheme.BaseLighter;
      tile.BorderWidth = 0;
      tile.DrawBorder = false;
    }

    private void SetupDataBindings()
    {
      // Clear all existing binds
      txtSubject.DataBindings.Clear();
      cboMailAccount.DataBindings.Clear();
      cmdCarbonCopy.DataBindings.Clear();
      cmdBlindCopy.DataBindings.Clear();
      cmdReplyTo.DataBindings.Clear();
    }

    /// <summary>
    /// Rebuilds the attachment dropdown grid from editCampaign.FileAttachments; each row holds the
    /// tooltip text, the attachment ID, a label with the file size or "(Missing)", and an empty
    /// command column.
    /// </summary>
    private void PopulateFileAttachments()
    {
      comboFileAttachments.EditorControl.Rows.Clear();
      comboFileAttachments.Text = "";

      // Collects "name; " for every attachment, whether or not its file exists; e.g. a.pdf and
      // b.txt give "a.pdf; b.txt; ", which becomes the combo text and every row's tooltip.
      string strTooltip = "";

      foreach (FileAttachment item in editCampaign.FileAttachments)
      {
        FileInfo fi = new FileInfo(item.Path);

        if (fi.Exists)
        {
          strTooltip += fi.Name + "; ";
          comboFileAttachments.EditorControl.Rows.Add("", item.ID, fi.Name + " " + Common.BytesToString(fi.Length), "");
        }
        else
        {
          strTooltip += fi.Name + "; ";
          comboFileAttachments.EditorControl.Rows.Add("", item.ID, fi.Name + " (Missing)", "");
        }
      }

      comboFileAttachments.Text = strTooltip;

      // Set each Row's Tooltip
      foreach (GridViewRowInfo row in comboFileAttachments.EditorControl.Rows)
      {
        // Every row gets the full joined list, so hovering any row shows all attachment names.
        row.Cells[0].Value = strTooltip;
      }

      // Missing files still add their names, so this is empty only when the campaign has no
      // attachments at all.
      if (strTooltip == "")
      {
        comboFileAttachments.Enabled = false;
        comboFileAttachments.Text = "No Files Attached";
      }
      else
      {
        comboFileAttachments.Visible = true;
        comboFileAttachments.Enabled = true;
      }
    }

    /// <summary>
    /// The command cell removes the attachment on the current row: its ID is read from the "ID"
    /// cell, and the entity is removed from the dataLayer context and saved at once, without
    /// waiting for the campaign itself to be saved.
    /// </summary>
    private void comboFileAttachments_EditorControl_CommandCellClick(object sender, EventArgs e)
    {
      try
      {
        int attachmentID = Convert.ToInt32(comboFileAttachments.EditorControl.CurrentRow.Cells["ID"].Value);

        // If no row matches, nothing changes; if more than one matches, SingleOrDefault throws and
        // the catch below logs it.
        FileAttachment fa = dataLayer.FileAttachments.Where(x => x.ID == attachmentID).SingleOrDefault();

        if (fa != null)
        {
          dataLayer.FileAttachments.Remove(fa);
          dataLayer.SaveChanges();
          // The removal is already saved, so the dirty snapshot is reset before the list is
          // rebuilt and CheckDirtyState runs again.
          this.ResetEditorDirtySnapshot();

          PopulateFileAttachments();
          CheckDirtyState();
        }
      }
      catch (Exception ex)
      {
        // Any failure, including a missing current row or an ID cell that cannot be converted, is
        // only logged, and the list is left as it was.
        Logging.ErrLogger(ex);
      }
    }

    private void comboFileAttachments_DropDownOpened(object sender, EventArgs e)
    {
      // BeginInvoke posts the scroll so it runs after this open event has returned rather than
      // inside it.
      this.BeginInvoke(new MethodInvoker(() =>
      {
        // Scroll to the top of the list
        if (comboFileAttachments.EditorControl.Rows.Count > 0)
        {
          comboFileAttachments.EditorControl.TableElement.ScrollToRow(0);
          comboFileAttachments.EditorControl.TableElement.VScrollBar.Value = 0;
        }
      }));
    }

    private void comboFileAttachments_EditorControl_CellFormatting(object sender, CellFormattingEventArgs e)
    {
      // Adds 5px left and right padding to the button in command cells; the cast expects the
      // cell's first child to be a RadButtonElement.
      if (e.CellElement is GridCommandCellElement)
        ((RadButtonElement)((GridCommandCellElement)e.CellElement).Children[0]).Padding = new System.Windows.Forms.Padding(5, 0, 5, 0);
    }

    private int? GetSelectedMailAccountId()
    {
      // Gives null when nothing is selected or when the selected value is not a boxed int.
      return cboMailAccount.SelectedValue is int accountId ? accountId : (int?)null;
    }

    private List<MailAccountListItem> GetMailAccountListItems()
    {
      // Uses a fresh context and copies only ID, name and created date into list items; ToList
      // runs the query before the context is disposed.
      using (ZenvaNoMailerEntities context = new ZenvaNoMailerEntities())
      {
        return context.MailAccounts
          .AsNoTracking()
          .Select(x => new MailAccountListItem
          {
            ID = x.ID,
            AccountName = x.AccountName,
            Created = x.Created
          })
          .ToList();
      }
    }

    private MailAccount GetMailAccountById(int? accountId)
    {
      // Null, zero or negative IDs return null without querying the database.
      if (!accountId.HasValue || accountId.Value < 1)
        return null;

      using (ZenvaNoMailerEntities context = new ZenvaNoMailerEntities())
      {
        return context.MailAccounts
          .AsNoTracking()
          .SingleOrDefault(x => x.ID == accountId.Value);
      }
    }

    /// <summary>
    /// Chooses what to select after an account editor closes: if the edited account still exists it
    /// is selected; if it was deleted, the earlier selection is kept. With no edited account ID and
    /// more accounts than before, the newest one is chosen by Created (a null date counts as
    /// DateTime.MinValue), with the highest ID breaking ties.
    /// </summary>
    private void RefreshMailAccountsAfterEditorClose(int openedAccountId, int? previousSelectedMailAccountId, int preOpenMailAccountCount)
    {
      List<MailAccountListItem> accounts = GetMailAccountListItems();
      int? selectedMailAccountId = previousSelectedMailAccountId;

      if (openedAccountId > 0)
      {
        bool stillExists = accounts.Any(x => x.ID == openedAccountId);
        if (stillExists)
          selectedMailAccountId = openedAccountId;
      }
      else if (accounts.Count > preOpenMailAccountCount)
      {
        selectedMailAccountId = accounts
          .OrderByDescending(x => x.Created ?? DateTime.MinValue)
          .ThenByDescending(x => x.ID)
          .Select(x => (int?)x.ID)
          .FirstOrDefault();
      }

      PopulateMailAccounts(selectedMailAccountId);
    }

    private void AttachMailAccountRefreshOnClose(frmSendAccountEditor openEditor, int openedAccountId, int? previousSelectedMailAccountId, int preOpenMailAccountCount)
    {
      // At most one refresh handler is kept per account ID, and IDs below 1 are ignored.
      if (openEditor == null || openedAccountId < 1 || _mailAccountEditorRefreshSubscriptions.Contains(openedAccountId))
        return;

      // Declared as null first so the lambda can refer to itself and unsubscribe.
      FormClosedEventHandler refreshHandler = null;
      refreshHandler = (s, e) =>
      {
        // The handler removes itself and its ID before refreshing, so reopening the editor for
        // that account can subscribe again.
        openEditor.FormClosed -= refreshHandler;
        _mailAccountEditorRefreshSubscriptions.Remove(openedAccountId);
        RefreshMailAccountsAfterEditorClose(openedAccountId, previousSelectedMailAccountId, preOpenMailAccountCount);
      };

      _mailAccountEditorRefreshSubscriptions.Add(openedAccountId);
      openEditor.FormClosed += refreshHandler;
    }

    /// <summary>
    /// Rebuilds the combo sorted by account name. The account to select is chosen in this order:
    /// the preferred ID, then the selection held before the rebuild, then the campaign's
    /// MailAccountID if it is above 0. If none of these matches an item, the first item is
    /// selected.
    /// </summary>
    internal void PopulateMailAccounts(int? preferredSelectedMailAccountId = null)
    {
      // Read before Items.Clear, which drops the current selection.
      int? currentSelectedMailAccountId = GetSelectedMailAccountId();
      cboMailAccount.Items.Clear();

      List<MailAccountListItem> accountList = GetMailAccountListItems()
        .OrderBy(x => x.AccountName)
        .ToList();

      int? selectedMailAccountId = preferredSelectedMailAccountId ?? currentSelectedMailAccountId;
      if (!selectedMailAccountId.HasValue && editCampaign != null && editCampaign.MailAccountID > 0)
      {
        selectedMailAccountId = editCampaign.MailAccountID;
      }

      foreach (MailAccountListItem account in accountList)
      {
        cboMailAccount.Items.Add(new RadListDataItem(account.AccountName, account.ID));
      }

      if (cboMailAccount.Items.Count > 0)
      {
        cboMailAccount.Enabled = true;

        bool selected = false;
        if (selectedMailAccountId.HasValue)
        {
          foreach (RadListDataItem item in cboMailAccount.Items)
          {
            // The cast relies on every item value being the int ID added above.
            if ((int)item.Value == selectedMailAccountId.Value)
            {
              cboMailAccount.SelectedItem = item;
              selected = true;
              break;
            }
          }
        }

        if (!selected)
        {
          // First account is default
          cboMailAccount.SelectedIndex = 0;
        }
      }
      else
      {
        cboMailAccount.Enabled = false;
      }

      // Runs even when the list is empty; with no selection it disables and unchecks the tracking
      // and sync controls.
      ValidateTrackingAvailability();
    }

    /// <summary>
    /// Each handler loads the selected account again from the database on every selection change.
    /// </summary>
    private void CboMailAccount_SelectedIndexChanged(object sender, Telerik.WinControls.UI.Data.PositionChangedEventArgs e)
    {
      this.ValidateTrackingAvailability();
      this.EnforceSendGridSenderIdentity();
    }

    /// <summary>
    /// For a SendGrid account, the From button is locked and the campaign's from address and name
    /// are copied from the account's SMTP user and display name when these are not blank. Any other
    /// account, or an ID that no longer exists, unlocks the button and removes the screen tip.
    /// </summary>
    private void EnforceSendGridSenderIdentity()
    {
      if (cboMailAccount.SelectedValue == null)
      {
        btnEmailFrom.Enabled = true;
        return;
      }

      int accountId = (int)cboMailAccount.SelectedValue;
      MailAccount account = GetMailAccountById(accountId);

      // If SendGrid, lock "From Address"
      if (account != null && account.SendMethod == (int)SMTPType.SendGrid_SMTP)
      {
        btnEmailFrom.Enabled = false;

        // Set the campaign details to match
        bool changed = false;

        // A blank SMTP user leaves the campaign's existing from address in place.
        if (!string.IsNullOrWhiteSpace(account.SMTPAuthUser) && editCampaign.MessageFromAddress != account.SMTPAuthUser)
        {
          editCampaign.MessageFromAddress = account.SMTPAuthUser;
          changed = true;
        }

        if (!string.IsNullOrWhiteSpace(account.SMTPAuthDisplayName))
        {
          if (editCampaign.MessageFromName != account.SMTPAuthDisplayName)
          {
            editCampaign.MessageFromName = account.SMTPAuthDisplayName;
            changed = true;
          }
        }

        // Add informative greyed out note
        RadOffice2007ScreenTipElement screenTip = TelerikWinHelper.GetGenericScreenTip();

        // Set Content
        screenTip.CaptionLabel.Text = "Verified Sender Enforced";
        screenTip.MainTextLabel.Text = "SendGrid requires using the Verified Sender Identity configured in the Mail Account.";

        // Associate With The Button
        btnEmailFrom.ButtonElement.ScreenTip = screenTip;

        // The From text box is rewritten only if a value actually changed.
        if (changed)
        {
          txtMessageFrom.Text = new EmailProperties(editCampaign.MessageFromAddress, editCampaign.MessageFromName).FormatForDisplay();
        }
      }
      else
      {
        btnEmailFrom.Enabled = true;
        btnEmailFrom.ButtonElement.ScreenTip = null;
      }
    }

    private void ValidateTrackingAvailability()
    {
      if (cboMailAccount.SelectedValue == null)
      {
        cmdTrackingEnabled.Enabled = false;
        cmdTrackingEnabled.IsChecked = false;
        cmdUnsubscribeEnabled.Enabled = false;
        cmdUnsubscribeEnabled.IsChecked = false;
        cmdSyncTracking.Enabled = false;
        cmdSyncBounces.Enabled = false;
        return;
      }

      // The cast assumes the selected value is an int ID, as PopulateMailAccounts adds.
      int accountId = (int)cboMailAccount.SelectedValue;
      MailAccount account = GetMailAccountById(accountId);

      bool hasBaseUrl = account != null && account.HasTrackingBaseUrl;
      bool canSync = account != null && account.CanSyncUnsubscribes;

      // Tracking and unsubscribe both need a tracking base URL; without one they are also
      // unchecked, so an earlier checked state is not kept.
      cmdTrackingEnabled.Enabled = hasBaseUrl;
      cmdUnsubscribeEnabled.Enabled = hasBaseUrl;

      if (!hasBaseUrl)
      {
        cmdTrackingEnabled.IsChecked = false;
        cmdUnsubscribeEnabled.IsChecked = false;
      }

      // Applied after the base URL check, so the license policy turns tracking off even when a
      // base URL exists.
      if (!LicenseManager.CurrentPolicy.AllowTrackOpenRates)
      {
        cmdTrackingEnabled.Enabled = false;
        cmdTrackingEnabled.IsChecked = false;
      }

      // Only enable sync if API is configured
      cmdSyncTracking.Enabled = canSync;
      // Bounce sync is enabled only when the account's validation message is blank; a missing
      // account disables it.
      cmdSyncBounces.Enabled = account != null && string.IsNullOrWhiteSpace(account.GetBounceSyncValidationMessage());
    }

    private void PopulateForm()
    {
      // Set form title
      this.Text = "Campaign Editor - " + editCampaign.Name;

      // Set Message Priority Button
      if (editCampaign.MessagePriority == (int)(MessagePriorityEnum)Enum.Parse(typeof(MessagePriorityEnum), "Low"))
      {
        cmdLowPriority.ToggleState = ToggleState.On;
      }
      else if (editCampaign.MessagePriority == (int)(MessagePriorityEnum)Enum.Parse(typeof(MessagePriorityEnum), "Normal"))
      {
        cmdNormalPriority.ToggleState = ToggleState.On;
      }
      else if (editCampaign.MessagePriority == (int)(MessagePriorityEnum)Enum.Parse(typeof(MessagePriorityEnum), "High"))
      {
        cmdHighPriority.ToggleState = ToggleState.On;
      }

      // Set Message Format Button
      if (editCampaign.MessageFormat == (int)(MessageFormatEnum)Enum.Parse(typeof(MessageFormatEnum), "HTML"))
      {
        cmdHTMLFormat.ToggleState = ToggleState.On;
      }
      else
      {
        cmdPlainTextFormat.ToggleState = ToggleState.On;
      }

      // Set Recurring Button (-1 = No Recurrence configured)
      if (editCampaign.RecurValue > -1)
        cmdRecurrence.ToggleState = ToggleState.On;

      // Sets the toggle again in both directions, so a RecurValue of -1 or below also turns it
      // Off.
      cmdRecurrence.ToggleState = editCampaign.RecurValue > -1 ? ToggleState.On : ToggleState.Off;

      // Set TxtMessageFrom to MessageFromDisplay
      // campaign - apply database values
      txtMessageFrom.Text = new EmailProperties(editCampaign.MessageFromAddress, editCampaign.MessageFromName).FormatForDisplay();
      txtMailingLists.Text = editCampaign.SelectedMailingLists();
      txtSubject.Text = editCampaign.MessageSubject;
      cmdTrackingEnabled.IsChecked = editCampaign.TrackingEnabled;
      cmdUnsubscribeEnabled.IsChecked = editCampaign.UnsubscribeEnabled;
      chkAutoGenAltText.IsChecked = editCampaign.AutoGenHTMLAltText;
      // Null CC, BCC and Reply-To flags are shown as Off.
      cmdCarbonCopy.ToggleState = editCampaign.MessageCCEnabled.GetValueOrDefault() ? ToggleState.On : ToggleState.Off;
      cmdBlindCopy.ToggleState = editCampaign.MessageBCCEnabled.GetValueOrDefault() ? ToggleState.On : ToggleState.Off;
      cmdReplyTo.ToggleState = editCampaign.MessageReplyToEnabled.GetValueOrDefault() ? ToggleState.On : ToggleState.Off;
      // HTML goes through PrepareHtmlForEditor before it is loaded into the editor.
      string htmlContent = PrepareHtmlForEditor(editCampaign.MessageHTML);
      campaignEmailEditor.HtmlContent = htmlContent;
      campaignEmailEditor.AltText = editCampaign.MessageHTMLAltText;

      txtMessagePlain.Text = editCampaign.MessageText;

      // Show text or html version of message based on format selected
      if (editCampaign.MessageFormat == (int)MessageFormatEnum.HTML)
      {
        campaignEmailEditor.Visible = true;
        txtMessagePlain.Visible = false;

        chkAutoGenAltText.Visible = true;
      }
      else
      {
        campaignEmailEditor.Visible = false;
        txtMessagePlain.Visible = true;

        chkAutoGenAltText.Visible = false;
      }

      // Update the recipient summary
      this.UpdateSummaryLabel();
    }

    /// <summary>
    /// Uses its own short-lived context. If the campaign has no distinct addresses, the label is
    /// cleared; otherwise it shows the sendable count with thousands separators, e.g. 12,345.
    /// </summary>
    private void UpdateSummaryLabel()
    {
      try
      {
        using (var dataLayer = new ZenvaNoMailerEntities())
        {
          var sel = CampaignRecipientSelectionService.GetSelection(dataLayer, this.editCampaign.ID);
          if (sel.TotalDistinctAddresses == 0)
          {
            this.summaryLabel.Text = "";
            return;
          }

          this.summaryLabel.Text = $"Sending to {sel.TotalSendableAddresses:N0} contacts, after removing duplicates, disabled, unsubscribed,and suppressed addresses";
        }
      }
      catch (Exception ex)
      {
        // On any error the label is cleared, so it never shows a stale count.
        Logging.ErrLogger(ex);
        this.summaryLabel.Text = "";
      }
    }
  }
}
