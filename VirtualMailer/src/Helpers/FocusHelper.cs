/*
 * Gives Telerik input controls a visible focus cue. When a control is entered, its border is
 * coloured with the theme's tile border colour, or its text is for a check box. When it is left,
 * the colour goes back to whatever the theme or style supplies. AddFocusHighlight walks a form's
 * control tree once and attaches Enter and Leave handlers. It only sees controls that exist at
 * that moment, and calling it again on the same tree attaches a second set of handlers.
 */
using System.Drawing;
using System.Windows.Forms;
using VirtualMailer.Classes;
using Telerik.WinControls.UI;
using Telerik.WinControls;
using Telerik.WinControls.Primitives;

namespace VirtualMailer.Helpers
{
    public static class FocusHelper
    {
        private static readonly Color HighlightColor = AppTheme.TextAccent;
        private static readonly Color FocusColor = AppTheme.TileBorderColor;

        /// <summary>
        /// Recursively adds focus highlighting event handlers to all supported controls within a parent container.
        /// </summary>
        /// <param name="parent">The parent control (usually a Form) to scan.</param>
        public static void AddFocusHighlight(Control parent)
        {
            if (parent == null) return;

            foreach (Control ctrl in parent.Controls)
            {
                ApplyToControl(ctrl);

                // Recursively check child controls (e.g. inside GroupBoxes, Panels, etc.)
                if (ctrl.HasChildren)
                {
                    AddFocusHighlight(ctrl);
                }
            }
        }

        /// <summary>
        /// Tests the concrete type in order and attaches handlers that capture the control itself;
        /// any other control type is left untouched.
        /// </summary>
        private static void ApplyToControl(Control c)
        {
            if (c is RadButton btn)
            {
                btn.Enter += (s, e) => SetBorderColor(btn, FocusColor);
                btn.Leave += (s, e) => ResetBorderColor(btn);
            }
            else if (c is RadTextBoxControl txt)
            {
                txt.Enter += (s, e) => SetBorderColor(txt, FocusColor);
                txt.Leave += (s, e) => ResetBorderColor(txt);
            }
            else if (c is RadDropDownList ddl)
            {
                ddl.Enter += (s, e) => SetBorderColor(ddl, FocusColor);
                ddl.Leave += (s, e) => ResetBorderColor(ddl);
            }
            else if (c is RadMaskedEditBox mask)
            {
                mask.Enter += (s, e) => SetBorderColor(mask, FocusColor);
                mask.Leave += (s, e) => ResetBorderColor(mask);
            }
            else if (c is RadSpinEditor spin)
            {
                spin.Enter += (s, e) => SetBorderColor(spin, FocusColor);
                spin.Leave += (s, e) => ResetBorderColor(spin);
            }
            else if (c is RadCheckBox chk)
            {
                // Check boxes change text colour instead of a border; on leave, ResetForeColor
                // restores the inherited colour.
                chk.Enter += (s, e) => chk.ForeColor = FocusColor;
                chk.Leave += (s, e) => chk.ResetForeColor();
            }
        }

        /// <summary>
        /// Buttons colour their own border element; other controls colour the first BorderPrimitive
        /// found under their root element, and nothing happens if there is none.
        /// </summary>
        private static void SetBorderColor(RadControl control, Color color)
        {
            if (control is RadButton btn)
            {
                btn.ButtonElement.BorderElement.ForeColor = color;
                btn.ButtonElement.BorderElement.Visibility = Telerik.WinControls.ElementVisibility.Visible;
            }
            else
            {
                // Find the main border primitive in Telerik controls
                var border = control.RootElement.FindDescendant<BorderPrimitive>();
                if (border != null)
                {
                    border.ForeColor = color;
                    border.Visibility = Telerik.WinControls.ElementVisibility.Visible; // Ensure it's visible even if hidden by style
                }
            }
        }

        /// <summary>
        /// Clearing only the locally set ForeColor lets the theme's value apply again; the
        /// Visibility forced to Visible on enter is left as it is.
        /// </summary>
        private static void ResetBorderColor(RadControl control)
        {
            if (control is RadButton btn)
            {
                btn.ButtonElement.BorderElement.ResetValue(Telerik.WinControls.VisualElement.ForeColorProperty, Telerik.WinControls.ValueResetFlags.Local);
            }
            else
            {
                var border = control.RootElement.FindDescendant<BorderPrimitive>();
                if (border != null)
                {
                    border.ResetValue(Telerik.WinControls.VisualElement.ForeColorProperty, Telerik.WinControls.ValueResetFlags.Local);
                }
            }
        }
    }
}
