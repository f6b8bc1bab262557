namespace ChartFX.WinForms.Adornments
{
	/// <summary>
	/// An area of a frame, read from a layout as its kind and four values.
	/// </summary>
	internal struct AdornmentElement
	{
		internal int a;
		internal int b;
		internal int c;
		internal int d;
		internal ElementKind e;
	}
}
