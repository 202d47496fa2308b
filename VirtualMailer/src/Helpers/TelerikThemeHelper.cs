/*
 * Applies a shared look to Telerik and standard WinForms controls: fonts, panel header and footer
 * captions, button hover and toggle colours, dimmed images for disabled toolbar buttons, and
 * status strip colours, all taken from AppTheme. Font work starts at a form or panel and walks the
 * control tree depth first. At each control, ConfigureControlFont picks a per-type routine that
 * sets the standard font on the control and, for several Telerik types, on inner elements too.
 * Visual styling uses FindFirstDescendant to locate primitives in a control's element tree and
 * writes their colours, borders and visibility directly; if the needed primitives are missing,
 * nothing is styled. The button styles keep a hover flag in a closure and reapply the whole look
 * from mouse and toggle events.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Telerik.WinControls.UI;
using Telerik.WinControls.Primitives;
using Telerik.WinControls;
using VirtualMailer.Classes;

namespace VirtualMailer.Helpers
{
    /// <summary>
    /// The helpers are static and hold no fields; the only state lives in closures created by the
    /// button and image methods, one set per styled control.
    /// </summary>
    internal class TelerikThemeHelper
    {
        // Call this on forms where you want all controls to share the app's standard font.
        internal static void ConfigureRadFormControls(RadForm radform, bool preserveExplicitFonts = false)
        {
            // A null form is ignored. With preserveExplicitFonts true, controls whose Font was set
            // on themselves keep it, while their children are still visited.
            if (radform == null) return;

            ApplyStandardFontRecursive(radform, preserveExplicitFonts);
        }

        // Call this on RadPanels where you want child controls to share the app's standard font.
        internal static void ConfigureRadPanelFonts(RadPanel panel, bool preserveExplicitFonts = false)
        {
            // Same walk as for a form, rooted at the panel, so only the panel and its nested
            // controls change.
            if (panel == null) return;

            ApplyStandardFontRecursive(panel, preserveExplicitFonts);
        }

        // Call this on the TOP panel only
        internal static void ConfigureTopPanel(RadPanel panel)
        {
            // Finds the first border primitive in the panel's element tree and turns it into a
            // single 4-pixel divider along the bottom edge. The bottom panel method differs only
            // in which edge gets the line.
            var border = panel.PanelElement.FindDescendant<BorderPrimitive>();
            if (border != null)
            {
                border.BoxStyle = Telerik.WinControls.BorderBoxStyle.FourBorders;
                border.TopWidth = 0;
                border.LeftWidth = 0;
                border.RightWidth = 0;
                border.BottomWidth = 4;
                border.BottomColor = AppTheme.PanelDividerColor;
                border.Visibility = Telerik.WinControls.ElementVisibility.Visible;
            }
            panel.BackColor = AppTheme.BaseDarker;
            var txt = panel.PanelElement.FindDescendant<TextPrimitive>();
            if (txt != null)
            {
                // The bold 10pt font on the text primitive is the base font; for HTML-like
                // captions the spans written below set family, size and colour for their runs.
                txt.Font = new Font("Segoe UI", 10f, FontStyle.Bold);
                // Only text that begins with <html> after trimming is rewritten; plain captions
                // keep just the bold font set above.
                if (!string.IsNullOrEmpty(txt.Text) && txt.Text.Trim().StartsWith("<html>", StringComparison.OrdinalIgnoreCase))
                {
                    // Extract content between <html> and </html>
                    string content = txt.Text.Substring(6, (txt.Text.Length - 6 - 7));
                    // content is everything after the first six characters minus the last seven,
                    // which removes the tag pair when the text starts exactly with <html> and ends
                    // with </html>. Only the first <br /> is split on. For <html>Title<br
                    // />Sub</html>, content is Title<br />Sub, brIndex is 5, firstPart is Title
                    // and secondPart is Sub, because brIndex + 6 skips the six-character tag.
                    int brIndex = content.IndexOf("<br />", StringComparison.OrdinalIgnoreCase);
                    if (brIndex >= 0)
                    {
                        string firstPart = content.Substring(0, brIndex);
                        string secondPart = content.Substring(brIndex + 6);
                        // The second line is wrapped in a smaller grey span, giving Title<br
                        // /><span ...>Sub</span>; any later <br /> tags stay inside that span.
                        content = firstPart + "<br /><span style=\"font-family: Segoe UI; font-size: 9.5pt; color: #999999;\">" + secondPart + "</span>";
                    }
                    // The whole content sits in an 11pt white span, so the first line is white and
                    // the nested span gives the second line its own grey style.
                    string newText = "<html><span style=\"font-family: Segoe UI; font-size: 11pt; color: white;\">" + content + "</span></html>";
                    txt.Text = newText;
                }
            }
        }

        // Call this on the BOTTOM panel only
        internal static void ConfigureBottomPanel(RadPanel panel)
        {
            // Mirror of the top panel setup: here the 4-pixel divider goes on the top edge, and
            // the caption rewrite below is identical to the top panel's.
            var border = panel.PanelElement.FindDescendant<BorderPrimitive>();
            if (border != null)
            {
                border.BoxStyle = Telerik.WinControls.BorderBoxStyle.FourBorders;
                border.TopWidth = 4;
                border.LeftWidth = 0;
                border.RightWidth = 0;
                border.BottomWidth = 0;
                border.TopColor = AppTheme.PanelDividerColor;
                border.Visibility = Telerik.WinControls.ElementVisibility.Visible;
            }
            panel.BackColor = AppTheme.BaseDarker;
            var txt = panel.PanelElement.FindDescendant<TextPrimitive>();
            if (txt != null)
            {
                txt.Font = new Font("Segoe UI", 10f, FontStyle.Bold);
                if (!string.IsNullOrEmpty(txt.Text) && txt.Text.Trim().StartsWith("<html>", StringComparison.OrdinalIgnoreCase))
                {
                    // Extract content between <html> and </html>
                    string content = txt.Text.Substring(6, (txt.Text.Length - 6 - 7));
                    int brIndex = content.IndexOf("<br />", StringComparison.OrdinalIgnoreCase);
                    if (brIndex >= 0)
                    {
                        string firstPart = content.Substring(0, brIndex);
                        string secondPart = content.Substring(brIndex + 6);
                        content = firstPart + "<br /><span style=\"font-family: Segoe UI; font-size: 9.5pt; color: #999999;\">" + secondPart + "</span>";
                    }
                    string newText = "<html><span style=\"font-family: Segoe UI; font-size: 11pt; color: white;\">" + content + "</span></html>";
                    txt.Text = newText;
                }
            }
        }

        /// <summary>
        /// Makes a text box a single-line, borderless field on the base colour and centres its text
        /// vertically. The padding is computed from the control's current Height, so it is not
        /// recomputed if the height changes later.
        /// </summary>
        internal static void ConfigureTextBoxControl(RadTextBoxControl txtControl, bool isReadOnly = true, bool isSubdued = false, float fontSizeMultiplier = 1f, bool bold = false)
        {
            // Configure the control itself
            txtControl.IsReadOnly = isReadOnly;
            // AutoSize is off so the fixed Height stays, and the padding arithmetic below works
            // against that height.
            txtControl.AutoSize = false;
            txtControl.Multiline = false;

            // Apply the font size multiplier and bold style when requested
            if (fontSizeMultiplier != 1f || bold)
            {
                // The multiplier scales the control's current font rather than the standard font,
                // so repeated calls compound: 9pt with 1.2 gives 10.8pt, and a second call gives
                // about 12.96pt. Bold is added to the existing style; passing false never removes
                // bold that is already there.
                var style = txtControl.Font.Style;
                if (bold) style |= FontStyle.Bold;
                txtControl.Font = new Font(txtControl.Font.FontFamily, txtControl.Font.Size * fontSizeMultiplier, style);
            }
            else
            {
                // With no multiplier and no bold, the control is reset to the shared standard
                // font.
                txtControl.Font = AppTheme.StandardFont;
            }

            // 2. Force the inner element styles
            txtControl.TextBoxElement.BackColor = AppTheme.Base;
            txtControl.TextBoxElement.DrawBorder = false;

            // Use the detailed text color if isSubdued is true, else use the primary text color
            if (isSubdued)
            {
                txtControl.TextBoxElement.ForeColor = AppTheme.SubduedTextColor;
            }
            else
            {
                txtControl.TextBoxElement.ForeColor = AppTheme.PrimaryTextColor;
            }

            // 3. Calculate Vertical Padding
            float fontHeight = txtControl.Font.GetHeight();
            // Spare vertical space, truncated to whole pixels: a Height of 30 with a font height
            // of 16.4 leaves 13.6, cast to 13.
            int remainingSpace = (int)Math.Max(0, txtControl.Height - fontHeight);
            // Integer half of the spare space goes on each side, with the top reduced by 2 pixels:
            // 13 gives 6, so top is 4 and bottom is 6. Both are clamped at zero, so a control
            // shorter than its font gets no vertical padding.
            int topPadding = Math.Max(0, (remainingSpace / 2) - 2);
            int bottomPadding = Math.Max(0, (remainingSpace / 2));

            // 4. Apply the padding to the correct element
            txtControl.TextBoxElement.Padding = new Padding(5, topPadding, 5, bottomPadding);
        }

        /// <summary>
        /// Gives a button a solid fill and a single 1-pixel border. Only when buttonBackColor is
        /// supplied does the fill colour switch to the hover colour while the mouse is over it;
        /// without it, the fill colour is left as the theme draws it.
        /// </summary>
        internal static void StyleButton(RadButton btn, System.Drawing.Color? buttonBackColor = null)
        {
            var fill = FindFirstDescendant<FillPrimitive>(btn.RootElement);
            var border = FindFirstDescendant<BorderPrimitive>(btn.RootElement);

            // Both primitives are needed; if either is missing, the button is left untouched and
            // no handlers are attached.
            if (fill == null || border == null) return;

            // Define off-states
            var fillHoverOff = AppTheme.BaseDarker;
            if (buttonBackColor != null)
                fillHoverOff = buttonBackColor.Value;

            bool hovered = false;
            // Apply reads the captured hovered flag and rewrites the full look each time, so the
            // mouse handlers only flip the flag and call it.
            void Apply()
            {
                // Keep fill, border, and text always visible
                fill.GradientStyle = GradientStyles.Solid;
                fill.Visibility = ElementVisibility.Visible;
                if (buttonBackColor != null)
                {
                    fill.BackColor = hovered ? AppTheme.ButtonFillHovered : fillHoverOff;
                }
                border.BoxStyle = BorderBoxStyle.SingleBorder;
                border.Width = 1;
                border.Visibility = ElementVisibility.Visible;

                // No text color or font changes (handled by your font method)
                border.ForeColor = AppTheme.ButtonBorderColor;
            }
            Apply();

            // Every call subscribes a new pair of handlers with its own flag, so styling the same
            // button twice runs both closures on each mouse event.
            btn.MouseEnter += (s, e) => { hovered = true; Apply(); };
            btn.MouseLeave += (s, e) => { hovered = false; Apply(); };
        }

        /// <summary>
        /// An off button shows no fill until hovered, then shows the hover fill. An on button
        /// always shows a fill, lighter at rest and the hover colour under the mouse. Text is light
        /// grey when off and white when on, if a text primitive exists.
        /// </summary>
        internal static void StyleToggleButton(RadToggleButton btn)
        {
            var fill = FindFirstDescendant<FillPrimitive>(btn.RootElement);
            var border = FindFirstDescendant<BorderPrimitive>(btn.RootElement);
            var text = FindFirstDescendant<TextPrimitive>(btn.RootElement);

            if (fill == null || border == null) return;

            // Define off-states
            var borderOff = AppTheme.ButtonBorderColor;
            var textOff = Color.FromArgb(220, 220, 220);
            var fillHoverOff = AppTheme.ButtonFillHovered;
            var borderHoverOff = AppTheme.ButtonBorderColor;

            // Define on-states
            var fillOn = AppTheme.BaseLighter;
            var borderOn = AppTheme.ButtonBorderColor; // same as Off
            var textOn = Color.White;             // crisp white text
            var fillHoverOn = AppTheme.ButtonFillHovered;
            var borderHoverOn = AppTheme.ButtonBorderColor;

            bool hovered = false;
            void Apply()
            {
                // The toggle state is read on every call rather than captured once, so Apply
                // always reflects the current state.
                bool isOn = btn.ToggleState == Telerik.WinControls.Enumerations.ToggleState.On;

                // Keep fill, border, and text always visible
                fill.GradientStyle = GradientStyles.Solid;
                fill.Visibility = ElementVisibility.Visible;

                border.BoxStyle = BorderBoxStyle.SingleBorder;
                border.Width = 1;
                border.Visibility = ElementVisibility.Visible;
                // Padding is rewritten on every Apply, replacing any padding set on the root
                // element in between.
                btn.RootElement.Padding = new Padding(10, 0, 10, 0); // Adjust padding as needed

                if (!isOn)
                {
                    fill.Visibility = hovered ? ElementVisibility.Visible : ElementVisibility.Hidden; // Show fill only on hover when off
                    // The BackColor is set even while the fill is hidden, so the hover fill shows
                    // the right colour as soon as it becomes visible.
                    fill.BackColor = fillHoverOff;
                    border.ForeColor = hovered ? borderHoverOff : borderOff;
                    if (text != null)
                    {
                        text.ForeColor = textOff;
                    }
                }
                else
                {
                    // No text color or font changes (handled by your font method)
                    fill.Visibility = ElementVisibility.Visible; // Show fill when on
                    fill.BackColor = hovered ? fillHoverOn : fillOn;
                    border.ForeColor = hovered ? borderHoverOn : borderOn;
                    if (text != null)
                    {
                        text.ForeColor = textOn;
                    }
                }
            }

            Apply();

            btn.ToggleStateChanged += (s, e) =>
            {
                // Hovered is cleared on a toggle, so after a click the button shows the at-rest
                // colour for its new state until the next MouseEnter.
                hovered = false;
                Apply();
            };

            btn.MouseEnter += (s, e) => { hovered = true; Apply(); };
            btn.MouseLeave += (s, e) => { hovered = false; Apply(); };
        }

        /// <summary>
        /// Variant for stacked selector buttons: the fill is always visible. When off, it moves
        /// between a dark grey and a lighter hover grey; when on, it stays the primary accent
        /// colour whether hovered or not, since both selected colours are the same.
        /// </summary>
        internal static void StyleStackedToggleButton(RadToggleButton btn)
        {
            FillPrimitive fill = FindFirstDescendant<FillPrimitive>(btn.RootElement);
            BorderPrimitive border = FindFirstDescendant<BorderPrimitive>(btn.RootElement);
            TextPrimitive text = FindFirstDescendant<TextPrimitive>(btn.RootElement);

            if (fill == null || border == null) return;

            // Define off-states
            Color bgNormal = Color.FromArgb(31, 31, 32);
            Color bgHover = Color.FromArgb(62, 62, 66); // lighter hover
            Color bgSelected = AppTheme.PrimaryAccentColor;
            Color bgSelectedHover = AppTheme.PrimaryAccentColor;
            Color borderOff = AppTheme.ButtonBorderColor;
            Color textOff = Color.FromArgb(220, 220, 220);
            Color textOn = Color.White;

            bool hovered = false;
            void Apply()
            {
                bool isOn = btn.ToggleState == Telerik.WinControls.Enumerations.ToggleState.On;
                fill.GradientStyle = GradientStyles.Solid;
                fill.Visibility = ElementVisibility.Visible;

                border.BoxStyle = BorderBoxStyle.SingleBorder;
                border.Width = 1;
                border.Visibility = ElementVisibility.Visible;
                border.ForeColor = borderOff;
                btn.RootElement.Padding = new Padding(10, 0, 10, 0); // Adjust padding as needed

                if (!isOn)
                {
                    fill.BackColor = hovered ? bgHover : bgNormal;
                    if (text != null)
                    {
                        text.ForeColor = textOff;
                    }
                }
                else
                {
                    fill.BackColor = hovered ? bgSelectedHover : bgSelected;
                    if (text != null)
                    {
                        text.ForeColor = textOn;
                    }
                }
            }

            Apply();

            btn.ToggleStateChanged += (s, e) =>
            {
                // As in StyleToggleButton, a state change drops the hover look until the next
                // MouseEnter.
                hovered = false;
                Apply();
            };

            btn.MouseEnter += (s, e) => { hovered = true; Apply(); };
            btn.MouseLeave += (s, e) => { hovered = false; Apply(); };
        }

        /// <summary>
        /// Only command bar buttons that have an image at call time are handled. A dimmed copy is
        /// made once and swapped in whenever Enabled changes. The swap happens only on a change, so
        /// a button already disabled when this runs shows the full image until its state flips.
        /// </summary>
        internal static void ApplyDisabledStateSupport(RadItem item)
        {
            if (item is CommandBarButton btn && btn.Image != null)
            {
                Image originalImage = btn.Image;
                Image disabledImage = CreateDimmedImage(originalImage, 0.35f);

                btn.EnabledChanged += (s, e) =>
                {
                    // originalImage is the image captured at setup, so an image assigned
                    // afterwards is replaced by it the next time the button is enabled.
                    btn.Image = btn.Enabled ? originalImage : disabledImage;
                };
            }
        }

        private static Image CreateDimmedImage(Image original, float opacity)
        {
            // A 32-bit ARGB bitmap keeps the alpha channel, so the dimming shows as transparency.
            // The new bitmap goes back to the caller, which here keeps it in the event closure.
            Bitmap bmp = new Bitmap(original.Width, original.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                System.Drawing.Imaging.ColorMatrix matrix = new System.Drawing.Imaging.ColorMatrix();
                // The matrix starts as identity and Matrix33 scales alpha: with 0.35, a fully
                // opaque pixel (255) ends near 89, while the colour channels are unchanged.
                matrix.Matrix33 = opacity;
                System.Drawing.Imaging.ImageAttributes attributes = new System.Drawing.Imaging.ImageAttributes();
                attributes.SetColorMatrix(matrix, System.Drawing.Imaging.ColorMatrixFlag.Default, System.Drawing.Imaging.ColorAdjustType.Bitmap);
                g.DrawImage(original, new Rectangle(0, 0, original.Width, original.Height), 0, 0, original.Width, original.Height, GraphicsUnit.Pixel, attributes);
            }
            return bmp;
        }

        // helper to find first descendant of a given type
        internal static T FindFirstDescendant<T>(RadElement root) where T : RadElement
        {
            // Depth-first, pre-order search that includes root itself. A null root or no match
            // gives null, and the first match in child order wins.
            if (root == null) return null;
            if (root is T match) return match;
            foreach (var child in root.Children)
            {
                var found = FindFirstDescendant<T>(child);
                if (found != null) return found;
            }
            return null;
        }

        public static void SetLabelColor(RadLabel label, Color color)
        {
            // The colour goes on the inner text primitive rather than the label's ForeColor;
            // nothing happens if the label has no text primitive.
            var txt = FindFirstDescendant<TextPrimitive>(label.RootElement);
            if (txt != null)
            {
                txt.ForeColor = color;
            }
        }

        internal static void ApplyStandardFontRecursive(Control root, bool preserveExplicitFonts = false)
        {
            if (root == null) return;

            // The parent is configured before its children, and recursion continues into the
            // children even when the parent was skipped for having its own font.
            ConfigureControlFont(root, preserveExplicitFonts);

            foreach (Control child in root.Controls)
            {
                ApplyStandardFontRecursive(child, preserveExplicitFonts);
            }
        }

        internal static void ConfigureControlFont(Control control, bool preserveExplicitFonts = false)
        {
            // Type tests run in order and the first match wins, so a control that matches several
            // listed types gets the earlier branch. Anything unmatched falls to
            // ConfigureGenericControlFont, which sets the same standard font.
            if (control == null || ShouldSkipControlFont(control, preserveExplicitFonts)) return;

            if (control is RadLabel radLabel)
            {
                ConfigureRadLabelFont(radLabel);
                return;
            }

            if (control is RadTextBox radTextBox)
            {
                ConfigureRadTextBoxFont(radTextBox);
                return;
            }

            if (control is RadTextBoxControl radTextBoxControl)
            {
                ConfigureRadTextBoxControlFont(radTextBoxControl);
                return;
            }

            if (control is RadButton radButton)
            {
                ConfigureRadButtonFont(radButton);
                return;
            }

            if (control is RadToggleButton radToggleButton)
            {
                ConfigureRadToggleButtonFont(radToggleButton);
                return;
            }

            if (control is RadCheckBox radCheckBox)
            {
                ConfigureRadCheckBoxFont(radCheckBox);
                return;
            }

            if (control is RadDropDownList radDropDownList)
            {
                ConfigureRadDropDownListFont(radDropDownList);
                return;
            }

            if (control is RadDateTimePicker radDateTimePicker)
            {
                ConfigureRadDateTimePickerFont(radDateTimePicker);
                return;
            }

            if (control is RadMaskedEditBox radMaskedEditBox)
            {
                ConfigureRadMaskedEditBoxFont(radMaskedEditBox);
                return;
            }

            if (control is Label label)
            {
                ConfigureLabelFont(label);
                return;
            }

            if (control is TextBox textBox)
            {
                ConfigureTextBoxFont(textBox);
                return;
            }

            if (control is RichTextBox richTextBox)
            {
                ConfigureRichTextBoxFont(richTextBox);
                return;
            }

            if (control is MaskedTextBox maskedTextBox)
            {
                ConfigureMaskedTextBoxFont(maskedTextBox);
                return;
            }

            if (control is Button button)
            {
                ConfigureButtonFont(button);
                return;
            }

            if (control is CheckBox checkBox)
            {
                ConfigureCheckBoxFont(checkBox);
                return;
            }

            if (control is RadioButton radioButton)
            {
                ConfigureRadioButtonFont(radioButton);
                return;
            }

            if (control is ComboBox comboBox)
            {
                ConfigureComboBoxFont(comboBox);
                return;
            }

            if (control is DateTimePicker dateTimePicker)
            {
                ConfigureDateTimePickerFont(dateTimePicker);
                return;
            }

            if (control is ListBox listBox)
            {
                ConfigureListBoxFont(listBox);
                return;
            }

            ConfigureGenericControlFont(control);
        }

        internal static void ConfigureRadLabelFont(RadLabel control) => ApplyStandardFont(control);

        internal static void ConfigureRadTextBoxFont(RadTextBox control) => ApplyStandardFont(control);

        internal static void ConfigureRadTextBoxControlFont(RadTextBoxControl control)
        {
            ApplyStandardFont(control);

            // Besides the control's Font, the inner text box element gets the standard font
            // directly, so it also applies where that element holds a font of its own.
            control.TextBoxElement.Font = AppTheme.StandardFont;
        }

        internal static void ConfigureRadButtonFont(RadButton control)
        {
            ApplyStandardFont(control);

            // The first text primitive in the element tree also gets the font, which covers
            // captions whose primitive holds its own Font.
            var text = FindFirstDescendant<TextPrimitive>(control.RootElement);
            if (text != null)
            {
                text.Font = AppTheme.StandardFont;
            }
        }

        internal static void ConfigureRadToggleButtonFont(RadToggleButton control)
        {
            ApplyStandardFont(control);

            var text = FindFirstDescendant<TextPrimitive>(control.RootElement);
            if (text != null)
            {
                text.Font = AppTheme.StandardFont;
            }
        }

        internal static void ConfigureRadCheckBoxFont(RadCheckBox control)
        {
            ApplyStandardFont(control);

            var text = FindFirstDescendant<TextPrimitive>(control.RootElement);
            if (text != null)
            {
                text.Font = AppTheme.StandardFont;
            }
        }

        internal static void ConfigureRadDropDownListFont(RadDropDownList control)
        {
            ApplyStandardFont(control);

            // Both the list element and the first text primitive are set, so the editable area and
            // the displayed text use the same font.
            control.DropDownListElement.Font = AppTheme.StandardFont;

            var text = FindFirstDescendant<TextPrimitive>(control.RootElement);
            if (text != null)
            {
                text.Font = AppTheme.StandardFont;
            }
        }

        internal static void ConfigureRadDateTimePickerFont(RadDateTimePicker control)
        {
            ApplyStandardFont(control);

            control.DateTimePickerElement.Font = AppTheme.StandardFont;

            var text = FindFirstDescendant<TextPrimitive>(control.RootElement);
            if (text != null)
            {
                text.Font = AppTheme.StandardFont;
            }
        }

        internal static void ConfigureRadMaskedEditBoxFont(RadMaskedEditBox control)
        {
            ApplyStandardFont(control);

            control.MaskedEditBoxElement.Font = AppTheme.StandardFont;

            var text = FindFirstDescendant<TextPrimitive>(control.RootElement);
            if (text != null)
            {
                text.Font = AppTheme.StandardFont;
            }
        }

        internal static void ConfigureLabelFont(Label control) => ApplyStandardFont(control);

        internal static void ConfigureTextBoxFont(TextBox control) => ApplyStandardFont(control);

        internal static void ConfigureRichTextBoxFont(RichTextBox control) => ApplyStandardFont(control);

        internal static void ConfigureMaskedTextBoxFont(MaskedTextBox control) => ApplyStandardFont(control);

        internal static void ConfigureButtonFont(Button control) => ApplyStandardFont(control);

        internal static void ConfigureCheckBoxFont(CheckBox control) => ApplyStandardFont(control);

        internal static void ConfigureRadioButtonFont(RadioButton control) => ApplyStandardFont(control);

        internal static void ConfigureComboBoxFont(ComboBox control) => ApplyStandardFont(control);

        internal static void ConfigureDateTimePickerFont(DateTimePicker control) => ApplyStandardFont(control);

        internal static void ConfigureListBoxFont(ListBox control) => ApplyStandardFont(control);

        internal static void ConfigureGenericControlFont(Control control) => ApplyStandardFont(control);

        private static bool ShouldSkipControlFont(Control control, bool preserveExplicitFonts)
        {
            if (!preserveExplicitFonts || control == null)
            {
                return false;
            }

            // ShouldSerializeValue is true when Font was set on this control itself rather than
            // inherited from its parent, so only those controls are skipped; when
            // preserveExplicitFonts is false, nothing is skipped.
            PropertyDescriptor fontDescriptor = TypeDescriptor.GetProperties(control)["Font"];
            return fontDescriptor != null && fontDescriptor.ShouldSerializeValue(control);
        }

        private static void ApplyStandardFont(Control control)
        {
            if (control == null) return;

            // Every type-specific routine ends here, and all controls receive the same
            // AppTheme.StandardFont instance.
            control.Font = AppTheme.StandardFont;
        }
        
        // Simple status bar styling to match navigation sidebar colors
        internal static void StyleStatusBar(RadStatusStrip strip)
        {
            // Set status strip background color
            strip.BackColor = AppTheme.PrimaryAccentColor;

            // Style the status bar element directly - force color and remove gradients
            var fill = FindFirstDescendant<FillPrimitive>(strip.StatusBarElement);
            // Gradients are switched off so the fill shows the accent colour as one flat block.
            if (fill != null)
            {
                fill.GradientStyle = GradientStyles.Solid;
                fill.BackColor = AppTheme.PrimaryAccentColor;
            }

            var border = FindFirstDescendant<BorderPrimitive>(strip.StatusBarElement);
            if (border != null)
            {
                // The border colour is matched to the accent and the border is also collapsed, so
                // no outline is drawn.
                border.ForeColor = AppTheme.PrimaryAccentColor;
                // Remove the white/other border lines
                border.Visibility = ElementVisibility.Collapsed;
            }

            // Set the status strip's own ForeColor
            strip.ForeColor = AppTheme.PrimaryTextColor;

            // Style all items within the status strip
            foreach (RadItem item in strip.Items)
            {
                // Each top-level item and its whole element subtree are recoloured; items added
                // after this call keep their own colours.
                ApplyStatusStripTextColor(item);
            }
        }

        private static void ApplyStatusStripTextColor(RadElement element)
        {
            if (element == null) return;

            // Color for LightVisualElement (RadLabelElement)
            if (element is LightVisualElement lightElement)
            {
                // The two type tests are independent, so an element of both kinds is coloured by
                // each test, and its children are visited either way.
                lightElement.ForeColor = AppTheme.PrimaryTextColor;
            }

            // Color for TextPrimitive
            if (element is TextPrimitive textElement)
            {
                textElement.ForeColor = AppTheme.PrimaryTextColor;
            }

            // Recursively apply to children
            foreach (var child in element.Children)
            {
                ApplyStatusStripTextColor(child);
            }
        }
    }
}
