/*
 * Keeps the aggregated state of a tree of load-management channels up to date and manages the list
 * of charging users. When a channel changes, UpdateParentDistribution walks up its ancestors. At
 * each ancestor, UpdateDistributionData recomputes one aggregate from the children and publishes
 * it to shared properties and the DLM bridge: charging counts, per-phase currents, additional
 * source current or transferred energy. Effective limits are then refreshed before the next level
 * up. UpdateUsedUnusedCurrent turns a channel's stored currents into used, unused and free values.
 * User data comes in from CSV import or stored config, fills IdTags and _Property_Users, and
 * patches stations whose active tag matches. It is then written back to config and to a CSV file,
 * and a background DLM update is started.
 */
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.ComponentModel.Facade;
using Sydefen.ComponentProvider.Components.DLMv2;
using Sydefen.ComponentUtils.DLMv2;
using Sydefen.ComponentUtils.ModbusTcpClient;
using Sydefen.Component.Communication.Extentions;
using Sydefen.Component.Communication.Facade.Events;
using Sydefen.Component.Communication.Facade.Interface;
using Sydefen.DataPackets;
using Sydefen.DataPackets.DLMv2;
using Sydefen.Definitions;
using Sydefen.Definitions.Calendar;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.DataAccess;
using Sydefen.Definitions.DLMv2;
using Sydefen.Definitions.DlmBridge;
using Sydefen.Definitions.Modbus;
using Sydefen.Definitions.OCPP;
using Sydefen.Definitions.Paths;
using Sydefen.Layer.Communication.Definition.Interface;
using Sydefen.Layer.Communication.Definition.metadata;
using Sydefen.Utils;
using Sydefen.Utils.Database;
using Sydefen.Utils.Database.DLMv2;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Threading.Tasks;

namespace Sydefen.ComponentProvider.Components.DLMv2
{
    // The load management's names; the Modbus and mailer definitions imported here have their own.
    using HelperFunctions = Sydefen.Definitions.DLMv2.HelperFunctions;

    public partial class DLMv2Component : SydefenComponent, IDataConfigAccess, IDataStoreAccess
    {
        /// <summary>
        /// Pending MQTT messages as topic and raw payload pairs; ConcurrentQueue lets producers and
        /// a consumer on different threads enqueue and dequeue without their own lock.
        /// </summary>
        private ConcurrentQueue<MqttQueueObject> _mqttQueue = new ConcurrentQueue<MqttQueueObject>();
        private object mqttQueueRunningLock = new object();
        private int MqttQueueMaxSize = 5000;

        private List<string> _topics = new List<string>();

        private string compId = "";
        private string compName = "";
        private object runtimeDb = new object();
        private DateTime lastUpdateTriggeredByTotalLimitExceeded = DateTime.MinValue;

        private Dictionary<string, int> DlmBridgeSubscriptions = new Dictionary<string, int>();
        private Dictionary<string, int> ChargeHistoryBridgeSubscriptions = new Dictionary<string, int>();

        private Dictionary<string, Channel> _mapChannelByStationId = new Dictionary<string, Channel>();

        private Dictionary<string, Dictionary<int, DbIdData>> DbIds = new Dictionary<string, Dictionary<int, DbIdData>>();
        private Dictionary<string, string> KnownChargeStationsOcpp = new Dictionary<string, string>();

        private DLMv2DatabaseAccessLayer _DB = new DLMv2DatabaseAccessLayer();

        private Dictionary<string, string> _channelMapNameToId = new Dictionary<string, string>();
        /// <summary>
        /// Maps a channel ID to a full hierarchical shared-property name; GetSpNameBase prefers an
        /// entry here over its default "ParentId#Name" form.
        /// </summary>
        private Dictionary<int, string> _fullHirarchiecalNames = new Dictionary<int, string>();
        private bool DriverActivated = true;
        private int VerboseLevel = 1;

        /// <summary>
        /// Both well-known GUIDs are built from the same literal, so they compare equal to each
        /// other.
        /// </summary>
        public static readonly Guid AllUsersGuid = new Guid("11111111-2222-3333-4444-123456789012");
        public static readonly Guid AllStationsGuid = new Guid("11111111-2222-3333-4444-123456789012");

        private Dictionary<string, IdTagData> IdTags = new Dictionary<string, IdTagData>();
        public CalendarAppointmentList _StationsAppointments = new CalendarAppointmentList();
        private CalendarOutputList _UserListForCalendarEditor = new CalendarOutputList();
        private CalendarOutputList _StationsListForCalendarEditor = new CalendarOutputList();

        private string componentName = "DLM";

