/*
 * Maps fixed string keys to text through static read-only properties of the partial class
 * InvisibleRes, each of which passes one literal key to Singleton.GetString and returns the result
 * unchanged. No property stores a value, so every read repeats the lookup and returns whatever
 * GetString yields at that moment. Callers reach the text by property name, while the lookup
 * depends only on the literal key, so the two can diverge without any compiler error. Apart from
 * the Singleton member that every getter uses, the code keeps no shared state and needs no
 * particular order of calls.
 */
namespace Sydefen.Resources {


    public partial class InvisibleRes {

        /// <summary>
        /// The getter is expression-bodied, so it runs on every access and keeps no copy, and two
        /// reads may differ if GetString returns different text in between. The key is the quoted
        /// literal, not the property name, so renaming the property alone leaves the lookup as it
        /// was. Any placeholders in the returned text are left for the caller to fill.
        /// </summary>
        public static string MSG_MULTIIO_FILTER_PATTERN_NO_MATCH_FORMAT_STRING => Singleton.GetString("MSG_MULTIIO_FILTER_PATTERN_NO_MATCH_FORMAT_STRING");

        /// <summary>
        /// Follows the same pattern as the entries below it: the literal passed to GetString equals
        /// the property name character for character, except for the two entries where a difference
        /// is noted.
        /// </summary>
        public static string OUTPUT_NAME => Singleton.GetString("OUTPUT_NAME");

        public static string TEXT_MIO_INVALID_CLASSD_ADDRESS => Singleton.GetString("TEXT_MIO_INVALID_CLASSD_ADDRESS");

        public static string TEXT_MIO_IMPORT_REQUIRED_ELEM_MISSING => Singleton.GetString("TEXT_MIO_IMPORT_REQUIRED_ELEM_MISSING");

        public static string TEXT_MIO_IMPORT_INVALID_ELEMENT_FOUND => Singleton.GetString("TEXT_MIO_IMPORT_INVALID_ELEMENT_FOUND");

        /// <summary>
        /// The HMCC entries come as NAME and DESCRIPTION pairs whose keys differ only in the
        /// suffix. Each half is fetched by its own call, so a change to one key affects only that
        /// property.
        /// </summary>
        public static string HMCC_DESCRIPTION => Singleton.GetString("HMCC_DESCRIPTION");

        public static string HMCC_CONNECTED_NAME => Singleton.GetString("HMCC_CONNECTED_NAME");

        public static string HMCC_CONNECTED_DESCRIPTION => Singleton.GetString("HMCC_CONNECTED_DESCRIPTION");

        public static string HMCC_SETTINGS_NAME => Singleton.GetString("HMCC_SETTINGS_NAME");

        public static string HMCC_SETTINGS_DESCRIPTION => Singleton.GetString("HMCC_SETTINGS_DESCRIPTION");

        /// <summary>
        /// These two keys carry no group prefix but are fetched the same way, by literals identical
        /// to their property names.
        /// </summary>
        public static string COMPONENT_CONTEXT_MENU_HELP_ENTRY => Singleton.GetString("COMPONENT_CONTEXT_MENU_HELP_ENTRY");

        public static string COMPONENT_SETTINGS_NAME => Singleton.GetString("COMPONENT_SETTINGS_NAME");

        public static string HMCC_SERVERURL_NAME => Singleton.GetString("HMCC_SERVERURL_NAME");

        public static string HMCC_SERVERURL_DESCRIPTION => Singleton.GetString("HMCC_SERVERURL_DESCRIPTION");

        /// <summary>
        /// A plain lookup like the MSG_ keys below it. The getter takes no arguments, so any
        /// counts, file names or line details shown with this text must be combined with it by the
        /// caller.
        /// </summary>
        public static string MSG_IMPORT_FINISHED_WITH_WARNINGS => Singleton.GetString("MSG_IMPORT_FINISHED_WITH_WARNINGS");

        public static string WV_POLLTIME_NAME => Singleton.GetString("WV_POLLTIME_NAME");

        public static string WV_POLLTIME_DESCRIPTION => Singleton.GetString("WV_POLLTIME_DESCRIPTION");

        public static string EC_SETTINGS_GROUP_NAME => Singleton.GetString("EC_SETTINGS_GROUP_NAME");

        public static string WV_EXPORTIMPORT_NAME => Singleton.GetString("WV_EXPORTIMPORT_NAME");

