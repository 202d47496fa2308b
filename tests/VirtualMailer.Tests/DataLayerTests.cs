/*
 * Checks start-up's database check and migration against the real database file. A new file gets
 * the tables, the current schema version and the system template. Files marked as schema 7 or 6,
 * with columns dropped, are backed up and migrated with their data. A member loads its list and
 * address lazily. Each test gets a fresh class instance, so the move aside, the box-answering
 * timer and the clean-up in Dispose wrap every test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using VirtualMailer.Helpers;
using Xunit;

namespace VirtualMailer.Tests
{
    /// <summary>
    /// Test classes in this collection do not run in parallel with other collections, since they
    /// all use one database file.
    /// </summary>
    [CollectionDefinition("Database file", DisableParallelization = true)]
    public class DatabaseFileCollection { }

    // Start-up's database check on a new and on an older database file in the program's own folder (build/test.sh
    // points LocalApplicationData at a temporary folder). These tests run alone; a database already there is moved
    // aside and put back.
    [Collection("Database file")]
    public class DataLayerTests : IDisposable
    {
        private static readonly string Folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ZenvaNoSoftware", "VirtualMailer");
        private static readonly string Database = Path.Combine(Folder, "ZenvaNoMailer.db");
        /// <summary>
        /// A thread pool timer, so each answer is marshalled onto the box's own thread with
        /// BeginInvoke.
        /// </summary>
        private readonly System.Threading.Timer boxAnswerer;

        public DataLayerTests()
        {
            if (File.Exists(Database)) File.Move(Database, Database + ".aside");
            // CheckAndMigrate asks Yes/No before it migrates and then reports in a box: every modal box is answered Yes.
            boxAnswerer = new System.Threading.Timer(_ =>
            {
                // ToList takes a copy first, as closing a box changes OpenForms; setting
                // DialogResult on a modal form closes it.
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                    box.BeginInvoke((Action)(() => box.DialogResult = DialogResult.Yes));
            }, null, 200, 200);
        }

        public void Dispose()
        {
            // Disposed first so that no tick answers a box after the test.
            boxAnswerer.Dispose();
            // File.Delete does nothing for a missing file, so both backups can be deleted whether
            // or not the test made them.
            File.Delete(Database);
            File.Delete(Path.Combine(Folder, "ZenvaNoMailer.schema7.backup.db"));
            File.Delete(Path.Combine(Folder, "ZenvaNoMailer.schema6.backup.db"));
            if (File.Exists(Database + ".aside")) File.Move(Database + ".aside", Database);
        }

        [Fact]
        public void NewDatabaseGetsEveryTableTheCurrentSchemaVersionAndTheSystemTemplate()
        {
            Assert.True(MigrationLogic.CheckAndMigrate());

            using (var context = new ZenvaNoMailerEntities())
            {
                // Every listed table must exist; extra tables do not fail the check.
                Assert.Subset(new HashSet<string>(context.Database.SqlQuery<string>("SELECT name FROM sqlite_master WHERE type = 'table'")),
                    new HashSet<string> { "Campaigns", "BounceEvents", "CampaignListsSelecteds", "CampaignPasses", "FileAttachments",
                        "MailAccounts", "MailingLists", "MailingListAddresses", "MailingListMembers", "RecurrenceExceptions",
                        "SentMessages", "TrackingLogs", "VersionInfo", "Templates", "TemplateAttachments", "CampaignImages" });
                Assert.Equal(MigrationLogic.CurrentSchemaVersion.ToString(), context.VersionInfos.Single(v => v.Key == "SchemaVersion").Value);

                // System templates are added in a separate call and read back through a new
                // context.
                MigrationLogic.EnsureSystemTemplates(context);
            }
            using (var context = new ZenvaNoMailerEntities())
            {
                Template template = context.Templates.Single();
                Assert.Equal("Simple", template.Name);
                Assert.True(template.SystemTemplate);
                Assert.Contains("{{First}}", template.ContentHTML);
                Assert.NotEmpty(template.PreviewImage);
            }
        }

        [Fact]
        public void OlderDatabaseIsBackedUpAndMigratedWithItsData()
        {
            Assert.True(MigrationLogic.CheckAndMigrate());
            using (var context = new ZenvaNoMailerEntities())
            {
                context.MailAccounts.Add(new MailAccount(DateTime.Now) { AccountName = "Office", SMTPServer = "smtp.test.example" });
                // Marking the file as schema 7 makes the next check treat it as older.
                context.VersionInfos.Single(v => v.Key == "SchemaVersion").Value = "7";
                context.SaveChanges();
                // Schema 8 added these columns.
                context.Database.ExecuteSqlCommand("ALTER TABLE [MailAccounts] DROP COLUMN [BounceFolder]");
                context.Database.ExecuteSqlCommand("ALTER TABLE [MailAccounts] DROP COLUMN [BouncePort]");
            }

            // The second check copies the file to a backup named after schema 7 and then migrates
            // it.
            Assert.True(MigrationLogic.CheckAndMigrate());

            Assert.True(File.Exists(Path.Combine(Folder, "ZenvaNoMailer.schema7.backup.db")));
            using (var context = new ZenvaNoMailerEntities())
            {
                Assert.Equal(MigrationLogic.CurrentSchemaVersion.ToString(), context.VersionInfos.Single(v => v.Key == "SchemaVersion").Value);
                MailAccount account = context.MailAccounts.Single();
                Assert.Equal("Office", account.AccountName);
                Assert.Equal("smtp.test.example", account.SMTPServer);
                // The row that existed before the columns were dropped gets INBOX and 993 after
                // migration.
                Assert.Equal("INBOX", account.BounceFolder);
                Assert.Equal(993, account.BouncePort);
            }
        }

        // Schema 7 moved an account's pause between sessions from SessionSecondsBetween to SessionDelayValue.
        [Fact]
        public void AnAccountFromBeforeSchema7KeepsItsPauseBetweenSessions()
        {
            Assert.True(MigrationLogic.CheckAndMigrate());
            using (var context = new ZenvaNoMailerEntities())
            {
                context.MailAccounts.Add(new MailAccount(DateTime.Now) { AccountName = "Office", SessionSecondsBetween = 30 });
                // Marked as schema 6 with the newer column dropped, so migration must recreate it
                // and carry over the 30.
                context.VersionInfos.Single(v => v.Key == "SchemaVersion").Value = "6";
                context.SaveChanges();
                context.Database.ExecuteSqlCommand("ALTER TABLE [MailAccounts] DROP COLUMN [SessionDelayValue]");
            }

            Assert.True(MigrationLogic.CheckAndMigrate());

            using (var context = new ZenvaNoMailerEntities())
                Assert.Equal(30, context.MailAccounts.Single().SessionDelayValue);
        }

        [Fact]
        public void MemberLazyLoadsItsListAndAddress()
        {
            Assert.True(MigrationLogic.CheckAndMigrate());
            int memberID;
            using (var context = new ZenvaNoMailerEntities())
            {
                MailingList list = context.MailingLists.Add(new MailingList("Customers", "Regulars"));
                MailingListAddress address = context.MailingListAddresses.Add(new MailingListAddress("ann@test.example", "Ann"));
                // The member is built from the list's and the address's IDs, which exist only
                // after this save.
                context.SaveChanges();
                MailingListMember member = context.MailingListMembers.Add(new MailingListMember(list.ID, address.ID));
                context.SaveChanges();
                memberID = member.ID;
            }

            using (var context = new ZenvaNoMailerEntities())
            {
                // Read in a new context with no Include, so the list and the address come from
                // lazy loading.
                MailingListMember member = context.MailingListMembers.Single(m => m.ID == memberID);
                Assert.Equal("Customers", member.MailingList.Name);
                Assert.Equal("ann@test.example", member.MailingListAddress.EmailAddress);
            }
        }
    }
}
