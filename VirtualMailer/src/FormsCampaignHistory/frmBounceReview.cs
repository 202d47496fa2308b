/*
 * Shows a table of bounce events for a chosen date range and, for the selected row, fills text
 * panes and enables the buttons that act on that row. Load applies styling, builds the grid
 * columns, sets the date pickers from the constructor's dates or from a 30-day default, and then
 * runs LoadBounceData. LoadBounceData asks BounceReviewService for rows, binds them and selects
 * the first one. Every change of selection goes through GetSelectedRow, which UpdateDetails,
 * UpdateButtonState and the action handlers all share, so they always act on the same row.
 * Double-clicking a data row does the same as Open Contact.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using VirtualMailer.Helpers;
using VirtualMailer.Models;
using VirtualMailer.Services;
using Telerik.WinControls.UI;
using Telerik.WinControls;
using System.Data.Entity.Infrastructure;

namespace VirtualMailer.FormsCampaignHistory
{
    public partial class frmBounceReview : RadForm
    {
        /// <summary>
        /// Created with the form, and this single instance serves every refresh for the form's
        /// lifetime.
        /// </summary>
        private readonly BounceReviewService _reviewService = new BounceReviewService();

        /// <summary>
        /// Null means no date was given to the constructor, so Load falls back to the default
        /// range.
        /// </summary>
        private DateTime? _initialDateFrom;
        private DateTime? _initialDateTo;

        /// <summary>
        /// Holds the list from the last successful load, and it is also the grid's DataSource. If
        /// the service throws, the previous list stays.
        /// </summary>
        private List<BounceReviewRow> _rows = new List<BounceReviewRow>();

        /// <summary>
        /// The handlers are attached after InitializeComponent because the controls must exist
        /// first. CellFormatting is attached later, in Load, once the columns have been built.
        /// </summary>
        public frmBounceReview()
        {
            InitializeComponent();

            this.Load += FrmBounceReview_Load;
            this.gridBounces.SelectionChanged += GridBounces_SelectionChanged;
            this.gridBounces.CellDoubleClick += GridBounces_CellDoubleClick;
            this.btnToggleFilter.ToggleStateChanged += BtnToggleFilter_ToggleStateChanged;
        }

        /// <summary>
        /// Only stores the dates, without the time of day. The pickers are set from them in Load,
        /// because the grid and pickers are not filled until then.
        /// </summary>
        public frmBounceReview(DateTime dateFrom, DateTime dateTo)
            : this()
        {
            _initialDateFrom = dateFrom.Date;
            _initialDateTo = dateTo.Date;
        }

        /// <summary>
        /// If this is called before the form has loaded, Load later overwrites both pickers with
        /// the constructor dates or the default range. With refresh false, the grid keeps its old
        /// rows until Refresh is clicked.
        /// </summary>
        internal void SetDateRange(DateTime dateFrom, DateTime dateTo, bool refresh)
        {
            dtFrom.Value = dateFrom.Date;
            dtTo.Value = dateTo.Date;

            if (refresh)
                LoadBounceData();
        }

        private void FrmBounceReview_Load(object sender, EventArgs e)
        {
            VirtualMailer.Helpers.TelerikThemeHelper.ConfigureTopPanel(panelTop);
            VirtualMailer.Helpers.TelerikThemeHelper.StyleToggleButton(btnToggleFilter);
            ConfigureGrid();
            this.gridBounces.CellFormatting += GridBounces_CellFormatting;

            // With no dates given and today being 3/24, the range becomes 2/22 through 3/24.
            dtFrom.Value = _initialDateFrom?.Date ?? DateTime.Today.AddDays(-30);
            dtTo.Value = _initialDateTo?.Date ?? DateTime.Today;

            LoadBounceData();
        }

        /// <summary>
        /// Clears any existing columns first, so that calling this again does not add a second set
        /// of columns.
        /// </summary>
        private void ConfigureGrid()
        {
            Telerik.WinControls.UI.RadGridView grid = gridBounces;
            grid.Columns.Clear();

            VirtualMailer.Helpers.TelerikGridHelper tgh = new VirtualMailer.Helpers.TelerikGridHelper(grid, true, true, false, 34);

            tgh.GenerateGridviewTextColumn("ID", 0, "BounceEventID", false);
            tgh.GenerateGridviewTextColumn("Recipient", 220, "RecipientDisplay", false);
            tgh.GenerateGridviewDateColumn("Event Date", 140, "EventDate", false, false);
            tgh.GenerateGridviewTextColumn("Common Type", 120, "CommonType", false);
            tgh.GenerateGridviewTextColumn("Detailed Type", 160, "DetailedType", false);
            tgh.GenerateGridViewCheckBoxColumn("Suppression Event", 95, "IsSuppressionEvent", false);
            tgh.GenerateGridViewCheckBoxColumn("Currently Suppressed", 105, "IsCurrentlySuppressed", false);
            tgh.GenerateGridViewCheckBoxColumn("Unresolved", 80, "IsUnresolved", false);
            tgh.GenerateGridViewCheckBoxColumn("Sent Message Identified", 115, "SentMessageIdentified", false);
            tgh.GenerateGridViewCheckBoxColumn("Campaign Identified", 105, "CampaignIdentified", false);
            tgh.GenerateGridViewCheckBoxColumn("Contact Resolved", 95, "ContactResolved", false);
            tgh.GenerateGridviewTextColumn("Campaign", 220, "CampaignName", false);
            tgh.GenerateGridviewTextColumn("Mail Account", 180, "MailAccountName", false);
            tgh.GenerateGridviewTextColumn("Current Contact", 220, "ResolvedContactName", false);
            tgh.GenerateGridviewTextColumn("Current Email", 220, "ResolvedContactEmail", false);
            tgh.GenerateGridviewTextColumn("Description", 320, "Description", false);

            grid.AutoSizeColumnsMode = GridViewAutoSizeColumnsMode.Fill;
            grid.MasterTemplate.AllowAutoSizeColumns = false;
            grid.HorizontalScrollState = ScrollState.AlwaysHide;
            grid.AllowDeleteRow = false;
            grid.MultiSelect = false;

            // Matches the filter row to the toggle's current state, so rebuilding the grid keeps
            // whatever the user last chose.
            ApplyFilterRowState(btnToggleFilter.ToggleState == Telerik.WinControls.Enumerations.ToggleState.On);

            // The columns are looked up by lowercase names, and each lookup is null-checked, so a
            // name that does not resolve is simply skipped instead of throwing.
            if (grid.Columns["event date"] != null)
                grid.Columns["event date"].FormatString = "{0:g}";

            // The check-box columns show flags from the service, so they are made read-only to
            // keep a click from changing the bound rows.
            foreach (string colName in new[]
            {
                "suppression event",
                "currently suppressed",
                "unresolved",
                "sent message identified",
                "campaign identified",
                "contact resolved"
            })
            {
                if (grid.Columns[colName] != null)
                    grid.Columns[colName].ReadOnly = true;
            }
        }

        /// <summary>
        /// Both properties are set together, so that hiding the row also turns filtering off
        /// instead of leaving a hidden filter applied.
        /// </summary>
        private void ApplyFilterRowState(bool showFilterRow)
        {
            gridBounces.EnableFiltering = showFilterRow;
            gridBounces.ShowFilteringRow = showFilterRow;
        }

        /// <summary>
        /// Only the date parts are compared. A range from 3/10 to 3/9 is rejected with a message,
        /// and the grid keeps showing its previous rows.
        /// </summary>
        private void LoadBounceData()
        {
            if (dtTo.Value.Date < dtFrom.Value.Date)
            {
                VirtualMailer.Helpers.MessageBoxHelper.Show(this,
                    "The end date must be on or after the start date.",
                    "Invalid Date Range",
                    MessageBoxButtons.OK,
                    Telerik.WinControls.RadMessageIcon.Exclamation);
                return;
            }

            // The cursor is saved here so that the finally block restores it even when the service
            // call throws.
            Cursor previous = Cursor.Current;

            try
            {
                Cursor.Current = Cursors.WaitCursor;

                BounceReviewFilter filter = new BounceReviewFilter
                {
                    DateFrom = dtFrom.Value.Date,
                    DateTo = dtTo.Value.Date
                };

                _rows = _reviewService.GetBounceReviewRows(filter);

                // The source is set to null before the new list is bound, so the grid drops the
                // old binding and picks up the new list even when it is a reused instance.
                gridBounces.DataSource = null;
                gridBounces.DataSource = _rows;

                // Making the first row current and selected gives the details panes and buttons a
                // row to show right after a load, instead of staying empty.
                if (gridBounces.Rows.Count > 0)
                {
                    GridViewDataRowInfo first = gridBounces.Rows[0] as GridViewDataRowInfo;
                    if (first != null)
                    {
                        first.IsCurrent = true;
                        first.IsSelected = true;
                    }
                }

                UpdateDetails();
                UpdateButtonState();

                // The title shows the row count, for example "Bounce Data (12 rows)".
                this.Text = $"Bounce Data ({_rows.Count} rows)";
            }
            catch (Exception ex)
            {
                // Errors from the service or from binding are reported and logged here instead of
                // being passed to the caller. The cursor is then restored.
                VirtualMailer.Common.DisplayAndLogException(ex, "loading bounce review data");
            }
            finally
            {
                Cursor.Current = previous;
            }
        }

        /// <summary>
        /// Uses the first selected data row and falls back to the current row. Header and filter
        /// rows are not GridViewDataRowInfo, so when one of them is current, the result is null.
        /// </summary>
        private BounceReviewRow GetSelectedRow()
        {
            GridViewRowInfo selectedRow =
                gridBounces.SelectedRows.FirstOrDefault(r => r is GridViewDataRowInfo) ??
                gridBounces.CurrentRow;

            if (!(selectedRow is GridViewDataRowInfo))
                return null;

            return selectedRow.DataBoundItem as BounceReviewRow;
        }

        /// <summary>
        /// With no row selected, all four panes are blanked so that text from a previous row does
        /// not stay on screen. Null fields from the row show as empty text.
        /// </summary>
        private void UpdateDetails()
        {
            BounceReviewRow row = GetSelectedRow();

            if (row == null)
            {
                txtResolutionSummary.Text = string.Empty;
                txtTechnicalSummary.Text = string.Empty;
                txtDescription.Text = string.Empty;
                txtMimePreview.Text = string.Empty;
                return;
            }

            txtResolutionSummary.Text = row.ResolutionSummary ?? string.Empty;
            txtTechnicalSummary.Text = row.TechnicalSummary ?? string.Empty;
            txtDescription.Text = row.Description ?? string.Empty;
            txtMimePreview.Text = row.RawBounceMimePreview ?? string.Empty;
        }

        private void UpdateButtonState()
        {
            BounceReviewRow row = GetSelectedRow();
            bool hasRow = row != null;
            // Open Contact needs both the resolved flag and an ID. A row that matches several
            // contacts therefore keeps the button disabled.
            btnOpenContact.Enabled = hasRow && row.ContactResolved && row.ResolvedContactID.HasValue;
            btnOpenCampaignHistory.Enabled = hasRow && row.CampaignID.HasValue;
            btnViewRawMime.Enabled = hasRow && row.HasRawBounceMime;
        }

        private void GridBounces_SelectionChanged(object sender, EventArgs e)
        {
            UpdateDetails();
            UpdateButtonState();
        }

        /// <summary>
        /// Header and filter cells are ignored. For a data row, the action uses the selected row
        /// from GetSelectedRow.
        /// </summary>
        private void GridBounces_CellDoubleClick(object sender, GridViewCellEventArgs e)
        {
            if (e == null || e.Row == null || !(e.Row is GridViewDataRowInfo))
                return;

            OpenSelectedContact();
        }

        /// <summary>
        /// Only three columns are colored. Unresolved takes precedence, so a row that is both
        /// unresolved and a suppression event gets the first color.
        /// </summary>
        private void GridBounces_CellFormatting(object sender, CellFormattingEventArgs e)
        {
            GridViewDataRowInfo rowInfo = e.Row as GridViewDataRowInfo;
            BounceReviewRow row = rowInfo != null ? rowInfo.DataBoundItem as BounceReviewRow : null;

            if (row == null)
                return;

            string fieldName = e.CellElement.ColumnInfo.Name;

            bool isSourceAddressField =
                fieldName == "recipient" ||
                fieldName == "detailed type" ||
                fieldName == "current contact";

            if (isSourceAddressField && row.IsUnresolved)
            {
                e.CellElement.ForeColor = Color.FromArgb(214, 180, 34);
                return;
            }

            if (isSourceAddressField && row.IsSuppressionEvent)
            {
                e.CellElement.ForeColor = Color.FromArgb(214, 118, 34);
                return;
            }

            // Grid cell elements are reused while scrolling, so the locally set color is cleared
            // here. Without this, a color from one row could appear on another row.
            e.CellElement.ResetValue(
                Telerik.WinControls.VisualElement.ForeColorProperty,
                ValueResetFlags.Local);
        }

        private void btnRefresh_Click(object sender, EventArgs e)
        {
            LoadBounceData();
        }

        private void btnOpenContact_Click(object sender, EventArgs e)
        {
            OpenSelectedContact();
        }

        /// <summary>
        /// The conditions are checked again here because a double click reaches this method
        /// whatever state the button is in. The messages explain why nothing was opened: either the
        /// address matched several contacts, or it matched none.
        /// </summary>
        private void OpenSelectedContact()
        {
            BounceReviewRow row = GetSelectedRow();
            if (row == null)
                return;

            if (row.ContactResolved && row.ResolvedContactID.HasValue)
            {
                VirtualMailer.Helpers.MenuActions.LoadContactEditor(row.ResolvedContactID.Value, null);
                return;
            }

            if (row.IsAmbiguousContactMatch)
            {
                VirtualMailer.Helpers.MessageBoxHelper.Show(this,
                    $"This bounce event matches {row.MatchingContactCount} current contacts. Open Contact is only available when the email resolves to a single current contact.",
                    "Ambiguous Contact Match",
                    MessageBoxButtons.OK,
                    Telerik.WinControls.RadMessageIcon.Info);
                return;
            }

            VirtualMailer.Helpers.MessageBoxHelper.Show(this,
                "No current contact could be resolved for this bounce event.",
                "Contact Not Available",
                MessageBoxButtons.OK,
                Telerik.WinControls.RadMessageIcon.Info);
        }

        private void btnOpenCampaignHistory_Click(object sender, EventArgs e)
        {
            BounceReviewRow row = GetSelectedRow();
            if (row == null)
                return;

            if (!row.CampaignID.HasValue)
            {
                VirtualMailer.Helpers.MessageBoxHelper.Show(this,
                    "No campaign was identified for this bounce event.",
                    "Campaign Not Available",
                    MessageBoxButtons.OK,
                    Telerik.WinControls.RadMessageIcon.Info);
                return;
            }

            // The history form is shown modally and owned by this form, so this form stays blocked
            // until it is closed.
            Form frm = new FormsCampaignHistory.frmCampaignHistory(row.CampaignID.Value);
            frm.StartPosition = FormStartPosition.CenterParent;
            frm.Owner = this;
            frm.ShowDialog(this);
        }

        /// <summary>
        /// The viewer gets the full RawBounceMime, while the details pane shows only
        /// RawBounceMimePreview. The title includes the event ID, for example "Raw MIME - Bounce
        /// Event 42".
        /// </summary>
        private void btnViewRawMime_Click(object sender, EventArgs e)
        {
            BounceReviewRow row = GetSelectedRow();
            if (row == null)
                return;

            if (!row.HasRawBounceMime)
            {
                VirtualMailer.Helpers.MessageBoxHelper.Show(this,
                    "No raw MIME is stored for this bounce event.",
                    "Raw MIME Not Available",
                    MessageBoxButtons.OK,
                    Telerik.WinControls.RadMessageIcon.Info);
                return;
            }

            frmBounceMimeViewer frm = new frmBounceMimeViewer(
                "Raw MIME - Bounce Event " + row.BounceEventID.ToString(),
                row.RawBounceMime);
            frm.ShowDialog(this);
        }

        private void BtnToggleFilter_ToggleStateChanged(object sender, StateChangedEventArgs e)
        {
            ApplyFilterRowState(e.ToggleState == Telerik.WinControls.Enumerations.ToggleState.On);
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void panelTop_Paint(object sender, PaintEventArgs e)
        {

        }
    }
}
