// Stand-in for Telerik UI for WinForms: RadForm, the themes service and the message box. Own code written
// from the callers in VirtualMailer, over System.Windows.Forms.Form and MessageBox-like dialogs.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Telerik.WinControls.Enumerations;
using Telerik.WinControls.Primitives;

namespace Telerik.WinControls.UI
{
    /// <summary>A Form with an element tree. Collapsing FormElement.TitleBar drops the window's title bar and frame.</summary>
    public class RadForm : Form, ISupportInitialize, IElementTreeHost
    {
        /// <summary>
        /// Telerik's RadForm draws its own title bar in place of the window's; this stub keeps the
        /// native frame and only switches it on or off. Hidden as well as Collapsed removes it, and
        /// Visible always sets Sizable, whatever border style the form had before.
        /// </summary>
        private readonly ComponentThemableElementTree tree;

        public RadForm()
        {
            tree = new ComponentThemableElementTree(this);
            FormElement = new RadFormElement();
            tree.RootElement.Children.Add(FormElement);
        }

        public RootRadElement RootElement => tree.RootElement;
        public RadFormElement FormElement { get; }
        public string ThemeName { get; set; }
        public ImageScaling IconScaling { get; set; }

        public void BeginInit() { }
        public void EndInit() { }

        /// <summary>
        /// Scales the form and the absolute rows and columns of the table layout panels on it: .NET's
        /// TableLayoutPanel scales them itself when its form autoscales, Mono's does not.
        /// </summary>
        protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
        {
            base.ScaleControl(factor, specified);
            ScaleAbsoluteStyles(this, factor);
        }

        private static void ScaleAbsoluteStyles(Control parent, SizeF factor)
        {
            foreach (Control c in parent.Controls)
            {
                if (c is TableLayoutPanel table)
                {
                    foreach (ColumnStyle column in table.ColumnStyles)
                        if (column.SizeType == SizeType.Absolute) column.Width *= factor.Width;
                    foreach (RowStyle row in table.RowStyles)
                        if (row.SizeType == SizeType.Absolute) row.Height *= factor.Height;
                }
                ScaleAbsoluteStyles(c, factor);
            }
        }

        void IElementTreeHost.ElementChanged(RadElement element, RadProperty property)
        {
            if (element == FormElement.TitleBar && property == RadElement.VisibilityProperty)
                FormBorderStyle = FormElement.TitleBar.Visibility == ElementVisibility.Visible ? FormBorderStyle.Sizable : FormBorderStyle.None;
        }
    }

    public class RadFormElement : RadElement
    {
        public RadFormElement()
        {
            Children.Add(TitleBar);
            Children.Add(Border);
        }

        public RadFormTitleBarElement TitleBar { get; } = new RadFormTitleBarElement();
        /// <summary>The window frame is drawn by the window system; its colour is kept.</summary>
        public FormBorderPrimitive Border { get; } = new FormBorderPrimitive();
    }

    public class RadFormTitleBarElement : LightVisualElement
    {
    }
}

namespace Telerik.WinControls
{
    public enum RadMessageIcon { None, Info, Question, Exclamation, Error }

    /// <summary>A modal message dialog. Instance is the one form every box is shown in, so callers may style it first.</summary>
    public static class RadMessageBox
    {
        private static MessageForm instance;

        public static Form Instance => instance == null || instance.IsDisposed ? (instance = new MessageForm()) : instance;

        public static DialogResult Show(string text) => Show(null, text, "", MessageBoxButtons.OK, RadMessageIcon.None);

        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, RadMessageIcon icon) =>
            Show(null, text, caption, buttons, icon);

        public static DialogResult Show(IWin32Window parent, string text, string caption, MessageBoxButtons buttons, RadMessageIcon icon)
        {
            var form = (MessageForm)Instance;
            form.Prepare(text, caption, buttons, icon);
            form.StartPosition = parent == null ? FormStartPosition.CenterScreen : FormStartPosition.CenterParent;
            return parent == null ? form.ShowDialog() : form.ShowDialog(parent);
        }

