/*
 * Paints a sprite-based border by drawing a frame from the secondary sheet through
 * MaskColorAttributes and then, if it has an image, the matching frame from the primary sheet over
 * it. The constructor takes both sheets and the flags from a SimpleBorderAdornment. DrawTile
 * stretches one piece over a rectangle. DrawTiledEdges either stretches an edge's middle slice or
 * repeats its frames and clips the last copy. DrawCorners places secondary frames at the four
 * corners, and AdjustBounds shrinks a rectangle by the edge sizes that GetSize reads from the
 * sheets.
 */
namespace ChartFX.WinForms.Adornments
{
    using System;
    using System.Drawing;

    using ChartFX.WinForms.Adornments.Internal;

    using SysaVo.WinForms.Internal;

    using IGraphicsEx = SysaVo.WinForms.Internal.IGraphicsEx;

    internal sealed class TiledImagePainter : AdornmentDescriptor
    {
        private SimpleBorderAdornment adornment;
        /// <summary>
        /// The primary sheet holds the optional frames drawn on top and the secondary sheet holds
        /// the frames drawn first under the mask attributes; both are indexed by BorderEdge.
        /// </summary>
        internal AdornmentSheet primaryTiles, secondaryTiles;
        /// <summary>
        /// Copied from the adornment when constructed: InternalRectObj is tested in the constructor
        /// and MaskScale in DrawTiledEdges.
        /// </summary>
        internal PainterFlags flags;

        public TiledImagePainter(SimpleBorderAdornment adornment)
            : base(adornment)
        {
            this.adornment = adornment;

            this.primaryTiles = adornment.BorderPainter;
            this.secondaryTiles = adornment.MaskPainter;
            this.flags = adornment.Flags;
            
            // FillRectCorners runs only when InternalRectObj is set.
            if ((flags & PainterFlags.InternalRectObj) != 0)
                this.FillRectCorners(adornment.BorderStyle);
        }

        public override void DrawTile(IGraphicsEx gx, BorderEdge edge, ref Rectangle rect)
        {
            SpriteFrame frame = primaryTiles[edge];
            SpriteFrame mask = secondaryTiles[edge];
            // The secondary frame is drawn first and always, so a primary frame without an image
            // still leaves it visible.
            gx.DrawImage(mask.Image, rect, mask.Bounds.X, mask.Bounds.Y, mask.Bounds.Width, mask.Bounds.Height, GraphicsUnit.Pixel, MaskColorAttributes);

            if (frame.Image != null)
                gx.DrawImage(frame.Image, rect, frame.Bounds.X, frame.Bounds.Y, frame.Bounds.Width, frame.Bounds.Height, GraphicsUnit.Pixel, null);
        }

