// Stand-in for Telerik UI for WinForms (Telerik.WinControls.GridView): RadGridView. Own code written from the
// callers in VirtualMailer. The control holds a DataGridView (View) that shows and selects the rows, and a
// filter row of text boxes above it. Every row is an unbound DataGridView row: a bound grid copies its items'
// properties (by the columns' FieldName) into rows and keeps the item as DataBoundItem, and rebuilds the rows
// when a bindable list reports a change. The DataGridView's events come out as Telerik's: CellFormatting and
// ViewCellFormatting hand a cell element to the handlers and copy its text, colours, font and padding into the
// cell's style; CellDoubleClick, SelectionChanged, UserDeletingRow, CommandCellClick, DataBindingComplete and
// MouseDown are passed on; FilterChanged follows the filter row.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Telerik.WinControls.UI
{
    /// <summary>
    /// Imitates Telerik's RadGridView on top of a WinForms DataGridView. Telerik draws and
    /// virtualizes its own element tree and binds rows to its data source; here every row is an
    /// unbound DataGridView row filled by copying item properties, and most list changes rebuild
    /// all rows. The element tree holds only the row and cell under the last mouse-down, and a cell
    /// element lives for one formatting pass only.
    /// </summary>
    public class RadGridView : RadControl
    {
        private readonly FilterRow filterRow;
        private readonly Dictionary<GridViewDataColumn, string> filters = new Dictionary<GridViewDataColumn, string>();
        private object dataSource;
        private IBindingList boundList;
        private PropertyDescriptorCollection itemProperties;
        private bool enableFiltering;
        private ScrollState horizontalScrollState, verticalScrollState;

        public RadGridView()
        {
            View = new GridDataView(this) { Dock = DockStyle.Fill };
            filterRow = new FilterRow(this) { Dock = DockStyle.Top, Visible = false };
            Controls.Add(View);
            Controls.Add(filterRow);
            MasterTemplate = new MasterGridViewTemplate(this);
            TableElement = new GridTableElement(this);
            RootElement.Children.Add(TableElement);
            Columns = new GridViewColumnCollection(View);
            Rows = new GridViewRowCollection(this);
        }

        internal DataGridView View { get; }

        public MasterGridViewTemplate MasterTemplate { get; }
        public GridTableElement TableElement { get; }
        public GridViewColumnCollection Columns { get; }
        public GridViewRowCollection Rows { get; }

        public event CellFormattingEventHandler CellFormatting;
        public event CellFormattingEventHandler ViewCellFormatting;
        public event GridViewCellEventHandler CellDoubleClick;
        public event CommandCellClickEventHandler CommandCellClick;
        public event EventHandler SelectionChanged;
        public event GridViewCollectionChangedEventHandler FilterChanged;
        public event GridViewBindingCompleteEventHandler DataBindingComplete;
        public event GridViewRowCancelEventHandler UserDeletingRow;

        /// <summary>The rows that pass the filter.</summary>
        public GridViewChildRowCollection ChildRows =>
            new GridViewChildRowCollection(Rows.Where(r => r.GridRow.Visible).ToList());

        public GridViewSelectedRowsCollection SelectedRows =>
            new GridViewSelectedRowsCollection(Rows.Where(r => r.GridRow.Selected).ToList());

        public GridViewRowInfo CurrentRow => View.CurrentRow == null ? null : Wrap(View.CurrentRow);

        public bool AutoGenerateColumns { get; set; } = true;

        /// <summary>A list, a bindable list (BindingSource, DataTable) or null. With AutoGenerateColumns, setting it
        /// makes one column per item property.</summary>
        public object DataSource
        {
            get => dataSource;
            set
            {
                if (boundList != null) boundList.ListChanged -= BoundListChanged;
                dataSource = value;
                boundList = value == null ? null : ListBindingHelper.GetList(value) as IBindingList;
                if (boundList != null) boundList.ListChanged += BoundListChanged;
                // The columns are made again for the new items, when the rows are filled.
                if (AutoGenerateColumns && value != null) Columns.Clear();
                FillFromDataSource();
            }
        }

        public bool MultiSelect { get => View.MultiSelect; set => View.MultiSelect = value; }

        public GridViewSelectionMode SelectionMode
        {
            get => View.SelectionMode == DataGridViewSelectionMode.CellSelect ? GridViewSelectionMode.CellSelect : GridViewSelectionMode.FullRowSelect;
            set => View.SelectionMode = value == GridViewSelectionMode.CellSelect ? DataGridViewSelectionMode.CellSelect : DataGridViewSelectionMode.FullRowSelect;
        }

        public GridViewAutoSizeColumnsMode AutoSizeColumnsMode
        {
            get => View.AutoSizeColumnsMode == DataGridViewAutoSizeColumnsMode.Fill ? GridViewAutoSizeColumnsMode.Fill : GridViewAutoSizeColumnsMode.None;
            set => View.AutoSizeColumnsMode = value == GridViewAutoSizeColumnsMode.Fill ? DataGridViewAutoSizeColumnsMode.Fill : DataGridViewAutoSizeColumnsMode.None;
        }

        public bool AutoSizeRows
        {
            get => View.AutoSizeRowsMode != DataGridViewAutoSizeRowsMode.None;
            set => View.AutoSizeRowsMode = value ? DataGridViewAutoSizeRowsMode.AllCells : DataGridViewAutoSizeRowsMode.None;
        }

        public bool ReadOnly
        {
            get => MasterTemplate.ReadOnly;
            set => MasterTemplate.ReadOnly = value;
        }

        public bool AllowAddNewRow { get => MasterTemplate.AllowAddNewRow; set => MasterTemplate.AllowAddNewRow = value; }
        public bool AllowEditRow { get => MasterTemplate.AllowEditRow; set => MasterTemplate.AllowEditRow = value; }
        public bool AllowDeleteRow { get => MasterTemplate.AllowDeleteRow; set => MasterTemplate.AllowDeleteRow = value; }
        public bool AllowColumnReorder { get => View.AllowUserToOrderColumns; set => View.AllowUserToOrderColumns = value; }
        public bool AllowColumnResize { get => View.AllowUserToResizeColumns; set => View.AllowUserToResizeColumns = value; }
        public bool AllowRowResize { get => View.AllowUserToResizeRows; set => View.AllowUserToResizeRows = value; }
        public bool ShowRowHeaderColumn { get => View.RowHeadersVisible; set => View.RowHeadersVisible = value; }

        /// <summary>This grid neither groups rows nor has a group panel; the values are kept.</summary>
        public bool AllowDragToGroup { get; set; }
        public bool ShowGroupPanel { get; set; }

        public ScrollState HorizontalScrollState
        {
            get => horizontalScrollState;
            set { horizontalScrollState = value; UpdateScrollBars(); }
        }

        public ScrollState VerticalScrollState
        {
            get => verticalScrollState;
            set { verticalScrollState = value; UpdateScrollBars(); }
        }

        /// <summary>With filtering on, the filter row's texts hide the rows that do not contain them.</summary>
        public bool EnableFiltering
        {
            get => enableFiltering;
            set
            {
                if (enableFiltering == value) return;
                enableFiltering = value;
                filterRow.Visible = value && ShowFilteringRow;
                if (filters.Count > 0) ApplyFilter();
            }
        }

        public bool ShowFilteringRow
        {
            get => MasterTemplate.ShowFilteringRow;
            set => MasterTemplate.ShowFilteringRow = value;
        }

        internal void OnShowFilteringRowChanged() => filterRow.Visible = EnableFiltering && ShowFilteringRow;

        public void ClearSelection() => View.ClearSelection();

        /// <summary>
        /// Only the DataGridView's layout is suspended. Telerik's BeginUpdate holds back the grid's
        /// refresh until EndUpdate, but here rows added in between are still filtered one at a time
        /// as they are added.
        /// </summary>
        public void BeginUpdate() => View.SuspendLayout();

        public void EndUpdate()
        {
            View.ResumeLayout();
            View.Invalidate();
        }

        internal GridViewRowInfo Wrap(DataGridViewRow row) => row.Tag as GridViewRowInfo ?? new GridViewDataRowInfo(this, row);

        internal void MakeCurrent(GridViewRowInfo row)
        {
            var column = View.Columns.Cast<DataGridViewColumn>().FirstOrDefault(c => c.Visible);
            if (column == null || !row.GridRow.Visible) return;
            var selected = MultiSelect ? SelectedRows.ToList() : new List<GridViewRowInfo>();
            View.CurrentCell = row.GridRow.Cells[column.Index];
            foreach (var r in selected) r.IsSelected = true;
        }

        internal void UpdateEditable() =>
            View.ReadOnly = MasterTemplate.ReadOnly || !MasterTemplate.AllowEditRow;

        private void UpdateScrollBars()
        {
            bool h = horizontalScrollState != ScrollState.AlwaysHide, v = verticalScrollState != ScrollState.AlwaysHide;
            View.ScrollBars = h && v ? ScrollBars.Both : h ? ScrollBars.Horizontal : v ? ScrollBars.Vertical : ScrollBars.None;
        }

        #region Binding

        private void GenerateColumns()
        {
            foreach (PropertyDescriptor property in itemProperties)
            {
                var type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
                GridViewDataColumn column =
                    type == typeof(bool) ? new GridViewCheckBoxColumn() :
                    type == typeof(DateTime) ? new GridViewDateTimeColumn() :
                    typeof(Image).IsAssignableFrom(type) ? new GridViewImageColumn() :
                    (GridViewDataColumn)new GridViewTextBoxColumn();
                column.Name = column.FieldName = column.HeaderText = property.Name;
                Columns.Add(column);
            }
        }

        private void FillFromDataSource()
        {
            View.Rows.Clear();
            if (dataSource != null)
            {
                // A BindingSource can get its list (and so its item properties) after it was bound.
                itemProperties = ListBindingHelper.GetListItemProperties(dataSource);
                if (AutoGenerateColumns && Columns.Count == 0) GenerateColumns();
                foreach (var item in ListBindingHelper.GetList(dataSource) as IEnumerable ?? new object[0])
                {
                    var row = Rows.Add(Columns.Select(c => ItemValue(item, c)).ToArray());
                    row.DataBoundItem = item;
                }
            }
            DataBindingComplete?.Invoke(this, new GridViewBindingCompleteEventArgs());
        }

        private object ItemValue(object item, GridViewDataColumn column)
        {
            var property = string.IsNullOrEmpty(column.FieldName) ? null : itemProperties.Find(column.FieldName, true);
            return property?.GetValue(item);
        }

        private void BoundListChanged(object sender, ListChangedEventArgs e)
        {
            if (e.ListChangedType == ListChangedType.ItemChanged && e.NewIndex >= 0 && e.NewIndex < boundList.Count)
            {
                var row = Rows.FirstOrDefault(r => r.DataBoundItem == boundList[e.NewIndex]);
                if (row != null)
                {
                    foreach (var column in Columns) row.GridRow.Cells[column.Index].Value = ItemValue(row.DataBoundItem, column);
                    return;
                }
            }
            if (e.ListChangedType != ListChangedType.PropertyDescriptorChanged) FillFromDataSource();
        }

        internal void WriteToItem(GridViewRowInfo row, GridViewDataColumn column, object value)
        {
            if (row.DataBoundItem == null || string.IsNullOrEmpty(column.FieldName)) return;
            var property = itemProperties.Find(column.FieldName, true);
            if (property != null && !property.IsReadOnly && (value == null || property.PropertyType.IsInstanceOfType(value)))
                property.SetValue(row.DataBoundItem, value);
        }

        #endregion

        #region Filtering

        internal void SetFilter(GridViewDataColumn column, string text)
        {
            if (string.IsNullOrEmpty(text)) filters.Remove(column);
            else filters[column] = text;
            ApplyFilter();
        }

        /// <summary>Shows the rows whose cells contain every filter text (ignoring case) and hides the others.</summary>
        internal void ApplyFilter()
        {
            View.CurrentCell = null;
            foreach (var row in Rows) ApplyFilter(row);
            FilterChanged?.Invoke(this, new GridViewCollectionChangedEventArgs());
        }

        /// <summary>
        /// Matching is a case-insensitive "contains" test on each column's formatted text, with
        /// every filter required to match. Telerik's filter row builds filter descriptors whose
        /// operator the user can change.
        /// </summary>
        internal void ApplyFilter(GridViewRowInfo row)
        {
            bool visible = !EnableFiltering || filters.All(f =>
                f.Key.FormatValue(row.GridRow.Cells[f.Key.Index].Value).IndexOf(f.Value, StringComparison.OrdinalIgnoreCase) >= 0);
            if (!visible) row.GridRow.Selected = false;
            if (row.GridRow.Visible != visible)
            {
                if (!visible && View.CurrentRow == row.GridRow) View.CurrentCell = null;
                row.GridRow.Visible = visible;
            }
        }

        /// <summary>A row of text boxes, one over each visible column, that filters the grid as the user types.</summary>
        private sealed class FilterRow : Panel
        {
            private readonly RadGridView grid;
            private readonly Dictionary<DataGridViewColumn, TextBox> boxes = new Dictionary<DataGridViewColumn, TextBox>();

            internal FilterRow(RadGridView grid)
            {
                this.grid = grid;
                Height = 26;
                var view = grid.View;
                view.ColumnAdded += (s, e) => Relayout();
                view.ColumnRemoved += (s, e) => Relayout();
                view.ColumnWidthChanged += (s, e) => Relayout();
                view.ColumnStateChanged += (s, e) => Relayout();
                view.RowHeadersWidthChanged += (s, e) => Relayout();
                view.Scroll += (s, e) => Relayout();
                view.SizeChanged += (s, e) => Relayout();
                VisibleChanged += (s, e) => Relayout();
            }

            private void Relayout()
            {
                if (!Visible) return;
                var view = grid.View;
                foreach (var gone in boxes.Keys.Where(c => c.DataGridView != view).ToList())
                {
                    Controls.Remove(boxes[gone]);
                    boxes.Remove(gone);
                }
                int x = (view.RowHeadersVisible ? view.RowHeadersWidth : 0) - view.HorizontalScrollingOffset;
                foreach (var column in view.Columns.Cast<DataGridViewColumn>().OrderBy(c => c.DisplayIndex))
                {
                    if (!boxes.TryGetValue(column, out var box))
                    {
                        box = new TextBox();
                        var owner = (GridViewDataColumn)column.Tag;
                        box.TextChanged += (s, e) => grid.SetFilter(owner, box.Text);
                        boxes.Add(column, box);
                        Controls.Add(box);
                    }
                    box.Visible = column.Visible;
                    if (!column.Visible) continue;
                    box.SetBounds(x, 1, column.Width, Height - 2);
                    x += column.Width;
                }
            }
        }

        #endregion

        #region Events of the DataGridView

        private void OnViewCellFormatting(DataGridViewCellFormattingEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0) return;
            var column = Columns[e.ColumnIndex];
            var row = Wrap(View.Rows[e.RowIndex]);
            // A fresh element is made for each pass, so a look set for one cell never carries over
            // to another. Telerik reuses cell elements while scrolling, so its handlers must reset
            // the values they set; here that reset is not needed, but it does no harm.
            var cell = column is GridViewCommandColumn ? new GridCommandCellElement() : new GridCellElement();
            cell.ColumnInfo = column;
            cell.RowInfo = row;
            cell.Value = e.Value;
            cell.Text = column.FormatValue(e.Value);
            cell.IsCurrent = View.CurrentCell != null && View.CurrentCell.RowIndex == e.RowIndex && View.CurrentCell.ColumnIndex == e.ColumnIndex;
            var rowElement = new GridRowElement { RowInfo = row };
            rowElement.Children.Add(cell);
            var args = new CellFormattingEventArgs(cell);
            CellFormatting?.Invoke(this, args);
            ViewCellFormatting?.Invoke(this, args);
            CopyLook(cell, e.CellStyle);
            if (cell is GridCommandCellElement && cell.Children[0].IsLocalValue(RadElement.PaddingProperty))
                e.CellStyle.Padding = cell.Children[0].Padding;
            if (column.ShowsText)
            {
                e.Value = cell.Text;
                e.FormattingApplied = true;
            }
        }

        /// <summary>Header cells get ViewCellFormatting as they are painted.</summary>
        private void OnViewCellPainting(DataGridViewCellPaintingEventArgs e)
        {
            if (e.RowIndex != -1 || e.ColumnIndex < 0 || ViewCellFormatting == null) return;
            var cell = new GridHeaderCellElement { ColumnInfo = Columns[e.ColumnIndex], Text = Columns[e.ColumnIndex].HeaderText };
            var rowElement = new GridTableHeaderRowElement();
            rowElement.Children.Add(cell);
            ViewCellFormatting(this, new CellFormattingEventArgs(cell));
            CopyLook(cell, e.CellStyle);
        }

        /// <summary>
        /// Only font, fore colour, back colour (when DrawFill is set) and padding reach the cell
        /// style, and the two colours also replace the selection colours. Any other element
        /// property a handler sets, such as a border, gradient or image, is dropped, although
        /// Telerik would draw it.
        /// </summary>
        private static void CopyLook(GridCellElement cell, DataGridViewCellStyle style)
        {
            if (cell.IsLocalValue(VisualElement.FontProperty)) style.Font = cell.Font;
            if (cell.IsLocalValue(VisualElement.ForeColorProperty)) style.ForeColor = style.SelectionForeColor = cell.ForeColor;
            if (cell.IsLocalValue(VisualElement.BackColorProperty) && cell.DrawFill) style.BackColor = style.SelectionBackColor = cell.BackColor;
            if (cell.IsLocalValue(RadElement.PaddingProperty)) style.Padding = cell.Padding;
        }

        private void OnViewCellDoubleClick(DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex < 0) return;
            var row = e.RowIndex < 0 ? null : Wrap(View.Rows[e.RowIndex]);
            CellDoubleClick?.Invoke(this, new GridViewCellEventArgs(row, Columns[e.ColumnIndex], e.RowIndex));
        }

        private void OnViewCellContentClick(DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0 || !(Columns[e.ColumnIndex] is GridViewCommandColumn)) return;
            var row = Wrap(View.Rows[e.RowIndex]);
            row.IsCurrent = true;
            CommandCellClick?.Invoke(this, new GridViewCellEventArgs(row, Columns[e.ColumnIndex], e.RowIndex));
        }

        private void OnViewUserDeletingRow(DataGridViewRowCancelEventArgs e)
        {
            // The arguments carry only Cancel. Telerik's GridViewRowCancelEventArgs also lists the
            // rows being deleted, so a handler here cannot tell which row is about to go.
            var args = new GridViewRowCancelEventArgs();
            UserDeletingRow?.Invoke(this, args);
            e.Cancel = args.Cancel;
        }

        /// <summary>MouseDown in grid coordinates; first the row and cell under the mouse become the tree's elements.</summary>
        private void OnViewMouseDown(MouseEventArgs e)
        {
            var hit = View.HitTest(e.X, e.Y);
            // The element tree is rebuilt on each mouse-down with just the hit row and cell.
            // Telerik keeps elements for every shown row, so here a point away from the last click
            // finds nothing.
            TableElement.Children.Clear();
            if (hit.Type == DataGridViewHitTestType.Cell || hit.Type == DataGridViewHitTestType.ColumnHeader)
            {
                var header = hit.RowIndex < 0;
                var rowRect = header
                    ? new Rectangle(0, 0, View.Width, View.ColumnHeadersHeight)
                    : View.GetRowDisplayRectangle(hit.RowIndex, false);
                var cellRect = View.GetCellDisplayRectangle(hit.ColumnIndex, hit.RowIndex, false);
                var rowElement = header ? new GridTableHeaderRowElement() : new GridRowElement { RowInfo = Wrap(View.Rows[hit.RowIndex]) };
                rowElement.Bounds = new Rectangle(rowRect.X + View.Left, rowRect.Y + View.Top, rowRect.Width, rowRect.Height);
                var cell = header ? new GridHeaderCellElement() : new GridCellElement { RowInfo = rowElement.RowInfo };
                cell.ColumnInfo = Columns[hit.ColumnIndex];
                cell.Bounds = new Rectangle(cellRect.X - rowRect.X, cellRect.Y - rowRect.Y, cellRect.Width, cellRect.Height);
                rowElement.Children.Add(cell);
                TableElement.Children.Add(rowElement);
            }
            OnMouseDown(new MouseEventArgs(e.Button, e.Clicks, e.X + View.Left, e.Y + View.Top, e.Delta));
        }

        /// <summary>The DataGridView inside the grid; it hands its events to the grid.</summary>
        private sealed class GridDataView : DataGridView
        {
            private readonly RadGridView grid;

            internal GridDataView(RadGridView grid)
            {
                this.grid = grid;
                AllowUserToAddRows = false;
                MultiSelect = false;
                SelectionMode = DataGridViewSelectionMode.FullRowSelect;
                // A cell shows one line of text, as the grid's cells do.
                DefaultCellStyle.WrapMode = DataGridViewTriState.False;
                CellFormatting += (s, e) => grid.OnViewCellFormatting(e);
                CellPainting += (s, e) => grid.OnViewCellPainting(e);
                CellDoubleClick += (s, e) => grid.OnViewCellDoubleClick(e);
                CellContentClick += (s, e) => grid.OnViewCellContentClick(e);
                UserDeletingRow += (s, e) => grid.OnViewUserDeletingRow(e);
                SelectionChanged += (s, e) => grid.SelectionChanged?.Invoke(grid, e);
            }

            protected override void OnMouseDown(MouseEventArgs e)
            {
                grid.OnViewMouseDown(e);
                base.OnMouseDown(e);
            }

            /// <summary>With the vertical bar hidden (VerticalScrollState.AlwaysHide) the wheel still scrolls, three rows a notch.</summary>
            protected override void OnMouseWheel(MouseEventArgs e)
            {
                base.OnMouseWheel(e);
                int row = FirstDisplayedScrollingRowIndex;
                if ((ScrollBars & ScrollBars.Vertical) != 0 || row < 0) return;
                for (int n = Math.Abs(e.Delta) / 120 * 3; n > 0; n--)
                {
                    int next = e.Delta < 0 ? Rows.GetNextRow(row, DataGridViewElementStates.Visible) : Rows.GetPreviousRow(row, DataGridViewElementStates.Visible);
                    if (next < 0) break;
                    row = next;
                }
                FirstDisplayedScrollingRowIndex = row;
            }
        }

        #endregion
    }

    /// <summary>The settings of the grid's rows; the designers initialise it.</summary>
    public class MasterGridViewTemplate : ISupportInitialize
    {
        private readonly RadGridView grid;
        private bool readOnly, allowEditRow = true, showFilteringRow = true;

        internal MasterGridViewTemplate(RadGridView grid)
        {
            this.grid = grid;
        }

        public bool AllowEditRow { get => allowEditRow; set { allowEditRow = value; grid.UpdateEditable(); } }
        internal bool ReadOnly { get => readOnly; set { readOnly = value; grid.UpdateEditable(); } }

        public bool AllowDeleteRow
        {
            get => grid.View.AllowUserToDeleteRows;
            set => grid.View.AllowUserToDeleteRows = value;
        }

        public bool ShowFilteringRow
        {
            get => showFilteringRow;
            set { showFilteringRow = value; grid.OnShowFilteringRowChanged(); }
        }

        /// <summary>This grid offers no new-row line, context menus, column chooser or grouping; the values are kept.</summary>
        public bool AllowAddNewRow { get; set; }
        public bool AllowAutoSizeColumns { get; set; }
        public bool AllowCellContextMenu { get; set; }
        public bool AllowColumnChooser { get; set; }
        public bool AllowColumnHeaderContextMenu { get; set; }
        public bool EnableGrouping { get; set; }

        public void BeginInit() { }
        public void EndInit() { }
    }

    /// <summary>The grid's table: row height, scrolling, background and border.</summary>
    public class GridTableElement : LightVisualElement
    {
        private readonly RadGridView grid;

        internal GridTableElement(RadGridView grid)
        {
            this.grid = grid;
            var view = grid.View;
            VScrollBar = new RadScrollBarElement(
                () => Math.Max(0, view.FirstDisplayedScrollingRowIndex),
                v => ScrollToRow(v),
                () => Math.Max(0, view.Rows.Count - 1));
            HScrollBar = new RadScrollBarElement(
                () => view.HorizontalScrollingOffset,
                v => view.HorizontalScrollingOffset = v,
                () => Math.Max(0, view.Columns.GetColumnsWidth(DataGridViewElementStates.Visible) - view.DisplayRectangle.Width));
        }

        public RadScrollBarElement VScrollBar { get; }
        public RadScrollBarElement HScrollBar { get; }

        public int RowHeight
        {
            get => grid.View.RowTemplate.Height;
            set
            {
                grid.View.RowTemplate.Height = value;
                foreach (DataGridViewRow row in grid.View.Rows) row.Height = value;
            }
        }

        /// <summary>Scrolls so that the row is the first one shown (a row hidden by the filter is left alone).</summary>
        public void ScrollToRow(int index)
        {
            var rows = grid.View.Rows;
            if (index >= 0 && index < rows.Count && rows[index].Visible) grid.View.FirstDisplayedScrollingRowIndex = index;
        }

        protected override void OnPropertyChanged(RadProperty property)
        {
            base.OnPropertyChanged(property);
            if (property == BackColorProperty) grid.View.BackgroundColor = BackColor;
            if (property == DrawBorderProperty) grid.View.BorderStyle = DrawBorder ? BorderStyle.FixedSingle : BorderStyle.None;
        }
    }

    /// <summary>A scroll bar of the grid's table, read and set through the DataGridView's scroll position.</summary>
    public class RadScrollBarElement
    {
        private readonly Func<int> getValue, getMaximum;
        private readonly Action<int> setValue;

        internal RadScrollBarElement(Func<int> getValue, Action<int> setValue, Func<int> getMaximum)
        {
            this.getValue = getValue;
            this.setValue = setValue;
            this.getMaximum = getMaximum;
        }

        public int Value { get => getValue(); set => setValue(value); }
        public int Maximum => getMaximum();
    }
}
