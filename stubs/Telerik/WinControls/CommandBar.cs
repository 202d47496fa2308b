// Stand-in for Telerik UI for WinForms: the command bar (rows of strips of buttons, toggle buttons,
// separators and hosted controls). Own code written from the callers in VirtualMailer. Rows, strips and
// items are elements laid out by the bar and drawn by it (RadControl); the bar raises the items' events and
// shows each hosted control over its item.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Telerik.WinControls.Enumerations;

namespace Telerik.WinControls.UI
{
    /// <summary>An item of a strip: its image, and its text when DrawText is set, within MinSize and MaxSize.</summary>
    public class RadCommandBarBaseItem : LightVisualElement
    {
        public string DisplayName { get; set; }
        /// <summary>The overflow menu is not shown by this stand-in; the value is kept.</summary>
        public bool VisibleInOverflowMenu { get; set; }

        /// <summary>The bar draws an item's image at its ImageScalingSize.</summary>
        internal override Size ImageDrawSize => Image == null ? Size.Empty : (ElementTree?.Control as RadCommandBar)?.ImageScalingSize ?? Image.Size;

        /// <summary>A command bar item shows its image only, unless DrawText is set.</summary>
        protected override object GetDefaultValue(RadProperty property) =>
            property == DrawTextProperty ? false : base.GetDefaultValue(property);

        protected internal override void OnMouseEnter(EventArgs e)
        {
            (ElementTree?.Control as RadCommandBar)?.OnScreenTipNeeded(this);
            base.OnMouseEnter(e);
        }

        /// <summary>The size the item takes: image and drawn text placed by TextImageRelation, plus padding, within MinSize and MaxSize.</summary>
        internal virtual Size Measure()
        {
            var image = ImageDrawSize;
            var text = DrawText && Text.Length > 0 ? TextRenderer.MeasureText(Text, Font) : Size.Empty;
            Size content;
            if (TextImageRelation == TextImageRelation.ImageAboveText || TextImageRelation == TextImageRelation.TextAboveImage)
                content = new Size(Math.Max(image.Width, text.Width), image.Height + text.Height);
            else if (TextImageRelation == TextImageRelation.ImageBeforeText || TextImageRelation == TextImageRelation.TextBeforeImage)
                content = new Size(image.Width + text.Width, Math.Max(image.Height, text.Height));
            else content = new Size(Math.Max(image.Width, text.Width), Math.Max(image.Height, text.Height));
            return Fit(content + Padding.Size, MinSize, MaxSize);
        }

        internal static Size Fit(Size size, Size min, Size max) => new Size(Fit(size.Width, min.Width, max.Width), Fit(size.Height, min.Height, max.Height));

        /// <summary>At least min; at most max where max is above 0.</summary>
        internal static int Fit(int value, int min, int max) => max > 0 ? Math.Min(Math.Max(value, min), max) : Math.Max(value, min);
    }

    public class CommandBarButton : RadCommandBarBaseItem
    {
    }

