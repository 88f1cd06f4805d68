namespace Sydefen.Definitions.PrayTimer
{
    /// <summary>
    /// The convention of the twilight angles for Fajr and Isha (numbered as PrayTime.setCalcMethod
    /// takes them; 6 is the calculator's own custom set).
    /// </summary>
    public enum CalculationMethod
    {
        Jafari = 0,
        Karachi = 1,
        Isna = 2,
        MuslimWorldLeague = 3,
        Makkah = 4,
        Egypt = 5,
        Tehran = 7
    }
}
