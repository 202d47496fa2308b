// Stand-in for Telerik UI for WinForms: RadListView. Own code written from the callers in VirtualMailer.
// Each data item is drawn by a BaseListViewVisualItem, an element of the control's tree laid out as a tile
// (IconsView) or a full-width line; VisualItemFormatting styles it, the element painter of the core draws it,
// clicks select items and ElementTree.GetElementAtPoint finds the item under the mouse.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Telerik.WinControls.UI
{
    public enum ListViewType { ListView, IconsView, DetailsView }

    public class RadListView : RadControl
    {
        private const int Gap = 4;
        private readonly LightVisualElement viewElement = new LightVisualElement();
        private readonly VScrollBar scrollBar = new VScrollBar { Dock = DockStyle.Right, Visible = false };
        private ListViewType viewType;
        private Size itemSize = new Size(200, 20);
        private bool scrolling;

        public RadListView()
        {
            RootElement.Children.Add(viewElement);
            Items = new ListViewDataItemCollection(this);
            Controls.Add(scrollBar);
            scrollBar.ValueChanged += (s, e) => Relayout();
        }

        public ListViewDataItemCollection Items { get; }

        public ListViewSelectedItemCollection SelectedItems => new ListViewSelectedItemCollection(Items.Where(i => i.Selected).ToList());

        public ListViewType ViewType
        {
            get => viewType;
            set { viewType = value; Relayout(); }
        }

        public Size ItemSize
        {
            get => itemSize;
            set { itemSize = value; Relayout(); }
        }

        public bool MultiSelect { get; set; }

        /// <summary>Items are neither edited, removed by key nor checked in this list; the values are kept.</summary>
        public bool AllowEdit { get; set; }
        public bool AllowRemove { get; set; }
        public bool ShowCheckBoxes { get; set; }

        public event EventHandler SelectedItemsChanged;
        public event ListViewVisualItemEventHandler VisualItemFormatting;

        internal void OnItemsChanged()
        {
            viewElement.Children.Clear();
            foreach (var item in Items) viewElement.Children.Add(item.VisualItem);
            Relayout();
            FormatItems();
        }

        private void Relayout()
        {
            int width = ClientSize.Width - (scrolling ? scrollBar.Width : 0);
            // Only IconsView wraps items into columns; DetailsView gets the same one full-width
            // line per item as ListView in this stub, with no column headers or cells, unlike
            // Telerik, whose DetailsView shows a grid of columns.
            int columns = viewType == ListViewType.IconsView ? Math.Max(1, (width - Gap) / (itemSize.Width + Gap)) : 1;
            int itemWidth = viewType == ListViewType.IconsView ? itemSize.Width : Math.Max(1, width - 2 * Gap);
            int lines = (Items.Count + columns - 1) / columns;
            int content = Gap + lines * (itemSize.Height + Gap);
            bool scroll = content > ClientSize.Height;
            if (scroll != scrolling)
            {
                scrollBar.Visible = scrolling = scroll;
                Relayout();
                return;
            }
            if (scroll)
            {
                scrollBar.Maximum = content - 1;
                scrollBar.LargeChange = Math.Max(1, ClientSize.Height);
                scrollBar.SmallChange = Math.Max(1, itemSize.Height / 4);
            }
            int top = scroll ? scrollBar.Value : 0;
            for (int i = 0; i < Items.Count; i++)
                Items[i].VisualItem.Bounds = new Rectangle(Gap + i % columns * (itemWidth + Gap),
                    Gap + i / columns * (itemSize.Height + Gap) - top, itemWidth, itemSize.Height);
            Invalidate();
        }

        private void FormatItems()
        {
            foreach (var item in Items)
            {
                item.VisualItem.Selected = item.Selected;
                item.VisualItem.Text = item.Text;
                VisualItemFormatting?.Invoke(this, new ListViewVisualItemEventArgs(item.VisualItem));
            }
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            Relayout();
        }

        /// <summary>A click selects the item under the mouse (Ctrl adds or removes it when MultiSelect is on); a click on empty space clears the selection.</summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Focus();
            var hit = ElementTree.GetElementAtPoint(e.Location) as BaseListViewVisualItem;
            // Only Ctrl changes the selection one item at a time here; Shift+click selects no
            // range in this stub, unlike Telerik's MultiSelect, which selects the run of items up
            // to the clicked one.
            bool toggle = MultiSelect && (ModifierKeys & Keys.Control) != 0;
            foreach (var item in Items)
            {
                if (item.VisualItem == hit) item.Selected = !toggle || !item.Selected;
                else if (!toggle) item.Selected = false;
            }
            FormatItems();
            SelectedItemsChanged?.Invoke(this, EventArgs.Empty);
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            if (!scrolling) return;
            int max = scrollBar.Maximum - scrollBar.LargeChange + 1;
            scrollBar.Value = Math.Max(0, Math.Min(max, scrollBar.Value - e.Delta / 120 * itemSize.Height / 2));
        }
    }

    public class ListViewDataItem
    {
        public ListViewDataItem()
        {
            VisualItem = new BaseListViewVisualItem(this);
        }

        public string Text { get; set; }
        public object Value { get; set; }
        public object Tag { get; set; }
        public Image Image { get; set; }

        /// <summary>
        /// Selected is internal in this stub, so callers can neither read nor set it, unlike
        /// Telerik's public ListViewDataItem.Selected, which selects the item when set.
        /// </summary>
        internal bool Selected { get; set; }
        internal BaseListViewVisualItem VisualItem { get; }
    }

    public class ListViewDataItemCollection : Collection<ListViewDataItem>
    {
        private readonly RadListView owner;

        internal ListViewDataItemCollection(RadListView owner)
        {
            this.owner = owner;
        }

        protected override void InsertItem(int index, ListViewDataItem item)
        {
            base.InsertItem(index, item);
            owner.OnItemsChanged();
        }

        protected override void SetItem(int index, ListViewDataItem item)
        {
            base.SetItem(index, item);
            owner.OnItemsChanged();
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            owner.OnItemsChanged();
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            owner.OnItemsChanged();
        }
    }

    public class ListViewSelectedItemCollection : ReadOnlyCollection<ListViewDataItem>
    {
        internal ListViewSelectedItemCollection(IList<ListViewDataItem> items) : base(items)
        {
        }
    }

    /// <summary>The drawn form of a list view item. Its image is the item's, scaled into it when ImageLayout is Zoom.</summary>
    public class BaseListViewVisualItem : LightVisualElement
    {
        private Image zoomed;

        internal BaseListViewVisualItem(ListViewDataItem data)
        {
            Data = data;
        }

        public ListViewDataItem Data { get; }
        public bool Selected { get; internal set; }

        public IEnumerable<RadElement> GetChildrenByType(Type type) => Children.Where(type.IsInstanceOfType).ToList();

        protected override object GetDefaultValue(RadProperty property)
        {
            if (property != ImageProperty || Data.Image == null) return base.GetDefaultValue(property);
            if (ImageLayout != ImageLayout.Zoom) return Data.Image;
            var area = new Size(Math.Max(1, Bounds.Width - Padding.Horizontal), Math.Max(1, Bounds.Height - Padding.Vertical));
            float scale = Math.Min((float)area.Width / Data.Image.Width, (float)area.Height / Data.Image.Height);
            var size = new Size(Math.Max(1, (int)(Data.Image.Width * scale)), Math.Max(1, (int)(Data.Image.Height * scale)));
            if (zoomed == null || zoomed.Size != size)
            {
                zoomed?.Dispose();
                zoomed = new Bitmap(Data.Image, size);
            }
            return zoomed;
        }
    }

    public class ListViewVisualItemEventArgs : EventArgs
    {
        internal ListViewVisualItemEventArgs(BaseListViewVisualItem visualItem)
        {
            VisualItem = visualItem;
        }

        public BaseListViewVisualItem VisualItem { get; }
    }

    public delegate void ListViewVisualItemEventHandler(object sender, ListViewVisualItemEventArgs e);
}
