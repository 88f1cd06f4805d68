using System;

namespace Sydefen.Definitions.AlarmClock
{
    /// <summary>
    /// What an alarm clock output's offset and active time shared properties send and receive:
    /// minutes as a whole number, set from any number.
    /// </summary>
    public static class AlarmClockSPTypes
    {
        private static readonly Type[] Number = new Type[] { typeof(int), typeof(long), typeof(uint), typeof(short), typeof(byte), typeof(double), typeof(float), typeof(decimal) };

        public static readonly Type TimeOffsetTypeSending = typeof(int);
        public static readonly Type[] TimeOffsetTypeReceiving = Number;
        public static readonly Type ActiveTimeTypeSending = typeof(int);
        public static readonly Type[] ActiveTimeTypeReceiving = Number;
    }
}
