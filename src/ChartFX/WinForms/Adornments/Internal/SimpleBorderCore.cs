/*
 * Draws bevelled one-pixel borders from a single base color and shrinks a rectangle by the space
 * those borders take. DrawEdge derives four shades from the base color, then paints the outer and
 * inner rings through DrawOuterBorder and DrawInnerBorder, which pick the colors for each side and
 * hand them to PaintBorderRectangles. After painting, each ring helper calls CalcEdge to move the
 * working rectangle inward, so the next ring or fill lands inside it. The two ring helpers still
 * shrink the rectangle when no graphics object is given, they just skip painting.
 */
using System;
using System.Drawing;
using System.Xml.Serialization;

using SysaVo.WinForms.Internal;

namespace ChartFX.WinForms.Adornments.Internal
{
	public struct SimpleBorderCore
	{
		public static void CalcEdge(ref Rectangle r, BorderCoreType wEdge, BorderCoreFlag wFlags, bool bFlat)
		{
			// dx is one pixel for each ring type present, so 0, 1 or 2; with both rings and Rect,
			// (0,0,100,50) becomes (2,2,96,46).
			int dx = 0;
			if ((wEdge & BorderCoreType.Outer) != 0)
				dx++;
			if ((wEdge & BorderCoreType.Inner) != 0)
				dx++;

			// Rect must have all its bits set to take this branch, and then every side moves
			// inward equally.
			if ((wFlags & BorderCoreFlag.Rect) == BorderCoreFlag.Rect)
			{
				r.Inflate(-dx, -dx);
				return;
			}

			if ((wFlags & BorderCoreFlag.Left) != 0)
			{
				r.X += dx;
				r.Width -= dx;
			}
			if ((wFlags & BorderCoreFlag.Top) != 0)
			{
				r.Y += dx;
				r.Height -= dx;
			}
			// Flat edges only give up space on the left and top sides.
			if ((wEdge & BorderCoreType.Flat) != 0)
				return;

			if ((wFlags & BorderCoreFlag.Right) != 0)
			{
				// With bFlat the rectangle slides right instead of only narrowing; both callers in
				// this file pass false.
				if (bFlat)
					r.X += dx;
				r.Width -= dx;
			}
			if ((wFlags & BorderCoreFlag.Bottom) != 0)
			{
				if (bFlat)
					r.Y += dx;
				r.Height -= dx;
			}
		}

		internal static void DrawOuterBorder(IGraphicsEx gx, ref Rectangle rect, BorderCoreType edge, BorderCoreFlag flags, Color face,
							   Color shadow, Color darkShadow, Color highlight, Color light)
		{
			Color topLeft, bottomRight;
			// Raised is tested before sunken, so a value holding both bits gets the raised colors.
			if ((edge & BorderCoreType.RaisedOuter) == BorderCoreType.RaisedOuter)
			{
				topLeft = highlight;
				bottomRight = darkShadow;
			}
			else if ((edge & BorderCoreType.SunkenOuter) == BorderCoreType.SunkenOuter)
			{
				topLeft = shadow;
				bottomRight = highlight;
			}
			else
			{
				if ((edge & BorderCoreType.DarkOuter) == BorderCoreType.DarkOuter)
					topLeft = shadow;
				else if ((edge & BorderCoreType.LightOuter) == BorderCoreType.LightOuter)
					topLeft = highlight;
				else
					topLeft = face;
				// Dark, light and plain outer rings use one color on all sides.
				bottomRight = topLeft;
			}

			if (gx != null)
				PaintBorderRectangles(gx, rect, topLeft, bottomRight, flags, edge);

			CalcEdge(ref rect, BorderCoreType.Outer, flags, false);
		}

		internal static void DrawInnerBorder(IGraphicsEx gx, ref Rectangle rect, BorderCoreType edge, BorderCoreFlag flags, Color face,
							   Color shadow, Color darkShadow, Color highlight, Color light)
		{
			Color topLeft, bottomRight;
			if ((edge & BorderCoreType.RaisedInner) == BorderCoreType.RaisedInner)
			{
				// Under a raised outer ring the inner ring uses the softer light shade, so the two
				// rings stay distinct.
				if ((edge & BorderCoreType.RaisedOuter) == BorderCoreType.RaisedOuter)
					topLeft = light;
				else
					topLeft = highlight;
				bottomRight = shadow;
			}
			else
			{
				// Any edge without RaisedInner is painted as a sunken inner ring.
				topLeft = darkShadow;
				if ((edge & BorderCoreType.SunkenOuter) == BorderCoreType.SunkenOuter)
					bottomRight = light;
				else
					bottomRight = highlight;
			}

			if (gx != null)
				PaintBorderRectangles(gx, rect, topLeft, bottomRight, flags, edge);

			CalcEdge(ref rect, BorderCoreType.Inner, flags, false);
		}

