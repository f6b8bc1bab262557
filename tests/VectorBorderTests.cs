/*
 * Exercises VectorBorder against a TestHost. Rendering is checked by drawing into a white bitmap
 * and sampling single pixels, and layout by the rectangle that RecalcLayout or Draw hands back.
 * Persistence is checked by saving to a PersistStore or a binary property stream and reading the
 * result into a second border. Templates are inline DataTemplate text whose plotMargin resource is
 * a Thickness, a RectangleF or the name of a child element; other tests use the Default type or a
 * border with no template.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;

using ChartFX.WinForms.Adornments;
using ChartFX.WinForms.Adornments.Internal;
using SysaVo.WinForms.Internal;
using Xunit;

namespace Adornments.Tests
{
	public class VectorBorderTests
	{
		// An outline 3 pixels in and a line drawn at fixed offsets; no sub-templates.
		private const string OwnTemplate =
			"<DataTemplate><Resources><Thickness Key=\"externalMargin\" Value=\"3,3,3,3\"/></Resources>" +
			"<Rectangle Margin=\"3,3,3,3\" Stroke=\"{Stroke}\"/>" +
			"<Line X1=\"0\" Y1=\"5\" X2=\"20\" Y2=\"5\" Stroke=\"{S}\"/></DataTemplate>";

		private const string MarginsFromThickness =
			"<DataTemplate><Resources><Thickness Key=\"plotMargin\" Value=\"1,2,3,4\"/></Resources></DataTemplate>";

		private const string MarginsFromRectangleF =
			"<DataTemplate><Resources><RectangleF Key=\"plotMargin\" Value=\"1,2,3,4\"/></Resources></DataTemplate>";

		private const string MarginsFromChild =
			"<DataTemplate><Resources><String Key=\"plotMargin\" Value=\"plot\"/></Resources>" +
			"<Rectangle Name=\"plot\" Margin=\"1,2,3,4\"/></DataTemplate>";

		private const string NoResources = "<DataTemplate><Rectangle Stroke=\"{S}\"/></DataTemplate>";

		/// <summary>
		/// Sets the host through the explicit IAdornment member and returns the same instance, so
		/// construction and attachment fit in one expression.
		/// </summary>
		private static VectorBorder Attach(VectorBorder border, TestHost host)
		{
			((IAdornment)border).Host = host;
			return border;
		}

		private static VectorBorder FromText(string text)
		{
			return new VectorBorder(new VectorBorderTemplate { Template = text });
		}

		/// <summary>
		/// Every pixel starts white, so an expected Color.White means the border left that pixel
		/// untouched.
		/// </summary>
		private static Bitmap Blank()
		{
			Bitmap bitmap = new Bitmap(50, 40);
			using (Graphics g = Graphics.FromImage(bitmap))
				g.Clear(Color.White);
			return bitmap;
		}

		/// <summary>
		/// The rectangle goes in by ref; returning it lets a test compare the area Draw leaves
		/// behind with the area RecalcLayout gives.
		/// </summary>
		private static Rectangle Draw(IAdornment border, AdornmentItem item, Bitmap bitmap, Rectangle r, AdornmentInfo info)
		{
			PaintInfo paintInfo = new PaintInfo();
			using (GraphicsEx gx = GraphicsEx.FromImage(bitmap))
				border.Draw(item, gx, ref r, ref info, ref paintInfo);
			return r;
		}

		/// <summary>
		/// Always starts from (10, 10, 100, 80); a border that takes 6 pixels off each side returns
		/// (16, 16, 88, 68), since 100 - 2*6 = 88 and 80 - 2*6 = 68.
		/// </summary>
		private static Rectangle Layout(IAdornment border, AdornmentItem item, int dock = 0)
		{
			Rectangle r = new Rectangle(10, 10, 100, 80);
			Rectangle rc = r;
			border.RecalcLayout(item, ref r, ref rc, dock);
			return r;
		}

		private static void AssertPixel(Color expected, Bitmap bitmap, int x, int y)
		{
			// Compares ARGB values because Color.Equals also compares names, and a named colour
			// such as Navy would never equal the unnamed colour GetPixel returns.
			Assert.Equal(expected.ToArgb(), bitmap.GetPixel(x, y).ToArgb());
		}

		[Fact]
		public void DefaultTypeDrawsEachItemInTheHostBorderColour()
		{
			TestHost host = new TestHost();
			IAdornment border = Attach(new VectorBorder(VectorBorderType.Default), host);
			Rectangle area = new Rectangle(10, 10, 30, 20);

			// Border: the band outside externalMargin in the external colour, then the outline
			// and the plot frame, unfilled.
			using (Bitmap bitmap = Blank())
			{
				Draw(border, AdornmentItem.Border, bitmap, area, new AdornmentInfo { clrExternal = Color.Blue });
				// Across the area's left edge at y = 20: x = 10 is the external band, x = 12 the
				// outline, x = 14 the unfilled gap, and x = 16 the plot frame.
				AssertPixel(Color.Blue, bitmap, 10, 20);
				AssertPixel(host.Border, bitmap, 12, 20);
				AssertPixel(Color.White, bitmap, 14, 20);
				AssertPixel(host.Border, bitmap, 16, 20);
				AssertPixel(Color.White, bitmap, 25, 20);
			}

			// InternalBorder: one line on the side away from the dock (Left, Top, Right, Bottom).
			Point[] line = { new Point(39, 20), new Point(25, 29), new Point(10, 20), new Point(25, 10) };
			// opposite[dock] is line[(dock + 2) % 4], the side facing the dock, which must stay
			// white.
			Point[] opposite = { line[2], line[3], line[0], line[1] };
			for (int dock = 0; dock < 4; dock++)
			{
				using (Bitmap bitmap = Blank())
				{
					Draw(border, AdornmentItem.InternalBorder, bitmap, area, new AdornmentInfo { nParam = dock });
					AssertPixel(host.Border, bitmap, line[dock].X, line[dock].Y);
					AssertPixel(Color.White, bitmap, opposite[dock].X, opposite[dock].Y);
				}
			}

			// InternalRectBorder: an outline filled with the back colour.
			using (Bitmap bitmap = Blank())
			{
				Draw(border, AdornmentItem.InternalRectBorder, bitmap, area, new AdornmentInfo { clrBack = Color.Yellow });
				AssertPixel(host.Border, bitmap, 10, 20);
				AssertPixel(host.Border, bitmap, 39, 20);
				AssertPixel(Color.Yellow, bitmap, 25, 20);
			}
		}

		[Fact]
		public void OwnTemplateDrawsInItsColourThroughThePublicDraw()
		{
			IAdornment border = Attach(FromText(OwnTemplate), new TestHost());
			border.Color = Color.Red;

			using (Bitmap bitmap = Blank())
			{
				using (GraphicsEx gx = GraphicsEx.FromImage(bitmap))
					border.Draw(gx, new Rectangle(0, 0, 40, 30), Color.Blue);
				AssertPixel(Color.Blue, bitmap, 1, 10);
				AssertPixel(Color.Red, bitmap, 3, 10);
				AssertPixel(Color.Red, bitmap, 10, 5);
				AssertPixel(Color.White, bitmap, 10, 10);
			}
		}

		[Fact]
		public void RecalcLayoutShrinksByTheTemplateMarginsOrOnePixel()
		{
			// A border with no template lays out with the default one.
			IAdornment border = new VectorBorder();

			// The default template takes 6 pixels off each side for Border but only 1 pixel for
			// InternalRectBorder, giving 11, 11, 98 and 78.
			Assert.Equal(new Rectangle(16, 16, 88, 68), Layout(border, AdornmentItem.Border));
			Assert.Equal(new Rectangle(11, 11, 98, 78), Layout(border, AdornmentItem.InternalRectBorder));
			// Drawing hands on the same area as the layout.
			using (Bitmap bitmap = Blank())
				Assert.Equal(new Rectangle(16, 16, 88, 68), Draw(border, AdornmentItem.Border, bitmap, new Rectangle(10, 10, 100, 80), new AdornmentInfo()));
			// InternalBorder with dock 1 also shrinks by one pixel on every side.
			Assert.Equal(new Rectangle(11, 11, 98, 78), Layout(border, AdornmentItem.InternalBorder, 1));
		}

		[Fact]
		public void GetClippingPathSetsTheOuterShape()
		{
			IBorderAdornmentPainter border = new VectorBorder(VectorBorderType.Default);
			Rectangle area = new Rectangle(10, 10, 100, 80);

			using (Bitmap bitmap = Blank())
			using (GraphicsEx gx = GraphicsEx.FromImage(bitmap))
			{
				PaintInfo paintInfo = new PaintInfo();
				border.GetClippingPath(gx, AdornmentItem.Border, ref paintInfo, area);
				// For Border the clip sits 2 pixels inside the area, 100 - 4 = 96 by 80 - 4 = 76;
				// for InternalRectBorder it is the whole area.
				Assert.Equal(new RectangleF(12, 12, 96, 76), paintInfo.clippingPath.GetBounds());

				border.GetClippingPath(gx, AdornmentItem.InternalRectBorder, ref paintInfo, area);
				Assert.Equal(new RectangleF(10, 10, 100, 80), paintInfo.clippingPath.GetBounds());
			}
		}

		[Fact]
		public void FillOutsideMarginPaintsThePlotMarginBand()
		{
			IBorderAdornmentPainter border = new VectorBorder(VectorBorderType.Default);
			PaintInfo paintInfo = new PaintInfo();
			paintInfo.adornmentInfo.clrExternal = Color.Blue;

			using (Bitmap bitmap = Blank())
			{
				using (GraphicsEx gx = GraphicsEx.FromImage(bitmap))
					border.FillOutsideMargin(gx, paintInfo, new Rectangle(0, 0, 40, 30));
				// Points near the left and bottom edges of the 40 by 30 area lie in the margin
				// band; the centre lies inside the plot and stays white.
				AssertPixel(Color.Blue, bitmap, 5, 15);
				AssertPixel(Color.Blue, bitmap, 20, 24);
				AssertPixel(Color.White, bitmap, 20, 15);
			}
		}

		[Fact]
		public void SaveAndLoadKeepTemplateAndColor()
		{
			VectorBorderTemplate template = new VectorBorderTemplate { Template = MarginsFromRectangleF };
			VectorBorder source = new VectorBorder(template);
			source.Color = Color.Red;
			PersistStore store = new PersistStore();
			((IPersistable)source).Save(store);

			VectorBorder loaded = new VectorBorder();
			((IPersistable)loaded).Load(store);

			Assert.Same(template, loaded.Template);
			Assert.Equal(Color.Red, loaded.Color);
			// This layout equals the RectangleF margins 1, 2, 3, 4, which shows that the loaded
			// border uses the saved template.
			Assert.Equal(new Rectangle(11, 12, 96, 74), Layout(loaded, AdornmentItem.Border));
		}

		[Fact]
		public void PropertyStateRoundTripsWithTheNestedTemplate()
		{
			IPropertyManagerContainer source = FromText(OwnTemplate);
			source.ResetDirty();
			bool set, dirty;
			MemoryStream stream = new MemoryStream();
			BinaryWriter writer = new BinaryWriter(stream);
			// Right after ResetDirty the stream reports the template as set but not dirty.
			source.ResolveNestedProperties(writer, 0, 0, false, out set, out dirty);
			writer.Flush();
			Assert.True(set);
			Assert.False(dirty);

			// The target's template, built from a type, is unset and its Color set before the restore.
			VectorBorder target = new VectorBorder(VectorBorderType.Default);
			target.Color = Color.Red;
			IPropertyManagerContainer nested = target.Template;
			// Probes the nested template before the restore; a template built from a type reports
			// nothing set.
			nested.ResolveNestedProperties(new BinaryWriter(new MemoryStream()), 1, 0, false, out set, out dirty);
			Assert.False(set);

			((IPropertyManagerContainer)target).RestorePropertyManagers(new BinaryReader(new MemoryStream(stream.ToArray())), 0, 0, false);

			nested.ResolveNestedProperties(new BinaryWriter(new MemoryStream()), 1, 0, false, out set, out dirty);
			Assert.True(set);
			Assert.False(dirty);
			PersistStore store = new PersistStore();
			((IPersistable)target).Save(store);
			// After the restore Save writes Template, and it skips Color even though Color was set
			// to Red beforehand.
			Assert.True(store.Values.ContainsKey("Template"));
			Assert.False(store.Values.ContainsKey("Color"));
		}

		[Fact]
		public void MarginsComeFromAThicknessARectangleFOrAChildsName()
		{
			// Left 1, top 2, right 3, bottom 4 applied to (10, 10, 100, 80): 10 + 1 = 11, 10 + 2 =
			// 12, 100 - 1 - 3 = 96, 80 - 2 - 4 = 74.
			Rectangle expected = new Rectangle(11, 12, 96, 74);

			Assert.Equal(expected, Layout(FromText(MarginsFromThickness), AdornmentItem.Border));
			Assert.Equal(expected, Layout(FromText(MarginsFromRectangleF), AdornmentItem.Border));
			Assert.Equal(expected, Layout(FromText(MarginsFromChild), AdornmentItem.Border));
		}

		[Fact]
		public void TemplateWithoutResourcesShrinksByOnePixelAndPaintsNoMargin()
		{
			VectorBorder border = Attach(FromText(NoResources), new TestHost());

			// With no plotMargin resource, layout falls back to taking one pixel off each side.
			Assert.Equal(new Rectangle(11, 11, 98, 78), Layout(border, AdornmentItem.Border));
			using (Bitmap bitmap = Blank())
			{
				PaintInfo paintInfo = new PaintInfo();
				paintInfo.adornmentInfo.clrExternal = Color.Blue;
				using (GraphicsEx gx = GraphicsEx.FromImage(bitmap))
					((IBorderAdornmentPainter)border).FillOutsideMargin(gx, paintInfo, new Rectangle(0, 0, 40, 30));
				Draw(border, AdornmentItem.Border, bitmap, new Rectangle(0, 0, 40, 30), new AdornmentInfo { clrExternal = Color.Blue });
				// x = 0 shows the template's rectangle in the host's Navy border colour, not blue,
				// so FillOutsideMargin painted no band; x = 1 stays white.
				AssertPixel(Color.Navy, bitmap, 0, 10);
				AssertPixel(Color.White, bitmap, 1, 10);
			}
		}
	}
}
