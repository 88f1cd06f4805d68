/*
 * Reply to the local list version query, carrying a required version number and optional
 * customData.
 */
using Newtonsoft.Json;

namespace Sydefen.ComponentUtils.OCPP.V201
{
    public class GetLocalListVersionResponse : Core.ResponseBase<GetLocalListVersionRequest, GetLocalListVersionResponse>
    {
        [JsonProperty("customData", Required = Required.Default)]
        public CustomData CustomData { get; }

        /// <summary>
        /// Required.Always means a reply read without this key throws. An unset value is written as
        /// 0.
        /// </summary>
        [JsonProperty("versionNumber", Required = Required.Always)]
        public int VersionNumber { get; set; }
    
        public GetLocalListVersionResponse(GetLocalListVersionRequest request, Core.Result result) : base(request, result) { }
    }
}
