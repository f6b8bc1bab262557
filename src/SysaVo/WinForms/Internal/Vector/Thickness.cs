using System.Drawing;

namespace SysaVo.WinForms.Internal.Vector
{
	/// <summary>
	/// Four margins: Rect holds left, top, right and bottom in X, Y, Width and Height.
	/// </summary>
	public class Thickness
	{
		public Thickness(RectangleF rect)
		{
			this.Rect = rect;
		}

		public RectangleF Rect { get; }
	}
}
