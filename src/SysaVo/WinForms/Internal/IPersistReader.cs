using System;
using System.Collections;
using System.Drawing;

namespace SysaVo.WinForms.Internal
{
	/// <summary>
	/// Reads back what an IPersistWriter stored; the library's caller implements it. Each Read
	/// returns whether the name was found and, only then, changes the value.
	/// </summary>
	public interface IPersistReader : IPersistBase
	{
		bool Read(string name, ref Color value);

		bool Read(string name, ref bool value);

		bool Read(string name, ref float value);

		bool Read(string name, ref int value);

		bool Read(string name, ref Image value);

		ulong ReadEnum(string name, Type enumType, out bool read);

		/// <summary>
		/// Returns the stored object, or current when the name is not found.
		/// </summary>
		object ReadObject(string name, object current, Type type, out bool read);

		/// <summary>
		/// Returns the stored collection, or current when the name is not found.
		/// </summary>
		ICollection ReadCollection(string name, ICollection current, Type collectionType, Type itemType, out bool read);
	}
}
