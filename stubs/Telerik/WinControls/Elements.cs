// Stand-in for Telerik UI for WinForms (Telerik.WinControls): the element model. Own code written from the
// callers in VirtualMailer. An element keeps its look in a property bag (SetValue/ResetValue with the
// static RadProperty objects); a value not set locally comes from the parent element or, at the root, from
// the control. A change repaints the control that holds the element tree.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;
using Telerik.WinControls.UI;

namespace Telerik.WinControls
{
    public enum ElementVisibility { Visible, Hidden, Collapsed }

    [Flags]
    public enum ValueResetFlags { None = 0, Local = 1, Animation = 2, All = Local | Animation }

    public enum GradientStyles { Solid, Linear }

    public enum BorderBoxStyle { SingleBorder, FourBorders }

    public enum RadAutoSizeMode { WrapAroundChildren, FitToAvailableSize }

    /// <summary>A key of the element property bag, with the value an element has when none is set.</summary>
    public sealed class RadProperty
    {
        /// <summary>
        /// Properties here come from an internal constructor taking a name, a default and an
        /// inherit flag. Telerik creates them with RadProperty.Register, which also takes the value
        /// type and the owner type.
        /// </summary>
        internal RadProperty(string name, object defaultValue, bool inherits = false)
        {
            Name = name;
            DefaultValue = defaultValue;
            Inherits = inherits;
        }

        public string Name { get; }
        internal object DefaultValue { get; }
        /// <summary>Without a local value the element takes its parent's (at the root: the control's).</summary>
        internal bool Inherits { get; }
        public override string ToString() => Name;
    }

    /// <summary>Items owned by an element: each added item becomes a child of that element (the owner lays them out
    /// in the collection's order).</summary>
    public class RadElementOwnerCollection<T> : Collection<T> where T : RadElement
    {
        private readonly RadElement owner;

        internal RadElementOwnerCollection(RadElement owner) { this.owner = owner; }

        internal event EventHandler Changed;

        public void AddRange(params T[] items)
        {
            foreach (var item in items) Add(item);
        }

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            owner.Children.Add(item);
            Changed?.Invoke(this, EventArgs.Empty);
        }

        protected override void SetItem(int index, T item)
        {
            owner.Children.Remove(this[index]);
            base.SetItem(index, item);
            owner.Children.Add(item);
            Changed?.Invoke(this, EventArgs.Empty);
        }

        protected override void RemoveItem(int index)
        {
            owner.Children.Remove(this[index]);
            base.RemoveItem(index);
            Changed?.Invoke(this, EventArgs.Empty);
        }

        protected override void ClearItems()
        {
            foreach (var item in this) owner.Children.Remove(item);
            base.ClearItems();
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }

    public class RadElementCollection : Collection<RadElement>
    {
        private readonly RadElement owner;

        internal RadElementCollection(RadElement owner) { this.owner = owner; }

        public void AddRange(params RadElement[] elements)
        {
            foreach (var e in elements) Add(e);
        }

        protected override void InsertItem(int index, RadElement item)
        {
            base.InsertItem(index, item);
            item.Parent = owner;
            owner.OnChildrenChanged();
        }

        protected override void SetItem(int index, RadElement item)
        {
            this[index].Parent = null;
            base.SetItem(index, item);
            item.Parent = owner;
            owner.OnChildrenChanged();
        }

        protected override void RemoveItem(int index)
        {
            this[index].Parent = null;
            base.RemoveItem(index);
            owner.OnChildrenChanged();
        }

        protected override void ClearItems()
        {
            foreach (var e in this) e.Parent = null;
            base.ClearItems();
            owner.OnChildrenChanged();
        }
    }

    public class RadElement
    {
        public static readonly RadProperty VisibilityProperty = new RadProperty("Visibility", ElementVisibility.Visible);
        public static readonly RadProperty TextProperty = new RadProperty("Text", "");
        public static readonly RadProperty PaddingProperty = new RadProperty("Padding", Padding.Empty);
        public static readonly RadProperty MarginProperty = new RadProperty("Margin", Padding.Empty);
        public static readonly RadProperty EnabledProperty = new RadProperty("Enabled", true);
        public static readonly RadProperty MinSizeProperty = new RadProperty("MinSize", Size.Empty);
        public static readonly RadProperty MaxSizeProperty = new RadProperty("MaxSize", Size.Empty);
        public static readonly RadProperty BoundsProperty = new RadProperty("Bounds", Rectangle.Empty);
        public static readonly RadProperty AutoSizeProperty = new RadProperty("AutoSize", true);

