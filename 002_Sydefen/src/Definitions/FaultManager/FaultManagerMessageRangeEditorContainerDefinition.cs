using System;
using System.Globalization;

namespace Sydefen.Definitions.FaultManager
{
    /// <summary>
    /// What the range cell of the fault message editor holds: the allowed value (on/off or an
    /// interval) and the monitoring times of one message definition.
    /// </summary>
    public class FaultManagerMessageRangeEditorContainerDefinition : ICloneable
    {
        public double AllowedIntervalValueFrom { get; set; }

        public double AllowedIntervalValueTo { get; set; }

        public int CyclicalMonitoring { get; set; }

        public int MinimumTriggerDuration { get; set; }

        public bool AllowedValueBool { get; set; }

        public AllowedValueType AllowedValueType { get; set; } = AllowedValueType.DoubleRange;

        public FaultManagerMessageRangeEditorContainerDefinition()
        {
        }

        public FaultManagerMessageRangeEditorContainerDefinition(double allowedIntervalValueFrom, double allowedIntervalValueTo, int cyclicalMonitoring, int minimumTriggerDuration, bool allowedValueBool, AllowedValueType allowedValueType)
        {
            AllowedIntervalValueFrom = allowedIntervalValueFrom;
            AllowedIntervalValueTo = allowedIntervalValueTo;
            CyclicalMonitoring = cyclicalMonitoring;
            MinimumTriggerDuration = minimumTriggerDuration;
            AllowedValueBool = allowedValueBool;
            AllowedValueType = allowedValueType;
        }

        public object Clone()
        {
            return MemberwiseClone();
        }

        /// <summary>
        /// The cell's text: the allowed value, or the interval from..to.
        /// </summary>
        public override string ToString()
        {
            if (AllowedValueType == AllowedValueType.AllowedValueBool)
            {
                return AllowedValueBool.ToString();
            }
            return AllowedIntervalValueFrom.ToString(CultureInfo.CurrentCulture) + " .. " + AllowedIntervalValueTo.ToString(CultureInfo.CurrentCulture);
        }
    }
}
