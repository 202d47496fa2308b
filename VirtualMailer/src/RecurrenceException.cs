/*
 * Holds a start date and an optional end date linked to a campaign through CampaignID and the
 * virtual Campaign property.
 */
using System;

namespace VirtualMailer
{
    [Serializable]
    public class RecurrenceException
    {
        public RecurrenceException(DateTime startDate, DateTime? endDate): this()
        {
            this.StartDate = startDate;
            this.EndDate = endDate;
            // Created takes local time from DateTime.Now rather than UTC, so comparing it depends
            // on the server's time zone.
            this.Created = System.DateTime.Now;
        }

        public RecurrenceException()
        {
            
        }

        public int ID { get; set; }

        public DateTime StartDate { get; set; }

        public DateTime? EndDate { get; set; }

        public DateTime? Created { get; set; }

        public int CampaignID { get; set; }

        public virtual Campaign Campaign { get; set; }
    }
} // end of namespace
