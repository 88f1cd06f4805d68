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
		doubletype,
		// the names the loaders use for the same types
		CUSTOM_TYPE = custom,
		LONG = longtype,
		DOUBLE = doubletype
	}
}
