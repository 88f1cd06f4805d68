/*
 * Connects a Salto_Wrapper to the component's configured connection and turns its events into
 * shared-property outputs, history rows and CSV exports. InitStaticProperties registers the
 * configuration properties and the fixed inputs and outputs, and InitDynamicProperties adds a set
 * of outputs and export inputs for each enterable entity. After load, the runtime values for
 * LastEventId and the user list are restored. Once all components are on, InitSalto builds the
 * door map, creates the wrapper, subscribes to it, initializes it from LastEventId, starts a
 * cyclic user sync and loads the user cache. _Salto_OnEvent fills missing names from that cache,
 * publishes each event and writes it to the history store that the export handlers later read.
 * Driver on/off requests are queued on _DriverTask so that InitSalto and CleanUp never overlap,
 * and CleanUp releases the wrapper and the timer.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Timers;
using System.Windows.Forms;
using Sydefen.Communication;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.ComponentUtils.Salto;
using SaltoDBUserListReadResponse = Sydefen.ComponentUtils.Salto.SaltoDBUserListReadResponse;
using GetInfoResponse = Sydefen.ComponentUtils.Salto.GetInfoResponse;
using Sydefen.Definitions;
using Sydefen.Definitions.Components;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.DeviceDefinition;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.Name;
using Sydefen.Definitions.Paths;
using Sydefen.Definitions.Salto;
using Sydefen.Driver;
using Sydefen.Layer.Communication.Definitions;
using Sydefen.Modules.Math;
using Sydefen.Utils.Conversion;
using Sydefen.Utils.Database;
using Sydefen.Utils.Database.Salto;
using Sydefen.Utils.Driver;
using Sydefen.Utils.TimeTools;
using Microsoft.Win32;

namespace Sydefen.ComponentProvider.Components.Salto
{ 
    /// <summary>
    /// Through IDataStoreAccess, the history store _DB gets its database, and _Salto_OnEvent and
    /// ExportLog read and write that store.
    /// </summary>
    public class SaltoComponent : SydefenComponent, IDataStoreAccess
    {

        #region Properties

        /// <summary>
        /// Configured entity list, stored in the component's value table under "Entities". Its
        /// entries drive the per-entity shared properties and, through FillChannelMap, the routing
        /// of events by DoorID.
        /// </summary>
        public SaltoEntityList _Property_Entities
        {
            get { return (SaltoEntityList)GetValue("Entities"); }
            set { SetValue("Entities", value); }
        }

        /// <summary>
        /// Read only in InitSalto, where it is multiplied by 3600 to give the timer interval. A
        /// value of 0 or less disables the cyclic user sync, and a change takes effect at the next
        /// InitSalto.
        /// </summary>
        public Int32 _Property_CyclicUserReadInterval
        {
            get { return (Int32)GetValue("CyclicUserReadInterval"); }
            set { SetValue("CyclicUserReadInterval", value); }
        }

        /// <summary>
        /// Persisted start-up setting that SendValuesAfterAllComponentsAreTurnedOn copies into
        /// _DriverActivated. Runtime toggles through SpDriverOnOff change only _DriverActivated and
        /// never write back here.
        /// </summary>
        public bool _Property_DriverOnOff
        {
            get { return (bool)GetValue("DriverOnOff"); }
            set { SetValue("DriverOnOff", value); }
        }

        /// <summary>
        /// Passed to the Salto_Wrapper constructor in InitSalto and mirrored into
        /// _Property_Entities._Connection wherever it changes, so a new value reaches the running
        /// wrapper only after re-initialization.
        /// </summary>
        public ConnectionConfig _Property_Connection
        {
            get { return (ConnectionConfig)GetValue("Connection"); }
            set { SetValue("Connection", value); }
        }

        #endregion /# Properties #/

        #region Datastore

        /// <summary>
        /// Makes the store name unique per component instance by appending AutoIncrementID, so a
        /// component with ID 7 gets "SaltoDB7".
        /// </summary>
        public string GetDataStoreIdentifier()
        {
            return "SaltoDB" + this.AutoIncrementID.ToString();
        }

        /// <summary>
        /// _DB must be initialized here before _Salto_OnEvent adds history rows or ExportLog reads
        /// them. It is keyed by the same AutoIncrementID that GetDataStoreIdentifier uses.
        /// </summary>
        public void ConnectToDataStore(IDatabaseAccess acc)
        {
            _DB.Initialize(AutoIncrementID.ToString(), acc);
        }

        public void DisconnectFromDataStore()
        {
            _DB.Uninitialize();
        }

        #endregion

        #region Static and Dynamic Properties & SharedProperties

        /// <summary>
        /// Registers the four configuration properties with their defaults: an empty connection and
        /// entity list, an interval of 1 and the driver off. It also creates the fixed shared
        /// properties, whose input handlers run whenever a value is written to them.
        /// </summary>
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();

            base.AddProperty("Connection", typeof(ConnectionConfig), 0,
                new ConnectionConfig());

            base.AddProperty("Entities", typeof(SaltoEntityList), 0, new SaltoEntityList());
            
            base.AddProperty("CyclicUserReadInterval", typeof(Int32), 0, 1);
            
            base.AddProperty("DriverOnOff", typeof(bool), 0, false);

            // A single shared property serves both ways. It accepts bool or DataPointBooleanValue
            // input through SPHandler_DriverOnOff and reports the current state when
            // SendValuesAfterAllComponentsAreTurnedOn calls SendValue on it.
            _spInOutDriverOnOff = base.SharedProperties.AddSharedProperty(GetID, "SpDriverOnOff", typeof(DataPointBooleanValue), new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_DriverOnOff, null);
            _spOutDebug = base.SharedProperties.AddSharedProperty(GetID, "Debug", typeof(string), null);
            _spOutEvents = base.SharedProperties.AddSharedProperty(GetID, "Events", typeof(string), null);
            _spInVerbose = base.SharedProperties.AddSharedProperty(GetID, "DebugVerbose", new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_DebugVerbose, null);
            // The three export inputs write CSV files under GetLogFilePath: all rows, rows for one
            // key, or rows for one user, each taking its filter from the written value.
            _spInExportAccessLogAll = base.SharedProperties.AddSharedProperty(GetID, "ExportLogAll", new Type[] { typeof(object) }, SPHandler_ExportLogAll, null);
            _spInExportAccessLogAllForCardUniqueId = base.SharedProperties.AddSharedProperty(GetID, "ExportLogAllForKey", new Type[] { typeof(string) }, SPHandler_ExportLogAllForKey, null);
            _spInExportAccessLogAllForInternalUserId = base.SharedProperties.AddSharedProperty(GetID, "ExportLogAllForUser", new Type[] { typeof(string) }, SPHandler_ExportLogAllForUser, null);
            _spInUserSync = base.SharedProperties.AddSharedProperty(GetID, "UserSync", new Type[] { typeof(object) }, SPHandler_SyncUser, null);

            // The LastEvent# outputs carry the latest published event for any mapped entity.
            // _Salto_OnEvent writes each one right after the matching per-entity output.
            _spOutEventTimestamp = base.SharedProperties.AddSharedProperty(GetID, "LastEvent#Timestamp", typeof(string), null);
            _spOutEventOperationCode = base.SharedProperties.AddSharedProperty(GetID, "LastEvent#OperationCode", typeof(string), null);
            _spOutEventOperationDescription = base.SharedProperties.AddSharedProperty(GetID, "LastEvent#OperationDescription", typeof(string), null);
            _spOutEventIsExit = base.SharedProperties.AddSharedProperty(GetID, "LastEvent#IsExit", typeof(string), null);
            _spOutEventSubjectType = base.SharedProperties.AddSharedProperty(GetID, "LastEvent#SubjectType", typeof(string), null);
            _spOutEventSubjectId = base.SharedProperties.AddSharedProperty(GetID, "LastEvent#SubjectId", typeof(string), null);
            _spOutEventUser = base.SharedProperties.AddSharedProperty(GetID, "LastEvent#User", typeof(string), null);
            _spOutEventDoor = base.SharedProperties.AddSharedProperty(GetID, "LastEvent#LastEventDoor", typeof(string), null);
            _spOutEventDoorId = base.SharedProperties.AddSharedProperty(GetID, "LastEvent#LastEventDoorId", typeof(string), null);
            // These three internal names start with "LastEventUsedKey#" rather than "LastEvent#",
            // so any lookup by name must use exactly these strings.
            _spOutEventUsedKey = base.SharedProperties.AddSharedProperty(GetID, "LastEventUsedKey#LastEventDoorId", typeof(string), null);
            _spOutEventAccepted = base.SharedProperties.AddSharedProperty(GetID, "LastEventUsedKey#LastEventAccepted", typeof(Boolean), null);
            _spOutEventRejected = base.SharedProperties.AddSharedProperty(GetID, "LastEventUsedKey#LastEventRejected", typeof(bool), null);
            
            // The entity list keeps its own reference to the connection config. The same
            // assignment is repeated in AfterLoad, TriggerConnection and TriggerEntitiesChanged so
            // the list follows the current connection.
            this._Property_Entities._Connection = this._Property_Connection;
        }

        #region IN/OUT
        /// <summary>
        /// Sets Verbose, which decides whether PrintMessageToDebugSp shows messages flagged
        /// verboseOnly, such as connection events. Input that is not a boolean is ignored.
        /// </summary>
        private void SPHandler_DebugVerbose(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                Verbose = SydefenValueConverter.ConvertToBooleanDotNetType(value);
            }
        }

        /// <summary>
        /// Any written value starts an immediate user sync on the caller's thread. SyncUsers does
        /// nothing while _Salto is null, for example when the driver is off or its init failed.
        /// </summary>
        private void SPHandler_SyncUser(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            SyncUsers();
        }
        #endregion


        /// <summary>
        /// Takes the persisted on/off setting as the starting state. If it is on, InitSalto runs on
        /// a background task so that connecting does not hold up component start-up, and the state
        /// is then reported on SpDriverOnOff.
        /// </summary>
        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            base.SendValuesAfterAllComponentsAreTurnedOn();

            this._DriverActivated = this._Property_DriverOnOff;

            if (_DriverActivated)
            {
                System.Threading.Tasks.Task.Factory.StartNew(() => { InitSalto(); });
            }
            _spInOutDriverOnOff.SendValue(new DataPointBooleanValue(_DriverActivated));
        }

        /// <summary>
        /// Builds display names for the per-entity shared properties. The known suffix is cut off
        /// at its last occurrence and replaced with the PDRes text for "Salto." plus that suffix,
        /// so "XSpSuffixEventUser" becomes "X" followed by the text for Salto.SpSuffixEventUser.
        /// Names that match no suffix leave spinf.DisplayName as it was.
        /// </summary>
        public override void GetAdditionalInfo(string spName, Sydefen.Definitions.Info.SharedPropertyInfo spinf)
        {
            // A null or empty name or a null info object cannot be translated, so the method
            // returns without touching anything.
            if (string.IsNullOrEmpty(spName) || spinf == null)
                return;

            var sp = this.SharedProperties.GetSharedPropertyByInternalName(spName);
            string resText;
            if (spName.EndsWith("SpSuffixEventAccepted"))
            {
                resText = PDRes.GetString("Salto.SpSuffixEventAccepted");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("SpSuffixEventAccepted")) + resText;
            }
            else if (spName.EndsWith("SpSuffixEventDebug"))
            {
                resText = PDRes.GetString("Salto.SpSuffixEventDebug");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("SpSuffixEventDebug")) + resText;
            }
            else if (spName.EndsWith("SpSuffixEventId"))
            {
                resText = PDRes.GetString("Salto.SpSuffixEventId");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("SpSuffixEventId")) + resText;
            }
            else if (spName.EndsWith("SpSuffixEventIsExit"))
            {
                resText = PDRes.GetString("Salto.SpSuffixEventIsExit");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("SpSuffixEventIsExit")) + resText;
            }
            else if (spName.EndsWith("SpSuffixEventOperationCode"))
            {
                resText = PDRes.GetString("Salto.SpSuffixEventOperationCode");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("SpSuffixEventOperationCode")) + resText;
            }
            else if (spName.EndsWith("SpSuffixEventOperationDescription"))
            {
                resText = PDRes.GetString("Salto.SpSuffixEventOperationDescription");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("SpSuffixEventOperationDescription")) + resText;
            }
            else if (spName.EndsWith("SpSuffixEventRejected"))
            {
                resText = PDRes.GetString("Salto.SpSuffixEventRejected");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("SpSuffixEventRejected")) + resText;
            }
            else if (spName.EndsWith("SpSuffixEventSubjectId"))
            {
                resText = PDRes.GetString("Salto.SpSuffixEventSubjectId");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("SpSuffixEventSubjectId")) + resText;
            }
            else if (spName.EndsWith("SpSuffixEventSubjectType"))
            {
                resText = PDRes.GetString("Salto.SpSuffixEventSubjectType");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("SpSuffixEventSubjectType")) + resText;
            }
            else if (spName.EndsWith("SpSuffixTimestamp"))
            {
                resText = PDRes.GetString("Salto.SpSuffixEventTimestamp");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("SpSuffixTimestamp")) + resText;
            }
            else if (spName.EndsWith("SpSuffixEventUsedKey"))
            {
                resText = PDRes.GetString("Salto.SpSuffixEventUsedKey");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("SpSuffixEventUsedKey")) + resText;
            }
            else if (spName.EndsWith("SpSuffixEventUser"))
            {
                resText = PDRes.GetString("Salto.SpSuffixEventUser");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("SpSuffixEventUser")) + resText;
            }
            else if (spName.EndsWith("SpSuffixEntityExportAccessDataForUser"))
            {
                resText = PDRes.GetString("Salto.SpSuffixEntityExportAccessDataForUser");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("SpSuffixEntityExportAccessDataForUser")) + resText;
            }
            else if (spName.EndsWith("SpSuffixEntityExportAllAccessData"))
            {
                resText = PDRes.GetString("Salto.SpSuffixEntityExportAllAccessData");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("SpSuffixEntityExportAllAccessData")) + resText;
            }
            else if (spName.EndsWith("SpSuffixEntityExportAccessDataForKey"))
            {
                resText = PDRes.GetString("Salto.SpSuffixEntityExportAccessDataForKey");
                spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("SpSuffixEntityExportAccessDataForKey")) + resText;
            }

            // The registered shared property is renamed only when it exists and a translated name
            // was actually produced.
            if (sp != null && !string.IsNullOrEmpty(spinf.DisplayName))
                sp.DisplayName = spinf.DisplayName;
        }

        private string TranslateDynSpNameUser(string spName, string resKeySuffix)
        {
            string tmpSpName = "";
            return tmpSpName;
        }

        /// <summary>
        /// Keeps everything up to and including the last '#', then adds the optional translated
        /// midfix followed by '#', and then the translated suffix. For example, "A#B#C" with midfix
        /// m becomes "A#B#" + text(m) + "#" + text(suffix). A name without '#' makes Substring
        /// throw, and the original name is then returned.
        /// </summary>
        private static string TranslateDynSpName(string spName, string resKeyMidFix, string resKeySuffix)
        {
            string tmpSpName;
            try
            {
                int idx = spName.LastIndexOf("#", StringComparison.Ordinal);
                tmpSpName = spName.Substring(0, idx) + "#";
                if (!string.IsNullOrEmpty(resKeyMidFix))
                {
                    tmpSpName += PDRes.GetString(resKeyMidFix) + "#";
                }
                tmpSpName += PDRes.GetString(resKeySuffix);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                tmpSpName = spName;
            }
            return tmpSpName;
        }
        #endregion



        #region Shutdown
        /// <summary>
        /// Cleanup runs on a background task, so base.SimulationOff proceeds without waiting for
        /// the wrapper to close.
        /// </summary>
        public override void SimulationOff()
        {
            System.Threading.Tasks.Task.Factory.StartNew(() => { CleanUp(true); });
            base.SimulationOff();
        }


        /// <summary>
        /// Undoes what InitSalto set up: the user-sync timer, the wrapper and its event handlers.
        /// Each step checks for null, so it also runs when the driver never started. The flags only
        /// control the closing debug message.
        /// </summary>
        private void CleanUp(bool completeShutdown=true, bool print = true)
        {
            if (_cyclicUserSyncTimerProvider != null)
            {
                _cyclicUserSyncTimerProvider.UnregisterRegisterTimer(_cyclicUserSyncTimerGuid);
            }
            
            if (_Salto != null)
            {
                // The wrapper is closed, its handlers are removed and the field is cleared, so the
                // next InitSalto builds and subscribes a new instance.
                _Salto.Close();
                _Salto.OnConnection -= _Salto_OnConnection;
                _Salto.OnDebug -= _Salto_OnDebug;
                _Salto.OnEvent -= _Salto_OnEvent;
                _Salto = null;
            }

            SyncedReader.Clear();

            if (completeShutdown)
            {
                if (print)
                    PrintMessageToDebugSp("Clean up done.", false);
            }
        }
        #endregion

        #region ISYDEFEN ASYNCFUNKTIONEN SIM OFF / DISPOSE / ON / OFF / INIT

        /// <summary>
        /// Rebuilds the EntityId lookup that event routing and PatchEvent use. Only Door, Cabinet,
        /// Turnstile, Garage and ExitDevice entries are added, and the first entry wins when IDs
        /// repeat. Because it runs at the start of InitSalto, edits to the entity list reach
        /// routing only after re-init.
        /// </summary>
        private void FillChannelMap()
        {
            _entities = new Dictionary<string, SaltoEntity>();
            foreach (SaltoEntity ent in this._Property_Entities.Values)
            {
                string entType = "";
                switch (ent.Type)
                {
                    case Entities.Door:
                    case Entities.Cabinet:
                    case Entities.Turnstile:
                    case Entities.Garage:
                    case Entities.ExitDevice:
                        if (!_entities.ContainsKey(ent.EntityId))
                            _entities.Add(ent.EntityId, ent);
                        break;
                }
            }
        }
        #endregion

        #region Events
        /// <summary>
        /// Handles one batch from the wrapper, provided the Events output exists and the batch has
        /// events. Each event is patched, summarized to Events, published to its entity's outputs
        /// when its DoorID is mapped, and stored in the history store whether mapped or not. Only
        /// polled events, not streamed ones, advance LastEventId.
        /// </summary>
        private void _Salto_OnEvent(EventReceivedEventArgs Args)
        {
            if (_spOutEvents != null)
            {
                if (Args.events != null)
                {
                    foreach (SaltoEvent tmpEvt in Args.events)
                    {
                        string eventType;
                        if (!Args.isStreamEvent)
                        {
                            // LastEventId becomes the highest polled ID seen. With a null EventID
                            // the lifted comparison is false, so that event leaves LastEventId
                            // unchanged.
                            if (LastEventId < tmpEvt.EventID)
                                LastEventId = tmpEvt.EventID.Value;
                        }
                        
                        // Patching comes before the summary text so that the text and all outputs
                        // carry the door name, user name and key filled in from the caches.
                        PatchEvent(tmpEvt);
                        
                        eventType = Args.isStreamEvent ? "StreamEvent" : "PollEvent";
                        // Produces text such as "PollEvent #42 <time>: Door=Main (D1),
                        // Operation==..."; the prefix tells streamed and polled events apart.
                        string infoText = $@"{eventType} #{tmpEvt.EventID} {tmpEvt.EventDateTime}: Door={tmpEvt.DoorName} ({tmpEvt.DoorID}), Operation=={tmpEvt.OperationDescription} ({tmpEvt.Operation}), SubjectType={tmpEvt.SubjectType}, SubjectID={tmpEvt.SubjectID}, User={tmpEvt.UserName}, UsedKey={tmpEvt.UsedKey}";
                        _spOutEvents.SendValue(infoText);

                        if (tmpEvt.DoorID != null && _entities.ContainsKey(tmpEvt.DoorID))
                        {
                            SaltoEntity entity = _entities[tmpEvt.DoorID];

                            // Every mapped event goes to the entity's debug output, whether or not
                            // the change check below passes.
                            SharedProperty sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetEntitySpNameFromChannelName(entity, "SpSuffixEventDebug"));
                            if (sp != null)
                            {
                                sp.SendValue(infoText);
                            }

                            // Polled events always send their ID, and the flag prevents the block
                            // below from sending it a second time.
                            bool eventIdSent = false;
                            if (!Args.isStreamEvent)
                            {
                                sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetEntitySpNameFromChannelName(entity, "SpSuffixEventId"));
                                if (sp != null)
                                    sp.SendValue(tmpEvt.EventID);
                                eventIdSent = true;
                            }
                            // The entity outputs are published when ValueChanged reports a new
                            // timestamp or a new ID, and for every streamed event. Because ||
                            // stops at the first true operand, the ID check runs only when the
                            // timestamp is reported unchanged.
                            if (entity.ValueChanged("SpSuffixTimestamp", tmpEvt.EventDateTime) ||
                                entity.ValueChanged("SpSuffixEventId", tmpEvt.EventID) || Args.isStreamEvent)
                            {
                                if (!eventIdSent)
                                {
                                    sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetEntitySpNameFromChannelName(entity, "SpSuffixEventId"));
                                    if (sp != null)
                                        sp.SendValue(tmpEvt.EventID);
                                }

                                sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetEntitySpNameFromChannelName(entity, "SpSuffixTimestamp"));
                                if (sp != null)
                                    sp.SendValue(tmpEvt.EventDateTime);
                                // Each per-entity output below is followed by the matching global
                                // LastEvent# output, so both show the same event.
                                _spOutEventTimestamp.SendValue(tmpEvt.EventDateTime);

                                sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetEntitySpNameFromChannelName(entity, "SpSuffixEventOperationCode"));
                                if (sp != null)
                                    sp.SendValue(tmpEvt.Operation);
                                _spOutEventOperationCode.SendValue(tmpEvt.Operation);

                                sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetEntitySpNameFromChannelName(entity, "SpSuffixEventOperationDescription"));
                                if (sp != null)
                                    sp.SendValue(tmpEvt.OperationDescription);
                                _spOutEventOperationDescription.SendValue(tmpEvt.OperationDescription);

                                sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetEntitySpNameFromChannelName(entity, "SpSuffixEventIsExit"));
                                if (sp != null)
                                    sp.SendValue(tmpEvt.IsExit);
                                _spOutEventIsExit.SendValue(tmpEvt.IsExit);

                                sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetEntitySpNameFromChannelName(entity, "SpSuffixEventSubjectType"));
                                if (sp != null)
                                    sp.SendValue(tmpEvt.SubjectType);
                                _spOutEventSubjectType.SendValue(tmpEvt.SubjectType);

                                sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetEntitySpNameFromChannelName(entity, "SpSuffixEventSubjectId"));
                                if (sp != null)
                                    sp.SendValue(tmpEvt.SubjectID);
                                _spOutEventSubjectId.SendValue(tmpEvt.SubjectID);

                                sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetEntitySpNameFromChannelName(entity, "SpSuffixEventUser"));
                                if (sp != null)
                                    sp.SendValue(tmpEvt.UserName);
                                _spOutEventUser.SendValue(tmpEvt.UserName);

                                sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetEntitySpNameFromChannelName(entity, "SpSuffixEventUsedKey"));
                                if (sp != null)
                                    sp.SendValue(tmpEvt.UsedKey);
                                _spOutEventUsedKey.SendValue(tmpEvt.UsedKey);

                                // Accepted is nullable. Comparing with true and with false means a
                                // null Accepted sends false to both the Accepted and the Rejected
                                // outputs.
                                sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetEntitySpNameFromChannelName(entity, "SpSuffixEventAccepted"));
                                if (sp != null)
                                    sp.SendValue(tmpEvt.Accepted == true);
                                _spOutEventAccepted.SendValue(tmpEvt.Accepted == true);

                                sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetEntitySpNameFromChannelName(entity, "SpSuffixEventRejected"));
                                if (sp != null)
                                    sp.SendValue(tmpEvt.Accepted == false);
                                _spOutEventRejected.SendValue(tmpEvt.Accepted == false);

                                // Door name and ID have no per-entity outputs, only these global
                                // ones.
                                _spOutEventDoor.SendValue(tmpEvt.DoorName);
                                _spOutEventDoorId.SendValue(tmpEvt.DoorID);
                            }
                        }

                        // The history row is written after patching, so exports see the filled-in
                        // door, user and key values.
                        _DB.AddNewHistoryEntry(tmpEvt.EventID, tmpEvt.EventDateTime, tmpEvt.Operation, tmpEvt.OperationDescription,
                                               tmpEvt.IsExit, tmpEvt.DoorName, tmpEvt.SubjectType, tmpEvt.SubjectID,
                                               tmpEvt.UserName, tmpEvt.UsedKey, tmpEvt.Accepted);
                    }

                    // Saving LastEventId once per polled batch lets RuntimeValues_Load restore it,
                    // and InitSalto passes it to _Salto.Init.
                    if (!Args.isStreamEvent)
                    {
                        SetRTValue("LastEventId", LastEventId);
                    }
                }
            }
        }

        /// <summary>
        /// Fills in only the fields the event left empty. DoorName comes from the entity map,
        /// UserName from the cached user's first and last names joined by a space ("Ann" and "Lee"
        /// give "Ann Lee", a last name alone gives "Lee"), and UsedKey from the cached
        /// CurrentROMCode. Before the first SyncUsers the user cache is empty, so user fields stay
        /// empty.
        /// </summary>
        private void PatchEvent(SaltoEvent evt)
        {
            if (string.IsNullOrEmpty(evt.DoorName) && !string.IsNullOrEmpty(evt.DoorID))
            {
                if (_entities.ContainsKey(evt.DoorID))
                {
                    evt.DoorName = _entities[evt.DoorID].Name;
                }
            }
            if (string.IsNullOrEmpty(evt.UserName))
            {
                if (SaltoUsersByUserId.ContainsKey(evt.SubjectID))
                {
                    string un = "";
                    if (!string.IsNullOrEmpty(SaltoUsersByUserId[evt.SubjectID].FirstName))
                    {
                        un = SaltoUsersByUserId[evt.SubjectID].FirstName;
                    }

                    if (!string.IsNullOrEmpty(SaltoUsersByUserId[evt.SubjectID].LastName))
                    {
                        if (!string.IsNullOrEmpty(un)) un += " ";
                        un += SaltoUsersByUserId[evt.SubjectID].LastName;
                    }

                    evt.UserName = un;
                }
            }

            if (string.IsNullOrEmpty(evt.UsedKey))
            {
                if (SaltoUsersByUserId.ContainsKey(evt.SubjectID))
                {
                    evt.UsedKey = SaltoUsersByUserId[evt.SubjectID].CurrentROMCode;
                }
            }
        }
        #endregion


        /// <summary>
        /// For each entity whose IsEnterableObjectType is true, registers twelve outputs typed to
        /// match the values _Salto_OnEvent sends, plus three export inputs. All names come from
        /// GetEntitySpNameFromChannelName, the same helper that event routing and GetEntityChannel
        /// use, so lookups by name find these properties.
        /// </summary>
        public override void InitDynamicProperties()
        {
            base.InitDynamicProperties();

            foreach (SaltoEntity ent in this._Property_Entities.Values)
            {
                if (ent.IsEnterableObjectType())
                {
                    base.SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetEntitySpNameFromChannelName(ent, "SpSuffixEventDebug"), typeof(string), null);
                    base.SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetEntitySpNameFromChannelName(ent, "SpSuffixEventId"), typeof(Int64), null);
                    base.SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetEntitySpNameFromChannelName(ent, "SpSuffixTimestamp"), typeof(DateTime), null);
                    base.SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetEntitySpNameFromChannelName(ent, "SpSuffixEventOperationCode"), typeof(Int32), null);
                    base.SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetEntitySpNameFromChannelName(ent, "SpSuffixEventOperationDescription"), typeof(string), null);
                    base.SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetEntitySpNameFromChannelName(ent, "SpSuffixEventIsExit"), typeof(bool), null);
                    base.SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetEntitySpNameFromChannelName(ent, "SpSuffixEventSubjectType"), typeof(byte), null);
                    base.SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetEntitySpNameFromChannelName(ent, "SpSuffixEventSubjectId"), typeof(string), null);
                    base.SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetEntitySpNameFromChannelName(ent, "SpSuffixEventUser"), typeof(string), null);
                    base.SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetEntitySpNameFromChannelName(ent, "SpSuffixEventUsedKey"), typeof(string), null);
                    base.SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetEntitySpNameFromChannelName(ent, "SpSuffixEventAccepted"), typeof(Boolean), null);
                    base.SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetEntitySpNameFromChannelName(ent, "SpSuffixEventRejected"), typeof(Boolean), null);

                    // The export inputs all share one handler per kind, and each handler finds its
                    // entity again from the shared property's name through GetEntityChannel.
                    base.SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetEntitySpNameFromChannelName(ent, "SpSuffixEntityExportAllAccessData"), null, new Type[] { typeof(object) }, this.SPHandler_ExportLogAllForEntity);
                    base.SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetEntitySpNameFromChannelName(ent, "SpSuffixEntityExportAccessDataForKey"), null, new Type[] { typeof(string) }, this.SPHandler_ExportLogForKeyForEntity);
                    base.SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetEntitySpNameFromChannelName(ent, "SpSuffixEntityExportAccessDataForUser"), null, new Type[] { typeof(string) }, this.SPHandler_ExportLogForUserForEntity);
                }
            }
        }
        #region Laufzeit
        /// <summary>
        /// Copies the SPID of the shared property whose internal name equals the entity's Name into
        /// that entity. It then restores LastEventId and user data and rewires the entity list to
        /// the loaded connection.
        /// </summary>
        public override void AfterLoad()
        {
            base.AfterLoad();
            foreach (SaltoEntity ent in this._Property_Entities.Values)
            {
                SharedProperty sp = this.SharedProperties.GetSharedPropertyByInternalName(ent.Name);
                if (sp != null)
                {
                    ent.SPID = sp.SPID;
                }
            }
            
            RuntimeValues_Load();
            this._Property_Entities._Connection = this._Property_Connection;
        }

        /// <summary>
        /// Cleanup is started on a background task and is not awaited before base.Dispose runs.
        /// </summary>
        public override void Dispose()
        {
            System.Threading.Tasks.Task.Factory.StartNew(() => { CleanUp(true); });
            base.Dispose();
        }

        /// <summary>
        /// Turning on does not start the driver; that happens in
        /// SendValuesAfterAllComponentsAreTurnedOn once every component is on.
        /// </summary>
        public override void TurnOn()
        {
            base.TurnOn();
        }

        /// <summary>
        /// Uses CleanUp's defaults, so the "Clean up done." message is printed once the background
        /// task finishes.
        /// </summary>
        public override void TurnOff()
        {
            System.Threading.Tasks.Task.Factory.StartNew(() => { CleanUp();});
            
            base.TurnOff();
        }
        #endregion

        #region Triggervalue
        /// <summary>
        /// The base class gets the first chance. Only names it rejects are dispatched to the
        /// handlers below, and an unknown name keeps the base result of false.
        /// </summary>
        public override bool TriggerValue(string sInternalPropertyName, Object value, ref string errorMessage)
        {
            bool ok = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);
            if (ok == false)
            {
                if (sInternalPropertyName == "Entities")
                    ok = TriggerEntitiesChanged(value, ref errorMessage);
                else if (sInternalPropertyName == "DriverOnOff")
                    ok = TriggerDriverOnOff(value, ref errorMessage);
                else if (sInternalPropertyName == "Connection")
                    ok = TriggerConnection(value, ref errorMessage);
                else if (sInternalPropertyName == "CyclicUserReadInterval")
                    ok = TriggerCyclicUserReadInterval(value, ref errorMessage);
            }
            return ok;
        }

        /// <summary>
        /// Convert.ToInt32 throws on values that cannot be converted, and that exception's message
        /// is returned to the caller. The new interval is used from the next InitSalto.
        /// </summary>
        private bool TriggerCyclicUserReadInterval(object Value, ref string ErrorMessage)
        {
            bool outcome = false;
            try
            {
                this._Property_CyclicUserReadInterval = Convert.ToInt32(Value);

                outcome = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return outcome;
        }

        /// <summary>
        /// A value that is not a ConnectionConfig fails the cast and is reported. A running wrapper
        /// keeps its old connection until re-initialized.
        /// </summary>
        private bool TriggerConnection(object Value, ref string ErrorMessage)
        {
            bool outcome = false;
            try
            {
                this._Property_Connection = (ConnectionConfig)Value;
                this._Property_Entities._Connection = this._Property_Connection;
                outcome = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return outcome;
        }

        /// <summary>
        /// Only the persisted start-up setting changes here; the running driver is started or
        /// stopped through SpDriverOnOff.
        /// </summary>
        private bool TriggerDriverOnOff(object Value, ref string ErrorMessage)
        {
            bool outcome = false;
            try
            {
                _Property_DriverOnOff = Convert.ToBoolean(Value);
                outcome = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return outcome;
        }

        /// <summary>
        /// The new list must be a SaltoEntityList. The result depends only on whether the shared
        /// properties could be trimmed to match it.
        /// </summary>
        private bool TriggerEntitiesChanged(object Value, ref string ErrorMessage)
        {
            bool outcome = false;
            try
            {
                SaltoEntityList newList = (SaltoEntityList)Value;

                outcome = SetDynamicSharedPropertiesScanner(newList);
                this._Property_Entities._Connection = this._Property_Connection;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return outcome;
        }

        /// <summary>
        /// Hands the trimmer both the new and the current entity lists, together with the three
        /// export handlers that any newly created export inputs need. It returns false only if Trim
        /// throws, and in that case the error is traced but no ErrorMessage is set.
        /// </summary>
        private bool SetDynamicSharedPropertiesScanner(SaltoEntityList newList)
        {
            bool outcome = true;
            try
            {
                SaltoEntitiesSharedPropertyCandidateListTrimmer.Trim(GetID, this.SharedProperties, this.SPHandler_ExportLogAllForEntity,
                                this.SPHandler_ExportLogForKeyForEntity, this.SPHandler_ExportLogForUserForEntity, newList, this._Property_Entities, ComponentCommunicationFacade.Singleton);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                outcome = false;
            }

            return outcome;
        }

        /// <summary>
        /// Writes UserData in the ImportUser format to the given file. A relative name is placed
        /// under GetLogFilePath, whose trailing backslash allows plain concatenation, and write
        /// errors go to the debug output.
        /// </summary>
        private void SPHandler_ExportUser(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsString(value))
            {
                string file = SydefenValueConverter.ConvertToStringDotNetType(value);
                List<string> lines = ExportUser();

                try
                {
                    if (!Path.IsPathRooted(file))
                        file = GetLogFilePath() + file;
                    File.WriteAllLines(file, lines);
                }
                catch (Exception ex)
                {
                    PrintMessageToDebugSp("Error during export of user data: " + ex.Message, true);
                }
            }
        }

        /// <summary>
        /// The file name is checked as given, relative to the process's current directory. When it
        /// exists, UserData is replaced by its contents and saved as a runtime value. When it is
        /// missing, the current data stays untouched.
        /// </summary>
        private void SPHandler_ImportUser(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsString(value))
            {
                string file = SydefenValueConverter.ConvertToStringDotNetType(value);
                if (File.Exists(file))
                {
                    UserData.Clear();
                    string[] lines = File.ReadAllLines(file);
                    ImportUser(lines);
                    RuntimeValues_Save();
                }
                else
                {
                    PrintMessageToDebugSp("Error importing file " + file + " - File not found.", true);
                }
            }
        }

        /// <summary>
        /// Exports all history rows for the entity that owns the triggering input. The entity name,
        /// with spaces turned into '-' and invalid characters into '_', becomes part of the file
        /// name; "Main Door", for example, gives "Main-Door".
        /// </summary>
        private void SPHandler_ExportLogAllForEntity(object value, DateTime timestamp, SharedProperty sharedProperty)
        {

            SaltoEntity entity = GetEntityChannel(sharedProperty.Name, "SpSuffixEntityExportAllAccessData");
            if (entity == null) return;

            string readerName = entity.Name;
            string file = GetLogFilePath() + "Salto_log_all_for_reader_" + ToFileNamePart(readerName.Replace(" ", "-")) + "_" + GetTimestampForFile() + ".csv";
            ExportLog(file, readerName);
        }


        /// <summary>
        /// Works like the all-rows export but also filters by the written key. Non-string input is
        /// ignored, and the key is also cleaned before it goes into the file name.
        /// </summary>
        private void SPHandler_ExportLogForKeyForEntity(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            SaltoEntity entity = GetEntityChannel(sharedProperty.Name, "SpSuffixEntityExportAccessDataForKey");
            if (entity == null) return;
            string readerName = entity.Name;
            string key;

            if (SydefenValueChecker.IsString(value))
            {
                key = SydefenValueConverter.ConvertToStringDotNetType(value);
                string file = GetLogFilePath() + "Salto_log_all_for_entity_" + ToFileNamePart(readerName.Replace(" ", "-")) +  "_key_" + ToFileNamePart(key) + "_" + GetTimestampForFile() + ".csv";
                ExportLog(file, readerName, key);
            }
        }

        /// <summary>
        /// Returns early on non-string input. Otherwise it passes a null key and the user to
        /// ExportLog, while the global handlers pass "" for filters they do not use.
        /// </summary>
        private void SPHandler_ExportLogForUserForEntity(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            SaltoEntity entity = GetEntityChannel(sharedProperty.Name, "SpSuffixEntityExportAccessDataForUser");
            if (entity == null) return;
            string readerName = entity.Name;
            string user;

            if (SydefenValueChecker.IsString(value))
            {
                user = SydefenValueConverter.ConvertToStringDotNetType(value);
            }
            else
                return;

            string file = GetLogFilePath() + "Salto_log_all_for_entity_" + ToFileNamePart(readerName.Replace(" ", "-")) + "_user_" + ToFileNamePart(user) + "_" + GetTimestampForFile() + ".csv";
            ExportLog(file, readerName, null, user);
        }

        /// <summary>
        /// The written value is ignored; any write exports with ExportLog's default empty filters.
        /// </summary>
        private void SPHandler_ExportLogAll(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            string file = GetLogFilePath() + "Salto_log_all_data_" +GetTimestampForFile() + ".csv";
            ExportLog(file);
        }

        /// <summary>
        /// The trailing backslash lets callers append a file name directly.
        /// </summary>
        private string GetLogFilePath()
        {
            string path = PathDef.SydefenServiceFolder + @"\SALTO\Logs\";
            return path;
        }

        /// <summary>
        /// Replaces each character that Path.GetInvalidFileNameChars lists with '_', so "a/b"
        /// becomes "a_b". Null or empty input is returned as it is, and string concatenation then
        /// treats it as empty.
        /// </summary>
        private static string ToFileNamePart(string value)
        {
            if (string.IsNullOrEmpty(value))
                return value;
            char[] invalid = Path.GetInvalidFileNameChars();
            return new string(value.Select(c => invalid.Contains(c) ? '_' : c).ToArray());
        }

        /// <summary>
        /// Rebuilds each entity's shared-property name with the given suffix and returns the first
        /// exact, case-sensitive match. If nothing matches it returns null, and the callers then do
        /// nothing.
        /// </summary>
        private SaltoEntity GetEntityChannel(string spName, string suffix)
        {
            SaltoEntity ent = null;
            foreach (SaltoEntity itm in this._Property_Entities.Values)
            {
                string readerSPNam = HelperFunctions.GetEntitySpNameFromChannelName(itm, suffix);
                if (readerSPNam.Equals(spName))
                {
                    ent = itm;
                    break;
                }
            }
            return ent;
        }

        /// <summary>
        /// Only string input triggers an export, with an empty entity name and the given key.
        /// </summary>
        private void SPHandler_ExportLogAllForKey(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            string key = "";
            if (SydefenValueChecker.IsString(value))
            {
                key = SydefenValueConverter.ConvertToStringDotNetType(value);
                string file = GetLogFilePath() + "Salto_log_all_for_key_" + ToFileNamePart(key) + "_" + GetTimestampForFile() + ".csv";
                ExportLog(file, "", key);
            }
        }

        private void SPHandler_ExportLogAllForUser(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            string user = "";
            if (SydefenValueChecker.IsString(value))
            {
                user = SydefenValueConverter.ConvertToStringDotNetType(value);
                string file = GetLogFilePath() + "Salto_log_all_for_user_" + ToFileNamePart(user) + "_" + GetTimestampForFile() + ".csv";
                ExportLog(file, "", "", user);
            }
        }

        /// <summary>
        /// The timestamp is local time at one-second resolution. Two exports of the same kind and
        /// filter within one second produce the same name, and File.WriteAllLines overwrites the
        /// earlier file.
        /// </summary>
        private string GetTimestampForFile()
        {
            return DateTime.Now.ToString("yyyy_MM_dd_HH_mm_ss");
        }

        /// <summary>
        /// Reads the matching rows from _DB, whose SortedList keeps them ordered by key. The header
        /// is taken from the first record, and every record becomes one ';'-separated line. No file
        /// is written when there are no rows, the target directory is created when missing, and any
        /// I/O error is reported on the debug output.
        /// </summary>
        private void ExportLog(string filename, string entityName = "", string usedKey = "", string user = "")
        {
            SortedList<long, SaltoDBRecord> list = _DB.GetRows(entityName, usedKey, user);
            if (list.Count > 0)
            {
                List<string> lines = new List<string>();

                lines.Add(list.Values[0].GetCsvHeader(";"));
                foreach (SaltoDBRecord db in list.Values)
                {
                    lines.Add(db.GetCsv(";"));
                }

                try
                {
                    if (!Path.IsPathRooted(filename))
                        filename = GetLogFilePath() + filename;
                    FileInfo info = new FileInfo(filename);
                    if (!Directory.Exists(info.Directory.FullName))
                    {
                        Directory.CreateDirectory(info.Directory.FullName);
                    }
                    File.WriteAllLines(filename, lines);
                }
                catch (Exception ex)
                {
                    PrintMessageToDebugSp("Export Exception: " + ex.Message, true);
                }
            }
        }

        #endregion

        #region Runtimehandling
        /// <summary>
        /// Stores UserData without the header, one line per user, under the runtime key "userData",
        /// which RuntimeValues_Load splits on '\n' and feeds back to ImportUser.
        /// </summary>
        private void RuntimeValues_Save()
        {
            List<string> lines = ExportUser(false);
            string txt = "";
            foreach (string line in lines)
            {
                txt += line + "\n";
            }

            this.SetRTValue("userData", txt);
        }

        /// <summary>
        /// Convert.ToInt64 turns a missing (null) runtime value into 0, so polling starts from zero
        /// on first use. UserData is cleared before parsing, so saved content replaces any earlier
        /// entries.
        /// </summary>
        private void RuntimeValues_Load()
        {

            //Userdata
            LastEventId = Convert.ToInt64(this.GetRTValue("LastEventId"));

            UserData.Clear();
            string txt = (string)this.GetRTValue("userData");

            if (!string.IsNullOrEmpty(txt))
            {
                string[] lines = txt.Split('\n');
                ImportUser(lines);
            }
        }

        /// <summary>
        /// Imports Users from Csv file
        /// </summary>
        private void ImportUser(string[] lines)
        {
            List<string> errors = new List<string>();
            foreach (string line in lines)
            {
                bool errorAdded = false;
                try
                {
                    // Inline comment text is removed before splitting, so a trailing "# note"
                    // never becomes part of the address field.
                    if (line.Trim() != "" && !line.Trim().StartsWith("#"))
                    {
                        int idx = line.IndexOf("#");
                        string cmt = line;
                        if (idx != -1)
                            cmt = line.Substring(0, idx);
                        cmt = cmt.Trim();
                        string[] parts = cmt.Split(';');
                        if (parts.Length == 4)
                        {
                            UserData u = new UserData();
                            u.Name = parts[0].Trim();
                            u.UniqueCardId = parts[1].Trim();
                            // A failed UserId parse flags the line, but parsing goes on, so the
                            // user can still be added with UserId 0.
                            if (!Int32.TryParse(parts[2].Trim(), out u.UserId))
                            {
                                errors.Add(line);
                                errorAdded = true;
                            }
                            string[] addresses = parts[3].Split(',');
                            foreach (string adr in addresses)
                            {
                                byte ba = 0;
                                if (byte.TryParse(adr.Trim(), out ba))
                                {
                                    u.AllowedReaderAdresses.Add(ba);
                                }
                                else
                                {
                                    if (!errorAdded)
                                        errors.Add(line);
                                    errorAdded = true;
                                }
                            }
                            // The card ID is the dictionary key, so a second line with the same
                            // card keeps the first entry and is only reported.
                            if (UserData.ContainsKey(u.UniqueCardId))
                            {
                                errors.Add("CardID/PIN already exists: " + line);
                                errorAdded = true;
                            }
                            else
                            {
                                UserData.Add(u.UniqueCardId, u);
                            }
                        }
                        else
                            errors.Add(line);
                    }
                }
                catch
                {
                    if (!errorAdded)
                        errors.Add(line);
                    errorAdded = true;
                }
            }

            // All faulty lines go into one debug message that is also written to the trace log.
            if (errors.Count > 0)
            {
                string errs = "";
                foreach (string w in errors)
                    errs += w + Environment.NewLine;
                PrintMessageToDebugSp("Found some errors in the following lines: " + "\r\n" + errs, true);
            }
        }

        /// <summary>
        /// Produces lines that ImportUser can read back. The optional header starts with '#' and is
        /// followed by a blank line, and ImportUser skips both.
        /// </summary>
        private List<string> ExportUser(bool addHeader = true)
        {
            List<string> lines = new List<string>();
            if (addHeader)
            {
                lines.Add("#User Data defined in Sydefen. Date = " + DateTime.Now.ToLongDateString() + "  " + DateTime.Now.ToLongTimeString());
                lines.Add("");
            }
            foreach (UserData user in UserData.Values)
            {
                string arr = "";
                foreach (byte b in user.AllowedReaderAdresses)
                {
                    if (arr != "")
                        arr += ",";
                    arr += b;
                }
                // A user named Ann with card 1234, UserId 7 and readers 1 and 2 gives
                // "Ann;1234;7;1,2".
                lines.Add(user.Name + ";" + user.UniqueCardId + ";" + user.UserId + ";" + arr);
            }
            return lines;
        }
        #endregion

        #region Component Logic
        /// <summary>
        /// Holds the last requested driver state. SPHandler_DriverOnOff compares against it to
        /// queue work only on a real change, and SendValuesAfterAllComponentsAreTurnedOn overwrites
        /// it with the persisted setting.
        /// </summary>
        private bool _DriverActivated = true;

        private List<SaltoEntity> SyncedReader = new List<SaltoEntity>();
        /// <summary>
        /// Local user table keyed by UniqueCardId, filled by ImportUser and saved through
        /// RuntimeValues_Save.
        /// </summary>
        private Dictionary<string, UserData> UserData = new Dictionary<string, UserData>();

        /// <summary>
        /// Cache from the last successful SyncUsers, keyed by user ID. PatchEvent looks events up
        /// in it by SubjectID, and each sync replaces the dictionary as a whole.
        /// </summary>
        private Dictionary<string,SaltoDBUserListReadResponse.SaltoDBUser > SaltoUsersByUserId = new Dictionary<string, SaltoDBUserListReadResponse.SaltoDBUser>();
        /// <summary>
        /// Rebuilt on each sync from the users that have a ROM code, keeping the first user for
        /// each code.
        /// </summary>
        private Dictionary<string, SaltoDBUserListReadResponse.SaltoDBUser> SaltoUsersByCardId = new Dictionary<string, SaltoDBUserListReadResponse.SaltoDBUser>();
        private SaltoDatabaseAccessLayer _DB = new SaltoDatabaseAccessLayer();

        /// <summary>
        /// Only a change of state queues work: switching on appends InitSalto and switching off
        /// appends CleanUp to _DriverTask, under the lock. Each step therefore waits for the one
        /// before it, and ContinueWith without options runs even when that step faulted.
        /// _DriverActivated is updated at once, before the queued work runs.
        /// </summary>
        private void SPHandler_DriverOnOff(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                bool activateDriver = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                if (activateDriver && !_DriverActivated)
                {
                    lock (_DriverTaskLock) { _DriverTask = _DriverTask.ContinueWith(t => { InitSalto(); }); }
                }
                else if (!activateDriver && _DriverActivated)
                {
                    lock (_DriverTaskLock) { _DriverTask = _DriverTask.ContinueWith(t => { CleanUp(); }); }
                }
                _DriverActivated = activateDriver;
            }
        }

        /// <summary>
        /// Returns true only if the wrapper initializes. Any existing wrapper is cleaned up first,
        /// and handlers are attached before Init so that events arriving during initialization are
        /// handled. If Init fails, the wrapper is torn down again. Exceptions are caught, reported
        /// when print is set, and give false.
        /// </summary>
        private bool InitSalto(bool print=true)
        {
            bool ok = false;
            try
            {
                if (_Salto != null)
                {
                    CleanUp(print);
                }
 
                // The map is rebuilt before any event can arrive, so routing and PatchEvent see
                // the current entity list.
                FillChannelMap();

                _Salto = new Salto_Wrapper(_Property_Connection);
                _Salto.OnDebug += new DebugDelegate(_Salto_OnDebug);
                _Salto.OnConnection += new ConnectionDelegate(_Salto_OnConnection);
                _Salto.OnEvent += new EventReceivedDelegate(_Salto_OnEvent);

                GetInfoResponse.RequestResponse resp;
                string errMsg;
                // LastEventId is passed to Init so the wrapper can continue after the last polled
                // event stored in the runtime values.
                if (_Salto.Init(true, LastEventId, out resp, out errMsg))
                {
                    if (resp.Params != null)
                    {
                        PrintMessageToDebugSp("Init done. , Protocol=" + resp.Params.ProtocolID
                                          + ", ProtocolVersion=" + resp.Params.ProtocolVersion
                                          + ", ServerTime=" + resp.Params.DateTime);
                    }
                    else
                    {
                        PrintMessageToDebugSp("Init done. .. Params = null");
                    }

                    // The configured value is multiplied by 3600 before registration, so a setting
                    // of 2 registers 7200. The returned Guid is kept for CleanUp to unregister.
                    if (_Property_CyclicUserReadInterval > 0)
                    {
                        _cyclicUserSyncTimerProvider = new CyclicTimerProvider();
                        _cyclicUserSyncTimerGuid = _cyclicUserSyncTimerProvider.RegisterTimer(3600 * _Property_CyclicUserReadInterval, _userSyncCallback);
                    }

                    // An immediate sync fills the user cache, so PatchEvent can name users for the
                    // first events instead of waiting for the timer.
                    SyncUsers();
                    ok = true;
                }
                else
                {
                    if (print)
                        PrintMessageToDebugSp("Init failed: " + errMsg, true);
                    CleanUp(print);
                }
            }
            catch (Exception ex)
            {
                if (print)
                    PrintMessageToDebugSp("Init failed: " + ex.Message, true);
            }
            return ok;
        }
        

        /// <summary>
        /// Runs only while a wrapper exists. On success the by-ID cache is replaced with the
        /// returned dictionary and the by-card cache is rebuilt, skipping empty ROM codes and
        /// keeping the first user when two share a code. On failure both caches keep their previous
        /// content and the error goes to the debug output.
        /// </summary>
        private void SyncUsers()
        {
            if(_Salto != null)
            {
                Dictionary<string, SaltoDBUserListReadResponse.SaltoDBUser> UserList;
                string errMsg;
                if (_Salto.SendCommand_GetUsers(out UserList, out errMsg))
                {
                    SaltoUsersByUserId = UserList;
                    SaltoUsersByCardId.Clear();
                    foreach (SaltoDBUserListReadResponse.SaltoDBUser itm in UserList.Values)
                    {
                        if (!string.IsNullOrEmpty(itm.CurrentROMCode))
                        {
                            if (!SaltoUsersByCardId.ContainsKey(itm.CurrentROMCode))
                            {
                                SaltoUsersByCardId.Add(itm.CurrentROMCode, itm);
                            }
                        }
                    }
                    PrintMessageToDebugSp("Users synced.");
                }
                else
                {
                    PrintMessageToDebugSp("Error reading users. " + errMsg);
                }
            }
        }

        /// <summary>
        /// Timer callback; its string argument is not used, and each tick runs a full user sync.
        /// </summary>
        private void _userSyncCallback(string s)
        {
            SyncUsers();
        }

        /// <summary>
        /// Joins the client lists with ", " (for example "ShipClients=(a, b)"), treating null lists
        /// as empty. The message is flagged verboseOnly, so it appears only while Verbose is on.
        /// </summary>
        private void _Salto_OnConnection(ConnectionEventArgs Args)
        {
            string clients = "";
            if (Args.SHIPClientsConnected != null)
            {
                foreach (string itm in Args.SHIPClientsConnected)
                {
                    if (clients != "")
                        clients += ", ";
                    clients += itm;
                }
            }

            string eventClients = "";
            if (Args.EventClientsConnected != null)
            {
                foreach (string itm in Args.EventClientsConnected)
                {
                    if (eventClients != "")
                        eventClients += ", ";
                    eventClients += itm;
                }
            }

            PrintMessageToDebugSp($"Connection Event. SHIPServerConnected={Args.SHIPServerConnected} ShipClients=({clients}) EventClients=({eventClients})", true, true);
        }

        /// <summary>
        /// Wrapper debug messages are always shown and are also written to the trace log.
        /// </summary>
        private void _Salto_OnDebug(DebugEventArgs Args)
        {
            PrintMessageToDebugSp($"Debug Message from Salto wrapper for Reader {Args.EndPoint}: {Args.Message}", true);
        }
        #endregion

        #region Connectiontypefields

        #region Show in Datapointlist window

        public override bool ShowInDataPointListWindow()
        {
            return true;
        }

        #endregion

        /// <summary>
        /// The datapoint info for the connection view is built by
        /// SaltoConnectionComponentInfoCreator from this component and the given list.
        /// </summary>
        public override ConnectionComponentInfo GetConnectionDatapoints(Lazy<SharedPropertyInfoList> lst)
        {
            return SaltoConnectionComponentInfoCreator.Create(this, lst);
        }
        #endregion

        #region Datapoints

        /// <summary>
        /// Messages flagged verboseOnly are dropped unless Verbose is true. Otherwise the text goes
        /// to the Debug output once it exists, and traceLog additionally writes it with a "Salto: "
        /// prefix through SimpleTrace.Error.
        /// </summary>
        private void PrintMessageToDebugSp(string message, bool traceLog = false, bool verboseOnly = false)
        {
            if (!verboseOnly || Verbose == true)
            {
                string messageSent = message;

                if (_spOutDebug != null)
                {
                    _spOutDebug.SendValue(messageSent);
                }

                if (traceLog)
                {
                    SimpleTrace.Error("Salto: " + message);
                }
            }
        }

        #endregion /# Datapoints #/

        
        private void ProcessData(string receivedString)
        {
        }

        #region connection

        public override bool IsConnection()
        {
            return true;
        }

        #endregion /# connection  #/

        #region Variablen

        private enum AccessType
        {
            Card                           = 0,
            Pin                            = 1
        }

        public volatile bool _MessageReceived;

 
        #endregion /# Variablen #/

        #region shareproperties

        /// <summary>
        /// The fixed shared properties stay null until InitStaticProperties runs, which is why
        /// _Salto_OnEvent and PrintMessageToDebugSp check for null before sending.
        /// </summary>
        private SharedProperty _spOutDebug;
        private SharedProperty _spOutEvents;
        private SharedProperty _spInVerbose;
        private SharedProperty _spInOutDriverOnOff;
        private SharedProperty _spInUserSync;
        private SharedProperty _spInExportAccessLogAll;
        private SharedProperty _spInExportAccessLogAllForCardUniqueId;
        private SharedProperty _spInExportAccessLogAllForInternalUserId;

        private SharedProperty _spOut;
        /// <summary>
        /// Global outputs for the latest mapped event, written in _Salto_OnEvent alongside the
        /// per-entity outputs.
        /// </summary>
        private SharedProperty _spOutEventTimestamp;
        private SharedProperty _spOutEventOperationCode;
        private SharedProperty _spOutEventOperationDescription;
        private SharedProperty _spOutEventIsExit;
        private SharedProperty _spOutEventSubjectType;
        private SharedProperty _spOutEventSubjectId;
        private SharedProperty _spOutEventUser;
        private SharedProperty _spOutEventDoor;
        private SharedProperty _spOutEventDoorId;
        private SharedProperty _spOutEventUsedKey;
        private SharedProperty _spOutEventAccepted;
        private SharedProperty _spOutEventRejected;

        #endregion /# shareproperties #/

        #region Globals
        /// <summary>
        /// Set through the DebugVerbose input and read by PrintMessageToDebugSp.
        /// </summary>
        private bool Verbose = false;

        /// <summary>
        /// Non-null only between a started InitSalto and the next CleanUp. SyncUsers and CleanUp
        /// use null to tell that no wrapper is running.
        /// </summary>
        private Salto_Wrapper _Salto;
        /// <summary>
        /// Runs the on/off init and cleanup work one after another, in the order requested.
        /// </summary>
        private System.Threading.Tasks.Task _DriverTask = System.Threading.Tasks.Task.CompletedTask;
        /// <summary>
        /// Serializes replacement of _DriverTask, so two on/off writes arriving at once chain one
        /// after the other instead of both continuing from the same task.
        /// </summary>
        private readonly object _DriverTaskLock = new object();
        private System.Timers.Timer _TimerCheck;
        
        /// <summary>
        /// Starts out empty so that lookups in _Salto_OnEvent and PatchEvent find nothing rather
        /// than failing before the first FillChannelMap.
        /// </summary>
        private Dictionary<string, SaltoEntity> _entities = new Dictionary<string, SaltoEntity>();
        /// <summary>
        /// Highest EventID among polled events, saved after each polled batch under "LastEventId"
        /// and passed to _Salto.Init.
        /// </summary>
        private long LastEventId = 0;


        /// <summary>
        /// Created in InitSalto only when the interval is positive; CleanUp unregisters the timer
        /// by this Guid.
        /// </summary>
        private CyclicTimerProvider _cyclicUserSyncTimerProvider;
        private Guid _cyclicUserSyncTimerGuid;


        #endregion /# Globals #/
    }

}
