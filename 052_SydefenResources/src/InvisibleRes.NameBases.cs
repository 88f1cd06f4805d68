/*
 * Supplies base-name strings as static read-only properties of InvisibleRes, each fetching from
 * Singleton the resource whose key equals the property's own name. Nothing is cached here: every
 * read calls Singleton.GetString again, so the value follows whatever culture or resource data
 * that lookup uses at that moment. Renaming a property does not change its key, so the literal and
 * the resource entry must be kept in step by hand.
 */
using System.Resources;

namespace Sydefen.Resources
{
	public partial class InvisibleRes
	{
		#region Accessors

		/// <summary>
		/// The key literal repeats the property name exactly; a typo in either the literal or the
		/// resource entry is not caught by the compiler and only shows up when the property is
		/// read.
		/// </summary>
		public static string PANASONICTV_CHANNEL_NAME_BASE
		{
			get { return Singleton.GetString("PANASONICTV_CHANNEL_NAME_BASE"); }
		}
		public static string MODBUS_DEVICE_NAME_BASE
		{
			get { return Singleton.GetString("MODBUS_DEVICE_NAME_BASE"); }
		}
		public static string SERIAL_CHANNEL_NAME_BASE
		{
			get { return Singleton.GetString("SERIAL_CHANNEL_NAME_BASE"); }
		}
		public static string CANBUS_CHANNEL_NAME_BASE
		{
			get { return Singleton.GetString("CANBUS_CHANNEL_NAME_BASE"); }
		}
		public static string PROFIBUS_CHANNEL_NAME_BASE
		{
			get { return Singleton.GetString("PROFIBUS_CHANNEL_NAME_BASE"); }
		}

		/// <summary>
		/// From here on the same lookup is written on one line per property; only the layout
		/// differs from the properties above.
		/// </summary>
		public static string CMS_CHANNEL_NAME_BASE { get { return Singleton.GetString("CMS_CHANNEL_NAME_BASE"); } }
		public static string ENERGYCOUNTER_CHANNEL_NAME_BASE { get { return Singleton.GetString("ENERGYCOUNTER_CHANNEL_NAME_BASE"); } }
		public static string M2M_CHANNEL_NAME_BASE { get { return Singleton.GetString("M2M_CHANNEL_NAME_BASE"); } }
		public static string TESLAENERGY_CHANNEL_NAME_BASE { get { return Singleton.GetString("TESLAENERGY_CHANNEL_NAME_BASE"); } }
		public static string FOLDERWATCH_CHANNEL_NAME_BASE { get { return Singleton.GetString("FOLDERWATCH_CHANNEL_NAME_BASE"); } }

		/// <summary>
		/// Each key below is a separate resource entry, so adding a property without adding its
		/// entry leaves the lookup with nothing to find for that name.
		/// </summary>
		public static string DALI_CHANNEL_NAME_BASE { get { return Singleton.GetString("DALI_CHANNEL_NAME_BASE"); } }
		public static string PRESENSESIMULATION_CHANNEL_NAME_BASE { get { return Singleton.GetString("PRESENSESIMULATION_CHANNEL_NAME_BASE"); } }
		public static string OPC_CHANNEL_NAME_BASE { get { return Singleton.GetString("OPC_CHANNEL_NAME_BASE"); } }
		public static string MULTIIO_CHANNEL_NAME_BASE { get { return Singleton.GetString("MULTIIO_CHANNEL_NAME_BASE"); } }
		public static string LIGHTSCENE_CHANNEL_NAME_BASE { get { return Singleton.GetString("LIGHTSCENE_CHANNEL_NAME_BASE"); } }
		public static string IRTRANS_CHANNEL_NAME_BASE { get { return Singleton.GetString("IRTRANS_CHANNEL_NAME_BASE"); } }
		public static string FIDELIO_CHANNEL_NAME_BASE { get { return Singleton.GetString("FIDELIO_CHANNEL_NAME_BASE"); } }
		public static string ESPASLAVE_CHANNEL_NAME_BASE { get { return Singleton.GetString("ESPASLAVE_CHANNEL_NAME_BASE"); } }

		/// <summary>
		/// Scanner keys come in several variants (EKEY, EVIS, SALTO, FEIG), each read from its own
		/// entry rather than sharing one base name.
		/// </summary>
		public static string EKEY_SCANNER_NAME_BASE { get { return Singleton.GetString("EKEY_SCANNER_NAME_BASE"); } }

		/// <summary>
		/// The four CIM keys share a prefix but cover site, device, channel and room separately, so
		/// each needs its own resource entry.
		/// </summary>
		public static string CIM_SITE_NAME_BASE { get { return Singleton.GetString("CIM_SITE_NAME_BASE"); } }
		public static string CIM_DEVICE_NAME_BASE { get { return Singleton.GetString("CIM_DEVICE_NAME_BASE"); } }
		public static string CIM_CHANNEL_NAME_BASE { get { return Singleton.GetString("CIM_CHANNEL_NAME_BASE"); } }
		public static string CIM_ROOM_NAME_BASE { get { return Singleton.GetString("CIM_ROOM_NAME_BASE"); } }
		/// <summary>
		/// TTN and CHIRP each have a profile key and a profile-field key, four entries in all.
		/// </summary>
		public static string TTN_PROFILE_FIELD_NAME_BASE { get { return Singleton.GetString("TTN_PROFILE_FIELD_NAME_BASE"); } }
		public static string TTN_PROFILE_NAME_BASE { get { return Singleton.GetString("TTN_PROFILE_NAME_BASE"); } }
		public static string CHIRP_PROFILE_FIELD_NAME_BASE { get { return Singleton.GetString("CHIRP_PROFILE_FIELD_NAME_BASE"); } }
		public static string CHIRP_PROFILE_NAME_BASE { get { return Singleton.GetString("CHIRP_PROFILE_NAME_BASE"); } }
		public static string LUA_CHANNEL_NAME_BASE { get { return Singleton.GetString("LUA_CHANNEL_NAME_BASE"); } }
		/// <summary>
		/// The MQTT client id, MQTT user, MQTT client channel and MQTT connection channel keys are
		/// all distinct entries.
		/// </summary>
		public static string MQTT_CLIENTID_NAME_BASE { get { return Singleton.GetString("MQTT_CLIENTID_NAME_BASE"); } }

