// Stand-in for Telerik UI for WinForms: the data items of the drop-down list and list control, shared by
// RadDropDownList here and the list controls of the grid and list part. Own code written from the callers
// in VirtualMailer.
using System;
using System.Collections.ObjectModel;

namespace Telerik.WinControls.UI
{
    /// <summary>An item of a list: the text shown and the value it stands for.</summary>
    public class RadListDataItem
    {
        private bool selected;

        public RadListDataItem() { }

        public RadListDataItem(string text) { Text = text; }

        public RadListDataItem(string text, object value)
        {
            Text = text;
            Value = value;
        }

        public string Text { get; set; } = "";
        public object Value { get; set; }
        /// <summary>The data-source object the item was built from, or null.</summary>
        public object DataBoundItem { get; set; }

        /// <summary>The list that holds the item, or null.</summary>
        internal RadListDataItemCollection Owner { get; set; }

        /// <summary>Setting it true makes the item the selected one of its list.</summary>
        public bool Selected
        {
            get => selected;
            set
            {
                if (selected == value) return;
                selected = value;
                Owner?.OnItemSelected(this);
            }
        }

        /// <summary>Sets the flag without telling the list (the list itself moved its selection).</summary>
        internal void SetSelectedQuietly(bool value) => selected = value;

        public override string ToString() => Text;
    }

    /// <summary>The items of a list. The list that owns it learns of every change and selection through Changed/ItemSelected.</summary>
    public class RadListDataItemCollection : Collection<RadListDataItem>
    {
        /// <summary>Items were added, removed or cleared.</summary>
        internal event EventHandler Changed;
        /// <summary>An item's Selected property changed.</summary>
        internal event Action<RadListDataItem> ItemSelected;

        public RadListDataItem Add(string text)
        {
            var item = new RadListDataItem(text);
            Add(item);
            return item;
        }

        public void AddRange(params RadListDataItem[] items)
        {
            foreach (var item in items) Add(item);
        }

        internal void OnItemSelected(RadListDataItem item) => ItemSelected?.Invoke(item);

        protected override void InsertItem(int index, RadListDataItem item)
        {
            base.InsertItem(index, item);
            item.Owner = this;
            Changed?.Invoke(this, EventArgs.Empty);
        }

        protected override void SetItem(int index, RadListDataItem item)
        {
            this[index].Owner = null;
            base.SetItem(index, item);
            item.Owner = this;
            Changed?.Invoke(this, EventArgs.Empty);
        }

        protected override void RemoveItem(int index)
        {
            this[index].Owner = null;
            base.RemoveItem(index);
            Changed?.Invoke(this, EventArgs.Empty);
        }

        protected override void ClearItems()
        {
            foreach (var item in this) item.Owner = null;
            base.ClearItems();
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>The drawn form of a list item, handed to VisualItemFormatting.</summary>
    public class RadListVisualItem : LightVisualElement
    {
        public RadListDataItem Data { get; internal set; }
    }
}
