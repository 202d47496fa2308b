// Stand-in for Telerik UI for WinForms: RadListControl. Own code written from the callers in VirtualMailer.
// The control holds an owner-drawn ListBox that shows its RadListDataItems; each item is drawn as a
// RadListVisualItem that VisualItemFormatting may restyle, and selecting an item raises SelectedIndexChanged
// with Telerik's PositionChangedEventArgs.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Telerik.WinControls.UI.Data;

namespace Telerik.WinControls.UI
{
    public class RadListControl : RadControl
    {
        private readonly ListBox list = new ListBox { Dock = DockStyle.Fill, DrawMode = DrawMode.OwnerDrawFixed, IntegralHeight = false };

        public RadListControl()
        {
            Controls.Add(list);
            Items.Changed += (s, e) =>
            {
                list.Items.Clear();
                list.Items.AddRange(Items.ToArray());
            };
            Items.ItemSelected += item =>
            {
                if (item.Selected) SelectedIndex = Items.IndexOf(item);
            };
            list.SelectedIndexChanged += (s, e) =>
            {
                for (int i = 0; i < Items.Count; i++) Items[i].SetSelectedQuietly(list.GetSelected(i));
                SelectedIndexChanged?.Invoke(this, new PositionChangedEventArgs(list.SelectedIndex));
            };
            list.DrawItem += DrawItem;
            list.DoubleClick += (s, e) => OnDoubleClick(e);
        }

        public RadListDataItemCollection Items { get; } = new RadListDataItemCollection();

        public RadListDataItem SelectedItem => list.SelectedIndex < 0 ? null : Items[list.SelectedIndex];

        public IList<RadListDataItem> SelectedItems => list.SelectedIndices.Cast<int>().Select(i => Items[i]).ToList();

        public int SelectedIndex
        {
            get => list.SelectedIndex;
            set => list.SelectedIndex = value;
        }

        public int ItemHeight
        {
            get => list.ItemHeight;
            set => list.ItemHeight = value;
        }

        public event PositionChangedEventHandler SelectedIndexChanged;
        public event VisualItemFormattingEventHandler VisualItemFormatting;

        public RadListDataItem FindItemExact(string text, bool caseSensitive) =>
            Items.FirstOrDefault(i => string.Equals(i.Text, text, caseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase));

        private void DrawItem(object sender, DrawItemEventArgs e)
        {
            if (e.Index < 0 || e.Index >= Items.Count) return;
            // A new visual item is built for every paint, so a style set in VisualItemFormatting
            // lasts only for that one drawing and never reaches another item; in Telerik visual
            // items are reused while scrolling, so there a style set for one item stays until the
            // handler resets it.
            var visual = new RadListVisualItem { Data = Items[e.Index], Text = Items[e.Index].Text };
            VisualItemFormatting?.Invoke(this, new VisualItemFormattingEventArgs(visual));
            bool selected = (e.State & DrawItemState.Selected) != 0;
            var back = visual.IsLocalValue(VisualElement.BackColorProperty) && visual.DrawFill ? visual.BackColor
                : selected ? SystemColors.Highlight : list.BackColor;
            using (var brush = new SolidBrush(back)) e.Graphics.FillRectangle(brush, e.Bounds);
            var font = visual.IsLocalValue(VisualElement.FontProperty) ? visual.Font : e.Font;
            var fore = visual.IsLocalValue(VisualElement.ForeColorProperty) ? visual.ForeColor
                : selected ? SystemColors.HighlightText : list.ForeColor;
            TextRenderer.DrawText(e.Graphics, visual.Text, font, e.Bounds, fore,
                TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine | TextFormatFlags.NoPrefix);
            e.DrawFocusRectangle();
        }
    }
}
