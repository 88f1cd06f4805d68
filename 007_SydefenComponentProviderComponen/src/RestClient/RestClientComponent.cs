/*
 * Runs REST endpoint calls from shared properties. Each configured channel gets a trigger
 * property, a response property and a response-code property. It also gets one input property per
 * parameter-profile field and one output property per response-profile field or JSON container.
 * Values written to fields are scaled and stored on the channel; a trigger field, or an
 * auto-trigger root profile once all fields are set, makes CallEndpoint send the channel's field
 * JSON through RestClientWrapper on a background task. The JSON reply is walked token by token,
 * and each '#'-separated path is matched against the response profile to publish scaled values or
 * raw JSON. A cyclic timer polls channels that have an interval, and the refresh token is kept in
 * both the config database and runtime values, with the newer time stamp winning on load.
 */
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Component.ModelDefinition;
using Sydefen.ComponentModel;
using Sydefen.ComponentModel.Facade;
using Sydefen.ComponentUtils;
using Sydefen.ComponentUtils.RestClient;
using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.RestClient;
using Sydefen.Layer.Communication.Definitions;
using Sydefen.Utils;
using Sydefen.Utils.ConfigDBManager;
using Sydefen.Utils.Conversion;
using Sydefen.Utils.TimeTools;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Sydefen.ComponentProvider.Components.RestClient
{
    /// <summary>
    /// Its configuration is a channel list, parameter and response profile lists and a connection;
    /// through IDataConfigAccess the host can hand it a config database that holds the refresh
    /// token.
    /// </summary>
    public class RestClientComponent : SydefenComponent, IDataConfigAccess
    {
        /// <summary>
        /// Verbose gates messages sent with verboseOnly. DriverActivated starts true and is
        /// overwritten from the DriverOnOff property in AfterLoad and TurnOn; while it is false
        /// both request handlers return at once.
        /// </summary>
        bool Verbose = false;
        bool DriverActivated = true;
        /// <summary>
        /// Profiles keyed by their numeric ID, rebuilt in InitDynamicProperties and InitRestClient;
        /// the CommonHelperFunctions calls use them to resolve a field's parent chain into its
        /// hierarchical name.
        /// </summary>
        Dictionary<int,DeviceProfile> _ParameterProfilesById = new Dictionary<int, DeviceProfile>();
        Dictionary<int,DeviceProfile> _ResponseProfilesById = new Dictionary<int, DeviceProfile>();
        /// <summary>
        /// Null until InitRestClient has run on its background task; the request handlers check it
        /// and drop values until then.
        /// </summary>
        RestClientWrapper RestClient;
        /// <summary>
        /// Filled in InitRestClient with the first profile seen per ProfileId; later duplicates are
        /// ignored and entries are never removed.
        /// </summary>
        private Dictionary<string, DeviceProfile> _ParameterProfilesByProfileId = new Dictionary<string, DeviceProfile>();
        private Dictionary<string, DeviceProfile> _ResponseProfilesByProfileId = new Dictionary<string, DeviceProfile>();

        /// <summary>
        /// Created in InitRestClient; the GUID returned by RegisterTimer is what CleanUp
        /// unregisters.
        /// </summary>
        private CyclicTimerProvider _cyclicTimerProvider;
        private Guid _secondTimerGuid;

        /// <summary>
        /// Time stamp of the refresh token held in the connection. Starting at MinValue means
        /// CheckSetToken accepts the first stored token whose time stamp parses.
        /// </summary>
        private DateTime RefreshTokenTimeStamp = DateTime.MinValue;

        #region config values
        /// <summary>
        /// Config properties live in the base property store under the names registered in
        /// InitStaticProperties; each getter casts the stored object, so a value of another type
        /// under the same name throws here.
        /// </summary>
        public ChannelList _Property_Channels
        {
            get { return (ChannelList)base.GetValue("Channels"); }
            set { base.SetValue("Channels", value); }
        }
        public DeviceProfileList _Property_ParameterProfiles
        {
            get { return (DeviceProfileList)base.GetValue("ParameterProfiles"); }
            set { base.SetValue("ParameterProfiles", value); }
        }
        public DeviceProfileList _Property_ResponseProfiles
        {
            get { return (DeviceProfileList)base.GetValue("ResponseProfiles"); }
            set { base.SetValue("ResponseProfiles", value); }
        }
        public Connection _Property_Connection
        {
            get { return (Connection)base.GetValue("Connection"); }
            set { base.SetValue("Connection", value); }
        }
        public bool _Property_DriverOnOff
        {
            get { return (bool)base.GetValue("DriverOnOff"); }
            set { base.SetValue("DriverOnOff", value); }
        }
        #endregion

        #region runtime values
        /// <summary>
        /// Runtime shared properties created in InitStaticProperties: the debug output, the verbose
        /// switch and the two-way driver on/off.
        /// </summary>
        private SharedProperty _spOutDebug;
        private SharedProperty _spInVerbose;
        private SharedProperty _spInOutDriverOnOff;
        #endregion

        public override void InitStaticProperties()
        {
            base.InitStaticProperties();

            #region config values
            // Defaults are empty lists, an empty Connection and a driver switched off; the names
            // must match the strings used by the _Property_ accessors above.
            AddProperty("Channels", typeof(ChannelList), (ushort)VariableCharacteristic.None, new ChannelList());
            AddProperty("ParameterProfiles", typeof(DeviceProfileList), (ushort)VariableCharacteristic.None, new DeviceProfileList());
            AddProperty("ResponseProfiles", typeof(DeviceProfileList), (ushort)VariableCharacteristic.None, new DeviceProfileList());
            AddProperty("Connection", typeof(Connection), (ushort)VariableCharacteristic.None, new Connection());
            AddProperty("DriverOnOff", typeof(bool), (ushort)VariableCharacteristic.None, false);
            #endregion

            #region runtime values
            // Sp_DriverOnOff sends a DataPointBooleanValue and accepts bool or
            // DataPointBooleanValue; received values go to SPHandler_DriverOnOff, which starts or
            // stops the client on a change.
            _spInOutDriverOnOff = base.SharedProperties.AddSharedProperty(GetID, "Sp_DriverOnOff",
                    typeof(DataPointBooleanValue),
                    new Type[] { typeof(bool), typeof(DataPointBooleanValue) },
                    new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_DriverOnOff),
                    null, true);
            // Debug only sends strings and has no receive handler; PrintMessageToDebugSp is its
            // writer.
            _spOutDebug = base.SharedProperties.AddSharedProperty(GetID, "Debug", typeof(String), null, true);
            _spInVerbose = base.SharedProperties.AddSharedProperty(GetID, "DebugVerbose",
                    new Type[] { typeof(bool), typeof(DataPointBooleanValue) },
                    new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_DebugVerbose),
                    null, true);
            #endregion

            // Gives the channel list references to the current profile lists and connection. The
            // same three assignments follow AfterLoad and each config change in TriggerValue,
            // since those can replace the property objects.
            _Property_Channels.ParameterProfiles = _Property_ParameterProfiles;
            _Property_Channels.ResponseProfiles = _Property_ResponseProfiles;
            _Property_Channels.Connection = _Property_Connection;
        }

        /// <summary>
        /// Runs once all components are on. It keeps id and name for debug prefixes, starts the
        /// client in the background when enabled, publishes the driver state and seeds every
        /// parameter field with its profile default.
        /// </summary>
        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            base.SendValuesAfterAllComponentsAreTurnedOn();
            // Set here so that debug output from InitRestClient carries the component's name and
            // id as prefix.
            compId = base.ID.ToString();
            compName = base.Name.ToString();

            if (DriverActivated)
            {
                // InitRestClient runs off the calling thread, so the send below and the default
                // seeding do not wait for the connection to initialise.
                Task.Factory.StartNew(() =>
                {
                    InitRestClient();
                });
            }

            _spInOutDriverOnOff.SendValue(new DataPointBooleanValue(DriverActivated));

            foreach (Channel channel in this._Property_Channels.Values)
            {
                if (!String.IsNullOrEmpty(channel.ParameterProfile))
                {
                    // Only non-container profiles whose ProfileId equals the channel's parameter
                    // profile contribute fields; containers carry no value of their own.
                    foreach (DeviceProfile prof in _Property_ParameterProfiles.Values)
                    {
                        if (!prof.IsContainer)
                        {
                            if (prof.ProfileId.Equals(channel.ParameterProfile))
                            {
                                {
                                    List<string> names = CommonHelperFunctions.DeviceProfiles_GetAllSpNamesForProfileChannel(prof, _ParameterProfilesById);
                                    foreach (String name in names)
                                    {
                                        // The default is stored on the channel even when it is not
                                        // output, so GetFieldValueJsonString and AllFieldValuesSet
                                        // see it before any value arrives.
                                        channel.SetFieldValue(name, prof.DefaultValue);
                                        if (prof.OutputDefaultValues)
                                        {
                                            // The field SP name is rebuilt from channel and field
                                            // name with the same helper InitDynamicProperties
                                            // uses; a missing SP is skipped.
                                            SharedProperty sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromParameterField(channel, name));
                                            sp?.SendValue(prof.DefaultValue);

                                        }


                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Localises display names of dynamic SPs. At most one suffix is replaced with its resource
        /// text, the first match in the order JSON, trigger, response, response code. Then '['
        /// becomes '#[' and the two folder tokens are localised. An exception leaves the name
        /// partly rewritten and is ignored, and a non-empty result is copied back onto the SP.
        /// </summary>
        public override void GetAdditionalInfo(string spName, SharedPropertyInfo spinf)
        {
            if (string.IsNullOrEmpty(spName) || spinf == null)
            {
                return;
            }

            SharedProperty sp = base.SharedProperties.GetSharedPropertyByInternalName(spName);

            try
            {
                if (spName.EndsWith(SharedPropertyNames.SpNameSuffixJson))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace(SharedPropertyNames.SpNameSuffixJson, PDRes.GetString("RestClient.SpNameSuffixJson"));
                }
                else if (spName.EndsWith(SharedPropertyNames.SpNameSuffixTriggerEndpoint))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace(SharedPropertyNames.SpNameSuffixTriggerEndpoint, PDRes.GetString("RestClient.SpNameSuffixTriggerEndpoint"));
                }
                else if (spName.EndsWith(SharedPropertyNames.SpNameSuffixResponse))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace(SharedPropertyNames.SpNameSuffixResponse, PDRes.GetString("RestClient.SpNameSuffixResponse"));
                }
                else if (spName.EndsWith(SharedPropertyNames.SpNameSuffixResponseCode))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace(SharedPropertyNames.SpNameSuffixResponseCode, PDRes.GetString("RestClient.SpNameSuffixResponseCode"));
                }   
            
                // Example: a display name ending in 'values[2]' becomes 'values#[2]'.
                spinf.DisplayName = spinf.DisplayName.Replace("[", "#[");    
            
                spinf.DisplayName = spinf.DisplayName.Replace(SharedPropertyNames.SpNameFolderParameterFields, PDRes.GetString("RestClient.SpNameFolderParameterFields"));
                spinf.DisplayName = spinf.DisplayName.Replace(SharedPropertyNames.SpNameFolderResponseFields, PDRes.GetString("RestClient.SpNameFolderResponseFields"));

            }
            catch (Exception)
            {

            }

            if (sp != null && !string.IsNullOrEmpty(spinf.DisplayName))
            {
                sp.DisplayName = spinf.DisplayName;
            }
        }

        private static String TranslateDynSpName(String spName, string resKeyMidFix, string resKeySuffix)
        {
            String newSpNameDisplay;
            try
            {
                var index = spName.LastIndexOf("_", StringComparison.Ordinal);
                newSpNameDisplay = spName.Substring(0, index) + "#";

                var s = PDRes.GetString(resKeySuffix);
                if (!string.IsNullOrEmpty(s))
                {
                    newSpNameDisplay = newSpNameDisplay + s;
                }
                else
                {
                    newSpNameDisplay = spName;
                }
            }
            catch (Exception ex)
            {
                // nothing to do - return given name
                SimpleTrace.Error(ex.ToString());
                newSpNameDisplay = spName;
            }

            return newSpNameDisplay;
        }

        /// <summary>
        /// CleanUp is queued on a task and not awaited, so the base switch-off goes ahead at once.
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
        /// Stops polling by unregistering the cyclic timer and keeps the RestClientWrapper. An
        /// exception is only traced, and the elapsed milliseconds come from the difference of two
        /// Environment.TickCount readings.
        /// </summary>
        private void CleanUp()
        {
            SimpleTrace.Info("Component CleanUp started: " + Name);
            int startTime = Environment.TickCount;

            try
            {
                // _cyclicTimerProvider is null when InitRestClient never ran, and then nothing is
                // unregistered.
                _cyclicTimerProvider?.UnregisterRegisterTimer(_secondTimerGuid);
            }
            catch (Exception ex)
            {
                SimpleTrace.Info("Component CleanUp Exception: " + Name + " -> " + ex.Message);
            }

            int diffTime = (Environment.TickCount - startTime);
            SimpleTrace.Info(String.Format("Component CleanUp done: {0} -> {1}ms",Name, diffTime));
            PrintMessageToDebugSp("Clean up done.", false, false);

        }

        /// <summary>
        /// Creates the per-channel dynamic SPs. FillChannelMap reads _ParameterProfilesById and
        /// looks up SPs, and both are only filled further down; the map is built again in AfterLoad
        /// and InitRestClient.
        /// </summary>
        public override void InitDynamicProperties()
        {
            base.InitDynamicProperties();
            FillChannelMap();

            _ParameterProfilesById = CommonHelperFunctions.DeviceProfiles_GetProflesById(_Property_ParameterProfiles);
            _ResponseProfilesById = CommonHelperFunctions.DeviceProfiles_GetProflesById(_Property_ResponseProfiles);

            foreach (Channel channel in this._Property_Channels.Values)
            {
                #region add sp
                // Every channel gets a trigger SP that accepts any object and two string outputs
                // for the raw response and the HTTP status code, whether or not it has profiles.
                base.SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(channel.Name,SharedPropertyNames.SpNameSuffixTriggerEndpoint), null, new Type[] { typeof(object)}, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SpHandler_TrigerEndpoint), null, false, false);

                base.SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(channel.Name, SharedPropertyNames.SpNameSuffixResponse), typeof(String), null, null, null, false, false);
                base.SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(channel.Name, SharedPropertyNames.SpNameSuffixResponseCode), typeof(String), null, null, null, false, false);

                if (!String.IsNullOrEmpty(channel.ParameterProfile))
                {
                    foreach (DeviceProfile prof in _Property_ParameterProfiles.Values)
                    {
                        if (!prof.IsContainer)
                        {
                            if (prof.ProfileId.Equals(channel.ParameterProfile))
                            {
                                List<string> names = CommonHelperFunctions.DeviceProfiles_GetAllSpNamesForProfileChannel(prof, _ParameterProfilesById);
                                foreach (String name in names)
                                {
                                    // An error adding a single field SP is swallowed so that one
                                    // bad field does not stop the rest of the channel.
                                    try
                                    {
                                        // Parameter field SPs take their send and receive types
                                        // from the profile and route incoming values to
                                        // SpHandler_RequestFieldValueReceived.
                                        base.SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromParameterField(channel, name), prof.GetTypeSending(), prof.GetTypeReceiving(), new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SpHandler_RequestFieldValueReceived), null, false, false);
                                    }
                                    catch { }
                                }
                            }
                        }
                    }
                }
                if(!String.IsNullOrEmpty(channel.ResultProfile))
                {
                    foreach (DeviceProfile prof in _Property_ResponseProfiles.Values)
                    {
                        try
                        {
                            if (prof.ProfileId.Equals(channel.ResultProfile))
                            {

                                // A container only gets a JSON placeholder SP, which later
                                // receives the serialised sub-object. For a root container
                                // (ParentId -1) the own name is empty, so the placeholder name
                                // comes from AddParentToNames alone.
                                if (prof.IsContainer)
                                {
                                    List<String> namesOnly = new List<String> { (prof.ParentId != -1 ? prof.Name : "") };


                                    CommonHelperFunctions.DeviceProfiles_AddParentToNames(prof, _ResponseProfilesById, ref namesOnly);

                                    #region add placeholder for complete container..
                                    String namePlaceholder = namesOnly.First();
                                    base.SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromResponseField(channel, namePlaceholder, SharedPropertyNames.SpNameSuffixJson), typeof(String), null, null, null, false, false);
                                    if (prof.IsArray)
                                    {
                                        // An array container also gets one placeholder per
                                        // element, named with its index: NumberOfElements 3 on
                                        // 'items' gives 'items[0]', 'items[1]' and 'items[2]',
                                        // each passed through AddParentToNames.
                                        for (int i = 0; i < prof.NumberOfElements; ++i)
                                        {
                                            namesOnly = new List<string> { prof.ParentId != -1 ? prof.Name + "[" + i + "]" : "" };


                                            CommonHelperFunctions.DeviceProfiles_AddParentToNames(prof, _ResponseProfilesById, ref namesOnly);

                                            String namePlaceholder2 = namesOnly.First();
                                            base.SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromResponseField(channel, namePlaceholder2, SharedPropertyNames.SpNameSuffixJson), typeof(String), null, null, null, false, false);

                                        }
                                    }
                                    #endregion
                                }
                                else
                                {
                                    // Leaf response fields become send-only SPs; TriggerFieldSp
                                    // later looks them up under the same names.
                                    List<string> names = CommonHelperFunctions.DeviceProfiles_GetAllSpNamesForProfileChannel(prof, _ResponseProfilesById);
                                    foreach (String name in names)
                                    {
                                        try
                                        {
                                            base.SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromResponseField(channel, name), prof.GetTypeSending(), null, null, null, false, false);
                                        }
                                        catch { }
                                    }
                                }
                            }
                        }
                        catch (Exception)
                        {

                        }
                    }
                }
                #endregion


            }
        }

        /// <summary>
        /// After loading, links channels to their SP IDs, restores the refresh token, copies the
        /// driver switch and re-links lists and connection before the field map is rebuilt.
        /// </summary>
        public override void AfterLoad()
        {
            base.AfterLoad();

            foreach (Channel channel in this._Property_Channels.Values)
            {
                // A channel's SPID is only set when an SP exists whose internal name equals the
                // channel name.
                SharedProperty sp = base.SharedProperties.GetSharedPropertyByInternalName(channel.Name);
                if (sp != null)
                {
                    channel.SPID = sp.SPID;
                }
            }

            #region refresh token

            {
                // The token is read first from the config database and then from the runtime
                // store, and CheckSetToken keeps whichever has the newer time stamp. Example:
                // config at 10:00 and runtime at 10:05 leave the runtime token; with the times
                // swapped the config token stays.
                object rt = ConfigValuesLoad("RefreshToken");
                object rtts = ConfigValuesLoad("RefreshTokenTimeStamp");

                CheckSetToken(rt, rtts);
            }

            {
                object rt = GetRTValue("RefreshToken");
                object rtts = GetRTValue("RefreshTokenTimeStamp");

                CheckSetToken(rt, rtts);
            }
            #endregion

            // Copied after the token so that the later start in
            // SendValuesAfterAllComponentsAreTurnedOn follows the loaded switch.
            DriverActivated = this._Property_DriverOnOff;
            _Property_Channels.ParameterProfiles = _Property_ParameterProfiles;
            _Property_Channels.ResponseProfiles = _Property_ResponseProfiles;
            _Property_Channels.Connection = _Property_Connection;
            FillChannelMap();
            RuntimeValuesLoad();
        }


        /// <summary>
        /// CleanUp runs on a task that is not awaited; base.Dispose continues at once.
        /// </summary>
        public override void Dispose()
        {
            Task.Factory.StartNew(() => { CleanUp(); });
            base.Dispose();
        }

        /// <summary>
        /// Only the flag is copied here; the client is started from
        /// SendValuesAfterAllComponentsAreTurnedOn or from the DriverOnOff SP.
        /// </summary>
        public override void TurnOn()
        {
            base.TurnOn();
            DriverActivated = this._Property_DriverOnOff;
        }

        public override void TurnOff()
        {
            Task.Factory.StartNew(() => { CleanUp(); });
            base.TurnOff();
        }

        /// <summary>
        /// Applies a config change from outside. The base class handles its own properties first,
        /// and only when it returns false is the name matched here; a matched branch returns its
        /// own result or true. Any exception reports false with its message.
        /// </summary>
        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            bool ret = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);
            try
            {
                if (!ret)
                {
                    ret = true;
                    if (sInternalPropertyName == "Channels")
                    {
                        // A new channel list also carries the response profiles, which replace the
                        // current ones before the channel trimmer compares old and new channels.
                        ChannelList newList = (ChannelList)value;
                        _Property_ResponseProfiles = newList.ResponseProfiles;
                        ret = SetDynamicSharedProperties(newList);
                        _Property_Channels.ParameterProfiles = _Property_ParameterProfiles;
                        _Property_Channels.ResponseProfiles = _Property_ResponseProfiles;
                        _Property_Channels.Connection = _Property_Connection;
                        FillChannelMap();
                        // The connection's refresh token is stored with the current time, so on
                        // the next load CheckSetToken prefers it over older stored tokens.
                        ConfigValuesStore("RefreshToken", _Property_Connection.RefreshToken);
                        ConfigValuesStore("RefreshTokenTimeStamp", DateTime.Now.ToString("o"));
                        RuntimeValuesStore("RefreshToken");

                    }
                    else if (sInternalPropertyName == "ParameterProfiles")
                    {
                        DeviceProfileList newList = (DeviceProfileList)value;
                        // The trimmer gets the new and the current list; here only the channel
                        // list's reference is updated.
                        ret = SetDynamicSharedPropertiesParameterProfiles(newList);
                        _Property_Channels.ParameterProfiles = _Property_ParameterProfiles;


                    }
                    else if (sInternalPropertyName == "ResponseProfiles")
                    {
                        DeviceProfileList newList = (DeviceProfileList)value;
                        ret = SetDynamicSharedPropertiesResponseProfiles(newList);
                        _Property_Channels.ResponseProfiles = _Property_ResponseProfiles;


                    }
                    else if (sInternalPropertyName == "Connection")
                    {
                        // A new connection's token is saved with the current time, in the config
                        // database and runtime values alike.
                        this._Property_Connection = (Connection)value;
                        _Property_Channels.Connection = _Property_Connection;
                        ConfigValuesStore("RefreshToken", _Property_Connection.RefreshToken);
                        ConfigValuesStore("RefreshTokenTimeStamp", DateTime.Now.ToString("o"));
                        RuntimeValuesStore("RefreshToken");

                    }
                    else if (sInternalPropertyName == "DriverOnOff")
                    {
                        // Only the flag changes; unlike the Sp_DriverOnOff handler, no client is
                        // started or stopped here.
                        this._Property_DriverOnOff = Convert.ToBoolean(value);
                        DriverActivated = this._Property_DriverOnOff;
                    }
                    else
                    {
                        errorMessage = string.Format("Unknown property <{0}>", value);
                        ret = true;
                    }
                }
            }
            catch (Exception e)
            {
                ret = false;
                SimpleTrace.Error(e.ToString());
                errorMessage = e.Message;
            }

            return ret;
        }

        /// <summary>
        /// Hands the new and the current list to the trimmer, which works on the shared property
        /// collection; an exception is traced and turned into false for TriggerValue.
        /// </summary>
        private Boolean SetDynamicSharedPropertiesParameterProfiles(DeviceProfileList newList)
        {
            Boolean ret = true;
            try
            {
                ParameterProfilesSharedPropertyCandidateListTrimmer.Trim(GetID, base.SharedProperties, SpHandler_RequestFieldValueReceived, newList, _Property_ParameterProfiles, _Property_Channels, ComponentCommunicationFacade.Singleton);
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ret = false;
            }

            return ret;
        }

        private Boolean SetDynamicSharedPropertiesResponseProfiles(DeviceProfileList newList)
        {
            Boolean ret = true;
            try
            {
                // Response fields have no receive handler, so unlike the parameter trimmer no
                // callback is passed.
                ResponseProfilesSharedPropertyCandidateListTrimmer.Trim(GetID, base.SharedProperties, newList, _Property_ResponseProfiles, _Property_Channels, ComponentCommunicationFacade.Singleton);
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ret = false;
            }

            return ret;
        }

        private bool SetDynamicSharedProperties(ChannelList newList)
        {
            Boolean ret = true;
            try
            {
                // Passes both handlers that InitDynamicProperties uses for trigger and
                // parameter-field SPs.
                ChannelSharedPropertyCandidateListTrimmer.Trim(GetID, base.SharedProperties, SpHandler_TrigerEndpoint, SpHandler_RequestFieldValueReceived, newList, _Property_Channels, _Property_ParameterProfiles, _Property_ResponseProfiles, ComponentCommunicationFacade.Singleton);
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ret = false;
            }

            return ret;
        }

        #region property event handler
        /// <summary>
        /// Handles a value written to a parameter field SP. Channel, profile and field name come
        /// from the SP's GUID in the field map; the value is scaled, converted and stored on the
        /// channel. The endpoint is called if the field is a trigger or the channel's root profile
        /// auto-triggers with all fields set, and SPs missing from the map are ignored.
        /// </summary>
        private void SpHandler_RequestFieldValueReceived(Object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!DriverActivated || this.RestClient == null)
            {
                return;
            }
            Channel channel = null;
            DeviceProfile prof = null;
            string name = "";
            if (_SpToChannelAndProfileFieldMap.ContainsKey(sharedProperty.SPID.ID))
            {
                channel = _SpToChannelAndProfileFieldMap[sharedProperty.SPID.ID].channel;
                prof = _SpToChannelAndProfileFieldMap[sharedProperty.SPID.ID].profileFieldChannel;
                name = _SpToChannelAndProfileFieldMap[sharedProperty.SPID.ID].fieldName;
            }
            else
            {
                return;
            }




            // Numeric inputs are divided by the profile Factor, the inverse of the multiplication
            // in TriggerFieldSp. Example: Factor 10 and input 235 store 23.5.
            if (SydefenValueChecker.IsNumeric(value))
            {
                value = Convert.ToDouble(SydefenValueConverter.ConvertToNumericDotNetType(value)) / prof.Factor;
            }

            // For Int32 and UInt32 profiles the scaled double is converted back to that integer
            // type.
            if (prof.Type.DataType == TypeSurrogate.Create(typeof(Int32).FullName).DataType)
            {
                value = SydefenValueConverter.ConvertToInt32(value);
            }
            else if (prof.Type.DataType == TypeSurrogate.Create(typeof(UInt32).FullName).DataType)
            {
                value = Convert.ToUInt32(SydefenValueConverter.ConvertToNumericDotNetType(value));
            }

            // Values build up on the channel across calls, so a later trigger sends every field
            // set so far.
            channel.SetFieldValue(name, value);

            DeviceProfile triggerProfile = null;
            // The root profile is the entry with the channel's ProfileId and ParentId -1; only its
            // AutoTrigger flag counts.
            foreach (DeviceProfile tProf in _Property_ParameterProfiles.Values)
            {
                if (channel.ParameterProfile.Equals(tProf.ProfileId) && tProf.ParentId == -1)
                {
                    triggerProfile = tProf;
                    break;
                }
            }

            // Field names of the profile, collected in FillChannelMap; a profile with no entry
            // passes null to AllFieldValuesSet.
            List<String> autoTriggerNames = (_ParameterProfileFields.ContainsKey(channel.ParameterProfile) ? _ParameterProfileFields[channel.ParameterProfile] : null);
            if (prof.UseAsTrigger || (triggerProfile!=null && triggerProfile.AutoTrigger && channel.AllFieldValuesSet(autoTriggerNames)))
            {
                // The request runs on its own task; the value that caused it is already on the
                // channel and is not passed.
                CallEndpoint(channel, null);
            }
        }

        /// <summary>
        /// Performs one request on a background task. The body is the channel's field JSON when it
        /// has a parameter profile; otherwise it is the raw value from the trigger SP, or empty.
        /// Response text and status code are published after both success and failure, and
        /// exceptions go to the debug SP.
        /// </summary>
        private void CallEndpoint(Channel channel, object value = null)
        {
            Task.Factory.StartNew(() =>
            {
                try
                {
                    string paramJsonString = "";
                    if (string.IsNullOrEmpty(channel.ParameterProfile))
                    {
                        if (value != null)
                        {
                            paramJsonString = value.ToString();
                        }
                    }
                    else
                    {
                        paramJsonString = channel.GetFieldValueJsonString();
                    }
                    // When the call fails it still returns response, status code and error
                    // details, and all of them go into the debug message.
                    if (this.RestClient.CallEndpoint(channel.Endpoint, paramJsonString, channel.WebRequestType, channel.QueryFormat, out var responseString, out var httpStatusCode, out var errorDetails))
                    {
                        #region Profile fields receive
                        if (!String.IsNullOrEmpty(channel.ResultProfile))
                        {
                            JObject jsonObject = null;
                            try
                            {
                                // JObject.Parse only accepts an object at the root. An array or
                                // plain text throws and leaves jsonObject null;
                                // HandleProfileFields then catches the exception this causes, so
                                // no field SP is sent.
                                jsonObject = JObject.Parse(responseString);
                            }
                            catch
                            {
                                PrintMessageToDebugSp("Exception parsing message to json object: " + responseString, true, false);
                            }
                            String objectHierarchie = "";
                            HandleProfileFields(channel, jsonObject, objectHierarchie);
                        }
                        #endregion
                    }
                    else
                    {
                        PrintMessageToDebugSp($"Error performing request on endpoint {channel.Name}: Code={httpStatusCode}\r\nParameter JSON was:{paramJsonString}\r\nError was:{errorDetails}\r\nResponse was: {responseString}", false, false);
                    }
                    // These lookups use the same channel-name helper that created the SPs in
                    // InitDynamicProperties; null-conditional sends skip SPs that are not present.
                    SharedProperty spResponse = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, SharedPropertyNames.SpNameSuffixResponse));
                    SharedProperty spResponseCode = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, SharedPropertyNames.SpNameSuffixResponseCode));

                    spResponse?.SendValue(responseString);
                    spResponseCode?.SendValue(httpStatusCode);
                }
                catch (Exception e)
                {
                    PrintMessageToDebugSp("CallEndpoint() Exception: " + ExceptionHelper.GetaAllMessages(e), false, false);
                }
            });
        }

        /// <summary>
        /// Finds the channel by comparing each channel's trigger SP name with the incoming SP's
        /// name, in a linear scan; the received value only becomes the body for channels without a
        /// parameter profile.
        /// </summary>
        private void SpHandler_TrigerEndpoint(Object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!DriverActivated || this.RestClient == null)
            {
                return;
            }
            Channel channel = null;

            foreach (Channel ch in _Property_Channels.Values)
            {
                if (HelperFunctions.GetSpNameFromChannelName(ch.Name, SharedPropertyNames.SpNameSuffixTriggerEndpoint).Equals(sharedProperty.Name))
                {
                    channel = ch;
                    break;
                }
            }
            if (channel == null)
            {
                return;
            }
            CallEndpoint(channel, value);
        }
        #endregion

        #region handling of json response fields
        /// <summary>
        /// Walks the parsed response recursively. Objects and arrays first send their whole JSON
        /// text to their own path for container placeholders and then descend; properties descend
        /// into their value; primitives send JValue.Value. TriggerFieldSp decides whether an SP
        /// matches each path, and an exception silently ends that branch.
        /// </summary>
        private void HandleProfileFields(Channel channel, Object jsonObject, String objectHierarchie)
        {
            try
            {

                if (jsonObject.GetType() == typeof(JObject))
                {
                    JObject jO = (JObject)jsonObject;
                    // The root object's Path is empty; nested ones carry the Json.NET path such as
                    // 'data.items[0]'.
                    TriggerFieldSp(channel, jO.Path, jO.ToString());


                    foreach (JToken token in jO.Children())
                    {
                        HandleProfileFields(channel, token, objectHierarchie);
                    }

                }
                else if (jsonObject.GetType() == typeof(JArray))
                {
                    JArray jA = (JArray)jsonObject;
                    TriggerFieldSp(channel, jA.Path, jA.ToString());


                    foreach (JToken token in jA.Children())
                    {
                        HandleProfileFields(channel, token, objectHierarchie);
                    }

                }
                else if (jsonObject.GetType() == typeof(JProperty))
                {
                    JProperty jP = (JProperty)jsonObject;
                    // A JProperty's child is its value. Both branches recurse into it, and the
                    // second also appends the property name to objectHierarchie.
                    foreach (JToken token in jP.Children())
                    {
                        if (!token.HasValues)
                        {
                            HandleProfileFields(channel, token, objectHierarchie);

                        }
                        else
                        {
                            objectHierarchie = objectHierarchie + jP.Name;
                            HandleProfileFields(channel, token, objectHierarchie);

                        }

                    }

                }
                else if (jsonObject.GetType() == typeof(JValue))
                {
                    try
                    {
                        JValue jValue = (JValue)jsonObject;

                        String Path = jValue.Path;
                        // JValue.Value is the underlying CLR value, such as long, double, string,
                        // bool, null, or DateTime for strings Json.NET recognised as dates while
                        // parsing.
                        TriggerFieldSp(channel, Path, jValue.Value);

                    }
                    catch (Exception)
                    {
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Maps one Json.NET path to an SP and sends the value. The path is rewritten to the
        /// '#'-separated form of profile names and searched among response profiles with the
        /// channel's ResultProfile; container placeholders match whole JSON, leaf names match
        /// values. Leaf values are scaled or converted before sending, and a miss is reported to
        /// the debug SP only in verbose mode.
        /// </summary>
        private void TriggerFieldSp(Channel device, String path, object value)
        {
            try
            {
                // Json.NET writes property names with special characters as ['name']. Each bracket
                // is unwrapped and its dots are protected as '#$#' so they survive the separator
                // change. Example: data['a.b'].value becomes data.a#$#b.value, then
                // data#a#$#b#value, then data#a.b#value.
                while (path.Contains("['"))
                {
                    var begI = path.IndexOf("['");
                    var endI = path.IndexOf("']");
                    var subBeg = path.Substring(0, begI);
                    var subMidd = path.Substring(begI + 2, endI - begI - 2).Replace(".", "#$#");
                    var subEnd = path.Substring(endI + 2, path.Length - endI - 2);

                    if (!String.IsNullOrEmpty(subBeg))
                    {
                        subBeg = subBeg + ".";
                    }

                    path = subBeg + subMidd + subEnd;
                }

                // Plain paths only need the separator change: items[0].id becomes items[0]#id.
                String s = path.Replace(".", "#");
                s = s.Replace("#$#", ".");
                path = s;
                DeviceProfile prof = null;
                foreach (DeviceProfile tProf in this._Property_ResponseProfiles.Values)
                {
                    if (tProf.ProfileId.Equals(device.ResultProfile))
                    {

                        if (tProf.IsContainer)
                        {
                            List<String> namesOnly = new List<String> { ((tProf.ParentId != -1) ? tProf.Name : "") };


                            CommonHelperFunctions.DeviceProfiles_AddParentToNames(tProf, _ResponseProfilesById, ref namesOnly);


                            // The placeholder name is built as in InitDynamicProperties: own name,
                            // or empty for a root container, extended by AddParentToNames.
                            List<String> namesOnly2 = new List<String>() { ((tProf.ParentId == -1) ? "" : tProf.Name) ?? "" };
                            namesOnly = namesOnly2;


                            CommonHelperFunctions.DeviceProfiles_AddParentToNames(tProf, _ResponseProfilesById, ref namesOnly);

                            #region set placeholder for complete container...

                            // A match sends the whole serialised sub-object and returns; if the
                            // placeholder SP does not exist, the search goes on.
                            if (namesOnly.First().Equals(path))
                            {
                                SharedProperty sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromResponseField(device, namesOnly.First(), SharedPropertyNames.SpNameSuffixJson));
                                if (sp != null)
                                {
                                    sp.SendValue(value);
                                    return;
                                }
                            }

                            if (tProf.IsArray)
                            {
                                // Elements are tried by index up to NumberOfElements; higher
                                // indices have no placeholder and are not matched here.
                                for (int i = 0; i < tProf.NumberOfElements; ++i)
                                {
                                    namesOnly = new List<string> { tProf.ParentId != -1 ? tProf.Name + "[" + i + "]" : "" };


                                    CommonHelperFunctions.DeviceProfiles_AddParentToNames(tProf, _ResponseProfilesById, ref namesOnly);

                                    if (namesOnly.First().Equals(path))
                                    {
                                        SharedProperty sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromResponseField(device, namesOnly.First(), SharedPropertyNames.SpNameSuffixJson));
                                        if (sp != null)
                                        {
                                            sp.SendValue(value);
                                            return;
                                        }

                                    }
                                }
                            }
                            #endregion

                        }
                        else
                        {
                            // For a leaf the first profile that holds a name equal to the
                            // rewritten path is chosen, and the outer loop stops at that profile.
                            List<string> names = CommonHelperFunctions.DeviceProfiles_GetAllSpNamesForProfileChannel(tProf, _ResponseProfilesById);
                            foreach (String name in names)
                            {
                                if (name.Equals(path))
                                {
                                    prof = tProf;
                                    break;
                                }
                            }
                        }
                    }
                    if (prof != null)
                    {
                        break;
                    }
                }
                if (prof != null)
                {
                    // Numeric values are multiplied by Factor, reversing the division on the
                    // request side: Factor 10 and 23.5 give 235.
                    if (SydefenValueChecker.IsNumeric(value))
                    {
                        value = Convert.ToDouble(SydefenValueConverter.ConvertToNumericDotNetType(value)) * prof.Factor;
                    }
                    else if (value != null && value.GetType() == typeof(DateTime))
                    {
                        try
                        {
                            DateTime valueDate = Convert.ToDateTime(value);
                            value = valueDate;
                        }
                        catch
                        {
                        }
                    }
                    else if (value != null && value.GetType() == typeof(string) && prof.Type.DataType == TypeSurrogate.Create(typeof(System.DateTime).FullName).DataType)
                    {
                        DateTime valueDate;
                        var parseSucc = DateTime.TryParse((string)value, out valueDate);
                        if (parseSucc)
                        {
                            value = valueDate;
                        }
                    }

                    // The SP is looked up under the response-field name built from the rewritten
                    // path, the same helper InitDynamicProperties uses.
                    SharedProperty sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromResponseField(device, path));
                    if (sp != null)
                    {
                        sp.SendValue(value);
                    }
                    else
                    {
                        PrintMessageToDebugSp("SP not found for json object path: " + path, false, true);
                    }

                }
                else
                {
                    PrintMessageToDebugSp("fieldChannel not found for json object path: " + path, false, true);
                }
            }
            catch (Exception)
            {
                // Any failure, such as a path with an unclosed bracket that makes Substring throw,
                // only produces a verbose-only debug message.
                PrintMessageToDebugSp($"TriggerFieldSp Exception for endpoint {device.Name}, setting value <{value}> to path={path} ", false, true);
            }
        }
        #endregion

        #region Runtime Sp
        /// <summary>
        /// Verbose only changes on boolean input; other values are ignored.
        /// </summary>
        private void SPHandler_DebugVerbose(Object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                this.Verbose = SydefenValueConverter.ConvertToBooleanDotNetType(value);
            }
        }
        /// <summary>
        /// Acts only on a real change: false to true starts InitRestClient and true to false runs
        /// CleanUp, each on a task, while the same value twice does nothing. Non-boolean input is
        /// ignored.
        /// </summary>
        private void SPHandler_DriverOnOff(Object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                Boolean newDriverActivated = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                if (newDriverActivated && !this.DriverActivated)
                {
                    Task.Factory.StartNew(() =>
                    {
                        InitRestClient();
                    });
                }
                else if (!newDriverActivated && this.DriverActivated)
                {
                    Task.Factory.StartNew(() =>
                    {
                        CleanUp();
                    });
                }
                // The request handlers read this flag, so they stop or resume at once, whenever
                // the queued task runs.
                DriverActivated = newDriverActivated;
            }

        }
        #endregion

        #region config values
        /// <summary>
        /// The host hands in the config database manager; until then, and after a disconnect,
        /// ConfigValuesStore does nothing.
        /// </summary>
        public void ConnectToRTConfigDataStore(ConfigDbAccessManager acc)
        {
            _RTConfigValues = acc;
        }

        public void DisconnectFromRTConfigDataStore()
        {
            _RTConfigValues = null;
        }

        public Object ConfigValuesLoad(string sName)
        {
            // Values are keyed by this component's AutoIncrementID together with the property
            // name.
            return this._RTConfigValues.GetValue(this.AutoIncrementID, sName);
        }

        public void ConfigValuesStore(string sName, object Value)
        {
            if (_RTConfigValues != null)
            {
                _RTConfigValues.SetValue(this.AutoIncrementID, sName, Value);
            }
        }

        ConfigDbAccessManager IDataConfigAccess.GetConfigManager()
        {
            return _RTConfigValues;
        }

        /// <summary>
        /// These are the only two keys the component reads and writes in the config database.
        /// </summary>
        StringList IDataConfigAccess.GetPropertyNames()
        {
            StringList ret = new StringList();
            ret.Add("RefreshToken");
            ret.Add("RefreshTokenTimeStamp");
            return ret;
        }
        #endregion


        #region rest client
        /// <summary>
        /// Sets up the client in this order: field map and profile dictionaries, the wrapper with
        /// its event handlers, the cyclic timer, then the wrapper's Init. The timer is registered
        /// before Init, so interval polling starts even when Init reports failure. Errors go to
        /// both the debug SP and the trace.
        /// </summary>
        private void InitRestClient()
        {
            SimpleTrace.Info("Component Init started: " + Name);
            int startTime = Environment.TickCount;

            try
            {
                FillChannelMap();
                _ParameterProfilesById = CommonHelperFunctions.DeviceProfiles_GetProflesById(_Property_ParameterProfiles);
                _ResponseProfilesById = CommonHelperFunctions.DeviceProfiles_GetProflesById(_Property_ResponseProfiles);

                foreach (DeviceProfile profile in _ParameterProfilesById.Values)
                {
                    if (!_ParameterProfilesByProfileId.ContainsKey(profile.ProfileId))
                    {
                        _ParameterProfilesByProfileId.Add(profile.ProfileId, profile);
                    }
                }
                foreach (DeviceProfile profile in _ResponseProfilesById.Values)
                {
                    if (!_ResponseProfilesByProfileId.ContainsKey(profile.ProfileId))
                    {
                        _ResponseProfilesByProfileId.Add(profile.ProfileId, profile);
                    }
                }
                this.RestClient = new RestClientWrapper(this._Property_Connection);
                this.RestClient.OnTokenRefresh += new RestClientWrapper.TokenRefreshDelegate(this.OnTokenRefresh);
                this.RestClient.OnDebug += new RestClientWrapper.DebugDelegate(this.OnDebug);

                _cyclicTimerProvider = new CyclicTimerProvider();
                // The returned GUID is kept for CleanUp; the string handed to _secondTimerCallback
                // is not used.
                _secondTimerGuid = _cyclicTimerProvider.RegisterTimer(1, _secondTimerCallback);

                if (this.RestClient.Init(out var server, out var dbName))
                {
                    PrintMessageToDebugSp("Init done.", false, false);
                }
                else
                {
                    // When Init fails it returns server and database details, and both are put
                    // into the message.
                    PrintMessageToDebugSp("Error initializing RestClient: " + dbName + "\r\n" + server, true, false);
                }
            }
            catch (Exception e)
            {
                PrintMessageToDebugSp("Error initializing RestClient: " + e.Message, true, false);
            }
            int diffTime = (Environment.TickCount - startTime);
            SimpleTrace.Info(String.Format("Component Init done: {0} -> {1}ms", Name, diffTime));
        }

        private void OnDebug(RestClientWrapper.DebugEventArgs Args)
        {
            // Wrapper debug text is forwarded without the verbose gate.
            PrintMessageToDebugSp(Args.Message, false, false);
        }
        // secTimer callback
        private void _secondTimerCallback(String obj)
        {
            // Polls channels with a positive Interval in seconds; a channel is called once the
            // current time passes its last request time plus Interval. Example: Interval 30 and
            // last request 10:00:00 lead to a call on the first tick after 10:00:30. Interval 0 or
            // less turns polling off.
            foreach (Channel channel in this._Property_Channels.Values)
            {
                if (channel.Interval > 0)
                {
                    if (DateTime.Now > channel.LasetRequestTimestamp.AddSeconds(channel.Interval))
                    {
                        // The time stamp is set before the asynchronous call starts, so a slow
                        // request does not cause a repeat on the next tick.
                        channel.LasetRequestTimestamp = DateTime.Now;
                        this.CallEndpoint(channel);

                    }
                }
            }
        }
        /// <summary>
        /// After a successful refresh the new token replaces the connection's token and is saved
        /// with the current time to the config database and runtime values; a failure is only
        /// reported.
        /// </summary>
        private void OnTokenRefresh(RestClientWrapper.TokenRefreshEventArgs args)
        {
            PrintMessageToDebugSp("OnTokenRefresh() " + (args.Success ? "succeeded" : "failed") + ": " + args.ResponseMessage, false, false);
            if (args.Success)
            {
                this._Property_Connection.RefreshToken = args.RefreshToken;
                PrintMessageToDebugSp("Store (new) refresh token to runtime/config", false, false);

                ConfigValuesStore("RefreshToken", _Property_Connection.RefreshToken);

                ConfigValuesStore("RefreshTokenTimeStamp", DateTime.Now.ToString("o"));

                RuntimeValuesStore("RefreshToken");

            }
        }

        #endregion

        /// <summary>
        /// Always returns false for the data point list window query.
        /// </summary>
        public override bool ShowInDataPointListWindow()
        {
            return false;
        }

        /// <summary>
        /// Accepts a token only when it is a string and its time stamp is a DateTime or a string
        /// DateTime.TryParse can read, such as the round-trip 'o' format this component writes. It
        /// must also be newer than the time stamp of the token already held. Null inputs are
        /// ignored.
        /// </summary>
        private void CheckSetToken(object oToken, object oTokenTimestamp)
        {
            if (oToken != null && oTokenTimestamp != null)
            {
                DateTime ts;

                if (oTokenTimestamp.GetType() == typeof(String) && DateTime.TryParse((String)oTokenTimestamp, out ts))
                {
                    oTokenTimestamp = ts;
                }

                if (oTokenTimestamp.GetType() == typeof(DateTime) && oToken.GetType() == typeof(String))
                {
                    String sRT = (String)oToken;
                    DateTime RTTimeStamp = (DateTime)oTokenTimestamp;

                    // Strictly newer only: an equal time stamp keeps the current token.
                    if (RTTimeStamp > RefreshTokenTimeStamp)
                    {
                        this._Property_Connection.RefreshToken = sRT;
                        this.RefreshTokenTimeStamp = RTTimeStamp;
                    }
                }
            }
        }

        #region debug helper
        /// <summary>
        /// Set by ConnectToRTConfigDataStore and cleared by DisconnectFromRTConfigDataStore.
        /// </summary>
        private ConfigDbAccessManager _RTConfigValues;
        /// <summary>
        /// Filled in SendValuesAfterAllComponentsAreTurnedOn; earlier messages carry an empty name
        /// and id.
        /// </summary>
        private String compId = "";
        private String compName = "";

        /// <summary>
        /// Sends a message to the Debug SP as '&lt;name&gt; (&lt;id&gt;)
        /// Debug$%&amp;&lt;message&gt;'. verboseOnly messages are dropped unless Verbose is on, and
        /// traceLog also writes the bare message to the error trace.
        /// </summary>
        private void PrintMessageToDebugSp(String message, Boolean traceLog, Boolean verboseOnly)
        {
            if (verboseOnly == false || Verbose)
            {
                var result_string = compName + " (" + compId + ") Debug$%&" + message;
                
                if(_spOutDebug!=null)
                {
                    _spOutDebug.SendValue(result_string);
                }
                if(traceLog)
                {
                    SimpleTrace.Error("RestClient: "+message);
                }
            }
        }
        #endregion

        #region channel <-> profile field mapping
        /// <summary>
        /// Value of the field map: the channel, profile entry and field name a parameter SP belongs
        /// to.
        /// </summary>
        private class ChannelField
        {
            public Channel channel;
            public DeviceProfile profileFieldChannel;
            public string fieldName;
        }
        #endregion
        #region Save Load Tokenmanagment
        /// <summary>
        /// Only 'RefreshToken' is handled, writing the connection's token and the current time in
        /// round-trip format to runtime values; any other name does nothing.
        /// </summary>
        private void RuntimeValuesStore(string what)
        {
            if (what == "RefreshToken")
            {
                this.SetRTValue("RefreshToken", _Property_Connection.RefreshToken);
                this.SetRTValue("RefreshTokenTimeStamp", DateTime.Now.ToString("o"));

            }
        }
        /// <summary>
        /// Reads the runtime token and time stamp and applies them through CheckSetToken.
        /// </summary>
        private void RuntimeValuesLoad()
        {
            object oToken = GetRTValue("RefreshToken");
            object oTokenTS = GetRTValue("RefreshTokenTimeStamp");

            CheckSetToken(oToken, oTokenTS);
        }
        #endregion

        #region channel profile fieldmap / cross check helper
        /// <summary>
        /// Maps a parameter SP's GUID to its channel field for SpHandler_RequestFieldValueReceived;
        /// the two dictionaries below map a ProfileId to the distinct field names of its
        /// non-container entries.
        /// </summary>
        private Dictionary<Guid, ChannelField> _SpToChannelAndProfileFieldMap = new Dictionary<Guid, ChannelField>();
        private Dictionary<string, List<string>> _ParameterProfileFields = new Dictionary<string, List<string>>();
        private Dictionary<string, List<string>> _ResponseProfileFields = new Dictionary<string, List<string>>();

        /// <summary>
        /// Rebuilds all three maps from the current configuration. It first links each response
        /// profile to its parent by numeric ID, then registers every parameter-field SP that
        /// exists, then collects field names per ProfileId. Duplicate IDs, SPs and names keep the
        /// first entry, and an error in one profile is reported and skipped.
        /// </summary>
        private void FillChannelMap()
        {
            _ParameterProfileFields.Clear();
            _ResponseProfileFields.Clear();

            Dictionary<int, DeviceProfile> respProfilesById = new Dictionary<int, DeviceProfile>();

            foreach (DeviceProfile resProf in _Property_ResponseProfiles.Values)
            {
                if (!respProfilesById.ContainsKey(resProf.ID))
                {
                    respProfilesById.Add(resProf.ID, resProf);
                }
            }

            foreach (DeviceProfile resProf in _Property_ResponseProfiles.Values)
            {
                // Profiles whose ParentId matches no ID, such as roots with -1, keep the Parent
                // they already had.
                if (respProfilesById.ContainsKey(resProf.ParentId))
                {
                    resProf.Parent = respProfilesById[resProf.ParentId];
                }
            }
            _SpToChannelAndProfileFieldMap.Clear();

            foreach (Channel channel in this._Property_Channels.Values)
            {

                foreach (DeviceProfile prof in _Property_ParameterProfiles.Values)
                {
                    try
                    {
                        if (prof.IsContainer)
                        {
                            continue;
                        }

                        if (prof.ProfileId.Equals(channel.ParameterProfile))
                        {
                            List<string> names = CommonHelperFunctions.DeviceProfiles_GetAllSpNamesForProfileChannel(prof, _ParameterProfilesById);
                            foreach (String name in names)
                            {
                                String profSpPath = HelperFunctions.GetSpNameFromParameterField(channel, name);
                                SharedProperty sp = base.SharedProperties.GetSharedPropertyByInternalName(profSpPath);
                                // Fields whose SP does not exist yet are left out, so the map is
                                // only complete when this runs after the dynamic SPs are created.
                                if (sp != null)
                                {
                                    Guid spId = sp.SPID.ID;

                                    if (!_SpToChannelAndProfileFieldMap.ContainsKey(spId))
                                    {
                                        _SpToChannelAndProfileFieldMap.Add(spId,
                                            new ChannelField
                                            {
                                                channel = channel,
                                                profileFieldChannel = prof,
                                                fieldName = name
                                            });
                                    }
                                }
                            }
                        }

                    }
                    catch (Exception e)
                    {
                        PrintMessageToDebugSp("FillChannelMap() exception filling up _SpToChannelAndProfileFieldMap processing channel=" + channel.Name + " profile=" + prof.Name + ": " + e.Message, true, false);
                    }
                }
            }

            foreach (DeviceProfile prof in _Property_ParameterProfiles.Values)
            {
                try
                {
                    if (prof.IsContainer)
                    {
                        continue;
                    }

                    // Several non-container entries can share a ProfileId; their names are merged
                    // into one list without duplicates.
                    if (!_ParameterProfileFields.ContainsKey(prof.ProfileId))
                    {
                        _ParameterProfileFields.Add(prof.ProfileId, new List<string>());
                    }

                    List<string> names = CommonHelperFunctions.DeviceProfiles_GetAllSpNamesForProfileChannel(prof, _ParameterProfilesById);
                    foreach (String name in names)
                    {
                        if (!_ParameterProfileFields[prof.ProfileId].Contains(name))
                        {
                            _ParameterProfileFields[prof.ProfileId].Add(name);
                        }
                    }
                }
                catch (Exception e)
                {
                    PrintMessageToDebugSp("FillChannelMap() exception filling up _ParameterProfileFields processing profile " + prof.Name + ": " + e.Message, true, false);
                }
            }

            // Response field names are collected the same way, resolved against
            // _ResponseProfilesById.
            foreach (DeviceProfile prof in _Property_ResponseProfiles.Values)
            {
                try
                {
                    if (prof.IsContainer)
                    {
                        continue;
                    }

                    if (!_ResponseProfileFields.ContainsKey(prof.ProfileId))
                    {
                        _ResponseProfileFields.Add(prof.ProfileId, new List<string>());
                    }

                    List<string> names = CommonHelperFunctions.DeviceProfiles_GetAllSpNamesForProfileChannel(prof, _ResponseProfilesById);
                    foreach (String name in names)
                    {
                        if (!_ResponseProfileFields[prof.ProfileId].Contains(name))
                        {
                            _ResponseProfileFields[prof.ProfileId].Add(name);
                        }
                    }
                }
                catch (Exception e)
                {
                    PrintMessageToDebugSp("FillChannelMap() exception filling up _ResponseProfileFields processing profile " + prof.Name + ": " + e.Message, true, false);
                }
            }
        }
        #endregion
    }
}
