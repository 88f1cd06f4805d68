namespace Sydefen.ComponentUtils.OPC
{
    /// <summary>
    /// Settings the OPC UA clients of one process share: once a connection accepts any server
    /// certificate, the shared engine of every client in the process does.
    /// </summary>
    public static class GlobalSettings
    {
        public static bool AcceptAllCertificates { get; set; }
    }
}
