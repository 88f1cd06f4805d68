namespace Sydefen.Definitions.OCPP
{
    /// <summary>
    /// How the maximum current of a charge point is sent to it: as a charging profile of one of
    /// the kinds, or kept and controlled by the server.
    /// </summary>
    public enum MaxCurrentProfileType
    {
        None,
        Absolute,
        EqualDistributed,
        SydefenControlled,
        TxProfile,
        TxDefaultProfileSimulateReadyState,
        ChargePointMaxProfilePurpose,
        IdAndDefaultId,
    }
}
