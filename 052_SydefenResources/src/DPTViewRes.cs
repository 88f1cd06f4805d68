/*
 * Exposes localized label strings for the datapoint views through static read-only properties and
 * one method that takes a key. All of them go through the lazily created Singleton
 * ResourceManager, which reads the manifest resource named Sydefen.Resources.DPTViewRes from the
 * assembly that holds this class. Each call resolves its key against the calling thread's current
 * UI culture at that moment, falling back to parent cultures and then to the neutral resources.
 * The one static ResourceManager field is the only shared state. No call order is required,
 * because the first read of any label creates the manager.
 */
namespace Sydefen.Resources
{
    /// <summary>
    /// Static accessors for the label strings of the datapoint views. Each property looks up a key
    /// of the same spelling in the embedded "Sydefen.Resources.DPTViewRes" table, so renaming a
    /// property does not rename its key. The key string inside the getter is what must match an
    /// entry in the resource file. Labels are fetched anew on every read rather than cached here,
    /// so a change of UI culture between reads shows up in the next label.
    /// </summary>
    public class DPTViewRes
    {
        /// <summary>
        /// Backing field for Singleton. It stays null until the first label or GetString call, then
        /// holds one ResourceManager for the rest of the process, since nothing in this class
        /// assigns it again after creation.
        /// </summary>
        private static System.Resources.ResourceManager _DPTViewRes;

        /// <summary>
        /// Every member is static and this constructor sets nothing, so an instance carries no
        /// state. Callers reach the labels through the type name, and creating an object gains
        /// nothing over that.
        /// </summary>
        public DPTViewRes()
        {
        }

        /// <summary>
        /// Besides backing every label property, the manager lets callers read keys that have no
        /// property here. They can also pass an explicit CultureInfo to
        /// ResourceManager.GetString(name, culture) instead of relying on the thread's current UI
        /// culture, for example to render one label in two languages side by side.
        /// </summary>
        public static System.Resources.ResourceManager Singleton
        {
            get
            {
                // The null check makes creation lazy, so the table is not touched until a label is
                // first read. Later reads reuse the same manager, which keeps its own cache of
                // resource sets per culture, so repeated lookups do not reload the embedded
                // stream.
                if (_DPTViewRes == null)
                {
                    // GetExecutingAssembly yields the assembly containing this getter's code. The
                    // neutral .resources stream and any culture satellite assemblies are therefore
                    // searched relative to this library, not relative to the assembly of whoever
                    // reads the label.
                    System.Reflection.Assembly _Assembly = System.Reflection.Assembly.GetExecutingAssembly();
                    // The base name must equal the embedded manifest resource name without the
                    // .resources suffix and without a culture. If no resources match it, the
                    // constructor still succeeds; the failure surfaces later as
                    // MissingManifestResourceException on the first GetString, not as a null
                    // label.
                    _DPTViewRes = new System.Resources.ResourceManager("Sydefen.Resources.DPTViewRes", _Assembly);
                }
                return _DPTViewRes;
            }
        }


        /// <summary>
        /// The text of the key.
        /// </summary>
        public static string GetString(string sKey)
        {
            // The key is passed straight through, so the lookup uses the current UI culture. A key
            // absent from every table in the fallback chain yields null, and a null key makes
            // ResourceManager throw ArgumentNullException. For example,
            // GetString("DPTVIEW_SPTYPE") returns the same text as the DPTVIEW_SPTYPE property.
            return Singleton.GetString(sKey);
        }

        public static string DPTVIEW_TESLA_CARNAME
        {
            // Worked case with CurrentUICulture set to de-AT: the manager tries the de-AT
            // satellite, then de, then the neutral table embedded in this assembly. It returns the
            // first entry found for this key. If none of the three holds it, the property returns
            // null.
            get { return Singleton.GetString("DPTVIEW_TESLA_CARNAME"); }
        }

        public static string DPTVIEW_TESLA_SPGROUP
        {
            // Like every getter here, this one performs the lookup on each read. Storing the
            // result in a field therefore freezes the label in whatever culture was current when
            // it was stored, and later culture switches will not reach that copy.
            get { return Singleton.GetString("DPTVIEW_TESLA_SPGROUP"); }
        }
		
		public static string DPTVIEW_VOXNET_RESOURCE_NAME
        {
            // Name, id and type are three separate keys, each resolved on its own. If the table
            // lacks one of them, only that label comes back null while the other two still resolve
            // normally.
            get { return Singleton.GetString("DPTVIEW_VOXNET_RESOURCE_NAME"); }
        }

        public static string DPTVIEW_VOXNET_RESOURCE_ID
        {
            get { return Singleton.GetString("DPTVIEW_VOXNET_RESOURCE_ID"); }
        }

        public static string DPTVIEW_VOXNET_RESOURCE_TYPE
        {
            get { return Singleton.GetString("DPTVIEW_VOXNET_RESOURCE_TYPE"); }
        }
		
		/// <summary>
		/// The player and group labels come as name and id pairs under separate keys. Because every
		/// key is a plain string literal, swapping the literals between two getters would swap the
		/// headings without any compile error or runtime exception.
		/// </summary>
		public static string DPTVIEW_DENONHEOS_PLAYERNAME
        {
            get { return Singleton.GetString("DPTVIEW_DENONHEOS_PLAYERNAME"); }
        }

        public static string DPTVIEW_DENONHEOS_PLAYERID
        {
            get { return Singleton.GetString("DPTVIEW_DENONHEOS_PLAYERID"); }
        }

        public static string DPTVIEW_DENONHEOS_GROUPNAME
        {
            get { return Singleton.GetString("DPTVIEW_DENONHEOS_GROUPNAME"); }
        }

        public static string DPTVIEW_DENONHEOS_GROUPID
        {
            get { return Singleton.GetString("DPTVIEW_DENONHEOS_GROUPID"); }
        }

        /// <summary>
        /// This type label ends in SPTYPE like keys of other prefixes, but it is a distinct entry.
        /// The table can word it differently per prefix, and a missing entry here is not filled
        /// from any other SPTYPE key.
        /// </summary>
        public static string DPTVIEW_DENONHEOS_SPTYPE
        {
            get { return Singleton.GetString("DPTVIEW_DENONHEOS_SPTYPE"); }
        }

		public static string DPTVIEW_FROGBLUE_SPTYPE
        {
            // This SPTYPE getter comes ahead of the other keys of its prefix. The order of getters
            // in the class has no effect on lookup, which matches by key string only.
            get { return Singleton.GetString("DPTVIEW_FROGBLUE_SPTYPE"); }
        }
        public static string DPTVIEW_FROGBLUE_NAME
        {
            get { return Singleton.GetString("DPTVIEW_FROGBLUE_NAME"); }
        }

        public static string DPTVIEW_FROGBLUE_TYPE
        {
            get { return Singleton.GetString("DPTVIEW_FROGBLUE_TYPE"); }
        }

        public static string DPTVIEW_FROGBLUE_ADDRESS
        {
            get { return Singleton.GetString("DPTVIEW_FROGBLUE_ADDRESS"); }
        }

        public static string DPTVIEW_FROGBLUE_ROOM
        {
            get { return Singleton.GetString("DPTVIEW_FROGBLUE_ROOM"); }
        }

