// Stand-in for Telerik UI for WinForms: buttons, toggle buttons, check boxes and radio buttons, drawn from
// their element trees. Own code written from the callers in VirtualMailer.
using System;
using System.Drawing;
using System.Windows.Forms;
using Telerik.WinControls.Enumerations;
using Telerik.WinControls.Primitives;

namespace Telerik.WinControls.UI
{
    /// <summary>A button's element: fill, border (BorderElement) and text primitives.</summary>
    public class RadButtonElement : LightVisualElement
    {
        public RadButtonElement()
        {
            Children.Add(new FillPrimitive());
            Children.Add(BorderElement);
            Children.Add(new TextPrimitive());
            TextAlignment = ContentAlignment.MiddleCenter;
        }

        public BorderPrimitive BorderElement { get; } = new BorderPrimitive();

        /// <summary>The width of each side of the border, in pixels.</summary>
        public Padding BorderThickness => BorderElement.Visibility == ElementVisibility.Visible ? new Padding((int)Math.Ceiling(BorderElement.Width)) : Padding.Empty;
    }

    /// <summary>
    /// A button element with an on/off state. Setting ToggleState raises ToggleStateChanging (which may cancel)
    /// and then ToggleStateChanged; a click moves to the next state.
    /// </summary>
    public class RadToggleButtonElement : RadButtonElement
    {
        public static readonly RadProperty ToggleStateProperty = new RadProperty("ToggleState", ToggleState.Off);

        public event StateChangingEventHandler ToggleStateChanging;
        public event StateChangedEventHandler ToggleStateChanged;

        public ToggleState ToggleState
        {
            get => (ToggleState)GetValue(ToggleStateProperty);
            set
            {
                var old = ToggleState;
                if (old == value) return;
                var args = new StateChangingEventArgs(old, value);
                ToggleStateChanging?.Invoke(this, args);
                if (args.Cancel) return;
                SetValue(ToggleStateProperty, value);
                ToggleStateChanged?.Invoke(this, new StateChangedEventArgs(value));
            }
        }

        /// <summary>The state a click moves to: a radio button only turns on.</summary>
        internal bool OnlyTurnsOn { get; set; }

        internal void Toggle() => ToggleState = ToggleState == ToggleState.On ? (OnlyTurnsOn ? ToggleState.On : ToggleState.Off) : ToggleState.On;

        protected internal override void OnClick(EventArgs e)
        {
            Toggle();
            base.OnClick(e);
        }
    }

    public class RadCheckBoxElement : RadToggleButtonElement
    {
    }

    /// <summary>A clickable control drawn from its button element; it works as a form's AcceptButton/CancelButton.</summary>
    public abstract class RadButtonBase : RadControl, IButtonControl
    {
        private bool pressed;

        internal RadButtonBase(RadButtonElement element)
        {
            Element = element;
            RootElement.Children.Add(element);
            TextElement = element;
            SetStyle(ControlStyles.Selectable | ControlStyles.StandardClick, true);
            TabStop = true;
        }

        internal RadButtonElement Element { get; }

        public DialogResult DialogResult { get; set; }

        public ContentAlignment TextAlignment
        {
            get => Element.TextAlignment;
            set => Element.TextAlignment = value;
        }

        public TextImageRelation TextImageRelation
        {
            get => Element.TextImageRelation;
            set => Element.TextImageRelation = value;
        }

        public Image Image
        {
            get => Element.Image;
            set => Element.Image = value;
        }

        public void NotifyDefault(bool value) { }

