/*
 * Starts the desktop mail-campaign application. Main sets up rendering, settings and theme,
 * applies a single-instance guard, then checks the encryption key, license and database migration
 * before building the main forms and running the message loop on the main form. The splash screen
 * and sub-forms are kept in static fields so the rest of the assembly can reach them through
 * Program. A background task checks for updates while the loop runs and posts any notice to the
 * main form. After the loop ends, an install left in PendingUpdateInstall is handed to a staged
 * copy of the updater once the mutex is released; startup failures are written to a crash file in
 * the temp folder.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Configuration;
using MailBee;
using VirtualMailer.Licensing;
using VirtualMailer.Helpers;
using VirtualMailer.Classes;

namespace VirtualMailer
{
    static class Program
    {
        /// <summary>
        /// The "Local\" prefix scopes the named mutex to the current user session, so instances
        /// running in other sessions do not see it.
        /// </summary>
        private const string SingleInstanceMutexName = "Local\\VirtualMailer.SingleInstance";

        /// <summary>
        /// Released only if this thread owns it, then disposed, in Main's finally block.
        /// </summary>
        private static Mutex _singleInstanceMutex;
        /// <summary>
        /// This stream is never closed in Main, so its byte lock stays held until the process
        /// exits.
        /// </summary>
        private static FileStream _singleInstanceLock;

        /// <summary>
        /// Filled in during startup before Application.Run; internal static so other code in the
        /// assembly can reach the open forms.
        /// </summary>
        internal static frmMain MainForm;
        internal static frmMainMailAccounts MainMailAccounts;
        internal static frmMainCampaigns MainCampaignAccounts;
        internal static frmMainMailingLists MainMailingLists;
        internal static frmMainTemplates MainTemplateList;
        internal static FrmSettings MainSettingsForm;
        internal static frmReports MainReportForm;
        internal static frmMainContact MainContactForm;
        /// <summary>
        /// Read once after the message loop ends; a non-null value makes Main launch the updater
        /// after shutdown.
        /// </summary>
        internal static PendingUpdateInstall PendingUpdateInstall;
        internal static frmSplash SplashForm;

        [STAThread]
        static void Main()
        {
            // Starts false so that the finally block does not release a mutex this thread never
            // owned if anything throws before the mutex is created.
            bool firstInstance = false;
            // Copied from the static field only after Application.Run returns normally, so an
            // exception during startup or in the loop never launches the updater.
            PendingUpdateInstall pendingUpdateInstall = null;

            try
            {
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                // Mono ends the program on an exception in a window's message handling, where .NET
                // offers to continue. A WebView2 that never started throws there when painted (Mono
                // has no user32 BeginPaint; Mono then puts a crossed box in its place): it is logged.
                Application.ThreadException += (sender, e) => Logging.ErrLogger(e.Exception, "Unhandled exception in the message loop.");

                // Runs before the theme and the rest of startup, so later code works with upgraded
                // settings.
                SettingsMigration.UpgradeUserSettingsIfRequired();
                AppTheme.Initialize();

                // initiallyOwned is true, so when the name is newly created this thread owns the
                // mutex; firstInstance comes back false when another process in the session
                // already created it.
                _singleInstanceMutex = new Mutex(true, SingleInstanceMutexName, out firstInstance);
                // Mono keeps a named mutex inside its own process, so a lock on a file in the user's
                // log folder tells a later instance that one is running.
                _singleInstanceLock = new FileStream(Path.Combine(Logging.LogFilePath, "VirtualMailer.SingleInstance.lock"), FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
                // Locking byte 0 throws IOException while another instance holds that lock, which
                // also marks this instance as not first. FileShare.ReadWrite lets every instance
                // open the file, so only the lock decides.
                try { _singleInstanceLock.Lock(0, 1); } catch (IOException) { firstInstance = false; }

                // A second instance may still continue if the user answers Yes; both the prompt
                // and the answer are logged.
                if (!firstInstance)
                {
                    Logging.LogEntry("Multiple-instance warning displayed at startup.", true);

                    DialogResult response = MessageBoxHelper.Show(
                        "Virtual Mailer is already running.\r\n\r\n" +
                        "Running two instances at the same time can cause problems with sending limits.\r\n\r\n" +
                        "If both instances execute a campaign using the same Sending Mail Account, the combined activity may exceed that account's configured throttle settings.\r\n\r\n" +
                        "Do you still want to run another instance?",
                        "Open Another Instance?",
                        MessageBoxButtons.YesNo,
                        Telerik.WinControls.RadMessageIcon.Question);

                    Logging.LogEntry(
                        $"Multiple-instance warning response: {response}",
                        true);

                    if (response != DialogResult.Yes)
                    {
                        // Returning here still runs the finally block, which disposes the mutex
                        // without releasing it because firstInstance is false.
                        return;
                    }
                }

                PurgeTempFolder();

                Logging.LogEntry(
                    $"{Environment.NewLine}{Environment.NewLine}**********************************************************************",
                    false);

                Logging.LogEntry(
                    "Initializing " + Application.ProductName + " - " + Common.VersionInfo,
                    true);

                // Logs the location of the per-user configuration file for diagnosing settings
                // problems.
                Logging.LogEntry(
                    "User Settings: " +
                    ConfigurationManager.OpenExeConfiguration(
                        ConfigurationUserLevel.PerUserRoamingAndLocal).FilePath,
                    true);

                // Encryption key check
                if (!KeyStore.KeyExists())
                {
                    // Without a stored key, the provisioning wizard must close with OK; any other
                    // result ends startup before the license or the database is touched.
                    using (var keyWizard = new frmKeyProvision())
                    {
                        keyWizard.ShowIcon = true;
                        keyWizard.ShowInTaskbar = true;
                        if (keyWizard.ShowDialog() != DialogResult.OK) return;
                    }
                }

                // The license is initialized before the main form is built, because its status
                // text goes into the window title below.
                LicenseManager.Initialize();
                Logging.LogEntry("License Initialized: " + LicenseManager.GetLicenseStatus(), true);

                Global.LicenseKey = "YOUR-MAILBEE-LICENSE-KEY";

                Common.cPref = new clsPreferences();

                // The splash screen is shown non-modally and gets a step label before each form is
                // constructed.
                SplashForm = new frmSplash(false);
                SplashForm.StartPosition = FormStartPosition.CenterScreen;
                SplashForm.isAboutBox = false;
                SplashForm.Show();
                SplashForm.UpdateActivity("Starting Application...");

                Logging.LogEntry("Preferences have been instantiated", true);
                Logging.LogEntry("Machine name is " + Common.HostName, true);
                Logging.LogEntry("Machine is running " + Common.OSVersion(), true);
                Logging.LogEntry("User logged in as " + Environment.UserName.ToString(), true);
                Logging.LogEntry("Machine has the following IP's: ", true);

                foreach (string ip in Common.MachineIPs)
                    Logging.LogEntry(ip, true);

                Logging.DeleteOldLogs();

                Logging.LogEntry(Common.AmountOfRam(), true);

                // Run database migration
                bool migrationResult = true;
                // A migration that throws is handled like a declined one. The exception is shown
                // and logged, and the result is set to false so the check below stops startup.
                try
                {
                    migrationResult = MigrationLogic.CheckAndMigrate();
                }
                catch (Exception migrationException)
                {
                    Common.DisplayAndLogException(
                        migrationException,
                        "Critical Error during Database Migration Check");

                    migrationResult = false;
                }

                if (!migrationResult)
                {
                    Logging.LogEntry(
                        "Migration failed or was declined. Application exiting.",
                        true);

                    return;
                }

                // Seeding system templates may fail without stopping startup; only the message is
                // logged.
                try
                {
                    using (ZenvaNoMailerEntities ctx =
                        new ZenvaNoMailerEntities())
                    {
                        MigrationLogic.EnsureSystemTemplates(ctx);
                    }
                }
                catch (Exception seedException)
                {
                    Logging.LogEntry(
                        "Template Seeding Error (Non-Critical): " + seedException.Message,
                        true);
                }

                Logging.LogEntry("Loading main sub forms...", true);
                SplashForm.UpdateActivity("Loading Main Forms...");

                // The main form must exist before the update task starts, because the task posts
                // its notification to this form.
                MainForm = new frmMain();

                string licenseStatus = LicenseManager.GetLicenseStatus();
                MainForm.Text = Application.ProductName + " - " + licenseStatus;

                SplashForm.UpdateActivity("Loading Mail Accounts...");
                MainMailAccounts = new frmMainMailAccounts();

                SplashForm.UpdateActivity("Loading Campaigns...");
                MainCampaignAccounts = new frmMainCampaigns();

                SplashForm.UpdateActivity("Loading Mailing Lists...");
                MainMailingLists = new frmMainMailingLists();

                SplashForm.UpdateActivity("Loading Templates...");
                MainTemplateList = new frmMainTemplates();

                SplashForm.UpdateActivity("Loading Settings...");
                MainSettingsForm = new FrmSettings();

                SplashForm.UpdateActivity("Loading Reporting Form...");
                MainReportForm = new frmReports();

                SplashForm.UpdateActivity("Checking for updates...");

                Logging.LogEntry("Loading Main Program..", true);

                // The update check runs on a thread-pool thread and is not awaited, so startup
                // goes straight on to Application.Run. Any exception inside the task is only
                // logged.
                Task.Run(async () =>
                {
                    try
                    {
                        UpdateInfo updateInfo = await UpdateChecker.CheckForUpdateAsync();

                        if (updateInfo.UpdateAvailable)
                        {
                            // BeginInvoke moves the notification onto the UI thread that owns
                            // MainForm, because this code runs on a pool thread.
                            MainForm.BeginInvoke(new Action(() =>
                            {
                                MainForm.ShowUpdateNotification(updateInfo);
                            }));
                        }
                    }
                    catch (Exception updateException)
                    {
                        Logging.LogEntry(
                            "Update check background task failed: " +
                            updateException.Message,
                            true);
                    }
                });

                // Blocks until MainForm closes; the lines after it run only on a normal shutdown.
                Application.Run(MainForm);

                pendingUpdateInstall = PendingUpdateInstall;

                Logging.LogEntry(
                    Application.ProductName.ToString() + " ended normally",
                    true);
            }
            catch (Exception Ex)
            {
                // Critical Fail Safe: Write exception to disk and show a native dialog 
                // Note: We cannot be 100% sure Logging or Telerik dependencies loaded.
                try
                {
                    // The report uses a fixed file name in the temp folder, so each crash
                    // overwrites the previous report.
                    string crashLogPath = Path.Combine(
                        Path.GetTempPath(),
                        "VirtualMailer_Startup_Crash.txt");

                    StringBuilder sb = new StringBuilder();

                    sb.AppendLine("Timestamp: " + DateTime.Now);
                    sb.AppendLine("Exception Type: " + Ex.GetType().FullName);
                    sb.AppendLine("Message: " + Ex.Message);

                    // When the exception is a missing file, such as an assembly that failed to
                    // load, the file name and fusion log show which dependency was not found.
                    if (Ex is FileNotFoundException missingFileException)
                    {
                        sb.AppendLine("Missing File: " + missingFileException.FileName);
                        sb.AppendLine("Fusion Log: " + missingFileException.FusionLog);
                    }

                    sb.AppendLine("Stack Trace:");
                    sb.AppendLine(Ex.StackTrace);

                    if (Ex.InnerException != null)
                    {
                        sb.AppendLine(
                            "--- Inner Exception ---");

                        sb.AppendLine(
                            Ex.InnerException.ToString());
                    }

                    File.WriteAllText(
                        crashLogPath,
                        sb.ToString());

                    MessageBox.Show(
                        "Critical Startup Error.\n\n" +
                        "Log saved to:\n" +
                        crashLogPath + "\n\n" +
                        "Error:\n" +
                        Ex.Message,
                        "Virtual Mailer Crash",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                }
                catch
                {
                    // If the report cannot be written, the full exception text is shown instead so
                    // the details are not lost.
                    MessageBox.Show(
                        "Critical Startup Error and failed to write log.\n\n" +
                        Ex.ToString(),
                        "Virtual Mailer Fatal Crash",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                }
            }
            finally
            {
                // The mutex is null if its constructor threw. Otherwise it is released only when
                // firstInstance is true, and it is disposed in either case.
                if (_singleInstanceMutex != null)
                {
                    if (firstInstance)
                        _singleInstanceMutex.ReleaseMutex();

                    _singleInstanceMutex.Dispose();
                    _singleInstanceMutex = null;
                }
            }

            // Runs after the finally block, so the mutex is already released when the updater
            // starts. A launch failure is logged, and the user is shown the path of the downloaded
            // installer.
            if (pendingUpdateInstall != null)
            {
                try
                {
                    LaunchUpdater(pendingUpdateInstall);
                }
                catch (Exception updateLaunchException)
                {
                    Logging.LogEntry(
                        "Failed to launch updater: " + updateLaunchException.Message,
                        true);

                    Logging.ErrLogger(updateLaunchException, "Program.LaunchUpdater");

                    MessageBox.Show(
                        "The update was downloaded, but Virtual Mailer could not start the updater automatically.\n\n" +
                        "You can install it manually from:\n" +
                        pendingUpdateInstall.InstallerPath,
                        "Update Ready",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Information);
                }
            }
        }

        /// <summary>
        /// Deletes the VirtualMailer_Editor folder under the user's temp path with all its
        /// contents. A missing folder is skipped, and any failure, such as a file still in use, is
        /// logged and ignored.
        /// </summary>
        private static void PurgeTempFolder()
        {
            try
            {
                string tempPath = Path.Combine(Path.GetTempPath(), "VirtualMailer_Editor");

                if (Directory.Exists(tempPath))
                {
                    Directory.Delete(tempPath, true);
                }
            }
            catch (Exception ex)
            {
                Logging.LogEntry("Non-critical error purging temp folder: " + ex.Message, true);
            }
        }
        /// <summary>
        /// Requires the updater to sit next to the application, otherwise it throws
        /// FileNotFoundException for Main to catch. It then starts a staged copy and returns
        /// without waiting for it.
        /// </summary>
        private static void LaunchUpdater(PendingUpdateInstall pendingUpdate)
        {
            string baseDirectory = AppDomain.CurrentDomain.BaseDirectory;
            string updaterPath = Path.Combine(baseDirectory, "VirtualMailer.Updater.exe");

            if (!File.Exists(updaterPath))
            {
                throw new FileNotFoundException(
                    "The updater executable was not found.",
                    updaterPath);
            }

            string launchUpdaterPath = StageUpdaterExecutable(updaterPath);

            // Both paths are quoted because they can contain spaces, while the process id is a
            // plain number. Example: --msi "C:\Temp\setup.msi" --targetExe
            // "C:\App\VirtualMailer.exe" --parentPid 1234.
            string arguments =
                $"--msi {QuoteArgument(pendingUpdate.InstallerPath)} " +
                $"--targetExe {QuoteArgument(pendingUpdate.TargetExecutablePath)} " +
                $"--parentPid {Process.GetCurrentProcess().Id}";

            Logging.LogEntry(
                $"Launching updater: {launchUpdaterPath}",
                true);

            // With UseShellExecute false and CreateNoWindow set, the executable is started
            // directly and without a console window.
            ProcessStartInfo startInfo = new ProcessStartInfo
            {
                FileName = launchUpdaterPath,
                Arguments = arguments,
                WorkingDirectory = Path.GetDirectoryName(launchUpdaterPath),
                UseShellExecute = false,
                CreateNoWindow = true,
                WindowStyle = ProcessWindowStyle.Hidden
            };

            Process.Start(startInfo);
        }

        /// <summary>
        /// Copies the installed updater to a new file under temp\VirtualMailerUpdater and returns
        /// that path, so the updater does not run from the installation folder. The GUID in the
        /// name gives each call its own file, so an earlier copy still in use does not block the
        /// copy.
        /// </summary>
        private static string StageUpdaterExecutable(string installedUpdaterPath)
        {
            string stageDirectoryPath = Path.Combine(
                Path.GetTempPath(),
                "VirtualMailerUpdater");

            Directory.CreateDirectory(stageDirectoryPath);

            try
            {
                foreach (string oldUpdaterPath in Directory.GetFiles(
                    stageDirectoryPath,
                    "VirtualMailer.Updater.*.exe"))
                {
                    // Removes staged copies whose last-write time is more than seven days old. For
                    // example, a copy last written 8 days ago is deleted and one written 6 days
                    // ago is kept. Cleanup errors are logged and do not stop staging.
                    if (File.GetLastWriteTimeUtc(oldUpdaterPath) <
                        DateTime.UtcNow.AddDays(-7))
                    {
                        File.Delete(oldUpdaterPath);
                    }
                }
            }
            catch (Exception cleanupException)
            {
                Logging.LogEntry(
                    "Non-critical error cleaning staged updater files: " +
                    cleanupException.Message,
                    true);
            }

            string stagedUpdaterPath = Path.Combine(
                stageDirectoryPath,
                "VirtualMailer.Updater." +
                Guid.NewGuid().ToString("N") +
                ".exe");

            File.Copy(
                installedUpdaterPath,
                stagedUpdaterPath,
                true);

            return stagedUpdaterPath;
        }

        /// <summary>
        /// Wraps the value in double quotes and escapes embedded quotes with a backslash; null
        /// becomes an empty quoted string. Example: my "file".msi becomes "my \"file\".msi".
        /// </summary>
        private static string QuoteArgument(string value)
        {
            return "\"" + (value ?? string.Empty).Replace("\"", "\\\"") + "\"";
        }
    }
}
