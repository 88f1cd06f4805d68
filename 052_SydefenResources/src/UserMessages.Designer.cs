namespace Sydefen.Resources {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>


public  class UserMessages {
        
        private static global::System.Resources.ResourceManager _UserMessages;

    /// <summary>
    ///   Constructs a new UserMessages
    /// </summary>
    public UserMessages() { }

    public static global::System.Resources.ResourceManager Singleton {
            get {
                if ((Sydefen.Resources.UserMessages._UserMessages == null)) {
                    global::System.Reflection.Assembly temp = global::System.Reflection.Assembly.GetExecutingAssembly();
                    Sydefen.Resources.UserMessages._UserMessages = new global::System.Resources.ResourceManager("Sydefen.Resources.UserMessages", temp);
                }
                return Sydefen.Resources.UserMessages._UserMessages;
            }
        }
        public static string EDITOR_UPLOAD_SERVER_IS_BUSY {
            get {
                return Singleton.GetString("EDITOR_UPLOAD_SERVER_IS_BUSY");
            }
        }
        public static string SLN_NO_PWD_SET {
            get {
                return Singleton.GetString("SLN_NO_PWD_SET");
            }
        }
        public static string SLN_PWD_MSG_CAPTION {
            get {
                return Singleton.GetString("SLN_PWD_MSG_CAPTION");
            }
        }
        public static string SLN_PWD_ACCESS_DENIED {
            get {
                return Singleton.GetString("SLN_PWD_ACCESS_DENIED");
            }
        }
        public static string SLN_VERSION_GT_SYDEFEN {
            get {
                return Singleton.GetString("SLN_VERSION_GT_SYDEFEN");
            }
        }
        
        public static string CONVERT_FROM_V3_SERVER_DIFFERENT {
            get {
                return Singleton.GetString("CONVERT_FROM_V3_SERVER_DIFFERENT");
            }
        }
        
        public static string CONVERT_FROM_V3_LESS_SERIALIZATION
        {
            get
            {
                return Singleton.GetString("CONVERT_FROM_V3_LESS_SERIALIZATION");
            }
        }
        public static string CONVERT_FROM_V2_LESS_SERIALIZATION
        {
            get
            {
                return Singleton.GetString("CONVERT_FROM_V2_LESS_SERIALIZATION");
            }
        }

        public static string LOADING_ADORNER_CLOSING {
            get {
                return Singleton.GetString("LOADING_ADORNER_CLOSING");
            }
        }
        public static string LOADING_ADORNER_FILLCACHE {
            get {
                return Singleton.GetString("LOADING_ADORNER_FILLCACHE");
            }
        }
        public static string LOADING_ADORNER_RECONNECTING {
            get {
                return Singleton.GetString("LOADING_ADORNER_RECONNECTING");
            }
        }
        public static string PING_SERVER_AUTH_OK {
            get {
                return ("Ping Server Auth Ok");
            }
        }
        public static string PING_SERVER_AUTH_FAILED {
            get {
                return ("Ping Server Auth Failed");
            }
        }
        public static string PING_SERVER_STOPPED {
            get {
                return ("Ping Server Stopped");
            }
        }
        public static string MSG_TEAMVIEWER_NOT_FOUND {
            get {
                return Singleton.GetString("MSG_TEAMVIEWER_NOT_FOUND");
            }
        }
        public static string MSG_WRONG_IPADDRESS_INPUT {
            get {
                return Singleton.GetString("MSG_WRONG_IPADDRESS_INPUT");
            }
        }
        public static string SocketBindPortException {
            get {
                return Singleton.GetString("SocketBindPortException");
            }
        }
        public static string NoIpAdaptersFound {
            get {
                return Singleton.GetString("NoIpAdaptersFound");
            }
        }
        public static string InvalidPortRange {
            get {
                return Singleton.GetString("InvalidPortRange");
            }
        }
        public static string PortAvailableTestOk {
            get {
                return Singleton.GetString("PortAvailableTestOk");
            }
        }
        public static string PortUnavailableTestNotOk {
            get {
                return Singleton.GetString("PortUnavailableTestNotOk");
            }
        }
        public static string MSGReloadRuntime {
            get {
                return Singleton.GetString("MSGReloadRuntime");
            }
        }
        public static string MSGReloadNetAccess {
            get {
                return Singleton.GetString("MSGReloadNetAccess");
            }
        }
        public static string MSGTitle {
            get {
                return Singleton.GetString("MSGTitle");
            }
        }
        public static string InfoDiscoveryFormNoServerFound {
            get {
                return Singleton.GetString("InfoDiscoveryFormNoServerFound");
            }
        }
        public static string InfoDiscoveryFormXServersFound {
            get {
                return Singleton.GetString("InfoDiscoveryFormXServersFound");
            }
        }
        public static string InfoDiscoveryFormNoMachineAvailable {
            get {
                return Singleton.GetString("InfoDiscoveryFormNoMachineAvailable");
            }
        }
        public static string GetServerProjectInfoFailed {
            get {
                return Singleton.GetString("GetServerProjectInfoFailed");
            }
        }
        public static string InfoDiscoveryFormInvalidIp {
            get {
                return Singleton.GetString("InfoDiscoveryFormInvalidIp");
            }
        }
        public static string InfoMainFormChangeHandlerThreadException {
            get {
                return Singleton.GetString("InfoMainFormChangeHandlerThreadException");
            }
        }
        public static string MainformSplashScreenLoadProject {
            get {
                return Singleton.GetString("MainformSplashScreenLoadProject");
            }
        }
        public static string MainformSplashScreenOpenProject {
            get {
                return Singleton.GetString("MainformSplashScreenOpenProject");
            }
        }
        public static string ExceptionWrongCredentials {
            get {
                return Singleton.GetString("ExceptionWrongCredentials");
            }
        }
        public static string ExceptionWrongProjectID {
            get {
                return Singleton.GetString("ExceptionWrongProjectID");
            }
        }
        public static string MainformAppRunsTwiceBox_Text {
            get {
                return Singleton.GetString("MainformAppRunsTwiceBox_Text");
            }
        }
        public static string ExceptionMalformedParameters {
            get {
                return Singleton.GetString("ExceptionMalformedParameters");
            }
        }
        public static string ExceptionLocalFileNotFound {
            get {
                return Singleton.GetString("ExceptionLocalFileNotFound");
            }
        }
        public static string MainformAppRunsTwiceBox_Caption {
            get {
                return Singleton.GetString("MainformAppRunsTwiceBox_Caption");
            }
        }
        public static string UnhandledExcConnectFailure {
            get {
                return Singleton.GetString("UnhandledExcConnectFailure");
            }
        }
        public static string ParameterUsageInfoText {
            get {
                return Singleton.GetString("ParameterUsageInfoText");
            }
        }
        public static string UnhandledExcConnectClosed {
            get {
                return Singleton.GetString("UnhandledExcConnectClosed");
            }
        }
        public static string LoadProjectFailedByWebException {
            get {
                return Singleton.GetString("LoadProjectFailedByWebException");
            }
        }
        public static string ProjectIdDiffers {
            get {
                return Singleton.GetString("ProjectIdDiffers");
            }
        }
        public static string ErrorDuringProjectLoad {
            get {
                return Singleton.GetString("ErrorDuringProjectLoad");
            }
        }
        public static string ErrorDuringAuthorize {
            get {
                return Singleton.GetString("ErrorDuringAuthorize");
            }
        }
        public static string ProjectMismatchLoadAgain {
            get {
                return Singleton.GetString("ProjectMismatchLoadAgain");
            }
        }
        public static string SaveProjectLocally {
            get {
                return Singleton.GetString("SaveProjectLocally");
            }
        }
        public static string ErrorDuringSaveOfProject {
            get {
                return Singleton.GetString("ErrorDuringSaveOfProject");
            }
        }
        public static string NetAccessProjectFileFilter {
            get {
                return Singleton.GetString("NetAccessProjectFileFilter");
            }
        }
        public static string UserLogin {
            get {
                return Singleton.GetString("UserLogin");
            }
        }
        public static string WrongAuthorization {
            get {
                return Singleton.GetString("WrongAuthorization");
            }
        }
        public static string ActiveUser {
            get {
                return Singleton.GetString("ActiveUser");
            }
        }
        public static string WrongBuildNr {
            get {
                return Singleton.GetString("WrongBuildNr");
            }
        }
        public static string ERR_MSG_PIN_ALREADY_USED {
            get {
                return Singleton.GetString("ERR_MSG_PIN_ALREADY_USED");
            }
        }
        public static string MSG_PLEASE_CONNECT_COMPONENT_WITH_EDITOR {
            get {
                return Singleton.GetString("MSG_PLEASE_CONNECT_COMPONENT_WITH_EDITOR");
            }
        }
        public static string MSG_PLEASE_CONNECT_EDITOR_WITH_COMPONENT {
            get {
                return Singleton.GetString("MSG_PLEASE_CONNECT_EDITOR_WITH_COMPONENT");
            }
        }
        public static string QUESTION_PROJECT_LANGUAGE_MISMATCH {
            get {
                return Singleton.GetString("QUESTION_PROJECT_LANGUAGE_MISMATCH");
            }
        }
        public static string VOIPADDRESSEDITOR_ENTER_VALUE_FOR_FIELD_FORMAT {
            get {
                return Singleton.GetString("VOIPADDRESSEDITOR_ENTER_VALUE_FOR_FIELD_FORMAT");
            }
        }
        public static string ERR_MSG_PROJECT_NET_DESERIALIZATION_PROBLEM {
            get {
                return Singleton.GetString("ERR_MSG_PROJECT_NET_DESERIALIZATION_PROBLEM");
            }
        }
        public static string QUESTION_LOAD_PROJECT_ANYWAY {
            get {
                return Singleton.GetString("QUESTION_LOAD_PROJECT_ANYWAY");
            }
        }
        public static string ERR_MSG_PROJECT_NET_PAGE_DESERIALIZATION_PROBLEM {
            get {
                return Singleton.GetString("ERR_MSG_PROJECT_NET_PAGE_DESERIALIZATION_PROBLEM");
            }
        }
        public static string QUESTION_MSG_ASK_FOR_RESCALE {
            get {
                return Singleton.GetString("QUESTION_MSG_ASK_FOR_RESCALE");
            }
        }
        public static string MSG_RESCALE_SUCCESSFULL {
            get {
                return Singleton.GetString("MSG_RESCALE_SUCCESSFULL");
            }
        }
        public static string ERR_MSG_PROJECT_UNSAVED {
            get {
                return Singleton.GetString("ERR_MSG_PROJECT_UNSAVED");
            }
        }
        public static string QUESTION_FINISH_PROGRAM {
            get {
                return Singleton.GetString("QUESTION_FINISH_PROGRAM");
            }
        }
        public static string CC_TWO_SLIDESHOW_COMPONENTS_NOT_ALLOWED_MSG {
            get {
                return Singleton.GetString("CC_TWO_SLIDESHOW_COMPONENTS_NOT_ALLOWED_MSG");
            }
        }
        public static string CC_TWO_VOIPEDITOR_COMPONENTS_NOT_ALLOWED_MSG {
            get {
                return Singleton.GetString("CC_TWO_VOIPEDITOR_COMPONENTS_NOT_ALLOWED_MSG");
            }
        }
        public static string MSG_FILESIZE_EXCEEDS_X_MB_LIMIT {
            get {
                return Singleton.GetString("MSG_FILESIZE_EXCEEDS_X_MB_LIMIT");
            }
        }
        public static string MSG_FILE_NOT_FOUND_ON_SERVER {
            get {
                return Singleton.GetString("MSG_FILE_NOT_FOUND_ON_SERVER");
            }
        }
        public static string MSG_DELETE_EIBCOMP1 {
            get {
                return Singleton.GetString("MSG_DELETE_EIBCOMP1");
            }
        }
        public static string MSG_DELETE_EIBCOMP2 {
            get {
                return Singleton.GetString("MSG_DELETE_EIBCOMP2");
            }
        }
        public static string MSG_DELETE_CYTEZA_COMPONENT {
            get {
                return Singleton.GetString("MSG_DELETE_CYTEZA_COMPONENT");
            }
        }
        public static string ERR_MSG_DURING_SAVE {
            get {
                return Singleton.GetString("ERR_MSG_DURING_SAVE");
            }
        }
        public static string QUESTION_SHOULD_WE_SAVE_THE_OTHER_PAGES {
            get {
                return Singleton.GetString("QUESTION_SHOULD_WE_SAVE_THE_OTHER_PAGES");
            }
        }
        public static string MSG_DELETE_CYTEZA_COMPONENT_WITH_SELECTED_COMPONENTS {
            get {
                return Singleton.GetString("MSG_DELETE_CYTEZA_COMPONENT_WITH_SELECTED_COMPONENTS");
            }
        }
        public static string MSG_SOUNDMIXER_NOT_SUPPORTED {
            get {
                return Singleton.GetString("MSG_SOUNDMIXER_NOT_SUPPORTED");
            }
        }
        public static string MSG_VERSION_LESS_THAN_ACTUAL {
            get {
                return Singleton.GetString("MSG_VERSION_LESS_THAN_ACTUAL");
            }
        }
        public static string MSG_PLEASE_SELECT_FIRST_AN_OWNER_COLOR_BOX {
            get {
                return Singleton.GetString("MSG_PLEASE_SELECT_FIRST_AN_OWNER_COLOR_BOX");
            }
        }
        public static string MSG_MISSING_XML_NODE {
            get {
                return Singleton.GetString("MSG_MISSING_XML_NODE");
            }
        }
        public static string MSG_FILE_NOT_FOUND {
            get {
                return Singleton.GetString("MSG_FILE_NOT_FOUND");
            }
        }
        public static string MSG_PROJECT_IS_SAVING_NOW {
            get {
                return Singleton.GetString("MSG_PROJECT_IS_SAVING_NOW");
            }
        }
        public static string OVERWRITE_DIRECTORY_QUESTION {
            get {
                return Singleton.GetString("OVERWRITE_DIRECTORY_QUESTION");
            }
        }
        public static string MSG_PLEASE_SAVE_PROJECT_FIRST {
            get {
                return Singleton.GetString("MSG_PLEASE_SAVE_PROJECT_FIRST");
            }
        }
        public static string ERR_MSG_WRONG_PROJECT_NAME_FOR_PATH {
            get {
                return Singleton.GetString("ERR_MSG_WRONG_PROJECT_NAME_FOR_PATH");
            }
        }
        public static string MSG_FILE_DOESNT_EXIST_DELETE_FROM_RECENT_LIST {
            get {
                return Singleton.GetString("MSG_FILE_DOESNT_EXIST_DELETE_FROM_RECENT_LIST");
            }
        }
        public static string MSG_NACPRJ_FILE_DAMAGED {
            get {
                return Singleton.GetString("MSG_NACPRJ_FILE_DAMAGED");
            }
        }
        public static string ERR_MSG_FILE_CANT_BE_SAVED_ON_ANOTHER_DRIVE {
            get {
                return Singleton.GetString("ERR_MSG_FILE_CANT_BE_SAVED_ON_ANOTHER_DRIVE");
            }
        }
        public static string ERR_MSG_ON_SELECT_FILE_LOCATION {
            get {
                return Singleton.GetString("ERR_MSG_ON_SELECT_FILE_LOCATION");
            }
        }
        public static string ERR_MSG_SAME_PROJECT_LOCATION {
            get {
                return Singleton.GetString("ERR_MSG_SAME_PROJECT_LOCATION");
            }
        }
        public static string ERR_MSG_WRONG_PATH {
            get {
                return Singleton.GetString("ERR_MSG_WRONG_PATH");
            }
        }
        public static string ERR_MSG_PATH_NOT_ROOTED {
            get {
                return Singleton.GetString("ERR_MSG_PATH_NOT_ROOTED");
            }
        }
        public static string ERR_MSG_FILE_CORRUPT_RESTORE_BAK {
            get {
                return Singleton.GetString("ERR_MSG_FILE_CORRUPT_RESTORE_BAK");
            }
        }
        public static string ERR_MSG_DUPLICATE_ID {
            get {
                return Singleton.GetString("ERR_MSG_DUPLICATE_ID");
            }
        }
        public static string MSG_PLEASE_RESTART_APPLICATION_TO_APPLY_CHANGES {
            get {
                return Singleton.GetString("MSG_PLEASE_RESTART_APPLICATION_TO_APPLY_CHANGES");
            }
        }
        public static string MSG_INPUT_NEW_PAGE {
            get {
                return Singleton.GetString("MSG_INPUT_NEW_PAGE");
            }
        }
        public static string MSG_INPUT_NEW_MASTER_PAGE {
            get {
                return Singleton.GetString("MSG_INPUT_NEW_MASTER_PAGE");
            }
        }
        public static string MSG_INPUT_NEW_PROJECT {
            get {
                return Singleton.GetString("MSG_INPUT_NEW_PROJECT");
            }
        }
        public static string SAVE_SOLUTION_QUESTION {
            get {
                return Singleton.GetString("SAVE_SOLUTION_QUESTION");
            }
        }
        public static string SAVE_PROJECT_QUESTION {
            get {
                return Singleton.GetString("SAVE_PROJECT_QUESTION");
            }
        }
        public static string SAVE_PAGE_QUESTION {
            get {
                return Singleton.GetString("SAVE_PAGE_QUESTION");
            }
        }
        public static string MSG_VALUE_FOR_PROPERTY_IS_NULL {
            get {
                return Singleton.GetString("MSG_VALUE_FOR_PROPERTY_IS_NULL");
            }
        }
        public static string QUESTION_ASK_DELETE_SELECTED_INOUTPUT_FROM_NET {
            get {
                return Singleton.GetString("QUESTION_ASK_DELETE_SELECTED_INOUTPUT_FROM_NET");
            }
        }
        public static string ERROR_COULDNT_LOAD_SOLUTION {
            get {
                return Singleton.GetString("ERROR_COULDNT_LOAD_SOLUTION");
            }
        }
        public static string ERROR_COULDNT_CONNECT_TO_SERVER {
            get {
                return Singleton.GetString("ERROR_COULDNT_CONNECT_TO_SERVER");
            }
        }        
        public static string ERROR_INOUTPUT_FROM_NET_CANT_BE_DELETED_FROM_THIS_DIALOG {
            get {
                return Singleton.GetString("ERROR_INOUTPUT_FROM_NET_CANT_BE_DELETED_FROM_THIS_DIALOG");
            }
        }        
        public static string MSG_PROGRAM_IS_IN_DEMO_MODE {
            get {
                return Singleton.GetString("MSG_PROGRAM_IS_IN_DEMO_MODE");
            }
        }
        public static string MSG_SERVER_SHUTS_DOWN {
            get {
                return Singleton.GetString("MSG_SERVER_SHUTS_DOWN");
            }
        }
        public static string QUESTION_SOLUTION_IS_NOT_SAVED_WOULD_YOU_LIKE_TO_SAVE {
            get {
                return Singleton.GetString("QUESTION_SOLUTION_IS_NOT_SAVED_WOULD_YOU_LIKE_TO_SAVE");
            }
        }
        public static string MSG_PROJECT_SUCCESSFULLY_LICENSED {
            get {
                return Singleton.GetString("MSG_PROJECT_SUCCESSFULLY_LICENSED");
            }
        }
        public static string MSG_LICENSE_FILE_SUCCESSFULLY_INSTALLED {
            get {
                return Singleton.GetString("MSG_LICENSE_FILE_SUCCESSFULLY_INSTALLED");
            }
        }
        public static string ERROR_INSTALLING_DONGLE_LICENSE {
            get {
                return Singleton.GetString("ERROR_INSTALLING_DONGLE_LICENSE");
            }
        }
        public static string LICENSE_NOT_AVAILABLE {
            get {
                return Singleton.GetString("LICENSE_NOT_AVAILABLE");
            }
        }
        public static string HARDWARE_LICENSE_AVAILABLE_AND_VALID {
            get {
                return Singleton.GetString("HARDWARE_LICENSE_AVAILABLE_AND_VALID");
            }
        }
        public static string HARDWARE_LICENSE_AVAILABLE_AND_INVALID {
            get {
                return Singleton.GetString("HARDWARE_LICENSE_AVAILABLE_AND_INVALID");
            }
        }
        public static string DONGLE_LICENSE_AVAILABLE_AND_VALID {
            get {
                return Singleton.GetString("DONGLE_LICENSE_AVAILABLE_AND_VALID");
            }
        }
        public static string DONGLE_LICENSE_AVAILABLE_AND_INVALID {
            get {
                return Singleton.GetString("DONGLE_LICENSE_AVAILABLE_AND_INVALID");
            }
        }
        public static string USER_AUTHENTICATION_FAILED {
            get {
                return Singleton.GetString("USER_AUTHENTICATION_FAILED");
            }
        }
        public static string SERVERSTATENOTRUNNING {
            get {
                return Singleton.GetString("SERVERSTATENOTRUNNING");
            }
        }
        public static string SERVERSTATERUNNING {
            get {
                return Singleton.GetString("SERVERSTATERUNNING");
            }
        }
        public static string MSG_CLIENT_RECONNECT {
            get {
                return Singleton.GetString("MSG_CLIENT_RECONNECT");
            }
        }
        public static string LICENSE_VALID {
            get {
                return Singleton.GetString("LICENSE_VALID");
            }
        }
        public static string LICENSE_INVALID {
            get {
                return Singleton.GetString("LICENSE_INVALID");
            }
        }
        public static string ERROR_SOLUTION_SERV_GREATER_THAN_PROGRAM_SERV {
            get {
                return Singleton.GetString("ERROR_SOLUTION_SERV_GREATER_THAN_PROGRAM_SERV");
            }
        }
        public static string QUESTION_SHOULD_SOLUTION_BE_CONVERTED {
            get {
                return Singleton.GetString("QUESTION_SHOULD_SOLUTION_BE_CONVERTED");
            }
        }        
        public static string QUESTION_V3_V4_CONVERSION_WITH_DATA_IMPORT {
            get {
                return Singleton.GetString("QUESTION_V3_V4_CONVERSION_WITH_DATA_IMPORT");
            }
        }   
        public static string ERROR_SOLUTION_CONVERSION {
            get {
                return Singleton.GetString("ERROR_SOLUTION_CONVERSION");
            }
        }
        public static string ERROR_BACKUP_FILES {
            get {
                return Singleton.GetString("ERROR_BACKUP_FILES");
            }
        }
        public static string MSG_ID_ALREADY_USED {
            get {
                return Singleton.GetString("MSG_ID_ALREADY_USED");
            }
        }
        public static string ERROR_DURING_SAVE_AS {
            get {
                return Singleton.GetString("ERROR_DURING_SAVE_AS");
            }
        }
        public static string INVALID_MESSAGEDEFINITION_NAME {
            get {
                return Singleton.GetString("INVALID_MESSAGEDEFINITION_NAME");
            }
        }
        public static string MULTIIO_HTTP_SETTINGS {
            get {
                return Singleton.GetString("MULTIIO_HTTP_SETTINGS");
            }
        }
        public static string MULTIIO_TCPUDP_SETTINGS {
            get {
                return Singleton.GetString("MULTIIO_TCPUDP_SETTINGS");
            }
        }
        public static string FAULTMANAGER_EMAILADDRESSES_CONFIGURED {
            get {
                return Singleton.GetString("FAULTMANAGER_EMAILADDRESSES_CONFIGURED");
            }
        }
        public static string CHECK_OPC_SDK_INSTALLED {
            get
            {
                return Singleton.GetString("CHECK_OPC_SDK_INSTALLED");
            }
        }
        public static string FAULTMANAGER_EMAILADDRESSES_BLANK {
            get {
                return Singleton.GetString("FAULTMANAGER_EMAILADDRESSES_BLANK");
            }
        }
        public static string AUTOSAVE_IS_IN_PROGRESS
        {
            get
            {
                return Singleton.GetString("AUTOSAVE_IS_IN_PROGRESS");
            }
        }
        public static string NO_PROJECT_LOADED
        {
            get
            {
                return Singleton.GetString("NO_PROJECT_LOADED");
            }
        }
        public static string SERIALIZATION_VERSION_MISMATCH
        {
            get
            {
                return Singleton.GetString("SERIALIZATION_VERSION_MISMATCH");
            }
        }
        public static string PROJECT_LOADED {
            get {
                return Singleton.GetString("PROJECT_LOADED");
            }
        }
        public static string PROJECT_ID_EMPTY {
            get {
                return Singleton.GetString("PROJECT_ID_EMPTY");
            }
        }
        public static string SERVER_IP_ADDRESS_EMPTY {
            get {
                return Singleton.GetString("SERVER_IP_ADDRESS_EMPTY");
            }
        }
        public static string SOLUTION_FILE_NOT_FOUND {
            get {
                return Singleton.GetString("SOLUTION_FILE_NOT_FOUND");
            }
        }
        public static string COPY_PASTE_BETWEEN_SOLUTIONS_NOT_ALLOWED {
            get {
                return Singleton.GetString("COPY_PASTE_BETWEEN_SOLUTIONS_NOT_ALLOWED");
            }
        }
        public static string UPDATE_AVAILABLE
        {
            get
            {
                return Singleton.GetString("UPDATEAVAILABLE");
            }
        }

        public static string GET_CHANGELOG
        {
            get
            {
                return Singleton.GetString("GET_CHANGELOG");
            }
        }

        public static string CHECK_FOR_UPDATE
        {
            get
            {
                return Singleton.GetString("CHECK_FOR_UPDATE");
            }
        }
        public static string NO_UPDATE_AVAILABLE
        {
            get
            {
                return Singleton.GetString("NOUPDATEAVAILABLE");
            }
        }
        public static string DOWNLOAD_COMPLETED
        {
            get
            {
                return Singleton.GetString("DOWNLOAD_COMPLETED");
            }
        }
        public static string DOWNLOAD_STARTED
        {
            get
            {
                return Singleton.GetString("DOWNLOAD_STARTED");
            }
        }
        public static string DOWNLOAD_FAILED
        {
            get
            {
                return Singleton.GetString("DOWNLOAD_FAILED");
            }
        }
        public static string NODOWNLOADFOUND
        {
            get
            {
                return Singleton.GetString("NODOWNLOADFOUND");
            }
        }

        public static string UNEQUAL_SOLUTION_ID {
            get {
                return Singleton.GetString("UNEQUAL_SOLUTION_ID");
            }
        }
        
        public static string UNEQUAL_PROJECT_ID {
            get {
                return Singleton.GetString("UNEQUAL_PROJECT_ID");
            }
        }
        
        public static string NO_VALID_SOLUTION_TO_UPLOAD {
            get {
                return Singleton.GetString("NO_VALID_SOLUTION_TO_UPLOAD");
            }
        }
        
        public static string UPLOAD_FINISHED {
            get {
                return Singleton.GetString("UPLOAD_FINISHED");
            }
        }
        
        public static string NO_UPLOAD_NEEDED_PROJECT_UP_TO_DATE {
            get {
                return Singleton.GetString("NO_UPLOAD_NEEDED_PROJECT_UP_TO_DATE");
            }
        }
        
        public static string QUESTION_ASK_CLOSE_SOLUTION_FOR_DOWNLOAD {
            get {
                return Singleton.GetString("QUESTION_ASK_CLOSE_SOLUTION_FOR_DOWNLOAD");
            }
        }
        
        public static string TITLE_DESTINATION_DIRECTORY_FOR_DOWNLOAD {
            get {
                return Singleton.GetString("TITLE_DESTINATION_DIRECTORY_FOR_DOWNLOAD");
            }
        }
        
        public static string ERR_MSG_DURING_UPLOAD {
            get {
                return Singleton.GetString("ERR_MSG_DURING_UPLOAD");
            }
        }
        
        public static string ERR_MSG_DURING_DOWNLOAD {
            get {
                return Singleton.GetString("ERR_MSG_DURING_DOWNLOAD");
            }
        }
        
        public static string QUESTION_ASK_DELETE_SELECTED_INOUTPUTS {
            get {
                return Singleton.GetString("QUESTION_ASK_DELETE_SELECTED_INOUTPUTS");
            }
        }
        
        public static string EDITOR_SERVER_PROGRAM_VERSION_MISMATCH {
            get {
                return Singleton.GetString("EDITOR_SERVER_PROGRAM_VERSION_MISMATCH");
            }
        }
    }
}
