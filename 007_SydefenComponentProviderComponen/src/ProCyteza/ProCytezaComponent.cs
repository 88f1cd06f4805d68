/*
 * Serves a configured list of lights, switches, blinds, thermostats and scenes over a small HTTP
 * or HTTPS REST API, and mirrors every change into the component's shared properties. The Devices
 * property feeds FillChannelMaps, which builds the static DeviceDescriptions and DeviceStates
 * tables; the shared-property handlers and the request threads both read and write these tables.
 * InitProCyteza creates a token, can bind a certificate with netsh, and starts an HttpListener
 * whose accept loop hands each request to ProcessRequest on the thread pool. Clients first POST
 * Basic credentials to /api/v1/clients to get the token, then send it as ?token= on every other
 * call. CleanUp stops and closes the listener.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Threading;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Component.Definitions.Communication.Callback;
using Sydefen.DataPackets;
using Sydefen.Definitions;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.ProCyteza;
using Sydefen.Resources;
using Sydefen.Utils.Conversion;
using Newtonsoft.Json;
using System.Security.Cryptography.X509Certificates;
using Sydefen.Definitions.Status;
using System.Security.Cryptography;
using Sydefen.Utils.CertificateHelper;
using System.Threading.Tasks;
using System.Diagnostics;

namespace Sydefen.ComponentProvider.Components.ProCyteza
{
    /// <summary>
    /// The runtime on/off state lives in _DriverActivated. DriverOnOff is the persisted setting,
    /// and AfterLoad and TurnOn copy it into that flag. Starting and stopping the listener at
    /// runtime only happens through SendValuesAfterAllComponentsAreTurnedOn and the SpDriverOnOff
    /// shared property.
    /// </summary>
    public class ProCytezaComponent : SydefenComponent
    {
        #region Member        
        /// <summary>
        /// Starts true, but AfterLoad and TurnOn overwrite it from DriverOnOff.
        /// SPHandler_DriverOnOff compares each incoming value with it, so only a real change starts
        /// or stops the listener.
        /// </summary>
        private bool _DriverActivated = true;
        /// <summary>
        /// CreateListener checks this before each blocking GetContext. StartListening clears it and
        /// StopListening sets it, so a new accept loop never inherits a stop request from the
        /// previous run.
        /// </summary>
        bool _StopProcessRequest = false;
        /// <summary>
        /// CleanUp sets this to true and InitProCyteza sets it back to false at the start of each
        /// initialisation.
        /// </summary>
        bool _StopRequested = false;    
        /// <summary>
        /// Holds the 64-character hex token from CreateToken. It is regenerated on every
        /// InitProCyteza, so a token handed out before a restart no longer matches. ProcessRequest
        /// compares the token query parameter against it, and the login call returns it.
        /// </summary>
        string _token = "";
        
        /// <summary>
        /// Replaced with a new instance in InitProCyteza, because CleanUp closes this listener and
        /// a closed HttpListener cannot be started again.
        /// </summary>
        private System.Net.HttpListener _RestServer = new System.Net.HttpListener();
        /// <summary>
        /// Static, so every instance of this component shares one table. It is keyed by device id
        /// and filled by FillChannelMaps. Request threads read it to list devices, to check that an
        /// id exists and to check which actions a device supports.
        /// </summary>
        public static Dictionary<int, DeviceDescription> DeviceDescriptions = new Dictionary<int, DeviceDescription>();
        /// <summary>
        /// Static per-device query state. FillChannelMaps only adds ids that are missing and never
        /// clears this table. SetState and the color handlers change the SingleState objects in
        /// place.
        /// </summary>
        public static Dictionary<int, DeviceState> DeviceStates = new Dictionary<int, DeviceState>();

        /// <summary>
        /// Maps a device id to the configured entry's ID as a string, the key GetSP uses to find
        /// the entry in _Property_Devices. Zone and Room entries are never added. With duplicate
        /// device ids, the first entry in list order wins.
        /// </summary>
        private Dictionary<int, string> MapDeviceIdToDeviceChannelId = new Dictionary<int, string>();
        private Dictionary<string, string> MapDeviceNameToDeviceChannelId = new Dictionary<string, string>();
        /// <summary>
        /// Zone and room display names keyed by id. They come from the Zone and Room entries of the
        /// device list and are used only to make GetAdditionalInfo's display names readable.
        /// </summary>
        private Dictionary<int, string> ZoneNamesById = new Dictionary<int, string>();
        private Dictionary<int, string> RoomNamesById = new Dictionary<int, string>();

        /// <summary>
        /// Volatile because InitProCyteza and StopListening run on background tasks. It holds the
        /// result of StartListening, and StopListening clears it before doing anything else.
        /// </summary>
        volatile bool _ServerRunning = false;

        /// <summary>
        /// All four shared properties are created in InitStaticProperties. Debug carries the latest
        /// status text, LastRequestUrl the latest request line, DriverState whether the listener
        /// runs, and SpDriverOnOff is both the runtime on/off input and its echo.
        /// </summary>
        SharedProperty _spOutDebug = null;
        SharedProperty _spOutLastRequest = null;
        SharedProperty _spOutDriverState = null;
        SharedProperty _spInOutDriverOnOff = null;

        #endregion

        /// <summary>
        /// Each _Property_ accessor casts the stored value back to the type registered by
        /// AddProperty in InitStaticProperties. A value stored under another type makes the getter
        /// throw an InvalidCastException.
        /// </summary>
        public ProCytezaDeviceList _Property_Devices
        {
            get { return (ProCytezaDeviceList)base.GetValue("Devices"); }
            set { base.SetValue("Devices", value); }
        }

        public bool _Property_DriverOnOff
        {
            get { return (bool)base.GetValue("DriverOnOff"); }
            set { base.SetValue("DriverOnOff", value); }
        }
        public int _Property_TokenInvalidationTime
        {
            get { return (int)base.GetValue("TokenInvalidationTime"); }
            set { base.SetValue("TokenInvalidationTime", value); }
        }
        public int _Property_Port
        {
            get { return (int)base.GetValue("Port"); }
            set { base.SetValue("Port", value); }
        }
        public bool _Property_UseSSL
        {
            get { return (bool)base.GetValue("UseSSL"); }
            set { base.SetValue("UseSSL", value); }
        }
        public string _Property_User
        {
            get { return (string)base.GetValue("User"); }
            set { base.SetValue("User", value); }
        }
        public string _Property_Password
        {
            get { return (string)base.GetValue("Password"); }
            set { base.SetValue("Password", value); }
        }

        /// <summary>
        /// Registers the persisted settings and the fixed shared properties. The per-device shared
        /// properties are created separately in InitDynamicProperties from the Devices list.
        /// </summary>
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();

            // Defaults are port 8080, a token time of 5, user and password "ProCyteza", SSL on and
            // the driver off.
            base.AddProperty("Devices", typeof(ProCytezaDeviceList), (ushort)8, new ProCytezaDeviceList());
            base.AddProperty("Port", typeof(int), 0, 8080);
            base.AddProperty("TokenInvalidationTime", typeof(int), 0, 5);
            base.AddProperty("User", typeof(string), 0, "ProCyteza");
            base.AddProperty("Password", typeof(string), 0, "ProCyteza");
            base.AddProperty("UseSSL", typeof(bool), 0, true);
            base.AddProperty("DriverOnOff", typeof(bool), 0, false);

            // SpDriverOnOff accepts bool or DataPointBooleanValue and sends writes to
            // SPHandler_DriverOnOff. That handler starts or stops the listener at runtime without
            // changing the persisted DriverOnOff setting.
            _spInOutDriverOnOff = SharedProperties.AddSharedProperty(GetID, "SpDriverOnOff", typeof(DataPointBooleanValue),
                                         new Type[] { typeof(bool), typeof(DataPointBooleanValue) },
                                         SPHandler_DriverOnOff, null, true, false);

            // DriverState is fed by InitProCyteza with the result of StartListening, and by
            // StopListening with false after a real stop.
            _spOutDriverState = SharedProperties.AddSharedProperty(GetID, "DriverState", typeof(DataPointBooleanValue), null, true);
            _spOutDebug = SharedProperties.AddSharedProperty(GetID, "Debug", typeof(string), null, true);
            _spOutLastRequest = SharedProperties.AddSharedProperty(GetID, "LastRequestUrl", typeof(string), null, true);
        }      
        /// <summary>
        /// Rebuilds the lookup tables, then starts the REST server on a background task so this
        /// call does not wait for certificate binding and listener start-up.
        /// </summary>
        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            base.SendValuesAfterAllComponentsAreTurnedOn();
            // The maps must be filled before InitProCyteza starts accepting requests, because
            // ProcessRequest checks device ids and supported actions against DeviceDescriptions.
            FillChannelMaps();


            if (_DriverActivated)
            {
                Task.Factory.StartNew(new Action(() =>
                {
                    InitProCyteza();
                }));
            }
            // Published whether or not the driver starts, so the on/off point always shows the
            // runtime flag after start-up.
            _spInOutDriverOnOff.SendValue(new DataPointBooleanValue(_DriverActivated));

        }

        /// <summary>
        /// Builds a readable display name for shared properties whose internal name contains
        /// '#Room', then copies any non-empty DisplayName onto the shared property itself. Names
        /// without '#Room', or with fewer than four '#' parts, keep whatever DisplayName spinf
        /// already carried.
        /// </summary>
        public override void GetAdditionalInfo(string spName, SharedPropertyInfo spinf)
        {
            // Nothing can be filled when the name or the info object is missing, so the method
            // leaves both untouched.
            if (string.IsNullOrEmpty(spName) || spinf == null)
                return;

            SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(spName);
            
            if (spName.Contains("#Room"))
            {
                // Zone 1#Room 3#Unbegrenzt-393#TuerHaupt_Sensor-379#Brightness
                // Zone 1#Room 3#Unbegrenzt-393#HaustuerEG_Sensor-379#Brightness
                // Zone 1#Room 3#Unbegrenzt-393#Flur-377#Brightness
                // Zone 1#Room 3#Unbegrenzt-393#VorEingang-260#Brightness
                // Zone 1#Room 3#Unbegrenzt-393#WandleuchteHaupt_Sensor-327#Brightness

                // 1: Zonenname - Id
                // 2: Raumname - Id
                // 3: Devicetyp
                // 4: GroupId (entspricht eindeutig einem Gerät!) - Ggf: Devicename
                // 5: Zusätzliche Infos

                string[] spParts = spName.Split('#');
                
                // Fewer than four parts means the name does not follow the zone#room#type#device
                // layout, and the display name is not rebuilt.
                if (spParts.Length >= 4)
                {
                    string zone = spParts[0];
                    string room = spParts[1];
                    string spType = spParts[2];
                    
                    int zoneId = -1;
                    int roomId = -1;

                    // Get readable names for zone and room
                    if (int.TryParse(spParts[0].Replace("Zone ", ""), out zoneId) &&
                        int.TryParse(spParts[1].Replace("Room ", ""), out roomId))
                    {
                        // Ids are only replaced when both the zone and the room prefix parse as
                        // numbers. An id with no entry in the name maps keeps the raw 'Zone n' or
                        // 'Room n' text.
                        if (ZoneNamesById.ContainsKey(zoneId))        
                            zone = ZoneNamesById[zoneId] + " (" + zoneId.ToString() + ")";

                        if (RoomNamesById.ContainsKey(roomId))
                            room = RoomNamesById[roomId] + " (" + roomId.ToString() + ")";
                    }
                        
                    // Get readable type name
                    if (spParts[2] == ProCytezaDeviceTypes.Light.ToString())
                        spType = PDRes.GetString("ProCyteza.TypeLight");
                    // A type part that matches none of the five device types is shown as it is.
                    if (spParts[2] == ProCytezaDeviceTypes.Switch.ToString())
                        spType = PDRes.GetString("ProCyteza.TypeSwitch");
                    if (spParts[2] == ProCytezaDeviceTypes.Blind.ToString())
                        spType = PDRes.GetString("ProCyteza.TypeBlind");
                    if (spParts[2] == ProCytezaDeviceTypes.Thermostate.ToString())
                        spType = PDRes.GetString("ProCyteza.TypeThermostat");
                    if (spParts[2] == ProCytezaDeviceTypes.Scene.ToString())
                        spType = PDRes.GetString("ProCyteza.TypeScene");

                    // Get additional part with device action
                    string add = "";
                    // Everything after the type is joined again with '#', so a device part that
                    // itself contains '#' is kept whole in the display name.
                    for (int i = 3; i < spParts.Length; i++)
                    {
                        if (add != "")
                            add += "#";
                        add += spParts[i];
                    }
                                          
                    // Example: for 'Zone 1#Room 3#Light#Lamp (7)_OnOff', with zone 1 named Ground
                    // and room 3 named Hall, this gives 'Ground (1)#Hall (3)#' plus the localized
                    // light type and '#Lamp (7)_OnOff'. The suffix step below then turns that into
                    // '…#Lamp (7)#' plus the localized on/off text.
                    spinf.DisplayName = zone + "#" + room + "#" + spType + "#" + add;

                    // Only one suffix is localized. No suffix in this list ends with another one
                    // (for example '_ColorR' does not end with '_Color', and '_PositionScaled'
                    // does not end with '_Position'), so the order of the checks does not change
                    // which branch applies.
                    if (spinf.DisplayName.EndsWith("_OnOff"))    
                        spinf.DisplayName = spinf.DisplayName.Replace("_OnOff", "#" + PDRes.GetString("ProCyteza.ActionOnOff"));
                    else if (spinf.DisplayName.EndsWith("_Brightness"))    
                        spinf.DisplayName = spinf.DisplayName.Replace("_Brightness", "#" + PDRes.GetString("ProCyteza.ActionBrightness"));
                    else if (spinf.DisplayName.EndsWith("_BrightnessScaled"))
                        spinf.DisplayName = spinf.DisplayName.Replace("_BrightnessScaled", "#" + PDRes.GetString("ProCyteza.ActionBrightnessScaled"));
                    else if (spinf.DisplayName.EndsWith("_Color"))    
                        spinf.DisplayName = spinf.DisplayName.Replace("_Color", "#" + PDRes.GetString("ProCyteza.ActionColor"));
                    else if (spinf.DisplayName.EndsWith("_ColorR"))    
                        spinf.DisplayName = spinf.DisplayName.Replace("_ColorR", "#" + PDRes.GetString("ProCyteza.ActionColorR"));
                    else if (spinf.DisplayName.EndsWith("_ColorG"))    
                        spinf.DisplayName = spinf.DisplayName.Replace("_ColorG", "#" + PDRes.GetString("ProCyteza.ActionColorG"));
                    else if (spinf.DisplayName.EndsWith("_ColorB"))    
                        spinf.DisplayName = spinf.DisplayName.Replace("_ColorB", "#" + PDRes.GetString("ProCyteza.ActionColorB"));
                    else if (spinf.DisplayName.EndsWith("_ColorTemp"))    
                        spinf.DisplayName = spinf.DisplayName.Replace("_ColorTemp", "#" + PDRes.GetString("ProCyteza.ActionColorTemp"));
                    else if (spinf.DisplayName.EndsWith("_Position"))    
                        spinf.DisplayName = spinf.DisplayName.Replace("_Position", "#" + PDRes.GetString("ProCyteza.ActionPosition"));
                    else if (spinf.DisplayName.EndsWith("_PositionScaled"))    
                        spinf.DisplayName = spinf.DisplayName.Replace("_PositionScaled", "#" + PDRes.GetString("ProCyteza.ActionPositionScaled"));
                    else if (spinf.DisplayName.EndsWith("_Angle"))    
                        spinf.DisplayName = spinf.DisplayName.Replace("_Angle", "#" + PDRes.GetString("ProCyteza.ActionAngle"));
                    else if (spinf.DisplayName.EndsWith("_TargetTemp"))    
                        spinf.DisplayName = spinf.DisplayName.Replace("_TargetTemp", "#" + PDRes.GetString("ProCyteza.ActionTargetTemp"));
                }                
            }
            
            // The value written to the shared property can come from the caller even when the
            // '#Room' branch did not run, as long as it is not empty.
            if (sp != null && !string.IsNullOrEmpty(spinf.DisplayName))
                sp.DisplayName = spinf.DisplayName; 
        }

        /// <summary>
        /// Replaces everything after the last '#' with a localized resource string and keeps the
        /// '#'. For 'A#B#old' and a key that resolves to 'New', the result is 'A#B#New'. A name
        /// without '#' makes LastIndexOf return -1, Substring(0, -1) throws, and the catch logs the
        /// exception and returns the name unchanged.
        /// </summary>
        private static string TranslateDynSpName(string spName, string resKey)
        {
            string result;
            try
            {
                // return standard property name
                //Climate_13738_142#12#12#_Target_#_Target_Temperature

                int pos = spName.LastIndexOf("#", StringComparison.Ordinal);
                result = spName.Substring(0, pos) + "#";
                result += PDRes.GetString(resKey);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                result = spName;
            }
            return result;
        }

        /// <summary>
        /// CleanUp runs on a background task and the base call goes ahead without waiting, so the
        /// listener may still be stopping when this method returns.
        /// </summary>
        public override void SimulationOff()
        {
            Task.Factory.StartNew(new Action(() =>
            {
                CleanUp();
            }));
            base.SimulationOff();
        }

        /// <summary>
        /// Ends the accept loop and releases the listener. Exceptions are only logged, and the
        /// elapsed time and the debug message are reported in every case. Because the listener is
        /// closed here, InitProCyteza always creates a new HttpListener before starting again.
        /// </summary>
        private void CleanUp()
        {
            SimpleTrace.Info("Component CleanUp started: " + Name);
            int start = Environment.TickCount;

            try
            {
                _StopRequested = true;
                // StopListening has to come before Close. It sets the stop flag and calls Stop,
                // which makes the blocking GetContext in CreateListener throw and so ends the
                // accept loop.
                StopListening();

                _RestServer.Close();
            }
            catch (Exception ex)
            {
                SimpleTrace.Info("Component CleanUp Exception: " + Name + " -> " + ex.Message);
            }

            SimpleTrace.Info("Component CleanUp done: " + Name + " -> " + (Environment.TickCount - start) + "ms");

            PrintMessageToDebugSp("Clean up done.", false);
        }      

        /// <summary>
        /// Creates the per-device shared properties. HelperFunctions.GetSpNameFromChannelName
        /// builds each name from the device and an action suffix. The suffixes must stay the same
        /// as the ones GetAdditionalInfo localizes and ProcessRequest passes to GetSP. Light gets
        /// eight properties, Blind four, and Switch, Thermostate and Scene one each; Zone and Room
        /// entries get none.
        /// </summary>
        public override void InitDynamicProperties()
        {
            base.InitDynamicProperties();

            // Create properties for all devices
            foreach (ProCytezaDevice dev in _Property_Devices.Values)
            {
                if (dev.DeviceType == ProCytezaDeviceTypes.Light)
                {
                    // Each handler finds its device when it is called, by parsing the property
                    // name in GetDeviceFromSp. So one handler method serves every device, and the
                    // suffix only chooses which handler and value type apply.
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(dev, "_OnOff", _Property_Devices), typeof(bool),
                       new Type[] { typeof(bool) }, SPHandler_OnOff, null, false, false);

                    // _Brightness carries 0 to 100, while _BrightnessScaled carries the same
                    // brightness on a 0 to 255 byte scale. Both write the single brightness state
                    // entry.
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(dev, "_Brightness", _Property_Devices), typeof(byte),
                       new Type[] { typeof(byte) }, SPHandler_Brightness, null, false, false);

                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(dev, "_BrightnessScaled", _Property_Devices), typeof(byte),
                       new Type[] { typeof(byte) }, SPHandler_BrightnessScaled, null, false, false);

                    // The whole-color property and the three channel properties are registered
                    // separately. ProcessRequest writes all four on setColor.
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(dev, "_Color", _Property_Devices), typeof(DataPoint3OctetRGBValue),
                       new Type[] { typeof(DataPoint3OctetRGBValue) }, SPHandler_Color, null, false, false);

                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(dev, "_ColorR", _Property_Devices), typeof(byte),
                       new Type[] { typeof(byte) }, SPHandler_ColorR, null, false, false);

                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(dev, "_ColorG", _Property_Devices), typeof(byte),
                       new Type[] { typeof(byte) }, SPHandler_ColorG, null, false, false);

                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(dev, "_ColorB", _Property_Devices), typeof(byte),
                       new Type[] { typeof(byte) }, SPHandler_ColorB, null, false, false);

                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(dev, "_ColorTemp", _Property_Devices), typeof(ushort),
                       new Type[] { typeof(ushort) }, SPHandler_ColorTemp, null, false, false);
                }
                else if (dev.DeviceType == ProCytezaDeviceTypes.Switch)
                {
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(dev, "_OnOff", _Property_Devices), typeof(bool),
                        new Type[] { typeof(bool) }, SPHandler_OnOff, null, false, false);
                }
                else if (dev.DeviceType == ProCytezaDeviceTypes.Blind)
                {
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(dev, "_OnOff", _Property_Devices), typeof(bool),
                       new Type[] { typeof(bool) }, SPHandler_OnOff, null, false, false);

                    // As with brightness, _Position is on the 0 to 100 scale and _PositionScaled
                    // on 0 to 255, and both feed the one position state entry.
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(dev, "_Position", _Property_Devices), typeof(byte),
                       new Type[] { typeof(byte) }, SPHandler_Position, null, false, false);

                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(dev, "_PositionScaled", _Property_Devices), typeof(byte),
                       new Type[] { typeof(byte) }, SPHandler_PositionScaled, null, false, false);

                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(dev, "_Angle", _Property_Devices), typeof(ushort),
                        new Type[] { typeof(ushort) }, SPHandler_Angle, null, false, false);

                }
                else if (dev.DeviceType == ProCytezaDeviceTypes.Thermostate)
                {
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(dev, "_TargetTemp", _Property_Devices), typeof(float),
                        new Type[] { typeof(float) }, SPHandler_TargetTemp, null, false, false);
                }
                else if (dev.DeviceType == ProCytezaDeviceTypes.Scene)
                {
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(dev, "_OnOff", _Property_Devices), typeof(bool),
                        new Type[] { typeof(bool) }, SPHandler_OnOff, null, false, false);
                }
            }
        }
        /// <summary>
        /// Links each device entry to the shared property whose internal name equals the entry's
        /// Name and stores that property's SPID; entries without such a property keep their SPID.
        /// Then it copies the persisted on/off setting into the runtime flag and rebuilds the
        /// lookup maps.
        /// </summary>
        public override void AfterLoad()
        {
            base.AfterLoad();

            // Verküpfungstabellen bereitstellen

            foreach (ProCytezaDevice dev in _Property_Devices.Values)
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
        /// Like SimulationOff and TurnOff: cleanup is scheduled in the background and disposal of
        /// the base goes ahead at once.
        /// </summary>
        public override void Dispose()
        {
            Task.Factory.StartNew(new Action(() =>
            {
                CleanUp();
            }));
            base.Dispose();
        }
        /// <summary>
        /// Only copies the persisted setting into the runtime flag. The listener itself is started
        /// by SendValuesAfterAllComponentsAreTurnedOn or by a write to SpDriverOnOff.
        /// </summary>
        public override void TurnOn()
        {
            base.TurnOn();
            _DriverActivated = _Property_DriverOnOff;
        }
        public override void TurnOff()
        {
            Task.Factory.StartNew(new Action(() =>
            {
                CleanUp();
            }));
            base.TurnOff();
        }
        /// <summary>
        /// The base class gets the property first, and the setters below run only when the base
        /// reports failure. A property name not listed here leaves success false, with errorMessage
        /// holding whatever the base wrote.
        /// </summary>
        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            bool success = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);

            if (!success)
            {
                if (sInternalPropertyName == "Devices")
                {
                    success = TriggerDevices(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "Port")
                {
                    success = TriggerPort(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "TokenInvalidationTime")
                {
                    success = TriggerTokenInvalidationTime(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "DriverOnOff")
                {
                    success = TriggerOnOff(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "UseSSL")
                {
                    success = TriggerUseSSL(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "User")
                {
                    success = TriggerUser(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "Password")
                {
                    success = TriggerPassword(value, ref errorMessage);
                }
            }
            return success;
        }

        /// <summary>
        /// Stores the persisted on/off setting. Convert.ToBoolean accepts booleans, numbers (any
        /// non-zero value is true) and the strings true and false in any case. Anything else ends
        /// in the catch, which returns false with the exception text as ErrorMessage.
        /// </summary>
        private bool TriggerDriverOnOff(object Value, ref string ErrorMessage)
        {
            bool success = false;
            try
            {
                _Property_DriverOnOff = Convert.ToBoolean(Value);
                success = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return success;
        }

        /// <summary>
        /// Value must be a ProCytezaDeviceList, or the cast throws and the method returns false.
        /// The maps are rebuilt even when the shared-property update failed, because
        /// SetDynamicSharedPropertiesDevices reports failure through its return value instead of
        /// throwing.
        /// </summary>
        private bool TriggerDevices(object Value, ref string ErrorMessage)
        {
            bool success = false;
            try
            {
                ProCytezaDeviceList newList = (ProCytezaDeviceList)Value;
                success = SetDynamicSharedPropertiesDevices(newList);
                FillChannelMaps();
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return success;
        }
        /// <summary>
        /// Converted through ushort, so only 0 to 65535 is accepted. Values such as -1 or 70000
        /// throw an OverflowException and non-numeric text throws a FormatException; both become
        /// the returned error text.
        /// </summary>
        private bool TriggerTokenInvalidationTime(object Value, ref string ErrorMessage)
        {
            bool success = false;
            try
            {
                _Property_TokenInvalidationTime = Convert.ToUInt16(Value);
                success = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return success;
        }
        /// <summary>
        /// Same ushort range as the token time, so 8443 passes and 70000 fails. StartListening
        /// reads the port only when it builds the prefix, so a running listener keeps its old port
        /// until InitProCyteza runs again.
        /// </summary>
        private bool TriggerPort(object Value, ref string ErrorMessage)
        {
            bool success = false;
            try
            {
                _Property_Port = Convert.ToUInt16(Value);
                success = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return success;
        }
        private bool TriggerOnOff(object Value, ref string ErrorMessage)
        {
            bool success = false;
            try
            {
                _Property_DriverOnOff = Convert.ToBoolean(Value);
                // The property takes effect at the next start; the runtime flag stays with the
                // listener, which only the shared on/off point starts or stops.
                success = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return success;
        }
        /// <summary>
        /// Read only when InitProCyteza decides whether to bind a certificate and when
        /// StartListening chooses between the https and http prefix, so the change applies at the
        /// next start.
        /// </summary>
        private bool TriggerUseSSL(object Value, ref string ErrorMessage)
        {
            bool success = false;
            try
            {
                _Property_UseSSL = Convert.ToBoolean(Value);
                success = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return success;
        }
        /// <summary>
        /// ProcessRequest reads this on every login POST, so a change applies to the next login
        /// without a restart. A null value is stored as an empty string, because Convert.ToString
        /// returns an empty string for null.
        /// </summary>
        private bool TriggerUser(object Value, ref string ErrorMessage)
        {
            bool success = false;
            try
            {
                _Property_User = Convert.ToString(Value);
                success = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return success;
        }
        /// <summary>
        /// Compared with case-sensitive ordinal equality against the password part of the decoded
        /// Basic header.
        /// </summary>
        private bool TriggerPassword(object Value, ref string ErrorMessage)
        {
            bool success = false;
            try
            {
                _Property_Password = Convert.ToString(Value);
                success = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return success;
        }

        // Set device dynamic SPs
        private bool SetDynamicSharedPropertiesDevices(ProCytezaDeviceList newList)
        {
            // Passes the new and current device lists, the component id, the shared-property
            // registry and all per-device handlers to the trimmer. Any exception it throws is
            // logged and turned into a false result instead of being passed on.
            bool success = true;
            try
            {
                ProCytezaDeviceListSharedPropertyCandidateListTrimmer.Trim(GetID, 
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
                     ComponentCommunicationFacade.Singleton);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                success = false;
            }

            return success;
        }

        // Driver general

        private void SPHandler_DriverOnOff(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // Values that are not boolean are ignored. Only a change does anything: true while
            // inactive schedules InitProCyteza, false while active schedules CleanUp, and
            // repeating the current value only assigns the flag again.
            if (SydefenValueChecker.IsBoolean(value))
            {
                bool valueBoolDotNet = SydefenValueConverter.ConvertToBooleanDotNetType(value);

                if (valueBoolDotNet && !_DriverActivated)
                {
                    Task.Factory.StartNew(new Action(() =>
                    {
                        InitProCyteza();
                    }));
                }
                else if (!valueBoolDotNet && _DriverActivated)
                {
                    Task.Factory.StartNew(new Action(() =>
                    {
                        CleanUp();
                    }));
                }

                // The flag is updated right after scheduling, before the background task has run.
                // A quick second write therefore sees the new state, and a duplicate start or stop
                // is not scheduled.
                _DriverActivated = valueBoolDotNet;
            }
        }

        #region Driver General -> Init and cleanup
        /// <summary>
        /// Rebuilds all lookup tables from _Property_Devices. Zone and Room entries feed only the
        /// name maps. Every other entry gets a description with its query types and actions, plus a
        /// state with one zero-valued entry for each type that keeps state. Ids that are already
        /// present are skipped, so with duplicate ids the first entry in list order wins.
        /// </summary>
        private void FillChannelMaps()
        {
            MapDeviceIdToDeviceChannelId.Clear();
            ZoneNamesById.Clear();
            RoomNamesById.Clear();
            // DeviceStates is not cleared here. States already stored, including values written by
            // clients, survive a rebuild; new states are created only for ids that are not present
            // yet, and an id whose device type changed keeps its old state entries.
            DeviceDescriptions.Clear();

            foreach (ProCytezaDevice dev in _Property_Devices.Values)
            {
                if (dev.DeviceType == ProCytezaDeviceTypes.Zone)
                {
                    if (!ZoneNamesById.ContainsKey(dev.ZoneId))
                        ZoneNamesById.Add(dev.ZoneId, dev.Name);
                }
                else if (dev.DeviceType == ProCytezaDeviceTypes.Room)
                {
                    if (!RoomNamesById.ContainsKey(dev.RoomId))
                        RoomNamesById.Add(dev.RoomId, dev.Name);
                }
                    
                if (dev.DeviceType != ProCytezaDeviceTypes.Zone &&
                    dev.DeviceType != ProCytezaDeviceTypes.Room)
                {

                    if (!MapDeviceIdToDeviceChannelId.ContainsKey(dev.DeviceId))
                        MapDeviceIdToDeviceChannelId.Add(dev.DeviceId, dev.ID.ToString());

                    DeviceDescription devDescr = new DeviceDescription();
                    DeviceState devState = new DeviceState();

                    devDescr.id = dev.DeviceId;                                           
                    devDescr.name = dev.Name;
                    devDescr.type = dev.DeviceType;
                    devDescr.zone = HelperFunctions.GetZoneName(_Property_Devices, dev.ZoneId);
                    devDescr.room = HelperFunctions.GetRoomName(_Property_Devices, dev.RoomId);
                    
                    devState.id = dev.DeviceId;
                    devState.values = new List<SingleState>();

                    devDescr.queryTypes = new List<QueryTypes>();
                    devDescr.actions = new List<Actions>();

                    // Device types outside these five cases get a description with empty
                    // query-type and action lists and a state with no entries.
                    switch (dev.DeviceType)
                    {
                        case ProCytezaDeviceTypes.Light:
                            devDescr.queryTypes.Add(QueryTypes.onOff);
                            devDescr.queryTypes.Add(QueryTypes.brightness);
                            devDescr.queryTypes.Add(QueryTypes.color);
                            devDescr.queryTypes.Add(QueryTypes.colorTemp);

                            devDescr.actions.Add(Actions.off);
                            devDescr.actions.Add(Actions.on);
                            devDescr.actions.Add(Actions.setBrightness);
                            devDescr.actions.Add(Actions.setColor);
                            devDescr.actions.Add(Actions.setColorTemp);

                            // init states
                            SingleState stateOnOff = new SingleState();
                            stateOnOff.queryType = QueryTypes.onOff;
                            stateOnOff.value = 0;
                            devState.values.Add(stateOnOff);

                            stateOnOff = new SingleState();
                            stateOnOff.queryType = QueryTypes.brightness;
                            stateOnOff.value = 0;
                            devState.values.Add(stateOnOff);

                            stateOnOff = new SingleState();
                            stateOnOff.queryType = QueryTypes.color;
                            stateOnOff.value = 0;
                            devState.values.Add(stateOnOff);

                            stateOnOff = new SingleState();
                            stateOnOff.queryType = QueryTypes.colorTemp;
                            stateOnOff.value = 0;
                            devState.values.Add(stateOnOff);

                            break;
                        case ProCytezaDeviceTypes.Switch:
                            devDescr.queryTypes.Add(QueryTypes.onOff);

                            devDescr.actions.Add(Actions.off);
                            devDescr.actions.Add(Actions.on);

                            stateOnOff = new SingleState();
                            stateOnOff.queryType = QueryTypes.onOff;
                            stateOnOff.value = 0;
                            devState.values.Add(stateOnOff);
                            
                            break;
                        case ProCytezaDeviceTypes.Blind:
                            devDescr.queryTypes.Add(QueryTypes.onOff);
                            devDescr.queryTypes.Add(QueryTypes.position);
                            devDescr.queryTypes.Add(QueryTypes.angle);

                            devDescr.actions.Add(Actions.off);
                            devDescr.actions.Add(Actions.on);
                            devDescr.actions.Add(Actions.setPosition);
                            devDescr.actions.Add(Actions.setAngle);

                            stateOnOff = new SingleState();
                            stateOnOff.queryType = QueryTypes.onOff;
                            stateOnOff.value = 0;
                            devState.values.Add(stateOnOff);

                            stateOnOff = new SingleState();
                            stateOnOff.queryType = QueryTypes.position;
                            stateOnOff.value = 0;
                            devState.values.Add(stateOnOff);

                            stateOnOff = new SingleState();
                            stateOnOff.queryType = QueryTypes.angle;
                            stateOnOff.value = 0;
                            devState.values.Add(stateOnOff);

                            break;
                        // The description lists currentTemp as a query type, but only targetTemp
                        // receives a state entry. SetState does nothing for a query type without
                        // an entry.
                        case ProCytezaDeviceTypes.Thermostate:
                            devDescr.queryTypes.Add(QueryTypes.targetTemp);
                            devDescr.queryTypes.Add(QueryTypes.currentTemp);

                            devDescr.actions.Add(Actions.setTargetTemp);
                            
                            stateOnOff = new SingleState();
                            stateOnOff.queryType = QueryTypes.targetTemp;
                            stateOnOff.value = 0;
                            devState.values.Add(stateOnOff);

                            break;
                        case ProCytezaDeviceTypes.Scene:
                            devDescr.queryTypes.Add(QueryTypes.onOff);

                            devDescr.actions.Add(Actions.off);
                            devDescr.actions.Add(Actions.on);

                            stateOnOff = new SingleState();
                            stateOnOff.queryType = QueryTypes.onOff;
                            stateOnOff.value = 0;
                            devState.values.Add(stateOnOff);

                            break;
                    }

                    // A device id already present keeps its first description and state; later
                    // entries with the same id are dropped without a message.
                    if (!DeviceDescriptions.ContainsKey(dev.DeviceId))
                        DeviceDescriptions.Add(dev.DeviceId, devDescr);

                    if (!DeviceStates.ContainsKey(dev.DeviceId))
                        DeviceStates.Add(dev.DeviceId, devState);
                }
            }
        }
        #endregion


        #region Driver Specific

        /// <summary>
        /// Finds the configured device behind a shared property by parsing the property's name. The
        /// zone id comes from the first part after removing 'Zone ', and the room id from the
        /// second part after removing 'Room '. The device id is the text between the last '(' and
        /// the last ')'. For 'Zone 1#Room 3#Light#Lamp (12)_OnOff' that gives zone 1, room 3 and
        /// device 12. Returns null when no entry matches.
        /// </summary>
        private ProCytezaDevice GetDeviceFromSp(SharedProperty sharedProperty)
        {
            ProCytezaDevice device = null;

            string toParse = sharedProperty.Name;

            // Zone 1#Room 3#Unbegrenzt-393#TuerHaupt_Sensor-379#Brightness
            // Zone 1#Room 3#Unbegrenzt-393#HaustuerEG_Sensor-379#Brightness
            // Zone 1#Room 3#Unbegrenzt-393#Flur-377#Brightness
            // Zone 1#Room 3#Unbegrenzt-393#VorEingang-260#Brightness
            // Zone 1#Room 3#Unbegrenzt-393#WandleuchteHaupt_Sensor-327#Brightness

            // 1: Zonenname - Id
            // 2: Raumname - Id
            // 3: Devicetyp
            // 4: GroupId (entspricht eindeutig einem Gerät!) - Ggf: Devicename
            // 5: Zusätzliche Infos


            string[] spParts = toParse.Split('#');

            // A name with fewer than four '#' parts returns null without a debug message.
            if (spParts.Length >= 4)
            {
                int zoneId = -1;
                int roomId = -1;
                int deviceId = -1;

                if (!int.TryParse(spParts[0].Replace("Zone ", ""), out zoneId))
                    PrintMessageToDebugSp("Error getting zone id from SP name.", true);

                if (!int.TryParse(spParts[1].Replace("Room ", ""), out roomId))
                    PrintMessageToDebugSp("Error getting room id from SP name.", true);

                // The id is taken from between the last '(' and the last ')' of the whole name, so
                // the name must carry the device id in parentheses.
                int i1 = toParse.LastIndexOf("(");
                int i2 = toParse.LastIndexOf(")");
                string devIdStr = toParse.Substring(i1 + 1, i2 - i1 - 1);

                if (!int.TryParse(devIdStr, out deviceId))        
                    PrintMessageToDebugSp("Error getting device id from SP name.", true);
                

                if (zoneId == -1 || roomId == -1 || deviceId == -1)
                {      
                    PrintMessageToDebugSp("Error getting device from SP name.", true);
                }
                else
                {
                    // Get Device From List
                    foreach (ProCytezaDevice item in _Property_Devices.Values)
                    {
                        // Zone, room and device id must all match, and the first match in list
                        // order is returned. Without a match the result stays null, and every
                        // handler then ignores the write.
                        if (item.ZoneId == zoneId && item.RoomId == roomId && item.DeviceId == deviceId)
                        {
                            device = item;
                            break;
                        }
                    }
                }
            }

            return device;
        }

        /// <summary>
        /// Shared by lights, switches, blinds and scenes. A value that is not boolean, a name that
        /// does not resolve to a device, or a device without a state entry leaves everything
        /// unchanged. Otherwise the onOff state entry takes the converted value.
        /// </summary>
        private void SPHandler_OnOff(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                ProCytezaDevice dev = GetDeviceFromSp(sharedProperty);

                if (dev != null)
                {
                    if (DeviceStates.ContainsKey(dev.DeviceId))
                        SetState(DeviceStates[dev.DeviceId], QueryTypes.onOff, SydefenValueConverter.ConvertToBoolean(value));
                }
            }
        }

        /// <summary>
        /// Values above 100 are clamped, so 150 is stored as 100. When the converter returns no
        /// value, the method returns without changing the state.
        /// </summary>
        private void SPHandler_Brightness(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsNumeric(value))
            {
                ProCytezaDevice dev = GetDeviceFromSp(sharedProperty);

                if (dev != null)
                {
                    if (DeviceStates.ContainsKey(dev.DeviceId))
                    {
                        byte? brValue = SydefenValueConverter.ConvertToByteDotNetType(value);

                        if (!brValue.HasValue)
                            return;

                        if (brValue > 100)
                            brValue = 100;

                        SetState(DeviceStates[dev.DeviceId], QueryTypes.brightness, brValue);
                    }    
                }
            }
        }

        /// <summary>
        /// Maps a 0 to 255 byte onto the 0 to 100 brightness state using integer division: 255
        /// gives 100, 128 gives 12800 / 255 = 50, and 1 gives 0. The product is computed as int?,
        /// so 255 * 100 does not overflow a byte before the division.
        /// </summary>
        private void SPHandler_BrightnessScaled(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsNumeric(value))
            {
                ProCytezaDevice dev = GetDeviceFromSp(sharedProperty);

                if (dev != null)
                {
                    if (DeviceStates.ContainsKey(dev.DeviceId))
                    {
                        byte? brValue = SydefenValueConverter.ConvertToByteDotNetType(value);

                        if (!brValue.HasValue)
                            return;

                        int? newBrValueInt = brValue * 100 / 255;
                        byte newBrValue = (byte)newBrValueInt.Value;

                        SetState(DeviceStates[dev.DeviceId], QueryTypes.brightness, newBrValue);
                    }
                }
            }
        }

        private void SPHandler_Color(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            ProCytezaDevice dev = GetDeviceFromSp(sharedProperty);
        }

        /// <summary>
        /// FillChannelMaps creates the color state with the integer 0, so the first channel write
        /// replaces it with a ColorRGB. Later writes to red, green or blue change that same object
        /// in place, so the three channels together build one color.
        /// </summary>
        private void SPHandler_ColorR(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsNumeric(value))
            {
                ProCytezaDevice dev = GetDeviceFromSp(sharedProperty);

                if (dev != null)
                {
                    if (DeviceStates.ContainsKey(dev.DeviceId))
                    {
                        foreach (SingleState st in DeviceStates[dev.DeviceId].values)
                        {
                            if (st.queryType == QueryTypes.color)
                            {
                                if (!(st.value is ColorRGB))
                                    st.value = new ColorRGB();

                                ((ColorRGB)st.value).Red = Convert.ToByte(SydefenValueConverter.ConvertToByteDotNetType(value));

                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same as the red handler, but sets the green channel of the shared ColorRGB in the color
        /// state.
        /// </summary>
        private void SPHandler_ColorG(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsNumeric(value))
            {
                ProCytezaDevice dev = GetDeviceFromSp(sharedProperty);

                if (dev != null)
                {
                    if (DeviceStates.ContainsKey(dev.DeviceId))
                    {
                        foreach (SingleState st in DeviceStates[dev.DeviceId].values)
                        {
                            if (st.queryType == QueryTypes.color)
                            {
                                if (!(st.value is ColorRGB))
                                    st.value = new ColorRGB();

                                ((ColorRGB)st.value).Green = Convert.ToByte(SydefenValueConverter.ConvertToByteDotNetType(value));

                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same as the red handler, but sets the blue channel of the shared ColorRGB in the color
        /// state.
        /// </summary>
        private void SPHandler_ColorB(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsNumeric(value))
            {
                ProCytezaDevice dev = GetDeviceFromSp(sharedProperty);

                if (dev != null)
                {
                    if (DeviceStates.ContainsKey(dev.DeviceId))
                    {
                        foreach (SingleState st in DeviceStates[dev.DeviceId].values)
                        {
                            if (st.queryType == QueryTypes.color)
                            {
                                if (!(st.value is ColorRGB))
                                    st.value = new ColorRGB();

                                ((ColorRGB)st.value).Blue = Convert.ToByte(SydefenValueConverter.ConvertToByteDotNetType(value));

                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Stores the value as an int, while setColorTemp in ProcessRequest stores a UInt32. The
        /// boxed type in the state therefore depends on which side wrote last.
        /// </summary>
        private void SPHandler_ColorTemp(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsNumeric(value))
            {
                ProCytezaDevice dev = GetDeviceFromSp(sharedProperty);

                if (dev != null)
                {
                    if (DeviceStates.ContainsKey(dev.DeviceId))
                    {
                        SetState(DeviceStates[dev.DeviceId], QueryTypes.colorTemp, SydefenValueConverter.ConvertToInt32(value));
                    }
                }
            }
        }

        /// <summary>
        /// Clamped to 100 in the same way as brightness. When the converter returns no value,
        /// nothing is written.
        /// </summary>
        private void SPHandler_Position(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsNumeric(value))
            {
                ProCytezaDevice dev = GetDeviceFromSp(sharedProperty);

                if (dev != null)
                {
                    if (DeviceStates.ContainsKey(dev.DeviceId))
                    {
                        byte? posValue = SydefenValueConverter.ConvertToByteDotNetType(value);

                        if (!posValue.HasValue)
                            return;

                        if (posValue > 100)
                            posValue = 100;

                        SetState(DeviceStates[dev.DeviceId], QueryTypes.position, posValue);
                    }
                }
            }
        }

        /// <summary>
        /// Uses the same integer scaling as scaled brightness: 51 gives 5100 / 255 = 20, and 255
        /// gives 100.
        /// </summary>
        private void SPHandler_PositionScaled(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsNumeric(value))
            {
                ProCytezaDevice dev = GetDeviceFromSp(sharedProperty);

                if (dev != null)
                {
                    if (DeviceStates.ContainsKey(dev.DeviceId))
                    {
                        byte? posValue = SydefenValueConverter.ConvertToByteDotNetType(value);

                        if (!posValue.HasValue)
                            return;

                        int? newPosValueInt = posValue * 100 / 255;
                        byte newPosValue = (byte)newPosValueInt.Value;

                        SetState(DeviceStates[dev.DeviceId], QueryTypes.position, newPosValue);
                    }
                }
            }
        }

        /// <summary>
        /// The converted Int32 is stored without any range check.
        /// </summary>
        private void SPHandler_Angle(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsNumeric(value))
            {
                ProCytezaDevice dev = GetDeviceFromSp(sharedProperty);

                if (dev != null)
                {
                    if (DeviceStates.ContainsKey(dev.DeviceId))
                    {
                        SetState(DeviceStates[dev.DeviceId], QueryTypes.angle, SydefenValueConverter.ConvertToInt32(value));
                    }
                }
            }
        }

        /// <summary>
        /// Converted to float, which is the same type that setTargetTemp in ProcessRequest stores
        /// in this state entry.
        /// </summary>
        private void SPHandler_TargetTemp(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsNumeric(value))
            {
                ProCytezaDevice dev = GetDeviceFromSp(sharedProperty);

                if (dev != null)
                {
                    if (DeviceStates.ContainsKey(dev.DeviceId))
                    {
                        SetState(DeviceStates[dev.DeviceId], QueryTypes.targetTemp, Convert.ToSingle(SydefenValueConverter.ConvertToNumericDotNetType(value)));
                    }
                }
            }
        }

        /// <summary>
        /// Brings the REST server up in this order: new token, stop any previous loop, optional
        /// certificate binding, new listener, start, publish the state. Failures are reported on
        /// the debug property and in the trace and are never thrown to the caller, which runs this
        /// on a background task.
        /// </summary>
        private void InitProCyteza()
        {
            SimpleTrace.Info("Component Init started: " + Name);
            int start = Environment.TickCount;

            try
            {
                // A new token invalidates every token issued before, so clients have to log in
                // again after each start.
                _token = CreateToken();
                _StopRequested = false;

                string error = "";

                // Stopping first means a second start does not leave two accept loops: the old
                // listener is stopped and its loop is told to end before _RestServer is replaced.
                StopListening();

                // Bind certificate
                if (_Property_UseSSL)
                {
                    // The appid passed to netsh differs between the editor and the server host. In
                    // any other host it stays empty.
                    string AppId = "";
                    if (AppFunctions.IsEditor())
                    {
                        PrintMessageToDebugSp("Bind Editor to the ProCyteza Port " + _Property_Port.ToString(), false);
                        AppId = "8e9cd894-db0a-4534-b060-4dd67acb7a13";
                    }
                    else if (AppFunctions.IsServer())
                    {
                        PrintMessageToDebugSp("Bind Server to the ProCyteza Port " + _Property_Port.ToString(), false);
                        AppId = "d6529472-0daf-46ff-a984-1e76cb6eafbf";
                    }     

                    try
                    {
                        // The certificate is looked up in the local machine's personal store. Any
                        // exception from the lookup or the binding is reported, and start-up goes
                        // on without a binding.
                        var certificate2 = CertificateTools.GetCertificate("SydefenCA", NameOrThumbPrint.THUMBPRINT,
                                                                StoreLocation.LocalMachine,
                                                                StoreName.My);

                        if (BindCertificate(_Property_Port, certificate2.Thumbprint, AppId, out error))
                            PrintMessageToDebugSp("Certificate successfully bound.", false);
                        else
                            PrintMessageToDebugSp("Certificate binding failed: " + error, true);
                    }
                    catch (Exception ex)
                    {
                        PrintMessageToDebugSp("Certificate binding failed: " + ex.Message, true);
                        SimpleTrace.Error("Component Init exception: " + Name + " -> " + ex.Message);
                    }
                }


                // A fresh listener is needed because CleanUp may have closed the previous one.
                _RestServer = new System.Net.HttpListener();

                _ServerRunning = StartListening(out error);

                _spOutDriverState.SendValue(_ServerRunning);

                if (_ServerRunning)
                {
                    PrintMessageToDebugSp("Init done.", false);
                }
                else
                {
                    PrintMessageToDebugSp("Error initializing the REST server: " + error, true);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("Component Init exception: " + Name + " -> " + ex.Message);
            }

            SimpleTrace.Info("Component Init done: " + Name + " -> " + (Environment.TickCount - start) + "ms");           
        }

        private bool StartListening(out string error)
        {
            error = "";

            try
            {
                
                _RestServer.Prefixes.Clear();

                if (_Property_UseSSL)    
                    _RestServer.Prefixes.Add($"{"https://*"}:{_Property_Port}/");         
                else    
                    _RestServer.Prefixes.Add($"{"http://*"}:{_Property_Port}/");     
                
                // Cleared before the loop task starts; otherwise a flag left set by an earlier
                // StopListening would make the new loop exit before its first request.
                _StopProcessRequest = false;
                _RestServer.Start();
                Task.Factory.StartNew(this.CreateListener);
            }
            catch (Exception ex)
            {
                error = ex.Message;
            }

            return _RestServer.IsListening;
        }

        /// <summary>
        /// Marks the server as not running and tells the accept loop to end, then stops the
        /// listener if it is listening. When the listener is already idle, the early return leaves
        /// the method without sending DriverState. False is published only after a Stop has
        /// actually run.
        /// </summary>
        private void StopListening()
        {
            try
            {
                _ServerRunning = false;
                
                _StopProcessRequest = true;

                if (!_RestServer.IsListening)
                    return;

                _RestServer.Stop();
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());             
            }

            if (!_RestServer.IsListening)           
                _spOutDriverState.SendValue(false);
        }

        /// <summary>
        /// The accept loop. GetContext blocks until a request arrives, and each context is queued
        /// to the thread pool, so several ProcessRequest calls can run at the same time. The stop
        /// flag is only checked between requests. What ends the wait is Stop or Close making
        /// GetContext throw, which lands in the catch and ends the loop.
        /// </summary>
        private void CreateListener()
        {
            try
            {
                while (true)
                {
                    if (_StopProcessRequest)
                        break;

                    // GetContext runs before the work item is queued, so this thread waits here
                    // and a context reaches the pool only after a request has arrived.
                    ThreadPool.QueueUserWorkItem(this.ProcessRequest, _RestServer.GetContext());
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.Message);
            }
        }

        /// <summary>
        /// Keeps this component out of the data point list window.
        /// </summary>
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
        /// Every message goes to the Debug shared property once it exists. With traceLog true it is
        /// also written as an error trace with a 'ProCyteza: ' prefix; that flag separates failures
        /// from normal status messages.
        /// </summary>
        private void PrintMessageToDebugSp(string message, bool traceLog)
        {
            string fullmsg = message;
            if (_spOutDebug != null)                            
                _spOutDebug.SendValue(fullmsg);                            

            if (traceLog)
                SimpleTrace.Error("ProCyteza: " + message);
        }

        public override bool IsConnection()
        {
            return true;
        }

        #region Request handling
        /// <summary>
        /// Handles one request on a thread-pool thread: record it, authenticate, route by method
        /// and path, and, if nothing set success, send an ErrorObject built from respCode and
        /// respMessage. SendResponseString closes the output stream, so each path writes at most
        /// one body. Routes are GET /api/v1/devices, GET and PUT /api/v1/values/&lt;id&gt;, and
        /// POST /api/v1/clients.
        /// </summary>
        private void ProcessRequest(object o)
        {
            bool success = false;
            int respCode = 0;
            string respMessage = "";
            string _tokenFromRequest = "";

            try
            {
                HttpListenerContext theContext = o as HttpListenerContext;

                if (theContext == null)
                    return;

                HttpListenerRequest request = theContext.Request;

                HttpListenerResponse response = theContext.Response;

                // Records the time, remote endpoint and raw URL before authentication, so rejected
                // requests show up on LastRequestUrl as well.
                _spOutLastRequest.SendValue(String.Format("{0}-{1}", DateTime.Now.ToString(), theContext.Request.RemoteEndPoint == null ? string.Empty : theContext.Request.RemoteEndPoint.ToString()) + " -> " + theContext.Request.RawUrl);

                // /api/v1/devices
                // /api/v1/value/<deviceId>

                string url = request.Url.AbsolutePath;
                // AbsolutePath leaves out the query string. '/api/v1/values/12?token=abc'
                // therefore splits into '', 'api', 'v1', 'values' and '12': five parts, with the
                // id at index 4.
                string[] urlParts = url.Split('/');

                // Accept post client request without authorization
                bool ignoreAuthentication = false;
                // Only the login call may arrive without a token. ignoreAuthentication ends up
                // true whenever the request may go on: either it is the login call or its token
                // matched.
                if (request.HttpMethod.Equals("POST") && url.StartsWith("/api/v1/clients"))
                {
                    ignoreAuthentication = true;
                }
                else
                {
                    respMessage = "Authentication required";
                    // Preset failure values. If the token check below does not pass, these become
                    // the status and message of the error body.
                    respCode = (int)HttpStatusCode.Unauthorized;

                    // Check for auth token

                    _tokenFromRequest = request.QueryString["token"];
                    // A missing or empty token parameter is rejected before the comparison.
                    if (!string.IsNullOrEmpty(_tokenFromRequest))
                    {
                        if (_tokenFromRequest.Equals(_token))
                        {
                            ignoreAuthentication = true;
                            respMessage = "";
                            respCode = 0;

                            PrintMessageToDebugSp("Request for " + theContext.Request.RawUrl + " - authentication ok.", false);
                        }
                    }
                }

                if (ignoreAuthentication)
                {           
                    // Securness - ok. Start handling requests

                    if (request.HttpMethod.Equals("GET"))
                    {
                        // Exact path match, so '/api/v1/devices/' with a trailing slash gets the
                        // unsupported-URL message.
                        if (url == "/api/v1/devices")
                        {
                            string responseString = JsonConvert.SerializeObject(DeviceDescriptions.Values);

                            SendResponseString(response, responseString);

                            success = true;
                        }
                        else if (url.StartsWith("/api/v1/values") && urlParts.Length == 5)
                        {
                            int devId;

                            // A non-numeric id sets neither success nor a message, so the error
                            // body carries status 0 and an empty message.
                            if (int.TryParse(urlParts[4], out devId))
                            {
                                if (DeviceDescriptions.ContainsKey(devId))
                                {
                                    // Serializes the description entry for this id; nothing from
                                    // DeviceStates goes into this response.
                                    string responseString = JsonConvert.SerializeObject(DeviceDescriptions[devId]);

                                    SendResponseString(response, responseString);
                                    
                                    success = true;
                                }
                                else
                                {
                                    respMessage = "Unknown device id.";
                                }
                            }
                        }
                        else
                        {
                            respMessage = "Unsuported GET URL.";
                        }
                    }
                    else if (request.HttpMethod.Equals("PUT"))
                    {
                        // The body must be an ActionRequest whose Action names one of the device's
                        // listed actions. Actions that carry a value also need Value. Each action
                        // updates DeviceStates and the matching shared properties.
                        if (url.StartsWith("/api/v1/values") && urlParts.Length == 5)
                        {
                            int devId;

                            if (int.TryParse(urlParts[4], out devId))
                            {
                                if (DeviceDescriptions.ContainsKey(devId))
                                {
                                    try
                                    {
                                        // Read post body
                                        using (Stream body = request.InputStream) // here we have data
                                        {
                                            using (StreamReader reader = new StreamReader(body, request.ContentEncoding))
                                            {
                                                string postData = reader.ReadToEnd();

                                                // A body that yields no object, or an object without
                                                // Action, ends in 'Invalid post data.'.
                                                ActionRequest actionRequest = (ActionRequest)HelperFunctions.GetResponseObject(typeof(ActionRequest), postData);
                                               

                                                if (actionRequest != null && actionRequest.Action != null)
                                                {
                                                    Actions action;

                                                    // Enum.TryParse is case-sensitive here and also
                                                    // accepts numeric text. A number that is not in the
                                                    // device's action list still fails the check below.
                                                    if (Enum.TryParse(actionRequest.Action, out action))
                                                    {
                                                        DeviceState devState = null;
                                                        

                                                        // A device without a state entry leaves devState
                                                        // null. SetState then does nothing, but the shared
                                                        // properties are still written.
                                                        if (DeviceStates.ContainsKey(devId))
                                                            devState = DeviceStates[devId];

                                                        bool actionFound = false;
                                                        SharedProperty shp;

                                                        // Only actions listed for the device's type are run,
                                                        // so setColor on a switch ends with the
                                                        // does-not-support message.
                                                        foreach (Actions supAction in DeviceDescriptions[devId].actions)
                                                        {
                                                            if (action == supAction)
                                                            {
                                                                // success is set before the action runs and cleared
                                                                // again by any conversion error or missing value.
                                                                // That decides whether 'ok' or the error body is
                                                                // sent.
                                                                success = true;


                                                                switch (action)
                                                                {
                                                                    // GetSP returns null when the device's property
                                                                    // cannot be found; then only the state changes.
                                                                    case Actions.on:
                                                                        SetState(devState, QueryTypes.onOff, true);
                                                                        shp = GetSP(DeviceDescriptions[devId], "_OnOff");
                                                                        if (shp != null)
                                                                            shp.SendValue(true);
                                                                        break;
                                                                    case Actions.off:
                                                                        SetState(devState, QueryTypes.onOff, false);
                                                                        shp = GetSP(DeviceDescriptions[devId], "_OnOff");
                                                                        if (shp != null)
                                                                            shp.SendValue(false);
                                                                        break;
                                                                    case Actions.setBrightness:

                                                                        if (actionRequest.Value != null)
                                                                        {
                                                                            try
                                                                            {
                                                                                // Convert.ToByte accepts 0 to 255 and throws for
                                                                                // anything else, which ends in 'Error converting
                                                                                // value.'.
                                                                                byte val = Convert.ToByte(actionRequest.Value);

                                                                                SetState(devState, QueryTypes.brightness, val);
                                                                                shp = GetSP(DeviceDescriptions[devId], "_Brightness");
                                                                                if (shp != null)
                                                                                    shp.SendValue(val);

                                                                                // Port 1 uses a scalled value, port 2 uses the device scale between 0 and 255
                                                                                shp = GetSP(DeviceDescriptions[devId], "_BrightnessScaled");
                                                                                // For a brightness of 40 the scaled property gets 40
                                                                                // * 255 / 100 = 102, and 100 gives 255.
                                                                                if (shp != null)
                                                                                    shp.SendValue(val * 255 / 100);

                                                                            }
                                                                            catch
                                                                            {
                                                                                respMessage = "Error converting value.";
                                                                                success = false;
                                                                            }
                                                                        }
                                                                        else
                                                                        {
                                                                            respMessage = "Missing value.";
                                                                            success = false;
                                                                        }

                                                                        break;
                                                                    case Actions.setColor:

                                                                        if (actionRequest.Value != null)
                                                                        {
                                                                            try
                                                                            {
                                                                                // Multi level deserialization

                                                                                // Get last occurence of start {
                                                                                int i1 = postData.LastIndexOf("{");
                                                                                // Cuts the nested value object out of the raw body
                                                                                // by text position, from the last '{' up to the
                                                                                // first '}' of the last '}}'. For a body that ends
                                                                                // with a nested object of three numbers, this is
                                                                                // exactly that inner object. A body without '}}'
                                                                                // makes LastIndexOf return -1 and Substring throw,
                                                                                // which ends in 'Error converting value.'.
                                                                                int i2 = postData.LastIndexOf("}}");
                                                                                string valueStr = postData.Substring(i1, i2 - i1 + 1);

                                                                                ColorRGB val = (ColorRGB)HelperFunctions.GetResponseObject(typeof(ColorRGB), valueStr);

                                                                                SetState(devState, QueryTypes.color, val);

                                                                                // All three channel properties and the combined
                                                                                // 3-octet property are written, so listeners of
                                                                                // either form receive the new color.
                                                                                shp = GetSP(DeviceDescriptions[devId], "_ColorR");
                                                                                if (shp != null)
                                                                                    shp.SendValue(val.Red);
                                                                                shp = GetSP(DeviceDescriptions[devId], "_ColorG");
                                                                                if (shp != null)
                                                                                    shp.SendValue(val.Green);
                                                                                shp = GetSP(DeviceDescriptions[devId], "_ColorB");
                                                                                if (shp != null)
                                                                                    shp.SendValue(val.Blue);

                                                                                shp = GetSP(DeviceDescriptions[devId], "_Color");
                                                                                DataPoint3OctetRGBValue val3Byte = new DataPoint3OctetRGBValue(new byte[] { val.Red, val.Green, val.Blue });
                                                                                if (shp != null)
                                                                                    shp.SendValue(val3Byte);

                                                                            }
                                                                            catch
                                                                            {
                                                                                respMessage = "Error converting value.";
                                                                                success = false;
                                                                            }
                                                                        }
                                                                        else
                                                                        {
                                                                            respMessage = "Missing value.";
                                                                            success = false;
                                                                        }

                                                                        break;
                                                                    case Actions.setColorTemp:
                                                                        
                                                                        if (actionRequest.Value != null)
                                                                        {
                                                                            try
                                                                            {
                                                                                // Convert.ToUInt16 limits the value to 0 to 65535
                                                                                // even though it is held in a UInt32. Anything
                                                                                // outside that range throws and ends in 'Error
                                                                                // converting value.'.
                                                                                UInt32 val = Convert.ToUInt16(actionRequest.Value);

                                                                                SetState(devState, QueryTypes.colorTemp, val);
                                                                                shp = GetSP(DeviceDescriptions[devId], "_ColorTemp");
                                                                                if (shp != null)
                                                                                    shp.SendValue(val);
                                                                            }
                                                                            catch
                                                                            {
                                                                                respMessage = "Error converting value.";
                                                                                success = false;
                                                                            }
                                                                        }
                                                                        else
                                                                        {
                                                                            respMessage = "Missing value.";
                                                                            success = false;
                                                                        }

                                                                        break;

                                                                    case Actions.setPosition:
                                                                        if (actionRequest.Value != null)
                                                                        {
                                                                            try
                                                                            {
                                                                                UInt32 val = Convert.ToUInt16(actionRequest.Value);

                                                                                SetState(devState, QueryTypes.position, val);
                                                                                shp = GetSP(DeviceDescriptions[devId], "_Position");
                                                                                if (shp != null)
                                                                                    shp.SendValue(val);

                                                                                // Port 1 uses a scalled value, port 2 uses the device scale between 0 and 255
                                                                                shp = GetSP(DeviceDescriptions[devId], "_PositionScaled");
                                                                                // For a position of 60 the scaled property gets 60 *
                                                                                // 255 / 100 = 153. The input still has to lie within
                                                                                // the 0 to 65535 range of Convert.ToUInt16.
                                                                                if (shp != null)
                                                                                    shp.SendValue(val * 255 / 100);
                                                                            }
                                                                            catch
                                                                            {
                                                                                respMessage = "Error converting value.";
                                                                                success = false;
                                                                            }
                                                                        }
                                                                        else
                                                                        {
                                                                            respMessage = "Missing value.";
                                                                            success = false;
                                                                        }

                                                                        break;
                                                                    case Actions.setAngle:
                                                                        if (actionRequest.Value != null)
                                                                        {
                                                                            try
                                                                            {
                                                                                // The same UInt16 range check applies, and the angle
                                                                                // is passed on without scaling.
                                                                                UInt32 val = Convert.ToUInt16(actionRequest.Value);

                                                                                SetState(devState, QueryTypes.angle, val);
                                                                                shp = GetSP(DeviceDescriptions[devId], "_Angle");
                                                                                if (shp != null)
                                                                                    shp.SendValue(val);
                                                                            }
                                                                            catch
                                                                            {
                                                                                respMessage = "Error converting value.";
                                                                                success = false;
                                                                            }
                                                                        }
                                                                        else
                                                                        {
                                                                            respMessage = "Missing value.";
                                                                            success = false;
                                                                        }
                                                                        break;
                                                                    case Actions.setTargetTemp:
                                                                        if (actionRequest.Value != null)
                                                                        {
                                                                            try
                                                                            {
                                                                                // Convert.ToSingle accepts numbers and numeric text.
                                                                                // The float goes into the state and into
                                                                                // _TargetTemp.
                                                                                float val = Convert.ToSingle(actionRequest.Value);

                                                                                SetState(devState, QueryTypes.targetTemp, val);
                                                                                shp = GetSP(DeviceDescriptions[devId], "_TargetTemp");
                                                                                if (shp != null)
                                                                                    shp.SendValue(val);
                                                                            }
                                                                            catch
                                                                            {
                                                                                respMessage = "Error converting value.";
                                                                                success = false;
                                                                            }
                                                                        }
                                                                        else
                                                                        {
                                                                            respMessage = "Missing value.";
                                                                            success = false;
                                                                        }
                                                                        break;
                                                                }
                                                                // 'ok' is written only on success. Otherwise the
                                                                // final check of the method sends the error body.
                                                                if (success)
                                                                {
                                                                    SendResponseString(response, "ok");
                                                                }

                                                                actionFound = true;
                                                                break;
                                                            }
                                                        }
                                                        // Also reached when the action parsed but is not in
                                                        // the device's list.
                                                        if (!actionFound)
                                                        {
                                                            respMessage = "Devcie does not support this action.";                                                        
                                                        }
                                                    }
                                                    else
                                                    {
                                                        respMessage = "Invalid query type.";
                                                    }
                                                }
                                                else
                                                {
                                                    respMessage = "Invalid post data.";
                                                }
                                            }
                                        }
                                    }
                                    catch
                                    {
                                        respMessage = "Error reading POST body.";
                                    }
                                }
                                else
                                {
                                    respMessage = "Unknown device id.";
                                }
                            }
                            else
                            {
                                respMessage = "Invalid device id.";
                            }
                        }
                        else
                        {
                            respMessage = "Unsuported PUT URL.";
                        }

                    }
                    else if (request.HttpMethod.Equals("POST"))
                    {
                        // Login: matching Basic credentials return the current token as JSON. The
                        // parsed request body is not needed to decide the result.
                        if (url.StartsWith("/api/v1/clients"))
                        {
                            try
                            {
                                // Read post body
                                using (Stream body = request.InputStream) // here we have data
                                {
                                    using (StreamReader reader = new StreamReader(body, request.ContentEncoding))
                                    {
                                        string postData = reader.ReadToEnd();

                                        RegisterClientRequest regClientRequest = (RegisterClientRequest)HelperFunctions.GetResponseObject(typeof(RegisterClientRequest), postData);

                                        var authHeader = request.Headers["Authorization"];
                                        if (authHeader != null && authHeader.StartsWith("Basic"))
                                        {
                                            // Basic auth is "Basic " plus base64 of
                                            // "user:password", decoded here as ISO-8859-1. For
                                            // example "Basic UHJvS254OlByb0tueA==" decodes to
                                            // "ProCyteza:ProCyteza".
                                            var encodedUsernamePassword = authHeader.Substring("Basic ".Length).Trim();
                                            var encodingType = Encoding.GetEncoding("iso-8859-1");
                                            var usernamePassword = encodingType.GetString(Convert.FromBase64String(encodedUsernamePassword));

                                            // A decoded string without ':' makes IndexOf return -1
                                            // and Substring(0, -1) throw. The catch then answers
                                            // 'Error reading POST body.'.
                                            var separatorIndex = usernamePassword.IndexOf(':');
                                            var username = usernamePassword.Substring(0, separatorIndex);
                                            var password = usernamePassword.Substring(separatorIndex + 1);

                                            // Both parts are compared with case-sensitive ordinal
                                            // equality. Every successful login returns the same
                                            // token until the next InitProCyteza.
                                            if (username.Equals(_Property_User) && password.Equals(_Property_Password))
                                            {
                                                RegisterClientResponse regClientResponse = new RegisterClientResponse();
                                                regClientResponse.token = _token;

                                                string responseString = JsonConvert.SerializeObject(regClientResponse);

                                                SendResponseString(response, responseString);
                                                success = true;
                                                respCode = (int)HttpStatusCode.Created;
                                                PrintMessageToDebugSp("Login OK - sent token.", false);
                                            }
                                            else
                                            {
                                                PrintMessageToDebugSp("Login Failed (user): " + username, true);
                                                respMessage = "Username and password does not match";
                                                respCode = (int)HttpStatusCode.Unauthorized;
                                            }
                                        }
                                        else
                                        {
                                            PrintMessageToDebugSp("Login failed - invalid header (should be basic auth).", true);
                                            respMessage = "Login failed - invalid header (should be basic auth)";
                                            respCode = (int)HttpStatusCode.Unauthorized;
                                        }

                                        

                                    }
                                }
                            }
                            catch 
                            {                                
                                respMessage = "Error reading POST body.";         
                            }
                        }
                        else
                        {
                            respMessage = "Unsuported POST URL.";
                        }
                    }
                    else
                    {
                        respMessage = "Only GET and POST requests are supported.";
                    }
                }
                else
                {
                    // The error body that follows uses the preset 401 status and the
                    // 'Authentication required' message.
                    PrintMessageToDebugSp("Request for " + theContext.Request.RawUrl + " - authentication failed.", true);
                }

                if (!success)
                {
                    // respCode only goes into the JSON body. This method never sets the HTTP
                    // status of the response.
                    SendResponseString(response, JsonConvert.SerializeObject(GetErrorMessage(respCode, respMessage)));
                }
            }
            catch (Exception ex)
            {
                // An exception here is only logged, and this catch writes no response.
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Takes 32 bytes from the cryptographic random generator; BitConverter formats them as
        /// 'AB-CD-…' and the dashes are removed, giving 64 uppercase hex characters.
        /// </summary>
        private static string CreateToken()
        {
            byte[] data = new byte[32];
            using (var rng = RandomNumberGenerator.Create())
            {
                rng.GetBytes(data);
            }
            return BitConverter.ToString(data).Replace("-", string.Empty);
        }

        /// <summary>
        /// Returns the SHA-256 digest of the UTF-8 bytes as 64 uppercase hex characters. Null or
        /// empty input returns an empty string without hashing.
        /// </summary>
        internal static string GetStringSha256Hash(string text)
        {
            if (string.IsNullOrEmpty(text))
                return string.Empty;

            using (var sha = new System.Security.Cryptography.SHA256Managed())
            {
                byte[] textData = System.Text.Encoding.UTF8.GetBytes(text);
                byte[] hash = sha.ComputeHash(textData);
                return BitConverter.ToString(hash).Replace("-", string.Empty);
            }

        }
        /// <summary>
        /// Overwrites the value of the first entry with the given query type. A null state, or a
        /// type without an entry, does nothing; entries are created only by FillChannelMaps.
        /// </summary>
        private void SetState(DeviceState devState, QueryTypes queryType, object value)
        {
            if (devState != null)
            {
                foreach (SingleState st in devState.values)
                {
                    if (st.queryType == queryType)
                    {
                        st.value = value;
                        break;
                    }
                }
            }
        }

        

        /// <summary>
        /// Follows the chain device id, then channel id string from MapDeviceIdToDeviceChannelId,
        /// then the configured device in _Property_Devices, then the internal shared-property name
        /// built with the suffix. Returns null when any step finds no entry, so it relies on
        /// FillChannelMaps having run after the last device-list change.
        /// </summary>
        private SharedProperty GetSP(DeviceDescription deviceDescription, string spSuffix)
        {
            SharedProperty prop = null;

            if (MapDeviceIdToDeviceChannelId.ContainsKey(deviceDescription.id))
            {
                if (_Property_Devices.Contains(MapDeviceIdToDeviceChannelId[deviceDescription.id]))
                {
                    ProCytezaDevice  dev = _Property_Devices[MapDeviceIdToDeviceChannelId[deviceDescription.id]];

                    string shpName = HelperFunctions.GetSpNameFromChannelName(dev, spSuffix, _Property_Devices);

                    prop = SharedProperties.GetSharedPropertyByInternalName(shpName);
                }
            }

            return prop;
        }

        /// <summary>
        /// Packs status and message into an ErrorObject, which ProcessRequest serializes as the
        /// JSON error body.
        /// </summary>
        public object GetErrorMessage(int status, string message)
        {
            ErrorObject err = new ErrorObject();
            err.status = status;
            err.message = message;

            return err;
        }

        /// <summary>
        /// Writes the string as UTF-8 with a matching Content-Length and closes the output stream,
        /// which completes the response. Write failures are only logged.
        /// </summary>
        private void SendResponseString(HttpListenerResponse response, string responseString)
        {
            try
            {
                byte[] buffer = Encoding.UTF8.GetBytes(responseString);
                // Get a response stream and write the response to it.
                response.ContentLength64 = buffer.Length;
                System.IO.Stream output = response.OutputStream;
                output.Write(buffer, 0, buffer.Length);
                output.Close();
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        
        #endregion


        /// <summary>
        /// Adds a certificate file to the local machine's personal store, opened for writing, then
        /// confirms it through CheckCertificate by thumbprint. Any exception, including one from
        /// opening the store, returns false.
        /// </summary>
        private bool InstallCertificate(string certificateFile)
        {
            bool success  = true;
            
            // to be on the safe side
            try
            {
                X509Store store = new X509Store(StoreName.My, StoreLocation.LocalMachine);
                store.Open(OpenFlags.ReadWrite);

                X509Certificate2 cert = new X509Certificate2(X509Certificate.CreateFromCertFile(certificateFile));

                store.Add(cert);

                success = CheckCertificate(certificateFile);

                if (success)
                    PrintMessageToDebugSp("Certificate installed in store.", false);
                else
                    PrintMessageToDebugSp("Failed to install certificate installed in certificate store.", true);

                store.Close();
            }
            catch (Exception)
            {
                success = false;
            }

            return success;
        }
        /// <summary>
        /// Loads the file only to read its thumbprint, then searches the local machine's personal
        /// store for a certificate with that same thumbprint. Errors go to the debug property and
        /// return false.
        /// </summary>
        private bool CheckCertificate(string certificateFile)
        {
            bool found = false;
            try
            {
                X509Certificate2 cert = new X509Certificate2(X509Certificate.CreateFromCertFile(certificateFile));

                X509Store store = new X509Store(StoreName.My, StoreLocation.LocalMachine);
                store.Open(OpenFlags.ReadOnly);
                X509Certificate2Collection certcol = store.Certificates;
                
                foreach (X509Certificate2 cer in certcol)
                {
                    if (cer.Thumbprint == cert.Thumbprint)
                    {
                        found = true;
                        break;
                    }
                }
                store.Close();
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("Error checking certificate: " + ex.Message, true);
            }

            return found;
        }
        private bool BindCertificate(int port, string certificateThumbprint, string appId, out string error)
        {
            bool success = false;
            error = "";

            // Delete whatever might exist
            try
            {
                var delprocess = new Process()
                {
                    StartInfo = new ProcessStartInfo
                    {
                        FileName = "netsh",
                        Arguments = "http delete sslcert ipport=0.0.0.0:" + port.ToString(),
                        CreateNoWindow = true,
                        UseShellExecute = false,
                        RedirectStandardOutput = true,
                        RedirectStandardError = true,
                        ErrorDialog = true
                    }
                };

                delprocess.Start();
                // Standard output is read to the end before WaitForExit, so netsh cannot block on
                // a full output pipe while this thread waits for it to exit.
                var delprocessRedirect = delprocess.StandardOutput.ReadToEnd();
                error = delprocessRedirect;
                delprocess.WaitForExit();
                // success starts false and becomes true whenever a netsh command exits with code
                // 0.
                if (delprocess.ExitCode == 0)
                    success = true;
            }
            catch (Exception ex)
            {
                error = "Error binding certificate to port: " + ex.Message;
            }

            // Install certificate binding
            try
            {
                string arg = "http add sslcert ipport=0.0.0.0:" + port.ToString() + " certhash=" + certificateThumbprint + " appid={" + appId + "}";

                var process = new Process()
                {
                    StartInfo = new ProcessStartInfo
                    {
                        FileName = "netsh",
                        Arguments = "http add sslcert ipport=0.0.0.0:" + port.ToString() + " certhash=" + certificateThumbprint + " appid={" + appId + "}",
                        CreateNoWindow = true,
                        UseShellExecute = false,
                        RedirectStandardOutput = true,
                        RedirectStandardError = true,
                        ErrorDialog = true
                    }
                };

                process.Start();
                var processRedirect = process.StandardOutput.ReadToEnd();
                error = processRedirect;
                process.WaitForExit();
                // Exit code 0 of the add command sets success in the same way as the delete
                // command above.
                if (process.ExitCode == 0)
                    success = true;
            }
            catch (Exception ex)
            {
                error = "Error binding certificate to port: " + ex.Message;
            }

            return success;
        }
        #endregion
    }
}
