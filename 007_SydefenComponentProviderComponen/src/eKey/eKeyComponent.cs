/*
 * Receives eKey scanner events over UDP and turns each accepted event into a true pulse on a
 * per-scanner shared property for a user's finger, a key, or a digital input or relay, plus a
 * timestamped line on the protocol SP. InitStaticProperties registers the settings, and
 * InitDynamicProperties creates the per-scanner SPs whose names ProcessData later rebuilds to find
 * them. IniteKey binds the socket and starts one listen thread, which keeps a single BeginReceive
 * outstanding until ReceiveCallback sets _MessageReceived. CleanUp sets _StopRequested, waits up
 * to 2 seconds, aborts a thread that is still working and closes the socket. _DriverActivated is
 * shared by all these paths and decides whether received data is processed.
 */
using System.Net.Sockets;
using System.Net;
using System.Text;
using System.Threading;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.Info;
using Sydefen.Utils;
using System.Threading.Tasks;
using System;
using Sydefen.Utils.Conversion;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.SharedPropertyCandidate;
using System.Collections.Generic;
using Sydefen.Definitions.eKey;

namespace Sydefen.ComponentProvider.Components.eKey
{
    /// <summary>
    /// The lifecycle overrides tie it into the host: AfterLoad and TurnOn read the driver switch,
    /// SendValuesAfterAllComponentsAreTurnedOn starts the receiver, and TurnOff, Dispose and
    /// SimulationOff stop it on background tasks.
    /// </summary>
    public class eKeyComponent : SydefenComponent
    {
        //Thread
        private bool _StopRequested = false;
        /// <summary>
        /// Set true at the top of each listen-loop pass and false when a pass ends. It stays true
        /// while the thread waits for a datagram, so with no traffic CleanUp waits its full 2
        /// seconds and then aborts the thread.
        /// </summary>
        private bool _ListenThreadWorking = false;
        /// <summary>
        /// Created by IniteKey only when null and reset to null at the end of CleanUp, so IniteKey
        /// starts at most one listen thread between clean-ups.
        /// </summary>
        private Thread _ListenThread = null;
        /// <summary>
        /// Replaced on every IniteKey, then closed and nulled by CleanUp. The listen thread reads
        /// it at the start of each pass and leaves its loop when it finds null.
        /// </summary>
        private UdpClient _UdpListener = null;
        /// <summary>
        /// Bound to IPAddress.Any and the configured UDP port, and handed to ReceiveCallback
        /// through _UdpState.
        /// </summary>
        private IPEndPoint _UdpEnpoint = null;
        //
        SharedProperty _spOutDebug = null;
        /// <summary>
        /// Two-way driver switch: incoming values go to SPHandler_DriverOnOff, and
        /// SendValuesAfterAllComponentsAreTurnedOn publishes the current state on it.
        /// </summary>
        SharedProperty _spInOutDriverOnOff = null;
        /// <summary>
        /// Gets one human-readable line, stamped with DateTime.Now, for each finger, key, input or
        /// relay SP that is triggered.
        /// </summary>
        SharedProperty _spOutProtocol = null;
        /// <summary>
        /// Set false before each BeginReceive and true by ReceiveCallback after every completion,
        /// failed ones included. The listen thread polls it every 100 ms and issues the next
        /// receive only after it turns true.
        /// </summary>
        public volatile bool _MessageReceived = false;
        //
        #region Property
        public eKeyScannerList _Property_Scanner
        {
            // The property wrappers read and write the component value store by key. Each cast
            // assumes the type registered in InitStaticProperties and throws InvalidCastException
            // if a value of another type was stored.
            get { return (eKeyScannerList)(GetValue("Scanner")); }
            set { SetValue("Scanner", value); }
        }
        public eKeyUserList _Property_User
        {
            // Read by TranslateDynSpNameUser and TriggerFingerSP, which look up a user's UserName
            // by numeric ID.
            get { return (eKeyUserList)(GetValue("User")); }
            set { SetValue("User", value); }
        }
        public string _Property_ProtocolDelimiter
        {
            get { return (string)(GetValue("ProtocolDelimiter")); }
            set { SetValue("ProtocolDelimiter", value); }
        }
        public Sydefen.Definitions.eKey.Protocoll _Property_Protocol
        {
            get { return ((Sydefen.Definitions.eKey.Protocoll)GetValue("Protocol")); }
            set { SetValue("Protocol", value); }
        }
        public bool _Property_DriverOnOff
        {
            // An unboxing cast, so the stored value must be a bool, as registered with its default
            // of false.
            get { return (bool)(GetValue("DriverOnOff")); }
            set { SetValue("DriverOnOff", value); }
        }
        public int _Property_UdpPort
        {
            // Stored as an int, and TriggerUdpPort writes only values in the ushort range. The
            // port is read only when IniteKey binds the socket, so a change applies from the next
            // init.
            get { return (int)(GetValue("UdpPort")); }
            set { SetValue("UdpPort", value); }
        }
        public string _Property_Serial
        {
            // Controller-wide serial. When it equals a received serial, the channel lookups in
            // ProcessData take the first scanner in the list, whatever that scanner's own
            // SerialNumber is.
            get => (string)(GetValue("ControllerSerial"));
            set => SetValue("ControllerSerial", value);
        }

        #endregion
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();
            // Default values: an empty scanner list and an empty user list, which is filled with
            // candidates just below.
            AddProperty("Scanner", typeof(eKeyScannerList), 0, new eKeyScannerList());
            AddProperty("User", typeof(eKeyUserList), 0, new eKeyUserList());

            // Seeds 100 user candidates with IDs 1 to 100 and Name equal to the ID text; candidate
            // 7 gets Name "7" and ID 7. InitDynamicProperties parses Name as an integer to build
            // the SP names.
            for (int i = 1; i <= 100; i++)
            {
                eKeyUser _lkUser = new eKeyUser();
                _lkUser.Name = (i).ToString();
                _lkUser.ID = i;
                // Reads the list back through the property getter, so this works only after the
                // User property has been added above.
                _Property_User.AddCandidate(_lkUser);
            }

            // The driver defaults to off. AfterLoad and TurnOn copy this value into
            // _DriverActivated, replacing that field's initial true.
            AddProperty("DriverOnOff", typeof(Boolean), 0, false);
            AddProperty("Protocol", typeof(Sydefen.Definitions.eKey.Protocoll), 0, Sydefen.Definitions.eKey.Protocoll.GET_PLUS);
            AddProperty("ProtocolDelimiter", typeof(string), 0, ";");
            AddProperty("ControllerSerial", typeof(string), 0, "");
            AddProperty("UdpPort", typeof(int), 0, 56000);
            // SpDriverOnOff accepts bool or DataPointBooleanValue values and routes them to
            // SPHandler_DriverOnOff.
            _spInOutDriverOnOff = SharedProperties.AddSharedProperty(GetID, "SpDriverOnOff", typeof(DataPointBooleanValue), new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_DriverOnOff, null, true);
            _spOutDebug = SharedProperties.AddSharedProperty(GetID, "Debug", typeof(string), null, true);
            _spOutProtocol = SharedProperties.AddSharedProperty(GetID, "SpProtokoll", typeof(string), null, true); 
        }
        /// <summary>
        /// Starts true. AfterLoad, TurnOn and TriggerDriverOnOff copy it from the DriverOnOff
        /// property, and SPHandler_DriverOnOff sets it on a change. ReceiveCallback drops datagrams
        /// while it is false.
        /// </summary>
        private bool _DriverActivated = true;

