// Stand-in for Telerik UI for WinForms (and the Telerik Reporting WinForms viewer): status strip, progress
// and waiting bars, split button with menu items, page view, split container, report viewer and the
// designer's shape. Own code written from the callers in VirtualMailer.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Telerik.WinControls.Primitives;

namespace Telerik.WinControls.UI
{
    public class RadStatusBarElement : LightVisualElement
    {
    }

    /// <summary>
    /// A bar docked at the bottom whose items sit left to right: an auto-sized item takes its text's width, a
    /// sprung item (SetSpring) shares what is left, others keep their own width.
    /// </summary>
    public class RadStatusStrip : RadControl
    {
        private readonly HashSet<RadItem> springs = new HashSet<RadItem>();
        private bool arranging;

        public RadStatusStrip()
        {
            StatusBarElement = Parts.Compose(new RadStatusBarElement(), true);
            RootElement.Children.Add(StatusBarElement);
            Items = new RadItemOwnerCollection(StatusBarElement);
            Items.Changed += (s, e) => ArrangeItems();
            Dock = DockStyle.Bottom;
        }

        public RadStatusBarElement StatusBarElement { get; }
        public RadItemOwnerCollection Items { get; }

        public void SetSpring(RadItem item, bool spring)
        {
            if (spring) springs.Add(item); else springs.Remove(item);
            ArrangeItems();
        }

        protected override Size DefaultSize => new Size(300, 26);

        protected override void OnElementChanged(RadElement element, RadProperty property)
        {
            if (element is RadItem && element.Parent == StatusBarElement && property != RadElement.BoundsProperty) ArrangeItems();
            base.OnElementChanged(element, property);
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            ArrangeItems();
        }

        private int WidthOf(RadItem item)
        {
            if (!item.AutoSize) return item.Size.Width;
            var html = HtmlText.Parse(item.Text ?? "", item.Font ?? Font, ForeColor);
            return TextRenderer.MeasureText(html.Text, html.Font).Width + 8;
        }

        private void ArrangeItems()
        {
            if (arranging) return;
            arranging = true;
            var shown = new List<RadItem>();
            int fixedWidth = 0, springCount = 0;
            foreach (var item in Items)
            {
                if (item.Visibility == ElementVisibility.Collapsed) continue;
                shown.Add(item);
                fixedWidth += item.Margin.Horizontal + (springs.Contains(item) ? 0 : WidthOf(item));
                if (springs.Contains(item)) springCount++;
            }
            int spare = Math.Max(0, ClientSize.Width - fixedWidth);
            int x = 0;
            foreach (var item in shown)
            {
                int width = springs.Contains(item) ? spare / springCount : WidthOf(item);
                int height = item.AutoSize || item.Size.Height <= 0 ? ClientSize.Height : Math.Min(item.Size.Height, ClientSize.Height);
                x += item.Margin.Left;
                item.Bounds = new Rectangle(x, (ClientSize.Height - height) / 2, width, height);
                x += width + item.Margin.Right;
            }
            arranging = false;
            Invalidate();
        }
    }

    /// <summary>
    /// A progress bar element: the track is its fill (BackColor), the done part (Value1 of Minimum..Maximum) is
    /// drawn in the BackColor of its indicator children, then its text.
    /// </summary>
    public class RadProgressBarElement : LightVisualElement
    {
        private int minimum, maximum = 100, value1;

        public RadProgressBarElement()
        {
            Children.Add(new LightVisualElement());
            Children.Add(new LightVisualElement());
            TextAlignment = ContentAlignment.MiddleCenter;
            DrawText = false;
        }

        public int Minimum { get => minimum; set { minimum = value; Changed(); } }
        public int Maximum { get => maximum; set { maximum = value; Changed(); } }
        public int Value1 { get => value1; set { value1 = value; Changed(); } }
        /// <summary>
        /// The separator, step and sweep values are kept but never read by Paint, so the bar is
        /// always drawn as one solid done part; Telerik uses these values to draw separator stripes
        /// across the bar.
        /// </summary>
        public Color SeparatorColor1 { get; set; }
        public Color SeparatorColor2 { get; set; }
        public Color SeparatorColor3 { get; set; }
        public Color SeparatorColor4 { get; set; }
        public int SeparatorGradientAngle { get; set; }
        public float SeparatorGradientPercentage1 { get; set; }
        public float SeparatorGradientPercentage2 { get; set; }
        public int SeparatorNumberOfColors { get; set; }
        public int StepWidth { get; set; }
        public int SweepAngle { get; set; }

