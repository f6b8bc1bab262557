/*
 * Implements IAdornmentHost for the tests with settable element colours and counters, so pixel
 * checks can compare against known colours and tests can count the calls adornments make back to
 * the host.
 */
using System.Collections.Generic;
using System.Drawing;

using ChartFX.WinForms.Adornments.Internal;
using SysaVo.WinForms.Internal;

namespace Adornments.Tests
{
	/// <summary>
	/// The chart's part: element colours, and a record of what the adornments ask of it.
	/// </summary>
	internal sealed class TestHost : IAdornmentHost
	{
		public Color Border = Color.Navy;
		public Color Background = Color.White;
		public Color AlternateBackground = Color.Silver;
		/// <summary>
		/// Stays Color.Empty until the colour overload of SetBackColor runs; BackElement likewise
		/// stays null until the element overload runs.
		/// </summary>
		public Color BackColor = Color.Empty;
		public AdornmentElementColor? BackElement;
		public int Dirty;
		public int Layouts;
		public List<int> Titles = new List<int>();

		public void RecalcLayout(bool invalidate)
		{
			Layouts++;
		}

		public Color GetElementColor(AdornmentElementColor element)
		{
			switch (element)
			{
				case AdornmentElementColor.Border:
					return Border;
				case AdornmentElementColor.AlternateBackground:
					return AlternateBackground;
			}
			// Any element other than Border and AlternateBackground, Background included, falls
			// through to the Background colour.
			return Background;
		}

		public void SetBackColor(Color color)
		{
			BackColor = color;
		}

		public void SetBackColor(AdornmentElementColor element)
		{
			BackElement = element;
		}

		public void OnAdornmentDirty(bool layout, bool printable)
		{
			Dirty++;
		}

		public void DrawTitle(IGraphicsEx gx, int style, ref Rectangle r)
		{
			Titles.Add(style);
		}
	}
}
