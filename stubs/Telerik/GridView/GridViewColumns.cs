// Stand-in for Telerik UI for WinForms (Telerik.WinControls.GridView): the grid's column types. Own code written
// from the callers in VirtualMailer. Each column wraps the DataGridView column that shows it (kept in that
// column's Tag); FieldName names the property of a bound item, FormatString formats the shown text.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Telerik.WinControls.UI
{
    public abstract class GridViewColumn
    {
        internal GridViewColumn(DataGridViewColumn column)
        {
            GridColumn = column;
            column.Tag = this;
        }

        internal DataGridViewColumn GridColumn { get; }
        internal int Index => GridColumn.Index;

        public string Name { get => GridColumn.Name; set => GridColumn.Name = value; }
        public string HeaderText { get => GridColumn.HeaderText; set => GridColumn.HeaderText = value; }
        public bool IsVisible { get => GridColumn.Visible; set => GridColumn.Visible = value; }
        public bool ReadOnly { get => GridColumn.ReadOnly; set => GridColumn.ReadOnly = value; }

        /// <summary>In Fill mode the width is the column's share of the grid's width.</summary>
        public int Width
        {
            get => GridColumn.Width;
            set
            {
                GridColumn.Width = value;
                GridColumn.FillWeight = value;
            }
        }

        public bool AllowResize
        {
            get => GridColumn.Resizable != DataGridViewTriState.False;
            set => GridColumn.Resizable = value ? DataGridViewTriState.True : DataGridViewTriState.False;
        }
    }

    public abstract class GridViewDataColumn : GridViewColumn
    {
        internal GridViewDataColumn(DataGridViewColumn column) : base(column)
        {
        }

        /// <summary>The property of the bound item that fills the column.</summary>
        public string FieldName { get; set; } = "";

        /// <summary>A composite format such as "{0:d}"; empty shows the value's own text.</summary>
        public string FormatString { get; set; } = "";

        /// <summary>Cell texts are drawn as plain text; the value is kept.</summary>
        public bool DisableHTMLRendering { get; set; }

        public ContentAlignment TextAlignment
        {
            get => (ContentAlignment)GridColumn.DefaultCellStyle.Alignment;
            set => GridColumn.DefaultCellStyle.Alignment = (DataGridViewContentAlignment)value;
        }

        public ContentAlignment HeaderTextAlignment
        {
            get => (ContentAlignment)GridColumn.HeaderCell.Style.Alignment;
            set => GridColumn.HeaderCell.Style.Alignment = (DataGridViewContentAlignment)value;
        }

        /// <summary>Text columns show their values as text; check box, image and command cells draw them.</summary>
        internal virtual bool ShowsText => true;

        internal string FormatValue(object value)
        {
            if (value == null || value is DBNull) return "";
            return string.IsNullOrEmpty(FormatString) ? Convert.ToString(value) : string.Format(FormatString, value);
        }
    }

    public class GridViewTextBoxColumn : GridViewDataColumn
    {
        public GridViewTextBoxColumn() : base(new DataGridViewTextBoxColumn())
        {
        }
    }

    public class GridViewDateTimeColumn : GridViewDataColumn
    {
        public GridViewDateTimeColumn() : base(new DataGridViewTextBoxColumn())
        {
        }
    }

    public class GridViewDecimalColumn : GridViewDataColumn
    {
        public GridViewDecimalColumn() : base(new DataGridViewTextBoxColumn())
        {
        }

        /// <summary>The decimals of the cell editor; the shown text follows FormatString.</summary>
        public int DecimalPlaces { get; set; }
    }

    public class GridViewCheckBoxColumn : GridViewDataColumn
    {
        public GridViewCheckBoxColumn() : base(new DataGridViewCheckBoxColumn())
        {
        }

        internal override bool ShowsText => false;
    }

    public class GridViewComboBoxColumn : GridViewDataColumn
    {
        public GridViewComboBoxColumn() : base(new DataGridViewComboBoxColumn())
        {
        }

        public object DataSource
        {
            get => ((DataGridViewComboBoxColumn)GridColumn).DataSource;
            set => ((DataGridViewComboBoxColumn)GridColumn).DataSource = value;
        }

        internal override bool ShowsText => false;
    }

    public class GridViewCommandColumn : GridViewDataColumn
    {
        public GridViewCommandColumn() : base(new DataGridViewButtonColumn())
        {
        }

        /// <summary>The button text of every row when UseDefaultText is set.</summary>
        public string DefaultText
        {
            get => ((DataGridViewButtonColumn)GridColumn).Text;
            set => ((DataGridViewButtonColumn)GridColumn).Text = value;
        }

        public bool UseDefaultText
        {
            get => ((DataGridViewButtonColumn)GridColumn).UseColumnTextForButtonValue;
            set => ((DataGridViewButtonColumn)GridColumn).UseColumnTextForButtonValue = value;
        }

        internal override bool ShowsText => false;
    }

    public class GridViewHyperlinkColumn : GridViewDataColumn
    {
        public GridViewHyperlinkColumn() : base(new DataGridViewLinkColumn())
        {
        }
    }

    public class GridViewImageColumn : GridViewDataColumn
    {
        public GridViewImageColumn() : base(new DataGridViewImageColumn())
        {
            // An empty cell stays empty instead of showing the missing-image mark.
            GridColumn.DefaultCellStyle.NullValue = null;
        }

        public ContentAlignment ImageAlignment
        {
            get => TextAlignment;
            set => TextAlignment = value;
        }

        internal override bool ShowsText => false;
    }

    public class GridViewColumnCollection : IEnumerable<GridViewDataColumn>
    {
        private readonly DataGridView view;

        internal GridViewColumnCollection(DataGridView view)
        {
            this.view = view;
        }

        public int Count => view.Columns.Count;

        public GridViewDataColumn this[int index] => (GridViewDataColumn)view.Columns[index].Tag;

        /// <summary>The column of that name (an exact match first, then one that differs only in case), or null.</summary>
        public GridViewDataColumn this[string name]
        {
            get
            {
                GridViewDataColumn caseless = null;
                foreach (var column in this)
                {
                    if (column.Name == name) return column;
                    if (caseless == null && string.Equals(column.Name, name, StringComparison.OrdinalIgnoreCase)) caseless = column;
                }
                return caseless;
            }
        }

        public void Add(GridViewDataColumn column) => view.Columns.Add(column.GridColumn);

        public void Clear() => view.Columns.Clear();

        public IEnumerator<GridViewDataColumn> GetEnumerator()
        {
            foreach (DataGridViewColumn column in view.Columns) yield return (GridViewDataColumn)column.Tag;
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
