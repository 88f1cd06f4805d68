namespace Sydefen.Definitions.CanBus
{
    /// <summary>
    /// The CAN interface driver.
    /// </summary>
    public enum Driver
    {
        Ixxat,
        Sontheim
    }
}
