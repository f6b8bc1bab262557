/*
 * Bit flags naming a border's sides; Rect combines all four, while Swap, Middle and Adjust stand
 * apart.
 */
using System;

namespace ChartFX.WinForms.Adornments.Internal
{
	[Flags]
	public enum BorderCoreFlag
	{
		None = 0,
		Left = 0x1,
		Top = 0x2,
		Right = 0x4,
		Bottom = 0x8,
		Rect = Left | Top | Right | Bottom,
		Swap = 0x10,
		Middle = 0x20,
		Adjust = 0x40
	}
}
