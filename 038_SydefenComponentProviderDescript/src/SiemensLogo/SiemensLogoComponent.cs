namespace Sydefen.ComponentProvider.Descriptions.SiemensLogo
{
    /// <summary>
    /// The component's type name as its descriptions name it (the component itself is 007's
    /// Sydefen.ComponentProvider.Components.SiemensLogo.SiemensLogoComponent, which this part does not reference).
    /// </summary>
    public static class SiemensLogoComponent
    {
        public const string COMPONENT_TYPE_NAME = "SiemensLogoComponent";
    }
}
