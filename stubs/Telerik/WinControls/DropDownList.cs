// Stand-in for Telerik UI for WinForms: the drop-down list and the date and time pickers, over the WinForms
// ComboBox and DateTimePicker. Own code written from the callers in VirtualMailer.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Telerik.WinControls.UI.Data;

namespace Telerik.WinControls
{
    public enum RadDropDownStyle { DropDown, DropDownList }
}

namespace Telerik.WinControls.UI
{
    public class RadDropDownListElement : RadTextBoxControlElement
    {
    }

    /// <summary>
    /// A combo box whose Items are RadListDataItems (added by hand or built from DataSource with DisplayMember
    /// and ValueMember). Selecting an item, by the user or through SelectedIndex/SelectedItem/SelectedValue/
    /// item.Selected, raises SelectedIndexChanged with the new position, then SelectedValueChanged.
    /// </summary>
    public class RadDropDownList : RadHostControl
    {
        private readonly ComboBox combo;
        private object dataSource;
        private bool rebuilding;

        public RadDropDownList() : this(new ComboBox { FlatStyle = FlatStyle.Flat, DropDownStyle = ComboBoxStyle.DropDown }) { }

        private RadDropDownList(ComboBox combo) : base(combo, new RadDropDownListElement())
        {
            this.combo = combo;
            Items.Changed += (s, e) => RebuildCombo();
            Items.ItemSelected += item => SelectedIndex = item.Selected ? Items.IndexOf(item) : (SelectedItem == item ? -1 : SelectedIndex);
            combo.SelectedIndexChanged += (s, e) => OnComboSelectionChanged();
        }

        public event PositionChangedEventHandler SelectedIndexChanged;
        /// <summary>Raised after SelectedIndexChanged; data bindings of SelectedValue follow it.</summary>
        public event EventHandler SelectedValueChanged;

        public RadListDataItemCollection Items { get; } = new RadListDataItemCollection();
        public RadDropDownListElement DropDownListElement => (RadDropDownListElement)Element;
        /// <summary>The hint for an empty box; kept, not drawn.</summary>
        public string NullText { get; set; }
        public string DisplayMember { get; set; }
        public string ValueMember { get; set; }

        public RadDropDownStyle DropDownStyle
        {
            get => combo.DropDownStyle == ComboBoxStyle.DropDownList ? RadDropDownStyle.DropDownList : RadDropDownStyle.DropDown;
            set => combo.DropDownStyle = value == RadDropDownStyle.DropDownList ? ComboBoxStyle.DropDownList : ComboBoxStyle.DropDown;
        }

        /// <summary>A list (or list source) whose objects become the items, read through DisplayMember and ValueMember.</summary>
        public object DataSource
        {
            get => dataSource;
            set
            {
                dataSource = value;
                var list = value is IListSource source ? source.GetList() : value as IEnumerable;
                rebuilding = true;
                Items.Clear();
                if (list != null)
                    foreach (var row in list)
                        Items.Add(new RadListDataItem(Convert.ToString(Member(row, DisplayMember)), Member(row, ValueMember)) { DataBoundItem = row });
                rebuilding = false;
                RebuildCombo();
                SelectedIndex = Items.Count > 0 ? 0 : -1;
            }
        }

        private static object Member(object row, string member)
        {
            if (string.IsNullOrEmpty(member) || row == null) return row;
            var property = TypeDescriptor.GetProperties(row)[member];
            return property != null ? property.GetValue(row) : row;
        }

        public int SelectedIndex
        {
            get => combo.SelectedIndex;
            set
            {
                if (value < -1 || value >= Items.Count) throw new ArgumentOutOfRangeException(nameof(value));
                combo.SelectedIndex = value;
            }
        }

        public RadListDataItem SelectedItem
        {
            get => SelectedIndex >= 0 ? Items[SelectedIndex] : null;
            set => SelectedIndex = value == null ? -1 : Items.IndexOf(value);
        }

