/*
 * SimpleBorder is an adornment that draws a single-style border, either around an element or as a
 * strip along the edge where a panel docks. Its three settings (type, color and the opposite flag)
 * live in fields, and every write goes through a PropertyManager slot, so binary state and
 * persisted output can tell explicitly set values from defaults. Draw and RecalcLayout both turn
 * the public SimpleBorderType into a BorderCoreType with ScrutinizeType, pick the edges with
 * Scrutinize, and then call SimpleBorderCore.DrawEdge or CalcEdge. Property setters tell an
 * attached host that it is dirty.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using ChartFX.WinForms;
using ChartFX.WinForms.Adornments;
using ChartFX.WinForms.Adornments.Internal;
using ns = ChartFX.WinForms;
using SysaVo.WinForms;
using SysaVo.WinForms.Internal;
namespace ChartFX.WinForms.Adornments {
	[TypeConverter(typeof(SimpleBorderConverter))]
	public sealed class SimpleBorder : MarshalByRefObject, IPropertyManagerContainer, IAdornment, IDisposable, IBorderAdornmentPainter, IBorderAdornment, IPersistable {
		#region Instance Fields
		private SimpleBorderType	x_nType;
		private Color				x_clrOuter;
		private bool				x_bInternalOpposite;
		
		IAdornmentHost				x_host;
		#endregion
		
		#region PropertyManager
		/// <summary>
		/// The order of these names matches the PropertySlots indexes 0, 1 and 2 that Save, Load
		/// and the setters use.
		/// </summary>
		static readonly string[] s_PMNames = { "Type", "Color", "InternalOpposite" };
		PropertyManager PropertyManager = new PropertyManager(s_PMNames, new int[0]);
		
		/// <summary>
		/// Writes the manager's binary state and reports whether any slot is set or dirty, so the
		/// caller can decide whether this object needs anything stored.
		/// </summary>
		private void InsideResolveNestedProperties(System.IO.BinaryWriter writer, int nFlags, int nObjectID, bool bSave, out bool bAnySet, out bool bAnyDirty) {
			PropertyManager.SaveState(writer, nFlags, nObjectID);
			bAnySet = PropertyManager.IsAnySet;
			bAnyDirty = PropertyManager.IsAnyDirty;
		}
#region IPropertyManagerContainer implementation
		void IPropertyManagerContainer.ResolveNestedProperties(System.IO.BinaryWriter writer, int nFlags, int nObjectID, bool bSave, out bool bAnySet, out bool bAnyDirty) {
			InsideResolveNestedProperties(writer, nFlags, nObjectID, bSave, out bAnySet, out bAnyDirty);
		}
		private void InsideRestorePropertyManagers(System.IO.BinaryReader reader, int nFlags, int nObjectID, bool bSave) {
			PropertyManager.RestoreFromState(reader, nFlags, nObjectID);
		}
#endregion
		void IPropertyManagerContainer.RestorePropertyManagers(System.IO.BinaryReader reader, int nFlags, int nObjectID, bool bSave) {
			InsideRestorePropertyManagers(reader, nFlags, nObjectID, bSave);
		}
#region IPropertyManagerContainer implementation
		private void InsideResetDirty() {
			PropertyManager.ResetDirty();
		}
		void IPropertyManagerContainer.ResetDirty() {
			InsideResetDirty();
		}
#endregion
#region IPropertyManagerContainer implementation
		private void InsideMakeSetDirty() {
			PropertyManager.MakeSetDirty();
		}
		void IPropertyManagerContainer.MakeSetDirty() {
			InsideMakeSetDirty();
		}
#endregion
		#endregion
		
		#region IPersist implementation
		void IPersistable.Save(IPersistWriter writer) {
			Save(writer);
		}
		/// <summary>
		/// Each property is written only when the manager says its slot should be serialized for
		/// this writer, so unset values are left out of the output.
		/// </summary>
		private void Save(IPersistWriter writer) {
			PropertyManager.Save(writer);
			if (PropertyManager.ShouldSerialize(writer, PropertySlots.TypeIndex)) {
				writer.WriteEnum("Type", (ulong)x_nType, typeof(SimpleBorderType));
			}
			if (PropertyManager.ShouldSerialize(writer, PropertySlots.ColorIndex)) {
				writer.Write("Color", x_clrOuter);
			}
			if (PropertyManager.ShouldSerialize(writer, PropertySlots.InternalOppositeIndex)) {
				writer.Write("InternalOpposite", x_bInternalOpposite);
			}
		}
		void IPersistable.Load(IPersistReader reader) {
			Load(reader);
		}
		/// <summary>
		/// Reads the three properties in the same order Save writes them. In non-compact styles, a
		/// property that the stream does not supply is reset to its default; compact styles leave
		/// the current value alone.
		/// </summary>
		private void Load(IPersistReader reader) {
			bool				bResetUnread, bAttr;
			SimpleBorderType	nType = 0;
			Color				clr = default(Color);
			bool				bOpposite = false;
			
			PropertyManager.Load(reader);
			// bResetUnread is true for any style without the Compact bit. For example, a
			// non-compact read with no "Color" entry runs ResetColor, so Color falls back to the
			// host's border color.
			bResetUnread = (reader.Style & PersistStyle.Compact) == 0;
			bAttr = false;
			if (PropertyManager.ShouldSerialize(reader, PropertySlots.TypeIndex)) {
				nType = (SimpleBorderType)(int)reader.ReadEnum("Type", typeof(SimpleBorderType), out bAttr);
				if (bAttr) {
					x_nType = PropertyManager.Set<SimpleBorderType>(nType, PropertySlots.TypeIndex);
				}
			}
			// bAttr stays false when the slot is skipped or the entry is missing, and both cases
			// lead to the reset.
			if (bResetUnread && !bAttr) {
				ResetType();
			}
			// bAttr is cleared before each property so that a hit on the previous one cannot block
			// this one's reset.
			bAttr = false;
			if (PropertyManager.ShouldSerialize(reader, PropertySlots.ColorIndex)) {
				clr = default(Color);
				bAttr = reader.Read("Color", ref clr);
				if (bAttr) {
					x_clrOuter = PropertyManager.Set<Color>(clr, PropertySlots.ColorIndex);
				}
			}
			if (bResetUnread && !bAttr) {
				ResetColor();
			}
			bAttr = false;
			if (PropertyManager.ShouldSerialize(reader, PropertySlots.InternalOppositeIndex)) {
				bOpposite = false;
				bAttr = reader.Read("InternalOpposite", ref bOpposite);
				if (bAttr) {
					x_bInternalOpposite = PropertyManager.Set<bool>(bOpposite, PropertySlots.InternalOppositeIndex);
				}
			}
			if (bResetUnread && !bAttr) {
				ResetInternalOpposite();
			}
		}
		#endregion

		#region Shoud Serialize Functions
		private bool ShouldSerializeType() {
			return PropertyManager.IsSet(PropertySlots.TypeIndex);
		}
		/// <include file='doc.xml' path='doc/members/member[@name="M:ChartFX.WinForms.Adornments.SimpleBorder.ResetType"]/*'/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetType() {
			// The default is SimpleBorderType.Color, which matches the DefaultValue attribute on
			// Type.
			x_nType = PropertyManager.Reset<SimpleBorderType>(PropertySlots.TypeIndex, SimpleBorderType.Color);
		}
		private bool ShouldSerializeColor() {
			return PropertyManager.IsSet(PropertySlots.ColorIndex);
		}
		/// <include file='doc.xml' path='doc/members/member[@name="M:ChartFX.WinForms.Adornments.SimpleBorder.ResetColor"]/*'/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetColor() {
			// Color.Empty is the default and means "no own color": the Color getter then asks the
			// host, and Draw falls back to the external color.
			x_clrOuter = PropertyManager.Reset<Color>(PropertySlots.ColorIndex, Color.Empty);
		}
		private bool ShouldSerializeInternalOpposite() {
			return PropertyManager.IsSet(PropertySlots.InternalOppositeIndex);
		}
		/// <include file='doc.xml' path='doc/members/member[@name="M:ChartFX.WinForms.Adornments.SimpleBorder.ResetInternalOpposite"]/*'/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetInternalOpposite() {
			x_bInternalOpposite = PropertyManager.Reset<bool>(PropertySlots.InternalOppositeIndex, false);
		}
		#endregion
		#region Construction & Destruction
		/// <include file='doc.xml' path='doc/members/member[@name="M:ChartFX.WinForms.Adornments.SimpleBorder.#ctor"]/*'/>
		public SimpleBorder() : this(SimpleBorderType.Color) {}
		/// <include file='doc.xml' path='doc/members/member[@name="M:ChartFX.WinForms.Adornments.SimpleBorder.#ctor(ChartFX.WinForms.Adornments.SimpleBorderType,System.Drawing.Color)"]/*'/>
		public SimpleBorder(SimpleBorderType type, Color clr) {
			x_nType				= PropertyManager.Set<SimpleBorderType>(type, PropertySlots.TypeIndex);
			if (!clr.IsEmpty) {
				x_clrOuter			= PropertyManager.Set<Color>(clr, PropertySlots.ColorIndex);
			}
		}
		/// <include file='doc.xml' path='doc/members/member[@name="M:ChartFX.WinForms.Adornments.SimpleBorder.#ctor(ChartFX.WinForms.Adornments.SimpleBorderType)"]/*'/>
		public SimpleBorder(SimpleBorderType type) : this(type, Color.Empty) {}
		#endregion
		/// <summary>
		/// Every type gets FullBorder and DoubleBuffer. Only None, Color, Dark and Light also get
		/// Printable, so the raised, sunken, etched and bump styles are never flagged printable.
		/// </summary>
		ns.Adornments.Internal.AdornmentFlags IAdornment.Flags {
			get {
				ns.Adornments.Internal.AdornmentFlags	flags;
				flags	= ns.Adornments.Internal.AdornmentFlags.FullBorder | ns.Adornments.Internal.AdornmentFlags.DoubleBuffer;
				switch (x_nType) {
				case SimpleBorderType.None:
				case SimpleBorderType.Color:
				case SimpleBorderType.Dark:
				case SimpleBorderType.Light:
					flags	|= ns.Adornments.Internal.AdornmentFlags.Printable;
					break;
				}
				return flags;
			}
		}
		ns.Adornments.Internal.IAdornmentHost IAdornment.Host {
			get {
				return x_host;
			}
			set {
				x_host	= value;
			}
		}
		/// <summary>
		/// Wraps the call as a Border item with bNoBack set. The background fill at the end of
		/// IAdornment.Draw then runs only through the internal-dock condition there, not
		/// unconditionally.
		/// </summary>
		public void Draw(IGraphicsEx gx, Rectangle r, Color clrExternal) {
			AdornmentInfo ai		= new AdornmentInfo();
			ai.clrExternal			= clrExternal;
			ai.bNoBack				= true;
			PaintInfo pi			= new PaintInfo();
			pi.adornment			= this;
			pi.gx					= gx;
			((IAdornment)this).Draw(AdornmentItem.Border, gx, ref r, ref ai, ref pi);
		}
		void IBorderAdornmentPainter.FillOutsideMargin(IGraphicsEx gx, PaintInfo paintinfo, Rectangle rectMargin) {
		}
		void IBorderAdornmentPainter.GetClippingPath(IGraphicsEx gx, AdornmentItem item, ref PaintInfo paintinfo, Rectangle rect) {
		}

		/// <summary>
		/// nParam carries the DockArea. For type None no edge is drawn, but the background step
		/// below still runs.
		/// </summary>
		ns.Adornments.Internal.AdornmentFlags IAdornment.Draw(AdornmentItem item, IGraphicsEx gx, ref Rectangle r, ref AdornmentInfo adornmentinfo, ref PaintInfo paintinfo) {
			if (x_nType != SimpleBorderType.None) {
				DockArea				dock	= (DockArea)adornmentinfo.nParam;
				ns.Adornments.Internal.BorderCoreFlag         flags	= Scrutinize(item, dock);
				BorderCoreType			ctype	= ScrutinizeType();
				Color					clr		= Color;
				// The own color wins, then the host's color (through the getter), then the
				// caller's external color.
				if (clr.IsEmpty) {
					clr		= adornmentinfo.clrExternal;
				}
				switch (item) {
				case AdornmentItem.Border:
					SimpleBorderCore.DrawEdge(gx, ref r, ctype, flags, clr, false);
					break;
				// Draws a strip along the docked side rather than a frame, and then removes the
				// strip's thickness from r.
				case AdornmentItem.InternalBorder: {
					Rectangle	edge		= new Rectangle(0, 0, 0, 0);
					Rectangle	border		= r;
					bool		bOffset		= true;
					// Etched and Bump keep only their left and top edges and skip the outside
					// offset. Other non-flat types swap the edge order, and flat types also drop
					// right and bottom.
					if (ctype == (BorderCoreType.RaisedInner | BorderCoreType.SunkenOuter) || ctype == (BorderCoreType.SunkenInner | BorderCoreType.RaisedOuter)) {
						bOffset		= false;
						flags		&= ~(ns.Adornments.Internal.BorderCoreFlag.Right | ns.Adornments.Internal.BorderCoreFlag.Bottom);
					} else if ((ctype & BorderCoreType.Flat) == 0) {
						flags		|= ns.Adornments.Internal.BorderCoreFlag.Swap;
					} else {
						flags		&= ~(ns.Adornments.Internal.BorderCoreFlag.Right | ns.Adornments.Internal.BorderCoreFlag.Bottom);
					}
					// CalcEdge runs on a zero-size rectangle, so the negated width and height it
					// leaves are the strip's thickness for these flags.
					SimpleBorderCore.CalcEdge(ref edge, ctype, flags, true);
					int	nWidth		= -edge.Width;
					int	nHeight		= -edge.Height;
					// For a Left dock the strip sits at the right side of r. Example: r.X 10,
					// Width 100, nWidth 2 gives border.X 108 and Width 2. For Right and Bottom
					// docks the strip stays at r's origin.
					if (ns.Adornments.Internal.AdornmentUtils.IsVertical(dock)) {
						if (dock == DockArea.Left) {
							border.X	= border.Right - nWidth;
						}
						border.Width	= nWidth;
					} else {
						if (dock == DockArea.Top) {
							border.Y	= border.Bottom - nHeight;
						}
						border.Height	= nHeight;
					}
					// The outer adornment's offsets lengthen the strip by nl before it and nr
					// after it, so its ends meet the outer border.
					if (adornmentinfo.adornmentOutside != null && bOffset) {
						int	nl, nr;
						adornmentinfo.adornmentOutside.GetInternalOffset(this, dock, out nl, out nr);
						if (ns.Adornments.Internal.AdornmentUtils.IsVertical(dock)) {
							border.Y		-= nl;
							border.Height	+= nl + nr;
						} else {
							border.X		-= nl;
							border.Width	+= nl + nr;
						}
					}
					SimpleBorderCore.DrawEdge(gx, ref border, ctype, flags, clr, false);
					// Shrinks r on the same side where the strip was drawn. Continuing the Left
					// example, r.Width becomes 98 with X unchanged. For a Right dock, X moves by 2
					// instead.
					if (ns.Adornments.Internal.AdornmentUtils.IsVertical(dock)) {
						if (dock == DockArea.Right) {
							r.X			+= nWidth;
						}
						r.Width			-= nWidth;
					} else {
						if (dock == DockArea.Bottom) {
							r.Y			+= nHeight;
						}
						r.Height		-= nHeight;
					}
					break;
				}
				// With InternalOpposite set, only the opposite style is drawn. Otherwise non-flat
				// types draw the opposite edge first and then the normal one, giving a double
				// edge. Flat types draw the normal edge only.
				case AdornmentItem.InternalRectBorder: {
					BorderCoreType	ctypeOpposite	= ScrutinizeOppositeType();
					if (x_bInternalOpposite) {
						ctype	= ctypeOpposite;
					} else if ((ctype & BorderCoreType.Flat) == 0) {
						SimpleBorderCore.DrawEdge(gx, ref r, ctypeOpposite, flags, clr, false);
					}
					SimpleBorderCore.DrawEdge(gx, ref r, ctype, flags, clr, false);
					break;
				}
				}
			}
			bool	bPaint	= false;
			// The background is filled only for an internal dock border whose back color differs
			// from the external color and is not Transparent, and only when the Dispatch paint bar
			// bit is set. Callers that leave bNoBack false are always filled.
			if (adornmentinfo.dockBorder == DockBorder.Internal && adornmentinfo.clrBack != adornmentinfo.clrExternal) {
				bPaint		= adornmentinfo.clrBack != Color.Transparent;
			}
			if (!adornmentinfo.bNoBack || (bPaint && (paintinfo.paintBar & PaintBar.Dispatch) != 0)) {
				ns.Adornments.Internal.AdornmentUtils.PaintBackground(ref paintinfo, ref r, paintinfo.adornmentBack, adornmentinfo.clrBack);
			}
			return ns.Adornments.Internal.AdornmentFlags.Paint;
		}
		/// <summary>
		/// Reserves room for the edges Draw paints by shrinking r. Type None leaves r untouched.
		/// </summary>
		void IAdornment.RecalcLayout(AdornmentItem item, ref Rectangle r, ref Rectangle rc, int nExtra) {
			if (x_nType == SimpleBorderType.None) {
				return;
			}
			DockArea				dock	= (DockArea)nExtra;
			ns.Adornments.Internal.BorderCoreFlag	flags	= Scrutinize(item, dock);
			BorderCoreType			ctype	= ScrutinizeType();
			Rectangle				border	= r;
			if (item == AdornmentItem.InternalBorder) {
				// The same edge trimming as in Draw, so the reserved thickness matches the drawn
				// strip.
				if (ctype == (BorderCoreType.RaisedInner | BorderCoreType.SunkenOuter) || ctype == (BorderCoreType.SunkenInner | BorderCoreType.RaisedOuter) || (ctype & BorderCoreType.Flat) != 0) {
					flags	&= ~(ns.Adornments.Internal.BorderCoreFlag.Right | ns.Adornments.Internal.BorderCoreFlag.Bottom);
				}
			}
			SimpleBorderCore.CalcEdge(ref r, ctype, flags, true);
			// For Left and Top docks the origin is restored, so only the far side shrinks. This
			// matches Draw, which places those strips at the right or bottom of r.
			if (item == AdornmentItem.InternalBorder) {
				if (dock == DockArea.Left) {
					r.X		= border.X;
				} else if (dock == DockArea.Top) {
					r.Y		= border.Y;
				}
			} else if (item == AdornmentItem.InternalRectBorder && !x_bInternalOpposite && (ctype & BorderCoreType.Flat) == 0) {
				SimpleBorderCore.CalcEdge(ref r, ctype, flags, true);
			}
		}
		/// <summary>
		/// Counts the edge layers: one for the Outer bit and one for the Inner bit. For Color
		/// (Outer | Flat) the Outer bit is present, so nPos is at least 1. Horizontal docks report
		/// one less on the right side.
		/// </summary>
		void IAdornment.GetInternalOffset(IAdornment adornment, DockArea eDockArea, out int nLeft, out int nRight) {
			Scrutinize(AdornmentItem.InternalBorder, eDockArea);
			BorderCoreType	ctype	= ScrutinizeType();
			int				nPos	= 0;
			if ((ctype & BorderCoreType.Outer) != 0) {
				nPos++;
			}
			if ((ctype & BorderCoreType.Inner) != 0) {
				nPos++;
			}
			nLeft					= nPos;
			nRight					= nPos;
			if (ns.Adornments.Internal.AdornmentUtils.IsHorizontal(eDockArea)) {
				nRight					-= 1;
			}
		}
		void IDisposable.Dispose() {}
		#region ToString Definition
		public override string ToString() {
			return "Simple Border";
		}
		#endregion

		/// <summary>
		/// These indexes must stay in step with the order of s_PMNames.
		/// </summary>
		private	static class PropertySlots {
			public	const int	TypeIndex	= 0;
			public	const int	ColorIndex	= 1;
			public	const int	InternalOppositeIndex	= 2;
		}
		/// <summary>
		/// An internal border docked Left or Right uses only the left and right edges, and one
		/// docked Top or Bottom uses only the top and bottom. Every other case gets all four edges.
		/// Adjust is always included.
		/// </summary>
		private ns.Adornments.Internal.BorderCoreFlag Scrutinize(AdornmentItem item, DockArea dock) {
			if (item == AdornmentItem.InternalBorder) {
				switch (dock) {
				case DockArea.Left:
				case DockArea.Right:
					return ns.Adornments.Internal.BorderCoreFlag.Left | ns.Adornments.Internal.BorderCoreFlag.Right | ns.Adornments.Internal.BorderCoreFlag.Adjust;
				case DockArea.Top:
				case DockArea.Bottom:
					return ns.Adornments.Internal.BorderCoreFlag.Top | ns.Adornments.Internal.BorderCoreFlag.Bottom | ns.Adornments.Internal.BorderCoreFlag.Adjust;
				}
			}
			return ns.Adornments.Internal.BorderCoreFlag.Top | ns.Adornments.Internal.BorderCoreFlag.Left | ns.Adornments.Internal.BorderCoreFlag.Right | ns.Adornments.Internal.BorderCoreFlag.Bottom | ns.Adornments.Internal.BorderCoreFlag.Adjust;
		}
		/// <summary>
		/// Values not listed, including None, map to BorderCoreType.None.
		/// </summary>
		private BorderCoreType ScrutinizeType() {
			switch (x_nType) {
			case SimpleBorderType.Color:
				return BorderCoreType.Outer | BorderCoreType.Flat;
			case SimpleBorderType.Dark:
				return BorderCoreType.DarkOuter;
			case SimpleBorderType.Light:
				return BorderCoreType.LightOuter;
			case SimpleBorderType.SunkenOuter:
				return BorderCoreType.SunkenOuter;
			case SimpleBorderType.SunkenInner:
				return BorderCoreType.SunkenInner;
			case SimpleBorderType.RaisedOuter:
				return BorderCoreType.RaisedOuter;
			case SimpleBorderType.RaisedInner:
				return BorderCoreType.RaisedInner;
			case SimpleBorderType.Raised:
				return BorderCoreType.RaisedInner | BorderCoreType.RaisedOuter;
			case SimpleBorderType.Etched:
				return BorderCoreType.RaisedInner | BorderCoreType.SunkenOuter;
			case SimpleBorderType.Bump:
				return BorderCoreType.SunkenInner | BorderCoreType.RaisedOuter;
			case SimpleBorderType.Sunken:
				return BorderCoreType.SunkenInner | BorderCoreType.SunkenOuter;
			}
			return BorderCoreType.None;
		}
		/// <summary>
		/// Swaps raised and sunken in each layer. Color, Dark, Light, Etched and Bump map to the
		/// same value as in ScrutinizeType, so for them the opposite looks like the normal style.
		/// </summary>
		private BorderCoreType ScrutinizeOppositeType() {
			switch (x_nType) {
			case SimpleBorderType.Color:
				return BorderCoreType.Outer | BorderCoreType.Flat;
			case SimpleBorderType.Dark:
				return BorderCoreType.DarkOuter;
			case SimpleBorderType.Light:
				return BorderCoreType.LightOuter;
			case SimpleBorderType.SunkenOuter:
				return BorderCoreType.RaisedOuter;
			case SimpleBorderType.SunkenInner:
				return BorderCoreType.RaisedInner;
			case SimpleBorderType.RaisedOuter:
				return BorderCoreType.SunkenOuter;
			case SimpleBorderType.RaisedInner:
				return BorderCoreType.SunkenInner;
			case SimpleBorderType.Raised:
				return BorderCoreType.SunkenOuter | BorderCoreType.SunkenInner;
			case SimpleBorderType.Etched:
				return BorderCoreType.RaisedInner | BorderCoreType.SunkenOuter;
			case SimpleBorderType.Bump:
				return BorderCoreType.RaisedOuter | BorderCoreType.SunkenInner;
			case SimpleBorderType.Sunken:
				return BorderCoreType.RaisedOuter | BorderCoreType.RaisedInner;
			}
			return BorderCoreType.None;
		}
		#region SimpleBorderType Members
		/// <summary>
		/// Unlike the other setters, this one passes true, true to OnAdornmentDirty. A type change
		/// can alter the edge thickness that RecalcLayout reserves.
		/// </summary>
		[XmlDocDescription("SimpleBorder.Type")]
		[DefaultValue(SimpleBorderType.Color)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[NotifyParentProperty(true)]
		public SimpleBorderType Type {
			get {
				return x_nType;
			}
			set {
				x_nType				= PropertyManager.Set<SimpleBorderType>(value,PropertySlots.TypeIndex);
				if (x_host != null) {
					x_host.OnAdornmentDirty(true, true);
				}
			}
		}

		#endregion
		#region Color Members
		[XmlDocDescription("SimpleBorder.Color")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[NotifyParentProperty(true)]
		public Color Color {
			// When no own color is set and a host is attached, the getter returns the host's
			// border color instead of the stored empty value.
			get {
				if (x_host != null && x_clrOuter.IsEmpty) {
					return x_host.GetElementColor(AdornmentElementColor.Border);
				}
				return x_clrOuter;
			}
			// Setting Color.Empty still marks the slot set, but the getter and Draw then fall back
			// to the host or external color again.
			set {
				x_clrOuter				= PropertyManager.Set<Color>(value,PropertySlots.ColorIndex);
				if (x_host != null) {
					x_host.OnAdornmentDirty(false, false);
				}
			}
		}

		#endregion
		#region IniernalOpposite Members
		[XmlDocDescription("SimpleBorder.InternalOpposite")]
		[DefaultValue(false)]
		public bool InternalOpposite {
			// Only the InternalRectBorder item reads this flag, in both Draw and RecalcLayout.
			get {
				return x_bInternalOpposite;
			}
			set {
				x_bInternalOpposite		= PropertyManager.Set<bool>(value,PropertySlots.InternalOppositeIndex);
				if (x_host != null) {
					x_host.OnAdornmentDirty(false, false);
				}
			}
		}

		#endregion
	}
}
