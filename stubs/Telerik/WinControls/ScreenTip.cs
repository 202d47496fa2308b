// Stand-in for Telerik UI for WinForms: the screen tip element (shown as a tooltip by the control under the
// mouse) and the label element it is made of. Own code written from the callers in VirtualMailer.
using System;
using System.Drawing;

namespace Telerik.WinControls.UI
{
    public class RadLabelElement : LightVisualElement
    {
    }

    /// <summary>A caption and a text, shown as the tooltip of the element or control it is assigned to.</summary>
    public class RadOffice2007ScreenTipElement : LightVisualElement
    {
        public RadOffice2007ScreenTipElement()
        {
            Children.Add(CaptionLabel);
            Children.Add(MainTextLabel);
        }

        public RadLabelElement CaptionLabel { get; } = new RadLabelElement();
        public RadLabelElement MainTextLabel { get; } = new RadLabelElement();
        public string Description { get; set; }
        public Type TemplateType { get; set; }
        public Size TipSize { get; set; }
        public bool EnableCustomSize { get; set; }

        /// <summary>The tooltip text: the caption and the main text on lines of their own; null when both are empty.</summary>
        internal string ToolTipText
        {
            get
            {
                if (Visibility != ElementVisibility.Visible) return null;
                var text = (CaptionLabel.Text + Environment.NewLine + MainTextLabel.Text).Trim();
                return text.Length == 0 ? null : text;
            }
        }
    }
}
