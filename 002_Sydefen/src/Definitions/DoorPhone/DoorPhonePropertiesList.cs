using System;
using System.Collections.Generic;

namespace Sydefen.Definitions.DoorPhone
{
    /// <summary>
    /// The door stations of a door phone.
    /// </summary>
    [Serializable]
    public class DoorPhonePropertiesList : List<DoorPhoneProperties>
    {
    }
}
