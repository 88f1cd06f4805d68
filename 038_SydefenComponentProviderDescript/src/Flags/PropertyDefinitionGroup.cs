using Sydefen.Definitions;

namespace Sydefen.ComponentProvider.Descriptions
{
    /// <summary>
    /// Flags of a property description under the names the descriptions of ModbusTcp, FileLogger, OpcUaClient and NestedList give them;
    /// the values are those of Sydefen.Definitions.PropertyFlags.
    /// </summary>
    public enum PropertyDefinitionGroup : ushort
    {
        Settings = PropertyFlags.None,
        /// <summary>
        /// With Settings: the channel list.
        /// </summary>
        StartParameter = PropertyFlags.RefreshProperties | PropertyFlags.DefaultEditor,
        Behavior = PropertyFlags.None,
        StatusObject = PropertyFlags.None,
        Look = PropertyFlags.None,
        RuntimeParameter = PropertyFlags.None
    }
}
