/*
 * Lays out and paints the border from a DataTemplate built from the template text. RecalcLayout
 * and Draw both shrink the client rectangle by a margin taken from the template's resources, or by
 * one pixel on each side when no margin is found. Draw chooses the main template or a sub-template
 * by AdornmentItem. It fills the Stroke and Fill bindings with a pen and brush, sets line
 * coordinates for internal borders, paints, and then disposes the pen and brush and clears those
 * bindings. A margin resource can be a Thickness, a RectangleF, or the name of a child element
 * whose arranged bounds are measured.
 */
namespace ChartFX.WinForms.Adornments
{
	using System;
	using System.Drawing;
	using SysaVo.WinForms.Internal;
	using ChartFX.WinForms.Adornments.Internal;
	using SysaVo.WinForms.Internal.Vector;
	using XIThickness = SysaVo.WinForms.Internal.Vector.Thickness;

	public partial class VectorBorder : IAdornment
	{
		private void LoadTemplate(IPersistReader reader)
		{
			// With no template or empty text there is nothing to apply, and the layout is left as
			// it is.
			if (this.template == null || string.IsNullOrEmpty(this.template.Template))
				return;

			this.dataTemplate.Template = this.template.Template;

			if (this.host != null)
			{
				this.host.RecalcLayout(true);
			}
		}

		private void ResetInvariant()
		{
			// Makes sure a non-empty template exists before layout; the fallback is the Default
			// border type, converted through the explicit cast.
			if (string.IsNullOrEmpty(this.dataTemplate.Template)) {	// corrupted template was read
				this.template = (VectorBorderTemplate)VectorBorderType.Default;
				this.dataTemplate.Template = this.template.Template;
			}
		}

		void IAdornment.RecalcLayout(AdornmentItem adornmentItem, ref Rectangle adornmentClientRect, ref Rectangle clientRect, int nExtra)
		{
			this.ResetInvariant();

			RectangleF contribution;
			string marginKey = string.Empty;
			switch (adornmentItem)
			{
			case AdornmentItem.Border:
				marginKey = "plotMargin";
				break;

			case AdornmentItem.InternalRectBorder:
				marginKey = "internalRectMargin";
				break;
			}

			if (GetExportMargin(marginKey, out contribution, adornmentClientRect))
			{
				// A margin RectangleF holds four insets: Left and Top, then Width as the right
				// inset and Height as the bottom inset. For example, margin (5,4,3,2) on rect
				// (0,0,100,50) gives (5,4,92,44).
				adornmentClientRect.X += (int)contribution.Left;
				adornmentClientRect.Y += (int)contribution.Top;
				adornmentClientRect.Width -= (int)(contribution.Left + contribution.Width);
				adornmentClientRect.Height -= (int)(contribution.Top + contribution.Height);
			}
			else
			{
				// With no margin the rectangle shrinks by one pixel on each side, so (0,0,100,50)
				// becomes (1,1,98,48).
				adornmentClientRect.Inflate(-1, -1);
			}
		}

		void IAdornment.GetInternalOffset(IAdornment adornment, DockArea dockArea, out int nLeft, out int nRight)
		{
			// This border adds no internal offset on either side.
			nLeft = 0;
			nRight = 0;
		}

		AdornmentFlags IAdornment.Flags
		{
			get
			{
				return AdornmentFlags.FullBorder | AdornmentFlags.DoubleBuffer;
			}
		}

		IAdornmentHost IAdornment.Host
		{
			get
			{
				return this.host;
			}
			set
			{
				this.host = value;
			}
		}

		public Color Color
		{
			get
			{
				// An unset (Empty) color follows the host's border color; with no host the getter
				// returns Empty.
				if (this.host != null && this.color.IsEmpty)
				{
					return this.host.GetElementColor(AdornmentElementColor.Border);
				}
				return this.color;
			}
			set
			{
				this.color = this.managedProperties.Set<Color>(value, 1);
				if (this.host != null)
				{
					// A color change asks only for a repaint, because the geometry does not
					// change.
					this.host.OnAdornmentDirty(false, false);
				}
			}
		}

