namespace Sydefen.Definitions.WagoPfc
{
    /// <summary>
    /// The controller the WAGO PFC component talks to: a PFC100 or PFC200 (whose register map the
    /// channel list editor lays out), a WAGO controller of another kind, or a plain Modbus device.
    /// </summary>
    public enum ControllerType
    {
        PFC100,
        PFC200,
        Wago,
        Modbus
    }
}