        public static string WV_EXPORTIMPORT_DESCRIPTION => Singleton.GetString("WV_EXPORTIMPORT_DESCRIPTION");

        public static string WV_STARTSTOP_NAME => Singleton.GetString("WV_STARTSTOP_NAME");

        public static string WV_STARTSTOP_DESCRIPTION => Singleton.GetString("WV_STARTSTOP_DESCRIPTION");

        public static string WV_STATUS_NAME => Singleton.GetString("WV_STATUS_NAME");

        public static string WV_STATUS_DESCRIPTION => Singleton.GetString("WV_STATUS_DESCRIPTION");

        /// <summary>
        /// The MSG_ entries from here on each return one fixed string per key. None of them
        /// inspects import or export results. A caller chooses which property to read.
        /// </summary>
        public static string MSG_FILE_NOT_FOUND => Singleton.GetString("MSG_FILE_NOT_FOUND");

        public static string MSG_SKIP_LINE => Singleton.GetString("MSG_SKIP_LINE");

        public static string MSG_LINE_NOT_IMPORTED => Singleton.GetString("MSG_LINE_NOT_IMPORTED");

        public static string MSG_GROUPADDRESS_IS_MISSING => Singleton.GetString("MSG_GROUPADDRESS_IS_MISSING");

        public static string MSG_DATAPOINTTYPE_IS_MISSING => Singleton.GetString("MSG_DATAPOINTTYPE_IS_MISSING");

        public static string MSG_DATAPOINTVALUE_IS_MISSING => Singleton.GetString("MSG_DATAPOINTVALUE_IS_MISSING");

        public static string MSG_IMPORT_SUCCESS => Singleton.GetString("MSG_IMPORT_SUCCESS");

        /// <summary>
        /// Separate from MSG_EXPORT_SUCCESSFUL further down. The two keys differ, so each returns
        /// the text mapped to its own key.
        /// </summary>
        public static string MSG_EXPORT_SUCCESS => Singleton.GetString("MSG_EXPORT_SUCCESS");

        public static string MSG_GROUPADDRESS_ERROR => Singleton.GetString("MSG_GROUPADDRESS_ERROR");

        public static string MSG_DATAPOINTTYPE_OR_VALUE_IS_UNKNOWN => Singleton.GetString("MSG_DATAPOINTTYPE_OR_VALUE_IS_UNKNOWN");

        public static string WV_ENABLED_NAME => Singleton.GetString("WV_ENABLED_NAME");

        public static string WV_ENABLED_DESCRIPTION => Singleton.GetString("WV_ENABLED_DESCRIPTION");

        public static string WV_VALUEINPUT_NAME => Singleton.GetString("WV_VALUEINPUT_NAME");

        public static string WV_VALUEINPUT_NAMEDESCRIPTION => Singleton.GetString("WV_VALUEINPUT_NAMEDESCRIPTION");

        /// <summary>
        /// A name ending in _FORMAT changes nothing in how the text is fetched: the raw string is
        /// returned. If a caller passes it to string.Format, it must supply at least as many
        /// arguments as the text has placeholders, or string.Format throws a FormatException.
        /// </summary>
        public static string WEBBAER_COULD_NOT_BE_STARTED_FORMAT => Singleton.GetString("WEBBAER_COULD_NOT_BE_STARTED_FORMAT");

        public static string EC_PULSEOUTPUT_NAME => Singleton.GetString("EC_PULSEOUTPUT_NAME");

        public static string EC_TIMEROUTPUT_NAME => Singleton.GetString("EC_TIMEROUTPUT_NAME");

        public static string MIO_ROUTENAME_UNSELECTED_NAME => Singleton.GetString("MIO_ROUTENAME_UNSELECTED_NAME");

        public static string EC_PC_INPUT_NAME => Singleton.GetString("EC_PC_INPUT_NAME");

        public static string EC_PC_PARSEROUTPUTENTRYLIST_NAME => Singleton.GetString("EC_PC_PARSEROUTPUTENTRYLIST_NAME");

        public static string EC_PC_PARSEROUTPUTENTRYLIST_DESCRIPTION => Singleton.GetString("EC_PC_PARSEROUTPUTENTRYLIST_DESCRIPTION");

