using System;
using System.Collections.Generic;

namespace Sydefen.Definitions.EisTouchLightBar
{
    /// <summary>
    /// Names of the client machines (touch panels) a component can address.
    /// </summary>
    [Serializable]
    public class EisTouchMachineList : List<string>
    {
    }
}
