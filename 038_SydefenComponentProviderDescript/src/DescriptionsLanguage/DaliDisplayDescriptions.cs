namespace Sydefen.DescriptionsLanguage
{
    /// <summary>
    /// The texts of the descriptions that name their resources through this class
    /// (DaliDisplayDescriptions.PDRes): the display names and help texts of this assembly's PDRes resources.
    /// </summary>
    public static class DaliDisplayDescriptions
    {
        public class PDRes : Sydefen.ComponentProvider.Descriptions.PDRes
        {
        }
    }
}