        /// <summary>
        /// This is an unprefixed label not tied to any device group. It is read the same way as the
        /// rest: one lookup in the current culture per access.
        /// </summary>
        public static string DPTVIEW_NO_GROUPING
        {
            get { return Singleton.GetString("DPTVIEW_NO_GROUPING"); }
        }

        public static string DPTVIEW_NAME_NAME
        {
            // DPTVIEW_NAME_NAME and DPTVIEW_FULL_NAME are separate keys. Reading one never falls
            // back to the other when its entry is missing, because ResourceManager has no notion
            // of related keys; fallback runs only along the culture chain.
            get { return Singleton.GetString("DPTVIEW_NAME_NAME"); }
        }

        public static string DPTVIEW_FULL_NAME
        {
            get { return Singleton.GetString("DPTVIEW_FULL_NAME"); }
        }

        public static string DPTVIEW_SP_NAME
        {
            // Like the other generic labels in this run, this key has no device prefix. The
            // group-specific keys ending in SP_TYPE or SPTYPE are separate entries and do not
            // inherit its text when they are absent.
            get { return Singleton.GetString("DPTVIEW_SP_NAME"); }
        }

        public static string DPTVIEW_TYPE_NAME
        {
            get { return Singleton.GetString("DPTVIEW_TYPE_NAME"); }
        }

        /// <summary>
        /// CYTEZA labels. Group address and physical address are separate columns; the main, middle
        /// and sub group labels name the three levels of a group address. Range, line and device
        /// name the three levels of a physical address.
        /// </summary>
        public static string DPTVIEW_CYTEZA_GROUP_ADDRESS_NAME
        {
            get { return Singleton.GetString("DPTVIEW_CYTEZA_GROUP_ADDRESS_NAME"); }
        }
		
		public static string DPTVIEW_CYTEZA_PHYSICAL_ADDRESS_NAME
        {
            get { return Singleton.GetString("DPTVIEW_CYTEZA_PHYSICAL_ADDRESS_NAME"); }
        }


        public static string DPTVIEW_CYTEZA_OBJECT_NAME
        {
            get { return Singleton.GetString("DPTVIEW_CYTEZA_OBJECT_NAME"); }
        }

        /// <summary>
        /// Fallback works key by key. A culture table that translates only some of these labels
        /// shows the rest in the neutral text, so one view can mix two languages while a
        /// translation is incomplete.
        /// </summary>
        public static string DPTVIEW_CYTEZA_PRIORITY_NAME
        {
            get { return Singleton.GetString("DPTVIEW_CYTEZA_PRIORITY_NAME"); }
        }
        public static string DPTVIEW_CYTEZA_READABLE_NAME
        {
            // Like its neighbours, this label is resolved through the same manager on each read.
            // Nothing here validates or trims the returned text.
            get { return Singleton.GetString("DPTVIEW_CYTEZA_READABLE_NAME"); }
        }
        public static string DPTVIEW_CYTEZA_BUILDING_NAME
        {
            get { return Singleton.GetString("DPTVIEW_CYTEZA_BUILDING_NAME"); }
        }

        /// <summary>
        /// Label for the name attached to a group address, distinct from
        /// DPTVIEW_CYTEZA_GROUP_ADDRESS_NAME, which labels the address itself. Both keys must stay
        /// distinct in the table.
        /// </summary>
        public static string DPTVIEW_CYTEZA_GROUP_ADDRESS_NAME_NAME
        {
            get { return Singleton.GetString("DPTVIEW_CYTEZA_GROUP_ADDRESS_NAME_NAME"); }
        }
        public static string DPTVIEW_CYTEZA_MAIN_GROUP_NAME
        {
            get { return Singleton.GetString("DPTVIEW_CYTEZA_MAIN_GROUP_NAME"); }
        }
        public static string DPTVIEW_CYTEZA_MIDDLE_GROUP_NAME
        {
            get { return Singleton.GetString("DPTVIEW_CYTEZA_MIDDLE_GROUP_NAME"); }
        }

        public static string DPTVIEW_CYTEZA_SUB_GROUP_NAME
        {
            get { return Singleton.GetString("DPTVIEW_CYTEZA_SUB_GROUP_NAME"); }
        }

        public static string DPTVIEW_CYTEZA_RANGE_NAME
        {
            get { return Singleton.GetString("DPTVIEW_CYTEZA_RANGE_NAME"); }
        }

        public static string DPTVIEW_CYTEZA_LINE_NAME
        {
            get { return Singleton.GetString("DPTVIEW_CYTEZA_LINE_NAME"); }
        }
        public static string DPTVIEW_CYTEZA_DEVICE_NAME
        {
            get { return Singleton.GetString("DPTVIEW_CYTEZA_DEVICE_NAME"); }
        }

        /// <summary>
        /// DEVICEOBJECT is one joined key, distinct from DPTVIEW_CYTEZA_DEVICE_NAME and
        /// DPTVIEW_CYTEZA_OBJECT_NAME. ResourceManager.IgnoreCase defaults to false, so the table
        /// entry must match this literal exactly, including case and the missing underscore.
        /// </summary>
        public static string DPTVIEW_CYTEZA_DEVICEOBJECT_NAME
        {
            get { return Singleton.GetString("DPTVIEW_CYTEZA_DEVICEOBJECT_NAME"); }
        }

        public static string DPTVIEW_EKEY_SERIAL
        {
            // An entry that exists but is empty yields an empty string. That differs from the null
            // returned for a missing key, so callers that test only for null will render a blank
            // heading in the first case.
            get { return Singleton.GetString("DPTVIEW_EKEY_SERIAL"); }
        }

        public static string DPTVIEW_EKEY_FINGER
        {
            get { return Singleton.GetString("DPTVIEW_EKEY_FINGER"); }
        }


        public static string DPTVIEW_SALTO_ENTITY_ID
        {
            // The entity keys and the SP type key of this prefix do not depend on one another. The
            // manager looks up each name separately in the resource set for the culture and then
            // walks the fallback chain for that name alone.
            get { return Singleton.GetString("DPTVIEW_SALTO_ENTITY_ID"); }
        }

        public static string DPTVIEW_SALTO_ENTITY_TYPE
        {
            get { return Singleton.GetString("DPTVIEW_SALTO_ENTITY_TYPE"); }
        }

        public static string DPTVIEW_SALTO_ENTITY_NAME
        {
            get { return Singleton.GetString("DPTVIEW_SALTO_ENTITY_NAME"); }
        }

        public static string DPTVIEW_SALTO_SP_TYPE
        {
            get { return Singleton.GetString("DPTVIEW_SALTO_SP_TYPE"); }
        }

        public static string DPTVIEW_FEIG_ADDRESS
        {
            // These labels are plain text with no format applied. Any address or port number shown
            // beside them is formatted by the caller, not by these getters.
            get { return Singleton.GetString("DPTVIEW_FEIG_ADDRESS"); }
        }

