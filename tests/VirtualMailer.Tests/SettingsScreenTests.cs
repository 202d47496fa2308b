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
    // The Settings screen (jobs 39, 40, 41 and 43) hosted in a window as the main window hosts it, on the Basic tier
    // an unlicensed install gets.
    public class SettingsScreenTests : IDisposable
    {
        // FrmSettings' HttpUtility sets up Mono's System.Web, which swaps the process's configuration system for one
        // that reads the runner's config: it is put back (see StartupTests).
        private static readonly FieldInfo ConfigSystem = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.NonPublic | BindingFlags.Static);
        private readonly object runnerConfigSystem = ConfigSystem.GetValue(null);
        private readonly Form host = new Form { Size = new System.Drawing.Size(1100, 800) };
        private readonly FrmSettings settings = new FrmSettings { Dock = DockStyle.Fill };

        public SettingsScreenTests()
        {
            LicenseManager.Initialize();
            host.Controls.Add(settings);
            // No feed is served here, so the screen hides its feed view, as it does first here: under Mono a
            // WebView2 without its runtime throws when painted (the program logs that from its message loop).
            Find<Control>(settings, "newsWebView").Visible = false;
            settings.Show();
            host.Show();
        }

        public void Dispose()
        {
            host.Dispose();
            ConfigSystem.SetValue(null, runnerConfigSystem);
        }

        [Fact]
        public void ATokenNotSignedByTheVendorsKeyIsRefusedAndTheTierStaysBasic()
        {
            string licenceFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "ZenvaNoSoftware", "VirtualMailer", "vmlicense.dat");
            DateTime licenceFileWritten = File.GetLastWriteTimeUtc(licenceFile);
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
    }
}
