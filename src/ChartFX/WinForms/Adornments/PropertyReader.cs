using System;
using System.Drawing;
using System.Globalization;

namespace ChartFX.WinForms.Adornments
{
	/// <summary>
	/// Reads a skin's resource set. A text entry holds one value a line, read in order from c(name)
	/// to c(); an image entry is read whole by b(name).
	/// </summary>
	internal abstract class PropertyReader : IDisposable
	{
		private string[] lines;
		private int next;

		/// <summary>
		/// The text of entry name, or null when the set has no such entry.
		/// </summary>
		protected abstract string ReadText(string name);

		public abstract Image b(string name);

		public bool c(string name)
		{
			string text = ReadText(name);
			if (text == null)
				return false;
			lines = text.Split('\n');
			next = 0;
			return true;
		}

		public int a()
		{
			return int.Parse(b(), CultureInfo.InvariantCulture);
		}

		public string b()
		{
			return lines[next++].Trim();
		}

		public void c()
		{
			lines = null;
		}

		public string a(string folder, string baseName, string extension, p letterCase)
		{
			string name = baseName + extension;
			if (folder != null)
				name = folder + "." + name;
			switch (letterCase)
			{
				case p.a:
					return name.ToLowerInvariant();
				case p.b:
					return name.ToUpperInvariant();
			}
			return name;
		}

		public void Dispose()
		{
			c();
		}
	}
}
