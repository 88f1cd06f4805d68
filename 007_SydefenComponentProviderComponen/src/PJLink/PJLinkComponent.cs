/*
 * Connects a projector to the host's shared-property data flow through a PJLinkWrapper, turning
 * incoming shared-property values into PJLink commands and device replies into output values.
 * InitStaticProperties registers the configuration and base shared properties;
 * InitDynamicProperties and TriggerClass2 add or remove the Class 2 set, and AfterLoad realigns
 * those handles' SPIDs. Once all components are on, InitPJLink builds the wrapper on a background
 * task; its OnConnection, OnState and OnDebug events drive the Handle* parsers, which publish to
 * output shared properties. Command inputs go through SPHandler_Command, which builds a class,
 * command and parameter and sends them on a task. The wrapper reference, DriverActivated, Verbose
 * and reachable are shared between host callbacks, wrapper events and these tasks, and CleanUp
 * closes and drops the wrapper on turn-off, dispose, simulation-off or driver-off.
 */
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.ComponentUtils.PJLink;
using Sydefen.Definitions;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.LogicRule;
using Sydefen.Resources;
using Sydefen.Utils;
using Sydefen.Utils.Conversion;
using System;
using System.Collections.Concurrent;
using System.Xml.Serialization;
using System.Threading.Tasks;
using System.Security.AccessControl;

namespace Sydefen.ComponentProvider.Components.PJLink
{
    /// <summary>
    /// The host calls the overridden lifecycle methods below; configuration lives in named
    /// properties read through GetValue/SetValue, while runtime data flows through the
    /// SharedProperty handles declared next.
    /// </summary>
    public class PJLinkComponent : SydefenComponent
    {
        private bool? _lastResult;



        /// <summary>
        /// Null until InitPJLink assigns it and again after a CleanUp whose Close did not throw;
        /// the command, cyclic-request and state-update paths check it for null, while
        /// GetStaticInfo uses it unchecked and is called only from the OnConnection handler.
        /// </summary>
        PJLinkWrapper _PJLink;
        /// <summary>
        /// Set only from the DebugVerbose shared property; when false, PrintMessageToDebugSp drops
        /// every message flagged verboseOnly, including wrapper debug output marked verbose.
        /// </summary>
        bool Verbose = false;

        /// <summary>
        /// Handles named _spIn* are registered with a handler that runs when a value arrives;
        /// _spOut* handles are only written by this class through SendValue.
        /// </summary>
        SharedProperty _spOutDebug;
        SharedProperty _spInVerbose;
        SharedProperty _spInOutDriverOnOff;
        SharedProperty _spInOutCyclicRequest;
        SharedProperty _spInUpdateStates;
        SharedProperty _spOutReachable;
        SharedProperty _spOutStateRecviver;
        /// <summary>
        /// Every command input is routed to SPHandler_Command, which tells them apart by
        /// shared-property name; the internal-input, volume and freeze inputs exist only while
        /// Class2 is on.
        /// </summary>
        SharedProperty _spInCommandPower;
        SharedProperty _spInCommandInputRgb;
        SharedProperty _spInCommandInputVideo;
        SharedProperty _spInCommandInputDigital;
        SharedProperty _spInCommandInputStorage;
        SharedProperty _spInCommandInputNetwork;
        SharedProperty _spInCommandInputInternal;
        SharedProperty _spInCommandMuteVideo;
        SharedProperty _spInCommandMuteAudio;
        SharedProperty _spInCommandMuteVideoAndAudio;
        SharedProperty _spInCommandIncrementVolume;
        SharedProperty _spInCommandDecrementVolume;
        SharedProperty _spInCommandFreeze;

        /// <summary>
        /// Filled by the Handle* parsers and GetStaticInfo; the Class 2 outputs (internal input,
        /// input resolution, filter hours, serial, version, recommended resolution) stay null
        /// unless InitDynamicProperties or TriggerClass2 created them.
        /// </summary>
        SharedProperty _spOutStatePower;
        SharedProperty _spOutStatePowerWarmUp;
        SharedProperty _spOutStatePowerCoolDown;
        SharedProperty _spOutStateInputRgb;
        SharedProperty _spOutStateInputVideo;
        SharedProperty _spOutStateInputDigital;
        SharedProperty _spOutStateInputStorage;
        SharedProperty _spOutStateInputNetwork;
        SharedProperty _spOutStateInputInternal;
        SharedProperty _spOutStateMuteVideo;
        SharedProperty _spOutStateMuteAudio;
        SharedProperty _spOutStateErrorFan;
        SharedProperty _spOutStateErrorLamp;
        SharedProperty _spOutStateErrorTemperature;
        SharedProperty _spOutStateErrorCoverOpen;
        SharedProperty _spOutStateErrorFilter;
        SharedProperty _spOutStateErrorOther;
        SharedProperty _spOutStateInputResolutionHorizontal;
        SharedProperty _spOutStateInputResolutionVertical;
        SharedProperty _spOutStateFilterHours;
        SharedProperty _spOutStateClass;
        SharedProperty _spOutStateName;
        SharedProperty _spOutStateManufacturer;
        SharedProperty _spOutStateProduct;
        SharedProperty _spOutStateInfo;
        SharedProperty _spOutStateSerial;
        SharedProperty _spOutStateVersion;
        SharedProperty _spOutStateRecommendedResolutionHorizontal;
        SharedProperty _spOutStateRecommendedResolutionVertical;
        /// <summary>
        /// Number of lamp slots; InitStaticProperties creates one hours output and one on/off
        /// output per slot, and HandleLampState writes lamp pair i into slot i.
        /// </summary>
        const int MaxNumberOfLamps = 8;
        /// <summary>
        /// Index i holds the output named "StateLampHours " + i, so slot 0 is the first lamp pair
        /// in a LAMP reply.
        /// </summary>
        SharedProperty[] _spOutStateLamp1Hours = new SharedProperty[MaxNumberOfLamps];
        SharedProperty[] _spOutStateLamp1On = new SharedProperty[MaxNumberOfLamps];

        /// <summary>
        /// Latched to true on the first OnConnection that reports the device reachable, which
        /// triggers the one-time static-info and state fetch; nothing in this class sets it back to
        /// false.
        /// </summary>
        bool reachable = false;
        /// <summary>
        /// Mirrors the DriverOnOff property: overwritten from it in AfterLoad and TurnOn, and
        /// compared against incoming values in SPHandler_DriverOnOff to detect on/off edges.
        /// </summary>
        bool DriverActivated = true;
        /// <summary>
        /// Holds the last boolean received on SpCyclicRequest; its starting value is published once
        /// all components are turned on.
        /// </summary>
        bool CyclicRequest = true;

        public PJLinkComponent() : base()
        {

        }

        #region Public Properties

        /// <summary>
        /// Each wrapper property reads and writes the component property registered under the same
        /// name in InitStaticProperties; the casts require the stored value to have the registered
        /// type.
        /// </summary>
        public bool _Property_DriverOnOff
        {
            get { return (bool)GetValue("DriverOnOff"); }
            set { SetValue("DriverOnOff", value); }
        }

        /// <summary>
        /// Read only when InitPJLink builds the wrapper, so a change takes effect on the next
        /// driver start, not on a running connection.
        /// </summary>
        public string _Property_DeviceIp
        {
            get { return (string)GetValue("DeviceIp"); }
            set { SetValue("DeviceIp", value); }
        }

        public string _Property_LocalIp
        {
            get { return (string)GetValue("LocalIp"); }
            set { SetValue("LocalIp", value); }
        }

        /// <summary>
        /// Kept AES-encrypted in the property store through Crypto; the getter decrypts on every
        /// read, and InitPJLink hands the decrypted text to the wrapper constructor.
        /// </summary>
        public string _Property_Password
        {
            get { return Crypto.DecryptStringAES((string)GetValue("Password"), "<password-encryption-key>"); }
            set { SetValue("Password", Crypto.EncryptStringAES(value, "<password-encryption-key>")); }
        }

