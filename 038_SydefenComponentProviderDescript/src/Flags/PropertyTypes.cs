using Sydefen.Definitions;

namespace Sydefen.ComponentProvider.Descriptions
{
    /// <summary>
    /// Flags of a property description under the names the descriptions of OpcDaClient, MaximumMonitor and IRTrans give them;
    /// the values are those of Sydefen.Definitions.PropertyFlags.
    /// </summary>
    public enum PropertyTypes : ushort
    {
        PropertyCanBeShared = PropertyFlags.RefreshProperties,
        /// <summary>
        /// With PropertyCanBeShared: the channel list.
        /// </summary>
        ListOrderInsertInFrontIsPossible = PropertyFlags.DefaultEditor,
        ToInnerDllModel = PropertyFlags.RefreshProperties
    }
}
