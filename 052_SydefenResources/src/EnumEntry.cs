namespace Sydefen.Resources
{
	/// <summary>
	/// This struct is used for bindings on controls and stores the name plus the value of items
	/// in special "resource enums" (see also class EnumRes)
	/// </summary>
	public struct EnumEntry
	{
		private string _Name;
		private int _ID;

		/// <summary>
		/// Pairs a display text with the numeric enum value, so a bound control can show the text
		/// and hand back the value.
		/// </summary>
		public EnumEntry(string sName, int nID)
		{
			_Name = sName;
			_ID = nID;
		}

		public int ID
		{
			get { return _ID; }
		}

		public string Name
		{
			get { return _Name; }
		}

		/// <summary>
		/// Returns the name so that controls without a display member still show the translated
		/// text.
		/// </summary>
		public override string ToString()
		{
			return _Name;
		}
	}
}
