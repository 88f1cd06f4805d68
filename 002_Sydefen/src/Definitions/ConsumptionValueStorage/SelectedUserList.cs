using System;
using System.Collections.Generic;

namespace Sydefen.Definitions.ConsumptionValueStorage
{
    /// <summary>
    /// Users picked for a channel or message.
    /// </summary>
    [Serializable]
    public class SelectedUserList : List<SelectedUser>
    {
    }
}
