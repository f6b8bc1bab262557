using System.Drawing;
using System.Drawing.Imaging;

using ChartFX.WinForms.Adornments.Internal;
using SysaVo.WinForms.Internal;

using ImageAttributes = SysaVo.WinForms.Internal.ImageAttributes;

namespace ChartFX.WinForms.Adornments
{
	/// <summary>
	/// The painter of a frame cut from a skin: ImageBorder places the pieces, a subclass draws and
	/// measures them.
	/// </summary>
	internal abstract class AdornmentDescriptor : IBorderPainter
	{
		/// <summary>
		/// The frame's own colour from its layout; the external colour when none is set.
		/// </summary>
		internal Color FrameColor;
		internal Color ExternalColor;
		internal IAdornmentHost Host;
		internal IAdornment InnerAdornment;
		protected ImageAttributes MaskColorAttributes;

		protected AdornmentDescriptor(AdornmentBase adornment)
		{
		}

		internal Color GetExternalColor()
		{
			return ExternalColor.IsEmpty ? FrameColor : ExternalColor;
		}

		internal void SetExternalColor(Color color)
		{
			ExternalColor = color;
		}

		/// <summary>
		/// Sets the colour the masks are drawn in: the given one, else the external colour, else
		/// the host's colour for the frame's element.
		/// </summary>
		internal void Prepare(AdornmentBase adornment, Color color)
		{
			if (color.IsEmpty)
				color = GetExternalColor();
			if (color.IsEmpty && Host != null)
				color = Host.GetElementColor(adornment.ElementColor);
			Release();
			MaskColorAttributes = CreateMaskAttributes(color);
		}

		internal void Release()
		{
			if (MaskColorAttributes != null)
				MaskColorAttributes.Dispose();
			MaskColorAttributes = null;
		}

		/// <summary>
		/// Draws a mask's opaque pixels in color (its black was made transparent when loaded).
		/// </summary>
		internal static ImageAttributes CreateMaskAttributes(Color color)
		{
			ColorMatrix matrix = new ColorMatrix();
			matrix.Matrix00 = 0;
			matrix.Matrix11 = 0;
			matrix.Matrix22 = 0;
			matrix.Matrix33 = color.A / 255f;
			matrix.Matrix40 = color.R / 255f;
			matrix.Matrix41 = color.G / 255f;
			matrix.Matrix42 = color.B / 255f;
			ImageAttributes attributes = new ImageAttributes();
			attributes.SetColorMatrix(matrix, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);
			return attributes;
		}

		internal void DrawSegment(IGraphicsEx gx, BorderEdge edge, ref Rectangle r)
		{
			DrawTile(gx, edge, ref r);
		}

		/// <summary>
		/// Draws a side piece over r, tiled, or stretched when count is 0.
		/// </summary>
		internal void DrawSegment(IGraphicsEx gx, BorderEdge edge, ref Rectangle r, int count, bool horizontal)
		{
			DrawTiledEdges(gx, edge, ref r, count, horizontal);
		}

		internal Size SegmentSize(BorderEdge edge)
		{
			return GetSize(edge);
		}

		internal void PaintCorners(ref PaintInfo pi, ref Rectangle r)
		{
			DrawCorners(ref pi, ref r);
		}

		public abstract void DrawTile(IGraphicsEx gx, BorderEdge edge, ref Rectangle rect);

		public abstract void DrawTiledEdges(IGraphicsEx gx, BorderEdge edge, ref Rectangle rect, int tileCount, bool horizontal);

		public abstract Size GetSize(BorderEdge edge);

		public abstract void DrawCorners(ref PaintInfo info, ref Rectangle rect);

		/// <summary>
		/// Shrinks r to what the frame leaves inside and says whether it did; this base has no
		/// pieces to measure and leaves r to the subclass.
		/// </summary>
		public virtual bool AdjustBounds(ref Rectangle r, bool bGetForLabel, AdornmentBase bb)
		{
			return false;
		}

		internal Rectangle AdjustForShadows(ref Rectangle r, ref Rectangle bounds)
		{
			return new Rectangle(r.X + bounds.X, r.Y + bounds.Y, r.Width - bounds.X - bounds.Width, r.Height - bounds.Y - bounds.Height);
		}

		/// <summary>
		/// Takes the layout's right and bottom margins (PaddingBounds' Width and Height) off r,
		/// keeping its origin.
		/// </summary>
		internal void ApplyMargins(ref Rectangle r, AdornmentBase bb)
		{
			r.Width -= bb.PaddingBounds.Width;
			r.Height -= bb.PaddingBounds.Height;
		}

		internal Rectangle[] GetElementRects(AdornmentElement[] elements, Rectangle r)
		{
			if (elements == null)
				return null;
			Rectangle[] rects = new Rectangle[elements.Length];
			for (int n = 0; n < elements.Length; n++)
			{
				AdornmentElement e = elements[n];
				if (e.Kind == ElementKind.Inset)
					rects[n] = Rectangle.FromLTRB(r.Left + e.X, r.Top + e.Y, r.Right - e.Cx, r.Bottom - e.Cy);
				else
					rects[n] = new Rectangle(r.X + e.X, r.Y + e.Y, e.Cx, e.Cy);
			}
			return rects;
		}

		/// <summary>
		/// Makes a SimpleBorder of the given type the inner rectangle's frame.
		/// </summary>
		internal void FillRectCorners(SimpleBorderType type)
		{
			InnerAdornment = new SimpleBorder(type);
		}
	}
}
