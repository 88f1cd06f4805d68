/*
 * Configures an energy-counter component and publishes its stored channel statistics once every
 * component is running. InitStaticProperties registers the persisted settings under string keys,
 * creates the update-interval and debug shared properties, and then links the channel list to the
 * main-power channel list. The typed properties read and write those settings through
 * GetValue/SetValue with the same keys. After all components are on, initialisation starts on a
 * background task while the interval, per-line maximum and average current and power, channel
 * info, energy consumptions and on-times are sent out. When simulation is switched off, cleanup is
 * started on a background task.
 */
using Sydefen.DataPackets;
using Sydefen.Definitions.EnergyCounter;
using Sydefen.DMX.Packets;
using Sydefen.Utils;
using System;
using System.Timers;
using Sydefen.Component.Communication.Facade;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.ComponentAddIn.Helper;
using Sydefen.ComponentModel;
using ObjectValues = Sydefen.Definitions.ScriptValueAccess.ObjectValues;
using AdditionalValues = Sydefen.Definitions.Communication.AdditionalValues;
using PacketDst = Sydefen.Definitions.App.PacketDst;
using FailedActionType = Sydefen.Definitions.Communication.FailedActionType;

namespace Sydefen.ComponentProvider.Components.EnergyCounter
{
    public partial class EnergyCounterComponent : SydefenComponent
    {
        bool _DEBUGMODE = false;


        // Timer zur regelmäßigen Aktualisierung der Energieverbräuche
        System.Timers.Timer _EnergyConsumptionUpdateTimer;
        /// <summary>
        /// Sent as the shared UpdateInterval value once all components are on. Its default of 60
        /// matches the PropertyUpdateInterval default registered in InitStaticProperties.
        /// </summary>
        int _EnergyConsumptionUpdateIntervall = 60;

        /// <summary>
        /// _SPInOutDelay and _SPOutDebug are assigned in InitStaticProperties, so they stay null
        /// until it has run and must not be used before then.
        /// </summary>
        SharedProperty _SPInMaxValuesReadInterval, _SPInOutDelay, _SPOutDebug;

        /// <summary>
        /// The getter unboxes with (int), so the stored object must be a boxed int; any other
        /// numeric type throws InvalidCastException. The key string must match the one passed to
        /// AddProperty.
        /// </summary>
        public int _Property_EnergyConsumptionUpdateIntervall
        {
            get
            {
                return (int)GetValue("PropertyUpdateInterval");
            }
            set
            {
                SetValue("PropertyUpdateInterval", value);
            }
        }

        /// <summary>
        /// Returns the instance registered under PropertyChannels. InitStaticProperties links that
        /// instance to the main-power list, so code holding it sees that link.
        /// </summary>
        public EnergyCounterChannelList _Property_Channels
        {
            get
            {
                return (EnergyCounterChannelList)GetValue("PropertyChannels");
            }
            set
            {
                SetValue("PropertyChannels", value);
            }
        }

        /// <summary>
        /// Registered with the FormName GUI parameter type, while the channel list uses Object. The
        /// instance returned here is the one handed to the channel list's _MainPowerChannelList.
        /// </summary>
        public MainPowerChannelList _Property_MainPowerChannels
        {
            get
            {
                return (MainPowerChannelList)GetValue("PropertyMainPowerChannels");
            }
            set
            {
                SetValue("PropertyMainPowerChannels", value);
            }
        }

        #region "Methods"


        /// <summary>
        /// Calls the base first, then registers the settings with their defaults, then the shared
        /// properties, and finally links the two channel lists. The link must come last because it
        /// reads both lists through GetValue and needs both keys to exist.
        /// </summary>
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();

            AddProperty("PropertyMainPowerChannels", typeof(MainPowerChannelList), Sydefen.Component.Definitions.Communication.Gui.CompGuiParameterType.FormName, new MainPowerChannelList());

            #region Interne Definitionen            

            AddProperty("PropertyChannels", typeof(EnergyCounterChannelList), Sydefen.Component.Definitions.Communication.Gui.CompGuiParameterType.Object, new EnergyCounterChannelList());
            // The default of 60 is boxed as int, which is the type the
            // _Property_EnergyConsumptionUpdateIntervall getter unboxes.
            AddProperty("PropertyUpdateInterval", typeof(int), Sydefen.Component.Definitions.Communication.Gui.CompGuiParameterType.FormName, 60);

            #endregion

            #region Commuication-Framework

            // SharedProperties erstellen
            _SPInOutDelay = SharedProperties.AddSharedProperty(GetID, "UpdateInterval", typeof(ushort), new[] { typeof(ushort), typeof(Sydefen.Definitions.DataPoint.DataPointValue) }
                       , SPHandler_EnergyConsumptionUpdateIntervall);
            // The UpdateInterval shared property created just above is typed ushort and accepts
            // ushort or DataPointValue input, which is routed to
            // SPHandler_EnergyConsumptionUpdateIntervall. DebugOutput is a plain string output
            // with no handler.
            _SPOutDebug = SharedProperties.AddSharedProperty(GetID, "DebugOutput", typeof(string));

