using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Sydefen.ComponentUtils.HomeConnect
{
    /// <summary>
    /// The JSON settings of the Home Connect responses written beside the given ones: values of a
    /// key (bool, number or text) read by the status response's converter, dates as text.
    /// </summary>
    internal static class ResponseSettings
    {
        public static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            MetadataPropertyHandling = MetadataPropertyHandling.Ignore,
            DateParseHandling = DateParseHandling.None,
            Converters =
            {
                StatusResponse.ValueConverter.Singleton,
                new IsoDateTimeConverter { DateTimeStyles = System.Globalization.DateTimeStyles.AssumeUniversal }
            }
        };
    }
}
