/*
 * Connects this component to a home-automation gateway through AvmAHAWrapper and exposes each
 * configured channel as a group of shared properties. InitDynamicProperties creates status and
 * command properties per channel, depending on the functions the channel supports. InitAvmAHA runs
 * on a pool task; it builds the wrapper and subscribes to its state, debug and connection events.
 * _avm_OnState parses the string fields of each reported device and pushes them onto the matching
 * channel properties, while SpHandler_CommandReceived turns incoming command values into wrapper
 * calls. The DriverActivated flag, the Verbose flag and the _avm instance are shared by these
 * handlers, the lifecycle overrides and CleanUp.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.AvmAHA;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Info;
using Sydefen.Utils;
using Sydefen.Utils.Conversion;
using System.Threading.Tasks;
using Sydefen.ComponentUtils.AvmAHA;

namespace Sydefen.ComponentProvider.Components.AvmAHA
{
    // Inside the namespace, so it comes before the namespace Sydefen.ComponentProvider.Components.Functions.
    using Functions = Sydefen.Definitions.AvmAHA.Functions;
    /// <summary>
    /// The three persisted properties (Channels, Connection, DriverOnOff) live in the base class
    /// value store under string keys. Every key passed to AddProperty, SetValue, GetValue and
    /// TriggerValue must therefore be spelled identically, or the property getters and the trigger
    /// dispatch stop finding their values.
    /// </summary>
    public class AvmAHAComponent : SydefenComponent

    {
        private readonly Dictionary<string, string> _channelMapNameToId = new Dictionary<string, string>();
        /// <summary>
        /// Runtime switch for the driver. It starts as true and is overwritten from the DriverOnOff
        /// property in AfterLoad and TurnOn; TriggerDriverOnOff and SPHandler_DriverOnOff also
        /// change it. SendValuesAfterAllComponentsAreTurnedOn starts the wrapper only when it is
        /// true, and SpHandler_CommandReceived drops every command while it is false.
        /// </summary>
        private bool DriverActivated = true;
        private Dictionary<string, List<Channel>> _mapTopicTochannel;
        private Dictionary<SharedPropertyID, Sydefen.Definitions.AvmAHA.Channel> _mapSpIdToChannel;
        private bool? _lastResult;
        private DateTime _LastStateTimestamp = DateTime.Now;
        private bool StopRequested;
        /// <summary>
        /// Wrapper instance created anew by each InitAvmAHA call. CleanUp detaches the handlers and
        /// closes it without clearing the field. The null check in SpHandler_CommandReceived covers
        /// the time before the first initialisation.
        /// </summary>
        private AvmAHAWrapper _avm;
        /// <summary>
        /// Written only by SPHandler_DebugVerbose from the DebugVerbose input. While it is false,
        /// PrintMessageToDebugSp discards every message flagged as verboseOnly.
        /// </summary>
        private bool Verbose;
        /// <summary>
        /// Output for human-readable status text. PrintMessageToDebugSp is the only writer and
        /// checks it for null before sending.
        /// </summary>
        private SharedProperty _spOutDebug;
        /// <summary>
        /// Boolean output that mirrors the wrapper's connection. _avm_OnConnectionChaned forwards
        /// each reported change, and CleanUp sends false when the driver stops.
        /// </summary>
        private SharedProperty _spOutConnectionState;
        private SharedProperty _spInVerbose;
        /// <summary>
        /// Works as both input and output: received values go to SPHandler_DriverOnOff, and
        /// SendValuesAfterAllComponentsAreTurnedOn publishes the current DriverActivated state on
        /// it.
        /// </summary>
        private SharedProperty _spInOutDriverOnOff;

        public AvmAHAComponent() : base()
        {
        }
        //Property Channels
        public Sydefen.Definitions.AvmAHA.ChannelList _Property_Channels
        {
            set
            {
                // Stored under the same key that InitStaticProperties registers and that
                // TriggerValue dispatches on; the getter casts the stored object back to
                // ChannelList.
                this.SetValue("Channels", (object)value);
            }
            get
            {
                return (Sydefen.Definitions.AvmAHA.ChannelList)this.GetValue("Channels");
            }
        }

        //Property Connection
        public Sydefen.Definitions.AvmAHA.ConnectionConfig _Property_Connection
        {
            set
            {
                // The connection object is also handed to the channel list through its _Connection
                // member. Assigning through this setter alone does not update that link; the
                // trigger and load paths repeat the assignment explicitly.
                this.SetValue("Connection", (object)value);
            }
            get
            {
                return (Sydefen.Definitions.AvmAHA.ConnectionConfig)this.GetValue("Connection");
            }
        }

        public bool _Property_DriverOnOff
        {
            set
            {
                // The getter unboxes the stored value, so this key must hold a bool.
                // InitStaticProperties registers false as its default, and AfterLoad and TurnOn
                // copy it into DriverActivated.
                this.SetValue("DriverOnOff", value);
            }
            get
            {
                return (bool)this.GetValue("DriverOnOff");
            }
        }
        /// <summary>
        /// Registers the persisted properties with their defaults and the fixed shared properties
        /// that exist regardless of the channel list. The per-channel properties are created
        /// separately in InitDynamicProperties, which iterates the Channels value registered here.
        /// </summary>
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();
            this.AddProperty("Channels", typeof(Sydefen.Definitions.AvmAHA.ChannelList), (ushort)SydefenComponent.PropertyFlags.NoFlags, (object)new Sydefen.Definitions.AvmAHA.ChannelList());
            this.AddProperty("Connection", typeof(Sydefen.Definitions.AvmAHA.ConnectionConfig), (ushort)SydefenComponent.PropertyFlags.NoFlags, (object)new ConnectionConfig());
            this.AddProperty("DriverOnOff", typeof(bool), (ushort)SydefenComponent.PropertyFlags.NoFlags, (object)false);

            // Sp_DriverOnOff is declared as DataPointBooleanValue yet accepts either a plain bool
            // or a DataPointBooleanValue. Received values go to SPHandler_DriverOnOff, which
            // starts or stops the wrapper on a change of state.
            this._spInOutDriverOnOff = SharedProperties.AddSharedProperty(this.GetID, "Sp_DriverOnOff", typeof(DataPointBooleanValue), new System.Type[]
                {
                    typeof(bool),
                    typeof(DataPointBooleanValue),
                }, new Sydefen.Component.Definitions.Communication.SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_DriverOnOff), (Sydefen.Component.Definitions.Communication.SharedProperty.RequestValueFromCommunicationFrameworkDelegate)null, true, false);

            // Debug and ConnectionState are output-only: they get no receive handler, only a null
            // request delegate.
            this._spOutDebug = SharedProperties.AddSharedProperty(this.GetID, "Debug", typeof(string), (Sydefen.Component.Definitions.Communication.SharedProperty.RequestValueFromCommunicationFrameworkDelegate)null, true);
            this._spOutConnectionState = SharedProperties.AddSharedProperty(this.GetID, "ConnectionState", typeof(bool), (Sydefen.Component.Definitions.Communication.SharedProperty.RequestValueFromCommunicationFrameworkDelegate)null, true);
            // DebugVerbose accepts bool or DataPointBooleanValue. SPHandler_DebugVerbose ignores
            // any value that SydefenValueChecker does not recognise as boolean.
            this._spInVerbose = SharedProperties.AddSharedProperty(this.GetID, "DebugVerbose", new System.Type[]
                {typeof(bool), typeof(DataPointBooleanValue)}, new Sydefen.Component.Definitions.Communication.SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_DebugVerbose), (Sydefen.Component.Definitions.Communication.SharedProperty.RequestValueFromCommunicationFrameworkDelegate)null, true, false);

            // Links the default channel list to the default connection config. The same assignment
            // is repeated in AfterLoad, TriggerConnection and TriggerChannelsChanged, so the
            // channel list carries the current connection object whenever either of them is
            // replaced through those paths.
            this._Property_Channels._Connection = this._Property_Connection;

        }

        /// <summary>
        /// Runs InitAvmAHA on a thread-pool task, so this override returns without waiting for the
        /// gateway. The DriverOnOff state is published right after queuing, before InitAvmAHA has
        /// necessarily finished; when the driver is off, nothing is started but the false state is
        /// still published.
        /// </summary>
        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            base.SendValuesAfterAllComponentsAreTurnedOn();
            if (this.DriverActivated)
                System.Threading.Tasks.Task.Factory.StartNew(() =>
                {
                    this.InitAvmAHA();


                });
            _spInOutDriverOnOff.SendValue(new DataPointBooleanValue(DriverActivated));
        }

        /// <summary>
        /// Localises the display name of a per-channel shared property. Each block checks whether
        /// the internal name ends with one of the suffix keys used in InitDynamicProperties. On a
        /// match, that key inside the display name is replaced with the resource text looked up as
        /// AvmAha followed by the same key. For example, a name ending in
        /// SpNameSuffixHkrSetTemperature has that fragment of its display name replaced by the text
        /// of AvmAha.SpNameSuffixHkrSetTemperature.
        /// </summary>
        public override void GetAdditionalInfo(string spName, SharedPropertyInfo spinf)
        {
            // Without a name there is nothing to match, and without an info object there is no
            // display name to edit.
            if (string.IsNullOrEmpty(spName) || spinf == null)
                return;

            // Looked up outside the try, so the copy at the end still runs when one of the
            // replacements throws.
            var sProp = SharedProperties.GetSharedPropertyByInternalName(spName);
            try
            {
                // These are independent ifs, not else-ifs, so a name ending with two of the keys
                // would go through both replacements. The key strings here must stay identical to
                // those passed to GetSpNameFromChannelName in InitDynamicProperties, or the
                // display name keeps the raw key.
                if (spName.EndsWith("SpNameSuffixFwVersion"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("SpNameSuffixFwVersion", PDRes.GetString("AvmAha.SpNameSuffixFwVersion"));
                }
                if (spName.EndsWith("SpNameSuffixManufacturer"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("SpNameSuffixManufacturer", PDRes.GetString("AvmAha.SpNameSuffixManufacturer"));
                }
                if (spName.EndsWith("SpNameSuffixName"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("SpNameSuffixName", PDRes.GetString("AvmAha.SpNameSuffixName"));
                }
                if (spName.EndsWith("SpNameSuffixProductName"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("SpNameSuffixProductName", PDRes.GetString("AvmAha.SpNameSuffixProductName"));
                }
                if (spName.EndsWith("SpNameSuffixPresent"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("SpNameSuffixPresent", PDRes.GetString("AvmAha.SpNameSuffixPresent"));
                }

                // Battery keys belong to the common group that InitDynamicProperties creates for
                // every channel.
                if (spName.EndsWith("SpNameSuffixBatteryPercentage"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("SpNameSuffixBatteryPercentage", PDRes.GetString("AvmAha.SpNameSuffixBatteryPercentage"));
                }
                if (spName.EndsWith("SpNameSuffixBatteryLow"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("SpNameSuffixBatteryLow", PDRes.GetString("AvmAha.SpNameSuffixBatteryLow"));
                }
                // Switch state, mode and lock keys are created only for Switch channels;
                // Simpleonoff channels get only the state and the two command keys.
                if (spName.EndsWith("SpNameSuffixSwitchState"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("SpNameSuffixSwitchState", PDRes.GetString("AvmAha.SpNameSuffixSwitchState"));
                }
                if (spName.EndsWith("SpNameSuffixSwitchMode"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("SpNameSuffixSwitchMode", PDRes.GetString("AvmAha.SpNameSuffixSwitchMode"));
                }
                if (spName.EndsWith("SpNameSuffixSwitchLock"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("SpNameSuffixSwitchLock", PDRes.GetString("AvmAha.SpNameSuffixSwitchLock"));
                }
                // A name ending in SpNameSuffixSwitchDeviceLock does not end in
                // SpNameSuffixSwitchLock, because the characters before Lock differ, so each of
                // the two lock keys only matches its own name.
                if (spName.EndsWith("SpNameSuffixSwitchDeviceLock"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("SpNameSuffixSwitchDeviceLock", PDRes.GetString("AvmAha.SpNameSuffixSwitchDeviceLock"));
                }
                if (spName.EndsWith("SpNameSuffixSwitchCommandOnOff"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("SpNameSuffixSwitchCommandOnOff", PDRes.GetString("AvmAha.SpNameSuffixSwitchCommandOnOff"));
                }
                if (spName.EndsWith("SpNameSuffixSwitchCommandToggle"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("SpNameSuffixSwitchCommandToggle", PDRes.GetString("AvmAha.SpNameSuffixSwitchCommandToggle"));
                }


                // Level keys are created for channels with Levelcontrol support.
                if (spName.EndsWith("SpNameSuffixLevelControlLevel"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("SpNameSuffixLevelControlLevel", PDRes.GetString("AvmAha.SpNameSuffixLevelControlLevel"));
                }
                // Tested separately because EndsWith on SpNameSuffixLevelControlLevel does not
                // match a name ending in ...LevelPercentage; each of the two keys only fires for
                // its own name.
                if (spName.EndsWith("SpNameSuffixLevelControlLevelPercentage"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("SpNameSuffixLevelControlLevelPercentage", PDRes.GetString("AvmAha.SpNameSuffixLevelControlLevelPercentage"));
                }
                if (spName.EndsWith("SpNameSuffixSwitchCommandSetLevel"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("SpNameSuffixSwitchCommandSetLevel", PDRes.GetString("AvmAha.SpNameSuffixSwitchCommandSetLevel"));
                }
                if (spName.EndsWith("SpNameSuffixSwitchCommandSetLevelPercentage"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("SpNameSuffixSwitchCommandSetLevelPercentage", PDRes.GetString("AvmAha.SpNameSuffixSwitchCommandSetLevelPercentage"));
                }
                // Colour keys are created for Colorcontrol channels; the three command keys below
                // feed SetColorTemperature and SetColor in SpHandler_CommandReceived.
                if (spName.EndsWith("SpNameSuffixColorLampSupportedModes"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("SpNameSuffixColorLampSupportedModes", PDRes.GetString("AvmAha.SpNameSuffixColorLampSupportedModes"));
                }
                if (spName.EndsWith("SpNameSuffixColorLampCurrentMode"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("SpNameSuffixColorLampCurrentMode", PDRes.GetString("AvmAha.SpNameSuffixColorLampCurrentMode"));
                }
                if (spName.EndsWith("SpNameSuffixColorLampHue"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("SpNameSuffixColorLampHue", PDRes.GetString("AvmAha.SpNameSuffixColorLampHue"));
                }
                if (spName.EndsWith("SpNameSuffixColorLampSaturation"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("SpNameSuffixColorLampSaturation", PDRes.GetString("AvmAha.SpNameSuffixColorLampSaturation"));
                }
                if (spName.EndsWith("SpNameSuffixColorLampTemperature"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("SpNameSuffixColorLampTemperature", PDRes.GetString("AvmAha.SpNameSuffixColorLampTemperature"));
                }

                if (spName.EndsWith("SpNameSuffixColorLampCommandHue"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("SpNameSuffixColorLampCommandHue", PDRes.GetString("AvmAha.SpNameSuffixColorLampCommandHue"));
                }
                if (spName.EndsWith("SpNameSuffixColorLampCommandSaturation"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("SpNameSuffixColorLampCommandSaturation", PDRes.GetString("AvmAha.SpNameSuffixColorLampCommandSaturation"));
                }
                if (spName.EndsWith("SpNameSuffixColorLampCommandTemperature"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("SpNameSuffixColorLampCommandTemperature", PDRes.GetString("AvmAha.SpNameSuffixColorLampCommandTemperature"));
                }



                // Hkr keys cover the state values and the three Hkr commands created for channels
                // with Hkr support.
                if (spName.EndsWith("SpNameSuffixHkrCurrentTemperature"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("SpNameSuffixHkrCurrentTemperature", PDRes.GetString("AvmAha.SpNameSuffixHkrCurrentTemperature"));
                }
                if (spName.EndsWith("SpNameSuffixHkrSetTemperature"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("SpNameSuffixHkrSetTemperature", PDRes.GetString("AvmAha.SpNameSuffixHkrSetTemperature"));
                }
                if (spName.EndsWith("SpNameSuffixHkrComfortTemperature"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("SpNameSuffixHkrComfortTemperature", PDRes.GetString("AvmAha.SpNameSuffixHkrComfortTemperature"));
                }
                if (spName.EndsWith("SpNameSuffixHkrAbsenkTemperature"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("SpNameSuffixHkrAbsenkTemperature", PDRes.GetString("AvmAha.SpNameSuffixHkrAbsenkTemperature"));
                }
                if (spName.EndsWith("SpNameSuffixHkrWindowOpenActive"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("SpNameSuffixHkrWindowOpenActive", PDRes.GetString("AvmAha.SpNameSuffixHkrWindowOpenActive"));
                }
                // The Endtime variant does not end with SpNameSuffixHkrWindowOpenActive, so the
                // active flag and its end time are translated by separate checks. The boost pair
                // and the next-change pair follow the same pattern.
                if (spName.EndsWith("SpNameSuffixHkrWindowOpenActiveEndtime"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("SpNameSuffixHkrWindowOpenActiveEndtime", PDRes.GetString("AvmAha.SpNameSuffixHkrWindowOpenActiveEndtime"));
                }
                if (spName.EndsWith("SpNameSuffixHkrBoostActive"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("SpNameSuffixHkrBoostActive", PDRes.GetString("AvmAha.SpNameSuffixHkrBoostActive"));
                }
                if (spName.EndsWith("SpNameSuffixHkrBoostActiveEndtime"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("SpNameSuffixHkrBoostActiveEndtime", PDRes.GetString("AvmAha.SpNameSuffixHkrBoostActiveEndtime"));
                }
                if (spName.EndsWith("SpNameSuffixHkrHolidayActive"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("SpNameSuffixHkrHolidayActive", PDRes.GetString("AvmAha.SpNameSuffixHkrHolidayActive"));
                }
                if (spName.EndsWith("SpNameSuffixHkrSummerActive"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("SpNameSuffixHkrSummerActive", PDRes.GetString("AvmAha.SpNameSuffixHkrSummerActive"));
                }
                if (spName.EndsWith("SpNameSuffixHkrLock"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("SpNameSuffixHkrLock", PDRes.GetString("AvmAha.SpNameSuffixHkrLock"));
                }
                if (spName.EndsWith("SpNameSuffixHkrDeviceLock"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("SpNameSuffixHkrDeviceLock", PDRes.GetString("AvmAha.SpNameSuffixHkrDeviceLock"));
                }
                if (spName.EndsWith("SpNameSuffixHkrErrorCode"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("SpNameSuffixHkrErrorCode", PDRes.GetString("AvmAha.SpNameSuffixHkrErrorCode"));
                }
                if (spName.EndsWith("SpNameSuffixHkrNextChangeTemperature"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("SpNameSuffixHkrNextChangeTemperature", PDRes.GetString("AvmAha.SpNameSuffixHkrNextChangeTemperature"));
                }
                if (spName.EndsWith("SpNameSuffixHkrNextChangeEndtime"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("SpNameSuffixHkrNextChangeEndtime", PDRes.GetString("AvmAha.SpNameSuffixHkrNextChangeEndtime"));
                }
                // A name ending in SpNameSuffixHkrCommandSetTemperature does not end in
                // SpNameSuffixHkrSetTemperature, because Command stands between the prefix and
                // SetTemperature, so the command and the state value are translated independently.
                if (spName.EndsWith("SpNameSuffixHkrCommandSetTemperature"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("SpNameSuffixHkrCommandSetTemperature", PDRes.GetString("AvmAha.SpNameSuffixHkrCommandSetTemperature"));
                }
                if (spName.EndsWith("SpNameSuffixHkrCommandSetBoost"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("SpNameSuffixHkrCommandSetBoost", PDRes.GetString("AvmAha.SpNameSuffixHkrCommandSetBoost"));
                }
                if (spName.EndsWith("SpNameSuffixHkrCommandSetWindowOpen"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("SpNameSuffixHkrCommandSetWindowOpen", PDRes.GetString("AvmAha.SpNameSuffixHkrCommandSetWindowOpen"));
                }



                // Temperature sensor and power meter keys match the properties created for the
                // Temperature and Powermeter functions.
                if (spName.EndsWith("SpNameSuffixTemperaturesensorOffset"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("SpNameSuffixTemperaturesensorOffset", PDRes.GetString("AvmAha.SpNameSuffixTemperaturesensorOffset"));
                }
                if (spName.EndsWith("SpNameSuffixTemperaturesensorTemp"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("SpNameSuffixTemperaturesensorTemp", PDRes.GetString("AvmAha.SpNameSuffixTemperaturesensorTemp"));
                }
                if (spName.EndsWith("SpNameSuffixPowermeterPower"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("SpNameSuffixPowermeterPower", PDRes.GetString("AvmAha.SpNameSuffixPowermeterPower"));
                }
                if (spName.EndsWith("SpNameSuffixPowermeterEnergy"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("SpNameSuffixPowermeterEnergy", PDRes.GetString("AvmAha.SpNameSuffixPowermeterEnergy"));
                }
                if (spName.EndsWith("SpNameSuffixPowermeterVoltage"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("SpNameSuffixPowermeterVoltage", PDRes.GetString("AvmAha.SpNameSuffixPowermeterVoltage"));
                }



                if (spName.EndsWith("SpNameSuffixAlarmsensorAlert"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("SpNameSuffixAlarmsensorAlert", PDRes.GetString("AvmAha.SpNameSuffixAlarmsensorAlert"));
                }
                if (spName.EndsWith("SpNameSuffixAlarmsensorState"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("SpNameSuffixAlarmsensorState", PDRes.GetString("AvmAha.SpNameSuffixAlarmsensorState"));
                }
                if (spName.EndsWith("SpNameSuffixAlarmsensorTimestamp"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("SpNameSuffixAlarmsensorTimestamp", PDRes.GetString("AvmAha.SpNameSuffixAlarmsensorTimestamp"));
                }



                // Button keys are used for names that GetSpNameFromChannelName builds with a
                // subitem index.
                if (spName.EndsWith("SpNameSuffixButtonPressedTimestamp"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("SpNameSuffixButtonPressedTimestamp", PDRes.GetString("AvmAha.SpNameSuffixButtonPressedTimestamp"));
                }

                if (spName.EndsWith("SpNameSuffixButtonIdentifier"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("SpNameSuffixButtonIdentifier", PDRes.GetString("AvmAha.SpNameSuffixButtonIdentifier"));
                }
                // A name ending in SpNameSuffixButtonIdentifier does not end in
                // SpNameSuffixButtonId, so the shorter key cannot replace part of the longer one.
                if (spName.EndsWith("SpNameSuffixButtonId"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("SpNameSuffixButtonId", PDRes.GetString("AvmAha.SpNameSuffixButtonId"));
                }

                if (spName.EndsWith("SpNameSuffixButtonName"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("SpNameSuffixButtonName", PDRes.GetString("AvmAha.SpNameSuffixButtonName"));
                }


                if (spName.EndsWith("SpNameSuffixHumidity"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("SpNameSuffixHumidity", PDRes.GetString("AvmAha.SpNameSuffixHumidity"));
                }
                if (spName.EndsWith("SpNameSuffixButtonPressedTrigger"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("SpNameSuffixButtonPressedTrigger", PDRes.GetString("AvmAha.SpNameSuffixButtonPressedTrigger"));
                }

            }
            catch (Exception )
            {

            }
            // Copies the edited text back onto the registered shared property, including a
            // partially translated name left by a swallowed exception. An empty display name
            // leaves the property's name untouched.
            if (sProp != null && !string.IsNullOrEmpty(spinf.DisplayName))
            {
                sProp.DisplayName = spinf.DisplayName;
            }

        }

        private static string TranslateDynSpName(string spName, string resKeyMidFix, string resKeySuffix)
        {
            string sRetVal;
            try
            {
                int index = spName.LastIndexOf("_", StringComparison.Ordinal);
                sRetVal = spName.Substring(0, index) + "#";
                string sTmp = PDRes.GetString(resKeySuffix);
                if (!string.IsNullOrEmpty(sTmp))
                {
                    sRetVal += sTmp;
                }
                else
                {
                    sRetVal = spName;
                }
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
                sRetVal = spName;
            }
            return sRetVal;
        }

        /// <summary>
        /// CleanUp is queued on a pool task while base.SimulationOff continues at once, so the two
        /// run in no fixed order. Dispose and TurnOff use the same pattern.
        /// </summary>
        public override void SimulationOff()
        {
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                this.CleanUp();

            });
            base.SimulationOff();
        }

        /// <summary>
        /// Stops the running wrapper. It first detaches the three event handlers, so events raised
        /// by Close no longer reach this component, then closes the wrapper and reports the
        /// connection as lost. Any exception is caught and traced as Info. The duration is logged
        /// as the difference of two Environment.TickCount readings in milliseconds.
        /// </summary>
        private void CleanUp()
        {
            SimpleTrace.Info("Component CleanUp started: " + Name);
            var tickCountAtStart = Environment.TickCount;
            try
            {
                StopRequested = true;
                if (_avm != null)
                {
                    // Removing a newly created delegate works because delegate equality compares
                    // target and method. This detaches exactly the handlers that InitAvmAHA
                    // attached with +=.
                    this._avm.OnConnectionChaned -= new ConnectionChanedEEventDelegate(_avm_OnConnectionChaned);
                    this._avm.OnDebug -= new DebugEventDelegate(_avm_OnDebug);
                    this._avm.OnState -= new StatesEventDelegate(_avm_OnState);
                    this._avm.Close();
                }
                // Sent even when no wrapper was ever created, so the output reads false after
                // every CleanUp that gets this far without throwing.
                this._spOutConnectionState?.SendValue(false);
            }
            catch (Exception e)
            {
                SimpleTrace.Info("Component CleanUp Exception: " + Name + " -> " + e.Message);
            }
            SimpleTrace.Info($"Component CleanUp done: {Name} -> {Environment.TickCount - tickCountAtStart}ms");
            // Placed outside the try, so the message appears after a caught exception as well.
            this.PrintMessageToDebugSp("Clean up done.", false, false);
        }

        //-------------------------------------------------------------------------------------------------------
        public override void InitDynamicProperties()
        {   // Hiermit können für dynamische Instanzen dynamische Properties angelegt werden
            // Creates the per-channel shared properties. Every channel in Channels gets seven
            // common status properties, then function-specific groups: Switch or Simpleonoff,
            // Colorcontrol, Levelcontrol, Powermeter, Temperature, Hkr and Button. Status
            // properties have one value type. Command properties pass null as value type, list the
            // input types they accept and route received values to SpHandler_CommandReceived.
            base.InitDynamicProperties();
            this.FillChannelMap();
            foreach (var channel in _Property_Channels.Values)
            {
                //Common
                SharedProperties.AddSharedProperty(this.GetID, Sydefen.Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixFwVersion"), typeof(string));
                // The common group is created for every channel whatever its functions;
                // _avm_OnState sends these values for each device matched to a channel.
                SharedProperties.AddSharedProperty(this.GetID, Sydefen.Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixManufacturer"), typeof(string));
                SharedProperties.AddSharedProperty(this.GetID, Sydefen.Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixName"), typeof(string));
                SharedProperties.AddSharedProperty(this.GetID, Sydefen.Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixProductName"), typeof(string));
                SharedProperties.AddSharedProperty(this.GetID, Sydefen.Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixPresent"), typeof(bool));
                SharedProperties.AddSharedProperty(this.GetID, Sydefen.Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixBatteryPercentage"), typeof(byte));
                SharedProperties.AddSharedProperty(this.GetID, Sydefen.Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixBatteryLow"), typeof(bool));
                //SwitchState
                if (channel.SupportsFunction(Functions.Switch))
                {
                    // Switch and Simpleonoff are exclusive. A channel supporting both gets only
                    // the Switch group, which adds mode and two lock states on top of what
                    // Simpleonoff gets.
                    SharedProperties.AddSharedProperty(this.GetID, Sydefen.Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixSwitchState"), typeof(bool));
                    SharedProperties.AddSharedProperty(this.GetID, Sydefen.Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixSwitchMode"), typeof(string));
                    SharedProperties.AddSharedProperty(this.GetID, Sydefen.Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixSwitchLock"), typeof(bool));
                    SharedProperties.AddSharedProperty(this.GetID, Sydefen.Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixSwitchDeviceLock"), typeof(bool));

                    // Toggle and on/off are separate inputs sharing one handler;
                    // SpHandler_CommandReceived tells them apart by the suffix at the end of the
                    // property name.
                    SharedProperties.AddSharedProperty(this.GetID, Sydefen.Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixSwitchCommandToggle"), null, new System.Type[]
                    {
                        typeof(bool)
                    }, new Sydefen.Component.Definitions.Communication.SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SpHandler_CommandReceived), (Sydefen.Component.Definitions.Communication.SharedProperty.RequestValueFromCommunicationFrameworkDelegate)null);
                    SharedProperties.AddSharedProperty(this.GetID, Sydefen.Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixSwitchCommandOnOff"), null, new System.Type[]
                    {
                        typeof(bool)
                    }, new Sydefen.Component.Definitions.Communication.SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SpHandler_CommandReceived), (Sydefen.Component.Definitions.Communication.SharedProperty.RequestValueFromCommunicationFrameworkDelegate)null);
                }
                else if (channel.SupportsFunction(Functions.Simpleonoff))
                {
                    // Simpleonoff channels use the same state and command names as Switch
                    // channels, so _avm_OnState and the command handler use one suffix for both
                    // and choose the wrapper call by the channel's function.
                    SharedProperties.AddSharedProperty(this.GetID, Sydefen.Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixSwitchState"), typeof(bool));
                    SharedProperties.AddSharedProperty(this.GetID, Sydefen.Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixSwitchCommandToggle"), null, new System.Type[]
                    {
                        typeof(bool)
                    }, new Sydefen.Component.Definitions.Communication.SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SpHandler_CommandReceived), (Sydefen.Component.Definitions.Communication.SharedProperty.RequestValueFromCommunicationFrameworkDelegate)null);
                    SharedProperties.AddSharedProperty(this.GetID, Sydefen.Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixSwitchCommandOnOff"), null, new System.Type[]
                    {
                        typeof(bool)
                    }, new Sydefen.Component.Definitions.Communication.SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SpHandler_CommandReceived), (Sydefen.Component.Definitions.Communication.SharedProperty.RequestValueFromCommunicationFrameworkDelegate)null);
                }
                if (channel.SupportsFunction(Functions.Colorcontrol))
                {
                    // Five status values plus three commands. Hue and saturation are separate
                    // command inputs, but each one sends both values through SetColor, taking the
                    // other from the last value stored on the channel.
                    SharedProperties.AddSharedProperty(this.GetID, Sydefen.Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixColorLampSupportedModes"), typeof(string));
                    SharedProperties.AddSharedProperty(this.GetID, Sydefen.Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixColorLampCurrentMode"), typeof(string));
                    SharedProperties.AddSharedProperty(this.GetID, Sydefen.Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixColorLampHue"), typeof(uint));
                    SharedProperties.AddSharedProperty(this.GetID, Sydefen.Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixColorLampSaturation"), typeof(byte));
                    SharedProperties.AddSharedProperty(this.GetID, Sydefen.Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixColorLampTemperature"), typeof(uint));
                    SharedProperties.AddSharedProperty(this.GetID, Sydefen.Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixColorLampCommandHue"), null, new System.Type[]
                    {
                        typeof(uint)
                    }, new Sydefen.Component.Definitions.Communication.SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SpHandler_CommandReceived), (Sydefen.Component.Definitions.Communication.SharedProperty.RequestValueFromCommunicationFrameworkDelegate)null);
                    SharedProperties.AddSharedProperty(this.GetID, Sydefen.Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixColorLampCommandSaturation"), null, new System.Type[]
                    {
                        typeof(byte)
                    }, new Sydefen.Component.Definitions.Communication.SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SpHandler_CommandReceived), (Sydefen.Component.Definitions.Communication.SharedProperty.RequestValueFromCommunicationFrameworkDelegate)null);
                    SharedProperties.AddSharedProperty(this.GetID, Sydefen.Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixColorLampCommandTemperature"), null, new System.Type[]
                    {
                        typeof(uint)
                    }, new Sydefen.Component.Definitions.Communication.SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SpHandler_CommandReceived), (Sydefen.Component.Definitions.Communication.SharedProperty.RequestValueFromCommunicationFrameworkDelegate)null);
                }
                if (channel.SupportsFunction(Functions.Levelcontrol))
                {
                    // Level takes a byte value directly, while the percentage command is scaled to
                    // the byte range in SpHandler_CommandReceived.
                    SharedProperties.AddSharedProperty(this.GetID, Sydefen.Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixLevelControlLevel"), typeof(byte));
                    SharedProperties.AddSharedProperty(this.GetID, Sydefen.Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixLevelControlLevelPercentage"), typeof(byte));
                    SharedProperties.AddSharedProperty(this.GetID, Sydefen.Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixSwitchCommandSetLevel"), null, new System.Type[]
                    {
                        typeof(byte)
                    }, new Sydefen.Component.Definitions.Communication.SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SpHandler_CommandReceived), (Sydefen.Component.Definitions.Communication.SharedProperty.RequestValueFromCommunicationFrameworkDelegate)null);
                    SharedProperties.AddSharedProperty(this.GetID, Sydefen.Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixSwitchCommandSetLevelPercentage"), null, new System.Type[]
                    {
                        typeof(byte)
                    }, new Sydefen.Component.Definitions.Communication.SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SpHandler_CommandReceived), (Sydefen.Component.Definitions.Communication.SharedProperty.RequestValueFromCommunicationFrameworkDelegate)null);
                }

                if (channel.SupportsFunction(Functions.Powermeter))
                {
                    // These values arrive from the wrapper as strings and are scaled by 0.001 in
                    // _avm_OnState before they are sent.
                    SharedProperties.AddSharedProperty(this.GetID, Sydefen.Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixPowermeterEnergy"), typeof(double));
                    SharedProperties.AddSharedProperty(this.GetID, Sydefen.Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixPowermeterPower"), typeof(double));
                    SharedProperties.AddSharedProperty(this.GetID, Sydefen.Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixPowermeterVoltage"), typeof(double));
                }
                if (channel.SupportsFunction(Functions.Temperature))
                {
                    // Both values are scaled by 0.1 in _avm_OnState.
                    SharedProperties.AddSharedProperty(this.GetID, Sydefen.Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixTemperaturesensorTemp"), typeof(double));
                    SharedProperties.AddSharedProperty(this.GetID, Sydefen.Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixTemperaturesensorOffset"), typeof(double));
                }

                if (channel.SupportsFunction(Functions.Hkr))
                {
                    // Hkr temperatures are scaled by 0.5 in _avm_OnState, and the three end times
                    // come from GetDateTime, which reads Unix seconds and converts them to local
                    // time.
                    SharedProperties.AddSharedProperty(this.GetID, Sydefen.Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixHkrCurrentTemperature"), typeof(double));
                    SharedProperties.AddSharedProperty(this.GetID, Sydefen.Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixHkrSetTemperature"), typeof(double));
                    SharedProperties.AddSharedProperty(this.GetID, Sydefen.Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixHkrComfortTemperature"), typeof(double));
                    SharedProperties.AddSharedProperty(this.GetID, Sydefen.Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixHkrAbsenkTemperature"), typeof(double));
                    SharedProperties.AddSharedProperty(this.GetID, Sydefen.Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixHkrWindowOpenActive"), typeof(bool));
                    SharedProperties.AddSharedProperty(this.GetID, Sydefen.Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixHkrWindowOpenActiveEndtime"), typeof(DateTime));
                    SharedProperties.AddSharedProperty(this.GetID, Sydefen.Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixHkrBoostActive"), typeof(bool));
                    SharedProperties.AddSharedProperty(this.GetID, Sydefen.Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixHkrBoostActiveEndtime"), typeof(DateTime));
                    SharedProperties.AddSharedProperty(this.GetID, Sydefen.Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixHkrHolidayActive"), typeof(bool));
                    SharedProperties.AddSharedProperty(this.GetID, Sydefen.Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixHkrSummerActive"), typeof(bool));
                    SharedProperties.AddSharedProperty(this.GetID, Sydefen.Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixHkrLock"), typeof(bool));
                    SharedProperties.AddSharedProperty(this.GetID, Sydefen.Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixHkrDeviceLock"), typeof(bool));
                    SharedProperties.AddSharedProperty(this.GetID, Sydefen.Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixHkrErrorCode"), typeof(byte));
                    SharedProperties.AddSharedProperty(this.GetID, Sydefen.Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixHkrNextChangeEndtime"), typeof(DateTime));
                    SharedProperties.AddSharedProperty(this.GetID, Sydefen.Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixHkrNextChangeTemperature"), typeof(double));

                    // Boost and window-open commands take a duration in seconds as int; the
                    // handler adds it to DateTime.Now to form an end time. The set-temperature
                    // command takes a double.
                    SharedProperties.AddSharedProperty(this.GetID, Sydefen.Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixHkrCommandSetBoost"), null, new System.Type[]
                    {
                        typeof(int)
                    }, new Sydefen.Component.Definitions.Communication.SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SpHandler_CommandReceived), (Sydefen.Component.Definitions.Communication.SharedProperty.RequestValueFromCommunicationFrameworkDelegate)null);
                    SharedProperties.AddSharedProperty(this.GetID, Sydefen.Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixHkrCommandSetTemperature"), null, new System.Type[]
                    {
                        typeof(double)
                    }, new Sydefen.Component.Definitions.Communication.SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SpHandler_CommandReceived), (Sydefen.Component.Definitions.Communication.SharedProperty.RequestValueFromCommunicationFrameworkDelegate)null);
                    SharedProperties.AddSharedProperty(this.GetID, Sydefen.Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixHkrCommandSetWindowOpen"), null, new System.Type[]
                    {
                        typeof(int)
                    }, new Sydefen.Component.Definitions.Communication.SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SpHandler_CommandReceived), (Sydefen.Component.Definitions.Communication.SharedProperty.RequestValueFromCommunicationFrameworkDelegate)null);
                }
                if (channel.SupportsFunction(Functions.Button))
                {
                    // Humidity is created only for Button channels. The five button properties are
                    // repeated once per subitem with a 1-based index in the name: with
                    // NumberOfSubitems of 4 this gives 20 button properties plus humidity. A count
                    // of zero or less creates no button properties.
                    SharedProperties.AddSharedProperty(this.GetID, Sydefen.Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixHumidity"), typeof(double));
                    for (int n = 1; n <= channel.NumberOfSubitems; n++)
                    {
                        SharedProperties.AddSharedProperty(this.GetID, Sydefen.Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixButtonPressedTrigger", n), typeof(bool));
                        SharedProperties.AddSharedProperty(this.GetID, Sydefen.Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixButtonPressedTimestamp", n), typeof(DateTime));
                        SharedProperties.AddSharedProperty(this.GetID, Sydefen.Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixButtonId", n), typeof(int));
                        SharedProperties.AddSharedProperty(this.GetID, Sydefen.Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixButtonIdentifier", n), typeof(string));
                        SharedProperties.AddSharedProperty(this.GetID, Sydefen.Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixButtonName", n), typeof(string));
                    }
                }

            }
        }

        /// <summary>
        /// Restores runtime state after loading. Each channel takes the SPID of the shared property
        /// whose internal name equals the channel's Name; channels without such a property keep
        /// their current SPID. DriverActivated and the connection link are then taken from the
        /// loaded property values.
        /// </summary>
        public override void AfterLoad()
        {
            base.AfterLoad();
            foreach (var channel in _Property_Channels.Values)
            {
                var sp = SharedProperties.GetSharedPropertyByInternalName(channel.Name);
                if (sp != null)
                {
                    channel.SPID = sp.SPID;
                }
            }

            DriverActivated = _Property_DriverOnOff;
            this._Property_Channels._Connection = this._Property_Connection;
            RuntimeValuesLoad();
        }

        public override void Dispose()
        {
            // CleanUp is queued and base.Dispose runs immediately, so the cleanup can still be
            // closing the wrapper after this method has returned.
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                this.CleanUp();

            });
            base.Dispose();
        }
        public override void TurnOn()
        {
            // Only refreshes DriverActivated from the property; the wrapper itself is started in
            // SendValuesAfterAllComponentsAreTurnedOn, not here.
            base.TurnOn();
            DriverActivated = _Property_DriverOnOff;
        }

        public override void TurnOff()
        {
            // Stops the wrapper through CleanUp on a pool task without changing DriverActivated,
            // so the stored on/off choice survives turning the component off.
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                CleanUp();

            });
            base.TurnOff();
        }

        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            // The base class gets the first chance. Only when it reports false are the three
            // component properties handled here, each returning false with an error message when
            // the value cannot be applied. Any other name returns the base result.
            bool bRetVal = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);
            if (bRetVal == false)
            {
                if (sInternalPropertyName == "Channels")
                {
                    bRetVal = this.TriggerChannelsChanged(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "DriverOnOff")
                {
                    bRetVal = this.TriggerDriverOnOff(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "Connection")
                {
                    bRetVal = this.TriggerConnection(value, ref errorMessage);
                }
            }
            return bRetVal;
        }

        private bool TriggerConnection(object Value, ref string ErrorMessage)
        {
            // A value that is not a ConnectionConfig fails the cast; the exception is traced and
            // its message returned through ErrorMessage. The wrapper is not rebuilt here:
            // InitAvmAHA is the only place where the connection is passed to a new AvmAHAWrapper.
            bool bRetVal = false;
            try
            {
                _Property_Connection = (Sydefen.Definitions.AvmAHA.ConnectionConfig)Value;
                this._Property_Channels._Connection = this._Property_Connection;
                bRetVal = true;
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
                ErrorMessage = exc.Message;
            }
            return bRetVal;
        }

        private bool TriggerDriverOnOff(object Value, ref string ErrorMessage)
        {
            // Convert.ToBoolean accepts bool, numbers (non-zero is true) and the strings true or
            // false in any case; other strings throw and are reported through ErrorMessage. Only
            // the property and DriverActivated change; unlike SPHandler_DriverOnOff, this path
            // neither starts nor stops the wrapper.
            bool bRetVal = false;
            try
            {
                this._Property_DriverOnOff = Convert.ToBoolean(Value);
                DriverActivated = _Property_DriverOnOff;
                bRetVal = true;
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
                ErrorMessage = exc.Message;
            }
            return bRetVal;
        }

        private bool TriggerChannelsChanged(object Value, ref string ErrorMessage)
        {
            // Hands the new list and the current one to
            // ChannelSharedPropertyCandidateListTrimmer.Trim, through SetDynamicSharedProperties,
            // and returns its result. A value that is not a ChannelList fails the cast and reports
            // the exception message. The connection link is then reapplied to the current Channels
            // value.
            bool bRetVal = false;
            try
            {
                var newlist = (Sydefen.Definitions.AvmAHA.ChannelList)Value;
                bRetVal = this.SetDynamicSharedProperties(newlist);
                this._Property_Channels._Connection = this._Property_Connection;
                this.FillChannelMap();
            }

            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
                ErrorMessage = exc.Message;
            }
            return bRetVal;
        }

        private bool SetDynamicSharedProperties(ChannelList newList)
        {
            // Passes SpHandler_CommandReceived as the receive handler for command properties
            // handled by Trim. Returns false only when Trim throws; the exception is traced.
            bool bRetVal = true;
            try
            {
                ChannelSharedPropertyCandidateListTrimmer.Trim(this.GetID, this.SharedProperties, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SpHandler_CommandReceived), newList, _Property_Channels, ComponentCommunicationFacade.Singleton);
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
                bRetVal = false;
            }

            return bRetVal;
        }

        private void SpHandler_CommandReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // Shared receive handler for every command property. It finds the channel by
            // identifier, picks the command by the name's suffix, validates and converts the
            // value, and calls the matching wrapper method. Commands are dropped while the driver
            // is off or before any wrapper exists.
            if (!DriverActivated || _avm is null)
                return;

            Channel channel = null;
            // Substring match: the first channel in enumeration order whose AvmIdentifier appears
            // anywhere in the property name is used.
            foreach (var ch in _Property_Channels.Values)
            {
                if (sharedProperty.Name.Contains(ch.AvmIdentifier))
                {
                    channel = ch;
                    break;
                }
            }

            // A name that matches no channel is ignored without any Debug message.
            if (channel is null)
                return;


            bool bResult = false;
            string sMsg = "";
            string sRes = "";
            try
            {
                // Each suffix is tested with EndsWith in an else-if chain. SwitchCommandSetLevel
                // comes before SwitchCommandSetLevelPercentage, and a name ending in ...Percentage
                // does not end in ...SetLevel, so each command reaches its own branch.
                if (sharedProperty.Name.EndsWith("SpNameSuffixSwitchCommandOnOff"))
                {
                    // Non-boolean input falls back to a toggle; true maps to SwitchOn and false to
                    // SwitchOff.
                    var mode = Sydefen.ComponentUtils.AvmAHA.Functions.SwitchCmd.SwitchToggle;
                    if (SydefenValueChecker.IsBoolean(value))
                    {
                        mode = SydefenValueConverter.ConvertToBooleanDotNetType(value)
                                    ? Sydefen.ComponentUtils.AvmAHA.Functions.SwitchCmd.SwitchOn
                                    : Sydefen.ComponentUtils.AvmAHA.Functions.SwitchCmd.SwitchOff;
                    }

                    // Switch takes precedence over Simpleonoff, matching the choice made in
                    // InitDynamicProperties; a channel with neither function leaves bResult false.
                    if (channel.SupportsFunction(Functions.Switch))
                    {
                        bResult = _avm.SetSwitch(channel.AvmIdentifier, mode, ref sRes, ref sMsg);
                    }
                    else if (channel.SupportsFunction(Functions.Simpleonoff))
                    {
                        bResult = _avm.SetSimpleSwitch(channel.AvmIdentifier, mode, ref sRes, ref sMsg);
                    }
                }

                else if (sharedProperty.Name.EndsWith("SpNameSuffixSwitchCommandToggle"))
                {
                    if (channel.SupportsFunction(Functions.Switch))
                    {
                        bResult = _avm.SetSwitch(channel.AvmIdentifier, Sydefen.ComponentUtils.AvmAHA.Functions.SwitchCmd.SwitchToggle, ref sRes, ref sMsg);
                    }
                    else if (channel.SupportsFunction(Functions.Simpleonoff))
                    {
                        bResult = _avm.SetSimpleSwitch(channel.AvmIdentifier, Sydefen.ComponentUtils.AvmAHA.Functions.SwitchCmd.SwitchToggle, ref sRes, ref sMsg);
                    }
                }

                else if (sharedProperty.Name.EndsWith("SpNameSuffixSwitchCommandSetLevel"))
                {
                    // Values above 255 are ignored; for example, 200 is sent as level 200.
                    if (SydefenValueChecker.IsNumeric(value))
                    {
                        var level = SydefenValueConverter.ConvertToInt32(value).Value;
                        if (level <= 255)
                        {
                            _avm.SetLevel(channel.AvmIdentifier, (byte)level, ref sRes, ref sMsg);
                        }

                    }
                }
                else if (sharedProperty.Name.EndsWith("SpNameSuffixSwitchCommandSetLevelPercentage"))
                {
                    if (SydefenValueChecker.IsNumeric(value))
                    {
                        // The percentage is scaled with integer arithmetic: 50 gives 255*50/100 =
                        // 127, and 100 gives 255. Values above 100 are ignored.
                        var level = SydefenValueConverter.ConvertToInt32(value).Value;
                        if (level <= 100)
                        {
                            _avm.SetLevel(channel.AvmIdentifier, (byte)(255 * level / 100), ref sRes, ref sMsg);
                        }

                    }
                }
                else if (sharedProperty.Name.EndsWith("SpNameSuffixHkrCommandSetTemperature"))
                {
                    if (SydefenValueChecker.IsNumeric(value))
                    {
                        // Only set temperatures from 16 to 56 inclusive are forwarded: 21.5 is
                        // sent as is, 60 is dropped.
                        var temp = Convert.ToDouble(SydefenValueConverter.ConvertToNumericDotNetType(value));
                        if (temp >= 16 && temp <= 56)
                        {
                            _avm.SetTemperature(channel.AvmIdentifier, temp, ref sRes, ref sMsg);
                        }

                    }
                    
                }

                else if (sharedProperty.Name.EndsWith("SpNameSuffixHkrCommandSetBoost"))
                {
                    if (SydefenValueChecker.IsNumeric(value))
                    {
                        // Duration in seconds counted from now: 600 sets the boost end ten minutes
                        // after the command arrives. Zero or negative durations are ignored.
                        var sec = SydefenValueConverter.ConvertToInt32(value).Value;
                        if (sec >0)
                        {
                            _avm.SetBoost(channel.AvmIdentifier, DateTime.Now.AddSeconds(sec), ref sRes, ref sMsg);
                        }

                    }

                }
                else if (sharedProperty.Name.EndsWith("SpNameSuffixHkrCommandSetWindowOpen"))
                {
                    if (SydefenValueChecker.IsNumeric(value))
                    {
                        // Same duration rule as boost: the value is added as seconds to
                        // DateTime.Now, and values of zero or less are ignored.
                        var sec = SydefenValueConverter.ConvertToInt32(value).Value;
                        if (sec > 0)
                        {
                            _avm.SetWindowOpen(channel.AvmIdentifier, DateTime.Now.AddSeconds(sec), ref sRes, ref sMsg);
                        }

                    }
                }
                else if (sharedProperty.Name.EndsWith("SpNameSuffixColorLampCommandTemperature"))
                {
                    if (SydefenValueChecker.IsNumeric(value))
                    {
                        // The value is read as Int32 and cast to uint; zero is ignored.
                        var kelvin = (uint)SydefenValueConverter.ConvertToInt32(value).Value;
                        if (kelvin > 0)
                        {
                            _avm.SetColorTemperature(channel.AvmIdentifier, kelvin, ref sRes, ref sMsg);
                        }

                    }
                }
                else if (sharedProperty.Name.EndsWith("SpNameSuffixColorLampCommandHue"))
                {
                    if (SydefenValueChecker.IsNumeric(value))
                    {
                        // Stored on the channel so that a later saturation command reuses this
                        // hue. Hue 120 sends SetColor(120, last saturation); a following
                        // saturation of 200 then sends SetColor(120, 200).
                        channel.LastHue = (uint)SydefenValueConverter.ConvertToInt32(value).Value;
                        _avm.SetColor(channel.AvmIdentifier, channel.LastHue, channel.LastSaturation, ref sRes, ref sMsg);
                    }
                }
               else if (sharedProperty.Name.EndsWith("SpNameSuffixColorLampCommandSaturation"))
               {
                    if (SydefenValueChecker.IsNumeric(value))
                    {
                        // Mirrors the hue branch: the saturation is kept on the channel and sent
                        // together with the last stored hue.
                        channel.LastSaturation = (uint)SydefenValueConverter.ConvertToInt32(value).Value;
                        _avm.SetColor(channel.AvmIdentifier, channel.LastHue, channel.LastSaturation, ref sRes, ref sMsg);
                    }
               }

                // Both result messages are verbose-only, so they appear on Debug only while
                // DebugVerbose is true. sMsg and sRes carry the wrapper's message and response
                // text.
                if (bResult)
                {
                    PrintMessageToDebugSp("Sucessfully sent command.", false, true);
                }
                else
                {
                    PrintMessageToDebugSp($"Error sending command <{sMsg}>. Response was {sRes} ", false, true);
                }
            }
            catch (Exception e)
            {
                // Exceptions are shown on Debug regardless of Verbose but are not written to the
                // trace log.
                PrintMessageToDebugSp($"Execption in the SpHandler_ValueReceived: {ExceptionHelper.GetaAllMessages(e)}", false, false);
            }
        }

        private void SPHandler_DebugVerbose(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // Values that are not boolean leave the current Verbose setting unchanged.
            if (SydefenValueChecker.IsBoolean(value))
            {
                this.Verbose = SydefenValueConverter.ConvertToBooleanDotNetType(value);
            }
        }

        private void SPHandler_DriverOnOff(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // Acts only on a change of state. Turning on from off starts InitAvmAHA, and turning
            // off from on starts CleanUp, both on pool tasks; repeating the current value only
            // rewrites the flag. The DriverOnOff property is not updated here, so the persisted
            // value stays as TriggerDriverOnOff last set it.
            if (SydefenValueChecker.IsBoolean(value))
            {
                var activated = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                if (activated && !DriverActivated)
                {
                    System.Threading.Tasks.Task.Factory.StartNew(() =>
                    {
                        this.InitAvmAHA();
                    });
                }
                else if (!activated && DriverActivated)
                {
                    System.Threading.Tasks.Task.Factory.StartNew(() =>
                    {
                        this.CleanUp();
                    });
                }
                // Set right after queuing the task. A command arriving before InitAvmAHA finishes
                // therefore passes the DriverActivated check and then depends on the _avm null
                // check.
                DriverActivated = activated;
            }

        }

        private void InitAvmAHA()
        {
            // Builds a new wrapper from the current connection config. The handlers are attached
            // before Init, so events raised during Init are delivered. The outcome is reported on
            // Debug; an exception is both shown on Debug and traced as an error, and the elapsed
            // time is logged like in CleanUp.
            SimpleTrace.Info("Component Init started: " + Name);
            var tickCountAtStart = Environment.TickCount;
            StopRequested = false;
            try
            {
                _avm = new AvmAHAWrapper(_Property_Connection);
                _avm.OnConnectionChaned += _avm_OnConnectionChaned;
                _avm.OnDebug += _avm_OnDebug;
                _avm.OnState += _avm_OnState;
                if (_avm.Init())
                    PrintMessageToDebugSp("Init done.", false, false);
                else
                    PrintMessageToDebugSp("Init failed.", false, false);

            }
            catch (Exception e)
            {
                PrintMessageToDebugSp("Error initializing AvmAHA: " + e.Message, true, false);
            }

            SimpleTrace.Info($"Component Init done: {Name} -> {Environment.TickCount - tickCountAtStart}ms");
        }

        private void _avm_OnState(StatesEventArgs Args)
        {
            // Maps a state report onto the shared properties. Each device is matched to a
            // configured channel by exact identifier, and unknown devices are skipped. Property
            // names are rebuilt from the channel and suffix, and the null-conditional SendValue
            // skips any name that was not registered. Flags are true only for exactly "1"; numeric
            // fields go through GetDoubleVal or GetUintVal, which give null for missing or
            // unparsable text.
            foreach (var device in Args.devices.Device)
            {
                var channel = GetChannel(device);
                if (channel != null)
                {
                    //Common
                    SharedProperties.GetSharedPropertyByInternalName(Sydefen.Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixFwVersion"))?.SendValue(device.Fwversion);
                    SharedProperties.GetSharedPropertyByInternalName(Sydefen.Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixManufacturer"))?.SendValue(device.Manufacturer);
                    SharedProperties.GetSharedPropertyByInternalName(Sydefen.Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixName"))?.SendValue(device.Name);
                    SharedProperties.GetSharedPropertyByInternalName(Sydefen.Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixProductName"))?.SendValue(device.Productname);
                    // Any value other than "1", including null, is sent as false.
                    SharedProperties.GetSharedPropertyByInternalName(Sydefen.Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixPresent"))?.SendValue(device.Present=="1");
                    // Factor 1.0, so the parsed number is sent unscaled as a double, or null when
                    // the text is empty or not a number.
                    SharedProperties.GetSharedPropertyByInternalName(Sydefen.Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixBatteryPercentage"))?.SendValue(GetDoubleVal(device.Battery));
                    SharedProperties.GetSharedPropertyByInternalName(Sydefen.Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixBatteryLow"))?.SendValue(device.Batterylow == "1");
                    //SwitchState
                    if (channel.SupportsFunction(Functions.Switch))
                    {
                        // A section is sent only when the channel supports the function and the
                        // report contains that section; otherwise nothing is sent for it.
                        if (device.Switch != null)
                        {
                            SharedProperties.GetSharedPropertyByInternalName(Sydefen.Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixSwitchState"))?.SendValue(device.Switch.State == "1");
                            SharedProperties.GetSharedPropertyByInternalName(Sydefen.Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixSwitchMode"))?.SendValue(device.Switch.Mode);
                            SharedProperties.GetSharedPropertyByInternalName(Sydefen.Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixSwitchLock"))?.SendValue(device.Switch.Lock == "1");
                            SharedProperties.GetSharedPropertyByInternalName(Sydefen.Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixSwitchDeviceLock"))?.SendValue(device.Switch.Devicelock == "1");
                        }
                    }
                    else if (channel.SupportsFunction(Functions.Simpleonoff))
                    {
                        if (device.Simpleonoff != null)
                        {
                            SharedProperties.GetSharedPropertyByInternalName(Sydefen.Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixSwitchState"))?.SendValue(device.Simpleonoff.State == "1");
                        }
                    }

                    //Colorcontrol
                    if (channel.SupportsFunction(Functions.Colorcontrol))
                    {
                        if (device.Colorcontrol != null)
                        {
                            // Parsed as uint: negative, non-numeric or out-of-range text is sent
                            // as null.
                            SharedProperties.GetSharedPropertyByInternalName(Sydefen.Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixColorLampSupportedModes"))?.SendValue(GetUintVal(device.Colorcontrol.Supported_modes));
                            SharedProperties.GetSharedPropertyByInternalName(Sydefen.Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixColorLampCurrentMode"))?.SendValue(GetUintVal(device.Colorcontrol.Current_mode));
                            SharedProperties.GetSharedPropertyByInternalName(Sydefen.Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixColorLampHue"))?.SendValue(GetUintVal(device.Colorcontrol.Hue));
                            SharedProperties.GetSharedPropertyByInternalName(Sydefen.Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixColorLampSaturation"))?.SendValue(GetUintVal(device.Colorcontrol.Saturation));
                            SharedProperties.GetSharedPropertyByInternalName(Sydefen.Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixColorLampTemperature"))?.SendValue(GetUintVal(device.Colorcontrol.Temperature));
                        }
                    }

                    //Powermeter
                    if (channel.SupportsFunction(Functions.Powermeter))
                    {
                        if (device.Powermeter != null)
                        {
                            // Scaled by 0.001: a raw "1500" is sent as 1.5.
                            SharedProperties.GetSharedPropertyByInternalName(Sydefen.Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixPowermeterEnergy"))?.SendValue( GetDoubleVal( device.Powermeter.Energy,0.001));
                            SharedProperties.GetSharedPropertyByInternalName(Sydefen.Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixPowermeterPower"))?.SendValue(GetDoubleVal( device.Powermeter.Power, 0.001));
                            SharedProperties.GetSharedPropertyByInternalName(Sydefen.Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixPowermeterVoltage"))?.SendValue( GetDoubleVal(device.Powermeter.Voltage,0.001));
                        }
                    }

                    //Levelcontrol
                    if (channel.SupportsFunction(Functions.Levelcontrol))
                    {
                        if (device.Levelcontrol != null)
                        {
                            // Both level values are sent as parsed doubles with factor 1.0.
                            SharedProperties.GetSharedPropertyByInternalName(Sydefen.Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixLevelControlLevel"))?.SendValue( GetDoubleVal(device.Levelcontrol.Level));
                            SharedProperties.GetSharedPropertyByInternalName(Sydefen.Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixLevelControlLevelPercentage"))?.SendValue(GetDoubleVal( device.Levelcontrol.Levelpercentage));
                        }
                    }

                    if (channel.SupportsFunction(Functions.Temperature))
                    {
                        if (device.Temperature != null)
                        {
                            // Scaled by 0.1: a raw "215" is sent as 21.5.
                            SharedProperties.GetSharedPropertyByInternalName(Sydefen.Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixTemperaturesensorTemp"))?.SendValue( GetDoubleVal(device.Temperature.Celsius,0.1));
                            SharedProperties.GetSharedPropertyByInternalName(Sydefen.Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixTemperaturesensorOffset"))?.SendValue( GetDoubleVal(device.Temperature.Offset,0.1));
                        }
                    }

                    if (channel.SupportsFunction(Functions.Hkr))
                    {
                        if (device.Hkr != null)
                        {
                            // Hkr temperatures use steps of 0.5: a raw "42" is sent as 21.0.
                            SharedProperties.GetSharedPropertyByInternalName(Sydefen.Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixHkrAbsenkTemperature"))?.SendValue( GetDoubleVal(device.Hkr.Absenk,0.5));
                            SharedProperties.GetSharedPropertyByInternalName(Sydefen.Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixHkrBoostActive"))?.SendValue( device.Hkr.Boostactive == "1");
                            // GetDateTime yields null for unparsable text, which is then sent as
                            // the end time.
                            SharedProperties.GetSharedPropertyByInternalName(Sydefen.Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixHkrBoostActiveEndtime"))?.SendValue( GetDateTime(device.Hkr.Boostactiveendtime));
                            SharedProperties.GetSharedPropertyByInternalName(Sydefen.Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixHkrDeviceLock"))?.SendValue( device.Hkr.Devicelock == "1");
                            // The error code is passed on as the raw value from the report,
                            // without parsing.
                            SharedProperties.GetSharedPropertyByInternalName(Sydefen.Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixHkrErrorCode"))?.SendValue( device.Hkr.Errorcode);
                            SharedProperties.GetSharedPropertyByInternalName(Sydefen.Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixHkrHolidayActive"))?.SendValue( device.Hkr.Holidayactive == "1");
                            SharedProperties.GetSharedPropertyByInternalName(Sydefen.Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixHkrComfortTemperature"))?.SendValue(GetDoubleVal(device.Hkr.Komfort,0.5));
                            // Without a next-change section, both next-change values are sent as
                            // null rather than left unsent.
                            if (device.Hkr.Nextchange != null)
                            {
                                SharedProperties.GetSharedPropertyByInternalName(Sydefen.Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixHkrNextChangeEndtime"))?.SendValue( GetDateTime(device.Hkr.Nextchange.Endperiod));
                                SharedProperties.GetSharedPropertyByInternalName(Sydefen.Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixHkrNextChangeTemperature"))?.SendValue( GetDoubleVal(device.Hkr.Nextchange.Tchange,0.5));
                            }
                            else
                            {
                                SharedProperties.GetSharedPropertyByInternalName(Sydefen.Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixHkrNextChangeEndtime"))?.SendValue( null);
                                SharedProperties.GetSharedPropertyByInternalName(Sydefen.Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixHkrNextChangeTemperature"))?.SendValue( null);
                            }
                            SharedProperties.GetSharedPropertyByInternalName(Sydefen.Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixHkrSummerActive"))?.SendValue( device.Hkr.Summeractive == "1");
                            SharedProperties.GetSharedPropertyByInternalName(Sydefen.Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixHkrCurrentTemperature"))?.SendValue(GetDoubleVal( device.Hkr.Tist,0.5));
                            SharedProperties.GetSharedPropertyByInternalName(Sydefen.Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixHkrSetTemperature"))?.SendValue(GetDoubleVal( device.Hkr.Tsoll,0.5));
                            SharedProperties.GetSharedPropertyByInternalName(Sydefen.Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixHkrWindowOpenActive"))?.SendValue( device.Hkr.Windowopenactiv == "1");
                            SharedProperties.GetSharedPropertyByInternalName(Sydefen.Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixHkrWindowOpenActiveEndtime"))?.SendValue( GetDateTime(device.Hkr.Windowopenactiveendtime));
                        }
                    }

                    if (channel.SupportsFunction(Functions.Button))
                    {
                        if (device.Humidity != null)
                        {
                            SharedProperties.GetSharedPropertyByInternalName(Sydefen.Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixHumidity"))?.SendValue(GetDoubleVal( device.Humidity.Rel_humidity));
                        }

                        if (device.Button != null)
                        {
                            // Walks the configured subitem count but stops at the number of
                            // buttons in the report; subitems without a reported button receive
                            // nothing. The property index is i + 1, matching the 1-based loop in
                            // InitDynamicProperties.
                            for (int i = 0; i < channel.NumberOfSubitems; i++)
                            {
                                if (device.Button.Count > i)
                                {
                                    var lastPressed = GetDateTime(device.Button[i].Lastpressedtimestamp);
                                    SharedProperties.GetSharedPropertyByInternalName(Sydefen.Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixButtonId", i + 1))?.SendValue( device.Button[i].Id);
                                    SharedProperties.GetSharedPropertyByInternalName(Sydefen.Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixButtonIdentifier", i + 1))?.SendValue( device.Button[i].Identifier);
                                    SharedProperties.GetSharedPropertyByInternalName(Sydefen.Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixButtonName", i + 1))?.SendValue( device.Button[i].Name);
                                    SharedProperties.GetSharedPropertyByInternalName(Sydefen.Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixButtonPressedTimestamp", i + 1))?.SendValue( lastPressed);

                                    // The trigger fires only when a previous timestamp is stored
                                    // and the new one is later. The first report after start only
                                    // stores the timestamp, so a press from before startup does
                                    // not fire. Example: stored 10:00:00 and reported 10:05:00
                                    // sends true and stores 10:05:00; a later report still showing
                                    // 10:05:00 sends nothing.
                                    if (lastPressed.HasValue)
                                    {
                                        var lastStoredTimeStamp = channel.GetLastTimeStamp(i);
                                        if (lastStoredTimeStamp.HasValue)
                                        {
                                            if (lastPressed>lastStoredTimeStamp)
                                            {
                                                SharedProperties.GetSharedPropertyByInternalName(Sydefen.Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixButtonPressedTrigger", i + 1))?.SendValue( true);
                                            }
                                        }
                                        channel.SetLastTimeStamp(i,lastPressed.Value);
                                    }
                                    else
                                    {
                                        // With no timestamp in the report, the current time is
                                        // stored instead, and any later reported press is compared
                                        // against that moment.
                                        channel.SetLastTimeStamp(i,DateTime.Now);
                                    }

                                }
                            }
                        }
                    }
                }
            }
            this._LastStateTimestamp = DateTime.Now;
        }

        private object GetUintVal(string sVal)
        {
            // Returns a boxed uint or null, so SendValue receives null for empty, negative,
            // non-numeric or out-of-range text: "360" gives 360, "-5" gives null.
            if (string.IsNullOrEmpty(sVal))
                return null;
            if (uint.TryParse(sVal, out var result))
            {
                return result;
            }
            return null;
        }
        private DateTime? GetDateTime(string secondsSince1970)
        {
            // Reads the text as seconds since the Unix epoch in UTC and converts the result to the
            // machine's local time. Null or unparsable text gives null; "86400" is one day after
            // the epoch, shown in local time.
            DateTime? dateTime = null;
            long l = 0;
            if (long.TryParse(secondsSince1970, out l))
            {
                dateTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(l);
                dateTime = dateTime.Value.ToLocalTime();
            }
            return dateTime;
        }

        private object GetDoubleVal(string sVal, double factor = 1.0)
        {
            // double.TryParse without a format provider uses the current culture. The parsed value
            // is multiplied by factor and returned boxed, or null for empty or unparsable text:
            // "215" with factor 0.1 gives 21.5.
            if (string.IsNullOrEmpty(sVal))
                return null;
            if (double.TryParse(sVal, out var result))
            {
                return result * factor;
            }
            return null;
        }

        private Channel GetChannel(Device device)
        {
            // Exact, case-sensitive string match on the identifier. The first matching channel in
            // enumeration order is returned, and null when none matches.
            foreach (var channel in _Property_Channels.Values)
            {
                if (channel.AvmIdentifier.Equals(device.Identifier))
                    return channel;
            }

            return null;
        }

        private void _avm_OnDebug(DebugEventArgs Args)
        {
            // Non-verbose wrapper messages are always shown and also traced as errors; verbose
            // ones are shown only while Verbose is true and are never traced.
            PrintMessageToDebugSp(Args.message, !Args.verbose,Args.verbose);
        }

        private void _avm_OnConnectionChaned(ConnectionChanedEventArgs Args)
        {
            // Logs the change on Debug as a non-verbose message, then forwards the new state to
            // the ConnectionState output.
            PrintMessageToDebugSp("Connection changed: " + Args.connected.ToString(), false, false);
            this._spOutConnectionState?.SendValue(Args.connected);
        }

        public override bool ShowInDataPointListWindow()
        {
            return true;
        }

        public override ConnectionComponentInfo GetConnectionDatapoints(Lazy<SharedPropertyInfoList> lst)
        {
            // Delegates entirely to ConnectionComponentInfoCreator, passing this component and the
            // lazily built list.
            return ConnectionComponentInfoCreator.Create(this, lst);
        }

        private void UpdateData()
        {


        }

        private void PrintMessageToDebugSp(string message, bool traceLog, bool verboseOnly)
        {
            // A verboseOnly message passes only while Verbose is true. traceLog additionally
            // writes the message to SimpleTrace as an error with an AvmAHA prefix; a message that
            // is filtered out is neither sent nor traced.
            if (!verboseOnly || Verbose)
            {
                string message2 = message;
                if (_spOutDebug!=null)
                {
                    _spOutDebug.SendValue(message2);
                }

                if (traceLog)
                {
                    SimpleTrace.Error("AvmAHA: " + message);
                }
            }
        }

        private void RuntimeValuesStore()
        {
  
        }

        private void RuntimeValuesLoad()
        {
   
        }

        private void FillChannelMap()
        {
          
        }
    }
}
