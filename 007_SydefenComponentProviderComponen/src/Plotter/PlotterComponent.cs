/*
 * Records numeric channel values on a fixed timer, stores them in a per-component database table
 * and streams them to views as live points, archive chunks and CSV exports. Incoming shared
 * property values only update each channel's pending value under _PlottLock; UpdateTimer_Elapsed
 * later turns them into database rows (through PlottValue's percentage threshold), live buffer
 * entries, group sums and live packets. Components that mirror another plotter take part through
 * CloneList and ClonePPCIDList, which route live points and archive results to their PPCIDs.
 * TurnOn must run before SendValuesAfterAllComponentsAreTurnedOn, because the latter starts the
 * timer that InitPlotter creates, and the data and config stores must be connected before channels
 * load.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.ComponentModel.Facade;
using Sydefen.ComponentProvider.Components.Plotter.Common;
using Sydefen.DataPackets;
using Sydefen.DataPackets.Plotter;
using Sydefen.Definitions;
using Sydefen.Definitions.Lists;
using Sydefen.Definitions.SharedPropertyCandidate;
using Sydefen.Layer.Communication.Definitions;
using Sydefen.Layer.Communication.Facade;
using Sydefen.Resources;
using Sydefen.Utils.ConfigDBManager;
using Sydefen.Utils.Conversion;
using Sydefen.Utils.Database;
using Sydefen.Utils.Database.Plotter;
using CompCom = Sydefen.Component.Definitions.Communication.ComponentCommunicationFacade;
using Timer = System.Timers.Timer;

using DefDataPoint = Sydefen.Definitions.DataPoint;
using DefInfo = Sydefen.Definitions.Info;
using DefIDs = Sydefen.Definitions.IDs;
using DefLists = Sydefen.Definitions.Lists;
using DefPaths = Sydefen.Definitions.Paths;
using DefPlotter = Sydefen.Definitions.Plotter;


using DefCommon = Sydefen.Definitions.Common;
using Sydefen.Definitions.Attributes;
using System.Text;
using Sydefen.Utils.Settings;
using System.Data;
using Sydefen.Definitions.Plotter;
using System.Runtime;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Paths;

namespace Sydefen.ComponentProvider.Components.Plotter
{
    public class PlotterComponent : SydefenVisibleComponent, IDataStoreAccess, IDataConfigAccess, Sydefen.Definitions.IIsComponentClone
    {
        /// <summary>
        /// Created in InitPlotter and started only in SendValuesAfterAllComponentsAreTurnedOn, so
        /// it stays null until TurnOn and every other use checks for that.
        /// </summary>
        private Timer _UpdateTimer;
        /// <summary>
        /// Runs worker_DoWork in the background and reports the end through
        /// worker_RunWorkerCompleted; both handlers are attached in InitPlotter.
        /// </summary>
        private BackgroundWorker worker;

        #region Attributes


        #region IIsComponentClone Support
        /// <summary>
        /// A non-zero CloneFrom in the channel list marks this component as a mirror of another
        /// plotter, which changes live updates, actual values and archive queries.
        /// </summary>
        public bool IsClone
        {
            get { return Channels.CloneFrom != 0; }
        }
        public bool HasClone
        {
            get
            {
                // A null list yields a null comparison, which is false, so a missing list counts
                // as having no clones.
                return CloneList?.Count > 0;
            }
        }
        /// <summary>
        /// Holds the auto-increment IDs of components that mirror this plotter; ClonePPCIDList
        /// holds their matching PPCIDs, which are the addresses actually used for sending.
        /// </summary>
        public List<uint> CloneList
        {
            get { return (List<uint>)GetValue("CloneList"); }
            set { SetValue("CloneList", value); }
        }

        /// <summary>
        /// Adds a mirror to both lists without duplicates; the PPCID is added only when the facade
        /// can resolve the auto ID to a component, so the two lists can differ in length.
        /// </summary>
        public void AddClonesToComponent(uint CloneAutoId)
        {
            if (!CloneList.Contains(CloneAutoId))
            {
                CloneList.Add(CloneAutoId);
            }

            var cloneComp = ComponentModelFacade.Singleton.GetPlotterComponentFromAutoId(CloneAutoId);
            if ((cloneComp != null) && !ClonePPCIDList.Contains(cloneComp.ID))
            {
                ClonePPCIDList.Add(cloneComp.ID);
            }
        }

        /// <summary>
        /// Removes a mirror from both lists; nothing happens when the auto ID is not in CloneList.
        /// </summary>
        public void RemoveClonesFromComponent(uint CloneAutoId)
        {
            if (CloneList.Contains(CloneAutoId))
            {
                var cloneComp = ComponentModelFacade.Singleton.GetPlotterComponentFromAutoId(CloneAutoId);

                if (ClonePPCIDList.Contains(cloneComp.ID))
                {
                    ClonePPCIDList.Remove(cloneComp.ID);
                }

                CloneList.Remove(CloneAutoId);
            }
        }
        #endregion

        private int _CircularBufferLoadSize = 5000;
        /// <summary>
        /// Database access for this component's table; it is initialized in ConnectToDataStore and
        /// its consumer threads are started in TurnOn.
        /// </summary>
        private readonly PlotterDatabaseAccessLayer _pdb = new();
        private bool _CircularBufferLoaded = true;
        /// <summary>
        /// Keyed by channel group ID; each value holds the running sum for one tick and is rebuilt
        /// by InitGroupSumDict.
        /// </summary>
        private Dictionary<Guid, GroupSumPacket> _DictGroupSum = new();

        #region public attributes

        /// <summary>
        /// PPCIDs of the mirroring components; rebuilt from CloneList in FillClonePPCIDList and
        /// used as extra targets for every live point.
        /// </summary>
        private DefIDs.PPCIDList ClonePPCIDList = new DefIDs.PPCIDList();

        /// <summary>
        /// Held for the whole of a file export so that two exports never write the same file at
        /// once.
        /// </summary>
        public readonly object _Lock = new object();
        /// <summary>
        /// Serializes the chunked archive queries of GetDataRecordsFromDb, so concurrent requests
        /// are answered one after another.
        /// </summary>
        private object _LockQuery = new object();

        /// <summary>
        /// Maximale Elementeanzahl in Fenster, maximale Bildlaufweite
        /// </summary>
        public const int MaxfRecords = 10000;
        /// <summary>
        /// Live Puffer für 20000 Elementen
        /// </summary>
        private CircularBuffer<PlotterDataRecord> _ActualLiveDataList = new CircularBuffer<PlotterDataRecord>(20000);
        /// <summary>
        /// Guards the channels' pending values: SPInChannelReceived writes them and
        /// UpdateTimer_Elapsed reads them per channel under the same lock.
        /// </summary>
        private object _PlottLock = new object();
        #endregion

        #region Database
        /// <summary>
        /// Set by ConnectToRTConfigDataStore and cleared by DisconnectFromRTConfigDataStore;
        /// ConfigValuesLoad needs it to be set, ConfigValuesStore skips silently while it is null.
        /// </summary>
        private ConfigDbAccessManager _RTConfigValues;
        private Task ExportTask;
        #endregion

        /// <summary>
        /// Speicher für den Letzten werten eines Kanals
        /// </summary>
        private Dictionary<Guid, double> _ChannelsLastRecievedValues = new();

        #endregion

        /// <summary>
        /// Marks the component as lockable; all other setup happens in the Init, TurnOn and
        /// AfterLoad overrides.
        /// </summary>
        public PlotterComponent()
        {
            IsLockable = true;
        }

        #region Property Definitions

        /// <summary>
        /// Liste der zu anzuzeigenden Kanäle
        /// </summary>
        public DefPlotter.PlotterChannelList Channels
        {
            // Replaced as a whole by ChannelDefinitionLoad when a stored definition exists, and
            // trimmed against new candidates in TriggerChannels.
            get { return (DefPlotter.PlotterChannelList)GetValue("Channels"); }
            set { SetValue("Channels", value); }
        }
        /// <summary>
        /// Interval in seconds; the timer multiplies it by 1000, so the default of 20 gives a 20000
        /// ms tick, and TurnOn divides 100 by it, so it must not be zero.
        /// </summary>
        public int _Property_UpdateInterval
        {
            get { return (int)GetValue("UpdateInterval"); }
            set { SetValue("UpdateInterval", value); }
        }


        public AutomaticExportSettings ExportSettings
        {
            get { return (AutomaticExportSettings)GetValue("ExportSettings"); }
            set { SetValue("ExportSettings", value); }
        }
        #endregion


        #region SharedProperties
        /// <summary>
        /// Exportieren aller Daten in Datei. (Menüaufruf, z.B. Mobile App). Export ins CommonAppDataExport Verzeichnis: Plotter_[id].csv
        /// </summary>
        private SharedProperty SPTriggerExportOutput { get; set; }
        #endregion

        #region Methoden von SydefenVisibleComponent
        /// <summary>
        /// Registers the static properties with their defaults and the two export shared
        /// properties; the flag values are passed through as they stand.
        /// </summary>
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();
            base.AddProperty("Channels", typeof(DefPlotter.PlotterChannelList), (ushort)0x0208, new DefPlotter.PlotterChannelList());
            base.AddProperty("DbName", typeof(Guid), (ushort)0 /*Server Eigenschaft*/, Guid.NewGuid());
            base.AddProperty("UpdateInterval", typeof(int), (ushort)0 /*Server Eigenschaft*/, 20);
            base.AddProperty("CloneList", typeof(List<uint>), (ushort)0x01 /*Server Eigenschaft*/, new List<uint>());

            // The export trigger accepts either a plain bool or a DataPointBooleanValue and calls
            // SPHandler_TriggerExportInput on every value received.
            var spTriggerExport = base.SharedProperties.AddSharedProperty(GetID, "SPTriggerExport", new Type[] { typeof(bool), typeof(DefDataPoint.DataPointBooleanValue) }, this.SPHandler_TriggerExportInput, null, true, false);
            // Output used only to report export status texts back to whoever triggered the export.
            this.SPTriggerExportOutput = base.SharedProperties.AddSharedProperty(GetID, "SPExportOutput", typeof(string), null, true);
        }
        /// <summary>
        /// Builds the worker and the update timer and seeds each channel with a zero value; the
        /// timer is configured but not started here.
        /// </summary>
        private void InitPlotter()
        {
            this.worker = new BackgroundWorker();
            this.worker.DoWork += new DoWorkEventHandler(this.worker_DoWork);
            this.worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.worker_RunWorkerCompleted);

            _UpdateTimer = new Timer();
            // Removing the handler before adding it keeps the timer at one subscription even if
            // this code ever runs again for the same instance.
            _UpdateTimer.Elapsed -= UpdateTimer_Elapsed;
            _UpdateTimer.Elapsed += UpdateTimer_Elapsed;
            _UpdateTimer.Interval = 1000 * _Property_UpdateInterval;

            SetChannelValuesInit();
        }
        /// <summary>
        /// Sent after the worker ends, whether or not it delivered chunks, so the view always gets
        /// a packet with IsFinished set.
        /// </summary>
        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            var ppdb = new PlotterQueryResultTCDP(this.ID);
            ppdb.IsFinished = true;
            LayerCommunicationFacade.Singleton.SendDataToView(ppdb);
        }

        /// <summary>
        /// Fetches archive data for the requested range and sends it in chunks of ChunkSize entries
        /// with a 200 ms pause between sends; each entry is one channel's point list.
        /// </summary>
        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                QueryResultListDelivery param = e.Argument as QueryResultListDelivery;
                if (param != null)
                {
                    // The limit of 100000 rows is replaced by the server's plotter buffer size
                    // inside GetPlotterArchivDataList when that setting is positive.
                    List<PlotterChannelPoints> list = this.GetPlotterArchivDataList(param.from, param.to, 100000);
                    int Count = list.Count();
                    int modulo = Count % param.ChunkSize;
                    int MaxCount = Count - modulo;
                    // With 3000 entries and ChunkSize 1000, modulo is 0 and MaxCount 3000, so
                    // sends start at 0, 1000 and 2000 and only the first is flagged as first
                    // chunk.
                    if (Count > param.ChunkSize)
                    {
                        List<PlotterChannelPoints> chunk = new List<PlotterChannelPoints>();
                        int index = 0;
                        while (index < MaxCount)
                        {
                            chunk = list.GetRange(index, param.ChunkSize);
                            this.SendDBResultListToView(chunk, index == 0 ? true : false);
                            Thread.Sleep(200);
                            chunk.Clear();
                            index += param.ChunkSize;
                        }
                        if (modulo > 0)
                        {
                            chunk = list.GetRange(Count - MaxCount, modulo);
                            this.SendDBResultListToView(chunk, false);
                        }

                    }
                    else
                    {
                        // A list no larger than one chunk goes out in a single packet marked as
                        // the first chunk; a ChunkSize of 0 throws in the modulo and ends up in
                        // the trace log.
                        this.SendDBResultListToView(list, true);
                    }

                }
            }
            catch (Exception ex)
            {

                SimpleTrace.Error(ex.ToString());
            }

        }

        private void SendDBResultListToView(List<PlotterChannelPoints> ChannelPointList, bool IsFirstChunk)
        {
            var ppdb = new PlotterQueryResultTCDP(this.ID);
            ppdb.QueryResult = ChannelPointList;
            ppdb.IsFirstChunk = IsFirstChunk;
            LayerCommunicationFacade.Singleton.SendDataToView(ppdb);
        }
        /// <summary>
        /// After loading, each channel is linked to the shared property registered under its name
        /// so it knows its SPID, and its filter is rebuilt from that.
        /// </summary>
        public override void AfterLoad()
        {
            base.AfterLoad();

            foreach (var channel in this.Channels.Values)
            {
                var SP = base.SharedProperties.GetSharedPropertyByInternalName(channel.Name);
                if (SP != null)
                {
                    channel.SPID = SP.SPID;
                    channel.SetFilter();
                }
            }
        }
        /// <summary>
        /// Stops the periodic recording while simulation is off; the timer may still be null if the
        /// component was never turned on.
        /// </summary>
        public override void SimulationOff()
        {
            base.SimulationOff();
            if (_UpdateTimer != null)
                this._UpdateTimer.Stop();
        }
        /// <summary>
        /// Loads the stored channel definition first, then registers one shared property per
        /// channel, so the set of incoming properties follows the loaded list rather than the
        /// defaults.
        /// </summary>
        public override void InitDynamicProperties()
        {
            base.InitDynamicProperties();
            ChannelDefinitionLoad();


            foreach (var channel in this.Channels.Values)
            {
                // Each channel property routes its values to SPInChannelReceived, which looks the
                // channel up again by the property name.
                base.SharedProperties.AddSharedProperty(GetID, channel.GetName(), channel.GetTypeSending(), channel.GetTypeReceiving(), this.SPInChannelReceived, null, false, true);
            }
        }
        /// <summary>
        /// Creates timer and worker, then starts one database consumer thread sized to the expected
        /// insert rate.
        /// </summary>
        public override void TurnOn()
        {
            base.TurnOn();

            InitPlotter();
            // Integer division: UpdateInterval 20 with 5 channels gives (100 / 20) * 5 = 25; an
            // interval above 100 gives 0, which the comparison raises to 1.
            int MaxElementInSecond = (100 / _Property_UpdateInterval) * Channels.Count < 1 ? 1 : (100 / _Property_UpdateInterval) * Channels.Count;
            _pdb.StartConsumerThreads(1, MaxElementInSecond);

        }

        /// <summary>
        /// Runs once every component is on: resolves clone PPCIDs, sends each mirror this plotter's
        /// channels and info, prepares group sums and only then starts the timer.
        /// </summary>
        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            base.SendValuesAfterAllComponentsAreTurnedOn();

            FillClonePPCIDList();
            foreach (var clone in ClonePPCIDList)
            {
                PlotterCloneChannelTCDP newDp = new PlotterCloneChannelTCDP(clone);
                newDp.Channels = this.Channels;
                newDp.PlotterInfos = Sydefen.ComponentModel.Facade.ComponentModelFacade.Singleton.GetPlotterInfos(this.ID);

                SendDataToView(newDp);
            }

            InitGroupSumDict();
            _UpdateTimer?.Start();
        }

        /// <summary>
        /// Creates one zero sum per distinct non-empty group ID; the first channel of a group
        /// supplies the group's name and factor.
        /// </summary>
        private void InitGroupSumDict()
        {
            try
            {
                _DictGroupSum.Clear();
                foreach (var channel in Channels.Values)
                {
                    if ((!channel.GroupID.Equals(Guid.Empty)) && (!_DictGroupSum.ContainsKey(channel.GroupID)))
                    {
                        _DictGroupSum.Add(channel.GroupID, new GroupSumPacket() { ChannelName = channel.GroupName, Factor = channel.Factor, Value = 0 });
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        /// <summary>
        /// Resolves every auto ID in CloneList to a PPCID; IDs the facade cannot resolve are left
        /// out.
        /// </summary>
        private void FillClonePPCIDList()
        {
            try
            {
                ClonePPCIDList.Clear();
                foreach (var autoId in CloneList)
                {
                    var comp = ComponentModelFacade.Singleton.GetPlotterComponentFromAutoId(autoId);
                    if (comp != null)
                    {
                        ClonePPCIDList.Add(comp.ID);
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());

            }
        }
        /// <summary>
        /// Writes each channel's last plotted value once more with the current time before the
        /// component goes off.
        /// </summary>
        public override void TurnOff()
        {
            base.TurnOff();
            StoreLastValue();
        }

        /// <summary>
        /// Unhooks, stops and releases the timer and clears the field so later null checks skip it;
        /// consumer threads are stopped only when running as server.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            if (_UpdateTimer != null)
            {
                _UpdateTimer.Elapsed -= UpdateTimer_Elapsed;
                _UpdateTimer.Stop();
                _UpdateTimer.Dispose();
                _UpdateTimer = null;
            }


            if (AppFunctions.IsServer())
            {
                _pdb.StopConsumerThreads();
            }
        }

        /// <summary>
        /// Each channel with a plotted value gets a database row and a live buffer entry; the
        /// database keeps the raw value while the live entry is multiplied by the channel factor.
        /// </summary>
        private void StoreLastValue()
        {
            try
            {
                foreach (DefPlotter.PlotterChannel channel in Channels.Values)
                {

                    DateTime CurrentTimeStamp = DateTime.Now;

                    if (channel.dValueToPlott.HasValue)
                    {
                        _pdb.InsertPlotterData(channel.Name, CurrentTimeStamp.Ticks, channel.dValueToPlott.Value, channel.ChannelID);
                        _ActualLiveDataList.SafeEnqueue(new PlotterDataRecord(channel.ChannelID, CurrentTimeStamp.Ticks, (channel.dValueToPlott.Value * channel.Factor)));

                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
        /// <summary>
        /// The base class gets the first chance; only properties it did not handle are dispatched
        /// to the two plotter specific triggers.
        /// </summary>
        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            bool result = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);

            //Eigene Trigger durch überschreiben dieser Funktion realisieren.

            if (result == false)
            {
                switch (sInternalPropertyName)
                {
                    case "Channels":  //Liste aller konfigurierten PlotterChannels
                        result = this.TriggerChannels(value, ref errorMessage);
                        break;

                    case "UpdateInterval": //Globales Aktualisierungsintervall des Plotters
                        result = this.TriggerUpdateInterval(value, ref errorMessage);
                        break;

                        //Default muss hier nicht abgefangen werden, da bereits in der Basisklasse behandelt
                }
            }
            return result;
        }

        /// <summary>
        /// Value must be a boxed int; another type throws, and the message is returned through
        /// ErrorMessage with a false result.
        /// </summary>
        public bool TriggerUpdateInterval(object Value, ref string ErrorMessage)
        {
            bool Success = false;
            try
            {
                // The property is written before the timer is touched, so it keeps the new value
                // even when the timer step fails, for example while the timer is still null.
                _Property_UpdateInterval = (int)Value;
                _UpdateTimer.Stop();
                _UpdateTimer.Interval = 1000 * _Property_UpdateInterval;
                Success = true;
            }
            catch (Exception ex)
            {
                ex.ToString();
                ErrorMessage = ex.Message;
            }
            return Success;
        }

        public uint CloneFrom { get; set; }
        /// <summary>
        /// Applies a new channel list: the trimmer adjusts the channel shared properties against
        /// the candidate list, then the clone source is copied, cloning is registered and the
        /// result is persisted.
        /// </summary>
        public bool TriggerChannels(object Value, ref string ErrorMessage)
        {
            bool Success = false;
            try
            {
                // SPInChannelReceived is handed over so that properties created for new channels
                // use the same receive handler as those from InitDynamicProperties.
                SharedPropertyCandidateListTrimmer.Trim(GetID, SPInChannelReceived, null, base.SharedProperties, (ISharedPropertyCandidateList)Value, (ISharedPropertyCandidateList)Channels, CompCom.Singleton);
                Channels.CloneFrom = (Value as DefPlotter.PlotterChannelList).CloneFrom;
                CloneFrom = Channels.CloneFrom;

                ComponentModelFacade.Singleton.HandlePlotterCloning(this.AutoIncrementID, this.ID, Channels.CloneFrom);

                foreach (DefPlotter.PlotterChannel channel in Channels.Values)
                {
                    channel.SetFilter();
                }
                // Persisting after the filters are set means a later ChannelDefinitionLoad
                // restores this exact list, including its clone source.
                ConfigValuesStore("Channels", Channels);
                Success = true;
            }
            catch (Exception ex)
            {
                ex.ToString();
                ErrorMessage = ex.Message;
            }
            return Success;
        }

        /// <summary>
        /// Only stores the converted value and the received flag; the value is recorded later by
        /// the timer, so several values between two ticks collapse to the last one.
        /// </summary>
        private void SPInChannelReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                lock (_PlottLock)
                {
                    // The channel is found by the shared property name; an unknown name throws and
                    // is written to the trace log.
                    DefPlotter.PlotterChannel channel = Channels[Channels.GetKeyFromName(sharedProperty.Name)];
                    var newv = SydefenValueConverter.ConvertToNumericDotNetType(value);
                    channel.NewValue = Convert.ToDouble(SydefenValueConverter.ConvertToNumericDotNetType(value));
                    channel.bNewValueRecieved = true;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
        /// <summary>
        /// Returns the text after the last '#', for example "Visible#Temp" gives "Temp"; without
        /// '#' LastIndexOf returns -1 and the whole name is returned.
        /// </summary>
        public static string GetChannelNameFromSpName(string spName, string suffix)
        {
            int lastIndexHash = spName.LastIndexOf("#", StringComparison.Ordinal);
            string sChannelName = spName.Substring(lastIndexHash + 1, spName.Length - lastIndexHash - 1);
            return sChannelName;
        }

        /// <summary>
        /// Builds the initial view packet: a mirror asks the facade for its source's packet and
        /// relabels it with its own ID; otherwise the channels and live buffer are packed here.
        /// </summary>
        public override SydefenDataPacket GetActualValue(int ClientId)
        {
            PlotterRefreshTCDP result = null;
            if (IsClone)
            {
                result = ComponentModelFacade.Singleton.GetActualValueForClone(this.CloneFrom) as PlotterRefreshTCDP;
                result.ID = base.ID;
                result.IsClone = true;
            }
            else
            {
                result = new PlotterRefreshTCDP(this.ID);
                result.Channels = this.Channels;

                if (_ActualLiveDataList.Count > 0)
                {
                    // Points are grouped by channel ID from the live buffer, so each channel gets
                    // every buffered point for it in buffer order.
                    var collection = Channels.GetPlotterChannelCollection().Select(channel => { return channel.ChannelID; });
                    foreach (Guid channelID in collection)
                    {
                        List<PlotterPoint> list = _ActualLiveDataList.Where(x => x.ChannelID == channelID).Select(y => y.PlottPoint).ToList();
                        var item = new PlotterChannelPoints(channelID, list);
                        result.PlotterChannelPointList.Add(item);
                    }
                    //Noch die Gruppenwerte...

                    foreach (Guid GroupID in _DictGroupSum.Keys)
                    {
                        // Group sums are stored in the live buffer under their group ID, so the
                        // same filtering yields their series as well.
                        List<PlotterPoint> list = _ActualLiveDataList.Where(x => x.ChannelID == GroupID).Select(y => y.PlottPoint).ToList();
                        var item = new PlotterChannelPoints(GroupID, list);
                        result.PlotterChannelPointList.Add(item);
                    }
                }
            }
            SetVisibility(result);
            return result;
        }

        /// <summary>
        /// Answers synchronous view requests: live requests get a refresh packet, query parameter
        /// requests an archive packet, and any other packet type or a failure yields null.
        /// </summary>
        public override SydefenDataPacket DataReceivedFromViewModelWithReturn(SydefenDataPacket value)
        {
            SydefenDataPacket retValue = null;
            try
            {
                if (value is PlotterLiveDataRequestTCDP)
                {
                    var liveRequest = value as PlotterLiveDataRequestTCDP;
                    retValue = new PlotterRefreshTCDP(this.ID);
                    if (liveRequest != null)
                    {
                        ((PlotterRefreshTCDP)(retValue)).PlotterChannelPointList = GetPlotterLiveDataList(liveRequest.BufferSize);
                    }
                }
                else if (value is PlotterQueryParameterDataRequestTCDP)
                {
                    var QueryParamDataRequest = value as PlotterQueryParameterDataRequestTCDP;
                    retValue = new PlotterArchivTCDP(this.ID);
                    ((PlotterArchivTCDP)(retValue)).PlotterChannelPointList = GetPlotterArchivDataList(QueryParamDataRequest.Parameter.dtFrom,
                                                                                                        QueryParamDataRequest.Parameter.dtTo,
                                                                                                        QueryParamDataRequest.BufferSize);
                }
                else
                {
                }
            }
            catch (Exception ex)
            {

                SimpleTrace.Error(ex.ToString());
            }
            return retValue;
        }

        /// <summary>
        /// Builds one point list per channel from the live buffer and trims the oldest points from
        /// the front when a channel holds more than BufferSize.
        /// </summary>
        private List<PlotterChannelPoints> GetPlotterLiveDataList(int BufferSize)
        {
            List<PlotterChannelPoints> retList = new List<PlotterChannelPoints>();

            var collection = Channels.GetPlotterChannelCollection().Select(channel => { return channel.ChannelID; });
            foreach (Guid channelID in collection)
            {
                List<PlotterPoint> list = _ActualLiveDataList.Where(x => x.ChannelID == channelID).Select(y => y.PlottPoint).ToList();
                if (list.Count > BufferSize)
                {
                    list.RemoveRange(0, list.Count() - 1 - BufferSize);
                }
                retList.Add(new PlotterChannelPoints(channelID, list));
            }
            return retList;
        }

        /// <summary>
        /// A positive server setting overrides the requested buffer size; the limit then applies to
        /// the rows of all channels together, not per channel.
        /// </summary>
        private List<PlotterChannelPoints> GetPlotterArchivDataList(DateTime From, DateTime To, int BufferSize)
        {
            int plotterBufferSize = ServerConfigSettingsManager.Singleton.GetPlotterAppBufferSize();
            if (plotterBufferSize > 0)
            {
                BufferSize = plotterBufferSize;
            }

            List<PlotterChannelPoints> retList = new List<PlotterChannelPoints>();
            List<PlotterDataRecord> dblist = GetDataRecordListFromDb(From, To, BufferSize);

            var collection = Channels.GetPlotterChannelCollection().Select(channel => { return channel.ChannelID; });
            foreach (Guid channelID in collection)
            {
                List<PlotterPoint> list = dblist.Where(x => x.ChannelID == channelID).Select(y => y.PlottPoint).ToList();
                retList.Add(new PlotterChannelPoints(channelID, list));
            }
            return retList;
        }


        /// <summary>
        /// Timestamps are stored as ticks, so the range compares From.Ticks to To.Ticks and returns
        /// rows in ascending time order.
        /// </summary>
        private List<PlotterDataRecord> GetDataRecordListFromDb(DateTime From, DateTime To, int BufferSize)
        {
            string WhereClause = $"TimeStamp BETWEEN '{From.Ticks}' AND '{To.Ticks}' ORDER BY TimeStamp ASC LIMIT {BufferSize};";
            DBQueryList dblist = _pdb.GetRows(_pdb._TableName, WhereClause);
            return ConvertDbQueryListToDataRecordList(dblist);
        }

        /// <summary>
        /// Each row is read as an object array with the channel ID at index 0, the timestamp at
        /// index 2 and the value at index 3; index 1 is not used.
        /// </summary>
        private List<PlotterDataRecord> ConvertDbQueryListToDataRecordList(DBQueryList QueryList)
        {

            List<PlotterDataRecord> retList = new List<PlotterDataRecord>();
            foreach (object[] item in (List<object>)QueryList)
            {
                retList.Add(new PlotterDataRecord((Guid)item[0], (DateTime)item[2], (double)item[3]));
            }
            return retList;
        }

        /// <summary>
        /// Loads all rows of the range, then sends them to one client in pieces of Limit rows 100
        /// ms apart and ends with an empty packet marked finished.
        /// </summary>
        private void GetDataRecordsFromDb(DateTime From, DateTime To, int Limit, int ClientID, DefIDs.PPCID ppcid = new PPCID(), bool bRequestFromClone = false, uint AutoId = 0)
        {
            string WhereClause = string.Empty;
            int offset = 0;
            DBQueryList dblist = new DBQueryList();
            bool IsFirstChunk = true;
            bool IsFinished = false;

            WhereClause = $"TimeStamp BETWEEN '{From.Ticks}' AND '{To.Ticks}' ORDER BY TimeStamp ASC ";
            try
            {
                lock (_LockQuery)
                {
                    // A mirror's request reads the table named with the given auto ID instead of
                    // this component's own table.
                    dblist = _pdb.GetRows(bRequestFromClone ? $"PlotterChannelDataTable.{AutoId}" : _pdb._TableName, WhereClause);
                    do
                    {
                        // With 2500 rows and Limit 1000 the pieces hold 1000, 1000 and 500 rows;
                        // the fourth pass finds nothing, sets IsFinished and ends the loop.
                        List<object> ChunkList = dblist.Skip(offset).Take(Limit).ToList();
                        if (ChunkList.Any())
                        {
                            if (bRequestFromClone)
                            {
                                this.SendQueryResult(ChunkList.ToList(), ClientID, IsFirstChunk, IsFinished, ppcid, true);
                            }
                            else
                            {
                                this.SendQueryResult(ChunkList.ToList(), ClientID, IsFirstChunk, IsFinished);
                            }
                            IsFirstChunk = false;
                        }
                        else
                        {
                            IsFinished = true;
                        }
                        offset += Limit;
                        Thread.Sleep(100);
                    } while (!IsFinished);

                    // The closing packet carries no rows and only signals the end, addressed the
                    // same way as the data pieces.
                    if (bRequestFromClone)
                    {
                        this.SendQueryResult(null, ClientID, false, true, ppcid, true);
                    }
                    else
                    {
                        this.SendQueryResult(null, ClientID, false, true);
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }

        }

        /// <summary>
        /// Results for a mirror are addressed to its PPCID and otherwise to this component;
        /// ClientID selects the single view that receives them.
        /// </summary>
        private void SendQueryResult(List<object> QueryResult, int ClientID, bool IsFirstChunk, bool IsFinished, DefIDs.PPCID ppcid = new PPCID(), bool bRequestFromClone = false)
        {
            PlotterDbResultTCDP resultPacket = null;
            if (bRequestFromClone)
            {
                resultPacket = new PlotterDbResultTCDP(ppcid);
            }
            else
            {
                resultPacket = new PlotterDbResultTCDP(this.GetID());
            }
            resultPacket.QueryResult = QueryResult;
            resultPacket.ClientID = ClientID;
            resultPacket.IsFirstChunk = IsFirstChunk;
            resultPacket.IsFinished = IsFinished;
            SendDataToSingleView(resultPacket);
        }

        /// <summary>
        /// Starts every channel at zero and flags it as received, so the first tick records a point
        /// for each channel and the live buffer is never empty.
        /// </summary>
        private void SetChannelValuesInit()
        {
            try
            {
                foreach (DefPlotter.PlotterChannel channel in Channels.Values)
                {
                    channel.NewValue = 0;
                    channel.bNewValueRecieved = true;
                    _ActualLiveDataList.SafeEnqueue(new PlotterDataRecord(channel.ChannelID, DateTime.Now.Ticks, 0));
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Archive requests are answered asynchronously in pieces of 1000 rows, so the caller is
        /// not blocked while the database is read.
        /// </summary>
        public override void DataReceivedFromViewModel(SydefenDataPacket value)
        {
            base.DataReceivedFromViewModel(value);

            if (value is PlotterArchivDataRequestTCDP)
            {
                var QueryParamDataRequest = value as PlotterArchivDataRequestTCDP;

                Task.Factory.StartNew(() => GetDataRecordsFromDb(QueryParamDataRequest.PlotterDateTimeFrom,
                                                        QueryParamDataRequest.PlotterDateTimeTo,
                                                        1000,
                                                         QueryParamDataRequest.ClientID));
            }
            else if (value is PlotterQueryParameterDataRequestTCDP)
            {
                var QueryParamDataRequest = value as PlotterQueryParameterDataRequestTCDP;
                if (QueryParamDataRequest != null)
                {
                    if (IsClone)
                    {
                        // A mirror owns no data of its own and passes the request with its auto
                        // ID, ID and query parameters to the facade.
                        ComponentModelFacade.Singleton.GetArchivDataRequestFromClone(AutoIncrementID, QueryParamDataRequest.ClientID, this.ID, QueryParamDataRequest.Parameter);
                    }
                    else
                    {

                        Task.Factory.StartNew(() => GetDataRecordsFromDb(QueryParamDataRequest.Parameter.dtFrom,
                                                                   QueryParamDataRequest.Parameter.dtTo,
                                                                   1000,
                                                                   QueryParamDataRequest.ClientID));

                    }

                }
            }

        }
        /// <summary>
        /// Runs the chunked query for a mirror's request on a background task; requests marked for
        /// export are not answered here.
        /// </summary>
        public void GetArchivDataRequestFromClone(uint AutoId, int ClientID, DefIDs.PPCID ID, DefPlotter.QueryParameter Param)
        {
            try
            {
                if (!Param.Export)
                {
                    Task.Run(() =>
                              GetDataRecordsFromDb(Param.dtFrom, Param.dtTo, 1000, ClientID, ID, true, AutoId));
                }
            }
            catch (Exception ex)
            {

                SimpleTrace.DebugError(ex.ToString());
            }

        }

        /// <summary>
        /// A null value is sent as 0; the value is scaled by the factor here, and the tick count is
        /// interpreted as local time.
        /// </summary>
        private void SendLiveDataToViewModel(string ChannelName, Guid ChannelID, double? Value, long TimeStamp, double Factor, PPCID ppcid)
        {
            var plotData = new PlotterLiveDataTCDP(ppcid);
            var nv = Value == null ? 0 : Value;
            plotData.Value = (double)nv * Factor;
            plotData.ChannelID = ChannelID;
            plotData.TimeStamp = new DateTime(TimeStamp, DateTimeKind.Local);
            this.SendDataToView(plotData);

        }
        #endregion

        #region IDataSore
        /// <summary>
        /// The identifier ends with the auto ID, so every plotter instance uses its own store.
        /// </summary>
        public string GetDataStoreIdentifier()
        {
            return "PlotterDB" + this.AutoIncrementID.ToString();
        }

        /// <summary>
        /// The store is keyed by the auto-increment ID, which also appears in the table names
        /// queried by the export code.
        /// </summary>
        public void ConnectToDataStore(IDatabaseAccess acc)
        {
            _pdb.Initialize(AutoIncrementID.ToString(), acc);
        }

        public void DisconnectFromDataStore()
        {
            _pdb.Uninitialize();
        }

        public void ConnectToRTConfigDataStore(ConfigDbAccessManager CDbAM)
        {
            _RTConfigValues = CDbAM;
        }

        public void DisconnectFromRTConfigDataStore()
        {
            _RTConfigValues = null;
        }
        #endregion
        /// <summary>
        /// Throws if the config store has not been connected yet, because _RTConfigValues is used
        /// without a null check.
        /// </summary>
        public object ConfigValuesLoad(string sName)
        {
            return _RTConfigValues.GetValue(base.AutoIncrementID, sName);
        }

        public void ConfigValuesStore(string sName, object Value)
        {
            if (_RTConfigValues != null)
            {
                _RTConfigValues.SetValue(this.AutoIncrementID, sName, Value);
            }
        }

        public ConfigDbAccessManager GetConfigManager()
        {
            return _RTConfigValues;
        }

        /// <summary>
        /// Only the channel list is persisted through the config store.
        /// </summary>
        public DefCommon.StringList GetPropertyNames()
        {
            DefCommon.StringList ret = new DefCommon.StringList();
            ret.Add("Channels");
            return ret;
        }

        /// <summary>
        /// Keeps the current channels when nothing is stored or the stored value is not a
        /// PlotterChannelList.
        /// </summary>
        private void ChannelDefinitionLoad()
        {
            DefPlotter.PlotterChannelList loadChannels = this.ConfigValuesLoad("Channels") as DefPlotter.PlotterChannelList;

            if (loadChannels != null)
            {
                CloneFrom = loadChannels.CloneFrom;
                Channels = loadChannels;
            }
        }

        #region Periodische aktualisierung

        /// <summary>
        /// Stops the timer on entry and restarts it in finally, so one tick never overlaps the next
        /// even when processing takes longer than the interval.
        /// </summary>
        private void UpdateTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                _UpdateTimer.Stop();

                // A mirror records nothing itself; the return still passes through finally, so its
                // timer keeps running.
                if (IsClone)
                    return;


                //Summenspeicher löschen
                foreach (var GroupID in _DictGroupSum.Keys)
                {
                    _DictGroupSum[GroupID].Value = 0;
                }
                DateTime CurrentTimeStamp = DateTime.Now;


                foreach (DefPlotter.PlotterChannel channel in Channels.Values)
                {
                    lock (_PlottLock)
                    {
                        // PlottValue runs before the last received value is updated, so its
                        // threshold compares the new value with the value from the previous tick.
                        PlottValue(channel, CurrentTimeStamp.Ticks);

                        SetChannelLastRecievedValue(channel.ChannelID, channel.NewValue);

                        if (channel.dValueToPlott.HasValue)
                        {
                            if (channel.dValueToPlott.HasValue)
                            {
                                // The live buffer, group sums and live packets use the channel's
                                // current value on every tick, while the database write in
                                // PlottValue depends on the threshold.
                                _ActualLiveDataList.SafeEnqueue(new PlotterDataRecord(channel.ChannelID, CurrentTimeStamp.Ticks, (channel.NewValue.Value * channel.Factor)));

                                //if Gruppierungsvariable
                                if (_DictGroupSum.ContainsKey(channel.GroupID))
                                {
                                    // Each channel adds its own scaled value, for example 3 with
                                    // factor 2 plus 4 with factor 1 gives a group sum of 10.
                                    _DictGroupSum[channel.GroupID].Value += (channel.NewValue.Value * channel.Factor);
                                }

                                SendLiveDataToViewModel(channel.Name, channel.ChannelID, channel.NewValue.Value, CurrentTimeStamp.Ticks, channel.Factor, this.ID);

                                // Every mirror receives the same live point under its own PPCID.
                                foreach (var ppcid in ClonePPCIDList)
                                {
                                    SendLiveDataToViewModel(channel.Name, channel.ChannelID, channel.NewValue.Value, CurrentTimeStamp.Ticks, channel.Factor, ppcid);
                                }
                            }
                        }
                    }

                }

                //Gruppensummen speichern und senden
                foreach (var groupSum in _DictGroupSum)
                {
                    _ActualLiveDataList.SafeEnqueue(new PlotterDataRecord(groupSum.Key, CurrentTimeStamp.Ticks, groupSum.Value.Value));
                    SendLiveDataToViewModel(groupSum.Value.ChannelName, groupSum.Key, groupSum.Value.Value, CurrentTimeStamp.Ticks, 1, this.ID);
                    _pdb.InsertPlotterData(groupSum.Value.ChannelName, CurrentTimeStamp.Ticks, groupSum.Value.Value, groupSum.Key);
                }
            }
            catch (ThreadAbortException ex)
            {
                Thread.ResetAbort();
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            finally
            {
                _UpdateTimer?.Start();
            }
        }


        /// <summary>
        /// Stores the value used as the comparison base on the next tick; a null value is stored as
        /// 0.
        /// </summary>
        private void SetChannelLastRecievedValue(Guid ChannelID, double? Value)
        {
            try
            {
                double newValue = Value == null ? 0 : (double)Value;
                if (_ChannelsLastRecievedValues.ContainsKey(ChannelID))
                {
                    _ChannelsLastRecievedValues[ChannelID] = newValue;
                }
                else
                {
                    _ChannelsLastRecievedValues.Add(ChannelID, newValue);
                }


            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Value in den Puffer schreiben
        /// </summary>
        /// <param name="channel"></param>
        /// <param name="LastValue"></param>
        private void PlottValue(DefPlotter.PlotterChannel channel, long timestamp, bool LastValue = false)
        {
            // 0 ist AKLWAYS
            try
            {
                if (channel.MinDiffFactor == 0)
                {
                    channel.dValueToPlott = channel.NewValue;
                    if (channel.dValueToPlott.HasValue)
                    {
                        _pdb.InsertPlotterData(channel.Name, timestamp, channel.dValueToPlott.Value, channel.ChannelID);

                    }
                    return;
                }

                if (channel.bNewValueRecieved == false) //Der Puffer soll nur gefüllt werden, wenn neue Werte aufgelaufen sind.
                {
                    return;
                }

                // A channel without a stored previous value takes its current value as the plotted
                // one before the threshold check.
                if (!_ChannelsLastRecievedValues.ContainsKey(channel.ChannelID))
                {
                    channel.dValueToPlott = channel.NewValue;
                }

                double ValueToPlott = channel.dValueToPlott == null ? 0 : (double)channel.dValueToPlott;
                if (IsGreaterThanMinDiff(channel, ref ValueToPlott))
                {
                    channel.dValueToPlott = ValueToPlott;
                    _pdb.InsertPlotterData(channel.Name, timestamp, channel.dValueToPlott.Value, channel.ChannelID);
                }

                // Clearing the flag means the next tick skips this channel until
                // SPInChannelReceived delivers a new value.
                channel.bNewValueRecieved = false;

            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }

        }

        /// <summary>
        /// Returns true and puts the new value into ValueToPlott when the change exceeds
        /// MinDiffFactor percent; a previous value of 0 always counts as a change.
        /// </summary>
        private bool IsGreaterThanMinDiff(DefPlotter.PlotterChannel channel, ref double ValueToPlott)
        {
            bool IsGreater = false;
            try
            {
                double NewValue = channel.NewValue == null ? 0 : (double)channel.NewValue;
                double oldValue = _ChannelsLastRecievedValues.ContainsKey(channel.ChannelID) ? _ChannelsLastRecievedValues[channel.ChannelID] : 0;
                if (oldValue != 0)
                {
                    // Old 50, new 55 gives 10 percent; with MinDiffFactor 5 the value is written,
                    // with MinDiffFactor 10 it is not, because the comparison is strictly greater.
                    double Factor = GetPercentageDifferenceII(NewValue, oldValue);
                    if (Factor > channel.MinDiffFactor)
                    {
                        IsGreater = true;
                        ValueToPlott = NewValue;
                    }
                }
                else
                {
                    IsGreater = true;
                    ValueToPlott = NewValue;
                }

            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }

            return IsGreater;
        }

        /// <summary>
        /// Returns the change relative to the old value in percent, for example 80 to 100 gives 25;
        /// an old value of 0 returns 0.
        /// </summary>
        private double GetPercentageDifferenceII(double NewValue, double OldValue)
        {
            double Factor = 0;
            if (OldValue != 0)
            {
                Factor = (Math.Abs(NewValue - OldValue)) / Math.Abs(OldValue);
            }
            return Factor * 100;
        }

        /// <summary>
        /// Measures the change relative to the mean of both values, for example 80 and 100 give 20
        /// / 90 * 100, about 22.2; when both sum to 0 the new value itself is returned.
        /// </summary>
        private double GetPercentageDifference(double NewValue, double OldValue)
        {
            double Factor = 0;
            double divider = NewValue + OldValue;
            if (divider == 0)
            {
                Factor = NewValue;
            }
            else
            {
                Factor = (NewValue - OldValue) / ((NewValue + OldValue) / 2) * 100;
            }

            return Math.Abs(Factor);
        }
        #endregion

        /// <summary>
        /// Sets a translated display name for dynamic properties by prefix and copies it to the
        /// registered property only when a name was produced.
        /// </summary>
        public override void GetAdditionalInfo(string spName, DefInfo.SharedPropertyInfo spinf)
        {
            if (string.IsNullOrEmpty(spName) || (spinf == null))
            {
                return;
            }
            var member = this.SharedProperties.GetSharedPropertyByInternalName(spName);
            try
            {
                if (spName.StartsWith("Visible"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "Plotter.SpFolderVisible");
                }
                else if (spName.StartsWith("Selected"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "Plotter.SpFolderSelected");
                }
                else if (spName.StartsWith("Count"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "Plotter.SpFolderCount");
                }
                else if (spName.StartsWith("Maximum"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "Plotter.SpFolderMaximum");
                }
                else if (spName.StartsWith("Minimum"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "Plotter.SpFolderMinimum");
                }
                else if (spName.StartsWith("Mean"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "Plotter.SpFolderMean");
                }
                else if (spName.StartsWith("StandardDeviation"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "Plotter.SpFolderStandardDeviation");
                }
                else if (spName.StartsWith("SeriesStyle"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "Plotter.SpSeriesType");
                }
            }
            catch (Exception e)
            {
                SimpleTrace.DebugError(e.ToString());
            }

            if (member != null && !string.IsNullOrEmpty(spinf.DisplayName))
            {
                member.DisplayName = spinf.DisplayName;
            }
        }

        /// <summary>
        /// Builds the display name from the translated folder text plus '#' and the part after the
        /// last '#'; on an error the original name is returned.
        /// </summary>
        private static string TranslateDynSpName(string spName, string resKey)
        {
            string retValue;
            try
            {
                int lastIndexHash = spName.LastIndexOf("#", StringComparison.Ordinal);
                string sChannelName = spName.Substring(lastIndexHash + 1, spName.Length - lastIndexHash - 1);

                retValue = PDRes.GetString(resKey) + "#" + sChannelName;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                retValue = spName;

            }
            return retValue;
        }


        /// <summary>
        /// One group's running sum for a tick together with the name used for sending and storing
        /// it.
        /// </summary>
        internal class GroupSumPacket
        {
            public GroupSumPacket() { }
            public string ChannelName { get; set; }
            public double Value { get; set; }
            public double Factor { get; set; }
        }
        /// <summary>
        /// Expects "from;to;ids" with both times as yyyy-MM-dd HH-mm-ss and space separated channel
        /// IDs; fewer than three parts or any failure returns null.
        /// </summary>
        public override Stream GetDataExportFile(object parameter)
        {
            Stream retValue = null;
            try
            {


                var filterValues = (parameter as string).Split(';');
                if (filterValues.Length > 2)
                {
                    DateTime fromDate = DateTime.ParseExact(filterValues[0], "yyyy-MM-dd HH-mm-ss", CultureInfo.InvariantCulture);
                    DateTime toDate = DateTime.ParseExact(filterValues[1], "yyyy-MM-dd HH-mm-ss", CultureInfo.InvariantCulture);
                    // Only tokens made entirely of hex digits are kept, so IDs written with dashes
                    // or braces are dropped; they are used as blob literals in the filter.
                    string[] channelGuids = filterValues[2].Split(' ').Where(IsHexValue).ToArray();

                    if (channelGuids != null && channelGuids.Length > 0)
                    {
                        string whereClause = GetExportDataWhereClause(fromDate, toDate, channelGuids);
                        string sSql = $"Select ChannelID, TimeStamp, Value from [PlotterChannelDataTable.{AutoIncrementID}] {whereClause} order by ChannelID";
                        var exportData = _pdb.SelectData(sSql);

                        // The CSV uses ';' as separator and the channel list to resolve channel
                        // names.
                        retValue = DbHelper.ExportDataTableToCsvStream(exportData, true, ";", Channels, false, true);
                    }
                    else
                    {
                        MemoryStream mem = new MemoryStream(Encoding.UTF8.GetBytes("No Data found... ."));
                        retValue = mem;
                    }
                }
            }
            catch (Exception e)
            {
                SimpleTrace.DebugError(e.ToString());
            }

            return retValue;
        }

        /// <summary>
        /// An empty or null token is rejected; otherwise every character must be a hex digit.
        /// </summary>
        private static bool IsHexValue(string value)
        {
            return !string.IsNullOrEmpty(value) && value.All(Uri.IsHexDigit);
        }

        /// <summary>
        /// Only the server holds the data, so other instances answer with a not available text; the
        /// export itself runs without being awaited.
        /// </summary>
        private void SPHandler_TriggerExportInput(object value, DateTime TimeStamp, SharedProperty sp)
        {
            try
            {
                if (!AppFunctions.IsServer())
                {
                    SPTriggerExportOutput.SendValue(VisualRes.COSUMPTIONEXPORT_NOT_AVAILABLE);
                    return;
                }

                ExportAllData();
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        /// <summary>
        /// Writes the table to a tab separated file in pages of 250000 rows and returns the newest
        /// exported timestamp, or DateTime.MinValue when no row was written.
        /// </summary>
        public async Task<DateTime> ExportAllData(string TargetFileName, DateTime? dtLastExportMaxDate = null)
        {
            DateTime dtMaxDateTime = await Task.Run(() =>
            {
                DateTime MaxDate = DateTime.MinValue;

                // The index is created before the lock is taken and before paging starts.
                _pdb.CreateIndex();
                lock (_Lock)
                {
                    Stopwatch sw = new Stopwatch();
                    DataTable dbResult = null;
                    StringBuilder sb = new StringBuilder();

                    int chunkLength = 250000;
                    int Offset = 0;
                    int ExportCounter = 0;
                    bool bAppendToExistingFile = false;
                    try
                    {
                        if (!Directory.Exists(Path.GetDirectoryName(TargetFileName)))
                        {
                            Directory.CreateDirectory(Path.GetDirectoryName(TargetFileName));
                        }
                        // Without a previous export date the file is deleted and rebuilt from all
                        // rows; with one, only newer rows are appended, unless the file is
                        // missing, which leads to a full export.
                        if (dtLastExportMaxDate == null)
                        {
                            File.Delete(TargetFileName);
                            bAppendToExistingFile = false;
                        }
                        else if (File.Exists(TargetFileName))
                            bAppendToExistingFile = true;
                        else
                            bAppendToExistingFile = false;

                        sw.Start();
                        do
                        {
                            Stopwatch sw_ChunkExport = new Stopwatch();
                            sw_ChunkExport.Start();
                            string WhereClauseExport = String.Empty;
                            if (bAppendToExistingFile)
                            {
                                WhereClauseExport = $"Select ChannelID, TimeStamp, Value from [PlotterChannelDataTable.{AutoIncrementID}] where TimeStamp > {dtLastExportMaxDate.Value.Ticks} order by ChannelID Limit {chunkLength} Offset {Offset}";
                            }
                            else
                            {
                                WhereClauseExport = $"Select ChannelID, TimeStamp, Value from [PlotterChannelDataTable.{AutoIncrementID}] order by ChannelID Limit {chunkLength} Offset {Offset}";
                            }
                            try
                            {
                                // Offset grows by one page per pass, so the loop ends when a page
                                // comes back empty; a query error ends it early through break.
                                dbResult = _pdb.SelectWithAdapter(WhereClauseExport);
                                sw_ChunkExport.Stop();
                                sw_ChunkExport.Reset();

                                if (dbResult.Rows.Count > 0)
                                {
                                    ExportPlotterTableToCsv(TargetFileName, dbResult, true, "\t", Channels, false);
                                    Thread.Sleep(200);
                                }

                                try
                                {

                                    if (dbResult?.Rows.Count > 0)
                                    {
                                        // Column 1 holds the timestamp as ticks; the largest value
                                        // over all pages becomes the result.
                                        var maxDate = dbResult.AsEnumerable().Select(myrow => myrow[1]).Max();
                                        DateTime MaxExportDate = new DateTime((long)maxDate);
                                        if (MaxExportDate > MaxDate)
                                        {
                                            MaxDate = MaxExportDate;
                                        }
                                    }
                                }
                                catch (Exception e)
                                {
                                    SimpleTrace.DebugError(e.ToString());
                                }


                                Offset += chunkLength;

                                ExportCounter++;
                            }
                            catch (Exception ex)
                            {
                                SimpleTrace.Error(ex.ToString());
                                break;
                            }
                        } while (dbResult.Rows.Count > 0);
                    }
                    catch (Exception ex)
                    {
                        SimpleTrace.DebugError(ex.ToString());
                    }
                    finally
                    {
                        dbResult?.Dispose();
                        sw.Stop();
                        sb.Clear();
                        sb = null;
                        // Forces a full collection with one compaction of the large object heap
                        // after the large page tables are released.
                        GCSettings.LargeObjectHeapCompactionMode = GCLargeObjectHeapCompactionMode.CompactOnce;
                        GC.Collect(GC.MaxGeneration, GCCollectionMode.Forced, false);
                    }
                }

                return MaxDate;
            });

            return dtMaxDateTime;
        }

        /// <summary>
        /// Appends rows to the file with channel IDs replaced by names, ticks by date text and
        /// values multiplied by the channel factor; rows of unknown channels are left out.
        /// </summary>
        public void ExportPlotterTableToCsv(string FileName, DataTable sourceTable, bool includeHeaders, string SeperateChar, DefPlotter.PlotterChannelList PlotterChannels, bool WithQuotes = true)
        {
            StringBuilder sb = new StringBuilder();
            try
            {
                List<string> headerItems = new List<string>();
                if (includeHeaders)
                {
                    List<string> itemsHeader = new List<string>();
                    foreach (DataColumn column in sourceTable.Columns)
                    {
                        if (WithQuotes)
                            itemsHeader.Add(QuoteValue(column.ColumnName));
                        else
                            itemsHeader.Add(column.ColumnName);
                    }
                    headerItems.Add(String.Join(SeperateChar, itemsHeader.ToArray()));
                }


                if (includeHeaders && headerItems.Count > 0)
                {
                    sb.AppendLine(headerItems[0]);
                }

                if (sourceTable.Rows.Count == 0)
                {
                    sb.AppendLine("No Data found ... .");
                }

                foreach (DataRow dbRow in sourceTable.Rows)
                {
                    var items = WithQuotes ? dbRow.ItemArray.Select(o => QuoteValue(o.ToString())).ToArray() : dbRow.ItemArray.Select(o => o.ToString()).ToArray();

                    // The match compares the lower-case text of the channel GUID with the first
                    // column's text.
                    DefPlotter.PlotterChannel plotterChannel = PlotterChannels.GetPlotterChannelCollection().FirstOrDefault(x => x.ChannelID.ToString().ToLower().Equals(items[0].ToLower()));
                    if (plotterChannel != null)
                    {
                        items[0] = plotterChannel.Name;
                        items[1] = new DateTime(long.Parse(items[1])).ToString();
                        // Value 2.5 with factor 4 is written as 10, formatted in the current
                        // culture.
                        items[2] = (double.Parse(items[2]) * plotterChannel.Factor).ToString(CultureInfo.CurrentCulture);
                        sb.AppendLine(String.Join(SeperateChar, items));
                    }
                }
                if (!string.IsNullOrEmpty(sb.ToString()))
                {
                    File.AppendAllText(FileName, sb.ToString());
                }


            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());

            }
            sb.Clear();
        }


        /// <summary>
        /// Wraps the value in double quotes and doubles inner quotes, so a"b becomes "a""b".
        /// </summary>
        public static string QuoteValue(string value)
        {
            return "\"" + value.Replace("\"", "\"\"") + "\"";
        }

        /// <summary>
        /// Builds a timestamp range filter and appends the channel IDs as an or-group of blob
        /// comparisons; with IDs ab and cd it adds And (ChannelID = (x'ab') or ChannelID = (x'cd')
        /// ).
        /// </summary>
        private string GetExportDataWhereClause(DateTime dtFrom, DateTime dtTo, string[] ChannelGuids)
        {
            string WhereClause = String.Empty;
            try
            {

                string tsClause = "Where TimeStamp >= {0} and TimeStamp <= {1} ";

                WhereClause = string.Format(tsClause, dtFrom.Ticks, dtTo.Ticks);
                // The timestamp part is never empty after formatting, so the channel group always
                // starts with "And ".
                string WherefilterClauseKey = string.IsNullOrEmpty(WhereClause) ? "Where " : "And ";
                string WherefilterClauseChannelIds = string.Empty;
                for (int i = 0; i < ChannelGuids.Length; i++)
                {
                    if (0 == WherefilterClauseChannelIds.Length)
                    {
                        WherefilterClauseChannelIds += WherefilterClauseKey + @" (ChannelID = (x'" + ChannelGuids[i] + @"') ";
                    }
                    else
                    {
                        WherefilterClauseChannelIds += @"or ChannelID = (x'" + ChannelGuids[i] + @"') ";
                    }

                    if (i == ChannelGuids.Length - 1)
                    {
                        WherefilterClauseChannelIds += ")";
                    }
                }
                if (WherefilterClauseChannelIds.Length > 0)
                {

                    WhereClause += WherefilterClauseChannelIds;
                }


            }
            catch (Exception e)
            {
                SimpleTrace.DebugError(e.ToString());
            }

            return WhereClause;
        }

        /// <summary>
        /// Runs one export at a time to a file named after the auto ID and reports the newest
        /// exported date through the output property.
        /// </summary>
        private async void ExportAllData()
        {
            try
            {
                if (!bExportRunning)
                {
                    bExportRunning = true;
                    SPTriggerExportOutput.SendValue(VisualRes.CONSUMPTIONEXPORT_IS_RUNNING);
                    var BasePath = Path.Combine(PathDef.CommonAppDataExportPath, $"Plotter_{AutoIncrementID}.csv");
                    // The previous result limits the export to newer rows; a result of
                    // DateTime.MinValue is turned back into null below, so the next export is a
                    // full one.
                    var dtLastExportDate = await ExportAllData(BasePath, _LastExportDate);
                    _LastExportDate = dtLastExportDate;
                    SPTriggerExportOutput.SendValue(string.Format(VisualRes.CONSUMPTIONEXPORT_LAST_DATE, _LastExportDate?.ToString(Thread.CurrentThread.CurrentCulture)));
                    if (_LastExportDate == DateTime.MinValue || _LastExportDate == null)
                    {
                        _LastExportDate = null;
                    }
                    bExportRunning = false;
                }

            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Set while an export runs so further triggers are ignored until it ends.
        /// </summary>
        private bool bExportRunning = false;

        /// <summary>
        /// Newest timestamp of the last export, or null when the next export should rewrite the
        /// whole file.
        /// </summary>
        private DateTime? _LastExportDate = null;
    }
}
