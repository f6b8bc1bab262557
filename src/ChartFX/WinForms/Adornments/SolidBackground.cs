using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;

using ChartFX.WinForms.Adornments.Internal;

using SysaVo.WinForms.Internal;


namespace ChartFX.WinForms.Adornments {
   /// <summary>
	/// SolidBackground
	/// describes solid background type
	/// </summary>
	[
	TypeConverter(typeof(InstanceDescriptorConverter))
	]
	public class SolidBackground : MarshalByRefObject, IPropertyManagerContainer, IAdornment, IDisposable, IBackgroundAdornmentPainter, IBackgroundAdornment, IPersistable {
      private static class PropertyIndexes {
         public const int ColorIndex = 0x0;
      }

		/// <summary>
		/// Each index into the property manager matches a name in propertyNames, so index 0
		/// (PropertyIndexes.ColorIndex) is "Color".
		/// </summary>
		private PropertyManager propertyManager = new PropertyManager(propertyNames, new int[0]);
		private static readonly string []propertyNames = new string[] {"Color"};

		public SolidBackground() {
		}



      private IAdornmentHost host;

		private Color solidColor = Color.Empty;

		public SolidBackground(Color color) {
			Color = color;
		}


		/// Saves the current state of the property manager.
		/// <param name="savedPropertyManagers">Binary stream the state is written to.</param>
		/// <param name="level">The current property manager container level in case of the hierarchy</param>
		/// <param name="index">The current property manager container index at current level</param>
		/// <param name="reverseOperations">Indicates if the direction of operations (previous &lt;-&gt; next)
		/// needs to be changed</param>
		/// <param name="isAnyPropertySet">Indicates if any property is set</param>
		/// <param name="isAnyPropertyDirty">Indicates if any property is dirty</param>
		[CLSCompliant(false)]
		protected virtual void ResolveNestedProperties(System.IO.BinaryWriter savedPropertyManagers, int level, int index, bool reverseOperations, out bool isAnyPropertySet, out bool isAnyPropertyDirty) {
			propertyManager.SaveState(savedPropertyManagers, level, index);
			isAnyPropertySet = propertyManager.IsAnySet;
			isAnyPropertyDirty = propertyManager.IsAnyDirty;
		}

		void IPropertyManagerContainer.ResolveNestedProperties(System.IO.BinaryWriter savedPropertyManagers, int level, int index, bool reverseOperations, out bool isAnyPropertySet, out bool isAnyPropertyDirty) {
			ResolveNestedProperties(savedPropertyManagers, level, index, reverseOperations, out isAnyPropertySet, out isAnyPropertyDirty);
		}

		/// Restore property managers from the saved state.
		/// <param name="savedPropertyManagers">Saved state that is read from the binary stream.</param>
		/// <param name="level">The current property manager container level in case of the hierarchy</param>
		/// <param name="index">The current property manager container index at current level</param>
		/// <param name="reverseOperations">Indicates if the direction of operations (previous &lt;-&gt; next)
		/// needs to be changed</param>
		[CLSCompliant(false)]
		protected virtual void RestorePropertyManagers(System.IO.BinaryReader savedPropertyManagers, int level, int index, bool reverseOperations) {
			propertyManager.RestoreFromState(savedPropertyManagers, level, index);
		}

		void IPropertyManagerContainer.RestorePropertyManagers(System.IO.BinaryReader savedPropertyManagers, int level, int index, bool reverseOperations) {
			RestorePropertyManagers(savedPropertyManagers, level, index, reverseOperations);
		}

		/// Resets all dirty flags in the property manager hierarchy
		protected virtual void ResetDirty() {
			propertyManager.ResetDirty();
		}
		void IPropertyManagerContainer.ResetDirty() {
			ResetDirty();
		}

		/// Sets all the flags in all the property managers to dirty.
		protected virtual void MakeSetDirty() {
			propertyManager.MakeSetDirty();
		}
		void IPropertyManagerContainer.MakeSetDirty() {
			MakeSetDirty();
		}
		void IPersistable.Save(IPersistWriter writer) {
			Save(writer);
		}

		[CLSCompliant(false)]
		protected virtual void Save(IPersistWriter writer) {
			propertyManager.Save(writer);
			// Color is written only when the property manager reports index 0 should be serialized
			// for this writer.
			if (propertyManager.ShouldSerialize(writer, PropertyIndexes.ColorIndex))
				writer.Write("Color", solidColor);
		}

		void IPersistable.Load(IPersistReader reader) {
			Load(reader);
		}

