using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.VisualBasic.Devices;
using Telerik.WinControls;
using VirtualMailer.Helpers;

namespace VirtualMailer
{
    /// <summary>
    /// Application-wide state and the shared helpers for machine facts, messages that are shown and
    /// logged, and links opened in the browser.
    /// </summary>
    internal static class Common
    {
        /// <summary>
        /// Set once at startup, before any form reads it.
        /// </summary>
        internal static clsPreferences cPref { get; set; }

        internal static Version AppVersion => Assembly.GetExecutingAssembly().GetName().Version;

        internal static string VersionInfo => "Version " + AppVersion;

        internal static string HostName => Dns.GetHostName();

        /// <summary>
        /// The addresses of this machine's own network interfaces; no name lookup is made.
        /// </summary>
        internal static IEnumerable<string> MachineIPs => NetworkInterface.GetAllNetworkInterfaces()
            .SelectMany(n => n.GetIPProperties().UnicastAddresses)
            .Select(a => a.Address.ToString());

        internal static string OSVersion() => Environment.OSVersion.VersionString;

        /// <summary>
        /// A log line such as "Machine has 16 GB of RAM".
        /// </summary>
        internal static string AmountOfRam() =>
            "Machine has " + BytesToString((long)new ComputerInfo().TotalPhysicalMemory).Trim('(', ')') + " of RAM";

        /// <summary>
        /// True while a debugger is attached, as when the program runs from the IDE.
        /// </summary>
        internal static bool IsDevelopmentEnvironment => Debugger.IsAttached;

        /// <summary>
        /// A size in the largest unit that keeps it below 1024, in parentheses with at most
        /// one decimal: 1536 gives "(1.5 KB)", 0 gives "(0 B)".
        /// </summary>
        internal static string BytesToString(long byteCount)
        {
            string[] units = { "B", "KB", "MB", "GB", "TB" };
            double size = byteCount;
            int unit = 0;
            while (Math.Abs(size) >= 1024 && unit < units.Length - 1)
            {
                size /= 1024;
                unit++;
            }
            return "(" + size.ToString("0.#") + " " + units[unit] + ")";
        }

        /// <summary>
        /// Waits without blocking the UI thread.
        /// </summary>
        internal static Task ApplicationWaitAsync(int milliseconds) => Task.Delay(milliseconds);

        /// <summary>
        /// Logs the exception with its context and shows the context and message to the user.
        /// </summary>
        internal static void DisplayAndLogException(Exception ex, string context)
        {
            Logging.ErrLogger(ex, context);
            string message = string.IsNullOrWhiteSpace(context) ? ex.Message : "Error " + context + ":" + Environment.NewLine + Environment.NewLine + ex.Message;
            MessageBoxHelper.Show(message, "Error", MessageBoxButtons.OK, RadMessageIcon.Error);
        }

        internal static void DisplayAndLogErrorMessage(string message)
        {
            Logging.LogEntry(message, true);
            MessageBoxHelper.Show(message, "Error", MessageBoxButtons.OK, RadMessageIcon.Error);
        }

        internal static void DisplayAndLogMessage(string message, string caption)
        {
            Logging.LogEntry(message, true);
            MessageBoxHelper.Show(message, caption, MessageBoxButtons.OK, RadMessageIcon.Info);
        }

        /// <summary>
        /// Lists the log folder's files in frmViewLogFiles, modal to the owner.
        /// </summary>
        internal static void DisplayLogFiles(IWin32Window owner)
        {
            using (var logFiles = new frmViewLogFiles { logFileDirectory = Logging.LogFilePath })
            {
                logFiles.StartPosition = FormStartPosition.CenterParent;
                logFiles.ShowDialog(owner);
            }
        }

        /// <summary>
        /// Opens the address in the default browser.
        /// </summary>
        internal static void OpenWebLink(string url)
        {
            try
            {
                Process.Start(url);
            }
            catch (Exception ex)
            {
                DisplayAndLogException(ex, "opening " + url);
            }
        }
    }
}
