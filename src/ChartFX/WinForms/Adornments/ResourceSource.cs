using System.Collections;
using System.Drawing;
using System.IO;
using System.Resources;

namespace ChartFX.WinForms.Adornments
{
	/// <summary>
	/// A skin's resource set: with a prefix, the entries embedded in this library as
	/// prefix + name + "." + entry; with none, the entries of the .resources file at path name,
	/// texts as strings and images as bitmaps.
	/// </summary>
	internal sealed class ResourceSource : PropertyReader
	{
		private readonly string prefix;
		private readonly Hashtable entries;

		public ResourceSource(string prefix, string name)
		{
			if (prefix != null)
			{
				this.prefix = prefix + name + ".";
				return;
			}
			entries = new Hashtable();
			using (ResourceReader reader = new ResourceReader(name))
			{
				foreach (DictionaryEntry entry in reader)
					entries[entry.Key] = entry.Value;
			}
		}

		private Stream Open(string name)
		{
			return typeof(ResourceSource).Assembly.GetManifestResourceStream(prefix + name);
		}

		protected override string ReadText(string name)
		{
			if (entries != null)
				return (string)entries[name];
			using (Stream stream = Open(name))
			{
				if (stream == null)
					return null;
				return new StreamReader(stream).ReadToEnd();
			}
		}

		/// <summary>
		/// An embedded bitmap is copied, as GDI+ reads the stream a bitmap is made from for as
		/// long as the bitmap lives.
		/// </summary>
		public override Image ReadImage(string name)
		{
			if (entries != null)
				return (Image)entries[name];
			using (Stream stream = Open(name))
			using (Bitmap image = new Bitmap(stream))
				return new Bitmap(image);
		}
	}
}
