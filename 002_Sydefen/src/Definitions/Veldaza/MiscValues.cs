namespace Sydefen.Definitions.Veldaza
{
    /// <summary>
    /// Bounds of the Veldaza component's settings: the port of its REST server and the minutes
    /// after which an unused session token is dropped.
    /// </summary>
    public static class MiscValues
    {
        public const int PortMin = 1;
        public const int PortMax = 65535;
        public const int TokenInvalidationTimeMin = 1;
        public const int TokenInvalidationTimeMax = 60;
    }
}
