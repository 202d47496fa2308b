using System.Configuration;
using System.Data.Common;
using System.Data.SqlClient;
using System.Data.SQLite;
using System.IO;
using VirtualMailer.Helpers;
using VirtualMailer.Licensing;

namespace VirtualMailer.Models {
    public static class DbFactory {

        private static string _customDatabasePath = null;

        /// <summary>
        /// Path to the .db file that overrides the default. Only stored
        /// for licenses that allow more than one database (Agency); on every
        /// other license the value is ignored and CreateConnection() uses the
        /// LocalAppData default.
        /// </summary>
        public static string CustomDatabasePath {
            get {
                return _customDatabasePath;
            }
            set {
                //  Only a multi-database tier (Agency) may override the default path.
                if (LicenseManager.CurrentPolicy.MaxDatabases > 1) {
                    _customDatabasePath = value;
                }
            }
        }

        /// <summary>
        /// Determines if the system should use SQLite (False indicates SQL Server).
        /// Forced to True on single-database license tiers.
        /// </summary>
        public static bool IsSQLite {
            get {
                //  A single-database license is a local-install product: there is
                //  nothing to point the app at a network database server for.
                if (LicenseManager.CurrentPolicy.MaxDatabases <= 1) {
                    return true;
                }

                string provider = ConfigurationManager.AppSettings["DatabaseProvider"];
                // Only the exact value SQLServer, in any letter case, selects SQL Server; anything
                // else falls back to SQLite.
                if (!string.IsNullOrEmpty(provider) && provider.Equals("SQLServer", System.StringComparison.OrdinalIgnoreCase))
                    return false;

                //  Default is SQLite when no explicit DatabaseProvider key is set.
                return true;
            }
        }

        /// <summary>
        /// Returns the optimized connection. Dynamically routes to ZenvaNoMailer.db or SQL Server.
        /// </summary>
        public static DbConnection CreateConnection() { 

            //  Bound to LicenseManager.CurrentPolicy - only a multi-database tier
            //  is allowed to point the app at a SQL Server database.
            if (IsSQLite) {

                string dbFilePath;

                //  A multi-database tier (Agency) may override the default DB path;
                //  every other license, Unlicensed included, falls through to the
                //  LocalAppData default.
                if (LicenseManager.CurrentPolicy.MaxDatabases > 1 && !string.IsNullOrEmpty(CustomDatabasePath)) {
                    dbFilePath = CustomDatabasePath;
                    Logging.LogEntry("Using Agency Custom Database: " + dbFilePath, true);
                } else {
                    string dbFileName = "ZenvaNoMailer.db";
                    string folder = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), "ZenvaNoSoftware", "VirtualMailer");
                    // The folder must exist before SQLite can create the file; CreateDirectory
                    // also builds any missing parent folders.
                    if (!Directory.Exists(folder)) {
                        Directory.CreateDirectory(folder);
                    }
                    dbFilePath = Path.Combine(folder, dbFileName);
                }
                // Foreign Keys=True turns on SQLite foreign-key enforcement for this connection.
                return new SQLiteConnection("Data Source=" + dbFilePath + ";Foreign Keys=True;");

            } else {
                // If no ZenvaNoMailerEntities connection string is configured, the indexer returns
                // null and this line throws.
                var sqlConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["ZenvaNoMailerEntities"].ConnectionString);
                return sqlConnection;
            }
        }
    }
}
