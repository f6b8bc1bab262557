using System.Drawing;

using SysaVo.WinForms.Internal;

namespace ChartFX.WinForms.Adornments.Internal
{
	/// <summary>
	/// The chart control that holds the adornments; the library's caller implements it.
	/// </summary>
	public interface IAdornmentHost
	{
		void RecalcLayout(bool invalidate);

		Color GetElementColor(AdornmentElementColor element);

		void SetBackColor(Color color);

		void SetBackColor(AdornmentElementColor element);

		void OnAdornmentDirty(bool layout, bool printable);

		/// <summary>
		/// Draws a title of the given style in r; a null gx asks only to lay it out.
		/// </summary>
		void DrawTitle(IGraphicsEx gx, int style, ref Rectangle r);
	}
}
