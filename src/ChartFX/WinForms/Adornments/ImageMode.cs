/*
 * The ways an ImageBackground places its image; the example tiles it.
 */
namespace ChartFX.WinForms.Adornments
{
	public enum ImageMode
	{
		Stretch,
		Clipped,
		Tile,
		Center,
		Watermark
	}
}
