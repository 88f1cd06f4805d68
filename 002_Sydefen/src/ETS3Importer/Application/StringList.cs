namespace Sydefen.ETS3Importer.Application {
	using System;
	using System.Collections.Generic;
	
	/// <summary>
	/// List of strings.
	/// </summary>
	[Serializable]
	public class StringList : List<string>
	{
		/// <summary>
		/// Named list type so it can be serialized and passed between helpers.
		/// </summary>
		public StringList()
		{
		}

	}
}
