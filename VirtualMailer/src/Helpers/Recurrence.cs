using Microsoft.VisualBasic;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace VirtualMailer.Helpers
{
    /// <summary>
    /// Decides whether a campaign is due on a date. The pattern kind is rcRecurValue: 1 yearly, 2
    /// and 4 by weekday sequence, 3 by day of month, 5 weekly, 6 daily. Any other value never
    /// matches.
    /// </summary>
    internal static class Recurrence
    {

        /// <summary>
        /// Returns false when RecurStartDate is empty. Once it is set, the other recurrence fields
        /// must be set too, because reading .Value on an empty one throws here, outside the logged
        /// check; only RecurEnd may stay empty, as it does for a recurrence without an end date.
        /// </summary>
        internal static bool CheckForRecurrence(Campaign campaign, DateTime rcCheckDate)
        {

            // If campaign is not set up for recurrences, return false
            if (!campaign.RecurStartDate.HasValue)
                return false;

            // Create RecurreneData object
            var rd = new RecurreneData
            {
                rcEventDate = campaign.RecurStartDate.Value,
                rcCheckDate = rcCheckDate,
                rcRecurValue = campaign.RecurValue.Value,
                rcRecurTimes = campaign.RecurTimes.Value,
                rcRecurEnd = campaign.RecurEnd ?? DateTime.MaxValue,
                rcRecur0 = campaign.Recur0.Value,
                rcRecur1 = campaign.Recur1.Value,
                rcRecur2 = campaign.Recur2.Value,
                rcRecurOffset = campaign.RecurOffset.Value,
                rcRecurDays = campaign.RecurDays
            };

            // Retrieve Exceptions for selected campaign and enter into RecurrenceExceptions List
            List<RecurrenceExceptionData> rxList = new List<RecurrenceExceptionData>();
            // ToList runs the query before the context is disposed, so the check below works on
            // plain copies without an open connection.
            using (var dbContext = new ZenvaNoMailerEntities())
            {
                var rxs = dbContext.RecurrenceExceptions.Where(x => x.CampaignID == campaign.ID).ToList();
                foreach (var rx in rxs)
                {
                    rxList.Add(new RecurrenceExceptionData
                    {
                        ID = rx.ID,
                        ExceptionDate = rx.StartDate,
                        EndDate = rx.EndDate
                    });
                }
            }

            // Do the recurrence check
            return RecurrenceCheck(rd, rxList);


        }

        /// <summary>
        /// The offset shift comes first, so the range, pattern, cap and exception tests all use the
        /// shifted date. Any exception is logged and read as "not due".
        /// </summary>
        private static bool RecurrenceCheck(RecurreneData recurringEvent, List<RecurrenceExceptionData> ExceptionList)
        {
            bool retVal = false;
            int cnt = 0;

            try
            {
                if (recurringEvent.rcRecurValue <= 0) { return false; }
                // For example, an offset of 2 with a check date of the 10th evaluates the 12th.
                recurringEvent.rcCheckDate = recurringEvent.rcCheckDate.AddDays(recurringEvent.rcRecurOffset);
                // With an empty string the weekly loop never runs, so a weekly pattern cannot
                // match.
                if (recurringEvent.rcRecurDays == null) { recurringEvent.rcRecurDays = ""; }
                // Check if it is before the start day or beyond the end date
                if (recurringEvent.rcEventDate > recurringEvent.rcCheckDate | recurringEvent.rcRecurEnd < recurringEvent.rcCheckDate)
                    return false;
                // Check if the check day is a recurrence day
                if (!RecurDay(recurringEvent))
                    return false;

                // Whole days only, truncated: a start at midnight and a check two and a half days
                // later give 2.
                int cDays = (int)(recurringEvent.rcCheckDate - recurringEvent.rcEventDate).TotalDays;     // Total Days since start

                retVal = true;

                // rcRecurTimes of 0 or less means no cap. Each x moves the start date used by
                // RecurDay forward by x days, while the tested date stays rcCheckDate. With cDays
                // 5, x runs 1, 2, 3.
                if (recurringEvent.rcRecurTimes > 0)
                {
                    for (int x = 1; x < cDays - 1; x++)
                    {
                        if (RecurDay(recurringEvent, x))
                        {
                            cnt += 1;
                            // With a cap of 3, the third counted match ends the check as not due.
                            if (cnt == recurringEvent.rcRecurTimes)
                                return false;
                        }
                    }
                }

                // Check exceptions - the Check day is excluded when it falls on an exception
                foreach (RecurrenceExceptionData ex in ExceptionList)
                {
                    // An exception with an EndDate is an inclusive range. Without one it covers a
                    // single day.
                    if (ex.EndDate != null)
                    {
                        // DateSerial keeps only year, month and day, so times of day never affect
                        // these comparisons.
                        if (Microsoft.VisualBasic.DateAndTime.DateSerial(recurringEvent.rcCheckDate.Year, recurringEvent.rcCheckDate.Month, recurringEvent.rcCheckDate.Day) >= Microsoft.VisualBasic.DateAndTime.DateSerial(ex.ExceptionDate.Year, ex.ExceptionDate.Month, ex.ExceptionDate.Day))
                        {
                            if (Microsoft.VisualBasic.DateAndTime.DateSerial(recurringEvent.rcCheckDate.Year, recurringEvent.rcCheckDate.Month, recurringEvent.rcCheckDate.Day) <= Microsoft.VisualBasic.DateAndTime.DateSerial(ex.EndDate.Value.Year, ex.EndDate.Value.Month, ex.EndDate.Value.Day))
                            {
                                return false;
                            }
                        }
                    }
                    else
                    {
                        if (Microsoft.VisualBasic.DateAndTime.DateSerial(recurringEvent.rcCheckDate.Year, recurringEvent.rcCheckDate.Month, recurringEvent.rcCheckDate.Day) == Microsoft.VisualBasic.DateAndTime.DateSerial(ex.ExceptionDate.Year, ex.ExceptionDate.Month, ex.ExceptionDate.Day))
                        {
                            return false;
                        }
                    }
                }
            }

            catch (System.Exception ex)
            {
                Logging.ErrLogger(ex, "recurrence check");

                retVal = false;
            }

            return retVal;
        }

        // Do the actual calculation
        // Note That date check is the offset date (date that we want to know about)
        private static bool RecurDay(RecurreneData recurringEvent, int offsetDays = 0)
        {
            bool retVal = false;
            // Only the DateDiff tests in cases 3 to 6 use the shifted start. The yearly test
            // ignores offsetDays.
            DateTime startEventDay = recurringEvent.rcEventDate.AddDays(offsetDays);

            switch (recurringEvent.rcRecurValue)
            {
                // Only month and day are compared, so the start year does not matter, and a 29
                // February event matches only in leap years.
                case 1:     // Yearly Recurrence - 
                            // rcRecur0 = Month of Event, rcRecur1 = Date of Event
                    if (recurringEvent.rcRecur0 == recurringEvent.rcCheckDate.Month &
                        recurringEvent.rcRecur1 == recurringEvent.rcCheckDate.Day)
                        retVal = true;

                    break;

                // Matches only in the month whose number equals rcRecur2, and only when
                // RecurSequenceCheck accepts the day.
                case 2:     // Monthly Recurrence - 
                    // rcRecur1 = Sequence of Day i.e. first monday, second Tuesday etc....
                    // rcRecur2 = Date of Month, Jan through Dec   -  Range(1, 12 or 0 for all
                    if (recurringEvent.rcCheckDate.Month == recurringEvent.rcRecur2 &&
                        RecurSequenceCheck(recurringEvent))                                                                 // Sequence Check
                        retVal = true;
                    break;

                // DateDiff "m" counts month boundaries crossed, not full months: the 31st of one
                // month to the 1st of the next counts as 1. An rcRecur1 of 0 makes the modulo
                // throw, which is logged and returns false.
                case 3:     // Monthly Recurrence X Days
                    // rcRecur1 = Offset: months for event.
                    // rcRecur0 = Day of Month recurrence
                    if (recurringEvent.rcCheckDate.Day - recurringEvent.rcRecur0 == 0 &      // Monthly Recurrence
                        DateAndTime.DateDiff("m", startEventDay, recurringEvent.rcCheckDate) % recurringEvent.rcRecur1 == 0)     // Month Offset
                        retVal = true;

                    break;

                // Here rcRecur2 is the month interval in the modulo. RecurSequenceCheck reads
                // rcRecur1 as the kind of day and rcRecur0 as which occurrence.
                case 4:     // Monthly X Week X Day: 28 Days:
                    // rcRecur1 = Offset months
                    // rcRecur2 = Sequence of Day i.e. first monday, second Tuesday etc....
                    if (DateAndTime.DateDiff("m", startEventDay, recurringEvent.rcCheckDate) % recurringEvent.rcRecur2 == 0 && // Month Since Start
                        RecurSequenceCheck(recurringEvent))
                        retVal = true;
                    break;

                // rcRecurDays holds weekday digits with Sunday as 1, so "26" means Monday and
                // Friday. DateDiff "ww" counts week starts crossed, not seven-day spans.
                case 5:     // Weekly Recurrence
                    // rcRecur0 = Week Recurrence
                    // rcRecurDays = Day of Week recurrence
                    if (DateAndTime.DateDiff("ww", startEventDay, recurringEvent.rcCheckDate) % recurringEvent.rcRecur0 == 0)   // Weekly Recurrence
                    {
                        for (int l = 1; l <= Strings.Len(recurringEvent.rcRecurDays); l++)
                        {
                            // Str puts a leading space before a positive number, so Trim is needed
                            // before comparing the single digit.
                            if (Strings.Mid(recurringEvent.rcRecurDays, l, 1) == Strings.Trim(Conversion.Str(DateAndTime.Weekday(recurringEvent.rcCheckDate, FirstDayOfWeek.Sunday))))
                            {
                                retVal = true;
                                break;
                            }
                        }
                    }
                    break;

                // An rcRecur0 of 0 means weekdays only. Otherwise the event falls every rcRecur0
                // days from the shifted start; with 3 and a start on the 1st, that is the 1st,
                // 4th, 7th and so on.
                case 6:     // DAILY RECURRENCE
                    // rcRecur0 = Number of day between recurrences where 1 = Every day, 2 = every other day, etc.
                    if (recurringEvent.rcRecurValue == 6 & recurringEvent.rcRecur0 == 0)
                    {
                        // With Sunday as the first day, Weekday gives 1 for Sunday and 7 for
                        // Saturday.
                        if ((DateAndTime.Weekday(recurringEvent.rcCheckDate, FirstDayOfWeek.Sunday) != 7) & (DateAndTime.Weekday(recurringEvent.rcCheckDate, FirstDayOfWeek.Sunday) != 1))
                        { retVal = true; } // Eliminate Saturday and Sundayss
                    }
                    else if (recurringEvent.rcRecurValue == 6 & recurringEvent.rcRecur0 != 0 &&
                        DateAndTime.DateDiff("d", startEventDay, recurringEvent.rcCheckDate) % recurringEvent.rcRecur0 == 0)
                    { retVal = true; }   // Last - Simple Check for all other entries

                    break;
            }

            return retVal;
        }

        /// <summary>
        /// rcRecur1 selects the days that count: 1 to 7 is one weekday (1 Sunday), 8 is every day,
        /// 9 is Monday to Friday, 10 is Saturday and Sunday. recurs is how many such days the check
        /// month has; matchSeq is the check date's position among them.
        /// </summary>
        private static bool RecurSequenceCheck(RecurreneData recurringEvent)
        {
            bool retVal = false;
            int cnt = 0;
            int recurs = 0;
            int matchSeq = 0;

            switch (recurringEvent.rcRecur1)
            {
                case 1:
                case 2:
                case 3:
                case 4:
                case 5:
                case 6:
                case 7:
                    // =====================================================================
                    if (DateAndTime.Weekday(recurringEvent.rcCheckDate, FirstDayOfWeek.Sunday) == recurringEvent.rcRecur1)
                    {
                        // Check For And Count any matching dates  (sunday, monday etc.)
                        for (cnt = 1; cnt <= DateTime.DaysInMonth(recurringEvent.rcCheckDate.Year, recurringEvent.rcCheckDate.Month); cnt++)
                        {
                            if (DateAndTime.Weekday(DateAndTime.DateSerial(recurringEvent.rcCheckDate.Year, recurringEvent.rcCheckDate.Month, cnt), FirstDayOfWeek.Sunday) == recurringEvent.rcRecur1)
                            {
                                recurs += 1;
                            }

                            // DateSerial returns midnight, so a check date carrying a time of day
                            // never matches and matchSeq stays 0.
                            if (DateAndTime.DateSerial(recurringEvent.rcCheckDate.Year, recurringEvent.rcCheckDate.Month, cnt) == recurringEvent.rcCheckDate)
                            {
                                matchSeq = recurs;
                            }
                        }

                        // Check Logic and Determine is event is occurring on the selected day
                        if (RecurLogicCheck(recurringEvent.rcRecur0, recurs, matchSeq)) { retVal = true; };
                    }
                    break;
                // =====================================================================
                case 8:     // Any Day All Month
                            // Check For matching dates - all of month
                    for (cnt = 1; cnt <= DateTime.DaysInMonth(recurringEvent.rcCheckDate.Year, recurringEvent.rcCheckDate.Month); cnt++)
                    {
                        // Every day counts here, so matchSeq equals the day of the month and
                        // "last" means the month's final day.
                        recurs += 1;

                        if (DateAndTime.DateSerial(recurringEvent.rcCheckDate.Year, recurringEvent.rcCheckDate.Month, cnt) == recurringEvent.rcCheckDate)
                        {
                            matchSeq = recurs;
                        }
                    }

                    // Check Logic and Determine is event is occurring on the day
                    if (RecurLogicCheck(recurringEvent.rcRecur0, recurs, matchSeq))
                    {
                        retVal = true;
                    }
                    break;
                // =====================================================================
                case 9:     // Any Weekday (Mon-Fri)
                            // Check For matching dates - Mon-Fri only
                    if (DateAndTime.Weekday(recurringEvent.rcCheckDate, FirstDayOfWeek.Sunday) > 1 & DateAndTime.Weekday(recurringEvent.rcCheckDate, FirstDayOfWeek.Sunday) < 7)
                    {
                        for (cnt = 1; cnt <= DateTime.DaysInMonth(recurringEvent.rcCheckDate.Year, recurringEvent.rcCheckDate.Month); cnt++)
                        {
                            if (DateAndTime.Weekday(DateAndTime.DateSerial(recurringEvent.rcCheckDate.Year, recurringEvent.rcCheckDate.Month, cnt), FirstDayOfWeek.Sunday) > 1 &
                                DateAndTime.Weekday(DateAndTime.DateSerial(recurringEvent.rcCheckDate.Year, recurringEvent.rcCheckDate.Month, cnt), FirstDayOfWeek.Sunday) < 7)
                            {
                                recurs += 1;
                            }

                            if (DateAndTime.DateSerial(recurringEvent.rcCheckDate.Year, recurringEvent.rcCheckDate.Month, cnt) == recurringEvent.rcCheckDate)
                            {
                                matchSeq = recurs;
                            }
                        }

                        // Check Logic and Determine is event is occurring on the day
                        if (RecurLogicCheck(recurringEvent.rcRecur0, recurs, matchSeq))
                        {
                            retVal = true;
                        }
                    }
                    break;
                // =====================================================================
                case 10:    // Weekends
                            // Check For matching dates - Saturday/Sunday only - Will be active Both days
                    if (DateAndTime.Weekday(recurringEvent.rcCheckDate, FirstDayOfWeek.Sunday) == 1 | DateAndTime.Weekday(recurringEvent.rcCheckDate, FirstDayOfWeek.Sunday) == 7)
                    {
                        for (cnt = 1; cnt <= DateTime.DaysInMonth(recurringEvent.rcCheckDate.Year, recurringEvent.rcCheckDate.Month); cnt++)
                        {
                            if (DateAndTime.Weekday(DateAndTime.DateSerial(recurringEvent.rcCheckDate.Year, recurringEvent.rcCheckDate.Month, cnt), FirstDayOfWeek.Sunday) == 1 |
                                DateAndTime.Weekday(DateAndTime.DateSerial(recurringEvent.rcCheckDate.Year, recurringEvent.rcCheckDate.Month, cnt), FirstDayOfWeek.Sunday) == 7)
                            {
                                recurs += 1;
                            }

                            if (DateAndTime.DateSerial(recurringEvent.rcCheckDate.Year, recurringEvent.rcCheckDate.Month, cnt) == recurringEvent.rcCheckDate)
                            {
                                matchSeq = recurs;
                            }
                        }

                        // Check Logic and Determine is event is occurring on the day
                        if (RecurLogicCheck(recurringEvent.rcRecur0, recurs, matchSeq))
                        {
                            retVal = true;
                        }
                    }
                    break;
            }

            return retVal;
        }

        /// <summary>
        /// recur0 0 means the last occurrence, where the position equals the count. 1 to 4 means
        /// the nth. Any other value never matches. For example, in a month with five Mondays the
        /// 5th Monday matches only recur0 0.
        /// </summary>
        private static bool RecurLogicCheck(int recur0, int recurCount, int recurMatch)
        {
            bool retVal = false;

            switch (recur0)
            {
                case 0:         // All
                    if (recurCount == recurMatch)
                    {
                        retVal = true;
                    }
                    break;

                case 1:     // 1st
                    if (recurMatch == 1)
                    {
                        retVal = true;
                    }
                    break;

                case 2:     // 2nd
                    if (recurMatch == 2)
                    {
                        retVal = true;
                    }
                    break;

                case 3:     // 3rd
                    if (recurMatch == 3)
                    {
                        retVal = true;
                    }
                    break;

                case 4:     // 4th
                    if (recurMatch == 4)
                    {
                        retVal = true;
                    }
                    break;
            }

            return retVal;
        }
    }
}
