namespace Sydefen.Definitions.EnOcean
{
    /// <summary>
    /// Main types of an EnOcean equipment profile (EEP), by the telegram type (RORG) the EEP
    /// begins with: RPS (F6), the rocker switches' telegrams, which the trimmer names Switch.
    /// </summary>
    public enum EepMainTypes
    {
        RPS,
        Switch = RPS
    }
}
