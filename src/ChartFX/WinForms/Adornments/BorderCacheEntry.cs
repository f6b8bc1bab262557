using System.Threading;

namespace ChartFX.WinForms.Adornments
{
	/// <summary>
	/// One built-in type's slot in ImageBorder's shared table: the resource set it loads and, once
	/// built, the border its instances share and the lock they paint under.
	/// </summary>
	internal struct BorderCacheEntry
	{
		internal ImageBorderType ResourceType;
		internal AdornmentBase Border;
		internal Mutex Lock;

		internal void SetBorder(AdornmentBase border)
		{
			Border = border;
			Lock = new Mutex();
		}
	}
}
