using System;

namespace Sydefen.Definitions.Property
{
    /// <summary>
    /// A property as the serializer set of the server start names it. No file reads or writes a
    /// member of it, so it holds none.
    /// </summary>
    [Serializable]
    public class SydefenProperty
    {
    }
}
