using Microsoft.Office.Interop.Outlook;

using System;
using System.Windows.Forms;

   


    // Wraps Outlook functions
    public class clsOutlook
    {
        Microsoft.Office.Interop.Outlook.Application OutlookApp;
        Microsoft.Office.Interop.Outlook.MAPIFolder OutlookContactFolder;
        ContactItem OutlookContactItem;
        NameSpace OutlookNamespace;
        
        public System.Windows.Forms.Form FormOwner;
        public int MailListID;
        public string MailListName;
        public string OutlookFolderID;


        // Starts new instance of Outlook
        public bool InitOutlook()
        {
        bool returnValue = false;
            try
            {
                // Any COM failure while starting Outlook or getting the MAPI namespace returns
                // false rather than throwing.
                OutlookApp = new Microsoft.Office.Interop.Outlook.Application();
           
                if (!(OutlookApp == null))
                {
                    OutlookNamespace = OutlookApp.GetNamespace("MAPI");
                    returnValue = true;
                }
            }
            catch (System.Exception)
            {
                returnValue = false;
                return returnValue;
            }
           
            return returnValue;
        }


        // Pick contact folder
        public bool SelectContactFolder()
        {
            // Loops until the user cancels the picker or picks a folder whose default item type is
            // contacts; any other folder shows the alert and reopens the picker.
            while (true)
            {
                // OutlookNamespace is only set by a successful InitOutlook, so that must run
                // first.
                OutlookContactFolder = OutlookNamespace.PickFolder();

                // PickFolder returns null when the dialog is cancelled, so cancelling ends the
                // selection with false.
                if (OutlookContactFolder == null)
                {
                    return false;
                }

                if (OutlookContactFolder.DefaultItemType == OlItemType.olContactItem)
                {
                    break;
                }
                else
                {
                    // Allert -- bad folder.
                    Microsoft.VisualBasic.Interaction.MsgBox("You must select an Microsoft Outlook® Contacts Folder.", Microsoft.VisualBasic.MsgBoxStyle.Information, "Wrong Folder Type Selected");
                }
            }



            // Release 5.9 fix
            // We need to store all our folderIDs in case user has multiple stores with the same names (ex: shared conacts)
            bool returnValue = true;
            // StoreID identifies the message store holding the folder, so folders with the same
            // name in different stores give different values.
            OutlookFolderID = OutlookContactFolder.StoreID;

            return returnValue;
        }


        // Release Outlook objects from memory
        public void ShutDownOutlook()
        {
            OutlookApp = null;
            OutlookNamespace = null;
            OutlookContactFolder = null;
        }


      
        // Log the Outlook version and iterate through the items of the selected folder
        public void DisplayImportSelect()
        {
            // Needs both InitOutlook and SelectContactFolder to have succeeded, since OutlookApp
            // and OutlookContactFolder are used unchecked.
            VirtualMailer.Helpers.Logging.LogEntry("Machine is running Outlook version: " + OutlookApp.Version, true);
       



            // Release 5.9
            if ( OutlookContactFolder.Items.Count > 0) {
                foreach(object aContact in OutlookContactFolder.Items)
                {
               }
            }
        }

    }