        public bool _Property_EnableUdpReceiver
        {
            get { return (bool)GetValue("EnableUdpReceiver"); }
            set { SetValue("EnableUdpReceiver", value); }
        }

        /// <summary>
        /// Used only as the cyclic setting passed to the wrapper's Init; the CyclicRequest field,
        /// fed by the shared property, is what SPHandler_CyclicRequest forwards afterwards.
        /// </summary>
        public bool _Property_CyclicRequest
        {
            get { return (bool)GetValue("CyclicRequest"); }
            set { SetValue("CyclicRequest", value); }
        }

        /// <summary>
        /// Passed to the wrapper both at Init and on each EnableCyclicRequest call;
        /// TriggerCyclicStatusCheckInterval converts through Int16, so values outside -32768..32767
        /// are rejected.
        /// </summary>
        public int _Property_CyclicStatusCheckInterval
        {
            get { return (int)GetValue("CyclicStatusCheckInterval"); }
            set { SetValue("CyclicStatusCheckInterval", value); }
        }

        /// <summary>
        /// Decides which Class 2 shared properties exist, whether input commands go out as class
        /// two, and whether GetStaticInfo runs the extra serial, version and resolution queries.
        /// </summary>
        public bool _Property_Class2
        {
            get { return (bool)GetValue("Class2"); }
            set { SetValue("Class2", value); }
        }

        /// <summary>
        /// Forwarded once to the wrapper constructor; like the addresses, changing it has no effect
        /// until the wrapper is rebuilt.
        /// </summary>
        public bool _Property_CloseConnection
        {
            get { return (bool)GetValue("CloseConnection"); }
            set { SetValue("CloseConnection", value); }
        }

        #endregion

        /// <summary>
        /// Registers the configuration properties with their defaults and the shared properties
        /// that exist in every mode; the Class 2 set is added separately by InitDynamicProperties.
        /// </summary>
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();

            AddProperty("DeviceIp", typeof(string), 0, "0.0.0.0");
            AddProperty("LocalIp", typeof(string), 0, "0.0.0.0");
            AddProperty("CloseConnection", typeof(bool), 0, true);
            AddProperty("Password", typeof(string), 0, "");
            AddProperty("Class2", typeof(bool), 0, false);
            AddProperty("DriverOnOff", typeof(bool), 0, false);
            AddProperty("EnableUdpReceiver", typeof(bool), 0, true);
            AddProperty("CyclicRequest", typeof(bool), 0, true);
            AddProperty("CyclicStatusCheckInterval", typeof(int), 0, 10);


            // Both in-out flags accept a plain bool or DataPointBooleanValue; the component
            // publishes its own values to them in SendValuesAfterAllComponentsAreTurnedOn.
            _spInOutDriverOnOff = SharedProperties.AddSharedProperty(GetID, "Sp_DriverOnOff", typeof(DataPointBooleanValue), new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_DriverOnOff, null, true, false);
            _spInOutCyclicRequest = SharedProperties.AddSharedProperty(GetID, "SpCyclicRequest", typeof(DataPointBooleanValue), new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_CyclicRequest, null, true, false);
            // Receives every message that passes the verbose filter in PrintMessageToDebugSp.
            _spOutDebug = SharedProperties.AddSharedProperty(GetID, "Debug", typeof(string));
            _spInVerbose = SharedProperties.AddSharedProperty(GetID, "DebugVerbose", new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_DebugVerbose, null, true, false);
            // Both connection outputs are set to null (unknown) at start-up and on driver-off,
            // then to the wrapper's reported values in _PJLink_OnConnection.
            _spOutReachable = SharedProperties.AddSharedProperty(GetID, "Reachable", typeof(bool));
            _spOutStateRecviver = SharedProperties.AddSharedProperty(GetID, "StateRecviver", typeof(bool));

            // Any value type is accepted and the value itself is ignored; each arrival only
            // schedules GetAllStates.
            _spInUpdateStates = SharedProperties.AddSharedProperty(GetID, "UpdateStates", new Type[] { typeof(object) }, SPHandler_UpdateStates, null, true, false);

            _spInCommandPower = SharedProperties.AddSharedProperty(GetID, "CommandPower", new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_Command, null, true, false);
            // Input selectors take the port as an int; SPHandler_Command turns numbers into
            // decimal text and prefixes the input-type digit.
            _spInCommandInputRgb = SharedProperties.AddSharedProperty(GetID, "CommandInputRgb", new Type[] { typeof(int) }, SPHandler_Command, null, true, false);
            _spInCommandInputVideo = SharedProperties.AddSharedProperty(GetID, "CommandInputVideo", new Type[] { typeof(int) }, SPHandler_Command, null, true, false);
            _spInCommandInputDigital = SharedProperties.AddSharedProperty(GetID, "CommandInputDigital", new Type[] { typeof(int) }, SPHandler_Command, null, true, false);
            _spInCommandInputStorage = SharedProperties.AddSharedProperty(GetID, "CommandInputStorage", new Type[] { typeof(int) }, SPHandler_Command, null, true, false);
            _spInCommandInputNetwork = SharedProperties.AddSharedProperty(GetID, "CommandInputNetwork", new Type[] { typeof(int) }, SPHandler_Command, null, true, false);
            _spInCommandMuteVideo = SharedProperties.AddSharedProperty(GetID, "CommandMuteVideo", new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_Command, null, true, false);
            _spInCommandMuteAudio = SharedProperties.AddSharedProperty(GetID, "CommandMuteAudio", new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_Command, null, true, false);
            _spInCommandMuteVideoAndAudio = SharedProperties.AddSharedProperty(GetID, "CommandMuteVideoAndAudio", new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_Command, null, true, false);

            _spOutStatePower = SharedProperties.AddSharedProperty(GetID, "StatePower", typeof(bool));
            _spOutStatePowerCoolDown = SharedProperties.AddSharedProperty(GetID, "StatePowerCoolDown", typeof(bool));
            _spOutStatePowerWarmUp = SharedProperties.AddSharedProperty(GetID, "StatePowerWarmUp", typeof(bool));
            _spOutStateInputRgb = SharedProperties.AddSharedProperty(GetID, "StateInputRgb", typeof(int));
            _spOutStateInputDigital = SharedProperties.AddSharedProperty(GetID, "StateInputDigital", typeof(int));
            _spOutStateInputVideo = SharedProperties.AddSharedProperty(GetID, "StateInputVideo", typeof(int));
            _spOutStateInputStorage = SharedProperties.AddSharedProperty(GetID, "StateInputStorage", typeof(int));
            _spOutStateInputNetwork = SharedProperties.AddSharedProperty(GetID, "StateInputNetwork", typeof(int));
            _spOutStateMuteVideo = SharedProperties.AddSharedProperty(GetID, "StateMuteVideo", typeof(bool));
            _spOutStateMuteAudio = SharedProperties.AddSharedProperty(GetID, "StateMuteAudio", typeof(bool));
            // Each error output carries one digit of the six-character ERST reply parsed by
            // HandleErrorState.
            _spOutStateErrorFan = SharedProperties.AddSharedProperty(GetID, "StateErrorFan", typeof(int));
            _spOutStateErrorLamp = SharedProperties.AddSharedProperty(GetID, "StateErrorLamp", typeof(int));
            _spOutStateErrorTemperature = SharedProperties.AddSharedProperty(GetID, "StateErrorTemperature", typeof(int));
            _spOutStateErrorCoverOpen = SharedProperties.AddSharedProperty(GetID, "StateErrorCover", typeof(int));
            _spOutStateErrorFilter = SharedProperties.AddSharedProperty(GetID, "StateErrorFilter", typeof(int));
            _spOutStateErrorOther = SharedProperties.AddSharedProperty(GetID, "StateErrorOther", typeof(int));
            _spOutStateClass = SharedProperties.AddSharedProperty(GetID, "StateClass", typeof(int));
            _spOutStateName = SharedProperties.AddSharedProperty(GetID, "StateName", typeof(string));
            _spOutStateManufacturer = SharedProperties.AddSharedProperty(GetID, "StateManufacturer", typeof(string));
            _spOutStateProduct = SharedProperties.AddSharedProperty(GetID, "StateProduct", typeof(string));
            _spOutStateInfo = SharedProperties.AddSharedProperty(GetID, "StateInfo", typeof(string));

