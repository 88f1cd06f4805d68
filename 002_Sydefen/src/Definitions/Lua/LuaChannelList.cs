using System;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.Lua
{
    /// <summary>
    /// The channels of the script component, by the number as text, in the order they were
    /// added.
    /// </summary>
    [Serializable]
    public class LuaChannelList : SharedPropertyCandidateDictionary<LuaChannel>
    {
        /// <summary>
        /// Names the editor must not give to a channel (names of the component's other properties).
        /// </summary>
        public StringList UnallowedNames { get; set; } = new StringList();
    }
}
