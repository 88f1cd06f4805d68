/*
 * Empty reply to MeterValuesRequest that only pairs the request and a Result through ResponseBase;
 * it can also be built empty.
 */
namespace Sydefen.ComponentUtils.OCPP.V16.Core
{
    using global::System.Collections.Generic;
    using global::Newtonsoft.Json;
    using global::Newtonsoft.Json.Converters;

    public class MeterValuesResponse : ResponseBase<MeterValuesRequest, MeterValuesResponse>
    {
        public MeterValuesResponse(MeterValuesRequest request, Result result) : base(request, result)
        {
        }

        public MeterValuesResponse()
        {
        }
    }
}
