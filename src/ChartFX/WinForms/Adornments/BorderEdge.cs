namespace ChartFX.WinForms.Adornments
{
	/// <summary>
	/// A piece of a skin. The low five bits are its slot in the sheets (slot 0 holds no piece) and
	/// the bits above say how it is drawn: h a horizontal strip, d a vertical one, i a piece of
	/// slots 15 to 22, cut from the overlay image, Right and Bottom a piece on that side. The sides
	/// Left, Top, Right, Bottom and Title have no slot: each is measured from its two end caps.
	/// </summary>
	internal enum BorderEdge
	{
		h = 0x20,
		d = 0x40,
		i = 0x80,
		Right = 0x100,
		Bottom = 0x200,
		Left = 0x400,
		Top = 0x800,
		Title = 0x1000,
		RightSide = Right,
		BottomSide = Bottom,

		OuterTopLeft = 1,
		OuterTop = 2 | h,
		OuterTopRight = 3 | Right,
		OuterLeft = 4 | d,
		OuterRight = 5 | d | Right,
		OuterBottomLeft = 6 | Bottom,
		OuterBottom = 7 | h | Bottom,
		OuterBottomRight = 8 | Right | Bottom,
		InnerVerticalTop = 9,
		InnerVertical = 10 | d,
		InnerVerticalBottom = 11 | Bottom,
		InnerHorizontalLeft = 12,
		InnerHorizontal = 13 | h,
		InnerHorizontalRight = 14 | Right,
		InnerTopLeft = 15 | i,
		InnerTop = 16 | i | h,
		InnerTopRight = 17 | i | Right,
		InnerLeft = 18 | i | d,
		InnerRight = 19 | i | d | Right,
		InnerBottomLeft = 20 | i | Bottom,
		InnerBottom = 21 | i | h | Bottom,
		InnerBottomRight = 22 | i | Right | Bottom,
		TitleStart = 23,
		TitleEnd = 24,

		// The outer corners are also the sides' end caps and the corners the external colour
		// fills; the outer sides are the strips LoadEdge builds; k is the first slot extracted.
		TopLeft = OuterTopLeft,
		TopRight = OuterTopRight,
		BottomLeft = OuterBottomLeft,
		BottomRight = OuterBottomRight,
		TopLeftCap = OuterTopLeft,
		TopRightCap = OuterTopRight,
		BottomLeftCap = OuterBottomLeft,
		BottomRightCap = OuterBottomRight,
		ao = OuterLeft,
		ap = OuterRight,
		am = OuterTop,
		ar = OuterBottom,
		k = OuterTopLeft
	}
}