        private void Changed() => OnPropertyChanged(BoundsProperty);

        /// <summary>The done part of r.</summary>
        internal Rectangle DoneArea(Rectangle r)
        {
            int span = Math.Max(1, maximum - minimum);
            int done = Math.Max(0, Math.Min(span, value1 - minimum));
            return new Rectangle(r.X, r.Y, (int)((long)r.Width * done / span), r.Height);
        }

        internal void Paint(Graphics g, Rectangle r, Font font, Color fore)
        {
            if (Visibility != ElementVisibility.Visible) return;
            using (var track = new SolidBrush(IsLocalValue(BackColorProperty) ? BackColor : SystemColors.ControlLight)) g.FillRectangle(track, r);
            var indicator = (VisualElement)Children[0];
            var barColor = indicator.IsLocalValue(BackColorProperty) ? indicator.BackColor : SystemColors.Highlight;
            using (var bar = new SolidBrush(barColor)) g.FillRectangle(bar, DoneArea(r));
            if (!string.IsNullOrEmpty(Text))
                TextRenderer.DrawText(g, Text, font, r, fore, ElementPainter.TextFlags(TextAlignment) | TextFormatFlags.SingleLine);
        }
    }

    public class RadProgressBar : RadControl
    {
        public RadProgressBar()
        {
            ProgressBarElement = new RadProgressBarElement();
            RootElement.Children.Add(ProgressBarElement);
        }

        public RadProgressBarElement ProgressBarElement { get; }
        public int Minimum { get => ProgressBarElement.Minimum; set => ProgressBarElement.Minimum = value; }
        public int Maximum { get => ProgressBarElement.Maximum; set => ProgressBarElement.Maximum = value; }
        public int Value1 { get => ProgressBarElement.Value1; set => ProgressBarElement.Value1 = value; }
        public ContentAlignment TextAlignment { get => ProgressBarElement.TextAlignment; set => ProgressBarElement.TextAlignment = value; }

        public override string Text
        {
            get => ProgressBarElement.Text;
            set { ProgressBarElement.Text = value; base.Text = value; }
        }
    }

    /// <summary>A bar with a block that runs back and forth while waiting.</summary>
    public class RadWaitingBar : RadControl
    {
        private readonly Timer timer = new Timer { Interval = 40 };
        private int offset, direction = 1;

        public RadWaitingBar()
        {
            timer.Tick += (s, e) =>
            {
                offset += WaitingStep * direction;
                if (offset <= 0 || offset >= Width - Width / 4) direction = -direction;
                Invalidate();
            };
        }

        public int WaitingSpeed { get => 100 - timer.Interval; set => timer.Interval = Math.Max(1, 100 - value); }
        public int WaitingStep { get; set; } = 1;
        public bool IsWaiting => timer.Enabled;

        public void StartWaiting() => timer.Start();
        public void StopWaiting() => timer.Stop();