            #endregion

            // Gives the channel list a reference to the main-power channel list registered at the
            // top of this method, so both hold the same main-power list object.
            _Property_Channels._MainPowerChannelList = _Property_MainPowerChannels;
        }

        /// <summary>
        /// Runs after every component is on, so the shared properties looked up by name below can
        /// already be resolved. The base call comes first, then initialisation, interval, stored
        /// statistics, channel info, consumptions and on-times.
        /// </summary>
        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            base.SendValuesAfterAllComponentsAreTurnedOn();

            // The task is not awaited, so InitEnergyCounter runs alongside all remaining steps of
            // this method and may still be running when they finish.
            System.Threading.Tasks.Task.Factory.StartNew(() => { InitEnergyCounter(); });


            

            // Publishes the field's current value, 60 unless it has been changed, rather than
            // reading PropertyUpdateInterval.
            _SPInOutDelay.SendValue(_EnergyConsumptionUpdateIntervall);

            // Runs before the loop, so the maximum and average getters read by the loop reflect
            // whatever this load has set.
            RuntimeValues_Load();

            // With an empty channel list nothing is published here, but consumptions and on-times
            // are still updated afterwards. Each value is only sent when its getter has a value
            // and the named shared property exists.
            foreach (EnergyCounterChannel channel in _Property_Channels.Values)
            {
                string spName;
                SharedProperty sp;

                // A channel on a single line (L1, L2 or L3) uses the parameterless getters, and
                // its four values go only to the shared properties with that line's suffix. Any
                // other line type falls through to the indexed branch below.
                if (channel.PowerLineType == PowerLineType.L1)
                {
                    // MaxCurrent
                    if (channel.GetMaxCurrent().HasValue)
                    {
                        // The shared-property name is built from the channel name plus a fixed
                        // suffix. Each channel therefore addresses its own dynamic properties, and
                        // a mismatch in either part simply makes the lookup return null.
                        spName = HelperFunctions.GetSpNameFromChannelName(channel.Name, "DynSpMaximumCurrentL1");

                        sp = SharedProperties.GetSharedPropertyByInternalName(spName);
                        // A missing shared property is skipped without error. Casting to double
                        // selects Math.Round(double, int); for example, with _DigitsToShowCurrent
                        // at 2, a maximum of 12.3456 is sent as 12.35.
                        if (sp != null)
                            sp.SendValue(Math.Round((double)channel.GetMaxCurrent().Value, _DigitsToShowCurrent));
                    }
                    // AvgCurrent
                    if (channel.GetAvgCurrent().HasValue)
                    {
                        spName = HelperFunctions.GetSpNameFromChannelName(channel.Name, "DynSpAvgCurrentL1");

                        sp = SharedProperties.GetSharedPropertyByInternalName(spName);
                        if (sp != null)
                            sp.SendValue(Math.Round((double)channel.GetAvgCurrent().Value, _DigitsToShowCurrent));
                    }

                    // MaxPower
                    if (channel.GetMaxPower().HasValue)
                    {
                        // Power values use _DigitsToShowPower instead of the current digit count,
                        // so current and power can be shown with different precision.
                        spName = HelperFunctions.GetSpNameFromChannelName(channel.Name, "DynSpMaximumPowerL1");

                        sp = SharedProperties.GetSharedPropertyByInternalName(spName);
                        if (sp != null)
                            sp.SendValue(Math.Round((double)channel.GetMaxPower().Value, _DigitsToShowPower));
                    }
                    // AvgPower
                    if (channel.GetAvgPower().HasValue)
                    {
                        spName = HelperFunctions.GetSpNameFromChannelName(channel.Name, "DynSpAvgPowerL1");

                        sp = SharedProperties.GetSharedPropertyByInternalName(spName);
                        if (sp != null)
                            sp.SendValue(Math.Round((double)channel.GetAvgPower().Value, _DigitsToShowPower));
                    }
                }
                else if (channel.PowerLineType == PowerLineType.L2)
                {
                    // MaxCurrent
                    if (channel.GetMaxCurrent().HasValue)
                    {
                        spName = HelperFunctions.GetSpNameFromChannelName(channel.Name, "DynSpMaximumCurrentL2");

                        sp = SharedProperties.GetSharedPropertyByInternalName(spName);
                        if (sp != null)
                            sp.SendValue(Math.Round((double)channel.GetMaxCurrent().Value, _DigitsToShowCurrent));
                    }
                    // AvgCurrent
                    if (channel.GetAvgCurrent().HasValue)
                    {
                        spName = HelperFunctions.GetSpNameFromChannelName(channel.Name, "DynSpAvgCurrentL2");

                        sp = SharedProperties.GetSharedPropertyByInternalName(spName);
                        if (sp != null)
                            sp.SendValue(Math.Round((double)channel.GetAvgCurrent().Value, _DigitsToShowCurrent));
                    }

                    // MaxPower
                    if (channel.GetMaxPower().HasValue)
                    {
                        spName = HelperFunctions.GetSpNameFromChannelName(channel.Name, "DynSpMaximumPowerL2");

                        sp = SharedProperties.GetSharedPropertyByInternalName(spName);
                        if (sp != null)
                            sp.SendValue(Math.Round((double)channel.GetMaxPower().Value, _DigitsToShowPower));
                    }
                    // AvgPower
                    if (channel.GetAvgPower().HasValue)
                    {
                        spName = HelperFunctions.GetSpNameFromChannelName(channel.Name, "DynSpAvgPowerL2");

                        sp = SharedProperties.GetSharedPropertyByInternalName(spName);
                        if (sp != null)
                            sp.SendValue(Math.Round((double)channel.GetAvgPower().Value, _DigitsToShowPower));
                    }
                }
                else if (channel.PowerLineType == PowerLineType.L3)
                {
                    // MaxCurrent
                    if (channel.GetMaxCurrent().HasValue)
                    {
                        spName = HelperFunctions.GetSpNameFromChannelName(channel.Name, "DynSpMaximumCurrentL3");

                        sp = SharedProperties.GetSharedPropertyByInternalName(spName);
                        if (sp != null)
                            sp.SendValue(Math.Round((double)channel.GetMaxCurrent().Value, _DigitsToShowCurrent));
                    }
                    // AvgCurrent
                    if (channel.GetAvgCurrent().HasValue)
                    {
                        spName = HelperFunctions.GetSpNameFromChannelName(channel.Name, "DynSpAvgCurrentL3");

                        sp = SharedProperties.GetSharedPropertyByInternalName(spName);
                        if (sp != null)
                            sp.SendValue(Math.Round((double)channel.GetAvgCurrent().Value, _DigitsToShowCurrent));
                    }

                    // MaxPower
                    if (channel.GetMaxPower().HasValue)
                    {
                        spName = HelperFunctions.GetSpNameFromChannelName(channel.Name, "DynSpMaximumPowerL3");

                        sp = SharedProperties.GetSharedPropertyByInternalName(spName);
                        if (sp != null)
                            sp.SendValue(Math.Round((double)channel.GetMaxPower().Value, _DigitsToShowPower));
                    }
                    // AvgPower
                    if (channel.GetAvgPower().HasValue)
                    {
                        spName = HelperFunctions.GetSpNameFromChannelName(channel.Name, "DynSpAvgPowerL3");

                        sp = SharedProperties.GetSharedPropertyByInternalName(spName);
                        if (sp != null)
                            sp.SendValue(Math.Round((double)channel.GetAvgPower().Value, _DigitsToShowPower));
                    }
                }
                else
                {

                    // MaxCurrent
                    if (channel.GetMaxCurrent(0).HasValue)
                    {
                        // For all other line types the getters are indexed per phase: index 0
                        // feeds the L1 properties, 1 feeds L2 and 2 feeds L3. For example,
                        // GetMaxCurrent(1) returning 7.5 is sent to the channel's
                        // DynSpMaximumCurrentL2 property.
                        spName = HelperFunctions.GetSpNameFromChannelName(channel.Name, "DynSpMaximumCurrentL1");

                        sp = SharedProperties.GetSharedPropertyByInternalName(spName);
                        if (sp != null)
                            sp.SendValue(Math.Round((double)channel.GetMaxCurrent(0).Value, _DigitsToShowCurrent));
                    }
                    // Each phase is checked separately, so one phase without a value does not stop
                    // the other phases from being sent.
                    if (channel.GetMaxCurrent(1).HasValue)
                    {
                        spName = HelperFunctions.GetSpNameFromChannelName(channel.Name, "DynSpMaximumCurrentL2");

                        sp = SharedProperties.GetSharedPropertyByInternalName(spName);
                        if (sp != null)
                            sp.SendValue(Math.Round((double)channel.GetMaxCurrent(1).Value, _DigitsToShowCurrent));
                    }
                    if (channel.GetMaxCurrent(2).HasValue)
                    {
                        spName = HelperFunctions.GetSpNameFromChannelName(channel.Name, "DynSpMaximumCurrentL3");

                        sp = SharedProperties.GetSharedPropertyByInternalName(spName);
                        if (sp != null)
                            sp.SendValue(Math.Round((double)channel.GetMaxCurrent(2).Value, _DigitsToShowCurrent));
                    }
                    // AvgCurrent
                    if (channel.GetAvgCurrent(0).HasValue)
                    {
                        // Averages follow the same index-to-line mapping as the maxima above, 0 to
                        // L1, 1 to L2 and 2 to L3.
                        spName = HelperFunctions.GetSpNameFromChannelName(channel.Name, "DynSpAvgCurrentL1");

                        sp = SharedProperties.GetSharedPropertyByInternalName(spName);
                        if (sp != null)
                            sp.SendValue(Math.Round((double)channel.GetAvgCurrent(0).Value, _DigitsToShowCurrent));
                    }
                    if (channel.GetAvgCurrent(1).HasValue)
                    {
                        spName = HelperFunctions.GetSpNameFromChannelName(channel.Name, "DynSpAvgCurrentL2");

                        sp = SharedProperties.GetSharedPropertyByInternalName(spName);
                        if (sp != null)
                            sp.SendValue(Math.Round((double)channel.GetAvgCurrent(1).Value, _DigitsToShowCurrent));
                    }
                    if (channel.GetAvgCurrent(2).HasValue)
                    {
                        spName = HelperFunctions.GetSpNameFromChannelName(channel.Name, "DynSpAvgCurrentL3");

                        sp = SharedProperties.GetSharedPropertyByInternalName(spName);
                        if (sp != null)
                            sp.SendValue(Math.Round((double)channel.GetAvgCurrent(2).Value, _DigitsToShowCurrent));
                    }

                    // MaxPower
                    if (channel.GetMaxPower(0).HasValue)
                    {
                        // Power uses the same index-to-line mapping as current, rounded with
                        // _DigitsToShowPower.
                        spName = HelperFunctions.GetSpNameFromChannelName(channel.Name, "DynSpMaximumPowerL1");

                        sp = SharedProperties.GetSharedPropertyByInternalName(spName);
                        if (sp != null)
                            sp.SendValue(Math.Round((double)channel.GetMaxPower(0).Value, _DigitsToShowPower));
                    }
                    if (channel.GetMaxPower(1).HasValue)
                    {
                        spName = HelperFunctions.GetSpNameFromChannelName(channel.Name, "DynSpMaximumPowerL2");

                        sp = SharedProperties.GetSharedPropertyByInternalName(spName);
                        if (sp != null)
                            sp.SendValue(Math.Round((double)channel.GetMaxPower(1).Value, _DigitsToShowPower));
                    }
                    if (channel.GetMaxPower(2).HasValue)
                    {
                        spName = HelperFunctions.GetSpNameFromChannelName(channel.Name, "DynSpMaximumPowerL3");

                        sp = SharedProperties.GetSharedPropertyByInternalName(spName);
                        if (sp != null)
                            sp.SendValue(Math.Round((double)channel.GetMaxPower(2).Value, _DigitsToShowPower));
                    }
                    // AvgPower
                    if (channel.GetAvgPower(0).HasValue)
                    {
                        spName = HelperFunctions.GetSpNameFromChannelName(channel.Name, "DynSpAvgPowerL1");

                        sp = SharedProperties.GetSharedPropertyByInternalName(spName);
                        if (sp != null)
                            sp.SendValue(Math.Round((double)channel.GetAvgPower(0).Value, _DigitsToShowPower));
                    }
                    if (channel.GetAvgPower(1).HasValue)
                    {
                        spName = HelperFunctions.GetSpNameFromChannelName(channel.Name, "DynSpAvgPowerL2");

                        sp = SharedProperties.GetSharedPropertyByInternalName(spName);
                        if (sp != null)
                            sp.SendValue(Math.Round((double)channel.GetAvgPower(1).Value, _DigitsToShowPower));
                    }
                    if (channel.GetAvgPower(2).HasValue)
                    {
                        spName = HelperFunctions.GetSpNameFromChannelName(channel.Name, "DynSpAvgPowerL3");

                        sp = SharedProperties.GetSharedPropertyByInternalName(spName);
                        if (sp != null)
                            sp.SendValue(Math.Round((double)channel.GetAvgPower(2).Value, _DigitsToShowPower));
                    }
                }

                // Sent once per channel after its statistics, whatever its line type and whether
                // or not any statistic had a value.
                SendChannelInfo(channel);
            }

            // Called once after the loop, so it covers all channels together rather than running
            // per channel.
            UpdateAllEnergyConsumptions();

            UpdateAllOnTimes();
        }

        /// <summary>
        /// CleanUp is started on a background task and not awaited, so base.SimulationOff runs
        /// right away and the two may overlap in any order.
        /// </summary>
        public override void SimulationOff()
        {
            System.Threading.Tasks.Task.Factory.StartNew(() => { CleanUp(); });
            base.SimulationOff();
        }

        
        #endregion

    }
}
