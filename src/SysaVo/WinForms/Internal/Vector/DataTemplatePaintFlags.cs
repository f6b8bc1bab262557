namespace SysaVo.WinForms.Internal.Vector
{
	public enum DataTemplatePaintFlags
	{
		None = 0
	}
}
