using System;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.Lutron
{
    /// <summary>
    /// The buttons and LEDs of a Lutron component, found by their ID as text.
    /// </summary>
    [Serializable]
    public class LutronDeviceComponentList : SharedPropertyCandidateDictionary<LutronDeviceComponent>
    {
        /// <summary>
        /// The component's connection, carried with the list for the editor.
        /// </summary>
        public ConnectionConfig Connection { get; set; }

        /// <summary>
        /// Names the editor does not give a new entry (the component's other shared properties).
        /// </summary>
        public StringList UnallowedNames { get; set; } = new StringList();
    }
}
