namespace Sydefen.Definitions.ClientController
{
    /// <summary>
    /// What the client controller makes the clients do with their screens.
    /// </summary>
    public enum ClientControllerAction
    {
        None,
        MonitorOff,
        MonitorOn,
        ScreenSaverOn,
        ScreenSaverOff
    }
}