        public static string DPTVIEW_FEIG_PORT
        {
            get { return Singleton.GetString("DPTVIEW_FEIG_PORT"); }
        }
        public static string DPTVIEW_PROFIBUS_CHANNEL_NAME
        {
            // Channel name, rack, slot, data unit and register address follow as five separate
            // keys. No getter takes arguments, so a table entry containing a placeholder such as
            // {0} comes back with the placeholder unfilled.
            get { return Singleton.GetString("DPTVIEW_PROFIBUS_CHANNEL_NAME"); }
        }

        public static string DPTVIEW_PROFIBUS_RACK
        {
            get { return Singleton.GetString("DPTVIEW_PROFIBUS_RACK"); }
        }
        public static string DPTVIEW_PROFIBUS_SLOT
        {
            get { return Singleton.GetString("DPTVIEW_PROFIBUS_SLOT"); }
        }
        public static string DPTVIEW_PROFIBUS_DATAUNIT
        {
            get { return Singleton.GetString("DPTVIEW_PROFIBUS_DATAUNIT"); }
        }

        public static string DPTVIEW_PROFIBUS_REGISTERADDRESS
        {
            get { return Singleton.GetString("DPTVIEW_PROFIBUS_REGISTERADDRESS"); }
        }
        public static string DPTVIEW_LUTRON_COMPONENT_NAME
        {
            // Component name and component type are two lookups. A view that shows both headings
            // calls the manager twice, once per getter.
            get { return Singleton.GetString("DPTVIEW_LUTRON_COMPONENT_NAME"); }
        }
        public static string DPTVIEW_LUTRON_COMPONENT_TYPE
        {
            get { return Singleton.GetString("DPTVIEW_LUTRON_COMPONENT_TYPE"); }
        }

        public static string DPTVIEW_CAN_MESSAGE_NAME
        {
            // The message name and the id keys share their prefix but are independent entries.
            // Each can be translated, or left missing, without affecting the other.
            get { return Singleton.GetString("DPTVIEW_CAN_MESSAGE_NAME"); }
        }
		public static string DPTVIEW_CAN_ID
        {
            get { return Singleton.GetString("DPTVIEW_CAN_ID"); }
        }
        public static string DPTVIEW_ESPA_GROUP
        {
            // These group, SP type and number keys are separate from the ESPAMASTER keys below.
            // The shared leading letters do not link them, because lookup compares the whole key
            // string.
            get { return Singleton.GetString("DPTVIEW_ESPA_GROUP"); }
        }
        public static string DPTVIEW_ESPA_SPTYPE
        {
            get { return Singleton.GetString("DPTVIEW_ESPA_SPTYPE"); }
        }
        public static string DPTVIEW_ESPA_NUMBER
        {
            get { return Singleton.GetString("DPTVIEW_ESPA_NUMBER"); }
        }

        public static string DPTVIEW_ESPAMASTER_ADDRESS
        {
            // Address, slave and SP type form this prefix's set. Each getter reads only its own
            // literal, so renaming an entry in the table requires editing exactly the one matching
            // getter.
            get { return Singleton.GetString("DPTVIEW_ESPAMASTER_ADDRESS"); }
        }
        public static string DPTVIEW_ESPAMASTER_SLAVE
        {
            get { return Singleton.GetString("DPTVIEW_ESPAMASTER_SLAVE"); }
        }

        public static string DPTVIEW_ESPAMASTER_SPTYPE
        {
            get { return Singleton.GetString("DPTVIEW_ESPAMASTER_SPTYPE"); }
        }

        public static string DPTVIEW_PUSH_NOTIFICATION_PRIORITY
        {
            // Priority, message and recipient are label texts only. These getters return headings
            // and carry no notification data of their own.
            get { return Singleton.GetString("DPTVIEW_PUSH_NOTIFICATION_PRIORITY"); }
        }
        public static string DPTVIEW_PUSH_NOTIFICATION_MESSAGE
        {
            get { return Singleton.GetString("DPTVIEW_PUSH_NOTIFICATION_MESSAGE"); }
        }
        public static string DPTVIEW_PUSH_NOTIFICATION_RECIPIENT
        {
            get { return Singleton.GetString("DPTVIEW_PUSH_NOTIFICATION_RECIPIENT"); }
        }
        public static string DPTVIEW_ZWAVE_NAME
        {
            // There are six keys for this prefix, from name through type. SPTYPE and TYPE are
            // separate entries, so both must be present in the table for both labels to resolve.
            get { return Singleton.GetString("DPTVIEW_ZWAVE_NAME"); }
        }
        public static string DPTVIEW_ZWAVE_SECTION
        {
            get { return Singleton.GetString("DPTVIEW_ZWAVE_SECTION"); }
        }
        public static string DPTVIEW_ZWAVE_ROOM
        {
            get { return Singleton.GetString("DPTVIEW_ZWAVE_ROOM"); }
        }
        public static string DPTVIEW_ZWAVE_ID
        {
            get { return Singleton.GetString("DPTVIEW_ZWAVE_ID"); }
        }
        public static string DPTVIEW_ZWAVE_SPTYPE
        {
            get { return Singleton.GetString("DPTVIEW_ZWAVE_SPTYPE"); }
        }
        public static string DPTVIEW_ZWAVE_TYPE
        {
            get { return Singleton.GetString("DPTVIEW_ZWAVE_TYPE"); }
        }

        public static string DPTVIEW_NETATMO_DEVICENAME
        {
            // Device name and device type are two independent lookups. A missing device type entry
            // leaves the name label unaffected.
            get { return Singleton.GetString("DPTVIEW_NETATMO_DEVICENAME"); }
        }
        public static string DPTVIEW_NETATMO_DEVICETYPE
        {
            get { return Singleton.GetString("DPTVIEW_NETATMO_DEVICETYPE"); }
        }
        public static string DPTVIEW_ENOCEAN_DEVICENAME
        {
            get { return Singleton.GetString("DPTVIEW_ENOCEAN_DEVICENAME"); }
        }
        public static string DPTVIEW_ENOCEAN_DEVICEID
        {
            get { return Singleton.GetString("DPTVIEW_ENOCEAN_DEVICEID"); }
        }
        public static string DPTVIEW_ENOCEAN_EEP
        {
            // The EEP key is in capitals like every other key. Because matching is case-sensitive
            // by default, a table entry written in lower case would not be found, and this getter
            // would return null.
            get { return Singleton.GetString("DPTVIEW_ENOCEAN_EEP"); }
        }
        public static string DPTVIEW_ENOCEAN_SPTYPE
        {
            get { return Singleton.GetString("DPTVIEW_ENOCEAN_SPTYPE"); }
        }

