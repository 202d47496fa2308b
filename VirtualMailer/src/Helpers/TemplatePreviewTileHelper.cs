/*
 * Turns email template preview images into square picture tiles for a Telerik RadListView in icon
 * view. ConfigureListView prepares the list, and CreateListViewItem builds one item per template.
 * ApplyVisualStyle then styles each visual item so only the image shows, with a fill and border
 * that depend on selection. Before display, NormalizePreviewBytes locates the non-background
 * content of the preview, crops a square from it and scales that square to a 600×600 PNG;
 * CreateTilePreviewImage decodes the result into a Bitmap. A failure in the image path falls back
 * to the original bytes or to no image instead of throwing.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Telerik.WinControls.Primitives;
using Telerik.WinControls.UI;

namespace VirtualMailer.Helpers
{
    internal static class TemplatePreviewTileHelper
    {
        /// <summary>
        /// This is kept internal so other code can size things to match the 200×200 tile.
        /// </summary>
        internal static readonly Size TileItemSize = new Size(200, 200);
        private static readonly Padding TilePadding = new Padding(20, 0, 20, 0);
        private static readonly Color SelectedBorderColor = Color.FromArgb(0x99, 0xD1, 0xFF);
        /// <summary>
        /// This is the largest per-channel difference, on the 0–255 scale, at which a pixel still
        /// counts as background.
        /// </summary>
        private const int BackgroundTolerance = 10;
        /// <summary>
        /// This is the side length in pixels of every normalized preview.
        /// </summary>
        private const int NormalizedPreviewSize = 600;

        internal static void ConfigureListView(RadListView listView, bool multiSelect)
        {
            if (listView == null)
            {
                return;
            }

            listView.ViewType = ListViewType.IconsView;
            listView.ItemSize = TileItemSize;
            listView.AllowEdit = false;
            listView.AllowRemove = false;
            listView.ShowCheckBoxes = false;
            listView.MultiSelect = multiSelect;
        }

        internal static ListViewDataItem CreateListViewItem(Template template)
        {
            if (template == null)
            {
                throw new ArgumentNullException(nameof(template));
            }

            // The template's ID goes in Value and the template itself in Tag, so selection
            // handlers can get either back. The text is a single space, and ApplyVisualStyle hides
            // text in any case.
            return new ListViewDataItem
            {
                Text = " ",
                Value = template.ID,
                Tag = template,
                Image = CreateTilePreviewImage(template.PreviewImage)
            };
        }

        internal static void ApplyVisualStyle(BaseListViewVisualItem visualItem)
        {
            if (visualItem == null)
            {
                return;
            }

            // With one color the fill is solid BackColor, with no gradient.
            visualItem.NumberOfColors = 1;
            visualItem.Padding = TilePadding;
            visualItem.ImageLayout = ImageLayout.Zoom;
            visualItem.ImageAlignment = ContentAlignment.MiddleCenter;
            visualItem.TextAlignment = ContentAlignment.MiddleCenter;
            visualItem.TextImageRelation = TextImageRelation.Overlay;
            visualItem.DrawText = false;
            visualItem.ForeColor = Color.Transparent;
            visualItem.Text = " ";
            visualItem.DrawFill = true;
            visualItem.DrawBorder = true;

            // Collapsing the text primitives, rather than only blanking them, stops them from
            // taking layout space, so the image can fill the tile.
            foreach (TextPrimitive textPrimitive in visualItem.GetChildrenByType(typeof(TextPrimitive)).OfType<TextPrimitive>())
            {
                textPrimitive.Text = string.Empty;
                textPrimitive.Visibility = Telerik.WinControls.ElementVisibility.Collapsed;
            }

            // The colors follow Selected at the time of the call, so they stay current only if
            // this method runs again whenever the item's selection changes.
            if (visualItem.Selected)
            {
                visualItem.BackColor = VirtualMailer.Classes.AppTheme.TemplateTileSelectedBackColor;
                visualItem.BorderColor = SelectedBorderColor;
                visualItem.BorderWidth = 2f;
            }
            else
            {
                visualItem.BackColor = VirtualMailer.Classes.AppTheme.TemplateTileBackColor;
                visualItem.BorderColor = Color.LightGray;
                visualItem.BorderWidth = 1f;
            }
        }

        /// <summary>
        /// Null or empty input is returned as is. Otherwise the square's side is the shorter side
        /// of the content bounds. The square is centered horizontally on the content and aligned to
        /// the content's top edge. Example: content at (50,200) measuring 700×300 gives side 300,
        /// cropX = 50 + (700−300)/2 = 250 and cropY = 200. That 300×300 region is then scaled up to
        /// 600×600.
        /// </summary>
        internal static byte[] NormalizePreviewBytes(byte[] previewBytes)
        {
            if (previewBytes == null || previewBytes.Length == 0)
            {
                return previewBytes;
            }

            try
            {
                using (MemoryStream sourceStream = new MemoryStream(previewBytes))
                using (Image sourceImage = Image.FromStream(sourceStream))
                using (Bitmap sourceBitmap = new Bitmap(sourceImage))
                {
                    Rectangle contentBounds = GetContentBounds(sourceBitmap);
                    int squareSize = Math.Min(contentBounds.Width, contentBounds.Height);
                    // If the content bounds have no usable size, the shorter side of the whole
                    // bitmap is used. If that is also zero, the input bytes are returned
                    // unchanged.
                    if (squareSize <= 0)
                    {
                        squareSize = Math.Min(sourceBitmap.Width, sourceBitmap.Height);
                    }

                    if (squareSize <= 0)
                    {
                        return previewBytes;
                    }

                    int cropX = contentBounds.X + Math.Max(0, (contentBounds.Width - squareSize) / 2);
                    int cropY = contentBounds.Y;
                    // These two clamps pull the square back inside the bitmap if it would run past
                    // the right or bottom edge.
                    if (cropX + squareSize > sourceBitmap.Width)
                    {
                        cropX = Math.Max(0, sourceBitmap.Width - squareSize);
                    }
                    if (cropY + squareSize > sourceBitmap.Height)
                    {
                        cropY = Math.Max(0, sourceBitmap.Height - squareSize);
                    }

                    Rectangle cropBounds = new Rectangle(cropX, cropY, squareSize, squareSize);
                    // This reads the same top-left pixel that GetContentBounds treats as
                    // background. Clearing the output with it makes transparent source pixels show
                    // as that color rather than as transparency.
                    Color backgroundColor = sourceBitmap.GetPixel(0, 0);

                    using (Bitmap outputBitmap = new Bitmap(NormalizedPreviewSize, NormalizedPreviewSize))
                    using (Graphics graphics = Graphics.FromImage(outputBitmap))
                    {
                        graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                        graphics.SmoothingMode = SmoothingMode.HighQuality;
                        graphics.PixelOffsetMode = PixelOffsetMode.HighQuality;
                        graphics.Clear(backgroundColor);
                        // Both the source and destination rectangles are square, so the scaling
                        // keeps the aspect ratio.
                        graphics.DrawImage(sourceBitmap,
                            new Rectangle(0, 0, NormalizedPreviewSize, NormalizedPreviewSize),
                            cropBounds,
                            GraphicsUnit.Pixel);

                        using (MemoryStream outputStream = new MemoryStream())
                        {
                            // The output is always PNG, whatever format the input bytes were in.
                            outputBitmap.Save(outputStream, ImageFormat.Png);
                            return outputStream.ToArray();
                        }
                    }
                }
            }
            catch
            {
                // Any decode or drawing error, including bytes that are not an image at all,
                // returns the input unchanged. Callers therefore receive either a normalized PNG
                // or the original bytes.
                return previewBytes;
            }
        }

        /// <summary>
        /// This returns null when there are no bytes or they cannot be decoded, and the tile then
        /// has no picture.
        /// </summary>
        private static Image CreateTilePreviewImage(byte[] previewBytes)
        {
            byte[] normalizedBytes = NormalizePreviewBytes(previewBytes);
            if (normalizedBytes == null || normalizedBytes.Length == 0)
            {
                return null;
            }

            try
            {
                using (MemoryStream memoryStream = new MemoryStream(normalizedBytes))
                using (Image previewImage = Image.FromStream(memoryStream))
                {
                    // A GDI+ image loaded from a stream needs that stream for its whole lifetime.
                    // Copying it into a new Bitmap lets the stream and the decoded image be
                    // disposed here.
                    return new Bitmap(previewImage);
                }
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Every pixel is read with GetPixel, and the method returns the smallest rectangle holding
        /// all pixels that are not background. Example: on a 4×4 image whose only content pixels
        /// are at (1,2) and (3,1), the result is x=1, y=1, width 3, height 2. An image that is
        /// entirely background returns the full bitmap.
        /// </summary>
        private static Rectangle GetContentBounds(Bitmap bitmap)
        {
            Color background = bitmap.GetPixel(0, 0);
            int left = bitmap.Width;
            int top = bitmap.Height;
            int right = -1;
            int bottom = -1;

            for (int y = 0; y < bitmap.Height; y++)
            {
                for (int x = 0; x < bitmap.Width; x++)
                {
                    Color pixel = bitmap.GetPixel(x, y);
                    if (IsBackgroundPixel(pixel, background))
                    {
                        continue;
                    }

                    if (x < left) left = x;
                    if (y < top) top = y;
                    if (x > right) right = x;
                    if (y > bottom) bottom = y;
                }
            }

            if (right < 0 || bottom < 0)
            {
                return new Rectangle(0, 0, bitmap.Width, bitmap.Height);
            }

            return new Rectangle(left, top, right - left + 1, bottom - top + 1);
        }

        /// <summary>
        /// Only red, green and blue are compared; alpha is ignored. Example: against a background
        /// of (255,255,255), the pixel (246,250,255) differs by 9, 5 and 0 and counts as
        /// background, while 244 in any channel (a difference of 11) counts as content.
        /// </summary>
        private static bool IsBackgroundPixel(Color pixel, Color background)
        {
            return Math.Abs(pixel.R - background.R) <= BackgroundTolerance &&
                   Math.Abs(pixel.G - background.G) <= BackgroundTolerance &&
                   Math.Abs(pixel.B - background.B) <= BackgroundTolerance;
        }
    }
}
