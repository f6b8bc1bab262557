/*
 * Paints the background of an adornment area and classifies dock areas as horizontal or vertical.
 * The first PaintBackground overload builds a PaintInfo from the graphics wrapper and the
 * adornment's host, then hands it to the second overload. That overload lets the adornment draw
 * first. Only if the adornment does not report painting does it fill with a solid colour, using
 * the clipping path when one is set and the rectangle otherwise.
 */
using System.Drawing ;
using System.Drawing.Drawing2D ;
using ChartFX.WinForms.Adornments ;
using SysaVo.WinForms.Internal ;

namespace ChartFX.WinForms.Adornments.Internal {
	/// <summary>
	/// Static utility methods to use by all adornment representation classes
	/// </summary>
	public static class  AdornmentUtils {
		public static void  PaintBackground(IGraphicsEx gx, ref Rectangle r, IAdornment adornmentBack, Color clr) {
			//Create the adornment description addornmentInfo and then convert it to an PaintInfo object
			PaintInfo	paintInfo = new PaintInfo() ;
			paintInfo.gx = gx ;

			paintInfo.adornmentInfo.host = adornmentBack!=null ? adornmentBack.Host : null ;

			PaintBackground(ref paintInfo, ref r, adornmentBack, clr) ;
		}
		public static void  PaintBackground(ref PaintInfo paintInfo, ref Rectangle r, IAdornment adornmentBack, Color clr) {
			Brush	brush ;

			// The adornment gets the first chance. When its result includes the Paint flag, it has
			// drawn the background itself and the solid fill is skipped. Draw takes r and
			// paintInfo by reference, so it may change both.
			if (adornmentBack!=null && (adornmentBack.Draw(AdornmentItem.Background, paintInfo.gx, ref r, ref paintInfo.adornmentInfo, ref paintInfo) & AdornmentFlags.Paint)!=0) {
			}
			else if (paintInfo.clippingPath!=null) {
				brush = new SolidBrush(clr) ;
				SmoothingMode	smoothingMode = paintInfo.gx.Graphics.SmoothingMode ;
				// Anti-aliasing smooths the path's curved edges. The caller's mode is saved before
				// and restored after, so later drawing is unaffected.
				paintInfo.gx.Graphics.SmoothingMode = SmoothingMode.AntiAlias ;
				paintInfo.gx.PaintPath(brush, null, paintInfo.clippingPath) ;
				paintInfo.gx.Graphics.SmoothingMode = smoothingMode ;
				brush.Dispose() ;
			}
			else {
				brush = new SolidBrush(clr) ;
				paintInfo.gx.PaintRectangle(brush, null, r) ;
				brush.Dispose() ;
			}
		}

		public static bool  IsHorizontal(DockArea area) {
			return area==DockArea.Top || area==DockArea.Bottom ;
		}
		public static bool  IsVertical(DockArea area) {
			return area==DockArea.Left || area==DockArea.Right ;
		}
	}
}
