namespace ChartFX.WinForms.Adornments
{
	/// <summary>
	/// How an <see cref="AdornmentElement"/> places its rectangle in a frame: Inset takes a, b, c
	/// and d off the frame's left, top, right and bottom; Offset puts a c by d rectangle at a, b
	/// from the frame's top left.
	/// </summary>
	internal enum ElementKind
	{
		Inset,
		Offset
	}
}
