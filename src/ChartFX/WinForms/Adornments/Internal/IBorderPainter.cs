namespace ChartFX.WinForms.Adornments.Internal
{
	/// <summary>
	/// The painter an ImageBorder hands out, prepared for one external colour.
	/// </summary>
	public interface IBorderPainter
	{
	}
}
