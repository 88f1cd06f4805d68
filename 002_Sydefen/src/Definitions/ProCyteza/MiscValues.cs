namespace Sydefen.Definitions.ProCyteza
{
    /// <summary>
    /// Bounds of the ProCyteza component's settings: the port of its REST server and the minutes
    /// of the token setting.
    /// </summary>
    public static class MiscValues
    {
        public const int PortMin = 1;
        public const int PortMax = 65535;
        public const int TokenInvalidationTimeMin = 1;
        public const int TokenInvalidationTimeMax = 60;
    }
}
