namespace Sydefen.ComponentProvider.Descriptions.Properties
{
    /// <summary>
    /// The flags of a property description without any flag, as the descriptions of MqttBridge,
    /// Torrito, Upnp, LightwareMx2, TTNv2, RemoteTerminal and TeslaEnergy name them.
    /// </summary>
    public static class PropertyDescription
    {
        public const ushort AttributeNone = 0;

        /// <summary>
        /// The same, as the energy counter and the circular gauge name it.
        /// </summary>
        public const ushort NONE_FLAGS = AttributeNone;

        /// <summary>
        /// The flags as the BACnet server's descriptions name them: edited in its own editor field,
        /// and a change makes the editors of the dependent properties refresh their state.
        /// </summary>
        public enum TypePropertyDescription : ushort
        {
            EditField = Sydefen.Definitions.PropertyFlags.DefaultEditor,
            RecalculateDependentEditorStatus = Sydefen.Definitions.PropertyFlags.RefreshProperties
        }
    }
}
