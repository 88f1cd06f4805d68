using System;

namespace Sydefen.Definitions.EnergyCounter
{
    /// <summary>
    /// What the energy counter's shared properties send and receive: measured currents, power and
    /// cos phi are numbers in and out, the other results numbers, flags or texts out, the resets
    /// flags in.
    /// </summary>
    public static class SPTypes
    {
        private static readonly Type[] Number = new Type[] { typeof(double), typeof(float), typeof(int), typeof(long), typeof(decimal) };
        private static readonly Type[] Flag = new Type[] { typeof(bool) };

        public static readonly Type CurrentTypeSending = typeof(double);
        public static readonly Type[] CurrentTypeReceiving = Number;
        public static readonly Type EstimatedPowerTypeSending = typeof(double);
        public static readonly Type[] EstimatedPowerTypeReceiving = Number;
        public static readonly Type CosPhiTypeSending = typeof(double);
        public static readonly Type[] CosPhiTypeReceiving = Number;

        public static readonly Type MaxCurrentTypeSending = typeof(double);
        public static readonly Type[] MaxCurrentTypeReceiving = null;
        public static readonly Type AvgCurrentTypeSending = typeof(double);
        public static readonly Type[] AvgCurrentTypeReceiving = null;
        public static readonly Type MaxPowerTypeSending = typeof(double);
        public static readonly Type[] MaxPowerTypeReceiving = null;
        public static readonly Type AvgPowerTypeSending = typeof(double);
        public static readonly Type[] AvgPowerTypeReceiving = null;
        public static readonly Type EnergyConsumptionTypeSending = typeof(double);
        public static readonly Type[] EnergyConsumptionTypeReceiving = null;

        public static readonly Type LowerCurrentLimitExceededTypeSending = typeof(bool);
        public static readonly Type[] LowerCurrentLimitExceededTypeReceiving = null;
        public static readonly Type UpperCurrentLimitExceededTypeSending = typeof(bool);
        public static readonly Type[] UpperCurrentLimitExceededTypeReceiving = null;
        public static readonly Type LineOvercurrentTypeSending = typeof(bool);
        public static readonly Type[] LineOvercurrentTypeReceiving = null;
        public static readonly Type LowerPowerLimitExceededTypeSending = typeof(bool);
        public static readonly Type[] LowerPowerLimitExceededTypeReceiving = null;
        public static readonly Type UpperPowerLimitExceededTypeSending = typeof(bool);
        public static readonly Type[] UpperPowerLimitExceededTypeReceiving = null;
        public static readonly Type LineOverPowerTypeSending = typeof(bool);
        public static readonly Type[] LineOverPowerTypeReceiving = null;

        public static readonly Type PartialOnTimeHoursTypeSending = typeof(double);
        public static readonly Type[] PartialOnTimeHoursTypeReceiving = null;
        public static readonly Type PartialOnTimeTimespanTypeSending = typeof(string);
        public static readonly Type[] PartialOnTimeTimespanTypeReceiving = null;
        public static readonly Type PartialOnTimeThresholdReachedTypeSending = typeof(bool);
        public static readonly Type[] PartialOnTimeThresholdReachedTypeReceiving = null;
        public static readonly Type PartialOnTimePartialHoursTypeSending = typeof(double);
        public static readonly Type[] PartialOnTimePartialHoursTypeReceiving = null;
        public static readonly Type PartialOnTimePartialTimespanTypeSending = typeof(string);
        public static readonly Type[] PartialOnTimePartialTimespanTypeReceiving = null;
        public static readonly Type PartialOnTimePartialThresholdReachedTypeSending = typeof(bool);
        public static readonly Type[] PartialOnTimePartialThresholdReachedTypeReceiving = null;

        public static readonly Type ResetConsumptionTypeSending = null;
        public static readonly Type[] ResetConsumptionTypeReceiving = Flag;
        public static readonly Type ResetPartialConsumptionTypeSending = null;
        public static readonly Type[] ResetPartialConsumptionTypeReceiving = Flag;
        public static readonly Type ResetOnTimeTypeSending = null;
        public static readonly Type[] ResetOnTimeTypeReceiving = Flag;
        public static readonly Type ResetPartialOnTimeTypeSending = null;
        public static readonly Type[] ResetPartialOnTimeTypeReceiving = Flag;
        public static readonly Type ResetMaxAvgPowerTypeSending = null;
        public static readonly Type[] ResetMaxAvgPowerTypeReceiving = Flag;
        public static readonly Type ResetMaxAvgCurrentTypeSending = null;
        public static readonly Type[] ResetMaxAvgCurrentTypeReceiving = Flag;
    }
}
