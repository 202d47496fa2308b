/*
 * Keeps the application's database at the schema version this build expects, and seeds the bundled
 * HTML templates into it. CheckAndMigrate is the entry point. It creates a missing database and
 * stamps it with the current version. Otherwise it reads the stored "SchemaVersion" row, refuses a
 * database newer than the build, and asks the user before upgrading an older one. On SQLite an
 * upgrade moves the file to a backup, builds a fresh schema, adds each version's columns, copies
 * every known table back through an attached database and stamps the version again; on SQL Server
 * it runs one data update and stamps the version. The VersionInfo table holds both the schema
 * number and the last app version, each under a fixed key.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Data;
using System.Data.Common;
using System.Data.SQLite;
using System.Reflection;
using System.Windows.Forms;
using VirtualMailer.Models;
using Telerik.WinControls;

namespace VirtualMailer.Helpers
{
    public static class MigrationLogic
    {
        /// <summary>
        /// Current Database Schema Version supported by this code.
        /// Increment this when adding columns or tables.
        /// </summary>
        public const int CurrentSchemaVersion = 9; // 26.4.30 adds performance indexes for large mailing lists

        /// <summary>
        /// Returns true when this build can use the database: it was just created, it is already at
        /// CurrentSchemaVersion, or the migration succeeded. Returns false when the database is
        /// newer than the build, the user declines the upgrade, the migration fails or any step
        /// throws; the first two cases also call Application.Exit.
        /// </summary>
        public static bool CheckAndMigrate()
        {
            try
            {
                System.Version appVer = Common.AppVersion;
                // Stays 0 when no "SchemaVersion" row exists or it can't be read, so such a
                // database counts as older than every schema and the user is offered a migration.
                int dbSchemaVer = 0; // Default to 0 if not found (Legacy or New)
                bool doMigration = false;

                Logging.LogEntry($"Starting Database Version Check. App Version: {appVer}, Schema Version: {CurrentSchemaVersion}", true);

                // For SQLite, whether the file exists at this fixed local application data path
                // decides if a new database is built. PerformSQLiteMigration spells out the same
                // folder and file name separately, so the two must be changed together.
                if (DbFactory.IsSQLite && !File.Exists(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ZenvaNoSoftware", "VirtualMailer", "ZenvaNoMailer.db")))
                {
                    using (var ctx = new ZenvaNoMailerEntities())
                    {
                        Logging.LogEntry("SQLite Database file not found. Initializing new database...", true);
                        // force: true runs the initializer even if it already ran in this process.
                        // The tables come from the current model, so the database skips the
                        // step-by-step path and is stamped directly with CurrentSchemaVersion.
                        ctx.Database.Initialize(force: true);
                        // The indexes are added here as well, so a new database ends up with the
                        // same indexes as one migrated to schema 9.
                        EnsureSQLitePerformanceIndexes(ctx);

                        // Set new Schema Version and App Version
                        SetSchemaVersion(ctx, CurrentSchemaVersion);
                        UpdateAppVersionRecord(ctx, appVer);

                        Logging.LogEntry($"Database initialized with Schema Version {CurrentSchemaVersion}.", true);
                        return true;
                    }
                }

                using (var context = new ZenvaNoMailerEntities())
                {
                    // Always reached for SQL Server, and for SQLite only when the file exists;
                    // Database.Exists covers a SQL Server database that hasn't been created yet.
                    if (!context.Database.Exists())
                    {
                        Logging.LogEntry("Database does not exist. Initializing...", true);
                        context.Database.Initialize(force: true);
                        EnsureSQLitePerformanceIndexes(context);

                        // Set new Schema Version and App Version
                        SetSchemaVersion(context, CurrentSchemaVersion);
                        UpdateAppVersionRecord(context, appVer);

                        Logging.LogEntry($"Database initialized with Schema Version {CurrentSchemaVersion}.", true);
                        return true;
                    }

                    // Check Stored Version
                    try
                    {
                        // Check for SchemaVersion key
                        VersionInfo schemaInfo = context.VersionInfos.FirstOrDefault(v => v.Key == "SchemaVersion");

                        // A missing row leaves schemaInfo null and skips this block, so the value
                        // stays 0. A value that isn't a plain integer, such as "1.2.3", also gives
                        // 0: TryParse already writes 0 when it fails, and the assignment below
                        // repeats it.
                        if (schemaInfo != null && !int.TryParse(schemaInfo.Value, out dbSchemaVer))
                        {
                            // Might be an old AppVersion string
                            Logging.LogEntry($"Legacy version string detected: {schemaInfo.Value}. Treating as schema version 0.", true);
                            dbSchemaVer = 0;
                        }

                        // Always update AppVersion record for tracking purposes
                        UpdateAppVersionRecord(context, appVer);
                    }
                    catch (Exception ex)
                    {
                        // Covers a VersionInfo table that is missing or can't be read; treating it
                        // as schema 0 sends the database through the full migration.
                        dbSchemaVer = 0;
                        Logging.LogEntry("Could not read VersionInfo (Assuming schema version 0): " + ex.Message, true);
                    }

                    // The AppVersion row has already been written at this point, so it names this
                    // build even if the comparison below ends with a refusal or the user
                    // declining.
                    Logging.LogEntry($"Current DB Schema Version: {dbSchemaVer}. Required Schema Version: {CurrentSchemaVersion}.", true);

                    // There are three outcomes. An older database sets doMigration, and the prompt
                    // and migration then run after this context is disposed. An equal one falls
                    // through to return true. A newer one stops here.
                    if (dbSchemaVer < CurrentSchemaVersion)
                    {
                        // DB structure is older than code structure
                        doMigration = true;
                    }
                    else if (dbSchemaVer > CurrentSchemaVersion)
                    {
                        MessageBoxHelper.Show($"The Database Schema Version ({dbSchemaVer}) is higher than this Application ({CurrentSchemaVersion}) supports.\n\nPlease update your application.", "Application Outdated", MessageBoxButtons.OK, RadMessageIcon.Error);
                        // Application.Exit requests shutdown, and the false return tells the
                        // caller that this build can't use the database.
                        Application.Exit();
                        return false;
                    }
                }

                if (doMigration)
                {
                    // Example: a stored schema of 6 with CurrentSchemaVersion 9 shows "(6) ...
                    // (9)". Yes runs the migration from 6 to 9, and its result becomes this
                    // method's result.
                    if (MessageBoxHelper.Show($"Database Schema Version ({dbSchemaVer}) is older than required version ({CurrentSchemaVersion}).\n\nPerform Migration?", "Database Upgrade Required", MessageBoxButtons.YesNo, RadMessageIcon.Question) == DialogResult.Yes)
                    {
                        Logging.LogEntry("User accepted migration.", true);
                        return PerformMigration(dbSchemaVer, CurrentSchemaVersion);
                    }
                    else
                    {
                        Logging.LogEntry("User declined migration. Exiting application.", true);
                        // Declining leaves the database untouched and at its stored version.
                        Application.Exit();
                        return false;
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                // Any exception from the checks, or from a migration step that doesn't catch its
                // own errors (UpgradeSqlServer, for example), ends up here and is reported as a
                // version-check error.
                Common.DisplayAndLogException(ex, "Error checking database version.");
                return false;
            }
        }

        /// <summary>
        /// Picks the upgrade path by provider. SQLite rebuilds the file and reports its own success
        /// or failure. SQL Server returns true once UpgradeSqlServer finishes, and an exception
        /// from it propagates to CheckAndMigrate.
        /// </summary>
        private static bool PerformMigration(int fromSchemaVer, int toSchemaVer)
        {
            if (DbFactory.IsSQLite)
            {
                return PerformSQLiteMigration(fromSchemaVer, toSchemaVer);
            }

            using (var context = new ZenvaNoMailerEntities())
            {
                UpgradeSqlServer(context, fromSchemaVer, toSchemaVer);
                return true;
            }
        }

        /// <summary>
        /// Handles migration for SQLite: Backup -> Schema Reset -> Copy Data -> Restore Version
        /// </summary>
        private static bool PerformSQLiteMigration(int fromSchemaVer, int toSchemaVer)
        {
            try
            {
                Logging.LogEntry($"Starting SQLite Migration from schema {fromSchemaVer} to {toSchemaVer}.", true);

                string appFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ZenvaNoSoftware", "VirtualMailer");
                string originalDbPath = Path.Combine(appFolder, "ZenvaNoMailer.db");

                // With no file there is nothing to back up, so the method returns false without
                // showing any message.
                if (!File.Exists(originalDbPath))
                {
                    return false;
                }

                // 1. Backup
                string backupPath = Path.Combine(appFolder, $"ZenvaNoMailer.schema{fromSchemaVer}.backup.db");
                // Forces the finalizers of any unreleased objects to run, so file handles they
                // still hold on the database are let go before the file is moved.
                GC.Collect();
                GC.WaitForPendingFinalizers();

                // File.Move throws if the target already exists, so an earlier backup for the same
                // starting schema is deleted first. Only one backup per starting version is kept,
                // e.g. ZenvaNoMailer.schema6.backup.db.
                if (File.Exists(backupPath)) File.Delete(backupPath);

                try
                {
                    // Moving the file instead of copying it leaves the original path empty for the
                    // fresh schema built below. If the move fails with an IOException, the file
                    // stays where it was and false is returned with no message; other exception
                    // types reach the outer catch.
                    File.Move(originalDbPath, backupPath);
                }
                catch (IOException)
                {
                    return false;
                }

                // 2. Re-Init New Schema
                using (var newCtx = new ZenvaNoMailerEntities())
                {
                    newCtx.Database.Initialize(force: true); // uses CodeFirst to create tables per current model
                    // Each block adds the columns of one schema version. The tables were just
                    // built from the current model, so an ALTER can fail because the column is
                    // already there; such failures are only logged and the copy step still runs.
                    // The blocks are gated on toSchemaVer, not fromSchemaVer, so with a target of
                    // 9 every block runs whatever the starting version.
                    if (toSchemaVer >= 2)
                    {
                        try
                        {
                            newCtx.Database.ExecuteSqlCommand("ALTER TABLE [MailAccounts] ADD COLUMN [SMTPAuthDisplayName] NVARCHAR(255) NULL");
                            Logging.LogEntry("Applied Schema Version 2: Added SMTPAuthDisplayName column.", true);
                        }
                        catch (Exception addEx)
                        {
                            Logging.LogEntry("Schema Version 2 (SMTPAuthDisplayName) application failed (Column might exist): " + addEx.Message, true);
                        }
                    }
                    if (toSchemaVer >= 3)
                    {
                        try
                        {
                            newCtx.Database.ExecuteSqlCommand("ALTER TABLE [Campaigns] ADD COLUMN [MessageHTMLAltText] TEXT NULL");
                            Logging.LogEntry("Applied Schema Version 3: Added MessageHTMLAltText column to Campaigns.", true);
                        }
                        catch (Exception addEx)
                        {
                            Logging.LogEntry("Schema Version 3 (MessageHTMLAltText) application failed: " + addEx.Message, true);
                        }
                    }
                    if (toSchemaVer >= 4)
                    {
                        try
                        {
                            // SQLite requires a non-null default when adding a NOT NULL column,
                            // and the DEFAULT also gives every existing row its value.
                            newCtx.Database.ExecuteSqlCommand("ALTER TABLE [Campaigns] ADD COLUMN [AutoGenHTMLAltText] INTEGER NOT NULL DEFAULT 1");
                            Logging.LogEntry("Applied Schema Version 4: Added AutoGenHTMLAltText column to Campaigns.", true);
                        }
                        catch (Exception addEx)
                        {
                            Logging.LogEntry("Schema Version 4 (AutoGenHTMLAltText) application failed: " + addEx.Message, true);
                        }
                    }
                    if (toSchemaVer >= 5)
                    {
                        try
                        {
                            // These three statements share one try, so if the first fails the
                            // other two are not attempted. The version 7 block wraps each column
                            // in its own try instead.
                            newCtx.Database.ExecuteSqlCommand("ALTER TABLE [Campaigns] ADD COLUMN [UnsubscribePrefixText] NVARCHAR(2048) NULL");
                            newCtx.Database.ExecuteSqlCommand("ALTER TABLE [Campaigns] ADD COLUMN [UnsubscribeAppendTextLinked] NVARCHAR(2048) NULL");
                            newCtx.Database.ExecuteSqlCommand("ALTER TABLE [Campaigns] ADD COLUMN [CreatedByTaglineEnabled] INTEGER NOT NULL DEFAULT 0");
                            Logging.LogEntry("Applied Schema Version 5: Added Unsubscribe and Tagline columns to Campaigns.", true);
                        }
                        catch (Exception addEx)
                        {
                            Logging.LogEntry("Schema Version 5 application failed: " + addEx.Message, true);
                        }
                    }
                    if (toSchemaVer >= 6)
                    {
                        try
                        {
                            newCtx.Database.ExecuteSqlCommand("ALTER TABLE [Templates] ADD COLUMN [SystemTemplate] INTEGER NOT NULL DEFAULT 1");
                            Logging.LogEntry("Applied Schema Version 6: Added SystemTemplate column to Templates.", true);
                        }
                        catch (Exception addEx)
                        {
                            Logging.LogEntry("Schema Version 6 (SystemTemplate) application failed: " + addEx.Message, true);
                        }
                    }
                    if (toSchemaVer >= 7)
                    {
                        try
                        {
                            // The default of 10 is the value the fromSchemaVer < 7 backfill looks
                            // for after the copy.
                            newCtx.Database.ExecuteSqlCommand("ALTER TABLE [MailAccounts] ADD COLUMN [SessionDelayValue] INTEGER NOT NULL DEFAULT 10");
                        }
                        catch (Exception addEx)
                        {
                            Logging.LogEntry("Schema Version 7 (SessionDelayValue) application failed: " + addEx.Message, true);
                        }

                        try
                        {
                            newCtx.Database.ExecuteSqlCommand("ALTER TABLE [MailAccounts] ADD COLUMN [SessionDelayUnit] INTEGER NOT NULL DEFAULT 0");
                        }
                        catch (Exception addEx)
                        {
                            Logging.LogEntry("Schema Version 7 (SessionDelayUnit) application failed: " + addEx.Message, true);
                        }

                        try
                        {
                            newCtx.Database.ExecuteSqlCommand("ALTER TABLE [MailAccounts] ADD COLUMN [PreventSleepWhileSending] INTEGER NOT NULL DEFAULT 0");
                        }
                        catch (Exception addEx)
                        {
                            Logging.LogEntry("Schema Version 7 (PreventSleepWhileSending) application failed: " + addEx.Message, true);
                        }

                        try
                        {
                            newCtx.Database.ExecuteSqlCommand("ALTER TABLE [MailAccounts] ADD COLUMN [SerializeSharedSmtpIdentity] INTEGER NOT NULL DEFAULT 1");
                        }
                        catch (Exception addEx)
                        {
                            Logging.LogEntry("Schema Version 7 (SerializeSharedSmtpIdentity) application failed: " + addEx.Message, true);
                        }
                    }
                    if (toSchemaVer >= 8)
                    {
                        // ApplySQLiteColumn wraps each column in its own try, so one column that
                        // already exists doesn't stop the rest of the version 8 list.
                        ApplySQLiteColumn(newCtx, "MailAccounts", "BounceProcessingEnabled", "INTEGER NOT NULL DEFAULT 0", "Schema Version 8");
                        ApplySQLiteColumn(newCtx, "MailAccounts", "ReturnPathAddress", "NVARCHAR(255) NULL", "Schema Version 8");
                        ApplySQLiteColumn(newCtx, "MailAccounts", "BounceProtocol", "INTEGER NOT NULL DEFAULT 0", "Schema Version 8");
                        ApplySQLiteColumn(newCtx, "MailAccounts", "BounceServer", "NVARCHAR(255) NULL", "Schema Version 8");
                        ApplySQLiteColumn(newCtx, "MailAccounts", "BouncePort", "INTEGER NOT NULL DEFAULT 993", "Schema Version 8");
                        ApplySQLiteColumn(newCtx, "MailAccounts", "BounceUseSSL", "INTEGER NOT NULL DEFAULT 1", "Schema Version 8");
                        ApplySQLiteColumn(newCtx, "MailAccounts", "BounceUser", "NVARCHAR(255) NULL", "Schema Version 8");
                        ApplySQLiteColumn(newCtx, "MailAccounts", "BouncePassword", "NVARCHAR(255) NULL", "Schema Version 8");
                        ApplySQLiteColumn(newCtx, "MailAccounts", "BounceFolder", "NVARCHAR(255) NULL", "Schema Version 8");
                        ApplySQLiteColumn(newCtx, "MailAccounts", "LeaveMessagesOnServer", "INTEGER NOT NULL DEFAULT 1", "Schema Version 8");
                        ApplySQLiteColumn(newCtx, "SentMessages", "BounceDetected", "INTEGER NULL", "Schema Version 8");
                        ApplySQLiteColumn(newCtx, "SentMessages", "BounceDate", "DATETIME NULL", "Schema Version 8");
                        ApplySQLiteColumn(newCtx, "SentMessages", "BounceCommonType", "NVARCHAR(100) NULL", "Schema Version 8");
                        ApplySQLiteColumn(newCtx, "SentMessages", "BounceDetailedType", "NVARCHAR(100) NULL", "Schema Version 8");
                        ApplySQLiteColumn(newCtx, "SentMessages", "BounceReason", "TEXT NULL", "Schema Version 8");
                        ApplySQLiteColumn(newCtx, "SentMessages", "BounceRemoteId", "NVARCHAR(255) NULL", "Schema Version 8");
                        ApplySQLiteColumn(newCtx, "SentMessages", "ReturnPathUsed", "NVARCHAR(255) NULL", "Schema Version 8");

                        try
                        {
                            // IF NOT EXISTS turns the table and index creation into no-ops when
                            // the model already built them; the same index is also requested by
                            // EnsureSQLitePerformanceIndexes.
                            newCtx.Database.ExecuteSqlCommand(@"
                                CREATE TABLE IF NOT EXISTS [BounceEvents] (
                                    [ID] INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                                    [MailAccountID] INTEGER NULL,
                                    [SentMessageID] INTEGER NULL,
                                    [OriginalMailingListAddressID] INTEGER NULL,
                                    [RecipientEmail] NVARCHAR(255) NOT NULL,
                                    [NormalizedRecipientEmail] NVARCHAR(255) NOT NULL,
                                    [TrackingID] NVARCHAR(255) NULL,
                                    [CommonType] NVARCHAR(100) NULL,
                                    [DetailedType] NVARCHAR(100) NULL,
                                    [Description] TEXT NULL,
                                    [DiagnosticCode] NVARCHAR(255) NULL,
                                    [DiagnosticCodeType] NVARCHAR(255) NULL,
                                    [Action] NVARCHAR(100) NULL,
                                    [RemoteMessageId] NVARCHAR(255) NULL,
                                    [RemoteMailboxUid] NVARCHAR(255) NULL,
                                    [EventDate] DATETIME NULL,
                                    [ProcessedDate] DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
                                    [IsSuppressionEvent] INTEGER NOT NULL DEFAULT 0,
                                    [RawBounceMime] TEXT NULL
                                )");
                            newCtx.Database.ExecuteSqlCommand("CREATE INDEX IF NOT EXISTS [IX_BounceEvents_NormalizedRecipientEmail] ON [BounceEvents] ([NormalizedRecipientEmail])");
                            Logging.LogEntry("Applied Schema Version 8: Added bounce configuration and BounceEvents table.", true);
                        }
                        catch (Exception addEx)
                        {
                            Logging.LogEntry("Schema Version 8 (BounceEvents) application failed: " + addEx.Message, true);
                        }
                    }

                    // 3. Copy Data from Backup
                    Logging.LogEntry("Copying Data...", true);
                    // The copy runs after every schema change, so the destination column list that
                    // CopyTable reads already includes the added columns. Unlike the ALTERs, a
                    // failure here propagates to the outer catch and the migration is reported as
                    // failed, with the backup file still in place.
                    CopySQLiteData(backupPath, newCtx);
                    // The copied accounts of a schema older than 7 get their pause from
                    // SessionSecondsBetween.
                    if (fromSchemaVer < 7)
                    {
                        try
                        {
                            // Example: an old account with SessionSecondsBetween 30 was copied
                            // with SessionDelayValue 10 from the copy defaults and now gets 30.
                            // With 0 or NULL the CASE gives 10, so the row keeps 10. With exactly
                            // 10 the WHERE skips the row because it already matches. Rows whose
                            // SessionDelayValue isn't 10 are left alone.
                            newCtx.Database.ExecuteSqlCommand(@"
                                UPDATE [MailAccounts]
                                SET [SessionDelayValue] = CASE
                                    WHEN IFNULL([SessionSecondsBetween], 0) > 0 THEN [SessionSecondsBetween]
                                    ELSE 10
                                END
                                WHERE [SessionDelayValue] = 10
                                  AND IFNULL([SessionSecondsBetween], 0) <> 10");
                            Logging.LogEntry("Applied Schema Version 7: Added enhanced mail account throttle columns.", true);
                        }
                        catch (Exception backfillEx)
                        {
                            Logging.LogEntry("Schema Version 7 backfill application failed: " + backfillEx.Message, true);
                        }
                    }
                    if (toSchemaVer >= 9)
                    {
                        // Runs after the copy, so a unique index that the copied rows violate
                        // fails here and is only logged, while the copied data stays.
                        EnsureSQLitePerformanceIndexes(newCtx);
                    }

                    // 4. Restore/Update Version
                    SetSchemaVersion(newCtx, toSchemaVer);
                    UpdateAppVersionRecord(newCtx, Common.AppVersion); // Restore current app version
                }

                // The success message depends only on no exception reaching the catch below.
                // Failed ALTERs, indexes or version stamps are logged above and don't prevent it.
                MessageBoxHelper.Show("Database migration completed successfully!", "Migration", MessageBoxButtons.OK, RadMessageIcon.Info);
                return true;
            }
            catch (Exception ex)
            {
                // Returns false with the original data still at the backup path; the file at the
                // original path holds whatever was written before the failure.
                Common.DisplayAndLogException(ex, "Migration Failed.");
                return false;
            }
        }

        /// <summary>
        /// Copies rows from the backup file into the new database by attaching the backup to the
        /// destination connection as SourceDB, so each table's copy is one INSERT ... SELECT across
        /// the two schemas. Foreign key checks are off during the copy and are turned back on
        /// afterwards. The attachment is removed even when a table copy throws.
        /// </summary>
        private static void CopySQLiteData(string sourceDbPath, ZenvaNoMailerEntities destinationContext)
        {
            using (var conn = new SQLiteConnection($"Data Source={sourceDbPath};Version=3;"))
            {
                conn.Open();

                // Get underlying DbConnection from the destination context to share the connection if possible,
                // or just open new connection as the destination context is not currently writing.
                DbConnection destConn = destinationContext.Database.Connection;
                if (destConn.State != ConnectionState.Open) destConn.Open();

                // Attach source logic once
                DbCommand attachCmd = destConn.CreateCommand();
                // Single quotes in the path are doubled so the path stays a valid SQL string
                // literal, e.g. a folder named it's becomes 'it''s'.
                attachCmd.CommandText = $"ATTACH DATABASE '{sourceDbPath.Replace("'", "''")}' AS SourceDB;";
                attachCmd.ExecuteNonQuery();

                // Each default value below is raw SQL placed into the SELECT list, so text needs
                // its own quotes ('INBOX') and NULL is the keyword. The defaults fill columns that
                // the destination has but the backup table lacks. Most match the DEFAULTs of the
                // ALTERs above, e.g. BouncePort 993, but Templates.SystemTemplate is 0 here
                // against 1 in the ALTER, so templates copied from a pre-version-6 backup arrive
                // as user templates.
                try
                {
                    // Defaults for newer columns (to prevent NULL errors on Not Null columns)
                    Dictionary<string, Dictionary<string, string>> defaultColumnValues = new Dictionary<string, Dictionary<string, string>>
            {
                { "MailAccounts", new Dictionary<string, string> 
                    { 
                        { "TrackingEnabled", "0" }, 
                        { "TrackingUrl", "NULL" }, 
                        { "TrackingPixelScriptName", "'pixel_tracking.php'" },
                        { "UnsubscribeScriptName", "'unsubscribe.php'" },
                        { "FTPHost", "NULL" },
                        { "FTPPort", "21" },
                        { "FTPUser", "NULL" },
                        { "FTPPassword", "NULL" },
                        { "FTPProtocol", "2" },
                        { "FTPWebRoot", "NULL" },
                        { "SessionDelayValue", "10" },
                        { "SessionDelayUnit", "0" },
                        { "PreventSleepWhileSending", "0" },
                        { "SerializeSharedSmtpIdentity", "1" },
                        { "BounceProcessingEnabled", "0" },
                        { "ReturnPathAddress", "NULL" },
                        { "BounceProtocol", "0" },
                        { "BounceServer", "NULL" },
                        { "BouncePort", "993" },
                        { "BounceUseSSL", "1" },
                        { "BounceUser", "NULL" },
                        { "BouncePassword", "NULL" },
                        { "BounceFolder", "'INBOX'" },
                        { "LeaveMessagesOnServer", "1" }
                    } 
                },
                { "Campaigns", new Dictionary<string, string> 
                    {
                        { "TrackingEnabled", "0" }, { "UnsubscribeEnabled", "0" },
                        { "MessageCCAddress", "NULL" }, { "MessageCCName", "NULL" },
                        { "MessageBCCAddress", "NULL" }, { "MessageBCCName", "NULL" },
                        { "MessageHTMLAltText", "NULL" }, { "AutoGenHTMLAltText", "1" },
                        { "UnsubscribePrefixText", "NULL" }, { "UnsubscribeAppendTextLinked", "NULL" },
                        { "CreatedByTaglineEnabled", "0" }
                    }
                },
                { "MailingListMembers", new Dictionary<string, string>
                    {
                        { "UnsubscribedFromSentMessageId", "NULL" }
                    }
                },
                { "SentMessages", new Dictionary<string, string>
                    {
                        { "BounceDetected", "NULL" }, { "BounceDate", "NULL" },
                        { "BounceCommonType", "NULL" }, { "BounceDetailedType", "NULL" },
                        { "BounceReason", "NULL" }, { "BounceRemoteId", "NULL" },
                        { "ReturnPathUsed", "NULL" }
                    }
                },
                { "Templates", new Dictionary<string, string>
                    {
                        { "SystemTemplate", "0" }
                    }
                }
            };

                    // Explicit ordered list to satisfy Foreign Key constraints
                    string[] tablesToCopy = new[] {
        "MailAccounts", "Campaigns", "CampaignImages", "CampaignPasses", 
        "MailingLists", "MailingListAddresses", "MailingListMembers", 
        "SentMessages", "FileAttachments", "RecurrenceExceptions", 
        "CampaignListsSelecteds", "TrackingLogs", "BounceEvents",
        "Templates", "TemplateAttachments"
    };

                    // Disable FK checks to be safe during bulk insert
                    DbCommand fkOff = destConn.CreateCommand();
                    fkOff.CommandText = "PRAGMA foreign_keys = OFF;";
                    fkOff.ExecuteNonQuery();

                    foreach (string tableName in tablesToCopy)
                    {
                        Dictionary<string, string> defaults = null;
                        // A table with no entry gets null defaults, so only the columns present in
                        // both databases are copied.
                        if (defaultColumnValues.ContainsKey(tableName))
                        {
                            defaults = defaultColumnValues[tableName];
                        }

                        CopyTable(destConn, tableName, "SourceDB", defaults);
                    }

                    // Re-enable FK
                    DbCommand fkOn = destConn.CreateCommand();
                    fkOn.CommandText = "PRAGMA foreign_keys = ON;";
                    fkOn.ExecuteNonQuery();
                }
                finally
                {
                    // Detach always, even if error
                    DbCommand detachCmd = destConn.CreateCommand();
                    // Detaching releases the backup file from this connection.
                    detachCmd.CommandText = $"DETACH DATABASE SourceDB;";
                    detachCmd.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Builds one INSERT ... SELECT for a table by walking the destination columns. Example: an
        /// old Campaigns table without AutoGenHTMLAltText, with the defaults above, yields INSERT
        /// INTO main.Campaigns ([ID], ..., [AutoGenHTMLAltText]) SELECT [ID], ..., 1 FROM
        /// SourceDB.Campaigns. Backup columns that the new table lacks are dropped.
        /// </summary>
        private static void CopyTable(DbConnection conn, string tableName, string sourceSchema, Dictionary<string, string> defaults)
        {
            try
            {
                // 1. Get Source Columns (Source Schema)
                DbCommand getCols = conn.CreateCommand();
                getCols.CommandText = $"PRAGMA {sourceSchema}.table_info({tableName});";
                DbDataReader reader = getCols.ExecuteReader();
                // Matching ignores case, as SQLite does for column names.
                HashSet<string> sourceColumns = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                while (reader.Read()) sourceColumns.Add(reader["name"].ToString());
                reader.Close();

                if (sourceColumns.Count == 0) return; // Table might not exist in old backup

                // 2. Get Destination Columns (Main Schema)
                getCols.CommandText = $"PRAGMA main.table_info({tableName});";
                reader = getCols.ExecuteReader();
                // The destination's column order drives both lists, so each insertCols entry lines
                // up with the selectCols entry at the same position.
                List<string> destColumns = new List<string>();
                while (reader.Read()) destColumns.Add(reader["name"].ToString());
                reader.Close();

                // 3. Build Column Lists
                List<string> insertCols = new List<string>();
                List<string> selectCols = new List<string>();

                foreach (string col in destColumns)
                {
                    if (sourceColumns.Contains(col))
                    {
                        insertCols.Add($"[{col}]");
                        selectCols.Add($"[{col}]");
                    }
                    else if (defaults != null && defaults.ContainsKey(col))
                    {
                        // The default literal takes the column's place in the SELECT, so every
                        // copied row gets the same value for it.
                        insertCols.Add($"[{col}]");
                        // Add CAST/Literal for default value
                        selectCols.Add(defaults[col]);
                    }
                    // else: neither in source nor defaults, skip insert (nullable or has DB default)
                }

                // Happens when none of the destination columns appear in the backup or in the
                // defaults, including when the destination table doesn't exist and table_info
                // returns nothing.
                if (insertCols.Count == 0) return;

                string colsString = string.Join(", ", insertCols);
                string selectString = string.Join(", ", selectCols);

                DbCommand cmd = conn.CreateCommand();
                // ID columns are copied like any other column, so primary key values keep their
                // numbers and references between the copied tables still match.
                cmd.CommandText = $"INSERT INTO main.{tableName} ({colsString}) SELECT {selectString} FROM {sourceSchema}.{tableName};";
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                // A failed table is logged and the error is passed on, so the migration reports
                // failure.
                Logging.LogEntry($"Error copying table {tableName}: {ex.Message}", true);
                // throw; passes on the same exception with its stack trace intact, up through
                // CopySQLiteData to PerformSQLiteMigration's catch.
                throw;
            }
        }

        /// <summary>
        /// Each check compares against fromSchemaVer, so a database at schema 5 logs the steps for
        /// 6 through 9. Only the version 6 step changes data; the columns and indexes of the other
        /// versions are not created here, and the method then stamps toSchemaVer.
        /// </summary>
        private static void UpgradeSqlServer(ZenvaNoMailerEntities context, int fromSchemaVer, int toSchemaVer)
        {
            Logging.LogEntry($"SQL Server migration from schema {fromSchemaVer} to {toSchemaVer}.", true);

            if (fromSchemaVer < 2)
            {
                Logging.LogEntry("SQL Server Schema Version 2: Schema changes are handled via DACPAC deployment. Updating Version Info only.", true);
            }

            if (fromSchemaVer < 3)
            {
                Logging.LogEntry("SQL Server Schema Version 3: Added MessageHTMLAltText column (Handled via DACPAC). Updating Version Info.", true);
            }

            if (fromSchemaVer < 4)
            {
                Logging.LogEntry("SQL Server Schema Version 4: Added AutoGenHTMLAltText column (Handled via DACPAC). Updating Version Info.", true);
            }

            if (fromSchemaVer < 5)
            {
                Logging.LogEntry("SQL Server Schema Version 5: Added Unsubscribe and Tagline columns (Handled via DACPAC). Updating Version Info.", true);
            }

            if (fromSchemaVer < 6)
            {
                Logging.LogEntry("SQL Server Schema Version 6: Aligning existing templates to user templates before system template reseed.", true);
                // The sys.columns check skips the update when Templates has no SystemTemplate
                // column; otherwise every template becomes a user template. EnsureSystemTemplates
                // flags as system again each one whose name matches a bundled template.
                context.Database.ExecuteSqlCommand(@"
                    IF EXISTS (
                        SELECT 1 FROM sys.columns
                        WHERE Name = N'SystemTemplate'
                          AND Object_ID = OBJECT_ID(N'[dbo].[Templates]')
                    )
                    BEGIN
                        UPDATE [dbo].[Templates]
                        SET [SystemTemplate] = 0
                    END");
            }

            if (fromSchemaVer < 7)
            {
                Logging.LogEntry("SQL Server Schema Version 7: Added enhanced mail account throttle fields (Handled via DACPAC/script deployment). Updating Version Info.", true);
            }

            if (fromSchemaVer < 8)
            {
                Logging.LogEntry("SQL Server Schema Version 8: Added bounce mailbox configuration, BounceEvents table, and sent message bounce summary fields (Handled via SQL project deployment/script). Updating Version Info.", true);
            }

            if (fromSchemaVer < 9)
            {
                Logging.LogEntry("SQL Server Schema Version 9: Added performance indexes for large contact and list datasets (Handled via SQL project deployment/script). Updating Version Info.", true);
            }

            // An exception from the update above propagates before this line, so the version isn't
            // stamped when that update fails.
            SetSchemaVersion(context, toSchemaVer);
            UpdateAppVersionRecord(context, Common.AppVersion);
            Logging.LogEntry($"SQL Server successfully aligned to schema {toSchemaVer}.", true);
        }

        /// <summary>
        /// Each index uses IF NOT EXISTS and its own try, so running this on a database that
        /// already has some of them (both the new-database path and the schema 9 migration call it)
        /// only adds the missing ones. The two UNIQUE indexes fail on duplicate e-mail addresses or
        /// duplicate list/address pairs; the failure is logged and the remaining indexes are still
        /// attempted.
        /// </summary>
        private static void EnsureSQLitePerformanceIndexes(ZenvaNoMailerEntities context)
        {
            EnsureSQLiteIndex(context,
                "CREATE UNIQUE INDEX IF NOT EXISTS [IX_MailingListAddresses_EmailAddress] ON [MailingListAddresses] ([EmailAddress])",
                "IX_MailingListAddresses_EmailAddress");
            EnsureSQLiteIndex(context,
                "CREATE INDEX IF NOT EXISTS [IX_MailingListAddresses_Last_First_ID] ON [MailingListAddresses] ([Last], [First], [ID])",
                "IX_MailingListAddresses_Last_First_ID");
            EnsureSQLiteIndex(context,
                "CREATE INDEX IF NOT EXISTS [IX_FK_MailingListAddressesMailingListMembers] ON [MailingListMembers] ([MailingListAddressID])",
                "IX_FK_MailingListAddressesMailingListMembers");
            EnsureSQLiteIndex(context,
                "CREATE INDEX IF NOT EXISTS [IX_FK_MailingListsMailingListMembers] ON [MailingListMembers] ([MailingListID])",
                "IX_FK_MailingListsMailingListMembers");
            EnsureSQLiteIndex(context,
                "CREATE UNIQUE INDEX IF NOT EXISTS [uq_MailListMember] ON [MailingListMembers] ([MailingListID], [MailingListAddressID])",
                "uq_MailListMember");
            EnsureSQLiteIndex(context,
                "CREATE INDEX IF NOT EXISTS [IX_BounceEvents_NormalizedRecipientEmail] ON [BounceEvents] ([NormalizedRecipientEmail])",
                "IX_BounceEvents_NormalizedRecipientEmail");
        }

        /// <summary>
        /// Failures are logged and not thrown, so a missing index doesn't stop the caller.
        /// </summary>
        private static void EnsureSQLiteIndex(ZenvaNoMailerEntities context, string sql, string indexName)
        {
            try
            {
                context.Database.ExecuteSqlCommand(sql);
                Logging.LogEntry($"Ensured SQLite index {indexName}.", true);
            }
            catch (Exception ex)
            {
                Logging.LogEntry($"SQLite index {indexName} could not be created: {ex.Message}", true);
            }
        }

        /// <summary>
        /// The table, column and definition go into the ALTER text exactly as given. A failure,
        /// such as a column that already exists, is logged and not thrown.
        /// </summary>
        private static void ApplySQLiteColumn(ZenvaNoMailerEntities context, string tableName, string columnName, string columnDefinition, string schemaLabel)
        {
            try
            {
                context.Database.ExecuteSqlCommand($"ALTER TABLE [{tableName}] ADD COLUMN [{columnName}] {columnDefinition}");
                Logging.LogEntry($"{schemaLabel}: Added {tableName}.{columnName}.", true);
            }
            catch (Exception ex)
            {
                Logging.LogEntry($"{schemaLabel} ({tableName}.{columnName}) application failed: {ex.Message}", true);
            }
        }

        /// <summary>
        /// Matches the HTML resources of the VirtualMailer.Templates assembly against the Templates
        /// table by name. A missing template is added. An existing one is rewritten when its HTML
        /// differs, when it isn't flagged as system, or when its stored preview differs, and its
        /// attachments are then replaced. Any exception ends the whole run and is only logged, so
        /// templates handled before it stay saved.
        /// </summary>
        public static void EnsureSystemTemplates(ZenvaNoMailerEntities context)
        {
            try
            {
                var assembly = Assembly.Load("VirtualMailer.Templates");
                var resourceNames = assembly.GetManifestResourceNames();

                // ALWAYS scan all resources to find templates
                var htmlResources = resourceNames
                    .Where(r => r.EndsWith(".html", StringComparison.OrdinalIgnoreCase) ||
                                r.EndsWith(".htm", StringComparison.OrdinalIgnoreCase))
                    .ToList();

                foreach (var resourcePath in htmlResources)
                {
                    // Expected format: Namespace.Templates.TemplateName.index.html
                    // or Namespace.Templates.TemplateName.TemplateName.html
                    var parts = resourcePath.Split('.');

                    if (parts.Length >= 3)
                    {
                        // Takes the third-from-last segment, e.g.
                        // "VirtualMailer.Templates.Templates.Newsletter.index.html" splits into
                        // six parts and gives "Newsletter".
                        string templateName = parts[parts.Length - 3];
                        string htmlContent = GetResourceString(assembly, resourcePath);

                        // Attachments are all the other resources whose names start with this
                        // fixed prefix, e.g.
                        // "VirtualMailer.Templates.Templates.Newsletter.logo.png".
                        string prefix = $"VirtualMailer.Templates.Templates.{templateName}.";
                        var attachmentResources = resourceNames
                            .Where(r => r.StartsWith(prefix) && r != resourcePath)
                            .ToList();

                        var previewResource = attachmentResources
                            .FirstOrDefault(a => a.EndsWith("preview.png", StringComparison.OrdinalIgnoreCase) ||
                                                 a.EndsWith("preview.jpg", StringComparison.OrdinalIgnoreCase));

                        var template = context.Templates.FirstOrDefault(t => t.Name == templateName);
                        bool isNew = template == null;
                        bool contentChanged = false;
                        // True when a template with the same name already exists as a user
                        // template; it gets overwritten with the bundled HTML and flagged as
                        // system.
                        bool promotedToSystemTemplate = template != null && !template.SystemTemplate;
                        bool previewChanged = false;

                        if (!isNew && previewResource != null)
                        {
                            // Both sides are compared after NormalizePreviewBytes, since the
                            // stored preview was saved in normalized form below. A preview that
                            // was never stored (null) counts as changed.
                            byte[] installerPreview = TemplatePreviewTileHelper.NormalizePreviewBytes(
                                GetResourceBytes(assembly, previewResource));
                            byte[] existingPreview = template.PreviewImage;
                            previewChanged = existingPreview == null || !installerPreview.SequenceEqual(existingPreview);
                        }

                        if (!isNew)
                        {
                            if (template.ContentHTML != htmlContent)
                            {
                                contentChanged = true;
                                Logging.LogEntry($"Updating System Template: {templateName}", true);
                            }

                            if (promotedToSystemTemplate)
                            {
                                contentChanged = true;
                                Logging.LogEntry($"Flagging template as system template: {templateName}", true);
                            }

                            if (previewChanged)
                            {
                                contentChanged = true;
                                Logging.LogEntry($"Updating System Template Preview: {templateName}", true);
                            }
                        }
                        else
                        {
                            Logging.LogEntry($"Seeding New System Template: {templateName}", true);
                        }

                        // An existing template with no change is skipped completely, attachments
                        // included.
                        if (isNew || contentChanged)
                        {
                            byte[] previewBytes = null;

                            if (previewResource != null)
                            {
                                previewBytes = TemplatePreviewTileHelper.NormalizePreviewBytes(
                                    GetResourceBytes(assembly, previewResource));
                                // The preview goes into PreviewImage and is removed from the list
                                // here so it isn't also saved as an attachment.
                                attachmentResources.Remove(previewResource);
                            }

                            if (isNew)
                            {
                                template = new Template
                                {
                                    Name = templateName,
                                    Description = "System Template",
                                    SystemTemplate = true,
                                    CreatedDate = DateTime.Now
                                };
                                context.Templates.Add(template);
                            }

                            // SystemTemplate is set for both new and existing templates, which is
                            // how a same-named user template becomes a system one.
                            template.ContentHTML = htmlContent;
                            template.ModifiedDate = DateTime.Now;
                            template.SystemTemplate = true;

                            if (previewBytes != null)
                            {
                                template.PreviewImage = previewBytes;
                            }

                            // Save template first to get ID for attachments
                            context.SaveChanges();

                            // Handle Attachments: Remove old system attachments if updating
                            var existingAttachments = context.TemplateAttachments.Where(ta => ta.TemplateID == template.ID).ToList();
                            // Every attachment with this template ID is removed, whatever its
                            // origin, and the bundled set added below takes its place.
                            context.TemplateAttachments.RemoveRange(existingAttachments);

                            foreach (var attRes in attachmentResources)
                            {
                                // Example: "VirtualMailer.Templates.Templates.Newsletter.logo.png"
                                // becomes "logo.png", which is used as both the FileName and the
                                // ContentID.
                                string fileName = attRes.Replace(prefix, "");
                                var att = new TemplateAttachment
                                {
                                    TemplateID = template.ID,
                                    FileName = fileName,
                                    ContentID = fileName,
                                    Content = GetResourceBytes(assembly, attRes)
                                };
                                context.TemplateAttachments.Add(att);
                            }
                            // The removals and additions are saved together in this second
                            // SaveChanges.
                            context.SaveChanges();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logging.LogEntry("Error seeding templates: " + ex.Message, true);
            }
        }

        /// <summary>
        /// Reads a resource as text with StreamReader's default UTF-8 decoding, which also honors a
        /// byte-order mark. An unknown name throws, and the exception ends EnsureSystemTemplates in
        /// its catch.
        /// </summary>
        private static string GetResourceString(Assembly assembly, string resourceName)
        {
            using (var stream = assembly.GetManifestResourceStream(resourceName))
            {
                if (stream == null) throw new Exception($"Resource not found: {resourceName}");
                using (var reader = new StreamReader(stream)) { return reader.ReadToEnd(); }
            }
        }

        /// <summary>
        /// Reads a resource as raw bytes, which are used for attachments and preview images. An
        /// unknown name throws, just as in GetResourceString.
        /// </summary>
        private static byte[] GetResourceBytes(Assembly assembly, string resourceName)
        {
            using (var stream = assembly.GetManifestResourceStream(resourceName))
            {
                if (stream == null) throw new Exception($"Resource not found: {resourceName}");
                using (var ms = new MemoryStream())
                {
                    stream.CopyTo(ms);
                    return ms.ToArray();
                }
            }
        }

        /// <summary>
        /// Inserts or updates the "SchemaVersion" row as a decimal string, the form that
        /// CheckAndMigrate parses back with int.TryParse. A failure is shown and logged but not
        /// thrown, so callers carry on; the old value then stays, and the next start compares
        /// against it again.
        /// </summary>
        private static void SetSchemaVersion(ZenvaNoMailerEntities context, int version)
        {
            try
            {
                var existing = context.VersionInfos.FirstOrDefault(v => v.Key == "SchemaVersion");
                if (existing == null)
                {
                    existing = new VersionInfo { Key = "SchemaVersion", Value = version.ToString(), AppliedUtc = DateTime.UtcNow };
                    context.VersionInfos.Add(existing);
                }
                else
                {
                    existing.Value = version.ToString();
                    existing.AppliedUtc = DateTime.UtcNow;
                }
                context.SaveChanges();
                Logging.LogEntry($"Schema version set to {version}.", true);
            }
            catch (Exception ex)
            {
                Common.DisplayAndLogException(ex, "Failed to set schema version.");
            }
        }

        private static void UpdateAppVersionRecord(ZenvaNoMailerEntities context, Version appVersion)
        {
            try
            {
                // Track the app version separately in the VersionInfo table
                var existing = context.VersionInfos.FirstOrDefault(v => v.Key == "AppVersion");
                if (existing == null)
                {
                    existing = new VersionInfo { Key = "AppVersion", Value = appVersion.ToString(), AppliedUtc = DateTime.UtcNow };
                    context.VersionInfos.Add(existing);
                }
                else
                {
                    existing.Value = appVersion.ToString();
                    existing.AppliedUtc = DateTime.UtcNow;
                }
                context.SaveChanges();
                Logging.LogEntry($"App version recorded: {appVersion}", true);
            }
            catch (Exception ex)
            {
                // Do not fail migration if app version tracking fails, just log it
                Logging.LogEntry("Warning: Could not update app version record: " + ex.Message, true);
            }
        }
    }
}
