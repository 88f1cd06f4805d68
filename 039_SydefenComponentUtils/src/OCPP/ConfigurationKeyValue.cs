namespace Sydefen.ComponentUtils.OCPP
{
    /// <summary>
    /// One key of a station's configuration as ChargePoint.GetConfiguration returns it.
    /// </summary>
    public class ConfigurationKeyValue
    {
        public string Key { get; set; } = "";

        public string Value { get; set; } = "";

        public bool ReadOnly { get; set; }
    }
}
