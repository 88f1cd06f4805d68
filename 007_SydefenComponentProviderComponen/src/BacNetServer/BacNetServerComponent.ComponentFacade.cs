/*
 * Handles the BACnet server component's lifecycle and configuration. At initialisation it
 * registers four shared properties for each channel that is not a file object. After load it links
 * channels to their shared properties, restores a stored device instance id and rebuilds the
 * communication settings object from the individual fields. TriggerValue takes configuration
 * changes by internal property name once the base class has declined them. It passes each change
 * to a handler that casts or converts the value, stores it in a _Property_ field and reports
 * failure through the error message. Dispose and TurnOff hand CleanUp to a background task.
 */
using System;
using System.IO.BACnet;
using System.Threading;
using System.Threading.Tasks;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.BacNet;
using Sydefen.Definitions.BacNet.ApplicationLayer.Property;
using Sydefen.Definitions.BacNetCommon;
using Sydefen.Definitions.BacNetServer;
using Sydefen.Definitions.DataPoint;
using Sydefen.Resources;
using BacnetObjectTypes = Sydefen.Definitions.BacNet.BacnetObjectTypes;

namespace Sydefen.ComponentProvider.Components.BacNetServer
{
    public partial class BacNetServerComponent : SydefenComponent, IDataConfigAccess
    {
        /// <summary>
        /// Returns the resource display string for a BACnet object type through a plain switch.
        /// Only the types listed here have a case. Any other value matches no case, and the method
        /// returns the value rs was given at the start.
        /// </summary>
        public string GetObjectTypeString(BacnetObjectTypes type)
        {
            var rs = "";

            switch (type)
            {
                case BacnetObjectTypes.OBJECT_BINARY_INPUT: rs = InvisibleRes.ENUM_BACNET_OBJECTTYPE_BINARY_INPUT; break;
                case BacnetObjectTypes.OBJECT_BINARY_OUTPUT: rs         = InvisibleRes.ENUM_BACNET_OBJECTTYPE_BINARY_OUTPUT; break;
                case BacnetObjectTypes.OBJECT_BINARY_VALUE: rs          = InvisibleRes.ENUM_BACNET_OBJECTTYPE_BINARY_VALUE; break;
                case BacnetObjectTypes.OBJECT_ANALOG_INPUT: rs          = InvisibleRes.ENUM_BACNET_OBJECTTYPE_ANALOG_INPUT; break;
                case BacnetObjectTypes.OBJECT_ANALOG_OUTPUT: rs         = InvisibleRes.ENUM_BACNET_OBJECTTYPE_ANALOG_OUTPUT; break;
                case BacnetObjectTypes.OBJECT_ANALOG_VALUE: rs          = InvisibleRes.ENUM_BACNET_OBJECTTYPE_ANALOG_VALUE; break;
                case BacnetObjectTypes.OBJECT_LARGE_ANALOG_VALUE: rs    = InvisibleRes.ENUM_BACNET_OBJECTTYPE_LARGE_ANALOG_VALUE; break;
                case BacnetObjectTypes.OBJECT_TREND_LOG: rs             = InvisibleRes.ENUM_BACNET_OBJECTTYPE_TRENDLOG; break;
                case BacnetObjectTypes.OBJECT_MULTI_STATE_INPUT: rs     = InvisibleRes.ENUM_BACNET_OBJECTTYPE_MULTI_STATE_INPUT; break;
                case BacnetObjectTypes.OBJECT_MULTI_STATE_OUTPUT: rs    = InvisibleRes.ENUM_BACNET_OBJECTTYPE_MULTI_STATE_OUTPUT; break;
                case BacnetObjectTypes.OBJECT_MULTI_STATE_VALUE: rs     = InvisibleRes.ENUM_BACNET_OBJECTTYPE_MULTI_STATE_VALUE; break;
                case BacnetObjectTypes.OBJECT_INTEGER_VALUE: rs         = InvisibleRes.ENUM_BACNET_OBJECTTYPE_INTEGER_VALUE; break;
                case BacnetObjectTypes.OBJECT_POSITIVE_INTEGER_VALUE: rs= InvisibleRes.ENUM_BACNET_OBJECTTYPE_POSITIVE_INTEGER_VALUE; break;
                case BacnetObjectTypes.OBJECT_TIME_PATTERN_VALUE: rs    = InvisibleRes.ENUM_BACNET_OBJECTTYPE_TIME_PATTERN_VALUE; break;
                case BacnetObjectTypes.OBJECT_TIME_VALUE: rs            = InvisibleRes.ENUM_BACNET_OBJECTTYPE_TIME_VALUE; break;
                case BacnetObjectTypes.OBJECT_DATE_PATTERN_VALUE: rs    = InvisibleRes.ENUM_BACNET_OBJECTTYPE_DATE_PATTERN_VALUE; break;
                case BacnetObjectTypes.OBJECT_DATE_VALUE: rs            = InvisibleRes.ENUM_BACNET_OBJECTTYPE_DATE_VALUE; break;
                case BacnetObjectTypes.OBJECT_DATETIME_PATTERN_VALUE: rs= InvisibleRes.ENUM_BACNET_OBJECTTYPE_DATETIME_PATTERN_VALUE; break;
                case BacnetObjectTypes.OBJECT_DATETIME_VALUE: rs        = InvisibleRes.ENUM_BACNET_OBJECTTYPE_DATETIME_VALUE; break;
                case BacnetObjectTypes.OBJECT_LIGHTING_OUTPUT: rs       = InvisibleRes.ENUM_BACNET_OBJECTTYPE_LIGHTING_VALUE; break;
                case BacnetObjectTypes.OBJECT_FILE: rs                  = InvisibleRes.ENUM_BACNET_OBJECTTYPE_FILE; break;
                case BacnetObjectTypes.OBJECT_SCHEDULE: rs              = InvisibleRes.ENUM_BACNET_OBJECTTYPE_SCHEDULE; break;
                case BacnetObjectTypes.OBJECT_NOTIFICATION_CLASS: rs    = InvisibleRes.ENUM_BACNET_OBJECTTYPE_NOTIFICATION_CLASS; break;
                case BacnetObjectTypes.OBJECT_OCTETSTRING_VALUE: rs     = InvisibleRes.ENUM_BACNET_OBJECTTYPE_OCTETSTRING_VALUE; break;
                case BacnetObjectTypes.OBJECT_CHARACTERSTRING_VALUE: rs = InvisibleRes.ENUM_BACNET_OBJECTTYPE_CHARACTERSTRING_VALUE; break;
            }

            return rs;
        }


