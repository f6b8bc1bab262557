using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Xml;

namespace SysaVo.WinForms.Internal.Vector
{
	/// <summary>
	/// A vector template read from XML: a DataTemplate root holding an optional Resources element
	/// and Rectangle and Line elements, painted in order. Resources are Thickness (Value
	/// "left,top,right,bottom"), RectangleF (Value "x,y,width,height"), String (Value, e.g. a
	/// child's Name) and nested DataTemplate elements, each with a Key.
	/// </summary>
	public class DataTemplate
	{
		private readonly List<TemplateShape> children = new List<TemplateShape>();
		private readonly List<Binding> bindings = new List<Binding>();
		private string template;

		public string Template
		{
			get
			{
				return this.template;
			}
			set
			{
				this.template = value;
				this.Resources = null;
				this.children.Clear();
				this.bindings.Clear();
				if (string.IsNullOrEmpty(value))
					return;

				XmlDocument document = new XmlDocument();
				document.LoadXml(value);
				foreach (XmlNode node in document.DocumentElement.ChildNodes)
				{
					XmlElement element = node as XmlElement;
					if (element == null)
						continue;
					if (element.Name == "Resources")
						this.LoadResources(element);
					else
						this.children.Add(new TemplateShape(element, this));
				}
			}
		}

		/// <summary>
		/// The keyed resources, or null when the template has none; a missing key gives null.
		/// </summary>
		public Hashtable Resources { get; private set; }

		public IEnumerable<Binding> Bindings
		{
			get
			{
				return this.bindings;
			}
		}

		public IXamlObject FindChild(string name)
		{
			return this.children.Find(child => child.Name == name);
		}

		/// <summary>
		/// Arranges every element within rect and, when g is given, draws it.
		/// </summary>
		public void Paint(IGraphicsEx g, RectangleF rect, float scale, DataTemplatePaintFlags flags)
		{
			foreach (TemplateShape child in this.children)
			{
				child.Arrange(rect, scale);
				if (g != null)
					child.Draw(g, scale);
			}
		}

		/// <summary>
		/// The outline of the first element arranged within rect.
		/// </summary>
		public GraphicsPath GetBorderShape(IGraphicsEx g, Rectangle rect)
		{
			this.Paint(null, rect, 1, DataTemplatePaintFlags.None);
			return this.children.Count == 0 ? new GraphicsPath() : this.children[0].GetPath(1);
		}

		private void LoadResources(XmlElement resources)
		{
			this.Resources = new Hashtable();
			foreach (XmlNode node in resources.ChildNodes)
			{
				XmlElement element = node as XmlElement;
				if (element == null)
					continue;
				string key = element.GetAttribute("Key");
				string value = element.GetAttribute("Value");
				switch (element.Name)
				{
				case "Thickness":
					this.Resources[key] = new Thickness(ParseRect(value));
					break;
				case "RectangleF":
					this.Resources[key] = ParseRect(value);
					break;
				case "String":
					this.Resources[key] = value;
					break;
				case "DataTemplate":
					DataTemplate nested = new DataTemplate();
					nested.Template = element.OuterXml;
					this.Resources[key] = nested;
					break;
				}
			}
		}

		/// <summary>
		/// "{Name}" gives the template's binding of that name, shared by every element using it;
		/// other text is a number, and empty text null.
		/// </summary>
		internal object ParseValue(string text)
		{
			if (text.Length == 0)
				return null;
			if (text[0] != '{')
				return float.Parse(text, CultureInfo.InvariantCulture);

			string name = text.Substring(1, text.Length - 2);
			Binding binding = this.bindings.Find(b => b.Name == name);
			if (binding == null)
			{
				binding = new Binding(name);
				this.bindings.Add(binding);
			}
			return binding;
		}

		/// <summary>
		/// Four comma-separated numbers; empty text gives an empty rectangle.
		/// </summary>
		internal static RectangleF ParseRect(string text)
		{
			if (text.Length == 0)
				return RectangleF.Empty;
			string[] parts = text.Split(',');
			float[] n = new float[4];
			for (int i = 0; i < 4; i++)
				n[i] = float.Parse(parts[i], CultureInfo.InvariantCulture);
			return new RectangleF(n[0], n[1], n[2], n[3]);
		}
	}
}
