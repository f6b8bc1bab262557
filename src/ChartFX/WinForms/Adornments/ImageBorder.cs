/*
 * Paints a chart border from bitmap segments: corners, stretched edges, internal separator lines,
 * an inner rectangle and titles, with an optional external colour and background fill. Border
 * images come either from a named .resources file or from a static table with one entry per
 * ImageBorderType. A border built from that table is cached there and shared between instances,
 * and painting through it is serialised by the entry's mutex. Changing Type, or finishing a load,
 * rebuilds the descriptor (painter_) from the border and carries the external colour and host
 * across. The host calls RecalcLayout to shrink rectangles and Draw to paint, choosing border,
 * internal line or inner rectangle by AdornmentItem, while Type and Color persist through a
 * PropertyManager.
 */
using System;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Threading;
using System.Xml.Serialization;
using System.ComponentModel;
using System.ComponentModel.Design;
using SysaVo.WinForms.Internal;
using ChartFX.WinForms.Adornments.Internal;

namespace ChartFX.WinForms.Adornments
{
    /// <summary>
    /// ImageBorder class encapsulates the notion of pictorial border.
    /// </summary>
    [TypeConverter(typeof(ImageBorderConverter))]
    public sealed class ImageBorder : MarshalByRefObject,
    IPropertyManagerContainer, IAdornment, IDisposable, IBorderAdornmentPainter, IBorderAdornment, IPersistable
    { private PropertyManager/*!*/ pm_ = new PropertyManager(s_names, new int[0]);

        /// <summary>
        /// Passed as the image name when the constructor that takes a file name builds its border
        /// from a .resources file.
        /// </summary>
        internal const string BorderImageFile = "border01.bmp";
        internal const string MaskImageFile = "mask01.bmp";
        internal const string MaskExtImageFile = "maskExt01.bmp";

        /// <summary>
        /// Descriptor created from border_ by CreateDescriptor. It holds the external colour and
        /// host, and does the segment drawing, margin and shadow adjustments. It is replaced each
        /// time the border is rebuilt.
        /// </summary>
        private AdornmentDescriptor/*?*/ painter_;
        /// <summary>
        /// Border whose bounds, flags, layers and gradient data drive layout and painting. It may
        /// be the cached instance shared with other ImageBorders of the same type.
        /// </summary>
        private AdornmentBase/*?*/ border_;
        /// <summary>
        /// Set true by UpdateType and false by the file constructor; Dispose only disposes border_
        /// when it is false.
        /// </summary>
        private bool sharedBorder_;

        /// <summary>
        /// Current type, kept in step with the Type slot of pm_ through pm_.Set and pm_.Reset.
        /// </summary>
        private ImageBorderType type_;

        /// <summary>
        /// Host set through IAdornment.Host. RecalcLayout uses it to measure titles,
        /// UpdateBackColor uses it to set the back colour, and the setters use it to raise
        /// OnAdornmentDirty.
        /// </summary>
        private IAdornmentHost/*?*/ host_;

        /// <summary>
        /// Index into s_resources for the current type, used by Draw to find the entry's mutex. It
        /// is -1 for a border loaded from a file, which turns locking off.
        /// </summary>
        private int resIndex_;

        /// <summary>
        /// Table with one entry per ImageBorderType value, created once by Init. It is volatile so
        /// that the unlocked null test in Init sees a fully built array once it has been published.
        /// </summary>
        private static volatile BorderCacheEntry[]/*?*/ s_resources;
        /// <summary>
        /// Lock object guarding the one-time build of s_resources in Init.
        /// </summary>
        private static Object/*!*/ s_syncRoot = new Object();

        /// <summary>
        /// Property names indexed by PropertyIndexes: Type at 0, Color at 1.
        /// </summary>
        private static string[]/*!*/ s_names = new string[] { "Type", "Color" };

        /// <summary>
        /// When true, built borders are stored in s_resources and reused, and Draw takes the
        /// entry's mutex. When false, each UpdateType builds a new border and Draw takes no lock.
        /// </summary>
        private static bool s_cacheBorders = true;

        /// <summary>
        /// An explicit static constructor makes the static field initializers run just before the
        /// type is first used, rather than at a time the runtime chooses.
        /// </summary>
        static ImageBorder() { }


        /// <summary>
        /// Resolves nested properties with default values.
        /// </summary>
        /// <returns>Property manager container in the list only if it has some relevant properties set.</returns>
        private PropertyManager.ContainerCollection/*?*/ ResolveNestedProperties()
        {
            // No nested property containers exist here, so null is returned.
            return null;
        }

        /// <summary>
        /// Writes the Type and Color slots through pm_. The out values then report whether any slot
        /// is set or dirty, which the parent container uses to know what was saved.
        /// </summary>
        private void SaveState(
            BinaryWriter/*!*/ writer,
            int nParentHandle,
            int nPropsToBeSaved,
            bool bSaveDefaults,
            out bool bSomePropertiesSaved,
            out bool bSomeDirtyPropertiesSaved)
        {
            pm_.SaveState(writer, nParentHandle, nPropsToBeSaved);
            bSomePropertiesSaved = pm_.IsAnySet;
            bSomeDirtyPropertiesSaved = pm_.IsAnyDirty;
        }

        // Interface IPropertyManagerContainer

        void IPropertyManagerContainer.ResolveNestedProperties(BinaryWriter/*!*/ writer,
            int nParentHandle, int nPropsToBeSaved, bool bSaveDefaults,
            out bool bSomePropertiesSaved,
            out bool bSomeDirtyPropertiesSaved)
        { SaveState(writer, nParentHandle, nPropsToBeSaved, bSaveDefaults, out bSomePropertiesSaved, out bSomeDirtyPropertiesSaved); }

        /// <summary>
        /// Restores the property-manager state written by SaveState, taking the same handle and
        /// count arguments.
        /// </summary>
        private void RestoreFromState(BinaryReader reader, int nParentHandle, int nPropsToLoad, bool bLoadDefaults)
        {
            pm_.RestoreFromState(reader, nParentHandle, nPropsToLoad);
        }

        void IPropertyManagerContainer.RestorePropertyManagers(BinaryReader reader, int nParentHandle,
            int nPropsToLoad, bool bLoadDefaults)
        { RestoreFromState(reader, nParentHandle, nPropsToLoad, bLoadDefaults); }

        /// <summary>
        /// Internal update that resets dirty flags of all encapsulated
        /// properties. <br></br>
        /// Called by the <code>ResetDirty</code> method.
        /// </summary>
        private void UpdateResetDirty()
        { pm_.ResetDirty(); }

        void IPropertyManagerContainer.ResetDirty()
        { UpdateResetDirty(); }

        /// <summary>
        /// Marks all encapsulated properties as set (i.e. non-default).
        /// Called by the <code>MakeSetDirty</code> method.
        /// </summary>
        private void UpdateMakeSetDirty()
        { pm_.MakeSetDirty(); }

        void IPropertyManagerContainer.MakeSetDirty()
        { UpdateMakeSetDirty(); }

        // Interface IPersistable

        void IPersistable.Save(IPersistWriter writer)
        {
            Save(writer);
        }
        /// <summary>
        /// Writes each property only when pm_ says it should be serialized for this writer. Type is
        /// written as an enum widened through int to ulong. Color is read back from the descriptor,
        /// since no field holds it.
        /// </summary>
        private void Save(IPersistWriter writer)
        {
            pm_.Save(writer);
            if (pm_.ShouldSerialize(writer, PropertyIndexes.TypeIndex))
                writer.WriteEnum("Type", (ulong)(int)type_, typeof(ImageBorderType));
            if (pm_.ShouldSerialize(writer, PropertyIndexes.ColorIndex))
                writer.Write("Color", painter_.GetExternalColor());
        }

        void IPersistable.Load(IPersistReader reader)
        {
            Load(reader);
        }
        /// <summary>
        /// Reads Type and then Color. A value that is read is stored through pm_.Set, so it counts
        /// as set. PostLoad then rebuilds the border for whatever type_ ends up being.
        /// </summary>
        private void Load(IPersistReader reader)
        {
            pm_.Load(reader);
            // PersistStyle.User clear means a full load: any property missing from the stream is
            // reset to its default. With it set, missing properties keep their current values.
            bool _bNeedsReset = (reader.Style & PersistStyle.User) == 0;
            bool _read = false;

            if (pm_.ShouldSerialize(reader, PropertyIndexes.TypeIndex))
            {
                ImageBorderType _value = (ImageBorderType)(int)reader.ReadEnum("Type", typeof(ImageBorderType), out _read);
                if (_read)
                    type_ = pm_.Set(_value, PropertyIndexes.TypeIndex);
            }
            if (_bNeedsReset && !_read)
                ResetType();

            // _read is cleared again so that a Type read successfully above cannot stop Color from
            // being reset.
            _read = false;
            if (pm_.ShouldSerialize(reader, PropertyIndexes.ColorIndex))
            {
                Color _value = new Color();
                _read = reader.Read("Color", ref _value);
                if (_read)
                    painter_.SetExternalColor(pm_.Set(_value, PropertyIndexes.ColorIndex));
            }
            if (_bNeedsReset && !_read)
                ResetColor();

            PostLoad(reader);
        }

        /// <summary>
        /// Determines whether the <code>Type</code> property should be persisted.
        /// </summary>
        private bool ShouldSerializeType()
        { return pm_.IsSet(PropertyIndexes.TypeIndex); }

        /// <summary>
        /// This method is used by designers and serializers to reset the value
        /// to its default state.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetType()
        { type_ = pm_.Reset(PropertyIndexes.TypeIndex, ImageBorderType.RoundedShadow); }

        /// <summary>
        /// Determines whether the <code>Color</code> property should be persisted.
        /// Used internally by the Chart FX component.
        /// </summary>
        [HiddenAPI, EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeColor()
        { return pm_.IsSet(PropertyIndexes.ColorIndex); }

        /// <summary>
        /// This method is used by designers and serializers to reset the value
        /// to its default state.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetColor()
        { painter_.SetExternalColor(pm_.Reset(PropertyIndexes.ColorIndex, Color.Empty)); }

        /// <summary>
        /// Initializes a new instance of the <see cref="ImageBorder"/> class with default settings. Default type is ImageBorderType.RoundedShadow.
        /// </summary>
		public ImageBorder() : this(ImageBorderType.RoundedShadow)
		{ ResetType(); }

        /// <summary> Converts the value of this instance to its equivalent string representation. </summary>
        /// <returns> The string representation of the value of this instance.</returns>
        public override string/*!*/ ToString()
        {
            // Returns the same text for every type and colour.
            return "Image Skin";
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ImageBorder"/> class with the specified type setting.
        /// </summary>
        /// <param name="type">The <see cref="ImageBorderType"/> to create.</param>
        public ImageBorder(ImageBorderType type)
            : this(type, Color.Empty)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="ImageBorder"/> class with the specified type and exterior color settings.
        /// </summary>
        /// <param name="type">The <see cref="ImageBorderType"/> to create.</param>
        /// <param name="color">The <see cref="Color"/> to apply to the exterior.</param>
        public ImageBorder(ImageBorderType type, Color color)
        {
            // Init must run first because UpdateType reads s_resources. UpdateType is called with
            // false because no descriptor exists yet to release. A non-empty colour is then
            // recorded as set and handed to the new descriptor.
            Init();
            UpdateType(type, false);
            if (!color.IsEmpty)
                painter_.SetExternalColor(pm_.Set(color, PropertyIndexes.ColorIndex));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ImageBorder"/> class, loading the border images from a .resources file.
        /// </summary>
        /// <param name="fileName">The .resources file to load on construction.</param>
		/// <exception cref="Exception">Exception is thrown if the file is not a .resources file.</exception>
		public ImageBorder(string fileName)
		{
			// Init runs here too, even though this path reads no cache entry, so that s_resources
			// exists for a later UpdateType through the Type setter or PostLoad.
			Init();			
			// -1 tells Draw not to look up a cache mutex for this border.
			resIndex_ = -1;
			AdornmentBase/*?*/ border = null;
			// The extension is compared lower-cased, so ".RESOURCES" is accepted too. Any other
			// extension leaves border null and throws below.
			string ext = Path.GetExtension(fileName).ToLower(System.Globalization.CultureInfo.CurrentCulture);
			// Here sharedBorder_ is false, so Dispose disposes border_: the border loaded
			// from this file belongs only to this instance and is disposed with it.
			sharedBorder_ = false;
			if (ext == ".resources")
			{
				ResourceSource rm = new ResourceSource(null, fileName);
				// The text name is the file's base name with .txt, so frame.resources gives
				// frame.txt. The same source rm is passed for both reader arguments and is
				// disposed once the border has been built.
				border = new SimpleBorderAdornment(rm, null, rm, BorderImageFile, Path.GetFileNameWithoutExtension(fileName) + ".txt", null);
				rm.Dispose();
			}
			// border is still null only when the extension was not .resources.
			if (border == null) throw new Exception();
			// The descriptor is created from the new border; no host or colour is carried over,
			// since this is a fresh instance.
			painter_ = border.CreateDescriptor();
			this.border_ = border;
		}
		
        /// <summary>
        /// Creates the shared resource table for all border types.
        /// </summary>
        private static void Init() {
            // Double-checked locking. The outer test skips the lock once the table exists. The
            // inner test stops two threads from both building it. The table is published only
            // after every entry is filled.
            if (s_resources == null) {
                lock (s_syncRoot) {
                    if (s_resources == null)
                    {
                        BorderCacheEntry[]/*!*/ resources;
                        // One entry per enum value, and entry i starts out naming type i.
                        // UpdateType indexes the table by the enum value, so the values must run
                        // from 0 to nTypes-1 without gaps.
                        int nTypes = Enum.GetValues(typeof(ImageBorderType)).Length;

                        resources = new BorderCacheEntry[nTypes];
                        for (int i = 0; i < nTypes; ++i)
                            resources[i].ResourceType = (ImageBorderType)i;
						// Entries 3 to 5 are remapped to the Arch resources, 7 to 13 to Solid and
						// 17 to 19 to Rounded. Those types share a resource set and differ only by
						// the type name UpdateType passes. These writes need at least twenty enum
						// values.
						resources[3].ResourceType = ImageBorderType.Arch;
						resources[4].ResourceType = ImageBorderType.Arch;
						resources[5].ResourceType = ImageBorderType.Arch;
						resources[7].ResourceType = ImageBorderType.Solid;
						resources[8].ResourceType = ImageBorderType.Solid;
						resources[9].ResourceType = ImageBorderType.Solid;
						resources[10].ResourceType = ImageBorderType.Solid;
						resources[11].ResourceType = ImageBorderType.Solid;
						resources[12].ResourceType = ImageBorderType.Solid;
						resources[13].ResourceType = ImageBorderType.Solid;
						resources[17].ResourceType = ImageBorderType.Rounded;
						resources[18].ResourceType = ImageBorderType.Rounded;
						resources[19].ResourceType = ImageBorderType.Rounded;
					s_resources = resources;
                    }
                }
            }
        }

        /// <summary>
        /// Called by users and by UpdateType before it replaces the border. painter_ must be
        /// non-null here, because Release is called on it unconditionally.
        /// </summary>
        void IDisposable.Dispose()
        {
            painter_.Release();
            // sharedBorder_ true marks a shared built-in border from the cache, which must not be
            // disposed here. Only a border loaded from a file is disposed.
            if (this.sharedBorder_ == true) return; 
            this.border_.Dispose(); 
        }

        /// <summary>
        /// Rebuilds the border and descriptor for a type. init true releases the existing
        /// descriptor and border first, as the Type setter and PostLoad need. false is used from
        /// the constructor, where painter_ is still null.
        /// </summary>
        private void UpdateType(ImageBorderType type, bool init)
        {
            int nType = (int)type;
            Color clrExternal = Color.Empty;
            IAdornmentHost/*?*/ host = null;

            // The old external colour and host are read before the release, so they can be copied
            // onto the new descriptor. On the constructor path they stay empty and null.
            if (painter_ != null)
            {
                clrExternal = painter_.ExternalColor;
                host = painter_.Host;
            }
            // Dispose must run before painter_ and border_ are overwritten, or the old descriptor
            // would never be released.
            if (init)
                ((IDisposable)this).Dispose();

            type_ = pm_.Set(type, PropertyIndexes.TypeIndex);
            // The array index equals the enum value. For example, value 4 uses entry 4, which Init
            // mapped to the Arch resources.
            this.resIndex_ = nType;
            BorderCacheEntry resource = s_resources[nType];

            AdornmentBase border;
            // A border cached by an earlier instance of the same type is reused, so border_ may be
            // shared between instances. Painting with it is serialised through the entry's Lock in
            // IAdornment.Draw.
            if (resource.Border != null)
            {
                // A border cached by an earlier build is reused, and nothing is loaded.
                border = resource.Border;
            }
            else
            {
                // The mask name comes from the requested type, while the resource source is named
                // by the entry's ResourceType.
                string descMask = type.ToString();
                PropertyReader rmBorder = new ResourceSource("Res.", resource.ResourceType.ToString());
                PropertyReader rmMask = rmBorder;
                string flags;
                // Optional flags are read from border.txt in that resource set. When present,
                // ApplyFlags yields the reader used for the border images, while rmMask keeps the
                // unmodified reader.
                AdornmentBase.ReadFlags(rmBorder, "border.txt", out flags);
                if (!string.IsNullOrEmpty(flags))
                    rmBorder = ImageUtils.ApplyFlags(rmBorder, flags);

                border = new SimpleBorderAdornment(rmBorder, null, rmMask, descMask, null, null);
                // Only when s_cacheBorders is set is the border stored in the shared table;
                // otherwise each instance builds its own border every time.
                if (s_cacheBorders)
                    s_resources[nType].SetBorder(border);

                // Both readers are disposed once the border is built. The second Dispose is
                // skipped when no flags were applied, because then both names refer to the same
                // object.
                rmMask.Dispose();
                if (!object.ReferenceEquals(rmBorder, rmMask))
                    rmBorder.Dispose();
            }

            painter_ = border.CreateDescriptor();
            this.border_ = border;
            // Set for both cached and freshly built borders, so Dispose returns early for any
            // border made on this path.
            sharedBorder_ = true;
            // An empty colour is not copied, which leaves the new descriptor's own default in
            // place.
            if (!clrExternal.IsEmpty)
                painter_.ExternalColor = clrExternal;
            painter_.Host = host;
            // Recomputes the host back colour from the new border's flags. It does nothing when
            // host_ is null.
            UpdateBackColor();
        }

        private void PostLoad(IPersistReader reader)
        {
			// Rebuilds the border for the loaded type with init true, first releasing the previous
			// descriptor and disposing any file-loaded border. This runs after every Load, whether
			// or not Type was read.
			UpdateType(type_, true);
        }

        /// <summary>
        /// Paints only the outer border into r with the given external colour. bNoBack true skips
        /// the background fill in PaintBackground. Titles need ai.host, which this method leaves at
        /// its default.
        /// </summary>
        public void Draw(IGraphicsEx gx, Rectangle r, Color clrExternal)
        {
            AdornmentInfo ai = new AdornmentInfo();
            ai.bNoBack = true;
            ai.clrExternal = clrExternal;

            PaintInfo pi = new PaintInfo();
            pi.adornment = this;
            pi.gx = gx;
            pi.adornmentInfo = ai;
            ((IAdornment)this).
                Draw(AdornmentItem.Border, gx, ref r, ref ai, ref pi);
        }


        /// <summary>
        /// Turns smoothing off while the bitmap segments are drawn and restores it afterwards. The
        /// result is Paint in every case.
        /// </summary>
        AdornmentFlags IAdornment.Draw(AdornmentItem type, 
            IGraphicsEx gx, ref Rectangle r,
            ref AdornmentInfo adornmentInfo, ref PaintInfo pi)
        {
            SmoothFlags sf = gx.Smooth;
            gx.Smooth = SmoothFlags.None;

            Mutex lck = null;
			// With caching on and a built-in type, the mutex of the shared cache entry is held for
			// the whole paint, because instances of one type may paint through the same border. A
			// file-loaded border (index -1) takes no lock.
			if (s_cacheBorders && resIndex_ != -1)
				lck = s_resources[resIndex_].Lock;
			if (lck != null)
				lck.WaitOne();
			try
			{
                switch (type)
                {
                    case AdornmentItem.Border:
						// Border draws the full outer frame, titles included.
						PaintBackground(ref adornmentInfo, ref pi, ref r, true);
						break;
					case AdornmentItem.InternalBorder:
						// nParam carries the DockArea of the internal line.
						PaintExtLine(ref pi, ref r, (DockArea)adornmentInfo.nParam, ref adornmentInfo);
						break;
					case AdornmentItem.InternalRectBorder:
						// The inner rectangle is painted only when the border declares
						// InternalRect, the same test RecalcLayout applies.
						if ((border_.Flags & PainterFlags.InternalRect) != 0)
							PaintAdvanced(ref pi, ref r, ref adornmentInfo);
						break;
				}
            }
			finally { if (lck != null) lck.ReleaseMutex(); }

            gx.Smooth = sf;
            return AdornmentFlags.Paint;
        }

        void IAdornment.RecalcLayout(AdornmentItem type,
            ref Rectangle r, ref Rectangle rEntire, int nFontSize)
        {
            switch (type)
            {
                case AdornmentItem.Border:
                    // With a host, titles on the border's layers are measured before the bounds
                    // are adjusted.
                    if (host_ != null && border_.Layers != null)
                    {
                        foreach (TitleAdornment title in border_.Layers)
                            title.DrawEmptyTitle(host_);
                    }
                    // Without MaskExternal, rEntire comes from the shadow adjustment, and bounds
                    // are applied only when nFontSize is 0. With MaskExternal, rEntire is left
                    // unchanged, and bounds are applied only for a non-zero nFontSize.
                    if ((border_.Flags & PainterFlags.MaskExternal) == 0)
                    {
                        rEntire = painter_.AdjustForShadows(ref r, ref border_.LabelBounds);
                        if (nFontSize == 0)
                            painter_.AdjustBounds(ref r, true, border_);
                    }
                    else if (nFontSize != 0)
                        painter_.AdjustBounds(ref r, true, border_);
                    break;

                case AdornmentItem.InternalBorder:
                    // For this item nFontSize carries the DockArea, as nParam does in Draw.
                    AdjustInternal(ref r, ref rEntire, (DockArea)nFontSize);
                    break;

                case AdornmentItem.InternalRectBorder:
                    if ((border_.Flags & PainterFlags.InternalRect) != 0)
                        AdjustInnerRect(ref r);
                    break;
            }
        }
        
        /// <summary>
        /// Both painter hooks do nothing for this border.
        /// </summary>
        void IBorderAdornmentPainter.FillOutsideMargin(IGraphicsEx gx, PaintInfo pi, Rectangle r)
        { }


        void IBorderAdornmentPainter.GetClippingPath(IGraphicsEx gx,
            AdornmentItem type, ref PaintInfo pi, Rectangle r)
        { }

        void IAdornment.GetInternalOffset(IAdornment overlapped,
            DockArea dock, out int off, out int size)
        {
            // Vertical docks report the top and height of the text bounds; horizontal docks report
            // the left and width of the margin bounds.
            if (AdornmentUtils.IsVertical(dock))
            { off = border_.TextBounds.Top;
                size = border_.TextBounds.Height; }
            else
            { off = border_.MarginBounds.Left;
                size = border_.MarginBounds.Width; }
        }
        

        AdornmentFlags IAdornment.Flags
        {
            get
            {
                // DoubleBuffer is requested in every case. The other flags mirror the border's
                // painter flags, and FullBorder is set when MaskExternal is absent.
                AdornmentFlags flags = AdornmentFlags.DoubleBuffer;

                if ((border_.Flags & PainterFlags.AdvancedDib) != 0)
                    flags |= AdornmentFlags.AdvancedDIB;

				if ((border_.Flags & PainterFlags.MaskExternal) == 0)
					flags |= AdornmentFlags.FullBorder;

				if ((border_.Flags & PainterFlags.InternalLine) != 0)
					flags |= AdornmentFlags.InternalLine;

                return flags;
            }
        }

        IAdornmentHost/*?*/ IAdornment.Host
        {
            get { return host_; }
            set
            {
                // The new host is passed to the descriptor too, and the back colour is
                // re-evaluated against it.
                host_ = value;
                painter_.Host = value;
                UpdateBackColor();
            }
        }

        private void UpdateBackColor()
        {
            AdornmentElementColor adornmentEleColor;

            if (host_ == null)
                return;

            // The border's own element colour becomes the host background only when DefaultBack
            // and TransparentBack are both set. Either flag alone, or neither, selects Background.
            if ((border_.Flags & (PainterFlags.DefaultBack | PainterFlags.TransparentBack))
                == (PainterFlags.DefaultBack | PainterFlags.TransparentBack))
            {
                adornmentEleColor = border_.ElementColor;
            }
            else
            {
                adornmentEleColor = AdornmentElementColor.Background;
            }

            host_.SetBackColor(adornmentEleColor);
        }

        /// <summary>
        /// Paints the outer frame in order: gradient elements, external-colour bands outside the
        /// content bounds, corners, background, frame segments and titles. AdjustBounds runs last,
        /// so r leaves this method shrunk to the area inside the border.
        /// </summary>
        private void PaintBackground(ref AdornmentInfo ai, ref PaintInfo pi,
            ref Rectangle r, bool bTitles)
        {
            Rectangle rOuter = r;
            IGraphicsEx gx = pi.gx;
            Rectangle rBack;

            // The gradient spans the whole outer rectangle. It runs from the external colour, or
            // the host colour of the border's element when none is set, to the host colour of the
            // gradient element.
            if ((border_.Flags & PainterFlags.GradientList) != 0)
            {
                Rectangle[] rects = painter_.GetElementRects(border_.GradientElements, r);
                if (rects != null)
                {
                    Color c1 = painter_.ExternalColor.IsEmpty ? painter_.Host.GetElementColor(border_.ElementColor) : painter_.ExternalColor;
                    Color c2 = painter_.Host.GetElementColor(border_.GradientElementColor);
                    Brush brush = new LinearGradientBrush(rOuter, c1, c2, border_.GradientMode);
                    pi.gx.PaintRectangles(brush, null, rects);
                    brush.Dispose();
                }
            }

            painter_.Prepare(border_, ai.clrExternal);
            painter_.ApplyMargins(ref r, border_);
            // These are the margins removed by ApplyMargins. For example, a 200-wide rOuter
            // reduced to 180 gives extraWidth 20, which widens the right band so it reaches the
            // outer edge.
            int extraWidth = rOuter.Width - r.Width;
            int extraHeight = rOuter.Height - r.Height;

            // Transparent skips the bands and corners. Each band is painted only for a non-zero
            // content-bound side. Top and left bands start at the outer corner; bottom and right
            // bands are anchored to the far outer edges.
            if (ai.clrExternal != Color.Transparent)
            {
                Brush brush = new SolidBrush(ai.clrExternal);
                Rectangle content = border_.ContentBounds;
                if (content.Top != 0)
                    gx.PaintRectangle(brush, null, new Rectangle(rOuter.Left, rOuter.Top, rOuter.Width, content.Top));
                if (content.Left != 0)
                    gx.PaintRectangle(brush, null, new Rectangle(rOuter.Left, rOuter.Top, content.Left, rOuter.Height));
                if (content.Height != 0)
                    gx.PaintRectangle(brush, null, new Rectangle(rOuter.Left, rOuter.Bottom - content.Height - extraHeight, rOuter.Width, content.Height + extraHeight));
                if (content.Width != 0)
                    gx.PaintRectangle(brush, null, new Rectangle(rOuter.Right - content.Width - extraWidth, rOuter.Top, content.Width + extraWidth, rOuter.Height));
                brush.Dispose();

                if ((border_.Flags & PainterFlags.ExternalCorners) != 0)
                    painter_.PaintCorners(ref pi, ref rOuter);
            }

            // rBack is the shadow-adjusted background area. It is stored in ai.rBack so that
            // PaintExtLine can later cut internal-line areas from it.
            rBack = painter_.AdjustForShadows(ref r, ref border_.LabelBounds);
            if (!ai.bNoBack)
            {
                // With the same background adornment the fill is painted once. Otherwise a colour
                // that is not opaque paints the shared background first, and any non-zero alpha
                // then paints the item's own background on top.
                if (ai.adornmentBack == pi.adornmentBack)
                {
                    AdornmentUtils.PaintBackground(ref pi, ref rBack, pi.adornmentBack, ai.clrBack);
                }
                else
                {
                    if (ai.clrBack.A != 255)
                        AdornmentUtils.PaintBackground(ref pi, ref rBack, pi.adornmentBack, ai.clrBack);
                    if (ai.clrBack.A != 0)
                        AdornmentUtils.PaintBackground(ref pi, ref rBack, ai.adornmentBack, ai.clrBack);
                }
            }

            ai.rBack = rBack;
            // Outer frame layout: rows start at offset 0 at r.Top and use the outer edge segments.
            ElementLayout layout = default(ElementLayout);
            layout.Offset = 0;
            layout.Position = r.Top;
            layout.BackColor = ai.clrBack;
            layout.ExternalColor = ai.clrExternal;
            layout.TopLeft = BorderEdge.OuterTopLeft;
            layout.Top = BorderEdge.OuterTop;
            layout.TopRight = BorderEdge.OuterTopRight;
            layout.BottomLeft = BorderEdge.OuterBottomLeft;
            layout.Bottom = BorderEdge.OuterBottom;
            layout.BottomRight = BorderEdge.OuterBottomRight;
            layout.Left = BorderEdge.OuterLeft;
            layout.Right = BorderEdge.OuterRight;
            PaintFrame(ref pi, ref r, ref layout);

            // Titles are drawn after the frame so they appear on top of it.
            if (bTitles && ai.host != null && border_.Layers != null)
            {
                foreach (TitleAdornment title in border_.Layers)
                    title.DrawTitle(ai.host, pi.gx, ref r);
            }

            painter_.AdjustBounds(ref r, false, border_);
        }

        /// <summary>
        /// Paints a frame from the layout's edges in four passes: top row, left line, right line,
        /// bottom row. The side lines fill the height left between corner segments. For example,
        /// r.Height 100, a top row of 12 and a bottom-left corner of 10 give a left line of 78.
        /// </summary>
        private void PaintFrame(ref PaintInfo pi, ref Rectangle r, ref ElementLayout layout)
        {
            Rectangle rLine = new Rectangle(0, 0, 0, 0);
            int nTop, nTopRight, nLeft;

            painter_.ApplyMargins(ref r, border_);
            PaintOuters(ref pi, ref r, ref layout, layout.TopLeft, layout.Top, layout.TopRight, out nTop, out nTopRight);
            // TopHeight is stored before the bottom row is painted, because PaintOuters uses it as
            // the highest position a bottom segment may take.
            layout.TopHeight = Math.Max(nTop, nTopRight);

            rLine.X = r.Left;
            rLine.Y = r.Top + nTop;
            rLine.Height = r.Height - (nTop + painter_.SegmentSize(layout.BottomLeft).Height);
            nLeft = PaintLine(ref pi, ref rLine, nTop, layout.Left, ref layout);

            // The right line starts at r.Right; PaintLine moves it left by the segment width.
            rLine.X = r.Right;
            rLine.Y = r.Top + nTopRight;
            rLine.Height = r.Height - (nTopRight + painter_.SegmentSize(layout.BottomRight).Height);
            PaintLine(ref pi, ref rLine, nTop, layout.Right, ref layout);

            // The left line's returned height is added to the top row height and becomes the
            // offset for the bottom row.
            nTop += nLeft;
            layout.Offset = nTop;
            layout.Position = r.Bottom;
            PaintOuters(ref pi, ref r, ref layout, layout.BottomLeft, layout.Bottom, layout.BottomRight, out nTop, out nTopRight);
            layout.BottomHeight = Math.Max(nTop, nTopRight);
        }

        /// <summary>
        /// Paints one row: first corner, a middle segment stretched between the corners, then the
        /// last corner. It returns the first corner's height, or the tallest segment in metafile
        /// mode, together with the last corner's height.
        /// </summary>
        private void PaintOuters(ref PaintInfo pi, ref Rectangle r, ref ElementLayout layout,
            BorderEdge first, BorderEdge middle, BorderEdge last, out int nHeight, out int nLastHeight)
        {
            Size szFirst = painter_.SegmentSize(first);
            Size szMiddle = painter_.SegmentSize(middle);
            Size szLast = painter_.SegmentSize(last);
            bool bBottom = (first & BorderEdge.BottomSide) != 0;
            int nFirstWidth = szFirst.Width;
            int nRowHeight = szFirst.Height;
            int nPos = layout.Position;
            Rectangle rSeg = new Rectangle(r.Left, nPos, nFirstWidth, nRowHeight);
            int nMinY = layout.TopHeight;
            Bitmap bmp = null;
            IGraphicsEx gxTarget = null;
            Point ptTarget = rSeg.Location;

            // For metafile output each row is first drawn into a bitmap and then placed as one
            // image, with coordinates relative to that bitmap. The bitmap is disposed once placed.
            if ((pi.paintBar & PaintBar.Metafile) != 0)
            {
                nRowHeight = Math.Max(Math.Max(szFirst.Height, szMiddle.Height), szLast.Height);
                bmp = new Bitmap(r.Width, nRowHeight);
                gxTarget = pi.gx;
                pi.gx = GraphicsEx.FromImage(bmp);
                rSeg.X = 0;
                rSeg.Y = 0;
                // Inside the bitmap the row's bottom edge is the baseline, and no upper limit
                // applies.
                nPos = nRowHeight;
                nMinY = 0;
            }

            // Bottom rows are anchored so each segment ends at layout.Position, but never above
            // TopHeight. For example, Position 300 and a 15-high segment give Y 285.
            if (bBottom)
                rSeg.Y = Math.Max(nPos - szFirst.Height, nMinY);
            painter_.DrawSegment(pi.gx, first, ref rSeg);
            rSeg.Offset(nFirstWidth, 0);
            // The middle width is what remains between the corners. For example, r.Width 200 with
            // corners 10 and 12 wide gives 178.
            rSeg.Width = r.Width - nFirstWidth - szLast.Width;
            rSeg.Height = szMiddle.Height;

            if (bBottom)
                rSeg.Y = Math.Max(nPos - szMiddle.Height, nMinY);
            // The middle segment gets the border's bottom or top bound as offset, depending on
            // which side the row is on.
            painter_.DrawSegment(pi.gx, middle, ref rSeg, bBottom ? border_.BorderBounds.Height : border_.BorderBounds.Top, true);
            rSeg.X = rSeg.Right;
            rSeg.Size = szLast;

            if (bBottom)
                rSeg.Y = Math.Max(nPos - szLast.Height, nMinY);
            painter_.DrawSegment(pi.gx, last, ref rSeg);
            nHeight = nRowHeight;
            nLastHeight = szLast.Height;

            // Measure mode records the widest corners seen, for inner frames that get filled.
            if ((layout.Flags & LayoutFlags.Measure) != 0)
            {
                layout.MaxLeft = Math.Max(layout.MaxLeft, nFirstWidth);
                layout.MaxRight = Math.Max(layout.MaxRight, szLast.Width);
            }

            if (gxTarget != null)
            {
                // A bottom row's bitmap is moved up by its height, so its lower edge lands on the
                // original position.
                if (bBottom)
                    ptTarget.Y -= nRowHeight;
                gxTarget.DrawImage(bmp, ptTarget.X, ptTarget.Y);
                ((IDisposable)pi.gx).Dispose();
                bmp.Dispose();
                pi.gx = gxTarget;
            }
        }

        /// <summary>
        /// Paints one side line stretched over r.Height. Nothing is drawn for a zero or negative
        /// height, but the segment's height is still returned, and PaintFrame adds it to the bottom
        /// row offset.
        /// </summary>
        private int PaintLine(ref PaintInfo pi, ref Rectangle r, int nTop, BorderEdge edge, ref ElementLayout layout)
        {
            Size size = painter_.SegmentSize(edge);

            if (r.Height > 0)
            {
                // The outer left edge uses the left bound as its offset; any other edge uses the
                // width bound.
                int nOffset = (edge == BorderEdge.OuterLeft) ? border_.BorderBounds.Left : border_.BorderBounds.Width;

                // Right-side edges are placed from r.Right, so X moves left by the segment width.
                if ((edge & BorderEdge.RightSide) != 0)
                    r.X -= size.Width;
                r.Width = size.Width;

                Bitmap bmp = null;
                IGraphicsEx gxTarget = null;
                Point ptTarget = r.Location;

                // Metafile output draws the line into its own bitmap, which is then placed at the
                // original location.
                if ((pi.paintBar & PaintBar.Metafile) != 0)
                {
                    bmp = new Bitmap(size.Width, r.Height);
                    gxTarget = pi.gx;
                    pi.gx = GraphicsEx.FromImage(bmp);
                    r.X = 0;
                    r.Y = 0;
                }

                painter_.DrawSegment(pi.gx, edge, ref r, nOffset, false);

                if (gxTarget != null)
                {
                    gxTarget.DrawImage(bmp, ptTarget.X, ptTarget.Y);
                    ((IDisposable)pi.gx).Dispose();
                    bmp.Dispose();
                    pi.gx = gxTarget;
                }
            }
            return size.Height;
        }
        
        /// <summary>
        /// Provides inner space at borders by changing rectangle coordinates.
        /// </summary>
        /// <param name="r">The rectangle to shrink.</param>
        /// <param name="rEntire">Adjusted rectangle (with all segments) is returned by reference. </param>
        /// <param name="dock">Specifies the side of the internal line.</param>
        private void AdjustInternal(ref Rectangle r, ref Rectangle rEntire, DockArea dock)
        {
            int nInset, nInsetEntire;
            // For MaskExternal borders, bounds are applied first and the thinner ScaleFactor or
            // Thickness is used as the inset. Otherwise the text or margin bounds give the inset.
            bool bOutside = (border_.Flags & PainterFlags.MaskExternal) != 0;

            if (bOutside)
                painter_.AdjustBounds(ref r, true, border_);

            if (AdornmentUtils.IsVertical(dock))
            {
                nInset = bOutside ? border_.ScaleFactor : border_.TextBounds.Width;
                // Only Right and Bottom docks move the origin; Left and Top docks only shrink the
                // size. rEntire shrinks by the outer bound on the same side. For example, Right
                // with OuterBounds.Width 8 moves rEntire.X by 8 and reduces its width by 8.
                if (dock == DockArea.Right)
                {
                    nInsetEntire = border_.OuterBounds.Width;
                    r.X += nInset;
                    rEntire.X += nInsetEntire;
                }
                else
                    nInsetEntire = border_.OuterBounds.Left;
                r.Width -= nInset;
                rEntire.Width -= nInsetEntire;
            }
            else
            {
                nInset = bOutside ? border_.Thickness : border_.MarginBounds.Height;
                if (dock == DockArea.Bottom)
                {
                    nInsetEntire = border_.OuterBounds.Height;
                    r.Y += nInset;
                    rEntire.Y += nInsetEntire;
                }
                else
                    nInsetEntire = border_.OuterBounds.Top;
                r.Height -= nInset;
                rEntire.Height -= nInsetEntire;
            }
        }

        /// <summary>
        /// Paints an internal separator on the dock side of r and shrinks r past it.
        /// </summary>
        private void PaintExtLine(ref PaintInfo pi, ref Rectangle r, DockArea dock, ref AdornmentInfo ai)
        {
            Rectangle rArea;
            int nNeeded, nPos, nBack;

            // With MaskExternal, a strip ScaleFactor or Thickness wide is cut from r on the dock
            // side and filled with the external colour. The remaining r then gets a full outer
            // frame without titles, and the method returns.
            if ((border_.Flags & PainterFlags.MaskExternal) != 0)
            {
                Rectangle rLine;
                if (AdornmentUtils.IsVertical(dock))
                {
                    nNeeded = border_.ScaleFactor;
                    r.Width -= nNeeded;
                    if (dock == DockArea.Right)
                    {
                        nPos = r.X;
                        r.X += nNeeded;
                    }
                    else
                        nPos = r.Right;
                    rLine = new Rectangle(nPos, r.Y, nNeeded, r.Height);
                }
                else
                {
                    nNeeded = border_.Thickness;
                    r.Height -= nNeeded;
                    if (dock == DockArea.Bottom)
                    {
                        nPos = r.Y;
                        r.Y += nNeeded;
                    }
                    else
                        nPos = r.Bottom;
                    rLine = new Rectangle(r.X, nPos, r.Width, nNeeded);
                }
                AdornmentUtils.PaintBackground(ref pi, ref rLine, null, ai.clrExternal);
                PaintBackground(ref ai, ref pi, ref r, false);
                return;
            }

            // Otherwise, the background between the edge of ai.rBack and the line is filled.
            // ai.rBack is then cut by that area plus the outer bound, so later internal lines and
            // the content see only what is left.
            rArea = ai.rBack;
            if (AdornmentUtils.IsVertical(dock))
            {
                if (dock == DockArea.Left)
                {
                    // Whether InternalLine is set changes how far the filled area reaches, and
                    // whether the inner and outer left bounds are added to the cut.
                    if ((border_.Flags & PainterFlags.InternalLine) != 0)
                    {
                        rArea.Width = r.Left - rArea.Left + r.Width;
                        nBack = rArea.Width;
                    }
                    else
                    {
                        rArea.Width = rArea.Left - r.Left + r.Width;
                        rArea.Width += border_.InnerBounds.Left;
                        nBack = rArea.Width + border_.OuterBounds.Left;
                    }
                    ai.rBack.X += nBack;
                }
                else
                {
                    rArea.Width = rArea.Right - r.Right + r.Width - border_.InnerBounds.Width;
                    rArea.X = ai.rBack.Right - rArea.Width;
                    nBack = rArea.Width + border_.OuterBounds.Width;
                }
                ai.rBack.Width -= nBack;
            }
            else
            {
                if (dock == DockArea.Top)
                {
                    if ((border_.Flags & PainterFlags.InternalLine) != 0)
                    {
                        rArea.Height = r.Top - rArea.Top + r.Height;
                        nBack = rArea.Height;
                    }
                    else
                    {
                        rArea.Height = rArea.Top - r.Top + r.Height;
                        rArea.Height += border_.InnerBounds.Top;
                        nBack = rArea.Height + border_.OuterBounds.Top;
                    }
                    ai.rBack.Y += nBack;
                }
                else
                {
                    rArea.Height = rArea.Bottom - r.Bottom + r.Height - border_.InnerBounds.Height;
                    rArea.Y = ai.rBack.Bottom - rArea.Height;
                    nBack = rArea.Height + border_.OuterBounds.Height;
                }
                ai.rBack.Height -= nBack;
            }

            if (!ai.bNoBack)
                AdornmentUtils.PaintBackground(ref pi, ref rArea, pi.adornmentBack, ai.clrBack);

            rArea = r;
            if (AdornmentUtils.IsVertical(dock))
            {
                // Unless bNoAdornment is set, the line is drawn as a top cap, a stretched middle
                // and a bottom cap, extended past r by the text bounds. For example, r.Height 100,
                // text bounds top 5 and height 5, and caps of 6 and 6 give a middle of 98.
                if (!ai.bNoAdornment)
                {
                    Size szTop = painter_.SegmentSize(BorderEdge.InnerVerticalTop);
                    Size szBottom = painter_.SegmentSize(BorderEdge.InnerVerticalBottom);
                    if (dock == DockArea.Left)
                        rArea.X = rArea.Right - border_.ScaleFactor;
                    else
                        rArea.X += border_.TextBounds.Left;

                    rArea.Y -= border_.TextBounds.Top;
                    rArea.Size = szTop;
                    painter_.DrawSegment(pi.gx, BorderEdge.InnerVerticalTop, ref rArea);
                    rArea.Y += szTop.Height;
                    rArea.Height = r.Height + border_.TextBounds.Top + border_.TextBounds.Height - (szTop.Height + szBottom.Height);
                    rArea.Width = painter_.SegmentSize(BorderEdge.InnerVertical).Width;
                    painter_.DrawSegment(pi.gx, BorderEdge.InnerVertical, ref rArea, border_.BorderBounds.Left, false);
                    rArea.Y = r.Bottom - szBottom.Height + border_.TextBounds.Height;
                    rArea.Size = szBottom;
                    painter_.DrawSegment(pi.gx, BorderEdge.InnerVerticalBottom, ref rArea);
                }
                // r then loses the width of the text bounds, and a Right dock also moves r's
                // origin.
                nNeeded = border_.TextBounds.Width;
                if (dock == DockArea.Right)
                    r.X += nNeeded;
                r.Width -= nNeeded;
            }
            else
            {
                // Horizontal lines mirror this, using the margin bounds and left and right caps.
                if (!ai.bNoAdornment)
                {
                    Size szLeft = painter_.SegmentSize(BorderEdge.InnerHorizontalLeft);
                    Size szRight = painter_.SegmentSize(BorderEdge.InnerHorizontalRight);
                    if (dock == DockArea.Top)
                        rArea.Y = rArea.Bottom - border_.Thickness;
                    else
                        rArea.Y += border_.MarginBounds.Top;

                    rArea.X -= border_.MarginBounds.Left;
                    rArea.Size = szLeft;
                    painter_.DrawSegment(pi.gx, BorderEdge.InnerHorizontalLeft, ref rArea);
                    rArea.X += szLeft.Width;
                    rArea.Width = r.Width + border_.MarginBounds.Left + border_.MarginBounds.Width - (szLeft.Width + szRight.Width);
                    rArea.Height = painter_.SegmentSize(BorderEdge.InnerHorizontal).Height;
                    painter_.DrawSegment(pi.gx, BorderEdge.InnerHorizontal, ref rArea, border_.BorderBounds.Left, true);
                    rArea.X = r.Right - szRight.Width + border_.MarginBounds.Width;
                    rArea.Size = szRight;
                    painter_.DrawSegment(pi.gx, BorderEdge.InnerHorizontalRight, ref rArea);
                }
                nNeeded = border_.MarginBounds.Height;
                if (dock == DockArea.Bottom)
                    r.Y += nNeeded;
                r.Height -= nNeeded;
            }
		}

        /// <summary>
        /// Paints the inner rectangle frame. When the descriptor has an inner adornment, that
        /// adornment paints instead: the descriptor's external colour is swapped into ai for the
        /// call and restored afterwards.
        /// </summary>
        private void PaintAdvanced(ref PaintInfo pi, ref Rectangle r, ref AdornmentInfo ai)
        {
            IAdornment inner = painter_.InnerAdornment;
            if (inner != null)
            {
                Color clrExternal = ai.clrExternal;
                ai.clrExternal = painter_.GetExternalColor();
                inner.Draw(AdornmentItem.Border, pi.gx, ref r, ref ai, ref pi);
                ai.clrExternal = clrExternal;
                return;
            }

            painter_.ApplyMargins(ref r, border_);

            BorderEdge top, left, right, bottom;
            // InternalRectExtra selects dedicated inner side segments. Without it, the internal
            // line segments serve as the sides.
            if ((border_.Flags & PainterFlags.InternalRectExtra) != 0)
            {
                top = BorderEdge.InnerTop;
                left = BorderEdge.InnerLeft;
                right = BorderEdge.InnerRight;
                bottom = BorderEdge.InnerBottom;
            }
            else
            {
                top = BorderEdge.InnerHorizontal;
                left = BorderEdge.InnerVertical;
                right = BorderEdge.InnerVertical;
                bottom = BorderEdge.InnerHorizontal;
            }

            ElementLayout layout = default(ElementLayout);
            layout.Flags = LayoutFlags.Inner;
            // Element areas are filled only when the back colour differs from the external colour
            // and is not transparent. Measure is then added so the frame records its corner
            // widths.
            bool bFill = (ai.clrBack != ai.clrExternal) && ai.clrBack != Color.Transparent;
            if (bFill)
                layout.Flags = layout.Flags | LayoutFlags.Measure;

            layout.Offset = 0;
            layout.Position = r.Top;
            layout.BackColor = ai.clrBack;
            layout.ExternalColor = ai.clrExternal;
            layout.TopLeft = BorderEdge.InnerTopLeft;
            layout.Top = top;
            layout.TopRight = BorderEdge.InnerTopRight;
            layout.BottomLeft = BorderEdge.InnerBottomLeft;
            layout.Bottom = bottom;
            layout.BottomRight = BorderEdge.InnerBottomRight;
            layout.Left = left;
            layout.Right = right;

            if (bFill)
            {
                Rectangle[] rects = painter_.GetElementRects(border_.Elements, r);
                if (rects != null)
                {
                    Brush brush = new SolidBrush(ai.clrBack);
                    pi.gx.PaintRectangles(brush, null, rects);
                    brush.Dispose();
                }
            }

            PaintFrame(ref pi, ref r, ref layout);
            AdjustInnerRect(ref r);
        }

        /// <summary>
        /// Shrinks r to the inner content. When there is an inner adornment, its layout is used
        /// with nFontSize 0; otherwise r is reduced by the shadow bounds. Both RecalcLayout and
        /// PaintAdvanced call it, so layout and painting agree.
        /// </summary>
        private void AdjustInnerRect(ref Rectangle r)
        {
            IAdornment inner = painter_.InnerAdornment;
            if (inner != null)
            {
                Rectangle rEntire = r;
                inner.RecalcLayout(AdornmentItem.Border, ref r, ref rEntire, 0);
                return;
            }
            r = painter_.AdjustForShadows(ref r, ref border_.ShadowBounds);
        }

        #region active properties
        /// <summary>
        /// Gets or sets the external color used by the <see cref="ImageBorder"/>.
        /// </summary>
        [XmlDocDescription("ImageBorder.Color")]
        [NotifyParentProperty(true)]
        public Color Color
        {
            // The colour is held only by the descriptor, so reads go through it.
            get
			{ return painter_.GetExternalColor(); }
			
            set
            {
                // Marks Color as set and passes it to the descriptor. The host is notified with
                // both flags false, while a type change passes true for both.
                painter_.SetExternalColor(pm_.Set(value, PropertyIndexes.ColorIndex));
                if (host_ != null)
                    host_.OnAdornmentDirty(false, false);
            }
        }

        /// <summary>
        /// Gets or sets the type of this <see cref="ImageBorder"/>.
        /// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[XmlDocDescription("ImageBorder.Type")]
        [NotifyParentProperty(true)]
        [DefaultValue(ImageBorderType.RoundedShadow)]
		public ImageBorderType Type
        {
            get { return type_; }

            set
            {
                // Assigning the current type does nothing. Any other value rebuilds the border
                // with init true.
                if (type_ != value)
                {
					UpdateType(value, true);
                    if (host_ != null)
                        host_.OnAdornmentDirty(true, true);
                }
            }
        }
		
		/// <summary>
		/// Prepares this instance's descriptor for the given external colour and returns that same
		/// descriptor.
		/// </summary>
		[HiddenAPI, EditorBrowsable(EditorBrowsableState.Never)]
		public IBorderPainter GetPainter(Color colorExternal)
		{
			painter_.Prepare(border_, colorExternal);
			return painter_;
		}
		#endregion // active properties

        /// <summary>
        /// Indexes of the persisted properties.
        /// </summary>
        private static class PropertyIndexes
        {
			/// <summary>
			/// These indexes must match the order of s_names.
			/// </summary>
			public const int TypeIndex = 0;
			public const int ColorIndex = 1;
		}
	}
}
