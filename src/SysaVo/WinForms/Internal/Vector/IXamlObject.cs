using System.Drawing;

namespace SysaVo.WinForms.Internal.Vector
{
	/// <summary>
	/// An element of a DataTemplate; BoundsArrange is where the last Paint placed it.
	/// </summary>
	public interface IXamlObject
	{
		RectangleF BoundsArrange { get; }
	}
}
