/*
 * The side an internal border docks to, passed to RecalcLayout as nExtra.
 */
namespace ChartFX.WinForms.Adornments.Internal
{
	public enum DockArea
	{
		Left = 0,
		Top = 1,
		Right = 2,
		Bottom = 3
	}
}
