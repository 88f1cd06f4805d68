using System;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.SMS
{
    /// <summary>
    /// The channels of the SMS component, by their ID as text; it carries the recipients for its
    /// editor.
    /// </summary>
    [Serializable]
    public class SMSChannelList : SharedPropertyCandidateDictionary<SMSChannel>
    {
        public RecipientList Recipients { get; set; } = new RecipientList();
    }
}
