using System.Collections.Generic;

namespace Sydefen.Definitions.FreeAtHome
{
    /// <summary>
    /// Texts of the free@home pairing and function IDs: the short name of a datapoint's pairing
    /// ID (the name its data point gets in the channel editor) with its description, and the
    /// description of a channel's function.
    /// </summary>
    public static class MiscValues
    {
        public static readonly Dictionary<PairingIds, string> PairingIdNames = new Dictionary<PairingIds, string>
        {
            { PairingIds.AL_SWITCH_ON_OFF, "SwitchOnOff" },
            { PairingIds.AL_RELATIVE_SET_VALUE_CONTROL, "RelativeSetValue" },
            { PairingIds.AL_ABSOLUTE_SET_VALUE_CONTROL, "AbsoluteSetValue" },
            { PairingIds.AL_MOVE_UP_DOWN, "MoveUpDown" },
            { PairingIds.AL_STOP_STEP_UP_DOWN, "StopStepUpDown" },
            { PairingIds.AL_SET_ABSOLUTE_POSITION_BLINDS_PERCENTAGE, "SetPosition" },
            { PairingIds.AL_INFO_ON_OFF, "InfoOnOff" },
            { PairingIds.AL_INFO_ACTUAL_DIMMING_VALUE, "InfoDimmingValue" },
            { PairingIds.AL_INFO_MOVE_UP_DOWN, "InfoMoveUpDown" },
            { PairingIds.AL_CURRENT_ABSOLUTE_POSITION_BLINDS_PERCENTAGE, "InfoPosition" }
        };

        public static readonly Dictionary<PairingIds, string> PairingIdDescriptions = new Dictionary<PairingIds, string>
        {
            { PairingIds.AL_SWITCH_ON_OFF, "Switch on/off" },
            { PairingIds.AL_RELATIVE_SET_VALUE_CONTROL, "Relative set value (dimming)" },
            { PairingIds.AL_ABSOLUTE_SET_VALUE_CONTROL, "Absolute set value (dimming, %)" },
            { PairingIds.AL_MOVE_UP_DOWN, "Move up/down" },
            { PairingIds.AL_STOP_STEP_UP_DOWN, "Stop/step up/down" },
            { PairingIds.AL_SET_ABSOLUTE_POSITION_BLINDS_PERCENTAGE, "Set position of blinds (%)" },
            { PairingIds.AL_INFO_ON_OFF, "Info on/off" },
            { PairingIds.AL_INFO_ACTUAL_DIMMING_VALUE, "Info actual dimming value (%)" },
            { PairingIds.AL_INFO_MOVE_UP_DOWN, "Info move up/down" },
            { PairingIds.AL_CURRENT_ABSOLUTE_POSITION_BLINDS_PERCENTAGE, "Info position of blinds (%)" }
        };

        public static readonly Dictionary<FunctionCodes, string> ChannelDescriptions = new Dictionary<FunctionCodes, string>
        {
            { FunctionCodes.FID_SWITCH_SENSOR, "Switch sensor" },
            { FunctionCodes.FID_DIMMING_SENSOR, "Dimming sensor" },
            { FunctionCodes.FID_BLIND_SENSOR, "Blind sensor" },
            { FunctionCodes.FID_SWITCH_ACTUATOR, "Switch actuator" },
            { FunctionCodes.FID_SHUTTER_ACTUATOR, "Shutter actuator" },
            { FunctionCodes.FID_WINDOW_DOOR_SENSOR, "Window/door sensor" },
            { FunctionCodes.FID_MOVEMENT_DETECTOR, "Movement detector" },
            { FunctionCodes.FID_DIMMING_ACTUATOR, "Dimming actuator" }
        };
    }
}
