/*
 * Paints SimpleBorder and the SimpleBorderCore edge routines onto 40 by 30 bitmaps, with White as
 * the colour argument, and checks single pixels and the rectangles left for the inside. The
 * helpers draw the whole border, draw one adornment item with a parameter, or run RecalcLayout
 * alone, so each test can check that drawing and layout agree. The colour fields are the tones
 * expected from Base.
 */
using System.Drawing;

using ChartFX.WinForms.Adornments;
using ChartFX.WinForms.Adornments.Internal;
using SysaVo.WinForms.Internal;
using Xunit;

namespace Adornments.Tests
{
	public class SimpleBorderTests
	{
		/// <summary>
		/// Face equals Base; Shadow and DarkShadow are Base at about three quarters and one half
		/// (200 gives 150 and 100), while Light and Highlight are brighter.
		/// </summary>
		private static readonly Color Base = Color.FromArgb(200, 100, 50);
		private static readonly Color Face = Base;
		private static readonly Color Shadow = Color.FromArgb(150, 75, 38);
		private static readonly Color DarkShadow = Color.FromArgb(100, 50, 25);
		private static readonly Color Highlight = Color.FromArgb(255, 133, 66);
		private static readonly Color Light = Color.FromArgb(228, 114, 57);

		private static Bitmap DrawBorder(SimpleBorder border)
		{
			return Canvas.Paint(40, 30, gx => border.Draw(gx, new Rectangle(0, 0, 40, 30), Color.White));
		}

		/// <summary>
		/// The rectangle is passed by ref and handed back as Draw left it, so tests see the inside
		/// area the item reserves; nParam carries the dock for internal borders.
		/// </summary>
		private static Bitmap DrawItem(IAdornment border, AdornmentItem item, int nParam, out Rectangle r)
		{
			Rectangle rect = new Rectangle(0, 0, 40, 30);
			Bitmap bitmap = Canvas.Paint(40, 30, gx =>
			{
				AdornmentInfo ai = new AdornmentInfo();
				ai.nParam = nParam;
				ai.bNoBack = true;
				PaintInfo pi = new PaintInfo();
				pi.gx = gx;
				border.Draw(item, gx, ref rect, ref ai, ref pi);
			});
			r = rect;
			return bitmap;
		}

		/// <summary>
		/// Runs only RecalcLayout on the same 40 by 30 rectangle, so its result can be matched
		/// against what Draw hands back.
		/// </summary>
		private static Rectangle Layout(IAdornment border, AdornmentItem item, int nExtra)
		{
			Rectangle r = new Rectangle(0, 0, 40, 30);
			Rectangle rc = r;
			border.RecalcLayout(item, ref r, ref rc, nExtra);
			return r;
		}

		[Theory]
		[InlineData(SimpleBorderType.None, 0)]
		[InlineData(SimpleBorderType.Color, 1)]
		[InlineData(SimpleBorderType.Dark, 1)]
		[InlineData(SimpleBorderType.Light, 1)]
		[InlineData(SimpleBorderType.SunkenOuter, 1)]
		[InlineData(SimpleBorderType.SunkenInner, 1)]
		[InlineData(SimpleBorderType.RaisedOuter, 1)]
		[InlineData(SimpleBorderType.RaisedInner, 1)]
		[InlineData(SimpleBorderType.Raised, 2)]
		[InlineData(SimpleBorderType.Etched, 2)]
		[InlineData(SimpleBorderType.Bump, 2)]
		[InlineData(SimpleBorderType.Sunken, 2)]
		public void Border_PaintsItsBandsAndLayoutLeavesTheInside(SimpleBorderType type, int bands)
		{
			SimpleBorder border = new SimpleBorder(type, Base);
			Bitmap bitmap = DrawBorder(border);

			// Each band takes one pixel per side, e.g. Raised with 2 bands leaves (2, 2, 36, 26),
			// while None leaves the full rectangle.
			Assert.Equal(new Rectangle(bands, bands, 40 - 2 * bands, 30 - 2 * bands), Layout(border, AdornmentItem.Border, 0));
			// Each band's diagonal pixel at the top-left and bottom-right corners must be painted,
			// and the first pixel inside must stay white.
			for (int i = 0; i < bands; i++)
			{
				Assert.NotEqual(Color.White.ToArgb(), bitmap.Argb(i, i));
				Assert.NotEqual(Color.White.ToArgb(), bitmap.Argb(39 - i, 29 - i));
			}
			Assert.Equal(Color.White.ToArgb(), bitmap.Argb(bands, bands));
		}

