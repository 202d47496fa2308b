/*
 * Plain property bag of recurrence values: event and check dates, an end date, several integer
 * settings and an optional day string, with no behaviour of its own.
 */
using System;

namespace VirtualMailer.Helpers
{
    internal class RecurreneData
    {
        internal DateTime rcEventDate { get; set; }
        internal DateTime rcCheckDate { get; set; }
        internal int rcRecurValue { get; set; }
        internal int rcRecurTimes { get; set; }
        internal DateTime rcRecurEnd { get; set; }
        internal int rcRecur0 { get; set; }
        internal int rcRecur1 { get; set; }
        internal int rcRecur2 { get; set; }
        internal string? rcRecurDays { get; set; }
        internal int rcRecurOffset { get; set; }
    }
}
