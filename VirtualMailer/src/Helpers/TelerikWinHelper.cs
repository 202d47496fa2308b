/*
 * Styles Telerik WinForms controls with AppTheme colors: it builds a bold-caption screen tip, lays
 * out a RadPanorama's tiles as one row of fixed-size tiles, pads that row to sit left, centered or
 * right, and switches a tile between selected and unselected looks based on its Tag.
 * InitializePanorama and UpdatePanoramaAlignment both use the same tile width and gap, so their
 * sizes agree. UpdatePanoramaAlignment reads panorama.Width when it is called, so its padding
 * reflects the width at that moment. The image helpers return new bitmaps and leave the source
 * image unchanged.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Telerik.WinControls;
using Telerik.WinControls.UI;
using VirtualMailer.Classes;

namespace VirtualMailer.Helpers;

internal static class TelerikWinHelper
{
    /// <summary>
    /// Tile width used both for each tile's fixed size and for the strip width in
    /// UpdatePanoramaAlignment; changing it affects both.
    /// </summary>
    private const int constTileWidth = 110;
    private const int TILE_GAP = 20;

    internal static RadOffice2007ScreenTipElement GetGenericScreenTip()
    {
        RadOffice2007ScreenTipElement radOffice2007ScreenTipElement = new RadOffice2007ScreenTipElement();
        radOffice2007ScreenTipElement.CaptionLabel.Font = new Font(radOffice2007ScreenTipElement.Font, FontStyle.Bold);
        radOffice2007ScreenTipElement.BackColor = Color.White;
        radOffice2007ScreenTipElement.MainTextLabel.Padding = new Padding(2);
        radOffice2007ScreenTipElement.CaptionLabel.Padding = new Padding(2);
        radOffice2007ScreenTipElement.EnableCustomSize = true;
        return radOffice2007ScreenTipElement;
    }

    /// <summary>
    /// Uses TILE_GAP as the gap; with no color given, the background falls back to
    /// AppTheme.BaseDarker.
    /// </summary>
    public static void InitializePanorama(RadPanorama panorama, Color? backGroundColor = null) =>
        FormatPanoramaContent(panorama, TILE_GAP, backGroundColor);

    private static void FormatPanoramaContent(RadPanorama panorama, int gapWidth,
        Color? backGroundColor = null)
    {
        if (panorama == null) return;
        if (gapWidth < 0) gapWidth = 0;

        RadPanoramaElement element = panorama.PanoramaElement;
        element.GradientStyle = GradientStyles.Solid;
        element.BackColor = backGroundColor ?? AppTheme.BaseDarker;
        element.DrawFill = true;

        // Sorting by the current Column and then renumbering from zero keeps the visible order but
        // removes gaps; OrderBy is stable, so tiles sharing a column keep their item order.
        List<RadTileElement> source = panorama.Items.OfType<RadTileElement>()
            .OrderBy(t => t.Column).ToList();
        if (!source.Any()) return;

        int tileHeight = 100; //fixed tile height
        // Each cell is 110 + 20 = 130 px wide, leaving a 20 px gap beside each 110 px tile.
        int cellWidth = constTileWidth + gapWidth;
        panorama.CellSize = new Size(cellWidth, tileHeight);

        int column = 0;
        int tilePaddingLeft = 5;
        int paddingTop = 15;
        int paddingBottom = 15;
        foreach (RadTileElement item in source)
        {
            item.AutoSize = false;
            item.MinSize = new Size(constTileWidth, tileHeight);
            item.MaxSize = new Size(constTileWidth, tileHeight);
            item.Size = new Size(constTileWidth, tileHeight);
            item.Margin = new Padding(0);
            item.Padding = new Padding(tilePaddingLeft, 0, 0, 3);
            item.Column = column;
            ++column;
            item.BackColor = AppTheme.BaseLighter;
            // Clears any locally set fore color so the theme's value applies again.
            item.ResetValue(VisualElement.ForeColorProperty, ValueResetFlags.Local);
            item.NumberOfColors = 0;
            item.GradientStyle = GradientStyles.Solid;
            item.Font = new Font("Segoe UI", 11f, FontStyle.Regular);
            item.TextAlignment = ContentAlignment.BottomLeft;
            item.TextWrap = false;
            item.ImageAlignment = ContentAlignment.TopCenter;
            item.TextImageRelation = TextImageRelation.ImageAboveText;
            // The image is replaced by a new, larger bitmap. With base 200 and left padding 5, a
            // 32x32 image becomes (32+195+200) x (32+400) = 427x432.
            if (item.Image != null)
                item.Image = AddPaddingToImage(item.Image, 200, tilePaddingLeft);
        }

        // Height is 15 + 100 + 15 = 130 px, one row of tiles plus vertical padding.
        panorama.Height = paddingTop + tileHeight + paddingBottom;
        panorama.Dock = DockStyle.Top;
    }

    public static void UpdatePanoramaAlignment(RadPanorama panorama, HorizontalAlignment alignment)
    {
        if (panorama == null) return;
        List<RadTileElement> source = panorama.Items.OfType<RadTileElement>()
            .OrderBy(t => t.Column).ToList();
        if (!source.Any()) return;

        int count = source.Count;
        // Gaps only fall between tiles: 3 tiles give 3*110 + 2*20 = 370 px.
        int stripWidth = count * constTileWidth + (count - 1) * TILE_GAP;
        int paddingLeft = 15;
        int paddingTop = 15;
        int paddingBottom = 15;
        int edgePadding = 15;
        int left = paddingLeft;
        int right = edgePadding;
        int width = panorama.Width;
        // If the panorama is not wider than the strip, left and right both stay 15 whatever the
        // alignment.
        if (width > stripWidth)
        {
            switch (alignment)
            {
                // Example with width 500 and strip 370: Left gives 15 and 115, Center gives 65 on
                // both sides, Right gives 115 and 15.
                case HorizontalAlignment.Left:
                    left = edgePadding;
                    right = width - stripWidth - left;
                    break;
                case HorizontalAlignment.Center:
                    left = (width - stripWidth) / 2;
                    right = left;
                    break;
                case HorizontalAlignment.Right:
                    right = edgePadding;
                    left = width - stripWidth - right;
                    break;
            }
        }

        panorama.Padding = new Padding(left, paddingTop, right, paddingBottom);
    }

    private static Image AddPaddingToImage(Image img, int basePadding, int reduceLeft = 0)
    {
        if (img == null) return null;
        // reduceLeft moves the image left by narrowing the left margin; Math.Max keeps that margin
        // from going below zero.
        int left = Math.Max(0, basePadding - reduceLeft);
        int top = basePadding;
        int right = basePadding;
        int bottom = basePadding;
        int width = img.Width + left + right;
        int height = img.Height + top + bottom;
        // The bitmap is new and belongs to the caller; the source image is not disposed here.
        Bitmap dst = new Bitmap(width, height);
        using (Graphics graphics = Graphics.FromImage(dst))
        {
            graphics.Clear(Color.Transparent);
            graphics.InterpolationMode =
                System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            graphics.DrawImage(img, left, top, img.Width, img.Height);
        }

        return dst;
    }

    internal static void HighlightSelectedTile(RadPanorama panoramaTop, RadTileElement selectedTile)
    {
        // Tag must hold a boxed bool; a null or non-bool Tag makes this unboxing throw.
        if ((bool)selectedTile.Tag)
        {
            selectedTile.BackColor = AppTheme.SelectedTileBackColor;
            selectedTile.BorderBoxStyle = BorderBoxStyle.SingleBorder;
            // The selected look uses a 4 px accent-colored bottom border and 1 px borders in the
            // tile border color on the other three sides.
            selectedTile.BorderBottomColor = AppTheme.PrimaryAccentColor;
            selectedTile.BorderLeftColor = AppTheme.TileBorderColor;
            selectedTile.BorderTopColor = AppTheme.TileBorderColor;
            selectedTile.BorderRightColor = AppTheme.TileBorderColor;
            selectedTile.BorderBottomWidth = 4f;
            selectedTile.BorderTopWidth = 1f;
            selectedTile.BorderLeftWidth = 1f;
            selectedTile.BorderRightWidth = 1f;
            selectedTile.DrawBorder = true;
        }
        else
        {
            // The unselected look restores the normal tile background, sets every border width to
            // zero and stops drawing the border.
            selectedTile.BackColor = AppTheme.BaseLighter;
            selectedTile.BorderBoxStyle = BorderBoxStyle.SingleBorder;
            selectedTile.BorderBottomWidth = 0;
            selectedTile.BorderTopWidth = 0;
            selectedTile.BorderLeftWidth = 0;
            selectedTile.BorderRightWidth = 0;
            selectedTile.DrawBorder = false;
        }
    }

    public static Image AdjustImageOpacity(Image image, float opacity)
    {
        if (image == null) return null;
        Bitmap bitmap = new Bitmap(image.Width, image.Height);
        using (Graphics graphics = Graphics.FromImage(bitmap))
        {
            // A new ColorMatrix starts as the identity, so setting only Matrix33 scales alpha and
            // leaves the colors unchanged; for example, 0.5 halves each pixel's alpha.
            var colorMatrix = new System.Drawing.Imaging.ColorMatrix { Matrix33 = opacity };
            var imageAttributes = new System.Drawing.Imaging.ImageAttributes();
            imageAttributes.SetColorMatrix(colorMatrix, System.Drawing.Imaging.ColorMatrixFlag.Default,
                System.Drawing.Imaging.ColorAdjustType.Bitmap);
            // The source and destination rectangles are the same size, so the image is copied
            // without scaling.
            graphics.DrawImage(
                image,
                new Rectangle(0, 0, bitmap.Width, bitmap.Height),
                0, 0, image.Width, image.Height,
                GraphicsUnit.Pixel,
                imageAttributes
            );
        }
        return bitmap;
    }

}
