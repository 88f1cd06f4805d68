namespace Sydefen.ComponentProvider.Descriptions
{
    /// <summary>
    /// Names of component types as the descriptions and their editor keys ("Type.Property") give them.
    /// </summary>
    public static class ComponentTypeConstants
    {
        public const string FileLoggerComponent = "FileLoggerComponent";
        public const string ModbusTcpComponent = "ModbusTcpComponent";
        public const string NestedListComponent = "NestedListComponent";
        public const string OpcUaClientComponent = "OpcUaClientComponent";
    }
}
