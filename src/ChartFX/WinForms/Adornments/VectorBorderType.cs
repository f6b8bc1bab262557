/*
 * The template kinds a VectorBorderTemplate can be built from; only Default exists.
 */
namespace ChartFX.WinForms.Adornments
{
	public enum VectorBorderType
	{
		Default = 0
	}
}
