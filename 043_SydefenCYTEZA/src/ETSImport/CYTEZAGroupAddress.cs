namespace Sydefen.CYTEZA.ETSImport
{
	/// <summary>
	/// Eine Gruppenadresse strukturiert einzelnen CYTEZA-Adressen im System.
	/// </summary>
	public struct CYTEZAGroupAddress
	{
		public string Id;
		public string Name;
		public string Description;
		public string Address;
		public string Comment;

		/// <summary>
		/// Resets every field to null.
		/// </summary>
		public void Initialize()
		{
			Id = null;
			Name = null;
			Description = null;
			Address = null;
			Comment = null;
		}
	}
}
