using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Telerik.WinControls.UI;
using VirtualMailer.Helpers;
using VirtualMailer.Licensing;
using Xunit;
using static VirtualMailer.Tests.FormDriver;

namespace VirtualMailer.Tests
{
    // The Settings screen hosted in a window as the main window hosts it, on the Basic tier
    // an unlicensed install gets.
    public class SettingsScreenTests : IDisposable
    {
        // FrmSettings' HttpUtility sets up Mono's System.Web, which swaps the process's configuration system for one
        // that reads the runner's config: it is put back (see StartupTests).
        internal static readonly FieldInfo ConfigSystem = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.NonPublic | BindingFlags.Static);
        private readonly object runnerConfigSystem = ConfigSystem.GetValue(null);
        // The forms are made in the test, not in the constructor: under Mono the first control made on a thread
        // installs a WindowsFormsSynchronizationContext there, and one left on xunit's thread by the constructor
        // gets xunit's own continuations posted to a queue that nothing pumps, and the run hangs.
        private Form host;
        private FrmSettings settings;

        public SettingsScreenTests()
        {
            LicenseManager.Initialize();
        }

        private void ShowSettings()
        {
            host = new Form { Size = new System.Drawing.Size(1100, 800) };
            settings = new FrmSettings { Dock = DockStyle.Fill };
            host.Controls.Add(settings);
            // No feed is served here, and the screen hides its feed view once the fetch fails; it is hidden from the
            // start, as under Mono a WebView2 without its runtime throws when painted (the program logs that).
            Find<Control>(settings, "newsWebView").Visible = false;
            settings.Show();
            host.Show();
        }

        public void Dispose()
        {
            host?.Dispose();
            ConfigSystem.SetValue(null, runnerConfigSystem);
        }

        [Fact]
        public void ATokenNotSignedByTheVendorsKeyIsRefusedAndTheTierStaysBasic()
        {
            string licenceFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "ZenvaNoSoftware", "VirtualMailer", "vmlicense.dat");
            DateTime licenceFileWritten = File.GetLastWriteTimeUtc(licenceFile);
            ShowSettings();
            string payload = Convert.ToBase64String(Encoding.UTF8.GetBytes("{\"Type\":2,\"Name\":\"Agency User\",\"Expiration\":\"9999-12-31T00:00:00Z\"}"));
            var random = new Random(7);
            byte[] signature = new byte[256], shortSignature = new byte[5];
            random.NextBytes(signature);
            random.NextBytes(shortSignature);

            foreach (string token in new[] { signature, shortSignature }.Select(s => "VMLicense||" + payload + "||.||" + Convert.ToBase64String(s)))
            {
                Find<RadTextBox>(settings, "txtLicenseKey").Text = token;
                Run(() => Find<RadButton>(settings, "btnActivateLicense").PerformClick(), () => Answer(DialogResult.OK));
                Assert.Contains("License signature is invalid or tampered.", MessageText);
            }
            Find<RadTextBox>(settings, "txtLicenseKey").Text = "VMLicense:" + payload;
            Run(() => Find<RadButton>(settings, "btnActivateLicense").PerformClick(), () => Answer(DialogResult.OK));
            Assert.Contains("Invalid license format.", MessageText);

            Assert.Equal(LicenseType.Basic, LicenseManager.CurrentLicense.Type);
            Assert.Equal("Basic Version (Free Perpetual Edition)", Find<RadLabel>(settings, "lblLicenseStatus").Text);
            Assert.Equal(licenceFileWritten, File.GetLastWriteTimeUtc(licenceFile));
        }

        [Fact]
        public void OnBasicTheTrayStaysOffTheLogListShowsTheLogFolderAndAboutShowsTheCredits()
        {
            bool saved = Properties.Settings.Default.MinimizeToTrayEnabled;
            try
            {
                // The saved setting is on, yet on Basic the box shows off and can't be turned on.
                Properties.Settings.Default.MinimizeToTrayEnabled = true;
                ShowSettings();
                var tray = Find<RadCheckBox>(settings, "chkMinimizeToTray");
                Assert.False(tray.Checked);
                Run(() => tray.Checked = true, () => Answer(DialogResult.OK));
                Assert.Contains("system tray requires a Professional license", MessageText);
                Assert.False(tray.Checked);
            }
            finally
            {
                Properties.Settings.Default.MinimizeToTrayEnabled = saved;
            }

            // The list is read again each time the screen shows: the folder's .log files, newest first.
            string newest = Path.Combine(Logging.LogFilePath, "zz-" + Guid.NewGuid().ToString("N") + ".log");
            File.WriteAllText(newest, "entry");
            File.SetLastWriteTime(newest, DateTime.Now.AddDays(1));
            File.WriteAllText(Path.ChangeExtension(newest, ".txt"), "not a log");
            settings.Hide();
            settings.Show();
            var logs = Find<RadListControl>(settings, "rgvLogFiles").Items.Select(i => i.Text).ToList();
            Assert.Equal(new DirectoryInfo(Logging.LogFilePath).GetFiles("*.log").Length, logs.Count);
            Assert.Equal(Path.GetFileName(newest), logs[0]);
            File.Delete(newest);
            File.Delete(Path.ChangeExtension(newest, ".txt"));

            string credits = null;
            Run(() => Find<RadButton>(settings, "btnShoutAbout").PerformClick(),
                () => Click(Open<frmSplash>(), "btnCredits"),
                () =>
                {
                    var dialog = Open<frmCredits>();
                    if (dialog == null) return false;
                    credits = Find<Control>(dialog, "txtCredits").Text;
                    dialog.Close();
                    return true;
                },
                () => { Open<frmSplash>()?.Close(); return true; });
            string creditsFile = Path.Combine(Path.GetDirectoryName(typeof(SettingsScreenTests).Assembly.Location), "../../../../../VirtualMailer/Resources/Credits.txt");
            Assert.Equal(File.ReadAllText(creditsFile), credits);
        }
    }
}