        public override void DrawTiledEdges(IGraphicsEx gx, BorderEdge edge, ref Rectangle rect, int tileCount, bool horizontal)
        {
            SpriteFrame frame = primaryTiles[edge];
            SpriteFrame mask = secondaryTiles[edge];
            Rectangle frameRect = frame.Bounds;
            Rectangle maskRect = mask.Bounds;
            bool tileMask = false;

            // the mask is either repeated together with the frame or stretched over the whole edge
            if (((flags & PainterFlags.MaskScale) != 0) && (tileCount != 0))
            {
                tileMask = true;
            }
            else if (horizontal)
            {
                // One source pixel is skipped at each end along the edge: a 10-pixel-wide frame at
                // X=20 is read from X=21 with width 8.
                gx.DrawImage(mask.Image, rect, maskRect.X + 1, maskRect.Y, maskRect.Width - 2, maskRect.Height,
                    GraphicsUnit.Pixel, MaskColorAttributes);
            }
            else
            {
                gx.DrawImage(mask.Image, rect, maskRect.X, maskRect.Y + 1, maskRect.Width, maskRect.Height - 2,
                    GraphicsUnit.Pixel, MaskColorAttributes);
            }

            // tileCount is only tested against zero; zero means the primary frame is stretched
            // too, with the same one-pixel inset as the stretched secondary frame.
            if (tileCount == 0)
            {
                if (frame.Image == null)
                    return;

                if (horizontal)
                    gx.DrawImage(frame.Image, rect, frameRect.X + 1, frameRect.Y, frameRect.Width - 2, frameRect.Height,
                        GraphicsUnit.Pixel, null);
                else
                    gx.DrawImage(frame.Image, rect, frameRect.X, frameRect.Y + 1, frameRect.Width, frameRect.Height - 2,
                        GraphicsUnit.Pixel, null);
                return;
            }

            int iX = rect.Left;
            int iY = rect.Top;
            // Every copy is drawn into a rectangle with the primary frame's size, and the position
            // steps by the size of the frame being drawn.
            Rectangle tileRect = new Rectangle(iX, iY, frameRect.Width, frameRect.Height);
            int limit;

            if (horizontal)
            {
                if (tileMask)
                {
                    // limit is the last start at which a whole copy still fits: with Left 0, Right
                    // 25 and width 10, copies go at 0 and 10, the loop stops at 20, and the
                    // remaining 5 pixels form the truncated piece.
                    limit = rect.Right - maskRect.Width;
                    while (iX <= limit)
                    {
                        gx.DrawImage(mask.Image, tileRect, maskRect.X, maskRect.Y, maskRect.Width, maskRect.Height,
                            GraphicsUnit.Pixel, MaskColorAttributes);
                        tileRect.X += maskRect.Width;
                        iX += maskRect.Width;
                    }

                    // truncated last piece
                    if (iX < rect.Right)
                    {
                        // The truncated piece copies the leading part of the source frame without
                        // scaling it.
                        tileRect.Width = rect.Right - iX;
                        gx.DrawImage(mask.Image, tileRect, maskRect.X, maskRect.Y, tileRect.Width, maskRect.Height,
                            GraphicsUnit.Pixel, MaskColorAttributes);
                    }

                    // The position is reset so the primary pass starts again at the start of the
                    // edge and covers the secondary copies.
                    iX = rect.Left;
                    tileRect = new Rectangle(iX, iY, frameRect.Width, frameRect.Height);
                }

                // Without a primary image, the edge shows only the secondary frames.
                if (frame.Image == null)
                    return;

                limit = rect.Right - frameRect.Width;
                while (iX <= limit)
                {
                    gx.DrawImage(frame.Image, tileRect, frameRect.X, frameRect.Y, frameRect.Width, frameRect.Height,
                        GraphicsUnit.Pixel, null);
                    tileRect.X += frameRect.Width;
                    iX += frameRect.Width;
                }

                // truncated last piece
                if (iX < rect.Right)
                {
                    tileRect.Width = rect.Right - iX;
                    gx.DrawImage(frame.Image, tileRect, frameRect.X, frameRect.Y, tileRect.Width, frameRect.Height,
                        GraphicsUnit.Pixel, null);
                }
                return;
            }

            // Vertical edges follow the horizontal steps along Y, using heights and rect.Bottom.
            if (tileMask)
            {
                limit = rect.Bottom - maskRect.Height;
                while (iY <= limit)
                {
                    gx.DrawImage(mask.Image, tileRect, maskRect.X, maskRect.Y, maskRect.Width, maskRect.Height,
                        GraphicsUnit.Pixel, MaskColorAttributes);
                    tileRect.Y += maskRect.Height;
                    iY += maskRect.Height;
                }

                // truncated last piece
                if (iY < rect.Bottom)
                {
                    tileRect.Height = rect.Bottom - iY;
                    gx.DrawImage(mask.Image, tileRect, maskRect.X, maskRect.Y, maskRect.Width, tileRect.Height,
                        GraphicsUnit.Pixel, MaskColorAttributes);
                }

                iY = rect.Top;
                tileRect = new Rectangle(iX, iY, frameRect.Width, frameRect.Height);
            }

            if (frame.Image == null)
                return;

            limit = rect.Bottom - frameRect.Height;
            while (iY <= limit)
            {
                gx.DrawImage(frame.Image, tileRect, frameRect.X, frameRect.Y, frameRect.Width, frameRect.Height,
                    GraphicsUnit.Pixel, null);
                tileRect.Y += frameRect.Height;
                iY += frameRect.Height;
            }

            // truncated last piece
            if (iY < rect.Bottom)
            {
                tileRect.Height = rect.Bottom - iY;
                gx.DrawImage(frame.Image, tileRect, frameRect.X, frameRect.Y, frameRect.Width, tileRect.Height,
                    GraphicsUnit.Pixel, null);
            }
        }

