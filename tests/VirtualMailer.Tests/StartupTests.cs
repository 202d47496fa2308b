using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Telerik.WinControls.UI;
using VirtualMailer.Helpers;
using Xunit;

namespace VirtualMailer.Tests
{
    // Program.Main as the user starts it, on a new profile: a new LocalApplicationData for this test and no master
    // key (the run's key is moved aside and put back). A WinForms timer, ticking inside the modal loops, plays the
    // user: it generates the key in the wizard, answers Yes to "Have you backed up this key?" and closes the main
    // window once it shows.
    [Collection("Database file")]
    public class StartupTests
    {
        [Fact]
        public void FirstStartMakesTheKeyAndTheDatabaseAndShowsTheMainWindowWithItsScreens()
        {
            string profile = Path.Combine(Path.GetTempPath(), "vm-start-" + Guid.NewGuid().ToString("N"));
            string runProfile = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
            string key = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ZenvaNoSoftware", "VirtualMailer", "master.key");
            File.Move(key, key + ".aside");
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", profile);
            // FrmSettings' HttpUtility sets up Mono's System.Web, which swaps the process's configuration system for one
            // that, outside a web host, reads the runner's config instead of this assembly's App.config: it is put back.
            FieldInfo configSystem = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.NonPublic | BindingFlags.Static);
            object runnerConfigSystem = configSystem.GetValue(null);
            string shownTitle = null;
            bool screensHosted = false;
            try
            {
                using (var user = new Timer { Interval = 300 })
                {
                    int ticks = 0;
                    user.Tick += (s, e) =>
                    {
                        var open = Application.OpenForms.Cast<Form>().ToList();
                        Form box = open.FirstOrDefault(f => f.Modal && !(f is frmKeyProvision));
                        var wizard = open.OfType<frmKeyProvision>().FirstOrDefault();
                        if (++ticks > 200)
                            open.ForEach(f => f.Close());
                        else if (box != null)
                            box.DialogResult = DialogResult.Yes;
                        else if (wizard != null)
                        {
                            var action = (RadButton)typeof(frmKeyProvision).GetField("btnAction", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(wizard);
                            wizard.BeginInvoke((Action)action.PerformClick);
                        }
                        else if (Program.MainForm != null && Program.MainForm.Visible)
                        {
                            shownTitle = Program.MainForm.Text;
                            screensHosted = new Form[] { Program.MainMailAccounts, Program.MainCampaignAccounts, Program.MainMailingLists,
                                Program.MainTemplateList, Program.MainSettingsForm, Program.MainReportForm }.All(f => f.Parent != null)
                                && Program.MainMailAccounts.Visible;
                            Program.MainForm.Close();
                        }
                    };
                    user.Start();
                    typeof(Program).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
                }

                Assert.True(KeyStore.KeyExists());
                Assert.Equal("Virtual Mailer - Basic", shownTitle);
                Assert.True(screensHosted);
                Assert.True(File.Exists(Path.Combine(profile, "ZenvaNoSoftware", "VirtualMailer", "ZenvaNoMailer.db")));
                using (var context = new ZenvaNoMailerEntities())
                    Assert.Contains("Simple", context.Templates.Where(t => t.SystemTemplate).Select(t => t.Name).ToList());
                string log = File.ReadAllText(Directory.GetFiles(Path.Combine(profile, "ZenvaNoSoftware", "VirtualMailer", "Logs"), "*.log").Single());
                Assert.Contains("ended normally", log);
            }
            finally
            {
                configSystem.SetValue(null, runnerConfigSystem);
                Environment.SetEnvironmentVariable("XDG_DATA_HOME", runProfile);
                File.Delete(key);
                File.Move(key + ".aside", key);
                Directory.Delete(profile, true);
            }
        }
    }
}
