using System.Drawing;

using SysaVo.WinForms.Internal;

namespace ChartFX.WinForms.Adornments.Internal
{
	/// <summary>
	/// What a host asks of every border and background: lay out, paint and report its needs.
	/// </summary>
	public interface IAdornment
	{
		AdornmentFlags Flags { get; }

		IAdornmentHost Host { get; set; }

		Color Color { get; set; }

		/// <summary>
		/// Shrinks r to what the item leaves inside; nExtra is the DockArea of an InternalBorder.
		/// </summary>
		void RecalcLayout(AdornmentItem item, ref Rectangle r, ref Rectangle rc, int nExtra);

		void GetInternalOffset(IAdornment adornment, DockArea dockArea, out int nLeft, out int nRight);

		AdornmentFlags Draw(AdornmentItem item, IGraphicsEx gx, ref Rectangle r, ref AdornmentInfo adornmentInfo, ref PaintInfo paintInfo);

		void Draw(IGraphicsEx gx, Rectangle r, Color clrExternal);
	}
}
