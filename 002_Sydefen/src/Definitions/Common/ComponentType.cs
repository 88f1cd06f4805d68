namespace Sydefen.Definitions.Common
{
    /// <summary>
    /// The component whose users the user (ID tag) editor edits: the load management, whose
    /// stations are offered by their pseudo station IDs, or the OCPP component, whose charge
    /// points are offered by their station IDs. Each row of names is one value.
    /// </summary>
    public enum ComponentType
    {
        IDTagUsersCdpi,
        DLM_V2 = IDTagUsersCdpi,
        OCPPUsers,
        OCPP_Server = OCPPUsers,
    }
}
