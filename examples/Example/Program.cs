/*
 * Renders three border-and-background pairs onto 240 by 160 bitmaps and writes each one as a PNG,
 * printing its path. Each pair gets its own minimal host, which supplies colours and ignores every
 * notification. The border's layout first shrinks the bitmap's rectangle to what the border leaves
 * inside. The border is then drawn over the whole bitmap, and the background fills only that inner
 * rectangle.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

using ChartFX.WinForms.Adornments;
using ChartFX.WinForms.Adornments.Internal;
using SysaVo.WinForms.Internal;

namespace Example
{
	/// <summary>
	/// The chart's part, as small as the adornments allow: element colours, and nothing to redo.
	/// </summary>
	internal sealed class Host : IAdornmentHost
	{
		public void RecalcLayout(bool invalidate)
		{
		}

		public Color GetElementColor(AdornmentElementColor element)
		{
			// Border requests get SteelBlue; every other element, the background ones included,
			// gets Ivory.
			return element == AdornmentElementColor.Border ? Color.SteelBlue : Color.Ivory;
		}

		public void SetBackColor(Color color)
		{
		}

		public void SetBackColor(AdornmentElementColor element)
		{
		}

		public void OnAdornmentDirty(bool layout, bool printable)
		{
		}

		public void DrawTitle(IGraphicsEx gx, int style, ref Rectangle r)
		{
		}
	}

	/// <summary>
	/// Draws each border with a background inside the rectangle its layout leaves, one PNG a pair,
	/// into the folder named on the command line.
	/// </summary>
	internal static class Program
	{
		private static void Main(string[] args)
		{
			// With no argument the images go to the current folder; CreateDirectory does nothing
			// when the folder already exists.
			string folder = args.Length > 0 ? args[0] : ".";
			Directory.CreateDirectory(folder);

			// The tile is gold with orange top-left and bottom-right 8-pixel quarters, so tiling
			// it gives a checkerboard.
			Bitmap tile = new Bitmap(16, 16);
			using (Graphics g = Graphics.FromImage(tile))
			{
				g.Clear(Color.Gold);
				g.FillRectangle(Brushes.DarkOrange, 0, 0, 8, 8);
				g.FillRectangle(Brushes.DarkOrange, 8, 8, 8, 8);
			}
			ImageBackground imageBackground = new ImageBackground(tile);
			imageBackground.Mode = ImageMode.Tile;

			GradientBackground gradient = new GradientBackground(GradientType.Horizontal);
			gradient.ColorFrom = Color.LightSkyBlue;
			gradient.ColorTo = Color.MidnightBlue;
			gradient.EffectArea = 100;

			Save(folder, "simple-solid.png", new SimpleBorder(SimpleBorderType.Raised, Color.SteelBlue), new SolidBackground(Color.Honeydew));
			Save(folder, "image-gradient.png", new ImageBorder(ImageBorderType.Rounded, Color.White), gradient);
			Save(folder, "vector-image.png", new VectorBorder(VectorBorderType.Default), imageBackground);
		}

		private static void Save(string folder, string name, IAdornment border, IAdornment background)
		{
			Host host = new Host();
			border.Host = host;
			background.Host = host;

			Bitmap bitmap = new Bitmap(240, 160);
			using (GraphicsEx gx = GraphicsEx.FromImage(bitmap))
			{
				gx.Graphics.Clear(Color.White);
				Rectangle all = new Rectangle(0, 0, bitmap.Width, bitmap.Height);
				Rectangle inside = all;
				Rectangle entire = all;
				// inside starts as the whole bitmap and comes back as the area within the border,
				// so this call must run before the background is drawn into it.
				border.RecalcLayout(AdornmentItem.Border, ref inside, ref entire, 0);
				border.Draw(gx, all, Color.White);
				background.Draw(gx, inside, Color.White);
			}
			string path = Path.Combine(folder, name);
			bitmap.Save(path, ImageFormat.Png);
			Console.WriteLine(path);
		}
	}
}
