/*
 * Serializable state record: each new instance gets a fresh random install ID, and both timestamps
 * start at DateTime.MinValue until assigned.
 */
using System;

namespace VirtualMailer.Models {
    [Serializable]
    internal class BetaState {
        public string InstallId { get; set; } = Guid.NewGuid().ToString();
        public DateTime LastGoodUtc { get; set; } = DateTime.MinValue;
        public DateTime LastCheckUtc { get; set; } = DateTime.MinValue;
        public string LastTrustedSource { get; set; } = "None";
        public string LastNonceSeen { get; set; } = "";
    }
}