        #region component facade

        #region initialisation

        /// <summary>
        /// Registers the per-channel shared properties. Each name comes from
        /// GetSpNameFromChannelName, which combines the channel name with one of four suffixes, so
        /// channel names must give distinct shared property names.
        /// </summary>
        public override void InitDynamicProperties()
        {
            // The base class registers its own properties first, and the channel properties are
            // added after them.
            base.InitDynamicProperties();

            //fill complete sharedproperty list
            foreach (var channel in _Property_Channels.Values)
            {
                // Channels whose object type is OBJECT_FILE are skipped completely and get none of
                // the four properties.
                if (channel.ObjectType != BacnetObjectTypes.OBJECT_FILE)
                {
                    // The value property is the only one registered here with separate send and
                    // receive types and a handler. Values arriving on it are routed to
                    // SPHandler_ValueChannelReceived.
                    base.SharedProperties.AddSharedProperty(GetID, Sydefen.Definitions.BacNetServer.HelperFunctions.GetSpNameFromChannelName(channel.Name, "DynSpValue"), 
                        channel.GetTypeSending(), channel.GetTypeReceiving(), 
                        SPHandler_ValueChannelReceived);
                    // Unit, text representation and limit-exceeded are registered with a single
                    // type and no handler. Limit-exceeded uses DataPointBooleanValue, and the
                    // other two use string.
                    base.SharedProperties.AddSharedProperty(GetID, Sydefen.Definitions.BacNetServer.HelperFunctions.GetSpNameFromChannelName(channel.Name, "DynSpUnit"), 
                        typeof(string));
                    base.SharedProperties.AddSharedProperty(GetID, Sydefen.Definitions.BacNetServer.HelperFunctions.GetSpNameFromChannelName(channel.Name, "DynSpTextRepresentation"), typeof(string));
                    base.SharedProperties.AddSharedProperty(GetID, Sydefen.Definitions.BacNetServer.HelperFunctions.GetSpNameFromChannelName(channel.Name, "DynSpLimitExceeded"), typeof(DataPointBooleanValue));
                }
            }
        }