		private bool GetExportMargin(string key, out RectangleF margin, RectangleF rect)
		{
			margin = RectangleF.Empty;
			// Returns false with an Empty margin when the template has no resources.
			if (this.dataTemplate.Resources == null)
				return false;

			object objMargin = this.dataTemplate.Resources[key];
			XIThickness xiThickness = objMargin as XIThickness;
			if (xiThickness != null)
			{
				margin = xiThickness.Rect;
				return true;
			}
			if (objMargin is RectangleF)
			{
				margin = (RectangleF)objMargin;
				return true;
			}
			if (objMargin is string)
			{
				IXamlObject pmargin = this.dataTemplate.FindChild((string)objMargin);
				if (pmargin != null)
				{	// immediate ArrangeCore() is necessary!
					// A child whose arranged width is 0 yields no margin. For rect (0,0,200,100)
					// and child bounds (10,5,170,80), the margin is X 10, Y 5, Width 200-180=20,
					// Height 100-85=15.
					this.dataTemplate.Paint(null, rect, 1, DataTemplatePaintFlags.None);
					RectangleF bounds = pmargin.BoundsArrange;
					if (bounds.Width != 0)
					{
						margin.X = bounds.X - rect.X;
						margin.Y = bounds.Y - rect.Y;
						margin.Width = rect.Right - bounds.Right;
						margin.Height = rect.Bottom - bounds.Bottom;
						return true;
					}
				}
			}
			return false;
		}

		private void SetBoundAttributes(Binding binding, ref RectangleF visualBounds, ref AdornmentInfo info)
		{
			float value = 0;
			// A Left or Right strip (nParam 0 or 2) is vertical. Each bound gets either a visual
			// extent or 0, so a line spans its given direction inside the bounds.
			bool vertical = AdornmentUtils.IsVertical((DockArea)info.nParam);
			// Traced per dock area with bounds W×H. Left gives (W,0)-(W,H), the right edge. Right
			// gives (0,0)-(0,H), the left edge. Top gives (0,H)-(W,H), the bottom edge. Bottom
			// gives (0,0)-(W,0), the top edge. The line therefore runs along the side that faces
			// the plot.
			switch (binding.Name)
			{
			case "X1":
				binding.Value = vertical && info.nParam == (int)DockArea.Left ? visualBounds.Width : value;
				break;
			case "Y1":
				binding.Value = !vertical && info.nParam == (int)DockArea.Top ? visualBounds.Height : value;
				break;
			case "X2":
				binding.Value = !vertical || info.nParam == (int)DockArea.Left ? visualBounds.Width : value;
				break;
			case "Y2":
				binding.Value = vertical || info.nParam == (int)DockArea.Top ? visualBounds.Height : value;
				break;
			}
		}

		void IBorderAdornmentPainter.FillOutsideMargin(IGraphicsEx g, PaintInfo paintInfo, Rectangle fullClientRect)
		{
			#region GraphicsState & clientRect
			AdornmentInfo		info = paintInfo.adornmentInfo;
			SmoothFlags			oldSmooth = g.Smooth;
			g.Smooth = SmoothFlags.AntiAlias;

			RectangleF			clientRect = fullClientRect;
			clientRect.Width -= 1;
			clientRect.Height -= 1;
			#endregion

			// fill outside the plot margin rect (on an area that's intended for Border object)
			RectangleF plotMargin;
			// Paints four strips of the external color over the area outside the plot margin, in
			// the order top, left, right, bottom, using the inset meaning of the margin rectangle.
			if (GetExportMargin("plotMargin", out plotMargin, fullClientRect))
			{
				Brush brush = new SolidBrush(info.clrExternal);
				Pen pen = new Pen(info.clrExternal);
				g.ExtraClass = "Background";
				g.PaintRectangle(brush, pen, fullClientRect.Left, fullClientRect.Top, fullClientRect.Width, plotMargin.Top);
				g.PaintRectangle(brush, pen, fullClientRect.Left, fullClientRect.Top, plotMargin.Left, fullClientRect.Height);
				g.PaintRectangle(brush, pen, fullClientRect.Right - plotMargin.Width, fullClientRect.Top, plotMargin.Width, fullClientRect.Height);
				g.PaintRectangle(brush, pen, fullClientRect.Left, fullClientRect.Bottom - plotMargin.Height, fullClientRect.Width, plotMargin.Height);
				brush.Dispose();
				pen.Dispose();
				// ExtraClass is cleared so that later painting on g is not tagged as Background.
				g.ExtraClass = null;
			}

			#region GraphicsState
			g.Smooth = oldSmooth;
			#endregion
		}

