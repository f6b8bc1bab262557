using System;

namespace SysaVo.WinForms.Internal
{
	/// <summary>
	/// How a persist reader or writer works. Each adornment's Load keeps the values the input
	/// lacks when the style it tests is present, and resets them to their defaults otherwise.
	/// </summary>
	[Flags]
	public enum PersistStyle
	{
		None = 0,
		User = 0x1,
		Compact = 0x2,
		Old64 = 0x4,
		Global = 0x8,
		External = 0x10
	}
}