		public static string LIGHTWARE_DEVICE_NAME_BASE { get { return Singleton.GetString("LIGHTWARE_DEVICE_NAME_BASE"); } }

		public static string MQTT_USER_NAME_BASE { get { return Singleton.GetString("MQTT_USER_NAME_BASE"); } }

		public static string MQTTCLIENT_CHANNEL_NAME_BASE { get { return Singleton.GetString("MQTTCLIENT_CHANNEL_NAME_BASE"); } }

		public static string MQTTCONNECTION_CHANNEL_NAME_BASE { get { return Singleton.GetString("MQTTCONNECTION_CHANNEL_NAME_BASE"); } }

		public static string TTN_CHANNEL_NAME_BASE { get { return Singleton.GetString("TTN_CHANNEL_NAME_BASE"); } }

		/// <summary>
		/// The key keeps the lowercase v of the property name, so it is looked up as written and
		/// stays separate from TTN_CHANNEL_NAME_BASE.
		/// </summary>
		public static string TTNv2_CHANNEL_NAME_BASE { get { return Singleton.GetString("TTNv2_CHANNEL_NAME_BASE"); } }
		public static string POWERSHADE_GROUP_NAME_BASE { get { return Singleton.GetString("POWERSHADE_GROUP_NAME_BASE"); } }
		public static string POWERSHADE_CHANNEL_NAME_BASE { get { return Singleton.GetString("POWERSHADE_CHANNEL_NAME_BASE"); } }

		/// <summary>
		/// User keys for EKEY, EVIS and FEIG are read from their own entries, separate from the
		/// scanner keys of the same prefix.
		/// </summary>
		public static string EKEY_USER_NAME_BASE { get { return Singleton.GetString("EKEY_USER_NAME_BASE"); } }

		public static string FIDELIOROOMINFO_MAPPING_NAME_BASE { get { return Singleton.GetString("FIDELIOROOMINFO_MAPPING_NAME_BASE"); } }

		public static string EVIS_SCANNER_NAME_BASE { get { return Singleton.GetString("EVIS_SCANNER_NAME_BASE"); } }
		public static string SALTO_SCANNER_NAME_BASE { get { return Singleton.GetString("SALTO_SCANNER_NAME_BASE"); } }

		public static string EVIS_USER_NAME_BASE { get { return Singleton.GetString("EVIS_USER_NAME_BASE"); } }

		public static string FEIG_SCANNER_NAME_BASE { get { return Singleton.GetString("FEIG_SCANNER_NAME_BASE"); } }

		public static string FEIG_USER_NAME_BASE { get { return Singleton.GetString("FEIG_USER_NAME_BASE"); } }

		/// <summary>
		/// FEIG has scanner, user and group keys, three entries in all.
		/// </summary>
		public static string FEIG_GROUP_NAME_BASE { get { return Singleton.GetString("FEIG_GROUP_NAME_BASE"); } }

		public static string PUSHNOTIFICATIONSENDER_CHANNEL_NAME_BASE { get { return Singleton.GetString("PUSHNOTIFICATIONSENDER_CHANNEL_NAME_BASE"); } }

		public static string SMS_CHANNEL_NAME_BASE { get { return Singleton.GetString("SMS_CHANNEL_NAME_BASE"); } }

		public static string SERVERCHECKER_CHANNEL_NAME_BASE { get { return Singleton.GetString("SERVERCHECKER_CHANNEL_NAME_BASE"); } }

		public static string DIGITALSTROM_CHANNEL_NAME_BASE { get { return Singleton.GetString("DIGITALSTROM_CHANNEL_NAME_BASE"); } }

		public static string VOXNET_ZONE_NAME_BASE { get { return Singleton.GetString("VOXNET_ZONE_NAME_BASE"); } }

        public static string LUTRON_COMPONENT_NAME_BASE { get { return Singleton.GetString("LUTRON_COMPONENT_NAME_BASE"); } }

        /// <summary>
        /// The lamp and sensor keys share the PHILIPS_HUE prefix but resolve to two separate
        /// entries.
        /// </summary>
        public static string PHILIPS_HUE_LAMP_NAME_BASE { get { return Singleton.GetString("PHILIPS_HUE_LAMP_NAME_BASE"); } }
        public static string PHILIPS_HUE_SENSOR_NAME_BASE { get { return Singleton.GetString("PHILIPS_HUE_SENSOR_NAME_BASE"); } }

        public static string FILELOGGER_CHANNEL_NAME_BASE { get { return Singleton.GetString("FILELOGGER_CHANNEL_NAME_BASE"); } }

		public static string IDTAGUSER_CHANNEL_NAME_BASE { get { return Singleton.GetString("IDTAGUSER_CHANNEL_NAME_BASE"); } }

        /// <summary>
        /// A new base name follows the same pattern: add the resource entry and a property of the
        /// same name whose literal matches it.
        /// </summary>
        public static string GLOBALCACHE_CHANNEL_NAME_BASE { get { return Singleton.GetString("GLOBALCACHE_CHANNEL_NAME_BASE"); } }

        #endregion  // Accessors
    }
}