        public void PerformClick()
        {
            if (Enabled) OnClick(EventArgs.Empty);
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            var form = FindForm();
            if (DialogResult != DialogResult.None && form != null) form.DialogResult = DialogResult;
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);
            if (e.KeyCode == Keys.Space) PerformClick();
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button == MouseButtons.Left) { pressed = true; Invalidate(); }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            pressed = false;
            Invalidate();
        }

        protected override void OnGotFocus(EventArgs e) { base.OnGotFocus(e); Invalidate(); }
        protected override void OnLostFocus(EventArgs e) { base.OnLostFocus(e); Invalidate(); }

        /// <summary>Shaded while pressed or on; a fill colour the caller set wins.</summary>
        internal virtual bool Shaded => pressed;

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);
            if (Shaded)
                using (var brush = new SolidBrush(Color.FromArgb(60, SystemColors.Highlight))) e.Graphics.FillRectangle(brush, ClientRectangle);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (Focused && ShowFocusCues) ControlPaint.DrawFocusRectangle(e.Graphics, Rectangle.Inflate(ClientRectangle, -3, -3));
        }
    }

    public class RadButton : RadButtonBase
    {
        public RadButton() : base(new RadButtonElement()) { }

        public RadButtonElement ButtonElement => Element;

        protected override Size DefaultSize => new Size(110, 24);
    }

    /// <summary>A button that stays pressed (On) until clicked again; the base of check boxes and radio buttons.</summary>
    public class RadToggleButton : RadButtonBase
    {
        internal enum GlyphKind { None, Check, Radio }
        private const int GlyphSize = 14;
        private readonly GlyphKind glyph;

        public RadToggleButton() : this(new RadToggleButtonElement(), GlyphKind.None) { }

        internal RadToggleButton(RadToggleButtonElement element, GlyphKind glyph) : base(element)
        {
            this.glyph = glyph;
            element.ToggleStateChanging += (s, e) => ToggleStateChanging?.Invoke(this, e);
            element.ToggleStateChanged += (s, e) => OnToggleStateChanged(e);
            if (glyph == GlyphKind.None) return;
            element.TextAlignment = ContentAlignment.MiddleLeft;
            element.Padding = new Padding(GlyphSize + 4, 0, 0, 0);
            element.BorderElement.Visibility = ElementVisibility.Collapsed;
        }

        public event StateChangingEventHandler ToggleStateChanging;
        public event StateChangedEventHandler ToggleStateChanged;

        public RadToggleButtonElement ButtonElement => (RadToggleButtonElement)Element;

        public ToggleState ToggleState
        {
            get => ButtonElement.ToggleState;
            set => ButtonElement.ToggleState = value;
        }

        public bool IsChecked
        {
            get => ToggleState == ToggleState.On;
            set => ToggleState = value ? ToggleState.On : ToggleState.Off;
        }

        /// <summary>
        /// The pressed and on states are shown here only by a translucent highlight over the
        /// background, not by the theme's visual states that Telerik buttons use.
        /// </summary>
        internal override bool Shaded => base.Shaded || IsChecked && glyph == GlyphKind.None;

        protected virtual void OnToggleStateChanged(StateChangedEventArgs e) => ToggleStateChanged?.Invoke(this, e);

        protected override void OnClick(EventArgs e)
        {
            ButtonElement.Toggle();
            base.OnClick(e);
        }

        public override Size GetPreferredSize(Size proposedSize)
        {
            var text = TextRenderer.MeasureText(Text ?? "", Font);
            int extra = glyph == GlyphKind.None ? 16 : GlyphSize + 8;
            return new Size(text.Width + extra, Math.Max(text.Height, GlyphSize) + 6);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (glyph == GlyphKind.None) return;
            var box = new Rectangle(1, (Height - GlyphSize) / 2, GlyphSize, GlyphSize);
            // IsChecked is true only for On, so ToggleState.Indeterminate is drawn as an empty box
            // in this stub, whereas a Telerik check box shows a separate indeterminate mark.
            var state = (IsChecked ? ButtonState.Checked : ButtonState.Normal) | ButtonState.Flat | (Enabled ? 0 : ButtonState.Inactive);
            if (glyph == GlyphKind.Check) ControlPaint.DrawCheckBox(e.Graphics, box, state);
            else ControlPaint.DrawRadioButton(e.Graphics, box, state);
        }
    }

    /// <summary>A box with a check mark before its text.</summary>
    public class RadCheckBox : RadToggleButton
    {
        public RadCheckBox() : base(new RadCheckBoxElement(), GlyphKind.Check) { }

        public new RadCheckBoxElement ButtonElement => (RadCheckBoxElement)Element;

        public bool Checked
        {
            get => IsChecked;
            set => IsChecked = value;
        }
    }

    /// <summary>One choice of a group: clicking turns it on and turns off the radio buttons beside it.</summary>
    public class RadRadioButton : RadToggleButton
    {
        public RadRadioButton() : base(new RadToggleButtonElement { OnlyTurnsOn = true }, GlyphKind.Radio) { }

        protected override void OnToggleStateChanged(StateChangedEventArgs e)
        {
            if (e.ToggleState == ToggleState.On && Parent != null)
                foreach (Control sibling in Parent.Controls)
                    if (sibling != this && sibling is RadRadioButton radio) radio.IsChecked = false;
            base.OnToggleStateChanged(e);
        }
    }
}
