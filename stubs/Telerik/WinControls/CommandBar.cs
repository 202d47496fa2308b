// Stand-in for Telerik UI for WinForms: the command bar (rows of strips of buttons, toggle buttons,
// separators and hosted controls). Own code written from the callers in 001_VirtualMailer. Each strip is
// shown as a WinForms ToolStrip and each item as a ToolStripItem that follows the item's properties and
// raises the item's events.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Telerik.WinControls.Enumerations;

namespace Telerik.WinControls.UI
{
    /// <summary>An item of a strip, shown by a ToolStripItem.</summary>
    public class RadCommandBarBaseItem : LightVisualElement
    {
        internal RadCommandBarBaseItem(ToolStripItem toolItem)
        {
            ToolItem = toolItem;
            toolItem.Click += (s, e) => OnClick(e);
            toolItem.MouseDown += (s, e) => OnMouseDown(e);
            toolItem.MouseUp += (s, e) => OnMouseUp(e);
            toolItem.MouseEnter += (s, e) => OnMouseEnter(e);
            toolItem.MouseLeave += (s, e) => OnMouseLeave(e);
            TextImageRelation = TextImageRelation.ImageBeforeText;
        }

        internal ToolStripItem ToolItem { get; }

        public string DisplayName { get; set; }
        /// <summary>The overflow menu is not shown by this stand-in; the value is kept.</summary>
        public bool VisibleInOverflowMenu { get; set; }

        protected internal override void OnMouseEnter(EventArgs e)
        {
            ToolItem.ToolTipText = ScreenTip?.ToolTipText ?? ToolTipText ?? (DrawText ? null : Text);
            (ElementTree?.Control as RadCommandBar)?.OnScreenTipNeeded(this);
            base.OnMouseEnter(e);
        }

        protected override void OnPropertyChanged(RadProperty property)
        {
            base.OnPropertyChanged(property);
            var t = ToolItem;
            if (property == TextProperty) t.Text = Text;
            else if (property == ImageProperty) t.Image = Image;
            else if (property == EnabledProperty) t.Enabled = Enabled;
            else if (property == VisibilityProperty) t.Visible = Visibility == ElementVisibility.Visible;
            else if (property == BackColorProperty) t.BackColor = IsLocalValue(property) ? BackColor : Color.Empty;
            else if (property == ForeColorProperty) t.ForeColor = ForeColor;
            else if (property == FontProperty) t.Font = Font;
            else if (property == MarginProperty) t.Margin = Margin;
            else if (property == PaddingProperty) t.Padding = Padding;
            else if (property == TextAlignmentProperty) t.TextAlign = TextAlignment;
            else if (property == ImageAlignmentProperty) t.ImageAlign = ImageAlignment;
            else if (property == TextImageRelationProperty) t.TextImageRelation = TextImageRelation;
            else if (property == DrawTextProperty) t.DisplayStyle = DrawText ? ToolStripItemDisplayStyle.ImageAndText : ToolStripItemDisplayStyle.Image;
        }
    }

    public class CommandBarButton : RadCommandBarBaseItem
    {
        public CommandBarButton() : base(new ToolStripButton()) { }
    }

    /// <summary>A button that stays pressed (On) until clicked again.</summary>
    public class CommandBarToggleButton : RadCommandBarBaseItem, IBindableComponent
    {
        private ToggleState toggleState;
        private ControlBindingsCollection dataBindings;
        private BindingContext bindingContext;

        public CommandBarToggleButton() : base(new ToolStripButton()) { }

        public event StateChangingEventHandler ToggleStateChanging;
        public event StateChangedEventHandler ToggleStateChanged;

        public ToggleState ToggleState
        {
            get => toggleState;
            set
            {
                if (toggleState == value) return;
                var args = new StateChangingEventArgs(toggleState, value);
                ToggleStateChanging?.Invoke(this, args);
                if (args.Cancel) return;
                toggleState = value;
                ((ToolStripButton)ToolItem).Checked = value == ToggleState.On;
                ToggleStateChanged?.Invoke(this, new StateChangedEventArgs(value));
            }
        }

        protected internal override void OnClick(EventArgs e)
        {
            ToggleState = ToggleState == ToggleState.On ? ToggleState.Off : ToggleState.On;
            base.OnClick(e);
        }

        public ControlBindingsCollection DataBindings => dataBindings ?? (dataBindings = new ControlBindingsCollection(this));

