namespace Sydefen.ComponentUtils.Chirp.OrganizationsResponse
{
    using Newtonsoft.Json;

    /// <summary>
    /// One entry of the server's list of organizations.
    /// </summary>
    public partial class Result
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("displayName")]
        public string DisplayName { get; set; }
    }
}
