/*
 * The styles a SimpleBorder can take; the example draws Raised.
 */
namespace ChartFX.WinForms.Adornments
{
	public enum SimpleBorderType
	{
		None,
		Color,
		Dark,
		Light,
		SunkenOuter,
		SunkenInner,
		RaisedOuter,
		RaisedInner,
		Raised,
		Etched,
		Bump,
		Sunken
	}
}
