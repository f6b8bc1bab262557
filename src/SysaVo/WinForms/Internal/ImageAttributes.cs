using System;
using System.Drawing.Imaging;

namespace SysaVo.WinForms.Internal
{
	public sealed class ImageAttributes : IDisposable
	{
		internal readonly System.Drawing.Imaging.ImageAttributes Attributes = new System.Drawing.Imaging.ImageAttributes();

		public void SetColorMatrix(ColorMatrix matrix, ColorMatrixFlag flags, ColorAdjustType type)
		{
			Attributes.SetColorMatrix(matrix, flags, type);
		}

		public void Dispose()
		{
			Attributes.Dispose();
		}
	}
}
