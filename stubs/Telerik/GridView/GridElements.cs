// Stand-in for Telerik UI for WinForms (Telerik.WinControls.GridView): the grid's visual elements, event
// arguments and enums. Own code written from the callers in VirtualMailer. A cell element is made for one
// formatting pass of one DataGridView cell: the handlers set its look, and RadGridView copies what they set
// into the cell's style.
using System;
using System.ComponentModel;

namespace Telerik.WinControls.UI
{
    public enum GridViewAutoSizeColumnsMode { None, Fill }

    public enum GridViewSelectionMode { FullRowSelect, CellSelect }

    public enum ScrollState { AutoHide, AlwaysHide, AlwaysShow }

    /// <summary>A grid row as an element: the one under the mouse, for ElementTree.GetElementAtPoint.</summary>
    public class GridRowElement : LightVisualElement
    {
        public GridViewRowInfo RowInfo { get; internal set; }
    }

    public class GridTableHeaderRowElement : GridRowElement
    {
    }

    public class GridFilterRowElement : GridRowElement
    {
    }

    public class GridCellElement : LightVisualElement
    {
        public GridViewColumn ColumnInfo { get; internal set; }
        public GridViewRowInfo RowInfo { get; internal set; }
        public GridRowElement RowElement => Parent as GridRowElement;
        public object Value { get; internal set; }
        public bool IsCurrent { get; internal set; }
        /// <summary>Cell texts are drawn as plain text; the value is kept.</summary>
        public bool DisableHTMLRendering { get; set; }
    }

    public class GridHeaderCellElement : GridCellElement
    {
    }

    public class GridFilterCellElement : GridCellElement
    {
    }

    /// <summary>A cell of a command column; its button is the first child.</summary>
    public class GridCommandCellElement : GridCellElement
    {
        public GridCommandCellElement()
        {
            Children.Add(new RadButtonElement());
        }
    }

    public class CellFormattingEventArgs : EventArgs
    {
        internal CellFormattingEventArgs(GridCellElement cell)
        {
            CellElement = cell;
        }

        public GridCellElement CellElement { get; }
        public GridViewColumn Column => CellElement.ColumnInfo;
        public GridViewRowInfo Row => CellElement.RowInfo;
        public int ColumnIndex => CellElement.ColumnInfo.Index;
        public int RowIndex => CellElement.RowInfo?.Index ?? -1;
    }

    public delegate void CellFormattingEventHandler(object sender, CellFormattingEventArgs e);

    public class GridViewCellEventArgs : EventArgs
    {
        internal GridViewCellEventArgs(GridViewRowInfo row, GridViewColumn column, int rowIndex)
        {
            Row = row;
            Column = column;
            RowIndex = rowIndex;
        }

        /// <summary>The data row, or null for the header row.</summary>
        public GridViewRowInfo Row { get; }
        public GridViewColumn Column { get; }
        public int RowIndex { get; }
    }

    public delegate void GridViewCellEventHandler(object sender, GridViewCellEventArgs e);

    public delegate void CommandCellClickEventHandler(object sender, GridViewCellEventArgs e);

    public class GridViewCollectionChangedEventArgs : EventArgs
    {
    }

    public delegate void GridViewCollectionChangedEventHandler(object sender, GridViewCollectionChangedEventArgs e);

    public class GridViewBindingCompleteEventArgs : EventArgs
    {
    }

    public delegate void GridViewBindingCompleteEventHandler(object sender, GridViewBindingCompleteEventArgs e);

    public class GridViewRowCancelEventArgs : CancelEventArgs
    {
    }

    public delegate void GridViewRowCancelEventHandler(object sender, GridViewRowCancelEventArgs e);
}
