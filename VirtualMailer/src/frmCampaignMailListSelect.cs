/*
 * Lists every mailing list in a grid with a tick box, description and member count, and returns
 * the ticked lists as new campaign-list links. The caller sets selectedLists and CampaignID before
 * showing the form. Load uses selectedLists to pre-tick rows, and btnOK_Click stamps CampaignID on
 * each result. OK reads the ticks back from the grid cells, not from the bound row objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Telerik.WinControls.UI;
using VirtualMailer.Helpers;

namespace VirtualMailer
{
    /// <summary>
    /// Ticks the mailing lists a campaign sends to. selectedLists seeds the ticks; on OK,
    /// newSelected holds one new CampaignListsSelected per ticked list and OKButtonClicked is true.
    /// The caller replaces the campaign's stored selection with it.
    /// </summary>
    public partial class frmCampaignMailListSelect : RadForm
    {
        public ICollection<CampaignListsSelected> selectedLists { get; set; }
        public int CampaignID { get; set; }
        public bool OKButtonClicked { get; private set; }
        /// <summary>
        /// Starts empty, so a caller reading it after Cancel gets an empty list rather than null;
        /// only btnOK_Click replaces it.
        /// </summary>
        public List<CampaignListsSelected> newSelected { get; private set; } = new List<CampaignListsSelected>();

        private const string SendColumn = "send to";

        public frmCampaignMailListSelect()
        {
            InitializeComponent();
            TelerikThemeHelper.ConfigureTopPanel(topPanel);
            TelerikThemeHelper.ConfigureBottomPanel(bottomPanel);
            TelerikThemeHelper.ConfigureRadFormControls(this);

            var gridHelper = new TelerikGridHelper(rgvMailingLists, false, true, true);
            gridHelper.GenerateGridViewCheckBoxColumn("Send To", 90, "Selected", true);
            gridHelper.GenerateGridviewTextColumn("ID", 0, "ID");
            gridHelper.GenerateGridviewTextColumn("Mailing List", 220, "Name");
            gridHelper.GenerateGridviewTextColumn("Description", -1, "Description");
            gridHelper.GenerateGridviewTextColumn("Members", 100, "Members");
        }

        private void frmCampaignMailListSelect_Load(object sender, EventArgs e)
        {
            // A null selectedLists gives an empty set, so every row starts unticked.
            var selectedIDs = new HashSet<int>((selectedLists ?? new List<CampaignListsSelected>()).Select(s => s.MailingListID));
            try
            {
                using (var db = new ZenvaNoMailerEntities())
                {
                    // One grouped query gives all the counts; a list with no member rows has no
                    // key here and shows 0 below.
                    var memberCounts = db.MailingListMembers.GroupBy(m => m.MailingListID)
                        .Select(g => new { ID = g.Key, Count = g.Count() })
                        .ToDictionary(g => g.ID, g => g.Count);

                    // ToList runs the ordered query first, because a TryGetValue call with an out
                    // variable cannot appear in a LINQ to Entities expression tree.
                    rgvMailingLists.DataSource = db.MailingLists.OrderBy(l => l.Name).ToList()
                        .Select(l => new MailListSelectRow
                        {
                            Selected = selectedIDs.Contains(l.ID),
                            ID = l.ID,
                            Name = l.Name,
                            Description = l.Description,
                            Members = memberCounts.TryGetValue(l.ID, out int count) ? count : 0
                        }).ToList();
                }
            }
            catch (Exception ex)
            {
                // On failure the DataSource assignment is skipped, and the error is shown and
                // logged while the form stays open.
                Common.DisplayAndLogException(ex, "loading the mailing lists");
            }
        }

        /// <summary>
        /// With CampaignID 12 and lists 3 and 5 ticked, newSelected becomes the links (12, 3) and
        /// (12, 5); a null cell counts as unticked.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            // The tick is read from the cells, so a tick still being edited counts as well.
            newSelected = rgvMailingLists.Rows
                .Where(row => Convert.ToBoolean(row.Cells[SendColumn].Value ?? false))
                .Select(row => new CampaignListsSelected(CampaignID, Convert.ToInt32(row.Cells["id"].Value)))
                .ToList();
            OKButtonClicked = true;
            DialogResult = DialogResult.OK;
            Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Holds one grid row; its property names are the data members the constructor binds the
        /// columns to.
        /// </summary>
        private class MailListSelectRow
        {
            public bool Selected { get; set; }
            public int ID { get; set; }
            public string Name { get; set; }
            public string Description { get; set; }
            public int Members { get; set; }
        }
    }
}
