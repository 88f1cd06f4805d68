namespace Sydefen.Utils.DataFilter
{
	/// <summary>
	/// Common Interface for string filters
	/// </summary>
	public interface IFilter
	{
		/// <summary>
		/// Document to parse
		/// </summary>
		string Document{get;set;}
		/// <summary>
		/// Filter expression
		/// </summary>
		string FilterPattern{get;set;}
		/// <summary>
		/// Parse the document to find the exptected result
		/// </summary>
		/// <returns></returns>
		string GetValue();
	}
}
