using System;

namespace Sydefen.Definitions.Calendar
{
    /// <summary>
    /// What the calendar outputs' offset shared properties send and receive: the offset as a
    /// whole number, set from any number.
    /// </summary>
    public static class CalendarSPTypes
    {
        public static readonly Type OffsetTypeSending = typeof(int);
        public static readonly Type[] OffsetTypeReceiving = new Type[] { typeof(int), typeof(long), typeof(uint), typeof(short), typeof(byte), typeof(double), typeof(float), typeof(decimal) };
    }
}
