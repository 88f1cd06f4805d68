namespace Sydefen.DescriptionsLanguage
{
    /// <summary>
    /// The texts of the PBX component's descriptions (PBXDescriptions.PDRes): the display names and
    /// help texts of this assembly's PDRes resources.
    /// </summary>
    public static class PBXDescriptions
    {
        public class PDRes : Sydefen.ComponentProvider.Descriptions.PDRes
        {
        }
    }
}
