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
	// Um eine neue Zeichenfolge hinzuzuf&#252;gen oder zu l&#246;schen, bearbeiten Sie die CommonRes.resx-Datei
	// und führen dann ResGen mit der folgenden Befehlszeile erneut aus.
	// "resgen /str CommonRes.resx"
	public class CommonRes
	{
		/// <summary>
		/// Cached for the whole process and shared by every property below; it stays null until
		/// Singleton is first read.
		/// </summary>
		private static System.Resources.ResourceManager _CommonRes;

		/// <summary>
		/// Initialisiert eine neue Instanz der CommonRes-Klasse.
		/// </summary>
        public CommonRes() {}

		/// <summary>
		/// Gibt die zwischengespeicherte ResourceManager-Instanz zur&#252;ck, die von dieser Klasse verwendet wird.
		/// </summary>
		public static System.Resources.ResourceManager Singleton
		{
			get
			{
				// Lazy creation without a lock: two threads reading Singleton at once may each
				// build a manager, and the last assignment wins; both instances read the same
				// resources, so lookups return the same text.
				if (_CommonRes == null)
                    _CommonRes = new System.Resources.ResourceManager("Sydefen.Resources.CommonRes", System.Reflection.Assembly.GetExecutingAssembly());
                return _CommonRes;
			}
		}


        /// <summary>
        /// sucht eine lokalisierte Zeichenfolge, die ähnelt. OFF
        /// </summary>
        public static string LOG_LEVEL_OFF_NAME
        {
            get
            {
                // GetString uses the current UI culture and falls back to the neutral resources; a
                // key missing from every table returns null rather than throwing.
                return Singleton.GetString("LOG_LEVEL_OFF_NAME");
            }
        }

        /// <summary>
        /// sucht eine lokalisierte Zeichenfolge, die ähnelt. ERROR
        /// </summary>
        public static string LOG_LEVEL_ERROR_NAME
        {
            get
            {
                return Singleton.GetString("LOG_LEVEL_ERROR_NAME");
            }
        }

        /// <summary>
        /// sucht eine lokalisierte Zeichenfolge, die ähnelt. WARNING
        /// </summary>
        public static string LOG_LEVEL_WARNING_NAME
        {
            get
            {
                return Singleton.GetString("LOG_LEVEL_WARNING_NAME");
            }
        }

        /// <summary>
        /// sucht eine lokalisierte Zeichenfolge, die ähnelt. INFO
        /// </summary>
        public static string LOG_LEVEL_INFO_NAME
        {
            get
            {
                return Singleton.GetString("LOG_LEVEL_INFO_NAME");
            }
        }

        /// <summary>
        /// sucht eine lokalisierte Zeichenfolge, die ähnelt. VERBOSE
        /// </summary>
        public static string LOG_LEVEL_VERBOSE_NAME
        {
            get
            {
                return Singleton.GetString("LOG_LEVEL_VERBOSE_NAME");
            }
        }

        /// <summary>
        /// sucht eine lokalisierte Zeichenfolge, die ähnelt. yyyy-MM-dd_HH-mm-ss
        /// </summary>
        public static string FILENAME_DATETIME_FORMAT
        {
            get
            {
                // Returns a format pattern, not display text; callers pass it to DateTime
                // formatting, so a translator changing it changes generated file names.
                return Singleton.GetString("FILENAME_DATETIME_FORMAT");
            }
        }

        /// <summary>
        /// sucht eine lokalisierte Zeichenfolge, die ähnelt. both
        /// </summary>
        public static string SPEECH_MODE_BOTH
        {
            get
            {
                return Singleton.GetString("SPEECH_MODE_BOTH");
            }
        }

        /// <summary>
        /// sucht eine lokalisierte Zeichenfolge, die ähnelt. runtime
        /// </summary>
        public static string SPEECH_MODE_RUNTIME
        {
            get
            {
                return Singleton.GetString("SPEECH_MODE_RUNTIME");
            }
        }

        /// <summary>
        /// sucht eine lokalisierte Zeichenfolge, die ähnelt. netaccess
        /// </summary>
        public static string SPEECH_MODE_NETACCESS
        {
            get
            {
                return Singleton.GetString("SPEECH_MODE_NETACCESS");
            }
        }

        /// <summary>
        /// sucht eine lokalisierte Zeichenfolge, die ähnelt. BaseNet
        /// </summary>
        public static string NET_BASE_NAME
        {
            get
            {
                return Singleton.GetString("NET_BASE_NAME");
            }
        }

        /// <summary>
        /// sucht eine lokalisierte Zeichenfolge, die ähnelt. 1
        /// </summary>
        public static string MAIN_LAYER_NAME
        {
            get
            {
                // The layer names are looked up as strings, so the "1" and "0" shown in the
                // summaries are text values and never numbers.
                return Singleton.GetString("MAIN_LAYER_NAME");
            }
        }

        /// <summary>
        /// sucht eine lokalisierte Zeichenfolge, die ähnelt. 0
        /// </summary>
        public static string DEFAULT_LAYER_NAME
        {
            get
            {
                return Singleton.GetString("DEFAULT_LAYER_NAME");
            }
        }
    }
}
