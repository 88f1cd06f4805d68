/*
 * Bridges shared properties to a TCP, UDP or HTTP peer: each configured entry gets its own shared
 * property, and a value arriving on it becomes an outgoing request, while replies and unsolicited
 * data are filtered and sent back out on entry shared properties. The stored properties (transport
 * type, settings, prefix/postfix list, filter list, entry list, timeout, driver on/off) are read
 * and written through GetValue/SetValue. TurnOn, AfterLoad and the Trigger methods copy transport
 * type, settings, prefixes and filters into the entry list. After all components are on,
 * InitMultiIO builds a proxy and a handler for the transport type on a background task and
 * subscribes to the handler's events. A request whose entry has a filter or a redirect is kept in
 * a synchronized request-to-entry table until its response, error or timeout arrives; a response
 * walks that entry's redirect chain and applies each entry's filter.
 */
namespace Sydefen.ComponentProvider.Components.MultiIO
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Net;
    using System.Text;
    using System.Threading.Tasks;

    using Sydefen.Definitions;
    using Sydefen.Definitions.DataPoint;
    using Sydefen.Definitions.MultiIO;
    using Sydefen.Definitions.SharedPropertyCandidate;
    using Sydefen.Utils.Conversion;
    using MultiIODataTypeConverter = Sydefen.Utils.MultiIO.MultiIODataTypeConverter;

    using Sydefen.Component.Definitions;
    using Sydefen.Component.Definitions.Communication;

    /// <summary>
    /// Implements the <see cref="Sydefen.Component.Definitions.SydefenComponent" />
    /// </summary>
    /// <seealso cref="Sydefen.Component.Definitions.SydefenComponent" />
    public class MultiIOComponent : SydefenComponent
    {
        /// <summary>
        /// Created per transport type by InitMultiIO and closed by CleanUp; its RequiredDataType
        /// decides whether BuildRequest produces a binary or a string request.
        /// </summary>
        private MultiIOHandlerIP _MultiIOHandler;

        /// <summary>
        /// Interface für Nutzlast-Filterung aufgrund Regulärer Ausdrücke
        /// </summary>
        private MultiIOFilterFactory _FilterFactory = new MultiIOFilterFactory();

        /// <summary>
        /// Interface for making query dependend filterings
        /// </summary>
        MultiIOConditionFactory _ConditionFactory = new MultiIOConditionFactory();

        /// <summary>
        /// Mapping zwischen multiIORequem und multiIOenry
        /// </summary>
        private Hashtable _MultiIOReq2MultiIOEntryMap;

        /// <summary>
        /// Backing store for _MultiIOReq2MultiIOEntryMap. InitMultiIO wraps this same table again
        /// on every init, so requests still pending from an earlier init stay in it; the wrapper
        /// field is null until the first InitMultiIO.
        /// </summary>
        private Hashtable _MultiIOReq2MultiIOEntryMapImpl = new Hashtable();

        /// <summary>
        /// Runtime gate checked by SPHandler_ChannelReceived: while false, incoming channel values
        /// are dropped. Set from the stored DriverOnOff in TurnOn, by TriggerDriverOnOff and by
        /// SPHandler_DriverOnOff.
        /// </summary>
        private bool _DriverOn = true;

        /// <summary>
        /// Transport object the handler is opened on; InitMultiIO closes the previous one and
        /// creates a new one for the current transport type.
        /// </summary>
        IProxyIP _Proxy;

        /// <summary>
        /// Scratch list reused by the response and incoming-data handlers; both clear and refill it
        /// while holding its SyncRoot, so the two handlers cannot interleave their chains.
        /// </summary>
        ArrayList _LinkedEntryList = new ArrayList();

        /// <summary>
        /// Each _Property_ accessor reads or writes the stored value under the name registered in
        /// InitStaticProperties; the getter's cast throws if the stored object has a different
        /// type.
        /// </summary>
        public bool _Property_DriverOnOff {
            get {
                return (bool)GetValue("DriverOnOff");
            }
            set {
                SetValue("DriverOnOff", value);
            }
        }

        /// <summary>
        /// Selects the proxy and handler created in InitMultiIO and is copied into the settings,
        /// filter list and entry list whenever it changes or the component loads or turns on.
        /// </summary>
        public MultiIOTransportTypes _Property_TransportType {
            get {
                return (MultiIOTransportTypes)GetValue("TransportType");
            }
            set {
                SetValue("TransportType", value);
            }
        }

		/// <summary>
		/// Component-wide receive timeout; UpdateReceiveTimeout copies it into every entry, and
		/// each request then carries it as TimeoutInMs.
		/// </summary>
		public ushort _Property_Timeout {
			get {
                return (ushort)GetValue("Timeout");
			}
            set {
                SetValue("Timeout", value);
			}
		}

        public MultiIOSettings _Property_Settings {
            get {
                return (MultiIOSettings)GetValue("Settings");
            }
            set {
                SetValue("Settings", value);
            }
        }

        /// <summary>
        /// Stored under the key "PrefixPostfixList", not under the property's own name.
        /// </summary>
        public MultiIOPrePostfixList _Property_PrePostFixes {
            get {
                return (MultiIOPrePostfixList)GetValue("PrefixPostfixList");
            }
            set {
                SetValue("PrefixPostfixList", value);
            }
        }

        public MultiIOEntryList _Property_Entries {
            get {
                return (MultiIOEntryList)GetValue("Entries");
            }
            set {
                SetValue("Entries", value);
            }
        }

        /// <summary>
        /// Stored under the key "FilterList"; ApplyFilter looks filters up here by the entry's
        /// FilterID as a string key.
        /// </summary>
        public MultiIOFilterEntryList _Property_Filter {
            get {
                return (MultiIOFilterEntryList)GetValue("FilterList");
            }
            set {
                SetValue("FilterList", value);
            }
        }

		/// <summary>
		/// Turns configured request, expected-answer, prefix, postfix and URL text into the text
		/// actually sent, through Substitute and SubstitueHexExpressions.
		/// </summary>
		private Sydefen.Definitions.MultiIO.MultiIOStringFormatter _MultiIOStringFormatter = new MultiIOStringFormatter(); 
		 
		/// <summary>
		/// Receives timestamped error and status text from init, send, response, timeout and NACK
		/// handling.
		/// </summary>
		private SharedProperty _SPOutDebug; 
		/// <summary>
		/// Receives the URI of each HTTP request or the space-separated hex form of each TCP/UDP
		/// request after it is sent.
		/// </summary>
		private SharedProperty _SPOutSentTelegrams; 
		/// <summary>
		/// Receives the URI again for HTTP, or the ASCII decoding of the request bytes for TCP/UDP.
		/// </summary>
		private SharedProperty _SPOutSentTelegramsText; 
		/// <summary>
		/// Accepts bool or DataPointBooleanValue and routes it to SPHandler_DriverOnOff; the
		/// component also sends its current state on it after all components are on.
		/// </summary>
		private SharedProperty _SPInOutDriverOnOff; 
 
        /// <summary>
        /// Registers the seven stored properties with their defaults (TCP, empty lists, default
        /// settings, 1000 as timeout, driver on) and the four fixed shared properties; the
        /// per-entry shared properties are added later in InitDynamicProperties.
        /// </summary>
        public override void InitStaticProperties() {
            base.InitStaticProperties();  
		    AddProperty(name: "TransportType", type: typeof(MultiIOTransportTypes), eedd: 0, defaultValue: MultiIOTransportTypes.TCP); 
		    AddProperty(name: "PrefixPostfixList", type: typeof(MultiIOPrePostfixList), eedd: 0, defaultValue: new MultiIOPrePostfixList()); 
		    AddProperty(name: "FilterList", type: typeof(MultiIOFilterEntryList), eedd: 0, defaultValue: new MultiIOFilterEntryList()); 
		    AddProperty(name: "Entries", type: typeof(MultiIOEntryList), eedd: 0, defaultValue: new MultiIOEntryList()); 
		    AddProperty(name: "Settings", type: typeof(MultiIOSettings), eedd: 0, defaultValue: new MultiIOSettings()); 
		    AddProperty(name: "Timeout", type: typeof(UInt16), eedd: 0, defaultValue:(UInt16)1000); 
		    AddProperty(name: "DriverOnOff", type: typeof(Boolean), eedd: 0, defaultValue:true); 

            _SPOutDebug = SharedProperties.AddSharedProperty(GetID, "Debug", typeof(string), null, true); 
            _SPOutSentTelegrams = SharedProperties.AddSharedProperty(GetID, "SentTelegrams", typeof(string), null, true); 
            _SPOutSentTelegramsText = SharedProperties.AddSharedProperty(GetID, "SentTelegramsText", typeof(string), null, true); 
            _SPInOutDriverOnOff = SharedProperties.AddSharedProperty(GetID, "SpDriverOnOff", typeof(DataPointBooleanValue), new[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_DriverOnOff, null, true, false); 
 
        }
 
        /// <summary>
        /// InitMultiIO runs on a thread-pool task so that opening connections does not block
        /// startup; the driver state is published right away and may go out before the init has
        /// finished.
        /// </summary>
        public override void SendValuesAfterAllComponentsAreTurnedOn() {
            base.SendValuesAfterAllComponentsAreTurnedOn(); 

            if (_DriverOn)
                Task.Factory.StartNew(() => {
                    InitMultiIO(); 
                }); 
            _SPInOutDriverOnOff.SendValue(new DataPointBooleanValue(_DriverOn));

        }

        /// <summary>
        /// Closes the handler and proxy when simulation stops.
        /// </summary>
        public override void SimulationOff() {
            base.SimulationOff();  

            CleanUp();
        }

        /// <summary>
        /// Creates one shared property per entry, named after the entry and typed from its sending
        /// and receiving types. All of them share SPHandler_ChannelReceived, which finds the entry
        /// again through the property name in _EntryMap.
        /// </summary>
        public override void InitDynamicProperties() {
            base.InitDynamicProperties(); 

            foreach (MultiIOEntry entry in _Property_Entries.Values) {
                SharedProperties.AddSharedProperty(GetID, entry.GetName(), entry.GetTypeSending(), entry.GetTypeReceiving(),
                    SPHandler_ChannelReceived, null, false, false);
            }
        }

        /// <summary>
        /// Copies the SPID of each existing shared property into the entry with the same internal
        /// name, then builds the name-to-ID map, pushes the component timeout into every entry and
        /// spreads the transport type.
        /// </summary>
        public override void AfterLoad() {
            base.AfterLoad();

            foreach(MultiIOEntry entry in _Property_Entries.Values) {
                var sp = SharedProperties.GetSharedPropertyByInternalName(entry.Name); 
                if(sp != null) {
                    entry.SPID = sp.SPID;               
                }
            }

            FillEntryIdMap();
            UpdateReceiveTimeout();
            _Property_Settings.TransportType = this._Property_TransportType; 
            _Property_Filter.TransportType = this._Property_TransportType; 
            _Property_Entries.TransportType = this._Property_TransportType; 

        }

        public override void Dispose() {
            base.Dispose();
            CleanUp();
        }

        /// <summary>
        /// Closes the handler before the proxy inside one try, so an exception from the handler's
        /// Close also skips the proxy's Close; the exception is only logged. The fields keep their
        /// objects, and the next InitMultiIO closes them again. The elapsed time is logged as a
        /// TickCount difference in milliseconds.
        /// </summary>
        private void CleanUp() {
            Sydefen.Definitions.SimpleTrace.Info("Component CleanUp started: " + this.Name);
            int now = Environment.TickCount; 
            try {
                _MultiIOHandler?.Close();
            _Proxy?.Close();
            } catch (System.Exception ex) {
                SimpleTrace.Info("Component CleanUp Exception: " + Name + " -> " + ex.Message);
            }
            SimpleTrace.Info($"Component CleanUp done: {Name} -> {Environment.TickCount - now}ms");
        }

        /// <summary>
        /// Loads the stored DriverOnOff into the runtime flag and ties the entry list to the
        /// current settings, prefix/postfix list and filter list. These are the same objects, while
        /// the Trigger methods hand the entry list clones.
        /// </summary>
        public override void TurnOn()
        {
            base.TurnOn();

            this._DriverOn = _Property_DriverOnOff;

                        _Property_Settings.TransportType = _Property_TransportType;
            _Property_Filter.TransportType = _Property_TransportType;
            _Property_Entries.TransportType = _Property_TransportType;

            this._Property_Entries.Settings = _Property_Settings;
            this._Property_Entries.PrePostfixList = _Property_PrePostFixes;
            this._Property_Entries.FilterList = _Property_Filter; 
        }

        public override void TurnOff()
        {
            base.TurnOff();
        }

        /// <summary>
        /// The base class gets the first chance; only when it returns false is the name matched
        /// against this component's stored properties. Each Trigger method returns false and sets
        /// errorMessage when its cast or conversion throws, and an unknown name leaves the base
        /// result false.
        /// </summary>
        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage) {
            bool result = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);
            if (!result) {
                if (sInternalPropertyName == "DriverOnOff")
                    result = TriggerDriverOnOff(value, ref errorMessage);
                if (sInternalPropertyName == "TransportType")
                    result = TriggerTypeChanged(value, ref errorMessage);
                if (sInternalPropertyName == "Timeout")
                    result = TriggerTimeoutChanged(value, ref errorMessage);
                if (sInternalPropertyName == "Settings")
                    result = TriggerSettingsChanged(value, ref errorMessage);
                if (sInternalPropertyName == "PrefixPostfixList")
                    result = TriggerPrePostfixesChanged(value, ref errorMessage);
                if (sInternalPropertyName == "FilterList")
                    result = TriggerFilterChanged(value, ref errorMessage);
                if (sInternalPropertyName == "Entries")
                    result = TriggerEntriesChanged(value, ref errorMessage);
            }
            return result;
        }

        /// <summary>
        /// Only stores the flag and updates the runtime gate; unlike SPHandler_DriverOnOff it
        /// neither starts InitMultiIO nor runs CleanUp. A value that is not a bool fails the cast
        /// and comes back as ErrorMessage.
        /// </summary>
        public bool TriggerDriverOnOff(object Value, ref string ErrorMessage) {
            bool Result = false;
            try { 
                _Property_DriverOnOff = (bool)Value; 
                _DriverOn = _Property_DriverOnOff; 
                Result = true; 
            } catch (Exception ex) { 
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            } 
            return Result;
        }
		
        /// <summary>
        /// Spreads the new type to settings, filters and entries. The existing handler and proxy
        /// are not replaced here; InitMultiIO creates new ones for the stored type the next time it
        /// runs.
        /// </summary>
        private bool TriggerTypeChanged(object Value, ref string ErrorMessage) {
            bool Result = false;
            try {
                        _Property_TransportType = (MultiIOTransportTypes)Value;
                _Property_Settings.TransportType = _Property_TransportType;
                _Property_Filter.TransportType = _Property_TransportType;
                _Property_Entries.TransportType = _Property_TransportType;
                Result = true;
            } catch (Exception ex) {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return Result;
        }

        /// <summary>
        /// Only integer values are accepted; any other value returns false without setting
        /// ErrorMessage. An accepted value is stored and then copied into every entry by
        /// UpdateReceiveTimeout.
        /// </summary>
        private bool TriggerTimeoutChanged(object Value, ref string ErrorMessage) {
            bool Result = false;
            try {
                if (SydefenValueChecker.IsInteger(Value)) {
                    _Property_Timeout = (ushort)SydefenValueConverter.ConvertToNumericDotNetType(Value);
                    UpdateReceiveTimeout();
                    Result = true;
                }
            } catch (Exception ex) {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return Result;
        }

        /// <summary>
        /// The entry list receives a clone, so later edits to one list do not reach the other.
        /// </summary>
        private bool TriggerPrePostfixesChanged(object Value, ref string ErrorMessage) {
            bool Result = false;
            try {
                _Property_PrePostFixes = (MultiIOPrePostfixList)Value;
                _Property_Entries.PrePostfixList = (MultiIOPrePostfixList)_Property_PrePostFixes.Clone();
                
                Result = true;
            } catch (Exception ex) {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return Result; 
        }
        /// <summary>
        /// The transport type is set on the new list before it is cloned, so the entry list's copy
        /// carries it too.
        /// </summary>
        private bool TriggerFilterChanged(object Value, ref string ErrorMessage) {
            bool Result = false;
            try {
                _Property_Filter = (MultiIOFilterEntryList)Value;
                _Property_Filter.TransportType = _Property_TransportType;
                _Property_Entries.FilterList = (MultiIOFilterEntryList)_Property_Filter.Clone(); 
                Result = true;
            } catch (Exception ex) { 
                SimpleTrace.Error(ex.ToString()); 
                ErrorMessage = ex.Message;
            }
            return Result; 
        }
        private bool TriggerSettingsChanged(object Value, ref string ErrorMessage) {
            bool Result = false;
            try {
                _Property_Settings = (MultiIOSettings)Value;
                _Property_Entries.Settings = (MultiIOSettings)_Property_Settings.Clone(); 
                Result = true;
            } catch (Exception ex) {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return Result;
        }
        /// <summary>
        /// The incoming entry list carries its own settings, prefix/postfix list and filter list,
        /// and clones of these become the component's stored properties. The returned result comes
        /// only from SetDynamicSharedProperties; an exception in any later step leaves it at the
        /// value that step produced and only sets ErrorMessage.
        /// </summary>
        private bool TriggerEntriesChanged(object Value, ref string ErrorMessage) {
            bool Result = false;
            try {
                var allEntries = (MultiIOEntryList)Value;
                _Property_Settings = (MultiIOSettings)allEntries.Settings.Clone();
                _Property_PrePostFixes = (MultiIOPrePostfixList)allEntries.PrePostfixList.Clone(); 
                _Property_Filter = (MultiIOFilterEntryList)allEntries.FilterList.Clone();
                
                // Trim is given both the new list and the current _Property_Entries together with
                // the handler for added shared properties; the steps below then stamp the
                // transport type and fresh clones onto _Property_Entries as it stands after Trim.
                Result = SetDynamicSharedProperties(allEntries);

                _Property_Entries.TransportType = _Property_TransportType;
                _Property_Entries.Settings = (MultiIOSettings)_Property_Settings.Clone();
                _Property_Entries.PrePostfixList = (MultiIOPrePostfixList)_Property_PrePostFixes.Clone();
                _Property_Entries.FilterList = (MultiIOFilterEntryList)_Property_Filter.Clone();
                // Rebuilt after the entry change so that channel values are routed by the new
                // entry names.
                FillEntryIdMap(); 
                // Recomputes which prefixes/postfixes and filters are referenced by at least one
                // entry.
                SetPrePostfixInUseFlags(_Property_Entries, _Property_PrePostFixes);
                SetDataFilterInUseFlags(_Property_Entries, _Property_Filter);
            } catch (Exception ex) {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return Result;
        }

        /// <summary>
        /// Runs the trim under lockOutputList, the same lock UpdateReceiveTimeout holds while it
        /// walks the entries. Returns false when Trim throws; the exception is only traced.
        /// </summary>
        private bool SetDynamicSharedProperties(MultiIOEntryList newList) {
            bool Result = true;
            try { 
                
                lock (lockOutputList) {

                    SharedPropertyCandidateListTrimmer.Trim(GetID, SPHandler_ChannelReceived, null, SharedProperties, newList, _Property_Entries, ComponentCommunicationFacade.Singleton); 
                }
            } catch (Exception ex) { 
                SimpleTrace.Error(ex.ToString()); 
                Result = false; 
            }
            return Result;
        }

        /// <summary>
        /// Acts only on a change of state: off to on starts InitMultiIO on a background task, on to
        /// off runs CleanUp at once, and an unchanged value only stores the flag. Non-boolean
        /// values are ignored. The stored DriverOnOff property is not written here, so TurnOn later
        /// reloads the stored value. Example: flag true, value false runs CleanUp and leaves the
        /// flag false.
        /// </summary>
        private void SPHandler_DriverOnOff(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                if (SydefenValueChecker.IsBoolean(value))
                {
                                        var driverOn = SydefenValueConverter.ConvertToBooleanDotNetType(value);

                    if (driverOn && !_DriverOn)
                        Task.Factory.StartNew(() => {
                            InitMultiIO();
                        });
                    else if (!driverOn && _DriverOn)
                        CleanUp();

                    _DriverOn = driverOn;
                }

            }
            catch (Exception ex)
            {
                SimpleTrace.Error("MultiIO SPHandler_DriverOnOff() Exception: " + ex.Message);
            }

        }

        /// <summary>
        /// A shared property whose name is not in _EntryMap is ignored. Url is passed by reference
        /// so that an HTTP failure, such as an invalid URI, can be logged with the URL built so
        /// far.
        /// </summary>
        private void SPHandler_ChannelReceived(object value, DateTime timestamp, SharedProperty sharedProperty) {
            if (!_DriverOn)
                return;
            string url = "";

            try {
                if (_EntryMap.ContainsKey(sharedProperty.Name)) {
                    MultiIOEntry entry = _Property_Entries[_EntryMap[sharedProperty.Name]];

                    IMultiIORequestIP request = BuildRequest(entry, value, ref url);
                    // The request is registered before Send so that a response arriving right
                    // after sending already finds its entry in the table.
                    StoreForResponse(request, entry);

                    _MultiIOHandler.Send(request);

                    UpdateSharedPropertyTelegramsSent(request);
                }
            } catch (Exception ex) {
                string errmsg = "MultiIO - Error on ChannelReceived - " + ex.Message;
                if (url != "") {
                    errmsg += " - HTTP Url = " + url;
                }
                SimpleTrace.Error(errmsg);
                _SPOutDebug.SendValue(DateTime.Now.ToString() + ": " + errmsg);
            }
        }
        /// <summary>
        /// Closes any previous handler and proxy, creates new ones for the stored transport type,
        /// subscribes to the handler's events, opens the proxy and then opens the handler on it,
        /// and finally applies transport-specific settings. Every failure ends up in the trace and
        /// on the Debug shared property, and elapsed milliseconds are logged.
        /// </summary>
        private void InitMultiIO()
        {
            Sydefen.Definitions.SimpleTrace.Info("Component Init started: " + this.Name);
            int now = Environment.TickCount;
            try {
                if (_MultiIOHandler != null) {
                    _MultiIOHandler.Close(); 
                }
                if (_Proxy != null) {
                    _Proxy.Close(); 
                }

                // The synchronized wrapper is rebuilt around the same backing table; the event
                // handlers below also lock its SyncRoot for each read or removal.
                _MultiIOReq2MultiIOEntryMap = Hashtable.Synchronized(_MultiIOReq2MultiIOEntryMapImpl);
              
                _Proxy = ProxyFactory.Singleton.CreateProxy(_Property_TransportType);
                _MultiIOHandler = MultiIOFactory.Singleton.CreateHandler(_Property_TransportType);
                if (_MultiIOHandler != null) {
                    _MultiIOHandler.OnError += new ErrorHandlerDelegate(_MultiIOHandler_OnError);
                    _MultiIOHandler.OnIncomingData += new OnIncomingDataHandlerDelegate(_MultiIOHandler_OnIncomingData);
                    _MultiIOHandler.OnNACK += new NackHandlerDelegate(_MultiIOHandler_OnNACK);
                    _MultiIOHandler.OnResponse += new ResponseHandlerDelegate(_MultiIOHandler_OnResponse);
                    _MultiIOHandler.OnTimeout += new ErrorHandlerDelegate(_MultiIOHandler_OnTimeout);
                    _Proxy.Open();
                    _MultiIOHandler.Open(_Proxy);

                    switch (_Property_TransportType) {
                        case MultiIOTransportTypes.TCP:
                            if (_Property_Settings.TcpUdpDestination.Address.ToString() != _IpZero.ToString()) {
                                ((IMultiIOProxyTcpUdp)_Proxy).EstablishConnectionAndStartAsyncReceive(this._Property_Settings.TcpUdpSource, this._Property_Settings.TcpUdpDestination);
                            }
                            break;
                        case MultiIOTransportTypes.UDP:
                            ((IMultiIOProxyTcpUdp)_Proxy).EstablishConnectionAndStartAsyncReceive(this._Property_Settings.TcpUdpSource, this._Property_Settings.TcpUdpDestination);
                            if (_Property_Settings.TcpUdpMulticastIPAddress != null) {
                                ((IMultiIOProxyTcpUdp)_Proxy).AddMulticastMembership(this._Property_Settings.TcpUdpSource, this._Property_Settings.TcpUdpMulticastIPAddress);
                            }
                            break;
                        case MultiIOTransportTypes.HTTP:
                            ((IMultiIOProxyHttp)_Proxy).ProxyUri = this._Property_Settings.ProxyUri;
                            ((IMultiIOProxyHttp)_Proxy).UserName = this._Property_Settings.ProxyUser;
                            ((IMultiIOProxyHttp)_Proxy).Password = this._Property_Settings.ProxyPassword;
                            break;
                    }
                    _SPOutDebug.SendValue(DateTime.Now.ToString() + ": Init done.");
                } else {
                    SimpleTrace.Error("MultiIO - Error creating MultiIOHandler");
                    _SPOutDebug.SendValue(DateTime.Now.ToString() + ": Error creating MultiIOHandler");
                }
            } catch (Exception ex) {
                Sydefen.Definitions.SimpleTrace.Error("Component Init exception: " + this.Name + " -> " + ex.Message);
                _SPOutDebug.SendValue(DateTime.Now.ToString() + ": Error initialising MultiIO component - " + ex.Message);
            }
            SimpleTrace.Info($"Component Init done: {Name} -> {Environment.TickCount - now}ms");
        }

        /// <summary>
        /// Drops the timed-out request from the table so it no longer waits for an answer; removing
        /// a key that is absent leaves a Hashtable unchanged.
        /// </summary>
        private void _MultiIOHandler_OnTimeout(IMultiIORequestIP Request, Exception Error)
        {
            SimpleTrace.Error("MultiIO Timeout: " + Error.ToString());
            _SPOutDebug.SendValue(DateTime.Now.ToString() + ": " + Error.ToString());
            lock (_MultiIOReq2MultiIOEntryMap.SyncRoot)
            {
                _MultiIOReq2MultiIOEntryMap.Remove(Request);
            }
        }

        /// <summary>
        /// The entry is null when the request was never stored (no filter and no redirect) or was
        /// already removed by an error or timeout. Otherwise the request is removed, so each
        /// request is answered once, and every entry on its redirect chain gets its own filter
        /// applied to the same response. Each non-null result goes out on the shared property named
        /// after that entry.
        /// </summary>
        private void _MultiIOHandler_OnResponse(IMultiIORequestIP Request, IMultiIOResponseIP Response)
        {
            try
            {
                MultiIOEntry Entry = null;
                lock (_MultiIOReq2MultiIOEntryMap.SyncRoot)
                {
                    Entry = (MultiIOEntry)_MultiIOReq2MultiIOEntryMap[Request];
                }

                if (Entry != null)
                {
                    lock (_MultiIOReq2MultiIOEntryMap.SyncRoot)
                    {
                        _MultiIOReq2MultiIOEntryMap.Remove(Request);
                    }

                    // Held while the chain is rebuilt and walked, because the incoming-data
                    // handler clears and refills the same list.
                    lock (_LinkedEntryList.SyncRoot) {
                        _LinkedEntryList.Clear(); 
                        CreateLinkedEntryList(_Property_Entries, _LinkedEntryList, Entry);
                        foreach (MultiIOEntry mie in _LinkedEntryList) {
                            object value = ApplyFilter(Response, mie);
                            if (value != null) {
                                SharedProperty outProp = this.SharedProperties.GetSharedPropertyByInternalName(mie.Name);
                                    outProp.SendValue(value);
                            }
                        }
                    }
                }
            }
            catch (Exception Exception)
            {
                SimpleTrace.Error("MultiIO Response Error: " + Exception.ToString());
                _SPOutDebug.SendValue(DateTime.Now.ToString() + ": Response Error: " + Exception.ToString());
            }
        }

        /// <summary>
        /// Reports the answer that was expected: text as it is, bytes as hex with no separator, and
        /// an empty string for any other type.
        /// </summary>
        private void _MultiIOHandler_OnNACK(IMultiIORequestIP Request, NackType Type)
        {
            string tmp = string.Empty;
            if (Request.ACK is string)
            {
                tmp = (string)Request.ACK;
            }
            else if (Request.ACK is byte[])
            {
                tmp = MultiIODataTypeConverter.Singleton.ToHexRepresentation((byte[])Request.ACK, "");
            }

            _SPOutDebug.SendValue(DateTime.Now.ToString() + ": NO ACK received - " + tmp);
        }

        /// <summary>
        /// Handles data that did not answer a request: each entry marked ReceiveOnly starts its own
        /// redirect chain and every entry on it filters the data. An entry reachable from two
        /// receive-only chains is evaluated and sent once for each chain.
        /// </summary>
        private void _MultiIOHandler_OnIncomingData(IMultiIOResponseIP Response)
        {
            try
            {
                if (Response != null)
                {
                    foreach (MultiIOEntry mioEntry in _Property_Entries.Values)
                    {
                        if (mioEntry.ReceiveOnly)
                        {
                            lock (_LinkedEntryList.SyncRoot) {
                                _LinkedEntryList.Clear(); 
                                CreateLinkedEntryList(_Property_Entries, _LinkedEntryList, mioEntry);
                                foreach (MultiIOEntry mie in _LinkedEntryList) {
                                    object value = ApplyFilter(Response, mie);
                                    if (value != null) {
                                        SharedProperty outProp = this.SharedProperties.GetSharedPropertyByInternalName(mie.Name);
                                        if (outProp != null) {
                                            outProp.SendValue(value);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception Exception)
            {
                SimpleTrace.Error(Exception.ToString());
                _SPOutDebug.SendValue(DateTime.Now.ToString() + ": " + Exception.ToString());
            }
        }

        /// <summary>
        /// Same handling as a timeout: the error is reported and the request stops waiting for its
        /// answer.
        /// </summary>
        private void _MultiIOHandler_OnError(IMultiIORequestIP Request, Exception Error)
        {
            SimpleTrace.Error("MultiIO Error: " + Error.ToString());
            _SPOutDebug.SendValue(DateTime.Now.ToString() + ": " + Error.ToString());
            lock (_MultiIOReq2MultiIOEntryMap.SyncRoot)
            {
                _MultiIOReq2MultiIOEntryMap.Remove(Request);
            }
        }

        private void _MultiIOHandler_OnACK(IMultiIORequestIP Request)
        {
        }

        /// <summary>
        /// Looks up the entry's filter by FilterID as a string key; without a matching filter the
        /// result is null and nothing is sent. Binary filter types work on bytes: the raw TCP/UDP
        /// data, or the HTTP response text encoded again with the entry's encoding. The resulting
        /// bytes are converted to TypeToConvert. Every other type works on the response text.
        /// </summary>
        private object ApplyFilter(IMultiIOResponseIP Response, MultiIOEntry Entry)
        {
            object Result = null;
            MultiIOFilterEntry FilterEntry = null;

            if (_Property_Filter.Contains(Entry.FilterID.ToString()))
            {
                FilterEntry = _Property_Filter[Entry.FilterID.ToString()];
            }

            if (FilterEntry != null)
            {
                switch (FilterEntry.FilterType)
                {
                    case MultiIOFilterTypes.REGEXP_BINARY:
                    case MultiIOFilterTypes.CUT_BINARY:
                        {
                            IMultiIOFilterBinary FB = _FilterFactory.GetFilterBinary(FilterEntry.FilterType);
                            FB.FilterPattern = FilterEntry.FilterExpression;
                            if (Response is IMultiIOResponseTcpUdp)
                            {
                                FB.Buffer = ((IMultiIOResponseTcpUdp)Response).Data;
                            }
                            else if (Response is IMultiIOResponseHttp)
                            {
                                FB.Buffer = Entry.Encoding.GetEncoding().GetBytes(Response.ToString(Entry.Encoding.GetEncoding()));
                            }
                            byte[] fres = FB.GetValue();
                            if (fres != null)
                            {
                                Result = MultiIODataTypeConverter.Singleton.ByteArray2DataPointValue(fres, fres.Length, FilterEntry.TypeToConvert, Entry.Encoding.GetEncoding());
                            }
                        }
                        break;
                    default:
                        {
                            IMultiIOFilter F = _FilterFactory.GetFilter(FilterEntry.FilterType);
                            F.Document = Response.ToString(Entry.Encoding.GetEncoding());
                            F.FilterPattern = FilterEntry.FilterExpression;
                            string fres = F.GetValue();
                            if (fres != null)
                            {
                                // With a condition active, a match yields the fixed
                                // TextSubstitution and a non-match yields null. Condition
                                // exceptions are reported on Debug, other exceptions only in the
                                // trace, and both leave the result null.
                                if (FilterEntry.IsConditionActive) {
                                    try {
                                        if (_ConditionFactory.GetConditionImpl().Match(FilterEntry.Condition, fres)) {
                                            Result = FilterEntry.TextSubstitution;
                                        }
                                    }
                                    catch (MultiIOConditionException miocex) {
                                        SimpleTrace.Error("MultiIO - Error - " + miocex.ToString());
                                        _SPOutDebug.SendValue(DateTime.Now.ToString() + ": " + miocex.ToString());
                                    }
                                    catch (Exception ex) {
                                        SimpleTrace.Error(ex.ToString());
                                    }
                                } else { 
                                    // Without a condition, the filtered text is converted to the
                                    // filter's target type.
                                    Result = MultiIODataTypeConverter.Singleton.Convert(fres, FilterEntry.TypeToConvert);
                                }
                            }
                        }
                        break;
                }
            }
            return Result;       
        }

        /// <summary>
        /// This follows RedirectAnswerToEntryID from entry to entry. -1 ends the chain. Entry 1 → 3
        /// → -1 gives [1, 3]. A redirect cycle ends at the first entry already in the list. An ID missing
        /// from the list gives a null entry, which throws ArgumentNullException.
        /// </summary>
        private void CreateLinkedEntryList(MultiIOEntryList EntryList, ArrayList LinkedList, MultiIOEntry CurrentEntry) {
            if ((CurrentEntry == null) || (LinkedList == null) || (EntryList == null)) {
                throw new ArgumentNullException();
            }
            if (LinkedList.Contains(CurrentEntry)) {
                return;
            }
            LinkedList.Add(CurrentEntry);
            if (CurrentEntry.RedirectAnswerToEntryID != -1) {
                CreateLinkedEntryList(EntryList, LinkedList, EntryList[CurrentEntry.RedirectAnswerToEntryID.ToString()]);
            }
        }

        /// <summary>
        /// Binary handlers get a TCP/UDP request and string handlers get an HTTP request; any other
        /// required data type leaves the result null.
        /// </summary>
        private IMultiIORequestIP BuildRequest(MultiIOEntry entry, object value, ref string Url)
        {
            IMultiIORequestIP result = null;
            switch (_MultiIOHandler.RequiredDataType)
            {
                case PayloadDataType.Binary:
                    result = BuildBinaryRequest(entry, value);
                    break;
                case PayloadDataType.String:
                    result = BuildStringRequest(entry, value, ref Url);
                    break;
            }
            return result;
        }

        /// <summary>
        /// The expected answer is first parsed as space-separated hex, and text with substitutions
        /// in the entry's encoding is the fallback when parsing yields null. The payload follows
        /// the same rule: configured Request text for a boolean value, otherwise the value's string
        /// form. Example: a 2-byte prefix, a 3-byte payload and a 1-byte postfix give a 6-byte
        /// request with the payload at offset 2 and the postfix at offset 5.
        /// </summary>
        private IMultiIORequestIP BuildBinaryRequest(MultiIOEntry entry, object obj)
        {
            string str;
            byte[] byteArrayRequest = null;
            IMultiIORequestTcpUdp result = MultiIOPacketFactory.Singleton.CreateRequestTcpUdp();
            byte[] request = null;

            result.Source = _Property_Settings.TcpUdpSource;
            result.Destination = _Property_Settings.TcpUdpDestination;
            result.TimeoutInMs = entry.Timeout;
            result.ACK = MultiIODataTypeConverter.Singleton.ParseHexToByteArray(entry.ExpectedAnswer, ' ');
            if (result.ACK == null)
            {
                str = _MultiIOStringFormatter.Substitute(entry.ExpectedAnswer, '\r', '\n', '\t', '\0');
                result.ACK = entry.Encoding.GetEncoding().GetBytes(str);
            }

            // For a boolean value with Request text configured, the configured text is sent
            // whether the value is true or false.
            if ((entry.Request != null && entry.Request.Length > 0) && SydefenValueChecker.IsBoolean(obj))
            {
                byteArrayRequest = MultiIODataTypeConverter.Singleton.ParseHexToByteArray(entry.Request, ' ');
                if (byteArrayRequest == null)
                {
                    str = _MultiIOStringFormatter.Substitute(entry.Request, '\r', '\n', '\t', '\0');
                    byteArrayRequest = entry.Encoding.GetEncoding().GetBytes(str);
                }
            }
            else
            {
                byteArrayRequest = entry.Encoding.GetEncoding().GetBytes(MultiIODataTypeConverter.Singleton.ToString(obj));
                
            }

            MultiIOPrePostfix PrePostfix = null;
            byte[] prefix = null;
            byte[] postfix = null;

            request = byteArrayRequest;
            // A negative PrePostfixID or one missing from the list sends the payload bare.
            if (entry.PrePostfixID >= 0)
            {
                if (_Property_PrePostFixes.Contains(entry.PrePostfixID.ToString()))
                {
                    PrePostfix = _Property_PrePostFixes[entry.PrePostfixID.ToString()];
                    prefix = MultiIODataTypeConverter.Singleton.ParseHexToByteArray(PrePostfix.Prefix, ' ');
                        if (prefix == null)
                    {
                            str = _MultiIOStringFormatter.Substitute(PrePostfix.Prefix, '\r', '\n', '\t', '\0');
                            prefix = entry.Encoding.GetEncoding().GetBytes(str);
                    }
                    postfix = MultiIODataTypeConverter.Singleton.ParseHexToByteArray(PrePostfix.Postfix, ' ');
                        if (postfix == null)
                    {
                            str = _MultiIOStringFormatter.Substitute(PrePostfix.Postfix, '\r', '\n', '\t', '\0');
                            postfix = entry.Encoding.GetEncoding().GetBytes(str);
                        }
                    
                    request = new byte[prefix.Length + byteArrayRequest.Length + postfix.Length];
                    Array.Copy(prefix, 0, request, 0, prefix.Length);
                    Array.Copy(byteArrayRequest, 0, request, prefix.Length, byteArrayRequest.Length);
                    Array.Copy(postfix, 0, request, prefix.Length + byteArrayRequest.Length, postfix.Length);
                }
            }

            result.Request = request; 
            // Uses the same condition as StoreForResponse, so the handler expects data exactly for
            // the requests kept in the table.
            result.DataExpected = entry.FilterID != -1 || entry.RedirectAnswerToEntryID != -1;
            return result;
        }

        /// <summary>
        /// Builds prefix + payload + postfix, where the payload is the configured Request text for
        /// a bool or DataPointBooleanValue and the value's string form otherwise. It then applies
        /// hex-expression and escape substitution to both URL and payload. GET appends the payload
        /// to the URL and other request types send it as PostData. Example: a URL ending in "?v="
        /// with payload "5" becomes a URL ending in "?v=5".
        /// </summary>
        private IMultiIORequestIP BuildStringRequest(MultiIOEntry entry, object obj, ref string Url)
        {
            IMultiIORequestHttp result = MultiIOPacketFactory.Singleton.CreateRequestHttp();
            Url = entry.Url;
            string request = "";
            MultiIOPrePostfix PrePostfix = null;

            if (entry.PrePostfixID >= 0 && _Property_PrePostFixes.Contains(entry.PrePostfixID.ToString()))
            {
                PrePostfix = _Property_PrePostFixes[entry.PrePostfixID.ToString()];

                request += PrePostfix.Prefix;
                if (entry.Request != null && entry.Request.Length > 0 && (obj is bool || obj is DataPointBooleanValue))
                {
                    request += entry.Request;
                }
                else
                {
                    request += MultiIODataTypeConverter.Singleton.ToString(obj);
                }

                request += PrePostfix.Postfix;
            }
            else if (entry.Request != null && entry.Request.Length > 0 && (obj is bool || obj is DataPointBooleanValue))
            {
                request += entry.Request;
            }
            else
            {
                request += MultiIODataTypeConverter.Singleton.ToString(obj);
            }

            Url = _MultiIOStringFormatter.SubstitueHexExpressions(Url, "\\x");
            Url = _MultiIOStringFormatter.Substitute(Url, '\r', '\n', '\t', '\0');
            request = _MultiIOStringFormatter.SubstitueHexExpressions(request, "\\x");
            request = _MultiIOStringFormatter.Substitute(request, '\r', '\n', '\t', '\0');

            // The ACK is set only for a non-empty expected answer and goes through the same
            // substitutions as the payload.
            if (entry.ExpectedAnswer != null && !entry.ExpectedAnswer.Equals(string.Empty))
            {
                string tmp = string.Empty;
                tmp = _MultiIOStringFormatter.SubstitueHexExpressions(entry.ExpectedAnswer, "\\x");
                tmp = _MultiIOStringFormatter.Substitute(tmp, '\r', '\n', '\t', '\0');
                result.ACK = tmp;
            }

            result.TimeoutInMs = entry.Timeout;
            
            // Request stays an empty string, so UpdateSharedPropertyTelegramsSent publishes the
            // request URI for HTTP.
            result.Request = string.Empty;
            if (entry.HttpRequestType == HttpRequestType.Get) {
                Url += request;
            } else {
                result.PostData = request;
            }            
            // An invalid or relative URL throws here, and SPHandler_ChannelReceived catches it and
            // logs it with the final URL.
            result.RequestUri = new Uri(Url);
            return result;
        }

        /// <summary>
        /// Only entries with a filter or a redirect are stored, because only they use an answer;
        /// the others get no table entry and their responses are ignored. Adding the same request
        /// object twice would throw from Hashtable.Add.
        /// </summary>
        private void StoreForResponse(IMultiIORequestIP Request, MultiIOEntry Entry)
        {
            if ((Entry.FilterID != -1) 
                ||
                (Entry.RedirectAnswerToEntryID != -1))
            {
                lock (_MultiIOReq2MultiIOEntryMap.SyncRoot)
                {
                    _MultiIOReq2MultiIOEntryMap.Add(Request, Entry);
                }
            }
        }

		/// <summary>
		/// Shared by SetDynamicSharedProperties and UpdateReceiveTimeout so that the entry list is
		/// not rewritten while the timeouts are being copied into it.
		/// </summary>
		private object lockOutputList = new object(); 
		
        /// <summary>
        /// Overwrites every entry's Timeout with the component Timeout; it runs on AfterLoad and on
        /// every Timeout change.
        /// </summary>
        private void UpdateReceiveTimeout() {
            lock (lockOutputList) {
                foreach (MultiIOEntry entry in _Property_Entries.Values) {
                    entry.Timeout = _Property_Timeout;
                }
            }
        }

        /// <summary>
        /// HTTP requests publish their absolute URI on both shared properties. TCP/UDP requests
        /// publish space-separated hex and an ASCII decoding, in which bytes above 0x7F become '?'.
        /// </summary>
        private void UpdateSharedPropertyTelegramsSent(IMultiIORequestIP Request) {
            if (Request is IMultiIORequestHttp && Request.Request is string) {
                _SPOutSentTelegrams.SendValue(((IMultiIORequestHttp)Request).RequestUri.AbsoluteUri);
                _SPOutSentTelegramsText.SendValue(((IMultiIORequestHttp)Request).RequestUri.AbsoluteUri);
            } else if (Request is IMultiIORequestTcpUdp && Request.Request is byte[]) {
                _SPOutSentTelegrams.SendValue(MultiIODataTypeConverter.Singleton.ToHexRepresentation((byte[])Request.Request, " "));
                ASCIIEncoding ae = new ASCIIEncoding();
                string AsciiText = ae.GetString((byte[])Request.Request);
                _SPOutSentTelegramsText.SendValue(AsciiText);
            }
        }

        /// <summary>
        /// Maps a shared-property name, which is the entry name, to the entry ID as a string key
        /// into _Property_Entries.
        /// </summary>
        private Dictionary<string, string> _EntryMap = new Dictionary<string, string>();
        /// <summary>
        /// When two entries share a name, the first one enumerated keeps the mapping and the second
        /// is never reached by channel values.
        /// </summary>
        private void FillEntryIdMap() {
            _EntryMap.Clear();
            foreach (MultiIOEntry entry in _Property_Entries.Values) {
                if (!_EntryMap.ContainsKey(entry.Name)) {
                    _EntryMap.Add(entry.Name, entry.ID.ToString());
                }
            }
        }

        /// <summary>
        /// A prefix/postfix is marked in use when at least one entry's PrePostfixID equals its ID;
        /// the scan stops at the first match.
        /// </summary>
        private void SetPrePostfixInUseFlags(MultiIOEntryList mioel, MultiIOPrePostfixList ppel) {
            foreach (MultiIOPrePostfix PrePostfix in ppel.Values) {
                PrePostfix.SetInUse(false);
                foreach (MultiIOEntry MultiIOEntry in mioel.Values) {
                    if (MultiIOEntry.PrePostfixID == PrePostfix.ID) {
                        PrePostfix.SetInUse(true);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Same rule for filters: a filter is in use when at least one entry's FilterID equals its
        /// ID.
        /// </summary>
        private void SetDataFilterInUseFlags(MultiIOEntryList mioel, MultiIOFilterEntryList dfel) {
            foreach (MultiIOFilterEntry Filter in dfel.Values) {
                Filter.SetInUse(false);
                foreach (MultiIOEntry MultiIOEntry in mioel.Values) {
                    if (MultiIOEntry.FilterID == Filter.ID) {
                        Filter.SetInUse(true);
                        break;
                    }
                }
            }
        }

        public override bool IsConnection() {
            return true;
        }

        private IPAddress _IpZero = new IPAddress(0);
    }
}
