namespace Sydefen.CYTEZA.ETSImport
{
	/// <summary>
	/// Des ist die Datenstruktur welche die Informationen über die Daten für den Import beinhaltet.
	/// </summary>
	public struct ETSImportProjectInfo
	{
		public string ProjectName;
		public string ProjectID;
		public string GroupAddressStructure;
		public string Directory;
		public string PWD;				//PWD des Projektes bei speicherung der Wurzelgruppenadresse kann mit einem angegeben Namensraum ein Namensraum komponiert werden
		public string DefaultNamespace;	//Standartnamespace eines Projektes

		/// <summary>
		/// A struct's string fields default to null; this sets them to empty strings instead.
		/// </summary>
		public void Initialize()
		{
			ProjectName = string.Empty;
			ProjectID = string.Empty;
			GroupAddressStructure = string.Empty;
			Directory = string.Empty;
			PWD = string.Empty;
			DefaultNamespace = string.Empty;
		}

		/// <summary>
		/// This is used to show the complete struct in a list
		/// </summary>
		public override string ToString()
		{
			return ProjectName;
		}
	}
}
