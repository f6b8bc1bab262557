/*
 * Wraps a GDI+ Region that GraphicsEx builds from a path and can set as its clip; Dispose disposes
 * that region.
 */
using System;
using System.Drawing;

namespace SysaVo.WinForms.Internal
{
	public sealed class GraphicsRegion : IDisposable
	{
		internal readonly Region Region;

		internal GraphicsRegion(Region region)
		{
			Region = region;
		}

		public void Dispose()
		{
			Region.Dispose();
		}
	}
}
