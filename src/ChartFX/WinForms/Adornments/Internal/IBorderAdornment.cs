/*
 * Marks an adornment as a border; it adds no members to IAdornment.
 */
namespace ChartFX.WinForms.Adornments.Internal
{
	public interface IBorderAdornment : IAdornment
	{
	}
}
