/*
 * Newtonsoft model of the error body returned when a command is not accepted. ControlRequest fills
 * it from any reply whose status is neither 200 nor 202. FromJson deserializes with the shared
 * Converter.Settings.
 */
namespace Sydefen.ComponentUtils.GardenaNew.CommandErrorResponse
{
    using System;

    using Newtonsoft.Json;
    using Newtonsoft.Json.Converters;

    public partial class CommandErrorResponse
    {
        /// <summary>
        /// A JSON null here is skipped, so Errors can be null; callers must null-check it before
        /// iterating.
        /// </summary>
        [JsonProperty("errors", NullValueHandling = NullValueHandling.Ignore)]
        public Data[] Errors { get; set; }
    }

    public partial class Data
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        /// <summary>
        /// Read from the body as a number.
        /// </summary>
        [JsonProperty("status")]
        public long Status { get; set; }

        [JsonProperty("code")]
        public string Code { get; set; }

        [JsonProperty("title")]
        public string Title { get; set; }
    }

    public partial class CommandErrorResponse
    {
        public static CommandErrorResponse FromJson(string json) => JsonConvert.DeserializeObject<CommandErrorResponse>(json, Converter.Settings);
    }   
}
