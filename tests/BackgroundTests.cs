using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;

using ChartFX.WinForms.Adornments;
using ChartFX.WinForms.Adornments.Internal;
using SysaVo.WinForms.Internal;
using Xunit;

namespace Adornments.Tests
{
	public class BackgroundTests
	{
		private static readonly Rectangle Area = new Rectangle(0, 0, 40, 30);

		private static GraphicsPath Ellipse()
		{
			GraphicsPath path = new GraphicsPath();
			path.AddEllipse(Area);
			return path;
		}

		private static Bitmap DrawClipped(IAdornment background)
		{
			return Canvas.Paint(40, 30, gx =>
			{
				Rectangle r = Area;
				AdornmentInfo ai = new AdornmentInfo();
				ai.host = background.Host;
				PaintInfo pi = new PaintInfo();
				pi.gx = gx;
				pi.clippingPath = Ellipse();
				background.Draw(AdornmentItem.Background, gx, ref r, ref ai, ref pi);
			});
		}

		private static void AssertNear(Color expected, Color actual)
		{
			Assert.True(Math.Abs(expected.R - actual.R) <= 24 && Math.Abs(expected.G - actual.G) <= 24 && Math.Abs(expected.B - actual.B) <= 24,
				string.Format("expected about {0}, got {1}", expected, actual));
		}

		[Fact]
		public void SolidBackground_FillsTheRectangleOrTheClippingPath()
		{
			SolidBackground background = new SolidBackground(Color.Green);
			Bitmap bitmap = Canvas.Paint(40, 30, gx => background.Draw(gx, new Rectangle(5, 5, 10, 10), Color.White));
			Assert.Equal(Color.Green.ToArgb(), bitmap.Argb(5, 5));
			Assert.Equal(Color.White.ToArgb(), bitmap.Argb(16, 16));

			bitmap = DrawClipped(background);
			Assert.Equal(Color.Green.ToArgb(), bitmap.Argb(20, 15));
			Assert.Equal(Color.White.ToArgb(), bitmap.Argb(0, 0));
		}

		[Fact]
		public void SolidBackground_OnceAttachedFillsWithTheHostsBackground()
		{
			TestHost host = new TestHost();
			host.Background = Color.Orange;
			SolidBackground background = new SolidBackground(Color.Green);
			((IAdornment)background).Host = host;

			Assert.Equal(Color.Green, host.BackColor);
			Bitmap bitmap = Canvas.Paint(40, 30, gx => background.Draw(gx, Area, Color.White));
			Assert.Equal(Color.Orange.ToArgb(), bitmap.Argb(20, 15));

			// Once detached it fills with its own colour again.
			((IAdornment)background).Host = null;
			bitmap = Canvas.Paint(40, 30, gx => background.Draw(gx, Area, Color.White));
			Assert.Equal(Color.Green.ToArgb(), bitmap.Argb(20, 15));
		}

		[Fact]
		public void PaintBackground_FallsBackToAPlainFill()
		{
			Bitmap bitmap = Canvas.Paint(40, 30, gx =>
			{
				Rectangle r = Area;
				AdornmentUtils.PaintBackground(gx, ref r, new SolidBackground(), Color.Blue);
			});
			Assert.Equal(Color.Blue.ToArgb(), bitmap.Argb(39, 29));

			bitmap = Canvas.Paint(40, 30, gx =>
			{
				Rectangle r = Area;
				PaintInfo pi = new PaintInfo();
				pi.gx = gx;
				pi.clippingPath = Ellipse();
				AdornmentUtils.PaintBackground(ref pi, ref r, null, Color.Blue);
			});
			Assert.Equal(Color.Blue.ToArgb(), bitmap.Argb(20, 15));
			Assert.Equal(Color.White.ToArgb(), bitmap.Argb(0, 0));

			Assert.True(AdornmentUtils.IsHorizontal(DockArea.Bottom) && AdornmentUtils.IsVertical(DockArea.Left));
			Assert.False(AdornmentUtils.IsHorizontal(DockArea.Right) || AdornmentUtils.IsVertical(DockArea.Top));
		}

		[Theory]
		[InlineData(GradientType.Horizontal, 0, 15, 39, 15)]
		[InlineData(GradientType.Vertical, 20, 0, 20, 29)]
		[InlineData(GradientType.ForwardDiagonal, 0, 0, 39, 29)]
		[InlineData(GradientType.BackwardDiagonal, 39, 0, 0, 29)]
		[InlineData(GradientType.Angled, 0, 0, 39, 29)]
		[InlineData(GradientType.Radial, 0, 0, 20, 15)]
		public void GradientBackground_RunsFromColorFromToColorTo(GradientType type, int fromX, int fromY, int toX, int toY)
		{
			GradientBackground background = new GradientBackground(type);
			background.ColorFrom = Color.Red;
			background.ColorTo = Color.Blue;
			Bitmap bitmap = Canvas.Paint(40, 30, gx => background.Draw(gx, Area, Color.White));

			AssertNear(Color.Red, bitmap.GetPixel(fromX, fromY));
			AssertNear(Color.Blue, bitmap.GetPixel(toX, toY));
		}

