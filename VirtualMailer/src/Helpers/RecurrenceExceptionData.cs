/*
 * Plain data holder pairing an ID with an exception date and an optional end date.
 */
using System;

namespace VirtualMailer.Helpers
{
    internal class RecurrenceExceptionData
    {
        internal int ID { get; set; }
        internal DateTime ExceptionDate { get; set; }
        internal DateTime? EndDate { get; set; }
    }
}
