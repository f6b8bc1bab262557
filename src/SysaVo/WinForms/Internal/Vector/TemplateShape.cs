using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Xml;

namespace SysaVo.WinForms.Internal.Vector
{
	/// <summary>
	/// A Rectangle or Line element. It is arranged within the rectangle it is painted in, less its
	/// Margin; a line's X1, Y1, X2 and Y2 are offsets from the arranged top left corner. Each
	/// attribute holds a value or names a binding as {Name}.
	/// </summary>
	internal sealed class TemplateShape : IXamlObject
	{
		private readonly bool isLine;
		private readonly RectangleF margin;
		private readonly object stroke;
		private readonly object fill;
		private readonly object x1;
		private readonly object y1;
		private readonly object x2;
		private readonly object y2;

		internal TemplateShape(XmlElement element, DataTemplate owner)
		{
			this.isLine = element.Name == "Line";
			this.Name = element.GetAttribute("Name");
			this.margin = DataTemplate.ParseRect(element.GetAttribute("Margin"));
			this.stroke = owner.ParseValue(element.GetAttribute("Stroke"));
			this.fill = owner.ParseValue(element.GetAttribute("Fill"));
			this.x1 = owner.ParseValue(element.GetAttribute("X1"));
			this.y1 = owner.ParseValue(element.GetAttribute("Y1"));
			this.x2 = owner.ParseValue(element.GetAttribute("X2"));
			this.y2 = owner.ParseValue(element.GetAttribute("Y2"));
		}

		internal string Name { get; }

		public RectangleF BoundsArrange { get; private set; }

		internal void Arrange(RectangleF rect, float scale)
		{
			this.BoundsArrange = new RectangleF(rect.X + this.margin.X * scale, rect.Y + this.margin.Y * scale,
				rect.Width - (this.margin.X + this.margin.Width) * scale, rect.Height - (this.margin.Y + this.margin.Height) * scale);
		}

		internal void Draw(IGraphicsEx g, float scale)
		{
			Pen pen = Resolve(this.stroke) as Pen;
			Brush brush = Resolve(this.fill) as Brush;
			if (!this.isLine)
			{
				g.PaintRectangle(brush, pen, this.BoundsArrange.X, this.BoundsArrange.Y, this.BoundsArrange.Width, this.BoundsArrange.Height);
				return;
			}
			if (pen == null)
				return;
			using (GraphicsPath path = this.GetPath(scale))
			{
				g.PaintPath(null, pen, path);
			}
		}

		internal GraphicsPath GetPath(float scale)
		{
			GraphicsPath path = new GraphicsPath();
			RectangleF b = this.BoundsArrange;
			if (this.isLine)
				path.AddLine(b.X + Number(this.x1) * scale, b.Y + Number(this.y1) * scale, b.X + Number(this.x2) * scale, b.Y + Number(this.y2) * scale);
			else
				path.AddRectangle(b);
			return path;
		}

		private static object Resolve(object value)
		{
			Binding binding = value as Binding;
			return binding != null ? binding.Value : value;
		}

		private static float Number(object value)
		{
			object resolved = Resolve(value);
			return resolved == null ? 0 : Convert.ToSingle(resolved);
		}
	}
}