        public static string DPTVIEW_PHILLIPSHUE_LIGHTNAME
        {
            // The light, sensor and group keys come in name and number pairs, and the scene uses a
            // name and id pair. Each pair costs two lookups, one per getter read.
            get { return Singleton.GetString("DPTVIEW_PHILLIPSHUE_LIGHTNAME"); }
        }
        public static string DPTVIEW_PHILLIPSHUE_LIGHTNUMBER
        {
            get { return Singleton.GetString("DPTVIEW_PHILLIPSHUE_LIGHTNUMBER"); }
        }
        public static string DPTVIEW_PHILLIPSHUE_SENSORNAME
        {
            get { return Singleton.GetString("DPTVIEW_PHILLIPSHUE_SENSORNAME"); }
        }
        public static string DPTVIEW_PHILLIPSHUE_SENSORNUMBER
        {
            get { return Singleton.GetString("DPTVIEW_PHILLIPSHUE_SENSORNUMBER"); }
        }
        public static string DPTVIEW_PHILLIPSHUE_GROUPNAME
        {
            get { return Singleton.GetString("DPTVIEW_PHILLIPSHUE_GROUPNAME"); }
        }
        public static string DPTVIEW_PHILLIPSHUE_GROUPNUMBER
        {
            get { return Singleton.GetString("DPTVIEW_PHILLIPSHUE_GROUPNUMBER"); }
        }
        public static string DPTVIEW_PHILLIPSHUE_SCENENAME
        {
            get { return Singleton.GetString("DPTVIEW_PHILLIPSHUE_SCENENAME"); }
        }
        public static string DPTVIEW_PHILLIPSHUE_SCENEID
        {
            get { return Singleton.GetString("DPTVIEW_PHILLIPSHUE_SCENEID"); }
        }
        public static string DPTVIEW_PHILLIPSHUE_DEVICETYPE
        {
            get { return Singleton.GetString("DPTVIEW_PHILLIPSHUE_DEVICETYPE"); }
        }

        public static string DPTVIEW_LOXONE_NAME
        {
            // Name, room, category and control type are four keys for this prefix. Each is
            // resolved in the current UI culture at the moment it is read.
            get { return Singleton.GetString("DPTVIEW_LOXONE_NAME"); }
        }
        public static string DPTVIEW_LOXONE_ROOM
        {
            get { return Singleton.GetString("DPTVIEW_LOXONE_ROOM"); }
        }
        public static string DPTVIEW_LOXONE_CATEGORY
        {
            get { return Singleton.GetString("DPTVIEW_LOXONE_CATEGORY"); }
        }
        public static string DPTVIEW_LOXONE_CONTROLTYPE
        {
            get { return Singleton.GetString("DPTVIEW_LOXONE_CONTROLTYPE"); }
        }

        public static string DPTVIEW_DALI_GATEWAY_NAME
        {
            // The gateway keys and the device type key are separate entries, so the gateway type
            // heading and the device type heading can be translated apart.
            get { return Singleton.GetString("DPTVIEW_DALI_GATEWAY_NAME"); }
        }
        public static string DPTVIEW_DALI_GATEWAY_TYPE
        {
            get { return Singleton.GetString("DPTVIEW_DALI_GATEWAY_TYPE"); }
        }
        public static string DPTVIEW_DALI_ADDRESS
        {
            get { return Singleton.GetString("DPTVIEW_DALI_ADDRESS"); }
        }
        public static string DPTVIEW_DALI_DEVICE_TYPE
        {
            get { return Singleton.GetString("DPTVIEW_DALI_DEVICE_TYPE"); }
        }

        public static string DPTVIEW_DALI_LUMINAIRE_MANUFACTURER_CODE
        {
            // Manufacturer code, description, floor, position and test group complete this prefix.
            // Each is an ordinary lookup with the same null-on-missing behaviour as the rest.
            get { return Singleton.GetString("DPTVIEW_DALI_LUMINAIRE_MANUFACTURER_CODE"); }
        }
        public static string DPTVIEW_DALI_DESCRIPTION
        {
            get { return Singleton.GetString("DPTVIEW_DALI_DESCRIPTION"); }
        }
        public static string DPTVIEW_DALI_FLOOR
        {
            get { return Singleton.GetString("DPTVIEW_DALI_FLOOR"); }
        }
        public static string DPTVIEW_DALI_POSITION
        {
            get { return Singleton.GetString("DPTVIEW_DALI_POSITION"); }
        }
        public static string DPTVIEW_DALI_TEST_GROUP
        {
            get { return Singleton.GetString("DPTVIEW_DALI_TEST_GROUP"); }
        }
        public static string DPTVIEW_SNMP_MIB_AGENT_OBJECTID
        {
            // Object id, trap object id, trap number, enterprise id and device class are five
            // keys. Adding a sixth label needs both a getter here and an entry in the neutral
            // table; without the entry, the new getter returns null in every culture.
            get { return Singleton.GetString("DPTVIEW_SNMP_MIB_AGENT_OBJECTID"); }
        }

        public static string DPTVIEW_SNMP_TRAP_OBJECTID
        {
            get { return Singleton.GetString("DPTVIEW_SNMP_TRAP_OBJECTID"); }
        }

        public static string DPTVIEW_SNMP_TRAP_NUMBER
        {
            get { return Singleton.GetString("DPTVIEW_SNMP_TRAP_NUMBER"); }
        }
        public static string DPTVIEW_SNMP_ENTERPRISEID
        {
            get { return Singleton.GetString("DPTVIEW_SNMP_ENTERPRISEID"); }
        }
        public static string DPTVIEW_SNMP_DEVICECLASS
        {
            get { return Singleton.GetString("DPTVIEW_SNMP_DEVICECLASS"); }
        }
        public static string DPTVIEW_BACNET_KEYNAME
        {
            // This prefix has seven keys, from key name to device id. OBJECTTYPE and SPTYPE are
            // distinct entries, and OBJECT_NAME is separate from KEYNAME, so none of them
            // substitutes for another.
            get { return Singleton.GetString("DPTVIEW_BACNET_KEYNAME"); }
        }

        public static string DPTVIEW_BACNET_OBJECT_NAME
        {
            get { return Singleton.GetString("DPTVIEW_BACNET_OBJECT_NAME"); }
        }

        public static string DPTVIEW_BACNET_OPTIONAL_DESCRIPTION
        {
            get { return Singleton.GetString("DPTVIEW_BACNET_OPTIONAL_DESCRIPTION"); }
        }
        public static string DPTVIEW_BACNET_OBJECT_INSTANCE
        {
            get { return Singleton.GetString("DPTVIEW_BACNET_OBJECT_INSTANCE"); }
        }
        public static string DPTVIEW_BACNET_SPTYPE
        {
            get { return Singleton.GetString("DPTVIEW_BACNET_SPTYPE"); }
        }
        public static string DPTVIEW_BACNET_OBJECTTYPE
        {
            get { return Singleton.GetString("DPTVIEW_BACNET_OBJECTTYPE"); }
        }

        public static string DPTVIEW_BACNET_DEVICE_ID
        {
            get { return Singleton.GetString("DPTVIEW_BACNET_DEVICE_ID"); }
        }

        public static string DPTVIEW_RAPIX_NAME
        {
            // Name and id, group name and group id, then type and SP type: six keys in three
            // pairs. Every getter performs one lookup.
            get { return Singleton.GetString("DPTVIEW_RAPIX_NAME"); }
        }

        public static string DPTVIEW_RAPIX_ID
        {
            get { return Singleton.GetString("DPTVIEW_RAPIX_ID"); }
        }