        private sealed class MessageForm : Form
        {
            private readonly PictureBox picture = new PictureBox { SizeMode = PictureBoxSizeMode.AutoSize, Margin = new Padding(12) };
            private readonly Label label = new Label { AutoSize = true, MaximumSize = new Size(460, 0), Margin = new Padding(6, 14, 12, 12) };
            private readonly FlowLayoutPanel buttonRow = new FlowLayoutPanel
            {
                FlowDirection = FlowDirection.RightToLeft, Dock = DockStyle.Bottom, AutoSize = true, Padding = new Padding(6)
            };

            internal MessageForm()
            {
                FormBorderStyle = FormBorderStyle.FixedDialog;
                MinimizeBox = MaximizeBox = ShowInTaskbar = false;
                AutoSize = true;
                AutoSizeMode = AutoSizeMode.GrowAndShrink;
                var body = new FlowLayoutPanel { AutoSize = true, Dock = DockStyle.Fill, WrapContents = false };
                body.Controls.Add(picture);
                body.Controls.Add(label);
                Controls.Add(body);
                Controls.Add(buttonRow);
            }

            internal void Prepare(string text, string caption, MessageBoxButtons buttons, RadMessageIcon icon)
            {
                Text = caption ?? "";
                label.Text = text ?? "";
                picture.Image = IconFor(icon)?.ToBitmap();
                picture.Visible = picture.Image != null;
                buttonRow.Controls.Clear();
                AcceptButton = CancelButton = null;
                foreach (var result in ResultsFor(buttons))
                {
                    // The captions are the DialogResult names, such as OK, Cancel or Yes.
                    // Telerik's RadMessageBox takes its captions from its localization provider,
                    // so there they can be other words.
                    var button = new Button { Text = result.ToString(), DialogResult = result, AutoSize = true };
                    buttonRow.Controls.Add(button);
                    if (AcceptButton == null) AcceptButton = button;
                    if (result == DialogResult.Cancel || result == DialogResult.No || buttons == MessageBoxButtons.OK) CancelButton = button;
                }
                // The first button was added last in the right-to-left row; it takes the focus.
                ActiveControl = buttonRow.Controls[0];
            }

            private static Icon IconFor(RadMessageIcon icon)
            {
                switch (icon)
                {
                    case RadMessageIcon.Info: return SystemIcons.Information;
                    case RadMessageIcon.Question: return SystemIcons.Question;
                    case RadMessageIcon.Exclamation: return SystemIcons.Exclamation;
                    case RadMessageIcon.Error: return SystemIcons.Error;
                    default: return null;
                }
            }

            private static DialogResult[] ResultsFor(MessageBoxButtons buttons)
            {
                switch (buttons)
                {
                    case MessageBoxButtons.OKCancel: return new[] { DialogResult.OK, DialogResult.Cancel };
                    case MessageBoxButtons.AbortRetryIgnore: return new[] { DialogResult.Abort, DialogResult.Retry, DialogResult.Ignore };
                    case MessageBoxButtons.YesNoCancel: return new[] { DialogResult.Yes, DialogResult.No, DialogResult.Cancel };
                    case MessageBoxButtons.YesNo: return new[] { DialogResult.Yes, DialogResult.No };
                    case MessageBoxButtons.RetryCancel: return new[] { DialogResult.Retry, DialogResult.Cancel };
                    default: return new[] { DialogResult.OK };
                }
            }
        }
    }

    public class ThemeChangedEventArgs : EventArgs
    {
        public ThemeChangedEventArgs(string themeName) { ThemeName = themeName; }

        public string ThemeName { get; }
    }

    public delegate void ThemeChangedHandler(object sender, ThemeChangedEventArgs args);

    /// <summary>
    /// Holds the application's theme name and tells listeners when it changes. Theme packages are not read:
    /// the program colours its controls itself, so LoadPackageResource only reports whether the package exists.
    /// </summary>
    public static class ThemeResolutionService
    {
        private static string applicationThemeName;

        public static event ThemeChangedHandler ApplicationThemeChanged;

        public static string ApplicationThemeName
        {
            get => applicationThemeName;
            set
            {
                if (applicationThemeName == value) return;
                applicationThemeName = value;
                ApplicationThemeChanged?.Invoke(null, new ThemeChangedEventArgs(value));
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static bool LoadPackageResource(string resourcePath)
        {
            return Assembly.GetCallingAssembly().GetManifestResourceInfo(resourcePath) != null;
        }
    }

    /// <summary>The designer's theme component; it holds nothing.</summary>
    public class RadThemeManager : Component
    {
    }
}
