/*
 * Shows the send history of one campaign in two linked grids. The constructor builds the columns.
 * Load reads the campaign name and the campaign's passes, newest first, with per-pass open and
 * bounce counts and summary totals. Load then calls LoadMessages, which runs again whenever the
 * pass selection changes. LoadMessages fills the lower grid with the messages of one pass and
 * derives each message's status, open count and bounce type from SentMessages, TrackingLogs and
 * BounceEvents. Each load opens its own database context and disposes it before returning.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Telerik.WinControls.UI;
using VirtualMailer.Helpers;

namespace VirtualMailer.FormsCampaignHistory
{
    /// <summary>
    /// A campaign's send history: its passes (CampaignPasses), and for the selected pass each sent
    /// message with its state, opens (TrackingLogs) and bounces (BounceEvents). Read only.
    /// </summary>
    public partial class frmCampaignHistory : RadForm
    {
        /// <summary>
        /// Filters the passes and also limits open lookups to this campaign's TrackingLogs.
        /// </summary>
        private readonly int campaignID;

        public frmCampaignHistory(int campaignId)
        {
            InitializeComponent();
            campaignID = campaignId;
            TelerikThemeHelper.ConfigureBottomPanel(bottomPanel);
            TelerikThemeHelper.ConfigureRadFormControls(this);

            var passHelper = new TelerikGridHelper(rgvPasses, false, true, false);
            passHelper.GenerateGridviewTextColumn("ID", 0, "ID");
            passHelper.GenerateGridviewDateColumn("Started", 170, "SendStartDate", false);
            passHelper.GenerateGridviewDateColumn("Finished", 170, "SendFinishDate", false);
            passHelper.GenerateGridviewTextColumn("Subject", -1, "MessageSubject");
            passHelper.GenerateGridviewTextColumn("To Send", 80, "TotalNumToSend");
            passHelper.GenerateGridviewTextColumn("Sent", 70, "TotalNumSent");
            passHelper.GenerateGridviewTextColumn("Failed", 70, "TotalNumFailed");
            passHelper.GenerateGridviewTextColumn("Opened", 80, "Opened");
            passHelper.GenerateGridviewTextColumn("Bounced", 80, "Bounced");

            var messageHelper = new TelerikGridHelper(rgvMessages, false, true, false);
            messageHelper.GenerateGridviewTextColumn("Recipient", 240, "Email");
            messageHelper.GenerateGridviewDateColumn("Sent On", 170, "Created", false);
            messageHelper.GenerateGridviewTextColumn("Status", 90, "Status");
            messageHelper.GenerateGridviewDateColumn("Opened On", 170, "MessageReadDate", false);
            messageHelper.GenerateGridviewTextColumn("Opens", 70, "Opens");
            messageHelper.GenerateGridviewTextColumn("Bounce", 140, "Bounce");
            messageHelper.GenerateGridviewTextColumn("Error", -1, "ErrorMessage");
            // Dates show with their time, as a pass can run more than once a day.
            rgvPasses.Columns["started"].FormatString = rgvPasses.Columns["finished"].FormatString = "{0:g}";
            // The columns are looked up by the lower-case names "started", "finished", "sent on"
            // and "opened on", so these strings must match the column names produced for the
            // headers above.
            rgvMessages.Columns["sent on"].FormatString = rgvMessages.Columns["opened on"].FormatString = "{0:g}";
        }

        private void frmCampaignHistory_Load(object sender, EventArgs e)
        {
            try
            {
                using (var db = new ZenvaNoMailerEntities())
                {
                    // The name is null when no campaign has this ID, and the title then ends after
                    // the dash.
                    string campaignName = db.Campaigns.Where(c => c.ID == campaignID).Select(c => c.Name).FirstOrDefault();
                    this.Text = "Campaign History - " + campaignName;
                    // The name is HTML-encoded so that a name containing "<" or "&" does not break
                    // the panel's markup.
                    topPanel.Text = "<html><b>" + System.Net.WebUtility.HtmlEncode(campaignName) + "</b><br />&nbsp;&nbsp;&nbsp;Each pass of this campaign, newest first, and the messages it sent.</html>";

                    // The projection runs in the database, so Opened and Bounced are counted
                    // there; "== true" counts only rows whose flag is true and skips both false
                    // and null.
                    var passes = db.CampaignPasses.Where(p => p.CampaignID == campaignID)
                        .OrderByDescending(p => p.SendStartDate)
                        .Select(p => new PassRow
                        {
                            ID = p.ID,
                            SendStartDate = p.SendStartDate,
                            SendFinishDate = p.SendFinishDate,
                            MessageSubject = p.MessageSubject,
                            TotalNumToSend = p.TotalNumToSend,
                            TotalNumSent = p.TotalNumSent,
                            TotalNumFailed = p.TotalNumFailed,
                            Opened = p.SentMessages.Count(m => m.MessageRead == true),
                            Bounced = p.SentMessages.Count(m => m.BounceDetected == true)
                        }).ToList();
                    rgvPasses.DataSource = passes;
                    // Null totals count as 0, so passes with 100, null and 50 sent give "150
                    // messages sent".
                    lblSummary.Text = string.Format("{0} passes, {1} messages sent, {2} failed", passes.Count, passes.Sum(p => p.TotalNumSent ?? 0), passes.Sum(p => p.TotalNumFailed ?? 0));
                }
            }
            catch (Exception ex)
            {
                Common.DisplayAndLogException(ex, "loading the history of campaign " + campaignID);
            }
            // Runs whether or not the query succeeded, so the panel gets its styling either way.
            TelerikThemeHelper.ConfigureTopPanel(topPanel);
            // The handler is attached only after the pass grid is bound, so binding does not start
            // a message query; the call below then fills the lower grid once.
            rgvPasses.SelectionChanged += (s, args) => LoadMessages();
            LoadMessages();
        }

        /// <summary>
        /// Finds the pass to show, runs three queries (its messages, the open counts per tracking
        /// GUID, and its bounce events), then merges them in memory into one MessageRow per
        /// message.
        /// </summary>
        private void LoadMessages()
        {
            // Until a pass is picked, the newest one is shown.
            var pass = (rgvPasses.SelectedRows.FirstOrDefault() ?? rgvPasses.CurrentRow ?? rgvPasses.Rows.FirstOrDefault())?.DataBoundItem as PassRow;
            // With no pass rows, for example after a failed load, an empty list is bound so the
            // lower grid shows no rows.
            if (pass == null)
            {
                rgvMessages.DataSource = new List<MessageRow>();
                return;
            }

            try
            {
                using (var db = new ZenvaNoMailerEntities())
                {
                    var messages = db.SentMessages.Where(m => m.CampaignPassID == pass.ID).OrderBy(m => m.Created).ToList();
                    var messageIDs = messages.Select(m => m.ID).ToList();
                    var guids = messages.Select(m => m.MessageGUID).ToList();
                    // Maps each tracking GUID to the number of its log rows; messages that have no
                    // log rows are missing from the map.
                    var opens = db.TrackingLogs.Where(t => t.CampaignID == campaignID && guids.Contains(t.TrackingGUID))
                        .GroupBy(t => t.TrackingGUID).Select(g => new { g.Key, Count = g.Count() })
                        .ToDictionary(g => g.Key, g => g.Count);
                    // The events are sorted newest first and grouped in memory, so First() is the
                    // latest event for each message: for events processed at 09:00 and 11:00, the
                    // 11:00 one is kept.
                    var bounces = db.BounceEvents.Where(b => b.SentMessageID.HasValue && messageIDs.Contains(b.SentMessageID.Value))
                        .OrderByDescending(b => b.ProcessedDate).ToList()
                        .GroupBy(b => b.SentMessageID.Value).ToDictionary(g => g.Key, g => g.First());

                    rgvMessages.DataSource = messages.Select(m =>
                    {
                        bounces.TryGetValue(m.ID, out BounceEvent bounce);
                        // The type comes from the latest event; with no event, or one with a null
                        // CommonType, it falls back to the message's own BounceCommonType when
                        // BounceDetected is true, and otherwise to "".
                        string bounceType = bounce?.CommonType ?? (m.BounceDetected == true ? m.BounceCommonType : "");
                        // Status checks in order: SendSuccess not true (false or null) gives
                        // "Failed", then any bounce gives "Bounced", then a read gives "Opened",
                        // otherwise "Sent". A message that was read and also bounced therefore
                        // shows "Bounced". The null GUID check comes first because
                        // Dictionary.TryGetValue throws on a null key.
                        return new MessageRow
                        {
                            Email = m.Email,
                            Created = m.Created,
                            Status = m.SendSuccess != true ? "Failed" : (bounce != null || m.BounceDetected == true) ? "Bounced" : m.MessageRead == true ? "Opened" : "Sent",
                            MessageReadDate = m.MessageReadDate,
                            Opens = m.MessageGUID != null && opens.TryGetValue(m.MessageGUID, out int count) ? count : 0,
                            Bounce = bounceType,
                            ErrorMessage = m.ErrorMessage
                        };
                    }).ToList();
                }
            }
            catch (Exception ex)
            {
                Common.DisplayAndLogException(ex, "loading the messages of campaign pass " + pass.ID);
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// A flat row for the pass grid; its property names are the field names bound by the pass
        /// columns, and LoadMessages reads ID back from the selected row.
        /// </summary>
        private class PassRow
        {
            public int ID { get; set; }
            public DateTime? SendStartDate { get; set; }
            public DateTime? SendFinishDate { get; set; }
            public string MessageSubject { get; set; }
            public int TotalNumToSend { get; set; }
            public int? TotalNumSent { get; set; }
            public int? TotalNumFailed { get; set; }
            public int Opened { get; set; }
            public int Bounced { get; set; }
        }

        /// <summary>
        /// A computed row for the message grid; Status is one of the four values set in
        /// LoadMessages, and Bounce is "" when there is no bounce.
        /// </summary>
        private class MessageRow
        {
            public string Email { get; set; }
            public DateTime? Created { get; set; }
            public string Status { get; set; }
            public DateTime? MessageReadDate { get; set; }
            public int Opens { get; set; }
            public string Bounce { get; set; }
            public string ErrorMessage { get; set; }
        }
    }
}
