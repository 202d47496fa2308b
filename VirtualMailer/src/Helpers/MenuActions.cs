using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using VirtualMailer.Classes;

namespace VirtualMailer.Helpers
{
    /// <summary>
    /// Common menu actions.
    /// </summary>
    internal static class MenuActions
    {
        #region Email Accounts

        /// <summary>
        /// Load the send account editor for the account ID provided.
        /// </summary>
        internal static void LoadMailAccountEditor(int accountID, bool displayModal = false)
        {
            // An editor already open for this account is restored and activated instead of opening
            // a second one. Exceptions are shown and logged here and are not passed to the caller.
            try
            {
                // See if the item is already open
                var existingForm = MailAccount.OpenInEditor(accountID);
                if (existingForm != null)
                {
                    // Un-Minimize the form if minimized
                    if (existingForm.WindowState == FormWindowState.Minimized)
                    {
                        existingForm.WindowState = FormWindowState.Normal;
                    }

                    // Bring it to the front
                    existingForm.Activate();

                }
                else //form isn't open - display a new one
                {
                    frmSendAccountEditor newForm = new frmSendAccountEditor();
                    newForm.MailAccountID = accountID;
                    newForm.StartPosition = FormStartPosition.CenterParent;

                    // Show the new form
                    if (!displayModal)
                    {
                        // Owned by the main form, so the editor stays above the main window and
                        // closes with it.
                        newForm.Show(Program.MainForm);
                    }
                    else
                    {
                        // Blocks the caller until the editor closes.
                        newForm.ShowDialog(Program.MainForm);
                    }
                }
            }
            catch (Exception ex)
            {
                Common.DisplayAndLogException(ex, "loading Mail Account editor for ID: " + accountID.ToString());
            }
        }
        #endregion

        #region Campaigns

        /// <summary>
        /// Load the campaign editor for the specified campaign ID.
        /// </summary>
        /// <param name="campaigID"></param>
        internal static void LoadCampaignEditor(int campaigID, string newCampaignName = "", 
            string newCampaignDescription = "", int initialTemplateID = 0)
        {
            // See if the item is already open
            var existingForm = Campaign.OpenInEditor(campaigID);
            // The OpenInEditor lookup just above sits outside the try block. An exception from it
            // reaches the caller instead of being displayed and logged.
            Logging.LogEntry("Loading Campaign Editor for ID: " + campaigID.ToString(), true);

            try
            {
                if (existingForm != null)
                {
                    // Un-Minimize the form if minimized
                    if (existingForm.WindowState == FormWindowState.Minimized)
                    {
                        existingForm.WindowState = FormWindowState.Normal;
                    }

                    // Bring it to the front
                    Logging.LogEntry("Activating Campaign Already Open for ID: " + campaigID.ToString(), true);
                    existingForm.Activate();
                }
                else //form isn't open - display a new one
                {
                    Logging.LogEntry("Opening Campaign Editor for ID: " + campaigID.ToString(), true);
                    // Name, description and template only seed a newly opened editor. An editor
                    // already open for this ID ignores them, and this editor is always modeless.
                    frmCampaignEditor newForm = new frmCampaignEditor()
                    {
                        NewCampaingName = newCampaignName,
                        NewCampaignDescription = newCampaignDescription,
                        InitialTemplateID = initialTemplateID,
                        CampaignID = campaigID
                    };
                    newForm.StartPosition = FormStartPosition.CenterParent;

                    // Show the new form
                    newForm.Show(Program.MainForm);
                }
            }
            catch (Exception ex)
            {
                Common.DisplayAndLogException(ex, "loading Campaign Editor for ID: " + campaigID.ToString());
            }
        }
        #endregion

        #region Mailing Lists

