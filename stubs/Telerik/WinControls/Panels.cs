// Stand-in for Telerik UI for WinForms: labels, panels and group boxes, drawn from their element trees
// (fill, border and text primitives under the main element). Own code written from the callers in
// VirtualMailer.
using System;
using System.Drawing;
using System.Windows.Forms;
using Telerik.WinControls.Primitives;

namespace Telerik.WinControls.UI
{
    /// <summary>Builds the common main element: FillPrimitive (child 0), BorderPrimitive (1), TextPrimitive (2).</summary>
    internal static class Parts
    {
        internal static T Compose<T>(T element, bool border) where T : RadElement
        {
            element.Children.Add(new FillPrimitive());
            element.Children.Add(new BorderPrimitive { Visibility = border ? ElementVisibility.Visible : ElementVisibility.Collapsed });
            element.Children.Add(new TextPrimitive());
            return element;
        }
    }

    /// <summary>Text (plain or the callers' small HTML), sized to its text while AutoSize is on.</summary>
    public class RadLabel : RadControl
    {
        public RadLabel()
        {
            LabelElement = Parts.Compose(new RadLabelElement(), false);
            RootElement.Children.Add(LabelElement);
            TextElement = LabelElement;
            base.AutoSize = true;
            SetStyle(ControlStyles.Selectable, false);
        }

        public RadLabelElement LabelElement { get; }

        public ContentAlignment TextAlignment
        {
            get => LabelElement.TextAlignment;
            set => LabelElement.TextAlignment = value;
        }

        public override Size GetPreferredSize(Size proposedSize)
        {
            var html = HtmlText.Parse(Text ?? "", LabelElement.TextHolder.Font, ForeColor);
            var size = TextRenderer.MeasureText(html.Text.Length == 0 ? " " : html.Text, html.Font);
            return size + LabelElement.Padding.Size + Padding.Size + new Size(2, 2);
        }
    }

    public class RadPanelElement : LightVisualElement
    {
        public BorderPrimitive PanelBorder => FindDescendant<BorderPrimitive>();
        public FillPrimitive PanelFill => FindDescendant<FillPrimitive>();
    }

    /// <summary>A container with a fill, a border and an optional text.</summary>
    public class RadPanel : RadControl
    {
        public RadPanel()
        {
            PanelElement = Parts.Compose(new RadPanelElement(), true);
            RootElement.Children.Add(PanelElement);
            TextElement = PanelElement;
            SetStyle(ControlStyles.Selectable, false);
        }

        public RadPanelElement PanelElement { get; }

        protected override Size DefaultSize => new Size(200, 100);
    }

    /// <summary>A frame with a header text above its controls.</summary>
    public class RadGroupBox : RadControl
    {
        private readonly RadPanelElement element;

        public RadGroupBox()
        {
            element = Parts.Compose(new RadPanelElement(), true);
            RootElement.Children.Add(element);
            TextElement = element;
            element.Visibility = ElementVisibility.Hidden;
            SetStyle(ControlStyles.Selectable, false);
            Padding = new Padding(3, 24, 3, 3);
        }

        public string HeaderText
        {
            get => Text;
            set => Text = value;
        }

        protected override Size DefaultSize => new Size(200, 100);

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var font = element.TextHolder.Font;
            var textSize = TextRenderer.MeasureText(Text ?? "", font);
            int top = textSize.Height / 2;
            ElementPainter.DrawBorder(e.Graphics, element.PanelBorder, new Rectangle(0, top, Width, Height - top));
            var textArea = new Rectangle(8, 0, textSize.Width + 4, textSize.Height);
            using (var back = new SolidBrush(BackColor.A == 0 ? Parent?.BackColor ?? SystemColors.Control : BackColor))
                e.Graphics.FillRectangle(back, textArea);
            TextRenderer.DrawText(e.Graphics, Text, font, textArea, Enabled ? element.TextHolder.ForeColor : SystemColors.GrayText);
        }
    }
}
