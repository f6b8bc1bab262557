namespace ChartFX.WinForms.Adornments
{
	/// <summary>
	/// The letter case of an entry name PropertyReader builds: a lower, b upper, c as given.
	/// </summary>
	internal enum p
	{
		a,
		b,
		c
	}
}
