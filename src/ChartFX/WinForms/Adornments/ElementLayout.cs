using System.Drawing;

namespace ChartFX.WinForms.Adornments
{
	/// <summary>
	/// The pieces and running positions of one frame while ImageBorder paints it.
	/// </summary>
	internal struct ElementLayout
	{
		internal LayoutFlags Flags;
		internal int Offset;
		internal int Position;
		internal int TopHeight;
		internal int BottomHeight;
		internal int MaxLeft;
		internal int MaxRight;
		internal Color BackColor;
		internal Color ExternalColor;
		internal BorderEdge TopLeft;
		internal BorderEdge Top;
		internal BorderEdge TopRight;
		internal BorderEdge Left;
		internal BorderEdge Right;
		internal BorderEdge BottomLeft;
		internal BorderEdge Bottom;
		internal BorderEdge BottomRight;
	}
}
