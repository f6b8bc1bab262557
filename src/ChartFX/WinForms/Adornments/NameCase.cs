namespace ChartFX.WinForms.Adornments
{
	/// <summary>
	/// The letter case of an entry name PropertyReader.BuildName gives.
	/// </summary>
	internal enum NameCase
	{
		Lower,
		Upper,
		AsGiven
	}
}
