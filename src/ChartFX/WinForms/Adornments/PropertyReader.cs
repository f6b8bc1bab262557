using System;
using System.Drawing;
using System.Globalization;

namespace ChartFX.WinForms.Adornments
{
	/// <summary>
	/// Reads a skin's resource set. A text entry holds one value a line, read in order from
	/// OpenText(name) to CloseText(); an image entry is read whole by ReadImage(name).
	/// </summary>
	internal abstract class PropertyReader : IDisposable
	{
		private string[] lines;
		private int next;

		/// <summary>
		/// The text of entry name, or null when the set has no such entry.
		/// </summary>
		protected abstract string ReadText(string name);

		public abstract Image ReadImage(string name);

		public bool OpenText(string name)
		{
			string text = ReadText(name);
			if (text == null)
				return false;
			lines = text.Split('\n');
			next = 0;
			return true;
		}

		public int ReadInt32()
		{
			return int.Parse(ReadString(), CultureInfo.InvariantCulture);
		}

		public string ReadString()
		{
			return lines[next++].Trim();
		}

		public void CloseText()
		{
			lines = null;
		}

		public string BuildName(string folder, string baseName, string extension, NameCase letterCase)
		{
			string name = baseName + extension;
			if (folder != null)
				name = folder + "." + name;
			switch (letterCase)
			{
				case NameCase.Lower:
					return name.ToLowerInvariant();
				case NameCase.Upper:
					return name.ToUpperInvariant();
			}
			return name;
		}

		public void Dispose()
		{
			CloseText();
		}
	}
}
