namespace Sydefen.Resources
{
    using System.Resources;
    using System.Reflection;

    public class VisualRes
    {
        private static ResourceManager _VisualRes;

        public VisualRes() { }

        public static ResourceManager Singleton
        {
            get
            {
                if (object.ReferenceEquals(_VisualRes, null))
                {
                    Assembly a = Assembly.GetExecutingAssembly();
                    _VisualRes = new ResourceManager("Sydefen.Resources.VisualRes", a);
                }
                return _VisualRes;
            }
        }

        public static string DATA
        {
            get { return Singleton.GetString("DATA"); }
        }

        public static string FROM
        {
            get { return Singleton.GetString("FROM"); }
        }

        public static string TO
        {
            get { return Singleton.GetString("TO"); }
        }

        public static string SCRAM_SHA_1
        {
            get { return Singleton.GetString("SCRAM_SHA_1"); }
        }

        public static string SCRAM_SHA_256
        {
            get { return Singleton.GetString("SCRAM_SHA_256"); }
        }

        public static string CONTYPE_STANDALONE
        {
            get { return Singleton.GetString("CONTYPE_STANDALONE"); }
        }

        public static string CONTYPE_CLUSTER
        {
            get { return Singleton.GetString("CONTYPE_CLUSTER"); }
        }

        public static string CONTYPE_UNDEFINED
        {
            get { return Singleton.GetString("CONTYPE_UNDEFINED"); }
        }

        public static string CONSUMPTIONEXPORT_LAST_DATE
        {
            get { return Singleton.GetString("CONSUMPTIONEXPORT_LAST_DATE"); }
        }

        public static string CONSUMPTIONEXPORT_IS_RUNNING
        {
            get { return Singleton.GetString("CONSUMPTIONEXPORT_IS_RUNNING"); }
        }

        public static string CONSUMPTIONEXPORT_NO_FILENAME
        {
            get { return Singleton.GetString("CONSUMPTIONEXPORT_NO_FILENAME"); }
        }

        public static string COSUMPTIONEXPORT_NOT_AVAILABLE
        {
            get { return Singleton.GetString("COSUMPTIONEXPORT_NOT_AVAILABLE"); }
        }

        public static string CLIENT_TRAY_MENU_SHOWWINDOW
        {
            get { return Singleton.GetString("CLIENT_TRAY_MENU_SHOWWINDOW"); }
        }

        public static string CLIENT_TRAY_MENU_HIDEWINDOW
        {
            get { return Singleton.GetString("CLIENT_TRAY_MENU_HIDEWINDOW"); }
        }

        public static string CLIENT_TRAY_MENU_EXIT
        {
            get { return Singleton.GetString("CLIENT_TRAY_MENU_EXIT"); }
        }

        public static string CLIENT_TRAY_TOOLTIP
        {
            get { return Singleton.GetString("CLIENT_TRAY_TOOLTIP"); }
        }

        public static string LOOKUPEDITOR_SEARCHMODE_COL_COMPONENT
        {
            get { return Singleton.GetString("LOOKUPEDITOR_SEARCHMODE_COL_COMPONENT"); }
        }

        public static string LOOKUPEDITOR_SEARCHMODE_COL_PAGE
        {
            get { return Singleton.GetString("LOOKUPEDITOR_SEARCHMODE_COL_PAGE"); }
        }

        public static string SCADACOMP_VERSIONCONFLICT_MSG
        {
            get { return Singleton.GetString("SCADACOMP_VERSIONCONFLICT_MSG"); }
        }

        public static string SERVERCONSOLE_LICDOWNLOAD_SUC
        {
            get { return Singleton.GetString("SERVERCONSOLE_LICDOWNLOAD_SUC"); }
        }

        public static string SERVERCONSOLE_LICDOWNLOAD_FAILED
        {
            get { return Singleton.GetString("SERVERCONSOLE_LICDOWNLOAD_FAILED"); }
        }

        public static string MAINWINDOW_TRYCONNECT_MSG
        {
            get { return Singleton.GetString("MAINWINDOW_TRYCONNECT_MSG"); }
        }

        public static string MAINWINDOW_CONNECTIONFAILED_MSG
        {
            get { return Singleton.GetString("MAINWINDOW_CONNECTIONFAILED_MSG"); }
        }

        public static string DBLOGGER_UNALLOWED_NAME
        {
            get { return Singleton.GetString("DBLOGGER_UNALLOWED_NAME"); }
        }

        public static string RIGHTS_CONFIGURATION_CONFIGURED
        {
            get { return Singleton.GetString("RIGHTS_CONFIGURATION_CONFIGURED"); }
        }

        public static string MARQUEE_DIRECTION_LEFT_TO_RIGHT
        {
            get { return Singleton.GetString("MARQUEE_DIRECTION_LEFT_TO_RIGHT"); }
        }

        public static string MARQUEE_DIRECTION_RIGHT_TO_LEFT
        {
            get { return Singleton.GetString("MARQUEE_DIRECTION_RIGHT_TO_LEFT"); }
        }

        public static string MARQUEE_DIRECTION_TOP_TO_BOTTOM
        {
            get { return Singleton.GetString("MARQUEE_DIRECTION_TOP_TO_BOTTOM"); }
        }

        public static string MARQUEE_DIRECTION_BOTTOM_TO_TOP
        {
            get { return Singleton.GetString("MARQUEE_DIRECTION_BOTTOM_TO_TOP"); }
        }