        public static string DPTVIEW_RAPIX_GROUP_NAME
        {
            get { return Singleton.GetString("DPTVIEW_RAPIX_GROUP_NAME"); }
        }
        public static string DPTVIEW_RAPIX_GROUP_ID
        {
            get { return Singleton.GetString("DPTVIEW_RAPIX_GROUP_ID"); }
        }
        public static string DPTVIEW_RAPIX_TYPE
        {
            get { return Singleton.GetString("DPTVIEW_RAPIX_TYPE"); }
        }
        public static string DPTVIEW_RAPIX_SPTYPE
        {
            get { return Singleton.GetString("DPTVIEW_RAPIX_SPTYPE"); }
        }
        public static string DPTVIEW_DIGITALSTROM_ZONE
        {
            // Zone and device each come with a separate id key, and group and SP type complete the
            // prefix. All six are resolved independently.
            get { return Singleton.GetString("DPTVIEW_DIGITALSTROM_ZONE"); }
        }
        public static string DPTVIEW_DIGITALSTROM_ZONE_ID
        {
            get { return Singleton.GetString("DPTVIEW_DIGITALSTROM_ZONE_ID"); }
        }
        public static string DPTVIEW_DIGITALSTROM_DEVICE
        {
            get { return Singleton.GetString("DPTVIEW_DIGITALSTROM_DEVICE"); }
        }
        public static string DPTVIEW_DIGITALSTROM_DEVICE_ID
        {
            get { return Singleton.GetString("DPTVIEW_DIGITALSTROM_DEVICE_ID"); }
        }
        public static string DPTVIEW_DIGITALSTROM_GROUP
        {
            get { return Singleton.GetString("DPTVIEW_DIGITALSTROM_GROUP"); }
        }
        public static string DPTVIEW_DIGITALSTROM_SPTYPE
        {
            get { return Singleton.GetString("DPTVIEW_DIGITALSTROM_SPTYPE"); }
        }

        public static string DPTVIEW_KEBA_HISTORY_ID
        {
            // This is a single key under its prefix. It is read like all the others, with no
            // grouping logic around it.
            get { return Singleton.GetString("DPTVIEW_KEBA_HISTORY_ID"); }
        }
        public static string DPTVIEW_KOUBACHI_CHANNEL_NAME
        {
            // Channel name, SP type, channel type, device id and plant id make up this prefix. The
            // channel type and SP type keys are different entries.
            get { return Singleton.GetString("DPTVIEW_KOUBACHI_CHANNEL_NAME"); }
        }
        public static string DPTVIEW_KOUBACHI_SPTYPE
        {
            get { return Singleton.GetString("DPTVIEW_KOUBACHI_SPTYPE"); }
        }
        public static string DPTVIEW_KOUBACHI_CHANNEL_TYPE
        {
            get { return Singleton.GetString("DPTVIEW_KOUBACHI_CHANNEL_TYPE"); }
        }
        public static string DPTVIEW_KOUBACHI_DEVICE_ID
        {
            get { return Singleton.GetString("DPTVIEW_KOUBACHI_DEVICE_ID"); }
        }
        public static string DPTVIEW_KOUBACHI_PLANT_ID
        {
            get { return Singleton.GetString("DPTVIEW_KOUBACHI_PLANT_ID"); }
        }
        public static string DPTVIEW_CMS_DEVICE_ID
        {
            // Device id, sensor id, group, channel name and SP type are five separate keys for
            // this prefix. Each returns null alone if its entry is absent.
            get { return Singleton.GetString("DPTVIEW_CMS_DEVICE_ID"); }
        }
        public static string DPTVIEW_CMS_SENSOR_ID
        {
            get { return Singleton.GetString("DPTVIEW_CMS_SENSOR_ID"); }
        }
        public static string DPTVIEW_CMS_GROUP
        {
            get { return Singleton.GetString("DPTVIEW_CMS_GROUP"); }
        }
        public static string DPTVIEW_CMS_CHANNEL_NAME
        {
            get { return Singleton.GetString("DPTVIEW_CMS_CHANNEL_NAME"); }
        }
        public static string DPTVIEW_CMS_SP_TYPE
        {
            get { return Singleton.GetString("DPTVIEW_CMS_SP_TYPE"); }
        }

        public static string DPTVIEW_ENERGYCOUNTER_GROUP
        {
            // Group, main power line, channel name and SP type are separate keys. The SP_TYPE
            // spelling here carries an underscore, unlike the SPTYPE keys of several other
            // prefixes, and must match the table exactly.
            get { return Singleton.GetString("DPTVIEW_ENERGYCOUNTER_GROUP"); }
        }

        public static string DPTVIEW_ENERGYCOUNTER_MAIN_POWER_LINE
        {
            get { return Singleton.GetString("DPTVIEW_ENERGYCOUNTER_MAIN_POWER_LINE"); }
        }

        public static string DPTVIEW_ENERGYCOUNTER_CHANNEL_NAME
        {
            get { return Singleton.GetString("DPTVIEW_ENERGYCOUNTER_CHANNEL_NAME"); }
        }

        public static string DPTVIEW_ENERGYCOUNTER_SP_TYPE
        {
            get { return Singleton.GetString("DPTVIEW_ENERGYCOUNTER_SP_TYPE"); }
        }

