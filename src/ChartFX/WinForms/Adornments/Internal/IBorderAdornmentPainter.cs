using System.Drawing;

using SysaVo.WinForms.Internal;

namespace ChartFX.WinForms.Adornments.Internal
{
	public interface IBorderAdornmentPainter
	{
		void FillOutsideMargin(IGraphicsEx gx, PaintInfo paintInfo, Rectangle rectMargin);

		/// <summary>
		/// Sets paintInfo.clippingPath to the shape inside the border, or leaves it.
		/// </summary>
		void GetClippingPath(IGraphicsEx gx, AdornmentItem item, ref PaintInfo paintInfo, Rectangle rect);
	}
}