            // Creates eight hours/on pairs named with a space and a zero-based index, for example
            // "StateLampHours 0" through "StateLampHours 7"; GetAdditionalInfo relies on these two
            // prefixes.
            for (int i = 0; i < MaxNumberOfLamps; i++)
            {
                _spOutStateLamp1Hours[i] = SharedProperties.AddSharedProperty(GetID, "StateLampHours " + i, typeof(int));
                _spOutStateLamp1On[i] = SharedProperties.AddSharedProperty(GetID, "StateLamp " + i, typeof(bool));
            }
        }

        /// <summary>
        /// Sets both connection outputs to null before any connection attempt, starts the wrapper
        /// only if the driver is on, then publishes the cyclic and driver flags.
        /// </summary>
        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            base.SendValuesAfterAllComponentsAreTurnedOn();

            _spOutStateRecviver.SendValue(null);
            _spOutReachable.SendValue(null);

            if (DriverActivated)
            {
                // Runs on the thread pool, so InitPJLink may still be building the wrapper while
                // the two SendValue calls below run.
                Task.Factory.StartNew(() => { InitPJLink(); });
            }

            // If this publish reaches SPHandler_CyclicRequest while the wrapper is still null,
            // only the field is updated; InitPJLink passes _Property_CyclicRequest to the wrapper
            // itself.
            _spInOutCyclicRequest.SendValue(CyclicRequest);
            // With DriverActivated already true, SPHandler_DriverOnOff sees no off-to-on edge
            // here, so a second InitPJLink is not started on top of the one above.
            _spInOutDriverOnOff.SendValue(new DataPointBooleanValue(DriverActivated)); // Self trigger: Starts timer and updates state
        }

        /// <summary>
        /// Localizes the display names of the lamp outputs by replacing the name prefix with
        /// resource text and keeping the index suffix, then copies the result onto the shared
        /// property.
        /// </summary>
        public override void GetAdditionalInfo(string spName, SharedPropertyInfo spinf)
        {
            if (string.IsNullOrEmpty(spName) || spinf == null)
            {
                return;
            }

            // Looked up before the try block; stays null for names that are not registered, in
            // which case only spinf is changed.
            var sp = SharedProperties.GetSharedPropertyByInternalName(spName);

            try
            {
                // The longer prefix is tested first because "StateLamp" is contained in
                // "StateLampHours"; reversed, "StateLampHours 3" would become the lamp text
                // followed by "Hours 3".
                if (spName.Contains("StateLampHours"))
                {
                    spinf.DisplayName = spName.Replace("StateLampHours", PDRes.GetString("PJLink.StateLampHours"));
                }

                else if (spName.Contains("StateLamp"))
                {
                    spinf.DisplayName = spName.Replace("StateLamp", PDRes.GetString("PJLink.StateLamp"));
                }
            }
            catch (Exception)
            {
            }

            // Copied only when a non-empty name resulted, so a failed resource lookup leaves the
            // shared property's current display name in place.
            if (sp != null && !string.IsNullOrEmpty(spinf.DisplayName))
            {
                sp.DisplayName = spinf.DisplayName;
            }
        }

        /// <summary>
        /// Cuts the name at its last underscore, appends "#" and the resource text for
        /// resKeySuffix; for "Temp_1_" the last underscore is at index 6, giving "Temp_1#" plus the
        /// suffix text.
        /// </summary>
        static string TranslateDynSpName(string spName, string resKeyMidFix, string resKeySuffix)
        {
            string neueBezeichnung;

            try
            {
                // Beispiel 1: Temp_1_
                // letztes "_" finden
                int index = spName.LastIndexOf("_", StringComparison.Ordinal);
                // alles bis Letzte _ rauslesen und danach das # setzen
                neueBezeichnung = spName.Substring(0, index) + "#";
                // Suffix anfügen
                neueBezeichnung += PDRes.GetString(resKeySuffix);
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                // A name without an underscore makes LastIndexOf return -1, Substring throws, and
                // the original name is returned unchanged.
                neueBezeichnung = spName;
            }

            return neueBezeichnung;
        }

        /// <summary>
        /// Cleanup is scheduled on a background task and base.SimulationOff runs without waiting
        /// for it.
        /// </summary>
        public override void SimulationOff()
        {
            Task.Factory.StartNew(() => { CleanUp(); });

            base.SimulationOff();
        }

        /// <summary>
        /// Closes the wrapper and drops the reference, logging how long it took in milliseconds;
        /// CleanUp is always started on a separate task.
        /// </summary>
        private void CleanUp()
        {
            SimpleTrace.Info("Component CleanUp started: " + Name);
            int start = Environment.TickCount;
            try
            {
                _PJLink?.Close();
                // Reached only when Close did not throw, so after a failing Close the old wrapper
                // reference is kept.
                _PJLink = null;
            }
            catch (Exception e)
            {
                SimpleTrace.Info("Component CleanUp Exception: " + Name + " -> " + e.Message);
            }
            SimpleTrace.Info(string.Format("Component CleanUp done: {0} -> {1}ms", Name, Environment.TickCount - start));

            PrintMessageToDebugSp("Clean up done.");
        }

        #region Dynamic Properties

        /// <summary>
        /// Creates the Class 2 shared properties when Class2 is set at load; the internal names
        /// must match those in TriggerClass2, AfterLoad and the name tests in SPHandler_Command
        /// exactly.
        /// </summary>
        public override void InitDynamicProperties()
        {
            base.InitDynamicProperties();

            if (_Property_Class2)
            {
                _spInCommandInputInternal = SharedProperties.AddSharedProperty(GetID, "CommandInputInternal", new Type[] { typeof(int) }, SPHandler_Command, null, true, false);
                _spInCommandDecrementVolume = SharedProperties.AddSharedProperty(GetID, "CommandDecrementVolume", new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_Command, null, true, false);
                _spInCommandIncrementVolume = SharedProperties.AddSharedProperty(GetID, "CommandIncrementVolume", new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_Command, null, true, false);
                // The name "CommandCommandFreeze" is compared literally in SPHandler_Command and
                // AfterLoad.
                _spInCommandFreeze = SharedProperties.AddSharedProperty(GetID, "CommandCommandFreeze", new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_Command, null, true, false);
                _spOutStateInputInternal = SharedProperties.AddSharedProperty(GetID, "StateInputInternal", typeof(int));
                _spOutStateInputResolutionHorizontal = SharedProperties.AddSharedProperty(GetID, "StateInputResolutionHorizontal", typeof(int));
                _spOutStateInputResolutionVertical = SharedProperties.AddSharedProperty(GetID, "StateInputResolutionVertical", typeof(int));
                _spOutStateFilterHours = SharedProperties.AddSharedProperty(GetID, "StateFilterHours", typeof(int));
                _spOutStateSerial = SharedProperties.AddSharedProperty(GetID, "StateSerial", typeof(string));
                _spOutStateVersion = SharedProperties.AddSharedProperty(GetID, "StateVersion", typeof(string));
                _spOutStateRecommendedResolutionHorizontal = SharedProperties.AddSharedProperty(GetID, "StateRecommendedResolutionHorizontal", typeof(int));
                _spOutStateRecommendedResolutionVertical = SharedProperties.AddSharedProperty(GetID, "StateRecommendedResolutionVertical", typeof(int));
            }
        }

        /// <summary>
        /// Loads the driver flag, then, for each Class 2 shared property found by internal name,
        /// copies its SPID onto the matching field so the handle and the registered property carry
        /// the same ID.
        /// </summary>
        public override void AfterLoad()
        {
            base.AfterLoad();

            DriverActivated = _Property_DriverOnOff;

            RuntimeValuesLoad();

            // A lookup that finds a property assumes the field was created earlier by
            // InitDynamicProperties; when Class2 is off nothing is found and the field is left
            // alone.
            var sp = SharedProperties.GetSharedPropertyByInternalName("CommandInputInternal");
            if (sp != null)
                _spInCommandInputInternal.SPID = sp.SPID;

            sp = SharedProperties.GetSharedPropertyByInternalName("CommandDecrementVolume");
            if (sp != null)
                _spInCommandDecrementVolume.SPID = sp.SPID;

            sp = SharedProperties.GetSharedPropertyByInternalName("CommandIncrementVolume");
            if (sp != null)
                _spInCommandIncrementVolume.SPID = sp.SPID;

            sp = SharedProperties.GetSharedPropertyByInternalName("CommandCommandFreeze");
            if (sp != null)
                _spInCommandFreeze.SPID = sp.SPID;

            sp = SharedProperties.GetSharedPropertyByInternalName("StateInputInternal");
            if (sp != null)
                _spOutStateInputInternal.SPID = sp.SPID;

            sp = SharedProperties.GetSharedPropertyByInternalName("StateInputResolutionHorizontal");
            if (sp != null)
                _spOutStateInputResolutionHorizontal.SPID = sp.SPID;

            sp = SharedProperties.GetSharedPropertyByInternalName("StateInputResolutionVertical");
            if (sp != null)
                _spOutStateInputResolutionVertical.SPID = sp.SPID;

            sp = SharedProperties.GetSharedPropertyByInternalName("StateFilterHours");
            if (sp != null)
                _spOutStateFilterHours.SPID = sp.SPID;

            sp = SharedProperties.GetSharedPropertyByInternalName("StateSerial");
            if (sp != null)
                _spOutStateSerial.SPID = sp.SPID;

            sp = SharedProperties.GetSharedPropertyByInternalName("StateVersion");
            if (sp != null)
                _spOutStateVersion.SPID = sp.SPID;

            sp = SharedProperties.GetSharedPropertyByInternalName("StateRecommendedResolutionHorizontal");
            if (sp != null)
                _spOutStateRecommendedResolutionHorizontal.SPID = sp.SPID;

            sp = SharedProperties.GetSharedPropertyByInternalName("StateRecommendedResolutionVertical");
            if (sp != null)
                _spOutStateRecommendedResolutionVertical.SPID = sp.SPID;

        }

        #endregion

        #region Event


        /// <summary>
        /// Cleanup is fire-and-forget, so base.Dispose can finish before the wrapper is closed.
        /// </summary>
        public override void Dispose()
        {
            Task.Factory.StartNew(() => { CleanUp(); });

            base.Dispose();
        }

        /// <summary>
        /// Only re-reads the driver flag; the connection itself is started from
        /// SendValuesAfterAllComponentsAreTurnedOn.
        /// </summary>
        public override void TurnOn()
        {
            base.TurnOn();

            DriverActivated = _Property_DriverOnOff;
        }

        /// <summary>
        /// Closes the wrapper on a background task while the base turn-off proceeds.
        /// </summary>
        public override void TurnOff()
        {
            Task.Factory.StartNew(() => { CleanUp(); });

            base.TurnOff();
        }

        #region Trigger Handling

        /// <summary>
        /// Offers the property to the base class first and dispatches by name only if the base did
        /// not handle it; names matched by no branch return false with errorMessage as the base
        /// left it.
        /// </summary>
        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            bool bErg = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);

            if (!bErg)
            {
                if (sInternalPropertyName == "DriverOnOff")
                    bErg = TriggerDriverOnOff(value, ref errorMessage);
                else if (sInternalPropertyName == "DeviceIp")
                    bErg = TriggerDeviceIp(value, ref errorMessage);
                else if (sInternalPropertyName == "LocalIp")
                    bErg = TriggerLocalIp(value, ref errorMessage);
                else if (sInternalPropertyName == "Class2")
                    bErg = TriggerClass2(value, ref errorMessage);
                else if (sInternalPropertyName == "Password")
                    bErg = TriggerPassword(value, ref errorMessage);
                else if (sInternalPropertyName == "CyclicRequest")
                    bErg = TriggerCyclicRequest(value, ref errorMessage);
                else if (sInternalPropertyName == "EnableUdpReceiver")
                    bErg = TriggerEnableUdpReceiver(value, ref errorMessage);
                else if (sInternalPropertyName == "CyclicStatusCheckInterval")
                    bErg = TriggerCyclicStatusCheckInterval(value, ref errorMessage);
                else if (sInternalPropertyName == "CloseConnection")
                    bErg = TriggerCloseConnection(value, ref errorMessage);
            }

            return bErg;
        }

        /// <summary>
        /// Convert.ToBoolean accepts bool, numbers (non-zero is true) and "True"/"False" text;
        /// other text throws FormatException, which becomes the error message and a false result.
        /// </summary>
        bool TriggerCloseConnection(object Value, ref string ErrorMessage)
        {
            bool bErg = false;

            try
            {
                _Property_CloseConnection = Convert.ToBoolean(Value);
                bErg = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }

            return bErg;
        }

        /// <summary>
        /// Convert.ToInt16 throws OverflowException outside -32768..32767, so such values are
        /// refused even though the property is an int.
        /// </summary>
        bool TriggerCyclicStatusCheckInterval(object Value, ref string ErrorMessage)
        {
            bool bErg = false;

            try
            {
                _Property_CyclicStatusCheckInterval = Convert.ToInt16(Value);
                bErg = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }

            return bErg;
        }

        /// <summary>
        /// Stores the configured cyclic flag only; a running wrapper is changed through the
        /// SpCyclicRequest shared property, not here.
        /// </summary>
        bool TriggerCyclicRequest(object Value, ref string ErrorMessage)
        {
            bool bErg = false;

            try
            {
                _Property_CyclicRequest = Convert.ToBoolean(Value);
                bErg = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }

            return bErg;
        }

        /// <summary>
        /// Used only as the first argument of the wrapper's Init, so it applies from the next
        /// driver start.
        /// </summary>
        bool TriggerEnableUdpReceiver(object Value, ref string ErrorMessage)
        {
            bool bErg = false;

            try
            {
                _Property_EnableUdpReceiver = Convert.ToBoolean(Value);
                bErg = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }

            return bErg;
        }

        /// <summary>
        /// The value passes through the encrypting property setter; the running wrapper keeps the
        /// password it was built with.
        /// </summary>
        bool TriggerPassword(object Value, ref string ErrorMessage)
        {
            bool bErg = false;

            try
            {
                _Property_Password = Convert.ToString(Value);
                bErg = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }

            return bErg;
        }

        /// <summary>
        /// Adds the twelve Class 2 shared properties when switched on and removes the same twelve
        /// by internal name when switched off; an exception midway leaves the set partly changed
        /// and returns false.
        /// </summary>
        bool TriggerClass2(object Value, ref string ErrorMessage)
        {
            bool bErg = false;

            try
            {
                _Property_Class2 = Convert.ToBoolean(Value);
                if (_Property_Class2)
                {
                    _spInCommandInputInternal = SharedProperties.AddSharedProperty(GetID, "CommandInputInternal", new Type[] { typeof(int) }, SPHandler_Command, null, true, false);
                    _spInCommandDecrementVolume = SharedProperties.AddSharedProperty(GetID, "CommandDecrementVolume", new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_Command, null, true, false);
                    _spInCommandIncrementVolume = SharedProperties.AddSharedProperty(GetID, "CommandIncrementVolume", new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_Command, null, true, false);
                    _spInCommandFreeze = SharedProperties.AddSharedProperty(GetID, "CommandCommandFreeze", new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_Command, null, true, false);
                    _spOutStateInputInternal = SharedProperties.AddSharedProperty(GetID, "StateInputInternal", typeof(int));
                    _spOutStateInputResolutionHorizontal = SharedProperties.AddSharedProperty(GetID, "StateInputResolutionHorizontal", typeof(int));
                    _spOutStateInputResolutionVertical = SharedProperties.AddSharedProperty(GetID, "StateInputResolutionVertical", typeof(int));
                    _spOutStateFilterHours = SharedProperties.AddSharedProperty(GetID, "StateFilterHours", typeof(int));
                    _spOutStateSerial = SharedProperties.AddSharedProperty(GetID, "StateSerial", typeof(string));
                    _spOutStateVersion = SharedProperties.AddSharedProperty(GetID, "StateVersion", typeof(string));
                    _spOutStateRecommendedResolutionHorizontal = SharedProperties.AddSharedProperty(GetID, "StateRecommendedResolutionHorizontal", typeof(int));
                    _spOutStateRecommendedResolutionVertical = SharedProperties.AddSharedProperty(GetID, "StateRecommendedResolutionVertical", typeof(int));
                }
                else
                {
                    SharedProperties.RemoveSharedProperty(SharedProperties.GetSharedPropertyByInternalName("CommandInputInternal"));
                    SharedProperties.RemoveSharedProperty(SharedProperties.GetSharedPropertyByInternalName("CommandDecrementVolume"));
                    SharedProperties.RemoveSharedProperty(SharedProperties.GetSharedPropertyByInternalName("CommandIncrementVolume"));
                    SharedProperties.RemoveSharedProperty(SharedProperties.GetSharedPropertyByInternalName("CommandCommandFreeze"));
                    SharedProperties.RemoveSharedProperty(SharedProperties.GetSharedPropertyByInternalName("StateInputInternal"));
                    SharedProperties.RemoveSharedProperty(SharedProperties.GetSharedPropertyByInternalName("StateInputResolutionHorizontal"));
                    SharedProperties.RemoveSharedProperty(SharedProperties.GetSharedPropertyByInternalName("StateInputResolutionVertical"));
                    SharedProperties.RemoveSharedProperty(SharedProperties.GetSharedPropertyByInternalName("StateFilterHours"));
                    SharedProperties.RemoveSharedProperty(SharedProperties.GetSharedPropertyByInternalName("StateSerial"));
                    SharedProperties.RemoveSharedProperty(SharedProperties.GetSharedPropertyByInternalName("StateVersion"));
                    SharedProperties.RemoveSharedProperty(SharedProperties.GetSharedPropertyByInternalName("StateRecommendedResolutionHorizontal"));
                    SharedProperties.RemoveSharedProperty(SharedProperties.GetSharedPropertyByInternalName("StateRecommendedResolutionVertical"));
                }
                bErg = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }

            return bErg;
        }

        /// <summary>
        /// No address validation happens here; the text is used as-is when InitPJLink next
        /// constructs the wrapper.
        /// </summary>
        bool TriggerDeviceIp(object Value, ref string ErrorMessage)
        {
            bool bErg = false;

            try
            {
                _Property_DeviceIp = Convert.ToString(Value);
                bErg = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }

            return bErg;
        }

        bool TriggerLocalIp(object Value, ref string ErrorMessage)
        {
            bool bErg = false;

            try
            {
                _Property_LocalIp = Convert.ToString(Value);
                bErg = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }

            return bErg;
        }

        /// <summary>
        /// Only the stored property changes; the running driver follows DriverOnOff through the
        /// shared property handler or the next AfterLoad or TurnOn.
        /// </summary>
        bool TriggerDriverOnOff(object Value, ref string ErrorMessage)
        {
            bool bErg = false;

            try
            {
                _Property_DriverOnOff = Convert.ToBoolean(Value);
                bErg = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }

            return bErg;
        }

        #endregion

        #region Communication Handling

        /// <summary>
        /// Non-boolean values are ignored and Verbose keeps its previous value.
        /// </summary>
        void SPHandler_DebugVerbose(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
                Verbose = SydefenValueConverter.ConvertToBooleanDotNetType(value);
        }

        /// <summary>
        /// Runs GetAllStates on a task so the caller is not blocked; it does nothing while the
        /// driver is off or the wrapper is missing.
        /// </summary>
        void SPHandler_UpdateStates(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            Task.Factory.StartNew(() => { GetAllStates(); });
        }

        /// <summary>
        /// Turns a value on a command input into a PJLink class, command and parameter, then sends
        /// it on a background task; invalid values log a message and send nothing.
        /// </summary>
        void SPHandler_Command(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // Commands are dropped without any message while the driver is off.
            if (!DriverActivated)
                return;

            if (_PJLink == null)
            {
                PrintMessageToDebugSp("PJLink wrapper not initialized.", true);
                return;
            }

            bool success = false;
            string response = "";
            string error = "";
            // Class one is the default; cmd staying Unknown after the name tests means no branch
            // accepted the trigger.
            CommandClass cl = CommandClass.ClassOne;
            Commands cmd = Commands.Unknown;
            string par = "";
            string paramNumber = "";
            // Numbers become decimal text, so 3 gives "3" and 12 gives "12"; a string passes
            // through unchanged, which lets letter ports such as "A" through.
            if (SydefenValueChecker.IsNumeric(value))
                paramNumber = SydefenValueConverter.ConvertToInt32(value).ToString();
            else if (SydefenValueChecker.IsString(value))
                paramNumber = SydefenValueConverter.ConvertToStringDotNetType(value);

            // Stays null for non-boolean values, which the power, mute and freeze branches treat
            // as invalid input.
            bool? paramBool = null;
            if (SydefenValueChecker.IsBoolean(value))
                paramBool = SydefenValueConverter.ConvertToBooleanDotNetType(value);

            if (sharedProperty.Name == "CommandPower")//Trigger.Value by sp=CommandPower
            {
                if (paramBool != null)
                {
                    cmd = Commands.Power;
                    // true sends parameter "1" and false sends "0" with class one.
                    par = paramBool.Value ? "1" : "0";

                }
                else
                {
                    PrintMessageToDebugSp("True or False required.", true);
                    return;
                }
            }
            else if (sharedProperty.Name == "CommandInputRgb")//Trigger.Value by sp=CommandInputRgb
            {
                if (!string.IsNullOrEmpty(paramNumber))
                {
                    cl = _Property_Class2 ? CommandClass.ClassTwo : CommandClass.ClassOne;
                    cmd = Commands.Input;
                    // The first parameter digit selects the input type and the rest is the port,
                    // so RGB port 2 gives "12"; the video, digital, storage, network and internal
                    // branches use 2 to 6 the same way.
                    par = "1" + paramNumber;
                }
                else
                {
                    PrintMessageToDebugSp("Input number (1..9 / A..Z) required.", true);
                    return;
                }

            }
            else if (sharedProperty.Name == "CommandInputVideo")//Trigger.Value by sp=CommandInputVideo
            {
                if (!string.IsNullOrEmpty(paramNumber))
                {
                    cl = _Property_Class2 ? CommandClass.ClassTwo : CommandClass.ClassOne;
                    cmd = Commands.Input;
                    par = "2" + paramNumber;
                }
                else
                {
                    PrintMessageToDebugSp("Input number (1..9 / A..Z) required.", true);
                    return;
                }
            }
            else if (sharedProperty.Name == "CommandInputDigital")//Trigger.Value by sp=CommandInputDigital
            {
                if (!string.IsNullOrEmpty(paramNumber))
                {
                    cl = _Property_Class2 ? CommandClass.ClassTwo : CommandClass.ClassOne;
                    cmd = Commands.Input;
                    par = "3" + paramNumber;
                }
                else
                {
                    PrintMessageToDebugSp("Input number (1..9 / A..Z) required.", true);
                    return;
                }
            }
            else if (sharedProperty.Name == "CommandInputStorage")//Trigger.Value by sp=CommandInputStorage
            {
                if (!string.IsNullOrEmpty(paramNumber))
                {
                    cl = _Property_Class2 ? CommandClass.ClassTwo : CommandClass.ClassOne;
                    cmd = Commands.Input;
                    par = "4" + paramNumber;
                }
                else
                {
                    PrintMessageToDebugSp("Input number (1..9 / A..Z) required.", true);
                    return;
                }
            }
            else if (sharedProperty.Name == "CommandInputNetwork")//Trigger.Value by sp=CommandInputNetwork
            {
                if (!string.IsNullOrEmpty(paramNumber))
                {
                    cl = _Property_Class2 ? CommandClass.ClassTwo : CommandClass.ClassOne;
                    cmd = Commands.Input;
                    // Network with port "A" gives "5A".
                    par = "5" + paramNumber;
                }
                else
                {
                    PrintMessageToDebugSp("Input number (1..9 / A..Z) required.", true);
                    return;
                }
            }
            else if (sharedProperty.Name == "CommandInputInternal")//Trigger.Value by sp=CommandInputInternal
            {
                if (!string.IsNullOrEmpty(paramNumber))
                {
                    cl = _Property_Class2 ? CommandClass.ClassTwo : CommandClass.ClassOne;
                    cmd = Commands.Input;
                    par = "6" + paramNumber;
                }
                else
                {
                    PrintMessageToDebugSp("Input number (1..9 / A..Z) required.", true);
                    return;
                }
            }
            else if (sharedProperty.Name == "CommandMuteVideo")//Trigger.Value by sp=CommandMuteVideo
            {
                if (paramBool != null)
                {
                    cmd = Commands.MuteUnmute;
                    // First digit picks the target (1 video, 2 audio, 3 both) and second the
                    // state, so video mute true gives "11" and false gives "10".
                    par = (bool)paramBool ? "11" : "10";
                }
                else
                {
                    PrintMessageToDebugSp("True or False required.", true);
                    return;
                }
            }
            else if (sharedProperty.Name == "CommandMuteAudio")//Trigger.Value by sp=CommandMuteAudio
            {
                if (paramBool != null)
                {
                    cmd = Commands.MuteUnmute;
                    par = (bool)paramBool ? "21" : "20";
                }
                else
                {
                    PrintMessageToDebugSp("True or False required.", true);
                    return;
                }
            }
            else if (sharedProperty.Name == "CommandMuteVideoAndAudio")//Trigger.Value by sp=CommandMuteVideoAndAudio
            {
                if (paramBool != null)
                {
                    cmd = Commands.MuteUnmute;
                    par = (bool)paramBool ? "31" : "30";
                }
                else
                {
                    PrintMessageToDebugSp("True or False required.", true);
                    return;
                }
            }
            else if (sharedProperty.Name == "CommandIncrementVolume")//Trigger.Value by sp=CommandIncrementVolume
            {
                // The value is not checked here, so any trigger, including false, sends a volume
                // step as class two.
                cl = CommandClass.ClassTwo;
                cmd = Commands.VolumeIncDec;
                par = "1";
            }
            else if (sharedProperty.Name == "CommandDecrementVolume")//Trigger.Value by sp=CommandDecrementVolume
            {
                cl = CommandClass.ClassTwo;
                cmd = Commands.VolumeIncDec;
                par = "0";
            }
            else if (sharedProperty.Name == "CommandCommandFreeze")//Trigger.Value by sp=CommandCommandFreeze
            {
                // A non-boolean value leaves cmd Unknown, so the trigger ends in the "not handled"
                // message below.
                if (paramBool != null)
                {
                    cl = CommandClass.ClassTwo;
                    cmd = Commands.Freeze;
                    par = paramBool.Value ? "1" : "0";

                }
            }

            // The send runs on a task, so this handler returns before the result is known;
            // success, response and error are written from inside the lambda.
            if (cmd != Commands.Unknown)
            {
                Task.Factory.StartNew(() =>
                {
                    success = _PJLink.SendCommand(cl, cmd, par, out var commandString, out response, out _, out error, out var networkError);
                    if (success)
                    {
                        // Success is shown only in verbose mode; failures are always shown and
                        // also traced as errors.
                        PrintMessageToDebugSp("Successfully sent command " + commandString, false, true);
                    }
                    else
                    {
                        PrintMessageToDebugSp("Error sending command " + commandString + ". Response was <" + response + ">. Error was <" + error + ">", true);
                    }
                });
            }
            else
            {
                PrintMessageToDebugSp("Shared property " + sharedProperty.Name + " trigger not handled.", true);
            }
        }

        /// <summary>
        /// Updates the field and, if the wrapper exists, forwards the new flag with the current
        /// interval; with no wrapper only the field changes.
        /// </summary>
        void SPHandler_CyclicRequest(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                CyclicRequest = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                if (_PJLink != null)
                {
                    _PJLink.EnableCyclicRequest(CyclicRequest, _Property_CyclicStatusCheckInterval);
                }
            }
        }

        /// <summary>
        /// Acts only on edges: off-to-on starts InitPJLink and on-to-off clears the connection
        /// outputs and starts CleanUp; a repeated value just rewrites DriverActivated.
        /// </summary>
        void SPHandler_DriverOnOff(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                var onOff = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                if (onOff && !DriverActivated)
                {
                    Task.Factory.StartNew(() => { InitPJLink(); });
                }
                else if (!onOff && DriverActivated)
                {
                    // Both outputs are set to null before cleanup so consumers see the connection
                    // as unknown rather than a stale value.
                    _spOutReachable.SendValue(null);
                    _spOutStateRecviver.SendValue(null);

                    Task.Factory.StartNew(() => { CleanUp(); });
                }

                // Updated after the task is scheduled, so the background init or cleanup may start
                // before or after this assignment.
                DriverActivated = onOff;
            }
        }

        #endregion

        #endregion

        #region Component

        /// <summary>
        /// Builds a wrapper from the current properties, subscribes its events, then runs Init with
        /// the UDP, cyclic and interval settings; failures are reported on the debug output and
        /// traced.
        /// </summary>
        void InitPJLink()
        {
            SimpleTrace.Info("Component Init started: " + Name);
            int start = Environment.TickCount;
            try
            {
                _PJLink = new PJLinkWrapper(_Property_DeviceIp, _Property_LocalIp, _Property_Password, _Property_Class2, _Property_CloseConnection);
                // Handlers are attached before Init, so events raised while Init runs already
                // reach this component.
                _PJLink.OnDebug += _PJLink_OnDebug;
                _PJLink.OnConnection += _PJLink_OnConnection;
                _PJLink.OnState += _PJLink_OnState;

                // Init reports failure through its return value and error text; the wrapper stays
                // assigned either way, so later commands can still be attempted.
                if (_PJLink.Init(_Property_EnableUdpReceiver, out var commString, out string error, _Property_CyclicRequest, _Property_CyclicStatusCheckInterval))
                {
                    PrintMessageToDebugSp("Init done - Component initialized.");
                }
                else
                {
                    PrintMessageToDebugSp("Init failed: " + error);
                }



            }
            catch (Exception e)
            {
                PrintMessageToDebugSp("Error initializing PJLink: " + e.Message);
                SimpleTrace.Error("Component Init exception: " + Name + " -> " + e.Message);
            }

            // The duration in milliseconds is logged whether initialization succeeded, failed or
            // threw.
            SimpleTrace.Info(string.Format("Component Init done: {0} -> {1}ms", Name, Environment.TickCount - start));
        }

        /// <summary>
        /// Publishes the wrapper's nullable reachability and receiver state, and on the first
        /// change to reachable fetches static info and then all states on the event's own thread.
        /// </summary>
        private void _PJLink_OnConnection(ConnectionStateReceivedEventArgs Args)
        {
            PrintMessageToDebugSp($"Connection state changed. Device is reachable={Args.Reachable} / StateReceiver running={Args.StateReceiverRunning}");
            _spOutReachable?.SendValue(Args.Reachable);
            _spOutStateRecviver?.SendValue(Args.StateReceiverRunning);

            // Null and false do nothing; true while reachable is false latches it and runs both
            // fetches; later true reports do nothing further.
            if (Args.Reachable != null && !reachable && (bool)Args.Reachable)
            {
                reachable = (bool)Args.Reachable;
                GetStaticInfo();
                GetAllStates();
            }
        }

        /// <summary>
        /// Dispatches a state event by the command text it contains and passes the reply data to
        /// the matching parser; link-up messages are checked first, and each branch returns, so the
        /// first match wins.
        /// </summary>
        private void _PJLink_OnState(StateEventArgs Args)
        {
            if (Args.message.Contains("LKUP="))
            {
                PrintMessageToDebugSp("Link up state received: " + Args.message, false, true);
                return;
            }

            if (Args.command.Contains("ERST"))
            {
                PrintMessageToDebugSp("Error state received: " + Args.message, false, true);
                HandleErrorState(Args.data);
                return;
            }

            if (Args.command.Contains("POWR"))
            {
                PrintMessageToDebugSp("Power state received: " + Args.message, false, true);
                HandlePowerState(Args.data);
                return;
            }

            if (Args.command.Contains("INPT"))
            {
                PrintMessageToDebugSp("Input state received: " + Args.message, false, true);
                HandleInputState(Args.data);
                return;
            }

            if (Args.command.Contains("AVMT"))
            {
                PrintMessageToDebugSp("Mute state received: " + Args.message, false, true);
                HandleMuteState(Args.data);
                return;
            }
            if (Args.command.Contains("LAMP"))
            {
                PrintMessageToDebugSp("Lamp state received: " + Args.message, false, true);
                HandleLampState(Args.data);
                return;
            }
            if (Args.command.Contains("IRES"))
            {
                PrintMessageToDebugSp("Resolution state received: " + Args.message, false, true);
                HandleResolutionState(Args.data);
                return;
            }
            if (Args.command.Contains("FILT"))
            {
                PrintMessageToDebugSp("Filter state received: " + Args.message, false, true);
                HandleFilterState(Args.data);
                return;
            }

            // Anything matched by no branch is shown on the debug output without the verbose
            // filter.
            PrintMessageToDebugSp("unhandled state received: " + Args.message);
        }


        /// <summary>
        /// Verbose wrapper messages show only in verbose mode and are not traced; non-verbose ones
        /// are always shown and also traced as errors.
        /// </summary>
        private void _PJLink_OnDebug(DebugEventArgs Args)
        {
            PrintMessageToDebugSp(Args.message, !Args.verbose, Args.verbose);
        }

        /// <summary>
        /// Asks the wrapper to request every state; on failure the error is shown and traced,
        /// prefixed with a connection note when the wrapper flags a network error.
        /// </summary>
        private void GetAllStates()
        {
            if (DriverActivated && _PJLink != null && !_PJLink.GetAllStates(out bool networkError, out string error))
            {
                var errorMsg = error;
                if (networkError)
                {
                    errorMsg = "Error connecting to the device. " + errorMsg;
                }
                PrintMessageToDebugSp(errorMsg, true);
            }
        }


        /// <summary>
        /// A reply such as "00123" gives 123; non-numeric text, or a missing Class 2 output, ends
        /// in the catch and the debug message.
        /// </summary>
        private void HandleFilterState(string result)
        {
            //XXXXX = 00000 to 99999
            try
            {
                _spOutStateFilterHours.SendValue(int.Parse(result));
            }
            catch
            {
                PrintMessageToDebugSp("Error parsing Filter usage - Response: " + result, true);
            }

        }

        /// <summary>
        /// "1920x1080" splits into two parts and gives 1920 and 1080; a reply without exactly one
        /// 'x' is ignored without a message.
        /// </summary>
        private void HandleResolutionState(string result)
        {
            //XXXXXxYYYY = 0001x0001 to 9999x9999
            try
            {
                var split = result.Split('x');
                if (split.Length == 2)
                {
                    _spOutStateInputResolutionHorizontal.SendValue(int.Parse(split[0]));
                    _spOutStateInputResolutionVertical.SendValue(int.Parse(split[1]));
                }
            }
            catch
            {
                PrintMessageToDebugSp("Error parsing nput resolution - Response: " + result, true);
            }
        }

        /// <summary>
        /// Publishes the active input as a port on the output of its type and null on the other
        /// five, so exactly one output is set when the type digit is 1 to 6.
        /// </summary>
        private void HandleInputState(string data)
        {
            //1 = RGB
            //2 = VIDEO
            //3 = DIGITAL
            //4 = STORAGE
            //5 = NETWORK
            //6 = INTERNAL
            try
            {
                // All six slots start null; unset slots are sent as null so previously selected
                // inputs are cleared.
                object[] staterg = new object[6];
                for (int i = 0; i < staterg.Length; i++)
                    staterg[i] = null;

                if (data.Length == 2)
                {
                    var test = data[1];

                    object nrOfPort = null;
                    var numberPort = 0;
                    // A digit port is sent as an int and anything else as the char itself: "31"
                    // sends 1 to Digital, "2A" sends 'A' to Video.
                    if (int.TryParse(test.ToString(), out numberPort))
                    {
                        nrOfPort = numberPort;
                    }
                    else
                    {
                        nrOfPort = test;
                    }
                    if (data[0] == '1')
                        staterg[0] = nrOfPort;
                    else if (data[0] == '2')
                        staterg[1] = nrOfPort;
                    else if (data[0] == '3')
                        staterg[2] = nrOfPort;
                    else if (data[0] == '4')
                        staterg[3] = nrOfPort;
                    else if (data[0] == '5')
                        staterg[4] = nrOfPort;
                    else if (data[0] == '6')
                        staterg[5] = nrOfPort;
                    // A type digit outside 1 to 6 leaves every slot null, so all input outputs are
                    // cleared.
                    _spOutStateInputRgb.SendValue(staterg[0]);
                    _spOutStateInputVideo.SendValue(staterg[1]);
                    _spOutStateInputDigital.SendValue(staterg[2]);
                    _spOutStateInputStorage.SendValue(staterg[3]);
                    _spOutStateInputNetwork.SendValue(staterg[4]);
                    // The internal-input output exists only with Class 2, hence the
                    // null-conditional call.
                    _spOutStateInputInternal?.SendValue(staterg[5]);
                }
                else
                {
                    PrintMessageToDebugSp("Error parsing input state (expected 2 digits) - Response: " + data, true);
                }
            }
            catch
            {
                PrintMessageToDebugSp("Error parsing input state - Response: " + data, true);
            }
        }

        /// <summary>
        /// Reads the reply as space-separated pairs of hours and on/off flag: "1234 1 500 0" gives
        /// lamp 0 at 1234 hours on and lamp 1 at 500 hours off.
        /// </summary>
        private void HandleLampState(string result)
        {
            //M1 NNNNN XX M2 NNNNN XX …
            //M1: 0 No acknowledgement, 1 Normal Light Mode Lamp, 2 ECO Mode Lamp
            //NNNNN: 00000 to 99999 hours
            //XX: 0 OFF, 1 ON

            try
            {
                var split = result.Split(' ');
                // Integer division drops a trailing unpaired token; a ninth pair or a non-numeric
                // hours value throws into the catch after the earlier lamps were already sent.
                for (var i = 0; i < split.Length / 2; i++)
                {
                    var hours = split[i * 2];
                    var status = split[i * 2 + 1];
                    _spOutStateLamp1Hours[i].SendValue(int.Parse(hours));
                    // Only the text "1" counts as on; any other status is published as false.
                    _spOutStateLamp1On[i].SendValue(status == "1" ? true : false);
                }
            }
            catch
            {
                PrintMessageToDebugSp("Error parsing Lamp state - Response: " + result, true);
            }
        }


        /// <summary>
        /// Requires exactly six characters and publishes each as its own integer: "010000" sets the
        /// lamp error to 1 and the other five to 0.
        /// </summary>
        private void HandleErrorState(string result)
        {
            //Error code is 6 digit character string.
            //First digit:    Fan error       0 = no error, 1 = fan error
            //Second digit: Lamp error  0 = no error, 1 = lamp error
            //Third digit:    Temperature error+
            //Fourth digit:  Cover open error+
            //Fifth digit:     Filter error+
            //Sixth digit:    Other errors+
            //+ Available when PJLink Class2 command is supported
            if (result.Length == 6)
            {
                // Outputs are sent one after another, so a non-digit character stops the sequence
                // with the earlier errors already published.
                try
                {
                    _spOutStateErrorFan.SendValue(int.Parse(result[0].ToString()));
                    _spOutStateErrorLamp.SendValue(int.Parse(result[1].ToString()));
                    _spOutStateErrorTemperature.SendValue(int.Parse(result[2].ToString()));
                    _spOutStateErrorCoverOpen.SendValue(int.Parse(result[3].ToString()));
                    _spOutStateErrorFilter.SendValue(int.Parse(result[4].ToString()));
                    _spOutStateErrorOther.SendValue(int.Parse(result[5].ToString()));
                }
                catch
                {
                    PrintMessageToDebugSp("Error parsing ErrorState - Response: " + result, true);
                }
            }
            else
            {
                PrintMessageToDebugSp("Error parsing ErrorState (expected 6 states) - Response: " + result, true);
            }
        }

        /// <summary>
        /// Changes the video and audio mute outputs only for the four exact codes listed; any other
        /// two-character value, such as "10", leaves both unchanged without a message.
        /// </summary>
        private void HandleMuteState(string result)
        {
            //xV = Mute, x = 1 or 2
            //11 AV mute ON(Video mute ON)
            //21 AV mute ON(Audio mute ON)
            //31 AV mute ON(Video mute ON and Audio mute ON)
            //30 AV mute OFF(Video mute OFF and Audio mute OFF)
            try
            {
                if (result.Length == 2)
                {
                    if (result == "11")
                    {
                        _spOutStateMuteVideo.SendValue(true);
                        _spOutStateMuteAudio.SendValue(false);
                    }
                    if (result == "21")
                    {
                        _spOutStateMuteVideo.SendValue(false);
                        _spOutStateMuteAudio.SendValue(true);
                    }
                    if (result == "31")
                    {
                        _spOutStateMuteVideo.SendValue(true);
                        _spOutStateMuteAudio.SendValue(true);
                    }
                    if (result == "30")
                    {
                        _spOutStateMuteVideo.SendValue(false);
                        _spOutStateMuteAudio.SendValue(false);
                    }
                }
                else
                {
                    PrintMessageToDebugSp("Error parsing mute state (expected 2 digits) - Response: " + result, true);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Maps the power digit to three outputs: 0 clears all three, 1 sets only power, 2 sets
        /// power and cool-down, 3 sets power and warm-up.
        /// </summary>
        private void HandlePowerState(string result)
        {
            //0 = Standby
            //1 = Lamp on
            //2 = Cooling [The projector has normally finished the cool-down period and the lamp is now turned off] The cool down period for most
            //      projectors takes at least as long as the projector takes for warm up. If the lamp time is very short, the cool 
            //      down period may take even longer. Normally take at least 30 seconds and up to 90 seconds, depending on the 
            //      projector model and the lamp usage.
            //3 = Warming up [Projector is not ready to take video input. When the projector has warmed-up, the POWR state will be=1]
            try
            {
                int intResult = -1;
                // A reply above 3 or non-numeric text, such as "4" or "ERR", sets the power output
                // to null and reports the raw reply.
                if (int.TryParse(result, out intResult) && intResult <= 3)
                {

                    if (intResult == 0)
                    {
                        _spOutStatePower.SendValue(false);
                        _spOutStatePowerCoolDown.SendValue(false);
                        _spOutStatePowerWarmUp.SendValue(false);
                    }
                    else
                    {
                        _spOutStatePower.SendValue(true); // with the status "cooldown" or "warmup" power is already on.
                        _spOutStatePowerCoolDown.SendValue(intResult == 2 ? true : false);
                        _spOutStatePowerWarmUp.SendValue(intResult == 3 ? true : false);
                    }
                }
                else
                {
                    _spOutStatePower.SendValue(null);
                    PrintMessageToDebugSp("Error parsing power state (expected 1 digit between 0 and 3) - Response: " + result, true);
                }
            }
            catch
            {

            }

        }

        /// <summary>
        /// Queries class, name, manufacturer, model and other information, plus serial, software
        /// version and input resolution with Class 2, publishing each successful result.
        /// </summary>
        private void GetStaticInfo()
        {
            // This first query always runs; its networkError result decides whether the following
            // ones are sent.
            if (_PJLink.SendCommand(CommandClass.ClassOne, Commands.Infomation, "?", out var commandString, out var response, out string result, out string error, out var networkError))
            {
                _spOutStateClass.SendValue(result);
            }
            // Once a network error is flagged, the short-circuit skips every later SendCommand, so
            // networkError stays true and the final message is printed once; a failed query that
            // sets no network error does not stop the sequence.
            if (!networkError && _PJLink.SendCommand(CommandClass.ClassOne, Commands.Name, "?", out commandString, out response, out result, out error, out networkError))
            {
                _spOutStateName.SendValue(result);
            }
            if (!networkError && _PJLink.SendCommand(CommandClass.ClassOne, Commands.InformationManufacturerName, "?", out commandString, out response, out result, out error, out networkError))
            {
                _spOutStateManufacturer.SendValue(result);
            }
            if (!networkError && _PJLink.SendCommand(CommandClass.ClassOne, Commands.InformationModelName, "?", out commandString, out response, out result, out error, out networkError))
            {
                _spOutStateProduct.SendValue(result);
            }

            if (!networkError && _PJLink.SendCommand(CommandClass.ClassOne, Commands.InformationOtherInformation, "?", out commandString, out response, out result, out error, out networkError))
            {
                _spOutStateInfo.SendValue(result);
            }
            if (_Property_Class2)
            {
                if (!networkError && _PJLink.SendCommand(CommandClass.ClassTwo, Commands.Information_Serial, "?", out commandString, out response, out result, out error, out networkError))
                {
                    _spOutStateSerial.SendValue(result);
                }
                if (!networkError && _PJLink.SendCommand(CommandClass.ClassTwo, Commands.Information_Software, "?", out commandString, out response, out result, out error, out networkError))
                {
                    _spOutStateVersion.SendValue(result);
                }
                // The resolution from this query feeds the recommended-resolution outputs,
                // separate from the input-resolution outputs set by HandleResolutionState.
                if (!networkError && _PJLink.SendCommand(CommandClass.ClassTwo, Commands.InputResolution, "?", out commandString, out response, out result, out error, out networkError))
                {
                    //XXXXXxYYYY = 0001x0001 to 9999x9999
                    if (!string.IsNullOrEmpty(result))
                    {
                        try
                        {
                            var split = result.Split('x');
                            if (split.Length == 2)
                            {
                                _spOutStateRecommendedResolutionHorizontal.SendValue(int.Parse(split[0]));
                                _spOutStateRecommendedResolutionVertical.SendValue(int.Parse(split[1]));
                            }
                        }
                        catch
                        {
                            PrintMessageToDebugSp("Error parsing Lamp state - Response: " + result, true);
                        }
                    }

                }
            }

            if (networkError)
            {
                PrintMessageToDebugSp("Error connection to the device.", true);
            }
        }


        /// <summary>
        /// Keeps this component out of the data point list window.
        /// </summary>
        public override bool ShowInDataPointListWindow()
        {
            return false;
        }

        /// <summary>
        /// Drops verbose-only messages unless Verbose is set, sends the rest to the Debug output,
        /// and with traceLog also writes them to the trace as errors prefixed with "PJLink: ".
        /// </summary>
        private void PrintMessageToDebugSp(string message, bool traceLog = false, bool verboseOnly = false)
        {
            // A message marked both verbose-only and traced is dropped entirely outside verbose
            // mode, trace included.
            if (verboseOnly && !Verbose) //do not print verbose message if not in verbose mode
                return;
            string msg = message;
            _spOutDebug?.SendValue(msg);
            if (traceLog)
            {
                SimpleTrace.Error("PJLink: " + message);
            }
        }

        #region Runtime values

        private void RuntimeValuesStore()
        {
        }

        private void RuntimeValuesLoad()
        {
        }

        #endregion

        #endregion

    }
}
