namespace LorviTor
{
	/// <summary>
	/// Summary description for IOutPointTemplate.
	/// </summary>
	public interface IOutPointTemplate : IElementTemplatePoint
	{
	}
}