        public static string DPTVIEW_CHANNEL
        {
            // This unprefixed channel label is a different key from DPTVIEW_CHANNEL_NAME and from
            // every prefixed channel-name key. Each of them resolves only its own entry.
            get { return Singleton.GetString("DPTVIEW_CHANNEL"); }
        }
        public static string DPTVIEW_IRTRANS_ADDRESS
        {
            // Address, remote and command are three keys for this prefix, each fetched on every
            // read.
            get { return Singleton.GetString("DPTVIEW_IRTRANS_ADDRESS"); }
        }
        public static string DPTVIEW_IRTRANS_REMOTE
        {
            get { return Singleton.GetString("DPTVIEW_IRTRANS_REMOTE"); }
        }
        public static string DPTVIEW_IRTRANS_COMMAND
        {
            get { return Singleton.GetString("DPTVIEW_IRTRANS_COMMAND"); }
        }
        public static string DPTVIEW_CBUS_NW_NAME
        {
            // Network, application and group each come as a name key and an address key, making
            // six lookups in all for this prefix.
            get { return Singleton.GetString("DPTVIEW_CBUS_NW_NAME"); }
        }
        public static string DPTVIEW_CBUS_NW_ADDRESS
        {
            get { return Singleton.GetString("DPTVIEW_CBUS_NW_ADDRESS"); }
        }
        public static string DPTVIEW_CBUS_APP_NAME
        {
            get { return Singleton.GetString("DPTVIEW_CBUS_APP_NAME"); }
        }
        public static string DPTVIEW_CBUS_APP_ADDRESS
        {
            get { return Singleton.GetString("DPTVIEW_CBUS_APP_ADDRESS"); }
        }
        public static string DPTVIEW_CBUS_GRP_NAME
        {
            get { return Singleton.GetString("DPTVIEW_CBUS_GRP_NAME"); }
        }
        public static string DPTVIEW_CBUS_GRP_ADDRESS
        {
            get { return Singleton.GetString("DPTVIEW_CBUS_GRP_ADDRESS"); }
        }
        public static string DPTVIEW_SERVERCHECKER_TYPE
        {
            // This is a single type label for its prefix, resolved like the others with no extra
            // handling.
            get { return Singleton.GetString("DPTVIEW_SERVERCHECKER_TYPE"); }
        }
        public static string DPTVIEW_FIDELIO_ROOMNAME
        {
            // Room name, room number and SP type for this prefix; the room name and the room
            // number are separate keys.
            get { return Singleton.GetString("DPTVIEW_FIDELIO_ROOMNAME"); }
        }
        public static string DPTVIEW_FIDELIO_ROOMNUMBER
        {
            get { return Singleton.GetString("DPTVIEW_FIDELIO_ROOMNUMBER"); }
        }
        public static string DPTVIEW_FIDELIO_SPTYPE
        {
            get { return Singleton.GetString("DPTVIEW_FIDELIO_SPTYPE"); }
        }
        public static string DPTVIEW_WAGO_CHANNELNAME
        {
            // Channel name, variable name, description, data type and object type are five keys.
            // DATA_TYPE and OBJECT_TYPE both use underscores, and each getter must keep its
            // literal matching the table entry character for character.
            get { return Singleton.GetString("DPTVIEW_WAGO_CHANNELNAME"); }
        }
        public static string DPTVIEW_WAGO_VARIABLENAME
        {
            get { return Singleton.GetString("DPTVIEW_WAGO_VARIABLENAME"); }
        }
        public static string DPTVIEW_WAGO_DESCRIPTION
        {
            get { return Singleton.GetString("DPTVIEW_WAGO_DESCRIPTION"); }
        }
        public static string DPTVIEW_WAGO_DATA_TYPE
        {
            get { return Singleton.GetString("DPTVIEW_WAGO_DATA_TYPE"); }
        }
        public static string DPTVIEW_WAGO_OBJECT_TYPE
        {
            get { return Singleton.GetString("DPTVIEW_WAGO_OBJECT_TYPE"); }
        }
        public static string DPTVIEW_GARDENA_LOACTION
        {
            // Location, service type, SP type, device type and device name make up this prefix.
            // The property names and their key literals share the same spelling, so renaming one
            // without the other breaks nothing at compile time but loses the label at runtime.
            get { return Singleton.GetString("DPTVIEW_GARDENA_LOACTION"); }
        }
        public static string DPTVIEW_GARDENA_SERVICE_TYPE
        {
            get { return Singleton.GetString("DPTVIEW_GARDENA_SERVICE_TYPE"); }
        }
        public static string DPTVIEW_GARDENA_SP_TYPE
        {
            get { return Singleton.GetString("DPTVIEW_GARDENA_SP_TYPE"); }
        }
        public static string DPTVIEW_GARDENA_DEVTYPE
        {
            get { return Singleton.GetString("DPTVIEW_GARDENA_DEVTYPE"); }
        }
        public static string DPTVIEW_GARDENA_DEVNAME
        {
            get { return Singleton.GetString("DPTVIEW_GARDENA_DEVNAME"); }
        }
        public static string DPTVIEW_SIEMENSLOGO_TYPE
        {
            // Type, data type and number are three keys for this prefix, and each getter returns
            // raw table text.
            get { return Singleton.GetString("DPTVIEW_SIEMENSLOGO_TYPE"); }
        }
        public static string DPTVIEW_SIEMENSLOGO_DATATYPE
        {
            get { return Singleton.GetString("DPTVIEW_SIEMENSLOGO_DATATYPE"); }
        }
        public static string DPTVIEW_SIEMENSLOGO_NUMBER
        {
            get { return Singleton.GetString("DPTVIEW_SIEMENSLOGO_NUMBER"); }
        }
        public static string DPTVIEW_CHIRP_DEVICE_NAME
        {
            // Device name, device type, EUID, application id, profile and SP type are six keys,
            // each fetched on demand through the shared manager.
            get { return Singleton.GetString("DPTVIEW_CHIRP_DEVICE_NAME"); }
        }
        public static string DPTVIEW_CHIRP_DEVICE_TYPE
        {
            get { return Singleton.GetString("DPTVIEW_CHIRP_DEVICE_TYPE"); }
        }
        public static string DPTVIEW_CHIRP_DEVICE_EUID
        {
            get { return Singleton.GetString("DPTVIEW_CHIRP_DEVICE_EUID"); }
        }
        public static string DPTVIEW_CHIRP_APPLICATION_ID
        {
            get { return Singleton.GetString("DPTVIEW_CHIRP_APPLICATION_ID"); }
        }
        public static string DPTVIEW_CHIRP_PROFILE
        {
            get { return Singleton.GetString("DPTVIEW_CHIRP_PROFILE"); }
        }
        public static string DPTVIEW_CHIRP_SPTYPE
        {
            get { return Singleton.GetString("DPTVIEW_CHIRP_SPTYPE"); }
        }
        public static string DPTVIEW_TTN_DEVID
        {
            // Device id, profile id and name for this prefix. The three are not linked to the
            // similarly named keys of other prefixes.
            get { return Singleton.GetString("DPTVIEW_TTN_DEVID"); }
        }
        public static string DPTVIEW_TTN_PROFILEID
        {
            get { return Singleton.GetString("DPTVIEW_TTN_PROFILEID"); }
        }
        public static string DPTVIEW_TTN_NAME
        {
            get { return Singleton.GetString("DPTVIEW_TTN_NAME"); }
        }
        public static string DPTVIEW_OCPP_STATIONID
        {
            // This is a single station id label, read through the same lookup path as every other
            // property.
            get { return Singleton.GetString("DPTVIEW_OCPP_STATIONID"); }
        }
        public static string DPTVIEW_CHANNEL_NAME
        {
            // Generic channel-name and SP type labels without a device prefix. They do not stand
            // in for prefixed keys that are missing, because the manager never substitutes one key
            // for another.
            get { return Singleton.GetString("DPTVIEW_CHANNEL_NAME"); }
        }
        public static string DPTVIEW_SPTYPE
        {
            get { return Singleton.GetString("DPTVIEW_SPTYPE"); }
        }
        public static string DPTVIEW_AUDACAMP_OUTPUT
        {
            // Output and SP type for one prefix, followed by a single zone key for the next; each
            // getter resolves one literal.
            get { return Singleton.GetString("DPTVIEW_AUDACAMP_OUTPUT"); }
        }
        public static string DPTVIEW_AUDACAMP_SPTYPE
        {
            get { return Singleton.GetString("DPTVIEW_AUDACAMP_SPTYPE"); }
        }
        public static string DPTVIEW_YAMAHAMUSICCAST_ZONE
        {
            get { return Singleton.GetString("DPTVIEW_YAMAHAMUSICCAST_ZONE"); }
        }
        public static string DPTVIEW_MQTT_CHANNEL_TYPE
        {
            // Channel type, topic, type, profile, description and SP type are six keys.
            // CHANNEL_TYPE, TYPE and SPTYPE are three distinct entries, so a table missing one of
            // them leaves only that heading null.
            get { return Singleton.GetString("DPTVIEW_MQTT_CHANNEL_TYPE"); }
        }
        public static string DPTVIEW_MQTT_TOPIC
        {
            get { return Singleton.GetString("DPTVIEW_MQTT_TOPIC"); }
        }
        public static string DPTVIEW_MQTT_TYPE
        {
            get { return Singleton.GetString("DPTVIEW_MQTT_TYPE"); }
        }
        public static string DPTVIEW_MQTT_PROFILE
        {
            get { return Singleton.GetString("DPTVIEW_MQTT_PROFILE"); }
        }
        public static string DPTVIEW_MQTT_DESCRIPTION
        {
            get { return Singleton.GetString("DPTVIEW_MQTT_DESCRIPTION"); }
        }
        public static string DPTVIEW_MQTT_SPTYPE
        {
            get { return Singleton.GetString("DPTVIEW_MQTT_SPTYPE"); }
        }
        public static string DPTVIEW_LUA_CHANNELNAME
        {
            // Channel name, direction, type and index are four keys for this prefix. The index
            // label is text only, and any number shown under it comes from the caller.
            get { return Singleton.GetString("DPTVIEW_LUA_CHANNELNAME"); }
        }
        public static string DPTVIEW_LUA_DIRECTION
        {
            get { return Singleton.GetString("DPTVIEW_LUA_DIRECTION"); }
        }
        public static string DPTVIEW_LUA_TYPE
        {
            get { return Singleton.GetString("DPTVIEW_LUA_TYPE"); }
        }
        public static string DPTVIEW_LUA_INDEX
        {
            get { return Singleton.GetString("DPTVIEW_LUA_INDEX"); }
        }


