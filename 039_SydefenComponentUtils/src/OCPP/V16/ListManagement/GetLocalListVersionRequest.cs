namespace Sydefen.ComponentUtils.OCPP.V16.ListManagement
{
    using global::Newtonsoft.Json;

    /// <summary>Asks for the version of the local authorization list. Has no fields.</summary>
    public class GetLocalListVersionRequest : RequestBase<GetLocalListVersionRequest>
    {
    }
}
