/*
 * Checks the limits of the active license tier before the application adds records, imports
 * contacts or sends mail, and warns the user when a limit is hit. LicensePolicy maps a LicenseType
 * to fixed limits. LicenseEnforcer reads LicenseManager.CurrentPolicy on every check, so a license
 * change made through LicenseManager takes effect on the next call. Most Can* methods take the
 * caller's current count and return a bool. They show a dialog only when an owner window is
 * passed. ValidateCsvImport and CanSend also count rows in the database and report through out
 * parameters how many items may still go ahead.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using VirtualMailer.Helpers;
using System.Data.Entity;

namespace VirtualMailer.Licensing
{
    /// <summary>
    /// Limits for one license tier, set only by the factory methods below. A limit of int.MaxValue
    /// means unlimited, and CanSend tests for that exact value.
    /// </summary>
    public sealed class LicensePolicy
    {
        public int MaxDatabases { get; private set; }
        public int MaxContacts { get; private set; }
        public int MaxMailingLists { get; private set; }
        public int MaxMailAccounts { get; private set; }
        public int MaxCampaigns { get; private set; }
        public int MaxSendsPerDay { get; private set; }
        public int MaxSendsPerMonth { get; private set; }
        public int MaxAttachmentsPerCampaign { get; private set; }
        public int MaxCustomTemplates { get; private set; }
        public int MaxCsvImportRowsPerRun { get; private set; }
        public bool AllowRecurrence { get; private set; }
        public bool AllowTrackOpenRates { get; private set; }
        public bool RequireCreatedByTagline { get; private set; }

        /// <summary>
        /// Builds a new policy object on each call, so callers never share or change one instance.
        /// </summary>
        public static LicensePolicy ForType(LicenseType type)
        {
            switch (type)
            {
                case LicenseType.Professional:
                    return CreateProfessionalPolicy(1);
                case LicenseType.Agency:
                    // Agency gets the same unlimited policy as Professional; the only difference
                    // is 25 databases instead of 1.
                    return CreateProfessionalPolicy(25);
                case LicenseType.Basic:
                // Any LicenseType value not listed, including an undefined cast value, gets the
                // Basic limits.
                default:
                    return CreateBasicPolicy();
            }
        }

        private static LicensePolicy CreateBasicPolicy()
        {
            return new LicensePolicy
            {
                MaxDatabases = 1,
                MaxContacts = 500,
                MaxMailingLists = 3,
                MaxMailAccounts = 1,
                MaxCampaigns = 3,
                MaxSendsPerDay = 250,
                MaxSendsPerMonth = 2000,
                MaxAttachmentsPerCampaign = 1,
                MaxCustomTemplates = 3,
                MaxCsvImportRowsPerRun = 500,
                AllowRecurrence = false,
                AllowTrackOpenRates = false,
                RequireCreatedByTagline = true
            };
        }

        /// <summary>
        /// The unlimited tiers share these settings, and only the database count is passed in.
        /// Every count limit is int.MaxValue, every feature is allowed and the tagline is not
        /// required.
        /// </summary>
        private static LicensePolicy CreateProfessionalPolicy(int maxDatabases)
        {
            return new LicensePolicy
            {
                MaxDatabases = maxDatabases,
                MaxContacts = int.MaxValue,
                MaxMailingLists = int.MaxValue,
                MaxMailAccounts = int.MaxValue,
                MaxCampaigns = int.MaxValue,
                MaxSendsPerDay = int.MaxValue,
                MaxSendsPerMonth = int.MaxValue,
                MaxAttachmentsPerCampaign = int.MaxValue,
                MaxCustomTemplates = int.MaxValue,
                MaxCsvImportRowsPerRun = int.MaxValue,
                AllowRecurrence = true,
                AllowTrackOpenRates = true,
                RequireCreatedByTagline = false
            };
        }
    }

    public static class LicenseEnforcer
    {
        /// <summary>
        /// The message names the current license type, or Basic when no license is loaded. Choosing
        /// Yes opens the pricing page in the browser, and the method returns nothing either way.
        /// </summary>
        private static void ShowUpgradeWarning(string itemName, int limit, IWin32Window owner)
        {
            string message = $"Your current license ({LicenseManager.CurrentLicense?.Type ?? LicenseType.Basic}) allows up to {limit} {itemName}.\n\n" +
                             "You've reached that limit.\n\nWould you like to see upgrade options now?";
            
            DialogResult res = VirtualMailer.Helpers.MessageBoxHelper.Show(owner, message, "License Limit Reached", MessageBoxButtons.YesNo, Telerik.WinControls.RadMessageIcon.Question);
            if (res == DialogResult.Yes)
            {
                Common.OpenWebLink("https://vendor.example/pricing/");
            }
        }

        private static void ShowFeatureWarning(string featureName, string customMessage = null, IWin32Window owner = null)
        {
            string message = customMessage ?? $"The {featureName} feature is not available in your current license ({LicenseManager.CurrentLicense?.Type ?? LicenseType.Basic}).\n\nPlease upgrade your license to unlock this feature.";
            VirtualMailer.Helpers.MessageBoxHelper.Show(owner, message, "Feature Requires Upgrade", MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Exclamation);
        }

        /// <summary>
        /// Single-item checks reject when the count has already reached the limit. The database,
        /// mailing list, mail account, campaign and custom template checks all follow the same
        /// pattern.
        /// </summary>
        public static bool CanAddDatabase(int currentCount, IWin32Window owner = null)
        {
            int limit = LicenseManager.CurrentPolicy.MaxDatabases;
            // With the Basic limit of 1, a currentCount of 0 passes and 1 fails. With a null owner
            // the check fails silently.
            if (currentCount >= limit)
            {
                if (owner != null) ShowUpgradeWarning("Databases", limit, owner);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Batch checks compare the total after adding with the limit, so reaching the limit
        /// exactly is allowed.
        /// </summary>
        public static bool CanAddContact(int currentCount, int addingCount, IWin32Window owner = null)
        {
            int limit = LicenseManager.CurrentPolicy.MaxContacts;
            // Basic allows 500 contacts: 490 + 10 = 500 passes, but 490 + 11 = 501 fails.
            if (currentCount + addingCount > limit)
            {
                if (owner != null) ShowUpgradeWarning("Contacts", limit, owner);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Works out how many CSV rows may be imported, from the per-run row cap and from the
        /// contact slots left. allowedCount is always set, even when the method returns false, and
        /// the caller should import only that many rows.
        /// </summary>
        public static bool ValidateCsvImport(int rowCount, out int allowedCount, IWin32Window owner = null)
        {
            int maxImportRows = LicenseManager.CurrentPolicy.MaxCsvImportRowsPerRun;
            int maxContacts = LicenseManager.CurrentPolicy.MaxContacts;
            
            int currentGlobalCount = 0;
            using (var dbMain = new ZenvaNoMailerEntities())
            {
                // Counts every address row in the database across all lists, because the contact
                // limit is global and not per list.
                currentGlobalCount = dbMain.MailingListAddresses.Count();
            }

            // Example on Basic: with 420 contacts stored, slots = 500 - 420 = 80 and allowedCount
            // = min(500, 80) = 80. Math.Max keeps slots at 0 when the store is already over the
            // limit.
            int availableSlots = Math.Max(0, maxContacts - currentGlobalCount);
            allowedCount = Math.Min(maxImportRows, availableSlots);
            
            // If the whole file fits, the method returns at once with no dialog.
            if (rowCount <= allowedCount)
                return true;
                
            string errMsg = "";
            // The message names whichever limit the file breaks. Continuing the example, a 600-row
            // file breaks both limits, so the user is offered the first 80 rows.
            if (rowCount > maxImportRows && rowCount > availableSlots)
            {
                errMsg = $"Your license limits CSV imports to {maxImportRows} rows per run, and you only have {availableSlots} contact slots remaining in your global limit.\n\n" +
                         $"Do you want to import the first {allowedCount} rows from this file?";
            }
            else if (rowCount > maxImportRows)
            {
                errMsg = $"Your license limits CSV imports to {maxImportRows} rows per run (this file has {rowCount}).\n\n" +
                         $"Do you want to import the first {maxImportRows} rows?";
            }
            else
            {
                // Reached when the file is within the per-run cap but larger than the remaining
                // slots. Here allowedCount equals availableSlots.
                errMsg = $"You only have {availableSlots} contact slots remaining in your global limit (this file has {rowCount}).\n\n" +
                         $"Do you want to import the first {availableSlots} rows?";
            }
                
            // Yes returns true with allowedCount below rowCount, so the caller must cut the import
            // down to allowedCount.
            DialogResult res = VirtualMailer.Helpers.MessageBoxHelper.Show(owner, errMsg, "Import Limit Exceeded", MessageBoxButtons.YesNo, Telerik.WinControls.RadMessageIcon.Question);
            if (res == DialogResult.Yes)
                return true;
                
            return false;
        }

        public static bool CanAddMailingList(int currentCount, IWin32Window owner = null)
        {
            int limit = LicenseManager.CurrentPolicy.MaxMailingLists;
            if (currentCount >= limit)
            {
                if (owner != null) ShowUpgradeWarning("Mailing Lists", limit, owner);
                return false;
            }
            return true;
        }

        public static bool CanAddMailAccount(int currentCount, IWin32Window owner = null)
        {
            int limit = LicenseManager.CurrentPolicy.MaxMailAccounts;
            if (currentCount >= limit)
            {
                if (owner != null) ShowUpgradeWarning("Sending Accounts", limit, owner);
                return false;
            }
            return true;
        }

        public static bool CanAddCampaign(int currentCount, IWin32Window owner = null)
        {
            int limit = LicenseManager.CurrentPolicy.MaxCampaigns;
            if (currentCount >= limit)
            {
                if (owner != null) ShowUpgradeWarning("Campaigns", limit, owner);
                return false;
            }
            return true;
        }

        public static bool CanAddAttachment(int currentCount, int addingCount, IWin32Window owner = null)
        {
            int limit = LicenseManager.CurrentPolicy.MaxAttachmentsPerCampaign;
            if (currentCount + addingCount > limit)
            {
                if (owner != null) ShowUpgradeWarning("Attachments per Campaign", limit, owner);
                return false;
            }
            return true;
        }

        public static bool CanAddCustomTemplate(int currentCount, IWin32Window owner = null)
        {
            int limit = LicenseManager.CurrentPolicy.MaxCustomTemplates;
            if (currentCount >= limit)
            {
                if (owner != null) ShowUpgradeWarning("Custom Templates", limit, owner);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns only the policy flag and never shows a dialog. NotifyRecurrenceLimitation is the
        /// separate message for this feature.
        /// </summary>
        public static bool CanUseRecurrence(IWin32Window owner = null)
        {
            return LicenseManager.CurrentPolicy.AllowRecurrence;
        }

        public static bool CanUseMinimizeToTray(IWin32Window owner = null)
        {
            // Checks the license type directly instead of a policy flag. Any non-Basic license
            // passes, and no loaded license counts as Basic.
            bool allowed = LicenseManager.CurrentLicense != null && LicenseManager.CurrentLicense.Type != LicenseType.Basic;
            if (!allowed && owner != null)
            {
                ShowFeatureWarning("Minimize to System Tray", "Minimizing Virtual Mailer to the system tray requires a Professional license or higher.\n\nPlease upgrade your license to unlock this feature.", owner);
            }
            return allowed;
        }

        /// <summary>
        /// Purely informational; the message says recurrence settings will not be saved or applied
        /// until the user upgrades.
        /// </summary>
        public static void NotifyRecurrenceLimitation(IWin32Window owner)
        {
            string message = $"The Campaign Recurrence feature is not fully available in your current license ({LicenseManager.CurrentLicense?.Type ?? LicenseType.Basic}).\n\n" +
                             "You may explore the recurrence editor to see its capabilities, but please note that any settings configured will NOT be saved or applied to your campaign until you upgrade to a Professional license.";
            VirtualMailer.Helpers.MessageBoxHelper.Show(owner, message, "Feature Preview", MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Info);
        }

        public static bool CanRemoveTagline(IWin32Window owner = null)
        {
            // The tagline can be removed only when the policy does not require it, which holds for
            // Professional and Agency.
            if (LicenseManager.CurrentPolicy.RequireCreatedByTagline)
            {
                if (owner != null)
                {
                    ShowFeatureWarning("Remove Created By Tagline", "Removing the 'Created By Virtual Mailer' tagline requires a Professional license or higher.\n\nPlease upgrade your license to remove this tagline.", owner);
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Limits a send batch by the daily and monthly quotas. allowedSends starts equal to
        /// intendedSendCount and is lowered only when a quota is short. errorMessage stays empty on
        /// success.
        /// </summary>
        public static bool CanSend(int intendedSendCount, out int allowedSends, out string errorMessage, IWin32Window owner = null)
        {
            allowedSends = intendedSendCount;
            errorMessage = "";

            int dailyLimit = LicenseManager.CurrentPolicy.MaxSendsPerDay;
            int monthlyLimit = LicenseManager.CurrentPolicy.MaxSendsPerMonth;

            // Unlimited tiers return before any database access.
            if (dailyLimit == int.MaxValue && monthlyLimit == int.MaxValue)
                return true;

            using (var db = new ZenvaNoMailerEntities())
            {
                // DateTime.Today is local midnight, so the daily window resets at local midnight
                // and the monthly window on the 1st. Sent messages are counted against these local
                // times.
                var today = DateTime.Today;
                var startOfMonth = new DateTime(today.Year, today.Month, 1);

                int sentToday = db.SentMessages.Count(m => m.Created >= today);
                int sentThisMonth = db.SentMessages.Count(m => m.Created >= startOfMonth);

                // Example on Basic: 240 sent today and 1995 this month give remainingToday = 10
                // and remainingMonth = 5, so maxAllowed = 5.
                int remainingToday = dailyLimit == int.MaxValue ? int.MaxValue : Math.Max(0, dailyLimit - sentToday);
                int remainingMonth = monthlyLimit == int.MaxValue ? int.MaxValue : Math.Max(0, monthlyLimit - sentThisMonth);

                int maxAllowed = Math.Min(remainingToday, remainingMonth);

                if (maxAllowed < intendedSendCount)
                {
                    allowedSends = maxAllowed;

                    // With no quota left, the method returns false and allowedSends is 0. A dialog
                    // is shown only when an owner is given.
                    if (maxAllowed == 0)
                    {
                        errorMessage = $"Your current license ({LicenseManager.CurrentLicense?.Type ?? LicenseType.Basic}) limits you to {dailyLimit} sends per day and {monthlyLimit} per month.\n\nYou have reached your sending limit and cannot send any more emails until the period resets. Upgrade your license to send more.";
                        if (owner != null)
                        {
                            VirtualMailer.Helpers.MessageBoxHelper.Show(owner, errorMessage, "Sending Limit Reached", MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Exclamation);
                        }
                        return false;
                    }
                    else
                    {
                        errorMessage = $"Your current license ({LicenseManager.CurrentLicense?.Type ?? LicenseType.Basic}) limits you to {dailyLimit} sends per day and {monthlyLimit} per month.\n\n" +
                                       $"You only have {maxAllowed} sends remaining for this period, but you are attempting to send to {intendedSendCount} recipients.\n\n" +
                                       "Would you like to send to the first " + maxAllowed + " recipients now?";

                        // With part of the quota left, the result is false. allowedSends stays at
                        // maxAllowed when the user picks Yes or no owner is given, and is set to 0
                        // when the user picks No.
                        if (owner != null)
                        {
                            var res = VirtualMailer.Helpers.MessageBoxHelper.Show(owner, errorMessage, "Sending Limit Warning", MessageBoxButtons.YesNo, Telerik.WinControls.RadMessageIcon.Question);
                            if (res == DialogResult.No)
                            {
                                allowedSends = 0;
                                return false;
                            }
                        }
                        return false;
                    }
                }
            }

            // Reached when the remaining quota covers the whole batch.
            return true;
        }
    }
}
