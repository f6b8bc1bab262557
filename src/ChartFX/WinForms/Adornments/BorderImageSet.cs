/*
 * Loads one named variant of a border image set. The suffix picks the files, so "Round" reads
 * ImgBorderRound.bmp and ImgMaskRound.bmp. Black mask pixels become transparent, and the region
 * rectangles are read after the images.
 */
using System.Drawing;

namespace ChartFX.WinForms.Adornments
{
    internal sealed class BorderImageSet
    {
        internal Bitmap BorderImage;
        internal Bitmap MaskImage;
        internal Rectangle[] Regions;

        public BorderImageSet(PropertyReader reader, string suffix)
        {
            this.BorderImage = (Bitmap)reader.ReadImage(string.Format("ImgBorder{0}.bmp", suffix));
            this.MaskImage = (Bitmap)reader.ReadImage(string.Format("ImgMask{0}.bmp", suffix));
            this.MaskImage.MakeTransparent(Color.Black);
            this.Regions = AdornmentSheet.ReadBounds(reader);
        }
    }
}