        public static string EC_PC_PARSERCODEDATA_NAME => Singleton.GetString("EC_PC_PARSERCODEDATA_NAME");

        public static string EC_PC_PARSERCODEDATA_DESCRIPTION => Singleton.GetString("EC_PC_PARSERCODEDATA_DESCRIPTION");

        public static string EC_BASIC_OUTPUT_NAME => Singleton.GetString("EC_BASIC_OUTPUT_NAME");

        /// <summary>
        /// The SP_EMAILCOMPONENT_ keys and the PEN_ and PED_ keys below are distinct entries even
        /// where their middle parts look alike, such as TO_ADDRESSES and TOADDRESSES. Each is read
        /// through its own literal, so editing the text for one leaves the other unchanged.
        /// </summary>
        public static string SP_EMAILCOMPONENT_TO_ADDRESSES_NAME => Singleton.GetString("SP_EMAILCOMPONENT_TO_ADDRESSES_NAME");

        public static string SP_EMAILCOMPONENT_TO_ADDRESSES_DESCRIPTION => Singleton.GetString("SP_EMAILCOMPONENT_TO_ADDRESSES_DESCRIPTION");

        public static string SP_EMAILCOMPONENT_SUBJECTLINE_NAME => Singleton.GetString("SP_EMAILCOMPONENT_SUBJECTLINE_NAME");

        public static string SP_EMAILCOMPONENT_SUBJECTLINE_DESCRIPTION => Singleton.GetString("SP_EMAILCOMPONENT_SUBJECTLINE_DESCRIPTION");

        public static string SP_EMAILCOMPONENT_MESSAGEBODY_NAME => Singleton.GetString("SP_EMAILCOMPONENT_MESSAGEBODY_NAME");

        public static string SP_EMAILCOMPONENT_MESSAGEBODY_DESCRIPTION => Singleton.GetString("SP_EMAILCOMPONENT_MESSAGEBODY_DESCRIPTION");

        public static string SP_EMAILCOMPONENT_SENDEMAIL_DESCRIPTION => Singleton.GetString("SP_EMAILCOMPONENT_SENDEMAIL_DESCRIPTION");

        public static string SP_EMAILCOMPONENT_SENDEMAIL_NAME => Singleton.GetString("SP_EMAILCOMPONENT_SENDEMAIL_NAME");

        /// <summary>
        /// PEN_ and PED_ entries come in pairs that share a middle part, one ending in _NAME and
        /// the other in _HELP. They are independent lookups, with no link between them beyond the
        /// shared spelling.
        /// </summary>
        public static string PEN_TOADDRESSES_NAME => Singleton.GetString("PEN_TOADDRESSES_NAME");

        public static string PED_TOADDRESSES_HELP => Singleton.GetString("PED_TOADDRESSES_HELP");

        public static string PEN_SUBJECTLINE_NAME => Singleton.GetString("PEN_SUBJECTLINE_NAME");

        public static string PED_SUBJECTLINE_HELP => Singleton.GetString("PED_SUBJECTLINE_HELP");

        public static string PEN_MESSAGEBODY_NAME => Singleton.GetString("PEN_MESSAGEBODY_NAME");

        public static string PED_MESSAGEBODY_HELP => Singleton.GetString("PED_MESSAGEBODY_HELP");

        public static string TEXT_EMAILCOMPONENT_NOTOADDRESS => Singleton.GetString("TEXT_EMAILCOMPONENT_NOTOADDRESS");

        public static string PEN_SENDDELAY_NAME => Singleton.GetString("PEN_SENDDELAY_NAME");

        public static string PED_SENDDELAY_HELP => Singleton.GetString("PED_SENDDELAY_HELP");

        public static string PEN_SENDSENTEMAILSTOMAILMESSAGEIO_NAME => Singleton.GetString("PEN_SENDSENTEMAILSTOMAILMESSAGEIO_NAME");

        public static string PED_SENDSENTEMAILSTOMAILMESSAGEIO_HELP => Singleton.GetString("PED_SENDSENTEMAILSTOMAILMESSAGEIO_HELP");

        /// <summary>
        /// The DTSET_ pair follows the NAME and DESCRIPTION shape: two separate keys read by two
        /// separate getters.
        /// </summary>
        public static string DTSET_DATETIMETYPE_NAME => Singleton.GetString("DTSET_DATETIMETYPE_NAME");