        /// <summary>
        /// These are seeded from the local clock when the component object is constructed, not when
        /// it starts running.
        /// </summary>
        private int _lastHour = DateTime.Now.Hour;
        private int _lastMonth = DateTime.Now.Month;
        private int _lastYear = DateTime.Now.Year;
        private DateTime _lastTotalRuntimeSave = DateTime.Now;

        /// <summary>
        /// Pairs one MQTT topic with its payload; the constructor keeps the given array reference
        /// as it is.
        /// </summary>
        private class MqttQueueObject
        {
            public string Topic;
            public byte[] Raw;

            public MqttQueueObject(string topic, byte[] raw)
            {
                this.Topic = topic;
                this.Raw = raw;
            }
        }

        public partial class SpInfos
        {
            public Type TypeSending;
            public Type[] TypeReciving;
            public SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate Handler;
            public List<ChannelTypes> ChannelTypes;
        }

        /// <summary>
        /// Chooses the phase for the channel's PhaseRotation: L1L3L2 and L3L2L1 give L2, L2L3L1 and
        /// L2L1L3 give L3, and L1L2L3, Default or any rotation not listed keep the initial L1.
        /// </summary>
        private Phases GetRealPhaseL1(Channel channel)
        {
            Phases p = Phases.L1;
            switch (channel.PhaseRotation)
            {
                case PhaseRotation.L1L2L3:
                case PhaseRotation.Default:
                    p = Phases.L1;
                    break;
                case PhaseRotation.L1L3L2:
                case PhaseRotation.L3L2L1:
                    p = Phases.L2;
                    break;
                case PhaseRotation.L2L3L1:
                case PhaseRotation.L2L1L3:
                    p = Phases.L3;
                    break;
            }
            return p;
        }

        /// <summary>
        /// Recursive walk to the root: each ancestor is re-aggregated before its own parent,
        /// because the parent sums the values this step has just written. A channel missing from
        /// ChannelsById or without a Parent ends the walk. Parent links must form a tree without
        /// cycles, or the recursion never stops.
        /// </summary>
        private void UpdateParentDistribution(Channel channel, ChangedItem changedItem, Phases? phase = null)
        {
            DlmChannelData ownData = GetChannelData(channel);
            if (ownData != null)
            {
                if (ownData.Parent != null)
                {
                    // UpdateDistributionData only writes the parent's aggregate for the one
                    // changed item, so callers pass the same changedItem and phase all the way up.
                    bool continueUpdate = UpdateDistributionData(ownData.Parent, changedItem, phase);

                    // Limits are refreshed for every ancestor visited, even when continueUpdate is
                    // false, so they always reflect the freshly aggregated values.
                    UpdateEffectiveLimits(ownData.Parent.Channel);
                    if (continueUpdate)
                    {
                        UpdateParentDistribution(ownData.Parent.Channel, changedItem, phase);
                    }
                }
            }
        }

        /// <summary>
        /// Recomputes one aggregate of channelData from its direct children (or, for
        /// AdditionalSources, its additional power sources) and publishes it. The current cases
        /// need a phase and do nothing without one. The return value is initialised true and no
        /// branch changes it, so the upward walk continues after every case, including after a
        /// caught exception.
        /// </summary>
        private bool UpdateDistributionData(DlmChannelData channelData, ChangedItem changedItem, Phases? phase = null)
        {
            bool continueParentUpdate = true;
            string spName;

            double energy = 0;

            try
            {
                switch (changedItem)
                {
                    // Counts over charging children only. Chargepoints add 1 and stations add
                    // their own count, both to the total and to the local count. Charging areas
                    // add their count to the total only. Example: a charging chargepoint, a
                    // charging station with 3 and a charging area with 4 give total 8, local 4,
                    // and both flags true.
                    case ChangedItem.IsCharging:
                        bool isCharging = false;
                        bool isChargingLocal = false;
                        int chargingChargepoints = 0;
                        int chargingChargepointsLocal = 0;
                        foreach (DlmChannelData child in channelData.Childs)
                        {
                            if (child.Channel.IsCharging == true)
                            {
                                if (child.Channel.Type == ChannelTypes.Chargepoint)
                                {
                                    chargingChargepoints += 1;
                                    chargingChargepointsLocal += 1;
                                    isChargingLocal = true;
                                }
                                else if (child.Channel.Type == ChannelTypes.Station)
                                {
                                    chargingChargepoints += child.Channel.NumberOfChargingChargepoints;
                                    chargingChargepointsLocal += child.Channel.NumberOfChargingChargepoints;
                                    isChargingLocal = true;
                                }
                                else if (child.Channel.Type == ChannelTypes.ChargingArea)
                                {
                                    chargingChargepoints += child.Channel.NumberOfChargingChargepoints;
                                }
                                // Any charging child sets the total flag, including types that add
                                // nothing to the counts; isChargingLocal needs a charging
                                // chargepoint or station.
                                isCharging = true;
                            }
                        }

                        channelData.Channel.NumberOfChargingChargepoints = chargingChargepoints;
                        channelData.Channel.NumberOfChargingChargepointsLocale = chargingChargepointsLocal;
                        channelData.Channel.IsCharging = isCharging;
                        channelData.Channel.IsChargingLocale = isChargingLocal;
                        spName = GetSpNameBase(channelData.Channel);

                        // The plain suffixes receive the local values and the "Total" suffixes the
                        // whole-subtree values; the bridge keys below follow the same split.
                        SetSp(SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(spName, SpSuffixDef.SpSuffix.DistributionAtLeastOneCharging)), isChargingLocal);
                        SetSp(SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(spName, SpSuffixDef.SpSuffix.DistributionAtLeastOneChargingTotal)), isCharging);
                        SetSp(SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(spName, SpSuffixDef.SpSuffix.DistributionChargingChargepoints)), chargingChargepointsLocal);
                        SetSp(SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(spName, SpSuffixDef.SpSuffix.DistributionChargingChargepointsTotal)), chargingChargepoints);

