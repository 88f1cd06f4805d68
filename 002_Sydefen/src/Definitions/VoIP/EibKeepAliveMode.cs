namespace Sydefen.Definitions.VoIP
{
    /// <summary>
    /// How a door phone's SIP line keeps its registration alive. The values follow the
    /// softphone's keep-alive modes (none, registration refresh, OPTIONS requests); the editor's
    /// two forms and the settings window name the same choices differently.
    /// </summary>
    public enum EibKeepAliveMode
    {
        None = 0,
        UpdMessages = 1,
        Update = UpdMessages,
        Auto = UpdMessages,
        Option = 2,
        Request = Option
    }
}
