namespace Sydefen.Definitions
{
    /// <summary>
    /// Face a smiley shows, from very sad to very happy.
    /// </summary>
    public enum SmileComponentIndex
    {
        ExtremeSad,
        Sad,
        Happy,
        ExtremeHappy
    }
}