        public static string DTSET_DATETIMETYPE_DESCRIPTION => Singleton.GetString("DTSET_DATETIMETYPE_DESCRIPTION");

        /// <summary>
        /// Each MAXWAECHTER_ entry is its own key ending in _MSG. The getter adds nothing to the
        /// text, so any value or time shown with the message must be joined to it by the caller.
        /// </summary>
        public static string MAXWAECHTER_SYNCIMPULSE_RECEIVED_MSG => Singleton.GetString("MAXWAECHTER_SYNCIMPULSE_RECEIVED_MSG");

        public static string MAXWAECHTER_EXTERNALEVENT_EMERGENCYOPERATION_MSG => Singleton.GetString("MAXWAECHTER_EXTERNALEVENT_EMERGENCYOPERATION_MSG");

        public static string MAXWAECHTER_WORK_IMPULSE_LOSS_MSG => Singleton.GetString("MAXWAECHTER_WORK_IMPULSE_LOSS_MSG");

        public static string MAXWAECHTER_SYNCHRONISATION_IMPULSE_LOSS_MSG => Singleton.GetString("MAXWAECHTER_SYNCHRONISATION_IMPULSE_LOSS_MSG");

        public static string MAXWAECHTER_DOUBLE_RATE_BRIDGE_MSG => Singleton.GetString("MAXWAECHTER_DOUBLE_RATE_BRIDGE_MSG");

        public static string MAXWAECHTER_SETPOINT_VALUE_OVERFLOW_MSG => Singleton.GetString("MAXWAECHTER_SETPOINT_VALUE_OVERFLOW_MSG");

        public static string MAXWAECHTER_COUNTER_IMPULSE_LOSS_MSG => Singleton.GetString("MAXWAECHTER_COUNTER_IMPULSE_LOSS_MSG");

        public static string MAXWAECHTER_POWERRATING_IMPULSE_LOSS_MSG => Singleton.GetString("MAXWAECHTER_POWERRATING_IMPULSE_LOSS_MSG");

        public static string PEN_WAITFORSENDDELAY_NAME => Singleton.GetString("PEN_WAITFORSENDDELAY_NAME");

        public static string PED_WAITFORSENDDELAY_HELP => Singleton.GetString("PED_WAITFORSENDDELAY_HELP");

        public static string SP_EMAILCOMPONENT_DIAGNOSTICOUTPUT_NAME => Singleton.GetString("SP_EMAILCOMPONENT_DIAGNOSTICOUTPUT_NAME");

        public static string SP_EMAILCOMPONENT_DIAGNOSTICOUTPUT_DESCRIPTION => Singleton.GetString("SP_EMAILCOMPONENT_DIAGNOSTICOUTPUT_DESCRIPTION");

        public static string MSG_MISSING_SECTION => Singleton.GetString("MSG_MISSING_SECTION");

        public static string EC_SEQ_SP_DELAY_NAME => Singleton.GetString("EC_SEQ_SP_DELAY_NAME");

        /// <summary>
        /// The SP_TIMEMASTER_ block holds one NAME and DESCRIPTION pair for ON_ERROR and for
        /// STATEVALUES. Each other setting gets a SET and a GET entry, each with a NAME and a
        /// DESCRIPTION, which makes four keys per setting. For example, display brightness spans
        /// the four properties that follow this pair.
        /// </summary>
        public static string SP_TIMEMASTER_ON_ERROR_NAME => Singleton.GetString("SP_TIMEMASTER_ON_ERROR_NAME");

        public static string SP_TIMEMASTER_ON_ERROR_DESCRIPTION => Singleton.GetString("SP_TIMEMASTER_ON_ERROR_DESCRIPTION");

        public static string SP_TIMEMASTER_SETDISPLAYBRIGHTNESS_NAME => Singleton.GetString("SP_TIMEMASTER_SETDISPLAYBRIGHTNESS_NAME");

        public static string SP_TIMEMASTER_SETDISPLAYBRIGHTNESS_DESCRIPTION => Singleton.GetString("SP_TIMEMASTER_SETDISPLAYBRIGHTNESS_DESCRIPTION");

        public static string SP_TIMEMASTER_GETDISPLAYBRIGHTNESS_NAME => Singleton.GetString("SP_TIMEMASTER_GETDISPLAYBRIGHTNESS_NAME");

