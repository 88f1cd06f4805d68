namespace Sydefen.ComponentProvider.Descriptions.Ressources
{
    /// <summary>
    /// The texts the PowerShade descriptions name under this name: this assembly's PDRes
    /// resources.
    /// </summary>
    public class PropertyDescriptionResources : Sydefen.ComponentProvider.Descriptions.PDRes
    {
    }
}
