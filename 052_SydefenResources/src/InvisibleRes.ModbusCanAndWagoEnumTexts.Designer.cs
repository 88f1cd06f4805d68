namespace Sydefen.Resources {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    public partial class InvisibleRes {
        
        public static string ENUM_SNMP_ACCESS_READWRITE {
            get {
                return Singleton.GetString("ENUM_SNMP_ACCESS_READWRITE");
            }
        }
        
        public static string ENUM_SNMP_ACCESS_READWRITECREATE {
            get {
                return Singleton.GetString("ENUM_SNMP_ACCESS_READWRITECREATE");
            }
        }

        public static string ENUM_SNMP_ACCESS_NOTIFY {
            get {
                return Singleton.GetString("ENUM_SNMP_ACCESS_NOTIFY");
            }
        }
        
        public static string ENUM_SNMP_ACCESS_NOTACCESSIBLE {
            get {
                return Singleton.GetString("ENUM_SNMP_ACCESS_NOTACCESSIBLE");
            }
        }
        
        public static string ENUM_SNMP_ACCESS_UNINITIALIZED {
            get {
                return Singleton.GetString("ENUM_SNMP_ACCESS_UNINITIALIZED");
            }
        }

        public static string ENUM_SNMPAGENT_TRAPTYPE_GENERIC {
            get {
                return Singleton.GetString("ENUM_SNMPAGENT_TRAPTYPE_GENERIC");
            }
        }
        
        public static string ENUM_SNMPAGENT_TRAPTYPE_SPECIFIC {
            get {
                return Singleton.GetString("ENUM_SNMPAGENT_TRAPTYPE_SPECIFIC");
            }
        }
        
        public static string ENUM_SNMPAGENT_TRAPTYPE_OID {
            get {
                return Singleton.GetString("ENUM_SNMPAGENT_TRAPTYPE_OID");
            }
        }

        public static string ENUM_SNMPAGENT_VALUE_TYPE_MODULE_IDENTITY {
            get {
                return Singleton.GetString("ENUM_SNMPAGENT_VALUE_TYPE_MODULE_IDENTITY");
            }
        }
        
        public static string ENUM_SNMPAGENT_VALUE_TYPE_DOUBLE {
            get {
                return Singleton.GetString("ENUM_SNMPAGENT_VALUE_TYPE_DOUBLE");
            }
        }
        
        public static string ENUM_SNMPAGENT_VALUE_TYPE_BOOL {
            get {
                return Singleton.GetString("ENUM_SNMPAGENT_VALUE_TYPE_BOOL");
            }
        }
        
        public static string ENUM_SNMPAGENT_VALUE_TYPE_CONTAINER {
            get {
                return Singleton.GetString("ENUM_SNMPAGENT_VALUE_TYPE_CONTAINER");
            }
        }
        
        public static string ENUM_SNMPAGENT_VERSION_V1 {
            get {
                return Singleton.GetString("ENUM_SNMPAGENT_VERSION_V1");
            }
        }
        
        public static string ENUM_SNMPAGENT_VERSION_V2 {
            get {
                return Singleton.GetString("ENUM_SNMPAGENT_VERSION_V2");
            }
        }
        
        public static string ENUM_SNMPAGENT_VERSION_V3 {
            get {
                return Singleton.GetString("ENUM_SNMPAGENT_VERSION_V3");
            }
        }

        public static string ENUM_HCL_MODE_24hPeriod {
            get {
                return Singleton.GetString("ENUM_HCL_MODE_24hPeriod");
            }
        }
        
        public static string ENUM_HCL_MODE_FreePeriod {
            get {
                return Singleton.GetString("ENUM_HCL_MODE_FreePeriod");
            }
        }

        public static string ENUM_MODBUS_REGISTER_TYPE_COIL {
            get {
                return Singleton.GetString("ENUM_MODBUS_REGISTER_TYPE_COIL");
            }
        }
        
        public static string ENUM_MODBUS_REGISTER_TYPE_DISCRETEINPUTS {
            get {
                return Singleton.GetString("ENUM_MODBUS_REGISTER_TYPE_DISCRETEINPUTS");
            }
        }
        
        public static string ENUM_MODBUS_REGISTER_TYPE_INPUTREGISTER {
            get {
                return Singleton.GetString("ENUM_MODBUS_REGISTER_TYPE_INPUTREGISTER");
            }
        }
        
        public static string ENUM_MODBUS_REGISTER_TYPE_HOLDINGREGISTER {
            get {
                return Singleton.GetString("ENUM_MODBUS_REGISTER_TYPE_HOLDINGREGISTER");
            }
        }

        public static string ENUM_MODBUS_ACCESS_TYPE_READ {
            get {
                return Singleton.GetString("ENUM_MODBUS_ACCESS_TYPE_READ");
            }
        }
        
        public static string ENUM_MODBUS_ACCESS_TYPE_WRITE {
            get {
                return Singleton.GetString("ENUM_MODBUS_ACCESS_TYPE_WRITE");
            }
        }
        
        public static string ENUM_MODBUS_ACCESS_TYPE_READWRITE {
            get {
                return Singleton.GetString("ENUM_MODBUS_ACCESS_TYPE_READWRITE");
            }
        }

        public static string ENUM_DIRECTION_OUTPUT {
            get {
                return Singleton.GetString("ENUM_DIRECTION_OUTPUT");
            }
        }
        
        public static string ENUM_DIRECTION_INPUT {
            get {
                return Singleton.GetString("ENUM_DIRECTION_INPUT");
            }
        }
        
        public static string ENUM_DIRECTION_BOTH {
            get {
                return Singleton.GetString("ENUM_DIRECTION_BOTH");
            }
        }

        public static string ENUM_MODBUS_VALUE_TYPE_STRING {
            get {
                return Singleton.GetString("ENUM_MODBUS_VALUE_TYPE_STRING");
            }
        }
        
        public static string ENUM_MODBUS_VALUE_TYPE_STRING_BYTE_SWAPPED {
            get {
                return Singleton.GetString("ENUM_MODBUS_VALUE_TYPE_STRING_BYTE_SWAPPED");
            }
        }
        
        public static string ENUM_MODBUS_VALUE_TYPE_BIT {
            get {
                return Singleton.GetString("ENUM_MODBUS_VALUE_TYPE_BIT");
            }
        }
        
        public static string ENUM_MODBUS_VALUE_TYPE_BYTE {
            get {
                return Singleton.GetString("ENUM_MODBUS_VALUE_TYPE_BYTE");
            }
        }
        
        public static string ENUM_MODBUS_VALUE_TYPE_SBYTE {
            get {
                return Singleton.GetString("ENUM_MODBUS_VALUE_TYPE_SBYTE");
            }
        }
        
        public static string ENUM_MODBUS_VALUE_TYPE_INT16_AB {
            get {
                return Singleton.GetString("ENUM_MODBUS_VALUE_TYPE_INT16_AB");
            }
        }
        
        public static string ENUM_MODBUS_VALUE_TYPE_INT16_BA {
            get {
                return Singleton.GetString("ENUM_MODBUS_VALUE_TYPE_INT16_BA");
            }
        }
        
        public static string ENUM_MODBUS_VALUE_TYPE_UINT16_AB {
            get {
                return Singleton.GetString("ENUM_MODBUS_VALUE_TYPE_UINT16_AB");
            }
        }
        
        public static string ENUM_MODBUS_VALUE_TYPE_UINT16_BA {
            get {
                return Singleton.GetString("ENUM_MODBUS_VALUE_TYPE_UINT16_BA");
            }
        }
        
        public static string ENUM_MODBUS_VALUE_TYPE_INT32_AB_CD {
            get {
                return Singleton.GetString("ENUM_MODBUS_VALUE_TYPE_INT32_AB_CD");
            }
        }
        
        public static string ENUM_MODBUS_VALUE_TYPE_INT32_CD_AB {
            get {
                return Singleton.GetString("ENUM_MODBUS_VALUE_TYPE_INT32_CD_AB");
            }
        }
        
        public static string ENUM_MODBUS_VALUE_TYPE_INT32_BA_DC {
            get {
                return Singleton.GetString("ENUM_MODBUS_VALUE_TYPE_INT32_BA_DC");
            }
        }
        
        public static string ENUM_MODBUS_VALUE_TYPE_INT32_DC_BA {
            get {
                return Singleton.GetString("ENUM_MODBUS_VALUE_TYPE_INT32_DC_BA");
            }
        }
        
        public static string ENUM_MODBUS_VALUE_TYPE_UINT32_UNIX_TIMESTAMP {
            get {
                return Singleton.GetString("ENUM_MODBUS_VALUE_TYPE_UINT32_UNIX_TIMESTAMP");
            }
        }
        
        public static string ENUM_MODBUS_VALUE_TYPE_UINT64_DATETIME {
            get {
                return Singleton.GetString("ENUM_MODBUS_VALUE_TYPE_UINT64_DATETIME");
            }
        }
        
        public static string ENUM_MODBUS_VALUE_TYPE_UINT32_AB_CD {
            get {
                return Singleton.GetString("ENUM_MODBUS_VALUE_TYPE_UINT32_AB_CD");
            }
        }
        
        public static string ENUM_MODBUS_VALUE_TYPE_UINT32_CD_AB {
            get {
                return Singleton.GetString("ENUM_MODBUS_VALUE_TYPE_UINT32_CD_AB");
            }
        }
        
        public static string ENUM_MODBUS_VALUE_TYPE_UINT32_BA_DC {
            get {
                return Singleton.GetString("ENUM_MODBUS_VALUE_TYPE_UINT32_BA_DC");
            }
        }
        
        public static string ENUM_MODBUS_VALUE_TYPE_UINT32_DC_BA {
            get {
                return Singleton.GetString("ENUM_MODBUS_VALUE_TYPE_UINT32_DC_BA");
            }
        }

        public static string ENUM_MODBUS_VALUE_TYPE_FLOAT32_AB_CD {
            get {
                return Singleton.GetString("ENUM_MODBUS_VALUE_TYPE_FLOAT32_AB_CD");
            }
        }
        
        public static string ENUM_MODBUS_VALUE_TYPE_FLOAT32_CD_AB {
            get {
                return Singleton.GetString("ENUM_MODBUS_VALUE_TYPE_FLOAT32_CD_AB");
            }
        }
  
        public static string ENUM_MODBUS_VALUE_TYPE_FLOAT32_BA_DC {
            get {
                return Singleton.GetString("ENUM_MODBUS_VALUE_TYPE_FLOAT32_BA_DC");
            }
        }
        
        public static string ENUM_MODBUS_VALUE_TYPE_FLOAT32_DC_BA {
            get {
                return Singleton.GetString("ENUM_MODBUS_VALUE_TYPE_FLOAT32_DC_BA");
            }
        }

        public static string ENUM_MODBUS_VALUE_TYPE_INT64_AB_CD_EF_GH {
            get {
                return Singleton.GetString("ENUM_MODBUS_VALUE_TYPE_INT64_AB_CD_EF_GH");
            }
        }
        
        public static string ENUM_MODBUS_VALUE_TYPE_INT64_GH_EF_CD_AB {
            get {
                return Singleton.GetString("ENUM_MODBUS_VALUE_TYPE_INT64_GH_EF_CD_AB");
            }
        }
        
        public static string ENUM_MODBUS_VALUE_TYPE_INT64_BA_DC_FE_HG {
            get {
                return Singleton.GetString("ENUM_MODBUS_VALUE_TYPE_INT64_BA_DC_FE_HG");
            }
        }

        public static string ENUM_MODBUS_VALUE_TYPE_INT64_HG_FE_DC_BA {
            get {
                return Singleton.GetString("ENUM_MODBUS_VALUE_TYPE_INT64_HG_FE_DC_BA");
            }
        }
        
        public static string ENUM_MODBUS_VALUE_TYPE_UINT64_AB_CD_EF_GH {
            get {
                return Singleton.GetString("ENUM_MODBUS_VALUE_TYPE_UINT64_AB_CD_EF_GH");
            }
        }
        
        public static string ENUM_MODBUS_VALUE_TYPE_UINT64_GH_EF_CD_AB {
            get {
                return Singleton.GetString("ENUM_MODBUS_VALUE_TYPE_UINT64_GH_EF_CD_AB");
            }
        }
        
        public static string ENUM_MODBUS_VALUE_TYPE_UINT64_BA_DC_FE_HG {
            get {
                return Singleton.GetString("ENUM_MODBUS_VALUE_TYPE_UINT64_BA_DC_FE_HG");
            }
        }
        
        public static string ENUM_MODBUS_VALUE_TYPE_UINT64_HG_FE_DC_BA {
            get {
                return Singleton.GetString("ENUM_MODBUS_VALUE_TYPE_UINT64_HG_FE_DC_BA");
            }
        }
        
        public static string ENUM_MODBUS_VALUE_TYPE_DOUBLE64_AB_CD_EF_GH {
            get {
                return Singleton.GetString("ENUM_MODBUS_VALUE_TYPE_DOUBLE64_AB_CD_EF_GH");
            }
        }
        
        public static string ENUM_MODBUS_VALUE_TYPE_DOUBLE64_GH_EF_CD_AB {
            get {
                return Singleton.GetString("ENUM_MODBUS_VALUE_TYPE_DOUBLE64_GH_EF_CD_AB");
            }
        }
        
        public static string ENUM_MODBUS_VALUE_TYPE_DOUBLE64_BA_DC_FE_HG {
            get {
                return Singleton.GetString("ENUM_MODBUS_VALUE_TYPE_DOUBLE64_BA_DC_FE_HG");
            }
        }
        
        public static string ENUM_MODBUS_VALUE_TYPE_DOUBLE64_HG_FE_DC_BA {
            get {
                return Singleton.GetString("ENUM_MODBUS_VALUE_TYPE_DOUBLE64_HG_FE_DC_BA");
            }
        }

        public static string ENUM_ESPA_PRIORITY_ALARM {
            get {
                return Singleton.GetString("ENUM_ESPA_PRIORITY_ALARM");
            }
        }
        
        public static string ENUM_ESPA_PRIORITY_HIGH {
            get {
                return Singleton.GetString("ENUM_ESPA_PRIORITY_HIGH");
            }
        }
        
        public static string ENUM_ESPA_PRIORITY_NORMAL {
            get {
                return Singleton.GetString("ENUM_ESPA_PRIORITY_NORMAL");
            }
        }
        
        public static string ENUM_ESPA_CALLTYPE_RESETCANCEL {
            get {
                return Singleton.GetString("ENUM_ESPA_CALLTYPE_RESETCANCEL");
            }
        }
        
        public static string ENUM_ESPA_CALLTYPE_SPEECH {
            get {
                return Singleton.GetString("ENUM_ESPA_CALLTYPE_SPEECH");
            }
        }
        
        public static string ENUM_ESPA_CALLTYPE_STANDARD {
            get {
                return Singleton.GetString("ENUM_ESPA_CALLTYPE_STANDARD");
            }
        }

        public static string ENUM_PROFIBUS_TYPES_COUNTER {
            get {
                return Singleton.GetString("ENUM_PROFIBUS_TYPES_COUNTER");
            }
        }
        
        public static string ENUM_PROFIBUS_TYPES_DATABLOCK {
            get {
                return Singleton.GetString("ENUM_PROFIBUS_TYPES_DATABLOCK");
            }
        }
        
        public static string ENUM_PROFIBUS_TYPES_INPUT {
            get {
                return Singleton.GetString("ENUM_PROFIBUS_TYPES_INPUT");
            }
        }
        
        public static string ENUM_PROFIBUS_TYPES_MERKER {
            get {
                return Singleton.GetString("ENUM_PROFIBUS_TYPES_MERKER");
            }
        }

        public static string ENUM_PROFIBUS_TYPES_OUTPUT {
            get {
                return Singleton.GetString("ENUM_PROFIBUS_TYPES_OUTPUT");
            }
        }
        
        public static string ENUM_PROFIBUS_TYPES_TIME {
            get {
                return Singleton.GetString("ENUM_PROFIBUS_TYPES_TIME");
            }
        }

        public static string ENUM_PROFIBUS_DIRECTION_IN {
            get {
                return Singleton.GetString("ENUM_PROFIBUS_DIRECTION_IN");
            }
        }

        public static string ENUM_PROFIBUS_DIRECTION_OUT {
            get {
                return Singleton.GetString("ENUM_PROFIBUS_DIRECTION_OUT");
            }
        }
        
        public static string ENUM_PROFIBUS_DIRECTION_INOUT {
            get {
                return Singleton.GetString("ENUM_PROFIBUS_DIRECTION_INOUT");
            }
        }

        public static string ENUM_PROFIBUS_VALUE_TYPE_BYTE {
            get {
                return Singleton.GetString("ENUM_PROFIBUS_VALUE_TYPE_BYTE");
            }
        }
        
        public static string ENUM_PROFIBUS_VALUE_TYPE_WORD {
            get {
                return Singleton.GetString("ENUM_PROFIBUS_VALUE_TYPE_WORD");
            }
        }
        
        public static string ENUM_PROFIBUS_VALUE_TYPE_DWORD {
            get {
                return Singleton.GetString("ENUM_PROFIBUS_VALUE_TYPE_DWORD");
            }
        }
        
        public static string ENUM_PROFIBUS_VALUE_TYPE_REAL {
            get {
                return Singleton.GetString("ENUM_PROFIBUS_VALUE_TYPE_REAL");
            }
        }
        
        public static string ENUM_PROFIBUS_VALUE_TYPE_INT16 {
            get {
                return Singleton.GetString("ENUM_PROFIBUS_VALUE_TYPE_INT16");
            }
        }
        
        public static string ENUM_PROFIBUS_VALUE_TYPE_INT32 {
            get {
                return Singleton.GetString("ENUM_PROFIBUS_VALUE_TYPE_INT32");
            }
        }

        public static string ENUM_SERIAL_TYPE_ASCII {
            get {
                return Singleton.GetString("ENUM_SERIAL_TYPE_ASCII");
            }
        }
        
        public static string ENUM_SERIAL_TYPE_HEXBYTE {
            get {
                return Singleton.GetString("ENUM_SERIAL_TYPE_HEXBYTE");
            }
        }

        public static string ENUM_CANBUS_DIRECTION_IN {
            get {
                return Singleton.GetString("ENUM_CANBUS_DIRECTION_IN");
            }
        }
        
        public static string ENUM_CANBUS_DIRECTION_OUT {
            get {
                return Singleton.GetString("ENUM_CANBUS_DIRECTION_OUT");
            }
        }
        
        public static string ENUM_CANBUS_DIRECTION_INOUT {
            get {
                return Singleton.GetString("ENUM_CANBUS_DIRECTION_INOUT");
            }
        }
        
        public static string ENUM_CANBUS_VALUE_TYPE_BYTE {
            get {
                return Singleton.GetString("ENUM_CANBUS_VALUE_TYPE_BYTE");
            }
        }
        
        public static string ENUM_CANBUS_VALUE_TYPE_INT16_AB {
            get {
                return Singleton.GetString("ENUM_CANBUS_VALUE_TYPE_INT16_AB");
            }
        }
        
        public static string ENUM_CANBUS_VALUE_TYPE_INT16_BA {
            get {
                return Singleton.GetString("ENUM_CANBUS_VALUE_TYPE_INT16_BA");
            }
        }
        
        public static string ENUM_CANBUS_VALUE_TYPE_UINT16_AB {
            get {
                return Singleton.GetString("ENUM_CANBUS_VALUE_TYPE_UINT16_AB");
            }
        }
        
        public static string ENUM_CANBUS_VALUE_TYPE_UINT16_BA {
            get {
                return Singleton.GetString("ENUM_CANBUS_VALUE_TYPE_UINT16_BA");
            }
        }
        
        public static string ENUM_CANBUS_VALUE_TYPE_INT32_AB_CD {
            get {
                return Singleton.GetString("ENUM_CANBUS_VALUE_TYPE_INT32_AB_CD");
            }
        }
        
        public static string ENUM_CANBUS_VALUE_TYPE_INT32_CD_AB {
            get {
                return Singleton.GetString("ENUM_CANBUS_VALUE_TYPE_INT32_CD_AB");
            }
        }
        
        public static string ENUM_CANBUS_VALUE_TYPE_INT32_BA_DC {
            get {
                return Singleton.GetString("ENUM_CANBUS_VALUE_TYPE_INT32_BA_DC");
            }
        }
        
        public static string ENUM_CANBUS_VALUE_TYPE_INT32_DC_BA {
            get {
                return Singleton.GetString("ENUM_CANBUS_VALUE_TYPE_INT32_DC_BA");
            }
        }
        
        public static string ENUM_CANBUS_VALUE_TYPE_UINT32_AB_CD {
            get {
                return Singleton.GetString("ENUM_CANBUS_VALUE_TYPE_UINT32_AB_CD");
            }
        }
        
        public static string ENUM_CANBUS_VALUE_TYPE_UINT32_CD_AB {
            get {
                return Singleton.GetString("ENUM_CANBUS_VALUE_TYPE_UINT32_CD_AB");
            }
        }
        
        public static string ENUM_CANBUS_VALUE_TYPE_UINT32_BA_DC {
            get {
                return Singleton.GetString("ENUM_CANBUS_VALUE_TYPE_UINT32_BA_DC");
            }
        }
        
        public static string ENUM_CANBUS_VALUE_TYPE_UINT32_DC_BA {
            get {
                return Singleton.GetString("ENUM_CANBUS_VALUE_TYPE_UINT32_DC_BA");
            }
        }

        public static string ENUM_CANBUS_VALUE_TYPE_FLOAT32_AB_CD {
            get {
                return Singleton.GetString("ENUM_CANBUS_VALUE_TYPE_FLOAT32_AB_CD");
            }
        }
        
        public static string ENUM_CANBUS_VALUE_TYPE_FLOAT32_CD_AB {
            get {
                return Singleton.GetString("ENUM_CANBUS_VALUE_TYPE_FLOAT32_CD_AB");
            }
        }
        
        public static string ENUM_CANBUS_VALUE_TYPE_FLOAT32_BA_DC {
            get {
                return Singleton.GetString("ENUM_CANBUS_VALUE_TYPE_FLOAT32_BA_DC");
            }
        }
        
        public static string ENUM_CANBUS_VALUE_TYPE_FLOAT32_DC_BA {
            get {
                return Singleton.GetString("ENUM_CANBUS_VALUE_TYPE_FLOAT32_DC_BA");
            }
        }

        public static string ENUM_CANBUS_VALUE_TYPE_INT64_AB_CD_EF_GH {
            get {
                return Singleton.GetString("ENUM_CANBUS_VALUE_TYPE_INT64_AB_CD_EF_GH");
            }
        }
        
        public static string ENUM_CANBUS_VALUE_TYPE_INT64_GH_EF_CD_AB {
            get {
                return Singleton.GetString("ENUM_CANBUS_VALUE_TYPE_INT64_GH_EF_CD_AB");
            }
        }
        
        public static string ENUM_CANBUS_VALUE_TYPE_INT64_BA_DC_FE_HG {
            get {
                return Singleton.GetString("ENUM_CANBUS_VALUE_TYPE_INT64_BA_DC_FE_HG");
            }
        }

        public static string ENUM_CANBUS_VALUE_TYPE_INT64_HG_FE_DC_BA {
            get {
                return Singleton.GetString("ENUM_CANBUS_VALUE_TYPE_INT64_HG_FE_DC_BA");
            }
        }
        
        public static string ENUM_CANBUS_VALUE_TYPE_UINT64_AB_CD_EF_GH {
            get {
                return Singleton.GetString("ENUM_CANBUS_VALUE_TYPE_UINT64_AB_CD_EF_GH");
            }
        }
        
        public static string ENUM_CANBUS_VALUE_TYPE_UINT64_GH_EF_CD_AB {
            get {
                return Singleton.GetString("ENUM_CANBUS_VALUE_TYPE_UINT64_GH_EF_CD_AB");
            }
        }
        
        public static string ENUM_CANBUS_VALUE_TYPE_UINT64_BA_DC_FE_HG {
            get {
                return Singleton.GetString("ENUM_CANBUS_VALUE_TYPE_UINT64_BA_DC_FE_HG");
            }
        }
        
        public static string ENUM_CANBUS_VALUE_TYPE_UINT64_HG_FE_DC_BA {
            get {
                return Singleton.GetString("ENUM_CANBUS_VALUE_TYPE_UINT64_HG_FE_DC_BA");
            }
        }
        
        public static string ENUM_CANBUS_VALUE_TYPE_DOUBLE64_AB_CD_EF_GH {
            get {
                return Singleton.GetString("ENUM_CANBUS_VALUE_TYPE_DOUBLE64_AB_CD_EF_GH");
            }
        }
        
        public static string ENUM_CANBUS_VALUE_TYPE_DOUBLE64_GH_EF_CD_AB {
            get {
                return Singleton.GetString("ENUM_CANBUS_VALUE_TYPE_DOUBLE64_GH_EF_CD_AB");
            }
        }
        
        public static string ENUM_CANBUS_VALUE_TYPE_DOUBLE64_BA_DC_FE_HG {
            get {
                return Singleton.GetString("ENUM_CANBUS_VALUE_TYPE_DOUBLE64_BA_DC_FE_HG");
            }
        }
        
        public static string ENUM_CANBUS_VALUE_TYPE_DOUBLE64_HG_FE_DC_BA {
            get {
                return Singleton.GetString("ENUM_CANBUS_VALUE_TYPE_DOUBLE64_HG_FE_DC_BA");
            }
        }

        public static string ENUM_WAGO_SEPERATOR_COMMA {
            get {
                return Singleton.GetString("ENUM_WAGO_SEPERATOR_COMMA");
            }
        }
        
        public static string ENUM_WAGO_SEPERATOR_SEMICOLON {
            get {
                return Singleton.GetString("ENUM_WAGO_SEPERATOR_SEMICOLON");
            }
        }
        
        public static string ENUM_WAGO_SEPERATOR_TABULATOR {
            get {
                return Singleton.GetString("ENUM_WAGO_SEPERATOR_TABULATOR");
            }
        }
        
        public static string ENUM_WAGO_SEPERATOR_AUTO {
            get {
                return Singleton.GetString("ENUM_WAGO_SEPERATOR_AUTO");
            }
        }

        public static string ENUM_WAGO_OBJECT_PHYS_OUT_REG {
            get {
                return Singleton.GetString("ENUM_WAGO_OBJECT_PHYS_OUT_REG");
            }
        }
        
        public static string ENUM_WAGO_OBJECT_PHYS_IN_REG {
            get {
                return Singleton.GetString("ENUM_WAGO_OBJECT_PHYS_IN_REG");
            }
        }
        
        public static string ENUM_WAGO_OBJECT_PFC_OUT_REG {
            get {
                return Singleton.GetString("ENUM_WAGO_OBJECT_PFC_OUT_REG");
            }
        }
        
        public static string ENUM_WAGO_OBJECT_PFC_IN_REG {
            get {
                return Singleton.GetString("ENUM_WAGO_OBJECT_PFC_IN_REG");
            }
        }
        
        public static string ENUM_WAGO_OBJECT_FLAG {
            get {
                return Singleton.GetString("ENUM_WAGO_OBJECT_FLAG");
            }
        }
        
        public static string ENUM_WAGO_OBJECT_PHYS_OUT_BIT {
            get {
                return Singleton.GetString("ENUM_WAGO_OBJECT_PHYS_OUT_BIT");
            }
        }
        
        public static string ENUM_WAGO_OBJECT_PHYS_IN_BIT {
            get {
                return Singleton.GetString("ENUM_WAGO_OBJECT_PHYS_IN_BIT");
            }
        }
        
        public static string ENUM_WAGO_OBJECT_PFC_OUT_BIT {
            get {
                return Singleton.GetString("ENUM_WAGO_OBJECT_PFC_OUT_BIT");
            }
        }
        
        public static string ENUM_WAGO_OBJECT_PFC_IN_BIT {
            get {
                return Singleton.GetString("ENUM_WAGO_OBJECT_PFC_IN_BIT");
            }
        }
        
        public static string ENUM_WAGO_OBJECT_FLAG_BIT {
            get {
                return Singleton.GetString("ENUM_WAGO_OBJECT_FLAG_BIT");
            }
        }
        
        public static string ENUM_WAGO_DATATYPE_BIT {
            get {
                return Singleton.GetString("ENUM_WAGO_DATATYPE_BIT");
            }
        }
        
        public static string ENUM_WAGO_DATATYPE_BYTE {
            get {
                return Singleton.GetString("ENUM_WAGO_DATATYPE_BYTE");
            }
        }
        
        public static string ENUM_WAGO_DATATYPE_SINT {
            get {
                return Singleton.GetString("ENUM_WAGO_DATATYPE_SINT");
            }
        }
        
        public static string ENUM_WAGO_DATATYPE_USINT {
            get {
                return Singleton.GetString("ENUM_WAGO_DATATYPE_USINT");
            }
        }
        
        public static string ENUM_WAGO_DATATYPE_WORD {
            get {
                return Singleton.GetString("ENUM_WAGO_DATATYPE_WORD");
            }
        }
        
        public static string ENUM_WAGO_DATATYPE_INT {
            get {
                return Singleton.GetString("ENUM_WAGO_DATATYPE_INT");
            }
        }
        
        public static string ENUM_WAGO_DATATYPE_UINT {
            get {
                return Singleton.GetString("ENUM_WAGO_DATATYPE_UINT");
            }
        }
        
        public static string ENUM_WAGO_DATATYPE_DWORD {
            get {
                return Singleton.GetString("ENUM_WAGO_DATATYPE_DWORD");
            }
        }
        
        public static string ENUM_WAGO_DATATYPE_DINT {
            get {
                return Singleton.GetString("ENUM_WAGO_DATATYPE_DINT");
            }
        }
        
        public static string ENUM_WAGO_DATATYPE_UDINT {
            get {
                return Singleton.GetString("ENUM_WAGO_DATATYPE_UDINT");
            }
        }
        
        public static string ENUM_WAGO_DATATYPE_QWORD {
            get {
                return Singleton.GetString("ENUM_WAGO_DATATYPE_QWORD");
            }
        }
        
        public static string ENUM_WAGO_DATATYPE_REAL {
            get {
                return Singleton.GetString("ENUM_WAGO_DATATYPE_REAL");
            }
        }
        
        public static string ENUM_WAGO_DATATYPE_LREAL {
            get {
                return Singleton.GetString("ENUM_WAGO_DATATYPE_LREAL");
            }
        }
        
        public static string ENUM_WAGO_DATATYPE_STRING {
            get {
                return Singleton.GetString("ENUM_WAGO_DATATYPE_STRING");
            }
        }
        
        public static string ENUM_WAGO_DATATYPE_STRING63 {
            get {
                return Singleton.GetString("ENUM_WAGO_DATATYPE_STRING63");
            }
        }
        
        public static string ENUM_WAGO_DATATYPE_UNKNOWN {
            get {
                return Singleton.GetString("ENUM_WAGO_DATATYPE_UNKNOWN");
            }
        }

        public static string ENUM_DMX_DIRECTION_FROMGW {
            get {
                return Singleton.GetString("ENUM_DMX_DIRECTION_FROMGW");
            }
        }
        
        public static string ENUM_DMX_DIRECTION_TOGW {
            get {
                return Singleton.GetString("ENUM_DMX_DIRECTION_TOGW");
            }
        }
        
        public static string ENUM_DMX_DIRECTION_BOTH {
            get {
                return Singleton.GetString("ENUM_DMX_DIRECTION_BOTH");
            }
        }

        public static string ENUM_VELDAZA_DEVICETYPE_ZONE {
            get {
                return Singleton.GetString("ENUM_VELDAZA_DEVICETYPE_ZONE");
            }
        }
        
        public static string ENUM_VELDAZA_DEVICETYPE_ROOM {
            get {
                return Singleton.GetString("ENUM_VELDAZA_DEVICETYPE_ROOM");
            }
        }
        
        public static string ENUM_VELDAZA_DEVICETYPE_LIGHT {
            get {
                return Singleton.GetString("ENUM_VELDAZA_DEVICETYPE_LIGHT");
            }
        }
        
        public static string ENUM_VELDAZA_DEVICETYPE_SWITCH {
            get {
                return Singleton.GetString("ENUM_VELDAZA_DEVICETYPE_SWITCH");
            }
        }
        
        public static string ENUM_VELDAZA_DEVICETYPE_BLIND {
            get {
                return Singleton.GetString("ENUM_VELDAZA_DEVICETYPE_BLIND");
            }
        }
        
        public static string ENUM_VELDAZA_DEVICETYPE_THERMOSTAT {
            get {
                return Singleton.GetString("ENUM_VELDAZA_DEVICETYPE_THERMOSTAT");
            }
        }
        
        public static string ENUM_VELDAZA_DEVICETYPE_SCENE {
            get {
                return Singleton.GetString("ENUM_VELDAZA_DEVICETYPE_SCENE");
            }
        }

        public static string ENUM_PROKNX_DEVICETYPE_ZONE {
            get {
                return Singleton.GetString("ENUM_PROKNX_DEVICETYPE_ZONE");
            }
        }
    }
}
