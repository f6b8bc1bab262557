using System;

namespace ChartFX.WinForms.Adornments.Internal
{
	/// <summary>
	/// Outer and Inner are the bands CalcEdge counts; each shaded member holds its band's bit and
	/// one bit of its own, so Outer alone, as in Outer | Flat, matches none of them.
	/// </summary>
	[Flags]
	public enum BorderCoreType
	{
		None = 0,
		Outer = 0x1,
		Inner = 0x2,
		Flat = 0x4,
		RaisedOuter = Outer | 0x10,
		SunkenOuter = Outer | 0x20,
		DarkOuter = Outer | 0x40,
		LightOuter = Outer | 0x80,
		RaisedInner = Inner | 0x100,
		SunkenInner = Inner | 0x200
	}
}
