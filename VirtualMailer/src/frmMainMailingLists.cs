/*
 * Shows every mailing list in a grid with per-list member counts, and lets the user create a list,
 * delete one or open one for editing. Load builds the columns, applies the saved filter-row
 * setting and fills the grid. PopulateMailListGrid rebuilds all rows, while SmartRefresh
 * reconciles existing rows in place by ID. Both compute stats for all lists in one database pass
 * through GetMailingListStats and hand each row its own entry to PopulateMailListGridItem. The
 * record-count label reflects the grid's visible rows, so it is refreshed after bulk changes and
 * whenever the filter changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Entity;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Telerik.WinControls;
using Telerik.WinControls.Enumerations;
using Telerik.WinControls.Primitives;
using Telerik.WinControls.UI;
using VirtualMailer.Helpers;
using VirtualMailer.Licensing;
using VirtualMailer.Properties;

namespace VirtualMailer;

public class frmMainMailingLists : RadForm
{
	/// <summary>
	/// Per-list member tallies shown in the grid. The categories overlap: a member counts once in
	/// TotalMembers and in each of Disabled, Unsubscribed and Suppressed that applies, while
	/// DeliverableCount counts only members in none of those three.
	/// </summary>
	internal sealed class MailingListGridStats
	{
		internal int TotalMembers { get; set; }

		internal int DeliverableCount { get; set; }

		internal int DisabledCount { get; set; }

		internal int UnsubscribedCount { get; set; }

		internal int SuppressedCount { get; set; }
	}

	private IContainer components;

	private RadPanel panelTopSub;

	private RadButton btnDelete;

	private RadToggleButton btnFilter;

	private RadButton btnNew;

	private RadGridView MailListGrid;

	private RadLabel labelRecordCount;

	private bool IsFormLoading = true;

	public frmMainMailingLists()
	{
		InitializeComponent();
		TelerikThemeHelper.ApplyStandardFontRecursive(panelTopSub);
		btnNew.Click += BtnNew_Click;
		btnFilter.ToggleStateChanged += btnFilter_ToggleStateChanged;
		btnDelete.Click += BtnDelete_Click;
		MailListGrid.CellDoubleClick += rgvMailingLists_CellDoubleClick;
		// Re-evaluated on every selection change, so Delete is enabled only while a row is
		// selected.
		MailListGrid.SelectionChanged += (s, e) => SetControlState();
	}

	private void frmMainMailingLists_Load(object sender, EventArgs e)
	{
		MailListGrid.Dock = DockStyle.Fill;
		// The ID column gets width 0, so it stays in the grid for lookups by cell name without
		// taking visible space. Column order here must match the argument order of Rows.Add in
		// PopulateMailListGridItem, because that call fills cells by position.
		TelerikGridHelper telerikGridHelper = new TelerikGridHelper(MailListGrid, true, true, false);
		telerikGridHelper.GenerateGridviewTextColumn("ID", 0);
		telerikGridHelper.GenerateGridviewTextColumn("List Name", 150);
		telerikGridHelper.GenerateGridviewTextColumn("Campaigns Using", 150);
		telerikGridHelper.GenerateGridviewTextColumn("Total Members", 150);
		telerikGridHelper.GenerateGridviewTextColumn("Deliverable", 150);
		telerikGridHelper.GenerateGridviewTextColumn("Disabled", 150);
		telerikGridHelper.GenerateGridviewTextColumn("Unsubscribed", 150);
		telerikGridHelper.GenerateGridviewTextColumn("Suppressed", 150);
		telerikGridHelper.GenerateGridviewDateColumn("Created", 150);
		// One saved setting drives both the toggle button and the grid's filtering, so they start
		// in agreement.
		btnFilter.ToggleState = (Settings.Default.FilterRow_MailingLists ? ToggleState.On : ToggleState.Off);
		MailListGrid.EnableFiltering = Settings.Default.FilterRow_MailingLists;
		MailListGrid.ShowFilteringRow = Settings.Default.FilterRow_MailingLists;
		MailListGrid.FilterChanged += MailListGrid_FilterChanged;
		this.PopulateMailListGrid();
		IsFormLoading = false;
	}

	private void BtnNew_Click(object sender, EventArgs e)
	{
		// The license check is given the current number of lists; if it refuses, the method
		// returns before any dialog opens.
		if (!LicenseEnforcer.CanAddMailingList(MailingList.GetMailingLists().Count, this))
		{
			return;
		}
		string itemName = "";
		string itemDescription = "";
		using (frmItemProperties frmItemProperties = new frmItemProperties())
		{
			frmItemProperties.StartPosition = FormStartPosition.CenterParent;
			frmItemProperties.ItemName = itemName;
			frmItemProperties.ItemDescription = itemDescription;
			frmItemProperties.editType = EditorObjectType.MailList;
			frmItemProperties.ShowDialog(this);
			if (frmItemProperties != null && frmItemProperties.OKButtonClicked)
			{
				itemName = frmItemProperties.ItemName;
				itemDescription = frmItemProperties.ItemDescription;
				// Passes -1 rather than an existing list ID, together with the entered name and
				// description; the grid itself is not changed here.
				MenuActions.LoadMailListEditor(-1, itemName, itemDescription);
			}
		}
	}

	private void BtnDelete_Click(object sender, EventArgs e)
	{
		// With several rows selected, only the first selected row is deleted.
		if (!MailListGrid.SelectedRows.Count().Equals(0))
		{
			int id = Convert.ToInt32(MailListGrid.SelectedRows[0].Cells["ID"].Value);
			if (MessageBoxHelper.Show("Are you sure you want to delete this Mailing List? This action will remove this mailing list only, no contacts will be deleted.", "Confirm Delete", MessageBoxButtons.YesNo, RadMessageIcon.Question) == DialogResult.Yes)
			{
				// On failure the message returned by Delete is shown and the grid is left as it
				// was; on success the whole grid is rebuilt.
				if (!MailingList.Delete(id, out var message))
				{
					MessageBoxHelper.Show(message, "Delete Failed", MessageBoxButtons.OK, RadMessageIcon.Error);
					return;
				}
				this.PopulateMailListGrid();
			}
		}
	}

	/// <summary>
	/// Example: the grid holds IDs 1, 2 and 3 and the database returns 2, 3 and 4; rows 2 and 3 are
	/// updated in place, row 1 is removed and row 4 is appended at the end.
	/// </summary>
	internal void SmartRefresh()
	{
		List<MailingList> mailingLists = MailingList.GetMailingLists();
		Dictionary<int, MailingListGridStats> mailingListStats = GetMailingListStats(mailingLists.Select((MailingList l) => l.ID));
		List<int> existingIds = new List<int>();
		List<GridViewRowInfo> rowsToRemove = new List<GridViewRowInfo>();
		foreach (GridViewRowInfo row in MailListGrid.Rows)
		{
			int id = Convert.ToInt32(row.Cells["ID"].Value);
			existingIds.Add(id);
			MailingList mailingList = mailingLists.FirstOrDefault((MailingList l) => l.ID == id);
			if (mailingList != null)
			{
				// updateCount is false so the label is set once after all changes; each call scans
				// the rows again to find the matching ID.
				this.PopulateMailListGridItem(mailingList, updateRowOnly: true, updateCount: false, GetMailingListGridStats(mailingListStats, mailingList.ID));
			}
			else
			{
				rowsToRemove.Add(row);
			}
		}
		// Removals are collected and done after the first loop because removing from
		// MailListGrid.Rows while enumerating it would change the collection under foreach.
		foreach (GridViewRowInfo rowToRemove in rowsToRemove)
		{
			MailListGrid.Rows.Remove(rowToRemove);
		}
		foreach (MailingList mailingList in mailingLists)
		{
			if (!existingIds.Contains(mailingList.ID))
			{
				this.PopulateMailListGridItem(mailingList, updateRowOnly: false, updateCount: false, GetMailingListGridStats(mailingListStats, mailingList.ID));
			}
		}
		UpdateRecordCount();
	}

	private void PopulateMailListGrid()
	{
		// Rows are cleared first, so the grid ends in the order GetMailingLists returns.
		MailListGrid.Rows.Clear();
		List<MailingList> mailingLists = MailingList.GetMailingLists();
		Dictionary<int, MailingListGridStats> mailingListStats = GetMailingListStats(mailingLists.Select((MailingList x) => x.ID));
		foreach (MailingList item in mailingLists)
		{
			this.PopulateMailListGridItem(item, updateRowOnly: false, updateCount: false, GetMailingListGridStats(mailingListStats, item.ID));
		}
		UpdateRecordCount();
		this.SetControlState();
	}

	/// <summary>
	/// When stats is null, a separate query runs for just this list, so callers handling many lists
	/// pass precomputed stats. With updateRowOnly, the matching row is edited and nothing happens
	/// if no row has that ID; otherwise a new row is always appended, even if one with that ID
	/// exists.
	/// </summary>
	internal void PopulateMailListGridItem(MailingList mailList, bool updateRowOnly, bool updateCount = true, MailingListGridStats stats = null)
	{
		stats = stats ?? GetMailingListGridStats(GetMailingListStats(new int[1] { mailList.ID }), mailList.ID);
		string idText = mailList.ID.ToString();
		string listName = mailList.Name;
		string campaignCount = mailList.CampaignCount.ToString();
		string totalMembers = stats.TotalMembers.ToString();
		string deliverableCount = stats.DeliverableCount.ToString();
		string unsubscribedCount = stats.UnsubscribedCount.ToString();
		string disabledCount = stats.DisabledCount.ToString();
		string suppressedCount = stats.SuppressedCount.ToString();
		DateTime created = mailList.Created;
		if (updateRowOnly)
		{
			int id = mailList.ID;
			foreach (GridViewRowInfo row in MailListGrid.Rows)
			{
				if (Convert.ToInt32(row.Cells["ID"].Value) == id)
				{
					row.Cells["List Name"].Value = listName;
					row.Cells["Campaigns Using"].Value = campaignCount;
					row.Cells["Total Members"].Value = totalMembers;
					row.Cells["Deliverable"].Value = deliverableCount;
					row.Cells["Disabled"].Value = disabledCount;
					row.Cells["Unsubscribed"].Value = unsubscribedCount;
					row.Cells["Suppressed"].Value = suppressedCount;
					row.Cells["Created"].Value = created;
					break;
				}
			}
		}
		else
		{
			// Values go in by position: Disabled comes before Unsubscribed here to match the
			// column order, although the locals are built in a different order.
			MailListGrid.Rows.Add(idText, listName, campaignCount, totalMembers, deliverableCount, disabledCount, unsubscribedCount, suppressedCount, created);
		}
		if (updateCount)
		{
			UpdateRecordCount();
		}
	}

	private void SetControlState()
	{
		btnDelete.Enabled = MailListGrid.SelectedRows.Count > 0;
	}

	private void rgvMailingLists_CellDoubleClick(object sender, GridViewCellEventArgs e)
	{
		// Header and filter rows report a negative index and are ignored.
		if (e.RowIndex > -1)
		{
			MenuActions.LoadMailListEditor(Convert.ToInt32(MailListGrid.SelectedRows[0].Cells["ID"].Value));
		}
	}

	private void btnFilter_ToggleStateChanged(object sender, StateChangedEventArgs args)
	{
		MailListGrid.ShowFilteringRow = btnFilter.ToggleState == ToggleState.On;
		MailListGrid.EnableFiltering = btnFilter.ToggleState == ToggleState.On;
	}

	private void MailListGrid_FilterChanged(object sender, GridViewCollectionChangedEventArgs e)
	{
		UpdateRecordCount();
	}

	private void UpdateRecordCount()
	{
		// ChildRows holds only the rows left after filtering, so with 10 lists of which 3 match
		// the filter, the label reads "3 Mailing Lists".
		labelRecordCount.Text = $"{MailListGrid.ChildRows.Count} Mailing Lists";
	}

	/// <summary>
	/// A missing dictionary or ID yields zero counts instead of null, so callers can read counts
	/// without checks.
	/// </summary>
	private static MailingListGridStats GetMailingListGridStats(IDictionary<int, MailingListGridStats> statsByList, int mailingListId)
	{
		if (statsByList == null || !statsByList.TryGetValue(mailingListId, out var value))
		{
			return new MailingListGridStats();
		}
		return value;
	}

	/// <summary>
	/// Every requested ID starts at zero, so lists with no members still get an entry. Distinct
	/// stops ToDictionary from throwing on repeated IDs. With no IDs, an empty dictionary is
	/// returned before any context is opened.
	/// </summary>
	private static Dictionary<int, MailingListGridStats> GetMailingListStats(IEnumerable<int> mailingListIds)
	{
		List<int> listIds = ((mailingListIds == null) ? new List<int>() : mailingListIds.Distinct().ToList());
		Dictionary<int, MailingListGridStats> statsByList = listIds.ToDictionary((int id) => id, (int id) => new MailingListGridStats());
		if (listIds.Count == 0)
		{
			return statsByList;
		}
		using (ZenvaNoMailerEntities ctx = new ZenvaNoMailerEntities())
		{
			// The suppressed set is loaded once per call and each member's address is checked
			// against it in memory.
			HashSet<string> suppressedEmails = SuppressionLookupService.GetSuppressedNormalizedEmails(ctx);
			// An inner join of membership rows to addresses, read without change tracking; a
			// member whose address row is absent is not counted. ToList loads all rows before
			// counting.
			foreach (var item in (from mlm in ctx.MailingListMembers.AsNoTracking()
				where listIds.Contains(mlm.MailingListID)
				join mla in ctx.MailingListAddresses.AsNoTracking() on mlm.MailingListAddressID equals mla.ID
				select new
				{
					mlm.MailingListID,
					mlm.Disabled,
					mlm.Unsubscribe,
					mla.EmailAddress
				}).ToList())
			{
				// The where clause keeps only IDs from listIds, so the indexer finds a preset
				// entry.
				MailingListGridStats mailingListGridStats = statsByList[item.MailingListID];
				bool isSuppressed = SuppressionLookupService.IsEmailSuppressed(item.EmailAddress, suppressedEmails);
				// Example: an unsubscribed, suppressed member adds 1 to TotalMembers,
				// UnsubscribedCount and SuppressedCount, and nothing to DeliverableCount.
				bool isDeliverable = !item.Disabled && !item.Unsubscribe && !isSuppressed;
				mailingListGridStats.TotalMembers++;
				if (item.Disabled)
				{
					mailingListGridStats.DisabledCount++;
				}
				if (item.Unsubscribe)
				{
					mailingListGridStats.UnsubscribedCount++;
				}
				if (isSuppressed)
				{
					mailingListGridStats.SuppressedCount++;
				}
				if (isDeliverable)
				{
					mailingListGridStats.DeliverableCount++;
				}
			}
			return statsByList;
		}
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	/// <summary>
	/// The grid's position and size set here are replaced when Load docks it to fill the form.
	/// </summary>
	private void InitializeComponent()
	{
		panelTopSub = new RadPanel();
		labelRecordCount = new RadLabel();
		btnNew = new RadButton();
		btnDelete = new RadButton();
		btnFilter = new RadToggleButton();
		MailListGrid = new RadGridView();
		((ISupportInitialize)panelTopSub).BeginInit();
		panelTopSub.SuspendLayout();
		((ISupportInitialize)labelRecordCount).BeginInit();
		((ISupportInitialize)btnNew).BeginInit();
		((ISupportInitialize)btnDelete).BeginInit();
		((ISupportInitialize)btnFilter).BeginInit();
		((ISupportInitialize)MailListGrid).BeginInit();
		((ISupportInitialize)MailListGrid.MasterTemplate).BeginInit();
		((ISupportInitialize)this).BeginInit();
		SuspendLayout();
		panelTopSub.BackColor = SystemColors.ControlDarkDark;
		panelTopSub.Controls.Add(labelRecordCount);
		panelTopSub.Controls.Add(btnNew);
		panelTopSub.Controls.Add(btnDelete);
		panelTopSub.Controls.Add(btnFilter);
		panelTopSub.Dock = DockStyle.Top;
		panelTopSub.Location = new Point(0, 0);
		panelTopSub.Margin = new Padding(4);
		panelTopSub.Name = "panelTopSub";
		panelTopSub.Padding = new Padding(7, 0, 0, 0);
		panelTopSub.RootElement.Padding = new Padding(7, 0, 0, 0);
		panelTopSub.Size = new Size(820, 50);
		panelTopSub.TabIndex = 18;
		panelTopSub.ThemeName = "VisualStudio2012Dark";
		((RadPanelElement)panelTopSub.GetChildAt(0)).Text = "";
		((RadPanelElement)panelTopSub.GetChildAt(0)).Padding = new Padding(7, 0, 0, 0);
		((BorderPrimitive)panelTopSub.GetChildAt(0).GetChildAt(1)).Visibility = ElementVisibility.Collapsed;
		((TextPrimitive)panelTopSub.GetChildAt(0).GetChildAt(2)).ForeColor = Color.White;
		((TextPrimitive)panelTopSub.GetChildAt(0).GetChildAt(2)).Font = new Font("Microsoft Sans Serif", 12f, FontStyle.Regular, GraphicsUnit.Point, 0);
		labelRecordCount.Location = new Point(12, 12);
		labelRecordCount.Name = "labelRecordCount";
		labelRecordCount.Size = new Size(142, 26);
		labelRecordCount.TabIndex = 3;
		labelRecordCount.Text = "labelRecordCount";
		btnNew.Anchor = AnchorStyles.Top | AnchorStyles.Right;
		btnNew.BackColor = Color.Transparent;
		btnNew.Location = new Point(648, 6);
		btnNew.Margin = new Padding(0);
		btnNew.Name = "btnNew";
		btnNew.Size = new Size(160, 38);
		btnNew.TabIndex = 19;
		btnNew.Text = "New";
		btnNew.ThemeName = "VisualStudio2012Dark";
		btnDelete.Anchor = AnchorStyles.Top | AnchorStyles.Right;
		btnDelete.BackColor = Color.Transparent;
		btnDelete.Location = new Point(479, 6);
		btnDelete.Margin = new Padding(0);
		btnDelete.Name = "btnDelete";
		btnDelete.Size = new Size(160, 38);
		btnDelete.TabIndex = 18;
		btnDelete.Text = "Delete";
		btnDelete.ThemeName = "VisualStudio2012Dark";
		btnFilter.Anchor = AnchorStyles.Top | AnchorStyles.Right;
		btnFilter.BackColor = Color.Transparent;
		btnFilter.Location = new Point(310, 6);
		btnFilter.Margin = new Padding(0);
		btnFilter.Name = "btnFilter";
		btnFilter.Size = new Size(160, 38);
		btnFilter.TabIndex = 18;
		btnFilter.Text = "Filter Row";
		btnFilter.ThemeName = "VisualStudio2012Dark";
		btnFilter.ToggleStateChanged += btnFilter_ToggleStateChanged;
		MailListGrid.Location = new Point(12, 94);
		MailListGrid.Name = "MailListGrid";
		MailListGrid.Size = new Size(240, 150);
		MailListGrid.TabIndex = 19;
		MailListGrid.Text = "radGridView1";
		AutoScaleDimensions = new SizeF(9f, 20f);
		AutoScaleMode = AutoScaleMode.Font;
		ClientSize = new Size(820, 517);
		Controls.Add(MailListGrid);
		Controls.Add(panelTopSub);
		FormBorderStyle = FormBorderStyle.None;
		Margin = new Padding(4);
		Name = "frmMainMailingLists";
		RootElement.ApplyShapeToControl = true;
		Text = "frmMainMailingLists";
		ThemeName = "VisualStudio2012Dark";
		Load += frmMainMailingLists_Load;
		((ISupportInitialize)panelTopSub).EndInit();
		panelTopSub.ResumeLayout(false);
		panelTopSub.PerformLayout();
		((ISupportInitialize)labelRecordCount).EndInit();
		((ISupportInitialize)btnNew).EndInit();
		((ISupportInitialize)btnDelete).EndInit();
		((ISupportInitialize)btnFilter).EndInit();
		((ISupportInitialize)MailListGrid.MasterTemplate).EndInit();
		((ISupportInitialize)MailListGrid).EndInit();
		((ISupportInitialize)this).EndInit();
		ResumeLayout(false);
	}
}
