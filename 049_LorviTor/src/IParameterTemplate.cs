namespace LorviTor
{
	/// <summary>
	/// Summary description for IParameterTemplate.
	/// </summary>
	public interface IParameterTemplate
	{
		string Name
		{
			get;
		}

		/// <summary>
		/// The default value given to parameters created from this template.
		/// </summary>
		string Value
		{
			get;
		}
		
		ParameterType Type
		{
			get;
		}
	}
}
