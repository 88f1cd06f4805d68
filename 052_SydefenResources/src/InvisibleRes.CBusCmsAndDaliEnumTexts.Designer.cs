namespace Sydefen.Resources {
    
    
    /// <summary>
    ///  Wrapper class for string resources
    /// </summary>
    public partial class InvisibleRes {
        
        public static string ENUM_TTN_CODING_TTN_DOWNSTREAM {
            get {
                return Singleton.GetString("ENUM_TTN_CODING_TTN_DOWNSTREAM");
            }
        }
        
        public static string ENUM_HOMEMATIC_DIRECTION_NONE {
            get {
                return Singleton.GetString("ENUM_HOMEMATIC_DIRECTION_NONE");
            }
        }
        
        public static string ENUM_HOMEMATIC_DIRECTION_SENDER {
            get {
                return Singleton.GetString("ENUM_HOMEMATIC_DIRECTION_SENDER");
            }
        }
        
        public static string ENUM_HOMEMATIC_DIRECTION_RECEIVER {
            get {
                return Singleton.GetString("ENUM_HOMEMATIC_DIRECTION_RECEIVER");
            }
        }
        
        public static string ENUM_HOMEMATIC_DIRECTION_NA {
            get {
                return Singleton.GetString("ENUM_HOMEMATIC_DIRECTION_NA");
            }
        }
        
        public static string ENUM_CASAMBI_CHANNELTYPE_SITE {
            get {
                return Singleton.GetString("ENUM_CASAMBI_CHANNELTYPE_SITE");
            }
        }
        
        public static string ENUM_CASAMBI_CHANNELTYPE_NETWORK {
            get {
                return Singleton.GetString("ENUM_CASAMBI_CHANNELTYPE_NETWORK");
            }
        }
        
        public static string ENUM_CASAMBI_CHANNELTYPE_GROUP {
            get {
                return Singleton.GetString("ENUM_CASAMBI_CHANNELTYPE_GROUP");
            }
        }
        
        public static string ENUM_CASAMBI_CHANNELTYPE_UNIT {
            get {
                return Singleton.GetString("ENUM_CASAMBI_CHANNELTYPE_UNIT");
            }
        }
        
        public static string ENUM_CASAMBI_CHANNELTYPE_SCENE {
            get {
                return Singleton.GetString("ENUM_CASAMBI_CHANNELTYPE_SCENE");
            }
        }
        
        public static string ENUM_CASAMBI_CHANNELTYPE_FUNCTION {
            get {
                return Singleton.GetString("ENUM_CASAMBI_CHANNELTYPE_FUNCTION");
            }
        }
        
        public static string ENUM_FREEATHOME_CHANNELTYPE_SYSTEM {
            get {
                return Singleton.GetString("ENUM_FREEATHOME_CHANNELTYPE_SYSTEM");
            }
        }
        
        public static string ENUM_FREEATHOME_CHANNELTYPE_DEVICE {
            get {
                return Singleton.GetString("ENUM_FREEATHOME_CHANNELTYPE_DEVICE");
            }
        }
        
        public static string ENUM_FREEATHOME_CHANNELTYPE_FUNCTION {
            get {
                return Singleton.GetString("ENUM_FREEATHOME_CHANNELTYPE_FUNCTION");
            }
        }
        
        public static string ENUM_FREEATHOME_CHANNELTYPE_INPUT {
            get {
                return Singleton.GetString("ENUM_FREEATHOME_CHANNELTYPE_INPUT");
            }
        }
        
        public static string ENUM_FREEATHOME_CHANNELTYPE_OUTPUT {
            get {
                return Singleton.GetString("ENUM_FREEATHOME_CHANNELTYPE_OUTPUT");
            }
        }
        
        public static string ENUM_HOMEMATIC_CHANNELTYPE_CHANNEL {
            get {
                return Singleton.GetString("ENUM_HOMEMATIC_CHANNELTYPE_CHANNEL");
            }
        }
        
        public static string ENUM_HOMEMATIC_CHANNELTYPE_DEVICE {
            get {
                return Singleton.GetString("ENUM_HOMEMATIC_CHANNELTYPE_DEVICE");
            }
        }
        
        public static string ENUM_HOMEMATIC_CHANNELTYPE_PROPERTY {
            get {
                return Singleton.GetString("ENUM_HOMEMATIC_CHANNELTYPE_PROPERTY");
            }
        }
        
        public static string ENUM_HOMEMATIC_CHANNELTYPE_MASTERVALUE {
            get {
                return Singleton.GetString("ENUM_HOMEMATIC_CHANNELTYPE_MASTERVALUE");
            }
        }
        
        public static string ENUM_SALTO_ENTITYTYPE_DOOR {
            get {
                return Singleton.GetString("ENUM_SALTO_ENTITYTYPE_DOOR");
            }
        }
        
        public static string ENUM_SALTO_ENTITYTYPE_FUNCTION {
            get {
                return Singleton.GetString("ENUM_SALTO_ENTITYTYPE_FUNCTION");
            }
        }
        
        public static string ENUM_SALTO_ENTITYTYPE_GROUP {
            get {
                return Singleton.GetString("ENUM_SALTO_ENTITYTYPE_GROUP");
            }
        }
        
        public static string ENUM_SALTO_ENTITYTYPE_HOTELROOM {
            get {
                return Singleton.GetString("ENUM_SALTO_ENTITYTYPE_HOTELROOM");
            }
        }
        
        public static string ENUM_SALTO_ENTITYTYPE_HOTELSUITE {
            get {
                return Singleton.GetString("ENUM_SALTO_ENTITYTYPE_HOTELSUITE");
            }
        }
        
        public static string ENUM_SALTO_ENTITYTYPE_LOCATION {
            get {
                return Singleton.GetString("ENUM_SALTO_ENTITYTYPE_LOCATION");
            }
        }
        
        public static string ENUM_SALTO_ENTITYTYPE_LOCKER {
            get {
                return Singleton.GetString("ENUM_SALTO_ENTITYTYPE_LOCKER");
            }
        }
        
        public static string ENUM_SALTO_ENTITYTYPE_RESERVATION {
            get {
                return Singleton.GetString("ENUM_SALTO_ENTITYTYPE_RESERVATION");
            }
        }
        
        public static string ENUM_SALTO_ENTITYTYPE_USER {
            get {
                return Singleton.GetString("ENUM_SALTO_ENTITYTYPE_USER");
            }
        }
        
        public static string ENUM_SALTO_ENTITYTYPE_ZONE {
            get {
                return Singleton.GetString("ENUM_SALTO_ENTITYTYPE_ZONE");
            }
        }
        
        public static string ENUM_MODBUS_FUNCTION_READ_DISCRETE_INPUTS {
            get {
                return Singleton.GetString("ENUM_MODBUS_FUNCTION_READ_DISCRETE_INPUTS");
            }
        }
        
        public static string ENUM_MODBUS_FUNCTION_READ_COILS {
            get {
                return Singleton.GetString("ENUM_MODBUS_FUNCTION_READ_COILS");
            }
        }
        
        public static string ENUM_MODBUS_FUNCTION_WRITE_SINGLE_COIL {
            get {
                return Singleton.GetString("ENUM_MODBUS_FUNCTION_WRITE_SINGLE_COIL");
            }
        }
        
        public static string ENUM_MODBUS_FUNCTION_WRITE_MULTIPLE_COILS {
            get {
                return Singleton.GetString("ENUM_MODBUS_FUNCTION_WRITE_MULTIPLE_COILS");
            }
        }
        
        public static string ENUM_MODBUS_FUNCTION_READ_INPUT_REGISTERS {
            get {
                return Singleton.GetString("ENUM_MODBUS_FUNCTION_READ_INPUT_REGISTERS");
            }
        }
        
        public static string ENUM_MODBUS_FUNCTION_READ_HOLDING_REGISTERS {
            get {
                return Singleton.GetString("ENUM_MODBUS_FUNCTION_READ_HOLDING_REGISTERS");
            }
        }
        
        public static string ENUM_MODBUS_FUNCTION_WRITE_SINGLE_REGISTER {
            get {
                return Singleton.GetString("ENUM_MODBUS_FUNCTION_WRITE_SINGLE_REGISTER");
            }
        }
        
        public static string ENUM_MODBUS_FUNCTION_WRITE_MULTIPLE_REGISTERS {
            get {
                return Singleton.GetString("ENUM_MODBUS_FUNCTION_WRITE_MULTIPLE_REGISTERS");
            }
        }
        
        public static string ENUM_MODBUS_FUNCTION_SPECIAL_SINLE_COIL_RW_ACCESS {
            get {
                return Singleton.GetString("ENUM_MODBUS_FUNCTION_SPECIAL_SINLE_COIL_RW_ACCESS");
            }
        }
        
        public static string ENUM_MODBUS_FUNCTION_SPECIAL_MULTIPLE_COILS_RW_ACCESS {
            get {
                return Singleton.GetString("ENUM_MODBUS_FUNCTION_SPECIAL_MULTIPLE_COILS_RW_ACCESS");
            }
        }
        
        public static string ENUM_MODBUS_FUNCTION_SPECIAL_SINGLE_HOLDING_REGISTER_RW_ACCESS {
            get {
                return Singleton.GetString("ENUM_MODBUS_FUNCTION_SPECIAL_SINGLE_HOLDING_REGISTER_RW_ACCESS");
            }
        }
        
        public static string ENUM_MODBUS_FUNCTION_SPECIAL_MULTI_HOLDING_REGISTER_RW_ACCESS {
            get {
                return Singleton.GetString("ENUM_MODBUS_FUNCTION_SPECIAL_MULTI_HOLDING_REGISTER_RW_ACCESS");
            }
        }
        
        public static string ENUM_MODBUS_FUNCTION_SPECIAL_HOLDING_REGISTER_RW_BIT_ACCESS {
            get {
                return Singleton.GetString("ENUM_MODBUS_FUNCTION_SPECIAL_HOLDING_REGISTER_RW_BIT_ACCESS");
            }
        }
        
        public static string ENUM_MODBUS_FUNCTION_SPECIAL_INPUT_REGISTER_RO_BIT_ACCESS {
            get {
                return Singleton.GetString("ENUM_MODBUS_FUNCTION_SPECIAL_INPUT_REGISTER_RO_BIT_ACCESS");
            }
        }
        
        public static string ENUM_MODBUS_FUNCTION_SPECIAL_SINGLE_HOLDING_REGISTER_WO_BIT_ACCESS {
            get {
                return Singleton.GetString("ENUM_MODBUS_FUNCTION_SPECIAL_SINGLE_HOLDING_REGISTER_WO_BIT_ACCESS");
            }
        }
        
        public static string ENUM_MODBUS_FUNCTION_SPECIAL_HOLDING_REGISTERS_RO_BIT_ACCESS {
            get {
                return Singleton.GetString("ENUM_MODBUS_FUNCTION_SPECIAL_HOLDING_REGISTERS_RO_BIT_ACCESS");
            }
        }
        
        public static string ENUM_ENERGYCOUNTER_TYPE_RMS {
            get {
                return Singleton.GetString("ENUM_ENERGYCOUNTER_TYPE_RMS");
            }
        }
        
        public static string ENUM_ENERGYCOUNTER_TYPE_AC {
            get {
                return Singleton.GetString("ENUM_ENERGYCOUNTER_TYPE_AC");
            }
        }
        
        public static string ENUM_ENERGYCOUNTER_TYPE_DC {
            get {
                return Singleton.GetString("ENUM_ENERGYCOUNTER_TYPE_DC");
            }
        }
        
        public static string ENUM_ENERGYCOUNTER_POWERLINE_L1_230V {
            get {
                return Singleton.GetString("ENUM_ENERGYCOUNTER_POWERLINE_L1_230V");
            }
        }
        
        public static string ENUM_ENERGYCOUNTER_POWERLINE_L2_230V {
            get {
                return Singleton.GetString("ENUM_ENERGYCOUNTER_POWERLINE_L2_230V");
            }
        }
        
        public static string ENUM_ENERGYCOUNTER_POWERLINE_L3_230V {
            get {
                return Singleton.GetString("ENUM_ENERGYCOUNTER_POWERLINE_L3_230V");
            }
        }
        
        public static string ENUM_ENERGYCOUNTER_POWERLINE_L1_L2_L3_400V_STAR {
            get {
                return Singleton.GetString("ENUM_ENERGYCOUNTER_POWERLINE_L1_L2_L3_400V_STAR");
            }
        }
        
        public static string ENUM_ENERGYCOUNTER_POWERLINE_L1_L2_L3_400V_DELTA {
            get {
                return Singleton.GetString("ENUM_ENERGYCOUNTER_POWERLINE_L1_L2_L3_400V_DELTA");
            }
        }
        
        public static string ENUM_CMS_TYPE_RMS {
            get {
                return Singleton.GetString("ENUM_CMS_TYPE_RMS");
            }
        }
        
        public static string ENUM_CMS_TYPE_AC {
            get {
                return Singleton.GetString("ENUM_CMS_TYPE_AC");
            }
        }
        
        public static string ENUM_CMS_TYPE_DC {
            get {
                return Singleton.GetString("ENUM_CMS_TYPE_DC");
            }
        }
        
        public static string ENUM_CMS_GROUP_A {
            get {
                return Singleton.GetString("ENUM_CMS_GROUP_A");
            }
        }
        
        public static string ENUM_CMS_GROUP_B {
            get {
                return Singleton.GetString("ENUM_CMS_GROUP_B");
            }
        }
        
        public static string ENUM_CMS_GROUP_C {
            get {
                return Singleton.GetString("ENUM_CMS_GROUP_C");
            }
        }
        
        public static string ENUM_CMS_GROUP_D {
            get {
                return Singleton.GetString("ENUM_CMS_GROUP_D");
            }
        }
        
        public static string ENUM_CMS_POWERLINE_L1_230V {
            get {
                return Singleton.GetString("ENUM_CMS_POWERLINE_L1_230V");
            }
        }
        
        public static string ENUM_CMS_POWERLINE_L2_230V {
            get {
                return Singleton.GetString("ENUM_CMS_POWERLINE_L2_230V");
            }
        }
        
        public static string ENUM_CMS_POWERLINE_L3_230V {
            get {
                return Singleton.GetString("ENUM_CMS_POWERLINE_L3_230V");
            }
        }
        
        public static string ENUM_CMS_POWERLINE_L1_L2_400V {
            get {
                return Singleton.GetString("ENUM_CMS_POWERLINE_L1_L2_400V");
            }
        }
        
        public static string ENUM_CMS_POWERLINE_L2_L3_400V {
            get {
                return Singleton.GetString("ENUM_CMS_POWERLINE_L2_L3_400V");
            }
        }
        
        public static string ENUM_CMS_POWERLINE_L3_L1_400V {
            get {
                return Singleton.GetString("ENUM_CMS_POWERLINE_L3_L1_400V");
            }
        }
        
        public static string ENUM_CMS_POWERLINE_N {
            get {
                return Singleton.GetString("ENUM_CMS_POWERLINE_N");
            }
        }
        
        public static string ENUM_MULTIO_HTTP_REQUESTMETHOD_GET {
            get {
                return Singleton.GetString("ENUM_MULTIO_HTTP_REQUESTMETHOD_GET");
            }
        }
        
        public static string ENUM_MULTIO_HTTP_REQUESTMETHOD_POST {
            get {
                return Singleton.GetString("ENUM_MULTIO_HTTP_REQUESTMETHOD_POST");
            }
        }
        
        public static string FILTER_DEFINED {
            get {
                return Singleton.GetString("FILTER_DEFINED");
            }
        }
        
        public static string FILTER_EMPTY {
            get {
                return Singleton.GetString("FILTER_EMPTY");
            }
        }
        
        public static string IRTRANS_SUFFIX_SEND {
            get {
                return Singleton.GetString("IRTRANS_SUFFIX_SEND");
            }
        }
        
        public static string IRTRANS_SUFFIX_RECEIVE {
            get {
                return Singleton.GetString("IRTRANS_SUFFIX_RECEIVE");
            }
        }
        
        public static string ENUM_CBUS_RAMPS_INSTANTANOUS {
            get {
                return Singleton.GetString("ENUM_CBUS_RAMPS_INSTANTANOUS");
            }
        }
        
        public static string ENUM_CBUS_RAMPS_4S {
            get {
                return Singleton.GetString("ENUM_CBUS_RAMPS_4S");
            }
        }
        
        public static string ENUM_CBUS_RAMPS_8S {
            get {
                return Singleton.GetString("ENUM_CBUS_RAMPS_8S");
            }
        }
        
        public static string ENUM_CBUS_RAMPS_12S {
            get {
                return Singleton.GetString("ENUM_CBUS_RAMPS_12S");
            }
        }
        
        public static string ENUM_CBUS_RAMPS_20S {
            get {
                return Singleton.GetString("ENUM_CBUS_RAMPS_20S");
            }
        }
        
        public static string ENUM_CBUS_RAMPS_30S {
            get {
                return Singleton.GetString("ENUM_CBUS_RAMPS_30S");
            }
        }
        
        public static string ENUM_CBUS_RAMPS_40S {
            get {
                return Singleton.GetString("ENUM_CBUS_RAMPS_40S");
            }
        }
        
        public static string ENUM_CBUS_RAMPS_60S {
            get {
                return Singleton.GetString("ENUM_CBUS_RAMPS_60S");
            }
        }
        
        public static string ENUM_CBUS_RAMPS_90S {
            get {
                return Singleton.GetString("ENUM_CBUS_RAMPS_90S");
            }
        }
        
        public static string ENUM_CBUS_RAMPS_120S {
            get {
                return Singleton.GetString("ENUM_CBUS_RAMPS_120S");
            }
        }
        
        public static string ENUM_CBUS_RAMPS_180S {
            get {
                return Singleton.GetString("ENUM_CBUS_RAMPS_180S");
            }
        }
        
        public static string ENUM_CBUS_RAMPS_5M {
            get {
                return Singleton.GetString("ENUM_CBUS_RAMPS_5M");
            }
        }
        
        public static string ENUM_CBUS_RAMPS_7M {
            get {
                return Singleton.GetString("ENUM_CBUS_RAMPS_7M");
            }
        }
        
        public static string ENUM_CBUS_RAMPS_10M {
            get {
                return Singleton.GetString("ENUM_CBUS_RAMPS_10M");
            }
        }
        
        public static string ENUM_CBUS_RAMPS_15M {
            get {
                return Singleton.GetString("ENUM_CBUS_RAMPS_15M");
            }
        }
        
        public static string ENUM_CBUS_RAMPS_17M {
            get {
                return Singleton.GetString("ENUM_CBUS_RAMPS_17M");
            }
        }
        
        public static string ENUM_CBUS_GROUP_TYPE_ONOFF {
            get {
                return Singleton.GetString("ENUM_CBUS_GROUP_TYPE_ONOFF");
            }
        }
        
        public static string ENUM_CBUS_GROUP_TYPE_DIMM {
            get {
                return Singleton.GetString("ENUM_CBUS_GROUP_TYPE_DIMM");
            }
        }
        
        public static string ENUM_CBUS_GROUP_TYPE_SHUTTER {
            get {
                return Singleton.GetString("ENUM_CBUS_GROUP_TYPE_SHUTTER");
            }
        }
        
        public static string ENUM_CBUS_GROUP_TYPE_TriggerControl_TriggerScene {
            get {
                return Singleton.GetString("ENUM_CBUS_GROUP_TYPE_TriggerControl_TriggerScene");
            }
        }
        
        public static string ENUM_CBUS_GROUP_TYPE_EnableControl_EnableNetworkVariable {
            get {
                return Singleton.GetString("ENUM_CBUS_GROUP_TYPE_EnableControl_EnableNetworkVariable");
            }
        }
        
        public static string ENUM_DALI_GATEWAY_TYPE_ABBDGNS1161 {
            get {
                return Singleton.GetString("ENUM_DALI_GATEWAY_TYPE_ABBDGNS1161");
            }
        }
        
        public static string ENUM_DALI_GATEWAY_TYPE_WAGO {
            get {
                return Singleton.GetString("ENUM_DALI_GATEWAY_TYPE_WAGO");
            }
        }
        
        public static string ENUM_DALI_GATEWAY_TYPE_DPT_CTR_C {
            get {
                return Singleton.GetString("ENUM_DALI_GATEWAY_TYPE_DPT_CTR_C");
            }
        }
        
        public static string ENUM_DALI_GATEWAY_TYPE_INSTA {
            get {
                return Singleton.GetString("ENUM_DALI_GATEWAY_TYPE_INSTA");
            }
        }
        
        public static string ENUM_DALI_GATEWAY_TYPE_SINGLE_ABB_DGSX6411_STATUS {
            get {
                return Singleton.GetString("ENUM_DALI_GATEWAY_TYPE_SINGLE_ABB_DGSX6411_STATUS");
            }
        }
        
        public static string ENUM_DALI_GATEWAY_TYPE_SINGLE_DPT_237600_DALI_DIAG {
            get {
                return Singleton.GetString("ENUM_DALI_GATEWAY_TYPE_SINGLE_DPT_237600_DALI_DIAG");
            }
        }
        
        public static string ENUM_DALI_GATEWAY_TYPE_DIGINET_RAPIX {
            get {
                return Singleton.GetString("ENUM_DALI_GATEWAY_TYPE_DIGINET_RAPIX");
            }
        }
        
        public static string ENUM_DALI_DEVICE_TYPE_EMERGENCYLUMINAIRE {
            get {
                return Singleton.GetString("ENUM_DALI_DEVICE_TYPE_EMERGENCYLUMINAIRE");
            }
        }
        
        public static string ENUM_DALI_DEVICE_TYPE_EXITSIGN {
            get {
                return Singleton.GetString("ENUM_DALI_DEVICE_TYPE_EXITSIGN");
            }
        }
        
        public static string ENUM_DALI_DEVICE_TYPE_EMERGENCYLIGHTCONVERTER {
            get {
                return Singleton.GetString("ENUM_DALI_DEVICE_TYPE_EMERGENCYLIGHTCONVERTER");
            }
        }
        
        public static string ENUM_DALI_DEVICE_TYPE_DALILIGHT {
            get {
                return Singleton.GetString("ENUM_DALI_DEVICE_TYPE_DALILIGHT");
            }
        }
        
        public static string ENUM_KOUBACHI_CHANNEL_TYPE_PLANT {
            get {
                return Singleton.GetString("ENUM_KOUBACHI_CHANNEL_TYPE_PLANT");
            }
        }
        
        public static string ENUM_KOUBACHI_CHANNEL_TYPE_DEVICE_INDOOR {
            get {
                return Singleton.GetString("ENUM_KOUBACHI_CHANNEL_TYPE_DEVICE_INDOOR");
            }
        }
        
        public static string ENUM_KOUBACHI_CHANNEL_TYPE_DEVICE_OUTDOOR {
            get {
                return Singleton.GetString("ENUM_KOUBACHI_CHANNEL_TYPE_DEVICE_OUTDOOR");
            }
        }
        
        public static string ENUM_KOUBACHI_CHANNEL_TYPE_DEVICE_PRO {
            get {
                return Singleton.GetString("ENUM_KOUBACHI_CHANNEL_TYPE_DEVICE_PRO");
            }
        }
        
        public static string ENUM_GARDENA_DEVICE_TYPE_GATEWAY {
            get {
                return Singleton.GetString("ENUM_GARDENA_DEVICE_TYPE_GATEWAY");
            }
        }
        
        public static string ENUM_GARDENA_DEVICE_TYPE_MOWINGMACHINE {
            get {
                return Singleton.GetString("ENUM_GARDENA_DEVICE_TYPE_MOWINGMACHINE");
            }
        }
        
        public static string ENUM_GARDENA_DEVICE_TYPE_WATERCONTROL {
            get {
                return Singleton.GetString("ENUM_GARDENA_DEVICE_TYPE_WATERCONTROL");
            }
        }
        
        public static string ENUM_GARDENA_DEVICE_TYPE_SENSOR {
            get {
                return Singleton.GetString("ENUM_GARDENA_DEVICE_TYPE_SENSOR");
            }
        }
        
        public static string ENUM_GARDENA_DEVICE_TYPE_PUMP {
            get {
                return Singleton.GetString("ENUM_GARDENA_DEVICE_TYPE_PUMP");
            }
        }
        
        public static string ENUM_GARDENA_DEVICE_TYPE_OTHER {
            get {
                return Singleton.GetString("ENUM_GARDENA_DEVICE_TYPE_OTHER");
            }
        }
        
        public static string AZURE_IOTHUB_NAME_BASE_DEVICE {
            get {
                return Singleton.GetString("AZURE_IOTHUB_NAME_BASE_DEVICE");
            }
        }
        
        public static string AZURE_IOTHUB_NAME_BASE_OBJECT {
            get {
                return Singleton.GetString("AZURE_IOTHUB_NAME_BASE_OBJECT");
            }
        }
        
        public static string VELDAZA_CHANNEL_NAME_BASE_ZONE {
            get {
                return Singleton.GetString("VELDAZA_CHANNEL_NAME_BASE_ZONE");
            }
        }
        
        public static string SUNFORECAST_CHANNEL_NAME_BASE_ZONE {
            get {
                return Singleton.GetString("SUNFORECAST_CHANNEL_NAME_BASE_ZONE");
            }
        }
        
        public static string VELDAZA_CHANNEL_NAME_BASE_ROOM {
            get {
                return Singleton.GetString("VELDAZA_CHANNEL_NAME_BASE_ROOM");
            }
        }
        
        public static string VELDAZA_CHANNEL_NAME_BASE_DEVICE {
            get {
                return Singleton.GetString("VELDAZA_CHANNEL_NAME_BASE_DEVICE");
            }
        }
        
        public static string PROKNX_CHANNEL_NAME_BASE_ZONE {
            get {
                return Singleton.GetString("PROKNX_CHANNEL_NAME_BASE_ZONE");
            }
        }
        
        public static string PROKNX_CHANNEL_NAME_BASE_ROOM {
            get {
                return Singleton.GetString("PROKNX_CHANNEL_NAME_BASE_ROOM");
            }
        }
        
        public static string PROKNX_CHANNEL_NAME_BASE_DEVICE {
            get {
                return Singleton.GetString("PROKNX_CHANNEL_NAME_BASE_DEVICE");
            }
        }
        
        public static string COMMAND_CHANNEL_NAME_BASE {
            get {
                return Singleton.GetString("COMMAND_CHANNEL_NAME_BASE");
            }
        }
        
        public static string BACNET_CHANNEL_NAME_BASE {
            get {
                return Singleton.GetString("BACNET_CHANNEL_NAME_BASE");
            }
        }
        
        public static string ESPAXHOST_CHANNEL_NAME_BASE {
            get {
                return Singleton.GetString("ESPAXHOST_CHANNEL_NAME_BASE");
            }
        }
        
        public static string SNMPAGENT_CHANNEL_NAME_BASE {
            get {
                return Singleton.GetString("SNMPAGENT_CHANNEL_NAME_BASE");
            }
        }
        
        public static string CBUS_CHANNEL_NAME_BASE {
            get {
                return Singleton.GetString("CBUS_CHANNEL_NAME_BASE");
            }
        }
        
        public static string EMAILERFILTERTOKEN_CHANNEL_NAME_BASE {
            get {
                return Singleton.GetString("EMAILERFILTERTOKEN_CHANNEL_NAME_BASE");
            }
        }
        
        public static string HBBTV_CHANNEL_NAME_BASE {
            get {
                return Singleton.GetString("HBBTV_CHANNEL_NAME_BASE");
            }
        }
        
        public static string AUDACAMP_CHANNEL_NAME_BASE {
            get {
                return Singleton.GetString("AUDACAMP_CHANNEL_NAME_BASE");
            }
        }
        
        public static string MODBUS_CHANNEL_NAME_BASE {
            get {
                return Singleton.GetString("MODBUS_CHANNEL_NAME_BASE");
            }
        }
        
        public static string AVMAHA_CHANNEL_NAME_BASE {
            get {
                return Singleton.GetString("AVMAHA_CHANNEL_NAME_BASE");
            }
        }
        
        public static string DLM_DISTRIBUTION_NAME_BASE {
            get {
                return Singleton.GetString("DLM_DISTRIBUTION_NAME_BASE");
            }
        }
        
        public static string DLM_METER_NAME_BASE {
            get {
                return Singleton.GetString("DLM_METER_NAME_BASE");
            }
        }
        
        public static string DLM_STATION_NAME_BASE {
            get {
                return Singleton.GetString("DLM_STATION_NAME_BASE");
            }
        }
        
        public static string OCPP_CHANNEL_NAME_BASE {
            get {
                return Singleton.GetString("OCPP_CHANNEL_NAME_BASE");
            }
        }
        
        public static string OCPP_DISABLECONFIG_NAME_BASE {
            get {
                return Singleton.GetString("OCPP_DISABLECONFIG_NAME_BASE");
            }
        }
        
        public static string OCPP_PROXY_NAME_BASE {
            get {
                return Singleton.GetString("OCPP_PROXY_NAME_BASE");
            }
        }
        
        public static string OCPP_METER_NAME_BASE {
            get {
                return Singleton.GetString("OCPP_METER_NAME_BASE");
            }
        }
        
        public static string SNMPMIBAGENT_CHANNEL_NAME_ROOT {
            get {
                return Singleton.GetString("SNMPMIBAGENT_CHANNEL_NAME_ROOT");
            }
        }
        
        public static string SNMPMIBAGENT_CHANNEL_NAME_BASE {
            get {
                return Singleton.GetString("SNMPMIBAGENT_CHANNEL_NAME_BASE");
            }
        }
        
        public static string HONEYWELLMBSECURE_CHANNEL_NAME_BASE {
            get {
                return Singleton.GetString("HONEYWELLMBSECURE_CHANNEL_NAME_BASE");
            }
        }
        
        public static string REMOTETERMINAL_CHANNEL_NAME_BASE {
            get {
                return Singleton.GetString("REMOTETERMINAL_CHANNEL_NAME_BASE");
            }
        }
        
        public static string TORRITO_CHANNEL_NAME_BASE {
            get {
                return Singleton.GetString("TORRITO_CHANNEL_NAME_BASE");
            }
        }
        
        public static string HOMECONNECT_CHANNEL_NAME_BASE {
            get {
                return Singleton.GetString("HOMECONNECT_CHANNEL_NAME_BASE");
            }
        }
        
        public static string FREEATHOME_CHANNEL_NAME_BASE {
            get {
                return Singleton.GetString("FREEATHOME_CHANNEL_NAME_BASE");
            }
        }
        
        public static string CASAMBI_CHANNEL_NAME_BASE {
            get {
                return Singleton.GetString("CASAMBI_CHANNEL_NAME_BASE");
            }
        }
        
        public static string OCPPCLIENT_CHANNEL_NAME_BASE {
            get {
                return Singleton.GetString("OCPPCLIENT_CHANNEL_NAME_BASE");
            }
        }
        
        public static string IEC60870SERVER_CHANNEL_NAME_BASE {
            get {
                return Singleton.GetString("IEC60870Server_CHANNEL_NAME_BASE");
            }
        }
        
        public static string RESTCLIENT_CHANNEL_NAME_BASE {
            get {
                return Singleton.GetString("RESTCLIENT_CHANNEL_NAME_BASE");
            }
        }
        
        public static string FTCONNECT_CHANNEL_NAME_BASE {
            get {
                return Singleton.GetString("FTCONNECT_CHANNEL_NAME_BASE");
            }
        }
        
        public static string COMPONENTTEMPLATE_CHANNEL_NAME_BASE {
            get {
                return Singleton.GetString("COMPONENTTEMPLATE_CHANNEL_NAME_BASE");
            }
        }
        
        public static string NANOLEAF_CHANNEL_NAME_BASE {
            get {
                return Singleton.GetString("NANOLEAF_CHANNEL_NAME_BASE");
            }
        }
        
        public static string GNUPLOT_CHANNEL_NAME_BASE {
            get {
                return Singleton.GetString("GNUPLOT_CHANNEL_NAME_BASE");
            }
        }
        
        public static string GNUPLOT2_CHANNEL_NAME_BASE {
            get {
                return Singleton.GetString("GNUPLOT2_CHANNEL_NAME_BASE");
            }
        }
        
        public static string WALLBE_CHANNEL_NAME_BASE {
            get {
                return Singleton.GetString("WALLBE_CHANNEL_NAME_BASE");
            }
        }
        
        public static string Clage_CHANNEL_NAME_BASE {
            get {
                return Singleton.GetString("Clage_CHANNEL_NAME_BASE");
            }
        }
        
        public static string CHIRP_CHANNEL_NAME_BASE {
            get {
                return Singleton.GetString("CHIRP_CHANNEL_NAME_BASE");
            }
        }
        
        public static string ESANKEY_CHANNEL_NAME_BASE {
            get {
                return Singleton.GetString("ESANKEY_CHANNEL_NAME_BASE");
            }
        }
        
        public static string UPNP_CHANNEL_NAME_BASE {
            get {
                return Singleton.GetString("UPNP_CHANNEL_NAME_BASE");
            }
        }
        
        public static string Homematic_CHANNEL_NAME_BASE {
            get {
                return Singleton.GetString("Homematic_CHANNEL_NAME_BASE");
            }
        }
    }
}