        /// <summary>
        /// point is the outer corner; for right and bottom corners it is moved back by the frame
        /// size so the frame ends at that corner instead of starting there.
        /// </summary>
        private void DrawCorner(IGraphicsEx gx, BorderEdge corner, Point point, ImageAttributes mask)
        {
            SpriteFrame frame = secondaryTiles[corner];
            Rectangle maskR = frame.Bounds;

            if ((corner & BorderEdge.Right) != 0)
            {
                point.X -= maskR.Width;
            }

            if ((corner & BorderEdge.Bottom) != 0)
            {
                point.Y -= maskR.Height;
            }

            // The corner is drawn at its native pixel size, never stretched, and only the
            // secondary sheet is used.
            gx.DrawImage(frame.Image, new Rectangle(point, maskR.Size), maskR.X, maskR.Y, maskR.Width, maskR.Height, GraphicsUnit.Pixel, mask);
        }

        /// <summary>
        /// Left and top corners are placed at 0 rather than at rect.Left or rect.Top. The
        /// attributes built from clrExternal are shared by the four draws and disposed afterwards.
        /// </summary>
        public override void DrawCorners(ref PaintInfo info, ref Rectangle rect)
        {
            ImageAttributes mask = AdornmentDescriptor.CreateMaskAttributes(info.adornmentInfo.clrExternal);
            IGraphicsEx gx = info.gx;
            DrawCorner(gx, BorderEdge.TopLeft, new Point(0, 0), mask);
            DrawCorner(gx, BorderEdge.TopRight, new Point(rect.Right, 0), mask);
            DrawCorner(gx, BorderEdge.BottomLeft, new Point(0, rect.Bottom), mask);
            DrawCorner(gx, BorderEdge.BottomRight, new Point(rect.Right, rect.Bottom), mask);
            mask.Dispose();
        }

        /// <summary>
        /// When the base call returns false, r is shrunk by the four edge sizes; the method returns
        /// true either way. Example: r (0,0,100,80) with top 5, bottom 7, left 3, right 4 becomes
        /// (3,5,93,68).
        /// </summary>
        public override bool AdjustBounds(ref Rectangle r, bool bGetForLabel, AdornmentBase bb)
        {
            if (!base.AdjustBounds(ref r, bGetForLabel, bb))
            {
                Size top = GetSize(BorderEdge.Top);
                Size bottom = GetSize(BorderEdge.Bottom);
                Size left = GetSize(BorderEdge.Left);
                Size right = GetSize(BorderEdge.Right);

                r.Y += top.Height;
                r.Height -= top.Height + bottom.Height;
                r.X += left.Width;
                r.Width -= left.Width + right.Width;
            }

            return true;
        }

        public override Size GetSize(BorderEdge edge)
        {
            // When the primary sheet has bounds, sizes are read from the secondary sheet;
            // otherwise they are read from the primary sheet.
            AdornmentSheet sheet = primaryTiles.HasBounds ? secondaryTiles : primaryTiles;

            // Edges with any bit of 0x1F set return their own frame size; if the chosen sheet's
            // frame has no image, the secondary sheet's frame supplies the size.
            if (((int)edge & 0x1F) != 0)
            {
                SpriteFrame frame = sheet[edge];
                if (frame.Image != null)
                    return frame.Bounds.Size;

                return secondaryTiles[edge].Bounds.Size;
            }

            BorderEdge head;
            BorderEdge tail;

            // The other edges take their thickness from the two cap frames at their ends.
            switch (edge)
            {
                case BorderEdge.Top:
                    head = BorderEdge.TopLeftCap;
                    tail = BorderEdge.TopRightCap;
                    break;
                case BorderEdge.Title:
                    head = BorderEdge.TitleStart;
                    tail = BorderEdge.TitleEnd;
                    break;
                case BorderEdge.Bottom:
                    head = BorderEdge.BottomLeftCap;
                    tail = BorderEdge.BottomRightCap;
                    break;
                case BorderEdge.Left:
                    head = BorderEdge.TopLeftCap;
                    tail = BorderEdge.BottomLeftCap;
                    break;
                case BorderEdge.Right:
                    head = BorderEdge.TopRightCap;
                    tail = BorderEdge.BottomRightCap;
                    break;
                // Any edge not listed has no size.
                default:
                    return new Size(0, 0);
            }

            Size sizeHead = sheet[head].Bounds.Size;
            Size sizeTail = sheet[tail].Bounds.Size;

            // Each dimension takes the larger cap: a head of 6x4 and a tail of 5x9 give 6x9.
            return new Size(Math.Max(sizeHead.Width, sizeTail.Width), Math.Max(sizeHead.Height, sizeTail.Height));
        }
    }
}
