/*
 * Bridges a configured list of UPnP channels (device, service, action trigger, action argument and
 * state variable) to the framework's shared properties. InitStaticProperties registers the fixed
 * parameters and control properties. InitDynamicProperties calls FillChannelMap, which indexes the
 * channels into nested dictionaries, and then creates one shared property per trigger, argument or
 * variable. AfterLoad links SPIDs, picks the master device and reads the persisted driver switch.
 * Values written to the dynamic shared properties reach handlers that store argument values and
 * queue InvokeAction calls through SendData on the thread pool. Wrapper events about variables,
 * connection and invoke results flow back into shared properties and the Debug output.
 */
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.Upnp;
using Sydefen.Utils;
using Sydefen.Utils.Upnp;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using System.Xml.Linq;
using Conversion = Sydefen.Utils.Conversion;

namespace Sydefen.ComponentProvider.Components.Upnp
{
    public class UpnpComponent : SydefenComponent
    {
        // RunTime Properties, Parameter
        private bool? _lastResult = null;
        /// <summary>
        /// Set to true by CleanUp and back to false by InitUpnp.
        /// </summary>
        private bool StopRequested = false;
        /// <summary>
        /// Created by InitUpnp and closed and set to null by CleanUp. SendData and PollVariables do
        /// nothing while it is null, so no device traffic happens while the driver is off.
        /// </summary>
        private UpnpWrapper _upnp = null;
        /// <summary>
        /// Built by SetMasterDevice from the configured device channel. InitUpnp reads its UUID, so
        /// SetMasterDevice has to run before InitUpnp can start the wrapper.
        /// </summary>
        private UpnpDevice _device = null;
        /// <summary>
        /// Set through the DebugVerbose shared property. While it is false, PrintMessageToDebugSp
        /// drops every message sent with verboseOnly.
        /// </summary>
        private Boolean Verbose;
        private Dictionary<string, string> _channelMapNameToId = new Dictionary<string, string>();
        private Dictionary<string, List<UpnpChannel>> _mapTopicTochannel;
        private Dictionary<SharedPropertyID, UpnpChannel> _mapSpIdToChannel;
        /// <summary>
        /// Maps each generated shared property name to the channel it was created for, so the
        /// handlers can find the channel from the incoming sharedProperty.Name. A trigger channel
        /// gets two entries, and a RenderingControl channel gets entries for every instance and
        /// channel. Add throws on a duplicate name. The per-channel catch in InitDynamicProperties
        /// then swallows the error, and that channel's remaining registrations are skipped.
        /// </summary>
        private Dictionary<string, UpnpChannel> _AllChannelsBySpName = new Dictionary<string, UpnpChannel>();
        /// <summary>
        /// Service channels keyed by their HierarchicalName. The Service property of trigger,
        /// argument and variable channels is used as the key here. On a duplicate name, the first
        /// channel in the list is kept.
        /// </summary>
        private readonly Dictionary<string, UpnpChannel> _ServiceChannels = new Dictionary<string, UpnpChannel>();
        /// <summary>
        /// Device channels keyed by channel ID. A service channel's ParentId is looked up here to
        /// find the owning device and its Uuid.
        /// </summary>
        private readonly Dictionary<int, UpnpChannel> _DeviceChannels = new Dictionary<int, UpnpChannel>();
        /// <summary>
        /// Current argument values, nested as service name, instance, channel, action and argument
        /// name. Services other than RenderingControl always use instance 0 and channel "".
        /// FillChannelMap seeds the values, and SpHandler_ActionArgumentTrigger overwrites them.
        /// </summary>
        private readonly Dictionary<string, Dictionary<int, Dictionary<string, Dictionary<string, Dictionary<string, object>>>>> _ServiceActionArgumentValues = new Dictionary<string, Dictionary<int, Dictionary<string, Dictionary<string, Dictionary<string, object>>>>>();
        /// <summary>
        /// Same nesting as _ServiceActionArgumentValues, but it holds the argument channel.
        /// PrepareAndTriggerAction uses it for ArgumentIndex and DataType, and SendData uses it to
        /// find out arguments.
        /// </summary>
        private readonly Dictionary<string, Dictionary<int, Dictionary<string, Dictionary<string, Dictionary<string, UpnpChannel>>>>> _ServiceActionArgumentChannels = new Dictionary<string, Dictionary<int, Dictionary<string, Dictionary<string, Dictionary<string, UpnpChannel>>>>>();
        /// <summary>
        /// Variable channels nested as "deviceUuid#serviceName", instance, channel and variable
        /// name. The outer key uses the device-service form because LastChange events arrive with
        /// Args.deviceServiceId.
        /// </summary>
        private readonly Dictionary<string, Dictionary<int, Dictionary<string, Dictionary<string, UpnpChannel>>>> _VariableChannels = new Dictionary<string, Dictionary<int, Dictionary<string, Dictionary<string, UpnpChannel>>>>();
        /// <summary>
        /// Last read values per "deviceUuid#serviceName" and variable name. FillChannelMap seeds
        /// them with null, and the dictionary is passed by ref to ReadAllStateVariables.
        /// </summary>
        private Dictionary<string, Dictionary<string, object>> stateVariables = new Dictionary<string, Dictionary<string, object>>();

        //parameter
        public UpnpChannelList _Property_Channels { get { return (UpnpChannelList)GetValue("Channels"); } set { SetValue("Channels", value); } }
        public bool _Property_CyclicUpdate { get { return (bool)GetValue("CyclicUpdate"); } set { SetValue("CyclicUpdate", value); } }
        /// <summary>
        /// Interval in seconds. StartCyclicTimer multiplies it by 1000, so the default of 5 gives a
        /// 5000 ms timer, and a value of 0 or less starts no timer.
        /// </summary>
        public int _Property_CyclicUpdateinterval { get { return (int)GetValue("CyclicUpdateInterval"); } set { SetValue("CyclicUpdateInterval", value); } }
        /// <summary>
        /// Passed as the first argument of UpnpWrapper.InvokeAction on every queued action.
        /// </summary>
        public bool _Property_SyncInvoke { get { return (bool)GetValue("SyncInvoke"); } set { SetValue("SyncInvoke", value); } }
        /// <summary>
        /// Persisted driver switch. AfterLoad, TurnOn and TriggerDriverOnOff copy it into the
        /// runtime flag DriverActivated.
        /// </summary>
        public bool _Property_DriverOnOff { get { return (bool)GetValue("DriverOnOff"); } set { SetValue("DriverOnOff", value); } }

        //shared properties
        private SharedProperty _spOutDebug;
        private SharedProperty _spInVerbose;
        private SharedProperty _spInUpdate;
        /// <summary>
        /// Input and output at the same time. Incoming values go to SPHandler_DriverOnOff, and
        /// SendValuesAfterAllComponentsAreTurnedOn publishes the current state back.
        /// </summary>
        private SharedProperty _spInOutDriverOnOff;
        /// <summary>
        /// Sends null when InitUpnp starts, the connected flag on each connection change, and false
        /// during CleanUp.
        /// </summary>
        private SharedProperty _spOutDriverState;

        //helper
        private System.Timers.Timer _CyclicTimer;
        /// <summary>
        /// Set while PollVariables runs, so that a poll started by the timer or the Upate property
        /// during a running poll returns at once.
        /// </summary>
        private bool scriptRunning = false;
        /// <summary>
        /// Gates all action handlers. The field starts as true, but AfterLoad overwrites it with
        /// the persisted DriverOnOff value.
        /// </summary>
        private bool DriverActivated = true;

        public UpnpComponent()
        {
        }

        /// <summary>
        /// Init the Components Properties
        /// </summary>
        public override void InitStaticProperties()
        {
            // The base properties are registered first, then the component's own parameters with
            // their defaults: cyclic update on every 5 seconds, driver off, synchronous invoke on.
            base.InitStaticProperties();

            //Parameter    		 
            AddProperty("Channels", typeof(UpnpChannelList), new UpnpChannelList());
            AddProperty("CyclicUpdate", typeof(bool), true);
            AddProperty("CyclicUpdateInterval", typeof(int), 5);
            AddProperty("DriverOnOff", typeof(bool), false);
            AddProperty("SyncInvoke", typeof(bool), true);

            // Shared Properties
            _spInOutDriverOnOff = this.SharedProperties.AddSharedProperty(GetID, "Sp_DriverOnOff", typeof(DataPointBooleanValue), new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_DriverOnOff);
            // Output only. PrintMessageToDebugSp writes every status and error text to it.
            _spOutDebug = this.SharedProperties.AddSharedProperty(GetID, "Debug", typeof(string));
            _spInVerbose = this.SharedProperties.AddSharedProperty(GetID, "DebugVerbose", new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_DebugVerbose);
            // Accepts any value and ignores it. Any write starts one state variable poll on a
            // background task.
            _spInUpdate = this.SharedProperties.AddSharedProperty(GetID, "Upate", new Type[] { typeof(object) }, SPHandler_Update);
            _spOutDriverState = this.SharedProperties.AddSharedProperty(GetID, "DriverState", typeof(bool));
        }

