using System;
using System.Configuration;

namespace VirtualMailer.Properties
{
    /// <summary>
    /// The user's settings, kept per user and version in user.config by the settings system.
    /// UpgradeRequired starts true in every new version, so the first start imports the previous
    /// version's values (SettingsMigration).
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        internal static Settings Default { get; } = (Settings)Synchronized(new Settings());

        /// <summary>
        /// A ThemeType name; empty means the default theme.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("")]
        public string Theme { get => (string)this[nameof(Theme)]; set => this[nameof(Theme)] = value; }

        /// <summary>
        /// A HorizontalAlignment name for the main screen's tiles; empty means Center.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("")]
        public string PanoramaAlignment { get => (string)this[nameof(PanoramaAlignment)]; set => this[nameof(PanoramaAlignment)] = value; }

        [UserScopedSetting, DefaultSettingValue("False")]
        public bool MinimizeToTrayEnabled { get => (bool)this[nameof(MinimizeToTrayEnabled)]; set => this[nameof(MinimizeToTrayEnabled)] = value; }

        /// <summary>
        /// The date of the newest news item the startup popup has shown.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("0001-01-01T00:00:00")]
        public DateTime NewsFeedLastUpdated { get => (DateTime)this[nameof(NewsFeedLastUpdated)]; set => this[nameof(NewsFeedLastUpdated)] = value; }

        [UserScopedSetting, DefaultSettingValue("False")]
        public bool FilterRow_Campaigns { get => (bool)this[nameof(FilterRow_Campaigns)]; set => this[nameof(FilterRow_Campaigns)] = value; }

        [UserScopedSetting, DefaultSettingValue("False")]
        public bool FilterRow_Contacts { get => (bool)this[nameof(FilterRow_Contacts)]; set => this[nameof(FilterRow_Contacts)] = value; }

        [UserScopedSetting, DefaultSettingValue("False")]
        public bool FilterRow_MailAccounts { get => (bool)this[nameof(FilterRow_MailAccounts)]; set => this[nameof(FilterRow_MailAccounts)] = value; }

        [UserScopedSetting, DefaultSettingValue("False")]
        public bool FilterRow_MailingLists { get => (bool)this[nameof(FilterRow_MailingLists)]; set => this[nameof(FilterRow_MailingLists)] = value; }

        [UserScopedSetting, DefaultSettingValue("True")]
        public bool UpgradeRequired { get => (bool)this[nameof(UpgradeRequired)]; set => this[nameof(UpgradeRequired)] = value; }
    }
}