    /// <summary>A button that stays pressed (On) until clicked again.</summary>
    public class CommandBarToggleButton : RadCommandBarBaseItem, IBindableComponent
    {
        private ToggleState toggleState;
        private ControlBindingsCollection dataBindings;
        private BindingContext bindingContext;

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
                ElementTree?.Control?.ElementChanged(this, null);
                ToggleStateChanged?.Invoke(this, new StateChangedEventArgs(value));
            }
        }

        /// <summary>Click is raised before the state changes, so a Click handler reads the state the button had when clicked.</summary>
        protected internal override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            ToggleState = ToggleState == ToggleState.On ? ToggleState.Off : ToggleState.On;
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
    }

    /// <summary>A line between items, as tall as its strip less its margin. The line is its fill: a BackColor replaces its grey.</summary>
    public class CommandBarSeparator : RadCommandBarBaseItem
    {
        public CommandBarSeparator()
        {
            BackColor = Color.Gray;
        }

        internal override Size Measure() => new Size(Math.Max(2, MinSize.Width), MinSize.Height);
    }

    /// <summary>Hosts a control in a strip: the bar shows the control over the item.</summary>
    public class CommandBarHostItem : RadCommandBarBaseItem
    {
        public CommandBarHostItem(Control hostedControl)
        {
            HostedControl = hostedControl;
        }

        public Control HostedControl { get; }
        /// <summary>Items are centred in their strip; the value is kept.</summary>
        public ContentAlignment Alignment { get; set; }

        internal override Size Measure() => Fit(HostedControl.Size, MinSize, MaxSize);
    }

    public class CommandBarGrip : LightVisualElement
    {
    }

    public class CommandBarOverflowButton : LightVisualElement
    {
    }

    public class RadCommandBarBaseItemCollection : RadElementOwnerCollection<RadCommandBarBaseItem>
    {
        internal RadCommandBarBaseItemCollection(CommandBarStripElement owner) : base(owner) { }
    }

    /// <summary>A strip of items laid out left to right. Its grip and overflow button are not drawn by this stand-in.</summary>
    public class CommandBarStripElement : LightVisualElement
    {
        public CommandBarStripElement()
        {
            Items = new RadCommandBarBaseItemCollection(this);
            Grip.Parent = this;
            OverflowButton.Parent = this;
        }

        public RadCommandBarBaseItemCollection Items { get; }
        public CommandBarGrip Grip { get; } = new CommandBarGrip();
        public CommandBarOverflowButton OverflowButton { get; } = new CommandBarOverflowButton();
        public string DisplayName { get; set; }
    }

    public class CommandBarStripElementCollection : RadElementOwnerCollection<CommandBarStripElement>
    {
        internal CommandBarStripElementCollection(CommandBarRowElement owner) : base(owner) { }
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

    public class CommandBarRowElementCollection : RadElementOwnerCollection<CommandBarRowElement>
    {
        internal CommandBarRowElementCollection(RadElement owner) : base(owner) { }
    }

    public class RadCommandBarElement : LightVisualElement
    {
    }

    /// <summary>
    /// Rows of strips stacked from the top; docked at the top or bottom, its height follows the rows. An item
    /// takes its measured width and the height of its strip (less its margin), or is centred when its MaxSize
    /// keeps it lower; a row is as tall as its tallest strip (its tallest item, at least the strip's MinSize),
    /// within the row's MinSize and MaxSize, and its strips take its height. A toggle button that is On is shaded.
    /// </summary>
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
            if (property != RadElement.BoundsProperty) ArrangeStrips();
            base.OnElementChanged(element, property);
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            ArrangeStrips();
        }

        private static bool Shown(RadElement element) => element.Visibility != ElementVisibility.Collapsed;

        /// <summary>Sets the bounds of every row, strip and item, shows each hosted control over its item and sizes the bar to its rows.</summary>
        private void ArrangeStrips()
        {
            if (arranging || Rows == null) return;
            arranging = true;
            int y = 0;
            foreach (var row in Rows)
            {
                int x = 0, height = 0;
                foreach (var strip in row.Strips)
                {
                    int width = strip.Padding.Left, stripHeight = 0;
                    foreach (var item in strip.Items)
                    {
                        if (!Shown(item)) continue;
                        var size = item.Measure();
                        item.Size = size;
                        width += item.Margin.Horizontal + size.Width;
                        stripHeight = Math.Max(stripHeight, size.Height + item.Margin.Vertical);
                    }
                    width = RadCommandBarBaseItem.Fit(width + strip.Padding.Right, strip.MinSize.Width, strip.MaxSize.Width);
                    stripHeight = RadCommandBarBaseItem.Fit(stripHeight + strip.Padding.Vertical, strip.MinSize.Height, strip.MaxSize.Height);
                    strip.Bounds = new Rectangle(x + strip.Margin.Left, strip.Margin.Top, width, stripHeight);
                    if (!Shown(strip)) continue;
                    x += width + strip.Margin.Horizontal;
                    height = Math.Max(height, stripHeight + strip.Margin.Vertical);
                }
                height = RadCommandBarBaseItem.Fit(height, row.MinSize.Height, row.MaxSize.Height);
                row.Bounds = new Rectangle(0, y, Width, height);
                if (Shown(row)) y += height;
                foreach (var strip in row.Strips)
                {
                    strip.Bounds = new Rectangle(strip.Bounds.X, strip.Margin.Top, strip.Bounds.Width, Math.Max(0, height - strip.Margin.Vertical));
                    PlaceItems(strip, Shown(row) && Shown(strip));
                }
            }
            if ((Dock == DockStyle.Top || Dock == DockStyle.Bottom) && y > 0) Height = y;
            arranging = false;
            Invalidate();
        }

        /// <summary>Places the strip's items left to right, as tall as the strip allows, and the hosted controls over them.</summary>
        private void PlaceItems(CommandBarStripElement strip, bool shown)
        {
            int x = strip.Padding.Left, inner = strip.Bounds.Height - strip.Padding.Vertical;
            foreach (var item in strip.Items)
            {
                var height = Math.Max(0, inner - item.Margin.Vertical);
                if (item.MaxSize.Height > 0) height = Math.Min(height, item.MaxSize.Height);
                int top = strip.Padding.Top + item.Margin.Top + (inner - item.Margin.Vertical - height) / 2;
                if (Shown(item))
                {
                    x += item.Margin.Left;
                    item.Bounds = new Rectangle(x, top, item.Size.Width, height);
                    x += item.Size.Width + item.Margin.Right;
                }
                if (!(item is CommandBarHostItem host)) continue;
                if (host.HostedControl.Parent != this) Controls.Add(host.HostedControl);
                host.HostedControl.Bounds = host.ControlBoundingRectangle;
                host.HostedControl.Visible = shown && Shown(item);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            foreach (var row in Rows)
                foreach (var strip in row.Strips)
                    foreach (var item in strip.Items)
                        if (item is CommandBarToggleButton toggle && toggle.ToggleState == ToggleState.On && Shown(item) && Shown(strip) && Shown(row))
                            using (var brush = new SolidBrush(Color.FromArgb(60, SystemColors.Highlight))) e.Graphics.FillRectangle(brush, item.ControlBoundingRectangle);
        }
    }
}
