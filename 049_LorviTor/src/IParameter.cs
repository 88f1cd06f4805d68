namespace LorviTor
{
	/// <summary>
	/// Summary description for IParameter.
	/// </summary>
	public interface IParameter
	{
		string Name
		{
			get;
		}

		/// <summary>
		/// Setting the value directly skips validation, which runs only through
		/// CreateSetParameterComand.
		/// </summary>
		string Value
		{
			get;
			set;
		}

		ParameterType Type
		{
			get;
		}


		IElement Element
		{
			get;
		}
	}

	public enum ParameterType
	{
		custom,
		longtype,
		doubletype
	}
}