		[Theory]
		[InlineData(SimpleBorderType.Color, 0, 0)]
		[InlineData(SimpleBorderType.Dark, 1, 1)]
		[InlineData(SimpleBorderType.Light, 2, 2)]
		[InlineData(SimpleBorderType.RaisedOuter, 2, 3)]
		[InlineData(SimpleBorderType.SunkenOuter, 1, 2)]
		public void Border_OuterBandTakesTheEdgeColoursOfItsType(SimpleBorderType type, int topLeft, int bottomRight)
		{
			// topLeft and bottomRight index this array; e.g. RaisedOuter with 2 and 3 expects
			// Highlight at column 0 and DarkShadow at column 39, and Color with 0 and 0 expects
			// Base on both sides.
			Color[] tones = { Face, Shadow, Highlight, DarkShadow };
			Bitmap bitmap = DrawBorder(new SimpleBorder(type, Base));

			Assert.Equal(tones[topLeft].ToArgb(), bitmap.Argb(0, 10));
			Assert.Equal(tones[bottomRight].ToArgb(), bitmap.Argb(39, 10));
		}

		[Fact]
		public void Border_RaisedUsesTheSofterLightToneForItsInnerBand()
		{
			Bitmap bitmap = DrawBorder(new SimpleBorder(SimpleBorderType.Raised, Base));

			// Raised has two bands per side: Highlight and DarkShadow outside, Light and Shadow
			// inside them.
			Assert.Equal(Highlight.ToArgb(), bitmap.Argb(0, 10));
			Assert.Equal(Light.ToArgb(), bitmap.Argb(1, 10));
			Assert.Equal(Shadow.ToArgb(), bitmap.Argb(38, 10));
			Assert.Equal(DarkShadow.ToArgb(), bitmap.Argb(39, 10));
		}

		[Fact]
		public void Border_WithoutColourDrawsInTheHostsBorderColour()
		{
			TestHost host = new TestHost();
			SimpleBorder border = new SimpleBorder(SimpleBorderType.Color);
			((IAdornment)border).Host = host;
			Bitmap bitmap = DrawBorder(border);

			// The border was built without a colour, so the pixel must match the host's Border
			// colour.
			Assert.Equal(host.Border.ToArgb(), bitmap.Argb(0, 5));
		}

		[Theory]
		[InlineData(DockArea.Left, 39, 10, 0, 0, 39, 30)]
		[InlineData(DockArea.Right, 0, 10, 1, 0, 39, 30)]
		[InlineData(DockArea.Top, 10, 29, 0, 0, 40, 29)]
		[InlineData(DockArea.Bottom, 10, 0, 0, 1, 40, 29)]
		public void InternalBorder_DrawsAStripOnThePanelsInnerSide(DockArea dock, int x, int y, int rx, int ry, int rw, int rh)
		{
			SimpleBorder border = new SimpleBorder(SimpleBorderType.Color, Color.Red);
			Rectangle left;
			Bitmap bitmap = DrawItem(border, AdornmentItem.InternalBorder, (int)dock, out left);

			Assert.Equal(Color.Red.ToArgb(), bitmap.Argb(x, y));
			Assert.Equal(Color.White.ToArgb(), bitmap.Argb(20, 15));
			Assert.Equal(new Rectangle(rx, ry, rw, rh), left);
			// The layout pass must reserve exactly what drawing handed back.
			Assert.Equal(left, Layout(border, AdornmentItem.InternalBorder, (int)dock));
		}

		[Fact]
		public void InternalBorder_ReachesTheOuterFrameByItsOffsets()
		{
			SimpleBorder border = new SimpleBorder(SimpleBorderType.Raised, Base);
			int left, right;
			((IAdornment)border).GetInternalOffset(border, DockArea.Top, out left, out right);
			Assert.Equal(2, left);
			Assert.Equal(1, right);
			((IAdornment)border).GetInternalOffset(border, DockArea.Left, out left, out right);
			Assert.Equal(2, right);

			Bitmap bitmap = Canvas.Paint(40, 30, gx =>
			{
				Rectangle r = new Rectangle(5, 5, 30, 20);
				AdornmentInfo ai = new AdornmentInfo();
				ai.nParam = (int)DockArea.Top;
				ai.bNoBack = true;
				// With the border itself as the outside adornment, the strip drawn in a rectangle
				// starting at x 5 is extended by the left offset of 2.
				ai.adornmentOutside = border;
				PaintInfo pi = new PaintInfo();
				pi.gx = gx;
				((IAdornment)border).Draw(AdornmentItem.InternalBorder, gx, ref r, ref ai, ref pi);
			});

			// So column 3 (5 minus 2) is painted while column 2 stays white.
			Assert.NotEqual(Color.White.ToArgb(), bitmap.Argb(3, 23));
			Assert.Equal(Color.White.ToArgb(), bitmap.Argb(2, 23));
		}

