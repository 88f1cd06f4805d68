namespace LorviTor
{
	/// <summary>
	/// Summary description for IPoint.
	/// </summary>
	public interface IPoint
	{
		string GetName();
		/// <summary>
		/// Points link only when their type ids are equal.
		/// </summary>
		ulong GetTypeId();
	}
}
