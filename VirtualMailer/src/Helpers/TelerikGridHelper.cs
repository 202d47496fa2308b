using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using Telerik.WinControls;
using Telerik.WinControls.UI;
using VirtualMailer.Classes;

namespace VirtualMailer.Helpers
{
    /// <summary>
    /// Helper class for handling Telerik Grid objects
    /// </summary>
    internal class TelerikGridHelper
    {
        #region Class Globals

        /// <summary>
        /// Define custom cell padding.
        /// </summary>
        private static readonly Padding CellPadding = new Padding(5, 0, 0, 0);

        /// <summary>
        /// Gets the grid object this class is working on.
        /// </summary>
        internal RadGridView grid { get; set; }

        /// <summary>
        /// If set to true, HTML rendering of the grid's displayed data is disabled.
        /// </summary>
        private bool disableHTMLRendering { get; set; }

        #endregion

        #region Constructors and Generators

        /// <summary>
        /// Constructor for initializing a grid configured with standard generic settings.
        /// </summary>
        /// <param name="gridToConfigure"></param>
        /// <param name="enableHTMLRendering"></param>
        /// <param name="enableAlternateRowColoring"></param>
        /// <param name="allowRowEditing"></param>
        /// <param name="rowHeight"></param>
        internal TelerikGridHelper(RadGridView gridToConfigure, bool enableHTMLRendering, bool enableAlternateRowColoring, 
            bool allowRowEditing, int rowHeight = 34)
        {
            // Only row height and row editing vary between grids; every other setting here is
            // fixed. Columns are not generated from the data source, so only columns added through
            // the generators below appear.
            grid = gridToConfigure;
            grid.AutoSizeRows = false;
            grid.TableElement.RowHeight = rowHeight;
            grid.AutoGenerateColumns = false;
            grid.AllowAddNewRow = false;
            grid.AllowEditRow = allowRowEditing;
            grid.AllowDragToGroup = false;
            grid.ShowRowHeaderColumn = false;
            grid.ShowGroupPanel = false;
            grid.SelectionMode = GridViewSelectionMode.FullRowSelect;
            grid.MultiSelect = false;
            grid.AllowColumnReorder = false;
            grid.AllowColumnResize = true;
            grid.AllowRowResize = false;
            grid.AllowDrop = false;
            grid.AutoSizeColumnsMode = GridViewAutoSizeColumnsMode.Fill;
            grid.MasterTemplate.AllowAutoSizeColumns = true;
            grid.VerticalScrollState = ScrollState.AlwaysHide;
            grid.HorizontalScrollState = ScrollState.AlwaysShow;
            grid.MasterTemplate.AllowCellContextMenu = false;
            grid.MasterTemplate.AllowColumnHeaderContextMenu = false;
            // These handlers are attached every time a helper is constructed. Wrapping the same
            // grid in a second helper makes each formatting pass run twice.
            grid.CellFormatting += new CellFormattingEventHandler(grid_CellFormatting);
            grid.ViewCellFormatting += new CellFormattingEventHandler(grid_ViewCellFormatting);

            // Add a MouseDown handler that clears the selection when the user left-clicks a row
            grid.MouseDown += (s, e) =>
            {
                // Ctrl- and Shift-clicks are left alone so they can extend a multi-row selection.
                // Only a plain left click clears it.
                if (e.Button == MouseButtons.Left && Control.ModifierKeys == Keys.None)
                {
                    var g = s as RadGridView;
                    // The constructor sets MultiSelect to false, so this handler only acts if a
                    // caller turns MultiSelect on afterwards.
                    if (g != null && g.MultiSelect)
                    {
                        GridRowElement rowElement = GetRowElementAtPoint(g, e.Location);
                        if (rowElement != null && rowElement.RowInfo != null)
                        {
                            // Clicked on a grid row, so clear the selection
                            g.ClearSelection();
                        }
                    }
                }
            };

            // Column generators copy this flag onto each new column, and grid_CellFormatting
            // reapplies it to every cell. Columns that never set it therefore still follow it.
            disableHTMLRendering = !enableHTMLRendering;
        }

        /// <summary>
        /// Return the GridRowElement for the point hit on the grid.
        /// </summary>
        private static GridRowElement GetRowElementAtPoint(RadGridView gridObject, Point location)
        {
            // Walks from the deepest element under the point up through its parents, so a hit on
            // text inside a cell still resolves to that cell's row. Header and filter rows and
            // cells are passed over, so clicks on them never count as a row hit.
            for (RadElement elem = gridObject.ElementTree.GetElementAtPoint(location); elem != null; elem = elem.Parent)
            {
                var rowElem = elem as GridRowElement;
                if (rowElem != null && !(elem is GridTableHeaderRowElement) && !(elem is GridFilterRowElement))
                {
                    // Found the row element
                    return rowElem;
                }

                var cellElem = elem as GridCellElement;
                if (cellElem != null && !(elem is GridHeaderCellElement) && !(elem is GridFilterCellElement))
                {
                    // Found a cell, return its row element
                    return cellElem.RowElement;
                }
                
            }
            // Reached when nothing under the point belongs to a data row, such as empty grid space
            // or a scrollbar.
            return null;
        }

