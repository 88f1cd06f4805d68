/*
 * Runs an HTTP or HTTPS REST server inside a component and connects it to the component's shared
 * properties, so a remote client can read and drive the configured lights, switches, blinds,
 * thermostats and scenes. The Devices property drives two things: the per-device shared properties
 * created in InitDynamicProperties, and the description and state tables that FillChannelMaps
 * builds. A client logs in to get a bearer token, then queries those tables or posts actions; each
 * action updates a state and sends values out on the matching shared properties. Incoming
 * shared-property values update the same states, and a timer expires idle tokens.
 */
using Dart;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.ComponentUtils;
using Sydefen.Definitions;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.Veldaza;
using Sydefen.Properties;
using Sydefen.Utils.CertificateHelper;
using Sydefen.Utils.Conversion;
using Sydefen.Utils.LogViewer;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using System.Web;

namespace Sydefen.ComponentProvider.Components.Veldaza
{
    /// <summary>
    /// The component keeps state in three places: configured properties read through GetValue and
    /// SetValue, per-instance lookup maps, and two static tables shared by every instance of the
    /// class. Request handling runs on thread-pool threads, while shared-property handlers and
    /// lifecycle calls arrive on other threads, and all of them use the same dictionaries.
    /// </summary>
    public class VeldazaComponent : SydefenComponent
    {
        #region propeties

        /// <summary>
        /// Configured entries keyed by their channel ID string. Zone and room entries sit in the
        /// same list as real devices and are told apart only by DeviceType. A new value set through
        /// TriggerValue rebuilds the shared properties and the lookup maps.
        /// </summary>
        public VeldazaDeviceList _Property_Devices
        {
            get
            {
                return (VeldazaDeviceList)GetValue("Devices");
            }
            set
            {
                SetValue("Devices", value);
            }
        }

        /// <summary>
        /// Persisted driver switch, copied into _DriverActivated by AfterLoad and TurnOn. The
        /// SpDriverOnOff input changes only that runtime flag, never this property.
        /// </summary>
        public bool _Property_DriverOnOff
        {
            get
            {
                return (bool)GetValue("DriverOnOff");
            }
            set
            {
                SetValue("DriverOnOff", value);
            }
        }

        /// <summary>
        /// Idle lifetime of a session token in minutes. The expiry timer multiplies it by 60 000,
        /// so the default of 5 becomes 300 000 ms.
        /// </summary>
        public int _Property_TokenInvalidationTime
        {
            get
            {
                return (int)GetValue("TokenInvalidationTime");
            }
            set
            {
                SetValue("TokenInvalidationTime", value);
            }
        }

        /// <summary>
        /// TCP port used by both the listener prefix and the certificate binding. TriggerPort
        /// passes the value through ToUInt16, so anything outside 0 to 65535 is rejected with the
        /// conversion message.
        /// </summary>
        public int _Property_Port
        {
            get
            {
                return (int)GetValue("Port");
            }
            set
            {
                SetValue("Port", value);
            }
        }

        /// <summary>
        /// Chooses between the https and http listener prefix, and whether InitVeldaza tries to
        /// bind a certificate to the port first.
        /// </summary>
        public bool _Property_UseSSL
        {
            get
            {
                return (bool)GetValue("UseSSL");
            }
            set
            {
                SetValue("UseSSL", value);
            }
        }

        /// <summary>
        /// Login name compared with the User field of a login POST body; string.Equals makes the
        /// comparison exact and case-sensitive.
        /// </summary>
        public string _Property_User
        {
            get
            {
                return (string)GetValue("User");
            }
            set
            {
                SetValue("User", value);
            }
        }

        /// <summary>
        /// Password compared together with User during login, using the same exact, case-sensitive
        /// match.
        /// </summary>
        public string _Property_Password
        {
            get
            {
                return (string)GetValue("Password");
            }
            set
            {
                SetValue("Password", value);
            }
        }
        #endregion

        /// <summary>
        /// Registers the configurable properties with their defaults and creates the fixed shared
        /// properties: the driver switch input and the state, debug and last-request outputs. These
        /// fields must be set before the server runs, because request handling and StopListening
        /// send values on them.
        /// </summary>
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();

            //Define properties
            AddProperty("Devices", typeof(VeldazaDeviceList), ePropertyTypes.One, new VeldazaDeviceList());
            // Until the configuration overrides these, a fresh component listens on port 8080 with
            // SSL switched on.
            AddProperty("Port", typeof(int), ePropertyTypes.One, 8080);
            AddProperty("TokenInvalidationTime", typeof(int), ePropertyTypes.One, 5); //minutes
            AddProperty("User", typeof(string), ePropertyTypes.One, "veldaza");
            AddProperty("Password", typeof(string), ePropertyTypes.One, "veldaza");
            AddProperty("UseSSL", typeof(bool), ePropertyTypes.One, true);
            // The driver starts switched off, so a new component opens no port until DriverOnOff
            // or the switch input turns it on.
            AddProperty("DriverOnOff", typeof(bool), ePropertyTypes.One, false);

            // The switch input accepts a plain bool or a DataPointBooleanValue;
            // SPHandler_DriverOnOff checks the incoming value with IsBoolean before it acts.
            _spInOutDriverOnOff = SharedProperties.AddSharedProperty(base.GetID, "SpDriverOnOff", typeof(DataPointBooleanValue), new Type[2]
            {
                typeof(bool),
                typeof(DataPointBooleanValue)
            }, SPHandler_DriverOnOff);

            // DriverState reports whether the listener is running; InitVeldaza and StopListening
            // write it.
            _spOutDriverState = SharedProperties.AddSharedProperty(base.GetID, "DriverState", typeof(DataPointBooleanValue));
            _spOutDebug = SharedProperties.AddSharedProperty(base.GetID, "Debug", typeof(string));
            // LastRequestUrl receives one line per incoming request, holding the local time, the
            // remote endpoint and the raw URL.
            _spOutLastRequest = SharedProperties.AddSharedProperty(base.GetID, "LastRequestUrl", typeof(string));
        }

        /// <summary>
        /// Runs once every component is on. It first rebuilds the lookup maps. If the driver is
        /// active, it starts the REST server on a background task, so this call does not wait for
        /// certificate binding or listener start-up. Finally it echoes the activation flag on the
        /// switch output.
        /// </summary>
        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            base.SendValuesAfterAllComponentsAreTurnedOn();
            FillChannelMaps();

            if (_DriverActivated)
            {
                Task.Factory.StartNew(() =>
                {
                    InitVeldaza();
                });
            }

