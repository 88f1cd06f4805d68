/*
 * Exposes read-only static string properties on the partial InvisibleRes class; each getter passes
 * one literal key to Singleton.GetString and returns whatever that call gives back. In every
 * property shown, the key literal matches the property name character for character, so callers
 * get checked member names while the lookup itself stays string-based. Nothing is cached or stored
 * here: each read repeats the lookup, Singleton is the only shared state, and no call order is
 * needed. Properties sit in runs that share a name prefix, each run being the labels for one set
 * of choices.
 */
namespace Sydefen.Resources
{
    public partial class InvisibleRes
    {
        /// <summary>
        /// This is the first of 6 labels under ENUM_PROKNX_DEVICETYPE_: ROOM, LIGHT, SWITCH, BLIND,
        /// THERMOSTAT and SCENE. Like every getter here, it holds no field. Reading
        /// ENUM_PROKNX_DEVICETYPE_ROOM twice makes two GetString calls with the same key, so a
        /// changed result from Singleton shows up on the next read without touching this class.
        /// </summary>
        public static string ENUM_PROKNX_DEVICETYPE_ROOM
        {
            get
            {
                return Singleton.GetString("ENUM_PROKNX_DEVICETYPE_ROOM");
            }
        }
        /// <summary>
        /// The key is a literal, not nameof, so renaming this property leaves the looked-up key as
        /// "ENUM_PROKNX_DEVICETYPE_LIGHT". A renamed resource entry needs the literal changed by
        /// hand.
        /// </summary>
        public static string ENUM_PROKNX_DEVICETYPE_LIGHT
        {
            get
            {
                return Singleton.GetString("ENUM_PROKNX_DEVICETYPE_LIGHT");
            }
        }
        public static string ENUM_PROKNX_DEVICETYPE_SWITCH
        {
            get
            {
                return Singleton.GetString("ENUM_PROKNX_DEVICETYPE_SWITCH");
            }
        }
        public static string ENUM_PROKNX_DEVICETYPE_BLIND
        {
            get
            {
                return Singleton.GetString("ENUM_PROKNX_DEVICETYPE_BLIND");
            }
        }
        /// <summary>
        /// Keeps the key-equals-name pattern of the group, so a missing resource entry for
        /// THERMOSTAT is handled entirely by Singleton.GetString, whatever that does for an unknown
        /// key.
        /// </summary>
        public static string ENUM_PROKNX_DEVICETYPE_THERMOSTAT
        {
            get
            {
                return Singleton.GetString("ENUM_PROKNX_DEVICETYPE_THERMOSTAT");
            }
        }
        public static string ENUM_PROKNX_DEVICETYPE_SCENE
        {
            get
            {
                return Singleton.GetString("ENUM_PROKNX_DEVICETYPE_SCENE");
            }
        }
        /// <summary>
        /// This starts 4 separator labels: COMMA, SEMICOLON, TABULATOR and AUTO. The key text uses
        /// the spelling SEPERATOR exactly as the property does, so the resource entry must carry
        /// that same spelling or the lookup will not find it.
        /// </summary>
        public static string ENUM_BACNET_SEPERATOR_COMMA
        {
            get
            {
                return Singleton.GetString("ENUM_BACNET_SEPERATOR_COMMA");
            }
        }
        public static string ENUM_BACNET_SEPERATOR_SEMICOLON
        {
            get
            {
                return Singleton.GetString("ENUM_BACNET_SEPERATOR_SEMICOLON");
            }
        }
        public static string ENUM_BACNET_SEPERATOR_TABULATOR
        {
            get
            {
                return Singleton.GetString("ENUM_BACNET_SEPERATOR_TABULATOR");
            }
        }
        /// <summary>
        /// AUTO is the fourth separator label. Its key follows the same ENUM_BACNET_SEPERATOR_
        /// prefix, so all 4 entries have to stay under that exact prefix in the resource data.
        /// </summary>
        public static string ENUM_BACNET_SEPERATOR_AUTO
        {
            get
            {
                return Singleton.GetString("ENUM_BACNET_SEPERATOR_AUTO");
            }
        }
        /// <summary>
        /// This starts 4 labels with no ENUM_ prefix: POLLING, COV, POLLING_AND_COV and NONE. The
        /// key is still the bare property name, so these resource entries are also looked up
        /// without ENUM_. Anything that builds keys by adding ENUM_ in front would miss this group.
        /// </summary>
        public static string BACNETCLIENT_POLLING
        {
            get
            {
                return Singleton.GetString("BACNETCLIENT_POLLING");
            }
        }
        public static string BACNETCLIENT_COV
        {
            get
            {
                return Singleton.GetString("BACNETCLIENT_COV");
            }
        }
        /// <summary>
        /// The combined choice has its own key, "BACNETCLIENT_POLLING_AND_COV". It is not built
        /// from the POLLING and COV texts, so its wording can drift from theirs unless the resource
        /// data keeps them in line.
        /// </summary>
        public static string BACNETCLIENT_POLLING_AND_COV
        {
            get
            {
                return Singleton.GetString("BACNETCLIENT_POLLING_AND_COV");
            }
        }
        public static string BACNETCLIENT_NONE
        {
            get
            {
                return Singleton.GetString("BACNETCLIENT_NONE");
            }
        }
        /// <summary>
        /// This starts 4 labels under ENUM_VOXNET_RESOURCE_ITEM_TYPE_: UNKNOWN, AMPLIFIER, USER and
        /// SOURCE. UNKNOWN is looked up like the others, so the fallback label is as translatable
        /// as the real ones.
        /// </summary>
        public static string ENUM_VOXNET_RESOURCE_ITEM_TYPE_UNKNOWN
        {
            get
            {
                return Singleton.GetString("ENUM_VOXNET_RESOURCE_ITEM_TYPE_UNKNOWN");
            }
        }
        public static string ENUM_VOXNET_RESOURCE_ITEM_TYPE_AMPLIFIER
        {
            get
            {
                return Singleton.GetString("ENUM_VOXNET_RESOURCE_ITEM_TYPE_AMPLIFIER");
            }
        }
        public static string ENUM_VOXNET_RESOURCE_ITEM_TYPE_USER
        {
            get
            {
                return Singleton.GetString("ENUM_VOXNET_RESOURCE_ITEM_TYPE_USER");
            }
        }
        public static string ENUM_VOXNET_RESOURCE_ITEM_TYPE_SOURCE
        {
            get
            {
                return Singleton.GetString("ENUM_VOXNET_RESOURCE_ITEM_TYPE_SOURCE");
            }
        }
        /// <summary>
        /// This starts 3 labels under ENUM_RAPIX_CHANNELTYPE_: ZONE, SCENE and PROPERTY. Each
        /// returns the lookup result directly with no trimming or formatting, so any spacing or
        /// casing comes straight from the resource entry.
        /// </summary>
        public static string ENUM_RAPIX_CHANNELTYPE_ZONE
        {
            get
            {
                return Singleton.GetString("ENUM_RAPIX_CHANNELTYPE_ZONE");
            }
        }
        public static string ENUM_RAPIX_CHANNELTYPE_SCENE
        {
            get
            {
                return Singleton.GetString("ENUM_RAPIX_CHANNELTYPE_SCENE");
            }
        }
        public static string ENUM_RAPIX_CHANNELTYPE_PROPERTY
        {
            get
            {
                return Singleton.GetString("ENUM_RAPIX_CHANNELTYPE_PROPERTY");
            }
        }
        /// <summary>
        /// This starts 6 labels under ENUM_NETATMO_DEVICETYPE_: MAINSTATION, then five MODULE_
        /// entries (INDOOR, OUTDOOR, WIND, RAIN, OTHER). MAINSTATION has no MODULE_ infix, so its
        /// key differs in shape from the other five.
        /// </summary>
        public static string ENUM_NETATMO_DEVICETYPE_MAINSTATION
        {
            get
            {
                return Singleton.GetString("ENUM_NETATMO_DEVICETYPE_MAINSTATION");
            }
        }
        public static string ENUM_NETATMO_DEVICETYPE_MODULE_INDOOR
        {
            get
            {
                return Singleton.GetString("ENUM_NETATMO_DEVICETYPE_MODULE_INDOOR");
            }
        }
        public static string ENUM_NETATMO_DEVICETYPE_MODULE_OUTDOOR
        {
            get
            {
                return Singleton.GetString("ENUM_NETATMO_DEVICETYPE_MODULE_OUTDOOR");
            }
        }
        public static string ENUM_NETATMO_DEVICETYPE_MODULE_WIND
        {
            get
            {
                return Singleton.GetString("ENUM_NETATMO_DEVICETYPE_MODULE_WIND");
            }
        }
        public static string ENUM_NETATMO_DEVICETYPE_MODULE_RAIN
        {
            get
            {
                return Singleton.GetString("ENUM_NETATMO_DEVICETYPE_MODULE_RAIN");
            }
        }
        /// <summary>
        /// MODULE_OTHER ends the Netatmo run. Like UNKNOWN elsewhere, it is an ordinary lookup with
        /// no special handling in this getter.
        /// </summary>
        public static string ENUM_NETATMO_DEVICETYPE_MODULE_OTHER
        {
            get
            {
                return Singleton.GetString("ENUM_NETATMO_DEVICETYPE_MODULE_OTHER");
            }
        }
        /// <summary>
        /// This starts 6 labels under ENUM_GLOBALCACHE_CONNECTORTYPE_: SERIAL, IR, IRBLASTER,
        /// IRBLASTERTRIPORT, IRTRIPORT and UNKNOWN. The names run together without underscores
        /// inside the value part, and the keys copy them exactly, so "IRBLASTERTRIPORT" and
        /// "IR_BLASTER_TRIPORT" would be different entries.
        /// </summary>
        public static string ENUM_GLOBALCACHE_CONNECTORTYPE_SERIAL
        {
            get
            {
                return Singleton.GetString("ENUM_GLOBALCACHE_CONNECTORTYPE_SERIAL");
            }
        }
        public static string ENUM_GLOBALCACHE_CONNECTORTYPE_IR
        {
            get
            {
                return Singleton.GetString("ENUM_GLOBALCACHE_CONNECTORTYPE_IR");
            }
        }
        public static string ENUM_GLOBALCACHE_CONNECTORTYPE_IRBLASTER
        {
            get
            {
                return Singleton.GetString("ENUM_GLOBALCACHE_CONNECTORTYPE_IRBLASTER");
            }
        }
        public static string ENUM_GLOBALCACHE_CONNECTORTYPE_IRBLASTERTRIPORT
        {
            get
            {
                return Singleton.GetString("ENUM_GLOBALCACHE_CONNECTORTYPE_IRBLASTERTRIPORT");
            }
        }
        public static string ENUM_GLOBALCACHE_CONNECTORTYPE_IRTRIPORT
        {
            get
            {
                return Singleton.GetString("ENUM_GLOBALCACHE_CONNECTORTYPE_IRTRIPORT");
            }
        }
        /// <summary>
        /// UNKNOWN closes the connector-type run. Its lookup is independent of the other five, so a
        /// missing entry here affects only this one label.
        /// </summary>
        public static string ENUM_GLOBALCACHE_CONNECTORTYPE_UNKNOWN
        {
            get
            {
                return Singleton.GetString("ENUM_GLOBALCACHE_CONNECTORTYPE_UNKNOWN");
            }
        }
        /// <summary>
        /// This starts 7 labels under ENUM_ESPAX_CBTYPES_: NONE, NC_IF, NC_IF_DTMF, NC_IF_DTHRU,
        /// NC_IF_PREP, PHONE and PHONE_VC. Names are used as they stand, and each key copies its
        /// property name, suffix included.
        /// </summary>
        public static string ENUM_ESPAX_CBTYPES_NONE
        {
            get
            {
                return Singleton.GetString("ENUM_ESPAX_CBTYPES_NONE");
            }
        }
        public static string ENUM_ESPAX_CBTYPES_NC_IF
        {
            get
            {
                return Singleton.GetString("ENUM_ESPAX_CBTYPES_NC_IF");
            }
        }
        public static string ENUM_ESPAX_CBTYPES_NC_IF_DTMF
        {
            get
            {
                return Singleton.GetString("ENUM_ESPAX_CBTYPES_NC_IF_DTMF");
            }
        }
        /// <summary>
        /// NC_IF_DTHRU and NC_IF_DTMF share the NC_IF_ stem but are separate keys. Nothing here
        /// derives one from the other, and each needs its own resource entry.
        /// </summary>
        public static string ENUM_ESPAX_CBTYPES_NC_IF_DTHRU
        {
            get
            {
                return Singleton.GetString("ENUM_ESPAX_CBTYPES_NC_IF_DTHRU");
            }
        }
        public static string ENUM_ESPAX_CBTYPES_NC_IF_PREP
        {
            get
            {
                return Singleton.GetString("ENUM_ESPAX_CBTYPES_NC_IF_PREP");
            }
        }
        /// <summary>
        /// PHONE and PHONE_VC are two separate keys as well. Looking up "ENUM_ESPAX_CBTYPES_PHONE"
        /// never returns the _VC text, because the match is on the whole literal.
        /// </summary>
        public static string ENUM_ESPAX_CBTYPES_PHONE
        {
            get
            {
                return Singleton.GetString("ENUM_ESPAX_CBTYPES_PHONE");
            }
        }
        public static string ENUM_ESPAX_CBTYPES_PHONE_VC
        {
            get
            {
                return Singleton.GetString("ENUM_ESPAX_CBTYPES_PHONE_VC");
            }
        }
        /// <summary>
        /// This starts 4 labels under ENUM_ESPAX_SIGNALTYPES_: STANDARD, URGENT, EMERGENCY and
        /// SPECIAL. EMERGENCY also appears as a suffix in the PRIO run below, but the full keys
        /// differ, so the two texts are stored and changed separately.
        /// </summary>
        public static string ENUM_ESPAX_SIGNALTYPES_STANDARD
        {
            get
            {
                return Singleton.GetString("ENUM_ESPAX_SIGNALTYPES_STANDARD");
            }
        }
        public static string ENUM_ESPAX_SIGNALTYPES_URGENT
        {
            get
            {
                return Singleton.GetString("ENUM_ESPAX_SIGNALTYPES_URGENT");
            }
        }
        public static string ENUM_ESPAX_SIGNALTYPES_EMERGENCY
        {
            get
            {
                return Singleton.GetString("ENUM_ESPAX_SIGNALTYPES_EMERGENCY");
            }
        }
        public static string ENUM_ESPAX_SIGNALTYPES_SPECIAL
        {
            get
            {
                return Singleton.GetString("ENUM_ESPAX_SIGNALTYPES_SPECIAL");
            }
        }
        /// <summary>
        /// This starts 5 labels under ENUM_ESPAX_PRIO_, listed EMERGENCY, HIGH, MEDIUM, STANDARD,
        /// LOW. The declaration order carries no meaning for the lookup; each getter resolves only
        /// its own key.
        /// </summary>
        public static string ENUM_ESPAX_PRIO_EMERGENCY
        {
            get
            {
                return Singleton.GetString("ENUM_ESPAX_PRIO_EMERGENCY");
            }
        }
        public static string ENUM_ESPAX_PRIO_HIGH
        {
            get
            {
                return Singleton.GetString("ENUM_ESPAX_PRIO_HIGH");
            }
        }
        public static string ENUM_ESPAX_PRIO_MEDIUM
        {
            get
            {
                return Singleton.GetString("ENUM_ESPAX_PRIO_MEDIUM");
            }
        }
        public static string ENUM_ESPAX_PRIO_STANDARD
        {
            get
            {
                return Singleton.GetString("ENUM_ESPAX_PRIO_STANDARD");
            }
        }
        /// <summary>
        /// LOW is the last of the 5 PRIO labels. Like the rest, it returns the lookup result as is,
        /// with no fallback text in this file.
        /// </summary>
        public static string ENUM_ESPAX_PRIO_LOW
        {
            get
            {
                return Singleton.GetString("ENUM_ESPAX_PRIO_LOW");
            }
        }
        /// <summary>
        /// This starts 4 labels under ENUM_ESPAX_PROC_DETAILS_: NO, PROCESS, RESULTS and ALL. ALL
        /// is its own key, not the PROCESS and RESULTS texts joined.
        /// </summary>
        public static string ENUM_ESPAX_PROC_DETAILS_NO
        {
            get
            {
                return Singleton.GetString("ENUM_ESPAX_PROC_DETAILS_NO");
            }
        }
        public static string ENUM_ESPAX_PROC_DETAILS_PROCESS
        {
            get
            {
                return Singleton.GetString("ENUM_ESPAX_PROC_DETAILS_PROCESS");
            }
        }
        public static string ENUM_ESPAX_PROC_DETAILS_RESULTS
        {
            get
            {
                return Singleton.GetString("ENUM_ESPAX_PROC_DETAILS_RESULTS");
            }
        }
        public static string ENUM_ESPAX_PROC_DETAILS_ALL
        {
            get
            {
                return Singleton.GetString("ENUM_ESPAX_PROC_DETAILS_ALL");
            }
        }
        /// <summary>
        /// This starts the largest run, 25 labels under ENUM_BACNET_OBJECTTYPE_. It covers binary,
        /// analog and multi-state input/output/value, then integer, octet-string, time, date,
        /// date-time, lighting, file, schedule, notification-class and character-string entries.
        /// Each getter has the same shape, so adding one means copying a getter and giving it a
        /// matching key.
        /// </summary>
        public static string ENUM_BACNET_OBJECTTYPE_BINARY_INPUT
        {
            get
            {
                return Singleton.GetString("ENUM_BACNET_OBJECTTYPE_BINARY_INPUT");
            }
        }
        public static string ENUM_BACNET_OBJECTTYPE_BINARY_OUTPUT
        {
            get
            {
                return Singleton.GetString("ENUM_BACNET_OBJECTTYPE_BINARY_OUTPUT");
            }
        }
        public static string ENUM_BACNET_OBJECTTYPE_BINARY_VALUE
        {
            get
            {
                return Singleton.GetString("ENUM_BACNET_OBJECTTYPE_BINARY_VALUE");
            }
        }
        public static string ENUM_BACNET_OBJECTTYPE_ANALOG_INPUT
        {
            get
            {
                return Singleton.GetString("ENUM_BACNET_OBJECTTYPE_ANALOG_INPUT");
            }
        }
        public static string ENUM_BACNET_OBJECTTYPE_ANALOG_OUTPUT
        {
            get
            {
                return Singleton.GetString("ENUM_BACNET_OBJECTTYPE_ANALOG_OUTPUT");
            }
        }
        public static string ENUM_BACNET_OBJECTTYPE_ANALOG_VALUE
        {
            get
            {
                return Singleton.GetString("ENUM_BACNET_OBJECTTYPE_ANALOG_VALUE");
            }
        }
        /// <summary>
        /// LARGE_ANALOG_VALUE is separate from ANALOG_VALUE. Each key is matched whole, so the
        /// shorter key never picks up this entry's text.
        /// </summary>
        public static string ENUM_BACNET_OBJECTTYPE_LARGE_ANALOG_VALUE
        {
            get
            {
                return Singleton.GetString("ENUM_BACNET_OBJECTTYPE_LARGE_ANALOG_VALUE");
            }
        }
        /// <summary>
        /// TRENDLOG is written as one word in both the property and the key, so the resource entry
        /// must also be "ENUM_BACNET_OBJECTTYPE_TRENDLOG" with no underscore between the parts.
        /// </summary>
        public static string ENUM_BACNET_OBJECTTYPE_TRENDLOG
        {
            get
            {
                return Singleton.GetString("ENUM_BACNET_OBJECTTYPE_TRENDLOG");
            }
        }
        public static string ENUM_BACNET_OBJECTTYPE_MULTI_STATE_INPUT
        {
            get
            {
                return Singleton.GetString("ENUM_BACNET_OBJECTTYPE_MULTI_STATE_INPUT");
            }
        }
        public static string ENUM_BACNET_OBJECTTYPE_MULTI_STATE_OUTPUT
        {
            get
            {
                return Singleton.GetString("ENUM_BACNET_OBJECTTYPE_MULTI_STATE_OUTPUT");
            }
        }
        public static string ENUM_BACNET_OBJECTTYPE_MULTI_STATE_VALUE
        {
            get
            {
                return Singleton.GetString("ENUM_BACNET_OBJECTTYPE_MULTI_STATE_VALUE");
            }
        }
        public static string ENUM_BACNET_OBJECTTYPE_INTEGER_VALUE
        {
            get
            {
                return Singleton.GetString("ENUM_BACNET_OBJECTTYPE_INTEGER_VALUE");
            }
        }
        /// <summary>
        /// POSITIVE_INTEGER_VALUE and INTEGER_VALUE are two separate keys, each needing its own
        /// resource entry.
        /// </summary>
        public static string ENUM_BACNET_OBJECTTYPE_POSITIVE_INTEGER_VALUE
        {
            get
            {
                return Singleton.GetString("ENUM_BACNET_OBJECTTYPE_POSITIVE_INTEGER_VALUE");
            }
        }
        public static string ENUM_BACNET_OBJECTTYPE_OCTETSTRING_VALUE
        {
            get
            {
                return Singleton.GetString("ENUM_BACNET_OBJECTTYPE_OCTETSTRING_VALUE");
            }
        }
        /// <summary>
        /// The pattern and plain forms come in pairs: TIME_PATTERN_VALUE/TIME_VALUE,
        /// DATE_PATTERN_VALUE/DATE_VALUE and DATETIME_PATTERN_VALUE/DATETIME_VALUE. That is 6
        /// separate keys; none is built from another.
        /// </summary>
        public static string ENUM_BACNET_OBJECTTYPE_TIME_PATTERN_VALUE
        {
            get
            {
                return Singleton.GetString("ENUM_BACNET_OBJECTTYPE_TIME_PATTERN_VALUE");
            }
        }
        public static string ENUM_BACNET_OBJECTTYPE_TIME_VALUE
        {
            get
            {
                return Singleton.GetString("ENUM_BACNET_OBJECTTYPE_TIME_VALUE");
            }
        }
        public static string ENUM_BACNET_OBJECTTYPE_DATE_PATTERN_VALUE
        {
            get
            {
                return Singleton.GetString("ENUM_BACNET_OBJECTTYPE_DATE_PATTERN_VALUE");
            }
        }
        public static string ENUM_BACNET_OBJECTTYPE_DATE_VALUE
        {
            get
            {
                return Singleton.GetString("ENUM_BACNET_OBJECTTYPE_DATE_VALUE");
            }
        }
        public static string ENUM_BACNET_OBJECTTYPE_DATETIME_PATTERN_VALUE
        {
            get
            {
                return Singleton.GetString("ENUM_BACNET_OBJECTTYPE_DATETIME_PATTERN_VALUE");
            }
        }
        public static string ENUM_BACNET_OBJECTTYPE_DATETIME_VALUE
        {
            get
            {
                return Singleton.GetString("ENUM_BACNET_OBJECTTYPE_DATETIME_VALUE");
            }
        }
        public static string ENUM_BACNET_OBJECTTYPE_LIGHTING_VALUE
        {
            get
            {
                return Singleton.GetString("ENUM_BACNET_OBJECTTYPE_LIGHTING_VALUE");
            }
        }
        public static string ENUM_BACNET_OBJECTTYPE_FILE
        {
            get
            {
                return Singleton.GetString("ENUM_BACNET_OBJECTTYPE_FILE");
            }
        }
        public static string ENUM_BACNET_OBJECTTYPE_SCHEDULE
        {
            get
            {
                return Singleton.GetString("ENUM_BACNET_OBJECTTYPE_SCHEDULE");
            }
        }
        public static string ENUM_BACNET_OBJECTTYPE_NOTIFICATION_CLASS
        {
            get
            {
                return Singleton.GetString("ENUM_BACNET_OBJECTTYPE_NOTIFICATION_CLASS");
            }
        }
        /// <summary>
        /// CHARACTERSTRING_VALUE is the last of the 25 object-type labels. Any object type added to
        /// this set needs both a new getter here and a matching resource entry.
        /// </summary>
        public static string ENUM_BACNET_OBJECTTYPE_CHARACTERSTRING_VALUE
        {
            get
            {
                return Singleton.GetString("ENUM_BACNET_OBJECTTYPE_CHARACTERSTRING_VALUE");
            }
        }
        /// <summary>
        /// This starts 4 labels under ENUM_FIDELIO_COS_: BARRED, LOCAL, NATIONAL and
        /// NO_RESTRICTIONS. The group name is used as it stands.
        /// </summary>
        public static string ENUM_FIDELIO_COS_BARRED
        {
            get
            {
                return Singleton.GetString("ENUM_FIDELIO_COS_BARRED");
            }
        }
        public static string ENUM_FIDELIO_COS_LOCAL
        {
            get
            {
                return Singleton.GetString("ENUM_FIDELIO_COS_LOCAL");
            }
        }
        public static string ENUM_FIDELIO_COS_NATIONAL
        {
            get
            {
                return Singleton.GetString("ENUM_FIDELIO_COS_NATIONAL");
            }
        }
        public static string ENUM_FIDELIO_COS_NO_RESTRICTIONS
        {
            get
            {
                return Singleton.GetString("ENUM_FIDELIO_COS_NO_RESTRICTIONS");
            }
        }
        /// <summary>
        /// This starts 3 labels under ENUM_DIGITALSTROM_CHANNELTYPE_: OTHER, UNSPECIFIEDDEVICE and
        /// ZONEGROUPSENSOR. The last two are single run-together words in both the name and the
        /// key.
        /// </summary>
        public static string ENUM_DIGITALSTROM_CHANNELTYPE_OTHER
        {
            get
            {
                return Singleton.GetString("ENUM_DIGITALSTROM_CHANNELTYPE_OTHER");
            }
        }
        public static string ENUM_DIGITALSTROM_CHANNELTYPE_UNSPECIFIEDDEVICE
        {
            get
            {
                return Singleton.GetString("ENUM_DIGITALSTROM_CHANNELTYPE_UNSPECIFIEDDEVICE");
            }
        }
        public static string ENUM_DIGITALSTROM_CHANNELTYPE_ZONEGROUPSENSOR
        {
            get
            {
                return Singleton.GetString("ENUM_DIGITALSTROM_CHANNELTYPE_ZONEGROUPSENSOR");
            }
        }
        /// <summary>
        /// This starts 3 labels under ENUM_HOMEMATIC_TRIGGERCONDITION_: CHANGE, FALLING and RISING.
        /// Each is looked up the same way and none is special-cased.
        /// </summary>
        public static string ENUM_HOMEMATIC_TRIGGERCONDITION_CHANGE
        {
            get
            {
                return Singleton.GetString("ENUM_HOMEMATIC_TRIGGERCONDITION_CHANGE");
            }
        }
        public static string ENUM_HOMEMATIC_TRIGGERCONDITION_FALLING
        {
            get
            {
                return Singleton.GetString("ENUM_HOMEMATIC_TRIGGERCONDITION_FALLING");
            }
        }
        public static string ENUM_HOMEMATIC_TRIGGERCONDITION_RISING
        {
            get
            {
                return Singleton.GetString("ENUM_HOMEMATIC_TRIGGERCONDITION_RISING");
            }
        }
        /// <summary>
        /// This starts 3 parity labels under ENUM_MODBUS_GENERIC_PARITY_: NONE, EVEN and ODD. They
        /// are display texts only, and nothing in this file links them to serial-port settings.
        /// </summary>
        public static string ENUM_MODBUS_GENERIC_PARITY_NONE
        {
            get
            {
                return Singleton.GetString("ENUM_MODBUS_GENERIC_PARITY_NONE");
            }
        }
        public static string ENUM_MODBUS_GENERIC_PARITY_EVEN
        {
            get
            {
                return Singleton.GetString("ENUM_MODBUS_GENERIC_PARITY_EVEN");
            }
        }
        public static string ENUM_MODBUS_GENERIC_PARITY_ODD
        {
            get
            {
                return Singleton.GetString("ENUM_MODBUS_GENERIC_PARITY_ODD");
            }
        }
        /// <summary>
        /// This starts 2 stop-bit labels, STOPBITS_1 and STOPBITS_2. The digit belongs to the key,
        /// so "ENUM_MODBUS_GENERIC_STOPBITS_1" is an exact lookup string, not a number that gets
        /// formatted in.
        /// </summary>
        public static string ENUM_MODBUS_GENERIC_STOPBITS_1
        {
            get
            {
                return Singleton.GetString("ENUM_MODBUS_GENERIC_STOPBITS_1");
            }
        }
        public static string ENUM_MODBUS_GENERIC_STOPBITS_2
        {
            get
            {
                return Singleton.GetString("ENUM_MODBUS_GENERIC_STOPBITS_2");
            }
        }
        /// <summary>
        /// This starts 3 plot-type labels under ENUM_GNUPLOT_TYPE_: LINE, FILLEDLINE and BAR. They
        /// are kept apart from the 5 ENUM_GNUPLOT_SAMPLING_ labels that follow.
        /// </summary>
        public static string ENUM_GNUPLOT_TYPE_LINE
        {
            get
            {
                return Singleton.GetString("ENUM_GNUPLOT_TYPE_LINE");
            }
        }
        public static string ENUM_GNUPLOT_TYPE_FILLEDLINE
        {
            get
            {
                return Singleton.GetString("ENUM_GNUPLOT_TYPE_FILLEDLINE");
            }
        }
        public static string ENUM_GNUPLOT_TYPE_BAR
        {
            get
            {
                return Singleton.GetString("ENUM_GNUPLOT_TYPE_BAR");
            }
        }
        /// <summary>
        /// This starts 5 sampling labels. ALL and WIN_LAST use one underscore after SAMPLING.
        /// WIN_MEAN, WIN_MEDIAN and WIN_MINMAX use two.
        /// </summary>
        public static string ENUM_GNUPLOT_SAMPLING_ALL
        {
            get
            {
                return Singleton.GetString("ENUM_GNUPLOT_SAMPLING_ALL");
            }
        }
        public static string ENUM_GNUPLOT_SAMPLING_WIN_LAST
        {
            get
            {
                return Singleton.GetString("ENUM_GNUPLOT_SAMPLING_WIN_LAST");
            }
        }
        /// <summary>
        /// The key has a double underscore, "ENUM_GNUPLOT_SAMPLING__WIN_MEAN", exactly as in the
        /// property name. The resource entry must match that, so a single-underscore entry would
        /// not be found by this getter.
        /// </summary>
        public static string ENUM_GNUPLOT_SAMPLING__WIN_MEAN
        {
            get
            {
                return Singleton.GetString("ENUM_GNUPLOT_SAMPLING__WIN_MEAN");
            }
        }
        public static string ENUM_GNUPLOT_SAMPLING__WIN_MEDIAN
        {
            get
            {
                return Singleton.GetString("ENUM_GNUPLOT_SAMPLING__WIN_MEDIAN");
            }
        }
        /// <summary>
        /// WIN_MINMAX ends the sampling run, again with the double underscore in both the name and
        /// the key.
        /// </summary>
        public static string ENUM_GNUPLOT_SAMPLING__WIN_MINMAX
        {
            get
            {
                return Singleton.GetString("ENUM_GNUPLOT_SAMPLING__WIN_MINMAX");
            }
        }
        /// <summary>
        /// This starts 7 labels under ENUM_AZUREIOTHUB_TYPE_: DEVICE, OBJECT, BOOL, INTEGER, UINT,
        /// FLOAT and STRING. They return text only, and no conversion between these types happens
        /// here.
        /// </summary>
        public static string ENUM_AZUREIOTHUB_TYPE_DEVICE
        {
            get
            {
                return Singleton.GetString("ENUM_AZUREIOTHUB_TYPE_DEVICE");
            }
        }
        public static string ENUM_AZUREIOTHUB_TYPE_OBJECT
        {
            get
            {
                return Singleton.GetString("ENUM_AZUREIOTHUB_TYPE_OBJECT");
            }
        }
        public static string ENUM_AZUREIOTHUB_TYPE_BOOL
        {
            get
            {
                return Singleton.GetString("ENUM_AZUREIOTHUB_TYPE_BOOL");
            }
        }
        public static string ENUM_AZUREIOTHUB_TYPE_INTEGER
        {
            get
            {
                return Singleton.GetString("ENUM_AZUREIOTHUB_TYPE_INTEGER");
            }
        }
        public static string ENUM_AZUREIOTHUB_TYPE_UINT
        {
            get
            {
                return Singleton.GetString("ENUM_AZUREIOTHUB_TYPE_UINT");
            }
        }
        public static string ENUM_AZUREIOTHUB_TYPE_FLOAT
        {
            get
            {
                return Singleton.GetString("ENUM_AZUREIOTHUB_TYPE_FLOAT");
            }
        }
        public static string ENUM_AZUREIOTHUB_TYPE_STRING
        {
            get
            {
                return Singleton.GetString("ENUM_AZUREIOTHUB_TYPE_STRING");
            }
        }
        /// <summary>
        /// This starts 4 labels under ENUM_CIM_TYPE_: SITE, ROOM, DEVICE and CHANNEL. Their keys
        /// differ from ENUM_PROKNX_DEVICETYPE_ROOM and the other ROOM or DEVICE keys in this file,
        /// so each set is translated separately.
        /// </summary>
        public static string ENUM_CIM_TYPE_SITE
        {
            get
            {
                return Singleton.GetString("ENUM_CIM_TYPE_SITE");
            }
        }
        public static string ENUM_CIM_TYPE_ROOM
        {
            get
            {
                return Singleton.GetString("ENUM_CIM_TYPE_ROOM");
            }
        }
        public static string ENUM_CIM_TYPE_DEVICE
        {
            get
            {
                return Singleton.GetString("ENUM_CIM_TYPE_DEVICE");
            }
        }
        public static string ENUM_CIM_TYPE_CHANNEL
        {
            get
            {
                return Singleton.GetString("ENUM_CIM_TYPE_CHANNEL");
            }
        }
        /// <summary>
        /// This starts 5 labels under ENUM_DLM_MEASSUREMENTTYPE_: TOTAL, BUILDING,
        /// TOTAL_WITHOUT_SOURCES, TOTAL_WITH_SOURCES and NONE. The key keeps the MEASSUREMENT
        /// spelling from the name, so the resource entry must use it too.
        /// </summary>
        public static string ENUM_DLM_MEASSUREMENTTYPE_TOTAL
        {
            get
            {
                return Singleton.GetString("ENUM_DLM_MEASSUREMENTTYPE_TOTAL");
            }
        }
        public static string ENUM_DLM_MEASSUREMENTTYPE_BUILDING
        {
            get
            {
                return Singleton.GetString("ENUM_DLM_MEASSUREMENTTYPE_BUILDING");
            }
        }
        /// <summary>
        /// TOTAL, TOTAL_WITHOUT_SOURCES and TOTAL_WITH_SOURCES are three whole-string keys. Sharing
        /// a TOTAL stem does not make the lookup fall back from the longer keys to "..._TOTAL".
        /// </summary>
        public static string ENUM_DLM_MEASSUREMENTTYPE_TOTAL_WITHOUT_SOURCES
        {
            get
            {
                return Singleton.GetString("ENUM_DLM_MEASSUREMENTTYPE_TOTAL_WITHOUT_SOURCES");
            }
        }
        public static string ENUM_DLM_MEASSUREMENTTYPE_TOTAL_WITH_SOURCES
        {
            get
            {
                return Singleton.GetString("ENUM_DLM_MEASSUREMENTTYPE_TOTAL_WITH_SOURCES");
            }
        }
        public static string ENUM_DLM_MEASSUREMENTTYPE_NONE
        {
            get
            {
                return Singleton.GetString("ENUM_DLM_MEASSUREMENTTYPE_NONE");
            }
        }
        /// <summary>
        /// This starts 4 labels under ENUM_DLM_TYPE_: DISTRIBUTION, ADDITIONALPOWERSOURCE, STATION
        /// and MULTI_STATION. MULTI_STATION has an underscore inside the value part, while
        /// ADDITIONALPOWERSOURCE does not, and each key copies its own form.
        /// </summary>
        public static string ENUM_DLM_TYPE_DISTRIBUTION
        {
            get
            {
                return Singleton.GetString("ENUM_DLM_TYPE_DISTRIBUTION");
            }
        }
        public static string ENUM_DLM_TYPE_ADDITIONALPOWERSOURCE
        {
            get
            {
                return Singleton.GetString("ENUM_DLM_TYPE_ADDITIONALPOWERSOURCE");
            }
        }
        public static string ENUM_DLM_TYPE_STATION
        {
            get
            {
                return Singleton.GetString("ENUM_DLM_TYPE_STATION");
            }
        }
        public static string ENUM_DLM_TYPE_MULTI_STATION
        {
            get
            {
                return Singleton.GetString("ENUM_DLM_TYPE_MULTI_STATION");
            }
        }
        /// <summary>
        /// This starts 4 labels under ENUM_CIM_DATATYPE_: UNDEF, BOOL, INT and FLOAT. They sit
        /// apart from the ENUM_CIM_TYPE_ run earlier, so CIM labels live under two prefixes.
        /// </summary>
        public static string ENUM_CIM_DATATYPE_UNDEF
        {
            get
            {
                return Singleton.GetString("ENUM_CIM_DATATYPE_UNDEF");
            }
        }
        public static string ENUM_CIM_DATATYPE_BOOL
        {
            get
            {
                return Singleton.GetString("ENUM_CIM_DATATYPE_BOOL");
            }
        }
        public static string ENUM_CIM_DATATYPE_INT
        {
            get
            {
                return Singleton.GetString("ENUM_CIM_DATATYPE_INT");
            }
        }
        public static string ENUM_CIM_DATATYPE_FLOAT
        {
            get
            {
                return Singleton.GetString("ENUM_CIM_DATATYPE_FLOAT");
            }
        }
        /// <summary>
        /// This starts 3 labels under ENUM_LUA_DIRECTION_: INPUT, OUTPUT and STATIC. Each is a
        /// separate lookup with no shared text.
        /// </summary>
        public static string ENUM_LUA_DIRECTION_INPUT
        {
            get
            {
                return Singleton.GetString("ENUM_LUA_DIRECTION_INPUT");
            }
        }
        public static string ENUM_LUA_DIRECTION_OUTPUT
        {
            get
            {
                return Singleton.GetString("ENUM_LUA_DIRECTION_OUTPUT");
            }
        }
        public static string ENUM_LUA_DIRECTION_STATIC
        {
            get
            {
                return Singleton.GetString("ENUM_LUA_DIRECTION_STATIC");
            }
        }
        /// <summary>
        /// This starts 21 coding labels under ENUM_MQTT_CODING_. Most come in pairs ending _STRING
        /// and _BITCONVERTER for SINGLE, DOUBLE, BOOLEAN, BYTE, INT32, INT64, UINT32 and UINT64.
        /// The others are STRING, JSON, BYTEARRAY, TTN_UPSTREAM and TTN_DOWNSTREAM. Each of the 21
        /// keys is a separate resource entry.
        /// </summary>
        public static string ENUM_MQTT_CODING_STRING
        {
            get
            {
                return Singleton.GetString("ENUM_MQTT_CODING_STRING");
            }
        }
        public static string ENUM_MQTT_CODING_SINGLE_STRING
        {
            get
            {
                return Singleton.GetString("ENUM_MQTT_CODING_SINGLE_STRING");
            }
        }
        public static string ENUM_MQTT_CODING_SINGLE_BITCONVERTER
        {
            get
            {
                return Singleton.GetString("ENUM_MQTT_CODING_SINGLE_BITCONVERTER");
            }
        }
        public static string ENUM_MQTT_CODING_DOUBLE_STRING
        {
            get
            {
                return Singleton.GetString("ENUM_MQTT_CODING_DOUBLE_STRING");
            }
        }
        public static string ENUM_MQTT_CODING_DOUBLE_BITCONVERTER
        {
            get
            {
                return Singleton.GetString("ENUM_MQTT_CODING_DOUBLE_BITCONVERTER");
            }
        }
        public static string ENUM_MQTT_CODING_BOOLEAN_STRING
        {
            get
            {
                return Singleton.GetString("ENUM_MQTT_CODING_BOOLEAN_STRING");
            }
        }
        /// <summary>
        /// JSON sits between the BOOLEAN_STRING and BOOLEAN_BITCONVERTER getters. The order of
        /// declarations has no effect on any lookup.
        /// </summary>
        public static string ENUM_MQTT_CODING_JSON
        {
            get
            {
                return Singleton.GetString("ENUM_MQTT_CODING_JSON");
            }
        }
        public static string ENUM_MQTT_CODING_BOOLEAN_BITCONVERTER
        {
            get
            {
                return Singleton.GetString("ENUM_MQTT_CODING_BOOLEAN_BITCONVERTER");
            }
        }
        public static string ENUM_MQTT_CODING_BYTE_STRING
        {
            get
            {
                return Singleton.GetString("ENUM_MQTT_CODING_BYTE_STRING");
            }
        }
        public static string ENUM_MQTT_CODING_BYTE_BITCONVERTER
        {
            get
            {
                return Singleton.GetString("ENUM_MQTT_CODING_BYTE_BITCONVERTER");
            }
        }
        public static string ENUM_MQTT_CODING_INT32_STRING
        {
            get
            {
                return Singleton.GetString("ENUM_MQTT_CODING_INT32_STRING");
            }
        }
        public static string ENUM_MQTT_CODING_INT32_BITCONVERTER
        {
            get
            {
                return Singleton.GetString("ENUM_MQTT_CODING_INT32_BITCONVERTER");
            }
        }
        public static string ENUM_MQTT_CODING_INT64_STRING
        {
            get
            {
                return Singleton.GetString("ENUM_MQTT_CODING_INT64_STRING");
            }
        }
        public static string ENUM_MQTT_CODING_INT64_BITCONVERTER
        {
            get
            {
                return Singleton.GetString("ENUM_MQTT_CODING_INT64_BITCONVERTER");
            }
        }
        public static string ENUM_MQTT_CODING_UINT32_STRING
        {
            get
            {
                return Singleton.GetString("ENUM_MQTT_CODING_UINT32_STRING");
            }
        }
        public static string ENUM_MQTT_CODING_UINT32_BITCONVERTER
        {
            get
            {
                return Singleton.GetString("ENUM_MQTT_CODING_UINT32_BITCONVERTER");
            }
        }
        public static string ENUM_MQTT_CODING_UINT64_STRING
        {
            get
            {
                return Singleton.GetString("ENUM_MQTT_CODING_UINT64_STRING");
            }
        }
        public static string ENUM_MQTT_CODING_UINT64_BITCONVERTER
        {
            get
            {
                return Singleton.GetString("ENUM_MQTT_CODING_UINT64_BITCONVERTER");
            }
        }
        /// <summary>
        /// BYTEARRAY is a separate key from BYTE_STRING and BYTE_BITCONVERTER. Looking up one never
        /// returns another's text.
        /// </summary>
        public static string ENUM_MQTT_CODING_BYTEARRAY
        {
            get
            {
                return Singleton.GetString("ENUM_MQTT_CODING_BYTEARRAY");
            }
        }
        /// <summary>
        /// TTN_UPSTREAM here is "ENUM_MQTT_CODING_TTN_UPSTREAM", which differs from
        /// "ENUM_TTN_CODING_TTN_UPSTREAM" at the end of this class. The two texts are stored and
        /// translated separately.
        /// </summary>
        public static string ENUM_MQTT_CODING_TTN_UPSTREAM
        {
            get
            {
                return Singleton.GetString("ENUM_MQTT_CODING_TTN_UPSTREAM");
            }
        }
        public static string ENUM_MQTT_CODING_TTN_DOWNSTREAM
        {
            get
            {
                return Singleton.GetString("ENUM_MQTT_CODING_TTN_DOWNSTREAM");
            }
        }
        /// <summary>
        /// This starts 3 labels under ENUM_MQTT_QOS_: ATLEASTONE, ATMOSTONE and EXACTONE. The names
        /// are used as written, and each key copies its name exactly.
        /// </summary>
        public static string ENUM_MQTT_QOS_ATLEASTONE
        {
            get
            {
                return Singleton.GetString("ENUM_MQTT_QOS_ATLEASTONE");
            }
        }
        public static string ENUM_MQTT_QOS_ATMOSTONE
        {
            get
            {
                return Singleton.GetString("ENUM_MQTT_QOS_ATMOSTONE");
            }
        }
        public static string ENUM_MQTT_QOS_EXACTONE
        {
            get
            {
                return Singleton.GetString("ENUM_MQTT_QOS_EXACTONE");
            }
        }
        /// <summary>
        /// ENUM_FROGBLUE_MESSAGE and ENUM_FROGBLUE_TYPE are 2 single labels. Unlike the runs around
        /// them, they have no value suffix after the product prefix.
        /// </summary>
        public static string ENUM_FROGBLUE_MESSAGE
        {
            get
            {
                return Singleton.GetString("ENUM_FROGBLUE_MESSAGE");
            }
        }
        public static string ENUM_FROGBLUE_TYPE
        {
            get
            {
                return Singleton.GetString("ENUM_FROGBLUE_TYPE");
            }
        }
        /// <summary>
        /// This starts 10 labels under ENUM_TTN_CODING_: STRING, the _STRING forms for SINGLE,
        /// DOUBLE, BOOLEAN, BYTE, INT32, INT64, UINT32 and UINT64, and TTN_UPSTREAM. This set has
        /// no BITCONVERTER or DOWNSTREAM entries, so those labels exist only under the
        /// ENUM_MQTT_CODING_ prefix in this file.
        /// </summary>
        public static string ENUM_TTN_CODING_STRING
        {
            get
            {
                return Singleton.GetString("ENUM_TTN_CODING_STRING");
            }
        }
        public static string ENUM_TTN_CODING_SINGLE_STRING
        {
            get
            {
                return Singleton.GetString("ENUM_TTN_CODING_SINGLE_STRING");
            }
        }
        public static string ENUM_TTN_CODING_DOUBLE_STRING
        {
            get
            {
                return Singleton.GetString("ENUM_TTN_CODING_DOUBLE_STRING");
            }
        }
        public static string ENUM_TTN_CODING_BOOLEAN_STRING
        {
            get
            {
                return Singleton.GetString("ENUM_TTN_CODING_BOOLEAN_STRING");
            }
        }
        public static string ENUM_TTN_CODING_BYTE_STRING
        {
            get
            {
                return Singleton.GetString("ENUM_TTN_CODING_BYTE_STRING");
            }
        }
        public static string ENUM_TTN_CODING_INT32_STRING
        {
            get
            {
                return Singleton.GetString("ENUM_TTN_CODING_INT32_STRING");
            }
        }
        public static string ENUM_TTN_CODING_INT64_STRING
        {
            get
            {
                return Singleton.GetString("ENUM_TTN_CODING_INT64_STRING");
            }
        }
        public static string ENUM_TTN_CODING_UINT32_STRING
        {
            get
            {
                return Singleton.GetString("ENUM_TTN_CODING_UINT32_STRING");
            }
        }
        public static string ENUM_TTN_CODING_UINT64_STRING
        {
            get
            {
                return Singleton.GetString("ENUM_TTN_CODING_UINT64_STRING");
            }
        }
        /// <summary>
        /// TTN_UPSTREAM is the last getter, with the same one-line body as every other property. A
        /// new label is added by copying this shape and keeping the key literal equal to the
        /// property name.
        /// </summary>
        public static string ENUM_TTN_CODING_TTN_UPSTREAM
        {
            get
            {
                return Singleton.GetString("ENUM_TTN_CODING_TTN_UPSTREAM");
            }
        }
    }
}
