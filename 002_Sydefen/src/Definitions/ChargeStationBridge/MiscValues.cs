namespace Sydefen.Definitions.ChargeStationBridge
{
    /// <summary>
    /// Fixed values of the charge station bridge messages.
    /// </summary>
    public static class MiscValues
    {
        /// <summary>
        /// Connector of a message about the whole station (OCPP's connector 0, the charge point
        /// itself): it reaches the bridges of every connector of the station.
        /// </summary>
        public const int ConnectorIndependendIDentifier = 0;
    }
}
