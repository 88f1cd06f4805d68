namespace Sydefen.ComponentProvider.Components.Properties
{
    /// <summary>
    /// Resources of the components' assembly. DataK and DataS1 hold the key with which the CYTEZA
    /// component answers the bus SDK's unlock challenge; that resource is not in the tree, so both
    /// are empty and the unlock stays refused.
    /// </summary>
    internal static class Resources
    {
        internal static string DataK
        {
            get { return string.Empty; }
        }

        internal static string DataS1
        {
            get { return string.Empty; }
        }
    }
}
