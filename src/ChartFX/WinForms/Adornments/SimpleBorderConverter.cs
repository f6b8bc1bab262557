using System;
using System.ComponentModel.Design.Serialization;

using SysaVo.WinForms.Internal;

namespace ChartFX.WinForms.Adornments
{
	/// <summary>
	/// SimpleBorder's converter: a designer recreates it from its type.
	/// </summary>
	internal sealed class SimpleBorderConverter : InstanceDescriptorConverter
	{
		protected override InstanceDescriptor CreateDescriptor(object value)
		{
			return new InstanceDescriptor(typeof(SimpleBorder).GetConstructor(new Type[] { typeof(SimpleBorderType) }), new object[] { ((SimpleBorder)value).Type }, false);
		}
	}
}
