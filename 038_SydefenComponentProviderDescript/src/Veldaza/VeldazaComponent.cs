namespace Sydefen.ComponentProvider.Descriptions.Veldaza
{
    /// <summary>
    /// The component's type name and its device list's property name as its descriptions and
    /// editor infos name them (the component itself is 007's
    /// Sydefen.ComponentProvider.Components.Veldaza.VeldazaComponent, which this part does not reference).
    /// </summary>
    public static class VeldazaComponent
    {
        public const string COMPONENT_TYPE_NAME = "VeldazaComponent";
        public const string PROPERTY_DEVICES = "Devices";
    }
}
