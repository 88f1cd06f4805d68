namespace LorviTor
{
	/// <summary>
	/// Summary description for IInPoint.
	/// </summary>
	public interface IInPoint : IElementPoint
	{
	}
}
