/*
 * Each RadMessageBox.Show overload is wrapped so that the shared RadMessageBox.Instance form is
 * first passed to TelerikThemeHelper.ApplyStandardFontRecursive. The call and its DialogResult are
 * then forwarded unchanged.
 */
using System.Windows.Forms;
using Telerik.WinControls;

namespace VirtualMailer.Helpers
{
    /// <summary>
    /// Routes Telerik message box instances through the shared font preparation helper.
    /// </summary>
    internal static class MessageBoxHelper
    {
        internal static DialogResult Show(string message)
        {
            // Preparation runs before Show, so the instance has been processed before it is
            // displayed.
            PrepareMessageBox();
            return RadMessageBox.Show(message);
        }

        internal static DialogResult Show(string message, string caption, MessageBoxButtons buttons, RadMessageIcon icon)
        {
            PrepareMessageBox();
            return RadMessageBox.Show(message, caption, buttons, icon);
        }

        internal static DialogResult Show(IWin32Window owner, string message, string caption, MessageBoxButtons buttons, RadMessageIcon icon)
        {
            PrepareMessageBox();
            return RadMessageBox.Show(owner, message, caption, buttons, icon);
        }

        private static void PrepareMessageBox()
        {
            Form messageBox = RadMessageBox.Instance;
            // When Instance is null, preparation is skipped and Show is still called.
            if (messageBox != null)
            {
                TelerikThemeHelper.ApplyStandardFontRecursive(messageBox, false);
            }
        }
    }
}