		[Fact]
		public void InternalRectBorder_DrawsTheOppositeEdgeAroundTheNormalOne()
		{
			SimpleBorder border = new SimpleBorder(SimpleBorderType.RaisedOuter, Base);
			Rectangle inside;
			Bitmap bitmap = DrawItem(border, AdornmentItem.InternalRectBorder, 0, out inside);

			// Unlike the normal RaisedOuter band of Highlight and DarkShadow, the rect item puts
			// Shadow outside and Highlight inside, two bands that leave (2, 2, 36, 26).
			Assert.Equal(Shadow.ToArgb(), bitmap.Argb(0, 10));
			Assert.Equal(Highlight.ToArgb(), bitmap.Argb(1, 10));
			Assert.Equal(new Rectangle(2, 2, 36, 26), inside);
			Assert.Equal(inside, Layout(border, AdornmentItem.InternalRectBorder, 0));

			// With InternalOpposite only the outer Shadow band is drawn and pixel 1 stays white,
			// yet layout must still match what Draw hands back.
			border.InternalOpposite = true;
			bitmap = DrawItem(border, AdornmentItem.InternalRectBorder, 0, out inside);
			Assert.Equal(Shadow.ToArgb(), bitmap.Argb(0, 10));
			Assert.Equal(Color.White.ToArgb(), bitmap.Argb(1, 10));
			Assert.Equal(inside, Layout(border, AdornmentItem.InternalRectBorder, 0));
		}

		[Fact]
		public void CalcEdge_TrimsEachSideByItsBands()
		{
			Rectangle r = new Rectangle(0, 0, 100, 50);
			// Two bands on all four sides shrink 100 by 50 to (2, 2, 96, 46).
			SimpleBorderCore.CalcEdge(ref r, BorderCoreType.RaisedOuter | BorderCoreType.RaisedInner, BorderCoreFlag.Rect, false);
			Assert.Equal(new Rectangle(2, 2, 96, 46), r);

			r = new Rectangle(0, 0, 100, 50);
			SimpleBorderCore.CalcEdge(ref r, BorderCoreType.Outer | BorderCoreType.Flat, BorderCoreFlag.Left | BorderCoreFlag.Right, false);
			// Expected result: x moves to 1 and width drops by 1, with height unchanged.
			Assert.Equal(new Rectangle(1, 0, 99, 50), r);

			r = new Rectangle(0, 0, 100, 50);
			SimpleBorderCore.CalcEdge(ref r, BorderCoreType.SunkenOuter, BorderCoreFlag.Right | BorderCoreFlag.Bottom, true);
			// Expected result with the last argument true: x and y move by 1 while width and
			// height drop only by 1.
			Assert.Equal(new Rectangle(1, 1, 99, 49), r);
		}

		[Fact]
		public void DrawEdge_MiddleFillsAndAdjustHandsBackTheInside()
		{
			Rectangle r = new Rectangle(0, 0, 40, 30);
			// Without Adjust the rectangle comes back unchanged, and Middle fills the centre with
			// Base.
			Bitmap bitmap = Canvas.Paint(40, 30, gx => SimpleBorderCore.DrawEdge(gx, ref r, BorderCoreType.SunkenOuter, BorderCoreFlag.Rect | BorderCoreFlag.Middle, Base, false));
			Assert.Equal(new Rectangle(0, 0, 40, 30), r);
			Assert.Equal(Base.ToArgb(), bitmap.Argb(20, 15));

			// No graphics are passed; the call is used only for the rectangle that Adjust shrinks
			// by one band per side, to (1, 1, 38, 28).
			SimpleBorderCore.DrawEdge(null, ref r, BorderCoreType.SunkenOuter, BorderCoreFlag.Rect | BorderCoreFlag.Adjust, Base, false);
			Assert.Equal(new Rectangle(1, 1, 38, 28), r);
		}
	}
}
