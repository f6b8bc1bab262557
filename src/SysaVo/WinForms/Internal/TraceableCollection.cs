using System.Collections.ObjectModel;
using System.IO;

namespace SysaVo.WinForms.Internal
{
	/// <summary>
	/// A collection that counts as set, and dirty, once an item is added, replaced or removed.
	/// </summary>
	public class TraceableCollection<T> : Collection<T>, IPropertyManagerContainer
	{
		private static readonly string[] propertyNames = new string[] { "Items" };
		private PropertyManager propertyManager = new PropertyManager(propertyNames, new int[0]);

		protected override void InsertItem(int index, T item)
		{
			base.InsertItem(index, item);
			propertyManager.Set(item, 0);
		}

		protected override void SetItem(int index, T item)
		{
			base.SetItem(index, item);
			propertyManager.Set(item, 0);
		}

		protected override void RemoveItem(int index)
		{
			base.RemoveItem(index);
			propertyManager.Set(index, 0);
		}

		protected override void ClearItems()
		{
			base.ClearItems();
			propertyManager.Set(0, 0);
		}

		void IPropertyManagerContainer.ResolveNestedProperties(BinaryWriter savedPropertyManagers, int level, int index, bool reverseOperations, out bool isAnyPropertySet, out bool isAnyPropertyDirty)
		{
			propertyManager.SaveState(savedPropertyManagers, level, index);
			isAnyPropertySet = propertyManager.IsAnySet;
			isAnyPropertyDirty = propertyManager.IsAnyDirty;
		}

		void IPropertyManagerContainer.RestorePropertyManagers(BinaryReader savedPropertyManagers, int level, int index, bool reverseOperations)
		{
			propertyManager.RestoreFromState(savedPropertyManagers, level, index);
		}

		void IPropertyManagerContainer.ResetDirty()
		{
			propertyManager.ResetDirty();
		}

		void IPropertyManagerContainer.MakeSetDirty()
		{
			propertyManager.MakeSetDirty();
		}
	}
}
