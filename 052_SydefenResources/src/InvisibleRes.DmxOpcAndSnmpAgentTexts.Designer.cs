namespace Sydefen.Resources
{
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    public partial class InvisibleRes
    {

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die COMPONENT_CONNECTION_GROUP_NAME ähnelt.
        /// </summary>
        public static string COMPONENT_CONNECTION_GROUP_NAME
        {
            get
            {
                return Singleton.GetString("COMPONENT_CONNECTION_GROUP_NAME");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die COMPONENT_USB_SETTINGS_GROUP_NAME ähnelt.
        /// </summary>
        public static string COMPONENT_USB_SETTINGS_GROUP_NAME
        {
            get
            {
                return Singleton.GetString("COMPONENT_USB_SETTINGS_GROUP_NAME");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die COMPONENT_ARTNET_SETTINGS_GROUP_NAME ähnelt.
        /// </summary>
        public static string COMPONENT_ARTNET_SETTINGS_GROUP_NAME
        {
            get
            {
                return Singleton.GetString("COMPONENT_ARTNET_SETTINGS_GROUP_NAME");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die EC_LMC_LED_INTENSITY_NAME ähnelt.
        /// </summary>
        public static string EC_LMC_LED_INTENSITY_NAME
        {
            get
            {
                return Singleton.GetString("EC_LMC_LED_INTENSITY_NAME");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die EC_LMC_LED_INTENSITY_DESCRIPTION ähnelt.
        /// </summary>
        public static string EC_LMC_LED_INTENSITY_DESCRIPTION
        {
            get
            {
                return Singleton.GetString("EC_LMC_LED_INTENSITY_DESCRIPTION");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die EC_DMX_CHANNEL_LIST_NAME ähnelt.
        /// </summary>
        public static string EC_DMX_CHANNEL_LIST_NAME
        {
            get
            {
                return Singleton.GetString("EC_DMX_CHANNEL_LIST_NAME");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die EC_DMX_CHANNEL_LIST_DESCRIPTION ähnelt.
        /// </summary>
        public static string EC_DMX_CHANNEL_LIST_DESCRIPTION
        {
            get
            {
                return Singleton.GetString("EC_DMX_CHANNEL_LIST_DESCRIPTION");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die EC_DMX_INITIALIZE_NAME ähnelt.
        /// </summary>
        public static string EC_DMX_INITIALIZE_NAME
        {
            get
            {
                return Singleton.GetString("EC_DMX_INITIALIZE_NAME");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die EC_DMX_INITIALIZE_DESCRIPTION ähnelt.
        /// </summary>
        public static string EC_DMX_INITIALIZE_DESCRIPTION
        {
            get
            {
                return Singleton.GetString("EC_DMX_INITIALIZE_DESCRIPTION");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die EC_LMC_INITIALIZE_NAME ähnelt.
        /// </summary>
        public static string EC_LMC_INITIALIZE_NAME
        {
            get
            {
                return Singleton.GetString("EC_LMC_INITIALIZE_NAME");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die EC_LMC_INITIALIZE_DESCRIPTION ähnelt.
        /// </summary>
        public static string EC_LMC_INITIALIZE_DESCRIPTION
        {
            get
            {
                return Singleton.GetString("EC_LMC_INITIALIZE_DESCRIPTION");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die EC_LMC_SYMBOL_NUMBER_FILE_PATH_NAME ähnelt.
        /// </summary>
        public static string EC_LMC_SYMBOL_NUMBER_FILE_PATH_NAME
        {
            get
            {
                return Singleton.GetString("EC_LMC_SYMBOL_NUMBER_FILE_PATH_NAME");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die PEN_CREATE_MAIL_AFTER_SEND_DELAY_NAME ähnelt.
        /// </summary>
        public static string PEN_CREATE_MAIL_AFTER_SEND_DELAY_NAME
        {
            get
            {
                return Singleton.GetString("PEN_CREATE_MAIL_AFTER_SEND_DELAY_NAME");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die PED_CREATE_MAIL_AFTER_SEND_DELAY_HELP ähnelt.
        /// </summary>
        public static string PED_CREATE_MAIL_AFTER_SEND_DELAY_HELP
        {
            get
            {
                return Singleton.GetString("PED_CREATE_MAIL_AFTER_SEND_DELAY_HELP");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die EC_PG_VALUES ähnelt.
        /// </summary>
        public static string EC_PG_VALUES
        {
            get
            {
                return Singleton.GetString("EC_PG_VALUES");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die EC_PG_IMPULSES ähnelt.
        /// </summary>
        public static string EC_PG_IMPULSES
        {
            get
            {
                return Singleton.GetString("EC_PG_IMPULSES");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die EC_PG_AUTOSTART_NAME ähnelt.
        /// </summary>
        public static string EC_PG_AUTOSTART_NAME
        {
            get
            {
                return Singleton.GetString("EC_PG_AUTOSTART_NAME");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die EC_PG_AUTOSTART_DESCRIPTION ähnelt.
        /// </summary>
        public static string EC_PG_AUTOSTART_DESCRIPTION
        {
            get
            {
                return Singleton.GetString("EC_PG_AUTOSTART_DESCRIPTION");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die EC_PC_COMPILER_STATE_NAME ähnelt.
        /// </summary>
        public static string EC_PC_COMPILER_STATE_NAME
        {
            get
            {
                return Singleton.GetString("EC_PC_COMPILER_STATE_NAME");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die EC_PC_COMPILER_STATE_DESCRIPTION ähnelt.
        /// </summary>
        public static string EC_PC_COMPILER_STATE_DESCRIPTION
        {
            get
            {
                return Singleton.GetString("EC_PC_COMPILER_STATE_DESCRIPTION");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die EC_PC_COMPILER_STATE_OK ähnelt.
        /// </summary>
        public static string EC_PC_COMPILER_STATE_OK
        {
            get
            {
                return Singleton.GetString("EC_PC_COMPILER_STATE_OK");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die EC_PC_COMPILER_STATE_FAILURE ähnelt.
        /// </summary>
        public static string EC_PC_COMPILER_STATE_FAILURE
        {
            get
            {
                return Singleton.GetString("EC_PC_COMPILER_STATE_FAILURE");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die EC_PC_COMPILER_STATE_LOGIC_NAME ähnelt.
        /// </summary>
        public static string EC_PC_COMPILER_STATE_LOGIC_NAME
        {
            get
            {
                return Singleton.GetString("EC_PC_COMPILER_STATE_LOGIC_NAME");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die EC_PC_COMPILER_STATE_LOGIC_DESCRIPTION ähnelt.
        /// </summary>
        public static string EC_PC_COMPILER_STATE_LOGIC_DESCRIPTION
        {
            get
            {
                return Singleton.GetString("EC_PC_COMPILER_STATE_LOGIC_DESCRIPTION");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die EC_PC_COMPILER_STATE_FAILURE_BOOL ähnelt.
        /// </summary>
        public static string EC_PC_COMPILER_STATE_FAILURE_BOOL
        {
            get
            {
                return Singleton.GetString("EC_PC_COMPILER_STATE_FAILURE_BOOL");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die EC_PC_COMPILER_STATE_FAILURE_VALUE ähnelt.
        /// </summary>
        public static string EC_PC_COMPILER_STATE_FAILURE_VALUE
        {
            get
            {
                return Singleton.GetString("EC_PC_COMPILER_STATE_FAILURE_VALUE");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die EC_AC_IMPORT_MSG_CSV_RUNTIME_OUTPUT_CONFIGURATION_DIFFERENT ähnelt.
        /// </summary>
        public static string EC_AC_IMPORT_MSG_CSV_RUNTIME_OUTPUT_CONFIGURATION_DIFFERENT
        {
            get
            {
                return Singleton.GetString("EC_AC_IMPORT_MSG_CSV_RUNTIME_OUTPUT_CONFIGURATION_DIFFERENT");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die MSG_ERROR_IMPORT_OPC_DATAPOINTS ähnelt.
        /// </summary>
        public static string MSG_ERROR_IMPORT_OPC_DATAPOINTS
        {
            get
            {
                return Singleton.GetString("MSG_ERROR_IMPORT_OPC_DATAPOINTS");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die EC_SONOS_IP_DESCRIPTION ähnelt.
        /// </summary>
        public static string EC_SONOS_IP_DESCRIPTION
        {
            get
            {
                return Singleton.GetString("EC_SONOS_IP_DESCRIPTION");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die EC_SONOS_PORT_DESCRIPTION ähnelt.
        /// </summary>
        public static string EC_SONOS_PORT_DESCRIPTION
        {
            get
            {
                return Singleton.GetString("EC_SONOS_PORT_DESCRIPTION");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die EC_SONOS_DRIVER_ACTIVE_NAME ähnelt.
        /// </summary>
        public static string EC_SONOS_DRIVER_ACTIVE_NAME
        {
            get
            {
                return Singleton.GetString("EC_SONOS_DRIVER_ACTIVE_NAME");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die EC_SONOS_DRIVER_ACTIVE_DESCRIPTION ähnelt.
        /// </summary>
        public static string EC_SONOS_DRIVER_ACTIVE_DESCRIPTION
        {
            get
            {
                return Singleton.GetString("EC_SONOS_DRIVER_ACTIVE_DESCRIPTION");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die EC_DMX_DRIVER_ACTIVE_NAME ähnelt.
        /// </summary>
        public static string EC_DMX_DRIVER_ACTIVE_NAME
        {
            get
            {
                return Singleton.GetString("EC_DMX_DRIVER_ACTIVE_NAME");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die EC_DMX_DRIVER_ACTIVE_DESCRIPTION ähnelt.
        /// </summary>
        public static string EC_DMX_DRIVER_ACTIVE_DESCRIPTION
        {
            get
            {
                return Singleton.GetString("EC_DMX_DRIVER_ACTIVE_DESCRIPTION");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die EC_DMX_DRIVER_TYPE_NAME ähnelt.
        /// </summary>
        public static string EC_DMX_DRIVER_TYPE_NAME
        {
            get
            {
                return Singleton.GetString("EC_DMX_DRIVER_TYPE_NAME");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die EC_DMX_DRIVER_TYPE_DESCRIPTION ähnelt.
        /// </summary>
        public static string EC_DMX_DRIVER_TYPE_DESCRIPTION
        {
            get
            {
                return Singleton.GetString("EC_DMX_DRIVER_TYPE_DESCRIPTION");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die EC_DMX_COM_PORT_NAME ähnelt.
        /// </summary>
        public static string EC_DMX_COM_PORT_NAME
        {
            get
            {
                return Singleton.GetString("EC_DMX_COM_PORT_NAME");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die EC_DMX_COM_PORT_DESCRIPTION ähnelt.
        /// </summary>
        public static string EC_DMX_COM_PORT_DESCRIPTION
        {
            get
            {
                return Singleton.GetString("EC_DMX_COM_PORT_DESCRIPTION");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die EC_DMX_IP_ADDR_NAME ähnelt.
        /// </summary>
        public static string EC_DMX_IP_ADDR_NAME
        {
            get
            {
                return Singleton.GetString("EC_DMX_IP_ADDR_NAME");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die EC_DMX_IP_ADDR_DESCRIPTION ähnelt.
        /// </summary>
        public static string EC_DMX_IP_ADDR_DESCRIPTION
        {
            get
            {
                return Singleton.GetString("EC_DMX_IP_ADDR_DESCRIPTION");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die EC_DMX_UDP_PORT_NAME ähnelt.
        /// </summary>
        public static string EC_DMX_UDP_PORT_NAME
        {
            get
            {
                return Singleton.GetString("EC_DMX_UDP_PORT_NAME");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die EC_DMX_UDP_PORT_DESCRIPTION ähnelt.
        /// </summary>
        public static string EC_DMX_UDP_PORT_DESCRIPTION
        {
            get
            {
                return Singleton.GetString("EC_DMX_UDP_PORT_DESCRIPTION");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die EC_DMX_UNIVERSE_NAME ähnelt.
        /// </summary>
        public static string EC_DMX_UNIVERSE_NAME
        {
            get
            {
                return Singleton.GetString("EC_DMX_UNIVERSE_NAME");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die EC_DMX_UNIVERSE_DESCRIPTION ähnelt.
        /// </summary>
        public static string EC_DMX_UNIVERSE_DESCRIPTION
        {
            get
            {
                return Singleton.GetString("EC_DMX_UNIVERSE_DESCRIPTION");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die EC_LMC_PORT_NAME ähnelt.
        /// </summary>
        public static string EC_LMC_PORT_NAME
        {
            get
            {
                return Singleton.GetString("EC_LMC_PORT_NAME");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die EC_LMC_PORT_DESCRIPTION ähnelt.
        /// </summary>
        public static string EC_LMC_PORT_DESCRIPTION
        {
            get
            {
                return Singleton.GetString("EC_LMC_PORT_DESCRIPTION");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die EC_LMC_OUT_DMX_STATE_NAME ähnelt.
        /// </summary>
        public static string EC_LMC_OUT_DMX_STATE_NAME
        {
            get
            {
                return Singleton.GetString("EC_LMC_OUT_DMX_STATE_NAME");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die EC_LMC_OUT_DMX_STATE_DESCRIPTION ähnelt.
        /// </summary>
        public static string EC_LMC_OUT_DMX_STATE_DESCRIPTION
        {
            get
            {
                return Singleton.GetString("EC_LMC_OUT_DMX_STATE_DESCRIPTION");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die EC_DMX_OUT_DMX_STATE_NAME ähnelt.
        /// </summary>
        public static string EC_DMX_OUT_DMX_STATE_NAME
        {
            get
            {
                return Singleton.GetString("EC_DMX_OUT_DMX_STATE_NAME");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die EC_DMX_OUT_DMX_STATE_DESCRIPTION ähnelt.
        /// </summary>
        public static string EC_DMX_OUT_DMX_STATE_DESCRIPTION
        {
            get
            {
                return Singleton.GetString("EC_DMX_OUT_DMX_STATE_DESCRIPTION");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die EC_DMX_OUT_OUTPUT_FOLDER_NAME ähnelt.
        /// </summary>
        public static string EC_DMX_OUT_OUTPUT_FOLDER_NAME
        {
            get
            {
                return Singleton.GetString("EC_DMX_OUT_OUTPUT_FOLDER_NAME");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die EC_DMX_OUT_OUTPUT_NAME ähnelt.
        /// </summary>
        public static string EC_DMX_OUT_OUTPUT_NAME
        {
            get
            {
                return Singleton.GetString("EC_DMX_OUT_OUTPUT_NAME");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die EC_AC_SP_NEXT_NAME ähnelt.
        /// </summary>
        public static string EC_AC_SP_NEXT_NAME
        {
            get
            {
                return Singleton.GetString("EC_AC_SP_NEXT_NAME");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die EC_AC_SP_PREVIOUS_NAME ähnelt.
        /// </summary>
        public static string EC_AC_SP_PREVIOUS_NAME
        {
            get
            {
                return Singleton.GetString("EC_AC_SP_PREVIOUS_NAME");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die EC_AC_SP_PLAY_RADIO_CHANNEL_NAME ähnelt.
        /// </summary>
        public static string EC_AC_SP_PLAY_RADIO_CHANNEL_NAME
        {
            get
            {
                return Singleton.GetString("EC_AC_SP_PLAY_RADIO_CHANNEL_NAME");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die EC_AC_SP_PLAY_MEDIA_FILE_NAME ähnelt.
        /// </summary>
        public static string EC_AC_SP_PLAY_MEDIA_FILE_NAME
        {
            get
            {
                return Singleton.GetString("EC_AC_SP_PLAY_MEDIA_FILE_NAME");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die EC_AC_SP_VOLUME_NAME ähnelt.
        /// </summary>
        public static string EC_AC_SP_VOLUME_NAME
        {
            get
            {
                return Singleton.GetString("EC_AC_SP_VOLUME_NAME");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die EC_AC_SP_VOLUME_UP_NAME ähnelt.
        /// </summary>
        public static string EC_AC_SP_VOLUME_UP_NAME
        {
            get
            {
                return Singleton.GetString("EC_AC_SP_VOLUME_UP_NAME");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die EC_AC_SP_VOLUME_DOWN_NAME ähnelt.
        /// </summary>
        public static string EC_AC_SP_VOLUME_DOWN_NAME
        {
            get
            {
                return Singleton.GetString("EC_AC_SP_VOLUME_DOWN_NAME");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die EC_AC_SP_PLAY_FROM_PLAYLIST_NAME ähnelt.
        /// </summary>
        public static string EC_AC_SP_PLAY_FROM_PLAYLIST_NAME
        {
            get
            {
                return Singleton.GetString("EC_AC_SP_PLAY_FROM_PLAYLIST_NAME");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die EC_AC_SP_ADD_TO_PLAYLIST_NAME ähnelt.
        /// </summary>
        public static string EC_AC_SP_ADD_TO_PLAYLIST_NAME
        {
            get
            {
                return Singleton.GetString("EC_AC_SP_ADD_TO_PLAYLIST_NAME");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die EC_AC_SP_CLEAR_PLAYLIST_NAME ähnelt.
        /// </summary>
        public static string EC_AC_SP_CLEAR_PLAYLIST_NAME
        {
            get
            {
                return Singleton.GetString("EC_AC_SP_CLEAR_PLAYLIST_NAME");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ENUM_PLOTTER_CHANNELTYPE_ANALOG ähnelt.
        /// </summary>
        public static string ENUM_PLOTTER_CHANNELTYPE_ANALOG
        {
            get
            {
                return Singleton.GetString("ENUM_PLOTTER_CHANNELTYPE_ANALOG");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ENUM_PLOTTER_CHANNELTYPE_DIGITAL ähnelt.
        /// </summary>
        public static string ENUM_PLOTTER_CHANNELTYPE_DIGITAL
        {
            get
            {
                return Singleton.GetString("ENUM_PLOTTER_CHANNELTYPE_DIGITAL");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ENUM_PLOTTER_CHANNELTYPE_MOVINGAVERAGE ähnelt.
        /// </summary>
        public static string ENUM_PLOTTER_FILTERTYPE_MOVINGAVERAGE
        {
            get
            {
                return Singleton.GetString("ENUM_PLOTTER_CHANNELTYPE_MOVINGAVERAGE");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ENUM_PLOTTER_FILTERTYPE_MOVINGAVERAGE_LINEARWEIGHTED ähnelt.
        /// </summary>
        public static string ENUM_PLOTTER_FILTERTYPE_MOVINGAVERAGE_LINEARWEIGHTED
        {
            get
            {
                return Singleton.GetString("ENUM_PLOTTER_FILTERTYPE_MOVINGAVERAGE_LINEARWEIGHTED");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ENUM_PLOTTER_FILTERTYPE_MOVINGAVERAGE_CUSTOMWEIGHTED ähnelt.
        /// </summary>
        public static string ENUM_PLOTTER_FILTERTYPE_MOVINGAVERAGE_CUSTOMWEIGHTED
        {
            get
            {
                return Singleton.GetString("ENUM_PLOTTER_FILTERTYPE_MOVINGAVERAGE_CUSTOMWEIGHTED");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ENUM_PLOTTER_FILTERTYPE_MOVINGMEDIAN ähnelt.
        /// </summary>
        public static string ENUM_PLOTTER_FILTERTYPE_MOVINGMEDIAN
        {
            get
            {
                return Singleton.GetString("ENUM_PLOTTER_FILTERTYPE_MOVINGMEDIAN");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ENUM_PLOTTER_FILTERTYPE_MOVINGAVERAGE_OF_MEDIANS ähnelt.
        /// </summary>
        public static string ENUM_PLOTTER_FILTERTYPE_MOVINGAVERAGE_OF_MEDIANS
        {
            get
            {
                return Singleton.GetString("ENUM_PLOTTER_FILTERTYPE_MOVINGAVERAGE_OF_MEDIANS");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ENUM_PLOTTER_FILTERTYPE_NONE ähnelt.
        /// </summary>
        public static string ENUM_PLOTTER_FILTERTYPE_NONE
        {
            get
            {
                return Singleton.GetString("ENUM_PLOTTER_FILTERTYPE_NONE");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die EC_BASIC_CHANNEL_NAME ähnelt.
        /// </summary>
        public static string EC_BASIC_CHANNEL_NAME
        {
            get
            {
                return Singleton.GetString("EC_BASIC_CHANNEL_NAME");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die SU_NAME ähnelt.
        /// </summary>
        public static string SU_NAME
        {
            get
            {
                return Singleton.GetString("SU_NAME");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die SU_CHECK ähnelt.
        /// </summary>
        public static string SU_CHECK
        {
            get
            {
                return Singleton.GetString("SU_CHECK");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ENUM_SERVERCHECKER_CONNECTIONTYPE_PING ähnelt.
        /// </summary>
        public static string ENUM_SERVERCHECKER_CONNECTIONTYPE_PING
        {
            get
            {
                return Singleton.GetString("ENUM_SERVERCHECKER_CONNECTIONTYPE_PING");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ENUM_SERVERCHECKER_CONNECTIONTYPE_TCP ähnelt.
        /// </summary>
        public static string ENUM_SERVERCHECKER_CONNECTIONTYPE_TCP
        {
            get
            {
                return Singleton.GetString("ENUM_SERVERCHECKER_CONNECTIONTYPE_TCP");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ENUM_SERVERCHECKER_CONNECTIONTYPE_HTTP ähnelt.
        /// </summary>
        public static string ENUM_SERVERCHECKER_CONNECTIONTYPE_HTTP
        {
            get
            {
                return Singleton.GetString("ENUM_SERVERCHECKER_CONNECTIONTYPE_HTTP");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ENUM_REDONEPRIORITY_NOTSELECTED ähnelt.
        /// </summary>
        public static string ENUM_REDONEPRIORITY_NOTSELECTED
        {
            get
            {
                return Singleton.GetString("ENUM_REDONEPRIORITY_NOTSELECTED");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ENUM_REDONEPRIORITY_STANDARD ähnelt.
        /// </summary>
        public static string ENUM_REDONEPRIORITY_STANDARD
        {
            get
            {
                return Singleton.GetString("ENUM_REDONEPRIORITY_STANDARD");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ENUM_REDONEPRIORITY_EMERGENCY ähnelt.
        /// </summary>
        public static string ENUM_REDONEPRIORITY_EMERGENCY
        {
            get
            {
                return Singleton.GetString("ENUM_REDONEPRIORITY_EMERGENCY");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ENUM_REDONEPRIORITY_VERYVERYHIGH ähnelt.
        /// </summary>
        public static string ENUM_REDONEPRIORITY_VERYVERYHIGH
        {
            get
            {
                return Singleton.GetString("ENUM_REDONEPRIORITY_VERYVERYHIGH");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ENUM_REDONEPRIORITY_VERYHIGH ähnelt.
        /// </summary>
        public static string ENUM_REDONEPRIORITY_VERYHIGH
        {
            get
            {
                return Singleton.GetString("ENUM_REDONEPRIORITY_VERYHIGH");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ENUM_REDONEPRIORITY_HIGH ähnelt.
        /// </summary>
        public static string ENUM_REDONEPRIORITY_HIGH
        {
            get
            {
                return Singleton.GetString("ENUM_REDONEPRIORITY_HIGH");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ENUM_REDONEPRIORITY_NORMAL ähnelt.
        /// </summary>
        public static string ENUM_REDONEPRIORITY_NORMAL
        {
            get
            {
                return Singleton.GetString("ENUM_REDONEPRIORITY_NORMAL");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ENUM_REDONEPRIORITY_LOW ähnelt.
        /// </summary>
        public static string ENUM_REDONEPRIORITY_LOW
        {
            get
            {
                return Singleton.GetString("ENUM_REDONEPRIORITY_LOW");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ENUM_REDONEPRIORITY_VERYLOW ähnelt.
        /// </summary>
        public static string ENUM_REDONEPRIORITY_VERYLOW
        {
            get
            {
                return Singleton.GetString("ENUM_REDONEPRIORITY_VERYLOW");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ENUM_REDONEPRIORITY_VERYVERYLOW ähnelt.
        /// </summary>
        public static string ENUM_REDONEPRIORITY_VERYVERYLOW
        {
            get
            {
                return Singleton.GetString("ENUM_REDONEPRIORITY_VERYVERYLOW");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ENUM_SYDEFENPRIORITY_LOWEST ähnelt.
        /// </summary>
        public static string ENUM_SYDEFENPRIORITY_LOWEST
        {
            get
            {
                return Singleton.GetString("ENUM_SYDEFENPRIORITY_LOWEST");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ENUM_SYDEFENPRIORITY_LOW ähnelt.
        /// </summary>
        public static string ENUM_SYDEFENPRIORITY_LOW
        {
            get
            {
                return Singleton.GetString("ENUM_SYDEFENPRIORITY_LOW");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ENUM_SYDEFENPRIORITY_NORMAL ähnelt.
        /// </summary>
        public static string ENUM_SYDEFENPRIORITY_NORMAL
        {
            get
            {
                return Singleton.GetString("ENUM_SYDEFENPRIORITY_NORMAL");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ENUM_SYDEFENPRIORITY_HIGH ähnelt.
        /// </summary>
        public static string ENUM_SYDEFENPRIORITY_HIGH
        {
            get
            {
                return Singleton.GetString("ENUM_SYDEFENPRIORITY_HIGH");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ENUM_SYDEFENPRIORITY_EMERGENCY ähnelt.
        /// </summary>
        public static string ENUM_SYDEFENPRIORITY_EMERGENCY
        {
            get
            {
                return Singleton.GetString("ENUM_SYDEFENPRIORITY_EMERGENCY");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ENUM_PUSHOVERPRIORITY_LOWEST ähnelt.
        /// </summary>
        public static string ENUM_PUSHOVERPRIORITY_LOWEST
        {
            get
            {
                return Singleton.GetString("ENUM_PUSHOVERPRIORITY_LOWEST");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ENUM_PUSHOVERPRIORITY_LOW ähnelt.
        /// </summary>
        public static string ENUM_PUSHOVERPRIORITY_LOW
        {
            get
            {
                return Singleton.GetString("ENUM_PUSHOVERPRIORITY_LOW");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ENUM_PUSHOVERPRIORITY_NORMAL ähnelt.
        /// </summary>
        public static string ENUM_PUSHOVERPRIORITY_NORMAL
        {
            get
            {
                return Singleton.GetString("ENUM_PUSHOVERPRIORITY_NORMAL");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ENUM_PUSHOVERPRIORITY_HIGH ähnelt.
        /// </summary>
        public static string ENUM_PUSHOVERPRIORITY_HIGH
        {
            get
            {
                return Singleton.GetString("ENUM_PUSHOVERPRIORITY_HIGH");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ENUM_PUSHOVERPRIORITY_EMERGENCY ähnelt.
        /// </summary>
        public static string ENUM_PUSHOVERPRIORITY_EMERGENCY
        {
            get
            {
                return Singleton.GetString("ENUM_PUSHOVERPRIORITY_EMERGENCY");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ENUM_PUSHNOTIFICATION_TRIGGER_ANY ähnelt.
        /// </summary>
        public static string ENUM_PUSHNOTIFICATION_TRIGGER_ANY
        {
            get
            {
                return Singleton.GetString("ENUM_PUSHNOTIFICATION_TRIGGER_ANY");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ENUM_PUSHNOTIFICATION_TRIGGER_ON ähnelt.
        /// </summary>
        public static string ENUM_PUSHNOTIFICATION_TRIGGER_ON
        {
            get
            {
                return Singleton.GetString("ENUM_PUSHNOTIFICATION_TRIGGER_ON");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ENUM_PUSHNOTIFICATION_TRIGGER_OFF ähnelt.
        /// </summary>
        public static string ENUM_PUSHNOTIFICATION_TRIGGER_OFF
        {
            get
            {
                return Singleton.GetString("ENUM_PUSHNOTIFICATION_TRIGGER_OFF");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ENUM_OPC_DEADBANDTYPE_NONE ähnelt.
        /// </summary>
        public static string ENUM_OPC_DEADBANDTYPE_NONE
        {
            get
            {
                return Singleton.GetString("ENUM_OPC_DEADBANDTYPE_NONE");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ENUM_OPC_DEADBANDTYPE_PERCENT ähnelt.
        /// </summary>
        public static string ENUM_OPC_DEADBANDTYPE_PERCENT
        {
            get
            {
                return Singleton.GetString("ENUM_OPC_DEADBANDTYPE_PERCENT");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ENUM_OPC_DEADBANDTYPE_ABSOLUTE ähnelt.
        /// </summary>
        public static string ENUM_OPC_DEADBANDTYPE_ABSOLUTE
        {
            get
            {
                return Singleton.GetString("ENUM_OPC_DEADBANDTYPE_ABSOLUTE");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ENUM_OPC_DATACHANGETRIGGER_STATUS ähnelt.
        /// </summary>
        public static string ENUM_OPC_DATACHANGETRIGGER_STATUS
        {
            get
            {
                return Singleton.GetString("ENUM_OPC_DATACHANGETRIGGER_STATUS");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ENUM_OPC_DATACHANGETRIGGER_STATUSVALUE ähnelt.
        /// </summary>
        public static string ENUM_OPC_DATACHANGETRIGGER_STATUSVALUE
        {
            get
            {
                return Singleton.GetString("ENUM_OPC_DATACHANGETRIGGER_STATUSVALUE");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ENUM_OPC_DATACHANGETRIGGER_STATUSVALUETIMESTAMP ähnelt.
        /// </summary>
        public static string ENUM_OPC_DATACHANGETRIGGER_STATUSVALUETIMESTAMP
        {
            get
            {
                return Singleton.GetString("ENUM_OPC_DATACHANGETRIGGER_STATUSVALUETIMESTAMP");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ENUM_PHILIPS_HUE_SENSOR_TYPE_TAP ähnelt.
        /// </summary>
        public static string ENUM_PHILIPS_HUE_SENSOR_TYPE_TAP
        {
            get
            {
                return Singleton.GetString("ENUM_PHILIPS_HUE_SENSOR_TYPE_TAP");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ENUM_PHILIPS_HUE_SENSOR_TYPE_DIMMSWITCH ähnelt.
        /// </summary>
        public static string ENUM_PHILIPS_HUE_SENSOR_TYPE_DIMMSWITCH
        {
            get
            {
                return Singleton.GetString("ENUM_PHILIPS_HUE_SENSOR_TYPE_DIMMSWITCH");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ENUM_PHILIPS_HUE_SENSOR_TYPE_UNSUPPORTED ähnelt.
        /// </summary>
        public static string ENUM_PHILIPS_HUE_SENSOR_TYPE_UNSUPPORTED
        {
            get
            {
                return Singleton.GetString("ENUM_PHILIPS_HUE_SENSOR_TYPE_UNSUPPORTED");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ENUM_PHILIPS_HUE_SENSOR_TYPE_ZHA ähnelt.
        /// </summary>
        public static string ENUM_PHILIPS_HUE_SENSOR_TYPE_ZHA
        {
            get
            {
                return Singleton.GetString("ENUM_PHILIPS_HUE_SENSOR_TYPE_ZHA");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ENUM_PHILIPS_HUE_SENSOR_TYPE_DAYLIGHT ähnelt.
        /// </summary>
        public static string ENUM_PHILIPS_HUE_SENSOR_TYPE_DAYLIGHT
        {
            get
            {
                return Singleton.GetString("ENUM_PHILIPS_HUE_SENSOR_TYPE_DAYLIGHT");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ENUM_PHILIPS_HUE_SENSOR_TYPE_CLIP_GENERIC_FLAG ähnelt.
        /// </summary>
        public static string ENUM_PHILIPS_HUE_SENSOR_TYPE_CLIP_GENERIC_FLAG
        {
            get
            {
                return Singleton.GetString("ENUM_PHILIPS_HUE_SENSOR_TYPE_CLIP_GENERIC_FLAG");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ENUM_PHILIPS_HUE_SENSOR_TYPE_CLIP_GENERIC_STATUS ähnelt.
        /// </summary>
        public static string ENUM_PHILIPS_HUE_SENSOR_TYPE_CLIP_GENERIC_STATUS
        {
            get
            {
                return Singleton.GetString("ENUM_PHILIPS_HUE_SENSOR_TYPE_CLIP_GENERIC_STATUS");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ENUM_PHILIPS_HUE_SENSOR_TYPE_CLIP_HUMIDITY ähnelt.
        /// </summary>
        public static string ENUM_PHILIPS_HUE_SENSOR_TYPE_CLIP_HUMIDITY
        {
            get
            {
                return Singleton.GetString("ENUM_PHILIPS_HUE_SENSOR_TYPE_CLIP_HUMIDITY");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ENUM_PHILIPS_HUE_SENSOR_TYPE_CLIP_LIGHTLEVEL ähnelt.
        /// </summary>
        public static string ENUM_PHILIPS_HUE_SENSOR_TYPE_CLIP_LIGHTLEVEL
        {
            get
            {
                return Singleton.GetString("ENUM_PHILIPS_HUE_SENSOR_TYPE_CLIP_LIGHTLEVEL");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ENUM_PHILIPS_HUE_SENSOR_TYPE_CLIP_OPENCLOSE ähnelt.
        /// </summary>
        public static string ENUM_PHILIPS_HUE_SENSOR_TYPE_CLIP_OPENCLOSE
        {
            get
            {
                return Singleton.GetString("ENUM_PHILIPS_HUE_SENSOR_TYPE_CLIP_OPENCLOSE");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ENUM_PHILIPS_HUE_SENSOR_TYPE_CLIP_PRESENCE ähnelt.
        /// </summary>
        public static string ENUM_PHILIPS_HUE_SENSOR_TYPE_CLIP_PRESENCE
        {
            get
            {
                return Singleton.GetString("ENUM_PHILIPS_HUE_SENSOR_TYPE_CLIP_PRESENCE");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ENUM_PHILIPS_HUE_SENSOR_TYPE_CLIP_TEMPERATURE ähnelt.
        /// </summary>
        public static string ENUM_PHILIPS_HUE_SENSOR_TYPE_CLIP_TEMPERATURE
        {
            get
            {
                return Singleton.GetString("ENUM_PHILIPS_HUE_SENSOR_TYPE_CLIP_TEMPERATURE");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ENUM_PHILIPS_HUE_SENSOR_TYPE_ZLL_LIGHTLEVEL ähnelt.
        /// </summary>
        public static string ENUM_PHILIPS_HUE_SENSOR_TYPE_ZLL_LIGHTLEVEL
        {
            get
            {
                return Singleton.GetString("ENUM_PHILIPS_HUE_SENSOR_TYPE_ZLL_LIGHTLEVEL");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ENUM_PHILIPS_HUE_SENSOR_TYPE_ZLL_PRESENCE ähnelt.
        /// </summary>
        public static string ENUM_PHILIPS_HUE_SENSOR_TYPE_ZLL_PRESENCE
        {
            get
            {
                return Singleton.GetString("ENUM_PHILIPS_HUE_SENSOR_TYPE_ZLL_PRESENCE");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ENUM_PHILIPS_HUE_SENSOR_TYPE_ZLL_TEMPERATURE ähnelt.
        /// </summary>
        public static string ENUM_PHILIPS_HUE_SENSOR_TYPE_ZLL_TEMPERATURE
        {
            get
            {
                return Singleton.GetString("ENUM_PHILIPS_HUE_SENSOR_TYPE_ZLL_TEMPERATURE");
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ENUM_LUTRON_COMPONENTTYPE_PANELBUTTON ähnelt.
        /// </summary>
        public static string ENUM_LUTRON_COMPONENTTYPE_PANELBUTTON
        {
            get
            {
                return Singleton.GetString("ENUM_LUTRON_COMPONENTTYPE_PANELBUTTON");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ENUM_LUTRON_COMPONENTTYPE_PANELLED ähnelt.
        /// </summary>
        public static string ENUM_LUTRON_COMPONENTTYPE_PANELLED
        {
            get
            {
                return Singleton.GetString("ENUM_LUTRON_COMPONENTTYPE_PANELLED");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ENUM_LUTRON_COMPONENTTYPE_UNKNOWN ähnelt.
        /// </summary>
        public static string ENUM_LUTRON_COMPONENTTYPE_UNKNOWN
        {
            get
            {
                return Singleton.GetString("ENUM_LUTRON_COMPONENTTYPE_UNKNOWN");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ENUM_OPC_IODIRECTION_READ ähnelt.
        /// </summary>
        public static string ENUM_OPC_IODIRECTION_READ
        {
            get
            {
                return Singleton.GetString("ENUM_OPC_IODIRECTION_READ");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ENUM_OPC_IODIRECTION_WRITE ähnelt.
        /// </summary>
        public static string ENUM_OPC_IODIRECTION_WRITE
        {
            get
            {
                return Singleton.GetString("ENUM_OPC_IODIRECTION_WRITE");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ENUM_OPC_IODIRECTION_READWRITE ähnelt.
        /// </summary>
        public static string ENUM_OPC_IODIRECTION_READWRITE
        {
            get
            {
                return Singleton.GetString("ENUM_OPC_IODIRECTION_READWRITE");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ENUM_OPC_IODIRECTION_UNKNOWN ähnelt.
        /// </summary>
        public static string ENUM_OPC_IODIRECTION_UNKNOWN
        {
            get
            {
                return Singleton.GetString("ENUM_OPC_IODIRECTION_UNKNOWN");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ENUM_OPC_DATATYPE_BOOL ähnelt.
        /// </summary>
        public static string ENUM_OPC_DATATYPE_BOOL
        {
            get
            {
                return Singleton.GetString("ENUM_OPC_DATATYPE_BOOL");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ENUM_OPC_DATATYPE_BYTE ähnelt.
        /// </summary>
        public static string ENUM_OPC_DATATYPE_BYTE
        {
            get
            {
                return Singleton.GetString("ENUM_OPC_DATATYPE_BYTE");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ENUM_OPC_DATATYPE_SBYTE ähnelt.
        /// </summary>
        public static string ENUM_OPC_DATATYPE_SBYTE
        {
            get
            {
                return Singleton.GetString("ENUM_OPC_DATATYPE_SBYTE");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ENUM_OPC_DATATYPE_UINT16 ähnelt.
        /// </summary>
        public static string ENUM_OPC_DATATYPE_UINT16
        {
            get
            {
                return Singleton.GetString("ENUM_OPC_DATATYPE_UINT16");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ENUM_OPC_DATATYPE_UINT32 ähnelt.
        /// </summary>
        public static string ENUM_OPC_DATATYPE_UINT32
        {
            get
            {
                return Singleton.GetString("ENUM_OPC_DATATYPE_UINT32");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ENUM_OPC_DATATYPE_UINT64 ähnelt.
        /// </summary>
        public static string ENUM_OPC_DATATYPE_UINT64
        {
            get
            {
                return Singleton.GetString("ENUM_OPC_DATATYPE_UINT64");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ENUM_OPC_DATATYPE_DECIMAL ähnelt.
        /// </summary>
        public static string ENUM_OPC_DATATYPE_DECIMAL
        {
            get
            {
                return Singleton.GetString("ENUM_OPC_DATATYPE_DECIMAL");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ENUM_OPC_DATATYPE_DATETIME ähnelt.
        /// </summary>
        public static string ENUM_OPC_DATATYPE_DATETIME
        {
            get
            {
                return Singleton.GetString("ENUM_OPC_DATATYPE_DATETIME");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ENUM_OPC_DATATYPE_INT16 ähnelt.
        /// </summary>
        public static string ENUM_OPC_DATATYPE_INT16
        {
            get
            {
                return Singleton.GetString("ENUM_OPC_DATATYPE_INT16");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ENUM_OPC_DATATYPE_INT32 ähnelt.
        /// </summary>
        public static string ENUM_OPC_DATATYPE_INT32
        {
            get
            {
                return Singleton.GetString("ENUM_OPC_DATATYPE_INT32");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ENUM_OPC_DATATYPE_INT64 ähnelt.
        /// </summary>
        public static string ENUM_OPC_DATATYPE_INT64
        {
            get
            {
                return Singleton.GetString("ENUM_OPC_DATATYPE_INT64");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ENUM_OPC_DATATYPE_FLOAT ähnelt.
        /// </summary>
        public static string ENUM_OPC_DATATYPE_FLOAT
        {
            get
            {
                return Singleton.GetString("ENUM_OPC_DATATYPE_FLOAT");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ENUM_OPC_DATATYPE_DOUBLE ähnelt.
        /// </summary>
        public static string ENUM_OPC_DATATYPE_DOUBLE
        {
            get
            {
                return Singleton.GetString("ENUM_OPC_DATATYPE_DOUBLE");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ENUM_OPC_DATATYPE_STRING ähnelt.
        /// </summary>
        public static string ENUM_OPC_DATATYPE_STRING
        {
            get
            {
                return Singleton.GetString("ENUM_OPC_DATATYPE_STRING");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ENUM_OPC_DATATYPE_OTHER ähnelt.
        /// </summary>
        public static string ENUM_OPC_DATATYPE_OTHER
        {
            get
            {
                return Singleton.GetString("ENUM_OPC_DATATYPE_OTHER");
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ENUM_SNMPAGENT_AUTHPROT_NONE ähnelt.
        /// </summary>
        public static string ENUM_SNMPAGENT_AUTHPROT_NONE
        {
            get
            {
                return Singleton.GetString("ENUM_SNMPAGENT_AUTHPROT_NONE");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ENUM_SNMPAGENT_AUTHPROT_MD5 ähnelt.
        /// </summary>
        public static string ENUM_SNMPAGENT_AUTHPROT_MD5
        {
            get
            {
                return Singleton.GetString("ENUM_SNMPAGENT_AUTHPROT_MD5");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ENUM_SNMPAGENT_AUTHPROT_SHA ähnelt.
        /// </summary>
        public static string ENUM_SNMPAGENT_AUTHPROT_SHA
        {
            get
            {
                return Singleton.GetString("ENUM_SNMPAGENT_AUTHPROT_SHA");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ENUM_SNMPAGENT_PRIVPROT_NONE ähnelt.
        /// </summary>
        public static string ENUM_SNMPAGENT_PRIVPROT_NONE
        {
            get
            {
                return Singleton.GetString("ENUM_SNMPAGENT_PRIVPROT_NONE");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ENUM_SNMPAGENT_PRIVPROT_AES128 ähnelt.
        /// </summary>
        public static string ENUM_SNMPAGENT_PRIVPROT_AES128
        {
            get
            {
                return Singleton.GetString("ENUM_SNMPAGENT_PRIVPROT_AES128");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ENUM_SNMPAGENT_PRIVPROT_AES192 ähnelt.
        /// </summary>
        public static string ENUM_SNMPAGENT_PRIVPROT_AES192
        {
            get
            {
                return Singleton.GetString("ENUM_SNMPAGENT_PRIVPROT_AES192");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ENUM_SNMPAGENT_PRIVPROT_AES256 ähnelt.
        /// </summary>
        public static string ENUM_SNMPAGENT_PRIVPROT_AES256
        {
            get
            {
                return Singleton.GetString("ENUM_SNMPAGENT_PRIVPROT_AES256");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ENUM_SNMPAGENT_PRIVPROT_DES ähnelt.
        /// </summary>
        public static string ENUM_SNMPAGENT_PRIVPROT_DES
        {
            get
            {
                return Singleton.GetString("ENUM_SNMPAGENT_PRIVPROT_DES");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ENUM_SNMPAGENT_PRIVPROT_TRIPLEDES ähnelt.
        /// </summary>
        public static string ENUM_SNMPAGENT_PRIVPROT_TRIPLEDES
        {
            get
            {
                return Singleton.GetString("ENUM_SNMPAGENT_PRIVPROT_TRIPLEDES");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ENUM_SNMPAGENT_VALUE_TYPE_STRING ähnelt.
        /// </summary>
        public static string ENUM_SNMPAGENT_VALUE_TYPE_STRING
        {
            get
            {
                return Singleton.GetString("ENUM_SNMPAGENT_VALUE_TYPE_STRING");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ENUM_SNMPAGENT_VALUE_TYPE_INT32 ähnelt.
        /// </summary>
        public static string ENUM_SNMPAGENT_VALUE_TYPE_INT32
        {
            get
            {
                return Singleton.GetString("ENUM_SNMPAGENT_VALUE_TYPE_INT32");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ENUM_SNMPAGENT_VALUE_TYPE_UINT32 ähnelt.
        /// </summary>
        public static string ENUM_SNMPAGENT_VALUE_TYPE_UINT32
        {
            get
            {
                return Singleton.GetString("ENUM_SNMPAGENT_VALUE_TYPE_UINT32");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ENUM_SNMPAGENT_VALUE_TYPE_UINT64 ähnelt.
        /// </summary>
        public static string ENUM_SNMPAGENT_VALUE_TYPE_UINT64
        {
            get
            {
                return Singleton.GetString("ENUM_SNMPAGENT_VALUE_TYPE_UINT64");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ENUM_SNMPAGENT_OBJECT_TYPE_IDENTIFIER ähnelt.
        /// </summary>
        public static string ENUM_SNMPAGENT_OBJECT_TYPE_IDENTIFIER
        {
            get
            {
                return Singleton.GetString("ENUM_SNMPAGENT_OBJECT_TYPE_IDENTIFIER");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ENUM_SNMPAGENT_OBJECT_TYPE_GROUP ähnelt.
        /// </summary>
        public static string ENUM_SNMPAGENT_OBJECT_TYPE_GROUP
        {
            get
            {
                return Singleton.GetString("ENUM_SNMPAGENT_OBJECT_TYPE_GROUP");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ENUM_SNMPAGENT_OBJECT_TYPE_NOTIFICATION ähnelt.
        /// </summary>
        public static string ENUM_SNMPAGENT_OBJECT_TYPE_NOTIFICATION
        {
            get
            {
                return Singleton.GetString("ENUM_SNMPAGENT_OBJECT_TYPE_NOTIFICATION");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ENUM_SNMPAGENT_OBJECT_TYPE_TABLE ähnelt.
        /// </summary>
        public static string ENUM_SNMPAGENT_OBJECT_TYPE_TABLE
        {
            get
            {
                return Singleton.GetString("ENUM_SNMPAGENT_OBJECT_TYPE_TABLE");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ENUM_SNMPAGENT_OBJECT_TYPE_TABLECOLUMN ähnelt.
        /// </summary>
        public static string ENUM_SNMPAGENT_OBJECT_TYPE_TABLECOLUMN
        {
            get
            {
                return Singleton.GetString("ENUM_SNMPAGENT_OBJECT_TYPE_TABLECOLUMN");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ENUM_SNMPAGENT_OBJECT_TYPE_TABLEENTRY ähnelt.
        /// </summary>
        public static string ENUM_SNMPAGENT_OBJECT_TYPE_TABLEENTRY
        {
            get
            {
                return Singleton.GetString("ENUM_SNMPAGENT_OBJECT_TYPE_TABLEENTRY");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ENUM_SNMPAGENT_OBJECT_TYPE_UNKNOWN ähnelt.
        /// </summary>
        public static string ENUM_SNMPAGENT_OBJECT_TYPE_UNKNOWN
        {
            get
            {
                return Singleton.GetString("ENUM_SNMPAGENT_OBJECT_TYPE_UNKNOWN");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ENUM_SNMPAGENT_OBJECT_TYPE_OBJECT ähnelt.
        /// </summary>
        public static string ENUM_SNMPAGENT_OBJECT_TYPE_OBJECT
        {
            get
            {
                return Singleton.GetString("ENUM_SNMPAGENT_OBJECT_TYPE_OBJECT");
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ENUM_SNMP_ACCESS_READ ähnelt.
        /// </summary>
        public static string ENUM_SNMP_ACCESS_READ
        {
            get
            {
                return Singleton.GetString("ENUM_SNMP_ACCESS_READ");
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ENUM_SNMP_ACCESS_WRITE ähnelt.
        /// </summary>
        public static string ENUM_SNMP_ACCESS_WRITE
        {
            get
            {
                return Singleton.GetString("ENUM_SNMP_ACCESS_WRITE");
            }
        }
    }
}
