// Stand-in for Telerik UI for WinForms (Telerik.WinControls.GridView): rows, cells and the row collections of
// the grid. Own code written from the callers in VirtualMailer. A row info wraps the DataGridView row that
// shows it (kept in that row's Tag) and, in a bound grid, the item it came from.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Forms;

namespace Telerik.WinControls.UI
{
    public class GridViewRowInfo
    {
        internal GridViewRowInfo(RadGridView grid, DataGridViewRow row)
        {
            Grid = grid;
            GridRow = row;
            row.Tag = this;
            Cells = new GridViewCellInfoCollection(this);
        }

        internal RadGridView Grid { get; }
        internal DataGridViewRow GridRow { get; }
        internal int Index => GridRow.Index;

        public GridViewCellInfoCollection Cells { get; }

        /// <summary>The item of the data source the row shows, or null in an unbound grid.</summary>
        public object DataBoundItem { get; internal set; }

        public bool IsSelected
        {
            get => GridRow.Selected;
            set => GridRow.Selected = value;
        }

        /// <summary>Making a row current keeps the rows that are selected.</summary>
        public bool IsCurrent
        {
            get => Grid.View.CurrentRow == GridRow;
            set
            {
                if (value) Grid.MakeCurrent(this);
            }
        }

        public void InvalidateRow() => Grid.View.InvalidateRow(Index);
    }

    public class GridViewDataRowInfo : GridViewRowInfo
    {
        internal GridViewDataRowInfo(RadGridView grid, DataGridViewRow row) : base(grid, row)
        {
        }
    }

    /// <summary>A group header row. This grid does not group, so it makes none.</summary>
    public class GridViewGroupRowInfo : GridViewRowInfo
    {
        private GridViewGroupRowInfo() : base(null, null)
        {
        }
    }

    public class GridViewCellInfo
    {
        private readonly GridViewRowInfo row;
        private readonly GridViewDataColumn column;

        internal GridViewCellInfo(GridViewRowInfo row, GridViewDataColumn column)
        {
            this.row = row;
            this.column = column;
        }

        /// <summary>Setting the value of a bound row also sets the property of its item.</summary>
        public object Value
        {
            get => row.GridRow.Cells[column.Index].Value;
            set
            {
                row.GridRow.Cells[column.Index].Value = value;
                row.Grid.WriteToItem(row, column, value);
            }
        }
    }

    public class GridViewCellInfoCollection
    {
        private readonly GridViewRowInfo row;

        internal GridViewCellInfoCollection(GridViewRowInfo row)
        {
            this.row = row;
        }

        public GridViewCellInfo this[int index] => new GridViewCellInfo(row, row.Grid.Columns[index]);

        /// <summary>The cell of the named column (see GridViewColumnCollection), or null if there is no such column.</summary>
        public GridViewCellInfo this[string name]
        {
            get
            {
                var column = row.Grid.Columns[name];
                return column == null ? null : new GridViewCellInfo(row, column);
            }
        }
    }

    public class GridViewRowCollection : IEnumerable<GridViewRowInfo>
    {
        private readonly RadGridView grid;

        internal GridViewRowCollection(RadGridView grid)
        {
            this.grid = grid;
        }

        public int Count => grid.View.Rows.Count;

        public GridViewRowInfo this[int index] => grid.Wrap(grid.View.Rows[index]);

        /// <summary>Adds a row with one value per column, in column order; the filter applies to it.</summary>
        public GridViewRowInfo Add(params object[] values)
        {
            var row = grid.Wrap(grid.View.Rows[grid.View.Rows.Add(values)]);
            grid.ApplyFilter(row);
            return row;
        }

        public void Remove(GridViewRowInfo row) => grid.View.Rows.Remove(row.GridRow);

        public void Clear() => grid.View.Rows.Clear();

        public IEnumerator<GridViewRowInfo> GetEnumerator()
        {
            for (int i = 0; i < Count; i++) yield return this[i];
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>The rows that pass the filter, in grid order.</summary>
    public class GridViewChildRowCollection : ReadOnlyCollection<GridViewRowInfo>
    {
        internal GridViewChildRowCollection(IList<GridViewRowInfo> rows) : base(rows)
        {
        }
    }

    /// <summary>The selected rows, in grid order.</summary>
    public class GridViewSelectedRowsCollection : ReadOnlyCollection<GridViewRowInfo>
    {
        internal GridViewSelectedRowsCollection(IList<GridViewRowInfo> rows) : base(rows)
        {
        }
    }
}
