/*
 * Keeps every written value in one public dictionary keyed by name, so a test can save an
 * adornment into it, inspect or compare the entries, and load them into another instance. Each
 * Write overload stores its value under the name, and a later write to the same name replaces the
 * earlier one. Each Read overload and the ReadEnum, ReadObject and ReadCollection methods go
 * through one generic helper, which reports whether the name was present. Style is only stored for
 * callers to read; the store's own code never consults it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;

using SysaVo.WinForms.Internal;

namespace Adornments.Tests
{
	/// <summary>
	/// The caller's persist writer and reader: named values in a dictionary.
	/// </summary>
	internal sealed class PersistStore : IPersistWriter, IPersistReader
	{
		/// <summary>
		/// Public so tests can compare two saved stores with Assert.Equal or check for a single
		/// name with ContainsKey.
		/// </summary>
		public readonly Dictionary<string, object> Values = new Dictionary<string, object>();

		public PersistStyle Style { get; set; }

		public void Write(string name, Color value) { Values[name] = value; }
		public void Write(string name, bool value) { Values[name] = value; }
		public void Write(string name, float value) { Values[name] = value; }
		public void Write(string name, int value) { Values[name] = value; }
		public void Write(string name, Image value) { Values[name] = value; }
		/// <summary>
		/// The enum is kept as its raw ulong and enumType is dropped, so ReadEnum must read it back
		/// as ulong.
		/// </summary>
		public void WriteEnum(string name, ulong value, Type enumType) { Values[name] = value; }
		public void WriteObject(string name, object value, Type type) { Values[name] = value; }
		public void WriteCollection(string name, ICollection collection, Type collectionType, Type itemType) { Values[name] = collection; }

		/// <summary>
		/// Returns false and leaves value as the caller passed it when the name is absent; when
		/// present, the cast throws InvalidCastException if the stored type differs, e.g. an int
		/// stored but read as a float.
		/// </summary>
		private bool Read<T>(string name, ref T value)
		{
			object stored;
			if (!Values.TryGetValue(name, out stored))
				return false;
			value = (T)stored;
			return true;
		}

		public bool Read(string name, ref Color value) { return Read<Color>(name, ref value); }
		public bool Read(string name, ref bool value) { return Read<bool>(name, ref value); }
		public bool Read(string name, ref float value) { return Read<float>(name, ref value); }
		public bool Read(string name, ref int value) { return Read<int>(name, ref value); }
		public bool Read(string name, ref Image value) { return Read<Image>(name, ref value); }

		public ulong ReadEnum(string name, Type enumType, out bool read)
		{
			// Starting at 0 means a missing name yields 0 with read set to false.
			ulong value = 0;
			read = Read(name, ref value);
			return value;
		}

		public object ReadObject(string name, object current, Type type, out bool read)
		{
			// Passing current through hands the caller's own object back unchanged when the name
			// is missing.
			read = Read(name, ref current);
			return current;
		}

		public ICollection ReadCollection(string name, ICollection current, Type collectionType, Type itemType, out bool read)
		{
			read = Read(name, ref current);
			return current;
		}
	}
}
