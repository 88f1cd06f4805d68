/*
 * Request that can narrow the installed certificate ids by a collection of certificate uses.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Sydefen.ComponentUtils.OCPP.V201
{
    public class GetInstalledCertificateIdsRequest : Core.RequestBase<GetInstalledCertificateIdsRequest>
    {
        [JsonProperty("customData", Required = Required.Default)]
        public CustomData CustomData { get; }

        /// <summary>
        /// The C# name differs from its JSON key "certificateType". A null collection is left out
        /// of the output.
        /// </summary>
        [JsonProperty("certificateType", NullValueHandling = NullValueHandling.Ignore)]
        public ICollection<GetCertificateIdUse> Certificate { get; set; }
    }
}
