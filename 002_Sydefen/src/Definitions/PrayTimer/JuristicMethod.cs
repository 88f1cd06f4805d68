namespace Sydefen.Definitions.PrayTimer
{
    /// <summary>
    /// How Asr is computed: Standard (Shafi'i: a shadow as long as the object) or Hanafi (twice
    /// as long).
    /// </summary>
    public enum JuristicMethod
    {
        Standard = 0,
        Hanafi = 1
    }
}
