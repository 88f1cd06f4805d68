namespace Sydefen.ComponentProvider.Components.Properties
{
    /// <summary>
    /// Resources of the components' assembly. DataK and DataS1 hold the key with which the CYTEZA
    /// component answers the bus SDK's unlock challenge; that resource is not in the tree, so both
    /// are empty and the unlock stays refused. DataS is the key with which the QR code component
    /// encrypts the passwords of its code; not in the tree either, so it is empty.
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

        internal static string DataS
        {
            get { return string.Empty; }
        }
    }
}
