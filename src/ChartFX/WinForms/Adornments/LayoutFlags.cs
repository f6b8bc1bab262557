/*
 * Bit flags held in ElementLayout.Flags while ImageBorder paints a frame.
 */
using System;

namespace ChartFX.WinForms.Adornments
{
	[Flags]
	internal enum LayoutFlags
	{
		Inner = 0x1,
		Measure = 0x2
	}
}
