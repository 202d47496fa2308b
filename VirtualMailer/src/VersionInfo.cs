using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace VirtualMailer
{
    /// <summary>
    /// Provides a table for storing versioning information.
    /// </summary>
    [Table("VersionInfo")]
    public class VersionInfo
    {
        /// <summary>
        /// Column name (key) for a field.
        /// </summary>
        public string Key { get; set; }

        /// <summary>
        /// Value of the field.
        /// </summary>
        public string Value { get; set; }

        /// <summary>
        /// Time of  the DB application for versioning.
        /// </summary>
        public DateTime AppliedUtc { get; set; }
    }
}
