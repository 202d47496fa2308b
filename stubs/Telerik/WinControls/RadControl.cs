// Stand-in for Telerik UI for WinForms: RadControl, the base of the controls, and the painter that draws an
// element tree onto its control. Own code written from the callers in VirtualMailer.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Telerik.WinControls.Primitives;
using Telerik.WinControls.UI;

namespace Telerik.WinControls
{
    /// <summary>
    /// A WinForms control holding an element tree: RootElement > the control's main element > primitives.
    /// The control paints the tree (fill, border, image, text), keeps the root bounds equal to its client area,
    /// raises the Click/MouseEnter/MouseLeave/MouseDown/MouseUp events of the RadItem under the mouse and shows
    /// the ScreenTip of the element under the mouse (or of the root) as a tooltip.
    /// </summary>
    public class RadControl : Control, ISupportInitialize, IElementTreeHost
    {
        private ToolTip toolTip;
        private string toolTipShown;
        private RadItem hoverItem;
        private RadItem pressedItem;

        public RadControl()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.OptimizedDoubleBuffer |
                     ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
            ElementTree = new ComponentThemableElementTree(this);
        }

        public ComponentThemableElementTree ElementTree { get; }
        public RootRadElement RootElement => ElementTree.RootElement;
        public string ThemeName { get; set; }

        /// <summary>The element that holds the control's text (its main element), if any.</summary>
        internal RadElement TextElement { get; set; }

        public override string Text
        {
            get => TextElement != null ? TextElement.Text : base.Text;
            set
            {
                if (TextElement != null) TextElement.Text = value;
                base.Text = value;
            }
        }

        /// <summary>With AutoSize on, the control takes its preferred size whenever its text or font changes.</summary>
        public override bool AutoSize
        {
            get => base.AutoSize;
            set { base.AutoSize = value; FitToPreferredSize(); }
        }

        protected override void OnTextChanged(EventArgs e) { base.OnTextChanged(e); FitToPreferredSize(); }
        protected override void OnFontChanged(EventArgs e) { base.OnFontChanged(e); FitToPreferredSize(); }

        private void FitToPreferredSize()
        {
            if (AutoSize && TextElement != null) Size = GetPreferredSize(Size.Empty);
        }

        public RadElement GetChildAt(int index) => RootElement.GetChildAt(index);

        public virtual void BeginInit() { }
        public virtual void EndInit() { }

        void IElementTreeHost.ElementChanged(RadElement element, RadProperty property)
        {
            // The control's main element fills the control whatever size it is given.
            if (property == RadElement.BoundsProperty && element.Parent == RootElement && element.AutoSize)
                element.Bounds = RootElement.Bounds;
            OnElementChanged(element, property);
        }

        /// <summary>An element of the tree changed: by default the control repaints.</summary>
        protected virtual void OnElementChanged(RadElement element, RadProperty property) => Invalidate();

        protected override void OnForeColorChanged(EventArgs e) { base.OnForeColorChanged(e); Invalidate(); }

        protected override void OnLayout(LayoutEventArgs e)
        {
            SyncRootBounds();
            base.OnLayout(e);
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            SyncRootBounds();
            base.OnSizeChanged(e);
        }

        private void SyncRootBounds()
        {
            var r = new Rectangle(Point.Empty, ClientSize);
            if (RootElement.Bounds == r) return;
            RootElement.Bounds = r;
            foreach (var child in RootElement.Children) child.Bounds = r;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var back = BackColor;
            for (Control c = this; back.A == 0 && c.Parent != null; c = c.Parent) back = c.Parent.BackColor;
            foreach (var child in RootElement.Children) ElementPainter.Paint(e.Graphics, child, child.ControlBoundingRectangle, Enabled, back);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            var hit = ElementTree.GetElementAtPoint(e.Location);
            RadItem item = null;
            RadOffice2007ScreenTipElement tip = null;
            for (var el = hit; el != null && el != RootElement; el = el.Parent)
            {
                if (item == null && el is RadItem i && IsClickTarget(i)) item = i;
                if (tip == null) tip = el.ScreenTip;
            }
            tip = tip ?? RootElement.ScreenTip;
            SetHoverItem(item);
            string text = tip?.ToolTipText ?? item?.ToolTipText;
            if (text != toolTipShown)
            {
                toolTipShown = text;
                // ShowAlways: Mono shows tips only in the active window, and without a window manager none is active.
                if (toolTip == null) toolTip = new ToolTip { ShowAlways = true };
                toolTip.SetToolTip(this, text);
            }
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            SetHoverItem(null);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            pressedItem = hoverItem != null && hoverItem.Enabled ? hoverItem : null;
            pressedItem?.OnMouseDown(e);
        }

