using System;
using System.ComponentModel.Design.Serialization;

using SysaVo.WinForms.Internal;

namespace ChartFX.WinForms.Adornments
{
	/// <summary>
	/// ImageBorder's converter: a designer recreates it from its type.
	/// </summary>
	internal sealed class ImageBorderConverter : InstanceDescriptorConverter
	{
		protected override InstanceDescriptor CreateDescriptor(object value)
		{
			return new InstanceDescriptor(typeof(ImageBorder).GetConstructor(new Type[] { typeof(ImageBorderType) }), new object[] { ((ImageBorder)value).Type }, false);
		}
	}
}
