namespace Sydefen.Definitions.Fidelio
{
    /// <summary>
    /// Telephone class of service of a room (the FIAS CS field: 0 barred, 1 local, 2 national,
    /// 3 no restriction).
    /// </summary>
    public enum ClassOfService
    {
        Barred = 0,
        Local = 1,
        Nationwide = 2,
        NoRestrictions = 3
    }
}