                        SendDataToDlmBridge(channelData.Channel, DlmBridgeDataKeys.DistributionAtLeastOneChargingTotal, isCharging);
                        SendDataToDlmBridge(channelData.Channel, DlmBridgeDataKeys.DistributionAtLeastOneCharging, isChargingLocal);
                        SendDataToDlmBridge(channelData.Channel, DlmBridgeDataKeys.DistributionChargingChargepointsTotal, chargingChargepoints);
                        SendDataToDlmBridge(channelData.Channel, DlmBridgeDataKeys.DistributionChargingChargepoints, chargingChargepointsLocal);
                        break;

                    case ChangedItem.CurrentMeassured:
                        // When no usable measurement exists, inflow for the phase is derived from
                        // the children's outflow. The Phases.All AdditionalCurrent written by the
                        // AdditionalSources case is subtracted from it. Example: children drawing
                        // 10 A and 6 A with 4 A of additional sources give 12 A as OthersInLocal.
                        if ((channelData.Channel.MeassurementType == MeassurementType.Overridden) || !channelData.Channel.MeasurementValid)
                        {
                            //Wenn die Stromaufnahme bekannt ist, können wir den Stromfluss berechnen
                            double othersCurrentThisPhase = 0;

                            if (phase != null)
                            {
                                foreach (DlmChannelData child in channelData.Childs)
                                {
                                    othersCurrentThisPhase += child.Channel.GetCurrent(CurrentValues.OthersOutLocal, phase.Value);
                                }

                                // AdditionalCurrent is stored under Phases.All, so the same value
                                // is subtracted on whichever phase is being recomputed.
                                double gridCurrentThisPhase = channelData.Channel.GetCurrent(CurrentValues.AdditionalCurrent, Phases.All);
                                double calculatedCurrentThisPhase = othersCurrentThisPhase - gridCurrentThisPhase;

                                //Den Ressourcen ist alles unbekannt bzw. fließt nur über diese Ressource
                                channelData.Channel.SetCurrent(CurrentValues.OthersInLocal, phase.Value, calculatedCurrentThisPhase);

                                CalcCurrentOther(channelData.Channel, phase.Value);
                            }
                        }

                        // CalcCurrentOther runs for measured channels too, so this path
                        // recalculates the other current for every channel it reaches.
                        CalcCurrentOther(channelData.Channel, phase.Value);
                        break;


                    // Only charging-area children are summed here; this channel's own outflow is
                    // added separately. Example: areas with 5 A and 7 A and an own outflow of 3 A
                    // give 12 A to all children and 15 A in total.
                    case ChangedItem.CurrentOther:
                        #region CurrentOther

                        double othersCurrentT = 0;