        /// <summary>
        /// Restores runtime state after the component's stored properties are loaded. It links
        /// channels to shared properties, takes over the driver switch and applies a stored device
        /// instance id. It then rebuilds the channel map and dictionaries, and finally assembles
        /// _Property_CommunicationSettings from the individual fields.
        /// </summary>
        public override void AfterLoad()
        {
            base.AfterLoad();

            foreach (var channel in _Property_Channels.Values)
            {
                // The lookup uses the channel's Name as the internal name. If nothing is found or
                // the result is not a SharedProperty, the pattern match fails and the channel
                // keeps whatever SPID it already had.
                if (base.SharedProperties.GetSharedPropertyByInternalName(channel.Name) is SharedProperty sharedProperty) 
                {
                    channel.SPID = sharedProperty.SPID;
                }
            }
            // The runtime flag _DriverActivated mirrors the stored _Property_DriverOnOff. TurnOn
            // and TriggerDriverOnOff set it the same way.
            _DriverActivated = _Property_DriverOnOff;
            
            // load config-files
            var deviceInstance = ConfigValuesLoad("DeviceInstanceId");

            // A value written by TriggerDeviceInstanceId through ConfigValuesStore overrides the
            // id restored with the component. When no stored value exists, the loaded id stays as
            // it is.
            if(deviceInstance!=null)
            {
                try
                {
                    // Convert.ToUInt32 accepts numeric types and numeric strings, for example
                    // "1234" becomes 1234. A negative number or text that is not a number throws,
                    // and the empty catch then leaves both the property and the channel list
                    // unchanged.
                    _Property_DeviceInstanceId = Convert.ToUInt32(deviceInstance);
                    _Property_Channels.DeviceInstanceID = _Property_DeviceInstanceId;
                }
                catch
                {
                    // ignored
                }
            }

            // The channel map is filled before the dictionaries are rebuilt. TriggerProperties and
            // TriggerChannelsChanged call FillChannelMap again after their own updates.
            FillChannelMap();
            UpdateDictionaries();

            // These assignments run whether or not the stored id was applied above. This makes
            // sure the channel list always carries the component's current id and object name once
            // loading is done.
            _Property_Channels.DeviceInstanceID = _Property_DeviceInstanceId;
            _Property_Channels.InstanceObjectName = _Property_DeviceInstanceObjectName;

            // After load, the individual _Property_ fields are the source and the settings object
            // is derived from them; TriggerCommunicationSettings copies the other way. MaxSegments
            // is cast to int. ProposedWindowSize is narrowed from int to byte, and in the default
            // unchecked context only the low eight bits survive, so 300 would become 44.
            _Property_CommunicationSettings = new BacNetCommunicationSettings
            {
                BacnetMaxSegments = (int)_Property_MaxSegments,
                CommunicationType = _Property_CommunicationType,
                IPAddress = _Property_IPAddress,
                Port = _Property_Port,
                SecureConnectionConfig = _Property_SecureConfiguration,
                TcpInterfaceFriendlyName = _Property_TcpInterfaceFriendlyName,
                DontFragment = _Property_DontFragment,
                ExclusivePort = _Property_ExclusivePort,
                MaxPayload = _Property_MaxPayload,
                Timeout = _Property_Timeout,
                ProposedWindowSize = (byte) _Property_ProposedWindowSize,
                Retries = _Property_Retries
            };
        }

