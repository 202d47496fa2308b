// Stand-in for Telerik UI for WinForms: the editors (text boxes, masked box, spin editor, drop-down list,
// date and time pickers). Each hosts the WinForms control that does the editing inside a frame drawn from
// its element tree. Own code written from the callers in VirtualMailer.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Telerik.WinControls.UI.Data;

namespace Telerik.WinControls.UI
{
    /// <summary>
    /// A frame around a hosted WinForms editor. The main element's border is the frame (1 px); its BackColor,
    /// ForeColor, Font and Padding, when set, go to the editor. Text, keys, mouse and click events of the
    /// editor are raised by this control.
    /// </summary>
    public abstract class RadHostControl : RadControl
    {
        internal RadHostControl(Control hosted, LightVisualElement element)
        {
            Hosted = hosted;
            Element = Parts.Compose(element, true);
            RootElement.Children.Add(element);
            SetStyle(ControlStyles.Selectable, false);
            Controls.Add(hosted);
            hosted.TextChanged += (s, e) => OnTextChanged(e);
            hosted.KeyDown += (s, e) => OnKeyDown(e);
            hosted.KeyPress += (s, e) => OnKeyPress(e);
            hosted.KeyUp += (s, e) => OnKeyUp(e);
            hosted.MouseEnter += (s, e) => OnMouseEnter(e);
            hosted.MouseLeave += (s, e) => OnMouseLeave(e);
            hosted.Click += (s, e) => OnClick(e);
            hosted.DoubleClick += (s, e) => OnDoubleClick(e);
        }

        internal Control Hosted { get; }
        internal LightVisualElement Element { get; }

        public override string Text
        {
            get => Hosted.Text;
            set => Hosted.Text = value;
        }

        public new bool Focus() => Hosted.Focus();

        protected override void OnTabStopChanged(EventArgs e)
        {
            base.OnTabStopChanged(e);
            Hosted.TabStop = TabStop;
        }

        protected override void OnBackColorChanged(EventArgs e)
        {
            base.OnBackColorChanged(e);
            if (!Element.IsLocalValue(VisualElement.BackColorProperty) && BackColor.A == 255) Hosted.BackColor = BackColor;
            SyncForeColor();
        }

        protected override void OnForeColorChanged(EventArgs e)
        {
            base.OnForeColorChanged(e);
            SyncForeColor();
        }

        /// <summary>The control's font goes to the editor, also once the editor holds a font of its own.</summary>
        protected override void OnFontChanged(EventArgs e)
        {
            if (Hosted != null && !Element.IsLocalValue(VisualElement.FontProperty)) Hosted.Font = Font;
            base.OnFontChanged(e);
        }

        /// <summary>The editor's text takes the control's colour, readable on the editor's background.</summary>
        private void SyncForeColor()
        {
            if (!Element.IsLocalValue(VisualElement.ForeColorProperty)) Hosted.ForeColor = ElementPainter.Readable(ForeColor, Hosted.BackColor);
        }

        protected override void OnElementChanged(RadElement element, RadProperty property)
        {
            if (element == Element)
            {
                if (property == VisualElement.BackColorProperty) { Hosted.BackColor = Element.IsLocalValue(property) ? Element.BackColor : BackColor; SyncForeColor(); }
                if (property == VisualElement.ForeColorProperty) Hosted.ForeColor = Element.ForeColor;
                if (property == VisualElement.FontProperty) Hosted.Font = Element.Font;
            }
            if (property == RadElement.PaddingProperty || property == RadElement.VisibilityProperty) PerformLayout();
            base.OnElementChanged(element, property);
        }

        /// <summary>The space around the editor: the frame (1 px when the border shows) and the element's padding.</summary>
        internal Padding Frame
        {
            get
            {
                int frame = Element.Children[1].Visibility == ElementVisibility.Visible ? 1 : 0;
                var p = Element.Padding;
                return new Padding(p.Left + frame, p.Top + frame, p.Right + frame, p.Bottom + frame);
            }
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            Hosted.Bounds = ElementPainter.Deflate(ClientRectangle, Frame);
        }
    }

    /// <summary>The element of a text box: DrawBorder false drops the frame.</summary>
    public class RadTextBoxControlElement : LightVisualElement
    {
        protected override void OnPropertyChanged(RadProperty property)
        {
            if (property == DrawBorderProperty && Children.Count > 1) Children[1].Visibility = DrawBorder ? ElementVisibility.Visible : ElementVisibility.Collapsed;
            base.OnPropertyChanged(property);
        }
    }

