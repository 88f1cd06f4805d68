namespace Sydefen.ComponentUtils.Feig
{
    /// <summary>
    /// Values are powers of two, so they combine bitwise. For example, Led | Relais is 5.
    /// </summary>
    public enum OutputTypes : byte
    {
        Led = 1,
        Buzzer = 2,
        Relais = 4,
        // the access component's names of the same kinds
        DigitalExternalLEDOrBuzzer = Led,
        SignalBeep = Buzzer,
        TemporarelyCodeLockRelay1 = Relais,
    }
}
