/*
 * The type of AdornmentInfo.dockBorder: no docking, external or internal.
 */
namespace ChartFX.WinForms.Adornments.Internal
{
	public enum DockBorder
	{
		None,
		External,
		Internal
	}
}
