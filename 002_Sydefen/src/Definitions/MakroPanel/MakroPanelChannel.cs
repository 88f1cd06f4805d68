using System;
using Sydefen.Definitions.HttpListener;

namespace Sydefen.Definitions.MakroPanel
{
    /// <summary>
    /// A channel of the macro panel: a shared property between the panel on the client and the nets.
    /// It has the members and rules of the HTTP listener's channel (number, name, direction, old direction).
    /// </summary>
    [Serializable]
    public class MakroPanelChannel : HttpServiceChannel
    {
    }
}