		[Fact]
		public void GradientBackground_SpreadsThreeColoursEvenlyUnlessPositionsMatch()
		{
			GradientBackground background = new GradientBackground(GradientType.Horizontal);
			background.Colors.Add(Color.Red);
			background.Colors.Add(Color.Lime);
			background.Colors.Add(Color.Blue);
			background.Position.Add(0f);
			Bitmap bitmap = Canvas.Paint(101, 10, gx => background.Draw(gx, new Rectangle(0, 0, 101, 10), Color.White));
			AssertNear(Color.Lime, bitmap.GetPixel(50, 5));

			background.Position.Add(0.1f);
			background.Position.Add(1f);
			bitmap = Canvas.Paint(101, 10, gx => background.Draw(gx, new Rectangle(0, 0, 101, 10), Color.White));
			AssertNear(Color.Lime, bitmap.GetPixel(10, 5));
		}

		[Fact]
		public void GradientBackground_EffectAreaIsClampedAndSetsWhereColorToIsReached()
		{
			GradientBackground background = new GradientBackground(GradientType.Horizontal);
			background.ColorFrom = Color.Red;
			background.ColorTo = Color.Blue;
			background.EffectArea = -5;
			Assert.Equal(0, background.EffectArea);
			background.EffectArea = 150;
			Assert.Equal(100, background.EffectArea);
			Bitmap bitmap = Canvas.Paint(101, 10, gx => background.Draw(gx, new Rectangle(0, 0, 101, 10), Color.White));
			AssertNear(Color.FromArgb(128, 0, 128), bitmap.GetPixel(50, 5));

			background.EffectArea = 50;
			bitmap = Canvas.Paint(101, 10, gx => background.Draw(gx, new Rectangle(0, 0, 101, 10), Color.White));
			AssertNear(Color.Blue, bitmap.GetPixel(52, 5));
		}

		[Fact]
		public void GradientBackground_BuildBrushGivesRadialAnOuterFillAndAnEmptyAreaNoBrush()
		{
			IBackgroundAdornmentPainter painter = new GradientBackground(GradientType.Radial);
			((GradientBackground)painter).ColorFrom = Color.Red;
			AdornmentInfo ai = new AdornmentInfo();
			PaintInfo pi = new PaintInfo();
			Brush outer;

			Assert.IsType<PathGradientBrush>(painter.BuildBrush(Area, ref ai, ref pi, out outer));
			Assert.Equal(Color.Red, ((SolidBrush)outer).Color);
			Assert.Null(painter.BuildBrush(new Rectangle(0, 0, 0, 10), ref ai, ref pi, out outer));
		}

		private static Bitmap Halves()
		{
			Bitmap image = new Bitmap(10, 10, PixelFormat.Format32bppArgb);
			using (Graphics g = Graphics.FromImage(image))
			{
				g.FillRectangle(Brushes.Red, 0, 0, 5, 10);
				g.FillRectangle(Brushes.Blue, 5, 0, 5, 10);
			}
			return image;
		}

		[Theory]
		[InlineData(ImageMode.Stretch, 15, 15, 25, 15, -1, -1)]
		[InlineData(ImageMode.Clipped, 2, 2, 7, 2, 20, 20)]
		[InlineData(ImageMode.Tile, 12, 22, 37, 22, -1, -1)]
		[InlineData(ImageMode.Center, 17, 12, 22, 12, 2, 2)]
		public void ImageBackground_PlacesTheImageByItsMode(ImageMode mode, int redX, int redY, int blueX, int blueY, int backX, int backY)
		{
			TestHost host = new TestHost();
			host.Background = Color.Yellow;
			ImageBackground background = new ImageBackground(Halves());
			background.Mode = mode;
			((IAdornment)background).Host = host;
			Bitmap bitmap = Canvas.Paint(40, 30, gx => background.Draw(gx, Area, Color.White));

			Assert.Equal(Color.Red.ToArgb(), bitmap.Argb(redX, redY));
			Assert.Equal(Color.Blue.ToArgb(), bitmap.Argb(blueX, blueY));
			if (backX >= 0)
				Assert.Equal(Color.Yellow.ToArgb(), bitmap.Argb(backX, backY));
		}

		[Fact]
		public void ImageBackground_WatermarkFadesTheImageOverTheBackColour()
		{
			ImageBackground background = new ImageBackground(Halves());
			background.Mode = ImageMode.Watermark;
			background.BackColor = Color.White;
			// No host: its own back colour is all it needs.
			Bitmap bitmap = Canvas.Paint(40, 30, gx => background.Draw(gx, Area, Color.White));

			AssertNear(Color.FromArgb(255, 153, 153), bitmap.GetPixel(17, 12));
			Assert.Equal(Color.White.ToArgb(), bitmap.Argb(2, 2));
		}

		[Fact]
		public void ImageBackground_LoadsItsImageFromAFileAndFillsWithoutOne()
		{
			string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".png");
			Halves().Save(path, ImageFormat.Png);
			ImageBackground background = new ImageBackground(path);
			((IAdornment)background).Host = new TestHost();
			Bitmap bitmap = Canvas.Paint(40, 30, gx => background.Draw(gx, Area, Color.White));
			Assert.Equal(Color.Red.ToArgb(), bitmap.Argb(5, 5));

			background.Image = null;
			background.BackColor = Color.Lime;
			bitmap = DrawClipped(background);
			Assert.Equal(Color.Lime.ToArgb(), bitmap.Argb(20, 15));
			Assert.Equal(Color.White.ToArgb(), bitmap.Argb(0, 0));
		}
	}
}
