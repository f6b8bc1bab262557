/*
 * Carries the state of one paint call: the surface, the adornment and its background, their info,
 * and the clip path that GetClippingPath may set.
 */
using System.Drawing.Drawing2D;

using SysaVo.WinForms.Internal;

namespace ChartFX.WinForms.Adornments.Internal
{
	public struct PaintInfo
	{
		public IGraphicsEx gx;
		public IAdornment adornment;
		public IAdornment adornmentBack;
		public AdornmentInfo adornmentInfo;
		public GraphicsPath clippingPath;
		public PaintBar paintBar;
	}
}
