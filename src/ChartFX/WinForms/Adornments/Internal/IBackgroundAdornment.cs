/*
 * Marks an adornment as a background; it adds no members to IAdornment.
 */
namespace ChartFX.WinForms.Adornments.Internal
{
	public interface IBackgroundAdornment : IAdornment
	{
	}
}
