using System;

namespace Sydefen.Definitions.Info
{
    /// <summary>
    /// One stored configuration value of a component: its name, the type it has (type and assembly
    /// name) and the value as text.
    /// </summary>
    [Serializable]
    public class DBValuePacket
    {
        public string Name { get; set; } = string.Empty;

        public string Type { get; set; } = string.Empty;

        public string AssemblyName { get; set; } = string.Empty;

        public string Value { get; set; } = string.Empty;
    }
}