        /// <summary>
        /// Starts CleanUp on a background task and does not wait for it. base.Dispose therefore
        /// runs straight away, and CleanUp may still be running after Dispose has returned.
        /// </summary>
        public override void Dispose()
        {
            Task.Factory.StartNew(() => { CleanUp(); });
            base.Dispose();
        }
        #endregion

        #region on - off

        /// <summary>
        /// Base start-up runs first. The runtime driver flag is then re-armed from the stored
        /// on/off property, so a driver switched off in configuration stays inactive after TurnOn.
        /// </summary>
        public override void TurnOn()
        {
            base.TurnOn();
            // Uses the same copy as AfterLoad and TriggerDriverOnOff.
            _DriverActivated = _Property_DriverOnOff;
        }

        /// <summary>
        /// As in Dispose, CleanUp runs on a task that is not awaited, so base.TurnOff proceeds at
        /// once. _DriverActivated is not changed here.
        /// </summary>
        public override void TurnOff()
        {
            Task.Factory.StartNew(() => { CleanUp(); });
            base.TurnOff();
        }

        #endregion

        #region trigger values

        /// <summary>
        /// Applies a configuration change by internal property name. The base class gets the first
        /// chance. Only if it returns false does the name reach the chain below, where exactly one
        /// handler runs and its result is returned.
        /// </summary>
        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            var triggered = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);

