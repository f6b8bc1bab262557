namespace ChartFX.WinForms.Adornments
{
	/// <summary>
	/// A piece of a skin. The low five bits are its slot in the sheets (slot 0 holds no piece) and
	/// the bits above say how it is drawn: Horizontal a horizontal strip, Vertical a vertical one,
	/// Overlay a piece of slots 15 to 22, cut from the overlay image, Right and Bottom a piece on
	/// that side. The sides Left, Top, Right, Bottom and Title have no slot: each is measured from
	/// its two end caps.
	/// </summary>
	internal enum BorderEdge
	{
		Horizontal = 0x20,
		Vertical = 0x40,
		Overlay = 0x80,
		Right = 0x100,
		Bottom = 0x200,
		Left = 0x400,
		Top = 0x800,
		Title = 0x1000,
		RightSide = Right,
		BottomSide = Bottom,

		OuterTopLeft = 1,
		OuterTop = 2 | Horizontal,
		OuterTopRight = 3 | Right,
		OuterLeft = 4 | Vertical,
		OuterRight = 5 | Vertical | Right,
		OuterBottomLeft = 6 | Bottom,
		OuterBottom = 7 | Horizontal | Bottom,
		OuterBottomRight = 8 | Right | Bottom,
		InnerVerticalTop = 9,
		InnerVertical = 10 | Vertical,
		InnerVerticalBottom = 11 | Bottom,
		InnerHorizontalLeft = 12,
		InnerHorizontal = 13 | Horizontal,
		InnerHorizontalRight = 14 | Right,
		InnerTopLeft = 15 | Overlay,
		InnerTop = 16 | Overlay | Horizontal,
		InnerTopRight = 17 | Overlay | Right,
		InnerLeft = 18 | Overlay | Vertical,
		InnerRight = 19 | Overlay | Vertical | Right,
		InnerBottomLeft = 20 | Overlay | Bottom,
		InnerBottom = 21 | Overlay | Horizontal | Bottom,
		InnerBottomRight = 22 | Overlay | Right | Bottom,
		TitleStart = 23,
		TitleEnd = 24,

		// The outer corners are also the sides' end caps and the corners the external colour fills.
		TopLeft = OuterTopLeft,
		TopRight = OuterTopRight,
		BottomLeft = OuterBottomLeft,
		BottomRight = OuterBottomRight,
		TopLeftCap = OuterTopLeft,
		TopRightCap = OuterTopRight,
		BottomLeftCap = OuterBottomLeft,
		BottomRightCap = OuterBottomRight
	}
}
