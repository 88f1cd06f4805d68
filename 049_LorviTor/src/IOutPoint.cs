namespace LorviTor
{
	/// <summary>
	/// Summary description for IOutPoint.
	/// </summary>
	public interface IOutPoint : IElementPoint
	{
		/// <summary>
		/// Link validation compares the two type ids; a mismatch gives linkToDifferentPointTypes.
		/// </summary>
		bool HasSameType(IInPoint otherPoint);
	}
}
