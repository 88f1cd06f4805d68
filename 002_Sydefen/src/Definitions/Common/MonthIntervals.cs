namespace Sydefen.Definitions.Common
{
    /// <summary>
    /// How often a summary is mailed: for each month, quarter, half year or year that closed
    /// (sent in the month after), weekly or not at all. The editor and the components name them
    /// their own way; each row of names is one value.
    /// </summary>
    public enum MonthIntervals
    {
        Month,
        Monthly = Month,
        SingleMonth = Month,
        Quarter,
        Quaterly = Quarter,
        MonthQuarter = Quarter,
        HalfYear,
        Halyearly = HalfYear,
        MonthHalfYear = HalfYear,
        Year,
        Yearly = Year,
        MonthYear = Year,
        Weekly,
        DontSend,
    }
}
