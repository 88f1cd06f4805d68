namespace Sydefen.ComponentUtils.Chirp.ApplicationsResponse
{
    using Newtonsoft.Json;

    /// <summary>
    /// One entry of the server's list of applications.
    /// </summary>
    public partial class Result
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }
    }
}