        BindingContext IBindableComponent.BindingContext
        {
            get => bindingContext ?? (bindingContext = new BindingContext());
            set => bindingContext = value;
        }

        ISite IComponent.Site { get; set; }
        event EventHandler IComponent.Disposed { add { } remove { } }
        void IDisposable.Dispose() { }
    }

    public class CommandBarDropDownButton : RadCommandBarBaseItem
    {
        public CommandBarDropDownButton() : base(new ToolStripDropDownButton()) { }
    }

    public class CommandBarSeparator : RadCommandBarBaseItem
    {
        public CommandBarSeparator() : base(new ToolStripSeparator()) { }
    }

    /// <summary>Hosts a control in a strip.</summary>
    public class CommandBarHostItem : RadCommandBarBaseItem
    {
        public CommandBarHostItem(Control hostedControl) : base(new ToolStripControlHost(hostedControl) { AutoSize = false, Size = hostedControl.Size })
        {
            HostedControl = hostedControl;
        }

        public Control HostedControl { get; }
        public ContentAlignment Alignment { get => ToolItem.Alignment == ToolStripItemAlignment.Right ? ContentAlignment.MiddleRight : ContentAlignment.MiddleLeft; set { } }
    }

    public class CommandBarGrip : LightVisualElement
    {
    }

    public class CommandBarOverflowButton : LightVisualElement
    {
    }

    public class RadCommandBarBaseItemCollection : Collection<RadCommandBarBaseItem>
    {
        private readonly CommandBarStripElement owner;

        internal RadCommandBarBaseItemCollection(CommandBarStripElement owner) { this.owner = owner; }

        public void AddRange(params RadCommandBarBaseItem[] items)
        {
            foreach (var item in items) Add(item);
        }

        protected override void InsertItem(int index, RadCommandBarBaseItem item)
        {
            base.InsertItem(index, item);
            owner.Children.Add(item);
            owner.ToolStrip.Items.Insert(index, item.ToolItem);
        }

        protected override void SetItem(int index, RadCommandBarBaseItem item)
        {
            RemoveItem(index);
            InsertItem(index, item);
        }

        protected override void RemoveItem(int index)
        {
            owner.Children.Remove(this[index]);
            owner.ToolStrip.Items.Remove(this[index].ToolItem);
            base.RemoveItem(index);
        }

        protected override void ClearItems()
        {
            foreach (var item in this) owner.Children.Remove(item);
            owner.ToolStrip.Items.Clear();
            base.ClearItems();
        }
    }

    /// <summary>A strip of items, shown as a ToolStrip; collapsing Grip hides its grip, collapsing OverflowButton its overflow.</summary>
    public class CommandBarStripElement : LightVisualElement
    {
        public CommandBarStripElement()
        {
            ToolStrip = new ToolStrip { Dock = DockStyle.None, AutoSize = true, RenderMode = ToolStripRenderMode.System };
            Items = new RadCommandBarBaseItemCollection(this);
            Grip.Parent = this;
            OverflowButton.Parent = this;
        }

        internal ToolStrip ToolStrip { get; }

        public RadCommandBarBaseItemCollection Items { get; }
        public CommandBarGrip Grip { get; } = new CommandBarGrip();
        public CommandBarOverflowButton OverflowButton { get; } = new CommandBarOverflowButton();
        public string DisplayName { get; set; }

        /// <summary>Brings the ToolStrip in line with the strip's settings.</summary>
        internal void SyncToolStrip()
        {
            var t = ToolStrip;
            t.Visible = Visibility == ElementVisibility.Visible;
            t.GripStyle = Grip.Visibility == ElementVisibility.Visible ? ToolStripGripStyle.Visible : ToolStripGripStyle.Hidden;
            t.CanOverflow = OverflowButton.Visibility == ElementVisibility.Visible;
            if (IsLocalValue(BackColorProperty)) t.BackColor = BackColor;
            t.Padding = Padding;
            t.Margin = Margin;
            t.MinimumSize = new Size(MinSize.Width, Math.Min(MinSize.Height, MaxSize.Height > 0 ? MaxSize.Height : int.MaxValue));
        }
    }

    public class CommandBarStripElementCollection : Collection<CommandBarStripElement>
    {
        private readonly CommandBarRowElement owner;

