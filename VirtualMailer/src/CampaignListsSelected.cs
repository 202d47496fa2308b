/*
 * Records that one campaign targets one mailing list. The two-argument constructor sets both keys
 * and stamps Created with local time, while the parameterless one leaves all fields at their
 * defaults.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace VirtualMailer
{
    [Serializable]
    public class CampaignListsSelected
    {
        public int ID { get; set; }

        public int CampaignID { get; set; }

        public int MailingListID { get; set; }
        public DateTime? Created { get; set; }

        /// <summary>
        /// Virtual navigation properties let Entity Framework lazy-load the related list and
        /// campaign when proxies are enabled.
        /// </summary>
        public virtual MailingList MailingList { get; set; }
        public virtual Campaign Campaign { get; set; }

        public CampaignListsSelected(int campiagnID, int mailingListID)
            : this()
        {
            this.CampaignID = campiagnID;
            this.MailingListID = mailingListID;
            this.Created = DateTime.Now;

        }
        public CampaignListsSelected()
        {
        }
    }
}
