/*
 * Record of one tracked open for a campaign, with the open date, IP address and user agent.
 */
namespace VirtualMailer
{
    using System;
    
    public class TrackingLog
    {
        public int ID { get; set; }
        public string TrackingGUID { get; set; }
        public int CampaignID { get; set; }
        public DateTime OpenDate { get; set; }
        public string IPAddress { get; set; }
        public string UserAgent { get; set; }
    
        public virtual Campaign Campaign { get; set; }
    }
}
