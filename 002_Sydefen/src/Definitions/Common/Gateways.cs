namespace Sydefen.Definitions.Common
{
    /// <summary>
    /// The gateways over which drivers hand values to each other (their DriverConnect shared
    /// properties). The drivers name them differently; those names are extra names of one value.
    /// </summary>
    public enum Gateways
    {
        CYTEZA,
        Cyteza = CYTEZA,
        DriverConnectCYTEZA = CYTEZA,

        Modbus,
        DriverConnectModbus = Modbus,

        MQTT,
        DriverConnectMqtt = MQTT,

        BacNetServer,
        BacnetServer = BacNetServer,

        BacNetClient,
        BacnetClient = BacNetClient
    }
}
