using System;
using System.Drawing;

using SysaVo.WinForms.Internal;

namespace Adornments.Tests
{
	/// <summary>
	/// A white bitmap drawn on through GraphicsEx, which is disposed before the pixels are read.
	/// </summary>
	internal static class Canvas
	{
		public static Bitmap Paint(int width, int height, Action<IGraphicsEx> draw)
		{
			Bitmap bitmap = new Bitmap(width, height);
			using (GraphicsEx gx = GraphicsEx.FromImage(bitmap))
			{
				gx.Graphics.Clear(Color.White);
				draw(gx);
			}
			return bitmap;
		}

		public static int Argb(this Bitmap bitmap, int x, int y)
		{
			return bitmap.GetPixel(x, y).ToArgb();
		}
	}
}
