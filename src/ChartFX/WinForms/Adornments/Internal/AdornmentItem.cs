/*
 * The item an adornment lays out or draws; the example lays out a Border.
 */
namespace ChartFX.WinForms.Adornments.Internal
{
	public enum AdornmentItem
	{
		Border,
		InternalBorder,
		InternalRectBorder,
		Background
	}
}