        public static string SP_TIMEMASTER_GETDISPLAYBRIGHTNESS_DESCRIPTION => Singleton.GetString("SP_TIMEMASTER_GETDISPLAYBRIGHTNESS_DESCRIPTION");

        public static string SP_TIMEMASTER_SETLEDBRIGHTNESS_NAME => Singleton.GetString("SP_TIMEMASTER_SETLEDBRIGHTNESS_NAME");

        public static string SP_TIMEMASTER_SETLEDBRIGHTNESS_DESCRIPTION => Singleton.GetString("SP_TIMEMASTER_SETLEDBRIGHTNESS_DESCRIPTION");

        public static string SP_TIMEMASTER_GETLEDBRIGHTNESS_NAME => Singleton.GetString("SP_TIMEMASTER_GETLEDBRIGHTNESS_NAME");

        public static string SP_TIMEMASTER_GETLEDBRIGHTNESS_DESCRIPTION => Singleton.GetString("SP_TIMEMASTER_GETLEDBRIGHTNESS_DESCRIPTION");

        public static string SP_TIMEMASTER_SETSUM_NAME => Singleton.GetString("SP_TIMEMASTER_SETSUM_NAME");

        public static string SP_TIMEMASTER_SETSUM_DESCRIPTION => Singleton.GetString("SP_TIMEMASTER_SETSUM_DESCRIPTION");

        public static string SP_TIMEMASTER_GETSUM_NAME => Singleton.GetString("SP_TIMEMASTER_GETSUM_NAME");

        public static string SP_TIMEMASTER_GETSUM_DESCRIPTION => Singleton.GetString("SP_TIMEMASTER_GETSUM_DESCRIPTION");

        public static string SP_TIMEMASTER_SETGREENRINGLED_NAME => Singleton.GetString("SP_TIMEMASTER_SETGREENRINGLED_NAME");

        public static string SP_TIMEMASTER_SETGREENRINGLED_DESCRIPTION => Singleton.GetString("SP_TIMEMASTER_SETGREENRINGLED_DESCRIPTION");

        public static string SP_TIMEMASTER_GETGREENRINGLED_NAME => Singleton.GetString("SP_TIMEMASTER_GETGREENRINGLED_NAME");

        public static string SP_TIMEMASTER_GETGREENRINGLED_DESCRIPTION => Singleton.GetString("SP_TIMEMASTER_GETGREENRINGLED_DESCRIPTION");

        public static string SP_TIMEMASTER_SETREDRINGLED_NAME => Singleton.GetString("SP_TIMEMASTER_SETREDRINGLED_NAME");

        public static string SP_TIMEMASTER_SETREDRINGLED_DESCRIPTION => Singleton.GetString("SP_TIMEMASTER_SETREDRINGLED_DESCRIPTION");

        public static string SP_TIMEMASTER_GETREDRINGLED_NAME => Singleton.GetString("SP_TIMEMASTER_GETREDRINGLED_NAME");

        public static string SP_TIMEMASTER_GETREDRINGLED_DESCRIPTION => Singleton.GetString("SP_TIMEMASTER_GETREDRINGLED_DESCRIPTION");

        /// <summary>
        /// POWERUSBHOST1 and POWERUSBHOST2 follow the same four-key shape. The digit belongs to the
        /// key as written, so each host's texts are fetched separately.
        /// </summary>
        public static string SP_TIMEMASTER_SETPOWERUSBHOST1_NAME => Singleton.GetString("SP_TIMEMASTER_SETPOWERUSBHOST1_NAME");

        public static string SP_TIMEMASTER_SETPOWERUSBHOST1_DESCRIPTION => Singleton.GetString("SP_TIMEMASTER_SETPOWERUSBHOST1_DESCRIPTION");

        public static string SP_TIMEMASTER_GETPOWERUSBHOST1_NAME => Singleton.GetString("SP_TIMEMASTER_GETPOWERUSBHOST1_NAME");

        public static string SP_TIMEMASTER_GETPOWERUSBHOST1_DESCRIPTION => Singleton.GetString("SP_TIMEMASTER_GETPOWERUSBHOST1_DESCRIPTION");

        public static string SP_TIMEMASTER_SETPOWERUSBHOST2_NAME => Singleton.GetString("SP_TIMEMASTER_SETPOWERUSBHOST2_NAME");

