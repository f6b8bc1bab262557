/*
 * Bit flags an adornment reports through its Flags property and returns from Draw.
 */
using System;

namespace ChartFX.WinForms.Adornments.Internal
{
	[Flags]
	public enum AdornmentFlags
	{
		None = 0,
		Paint = 0x1,
		FullBorder = 0x2,
		DoubleBuffer = 0x4,
		Printable = 0x8,
		AdvancedDIB = 0x10,
		InternalLine = 0x20
	}
}
