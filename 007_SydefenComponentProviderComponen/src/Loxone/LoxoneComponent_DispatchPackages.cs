/*
 * Turns a write on a command shared property into a text command for one Loxone control and sends
 * it through the _Loxone client. SPHandler_Command takes the last '#'-separated segment of the
 * property name as the switch key and gets the control UUID from the same name, then looks up the
 * LoxoneControl. Most cases check the value's type, convert it and build a text such as "on",
 * "volume/40" or "hsv/120,80,500". Some cases only store a value on the control, and a later
 * trigger case combines the stored values into one command. A non-empty command is sent with
 * Request_SendCommand and the result goes to the debug property; an empty command is reported as
 * an error unless the case only stored a value.
 */
using Sydefen.Component.Definitions;
using Sydefen.DataPackets;
using Sydefen.Definitions.Loxone;
using Sydefen.Utils.Conversion;
using System;

namespace Sydefen.ComponentProvider.Components.Loxone
{
    public partial class LoxoneComponent : SydefenComponent
    {
        /// <summary>
        /// Handles one value written to a command shared property. The property name picks the case
        /// and the target control, and value supplies the argument. The method returns nothing. The
        /// caller learns the outcome only from the debug messages written at the end, or from an
        /// exception if a conversion overflows.
        /// </summary>
        private void SPHandler_Command(object value, DateTime timestamp, Component.Definitions.Communication.SharedProperty sharedProperty)
        {
            // Drops the write without any debug message while the driver is off or while no client
            // exists. This differs from the missing-control path below, which does print a
            // message.
            if (!_DriverOn || _Loxone == null)
                return;

            // The switch key is the text after the last '#'. For a name like
            // "a#b#SpNameCommandDimmerOnOff" the key is "SpNameCommandDimmerOnOff". A name without
            // any '#' gives the whole name as the key.
            string[] sharedPropertyParts = sharedProperty.Name.Split('#');
            string commandName = sharedPropertyParts[sharedPropertyParts.Length - 1];
            // The UUID comes from the same full property name. It is used both for the control
            // lookup and as the target passed to Request_SendCommand, so the state stored on the
            // control and the command sent refer to the same UUID.
            string controlUuid = HelperFunctions.GetControlUuidFromCommandSpName(sharedProperty.Name);
            LoxoneControl control = GetControl(controlUuid);
            // A null result stops processing before the switch, so nothing is stored and nothing
            // is sent for an unknown UUID; only the debug message is written.
            if (control == null)
            {
                PrintMessageToDebugSp($"Control not found with id {controlUuid}");
                return;
            }
            // Store-only cases set this flag. It only suppresses the error message at the end and
            // has no effect on whether a request is sent.
            bool controlIsInternal = false;

            // If the command is still empty after the switch, no request is sent. It stays empty
            // when the key matches no case, and when the chosen case rejects the value's type, for
            // example an integer written to a boolean-only case.
            string command = "";
            // Keys are matched exactly and case-sensitively. Many keys produce the same text, such
            // as "on", "off" or "reset". The UUID passed with the command, not the text, decides
            // which device receives it.
            switch (commandName)
            {
                // Accepts two kinds of value. A boolean gives "on" or "off", and an integer N
                // gives "on/N", so 5 gives "on/5". The boolean check runs first, so a value that
                // passes both checks takes the on/off path.
                case "SpNameCommandAlarmOnOff":
                    if (SydefenValueChecker.IsBoolean(value))
                    {
                        bool boolVallue = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                        command = "on";
                        if (boolVallue == false)
                            command = "off";
                    }
                    else if (SydefenValueChecker.IsInteger(value))
                    {
                        // Convert.ToInt16 throws OverflowException outside -32768..32767. Nothing
                        // in this method catches it, so such a write leaves the method with an
                        // exception and no debug message.
                        Int16 intValue = Convert.ToInt16(SydefenValueConverter.ConvertToInt32(value));
                        command = $"on/{intValue}";
                    }
                    break;
                // Same two kinds of value as the on/off case. True gives "delayedon" and an
                // integer N gives "delayedon/N", while false gives a plain "off".
                case "SpNameCommandAlarmDelayedOn":
                    if (SydefenValueChecker.IsBoolean(value))
                    {
                        bool boolVallue = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                        command = "delayedon";
                        if (boolVallue == false)
                            command = "off";
                    }
                    else if (SydefenValueChecker.IsInteger(value))
                    {
                        Int16 intValue = Convert.ToInt16(SydefenValueConverter.ConvertToInt32(value));
                        command = $"delayedon/{intValue}";
                    }
                    break;
                // Cases that take no argument ignore the value completely, so any write, including
                // false or zero, sends the command.
                case "SpNameCommandAlarmQuit":
                    command = "quit";
                    break;
                // Accepts booleans only. True gives "dismv/1" and false gives "dismv/0".
                case "SpNameCommandAlarmMovementOnOff":
                    if (SydefenValueChecker.IsBoolean(value))
                    {
                        bool boolVallue = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                        // The flag is held as a byte so that it prints as the digit 1 or 0.
                        // Interpolating a bool would print "True" or "False".
                        byte intValue = 1;
                        if (boolVallue == false)
                            intValue = 0;
                        command = $"dismv/{intValue}";
                    }
                    break;
                // A boolean appends 1 or 0 to "setBeepOn/", giving "setBeepOn/1" or "setBeepOn/0".
                // Values of any other type leave the command empty.
                case "SpNameCommandAlarmClockBeepOnOff":
                    if (SydefenValueChecker.IsBoolean(value))
                    {
                        bool boolVallue = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                        command = "setBeepOn/";
                        if (boolVallue)
                            command += "1";
                        else
                            command += "0";
                    }
                    break;
                // Any numeric value is accepted here, not only integers, and the argument is
                // written as a byte in 0..255. For example, 80 gives "setBrightnessActive/80".
                case "SpNameCommandAlarmClockBrightnessActive":
                    if (SydefenValueChecker.IsNumeric(value))
                    {
                        byte intValue = Convert.ToByte(SydefenValueConverter.ConvertToByteDotNetType(value));
                        command = $"setBrightnessActive/{intValue}";
                    }
                    break;
                // Same byte pattern with the "setBrightnessInactive/" prefix, so 10 gives
                // "setBrightnessInactive/10".
                case "SpNameCommandAlarmClockBrightnessInactive":
                    if (SydefenValueChecker.IsNumeric(value))
                    {
                        byte intValue = Convert.ToByte(SydefenValueConverter.ConvertToByteDotNetType(value));
                        command = $"setBrightnessInactive/{intValue}";
                    }
                    break;
                case "SpNameCommandAlarmClockDismiss":
                    command = "dismiss";
                    break;
                // True gives "setActive/1" and false gives "setActive/0". Non-boolean values leave
                // the command empty and are reported at the end.
                case "SpNameCommandAlarmClockOnOff":
                    if (SydefenValueChecker.IsBoolean(value))
                    {
                        bool boolVallue = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                        command = "setActive/";
                        if (boolVallue)
                            command += "1";
                        else
                            command += "0";
                    }
                    break;
                // The prep, ring and snooze duration cases all follow one pattern: a numeric value
                // is converted to a byte and appended after the slash. For example, 30 gives
                // "setPrepDuration/30", so durations are limited to 0..255.
                case "SpNameCommandAlarmClockPrepDuration":
                    if (SydefenValueChecker.IsNumeric(value))
                    {
                        byte intValue = Convert.ToByte(SydefenValueConverter.ConvertToByteDotNetType(value));
                        command = $"setPrepDuration/{intValue}";
                    }
                    break;
                case "SpNameCommandAlarmClockRingDuration":
                    if (SydefenValueChecker.IsNumeric(value))
                    {
                        byte intValue = Convert.ToByte(SydefenValueConverter.ConvertToByteDotNetType(value));
                        command = $"setRingDuration/{intValue}";
                    }
                    break;
                case "SpNameCommandAlarmClockSnoozeDuration":
                    if (SydefenValueChecker.IsNumeric(value))
                    {
                        byte intValue = Convert.ToByte(SydefenValueConverter.ConvertToByteDotNetType(value));
                        command = $"setSnoozeDuration/{intValue}";
                    }
                    break;
                // Snooze and dismiss take no argument and are sent for any written value.
                case "SpNameCommandAlarmClockSnooze":
                    command = "snooze";
                    break;
                // The audio-zone transport commands next, pause, play, previous and shuffle are
                // fixed texts that ignore the value.
                case "SpNameCommandAudioZoneNext":
                    command = "next";
                    break;
                // Booleans only: true sends "on" and false sends "off".
                case "SpNameCommandAudioZoneOnOff":
                    if (SydefenValueChecker.IsBoolean(value))
                    {
                        bool boolVallue = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                        command = "on";
                        if (boolVallue == false)
                            command = "off";
                    }
                    break;
                case "SpNameCommandAudioZonePause":
                    command = "pause";
                    break;
                case "SpNameCommandAudioZonePlay":
                    command = "play";
                    break;
                case "SpNameCommandAudioZonePrevious":
                    command = "prev";
                    break;
                // The integer is converted to a byte and then widened to int, so it prints as a
                // plain decimal number. For example, 2 gives "repeat/2".
                case "SpNameCommandAudioZoneRepeat":
                    if (SydefenValueChecker.IsInteger(value))
                    {
                        int intValue = Convert.ToByte(SydefenValueConverter.ConvertToByteDotNetType(value));
                        command = $"repeat/{intValue}";
                    }
                    break;
                case "SpNameCommandAudioZoneShuffle":
                    command = "shuffle";
                    break;
                // Same byte-then-int conversion as repeat, giving "source/N", for example
                // "source/3".
                case "SpNameCommandAudioZoneSource":
                    if (SydefenValueChecker.IsInteger(value))
                    {
                        int intValue = Convert.ToByte(SydefenValueConverter.ConvertToByteDotNetType(value));
                        command = $"source/{intValue}";
                    }
                    break;
                // Standby and wakeup are the fixed texts "svpower/off" and "svpower/on", sent
                // whatever the written value is.
                case "SpNameCommandAudioZoneStandby":
                    command = "svpower/off";
                    break;
                // Absolute volume as a byte, so 40 gives "volume/40". Numeric values that are not
                // integers are accepted and pass through the byte conversion.
                case "SpNameCommandAudioZoneVolume":
                    if (SydefenValueChecker.IsNumeric(value))
                    {
                        byte intValue = Convert.ToByte(SydefenValueConverter.ConvertToByteDotNetType(value));
                        command = $"volume/{intValue}";
                    }
                    break;
                case "SpNameCommandAudioZoneVolumeStep":
                    if (SydefenValueChecker.IsNumeric(value))
                    {
                        // The step is signed. ConvertToInt32 feeds Convert.ToSByte, which accepts
                        // -128..127 and throws OverflowException outside that range. For example,
                        // -5 gives "volstep/-5", so one property can step down as well as up.
                        sbyte intValue = Convert.ToSByte(SydefenValueConverter.ConvertToInt32(value));
                        command = $"volstep/{intValue}";
                    }
                    break;
                case "SpNameCommandAudioZoneWakeup":
                    command = "svpower/on";
                    break;
                // Numeric values become an unsigned 16-bit limit. Convert.ToUInt16 throws for
                // negative values and for values above 65535. For example, 16 gives "limit/16".
                case "SpNameCommandCarChargerLimit":
                    if (SydefenValueChecker.IsNumeric(value))
                    {
                        UInt16 intValue = Convert.ToUInt16(SydefenValueConverter.ConvertToNumericDotNetType(value));
                        command = $"limit/{intValue}";
                    }
                    break;
                // Limit mode uses the same UInt16 conversion but requires an integer value, giving
                // "limitMode/N".
                case "SpNameCommandCarChargerLimitMode":
                    if (SydefenValueChecker.IsInteger(value))
                    {
                        UInt16 intValue = Convert.ToUInt16(SydefenValueConverter.ConvertToNumericDotNetType(value));
                        command = $"limitMode/{intValue}";
                    }
                    break;
                // True sends "charge/on" and false sends "charge/off".
                case "SpNameCommandCarChargerOnOff":
                    if (SydefenValueChecker.IsBoolean(value))
                    {
                        bool boolVallue = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                        command = "charge/on";
                        if (boolVallue == false)
                            command = "charge/off";
                    }
                    break;
                // Integer profile number converted to UInt16, giving "profile/N".
                case "SpNameCommandCarChargerProfile":
                    if (SydefenValueChecker.IsInteger(value))
                    {
                        UInt16 intValue = Convert.ToUInt16(SydefenValueConverter.ConvertToNumericDotNetType(value));
                        command = $"profile/{intValue}";
                    }
                    break;
                // Integer only, converted to UInt16, so 1 gives "autoMode/1".
                case "SpNameCommandClimateCotrolerAutomode":
                    if (SydefenValueChecker.IsInteger(value))
                    {
                        UInt16 intValue = Convert.ToUInt16(SydefenValueConverter.ConvertToNumericDotNetType(value));
                        command = $"autoMode/{intValue}";
                    }
                    break;
                case "SpNameCommandClimateCotrolerResetMainenance":
                    command = "resetMaintenance";
                    break;
                // The value must pass the integer check and is then formatted as a float with one
                // decimal in the invariant culture. So 24 gives "setCoolingBoundary/24.0", with a
                // dot separator whatever the system culture is.
                case "SpNameCommandClimateCotrolerSetCoolingBoundary":
                    if (SydefenValueChecker.IsInteger(value))
                    {
                        float intValue = Convert.ToSingle(SydefenValueConverter.ConvertToNumericDotNetType(value));
                        command = $"setCoolingBoundary/{intValue.ToString("0.0", System.Globalization.CultureInfo.InvariantCulture)}";
                    }
                    break;
                // Same steps as the cooling boundary: an integer check, then one-decimal invariant
                // formatting. For example, 18 gives "setHeatingBoundary/18.0".
                case "SpNameCommandClimateCotrolerSetHeatingBoundary":
                    if (SydefenValueChecker.IsInteger(value))
                    {
                        float intValue = Convert.ToSingle(SydefenValueConverter.ConvertToNumericDotNetType(value));
                        command = $"setHeatingBoundary/{intValue.ToString("0.0", System.Globalization.CultureInfo.InvariantCulture)}";
                    }
                    break;
                // True gives "setServiceMode/1" and false gives "setServiceMode/0".
                case "SpNameCommandClimateCotrolerSetServiceMode":
                    if (SydefenValueChecker.IsBoolean(value))
                    {
                        bool boolVallue = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                        command = "setServiceMode/1";
                        if (boolVallue == false)
                            command = "setServiceMode/0";
                    }
                    break;
                // Same boolean mapping, giving "ventilation/1" or "ventilation/0".
                case "SpNameCommandClimateCotrolerVentilation":
                    if (SydefenValueChecker.IsBoolean(value))
                    {
                        bool boolVallue = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                        command = "ventilation/1";
                        if (boolVallue == false)
                            command = "ventilation/0";
                    }
                    break;
                // Brightness already on the 0..100 scale is passed through as a byte, so 75 gives
                // "setBrightness/75".
                case "SpNameCommandColorPickerV2SetBrightness":
                    if (SydefenValueChecker.IsNumeric(value))
                    {
                        Byte intValue = Convert.ToByte(SydefenValueConverter.ConvertToNumericDotNetType(value));
                        command = $"setBrightness/{intValue}";
                    }
                    break;
                // Rescales a 0..255 input to the 0..100 scale that setBrightness uses. For
                // example, 128 gives 100*128/255 = 50.196, sent as "setBrightness/50". An input of
                // 255 gives 100 and 0 gives 0.
                case "SpNameCommandColorPickerV2SetBrightness255":
                    if (SydefenValueChecker.IsNumeric(value))
                    {
                        Byte intValue = Convert.ToByte(SydefenValueConverter.ConvertToNumericDotNetType(value));
                        double tempValue = intValue;
                        // Convert.ToByte on a double rounds to the nearest integer instead of
                        // truncating. So 254 gives 99.6, which is sent as 100, and 1 gives 0.39,
                        // which is sent as 0.
                        intValue = Convert.ToByte((100 * tempValue / 255));
                        command = $"setBrightness/{intValue}";
                    }
                    break;
                // Brightness and colour temperature always travel together as
                // "temp/brightness,temperature". The new brightness is stored so that a later
                // temperature write can reuse it, and the last stored temperature is appended.
                // With LastColorTemp at 2700, a write of 60 gives "temp/60,2700".
                case "SpNameCommandColorPickerV2SetBrightnessBrightness":
                    if (SydefenValueChecker.IsNumeric(value))
                    {
                        Byte intValue = Convert.ToByte(SydefenValueConverter.ConvertToNumericDotNetType(value));
                        command = $"temp/{intValue}";
                        control.LastBrightness = intValue;
                        // The stored temperature is turned into text and parsed back with
                        // uint.TryParse. The ",temperature" suffix is added only when that text
                        // parses as an unsigned integer; otherwise the command is just "temp/N".
                        if (uint.TryParse(control.LastColorTemp.ToString(), out uint colorTempResult))
                            command += $",{colorTempResult}";
                    }
                    break;
                // Mirror of the brightness case: the new temperature is combined with the last
                // stored brightness and then stored. With LastBrightness at 60, a write of 3000
                // gives "temp/60,3000".
                case "SpNameCommandColorPickerV2SetBrightnessTemperature":
                    if (SydefenValueChecker.IsNumeric(value))
                    {
                        // Convert.ToUInt16 limits the temperature to 0..65535 and throws
                        // OverflowException beyond that. The result is then widened into a uint.
                        uint intValue = Convert.ToUInt16(SydefenValueConverter.ConvertToNumericDotNetType(value));
                        if (uint.TryParse(control.LastBrightness.ToString(), out uint brightnessResult))
                            command = $"temp/{brightnessResult}";
                        command += $",{intValue}";

                        // The temperature is stored after the command is built, so the temperature
                        // from this write is the one the next brightness write appends.
                        control.LastColorTemp = intValue;
                    }
                    break;
                // Each HSV component write updates one stored component and then resends all
                // three, so the device always receives a full "hsv/hue,sat,val" triple. Hue is
                // converted to UInt16, which throws above 65535; saturation and value are bytes.
                case "SpNameCommandColorPickerV2SetHsvHue":
                    if (SydefenValueChecker.IsNumeric(value))
                    {
                        UInt16 intValue = Convert.ToUInt16(SydefenValueConverter.ConvertToNumericDotNetType(value));
                        control.LastHsvHue = intValue;
                        command = $"hsv/{control.LastHsvHue}";
                        command += $",{control.LastHsvSat}";
                        // The stored value component is sent multiplied by ten. With hue 120,
                        // saturation 80 and LastHsvVal 50, the command is "hsv/120,80,500".
                        command += $",{control.LastHsvVal * 10}";
                    }
                    break;
                // Stores the new saturation and sends the triple with the current stored hue and
                // value.
                case "SpNameCommandColorPickerV2SetHsvSaturation":
                    if (SydefenValueChecker.IsNumeric(value))
                    {
                        Byte intValue = Convert.ToByte(SydefenValueConverter.ConvertToNumericDotNetType(value));
                        control.LastHsvSat = intValue;
                        command = $"hsv/{control.LastHsvHue}";
                        command += $",{control.LastHsvSat}";
                        command += $",{control.LastHsvVal * 10}";
                    }
                    break;
                // Stores the value component, which is the one sent multiplied by ten. A write of
                // 100 goes out as 1000 in the third position.
                case "SpNameCommandColorPickerV2SetHsvValue":
                    if (SydefenValueChecker.IsNumeric(value))
                    {
                        Byte intValue = Convert.ToByte(SydefenValueConverter.ConvertToNumericDotNetType(value));
                        control.LastHsvVal = intValue;
                        command = $"hsv/{control.LastHsvHue}";
                        command += $",{control.LastHsvSat}";
                        command += $",{control.LastHsvVal * 10}";
                    }
                    break;
                // Lumitech lights use the same brightness-and-temperature pairing as the V2
                // picker, with the "lumitech/" prefix. With LastColorTemp at 2700, a write of 60
                // gives "lumitech/60,2700".
                case "SpNameCommandColorPickerLumitechSetBrightnessBrightness":
                    if (SydefenValueChecker.IsNumeric(value))
                    {
                        Byte intValue = Convert.ToByte(SydefenValueConverter.ConvertToNumericDotNetType(value));
                        command = $"lumitech/{intValue}";
                        if (uint.TryParse(control.LastColorTemp.ToString(), out uint colorTempResult))
                            command += $",{colorTempResult}";

                        // Here the brightness is stored after the command is built. This case does
                        // not read LastBrightness, so the order does not change the text sent.
                        control.LastBrightness = intValue;
                    }
                    break;
                // Combines the new temperature with the last stored brightness and then stores the
                // temperature. Because of this, brightness and temperature writes can arrive in
                // either order and each one sends both.
                case "SpNameCommandColorPickerLumitechSetBrightnessTemperature":
                    if (SydefenValueChecker.IsNumeric(value))
                    {
                        UInt32 intValue = Convert.ToUInt16(SydefenValueConverter.ConvertToNumericDotNetType(value));
                        if (uint.TryParse(control.LastBrightness.ToString(), out uint brightnessResult))
                            command = $"lumitech/{brightnessResult}";
                        command += $",{intValue}";

                        control.LastColorTemp = intValue;
                    }
                    break;
                // Booleans only: "on" or "off".
                case "SpNameCommandColorPickerOnOff":
                    if (SydefenValueChecker.IsBoolean(value))
                    {
                        bool boolVallue = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                        command = "on";
                        if (boolVallue == false)
                            command = "off";
                    }
                    break;
                // The non-V2 picker uses the same LastHsvHue, LastHsvSat and LastHsvVal fields and
                // the same ×10 scaling of the value as the V2 cases. On one control, writes
                // through either kind of key update the same stored triple.
                case "SpNameCommandColorPickerSetHsvHue":
                    if (SydefenValueChecker.IsNumeric(value))
                    {
                        UInt16 intValue = Convert.ToUInt16(SydefenValueConverter.ConvertToNumericDotNetType(value));
                        control.LastHsvHue = intValue;
                        command = $"hsv/{control.LastHsvHue}";
                        command += $",{control.LastHsvSat}";
                        command += $",{control.LastHsvVal * 10}";
                    }
                    break;
                case "SpNameCommandColorPickerSetHsvSaturation":
                    if (SydefenValueChecker.IsNumeric(value))
                    {
                        Byte intValue = Convert.ToByte(SydefenValueConverter.ConvertToNumericDotNetType(value));
                        control.LastHsvSat = intValue;
                        command = $"hsv/{control.LastHsvHue}";
                        command += $",{control.LastHsvSat}";
                        command += $",{control.LastHsvVal * 10}";
                    }
                    break;
                case "SpNameCommandColorPickerSetHsvValue":
                    if (SydefenValueChecker.IsNumeric(value))
                    {
                        Byte intValue = Convert.ToByte(SydefenValueConverter.ConvertToNumericDotNetType(value));
                        control.LastHsvVal = intValue;
                        command = $"hsv/{control.LastHsvHue}";
                        command += $",{control.LastHsvSat}";
                        command += $",{control.LastHsvVal * 10}";
                    }
                    break;
                // An RGB write stores one channel and calls SetRgb before the HSV fields are read.
                // Whatever SetRgb leaves in LastHsvHue, LastHsvSat and LastHsvVal is what the
                // command carries, and the text sent is always an "hsv/" command.
                case "SpNameCommandColorPickerHsvRgbSetR":
                    if (SydefenValueChecker.IsNumeric(value))
                    {
                        Byte intValue = Convert.ToByte(SydefenValueConverter.ConvertToNumericDotNetType(value));
                        control.LastR = intValue;
                        SetRgb(control);
                        command = $"hsv/{control.LastHsvHue}";
                        command += $",{control.LastHsvSat}";
                        command += $",{control.LastHsvVal * 10}";
                    }
                    break;
                // Green channel: stored, then SetRgb runs, then the HSV triple is sent, in the
                // same order as the red case.
                case "SpNameCommandColorPickerHsvRgbSetG":
                    if (SydefenValueChecker.IsNumeric(value))
                    {
                        Byte intValue = Convert.ToByte(SydefenValueConverter.ConvertToNumericDotNetType(value));
                        control.LastG = intValue;
                        SetRgb(control);
                        command = $"hsv/{control.LastHsvHue}";
                        command += $",{control.LastHsvSat}";
                        command += $",{control.LastHsvVal * 10}";
                    }
                    break;
                // Blue channel, handled in the same order as red and green: store, SetRgb, then
                // send the HSV triple.
                case "SpNameCommandColorPickerHsvRgbSetB":
                    if (SydefenValueChecker.IsNumeric(value))
                    {
                        Byte intValue = Convert.ToByte(SydefenValueConverter.ConvertToNumericDotNetType(value));
                        control.LastB = intValue;
                        SetRgb(control);
                        command = $"hsv/{control.LastHsvHue}";
                        command += $",{control.LastHsvSat}";
                        command += $",{control.LastHsvVal * 10}";
                    }
                    break;
                // Booleans only, giving "on" or "off".
                case "SpNameCommandDimmerOnOff":
                    if (SydefenValueChecker.IsBoolean(value))
                    {
                        bool boolVallue = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                        command = "on";
                        if (boolVallue == false)
                            command = "off";
                    }
                    break;
                // The dimmer command is the bare number with no prefix, so 42 gives "42".
                case "SpNameCommandDimmerDimValue":
                    if (SydefenValueChecker.IsNumeric(value))
                    {
                        Byte intValue = Convert.ToByte(SydefenValueConverter.ConvertToNumericDotNetType(value));
                        command = $"{intValue}";
                    }
                    break;
                // Rescales 0..255 to 0..100 in the same way as the colour picker's 255 case, then
                // sends the bare number. For example, 64 gives 25.098, sent as "25".
                case "SpNameCommandDimmerDimValue255":
                    if (SydefenValueChecker.IsNumeric(value))
                    {
                        Byte intValue = Convert.ToByte(SydefenValueConverter.ConvertToNumericDotNetType(value));
                        double tempValue = intValue;
                        intValue = Convert.ToByte((100 * tempValue / 255));
                        command = $"{intValue}";
                    }
                    break;
                // Sends "mode/N" and also stores N as LastMode, so a later duration write can
                // repeat the same mode.
                case "SpNameCommandFanSetModeMode":
                    if (SydefenValueChecker.IsInteger(value))
                    {
                        Byte intValue = Convert.ToByte(SydefenValueConverter.ConvertToNumericDotNetType(value));
                        command = $"mode/{intValue}";
                        control.LastMode = intValue;
                    }
                    break;
                // Builds "mode/LastMode,duration" from the mode stored by the mode case. With
                // LastMode at 3, a write of 30 gives "mode/3,30". Convert.ToUInt16 throws for
                // negative values and for values above 65535.
                case "SpNameCommandFanSetModeDuration":
                    if (SydefenValueChecker.IsInteger(value))
                    {
                        UInt32 intValue = Convert.ToUInt16(SydefenValueConverter.ConvertToNumericDotNetType(value));
                        command = $"mode/{control.LastMode}";
                        command += $",{intValue}";
                    }
                    break;
                // The mode-2 cases for duration, heat exchanger, speed and vent mode only store a
                // value and send nothing. They mark the write as internal so the empty command is
                // not reported, and the trigger case later sends all four together.
                case "SpNameCommandFanSetMode2Duration":
                    if (SydefenValueChecker.IsInteger(value))
                    {
                        UInt32 intValue = Convert.ToUInt16(SydefenValueConverter.ConvertToNumericDotNetType(value));
                        control.LastDuration = intValue;
                    }
                    // The flag is set even when the value fails the integer check, so a rejected
                    // value is dropped without any debug message.
                    controlIsInternal = true;
                    break;
                case "SpNameCommandFanSetMode2HeatExchanger":
                    if (SydefenValueChecker.IsInteger(value))
                    {
                        Byte intValue = Convert.ToByte(SydefenValueConverter.ConvertToNumericDotNetType(value));
                        control.LastHeatExchanger = intValue;
                    }
                    controlIsInternal = true;
                    break;
                case "SpNameCommandFanSetMode2Speed":
                    if (SydefenValueChecker.IsInteger(value))
                    {
                        Byte intValue = Convert.ToByte(SydefenValueConverter.ConvertToNumericDotNetType(value));
                        control.LastSpeed = intValue;
                    }
                    controlIsInternal = true;
                    break;
                case "SpNameCommandFanSetMode2VentMode":
                    if (SydefenValueChecker.IsInteger(value))
                    {
                        Byte intValue = Convert.ToByte(SydefenValueConverter.ConvertToNumericDotNetType(value));
                        control.LastVentMode = intValue;
                    }
                    controlIsInternal = true;
                    break;
                // Sends every stored mode-2 parameter at once, in the order duration, speed, vent
                // mode, heat exchanger, for example "mode/2/60,2,1,0". The trigger's own value is
                // ignored and the fields are sent as they are, so the four setters must be written
                // before the trigger.
                case "SpNameCommandFanSetMode2Trigger":
                    command = $"mode/2/{control.LastDuration},{control.LastSpeed},{control.LastVentMode},{control.LastHeatExchanger}";
                    break;
                // True sends "open" and false sends "close". Non-boolean values leave the command
                // empty.
                case "SpNameCommandGateOpenClose":
                    if (SydefenValueChecker.IsBoolean(value))
                    {
                        bool boolVallue = Convert.ToBoolean(SydefenValueConverter.ConvertToBoolean(value));
                        if (boolVallue)
                            command = "open";
                        else
                            command = "close";
                    }
                    break;
                // The integer operating mode is converted to a byte, giving "mode/N".
                case "SpNameCommandIRCSetOperatingMode":
                    if (SydefenValueChecker.IsInteger(value))
                    {
                        Byte intValue = Convert.ToByte(SydefenValueConverter.ConvertToByteDotNetType(value));
                        command = $"mode/{intValue}";
                    }
                    break;
                // The integer service value is converted to a byte, giving "service/N".
                case "SpNameCommandIRCSetServiceMode":
                    if (SydefenValueChecker.IsInteger(value))
                    {
                        Byte intValue = Convert.ToByte(SydefenValueConverter.ConvertToByteDotNetType(value));
                        command = $"service/{intValue}";
                    }
                    break;
                // The temperature is sent with one decimal and a dot whatever the system culture
                // is, so 21 gives "settemp/21.0".
                case "SpNameCommandIRCSetTemperature":
                    if (SydefenValueChecker.IsNumeric(value))
                    {
                        float intValue = Convert.ToSingle(SydefenValueConverter.ConvertToNumericDotNetType(value));
                        command = $"settemp/{intValue.ToString("0.0", System.Globalization.CultureInfo.InvariantCulture)}";
                    }
                    break;
                // True sends "starttimer" and false sends "stoptimer".
                case "SpNameCommandIRCStartStopTimer":
                    if (SydefenValueChecker.IsBoolean(value))
                    {
                        bool boolVallue = Convert.ToBoolean(SydefenValueConverter.ConvertToBoolean(value));
                        if (boolVallue)
                            command = "starttimer";
                        else
                            command = "stoptimer";
                    }
                    break;
                // The IRCV2 override duration, temperature and mode cases only store values for
                // the start/stop case. They are marked internal, so they send nothing and print no
                // error.
                case "SpNameCommandIRCV2OverrideDuration":
                    if (SydefenValueChecker.IsInteger(value))
                    {
                        // Convert.ToUInt16 throws OverflowException for durations below 0 or above
                        // 65535, before anything is stored.
                        UInt16 intValue = Convert.ToUInt16(SydefenValueConverter.ConvertToInt32(value));
                        control.LastDuration = intValue;
                    }
                    controlIsInternal = true;
                    break;
                case "SpNameCommandIRCV2OverrideManualTemp":
                    if (SydefenValueChecker.IsNumeric(value))
                    {
                        float intValue = Convert.ToSingle(SydefenValueConverter.ConvertToNumericDotNetType(value));
                        control.LastTemperature = intValue;
                    }
                    controlIsInternal = true;
                    break;
                case "SpNameCommandIRCV2OverrideMode":
                    if (SydefenValueChecker.IsInteger(value))
                    {
                        Byte intValue = Convert.ToByte(SydefenValueConverter.ConvertToByteDotNetType(value));
                        control.LastMode = intValue;
                    }
                    controlIsInternal = true;
                    break;
                // True builds "override/mode,end,temperature" from the stored values. False sends
                // "stopOverride" without reading them.
                case "SpNameCommandIRCV2OverrideStartStop":
                    if (SydefenValueChecker.IsBoolean(value))
                    {
                        bool boolVallue = Convert.ToBoolean(SydefenValueConverter.ConvertToBoolean(value));
                        if (boolVallue)
                        {
                            // This fixed date is the zero point of the seconds count sent as the
                            // override end.
                            DateTime start = new DateTime(2009, 1, 1);
                            // The end is the number of seconds from the fixed date to the current
                            // local time, plus the stored duration. The cast to uint drops any
                            // fraction. With LastDuration at 3600, the end lies 3600 seconds after
                            // now on that scale.
                            double timeDiff = (DateTime.Now - start).TotalSeconds + control.LastDuration;
                            command = $"override/{control.LastMode}";
                            command += $",{(uint)(timeDiff)}";
                            // The temperature uses one decimal and the invariant culture, so 22
                            // becomes "22.0". A full command looks like
                            // "override/3,<seconds>,22.0".
                            command += $",{control.LastTemperature.ToString("0.0", System.Globalization.CultureInfo.InvariantCulture)}";
                        }
                        else
                        {
                            command = "stopOverride";
                        }
                    }
                    break;
                // The absent, comfort and manual temperature setters share one pattern. Any
                // numeric value is formatted with one decimal in the invariant culture after the
                // setter's own prefix, so 17.5 gives "setAbsentMaxTemperature/17.5".
                case "SpNameCommandIRCV2SetAbsentMaxTemperature":
                    if (SydefenValueChecker.IsNumeric(value))
                    {
                        float intValue = Convert.ToSingle(SydefenValueConverter.ConvertToNumericDotNetType(value));
                        command = $"setAbsentMaxTemperature/{intValue.ToString("0.0", System.Globalization.CultureInfo.InvariantCulture)}";
                    }
                    break;
                case "SpNameCommandIRCV2SetAbsentMinTemperature":
                    if (SydefenValueChecker.IsNumeric(value))
                    {
                        float intValue = Convert.ToSingle(SydefenValueConverter.ConvertToNumericDotNetType(value));
                        command = $"setAbsentMinTemperature/{intValue.ToString("0.0", System.Globalization.CultureInfo.InvariantCulture)}";
                    }
                    break;
                // This case sends the prefix "setComfortModeTemp/", which is shorter than the
                // key's name.
                case "SpNameCommandIRCV2SetComfortModeTemperatur":
                    if (SydefenValueChecker.IsNumeric(value))
                    {
                        float intValue = Convert.ToSingle(SydefenValueConverter.ConvertToNumericDotNetType(value));
                        command = $"setComfortModeTemp/{intValue.ToString("0.0", System.Globalization.CultureInfo.InvariantCulture)}";
                    }
                    break;
                case "SpNameCommandIRCV2SetComfortTemperature":
                    if (SydefenValueChecker.IsNumeric(value))
                    {
                        float intValue = Convert.ToSingle(SydefenValueConverter.ConvertToNumericDotNetType(value));
                        command = $"setComfortTemperature/{intValue.ToString("0.0", System.Globalization.CultureInfo.InvariantCulture)}";
                    }
                    break;
                case "SpNameCommandIRCV2SetComfortTolerance":
                    if (SydefenValueChecker.IsNumeric(value))
                    {
                        float intValue = Convert.ToSingle(SydefenValueConverter.ConvertToNumericDotNetType(value));
                        command = $"setComfortTolerance/{intValue.ToString("0.0", System.Globalization.CultureInfo.InvariantCulture)}";
                    }
                    break;
                case "SpNameCommandIRCV2SetManualTemperature":
                    if (SydefenValueChecker.IsNumeric(value))
                    {
                        float intValue = Convert.ToSingle(SydefenValueConverter.ConvertToNumericDotNetType(value));
                        command = $"setManualTemperature/{intValue.ToString("0.0", System.Globalization.CultureInfo.InvariantCulture)}";
                    }
                    break;
                // The integer is converted to a byte, giving "setOperatingMode/N".
                case "SpNameCommandIRCV2SetOperatingMode":
                    if (SydefenValueChecker.IsInteger(value))
                    {
                        Byte intValue = Convert.ToByte(SydefenValueConverter.ConvertToByteDotNetType(value));
                        command = $"setOperatingMode/{intValue}";
                    }
                    break;
                case "SpNameCommandIntercomAnswer":
                    command = "answer";
                    break;
                // True sends "auto" and false sends "NoAuto". The capital letters in these command
                // texts are kept exactly as the switch spells them.
                case "SpNameCommandJalousieAuto":
                    if (SydefenValueChecker.IsBoolean(value))
                    {
                        bool boolValue = Convert.ToBoolean(SydefenValueConverter.ConvertToBoolean(value));
                        if (boolValue)
                            command = "auto";
                        else
                            command = "NoAuto";
                    }
                    break;
                // Down and up come in hold-style pairs. True starts the movement ("down" or "up")
                // and false sends the matching stop ("DownOff" or "UpOff").
                case "SpNameCommandJalousieDown":
                    if (SydefenValueChecker.IsBoolean(value))
                    {
                        bool boolValue = Convert.ToBoolean(SydefenValueConverter.ConvertToBoolean(value));
                        if (boolValue)
                            command = "down";
                        else
                            command = "DownOff";
                    }
                    break;
                // FullDown, FullUp and shade take no argument and are sent for any value.
                case "SpNameCommandJalousieFullDown":
                    command = "FullDown";
                    break;
                case "SpNameCommandJalousieFullUp":
                    command = "FullUp";
                    break;
                case "SpNameCommandJalousieShade":
                    command = "shade";
                    break;
                case "SpNameCommandJalousieUp":
                    if (SydefenValueChecker.IsBoolean(value))
                    {
                        bool boolValue = Convert.ToBoolean(SydefenValueConverter.ConvertToBoolean(value));
                        if (boolValue)
                            command = "up";
                        else
                            command = "UpOff";
                    }
                    break;
                case "SpNameCommandLCOnOff":
                    if (SydefenValueChecker.IsBoolean(value))
                    {
                        bool boolValue = Convert.ToBoolean(SydefenValueConverter.ConvertToBoolean(value));
                        if (boolValue)
                            command = "on";
                        else
                            command = "off";
                    }
                    break;
                // The scene number is sent as the whole command, so 4 gives "4".
                case "SpNameCommandLCSceneCall":
                    if (SydefenValueChecker.IsInteger(value))
                    {
                        Byte intValue = Convert.ToByte(SydefenValueConverter.ConvertToByteDotNetType(value));
                        command = $"{intValue}";
                    }
                    break;
                // Next and previous scene map to "plus" and "minus", the same texts the V2 mood
                // cases below use.
                case "SpNameCommandILCNextScene":
                    command = "plus";
                    break;
                case "SpNameCommandILCPreviousScene":
                    command = "minus";
                    break;
                // The mood id is converted to a byte. Add mood gives "addMood/N", remove mood
                // gives "removeMood/N", and set mood gives "changeTo/N".
                case "SpNameCommandLCV2AddMood":
                    if (SydefenValueChecker.IsInteger(value))
                    {
                        Byte intValue = Convert.ToByte(SydefenValueConverter.ConvertToByteDotNetType(value));
                        command = $"addMood/{intValue}";
                    }
                    break;
                case "SpNameCommandLCV2NextMood":
                    command = "plus";
                    break;
                case "SpNameCommandLCV2PreviousMood":
                    command = "minus";
                    break;
                case "SpNameCommandLCV2RemoveMood":
                    if (SydefenValueChecker.IsInteger(value))
                    {
                        Byte intValue = Convert.ToByte(SydefenValueConverter.ConvertToByteDotNetType(value));
                        command = $"removeMood/{intValue}";
                    }
                    break;
                case "SpNameCommandLCV2SetMood":
                    if (SydefenValueChecker.IsInteger(value))
                    {
                        Byte intValue = Convert.ToByte(SydefenValueConverter.ConvertToByteDotNetType(value));
                        command = $"changeTo/{intValue}";
                    }
                    break;
                // RGB controller scenes: calling a scene sends the bare number, and saving one
                // sends "N/learn", so 3 gives "3/learn".
                case "SpNameCommandLCRGBCallScene":
                    if (SydefenValueChecker.IsInteger(value))
                    {
                        Byte intValue = Convert.ToByte(SydefenValueConverter.ConvertToByteDotNetType(value));
                        command = $"{intValue}";
                    }
                    break;
                case "SpNameCommandLCRGBOnOff":
                    if (SydefenValueChecker.IsBoolean(value))
                    {
                        bool boolValue = Convert.ToBoolean(SydefenValueConverter.ConvertToBoolean(value));
                        if (boolValue)
                            command = "on";
                        else
                            command = "off";
                    }
                    break;
                case "SpNameCommandLCRGBSaveScene":
                    if (SydefenValueChecker.IsInteger(value))
                    {
                        Byte intValue = Convert.ToByte(SydefenValueConverter.ConvertToByteDotNetType(value));
                        command = $"{intValue}/learn";
                    }
                    break;
                // Fixed command, sent for any value.
                case "SpNameCommandMeterReset":
                    command = "reset";
                    break;
                // The integer output number is converted to a byte, so 2 gives "output/2".
                case "SpNameCommandNfcCodeTouchTriggerOutput":
                    if (SydefenValueChecker.IsInteger(value))
                    {
                        Byte intValue = Convert.ToByte(SydefenValueConverter.ConvertToByteDotNetType(value));
                        command = $"output/{intValue}";
                    }
                    break;
                case "SpNameCommandPoolAckError":
                    command = "ackError";
                    break;
                case "SpNameCommandPoolAproveHeatingOnOff":
                    if (SydefenValueChecker.IsBoolean(value))
                    {
                        bool boolValue = Convert.ToBoolean(SydefenValueConverter.ConvertToBoolean(value));
                        if (boolValue)
                            command = "approveHeating/0";
                        else
                            command = "approveHeating/1";
                    }
                    break;
                case "SpNameCommandPoolBackwash":
                    command = "backwash";
                    break;
                // The pool time settings for backwash, circulate, delay, drain, filter and rinse
                // each take an integer converted to a byte, so each is limited to 0..255. For
                // example, 10 gives "backwashTime/10".
                case "SpNameCommandPoolBackwashTime":
                    if (SydefenValueChecker.IsInteger(value))
                    {
                        Byte intValue = Convert.ToByte(SydefenValueConverter.ConvertToByteDotNetType(value));
                        command = $"backwashTime/{intValue}";
                    }
                    break;
                // True sends "disable/1" and false sends "disable/0".
                case "SpNameCommandPoolChildLockOnOff":
                    if (SydefenValueChecker.IsBoolean(value))
                    {
                        bool boolValue = Convert.ToBoolean(SydefenValueConverter.ConvertToBoolean(value));
                        if (boolValue)
                            command = "disable/1";
                        else
                            command = "disable/0";
                    }
                    break;
                case "SpNameCommandPoolCirculate":
                    command = "circulate";
                    break;
                case "SpNameCommandPoolCirculateTime":
                    if (SydefenValueChecker.IsInteger(value))
                    {
                        Byte intValue = Convert.ToByte(SydefenValueConverter.ConvertToByteDotNetType(value));
                        command = $"circulateTime/{intValue}";
                    }
                    break;
                // True sends "coverOpen" and false sends "coverClose".
                case "SpNameCommandPoolCoverOpenClose":
                    if (SydefenValueChecker.IsBoolean(value))
                    {
                        bool boolValue = Convert.ToBoolean(SydefenValueConverter.ConvertToBoolean(value));
                        if (boolValue)
                            command = "coverOpen";
                        else
                            command = "coverClose";
                    }
                    break;
                case "SpNameCommandPoolDelayTime":
                    if (SydefenValueChecker.IsInteger(value))
                    {
                        Byte intValue = Convert.ToByte(SydefenValueConverter.ConvertToByteDotNetType(value));
                        command = $"delayTime/{intValue}";
                    }
                    break;
                case "SpNameCommandPoolDrain":
                    command = "drain";
                    break;
                case "SpNameCommandPoolDrainTime":
                    if (SydefenValueChecker.IsInteger(value))
                    {
                        Byte intValue = Convert.ToByte(SydefenValueConverter.ConvertToByteDotNetType(value));
                        command = $"drainTime/{intValue}";
                    }
                    break;
                case "SpNameCommandPoolDrainValveOpenClose":
                    if (SydefenValueChecker.IsBoolean(value))
                    {
                        bool boolValue = Convert.ToBoolean(SydefenValueConverter.ConvertToBoolean(value));
                        if (boolValue)
                            command = "drainValve/0";
                        else
                            command = "drainValve/1";
                    }
                    break;
                // The boolean maps straight to 1 or 0, giving "eco/1" or "eco/0".
                case "SpNameCommandPoolEcoOnOff":
                    if (SydefenValueChecker.IsBoolean(value))
                    {
                        bool boolValue = Convert.ToBoolean(SydefenValueConverter.ConvertToBoolean(value));
                        if (boolValue)
                            command = "eco/1";
                        else
                            command = "eco/0";
                    }
                    break;
                case "SpNameCommandPoolFilter":
                    command = "filter";
                    break;
                case "SpNameCommandPoolFilterTime":
                    if (SydefenValueChecker.IsInteger(value))
                    {
                        Byte intValue = Convert.ToByte(SydefenValueConverter.ConvertToByteDotNetType(value));
                        command = $"filterTime/{intValue}";
                    }
                    break;
                // The boolean maps straight to 1 or 0, giving "pump/1" or "pump/0".
                case "SpNameCommandPoolPumpOnOff":
                    if (SydefenValueChecker.IsBoolean(value))
                    {
                        bool boolValue = Convert.ToBoolean(SydefenValueConverter.ConvertToBoolean(value));
                        if (boolValue)
                            command = "pump/1";
                        else
                            command = "pump/0";
                    }
                    break;
                case "SpNameCommandPoolRinseTime":
                    if (SydefenValueChecker.IsInteger(value))
                    {
                        Byte intValue = Convert.ToByte(SydefenValueConverter.ConvertToByteDotNetType(value));
                        command = $"rinseTime/{intValue}";
                    }
                    break;
                // Operating mode, temperature mode and valve position take integer codes converted
                // to bytes, for example "operatingMode/2".
                case "SpNameCommandPoolSetOperatingMode":
                    if (SydefenValueChecker.IsInteger(value))
                    {
                        Byte intValue = Convert.ToByte(SydefenValueConverter.ConvertToByteDotNetType(value));
                        command = $"operatingMode/{intValue}";
                    }
                    break;
                case "SpNameCommandPoolSetTempMode":
                    if (SydefenValueChecker.IsInteger(value))
                    {
                        Byte intValue = Convert.ToByte(SydefenValueConverter.ConvertToByteDotNetType(value));
                        command = $"tempMode/{intValue}";
                    }
                    break;
                case "SpNameCommandPoolSkipDelay":
                    command = "skipDelay";
                    break;
                // Target temperature with one decimal in the invariant culture, so 28 gives
                // "targetTemp/28.0".
                case "SpNameCommandPoolTargetTemp":
                    if (SydefenValueChecker.IsNumeric(value))
                    {
                        float intValue = Convert.ToSingle(SydefenValueConverter.ConvertToNumericDotNetType(value));
                        command = $"targetTemp/{intValue.ToString("0.0", System.Globalization.CultureInfo.InvariantCulture)}";
                    }
                    break;
                case "SpNameCommandPoolValvePosition":
                    if (SydefenValueChecker.IsInteger(value))
                    {
                        Byte intValue = Convert.ToByte(SydefenValueConverter.ConvertToByteDotNetType(value));
                        command = $"valvePos/{intValue}";
                    }
                    break;
                // True sends "on" and false sends "off". The pulse case below needs no value.
                case "SpNameCommandPushButtonOnOff":
                    if (SydefenValueChecker.IsBoolean(value))
                    {
                        bool boolValue = Convert.ToBoolean(SydefenValueConverter.ConvertToBoolean(value));
                        if (boolValue)
                            command = "on";
                        else
                            command = "off";
                    }
                    break;
                case "SpNameCommandPushButtonPulse":
                    command = "pulse";
                    break;
                // Radio selection sends the bare number, so 3 gives "3".
                case "SpNameCommandRadioId":
                    if (SydefenValueChecker.IsInteger(value))
                    {
                        Byte intValue = Convert.ToByte(SydefenValueConverter.ConvertToByteDotNetType(value));
                        command = $"{intValue}";
                    }
                    break;
                case "SpNameCommandRadioReset":
                    command = "reset";
                    break;
                // The four colour buttons send fixed texts and ignore the value.
                case "SpNameCommandRemoteBtnBlue":
                    command = "btnblue";
                    break;
                case "SpNameCommandRemoteBtnGreen":
                    command = "btngreen";
                    break;
                case "SpNameCommandRemoteBtnRed":
                    command = "btnred";
                    break;
                case "SpNameCommandRemoteBtnYellow":
                    command = "btnyellow";
                    break;
                // Each direction key is a press and release pair. True sends the key ("dirdown")
                // and false sends its release ("dirdownoff"). Left, right and up follow the same
                // pattern, while OK is a single fixed command.
                case "SpNameCommandRemoteDirDown":
                    if (SydefenValueChecker.IsBoolean(value))
                    {
                        bool boolValue = Convert.ToBoolean(SydefenValueConverter.ConvertToBoolean(value));
                        if (boolValue)
                            command = "dirdown";
                        else
                            command = "dirdownoff";
                    }
                    break;
                case "SpNameCommandRemoteDirLeft":
                    if (SydefenValueChecker.IsBoolean(value))
                    {
                        bool boolValue = Convert.ToBoolean(SydefenValueConverter.ConvertToBoolean(value));
                        if (boolValue)
                            command = "dirleft";
                        else
                            command = "dirleftoff";
                    }
                    break;
                case "SpNameCommandRemoteDirOk":
                    command = "dirok";
                    break;
                case "SpNameCommandRemoteDirRight":
                    if (SydefenValueChecker.IsBoolean(value))
                    {
                        bool boolValue = Convert.ToBoolean(SydefenValueConverter.ConvertToBoolean(value));
                        if (boolValue)
                            command = "dirright";
                        else
                            command = "dirrightoff";
                    }
                    break;
                case "SpNameCommandRemoteDirUp":
                    if (SydefenValueChecker.IsBoolean(value))
                    {
                        bool boolValue = Convert.ToBoolean(SydefenValueConverter.ConvertToBoolean(value));
                        if (boolValue)
                            command = "dirup";
                        else
                            command = "dirupoff";
                    }
                    break;
                case "SpNameCommandRemoteExit":
                    command = "exit";
                    break;
                case "SpNameCommandRemoteForward":
                    command = "forward";
                    break;
                case "SpNameCommandRemoteGuide":
                    command = "guide";
                    break;
                case "SpNameCommandRemoteInfo":
                    command = "info";
                    break;
                case "SpNameCommandRemoteMenu":
                    command = "menu";
                    break;
                case "SpNameCommandRemoteMode":
                    if (SydefenValueChecker.IsInteger(value))
                    {
                        Byte intValue = Convert.ToByte(SydefenValueConverter.ConvertToByteDotNetType(value));
                        command = $"mode/{intValue}";
                    }
                    break;
                case "SpNameCommandRemoteMute":
                    command = "mute";
                    break;
                case "SpNameCommandRemoteNext":
                    command = "next";
                    break;
                // A single digit key becomes "num" followed by the number with no slash, so 7
                // gives "num7".
                case "SpNameCommandRemoteDigit":
                    if (SydefenValueChecker.IsInteger(value))
                    {
                        Byte intValue = Convert.ToByte(SydefenValueConverter.ConvertToByteDotNetType(value));
                        command = $"num{intValue}";
                    }
                    break;
                // A whole number goes out as "number/N" using a UInt32. Values up to 4294967295
                // fit, and negative values throw OverflowException.
                case "SpNameCommandRemoteNumber":
                    if (SydefenValueChecker.IsInteger(value))
                    {
                        UInt32 intValue = Convert.ToUInt32(SydefenValueConverter.ConvertToNumericDotNetType(value));
                        command = $"number/{intValue}";
                    }
                    break;
                case "SpNameCommandRemoteOff":
                    command = "off";
                    break;
                case "SpNameCommandRemoteOn":
                    command = "on";
                    break;
                case "SpNameCommandRemotePause":
                    command = "pause";
                    break;
                case "SpNameCommandRemotePlay":
                    command = "play";
                    break;
                case "SpNameCommandRemotePrevious":
                    command = "previous";
                    break;
                // The program and volume keys use the same press and release pattern as the
                // direction keys, for example "prgminus" followed by "prgminusoff".
                case "SpNameCommandRemotePrgMinus":
                    if (SydefenValueChecker.IsBoolean(value))
                    {
                        bool boolValue = Convert.ToBoolean(SydefenValueConverter.ConvertToBoolean(value));
                        if (boolValue)
                            command = "prgminus";
                        else
                            command = "prgminusoff";
                    }
                    break;
                case "SpNameCommandRemotePrgPlus":
                    if (SydefenValueChecker.IsBoolean(value))
                    {
                        bool boolValue = Convert.ToBoolean(SydefenValueConverter.ConvertToBoolean(value));
                        if (boolValue)
                            command = "prgplus";
                        else
                            command = "prgplusoff";
                    }
                    break;
                case "SpNameCommandRemoteReset":
                    command = "reset";
                    break;
                case "SpNameCommandRemoteReturn":
                    command = "return";
                    break;
                case "SpNameCommandRemoteRewind":
                    command = "rewind";
                    break;
                case "SpNameCommandRemoteStop":
                    command = "stop";
                    break;
                case "SpNameCommandRemoteVolMinus":
                    if (SydefenValueChecker.IsBoolean(value))
                    {
                        bool boolValue = Convert.ToBoolean(SydefenValueConverter.ConvertToBoolean(value));
                        if (boolValue)
                            command = "volminus";
                        else
                            command = "volminusoff";
                    }
                    break;
                case "SpNameCommandRemoteVolPlus":
                    if (SydefenValueChecker.IsBoolean(value))
                    {
                        bool boolValue = Convert.ToBoolean(SydefenValueConverter.ConvertToBoolean(value));
                        if (boolValue)
                            command = "volplus";
                        else
                            command = "volplusoff";
                    }
                    break;
                // True sends "fanon" and false sends "fanoff".
                case "SpNameCommandSaunaFanOnOff":
                    if (SydefenValueChecker.IsBoolean(value))
                    {
                        bool boolValue = Convert.ToBoolean(SydefenValueConverter.ConvertToBoolean(value));
                        if (boolValue)
                            command = "fanon";
                        else
                            command = "fanoff";
                    }
                    break;
                // The next-state command is sent as "pulse" and ignores the value.
                case "SpNameCommandSaunaNextState":
                    command = "pulse";
                    break;
                case "SpNameCommandSaunaOnOff":
                    if (SydefenValueChecker.IsBoolean(value))
                    {
                        bool boolValue = Convert.ToBoolean(SydefenValueConverter.ConvertToBoolean(value));
                        if (boolValue)
                            command = "on";
                        else
                            command = "off";
                    }
                    break;
                // The humidity is formatted with one decimal by ToString("0.0") without an
                // explicit culture, so the decimal separator follows the current culture.
                case "SpNameCommandSaunaSetHumidity":
                    if (SydefenValueChecker.IsNumeric(value))
                    {
                        float intValue = Convert.ToSingle(SydefenValueConverter.ConvertToNumericDotNetType(value));
                        command = $"humidity/{intValue.ToString("0.0")}";
                    }
                    break;
                // The mode number is appended with no slash, so 2 gives "mode2".
                case "SpNameCommandSaunaSetMode":
                    if (SydefenValueChecker.IsInteger(value))
                    {
                        Byte intValue = Convert.ToByte(SydefenValueConverter.ConvertToByteDotNetType(value));
                        command = $"mode{intValue}";
                    }
                    break;
                // Temperature with one decimal in the invariant culture, so 80 gives "temp/80.0".
                case "SpNameCommandSaunaSetTemperature":
                    if (SydefenValueChecker.IsNumeric(value))
                    {
                        float intValue = Convert.ToSingle(SydefenValueConverter.ConvertToNumericDotNetType(value));
                        command = $"temp/{intValue.ToString("0.0", System.Globalization.CultureInfo.InvariantCulture)}";
                    }
                    break;
                case "SpNameCommandSaunaStartTimer":
                    command = "starttimer";
                    break;
                // The text sent is value itself, formatted by string interpolation, so a value of
                // 35 gives "35".
                case "SpNameCommandSliderPosition":
                    if (SydefenValueChecker.IsNumeric(value))
                    {
                        int intValue = Convert.ToInt32(SydefenValueConverter.ConvertToNumericDotNetType(value));
                        command = $"{value}";
                    }
                    break;
                case "SpNameCommandSmokeAlarmMute":
                    command = "mute";
                    break;
                case "SpNameCommandSmokeAlarmQuit":
                    command = "quit";
                    break;
                // The integer is converted to UInt16, so 1 gives "servicemode/1".
                case "SpNameCommandSmokeAlarmServiceMode":
                    if (SydefenValueChecker.IsInteger(value))
                    {
                        UInt32 intValue = Convert.ToUInt16(SydefenValueConverter.ConvertToNumericDotNetType(value));
                        command = $"servicemode/{intValue}";
                    }
                    break;
                // True sends "on" and false sends "off".
                case "SpNameCommandSwitchOnOff":
                    if (SydefenValueChecker.IsBoolean(value))
                    {
                        bool boolValue = Convert.ToBoolean(SydefenValueConverter.ConvertToBoolean(value));
                        if (boolValue)
                            command = "on";
                        else
                            command = "off";
                    }
                    break;
                // Same on/off mapping as the switch. Pulse is a separate fixed command below.
                case "SpNameCommandTimedSwitchOnOff":
                    if (SydefenValueChecker.IsBoolean(value))
                    {
                        bool boolValue = Convert.ToBoolean(SydefenValueConverter.ConvertToBoolean(value));
                        if (boolValue)
                            command = "on";
                        else
                            command = "off";
                    }
                    break;
                case "SpNameCommandTimedSwitchPulse":
                    command = "pulse";
                    break;
                // The float is interpolated with no format string, so its text follows the current
                // culture. For example, 12.5 may be sent as "12.5" or "12,5".
                case "SpNameCommandUDLRAValue":
                    if (SydefenValueChecker.IsNumeric(value))
                    {
                        float intValue = Convert.ToSingle(SydefenValueConverter.ConvertToNumericDotNetType(value));
                        command = $"{intValue}";
                    }
                    break;
                // Hold-style pair: true sends "DownOn" and false sends "DownOff". The up case uses
                // "UpOn" and "UpOff".
                case "SpNameCommandUDLRDDownOnOff":
                    if (SydefenValueChecker.IsBoolean(value))
                    {
                        bool boolValue = Convert.ToBoolean(SydefenValueConverter.ConvertToBoolean(value));
                        if (boolValue)
                            command = "DownOn";
                        else
                            command = "DownOff";
                    }
                    break;
                case "SpNameCommandUDLRDPulseDown":
                    command = "PulseDown";
                    break;
                case "SpNameCommandUDLRDPulseUp":
                    command = "PulseUp";
                    break;
                case "SpNameCommandUDLRDUpOnOff":
                    if (SydefenValueChecker.IsBoolean(value))
                    {
                        bool boolValue = Convert.ToBoolean(SydefenValueConverter.ConvertToBoolean(value));
                        if (boolValue)
                            command = "UpOn";
                        else
                            command = "UpOff";
                    }
                    break;
                // As with the slider, the text sent is value itself, so 3 gives "3".
                case "SpNameCommandValueSelectorValue":
                    if (SydefenValueChecker.IsNumeric(value))
                    {
                        int intValue = Convert.ToInt32(SydefenValueConverter.ConvertToNumericDotNetType(value));
                        command = $"{value}";
                    }
                    break;
                case "SpNameCommandVentilationAckFilterChange":
                    command = "ackFilterChange";
                    break;
                // The absence and presence limits take integers converted to bytes, so 20 gives
                // "setAbsenceMax/20".
                case "SpNameCommandVentilationSetAbsenceMax":
                    if (SydefenValueChecker.IsInteger(value))
                    {
                        Byte intValue = Convert.ToByte(SydefenValueConverter.ConvertToByteDotNetType(value));
                        command = $"setAbsenceMax/{intValue}";
                    }
                    break;
                case "SpNameCommandVentilationSetAbsenceMin":
                    if (SydefenValueChecker.IsInteger(value))
                    {
                        Byte intValue = Convert.ToByte(SydefenValueConverter.ConvertToByteDotNetType(value));
                        command = $"setAbsenceMin/{intValue}";
                    }
                    break;
                case "SpNameCommandVentilationSetPresenceMax":
                    if (SydefenValueChecker.IsInteger(value))
                    {
                        Byte intValue = Convert.ToByte(SydefenValueConverter.ConvertToByteDotNetType(value));
                        command = $"setPresenceMax/{intValue}";
                    }
                    break;
                case "SpNameCommandVentilationSetPresenceMin":
                    if (SydefenValueChecker.IsInteger(value))
                    {
                        Byte intValue = Convert.ToByte(SydefenValueConverter.ConvertToByteDotNetType(value));
                        command = $"setPresenceMin/{intValue}";
                    }
                    break;
                // The four timer setters only store duration, mode, profile and speed on the
                // control and are marked internal. Nothing is sent until the trigger case runs.
                case "SpNameCommandVentilationSetTimerIntervall":
                    if (SydefenValueChecker.IsInteger(value))
                    {
                        // Convert.ToUInt16 throws for values outside 0..65535 before anything is
                        // stored.
                        UInt32 intValue = Convert.ToUInt16(SydefenValueConverter.ConvertToNumericDotNetType(value));
                        control.LastDuration = intValue;
                    }
                    controlIsInternal = true;
                    break;
                case "SpNameCommandVentilationSetTimerMode":
                    if (SydefenValueChecker.IsInteger(value))
                    {
                        Byte intValue = Convert.ToByte(SydefenValueConverter.ConvertToByteDotNetType(value));
                        control.LastMode = intValue;
                    }
                    controlIsInternal = true;
                    break;
                case "SpNameCommandVentilationSetTimerProfile":
                    if (SydefenValueChecker.IsInteger(value))
                    {
                        Byte intValue = Convert.ToByte(SydefenValueConverter.ConvertToByteDotNetType(value));
                        control.LastProfile = intValue;
                    }
                    controlIsInternal = true;
                    break;
                case "SpNameCommandVentilationSetTimerSpeed":
                    if (SydefenValueChecker.IsInteger(value))
                    {
                        Byte intValue = Convert.ToByte(SydefenValueConverter.ConvertToByteDotNetType(value));
                        control.LastSpeed = intValue;
                    }
                    controlIsInternal = true;
                    break;
                // Sends the stored timer values in the order duration, speed, mode, profile, for
                // example "setTimer/30,2,1,0". This order differs from the order used by the fan
                // mode-2 trigger.
                case "SpNameCommandVentilationSetTimerTrigger":
                    command = $"setTimer/{control.LastDuration},{control.LastSpeed},{control.LastMode},{control.LastProfile}";
                    break;                    
            }

            // Only a non-empty command reaches the client. The command text is echoed into the
            // debug property whether the send succeeds or fails.
            if (!string.IsNullOrEmpty(command))
            {
                string responseValue;
                string responseCode;
                // Request_SendCommand reports success through its return value. On failure, the
                // response code and value it filled in are added to the debug message.
                if (_Loxone.Request_SendCommand(controlUuid, command, out responseValue, out responseCode))
                {
                    PrintMessageToDebugSp($"Successfully sent command {command}", false, true);
                }
                else
                {
                    PrintMessageToDebugSp($"Error sending command {command}: {responseCode} (Response was {responseValue})");
                }
            }
            else
            {
                // only print error if control was not an internal one like temperature values for fan, ircv2, ventilation
                if (!controlIsInternal)
                {
                    // Reached for unknown keys and for values of the wrong type. The property name
                    // and the value are printed so the rejected write can be traced.
                    PrintMessageToDebugSp($"Error creating command for triggered SP {sharedProperty.Name} with value {value}");
                }
            }
        }
    }
}