        /// <summary>The selected item's value; setting it selects the first item with an equal value (none when there is none).</summary>
        public object SelectedValue
        {
            get => SelectedItem?.Value;
            set
            {
                int index = -1;
                for (int i = 0; i < Items.Count && index < 0; i++)
                    if (Equals(Items[i].Value, value)) index = i;
                SelectedIndex = index;
            }
        }

        /// <summary>The first item whose text equals the given text, or null.</summary>
        public RadListDataItem FindItemExact(string text, bool caseSensitive)
        {
            foreach (var item in Items)
                if (string.Equals(item.Text, text, caseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase)) return item;
            return null;
        }

        public void ShowDropDown() => combo.DroppedDown = true;

        private void RebuildCombo()
        {
            if (rebuilding) return;
            var selected = combo.SelectedItem as RadListDataItem;
            combo.BeginUpdate();
            combo.Items.Clear();
            foreach (var item in Items) combo.Items.Add(item);
            combo.EndUpdate();
            int index = selected != null ? Items.IndexOf(selected) : -1;
            if (index != combo.SelectedIndex) combo.SelectedIndex = index;
        }

        private void OnComboSelectionChanged()
        {
            if (rebuilding) return;
            for (int i = 0; i < Items.Count; i++) Items[i].SetSelectedQuietly(i == combo.SelectedIndex);
            SelectedIndexChanged?.Invoke(this, new PositionChangedEventArgs(combo.SelectedIndex));
            SelectedValueChanged?.Invoke(this, EventArgs.Empty);
        }

        protected override Size DefaultSize => new Size(125, 24);
    }

    public class RadDateTimePickerElement : RadTextBoxControlElement
    {
    }

    /// <summary>A date (and time) picker.</summary>
    public class RadDateTimePicker : RadHostControl
    {
        internal readonly DateTimePicker Picker;

        public RadDateTimePicker() : this(new DateTimePicker()) { }

        internal RadDateTimePicker(DateTimePicker picker) : base(picker, new RadDateTimePickerElement())
        {
            Picker = picker;
            picker.ValueChanged += (s, e) => ValueChanged?.Invoke(this, e);
        }

        public event EventHandler ValueChanged;

        public DateTime Value { get => Picker.Value; set => Picker.Value = value; }

        /// <summary>The date as shown; a text that is no date (the designer's control name) changes nothing.</summary>
        public override string Text
        {
            get => Picker.Text;
            set { if (DateTime.TryParse(value, out var date)) Value = date; }
        }
        public DateTimePickerFormat Format { get => Picker.Format; set => Picker.Format = value; }
        public RadDateTimePickerElement DateTimePickerElement => (RadDateTimePickerElement)Element;

        protected override Size DefaultSize => new Size(164, 24);
    }

    /// <summary>A time picker (hours and minutes with up/down buttons).</summary>
    public class RadTimePicker : RadHostControl
    {
        private readonly DateTimePicker picker;

        public RadTimePicker() : this(new DateTimePicker { Format = DateTimePickerFormat.Custom, CustomFormat = "HH:mm", ShowUpDown = true }) { }

        private RadTimePicker(DateTimePicker picker) : base(picker, new RadDateTimePickerElement())
        {
            this.picker = picker;
            picker.ValueChanged += (s, e) => ValueChanged?.Invoke(this, e);
        }

        public event EventHandler ValueChanged;

        /// <summary>The time shown, on the date it was set with.</summary>
        public DateTime? Value { get => picker.Value; set => picker.Value = value ?? DateTime.Now; }

        /// <summary>The time as shown; a text that is no time (the designer's control name) changes nothing.</summary>
        public override string Text
        {
            get => picker.Text;
            set { if (DateTime.TryParse(value, out var time)) Value = time; }
        }

        protected override Size DefaultSize => new Size(100, 24);
    }
}
