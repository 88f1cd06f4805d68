namespace LorviTor
{
	/// <summary>
	/// Summary description for IAddLinkComand.
	/// </summary>
	public interface IAddLinkComand : IComand
	{
		/// <summary>
		/// Returns the link that was created, so callers get the new object after it runs.
		/// </summary>
		ILink Add();
	}
}