        /// <summary>
        /// Load the mail list preview/editor.
        /// </summary>
        internal static void LoadMailListEditor(int mailListID, string newMailListName = "", string newMailListDescription = "")
        {
            try
            {
                // See if the item is already open
                var existingForm = MailingList.OpenInEditor(mailListID);
                // Reuse is limited to positive IDs. An ID below 1 always builds a new list and
                // calls Update on it, so each such call makes another list.
                if (existingForm != null && mailListID > 0)
                {
                    // Un-Minimize the form if minimized
                    if (existingForm.WindowState == FormWindowState.Minimized)
                    {
                        existingForm.WindowState = FormWindowState.Normal;
                    }

                    // Bring it to the front
                    existingForm.Activate();
                }
                else //form isn't open - display a new one
                {
                    MailingList mailingList;
                    if (mailListID < 1)
                    {
                        mailingList = new MailingList(newMailListName, newMailListDescription);
                        // Update is called before the editor opens, so the close handler reads
                        // mailingList.ID as it stands after this call.
                        mailingList.Update();
                    }
                    else
                    {
                        mailingList = MailingList.GetMailingList(mailListID);
                    }
                    // A null result opens nothing and shows no message.
                    if (mailingList != null)
                    {
                        frmMailListEditor newForm = new frmMailListEditor();
                        newForm.EditList = mailingList;
                        newForm.StartPosition = FormStartPosition.CenterParent;
                        // On close, only the first open main mailing-list form is refreshed, from
                        // the list reloaded by ID. If the reload returns null, that form's grid
                        // row is left unchanged.
                        newForm.FormClosed += (s, e) =>
                        {
                            // Loop through the open forms
                            foreach (var openForm in Application.OpenForms)
                            {
                                // See if the form is the main mailing list form
                                var mainMailingForm = openForm as frmMainMailingLists;
                                if (mainMailingForm != null)
                                {
                                    // Refresh the record for the displayed Mailing List
                                    var refreshedList = MailingList.GetMailingList(mailingList.ID);
                                    if (refreshedList == null)
                                    {
                                        break;
                                    }

                                    // Repopulate the grid item
                                    mainMailingForm.PopulateMailListGridItem(refreshedList, true, true, null);

                                    // Get out of the loop
                                    return;
                                }
                            }
                        };

                        // Show the new form
                        newForm.Show(Program.MainForm);
                    }
                }
            }
            catch (Exception ex)
            {
                Common.DisplayAndLogException(ex, "loading Mail Account editor for ID: " + mailListID.ToString());
            }
        }
        #endregion

        #region Contacts

        /// <summary>
        /// Load the contact editor.  Either for adding/updating a new or existing contact.
        /// </summary>
        internal static void LoadContactEditor(int contactID, System.Action onClosed = null)
        {
            // The parameterless callback is wrapped so it runs on close without needing the editor
            // instance.
            LoadContactEditor(new frmContactEditor.ContactEditorLaunchOptions { ContactID = contactID }, editor => onClosed?.Invoke());
        }

        /// <summary>
        /// Load the contact editor with explicit launch options.
        /// </summary>
        internal static void LoadContactEditor(frmContactEditor.ContactEditorLaunchOptions launchOptions, System.Action<frmContactEditor> onClosed = null)
        {
            // Read before the try so the error message can still report an ID. It stays -1 when no
            // options are given.
            int contactID = launchOptions?.ContactID ?? -1;

            try
            {
                if (launchOptions == null)
                {
                    launchOptions = new frmContactEditor.ContactEditorLaunchOptions();
                }

                // IDs of 0 or below skip the lookup, so each such call opens a new editor.
                contactID = launchOptions.ContactID;

                // See if the item is already open
                var existingForm = contactID > 0 ? MailingListAddress.OpenInEditor(contactID) : null;

                // Handler that runs the close callback once, then detaches itself
                FormClosedEventHandler refreshHandler = null;
                if (onClosed != null)
                {
                    // Each call subscribes its own handler. The handler detaches itself before
                    // invoking the callback, so it runs at most once and no longer holds the
                    // callback afterwards.
                    refreshHandler = (s, e) =>
                    {
                        ((Form)s).FormClosed -= refreshHandler;
                        onClosed((frmContactEditor)s);
                    };
                }

                if (existingForm != null)
                {
                    // An editor already open for this contact takes the new options instead of
                    // being replaced.
                    existingForm.ApplyLaunchOptions(launchOptions);

                    // Un-Minimize the form if minimized
                    if (existingForm.WindowState == FormWindowState.Minimized)
                    {
                        existingForm.WindowState = FormWindowState.Normal;
                    }

                    if (refreshHandler != null)
                    {
                        // Each activation adds another handler, so every caller's callback runs
                        // once when the shared editor closes.
                        existingForm.FormClosed += refreshHandler;
                    }

                    // Bring it to the front
                    existingForm.Activate();
                }
                else //form isn't open - display a new one
                {
                    frmContactEditor newForm = new frmContactEditor(launchOptions);

                    newForm.StartPosition = FormStartPosition.CenterParent;
                    // Only the first open main contact form found is invalidated.
                    newForm.FormClosed += (s, e) =>
                    {
                        // Loop through the open forms
                        foreach (var openForm in Application.OpenForms)
                        {
                            // See if the form is the main contact form
                            var mainContactForm = openForm as frmMainContact;
                            if (mainContactForm != null)
                            {
                                mainContactForm.InvalidateContactGrid();
                                return;
                            }
                        }
                    };
                    // Attached after the grid handler, so the main contact grid is invalidated
                    // before the caller's callback runs.
                    if (refreshHandler != null)
                    {
                        newForm.FormClosed += refreshHandler;
                    }

                    // Show the new form
                    newForm.Show(Program.MainForm);
                }
            }
            catch (Exception ex)
            {
                Common.DisplayAndLogException(ex, "loading Contact Editor for ID: " + contactID.ToString());
            }
        }

