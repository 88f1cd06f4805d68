namespace LorviTor
{
	/// <summary>
	/// Summary description for IElementTemplatePoint.
	/// </summary>
	public interface IElementTemplatePoint
	{
		string GetName();
		/// <summary>
		/// Points made from this template get this type id; links need equal type ids.
		/// </summary>
		ulong GetTypeId();
	}
}
