using System.IO;

namespace SysaVo.WinForms.Internal
{
	/// <summary>
	/// An object whose properties are tracked by a PropertyManager: which are set, and which
	/// changed since the last ResetDirty.
	/// </summary>
	public interface IPropertyManagerContainer
	{
		void ResolveNestedProperties(BinaryWriter savedPropertyManagers, int level, int index, bool reverseOperations, out bool isAnyPropertySet, out bool isAnyPropertyDirty);

		void RestorePropertyManagers(BinaryReader savedPropertyManagers, int level, int index, bool reverseOperations);

		void ResetDirty();

		void MakeSetDirty();
	}
}
