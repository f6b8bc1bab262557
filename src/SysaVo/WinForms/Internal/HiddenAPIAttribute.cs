using System;

namespace SysaVo.WinForms.Internal
{
	/// <summary>
	/// Marks a public member that is meant for the library's host only.
	/// </summary>
	[AttributeUsage(AttributeTargets.All)]
	public sealed class HiddenAPIAttribute : Attribute
	{
	}
}
