/*
 * The elements a host is asked to colour through GetElementColor.
 */
namespace ChartFX.WinForms.Adornments.Internal
{
	public enum AdornmentElementColor
	{
		Border,
		Background,
		AlternateBackground
	}
}
