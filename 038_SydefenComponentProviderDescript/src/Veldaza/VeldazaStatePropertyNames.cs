namespace Sydefen.ComponentProvider.Descriptions.Veldaza
{
    /// <summary>
    /// Names of the Veldaza component's shared properties that are switched from outside.
    /// </summary>
    public static class VeldazaStatePropertyNames
    {
        public const string DriverOnOff = "SpDriverOnOff";
    }
}
