using System.Drawing;
using System.Drawing.Drawing2D;

namespace SysaVo.WinForms.Internal
{
	/// <summary>
	/// The drawing surface every adornment paints through. A Paint call fills with the brush and
	/// then outlines with the pen; either may be null.
	/// </summary>
	public interface IGraphicsEx
	{
		Graphics Graphics { get; }

		SmoothFlags Smooth { get; set; }

		/// <summary>
		/// A tag naming what is being drawn ("Border", "Background"); drawing ignores it.
		/// </summary>
		string ExtraClass { get; set; }

		/// <summary>
		/// The clip region last set; null removes the clip.
		/// </summary>
		GraphicsRegion Clip { get; set; }

		GraphicsRegion CreateRegion(GraphicsPath path);

		void PaintPath(Brush brush, Pen pen, GraphicsPath path);

		void PaintRectangle(Brush brush, Pen pen, Rectangle r);

		void PaintRectangle(Brush brush, Pen pen, int x, int y, int width, int height);

		void PaintRectangle(Brush brush, Pen pen, float x, float y, float width, float height);

		void PaintRectangles(Brush brush, Pen pen, Rectangle[] rects);

		void DrawImage(Image image, int x, int y);

		void DrawImage(Image image, int x, int y, Rectangle srcRect);

		void DrawImage(Image image, RectangleF destRect);

		void DrawImage(Image image, Rectangle destRect, int srcX, int srcY, int srcWidth, int srcHeight, GraphicsUnit unit, ImageAttributes attributes);
	}
}