		void IBorderAdornmentPainter.GetClippingPath(IGraphicsEx g, AdornmentItem adornmentItem, ref PaintInfo paintInfo, Rectangle clientRect)
		{
			string marginKey = string.Empty;
			DataTemplate dataTemplate = this.dataTemplate;
			// Border keeps the main template; the internal items switch to sub-templates from its
			// resources.
			GetTemplateFor(adornmentItem, ref marginKey, ref dataTemplate);

			paintInfo.clippingPath = dataTemplate.GetBorderShape(g, clientRect);
		}

		AdornmentFlags IAdornment.Draw(AdornmentItem adornmentItem, IGraphicsEx g, ref Rectangle adornmentClientRect, ref AdornmentInfo info, ref PaintInfo paintInfo)
		{
			#region GraphicsState & clientRect
			SmoothFlags			oldSmooth = g.Smooth;
			g.Smooth = SmoothFlags.AntiAlias;

			RectangleF			externalMargin;
			RectangleF preMargin;

			string marginKey = string.Empty;
			DataTemplate dataTemplate = this.dataTemplate;
			GetTemplateFor(adornmentItem, ref marginKey, ref dataTemplate);

			Pen strokePen = null;
			Brush fillBrush = null;

			// One pixel is taken off the width and height so that right and bottom strokes land on
			// the area's last pixel rather than one past it.
			RectangleF clientRect = adornmentClientRect;
			clientRect.Width -= 1;
			clientRect.Height -= 1;
			#endregion

			if (adornmentItem == AdornmentItem.Border || adornmentItem == AdornmentItem.InternalBorder)
			{
				// For an internal border, the external margin lengthens the drawing rectangle
				// along the strip. A vertical strip grows by the top and bottom insets, and a
				// horizontal strip grows by the left and right insets.
				if (GetExportMargin("externalMargin", out externalMargin, adornmentClientRect))
				{
					if (adornmentItem == AdornmentItem.Border)
					{	// fills margins outside
						Brush brush = new SolidBrush(info.clrExternal);
						Pen pen = new Pen(info.clrExternal);
						g.PaintRectangle(brush, pen, adornmentClientRect.Left, adornmentClientRect.Top, adornmentClientRect.Width, externalMargin.Top);
						g.PaintRectangle(brush, pen, adornmentClientRect.Left, adornmentClientRect.Top, externalMargin.Left, adornmentClientRect.Height);
						g.PaintRectangle(brush, pen, adornmentClientRect.Right - externalMargin.Width, adornmentClientRect.Top, externalMargin.Width, adornmentClientRect.Height);
						g.PaintRectangle(brush, pen, adornmentClientRect.Left, adornmentClientRect.Bottom - externalMargin.Height, adornmentClientRect.Width, externalMargin.Height);
						brush.Dispose();
						pen.Dispose();
					}
					else if (AdornmentUtils.IsVertical((DockArea)info.nParam))
					{
						clientRect.Y -= externalMargin.Top;
						clientRect.Height += externalMargin.Top + externalMargin.Height;
					}
					else
					{
						clientRect.X -= externalMargin.Left;
						clientRect.Width += externalMargin.Left + externalMargin.Width;
					}
				}
			}

			// All Stroke/S bindings share one pen of the effective Color, created on first use.
			// Fill/F gets a brush of the back color except on the main Border, which leaves the
			// fill binding untouched.
			foreach (Binding binding in dataTemplate.Bindings)
			{
				switch (binding.Name)
				{
				case "Stroke":
				case "S":
					if (strokePen == null)
						strokePen = new Pen(this.Color);
					binding.Value = strokePen;
					continue;
				case "Fill":
				case "F":
					if (adornmentItem != AdornmentItem.Border)
					{
						if (fillBrush == null)
							fillBrush = new SolidBrush(info.clrBack);
						binding.Value = fillBrush;
					}
					continue;
				}

				// Any other binding name on an internal border is treated as a possible line
				// coordinate.
				if (adornmentItem == AdornmentItem.InternalBorder)
					SetBoundAttributes(binding, ref clientRect, ref info);
			}
			
			dataTemplate.Paint(g, clientRect, 1, DataTemplatePaintFlags.None);
			

			#region Cleanup & clientRect
			// The caller's rectangle is shrunk the same way RecalcLayout shrinks it.
			// InternalBorder has no margin key, so it always takes the one-pixel shrink.
			if (string.IsNullOrEmpty(marginKey) || !GetExportMargin(marginKey, out preMargin, adornmentClientRect))
			{	// shrink client rect
				adornmentClientRect.Inflate(-1, -1);
			}
			else
			{	// shrink client rect by the template margin
				adornmentClientRect.X += (int)(preMargin.Left);
				adornmentClientRect.Y += (int)(preMargin.Top);
				adornmentClientRect.Width -= (int)(preMargin.Left + preMargin.Width);
				adornmentClientRect.Height -= (int)(preMargin.Top + preMargin.Height);
			}

			if (strokePen != null)
				strokePen.Dispose();
			if (fillBrush != null)
				fillBrush.Dispose();

			// The bindings are cleared after the pen and brush are disposed, so the template does
			// not keep references to disposed objects.
			foreach (Binding binding in dataTemplate.Bindings)
				switch (binding.Name)
				{
				case "Stroke":
				case "S":
					binding.Value = null;
					break;
				
				case "Fill":
				case "F":
					binding.Value = null;
					break;
				}
			
			g.Smooth = oldSmooth;
			#endregion Cleanup & clientRect

			return AdornmentFlags.Paint;
		}

