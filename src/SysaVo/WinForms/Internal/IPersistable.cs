namespace SysaVo.WinForms.Internal
{
	public interface IPersistable
	{
		void Save(IPersistWriter writer);

		void Load(IPersistReader reader);
	}
}
