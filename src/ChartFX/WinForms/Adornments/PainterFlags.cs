using System;

namespace ChartFX.WinForms.Adornments
{
	/// <summary>
	/// How a skin's layout is drawn; a layout text names them as Enum.Parse reads them ("A, B").
	/// </summary>
	[Flags]
	internal enum PainterFlags
	{
		MaskExternal = 0x1,
		InternalLine = 0x2,
		InternalRect = 0x4,
		InternalRectExtra = 0x8,
		InternalRectObj = 0x10,
		RoundedRectStock = 0x20,
		PointedRectStock = 0x40,
		ExtractBitmaps = 0x80,
		ExtractMask = 0x100,
		MaskScale = 0x200,
		ExternalCorners = 0x400,
		AdvancedDib = 0x800,
		DefaultBack = 0x1000,
		TransparentBack = 0x2000,
		BorderColor = 0x4000,
		GradientList = 0x8000
	}
}