		private void GetTemplateFor(AdornmentItem adornmentItem, ref string marginKey, ref DataTemplate template)
		{
			switch (adornmentItem)
			{
			case AdornmentItem.Border:
				marginKey = "plotMargin";
				break;
			case AdornmentItem.InternalRectBorder:
				marginKey = "internalRectMargin";
				// The as-cast yields null when the resource is missing or is not a DataTemplate.
				template = this.dataTemplate.Resources["internalRect"] as DataTemplate;
				break;
			case AdornmentItem.InternalBorder:
				template = this.dataTemplate.Resources["internal"] as DataTemplate;
				break;
			}
		}

		void IAdornment.Draw(IGraphicsEx g, Rectangle area, Color clrExternal)
		{
			// Draws a standalone main border with no background. Draw changes only the local copy
			// of area, so the caller's rectangle is not shrunk.
			AdornmentInfo info = new AdornmentInfo();
			info.clrExternal = clrExternal;
			info.bNoBack = true;
			PaintInfo paintInfo = new PaintInfo();
			paintInfo.adornment = this;
			paintInfo.gx = g;
			((IAdornment)this).Draw(AdornmentItem.Border, g, ref area, ref info, ref paintInfo);
		}

		#region IDisposable Members
		/// <summary>
		/// Releases all resources used by the <see cref="VectorBorder"/>.
		/// </summary>
		[HiddenAPI]
		public void Dispose()
		{
		}
		#endregion
		
		static class OnOff
		{
			public const int Off = 0;
			public const int On = 1;
		}
	}
}
