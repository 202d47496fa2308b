/*
 * Records the UTC time of the latest resume from suspension and logs it. LastResumeUtc stays
 * DateTime.MinValue until a resume event is seen.
 */
using System;
using Microsoft.Win32;

namespace VirtualMailer.Helpers
{
    /// <summary>
    /// Watches Windows power-mode changes and records the last resume after sleep or hibernation.
    /// </summary>
    internal static class PowerStateService
    {
        private static DateTime _lastResumeUtc = DateTime.MinValue;

        static PowerStateService()
        {
            // The subscription happens once, when the class is first accessed, so a resume that
            // occurs before any use of the class is not recorded.
            SystemEvents.PowerModeChanged += OnPowerModeChanged;
        }

        internal static DateTime LastResumeUtc => _lastResumeUtc;

        private static void OnPowerModeChanged(object sender, PowerModeChangedEventArgs e)
        {
            if (e.Mode != PowerModes.Resume)
            {
                return;
            }

            _lastResumeUtc = DateTime.UtcNow;
            Logging.LogEntry("System resume detected.", true);
        }
    }
}