        /// <summary>
        /// Starts the receiver on a task only while the driver is active. In both cases it
        /// publishes the state on SpDriverOnOff so that connected components see it.
        /// </summary>
        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            base.SendValuesAfterAllComponentsAreTurnedOn();
            if (_DriverActivated)
                Task.Factory.StartNew(() => { IniteKey(); });
            _spInOutDriverOnOff.SendValue(new DataPointBooleanValue(_DriverActivated));
        }

        /// <summary>
        /// Fills the display name of a dynamic SP from the suffix of its internal name, then copies
        /// it onto the SP itself. Finger and key suffixes go through one else-if chain. The shared
        /// DigitalInputOrRelais suffixes are labelled as digital inputs for GET_PLUS and as relays
        /// for ALLECCO_96, GET and WIEGAND. Other protocols, ALLECCO_96a among them, leave those
        /// names without a translation.
        /// </summary>
        public override void GetAdditionalInfo(string spName, Sydefen.Definitions.Info.SharedPropertyInfo spinf)
        {
            // With a null or empty name, or no info object, there is nothing to fill.
            if (string.IsNullOrEmpty(spName) || spinf == null)
                return;

            // This may be null, and the final copy onto the SP is then skipped.
            SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(spName);

            //User SP Info:
            if (spName.EndsWith("SpSuffixFinger1"))
                spinf.DisplayName = TranslateDynSpNameUser(spName, "eKey.SpSuffixFinger1");
            else if (spName.EndsWith("SpSuffixFinger2"))
                spinf.DisplayName = TranslateDynSpNameUser(spName, "eKey.SpSuffixFinger2");
            else if (spName.EndsWith("SpSuffixFinger3"))
                spinf.DisplayName = TranslateDynSpNameUser(spName, "eKey.SpSuffixFinger3");
            else if (spName.EndsWith("SpSuffixFinger4"))
                spinf.DisplayName = TranslateDynSpNameUser(spName, "eKey.SpSuffixFinger4");
            else if (spName.EndsWith("SpSuffixFinger5"))
                spinf.DisplayName = TranslateDynSpNameUser(spName, "eKey.SpSuffixFinger5");
            else if (spName.EndsWith("SpSuffixFinger6"))
                spinf.DisplayName = TranslateDynSpNameUser(spName, "eKey.SpSuffixFinger6");
            else if (spName.EndsWith("SpSuffixFinger7"))
                spinf.DisplayName = TranslateDynSpNameUser(spName, "eKey.SpSuffixFinger7");
            else if (spName.EndsWith("SpSuffixFinger8"))
                spinf.DisplayName = TranslateDynSpNameUser(spName, "eKey.SpSuffixFinger8");
            else if (spName.EndsWith("SpSuffixFinger9"))
                spinf.DisplayName = TranslateDynSpNameUser(spName, "eKey.SpSuffixFinger9");
            else if (spName.EndsWith("SpSuffixFinger10"))
                spinf.DisplayName = TranslateDynSpNameUser(spName, "eKey.SpSuffixFinger10");
            else if (spName.EndsWith("SpSuffixFingerCode"))
                spinf.DisplayName = TranslateDynSpNameUser(spName, "eKey.SpSuffixFingerCode");
            else if (spName.EndsWith("SpSuffixFingerRfid"))
                spinf.DisplayName = TranslateDynSpNameUser(spName, "eKey.SpSuffixFingerRFID");
            //Kanal SP Info:
            else if (spName.EndsWith("SpSuffixKey1"))
                spinf.DisplayName = TranslateDynSpName(spName, "eKey.SpMidfixKeys", "eKey.SpSuffixKey1");
            else if (spName.EndsWith("SpSuffixKey2"))
                spinf.DisplayName = TranslateDynSpName(spName, "eKey.SpMidfixKeys", "eKey.SpSuffixKey2");
            else if (spName.EndsWith("SpSuffixKey3"))
                spinf.DisplayName = TranslateDynSpName(spName, "eKey.SpMidfixKeys", "eKey.SpSuffixKey3");
            else if (spName.EndsWith("SpSuffixKey4"))
                spinf.DisplayName = TranslateDynSpName(spName, "eKey.SpMidfixKeys", "eKey.SpSuffixKey4");
            // Runs after the chain for every name, but only names ending in a DigitalInputOrRelais
            // suffix change here. The same SP therefore gets a different label after the Protocol
            // setting changes.
            switch (_Property_Protocol)
            {               
                // GET_PLUS reports digital inputs through these SPs by way of TriggerInputSp, so
                // they are labelled as inputs.
                case Sydefen.Definitions.eKey.Protocoll.GET_PLUS:
                    if (spName.EndsWith("SpSuffixDigitalInputOrRelais1"))
                        spinf.DisplayName = TranslateDynSpName(spName, "eKey.SpMidfixDigitalInputs", "eKey.SpSuffixDigitalInput1");
                    if (spName.EndsWith("SpSuffixDigitalInputOrRelais2"))
                        spinf.DisplayName = TranslateDynSpName(spName, "eKey.SpMidfixDigitalInputs", "eKey.SpSuffixDigitalInput2");
                    if (spName.EndsWith("SpSuffixDigitalInputOrRelais3"))
                        spinf.DisplayName = TranslateDynSpName(spName, "eKey.SpMidfixDigitalInputs", "eKey.SpSuffixDigitalInput3");
                    if (spName.EndsWith("SpSuffixDigitalInputOrRelais4"))
                        spinf.DisplayName = TranslateDynSpName(spName, "eKey.SpMidfixDigitalInputs", "eKey.SpSuffixDigitalInput4");
         
                break;
                // These protocols report relay numbers through the same four SPs by way of
                // TriggerReleaisSp.
                case Sydefen.Definitions.eKey.Protocoll.ALLECCO_96:
                case Sydefen.Definitions.eKey.Protocoll.GET:
                case Sydefen.Definitions.eKey.Protocoll.WIEGAND:
                    if (spName.EndsWith("SpSuffixDigitalInputOrRelais1"))
                        spinf.DisplayName = TranslateDynSpName(spName, "eKey.SpMidfixRelais", "eKey.SpSuffixRelais1");
                    if (spName.EndsWith("SpSuffixDigitalInputOrRelais2"))
                        spinf.DisplayName = TranslateDynSpName(spName, "eKey.SpMidfixRelais", "eKey.SpSuffixRelais2");
                    if (spName.EndsWith("SpSuffixDigitalInputOrRelais3"))
                        spinf.DisplayName = TranslateDynSpName(spName, "eKey.SpMidfixRelais", "eKey.SpSuffixRelais3");
                    if (spName.EndsWith("SpSuffixDigitalInputOrRelais4"))
                        spinf.DisplayName = TranslateDynSpName(spName, "eKey.SpMidfixRelais", "eKey.SpSuffixRelais4");
                break;
            }

            // Only a non-empty result overwrites the SP's own display name.
            if(sp != null && !string.IsNullOrEmpty(spinf.DisplayName))
                sp.DisplayName = spinf.DisplayName;
        }

        /// <summary>
        /// Splits the name at its last two '#' characters into prefix, user ID and suffix. It
        /// rebuilds the name with a translated suffix, adds the user's UserName in parentheses when
        /// the ID is numeric and a matching user has one, then translates a '#User#' segment.
        /// Example: Door#User#12#SpSuffixFinger3, where user 12 is named Guest, gives tmp
        /// Door#User#12, prefix Door#User and userId 12, and the result is Door#[users text]#12
        /// (Guest)#[finger 3 text].
        /// </summary>
        private string TranslateDynSpNameUser(string spName, string resKeySuffix)
        {
            string ret = "";
            try
            {
                // With no '#' in the name, LastIndexOf returns -1 and Substring throws
                // ArgumentOutOfRangeException. The catch below then returns the name unchanged.
                int index = spName.LastIndexOf("#", StringComparison.Ordinal);
                string tmp = spName.Substring(0, index); //cut SpSuffixFingerX
                index = tmp.LastIndexOf("#", StringComparison.Ordinal);
                string prefix = tmp.Substring(0, index); //cut Midfix
                string userId = tmp.Substring(index + 1, tmp.Length - index - 1); //Get Midfix only.
                int iUserId = 0;
                string sUserString = userId;
                // An ID segment that is not numeric is kept as it is, without a user name.
                if (Int32.TryParse(userId, out iUserId))
                {
                    string userName = "";
                    // The first user with a matching ID wins; users with an empty UserName add
                    // nothing.
                    foreach(eKeyUser _lkUser in _Property_User.Values)
                    {
                        if(_lkUser.ID == iUserId)
                        {
                            userName = _lkUser.UserName;
                            break;
                        }
                    }

                    if(userName != "")
                        sUserString = sUserString + " (" + userName + ")";
                }
                ret = prefix + "#" + sUserString + "#" + PDRes.GetString(resKeySuffix);
                // Replace only matches an exact '#User#' segment, that is, when the prefix ends in
                // User.
                ret = ret.Replace("#User#", "#" + PDRes.GetString("eKey.SpMidfixUsers") + "#");
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                // Any failure falls back to the untranslated internal name.
                ret = spName;
            }

            return ret;
        }

        /// <summary>
        /// Keeps everything before the last '#', then appends the translated midfix (skipped when
        /// its key is null or empty) and the translated suffix. Door#SpSuffixKey2 with midfix
        /// eKey.SpMidfixKeys becomes Door#[keys text]#[key 2 text]. A name with no '#' makes
        /// Substring throw and is returned unchanged.
        /// </summary>
        private static string TranslateDynSpName(string spName, string resKeyMidFix, string resKeySuffix)
        {
            string ret;
            try
            {
                int index = spName.LastIndexOf("#", StringComparison.Ordinal);
                ret = spName.Substring(0, index) + "#";

                if (!string.IsNullOrEmpty(resKeyMidFix))
                    ret = ret + PDRes.GetString(resKeyMidFix) + "#";

                ret += PDRes.GetString(resKeySuffix);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ret = spName;
            }

            return ret;
        }

        /// <summary>
        /// Cleanup runs on a task, so the caller returns without waiting out CleanUp's stop wait of
        /// up to 2 seconds. base.SimulationOff may therefore run before the socket is closed.
        /// </summary>
        public override void SimulationOff()
        {
            Task.Factory.StartNew(() => { CleanUp(); });
            base.SimulationOff();
        }

        /// <summary>
        /// Stops the listener in this order: raise _StopRequested, wait up to 2000 ms while polling
        /// every 100 ms, abort a thread that still reports work, then close and drop the socket.
        /// The listen thread's inner wait does not check _StopRequested, so without an incoming
        /// datagram the thread stays working and is aborted. Exceptions are only traced, and
        /// _ListenThread is still reset afterwards.
        /// </summary>
        private void CleanUp()
	    {
            SimpleTrace.Info("Component CleanUp started: " + Name);
            int start = Environment.TickCount;
		    try
		    {
                _StopRequested = true;
                //wait until thread is finished, but maximum for timeout ms.
                int lStartTime = Environment.TickCount;
                // Polls every 100 ms while the thread reports work, bounded by the timeout check
                // against the tick count taken just above.
                while (_ListenThreadWorking && !TimeFunctions.IsTimeoutEllapsed(lStartTime, 2000))
                {
                    Thread.Sleep(100);
                }
                if (_ListenThreadWorking)
                {
                    _ListenThread?.Abort();
                }

                // Closing completes the outstanding BeginReceive. Its EndReceive then throws, and
                // ReceiveCallback swallows that exception while still setting _MessageReceived.
                _UdpListener?.Close();
                _UdpListener = null;
		    }
		    catch (Exception ex)
		    {
                SimpleTrace.Info("Component CleanUp Exception: " + Name + " -> " + ex.Message);
            }
         
            SimpleTrace.Info(string.Format("Component CleanUp done: {0} -> {1}ms", Name, Environment.TickCount - start));
            // Reset outside the try, so the next IniteKey creates a new thread even after a
            // cleanup that threw.
            _ListenThread = null;
            PrintMessageToDebugSp("Clean up done.", false, null);
        }

        /// <summary>
        /// Creates bool SPs for each scanner: 12 for each user whose Name parses as an integer
        /// (fingers 1 to 10, code and RFID), then 4 key SPs and 4 DigitalInputOrRelais SPs. With 2
        /// scanners and 3 numeric users that is 2 × (3 × 12 + 8) = 88 SPs. These suffix strings
        /// must match the ones used by the Trigger*Sp methods and GetAdditionalInfo, or lookups
        /// return null.
        /// </summary>
        public override void InitDynamicProperties()
        {
            base.InitDynamicProperties();
            
            foreach(eKeyScanner sc in _Property_Scanner.Values)
            {
                foreach(eKeyUser user in _Property_User.Values)
                {
                    int iUserID = -1;
                    // Users whose Name is not numeric get no SPs. The ID field is not consulted
                    // here, so the SP names carry the parsed Name.
                    if (Int32.TryParse(user.Name, out iUserID))
                    {
                        SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetUserSpNameFromChannelName(sc.Name, "User", iUserID, "SpSuffixFinger1"), typeof(bool));
                        SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetUserSpNameFromChannelName(sc.Name, "User", iUserID, "SpSuffixFinger2"), typeof(bool));
                        SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetUserSpNameFromChannelName(sc.Name, "User", iUserID, "SpSuffixFinger3"), typeof(bool));
                        SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetUserSpNameFromChannelName(sc.Name, "User", iUserID, "SpSuffixFinger4"), typeof(bool));
                        SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetUserSpNameFromChannelName(sc.Name, "User", iUserID, "SpSuffixFinger5"), typeof(bool));
                        SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetUserSpNameFromChannelName(sc.Name, "User", iUserID, "SpSuffixFinger6"), typeof(bool));
                        SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetUserSpNameFromChannelName(sc.Name, "User", iUserID, "SpSuffixFinger7"), typeof(bool));
                        SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetUserSpNameFromChannelName(sc.Name, "User", iUserID, "SpSuffixFinger8"), typeof(bool));
                        SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetUserSpNameFromChannelName(sc.Name, "User", iUserID, "SpSuffixFinger9"), typeof(bool));
                        SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetUserSpNameFromChannelName(sc.Name, "User", iUserID, "SpSuffixFinger10"), typeof(bool));
                        SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetUserSpNameFromChannelName(sc.Name, "User", iUserID, "SpSuffixFingerCode"), typeof(bool));
                        SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetUserSpNameFromChannelName(sc.Name, "User", iUserID, "SpSuffixFingerRfid"), typeof(bool));                        
                    }
                }

                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(sc.Name, "SpSuffixKey1"), typeof(bool));
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(sc.Name, "SpSuffixKey2"), typeof(bool));
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(sc.Name, "SpSuffixKey3"), typeof(bool));
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(sc.Name, "SpSuffixKey4"), typeof(bool));

                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(sc.Name, "SpSuffixDigitalInputOrRelais1"), typeof(bool));
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(sc.Name, "SpSuffixDigitalInputOrRelais2"), typeof(bool));
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(sc.Name, "SpSuffixDigitalInputOrRelais3"), typeof(bool));
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(sc.Name, "SpSuffixDigitalInputOrRelais4"), typeof(bool));

            }

        }

        /// <summary>
        /// Stores on each scanner the SPID of the SP whose internal name equals the scanner's Name,
        /// when such an SP exists. It then loads the driver switch and rebuilds the name-to-ID map.
        /// </summary>
        public override void AfterLoad()
        {
            base.AfterLoad();

            foreach(eKeyScanner curScanner in _Property_Scanner.Values)
            {
                SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(curScanner.Name);
                if(sp != null)
                {
                    curScanner.SPID = sp.SPID;
                }
            }

            // Replaces the initial true, so SendValuesAfterAllComponentsAreTurnedOn starts the
            // receiver only when the stored setting is on.
            _DriverActivated = _Property_DriverOnOff;
            FillChannelMap();
        }

        /// <summary>
        /// Cleanup is started on a task and base.Dispose runs at once, without waiting for the
        /// socket to close.
        /// </summary>
        public override void Dispose()
        {
            Task.Factory.StartNew(() => { CleanUp(); });
            base.Dispose();
        }

        public override void TurnOn()
        {
            base.TurnOn();
            // Only the flag is loaded here; SendValuesAfterAllComponentsAreTurnedOn starts the
            // receiver itself.
            _DriverActivated = _Property_DriverOnOff;
        }

        public override void TurnOff()
        {
            // Stops the receiver in the background, the same way SimulationOff and Dispose do.
            Task.Factory.StartNew(() => { CleanUp(); });
            base.TurnOff();
        }

        /// <summary>
        /// The base class gets the first chance, and the name is dispatched to a local handler only
        /// when base returns false. Each handler returns true on success and fills errorMessage on
        /// failure; names not listed here stay false.
        /// </summary>
        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            bool bRetVal = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);

            if (!bRetVal)
            {
                if (sInternalPropertyName == "Scanner")
                    bRetVal = TriggerChannelsChanged(value, ref errorMessage);
                else if (sInternalPropertyName == "User")
                    bRetVal = TriggerUserChanged(value, ref errorMessage);
                else if (sInternalPropertyName == "ControllerSerial")
                    bRetVal = TriggerControlerSerialChanged(value, ref errorMessage);
                else if (sInternalPropertyName == "DriverOnOff")
                    bRetVal = TriggerDriverOnOff(value, ref errorMessage);
                else if (sInternalPropertyName == "UdpPort")
                    bRetVal = TriggerUdpPort(value, ref errorMessage);
                else if (sInternalPropertyName == "Protocol")
                    bRetVal = TriggerProtocol(value, ref errorMessage);
                else if (sInternalPropertyName == "ProtocolDelimiter")
                    bRetVal = TriggerProtocolDelimiter(value, ref errorMessage);
            }

            return bRetVal;
        }

        /// <summary>
        /// Every character of the delimiter separates fields in ProcessData, so ";," splits on both
        /// characters. A non-string value makes the cast throw, and its message is returned with
        /// false.
        /// </summary>
        private bool TriggerProtocolDelimiter(object Value, ref string ErrorMessage)
        {
            bool bRetVal = false;

            try
            {
                _Property_ProtocolDelimiter = (string)Value;
                bRetVal = true;
            }
            catch(Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }
            return bRetVal;
        }

        /// <summary>
        /// Applies from the next datagram, because ProcessData reads the property each time; the
        /// GetAdditionalInfo labels follow it too.
        /// </summary>
        private bool TriggerProtocol(object Value, ref string ErrorMessage)
        {
            bool bRetVal = false;

            try
            {
                _Property_Protocol = (Sydefen.Definitions.eKey.Protocoll)Value;
                bRetVal = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }
            return bRetVal;
        }

        /// <summary>
        /// Convert.ToUInt16 limits the port to 0 to 65535. Both 70000 and -1 throw
        /// OverflowException, which is reported while the old port is kept. The running socket is
        /// not rebound.
        /// </summary>
        private bool TriggerUdpPort(object Value, ref string ErrorMessage)
        {
            bool bRetVal = false;

            try
            {
                _Property_UdpPort = Convert.ToUInt16(Value);
                bRetVal = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }
            return bRetVal;
        }

        /// <summary>
        /// Stores the setting and the flag together. Unlike SPHandler_DriverOnOff it starts and
        /// stops nothing, so a running receiver keeps receiving but drops data while the flag is
        /// false, and a stopped receiver stays stopped.
        /// </summary>
        private bool TriggerDriverOnOff(object Value, ref string ErrorMessage)
        {
            bool bRetVal = false;

            try
            {
                _Property_DriverOnOff = Convert.ToBoolean(Value);
                _DriverActivated = _Property_DriverOnOff;
                bRetVal = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }
            return bRetVal;
        }

        /// <summary>
        /// A value that is not a string makes the cast fail, and the failure is reported.
        /// </summary>
        private bool TriggerControlerSerialChanged(object Value, ref string ErrorMessage)
        {
            bool bRetVal = false;

            try
            {
                _Property_Serial = (string)Value;
                bRetVal = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }
            return bRetVal;
        }


        /// <summary>
        /// Hands the new and the current scanner lists to the channel trimmer, which works on this
        /// component's SPs through the communication facade. It then rebuilds the name map from
        /// _Property_Scanner. A trimmer failure is logged inside SetDynamicSharedProperties and
        /// gives false without an error message. A value of the wrong type throws here, and its
        /// message is returned.
        /// </summary>
        private bool TriggerChannelsChanged(object Value, ref string ErrorMessage)
        {
            bool bRetVal = false;

            try
            {
                eKeyScannerList newEntries = (eKeyScannerList)Value;
                bRetVal = SetDynamicSharedProperties(newEntries);
                FillChannelMap();
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }
            return bRetVal;
        }

        /// <summary>
        /// The user trimmer's exceptions are caught by the inner block, logged and returned as
        /// false, with errorMessage left untouched. The outer catch reports only the cast failure
        /// of a value that is not an eKeyUserList.
        /// </summary>
        private bool TriggerUserChanged(object Value, ref string ErrorMessage)
        {
            bool bRetVal = false;

            try
            {
                eKeyUserList newEntries = (eKeyUserList)Value;

                try
                {
                    eKeyUserSharedPropertyCandidateListTrimmer.Trim(GetID, SharedProperties, newEntries, _Property_User, _Property_Scanner, ComponentCommunicationFacade.Singleton);
                    bRetVal = true;
                }
                catch (Exception e)
                {
                    SimpleTrace.Error(e.ToString());
                }
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }

            return bRetVal;
        }

        /// <summary>
        /// Returns true unless the trimmer throws.
        /// </summary>
        private bool SetDynamicSharedProperties(eKeyScannerList newList)
        {
            bool bRetVal = true;
            try
            {
                eKeyChannelSharedPropertyCandidateListTrimmer.Trim(GetID, SharedProperties, newList, _Property_Scanner, _Property_User, ComponentCommunicationFacade.Singleton);
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                bRetVal = false;
            }
            return bRetVal;
        }

        /// <summary>
        /// Acts only on a change: on while off starts IniteKey, off while on starts CleanUp, and a
        /// repeated value does nothing. Values that are not boolean are ignored. The flag is set
        /// right after the task is queued, so ReceiveCallback may see the new state while the task
        /// is still starting.
        /// </summary>
        private void SPHandler_DriverOnOff(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                bool newState = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                if (newState && !_DriverActivated)
                    Task.Factory.StartNew(() => { IniteKey(); });
                else if (!newState && _DriverActivated)
                    Task.Factory.StartNew(() => { CleanUp(); });
                _DriverActivated = newState;                
            }
        }

        /// <summary>
        /// Binds a new UdpClient to all local addresses on the configured port and packs it with
        /// the endpoint into a fresh UdpState for the callbacks. It starts the listen thread only
        /// if none exists. A bind failure, such as a port already in use, is caught and reported on
        /// the Debug SP, and no thread is started then.
        /// </summary>
        private void IniteKey()
        {
            SimpleTrace.Info("Component Init started: " + Name);
	        int start = Environment.TickCount;
            // Cleared before the thread check, so an existing listen thread keeps looping and uses
            // the new _UdpListener from its next pass.
            _StopRequested = false;
            try
            {
                _UdpEnpoint = new IPEndPoint(IPAddress.Any, _Property_UdpPort);

                _UdpListener = new UdpClient(_UdpEnpoint);
                // ReceiveCallback reads the client and the endpoint from this state object, not
                // from the fields.
                _UdpState = new UdpState();
                _UdpState.EndPoint = _UdpEnpoint;
                _UdpState.UdpClient = _UdpListener;

                if (_ListenThread == null)
                {
                    _StopRequested = false;
                    _ListenThread = new Thread(ListenThreadFunction);
                    // Lowest priority; the thread mostly sleeps in 100 ms steps.
                    _ListenThread.Priority = ThreadPriority.Lowest;
                    _ListenThread.Start();
                }

                PrintMessageToDebugSp("Init done.", false, null);
            }
            catch (Exception e)
            {
                PrintMessageToDebugSp("Error initializing eKey: " + e.Message, false, null);
                SimpleTrace.Error("Component Init exception: " + Name + " -> " + e.Message);
            }

            SimpleTrace.Info(string.Format("Component Init done: {0} -> {1}ms", Name, Environment.TickCount - start));
        }

        public override bool ShowInDataPointListWindow()
        {
            return true;
        }

        public override ConnectionComponentInfo GetConnectionDatapoints(Lazy<SharedPropertyInfoList> lst)
        {
            // The connection info is built by eKeyConnectionComponentInfoCreator from this
            // component and the lazily supplied SP list.
            return eKeyConnectionComponentInfoCreator.Create(this, lst);
        }

        /// <summary>
        /// Sends the message to the Debug SP when that SP exists. With traceLog set, it is also
        /// written as an error trace prefixed with "eKey: ".
        /// </summary>
        private void PrintMessageToDebugSp(string message, bool traceLog, eKeyScanner channel)
        {
            string sOutput = message;

            if (_spOutDebug != null)
            {
                _spOutDebug.SendValue(sOutput);
            }

            if (traceLog)
            {
                SimpleTrace.Error("eKey: " + message);
            }
        }

        /// <summary>
        /// Each pass arms one asynchronous receive and waits in 100 ms steps until ReceiveCallback
        /// sets _MessageReceived, so datagrams are handled one at a time. The inner wait ignores
        /// _StopRequested, and the loop condition is checked only after a receive completes. A null
        /// socket or a ThreadAbortException ends the thread. Other exceptions are logged and
        /// retried after a 100 ms pause.
        /// </summary>
        public void ListenThreadFunction()
        {
            while (!_StopRequested)
            {
                _ListenThreadWorking = true;
                try
                {
                    // Reset before BeginReceive, so a callback that completes at once still leaves
                    // the flag true for the wait below.
                    _MessageReceived = false;
                    if (_UdpListener != null)
                        _UdpListener.BeginReceive(ReceiveCallback, _UdpState);
                    else
                    {
                        PrintMessageToDebugSp("ListenThreadFunction() UDP Listener is null - finish read thread.", true, null);
                        _ListenThreadWorking = false;
                        break;
                    }

                    // Polling ends only through ReceiveCallback; an abort from CleanUp lands here
                    // as ThreadAbortException.
                    while (!_MessageReceived)
                        Thread.Sleep(100);
                }
                catch (ThreadAbortException)
                {
                    PrintMessageToDebugSp("ListenThreadFunction() Thread abbort.", false, null);
                    _ListenThreadWorking = false;
                    break;
                }
                catch (Exception e)
                {
                    PrintMessageToDebugSp("ListenThreadFunction() Exception: " + e.Message, true, null);
                }

                _ListenThreadWorking = false;
                // still in loop so add a safty sleep for thread.Abort().
                Thread.Sleep(100);
            }
        }

        /// <summary>
        /// Completes the receive and passes the bytes to ProcessData only while the driver is
        /// active, so datagrams that arrive while it is off are read and discarded. Every
        /// exception, from EndReceive on a closed socket or from ProcessData, is swallowed.
        /// _MessageReceived is set after the try in every case, so the listen thread can arm the
        /// next receive.
        /// </summary>
        public void ReceiveCallback(IAsyncResult ar)
        {
            try
            {
                UdpClient u = ((UdpState)(ar.AsyncState)).UdpClient;
                IPEndPoint e = ((UdpState)(ar.AsyncState)).EndPoint;

                Byte[] receiveBytes = u.EndReceive(ar, ref e);
                if (_DriverActivated)
                {
                    ProcessData(receiveBytes);
                }
            }
            catch (Exception)
            {
            }

            _MessageReceived = true;
        }

        /// <summary>
        /// Two lowercase hex digits per byte with no separators: {0x0A, 0xFF} gives "0aff".
        /// </summary>
        private string ByteArrayToHexString(byte[] ba)
        {
            StringBuilder hex = new StringBuilder(ba.Length * 2);
            foreach (byte b in ba)
                hex.AppendFormat("{0:x2}", b);
            return hex.ToString();
        }

        /// <summary>
        /// Decodes the datagram as UTF-8 for the debug output and for the text protocols, then
        /// parses it according to the Protocol setting. ALLECCO_96a, ALLECCO_96 and GET_PLUS split
        /// the text, while GET and WIEGAND read a binary frame. Each path finds the channel by
        /// serial and raises finger, key, input or relay SPs; anything else is reported on the
        /// Debug SP.
        /// </summary>
        private void ProcessData(byte[] receivedData)
        {
            string receivedString = Encoding.UTF8.GetString(receivedData);
            // NUL bytes are shown as '*' so that zero padding in binary frames is visible in the
            // debug text. The binary parser below still reads the raw bytes.
            receivedString = receivedString.Replace("\0", "*");
            PrintMessageToDebugSp(receivedString, false, null);
            // Five fields: type, user, finger, serial and action. For "1;000012;3;S1;000001" the
            // user parses to 12, and finger "3" raises user 12's finger-3 SP on the scanner found
            // for serial S1.
            if (_Property_Protocol == Sydefen.Definitions.eKey.Protocoll.ALLECCO_96a)
            {
                if (!string.IsNullOrEmpty(receivedString))
                {
                    // ToCharArray makes each delimiter character a separator of its own.
                    string[] arrReceivedFields = receivedString.Split(_Property_ProtocolDelimiter.ToCharArray());
                    if (arrReceivedFields.Length == 5)
                    {
                        string sProtocolType = arrReceivedFields[0];
                        string sUserId = arrReceivedFields[1];
                        string sFinger = arrReceivedFields[2];

                        string sSerial = arrReceivedFields[3];
                        string sAction = arrReceivedFields[4];

                        if (sProtocolType != "1")
                        {
                            PrintMessageToDebugSp("Protocol Error. Packet type != 1 received.", true, null);
                            return;
                        }

                        eKeyScanner channel = null;
                        // Takes the first scanner when the controller serial matches, otherwise
                        // the first scanner whose own SerialNumber matches. An empty scanner list
                        // leaves channel null.
                        foreach (eKeyScanner curScanner in _Property_Scanner.Values)
                        {
                            if (_Property_Serial == sSerial || curScanner.SerialNumber == sSerial)
                            {
                                channel = curScanner;
                                break;
                            }
                        }

                        if (channel != null)
                        {
                            // Only action 000001 raises a finger SP; every other action text is
                            // just reported.
                            if (sAction == "000001")
                            {
                                SharedProperty sp = null;

                                // Both "-" and "000000" count as no user, and processing stops.
                                if (sUserId == "-" || sUserId == "000000")
                                {
                                    PrintMessageToDebugSp("user not given.", true, null);
                                    return;
                                }

                                int user = -1;
                                if (Int32.TryParse(sUserId, out user) == false)
                                {
                                    PrintMessageToDebugSp("Error parsing the user id: " + sUserId, true, null);
                                    return;
                                }

                                TriggerFingerSP(sFinger, user, channel);
                            }
                            else
                            {
                                PrintMessageToDebugSp(PDRes.GetString("eKey.ActionOther") + ": " + sAction, false, null);
                            }
                        }
                        else
                        {
                            PrintMessageToDebugSp("No channel with the given serial number found.", false, null);
                        }
                    }
                    else
                    {
                        PrintMessageToDebugSp("Protocol Error. Check protocol type and delimiter. Received String:" + receivedString, true, null);
                    }
                }
            }
            else if (_Property_Protocol == Sydefen.Definitions.eKey.Protocoll.GET || _Property_Protocol == Sydefen.Definitions.eKey.Protocoll.WIEGAND)
            {
                // Binary frame, with fields read in host byte order by BitConverter: bytes 0-3
                // frame version, 4-7 action, 8-11 packet type, 12-25 scanner serial, 26 digital
                // input or relay ID, 27 skipped, 28-31 user, 32-35 finger, 36-51 log UID, 52-67
                // keyboard input. Each field is read only if the buffer still holds it.
                UInt32 frameVersion = 0;
                UInt32 frameType = 0;
                UInt32 receivedActionType = 0;
                string scannerSerialNumber = "";
                byte digitalInputOrRelaisId = 0;
                UInt32 userId = 0;
                UInt32 fingerId = 0;
                string sKeyUIn = "";
                String sOut = "";

                if (receivedData != null)
                {
                    int offset = 0;
                    // Becomes true only once the keyboard-input block has been read, which needs
                    // at least 68 bytes. A 60-byte frame reads the log UID, stops at offset 52,
                    // fails the 68-byte check and is reported as invalid.
                    bool bSN_OutPresent = false;

                    #region frame version
                    if (receivedData.Length >= offset + 4)
                    {
                        frameVersion = BitConverter.ToUInt32(receivedData, 0);
                        offset += 4;
                    #endregion

                        // Only version 3 with GET or version 5 with WIEGAND is parsed further. A
                        // mismatch is reported here and, because the flag stays false, the packet
                        // is also logged as invalid below.
                        if ((frameVersion == 3 && _Property_Protocol == Sydefen.Definitions.eKey.Protocoll.GET) || (frameVersion == 5 && _Property_Protocol == Sydefen.Definitions.eKey.Protocoll.WIEGAND))
                        {
                            #region action type
                            if (receivedData.Length >= offset + 4)
                            {
                                receivedActionType = BitConverter.ToUInt32(receivedData, offset);
                                offset += 4;
                                #endregion


                                #region packet type
                                if (receivedData.Length >= offset + 4)
                                {
                                    frameType = BitConverter.ToUInt32(receivedData, offset);
                                    offset += 4;
                                    #endregion


                                    #region scanner sn
                                    if (receivedData.Length >= offset + 14)
                                    {
                                        byte[] snBytes = new byte[14];
                                        Array.Copy(receivedData, offset, snBytes, 0, 14);
                                        // All 14 bytes become the serial through the platform
                                        // default encoding, with any zero padding kept, and the
                                        // string is compared as it is with the configured serials.
                                        scannerSerialNumber = System.Text.Encoding.Default.GetString(snBytes);
                                        offset += 14;
                                        #endregion

                                        #region digital input
                                        // A missing byte leaves the ID at 0, which means no relay
                                        // pulse.
                                        if (receivedData.Length >= offset + 1)
                                        {
                                            digitalInputOrRelaisId = receivedData[offset];
                                            offset++;
                                        }
                                        #endregion

                                        #region sn_out
                                        // The offset advances even when the buffer ended before
                                        // the input byte; the length checks that follow then fail.
                                        offset++;   //sn_out wird nicht ausgewertet.
                                        #endregion

                                        #region userId
                                        if (receivedData.Length >= offset + 4)
                                        {
                                            userId = BitConverter.ToUInt32(receivedData, offset);
                                            offset += 4;
                                            #endregion

                                            #region fingerNumber
                                            if (receivedData.Length >= offset + 4)
                                            {
                                                fingerId = BitConverter.ToUInt32(receivedData, offset);
                                                offset += 4;
                                                #endregion

                                                #region logId UID
                                                if (receivedData.Length >= offset + 16)
                                                {
                                                    byte[] logUIDBuffer = new byte[16];
                                                    Array.Copy(receivedData, offset, logUIDBuffer, 0, 16);
                                                    sOut = System.Text.Encoding.Default.GetString(logUIDBuffer);
                                                    sOut = sOut.Replace("\0", ""); //Remove unused.
                                                    offset += 16;
                                                    #endregion
                                                }
                                            }
                                            #region keyboard input
                                            // This block sits outside the finger block. In both
                                            // shorter cases, a missing finger (offset 32, 48 bytes
                                            // needed) or a missing log UID (offset 36, 52 bytes
                                            // needed), the check fails, because a buffer that long
                                            // would have held those fields.
                                            if (receivedData.Length >= offset + 16)
                                            {
                                                byte[] keyboardInBuffer = new byte[16];
                                                Array.Copy(receivedData, offset, keyboardInBuffer, 0, 16);
                                                sKeyUIn = System.Text.Encoding.Default.GetString(keyboardInBuffer);
                                                sKeyUIn = sKeyUIn.Replace("\0", ""); //Remove unused.
                                                offset += 16;

                                                bSN_OutPresent = true;
                                                #endregion
                                            }

                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            PrintMessageToDebugSp("Received frame version don't match the defined protocol. Skip processing.", true, null);
                        }
                    }


                        // Reached for every GET or WIEGAND datagram, after a version mismatch as
                        // well.
                        if (bSN_OutPresent)
                    {
                        eKeyScanner channel = null;
                        foreach (eKeyScanner curScanner in _Property_Scanner.Values)
                        {
                            if (_Property_Serial == scannerSerialNumber || curScanner.SerialNumber == scannerSerialNumber)
                            {
                                channel = curScanner;
                                break;
                            }
                        }

                        if (channel != null)
                        {
                            // Accepted action: 1 for GET and 20 for WIEGAND. A zero user or finger
                            // is reported, and a finger SP is raised only when both are non-zero.
                            if ((_Property_Protocol == Sydefen.Definitions.eKey.Protocoll.GET && receivedActionType == 1) || (_Property_Protocol == Sydefen.Definitions.eKey.Protocoll.WIEGAND && receivedActionType == 20))
                            {
                                SharedProperty sp = null;
                                if (userId == 0)
                                {
                                    PrintMessageToDebugSp("user not given.", true, null);
                                }

                                if (fingerId == 0)
                                {
                                    PrintMessageToDebugSp("finger not given.", true, null);
                                }

                                if (userId != 0 && fingerId != 0)
                                {
                                    // Finger numbers become TriggerFingerSP keys: 10 maps to "0"
                                    // (finger 10 SP), 13 to "P" (code SP) and 16 to "@" (RFID SP),
                                    // while 1 to 9 stay digits. Any other number gets an empty
                                    // suffix in TriggerFingerSP.
                                    if (fingerId == 10)
                                        fingerId = 0;

                                    string fId = fingerId.ToString();
                                    if (fingerId == 13)
                                        fId = "P";
                                    if (fingerId == 16)
                                        fId = "@";
                                    // The unchecked cast turns user IDs above int.MaxValue
                                    // negative.
                                    TriggerFingerSP(fId, (int)userId, channel);
                                }
                            }
                            else if (receivedActionType == 2)
                            {
                                PrintMessageToDebugSp(PDRes.GetString("eKey.ActionUnknown"), false, null);
                            }
                            else if (receivedActionType == 3)
                            {
                                PrintMessageToDebugSp(PDRes.GetString("eKey.ActionRefused"), false, null);
                            }
                            else
                            {
                                PrintMessageToDebugSp(PDRes.GetString("eKey.ActionOther") + ": " + receivedActionType.ToString(), false, null);
                            }

                            // The relay pulse follows whatever the action was, refused and unknown
                            // actions included.
                            if (digitalInputOrRelaisId != 0)
                            {
                                TriggerReleaisSp(digitalInputOrRelaisId.ToString(), channel);
                                return;
                            }
                        }
                        else
                        {
                            PrintMessageToDebugSp("No channel with the given serial number found.", false, null);
                        }
                    }
                    else
                    {
                        // Short frames, wrong versions and frames missing the keyboard block all
                        // end here, with the whole datagram logged in hex.
                        PrintMessageToDebugSp("Invalid packet received: " + ByteArrayToHexString(receivedData), true, null);
                    }
                }
            }
            else if (_Property_Protocol == Sydefen.Definitions.eKey.Protocoll.ALLECCO_96)
            {
                // Six fields: the first five as in ALLECCO_96a, plus a relay ID where "-" means
                // none. Action "1" raises the finger SP and "2" is reported as an unknown finger.
                // For "1;12;3;S1;1;2", user 12's finger 3 is raised and relay 2 is then pulsed.
                if (!string.IsNullOrEmpty(receivedString))
                {
                    string[] arrReceivedFields = receivedString.Split(_Property_ProtocolDelimiter.ToCharArray());
                    if (arrReceivedFields.Length == 6)
                    {
                        string sProtocolType = arrReceivedFields[0];
                        string sUserId = arrReceivedFields[1];
                        string sFinger = arrReceivedFields[2];

                        string sSerial = arrReceivedFields[3];
                        string sAction = arrReceivedFields[4];

                        string sDigitalInputOrRelais = arrReceivedFields[5];

                        if (sProtocolType != "1")
                        {
                            PrintMessageToDebugSp("Protocol Error. Packet type != 1 received.", true, null);
                            return;
                        }

                        eKeyScanner channel = null;
                        foreach (eKeyScanner curScanner in _Property_Scanner.Values)
                        {
                            if (_Property_Serial == sSerial || curScanner.SerialNumber == sSerial)
                            {
                                channel = curScanner;
                                break;
                            }
                        }

                        if (channel != null)
                        {
                            if (sAction == "1")
                            {
                                SharedProperty sp = null;

                                // Only "-" means no user here; "000000" parses to user 0 and goes
                                // on to the SP lookup.
                                if (sUserId == "-")
                                {
                                    PrintMessageToDebugSp("user not given.", true, null);
                                }
                                else
                                {
                                    int user = -1;
                                    if (Int32.TryParse(sUserId, out user) == false)
                                    {
                                        PrintMessageToDebugSp("Error parsing the user id: " + sUserId, true, null);
                                    }
                                    else
                                    {
                                        TriggerFingerSP(sFinger, user, channel);
                                    }
                                }
                            }
                            else if (sAction == "2")
                            {
                                PrintMessageToDebugSp(PDRes.GetString("eKey.ActionDeniedUnknownFinger"), false, null);
                            }
                            else
                            {
                                PrintMessageToDebugSp(PDRes.GetString("eKey.ActionUnknown"), false, null);
                            }

                            // As in the GET path, the relay pulse follows any action.
                            if (sDigitalInputOrRelais != "-")
                            {
                                TriggerReleaisSp(sDigitalInputOrRelais, channel);
                                return;
                            }
                        }
                        else
                        {
                            PrintMessageToDebugSp("No channel with the given serial number found.", false, null);
                        }
                    }
                    else
                    {
                        PrintMessageToDebugSp("Protocol Error. Check protocol type and delimiter.", true, null);
                    }
                }
            }
            else if (_Property_Protocol == Sydefen.Definitions.eKey.Protocoll.GET_PLUS)
            {
                // Ten fields, by index: 0 type, 1 user, 2 identity, 3 active, 4 finger, 5 key, 6
                // serial, 7 reason, 8 action, 9 input. For "1;12;x;1;3;2;S1;x;1;-", user 12's
                // finger 3 and key 2 are raised on the scanner found for S1.
                if (!string.IsNullOrEmpty(receivedString))
                {
                    string[] arrReceivedFields = receivedString.Split(_Property_ProtocolDelimiter.ToCharArray());
                    if (arrReceivedFields.Length == 10)
                    {
                        string sProtocolType = arrReceivedFields[0];
                        string sUserId = arrReceivedFields[1];
                        string sFinger = arrReceivedFields[4];
                        string sKey = arrReceivedFields[5];
                        string sActive = arrReceivedFields[3];
                        string sSerial = arrReceivedFields[6];
                        string sIdentity = arrReceivedFields[2];
                        string sAction = arrReceivedFields[8];
                        string sReason = arrReceivedFields[7];
                        string sInput = arrReceivedFields[9];

                        if (sProtocolType != "1")
                        {
                            PrintMessageToDebugSp("Protocol Error. Packet type != 1 received.", true, null);
                            return;
                        }

                        // An active field of "0" stops processing before the channel lookup.
                        if (sActive == "0")
                        {
                            PrintMessageToDebugSp("User deactivated.", false, null);
                            return;
                        }

                        eKeyScanner channel = null;
                        foreach (eKeyScanner curScanner in _Property_Scanner.Values)
                        {
                            if (_Property_Serial == sSerial || curScanner.SerialNumber == sSerial)
                            {
                                channel = curScanner;
                                break;
                            }
                        }

                        if (channel != null)
                        {
                            // Action 1 raises the finger and key SPs and action 8 the digital
                            // input. All other actions only produce a localized message.
                            if (sAction == "1")
                            {
                                SharedProperty sp = null;

                                if (sUserId == "-")
                                {
                                    PrintMessageToDebugSp("user not given.", true, null);
                                }
                                else
                                {
                                    int user = -1;
                                    if (Int32.TryParse(sUserId, out user) == false)
                                    {
                                        PrintMessageToDebugSp("Error parsing the user id: " + sUserId, true, null);
                                    }
                                    else
                                    {
                                        TriggerFingerSP(sFinger, user, channel);
                                    }
                                }

                                // The key is handled even when the user part failed.
                                if (sKey == "-")
                                {
                                    PrintMessageToDebugSp("key not given.", true, null);
                                }
                                else
                                {
                                    TriggerKeySp(sKey, channel);
                                }
                                return;
                            }
                            else if (sAction == "8")
                            {
                                PrintMessageToDebugSp(PDRes.GetString("eKey.ActionDigitalInput"), false, null);
                                if (sInput == "-")
                                {
                                    PrintMessageToDebugSp("Input not given.", true, null);
                                }
                                else
                                {
                                    TriggerInputSp(sInput, channel);
                                }
                                return;
                            }
                            else
                            {
                                string message = "Unknown action.";

                                if (sAction == "2")
                                {
                                    message = PDRes.GetString("eKey.ActionDeniedUnknownFinger");
                                }
                                else if (sAction == "3")
                                {
                                    message = PDRes.GetString("eKey.ActionDeniedOutOfTimeWindowA");
                                }
                                else if (sAction == "4")
                                {
                                    message = PDRes.GetString("eKey.ActionDeniedOutOfTimeWindowB");
                                }
                                else if (sAction == "5")
                                {
                                    message = PDRes.GetString("eKey.ActionDeniedInactive");
                                }
                                else if (sAction == "6")
                                {
                                    message = PDRes.GetString("eKey.ActionDeniedOnlyAlwaysUser");
                                }
                                else if (sAction == "7")
                                {
                                    message = PDRes.GetString("eKey.ActionDeniedFsNotBound");
                                }
                                else if (sAction == "14")
                                {
                                    message = PDRes.GetString("eKey.Action1MinuteKeybordLock");
                                }
                                else if (sAction == "15")
                                {
                                    message = PDRes.GetString("eKey.Action15MinuteKeybordLock");
                                }
                                else
                                {
                                    message = PDRes.GetString("eKey.ActionUnknown");
                                }

                                PrintMessageToDebugSp(message, false, null);
                                return;
                            }
                        }
                        else
                        {
                            PrintMessageToDebugSp("No channel with the given serial number found.", false, null);
                            return;
                        }
                    }
                    // Reached only when the field count is not 10, because every path inside that
                    // block returns.
                    PrintMessageToDebugSp("Protocol Error. Check protocol type and delimiter.", true, null);
                }
            }
        }

        /// <summary>
        /// Maps relay IDs "1" to "4" to the scanner's DigitalInputOrRelais SPs, sends true and
        /// writes a line to the protocol SP. Any other ID, or an SP that was never created, is
        /// reported as an error. Only true is sent here.
        /// </summary>
        private void TriggerReleaisSp(String relaisId, eKeyScanner scanner)
        {
            SharedProperty sp = null;

            sp = null;
            if (relaisId == "1")
                sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(scanner.Name, "SpSuffixDigitalInputOrRelais1"));
            else if (relaisId == "2")
                sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(scanner.Name, "SpSuffixDigitalInputOrRelais2"));
            else if (relaisId == "3")
                sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(scanner.Name, "SpSuffixDigitalInputOrRelais3"));
            else if (relaisId == "4")
                sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(scanner.Name, "SpSuffixDigitalInputOrRelais4"));

            if (sp != null)
            {
                sp.SendValue(new DataPointBooleanValue(true));
                _spOutProtocol.SendValue(DateTime.Now.ToString() + ": relais " + relaisId + " unlocked.");
            }
            else
            {
                PrintMessageToDebugSp("Error getting SP for relais " + relaisId, true, null);
            }
        }

        /// <summary>
        /// Uses the same four SPs as TriggerReleaisSp, and only the protocol text differs. GET_PLUS
        /// calls this one, the other protocols the relay variant.
        /// </summary>
        private void TriggerInputSp(String inputId, eKeyScanner scanner)
        {
            SharedProperty sp = null;

            sp = null;
            if (inputId == "1")
                sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(scanner.Name, "SpSuffixDigitalInputOrRelais1"));
            else if (inputId == "2")
                sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(scanner.Name, "SpSuffixDigitalInputOrRelais2"));
            else if (inputId == "3")
                sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(scanner.Name, "SpSuffixDigitalInputOrRelais3"));
            else if (inputId == "4")
                sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(scanner.Name, "SpSuffixDigitalInputOrRelais4"));

            if (sp != null)
            {
                sp.SendValue(new DataPointBooleanValue(true));
                _spOutProtocol.SendValue(DateTime.Now.ToString() + ": input " + inputId + " pressed.");
            }
            else
            {
                PrintMessageToDebugSp("Error getting SP for input " + inputId, true, null);
            }
        }

        /// <summary>
        /// Keys "1" to "4" map to the scanner's SpSuffixKey SPs. Any other key, or a missing SP, is
        /// reported as an error.
        /// </summary>
        private void TriggerKeySp(String keyId, eKeyScanner scanner)
        {
            SharedProperty sp = null;

            if (keyId == "1")
                sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(scanner.Name, "SpSuffixKey1"));
            else if (keyId == "2")
                sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(scanner.Name, "SpSuffixKey2"));
            else if (keyId == "3")
                sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(scanner.Name, "SpSuffixKey3"));
            else if (keyId == "4")
                sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(scanner.Name, "SpSuffixKey4"));

            if (sp != null)
            {
                sp.SendValue(new DataPointBooleanValue(true));
                _spOutProtocol.SendValue(DateTime.Now.ToString() + ": Key " + keyId + " used.");
            }
            else
            {
                PrintMessageToDebugSp("Error getting SP for key " + keyId, true, null);
            }
        }

        /// <summary>
        /// Maps the finger key to an SP suffix and a localized label: "1" to "9" are fingers 1 to
        /// 9, "0" is finger 10, "P" is the code and "@" is RFID. Any other key leaves both empty,
        /// so the lookup uses an empty suffix, and if no SP matches, the error path reports user
        /// and finger. On success it sends true and writes the user, the first matching user's
        /// UserName and the label to the protocol SP.
        /// </summary>
        private void TriggerFingerSP(String fingerId, int user, eKeyScanner scanner)
        {
            string internalSp = "";
            string spName = "";

            if (fingerId == "1") { internalSp = "SpSuffixFinger1"; spName = PDRes.GetString("eKey.SpSuffixFinger1"); }
            if (fingerId == "2") { internalSp = "SpSuffixFinger2"; spName = PDRes.GetString("eKey.SpSuffixFinger2"); }
            if (fingerId == "3") { internalSp = "SpSuffixFinger3"; spName = PDRes.GetString("eKey.SpSuffixFinger3"); }
            if (fingerId == "4") { internalSp = "SpSuffixFinger4"; spName = PDRes.GetString("eKey.SpSuffixFinger4"); }
            if (fingerId == "5") { internalSp = "SpSuffixFinger5"; spName = PDRes.GetString("eKey.SpSuffixFinger5"); }
            if (fingerId == "6") { internalSp = "SpSuffixFinger6"; spName = PDRes.GetString("eKey.SpSuffixFinger6"); }
            if (fingerId == "7") { internalSp = "SpSuffixFinger7"; spName = PDRes.GetString("eKey.SpSuffixFinger7"); }
            if (fingerId == "8") { internalSp = "SpSuffixFinger8"; spName = PDRes.GetString("eKey.SpSuffixFinger8"); }
            if (fingerId == "9") { internalSp = "SpSuffixFinger9"; spName = PDRes.GetString("eKey.SpSuffixFinger9"); }
            if (fingerId == "0") { internalSp = "SpSuffixFinger10"; spName = PDRes.GetString("eKey.SpSuffixFinger10"); }
            if (fingerId == "P") { internalSp = "SpSuffixFingerCode"; spName = PDRes.GetString("eKey.SpSuffixFingerCode"); }
            if (fingerId == "@") { internalSp = "SpSuffixFingerRfid"; spName = PDRes.GetString("eKey.SpSuffixFingerRFID"); }

            SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetUserSpNameFromChannelName(scanner.Name, "User",user, internalSp));
            if (sp != null)
            {
                sp.SendValue(new DataPointBooleanValue(true));
                string userString = user.ToString();
                foreach(eKeyUser _lkUser in _Property_User.Values)
                {
                    if(_lkUser.ID == user)
                    {
                        userString = userString  + " (" + _lkUser.UserName + ")";
                        break;
                    }
                }
                _spOutProtocol.SendValue(DateTime.Now.ToString() + ": User " + userString+ " logged in with \"" + spName + "\"");
            }
            else
            {
                PrintMessageToDebugSp("Error getting SP for user/finger: " + user.ToString() + "/" + fingerId, true, null);
            }
        }

        /// <summary>
        /// Maps scanner Name to ID text; FillChannelMap rebuilds it from scratch.
        /// </summary>
        Dictionary<string, string> _channelMapNameToId = new Dictionary<string, string>();
        /// <summary>
        /// Clears and refills the map. For duplicate names, the first scanner's ID is kept.
        /// </summary>
        private void FillChannelMap()
        {
            _channelMapNameToId.Clear();
            foreach (eKeyScanner curScanner in _Property_Scanner.Values)
            {
                if(!_channelMapNameToId.ContainsKey(curScanner.Name))
                    _channelMapNameToId.Add(curScanner.Name, curScanner.ID.ToString());
            }
        }
        public override bool IsConnection()
        {
            return true;
        }

        /// <summary>
        /// IniteKey replaces this with a state that carries the new client and endpoint; this
        /// initial instance holds neither until then.
        /// </summary>
        UdpState _UdpState = new UdpState();
    }
}
