/*
 * Links a PMS interface, reached through the Fias client in _fiasClient, to per-room shared
 * properties (SPs) and a local database in _DB. InitFidelio reloads rooms, guests and messages
 * from the database, opens the link and starts timers that retry the connection, repeat link-start
 * records and recompute check-in state every minute. Incoming records pass through
 * _fiasClient_OnRecordReceived to ProcessRecord, which updates each channel's RoomInfo, the
 * database and the SPs, while SP handlers build records that leave through SendRecord. Between DS
 * and DE records, traffic in both directions is queued and SP refreshes are skipped. CleanUp ends
 * the link and stops the timers.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Timers;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.Fidelio;
using Sydefen.Definitions.Info;
using Sydefen.Utils.Conversion;
using Sydefen.Utils.Database;
using Sydefen.Utils.Database.Fidelio;
using Sydefen.Utils.Resource;
using Sydefen.ComponentProvider.Components.Fidelio.FiasWrapper;
using System.Globalization;
using static Sydefen.ComponentProvider.Components.Fidelio.FiasWrapper.ReceiveWorker;
using Sydefen.Utils;

namespace Sydefen.ComponentProvider.Components.Fidelio
{
    /// <summary>
    /// Implementation of Fidelio Component
    /// </summary>
    public class FidelioComponent : SydefenComponent, IDataStoreAccess
    {
        /// <summary>
        /// Database layer for rooms, reservations and messages; every call on it depends on
        /// ConnectToDataStore having run Initialize first.
        /// </summary>
        private FidelioDatabaseAccessLayer _DB = new FidelioDatabaseAccessLayer();
        /// <summary>
        /// Maps a channel name to the channel ID string used as key in _Property_Channels.
        /// FillChannelMap rebuilds it after load and after each channel-list change, and
        /// GetChannel, GetGuestSpecificChannel and ShowOrQueueMessage resolve channels through it.
        /// </summary>
        private Dictionary<string, string> _channelMapNameToId = new Dictionary<string, string>();
        /// <summary>
        /// All known guest messages, confirmed ones included, keyed by the message ID from the PMS.
        /// ShowOrQueueMessage rejects a second message with an ID already present, and deletes,
        /// check-outs and moves find a guest's messages here by reservation number.
        /// </summary>
        private Dictionary<int, FidelioMessage> _allMessages = new Dictionary<int, FidelioMessage>();


        private Fias _fiasClient;                                                           // Used to send/receive record data
        /// <summary>
        /// Copied from DriverOnOff at TurnOn and then switched by SPHandler_DriverOnOff; once it is
        /// false, the next connection-check tick stops that timer.
        /// </summary>
        private bool _driverActive;                                                         // Hidden property on configuration window. Used to turn driver on/off.
        /// <summary>
        /// Null until the first OpenConnection, so that first attempt always publishes
        /// ConnectionState; afterwards only changes are published. Set false by OnConnectionClosed
        /// and CleanUp, which the connection-check timer treats as a reason to reopen.
        /// </summary>
        private bool? _connected;                                                           // Current connection status

        private System.Timers.Timer _TimerConnectionCheck;                                  // Timer for Open() connection retries
        /// <summary>
        /// Fires every 3 s after a successful Open and resends LS until ProcessRecord has set
        /// _receivedLinkStart.
        /// </summary>
        private System.Timers.Timer _TimerServerResponseAfterConnection;                    // Timer to Check if server answers Linkstart after conection Open() is called.
        private System.Timers.Timer _TimerMinuteTasks;                                      // Timer with every minute updated room states

        /// <summary>
        /// Drained in arrival order by the DE branch of ProcessRecord, before the queued outgoing
        /// records are sent.
        /// </summary>
        private Queue<Record> _queuedRecordsReceived = new Queue<Record>();                 // Queue for records received while a database sync is in progress
        /// <summary>
        /// Filled by SendRecord while a resync runs and flushed in order after the received queue
        /// is drained.
        /// </summary>
        private Queue<Record> _queuedRecordsToSend = new Queue<Record>();                   // Queue for records to send while a database sync is in progress

        /// <summary>
        /// Set by an LS record and cleared by LE and by each successful OpenConnection; once true,
        /// the next link-start timer tick stops that timer.
        /// </summary>
        private bool _receivedLinkStart = false;                                            // True, if we already received a complete Link Strat procedure
        /// <summary>
        /// Set by ProcessRecord when LE arrives; CleanUp polls it for up to 2000 ms and resets it
        /// afterwards.
        /// </summary>
        private bool _receivedLinkEnd = false;                                              // Wait for this before closing connection when requesting stop.
        /// <summary>
        /// Cleared by InitFidelio; while set, the connection-check handler does not restart its
        /// timer after a tick.
        /// </summary>
        private bool _StopRequested = false;                                                // Turned off all the timers (connection check, linkstart).

        /// <summary>
        /// Seeded from the SendAtStartup property, overridden in AfterLoad by a stored runtime
        /// value and changed at runtime by SPHandler_SendAtStartup; decides whether InitFidelio
        /// pushes every room and guest SP right after connecting.
        /// </summary>
        private bool _SendAtStartup;                                                        // Saved in runtimevalues. In config via trigger.
        /// <summary>
        /// Read by RequestDatabasResync, which sends a resync request only while it is false.
        /// </summary>
        private bool _linkAlive;																						// True, if we already received a confirmation for linkstart
        /// <summary>
        /// Set by DS and cleared by DE in ProcessRecord; while true, SendRecord queues, incoming
        /// non-swap records other than DE are queued, and UpdateRoomInfo and UpdateGuestInfo return
        /// at once.
        /// </summary>
        private bool _databaseSyncInProgress = false;																		// True of we are currently waiting for database sync complete confirmation.

        /// <summary>
        /// Consumed and cleared by the next valid room maid state from any channel, and cleared on
        /// any error in the maid handlers, so a stored ID goes out at most once.
        /// </summary>
        private ushort? _maidID = null;    // Save last maid name for request to set status of a specific room. will be send together with the status information.

        /// <summary>
        /// Receives the timestamped text written by PrintMessageToDebugSp.
        /// </summary>
        private SharedProperty _spOutDebug = null;
        private SharedProperty _spOutConnectionState = null;                                // Send True, if connected to server
        /// <summary>
        /// Input only: a true value requests a database resync through RequestDatabasResync.
        /// </summary>
        private SharedProperty _spInResync = null;
        /// <summary>
        /// Mirrors _SendAtStartup; values written to it arrive in SPHandler_SendAtStartup.
        /// </summary>
        private SharedProperty _spInOutSendAtStartup = null;
        /// <summary>
        /// Reflects _driverActive; values written to it arrive in SPHandler_DriverOnOff, which
        /// opens or closes the link.
        /// </summary>
        private SharedProperty _spInOutDriverOnOff = null;

        /// <summary>
        /// Configured rooms. Each FidelioChannel carries a room number, a maximum guest count, its
        /// RoomInfo and its message queue, and its Name is the base of every per-room SP name.
        /// </summary>
        public FidelioChannelList _Property_Channels
        {
            get { return (FidelioChannelList)GetValue("Channels"); }
            set { SetValue("Channels", value); }
        }
        /// <summary>
        /// Per class of service, the On and Off data point values and optional SP display names
        /// read by UpdateRoomInfo and GetAdditionalInfo.
        /// </summary>
        public ClassOfServiceSettings _Property_Cos_Types
        {
            get { return (ClassOfServiceSettings)GetValue("ClassOfServiceDataTypes"); }
            set { SetValue("ClassOfServiceDataTypes", value); }
        }
        public Languages _Property_DefaultLanguage
        {
            get { return (Languages)GetValue("DefaultLanguage"); }
            set { SetValue("DefaultLanguage", value); }
        }

        public bool _Property_SendAtStartup
        {
            get { return (bool)GetValue("SendAtStartup"); }
            set { SetValue("SendAtStartup", value); }
        }
        public bool _Property_DriverOnOff               // Hidden property on configuration window. Used to turn driver on/off.
        {
            get { return (bool)GetValue("DriverOnOff"); }
            set { SetValue("DriverOnOff", value); }
        }
        public bool _Property_ShowMetaDataInMessageText
        {
            get { return (bool)GetValue("ShowMetaDataInMessageText"); }
            set { SetValue("ShowMetaDataInMessageText", value); }
        }
        public string _Property_ServerIp
        {
            get { return (string)GetValue("ServerIp"); }
            set { SetValue("ServerIp", value); }
        }
        public int _Property_ServerPort
        {
            get { return (int)GetValue("ServerPort"); }
            set { SetValue("ServerPort", value); }
        }
        /// <summary>
        /// Passed to _fiasClient.Open together with the server address and port, so a change takes
        /// effect on the next connection attempt.
        /// </summary>
        public string _Property_Encoding
        {
            get { return (string)GetValue("Encoding"); }
            set { SetValue("Encoding", value); }
        }
        /// <summary>
        /// Hours added to a guest's arrival date, which is parsed from yyMMdd and so starts at
        /// midnight, to get the moment UpdateRoomAtLeastOneGuestCheckedIn counts the guest as
        /// present; CheckOutTime does the same for the departure date.
        /// </summary>
        public int _Property_CheckInTime
        {
            get { return (int)GetValue("CheckInTime"); }
            set { SetValue("CheckInTime", value); }
        }
        public int _Property_CheckOutTime
        {
            get { return (int)GetValue("CheckOutTime"); }
            set { SetValue("CheckOutTime", value); }
        }

        public string GetDataStoreIdentifier()
        {
            return "FidelioDB";
        }

        public void ConnectToDataStore(IDatabaseAccess acc)
        {
            // Uses this component's AutoIncrementID as the key string for _DB; every later _DB
            // call relies on this having run.
            this._DB.Initialize(AutoIncrementID.ToString(), acc);
        }

        public void DisconnectFromDataStore()
        {
            this._DB.Uninitialize();
        }

        /// <summary>
        /// Init all static properties
        /// </summary>
        public override void InitStaticProperties()
        {
            // Registers the configuration properties with their defaults and the fixed SPs: Debug
            // and ConnectionState as outputs, Resync as input, and SpDriverOnOff and
            // SpSendAtStartup, which are both read and written. Per-room SPs are added separately
            // in InitDynamicProperties.
            base.InitStaticProperties();
            AddProperty("Channels", typeof(FidelioChannelList), (ushort)8, new FidelioChannelList());
            AddProperty("ServerIp", typeof(string), 0, "");
            AddProperty("ServerPort", typeof(int), 0, 5000);
            AddProperty("ShowMetaDataInMessageText", typeof(bool), 0, false);
            AddProperty("ClassOfServiceDataTypes", typeof(ClassOfServiceSettings), 0, new ClassOfServiceSettings());
            AddProperty("DefaultLanguage", typeof(Languages), 0, Languages.EnglishUk);
            AddProperty("SendAtStartup", typeof(bool), 0, true);
            AddProperty("DriverOnOff", typeof(bool), 0, false);
            AddProperty("Encoding", typeof(string), 0, "850");
            // CheckInTime and CheckOutTime both default to 12 hours after the midnight of the
            // guest's date.
            AddProperty("CheckInTime", typeof(int), 0, 12);
            AddProperty("CheckOutTime", typeof(int), 0, 12);

            // Output-only SPs: Debug carries text from PrintMessageToDebugSp and ConnectionState
            // the link status as a boolean data point.
            this._spOutDebug = SharedProperties.AddSharedProperty(GetID, "Debug", typeof(string), null, true);
            this._spOutConnectionState = SharedProperties.AddSharedProperty(GetID, "ConnectionState", typeof(DataPointBooleanValue), null, true);


            this._spInResync = SharedProperties.AddSharedProperty(GetID, 
                                                      "Resync",
                                                      new Type[] { typeof(DataPointBooleanValue) },
                                                      SPHandler_ResyncRequest,
                                                      null,                         // No Request Handler
                                                      true, false);                 // No trigger file changed

            this._spInOutDriverOnOff = SharedProperties.AddSharedProperty(GetID,    // Open/Close connection during runtime.
                                                      "SpDriverOnOff",
                                                      typeof(DataPointBooleanValue), 
                                                      new Type[] { typeof(bool), typeof(DataPointBooleanValue) },
                                                      SPHandler_DriverOnOff,
                                                      null,                         // No Request Handler
                                                      true,  // No trigger file changed
                                                      false);    // No Logging of SP value changes

            this._spInOutSendAtStartup = SharedProperties.AddSharedProperty(GetID,
                         "SpSendAtStartup",
                         typeof(DataPointBooleanValue),
                         new Type[] { typeof(bool), typeof(DataPointBooleanValue) },
                         SPHandler_SendAtStartup,
                         null,                         // No Request Handler
                         true,  // No trigger file changed
                         false);    // No Logging of SP value changes

            // Provisional value; AfterLoad reads the property again and then lets a stored runtime
            // value take precedence.
            _SendAtStartup = this._Property_SendAtStartup;
        }

        /// <summary>
        /// Update all SP value at Component On
        /// </summary>
        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            // Publishes the current send-at-startup and driver flags, then either starts
            // InitFidelio on a pool task, so its database read and connection attempt do not run
            // on the caller's thread, or reports the link as down.
            base.SendValuesAfterAllComponentsAreTurnedOn();
            _spInOutSendAtStartup.SendValue(new DataPointBooleanValue(_SendAtStartup));
            _spInOutDriverOnOff.SendValue(new DataPointBooleanValue(_driverActive));
            if (_driverActive)
            {
                Task.Factory.StartNew(() => InitFidelio());
            }
            else
            {
                _spOutConnectionState.SendValue(new DataPointBooleanValue(false));
            }
        }

        /// <summary>
        /// Static Information per SP
        /// </summary>
        /// <param name="spName"></param>
        /// <param name="spinf"></param>
        public override void GetAdditionalInfo(string spName, SharedPropertyInfo spinf)
        {
            // Sets display names for the dynamic SPs by matching the end of the internal name.
            // Guest suffixes are tested by separate ifs, while the departure-date test opens an
            // else-if chain for the room-level suffixes. Nothing happens for an empty name or a
            // missing info object.
            if (string.IsNullOrEmpty(spName) || spinf == null)
            {
                return;
            }
            // Looked up before matching so that the computed display name can also be written onto
            // the SP itself at the end.
            SharedProperty sp = this.SharedProperties.GetSharedPropertyByInternalName(spName);
            if (spName.EndsWith("SpSuffixGuestFirstName"))
            {
                spinf.DisplayName = TranslateDynSpNameGuestBased(spName, "Fidelio.SpSuffixGuestFirstName");
            }
            if (spName.EndsWith("SpSuffixGuestLanguage"))
            {
                spinf.DisplayName = TranslateDynSpNameGuestBased(spName, "Fidelio.SpSuffixGuestLanguage");
            }
            if (spName.EndsWith("SpSuffixGuestLocatorOff"))
            {
                spinf.DisplayName = TranslateDynSpNameGuestBased(spName, "Fidelio.SpSuffixGuestLocatorOff");
            }
            if (spName.EndsWith("SpSuffixGuestLocatorOnLocation"))
            {
                spinf.DisplayName = TranslateDynSpNameGuestBased(spName, "Fidelio.SpSuffixGuestLocatorOnLocation");
            }
            if (spName.EndsWith("SpSuffixGuestLocatorRetriveAnswer"))
            {
                spinf.DisplayName = TranslateDynSpNameGuestBased(spName, "Fidelio.SpSuffixGuestLocatorRetriveAnswer");
            }
            if (spName.EndsWith("SpSuffixGuestLocatorRetriveRequest"))
            {
                spinf.DisplayName = TranslateDynSpNameGuestBased(spName, "Fidelio.SpSuffixGuestLocatorRetriveRequest");
            }
            if (spName.EndsWith("SpSuffixGuestName"))
            {
                spinf.DisplayName = TranslateDynSpNameGuestBased(spName, "Fidelio.SpSuffixGuestName");
            }
            if (spName.EndsWith("SpSuffixGuestReservationNumber"))
            {
                spinf.DisplayName = TranslateDynSpNameGuestBased(spName, "Fidelio.SpSuffixGuestReservationNumber");
            }
            if (spName.EndsWith("SpSuffixGuestArrivalDate"))
            {
                spinf.DisplayName = TranslateDynSpNameGuestBased(spName, "Fidelio.SpSuffixGuestArrivalDate");
            }
            if (spName.EndsWith("SpSuffixGuestDepartureDate"))
            {
                spinf.DisplayName = TranslateDynSpNameGuestBased(spName, "Fidelio.SpSuffixGuestDepartureDate");
            }
            else if (spName.EndsWith("SpSuffixAtLeastOneGuestCheckedIn"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Fidelio.SpSuffixAtLeastOneGuestCheckedIn");
            }
            else if (spName.EndsWith("SpSuffixClassOfServiceBarred"))
            {
                // An empty configured name falls back to a localized default, so each
                // class-of-service SP always gets a readable last segment.
                string name =  this._Property_Cos_Types.SpNameBarred;
                if (String.IsNullOrEmpty(name))
                {
                    name = PDRes.GetString("Fidelio.SpDefaultNameBarred");
                }
                spinf.DisplayName = TranslateDynSpNameClassOfService(spName, name);
            }
            else if (spName.EndsWith("SpSuffixClassOfServiceLocal"))
            {
                string name =  this._Property_Cos_Types.SpNameLocal;
                if (String.IsNullOrEmpty(name))
                {
                    name = PDRes.GetString("Fidelio.SpDefaultNameLocal");
                }
                spinf.DisplayName = TranslateDynSpNameClassOfService(spName, name);
            }
            else if (spName.EndsWith("SpSuffixClassOfServiceNational"))
            {
                string name =  this._Property_Cos_Types.SpNameNational;
                if (String.IsNullOrEmpty(name))
                {
                    name = PDRes.GetString("Fidelio.SpDefaultNameNational");
                }
                spinf.DisplayName = TranslateDynSpNameClassOfService(spName, name);
            }
            else if (spName.EndsWith("SpSuffixClassOfServiceNoRestrictions"))
            {
                string name =  this._Property_Cos_Types.SpNameNoRestrictions;
                if (String.IsNullOrEmpty(name))
                {
                    name =  PDRes.GetString("Fidelio.SpDefaultNameNoRestrictions");
                }
                spinf.DisplayName = TranslateDynSpNameClassOfService(spName, name);
            }
            else if (spName.EndsWith("SpSuffixMessageConfirm"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Fidelio.SpSuffixMessageConfirm");
            }
            else if (spName.EndsWith("SpSuffixMessageText"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Fidelio.SpSuffixMessageText");
            }
            else if (spName.EndsWith("SpSuffixMessageTimestampDate"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Fidelio.SpSuffixMessageTimestampDate");
            }
            else if (spName.EndsWith("SpSuffixMessageTimestampTime"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Fidelio.SpSuffixMessageTimestampTime");
            }
            else if (spName.EndsWith("SpSuffixMessageReceiver"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Fidelio.SpSuffixMessageReceiver");
            }
            else if (spName.EndsWith("SpSuffixRoomMaidStatusDoNotDisturb"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Fidelio.SpSuffixRoomMaidStatusDoNotDisturb");
            }
            else if (spName.EndsWith("SpSuffixRoomMaidStatusPerson"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Fidelio.SpSuffixRoomMaidStatusPerson");
            }
            else if (spName.EndsWith("SpSuffixRoomMaidStatusState"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Fidelio.SpSuffixRoomMaidStatusState");
            }

            // Only a non-empty name is copied, so when no suffix matched and the info object had
            // no name, the SP keeps its current display name.
            if (sp != null && !String.IsNullOrEmpty(spinf.DisplayName))
            {
                sp.DisplayName = spinf.DisplayName;
            }
        }

        private string TranslateDynSpNameGuestBased(string spName, string resKey)
        {
            // Rebuilds a guest SP path with translated parts; the second-to-last '#' segment must
            // hold '_' followed by the guest index. For 'R#Room1#G_2#SpSuffixGuestName' the index
            // is '2', the first two segments are kept as 'R#Room1#', and the result is 'R#Room1#'
            // + Guests text + '#' + Guest text + ' 2#' + the translated resource. Any failure,
            // such as too few segments or no '_', is logged and returns the name unchanged.
            string dynSpName = "";
            try
            {
                string[] subNames = spName.Split('#');
                string guestIndex = subNames[subNames.Length - 2].Split('_')[1];
                string newSpName = "";
                for (int i = 0; i < ( subNames.Length - 2 ); i++)
                {
                    newSpName += subNames[i] + "#";
                }
                dynSpName = newSpName;
                dynSpName += PDRes.GetString("Fidelio.SpSuffixGuests") + "#";
                dynSpName += PDRes.GetString("Fidelio.SpSuffixGuest") + " " + guestIndex + "#";
                dynSpName += PDRes.GetString(resKey);
            }
            catch(Exception e)
            {
                SimpleTrace.Error(e.ToString());
                dynSpName = spName;
            }
            return dynSpName;
        }
        private static string TranslateDynSpName(string spName, string resKey)
        {
            string dynSpName = "";
            try
            {
                // Keeps everything up to and including the last '#' and replaces the final segment
                // with the translated resource: 'R#Room1#SpSuffixMessageText' becomes 'R#Room1#'
                // plus the resource text. With no '#', LastIndexOf gives -1, Substring throws, and
                // the original name is returned.
                int index = spName.LastIndexOf("#", StringComparison.Ordinal);
                dynSpName = spName.Substring(0, index) + "#";
                dynSpName += PDRes.GetString(resKey);
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                dynSpName = spName;
            }
            return dynSpName;
        }
        private static string TranslateDynSpNameClassOfService(string spName, string cosName)
        {
            string dynSpName = "";
            try
            {
                // Like TranslateDynSpName but inserts a translated class-of-service segment:
                // 'R#Room1#SpSuffixClassOfServiceLocal' with cosName 'Local' becomes 'R#Room1#' +
                // class-of-service text + '#Local'.
                int index = spName.LastIndexOf("#", StringComparison.Ordinal);
                dynSpName = spName.Substring(0, index) + "#";
                dynSpName += PDRes.GetString("Fidelio.SpSuffixClassOfService") + "#";
                dynSpName += cosName;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                dynSpName = spName;
            }
            return dynSpName;
        }

        /// <summary>
        /// Called when "off" in config tool or on runtime 
        /// </summary>
        public override void SimulationOff()
        {
            // CleanUp runs on a pool task, so the base call is not held up by the wait of up to 2
            // s for the link-end reply.
            Task.Factory.StartNew(() => CleanUp());
            base.SimulationOff();
        }

        /// <summary>
        /// Closes connections and timers...
        /// </summary>
        private void CleanUp()
        {
            // Ends the session: blocks the connection-check restart, stops all three timers, sends
            // LE with the current date and time, waits for the reply, then closes and detaches the
            // client. It is started on a pool task by TurnOff, Dispose, SimulationOff and the
            // driver-off handler. The final state is _connected false and no client, also after an
            // exception.
            SimpleTrace.Info(@"Component CleanUp started: " + Name);
            int cleanupStart = Environment.TickCount;
            try
            {
                PrintMessageToDebugSp("CleanUp()...", traceError: true);
                // Set before the timers stop so a connection-check Elapsed handler already running
                // does not restart its timer.
                _StopRequested = true;

                //turn off all timers (component off)
                TimerMinuteTasks_Stop();
                TimerConnectionCheck_Stop();
                TimerLinkStart_Stop();

                // LE goes through SendRecord, so during a database resync it is only queued and no
                // reply can arrive before the wait runs out.
                if (this._fiasClient != null)
                {
                    List<Field> fields = new List<Field>();
                    fields.Add(new Field("DA", System.DateTime.Now.ToString("yyMMdd")));
                    fields.Add(new Field("TI", System.DateTime.Now.ToString("HHmmss")));
                    this.SendRecord(new Record("LE", fields));

                    // Polls every 100 ms; _receivedLinkEnd is set by ProcessRecord on the receive
                    // path, so the wait ends early as soon as the PMS answers.
                    int start = Environment.TickCount;
                    while (!this._receivedLinkEnd && !TimeFunctions.IsTimeoutEllapsed(start, 2000))
                    {
                        System.Threading.Thread.Sleep(100);
                    }

                    if (!this._receivedLinkEnd)
                    {
                        PrintMessageToDebugSp("Link End answer not received from PMS", traceError: true);
                    }
                    else
                    {
                        PrintMessageToDebugSp("Link End answer received from PMS", traceError: true);
                    }

                    // Reset so a later session starts waiting for its own link-end reply.
                    this._receivedLinkEnd = false;

                    // Checked again because a CleanUp started concurrently from another caller can
                    // have cleared the client during the wait.
                    if (this._fiasClient != null)
                    {
                        this._fiasClient.Close();
                        // Handlers are removed after Close so this old client no longer feeds
                        // records or close events into the component once InitFidelio creates a
                        // new one.
                        this._fiasClient.OnRecordReceived -= this._fiasClient_OnRecordReceived;
                        this._fiasClient.OnConnectionClosed -= this._fiasClient_OnConnectionClosed;
                        this._fiasClient = null;
                    }
                }
            }
            catch (Exception e)
            {
                SimpleTrace.Info(@"Component CleanUp Exception: " + Name + @" -> " + e.Message);
            }
            SimpleTrace.Info(string.Format("Component CleanUp done: {0} -> {1}ms", Name, (Environment.TickCount - cleanupStart)));
            // Placed after the try so the state is reset even when sending or closing failed.
            this._connected = false;
            this._fiasClient = null;
        }

        /// <summary>
        /// Read back all dynamic SP for channels and register handlers
        /// </summary>
        public override void InitDynamicProperties()
        {
            // For each channel, adds ten guest SPs for every guest index from 1 to MaxGuestsInRoom
            // and thirteen room SPs; a room for 2 guests gets 20 + 13 = 33 SPs. Names come from
            // HelperFunctions and must match the suffixes used by the handlers, GetAdditionalInfo
            // and the Update methods. SPs registered with a handler take values from outside; the
            // others are outputs written by this component.
            base.InitDynamicProperties();

            foreach (FidelioChannel ch in this._Property_Channels.Values)
            {
                // add guest specific SPs according to max supported guests
                for (int index = 1; index <= ch.MaxGuestsInRoom; index++)
                {
                    // add SP Guest Name
                    this.SharedProperties.AddSharedProperty(GetID, 
                        HelperFunctions.GetGuestSpecificSpNameFromChannelName(
                            ch.Name, index, "SpSuffixGuestName"),
                            typeof(DataPointStringExtendedValue));
                    // add SP Guest Firstname
                    this.SharedProperties.AddSharedProperty(GetID, 
                        HelperFunctions.GetGuestSpecificSpNameFromChannelName(
                            ch.Name, index, "SpSuffixGuestFirstName"), 
                            typeof(DataPointStringExtendedValue));
                    // add SP Guest Language
                    this.SharedProperties.AddSharedProperty(GetID, 
                        HelperFunctions.GetGuestSpecificSpNameFromChannelName(
                            ch.Name, index, "SpSuffixGuestLanguage"),
                            typeof(DataPointStringExtendedValue));
                    // add SP Guest reservationnumber
                    this.SharedProperties.AddSharedProperty(GetID, 
                        HelperFunctions.GetGuestSpecificSpNameFromChannelName(
                            ch.Name, index, "SpSuffixGuestReservationNumber"),
                            typeof(DataPoint4OctetSignedValue));
                    // add SP Guest Locator Off
                    // receive senario + acknowledge from interface
                    this.SharedProperties.AddSharedProperty(GetID, 
                        HelperFunctions.GetGuestSpecificSpNameFromChannelName(
                            ch.Name, index, "SpSuffixGuestLocatorOff"),
                            null, 
                            new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, 
                            SPHandlerGuestLocatorOff, 
                            null, 
                            false, false);
                    // add SP Guest Locator On Location
                    // receive senario + acknowledge from interface
                    this.SharedProperties.AddSharedProperty(GetID, 
                        HelperFunctions.GetGuestSpecificSpNameFromChannelName(
                            ch.Name, index, "SpSuffixGuestLocatorOnLocation"),
                            null, 
                            new Type[] { typeof(string), typeof(DataPointStringExtendedValue) },
                            SPHandlerGuestLocatorOnLocation, 
                            null, 
                            false, false);
                    // add SP Guest Locator Retrive Answer
                    this.SharedProperties.AddSharedProperty(GetID, 
                        HelperFunctions.GetGuestSpecificSpNameFromChannelName(
                            ch.Name, index, "SpSuffixGuestLocatorRetriveAnswer"),
                            typeof(DataPointStringExtendedValue));
                    // add SP Guest Locator Retrive Request
                    // receive senario + acknowledge from interface
                    this.SharedProperties.AddSharedProperty(GetID,
                        HelperFunctions.GetGuestSpecificSpNameFromChannelName(
                            ch.Name, index, "SpSuffixGuestLocatorRetriveRequest"),
                            null,
                            new Type[] { typeof(bool), typeof(DataPointBooleanValue) },
                            SPHandlerGuestLocatorRetriveRequest,
                            null,
                            false, false);
                    // add SP Guest Arrival Datum
                    this.SharedProperties.AddSharedProperty(GetID,
                        HelperFunctions.GetGuestSpecificSpNameFromChannelName(
                            ch.Name, index, "SpSuffixGuestArrivalDate"),
                            typeof(DataPointDateValue));
                    // add SP Guest Departure Datum
                    this.SharedProperties.AddSharedProperty(GetID,
                        HelperFunctions.GetGuestSpecificSpNameFromChannelName(
                            ch.Name, index, "SpSuffixGuestDepartureDate"),
                            typeof(DataPointDateValue));
                }

                // Output recomputed every minute and after guest changes by
                // UpdateRoomAtLeastOneGuestCheckedIn.
                this.SharedProperties.AddSharedProperty(GetID,
                    HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpSuffixAtLeastOneGuestCheckedIn"),
                    typeof(DataPointBooleanValue));

                // add SP Class Of Service Barred
                this.SharedProperties.AddSharedProperty(
                    GetID,
                    HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpSuffixClassOfServiceBarred"),
                    typeof(DataPointValue));
                // add SP Class Of Service Local
                this.SharedProperties.AddSharedProperty(GetID,
                    HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpSuffixClassOfServiceLocal"),
                    typeof(DataPointValue));
                // add SP Class Of Service Nationwide
                this.SharedProperties.AddSharedProperty(GetID,
                    HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpSuffixClassOfServiceNational"),
                    typeof(DataPointValue));
                // add SP Class Of Service No Restrictions
                this.SharedProperties.AddSharedProperty(GetID,
                    HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpSuffixClassOfServiceNoRestrictions"),
                    typeof(DataPointValue));
                // add SP Message Confirm
                // receive senario + acknowledge from interface
                this.SharedProperties.AddSharedProperty(GetID,
                    HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpSuffixMessageConfirm"),
                    null,
                    new Type[] { typeof(bool), typeof(DataPointBooleanValue) },
                    SPHandlerMessageConfirm,
                    null,
                    false, false);
                // add SP Message Text
                this.SharedProperties.AddSharedProperty(GetID,
                    HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpSuffixMessageText"),
                    typeof(String));
                // add SP Message Datum
                this.SharedProperties.AddSharedProperty(GetID,
                    HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpSuffixMessageTimestampDate"),
                    typeof(DataPointDateValue));
                // add SP Message Zeit
                this.SharedProperties.AddSharedProperty(GetID,
                    HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpSuffixMessageTimestampTime"),
                    typeof(DataPointTimeValue));
                // add SP Message Receiver
                this.SharedProperties.AddSharedProperty(GetID,
                    HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpSuffixMessageReceiver"),
                    typeof(String));
                // add SP Room Maid Status Do-Not-Disturb
                this.SharedProperties.AddSharedProperty(GetID,
                    HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpSuffixRoomMaidStatusDoNotDisturb"),
                    typeof(DataPointBooleanValue));
                // add SP Room Maid Status Person
                // receive senario
                this.SharedProperties.AddSharedProperty(GetID,
                    HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpSuffixRoomMaidStatusPerson"),
                    null,
                    new Type[] { typeof(DataPoint2OctetUnsignedValue), typeof(ushort) },
                    SPHandlerRoomMaidPerson,
                    null,
                    false, false);
                // add SP Room Maid Status State
                this.SharedProperties.AddSharedProperty(GetID,
                    HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpSuffixRoomMaidStatusState"),
                    typeof(DataPoint8BitUnsignedValue),
                    new Type[] { typeof(byte), typeof(DataPoint8BitUnsignedValue) },
                    SPHandlerRoomMaidState,
                    null,
                    false, false);
            }
        }

        /// <summary>
        /// This function is called after all data are loaded from disk
        /// </summary>
        public override void AfterLoad()
        {
            // Runs once the stored configuration is loaded: links each channel to the SP whose
            // internal name equals the channel name to get its SPID, restores the send-at-startup
            // flag and builds the name map that all SP handlers need.
            base.AfterLoad();
            //Create the references by finding required SPs
            foreach (FidelioChannel ch in this._Property_Channels.Values)
            {
                SharedProperty sp = this.SharedProperties.GetSharedPropertyByInternalName(ch.Name);
                if (sp != null)
                {
                    ch.SPID = sp.SPID;
                }
            }
            // Property first, then RuntimeValuesLoad, so a value stored at runtime through
            // SpSendAtStartup wins over the configured one.
            _SendAtStartup = this._Property_SendAtStartup;
            RuntimeValuesLoad();
            FillChannelMap();
        }

        /// <summary>
        /// Destroys the used resources in this component
        /// </summary>
        public override void Dispose()
        {
            // Cleanup is started, not awaited, so base disposal can proceed while the link-end
            // wait is still running.
            Task.Factory.StartNew(() => CleanUp());
            base.Dispose();
        }

        public override void TurnOn()
        {
            // Only copies the configured flag; the connection itself is started later in
            // SendValuesAfterAllComponentsAreTurnedOn.
            base.TurnOn();
            this._driverActive = _Property_DriverOnOff;
        }

        public override void TurnOff()
        {
            // Same detached cleanup as in Dispose, followed at once by the base turn-off.
            Task.Factory.StartNew(() => CleanUp());
            base.TurnOff();
        }

        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            // Any trigger can change local values. These are safed and then converted to SP's or other local values.

            bool ret = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);
            // Own properties are tried only when the base class did not handle the name, and an
            // unknown name leaves ret false. Each Trigger method casts the boxed value, so a value
            // of the wrong type throws, is logged, fills errorMessage and yields false.
            if (ret == false)
            {
                if (sInternalPropertyName == "Channels")
                {
                    ret = TriggerChannelsChanged(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "CheckInTime")
                {
                    ret = TriggerCheckInTime(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "CheckOutTime")
                {
                    ret = TriggerCheckOutTime(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "ServerIp")
                {
                    ret = TriggerServerIpChanged(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "ServerPort")
                {
                    ret = TriggerServerPortChanged(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "ShowMetaDataInMessageText")
                {
                    ret = TriggerShowMetaDataInMessageText(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "ClassOfServiceDataTypes")
                {
                    ret = TriggerCoSDataTypes(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "DefaultLanguage")
                {
                    ret = TriggerDefaultLanguage(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "SendAtStartup")
                {
                    ret = TriggerSendAtStartup(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "DriverOnOff")
                {
                    ret = TriggerDriverOnOff(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "Encoding")
                {
                    ret = TriggerEncoding(value, ref errorMessage);
                }
                
            }
            return ret;
        }

        private bool TriggerEncoding(object Value, ref string ErrorMessage)
        {
            // The new encoding is read by the next OpenConnection, which the connection-check
            // timer runs only while disconnected.
            bool ret = false;
            try
            {
                this._Property_Encoding = (string)Value;
                ret = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return ret;
        }
        private bool TriggerDriverOnOff(object Value, ref string ErrorMessage)
        {
            // Changes _driverActive without opening or closing the link; only the SpDriverOnOff
            // handler and SendValuesAfterAllComponentsAreTurnedOn act on it. With false, the next
            // connection-check tick stops that timer.
            bool ret = false;
            try
            {
                this._Property_DriverOnOff = (bool)Value;
                this._driverActive = this._Property_DriverOnOff;
                ret = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return ret;
        }
        private bool TriggerSendAtStartup(object Value, ref string ErrorMessage)
        {
            // Stores only the configured property; _SendAtStartup takes it over on the next
            // AfterLoad, and a stored runtime value still takes precedence there.
            bool ret = false;
            try
            {
                this._Property_SendAtStartup = (bool)Value;
                ret = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return ret;
        }
        private bool TriggerDefaultLanguage(object Value, ref string ErrorMessage)
        {
            // Used by UpdateGuestInfo for guests that have no language of their own.
            bool ret = false;
            try
            {
                this._Property_DefaultLanguage = (Languages)Value;
                ret = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return ret;
        }
        private bool TriggerCoSDataTypes(object Value, ref string ErrorMessage)
        {
            // Read live by UpdateRoomInfo and GetAdditionalInfo, so the new values apply from the
            // next class-of-service change or display-name query.
            bool ret = false;
            try
            {
                this._Property_Cos_Types = (ClassOfServiceSettings)Value;
                ret = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return ret;
        }
        private bool TriggerServerIpChanged(object Value, ref string ErrorMessage)
        {
            // Like the port, read only when OpenConnection runs; an open link keeps the address it
            // was opened with.
            bool ret = false;
            try
            {
                this._Property_ServerIp = (string)Value;

                ret = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return ret;
        }
        private bool TriggerShowMetaDataInMessageText(object Value, ref string ErrorMessage)
        {
            // Applies to the next message text that ShowMessage writes.
            bool ret = false;
            try
            {
                this._Property_ShowMetaDataInMessageText = (bool)Value;
                ret = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return ret;
        }
        private bool TriggerCheckInTime(object Value, ref string ErrorMessage)
        {
            // Any integer is accepted as hours; UpdateRoomAtLeastOneGuestCheckedIn adds it to
            // arrival dates on its next run.
            bool ret = false;
            try
            {
                this._Property_CheckInTime = (int)Value;
                ret = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return ret;
        }
        private bool TriggerCheckOutTime(object Value, ref string ErrorMessage)
        {
            // Any integer is accepted as hours and is added to departure dates on the next
            // check-in evaluation.
            bool ret = false;
            try
            {
                this._Property_CheckOutTime = (int)Value;
                ret = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return ret;
        }

        private bool TriggerServerPortChanged(object Value, ref string ErrorMessage)
        {
            // The cast from object fails for a boxed value of any type other than int, which is
            // reported through ErrorMessage.
            bool ret = false;
            try
            {
                this._Property_ServerPort = (int)Value;

                ret = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return ret;
        }

        private bool TriggerChannelsChanged(object Value, ref string ErrorMessage)
        {
            // The result of the SP rework decides the return value; FillChannelMap runs right
            // after so handlers resolve channels by name. A failed cast is logged and returns
            // false.
            bool ret = false;
            try
            {
                FidelioChannelList newList = (FidelioChannelList)Value;

                ret = SetDynamicSharedProperties(newList);  // Sets "Links" from SPs to Channels
                FillChannelMap();   // fills local Dict for SP assignment.
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return ret;
        }

        private bool SetDynamicSharedProperties(FidelioChannelList newList)
        {
            // Hands the new and current channel lists, this component's SP collection and the six
            // handlers for input SPs to FidelioChannelSharedPropertyCandidateListTrimmer.Trim;
            // these are the same handlers InitDynamicProperties registers. Any exception is logged
            // and yields false.
            bool ret = true;
            try
            {
                FidelioChannelSharedPropertyCandidateListTrimmer.Trim(GetID, this.SharedProperties,
                    new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandlerGuestLocatorOff),
                    new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandlerGuestLocatorOnLocation),
                    new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandlerGuestLocatorRetriveRequest),
                    new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandlerMessageConfirm),
                    new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandlerRoomMaidPerson),
                    new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandlerRoomMaidState),
                    newList,
                    this._Property_Channels,
                    ComponentCommunicationFacade.Singleton);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ret = false;
            }
            return ret;
        }

        private FidelioChannel GetGuestSpecificChannel(SharedProperty sharedProperty, string suffix)
        {
            // Extracts the channel name from a guest SP name through HelperFunctions and resolves
            // it via _channelMapNameToId; both the map entry and the channel list entry must
            // exist, otherwise null is returned and logged, and callers then do nothing.
            FidelioChannel ch = null;
            string channelName = HelperFunctions.GetGuestSpecificChannelNameFromSpName(sharedProperty.Name, suffix);

            if (this._channelMapNameToId.ContainsKey(channelName) && this._Property_Channels.Contains(this._channelMapNameToId[channelName]))
            {
                ch = this._Property_Channels[this._channelMapNameToId[channelName]];
            }
            if (ch == null)
            {
                SimpleTrace.Error(@"FidelioComponent - GetChannel() - channel not found for SP " + sharedProperty.Name);
            }
            return ch;
        }
        private FidelioChannel GetChannel(SharedProperty sharedProperty, string suffix)
        {
            // Same lookup for room-level SP names, which carry no guest segment.
            FidelioChannel ch = null;
            string channelName = HelperFunctions.GetChannelNameFromSpName(sharedProperty.Name, suffix);

            if (this._channelMapNameToId.ContainsKey(channelName) && this._Property_Channels.Contains(this._channelMapNameToId[channelName]))
            {
                ch = this._Property_Channels[this._channelMapNameToId[channelName]];
            }
            if (ch == null)
            {
                SimpleTrace.Error(@"FidelioComponent - GetChannel() - channel not found for SP " + sharedProperty.Name);
            }
            return ch;
        }

        /// <summary>
        /// requests the LF record from interface
        /// </summary>
        /// <param name="reservationNumber"></param>
        private void LocatorOff(int reservationNumber)
        {
            // Sends LF with the reservation number as its only field; the guest comes from
            // SPHandlerGuestLocatorOff.
            List<Field> fields = new List<Field>();
            fields.Add(new Field("G#", reservationNumber.ToString()));
            SendRecord(new Record("LF", fields));
        }

        /// <summary>
        /// requests the LO record from interface
        /// </summary>
        /// <param name="channel"></param>
        /// <param name="value"></param>
        /// <param name="reservationNumber"></param>
        private void LocatorOn(FidelioChannel channel, string value, int reservationNumber)
        {
            // -1 is the value the code uses when no reservation number was read, so nothing is
            // sent for it.
            if (reservationNumber == -1)
            {
                return;
            }

            // build LO record from Data including time and date
            List<Field> fields = new List<Field>();
            fields.Add(new Field("G#", reservationNumber.ToString()));
            fields.Add(new Field("CT", value));   // documentaion mentions 255 max, so for now no LongText
            // LT is one hour ahead of now in HHmm and TI is now in HHmmss: at 14:25:03 LT is
            // '1525' and TI '142503'.
            fields.Add(new Field("LT", DateTime.Now.AddHours(1).ToString("HHmm")));
            fields.Add(new Field("TI", DateTime.Now.ToString("HHmmss")));
            SendRecord(new Record("LO", fields));
        }

        #region SharedProperties

        private void SPHandler_DriverOnOff(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                // Acts only on a change: false to true starts InitFidelio on a pool task, true to
                // false reports the link down and starts CleanUp. Writing the current value again
                // does nothing, and non-boolean values are ignored.
                if (SydefenValueChecker.IsBoolean(value))
                {
                    bool driverActive = SydefenValueConverter.ConvertToBooleanDotNetType(value);

                    if (driverActive && this._driverActive == false)
                    {
                        Task.Factory.StartNew(() => InitFidelio());
                    }
                    else if (driverActive == false && this._driverActive == true)
                    {
                        this._spOutConnectionState.SendValue(new DataPointBooleanValue(false));
                        Task.Factory.StartNew(() => CleanUp());
                    }
                    // Updated after the tasks are started; the connection-check handler reads it
                    // to decide whether to keep retrying.
                    this._driverActive = driverActive;
                }
            }
            catch (Exception e)
            {
                PrintMessageToDebugSp("SPHandler_DriverOnOff(): " + e.Message, traceError: true);
            }
        }

        private void SPHandler_SendAtStartup(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                // Kept as a runtime value rather than in the configuration, and read back by
                // AfterLoad through RuntimeValuesLoad.
                if (SydefenValueChecker.IsBoolean(value))
                {
                    this._SendAtStartup = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                    RuntimeValuesStore();
                }
            }
            catch (Exception e)
            {
                PrintMessageToDebugSp("SPHandler_SendAtStartup(): " + e.Message, traceError: true);
            }
        }


        private void SPHandler_ResyncRequest(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                // Only true triggers a request and false is ignored, so the SP works as a trigger.
                if (SydefenValueChecker.IsBoolean(value))
                {
                    bool resync = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                    if (resync)
                    {
                        RequestDatabasResync();
                    }
                }
            }
            catch (Exception e)
            {
                PrintMessageToDebugSp("SPHandler_ResyncRequest(): " + e.Message, traceError: true);
            }
        }

        private void SPHandlerGuestLocatorOnLocation(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                // Resolves the room, then the guest whose GuestIndex equals the index in the SP
                // name, and sends LO with the written string as location. Only the first matching
                // guest is used, and a non-string value is dropped. Exceptions go to the debug SP.
                FidelioChannel channel = GetGuestSpecificChannel(sharedProperty, "SpSuffixGuestLocatorOnLocation");
                if (channel != null)
                {
                    foreach (GuestInfos info in channel.RoomInfo.Guests)
                    {
                        int index = HelperFunctions.GetGuestIndexFromSpName(sharedProperty.Name);
                        if (info.GuestIndex == index)
                        {
                            if (SydefenValueChecker.IsString(value))
                            {
                                string str = (string)SydefenValueConverter.ConvertToStringDotNetType(value);
                                LocatorOn(channel, str, info.ReservationNumber);
                            }
                            break;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                PrintMessageToDebugSp("SPHandlerGuestLocatorOnLocation(): " + e.Message, traceError: true);
            }
        }

        private void SPHandlerGuestLocatorOff(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                // Sends LF for every guest in the room with the SP's guest index; the loop does
                // not stop at the first match. The written value itself is not examined, so any
                // write triggers it.
                FidelioChannel channel = GetGuestSpecificChannel(sharedProperty, "SpSuffixGuestLocatorOff");
                if (channel != null)
                {
                    int index = HelperFunctions.GetGuestIndexFromSpName(sharedProperty.Name);
                    foreach (GuestInfos info in channel.RoomInfo.Guests)
                    {
                        if (info.GuestIndex == index)
                        {
                            LocatorOff(info.ReservationNumber);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                PrintMessageToDebugSp("SPHandlerGuestLocatorOff(): " + e.Message, traceError: true);
            }
        }

        private void SPHandlerGuestLocatorRetriveRequest(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                // Ignores the written value like the locator-off handler and sends LP for the
                // first guest with the matching index. The answer arrives as an LP record and is
                // handled by LocatorRetrieveReceived.
                FidelioChannel channel = GetGuestSpecificChannel(sharedProperty, "SpSuffixGuestLocatorRetriveRequest");
                if (channel != null)
                {
                    int index = HelperFunctions.GetGuestIndexFromSpName(sharedProperty.Name);
                    foreach (GuestInfos info in channel.RoomInfo.Guests)
                    {
                        if (info.GuestIndex == index)
                        {
                            LocatorRetrive(channel, info.ReservationNumber);
                            break;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                PrintMessageToDebugSp("SPHandlerGuestLocatorRetriveRequest(): " + e.Message, traceError: true);
            }
        }
        /// <summary>
        /// requests the LP record from server...
        /// </summary>
        /// <param name="reservationNumber"></param>
        private void LocatorRetrive(FidelioChannel channel, int reservationNumber)
        {
            // The LP request carries the reservation number as its G# field.
            List<Field> fields = new List<Field>();
            fields.Add(new Field("G#", reservationNumber.ToString()));
            this.SendRecord(new Record("LP", fields));
        }


        private void SPHandlerMessageConfirm(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // Only a true value confirms, and then only the channel's current message.
            if (SydefenValueChecker.IsBoolean(value))
            {
                bool bValue = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                if (bValue)
                {
                    FidelioChannel channel = GetChannel(sharedProperty, "SpSuffixMessageConfirm");
                    if (channel != null)
                    {
                        ConfirmMessage(channel);
                    }
                }
            }
        }

        /// <summary>
        /// Called, when the current message of a channel has been confirmed
        /// </summary>
        /// <param name="channel"></param>
        private void ConfirmMessage(FidelioChannel channel)
        {
            // Marks the shown message confirmed in the database and, when it is known in
            // _allMessages, sets its flag and sends XD with reservation, message ID, room and
            // current date and time. In both cases the next queued message becomes current and
            // ShowMessage refreshes the SPs, clearing them when the queue is empty. Without a
            // current message nothing happens.
            if (channel._currentMessage != null)
            {
                FidelioMessage msg = channel._currentMessage;
                // The database is updated before the dictionary check, so a message missing from
                // _allMessages is still confirmed there.
                this._DB.ConfirmMessage(msg.dbId);
                if (this._allMessages.ContainsKey(msg.messageID))
                {
                    this._allMessages[msg.messageID].confirmed = true;
                    List<Field> fields = new List<Field>();
                    fields.Add(new Field("G#", msg.reservationNumber.ToString()));
                    fields.Add(new Field("MI", msg.messageID.ToString()));
                    fields.Add(new Field("RN", msg.roomNumber.ToString()));
                    fields.Add(new Field("DA", DateTime.Now.ToString("yyMMdd")));
                    fields.Add(new Field("TI", DateTime.Now.ToString("HHmmss")));
                    this.SendRecord(new Record("XD", fields));

                    // The confirmed entry stays in _allMessages, so a later XD for it from the PMS
                    // still finds it and deletes it from the database.
                    channel._currentMessage = null;
                    if (channel._messageQueue.Count > 0)
                    {
                        channel._currentMessage = channel._messageQueue.Dequeue();
                    }

                    ShowMessage(channel);
                }
                else
                {
                    channel._currentMessage = null;
                    if (channel._messageQueue.Count > 0)
                    {
                        channel._currentMessage = channel._messageQueue.Dequeue();
                    }
                    ShowMessage(channel);
                }
            }
        }

        private void SPHandlerRoomMaidPerson(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                // Stores the maid ID for the next room maid state instead of sending anything; the
                // ID is not tied to this channel, so a state written for another room picks it up.
                // Values above 65535 or below 0 make Convert.ToUInt16 throw, which clears the
                // stored ID.
                FidelioChannel channel = GetChannel(sharedProperty, "SpSuffixRoomMaidStatusPerson");
                if (channel != null && SydefenValueChecker.IsInteger(value))
                {
                    // Save Maid ID temporary and send together with RE(Room Equipment) status information
                    this._maidID = Convert.ToUInt16(SydefenValueConverter.ConvertToNumericDotNetType(value));

                }
            }
            catch (Exception e)
            {
                this._maidID = null;
                PrintMessageToDebugSp("SPHandler RoomMaidPerson: " + e.Message, traceError: true);
            }
        }

        private void SPHandlerRoomMaidState(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                // Accepts states 1 to 6: for 3 in room 101 it sends RE with RN '101', RS '3' and,
                // when a maid ID is stored, ID, then clears that ID. The state is stored in
                // RoomInfo and the database before the record goes out. Other values are only
                // logged, and Convert.ToByte throws above 255, ending in the catch.
                FidelioChannel channel = GetChannel(sharedProperty, "SpSuffixRoomMaidStatusState");
                if (channel != null && SydefenValueChecker.IsInteger(value))
                {
                    byte val = Convert.ToByte(SydefenValueConverter.ConvertToByteDotNetType(value));

                    if (val > 0 && val < 7)  // only 1-6 are valid
                    {
                        List<Field> fields = new List<Field>();     //"RN", "RS", "ID"
                        fields.Add(new Field("RN", channel.RoomNumber.ToString()));
                        fields.Add(new Field("RS", val.ToString()));

                        if (this._maidID != null)
                        {
                            fields.Add(new Field("ID", this._maidID.ToString()));
                            this._maidID = null;
                        }

                        channel.RoomInfo.roomMaidStatus = (RoomMaidStatus)val;
                        this._DB.SetRoomMaidState(channel.RoomInfo.RoomNumber, channel.RoomInfo.roomMaidStatus);
                        this.SendRecord(new Record("RE", fields));
                    }
                    else
                    {
                        PrintMessageToDebugSp("SPHandler RoomMaidState: Unknown state " + val.ToString() + ". only number between 1 and 6 is valid for room maid status.", traceError: false);
                    }
                }
            }
            catch (Exception e)
            {
                this._maidID = null;
                PrintMessageToDebugSp("SPHandler RoomMaidPerson: " + e.Message, traceError: true);
            }
        }

        #endregion
        /// <summary>
        /// initializes fidelio module, called after Component on or when the driver is turned on.
        /// </summary>
        private void InitFidelio()
        {
            // Prepares a fresh session: a new client with handlers, local state from the database,
            // one connection attempt and, with send-at-startup on, a push of every room and used
            // guest slot to the SPs.
            SimpleTrace.Info(@"Component Init started: " + Name);
            int initStart = Environment.TickCount;
            try
            {
                this._StopRequested = false;
                // A new client every time; CleanUp detaches and drops the previous one.
                this._fiasClient = new Fias();
                this._fiasClient.OnRecordReceived += this._fiasClient_OnRecordReceived;
                this._fiasClient.OnConnectionClosed += this._fiasClient_OnConnectionClosed;
                // Read before opening so records arriving right after the connection find each
                // channel's RoomInfo filled.
                ReadDataBase();
                OpenConnection();
                // During a resync the Update methods return at once; the DE branch of
                // ProcessRecord repeats this push afterwards.
                if (this._SendAtStartup)
                {
                    foreach (FidelioChannel ch in _Property_Channels.Values)
                    {
                        UpdateRoomInfo(ch);

                        foreach (int index in ch.RoomInfo.GuestIndicesInUse.Keys)
                        {
                            UpdateGuestInfo(ch, index);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                PrintMessageToDebugSp(@"InitFidelio() Exception: " + e.Message);
                SimpleTrace.Error(@"Component Init exception: " + Name + @" -> " + e.Message);
            }

            // Started outside the try so they run even when initialization failed part way,
            // letting the connection-check timer keep retrying.
            TimerMinuteTasks_Start();
            TimerConnectionCheck_Start();
            SimpleTrace.Info(string.Format("Component Init done: {0} -> {1}ms", Name, (Environment.TickCount - initStart)));
        }

        private void _fiasClient_OnConnectionClosed(object sender, ConnectionClosedEventArgs e)
        {
            // Marks the link down so the next connection-check tick calls OpenConnection again;
            // the close reason is shown on the debug SP.
            this._connected = false;
            this._spOutConnectionState.SendValue(new DataPointBooleanValue(false));
            PrintMessageToDebugSp(@"Connection Closed: " + e._reason);
        }

        private void _fiasClient_OnRecordReceived(object sender, RecordEventArgs e)
        {
            // During a resync only DE is processed at once; other records wait in
            // _queuedRecordsReceived and are replayed by the DE branch. Swap records bypass the
            // queue and run immediately, as do all records when no resync is running.
            bool isSwap = e.isSwap;
            if (this._databaseSyncInProgress && !isSwap)  // skip queue if in swap process (enqueued and polled in one go)
            {
                // Wait for Response from server for database sync
                if (e._record.recordID == "DE")
                {
                    ProcessRecord(e._record, e.isSwap);
                }
                else
                {
                    this._queuedRecordsReceived.Enqueue(e._record); // ... otherwise enqueue record received to be processed later
                }
            }
            else
            {
                ProcessRecord(e._record, e.isSwap);
            }
        }

        private void ReadDataBase()
        {
            try
            {
                // Rebuilds every channel's RoomInfo from the database: a new RoomInfo, no current
                // or queued message, then the first database room with a matching number supplies
                // class of service, maid state, DND, guests and their messages. Confirmed messages
                // are only registered in _allMessages; unconfirmed ones go through
                // ShowOrQueueMessage and so are shown or queued. A channel without a database room
                // keeps an empty RoomInfo.
                this._allMessages.Clear();
                List<FidelioRoomDBRecord> rooms = this._DB.GetRoomInfos();
                foreach (FidelioChannel ch in this._Property_Channels.Values)
                {
                    ch.RoomInfo = new RoomInfo(ch.Name, ch.RoomNumber, ch.MaxGuestsInRoom);
                    ch._currentMessage = null;
                    ch._messageQueue.Clear();

                    // The empty catch blocks confine a failure to the current room, reservation or
                    // message, so the rest still loads.
                    foreach (FidelioRoomDBRecord rec in rooms)
                    {
                        try
                        {
                            if (rec.RoomNumber == ch.RoomInfo.RoomNumber)
                            {
                                try
                                {
                                    ch.RoomInfo.ClassOfService = (ClassOfService)rec.ClassOfService;
                                }
                                catch
                                {
                                }
                                try
                                {
                                    ch.RoomInfo.roomMaidStatus = (RoomMaidStatus)rec.MaidState;
                                }
                                catch
                                {
                                }
                                ch.RoomInfo.doNotDisturb = rec.DoNotDisturb;

                                foreach (FidelioReservationDBRecord resdbrec in rec.Reservations)
                                {
                                    try
                                    {
                                        GuestInfos guest = new GuestInfos();
                                        guest.ArrivalDate = resdbrec.Arrival;
                                        guest.DepartureDate = resdbrec.Departure;
                                        guest.DbId = resdbrec.DBID;
                                        guest.FirstName = resdbrec.FirstName;
                                        guest.Name = resdbrec.Name;
                                        guest.Language = new GuestLanguage(resdbrec.Language);
                                        guest.ReservationNumber = resdbrec.ReservationNumber;
                                        ch.RoomInfo.AddGuest(guest);

                                        foreach (FidelioMessageDBRecord mesg in resdbrec.Messages)
                                        {
                                            try
                                            {
                                                FidelioMessage newMesg = new FidelioMessage();
                                                newMesg.channelName = ch.Name;
                                                // A Confirmed value of DateTime.MinValue means the
                                                // message was never confirmed.
                                                newMesg.confirmed = mesg.Confirmed != DateTime.MinValue;
                                                newMesg.dbId = mesg.DBID;
                                                newMesg.message = mesg.content;
                                                newMesg.messageID = mesg.MessageNumber;
                                                newMesg.receivedDateTime = mesg.Received;
                                                newMesg.reservationNumber = mesg.ReservationNumber;
                                                newMesg.roomNumber = ch.RoomInfo.RoomNumber;
                                                // Only the surname is used here, whereas
                                                // GuestMessageReceived puts the first name in front
                                                // when there is one.
                                                newMesg.receiverName = guest.Name;
                                                if (newMesg.confirmed)
                                                {
                                                    if (!this._allMessages.ContainsKey(newMesg.messageID))
                                                    {
                                                        this._allMessages.Add(newMesg.messageID, newMesg);
                                                    }
                                                }
                                                else
                                                {
                                                    ShowOrQueueMessage(newMesg);
                                                }
                                            }
                                            catch
                                            {
                                            }
                                        }
                                    }
                                    catch
                                    {
                                    }
                                }
                                // Stops at the first database room with this number.
                                break;
                            }
                        }
                        catch
                        {
                        }
                    }  // foreach
                }
            }
            catch (Exception e)
            {
                PrintMessageToDebugSp("ReadDataBase() Exception: " + e.Message, traceError: true);
            }
        }

        /// <summary>
        /// connects to the fidelio server and sets connection state values.
        /// </summary>
        /// <returns>true, if connection was successfull</returns>
        private bool OpenConnection()
        {
            // Opens the client with the configured address, port and encoding. On success it
            // starts the link-start timer and clears _receivedLinkStart, so LS is sent every 3 s
            // until the PMS answers. ConnectionState is published only when the result differs
            // from _connected. Without a client it returns false and changes nothing.
            string message;
            bool connectionOK = false;
            if (this._fiasClient != null)
            {
                connectionOK = this._fiasClient.Open(this._Property_ServerIp, this._Property_ServerPort, this._Property_Encoding, out message);

                if (connectionOK)
                {
                    TimerLinkStart_Start();     // check if server responses to link start
                    this._receivedLinkStart = false;
                }

                // Comparing with the nullable field means the first call, while _connected is
                // null, always publishes.
                if (connectionOK != this._connected)
                {
                    this._connected = connectionOK;
                    this._spOutConnectionState.SendValue(new DataPointBooleanValue(this._connected.Value));
                }

                if (connectionOK)
                    PrintMessageToDebugSp(@"Connection established.");
                else
                    PrintMessageToDebugSp(@"Error open connection: " + message, traceError: true);
            }

            return connectionOK;
        }

        private void _TimerServerResponseAfterConnection_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Each 3 s tick either stops the timer once LS has been received or sends another LS
            // with the current date and time.
            if (this._receivedLinkStart)
            {
                TimerLinkStart_Stop();
            }
            else
            {
                List<Field> fields = new List<Field>();
                fields.Add(new Field("DA", System.DateTime.Now.ToString("yyMMdd")));
                fields.Add(new Field("TI", System.DateTime.Now.ToString("HHmmss")));
                SendRecord(new Record("LS", fields));
            }
        }


        /// <summary>
        /// happens every minute, updates AtLeastOneGuestCheckedIn SPs, when time passes when guests arrive or leave...
        /// </summary>
        private void TimerMinuteTasks_Start()
        {
            // Replaces any existing minute timer with a new one firing every 60 000 ms.
            if (this._TimerMinuteTasks != null)
            {
                TimerMinuteTasks_Stop();
            }
            this._TimerMinuteTasks = new System.Timers.Timer();
            this._TimerMinuteTasks.Interval = 60000;
            this._TimerMinuteTasks.Elapsed -= _TimerMinuteTasks_Elapsed;
            this._TimerMinuteTasks.Elapsed += _TimerMinuteTasks_Elapsed;
            this._TimerMinuteTasks.Start();
        }


        private void TimerMinuteTasks_Stop()
        {
            // Does nothing when no timer exists, so it can be called from both Start and CleanUp.
            if (this._TimerMinuteTasks != null)
            {
                this._TimerMinuteTasks.Elapsed -= _TimerMinuteTasks_Elapsed;
                this._TimerMinuteTasks.Stop();
                this._TimerMinuteTasks = null;
            }
        }

        private void _TimerMinuteTasks_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Each tick re-evaluates every room, since check-in state changes with the clock even
            // when no PMS record arrives.
            UpdateRoomAtLeastOneGuestCheckedIn();
        }


        private void UpdateRoomAtLeastOneGuestCheckedIn()
        {
            // Per channel, takes the earliest arrival and latest departure of the guests in use,
            // shifts them by CheckInTime and CheckOutTime hours, and counts the room occupied when
            // now lies strictly between. Arrival on the 10th and departure on the 12th with both
            // times 12 give the 10th 12:00 to the 12th 12:00, so on the 11th at 09:00 the value is
            // true. The SP is written only when the result differs from
            // AtLeastOneGuestCheckedInTriggered.
            foreach (FidelioChannel ch in this._Property_Channels.Values)
            {
                // MaxValue and MinValue mark "no guest" and are not shifted, since AddHours on
                // them would throw; for an empty room arrival stays MaxValue and the result is
                // false.
                DateTime arrivalTime = DateTime.MaxValue;
                DateTime departureTime = DateTime.MinValue;
                foreach (int index in ch.RoomInfo.GuestIndicesInUse.Keys)
                {
                    if (ch.RoomInfo.GuestIndicesInUse.ContainsKey(index))
                    {
                        GuestInfos info = ch.RoomInfo.GuestIndicesInUse[index];
                        if (info != null)
                        {
                            if (info.ArrivalDate < arrivalTime)
                            {
                                arrivalTime = info.ArrivalDate;
                            }
                            if (info.DepartureDate > departureTime)
                            {
                                departureTime = info.DepartureDate;
                            }
                        }
                    }
                }
                DateTime now = DateTime.Now;
                if (arrivalTime != DateTime.MaxValue) { arrivalTime = arrivalTime.AddHours(this._Property_CheckInTime); }
                if (departureTime != DateTime.MinValue) { departureTime = departureTime.AddHours(this._Property_CheckOutTime); }
                bool atLeastOneGuestCheckedIn = arrivalTime < now && departureTime > now;
                if (atLeastOneGuestCheckedIn != ch.AtLeastOneGuestCheckedInTriggered)
                {
                    SharedProperty sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpSuffixAtLeastOneGuestCheckedIn"));
                    if (sp != null)
                    {
                        sp.SendValue(new DataPointBooleanValue(atLeastOneGuestCheckedIn));
                    }
                }
                ch.AtLeastOneGuestCheckedInTriggered = atLeastOneGuestCheckedIn;
            }
        }


        /// <summary>
        /// 3000 ms interval; restarted on every successful OpenConnection.
        /// </summary>
        private void TimerLinkStart_Start()
        {
            if (this._TimerServerResponseAfterConnection != null)
            {
                TimerLinkStart_Stop();
            }
            this._TimerServerResponseAfterConnection = new System.Timers.Timer();
            this._TimerServerResponseAfterConnection.Interval = 3000;
            this._TimerServerResponseAfterConnection.Elapsed -= _TimerServerResponseAfterConnection_Elapsed;
            this._TimerServerResponseAfterConnection.Elapsed += _TimerServerResponseAfterConnection_Elapsed;
            this._TimerServerResponseAfterConnection.Start();
        }

        private void TimerLinkStart_Stop()
        {
            if (this._TimerServerResponseAfterConnection != null)
            {
                this._TimerServerResponseAfterConnection.Elapsed -= _TimerServerResponseAfterConnection_Elapsed;
                this._TimerServerResponseAfterConnection.Stop();
                this._TimerServerResponseAfterConnection = null;
            }
        }

        /// <summary>
        /// 10 000 ms interval; started by InitFidelio.
        /// </summary>
        private void TimerConnectionCheck_Start()
        {
            if (this._TimerConnectionCheck != null)
            {
                TimerConnectionCheck_Stop();
            }
            this._TimerConnectionCheck = new System.Timers.Timer();
            this._TimerConnectionCheck.Interval = 10000;
            this._TimerConnectionCheck.Elapsed -= _TimerConnectionCheck_Elapsed;
            this._TimerConnectionCheck.Elapsed += _TimerConnectionCheck_Elapsed;
            this._TimerConnectionCheck.Start();
        }

        private void TimerConnectionCheck_Stop()
        {
            if (this._TimerConnectionCheck != null)
            {
                this._TimerConnectionCheck.Elapsed -= _TimerConnectionCheck_Elapsed;
                this._TimerConnectionCheck.Stop();
                this._TimerConnectionCheck = null;
            }
        }

        private void _TimerConnectionCheck_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Stops for good once the driver is off. Otherwise the timer is stopped during the
            // attempt so it is not fired again while Open runs, Open is retried when not
            // connected, and the timer restarts unless CleanUp has requested stop or dropped it
            // meanwhile.
            if (this._driverActive == false)
            {
                TimerConnectionCheck_Stop();
            }
            else
            {
                if (this._TimerConnectionCheck != null)
                {
                    this._TimerConnectionCheck.Stop();

                    if (this._connected == null || this._connected == false)
                    {
                        PrintMessageToDebugSp(@"Connection Check - Try Open()...");
                        this.OpenConnection();
                    }

                    if (this._StopRequested == false && this._TimerConnectionCheck != null)
                    {
                        this._TimerConnectionCheck.Start();
                    }
                }
            }
        }

        /// <summary>
        /// Allow the component to be show in the datapoint list window
        /// </summary>
        /// <returns>True</returns>
        public override bool ShowInDataPointListWindow()
        {
            return true;
        }

        /// <summary>
        /// Gets the connection datapoints
        /// </summary>
        /// <returns>the connection component info</returns>
        public override ConnectionComponentInfo GetConnectionDatapoints(Lazy<SharedPropertyInfoList> lst)
        {
            return FidelioConnectionComponentInfoCreator.Create(this, lst);
        }


        private void PrintMessageToDebugSp(string message, bool traceError = false)
        {
            // Each line is prefixed with the local date as yyyy.MM.dd and time as HH:mm:ss
            // followed by ': '.
            this._spOutDebug.SendValue(DateTime.Now.ToString("yyyy.MM.dd") + " " + DateTime.Now.ToString("HH:mm:ss") + ": " + message);

            if (traceError)
                SimpleTrace.Error("FidelioComponent: " + message);
        }

        private void FillChannelMap()
        {
            // Cleared and refilled; for duplicate channel names the first channel wins, so SPs of
            // a second channel with the same name resolve to the first.
            this._channelMapNameToId.Clear();
            foreach (FidelioChannel ch in this._Property_Channels.Values)
            {
                if (!this._channelMapNameToId.ContainsKey(ch.Name))
                {
                    this._channelMapNameToId.Add(ch.Name, ch.ID.ToString());
                }
            }
        }

        private void ProcessRecord(Record record, bool isSwap)
        {
            // Dispatches one record by its ID. Guest, message, room equipment, locator, resync and
            // link records change state; bill, message request and remote check-out records are
            // only logged; DR, LA and LC are ignored silently; unknown IDs are logged. Date and
            // time fields are parsed with exact yyMMdd and HHmmss formats, which throw on
            // malformed values.
            DateTime date = new DateTime();
            DateTime time = new DateTime();
            
            switch (record.recordID)
            {
                case "DE":
                    PrintMessageToDebugSp("ProcessRecord(DataBaseResyncEnd)");

                    foreach (Field f in record.fields) // DA, TI
                    {
                        switch(f.fieldID)
                        {
                            case "DA":
                                date = DateTime.ParseExact(f.value, "yyMMdd", System.Globalization.CultureInfo.InvariantCulture);
                                break;
                            case "TI":
                                time = DateTime.ParseExact(f.value, "HHmmss", System.Globalization.CultureInfo.InvariantCulture);
                                break;
                        }
                    }
                    // Cleared before the queues are drained, so replayed records are processed and
                    // sent directly instead of being queued again.
                    this._databaseSyncInProgress = false;

                    // Process all messages left in queue
                    while (this._queuedRecordsReceived.Count > 0)
                    {
                        ProcessRecord(this._queuedRecordsReceived.Dequeue(), false);
                    }

                    // Send all records queued during the resync
                    while (this._queuedRecordsToSend.Count > 0)
                    {
                        SendRecord(this._queuedRecordsToSend.Dequeue());
                    }

                    // The Update methods skipped SP writes during the resync, so every room and
                    // used guest slot is pushed now.
                    foreach (FidelioChannel ch in this._Property_Channels.Values)
                    {
                        UpdateRoomInfo(ch);

                        foreach (int index in ch.RoomInfo.GuestIndicesInUse.Keys)
                        {
                            UpdateGuestInfo(ch, index);
                        }
                    }
                    PrintMessageToDebugSp(@"Database Resync finished.");
                    break;
                case "DS":
                    foreach (Field f in record.fields) // DA, TI
                    {
                        switch (f.fieldID)
                        {
                            case "DA":
                                date = DateTime.ParseExact(f.value, "yyMMdd", System.Globalization.CultureInfo.InvariantCulture);
                                break;
                            case "TI":
                                time = DateTime.ParseExact(f.value, "HHmmss", System.Globalization.CultureInfo.InvariantCulture);
                                break;
                        }
                    }
                    // From here on, incoming records other than DE and swaps are queued, outgoing
                    // records are queued, and SP updates are skipped until DE arrives.
                    this._databaseSyncInProgress = true;
                    PrintMessageToDebugSp(@"Database Resync started.");
                    break;
                case "XB":
                    PrintMessageToDebugSp("Skip ProcessRecord(GuestBillBalance)");
                    break;
                case "XI":
                    PrintMessageToDebugSp("Skip ProcessRecord(GuestBillItem)");
                    break;
                case "XR":
                    PrintMessageToDebugSp("Skip ProcessRecord(GuestBillRequest)");
                    break;
                case "GI":
                    PrintMessageToDebugSp("ProcessRecord(GuestCheckIn)");
                    GuestCheckIn(record, isSwap);
                    break;
                case "GO":
                    PrintMessageToDebugSp("ProcessRecord(GuestCheckOut)");
                    GuestCheckOut(record);
                    break;
                case "GC":
                    PrintMessageToDebugSp("ProcessRecord(GuestDataChange)");
                    GuestDataChange(record);
                    break;
                case "XD":
                    PrintMessageToDebugSp("ProcessRecord(GuestMessageDelete)");
                    DeleteGuestMessage(record);
                    break;
                case "XM":
                    PrintMessageToDebugSp("Skip ProcessRecord(GuestMessageRequest)");
                    break;
                case "XL":
                    PrintMessageToDebugSp("ProcessRecord(GuestMessageText)");
                    GuestMessageReceived(record);
                    break;
                case "XT":
                    PrintMessageToDebugSp("Skip ProcessRecord(GuestMessageTextAndOtherDetails)");
                    break;
                case "LE":
                    PrintMessageToDebugSp("ProcessRecord(LinkEnd)");
                    // LE also clears _receivedLinkStart, so the next link-start cycle waits for a
                    // new LS.
                    this._receivedLinkStart = false;
                    this._receivedLinkEnd = true;
                    break;
                case "LS":
                    PrintMessageToDebugSp("ProcessRecord(LinkStart)");
                    this._receivedLinkStart = true;

                    foreach (Field f in record.fields) // DA, TI
                    {
                        switch (f.fieldID)
                        {
                            case "DA":
                                date = DateTime.ParseExact(f.value, "yyMMdd", System.Globalization.CultureInfo.InvariantCulture);
                                break;
                            case "TI":
                                time = DateTime.ParseExact(f.value, "HHmmss", System.Globalization.CultureInfo.InvariantCulture);
                                break;
                        }
                    }

                    // With DA or TI missing, the parts come from default DateTime values, which
                    // gives year 1 or midnight.
                    DateTime answerTimestamp = new DateTime(date.Year, date.Month, date.Day, time.Hour, time.Minute, time.Second);

                    PrintMessageToDebugSp("Received Linkstart, at " + answerTimestamp.ToString());
                    // Each received LS triggers the full set of LD, LR and LA records again.
                    InitLinkAndRecords();
                    break;
                case "LF":
                    PrintMessageToDebugSp("ProcessRecord(LocatorOff)");
                    break;
                case "LO":
                    PrintMessageToDebugSp("ProcessRecord(LocatorOn)");
                    break;
                case "LP":
                    PrintMessageToDebugSp("ProcessRecord(LocatorRetrieve)");
                    LocatorRetrieveReceived(record);
                    break;
                case "XC":
                    PrintMessageToDebugSp("Skip ProcessRecord(RemoteCheckOutRequest)");
                    break;
                case "RE":
                    PrintMessageToDebugSp("ProcessRecord(RoomEquipment)");
                    ProcessRoomEquipmentRecord(record);
                    break;
                case "DR":
                    break;
                case "LA":
                    break;
                case "LC":
                    break;
                default:
                    PrintMessageToDebugSp("Skip unknown record ProcessRecord(" + record.recordID + ")");
                    break;
            }
        }


        private void DeleteGuestMessage(Record r)
        {
            // Collects room, message ID and reservation from RN, MI and G# and removes that single
            // message. Missing fields stay -1, while a failed parse leaves 0 because TryParse
            // writes 0 on failure.
            int roomNumber = -1;
            int msgID = -1;
            int reservationNumber = -1;
            foreach (Field f in r.fields)
            {
                switch (f.fieldID)
                {
                    case "RN":
                        if (!int.TryParse(f.value, out roomNumber))
                        {
                            PrintMessageToDebugSp("DeleteGuestMessage: could not parse room number", traceError: true);
                        }
                        break;
                    case "MI":
                        if (!int.TryParse(f.value, out msgID))
                        {
                            PrintMessageToDebugSp("DeleteGuestMessage: could not parse Message ID", traceError: true);
                        }
                        break;
                    case "G#":
                        if (!int.TryParse(f.value, out reservationNumber))
                        {
                            PrintMessageToDebugSp("DeleteGuestMessage: could not parse Message ID", traceError: true);
                        }
                        break;
                    default:
                        break;
                }
            }
            RemoveSpecificMessage(roomNumber, msgID, reservationNumber);
        }

        private void RemoveAllMessagesForGuest(int roomNumber, int reservationNumber)
        {
            // Deletes every message of the reservation from the database and _allMessages
            // regardless of room, then filters the first channel with the room number: the guest's
            // queued messages are dropped, the order of the rest is kept, and if the current
            // message belonged to the guest the next one is shown or the SPs are cleared.
            List<int> msgIDs = new List<int>();
            foreach (FidelioMessage msg in this._allMessages.Values)
            {
                // find messages for this guest...
                if (msg.reservationNumber == reservationNumber)
                {
                    _DB.DeleteMessage(msg.dbId);
                    if (!msgIDs.Contains(msg.messageID))
                    {
                        msgIDs.Add(msg.messageID);
                    }
                }
            }

            // IDs are removed in a second pass because a Dictionary cannot be changed while its
            // Values are being enumerated.
            foreach (int i in msgIDs)
            {
                if (this._allMessages.ContainsKey(i))
                {
                    this._allMessages.Remove(i);
                }
            }

            foreach (FidelioChannel ch in this._Property_Channels.Values)
            {
                if (ch.RoomNumber == roomNumber)
                {
                    // remove all at once...
                    Queue<FidelioMessage> newQueue = new Queue<FidelioMessage>();
                    while (ch._messageQueue.Count > 0)
                    {
                        FidelioMessage msg = ch._messageQueue.Dequeue();
                        if (!msgIDs.Contains(msg.messageID))
                        {
                            newQueue.Enqueue(msg);
                        }
                    }
                    ch._messageQueue = newQueue; // overwrite queue...

                    if (ch._currentMessage != null && msgIDs.Contains(ch._currentMessage.messageID))
                    {
                        ch._currentMessage = null;
                        if (ch._messageQueue.Count > 0)
                        {
                            ch._currentMessage = ch._messageQueue.Dequeue();
                        }
                        ShowMessage(ch);
                    }
                    break;
                }
            }
        }

        private void RemoveSpecificMessage(int roomNumber, int msgID, int reservationNumber)
        {
            // Deletes the message from the database and dictionary when known, then in the first
            // channel with the room number either advances past it when it is current or filters
            // it out of the queue. Room -1 or an unknown room leaves every channel untouched.
            if (this._allMessages.ContainsKey(msgID))
            {
                _DB.DeleteMessage(this._allMessages[msgID].dbId);
                this._allMessages.Remove(msgID);
            }

            foreach (FidelioChannel ch in this._Property_Channels.Values)
            {
                if (ch.RoomNumber == roomNumber)
                {
                    if (ch._currentMessage != null && (ch._currentMessage.messageID == msgID))
                    {
                        ch._currentMessage = null;
                        if (ch._messageQueue.Count > 0)
                        {
                            ch._currentMessage = ch._messageQueue.Dequeue();
                        }
                        ShowMessage(ch);
                    }
                    else
                    {
                        Queue<FidelioMessage> newQueue = new Queue<FidelioMessage>();
                        while (ch._messageQueue.Count > 0)
                        {
                            FidelioMessage msg = ch._messageQueue.Dequeue();
                            if (msg.messageID != msgID)
                            {
                                newQueue.Enqueue(msg);
                            }
                        }
                        ch._messageQueue = newQueue; // overwrite queue...
                    }
                    break;
                }
            }
        }

        private void ProcessRoomEquipmentRecord(Record r)
        {
            // Two passes over the fields: the first finds a parsable RN, the second applies CS, RS
            // and DN to the first channel with that room, after which UpdateRoomInfo publishes and
            // stores what changed. DN accepts Y or N in either case; anything else is logged and
            // leaves DND as it was.
            int roomNumber = -1;
            bool hasRoomNumber = false;
            bool roomNumberFound = false;
            foreach (Field f in r.fields)
            {
                switch (f.fieldID)
                {
                    case "RN":
                        if (!int.TryParse(f.value, out roomNumber))
                        {
                            PrintMessageToDebugSp("ProcessRoomEquipmentRecord: could not parse room number", traceError: true);
                        }
                        else
                        {
                            hasRoomNumber = true;
                        }
                        break;
                    default:
                        break;
                }
                // Stops at the first RN that parses; later RN fields are not looked at.
                if (hasRoomNumber) break;
            }  // foreach

            if (hasRoomNumber)
            {
                foreach (FidelioChannel ch in this._Property_Channels.Values)
                {
                    if (ch.RoomNumber == roomNumber)
                    {
                        roomNumberFound = true;
                        foreach (Field f in r.fields)
                        {
                            switch (f.fieldID)
                            {
                                case "CS":   // Class Of Service
                                    int classofservice;
                                    if (!int.TryParse(f.value, out classofservice))
                                    {
                                        PrintMessageToDebugSp("Room Equipment: could not parse class of service", traceError: true);
                                    }
                                    try
                                    {
                                        ch.RoomInfo.ClassOfService = (ClassOfService)classofservice;
                                    }
                                    catch (Exception)
                                    {
                                        PrintMessageToDebugSp("Room Equipment: Class of service not found", traceError: true);
                                    }
                                    break;
                                case "RS":   // Room Maid Status
                                    int roommaidstatus;
                                    if (!int.TryParse(f.value, out roommaidstatus))
                                    {
                                        PrintMessageToDebugSp("Room Equipment: could not parse Room Maid status", traceError: true);
                                    }
                                    try
                                    {
                                        ch.RoomInfo.roomMaidStatus = (RoomMaidStatus)roommaidstatus;
                                    }
                                    catch (Exception)
                                    {
                                        PrintMessageToDebugSp("Room Equipment: Room Maid Status not found", traceError: true);
                                    }
                                    break;
                                case "DN":   // Do Not Disturb
                                    if (f.value.ToUpper().Equals("Y"))
                                    {
                                        ch.RoomInfo.doNotDisturb = true;
                                    }
                                    else if (f.value.ToUpper().Equals("N"))
                                    {
                                        ch.RoomInfo.doNotDisturb = false;
                                    }
                                    else
                                    {
                                        PrintMessageToDebugSp("Room Equipment: unknown Do-Not-Disturb status; " + f.value, traceError: true);
                                    }
                                    break;
                            }
                        }
                        UpdateRoomInfo(ch);
                        break;
                    }
                }
            }
            // Also reached when RN is missing, which logs -1 as room number.
            if (roomNumberFound == false)
            {
                PrintMessageToDebugSp("Room Equipment: unknown room number: " + roomNumber.ToString(), traceError: true);
            }
        }

        private void LocatorRetrieveReceived(Record r)
        {
            // Reads AS, CT, LT and G# from an LP answer. When AS was not OK and CT was empty, the
            // location becomes 'Unknown location.'. The first guest in any channel with the
            // reservation number gets the location and the SP refresh, but only for guest index 1
            // to 4. An NM status leaves only the switch, so it counts as not OK without a log
            // entry.
            bool statusOK = false;
            string location = "";
            int reservationNumber = -1;
            int index = -1;
            bool foundMatch = false;
            DateTime locationTime = new DateTime();
            foreach (Field f in r.fields)
            {
                switch (f.fieldID)
                {
                    case "AS":   // Action Status
                        if (f.value.ToUpper().Equals("OK"))
                        {
                            statusOK = true;
                        }
                        else if (f.value.ToUpper().Equals("NM"))
                        {
                            break;
                        }
                        else
                        {
                            PrintMessageToDebugSp("Locator Retrieve answer from PMS: unexpected answer status: " + f.value, traceError: true);
                        }
                        break;
                    case "CT":   // Current Location
                        location = f.value;
                        break;
                    case "LT":   // Location Time
                        locationTime = DateTime.ParseExact(f.value, "HHmm", System.Globalization.CultureInfo.InvariantCulture);
                        break;
                    case "G#":    // Reservation Number
                        if (!int.TryParse(f.value, out reservationNumber))
                        {
                            PrintMessageToDebugSp("Locator Retrieve answer from PMS: could not parse reservation number.", traceError: true);
                        }
                        break;
                }
            }
            if (statusOK == false && string.IsNullOrEmpty(location))
            {
                location += "Unknown location.";
            }

            foundMatch = false;
            foreach (FidelioChannel ch in this._Property_Channels.Values)
            {
                foreach (GuestInfos info in ch.RoomInfo.Guests)
                {
                    if (info.ReservationNumber == reservationNumber)
                    {
                        foundMatch = true;
                        if (info.GuestIndex > 0 && info.GuestIndex < 5)
                        {
                            info.location = location;
                            UpdateGuestInfo(ch, info.GuestIndex);
                        }
                        break;
                    }
                }
                if (foundMatch) break;
            }
            if (foundMatch == false)
            {
                PrintMessageToDebugSp("Locator Retrieve Answer from PMS: unknown reservation number received:" + reservationNumber.ToString(), traceError: true);
            }
        }

        private void GuestDataChange(Record r)
        {
            // Applies a GC record. Each GS flag belongs to the room of the RN or RO field read
            // just before it, or to the destination when neither came yet. Without RO the guest is
            // updated in place in the RN room. With RO the guest is first updated in the old room,
            // then taken out with its messages; an unshared old room is cleared of remaining
            // guests, an unshared new room is cleared before the guest is added there with its
            // messages, and the database move is recorded.
            GuestInfos guestInfoToUpdate = new GuestInfos();
            GuestInfos guestInfoReceived = new GuestInfos();
            bool guestWillMove = false;
            int oldRoomNumber = -1;
            int newRoomNumber = -1;
            bool isOldRoomContext = false;
            // Both share flags start true, so without GS fields no room is cleared.
            bool isOldRoomShared = true;
            bool isNewRoomShared = true;

            foreach (Field f in r.fields)
            {
                switch (f.fieldID)
                {
                    case "GF":
                        guestInfoReceived.FirstName = f.value;
                        break;
                    case "GN":
                        guestInfoReceived.Name = f.value;
                        break;
                    case "G#":
                        if (!int.TryParse(f.value, out guestInfoReceived.ReservationNumber))
                        {
                            PrintMessageToDebugSp("Guest data cahnge: could not parse reservation number.", traceError: true);
                        }
                        break;
                    case "GA":
                        guestInfoReceived.ArrivalDate = DateTime.ParseExact(f.value, "yyMMdd", System.Globalization.CultureInfo.InvariantCulture);
                        break;
                    case "GD":
                        guestInfoReceived.DepartureDate = DateTime.ParseExact(f.value, "yyMMdd", System.Globalization.CultureInfo.InvariantCulture);
                        break;
                    case "GL":
                        guestInfoReceived.Language = new GuestLanguage(f.value);
                        break;
                    case "RN":   // destination room
                        if (!int.TryParse(f.value, out newRoomNumber))
                        {
                            PrintMessageToDebugSp("Guest data change: could not parse room number", traceError: true);
                        }
                        isOldRoomContext = false;    // following share flag belongs to the destination room
                        break;
                    case "RO":   // source room
                        if (!int.TryParse(f.value, out oldRoomNumber))
                        {
                            PrintMessageToDebugSp("Guest data change: could not parse old room number", traceError: true);
                        }
                        isOldRoomContext = true;     // following share flag belongs to the source room
                        break;
                    case "GS":
                        if (f.value.ToUpper() == "Y")
                        {
                            if (isOldRoomContext)    // in which room is share flag set?
                            {
                                isOldRoomShared = true; // set flag for value changed in source room
                            }
                            else
                            {
                                isNewRoomShared = true; // set flag for value changed in destination room
                            }
                        }
                        else if (f.value.ToUpper() == "N")
                        {
                            if (isOldRoomContext)        // in which room is share flag reset?
                            {
                                isOldRoomShared = false;    // reset flag for value changed in source room
                            }
                            else
                            {
                                isNewRoomShared = false;    // reset flag for value changed in destination room
                            }
                        }
                        else
                        {
                            PrintMessageToDebugSp("Guest check out: unknown value for ShareFlag: " + f.value, traceError: true);
                        }
                        break;
                }
            }   // foreach

            // Holds the room the guest is in before this record: the old room for a move,
            // otherwise the RN room.
            int utilizedRoomNumber = -1;
            bool validResAndRoom = false;
            bool roomNumberOK = false;
            if (oldRoomNumber > 0)
            {
                guestWillMove = true;
                utilizedRoomNumber = oldRoomNumber;
            }
            else
            {
                utilizedRoomNumber = newRoomNumber;
            }

            //update change in current room...
            if (utilizedRoomNumber > 0)
            {
                foreach (FidelioChannel ch in this._Property_Channels.Values)
                {
                    if (ch.RoomNumber == utilizedRoomNumber)
                    {
                        roomNumberOK = true;
                        foreach (GuestInfos info in ch.RoomInfo.Guests)
                        {
                            if (info.ReservationNumber == guestInfoReceived.ReservationNumber)
                            {
                                validResAndRoom = true;
                                guestInfoToUpdate = info;
                                break;
                            }
                        }
                        if (validResAndRoom == false)
                        {
                            PrintMessageToDebugSp("Guest data change: guest not found, reservation number: (" +
                                     guestInfoReceived.ReservationNumber.ToString() + ")", traceError: true);
                        }
                        else
                        {//update DB Guest...
                            // Only fields present in the record overwrite the stored guest; absent
                            // ones keep their values.
                            GuestInfos guest = ChangeReceivedFieldsForGuest(guestInfoToUpdate, r.fields, utilizedRoomNumber);
                            this._DB.UpdateReservation(guest, guest.DbId);
                            UpdateGuestInfo(ch, guest.GuestIndex);
                        }
                        break;
                    }
                }

                // validResAndRoom and roomNumberOK carry over from the first loop, which already
                // searched the same old room.
                if (guestWillMove)
                {
                    Queue<FidelioMessage> messages = new Queue<FidelioMessage>();
                    //guest moves from room A to room B. reset all local/sp data in old room and copy data in new room...

                    // Remove messages from old room
                    foreach (FidelioChannel ch in this._Property_Channels.Values)
                    {
                        if (ch.RoomNumber == oldRoomNumber)
                        {
                            roomNumberOK = true;
                            foreach (GuestInfos info in ch.RoomInfo.Guests)
                            {
                                if (info.ReservationNumber == guestInfoReceived.ReservationNumber)
                                {
                                    validResAndRoom = true;
                                    guestInfoToUpdate = info;
                                    break;
                                }
                            }
                            if (validResAndRoom == false)
                            {
                                PrintMessageToDebugSp("Guest data change: guest not found, reservation number: (" +
                                         guestInfoReceived.ReservationNumber.ToString() + ")", traceError: true);
                            }
                            else
                            {
                                // Taken before RemoveGuest so the guest's current and queued
                                // messages in the old room are detached and the next message there
                                // is shown.
                                messages = GetAllMessagesForGuest(oldRoomNumber, guestInfoToUpdate.ReservationNumber);

                                ch.RoomInfo.RemoveGuest(guestInfoToUpdate);

                                UpdateGuestInfo(ch, guestInfoToUpdate.GuestIndex);
                                UpdateRoomInfo(ch);
                            }
                            break;
                        }
                    }   // foreach

                    // reset room share flag if not set in message
                    if (!isOldRoomShared)
                    {
                        // Checks out every guest still in the old room, deleting their messages
                        // too.
                        GuestCheckOut(oldRoomNumber);
                    }

                    // reset destination room share flag if not set in message
                    if (!isNewRoomShared)
                    {
                        // Runs before the moving guest is added, so only earlier occupants of the
                        // destination are removed.
                        GuestCheckOut(newRoomNumber);
                    }

                    // Add messages to new room...
                    RoomInfo newChRoomInfo = null;
                    // When the new room is not configured, newChRoomInfo stays null and is passed
                    // to MoveGuest as such.
                    if (validResAndRoom)
                    {
                        foreach (FidelioChannel ch in this._Property_Channels.Values)
                        {
                            if (ch.RoomNumber == newRoomNumber)
                            {
                                newChRoomInfo = ch.RoomInfo;
                                ch.RoomInfo.AddGuest(guestInfoToUpdate);
                                UpdateGuestInfo(ch, guestInfoToUpdate.GuestIndex);
                                UpdateRoomInfo(ch);
                                EnqueueMessagesFromOldRoom(newRoomNumber, guestInfoToUpdate.ReservationNumber, messages);
                                break;
                            }
                        }
                    }
                    //move in DB
                    _DB.MoveGuest(guestInfoToUpdate.DbId, oldRoomNumber, newChRoomInfo);
                }
            }
            if (roomNumberOK == false)
            {
                PrintMessageToDebugSp("Guest data change: Unknown room number: (" + utilizedRoomNumber.ToString() + ")", traceError: true);
            }
        }

        private void EnqueueMessagesFromOldRoom(int newRoomNumber, int reservationNumber, Queue<FidelioMessage> messages)
        {
            // Points every _allMessages entry of the reservation at the new room, then appends the
            // moved messages in order to the first channel with that room and shows the first one
            // if that channel had no current message.
            List<int> msgIDs = new List<int>();
            foreach (FidelioMessage msg in this._allMessages.Values)
            {
                // find messages for this guest...
                if (msg.reservationNumber == reservationNumber)
                {
                    if (!msgIDs.Contains(msg.messageID))
                    {
                        msgIDs.Add(msg.messageID);
                    }
                }
            }

            foreach (int i in msgIDs)
            {
                if (this._allMessages.ContainsKey(i))
                {
                    this._allMessages[i].roomNumber = newRoomNumber;
                }
            }

            foreach (FidelioChannel ch in this._Property_Channels.Values)
            {
                if (ch.RoomNumber == newRoomNumber)
                {
                    // move all at once...
                    while (messages.Count > 0)
                    {
                        FidelioMessage msg = messages.Dequeue();
                        msg.roomNumber = newRoomNumber;
                        ch._messageQueue.Enqueue(msg);
                    }

                    if (ch._currentMessage == null && (ch._messageQueue.Count > 0))
                    {
                        ch._currentMessage = ch._messageQueue.Dequeue();
                        ShowMessage(ch);
                    }
                    break;
                }
            }
        }

        private Queue<FidelioMessage> GetAllMessagesForGuest(int roomNumber, int reservationNumber)
        {
            // Detaches a guest's messages from one room and returns them in display order: the
            // current message first if it belongs to the guest, then the guest's queued messages.
            // Other guests' messages stay queued in their order; if the current message was taken,
            // the next one is shown or the SPs cleared. _allMessages is left unchanged.
            List<int> msgIDs = new List<int>();
            Queue<FidelioMessage> messages = new Queue<FidelioMessage>();
            foreach (FidelioMessage msg in this._allMessages.Values)
            {
                // find messages for this guest...
                if (msg.reservationNumber == reservationNumber)
                {
                    if (!msgIDs.Contains(msg.messageID))
                    {
                        msgIDs.Add(msg.messageID);                       
                    }
                }
            }

            foreach (FidelioChannel ch in this._Property_Channels.Values)
            {
                if (ch.RoomNumber == roomNumber)
                {
                    // remove all at once...
                    Queue<FidelioMessage> newQueue = new Queue<FidelioMessage>();
                    if (ch._currentMessage != null && msgIDs.Contains(ch._currentMessage.messageID))
                    {
                        messages.Enqueue(ch._currentMessage);
                    }
                    while (ch._messageQueue.Count > 0)
                    {
                        FidelioMessage msg = ch._messageQueue.Dequeue();
                        if (!msgIDs.Contains(msg.messageID))
                        {
                            newQueue.Enqueue(msg);
                        }
                        else
                        {
                            messages.Enqueue(msg);
                        }
                    }
                    ch._messageQueue = newQueue; // overwrite queue...

                    if (ch._currentMessage != null && msgIDs.Contains(ch._currentMessage.messageID))
                    {
                        ch._currentMessage = null;
                        if (ch._messageQueue.Count > 0)
                        {
                            ch._currentMessage = ch._messageQueue.Dequeue();
                        }
                        ShowMessage(ch);
                    }
                    break;
                }
            }
            return messages;
        }

        private void GuestCheckOut(Record r)
        {
            // Reads G#, RN and GS. Without G# or with GS 'N' the whole room is checked out;
            // otherwise only that reservation. A missing RN, or one of 0 or below, does nothing. A
            // G# that fails to parse still counts as present, with reservation 0 from TryParse.
            bool shareflag = true;
            GuestInfos guestInfo = new GuestInfos();
            int roomNumber = -1;
            bool fail = true;
            foreach (Field f in r.fields)
            {
                switch (f.fieldID)
                {
                    case "G#":
                        if (!int.TryParse(f.value, out guestInfo.ReservationNumber))
                        {
                            PrintMessageToDebugSp("Guest check out: could not parse reservation number.", traceError: true);
                        }
                        fail = false;
                        break;
                    case "RN":
                        if (!int.TryParse(f.value, out roomNumber))
                        {
                            PrintMessageToDebugSp("Guest check out: could not parse room number", traceError: true);
                        }
                        break;
                    case "GS":
                        if (f.value.ToUpper() == "Y")
                        {
                            shareflag = true;
                        }
                        else if (f.value.ToUpper() == "N")
                        {
                            shareflag = false;
                        }
                        else
                        {
                            PrintMessageToDebugSp("Guest check out: unknown value for ShareFlag: " + f.value, traceError: true);
                        }
                        break;
                }
            }

            if (roomNumber > 0)
            {
                if (fail || !shareflag)
                {
                    GuestCheckOut(roomNumber);
                }
                else
                {
                    GuestCheckOut(roomNumber, guestInfo.ReservationNumber);
                }
            }
        }

        /// <summary>
        /// removes a specific guest from room and DB
        /// </summary>
        /// <param name="roomNumber"></param>
        /// <param name="reservationNumber"></param>
        private void GuestCheckOut(int roomNumber, int reservationNumber)
        {
            // Removes one guest: its messages, its RoomInfo entry and its database reservation,
            // then refreshes its guest slot, which UpdateGuestInfo writes with empty values when
            // no guest occupies it, and the room SPs. Only the first channel with the room number
            // is searched.
            bool roomOK = false;
            bool matchFound = false;

            GuestInfos guestInfo = new GuestInfos();
            foreach (FidelioChannel ch in this._Property_Channels.Values)
            {
                if (ch.RoomNumber == roomNumber)
                {
                    roomOK = true;
                    foreach (GuestInfos info in ch.RoomInfo.Guests)
                    {
                        if (info.ReservationNumber == reservationNumber)
                        {
                            matchFound = true;
                            guestInfo = info;
                            break;
                        }
                    }

                    if (matchFound)
                    {
                        RemoveAllMessagesForGuest(ch.RoomNumber, guestInfo.ReservationNumber);
                        ch.RoomInfo.RemoveGuest(guestInfo);
                        this._DB.CheckOutGuest(ch.RoomInfo, guestInfo.DbId);
                        UpdateGuestInfo(ch, guestInfo.GuestIndex);
                        UpdateRoomInfo(ch);
                    }
                    else
                    {
                        PrintMessageToDebugSp("Guest check out: guest not found, reservation number: " + reservationNumber.ToString() + 
                            " In room number: " + roomNumber.ToString(), traceError: true);
                    }
                    break;
                }
            }
            if (roomOK == false)
            {
                PrintMessageToDebugSp("Guest check out: Unknown room number: (" + roomNumber.ToString() + ")", traceError: true);
            }
        }


        /// <summary>
        /// removes all guests from room (old or new) and DB
        /// </summary>
        /// <param name="roomNumber"></param>
        private void GuestCheckOut(int roomNumber)
        {
            // Copies the guest list first so RemoveGuest can run without altering the collection
            // being looped over. Each guest's messages are deleted, it is checked out in the
            // database, removed and its slot refreshed; the final room refresh also resets DND
            // because no guests remain.
            bool roomOK = false;
            foreach (FidelioChannel ch in this._Property_Channels.Values)
            {
                if (ch.RoomNumber == roomNumber)
                {
                    roomOK = true;
                    // remove all guests and their messages...
                    List<GuestInfos> removelist = new List<GuestInfos>();
                    foreach (GuestInfos info in ch.RoomInfo.Guests)
                    {
                        removelist.Add(info);
                    }

                    foreach (GuestInfos info in removelist)
                    {
                        RemoveAllMessagesForGuest(ch.RoomNumber, info.ReservationNumber);
                        this._DB.CheckOutGuest(ch.RoomInfo, info.DbId);
                        ch.RoomInfo.RemoveGuest(info);
                        UpdateGuestInfo(ch, info.GuestIndex);
                    }

                    UpdateRoomInfo(ch);
                    break;
                }
            }
            if (roomOK == false)
            {
                PrintMessageToDebugSp("Guest check out: Unknown room number: (" + roomNumber.ToString() + ")", traceError: true);
            }
        }

        /// <summary>
        /// take New Guest info, look for info in DB (change / swap), update DB with new/old guests
        /// and update Room info and local guest infos for new guests...
        /// </summary>
        /// <param name="record"></param>
        /// <param name="isSwap"></param>
        private void GuestCheckIn(Record record, bool isSwap)
        {
            // Parses the GI record, then in the first channel with RN: GS 'N' with guests present
            // clears the room first; a guest with the same reservation number is updated in place,
            // keeping its database ID, guest index and location; otherwise the guest is checked
            // into the database, which returns its ID, and added to RoomInfo. Room and guest SPs
            // are refreshed afterwards.
            GuestInfos guestFromPms = new GuestInfos();
            int roomNumber = -1;
            bool shareFlag = true;
            foreach (Field f in record.fields)
            {
                switch (f.fieldID)
                {
                    case "GF":
                        guestFromPms.FirstName = f.value;
                        break;
                    case "GN":
                        guestFromPms.Name = f.value;
                        break;
                    case "G#":
                        if (!int.TryParse(f.value, out guestFromPms.ReservationNumber))
                        {
                            PrintMessageToDebugSp("Guest check in: could not parse reservation number.", traceError: true);
                        }
                        break;
                    case "GA":
                        guestFromPms.ArrivalDate = DateTime.ParseExact(f.value, "yyMMdd", System.Globalization.CultureInfo.InvariantCulture);
                        break;
                    case "GD":
                        guestFromPms.DepartureDate = DateTime.ParseExact(f.value, "yyMMdd", System.Globalization.CultureInfo.InvariantCulture);
                        break;
                    case "GL":
                        guestFromPms.Language = new GuestLanguage(f.value);
                        break;
                    case "RN":
                        if (!int.TryParse(f.value, out roomNumber)) 
                        {
                            PrintMessageToDebugSp("Guest check in: could not parse room number", traceError: true);
                        }
                        break;
                    case "GS":
                        if (f.value.ToUpper() == "Y")
                        {
                            shareFlag = true;
                        }
                        else if (f.value.ToUpper() == "N")
                        {
                            shareFlag = false;
                        }
                        else
                        {
                            PrintMessageToDebugSp("Guest check in: unknown value for ShareFlag: " + f.value, traceError: true);
                        }
                        break;
                }
            }

            bool roomNumberOK = false;
            bool resNumberOK = false;

            // Room 0 is accepted here, whereas check-out and data change need a number above 0; a
            // missing RN stays -1 and is logged as unknown.
            if (roomNumber >= 0)
            {
                foreach (FidelioChannel ch in this._Property_Channels.Values)
                {
                    if (ch.RoomNumber == roomNumber)
                    {
                        if ((shareFlag == false) && ch.RoomInfo.Guests.Count > 0) // if sharflag is false we have to be alone!
                        {
                            GuestCheckOut(roomNumber);  // check out all last guests
                        }
                        // check for existing reservation number...
                        foreach (GuestInfos existingGuest in ch.RoomInfo.Guests)
                        {
                            if (existingGuest.ReservationNumber == guestFromPms.ReservationNumber)
                            {
                                resNumberOK = true;

                                // update the existing reservation with the received data..
                                long tmpDBID = existingGuest.DbId;
                                int tmpGuestIndex = existingGuest.GuestIndex;
                                String tmpLocation = existingGuest.location;
                                // CopyFrom overwrites every value, so the three local values are
                                // saved before and put back after.
                                existingGuest.CopyFrom(guestFromPms);
                                existingGuest.DbId = tmpDBID;               // restore DB ID...
                                existingGuest.GuestIndex = tmpGuestIndex;   // restore guest index...
                                existingGuest.location = tmpLocation;   // restore location...

                                // Copied back so guestFromPms.GuestIndex is the existing slot that
                                // UpdateGuestInfo refreshes below.
                                guestFromPms.CopyFrom(existingGuest);
                                this._DB.UpdateReservation(existingGuest, existingGuest.DbId);

                                // In a swap a known reservation number is expected, so it is not
                                // logged.
                                if (isSwap == false)
                                {
                                    PrintMessageToDebugSp("Guest check in: Guest reservation number already used - update guest info only. Reservation number: (" +
                                             guestFromPms.ReservationNumber.ToString() + ")", traceError: true);
                                }
                                break;
                            }
                        }

                        if (resNumberOK == false)
                        {
                            guestFromPms.DbId = this._DB.CheckInGuest(ch.RoomInfo, guestFromPms, DateTime.Now);
                            ch.RoomInfo.AddGuest(guestFromPms);
                        }
                        roomNumberOK = true;
                        UpdateRoomInfo(ch);
                        UpdateGuestInfo(ch, guestFromPms.GuestIndex);
                        break;
                    }
                }
            }
            if (roomNumberOK == false)
            {
                PrintMessageToDebugSp("Guest check in: Unknown room number: (" + roomNumber.ToString() + ")", traceError: true);
            }
        }

        private void GuestMessageReceived(Record r)
        {
            // Builds a message from XL fields for the guest with the given reservation in the
            // given room and shows or queues it. The timestamp mixes received and current parts:
            // only TI gives today at that time, only DA gives that day at the current time,
            // neither gives now. The receiver is 'FirstName Name', or just Name without a first
            // name. Unknown room or reservation is logged.
            int reservationNumber = -1;
            int roomNumber = -1;
            int msgID = -1;
            string msgText = "";
            DateTime date = new DateTime();
            DateTime time = new DateTime();
            bool foundDate = false;
            bool foundTime = false;
            bool roomnumberOK = false;
            bool matchFound = false;
            foreach (Field f in r.fields)
            {
                switch (f.fieldID)
                {
                    case "G#":
                        if (!int.TryParse(f.value, out reservationNumber))
                        {
                            PrintMessageToDebugSp("Guest Message Text: could not parse reservation number.", traceError: true);
                        }
                        break;
                    case "RN":
                        if (!int.TryParse(f.value, out roomNumber))
                        {
                            PrintMessageToDebugSp("Guest Message Text: could not parse room number.", traceError: true);
                        }
                        break;
                    case "MI":
                        if (!int.TryParse(f.value, out msgID))
                        {
                            PrintMessageToDebugSp("Guest Message Text: could not parse Message ID.", traceError: true);
                        }
                        break;
                    case "MT":
                        msgText = f.value;
                        break;
                    case "DA":
                        date = DateTime.ParseExact(f.value, "yyMMdd", System.Globalization.CultureInfo.InvariantCulture);
                        foundDate = true;
                        break;
                    case "TI":
                        time = DateTime.ParseExact(f.value, "HHmmss", System.Globalization.CultureInfo.InvariantCulture);
                        foundTime = true;
                        break;
                }
            }
            foreach (FidelioChannel ch in this._Property_Channels.Values)
            {
                if (ch.RoomNumber == roomNumber)
                {
                    roomnumberOK = true;
                    foreach (GuestInfos info in ch.RoomInfo.Guests)
                    {
                        if (info.ReservationNumber == reservationNumber)
                        {
                            matchFound = true;

                            DateTime mesgDate = new DateTime();
                            if (foundTime && foundDate)
                            {
                                mesgDate = new DateTime(date.Year, date.Month, date.Day, time.Hour, time.Minute, time.Second);
                            }
                            if (!foundDate && foundTime)
                            {
                                mesgDate = new DateTime(
                                    DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day,
                                    time.Hour, time.Minute, time.Second);
                            }
                            if (foundDate && !foundTime)
                            {
                                mesgDate = new DateTime(
                                    date.Year, date.Month, date.Day,
                                    DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second);
                            }
                            if (!foundDate && !foundTime)
                            {
                                mesgDate = System.DateTime.Now;
                            }

                            string completeName = "";
                            completeName = info.Name;
                            if (!string.IsNullOrEmpty(info.FirstName))
                            {
                                completeName = info.FirstName + " " + completeName;
                            }

                            FidelioMessage msg = new FidelioMessage();
                            msg.channelName = ch.Name;
                            msg.message = msgText;
                            msg.messageID = msgID;
                            msg.receivedDateTime = mesgDate;
                            msg.receiverName = completeName;
                            msg.reservationNumber = info.ReservationNumber;
                            msg.roomNumber = ch.RoomNumber;
                            msg.confirmed = false;
                            ShowOrQueueMessage(msg);

                            break;
                        }
                    }
                    break;
                }
            }
            if (matchFound == false)
            {
                PrintMessageToDebugSp("Online Message from PMS: unknown reservation number received:" + reservationNumber.ToString(), traceError: true);
            }
            if (roomnumberOK == false)
            {
                PrintMessageToDebugSp("Online Message from PMS: unknown room number received:" + roomNumber.ToString(), traceError: true);
            }
        }

        private void ShowOrQueueMessage(FidelioMessage msg)
        {
            // Registers the message by ID, and a duplicate ID is logged and dropped. The message
            // becomes current and is shown when its channel has none, otherwise it joins the end
            // of the queue. A message whose channel name is not in the map is registered but not
            // displayed.
            if (this._allMessages.ContainsKey(msg.messageID) == false)
            {
                this._allMessages.Add(msg.messageID, msg);

                // _allMessages is updated before the channel lookup, so later confirms and deletes
                // by ID still find the message.
                if (_channelMapNameToId.ContainsKey(msg.channelName)
                    && _Property_Channels.Contains(_channelMapNameToId[msg.channelName]))
                {
                    FidelioChannel ch = this._Property_Channels[_channelMapNameToId[msg.channelName]];
                    if (ch._currentMessage == null)
                    {
                        ch._currentMessage = msg;
                        ShowMessage(ch);
                    }
                    else
                    {
                        ch._messageQueue.Enqueue(msg);
                    }
                }
            }
            else
            {
                PrintMessageToDebugSp("ShowOrQueueMessage: Message with Message ID " + msg.messageID.ToString() + " already in Dictionary", traceError: true);
            }
        }

        private void ShowMessage(FidelioChannel channel)
        {
            // Writes the channel's current message to four SPs: text, receiver, date and time.
            // With ShowMetaDataInMessageText on, the text reads '<received time>: <receiver>:
            // <message>'. Without a current message, text and receiver become empty strings and
            // date and time null, which clears the display. Missing SPs are skipped.
            SharedProperty sharedProperty = this.SharedProperties.GetSharedPropertyByInternalName(
                HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpSuffixMessageText"));
            if (sharedProperty != null)
            {
                string value = "";
                if (channel._currentMessage != null)
                {
                    if (_Property_ShowMetaDataInMessageText)
                    {
                        value = channel._currentMessage.receivedDateTime.ToString() + ": " +
                            channel._currentMessage.receiverName + ": " + channel._currentMessage.message;
                    }
                    else
                    {
                        value = channel._currentMessage.message;
                    }
                }
                sharedProperty.SendValue(value);
            }
            sharedProperty = this.SharedProperties.GetSharedPropertyByInternalName(
                HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpSuffixMessageReceiver"));
            if (sharedProperty != null)
            {
                string value = "";
                if (channel._currentMessage != null)
                {
                    value = channel._currentMessage.receiverName.ToString();
                }
                sharedProperty.SendValue(value);
            }
            sharedProperty = this.SharedProperties.GetSharedPropertyByInternalName(
                HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpSuffixMessageTimestampDate"));
            if (sharedProperty != null)
            {
                if (channel._currentMessage != null)
                {
                    DataPointDateValue value = new DataPointDateValue(channel._currentMessage.receivedDateTime);
                    sharedProperty.SendValue(value);
                }
                else
                {
                    sharedProperty.SendValue(null);
                }
            }
            sharedProperty = this.SharedProperties.GetSharedPropertyByInternalName(
                HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpSuffixMessageTimestampTime"));
            if (sharedProperty != null)
            {
                if (channel._currentMessage != null)
                {
                    DataPointTimeValue value = new DataPointTimeValue(channel._currentMessage.receivedDateTime);
                    sharedProperty.SendValue(value);
                }
                else
                {
                    sharedProperty.SendValue(null);
                }
            }
        }

        private GuestInfos ChangeReceivedFieldsForGuest(GuestInfos guestInfo, List<Field> fields, int roomNumber)
        {
            // Finds the stored guest with the reservation in the first channel with the room and
            // overwrites only the GN, GF, GA, GD and GL values present in the fields; returns that
            // stored object, or null when none matches.
            GuestInfos guestInfoToUpdate = null;
            foreach (FidelioChannel ch in this._Property_Channels.Values)
            {
                if (ch.RoomNumber == roomNumber)
                {
                    foreach (GuestInfos existingGuest in ch.RoomInfo.Guests)
                    {
                        if (existingGuest.ReservationNumber == guestInfo.ReservationNumber)
                        {
                            // update fields only!
                            foreach (Field f in fields)
                            {
                                switch (f.fieldID)
                                {
                                    case "GN":
                                        existingGuest.Name = f.value;
                                        break;
                                    case "GF":
                                        existingGuest.FirstName = f.value;
                                        break;
                                    case "GA":
                                        existingGuest.ArrivalDate = DateTime.ParseExact(f.value, "yyMMdd", System.Globalization.CultureInfo.InvariantCulture);
                                        break;
                                    case "GD":
                                        existingGuest.DepartureDate = DateTime.ParseExact(f.value, "yyMMdd", System.Globalization.CultureInfo.InvariantCulture);
                                        break;
                                    case "GL":
                                        existingGuest.Language = new GuestLanguage(f.value);
                                        break;
                                }
                            }
                            guestInfoToUpdate = existingGuest;
                            break;
                        }
                    }
                    break;
                }
            }
            return guestInfoToUpdate;
        }

        /// <summary>
        /// updates the SharedProperties connected to guest's data. reads data from GuestInfos object...
        /// uses dictionary indices to find correct values.
        /// </summary>
        /// <param name="room">the room to find the correct sp...</param>
        /// <param name="changedGuestindex"></param>
        private void UpdateGuestInfo(FidelioChannel room, int changedGuestindex)
        {
            // Writes one guest slot's SPs and returns at once during a resync. An occupied slot
            // sends the guest's values and re-evaluates check-in state; an empty slot sends empty
            // strings and nulls, clearing it. The language SP gets the CultureInfo name from
            // GuestLanguage, with the configured default language as fallback. An index outside 0
            // to MaxGuestsInRoom is only logged.
            if (_databaseSyncInProgress)
            {
                return;
            }
            SharedProperty sp;
            GuestInfos changedGuestInfo = null;
            string name = "";
            string firstName = "";
            string language = "";
            string location = "";
            int reservationNumber = -1;
            DateTime arrivalDate = new DateTime(), departureDate = new DateTime();
            if (room.RoomInfo.GuestIndicesInUse.ContainsKey(changedGuestindex))
            {
                changedGuestInfo = room.RoomInfo.GuestIndicesInUse[changedGuestindex];
                if (changedGuestInfo != null)
                {
                    name = changedGuestInfo.Name;
                    firstName = changedGuestInfo.FirstName;
                    reservationNumber = changedGuestInfo.ReservationNumber;
                    GuestLanguage guestlang = changedGuestInfo.Language;
                    if (guestlang == null)
                    {
                        guestlang = new GuestLanguage(ConvertToFidelioGuestLanguage(this._Property_DefaultLanguage));
                    }
                    System.Globalization.CultureInfo guestcult = guestlang.GetLanguage();
                    language = guestcult.ToString();
                    location = changedGuestInfo.location;
                    arrivalDate = changedGuestInfo.ArrivalDate;
                    departureDate = changedGuestInfo.DepartureDate;
                    UpdateRoomAtLeastOneGuestCheckedIn();
                }
            }

            if (changedGuestindex >= 0 && changedGuestindex <= room.MaxGuestsInRoom)
            {
                sp = this.SharedProperties.GetSharedPropertyByInternalName(
                    HelperFunctions.GetGuestSpecificSpNameFromChannelName(room.Name, changedGuestindex, "SpSuffixGuestName"));
                if (sp != null)
                {
                    sp.SendValue(new DataPointStringExtendedValue(name));
                }

                sp = this.SharedProperties.GetSharedPropertyByInternalName(
                   HelperFunctions.GetGuestSpecificSpNameFromChannelName(room.Name, changedGuestindex, "SpSuffixGuestFirstName"));
                if (sp != null)
                {
                    sp.SendValue(new DataPointStringExtendedValue(firstName));
                }

                sp = this.SharedProperties.GetSharedPropertyByInternalName(
                    HelperFunctions.GetGuestSpecificSpNameFromChannelName(room.Name, changedGuestindex, "SpSuffixGuestLanguage"));
                if (sp != null)
                {
                    sp.SendValue(new DataPointStringExtendedValue(language));
                }

                sp = this.SharedProperties.GetSharedPropertyByInternalName(
                    HelperFunctions.GetGuestSpecificSpNameFromChannelName(room.Name, changedGuestindex, "SpSuffixGuestLocatorRetriveAnswer"));
                if (sp != null)
                {
                    sp.SendValue(new DataPointStringExtendedValue(location));
                }

                sp = this.SharedProperties.GetSharedPropertyByInternalName(
                    HelperFunctions.GetGuestSpecificSpNameFromChannelName(room.Name, changedGuestindex, "SpSuffixGuestReservationNumber"));
                if (sp != null)
                {
                    // -1 is the empty-slot value and is sent as null.
                    if (reservationNumber >= 0)
                    {
                        sp.SendValue(new DataPoint4OctetSignedValue(reservationNumber));
                    }
                    else
                    {
                        sp.SendValue(null);
                    }
                }

                sp = this.SharedProperties.GetSharedPropertyByInternalName(
                    HelperFunctions.GetGuestSpecificSpNameFromChannelName(room.Name, changedGuestindex, "SpSuffixGuestArrivalDate"));
                if (sp != null)
                {
                    if (departureDate != DateTime.MinValue)
                    {
                        sp.SendValue(new DataPointDateValue(arrivalDate));
                    }
                    else
                    {
                        sp.SendValue(null);
                    }
                }

                sp = this.SharedProperties.GetSharedPropertyByInternalName(
                    HelperFunctions.GetGuestSpecificSpNameFromChannelName(room.Name, changedGuestindex, "SpSuffixGuestDepartureDate"));
                if (sp != null)
                {
                    if (departureDate != DateTime.MinValue)
                    {
                        sp.SendValue(new DataPointDateValue(departureDate));
                    }
                    else
                    {
                        sp.SendValue(null);
                    }
                }
            }
            else
            {
                PrintMessageToDebugSp("UpdateGuestInfo(): No SP for Guest Index " + changedGuestindex.ToString() + " in room " + room.Name, traceError: true);
            }
        }

        /// <summary>
        /// Saves driver settings to RuntimeValues
        /// </summary>
        private void RuntimeValuesStore()
        {
            // Only SendAtStartup is stored; RuntimeValuesLoad reads the same key back.
            SetRTValue("SendAtStartup", this._SendAtStartup);

        }

        /// <summary>
        /// Loads driver settings from RuntimeValues
        /// </summary>
        private void RuntimeValuesLoad()
        {
            // A missing value leaves the current flag unchanged.
            var tempValue = GetRTValue("SendAtStartup");

            if (tempValue != null)
            {
                this._SendAtStartup = Convert.ToBoolean(tempValue);
            }
        }

        private string ConvertToFidelioGuestLanguage(Languages language)
        {
            // Maps the configured language to the code string GuestLanguage is built from; any
            // unmapped language gets the same code as EnglishUk.
            switch (language)
            {
                case Languages.EnglishUk:
                    return "EA";
                case Languages.French:
                    return "FR";
                case Languages.German:
                    return "GE";
                case Languages.Italian:
                    return "IT";
                case Languages.Japanese:
                    return "JA";
                case Languages.Spanish:
                    return "SP";
                default:
                    return "EA";
            }
        }

        private void UpdateRoomInfo(FidelioChannel room)
        {
            // Publishes room-level state that changed since the last call and stores it in the
            // database, returning at once during a resync. A room without guests has DND forced
            // off. For class of service, the SP of the previous class gets its Off value and that
            // of the new class its On value: Local to Barred sends LocalOffValue to the Local SP
            // and BarredOnValue to the Barred SP.
            if (this._databaseSyncInProgress)
            {
                return;
            }
            SharedProperty sp;
            bool needsUpdate = false;

            if (room.RoomInfo.Guests.Count == 0) // no guests at all. reset DND...
            {
                needsUpdate = true;
            }
            bool needsRoomDndDbUpdate = false;
            if (needsUpdate)
            {
                room.RoomInfo.doNotDisturb = false; // no guests -> no DND
            }
            // LastDnd starts null, so the first call always sends DND and writes it to the
            // database.
            if (room.LastDnd == null || room.LastDnd != room.RoomInfo.doNotDisturb)
            {
                needsRoomDndDbUpdate = true;
                room.LastDnd = room.RoomInfo.doNotDisturb;
                sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(room.Name, "SpSuffixRoomMaidStatusDoNotDisturb"));
                if (sp != null)
                {
                    sp.SendValue(new DataPointBooleanValue(room.RoomInfo.doNotDisturb));
                }
            }
            bool needUpdateClassOfService = false;
            if (room.LastCos != room.RoomInfo.ClassOfService)
            {
                needUpdateClassOfService = true;
                SharedProperty spB = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(room.Name, "SpSuffixClassOfServiceBarred"));
                SharedProperty spL = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(room.Name, "SpSuffixClassOfServiceLocal"));
                SharedProperty spN = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(room.Name, "SpSuffixClassOfServiceNational"));
                SharedProperty spNR = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(room.Name, "SpSuffixClassOfServiceNoRestrictions"));

                switch (room.LastCos)
                {
                    case ClassOfService.Barred:
                        spB.SendValue(this._Property_Cos_Types.BarredOffValue.DataPointValue);
                        break;
                    case ClassOfService.Local:
                        spL.SendValue(this._Property_Cos_Types.LocalOffValue.DataPointValue);
                        break;
                    case ClassOfService.Nationwide:
                        spN.SendValue(this._Property_Cos_Types.NationalOffValue.DataPointValue);
                        break;
                    case ClassOfService.NoRestrictions:
                        spNR.SendValue(this._Property_Cos_Types.NoRestrictionsOffValue.DataPointValue);
                        break;
                }

                switch (room.RoomInfo.ClassOfService)
                {
                    case ClassOfService.Barred:
                        spB.SendValue(this._Property_Cos_Types.BarredOnValue.DataPointValue);
                        break;
                    case ClassOfService.Local:
                        spL.SendValue(this._Property_Cos_Types.LocalOnValue.DataPointValue);
                        break;
                    case ClassOfService.Nationwide:
                        spN.SendValue(this._Property_Cos_Types.NationalOnValue.DataPointValue);
                        break;
                    case ClassOfService.NoRestrictions:
                        spNR.SendValue(this._Property_Cos_Types.NoRestrictionsOnValue.DataPointValue);
                        break;
                }
                room.LastCos = room.RoomInfo.ClassOfService;
            }
            // Database writes follow the SP updates and happen only for values that changed.
            if (needUpdateClassOfService)
            {
                this._DB.SetRoomClassOfService(room.RoomInfo.RoomNumber, room.RoomInfo.ClassOfService);
            }
            if (needsRoomDndDbUpdate)
            {
                this._DB.SetRoomDoNotDisturb(room.RoomInfo.RoomNumber, room.RoomInfo.doNotDisturb);
            }
        }

        /// <summary>
        /// Send all necessary Initiation and Subscription records to Fidelio Server.
        /// </summary>
        private void InitLinkAndRecords()
        {
            // Answers a received LS: first LD with date, time, version and IF, then one LR for
            // each of nine record types, each with an FL string of concatenated two-letter field
            // IDs, and last LA with date and time. The listed IDs must stay in step with the
            // fields the processing methods switch on, such as RN, G#, GN, GF, GL, GA, GD and GS
            // for GI.
            Record rec = new Record();
            rec.recordID = "LD";
            List<Field> fieldsForRecord = new List<Field>();
            fieldsForRecord.Add(new Field("DA", System.DateTime.Now.ToString("yyMMdd")));
            fieldsForRecord.Add(new Field("TI", System.DateTime.Now.ToString("HHmmss")));
            fieldsForRecord.Add(new Field("V#", "2.1"));      // compatible with version 2.1
            fieldsForRecord.Add(new Field("IF", "MS"));
            rec.fields = fieldsForRecord;
            SendRecord(rec);
            fieldsForRecord = new List<Field>();
            fieldsForRecord.Add(new Field("RI", "GI"));    // GuestCheckIn
            fieldsForRecord.Add(new Field("FL", "RNG#GNGFGLGAGDGSSF"));    // depends on configuration of Interface
            SendRecord(new Record("LR", fieldsForRecord));
            fieldsForRecord = new List<Field>();
            fieldsForRecord.Add(new Field("RI", "GC"));    // GuestDataChange
            fieldsForRecord.Add(new Field("FL", "RNG#GNGFGLGAGDGSRO"));    // depends on configuration of Interface
            SendRecord(new Record("LR", fieldsForRecord));
            fieldsForRecord = new List<Field>();
            fieldsForRecord.Add(new Field("RI", "GO"));    // GuestCheckOut
            fieldsForRecord.Add(new Field("FL", "RNG#GSSF"));    // depends on configuration of Interface
            SendRecord(new Record("LR", fieldsForRecord));
            fieldsForRecord = new List<Field>();
            fieldsForRecord.Add(new Field("RI", "RE"));    // RoomEquipment
            fieldsForRecord.Add(new Field("FL", "RNCSRSIDDN"));    // depends on configuration of Interface
            SendRecord(new Record("LR", fieldsForRecord));
            // Activate Locator Retrieve for room PMS
            fieldsForRecord = new List<Field>();
            fieldsForRecord.Add(new Field("RI", "LP"));   // LocatorRetrieve
            fieldsForRecord.Add(new Field("FL", "G#ASCTLT"));          // depends on configuration of Interface
            SendRecord(new Record("LR", fieldsForRecord));
            // ... and for PMS guest
            fieldsForRecord = new List<Field>();
            fieldsForRecord.Add(new Field("RI", "LO"));   // LocatorOn
            fieldsForRecord.Add(new Field("FL", "G#CTLTTI"));          // depends on configuration of Interface
            SendRecord(new Record("LR", fieldsForRecord));
            fieldsForRecord = new List<Field>();
            fieldsForRecord.Add(new Field("RI", "LF"));   // LocatorOff
            fieldsForRecord.Add(new Field("FL", "G#"));          // depends on configuration of Interface
            SendRecord(new Record("LR", fieldsForRecord));
            fieldsForRecord = new List<Field>();
            fieldsForRecord.Add(new Field("RI", "XL"));   // GuestMessage
            fieldsForRecord.Add(new Field("FL", "RNG#MIMTDATI"));          // depends on configuration of Interface
            SendRecord(new Record("LR", fieldsForRecord));
            fieldsForRecord = new List<Field>();
            fieldsForRecord.Add(new Field("RI", "XD")); // GuestMessageDelete
            fieldsForRecord.Add(new Field("FL", "RNG#MI"));          // depends on configuration of Interface
            SendRecord(new Record("LR", fieldsForRecord));

            // Date and time are taken once so the DA and TI of the LA record come from the same
            // moment.
            string date = System.DateTime.Now.ToString("yyMMdd");
            string time = System.DateTime.Now.ToString("HHmmss");
            fieldsForRecord = new List<Field>();        // Link alive
            fieldsForRecord.Add(new Field("DA", date));                        
            fieldsForRecord.Add(new Field("TI", time));
            SendRecord(new Record("LA", fieldsForRecord));
        }

        /// <summary>
        /// Send Database Resync request to the PMS interface when possible. Note: The interface will not process other records until
        /// the database resync is processed.  Hence the records in the outgoung and incoming queues are processed after the resync is 
        /// complete.
        /// </summary>
        private void RequestDatabasResync()
        {
            // Sends DR with the current date and time only while _linkAlive is false. The replies
            // then run through ProcessRecord: DS sets the resync flag, and DE clears it and
            // flushes both queues.
            if (_linkAlive == false)
            {
                List <Field> fieldsForRecord = new List<Field>();
                string date = System.DateTime.Now.ToString("yyMMdd");
                string time = System.DateTime.Now.ToString("HHmmss");
                fieldsForRecord.Add(new Field("DA", date));
                fieldsForRecord.Add(new Field("TI", time));
                SendRecord(new Record("DR", fieldsForRecord));
            }
        }

        /// <summary>
        /// Send informational records to the Interface when a database resync is not in progress, otherwise
        /// an information records is queued.  The queued records are sent after the database resync
        /// is complete.
        /// </summary>
        /// <param name="record"></param>
        private void SendRecord(Record record)
        {
            // While a resync runs the record is queued and sent after DE in queue order; otherwise
            // it goes straight to the client. Send errors, including a client already dropped by
            // CleanUp, are caught and logged, so callers never see an exception.
            if (this._databaseSyncInProgress == false)
            {
                try
                {
                    this._fiasClient.SendRecord(record);
                }
                catch (Exception e)
                {
                    PrintMessageToDebugSp(@"SendRecord() Exception sending record: " + e.Message, traceError: true);
                }
            }
            else
            {
                this._queuedRecordsToSend.Enqueue(record);
            }
        }




        /// <summary>
        /// Gets the license value for this component type
        /// </summary>
        /// <returns>the license value</returns>
        public override int GetComponentLicenseValue()
        {
            return 3000;
        }

        /// <summary>
        /// An indication of a component being a connection
        /// </summary>
        /// <returns>true when connection</returns>
        public override bool IsConnection()
        {
            return true;
        }

    }
}
