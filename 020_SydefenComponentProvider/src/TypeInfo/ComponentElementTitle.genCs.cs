namespace Sydefen.ComponentProvider.TypeInfo
{
    /// <summary>
    /// A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    public class ComponentElementTitle
    {
        /// <summary>
        /// Holds the one ResourceManager that every title property reads through. It stays null
        /// until Singleton is first read, so merely loading this class opens no resources.
        /// </summary>
        private static global::System.Resources.ResourceManager _UIElementTitleRes;

        /// <summary>
        /// Returns the cached ResourceManager instance used by this class.
        /// </summary>
        public static global::System.Resources.ResourceManager Singleton
        {
            // Every title property calls this getter. The first read of any title therefore
            // creates the manager, and later reads reuse the instance stored in the field.
            get
            {
                // The manager is created only while the field is null. After the first assignment,
                // this branch is skipped on every later read.
                if (_UIElementTitleRes == null)
                {
                    // Resources are looked up in the assembly that contains this class, not in the
                    // calling one. A title property read from another assembly still resolves
                    // against the resources compiled in here.
                    global::System.Reflection.Assembly executingAssembly = System.Reflection.Assembly.GetExecutingAssembly();
                    // The base name must equal the manifest name of the embedded resource set,
                    // which is the namespace plus the class name. If either is renamed without the
                    // other, the first GetString call raises MissingManifestResourceException
                    // instead of returning a title. Satellite assemblies for other cultures are
                    // found through the same base name.
                    _UIElementTitleRes = new global::System.Resources.ResourceManager("Sydefen.ComponentProvider.TypeInfo.ComponentElementTitle", executingAssembly);
                }
                // Callers always get the instance cached in the field, so the resource sets it
                // loads stay loaded for the life of the process.
                return _UIElementTitleRes;
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENT_CLIENTCONTROLLER_TITLE
        {
            get
            {
                // GetString uses the current UI culture of the calling thread and falls back to
                // the neutral resources. It returns null when no culture in the chain holds the
                // key, so callers can receive null rather than an exception for a key that exists
                // only here. The key string must match the resource entry exactly, including case.
                return Singleton.GetString("COMPONENT_CLIENTCONTROLLER_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_MAKROPANEL_TITLE
        {
            get
            {
                // The key is passed as a literal string, so renaming the property does not rename
                // the resource entry. The two are kept in step only by hand.
                return Singleton.GetString("COMPONENTS_COMPONENT_MAKROPANEL_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_POLYGONBUTTON_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_POLYGONBUTTON_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_HTTP_SERVICE_SERVER
        {
            get
            {
                // This key carries no _TITLE suffix, unlike most of its neighbours. The lookup
                // does not add one, so the entry must be named exactly this.
                return Singleton.GetString("COMPONENTS_COMPONENT_HTTP_SERVICE_SERVER");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_HTTP_SERVICE_CLIENT
        {
            get
            {
                // This key also lacks the _TITLE suffix. It resolves only if the resource entry
                // uses the same name.
                return Singleton.GetString("COMPONENTS_COMPONENT_HTTP_SERVICE_CLIENT");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENT_SIMPLE_CALENDAR_TITLE
        {
            get
            {
                // This key starts with COMPONENT_ rather than COMPONENTS_COMPONENT_. The lookup
                // uses the literal as written, so the resource entry must use the same prefix.
                return Singleton.GetString("COMPONENT_SIMPLE_CALENDAR_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENT_SIMPLE_PIECHART_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENT_SIMPLE_PIECHART_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENT_GATE_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENT_GATE_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_LOOKUPEDIT_ORG_TITLE
        {
            get
            {
                // This is a separate entry from COMPONENTS_COMPONENT_LOOKUPEDIT_TITLE. Both must
                // exist for both properties to return text.
                return Singleton.GetString("COMPONENTS_COMPONENT_LOOKUPEDIT_ORG_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_LOOKUPEDIT_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_LOOKUPEDIT_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_MEDIAVIEWER_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_MEDIAVIEWER_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_DALIMANAGER_TITLE
        {
            get
            {
                // This is a separate entry from COMPONENTS_COMPONENT_DALI_TITLE. Both must exist.
                return Singleton.GetString("COMPONENTS_COMPONENT_DALIMANAGER_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_SPNETLOGGER_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_SPNETLOGGER_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_MEDIAPLAYER_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_MEDIAPLAYER_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_DBLOGGER_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_DBLOGGER_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_DOORPHONEKIT_TITLE
        {
            get
            {
                // This is a separate entry from COMPONENTS_COMPONENT_DOORPHONE_TITLE. Both must
                // exist.
                return Singleton.GetString("COMPONENTS_COMPONENT_DOORPHONEKIT_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_STARTPROGRAM_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_STARTPROGRAM_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_MJPEGDECODER_TITLE
        {
            get
            {
                // This key has no inner COMPONENT segment. It must match the resource entry as
                // written.
                return Singleton.GetString("COMPONENTS_MJPEGDECODER_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_FILEPICKER_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_FILEPICKER_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_NETATMO_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_NETATMO_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_NESTEDLIST_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_NESTEDLIST_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_CHANGEUSER_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_CHANGEUSER_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COPOMPNENTS_COMPONENT_LASTTIMEVALUERECEIVED_TITLE
        {
            get
            {
                // This key uses the prefix COPOMPNENTS exactly as written, and the resource entry
                // must carry the same spelling. Changing only one side makes the lookup return
                // null.
                return Singleton.GetString("COPOMPNENTS_COMPONENT_LASTTIMEVALUERECEIVED_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_THEMESELECTOR_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_THEMESELECTOR_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_COLORSHOWEDITOR_TITLE
        {
            get
            {
                // This is looked up separately from COMPONENTS_COMPONENT_COLORSHOW_TITLE. Each
                // needs its own entry.
                return Singleton.GetString("COMPONENTS_COMPONENT_COLORSHOWEDITOR_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_COLORSHOW_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_COLORSHOW_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_BOSEVOLUMECHECK_TITLE
        {
            get
            {
                // This is a separate entry from COMPONENTS_COMPONENT_BOSESOUNDTOUCH_TITLE. Both
                // must exist.
                return Singleton.GetString("COMPONENTS_COMPONENT_BOSEVOLUMECHECK_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_PRESENCESIMULATION_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_PRESENCESIMULATION_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_OPERATINGHOURSMEDIATOR_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_OPERATINGHOURSMEDIATOR_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_M2M_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_M2M_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_M4M_TITLE
        {
            get
            {
                // This is a separate entry from COMPONENTS_COMPONENT_M2M_TITLE. Both must exist.
                return Singleton.GetString("COMPONENTS_COMPONENT_M4M_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_TESLAENERGY_TITLE
        {
            get
            {
                // This is a separate entry from COMPONENTS_COMPONENT_TESLA_TITLE. Both must exist.
                return Singleton.GetString("COMPONENTS_COMPONENT_TESLAENERGY_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_CMS_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_CMS_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_FILELOGGER_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_FILELOGGER_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_OPCUACLIENT_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_OPCUACLIENT_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_OPCDACLIENT_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_OPCDACLIENT_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_OPCDAXMLCLIENT_TITLE
        {
            get
            {
                // This is a separate entry from the other OPC client keys. Each resolves on its
                // own.
                return Singleton.GetString("COMPONENTS_COMPONENT_OPCDAXMLCLIENT_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_DATETIMERECEIVER_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_DATETIMERECEIVER_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_DATETIMESENDER_TITLE
        {
            get
            {
                // This is independent of COMPONENTS_COMPONENT_DATETIMERECEIVER_TITLE. Each needs
                // its own entry.
                return Singleton.GetString("COMPONENTS_COMPONENT_DATETIMESENDER_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_SLIDINGSWITCH_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_SLIDINGSWITCH_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_GRAPHICALLOGIC_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_GRAPHICALLOGIC_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_CONSUMPTIONVALUESTORAGE_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_CONSUMPTIONVALUESTORAGE_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_CAMERAARCHIVE_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_CAMERAARCHIVE_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_ENERGYCONSUMPTIONCOUNTER_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_ENERGYCONSUMPTIONCOUNTER_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_HANDAUTOMATICSWITCH_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_HANDAUTOMATICSWITCH_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_COUNTER_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_COUNTER_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_AUTORESET_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_AUTORESET_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_RANDOMGENERATOR_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_RANDOMGENERATOR_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_EMAILER_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_EMAILER_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_CALENDAR_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_CALENDAR_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_BACNETCLIENTDISPLAY_TITLE
        {
            get
            {
                // This is a separate key from COMPONENTS_COMPONENT_BACNETCLIENT_TITLE. Each
                // resolves on its own.
                return Singleton.GetString("COMPONENTS_COMPONENT_BACNETCLIENTDISPLAY_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_CALENDAREDITOR_TITLE
        {
            get
            {
                // This is looked up separately from COMPONENTS_COMPONENT_CALENDAR_TITLE. Each
                // needs its own entry.
                return Singleton.GetString("COMPONENTS_COMPONENT_CALENDAREDITOR_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_CODELOCK_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_CODELOCK_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_WEATHER_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_WEATHER_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_VELDAZA_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_VELDAZA_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_PROKNX_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_PROKNX_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_ALARMCLOCK_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_ALARMCLOCK_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_KEBA_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_KEBA_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_ABBTERRA_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_ABBTERRA_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_SERIAL_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_SERIAL_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_GLOBALCACHE_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_GLOBALCACHE_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_ANALOGCLOCK_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_ANALOGCLOCK_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_TEXTEDIT_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_TEXTEDIT_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_TOUCHINPUT_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_TOUCHINPUT_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_LIGHTSCENE_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_LIGHTSCENE_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_LIGHTSCENEDISPLAY_TITLE
        {
            get
            {
                // This is looked up separately from COMPONENTS_COMPONENT_LIGHTSCENE_TITLE. Each
                // needs its own entry.
                return Singleton.GetString("COMPONENTS_COMPONENT_LIGHTSCENEDISPLAY_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_FAULTMANAGER_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_FAULTMANAGER_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_FAULTMANAGERDISPLAY_TITLE
        {
            get
            {
                // This is looked up separately from COMPONENTS_COMPONENT_FAULTMANAGER_TITLE. Each
                // needs its own entry.
                return Singleton.GetString("COMPONENTS_COMPONENT_FAULTMANAGERDISPLAY_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_INFORMATIONCENTER_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_INFORMATIONCENTER_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_PICTURE_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_PICTURE_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_PANEL_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_PANEL_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_TEXT_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_TEXT_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_MARQUEETEXT_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_MARQUEETEXT_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_WAGOPFC_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_WAGOPFC_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_WAGOPFC_NEW_TITLE
        {
            get
            {
                // This is a separate resource entry from COMPONENTS_COMPONENT_WAGOPFC_TITLE. The
                // two can hold different texts, and removing one does not affect the other.
                return Singleton.GetString("COMPONENTS_COMPONENT_WAGOPFC_NEW_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_SIEMENSLOGO_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_SIEMENSLOGO_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_MODBUSTCP_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_MODBUSTCP_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_MODBUSUDP_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_MODBUSUDP_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_MULTIIO_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_MULTIIO_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_MODBUSNEW_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_MODBUSNEW_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_MODBUSNEW2_TITLE
        {
            get
            {
                // This is looked up independently of COMPONENTS_COMPONENT_MODBUSNEW_TITLE. Each
                // key needs its own entry in every culture that should translate it.
                return Singleton.GetString("COMPONENTS_COMPONENT_MODBUSNEW2_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_MODBUSSLAVE_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_MODBUSSLAVE_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_MODBUS_TITLE
        {
            get
            {
                // The Modbus properties read distinct keys. None falls back to another Modbus
                // entry when its own is missing.
                return Singleton.GetString("COMPONENTS_COMPONENT_MODBUS_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_MODBUSGENERIC_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_MODBUSGENERIC_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_BUTTON_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_BUTTON_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_CYTEZA_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_CYTEZA_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_SEQUENCE_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_SEQUENCE_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_SWITCHPAGEBUTTON_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_SWITCHPAGEBUTTON_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_SWITCHPAGECOMBOBOX_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_SWITCHPAGECOMBOBOX_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_BYTESPLITTER_TITLE
        {
            get
            {
                // Each read goes through GetString again. A caller that keeps the returned string
                // will not see a later culture change.
                return Singleton.GetString("COMPONENTS_COMPONENT_BYTESPLITTER_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_SWITCHTEXT_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_SWITCHTEXT_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_RICHTEXT_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_RICHTEXT_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_DATETIMEDISPLAY_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_DATETIMEDISPLAY_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_FLIPDATETIMEDISPLAY_TITLE
        {
            get
            {
                // This is a separate key from COMPONENTS_COMPONENT_DATETIMEDISPLAY_TITLE. Each
                // resolves on its own.
                return Singleton.GetString("COMPONENTS_COMPONENT_FLIPDATETIMEDISPLAY_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_CONVERTER_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_CONVERTER_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_VOIPPHONE_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_VOIPPHONE_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_DOORPHONE_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_DOORPHONE_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENT_EISTOUCH_RGB_TITLE
        {
            get
            {
                // This key also uses the shorter COMPONENT_ prefix. Adding the longer prefix here
                // without adding it in the resources breaks the lookup.
                return Singleton.GetString("COMPONENT_EISTOUCH_RGB_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_WEBBROWSER_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_WEBBROWSER_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_SONOSCONNECTION_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_SONOSCONNECTION_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_CONTROLLER_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_CONTROLLER_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_ANIMATEDCONTROLLER_TITLE
        {
            get
            {
                // This is a separate entry from COMPONENTS_COMPONENT_CONTROLLER_TITLE. Each
                // resolves on its own.
                return Singleton.GetString("COMPONENTS_COMPONENT_ANIMATEDCONTROLLER_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_DMX_CONNECTION_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_DMX_CONNECTION_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_PLOTTER_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_PLOTTER_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_COLOR_PICKER_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_COLOR_PICKER_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_ALARMINDICATOR_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_ALARMINDICATOR_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_CONSUMPTIONVALUE_TITLE
        {
            get
            {
                // This is a separate entry from
                // COMPONENTS_COMPONENT_CONSUMPTIONVALUESTORAGE_TITLE. Both must exist.
                return Singleton.GetString("COMPONENTS_COMPONENT_CONSUMPTIONVALUE_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_LINEAR_GAUGE_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_LINEAR_GAUGE_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_CIRCULAR_GAUGE_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_CIRCULAR_GAUGE_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_CHANGECULTURE_TITLE
        {
            get
            {
                // The returned title follows the thread's current UI culture at the moment of the
                // read. Text read before a culture change keeps the old language.
                return Singleton.GetString("COMPONENTS_COMPONENT_CHANGECULTURE_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_MULTICONVERTER_TITLE
        {
            get
            {
                // This is a separate entry from COMPONENTS_COMPONENT_CONVERTER_TITLE. Each
                // resolves on its own.
                return Singleton.GetString("COMPONENTS_COMPONENT_MULTICONVERTER_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_SMILE_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_SMILE_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_HEATINGCLIMATE_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_HEATINGCLIMATE_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_MULTISTATEFANSWITCH_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_MULTISTATEFANSWITCH_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_ALARMCLOCKEDITOR_TITLE
        {
            get
            {
                // This is looked up separately from COMPONENTS_COMPONENT_ALARMCLOCK_TITLE. Each
                // needs its own entry.
                return Singleton.GetString("COMPONENTS_COMPONENT_ALARMCLOCKEDITOR_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_KNXDATAPOINTPLAYER_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_KNXDATAPOINTPLAYER_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_IRTRANS_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_IRTRANS_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_DIGITALSTROM_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_DIGITALSTROM_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_RAPIX_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_RAPIX_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_ENERGYCOUNTER_TITLE
        {
            get
            {
                // This is a separate entry from
                // COMPONENTS_COMPONENT_ENERGYCONSUMPTIONCOUNTER_TITLE. Both must exist.
                return Singleton.GetString("COMPONENTS_COMPONENT_ENERGYCOUNTER_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_PHILLIPSHUE_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_PHILLIPSHUE_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_ZIGBEE_LIGHTLINK_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_ZIGBEE_LIGHTLINK_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_ENOCEAN_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_ENOCEAN_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_ZWAVE_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_ZWAVE_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_SNMP_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_SNMP_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_SNMPTRAPRECEIVER_TITLE
        {
            get
            {
                // The SNMP properties read four distinct keys. Each one resolves, or returns null,
                // on its own.
                return Singleton.GetString("COMPONENTS_COMPONENT_SNMPTRAPRECEIVER_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_JSONXMLNODES_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_JSONXMLNODES_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_SNMPTRAPAGENT_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_SNMPTRAPAGENT_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_SNMPMIBAGENT_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_SNMPMIBAGENT_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_KOUBACHI_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_KOUBACHI_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_GARDENA_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_GARDENA_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_GARDENANEW_TITLE
        {
            get
            {
                // This is independent of COMPONENTS_COMPONENT_GARDENA_TITLE. Each key resolves
                // against its own resource entry.
                return Singleton.GetString("COMPONENTS_COMPONENT_GARDENANEW_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_HUSQVARNA_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_HUSQVARNA_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_CIM_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_CIM_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_HONEYWELLMBSECURE_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_HONEYWELLMBSECURE_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_REMOTETERMINAL_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_REMOTETERMINAL_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_UPNP_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_UPNP_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_TORRITO_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_TORRITO_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_HOMECONNECT_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_HOMECONNECT_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_ESANKEY_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_ESANKEY_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_PJLINK_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_PJLINK_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_CHIRP_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_CHIRP_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_FREEATHOME_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_FREEATHOME_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_CASAMBI_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_CASAMBI_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_OCPP_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_OCPP_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_NANOLEAF_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_NANOLEAF_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_COMMEO_CCUHV_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_COMMEO_CCUHV_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_OCPPCLIENT_TITLE
        {
            get
            {
                // This is a separate key from COMPONENTS_COMPONENT_OCPP_TITLE. Both must exist in
                // the resources.
                return Singleton.GetString("COMPONENTS_COMPONENT_OCPPCLIENT_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_COMPONENTTEMPLATE_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_COMPONENTTEMPLATE_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_RESTCLIENT_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_RESTCLIENT_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_IEC60870SERVER_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_IEC60870SERVER_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_FTCONNECT_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_FTCONNECT_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_ENERGYPRICES_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_ENERGYPRICES_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_DEBUGGER_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_DEBUGGER_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_SYSTEMINFO_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_SYSTEMINFO_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_GNUPLOT_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_GNUPLOT_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_GNUPLOT2_TITLE
        {
            get
            {
                // This is a distinct key from COMPONENTS_COMPONENT_GNUPLOT_TITLE. A missing
                // translation for one falls back to the neutral text for that key only.
                return Singleton.GetString("COMPONENTS_COMPONENT_GNUPLOT2_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_CHARGESTATIONBRIDGE_TITLE
        {
            get
            {
                // The bridge keys are independent entries. One missing entry leaves the others
                // unaffected.
                return Singleton.GetString("COMPONENTS_COMPONENT_CHARGESTATIONBRIDGE_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_CHARGEHISTORYBRIDGE_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_CHARGEHISTORYBRIDGE_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_DLMBRIDGE_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_DLMBRIDGE_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_AVMAHA_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_AVMAHA_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_SUNFORECAST_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_SUNFORECAST_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_IKETTLE_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_IKETTLE_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_WALLBE_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_WALLBE_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_Clage_TITLE
        {
            get
            {
                // The key mixes upper and lower case. Lookup is case-sensitive by default, so the
                // entry must match this casing exactly.
                return Singleton.GetString("COMPONENTS_COMPONENT_Clage_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_PLAZASHADING_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_PLAZASHADING_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_DAIKIN_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_DAIKIN_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_PANASONICTV_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_PANASONICTV_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_HOMEMATIC_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_HOMEMATIC_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_SCRIPTINTERPRETER_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_SCRIPTINTERPRETER_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_FROGBLUE_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_FROGBLUE_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_TTN_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_TTN_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_MQTTCLIENT_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_MQTTCLIENT_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_MQTTBRIDGE_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_MQTTBRIDGE_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_MQTTBROKER_TITLE
        {
            get
            {
                // This is a separate entry from the other MQTT keys. Each resolves on its own.
                return Singleton.GetString("COMPONENTS_COMPONENT_MQTTBROKER_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_AZUREIOTHUBSERVICE_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_AZUREIOTHUBSERVICE_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_DALI_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_DALI_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_MINMAXAVG_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_MINMAXAVG_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_BACNETSERVER_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_BACNETSERVER_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_BACNETCLIENT_TITLE
        {
            get
            {
                // This is a separate entry from COMPONENTS_COMPONENT_BACNETSERVER_TITLE. Both must
                // exist.
                return Singleton.GetString("COMPONENTS_COMPONENT_BACNETCLIENT_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_FIDELIO_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_FIDELIO_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_PUSHNOTIFICATIONSENDER_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_PUSHNOTIFICATIONSENDER_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_SMS_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_SMS_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_LOXONE_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_LOXONE_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_ESPAXHOST_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_ESPAXHOST_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_ESPASLAVE_TITLE
        {
            get
            {
                // The ESPA keys are independent entries. Each must be present for its property to
                // return text.
                return Singleton.GetString("COMPONENTS_COMPONENT_ESPASLAVE_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_ESPAMASTER_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_ESPAMASTER_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_FIDELIOROOMINFO_TITLE
        {
            get
            {
                // This is a separate key from COMPONENTS_COMPONENT_FIDELIO_TITLE. Both must exist
                // in the resources.
                return Singleton.GetString("COMPONENTS_COMPONENT_FIDELIOROOMINFO_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_EKEY_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_EKEY_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_DLM_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_DLM_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_DLMV2_TITLE
        {
            get
            {
                // This is a separate entry from COMPONENTS_COMPONENT_DLM_TITLE and
                // COMPONENTS_COMPONENT_DLMBRIDGE_TITLE. Each resolves on its own.
                return Singleton.GetString("COMPONENTS_COMPONENT_DLMV2_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_POWERSHADE_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_POWERSHADE_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_SALTO_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_SALTO_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_EVIS_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_EVIS_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_FEIG_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_FEIG_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_VOXNET_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_VOXNET_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_TESLA_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_TESLA_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_YAMAHAMUSICCAST_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_YAMAHAMUSICCAST_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_AUDACAMP_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_AUDACAMP_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_BOSESOUNDTOUCH_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_BOSESOUNDTOUCH_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_DENONHEOS_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_DENONHEOS_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_CANBUS_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_CANBUS_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_HCL_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_HCL_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_PROFIBUS_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_PROFIBUS_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_LUTRON_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_LUTRON_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_SERVERCHECKER_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_SERVERCHECKER_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_PRAYTIMER_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_PRAYTIMER_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_ASTROTIMER_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_ASTROTIMER_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_DALIDISPLAY_TITLE
        {
            get
            {
                // This is a separate key from COMPONENTS_COMPONENT_DALI_TITLE. Each resolves on
                // its own.
                return Singleton.GetString("COMPONENTS_COMPONENT_DALIDISPLAY_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_FOLDERWATCHFTP_TITLE
        {
            get
            {
                // Each read goes through GetString again. The result is not cached here, so a
                // change of UI culture takes effect on the next read.
                return Singleton.GetString("COMPONENTS_COMPONENT_FOLDERWATCHFTP_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_CBUS_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_CBUS_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_SIB_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_SIB_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_QRCODEENCODER_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_QRCODEENCODER_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_SIMPLESTRINGPARSER_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_SIMPLESTRINGPARSER_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_MAXIMUMMONITOR_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_MAXIMUMMONITOR_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_MAXIMUMMONITORDISPLAY_TITLE
        {
            get
            {
                // This is a separate entry from COMPONENTS_COMPONENT_MAXIMUMMONITOR_TITLE. The
                // display variant can therefore carry its own text.
                return Singleton.GetString("COMPONENTS_COMPONENT_MAXIMUMMONITORDISPLAY_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_PBX_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_PBX_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_MOTIONDETECTOR_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_MOTIONDETECTOR_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_ANIMATOR_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_ANIMATOR_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_LIGHTEWAREMX2_TITLE
        {
            get
            {
                return Singleton.GetString("COMPONENTS_COMPONENT_LIGHTEWAREMX2_TITLE");
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        public static string COMPONENTS_COMPONENT_LIGHTEWAREMODULAR_TITLE
        {
            get
            {
                // This is a distinct entry from COMPONENTS_COMPONENT_LIGHTEWAREMX2_TITLE. Each
                // needs its own resource line.
                return Singleton.GetString("COMPONENTS_COMPONENT_LIGHTEWAREMODULAR_TITLE");
            }
        }
    }
}
