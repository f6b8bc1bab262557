/*
 * Builds a border adornment drawn from tiled border and mask images. The constructor runs
 * LoadState, whose ReadHeader override creates BorderPainter and MaskPainter from the resource
 * images, and only afterwards inspects the loaded flags. Stock borders merge a shared image set
 * into both sheets. Frames are then loaded either for every edge value or just for the sides with
 * non-zero border widths. CreateDescriptor hands the configured object to a TiledImagePainter.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace ChartFX.WinForms.Adornments
{
    internal sealed class SimpleBorderAdornment : AdornmentBase, IDisposable
    {
        private const int EdgeLimit = 26;

        internal AdornmentSheet BorderPainter;
        internal AdornmentSheet MaskPainter;
        /// <summary>
        /// Shared by all instances, and LoadStockImages overwrites both on each stock-flagged
        /// construction.
        /// </summary>
        private static BorderImageSet roundStock;
        private static BorderImageSet squareStock;

        public SimpleBorderAdornment(PropertyReader resources, PropertyReader altResources, PropertyReader gradientResources, string id, string
            sourcePath, Bitmap bitmap)
        {
            // ReadHeader runs inside LoadState, so when the file opens, both painters are set
            // before the flag checks below.
            this.LoadState(gradientResources, id, sourcePath);
            if ((this.Flags & PainterFlags.InternalRectObj) != 0)
            {
                this.Flags |= PainterFlags.ExtractMask | PainterFlags.ExtractBitmaps;
            }
            else if ((this.Flags & (PainterFlags.RoundedRectStock | PainterFlags.PointedRectStock)) != 0)
            {
                LoadStockImages();
                this.Flags |= PainterFlags.ExtractMask | PainterFlags.ExtractBitmaps;
                BorderImageSet stockSet = null;
                // RoundedRectStock wins when both stock bits are set; otherwise the square set is
                // used.
                if ((this.Flags & PainterFlags.RoundedRectStock) != 0)
                {
                    stockSet = roundStock;
                }
                else
                {
                    stockSet = squareStock;
                }
                this.BorderPainter.MergeFrom(stockSet, false);
                this.MaskPainter.MergeFrom(stockSet, true);
            }
            if ((this.Flags & PainterFlags.ExtractBitmaps) != 0)
            {
                // Walks every edge value from OuterTopLeft up to but not including 26.
                for (BorderEdge edge = BorderEdge.OuterTopLeft; (int)edge < EdgeLimit; edge++)
                {
                    this.BorderPainter.LoadFrame(edge, false);
                    this.MaskPainter.LoadFrame(edge, false);
                }
            }
            else
            {
                // Only sides with a non-zero BorderBounds component get a frame. The rectangle
                // holds the four margins, so Width is the right one and Height the bottom one.
                if (this.BorderBounds.Left != 0)
                {
                    this.LoadEdge(BorderEdge.OuterLeft);
                }
                if (this.BorderBounds.Width != 0)
                {
                    this.LoadEdge(BorderEdge.OuterRight);
                }
                if (this.BorderBounds.Top != 0)
                {
                    this.LoadEdge(BorderEdge.OuterTop);
                }
                if (this.BorderBounds.Height != 0)
                {
                    this.LoadEdge(BorderEdge.OuterBottom);
                }
            }
        }

        /// <summary>
        /// Loads a side frame with the true argument. The mask sheet gets the same side only when
        /// MaskScale is set.
        /// </summary>
        private void LoadEdge(BorderEdge edge)
        {
            this.BorderPainter.LoadFrame(edge, true);
            if ((this.Flags & PainterFlags.MaskScale) != 0)
            {
                this.MaskPainter.LoadFrame(edge, true);
            }
        }

        /// <summary>
        /// Reads the two fixed-name images from the open text, turning black mask pixels
        /// transparent. A null sheet from AdornmentSheet.Load becomes an empty sheet, and a missing
        /// mask sheet is built from the border sheet, so the border sheet must be set first.
        /// </summary>
        protected override void ReadHeader(PropertyReader reader)
        {
            Bitmap borderImage = (Bitmap)reader.ReadImage("ImgBorder.bmp");
            Bitmap maskImage = (Bitmap)reader.ReadImage("ImgMask.bmp");
            maskImage.MakeTransparent(Color.Black);
            this.BorderPainter = AdornmentSheet.Load(reader, borderImage);
            if (this.BorderPainter == null)
            {
                this.BorderPainter = new AdornmentSheet();
            }
            this.MaskPainter = AdornmentSheet.Load(reader, maskImage);
            if (this.MaskPainter == null)
            {
                this.MaskPainter = new AdornmentSheet(this.BorderPainter, maskImage);
            }
        }

        /// <summary>
        /// Opens Stock.txt from embedded resources and reads the round set before the square set,
        /// since entries are positional. If the text fails to open, both statics keep their
        /// previous values, and the reader is disposed either way.
        /// </summary>
        private static void LoadStockImages()
        {
            PropertyReader reader = new ResourceSource("Res.", "Stock");
            if (reader.OpenText("Stock.txt"))
            {
                roundStock = new BorderImageSet(reader, "Round");
                squareStock = new BorderImageSet(reader, "Square");
                reader.CloseText();
            }
            reader.Dispose();
        }

        public override void Dispose()
        {
        }

        /// <summary>
        /// Forwards to the public override, so both disposal routes run the same empty body.
        /// </summary>
        void IDisposable.Dispose()
        {
            this.Dispose();
        }

        /// <summary>
        /// FrameColor is set only for a non-empty BackColor. BackColor stays Empty when there is no
        /// BorderColor entry, when the entry is a named colour, or when ParseColor rejects text
        /// such as "1,2", and then FrameColor is left untouched.
        /// </summary>
        public override AdornmentDescriptor CreateDescriptor()
        {
            AdornmentDescriptor descriptor = new TiledImagePainter(this);
            if (this.BackColor.IsEmpty == false)
            {
                descriptor.FrameColor = this.BackColor;
            }
            return descriptor;
        }
    }
}
