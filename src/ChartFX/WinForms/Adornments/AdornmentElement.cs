namespace ChartFX.WinForms.Adornments
{
	/// <summary>
	/// An area of a frame, read from a layout as its kind and four values.
	/// </summary>
	internal struct AdornmentElement
	{
		internal int X;
		internal int Y;
		internal int Cx;
		internal int Cy;
		internal ElementKind Kind;
	}
}