                        if (phase != null)
                        {
                            foreach (DlmChannelData child in channelData.Childs)
                            {
                                if (child.Channel.Type == ChannelTypes.ChargingArea)
                                {
                                    othersCurrentT += child.Channel.GetCurrent(CurrentValues.OthersOut, phase.Value);
                                }
                            }

                            double totalOut = othersCurrentT + channelData.Channel.GetCurrent(CurrentValues.OthersOutOwn, phase.Value);

                            channelData.Channel.SetCurrent(CurrentValues.OthersOutLocalToAllChilds, phase.Value, othersCurrentT);
                            // The total is stored as this channel's OthersOut, which is exactly
                            // what the parent reads from its charging-area children on the next
                            // level up.
                            channelData.Channel.SetCurrent(CurrentValues.OthersOut, phase.Value, totalOut);

                            spName = GetSpNameBase(channelData.Channel);

                            SetSp(SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(spName, SpSuffixDef.SpSuffix.CurrentOutOtherOffAllChilds, (int)phase.Value)), othersCurrentT);
                            SetSp(SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(spName, SpSuffixDef.SpSuffix.CurrentOutOtherTotal, (int)phase.Value)), totalOut);

                            SendDataToDlmBridge(channelData.Channel, DlmBridgeDataKeys.CurrentOutOtherTotal, totalOut, (int)phase.Value);
                        }
                        #endregion
                        break;

                    // Chargepoint and station children feed the first sum and charging-area
                    // children the second. Example: two chargepoints at 16 A each and one area at
                    // 20 A give 32 A, 20 A and 52 A.
                    case ChangedItem.CurrentCharge:
                        #region CurrentCharge
                        double chargingCurrentChargepoints = 0;
                        double chargingCurrentOthers = 0;
                        double chargingCurrentTotal = 0;

                        if (phase != null)
                        {
                            foreach (DlmChannelData child in channelData.Childs)
                            {
                                if (child.Channel.Type == ChannelTypes.Chargepoint || child.Channel.Type == ChannelTypes.Station)
                                {
                                    chargingCurrentChargepoints += child.Channel.GetCurrent(CurrentValues.ChargeOut, phase.Value);
                                }
                                else if (child.Channel.Type == ChannelTypes.ChargingArea)
                                {
                                    chargingCurrentOthers += child.Channel.GetCurrent(CurrentValues.ChargeOut, phase.Value);
                                }
                            }
                            chargingCurrentTotal = chargingCurrentChargepoints + chargingCurrentOthers;

                            channelData.Channel.SetCurrent(CurrentValues.ChargeOutToAllChilds, phase.Value, chargingCurrentChargepoints);
                            channelData.Channel.SetCurrent(CurrentValues.ChargeOutLocal, phase.Value, chargingCurrentOthers);
                            // ChargeOut holds the combined value, so a parent summing its
                            // children's ChargeOut gets whole-subtree totals level by level.
                            channelData.Channel.SetCurrent(CurrentValues.ChargeOut, phase.Value, chargingCurrentTotal);

                            spName = GetSpNameBase(channelData.Channel);
                            // The chargepoint sum goes to CurrentOutCharge and
                            // CurrentOutChargeTotal on the bridge, while the shared property
                            // CurrentOutChargeTotal and bridge key CurrentInChargeTotal carry the
                            // combined value.
                            SetSp(SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(spName, SpSuffixDef.SpSuffix.CurrentOutCharge, (int)phase.Value)), chargingCurrentChargepoints);
                            SetSp(SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(spName, SpSuffixDef.SpSuffix.CurrentOutChargeOffAllChilds, (int)phase.Value)), chargingCurrentOthers);
                            SetSp(SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(spName, SpSuffixDef.SpSuffix.CurrentOutChargeTotal, (int)phase.Value)), chargingCurrentTotal);

                            SendDataToDlmBridge(channelData.Channel, DlmBridgeDataKeys.CurrentOutChargeTotal, chargingCurrentChargepoints, (int)phase.Value);
                            SendDataToDlmBridge(channelData.Channel, DlmBridgeDataKeys.CurrentInChargeTotal, chargingCurrentTotal, (int)phase.Value);
                        }
                        #endregion
                        break;

                    // The channel's own additional current is the sum over its additional power
                    // sources, not over its children; with none it becomes 0.
                    case ChangedItem.AdditionalSources:
                        #region Additional sources
                        double additionalCurrent = 0;
                        double additionalCurrentOffAllChilds = 0;
                        foreach (DlmChannelData child in channelData.AdditionalPowersources)
                        {
                            additionalCurrent += child.Channel.AdditionalCurrent;
                        }
                        channelData.Channel.AdditionalCurrent = additionalCurrent;

                        // Supply is recalculated for all three phases, because AdditionalCurrent
                        // is a single value not tied to one phase.
                        CalcCurrentSuply(channelData.Channel, Phases.L1);
                        CalcCurrentSuply(channelData.Channel, Phases.L2);
                        CalcCurrentSuply(channelData.Channel, Phases.L3);

                        // Each child contributes its own sources plus everything below it, so the
                        // sum covers the whole subtree. Example: child A with 2 A own and 3 A
                        // below, and child B with 0 A own and 5 A below, give 10 A.
                        foreach (DlmChannelData child in channelData.Childs)
                        {
                            additionalCurrentOffAllChilds += child.Channel.AdditionalCurrent;
                            additionalCurrentOffAllChilds += child.Channel.AdditionalCurrentOfAllChilds;
                        }
                        channelData.Channel.AdditionalCurrentOfAllChilds = additionalCurrentOffAllChilds;
                        spName = GetSpNameBase(channelData.Channel);
                        SetSp(SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(spName, SpSuffixDef.SpSuffix.DistributionAdditionalSourceCurrents)), additionalCurrent);
                        SetSp(SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(spName, SpSuffixDef.SpSuffix.DistributionAdditionalSourceCurrentsOffAllChilds)), additionalCurrentOffAllChilds);
                        SetSp(SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(spName, SpSuffixDef.SpSuffix.DistributionAdditionalSourceCurrentsTotal)), additionalCurrent + additionalCurrentOffAllChilds);

                        // The own-plus-subtree figure is what the CurrentMeassured case later
                        // subtracts when it derives a channel's inflow.
                        channelData.Channel.SetCurrent(CurrentValues.AdditionalCurrent, Phases.All, additionalCurrent + additionalCurrentOffAllChilds);
                        #endregion
                        break;

                    // Sums the local outflow of charging-area children into ChildChargersInLimit
                    // for the phase; nothing is published for this item.
                    case ChangedItem.CurrentSupply:
                        #region "Get" current loads
                        double totalLimitLoad = 0;
                        if (phase != null)
                        {
                            foreach (DlmChannelData child in channelData.Childs)
                            {
                                if (child.Channel.Type == ChannelTypes.ChargingArea)
                                {
                                    totalLimitLoad += child.Channel.GetCurrent(CurrentValues.OthersOutLocal, phase.Value);
                                }
                            }
                            channelData.Channel.SetCurrent(CurrentValues.ChildChargersInLimit, phase.Value, totalLimitLoad);
                        }
                        #endregion
                        break;


                    // Same pattern as CurrentSupply, but it sums the children's OthersOutLimit
                    // into ChildChargersOutLimit.
                    case ChangedItem.CurrentTotal:
                        #region Current out limit
                        double totalLimitOut = 0;
                        if (phase != null)
                        {
                            foreach (DlmChannelData child in channelData.Childs)
                            {
                                if (child.Channel.Type == ChannelTypes.ChargingArea)
                                {
                                    totalLimitOut += child.Channel.GetCurrent(CurrentValues.OthersOutLimit, phase.Value);
                                }
                            }

                            channelData.Channel.SetCurrent(CurrentValues.ChildChargersOutLimit, phase.Value, totalLimitOut);
                        }
                        #endregion
                        break;

                    // Adds EnergyTransferedTotal of every child whatever its type; with no
                    // children the channel's total becomes 0. Only the shared property is
                    // published, not the bridge.
                    case ChangedItem.EnergyTransfered:
                        energy = 0;
                        foreach (DlmChannelData child in channelData.Childs)
                        {
                            energy += child.Channel.EnergyTransferedTotal;
                        }
                        channelData.Channel.EnergyTransferedTotal = energy;
                        spName = GetSpNameBase(channelData.Channel);
                        SetSp(SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(spName, SpSuffixDef.SpSuffix.DistributionTransferedEnergy)), energy);
                        break;
                }
            }
            catch (Exception ex)
            {
                // Failures are logged with errorFlag false, and the method still returns true, so
                // the walk to the parent goes on.
                PrintMessageToDebugSp($"UpdateDistributionData() Exception processing channel {channelData.Channel.Name} changedItem={changedItem}, phase={phase}: {ex.Message}", errorFlag: false, verboseLevel: 1);
            }

            return continueParentUpdate;
        }


        /// <summary>
        /// Each value is published only when ValueChanged reports a difference for its key, so
        /// repeated calls with unchanged currents send nothing.
        /// </summary>
        private void UpdateUsedUnusedCurrent(Channel channel)
        {
            string spName = GetSpNameBase(channel);
            // "Used" is the highest phase value of OthersOutLimit. Example: 20 A used with 32 A
            // assigned gives 12 A unused, and with 63 A effective maximum gives 43 A free. Either
            // result goes negative when usage exceeds the reference.
            double current = channel.GetMaxPhaseCurrent(CurrentValues.OthersOutLimit);

            if (channel.ValueChanged(SpSuffixDef.SpSuffix.CurrentUsed, current))
            {
                SetSp(SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(spName, SpSuffixDef.SpSuffix.CurrentUsed)), current);
                SendDataToDlmBridge(channel, DlmBridgeDataKeys.CurrentUsed, current);
            }

            double currentUnused = channel.CurrentAssigned - current;
            if (channel.ValueChanged(SpSuffixDef.SpSuffix.CurrentUnused, currentUnused))
            {
                SetSp(SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(spName, SpSuffixDef.SpSuffix.CurrentUnused)), currentUnused);
                SendDataToDlmBridge(channel, DlmBridgeDataKeys.CurrentUnused, currentUnused);
            }

            // Per-phase values use the local outflow and are keyed as the suffix plus "_L" and the
            // phase number. The loop relies on L1 to L3 being consecutive enum values.
            for (int p = (int)Phases.L1; p <= (int)Phases.L3; p++)
            {
                current = channel.GetCurrent(CurrentValues.OthersOutLocal, (Phases)p);
                currentUnused = channel.CurrentAssigned - current;
                if (channel.ValueChanged($"{ SpSuffixDef.SpSuffix.CurrentUnused}_L{p}", currentUnused))
                {
                    SetSp(SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(spName, SpSuffixDef.SpSuffix.CurrentUnused, p)), currentUnused);
                    SendDataToDlmBridge(channel, DlmBridgeDataKeys.CurrentUnused, currentUnused, p);
                }
            }

            current = channel.GetMaxPhaseCurrent(CurrentValues.OthersOutLimit);
            double currentFree = channel.MaxCurrent_Effective - current;
            if (channel.ValueChanged(SpSuffixDef.SpSuffix.CurrentFree, currentFree))
            {
                SetSp(SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(spName, SpSuffixDef.SpSuffix.CurrentFree)), currentFree);
                SendDataToDlmBridge(channel, DlmBridgeDataKeys.CurrentFree, currentFree);
            }
            for (int p = (int)Phases.L1; p <= (int)Phases.L3; p++)
            {
                current = channel.GetCurrent(CurrentValues.OthersOutLocal, (Phases)p);
                currentFree = channel.MaxCurrent_Effective - current;
                if (channel.ValueChanged($"{ SpSuffixDef.SpSuffix.CurrentFree}_L{p}", currentFree))
                {
                    SetSp(SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(spName, SpSuffixDef.SpSuffix.CurrentFree, p)), currentFree);
                    SendDataToDlmBridge(channel, DlmBridgeDataKeys.CurrentFree, currentFree, p);
                }
            }
        }

        /// <summary>
        /// Default name is "ParentId#Name", for example parent 3 and name "Garage" give "3#Garage";
        /// a hierarchical name registered for the channel ID replaces it.
        /// </summary>
        private string GetSpNameBase(Channel channel)
        {
            string spName = $"{channel.ParentId}#{channel.Name}";
            if (_fullHirarchiecalNames.ContainsKey(channel.ID))
            {
                spName = _fullHirarchiecalNames[channel.ID];
            }
            return spName;
        }

        /// <summary>
        /// Works for any channel, not just stations; returns null when the ID is not in
        /// ChannelsById, and every caller in this file checks for that.
        /// </summary>
        private DlmChannelData GetChannelData(Channel station)
        {
            if (ChannelsById.ContainsKey(station.ID))
            {
                return ChannelsById[station.ID];
            }
            return null;
        }

        /// <summary>
        /// The tag is upper-cased before lookup, so it only matches keys stored upper-case. An
        /// unknown tag returns its upper-cased form, for example "ab12" gives "AB12", and a null
        /// tag throws.
        /// </summary>
        private string GetUser(string idTag)
        {
            idTag = idTag.ToUpper();
            string ret = idTag;
            if (IdTags.ContainsKey(idTag))
            {
                ret = IdTags[idTag].Name;
            }

            return ret;
        }

        private void SendUserListToSp()
        {
            List<string> csvData = IdTagData.GetCsvLines(IdTags);
            // Nothing is sent when the output property is not set; lines are joined with the
            // platform newline.
            _spOutUsersCsv?.SendValue(String.Join(Environment.NewLine, csvData));
        }

        /// <summary>
        /// Restores users and per-channel settings from stored config. Each stored object is used
        /// only if its runtime type is exactly the expected one; a derived type or null is ignored.
        /// </summary>
        private void LoadConfigValues()
        {
            object obj = ConfigValuesLoad("IdTagData");
            if (obj != null)
            {
                if (obj.GetType() == typeof(IdTagChannelList))
                {
                    _Property_Users = obj as IdTagChannelList;
                    // The user list has just been replaced, so the tag dictionary is rebuilt from
                    // it.
                    InitIdTagWithUserList();
                }
            }

            obj = ConfigValuesLoad("Channels");
            if (obj != null)
            {
                if (obj.GetType() == typeof(ChannelList))
                {
                    // Only OnlySelfProducedCurrent is carried over, from the first stored channel
                    // with the same ID. Channels with no stored match keep their current setting.
                    foreach (Channel newChannel in _Property_Channels.Values)
                    {
                        foreach (Channel oldChannel in (obj as ChannelList).Values)
                        {
                            if (oldChannel.ID.Equals(newChannel.ID) == true)
                            {
                                newChannel.OnlySelfProducedCurrent = oldChannel.OnlySelfProducedCurrent;
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds a new dictionary instead of clearing the old one, keyed by the tag exactly as
        /// stored. When two users share a tag, the first one wins.
        /// </summary>
        private void InitIdTagWithUserList()
        {
            IdTags = new Dictionary<string, IdTagData>();
            foreach (IdTagChannel user in _Property_Users.Values)
            {
                if (IdTags.ContainsKey(user.IdTag) == false)
                {
                    IdTags.Add(user.IdTag, new IdTagData()
                    {
                        AllowedChargingPoints = user.AllowedChargingPoints,
                        ExpirationDate = user.ExpirationDate,
                        IdTag = user.IdTag,
                        MailAddresses = user.MailAddresses,
                        MinCurrent = user.MinCurrent,
                        MaxCurrent = user.MaxCurrent,
                        PvOnly = user.PvOnly,
                        Name = user.Name,
                        Priority = user.Priority,
                        RestrictAccessByCalendar = user.RestrictAccessByCalendar,
                        RestrictAccessToSpecificChargingPoints = user.RestrictAccessToSpecificChargingPoints,
                        SendAfterTransaction = user.SendAfterTransaction,
                        SendMonthly = user.SendMonthly,
                        guid = user.Guid,
                    });
                }
            }
        }

        /// <summary>
        /// Replaces the user list from CSV lines in one step: either all lines parse and everything
        /// is swapped, or nothing changes and the bad lines are logged. The closing steps after the
        /// try block run in both cases, and even after an exception.
        /// </summary>
        private void ImportIdTags(string[] lines, bool sendKnownIdTags = true)
        {
            try
            {
                // Existing name to GUID pairs are collected so the importer can give users already
                // known by name their previous GUID; for duplicate names the first GUID is kept.
                Dictionary<string, Guid> nameGuidPairs = new Dictionary<string, Guid>();

                Dictionary<string, IdTagData> newIdTags;
                List<string> errorLines;
                lock (IdTags)
                {
                    foreach (IdTagData data in IdTags.Values)
                    {
                        if (nameGuidPairs.ContainsKey(data.Name) == false)
                        {
                            nameGuidPairs.Add(data.Name, data.guid);
                        }
                    }
                }

                if (IdTagData.ImportCsvLines(lines, out newIdTags, out errorLines, false, nameGuidPairs))
                {
                    lock (IdTags)
                    {
                        // The dictionary reference is swapped under the lock instead of being
                        // filled in place.
                        IdTags = newIdTags;
                    }
                    _mailer?.UpdateIdtags(IdTags);
                    _Property_Users = new IdTagChannelList();

                    // Users get fresh sequential IDs starting at 0, in the order of the imported
                    // dictionary.
                    int newId = 0;
                    foreach (IdTagData idTagData in newIdTags.Values)
                    {
                        PrintMessageToDebugSp($"Import idtag {idTagData.IdTag} (Prio={idTagData.Priority} / Min={idTagData.MinCurrent} / Max={idTagData.MaxCurrent}).", verboseLevel: 1);

                        try
                        {
                            IdTagChannel channel = new IdTagChannel()
                            {
                                ID = newId++,
                                IdTag = idTagData.IdTag,
                                Name = idTagData.Name,
                                ExpirationDate = idTagData.ExpirationDate != null ? idTagData.ExpirationDate.Value : DateTime.MaxValue,
                                RestrictAccessToSpecificChargingPoints = idTagData.RestrictAccessToSpecificChargingPoints,
                                AllowedChargingPoints = idTagData.AllowedChargingPoints,
                                RestrictAccessByCalendar = idTagData.RestrictAccessByCalendar,
                                MailAddresses = idTagData.MailAddresses,
                                SendAfterTransaction = idTagData.SendAfterTransaction,
                                SendMonthly = idTagData.SendMonthly,
                                Priority = idTagData.Priority,
                                MinCurrent = idTagData.MinCurrent,
                                MaxCurrent = idTagData.MaxCurrent,
                                PvOnly = idTagData.PvOnly,
                                Guid = idTagData.guid,
                            };
                            _Property_Users.AddCandidate(channel);

                            foreach (Channel potentialStation in _Property_Channels.Values)
                            {
                                try
                                {
                                    // A chargepoint whose active tag matches the imported one gets
                                    // the new user's limits, priority and self-produced-only flag
                                    // right away, and its effective limits are recomputed.
                                    if (potentialStation.Type == ChannelTypes.Chargepoint)
                                    {
                                        if ((potentialStation.CurrentIdTag != null) && (potentialStation.CurrentIdTag.IdTag == idTagData.IdTag))
                                        {
                                            PrintMessageToDebugSp($"Id tag is currently used by station {potentialStation.Name}. Patch station user data (Prio={idTagData.Priority} / Min={idTagData.MinCurrent} / Max={idTagData.MaxCurrent})", verboseLevel: 1);
                                            potentialStation.CurrentIdTag = idTagData;
                                            potentialStation.MinCurrent_User = idTagData.MinCurrent;
                                            potentialStation.MaxCurrent_User = idTagData.MaxCurrent;
                                            potentialStation.Priority_User = idTagData.Priority;
                                            potentialStation.OnlySelfProducedCurrent_User = idTagData.PvOnly;
                                            UpdateEffectiveLimits(potentialStation);
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {

                                }
                            }
                        }
                        catch (Exception ex)
                        {

                        }
                    }
                    // The new user list is persisted first, then IdTags is rebuilt from that list,
                    // so the in-memory dictionary matches what was stored.
                    ConfigValuesStore("IdTagData", _Property_Users);
                    InitIdTagWithUserList();

                    PrintMessageToDebugSp("User import succeeded.", verboseLevel: 1);

                    GenerateResourceListForCalendar();
                    SendDataToCalendarEditor();

                    // Passing null writes to the default file location chosen by
                    // StoreIdTagsToFile.
                    StoreIdTagsToFile(null);
                }
                else
                {
                    string linesError = "";
                    foreach (string newLine in errorLines)
                    {
                        linesError += newLine + Environment.NewLine;
                    }
                    PrintMessageToDebugSp($"Found some errors in the following lines. Do not update user list: {Environment.NewLine}" + linesError, errorFlag: true, verboseLevel: 1);
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("Exception during import: " + ex.Message, errorFlag: true, verboseLevel: 1);
            }

            // Known tags are sent and a DLM update is started whatever the import result. The
            // update runs on a thread-pool task that is not awaited, so this method returns before
            // it finishes.
            if (sendKnownIdTags)
            {
                SendKnownIdTags(null);
            }
            PrintMessageToDebugSp("Initiate DLM Update - ImportIdTags", verboseLevel: 1);
            Task.Factory.StartNew(() =>
            {
                _dlm?.Update();
            });
        }

        private bool StoreIdTagsToFile(string filename = null)
        {
            bool ret = false;
            if (string.IsNullOrEmpty(filename))
            {
                filename = PathDef.SydefenServiceFolder + @"\DLM\idtags.csv";
            }

            List<string> csvData = IdTagData.GetCsvLines(IdTags);
            try
            {
                if (!Path.IsPathRooted(filename))
                {
                    filename = LoadedSolutionProperties.Singleton.ProjectPath + @"\Export\" + filename;
                }
                // WriteAllLines creates or overwrites the file; any I/O error is logged and the
                // method returns false.
                File.WriteAllLines(filename, csvData);
                ret = true;
                PrintMessageToDebugSp("User export done. Stored file " + filename, verboseLevel: 1);
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("Error during export of user data: " + ex.Message, errorFlag: true, verboseLevel: 1);
            }

            // The resolved filename is reported even when writing failed, so the return value is
            // the only sign of success.
            _spOutUserFileExported?.SendValue(filename);

            return ret;
        }

        private void GenerateResourceListForCalendar()
        {
        }


        private void SendDataToCalendarEditor(bool IsSimpleCalendarPacket = false)
        {
        }

        private void AppointmentsLoad(Channel chargePoint)
        {
        }

        private bool ChargeAllowed(Channel channel, IdTagData idTag)
        {
            return false;
        }

        private bool CheckGlobalStationCalendar(Channel channel)
        {
            return false;
        }

        private void AppointmentsStore(Channel chargePoint)
        {
        }
    }
}