        public void ResetWaiting()
        {
            offset = 0;
            direction = 1;
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            ControlPaint.DrawBorder(e.Graphics, ClientRectangle, SystemColors.ControlDark, ButtonBorderStyle.Solid);
            if (IsWaiting)
                using (var brush = new SolidBrush(SystemColors.Highlight)) e.Graphics.FillRectangle(brush, offset, 1, Width / 4, Height - 2);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) timer.Dispose();
            base.Dispose(disposing);
        }
    }

    /// <summary>An entry of a split button's drop-down menu.</summary>
    public class RadMenuItem : LightVisualElement
    {
        public RadMenuItem() { }

        public RadMenuItem(string text) { Text = text; }
    }

    /// <summary>A button with a drop-down menu of its Items; with ShowArrow, clicking the arrow part opens the menu.</summary>
    public class RadSplitButton : RadButtonBase
    {
        private const int ArrowWidth = 18;

        public RadSplitButton() : base(new RadButtonElement())
        {
            Items = new RadItemOwnerCollection(new RadElement());
        }

        public RadItemOwnerCollection Items { get; }
        public bool ShowArrow { get; set; } = true;

        /// <summary>Opens a menu of the visible items under the button; choosing one raises its Click.</summary>
        public void ShowDropDown()
        {
            var menu = new ContextMenuStrip();
            foreach (var item in Items)
            {
                if (item.Visibility != ElementVisibility.Visible) continue;
                var entry = new ToolStripMenuItem(item.Text) { Enabled = item.Enabled };
                var source = item;
                entry.Click += (s, e) => source.OnClick(e);
                menu.Items.Add(entry);
            }
            menu.Closed += (s, e) => BeginInvoke((Action)menu.Dispose);
            menu.Show(this, new Point(0, Height));
        }

        protected override void OnClick(EventArgs e)
        {
            if (ShowArrow && PointToClient(MousePosition).X >= Width - ArrowWidth) ShowDropDown();
            else base.OnClick(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (!ShowArrow) return;
            int x = Width - ArrowWidth / 2, y = Height / 2;
            using (var brush = new SolidBrush(Enabled ? ForeColor : SystemColors.GrayText))
                e.Graphics.FillPolygon(brush, new[] { new Point(x - 4, y - 2), new Point(x + 4, y - 2), new Point(x, y + 3) });
        }
    }

    /// <summary>
    /// Only None and All are defined in this stub, whereas Telerik's StripViewButtons also has
    /// values for single buttons such as Close and Scroll; any other value the designer writes will
    /// not compile against it.
    /// </summary>
    public enum StripViewButtons { None, All }

    /// <summary>The strip of page titles; its first child is the title row (collapse it to hide the titles).</summary>
    public class RadPageViewStripElement : LightVisualElement
    {
        public RadPageViewStripElement()
        {
            Children.Add(new LightVisualElement());
        }

        /// <summary>Scroll and close buttons are not drawn by this stand-in; the value is kept.</summary>
        public StripViewButtons StripButtons { get; set; }
    }

    public class RadPageViewPage : Panel
    {
        public RadPageViewPage()
        {
            Visible = false;
        }
    }

    /// <summary>The pages of a page view: the RadPageViewPage controls it holds, in order.</summary>
    public class RadPageViewPageCollection : IEnumerable<RadPageViewPage>
    {
        private readonly RadPageView owner;

        internal RadPageViewPageCollection(RadPageView owner) { this.owner = owner; }

        private List<RadPageViewPage> List()
        {
            var pages = new List<RadPageViewPage>();
            foreach (Control c in owner.Controls) if (c is RadPageViewPage p) pages.Add(p);
            return pages;
        }

        public int Count => List().Count;
        public RadPageViewPage this[int index] => List()[index];
        public void Add(RadPageViewPage page) => owner.Controls.Add(page);
        public IEnumerator<RadPageViewPage> GetEnumerator() => List().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>Pages with a row of titles above them; clicking a title (or setting SelectedPage) shows that page.</summary>
    public class RadPageView : RadControl
    {
        private const int TitleHeight = 28;
        private readonly RadPageViewStripElement strip = new RadPageViewStripElement();
        private RadPageViewPage selectedPage;

        public RadPageView()
        {
            Pages = new RadPageViewPageCollection(this);
            strip.Visibility = ElementVisibility.Hidden;
            RootElement.Children.Add(strip);
        }

        public RadPageViewPageCollection Pages { get; }

        public RadPageViewPage SelectedPage
        {
            get => selectedPage;
            set
            {
                selectedPage = value;
                foreach (var page in Pages) page.Visible = page == value;
                LayoutPages();
                Invalidate();
            }
        }

        private bool TitlesShown => strip.Children[0].Visibility == ElementVisibility.Visible;

        protected override Size DefaultSize => new Size(400, 300);

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            if (selectedPage == null && e.Control is RadPageViewPage page) SelectedPage = page;
            LayoutPages();
        }

        protected override void OnElementChanged(RadElement element, RadProperty property)
        {
            LayoutPages();
            base.OnElementChanged(element, property);
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            LayoutPages();
        }

        private void LayoutPages()
        {
            int top = TitlesShown ? TitleHeight : 0;
            foreach (var page in Pages) page.Bounds = new Rectangle(0, top, ClientSize.Width, Math.Max(0, ClientSize.Height - top));
        }

        private IEnumerable<KeyValuePair<RadPageViewPage, Rectangle>> Titles()
        {
            int x = 0;
            foreach (var page in Pages)
            {
                int width = TextRenderer.MeasureText(page.Text ?? "", Font).Width + 20;
                yield return new KeyValuePair<RadPageViewPage, Rectangle>(page, new Rectangle(x, 0, width, TitleHeight));
                x += width;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (!TitlesShown) return;
            foreach (var title in Titles())
            {
                if (title.Key == selectedPage)
                    using (var brush = new SolidBrush(SystemColors.ControlLightLight)) e.Graphics.FillRectangle(brush, title.Value);
                ControlPaint.DrawBorder(e.Graphics, title.Value, SystemColors.ControlDark, ButtonBorderStyle.Solid);
                TextRenderer.DrawText(e.Graphics, title.Key.Text, Font, title.Value, ForeColor);
            }
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            if (!TitlesShown) return;
            foreach (var title in Titles())
                if (title.Value.Contains(e.Location)) SelectedPage = title.Key;
        }
    }

    /// <summary>
    /// Layout in this stub reads neither value: each panel but the last keeps its own Width, while
    /// in Telerik a split panel's SizeInfo takes part in working out its size.
    /// </summary>
    public class SplitPanelSizeInfo
    {
        public Size AbsoluteSize { get; set; }
        public SizeF AutoSizeScale { get; set; }
    }

    public class SplitPanel : RadPanel
    {
        public SplitPanelSizeInfo SizeInfo { get; } = new SplitPanelSizeInfo();
    }

    /// <summary>
    /// Split panels side by side with a splitter between them: every panel but the last keeps its width (drag a
    /// splitter to change it), the last fills the rest.
    /// </summary>
    public class RadSplitContainer : RadControl
    {
        private int splitterWidth = 4;
        private SplitPanel dragging;
        private int dragStart, widthAtStart;

        public int SplitterWidth
        {
            get => splitterWidth;
            set { splitterWidth = value; PerformLayout(); }
        }

        protected override Size DefaultSize => new Size(400, 300);

        private List<SplitPanel> Panels()
        {
            var panels = new List<SplitPanel>();
            foreach (Control c in Controls) if (c is SplitPanel p && p.Visible) panels.Add(p);
            // Controls keeps the last added first; the designer adds them left to right.
            panels.Reverse();
            return panels;
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            var panels = Panels();
            int x = 0;
            for (int i = 0; i < panels.Count; i++)
            {
                bool last = i == panels.Count - 1;
                int width = last ? Math.Max(0, ClientSize.Width - x) : panels[i].Width;
                panels[i].Bounds = new Rectangle(x, 0, width, ClientSize.Height);
                x += width + splitterWidth;
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (dragging != null)
            {
                dragging.Width = Math.Max(25, widthAtStart + e.X - dragStart);
                PerformLayout();
                return;
            }
            Cursor = SplitterAt(e.X) != null ? Cursors.VSplit : Cursors.Default;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            dragging = SplitterAt(e.X);
            dragStart = e.X;
            widthAtStart = dragging?.Width ?? 0;
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            dragging = null;
        }

        /// <summary>The panel left of the splitter at x, or null.</summary>
        private SplitPanel SplitterAt(int x)
        {
            var panels = Panels();
            for (int i = 0; i < panels.Count - 1; i++)
                if (x >= panels[i].Right && x < panels[i].Right + splitterWidth) return panels[i];
            return null;
        }
    }
}

namespace Telerik.ReportViewer.WinForms
{
    /// <summary>The report viewer's place on a form; no report is ever bound to it, so it shows nothing.</summary>
    public class ReportViewer : UserControl
    {
    }
}

namespace Telerik.WinControls.OldShapeEditor
{
    /// <summary>A shape the designer creates; windows are not shaped by this stand-in, the value is kept.</summary>
    public class CustomShape : System.ComponentModel.Component
    {
        public Rectangle Dimension { get; set; }
    }
}