        public static string DPTVIEW_CASAMBI_CHANNELNAME
        {
            // This prefix has eight keys. Channel name and type, the three CASAMBI name, id and
            // type keys, network, device and SP type are each looked up separately.
            get { return Singleton.GetString("DPTVIEW_CASAMBI_CHANNELNAME"); }
        }
        public static string DPTVIEW_CASAMBI_CHANNELTYPE
        {
            get { return Singleton.GetString("DPTVIEW_CASAMBI_CHANNELTYPE"); }
        }
        public static string DPTVIEW_CASAMBI_CASAMBINAME
        {
            get { return Singleton.GetString("DPTVIEW_CASAMBI_CASAMBINAME"); }
        }
        public static string DPTVIEW_CASAMBI_CASAMBIID
        {
            get { return Singleton.GetString("DPTVIEW_CASAMBI_CASAMBIID"); }
        }
        public static string DPTVIEW_CASAMBI_CASAMBITYPE
        {
            get { return Singleton.GetString("DPTVIEW_CASAMBI_CASAMBITYPE"); }
        }

        public static string DPTVIEW_CASAMBI_NETWORK
        {
            get { return Singleton.GetString("DPTVIEW_CASAMBI_NETWORK"); }
        }

        public static string DPTVIEW_CASAMBI_DEVICE
        {
            get { return Singleton.GetString("DPTVIEW_CASAMBI_DEVICE"); }
        }

        public static string DPTVIEW_CASAMBI_SPTYPE
        {
            get { return Singleton.GetString("DPTVIEW_CASAMBI_SPTYPE"); }
        }

        public static string DPTVIEW_FREEATHOME_CHANNELNAME
        {
            // Channel name, device name, floor, room, channel type and type string are six keys.
            // None of them depends on the room or floor keys of other prefixes.
            get { return Singleton.GetString("DPTVIEW_FREEATHOME_CHANNELNAME"); }
        }
        public static string DPTVIEW_FREEATHOME_DEVICENAME
        {
            get { return Singleton.GetString("DPTVIEW_FREEATHOME_DEVICENAME"); }
        }
        public static string DPTVIEW_FREEATHOME_FLOOR
        {
            get { return Singleton.GetString("DPTVIEW_FREEATHOME_FLOOR"); }
        }
        public static string DPTVIEW_FREEATHOME_ROOM
        {
            get { return Singleton.GetString("DPTVIEW_FREEATHOME_ROOM"); }
        }
        public static string DPTVIEW_FREEATHOME_CHANNELTYPE
        {
            get { return Singleton.GetString("DPTVIEW_FREEATHOME_CHANNELTYPE"); }
        }
        public static string DPTVIEW_FREEATHOME_TYPESTRING
        {
            get { return Singleton.GetString("DPTVIEW_FREEATHOME_TYPESTRING"); }
        }
        
