/*
 * JSON model for the reply to queueing a downlink. It holds only the frame counter from the 'fCnt'
 * field, with FromJson and ToJson helpers that use this namespace's settings.
 */
using System;

using System.Globalization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Sydefen.ComponentUtils.Chirp.QueueResponse
{
	public class QueueResponse
    {
        [JsonProperty("fCnt")]
        public long FCnt { get; set; }

		public static QueueResponse FromJson(string json) => JsonConvert.DeserializeObject<QueueResponse>(json, Converter.Settings);
	}

    public static class Serialize
    {
        public static string ToJson(this QueueResponse self) => JsonConvert.SerializeObject(self, Converter.Settings);
    }

    internal static class Converter
    {
        /// <summary>
        /// Metadata keys are not read as metadata, and date strings go to the ISO converter, which
        /// assumes UTC when no offset is given.
        /// </summary>
        public static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            MetadataPropertyHandling = MetadataPropertyHandling.Ignore,
            DateParseHandling = DateParseHandling.None,
            Converters =
            {
                new IsoDateTimeConverter { DateTimeStyles = DateTimeStyles.AssumeUniversal }
            },
        };
    }
}
