using System;
using System.Collections.Generic;
using System.IO;

namespace SysaVo.WinForms.Internal
{
	/// <summary>
	/// Tracks, for each property slot of its owner, whether the value is set (differs from its
	/// default and is persisted) and whether it is dirty (changed since the last ResetDirty).
	/// </summary>
	public struct PropertyManager
	{
		private readonly string[] names;
		private uint set;
		private uint dirty;
		private bool loading;

		/// <summary>
		/// The second array lists the slots that count as set from the start.
		/// </summary>
		public PropertyManager(string[] names, int[] setSlots)
		{
			this.names = names;
			set = 0;
			dirty = 0;
			loading = false;
			foreach (int slot in setSlots)
				set |= Bit(slot);
		}

		private static uint Bit(int slot)
		{
			return 1u << slot;
		}

		public T Set<T>(T value, int slot)
		{
			set |= Bit(slot);
			dirty |= Bit(slot);
			return value;
		}

		public T Reset<T>(int slot, T defaultValue)
		{
			set &= ~Bit(slot);
			dirty |= Bit(slot);
			return defaultValue;
		}

		public bool IsSet(int slot)
		{
			return (set & Bit(slot)) != 0;
		}

		public bool IsAnySet
		{
			get { return set != 0; }
		}

		public bool IsAnyDirty
		{
			get { return dirty != 0; }
		}

		public void ResetDirty()
		{
			dirty = 0;
		}

		public void MakeSetDirty()
		{
			dirty |= set;
		}

		public void SaveState(BinaryWriter writer, int level, int index)
		{
			writer.Write(level);
			writer.Write(index);
			writer.Write(names.Length);
			writer.Write(set);
			writer.Write(dirty);
		}

		/// <summary>
		/// Reads what SaveState wrote for the same level and index; any other state throws
		/// InvalidDataException.
		/// </summary>
		public void RestoreFromState(BinaryReader reader, int level, int index)
		{
			if (reader.ReadInt32() != level || reader.ReadInt32() != index || reader.ReadInt32() != names.Length)
				throw new InvalidDataException();
			set = reader.ReadUInt32();
			dirty = reader.ReadUInt32();
		}

		/// <summary>
		/// Starts a save: ShouldSerialize then passes only the set slots.
		/// </summary>
		public void Save(IPersistWriter writer)
		{
			loading = false;
		}

		/// <summary>
		/// Starts a load: ShouldSerialize then passes every slot, so each is read or reset.
		/// </summary>
		public void Load(IPersistReader reader)
		{
			loading = true;
		}

		public bool ShouldSerialize(IPersistBase persist, int slot)
		{
			return loading || IsSet(slot);
		}

		/// <summary>
		/// The nested property containers of one owner, each tied to the owner's slot that holds
		/// it. A nested container with a set property makes its slot set in the owner.
		/// </summary>
		public sealed class ContainerCollection
		{
			private readonly List<KeyValuePair<IPropertyManagerContainer, int>> containers;

			public ContainerCollection(int capacity)
			{
				containers = new List<KeyValuePair<IPropertyManagerContainer, int>>(capacity);
			}

			/// <summary>
			/// A null container stands for an absent value and saves nothing.
			/// </summary>
			public void Add(IPropertyManagerContainer container, int slot)
			{
				containers.Add(new KeyValuePair<IPropertyManagerContainer, int>(container, slot));
			}

			public void ResolveNestedProperties(ref PropertyManager parent, BinaryWriter writer, int level, int index, bool reverseOperations, ref bool isAnyPropertySet, ref bool isAnyPropertyDirty)
			{
				for (int i = 0; i < containers.Count; i++)
				{
					bool childSet = false;
					bool childDirty = false;
					byte[] state = new byte[0];
					IPropertyManagerContainer container = containers[i].Key;
					if (container != null)
					{
						MemoryStream stream = new MemoryStream();
						BinaryWriter childWriter = new BinaryWriter(stream);
						container.ResolveNestedProperties(childWriter, level, index + i, reverseOperations, out childSet, out childDirty);
						childWriter.Flush();
						state = stream.ToArray();
					}
					writer.Write(state.Length);
					writer.Write(state);
					writer.Write(childSet);
					writer.Write(childDirty);
					parent.Merge(containers[i].Value, childSet, childDirty);
				}
				isAnyPropertySet |= parent.IsAnySet;
				isAnyPropertyDirty |= parent.IsAnyDirty;
			}

			public void RestorePropertyManagers(ref PropertyManager parent, BinaryReader reader, int level, int index, bool reverseOperations)
			{
				for (int i = 0; i < containers.Count; i++)
				{
					byte[] state = reader.ReadBytes(reader.ReadInt32());
					bool childSet = reader.ReadBoolean();
					bool childDirty = reader.ReadBoolean();
					IPropertyManagerContainer container = containers[i].Key;
					if (container != null && state.Length != 0)
						container.RestorePropertyManagers(new BinaryReader(new MemoryStream(state)), level, index + i, reverseOperations);
					parent.Merge(containers[i].Value, childSet, childDirty);
				}
			}

			public void ResetDirty(ref PropertyManager parent)
			{
				parent.ResetDirty();
				foreach (KeyValuePair<IPropertyManagerContainer, int> pair in containers)
				{
					if (pair.Key != null)
						pair.Key.ResetDirty();
				}
			}

			public void MakeSetDirty(ref PropertyManager parent)
			{
				parent.MakeSetDirty();
				foreach (KeyValuePair<IPropertyManagerContainer, int> pair in containers)
				{
					if (pair.Key != null)
						pair.Key.MakeSetDirty();
				}
			}
		}

		private void Merge(int slot, bool childSet, bool childDirty)
		{
			if (childSet)
				set |= Bit(slot);
			if (childDirty)
				dirty |= Bit(slot);
		}
	}
}
