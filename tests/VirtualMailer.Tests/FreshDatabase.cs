using System;
using System.IO;
using VirtualMailer.Helpers;
using Xunit;

namespace VirtualMailer.Tests
{
    // For tests of the Basic tier's limits, which count every row of a kind: each test starts on a new database
    // in the program's own folder (the run's database is moved aside and put back), with Program's main window
    // and screens as the program sets them before its message loop. Its tests are in the "Database file" collection.
    public abstract class FreshDatabase : IDisposable
    {
        private static readonly string Database = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ZenvaNoSoftware", "VirtualMailer", "ZenvaNoMailer.db");
        private readonly frmMain mainForm = Program.MainForm;
        private readonly frmMainMailAccounts mailAccounts = Program.MainMailAccounts;
        private readonly frmMainMailingLists mailingLists = Program.MainMailingLists;
        private readonly frmMainCampaigns campaigns = Program.MainCampaignAccounts;

        protected FreshDatabase()
        {
            if (File.Exists(Database)) File.Move(Database, Database + ".aside");
            Assert.True(MigrationLogic.CheckAndMigrate());
            Program.MainForm = new frmMain();
        }

        public void Dispose()
        {
            Program.MainForm.Dispose();
            Program.MainForm = mainForm;
            Program.MainMailAccounts = mailAccounts;
            Program.MainMailingLists = mailingLists;
            Program.MainCampaignAccounts = campaigns;
            File.Delete(Database);
            if (File.Exists(Database + ".aside")) File.Move(Database + ".aside", Database);
        }
    }
}
