using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Sydefen.Definitions.Dali
{
    /// <summary>
    /// The DALI devices of a DALI component.
    /// </summary>
    [Serializable]
    public class DaliChannelList : List<DaliChannel>
    {
    }
}
