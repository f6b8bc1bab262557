/*
 * Wraps a GDI+ Graphics as the IGraphicsEx surface that adornments paint through. It maps the
 * smoothing flag to and from AntiAlias and keeps the last GraphicsRegion set as clip beside the
 * Graphics clip. Paint calls become a fill followed by an outline. FromImage is the only way to
 * build one, and Dispose disposes the wrapped Graphics.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace SysaVo.WinForms.Internal
{
	public sealed class GraphicsEx : IGraphicsEx, IDisposable
	{
		private readonly Graphics graphics;
		private GraphicsRegion clip;

		private GraphicsEx(Graphics graphics)
		{
			this.graphics = graphics;
		}

		public static GraphicsEx FromImage(Image image)
		{
			return new GraphicsEx(Graphics.FromImage(image));
		}

		public Graphics Graphics
		{
			get { return graphics; }
		}

		public SmoothFlags Smooth
		{
			// Only AntiAlias reads back as AntiAlias; any other mode, HighQuality included, reads
			// as None.
			get { return graphics.SmoothingMode == SmoothingMode.AntiAlias ? SmoothFlags.AntiAlias : SmoothFlags.None; }
			set { graphics.SmoothingMode = (value & SmoothFlags.AntiAlias) != 0 ? SmoothingMode.AntiAlias : SmoothingMode.None; }
		}

		public string ExtraClass { get; set; }

		public GraphicsRegion Clip
		{
			get { return clip; }
			set
			{
				// The wrapper is kept so the getter returns the very object that was set, and null
				// clears the Graphics clip.
				clip = value;
				if (value == null)
					graphics.ResetClip();
				else
					graphics.Clip = value.Region;
			}
		}

		public GraphicsRegion CreateRegion(GraphicsPath path)
		{
			return new GraphicsRegion(new Region(path));
		}

		public void PaintPath(Brush brush, Pen pen, GraphicsPath path)
		{
			if (brush != null)
				graphics.FillPath(brush, path);
			if (pen != null)
				graphics.DrawPath(pen, path);
		}

		public void PaintRectangle(Brush brush, Pen pen, Rectangle r)
		{
			// Casting X to float selects the float overload, and the other ints widen along with
			// it.
			PaintRectangle(brush, pen, (float)r.X, r.Y, r.Width, r.Height);
		}

		public void PaintRectangle(Brush brush, Pen pen, int x, int y, int width, int height)
		{
			PaintRectangle(brush, pen, (float)x, y, width, height);
		}

		public void PaintRectangle(Brush brush, Pen pen, float x, float y, float width, float height)
		{
			if (brush != null)
				graphics.FillRectangle(brush, x, y, width, height);
			if (pen != null)
				graphics.DrawRectangle(pen, x, y, width, height);
		}

		public void PaintRectangles(Brush brush, Pen pen, Rectangle[] rects)
		{
			foreach (Rectangle r in rects)
				PaintRectangle(brush, pen, r);
		}

		public void DrawImage(Image image, int x, int y)
		{
			// Passing the image's own size draws it at its pixel size, whatever resolution the
			// image records.
			graphics.DrawImage(image, x, y, image.Width, image.Height);
		}

		public void DrawImage(Image image, int x, int y, Rectangle srcRect)
		{
			// Draws srcRect unscaled, with its top left corner at x, y.
			graphics.DrawImage(image, new Rectangle(x, y, srcRect.Width, srcRect.Height), srcRect, GraphicsUnit.Pixel);
		}

		public void DrawImage(Image image, RectangleF destRect)
		{
			graphics.DrawImage(image, destRect);
		}

		public void DrawImage(Image image, Rectangle destRect, int srcX, int srcY, int srcWidth, int srcHeight, GraphicsUnit unit, ImageAttributes attributes)
		{
			// The three-point form scales both axes alike on every GDI+; the rectangle form leaves
			// one axis unscaled under libgdiplus when only the other one stretches.
			Point[] dest = { destRect.Location, new Point(destRect.Right, destRect.Top), new Point(destRect.Left, destRect.Bottom) };
			// A null attributes argument is passed on as null, so the image is drawn without
			// colour adjustment.
			graphics.DrawImage(image, dest, new Rectangle(srcX, srcY, srcWidth, srcHeight), unit, attributes == null ? null : attributes.Attributes);
		}

		public void Dispose()
		{
			graphics.Dispose();
		}
	}
}
