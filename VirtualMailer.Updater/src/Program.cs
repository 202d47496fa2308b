/*
 * Finishes an update from a separate process by reading the installer path, installed executable
 * path and an optional parent process id from the command line. It then waits for that parent to
 * exit, runs msiexec elevated on the package, and on success starts the executable again. Main
 * runs each step in order and turns any thrown exception into an error dialog and exit code 1.
 * Progress goes to a per-day log file under local application data, beside msiexec's own log.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace VirtualMailer.Updater
{
    internal static class Program
    {
        [STAThread]
        private static int Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // Required arguments are checked before any logging or waiting, so a bad call fails at
            // once and the only log line it leaves is the one from the catch block.
            try
            {
                var options = ParseArguments(args);

                if (string.IsNullOrWhiteSpace(options.InstallerPath) || 
                    !File.Exists(options.InstallerPath))
                {
                    throw new FileNotFoundException(
                        "The downloaded update package could not be found.",
                        options.InstallerPath);
                }

                if (string.IsNullOrWhiteSpace(options.TargetExecutablePath))
                {
                    throw new InvalidOperationException(
                        "The installed application path was not provided to the updater.");
                }

                Log("Updater started.");
                Log($"Installer path: {options.InstallerPath}");
                Log($"Target executable path: {options.TargetExecutablePath}");

                // Waiting first makes it less likely that the installer finds the application's
                // files still in use.
                WaitForParentProcessExit(options.ParentProcessId);

                int exitCode = InstallMsiPackage(options.InstallerPath);

                Log($"msiexec exit code: {exitCode}");

                // 0 is plain success and 3010 is the Windows Installer code for success that needs
                // a reboot, so in that case the app is not restarted. Any other code becomes an
                // exception.
                if (exitCode == 0)
                {
                    RestartApplication(options.TargetExecutablePath);
                    return 0;
                }

                if (exitCode == 3010)
                {
                    MessageBox.Show(
                        "Virtual Mailer was updated successfully, but Windows reported that a restart is required before the update can be used.",
                        "Restart Required",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Information);

                    return 0;
                }

                throw new InvalidOperationException(
                    $"Windows Installer returned exit code {exitCode}.");
            }
            catch (Exception ex)
            {
                // Every failure ends here with exit code 1, including a declined elevation prompt,
                // which makes Process.Start throw.
                Log($"Updater failed: {ex}");

                MessageBox.Show(
                    "Virtual Mailer could not finish installing the update.\n\n" +
                    ex.Message,
                    "Update Failed",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);

                return 1;
            }
        }

        /// <summary>
        /// Reads flag-value pairs, matching flag names case-insensitively and ignoring unknown
        /// tokens. A flag counts only when a non-blank value follows it, and that value is then
        /// skipped. A repeated flag overwrites the earlier value. For example, --parentPid abc
        /// --msi x.msi leaves ParentProcessId at 0, skips abc and sets InstallerPath to x.msi.
        /// </summary>
        private static UpdaterOptions ParseArguments(IReadOnlyList<string> args)
        {
            var options = new UpdaterOptions();

            for (int i = 0; i < args.Count; i++)
            {
                string current = args[i];
                string next = i + 1 < args.Count ? args[i + 1] : null;

                if (string.Equals(current, "--msi", StringComparison.OrdinalIgnoreCase) &&
                    !string.IsNullOrWhiteSpace(next))
                {
                    options.InstallerPath = next;
                    i++;
                }
                else if (string.Equals(current, "--targetExe", StringComparison.OrdinalIgnoreCase) &&
                         !string.IsNullOrWhiteSpace(next))
                {
                    options.TargetExecutablePath = next;
                    i++;
                }
                else if (string.Equals(current, "--parentPid", StringComparison.OrdinalIgnoreCase) &&
                         !string.IsNullOrWhiteSpace(next))
                {
                    if (int.TryParse(next, out int parentProcessId))
                    {
                        options.ParentProcessId = parentProcessId;
                    }
                    i++;
                }
            }

            return options;
        }

        /// <summary>
        /// An id of zero or less skips everything here, including the one-second pause.
        /// </summary>
        private static void WaitForParentProcessExit(int parentProcessId)
        {
            if (parentProcessId <= 0)
            {
                return;
            }

            try
            {
                using (Process parentProcess = Process.GetProcessById(parentProcessId))
                {
                    Log($"Waiting for parent process {parentProcessId} to exit.");

                    // If the app has not shut down after 30 seconds, continue anyway.
                    // Windows Installer may report that files are in use. The log will
                    // make that obvious.
                    // Polled: under Mono, WaitForExit returns at once for a process this one did not start.
                    SpinWait.SpinUntil(() => parentProcess.HasExited, 30_000);
                }
            }
            catch (ArgumentException)
            {
                // GetProcessById throws ArgumentException when no process has that id.
                Log("Parent process was already closed.");
            }

            // Give Windows a moment to release file handles after process exit.
            Thread.Sleep(1000);
        }

        /// <summary>
        /// Starts msiexec through the shell with the runas verb so Windows asks for elevation, then
        /// blocks until it ends and returns its exit code. /norestart leaves the reboot decision to
        /// Main's 3010 check. The log name carries the time to the second, so separate runs get
        /// separate files.
        /// </summary>
        private static int InstallMsiPackage(string installerPath)
        {
            string msiLogPath = Path.Combine(
                GetLogDirectory(),
                $"Updater-msiexec-{DateTime.Now:yyyyMMdd-HHmmss}.log");

            string arguments =
                $"/i \"{installerPath}\" /passive /norestart /log \"{msiLogPath}\"";

            Log($"Starting msiexec with arguments: {arguments}");

            using (Process installProcess = new Process
            {
                StartInfo = new ProcessStartInfo
                {
                    FileName = "msiexec.exe",
                    Arguments = arguments,

                    // UAC is required because the app is installed in Program Files.
                    UseShellExecute = true,
                    Verb = "runas",

                    // Passive shows progress and can display warning/error dialogs.
                    WindowStyle = ProcessWindowStyle.Normal
                }
            })
            {
                installProcess.Start();
                installProcess.WaitForExit();

                return installProcess.ExitCode;
            }
        }

        private static void RestartApplication(string targetExecutablePath)
        {
            // A missing executable is reported but not treated as a failure, so Main still returns
            // 0.
            if (!File.Exists(targetExecutablePath))
            {
                MessageBox.Show(
                    "The update installed successfully, but Virtual Mailer could not be restarted automatically because the application executable was not found.\n\n" +
                    targetExecutablePath,
                    "Restart Virtual Mailer",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Information);

                return;
            }

            Log($"Restarting application: {targetExecutablePath}");

            Process.Start(new ProcessStartInfo
            {
                FileName = targetExecutablePath,
                WorkingDirectory = Path.GetDirectoryName(targetExecutablePath),
                UseShellExecute = true
            });
        }

        /// <summary>
        /// Appends one timestamped line to a file named by the day, so all runs on one day share a
        /// file. Any exception is swallowed, including one from creating the folder.
        /// </summary>
        private static void Log(string message)
        {
            try
            {
                string logPath = Path.Combine(
                    GetLogDirectory(),
                    $"Updater-{DateTime.Now:yyyyMMdd}.log");

                string line =
                    $"{DateTime.Now:yyyy-MM-dd HH:mm:ss} - {message}{Environment.NewLine}";

                File.AppendAllText(logPath, line, Encoding.UTF8);
            }
            catch
            {
                // Logging should never stop the update.
            }
        }

        /// <summary>
        /// Creates the folder if it is absent. Outside Log a failure here is not caught locally, so
        /// it ends the update through Main's catch block.
        /// </summary>
        private static string GetLogDirectory()
        {
            string logDirectory = Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                "MisaTro",
                "VirtualMailer",
                "Logs");

            Directory.CreateDirectory(logDirectory);
            return logDirectory;
        }

        /// <summary>
        /// Values left unset stay null, or 0 for ParentProcessId, and Main and
        /// WaitForParentProcessExit treat them as missing.
        /// </summary>
        private sealed class UpdaterOptions
        {
            public string InstallerPath { get; set; }
            public string TargetExecutablePath { get; set; }
            public int ParentProcessId { get; set; }
        }
    }
}
