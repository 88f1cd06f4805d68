using System;

namespace Sydefen.Editors.FaultManager.PopupEditors
{
    /// <summary>
    /// The switch texts the range popup offers for an on/off value, and the value of such a text.
    /// </summary>
    public static class BoolToStringConverter
    {
        public const string SwitchValueOn = "On";
        public const string SwitchValueOff = "Off";

        public static string GetBoolAsSwitchValue(bool value)
        {
            return value ? SwitchValueOn : SwitchValueOff;
        }

        public static bool GetSwitchValueAsBooleanValue(string switchValue)
        {
            return string.Equals(switchValue, SwitchValueOn, StringComparison.OrdinalIgnoreCase);
        }
    }
}