    /// <summary>A text box. With AutoSize on (the default) and one line, its height follows the font.</summary>
    public class RadTextBoxBase : RadHostControl
    {
        internal RadTextBoxBase(TextBox box, RadTextBoxControlElement element) : base(box, element)
        {
            Box = box;
            base.AutoSize = true;
        }

        internal TextBox Box { get; }

        public bool Multiline { get => Box.Multiline; set { Box.Multiline = value; AdjustHeight(); } }
        public bool ReadOnly { get => Box.ReadOnly; set => Box.ReadOnly = value; }
        public ScrollBars ScrollBars { get => Box.ScrollBars; set => Box.ScrollBars = value; }
        public char PasswordChar { get => Box.PasswordChar; set => Box.PasswordChar = value; }
        public int SelectionStart { get => Box.SelectionStart; set => Box.SelectionStart = value; }
        public void ScrollToCaret() => Box.ScrollToCaret();
        /// <summary>The hint for an empty box; kept, not drawn.</summary>
        public string NullText { get; set; }

        public override bool AutoSize { get => base.AutoSize; set { base.AutoSize = value; AdjustHeight(); } }

        protected override void OnFontChanged(EventArgs e) { base.OnFontChanged(e); AdjustHeight(); }

        private void AdjustHeight()
        {
            if (AutoSize && !Multiline) Height = Box.PreferredHeight + Frame.Vertical;
        }

        protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
        {
            if (AutoSize && Box != null && !Multiline) height = Box.PreferredHeight + Frame.Vertical;
            base.SetBoundsCore(x, y, width, height, specified);
        }
    }

    public class RadTextBox : RadTextBoxBase
    {
        public RadTextBox() : base(new TextBox { BorderStyle = BorderStyle.None }, new RadTextBoxControlElement()) { }

        /// <summary>Kept; the box scrolls through ScrollBars.</summary>
        public bool AutoScroll { get; set; }

        protected override Size DefaultSize => new Size(100, 20);
    }

    public class RadTextBoxControl : RadTextBoxBase
    {
        public RadTextBoxControl() : base(new TextBox { BorderStyle = BorderStyle.None }, new RadTextBoxControlElement()) { }

        public RadTextBoxControlElement TextBoxElement => (RadTextBoxControlElement)Element;

        public bool IsReadOnly { get => ReadOnly; set => ReadOnly = value; }

        protected override Size DefaultSize => new Size(125, 20);
    }

    public enum MaskType { None, Numeric }

    public class RadMaskedEditBoxElement : RadTextBoxControlElement
    {
    }

    /// <summary>A text box that, with MaskType.Numeric, takes digits only.</summary>
    public class RadMaskedEditBox : RadTextBoxBase
    {
        public RadMaskedEditBox() : base(new TextBox { BorderStyle = BorderStyle.None }, new RadMaskedEditBoxElement())
        {
            Box.KeyPress += (s, e) =>
            {
                if (MaskType == MaskType.Numeric && !char.IsDigit(e.KeyChar) && !char.IsControl(e.KeyChar)) e.Handled = true;
            };
        }

        public MaskType MaskType { get; set; }

        public RadMaskedEditBoxElement MaskedEditBoxElement => (RadMaskedEditBoxElement)Element;

        protected override Size DefaultSize => new Size(100, 20);
    }

    /// <summary>A number box with up/down buttons.</summary>
    public class RadSpinEditor : RadHostControl
    {
        private readonly NumericUpDown spin;

        public RadSpinEditor() : this(new NumericUpDown { BorderStyle = BorderStyle.None }) { }

        private RadSpinEditor(NumericUpDown spin) : base(spin, new RadTextBoxControlElement())
        {
            this.spin = spin;
            spin.ValueChanged += (s, e) => ValueChanged?.Invoke(this, e);
        }

        public event EventHandler ValueChanged;

        public decimal Value { get => spin.Value; set => spin.Value = value; }
        public decimal Minimum { get => spin.Minimum; set => spin.Minimum = value; }
        public decimal Maximum { get => spin.Maximum; set => spin.Maximum = value; }
        public HorizontalAlignment TextAlignment { get => spin.TextAlign; set => spin.TextAlign = value; }

        protected override Size DefaultSize => new Size(100, 22);
    }
}
