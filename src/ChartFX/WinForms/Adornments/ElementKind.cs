namespace ChartFX.WinForms.Adornments
{
	/// <summary>
	/// How an <see cref="AdornmentElement"/> places its rectangle in a frame: Inset takes X, Y, Cx
	/// and Cy off the frame's left, top, right and bottom; Offset puts a Cx by Cy rectangle at X, Y
	/// from the frame's top left.
	/// </summary>
	internal enum ElementKind
	{
		Inset,
		Offset
	}
}
