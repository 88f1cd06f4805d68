using System;
using System.Collections.Generic;

namespace Sydefen.Definitions.Constants
{
    [Serializable]
    public class ComponentMoveInfoList : List<ComponentMoveInfo>
    {
    }
}
