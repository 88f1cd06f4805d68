namespace Sydefen.Definitions.DigitalStrom
{
    /// <summary>
    /// The digitalSTROM component's type name and the names of its properties and shared
    /// properties, as the component adds them ("Pasword" is the key the component stores the
    /// password under).
    /// </summary>
    public static class DigitalStromComponentDefinitions
    {
        public const string TYPE = "DigitalStromComponent";

        public const string Channels = "Channels";
        public const string UserDefinedActions = "UserDefinedActions";
        public const string UserDefinedStates = "UserDefinedStates";
        public const string States = "States";
        public const string AcceptAllCertificates = "AcceptAllCertificates";
        public const string Server = "Server";
        public const string Port = "Port";
        public const string User = "User";
        public const string Pasword = "Pasword";
        public const string ApplicationToken = "ApplicationToken";
        public const string Timeout = "Timeout";

        public const string ReflectStateOnBidirectionalSceneDatapoints = "ReflectStateOnBidirectionalSceneDatapoints";
        public const string UpdateValues = "UpdateValues";
        public const string ConsumptionUpdateIntervall = "ConsumptionUpdateIntervall";
        public const string PhysicalMeterReadoutInterval = "PhysicalMeterReadoutInterval";
        public const string PropertyTreeSensorValueUpdateInterval = "PropertyTreeSensorValueUpdateInterval";

        public const string ParallelRequestProcessing = "ParallelRequestProcessing";
        public const string CreateDeviceSpecificSceneSps = "CreateDeviceSpecificSceneSps";
        public const string CreateSceneSps = "CreateSceneSps";
        public const string DriverOnOff = "DriverOnOff";
        public const string ConvertSensorValues = "ConvertSensorValues";
        public const string SceneValueUpdateTime = "SceneValueUpdateTime";
        public const string SceneValueUpdateActive = "SceneValueUpdateActive";

        public const string ReadUnknownSceneValues = "ReadUnknownSceneValues";
        public const string ClearScenesOnlyOnUndo = "ClearScenesOnlyOnUndo";

        public const string SpReadUnknownSceneValues = "SpReadUnknownSceneValues";
        public const string SpSceneValueUpdateActive = "SpSceneValueUpdateActive";
        public const string SpSceneValueUpdateTime = "SpSceneValueUpdateTime";
        public const string SpPhysicalSensorsReadoutInterval = "SpPhysicalSensorsReadoutInterval";
        public const string SpPhysicalMeterReadoutInterval = "SpPhysicalMeterReadoutInterval";
        public const string SpPropertyTreeReadoutInterval = "SpPropertyTreeReadoutInterval";
        public const string SpClearKnownSceneValues = "SpClearKnownSceneValues";
        public const string SpUpdateKnownSceneValues = "SpUpdateKnownSceneValues";
        public const string SpUpdateDeviceValues = "SpUpdateDeviceValues";
        public const string SpDriverOnOff = "SpDriverOnOff";

        public const string ConnectionState = "ConnectionState";
        public const string SaveScene = "SaveScene";
        public const string CallScene = "CallScene";
        public const string CallSceneOut = "CallSceneOut";
        public const string UndoScene = "UndoScene";
        public const string Debug = "Debug";
        public const string Verbose = "Verbose";
        public const string Events = "Events";
        public const string ReadEnergy = "ReadEnergy";
        public const string ReadSensorAndMeterValuesFromPropertyTree = "ReadSensorAndMeterValuesFromPropertyTree";
        public const string ReadSensorValuesFromDevice = "ReadSensorValuesFromDevice";
        public const string ReadMeterValuesFromDevice = "ReadMeterValuesFromDevice";
        public const string UpdateSceneNames = "UpdateSceneNames";
    }
}
