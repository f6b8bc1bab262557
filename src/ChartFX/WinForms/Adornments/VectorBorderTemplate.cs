/*
 * Holds the template text a VectorBorder draws with, and tracks through a PropertyManager whether
 * it was set. The type constructor writes the field directly and leaves the manager untouched.
 * Assigning Template stores whatever the manager's Set returns for slot 0. The explicit
 * IPropertyManagerContainer members save, restore and reset that manager's state for the container
 * that nests this object.
 */
using System.IO;

using SysaVo.WinForms.Internal;

namespace ChartFX.WinForms.Adornments
{
	/// <summary>
	/// The template text a VectorBorder draws with (the format DataTemplate reads). One built from
	/// a VectorBorderType holds the library's text for it and counts as not set.
	/// </summary>
	public class VectorBorderTemplate : IPropertyManagerContainer
	{
		/// <summary>
		/// The template draws two stroked rectangles, an outer one with a 2-pixel margin and the
		/// plot one with a 6-pixel margin. It also defines resources for internal lines and
		/// internal rectangles, whose values in braces are filled in when drawn.
		/// </summary>
		private const string DefaultTemplate =
			"<DataTemplate>" +
			"<Resources>" +
			"<Thickness Key=\"externalMargin\" Value=\"2,2,2,2\"/>" +
			"<String Key=\"plotMargin\" Value=\"plot\"/>" +
			"<Thickness Key=\"internalRectMargin\" Value=\"1,1,1,1\"/>" +
			"<DataTemplate Key=\"internal\">" +
			"<Line X1=\"{X1}\" Y1=\"{Y1}\" X2=\"{X2}\" Y2=\"{Y2}\" Stroke=\"{S}\"/>" +
			"</DataTemplate>" +
			"<DataTemplate Key=\"internalRect\">" +
			"<Rectangle Stroke=\"{S}\" Fill=\"{F}\"/>" +
			"</DataTemplate>" +
			"</Resources>" +
			"<Rectangle Margin=\"2,2,2,2\" Stroke=\"{Stroke}\"/>" +
			"<Rectangle Name=\"plot\" Margin=\"6,6,6,6\" Stroke=\"{Stroke}\"/>" +
			"</DataTemplate>";

		/// <summary>
		/// Template is the only managed name, which is why the setter passes index 0.
		/// </summary>
		private static readonly string[] managedPropertyNames = new string[] { "Template" };
		private PropertyManager managedProperties = new PropertyManager(managedPropertyNames, new int[0]);
		private string template;

		public VectorBorderTemplate()
		{
		}

		public VectorBorderTemplate(VectorBorderType type)
		{
			// Every type gets DefaultTemplate, as Default is the enum's only member.
			this.template = DefaultTemplate;
		}

		public static explicit operator VectorBorderTemplate(VectorBorderType type)
		{
			return new VectorBorderTemplate(type);
		}

		public string Template
		{
			get
			{
				return this.template;
			}
			set
			{
				this.template = this.managedProperties.Set<string>(value, 0);
			}
		}

		void IPropertyManagerContainer.ResolveNestedProperties(BinaryWriter savedPropertyManagers, int level, int index, bool reverseOperations, out bool isAnyPropertySet, out bool isAnyPropertyDirty)
		{
			this.managedProperties.SaveState(savedPropertyManagers, level, index);
			// Both flags are read from the manager after its state has been written.
			isAnyPropertySet = this.managedProperties.IsAnySet;
			isAnyPropertyDirty = this.managedProperties.IsAnyDirty;
		}

		void IPropertyManagerContainer.RestorePropertyManagers(BinaryReader savedPropertyManagers, int level, int index, bool reverseOperations)
		{
			this.managedProperties.RestoreFromState(savedPropertyManagers, level, index);
		}

		void IPropertyManagerContainer.ResetDirty()
		{
			this.managedProperties.ResetDirty();
		}

		void IPropertyManagerContainer.MakeSetDirty()
		{
			this.managedProperties.MakeSetDirty();
		}
	}
}
