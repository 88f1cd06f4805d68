namespace Sydefen.ComponentProvider.Descriptions.WagoPfc
{
    /// <summary>
    /// The component's type name and its controller type property's name as its descriptions name it (the component itself is 007's
    /// Sydefen.ComponentProvider.Components.WagoPfc.WagoPfcComponent, which this part does not reference).
    /// </summary>
    public static class WagoPfcComponent
    {
        public const string COMPONENT_TYPE_NAME = "WagoPfcComponent";
        public const string PROPERTY_CONTROLLER_TYPE = "ControllerType";
    }
}