        public static string BrushEditorTopic { get { return Singleton.GetString("BrushEditorTopic"); } }
        public static string BrushEditorSelectImage { get { return Singleton.GetString("BrushEditorSelectImage"); } }
        public static string BrushEditorHorizontalAlignment { get { return Singleton.GetString("BrushEditorHorizontalAlignment"); } }
        public static string BrushEditorVerticalAlignment { get { return Singleton.GetString("BrushEditorVerticalAlignment"); } }
        public static string BrushEditorTile { get { return Singleton.GetString("BrushEditorTile"); } }
        public static string BrushEditorStretch { get { return Singleton.GetString("BrushEditorStretch"); } }
        public static string BrushEditorBackground { get { return Singleton.GetString("BrushEditorBackground"); } }
        public static string BrushEditorChangePath { get { return Singleton.GetString("BrushEditorChangePath"); } }
        public static string BrushEditorAdd { get { return Singleton.GetString("BrushEditorAdd"); } }
        public static string BrushEditorDelete { get { return Singleton.GetString("BrushEditorDelete"); } }
        public static string BrushEditorPath { get { return Singleton.GetString("BrushEditorPath"); } }
        public static string BrushEditorCancel { get { return Singleton.GetString("BrushEditorCancel"); } }
        public static string SNMP_MIB_AGENT_SUBNODE_ONLY_FOR_CONTAINER { get { return Singleton.GetString("SNMP_MIB_AGENT_SUBNODE_ONLY_FOR_CONTAINER"); } }
        public static string ALARMINDICATOR_STATE_UNDEFINED { get { return Singleton.GetString("ALARMINDICATOR_STATE_UNDEFINED"); } }
        public static string ALARMINDICATOR_STATE_ERROR_NOT_CONFIRMED { get { return Singleton.GetString("ALARMINDICATOR_STATE_ERROR_NOT_CONFIRMED"); } }
        public static string ALARMINDICATOR_STATE_ERROR_CONFIRMED { get { return Singleton.GetString("ALARMINDICATOR_STATE_ERROR_CONFIRMED"); } }
        public static string ALARMINDICATOR_STATE_NO_ERROR_NOT_CONFIRMED { get { return Singleton.GetString("ALARMINDICATOR_STATE_NO_ERROR_NOT_CONFIRMED"); } }
        public static string ALARMINDICATOR_STATE_NO_ERROR_CONFIRMED { get { return Singleton.GetString("ALARMINDICATOR_STATE_NO_ERROR_CONFIRMED"); } }
        public static string CONTROLLER_UISTYLE_NONE { get { return Singleton.GetString("CONTROLLER_UISTYLE_NONE"); } }
        public static string CONTROLLER_WINDOW_STYLE { get { return Singleton.GetString("CONTROLLER_WINDOW_STYLE"); } }
        public static string CONTROLLER_WINDOW_FLIP_STYLE { get { return Singleton.GetString("CONTROLLER_WINDOW_FLIP_STYLE"); } }
        public static string SS_CONTROLRIGHTS_NAME { get { return Singleton.GetString("SS_CONTROLRIGHTS_NAME"); } }
        public static string SS_RIGHTS_NAME { get { return Singleton.GetString("SS_RIGHTS_NAME"); } }
        public static string SS_MODIFY_RIGHTS_NAME { get { return Singleton.GetString("SS_MODIFY_RIGHTS_NAME"); } }
        public static string SS_MODIFY_RIGHTS_HELP { get { return Singleton.GetString("SS_MODIFY_RIGHTS_HELP"); } }
        public static string COMPONENT_SETTINGS_GROUP_NAME { get { return Singleton.GetString("COMPONENT_SETTINGS_GROUP_NAME"); } }
        public static string EC_CL_CODELOCKOUTPUTDATA_NAME { get { return Singleton.GetString("EC_CL_CODELOCKOUTPUTDATA_NAME"); } }
        public static string EC_CL_CODELOCKOUTPUTDATA_DESCRIPTION { get { return Singleton.GetString("EC_CL_CODELOCKOUTPUTDATA_DESCRIPTION"); } }
        public static string VOIP_SP_CALLBYID { get { return Singleton.GetString("VOIP_SP_CALLBYID"); } }
        public static string VOIP_SP_CALLBYID_DESC { get { return Singleton.GetString("VOIP_SP_CALLBYID_DESC"); } }
        public static string VOIP_SP_STOP_COMMUNICATION { get { return Singleton.GetString("VOIP_SP_STOP_COMMUNICATION"); } }
        public static string VOIP_SP_STOP_COMMUNICATION_DESC { get { return Singleton.GetString("VOIP_SP_STOP_COMMUNICATION_DESC"); } }
        public static string VOIP_SP_START_ACTIVE_BABYPHONE { get { return Singleton.GetString("VOIP_SP_START_ACTIVE_BABYPHONE"); } }
        public static string VOIP_SP_START_ACTIVE_BABYPHONE_DESC { get { return Singleton.GetString("VOIP_SP_START_ACTIVE_BABYPHONE_DESC"); } }
        public static string VOIP_SP_START_PASSIVE_BABYPHONE { get { return Singleton.GetString("VOIP_SP_START_PASSIVE_BABYPHONE"); } }
        public static string VOIP_SP_START_PASSIVE_BABYPHONE_DESC { get { return Singleton.GetString("VOIP_SP_START_PASSIVE_BABYPHONE_DESC"); } }
        public static string VOIP_SP_INCOMING_CALL { get { return Singleton.GetString("VOIP_SP_INCOMING_CALL"); } }
        public static string VOIP_SP_INCOMING_CALL_DESC { get { return Singleton.GetString("VOIP_SP_INCOMING_CALL_DESC"); } }
        public static string LOOK { get { return Singleton.GetString("LOOK"); } }
        public static string VOIP_SP_PROTOCOL_OUTPUT { get { return Singleton.GetString("VOIP_SP_PROTOCOL_OUTPUT"); } }
        public static string VOIP_SP_PROTOCOL_OUTPUT_DESC { get { return Singleton.GetString("VOIP_SP_PROTOCOL_OUTPUT_DESC"); } }
        public static string VOIP_COMMANDS_SAVE { get { return Singleton.GetString("VOIP_COMMANDS_SAVE"); } }
        public static string VOIP_COMMANDS_CONNECT { get { return Singleton.GetString("VOIP_COMMANDS_CONNECT"); } }
        public static string VOIP_COMMANDS_STOP { get { return Singleton.GetString("VOIP_COMMANDS_STOP"); } }
        public static string VOIP_COMMANDS_DELETE { get { return Singleton.GetString("VOIP_COMMANDS_DELETE"); } }
        public static string VOIP_COMMANDS_CALL_BABYPHONE { get { return Singleton.GetString("VOIP_COMMANDS_CALL_BABYPHONE"); } }
        public static string VOIP_COMMANDS_ACT_AS_BABYPHONE { get { return Singleton.GetString("VOIP_COMMANDS_ACT_AS_BABYPHONE"); } }
        public static string VOIP_COMMANDS_CONTENT { get { return Singleton.GetString("VOIP_COMMANDS_CONTENT"); } }
        public static string VOIP_COMMANDS_START_POLLING { get { return Singleton.GetString("VOIP_COMMANDS_START_POLLING"); } }
        public static string VOIP_COMMANDS_ACCEPT { get { return Singleton.GetString("VOIP_COMMANDS_ACCEPT"); } }
        public static string VOIP_COMMANDS_REJECT { get { return Singleton.GetString("VOIP_COMMANDS_REJECT"); } }
        public static string EC_CL_PINOUTPUTACTIVE_NAME { get { return Singleton.GetString("EC_CL_PINOUTPUTACTIVE_NAME"); } }
        public static string EC_CL_PINOUTPUTACTIVE_DESCRIPTION { get { return Singleton.GetString("EC_CL_PINOUTPUTACTIVE_DESCRIPTION"); } }
        public static string EC_CL_MASKPIN_NAME { get { return Singleton.GetString("EC_CL_MASKPIN_NAME"); } }
        public static string EC_CL_MASKPIN_DESCRIPTION { get { return Singleton.GetString("EC_CL_MASKPIN_DESCRIPTION"); } }
        public static string EC_CL_PIN_NAME { get { return Singleton.GetString("EC_CL_PIN_NAME"); } }
        public static string EC_CL_PIN_DESCRIPTION { get { return Singleton.GetString("EC_CL_PIN_DESCRIPTION"); } }
        public static string EC_CL_BUTTONDISTANCEXY_NAME { get { return Singleton.GetString("EC_CL_BUTTONDISTANCEXY_NAME"); } }
        public static string EC_CL_BUTTONDISTANCEXY_DESCRIPTION { get { return Singleton.GetString("EC_CL_BUTTONDISTANCEXY_DESCRIPTION"); } }
        public static string EC_CL_BUTTONHEIGHTWIDTH_NAME { get { return Singleton.GetString("EC_CL_BUTTONHEIGHTWIDTH_NAME"); } }
        public static string EC_CL_BUTTONHEIGHTWIDTH_DESCRIPTION { get { return Singleton.GetString("EC_CL_BUTTONHEIGHTWIDTH_DESCRIPTION"); } }
        public static string EC_CL_BUTTONIMAGE_NAME { get { return Singleton.GetString("EC_CL_BUTTONIMAGE_NAME"); } }
        public static string EC_CL_BUTTONIMAGE_DESCRIPTION { get { return Singleton.GetString("EC_CL_BUTTONIMAGE_DESCRIPTION"); } }
        public static string EC_CL_BUTTONCOLOR_NAME { get { return Singleton.GetString("EC_CL_BUTTONCOLOR_NAME"); } }
        public static string EC_CL_BUTTONCOLOR_DESCRIPTION { get { return Singleton.GetString("EC_CL_BUTTONCOLOR_DESCRIPTION"); } }
        public static string EC_CL_LOCKUSAGE_NAME { get { return Singleton.GetString("EC_CL_LOCKUSAGE_NAME"); } }
        public static string EC_CL_LOCKUSAGE_DESCRIPTION { get { return Singleton.GetString("EC_CL_LOCKUSAGE_DESCRIPTION"); } }
        public static string EC_CL_MASTERPIN_NAME { get { return Singleton.GetString("EC_CL_MASTERPIN_NAME"); } }
        public static string EC_CL_MASTERPIN_DESCRIPTION { get { return Singleton.GetString("EC_CL_MASTERPIN_DESCRIPTION"); } }
        public static string BG_IMAGE_FOR_NUMERIC_BUTTONS { get { return Singleton.GetString("BG_IMAGE_FOR_NUMERIC_BUTTONS"); } }
        public static string FG_COLOR_FOR_NUMERIC_BUTTONS { get { return Singleton.GetString("FG_COLOR_FOR_NUMERIC_BUTTONS"); } }
        public static string EC_CL_TEXTALIGN_NAME { get { return Singleton.GetString("EC_CL_TEXTALIGN_NAME"); } }
        public static string EC_CL_TEXTALIGN_DESCRIPTION { get { return Singleton.GetString("EC_CL_TEXTALIGN_DESCRIPTION"); } }
        public static string MSGREC_PLAY_IMAGE { get { return Singleton.GetString("MSGREC_PLAY_IMAGE"); } }
        public static string MSGREC_STOP_IMAGE { get { return Singleton.GetString("MSGREC_STOP_IMAGE"); } }
        public static string MSGREC_HELP_IMAGE { get { return Singleton.GetString("MSGREC_HELP_IMAGE"); } }
        public static string MSGREC_DELETE_IMAGE { get { return Singleton.GetString("MSGREC_DELETE_IMAGE"); } }
        public static string MSGREC_SOUND_IMAGE { get { return Singleton.GetString("MSGREC_SOUND_IMAGE"); } }
        public static string MSGREC_TEXT_IMAGE { get { return Singleton.GetString("MSGREC_TEXT_IMAGE"); } }
        public static string MSGREC_GRAPHIC_IMAGE { get { return Singleton.GetString("MSGREC_GRAPHIC_IMAGE"); } }
        public static string MSGREC_EMAIL_IMAGE { get { return Singleton.GetString("MSGREC_EMAIL_IMAGE"); } }
        public static string MSGREC_SMS_IMAGE { get { return Singleton.GetString("MSGREC_SMS_IMAGE"); } }
        public static string MSGREC_FAX_IMAGE { get { return Singleton.GetString("MSGREC_FAX_IMAGE"); } }
        public static string IRD_FATAL_ERROR_TITLE { get { return Singleton.GetString("IRD_FATAL_ERROR_TITLE"); } }
        public static string IRD_WARNINGS_TITLE { get { return Singleton.GetString("IRD_WARNINGS_TITLE"); } }
        public static string MSG_IMPORT_SUCCESSFUL { get { return Singleton.GetString("MSG_IMPORT_SUCCESSFUL"); } }
        public static string MSG_EXPORT_SUCCESSFUL { get { return Singleton.GetString("MSG_EXPORT_SUCCESSFUL"); } }
        public static string EC_CL_BORDER_NAME { get { return Singleton.GetString("EC_CL_BORDER_NAME"); } }
        public static string EC_CL_BORDER_DESCRIPTION { get { return Singleton.GetString("EC_CL_BORDER_DESCRIPTION"); } }
        public static string ECV_MP_FILEFILTER { get { return Singleton.GetString("ECV_MP_FILEFILTER"); } }
        public static string ECV_MP_CONTROLBARTYPE { get { return Singleton.GetString("ECV_MP_CONTROLBARTYPE"); } }
        public static string ECV_MP_CONTROLBARTYPE_DESC { get { return Singleton.GetString("ECV_MP_CONTROLBARTYPE_DESC"); } }
        public static string ECV_MP_CONTROLBARTYPE_MEDIAPLAYER { get { return Singleton.GetString("ECV_MP_CONTROLBARTYPE_MEDIAPLAYER"); } }
        public static string ECV_MP_CONTROLBARTYPE_EXTENDED { get { return Singleton.GetString("ECV_MP_CONTROLBARTYPE_EXTENDED"); } }
        public static string SS_AUTO_SWITCHPAGE { get { return Singleton.GetString("SS_AUTO_SWITCHPAGE"); } }
        public static string SS_TARGET_PAGE { get { return Singleton.GetString("SS_TARGET_PAGE"); } }
        public static string SS_AUTO_SWITCHPAGE_DESC { get { return Singleton.GetString("SS_AUTO_SWITCHPAGE_DESC"); } }
        public static string SS_TARGET_PAGE_DESC { get { return Singleton.GetString("SS_TARGET_PAGE_DESC"); } }
        public static string DLG_ECC_VALUE_MUST_BE_LARGER_THAN_ZERO { get { return Singleton.GetString("DLG_ECC_VALUE_MUST_BE_LARGER_THAN_ZERO"); } }
        public static string DLG_ECC_PLEASE_ENTER_FILENAME { get { return Singleton.GetString("DLG_ECC_PLEASE_ENTER_FILENAME"); } }
        public static string DLG_ECC_PLEASE_ENTER_FOLDERPATH { get { return Singleton.GetString("DLG_ECC_PLEASE_ENTER_FOLDERPATH"); } }
        public static string LOOK_AND_FEEL_DESC { get { return Singleton.GetString("LOOK_AND_FEEL_DESC"); } }
        public static string LOOK_AND_FEEL { get { return Singleton.GetString("LOOK_AND_FEEL"); } }
        public static string DB_FILEFILTER_STRING { get { return Singleton.GetString("DB_FILEFILTER_STRING"); } }
        public static string DB_FILEDIALOG_TITLE { get { return Singleton.GetString("DB_FILEDIALOG_TITLE"); } }
        public static string MSG_ERR_DATABASE_NOT_FOUND { get { return Singleton.GetString("MSG_ERR_DATABASE_NOT_FOUND"); } }
        public static string MSG_ERR_INITIALIZING_DATABASE { get { return Singleton.GetString("MSG_ERR_INITIALIZING_DATABASE"); } }
        public static string MSG_ERR_VALUE_INCORRECT { get { return Singleton.GetString("MSG_ERR_VALUE_INCORRECT"); } }
        public static string ECV_MSGREC_STORAGEPERIOD_NAME { get { return Singleton.GetString("ECV_MSGREC_STORAGEPERIOD_NAME"); } }
        public static string ECV_MSGREC_STORAGEPERIOD_DESCRIPTION { get { return Singleton.GetString("ECV_MSGREC_STORAGEPERIOD_DESCRIPTION"); } }
        public static string ECV_PS_OUTPUTVALUE_NAME { get { return Singleton.GetString("ECV_PS_OUTPUTVALUE_NAME"); } }
        public static string ECV_PS_OUTPUTVALUE_DESCRIPTION { get { return Singleton.GetString("ECV_PS_OUTPUTVALUE_DESCRIPTION"); } }
        public static string ECV_RT_SENDONOK_NAME { get { return Singleton.GetString("ECV_RT_SENDONOK_NAME"); } }
        public static string ECV_RT_SENDONOK_DESCRIPTION { get { return Singleton.GetString("ECV_RT_SENDONOK_DESCRIPTION"); } }
        public static string ECV_PS_FORECOLOR_NUMERIC_BUTTONS_NAME { get { return Singleton.GetString("ECV_PS_FORECOLOR_NUMERIC_BUTTONS_NAME"); } }
        public static string ECV_PS_FORECOLOR_NUMERIC_BUTTONS_DESCRIPTION { get { return Singleton.GetString("ECV_PS_FORECOLOR_NUMERIC_BUTTONS_DESCRIPTION"); } }
        public static string ECV_SP_TRIGGERVOICE_NAME { get { return Singleton.GetString("ECV_SP_TRIGGERVOICE_NAME"); } }
        public static string ECV_SP_TRIGGERVOICE_DESCRIPTION { get { return Singleton.GetString("ECV_SP_TRIGGERVOICE_DESCRIPTION"); } }
        public static string MSG_RECEIVING_CALL_VOIPADDRESSENTRY { get { return Singleton.GetString("MSG_RECEIVING_CALL_VOIPADDRESSENTRY"); } }
        public static string MSG_RECEIVING_CALL_DISPLAYNAME_IPPORT { get { return Singleton.GetString("MSG_RECEIVING_CALL_DISPLAYNAME_IPPORT"); } }
        public static string SP_SIPACTIONS_MSG_RECEIVING_CALL_VOIPADDRESSENTRYS { get { return Singleton.GetString("SP_SIPACTIONS_MSG_RECEIVING_CALL_VOIPADDRESSENTRYS"); } }
        public static string SP_SIPACTIONS_MSG_RECEIVING_CALL_DISPLAYNAME_IPPORT { get { return Singleton.GetString("SP_SIPACTIONS_MSG_RECEIVING_CALL_DISPLAYNAME_IPPORT"); } }
        public static string MSG_RECEIVING_CALL_TITLE { get { return Singleton.GetString("MSG_RECEIVING_CALL_TITLE"); } }
        public static string VOIP_USE_BABYPHONE_NAME { get { return Singleton.GetString("VOIP_USE_BABYPHONE_NAME"); } }
        public static string VOIP_USE_BABYPHONE_DESCRIPTION { get { return Singleton.GetString("VOIP_USE_BABYPHONE_DESCRIPTION"); } }
        public static string VOIP_IMPORTEXPORT_CONTROL_IMPORTEXPORTEXCEPTION_FORMAT { get { return Singleton.GetString("VOIP_IMPORTEXPORT_CONTROL_IMPORTEXPORTEXCEPTION_FORMAT"); } }
        public static string VOIP_IMPORTEXPORT_CONTROL_IMPORT_ERROR_FORMAT { get { return Singleton.GetString("VOIP_IMPORTEXPORT_CONTROL_IMPORT_ERROR_FORMAT"); } }
        public static string VOIP_IMPORTEXPORT_CONTROL_IMPORTEXPORTVALIDATIONEXCEPTION_FORMAT { get { return Singleton.GetString("VOIP_IMPORTEXPORT_CONTROL_IMPORTEXPORTVALIDATIONEXCEPTION_FORMAT"); } }
        public static string ECV_SPEAKIMMEDIATELY_NAME { get { return Singleton.GetString("ECV_SPEAKIMMEDIATELY_NAME"); } }
        public static string ECV_SPEAKIMMEDIATELY_DESCRIPTION { get { return Singleton.GetString("ECV_SPEAKIMMEDIATELY_DESCRIPTION"); } }
        public static string VOIP_ACTIVE_DESCRIPTION { get { return Singleton.GetString("VOIP_ACTIVE_DESCRIPTION"); } }
        public static string VOIP_ACTIVE_NAME { get { return Singleton.GetString("VOIP_ACTIVE_NAME"); } }
        public static string ECV_VOIP_TOUCHBUTTONIMAGE_NAME { get { return Singleton.GetString("ECV_VOIP_TOUCHBUTTONIMAGE_NAME"); } }
        public static string ECV_VOIP_TOUCHBUTTONIMAGE_DESCRIPTION { get { return Singleton.GetString("ECV_VOIP_TOUCHBUTTONIMAGE_DESCRIPTION"); } }
        public static string VOIP_ADDRESS_ENTRY_EDITOR_LABEL_USER_TEXT_FOR_LOCAL_MODE { get { return Singleton.GetString("VOIP_ADDRESS_ENTRY_EDITOR_LABEL_USER_TEXT_FOR_LOCAL_MODE"); } }
        public static string VOIP_ADDRESS_ENTRY_EDITOR_LABEL_USER_TEXT_FOR_PROXY_MODE { get { return Singleton.GetString("VOIP_ADDRESS_ENTRY_EDITOR_LABEL_USER_TEXT_FOR_PROXY_MODE"); } }
        public static string ECV_TE_TEXT_HORIZONTALALIGN_NAME { get { return Singleton.GetString("ECV_TE_TEXT_HORIZONTALALIGN_NAME"); } }
        public static string ECV_TE_TEXT_HORIZONTALALIGN_DESCRIPTION { get { return Singleton.GetString("ECV_TE_TEXT_HORIZONTALALIGN_DESCRIPTION"); } }
        public static string MSG_EMAILFORMULA_ATTACHMENT_FILE_NOT_FOUND { get { return Singleton.GetString("MSG_EMAILFORMULA_ATTACHMENT_FILE_NOT_FOUND"); } }
        public static string EMAILFORMULA_ADDATTACHMENT_OPENFILEDIALOG_FILEFILTER { get { return Singleton.GetString("EMAILFORMULA_ADDATTACHMENT_OPENFILEDIALOG_FILEFILTER"); } }
        public static string EMAILFORMULA_MSG_ATTACHMENT_FILENAME_ALREADY_EXISTS { get { return Singleton.GetString("EMAILFORMULA_MSG_ATTACHMENT_FILENAME_ALREADY_EXISTS"); } }
        public static string EMAILFORMULA_INPUTTEXT_TITLE_FILENAME_ALREADY_EXISTS { get { return Singleton.GetString("EMAILFORMULA_INPUTTEXT_TITLE_FILENAME_ALREADY_EXISTS"); } }
        public static string EMAILFORMULA_NO_ASSOCIATED_PROGRAM_FOR_THAT_FILE_TYPE { get { return Singleton.GetString("EMAILFORMULA_NO_ASSOCIATED_PROGRAM_FOR_THAT_FILE_TYPE"); } }
        public static string EMAILFORMULA_CHOOSEPROGRAM_OPENFILEDIALOG_FILEFILTER { get { return Singleton.GetString("EMAILFORMULA_CHOOSEPROGRAM_OPENFILEDIALOG_FILEFILTER"); } }
        public static string SS_USED_FOR_DESCRIPTION { get { return Singleton.GetString("SS_USED_FOR_DESCRIPTION"); } }
        public static string ECV_MSGREC_EMAILFORWARD_IMAGE_NAME { get { return Singleton.GetString("ECV_MSGREC_EMAILFORWARD_IMAGE_NAME"); } }
        public static string ECV_BUTTON_FONT_NAME { get { return Singleton.GetString("ECV_BUTTON_FONT_NAME"); } }
        public static string ECV_BUTTON_FONT_DESCRIPTION { get { return Singleton.GetString("ECV_BUTTON_FONT_DESCRIPTION"); } }
        public static string ECV_BUTTON_FORECOLOR_NAME { get { return Singleton.GetString("ECV_BUTTON_FORECOLOR_NAME"); } }
        public static string ECV_BUTTON_FORECOLOR_DESCRIPTION { get { return Singleton.GetString("ECV_BUTTON_FORECOLOR_DESCRIPTION"); } }
        public static string ECV_DEB_WORDWRAP_NAME { get { return Singleton.GetString("ECV_DEB_WORDWRAP_NAME"); } }
        public static string ECV_DEB_WORDWRAP_DESCRIPTION { get { return Singleton.GetString("ECV_DEB_WORDWRAP_DESCRIPTION"); } }
        public static string ECV_SA_PROGRAM_FILE_FILTER { get { return Singleton.GetString("ECV_SA_PROGRAM_FILE_FILTER"); } }
        public static string ECV_SA_SELECT_PROGRAM_TITLE { get { return Singleton.GetString("ECV_SA_SELECT_PROGRAM_TITLE"); } }
        public static string SP_TWSB_INPUT_NAME { get { return Singleton.GetString("SP_TWSB_INPUT_NAME"); } }
        public static string SP_TWSB_INPUT_DESCRIPTION { get { return Singleton.GetString("SP_TWSB_INPUT_DESCRIPTION"); } }
        public static string SP_TWSB_LOW_NAME { get { return Singleton.GetString("SP_TWSB_LOW_NAME"); } }
        public static string SP_TWSB_LOW_DESCRIPTION { get { return Singleton.GetString("SP_TWSB_LOW_DESCRIPTION"); } }
        public static string SP_TWSB_MEDIUM_NAME { get { return Singleton.GetString("SP_TWSB_MEDIUM_NAME"); } }
        public static string SP_TWSB_MEDIUM_DESCRIPTION { get { return Singleton.GetString("SP_TWSB_MEDIUM_DESCRIPTION"); } }
        public static string SP_TWSB_HIGH_NAME { get { return Singleton.GetString("SP_TWSB_HIGH_NAME"); } }
        public static string SP_TWSB_HIGH_DESCRIPTION { get { return Singleton.GetString("SP_TWSB_HIGH_DESCRIPTION"); } }
        public static string ECV_TWSB_TEXT_FOR_LOW_NAME { get { return Singleton.GetString("ECV_TWSB_TEXT_FOR_LOW_NAME"); } }
        public static string ECV_TWSB_TEXT_FOR_LOW_DESCRIPTION { get { return Singleton.GetString("ECV_TWSB_TEXT_FOR_LOW_DESCRIPTION"); } }
        public static string ECV_TWSB_VALUE_FOR_LOW_NAME { get { return Singleton.GetString("ECV_TWSB_VALUE_FOR_LOW_NAME"); } }
        public static string ECV_TWSB_VALUE_FOR_LOW_DESCRIPTION { get { return Singleton.GetString("ECV_TWSB_VALUE_FOR_LOW_DESCRIPTION"); } }
        public static string ECV_TWSB_TEXT_FOR_MEDIUM_NAME { get { return Singleton.GetString("ECV_TWSB_TEXT_FOR_MEDIUM_NAME"); } }
        public static string ECV_TWSB_TEXT_FOR_MEDIUM_DESCRIPTION { get { return Singleton.GetString("ECV_TWSB_TEXT_FOR_MEDIUM_DESCRIPTION"); } }
        public static string ECV_TWSB_VALUE_FOR_MEDIUM_NAME { get { return Singleton.GetString("ECV_TWSB_VALUE_FOR_MEDIUM_NAME"); } }
        public static string ECV_TWSB_VALUE_FOR_MEDIUM_DESCRIPTION { get { return Singleton.GetString("ECV_TWSB_VALUE_FOR_MEDIUM_DESCRIPTION"); } }
        public static string ECV_TWSB_TEXT_FOR_HIGH_NAME { get { return Singleton.GetString("ECV_TWSB_TEXT_FOR_HIGH_NAME"); } }
        public static string ECV_TWSB_TEXT_FOR_HIGH_DESCRIPTION { get { return Singleton.GetString("ECV_TWSB_TEXT_FOR_HIGH_DESCRIPTION"); } }
        public static string ECV_TWSB_VALUE_FOR_HIGH_NAME { get { return Singleton.GetString("ECV_TWSB_VALUE_FOR_HIGH_NAME"); } }
        public static string ECV_TWSB_VALUE_FOR_HIGH_DESCRIPTION { get { return Singleton.GetString("ECV_TWSB_VALUE_FOR_HIGH_DESCRIPTION"); } }
        public static string ECV_TWSB_LOW_DEFAULT_TEXT { get { return Singleton.GetString("ECV_TWSB_LOW_DEFAULT_TEXT"); } }
        public static string ECV_TWSB_MEDIUM_DEFAULT_TEXT { get { return Singleton.GetString("ECV_TWSB_MEDIUM_DEFAULT_TEXT"); } }
        public static string ECV_TWSB_HIGH_DEFAULT_TEXT { get { return Singleton.GetString("ECV_TWSB_HIGH_DEFAULT_TEXT"); } }
        public static string ECV_MT_TEXT_NAME { get { return Singleton.GetString("ECV_MT_TEXT_NAME"); } }
        public static string ECV_MT_TEXT_DESCRIPTION { get { return Singleton.GetString("ECV_MT_TEXT_DESCRIPTION"); } }
        public static string ECV_MT_MARQUEESPEED_NAME { get { return Singleton.GetString("ECV_MT_MARQUEESPEED_NAME"); } }
        public static string ECV_MT_MARQUEESPEED_DESCRIPTION { get { return Singleton.GetString("ECV_MT_MARQUEESPEED_DESCRIPTION"); } }
        public static string ECV_MT_MARQUEESTEPINPIXEL_NAME { get { return Singleton.GetString("ECV_MT_MARQUEESTEPINPIXEL_NAME"); } }
        public static string ECV_MT_MARQUEESTEPINPIXEL_DESCRIPTION { get { return Singleton.GetString("ECV_MT_MARQUEESTEPINPIXEL_DESCRIPTION"); } }
        public static string ECV_MT_MARQUEEDIRECTION_NAME { get { return Singleton.GetString("ECV_MT_MARQUEEDIRECTION_NAME"); } }
        public static string ECV_MT_MARQUEEDIRECTION_DESCRIPTION { get { return Singleton.GetString("ECV_MT_MARQUEEDIRECTION_DESCRIPTION"); } }
        public static string ECV_AC_BEZELCOLOR_NAME { get { return Singleton.GetString("ECV_AC_BEZELCOLOR_NAME"); } }
        public static string ECV_AC_BEZELCOLOR_DESCRIPTION { get { return Singleton.GetString("ECV_AC_BEZELCOLOR_DESCRIPTION"); } }
        public static string ECV_AC_FACECOLOR_NAME { get { return Singleton.GetString("ECV_AC_FACECOLOR_NAME"); } }
        public static string ECV_AC_FACECOLOR_DESCRIPTION { get { return Singleton.GetString("ECV_AC_FACECOLOR_DESCRIPTION"); } }
        public static string ECV_AC_HANDSCOLOR_NAME { get { return Singleton.GetString("ECV_AC_HANDSCOLOR_NAME"); } }
        public static string ECV_AC_HANDSCOLOR_DESCRIPTION { get { return Singleton.GetString("ECV_AC_HANDSCOLOR_DESCRIPTION"); } }
        public static string ECV_AC_HOURHANDSIZE_NAME { get { return Singleton.GetString("ECV_AC_HOURHANDSIZE_NAME"); } }
        public static string ECV_AC_HOURHANDSIZE_DESCRIPTION { get { return Singleton.GetString("ECV_AC_HOURHANDSIZE_DESCRIPTION"); } }
        public static string ECV_AC_MINUTEHANDSIZE_NAME { get { return Singleton.GetString("ECV_AC_MINUTEHANDSIZE_NAME"); } }
        public static string ECV_AC_MINUTEHANDSIZE_DESCRIPTION { get { return Singleton.GetString("ECV_AC_MINUTEHANDSIZE_DESCRIPTION"); } }
        public static string ECV_MT_MARQUEEFONT_NAME { get { return Singleton.GetString("ECV_MT_MARQUEEFONT_NAME"); } }
        public static string ECV_MT_MARQUEEFONT_DESCRIPTION { get { return Singleton.GetString("ECV_MT_MARQUEEFONT_DESCRIPTION"); } }
        public static string ECV_NWSSC_SETTINGS_NAME { get { return Singleton.GetString("ECV_NWSSC_SETTINGS_NAME"); } }
        public static string ECV_NWSSC_SETTINGS_DESCRIPTION { get { return Singleton.GetString("ECV_NWSSC_SETTINGS_DESCRIPTION"); } }
        public static string ECV_NWSSC_MARKER_COLOR_NAME { get { return Singleton.GetString("ECV_NWSSC_MARKER_COLOR_NAME"); } }
        public static string ECV_NWSSC_MARKER_COLOR_DESCRIPTION { get { return Singleton.GetString("ECV_NWSSC_MARKER_COLOR_DESCRIPTION"); } }
        public static string ECV_NWSSC_MARKER_SIZE_NAME { get { return Singleton.GetString("ECV_NWSSC_MARKER_SIZE_NAME"); } }
        public static string ECV_NWSSC_MARKER_SIZE_DESCRIPTION { get { return Singleton.GetString("ECV_NWSSC_MARKER_SIZE_DESCRIPTION"); } }
        public static string ECV_NWSSC_MARKER_DIRECTION_NAME { get { return Singleton.GetString("ECV_NWSSC_MARKER_DIRECTION_NAME"); } }
        public static string ECV_NWSSC_MARKER_DIRECTION_DESCRIPTION { get { return Singleton.GetString("ECV_NWSSC_MARKER_DIRECTION_DESCRIPTION"); } }
        public static string ECV_NWSSC_MARKER_STYLE_NAME { get { return Singleton.GetString("ECV_NWSSC_MARKER_STYLE_NAME"); } }
        public static string ECV_NWSSC_MARKER_STYLE_DESCRIPTION { get { return Singleton.GetString("ECV_NWSSC_MARKER_STYLE_DESCRIPTION"); } }
        public static string ECV_NWRSC_ANGLESPAN_NAME { get { return Singleton.GetString("ECV_NWRSC_ANGLESPAN_NAME"); } }
        public static string ECV_NWRSC_ANGLESPAN_DIRECTION_DESCRIPTION { get { return Singleton.GetString("ECV_NWRSC_ANGLESPAN_DIRECTION_DESCRIPTION"); } }
        public static string ECV_DBC_POINTERCOLOR_NAME { get { return Singleton.GetString("ECV_DBC_POINTERCOLOR_NAME"); } }
        public static string ECV_DBC_POINTERCOLOR_DESCRIPTION { get { return Singleton.GetString("ECV_DBC_POINTERCOLOR_DESCRIPTION"); } }
        public static string ECV_DBC_SCALEMIN_NAME { get { return Singleton.GetString("ECV_DBC_SCALEMIN_NAME"); } }
        public static string ECV_DBC_SCALEMIN_DESCRIPTION { get { return Singleton.GetString("ECV_DBC_SCALEMIN_DESCRIPTION"); } }
        public static string ECV_DBC_SCALEMAX_NAME { get { return Singleton.GetString("ECV_DBC_SCALEMAX_NAME"); } }
        public static string ECV_DBC_SCALEMAX_DESCRIPTION { get { return Singleton.GetString("ECV_DBC_SCALEMAX_DESCRIPTION"); } }
        public static string ECV_DBC_INPUTVALUE_NAME { get { return Singleton.GetString("ECV_DBC_INPUTVALUE_NAME"); } }
        public static string ECV_DBC_INPUTVALUE_DESCRIPTION { get { return Singleton.GetString("ECV_DBC_INPUTVALUE_DESCRIPTION"); } }
        public static string ECV_POINTER_COLOR_NAME { get { return Singleton.GetString("ECV_POINTER_COLOR_NAME"); } }
        public static string ECV_POINTER_COLOR_DESCRIPTION { get { return Singleton.GetString("ECV_POINTER_COLOR_DESCRIPTION"); } }
        public static string ECV_GA_POINTERBASECOLOR_NAME { get { return Singleton.GetString("ECV_GA_POINTERBASECOLOR_NAME"); } }
        public static string ECV_GA_POINTERBASECOLOR_DESCRIPTION { get { return Singleton.GetString("ECV_GA_POINTERBASECOLOR_DESCRIPTION"); } }
        public static string ECV_DBC_ANGLESPAN_NAME { get { return Singleton.GetString("ECV_DBC_ANGLESPAN_NAME"); } }
        public static string ECV_DBC_ANGLESPAN_DESCRIPTION { get { return Singleton.GetString("ECV_DBC_ANGLESPAN_DESCRIPTION"); } }
        public static string ECV_LEDHEIGHT_NAME { get { return Singleton.GetString("ECV_LEDHEIGHT_NAME"); } }
        public static string ECV_LEDHEIGHT_DESCRIPTION { get { return Singleton.GetString("ECV_LEDHEIGHT_DESCRIPTION"); } }
        public static string ECV_LEDWIDTH_NAME { get { return Singleton.GetString("ECV_LEDWIDTH_NAME"); } }
        public static string ECV_LEDWIDTH_DESCRIPTION { get { return Singleton.GetString("ECV_LEDWIDTH_DESCRIPTION"); } }
        public static string ECV_DBC_SCALEFACTOR_NAME { get { return Singleton.GetString("ECV_DBC_SCALEFACTOR_NAME"); } }
        public static string ECV_DBC_SCALEFACTOR_DESCRIPTION { get { return Singleton.GetString("ECV_DBC_SCALEFACTOR_DESCRIPTION"); } }
        public static string ECV_GT_TUBEWIDTH_NAME { get { return Singleton.GetString("ECV_GT_TUBEWIDTH_NAME"); } }
        public static string ECV_GT_TUBEWIDTH_DESCRIPTION { get { return Singleton.GetString("ECV_GT_TUBEWIDTH_DESCRIPTION"); } }
        public static string ECV_UNITS_TEXT_NAME { get { return Singleton.GetString("ECV_UNITS_TEXT_NAME"); } }
        public static string ECV_UNITS_TEXT_DESCRIPTION { get { return Singleton.GetString("ECV_UNITS_TEXT_DESCRIPTION"); } }
        public static string ECV_DECIMALS_NAME { get { return Singleton.GetString("ECV_DECIMALS_NAME"); } }
        public static string ECV_DECIMALS_DESCRIPTION { get { return Singleton.GetString("ECV_DECIMALS_DESCRIPTION"); } }
        public static string ECV_TM_TUBEWIDTH_NAME { get { return Singleton.GetString("ECV_TM_TUBEWIDTH_NAME"); } }
        public static string ECV_TM_TUBEWIDTH_DESCRIPTION { get { return Singleton.GetString("ECV_TM_TUBEWIDTH_DESCRIPTION"); } }
        public static string ECV_TM_BULBWIDTH_NAME { get { return Singleton.GetString("ECV_TM_BULBWIDTH_NAME"); } }
        public static string ECV_TM_BULBWIDTH_DESCRIPTION { get { return Singleton.GetString("ECV_TM_BULBWIDTH_DESCRIPTION"); } }
        public static string ECV_VERTICAL_NAME { get { return Singleton.GetString("ECV_VERTICAL_NAME"); } }
        public static string ECV_VERTICAL_DESCRIPTION { get { return Singleton.GetString("ECV_VERTICAL_DESCRIPTION"); } }
        public static string ECV_GLC_INTERVAL_COLOR_NAME { get { return Singleton.GetString("ECV_GLC_INTERVAL_COLOR_NAME"); } }
        public static string ECV_GLC_INTERVAL_COLOR_DESCRIPTION { get { return Singleton.GetString("ECV_GLC_INTERVAL_COLOR_DESCRIPTION"); } }
        public static string ECV_GLC_INTERVAL_START_NAME { get { return Singleton.GetString("ECV_GLC_INTERVAL_START_NAME"); } }
        public static string ECV_GLC_INTERVAL_START_DESCRIPTION { get { return Singleton.GetString("ECV_GLC_INTERVAL_START_DESCRIPTION"); } }
        public static string ECV_GLC_INTERVAL_STOP_NAME { get { return Singleton.GetString("ECV_GLC_INTERVAL_STOP_NAME"); } }
        public static string ECV_GLC_INTERVAL_STOP_DESCRIPTION { get { return Singleton.GetString("ECV_GLC_INTERVAL_STOP_DESCRIPTION"); } }
        public static string COMPONENT_INTERVAL1_GROUP_NAME { get { return Singleton.GetString("COMPONENT_INTERVAL1_GROUP_NAME"); } }
        public static string COMPONENT_INTERVAL2_GROUP_NAME { get { return Singleton.GetString("COMPONENT_INTERVAL2_GROUP_NAME"); } }
        public static string COMPONENT_INTERVAL3_GROUP_NAME { get { return Singleton.GetString("COMPONENT_INTERVAL3_GROUP_NAME"); } }
        public static string ECV_GLC_INNERRADIUS_NAME { get { return Singleton.GetString("ECV_GLC_INNERRADIUS_NAME"); } }
        public static string ECV_GLC_INNERRADIUS_DESCRIPTION { get { return Singleton.GetString("ECV_GLC_INNERRADIUS_DESCRIPTION"); } }
        public static string ECV_TANK_COLOR_NAME { get { return Singleton.GetString("ECV_TANK_COLOR_NAME"); } }
        public static string ECV_TANK_COLOR_DESCRIPTION { get { return Singleton.GetString("ECV_TANK_COLOR_DESCRIPTION"); } }
        public static string ECV_TANK_BACKGROUND_COLOR_NAME { get { return Singleton.GetString("ECV_TANK_BACKGROUND_COLOR_NAME"); } }
        public static string ECV_TANK_BACKGROUND_COLOR_DESCRIPTION { get { return Singleton.GetString("ECV_TANK_BACKGROUND_COLOR_DESCRIPTION"); } }
        public static string ECV_VOIP_MIXERAPP_NAME { get { return Singleton.GetString("ECV_VOIP_MIXERAPP_NAME"); } }
        public static string ECV_VOIP_MIXERAPP_DESCRIPTION { get { return Singleton.GetString("ECV_VOIP_MIXERAPP_DESCRIPTION"); } }
        public static string CONSUMPTION_VALUE_DAILY_VIEW_STYLE_NAME { get { return Singleton.GetString("CONSUMPTION_VALUE_DAILY_VIEW_STYLE_NAME"); } }
        public static string CONSUMPTION_VALUE_DAILY_AVERAGE_VIEW_STYLE_NAME { get { return Singleton.GetString("CONSUMPTION_VALUE_DAILY_AVERAGE_VIEW_STYLE_NAME"); } }
        public static string CONSUMPTION_VALUE_WEEKLY_AVERAGE_VIEW_STYLE_NAME { get { return Singleton.GetString("CONSUMPTION_VALUE_WEEKLY_AVERAGE_VIEW_STYLE_NAME"); } }
        public static string CONSUMPTION_VALUE_MONTHLY_AVERAGE_VIEW_STYLE_NAME { get { return Singleton.GetString("CONSUMPTION_VALUE_MONTHLY_AVERAGE_VIEW_STYLE_NAME"); } }
        public static string CONSUMPTION_VALUE_YEARLY_AVERAGE_VIEW_STYLE_NAME { get { return Singleton.GetString("CONSUMPTION_VALUE_YEARLY_AVERAGE_VIEW_STYLE_NAME"); } }
        public static string DATE_FORMAT { get { return Singleton.GetString("DATE_FORMAT"); } }
        public static string DATE_HOURLY_FORMAT { get { return Singleton.GetString("DATE_HOURLY_FORMAT"); } }
        public static string DATE_MONTHLY_FORMAT { get { return Singleton.GetString("DATE_MONTHLY_FORMAT"); } }
        public static string DATE_YEARLY_FORMAT { get { return Singleton.GetString("DATE_YEARLY_FORMAT"); } }
        public static string ECV_CVM_YMIN_NAME { get { return Singleton.GetString("ECV_CVM_YMIN_NAME"); } }
        public static string ECV_CVM_YMIN_DESCRIPTION { get { return Singleton.GetString("ECV_CVM_YMIN_DESCRIPTION"); } }
        public static string ECV_CVM_YMAX_NAME { get { return Singleton.GetString("ECV_CVM_YMAX_NAME"); } }
        public static string ECV_CVM_YMAX_DESCRIPTION { get { return Singleton.GetString("ECV_CVM_YMAX_DESCRIPTION"); } }
        public static string CONSUMPTION_VALUE_DAILY_SUM_VIEW_STYLE_NAME { get { return Singleton.GetString("CONSUMPTION_VALUE_DAILY_SUM_VIEW_STYLE_NAME"); } }
        public static string CONSUMPTION_VALUE_WEEKLY_SUM_VIEW_STYLE_NAME { get { return Singleton.GetString("CONSUMPTION_VALUE_WEEKLY_SUM_VIEW_STYLE_NAME"); } }
        public static string CONSUMPTION_VALUE_MONTHLY_SUM_VIEW_STYLE_NAME { get { return Singleton.GetString("CONSUMPTION_VALUE_MONTHLY_SUM_VIEW_STYLE_NAME"); } }
        public static string CONSUMPTION_VALUE_YEARLY_SUM_VIEW_STYLE_NAME { get { return Singleton.GetString("CONSUMPTION_VALUE_YEARLY_SUM_VIEW_STYLE_NAME"); } }
        public static string TEXT_FILE_FILTER { get { return Singleton.GetString("TEXT_FILE_FILTER"); } }
        public static string DATE_NAME { get { return Singleton.GetString("DATE_NAME"); } }
        public static string FONT_FOR_CONSUMPTION_VALUE_MONITOR_NAME { get { return Singleton.GetString("FONT_FOR_CONSUMPTION_VALUE_MONITOR_NAME"); } }
        public static string FONT_FOR_CONSUMPTION_VALUE_MONITOR_DESCRIPTION { get { return Singleton.GetString("FONT_FOR_CONSUMPTION_VALUE_MONITOR_DESCRIPTION"); } }
        public static string COMPONENT_APPEARANCE_GROUP_NAME { get { return Singleton.GetString("COMPONENT_APPEARANCE_GROUP_NAME"); } }
        public static string NO_INPUTS_SELECTED { get { return Singleton.GetString("NO_INPUTS_SELECTED"); } }
        public static string ECV_EISONTOP_PROPERTY_NAME { get { return Singleton.GetString("ECV_EISONTOP_PROPERTY_NAME"); } }
        public static string ECV_VOIP_EISONTOP_PROPERTY_DESCRIPTION { get { return Singleton.GetString("ECV_VOIP_EISONTOP_PROPERTY_DESCRIPTION"); } }
        public static string ECV_ALARM_EISONTOP_PROPERTY_DESCRIPTION { get { return Singleton.GetString("ECV_ALARM_EISONTOP_PROPERTY_DESCRIPTION"); } }
        public static string ECV_MSGREC_EISONTOP_PROPERTY_DESCRIPTION { get { return Singleton.GetString("ECV_MSGREC_EISONTOP_PROPERTY_DESCRIPTION"); } }
        public static string ECV_SS_OPACITY_NAME { get { return Singleton.GetString("ECV_SS_OPACITY_NAME"); } }
        public static string ECV_SS_OPACITY_DESCRIPTION { get { return Singleton.GetString("ECV_SS_OPACITY_DESCRIPTION"); } }
        public static string SS_VOIP_SWITCHPAGE { get { return Singleton.GetString("SS_VOIP_SWITCHPAGE"); } }
        public static string SS_VOIP_SWITCHPAGE_DESCRIPTION { get { return Singleton.GetString("SS_VOIP_SWITCHPAGE_DESCRIPTION"); } }
        public static string EC_AC_IN_OUT_ALARM_CLOCK_EDITOR_INTERFACE_NAME { get { return Singleton.GetString("EC_AC_IN_OUT_ALARM_CLOCK_EDITOR_INTERFACE_NAME"); } }
        public static string EC_AC_IN_OUT_ALARM_CLOCK_EDITOR_INTERFACE_DESCRIPTION { get { return Singleton.GetString("EC_AC_IN_OUT_ALARM_CLOCK_EDITOR_INTERFACE_DESCRIPTION"); } }
        public static string EC_AC_BUZZ_TIME_DISPLAY_IMAGE_NAME { get { return Singleton.GetString("EC_AC_BUZZ_TIME_DISPLAY_IMAGE_NAME"); } }
        public static string EC_AC_BUZZ_TIME_DISPLAY_IMAGE_DESCRIPTION { get { return Singleton.GetString("EC_AC_BUZZ_TIME_DISPLAY_IMAGE_DESCRIPTION"); } }
        public static string EC_AC_BUZZ_TIME_DISPLAY_COLOR_NAME { get { return Singleton.GetString("EC_AC_BUZZ_TIME_DISPLAY_COLOR_NAME"); } }
        public static string EC_AC_BUZZ_TIME_DISPLAY_COLOR_DESCRIPTION { get { return Singleton.GetString("EC_AC_BUZZ_TIME_DISPLAY_COLOR_DESCRIPTION"); } }
        public static string EC_AC_BUZZ_TIME_FONT_NAME { get { return Singleton.GetString("EC_AC_BUZZ_TIME_FONT_NAME"); } }
        public static string EC_AC_BUZZ_TIME_FONT_DESCRIPTION { get { return Singleton.GetString("EC_AC_BUZZ_TIME_FONT_DESCRIPTION"); } }
        public static string EC_AC_BUZZ_TIME_FONT_COLOR_NAME { get { return Singleton.GetString("EC_AC_BUZZ_TIME_FONT_COLOR_NAME"); } }
        public static string EC_AC_BUZZ_TIME_FONT_COLOR_DESCRIPTION { get { return Singleton.GetString("EC_AC_BUZZ_TIME_FONT_COLOR_DESCRIPTION"); } }
        public static string EC_AC_BUTTON_FONT_NAME { get { return Singleton.GetString("EC_AC_BUTTON_FONT_NAME"); } }
        public static string EC_AC_BUTTON_FONT_DESCRIPTION { get { return Singleton.GetString("EC_AC_BUTTON_FONT_DESCRIPTION"); } }
        public static string EC_AC_BUTTON_FONT_COLOR_NAME { get { return Singleton.GetString("EC_AC_BUTTON_FONT_COLOR_NAME"); } }
        public static string EC_AC_BUTTON_FONT_COLOR_DESCRIPTION { get { return Singleton.GetString("EC_AC_BUTTON_FONT_COLOR_DESCRIPTION"); } }
        public static string EC_AC_BUTTON_HOUR_PLUS_COLOR_NAME { get { return Singleton.GetString("EC_AC_BUTTON_HOUR_PLUS_COLOR_NAME"); } }
        public static string EC_AC_BUTTON_BACKGROUNG_COLOR_DESCRIPTION { get { return Singleton.GetString("EC_AC_BUTTON_BACKGROUNG_COLOR_DESCRIPTION"); } }
        public static string EC_AC_BUTTON_HOUR_MINUS_COLOR_NAME { get { return Singleton.GetString("EC_AC_BUTTON_HOUR_MINUS_COLOR_NAME"); } }
        public static string EC_AC_BUTTON_MINUTE_PLUS_COLOR_NAME { get { return Singleton.GetString("EC_AC_BUTTON_MINUTE_PLUS_COLOR_NAME"); } }
        public static string EC_AC_BUTTON_MINUTE_MINUS_COLOR_NAME { get { return Singleton.GetString("EC_AC_BUTTON_MINUTE_MINUS_COLOR_NAME"); } }
        public static string EC_AC_BUTTON_SNOOZE_COLOR_NAME { get { return Singleton.GetString("EC_AC_BUTTON_SNOOZE_COLOR_NAME"); } }
        public static string EC_AC_BUTTON_ALARM_OFF_COLOR_NAME { get { return Singleton.GetString("EC_AC_BUTTON_ALARM_OFF_COLOR_NAME"); } }
        public static string EC_AC_BUTTON_EDIT_ALARM_CLOCK_COLOR_NAME { get { return Singleton.GetString("EC_AC_BUTTON_EDIT_ALARM_CLOCK_COLOR_NAME"); } }
        public static string EC_AC_BUTTON_ALARM_CLOCK_OFF_COLOR_OFF_NAME { get { return Singleton.GetString("EC_AC_BUTTON_ALARM_CLOCK_OFF_COLOR_OFF_NAME"); } }
        public static string EC_AC_BUTTON_ALARM_CLOCK_OFF_COLOR_OFF_DESCRIPTION { get { return Singleton.GetString("EC_AC_BUTTON_ALARM_CLOCK_OFF_COLOR_OFF_DESCRIPTION"); } }
        public static string EC_AC_BUTTON_ALARM_CLOCK_OFF_COLOR_ON_NAME { get { return Singleton.GetString("EC_AC_BUTTON_ALARM_CLOCK_OFF_COLOR_ON_NAME"); } }
        public static string EC_AC_BUTTON_ALARM_CLOCK_OFF_COLOR_ON_DESCRIPTION { get { return Singleton.GetString("EC_AC_BUTTON_ALARM_CLOCK_OFF_COLOR_ON_DESCRIPTION"); } }
        public static string EC_AC_BUTTON_HOUR_PLUS_IMAGE_NAME { get { return Singleton.GetString("EC_AC_BUTTON_HOUR_PLUS_IMAGE_NAME"); } }
        public static string EC_AC_BUTTON_BACKGROUNG_IMAGE_DESCRIPTION { get { return Singleton.GetString("EC_AC_BUTTON_BACKGROUNG_IMAGE_DESCRIPTION"); } }
        public static string EC_AC_BUTTON_HOUR_MINUS_IMAGE_NAME { get { return Singleton.GetString("EC_AC_BUTTON_HOUR_MINUS_IMAGE_NAME"); } }
        public static string EC_AC_BUTTON_MINUTE_PLUS_IMAGE_NAME { get { return Singleton.GetString("EC_AC_BUTTON_MINUTE_PLUS_IMAGE_NAME"); } }
        public static string EC_AC_BUTTON_MINUTE_MINUS_IMAGE_NAME { get { return Singleton.GetString("EC_AC_BUTTON_MINUTE_MINUS_IMAGE_NAME"); } }
        public static string EC_AC_BUTTON_SNOOZE_IMAGE_NAME { get { return Singleton.GetString("EC_AC_BUTTON_SNOOZE_IMAGE_NAME"); } }
        public static string EC_AC_BUTTON_ALARM_OFF_IMAGE_NAME { get { return Singleton.GetString("EC_AC_BUTTON_ALARM_OFF_IMAGE_NAME"); } }
        public static string EC_AC_BUTTON_EDIT_ALARM_CLOCK_IMAGE_NAME { get { return Singleton.GetString("EC_AC_BUTTON_EDIT_ALARM_CLOCK_IMAGE_NAME"); } }
        public static string EC_AC_BUTTON_ALARM_CLOCK_OFF_IMAGE_OFF_NAME { get { return Singleton.GetString("EC_AC_BUTTON_ALARM_CLOCK_OFF_IMAGE_OFF_NAME"); } }
        public static string EC_AC_BUTTON_ALARM_CLOCK_OFF_IMAGE_OFF_DESCRIPTION { get { return Singleton.GetString("EC_AC_BUTTON_ALARM_CLOCK_OFF_IMAGE_OFF_DESCRIPTION"); } }
        public static string EC_AC_BUTTON_ALARM_CLOCK_OFF_IMAGE_ON_NAME { get { return Singleton.GetString("EC_AC_BUTTON_ALARM_CLOCK_OFF_IMAGE_ON_NAME"); } }
        public static string EC_AC_BUTTON_ALARM_CLOCK_OFF_IMAGE_ON_DESCRIPTION { get { return Singleton.GetString("EC_AC_BUTTON_ALARM_CLOCK_OFF_IMAGE_ON_DESCRIPTION"); } }
        public static string EC_AC_MSG_EDIT_ALAM_CLOCK_OUTPUT_LIST_IN_EDITOR { get { return Singleton.GetString("EC_AC_MSG_EDIT_ALAM_CLOCK_OUTPUT_LIST_IN_EDITOR"); } }
        public static string EC_AC_DEFAULT_BUZZ_TIME { get { return Singleton.GetString("EC_AC_DEFAULT_BUZZ_TIME"); } }
        public static string EC_AC_BORDER_STYLE_NAME { get { return Singleton.GetString("EC_AC_BORDER_STYLE_NAME"); } }
        public static string EC_AC_BORDER_STYLE_DESCRIPTION { get { return Singleton.GetString("EC_AC_BORDER_STYLE_DESCRIPTION"); } }
        public static string ECV_NWSSC_POINTER_COLOR_NAME { get { return Singleton.GetString("ECV_NWSSC_POINTER_COLOR_NAME"); } }
        public static string ECV_NWSSC_POINTER_COLOR_DESCRIPTION { get { return Singleton.GetString("ECV_NWSSC_POINTER_COLOR_DESCRIPTION"); } }
        public static string ECV_DEB_SHOW_ONLY_ON_STATE_NAME { get { return Singleton.GetString("ECV_DEB_SHOW_ONLY_ON_STATE_NAME"); } }
        public static string ECV_DEB_SHOW_ONLY_ON_STATE_DESCRIPTION { get { return Singleton.GetString("ECV_DEB_SHOW_ONLY_ON_STATE_DESCRIPTION"); } }
        public static string EC_NR_BORDER_STYLE_NAME { get { return Singleton.GetString("EC_NR_BORDER_STYLE_NAME"); } }
        public static string EC_NR_BORDER_STYLE_DESCRIPTION { get { return Singleton.GetString("EC_NR_BORDER_STYLE_DESCRIPTION"); } }
        public static string EC_NR_BORDER_UP_AND_DOWN_COLOR_NAME { get { return Singleton.GetString("EC_NR_BORDER_UP_AND_DOWN_COLOR_NAME"); } }
        public static string EC_NR_BORDER_UP_AND_DOWN_COLOR_DESCRIPTION { get { return Singleton.GetString("EC_NR_BORDER_UP_AND_DOWN_COLOR_DESCRIPTION"); } }
        public static string EC_NR_CAPTION_FEED_PANEL_FONT_NAME { get { return Singleton.GetString("EC_NR_CAPTION_FEED_PANEL_FONT_NAME"); } }
        public static string EC_NR_CAPTION_FEED_PANEL_FONT_DESCRIPTION { get { return Singleton.GetString("EC_NR_CAPTION_FEED_PANEL_FONT_DESCRIPTION"); } }
        public static string EC_NR_CAPTION_FEED_PANEL_FONT_COLOR_NAME { get { return Singleton.GetString("EC_NR_CAPTION_FEED_PANEL_FONT_COLOR_NAME"); } }
        public static string EC_NR_CAPTION_FEED_PANEL_FONT_COLOR_DESCRIPTION { get { return Singleton.GetString("EC_NR_CAPTION_FEED_PANEL_FONT_COLOR_DESCRIPTION"); } }
        public static string EC_NR_EDIT_BUTTON_COLOR_NAME { get { return Singleton.GetString("EC_NR_EDIT_BUTTON_COLOR_NAME"); } }
        public static string EC_NR_EDIT_BUTTON_COLOR_DESCRIPTION { get { return Singleton.GetString("EC_NR_EDIT_BUTTON_COLOR_DESCRIPTION"); } }
        public static string EC_NR_EDITE_BUTTON_IMAGE_NAME { get { return Singleton.GetString("EC_NR_EDITE_BUTTON_IMAGE_NAME"); } }
        public static string EC_NR_EDITE_BUTTON_IMAGE_DESCRIPTION { get { return Singleton.GetString("EC_NR_EDITE_BUTTON_IMAGE_DESCRIPTION"); } }
        public static string EC_NR_UP_BUTTON_COLOR_NAME { get { return Singleton.GetString("EC_NR_UP_BUTTON_COLOR_NAME"); } }
        public static string EC_NR_UP_BUTTON_COLOR_DESCRIPTION { get { return Singleton.GetString("EC_NR_UP_BUTTON_COLOR_DESCRIPTION"); } }
        public static string EC_NR_UP_BUTTON_IMAGE_NAME { get { return Singleton.GetString("EC_NR_UP_BUTTON_IMAGE_NAME"); } }
        public static string EC_NR_UP_BUTTON_IMAGE_DESCRIPTION { get { return Singleton.GetString("EC_NR_UP_BUTTON_IMAGE_DESCRIPTION"); } }
        public static string EC_NR_DOWN_BUTTON_COLOR_NAME { get { return Singleton.GetString("EC_NR_DOWN_BUTTON_COLOR_NAME"); } }
        public static string EC_NR_DOWN_BUTTON_COLOR_DESCRIPTION { get { return Singleton.GetString("EC_NR_DOWN_BUTTON_COLOR_DESCRIPTION"); } }
        public static string EC_NR_DOWN_BUTTON_IMAGE_NAME { get { return Singleton.GetString("EC_NR_DOWN_BUTTON_IMAGE_NAME"); } }
        public static string EC_NR_DOWN_BUTTON_IMAGE_DESCRIPTION { get { return Singleton.GetString("EC_NR_DOWN_BUTTON_IMAGE_DESCRIPTION"); } }
        public static string EC_NR_CATEGORY_CAPTION_FONT_NAME { get { return Singleton.GetString("EC_NR_CATEGORY_CAPTION_FONT_NAME"); } }
        public static string EC_NR_CATEGORY_CAPTION_FONT_DESCRIPTION { get { return Singleton.GetString("EC_NR_CATEGORY_CAPTION_FONT_DESCRIPTION"); } }
        public static string EC_NR_CATEGORY_CAPTION_FONT_COLOR_NAME { get { return Singleton.GetString("EC_NR_CATEGORY_CAPTION_FONT_COLOR_NAME"); } }
        public static string EC_NR_CATEGORY_CAPTION_FONT_COLOR_DESCRIPTION { get { return Singleton.GetString("EC_NR_CATEGORY_CAPTION_FONT_COLOR_DESCRIPTION"); } }
        public static string EC_NR_CATEGORY_CAPTION_COLOR_NAME { get { return Singleton.GetString("EC_NR_CATEGORY_CAPTION_COLOR_NAME"); } }
        public static string EC_NR_CATEGORY_CAPTION_COLOR_DESCRIPTION { get { return Singleton.GetString("EC_NR_CATEGORY_CAPTION_COLOR_DESCRIPTION"); } }
        public static string EC_NR_CAPTION_ENTRY_TITLE_FONT_NAME { get { return Singleton.GetString("EC_NR_CAPTION_ENTRY_TITLE_FONT_NAME"); } }
        public static string EC_NR_CAPTION_ENTRY_TITLE_FONT_DESCRIPTION { get { return Singleton.GetString("EC_NR_CAPTION_ENTRY_TITLE_FONT_DESCRIPTION"); } }
        public static string EC_NR_CAPTION_ENTRY_TITLE_FONT_COLOR_NAME { get { return Singleton.GetString("EC_NR_CAPTION_ENTRY_TITLE_FONT_COLOR_NAME"); } }
        public static string EC_NR_CAPTION_ENTRY_TITLE_FONT_COLOR_DESCRIPTION { get { return Singleton.GetString("EC_NR_CAPTION_ENTRY_TITLE_FONT_COLOR_DESCRIPTION"); } }
        public static string EC_NR_CAPTION_CHANNEL_AND_DATE_FONT_NAME { get { return Singleton.GetString("EC_NR_CAPTION_CHANNEL_AND_DATE_FONT_NAME"); } }
        public static string EC_NR_CAPTION_CHANNEL_AND_DATE_FONT_DESCRIPTION { get { return Singleton.GetString("EC_NR_CAPTION_CHANNEL_AND_DATE_FONT_DESCRIPTION"); } }
        public static string EC_NR_CAPTION_CHANNEL_AND_DATE_FONT_COLOR_NAME { get { return Singleton.GetString("EC_NR_CAPTION_CHANNEL_AND_DATE_FONT_COLOR_NAME"); } }
        public static string EC_NR_CAPTION_CHANNEL_AND_DATE_FONT_COLOR_DESCRIPTION { get { return Singleton.GetString("EC_NR_CAPTION_CHANNEL_AND_DATE_FONT_COLOR_DESCRIPTION"); } }
        public static string EC_NR_CAPTION_ENTRY_BORDER_INACTIVE_COLOR_NAME { get { return Singleton.GetString("EC_NR_CAPTION_ENTRY_BORDER_INACTIVE_COLOR_NAME"); } }
        public static string EC_NR_CAPTION_ENTRY_BORDER_INACTIVE_COLOR_DESCRIPTION { get { return Singleton.GetString("EC_NR_CAPTION_ENTRY_BORDER_INACTIVE_COLOR_DESCRIPTION"); } }
        public static string EC_NR_CAPTION_ENTRY_BORDER_ACTIVE_COLOR_NAME { get { return Singleton.GetString("EC_NR_CAPTION_ENTRY_BORDER_ACTIVE_COLOR_NAME"); } }
        public static string EC_NR_CAPTION_ENTRY_BORDER_ACTIVE_COLOR_DESCRIPTION { get { return Singleton.GetString("EC_NR_CAPTION_ENTRY_BORDER_ACTIVE_COLOR_DESCRIPTION"); } }
        public static string EC_NR_PREVIEW_FORM_BACK_COLOR_NAME { get { return Singleton.GetString("EC_NR_PREVIEW_FORM_BACK_COLOR_NAME"); } }
        public static string EC_NR_PREVIEW_FORM_BACK_COLOR_DESCRIPTION { get { return Singleton.GetString("EC_NR_PREVIEW_FORM_BACK_COLOR_DESCRIPTION"); } }
        public static string EC_NR_PREVIEW_FORM_RICH_TEXT_BOX_FONT_NAME { get { return Singleton.GetString("EC_NR_PREVIEW_FORM_RICH_TEXT_BOX_FONT_NAME"); } }
        public static string EC_NR_PREVIEW_FORM_RICH_TEXT_BOX_FONT_DESCRIPTION { get { return Singleton.GetString("EC_NR_PREVIEW_FORM_RICH_TEXT_BOX_FONT_DESCRIPTION"); } }
        public static string EC_NR_PREVIEW_FORM_RICH_TEXT_BOX_FONT_COLOR_NAME { get { return Singleton.GetString("EC_NR_PREVIEW_FORM_RICH_TEXT_BOX_FONT_COLOR_NAME"); } }
        public static string EC_NR_PREVIEW_FORM_RICH_TEXT_BOX_FONT_COLOR_DESCRIPTION { get { return Singleton.GetString("EC_NR_PREVIEW_FORM_RICH_TEXT_BOX_FONT_COLOR_DESCRIPTION"); } }
        public static string EC_NR_RSS_READER_FEED_ENTRY_LIST_NAME { get { return Singleton.GetString("EC_NR_RSS_READER_FEED_ENTRY_LIST_NAME"); } }
        public static string EC_NR_RSS_READER_FEED_ENTRY_LIST_DESCRIPTION { get { return Singleton.GetString("EC_NR_RSS_READER_FEED_ENTRY_LIST_DESCRIPTION"); } }
        public static string EC_NR_UPDATE_TIME_INTERVAL_NAME { get { return Singleton.GetString("EC_NR_UPDATE_TIME_INTERVAL_NAME"); } }
        public static string EC_NR_UPDATE_TIME_INTERVAL_DESCRIPTION { get { return Singleton.GetString("EC_NR_UPDATE_TIME_INTERVAL_DESCRIPTION"); } }
        public static string EC_NR_PREVIEW_FORM_POP_UP_DIRECTION_NAME { get { return Singleton.GetString("EC_NR_PREVIEW_FORM_POP_UP_DIRECTION_NAME"); } }
        public static string EC_NR_PREVIEW_FORM_POP_UP_DIRECTION_DESCRIPTION { get { return Singleton.GetString("EC_NR_PREVIEW_FORM_POP_UP_DIRECTION_DESCRIPTION"); } }
        public static string EC_NR_PREVIEW_FORM_POP_UP_DURATION_NAME { get { return Singleton.GetString("EC_NR_PREVIEW_FORM_POP_UP_DURATION_NAME"); } }
        public static string EC_NR_PREVIEW_FORM_POP_UP_DURATION_DESCRIPTION { get { return Singleton.GetString("EC_NR_PREVIEW_FORM_POP_UP_DURATION_DESCRIPTION"); } }
        public static string EC_NR_CAPTION_FEED_PANEL_TEXT_NAME { get { return Singleton.GetString("EC_NR_CAPTION_FEED_PANEL_TEXT_NAME"); } }
        public static string EC_NR_CAPTION_FEED_PANEL_TEXT_DESCRIPTION { get { return Singleton.GetString("EC_NR_CAPTION_FEED_PANEL_TEXT_DESCRIPTION"); } }
        public static string EC_NR_PREVIEW_FORM_POP_UP_DIRECTION_UP { get { return Singleton.GetString("EC_NR_PREVIEW_FORM_POP_UP_DIRECTION_UP"); } }
        public static string EC_NR_PREVIEW_FORM_POP_UP_DIRECTION_DOWN { get { return Singleton.GetString("EC_NR_PREVIEW_FORM_POP_UP_DIRECTION_DOWN"); } }
        public static string EC_NR_PREVIEW_FORM_POP_UP_DIRECTION_LEFT { get { return Singleton.GetString("EC_NR_PREVIEW_FORM_POP_UP_DIRECTION_LEFT"); } }
        public static string EC_NR_PREVIEW_FORM_POP_UP_DIRECTION_RIGHT { get { return Singleton.GetString("EC_NR_PREVIEW_FORM_POP_UP_DIRECTION_RIGHT"); } }
        public static string EC_NR_MSG_EDIT_FEED_LIST_IN_EDITOR { get { return Singleton.GetString("EC_NR_MSG_EDIT_FEED_LIST_IN_EDITOR"); } }
        public static string EC_NR_MSG_FEED_LIST_DLG_MAX_NUMBER_OF_OUTPUTS { get { return Singleton.GetString("EC_NR_MSG_FEED_LIST_DLG_MAX_NUMBER_OF_OUTPUTS"); } }
        public static string EC_NR_PREVIEW_FORM_SPEECH_OUTPUT_ON_NAME { get { return Singleton.GetString("EC_NR_PREVIEW_FORM_SPEECH_OUTPUT_ON_NAME"); } }
        public static string EC_NR_PREVIEW_FORM_SPEECH_OUTPUT_ON_DESCRIPTION { get { return Singleton.GetString("EC_NR_PREVIEW_FORM_SPEECH_OUTPUT_ON_DESCRIPTION"); } }
        public static string ECV_MSGREC_DELETE_ACTIVE_NAME { get { return Singleton.GetString("ECV_MSGREC_DELETE_ACTIVE_NAME"); } }
        public static string ECV_MSGREC_DELETE_ACTIVE_DESCRIPTION { get { return Singleton.GetString("ECV_MSGREC_DELETE_ACTIVE_DESCRIPTION"); } }
        public static string ECV_MSGREC_HELP_ACTIVE_NAME { get { return Singleton.GetString("ECV_MSGREC_HELP_ACTIVE_NAME"); } }
        public static string ECV_MSGREC_HELP_ACTIVE_DESCRIPTION { get { return Singleton.GetString("ECV_MSGREC_HELP_ACTIVE_DESCRIPTION"); } }
        public static string ECV_MSGREC_HEADERBACKCOLOR_NAME { get { return Singleton.GetString("ECV_MSGREC_HEADERBACKCOLOR_NAME"); } }
        public static string ECV_MSGREC_HEADERBACKCOLOR_DESCRIPTION { get { return Singleton.GetString("ECV_MSGREC_HEADERBACKCOLOR_DESCRIPTION"); } }
        public static string VC_SP_NAME_VISIBLE { get { return Singleton.GetString("VC_SP_NAME_VISIBLE"); } }
        public static string EC_PL_MSG_INPUT_LIST_DLG_MAX_NUMBER_OF_INPUTS { get { return Singleton.GetString("EC_PL_MSG_INPUT_LIST_DLG_MAX_NUMBER_OF_INPUTS"); } }
        public static string MSG_DELETE_ENTRY { get { return Singleton.GetString("MSG_DELETE_ENTRY"); } }
        public static string EC_MM_BORDER_STYLE_NAME { get { return Singleton.GetString("EC_MM_BORDER_STYLE_NAME"); } }
        public static string EC_MM_BORDER_STYLE_DESCRIPTION { get { return Singleton.GetString("EC_MM_BORDER_STYLE_DESCRIPTION"); } }
        public static string EC_MM_CONTROL_FONT_NAME { get { return Singleton.GetString("EC_MM_CONTROL_FONT_NAME"); } }
        public static string EC_MM_CONTROL_FONT_DESCRIPTION { get { return Singleton.GetString("EC_MM_CONTROL_FONT_DESCRIPTION"); } }
        public static string EC_MM_CAPTION_FONT_NAME { get { return Singleton.GetString("EC_MM_CAPTION_FONT_NAME"); } }
        public static string EC_MM_CAPTION_FONT_DESCRIPTION { get { return Singleton.GetString("EC_MM_CAPTION_FONT_DESCRIPTION"); } }
        public static string EC_MM_CAPTION_TEXT_NAME { get { return Singleton.GetString("EC_MM_CAPTION_TEXT_NAME"); } }
        public static string EC_MM_CAPTION_TEXT_DESCRIPTION { get { return Singleton.GetString("EC_MM_CAPTION_TEXT_DESCRIPTION"); } }
        public static string EC_MM_BUTTON_FONT_COLOR_NAME { get { return Singleton.GetString("EC_MM_BUTTON_FONT_COLOR_NAME"); } }
        public static string EC_MM_BUTTON_FONT_COLOR_DESCRIPTION { get { return Singleton.GetString("EC_MM_BUTTON_FONT_COLOR_DESCRIPTION"); } }
        public static string EC_MM_DISPLAY_FONT_COLOR_NAME { get { return Singleton.GetString("EC_MM_DISPLAY_FONT_COLOR_NAME"); } }
        public static string EC_MM_DISPLAY_FONT_COLOR_DESCRIPTION { get { return Singleton.GetString("EC_MM_DISPLAY_FONT_COLOR_DESCRIPTION"); } }
        public static string EC_MM_CAPTION_FONT_COLOR_NAME { get { return Singleton.GetString("EC_MM_CAPTION_FONT_COLOR_NAME"); } }
        public static string EC_MM_CAPTION_FONT_COLOR_DESCRIPTION { get { return Singleton.GetString("EC_MM_CAPTION_FONT_COLOR_DESCRIPTION"); } }
        public static string EC_MM_LED_FONT_COLOR_NAME { get { return Singleton.GetString("EC_MM_LED_FONT_COLOR_NAME"); } }
        public static string EC_MM_LED_FONT_COLOR_DESCRIPTION { get { return Singleton.GetString("EC_MM_LED_FONT_COLOR_DESCRIPTION"); } }
        public static string EC_MM_CONTROL_COLOR_NAME { get { return Singleton.GetString("EC_MM_CONTROL_COLOR_NAME"); } }
        public static string EC_MM_CONTROL_COLOR_DESCRIPTION { get { return Singleton.GetString("EC_MM_CONTROL_COLOR_DESCRIPTION"); } }
        public static string EC_MM_DISPLAY_COLOR_NAME { get { return Singleton.GetString("EC_MM_DISPLAY_COLOR_NAME"); } }
        public static string EC_MM_DISPLAY_COLOR_DESCRIPTION { get { return Singleton.GetString("EC_MM_DISPLAY_COLOR_DESCRIPTION"); } }
        public static string EC_MM_ALARM_TEXT_COLOR_NAME { get { return Singleton.GetString("EC_MM_ALARM_TEXT_COLOR_NAME"); } }
        public static string EC_MM_ALARM_TEXT_COLOR_DESCRIPTION { get { return Singleton.GetString("EC_MM_ALARM_TEXT_COLOR_DESCRIPTION"); } }
        public static string EC_MM_BUTTON_COLOR_NAME { get { return Singleton.GetString("EC_MM_BUTTON_COLOR_NAME"); } }
        public static string EC_MM_BUTTON_COLOR_DESCRIPTION { get { return Singleton.GetString("EC_MM_BUTTON_COLOR_DESCRIPTION"); } }
        public static string EC_MM_BUTTON_IMAGE_NAME { get { return Singleton.GetString("EC_MM_BUTTON_IMAGE_NAME"); } }
        public static string EC_MM_BUTTON_IMAGE_DESCRIPTION { get { return Singleton.GetString("EC_MM_BUTTON_IMAGE_DESCRIPTION"); } }
        public static string EC_MM_CAPTION_TEXT_VALUE { get { return Singleton.GetString("EC_MM_CAPTION_TEXT_VALUE"); } }
        public static string ECV_VOIP_CONTROLBORDERCOLOR_NAME { get { return Singleton.GetString("ECV_VOIP_CONTROLBORDERCOLOR_NAME"); } }
        public static string ECV_VOIP_CONTROLBORDERCOLOR_DESCRIPTION { get { return Singleton.GetString("ECV_VOIP_CONTROLBORDERCOLOR_DESCRIPTION"); } }
        public static string EC_CONT_IN_LOCK_INPUT_NAME { get { return Singleton.GetString("EC_CONT_IN_LOCK_INPUT_NAME"); } }
        public static string EC_CONT_IN_LOCK_INPUT_DESCRIPTION { get { return Singleton.GetString("EC_CONT_IN_LOCK_INPUT_DESCRIPTION"); } }
        public static string ECV_MSGREC_RECORDING_NAME { get { return Singleton.GetString("ECV_MSGREC_RECORDING_NAME"); } }
        public static string ECV_MSGREC_FUNCTIONS_NAME { get { return Singleton.GetString("ECV_MSGREC_FUNCTIONS_NAME"); } }
        public static string ECV_MSGREC_BTNRECSOUND_NAME { get { return Singleton.GetString("ECV_MSGREC_BTNRECSOUND_NAME"); } }
        public static string ECV_MSGREC_BTNRECTEXT_NAME { get { return Singleton.GetString("ECV_MSGREC_BTNRECTEXT_NAME"); } }
        public static string ECV_MSGREC_BTNRECGRAPHIC_NAME { get { return Singleton.GetString("ECV_MSGREC_BTNRECGRAPHIC_NAME"); } }
        public static string ECV_MSGREC_BTNRECMAIL_NAME { get { return Singleton.GetString("ECV_MSGREC_BTNRECMAIL_NAME"); } }
        public static string ECV_MSGREC_BTNRECMAILFORWARD_NAME { get { return Singleton.GetString("ECV_MSGREC_BTNRECMAILFORWARD_NAME"); } }
        public static string ECV_MSGREC_BTNPLAY_NAME { get { return Singleton.GetString("ECV_MSGREC_BTNPLAY_NAME"); } }
        public static string ECV_MSGREC_BTNSTOP_NAME { get { return Singleton.GetString("ECV_MSGREC_BTNSTOP_NAME"); } }
        public static string ECV_MSGREC_BTNDELETE_NAME { get { return Singleton.GetString("ECV_MSGREC_BTNDELETE_NAME"); } }
        public static string ECV_MSGREC_BTNHELP_NAME { get { return Singleton.GetString("ECV_MSGREC_BTNHELP_NAME"); } }
        public static string ECV_VOIP_CLEARBUTTONIMAGE_NAME { get { return Singleton.GetString("ECV_VOIP_CLEARBUTTONIMAGE_NAME"); } }
        public static string ECV_VOIP_CLEARBUTTONIMAGE_DESCRIPTION { get { return Singleton.GetString("ECV_VOIP_CLEARBUTTONIMAGE_DESCRIPTION"); } }
        public static string ECV_NWSSC_DISPLAY_ONLY_NAME { get { return Singleton.GetString("ECV_NWSSC_DISPLAY_ONLY_NAME"); } }
        public static string ECV_NWSSC_DISPLAY_ONLY_DESCRIPTION { get { return Singleton.GetString("ECV_NWSSC_DISPLAY_ONLY_DESCRIPTION"); } }
        public static string ECV_VOIP_MIXERBUTTONIMAGE_NAME { get { return Singleton.GetString("ECV_VOIP_MIXERBUTTONIMAGE_NAME"); } }
        public static string ECV_VOIP_MIXERBUTTONIMAGE_DESCRIPTION { get { return Singleton.GetString("ECV_VOIP_MIXERBUTTONIMAGE_DESCRIPTION"); } }
        public static string ECV_VOIP_PROXYBUTTONIMAGEREGISTERED_NAME { get { return Singleton.GetString("ECV_VOIP_PROXYBUTTONIMAGEREGISTERED_NAME"); } }
        public static string ECV_VOIP_PROXYBUTTONIMAGEREGISTERED_DESCRIPTION { get { return Singleton.GetString("ECV_VOIP_PROXYBUTTONIMAGEREGISTERED_DESCRIPTION"); } }
        public static string ECV_VOIP_PROXYBUTTONIMAGNOTREGISTERED_NAME { get { return Singleton.GetString("ECV_VOIP_PROXYBUTTONIMAGNOTREGISTERED_NAME"); } }
        public static string ECV_VOIP_PROXYBUTTONIMAGENOTREGISTERED_DESCRIPTION { get { return Singleton.GetString("ECV_VOIP_PROXYBUTTONIMAGENOTREGISTERED_DESCRIPTION"); } }
        public static string VOIP_SP_ACCEPT_INCOMING_CALL_NAME { get { return Singleton.GetString("VOIP_SP_ACCEPT_INCOMING_CALL_NAME"); } }
        public static string VOIP_SP_ACCEPT_INCOMING_CALL_DECRIPTION { get { return Singleton.GetString("VOIP_SP_ACCEPT_INCOMING_CALL_DECRIPTION"); } }
        public static string VOIP_SP_REJECT_INCOMING_CALL_NAME { get { return Singleton.GetString("VOIP_SP_REJECT_INCOMING_CALL_NAME"); } }
        public static string VOIP_SP_REJECT_INCOMING_CALL_DECRIPTION { get { return Singleton.GetString("VOIP_SP_REJECT_INCOMING_CALL_DECRIPTION"); } }
        public static string VOIP_SP_STOP_CALL_NAME { get { return Singleton.GetString("VOIP_SP_STOP_CALL_NAME"); } }
        public static string VOIP_SP_STOP_CALL_DECRIPTION { get { return Singleton.GetString("VOIP_SP_STOP_CALL_DECRIPTION"); } }
        public static string SS_VOIP_INCOMING_CALL_MSGBOX_VISIBLE_NAME { get { return Singleton.GetString("SS_VOIP_INCOMING_CALL_MSGBOX_VISIBLE_NAME"); } }
        public static string SS_VOIP_INCOMING_CALL_MSGBOX_VISIBLE_DESCRIPTION { get { return Singleton.GetString("SS_VOIP_INCOMING_CALL_MSGBOX_VISIBLE_DESCRIPTION"); } }
        public static string EC_MN_SOUND_ON_PC_SPEAKER_NAME { get { return Singleton.GetString("EC_MN_SOUND_ON_PC_SPEAKER_NAME"); } }
        public static string EC_MN_SOUND_ON_PC_SPEAKER_DESCRIPTION { get { return Singleton.GetString("EC_MN_SOUND_ON_PC_SPEAKER_DESCRIPTION"); } }
        public static string ECV_AC_UTC_TIME_ZONE_NAME { get { return Singleton.GetString("ECV_AC_UTC_TIME_ZONE_NAME"); } }
        public static string ECV_AC_UTC_TIME_ZONE_DESCRIPTION { get { return Singleton.GetString("ECV_AC_UTC_TIME_ZONE_DESCRIPTION"); } }
        public static string MSG_PLEASE_ENTER_PWD_FOR_PROJECT { get { return Singleton.GetString("MSG_PLEASE_ENTER_PWD_FOR_PROJECT"); } }
        public static string MSG_ERROR_DURING_UNPACK_FILE { get { return Singleton.GetString("MSG_ERROR_DURING_UNPACK_FILE"); } }
        public static string EC_SMA_MD_LED_AKTIVE_COLOR_NAME { get { return Singleton.GetString("EC_SMA_MD_LED_AKTIVE_COLOR_NAME"); } }
        public static string EC_SMA_MD_LED_AKTIVE_COLOR_DESCRIPTION { get { return Singleton.GetString("EC_SMA_MD_LED_AKTIVE_COLOR_DESCRIPTION"); } }
        public static string EC_SMA_MD_LED_INAKTIVE_COLOR_NAME { get { return Singleton.GetString("EC_SMA_MD_LED_INAKTIVE_COLOR_NAME"); } }
        public static string EC_SMA_MD_LED_INAKTIVE_COLOR_DESCRIPTION { get { return Singleton.GetString("EC_SMA_MD_LED_INAKTIVE_COLOR_DESCRIPTION"); } }
        public static string EC_MSGREC_GRAPHICS_MESSAGE_TITLE { get { return Singleton.GetString("EC_MSGREC_GRAPHICS_MESSAGE_TITLE"); } }
        public static string ELT_SwitchText_SwitchText_137_0_ungüeltiges_anzeigeformat { get { return Singleton.GetString("ELT_SwitchText_SwitchText_137_0_ungüeltiges_anzeigeformat"); } }
        public static string RIGHTS_CONFIGURATION_FULL_ACCESS { get { return Singleton.GetString("RIGHTS_CONFIGURATION_FULL_ACCESS"); } }
        public static string PHILIPS_HUE_CONNECTION_ERROR { get { return Singleton.GetString("PHILIPS_HUE_CONNECTION_ERROR"); } }
        public static string PHILIPS_DECONZ_CONNECTION_ERROR { get { return Singleton.GetString("PHILIPS_DECONZ_CONNECTION_ERROR"); } }
        public static string DENON_HEOS_CONNECTION_ERROR { get { return Singleton.GetString("DENON_HEOS_CONNECTION_ERROR"); } }
        public static string CAN_IXXAT_DRIVER_ERROR { get { return Singleton.GetString("CAN_IXXAT_DRIVER_ERROR"); } }
        public static string PHILIPS_HUE_ADD_USER_MESSAGE { get { return Singleton.GetString("PHILIPS_HUE_ADD_USER_MESSAGE"); } }
        public static string MQTT_ALL_CLIENTS { get { return Singleton.GetString("MQTT_ALL_CLIENTS"); } }
        public static string MQTT_NO_RESTRICTIONS { get { return Singleton.GetString("MQTT_NO_RESTRICTIONS"); } }
        public static string PHILIPS_HUE_CREATE_USER { get { return Singleton.GetString("PHILIPS_HUE_CREATE_USER"); } }
        public static string ZIGBEE_LIGHTLING_DECONZ_ADD_USER_MESSAGE { get { return Singleton.GetString("ZIGBEE_LIGHTLING_DECONZ_ADD_USER_MESSAGE"); } }
        public static string ZIGBEE_LIGHTLING_DECONZ_ADD_USER { get { return Singleton.GetString("ZIGBEE_LIGHTLING_DECONZ_ADD_USER"); } }
        public static string ZIGBEE_LIGHTLING_DECONZ_ADD_USER_ERROR { get { return Singleton.GetString("ZIGBEE_LIGHTLING_DECONZ_ADD_USER_ERROR"); } }
        public static string ZIGBEE_LIGHTLING_DECONZ_COMMUNICATION_ERROR { get { return Singleton.GetString("ZIGBEE_LIGHTLING_DECONZ_COMMUNICATION_ERROR"); } }
        public static string RAPIX_CONNECTION_ERROR { get { return Singleton.GetString("RAPIX_CONNECTION_ERROR"); } }
        public static string RAPIX_LOGIN_ERROR { get { return Singleton.GetString("RAPIX_LOGIN_ERROR"); } }
        public static string FAULTMANAGER_RANGEEDIT_FALSE { get { return Singleton.GetString("FAULTMANAGER_RANGEEDIT_FALSE"); } }
        public static string FAULTMANAGER_RANGEEDIT_TRUE { get { return Singleton.GetString("FAULTMANAGER_RANGEEDIT_TRUE"); } }
    }

}
