/*
 * Holds the program's shared user-facing text, service addresses, file and folder names and a few
 * numeric settings as members of one internal static class that other code reads by name. Most
 * members are compile-time constants. The two test-message strings are the exception: they build
 * in the running program's product name, so they are computed once when the class is first used.
 * One HTML snippet carries a {{ DB Location }} placeholder that the code using it is expected to
 * replace.
 */
namespace VirtualMailer.Helpers
{
    internal static class Constants
    {
        /// <summary>
        /// This is an ordinary static field rather than a const because an interpolated string that
        /// reads a runtime property cannot be a compile-time constant. It is not readonly either,
        /// so any code in the assembly can reassign it.
        /// </summary>
        internal static string TestMessageContent = $"This is an e-mail message sent automatically by {System.Windows.Forms.Application.ProductName} while testing the settings for your account:";
        /// <summary>
        /// This is built the same way as TestMessageContent, from Application.ProductName when the
        /// class is first touched.
        /// </summary>
        internal static string TestMessageSubject = $"{System.Windows.Forms.Application.ProductName} Test Message";
        
        internal const string CopyrightNotice = "Contoso Labs, LLC. All rights reserved.";

        internal const string ProgramStartNotice = "Starting Application...";

        internal const string LogDelimiter = "**********************************************************************";

        internal const string EditorTempFolderName = "VirtualMailer_Editor";

        internal const string CampaignTitleBarText = "Campaign Editor";

        internal const string MailListTileBarText = "Mail List Editor";

        internal const string SaveChangesTitle = "Save Changes";

        internal const int ScreenTipDelay = 1;

        internal const string MultipleInstancesWarningTitle = "Open Another Instance?";

        /// <summary>
        /// The doubled \r\n pairs put blank lines between paragraphs when the text is shown in a
        /// Windows message box.
        /// </summary>
        internal const string MultipleInstancesWarningMessage = "Virtual Mailer is already running.\r\n\r\nRunning two instances at the same time can cause problems with sending limits.\r\n\r\nIf both instances execute a campaign using the same Sending Mail Account, the combined activity may exceed that account's configured throttle settings.\r\n\r\nDo you still want to run another instance?";

        /// <summary>
        /// This ends with no trailing space or punctuation, so whatever joins it to
        /// UnsubscribeAppendTextLinked must add the separator itself.
        /// </summary>
        internal const string UnsubscribePrefixText = "If you no longer wish to receive these email, please";

        /// <summary>
        /// This is kept apart from UnsubscribePrefixText so that the single word can be placed on
        /// its own after the prefix.
        /// </summary>
        internal const string UnsubscribeAppendTextLinked = "unsubscribe";

        // Mail Accounts
        internal const string MailAccountSaveError = "There was an error saving the Mail Account Info";
        internal const string InvalidEmailMessage = "The email address you've entered is invalid, please enter a valid email address.";
        internal const string TestMessageSuccess = "All tests completed successfully.";
        internal const string TestMessageFailure = "There was an error sending the test message, please check the log files for detailed information.";

        // Recurrent Dialog Prompts
        internal const string InvalidMessageRecurrentTitle = "Recurrent Pattern";
        /// <summary>
        /// Each prompt in this group is used under the InvalidMessageRecurrentTitle caption.
        /// </summary>
        internal const string InvalidOneTimeRecurrent = "The first occurrence must be at least one hour in the future.";
        internal const string InvalidRecurrencePattern = "The recurrence pattern is not valid.";
        internal const string InvalidWeeklyRecurrencePatter = "The recurrence pattern is not valid. You must select at least one day of the week.";
        internal const string MonthDaysGreaterThan27 = "Some months have fewer than 28 days. This recurring event will not appear on those months.";

        // Exception Dialog Prompts
        internal const string InvalidExceptionTitle = "Invalid Exception";
        /// <summary>
        /// This prompt and the next are used under the InvalidExceptionTitle caption.
        /// </summary>
        internal const string ExceptionBeforeDate = "The exception date may not occur before or on the date of the event.";
        internal const string ExceptonEndBeforeStart = "For an exception range, the exception end date may not be occur one or before the exception start date!";

        internal const string NewsFeedUrl = "https://vendor.example/api/feed/newsfeed.json";
        internal const string TrustedTimeApiUrl = "https://vendor.example/api/licensing/v1/trusted-time/";
        internal const string SupportDocumentationUrl = "https://www.vendor.example/support/documentation/";
        internal const string SupportHomeUrl = "https://www.vendor.example/support/";

        /// <summary>
        /// UpdateChecker uses this address unless the appSettings entry "VersionCheckUrl" supplies
        /// another.
        /// </summary>
        internal const string VersionCheckUrl = "https://vendor.example/downloads/version.json";
        internal const string UpgradeURL = "https://vendor.example/pricing/";
        
        // Updater Constants
        internal const string UpdatesFolderName = "Updates";
        /// <summary>
        /// This is the updater program's file name, paired with UpdatesFolderName.
        /// </summary>
        internal const string UpdaterExecutableName = "VirtualMailer.Updater.exe";
        
        // HTML Constants
        internal const string SettingsDBLocation = "<html><span style=\"font-family: Segoe UI; font-size: 10pt; color: white;\">&nbsp;<b>Database:</b> {{ DB Location }}</span></html>";
    }
}
