namespace Sydefen.ComponentProvider.Descriptions.DLMv2
{
    /// <summary>
    /// The OCPP component (007's OCPPComponent) as the load management's description names it:
    /// the names of the OCPP component's properties whose texts the load management's
    /// properties of the same name take.
    /// </summary>
    public static class OCPPComponent
    {
        public const string ActivateBackup = "ActivateBackup";
        public const string LimitAllStationsToMinimum = "LimitAllStationsToMinimum";
        public const string UseUserDefinedConnection = "UseUserDefinedConnection";
        public const string UserDefinedConnection = "UserDefinedConnection";
    }
}
