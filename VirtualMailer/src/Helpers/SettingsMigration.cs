/*
 * Imports user settings from the previous version once, when the UpgradeRequired setting is true,
 * and then clears and saves that flag. On any failure it logs the error and still clears the flag,
 * so later startups use default settings instead of retrying the import.
 */
using System;
using System.Configuration;
using VirtualMailer.Properties;

namespace VirtualMailer.Helpers
{
    /// <summary>
    /// Applies WinForms user-settings upgrades in a safe, isolated way during startup.
    /// </summary>
    internal static class SettingsMigration
    {
        internal static void UpgradeUserSettingsIfRequired()
        {
            if (!Settings.Default.UpgradeRequired)
            {
                return;
            }

            try
            {
                Logging.LogEntry("User settings upgrade required. Attempting to import settings from the previous version.", true);
                Settings.Default.Upgrade();
                // The flag is cleared after Upgrade and then saved, so the next startup returns at
                // the check above.
                Settings.Default.UpgradeRequired = false;
                Settings.Default.Save();
                Logging.LogEntry("User settings upgrade completed successfully.", true);
            }
            catch (ConfigurationErrorsException ex)
            {
                Logging.ErrLogger(ex, "User settings upgrade failed. Default settings will be used for this version.");
                // Both catch paths end here, so no exception from the upgrade leaves this method.
                SuppressFutureUpgradeAttempts();
            }
            catch (Exception ex)
            {
                Logging.ErrLogger(ex, "Unexpected error during user settings upgrade. Default settings will be used for this version.");
                SuppressFutureUpgradeAttempts();
            }
        }

        private static void SuppressFutureUpgradeAttempts()
        {
            // A failure to save here is only logged, not rethrown. The flag then stays set on
            // disk, and the import is attempted again on the next startup.
            try
            {
                Settings.Default.UpgradeRequired = false;
                Settings.Default.Save();
            }
            catch (Exception ex)
            {
                Logging.ErrLogger(ex, "Failed to persist the settings upgrade state.");
            }
        }
    }
}