        /// <summary>
        /// Generate a combo column.
        /// </summary>
        /// <param name="headerText"></param>
        /// <param name="dataSource"></param>
        /// <param name="width"></param>
        /// <param name="editable"></param>
        internal void GenerateGridviewComboColumn(string headerText, List<string> dataSource, int width = -1, bool editable = false)
        {
            var myColumn = new GridViewComboBoxColumn();
            // The lower-cased header becomes the column name in every generator. Headers that
            // differ only in case give two columns the same name, and a null header throws here.
            myColumn.Name = headerText.ToLower();
            myColumn.HeaderText = headerText;
            myColumn.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            myColumn.HeaderTextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            myColumn.DisableHTMLRendering = disableHTMLRendering;
            myColumn.ReadOnly = !editable;
            myColumn.DataSource = dataSource;
            SetGridColumnWidth(myColumn, width);
            grid.Columns.Add(myColumn);
        }

        /// <summary>
        /// Generate a text column.
        /// </summary>
        /// <param name="headerText"></param>
        /// <param name="width"></param>
        /// <param name="fieldName"></param>
        /// <param name="editable"></param>
        internal void GenerateGridviewTextColumn(string headerText, int width = -1, string fieldName = "", bool editable = false)
        {
            var myColumn = new GridViewTextBoxColumn();
            myColumn.Name = headerText.ToLower();
            myColumn.HeaderText = headerText;
            myColumn.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            myColumn.HeaderTextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            myColumn.DisableHTMLRendering = disableHTMLRendering;
            myColumn.ReadOnly = !editable;
            if (fieldName != "")
            {
                myColumn.FieldName = fieldName;
            }
            SetGridColumnWidth(myColumn, width);
            grid.Columns.Add(myColumn);
        }

        /// <summary>
        /// Generate a checkbox column.
        /// </summary>
        /// <param name="headerText"></param>
        /// <param name="width"></param>
        /// <param name="fieldName"></param>
        /// <param name="editable"></param>
        internal void GenerateGridViewCheckBoxColumn(string headerText, int width = -1, string fieldName = "", bool editable = false)
        {
            var myColumn = new GridViewCheckBoxColumn();
            myColumn.Name = headerText.ToLower();
            myColumn.HeaderText = headerText;
            myColumn.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            myColumn.HeaderTextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            myColumn.DisableHTMLRendering = disableHTMLRendering;
            myColumn.ReadOnly = !editable;
            if (fieldName != "")
            {
                myColumn.FieldName = fieldName;
            }
            SetGridColumnWidth(myColumn, width);
            grid.Columns.Add(myColumn);
        }

        /// <summary>
        /// Generate a date column.
        /// </summary>
        /// <param name="headerText"></param>
        /// <param name="width"></param>
        /// <param name="fieldName"></param>
        /// <param name="showShortDate"></param>
        /// <param name="editable"></param>
        internal void GenerateGridviewDateColumn(string headerText, int width = -1, string fieldName = "", bool showShortDate = true, bool editable = false)
        {
            var myColumn = new GridViewDateTimeColumn();
            myColumn.Name = headerText.ToLower();
            myColumn.HeaderText = headerText;
            myColumn.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            myColumn.HeaderTextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            myColumn.DisableHTMLRendering = disableHTMLRendering;
            myColumn.ReadOnly = !editable;
            if (showShortDate)
            {
                // Both patterns come from CulteralInfo: the short form, or the long form without
                // the weekday. Only the displayed text is formatted this way.
                myColumn.FormatString = "{0: " + CulteralInfo.DateFormatPattern.ShortDate.Value + "}";
            }
            else
            {
                myColumn.FormatString = "{0: " + CulteralInfo.DateFormatPattern.LongDateNoWeekday.Value + "}";
            }

            if (fieldName != "")
            {
                myColumn.FieldName = fieldName;
            }
            SetGridColumnWidth(myColumn, width);
            grid.Columns.Add(myColumn);
        }

