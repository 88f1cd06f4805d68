using System;
using System.Collections.Generic;

namespace Sydefen.Definitions.Rights
{
    [Serializable]
    public class EiSUserGroupList : List<EiSUserGroup>
    {
    }
}
