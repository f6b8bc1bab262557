/*
 * Bit flags carried in PaintInfo.paintBar, which can be combined.
 */
using System;

namespace ChartFX.WinForms.Adornments.Internal
{
	[Flags]
	public enum PaintBar
	{
		None = 0,
		Dispatch = 0x1,
		PaintingFrame = 0x2,
		Metafile = 0x4
	}
}
