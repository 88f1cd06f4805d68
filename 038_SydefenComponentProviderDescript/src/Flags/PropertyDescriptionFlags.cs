using Sydefen.Definitions;

namespace Sydefen.ComponentProvider.Descriptions
{
    /// <summary>
    /// Flags of a property description under the names the descriptions of Panel, Picture, SwitchPage, StartProgram, LightScene, MqttClient, Multiconverter, the Modbus ones and PowerShade give them;
    /// the values are those of Sydefen.Definitions.PropertyFlags.
    /// </summary>
    public enum PropertyDescriptionFlags : ushort
    {
        None = PropertyFlags.None,
        Hidden = PropertyFlags.Hidden,
        RefreshProperties = PropertyFlags.RefreshProperties,
        /// <summary>
        /// A channel list.
        /// </summary>
        CollectionEditor = PropertyFlags.DefaultEditor,
        /// <summary>
        /// With CollectionEditor: the channel list.
        /// </summary>
        ResizableEditor = PropertyFlags.RefreshProperties,
        /// <summary>
        /// The lists edited in a form.
        /// </summary>
        ExternalEditor = PropertyFlags.RefreshProperties,
        /// <summary>
        /// With ExternalEditor: the channel list.
        /// </summary>
        Exportable = PropertyFlags.DefaultEditor,
        /// <summary>
        /// As MakroPanel gives its password (64).
        /// </summary>
        Password = 0x40,
        CodeEditor = PropertyFlags.None,
        PageSelection = PropertyFlags.None,
        SecurityRelevant = PropertyFlags.None
    }
}
