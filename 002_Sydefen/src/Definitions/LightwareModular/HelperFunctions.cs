namespace Sydefen.Definitions.LightwareModular
{
    /// <summary>
    /// Names of the Lightware modular component's data points: an output's (input's) data points
    /// lie in the outputs' (inputs') folder under the device's name, then the selection part and
    /// the peer device where there is one, then the kind of data point where there is one; the
    /// parts in angle brackets are translated for display. A device's name alone names its
    /// connection state.
    /// </summary>
    public static class HelperFunctions
    {
        public const string SuffixConnected = "<Connected>";
        public const string SuffixSelectInput = "<SelectInput>";
        public const string SuffixSelectOutput = "<SelectOutput>";
        public const string SuffixDirectSelect = "<DirectSelect>";
        public const string SuffixSelectedChannel = "<SelectedChannel>";
        public const string SpSuffixIsSelected = "<SpSuffixIsSelected>";

        public static string GetOutputCentricSpName(string deviceName)
        {
            return GetOutputCentricSpName(deviceName, null, null, SuffixConnected);
        }

        public static string GetOutputCentricSpName(string deviceName, string partialName, string peerName, string suffix = null)
        {
            return GetSpName("<Outputs>", deviceName, partialName, peerName, suffix);
        }

        public static string GetInputCentricSpName(string deviceName)
        {
            return GetInputCentricSpName(deviceName, null, null, SuffixConnected);
        }

        public static string GetInputCentricSpName(string deviceName, string partialName, string peerName, string suffix = null)
        {
            return GetSpName("<Inputs>", deviceName, partialName, peerName, suffix);
        }

        private static string GetSpName(string folder, string deviceName, string partialName, string peerName, string suffix)
        {
            string name = folder + "#" + deviceName;
            foreach (string part in new string[] { partialName, peerName, suffix })
            {
                if (!string.IsNullOrEmpty(part))
                {
                    name += "#" + part;
                }
            }
            return name;
        }
    }
}
