/*
 * Records one sending run of a campaign. The full constructor snapshots the campaign's sender,
 * reply-to, CC and BCC names and addresses, its subject and bodies, and its MySQL connection
 * settings, so reassigning those campaign properties later leaves the pass's values as they were.
 * Counters track progress against the total to send, and the messages sent in the run collect in
 * SentMessages.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace VirtualMailer
{
    [Serializable]
    public class CampaignPass
    {

        /// <summary>
        /// Starts SentMessages as an empty HashSet so the collection is not null right after
        /// construction, including for a pass built with no arguments.
        /// </summary>
        public CampaignPass()
        {
            this.SentMessages = new HashSet<SentMessage>();
        }

        /// <summary>
        /// Chains to the parameterless constructor first so SentMessages exists. campaign must not
        /// be null, since its properties are read directly and its ID becomes CampaignID.
        /// </summary>
        public CampaignPass(DateTime startDate, string campaignPassGUID, int totalNumMessages, Campaign campaign) : this()
        {

            this.CampaignPassGUID = campaignPassGUID;
            this.SendStartDate = startDate;
            // A new pass has a start date but no finish date.
            this.SendFinishDate = null;

            this.MessageFromName = campaign.MessageFromName;
            this.MessageFromAddress = campaign.MessageFromAddress;
            this.MessageReplyToName = campaign.MessageReplyToName;
            this.MessageReplyToAddress = campaign.MessageReplyToAddress;
            this.MessageCCName = campaign.MessageCCName;
            this.MessageCCAddress = campaign.MessageCCAddress;
            this.MessageBCCName = campaign.MessageBCCName;
            this.MessageBCCAddress = campaign.MessageBCCAddress;
            this.MessageSubject = campaign.MessageSubject;
            this.MessageText = campaign.MessageText;
            this.MessageHTML = campaign.MessageHTML;

            // For example, totalNumMessages of 500 gives 500 to send, 0 sent and 0 failed; sent
            // and failed are nullable but are set to zero here.
            this.TotalNumToSend = totalNumMessages;
            this.TotalNumSent = 0;
            this.TotalNumFailed = 0;

            this.MySQLHost = campaign.MySQLHost;
            this.MySQLLogin = campaign.MySQLLogin;
            this.MySQLPassword = campaign.MySQLPassword;
            this.MySQLPort = campaign.MySQLPort;

            this.CampaignID = campaign.ID;
        }

        public int ID { get; set; }
        public string CampaignPassGUID { get; set; }
        public DateTime? SendStartDate { get; set; }
        public DateTime? SendFinishDate { get; set; }

        public string MessageFromName { get; set; }
        public string MessageFromAddress { get; set; }
        public string MessageReplyToName { get; set; }
        public string MessageReplyToAddress { get; set; }
        public string MessageCCName { get; set; }
        public string MessageCCAddress { get; set; }
        public string MessageBCCName { get; set; }
        public string MessageBCCAddress { get; set; }
        public string MessageSubject { get; set; }
        public string MessageText { get; set; }
        public string MessageHTML { get; set; }

        public int TotalNumToSend { get; set; }
        /// <summary>
        /// Nullable, so a pass made with the parameterless constructor has null here rather than
        /// zero.
        /// </summary>
        public int? TotalNumSent { get; set; }
        public int? TotalNumFailed { get; set; }

        public string MySQLHost { get; set; }
        public string MySQLLogin { get; set; }
        public string MySQLPassword { get; set; }
        public int? MySQLPort { get; set; }

        public int CampaignID { get; set; }
        public virtual Campaign Campaign { get; set; }
        public virtual ICollection<SentMessage> SentMessages { get; set; }
    }
}
