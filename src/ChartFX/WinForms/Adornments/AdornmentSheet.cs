/*
 * Stores a sprite sheet as an array of region rectangles indexed by BorderEdge, along with a base
 * bitmap and an overlay bitmap. Load reads the regions, and MergeFrom appends a BorderImageSet's
 * regions from slot 15 on, taking its border or mask image as the overlay. The indexer pairs a
 * slot's rectangle with a bitmap. After the first LoadFrame, a per-slot bitmap array decides that
 * choice.
 */
using System;
using System.Drawing;

namespace ChartFX.WinForms.Adornments
{
	internal sealed class AdornmentSheet
	{
		private Rectangle[] bounds;

		private Bitmap[] frameImages;

		private Bitmap baseImage;

		private Bitmap overlayImage;

		private AdornmentSheet(Rectangle[] bounds, Bitmap image)
		{
			this.bounds = bounds;
			// Base and overlay start as the same bitmap, and only MergeFrom gives the overlay a
			// different one.
			this.baseImage = (this.overlayImage = image);
		}

		public AdornmentSheet()
		{
		}

		/// <summary>
		/// The bounds are cloned, so LoadFrame and MergeFrom on the copy leave the source's
		/// rectangles untouched.
		/// </summary>
		public AdornmentSheet(AdornmentSheet source, Bitmap image) : this((Rectangle[])source.bounds.Clone(), image)
		{
		}

		/// <summary>
		/// Reads a count, where -1 means no array, then an entry count no larger than it, then each
		/// entry's slot index with x, y, width and height. Indices must rise strictly, and skipped
		/// or trailing slots stay empty: count 4 with indices 1 and 3 gives [Empty, r1, Empty, r3].
		/// </summary>
		public static Rectangle[] ReadBounds(PropertyReader reader)
		{
			int count = reader.ReadInt32();
			if (count == -1)
			{
				return null;
			}
			if (count < 0)
			{
				throw new FormatException();
			}
			Rectangle[] result = new Rectangle[count];
			int entries = reader.ReadInt32();
			if (entries < 0 || entries > count)
			{
				throw new FormatException();
			}
			int index = 0;
			for (int i = 0; i < entries; i++)
			{
				int target = reader.ReadInt32();
				if (target < index || target >= count)
				{
					throw new FormatException();
				}
				while (index < target)
				{
					result[index] = Rectangle.Empty;
					index++;
				}
				int x = reader.ReadInt32();
				int y = reader.ReadInt32();
				int width = reader.ReadInt32();
				int height = reader.ReadInt32();
				result[index++] = new Rectangle(x, y, width, height);
			}
			return result;
		}

		public static AdornmentSheet Load(PropertyReader reader, Bitmap image)
		{
			Rectangle[] bounds = ReadBounds(reader);
			if (bounds == null)
			{
				return null;
			}
			return new AdornmentSheet(bounds, image);
		}

		public bool HasBounds
		{
			get
			{
				return bounds == null;
			}
		}

		public void MergeFrom(BorderImageSet imageSet, bool useMask)
		{
			Rectangle[] merged = new Rectangle[23];
			Array.Copy(bounds, 0, merged, 0, bounds.Length);
			Array.Copy(imageSet.Regions, 0, merged, 15, imageSet.Regions.Length);
			Bitmap value;
			if (!useMask)
			{
				value = imageSet.BorderImage;
			}
			else
			{
				value = imageSet.MaskImage;
			}
			overlayImage = value;
			bounds = merged;
		}

		public SpriteFrame this[BorderEdge edge]
		{
			get
			{
				// The low five bits pick the slot, and the Overlay flag only decides the bitmap
				// below.
				int index = (int)edge & 0x1F;
				if (bounds == null || index >= bounds.Length)
				{
					return new SpriteFrame(Rectangle.Empty, null);
				}
				Bitmap bitmap;
				// Once LoadFrame has run, each slot's own bitmap is used whatever the Overlay flag
				// says.
				if (frameImages != null)
				{
					bitmap = frameImages[index];
				}
				else if ((edge & BorderEdge.Overlay) != 0)
				{
					bitmap = overlayImage;
				}
				else
				{
					bitmap = baseImage;
				}
				return new SpriteFrame(bounds[index], bitmap);
			}
		}

		private void CopyTiles(Bitmap source, Rectangle area, Bitmap target, bool horizontal)
		{
			int width = area.Width;
			int height = area.Height;
			int offsetX = 0;
			int offsetY = 0;
			while (true)
			{
				for (int x = 0; x < width; x++)
				{
					for (int y = 0; y < height; y++)
					{
						Color pixel = source.GetPixel(x + area.X, y + area.Y);
						target.SetPixel(offsetX + x, offsetY + y, pixel);
					}
				}
				if (horizontal)
				{
					offsetX += width;
					if (offsetX >= target.Width)
					{
						return;
					}
				}
				else
				{
					offsetY += height;
					if (offsetY >= target.Height)
					{
						return;
					}
				}
			}
		}

		/// <summary>
		/// Returns true without change when the slot has no bitmap, and false when stretching is
		/// asked for an edge that is neither horizontal nor vertical.
		/// </summary>
		public bool LoadFrame(BorderEdge edge, bool stretch)
		{
			SpriteFrame frame = this[edge];
			if (frame.Image == null)
			{
				return true;
			}
			Size size = frame.Bounds.Size;
			Size tileSize = size;
			if (stretch)
			{
				int length = 200;
				if ((edge & BorderEdge.Horizontal) != 0)
				{
					// 200 pixels, widened to a whole number of tiles: a 4-pixel tile keeps 200
					// and a 30-pixel tile gives 210.
					size.Width = length + (tileSize.Width - length % tileSize.Width) % tileSize.Width;
				}
				else if ((edge & BorderEdge.Vertical) != 0)
				{
					size.Height = length + tileSize.Height - length % tileSize.Height;
				}
				else
				{
					return false;
				}
			}
			Bitmap bitmap = new Bitmap(size.Width, size.Height);
			CopyTiles(frame.Image, frame.Bounds, bitmap, (edge & BorderEdge.Horizontal) != 0);
			if (frameImages == null)
			{
				frameImages = new Bitmap[bounds.Length];
				// Seeds each slot with a shared bitmap; slots 15 to 22, where MergeFrom puts its
				// regions, get the overlay.
				for (int i = 0; i < bounds.Length; i++)
				{
					frameImages[i] = (i >= 15 && i <= 22) ? overlayImage : baseImage;
				}
			}
			int index = (int)edge & 0x1F;
			// The slot now covers the whole new bitmap, so later lookups draw the tiled strip
			// instead of the sheet region.
			bounds[index] = new Rectangle(0, 0, size.Width, size.Height);
			frameImages[index] = bitmap;
			return true;
		}
	}
}