        public static string DPTVIEW_HOMECONNECT_CHANNELNAME
        {
            // Channel name, device name, device id, device type and datapoint type are five
            // independent lookups for this prefix.
            get { return Singleton.GetString("DPTVIEW_HOMECONNECT_CHANNELNAME"); }
        }
        public static string DPTVIEW_HOMECONNECT_DEVICENAME
        {
            get { return Singleton.GetString("DPTVIEW_HOMECONNECT_DEVICENAME"); }
        }
        public static string DPTVIEW_HOMECONNECT_DEVICEID
        {
            get { return Singleton.GetString("DPTVIEW_HOMECONNECT_DEVICEID"); }
        }
        public static string DPTVIEW_HOMECONNECT_DEVICETYPE
        {
            get { return Singleton.GetString("DPTVIEW_HOMECONNECT_DEVICETYPE"); }
        }
        public static string DPTVIEW_HOMECONNECT_DATAPOINTTYPE
        {
            get { return Singleton.GetString("DPTVIEW_HOMECONNECT_DATAPOINTTYPE"); }
        }
        /// <summary>
        /// Homematic labels. SYDEFENCHANNEL_TYPE and CHANNEL_TYPE are two keys and are meant to be
        /// shown apart.
        /// </summary>
        public static string DPTVIEW_HOMEMATIC_CHANNELNAME
        {
            get { return Singleton.GetString("DPTVIEW_HOMEMATIC_CHANNELNAME"); }
        }
        public static string DPTVIEW_HOMEMATIC_INTERFACE
        {
            get { return Singleton.GetString("DPTVIEW_HOMEMATIC_INTERFACE"); }
        }
        public static string DPTVIEW_HOMEMATIC_TYPE
        {
            get { return Singleton.GetString("DPTVIEW_HOMEMATIC_TYPE"); }
        }
        public static string DPTVIEW_HOMEMATIC_DATATYPE
        {
            get { return Singleton.GetString("DPTVIEW_HOMEMATIC_DATATYPE"); }
        }
        public static string DPTVIEW_HOMEMATIC_SYDEFENCHANNEL_TYPE
        {
            get { return Singleton.GetString("DPTVIEW_HOMEMATIC_SYDEFENCHANNEL_TYPE"); }
        }
        public static string DPTVIEW_HOMEMATIC_CHANNEL_TYPE
        {
            get { return Singleton.GetString("DPTVIEW_HOMEMATIC_CHANNEL_TYPE"); }
        }
        public static string DPTVIEW_HOMEMATIC_FUNCTION
        {
            get { return Singleton.GetString("DPTVIEW_HOMEMATIC_FUNCTION"); }
        }
        public static string DPTVIEW_HOMEMATIC_ROOM
        {
            get { return Singleton.GetString("DPTVIEW_HOMEMATIC_ROOM"); }
        }
        public static string DPTVIEW_HOMEMATIC_SPTYPE
        {
            get { return Singleton.GetString("DPTVIEW_HOMEMATIC_SPTYPE"); }
        }
        public static string DPTVIEW_MBSECURE_CHANNELNAME
        {
            // Channel name, OID and SP type are the first keys of this prefix. Each getter
            // resolves its literal in the current UI culture on every read.
            get { return Singleton.GetString("DPTVIEW_MBSECURE_CHANNELNAME"); }
        }
        public static string DPTVIEW_MBSECURE_OID
        {
            get { return Singleton.GetString("DPTVIEW_MBSECURE_OID"); }
        }
        public static string DPTVIEW_MBSECURE_SPTYPE
        {
            get { return Singleton.GetString("DPTVIEW_MBSECURE_SPTYPE"); }
        }
        public static string DPTVIEW_MBSECURE_CLASSNAME
        {
            get { return Singleton.GetString("DPTVIEW_MBSECURE_CLASSTYPE"); }
        }
        public static string DPTVIEW_MBSECURE_CLASSTYPE
        {
            get { return Singleton.GetString("DPTVIEW_MBSECURE_CLASSTYPE"); }
        }
        public static string DPTVIEW_MBSECURE_POINTNUMBER
        {
            // POINTNUMBER and POINTNUMBER2 are two separate keys. The trailing digit is part of
            // the key string, so both entries must exist for both labels to resolve.
            get { return Singleton.GetString("DPTVIEW_MBSECURE_POINTNUMBER"); }
        }
        public static string DPTVIEW_MBSECURE_POINTNUMBER2
        {
            get { return Singleton.GetString("DPTVIEW_MBSECURE_POINTNUMBER2"); }
        }
        public static string DPTVIEW_MAKROPANEL_TYPE
        {
            // This is a single type label for its prefix, read with the same fallback rules as all
            // the others.
            get { return Singleton.GetString("DPTVIEW_MAKROPANEL_TYPE"); }
        }
        public static string DPTVIEW_IEC60870_CHANNELNAME
        {
            // Channel name, object address and type id are three keys for this prefix, each
            // fetched on demand.
            get { return Singleton.GetString("DPTVIEW_IEC60870_CHANNELNAME"); }
        }
        public static string DPTVIEW_IEC60870_OBJECTADDRESS
        {
            get { return Singleton.GetString("DPTVIEW_IEC60870_OBJECTADDRESS"); }
        }
        public static string DPTVIEW_IEC60870_TYPEID
        {
            get { return Singleton.GetString("DPTVIEW_IEC60870_TYPEID"); }
        }
        public static string DPTVIEW_MODBUS_REGISTER_TYPE
        {
            // Register type, access type, channel name, device id, register address, function and
            // data type are separate keys. A table missing any one of them leaves only that label
            // null.
            get { return Singleton.GetString("DPTVIEW_MODBUS_REGISTER_TYPE"); }
        }
        public static string DPTVIEW_MODBUS_ACCESS_TYPE
        {
            get { return Singleton.GetString("DPTVIEW_MODBUS_ACCESS_TYPE"); }
        }
        public static string DPTVIEW_MODBUS_CHANNELNAME
        {
            get { return Singleton.GetString("DPTVIEW_MODBUS_CHANNELNAME"); }
        }
        public static string DPTVIEW_MODBUS_DEVICE_ID
        {
            get { return Singleton.GetString("DPTVIEW_MODBUS_DEVICE_ID"); }
        }
        public static string DPTVIEW_MODBUS_REGISTER_ADDRESS
        {
            get { return Singleton.GetString("DPTVIEW_MODBUS_REGISTER_ADDRESS"); }
        }
        public static string DPTVIEW_MODBUS_FUNCTION
        {
            get { return Singleton.GetString("DPTVIEW_MODBUS_FUNCTION"); }
        }
        public static string DPTVIEW_MODBUS_DATA_TYPE
        {
            get { return Singleton.GetString("DPTVIEW_MODBUS_DATA_TYPE"); }
        }
        public static string DPTVIEW_MODBUS_CHANNEL_NAME
        {
            // DPTVIEW_MODBUS_CHANNEL_NAME and DPTVIEW_MODBUS_CHANNELNAME above are two distinct
            // keys that differ by one underscore. Each getter reads only its own entry, so the
            // table needs both for both headings to resolve.
            get { return Singleton.GetString("DPTVIEW_MODBUS_CHANNEL_NAME"); }
        }
        public static string DPTVIEW_MODBUS_ITEM_INDEX
        {
            // Item index and bit index are two keys. Their values are heading text, not numbers,
            // and these getters do no parsing.
            get { return Singleton.GetString("DPTVIEW_MODBUS_ITEM_INDEX"); }
        }
        public static string DPTVIEW_MODBUS_BIT_INDEX
        {
            get { return Singleton.GetString("DPTVIEW_MODBUS_BIT_INDEX"); }
        }
        public static string DPTVIEW_CONSUMPTIONVALUE_VALUE_TYPE
        {
            // Value type, measurement and factor open the consumption-value keys. The property
            // names and key literals keep the same spelling, so they must be renamed together with
            // the table entry.
            get { return Singleton.GetString("DPTVIEW_CONSUMPTIONVALUE_VALUE_TYPE"); }
        }
        public static string DPTVIEW_CONSUMPTIONVALUE_MEASURMENT
        {
            get { return Singleton.GetString("DPTVIEW_CONSUMPTIONVALUE_MEASURMENT"); }
        }
        public static string DPTVIEW_CONSUMPTIONVALUE_FACTOR
        {
            get { return Singleton.GetString("DPTVIEW_CONSUMPTIONVALUE_FACTOR"); }
        }
        public static string DPTVIEW_CONSUMPTIONVALUE_AMOUNT_BUDGET_VALUE
        {
            // The amount and the costs each have a budget value key and a budget factor key, four
            // entries in all. Swapping two literals here would silently swap the headings.
            get { return Singleton.GetString("DPTVIEW_CONSUMPTIONVALUE_AMOUNT_BUDGET_VALUE"); }
        }
        public static string DPTVIEW_CONSUMPTIONVALUE_AMOUNT_BUDGET_FACTOR
        {
            get { return Singleton.GetString("DPTVIEW_CONSUMPTIONVALUE_AMOUNT_BUDGET_FACTOR"); }
        }
        public static string DPTVIEW_CONSUMPTIONVALUE_COSTS_BUDGET_VALUE
        {
            get { return Singleton.GetString("DPTVIEW_CONSUMPTIONVALUE_COSTS_BUDGET_VALUE"); }
        }
        public static string DPTVIEW_CONSUMPTIONVALUE_COSTS_BUDGET_FACTOR
        {
            get { return Singleton.GetString("DPTVIEW_CONSUMPTIONVALUE_COSTS_BUDGET_FACTOR"); }
        }
        public static string DPTVIEW_CONSUMPTIONVALUE_USER_NAME
        {
            // User name and email close the consumption-value keys. Like every getter in the
            // class, they return null when neither the current culture nor its fallbacks contain
            // the entry.
            get { return Singleton.GetString("DPTVIEW_CONSUMPTIONVALUE_USER_NAME"); }
        }
        public static string DPTVIEW_CONSUMPTIONVALUE_EMAIL
        {
            get { return Singleton.GetString("DPTVIEW_CONSUMPTIONVALUE_EMAIL"); }
        }
        
    }
}