        #endregion

        /// <summary>
        /// Brings up the Email Properties Editor.
        /// </summary>
        /// <param name="emailProperties"></param>
        /// <param name="owner"></param>
        /// <param name="title"></param>
        /// <param name="showTestMessage"></param>
        internal static EmailProperties LoadEmailPropertiesEditor(EmailProperties emailProperties, Form owner, string title = "", bool showTestMessage = false)
        {
            frmEmailProperties propertiesEditor = new frmEmailProperties
            {
                EmailAccount = emailProperties,
                FormTitle = title,
                ShowTestMessage = showTestMessage
            };
            propertiesEditor.ShowDialog(owner);
            // A form shown with ShowDialog is not disposed on close, so it is disposed here. The
            // same emailProperties object that was passed in is returned, whichever button closed
            // the dialog.
            propertiesEditor.Dispose();
            return emailProperties;
        }

        /// <summary>
        /// Brings up the Campaign Advanced Settings Editor.
        /// </summary>
        /// <param name="campaign"></param>
        /// <param name="owner"></param>
        internal static DialogResult LoadCampaignAdvancedSettings(Campaign campaign, Form owner)
        {
            using (frmCampaignAdvancedSettings campaignAdvancedSettings = new frmCampaignAdvancedSettings(campaign))
            {
                return campaignAdvancedSettings.ShowDialog(owner);
            }
        }

        /// <summary>
        /// Brings up file explorer and returns a list of file information for all selected items.
        /// </summary>
        /// <param name="filter"></param>
        /// <param name="multiSelect"></param>
        /// <param name="owner"></param>
        /// <returns></returns>
        internal static List<FileInfo> GetFileList(string filter, bool multiSelect, Form owner)
        {
            // Stays empty when the dialog is cancelled. Paths that no longer exist when checked
            // are dropped without notice.
            List<FileInfo> fileList = new List<FileInfo>();
            try
            {
                // Get a file list
                System.Windows.Forms.OpenFileDialog openFile = new System.Windows.Forms.OpenFileDialog();

                // Setup defaults
                openFile.CheckFileExists = true;
                openFile.Filter = filter;
                openFile.Multiselect = multiSelect;
                openFile.InitialDirectory = Application.StartupPath;

                // Process the results
                if (openFile.ShowDialog(owner) == DialogResult.OK)
                {
                    // Create the file list
                    foreach (string file in openFile.FileNames.ToList())
                    {
                        // Get the file info
                        FileInfo newImportFile = new FileInfo(file);

                        // Add if the file exists
                        if (newImportFile.Exists)
                            fileList.Add(newImportFile);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are shown and logged with no context text. The caller still gets the
                // files collected before the failure.
                Common.DisplayAndLogException(ex, "");
            }
            return fileList;
        }
    }
}
