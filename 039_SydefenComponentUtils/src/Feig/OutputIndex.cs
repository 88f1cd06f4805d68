namespace Sydefen.ComponentUtils.Feig
{
    /// <summary>
    /// LedGreen, Buzzer and Relais all equal 1. A switch cannot list them as separate cases, and
    /// ToString may return any of the three names.
    /// </summary>
    public enum OutputIndex : byte
    {
        LedGreen = 1,
        LedBlue = 2,
        LEdRed = 3,
        Buzzer = 1,
        Relais = 1,
        // the access component's names of the same outputs
        Default = 1,
        Light3 = 3,
    }
}
