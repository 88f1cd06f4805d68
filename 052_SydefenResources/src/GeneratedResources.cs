namespace Sydefen.Resources
{
    /// <summary>
    /// Imported with "using static" by 027's Lutron connection, which uses none of its members.
    /// </summary>
    public static class GeneratedResources
    {
    }
}
