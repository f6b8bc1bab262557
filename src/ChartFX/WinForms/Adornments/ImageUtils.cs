namespace ChartFX.WinForms.Adornments
{
	internal static class ImageUtils
	{
		/// <summary>
		/// Gives a reader whose images follow the flags of a set's border.txt. No flag changes an
		/// image, so the reader is returned as it is.
		/// </summary>
		internal static PropertyReader ApplyFlags(PropertyReader reader, string flags)
		{
			return reader;
		}
	}
}