        /// <summary>
        /// Generate a hyperlink column.
        /// </summary>
        /// <param name="headerText"></param>
        /// <param name="width"></param>
        /// <param name="fieldName"></param>
        /// <param name="editable"></param>
        internal void GenerateGridviewHyperlinkColumn(string headerText, int width = -1, string fieldName = "", bool editable = false)
        {
            var myColumn = new GridViewHyperlinkColumn();
            myColumn.Name = headerText.ToLower();
            myColumn.HeaderText = headerText;
            myColumn.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            myColumn.HeaderTextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            myColumn.DisableHTMLRendering = disableHTMLRendering;
            myColumn.ReadOnly = !editable;
            if (fieldName != "")
            {
                myColumn.FieldName = fieldName;
            }
            SetGridColumnWidth(myColumn, width);
            grid.Columns.Add(myColumn);
        }

        /// <summary>
        /// Generate an image column.
        /// </summary>
        /// <param name="headerText"></param>
        /// <param name="width"></param>
        /// <param name="fieldName"></param>
        /// <param name="editable"></param>
        internal void GenerateGridViewImageColumn(string headerText, int width = -1, string fieldName = "", bool editable = false)
        {
            var myColumn = new GridViewImageColumn();
            myColumn.Name = headerText.ToLower();
            myColumn.HeaderText = headerText;
            myColumn.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            myColumn.HeaderTextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            myColumn.ReadOnly = !editable;
            if (fieldName != "")
            {
                myColumn.FieldName = fieldName;
            }
            myColumn.ReadOnly = !editable;
            myColumn.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            SetGridColumnWidth(myColumn, width);
            grid.Columns.Add(myColumn);
        }

        /// <summary>
        /// Generate a command column.
        /// </summary>
        /// <param name="headerText"></param>
        /// <param name="width"></param>
        /// <param name="fieldName"></param>
        /// <param name="editable"></param>
        internal void GenerateGridCommandColumn(string headerText, int width = -1, string fieldName = "", bool editable = false)
        {
            var myColumn = new GridViewCommandColumn();
            myColumn.Name = headerText.ToLower();
            myColumn.HeaderText = headerText;
            myColumn.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            myColumn.HeaderTextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            myColumn.ReadOnly = !editable;
            if (fieldName != "")
            {
                myColumn.FieldName = fieldName;
            }
            myColumn.ReadOnly = !editable;
            SetGridColumnWidth(myColumn, width);
            grid.Columns.Add(myColumn);
        }

        /// <summary>
        /// Generate a numeric column.
        /// </summary>
        /// <param name="headerText"></param>
        /// <param name="width"></param>
        /// <param name="fieldName"></param>
        /// <param name="editable"></param>
        internal void GenerateGridViewDecimalColumn(string headerText, int width = -1, string fieldName = "", bool editable = false)
        {
            var myColumn = new GridViewDecimalColumn();
            myColumn.Name = headerText.ToLower();
            myColumn.HeaderText = headerText;
            myColumn.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            myColumn.HeaderTextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            if (fieldName != "")
            {
                myColumn.FieldName = fieldName;
            }
            myColumn.ReadOnly = !editable;
            // Every decimal column gets two decimal places; callers cannot change this through
            // this method.
            myColumn.DecimalPlaces = 2;
            SetGridColumnWidth(myColumn, width);
            grid.Columns.Add(myColumn);
        }

        /// <summary>
        /// Generate a checkbox column.
        /// </summary>
        /// <param name="headerText"></param>
        /// <param name="width"></param>
        /// <param name="fieldName"></param>
        /// <param name="editable"></param>
        internal void GenerateGridCheckboxColumn(string headerText, int width = -1, string fieldName = "", bool editable = false)
        {
            var myColumn = new GridViewCheckBoxColumn();
            myColumn.Name = headerText.ToLower();
            myColumn.HeaderText = headerText;
            myColumn.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            myColumn.HeaderTextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            if (fieldName != "")
            {
                myColumn.FieldName = fieldName;
            }
            myColumn.ReadOnly = !editable;
            SetGridColumnWidth(myColumn, width);
            grid.Columns.Add(myColumn);
        }

        #endregion

        #region Configuration Methods

