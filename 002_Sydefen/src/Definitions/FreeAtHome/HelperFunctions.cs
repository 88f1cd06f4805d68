namespace Sydefen.Definitions.FreeAtHome
{
    /// <summary>
    /// Names of free@home entries in the channel editor.
    /// </summary>
    public static class HelperFunctions
    {
        /// <summary>
        /// The name of an input's or output's datapoint by its pairing ID ("" for another kind of
        /// entry or a pairing ID without a name).
        /// </summary>
        public static string GetTypeString(ChannelType channelType, int pairingId)
        {
            string name;
            if ((channelType == ChannelType.Input || channelType == ChannelType.Output)
                && MiscValues.PairingIdNames.TryGetValue((PairingIds)pairingId, out name))
            {
                return name;
            }
            return "";
        }
    }
}
