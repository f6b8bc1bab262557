using SysaVo.WinForms.Internal;

namespace ChartFX.WinForms.Adornments
{
	/// <summary>
	/// VectorBorder's converter: a designer recreates it from its parameterless constructor.
	/// </summary>
	internal sealed class VectorBorderConverter : InstanceDescriptorConverter
	{
	}
}
