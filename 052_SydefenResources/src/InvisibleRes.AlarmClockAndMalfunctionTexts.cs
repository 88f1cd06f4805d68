/*
 * Exposes a fixed set of text keys as static read-only string properties of InvisibleRes, and each
 * property resolves its text by passing its own key literal to Singleton.GetString. Nothing is
 * stored here. Every read runs a fresh lookup, so callers get whatever GetString returns at that
 * moment. The properties do not depend on each other and share no state beyond the Singleton
 * member they all call. No call order is needed among them. Callers reference a property instead
 * of a raw key string, which keeps each key literal written in one place.
 */
namespace Sydefen.Resources
{
	public partial class InvisibleRes
	{
		/// <summary>
		/// Each property is expression-bodied (=&gt;) with no setter, so it is read-only and its
		/// body runs again on every access rather than once. Code that uses the same text many
		/// times, for example inside a loop, can read it once into a local to avoid repeated
		/// lookups.
		/// </summary>
		public static string EC_MAW_CUMULATED_POWER_SP_DESCRIPTION => Singleton.GetString("EC_MAW_CUMULATED_POWER_SP_DESCRIPTION");
		/// <summary>
		/// In every property of this class body, the key literal is character-for-character the
		/// same as the property name. Only the literal reaches GetString. Renaming a property with
		/// a refactoring tool leaves the old key in place, and editing the literal changes which
		/// entry is fetched without any compiler error.
		/// </summary>
		public static string VOIPDLL_ERRORCODE_ISE_ERROR_NOT_OPEN => Singleton.GetString("VOIPDLL_ERRORCODE_ISE_ERROR_NOT_OPEN");
		/// <summary>
		/// These are properties, not const fields, so their values are not compile-time constants.
		/// They cannot appear in attribute arguments, switch case labels or default parameter
		/// values, and can only be read at run time.
		/// </summary>
		public static string VOIP_MSG_CALL_BABYPHONE_NOT_AVAILABLE_IN_PROXY_MODE => Singleton.GetString("VOIP_MSG_CALL_BABYPHONE_NOT_AVAILABLE_IN_PROXY_MODE");
		public static string VOIP_SIP_ACTIONS_OPENING_SIP => Singleton.GetString("VOIP_SIP_ACTIONS_OPENING_SIP");
		public static string VOIP_SIP_ACTIONS_OPENING_SIP_COMPLETED => Singleton.GetString("VOIP_SIP_ACTIONS_OPENING_SIP_COMPLETED");
		/// <summary>
		/// The order of the properties carries no meaning, because each one is looked up by its own
		/// key and not by position. Entries can be moved, regrouped or sorted without changing any
		/// result.
		/// </summary>
		public static string MSGREC_MSG_EMAIL_COULD_NOT_BE_PARSED_CORRECTLY => Singleton.GetString("MSGREC_MSG_EMAIL_COULD_NOT_BE_PARSED_CORRECTLY");
		/// <summary>
		/// All members are static, so callers read them through the class name, as in
		/// InvisibleRes.EMAILFORMULA_REPLY_CHARS_IN_SUBJECT. No instance of InvisibleRes is created
		/// or needed.
		/// </summary>
		public static string EMAILFORMULA_REPLY_CHARS_IN_SUBJECT => Singleton.GetString("EMAILFORMULA_REPLY_CHARS_IN_SUBJECT");
		public static string MSGREC_INVALID_EMAIL_SUBJECT_TEXT => Singleton.GetString("MSGREC_INVALID_EMAIL_SUBJECT_TEXT");
		/// <summary>
		/// Keys ending in _NAME and _DESCRIPTION with the same stem are two independent lookups.
		/// Nothing here ties them together, so adding, removing or renaming one half of a pair
		/// leaves the other untouched.
		/// </summary>
		public static string ECV_AR_SP_DELAY_NAME => Singleton.GetString("ECV_AR_SP_DELAY_NAME");
		public static string ECV_AR_SP_DELAY_DESCRIPTION => Singleton.GetString("ECV_AR_SP_DELAY_DESCRIPTION");
		public static string SP_EMAILCOMPONENT_SENDATTACHMENTFILEREF_NAME => Singleton.GetString("SP_EMAILCOMPONENT_SENDATTACHMENTFILEREF_NAME");
		public static string SP_EMAILCOMPONENT_SENDATTACHMENTFILEREF_DERSCRIPTION => Singleton.GetString("SP_EMAILCOMPONENT_SENDATTACHMENTFILEREF_DERSCRIPTION");
		/// <summary>
		/// The text comes back exactly as GetString returns it, and nothing here applies arguments
		/// to it. Any values to be inserted must be supplied by the caller, for example through
		/// string.Format, after reading the property.
		/// </summary>
		public static string MSG_EMAILCOMPONENT_SENDATTACHMENTFILE_NOT_EXISTING_FORMATSTRING => Singleton.GetString("MSG_EMAILCOMPONENT_SENDATTACHMENTFILE_NOT_EXISTING_FORMATSTRING");
		public static string TEXT_EMAILCOMPONENT_EMAIL_RETRIEVE_IN_PROGRESS => Singleton.GetString("TEXT_EMAILCOMPONENT_EMAIL_RETRIEVE_IN_PROGRESS");
		public static string EMAILFORMULA_FORWARD_CHARS_IN_SUBJECT => Singleton.GetString("EMAILFORMULA_FORWARD_CHARS_IN_SUBJECT");
		/// <summary>
		/// Like its neighbours, this pair is one NAME key and one DESCRIPTION key for the same
		/// stem, each read separately.
		/// </summary>
		public static string SP_ECC_SUM_NAME => Singleton.GetString("SP_ECC_SUM_NAME");
		public static string SP_ECC_SUM_DESCRIPTION => Singleton.GetString("SP_ECC_SUM_DESCRIPTION");
		/// <summary>
		/// This NAME and DESCRIPTION pair stands alone. The EC_MM_ entries after it switch to a
		/// different pattern.
		/// </summary>
		public static string EC_MM_CYCLICMONITORINGTIME_NAME => Singleton.GetString("EC_MM_CYCLICMONITORINGTIME_NAME");
		public static string EC_MM_CYCLICMONITORINGTIME_DESCRIPTION => Singleton.GetString("EC_MM_CYCLICMONITORINGTIME_DESCRIPTION");
		/// <summary>
		/// From here through EC_MM_MALFUNCTION_END_WAS_ACKED_DEFAULT_TEXT, the EC_MM_ keys come in
		/// seven groups of three: _TEXT_NAME, _TEXT_DESCRIPTION and _DEFAULT_TEXT for the same
		/// stem. A new stem in this run needs all three properties to keep the pattern.
		/// </summary>
		public static string EC_MM_MALFUNCTION_OCCURED_TEXT_NAME => Singleton.GetString("EC_MM_MALFUNCTION_OCCURED_TEXT_NAME");
		public static string EC_MM_MALFUNCTION_OCCURED_TEXT_DESCRIPTION => Singleton.GetString("EC_MM_MALFUNCTION_OCCURED_TEXT_DESCRIPTION");
		/// <summary>
		/// The _DEFAULT_TEXT key is a lookup of its own. Nothing in this property falls back to it,
		/// or from it to another key, so any choice between a configured text and this default is
		/// made by the caller.
		/// </summary>
		public static string EC_MM_MALFUNCTION_OCCURED_DEFAULT_TEXT => Singleton.GetString("EC_MM_MALFUNCTION_OCCURED_DEFAULT_TEXT");
		public static string EC_MM_MALFUNCTION_WAITS_ACK_TEXT_NAME => Singleton.GetString("EC_MM_MALFUNCTION_WAITS_ACK_TEXT_NAME");
		public static string EC_MM_MALFUNCTION_WAITS_ACK_TEXT_DESCRIPTION => Singleton.GetString("EC_MM_MALFUNCTION_WAITS_ACK_TEXT_DESCRIPTION");
		public static string EC_MM_MALFUNCTION_WAITS_ACK_DEFAULT_TEXT => Singleton.GetString("EC_MM_MALFUNCTION_WAITS_ACK_DEFAULT_TEXT");
		public static string EC_MM_MALFUNCTION_WAS_ACKED_TEXT_NAME => Singleton.GetString("EC_MM_MALFUNCTION_WAS_ACKED_TEXT_NAME");
		public static string EC_MM_MALFUNCTION_WAS_ACKED_TEXT_DESCRIPTION => Singleton.GetString("EC_MM_MALFUNCTION_WAS_ACKED_TEXT_DESCRIPTION");
		public static string EC_MM_MALFUNCTION_WAS_ACKED_DEFAULT_TEXT => Singleton.GetString("EC_MM_MALFUNCTION_WAS_ACKED_DEFAULT_TEXT");
		public static string EC_MM_MALFUNCTION_IS_NO_LONGER_ACTIVE_TEXT_NAME => Singleton.GetString("EC_MM_MALFUNCTION_IS_NO_LONGER_ACTIVE_TEXT_NAME");
		public static string EC_MM_MALFUNCTION_IS_NO_LONGER_ACTIVE_TEXT_DESCRIPTION => Singleton.GetString("EC_MM_MALFUNCTION_IS_NO_LONGER_ACTIVE_TEXT_DESCRIPTION");
		public static string EC_MM_MALFUNCTION_IS_NO_LONGER_ACTIVE_DEFAULT_TEXT => Singleton.GetString("EC_MM_MALFUNCTION_IS_NO_LONGER_ACTIVE_DEFAULT_TEXT");
		public static string EC_MM_MALFUNCTION_END_TEXT_NAME => Singleton.GetString("EC_MM_MALFUNCTION_END_TEXT_NAME");
		public static string EC_MM_MALFUNCTION_END_TEXT_DESCRIPTION => Singleton.GetString("EC_MM_MALFUNCTION_END_TEXT_DESCRIPTION");
		public static string EC_MM_MALFUNCTION_END_DEFAULT_TEXT => Singleton.GetString("EC_MM_MALFUNCTION_END_DEFAULT_TEXT");
		public static string EC_MM_MALFUNCTION_END_WAITS_ACK_TEXT_NAME => Singleton.GetString("EC_MM_MALFUNCTION_END_WAITS_ACK_TEXT_NAME");
		public static string EC_MM_MALFUNCTION_END_WAITS_ACK_TEXT_DESCRIPTION => Singleton.GetString("EC_MM_MALFUNCTION_END_WAITS_ACK_TEXT_DESCRIPTION");
		public static string EC_MM_MALFUNCTION_END_WAITS_ACK_DEFAULT_TEXT => Singleton.GetString("EC_MM_MALFUNCTION_END_WAITS_ACK_DEFAULT_TEXT");
		public static string EC_MM_MALFUNCTION_END_WAS_ACKED_TEXT_NAME => Singleton.GetString("EC_MM_MALFUNCTION_END_WAS_ACKED_TEXT_NAME");
		public static string EC_MM_MALFUNCTION_END_WAS_ACKED_TEXT_DESCRIPTION => Singleton.GetString("EC_MM_MALFUNCTION_END_WAS_ACKED_TEXT_DESCRIPTION");
		public static string EC_MM_MALFUNCTION_END_WAS_ACKED_DEFAULT_TEXT => Singleton.GetString("EC_MM_MALFUNCTION_END_WAS_ACKED_DEFAULT_TEXT");
		/// <summary>
		/// This pair uses the SP_ prefix, while the following OPC_CLIENT entries mix SP_ and EC_
		/// prefixes for similar stems. Each key stays distinct because the prefix is part of the
		/// literal.
		/// </summary>
		public static string SP_INCOMING_MAILER_MESSAGE_NAME => Singleton.GetString("SP_INCOMING_MAILER_MESSAGE_NAME");
		public static string SP_INCOMING_MAILER_MESSAGE_DESCRIPTION => Singleton.GetString("SP_INCOMING_MAILER_MESSAGE_DESCRIPTION");
		public static string SP_OPC_CLIENT_CONNECTION_STATE_NAME => Singleton.GetString("SP_OPC_CLIENT_CONNECTION_STATE_NAME");
		public static string SP_OPC_CLIENT_CONNECTION_STATE_DESCRIPTION => Singleton.GetString("SP_OPC_CLIENT_CONNECTION_STATE_DESCRIPTION");
		public static string EC_OPC_CLIENT_SERVERNAME_NAME => Singleton.GetString("EC_OPC_CLIENT_SERVERNAME_NAME");
		public static string EC_OPC_CLIENT_SERVERNAME_DESCRIPTION => Singleton.GetString("EC_OPC_CLIENT_SERVERNAME_DESCRIPTION");
		public static string EC_OPC_CLIENT_SERVERHOST_NAME => Singleton.GetString("EC_OPC_CLIENT_SERVERHOST_NAME");
		public static string EC_OPC_CLIENT_SERVERHOST_DESCRIPTION => Singleton.GetString("EC_OPC_CLIENT_SERVERHOST_DESCRIPTION");
		/// <summary>
		/// EC_OPC_CLIENT_CONNECTION_STATE_* and SP_OPC_CLIENT_CONNECTION_STATE_* differ only in
		/// prefix. They are separate keys and separate properties, and one never resolves to the
		/// other.
		/// </summary>
		public static string EC_OPC_CLIENT_CONNECTION_STATE_NAME => Singleton.GetString("EC_OPC_CLIENT_CONNECTION_STATE_NAME");
		public static string EC_OPC_CLIENT_CONNECTION_STATE_DESCRIPTION => Singleton.GetString("EC_OPC_CLIENT_CONNECTION_STATE_DESCRIPTION");
		public static string EC_CONSUMPTION_VALUE_INPUT_LIST_NAME => Singleton.GetString("EC_CONSUMPTION_VALUE_INPUT_LIST_NAME");
		public static string EC_CONSUMPTION_VALUE_INPUT_LIST_DESCRIPTION => Singleton.GetString("EC_CONSUMPTION_VALUE_INPUT_LIST_DESCRIPTION");
		/// <summary>
		/// Not every key here has a DESCRIPTION partner beside it, as with this one and the next.
		/// An unpaired NAME property is a complete entry on its own.
		/// </summary>
		public static string EC_CVSC_INPUT_LIST_NAME => Singleton.GetString("EC_CVSC_INPUT_LIST_NAME");
		public static string EC_BASIC_INPUT_NAME => Singleton.GetString("EC_BASIC_INPUT_NAME");
		/// <summary>
		/// These three ENUM_ keys each hold one text per value, but no mapping from an enum value
		/// to a key exists here. Code that turns a value into its text must choose the matching
		/// property itself. A new value needs a new property added alongside these.
		/// </summary>
		public static string ENUM_CONSUMPTIONVALUETYPE_COUNTER => Singleton.GetString("ENUM_CONSUMPTIONVALUETYPE_COUNTER");
		public static string ENUM_CONSUMPTIONVALUETYPE_IMPULSE => Singleton.GetString("ENUM_CONSUMPTIONVALUETYPE_IMPULSE");
		public static string ENUM_CONSUMPTIONVALUETYPE_MEASUREDVALUE => Singleton.GetString("ENUM_CONSUMPTIONVALUETYPE_MEASUREDVALUE");
		/// <summary>
		/// Keys ending in _POSTFIX_NAME are returned without trimming or added separators. Any
		/// joining with other text, and any spacing around it, is done by the caller.
		/// </summary>
		public static string EC_CVSC_FACTOR_POSTFIX_NAME => Singleton.GetString("EC_CVSC_FACTOR_POSTFIX_NAME");
		public static string EC_TNE_BORDER_NAME => Singleton.GetString("EC_TNE_BORDER_NAME");
		public static string EC_TNE_BORDER_DESCRIPTION => Singleton.GetString("EC_TNE_BORDER_DESCRIPTION");
		/// <summary>
		/// The input-list and output-list keys form two parallel NAME and DESCRIPTION pairs with
		/// the same shape.
		/// </summary>
		public static string EC_MCC_INPUTENTRYLIST_NAME => Singleton.GetString("EC_MCC_INPUTENTRYLIST_NAME");
		public static string EC_MCC_INPUTENTRYLIST_DESCRIPTION => Singleton.GetString("EC_MCC_INPUTENTRYLIST_DESCRIPTION");
		public static string EC_MCC_OUTPUTENTRYLIST_NAME => Singleton.GetString("EC_MCC_OUTPUTENTRYLIST_NAME");
		public static string EC_MCC_OUTPUTENTRYLIST_DESCRIPTION => Singleton.GetString("EC_MCC_OUTPUTENTRYLIST_DESCRIPTION");
		public static string EC_AC_OUTPUT_LIST_NAME => Singleton.GetString("EC_AC_OUTPUT_LIST_NAME");
		public static string EC_AC_OUTPUT_LIST_DESCRIPTION => Singleton.GetString("EC_AC_OUTPUT_LIST_DESCRIPTION");
		/// <summary>
		/// The EC_AC_ entries continue as NAME and DESCRIPTION pairs for each input and output
		/// stem, up to the import messages.
		/// </summary>
		public static string EC_AC_OUT_BUZZ_NAME => Singleton.GetString("EC_AC_OUT_BUZZ_NAME");
		public static string EC_AC_OUT_BUZZ_DESCRIPTION => Singleton.GetString("EC_AC_OUT_BUZZ_DESCRIPTION");
		public static string EC_AC_IN_SNOOZE_NAME => Singleton.GetString("EC_AC_IN_SNOOZE_NAME");
		public static string EC_AC_IN_SNOOZE_DESCRIPTION => Singleton.GetString("EC_AC_IN_SNOOZE_DESCRIPTION");
		public static string EC_AC_IN_OUT_ALARM_CLOCK_EDITOR_INTERFACE_NAME => Singleton.GetString("EC_AC_IN_OUT_ALARM_CLOCK_EDITOR_INTERFACE_NAME");
		public static string EC_AC_IN_OUT_ALARM_CLOCK_EDITOR_INTERFACE_DESCRIPTION => Singleton.GetString("EC_AC_IN_OUT_ALARM_CLOCK_EDITOR_INTERFACE_DESCRIPTION");
		public static string EC_AC_IN_WINTER_ACTIVITY_NAME => Singleton.GetString("EC_AC_IN_WINTER_ACTIVITY_NAME");
		public static string EC_AC_IN_WINTER_ACTIVITY_DESCRIPTION => Singleton.GetString("EC_AC_IN_WINTER_ACTIVITY_DESCRIPTION");
		/// <summary>
		/// These five EC_AC_IMPORT_MSG_CSV_ keys, like the other MSG and TITLE keys that follow,
		/// are plain message texts. The property does no validation or formatting of its own.
		/// </summary>
		public static string EC_AC_IMPORT_MSG_CSV_INVALID_BUILDNUMBER => Singleton.GetString("EC_AC_IMPORT_MSG_CSV_INVALID_BUILDNUMBER");
		public static string EC_AC_IMPORT_MSG_CSV_START_TAG_NOT_FOUND => Singleton.GetString("EC_AC_IMPORT_MSG_CSV_START_TAG_NOT_FOUND");
		public static string EC_AC_IMPORT_MSG_CSV_VALIDATION_ERROR_LINE => Singleton.GetString("EC_AC_IMPORT_MSG_CSV_VALIDATION_ERROR_LINE");
		public static string EC_AC_IMPORT_MSG_CSV_MSG_VALIDATION_ERROR_SKIPPED => Singleton.GetString("EC_AC_IMPORT_MSG_CSV_MSG_VALIDATION_ERROR_SKIPPED");
		public static string EC_AC_IMPORT_MSG_CSV_OUTPUT_DOES_NOT_EXIST => Singleton.GetString("EC_AC_IMPORT_MSG_CSV_OUTPUT_DOES_NOT_EXIST");
		public static string MSG_IMPORT_SUCCESSFUL => Singleton.GetString("MSG_IMPORT_SUCCESSFUL");
		/// <summary>
		/// The two IRD_ title keys differ only in their middle word. They are separate lookups and
		/// can return unrelated text.
		/// </summary>
		public static string IRD_WARNINGS_TITLE => Singleton.GetString("IRD_WARNINGS_TITLE");
		public static string IRD_FATAL_ERROR_TITLE => Singleton.GetString("IRD_FATAL_ERROR_TITLE");
		public static string EC_AC_IN_BUZZ_TIME_NAME => Singleton.GetString("EC_AC_IN_BUZZ_TIME_NAME");
		public static string EC_AC_IN_BUZZ_TIME_DESCRIPTION => Singleton.GetString("EC_AC_IN_BUZZ_TIME_DESCRIPTION");
		public static string EC_AC_IN_ACTIVATE_NAME => Singleton.GetString("EC_AC_IN_ACTIVATE_NAME");
		public static string EC_AC_IN_ACTIVATE_DESCRIPTION => Singleton.GetString("EC_AC_IN_ACTIVATE_DESCRIPTION");
		public static string EC_AC_IN_ALARM_OFF_NAME => Singleton.GetString("EC_AC_IN_ALARM_OFF_NAME");
		public static string EC_AC_IN_ALARM_OFF_DESCRIPTION => Singleton.GetString("EC_AC_IN_ALARM_OFF_DESCRIPTION");
		public static string EC_AC_SEND_DELAY_NAME => Singleton.GetString("EC_AC_SEND_DELAY_NAME");
		public static string EC_AC_SEND_DELAY_DESCRIPTION => Singleton.GetString("EC_AC_SEND_DELAY_DESCRIPTION");
		public static string EC_AC_SEND_STATE_START_NAME => Singleton.GetString("EC_AC_SEND_STATE_START_NAME");
		public static string EC_AC_SEND_STATE_START_DESCRIPTION => Singleton.GetString("EC_AC_SEND_STATE_START_DESCRIPTION");
		public static string EC_AC_BUZZ_TIME_NAME => Singleton.GetString("EC_AC_BUZZ_TIME_NAME");
		public static string EC_AC_BUZZ_TIME_DESCRIPTION => Singleton.GetString("EC_AC_BUZZ_TIME_DESCRIPTION");
		/// <summary>
		/// EC_AC_DEFAULT_BUZZ_TIME is returned as a string like every other property. If a caller
		/// parses it into a time value, the outcome depends entirely on the returned text, since no
		/// parsing happens here.
		/// </summary>
		public static string EC_AC_DEFAULT_BUZZ_TIME => Singleton.GetString("EC_AC_DEFAULT_BUZZ_TIME");
		public static string EC_AC_BUZZ_DURATION_NAME => Singleton.GetString("EC_AC_BUZZ_DURATION_NAME");
		public static string EC_AC_BUZZ_DURATION_DESCRIPTION => Singleton.GetString("EC_AC_BUZZ_DURATION_DESCRIPTION");
		public static string EC_AC_SNOOZE_DURATION_NAME => Singleton.GetString("EC_AC_SNOOZE_DURATION_NAME");
		public static string EC_AC_SNOOZE_DURATION_DESCRIPTION => Singleton.GetString("EC_AC_SNOOZE_DURATION_DESCRIPTION");
		/// <summary>
		/// The EC_AC_ keys and the EC_AC_IN_ keys with the same stem, such as BUZZ_DURATION, are
		/// distinct literals. Each resolves only through its own property.
		/// </summary>
		public static string EC_AC_SEND_STATE_PARAMETER_CHANGED_NAME => Singleton.GetString("EC_AC_SEND_STATE_PARAMETER_CHANGED_NAME");
		public static string EC_AC_SEND_STATE_PARAMETER_CHANGED_DESCRIPTION => Singleton.GetString("EC_AC_SEND_STATE_PARAMETER_CHANGED_DESCRIPTION");
		public static string EC_AC_IN_BUZZ_DURATION_NAME => Singleton.GetString("EC_AC_IN_BUZZ_DURATION_NAME");
		public static string EC_AC_IN_BUZZ_DURATION_DESCRIPTION => Singleton.GetString("EC_AC_IN_BUZZ_DURATION_DESCRIPTION");
		public static string EC_AC_IN_SNOOZE_DURATION_NAME => Singleton.GetString("EC_AC_IN_SNOOZE_DURATION_NAME");
		public static string EC_AC_IN_SNOOZE_DURATION_DESCRIPTION => Singleton.GetString("EC_AC_IN_SNOOZE_DURATION_DESCRIPTION");
		/// <summary>
		/// Like the earlier POSTFIX key, these two return text that is meant to be combined by the
		/// caller. No pairing with a DESCRIPTION key appears for them.
		/// </summary>
		public static string EC_AC_SWITCHING_OFFSET_POSTFIX_NAME => Singleton.GetString("EC_AC_SWITCHING_OFFSET_POSTFIX_NAME");
		public static string EC_AC_ACTIVE_TIME_POSTFIX_NAME => Singleton.GetString("EC_AC_ACTIVE_TIME_POSTFIX_NAME");
		public static string EC_AC_MSG_OUTPUT_LIST_DLG_MAX_NUMBER_OF_OUTPUTS => Singleton.GetString("EC_AC_MSG_OUTPUT_LIST_DLG_MAX_NUMBER_OF_OUTPUTS");
		public static string EC_SC_OUT_SIB_STATE_DESCRIPTION => Singleton.GetString("EC_SC_OUT_SIB_STATE_DESCRIPTION");
		public static string EC_SC_IN_SET_TIME_NAME => Singleton.GetString("EC_SC_IN_SET_TIME_NAME");
		public static string EC_SC_IN_SET_TIME_DESCRIPTION => Singleton.GetString("EC_SC_IN_SET_TIME_DESCRIPTION");
		/// <summary>
		/// The EC_SC_IN_UPDATE_ and EC_SC_IN_RELEASE_ entries are NAME and DESCRIPTION pairs, one
		/// per stem.
		/// </summary>
		public static string EC_SC_IN_UPDATE_OUTPUT_NAME => Singleton.GetString("EC_SC_IN_UPDATE_OUTPUT_NAME");
		public static string EC_SC_IN_UPDATE_OUTPUT_DESCRIPTION => Singleton.GetString("EC_SC_IN_UPDATE_OUTPUT_DESCRIPTION");
		public static string EC_SC_IN_UPDATE_INPUT_NAME => Singleton.GetString("EC_SC_IN_UPDATE_INPUT_NAME");
		public static string EC_SC_IN_UPDATE_INPUT_DESCRIPTION => Singleton.GetString("EC_SC_IN_UPDATE_INPUT_DESCRIPTION");
		public static string EC_SC_IN_UPDATE_GROUP_NAME => Singleton.GetString("EC_SC_IN_UPDATE_GROUP_NAME");
		public static string EC_SC_IN_UPDATE_GROUP_DESCRIPTION => Singleton.GetString("EC_SC_IN_UPDATE_GROUP_DESCRIPTION");
		public static string EC_SC_IN_RELEASE_GROUPS_NAME => Singleton.GetString("EC_SC_IN_RELEASE_GROUPS_NAME");
		public static string EC_SC_IN_RELEASE_GROUPS_DESCRIPTION => Singleton.GetString("EC_SC_IN_RELEASE_GROUPS_DESCRIPTION");
		public static string EC_SC_IN_RELEASE_OUTPUTS_NAME => Singleton.GetString("EC_SC_IN_RELEASE_OUTPUTS_NAME");
		/// <summary>
		/// From here the EC_SC_ keys come in FOLDER_NAME and NAME pairs for the same stem, each
		/// without a DESCRIPTION key beside it. Adding a new stem here follows that two-key shape.
		/// </summary>
		public static string EC_SC_IN_OUT_OUTPUT_FOLDER_NAME => Singleton.GetString("EC_SC_IN_OUT_OUTPUT_FOLDER_NAME");
		public static string EC_SC_IN_OUT_OUTPUT_NAME => Singleton.GetString("EC_SC_IN_OUT_OUTPUT_NAME");
		public static string EC_SC_IN_OUT_INPUT_FOLDER_NAME => Singleton.GetString("EC_SC_IN_OUT_INPUT_FOLDER_NAME");
		public static string EC_SC_IN_OUT_INPUT_NAME => Singleton.GetString("EC_SC_IN_OUT_INPUT_NAME");
		public static string EC_SC_IN_RELEASE_OUTPUT_FOLDER_NAME => Singleton.GetString("EC_SC_IN_RELEASE_OUTPUT_FOLDER_NAME");
		public static string EC_SC_IN_RELEASE_OUTPUT_NAME => Singleton.GetString("EC_SC_IN_RELEASE_OUTPUT_NAME");
		public static string EC_SC_OUT_BLOCK_OUTPUT_FOLDER_NAME => Singleton.GetString("EC_SC_OUT_BLOCK_OUTPUT_FOLDER_NAME");
		public static string EC_SC_OUT_BLOCK_OUTPUT_NAME => Singleton.GetString("EC_SC_OUT_BLOCK_OUTPUT_NAME");
		public static string EC_SC_IN_OUT_GROUP_FOLDER_NAME => Singleton.GetString("EC_SC_IN_OUT_GROUP_FOLDER_NAME");
		public static string EC_SC_IN_OUT_GROUP_NAME => Singleton.GetString("EC_SC_IN_OUT_GROUP_NAME");
		public static string EC_SC_IN_RELEASE_GROUP_FOLDER_NAME => Singleton.GetString("EC_SC_IN_RELEASE_GROUP_FOLDER_NAME");
		public static string EC_SC_IN_GROUP_OUTPUT_NAME => Singleton.GetString("EC_SC_IN_GROUP_OUTPUT_NAME");
		public static string EC_SC_OUT_BLOCK_GROUP_FOLDER_NAME => Singleton.GetString("EC_SC_OUT_BLOCK_GROUP_FOLDER_NAME");
		public static string EC_SC_OUT_BLOCK_GROUP_NAME => Singleton.GetString("EC_SC_OUT_BLOCK_GROUP_NAME");
		public static string EC_SC_ACTIVE_NAME => Singleton.GetString("EC_SC_ACTIVE_NAME");
		public static string EC_SC_ACTIVE_DESCRIPTION => Singleton.GetString("EC_SC_ACTIVE_DESCRIPTION");
		/// <summary>
		/// This NAME and DESCRIPTION pair is followed by a MSG key for the same COM_PORT stem. All
		/// three are independent lookups.
		/// </summary>
		public static string EC_SC_COM_PORT_NAME => Singleton.GetString("EC_SC_COM_PORT_NAME");
		public static string EC_SC_COM_PORT_DESCRIPTION => Singleton.GetString("EC_SC_COM_PORT_DESCRIPTION");
		public static string EC_SC_MSG_COM_PORT_NOT_READY => Singleton.GetString("EC_SC_MSG_COM_PORT_NOT_READY");
		public static string EC_SC_OUT_MONITOR_FOLDER_NAME => Singleton.GetString("EC_SC_OUT_MONITOR_FOLDER_NAME");
		public static string EC_SC_OUT_MONITOR_NAME => Singleton.GetString("EC_SC_OUT_MONITOR_NAME");
		/// <summary>
		/// The LMC entries after this CYTEZA pair mix NAME and DESCRIPTION pairs with FOLDER_NAME
		/// and NAME pairs and two DIALOG_ keys. Each still has exactly one key per property.
		/// </summary>
		public static string EC_CYTEZA_SEND_ACTIVE_NAME => Singleton.GetString("EC_CYTEZA_SEND_ACTIVE_NAME");
		public static string EC_CYTEZA_SEND_ACTIVE_DESCRIPTION => Singleton.GetString("EC_CYTEZA_SEND_ACTIVE_DESCRIPTION");
		public static string EC_LMC_IN_TEXT_NAME => Singleton.GetString("EC_LMC_IN_TEXT_NAME");
		public static string EC_LMC_IN_TEXT_DESCRIPTION => Singleton.GetString("EC_LMC_IN_TEXT_DESCRIPTION");
		public static string EC_LMC_IN_RESET_NAME => Singleton.GetString("EC_LMC_IN_RESET_NAME");
		public static string EC_LMC_IN_RESET_DESCRIPTION => Singleton.GetString("EC_LMC_IN_RESET_DESCRIPTION");
		public static string EC_LMC_OUT_OUTPUT_FOLDER_NAME => Singleton.GetString("EC_LMC_OUT_OUTPUT_FOLDER_NAME");
		public static string EC_LMC_OUT_OUTPUT_NAME => Singleton.GetString("EC_LMC_OUT_OUTPUT_NAME");
		public static string EC_LMC_SEND_DELAY_NAME => Singleton.GetString("EC_LMC_SEND_DELAY_NAME");
		public static string EC_LMC_SEND_DELAY_DESCRIPTION => Singleton.GetString("EC_LMC_SEND_DELAY_DESCRIPTION");
		public static string EC_LMC_SYMBOL_FILE_PATH_NAME => Singleton.GetString("EC_LMC_SYMBOL_FILE_PATH_NAME");
		public static string EC_LMC_SYMBOL_FILE_PATH_DESCRIPTION => Singleton.GetString("EC_LMC_SYMBOL_FILE_PATH_DESCRIPTION");
		/// <summary>
		/// The FILTER and TITLE keys are returned verbatim. Whatever structure a file dialog needs
		/// in the filter text has to be present in the stored string, because nothing here builds
		/// or checks it.
		/// </summary>
		public static string EC_LMC_SYMBOL_FILE_DIALOG_FILTER => Singleton.GetString("EC_LMC_SYMBOL_FILE_DIALOG_FILTER");
		public static string EC_LMC_SYMBOL_FILE_DIALOG_TITLE => Singleton.GetString("EC_LMC_SYMBOL_FILE_DIALOG_TITLE");
		public static string EC_LMC_MIRROR_DISPLAY_VERTICAL_NAME => Singleton.GetString("EC_LMC_MIRROR_DISPLAY_VERTICAL_NAME");
		public static string EC_LMC_MIRROR_DISPLAY_VERTICAL_DESCRIPTION => Singleton.GetString("EC_LMC_MIRROR_DISPLAY_VERTICAL_DESCRIPTION");
		/// <summary>
		/// The last property follows the same one-line pattern as all the others: a public static
		/// string, =&gt;, and Singleton.GetString with a literal identical to the name. A new entry
		/// added here should keep that pattern so the property name and its key stay in step.
		/// </summary>
		public static string KNXPROJ_FILE_FILTER => Singleton.GetString("KNXPROJ_FILE_FILTER");
	}
}
