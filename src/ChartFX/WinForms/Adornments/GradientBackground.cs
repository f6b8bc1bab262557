/*
 * Paints a chart background with a GDI+ gradient brush built from a color list, optional position
 * and factor arrays, a gradient type, an angle and an effect-area percentage. Scalar settings are
 * tracked per slot in a PropertyManager, which decides what Save writes and what Load reads. Load
 * resets anything it could not read to its default unless the reader uses the Old64 style. For
 * drawing, Draw wraps its arguments and calls IAdornment.Draw, which gets brushes from BuildBrush,
 * paints them and disposes them. BuildBrush positions the gradient using the bounds stored by
 * RecalcLayout. Empty start or end colors fall back to the host's element colors once a host is
 * attached.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Windows.Forms;
using ChartFX.WinForms.Adornments.Internal;
using SysaVo.WinForms.Internal;
using PropertyManager = SysaVo.WinForms.Internal.PropertyManager;

[assembly: SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable", Scope = "type", Target = "ChartFX.WinForms.Adornments.GradientBackground")]
namespace ChartFX.WinForms.Adornments
{
	/// <include file='Include/GradientBackground/Doc.xml' path='Comments/ClassMember[@type="GradientBackground"]/*' />
	[ TypeConverter(typeof(InstanceDescriptorConverter)) ]
	public class GradientBackground : MarshalByRefObject, IPropertyManagerContainer, IAdornment, IDisposable, IBackgroundAdornmentPainter, IBackgroundAdornment, IPersistable
	{
		/// <summary>
		/// Default EffectArea percentage. BuildBrush places the middle blend point at
		/// EffectArea/100, so 20 gives positions {0, 0.2, 1}.
		/// </summary>
		private const int DEFAULT_EFFECTAREA = 20;
		private const float DEFAULT_ANGLE = 45f;

		/// <summary>
		/// Listed in the same order as the PropertyIndex constants (Type is 0, Factor is 5), so
		/// keep the two in step when adding or reordering properties.
		/// </summary>
		private static readonly string[] propertyNames = new string[] { "Type", "Angle",
			"EffectArea", "Colors", "Position", "Factor" };
		#region PropertyStorage
		#region Declarations
		/// <summary>
		/// Holds the set and dirty state for each slot. It is passed by ref into the collection
		/// helpers, which may replace it during resolve and restore.
		/// </summary>
		private PropertyManager m_container = new PropertyManager(propertyNames, new int[0]);

		private static class PropertyIndex
		{
			public const int TypeSlot = 0;
			public const int AngleSlot = 1;
			public const int EffectAreaSlot = 2;
			public const int ColorsSlot = 3;
			public const int PositionSlot = 4;
			public const int FactorSlot = 5;
		}
		#endregion

		#region PropertyManager.ContainerCollection
		/// <summary>
		/// Rebuilt on every call so it always holds the current m_colors, m_pos and m_factor
		/// references, which Load and the Position and Factor getters can replace. m_pos and
		/// m_factor may still be null at this point.
		/// </summary>
		private PropertyManager.ContainerCollection CreateCollection()
		{
			PropertyManager.ContainerCollection containerCollection = new PropertyManager.ContainerCollection(3);

			containerCollection.Add(m_colors, PropertyIndex.ColorsSlot);
			containerCollection.Add(m_pos, PropertyIndex.PositionSlot);
			containerCollection.Add(m_factor, PropertyIndex.FactorSlot);

			return containerCollection;
		}

		/// <summary>
		/// Writes this object's own manager state at the given level and index, then the nested
		/// collections at level + 1 starting from index 0. RestorePropertyManagers reads them back
		/// in the same order. Both out flags start false and are only raised by the nested
		/// collections.
		/// </summary>
		[CLSCompliant(false)]protected virtual void ResolveNestedProperties(BinaryWriter savedPropertyManagers, int level, int index, bool reverseOperations, out bool isAnyPropertySet, out bool isAnyPropertyDirty)//implements IPropertyManagerContainer
		{
			m_container.SaveState(savedPropertyManagers, level, index);
			isAnyPropertyDirty = isAnyPropertySet = false;
			CreateCollection().ResolveNestedProperties(ref m_container, savedPropertyManagers, level + 1, 0,
				reverseOperations, ref isAnyPropertySet, ref isAnyPropertyDirty);
		}

		/// <summary>
		/// Forwards to the virtual method so that a subclass override also serves the interface
		/// call.
		/// </summary>
		void IPropertyManagerContainer.ResolveNestedProperties(BinaryWriter savedPropertyManagers, int level, int index, bool reverseOperations, out bool isAnyPropertySet, out bool isAnyPropertyDirty)//implements IPropertyManagerContainer
		{
			ResolveNestedProperties(savedPropertyManagers, level, index, reverseOperations,
				out isAnyPropertySet, out isAnyPropertyDirty);
		}

		/// <summary>
		/// Mirror of ResolveNestedProperties: restores its own state first, then the nested
		/// collections one level deeper, matching the order in which they were written.
		/// </summary>
		[CLSCompliant(false)]protected virtual void RestorePropertyManagers(BinaryReader savedPropertyManagers, int level, int index, bool reverseOperations)//implements
		{
			m_container.RestoreFromState(savedPropertyManagers, level, index);
			CreateCollection().RestorePropertyManagers(ref m_container, savedPropertyManagers, level + 1, 0, reverseOperations);
		}

		void IPropertyManagerContainer.RestorePropertyManagers(BinaryReader savedPropertyManagers, int level, int index, bool reverseOperations)//implements
		{
			RestorePropertyManagers(savedPropertyManagers, level, index, reverseOperations);
		}

		/// <summary>
		/// Only the nested collections are cleared, through CreateCollection, with m_container
		/// passed by ref.
		/// </summary>
		protected virtual void ResetDirty()//implements
		{
			CreateCollection().ResetDirty(ref m_container);
		}

		void IPropertyManagerContainer.ResetDirty()//implements IPropertyManagerContainer
		{
			ResetDirty();
		}

		/// <summary>
		/// Marks the nested collection slots as set and dirty, with the same ref handoff of
		/// m_container as ResetDirty.
		/// </summary>
		protected virtual void MakeSetDirty()//implements
		{
			CreateCollection().MakeSetDirty(ref m_container);
		}

		void IPropertyManagerContainer.MakeSetDirty()//implements IPropertyManagerContainer
		{
			MakeSetDirty();
		}
		#endregion

		#region Serialization
		void IPersistable.Save(IPersistWriter writer)
		{
			Save(writer);
		}

		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
		[SuppressMessage("Microsoft.Maintainability", "CA1501:AvoidExcessiveInheritance")]
		[SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode")]
		[CLSCompliant(false)]protected virtual void Save(IPersistWriter writer)
		{
			// The manager state is written before any property, and Load reads it first, so
			// ShouldSerialize answers the same on both sides.
			m_container.Save(writer);

			// Each property is written only when the manager reports its slot should be serialized
			// for this writer. The enum is widened to ulong for WriteEnum.
			if (m_container.ShouldSerialize(writer, PropertyIndex.TypeSlot))
				writer.WriteEnum("Type", (ulong)m_gradientType, typeof(GradientType));
			if (m_container.ShouldSerialize(writer, PropertyIndex.AngleSlot))
				writer.Write("Angle", m_angle);
			if (m_container.ShouldSerialize(writer, PropertyIndex.EffectAreaSlot))
				writer.Write("EffectArea", m_effectArea);
			if (m_container.ShouldSerialize(writer, PropertyIndex.ColorsSlot))
				writer.WriteCollection("Colors", m_colors, typeof(GradientBackground.ColorCollection), typeof(Color));
			if (m_container.ShouldSerialize(writer, PropertyIndex.PositionSlot))
				writer.WriteCollection("Position", m_pos, typeof(TraceableCollection<float>), typeof(float));
			if (m_container.ShouldSerialize(writer, PropertyIndex.FactorSlot))
				writer.WriteCollection("Factor", m_factor, typeof(TraceableCollection<float>), typeof(float));
		}

		void IPersistable.Load(IPersistReader reader)
		{
			Load(reader);
		}

		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
		[SuppressMessage("Microsoft.Maintainability", "CA1501:AvoidExcessiveInheritance")]
		[SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode")]
		[CLSCompliant(false)]protected virtual void Load(IPersistReader reader)
		{
			bool reset, valid;

			GradientType gradientType;
			float angle;
			int effectArea;
			ColorCollection colors;
			TraceableCollection<float> pos;
			TraceableCollection<float> factor;

			m_container.Load(reader);

			// Unless the reader carries the Old64 style, every property that was not read
			// successfully is reset to its default, so a load fully defines the state. With Old64,
			// unread properties keep their current values.
			reset = (reader.Style & PersistStyle.Old64) == 0;

			// Cleared before each property, so a slot that ShouldSerialize skips counts as not
			// read and triggers the reset.
			valid = false;
			if (m_container.ShouldSerialize(reader, PropertyIndex.TypeSlot))
			{
				// The result of ReadEnum is narrowed through int before the cast to GradientType.
				// The value is stored only when valid reports success.
				gradientType = (GradientType)(int)reader.ReadEnum("Type", typeof(GradientType), out valid);
				if (valid)
					m_gradientType = m_container.Set(gradientType, PropertyIndex.TypeSlot);
			}
			if (reset && !valid)
				ResetType();

			valid = false;
			if (m_container.ShouldSerialize(reader, PropertyIndex.AngleSlot))
			{
				angle = 0;
				valid = reader.Read("Angle", ref angle);
				if (valid)
					m_angle = m_container.Set(angle, PropertyIndex.AngleSlot);
			}
			if (reset && !valid)
				ResetAngle();

			valid = false;
			if (m_container.ShouldSerialize(reader, PropertyIndex.EffectAreaSlot))
			{
				effectArea = 0;
				valid = reader.Read("EffectArea", ref effectArea);
				if (valid)
					m_effectArea = m_container.Set(effectArea, PropertyIndex.EffectAreaSlot);
			}
			if (reset && !valid)
				ResetEffectArea();

			valid = false;
			if (m_container.ShouldSerialize(reader, PropertyIndex.ColorsSlot))
			{
				// The current m_colors is passed as the existing instance. The returned collection
				// replaces the field only when valid is true.
				colors = (ColorCollection)reader.ReadCollection("Colors", m_colors, typeof(ColorCollection), typeof(Color), out valid);
				if (valid)
					m_colors = m_container.Set(colors, PropertyIndex.ColorsSlot);
			}
			// Resetting to an empty list lets ColorFrom and ColorTo fall back to the host's colors.
			if (reset && !valid)
				m_colors = m_container.Reset<ColorCollection>(PropertyIndex.ColorsSlot, new ColorCollection());

			valid = false;
			if (m_container.ShouldSerialize(reader, PropertyIndex.PositionSlot))
			{
				pos = (TraceableCollection<float>)reader.ReadCollection("Position", m_pos, typeof(TraceableCollection<float>), typeof(float), out valid);
				if (valid)
					m_pos = m_container.Set(pos, PropertyIndex.PositionSlot);
			}
			// Position and Factor reset to null rather than an empty list. BuildBrush treats null
			// as "derive the blend from EffectArea".
			if (reset && !valid)
				m_pos = m_container.Reset<TraceableCollection<float>>(PropertyIndex.PositionSlot, null);

			valid = false;
			if (m_container.ShouldSerialize(reader, PropertyIndex.FactorSlot))
			{
				factor = (TraceableCollection<float>)reader.ReadCollection("Factor", m_factor, typeof(TraceableCollection<float>), typeof(float), out valid);
				if (valid)
					m_factor = m_container.Set(factor, PropertyIndex.FactorSlot);
			}
			if (reset && !valid)
				m_factor = m_container.Reset<TraceableCollection<float>>(PropertyIndex.FactorSlot, null);
		}
		#endregion

		#region Accessors
		/// <summary>
		/// Follows the designer's ShouldSerialize convention: true only once the Type slot has been
		/// explicitly set.
		/// </summary>
		private bool ShouldSerializeType()
		{
			return m_container.IsSet(PropertyIndex.TypeSlot);
		}

		/// <include file='Include/GradientBackground/Doc.xml' path='Comments/ClassMember[@type="GradientBackground"]/*' />
		[EditorBrowsable(EditorBrowsableState.Never)]public void ResetType()
		{
			// Reset stores the default in the slot and returns it, keeping the field and the
			// manager in agreement.
			m_gradientType = m_container.Reset<GradientType>(PropertyIndex.TypeSlot, GradientType.Vertical);
		}

		private bool ShouldSerializeAngle()
		{
			return m_container.IsSet(PropertyIndex.AngleSlot);
		}

		/// <include file='Include/GradientBackground/Doc.xml' path='Comments/ClassMember[@type="GradientBackground"]/*' />
		[EditorBrowsable(EditorBrowsableState.Never)]public void ResetAngle()
		{
			// Restores DEFAULT_ANGLE (45 degrees), which only affects the Angled gradient type.
			m_angle = m_container.Reset<float>(PropertyIndex.AngleSlot, DEFAULT_ANGLE);
		}

		private bool ShouldSerializeEffectArea()
		{
			return m_container.IsSet(PropertyIndex.EffectAreaSlot);
		}

		/// <include file='Include/GradientBackground/Doc.xml' path='Comments/ClassMember[@type="GradientBackground"]/*' />
		[EditorBrowsable(EditorBrowsableState.Never)]public void ResetEffectArea()
		{
			// Restores DEFAULT_EFFECTAREA (20), which only shapes the blend when there are two or
			// fewer colors.
			m_effectArea = m_container.Reset<int>(PropertyIndex.EffectAreaSlot, DEFAULT_EFFECTAREA);
		}
		#endregion
		#endregion

		#region Data
		private GradientType m_gradientType;
		private ColorCollection m_colors;
		/// <summary>
		/// Bounds from the last RecalcLayout. While empty, BuildBrush uses the rectangle passed to
		/// it instead.
		/// </summary>
		private Rectangle m_rectCur;
		/// <summary>
		/// Null until the host assigns itself through IAdornment.Host. Until then, color fallbacks
		/// and dirty notifications are skipped.
		/// </summary>
		private IAdornmentHost m_host;
		/// <summary>
		/// Null means "derive positions"; see BuildBrush for how a non-null but mismatched list is
		/// handled.
		/// </summary>
		private TraceableCollection<float> m_pos;
		private TraceableCollection<float> m_factor;
		private float m_angle;
		private int m_effectArea;
		#endregion

		#region Construction
		/// <include file='Include/GradientBackground/Doc.xml' path='Comments/ClassMember[@type="GradientBackground"]/*' />
		public GradientBackground() : this(GradientType.Vertical)
		{
		}
		/// <include file='Include/GradientBackground/Doc.xml' path='Comments/ClassMember[@type="GradientBackground"]/*' />
		public GradientBackground(GradientType type)
		{
			// Type goes through the manager and so is marked set, while Angle and EffectArea are
			// assigned directly and stay unset. m_pos and m_factor start null.
			m_colors = new ColorCollection();
			m_gradientType = m_container.Set(type, PropertyIndex.TypeSlot);
			m_angle = DEFAULT_ANGLE;
			m_effectArea = DEFAULT_EFFECTAREA;
		}

		void IDisposable.Dispose()
		{
		}
		#endregion

		#region Overrides
		/// <include file='Include/GradientBackground/Doc.xml' path='Comments/ClassMember[@type="GradientBackground"]/*' />
		public override string ToString()
		{
			return "Gradient";
		}
		#endregion

		#region Drawing
		/// <include file='Include/GradientBackground/Doc.xml' path='Comments/ClassMember[@type="GradientBackground"]/*' />
		public void Draw(IGraphicsEx gx, Rectangle r, Color clrExternal)
		{
			// Wraps the external color and this adornment into the info structures and paints as a
			// Background item through the IAdornment path.
			AdornmentInfo info = new AdornmentInfo();

			info.clrExternal = clrExternal;

			PaintInfo param = new PaintInfo();

			param.adornment = this;
			param.gx = gx;
			((IAdornment)this).Draw(AdornmentItem.Background, gx, ref r, ref info, ref param);
		}

		/// <summary>
		/// Returns null when there is nothing to paint, including a zero-sized target or an
		/// unhandled gradient type. For Radial it also returns a solid ColorFrom brush in outer.
		/// The caller owns and disposes both brushes.
		/// </summary>
		private Brush BuildBrush(Rectangle rc, ref AdornmentInfo info, ref PaintInfo param, out Brush outer)
		{
			int i = 0;
			Rectangle rect;
			bool radial = false;
			bool linear = true;
			Blend blend = null;
			ColorBlend cblend = null;
			float[] positions = null;
			float[] factor = null;
			Color[] colors = null;
			float step;
			LinearGradientMode mode = LinearGradientMode.Horizontal;
			Brush brush = null;
			Color clrFrom;
			Color clrTo;

			outer = null;

			if (m_rectCur.IsEmpty)
				rect = rc;
			else
			{
				rect = m_rectCur;
				// While painting a frame, the stored bounds are used only when the Dispatch bit is
				// set. Otherwise the incoming rectangle is used.
				if ((param.paintBar & PaintBar.PaintingFrame) != PaintBar.None)
				{
					if ((param.paintBar & PaintBar.Dispatch) == PaintBar.None)
						rect = rc;
				}
				else
				{
					// Outside frame painting, the stored bounds are translated relative to rc plus
					// the info offset. For example, m_rectCur.X = 50, rc.X = 10 and ptOffset.X = 5
					// give rect.X = 35. Width and height are kept.
					rect.X = m_rectCur.X - (rc.X + info.ptOffset.X);
					rect.Y = m_rectCur.Y - (rc.Y + info.ptOffset.Y);
				}
			}

			// A zero width or height produces no brush, so IAdornment.Draw paints nothing.
			if (rect.Width == 0 || rect.Height == 0)
				return null;

			// More than two colors use a multi-color ColorBlend. With two or fewer, the brush's
			// own start and end colors are used with an optional intensity Blend.
			if (m_colors.Count > 2)
			{
				colors = new Color[m_colors.Count];
				m_colors.CopyTo(colors, 0);
				// Positions are spaced evenly when none are given or their count differs from the
				// color count. Four colors give a step of 1/3: 0, 0.333, 0.667, then exactly 1.0,
				// so the last entry is not left to rounding.
				if ((m_pos == null) || (m_pos.Count != colors.Length))
				{
					positions = new float[colors.Length];
					step = 1.0f / (positions.Length - 1);
					for (i = 0; i < (positions.Length - 1); i++)
						positions[i] = i * step;
					positions[positions.Length - 1] = 1.0f;
				}
				else
				{
					positions = new float[m_pos.Count];
					m_pos.CopyTo(positions, 0);
				}
				cblend = new ColorBlend(colors.Length);
				cblend.Colors = colors;
				cblend.Positions = positions;
			}
			else
			{
				// A non-null m_pos is used as given, even when empty. Otherwise, an EffectArea
				// below 100 yields {0, e/100, 1}. With factors {0, 1, 1}, the color reaches
				// ColorTo at e percent and stays there; EffectArea 20 reaches it at 20%.
				if (m_pos != null)
				{
					positions = new float[m_pos.Count];
					m_pos.CopyTo(positions, 0);
				}
				else if (m_effectArea != 100)
					positions = new float[3] { 0.0f, m_effectArea / 100.0f, 1.0f };

				if (m_factor != null)
				{
					factor = new float[m_factor.Count];
					m_factor.CopyTo(factor, 0);
				}
				else if (m_effectArea != 100)
					factor = new float[3] { 0.0f, 1.0f, 1.0f };

				// A Blend is built only when both arrays exist and have equal lengths. Otherwise
				// the gradient interpolates plainly. At 100 with no explicit arrays, neither array
				// exists.
				if ((factor != null) && (positions != null) && (factor.Length == positions.Length))
				{
					blend = new Blend(positions.Length);
					blend.Factors = factor;
					blend.Positions = positions;
				}
			}

			// These properties, not the raw collection, supply the colors, so empty entries fall
			// back to host colors.
			clrFrom = this.ColorFrom;
			clrTo = this.ColorTo;
			// Horizontal, Vertical and both diagonal types map to a LinearGradientMode. Any other
			// type is handled by the Angled and Radial branches below or yields no brush.
			switch (m_gradientType)
			{
				case GradientType.Horizontal:
					mode = LinearGradientMode.Horizontal;
					break;
				case GradientType.Vertical:
					mode = LinearGradientMode.Vertical;
					break;
				case GradientType.BackwardDiagonal:
					mode = LinearGradientMode.BackwardDiagonal;
					break;
				case GradientType.ForwardDiagonal:
					mode = LinearGradientMode.ForwardDiagonal;
					break;
				default:
					linear = false;
					break;
			}

			if (linear)
			{
				LinearGradientBrush linearBrush = new LinearGradientBrush(rect, clrFrom, clrTo, mode);

				// At most one of blend and cblend is non-null, since they are built in exclusive
				// branches.
				if (blend != null)
					linearBrush.Blend = blend;
				else if (cblend != null)
					linearBrush.InterpolationColors = cblend;
				brush = linearBrush;
			}
			else if (m_gradientType == GradientType.Angled)
			{
				// The angle is in degrees, and the true argument lets GDI+ scale it to the
				// rectangle's aspect.
				LinearGradientBrush angledBrush = new LinearGradientBrush(rect, clrFrom, clrTo, m_angle, true);

				if (blend != null)
					angledBrush.Blend = blend;
				else if (cblend != null)
					angledBrush.InterpolationColors = cblend;
				brush = angledBrush;
			}
			else if (m_gradientType == GradientType.Radial)
			{
				GraphicsPath gp;
				PathGradientBrush pathBrush;

				// The gradient fills the ellipse inscribed in rect, with ColorTo at the center and
				// ColorFrom at the edge. The path is disposed once the brush has been created from
				// it.
				gp = new GraphicsPath();
				gp.AddEllipse(rect);
				pathBrush = new PathGradientBrush(gp);
				if (blend != null)
					pathBrush.Blend = blend;
				else if (cblend != null)
					pathBrush.InterpolationColors = cblend;
				brush = pathBrush;
				pathBrush.SurroundColors = new Color[1] { clrFrom };
				pathBrush.CenterColor = clrTo;
				gp.Dispose();
				radial = true;
			}

			// The rectangle corners lie outside the ellipse, so the solid ColorFrom brush is
			// returned for the caller to paint beneath the radial fill.
			if (radial)
				outer = new SolidBrush(this.ColorFrom);

			return brush;
		}

		Brush IBackgroundAdornmentPainter.BuildBrush(Rectangle rc, ref AdornmentInfo info, ref PaintInfo param, out Brush outer)
		{
			return BuildBrush(rc, ref info, ref param, out outer);
		}

		AdornmentFlags IAdornment.Draw(AdornmentItem item, IGraphicsEx gx, ref Rectangle r, ref AdornmentInfo info, ref PaintInfo param)
		{
			Brush brush;
			Brush brushOuter;

			brush = BuildBrush(r, ref info, ref param, out brushOuter);

			if (brush != null)
			{
				// The outer fill is painted first so the gradient lands on top. The clipping path
				// replaces the rectangle whenever one is supplied.
				if (brushOuter != null)
				{
					if (param.clippingPath != null)
						gx.PaintPath(brushOuter, null, param.clippingPath);
					else
						gx.PaintRectangle(brushOuter, null, r);
					brushOuter.Dispose();
				}

				if (param.clippingPath != null)
					gx.PaintPath(brush, null, param.clippingPath);
				else
					gx.PaintRectangle(brush, null, r);
				brush.Dispose();
			}

			// Paint is reported even when BuildBrush returned null and nothing was drawn.
			return AdornmentFlags.Paint;
		}

		void IAdornment.RecalcLayout(AdornmentItem item, ref Rectangle container, ref Rectangle bounds, int nExtra)
		{
			// Only the bounds are kept. BuildBrush reads them on the next draw.
			m_rectCur = bounds;
		}

		void IAdornment.GetInternalOffset(IAdornment adornment, DockArea area, out int nLeft, out int nRight)
		{
			// A background adds no internal offset to either side.
			nLeft = nRight = 0;
		}
		#endregion

		#region Serialization
		/// <include file='Include/GradientBackground/Doc.xml' path='Comments/ClassMember[@type="GradientBackground"]/*' />
		AdornmentFlags IAdornment.Flags
		{
			get { return AdornmentFlags.None; }
		}
		#endregion

		#region IAdornment Members

		IAdornmentHost IAdornment.Host
		{
			get { return m_host; }
			// The color collection receives the same host reference.
			set
			{
				m_host = value;
				m_colors.m_host = value;
			}
		}

		Color IAdornment.Color
		{
			get { return m_colors.ColorFrom; }
			set { m_colors.ColorTo = value; }
		}

		[XmlDocDescription("GradientBackground.ColorFrom")]
		[NotifyParentProperty(true)]
		public Color ColorFrom
		{
			// An empty first color is replaced by the host's AlternateBackground color when a host
			// exists. Without a host, Color.Empty is returned as stored.
			get
			{
				Color result = m_colors.ColorFrom;

				if (!result.IsEmpty || m_host == null)
					return result;
				return m_host.GetElementColor(AdornmentElementColor.AlternateBackground);
			}
			set
			{
				// On an empty list this appends the color rather than replacing one, via
				// ColorCollection.ColorFrom.
				m_colors.ColorFrom = value;
				if (m_host != null)
					m_host.OnAdornmentDirty(false, false);
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[SysaVo.WinForms.Internal.HiddenAPI]
		public bool ShouldSerializeColorFrom()
		{
			// Checks the stored color, not the host fallback the getter may return.
			return !m_colors.ColorFrom.IsEmpty;
		}

		/// <summary>
		/// The entry is blanked rather than removed, so the count is kept and the last entry stays
		/// ColorTo. The getter then falls back to the host.
		/// </summary>
		internal void ResetColorFrom()
		{
			if (m_colors.Count > 0)
				m_colors[0] = Color.Empty;
		}

		[NotifyParentProperty(true)]
		[XmlDocDescription("GradientBackground.ColorTo")]
		public Color ColorTo
		{
			get
			{
				Color result = m_colors.ColorTo;

				if (!result.IsEmpty || m_host == null)
					return result;
				// An empty or missing last color falls back to the host's Background color.
				return m_host.GetElementColor(AdornmentElementColor.Background);
			}
			set
			{
				m_colors.ColorTo = value;
				if (m_host != null)
				{
					m_host.OnAdornmentDirty(false, false);
					// Besides requesting a repaint, the new end color is pushed to the host as its
					// back color.
					m_host.SetBackColor(value);
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[SysaVo.WinForms.Internal.HiddenAPI]
		public bool ShouldSerializeColorTo()
		{
			int count = m_colors.Count;
			// Needs at least two entries, because a single entry is ColorFrom, not ColorTo.
			return count > 1 ? !m_colors[count - 1].IsEmpty : false;
		}

		internal void ResetColorTo()
		{
			int count = m_colors.Count;

			if (count > 1)
				m_colors[count - 1] = Color.Empty;
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Collection<Color> Colors
		{
			get { return m_colors; }
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Collection<float> Position
		{
			// Reading this creates an empty list, so m_pos is no longer null. In the two-color
			// case BuildBrush then stops deriving positions from EffectArea, and the length check
			// against the derived three factors skips the Blend.
			get
			{
				if (m_pos == null)
					m_pos = new TraceableCollection<float>();
				return m_pos;
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Collection<float> Factor
		{
			get
			{
				if (m_factor == null)
					m_factor = new TraceableCollection<float>();
				return m_factor;
			}
		}

		[XmlDocDescription("GradientBackground.Angle")]
		[NotifyParentProperty(true)]
		[DefaultValue(DEFAULT_ANGLE)]
		public float Angle
		{
			get { return m_angle; }
			set
			{
				m_angle = m_container.Set(value, PropertyIndex.AngleSlot);
				if (m_host != null)
					m_host.OnAdornmentDirty(false, false);
			}
		}

		[DefaultValue(GradientType.Vertical)]
		[XmlDocDescription("GradientBackground.Type")]
		[NotifyParentProperty(true)]
		public GradientType Type
		{
			get { return m_gradientType; }
			set
			{
				m_gradientType = m_container.Set(value, PropertyIndex.TypeSlot);
				if (m_host != null)
					m_host.OnAdornmentDirty(false, false);
			}
		}

		[NotifyParentProperty(true)]
		[DefaultValue(DEFAULT_EFFECTAREA)]
		[XmlDocDescription("GradientBackground.Type")]
		public int EffectArea
		{
			get { return m_effectArea; }
			set
			{
				// Clamped to 0..100 before storing, so 150 becomes 100 and -5 becomes 0. At 100
				// BuildBrush derives no blend.
				m_effectArea = m_container.Set(Math.Max(Math.Min(value, 100), 0), PropertyIndex.EffectAreaSlot);
				if (m_host != null)
					m_host.OnAdornmentDirty(false, false);
			}
		}
		#endregion

		/// <summary>
		/// Specialized list that calls the host on changes.
		/// </summary>
		internal class ColorCollection : TraceableCollection<Color>
		{
			internal IAdornmentHost m_host;

			public ColorCollection() : base()
			{
			}

			/// <summary>
			/// Index 0 of the list. The getter returns Color.Empty when the list is empty, and the
			/// setter appends when there is no entry yet.
			/// </summary>
			internal Color ColorFrom
			{
				get
				{
					if (this.Count > 0)
						return Items[0];
					return Color.Empty;
				}
				set
				{
					if (this.Count > 0)
						Items[0] = value;
					else
						Add(value);
				}
			}

			/// <summary>
			/// The last entry, but only once there are at least two. Set on an empty list, it pads
			/// with Color.Empty, so setting red gives [Empty, Red]. Set on a one-entry list, it
			/// appends, keeping the existing entry as ColorFrom.
			/// </summary>
			internal Color ColorTo
			{
				get
				{
					if (this.Count > 1)
						return Items[this.Count - 1];
					return Color.Empty;
				}
				set
				{
					if (this.Count > 1)
					{
						Items[this.Count - 1] = value;
						return;
					}
					if (this.Count == 0)
						Add(Color.Empty);
					Add(value);
				}
			}
		}

	}
}
