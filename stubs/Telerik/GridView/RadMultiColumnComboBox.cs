// Stand-in for Telerik UI for WinForms: RadMultiColumnComboBox. Own code written from the callers in
// VirtualMailer. A text box with a drop-down button; the button opens a drop-down that shows the
// EditorControl, a RadGridView, and raises DropDownOpened.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Telerik.WinControls.UI
{
    public class RadMultiColumnComboBox : RadControl
    {
        private readonly TextBox textBox = new TextBox { Dock = DockStyle.Fill };
        private readonly Button button = new Button { Dock = DockStyle.Right, Width = 24, Text = "\u25BE", FlatStyle = FlatStyle.Flat };
        private readonly ToolStripDropDown dropDown = new ToolStripDropDown { Padding = Padding.Empty };
        private RadDropDownStyle dropDownStyle = RadDropDownStyle.DropDown;

        public RadMultiColumnComboBox()
        {
            Controls.Add(textBox);
            Controls.Add(button);
            dropDown.Items.Add(new ToolStripControlHost(EditorControl) { Padding = Padding.Empty, Margin = Padding.Empty, AutoSize = false });
            button.Click += (s, e) => ShowDropDown();
        }

        /// <summary>The grid shown in the drop-down.</summary>
        public RadGridView EditorControl { get; } = new RadGridView();

        /// <summary>DropDownList keeps the text from being typed in.</summary>
        public RadDropDownStyle DropDownStyle
        {
            get => dropDownStyle;
            set
            {
                dropDownStyle = value;
                textBox.ReadOnly = value == RadDropDownStyle.DropDownList;
            }
        }

        public override string Text
        {
            get => textBox.Text;
            set => textBox.Text = value;
        }

        public Size DropDownMinSize { get; set; }

        /// <summary>The drop-down is as high as the grid's rows need (at least DropDownMinSize).</summary>
        public bool AutoSizeDropDownHeight { get; set; }

        /// <summary>The grid's columns are sized to their contents when the drop-down opens.</summary>
        public bool AutoSizeDropDownToBestFit { get; set; }

        public event EventHandler DropDownOpened;

        public void ShowDropDown()
        {
            var grid = EditorControl.View;
            if (AutoSizeDropDownToBestFit) grid.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.DisplayedCells);
            int height = AutoSizeDropDownHeight
                ? grid.ColumnHeadersHeight + grid.Rows.GetRowsHeight(DataGridViewElementStates.Visible) + 4
                : EditorControl.Height;
            var size = new Size(Math.Max(Width, DropDownMinSize.Width), Math.Max(height, DropDownMinSize.Height));
            dropDown.Items[0].Size = size;
            EditorControl.Bounds = new Rectangle(Point.Empty, size);
            dropDown.Show(this, new Point(0, Height));
            DropDownOpened?.Invoke(this, EventArgs.Empty);
        }
    }
}