        /// <summary>
        /// Runs once every component is on. The wrapper is started only when the persisted switch
        /// is on. The switch state is published in both cases, so connected components see whether
        /// the driver runs.
        /// </summary>
        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            base.SendValuesAfterAllComponentsAreTurnedOn();
            if (DriverActivated)
            {
                InitUpnp();
            }

            // send on/off
            _spInOutDriverOnOff.SendValue(new DataPointBooleanValue(DriverActivated));
        }

        /// <summary>
        /// Copies a non-empty display name onto the named shared property. Empty names, null info
        /// and unknown property names leave everything unchanged.
        /// </summary>
        public override void GetAdditionalInfo(string spName, SharedPropertyInfo spinf)
        {
            if (string.IsNullOrEmpty(spName) || spinf == null)
            {
                return;
            }

            SharedProperty sp = this.SharedProperties.GetSharedPropertyByInternalName(spName);
            if (sp != null)
            {
                if (!String.IsNullOrEmpty(spinf.DisplayName))
                {
                    sp.DisplayName = spinf.DisplayName;
                }
            }
        }

        /// <summary>
        /// Cuts the name at its last underscore and appends "#" plus the resource text for
        /// resKeySuffix; for "A_B_C" the result is "A_B#" followed by that text. A name with no
        /// underscore makes LastIndexOf return -1, so Substring throws, and the catch returns the
        /// name unchanged.
        /// </summary>
        private static string TranslateDynSpName(string spName, string resKeyMidFix, string resKeySuffix)
        {
            string newShareName;
            try
            {
                int indexOfPostFix = spName.LastIndexOf("_", StringComparison.Ordinal);
                newShareName = spName.Substring(0, indexOfPostFix) + "#";
                newShareName += PDRes.GetString(resKeySuffix);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                newShareName = spName;
            }
            return newShareName;
        }

        /// <summary>
        /// Resets the entire component to its initial state.
        /// </summary>
        public override void SimulationOff()
        {
            // The wrapper is torn down before the base class resets the component.
            CleanUp();
            base.SimulationOff();
        }

        /// <summary>
        /// Clean up all Trail implementation objects
        /// </summary>
        private void CleanUp()
        {
            // Shared by SimulationOff, TurnOff, Dispose and the DriverOnOff handler. The steps run
            // in a fixed order: mark stop, report the driver as down, close the wrapper, detach
            // handlers, drop the reference. Exceptions are logged at info level and never
            // rethrown. The elapsed time comes from TickCount.
            SimpleTrace.Info("Component CleanUp started: " + Name);
            int startTick = System.Environment.TickCount;
            try
            {
                StopRequested = true;

                // Dependents see the driver as down before the wrapper is closed.
                _spOutDriverState?.SendValue(false);

                _upnp?.Close();

                // Detaching the handlers keeps a closed wrapper from calling into this component
                // after InitUpnp has attached a new one.
                _upnp.OnServiceEvent -= _upnp_OnServiceEvent;
                _upnp.OnDeviceConnectionchanged -= _upnp_OnDeviceConnectionchanged;
                _upnp.OnDebug -= _upnp_OnDebug;
                _upnp.OnVariableChanged -= _upnp_OnVariableChanged;

                // With the reference cleared, later SendData and PollVariables calls skip all
                // device work.
                _upnp = null;
            }
            catch (Exception ex)
            {
                SimpleTrace.Info("Component CleanUp Exception: " + Name + " -> " + ex.Message);
            }
            SimpleTrace.Info(string.Format("Component CleanUp done: {0} -> {1}ms", Name, System.Environment.TickCount - startTick));
            PrintMessageToDebugSp("Clean up done.");
        }

