using System;

namespace Sydefen.Definitions.CMS
{
    /// <summary>
    /// The types of a CMS channel's shared properties: currents, power and energy as numbers, the
    /// limit and overload signals as booleans, the channel's description as text; only the
    /// identify switch receives (a boolean).
    /// </summary>
    public static class CMSSPTypes
    {
        public static readonly Type CurrentTypeSending = typeof(double);
        public static readonly Type[] CurrentTypeReceiving = null;
        public static readonly Type LowerLimitExceededTypeSending = typeof(bool);
        public static readonly Type[] LowerLimitExceededTypeReceiving = null;
        public static readonly Type UpperLimitExceededTypeSending = typeof(bool);
        public static readonly Type[] UpperLimitExceededTypeReceiving = null;
        public static readonly Type LineOvercurrentTypeSending = typeof(bool);
        public static readonly Type[] LineOvercurrentTypeReceiving = null;
        public static readonly Type EstimatedPowerTypeSending = typeof(double);
        public static readonly Type[] EstimatedPowerTypeReceiving = null;
        public static readonly Type EnergyConsumptionTypeSending = typeof(double);
        public static readonly Type[] EnergyConsumptionTypeReceiving = null;
        public static readonly Type ChannelInfoTypeSending = typeof(string);
        public static readonly Type[] ChannelInfoTypeReceiving = null;
        public static readonly Type IdentifySensorTypeSending = typeof(bool);
        public static readonly Type[] IdentifySensorTypeReceiving = new Type[] { typeof(bool) };
        public static readonly Type CurrentTrmsTypeSending = typeof(double);
        public static readonly Type[] CurrentTrmsTypeReceiving = null;
        public static readonly Type CurrentAcTypeSending = typeof(double);
        public static readonly Type[] CurrentAcTypeReceiving = null;
        public static readonly Type CurrentDcTypeSending = typeof(double);
        public static readonly Type[] CurrentDcTypeReceiving = null;
        public static readonly Type MinCurrentTrmsTypeSending = typeof(double);
        public static readonly Type[] MinCurrentTrmsTypeReceiving = null;
        public static readonly Type MinCurrentAcTypeSending = typeof(double);
        public static readonly Type[] MinCurrentAcTypeReceiving = null;
        public static readonly Type MinCurrentDcTypeSending = typeof(double);
        public static readonly Type[] MinCurrentDcTypeReceiving = null;
        public static readonly Type MaxCurrentTrmsTypeSending = typeof(double);
        public static readonly Type[] MaxCurrentTrmsTypeReceiving = null;
        public static readonly Type MaxCurrentAcTypeSending = typeof(double);
        public static readonly Type[] MaxCurrentAcTypeReceiving = null;
        public static readonly Type MaxCurrentDcTypeSending = typeof(double);
        public static readonly Type[] MaxCurrentDcTypeReceiving = null;
        public static readonly Type HoldCurrentTrmsTypeSending = typeof(double);
        public static readonly Type[] HoldCurrentTrmsTypeReceiving = null;
        public static readonly Type HoldCurrentAcTypeSending = typeof(double);
        public static readonly Type[] HoldCurrentAcTypeReceiving = null;
        public static readonly Type HoldCurrentDcTypeSending = typeof(double);
        public static readonly Type[] HoldCurrentDcTypeReceiving = null;
    }
}
