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
    }
}