        /// <summary>The item that took the mouse down takes the mouse up, wherever the mouse went meanwhile.</summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            var item = pressedItem ?? (hoverItem != null && hoverItem.Enabled ? hoverItem : null);
            pressedItem = null;
            item?.OnMouseUp(e);
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            if (hoverItem != null && hoverItem.Enabled) hoverItem.OnClick(e);
        }

        /// <summary>Items drawn inside the control (tiles, list items) get the mouse; the control's own main element does not.</summary>
        private bool IsClickTarget(RadItem item) => item.Parent != RootElement;

        private void SetHoverItem(RadItem item)
        {
            if (item == hoverItem) return;
            hoverItem?.OnMouseLeave(EventArgs.Empty);
            hoverItem = item;
            hoverItem?.OnMouseEnter(EventArgs.Empty);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) toolTip?.Dispose();
            base.Dispose(disposing);
        }
    }

    /// <summary>Draws one element and the elements below it: fill, image and text, border, then child items.</summary>
    internal static class ElementPainter
    {
        /// <summary>
        /// The text colour on a surface: the callers' dark surfaces come with the theme's light text, so text left
        /// at the default colour is drawn light on a dark surface.
        /// </summary>
        internal static Color Readable(Color fore, Color back) =>
            fore == SystemColors.ControlText && back.A > 0 && back.GetBrightness() < 0.4f ? Color.WhiteSmoke : fore;

        /// <summary>Paints the element in r; under is the colour already painted beneath it.</summary>
        internal static void Paint(Graphics g, RadElement element, Rectangle r, bool enabled, Color under)
        {
            if (element.Visibility != ElementVisibility.Visible || r.Width <= 0 || r.Height <= 0) return;
            if (element is RadProgressBarElement progress)
            {
                progress.Paint(g, r, progress.Font, progress.ForeColor);
                return;
            }
            FillPrimitive fill = null;
            BorderPrimitive border = null;
            TextPrimitive text = null;
            foreach (var c in element.Children)
            {
                if (c is FillPrimitive f && fill == null) fill = f;
                else if (c is BorderPrimitive b && border == null) border = b;
                else if (c is TextPrimitive t && text == null) text = t;
            }
            var visual = element as VisualElement;
            var light = element as LightVisualElement;
            enabled &= element.Enabled;

            Color back = Color.Empty;
            if (visual != null && visual.IsLocalValue(VisualElement.BackColorProperty) && (light == null || light.DrawFill))
                back = visual.BackColor;
            if (fill != null && fill.Visibility == ElementVisibility.Visible && fill.IsLocalValue(VisualElement.BackColorProperty))
                back = fill.BackColor;
            if (back.A > 0)
                using (var brush = new SolidBrush(back)) g.FillRectangle(brush, r);
            if (element is RadPanoramaElement panorama && panorama.BackgroundImage != null)
            {
                if (panorama.BackgroundImageLayout == ImageLayout.Tile)
                    using (var brush = new TextureBrush(panorama.BackgroundImage)) g.FillRectangle(brush, r);
                else g.DrawImage(panorama.BackgroundImage, r);
            }

            var inner = Deflate(r, element.Padding);
            if (border != null && border.Visibility == ElementVisibility.Visible) inner = Deflate(inner, new Padding(1));
            string s = null;
            Font font = visual?.Font;
            Color fore = visual?.ForeColor ?? SystemColors.ControlText;
            if (text != null)
            {
                if (text.Visibility == ElementVisibility.Visible) s = text.Text;
                font = text.Font;
                fore = text.ForeColor;
            }
            else if (light != null && light.DrawText) s = light.Text;
            if (back.A > 0) under = back;
            fore = enabled ? Readable(fore, under) : SystemColors.GrayText;
            DrawImageAndText(g, inner, light?.Image, light?.ImageDrawSize ?? Size.Empty, light?.ImageLayout ?? ImageLayout.None, light?.ImageAlignment ?? ContentAlignment.MiddleCenter,
                light?.TextImageRelation ?? TextImageRelation.Overlay, s, font, fore,
                light?.TextAlignment ?? ContentAlignment.MiddleLeft, light?.TextWrap ?? false);

            if (border != null) DrawBorder(g, border, r);
            if (light != null && light.DrawBorder) DrawBorder(g, light.OwnBorder, r);

            foreach (var c in element.Children)
            {
                if (c is BasePrimitive || c.Bounds.IsEmpty) continue;
                var cr = c.Bounds;
                cr.Offset(r.Location);
                Paint(g, c, cr, enabled, under);
            }
        }

        internal static Rectangle Deflate(Rectangle r, Padding p) =>
            new Rectangle(r.X + p.Left, r.Y + p.Top, Math.Max(0, r.Width - p.Horizontal), Math.Max(0, r.Height - p.Vertical));

        internal static void DrawBorder(Graphics g, BorderPrimitive border, Rectangle r)
        {
            if (border.Visibility != ElementVisibility.Visible) return;
            if (border.BoxStyle == BorderBoxStyle.SingleBorder)
            {
                Side(g, border.ForeColor, border.Width, r.Left, r.Top, r.Width, border.Width);
                Side(g, border.ForeColor, border.Width, r.Left, r.Bottom - border.Width, r.Width, border.Width);
                Side(g, border.ForeColor, border.Width, r.Left, r.Top, border.Width, r.Height);
                Side(g, border.ForeColor, border.Width, r.Right - border.Width, r.Top, border.Width, r.Height);
                return;
            }
            Side(g, Or(border.TopColor, border.ForeColor), border.TopWidth, r.Left, r.Top, r.Width, border.TopWidth);
            Side(g, Or(border.BottomColor, border.ForeColor), border.BottomWidth, r.Left, r.Bottom - border.BottomWidth, r.Width, border.BottomWidth);
            Side(g, Or(border.LeftColor, border.ForeColor), border.LeftWidth, r.Left, r.Top, border.LeftWidth, r.Height);
            Side(g, Or(border.RightColor, border.ForeColor), border.RightWidth, r.Right - border.RightWidth, r.Top, border.RightWidth, r.Height);
        }

        private static Color Or(Color c, Color fallback) => c.IsEmpty ? fallback : c;

        private static void Side(Graphics g, Color color, float width, float x, float y, float w, float h)
        {
            if (width <= 0 || color.A == 0) return;
            using (var brush = new SolidBrush(color)) g.FillRectangle(brush, x, y, w, h);
        }

        /// <summary>
        /// Draws the image and the text in r. Image above text keeps a line at the bottom for the text; image before
        /// text keeps the image's width at the left. The image is drawn at imageSize; it shrinks to fit (keeping its
        /// shape) with ImageLayout Zoom or when it is larger than its area.
        /// </summary>
        internal static void DrawImageAndText(Graphics g, Rectangle r, Image image, Size imageSize, ImageLayout layout, ContentAlignment imageAlign,
            TextImageRelation relation, string text, Font font, Color fore, ContentAlignment textAlign, bool wrap)
        {
            if (image != null)
            {
                var size = imageSize;
                Rectangle imageArea = r;
                if (!string.IsNullOrEmpty(text) && font != null)
                {
                    if (relation == TextImageRelation.ImageAboveText)
                        imageArea.Height = Math.Max(0, r.Height - font.Height - 4);
                    else if (relation == TextImageRelation.ImageBeforeText)
                    {
                        imageArea.Width = Math.Min(r.Width, size.Width + 4);
                        r = new Rectangle(imageArea.Right, r.Y, Math.Max(0, r.Width - imageArea.Width), r.Height);
                    }
                }
                if (layout == ImageLayout.Zoom || size.Width > imageArea.Width || size.Height > imageArea.Height)
                {
                    float scale = Math.Min(imageArea.Width / (float)size.Width, imageArea.Height / (float)size.Height);
                    size = new Size((int)(size.Width * scale), (int)(size.Height * scale));
                }
                if (size.Width > 0 && size.Height > 0) g.DrawImage(image, Align(imageArea, size, imageAlign));
            }
            if (string.IsNullOrEmpty(text) || font == null) return;
            var html = HtmlText.Parse(text, font, fore);
            var flags = TextFormatFlags.HidePrefix | TextFlags(textAlign);
            if (wrap || html.Text.Contains("\n")) flags |= TextFormatFlags.WordBreak;
            else flags |= TextFormatFlags.SingleLine;
            TextRenderer.DrawText(g, html.Text, html.Font, r, html.Color, flags);
        }

        internal static Rectangle Align(Rectangle area, Size size, ContentAlignment a)
        {
            int x = area.X, y = area.Y;
            if ((a & (ContentAlignment.TopCenter | ContentAlignment.MiddleCenter | ContentAlignment.BottomCenter)) != 0) x += (area.Width - size.Width) / 2;
            if ((a & (ContentAlignment.TopRight | ContentAlignment.MiddleRight | ContentAlignment.BottomRight)) != 0) x += area.Width - size.Width;
            if ((a & (ContentAlignment.MiddleLeft | ContentAlignment.MiddleCenter | ContentAlignment.MiddleRight)) != 0) y += (area.Height - size.Height) / 2;
            if ((a & (ContentAlignment.BottomLeft | ContentAlignment.BottomCenter | ContentAlignment.BottomRight)) != 0) y += area.Height - size.Height;
            return new Rectangle(new Point(x, y), size);
        }

        internal static TextFormatFlags TextFlags(ContentAlignment a)
        {
            var f = TextFormatFlags.Left;
            if ((a & (ContentAlignment.TopCenter | ContentAlignment.MiddleCenter | ContentAlignment.BottomCenter)) != 0) f = TextFormatFlags.HorizontalCenter;
            if ((a & (ContentAlignment.TopRight | ContentAlignment.MiddleRight | ContentAlignment.BottomRight)) != 0) f = TextFormatFlags.Right;
            if ((a & (ContentAlignment.MiddleLeft | ContentAlignment.MiddleCenter | ContentAlignment.MiddleRight)) != 0) f |= TextFormatFlags.VerticalCenter;
            if ((a & (ContentAlignment.BottomLeft | ContentAlignment.BottomCenter | ContentAlignment.BottomRight)) != 0) f |= TextFormatFlags.Bottom;
            return f;
        }
    }

    /// <summary>
    /// The small HTML-like markup the callers put in texts ("&lt;html&gt;&lt;span style=...&gt;&lt;b&gt;...&lt;br /&gt;").
    /// It is drawn as plain text in the first font size, colour, bold and italic it names.
    /// </summary>
    internal struct HtmlText
    {
        internal string Text;
        internal Font Font;
        internal Color Color;

        private static readonly System.Collections.Generic.Dictionary<string, Font> Fonts = new System.Collections.Generic.Dictionary<string, Font>();
        private static readonly Regex Tag = new Regex("<[^>]*>");
        private static readonly Regex Size = new Regex(@"font-size:\s*([0-9.]+)pt", RegexOptions.IgnoreCase);
        private static readonly Regex Colour = new Regex(@"[^-]color:\s*(#[0-9a-fA-F]{6}|[a-zA-Z]+)", RegexOptions.IgnoreCase);

        internal static HtmlText Parse(string text, Font font, Color fore)
        {
            var result = new HtmlText { Text = text, Font = font, Color = fore };
            if (!text.TrimStart().StartsWith("<html>", StringComparison.OrdinalIgnoreCase)) return result;
            var style = FontStyle.Regular;
            if (Regex.IsMatch(text, "<b>", RegexOptions.IgnoreCase)) style |= FontStyle.Bold;
            if (Regex.IsMatch(text, "<i>", RegexOptions.IgnoreCase)) style |= FontStyle.Italic;
            var m = Size.Match(text);
            float size = m.Success ? float.Parse(m.Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture) : font.Size;
            if (style != FontStyle.Regular || m.Success)
            {
                // Painting parses the text again each time, so each font is made once.
                var key = font.FontFamily.Name + "|" + size + "|" + (font.Style | style);
                if (!Fonts.TryGetValue(key, out result.Font)) Fonts[key] = result.Font = new Font(font.FontFamily, size, font.Style | style);
            }
            var c = Colour.Match(" " + text);
            if (c.Success) result.Color = ColorTranslator.FromHtml(c.Groups[1].Value);
            var plain = Regex.Replace(text, @"<br\s*/?>", "\n", RegexOptions.IgnoreCase);
            result.Text = System.Net.WebUtility.HtmlDecode(Tag.Replace(plain, ""));
            return result;
        }
    }
}