        public static string SP_TIMEMASTER_SETPOWERUSBHOST2_DESCRIPTION => Singleton.GetString("SP_TIMEMASTER_SETPOWERUSBHOST2_DESCRIPTION");

        public static string SP_TIMEMASTER_GETPOWERUSBHOST2_NAME => Singleton.GetString("SP_TIMEMASTER_GETPOWERUSBHOST2_NAME");

        public static string SP_TIMEMASTER_GETPOWERUSBHOST2_DESCRIPTION => Singleton.GetString("SP_TIMEMASTER_GETPOWERUSBHOST2_DESCRIPTION");

        /// <summary>
        /// These two error texts are returned as stored. No type check or range check runs here,
        /// and a caller reporting a wrong type or an out-of-range value reads the matching
        /// property.
        /// </summary>
        public static string ERRORMSG_TIMEMASTER_WRONGVALUETYPE => Singleton.GetString("ERRORMSG_TIMEMASTER_WRONGVALUETYPE");

        public static string ERRORMSG_TIMEMASTER_VALUEOUTOFRANGE => Singleton.GetString("ERRORMSG_TIMEMASTER_VALUEOUTOFRANGE");

        public static string SP_TIMEMASTER_STATEVALUES_NAME => Singleton.GetString("SP_TIMEMASTER_STATEVALUES_NAME");

        public static string SP_TIMEMASTER_STATEVALUES_DESCRIPTION => Singleton.GetString("SP_TIMEMASTER_STATEVALUES_DESCRIPTION");

        /// <summary>
        /// The EC_GL_ entries pair a NAME and a DESCRIPTION for each of the four log fields,
        /// header, number, date and time, which makes eight independent keys.
        /// </summary>
        public static string EC_GL_LOGHEADER_NAME => Singleton.GetString("EC_GL_LOGHEADER_NAME");

        public static string EC_GL_LOGHEADER_DESCRIPTION => Singleton.GetString("EC_GL_LOGHEADER_DESCRIPTION");

        public static string EC_GL_LOGNUMBER_NAME => Singleton.GetString("EC_GL_LOGNUMBER_NAME");

        public static string EC_GL_LOGNUMBER_DESCRIPTION => Singleton.GetString("EC_GL_LOGNUMBER_DESCRIPTION");

        public static string EC_GL_LOGDATE_NAME => Singleton.GetString("EC_GL_LOGDATE_NAME");

        public static string EC_GL_LOGDATE_DESCRIPTION => Singleton.GetString("EC_GL_LOGDATE_DESCRIPTION");

        public static string EC_GL_LOGTIME_NAME => Singleton.GetString("EC_GL_LOGTIME_NAME");

        public static string EC_GL_LOGTIME_DESCRIPTION => Singleton.GetString("EC_GL_LOGTIME_DESCRIPTION");

        public static string MSG_EXPORT_SUCCESSFUL => Singleton.GetString("MSG_EXPORT_SUCCESSFUL");

        public static string MSG_EXPORT_NOT_SUCCESSFUL => Singleton.GetString("MSG_EXPORT_NOT_SUCCESSFUL");

        /// <summary>
        /// SS_VOIPSETTINGSDATA_ pairs NAME with HELP rather than DESCRIPTION. The suffix is part of
        /// the literal, so a lookup built with _DESCRIPTION would use a different key.
        /// </summary>
        public static string SS_VOIPSETTINGSDATA_NAME => Singleton.GetString("SS_VOIPSETTINGSDATA_NAME");

        public static string SS_VOIPSETTINGSDATA_HELP => Singleton.GetString("SS_VOIPSETTINGSDATA_HELP");

        /// <summary>
        /// Like the other _FORMAT entries, this returns unformatted text. No port range is checked
        /// in the getter.
        /// </summary>
        public static string VOIPSETTINGSFORM_INVALID_PORT_RANGE_MESSAGE_FORMAT => Singleton.GetString("VOIPSETTINGSFORM_INVALID_PORT_RANGE_MESSAGE_FORMAT");

        public static string VOIPSETTINGSFORM_NOT_POSITIVE_NUMBER_FORMAT => Singleton.GetString("VOIPSETTINGSFORM_NOT_POSITIVE_NUMBER_FORMAT");

        public static string VOIPSETTINGSFORM_USERID_CONTAINS_ILLEGAL_CHARS => Singleton.GetString("VOIPSETTINGSFORM_USERID_CONTAINS_ILLEGAL_CHARS");

