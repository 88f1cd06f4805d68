namespace Sydefen.Definitions.GardenaNew
{
    /// <summary>
    /// The suffixes of the data points of the attributes of a sensor.
    /// </summary>
    public static class SensorDefinitions
    {
        public const string SpSuffix_Attribute_AmbientTemperature = "SpSuffix_Attribute_AmbientTemperature";
        public const string SpSuffix_Attribute_AmbientTemperature_Timestamp = "SpSuffix_Attribute_AmbientTemperature_Timestamp";
        public const string SpSuffix_Attribute_LightIntensity = "SpSuffix_Attribute_LightIntensity";
        public const string SpSuffix_Attribute_LightIntensity_Timestamp = "SpSuffix_Attribute_LightIntensity_Timestamp";
        public const string SpSuffix_Attribute_SoilHumidity = "SpSuffix_Attribute_SoilHumidity";
        public const string SpSuffix_Attribute_SoilHumidity_Timestamp = "SpSuffix_Attribute_SoilHumidity_Timestamp";
        public const string SpSuffix_Attribute_SoilTemperature = "SpSuffix_Attribute_SoilTemperature";
        public const string SpSuffix_Attribute_SoilTemperature_Timestamp = "SpSuffix_Attribute_SoilTemperature_Timestamp";
    }
}
