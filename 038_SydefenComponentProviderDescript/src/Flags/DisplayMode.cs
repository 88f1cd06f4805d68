using Sydefen.Definitions;

namespace Sydefen.ComponentProvider.Descriptions
{
    /// <summary>
    /// Flags of a property description under the names the MQTT broker's descriptions give them; the
    /// values are those of Sydefen.Definitions.PropertyFlags: Design shows the property as usual (no
    /// flag), FullWidth marks the component's main list (its channels), which the editor opens over
    /// the whole width.
    /// </summary>
    public enum DisplayMode : ushort
    {
        Design = PropertyFlags.None,
        FullWidth = PropertyFlags.DefaultEditor
    }
}