        public static string VOIPSETTINGSFORM_FIELD_MAY_NOT_BE_EMPTY_FORMAT => Singleton.GetString("VOIPSETTINGSFORM_FIELD_MAY_NOT_BE_EMPTY_FORMAT");

        /// <summary>
        /// The digits in this name are part of the key string as it stands. The getter compares no
        /// number and only returns the text.
        /// </summary>
        public static string MSG_BUILDNUMBER_LESSTHAN_1_2_37 => Singleton.GetString("MSG_BUILDNUMBER_LESSTHAN_1_2_37");

        /// <summary>
        /// Each VOIPDLL_ERRORCODE_ property returns text only. Nothing in this class maps an error
        /// code value to one of these properties, so the caller must pick the right one.
        /// </summary>
        public static string VOIPDLL_ERRORCODE_ILLEGAL_SYNTAX => Singleton.GetString("VOIPDLL_ERRORCODE_ILLEGAL_SYNTAX");

        public static string VOIPDLL_ERRORCODE_SIP_TRANSPORT_DNS_RESOLUTION_FAILED => Singleton.GetString("VOIPDLL_ERRORCODE_SIP_TRANSPORT_DNS_RESOLUTION_FAILED");

        public static string VOIPDLL_ERRORCODE_SIP_USERINTERFACE_CALL_REJECTED => Singleton.GetString("VOIPDLL_ERRORCODE_SIP_USERINTERFACE_CALL_REJECTED");

        public static string VOIPDLL_ERRORCODE_SIP_USERINTERFACE_REGISTRATION_AUTHORIZATION_FAILED => Singleton.GetString("VOIPDLL_ERRORCODE_SIP_USERINTERFACE_REGISTRATION_AUTHORIZATION_FAILED");

        public static string VOIPDLL_ERRORCODE_SIP_USERINTERFACE_REGISTRATION_FAILED => Singleton.GetString("VOIPDLL_ERRORCODE_SIP_USERINTERFACE_REGISTRATION_FAILED");

        public static string VOIPDLL_ERRORCODE_SIP_SOCKET_BIND => Singleton.GetString("VOIPDLL_ERRORCODE_SIP_SOCKET_BIND");

        public static string VOIPDLL_ERRORCODE_CALL_NO_RESPONSE => Singleton.GetString("VOIPDLL_ERRORCODE_CALL_NO_RESPONSE");

        public static string VOIPDLL_ERRORCODE_REGISTRATION_NO_RESPONSE => Singleton.GetString("VOIPDLL_ERRORCODE_REGISTRATION_NO_RESPONSE");

        public static string VOIP_MSG_CALL_NOT_POSSIBLE_PROXY_MODE_NOT_ACTIVE => Singleton.GetString("VOIP_MSG_CALL_NOT_POSSIBLE_PROXY_MODE_NOT_ACTIVE");

        public static string VOIPDLL_ERRORCODE_PROXYAUTHENTICATION_FAILED => Singleton.GetString("VOIPDLL_ERRORCODE_PROXYAUTHENTICATION_FAILED");

        /// <summary>
        /// These two return display text for list entries. If a caller compares a selected item
        /// against them, the comparison uses whatever GetString returns at that moment, not a fixed
        /// constant.
        /// </summary>
        public static string VOIPDLL_SETTINGS_COMBOBOX_LOCAL_MODE => Singleton.GetString("VOIPDLL_SETTINGS_COMBOBOX_LOCAL_MODE");

        public static string VOIPDLL_SETTINGS_COMBOBOX_PROXY_MODE => Singleton.GetString("VOIPDLL_SETTINGS_COMBOBOX_PROXY_MODE");

        /// <summary>
        /// Unlike the entries around it, the key is not the property name: the property begins with
        /// VOIP_ but the literal begins with VOIPDLL_. A search for the property name therefore
        /// won't find the key, and the lookup uses the VOIPDLL_ form.
        /// </summary>
        public static string VOIP_SP_SIP_PROGRESS_NAME => Singleton.GetString("VOIPDLL_SP_SIP_PROGRESS_NAME");

