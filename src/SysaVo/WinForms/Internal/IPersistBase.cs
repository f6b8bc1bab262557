namespace SysaVo.WinForms.Internal
{
	public interface IPersistBase
	{
		PersistStyle Style { get; }
	}
}
