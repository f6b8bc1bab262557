using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Globalization;

namespace SysaVo.WinForms.Internal
{
	/// <summary>
	/// Lets a designer recreate an adornment from its public constructor, then set its
	/// properties, which the property grid shows expanded.
	/// </summary>
	public class InstanceDescriptorConverter : ExpandableObjectConverter
	{
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			return destinationType == typeof(InstanceDescriptor) || base.CanConvertTo(context, destinationType);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(InstanceDescriptor) && value != null)
				return CreateDescriptor(value);
			return base.ConvertTo(context, culture, value, destinationType);
		}

		/// <summary>
		/// The parameterless constructor; the properties are set after it.
		/// </summary>
		protected virtual InstanceDescriptor CreateDescriptor(object value)
		{
			return new InstanceDescriptor(value.GetType().GetConstructor(Type.EmptyTypes), null, false);
		}
	}
}
