/*
 * Pairs a source rectangle with the bitmap it is cut from.
 */
using System.Drawing;

namespace ChartFX.WinForms.Adornments
{
	internal struct SpriteFrame
	{
		internal Rectangle Bounds;

		internal Bitmap Image;

		public SpriteFrame(Rectangle bounds, Bitmap image)
		{
			Bounds = bounds;
			Image = image;
		}
	}
}