            _spInOutDriverOnOff.SendValue(new DataPointBooleanValue(_DriverActivated));
        }

        /// <summary>
        /// Builds a readable display name for the per-device shared properties. The name is split
        /// on '#' into zone, room, type and channel parts. Zone and room ids become their
        /// configured names with the id in brackets, the type becomes localized text, and a known
        /// suffix becomes '#' plus a localized action text. For example, 'Zone 1#Room 2#Light#Lamp
        /// (12)_OnOff', with zone 1 and room 2 known, becomes '&lt;zone name&gt; (1)#&lt;room
        /// name&gt; (2)#&lt;light text&gt;#Lamp (12)#&lt;on/off text&gt;'.
        /// </summary>
        public override void GetAdditionalInfo(string spName, SharedPropertyInfo spinf)
        {            
            // A null or empty name, or a missing info object, leaves everything unchanged.
            if (String.IsNullOrEmpty(spName) || spinf == null) return;
            SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(spName);
            // Only names that contain '#Room' and have at least four parts are treated as device
            // properties. Any other name keeps whatever DisplayName spinf already carries.
            if (spName.Contains("#Room"))
            {
                string[] tokens = spName.Split('#');
                if (tokens.Length >= 4)
                {
                    string zone = tokens[0];
                    string room = tokens[1];
                    string type = tokens[2];

                    int zoneId = -1;
                    int roomId = -1;
                    // The 'Zone ' and 'Room ' prefixes are stripped before parsing, so 'Zone 3'
                    // yields 3. Both ids must parse before either name is replaced. An id with no
                    // configured name keeps its raw part.
                    if( int.TryParse(tokens[0].Replace("Zone ", ""), out zoneId) && int.TryParse(tokens[1].Replace("Room ", ""), out roomId) )
                    {
                        if(ZoneNamesById.ContainsKey(zoneId))
                        {
                            zone = ZoneNamesById[zoneId] + " (" + zoneId.ToString() + ")";
                        }
                        if(RoomNamesById.ContainsKey(roomId))
                        {
                            room = RoomNamesById[roomId] + " (" + roomId.ToString() + ")";
                        }
                    }

                    // The type part is compared with the enum member names; a type that matches
                    // none of the five keeps its raw text.
                    if (tokens[2] == VeldazaDeviceTypes.Light.ToString())
                    {
                        type = PDRes.GetString("Veldaza.TypeLight");
                    }
                    if(tokens[2] == VeldazaDeviceTypes.Switch.ToString())
                    {
                        type = PDRes.GetString("Veldaza.TypeSwitch");
                    }
                    if (tokens[2] == VeldazaDeviceTypes.Blind.ToString())
                    {
                        type = PDRes.GetString("Veldaza.TypeBlind");
                    }
                    if (tokens[2] == VeldazaDeviceTypes.Thermostat.ToString())
                    {
                        type = PDRes.GetString("Veldaza.TypeThermostat");
                    }
                    if (tokens[2] == VeldazaDeviceTypes.Scene.ToString())
                    {
                        type = PDRes.GetString("Veldaza.TypeScene");
                    }
                    
                    // Every part after the type is joined back with '#', so a channel name that
                    // itself contains '#' comes through the split unchanged.
                    string channelname = "";
                    for(int i = 3; i<tokens.Length; i++)
                    {
                        if (channelname != "")
                        {
                            channelname += "#";
                        }
                        channelname += tokens[i];
                    }
                    spinf.DisplayName = zone + "#" + room + "#" + type + "#" + channelname;
                    // The suffix tests are exclusive. '_BrightnessScaled' does not end with
                    // '_Brightness', and '_ColorR' does not end with '_Color', so each suffix
                    // reaches its own branch.
                    if (spinf.DisplayName.EndsWith("_OnOff"))
                    {
                        spinf.DisplayName = spinf.DisplayName.Replace("_OnOff", "#" + PDRes.GetString("Veldaza.ActionOnOff"));
                    }
                    else if (spinf.DisplayName.EndsWith("_Brightness"))
                    {
                        spinf.DisplayName = spinf.DisplayName.Replace("_Brightness", "#" + PDRes.GetString("Veldaza.ActionBrightness"));
                    }
                    else if (spinf.DisplayName.EndsWith("_BrightnessScaled"))
                    {
                        spinf.DisplayName = spinf.DisplayName.Replace("_BrightnessScaled", "#" + PDRes.GetString("Veldaza.ActionBrightnessScaled"));
                    }
                    else if (spinf.DisplayName.EndsWith("_Color"))
                    {
                        spinf.DisplayName = spinf.DisplayName.Replace("_Color", "#" + PDRes.GetString("Veldaza.ActionColor"));
                    }
                    else if (spinf.DisplayName.EndsWith("_ColorR"))
                    {
                        spinf.DisplayName = spinf.DisplayName.Replace("_ColorR", "#" + PDRes.GetString("Veldaza.ActionColorR"));
                    }
                    else if (spinf.DisplayName.EndsWith("_ColorG"))
                    {
                        spinf.DisplayName = spinf.DisplayName.Replace("_ColorG", "#" + PDRes.GetString("Veldaza.ActionColorG"));
                    }
                    else if(spinf.DisplayName.EndsWith("_ColorB"))
                    {
                        spinf.DisplayName = spinf.DisplayName.Replace("_ColorB", "#" + PDRes.GetString("Veldaza.ActionColorB"));
                    }
                    else if (spinf.DisplayName.EndsWith("_ColorTemp"))
                    {
                        spinf.DisplayName = spinf.DisplayName.Replace("_ColorTemp", "#" + PDRes.GetString("Veldaza.ActionColorTemp"));
                    }
                    else if (spinf.DisplayName.EndsWith("_Position"))
                    {
                        spinf.DisplayName = spinf.DisplayName.Replace("_Position", "#" + PDRes.GetString("Veldaza.ActionPosition"));
                    }
                    else if (spinf.DisplayName.EndsWith("_PositionScaled"))
                    {
                        spinf.DisplayName = spinf.DisplayName.Replace("_PositionScaled", "#" + PDRes.GetString("Veldaza.ActionPositionScaled"));
                    }
                    else if (spinf.DisplayName.EndsWith("_Angle"))
                    {
                        spinf.DisplayName = spinf.DisplayName.Replace("_Angle", "#" + PDRes.GetString("Veldaza.ActionAngle"));
                    }
                    else if (spinf.DisplayName.EndsWith("_TargetTemp"))
                    {
                        spinf.DisplayName = spinf.DisplayName.Replace("_TargetTemp", "#" + PDRes.GetString("Veldaza.ActionTargetTemp"));
                    }
                }
            }
            // When a live shared property exists under the internal name, the computed display
            // name is copied onto it as well.
            if (sp!= null && !String.IsNullOrEmpty(spinf.DisplayName))
            {
                sp.DisplayName = spinf.DisplayName;
            }         
        }

        /// <summary>
        /// Replaces everything after the last '#' with the localized text for resKey, so 'A#B#C'
        /// becomes 'A#B#' plus that text. With no '#' in the name, LastIndexOf returns -1 and
        /// Substring throws. In that case the error is traced and the original name is returned.
        /// </summary>
        private static string TranslateDynSpName(string spName, string resKey)
        {
            string result;
            try
            {
                var lastDelimiter = spName.LastIndexOf("#", StringComparison.Ordinal);
                result = spName.Substring(0, lastDelimiter) + "#";
                result += PDRes.GetString(resKey);
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
                result = spName;
            }
            return result;
        }

        /// <summary>
        /// Starts CleanUp on a background task and hands over to the base class at once, so the
        /// listener and timer may still be shutting down after base.SimulationOff returns.
        /// </summary>
        public override void SimulationOff()
        {
            Task.Factory.StartNew(() =>
            {
                CleanUp();
            });

            base.SimulationOff();
        }

        /// <summary>
        /// Stops the token timer, raises the stop flag and shuts the listener, then closes it.
        /// Closing releases the HttpListener, so InitVeldaza has to create a new one before it can
        /// listen again. An exception is traced at info level, and the timing trace and debug
        /// message still follow.
        /// </summary>
        private void CleanUp()
        {
            SimpleTrace.Info("Component CleanUp started: " + Name);
            // Starting tick count for the elapsed milliseconds reported in the final trace line.
            int sTickCount = Environment.TickCount;

            try
            {
                StopInvalidateSessionTokensTimer();
                _StopRequested = true;
                StopListening();
                _RestServer?.Close();
            }
            catch (Exception exc)
            {
                SimpleTrace.Info("Component CleanUp Exception: " + Name + " -> " + exc.Message);
            }

            SimpleTrace.Info(string.Format("Component CleanUp done: {0} -> {1}ms", Name, Environment.TickCount - sTickCount));

            PrintMessageToDebugSp("Clean up done.");
        }


        /// <summary>
        /// Creates the input shared properties for each configured device, according to its type. A
        /// light gets eight: on/off, brightness, scaled brightness, color, red, green, blue and
        /// color temperature. A blind gets four, and a switch, thermostat or scene gets one each;
        /// zone and room entries get none. Every name comes from GetSpNameFromChannelName with a
        /// suffix, and GetSP, GetDeviceFromSp and GetAdditionalInfo all depend on those same
        /// suffixes.
        /// </summary>
        public override void InitDynamicProperties()
        {
            base.InitDynamicProperties();

            foreach (var dev in _Property_Devices.Values)
            {
                if(dev.DeviceType == VeldazaDeviceTypes.Light)
                {
                    // Several device types share SPHandler_OnOff. The handler works out which
                    // device is meant by parsing the shared property's name, not by which handler
                    // fired.
                    SharedProperties.AddSharedProperty(
                        GetID, 
                        HelperFunctions.GetSpNameFromChannelName(dev, "_OnOff", _Property_Devices),
                        typeof(bool), 
                        new Type[] { typeof(bool) },
                        SPHandler_OnOff);

                    SharedProperties.AddSharedProperty(
                        GetID,
                        HelperFunctions.GetSpNameFromChannelName(dev, "_Brightness", _Property_Devices),
                        typeof(byte),
                        new Type[] { typeof(byte) },
                        SPHandler_Brightness);

                    // The scaled inputs take 0 to 255, and their handlers turn that into the 0 to
                    // 100 figure kept in the state table.
                    SharedProperties.AddSharedProperty(
                        GetID,
                        HelperFunctions.GetSpNameFromChannelName(dev, "_BrightnessScaled", _Property_Devices),
                        typeof(byte),
                        new Type[] { typeof(byte) },
                        SPHandler_BrightnessScaled);

                    SharedProperties.AddSharedProperty(
                        GetID,
                        HelperFunctions.GetSpNameFromChannelName(dev, "_Color", _Property_Devices),
                        typeof(DataPoint3OctetRGBValue),
                        new Type[] { typeof(DataPoint3OctetRGBValue) },
                        SPHandler_Color);

                    SharedProperties.AddSharedProperty(
                        GetID,
                        HelperFunctions.GetSpNameFromChannelName(dev, "_ColorR", _Property_Devices),
                        typeof(byte),
                        new Type[] { typeof(byte) },
                        SPHandler_ColorR);

                    SharedProperties.AddSharedProperty(
                        GetID,
                        HelperFunctions.GetSpNameFromChannelName(dev, "_ColorG", _Property_Devices),
                        typeof(byte),
                        new Type[] { typeof(byte) },
                        SPHandler_ColorG);

                    SharedProperties.AddSharedProperty(
                        GetID,
                        HelperFunctions.GetSpNameFromChannelName(dev, "_ColorB", _Property_Devices),
                        typeof(byte),
                        new Type[] { typeof(byte) },
                        SPHandler_ColorB);

                    // Color temperature is typed UInt16, so values up to 65535 fit.
                    SharedProperties.AddSharedProperty(
                        GetID,
                        HelperFunctions.GetSpNameFromChannelName(dev, "_ColorTemp", _Property_Devices),
                        typeof(UInt16),
                        new Type[] { typeof(UInt16) },
                        SPHandler_ColorTemp);
                }
                else if (dev.DeviceType == VeldazaDeviceTypes.Switch)
                {
                    SharedProperties.AddSharedProperty(
                        GetID,
                        HelperFunctions.GetSpNameFromChannelName(dev, "_OnOff", _Property_Devices),
                        typeof(bool),
                        new Type[] { typeof(bool) },
                        SPHandler_OnOff);
                }
                else if (dev.DeviceType == VeldazaDeviceTypes.Blind)
                {
                    // A blind's on/off uses the same handler and OnOff state entry as switches and
                    // lights.
                    SharedProperties.AddSharedProperty(
                        GetID,
                        HelperFunctions.GetSpNameFromChannelName(dev, "_OnOff", _Property_Devices),
                        typeof(bool),
                        new Type[] { typeof(bool) },
                        SPHandler_OnOff);

                    // Position takes a percentage, which the handler clamps to 100. PositionScaled
                    // takes 0 to 255 and is converted to a percentage, and both write the same
                    // BlindPosition state.
                    SharedProperties.AddSharedProperty(
                        GetID,
                        HelperFunctions.GetSpNameFromChannelName(dev, "_Position", _Property_Devices),
                        typeof(byte),
                        new Type[] { typeof(byte) },
                        SPHandler_Position);

                    SharedProperties.AddSharedProperty(
                        GetID,
                        HelperFunctions.GetSpNameFromChannelName(dev, "_PositionScaled", _Property_Devices),
                        typeof(byte),
                        new Type[] { typeof(byte) },
                        SPHandler_PositionScaled);

                    SharedProperties.AddSharedProperty(
                        GetID,
                        HelperFunctions.GetSpNameFromChannelName(dev, "_Angle", _Property_Devices),
                        typeof(UInt16),
                        new Type[] { typeof(UInt16) },
                        SPHandler_Angle);
                }
                else if (dev.DeviceType == VeldazaDeviceTypes.Thermostat)
                {
                    // The thermostat's target temperature is the only float-typed input.
                    SharedProperties.AddSharedProperty(
                        GetID,
                        HelperFunctions.GetSpNameFromChannelName(dev, "_TargetTemp", _Property_Devices),
                        typeof(float),
                        new Type[] { typeof(float) },
                        SPHandler_TargetTemp);
                }
                else if (dev.DeviceType == VeldazaDeviceTypes.Scene)
                {
                    SharedProperties.AddSharedProperty(
                        GetID,
                        HelperFunctions.GetSpNameFromChannelName(dev, "_OnOff", _Property_Devices),
                        typeof(bool),
                        new Type[] { typeof(bool) },
                        SPHandler_OnOff);
                }
            }
        }

        /// <summary>
        /// After the configuration loads, copies the shared property id into each device that has a
        /// shared property named exactly like the device. It then seeds the runtime activation flag
        /// from DriverOnOff and builds the lookup maps, so zone and room names are available to
        /// GetAdditionalInfo from the start.
        /// </summary>
        public override void AfterLoad()
        {         
            base.AfterLoad();

            foreach (var dev in _Property_Devices.Values)
            {
                SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(dev.Name);
                if (sp != null)
                {
                    dev.SPID = sp.SPID;
                }
            }

            _DriverActivated = _Property_DriverOnOff;
            FillChannelMaps();
        }

        /// <summary>
        /// CleanUp runs on a background task while the base Dispose proceeds at once, so shutdown
        /// of the listener can overlap with disposal.
        /// </summary>
        public override void Dispose()
        {
            Task.Factory.StartNew(() =>
            {
                CleanUp();
            });

            base.Dispose();            
        }

        /// <summary>
        /// Only copies the persisted switch into the runtime flag. The server itself starts later,
        /// in SendValuesAfterAllComponentsAreTurnedOn.
        /// </summary>
        public override void TurnOn()
        {
            base.TurnOn();
            _DriverActivated = _Property_DriverOnOff;
        }

        /// <summary>
        /// As with Dispose, CleanUp runs in the background and base.TurnOff is not held up by
        /// stopping the listener.
        /// </summary>
        public override void TurnOff()
        {
            Task.Factory.StartNew(() =>
            {
                CleanUp();
            });

            base.TurnOff();
        }

        /// <summary>
        /// The base class handles the name first. Only if it reports failure is the name passed to
        /// the matching Trigger method. An unknown name matches no branch, so the base result,
        /// false, is returned.
        /// </summary>
        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            var SetValueSuccessful = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);

            if (!SetValueSuccessful)
            {
                if (sInternalPropertyName == "Devices")
                    SetValueSuccessful = TriggerDevices(value, ref errorMessage);
                else if (sInternalPropertyName == "Port")
                    SetValueSuccessful = TriggerPort(value, ref errorMessage);
                else if (sInternalPropertyName == "TokenInvalidationTime")
                    SetValueSuccessful = TriggerTokenInvalidationTime(value, ref errorMessage);
                else if(sInternalPropertyName == "DriverOnOff")
                    SetValueSuccessful = TriggerOnOff(value, ref errorMessage);
                else if (sInternalPropertyName == "UseSSL")
                    SetValueSuccessful = TriggerUseSSL(value, ref errorMessage);
                else if (sInternalPropertyName == "User")
                    SetValueSuccessful = TriggerUser(value, ref errorMessage);
                else if (sInternalPropertyName == "Password")
                    SetValueSuccessful = TriggerPassword(value, ref errorMessage);
            }

            return SetValueSuccessful;
        }

        /// <summary>
        /// Converts the value to bool and stores it as DriverOnOff. A conversion failure is traced
        /// and its message is handed back through ErrorMessage.
        /// </summary>
        private bool TriggerDriverOnOff(object Value, ref string ErrorMessage)
        {
            bool bRetVal = false;
            try
            {
                _Property_DriverOnOff = Convert.ToBoolean(Value);
                bRetVal = true;
            }
            catch (Exception exp)
            {
                SimpleTrace.Error(exp.ToString());
                ErrorMessage = exp.Message;
            }

            return bRetVal;
        }

        /// <summary>
        /// Passes the new list to SetDynamicSharedPropertiesDevices, then rebuilds the lookup maps
        /// and returns the update's result. The maps are rebuilt even when that result is false. A
        /// value that is not a VeldazaDeviceList throws on the cast and is reported through
        /// ErrorMessage.
        /// </summary>
        private bool TriggerDevices(object Value, ref string ErrorMessage)
        {
            bool bRetVal = false;
            try
            {
                VeldazaDeviceList newList = (VeldazaDeviceList)Value;
                bRetVal = SetDynamicSharedPropertiesDevices(newList);
                FillChannelMaps();
            }
            catch (Exception exp)
            {
                SimpleTrace.Error(exp.ToString());
                ErrorMessage = exp.Message;
            }

            return bRetVal;
        }

        /// <summary>
        /// The value goes through ToUInt16, so a negative value or one above 65535 fails with an
        /// overflow message instead of being stored.
        /// </summary>
        private bool TriggerTokenInvalidationTime(object Value, ref string ErrorMessage)
        {
            bool bRetVal = false;
            try
            {
                _Property_TokenInvalidationTime = Convert.ToUInt16(Value);
                bRetVal = true;
            }
            catch (Exception exp)
            {
                SimpleTrace.Error(exp.ToString());
                ErrorMessage = exp.Message;
            }

            return bRetVal;
        }

        /// <summary>
        /// Uses the same UInt16 check as the token time: 70000 fails and the old port stays. A new
        /// port takes effect at the next InitVeldaza.
        /// </summary>
        private bool TriggerPort(object Value, ref string ErrorMessage)
        {
            bool bRetVal = false;
            try
            {
                _Property_Port = Convert.ToUInt16(Value);
                bRetVal = true;
            }
            catch (Exception exp)
            {
                SimpleTrace.Error(exp.ToString());
                ErrorMessage = exp.Message;
            }

            return bRetVal;
        }

        /// <summary>
        /// Stores the new DriverOnOff value only. It neither starts nor stops the server; that
        /// follows from the switch input or from the next turn-on.
        /// </summary>
        private bool TriggerOnOff(object Value, ref string ErrorMessage)
        {
            bool bRetVal = false;
            try
            {
                _Property_DriverOnOff = Convert.ToBoolean(Value);
                bRetVal = true;
            }
            catch (Exception exp)
            {
                SimpleTrace.Error(exp.ToString());
                ErrorMessage = exp.Message;
            }
            return bRetVal;
        }

        /// <summary>
        /// The new setting takes effect at the next InitVeldaza, where the listener prefix and the
        /// certificate binding are chosen.
        /// </summary>
        private bool TriggerUseSSL(object Value, ref string ErrorMessage)
        {
            bool bRetVal = false;
            try
            {
                _Property_UseSSL = Convert.ToBoolean(Value);
                bRetVal = true;
            }
            catch (Exception exp)
            {
                SimpleTrace.Error(exp.ToString());
                ErrorMessage = exp.Message;
            }
            return bRetVal;
        }

        /// <summary>
        /// Convert.ToString turns a null value into an empty string, so the stored user is never
        /// null after this call.
        /// </summary>
        private bool TriggerUser(object Value, ref string ErrorMessage)
        {
            bool bRetVal = false;
            try
            {
                _Property_User = Convert.ToString(Value);
                bRetVal = true;
            }
            catch (Exception exp)
            {
                SimpleTrace.Error(exp.ToString());
                ErrorMessage = exp.Message;
            }
            return bRetVal;
        }

        /// <summary>
        /// As with User, a null value is stored as an empty string.
        /// </summary>
        private bool TriggerPassword(object Value, ref string ErrorMessage)
        {
            bool bRetVal = false;
            try
            {
                _Property_Password = Convert.ToString(Value);
                bRetVal = true;
            }
            catch (Exception exp)
            {
                SimpleTrace.Error(exp.ToString());
                ErrorMessage = exp.Message;
            }
            return bRetVal;
        }

        /// <summary>
        /// Hands the shared property collection, the current and new device lists and every
        /// per-device handler to the trimmer, so any shared property it creates is wired to the
        /// right handler. Any exception is traced and returns false.
        /// </summary>
        private bool SetDynamicSharedPropertiesDevices(VeldazaDeviceList newList)
        {
            bool bRetVal = true;
            try
            {
                VeldazaDeviceListSharedPropertyCandidateListTrimmer.Trim(
                    GetID,
                    SharedProperties,
                    SPHandler_OnOff,
                    SPHandler_Brightness,
                    SPHandler_BrightnessScaled,
                    SPHandler_ColorTemp,
                    SPHandler_Color,
                    SPHandler_ColorR,
                    SPHandler_ColorG,
                    SPHandler_ColorB,
                    SPHandler_Position,
                    SPHandler_PositionScaled,
                    SPHandler_Angle,
                    SPHandler_TargetTemp,
                    newList,
                    _Property_Devices,
                    ComponentCommunicationFacade.Singleton
                );

            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                bRetVal = false;
            }
            return bRetVal;
        }

        /// <summary>
        /// Acts only when the activation flag changes. Off to on starts InitVeldaza and on to off
        /// starts CleanUp, both on background tasks. A repeated value only rewrites the flag, and a
        /// non-boolean value is ignored.
        /// </summary>
        private void SPHandler_DriverOnOff(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                var activate = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                if (activate && !_DriverActivated)
                {
                    Task.Factory.StartNew(() =>
                    {
                        InitVeldaza();
                    });
                }
                else if(!activate && _DriverActivated)
                {
                    Task.Factory.StartNew(() =>
                    {
                        CleanUp();
                    });
                }

                _DriverActivated = activate;
            }
        }

        /// <summary>
        /// Rebuilds the lookup tables from the device list. Zone and room entries fill the
        /// id-to-name maps. Every other entry gets a description, listing the query types and
        /// actions for its type, and a state with one entry per stored value, each starting at 0.
        /// For duplicate ids the first entry wins. DeviceStates is not cleared, so a device id
        /// already present keeps its stored values instead of the new zeroed state.
        /// </summary>
        private void FillChannelMaps()
        {
            MapDeviceIdToDeviceChannelId.Clear();
            ZoneNamesById.Clear();
            RoomNamesById.Clear();
            DeviceDescriptions.Clear();

            foreach (var dev in _Property_Devices.Values)
            {
                if (dev.DeviceType == VeldazaDeviceTypes.Zone)
                {
                    if (!ZoneNamesById.ContainsKey(dev.ZoneId))
                    {
                        ZoneNamesById.Add(dev.ZoneId, dev.Name);
                    }
                }
                else if (dev.DeviceType == VeldazaDeviceTypes.Room)
                {
                    if (!RoomNamesById.ContainsKey(dev.RoomId))
                    {
                        RoomNamesById.Add(dev.RoomId, dev.Name);
                    }
                }

                // Only real devices enter the channel map and the description and state tables, so
                // zones and rooms never appear in the REST device lists.
                if (dev.DeviceType != VeldazaDeviceTypes.Zone && dev.DeviceType != VeldazaDeviceTypes.Room)
                {
                    if (!MapDeviceIdToDeviceChannelId.ContainsKey(dev.DeviceId))
                    {
                        // Maps the device id to the channel's ID string, which GetSP later uses as
                        // the key into the device list.
                        MapDeviceIdToDeviceChannelId.Add(dev.DeviceId, dev.ID.ToString());
                    }

                    SingleState singleState;
                    DeviceDescription devDesc = new DeviceDescription();
                    DeviceState devState = new DeviceState();

                    devDesc.id = dev.DeviceId;
                    devDesc.name = dev.Name;
                    devDesc.type = dev.DeviceType;
                    // Zone and room names are looked up by id through the helper, so the
                    // description carries names rather than numbers.
                    devDesc.zone = HelperFunctions.GetZoneName(_Property_Devices, dev.ZoneId);
                    devDesc.room = HelperFunctions.GetRoomName(_Property_Devices, dev.RoomId);

                    devState.id = dev.DeviceId;
                    devState.values = new List<SingleState>();

                    devDesc.queryTypes = new List<QueryTypes>();
                    devDesc.actions = new List<Actions>();

                    switch (dev.DeviceType)
                    {
                        // A light advertises four query types and five actions; On and Off both
                        // act on the single OnOff state entry.
                        case VeldazaDeviceTypes.Light:
                            devDesc.queryTypes.Add(QueryTypes.OnOff);
                            devDesc.queryTypes.Add(QueryTypes.Brightness);
                            devDesc.queryTypes.Add(QueryTypes.Color);
                            devDesc.queryTypes.Add(QueryTypes.ColorTemp);
                            devDesc.actions.Add(Actions.Off);
                            devDesc.actions.Add(Actions.On);
                            devDesc.actions.Add(Actions.Brightness);
                            devDesc.actions.Add(Actions.Color);
                            devDesc.actions.Add(Actions.ColorTemp);
                            singleState = new SingleState()
                            {
                                queryType = QueryTypes.OnOff,
                                value = 0
                            };
                            devState.values.Add(singleState);
                            singleState = new SingleState()
                            {
                                queryType = QueryTypes.Brightness,
                                value = 0
                            };
                            devState.values.Add(singleState);
                            singleState = new SingleState()
                            {
                                queryType = QueryTypes.Color,
                                value = 0
                            };
                            devState.values.Add(singleState);
                            singleState = new SingleState()
                            {
                                queryType = QueryTypes.ColorTemp,
                                value = 0
                            };
                            devState.values.Add(singleState);                        
                            break;
                        case VeldazaDeviceTypes.Switch:
                            devDesc.queryTypes.Add(QueryTypes.OnOff);
                            devDesc.actions.Add(Actions.Off);
                            devDesc.actions.Add(Actions.On);
                            singleState = new SingleState()
                            {
                                queryType = QueryTypes.OnOff,
                                value = 0
                            };
                            devState.values.Add(singleState);
                            break;
                        case VeldazaDeviceTypes.Blind:
                            devDesc.queryTypes.Add(QueryTypes.OnOff);
                            devDesc.queryTypes.Add(QueryTypes.BlindPosition);
                            devDesc.queryTypes.Add(QueryTypes.BlindAngle);
                            devDesc.actions.Add(Actions.Off);
                            devDesc.actions.Add(Actions.On);
                            devDesc.actions.Add(Actions.BlindPosition);
                            devDesc.actions.Add(Actions.BlindAngle);
                            singleState = new SingleState()
                            {
                                queryType = QueryTypes.OnOff,
                                value = 0
                            };
                            devState.values.Add(singleState);
                            singleState = new SingleState()
                            {
                                queryType = QueryTypes.BlindPosition,
                                value = 0
                            };
                            devState.values.Add(singleState);
                            singleState = new SingleState()
                            {
                                queryType = QueryTypes.BlindAngle,
                                value = 0
                            };
                            devState.values.Add(singleState);
                            break;
                        // A thermostat advertises CurrentTemperature as a query type but stores
                        // only a target temperature. A state query for the current temperature
                        // therefore gets the not-supported message.
                        case VeldazaDeviceTypes.Thermostat:
                            devDesc.queryTypes.Add(QueryTypes.TargetTemperature);
                            devDesc.queryTypes.Add(QueryTypes.CurrentTemperature);
                            devDesc.actions.Add(Actions.TargetTemperature);
                            singleState = new SingleState()
                            {
                                queryType = QueryTypes.TargetTemperature,
                                value = 0
                            };
                            devState.values.Add(singleState);
                            break;
                        case VeldazaDeviceTypes.Scene:
                            devDesc.queryTypes.Add(QueryTypes.OnOff);
                            devDesc.actions.Add(Actions.Off);
                            devDesc.actions.Add(Actions.On);
                            singleState = new SingleState()
                            {
                                queryType = QueryTypes.OnOff,
                                value = 0
                            };
                            devState.values.Add(singleState);
                            break;
                    }

                    // The first description and state for an id are kept; a later entry with the
                    // same DeviceId adds nothing.
                    if (!DeviceDescriptions.ContainsKey(dev.DeviceId))
                    {
                        DeviceDescriptions.Add(dev.DeviceId, devDesc);
                    }

                    if (!DeviceStates.ContainsKey(dev.DeviceId))
                    {
                        DeviceStates.Add(dev.DeviceId, devState);
                    }
                }
            }
        }

        /// <summary>
        /// Finds the configured device behind a shared property by parsing its name. The zone id
        /// comes from the first part, the room id from the second, and the device id from the text
        /// between the last '(' and the last ')'. For 'Zone 1#Room 2#Light#Lamp (12)_OnOff' these
        /// are 1, 2 and 12, and the device matching all three is returned. Each failed parse is
        /// reported on the debug output and trace.
        /// </summary>
        private VeldazaDevice GetDeviceFromSp(SharedProperty sharedProperty)
        {
            VeldazaDevice dev = null;
            var spName = sharedProperty.Name;

            string[] tokens = spName.Split('#');
            if (tokens.Length >= 4)
            {
                int zoneId = -1;
                int roomId = -1;
                int devId = -1;
                if (!int.TryParse(tokens[0].Replace("Zone ", ""), out zoneId))
                {
                    PrintMessageToDebugSp("Error getting zone id from SP name.", true);
                }
                if (!int.TryParse(tokens[1].Replace("Room ", ""), out roomId))
                {
                    PrintMessageToDebugSp("Error getting room id from SP name.", true);
                }
                int lIndex = spName.LastIndexOf("(");
                int lLastIndex = spName.LastIndexOf(")");
                var devStr = spName.Substring(lIndex + 1, lLastIndex - lIndex - 1);
                if (!int.TryParse(devStr, out devId))
                {
                    PrintMessageToDebugSp("Error getting device id from SP name.", true);
                }

                if (zoneId != -1 && roomId != -1 && devId != -1)
                {
                    // A linear scan over all configured entries; the first one whose zone, room
                    // and device id all match is returned.
                    foreach (var device in _Property_Devices.Values)
                    {
                        if (device.ZoneId == zoneId && device.RoomId == roomId && device.DeviceId == devId)
                        {
                            dev = device;
                            break;
                        }
                    }
                }
                else
                {
                    PrintMessageToDebugSp("Error getting device from SP name.", true);
                }
            }
            return dev;
        }

        /// <summary>
        /// Stores the converted value as the device's OnOff state. Non-boolean values and devices
        /// without a state entry are ignored.
        /// </summary>
        private void SPHandler_OnOff(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                VeldazaDevice dev = GetDeviceFromSp(sharedProperty);
                if (dev != null && DeviceStates.ContainsKey(dev.DeviceId))
                {
                    SetState(DeviceStates[dev.DeviceId], QueryTypes.OnOff, SydefenValueConverter.ConvertToBoolean(value));
                }
            }
        }

        private void SPHandler_Brightness(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsNumeric(value))
            {
                VeldazaDevice dev = GetDeviceFromSp(sharedProperty);
                if (dev != null && DeviceStates.ContainsKey(dev.DeviceId))
                {
                    // A value that cannot become a byte returns early. Values above 100 are
                    // clamped, so 150 is stored as 100.
                    var b = SydefenValueConverter.ConvertToByteDotNetType(value);
                    if (b == null) return;
                    if (b > 100) b = 100;
                    SetState(DeviceStates[dev.DeviceId], QueryTypes.Brightness, b);
                }
            }
        }

        private void SPHandler_BrightnessScaled(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsNumeric(value))
            {
                VeldazaDevice dev = GetDeviceFromSp(sharedProperty);
                if (dev != null && DeviceStates.ContainsKey(dev.DeviceId))
                {
                    var b = SydefenValueConverter.ConvertToByteDotNetType(value);
                    if (b == null) return;

                    // Maps 0 to 255 onto 0 to 100 by integer division: 128 gives 12800 / 255 = 50,
                    // and 255 gives 100.
                    var percent = (b * 100) / 255;
                    b = (byte)percent;

                    SetState(DeviceStates[dev.DeviceId], QueryTypes.Brightness, b);
                }
            }
        }

        private void SPHandler_Color(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            VeldazaDevice dev = GetDeviceFromSp(sharedProperty);
        }

        private void SPHandler_ColorR(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsNumeric(value))
            {
                VeldazaDevice dev = GetDeviceFromSp(sharedProperty);
                if (dev != null && DeviceStates.ContainsKey(dev.DeviceId))
                {
                    // Updates only the red channel of the stored color. The initial 0 placeholder
                    // is first replaced by a new ColorRGB, so the other channels start at that
                    // type's defaults.
                    foreach (var state in DeviceStates[dev.DeviceId].values)
                    {
                        if (state.queryType == QueryTypes.Color)
                        {
                            if (!(state.value is ColorRGB))
                            {
                                state.value = new ColorRGB();
                            }
                            ((ColorRGB)state.value).Red = Convert.ToByte(SydefenValueConverter.ConvertToByteDotNetType(value));
                            break;
                        }
                    }
                }
            }            
        }

        private void SPHandler_ColorG(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsNumeric(value))
            {
                VeldazaDevice dev = GetDeviceFromSp(sharedProperty);
                if (dev != null && DeviceStates.ContainsKey(dev.DeviceId))
                {
                    // Same as the red handler, but writing the green channel of the shared
                    // ColorRGB object.
                    foreach (var state in DeviceStates[dev.DeviceId].values)
                    {
                        if (state.queryType == QueryTypes.Color)
                        {
                            if (!(state.value is ColorRGB))
                            {
                                state.value = new ColorRGB();
                            }
                            ((ColorRGB)state.value).Green = Convert.ToByte(SydefenValueConverter.ConvertToByteDotNetType(value));
                            break;
                        }
                    }
                }
            }
        }

        private void SPHandler_ColorB(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsNumeric(value))
            {
                VeldazaDevice dev = GetDeviceFromSp(sharedProperty);
                if (dev != null && DeviceStates.ContainsKey(dev.DeviceId))
                {
                    // Same as the red handler, but writing the blue channel.
                    foreach (var state in DeviceStates[dev.DeviceId].values)
                    {
                        if (state.queryType == QueryTypes.Color)
                        {
                            if (!(state.value is ColorRGB))
                            {
                                state.value = new ColorRGB();
                            }
                            ((ColorRGB)state.value).Blue = Convert.ToByte(SydefenValueConverter.ConvertToByteDotNetType(value));
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Stored as Int32, whereas the REST ColorTemp action stores a uint. The query reply prints
        /// either one with ToString.
        /// </summary>
        private void SPHandler_ColorTemp(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if(SydefenValueChecker.IsNumeric(value))
            {
                VeldazaDevice dev = GetDeviceFromSp(sharedProperty);
                if (dev != null && DeviceStates.ContainsKey(dev.DeviceId))
                {
                    SetState(DeviceStates[dev.DeviceId], QueryTypes.ColorTemp, SydefenValueConverter.ConvertToInt32(value));
                }
            }            
        }

        private void SPHandler_Position(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsNumeric(value))
            {
                VeldazaDevice dev = GetDeviceFromSp(sharedProperty);
                if (dev != null && DeviceStates.ContainsKey(dev.DeviceId))
                {
                    // Uses the same byte conversion and clamp as brightness, so 120 is stored as
                    // position 100.
                    var b = SydefenValueConverter.ConvertToByteDotNetType(value);
                    if (b == null) return;
                    if (b > 100) b = 100;
                    SetState(DeviceStates[dev.DeviceId], QueryTypes.BlindPosition, b);
                }
            }
        }

        private void SPHandler_PositionScaled(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsNumeric(value))
            {
                VeldazaDevice dev = GetDeviceFromSp(sharedProperty);
                if (dev != null && DeviceStates.ContainsKey(dev.DeviceId))
                {
                    var b = SydefenValueConverter.ConvertToByteDotNetType(value);
                    if (b == null) return;

                    // Uses the same integer scaling as scaled brightness: 64 becomes 6400 / 255 =
                    // 25.
                    var percent = (b * 100) / 255;
                    b = (byte)percent;

                    SetState(DeviceStates[dev.DeviceId], QueryTypes.BlindPosition, b);
                }
            }
        }

        private void SPHandler_Angle(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsNumeric(value))
            {
                VeldazaDevice dev = GetDeviceFromSp(sharedProperty);
                if (dev != null && DeviceStates.ContainsKey(dev.DeviceId))
                {
                    // The angle is stored as Int32 with no range limit applied here.
                    SetState(DeviceStates[dev.DeviceId], QueryTypes.BlindAngle, SydefenValueConverter.ConvertToInt32(value));
                }
            }
        }

        private void SPHandler_TargetTemp(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsNumeric(value))
            {
                VeldazaDevice dev = GetDeviceFromSp(sharedProperty);
                if (dev != null && DeviceStates.ContainsKey(dev.DeviceId))
                {
                     // Converted through the numeric converter to a float, so a value such as 21.5
                     // keeps its fraction.
                     SetState(DeviceStates[dev.DeviceId], QueryTypes.TargetTemperature, Convert.ToSingle(SydefenValueConverter.ConvertToNumericDotNetType(value)));
                }
            }
        }

        /// <summary>
        /// Prepares and starts the server. It clears all tokens, so earlier logins stop working,
        /// starts the expiry timer, stops any running listener, and binds the certificate when SSL
        /// is on. It then creates a new HttpListener and starts it. The result goes to DriverState
        /// and the debug output. If the main block throws, _ServerRunning stays false, as
        /// StopListening left it.
        /// </summary>
        private void InitVeldaza()
        {
            SimpleTrace.Info("Component Init started: " + Name);
            int sTickCount = Environment.TickCount;
            string errorMsg = "";

            try
            {                
                SessionTokens.Clear();
                StartInvalidateSessionTokensTimer();
                _StopRequested = false;
                // The stop flag is reset before StopListening, which sets it again; StartListening
                // clears it before the new accept loop begins.
                StopListening();

                if (_Property_UseSSL)
                {
                    // The app id passed to netsh depends on whether the editor or the server hosts
                    // the component. In any other host it stays empty.
                    string appId = "";
                    if (AppFunctions.IsEditor())
                    {
                        PrintMessageToDebugSp("Bind Editor to the Veldaza Port " + _Property_Port.ToString());
                        // editor app id
                        appId = "00000000-0000-0000-0000-000000000001";
                    }
                    else if (AppFunctions.IsServer())
                    {
                        PrintMessageToDebugSp("Bind Server to the Veldaza Port " + _Property_Port.ToString());
                        // service app id
                        appId = "00000000-0000-0000-0000-000000000002";
                    }

                    try
                    {
                        // Looks the certificate up by name in the local machine personal store. A
                        // failed lookup or binding is only reported; the listener is still created
                        // and started afterwards.
                        var cert = CertificateTools.GetCertificate("SydefenCA", NameOrThumbPrint.Name, StoreLocation.LocalMachine, StoreName.My);
                        if (BindCertificate(_Property_Port, cert.Thumbprint, appId, out errorMsg))
                        {
                            PrintMessageToDebugSp("Certificate successfully bound.");
                        }
                        else
                        {
                            PrintMessageToDebugSp("Certificate binding failed: " + errorMsg, true);
                        }
                    }
                    catch(Exception exc)
                    {
                        PrintMessageToDebugSp("Certificate binding failed: " + exc.Message, true);
                    }                    
                }

                // A fresh listener is needed here, because CleanUp closes the previous one.
                _RestServer = new System.Net.HttpListener();
                _ServerRunning = StartListening(out errorMsg);
                _spOutDriverState.SendValue(_ServerRunning);                
            }
            catch (Exception exc)
            {
                SimpleTrace.Error("Component Init exception: " + Name + " -> " + exc.Message);
            }

            if (_ServerRunning)
            {
                PrintMessageToDebugSp("Init done.");
            }
            else
            {
                PrintMessageToDebugSp("Error initializing the REST server: " + errorMsg, true);
            }
            
            SimpleTrace.Info(string.Format("Component Init done: {0} -> {1}ms", Name, Environment.TickCount - sTickCount));
        }

        private bool StartListening(out string error)
        {
            error = "";

            try
            {
                // Old prefixes are cleared so that a changed port or SSL setting replaces, rather
                // than adds to, the previous address.
                _RestServer.Prefixes.Clear();
                if (_Property_UseSSL)
                {
                    _RestServer.Prefixes.Add(string.Format("{0}:{1}/", "https://*", _Property_Port));
                }
                else
                {
                    _RestServer.Prefixes.Add(string.Format("{0}:{1}/", "http://*", _Property_Port));
                }
                _StopProcessRequest = false;
                _RestServer.Start();
                Task.Factory.StartNew(CreateListener);                
            }
            catch(Exception exc)
            {
                error = exc.Message;
            }

            return _RestServer.IsListening;            
        }

        /// <summary>
        /// Sets _ServerRunning to false and raises the stop flag first, so the accept loop leaves
        /// at its next check. A listener that is not listening returns early, so DriverState is
        /// sent false only after an actual Stop.
        /// </summary>
        private void StopListening()
        {
            try
            {
                _ServerRunning = false;
                _StopProcessRequest = true;
                if (!_RestServer.IsListening)
                    return;
                _RestServer?.Stop();
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }
            if (!_RestServer.IsListening)
            {
                _spOutDriverState?.SendValue(false);
            }
        }

        /// <summary>
        /// Accept loop. It blocks in GetContext and queues each context to the thread pool for
        /// ProcessRequest, so requests are handled in parallel. The stop flag is checked only
        /// between accepts. A GetContext still waiting ends with an exception once the listener
        /// stops; that exception is traced and ends the loop.
        /// </summary>
        private void CreateListener()
        {
            try
            {
                while (true)
                {
                    if (_StopProcessRequest)
                        break;

                    ThreadPool.QueueUserWorkItem(ProcessRequest, _RestServer.GetContext());
                }
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.Message);
            }
        }

        /// <summary>
        /// Replaces any existing timer, then runs the expiry check every 10 000 ms. The handler is
        /// removed before it is added, so it is attached only once.
        /// </summary>
        private void StartInvalidateSessionTokensTimer()
        {
            if(_InvalidateSessionTokeTimer != null)
            {
                StopInvalidateSessionTokensTimer();
            }

            _InvalidateSessionTokeTimer = new System.Timers.Timer();
            _InvalidateSessionTokeTimer.Interval = 10000.0;
            _InvalidateSessionTokeTimer.Elapsed -= new System.Timers.ElapsedEventHandler(_InvalidateSessionTokensTimer_Elapsed);
            _InvalidateSessionTokeTimer.Elapsed += new System.Timers.ElapsedEventHandler(_InvalidateSessionTokensTimer_Elapsed);
            _InvalidateSessionTokeTimer.Start();
        }

        /// <summary>
        /// Detaches the handler, stops and disposes the timer, then sets the field to null so the
        /// next start knows no timer exists.
        /// </summary>
        private void StopInvalidateSessionTokensTimer()
        {
            if(_InvalidateSessionTokeTimer != null)
            {
                _InvalidateSessionTokeTimer.Elapsed -= new System.Timers.ElapsedEventHandler(_InvalidateSessionTokensTimer_Elapsed);
                _InvalidateSessionTokeTimer.Stop();
                _InvalidateSessionTokeTimer.Dispose();
                _InvalidateSessionTokeTimer = null;
            }
        }
                
        /// <summary>
        /// Written by the init task and by StopListening, and read from other threads; volatile
        /// keeps those reads current.
        /// </summary>
        private volatile bool _ServerRunning = false;

        private SharedProperty _spOutDebug;
        private SharedProperty _spOutLastRequest;
        private SharedProperty _spOutDriverState;
        private SharedProperty _spInOutDriverOnOff;
        /// <summary>
        /// Runtime activation flag. AfterLoad and TurnOn overwrite this initial value from
        /// DriverOnOff.
        /// </summary>
        private bool _DriverActivated = true;
        /// <summary>
        /// Checked by the accept loop between accepts; StartListening clears it and StopListening
        /// sets it.
        /// </summary>
        private bool _StopProcessRequest = false;
        private bool _StopRequested = false;
        private System.Timers.Timer _InvalidateSessionTokeTimer;
        /// <summary>
        /// Maps each issued token to the Environment.TickCount of its last authenticated use.
        /// </summary>
        private Dictionary<string, int> SessionTokens = new Dictionary<string, int>();
        private System.Net.HttpListener _RestServer = new System.Net.HttpListener();
        /// <summary>
        /// Collects expired tokens first and removes them in a second loop, because removing from a
        /// Dictionary while enumerating its keys throws. Each authenticated request refreshes the
        /// tick count, so with the default 5 minutes a token used every few minutes does not
        /// expire.
        /// </summary>
        private void _InvalidateSessionTokensTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            List<string> invalidTokens = new List<string>();
            foreach (var tk in SessionTokens.Keys)
            {
                // The stored tick count and the limit in milliseconds go to the helper, which
                // decides whether that much time has passed.
                if(Utils.TimeFunctions.IsTimeoutEllapsed(SessionTokens[tk], _Property_TokenInvalidationTime * 60 * 1000))
                {
                    invalidTokens.Add(tk);
                }
            }
            foreach (var key in invalidTokens)
            {
                if (SessionTokens.ContainsKey(key))
                {
                    SessionTokens.Remove(key);
                    PrintMessageToDebugSp("Invalidated Session Token " + key);
                }
            }
        }

        public override bool ShowInDataPointListWindow()
        {
            return false;
        }

        private void RuntimeValuesStore()
        {
        }

        private void RuntimeValuesLoad()
        {
        }
        /// <summary>
        /// Sends the message to the Debug shared property once it exists. With traceLog set, the
        /// message is also written to the error trace with a 'Veldaza: ' prefix.
        /// </summary>
        private void PrintMessageToDebugSp(string message, bool traceLog = false)
        {
            string msgStr = message;                        
            if (_spOutDebug != null)
            {
                _spOutDebug.SendValue(msgStr);
            }

            if (traceLog)
                SimpleTrace.Error("Veldaza: " + message);
        }

        public override bool IsConnection()
        {
            return true;
        }

        /// <summary>
        /// Device id to the channel's ID string in _Property_Devices; FillChannelMaps fills it and
        /// GetSP reads it.
        /// </summary>
        private Dictionary<int, string> MapDeviceIdToDeviceChannelId = new Dictionary<int, string>();
        private Dictionary<string, string> MapDeviceNameToDeviceChannelId = new Dictionary<string, string>();
        /// <summary>
        /// Zone and room display names by id, used by GetAdditionalInfo. FillChannelMaps refills
        /// them from Zone and Room entries, and the first name wins for each id.
        /// </summary>
        private Dictionary<int, string> ZoneNamesById = new Dictionary<int, string>();
        private Dictionary<int, string> RoomNamesById = new Dictionary<int, string>();

        /// <summary>
        /// Static, so these tables are shared by every instance of this component class.
        /// Descriptions are serialized for the devices endpoints and states for the states
        /// endpoints, both keyed by device id.
        /// </summary>
        public static Dictionary<int, DeviceDescription> DeviceDescriptions = new Dictionary<int, DeviceDescription>();
        public static Dictionary<int, DeviceState> DeviceStates = new Dictionary<int, DeviceState>();

        /// <summary>
        /// Handles one request on a thread-pool thread. Apart from a POST to the login URL, the
        /// caller must send 'Bearer &lt;token&gt;' with a token held in SessionTokens. GET routes
        /// return descriptions or states, and POST routes log in, log out or run an action.
        /// Whenever success stays false, a JSON error object built from errStatus and errMessage is
        /// written instead. The HTTP status code itself is never changed.
        /// </summary>
        private void ProcessRequest(object o)
        {            
            bool success = false;
            int errStatus = 0;
            string errMessage = "";
            string sessionToken = "";

            try
            {
                HttpListenerContext context = o as HttpListenerContext;
                if (context == null)
                    return;

                var request = context.Request;
                var response = context.Response;
                // Publishes time, remote endpoint and raw URL on LastRequestUrl before any checks,
                // so rejected requests show up there too.
                _spOutLastRequest.SendValue(string.Format("{0}-{1}", DateTime.Now.ToString(), context.Request.RemoteEndPoint == null ? String.Empty : context.Request.RemoteEndPoint.ToString()) + " -> " + context.Request.RawUrl);
                var requestRawUrl = request.RawUrl;

                // Splitting on '/' leaves an empty first part. '/veldaza/api/devices/12' gives
                // five parts with the id in parts[4]; '/veldaza/api/devices/states/12' gives six
                // with the id in parts[5].
                string[] parts = requestRawUrl.Split('/');

                bool authenticationSucceeded = false;
                string authHeader = request.Headers["Authorization"];
                
                // Login is the only call accepted without a token; its credentials are checked in
                // the POST branch below.
                if (request.HttpMethod.Equals("POST") &&
                    requestRawUrl.StartsWith("/veldaza/api/login"))
                {
                    authenticationSucceeded = true;
                }
                else
                {
                    // Status 401 and this message stay in place unless a known token is found
                    // below, so an unauthenticated request gets them in the error body.
                    errMessage = "Authentication required";
                    errStatus = 401;

                    // The header test ignores case, and the token is everything after the first
                    // space, so 'Bearer abc==' gives 'abc=='. A match refreshes the token's
                    // last-use time and clears the error.
                    if (!string.IsNullOrEmpty(authHeader) && authHeader.ToLower().Contains("bearer "))
                    {
                        var space = authHeader.IndexOf(" ");
                        sessionToken = authHeader.Substring(space + 1, authHeader.Length - space - 1);
                        if (SessionTokens.ContainsKey(sessionToken))
                        {
                            SessionTokens[sessionToken] = Environment.TickCount;
                            authenticationSucceeded = true;
                            errMessage = "";
                            errStatus = 0;
                            PrintMessageToDebugSp("Request for " + context.Request.RawUrl + " - authentication ok.");
                        }
                    }
                }

                if (authenticationSucceeded)
                {
                    if (request.HttpMethod.Equals("GET"))
                    {
                        // Exact matches are tested before the prefix routes, so
                        // '/veldaza/api/devices/states', which also has five parts, is never
                        // parsed as a device id.
                        if (requestRawUrl == "/veldaza/api/devices")
                        {
                            string responseString = JsonConvert.SerializeObject(DeviceDescriptions.Values);
                            SendResponseString(response, responseString);
                            success = true;
                        }
                        else if (requestRawUrl == "/veldaza/api/devices/states")
                        {
                            string responseString = JsonConvert.SerializeObject(DeviceStates.Values);
                            SendResponseString(response, responseString);
                            success = true;
                        }
                        else if (requestRawUrl.StartsWith("/veldaza/api/devices") && parts.Length == 5)
                        {
                            if (Int32.TryParse(parts[4], out int devId))
                            {
                                if (DeviceDescriptions.ContainsKey(devId))
                                {
                                    string responseString = JsonConvert.SerializeObject(DeviceDescriptions[devId]);
                                    SendResponseString(response, responseString);
                                    success = true;
                                }
                                else
                                {
                                    errMessage = "Unknown device id.";
                                }
                            }
                            else
                            {
                                errMessage = "Invalid device id.";
                            }
                        }
                        else if (requestRawUrl.StartsWith("/veldaza/api/devices/states") && parts.Length == 6 && !parts[5].Contains("?"))
                        {
                            if (Int32.TryParse(parts[5], out int devId))
                            {
                                if (DeviceStates.ContainsKey(devId))
                                {
                                    string responseString = JsonConvert.SerializeObject(DeviceStates[devId]);
                                    SendResponseString(response, responseString);
                                    success = true;
                                }
                                else
                                {
                                    errMessage = "Unknown device id.";
                                }
                            }
                            else
                            {
                                errMessage = "Invalid device id.";
                            }
                        }
                        else if (requestRawUrl.StartsWith("/veldaza/api/devices/states") && parts.Length == 6 && parts[5].Contains("?query"))
                        {
                            int devIdInd = parts[5].LastIndexOf("?");
                            string devIdStr = parts[5].Substring(0, devIdInd);
                            if (Int32.TryParse(devIdStr, out int devId))
                            {
                                if (DeviceStates.ContainsKey(devId))
                                {
                                    string queryPart = parts[5].Substring(devIdInd, parts[5].Length - devIdInd);
                                    var coll = HttpUtility.ParseQueryString(queryPart);
                                    string queryType = coll.Get("query");                                    
                                    if (queryType != null)
                                    {
                                        QueryTypes qt;
                                        if (Enum.TryParse<QueryTypes>(queryType, out qt))
                                        {
                                            bool found = false;
                                            foreach (SingleState ss in DeviceStates[devId].values)
                                            {
                                                if (ss.queryType == qt)
                                                {
                                                    SendResponseString(response, ss.value.ToString());
                                                    success = true;
                                                    found = true;
                                                    break;
                                                }
                                            }
                                            if (!found)
                                            {
                                                errMessage = "Devcie does not support this query type.";
                                            }
                                        }
                                        else
                                        {
                                            errMessage = "Invalid query type.";
                                        }
                                    }
                                    else
                                    {
                                        errMessage = "invalid query string.";
                                    }
                                }
                                else
                                {
                                    errMessage = "Unknown device id.";
                                }

                            }
                            else
                            {
                                errMessage = "Invalid device id.";
                            }
                        }
                        else
                        {
                            errMessage = "Unsupoorted URL.";
                        }
                    }
                    else if (request.HttpMethod.Equals("POST"))
                    {
                        // Reads the body as a LoginRequest and checks it against the configured
                        // User and Password. On a match it issues a new token and replies with it
                        // plus gateway details. A failure is answered with status 401 in the error
                        // body.
                        if (requestRawUrl.StartsWith("/veldaza/api/login"))
                        {
                            try
                            {
                                using (Stream receiveStream = request.InputStream)
                                {
                                    using (StreamReader readStream = new StreamReader(receiveStream, request.ContentEncoding))
                                    {
                                        string requestBody = readStream.ReadToEnd();
                                        LoginRequest logReq = (LoginRequest)HelperFunctions.GetResponseObject(typeof(LoginRequest), requestBody);
                                        // If the deserialized body or its user or password is
                                        // null, the comparison throws and the catch below reports
                                        // a read error.
                                        if (logReq.User.Equals(_Property_User) && logReq.Password.Equals(_Property_Password))
                                        {
                                            // Base64 of the 16 GUID bytes gives a 24-character
                                            // token ending in '=='.
                                            string newSessionToken = Convert.ToBase64String(Guid.NewGuid().ToByteArray()); // generate session token
                                            if (!SessionTokens.ContainsKey(newSessionToken))
                                            {
                                                SessionTokens.Add(newSessionToken, Environment.TickCount);
                                            }
                                            // The reply carries the new token and fixed gateway
                                            // details, serialized with Json.NET.
                                            LoginResponse logResp = new LoginResponse();
                                            logResp.token = newSessionToken;
                                            logResp.gatewayInfo = new GatewayInfo();
                                            logResp.gatewayInfo.manufacturer = "Cyvelix GST";
                                            logResp.gatewayInfo.deviceType = "Sydefen";
                                            logResp.gatewayInfo.deviceVersion = "3.0";
                                            logResp.gatewayInfo.veldazaAPIVersion = "1";
                                            string responseString = JsonConvert.SerializeObject(logResp);
                                            SendResponseString(response, responseString);
                                            success = true;
                                            PrintMessageToDebugSp("Login OK - created new session token " + newSessionToken);
                                        }
                                        else
                                        {
                                            PrintMessageToDebugSp("Login Failed (user): " + logReq.User, true);
                                            errMessage = "Username and password does not match";
                                            errStatus = 401;
                                        }
                                    }
                                }
                            }
                            catch
                            {
                                errMessage = "Error reading POST body.";
                            }
                        }
                        else if (requestRawUrl.StartsWith("/veldaza/api/logout"))
                        {
                            if (SessionTokens.ContainsKey(sessionToken))
                            {
                                SessionTokens.Remove(sessionToken);
                                PrintMessageToDebugSp("Invalidated Session Token " + sessionToken);
                            }
                        }
                        else if (requestRawUrl.StartsWith("/veldaza/api/devices") && parts.Length == 5)
                        {
                            if (Int32.TryParse(parts[4], out int devId))
                            {
                                if (DeviceDescriptions.ContainsKey(devId))
                                {
                                    try
                                    {
                                        using (Stream receiveStream = request.InputStream)
                                        {
                                            using (StreamReader readStream = new StreamReader(receiveStream, request.ContentEncoding))
                                            {
                                                string requestBody = readStream.ReadToEnd();
                                                ActionRequest actReq = (ActionRequest)HelperFunctions.GetResponseObject(typeof(ActionRequest), requestBody);
                                                if (actReq != null && actReq.Action != null)
                                                {
                                                    Actions actionType;
                                                    if (Enum.TryParse<Actions>(actReq.Action, out actionType))
                                                    {
                                                        // SetState ignores a null state, so the shared
                                                        // properties are still updated for a device that
                                                        // somehow has no state entry.
                                                        DeviceState devState = null;
                                                        if (DeviceStates.ContainsKey(devId))
                                                        {
                                                            devState = DeviceStates[devId];
                                                        }

                                                        bool found = false;
                                                        foreach (var action in DeviceDescriptions[devId].actions)
                                                        {
                                                            if (actionType == action)
                                                            {
                                                                // success is set before the switch and cleared by
                                                                // any branch that fails, so 'ok' is written only
                                                                // when the chosen action completed.
                                                                success = true;

                                                                SharedProperty sp;
                                                                // Each action first updates the state table, then
                                                                // sends the value on the matching shared properties
                                                                // found through GetSP. A missing property is skipped
                                                                // without error.
                                                                switch (actionType)
                                                                {
                                                                    case Actions.On:
                                                                        SetState(devState, QueryTypes.OnOff, true);
                                                                        sp = GetSP(DeviceDescriptions[devId], "_OnOff");
                                                                        if (sp != null)
                                                                        {
                                                                            sp.SendValue(true);
                                                                        }
                                                                        break;
                                                                    case Actions.Off:
                                                                        SetState(devState, QueryTypes.OnOff, false);
                                                                        sp = GetSP(DeviceDescriptions[devId], "_OnOff");
                                                                        if (sp != null)
                                                                        {
                                                                            sp.SendValue(false);
                                                                        }
                                                                        break;
                                                                    case Actions.Brightness:
                                                                        if (actReq.Value != null)
                                                                        {
                                                                            try
                                                                            {
                                                                                // Convert.ToByte rejects values above 255, but 101
                                                                                // to 255 pass unclamped. The scaled property gets
                                                                                // value * 255 / 100, so 50 becomes 127.
                                                                                var brightness = Convert.ToByte(actReq.Value);
                                                                                SetState(devState, QueryTypes.Brightness, brightness);
                                                                                sp = GetSP(DeviceDescriptions[devId], "_Brightness");
                                                                                if (sp != null)
                                                                                {
                                                                                    sp.SendValue(brightness);
                                                                                }
                                                                                sp = GetSP(DeviceDescriptions[devId], "_BrightnessScaled");
                                                                                if (sp != null)
                                                                                {
                                                                                    sp.SendValue((brightness * 255) / 100);
                                                                                }
                                                                            }
                                                                            catch
                                                                            {
                                                                                errMessage = "Error converting value.";
                                                                                success = false;
                                                                            }
                                                                        }
                                                                        else
                                                                        {
                                                                            errMessage = "Missing value.";
                                                                            success = false;
                                                                        }
                                                                        break;
                                                                    case Actions.Color:
                                                                        if (actReq.Value != null)
                                                                        {
                                                                            try
                                                                            {
                                                                                // The color object is cut directly from the raw
                                                                                // body, from the last '{' to the first brace of the
                                                                                // final '}}', inclusive. For a body ending in
                                                                                // '"value":{...}}' this is the inner object, which
                                                                                // is then deserialized as ColorRGB.
                                                                                var valueStartIndex = requestBody.LastIndexOf("{");
                                                                                var valueEndIndex = requestBody.LastIndexOf("}}");
                                                                                string colorStr = requestBody.Substring(valueStartIndex, valueEndIndex - valueStartIndex + 1);
                                                                                ColorRGB clrRGB = (ColorRGB)HelperFunctions.GetResponseObject(typeof(ColorRGB), colorStr);
                                                                                SetState(devState, QueryTypes.Color, clrRGB);
                                                                                sp = GetSP(DeviceDescriptions[devId], "_ColorR");
                                                                                if (sp != null)
                                                                                {
                                                                                    sp.SendValue(clrRGB.Red);
                                                                                }
                                                                                sp = GetSP(DeviceDescriptions[devId], "_ColorG");
                                                                                if (sp != null)
                                                                                {
                                                                                    sp.SendValue(clrRGB.Green);
                                                                                }
                                                                                sp = GetSP(DeviceDescriptions[devId], "_ColorB");
                                                                                if (sp != null)
                                                                                {
                                                                                    sp.SendValue(clrRGB.Blue);
                                                                                }
                                                                                sp = GetSP(DeviceDescriptions[devId], "_Color");
                                                                                // The combined color is also sent as a three-octet
                                                                                // value, in red, green, blue order.
                                                                                DataPoint3OctetRGBValue dp3 = new DataPoint3OctetRGBValue(new byte[3] { clrRGB.Red, clrRGB.Green, clrRGB.Blue });                                                                                
                                                                                if (sp != null)
                                                                                {
                                                                                    sp.SendValue(dp3);
                                                                                }
                                                                            }
                                                                            catch
                                                                            {
                                                                                errMessage = "Error converting value.";
                                                                                success = false;
                                                                            }
                                                                        }
                                                                        else
                                                                        {
                                                                            errMessage = "Missing value.";
                                                                            success = false;
                                                                        }
                                                                        break;
                                                                    case Actions.ColorTemp:
                                                                        if (actReq.Value != null)
                                                                        {
                                                                            try
                                                                            {
                                                                                // ToUInt16 limits the temperature to 0 to 65535; the
                                                                                // value is stored and sent as uint.
                                                                                uint temp = Convert.ToUInt16(actReq.Value);
                                                                                SetState(devState, QueryTypes.ColorTemp, temp);
                                                                                sp = GetSP(DeviceDescriptions[devId], "_ColorTemp");
                                                                                if (sp != null)
                                                                                {
                                                                                    sp.SendValue(temp);
                                                                                }
                                                                            }
                                                                            catch
                                                                            {
                                                                                errMessage = "Error converting value.";
                                                                                success = false;
                                                                            }
                                                                        }
                                                                        else
                                                                        {
                                                                            errMessage = "Missing value.";
                                                                            success = false;
                                                                        }
                                                                        break;
                                                                    case Actions.BlindPosition:
                                                                        if (actReq.Value != null)
                                                                        {
                                                                            try
                                                                            {
                                                                                // Position 40 is sent as 40, and as 40 * 255 / 100 =
                                                                                // 102 on the scaled property. No clamp to 100 is
                                                                                // applied on this path.
                                                                                uint position = Convert.ToUInt16(actReq.Value);
                                                                                SetState(devState, QueryTypes.BlindPosition, position);
                                                                                sp = GetSP(DeviceDescriptions[devId], "_Position");
                                                                                if (sp != null)
                                                                                {
                                                                                    sp.SendValue(position);
                                                                                }
                                                                                sp = GetSP(DeviceDescriptions[devId], "_PositionScaled");
                                                                                if (sp != null)
                                                                                {
                                                                                    sp.SendValue((position * 255) / 100);
                                                                                }
                                                                            }
                                                                            catch
                                                                            {
                                                                                errMessage = "Error converting value.";
                                                                                success = false;
                                                                            }
                                                                        }
                                                                        else
                                                                        {
                                                                            errMessage = "Missing value.";
                                                                            success = false;
                                                                        }
                                                                        break;
                                                                    case Actions.BlindAngle:
                                                                        if (actReq.Value != null)
                                                                        {
                                                                            try
                                                                            {
                                                                                // Like the color temperature, the angle is limited
                                                                                // by ToUInt16 and sent unscaled on the single angle
                                                                                // property.
                                                                                uint angle = Convert.ToUInt16(actReq.Value);
                                                                                SetState(devState, QueryTypes.BlindAngle, angle);
                                                                                sp = GetSP(DeviceDescriptions[devId], "_Angle");
                                                                                if (sp != null)
                                                                                {
                                                                                    sp.SendValue(angle);
                                                                                }
                                                                            }
                                                                            catch
                                                                            {
                                                                                errMessage = "Error converting value.";
                                                                                success = false;
                                                                            }
                                                                        }
                                                                        else
                                                                        {
                                                                            errMessage = "Missing value.";
                                                                            success = false;
                                                                        }
                                                                        break;
                                                                    case Actions.TargetTemperature:
                                                                        if (actReq.Value != null)
                                                                        {
                                                                            try
                                                                            {
                                                                                // Parsed as float, so fractional target temperatures
                                                                                // reach the state and the shared property unchanged.
                                                                                var temp = Convert.ToSingle(actReq.Value);
                                                                                SetState(devState, QueryTypes.TargetTemperature, temp);
                                                                                sp = GetSP(DeviceDescriptions[devId], "_TargetTemp");
                                                                                if (sp != null)
                                                                                {
                                                                                    sp.SendValue(temp);
                                                                                }
                                                                            }
                                                                            catch
                                                                            {
                                                                                errMessage = "Error converting value.";
                                                                                success = false;
                                                                            }
                                                                        }
                                                                        else
                                                                        {
                                                                            errMessage = "Missing value.";
                                                                            success = false;
                                                                        }
                                                                        break;
                                                                }
                                                                if (success)
                                                                {
                                                                    SendResponseString(response, "ok");
                                                                }
                                                                found = true;
                                                                break;
                                                            }
                                                        }
                                                        // The action parsed but is not in this device type's
                                                        // list, for example Brightness on a switch.
                                                        if (!found)
                                                        {
                                                            errMessage = "Devcie does not support this action.";
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // An action name that fails to parse is reported
                                                        // with the query-type message text.
                                                        errMessage = "Invalid query type.";
                                                    }
                                                }
                                                else
                                                {
                                                    errMessage = "Invalid post data.";
                                                }
                                            }
                                        }
                                    }
                                    catch
                                    {
                                        errMessage = "Error reading POST body.";
                                    }
                                }
                                else
                                {
                                    errMessage = "Unknown device id.";
                                }
                            }
                            else
                            {
                                errMessage = "Invalid device id.";
                            }
                        }
                        else
                        {
                            errMessage = "Unsupoorted URL.";
                        }
                    }
                    else
                    {
                        errMessage = "Only GET and POST requests are supported.";
                    }
                }
                else
                {
                    PrintMessageToDebugSp("Request for " + context.Request.RawUrl + " - authentication failed.", true);
                }

                // Every unsuccessful path ends here, including failed authentication and
                // unsupported methods.
                if (!success)
                {
                    string responseString = JsonConvert.SerializeObject(GetErrorMessage(errStatus, errMessage));
                    SendResponseString(response, responseString);
                }
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
            }          
        }

        /// <summary>
        /// Overwrites the value of the first entry with the given query type. A null state, or a
        /// type the device does not store, changes nothing.
        /// </summary>
        private void SetState(DeviceState devState, QueryTypes queryType, object value)
        {
            if (devState != null)
            {
                foreach (SingleState ss in devState.values)
                {
                    if (ss.queryType == queryType)
                    {
                        ss.value = value;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Resolves device id to channel ID, channel ID to configured device, and device plus
        /// suffix to the shared property name, then looks the property up. Any missing link returns
        /// null, which callers treat as nothing to send.
        /// </summary>
        private SharedProperty GetSP(DeviceDescription deviceDescription, string spSuffix)
        {
            SharedProperty sp = null;
            if (MapDeviceIdToDeviceChannelId.ContainsKey(deviceDescription.id) && _Property_Devices.Contains(MapDeviceIdToDeviceChannelId[deviceDescription.id]))
            {
                var spName = HelperFunctions.GetSpNameFromChannelName(_Property_Devices[MapDeviceIdToDeviceChannelId[deviceDescription.id]], spSuffix, _Property_Devices);
                sp = SharedProperties.GetSharedPropertyByInternalName(spName);
            }
            return sp;
        }

        /// <summary>
        /// Wraps status and message in an ErrorObject, which the caller serializes as the JSON
        /// error body.
        /// </summary>
        public object GetErrorMessage(int status, string message)
        {
            ErrorObject error = new ErrorObject();
            error.status = status;
            error.message = message;
            return error; 
        }

        /// <summary>
        /// Encodes the text as UTF-8 and sets ContentLength64 before writing, so the reply has a
        /// fixed length. Closing the output stream then completes the response. Write errors are
        /// traced and otherwise ignored.
        /// </summary>
        private void SendResponseString(HttpListenerResponse response, string responseString)
        {
            try
            {
                var buffer = Encoding.UTF8.GetBytes(responseString);

                response.ContentLength64 = buffer.Length;
                var output = response.OutputStream;
                output.Write(buffer, 0, buffer.Length);

                output.Close();
            }
            catch(Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
            }
        }

        /// <summary>
        /// Adds the certificate from the file to the local machine personal store, then confirms
        /// the add by looking for its thumbprint with CheckCertificate. Any exception yields false.
        /// </summary>
        private bool InstallCertificate(string certificateFile)
        {
            bool success = true;
            try
            {
                X509Store store = new X509Store(StoreName.My, StoreLocation.LocalMachine);
                store.Open(OpenFlags.ReadWrite);                
                X509Certificate2 cert = new X509Certificate2(X509Certificate.CreateFromCertFile(certificateFile));
                store.Add(cert);  
                success = CheckCertificate(certificateFile);
                if(success)
                {
                    PrintMessageToDebugSp("Certificate installed in store.");
                }
                else
                {
                    PrintMessageToDebugSp("Failed to install certificate installed in certificate store.", true);
                }
                store.Close();
            }
            catch(Exception)
            {
                success = false;
            }
            return success;
        }

        /// <summary>
        /// Loads the certificate from the file and scans the local machine personal store for a
        /// matching thumbprint. Errors are reported and count as not found.
        /// </summary>
        private bool CheckCertificate(string certificateFile)
        {
            bool exists = false;
            try
            {
                X509Certificate2 newCert = new X509Certificate2(X509Certificate.CreateFromCertFile(certificateFile));
                X509Store store = new X509Store(StoreName.My, StoreLocation.LocalMachine);
                store.Open(OpenFlags.ReadOnly);
                foreach(X509Certificate2 storeCert in store.Certificates)
                {
                    if(storeCert.Thumbprint == newCert.Thumbprint)
                    {
                        exists = true;
                        break;
                    }
                }
                store.Close();
            }
            catch(Exception exc)
            {
                PrintMessageToDebugSp("Error checking certificate: " + exc.Message, true);
            }
            return exists;
        }

        private bool BindCertificate(int port, string certificateThumbprint, string appId, out string error)
        {
            bool success = false;
            error = "";

            // remove current binding
            try
            {
                var processInfo = new ProcessStartInfo
                {
                    FileName = "netsh",
                    Arguments = "http delete sslcert ipport=0.0.0.0:" + port.ToString(),
                    CreateNoWindow = true,
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                    RedirectStandardError = true,
                    ErrorDialog = true,
                };

                var process = new Process();
                process.StartInfo = processInfo;
                process.Start();

                // Standard output is read to the end before WaitForExit, so the child cannot stall
                // on a full output pipe while this thread waits.
                var output = process.StandardOutput.ReadToEnd();
                error = output;
                process.WaitForExit();
                if (process.ExitCode == 0) success = true;
            }
            catch (Exception exc)
            {
                error = "Error binding certificate to port: " + exc.Message;
            }

            // add new binding
            if (string.IsNullOrEmpty(certificateThumbprint) || !certificateThumbprint.All(Uri.IsHexDigit))
            {
                error = "Error binding certificate to port: invalid certificate thumbprint.";
                return success;
            }
            try
            {
                var command = "http add sslcert ipport=0.0.0.0:" + port.ToString() + " certhash=" + certificateThumbprint + " appid={" + appId + "}";
                var processInfo = new ProcessStartInfo
                {
                    FileName = "netsh",
                    Arguments = "http add sslcert ipport=0.0.0.0:" + port.ToString() + " certhash=" + certificateThumbprint + " appid={" + appId + "}",
                    CreateNoWindow = true,
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                    RedirectStandardError = true,
                    ErrorDialog = true,
                };

                var process = new Process();
                process.StartInfo = processInfo;
                // The add command uses the same start settings as the delete, and its exit code
                // alone decides success from here on.
                process.Start();

                var output = process.StandardOutput.ReadToEnd();
                error = output;
                process.WaitForExit();
                if (process.ExitCode == 0) success = true;
            }
            catch (Exception exc)
            {
                error = "Error binding certificate to port: " + exc.Message;
            }
            return success;
        }
    }
}
