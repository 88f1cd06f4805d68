namespace Sydefen.CYTEZA {
    /// <summary>
    ///   Eine stark typisierte Ressourcenklasse zum Nachschlagen von lokalisierten Zeichenfolgen usw.
    /// </summary>
    // Diese Klasse wurde von der StronglyTypedResourceBuilder automatisch generiert
    // -Klasse über ein Tool wie ResGen oder Visual Studio automatisch generiert.
    // Um Änderungen hinzuzufügen oder zu entfernen, bearbeiten Sie die ResX-Datei und führen Sie dann ResGen
    // mit der /str-Option erneut aus, oder Sie erstellen Ihr VS-Projekt neu.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class ETSImportRes {
        
        private static global::System.Resources.ResourceManager _ETSImportRes;
        
        public ETSImportRes() {
        }
        
        /// <summary>
        ///   Gibt die zwischengespeicherte ResourceManager-Instanz zurück, die von dieser Klasse verwendet wird.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager Singleton {
            get {
                if ((_ETSImportRes == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Sydefen.CYTEZA.ETSImportRes", typeof(ETSImportRes).Assembly);
                    _ETSImportRes = temp;
                }
                return _ETSImportRes;
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Errors ähnelt.
        /// </summary>
        public static string ERRORS_NAME {
            get {
                return Singleton.GetString("ERRORS_NAME");
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Warnings ähnelt.
        /// </summary>
        public static string WARNINGS_NAME {
            get {
                return Singleton.GetString("WARNINGS_NAME");
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Infos ähnelt.
        /// </summary>
        public static string INFOS_NAME {
            get {
                return Singleton.GetString("INFOS_NAME");
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Extracting data from project {0} ähnelt.
        /// </summary>
        public static string PROJECT_EXTRACTION_MSG {
            get {
                return Singleton.GetString("PROJECT_EXTRACTION_MSG");
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Node {0} not found! ähnelt.
        /// </summary>
        public static string NODE_NOT_FOUND_MSG {
            get {
                return Singleton.GetString("NODE_NOT_FOUND_MSG");
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Node {0} has no child nodes! ähnelt.
        /// </summary>
        public static string NODE_NO_CHILD_NODES_MSG {
            get {
                return Singleton.GetString("NODE_NO_CHILD_NODES_MSG");
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die No communicationobjects found! ähnelt.
        /// </summary>
        public static string DEVICE_HAS_NO_COS_MSG {
            get {
                return Singleton.GetString("DEVICE_HAS_NO_COS_MSG");
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Manufacturer for ComObjRefId &apos;{0}&apos; is missing! ähnelt.
        /// </summary>
        public static string MISSINGMANUFACTURER_FOR_COMOBJREFID_MSG {
            get {
                return Singleton.GetString("MISSINGMANUFACTURER_FOR_COMOBJREFID_MSG");
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Unable to retrieve application program file name from ComObjRefId &apos;{0}&apos;! ähnelt.
        /// </summary>
        public static string COULDNT_RETRIEVE_APPPRG_FILENAME_FROM_COMOBJREFID_MSG {
            get {
                return Singleton.GetString("COULDNT_RETRIEVE_APPPRG_FILENAME_FROM_COMOBJREFID_MSG");
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Existing device object &quot;{0}&quot; found, updating with actual device data. ähnelt.
        /// </summary>
        public static string UPDATING_EXISTING_OBJECT_MSG {
            get {
                return Singleton.GetString("UPDATING_EXISTING_OBJECT_MSG");
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die New device object &quot;{0}&quot;, creating new device object for actual data. ähnelt.
        /// </summary>
        public static string CREATING_NEW_OBJECT_MSG {
            get {
                return Singleton.GetString("CREATING_NEW_OBJECT_MSG");
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Import actual CO data into with translations {0}. ähnelt.
        /// </summary>
        public static string UPDATING_CO_WITH_TRANSLATED_ITEMS_MSG {
            get {
                return Singleton.GetString("UPDATING_CO_WITH_TRANSLATED_ITEMS_MSG");
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Found device containing corrupt GroupAddress reference &apos;{1}&apos; for CO &apos;{0}&apos; and references to group addresses &apos;{2}&apos;! ähnelt.
        /// </summary>
        public static string DEVICE_CONTAINS_CORRUPT_GA_MSG {
            get {
                return Singleton.GetString("DEVICE_CONTAINS_CORRUPT_GA_MSG");
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ETS 4 Project Import ähnelt.
        /// </summary>
        public static string ETS4_IMPORT_TITLE {
            get {
                return Singleton.GetString("ETS4_IMPORT_TITLE");
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Analyzing project file, please wait ähnelt.
        /// </summary>
        public static string PROCESSING_FILE_MESSAGE {
            get {
                return Singleton.GetString("PROCESSING_FILE_MESSAGE");
            }
        }
    }
}
