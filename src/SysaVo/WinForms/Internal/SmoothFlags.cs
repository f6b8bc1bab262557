using System;

namespace SysaVo.WinForms.Internal
{
	[Flags]
	public enum SmoothFlags
	{
		None = 0,
		AntiAlias = 1
	}
}
