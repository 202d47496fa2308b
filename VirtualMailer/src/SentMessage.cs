/*
 * Holds one outgoing message's content, send result, retry count, delivery, read and bounce
 * tracking, linked to a campaign pass and a mailing list address. The constructor with arguments
 * gives each message a fresh GUID string, empty text fields and false flags, so those nullable
 * fields start known rather than null. The parameterless constructor leaves every property at its
 * default.
 */
using System;

namespace VirtualMailer
{
    [Serializable]
    public class SentMessage
    {
        public SentMessage()
        {

        }

        public SentMessage(DateTime created, int campaignPassID, int listAddressID): this()
        {
            // NewGuid().ToString() gives the hyphenated 8-4-4-4-12 hex form, 36 characters long.
            this.MessageGUID = System.Guid.NewGuid().ToString();
            this.MessageHTML = "";
            this.MessageText = "";
            this.Email = "";
            this.SendSuccess = false;
            this.RetryAttempts = 0;
            this.SMTPLogInfo = "";
            this.ErrorMessage = "";
            this.MessageDelivered = false;
            this.MessageDeliveredDate = null;
            this.MessageRead = false;
            this.MessageReadDate = null;
            this.Created = created;
            this.CampaignPassID = campaignPassID;
            this.MailingListAddressID = listAddressID;
            this.BounceDetected = false;
            this.BounceDate = null;
            this.BounceCommonType = string.Empty;
            this.BounceDetailedType = string.Empty;
            this.BounceReason = string.Empty;
            this.BounceRemoteId = string.Empty;
            this.ReturnPathUsed = string.Empty;
        }

        public int ID { get; set; }

        public string MessageGUID { get; set; }

        public string MessageHTML { get; set; }

        public string MessageText { get; set; }

        public string Email { get; set; }

        /// <summary>
        /// Nullable, but the constructor with arguments sets false; only the parameterless
        /// constructor leaves it null.
        /// </summary>
        public bool? SendSuccess { get; set; }

        public int RetryAttempts { get; set; }

        public string SMTPLogInfo { get; set; }

        public string ErrorMessage { get; set; }

        public bool? MessageDelivered { get; set; }

        public DateTime? MessageDeliveredDate { get; set; }

        public bool? MessageRead { get; set; }

        public DateTime? MessageReadDate { get; set; }

        public DateTime? Created { get; set; }

        public int CampaignPassID { get; set; }

        /// <summary>
        /// Nullable here, yet the constructor takes a plain int, so objects built through it start
        /// with an address ID set.
        /// </summary>
        public int? MailingListAddressID { get; set; }

        public bool? BounceDetected { get; set; }

        public DateTime? BounceDate { get; set; }

        public string BounceCommonType { get; set; }

        public string BounceDetailedType { get; set; }

        public string BounceReason { get; set; }

        public string BounceRemoteId { get; set; }

        public string ReturnPathUsed { get; set; }

        public virtual CampaignPass CampaignPass { get; set; }

        public virtual MailingListAddress MailingListAddress { get; set; }
    }
} // end of namespace
