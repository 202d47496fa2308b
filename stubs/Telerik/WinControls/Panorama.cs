// Stand-in for Telerik UI for WinForms: the tile panorama (RadPanorama, RadTileElement, TileGroupElement)
// and the item collections of panoramas, split buttons and status strips. Own code written from the callers
// in VirtualMailer. Tiles are elements drawn by the panorama; the panorama raises their mouse events.
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;

namespace Telerik.WinControls
{
    public class RadItemOwnerCollection : RadElementOwnerCollection<RadItem>
    {
        internal RadItemOwnerCollection(RadElement owner) : base(owner) { }
    }
}

namespace Telerik.WinControls.UI
{
    /// <summary>A tile: a clickable box with an image and a text, placed by its Row and Column.</summary>
    public class RadTileElement : LightVisualElement
    {
        public RadTileElement()
        {
            TextWrap = true;
        }

        public int Row { get; set; }

        public int Column
        {
            get => column;
            set { column = value; OnPropertyChanged(BoundsProperty); }
        }
        private int column;

        public RadAutoSizeMode AutoSizeMode { get; set; }
    }

    /// <summary>A group of tiles; the panorama shows its tiles in one strip, so a group only keeps its settings.</summary>
    public class TileGroupElement : LightVisualElement
    {
    }

    public class RadPanoramaElement : LightVisualElement
    {
        public Image BackgroundImage { get; set; }
        public ImageLayout BackgroundImageLayout { get; set; }
    }

    /// <summary>
    /// A strip of tiles. Tile n of column c sits at (padding + c * CellSize.Width, padding + row * CellSize.Height)
    /// with its own size (or the cell's when it has none); tiles take clicks, hover and tooltips.
    /// </summary>
    public class RadPanorama : RadControl
    {
        private Size cellSize;

        public RadPanorama()
        {
            PanoramaElement = new RadPanoramaElement();
            RootElement.Children.Add(PanoramaElement);
            Items = new RadItemOwnerCollection(PanoramaElement);
            Groups = new RadItemOwnerCollection(new TileGroupElement());
            Items.Changed += (s, e) => ArrangeTiles();
        }

        public RadPanoramaElement PanoramaElement { get; }
        public RadItemOwnerCollection Items { get; }
        public RadItemOwnerCollection Groups { get; }
        /// <summary>Tiles are not dragged in this stand-in; the values are kept.</summary>
        public bool AllowDragDrop { get; set; }
        public bool AutoArrangeNewTiles { get; set; }

        public Size CellSize
        {
            get => cellSize;
            set { cellSize = value; ArrangeTiles(); }
        }

        protected override Size DefaultSize => new Size(240, 150);

        protected override void OnElementChanged(RadElement element, RadProperty property)
        {
            if (property == RadElement.BoundsProperty && element is RadTileElement || property == RadElement.PaddingProperty && element == PanoramaElement)
                ArrangeTiles();
            base.OnElementChanged(element, property);
        }

        protected override void OnPaddingChanged(EventArgs e) { base.OnPaddingChanged(e); ArrangeTiles(); }

        private bool arranging;

        /// <summary>Places every tile by its column and row; the tile bounds are relative to the panorama element.</summary>
        private void ArrangeTiles()
        {
            if (arranging) return;
            arranging = true;
            int widest = 0, tallest = 0;
            foreach (var item in Items)
            {
                widest = Math.Max(widest, Math.Max(item.Size.Width, item.MinSize.Width));
                tallest = Math.Max(tallest, Math.Max(item.Size.Height, item.MinSize.Height));
            }
            var cell = new Size(cellSize.Width > 0 ? cellSize.Width : widest + 4, cellSize.Height > 0 ? cellSize.Height : tallest + 4);
            var origin = new Point(Padding.Left + PanoramaElement.Padding.Left, Padding.Top + PanoramaElement.Padding.Top);
            foreach (var item in Items)
            {
                var tile = item as RadTileElement;
                var size = item.Size.Width > 0 && item.Size.Height > 0 ? item.Size : cell;
                var location = new Point(origin.X + (tile?.Column ?? 0) * cell.Width + item.Margin.Left,
                    origin.Y + (tile?.Row ?? 0) * cell.Height + item.Margin.Top);
                item.Bounds = new Rectangle(location, size);
            }
            arranging = false;
            Invalidate();
        }
    }
}
