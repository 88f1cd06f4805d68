using Sydefen.Component.Definitions;

namespace Sydefen.ComponentProvider.Components.Properties
{
    /// <summary>
    /// The flags of a component property by how it is shown and kept (the OCPP component registers
    /// its settings with them): Default is a setting of the property grid, stored with the project.
    /// </summary>
    public static class PropertyFlagDefaultnessType
    {
        public const ushort Default = SydefenComponent.PropertyBrowsable.browsable;
    }
}
