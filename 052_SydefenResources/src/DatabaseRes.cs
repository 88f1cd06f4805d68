using System.Security.Permissions;

//Base-Project-Namespace wird automatisch an Klassennamen vorangestellt

namespace Sydefen.Resources
{
	/// <summary>
	/// Eine stark typisierte R&#252;ckgaberessourcenklasse zum Nachschlagen lokalisierter Zeichenfolgen usw.
	/// </summary>
	// Diese Klasse wurde von der StronglyTypedResourceBuilder-Klasse
	// automatisch generiert. Sie wurde von ResGen
	// generiert (durch die Option "/str" angegeben), oder eine Erstellen/Neuerstellen im Visual Studio .NET-Projekt.
	// Um eine neue Zeichenfolge hinzuzuf&#252;gen oder zu l&#246;schen, bearbeiten Sie die DatabaseRes.resx-Datei
	// und führen dann ResGen mit der follwendenBefehlszeile erneut aus.
	// "resgen /str DatabaseRes.resx"
	public class DatabaseRes
	{
		/// <summary>
		/// Shared per process and left null until Singleton is first read.
		/// </summary>
		private static System.Resources.ResourceManager _DBRes;

		/// <summary>
		/// Initialisiert eine neue Instanz der DatabaseRes-Klasse.
		/// </summary>
        public DatabaseRes() {}

		/// <summary>
		/// Gibt die zwischengespeicherte ResourceManager-Instanz zurück, die von dieser Klasse verwendet wird.
		/// </summary>
		public static System.Resources.ResourceManager Singleton
		{
			get
			{
				// Unlocked lazy initialisation; a race may create an extra manager but lookups
				// still match.
				if (_DBRes == null)
				{
					System.Reflection.Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
                    // Unlike the other resource classes, this base name has an extra Database
                    // segment, so the resx must sit in a Database subfolder or namespace, or
                    // lookups throw MissingManifestResourceException.
                    _DBRes = new System.Resources.ResourceManager("Sydefen.Resources.Database.DatabaseRes", assembly);
				}
				return _DBRes;
			}
		}


		/// <summary>
		/// suchen Sie datenbankobjektnamen
		/// </summary>
		public static string DBRES 
		{
			get 
			{
				return Singleton.GetString("DBRES");
			}
		}
	}
}
