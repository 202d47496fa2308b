/*
 * Supplies date format pattern strings through a nested type whose static properties each return a
 * fresh wrapper. Three of them read the current culture's patterns, and one is a fixed pattern
 * that does not depend on culture.
 */
using System.Globalization;

namespace VirtualMailer.Helpers
{
    class CulteralInfo
    {
        /// <summary>
        /// Each property getter creates a new instance and reads CultureInfo.CurrentCulture at the
        /// moment of the call. A culture change on the calling thread is therefore picked up on the
        /// next read.
        /// </summary>
        internal sealed class DateFormatPattern
        {
            internal string Value { get; set; }
            internal static DateFormatPattern LongDate
            {
                get
                {
                    return new DateFormatPattern(CultureInfo.CurrentCulture.DateTimeFormat.LongDatePattern.ToString());
                }
            }
            internal static DateFormatPattern ShortDate
            {
                get
                {
                    return new DateFormatPattern(CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern.ToString());
                }
            }
            internal static DateFormatPattern LongDateNoWeekday
            {
                get
                {
                    // The pattern is fixed, so month-day-year order stays the same in every
                    // culture. Month names still follow the culture used when the pattern is
                    // applied.
                    return new DateFormatPattern("MMMM d, yyyy");
                }
            }
            internal static DateFormatPattern FullDateTimePattern
            {
                get
                {
                    return new DateFormatPattern(CultureInfo.CurrentCulture.DateTimeFormat.FullDateTimePattern.ToString());
                }
            }
            /// <summary>
            /// The constructor is private, so only the four static properties create instances.
            /// Value keeps an internal setter, however.
            /// </summary>
            private DateFormatPattern(string value)
            {
                this.Value = value;
            }
        }
    }
}
