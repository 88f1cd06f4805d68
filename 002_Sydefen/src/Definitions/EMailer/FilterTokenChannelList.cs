using System;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.EMailer
{
    /// <summary>
    /// The emailer's filter token channels, by name.
    /// </summary>
    [Serializable]
    public class FilterTokenChannelList : SharedPropertyCandidateDictionary<FilterTokenChannel>
    {
        /// <summary>
        /// Names the channel editor does not give a new channel (the component's other shared
        /// properties).
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public Sydefen.Definitions.Common.StringList UnallowedNames { get; set; } = new Sydefen.Definitions.Common.StringList();

        /// <summary>
        /// Empties the buffers of every channel before a batch of fetched mails.
        /// </summary>
        public void ClearTempContent()
        {
            foreach (FilterTokenChannel channel in Values)
            {
                channel.TempMailsContent = string.Empty;
                channel.TempMailsFileAttachments = string.Empty;
            }
        }
    }
}
