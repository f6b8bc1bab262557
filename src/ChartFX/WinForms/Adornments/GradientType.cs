/*
 * The directions a GradientBackground can run; the example uses Horizontal.
 */
namespace ChartFX.WinForms.Adornments
{
	public enum GradientType
	{
		Horizontal,
		Vertical,
		BackwardDiagonal,
		ForwardDiagonal,
		Angled,
		Radial
	}
}
