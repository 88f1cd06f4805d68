namespace Sydefen.Definitions.RestClient
{
    /// <summary>
    /// The kinds of the REST client's per-channel shared properties, as the parts of their names
    /// (each the same text as its own name, which the component also writes out).
    /// </summary>
    public static class SharedPropertyNames
    {
        public const string SpNameSuffixTriggerEndpoint = "SpNameSuffixTriggerEndpoint";
        public const string SpNameSuffixResponse = "SpNameSuffixResponse";
        public const string SpNameSuffixResponseCode = "SpNameSuffixResponseCode";
        public const string SpNameSuffixJson = "SpNameSuffixJson";
        public const string SpNameFolderParameterFields = "SpNameFolderParameterFields";
        public const string SpNameFolderResponseFields = "SpNameFolderResponseFields";
    }
}