        /// <summary>
        /// The same prefix difference as the entry above: the literal begins with VOIPDLL_, while
        /// the rest of the key, DECRIPTION included, matches the property name as written.
        /// </summary>
        public static string VOIP_SP_SIP_PROGRESS_DECRIPTION => Singleton.GetString("VOIPDLL_SP_SIP_PROGRESS_DECRIPTION");

        public static string MIO_MSG_ENTRY_INUSE => Singleton.GetString("MIO_MSG_ENTRY_INUSE");

        /// <summary>
        /// A single error text with no condition attached. The getter does not check which mode is
        /// active.
        /// </summary>
        public static string VOIP_ERRORMSG_REGISTER_ACTIONS_ONLY_IN_PROXY_MODE => Singleton.GetString("VOIP_ERRORMSG_REGISTER_ACTIONS_ONLY_IN_PROXY_MODE");

        /// <summary>
        /// Each in-progress SIP action key has a _COMPLETED partner, but the stems differ between
        /// pairs. REGISTERING pairs with REGISTER_COMPLETED, while UNREGISTERING pairs with
        /// UNREGISTERING_COMPLETED, so a partner key cannot be formed by appending a suffix to
        /// another key.
        /// </summary>
        public static string VOIP_SIP_ACTIONS_REGISTERING => Singleton.GetString("VOIP_SIP_ACTIONS_REGISTERING");

        public static string VOIP_SIP_ACTIONS_REGISTER_COMPLETED => Singleton.GetString("VOIP_SIP_ACTIONS_REGISTER_COMPLETED");

        public static string VOIP_SIP_ACTIONS_UNREGISTERING => Singleton.GetString("VOIP_SIP_ACTIONS_UNREGISTERING");

        public static string VOIP_SIP_ACTIONS_UNREGISTERING_COMPLETED => Singleton.GetString("VOIP_SIP_ACTIONS_UNREGISTERING_COMPLETED");

        public static string VOIP_SIP_ACTIONS_CALLING => Singleton.GetString("VOIP_SIP_ACTIONS_CALLING");

        public static string VOIP_SIP_ACTIONS_CALLING_COMPLETED => Singleton.GetString("VOIP_SIP_ACTIONS_CALLING_COMPLETED");

        public static string VOIP_SIP_ACTIONS_CANCELING => Singleton.GetString("VOIP_SIP_ACTIONS_CANCELING");

        public static string VOIP_SIP_ACTIONS_CANCELING_COMPLETED => Singleton.GetString("VOIP_SIP_ACTIONS_CANCELING_COMPLETED");

        public static string VOIP_SIP_ACTIONS_HANG_UP => Singleton.GetString("VOIP_SIP_ACTIONS_HANG_UP");

        public static string VOIP_SIP_ACTIONS_HANG_UP_COMPLETED => Singleton.GetString("VOIP_SIP_ACTIONS_HANG_UP_COMPLETED");

        /// <summary>
        /// Another SP_EMAILCOMPONENT_ NAME and DESCRIPTION pair, kept apart from the earlier email
        /// entries in this list but looked up the same way.
        /// </summary>
        public static string SP_EMAILCOMPONENT_CAMARCHIVEDATA_NAME => Singleton.GetString("SP_EMAILCOMPONENT_CAMARCHIVEDATA_NAME");

        public static string SP_EMAILCOMPONENT_CAMARCHIVEDATA_DESCRIPTION => Singleton.GetString("SP_EMAILCOMPONENT_CAMARCHIVEDATA_DESCRIPTION");

        /// <summary>
        /// The SS_VOIPIMPORTEXPORTDATA_ pair uses DESCRIPTION, not the HELP suffix of the
        /// SS_VOIPSETTINGSDATA_ pair above. Each suffix is fixed in its own literal.
        /// </summary>
        public static string SS_VOIPIMPORTEXPORTDATA_NAME => Singleton.GetString("SS_VOIPIMPORTEXPORTDATA_NAME");

        public static string SS_VOIPIMPORTEXPORTDATA_DESCRIPTION => Singleton.GetString("SS_VOIPIMPORTEXPORTDATA_DESCRIPTION");

        /// <summary>
        /// The last entry has a NAME key and no DESCRIPTION partner, so a caller wanting a
        /// description for it has no property here to read.
        /// </summary>
        public static string EC_MAW_CUMULATED_POWER_SP_NAME => Singleton.GetString("EC_MAW_CUMULATED_POWER_SP_NAME");
    }
}
