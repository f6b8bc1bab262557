using System.Drawing;

namespace ChartFX.WinForms.Adornments.Internal
{
	public interface IBackgroundAdornmentPainter
	{
		/// <summary>
		/// The brush that paints the background in r, or null; outer, when not null, is painted
		/// first. The caller disposes both.
		/// </summary>
		Brush BuildBrush(Rectangle r, ref AdornmentInfo adornmentInfo, ref PaintInfo paintInfo, out Brush outer);
	}
}
