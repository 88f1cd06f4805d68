using System;
using System.Collections.Generic;

namespace Sydefen.Definitions.SwitchText
{
    /// <summary>
    /// The preset texts of a switch text, keyed by their ID as text.
    /// </summary>
    [Serializable]
    public class TextChannelList : Dictionary<string, TextChannel>
    {
        /// <summary>
        /// Names the editor must not give to a text (kept by the editor's list form).
        /// </summary>
        public Sydefen.Definitions.Common.StringList UnallowedNames { get; set; } = new Sydefen.Definitions.Common.StringList();
    }
}
