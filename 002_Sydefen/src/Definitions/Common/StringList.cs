using System;
using System.Collections.Generic;

namespace Sydefen.Definitions.Common
{
    /// <summary>
    /// List of strings, as a named type for the serializers.
    /// </summary>
    [Serializable]
    public class StringList : List<string>, IStringList
    {
    }
}