        private readonly Dictionary<RadProperty, object> values = new Dictionary<RadProperty, object>();
        private RadElement parent;

        public RadElement()
        {
            Children = new RadElementCollection(this);
        }

        public RadElementCollection Children { get; }

        public RadElement Parent
        {
            get => parent;
            internal set { parent = value; }
        }

        public string Name { get; set; }
        public object Tag { get; set; }
        public string AccessibleName { get; set; }
        public string AccessibleDescription { get; set; }
        public RadOffice2007ScreenTipElement ScreenTip { get; set; }

        /// <summary>The tree of the control that holds this element, or null while it is in none.</summary>
        public virtual ComponentThemableElementTree ElementTree => parent?.ElementTree;

        public ElementVisibility Visibility
        {
            get => (ElementVisibility)GetValue(VisibilityProperty);
            set => SetValue(VisibilityProperty, value);
        }

        public virtual string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value ?? "");
        }

        public Padding Padding
        {
            get => (Padding)GetValue(PaddingProperty);
            set => SetValue(PaddingProperty, value);
        }

        public Padding Margin
        {
            get => (Padding)GetValue(MarginProperty);
            set => SetValue(MarginProperty, value);
        }

        public bool Enabled
        {
            get => (bool)GetValue(EnabledProperty);
            set => SetValue(EnabledProperty, value);
        }

        public Size MinSize
        {
            get => (Size)GetValue(MinSizeProperty);
            set => SetValue(MinSizeProperty, value);
        }

        public Size MaxSize
        {
            get => (Size)GetValue(MaxSizeProperty);
            set => SetValue(MaxSizeProperty, value);
        }

        /// <summary>Position and size inside the parent element.</summary>
        public Rectangle Bounds
        {
            get => (Rectangle)GetValue(BoundsProperty);
            set => SetValue(BoundsProperty, value);
        }

        public Size Size
        {
            get => Bounds.Size;
            set => Bounds = new Rectangle(Bounds.Location, value);
        }

        public bool AutoSize
        {
            get => (bool)GetValue(AutoSizeProperty);
            set => SetValue(AutoSizeProperty, value);
        }

        /// <summary>Bounds in the coordinates of the control that holds the tree.</summary>
        public Rectangle ControlBoundingRectangle
        {
            get
            {
                var r = Bounds;
                for (var p = parent; p != null; p = p.parent) r.Offset(p.Bounds.Location);
                return r;
            }
        }

        public RadElement GetChildAt(int index) => Children[index];

        /// <summary>The first element of type T below this one, depth first.</summary>
        public T FindDescendant<T>() where T : RadElement
        {
            foreach (var child in Children)
            {
                if (child is T match) return match;
                var found = child.FindDescendant<T>();
                if (found != null) return found;
            }
            return null;
        }

        public T FindFirstDescendant<T>() where T : RadElement => FindDescendant<T>();

        public object GetValue(RadProperty property)
        {
            return values.TryGetValue(property, out var v) ? v : GetDefaultValue(property);
        }

        public void SetValue(RadProperty property, object value)
        {
            if (values.TryGetValue(property, out var old) && Equals(old, value)) return;
            values[property] = value;
            OnPropertyChanged(property);
        }

        public void ResetValue(RadProperty property) => ResetValue(property, ValueResetFlags.All);

        /// <summary>Local values are the only kind this stand-in holds, so only the Local flag clears one.</summary>
        public void ResetValue(RadProperty property, ValueResetFlags flags)
        {
            if ((flags & ValueResetFlags.Local) != 0 && values.Remove(property)) OnPropertyChanged(property);
        }

        /// <summary>True when the property holds a value set on this element.</summary>
        public bool IsLocalValue(RadProperty property) => values.ContainsKey(property);

        protected virtual object GetDefaultValue(RadProperty property)
        {
            if (property.Inherits)
            {
                if (parent != null) return parent.GetValue(property);
                var control = ElementTree?.Control;
                if (control != null)
                {
                    if (property == VisualElement.ForeColorProperty) return control.ForeColor;
                    if (property == VisualElement.FontProperty) return control.Font;
                }
            }
            return property.DefaultValue;
        }

        protected virtual void OnPropertyChanged(RadProperty property)
        {
            ElementTree?.Control?.ElementChanged(this, property);
        }

        internal virtual void OnChildrenChanged()
        {
            ElementTree?.Control?.ElementChanged(this, null);
        }

        public override string ToString() => GetType().Name + (Name != null ? " " + Name : "");
    }

    public class VisualElement : RadElement
    {
        public static readonly RadProperty ForeColorProperty = new RadProperty("ForeColor", SystemColors.ControlText, true);
        public static readonly RadProperty BackColorProperty = new RadProperty("BackColor", Color.Empty);
        public static readonly RadProperty FontProperty = new RadProperty("Font", Control.DefaultFont, true);

        public Color ForeColor
        {
            get => (Color)GetValue(ForeColorProperty);
            set => SetValue(ForeColorProperty, value);
        }

        public Color BackColor
        {
            get => (Color)GetValue(BackColorProperty);
            set => SetValue(BackColorProperty, value);
        }

        public Font Font
        {
            get => (Font)GetValue(FontProperty);
            set => SetValue(FontProperty, value);
        }
    }

    /// <summary>An element the user can point at and click; the controls raise its events.</summary>
    public class RadItem : VisualElement
    {
        public event EventHandler Click;
        public event EventHandler MouseEnter;
        public event EventHandler MouseLeave;
        public event MouseEventHandler MouseDown;
        public event MouseEventHandler MouseUp;
        public event EventHandler EnabledChanged;

        public string ToolTipText { get; set; }

        public void PerformClick() => OnClick(EventArgs.Empty);

        protected internal virtual void OnClick(EventArgs e) => Click?.Invoke(this, e);
        protected internal virtual void OnMouseEnter(EventArgs e) => MouseEnter?.Invoke(this, e);
        protected internal virtual void OnMouseLeave(EventArgs e) => MouseLeave?.Invoke(this, e);
        protected internal virtual void OnMouseDown(MouseEventArgs e) => MouseDown?.Invoke(this, e);
        protected internal virtual void OnMouseUp(MouseEventArgs e) => MouseUp?.Invoke(this, e);

        protected override void OnPropertyChanged(RadProperty property)
        {
            base.OnPropertyChanged(property);
            if (property == EnabledProperty) EnabledChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>The top element of a control's tree.</summary>
    public class RootRadElement : RadElement
    {
        private readonly ComponentThemableElementTree tree;

        internal RootRadElement(ComponentThemableElementTree tree) { this.tree = tree; }

        public override ComponentThemableElementTree ElementTree => tree;

        /// <summary>Shaped windows are not drawn by this stand-in; the value is kept.</summary>
        public bool ApplyShapeToControl { get; set; }
    }

    /// <summary>Joins a control and its root element.</summary>
    public class ComponentThemableElementTree
    {
        internal ComponentThemableElementTree(IElementTreeHost control)
        {
            Control = control;
            RootElement = new RootRadElement(this);
        }

        internal IElementTreeHost Control { get; }
        public RootRadElement RootElement { get; }

        /// <summary>The deepest visible element whose bounds hold the point (control coordinates).</summary>
        public RadElement GetElementAtPoint(Point point) => ElementAt(RootElement, point, Point.Empty);

        private static RadElement ElementAt(RadElement element, Point point, Point origin)
        {
            if (element.Visibility != ElementVisibility.Visible) return null;
            var r = element.Bounds;
            r.Offset(origin);
            if (!r.Contains(point)) return null;
            for (int i = element.Children.Count - 1; i >= 0; i--)
            {
                var hit = ElementAt(element.Children[i], point, r.Location);
                if (hit != null) return hit;
            }
            return element;
        }
    }

    /// <summary>What an element tree needs of the control that holds it.</summary>
    internal interface IElementTreeHost
    {
        Color ForeColor { get; }
        Font Font { get; }
        void ElementChanged(RadElement element, RadProperty property);
    }
}