            // When the base class has already handled the name, none of the handlers below runs.
            // Because of this, a name the base class handles cannot be taken over here.
            if (!triggered)
            {
                // The comparisons use C# string equality, which is ordinal and case-sensitive. The
                // prefixes differ between entries: "PropertyPort" and "PropertyIPAddress" carry
                // "Property", while "Timeout" and "MaxPayload" do not. A caller must send the
                // exact name shown.
                if (sInternalPropertyName == "Channels")
                {
                    triggered = TriggerChannelsChanged(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "UseUtcTime")
                {
                    triggered = TriggerUseUtcTime(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "Properties")
                {
                    triggered = TriggerProperties(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "CommunicationSettings")
                {
                    triggered = TriggerCommunicationSettings(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "UseBooleanForBinaryObjects")
                {
                    triggered = TriggerUseBooleanForBinaryObjects(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "TcpInterfaceFriendlyName")
                {
                    triggered = TriggerTcpInterfaceFriendlyName(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "CommunicationType")
                {
                    triggered = TriggerCommunicationType(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "SecureConfiguration")
                {
                    triggered = TriggerSecureConfiguration(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "PropertyObjectTypes")
                {
                    triggered = TriggerObjectTypes(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "PropertyUnits")
                {
                    triggered = TriggerUnits(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "PropertyTextStrings")
                {
                    triggered = TriggerTextStrings(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "MaxPayload")
                {
                    triggered = TriggerMaxPayload(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "DontFragment")
                {
                    triggered = TriggerDontFragment(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "MaxSegments")
                {
                    triggered = TriggerMaxSegments(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "ProposedWindowSize")
                {
                    triggered = TriggerProposedWindowSize(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "PropertyDriverOnOff")
                {
                    triggered = TriggerDriverOnOff(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "PropertyIPAddress")
                {
                    triggered = TriggerIPAddress(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "Timeout")
                {
                    triggered = TriggerTimeout(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "Retries")
                {
                    triggered = TriggerRetries(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "PropertyPort")
                {
                    triggered = TriggerPort(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "PropertyExclusivePort")
                {
                    triggered = TriggerExclusivePort(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "PropertyDirectedBroadcast")
                {
                    triggered = TriggerDirectedBroadcast(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "StartDelay")
                {
                    triggered = TriggerStartDelay(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "AllowOnlyOneSubscriptionProcessPerClientAndObject")
                {
                    triggered = TriggerAllowOnlyOneSubscriptionProcessPerClientAndObject(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "PriorizeRemotePropertyRequests")
                {
                    triggered = TriggerPriorizeRemotePropertyRequests(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "CovSupport")
                {
                    triggered = TriggerCovSupport(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "SingleThreadCovHandling")
                {
                    triggered = TriggerSingleThreadCovHandling(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "DeviceInstanceId")
                {
                    triggered = TriggerDeviceInstanceId(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "DeviceInstanceObjectName")
                {
                    triggered = TriggerDeviceInstanceObjectName(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "DeviceInstanceModelName")
                {
                    triggered = TriggerDeviceInstanceModelName(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "CytezaQueueSize")
                {
                    triggered = TriggerCytezaQueueSize(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "CytezaDelay")
                {
                    triggered = TriggerCytezaDelay(value, ref errorMessage);
                }
            }

            // A name matched by neither the base class nor any branch returns false. In that case
            // errorMessage holds only what the base call left in it.
            return triggered;
        }

        /// <summary>
        /// All handlers below follow one pattern. The result starts as false and becomes true only
        /// after the value is stored. Any exception is logged in full through SimpleTrace, its
        /// message is written to ErrorMessage, and false is returned.
        /// </summary>
        bool TriggerSecureConfiguration(object Value, ref string ErrorMessage)
        {
            var bRs = false;
            try
            {
                // A reference-type cast lets null through and stores it. Any other runtime type
                // throws InvalidCastException, and the property is left as it was.
                _Property_SecureConfiguration = (SecureConnectionConfig)Value;
                bRs = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }
            return bRs;
        }

        bool TriggerUseUtcTime(object Value, ref string ErrorMessage)
        {
            var bRs = false;
            try
            {
                // An unboxing cast to bool succeeds only for a boxed bool. A boxed int 1 or the
                // string "true" throws InvalidCastException, and null throws
                // NullReferenceException, so the flag stays unchanged.
                _Property_UseUtcTime = (bool)Value;
                bRs = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }
            return bRs;
        }

        bool TriggerUseBooleanForBinaryObjects(object Value, ref string ErrorMessage)
        {
            var bRs = false;
            try
            {
                _Property_UseBooleanForBinaryObjects = (bool)Value;
                bRs = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }
            return bRs;
        }

        bool TriggerTcpInterfaceFriendlyName(object Value, ref string ErrorMessage)
        {
            var bRs = false;
            try
            {
                _Property_TcpInterfaceFriendlyName = (string)Value;
                bRs = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }
            return bRs;
        }

        bool TriggerCommunicationType(object Value, ref string ErrorMessage)
        {
            var bRs = false;
            try
            {
                _Property_CommunicationType = (CommunicationType)Value;
                bRs = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }
            return bRs;
        }

        bool TriggerAllowOnlyOneSubscriptionProcessPerClientAndObject(object Value, ref string ErrorMessage)
        {
            var bRs = false;
            try
            {
                _Property_AllowOnlyOneSubscriptionProcessPerClientAndObject = (bool)Value;
                bRs = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }
            return bRs;
        }

        bool TriggerPriorizeRemotePropertyRequests(object Value, ref string ErrorMessage)
        {
            var bRs = false;
            try
            {
                _Property_PriorizeRemotePropertyRequests = (bool)Value;
                bRs = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }
            return bRs;
        }

        bool TriggerSingleThreadCovHandling(object Value, ref string ErrorMessage)
        {
            var bRs = false;
            try
            {
                _Property_SingleThreadCovHandling = (bool)Value;
                bRs = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }
            return bRs;
        }

        bool TriggerCovSupport(object Value, ref string ErrorMessage)
        {
            var bRs = false;
            try
            {
                _Property_COVSupport = (bool)Value;
                bRs = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }
            return bRs;
        }

        bool TriggerMaxPayload(object Value, ref string ErrorMessage)
        {
            var bRs = false;
            try
            {
                // The unboxing cast needs a boxed int. A boxed long such as 1476L throws even
                // though it fits in an int. The handlers that use Convert.ToInt32 accept such
                // values.
                _Property_MaxPayload = (int)Value;
                bRs = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }
            return bRs;
        }

        bool TriggerMaxSegments(object Value, ref string ErrorMessage)
        {
            var bRs = false;
            try
            {
                // The stored value is the enum itself. AfterLoad turns it back into an int for the
                // settings object.
                _Property_MaxSegments = (BacnetMaxSegments)Value;
                bRs = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }
            return bRs;
        }

        bool TriggerProposedWindowSize(object Value, ref string ErrorMessage)
        {
            var bRs = false;
            try
            {
                // The window size is kept as an int here. It is narrowed to a byte only when
                // AfterLoad builds the settings object.
                _Property_ProposedWindowSize = (int)Value;
                bRs = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }
            return bRs;
        }

        bool TriggerDontFragment(object Value, ref string ErrorMessage)
        {
            var bRs = false;
            try
            {
                _Property_DontFragment = (bool)Value;
                bRs = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }
            return bRs;
        }

        bool TriggerTextStrings(object Value, ref string ErrorMessage)
        {
            var bRs = false;
            try
            {
                // The list is stored first, so UpdateDictionaries works from the new text strings.
                // The channel list then receives _MultiStateRepresentations as it stands after
                // that rebuild. If UpdateDictionaries throws, the new list is already stored but
                // the channel list still holds the previous dictionary.
                _Property_TextStrings = (SerializableIntStringListKeyValuePairList)Value;
                UpdateDictionaries();
                _Property_Channels.MultiStateRepresentations = _MultiStateRepresentations;
                bRs = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }
            return bRs;
        }

        bool TriggerUnits(object Value, ref string ErrorMessage)
        {
            var bRs = false;
            try
            {
                // The same order as for text strings applies. The units list is stored, the
                // dictionaries are rebuilt, and then the channel list is given _Units.
                _Property_Units = (SerializableStringLongKeyValuePairList)Value;
                UpdateDictionaries();
                _Property_Channels.Units = _Units;
                bRs = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }
            return bRs;
        }

        bool TriggerObjectTypes(object Value, ref string ErrorMessage)
        {
            var bRs = false;
            try
            {
                // The same order again: the object type list is stored, the dictionaries are
                // rebuilt, and then the channel list is given _ObjectTypeIds.
                _Property_ObjectTypes = (SerializableBacNetObjectTypeIntKeyValuePairList)Value;
                UpdateDictionaries();
                _Property_Channels.ObjectTypeIds = _ObjectTypeIds;
                bRs = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }
            return bRs;
        }

        /// <summary>
        /// Stores the whole settings object and then copies each of its fields into the matching
        /// _Property_ field, which is the reverse of what AfterLoad does. Code that reads the
        /// individual fields therefore sees the new values straight away.
        /// </summary>
        bool TriggerCommunicationSettings(object Value, ref string ErrorMessage)
        {
            var bRs = false;
            try
            {
                _Property_CommunicationSettings = (BacNetCommunicationSettings)Value;
                // The settings object holds MaxSegments as an int, so it is cast back to the enum
                // type used by the _Property_MaxSegments field.
                _Property_MaxSegments = (BacnetMaxSegments)_Property_CommunicationSettings.BacnetMaxSegments;
                _Property_CommunicationType = _Property_CommunicationSettings.CommunicationType;
                _Property_IPAddress = _Property_CommunicationSettings.IPAddress;
                _Property_Port = _Property_CommunicationSettings.Port;
                _Property_SecureConfiguration = _Property_CommunicationSettings.SecureConnectionConfig;
                _Property_TcpInterfaceFriendlyName = _Property_CommunicationSettings.TcpInterfaceFriendlyName;
                _Property_DontFragment = _Property_CommunicationSettings.DontFragment;
                _Property_ExclusivePort = _Property_CommunicationSettings.ExclusivePort;
                _Property_MaxPayload = _Property_CommunicationSettings.MaxPayload;
                _Property_Timeout = _Property_CommunicationSettings.Timeout;
                _Property_ProposedWindowSize = _Property_CommunicationSettings.ProposedWindowSize;
                _Property_Retries = _Property_CommunicationSettings.Retries;

                bRs = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }
            return bRs;
        }

        /// <summary>
        /// The result comes entirely from SetDynamicSharedProperties_Properties. That method
        /// catches its own exceptions, so a failure there returns false without setting
        /// ErrorMessage, and FillChannelMap still runs. ErrorMessage is set only when the cast or
        /// FillChannelMap throws.
        /// </summary>
        bool TriggerProperties(object Value, ref string ErrorMessage)
        {
            var bRs = false;
            try
            {
                var tempProperties = (BacNetServerPropertyList)Value;
                bRs = SetDynamicSharedProperties_Properties(tempProperties);
                FillChannelMap();
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }

            return bRs;
        }

        /// <summary>
        /// Applies a new channel list. The device id and object name are read from the incoming
        /// list before the shared properties are reconciled. Afterwards, _Property_Channels is
        /// given the id, the name and the component's three dictionaries, and then the channel map
        /// is rebuilt.
        /// </summary>
        bool TriggerChannelsChanged(object Value, ref string ErrorMessage)
        {
            var bRs = false;
            try
            {
                var tempChannels = (BacNetServerChannelList)Value;
                // These values come from the incoming list, so a channel change can also change
                // the device instance id. Unlike TriggerDeviceInstanceId, this path does not write
                // the id to the config store.
                _Property_DeviceInstanceId = tempChannels.DeviceInstanceID;
                _Property_DeviceInstanceObjectName = tempChannels.InstanceObjectName;
                bRs = SetDynamicSharedProperties_Channels(tempChannels);
                // These values are set on whatever _Property_Channels refers to once the
                // reconciliation is done. Object types, text representations and units come from
                // the component's dictionaries rather than from the incoming list.
                _Property_Channels.DeviceInstanceID = _Property_DeviceInstanceId;
                _Property_Channels.InstanceObjectName = _Property_DeviceInstanceObjectName;
                _Property_Channels.ObjectTypeIds = _ObjectTypeIds;
                _Property_Channels.MultiStateRepresentations = _MultiStateRepresentations;
                _Property_Channels.Units = _Units;
                FillChannelMap();
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }

            return bRs;
        }

        /// <summary>
        /// Updates both the stored switch and the runtime flag. Without the second assignment, the
        /// new setting would take effect only at the next TurnOn or AfterLoad.
        /// </summary>
        bool TriggerDriverOnOff(object Value, ref string ErrorMessage)
        {
            var bRs = false;
            try
            {
                _Property_DriverOnOff = (bool)Value;
                _DriverActivated = _Property_DriverOnOff;
                bRs = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }
            return bRs;
        }

        bool TriggerIPAddress(object Value, ref string ErrorMessage)
        {
            bool bRs = false;
            try
            {
                _Property_IPAddress = (String)Value;
                bRs = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }
            return bRs;
        }

        bool TriggerCytezaQueueSize(object Value, ref string ErrorMessage)
        {
            bool bRs = false;
            try
            {
                // Convert.ToInt32 accepts any convertible value: the string "12" becomes 12, a
                // double 3.6 is rounded to 4, and null gives 0. Text that is not a number throws
                // FormatException, and the stored value stays as it was.
                _Property_CytezaQueuesize = Convert.ToInt32(Value);
                bRs = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }
            return bRs;
        }

        bool TriggerCytezaDelay(object Value, ref string ErrorMessage)
        {
            bool bRs = false;
            try
            {
                _Property_CytezaDelay = Convert.ToInt32(Value);
                bRs = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }
            return bRs;
        }

        bool TriggerDeviceInstanceObjectName(object Value, ref string ErrorMessage)
        {
            var bRs = false;
            try
            {
                // Convert.ToString does not throw on null. The object name is also passed to the
                // channel list straight away, while the model name in the next handler stays on
                // the component only.
                _Property_DeviceInstanceObjectName = Convert.ToString(Value);
                _Property_Channels.InstanceObjectName = _Property_DeviceInstanceObjectName;
                bRs = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }
            return bRs;
        }

        bool TriggerDeviceInstanceModelName(object Value, ref string ErrorMessage)
        {
            var bRs = false;
            try
            {
                _Property_DeviceInstanceModelName = Convert.ToString(Value);
                bRs = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }
            return bRs;
        }

        /// <summary>
        /// Changing the device instance id updates three places in order: the component field, the
        /// channel list and the config store. AfterLoad reads the stored id back and gives it
        /// priority over the one restored with the component.
        /// </summary>
        bool TriggerDeviceInstanceId(object Value, ref string ErrorMessage)
        {
            var bRs = false;
            try
            {
                // The value must fit the range of uint. For example, -1 throws OverflowException
                // before anything is assigned, so neither the channels nor the config store
                // change.
                _Property_DeviceInstanceId = Convert.ToUInt32(Value);
                _Property_Channels.DeviceInstanceID = _Property_DeviceInstanceId;
                // The value is written only after both in-memory copies are updated. A failure
                // inside the store still returns false, even though the field and the channel list
                // already hold the new id.
                ConfigValuesStore("DeviceInstanceId", _Property_DeviceInstanceId);
                bRs = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }
            return bRs;
        }

        bool TriggerStartDelay(object Value, ref string ErrorMessage)
        {
            var bRs = false;
            try
            {
                _Property_StartDelay = Convert.ToInt32(Value);
                bRs = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }
            return bRs;
        }

        bool TriggerRetries(object Value, ref string ErrorMessage)
        {
            bool bRs = false;
            try
            {
                _Property_Retries = Convert.ToInt32(Value);
                bRs = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }
            return bRs;
        }

        bool TriggerTimeout(object Value, ref string ErrorMessage)
        {
            bool bRs = false;
            try
            {
                _Property_Timeout = Convert.ToInt32(Value);
                bRs = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }
            return bRs;
        }

        bool TriggerPort(object Value, ref string ErrorMessage)
        {
            bool bRs = false;
            try
            {
                _Property_Port = Convert.ToInt32(Value);
                bRs = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }
            return bRs;
        }

        bool TriggerDirectedBroadcast(object Value, ref string ErrorMessage)
        {
            bool bRs = false;
            try
            {
                // Convert.ToBoolean accepts "True" or "false" strings and numbers, where any
                // nonzero number gives true, and null gives false. A string such as "yes" throws
                // FormatException.
                _Property_DirectedBroadcast = Convert.ToBoolean(Value);
                bRs = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }
            return bRs;
        }

        bool TriggerExclusivePort(object Value, ref string ErrorMessage)
        {
            bool bRs = false;
            try
            {
                _Property_ExclusivePort = Convert.ToBoolean(Value);
                bRs = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }
            return bRs;
        }

        /// <summary>
        /// Reconciles the shared properties for a new property list. It returns true unless the
        /// trimmer throws, in which case the exception is logged and false is returned. This method
        /// does not assign _Property_Properties itself.
        /// </summary>
        bool SetDynamicSharedProperties_Properties(BacNetServerPropertyList newList) 
        {
            var bRs = true;
            try
            {
                // The trimmer receives the component id, the shared property registry,
                // SPHandler_PropertyReceived as the handler, the new list, the current list and
                // the communication facade singleton.
                BacNetServerChannelSharedPropertyCandidateListTrimmer_Properties.Trim(GetID, SharedProperties, SPHandler_PropertyReceived,
                    newList, _Property_Properties, ComponentCommunicationFacade.Singleton);
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                bRs = false;
            }

            return bRs;
        }

        #endregion

        #endregion component facade
    }
}
