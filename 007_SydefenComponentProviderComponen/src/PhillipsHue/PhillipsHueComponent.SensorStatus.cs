/*
 * Takes a batch of sensor readings from a Philips Hue bridge and republishes the changed values as
 * shared properties of this component. Each sensor in the batch is resolved through three lookups:
 * sensor number to channel id, channel id to configured sensor name, and name to a remembered
 * sensor object. Sensors that fail any lookup are skipped. For the matching sensor type, a value
 * is sent when the sensor has not been seen yet, its lastupdated timestamp has moved forward, or
 * the value differs from the copy held on the remembered object, which is then overwritten for the
 * next batch. Switch button events also start or stop a per-sensor dimm timer, and battery and
 * identification fields are sent whenever they differ from the stored copy.
 */
using Sydefen.Component.Communication.Facade;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.PhillipsHue;
using Sydefen.DMX;
using Sydefen.Layer.Communication.Definitions;
using Sydefen.Utils.PhillipsHue;
using System;
using System.Linq;
using System.Management.Automation.Runspaces;
using Application = System.Windows.Forms.Application;


namespace Sydefen.ComponentProvider.Components.PhillipsHue
{
    public partial class PhillipsHueComponent : SydefenComponent
    {
        /// <summary>
        /// Handler for one sensor status batch; it returns nothing and works only through side
        /// effects. Output goes through SendValue on shared properties, and state is kept by
        /// changing the remembered sensor objects, which later batches compare against. The
        /// response texts are handled first and the sensors after them. Each sensor is processed on
        /// its own, so the order of sensors within Args.Sensors decides only the order of sends,
        /// not which values are sent.
        /// </summary>
        private void _Hue_OnSensorStatusReceived(PhillipsHueSensorSatesReceivedEventArgs Args)
        {
            // The response text is echoed only when it is not empty and Verbose is on. The raw and
            // formatted texts go to two separate diagnostic properties, each prefixed with the
            // current local time from ToLongTimeString, a colon and a newline.
            if (Args.response != "")
            {
                // This check and the one below test the same flag, so either both texts are sent
                // or neither is.
                if (Verbose)
                {
                    this._SPOutStatusUpdates.SendValue(DateTime.Now.ToLongTimeString() + ":" + Environment.NewLine + Args.response);
                }

                if (Verbose)
                {
                    this._SPOutStatusUpdatesFormated.SendValue(DateTime.Now.ToLongTimeString() + ":" + Environment.NewLine + Args.responseFormated );
                }
            }

            // A null sensor list means the batch carries only response text; all sensor processing
            // is then skipped and no remembered state changes.
            if(Args.Sensors != null)
            {
                // Sensors are handled one at a time, and each reads and writes only the remembered
                // entry its own lookups lead to.
                foreach(var oSensor in Args.Sensors)
                {
                    // The try block sits inside the loop, so an exception while handling one
                    // sensor is logged and the loop goes on with the next sensor instead of
                    // dropping the rest of the batch.
                    try
                    {
                        //find the switch
                        if (_SensorIdToChannelIdMap.ContainsKey(oSensor.Number))
                        {
                            // Reached only when the sensor number is mapped. The channel id found
                            // here must also appear in _ChannelMapSensors, and the resulting name
                            // in _Property_Sensors. A missing link at any step leaves the sensor
                            // untouched, with no log entry, so bridge sensors not set up in this
                            // component are ignored.
                            var sChannelId = _SensorIdToChannelIdMap[oSensor.Number];
                            if (_ChannelMapSensors.ContainsKey(sChannelId))
                            {
                                // The configured sensor name found here is also the base from
                                // which every shared property name below is built.
                                var sSensorName = _ChannelMapSensors[sChannelId];
                                if (_Property_Sensors.Contains(sSensorName))
                                {
                                    // oKnownSensor is the only state carried between batches:
                                    // LastChange, LastState, LastValue, LastValue2, LastValue3,
                                    // LastConfigValue1, LastConfigValue2, Battery and the
                                    // identification strings. Every change test below reads one of
                                    // these fields, and the code writes the new reading back into
                                    // it.
                                    var oKnownSensor = _Property_Sensors[sSensorName];

                                    // dtlu receives the parsed lastupdated timestamp and is later
                                    // stored as LastChange.
                                    DateTime dtlu;
                                    // All type-specific updates depend on lastupdated parsing as a
                                    // DateTime. If it does not parse, the type-specific values and
                                    // LastChange stay as they were for this batch. The battery and
                                    // common identification checks further down sit outside this
                                    // block and still run.
                                    if (DateTime.TryParse(oSensor.SensorData.state.lastupdated, out dtlu))
                                    {

                                        //update action
                                        if (oKnownSensor.SensorType == SensorTypes.ZLLSwitch || oKnownSensor.SensorType == SensorTypes.ZGPSwitch)
                                        {
                                            // A switch is skipped only when three things all hold:
                                            // it has been seen before (LastChange is set), the new
                                            // timestamp is not later than LastChange, and the
                                            // button event equals LastState. Example: with
                                            // LastChange 10:00:00 and LastState 1002, a reading of
                                            // 1002 at 10:00:00 sends nothing. The same event at
                                            // 10:00:05, or event 1003 at 10:00:00, goes on to be
                                            // sent. So a repeat press of the same button is seen
                                            // only through the timestamp moving forward.
                                            if (
                                                (!(oKnownSensor.LastChange == DateTime.MinValue) && !(dtlu > oKnownSensor.LastChange)) &&
                                                oKnownSensor.LastState == oSensor.SensorData.state.buttonevent)
                                            {
                                                //nothing has to be updated
                                            }
                                            else
                                            {
                                                //button switch has to be updated because last state detected a change or the last change is earlier than the current change!
                                                if (oSensor.SensorData.state.buttonevent != null)
                                                {
                                                    // ZLLSwitch events map one to one onto four tap
                                                    // properties: 34 to TapButton1, 16 to TapButton2, 17
                                                    // to TapButton3 and 18 to TapButton4. Any other
                                                    // event code sends nothing. Each send is a single
                                                    // true; this code never sends a matching false.
                                                    if (oKnownSensor.SensorType == SensorTypes.ZLLSwitch)
                                                    {
                                                        if (oSensor.SensorData.state.buttonevent == 34)
                                                        {
                                                            // GetSpNameFromSensorName joins the configured
                                                            // sensor name with a suffix to form the internal
                                                            // name of the shared property. The suffix strings
                                                            // are passed exactly as written here, so renaming
                                                            // one also needs the property with that name. A null
                                                            // lookup result means no such property exists, and
                                                            // the value is dropped.
                                                            var oSP = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromSensorName(oKnownSensor.Name, "TapButton1"));
                                                            if (oSP != null)
                                                            {
                                                                // A fresh DataPointBooleanValue is built for each
                                                                // send, so every qualifying event produces its own
                                                                // true.
                                                                oSP.SendValue(new DataPointBooleanValue(true));
                                                            }
                                                        }
                                                        else if (oSensor.SensorData.state.buttonevent == 16)
                                                        {
                                                            var oSP = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromSensorName(oKnownSensor.Name, "TapButton2"));
                                                            if (oSP != null)
                                                            {
                                                                oSP.SendValue(new DataPointBooleanValue(true));
                                                            }
                                                        }
                                                        else if (oSensor.SensorData.state.buttonevent == 17)
                                                        {
                                                            var oSP = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromSensorName(oKnownSensor.Name, "TapButton3"));
                                                            if (oSP != null)
                                                            {
                                                                oSP.SendValue(new DataPointBooleanValue(true));
                                                            }
                                                        }
                                                        else if (oSensor.SensorData.state.buttonevent == 18)
                                                        {
                                                            var oSP = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromSensorName(oKnownSensor.Name, "TapButton4"));
                                                            if (oSP != null)
                                                            {
                                                                oSP.SendValue(new DataPointBooleanValue(true));
                                                            }
                                                        }
                                                    }
                                                    else if (oKnownSensor.SensorType == SensorTypes.ZGPSwitch)
                                                    {
                                                        // Within the ZGPSwitch branch, codes 1002, 1003,
                                                        // 4002 and 4003 send their own released properties
                                                        // and stop the timer. Codes 2001, 2002 and 2003
                                                        // concern DimmSwitchButtonIncrease, and 3001, 3002
                                                        // and 3003 concern DimmSwitchButtonDecrease. Only
                                                        // 2001 and 3001 start the timer; every other listed
                                                        // code stops it. Codes not listed send nothing and
                                                        // leave any running timer alone.
                                                        if (oSensor.SensorData.state.buttonevent == 1002)
                                                        {
                                                            //dimm switch on short release
                                                            var oSP = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromSensorName(oKnownSensor.Name, "SpNameSuffixSensorDimmswitchOnShortReleased"));
                                                            // Short and long release of this button go to
                                                            // separate properties. The timer for this sensor
                                                            // name is stopped after the send, so a release also
                                                            // ends a dimm sequence that an earlier 2001 or 3001
                                                            // started.
                                                            if (oSP != null)
                                                            {
                                                                oSP.SendValue(new DataPointBooleanValue(true));
                                                            }

                                                            //stop timer in case one was running
                                                            StopDimmTimer(oKnownSensor.Name);
                                                        }
                                                        else if (oSensor.SensorData.state.buttonevent == 1003)
                                                        {
                                                            //dimm switch on long release
                                                            var oSP = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromSensorName(oKnownSensor.Name, "SpNameSuffixSensorDimmswitchOnLongReleased"));
                                                            // Same pattern as the short release: send a true
                                                            // pulse on its own property, then stop the dimm
                                                            // timer for this sensor name.
                                                            if (oSP != null)
                                                            {
                                                                oSP.SendValue(new DataPointBooleanValue(true));
                                                            }

                                                            //stop timer in case one was running
                                                            StopDimmTimer(oKnownSensor.Name);
                                                        }
                                                        else if (oSensor.SensorData.state.buttonevent == 4002)
                                                        {
                                                            //dimm switch off short release
                                                            var oSP = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromSensorName(oKnownSensor.Name, "SpNameSuffixSensorDimmswitchOffShortReleased"));
                                                            // The off-side releases mirror the on-side releases,
                                                            // using their own suffixes for the short and long
                                                            // case.
                                                            if (oSP != null)
                                                            {
                                                                oSP.SendValue(new DataPointBooleanValue(true));
                                                            }

                                                            //stop timer in case one was running
                                                            StopDimmTimer(oKnownSensor.Name);
                                                        }
                                                        else if (oSensor.SensorData.state.buttonevent == 4003)
                                                        {
                                                            //dimm switch off long release
                                                            var oSP = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromSensorName(oKnownSensor.Name, "SpNameSuffixSensorDimmswitchOffLongReleased"));
                                                            // Last of the four released codes; like the other
                                                            // three, it sends one true pulse and then stops the
                                                            // timer.
                                                            if (oSP != null)
                                                            {
                                                                oSP.SendValue(new DataPointBooleanValue(true));
                                                            }


                                                            //stop timer in case one was running
                                                            StopDimmTimer(oKnownSensor.Name);
                                                        }
                                                        else if (oSensor.SensorData.state.buttonevent == 2002) //the dimmn on button has been press
                                                        {
                                                            // 2002 sends the same increase property as the press
                                                            // code 2001, but stops the timer instead of starting
                                                            // it. So, from the increase property alone, a 2002
                                                            // cannot be told apart from a 2001.
                                                            var oSP = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromSensorName(oKnownSensor.Name, "DimmSwitchButtonIncrease"));
                                                            if (oSP != null)
                                                            {
                                                                //set property
                                                                oSP.SendValue(new DataPointBooleanValue(true));
                                                            }

                                                            //stop timer in case one was running
                                                            StopDimmTimer(oKnownSensor.Name);
                                                        }
                                                        else if (oSensor.SensorData.state.buttonevent == 3002) //the dimm off button has been press
                                                        {
                                                            // Decrease counterpart of 2002: one decrease pulse,
                                                            // then the timer is stopped.
                                                            var oSP = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromSensorName(oKnownSensor.Name, "DimmSwitchButtonDecrease"));
                                                            if (oSP != null)
                                                            {
                                                                //set property
                                                                oSP.SendValue(new DataPointBooleanValue(true));
                                                            }

                                                            //stop timer in case one was running
                                                            StopDimmTimer(oKnownSensor.Name);
                                                        }
                                                        else if (oSensor.SensorData.state.buttonevent == 2001) //the dimmn on button has been pressed
                                                        {
                                                            // 2001 sends one increase pulse at once, then calls
                                                            // StartDimmTimer with true. The decrease case below
                                                            // does the same with false. The timer is keyed by
                                                            // the sensor name, and the release codes 2003 and
                                                            // 3003, or any of the stop codes above, end it.
                                                            var oSP = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromSensorName(oKnownSensor.Name, "DimmSwitchButtonIncrease"));
                                                            if (oSP != null)
                                                            {
                                                                //set property
                                                                oSP.SendValue(new DataPointBooleanValue(true));
                                                            }

                                                            //start timer!!!!!
                                                            StartDimmTimer(oKnownSensor.Name, true);
                                                        }
                                                        else if (oSensor.SensorData.state.buttonevent == 3001) //the dimm off button has been pressed
                                                        {
                                                            // 3001 is the decrease twin of 2001. The only
                                                            // differences are the property suffix and the false
                                                            // passed to StartDimmTimer.
                                                            var oSP = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromSensorName(oKnownSensor.Name, "DimmSwitchButtonDecrease"));
                                                            if (oSP != null)
                                                            {
                                                                //set property
                                                                oSP.SendValue(new DataPointBooleanValue(true));
                                                            }

                                                            //start dimm timer
                                                            StartDimmTimer(oKnownSensor.Name, false);
                                                        }
                                                        else if (oSensor.SensorData.state.buttonevent == 2003) //the ondimm button has been released
                                                        {
                                                            //stop timer
                                                            StopDimmTimer(oKnownSensor.Name);
                                                        }
                                                        else if (oSensor.SensorData.state.buttonevent == 3003) //the off dimm button has been released
                                                        {
                                                            //stop timer
                                                            StopDimmTimer(oKnownSensor.Name);
                                                        }
                                                    }
                                                }
                                            }

                                            //remember lst state in any case;
                                            oKnownSensor.LastState = oSensor.SensorData.state.buttonevent;
                                        }
                                        else if (oKnownSensor.SensorType == SensorTypes.ZLLLightLevel || oKnownSensor.SensorType == SensorTypes.ZGPLightLevel)
                                        {
                                            // For light level sensors, only lightlevel uses the
                                            // timestamp test. Dark and daylight below are sent
                                            // only when their values differ from LastValue2 and
                                            // LastValue3. So a newer timestamp with an unchanged
                                            // dark flag resends the light level but not the flag.
                                            if (oKnownSensor.LastChange == DateTime.MinValue || dtlu > oKnownSensor.LastChange || CheckValueChaneged(oKnownSensor.LastValue, oSensor.SensorData.state.lightlevel))
                                            {
                                                //light level
                                                var oSP = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromSensorName(oKnownSensor.Name, "SpNameSuffixSensorLightLevel_LightLevel"));
                                                // Without this property the reading is not sent, but
                                                // LastValue is still updated after the block, so the
                                                // missing property does not cause the reading to
                                                // count as changed on every later batch.
                                                if (oSP != null)
                                                {
                                                    // A null lightlevel is passed on as a null value
                                                    // rather than as zero, so consumers can tell a
                                                    // missing reading from darkness.
                                                    if (oSensor.SensorData.state.lightlevel == null)
                                                    {
                                                        oSP.SendValue(null);
                                                    }
                                                    else
                                                    {
                                                        // The value defaults to 0, which is what is sent for
                                                        // any lightlevel of 0 or below.
                                                        float floatValue = 0;
                                                        if (oSensor.SensorData.state.lightlevel > 0) //other wise it is dark
                                                        {
                                                            // The raw value is converted as 10 to the power (v -
                                                            // 1) / 10000: v = 1 gives 1, v = 10001 gives 10, and
                                                            // v = 20001 gives 100. The divisor 10000.0d keeps
                                                            // the exponent fractional. With integer division, v
                                                            // = 15000 would give exponent 1 instead of 1.4999.
                                                            floatValue = (float)Math.Pow(10, ((oSensor.SensorData.state.lightlevel.Value - 1) / 10000.0d));
                                                        }
                                                        // The result goes out as a two-octet float data
                                                        // point, however large the power becomes.
                                                        oSP.SendValue(new DataPoint2OctetFloatValue(floatValue));
                                                    }
                                                }
                                            }
                                            // The raw value is stored, not the converted one, so
                                            // the next CheckValueChaneged compares raw reading to
                                            // raw reading.
                                            oKnownSensor.LastValue = oSensor.SensorData.state.lightlevel;


                                            // The dark flag ignores the timestamp and is sent only
                                            // when it differs from LastValue2, including a change
                                            // to or from null.
                                            if (CheckValueChaneged(oKnownSensor.LastValue2, oSensor.SensorData.state.dark))
                                            {
                                                //it is dark
                                                var oSP = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromSensorName(oKnownSensor.Name, "SpNameSuffixSensorLightLevel_Dark"));
                                                if (oSP != null)
                                                {
                                                    if (oSensor.SensorData.state.dark == null)
                                                    {
                                                        // A null dark flag is sent as null, and the null is
                                                        // then stored, so it is not sent again until a value
                                                        // returns.
                                                        oSP.SendValue(null);
                                                    }
                                                    else
                                                    {
                                                        oSP.SendValue(new DataPointBooleanValue(oSensor.SensorData.state.dark.Value));
                                                    }
                                                }
                                            }
                                            // Stored whether or not the property exists, which
                                            // keeps the change test in step with what the bridge
                                            // last reported.
                                            oKnownSensor.LastValue2 = oSensor.SensorData.state.dark;

                                            // Daylight uses its own slot, LastValue3, and the same
                                            // change-only rule as the dark flag.
                                            if (CheckValueChaneged(oKnownSensor.LastValue3, oSensor.SensorData.state.daylight))
                                            {
                                                //it is daylight
                                                var oSP = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromSensorName(oKnownSensor.Name, "SpNameSuffixSensorLightLevel_Daylight"));
                                                if (oSP != null)
                                                {
                                                    if (oSensor.SensorData.state.daylight == null)
                                                    {
                                                        oSP.SendValue(null);
                                                    }
                                                    else
                                                    {
                                                        oSP.SendValue(new DataPointBooleanValue(oSensor.SensorData.state.daylight.Value));
                                                    }
                                                }
                                            }
                                            // After this line, LastValue, LastValue2 and
                                            // LastValue3 hold the light level, dark and daylight
                                            // of the current batch.
                                            oKnownSensor.LastValue3 = oSensor.SensorData.state.daylight;
                                        }
                                        else if (oKnownSensor.SensorType == SensorTypes.ZLLPresence)
                                        {
                                            // Presence is sent when the sensor is new, the
                                            // timestamp has moved forward, or the value differs
                                            // from LastValue. Unlike the light level sensor, all
                                            // of this sensor's change-tracked state except the
                                            // sensitivity pair is in this one slot.
                                            if (oKnownSensor.LastChange == DateTime.MinValue || dtlu > oKnownSensor.LastChange || CheckValueChaneged(oKnownSensor.LastValue, oSensor.SensorData.state.presence))
                                            {
                                                //it is detecting presence
                                                var oSP = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromSensorName(oKnownSensor.Name, "SpNameSuffixSensorZLLPresence_Presence"));
                                                if (oSP != null)
                                                {
                                                    // A null presence is sent as null rather than as
                                                    // false.
                                                    if (oSensor.SensorData.state.presence == null)
                                                    {
                                                        oSP.SendValue(null);
                                                    }
                                                    else
                                                    {
                                                        oSP.SendValue(new DataPointBooleanValue(oSensor.SensorData.state.presence.Value));
                                                    }
                                                }
                                            }
                                            // LastValue is overwritten on every batch whose
                                            // timestamp parses, so the next comparison is always
                                            // against the most recent reading.
                                            oKnownSensor.LastValue = oSensor.SensorData.state.presence;

                                            // Sensitivity comes from config, not state, and is
                                            // tracked in LastConfigValue1 with no timestamp test.
                                            // The stored copy is written only when a property
                                            // exists and the value is not null. The comparison
                                            // goes through object.Equals, so the stored int and
                                            // the incoming value must also have the same boxed
                                            // type to count as equal.
                                            if (CheckValueChaneged(oKnownSensor.LastConfigValue1, oSensor.SensorData.config.sensitivity))
                                            {

                                                //sensitivity 
                                                var oSP = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromSensorName(oKnownSensor.Name, "SpNameSuffixSensorZLLPresence_Sensitivity"));
                                                if (oSP != null)
                                                {
                                                    // A null sensitivity is sent as null, and
                                                    // LastConfigValue1 is left as it was.
                                                    if(oSensor.SensorData.config.sensitivity == null)
                                                    {
                                                        oSP.SendValue(null); 
                                                    }
                                                    else
                                                    {
                                                        // The cast to byte fits the 8-bit unsigned data
                                                        // point. In the default unchecked context, a value
                                                        // outside 0 to 255 keeps only its low eight bits;
                                                        // for example, 258 would be sent as 2.
                                                        oSP.SendValue(new DataPoint8BitUnsignedValue((byte)oSensor.SensorData.config.sensitivity.Value));
                                                        // The value is remembered as an int, so the next
                                                        // change test compares a boxed int against whatever
                                                        // type sensitivity has.
                                                        oKnownSensor.LastConfigValue1 = (int)oSensor.SensorData.config.sensitivity.Value;
                                                    }
                                                }
                                            }

                                            // Maximum sensitivity follows exactly the same rules
                                            // as sensitivity, using LastConfigValue2 as its slot.
                                            if (CheckValueChaneged(oKnownSensor.LastConfigValue2, oSensor.SensorData.config.sensitivitymax))
                                            {
                                                var oSP = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromSensorName(oKnownSensor.Name, "SpNameSuffixSensorZLLPresence_SensitivityMax"));
                                                if (oSP != null)
                                                {
                                                    if (oSensor.SensorData.config.sensitivitymax == null)
                                                    {
                                                        oSP.SendValue(null);
                                                    }
                                                    else
                                                    {
                                                        // Same byte cast as above; the stored copy in
                                                        // LastConfigValue2 is written only on this non-null
                                                        // path.
                                                        oSP.SendValue(new DataPoint8BitUnsignedValue((byte)oSensor.SensorData.config.sensitivitymax.Value));
                                                        oKnownSensor.LastConfigValue2 = (int)oSensor.SensorData.config.sensitivitymax.Value;
                                                    }
                                                }
                                            }
                                        }
                                        else if (oKnownSensor.SensorType == SensorTypes.ZLLTemperature || oKnownSensor.SensorType == SensorTypes.CLIPTemperature)
                                        {
                                            // The ZLL and CLIP temperature types share the change
                                            // rule and the conversion. They differ only in the
                                            // suffix of the property they send to.
                                            if (oKnownSensor.LastChange == DateTime.MinValue || dtlu > oKnownSensor.LastChange || CheckValueChaneged(oKnownSensor.LastValue, oSensor.SensorData.state.temperature))
                                            {
                                                // oSP starts as null so that a failed lookup under
                                                // either type falls through the single null check
                                                // below.
                                                SharedProperty oSP = null;
                                                
                                                if (oKnownSensor.SensorType == SensorTypes.ZLLTemperature)
                                                {
                                                    oSP = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromSensorName(oKnownSensor.Name, "SpNameSuffixSensorZLLTemperature_Temperature"));

                                                }
                                                else if (oKnownSensor.SensorType == SensorTypes.CLIPTemperature)
                                                {
                                                    oSP = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromSensorName(oKnownSensor.Name, "SpNameSuffixSensorCLIPTemperature_Temperature"));
                                                }
                                                if(oSP != null)
                                                {
                                                    if(oSensor.SensorData.state.temperature == null)
                                                    {
                                                        oSP.SendValue(null); 
                                                    }
                                                    else
                                                    {
                                                        // The cast applies to the raw value before dividing,
                                                        // so the division is floating point: 2150 gives 21.5
                                                        // and 2155 gives 21.55.
                                                        var fValue = (float)oSensor.SensorData.state.temperature.Value / 100;
                                                        // The scaled value is sent, but LastValue below
                                                        // keeps the raw value, so later change tests work on
                                                        // unscaled numbers.
                                                        oSP.SendValue(new DataPoint2OctetFloatValue(fValue));
                                                    }
                                                }

                                            }
                                            // Stored even when no property was found, like every
                                            // other state slot in this method.
                                            oKnownSensor.LastValue = oSensor.SensorData.state.temperature;
                                        }
                                        else if (oKnownSensor.SensorType == SensorTypes.CLIPOpenClose)
                                        {
                                            // Open/close sensors send the open flag when the
                                            // sensor is new, the timestamp is newer, or the flag
                                            // differs from LastValue.
                                            if (oKnownSensor.LastChange == DateTime.MinValue || dtlu > oKnownSensor.LastChange || CheckValueChaneged(oKnownSensor.LastValue, oSensor.SensorData.state.open))
                                            {
                                                var oSP = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromSensorName(oKnownSensor.Name, "SpNameSuffixSensorCLIPOpenClose_Open"));
                                                if (oSP != null)
                                                {
                                                    // A null open flag is passed on as null rather than
                                                    // treated as closed.
                                                    if (oSensor.SensorData.state.open == null)
                                                    {
                                                        oSP.SendValue(null);
                                                    }
                                                    else
                                                    {
                                                        oSP.SendValue(new DataPointBooleanValue(oSensor.SensorData.state.open.Value));
                                                    }
                                                }
                                            }
                                            // The stored flag is what the next batch compares
                                            // against.
                                            oKnownSensor.LastValue = oSensor.SensorData.state.open;
                                        }
                                        else if (oKnownSensor.SensorType == SensorTypes.CLIPPresence)
                                        {
                                            // CLIP presence behaves like ZLL presence but uses its
                                            // own property suffix and has no config values to
                                            // track.
                                            if (oKnownSensor.LastChange == DateTime.MinValue || dtlu > oKnownSensor.LastChange || CheckValueChaneged(oKnownSensor.LastValue, oSensor.SensorData.state.presence))
                                            {
                                                //it is detecting presence
                                                var oSP = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromSensorName(oKnownSensor.Name, "SpNameSuffixSensorCLIPPresence_Presence"));
                                                if (oSP != null)
                                                {
                                                    if (oSensor.SensorData.state.presence == null)
                                                    {
                                                        oSP.SendValue(null);
                                                    }
                                                    else
                                                    {
                                                        oSP.SendValue(new DataPointBooleanValue(oSensor.SensorData.state.presence.Value));
                                                    }
                                                }
                                            }
                                            // Only presence is remembered for this type.
                                            oKnownSensor.LastValue = oSensor.SensorData.state.presence;
                                        }
                                        else if (oKnownSensor.SensorType == SensorTypes.CLIPHumidity)
                                        {
                                            // Humidity uses the same divide-by-100 scaling as
                                            // temperature: a raw 4550 is sent as 45.5.
                                            if (oKnownSensor.LastChange == DateTime.MinValue || dtlu > oKnownSensor.LastChange || CheckValueChaneged(oKnownSensor.LastValue, oSensor.SensorData.state.humidity))
                                            {
                                                //humidity
                                                var oSP = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromSensorName(oKnownSensor.Name, "SpNameSuffixSensorCLIPHumidity_Humidity"));
                                                if (oSP != null)
                                                {
                                                    if (oSensor.SensorData.state.humidity == null)
                                                    {
                                                        oSP.SendValue(null);
                                                    }
                                                    else
                                                    {
                                                        // The float cast happens before the division, so two
                                                        // decimal places survive.
                                                        var fValue = (float)oSensor.SensorData.state.humidity.Value / 100;
                                                        oSP.SendValue(new DataPoint2OctetFloatValue(fValue));
                                                    }
                                                }
                                            }
                                            // The raw value is remembered, not the scaled one.
                                            oKnownSensor.LastValue = oSensor.SensorData.state.humidity;
                                        }
                                        else if (oKnownSensor.SensorType == SensorTypes.CLIPLightlevel)
                                        {
                                            // The CLIP light level type handles only the daylight
                                            // flag, in LastValue, under the standard new,
                                            // newer-timestamp or changed-value rule.
                                            if (oKnownSensor.LastChange == DateTime.MinValue || dtlu > oKnownSensor.LastChange || CheckValueChaneged(oKnownSensor.LastValue, oSensor.SensorData.state.daylight))
                                            {
                                                //it is daylight
                                                var oSP = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromSensorName(oKnownSensor.Name, "SpNameSuffixSensorDaylight_Daylight"));
                                                if (oSP != null)
                                                {
                                                    if (oSensor.SensorData.state.daylight == null)
                                                    {
                                                        oSP.SendValue(null);
                                                    }
                                                    else
                                                    {
                                                        oSP.SendValue(new DataPointBooleanValue(oSensor.SensorData.state.daylight.Value));
                                                    }
                                                }
                                            }
                                            // Same slot, LastValue, that the other types use for
                                            // their main value.
                                            oKnownSensor.LastValue = oSensor.SensorData.state.daylight;
                                        }
                                        else if (oKnownSensor.SensorType == SensorTypes.CLIPGenericFlag)
                                        {
                                            // A generic flag is sent as a boolean data point under
                                            // the same three-way rule.
                                            if (oKnownSensor.LastChange == DateTime.MinValue || dtlu > oKnownSensor.LastChange || CheckValueChaneged(oKnownSensor.LastValue, oSensor.SensorData.state.flag))
                                            {
                                                var oSP = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromSensorName(oKnownSensor.Name, "SpNameSuffixSensorCLIPGenericFlag_Flag"));
                                                if (oSP != null)
                                                {
                                                    if (oSensor.SensorData.state.flag == null)
                                                    {
                                                        oSP.SendValue(null);
                                                    }
                                                    else
                                                    {
                                                        oSP.SendValue(new DataPointBooleanValue(oSensor.SensorData.state.flag.Value));
                                                    }
                                                }
                                            }
                                            oKnownSensor.LastValue = oSensor.SensorData.state.flag;
                                        }
                                        else if (oKnownSensor.SensorType == SensorTypes.CLIPGenericStatus)
                                        {
                                            // Generic status is the only state value sent as a
                                            // four-octet signed data point; the value is not
                                            // scaled.
                                            if (oKnownSensor.LastChange == DateTime.MinValue || dtlu > oKnownSensor.LastChange || CheckValueChaneged(oKnownSensor.LastValue, oSensor.SensorData.state.status))
                                            {
                                                //status
                                                var oSP = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromSensorName(oKnownSensor.Name, "SpNameSuffixSensorCLIPGenericStatus_Status"));
                                                if (oSP != null)
                                                {
                                                    if (oSensor.SensorData.state.status == null)
                                                    {
                                                        oSP.SendValue(null);
                                                    }
                                                    else
                                                    {
                                                        // The Value of the nullable status is wrapped
                                                        // directly.
                                                        oSP.SendValue(new DataPoint4OctetSignedValue(oSensor.SensorData.state.status.Value));
                                                    }
                                                }
                                            }
                                            // The last type-specific branch. Sensor types that
                                            // match no branch send nothing, but they still get
                                            // LastChange updated below.
                                            oKnownSensor.LastValue = oSensor.SensorData.state.status;
                                        }

                                        // LastChange is updated only after the type branch, so the
                                        // comparisons above saw the previous timestamp. Any sensor
                                        // with a parseable timestamp gets it, whatever its type.
                                        oKnownSensor.LastChange = dtlu;
                                    }

                                    //update battery
                                    if (oKnownSensor.SensorType == SensorTypes.ZGPSwitch)
                                    {
                                        // Only ZGPSwitch sensors have their battery reported here.
                                        // It is sent whenever it differs from the stored copy,
                                        // with no timestamp test, and even when lastupdated did
                                        // not parse.
                                        if (oKnownSensor.Battery != oSensor.SensorData.config.battery)
                                        {
                                            var oSP = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromSensorName(oKnownSensor.Name, "DimmSwitchBattery"));
                                            if (oSP != null)
                                            {
                                                // Sent as an 8-bit unsigned data point, while the
                                                // stored copy below is kept as sbyte.
                                                oSP.SendValue(new DataPoint8BitUnsignedValue((byte)oSensor.SensorData.config.battery));
                                            }
                                            // Battery is stored even when the property is missing,
                                            // so the difference check above stays quiet until the
                                            // reading changes.
                                            oKnownSensor.Battery = (sbyte)oSensor.SensorData.config.battery;
                                        }
                                    }

                                    //common parameters to all sensors
                                    if (oKnownSensor.ManufacturerName != oSensor.SensorData.manufacturername) 
                                    {
                                        // Manufacturer, model id, software version and unique id
                                        // apply to every known sensor type. They bypass both the
                                        // timestamp and CheckValueChaneged, and are sent whenever
                                        // string inequality finds the stored copy different.
                                        var oSP = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromSensorName(oKnownSensor.Name, "SpNameSuffixSensorCommonManufacturerName"));
                                        if (oSP != null)
                                        {
                                            // The raw string is sent without wrapping it in a data
                                            // point type.
                                            oSP.SendValue(oSensor.SensorData.manufacturername);
                                        }
                                        // Updated even without a property, so a missing property
                                        // does not trigger a resend on each batch.
                                        oKnownSensor.ManufacturerName = oSensor.SensorData.manufacturername;
                                    }

                                    // The model id follows the same rule as the manufacturer name,
                                    // under its own property suffix.
                                    if (oKnownSensor.modelId != oSensor.SensorData.modelid)
                                    {
                                        var oSP = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromSensorName(oKnownSensor.Name, "SpNameSuffixSensorCommonModelId"));
                                        if (oSP != null)
                                        {
                                            oSP.SendValue(oSensor.SensorData.modelid);
                                        }
                                        oKnownSensor.modelId = oSensor.SensorData.modelid;
                                    }

                                    // The software version is checked the same way, so a firmware
                                    // change on the bridge side shows up as one send.
                                    if (oKnownSensor.SwVersion != oSensor.SensorData.swversion)
                                    {
                                        var oSP = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromSensorName(oKnownSensor.Name, "SpNameSuffixSensorCommonSwVersion"));
                                        if (oSP != null)
                                        {
                                            oSP.SendValue(oSensor.SensorData.swversion);
                                        }
                                        oKnownSensor.SwVersion = oSensor.SensorData.swversion;
                                    }

                                    // The unique id is the last common field; after this, the
                                    // remembered entry reflects the whole current reading.
                                    if (oKnownSensor.UniqueId != oSensor.SensorData.uniqueid)
                                    {
                                        var oSP = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromSensorName(oKnownSensor.Name, "SpNameSuffixSensorCommonUniqueId"));
                                        if (oSP != null)
                                        {
                                            oSP.SendValue(oSensor.SensorData.uniqueid);
                                        }
                                        oKnownSensor.UniqueId = oSensor.SensorData.uniqueid;
                                    }

                                }
                            }
                        }

                    }
                    catch (Exception ex)
                    {
                        // Only the exception message is traced; the sensor number and stack trace
                        // are not. Sends already made for this sensor before the exception stay in
                        // effect, while later fields of the same sensor are skipped until the next
                        // batch.
                        SimpleTrace.Error("Philips Hue - SensorStatusReceived Exception: " + ex.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Null-aware inequality for values passed as object. Both null counts as no change;
        /// exactly one null counts as a change; otherwise the first value's Equals decides. Because
        /// values arrive boxed, numbers are equal only if their runtime types also match, so a
        /// boxed int 5 and a boxed long 5 count as changed.
        /// </summary>
        private bool CheckValueChaneged(object channelValue, object value)
        {
            // Two nulls mean there was no reading before and there is still none, so nothing is
            // sent.
            if (channelValue == null && value == null)
            {
                return false;
            }
            else if (channelValue == null && value != null)
            {
                // First reading after an absent one counts as a change; for example, null to true
                // returns true.
                return true;
            }
            else if (channelValue != null && value == null)
            {
                // A reading that disappears also counts as a change, which lets the callers send a
                // null value.
                return true;
            }
            else
            {
                // Both values are present, so channelValue.Equals cannot throw for a null receiver
                // here; for example, boxed true against boxed false returns true.
                return !channelValue.Equals(value);
            }
        }

    }
}
