/*
 * Paints an image as a chart background in one of several modes and saves and loads its three
 * properties (mode, image, back color) through a property manager. The public Draw fills in
 * AdornmentInfo and PaintInfo and hands them to the IAdornment.Draw implementation. That method
 * picks a fill color, builds a client rectangle from the content rectangle last stored by
 * RecalcLayout and the paint flags, then draws by mode. The property setters record each value in
 * the property manager, cache the image's pixel format for the alpha test in Draw, and tell the
 * attached host to repaint. Load writes the fields directly, so it ends by refreshing the cached
 * format through InitProps.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using SysaVo.WinForms.Internal;
using ChartFX.WinForms.Adornments.Internal;

namespace ChartFX.WinForms.Adornments
{
    /// <summary>
    /// ImageBackground class defines an image style background that can be used with the Adornments and Docking Adornments.
    /// The image background supports the following drawing modes: 
    /// <table border="1">
    /// <tr><td><b><see cref="ImageMode.Stretch">Stretch</see></b></td><td>The image is stretched to cover the entire bounds of the background.</td></tr>
    /// <tr><td><b><see cref="ImageMode.Clipped">Clipped</see></b></td><td>The image is clipped to the bounds of the background.</td></tr> 
    /// <tr><td><b><see cref="ImageMode.Tile">Tile</see></b></td><td>The image is tiled across the bounds of the background.</td></tr>
    /// <tr><td><b><see cref="ImageMode.Center">Center</see></b></td><td>The image is centered within bounds of the background.</td></tr>
    /// <tr><td><b><see cref="ImageMode.Watermark">Watermark</see></b></td><td>The image is centered within bounds of the background and drawn semi-transparent.</td></tr>
    /// </table>
    /// <para>The example shows how to create an ImageBackground directly from a file:</para>
    /// <code lang="cs">
    /// // create image background adornment and load image from file
    /// ImageBackground imageBackground = new ImageBackground(@"c:\mypicture.jpg");
    /// </code>
    /// <code lang="vb">
    /// ' create image background adornment and load image from file
    /// Dim imageBackground As New ImageBackground("c:\mypicture.jpg")
    /// </code>
    /// <para>Next, we set the image background mode to <b>watermark</b>:</para>
    /// <code lang="cs">
    /// // set image mode to watermark-style
    /// imageBackground.Mode = ImageMode.Watermark;
    /// </code>
    /// <code lang="vb">
    /// ' set image mode to watermark-style
    /// imageBackground.Mode = ImageMode.Watermark
    /// </code>
    /// <seealso cref="ImageMode"/>
    /// <seealso cref="MarshalByRefObject"/>
    /// <seealso cref="IAdornment"/>
    /// <seealso cref="IAdornmentHost"/>
    /// <seealso cref="IBackgroundAdornment"/>
    /// <seealso cref="IBackgroundAdornmentPainter"/>
    /// <seealso cref="IDisposable"/>
    /// <seealso cref="IPersistable"/>
    /// <seealso cref="PropertyManager"/>
    /// <seealso cref="IPropertyManagerContainer"/>
    /// </summary>
    [System.ComponentModel.TypeConverter(typeof(InstanceDescriptorConverter))]
    public class ImageBackground : MarshalByRefObject, IPropertyManagerContainer, IAdornment, IDisposable, IBackgroundAdornmentPainter, IBackgroundAdornment, IPersistable
    {
        #region nested members

        /// <summary>
        /// Slot numbers in the property manager; each must match the position of the same name in
        /// kbPropNames (Mode 0, Image 1, BackColor 2).
        /// </summary>
        private static class PropertyIndices
        {
            public const int ModeIndex = 0;
            public const int ImageIndex = 1;
            public const int BackColorIndex = 2;
        }

        #endregion

        #region static

        /// <summary>
        /// Persisted property names, indexed by PropertyIndices, so the order of these entries must
        /// not change on its own.
        /// </summary>
        static readonly string[] kbPropNames =
            new string[]
            {
                "Mode",
                "Image",
                "BackColor",
            };

        #endregion

        #region private members

        /// <summary>
        /// Tracks which properties were set or changed since the last reset; it is built from the
        /// name table and an empty int array.
        /// </summary>
        PropertyManager pm = new PropertyManager(kbPropNames, new int[0]);

        /// <summary>
        /// Backing fields returned by the getters; they are written only through pm.Set and
        /// pm.Reset so the set and dirty flags stay in step with the values.
        /// </summary>
        ImageMode eMode;
        Image oImage;
        /// <summary>
        /// Content rectangle from the last RecalcLayout; while it is empty, Draw uses the rectangle
        /// it is given instead.
        /// </summary>
        Rectangle rcContent;
        IAdornmentHost iahHost;
        Color clrBackColor;

        /// <summary>
        /// Cached pixel format of the current image, Undefined when there is none; Draw reads it to
        /// decide whether an image may show the background through.
        /// </summary>
        System.Drawing.Imaging.PixelFormat format;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates an empty image background.
        /// </summary>
        public ImageBackground()
        {
        }

        /// <summary>
        /// Creates an image background with the
        /// specified image.
        /// </summary>
        /// <param name="path">A string representing the path to an image file.</param>
        public ImageBackground(string path)
        {
            // Goes through the Image setter, so the value is marked as set and the pixel format is
            // cached; Image.FromFile throws if the file is missing or is not a readable image.
            Image = Image.FromFile(path);
        }

        /// <summary>
        /// Creates an image background with the
        /// specified image.
        /// </summary>
        /// <param name="image">An Image instance to use as a background.</param>
        public ImageBackground(Image image)
        {
            Image = image;
        }

        #endregion

        #region private methods

        /// <summary>ToString returns a string description of the current instance.</summary>
        public override string ToString()
        {
            return "Image";
        }

        /// <summary>
        /// The reader is not consulted; the format is taken again from the current image, which is
        /// needed after Load because Load assigns oImage without going through the setter.
        /// </summary>
        void InitProps(IPersistReader reader)
        {
            format = Image == null ? System.Drawing.Imaging.PixelFormat.Undefined : Image.PixelFormat;
        }

        /// <summary>
        /// Disposing the background disposes whatever Image it holds, including one the caller
        /// passed to the constructor or setter.
        /// </summary>
        void IDisposable.Dispose()
        {
            if (Image != null)
            {
                Image.Dispose();
            }
        }

        /// <summary>
        /// Builds the source rectangle inside the image that starts at ptOffset and runs to the
        /// image's far edges, then shortens it so drawing at (x, y) stops at the client's right and
        /// bottom edges. Example: a 100x80 image, offset (30,10), client (0,0,50,200), x = y = 0
        /// gives (30,10,70,70), then the width is cut to 50, giving (30,10,50,70). Only the width
        /// is tested for being used up.
        /// </summary>
        Rectangle CalcRect(Size szt, Point ptOffset, Rectangle rcClient, int x, int y)
        {
            Rectangle rcPaint = new Rectangle(ptOffset.X, ptOffset.Y,
                szt.Width - ptOffset.X, szt.Height - ptOffset.Y);

            if (rcPaint.Width <= 0)
            {
                return (Rectangle.Empty);
            }
            if (x + rcPaint.Width > rcClient.Right)
            {
                rcPaint.Width = rcClient.Right - x;
            }
            if (y + rcPaint.Height > rcClient.Bottom)
            {
                rcPaint.Height = rcClient.Bottom - y;
            }

            return (rcPaint);
        }

        /// <summary>
        /// The background's own BackColor takes precedence over the passed color unless it is
        /// Color.Empty.
        /// </summary>
        void FillByBackground(IGraphicsEx gx, Rectangle rcClient, Color clrBack,
            System.Drawing.Drawing2D.GraphicsPath graphicsPath)
        {
            Color color = BackColor.IsEmpty ? clrBack : BackColor;
            Brush brBack = new SolidBrush(color);
            // With a clipping path, the current clip is taken off so the whole path is filled,
            // then put back; without one, the plain rectangle is filled.
            if (graphicsPath != null)
            {
                GraphicsRegion grBack = gx.Clip;
                gx.Clip = null;
                gx.PaintPath(brBack, null, graphicsPath);
                gx.Clip = grBack;
            }
            else
            {
                gx.PaintRectangle(brBack, null, rcClient);
            }
            brBack.Dispose();
        }

        #endregion

        #region IBackgroundAdornmentPainter implementation

        /// <summary>
        /// This background supplies no brushes; both the returned brush and the outer brush are
        /// null, since it paints by drawing the image in Draw.
        /// </summary>
        Brush IBackgroundAdornmentPainter.BuildBrush(Rectangle r, ref AdornmentInfo ai, ref PaintInfo pi, out Brush outer)
        {
            outer = null;
            return (null);
        }

        #endregion

        #region IAdornment implementation

        /// <summary>
        /// Chooses the fill color, then either fills only (no image) or clips to the paint path,
        /// draws the image by mode and drops the clip again; every route returns
        /// AdornmentFlags.Paint.
        /// </summary>
        AdornmentFlags IAdornment.Draw(AdornmentItem item, IGraphicsEx gx, ref Rectangle rect, ref AdornmentInfo ai, ref PaintInfo pi)
        {
            Color clrBack;
            // An empty color in the adornment info means the host's background element color is
            // used instead, when there is a host.
            if (ai.clrBack.IsEmpty && ai.host != null)
            {
                clrBack = ai.host.GetElementColor(AdornmentElementColor.Background);
            }
            else
            {
                clrBack = ai.clrBack;
            }

            // Without an image the background is just a solid fill.
            if (Image == null)
            {
                FillByBackground(gx, rect, clrBack, pi.clippingPath);
                return (AdornmentFlags.Paint);
            }

            // When not painting a frame, the client area is shifted back by the adornment offset;
            // when painting a frame outside a dispatch, the passed rectangle is used as is; a
            // dispatched frame paint keeps the content rectangle unshifted.
            Rectangle rcClient = rcContent.IsEmpty ? rect : rcContent;
            Point ptOffset = ai.ptOffset;
            if ((pi.paintBar & PaintBar.PaintingFrame) == 0)
            {
                rcClient.Offset(-ptOffset.X, -ptOffset.Y);
            }
            else if ((pi.paintBar & PaintBar.Dispatch) == 0)
            {
                rcClient = rect;
            }

            Size szt = Image.Size;
            Rectangle r = new Rectangle();
            GraphicsRegion grClip = null;
            int x, y;

            // The region built from the clipping path is released and the clip cleared once
            // drawing is done.
            if (pi.clippingPath != null)
            {
                grClip = gx.CreateRegion(pi.clippingPath);
                gx.Clip = grClip;
            }

            // True when the cached format carries the Alpha or PAlpha flag; Stretch and Tile fill
            // the background first only in that case, because an opaque image covers the whole
            // area.
            bool hasAlpha = (format & (System.Drawing.Imaging.PixelFormat.Alpha | System.Drawing.Imaging.PixelFormat.PAlpha)) != 0;

            ImageMode mode = Mode;
            // Metafiles are not watermarked here; they are drawn stretched instead.
            if (mode == ImageMode.Watermark && Image is Metafile)
            {
                mode = ImageMode.Stretch;
            }

            switch (mode)
            {

                case ImageMode.Center:
                case ImageMode.Watermark:

                    FillByBackground(gx, rect, clrBack, pi.clippingPath);

                    // Centers the image on the client area, then trims the source rectangle to the
                    // passed rectangle. Example: client and rect (0,0,200,100), image 300x60: x =
                    // -50, y = 20; the right edge cuts the width to 250, the left edge then takes
                    // 50 more and moves the source start to 50, so image pixels (50,0,200,60) are
                    // drawn at (0,20).
                    x = rcClient.X + (rcClient.Width - szt.Width) / 2;
                    y = rcClient.Y + (rcClient.Height - szt.Height) / 2;
                    r = new Rectangle(0, 0, szt.Width, szt.Height);

                    if (x + r.Width > rect.Right)
                    {
                        r.Width = rect.Right - x;
                    }
                    if (y + r.Height > rect.Bottom)
                    {
                        r.Height = rect.Bottom - y;
                    }
                    if (x < rect.X)
                    {
                        r.Width -= rect.X - x;
                        r.X = rect.X - x;
                        x = rect.X;
                    }
                    if (y < rect.Y)
                    {
                        r.Height -= rect.Y - y;
                        r.Y = rect.Y - y;
                        y = rect.Y;
                    }

                    // Center draws the trimmed part unaltered; Watermark carries on below.
                    if (Mode == ImageMode.Center)
                    {
                        gx.DrawImage(Image, x, y, r);
                        break;
                    }

                    FillByBackground(gx, rect, clrBack, pi.clippingPath);

                    // A new ColorMatrix is the identity, and Matrix33 scales alpha, so the
                    // watermark is drawn at 40% opacity over the fill.
                    ColorMatrix cm = new ColorMatrix();
                    cm.Matrix33 = 0.40f;

                    SysaVo.WinForms.Internal.ImageAttributes imageAttributes = new SysaVo.WinForms.Internal.ImageAttributes();
                    imageAttributes.SetColorMatrix(cm,
                        ColorMatrixFlag.Default,
                        ColorAdjustType.Bitmap);

                    // The source rectangle and the destination have the same size, so the
                    // watermark is not scaled, only faded.
                    gx.DrawImage(Image, new Rectangle(x, y, r.Width, r.Height),
                        r.X, r.Y, r.Width, r.Height,
                        GraphicsUnit.Pixel,
                        imageAttributes);
                    break;

                case ImageMode.Clipped:

                    FillByBackground(gx, rect, clrBack, pi.clippingPath);
                    // The image is shown from its top-left (or from the adornment offset inside
                    // it), trimmed to the passed rectangle and drawn at its origin.
                    r = CalcRect(szt, ptOffset, rect, rect.X, rect.Y);
                    // During a dispatch that is not a frame paint, the source starts at the
                    // rectangle's own location, so the part of the image under the rectangle is
                    // shown as if the image sat at the origin.
                    if ((pi.paintBar & PaintBar.Dispatch) != 0
                        && (pi.paintBar & PaintBar.PaintingFrame) == 0)
                    {
                        r.Location = rect.Location;
                    }

                    gx.DrawImage(Image, rect.X, rect.Y, r);
                    break;

                case ImageMode.Stretch:

                    if (hasAlpha)
                    {
                        FillByBackground(gx, rect, clrBack, pi.clippingPath);
                    }
                    // Stretches the whole image to the client rectangle, which may be the content
                    // rectangle rather than the passed one.
                    gx.DrawImage(Image, rcClient);
                    break;

                case ImageMode.Tile:

                    if (hasAlpha)
                    {
                        FillByBackground(gx, rect, clrBack, pi.clippingPath);
                    }
                    // The tile grid is anchored at the rectangle's location plus the adornment
                    // offset (the offset is left out for frame paints); the remainders give how
                    // far into the image the first row and column start.
                    Point ptImageOffset = rect.Location;
                    if ((pi.paintBar & PaintBar.PaintingFrame) == 0)
                    {
                        ptImageOffset.Offset(ptOffset);
                    }
                    // Example: 64x64 image, rect starting at y = 10 with no offset: r.Y = 10, so
                    // the first row shows image rows 10 to 63 (54 pixels) and the next row starts
                    // at y = 64, in line with the grid.
                    r.Y = ptImageOffset.Y % szt.Height;
                    y = rect.Top;
                    while (y < rect.Bottom)
                    {
                        r.X = ptImageOffset.X % szt.Width;
                        r.Height = szt.Height - r.Y;
                        // The last row is cut short at the bottom edge, as the last column is at
                        // the right edge below.
                        if (y + r.Height > rect.Bottom)
                        {
                            r.Height = rect.Bottom - y;
                        }
                        x = rect.Left;
                        while (x < rect.Right)
                        {
                            r.Width = szt.Width - r.X;
                            if (x + r.Width > rect.Right)
                            {
                                r.Width = rect.Right - x;
                            }
                            gx.DrawImage(Image, x, y, r);
                            // Only the first tile of a row starts partway into the image; later
                            // tiles start at column 0.
                            r.X = 0;
                            x += r.Width;
                        }
                        // Rows after the first start at the image's top.
                        r.Y = 0;
                        y += r.Height;
                    }
                    break;

            }

            if (grClip != null)
            {
                grClip.Dispose();
                gx.Clip = null;
            }
            return (AdornmentFlags.Paint);
        }

        /// <summary>
        /// Stores the content rectangle that Draw later uses as its client area; r and nExtra are
        /// not read.
        /// </summary>
        void IAdornment.RecalcLayout(AdornmentItem item, ref Rectangle r, ref Rectangle rc, int nExtra)
        {
            rcContent = rc;
        }

        /// <summary>
        /// No space is reserved inside the adornment on either side.
        /// </summary>
        void IAdornment.GetInternalOffset(IAdornment adornment, DockArea area, out int nLeft, out int nRight)
        {
            nLeft = nRight = 0;
        }

        /// <summary>
        /// Writes this object's property-manager state and reports whether any property is set or
        /// dirty; the interface method below forwards here so subclasses can extend it.
        /// </summary>
        [System.CLSCompliant(false)]
        protected virtual void ResolveNestedProperties(System.IO.BinaryWriter savedPropertyManagers, int level, int index, bool reverseOperations, out bool isAnyPropertySet, out bool isAnyPropertyDirty)
        {
            pm.SaveState(savedPropertyManagers, level, index);
            isAnyPropertySet = pm.IsAnySet;
            isAnyPropertyDirty = pm.IsAnyDirty;
        }

        void IPropertyManagerContainer.ResolveNestedProperties(System.IO.BinaryWriter savedPropertyManagers, int level, int index, bool reverseOperations, out bool isAnyPropertySet, out bool isAnyPropertyDirty)
        {
            ResolveNestedProperties(savedPropertyManagers, level, index, reverseOperations, out isAnyPropertySet, out isAnyPropertyDirty);
        }

        /// <summary>
        /// Restores the state saved by ResolveNestedProperties at the same level and index.
        /// </summary>
        [System.CLSCompliant(false)]
        protected virtual void RestorePropertyManagers(System.IO.BinaryReader savedPropertyManagers, int level, int index, bool reverseOperations)
        {
            pm.RestoreFromState(savedPropertyManagers, level, index);
        }

        void IPropertyManagerContainer.RestorePropertyManagers(System.IO.BinaryReader savedPropertyManagers, int level, int index, bool reverseOperations)
        {
            RestorePropertyManagers(savedPropertyManagers, level, index, reverseOperations);
        }

        protected virtual void ResetDirty()
        {
            pm.ResetDirty();
        }

        void IPropertyManagerContainer.ResetDirty()
        {
            ResetDirty();
        }

        protected virtual void MakeSetDirty()
        {
            pm.MakeSetDirty();
        }

        void IPropertyManagerContainer.MakeSetDirty()
        {
            MakeSetDirty();
        }

        /// <summary>
        /// Explicit interface members forward to protected virtual methods so subclasses can take
        /// part in persistence.
        /// </summary>
        void IPersistable.Save(IPersistWriter writer)
        {
            Save(writer);
        }

		/// <summary>
		/// The manager's own state is written first, then each property only when the manager says
		/// it should be written for this writer, under the same names as kbPropNames.
		/// </summary>
		[System.CLSCompliant(false)]
        protected virtual void Save(IPersistWriter writer)
        {
            pm.Save(writer);

            if (pm.ShouldSerialize(writer, PropertyIndices.ModeIndex))
            {
                writer.WriteEnum("Mode", (ulong)Mode, typeof(ImageMode));
            }

            if (pm.ShouldSerialize(writer, PropertyIndices.ImageIndex))
            {
                writer.Write("Image", Image);
            }

            if (pm.ShouldSerialize(writer, PropertyIndices.BackColorIndex))
            {
                writer.Write("BackColor", BackColor);
            }
        }

        void IPersistable.Load(IPersistReader reader)
        {
            Load(reader);
        }

		/// <summary>
		/// Each property is read only when the manager allows it, and stored through pm.Set
		/// directly into its field, so no host notification fires.
		/// </summary>
		[System.CLSCompliant(false)]
        protected virtual void Load(IPersistReader reader)
        {
            pm.Load(reader);
            // In a local (non-global) load, any property not read is reset to its default; a
            // global load leaves such properties untouched.
            bool bLocalLoad = (reader.Style & PersistStyle.Global) == 0;
            bool setvalue = false;

            if (pm.ShouldSerialize(reader, PropertyIndices.ModeIndex))
            {
                ImageMode val;
                val = (ImageMode) reader.ReadEnum("Mode", typeof(ImageMode), out setvalue);
                if (setvalue)
                {
                    eMode = pm.Set<ImageMode>(val, PropertyIndices.ModeIndex);
                }
            }
            // setvalue is also still false when the property was skipped, which in a local load
            // resets it.
            if (bLocalLoad && !setvalue)
            {
                ResetMode();
            }

            // Cleared before each property so one result cannot stand in for the next.
            setvalue = false;
            if (pm.ShouldSerialize(reader, PropertyIndices.ImageIndex))
            {
                Image val = null;
                setvalue = reader.Read("Image", ref val);
                if (setvalue)
                {
                    oImage = pm.Set<Image>(val, PropertyIndices.ImageIndex);
                }
            }
            if (bLocalLoad && !setvalue)
            {
                ResetImage();
            }

            setvalue = false;
            if (pm.ShouldSerialize(reader, PropertyIndices.BackColorIndex))
            {
                Color val = new Color();
                setvalue = reader.Read("BackColor", ref val);
                if (setvalue)
                {
                    clrBackColor = pm.Set<Color>(val, PropertyIndices.BackColorIndex);
                }
            }
            if (bLocalLoad && !setvalue)
            {
                ResetBackColor();
            }

            // Must run last: the image field was assigned directly above, so the cached pixel
            // format is refreshed here.
            InitProps(reader);
        }
        #endregion

        #region IAdornment's props

        /// <summary>
        /// Reports no flags.
        /// </summary>
        AdornmentFlags IAdornment.Flags
        {
            get
            {
                return (default(AdornmentFlags));
            }
        }

        /// <summary>
        /// Set by the host that owns the adornment; the setters notify it and the public Draw
        /// passes it on for the background color lookup.
        /// </summary>
        IAdornmentHost IAdornment.Host
        {
            get
            {
                return (iahHost);
            } 
            set
            {
                iahHost = value;
            }
        }

        /// <summary>
        /// Always reads as Transparent; assigned values are ignored.
        /// </summary>
        Color IAdornment.Color
        {
            get
            {
                return (Color.Transparent);
            }
            set
            {
            }
        }

        #endregion

        #region Serialization methods

        /// <summary>
        /// Designer pattern: a property is serialized only when explicitly set, and its Reset
        /// method puts back the default (Stretch, null or Color.Empty).
        /// </summary>
        bool ShouldSerializeMode()
        {
            return (pm.IsSet(PropertyIndices.ModeIndex));
        }
        /// <summary>ResetMode resets the <see cref="Mode"/> property to its default value.</summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void ResetMode() { eMode = pm.Reset<ImageMode>(PropertyIndices.ModeIndex, ImageMode.Stretch); }

        bool ShouldSerializeImage()
        {
            return (pm.IsSet(PropertyIndices.ImageIndex));
        }
        /// <summary>ResetImage resets the <see cref="Image"/> property to its default value.</summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void ResetImage() { oImage = pm.Reset<Image>(PropertyIndices.ImageIndex, null); }

        bool ShouldSerializeBackColor()
        {
            return (pm.IsSet(PropertyIndices.BackColorIndex));
        }
        /// <summary>ResetBackColor resets the <see cref="BackColor"/> property to its default value.</summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void ResetBackColor() { clrBackColor = pm.Reset<Color>(PropertyIndices.BackColorIndex, Color.Empty); }

        #endregion

        #region Properties

        /// <summary>Controls how the image background will be drawn.</summary>
        /// <value>Defaults to <see cref="ImageMode.Stretch"/>.</value>
        [System.ComponentModel.NotifyParentProperty(true)]
        [System.ComponentModel.DefaultValue(ImageMode.Stretch)]
        [XmlDocDescription("ImageBackground.Mode")]
        public ImageMode Mode
        {
            get
            {
                return (eMode);
            }

            set
            {
                // Records the value as set in the property manager, then asks the host, if any, to
                // repaint.
                eMode = pm.Set<ImageMode>(value, PropertyIndices.ModeIndex);
                if (iahHost != null)
                {
					iahHost.OnAdornmentDirty(false, false);
                }
            }
        }

        /// <summary>Specifies the Image object to display within the background.</summary>
        [SysaVo.WinForms.Internal.XmlDocDescription("ImageBackground.Image")]
        [System.ComponentModel.DefaultValue(null)]
        [System.ComponentModel.NotifyParentProperty(true)]
        public Image Image
        {
            get
            {
                return (oImage);
            }

            set
            {
                oImage = pm.Set<Image>(value, PropertyIndices.ImageIndex);
                // Refreshing the format here keeps Draw's alpha test in line with the new image.
                format = oImage == null
                    ? System.Drawing.Imaging.PixelFormat.Undefined : oImage.PixelFormat;
                if (iahHost != null)
                {
                    iahHost.OnAdornmentDirty(false, false);
                }
            }
        }

        /// <summary>Optional color that when set is used during the painting process when filling the client 
        /// rectangle.</summary>
        /// <value>Defaults to <see cref="Color.Empty"/>.</value>
        [SysaVo.WinForms.Internal.XmlDocDescription("ImageBackground.BackColor")]
        [System.ComponentModel.NotifyParentProperty(true)]
        public Color BackColor
        {
            get
            {
                return (clrBackColor);
            }

            set
            {
                // Color.Empty means the fill falls back to the color Draw receives or looks up.
                clrBackColor = pm.Set<Color>(value, PropertyIndices.BackColorIndex);
                if (iahHost != null)
                {
                    iahHost.OnAdornmentDirty(false, false);
                }
            }
        }
        #endregion

        /// <summary>
        /// Draws the background into the provided graphics.
        /// </summary>
        /// <param name="gx">A SysaVo.WinForms.Internal.IGraphicsEx instance defining the graphics in which to draw</param>
        /// <param name="r">A System.Drawing.Rectangle defining the drawing boundaries.</param>
        /// <param name="clrExternal">A System.Drawing.Color containing the background color.</param>
        public void Draw(IGraphicsEx gx, Rectangle r, Color clrExternal)
        {
            // The adornment info holds the external color and the attached host. The clear back
            // color makes Draw look up the background color through the host.
            AdornmentInfo ai = new AdornmentInfo();
            // The paint info carries no clipping path and default paint flags, and the offset is
            // (0,0), so Draw clips nothing and uses the content rectangle unshifted.
            PaintInfo pi = new PaintInfo();

            ai.clrExternal = clrExternal;
            ai.host = iahHost;
            // Draw is called through the interface with the Background item, passing r by
            // reference.
            pi.adornment = this;
            pi.gx = gx;
            ((IAdornment) this).Draw(AdornmentItem.Background,
                gx, ref r, ref ai, ref pi);
        }
    }
}
