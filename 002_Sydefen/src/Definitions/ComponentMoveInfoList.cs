using System;
using System.Collections.Generic;

namespace Sydefen.Definitions
{
    [Serializable]
    public class ComponentMoveInfoList : List<ComponentMoveInfo>
    {
    }
}