		[CLSCompliant(false)]
		protected virtual void Load(IPersistReader reader) {
			propertyManager.Load(reader);
			// Only a non-external load clears a color the reader does not supply; an external load
			// keeps the current color.
			bool shouldReset = (reader.Style & PersistStyle.External) == 0;
			bool found = false;

			// A found value goes through Set, so a loaded color counts as set and is saved again
			// later.
			if (propertyManager.ShouldSerialize(reader, PropertyIndexes.ColorIndex)) {
				Color col = Color.Empty;
				found = reader.Read("Color", ref col);
				if (found)
					solidColor = propertyManager.Set(col, PropertyIndexes.ColorIndex);
			}

			if (shouldReset && !found)
				ResetColor();
		}

		private bool ShouldSerializeColor() {
			return propertyManager.IsSet(PropertyIndexes.ColorIndex);
		}

		//---------- IAdornment implementation -------------
		AdornmentFlags IAdornment.Flags {
			get {
				return default(AdornmentFlags);
			}
		}

		IAdornmentHost IAdornment.Host {
			get {
				return host;
			}

			set {
				host = value;
				// An empty color is not pushed, so attaching a host with no color set leaves the
				// host's own background alone; detaching (a null host) pushes nothing.
				if (host != null && solidColor.IsEmpty == false)
					host.SetBackColor(solidColor);
			}
		}

		/// <summary>
		/// The interface color is always empty and ignores writes; the public Color property holds
		/// the real value.
		/// </summary>
		Color IAdornment.Color {
			get {
				return Color.Empty;
			}

			set {
			}
		}

		void IAdornment.RecalcLayout(AdornmentItem item, ref Rectangle layoutRectangle, ref Rectangle paintRectangle, int nExtra) {
		}

		void IAdornment.GetInternalOffset(IAdornment adornment, DockArea dockArea, out int nLeft, out int nRight) {
			nRight = nLeft = 0;
		}

		void IDisposable.Dispose() {
		}

		[NotifyParentProperty(true)]
		public Color Color {
			get {
				// Once attached, the host's background color wins over the stored field, so reads
				// can differ from what was last assigned here.
				if (host != null)
					return host.GetElementColor(AdornmentElementColor.Background);

				return solidColor;
			}

			set {
				// Set marks index 0 as set, which makes ShouldSerializeColor true until ResetColor
				// clears it.
				solidColor = propertyManager.Set(value, PropertyIndexes.ColorIndex);
				if (host != null) {
					host.SetBackColor(value);
					// The host is told to repaint only after its back color has been updated.
					host.OnAdornmentDirty(false, false);
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetColor() {
			// Resetting clears the set flag and returns the field to Color.Empty, which Draw
			// treats as no background.
			solidColor = propertyManager.Reset(PropertyIndexes.ColorIndex, Color.Empty);
		}

		/// <summary>
		/// Returns string which represents this adornment.
		/// </summary>
		/// <returns>Text description of the adornment.</returns>
		public override string ToString() {
			return "Solid Color";
		}

		Brush IBackgroundAdornmentPainter.BuildBrush(Rectangle paintRect, ref AdornmentInfo info, ref PaintInfo paintInfo, out Brush outer) {
			// No outer brush is produced; the caller owns and must dispose the returned brush.
			outer = null;
			return new SolidBrush(Color);
		}

		AdornmentFlags IAdornment.Draw(AdornmentItem item, IGraphicsEx gx, ref Rectangle paintRectangle, ref AdornmentInfo info, ref PaintInfo paintInfo) {
			// An empty color paints nothing and returns no flags, so the area is left as the
			// caller drew it.
			if (Color.IsEmpty)
				return default(AdornmentFlags);

			// Painting goes through paintInfo.gx, not the gx argument.
			Brush brush = new SolidBrush(Color);

			if (paintInfo.clippingPath != null) {
				// The smoothing mode is saved here and put back after the fill, so painting that
				// follows is not anti-aliased by this element.
				var oldMode = paintInfo.gx.Graphics.SmoothingMode;

				//smooth the edges
				paintInfo.gx.Graphics.SmoothingMode = SmoothingMode.AntiAlias;

				//fill the clipping path
				paintInfo.gx.PaintPath(brush, null, paintInfo.clippingPath);

				//restore graphics object to its previous smoothing state
				paintInfo.gx.Graphics.SmoothingMode = oldMode;
			} else {
				// Without a clipping path the whole paint rectangle is filled with no smoothing
				// change.
				paintInfo.gx.PaintRectangle(brush, null, paintRectangle);
			}

			// The brush is created per call and disposed here, after either fill branch.
			brush.Dispose();
			return AdornmentFlags.Paint;
		}
		public void Draw(IGraphicsEx gx, System.Drawing.Rectangle r, Color clrExternal) {
			AdornmentInfo info = new AdornmentInfo();
			info.clrExternal = clrExternal;
			PaintInfo paintInfo = new PaintInfo();
			paintInfo.adornment = this;
			paintInfo.gx = gx;
			((IAdornment)this).Draw(AdornmentItem.Background, gx, ref r, ref info, ref paintInfo);
		}

		static SolidBackground() {
		}
	}
}
