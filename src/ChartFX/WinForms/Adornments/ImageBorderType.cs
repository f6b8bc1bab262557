namespace ChartFX.WinForms.Adornments
{
	/// <summary>
	/// The built-in skins of an <see cref="ImageBorder"/>.
	/// </summary>
	public enum ImageBorderType
	{
		Square,
		SquareShadow,
		Frame,
		Arch,
		ArchShadow,
		ArchFrame,
		Panel,
		Solid,
		SolidShadow,
		SolidFrame,
		SolidLine,
		SolidDouble,
		SolidThick,
		SolidThin,
		Bevel,
		Groove,
		Glass,
		Rounded,
		RoundedShadow,
		RoundedFrame
	}
}
