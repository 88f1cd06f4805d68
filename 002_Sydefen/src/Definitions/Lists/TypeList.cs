using System;
using System.Collections.Generic;

namespace Sydefen.Definitions.Lists
{
    [Serializable]
    public class TypeList : List<Type>
    {
    }
}
