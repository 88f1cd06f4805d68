namespace Sydefen.Definitions.GardenaNew
{
    /// <summary>
    /// The suffixes of the data points of the attributes every device has (its COMMON service) and the times of the attributes of the others.
    /// </summary>
    public static class CommonDefinitions
    {
        public const string SpSuffix_Attribute_Activity_Timestamp = "SpSuffix_Attribute_Activity_Timestamp";
        public const string SpSuffix_Attribute_AmbientTemperature_Timestamp = "SpSuffix_Attribute_AmbientTemperature_Timestamp";
        public const string SpSuffix_Attribute_BatteryLevel = "SpSuffix_Attribute_BatteryLevel";
        public const string SpSuffix_Attribute_BatteryLevel_Timestamp = "SpSuffix_Attribute_BatteryLevel_Timestamp";
        public const string SpSuffix_Attribute_BatteryState = "SpSuffix_Attribute_BatteryState";
        public const string SpSuffix_Attribute_BatteryState_Timestamp = "SpSuffix_Attribute_BatteryState_Timestamp";
        public const string SpSuffix_Attribute_Duration_Timestamp = "SpSuffix_Attribute_Duration_Timestamp";
        public const string SpSuffix_Attribute_LastErrorCode_Timestamp = "SpSuffix_Attribute_LastErrorCode_Timestamp";
        public const string SpSuffix_Attribute_LightIntensity_Timestamp = "SpSuffix_Attribute_LightIntensity_Timestamp";
        public const string SpSuffix_Attribute_ModelType = "SpSuffix_Attribute_ModelType";
        public const string SpSuffix_Attribute_Name = "SpSuffix_Attribute_Name";
        public const string SpSuffix_Attribute_RfLinkLevel = "SpSuffix_Attribute_RfLinkLevel";
        public const string SpSuffix_Attribute_RfLinkLevel_Timestamp = "SpSuffix_Attribute_RfLinkLevel_Timestamp";
        public const string SpSuffix_Attribute_RfLinkState = "SpSuffix_Attribute_RfLinkState";
        public const string SpSuffix_Attribute_Serial = "SpSuffix_Attribute_Serial";
        public const string SpSuffix_Attribute_SoilHumidity_Timestamp = "SpSuffix_Attribute_SoilHumidity_Timestamp";
        public const string SpSuffix_Attribute_SoilTemperature_Timestamp = "SpSuffix_Attribute_SoilTemperature_Timestamp";
        public const string SpSuffix_Attribute_State_Timestamp = "SpSuffix_Attribute_State_Timestamp";
    }
}
