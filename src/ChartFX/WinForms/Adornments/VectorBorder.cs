/*
 * VectorBorder is a border adornment drawn from a vector template, and this part holds its
 * property tracking and persistence. Template and Color are recorded in a PropertyManager by slot,
 * and both Save and Load ask that manager per slot whether a value takes part. Load reads each
 * value, resets it to its default when defaults apply and the read did not succeed, and then
 * passes the template text to the DataTemplate that does the drawing. Nested property state walks
 * the template as the single child container, one level below this object.
 */
namespace ChartFX.WinForms.Adornments
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.IO;
	using SysaVo.WinForms.Internal;
	using SysaVo.WinForms.Internal.Vector;
	using ChartFX.WinForms.Adornments.Internal;
	
	[TypeConverter(typeof(VectorBorderConverter))]
	public partial class VectorBorder : IPropertyManagerContainer, IAdornment, IDisposable, IBorderAdornmentPainter, IBorderAdornment, IPersistable
	{
		/// <summary>
		/// The position of each name is its slot number: Template is 0 and Color is 1, the indices
		/// used by Set, Reset, ShouldSerialize and IsSet below.
		/// </summary>
		private static readonly string[] managedPropertyNames = new string[] { "Template", "Color" };
		private PropertyManager managedProperties = new PropertyManager(managedPropertyNames, new int[0]);
		private IAdornmentHost host;
		private DataTemplate dataTemplate;
		private VectorBorderTemplate template;

		private PropertyManager.ContainerCollection GetPropertyManagerContainers()
		{
			// The template is the only nested container, so the collection is sized for one and
			// the template takes index 0.
			PropertyManager.ContainerCollection containers = new PropertyManager.ContainerCollection(1);
			containers.Add(this.template, 0);
			
			return containers;
		}
		
		void IPropertyManagerContainer.ResolveNestedProperties(BinaryWriter savedPropertyManagers, int level, int index, bool reverseOperations, out bool isAnyPropertySet, out bool isAnyPropertyDirty)
		{
			this.ResolveNestedProperties(savedPropertyManagers, level, index, reverseOperations, out isAnyPropertySet, out isAnyPropertyDirty);
		}

		[CLSCompliant(false)]
		protected virtual void ResolveNestedProperties(BinaryWriter savedPropertyManagers, int level, int index, bool reverseOperations, out bool isAnyPropertySet, out bool isAnyPropertyDirty)
		{
			// This object's own state is written at the current level before the template's state
			// is written at level + 1; RestorePropertyManagers reads in the same order, so the two
			// must stay matched.
			this.managedProperties.SaveState(savedPropertyManagers, level, index);	

			isAnyPropertyDirty = isAnyPropertySet = false;
			this.GetPropertyManagerContainers().ResolveNestedProperties(ref this.managedProperties, savedPropertyManagers, level + 1, 0, reverseOperations, ref isAnyPropertySet, ref isAnyPropertyDirty);
		}

		void IPropertyManagerContainer.RestorePropertyManagers(BinaryReader savedPropertyManagers, int level, int index, bool reverseOperations)
		{
			this.RestorePropertyManagers(savedPropertyManagers, level, index, reverseOperations);
		}
		
		[CLSCompliant(false)]
		protected virtual void RestorePropertyManagers(BinaryReader savedPropertyManagers, int level, int index, bool reverseOperations)
		{
			this.managedProperties.RestoreFromState(savedPropertyManagers, level, index);
			// Mirrors ResolveNestedProperties: own state first, then the template at level + 1,
			// index 0.
			this.GetPropertyManagerContainers().RestorePropertyManagers(ref this.managedProperties, savedPropertyManagers, level + 1, 0, reverseOperations);
		}
		
		void IPropertyManagerContainer.ResetDirty()
		{
			this.ResetDirty();
		}
		
		protected virtual void ResetDirty()
		{
			this.GetPropertyManagerContainers().ResetDirty(ref this.managedProperties);
		}
		
		void IPropertyManagerContainer.MakeSetDirty()
		{
			this.MakeSetDirty();
		}

		protected virtual void MakeSetDirty()
		{
			this.GetPropertyManagerContainers().MakeSetDirty(ref this.managedProperties);
		}

		void IPersistable.Save(IPersistWriter writer)
		{
			this.Save(writer);
		}

		[CLSCompliant(false)]
		protected virtual void Save(IPersistWriter writer)
		{
			this.managedProperties.Save(writer);

			if (this.managedProperties.ShouldSerialize(writer, 0))
				writer.WriteObject("Template", this.template, typeof(VectorBorderTemplate));
			if (this.managedProperties.ShouldSerialize(writer, 1))
				writer.Write("Color", this.color);
		}

		void IPersistable.Load(IPersistReader reader)
		{
			this.Load(reader);
		}
		
		[CLSCompliant(false)]
		protected virtual void Load(IPersistReader reader)
		{
			this.managedProperties.Load(reader);

			// When the reader's style lacks the User flag, a value that is skipped or fails to
			// read is reset to its default instead of keeping its current value.
			bool		useDefs = (reader.Style & PersistStyle.User) == 0;
			bool		succeeded = false;

			if (this.managedProperties.ShouldSerialize(reader, 0))
			{
				VectorBorderTemplate vectorTemplate = (VectorBorderTemplate)reader.ReadObject("Template", this.template, typeof(VectorBorderTemplate), out succeeded);
				if (succeeded)
					this.template = this.managedProperties.Set<VectorBorderTemplate>(vectorTemplate, 0);
			}
			// succeeded stays false when slot 0 was not serialized, so under defaults a skipped
			// template is reset to null as well.
			if (useDefs && !succeeded)
				this.template = this.managedProperties.Reset<VectorBorderTemplate>(0, null);

			bool hasColor = false;
			if (this.managedProperties.ShouldSerialize(reader, 1))
			{
				// Read only overwrites clr when it succeeds, and hasColor records that, so a failed
				// read never stores this placeholder.
				Color clr = new Color();
				hasColor = reader.Read("Color", ref clr);
				if (hasColor)
					this.color = this.managedProperties.Set<Color>(clr, 1);
			}
			if (useDefs && !hasColor)
				this.ResetColor();

			// Runs after both fields are settled, so the DataTemplate receives the template text
			// that was just loaded.
			this.LoadTemplate(reader);
		}

		private bool ShouldSerializeColor()
		{
			// Color is written only when it was set through the manager; the Empty default is not
			// persisted.
			return this.managedProperties.IsSet(1);
		}

		/// Resets the Color property to its default value.
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetColor()
		{
			this.color = this.managedProperties.Reset<Color>(1, Color.Empty);
		}

		/// <summary>
		/// Empty means "not chosen": the Color getter then takes the host's border color.
		/// </summary>
		private Color color = Color.Empty;

		public VectorBorder()
		{
			// No template is assigned here, so the template field stays null until Template is set
			// or ResetInvariant supplies the default.
			this.dataTemplate  = new DataTemplate();
		}
		
		public VectorBorder(VectorBorderTemplate template)
		{
			this.dataTemplate  = new DataTemplate();

			// Goes through the setter so that the manager marks slot 0 as set and the DataTemplate
			// receives the template text.
			this.Template = template;
		}
		
		public VectorBorder(VectorBorderType borderType) : this(new VectorBorderTemplate(borderType))
		{
		}

		/// <summary>
		/// Returns textual description of the object.
		/// </summary>
		/// <returns>Textual description of the object.</returns>
		public override string ToString()
		{
			return "Vector";
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]		
		public VectorBorderTemplate Template {
			get {
				return this.template;
			}
			set {
				this.template = this.managedProperties.Set<VectorBorderTemplate>(value, 0);
				// value must be non-null, because its Template text is copied into the
				// DataTemplate straight away.
				this.dataTemplate.Template = this.template.Template;
				
				if (this.host != null) {
					// Layout is redone because the new template's margins change the client
					// rectangle.
					this.host.RecalcLayout(true);
				}
			}
		}
	}
}
