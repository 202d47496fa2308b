using System;

namespace VirtualMailer.Licensing
{
    /// <summary>
    /// Represents a Virtual Mailer user license.
    /// </summary>
    public class License
    {
        /// <summary>
        /// Unique license identifier.
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// License type.
        /// </summary>
        public LicenseType Type { get; set; }

        /// <summary>
        /// Licensed user/company name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Licensed email address.
        /// </summary>
        public string Email { get; set; }

        /// <summary>
        /// Expiration date in UTC.
        /// </summary>
        public DateTime Expiration { get; set; }

        /// <summary>
        /// Date issued in UTC.
        /// </summary>
        public DateTime IssuedAt { get; set; }

        /// <summary>
        /// Key identifier.
        /// </summary>
        public int KeyId { get; set; }
    }
}
