using System;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.SMS
{
    /// <summary>
    /// The recipients of the SMS component, by their ID as text; it carries the modem's settings
    /// for its editor.
    /// </summary>
    [Serializable]
    public class RecipientList : SharedPropertyCandidateDictionary<Recipient>
    {
        public Configuration ServiceConfig { get; set; } = new Configuration();
    }
}
