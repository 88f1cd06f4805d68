namespace Sydefen.ComponentUtils.OCPP.V16.Core
{
    using global::Newtonsoft.Json;

    /// <summary>Clears the authorization cache of the charge point. Has no fields.</summary>
    public class ClearCacheRequest : RequestBase<ClearCacheRequest>
    {
    }
}
