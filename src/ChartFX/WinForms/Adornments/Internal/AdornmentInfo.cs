using System.Drawing;

namespace ChartFX.WinForms.Adornments.Internal
{
	/// <summary>
	/// What the host tells an adornment about the item it draws.
	/// </summary>
	public struct AdornmentInfo
	{
		public IAdornmentHost host;
		/// <summary>
		/// The DockArea of an InternalBorder.
		/// </summary>
		public int nParam;
		public DockBorder dockBorder;
		public Color clrBack;
		public Color clrExternal;
		public bool bNoBack;
		public bool bNoAdornment;
		public Point ptOffset;
		public Rectangle rBack;
		public IAdornment adornmentBack;
		public IAdornment adornmentOutside;
	}
}
