/*
 * Maps the reply of the socket-creation request, a data element holding id, type and attributes
 * with a socket URL and validity. Only data.attributes.url is used to open the socket.
 */
using System;

using System.Globalization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Sydefen.ComponentUtils.Husqvarna.WebSocketResponse
{
    public class WebSocketResponse
    {
        [JsonProperty( "data" )]
        public Data Data { get; set; }

        /// <summary>
        /// Functions treats a result whose Data is null as failure, so a missing data element never
        /// reaches the URL lookup.
        /// </summary>
        public static WebSocketResponse FromJson( string json ) => JsonConvert.DeserializeObject<WebSocketResponse>( json, Converter.Settings );
    }

    public class Data
    {
        [JsonProperty( "id" )]
        public Guid Id { get; set; }

        [JsonProperty( "type" )]
        public string Type { get; set; }

        [JsonProperty( "attributes" )]
        public Attributes Attributes { get; set; }
    }

    public class Attributes
    {
        [JsonProperty( "validity" )]
        public long Validity { get; set; }

        [JsonProperty( "url" )]
        public string Url { get; set; }
    }

    public static class Serialize
    {
        public static string ToJson( this WebSocketResponse self ) => JsonConvert.SerializeObject( self, Converter.Settings );
    }

    internal static class Converter
    {
        /// <summary>
        /// These settings match the token model's: metadata properties are not given special
        /// meaning and date-like strings are not parsed.
        /// </summary>
        public static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            MetadataPropertyHandling = MetadataPropertyHandling.Ignore,
            DateParseHandling = DateParseHandling.None,
            Converters =
            {
                new IsoDateTimeConverter { DateTimeStyles = DateTimeStyles.AssumeUniversal }
            }
        };
    }
}
