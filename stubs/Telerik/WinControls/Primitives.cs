// Stand-in for Telerik UI for WinForms: the primitives (fill, border, text) inside elements and the light
// element that draws its own fill, border, image and text. Own code written from the callers in
// VirtualMailer; ElementPainter (RadControl.cs) draws them.
using System.Drawing;
using System.Windows.Forms;
using Telerik.WinControls.Primitives;

namespace Telerik.WinControls.Primitives
{
    public class BasePrimitive : VisualElement
    {
    }

    /// <summary>
    /// Declares no members of its own, unlike Telerik's TextPrimitive, which has its own text
    /// settings such as TextAlignment and TextWrap. In this stub, a LightVisualElement's TextHolder
    /// reaches this primitive only for its inherited Text.
    /// </summary>
    public class TextPrimitive : BasePrimitive
    {
    }

    public class FillPrimitive : BasePrimitive
    {
        public static readonly RadProperty GradientStyleProperty = new RadProperty("GradientStyle", GradientStyles.Linear);
        public static readonly RadProperty NumberOfColorsProperty = new RadProperty("NumberOfColors", 2);

        public GradientStyles GradientStyle
        {
            get => (GradientStyles)GetValue(GradientStyleProperty);
            set => SetValue(GradientStyleProperty, value);
        }

        public int NumberOfColors
        {
            get => (int)GetValue(NumberOfColorsProperty);
            set => SetValue(NumberOfColorsProperty, value);
        }
    }

    /// <summary>The frame of an element. ForeColor is the line colour (one box) or the fallback of the side colours.</summary>
    public class BorderPrimitive : BasePrimitive
    {
        internal static readonly Color DefaultBorderColor = SystemColors.ControlDark;
        public static readonly RadProperty BoxStyleProperty = new RadProperty("BoxStyle", BorderBoxStyle.SingleBorder);
        public static readonly RadProperty WidthProperty = new RadProperty("Width", 1f);
        public static readonly RadProperty LeftWidthProperty = new RadProperty("LeftWidth", 1f);
        public static readonly RadProperty TopWidthProperty = new RadProperty("TopWidth", 1f);
        public static readonly RadProperty RightWidthProperty = new RadProperty("RightWidth", 1f);
        public static readonly RadProperty BottomWidthProperty = new RadProperty("BottomWidth", 1f);
        public static readonly RadProperty LeftColorProperty = new RadProperty("LeftColor", Color.Empty);
        public static readonly RadProperty TopColorProperty = new RadProperty("TopColor", Color.Empty);
        public static readonly RadProperty RightColorProperty = new RadProperty("RightColor", Color.Empty);
        public static readonly RadProperty BottomColorProperty = new RadProperty("BottomColor", Color.Empty);

        public BorderBoxStyle BoxStyle { get => (BorderBoxStyle)GetValue(BoxStyleProperty); set => SetValue(BoxStyleProperty, value); }
        public float Width { get => (float)GetValue(WidthProperty); set => SetValue(WidthProperty, value); }
        public float LeftWidth { get => (float)GetValue(LeftWidthProperty); set => SetValue(LeftWidthProperty, value); }
        public float TopWidth { get => (float)GetValue(TopWidthProperty); set => SetValue(TopWidthProperty, value); }
        public float RightWidth { get => (float)GetValue(RightWidthProperty); set => SetValue(RightWidthProperty, value); }
        public float BottomWidth { get => (float)GetValue(BottomWidthProperty); set => SetValue(BottomWidthProperty, value); }
        public Color LeftColor { get => (Color)GetValue(LeftColorProperty); set => SetValue(LeftColorProperty, value); }
        public Color TopColor { get => (Color)GetValue(TopColorProperty); set => SetValue(TopColorProperty, value); }
        public Color RightColor { get => (Color)GetValue(RightColorProperty); set => SetValue(RightColorProperty, value); }
        public Color BottomColor { get => (Color)GetValue(BottomColorProperty); set => SetValue(BottomColorProperty, value); }
        /// <summary>Shadow lines are not drawn; the value is kept.</summary>
        public Color RightShadowColor { get; set; }

        protected override object GetDefaultValue(RadProperty property)
        {
            return property == ForeColorProperty ? DefaultBorderColor : base.GetDefaultValue(property);
        }
    }

    public class FormBorderPrimitive : BorderPrimitive
    {
    }
}