        /// <summary>
        /// Configure the width of a grid view column given the width specified.
        /// 
        /// Width of 0 results in hiding the column, width of -1 is "Fill" behavior and any other positive value sets the width of the column.
        /// </summary>
        /// <param name="col"></param>
        /// <param name="width"></param>
        public static void SetGridColumnWidth(GridViewColumn col, int width)
        {
            // A width of 0 hides the column and leaves its width alone. A positive value sets the
            // width in pixels. A width of -1, or any other negative, leaves the width untouched
            // for the grid's Fill sizing to decide. For example, 120 sets Width to 120, and -5
            // does nothing.
            if (width == 0) //hide it
            {
                col.IsVisible = false;
                return;
            }
            else if (width != -1 && width > 0) //set width
            {
                col.Width = width;
            }
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Grid cell formatting event.  Apply borders, font and selection colors.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void grid_CellFormatting(object sender, CellFormattingEventArgs e)
        {
            // Draw cell borders for all cells
            e.CellElement.DrawBorder = true;
            // Left and right widths are zero, so rows are separated by horizontal lines with no
            // vertical lines between columns.
            e.CellElement.BorderBoxStyle = BorderBoxStyle.FourBorders;
            e.CellElement.BorderLeftWidth = 0;
            e.CellElement.BorderRightWidth = 0;
            e.CellElement.Font = Classes.AppTheme.StandardFont;

            // The current cell gets no fill, only a border tint. If its row is selected, the block
            // below then fills it.
            if (e.CellElement.IsCurrent)
            {
                e.CellElement.DrawFill = false;
                e.CellElement.BorderColor = e.Row.IsSelected ? Classes.AppTheme.PrimaryAccentColor : Classes.AppTheme.ButtonBorderColor;
            }

            if (e.Row.IsSelected && !(e.CellElement is GridHeaderCellElement))
            {
                e.CellElement.DrawFill = true;
                e.CellElement.GradientStyle = GradientStyles.Solid;
                e.CellElement.BackColor = Classes.AppTheme.PrimaryAccentColor;
                e.CellElement.ForeColor = Color.White;
                e.CellElement.BorderColor = Classes.AppTheme.PrimaryAccentColor;
                e.CellElement.BorderLeftColor = Classes.AppTheme.PrimaryAccentColor;
                e.CellElement.BorderRightColor = Classes.AppTheme.PrimaryAccentColor;
                // Dark top and bottom borders keep rows visibly separated against the accent fill
                // of a selected row.
                e.CellElement.BorderTopColor = Color.FromArgb(70,70,70);
                e.CellElement.BorderBottomColor = Color.FromArgb(70, 70, 70);
            }
            else if (!(e.CellElement is GridHeaderCellElement))
            {
                // Telerik reuses cell elements while scrolling, so the local colours set for a
                // selected row must be cleared here. Otherwise a recycled cell would keep the
                // accent fill. Resetting only local values lets the theme colours show through
                // again.
                e.CellElement.ResetValue(LightVisualElement.DrawFillProperty, ValueResetFlags.Local);
                e.CellElement.ResetValue(LightVisualElement.BackColorProperty, ValueResetFlags.Local);
                e.CellElement.ResetValue(LightVisualElement.BorderColorProperty, ValueResetFlags.Local);
                e.CellElement.ResetValue(LightVisualElement.ForeColorProperty, ValueResetFlags.Local);
            }

            // Disable HTML rendering?
            e.CellElement.DisableHTMLRendering = disableHTMLRendering;

            // Adjust padding on column #1
            if (e.ColumnIndex == 1)
            {
                // Padding goes by position, so inserting or moving columns changes which column
                // gets the 5 px left inset.
                e.CellElement.Padding = CellPadding;
            }

            // If the cell value is empty, then display a "-" in gray
            if (
                !(e.CellElement is GridHeaderCellElement) &&
                !(e.CellElement.ColumnInfo is GridViewImageColumn) &&
                !(e.CellElement.ColumnInfo is GridViewCheckBoxColumn) &&
                !(e.CellElement.ColumnInfo is GridViewCommandColumn)
                )
            {
                // Header, image, check box and command cells are excluded. A null value or an
                // empty string shows a gray "-". Whitespace-only strings are not treated as empty.
                if (e.CellElement.Value == null || (e.CellElement.Value is string && string.IsNullOrEmpty((string)e.CellElement.Value)))
                {
                    // Only the displayed text changes; the cell's Value stays null or empty.
                    e.CellElement.Text = "-";
                    e.CellElement.ForeColor = Color.Gray;
                }
                else
                {
                    // Clears the gray left on a recycled element that last showed "-".
                    e.CellElement.ResetValue(LightVisualElement.ForeColorProperty, ValueResetFlags.Local);
                }
            }
        }

        /// <summary>
        /// Grid view cell formatting event.  Apply the standard font to header cells.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void grid_ViewCellFormatting(object sender, CellFormattingEventArgs e)
        {
            // If not a header cell, then return
            if (!(e.CellElement is GridHeaderCellElement))
            {
                // Data cells are styled in grid_CellFormatting; this handler only touches header
                // cells.
                return;
            }

            // Change font for header
            e.CellElement.Font = Classes.AppTheme.StandardFont;

            // Grab the cell text primitive from the main text element then set it as well
            Telerik.WinControls.Primitives.TextPrimitive cellTextPrim = TelerikThemeHelper.FindFirstDescendant<Telerik.WinControls.Primitives.TextPrimitive>(e.CellElement);
            // Null when the header has no text primitive in its tree. The element-level font set
            // above still applies in that case.
            if (cellTextPrim != null)
            {
                cellTextPrim.Font = Classes.AppTheme.StandardFont;
            }
        }

        #endregion

    }
}