		public static void DrawEdge(IGraphicsEx gx, ref Rectangle rSrc, BorderCoreType wEdge, BorderCoreFlag wFlags, Color clr, bool bForceSystem)
		{
			Color shadow, darkShadow, highlight, light;
			GetEdgeColors(clr, out shadow, out darkShadow, out highlight, out light);
			// Work on a copy; the caller's rectangle changes only when Adjust is set.
			Rectangle rectangle = rSrc;

			if ((wFlags & BorderCoreFlag.Swap) != 0)
			{
				// Swap paints the inner ring first.
				if ((wEdge & BorderCoreType.Inner) != 0)
				{
					if ((wEdge & BorderCoreType.Outer) != 0)
					{
						// With both rings, one pixel is trimmed from each end along the painted
						// side so the inner ring fits within the outer one; it is restored before
						// the outer ring paints.
						if ((wFlags & BorderCoreFlag.Left) != 0)
							rectangle.Inflate(0, -1);
						else
							rectangle.Inflate(-1, 0);
					}

					DrawInnerBorder(gx, ref rectangle, wEdge, wFlags, clr, shadow, darkShadow, highlight, light);

					if ((wEdge & BorderCoreType.Outer) != 0)
					{
						if ((wFlags & BorderCoreFlag.Left) != 0)
							rectangle.Inflate(0, 1);
						else
							rectangle.Inflate(1, 0);
					}
				}

				if ((wEdge & BorderCoreType.Outer) != 0)
					DrawOuterBorder(gx, ref rectangle, wEdge, wFlags, clr, shadow, darkShadow, highlight, light);
			}
			else
			{
				if ((wEdge & BorderCoreType.Outer) != 0)
					DrawOuterBorder(gx, ref rectangle, wEdge, wFlags, clr, shadow, darkShadow, highlight, light);

				if ((wEdge & BorderCoreType.Inner) != 0)
					DrawInnerBorder(gx, ref rectangle, wEdge, wFlags, clr, shadow, darkShadow, highlight, light);
			}

			// Fills whatever is left inside the rings with the base color.
			if ((wFlags & BorderCoreFlag.Middle) != 0)
			{
				Brush brush = new SolidBrush(clr);
				gx.ExtraClass = "Background";
				gx.PaintRectangle(brush, null, rectangle);
				gx.ExtraClass = null;
				brush.Dispose();
			}

			if ((wFlags & BorderCoreFlag.Adjust) != 0)
				rSrc = rectangle;
		}

		internal static void PaintBorderRectangles(IGraphicsEx gx, Rectangle rect, Color topLeftColor, Color bottomRightColor, BorderCoreFlag flags, BorderCoreType edge)
		{
			Brush topLeftBrush = new SolidBrush(topLeftColor);
			Brush bottomRightBrush = new SolidBrush(bottomRightColor);
			int left = rect.X;
			int top = rect.Y;
			// Right and Bottom are exclusive, so this gives the last pixel inside; X=10 and
			// Width=20 give right=29 and width=19.
			int right = rect.Right - 1;
			int bottom = rect.Bottom - 1;
			int width = rect.Width - 1;
			int height = rect.Height - 1;
			gx.ExtraClass = "Border";

			if ((flags & BorderCoreFlag.Rect) == BorderCoreFlag.Rect)
			{
				gx.PaintRectangle(topLeftBrush, null, left, top, 1, height);
				gx.PaintRectangle(topLeftBrush, null, left, top, width, 1);
				gx.PaintRectangle(bottomRightBrush, null, right, top, 1, height);
				// One pixel wider than the top line so it also covers the corner at right, bottom.
				gx.PaintRectangle(bottomRightBrush, null, left, bottom, width + 1, 1);
			}
			else
			{
				if ((flags & BorderCoreFlag.Left) != 0)
				{
					// Swap moves this line to the opposite side while keeping the top-left color.
					if ((flags & BorderCoreFlag.Swap) != 0)
					{
						int temp = left;
						left = right;
						right = temp;
					}
					gx.PaintRectangle(topLeftBrush, null, left, top, 1, height);
				}

				if ((flags & BorderCoreFlag.Top) != 0)
				{
					if ((flags & BorderCoreFlag.Swap) != 0)
					{
						int temp = top;
						top = bottom;
						bottom = temp;
					}
					gx.PaintRectangle(topLeftBrush, null, left, top, width, 1);
				}

				// Flat edges skip the bottom-right color entirely.
				if ((edge & BorderCoreType.Flat) == 0)
				{
					if ((flags & BorderCoreFlag.Right) != 0)
						gx.PaintRectangle(bottomRightBrush, null, right, top, 1, height);

					if ((flags & BorderCoreFlag.Bottom) != 0)
						gx.PaintRectangle(bottomRightBrush, null, left, bottom, width + 1, 1);
				}
			}

			gx.ExtraClass = null;
			topLeftBrush.Dispose();
			bottomRightBrush.Dispose();
		}

		private static void GetShadowColors(Color baseColor, out Color shadow, out Color darkShadow)
		{
			// Adding 1 first lets 255 scale to exact values: 256*3/4=192 and 256/2=128, while 0
			// still gives 0.
			int r = baseColor.R + 1;
			int g = baseColor.G + 1;
			int b = baseColor.B + 1;
			shadow = Color.FromArgb(r * 3 / 4, g * 3 / 4, b * 3 / 4);
			darkShadow = Color.FromArgb(r / 2, g / 2, b / 2);
		}

		private static void GetLightColors(Color baseColor, out Color highlight, out Color light)
		{
			int r = baseColor.R;
			int g = baseColor.G;
			int b = baseColor.B;
			// Highlight adds a third and light a seventh, each capped at 255; a channel of 200
			// gives 255 and 228.
			highlight = Color.FromArgb(Math.Min(255, r + r / 3), Math.Min(255, g + g / 3), Math.Min(255, b + b / 3));
			light = Color.FromArgb(Math.Min(255, r + r / 7), Math.Min(255, g + g / 7), Math.Min(255, b + b / 7));
		}

		private static void GetEdgeColors(Color baseColor, out Color shadow, out Color darkShadow, out Color highlight, out Color light)
		{
			GetShadowColors(baseColor, out shadow, out darkShadow);
			GetLightColors(baseColor, out highlight, out light);
		}
	}
}
