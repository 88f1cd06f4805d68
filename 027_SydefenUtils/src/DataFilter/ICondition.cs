namespace Sydefen.Utils.DataFilter
{
	/// <summary>
	/// Condition Interface
	/// </summary>
	public interface ICondition
	{
		/// <summary>
		/// Match the condition expression with the value of IFilter
		/// </summary>
		/// <param name="ConditionExpression"></param>
		/// <param name="Filter"></param>
		/// <returns></returns>
		bool Match(string ConditionExpression, IFilter Filter);
		/// <summary>
		/// Match the condition expression with sValue
		/// </summary>
		/// <param name="ConditionExpression"></param>
		/// <param name="sValue"></param>
		/// <returns></returns>
		bool Match(string ConditionExpression, string sValue);
	}
}
