/*
 * Supplies a designer description whose constructor text serves as a lookup key. On the first
 * Description read, the key is searched in a dictionary built from the XML documentation file
 * beside the executing assembly. The text found there becomes the description, and an unknown key
 * falls back to itself. The dictionary is static and loaded at most once for all instances, while
 * each instance resolves its own key once.
 */
using System ;
using System.Collections.Specialized ;
using System.ComponentModel ;
using System.IO ;
using System.Reflection ;
using System.Runtime.InteropServices ;
using System.Xml ;

namespace SysaVo.WinForms.Internal {
	/// <summary>
	/// Description attribute whose text is looked up in the assembly's XML documentation file
	/// </summary>
	[ComVisible(false)]
	[AttributeUsage(AttributeTargets.All)]
	internal sealed class  XmlDocDescriptionAttribute : DescriptionAttribute {
		private bool						loaded ;
		/// <summary>
		/// Null until the first Lookup. It is assigned before loading, so a missing file or an
		/// XmlException leaves it empty or partly filled and no reload is attempted.
		/// </summary>
		private static StringDictionary		descriptions ;

		public XmlDocDescriptionAttribute() {
		}
		public XmlDocDescriptionAttribute(string description) : base(description) {
		}

		private void  LoadDescriptions() {
			string	location = Assembly.GetExecutingAssembly().Location ;
			string	fileName = Path.GetFileNameWithoutExtension(location) + ".xml" ;
			string	path = Path.Combine(Path.GetDirectoryName(location), fileName) ;

			if (!File.Exists(path))
				return ;

			XmlDocument	doc = new XmlDocument() ;
			// A null resolver keeps the loader from fetching external resources, such as DTDs,
			// referenced by the file.
			doc.XmlResolver = null ;
			doc.Load(path) ;

			foreach (XmlNode node in doc.DocumentElement.ChildNodes) {
				if (node.Name != "members")
					continue ;

				foreach (XmlNode member in node.ChildNodes) {
					XmlAttribute	attr = member.Attributes["name"] ;
					if (attr == null)
						continue ;

					string	name = attr.Value ;
					if (name == null)
						continue ;

					// Skips the "X:" prefix and the three namespace segments, e.g.
					// "P:ChartFX.WinForms.Adornments.SimpleBorder.Type" becomes "SimpleBorder.Type".
					int	index = name.IndexOf('.') ;
					// If the name has no dot, every search returns -1 and Substring(0) keeps the
					// whole name.
					index = name.IndexOf('.', index + 1) ;
					index = name.IndexOf('.', index + 1) ;
					name = name.Substring(index + 1) ;

					try {
						// StringDictionary lowercases keys, so lookups ignore case. A duplicate
						// name throws ArgumentException, which is swallowed, so the first entry
						// wins.
						Descriptions.Add(name, member.ChildNodes[0].InnerText) ;
					}
					catch (ArgumentException) {
					}
				}
			}
		}

		public override string  Description {
			get {
				// After the first read, DescriptionValue holds the resolved text rather than the
				// key, so the flag stops it being looked up a second time.
				if (!loaded) {
					loaded = true ;
					DescriptionValue = Lookup(base.Description) ;
				}
				return base.Description ;
			}
		}

		private string  Lookup(string key) {
			if (Descriptions == null) {
				Descriptions = new StringDictionary() ;
				try {
					LoadDescriptions() ;
				}
				catch (XmlException) {
				}
			}

			// An absent key yields null here.
			string	text = Descriptions[key] ;
			if (text == null)
				text = key ;
			return text ;
		}

		private static StringDictionary  Descriptions {
			get {
				return descriptions ;
			}
			set {
				descriptions = value ;
			}
		}
	}
}