        /// <summary>
        /// Init the Components dynamic Properties
        /// </summary>
        public override void InitDynamicProperties()
        {
            // FillChannelMap has to run first because the loop below looks up service channels in
            // _ServiceChannels. The name map is cleared so a rebuild does not hit duplicate keys.
            base.InitDynamicProperties();
            FillChannelMap();

            this._AllChannelsBySpName.Clear();

            //dynamic shared properties
            foreach (UpnpChannel a_Channel in _Property_Channels.Values)
            {
                try
                {
                    UpnpChannel serviceChannel = null;
                    // Only trigger, argument and variable channels get shared properties. Device
                    // and service channels only act as parents. A channel whose Service is not in
                    // _ServiceChannels gets none.
                    if (a_Channel.ChannelType == ChannelTypes.Trigger || a_Channel.ChannelType == ChannelTypes.Argument || a_Channel.ChannelType == ChannelTypes.Variable)
                    {
                        if (this._ServiceChannels.ContainsKey(a_Channel.Service))
                        {
                            serviceChannel = this._ServiceChannels[a_Channel.Service];
                        }
                        if(serviceChannel != null)
                        {
                            // rendering control special case: add possibility of specyfing the instance id and channel 
                            // the SpName is created by fixed prefix + instance + channel + fixed suffix + Action + Argument
                            // ex. UpnpDevice#P8MX_900_CX#RenderingControl_Action_0_Master_VolumeUp_DesiredVolume 
                            if (serviceChannel.Urn.Contains(":RenderingControl:"))
                            {
                                // all instances and channels
                                string[] channels = serviceChannel.Channels.Split(';');
                                // One shared property set is created per instance from 0 to
                                // InstanceCount-1 and per channel name in the ';'-separated
                                // Channels text. For example, InstanceCount 2 and Channels
                                // "Master;LF" produce four properties for each variable.
                                for (byte day = 0; day < serviceChannel.InstanceCount; day++)
                                {
                                    foreach (string channel in channels)
                                    {
                                        // A trigger gets two properties. One takes a single string
                                        // carrying all arguments, and one fires the action with
                                        // the argument values already stored for that instance and
                                        // channel.
                                        if (a_Channel.ChannelType == ChannelTypes.Trigger)
                                        {
                                            this._AllChannelsBySpName.Add(HelperFunctions.GetSpNameFromRenderingControlChannelName(a_Channel.HierarchicalName, serviceChannel.HierarchicalName, day, channel, "SpNameSuffixActionTriggerWithAllArgumentsGiven"), a_Channel);
                                            this._AllChannelsBySpName.Add(HelperFunctions.GetSpNameFromRenderingControlChannelName(a_Channel.HierarchicalName, serviceChannel.HierarchicalName, day, channel, "SpNameSuffixActionTrigger"), a_Channel);
                                            this.SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromRenderingControlChannelName(a_Channel.HierarchicalName, serviceChannel.HierarchicalName, day, channel, "SpNameSuffixActionTriggerWithAllArgumentsGiven"), null, new Type[] { typeof(string) }, this.SpHandler_ActionTriggerWithAllArgumentsGiven);
                                            this.SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromRenderingControlChannelName(a_Channel.HierarchicalName, serviceChannel.HierarchicalName, day, channel, "SpNameSuffixActionTrigger"), null, new Type[] { typeof(object) }, this.SpHandler_ActionTrigger);
                                        }
                                        else if (a_Channel.ChannelType == ChannelTypes.Argument)
                                        {
                                            // The InstanceID and Channel arguments get no property
                                            // here. FillChannelMap fills their values from the
                                            // loop's instance and channel.
                                            if (!a_Channel.Name.Equals("InstanceID") && !a_Channel.Name.Equals("Channel"))
                                            {
                                                this._AllChannelsBySpName.Add(HelperFunctions.GetSpNameFromRenderingControlChannelName(a_Channel.HierarchicalName, serviceChannel.HierarchicalName, day, channel), a_Channel);
                                                this.SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromRenderingControlChannelName(a_Channel.HierarchicalName, serviceChannel.HierarchicalName, day, channel), a_Channel.GetTypeSending(), a_Channel.GetTypeReceiving(), this.SpHandler_ActionArgumentTrigger);
                                            }
                                        }
                                        else if (a_Channel.ChannelType == ChannelTypes.Variable)
                                        {
                                            // Variables get a property with no receive handler.
                                            // Their values are only sent out from
                                            // _upnp_OnVariableChanged.
                                            this._AllChannelsBySpName.Add(HelperFunctions.GetSpNameFromRenderingControlChannelName(a_Channel.HierarchicalName, serviceChannel.HierarchicalName, day, channel), a_Channel);
                                            this.SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromRenderingControlChannelName(a_Channel.HierarchicalName, serviceChannel.HierarchicalName, day, channel), a_Channel.GetTypeSending(), a_Channel.GetTypeReceiving());
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Other services get a single property set per channel, named
                                // without instance or channel parts.
                                if (a_Channel.ChannelType == ChannelTypes.Trigger)
                                {
                                    this._AllChannelsBySpName.Add(HelperFunctions.GetSpNameFromChannelName(a_Channel.HierarchicalName, "SpNameSuffixActionTriggerWithAllArgumentsGiven"), a_Channel);
                                    this._AllChannelsBySpName.Add(HelperFunctions.GetSpNameFromChannelName(a_Channel.HierarchicalName, "SpNameSuffixActionTrigger"), a_Channel);
                                    this.SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(a_Channel.HierarchicalName, "SpNameSuffixActionTriggerWithAllArgumentsGiven"), null, new Type[] { typeof(string) }, this.SpHandler_ActionTriggerWithAllArgumentsGiven);
                                    this.SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(a_Channel.HierarchicalName, "SpNameSuffixActionTrigger"), null, new Type[] { typeof(object) }, this.SpHandler_ActionTrigger);
                                }
                                else if (a_Channel.ChannelType == ChannelTypes.Argument)
                                {
                                    this._AllChannelsBySpName.Add(HelperFunctions.GetSpNameFromChannelName(a_Channel.HierarchicalName), a_Channel);
                                    this.SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(a_Channel.HierarchicalName), a_Channel.GetTypeSending(), a_Channel.GetTypeReceiving(), this.SpHandler_ActionArgumentTrigger);
                                }
                                else if (a_Channel.ChannelType == ChannelTypes.Variable)
                                {
                                    this._AllChannelsBySpName.Add(HelperFunctions.GetSpNameFromChannelName(a_Channel.HierarchicalName), a_Channel);
                                    this.SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(a_Channel.HierarchicalName), a_Channel.GetTypeSending(), a_Channel.GetTypeReceiving());
                                }
                            }
                        }
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// In AfterLoad kann auf die geladenen Framework- und EGF-Objekte zugegriffen
        /// und Verbindungen zwischen diesen hergestellt werden. 
        /// </summary>
        public override void AfterLoad()
        {
            // Only channels whose Name matches an internal shared property name get that
            // property's SPID.
            base.AfterLoad();

            foreach (UpnpChannel a_Channel in _Property_Channels.Values)
            {
                SharedProperty sp = this.SharedProperties.GetSharedPropertyByInternalName(a_Channel.Name);
                if (sp != null)
                {
                    a_Channel.SPID = sp.SPID;
                }
            }

            // The master device is resolved here so that InitUpnp, called later from
            // SendValuesAfterAllComponentsAreTurnedOn, has a UUID to use.
            SetMasterDevice();


            // The persisted switch is copied into the runtime flag.
            // SendValuesAfterAllComponentsAreTurnedOn reads that flag to decide whether the
            // wrapper starts.
            DriverActivated = this._Property_DriverOnOff;

            RuntimeValuesLoad();
        }

        private void SetMasterDevice()
        {
            // Takes the device channel with ParentId -1. If the list holds several, the last one
            // wins. If there is none, _device keeps its earlier value, and while that is null
            // InitUpnp fails on _device.UUID and reports the error through its catch.
            foreach (UpnpChannel a_Channel in _Property_Channels.Values)
            {
                if (a_Channel.ParentId == -1
                    && a_Channel.ChannelType == ChannelTypes.Device)
                {
                    _device = new UpnpDevice()
                    {
                        Name = a_Channel.Name,
                        UUID = a_Channel.Uuid,
                        MAC = a_Channel.Mac,
                        DeviceType = a_Channel.DeviceType
                    };
                }
            }
        }

        /// <summary>
        /// Wird nach dem Beenden des Frameworks aufgerufen
        /// </summary>
        public override void Dispose()
        {
            // Closes the wrapper before the base class disposes the component.
            CleanUp();
            base.Dispose();
        }

        public override void TurnOn()
        {
            // Only refreshes the runtime flag. The wrapper is started later by
            // SendValuesAfterAllComponentsAreTurnedOn.
            base.TurnOn();
            DriverActivated = this._Property_DriverOnOff;
        }

        /// <summary>
        /// Resets the entire component to its initial state.
        /// </summary>
        public override void TurnOff()
        {
            // Same teardown as SimulationOff: close the wrapper, then let the base class switch
            // off.
            CleanUp();
            base.TurnOff();
        }

        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            // The base class gets the first chance to handle the property. Only when it returns
            // false are this component's parameters handled by name. Unknown names keep the base
            // result of false.
            bool result = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);

            if (!result)
            {
                // trigger parameter shared properties
                if (sInternalPropertyName == "Channels")
                {
                    result = this.TriggerChannelsChanged(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "SyncInvoke")
                {
                    result = this.TriggerSyncInvoke(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "DriverOnOff")
                {
                    result = this.TriggerDriverOnOff(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "CyclicUpdate")
                {
                    result = this.TriggerCyclicUpdate(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "CyclicUpdateInterval")
                {
                    result = this.TriggerCyclicUpdateInterval(value, ref errorMessage);
                }

            }
            return result;
        }

        /// <summary>
        /// Only stores the flag. Convert.ToBoolean accepts a boolean, the strings "True" or
        /// "False", or a number where zero means false. Anything else fills ErrorMessage and
        /// returns false.
        /// </summary>
        private bool TriggerCyclicUpdate(object Value, ref string ErrorMessage)
        {
            var result = false;
            try
            {
                this._Property_CyclicUpdate = Convert.ToBoolean(Value);
                result = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return result;
        }

        private bool TriggerCyclicUpdateInterval(object Value, ref string ErrorMessage)
        {
            var result = false;
            try
            {
                // Only stores the new interval. Convert.ToInt32 accepts, for example, the string
                // "10" as 10. Text that does not parse fails with its message in ErrorMessage.
                this._Property_CyclicUpdateinterval = Convert.ToInt32(Value);
                result = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return result;
        }

        private bool TriggerSyncInvoke(object Value, ref string ErrorMessage)
        {
            var result = false;
            try
            {
                // A direct cast, so only a boxed bool is accepted. A string such as "true" throws
                // InvalidCastException, which is caught, and the method returns false.
                this._Property_SyncInvoke = (bool)Value;
                result = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return result;
        }

        private bool TriggerDriverOnOff(object Value, ref string ErrorMessage)
        {
            var result = false;
            try
            {
                // Updates both the persisted switch and the runtime flag, but unlike
                // SPHandler_DriverOnOff it neither starts nor stops the wrapper.
                this._Property_DriverOnOff = Convert.ToBoolean(Value);
                DriverActivated = this._Property_DriverOnOff;
                result = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return result;
        }


        private bool TriggerChannelsChanged(object Value, ref string ErrorMessage)
        {
            bool success = false;
            try
            {
                UpnpChannelList newList = (UpnpChannelList)Value;
                // The shared properties are adjusted first. The channel maps and the master device
                // are then rebuilt from _Property_Channels.
                success = this.SetDynamicSharedProperties(newList);

                this.FillChannelMap();
                this.SetMasterDevice();
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return success;
        }

        /// <summary>
        /// Thread pool callback, so the parameter arrives as object. Input that is not an
        /// UpnpSendDataParameter, or a missing wrapper, ends the call without any message.
        /// </summary>
        public void SendData(object ThreadParams)
        {
            try
            {
                UpnpSendDataParameter parameter = ThreadParams as UpnpSendDataParameter;
                if (parameter != null)
                {
                    if (_upnp != null)
                    {
                        string errorString;
                        // Uses the current SyncInvoke setting. On failure, errorString carries the
                        // reason shown in the Debug output.
                        if (_upnp.InvokeAction(this._Property_SyncInvoke, parameter.DeviceServiceId, parameter.Action, parameter.ParameterNames, parameter.Parameter, parameter.ParameterDataTypes, out errorString))
                        {
                            PrintMessageToDebugSp("Successfully send action invoke: Service=" + parameter.DeviceServiceId + ", Action=" + parameter.Action, verboseOnly: true);
                            // GENA events are not handled well by some devices, therefore assume here that after invoking an action that method calls will update the dynamic values. Only out arguments
                            if (this._ServiceActionArgumentChannels.ContainsKey(parameter.DeviceServiceId)
                                    && this._ServiceActionArgumentChannels[parameter.DeviceServiceId].ContainsKey(parameter.InstanceId)
                                    && this._ServiceActionArgumentChannels[parameter.DeviceServiceId][parameter.InstanceId].ContainsKey(parameter.Channel)
                                    && this._ServiceActionArgumentChannels[parameter.DeviceServiceId][parameter.InstanceId][parameter.Channel].ContainsKey(parameter.Action))
                            {
                                // Each out argument of the invoked action forwards the entry at
                                // its ArgumentIndex in the parameter array to its shared property.
                                // The property name is built in the non-RenderingControl form.
                                foreach (UpnpChannel out_channel in this._ServiceActionArgumentChannels[parameter.DeviceServiceId][parameter.InstanceId][parameter.Channel][parameter.Action].Values)
                                {
                                    if (out_channel.ArgumentDirection.Equals("out"))
                                    {
                                        SharedProperty sp_Target = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(out_channel.HierarchicalName));
                                        // The index must lie inside the parameter array. With two
                                        // parameters, an out argument at index 2 is skipped.
                                        if (sp_Target != null && parameter.Parameter.Length > out_channel.ArgumentIndex)
                                        {
                                            sp_Target.SendValue(parameter.Parameter[out_channel.ArgumentIndex]);
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Builds one "name=value | " entry per parameter for the error text,
                            // for example "DesiredVolume=10 | ".
                            string parameterString = "";
                            for (int i = 0; i < parameter.ParameterNames.Length; i++)
                            {
                                parameterString = parameterString + parameter.ParameterNames[i] + "=" + parameter.Parameter[i] + " | ";
                            }
                            PrintMessageToDebugSp("Error sending action invoke: Service=" + parameter.DeviceServiceId + ", Action=" + parameter.Action + ", Parameter=[" + parameterString + "]: " + errorString);
                        }
                    }
                    parameter = null;
                }
            }
            catch (ThreadAbortException) { Thread.ResetAbort(); }
            catch (Exception ex)
            {
                // Errors other than thread aborts are traced and written straight to the Debug
                // property, ignoring the verbose setting.
                SimpleTrace.Error(ex.ToString());
                this._spOutDebug.SendValue("Error sending data: " + ex.Message);
            }
        }

        /// <summary>
        /// Method to set all dynamic shared properties according to the new channel list
        /// </summary>
        /// <param name="newList"></param>
        /// <returns>true if the properties could be updated successfully</returns>
        private bool SetDynamicSharedProperties(UpnpChannelList newList)
        {
            // Hands the new and the current channel list, together with the three handlers, to the
            // trimmer. Returns false only when the trimmer throws.
            bool success = true;
            try
            {
                UpnpChannelSharedPropertyCandidateListTrimmer.Trim(GetID, this.SharedProperties, SpHandler_ActionTriggerWithAllArgumentsGiven, SpHandler_ActionTrigger, SpHandler_ActionArgumentTrigger, newList, this._Property_Channels, ComponentCommunicationFacade.Singleton);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                success = false;
            }
            return success;
        }

        /// <summary>
        /// Handles a string such as "InstanceID=0 Channel=Master DesiredVolume=20". It is split at
        /// spaces into name and value pairs, each pair's data type is taken from the action's
        /// argument channels or defaults to "string", and the action is queued. A value that is not
        /// a string sends the action with empty arrays.
        /// </summary>
        private void SpHandler_ActionTriggerWithAllArgumentsGiven(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // While the driver is switched off, incoming values are dropped.
            if (!DriverActivated)
            {
                return;
            }

            UpnpChannel triggerCh = null;
            if (_AllChannelsBySpName.ContainsKey(sharedProperty.Name))
            {
                triggerCh = _AllChannelsBySpName[sharedProperty.Name];
            }
            if (triggerCh == null)
            {
                return;
            }
            try
            {
                if (triggerCh.ChannelType == ChannelTypes.Trigger)
                {
                    Dictionary<string, UpnpChannel> channelArguments = new Dictionary<string, UpnpChannel>();
                    int instance = 0;
                    string channel = "";

                    UpnpChannel serviceChannel = null;
                    if (this._ServiceChannels.ContainsKey(triggerCh.Service))
                    {
                        serviceChannel = this._ServiceChannels[triggerCh.Service];
                    }
                    if (serviceChannel != null)
                    {
                        // rendering control special case: add possibility of specyfing the instance id and channel 
                        // the SpName is created by fixed prefix + instance + channel + fixed suffix + Action + Argument
                        // ex. UpnpDevice#P8MX_900_CX#RenderingControl_Action_0_Master_VolumeUp_DesiredVolume 
                        if (serviceChannel.Urn.Contains(":RenderingControl:"))
                        {
                            // Instance and channel are read back from the property name: the fifth
                            // part from the end gives the instance, the fourth part from the end
                            // gives the channel, and each part must be two space-separated words
                            // whose second word is taken. If parsing fails, instance 0 and channel
                            // "" remain.
                            string[] splitstring = sharedProperty.Name.Split('#');
                            if (splitstring.Length > 5)
                            {
                                string instancestring = splitstring[splitstring.Length - 5];
                                string channelstring = splitstring[splitstring.Length - 4];
                                string[] optionsplitstring = channelstring.Split(' ');
                                if (optionsplitstring.Length == 2)
                                {
                                    channel = optionsplitstring[1];
                                }
                                optionsplitstring = instancestring.Split(' ');
                                if (optionsplitstring.Length == 2)
                                {
                                    int.TryParse(optionsplitstring[1], out instance);
                                }
                            }
                        }

                        // The action's argument channels are only needed to look up data types by
                        // argument name.
                        if (this._ServiceActionArgumentChannels.ContainsKey(triggerCh.Service)
                            && this._ServiceActionArgumentChannels[triggerCh.Service].ContainsKey(instance)
                            && this._ServiceActionArgumentChannels[triggerCh.Service][instance].ContainsKey(channel)
                            && this._ServiceActionArgumentChannels[triggerCh.Service][instance][channel].ContainsKey(triggerCh.Name))
                        {
                            channelArguments = this._ServiceActionArgumentChannels[triggerCh.Service][instance][channel][triggerCh.Name];
                        }

                        string[] pNames = new string[0];
                        object[] pValue = new object[0];
                        string[] pDataTypes = new string[0];

                        // in this case only one string (type string) with all parameters is given.
                        if (Conversion.SydefenValueChecker.IsString(value))
                        {
                            string actionWithAllArguments = (string)Conversion.SydefenValueConverter.ConvertToStringDotNetType(value);

                            // Tokens that do not contain exactly one '=' are skipped without
                            // advancing i. With "A=1 junk", the arrays have length 2 and their
                            // second slot stays null.
                            string[] arguments = actionWithAllArguments.Split(' ');

                            pNames = new string[arguments.Length];
                            pValue = new object[arguments.Length];
                            pDataTypes = new string[arguments.Length];

                            int i = 0;
                            foreach (string argumentString in arguments)
                            {
                                string[] splitString = argumentString.Split('=');
                                if (splitString.Length == 2)
                                {
                                    pNames[i] = splitString[0];
                                    pValue[i] = splitString[1];
                                    if (channelArguments.ContainsKey(pNames[i]))
                                    {
                                        pDataTypes[i] = channelArguments[pNames[i]].DataType;
                                    }
                                    else
                                    {
                                        pDataTypes[i] = "string";
                                    }
                                    i++;
                                }
                            }
                        }
                        // The device-service id is built as "deviceUuid#serviceName", the same
                        // form used as the key of stateVariables and _VariableChannels.
                        UpnpChannel deviceCh = null;
                        if (this._DeviceChannels.ContainsKey(serviceChannel.ParentId))
                        {
                            deviceCh = this._DeviceChannels[serviceChannel.ParentId];
                        }
                        if (deviceCh != null)
                        {
                            UpnpSendDataParameter tempParameter = new UpnpSendDataParameter()
                            {
                                DeviceServiceId = deviceCh.Uuid + "#" + serviceChannel.Name,
                                Action = triggerCh.Name,
                                ParameterNames = pNames,
                                Parameter = pValue,
                                ParameterDataTypes = pDataTypes
                            };

                            // Queued so the property handler returns without waiting for the
                            // network call.
                            ThreadPool.QueueUserWorkItem(this.SendData, tempParameter);
                        }
                        else
                        {
                            this.PrintMessageToDebugSp("Device channel not found for service " + serviceChannel.Name, traceLog: true);
                        }
                    }
                    else
                    {
                        this.PrintMessageToDebugSp("Service channel not found for action " + triggerCh.Name, traceLog: true);
                    }
                }
            }
            catch (Exception ex)
            {
                this.PrintMessageToDebugSp("Execption in the SpHandler_ValueReceived: " + Sydefen.Utils.ExceptionHelper.GetaAllMessages(ex));
            }
        }

        /// <summary>
        /// The incoming value itself is ignored. The action is fired with whatever argument values
        /// are stored for the instance and channel parsed from the name.
        /// </summary>
        private void SpHandler_ActionTrigger(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!DriverActivated)
            {
                return;
            }

            UpnpChannel triggerCh = null;
            if (_AllChannelsBySpName.ContainsKey(sharedProperty.Name))
            {
                triggerCh = _AllChannelsBySpName[sharedProperty.Name];
            }
            if (triggerCh == null)
            {
                return;
            }
            try
            {
                if (triggerCh.ChannelType == ChannelTypes.Trigger)
                {

                    int instance = 0;
                    string channel = "";

                    UpnpChannel serviceChannel = null;
                    if (this._ServiceChannels.ContainsKey(triggerCh.Service))
                    {
                        serviceChannel = this._ServiceChannels[triggerCh.Service];
                    }
                    if (serviceChannel != null)
                    {
                        // rendering control special case: add possibility of specyfing the instance id and channel 
                        // the SpName is created by fixed prefix + instance + channel + fixed suffix + Action + Argument
                        // ex. UpnpDevice#P8MX_900_CX#RenderingControl_Action_0_Master_VolumeUp_DesiredVolume 
                        if (serviceChannel.Urn.Contains(":RenderingControl:"))
                        {
                            string[] splitstring = sharedProperty.Name.Split('#');
                            // This handler parses the instance and channel only when the name has
                            // more than six '#'-separated parts, again taking the fifth and fourth
                            // parts from the end.
                            if (splitstring.Length > 6)
                            {
                                string instancestring = splitstring[splitstring.Length - 5];
                                string channelstring = splitstring[splitstring.Length - 4];
                                string[] optionsplitstring = channelstring.Split(' ');
                                if (optionsplitstring.Length == 2)
                                {
                                    channel = optionsplitstring[1];
                                }
                                optionsplitstring = instancestring.Split(' ');
                                if (optionsplitstring.Length == 2)
                                {
                                    int.TryParse(optionsplitstring[1], out instance);
                                }
                            }
                        }
                        this.PrepareAndTriggerAction(triggerCh.Service, instance, channel, triggerCh.Name);
                    }
                    else
                    {
                        this.PrintMessageToDebugSp("Service channel " + triggerCh.Service + " not found for action " + triggerCh.Name, traceLog: true);
                    }
                }
            }
            catch (Exception ex)
            {
                this.PrintMessageToDebugSp("Execption in the SpHandler_ValueReceived: " + Sydefen.Utils.ExceptionHelper.GetaAllMessages(ex));
            }
        }

        /// <summary>
        /// Sends the action only when stored values exist for this service, instance, channel and
        /// action; otherwise nothing happens. The arrays are sized by the number of stored values
        /// and filled in ArgumentIndex order, so arguments at index 0 and 1 become names ["A","B"].
        /// Indexes beyond the array size are skipped.
        /// </summary>
        private bool PrepareAndTriggerAction(string service, int instance, string channel, string action)
        {
            bool success = false;
            // check if all parameter are already set
            if (this._ServiceActionArgumentValues.ContainsKey(service)
                && this._ServiceActionArgumentValues[service].ContainsKey(instance)
                && this._ServiceActionArgumentValues[service][instance].ContainsKey(channel)
                && this._ServiceActionArgumentValues[service][instance][channel].ContainsKey(action))
            {
                string[] pNames = new string[this._ServiceActionArgumentValues[service][instance][channel][action].Keys.Count];
                object[] pValue = new object[this._ServiceActionArgumentValues[service][instance][channel][action].Keys.Count];
                string[] pDataTypes = new string[this._ServiceActionArgumentValues[service][instance][channel][action].Keys.Count];
                // Loops over the channel map but reads the value map with the same names. This
                // relies on FillChannelMap adding both entries together for every argument.
                foreach (UpnpChannel channelArgument in this._ServiceActionArgumentChannels[service][instance][channel][action].Values)
                {
                    if (pNames.Length > channelArgument.ArgumentIndex)
                    {
                        pNames[channelArgument.ArgumentIndex] = channelArgument.Name;
                        pValue[channelArgument.ArgumentIndex] = this._ServiceActionArgumentValues[service][instance][channel][action][channelArgument.Name];
                        pDataTypes[channelArgument.ArgumentIndex] = this._ServiceActionArgumentChannels[service][instance][channel][action][channelArgument.Name].DataType;
                    }
                }

                UpnpChannel serviceChannel = null;
                if (this._ServiceChannels.ContainsKey(service))
                {
                    serviceChannel = this._ServiceChannels[service];
                }
                if (serviceChannel != null)
                {
                    UpnpChannel deviceCh = null;
                    if (this._DeviceChannels.ContainsKey(serviceChannel.ParentId))
                    {
                        deviceCh = this._DeviceChannels[serviceChannel.ParentId];
                    }
                    if (deviceCh != null)
                    {
                        UpnpSendDataParameter tempParameter = new UpnpSendDataParameter()
                        {
                            DeviceServiceId = deviceCh.Uuid + "#" + serviceChannel.Name,
                            Action = action,
                            ParameterNames = pNames,
                            Parameter = pValue,
                            ParameterDataTypes = pDataTypes
                        };
                        ThreadPool.QueueUserWorkItem(this.SendData, tempParameter);
                    }
                    else
                    {
                        this.PrintMessageToDebugSp("Device channel not found for service " + serviceChannel.Name, traceLog: true);
                    }
                }
                else
                {
                    this.PrintMessageToDebugSp("Service channel " + service + " not found.", traceLog: true);
                }
            }
            return success;
        }

        /// <summary>
        /// Stores the received value as the current argument value. When the channel has
        /// TriggerAction set, it then fires the whole action.
        /// </summary>
        private void SpHandler_ActionArgumentTrigger(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!DriverActivated)
            {
                return;
            }

            UpnpChannel triggerCh = null;
            if (_AllChannelsBySpName.ContainsKey(sharedProperty.Name))
            {
                triggerCh = _AllChannelsBySpName[sharedProperty.Name];
            }
            if (triggerCh == null)
            {
                return;
            }
            try
            {
                if (triggerCh.ChannelType == ChannelTypes.Argument)
                {
                    int instance = 0;
                    string channel = "";

                    UpnpChannel serviceChannel = null;
                    if (this._ServiceChannels.ContainsKey(triggerCh.Service))
                    {
                        serviceChannel = this._ServiceChannels[triggerCh.Service];
                    }
                    if (serviceChannel != null)
                    {
                        // rendering control special case: add possibility of specyfing the instance id and channel 
                        // the SpName is created by fixed prefix + instance + channel + fixed suffix + Action + Argument
                        // ex. UpnpDevice#P8MX_900_CX#RenderingControl_Action_0_Master_VolumeUp_DesiredVolume 
                        if (serviceChannel.Urn.Contains(":RenderingControl:"))
                        {
                            string[] splitstring = sharedProperty.Name.Split('#');
                            // Argument property names carry one more segment than trigger names.
                            // This handler needs more than seven parts and reads the instance and
                            // channel from the sixth and fifth parts from the end.
                            if (splitstring.Length > 7)
                            {
                                string instancestring = splitstring[splitstring.Length - 6];
                                string channelstring = splitstring[splitstring.Length - 5];
                                string[] optionsplitstring = channelstring.Split(' ');
                                if (optionsplitstring.Length == 2)
                                {
                                    channel = optionsplitstring[1];
                                }
                                optionsplitstring = instancestring.Split(' ');
                                if (optionsplitstring.Length == 2)
                                {
                                    int.TryParse(optionsplitstring[1], out instance);
                                }
                            }
                        }

                        // check if all parameter are already set
                        if (this._ServiceActionArgumentValues.ContainsKey(triggerCh.Service)
                            && this._ServiceActionArgumentValues[triggerCh.Service].ContainsKey(instance)
                            && this._ServiceActionArgumentValues[triggerCh.Service][instance].ContainsKey(channel)
                            && this._ServiceActionArgumentValues[triggerCh.Service][instance][channel].ContainsKey(triggerCh.Action))
                        {
                            // change value in the dictionary holding the action channels
                            if (!this._ServiceActionArgumentValues[triggerCh.Service][instance][channel][triggerCh.Action].ContainsKey(triggerCh.Name))
                            {
                                this._ServiceActionArgumentValues[triggerCh.Service][instance][channel][triggerCh.Action].Add(triggerCh.Name, value);
                            }
                            else
                            {
                                this._ServiceActionArgumentValues[triggerCh.Service][instance][channel][triggerCh.Action][triggerCh.Name] = value;
                            }
                        }

                        // Without TriggerAction, the value only waits in the map until a trigger
                        // property fires the action.
                        if (triggerCh.TriggerAction)
                        {
                            this.PrepareAndTriggerAction(triggerCh.Service, instance, channel, triggerCh.Action);
                        }
                    }
                    else
                    {
                        this.PrintMessageToDebugSp("Service channel " + triggerCh.Service + " not found for action " + triggerCh.Name, traceLog: true);
                    }

                }
            }
            catch (Exception ex)
            {
                this.PrintMessageToDebugSp("Execption in the SpHandler_ValueReceived: " + Sydefen.Utils.ExceptionHelper.GetaAllMessages(ex));
            }
        }

        private void SPHandler_Update(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // The poll runs on a background task that is neither awaited nor observed.
            Task t = Task.Factory.StartNew(() =>
            {
                this.PollVariables();
            });
        }

        private void SPHandler_DebugVerbose(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // Values that are not boolean leave the verbose setting unchanged.
            if (Conversion.SydefenValueChecker.IsBoolean(value))
            {
                Verbose = ((bool)Conversion.SydefenValueConverter.ConvertToBooleanDotNetType(value));
            }
        }

        /// <summary>
        /// Acts only on a change of state: off to on starts the wrapper, on to off runs CleanUp.
        /// The same state again only rewrites the flag. The persisted DriverOnOff parameter is not
        /// changed here.
        /// </summary>
        private void SPHandler_DriverOnOff(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (Conversion.SydefenValueChecker.IsBoolean(value))
            {
                bool newValue = ((bool)Conversion.SydefenValueConverter.ConvertToBooleanDotNetType(value));
                if (newValue
                    && !DriverActivated)
                {
                    this.InitUpnp();
                }
                else if (!newValue
                    && DriverActivated)
                {
                    this.CleanUp();
                }
                DriverActivated = newValue;
            }
        }

        /// <summary>
        /// Needs _device from SetMasterDevice. The handlers are attached before Init so events
        /// raised during discovery are received. Errors are written to the Debug output and the
        /// trace, and the component keeps running.
        /// </summary>
        private void InitUpnp()
        {
            SimpleTrace.Info("Component Init started: " + Name);
            int startTick = System.Environment.TickCount;
            StopRequested = false;
            // Null marks the connection state as unknown until the first connection change event
            // arrives.
            this._spOutDriverState.SendValue(null);
            try
            {
                this._upnp = new UpnpWrapper(Apis.MiniUpnpC, this._device.UUID);
                this._upnp.OnServiceEvent += _upnp_OnServiceEvent;
                this._upnp.OnDeviceConnectionchanged += _upnp_OnDeviceConnectionchanged;
                this._upnp.OnDebug += _upnp_OnDebug;
                this._upnp.OnVariableChanged += _upnp_OnVariableChanged;
                this.PrintMessageToDebugSp("Initiating device discovery.");
               
                // init the wrapper
                this._upnp.Init();
            }
            catch (Exception ex)
            {
                this.PrintMessageToDebugSp("Error initializing Upnp: " + ex.Message, traceLog: false);
                SimpleTrace.Error("Component Init exception: " + Name + " -> " + ex.Message);
            }

            SimpleTrace.Info(string.Format("Component Init done: {0} -> {1}ms", Name, System.Environment.TickCount - startTick));
        }


        /// <summary>
        /// Replaces any running timer. An interval of 0 or less leaves no timer running. The
        /// System.Timers.Timer fires repeatedly, because AutoReset defaults to true.
        /// </summary>
        private void StartCyclicTimer()
        {
            if (_CyclicTimer != null)
            {
                this.StopCyclicTimer();
            }

            if (this._Property_CyclicUpdateinterval > 0)
            {
                this._CyclicTimer = new System.Timers.Timer();
                this._CyclicTimer.Interval = (1000 * this._Property_CyclicUpdateinterval);
                //Avoid multiple subscriptions
                this._CyclicTimer.Elapsed -= new ElapsedEventHandler(this._CyclicTimer_Elapsed);
                this._CyclicTimer.Elapsed += new ElapsedEventHandler(this._CyclicTimer_Elapsed);
                this._CyclicTimer.Start();
            }

            return;
        }

        /// <summary>
        /// Stops the cyclic update timer
        /// </summary>
        private void StopCyclicTimer()
        {
            // Detaches the handler before disposing so the stopped timer can no longer raise a
            // poll.
            if (this._CyclicTimer != null)
            {
                this._CyclicTimer.Elapsed -= new ElapsedEventHandler(this._CyclicTimer_Elapsed);
                this._CyclicTimer.Stop();
                this._CyclicTimer.Dispose();
                this._CyclicTimer = null;
            }
        }

        /// <summary>
        /// Event that is triggered by the cyclic timer.
        /// Updates all state variables.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _CyclicTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // The poll is moved to a task so the timer thread does not block on device reads.
            Task t = Task.Factory.StartNew(() =>
            {
                this.PollVariables();
            });
        }

        /// <summary>
        /// Poll all Variables and distribute new values in their shared properties. Error messages are sent to trace and 
        /// the debug shared property
        /// </summary>
        private void PollVariables()
        {
            // Skips the call when a poll is already running. ReadAllStateVariables fills
            // stateVariables by ref, with an error text in error. Exceptions are written to the
            // Debug output and the trace.
            if (this.scriptRunning)
            {
                PrintMessageToDebugSp("polling already in progress - skipping.");
                return;
            }

            this.scriptRunning = true;
            String error = null;
            try
            {
                if (this._upnp != null)
                {
                    if (!this._upnp.ReadAllStateVariables(ref this.stateVariables, out error))
                    {
                        PrintMessageToDebugSp("Success polling variables", verboseOnly: true);
                    }
                    else
                    {
                        PrintMessageToDebugSp("Error polling variables: " + error, traceLog: true);
                    }
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("Error polling variables: " + ex.Message, traceLog: true);
            }
            // The flag is reset after the try/catch, so an exception cannot leave polling blocked.
            this.scriptRunning = false;
        }

        private void _upnp_OnVariableChanged(VariableChangedEventArgs Args)
        {
            PrintMessageToDebugSp(string.Format("Variable {0}#{1} changed to {2}", Args.service, Args.variable, Args.newValue), verboseOnly: true);
            // Only the LastChange variable with a string value is parsed; every other change is
            // only logged in verbose mode. In `<Event><InstanceID val="0"><Volume channel="Master"
            // val="20"/></InstanceID></Event>`, variable Volume of instance 0 on channel Master
            // gets "20".
            if (Args.variable.Equals("LastChange") && Args.newValue.GetType() == typeof(string))
            {
                try
                {
                    XDocument doc = XDocument.Parse((string)Args.newValue);

                    // check if root node is an event
                    if (doc.Root.Name.LocalName.Equals("Event"))
                    {
                        foreach (XElement el in doc.Root.Elements())
                        {
                            // check if there is an instance id -> only instance ids are supported!!
                            if (el.Name.LocalName.Equals("InstanceID"))
                            {
                                int instance = -1;
                                XAttribute instanceAttribute = el.Attribute("val");
                                if (instanceAttribute != null)
                                {
                                    // An InstanceID whose val does not parse as an integer skips
                                    // all of its child elements.
                                    if (int.TryParse(instanceAttribute.Value, out instance))
                                    {
                                        foreach (XElement valueElement in el.Elements())
                                        {
                                            string variableName = valueElement.Name.LocalName;
                                            XAttribute valueAttribute = valueElement.Attribute("val");
                                            object value = null;
                                            if (valueAttribute != null)
                                            {
                                                value = valueAttribute.Value;
                                            }
                                            // Elements without a channel attribute use "". That is
                                            // the same key under which FillChannelMap stores
                                            // variables of services other than RenderingControl.
                                            string channel = "";
                                            XAttribute channelAttribute = valueElement.Attribute("channel");
                                            if (channelAttribute != null)
                                            {
                                                channel = channelAttribute.Value;
                                            }

                                            if (this._VariableChannels.ContainsKey(Args.deviceServiceId)
                                                && this._VariableChannels[Args.deviceServiceId].ContainsKey(instance)
                                                && this._VariableChannels[Args.deviceServiceId][instance].ContainsKey(channel)
                                                && this._VariableChannels[Args.deviceServiceId][instance][channel].ContainsKey(variableName))
                                            {
                                                UpnpChannel channelVar = this._VariableChannels[Args.deviceServiceId][instance][channel][variableName];
                                                if (channelVar != null && channelVar.ChannelType == ChannelTypes.Variable)
                                                {

                                                    // The name is built with the variable's Service.
                                                    // Service is the service's HierarchicalName, so it
                                                    // matches the name InitDynamicProperties created.
                                                    SharedProperty sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromRenderingControlChannelName(channelVar.HierarchicalName, channelVar.Service, (byte)instance, channel));
                                                    if (sp != null)
                                                    {
                                                        // The text value is converted with the channel's
                                                        // DataType before sending. A missing val attribute
                                                        // passes null into the conversion.
                                                        object sendValue = UpnpHelperFunctions.GetConvertedValue(channelVar.DataType, value);
                                                        sp.SendValue(sendValue);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    // Any parse error drops the whole LastChange event and is reported once,
                    // whatever the verbose setting.
                    this.PrintMessageToDebugSp("Exception parsing LastChange variable (should be valid xml)", traceLog: true, verboseOnly: false);
                }
            }
        }

        /// <summary>
        /// Wrapper debug text is forwarded with the wrapper's verbose flag and without a trace
        /// entry.
        /// </summary>
        void _upnp_OnDebug(DebugEventArgs Args)
        {
            this.PrintMessageToDebugSp(Args.message, false, Args.verbose);
        }

        /// <summary>
        /// Each connection change is reported in the Debug output and mirrored into DriverState as
        /// true or false.
        /// </summary>
        void _upnp_OnDeviceConnectionchanged(DeviceConnectionChangedEventArgs Args)
        {
            if (Args.connected)
            {
                PrintMessageToDebugSp("Device connected/discovered with ip=" + Args.ip);
            }
            else
            {
                PrintMessageToDebugSp("Device disconnected/lost.");
            }
            if (_spOutDriverState != null)
            {
                _spOutDriverState.SendValue(Args.connected);
            }
        }


        /// <summary>
        /// Only logs. Send errors and resets always appear; successful responses appear only in
        /// verbose mode. A response whose data is not InvokeRespnseData is logged as an invoke
        /// error.
        /// </summary>
        private void _upnp_OnServiceEvent(UPnPServiceEventArgs Args)
        {
            if (Args.eventType == UPnPServiceEventTypes.EVENTTYPE_SEND_ERROR)
            {
                InvokeRespnseData responseData = null;
                if (Args.data.GetType() == typeof(InvokeRespnseData))
                {
                    responseData = (InvokeRespnseData)Args.data;
                    PrintMessageToDebugSp("Invoke Error: Service=" + Args.serviceId + ", Method=" + responseData.MethodName + ", Error=" + responseData.Error);
                }
                else
                {
                    PrintMessageToDebugSp("Invoke Error: Service=" + Args.serviceId);
                }
            }
            if (Args.eventType == UPnPServiceEventTypes.EVENTTYPE_SEND_RESPONSE)
            {
                InvokeRespnseData responseData = null;
                if (Args.data.GetType() == typeof(InvokeRespnseData))
                {
                    responseData = (InvokeRespnseData)Args.data;
                    PrintMessageToDebugSp("Invoke Response: Service=" + Args.serviceId + ", Method=" + responseData.MethodName + ", ReturnValue=" + responseData.ReturnValue.ToString(), verboseOnly: true);
                }
                else
                {
                    PrintMessageToDebugSp("Invoke Error: Service=" + Args.serviceId);
                }
            }
            if (Args.eventType == UPnPServiceEventTypes.EVENTTYPE_RESET)
            {
                PrintMessageToDebugSp("Service Reset: Service=" + Args.serviceId);
            }
        }

        public override Boolean ShowInDataPointListWindow()
        {
            // The component is kept out of the data point list window.
            return false;
        }

        /// <summary>
        /// Messages marked verboseOnly are dropped unless verbose mode is on. With traceLog, the
        /// text is also written to the trace at error level with the prefix "Upnp: ".
        /// </summary>
        private void PrintMessageToDebugSp(string message, Boolean traceLog = false, Boolean verboseOnly = false)
        {
            if (!verboseOnly
                || this.Verbose)
            {
                string debugMessage = message;
                if (_spOutDebug != null)
                {
                    _spOutDebug.SendValue(debugMessage);
                }
                if (traceLog)
                {
                    SimpleTrace.Error("Upnp: " + message);
                }
            }
        }

        /// <summary>
        /// Stores perilous runtime values
        /// </summary>
        private void RuntimeValuesStore()
        {
            // Do nothing here
        }


        /// <summary>
        /// Loads perilous runtime values
        /// </summary>
        private void RuntimeValuesLoad()
        {
        }

        /// <summary>
        /// Method to fill all state variables
        /// </summary>
        private void FillChannelMap()
        {
            // All maps are rebuilt from scratch. The passes run in a fixed order: service and
            // device channels first, because the variable and argument passes look them up.
            this._ServiceActionArgumentValues.Clear();
            this._ServiceActionArgumentChannels.Clear();
            this._ServiceChannels.Clear();
            this._DeviceChannels.Clear();
            this._VariableChannels.Clear();
            this.stateVariables.Clear();

            foreach (UpnpChannel a_Channel in _Property_Channels.Values)
            {
                if (a_Channel.ChannelType == ChannelTypes.Service)
                {
                    // On a duplicate name or ID, the first channel in the list is kept.
                    if (!this._ServiceChannels.ContainsKey(a_Channel.HierarchicalName))
                    {
                        this._ServiceChannels.Add(a_Channel.HierarchicalName, a_Channel);
                    }
                }
                else if (a_Channel.ChannelType == ChannelTypes.Device)
                {
                    if (!this._DeviceChannels.ContainsKey(a_Channel.ID))
                    {
                        this._DeviceChannels.Add(a_Channel.ID, a_Channel);
                    }
                }
            }

            foreach (UpnpChannel a_Channel in _Property_Channels.Values)
            {
                if (a_Channel.ChannelType == ChannelTypes.Variable)
                {

                    UpnpChannel serviceChannel = null;
                    if (this._ServiceChannels.ContainsKey(a_Channel.Service))
                    {
                        serviceChannel = this._ServiceChannels[a_Channel.Service];
                    }
                    // A variable whose service or device cannot be resolved gets no map entry and
                    // is never polled or updated.
                    if (serviceChannel != null)
                    {
                        UpnpChannel deviceChannel = null;
                        if (this._DeviceChannels.ContainsKey(serviceChannel.ParentId))
                        {
                            deviceChannel = this._DeviceChannels[serviceChannel.ParentId];
                        }
                        if (deviceChannel != null)
                        {
                            string deviceServiceString = deviceChannel.Uuid + "#" + serviceChannel.Name;
                            if (!this.stateVariables.ContainsKey(deviceServiceString))
                            {
                                this.stateVariables.Add(deviceServiceString, new Dictionary<string, Object>());
                            }
                            // Seeded with null so ReadAllStateVariables knows which variables to
                            // read.
                            if (!this.stateVariables[deviceServiceString].ContainsKey(a_Channel.Name))
                            {
                                this.stateVariables[deviceServiceString].Add(a_Channel.Name, null);
                            }

                            // rendering control special case: add possibility of specyfing the instance id and channel 
                            if (serviceChannel.Urn.Contains(":RenderingControl:"))
                            {
                                // all instances and channels
                                for (int day = 0; day < serviceChannel.InstanceCount; day++)
                                {
                                    // A RenderingControl variable is registered for every instance
                                    // and channel. InstanceCount 1 with Channels "Master" gives
                                    // one entry at instance 0 and channel "Master". Other services
                                    // use instance 0 and channel "".
                                    string[] channels = serviceChannel.Channels.Split(';');
                                    foreach (string channel in channels)
                                    {
                                        if (!this._VariableChannels.ContainsKey(deviceServiceString))
                                        {
                                            this._VariableChannels.Add(deviceServiceString, new Dictionary<int, Dictionary<string, Dictionary<string, UpnpChannel>>>());
                                        }
                                        if (!this._VariableChannels[deviceServiceString].ContainsKey(day))
                                        {
                                            this._VariableChannels[deviceServiceString].Add(day, new Dictionary<string, Dictionary<string, UpnpChannel>>());
                                        }
                                        if (!this._VariableChannels[deviceServiceString][day].ContainsKey(channel))
                                        {
                                            this._VariableChannels[deviceServiceString][day].Add(channel, new Dictionary<string, UpnpChannel>());
                                        }
                                        if (!this._VariableChannels[deviceServiceString][day][channel].ContainsKey(a_Channel.Name))
                                        {
                                            this._VariableChannels[deviceServiceString][day][channel].Add(a_Channel.Name, a_Channel);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                if (!this._VariableChannels.ContainsKey(deviceServiceString))
                                {
                                    this._VariableChannels.Add(deviceServiceString, new Dictionary<int, Dictionary<string, Dictionary<string, UpnpChannel>>>());
                                }
                                if (!this._VariableChannels[deviceServiceString].ContainsKey(0))
                                {
                                    this._VariableChannels[deviceServiceString].Add(0, new Dictionary<string, Dictionary<string, UpnpChannel>>());
                                }
                                if (!this._VariableChannels[deviceServiceString][0].ContainsKey(""))
                                {
                                    this._VariableChannels[deviceServiceString][0].Add("", new Dictionary<string, UpnpChannel>());
                                }
                                if (!this._VariableChannels[deviceServiceString][0][""].ContainsKey(a_Channel.Name))
                                {
                                    this._VariableChannels[deviceServiceString][0][""].Add(a_Channel.Name, a_Channel);
                                }
                            }
                        }
                    }

                }

            }

            foreach (UpnpChannel a_Channel in _Property_Channels.Values)
            {
                try
                {
                    if (a_Channel.ChannelType == ChannelTypes.Argument)
                    {
                        UpnpChannel serviceChannel = null;
                        if (this._ServiceChannels.ContainsKey(a_Channel.Service))
                        {
                            serviceChannel = this._ServiceChannels[a_Channel.Service];
                        }
                        // If the argument's service is not configured, serviceChannel is null and
                        // reading Urn throws. The empty catch below then skips that argument.
                        if (serviceChannel.Urn.Contains(":RenderingControl:"))
                        {
                            // all instances and channels
                            for (int day = 0; day < serviceChannel.InstanceCount; day++)
                            {
                                string[] channels = serviceChannel.Channels.Split(';');
                                foreach (string channel in channels)
                                {
                                    // Starts from the default value. InstanceID gets the loop's
                                    // instance number and Channel gets the channel name, for
                                    // example 1 and "LF". These two arguments have no shared
                                    // property, so they are always sent with these values.
                                    object value = a_Channel.DefaultValue;
                                    if (a_Channel.Name.Equals("InstanceID"))
                                    {
                                        value = day;
                                    }
                                    else if (a_Channel.Name.Equals("Channel"))
                                    {
                                        value = channel;
                                    }

                                    if (!this._ServiceActionArgumentValues.ContainsKey(a_Channel.Service))
                                    {
                                        this._ServiceActionArgumentValues.Add(a_Channel.Service, new Dictionary<int, Dictionary<string, Dictionary<string, Dictionary<string, object>>>>());
                                    }
                                    if (!this._ServiceActionArgumentValues[a_Channel.Service].ContainsKey(day))
                                    {
                                        this._ServiceActionArgumentValues[a_Channel.Service].Add(day, new Dictionary<string, Dictionary<string, Dictionary<string, object>>>());
                                    }
                                    if (!this._ServiceActionArgumentValues[a_Channel.Service][day].ContainsKey(channel))
                                    {
                                        this._ServiceActionArgumentValues[a_Channel.Service][day].Add(channel, new Dictionary<string, Dictionary<string, object>>());
                                    }
                                    if (!this._ServiceActionArgumentValues[a_Channel.Service][day][channel].ContainsKey(a_Channel.Action))
                                    {
                                        this._ServiceActionArgumentValues[a_Channel.Service][day][channel].Add(a_Channel.Action, new Dictionary<string, object>());
                                    }
                                    // Only the first argument with a given name is kept. Both maps
                                    // are filled side by side, so PrepareAndTriggerAction finds a
                                    // channel for every stored value.
                                    if (!this._ServiceActionArgumentValues[a_Channel.Service][day][channel][a_Channel.Action].ContainsKey(a_Channel.Name))
                                    {
                                        this._ServiceActionArgumentValues[a_Channel.Service][day][channel][a_Channel.Action].Add(a_Channel.Name, value);
                                    }
                                    if (!this._ServiceActionArgumentChannels.ContainsKey(a_Channel.Service))
                                    {
                                        this._ServiceActionArgumentChannels.Add(a_Channel.Service, new Dictionary<int, Dictionary<string, Dictionary<string, Dictionary<string, UpnpChannel>>>>());
                                    }
                                    if (!this._ServiceActionArgumentChannels[a_Channel.Service].ContainsKey(day))
                                    {
                                        this._ServiceActionArgumentChannels[a_Channel.Service].Add(day, new Dictionary<string, Dictionary<string, Dictionary<string, UpnpChannel>>>());
                                    }
                                    if (!this._ServiceActionArgumentChannels[a_Channel.Service][day].ContainsKey(channel))
                                    {
                                        this._ServiceActionArgumentChannels[a_Channel.Service][day].Add(channel, new Dictionary<string, Dictionary<string, UpnpChannel>>());
                                    }
                                    if (!this._ServiceActionArgumentChannels[a_Channel.Service][day][channel].ContainsKey(a_Channel.Action))
                                    {
                                        this._ServiceActionArgumentChannels[a_Channel.Service][day][channel].Add(a_Channel.Action, new Dictionary<string, UpnpChannel>());
                                    }
                                    if (!this._ServiceActionArgumentChannels[a_Channel.Service][day][channel][a_Channel.Action].ContainsKey(a_Channel.Name))
                                    {
                                        this._ServiceActionArgumentChannels[a_Channel.Service][day][channel][a_Channel.Action].Add(a_Channel.Name, a_Channel);
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Services other than RenderingControl keep one value set per action
                            // under instance 0 and channel "", seeded with each argument's default
                            // value.
                            if (!this._ServiceActionArgumentValues.ContainsKey(a_Channel.Service))
                            {
                                this._ServiceActionArgumentValues.Add(a_Channel.Service, new Dictionary<int, Dictionary<string, Dictionary<string, Dictionary<string, object>>>>());
                            }
                            if (!this._ServiceActionArgumentValues[a_Channel.Service].ContainsKey(0))
                            {
                                this._ServiceActionArgumentValues[a_Channel.Service].Add(0, new Dictionary<string, Dictionary<string, Dictionary<string, object>>>());
                            }
                            if (!this._ServiceActionArgumentValues[a_Channel.Service][0].ContainsKey(""))
                            {
                                this._ServiceActionArgumentValues[a_Channel.Service][0].Add("", new Dictionary<string, Dictionary<string, object>>());
                            }
                            if (!this._ServiceActionArgumentValues[a_Channel.Service][0][""].ContainsKey(a_Channel.Action))
                            {
                                this._ServiceActionArgumentValues[a_Channel.Service][0][""].Add(a_Channel.Action, new Dictionary<string, object>());
                            }
                            if (!this._ServiceActionArgumentValues[a_Channel.Service][0][""][a_Channel.Action].ContainsKey(a_Channel.Name))
                            {
                                this._ServiceActionArgumentValues[a_Channel.Service][0][""][a_Channel.Action].Add(a_Channel.Name, a_Channel.DefaultValue);
                            }

                            if (!this._ServiceActionArgumentChannels.ContainsKey(a_Channel.Service))
                            {
                                this._ServiceActionArgumentChannels.Add(a_Channel.Service, new Dictionary<int, Dictionary<string, Dictionary<string, Dictionary<string, UpnpChannel>>>>());
                            }
                            if (!this._ServiceActionArgumentChannels[a_Channel.Service].ContainsKey(0))
                            {
                                this._ServiceActionArgumentChannels[a_Channel.Service].Add(0, new Dictionary<string, Dictionary<string, Dictionary<string, UpnpChannel>>>());
                            }
                            if (!this._ServiceActionArgumentChannels[a_Channel.Service][0].ContainsKey(""))
                            {
                                this._ServiceActionArgumentChannels[a_Channel.Service][0].Add("", new Dictionary<string, Dictionary<string, UpnpChannel>>());
                            }
                            if (!this._ServiceActionArgumentChannels[a_Channel.Service][0][""].ContainsKey(a_Channel.Action))
                            {
                                this._ServiceActionArgumentChannels[a_Channel.Service][0][""].Add(a_Channel.Action, new Dictionary<string, UpnpChannel>());
                            }
                            if (!this._ServiceActionArgumentChannels[a_Channel.Service][0][""][a_Channel.Action].ContainsKey(a_Channel.Name))
                            {
                                this._ServiceActionArgumentChannels[a_Channel.Service][0][""][a_Channel.Action].Add(a_Channel.Name, a_Channel);
                            }
                        }
                    }
                }
                catch
                {

                }
            }
        }


    }
}
