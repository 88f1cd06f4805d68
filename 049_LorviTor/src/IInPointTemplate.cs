namespace LorviTor
{
	/// <summary>
	/// Summary description for IInPointTemplate.
	/// </summary>
	public interface IInPointTemplate : IElementTemplatePoint
	{
	}
}
