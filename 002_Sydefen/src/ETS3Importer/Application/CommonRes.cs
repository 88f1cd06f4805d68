/*
 * Exposes string resources as static properties. Each property reads the key that matches its own
 * name through one shared ResourceManager. The Singleton getter creates that manager on first use,
 * for the base name Sydefen.ETS3Importer.Application.CommonRes in the executing assembly. Lookups
 * use the current UI culture, so the returned text can differ by culture.
 */
namespace Sydefen.ETS3Importer.Application {
    /// <summary>
    ///   Stark typisierte Ressourcenklasse für die Suche nach lokalisierten Zeichenfolgen usw.
    /// </summary>
    // Diese Klasse wurde von der StronglyTypedResourceBuilder automatisch generiert
    // -Klasse über ein Tool wie ResGen oder Visual Studio automatisch generiert.
    // Um einen Member hinzuzufügen oder zu entfernen, bearbeiten Sie die .ResX-Datei und führen dann ResGen
    // mit der /str-Option erneut aus, oder erstellen Sie Ihr VS-Projekt neu.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class CommonRes {
        
        /// <summary>
        /// Cached manager that every property shares; it stays null until Singleton is first read.
        /// </summary>
        private static global::System.Resources.ResourceManager _CommonRes;
        
        public CommonRes() {
        }
        
        /// <summary>
        ///   Gibt die zwischengespeicherte ResourceManager-Instanz zurück, die von dieser Klasse verwendet wird.
        /// </summary>
        public static global::System.Resources.ResourceManager Singleton {
            get {
                // The manager is created only on the first access; later reads return the same
                // instance.
                if ((_CommonRes == null)) {
                    // GetExecutingAssembly resolves to the assembly that contains this class, so
                    // the compiled resources must be embedded there under exactly this base name,
                    // or lookups fail.
                    _CommonRes = new global::System.Resources.ResourceManager("Sydefen.ETS3Importer.Application.CommonRes", global::System.Reflection.Assembly.GetExecutingAssembly());
                }
                return _CommonRes;
            }
        }
        
        /// <summary>
        /// The LOG_LEVEL_*_NAME keys give one display string each for Off, Error, Warning, Info and
        /// Verbose. Nothing here maps them to TraceLevel values; they are plain text.
        /// </summary>
        public static string LOG_LEVEL_OFF_NAME {
            get {
                return Singleton.GetString("LOG_LEVEL_OFF_NAME");
            }
        }
        
        public static string LOG_LEVEL_ERROR_NAME {
            get {
                return Singleton.GetString("LOG_LEVEL_ERROR_NAME");
            }
        }
        
        public static string LOG_LEVEL_WARNING_NAME {
            get {
                return Singleton.GetString("LOG_LEVEL_WARNING_NAME");
            }
        }
        
        public static string LOG_LEVEL_INFO_NAME {
            get {
                return Singleton.GetString("LOG_LEVEL_INFO_NAME");
            }
        }
        
        public static string LOG_LEVEL_VERBOSE_NAME {
            get {
                return Singleton.GetString("LOG_LEVEL_VERBOSE_NAME");
            }
        }
        
        public static string FILENAME_DATETIME_FORMAT {
            get {
                return Singleton.GetString("FILENAME_DATETIME_FORMAT");
            }
        }
        
        /// <summary>
        /// The SPEECH_MODE_* keys are three separate strings. The code does not relate them to each
        /// other beyond their shared prefix.
        /// </summary>
        public static string SPEECH_MODE_BOTH {
            get {
                return Singleton.GetString("SPEECH_MODE_BOTH");
            }
        }
        
        public static string SPEECH_MODE_RUNTIME {
            get {
                return Singleton.GetString("SPEECH_MODE_RUNTIME");
            }
        }
        
        public static string SPEECH_MODE_NETACCESS {
            get {
                return Singleton.GetString("SPEECH_MODE_NETACCESS");
            }
        }
        
        public static string NET_BASE_NAME {
            get {
                return Singleton.GetString("NET_BASE_NAME");
            }
        }
        
        public static string MAIN_LAYER_NAME {
            get {
                return Singleton.GetString("MAIN_LAYER_NAME");
            }
        }
        
        public static string DEFAULT_LAYER_NAME {
            get {
                return Singleton.GetString("DEFAULT_LAYER_NAME");
            }
        }
        
        public static string EXPORTSUCCEEDED {
            get {
                return Singleton.GetString("EXPORTSUCCEEDED");
            }
        }
        
        /// <summary>
        /// Every getter does a fresh GetString call on each read; no per-key value is held in this
        /// class. An unknown key yields null from ResourceManager rather than an empty string.
        /// </summary>
        public static string ERR_MSG_OPEN_DATABASE {
            get {
                return Singleton.GetString("ERR_MSG_OPEN_DATABASE");
            }
        }
    }
}
