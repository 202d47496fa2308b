/*
 * Serializable state record whose new instances get a fresh random install ID, an empty license ID
 * and MinValue timestamps until assigned.
 */
using System;

namespace VirtualMailer.Models {
    [Serializable]
    internal class LicenseClockState {
        public string InstallId { get; set; } = Guid.NewGuid().ToString();
        public Guid LicenseId { get; set; } = Guid.Empty;
        public DateTime LastGoodUtc { get; set; } = DateTime.MinValue;
        public DateTime LastCheckUtc { get; set; } = DateTime.MinValue;
        public string LastTrustedSource { get; set; } = "None";
    }
}