namespace Telerik.WinControls.UI
{
    /// <summary>
    /// An element that draws its own fill, border, image and text (tiles, command bar items, labels in a strip).
    /// An element built with a TextPrimitive child keeps its text there, so the primitive and the element
    /// show the same text.
    /// </summary>
    public class LightVisualElement : RadItem
    {
        public static readonly RadProperty DrawFillProperty = new RadProperty("DrawFill", true);
        public static readonly RadProperty DrawBorderProperty = new RadProperty("DrawBorder", false);
        public static readonly RadProperty DrawTextProperty = new RadProperty("DrawText", true);
        public static readonly RadProperty GradientStyleProperty = FillPrimitive.GradientStyleProperty;
        public static readonly RadProperty BorderColorProperty = new RadProperty("BorderColor", BorderPrimitive.DefaultBorderColor);
        public static readonly RadProperty BorderWidthProperty = new RadProperty("BorderWidth", 1f);
        public static readonly RadProperty ImageProperty = new RadProperty("Image", null);
        public static readonly RadProperty TextAlignmentProperty = new RadProperty("TextAlignment", ContentAlignment.MiddleLeft);
        public static readonly RadProperty ImageAlignmentProperty = new RadProperty("ImageAlignment", ContentAlignment.MiddleCenter);
        public static readonly RadProperty TextImageRelationProperty = new RadProperty("TextImageRelation", TextImageRelation.Overlay);
        public static readonly RadProperty TextWrapProperty = new RadProperty("TextWrap", false);

        private readonly BorderPrimitive ownBorder = new BorderPrimitive();

        public LightVisualElement()
        {
            // The element's own border settings live in a primitive outside the tree, painted like any other.
            ownBorder.Parent = this;
            ownBorder.ForeColor = BorderPrimitive.DefaultBorderColor;
        }

        internal BorderPrimitive OwnBorder => ownBorder;

        /// <summary>The TextPrimitive child that holds the text, if the element was built with one.</summary>
        internal TextPrimitive TextHolder
        {
            get
            {
                foreach (var c in Children) if (c is TextPrimitive t) return t;
                return null;
            }
        }

        public override string Text
        {
            get => TextHolder?.Text ?? base.Text;
            set
            {
                var holder = TextHolder;
                if (holder != null) holder.Text = value;
                else base.Text = value;
            }
        }

        public bool DrawFill { get => (bool)GetValue(DrawFillProperty); set => SetValue(DrawFillProperty, value); }
        public bool DrawBorder { get => (bool)GetValue(DrawBorderProperty); set => SetValue(DrawBorderProperty, value); }
        public bool DrawText { get => (bool)GetValue(DrawTextProperty); set => SetValue(DrawTextProperty, value); }
        public GradientStyles GradientStyle { get => (GradientStyles)GetValue(GradientStyleProperty); set => SetValue(GradientStyleProperty, value); }
        public int NumberOfColors { get; set; } = 2;
        public Image Image { get => (Image)GetValue(ImageProperty); set => SetValue(ImageProperty, value); }
        public ImageLayout ImageLayout { get; set; }
        public Color ImageTransparentColor { get; set; }
        public ContentAlignment TextAlignment { get => (ContentAlignment)GetValue(TextAlignmentProperty); set => SetValue(TextAlignmentProperty, value); }
        public ContentAlignment ImageAlignment { get => (ContentAlignment)GetValue(ImageAlignmentProperty); set => SetValue(ImageAlignmentProperty, value); }
        public TextImageRelation TextImageRelation { get => (TextImageRelation)GetValue(TextImageRelationProperty); set => SetValue(TextImageRelationProperty, value); }
        public bool TextWrap { get => (bool)GetValue(TextWrapProperty); set => SetValue(TextWrapProperty, value); }
        /// <summary>The size the image is drawn at.</summary>
        internal virtual Size ImageDrawSize => Image?.Size ?? Size.Empty;
        public bool ClipDrawing { get; set; }
        public bool ClipText { get; set; }

        public Color BorderColor { get => (Color)GetValue(BorderColorProperty); set => SetValue(BorderColorProperty, value); }
        public float BorderWidth { get => (float)GetValue(BorderWidthProperty); set => SetValue(BorderWidthProperty, value); }
        public BorderBoxStyle BorderBoxStyle { get => ownBorder.BoxStyle; set => ownBorder.BoxStyle = value; }
        public float BorderLeftWidth { get => ownBorder.LeftWidth; set => ownBorder.LeftWidth = value; }
        public float BorderTopWidth { get => ownBorder.TopWidth; set => ownBorder.TopWidth = value; }
        public float BorderRightWidth { get => ownBorder.RightWidth; set => ownBorder.RightWidth = value; }
        public float BorderBottomWidth { get => ownBorder.BottomWidth; set => ownBorder.BottomWidth = value; }
        public Color BorderLeftColor { get => ownBorder.LeftColor; set => ownBorder.LeftColor = value; }
        public Color BorderTopColor { get => ownBorder.TopColor; set => ownBorder.TopColor = value; }
        public Color BorderRightColor { get => ownBorder.RightColor; set => ownBorder.RightColor = value; }
        public Color BorderBottomColor { get => ownBorder.BottomColor; set => ownBorder.BottomColor = value; }

        protected override void OnPropertyChanged(RadProperty property)
        {
            if (property == BorderColorProperty) ownBorder.ForeColor = BorderColor;
            if (property == BorderWidthProperty) ownBorder.Width = BorderWidth;
            base.OnPropertyChanged(property);
        }
    }
}
