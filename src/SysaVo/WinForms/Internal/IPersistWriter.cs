using System;
using System.Collections;
using System.Drawing;

namespace SysaVo.WinForms.Internal
{
	/// <summary>
	/// Stores named values; the library's caller implements it.
	/// </summary>
	public interface IPersistWriter : IPersistBase
	{
		void Write(string name, Color value);

		void Write(string name, bool value);

		void Write(string name, float value);

		void Write(string name, int value);

		void Write(string name, Image value);

		void WriteEnum(string name, ulong value, Type enumType);

		void WriteObject(string name, object value, Type type);

		void WriteCollection(string name, ICollection collection, Type collectionType, Type itemType);
	}
}