        internal CommandBarStripElementCollection(CommandBarRowElement owner) { this.owner = owner; }

        public void AddRange(params CommandBarStripElement[] strips)
        {
            foreach (var strip in strips) Add(strip);
        }

        protected override void InsertItem(int index, CommandBarStripElement item)
        {
            base.InsertItem(index, item);
            owner.Children.Insert(index, item);
        }

        protected override void SetItem(int index, CommandBarStripElement item)
        {
            owner.Children[index] = item;
            base.SetItem(index, item);
        }

        protected override void RemoveItem(int index)
        {
            owner.Children.Remove(this[index]);
            base.RemoveItem(index);
        }

        protected override void ClearItems()
        {
            owner.Children.Clear();
            base.ClearItems();
        }
    }

    /// <summary>A row of strips, laid out left to right.</summary>
    public class CommandBarRowElement : LightVisualElement
    {
        public CommandBarRowElement()
        {
            Strips = new CommandBarStripElementCollection(this);
        }

        public CommandBarStripElementCollection Strips { get; }
    }

    public class CommandBarRowElementCollection : Collection<CommandBarRowElement>
    {
        private readonly RadElement owner;

        internal CommandBarRowElementCollection(RadElement owner) { this.owner = owner; }

        public void AddRange(params CommandBarRowElement[] rows)
        {
            foreach (var row in rows) Add(row);
        }

        protected override void InsertItem(int index, CommandBarRowElement item)
        {
            base.InsertItem(index, item);
            owner.Children.Insert(index, item);
        }

        protected override void SetItem(int index, CommandBarRowElement item)
        {
            owner.Children[index] = item;
            base.SetItem(index, item);
        }

        protected override void RemoveItem(int index)
        {
            owner.Children.Remove(this[index]);
            base.RemoveItem(index);
        }

        protected override void ClearItems()
        {
            owner.Children.Clear();
            base.ClearItems();
        }
    }

    public class RadCommandBarElement : LightVisualElement
    {
    }

    /// <summary>Rows of strips stacked from the top; docked at the top or bottom, its height follows the rows.</summary>
    public class RadCommandBar : RadControl
    {
        private Size imageScalingSize = new Size(16, 16);
        private bool arranging;

        public RadCommandBar()
        {
            CommandBarElement = new RadCommandBarElement();
            RootElement.Children.Add(CommandBarElement);
            Rows = new CommandBarRowElementCollection(CommandBarElement);
            Dock = DockStyle.Top;
        }

        public event ScreenTipNeededEventHandler ScreenTipNeeded;

        public RadCommandBarElement CommandBarElement { get; }
        public CommandBarRowElementCollection Rows { get; }

        public Size ImageScalingSize
        {
            get => imageScalingSize;
            set { imageScalingSize = value; ArrangeStrips(); }
        }

        internal void OnScreenTipNeeded(RadItem item) => ScreenTipNeeded?.Invoke(this, new ScreenTipNeededEventArgs(item));

        protected override void OnElementChanged(RadElement element, RadProperty property)
        {
            if (element is CommandBarStripElement || element is CommandBarRowElement || element is RadCommandBarElement ||
                element is CommandBarGrip || element is CommandBarOverflowButton)
                ArrangeStrips();
            base.OnElementChanged(element, property);
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            ArrangeStrips();
        }

        /// <summary>Puts every strip's ToolStrip in this control, row under row, and sizes the bar to its rows.</summary>
        private void ArrangeStrips()
        {
            if (arranging) return;
            arranging = true;
            int y = 0;
            foreach (var row in Rows)
            {
                int x = 0, height = Math.Max(row.MinSize.Height, 0);
                foreach (var strip in row.Strips)
                {
                    strip.SyncToolStrip();
                    var t = strip.ToolStrip;
                    t.ImageScalingSize = imageScalingSize;
                    if (t.Parent != this) Controls.Add(t);
                    if (!t.Visible) continue;
                    t.Location = new Point(x, y);
                    x += t.Width;
                    height = Math.Max(height, t.Height);
                }
                if (row.MaxSize.Height > 0) height = Math.Min(height, row.MaxSize.Height);
                row.Bounds = new Rectangle(0, y, Width, height);
                y += height;
            }
            if ((Dock == DockStyle.Top || Dock == DockStyle.Bottom) && y > 0) Height = y;
            arranging = false;
        }
    }
}
