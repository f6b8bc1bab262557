namespace SysaVo.WinForms.Internal.Vector
{
	/// <summary>
	/// A named value the template's elements read when painted: a Pen, a Brush or a number.
	/// </summary>
	public class Binding
	{
		public Binding(string name)
		{
			this.Name = name;
		}

		public string Name { get; }

		public object Value { get; set; }
	}
}
