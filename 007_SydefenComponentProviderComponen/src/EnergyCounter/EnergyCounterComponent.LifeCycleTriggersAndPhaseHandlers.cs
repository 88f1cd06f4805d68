/*
 * Gives the energy counter component its lifecycle hooks, its configuration triggers and its
 * handlers for incoming per-phase values. GetAdditionalInfo builds localized display names for
 * dynamic shared properties by matching the name suffix, and TranslateDynSPName keeps the channel
 * or group prefix. AfterLoad links channels to their shared property IDs, creates the combined
 * group properties, builds _ChannelMap and attaches the main power list. TriggerValue sends
 * channel, main power and interval changes to handlers that rebuild dynamic shared properties
 * under lockOutputList and then rebuild the map. The SPHandler methods filter for numeric values,
 * find the channel through _ChannelMap and pass the value to the channel update logic.
 */
namespace Sydefen.ComponentProvider.Components.EnergyCounter {
 using System;
 using Sydefen.Definitions;
 using System.Collections.Generic;
 using Sydefen.Component.Definitions.Communication;
 using Sydefen.Definitions.Info;
 using PD = Sydefen.Definitions;
 using Sydefen.Utils.Conversion;
 using System.Threading.Tasks;
 using Sydefen.Definitions.EnergyCounter;
 
//*****************************************************************
public partial class EnergyCounterComponent : Sydefen.Component.Definitions.SydefenComponent {

    /// <summary>
    /// Sets the display name for dynamically generated shared proeprties
    /// </summary>
    /// <param name="SPName"> Internal name of the shared property </param>
    /// <param name="ResKey"> Ressouce identifier for the new name </param>
    /// <returns> Returns the display name </returns>
    private string TranslateDynSPName(string SPName, string ResKey) {
        // The result keeps everything up to and including the last '#' and replaces the tail with
        // the resource text. For example, "Kitchen#DynSpCosPhi" becomes "Kitchen#" plus the text
        // for ResKey.
        string Name;
        try {
            // LastIndexOf is used so that a '#' inside the prefix stays part of the kept prefix.
            // Only the segment after the final '#' is replaced.
            int Idx1 = SPName.LastIndexOf("#", StringComparison.Ordinal);
            // If SPName has no '#', Idx1 is -1 and Substring throws ArgumentOutOfRangeException.
            // The catch block then handles it.
            Name = SPName.Substring(0, Idx1) + "#";
            Name = Name + PDRes.GetString(ResKey);
        } catch (System.Exception ex) {
            // Any failure, including a missing '#', is logged and falls back to the unchanged
            // internal name. Callers therefore always get a string to display.
            SimpleTrace.Error(ex.ToString());
            Name = SPName;
        }
        // Returns either the translated name or SPName as it was passed in.
        return Name;
    }

    public override void GetAdditionalInfo(string spName, SharedPropertyInfo spinf) {
        // An empty name or a null info object leaves everything untouched. No lookup or renaming
        // takes place.
        if (string.IsNullOrEmpty(spName) || spinf == null) {
            return;
        }
        // The lookup happens before the suffix checks so the final display name can be copied onto
        // the live property at the end. The result may be null when no property with that internal
        // name exists.
        SharedProperty sharedProperty = this.SharedProperties.GetSharedPropertyByInternalName(spName);

        //Eindeutige displayname für dynamische Sharedproperty für Gruppen
        if (spName.EndsWith("DynSpGroupCombined")) {
            // Group names get the "group consumptions" category, a '#', then the group label and
            // the translated name with its '#' turned into a space. For example,
            // "Floor1#DynSpGroupCombined" becomes "Floor1#<combined text>" and then "Floor1
            // <combined text>" after the group label. None of the listed suffixes is the tail of
            // another, so the order of these checks does not change which branch matches.
            spinf.DisplayName = PDRes.GetString("EnergyCounter.GroupConsumptions") + "#" + PDRes.GetString("EnergyCounter.Group") + " " + TranslateDynSPName(spName, "EnergyCounter.GroupCombined").Replace("#", " ");
        } else if (spName.EndsWith("DynSpGroupCombinedPartial")) {
            spinf.DisplayName = PDRes.GetString("EnergyCounter.GroupConsumptions") + "#" + PDRes.GetString("EnergyCounter.Group") + " " + TranslateDynSPName(spName, "EnergyCounter.GroupCombinedPartial").Replace("#", " ");
            //Eindeutige displayname für dynamische Sharedproperty für Hauptspannungs - Kanäle
        } else if (spName.EndsWith("DynSpMainPowerViltageL1N")) {
            // Main power voltage and phase-sum properties are placed under the "main powers"
            // category, followed by '#' and the prefix plus the translated suffix.
            spinf.DisplayName = PDRes.GetString("EnergyCounter.MainPowers") + "#" + TranslateDynSPName(spName, "EnergyCounter.ChannelSuffixMainPowerL1N");
        } else if (spName.EndsWith("DynSpMainPowerViltageL2N")) {
            spinf.DisplayName = PDRes.GetString("EnergyCounter.MainPowers") + "#" + TranslateDynSPName(spName, "EnergyCounter.ChannelSuffixMainPowerL2N");
        } else if (spName.EndsWith("DynSpMainPowerViltageL3N")) {
            spinf.DisplayName = PDRes.GetString("EnergyCounter.MainPowers") + "#" + TranslateDynSPName(spName, "EnergyCounter.ChannelSuffixMainPowerL3N");
        } else if (spName.EndsWith("DynSpMainPowerViltageL1L2")) {
            spinf.DisplayName = PDRes.GetString("EnergyCounter.MainPowers") + "#" + TranslateDynSPName(spName, "EnergyCounter.ChannelSuffixMainPowerL1L2");
        } else if (spName.EndsWith("DynSpMainPowerViltageL2L3")) {
            spinf.DisplayName = PDRes.GetString("EnergyCounter.MainPowers") + "#" + TranslateDynSPName(spName, "EnergyCounter.ChannelSuffixMainPowerL2L3");
        } else if (spName.EndsWith("DynSpMainPowerViltageL3L1")) {
            spinf.DisplayName = PDRes.GetString("EnergyCounter.MainPowers") + "#" + TranslateDynSPName(spName, "EnergyCounter.ChannelSuffixMainPowerL3L1");
        } else if (spName.EndsWith("DynSpMainPowerPhaseSumL1")) {
            spinf.DisplayName = PDRes.GetString("EnergyCounter.MainPowers") + "#" + TranslateDynSPName(spName, "EnergyCounter.ChannelSuffixMainPowerSumL1");
        } else if (spName.EndsWith("DynSpMainPowerPhaseSumL2")) {
            spinf.DisplayName = PDRes.GetString("EnergyCounter.MainPowers") + "#" + TranslateDynSPName(spName, "EnergyCounter.ChannelSuffixMainPowerSumL2");
        } else if (spName.EndsWith("DynSpMainPowerPhaseSumL3")) {
            spinf.DisplayName = PDRes.GetString("EnergyCounter.MainPowers") + "#" + TranslateDynSPName(spName, "EnergyCounter.ChannelSuffixMainPowerSumL3");
            //Eindeutige displayname für dynamische Sharedproperty für Kanäle
        } else if (spName.EndsWith("DynSpCurrent_L1")) {
            // Channel properties keep their own channel prefix and get only the translated suffix,
            // with no category in front.
            spinf.DisplayName = TranslateDynSPName(spName, "EnergyCounter.ChannelSuffixCurrent_L1");
        } else if (spName.EndsWith("DynSpCurrent_L2")) {
            spinf.DisplayName = TranslateDynSPName(spName, "EnergyCounter.ChannelSuffixCurrent_L2");
        } else if (spName.EndsWith("DynSpCurrent_L3")) {
            spinf.DisplayName = TranslateDynSPName(spName, "EnergyCounter.ChannelSuffixCurrent_L3");
        } else if (spName.EndsWith("DynSpOnTimeHours")) {
            spinf.DisplayName = TranslateDynSPName(spName, "EnergyCounter.ChannelSuffixOnTimeHours");
        } else if (spName.EndsWith("DynSpOnTimeTimespan")) {
            spinf.DisplayName = TranslateDynSPName(spName, "EnergyCounter.ChannelSuffixOnTimeTimepan");
        } else if (spName.EndsWith("DynSpOnTimeThresholdReached")) {
            spinf.DisplayName = TranslateDynSPName(spName, "EnergyCounter.ChannelSuffixOnTimeThresholdReached");
        } else if (spName.EndsWith("DynSpOnTimePartialHours")) {
            spinf.DisplayName = TranslateDynSPName(spName, "EnergyCounter.ChannelSuffixOnTimePartialHours");
        } else if (spName.EndsWith("DynSpOnTimePartialTimespan")) {
            spinf.DisplayName = TranslateDynSPName(spName, "EnergyCounter.ChannelSuffixOnTimePartialTimespan");
        } else if (spName.EndsWith("DynSpOnTimePartialThresholdReached")) {
            spinf.DisplayName = TranslateDynSPName(spName, "EnergyCounter.ChannelSuffixOnTimePartialThresholdReached");
        } else if (spName.EndsWith("DynSpResetConsumptionCounter")) {
            spinf.DisplayName = TranslateDynSPName(spName, "EnergyCounter.ChannelSuffixResetConsumptionCounter");
        } else if (spName.EndsWith("DynSpResetConsumptionPartialCounter")) {
            spinf.DisplayName = TranslateDynSPName(spName, "EnergyCounter.ChannelSuffixResetPartialConsumptionCounter");
        } else if (spName.EndsWith("DynSpResetOnTime")) {
            spinf.DisplayName = TranslateDynSPName(spName, "EnergyCounter.ChannelSuffixResetOnTime");
        } else if (spName.EndsWith("DynSpResetPartialOnTime")) {
            spinf.DisplayName = TranslateDynSPName(spName, "EnergyCounter.ChannelSuffixResetPartialOnTime");
        } else if (spName.EndsWith("DynSpCosPhi")) {
            spinf.DisplayName = TranslateDynSPName(spName, "EnergyCounter.ChannelSuffixCosPhi");
        } else if (spName.EndsWith("DynSpEnergy")) {
            // "DynSpEnergyPartial" does not end with "DynSpEnergy", so partial energy names reach
            // their own branch further down and not this one.
            spinf.DisplayName = TranslateDynSPName(spName, "EnergyCounter.ChannelSuffixEnergyConsumption");
        } else if (spName.EndsWith("DynSpEnergyPartial")) {
            spinf.DisplayName = TranslateDynSPName(spName, "EnergyCounter.ChannelSuffixEnergyPartialConsumption");
        } else if (spName.EndsWith("DynSpLowerLimit")) {
            spinf.DisplayName = TranslateDynSPName(spName, "EnergyCounter.ChannelSuffixLowerCurrentLimitExceeded");
        } else if (spName.EndsWith("DynSpUpperLimit")) {
            spinf.DisplayName = TranslateDynSPName(spName, "EnergyCounter.ChannelSuffixUpperCurrentLimitExceeded");
        } else if (spName.EndsWith("DynSpOverload")) {
            spinf.DisplayName = TranslateDynSPName(spName, "EnergyCounter.ChannelSuffixLineOverCurrentWarning");
        } else if (spName.EndsWith("DynSpLowerLimitPower")) {
            spinf.DisplayName = TranslateDynSPName(spName, "EnergyCounter.ChannelSuffixLowerPowerLimitExceeded");
        } else if (spName.EndsWith("DynSpUpperLimitPower")) {
            spinf.DisplayName = TranslateDynSPName(spName, "EnergyCounter.ChannelSuffixUpperPowerLimitExceeded");
        } else if (spName.EndsWith("DynSpOverloadPower")) {
            spinf.DisplayName = TranslateDynSPName(spName, "EnergyCounter.ChannelSuffixLineOverPowerWarning");
        } else if (spName.EndsWith("DynSpResetMaxAvgPower")) {
            spinf.DisplayName = TranslateDynSPName(spName, "EnergyCounter.ChannelSuffixResetMaxAvgPower");
        } else if (spName.EndsWith("DynSpResetMaxAvgCurrent")) {
            spinf.DisplayName = TranslateDynSPName(spName, "EnergyCounter.ChannelSuffixResetMaxAvgCurrent");
        } else if (spName.EndsWith("DynSpMaximumCurrentL1")) {
            spinf.DisplayName = TranslateDynSPName(spName, "EnergyCounter.ChannelSuffixMaxCurrentL1");
        } else if (spName.EndsWith("DynSpAvgCurrentL1")) {
            spinf.DisplayName = TranslateDynSPName(spName, "EnergyCounter.ChannelSuffixAvgCurrentL1");
        } else if (spName.EndsWith("DynSpPowerL1")) {
            // "DynSpPowerL1" needs "DynSp" directly before "PowerL1". Because of that, the maximum
            // and average power names below do not match here.
            spinf.DisplayName = TranslateDynSPName(spName, "EnergyCounter.ChannelSuffixPowerL1");
        } else if (spName.EndsWith("DynSpMaximumPowerL1")) {
            spinf.DisplayName = TranslateDynSPName(spName, "EnergyCounter.ChannelSuffixMaxPowerL1");
        } else if (spName.EndsWith("DynSpAvgPowerL1")) {
            spinf.DisplayName = TranslateDynSPName(spName, "EnergyCounter.ChannelSuffixAvgPowerL1");
        } else if (spName.EndsWith("DynSpMaximumCurrentL2")) {
            spinf.DisplayName = TranslateDynSPName(spName, "EnergyCounter.ChannelSuffixMaxCurrentL2");
        } else if (spName.EndsWith("DynSpAvgCurrentL2")) {
            spinf.DisplayName = TranslateDynSPName(spName, "EnergyCounter.ChannelSuffixAvgCurrentL2");
        } else if (spName.EndsWith("DynSpPowerL2")) {
            spinf.DisplayName = TranslateDynSPName(spName, "EnergyCounter.ChannelSuffixPowerL2");
        } else if (spName.EndsWith("DynSpMaximumPowerL2")) {
            spinf.DisplayName = TranslateDynSPName(spName, "EnergyCounter.ChannelSuffixMaxPowerL2");
        } else if (spName.EndsWith("DynSpAvgPowerL2")) {
            spinf.DisplayName = TranslateDynSPName(spName, "EnergyCounter.ChannelSuffixAvgPowerL2");
        } else if (spName.EndsWith("DynSpMaximumCurrentL3")) {
            spinf.DisplayName = TranslateDynSPName(spName, "EnergyCounter.ChannelSuffixMaxCurrentL3");
        } else if (spName.EndsWith("DynSpAvgCurrentL3")) {
            spinf.DisplayName = TranslateDynSPName(spName, "EnergyCounter.ChannelSuffixAvgCurrentL3");
        } else if (spName.EndsWith("DynSpPowerL3")) {
            spinf.DisplayName = TranslateDynSPName(spName, "EnergyCounter.ChannelSuffixPowerL3");
        } else if (spName.EndsWith("DynSpMaximumPowerL3")) {
            spinf.DisplayName = TranslateDynSPName(spName, "EnergyCounter.ChannelSuffixMaxPowerL3");
        } else if (spName.EndsWith("DynSpAvgPowerL3")) {
            // A name that matches no suffix leaves spinf.DisplayName as the caller supplied it.
            spinf.DisplayName = TranslateDynSPName(spName, "EnergyCounter.ChannelSuffixAvgPowerL3");
        }

        //DisplayName auf sharedProperty setzen, falls vorhanden
        if (sharedProperty != null) {
            // Only a non-empty display name is copied. This means an existing property name is
            // never overwritten with an empty one.
            if (!string.IsNullOrEmpty(spinf.DisplayName)) {
                sharedProperty.DisplayName = spinf.DisplayName;
            }
        }
    }

    public override void AfterLoad() {
        // The base load runs first, so SharedProperties and the loaded channel lists are available
        // to the steps below.
        base.AfterLoad();

        //Channel registrieren
        foreach (EnergyCounterChannel actChannel in this._Property_Channels.Values) {
            // Each channel's own shared property is found by the channel name, and its SPID is
            // stored on the channel. Channels without such a property keep their SPID unchanged.
            SharedProperty sharedProperty = this.SharedProperties.GetSharedPropertyByInternalName(actChannel.Name);
            if (sharedProperty != null) {
                actChannel.SPID = sharedProperty.SPID;
            }
        }

        //Anlegen der Combined Sps
        List<string> AddedGroups = new List<string>();
        // AddedGroups ensures each group name is handled once, even when many channels share the
        // same group.
        foreach (EnergyCounterChannel actChannel in this._Property_Channels.Values) {
            if (AddedGroups.Contains(actChannel.Group) == false) {
                AddedGroups.Add(actChannel.Group);

                // The combined property is created only if it does not exist yet, so repeated
                // loads do not add duplicates.
                SharedProperty sharedProperty = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromGroup(actChannel.Group, "DynSpGroupCombined"));
                // Channels with an empty group get no combined properties. Their empty group is
                // still recorded in AddedGroups.
                if (sharedProperty == null && actChannel.Group != "") {
                    // Both combined properties are created as double values under this component's
                    // ID.
                    this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromGroup(actChannel.Group, "DynSpGroupCombined"), typeof(double), null, null, null, false, false);
                }
                sharedProperty = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromGroup(actChannel.Group, "DynSpGroupCombinedPartial"));
                if (sharedProperty == null && actChannel.Group != "") {
                    this.SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetSpNameFromGroup(actChannel.Group, "DynSpGroupCombinedPartial"), typeof(double), null, null, null, false, false);
                }
            }
        }

        // The map is built after the shared properties are in place. The SPHandler methods depend
        // on it to turn a channel name into a key in _Property_Channels.
        this.FillChannelMap();

        // The channel list receives the main power channels so that channel calculations can read
        // voltages from them.
        this._Property_Channels._MainPowerChannelList = this._Property_MainPowerChannels;
    }

    /// <summary>
    /// Komponente freigeben. Aufräumen im Hintergrund starten
    /// </summary>
	public override void Dispose() {
        // CleanUp is started on a thread-pool task and is not awaited. base.Dispose runs right
        // away, without waiting for the consumption timer to stop.
        Task.Factory.StartNew(() => {
            CleanUp();
        });

        base.Dispose();
    }

    private void CleanUp() {
        SimpleTrace.Info("Component CleanUp started: " + this.Name);

        // TickCount is in milliseconds. The difference at the end gives the cleanup duration that
        // is logged.
        int startTick = Environment.TickCount;

        try {
            // Stopping the consumption timer is the only cleanup step. Its exceptions are logged
            // with the message only, so the "done" line is still written.
            this.UpdateConsumptionTimer_Stop();
        } catch (Exception ex) {
            SimpleTrace.Info("Component CleanUp Exception: " + this.Name + " -> " + ex.Message);
        }

        SimpleTrace.Info(string.Format("Component CleanUp done: {0} -> {1}ms", this.Name, Environment.TickCount - startTick));
    }

    public override void TurnOn() {
        base.TurnOn();
    }

    /// <summary>
    /// Shutdown component
    /// </summary>
	public override void TurnOff() {
        // Like Dispose, TurnOff runs CleanUp in a task that is not awaited before base.TurnOff
        // runs.
        Task.Factory.StartNew(() => {
            CleanUp();
        });

        base.TurnOff();
    }

    public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage) {
        // The base class gets the first chance to handle the property. The component checks its
        // own property names only when the base returns false.
        bool ret = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);
        if (!ret) {
            // Channel changes go to TriggerChannelsChanged. Its result replaces the false returned
            // by the base.
            if (sInternalPropertyName == "PropertyChannels") {
                ret = this.TriggerChannelsChanged(value, ref errorMessage);
            }
            // A name that matches none of the three checks keeps the false result from the base.
            // For a rejected value, errorMessage holds the exception text set by the handler.
            if (sInternalPropertyName == "PropertyMainPowerChannels") {
                ret = this.TriggerMainPowerChannelsChanged(value, ref errorMessage);
            } else if (sInternalPropertyName == "PropertyUpdateInterval") {
                ret = this.TriggerUpdateIntervalChanged(value, ref errorMessage);
            }
        }
        return ret;
    }

    private bool TriggerUpdateIntervalChanged(object Value, ref string ErrorMessage) {
        bool ret;
        try {
            // Convert.ToInt16 accepts numeric and numeric-string values within -32768 to 32767.
            // For example, "500" becomes 500 and 2.5 becomes 2. Out-of-range or non-numeric values
            // throw and go to the catch below.
            this._Property_EnergyConsumptionUpdateIntervall = Convert.ToInt16(Value);
            ret = true;
        } catch (Exception ex) {
            SimpleTrace.Error(ex.ToString());
            // The exception message is returned through ErrorMessage so the caller can report why
            // the new interval was rejected.
            ErrorMessage = ex.Message;
            ret = false;
        }
        return ret;
    }

    private bool TriggerChannelsChanged(object Value, ref string ErrorMessage) {
        bool ret;
        try {
            //Die Triggerung beinhaltet nicht die Verknüpfung der MainPower
            EnergyCounterChannelList channels = (EnergyCounterChannelList)Value;
            // The incoming list is linked to the current main power channels before it is passed
            // to the trimmer.
            channels._MainPowerChannelList = this._Property_MainPowerChannels;

            // The dynamic shared properties are rebuilt from the new list. If this returns false,
            // the relinking and map rebuild below still run.
            ret = SetDynamicSharedProperties(channels);

            // After the rebuild, the component's channel list is linked to the main power channels
            // again. FillChannelMap then refreshes the name lookup used by every SPHandler.
            this._Property_Channels._MainPowerChannelList = this._Property_MainPowerChannels;
            this.FillChannelMap();

        } catch (Exception ex) {
            SimpleTrace.Error(ex.ToString());
            ErrorMessage = ex.Message;
            ret = false;
        }

        return ret;
    }

    private bool TriggerMainPowerChannelsChanged(object Value, ref string ErrorMessage) {
        bool ret;
        try {
            //Die Triggerung beinhaltet nicht die Verknüpfung der MainPower
            MainPowerChannelList MainPowerChannels = (MainPowerChannelList)Value;

            // The main power shared properties are rebuilt from the new list, with the voltage
            // handlers passed in for subscription.
            ret = SetDynamicSharedPropertiesMainPower(MainPowerChannels);

            // The channel list is pointed at _Property_MainPowerChannels again, so channel
            // calculations use the current main power list.
            this._Property_Channels._MainPowerChannelList = this._Property_MainPowerChannels;

        } catch (Exception ex) {
            SimpleTrace.Error(ex.ToString());
            ErrorMessage = ex.Message;
            ret = false;
        }
        return ret;
    }

    private bool SetDynamicSharedProperties(EnergyCounterChannelList newList) {
        bool ret = true;
        try {
            // The rebuild runs under lockOutputList, so it cannot overlap other code that holds
            // the same lock.
            lock (this.lockOutputList) {
                // The trimmer receives the component ID, the shared property collection, the
                // handlers for channel currents, resets and cos phi, the new list, the current
                // list and the communication facade.
                EnergyCounterChannelSharedPropertyCandidateListTrimmer.Trim(
                    GetID,
                    this.SharedProperties,
                    this.SPHandler_ChannelCurrentL1Received,
                    this.SPHandler_ChannelCurrentL2Received,
                    this.SPHandler_ChannelCurrentL3Received,
                    this.SPHandler_ResetConsumptionCounter,
                    this.SPHandler_ResetPartialConsumptionCounter,
                    this.SPHandler_ResetOnTime,
                    this.SPHandler_ResetPartialOnTime,
                    this.SPHandler_ResetMaxAvgCurrent,
                    this.SPHandler_ResetMaxAvgPower,
                    this.SPHandler_ChannelCosPhiReceived,
                    newList,
                    _Property_Channels,
                    Component.Definitions.Communication.ComponentCommunicationFacade.Singleton);
            }
        } catch (Exception ex) {
            SimpleTrace.Error(ex.ToString());
            // Failures are logged and reported as false. TriggerChannelsChanged passes that result
            // back as the trigger outcome.
            ret = false;
        }
        return ret;
    }

    private bool SetDynamicSharedPropertiesMainPower(MainPowerChannelList newList) {
        bool ret = true;
        try {
            // Main power properties are rebuilt under the same lockOutputList as the channel
            // properties.
            lock (this.lockOutputList) {
                // The trimmer receives the six phase-voltage handlers together with the new and
                // current main power lists.
                MainPowerChannelSharedPropertyCandidateListTrimmer.Trim(
                    GetID,
                    this.SharedProperties,
                    this.SPHandler_MainPowerVoltageL1NReceived,
                    this.SPHandler_MainPowerVoltageL2NReceived,
                    this.SPHandler_MainPowerVoltageL3NReceived,
                    this.SPHandler_MainPowerVoltageL1L2Received,
                    this.SPHandler_MainPowerVoltageL2L3Received,
                    this.SPHandler_MainPowerVoltageL3L1Received,
                    newList,
                    _Property_MainPowerChannels,
                    Component.Definitions.Communication.ComponentCommunicationFacade.Singleton);
            }
        } catch (Exception ex) {
            SimpleTrace.Error(ex.ToString());
            ret = false;
        }
        return ret;
    }

    private void SPHandler_ChannelCosPhiReceived(object value, DateTime timestamp, SharedProperty sharedProperty) {
        try {
            // Non-numeric values are ignored without logging. Numeric values are converted to a
            // .NET numeric type and then to double.
            if (SydefenValueChecker.IsNumeric(value)) {
                double dValue = Convert.ToDouble(SydefenValueConverter.ConvertToNumericDotNetType(value));
                // The channel name is taken from the shared property name by removing the
                // "DynSpCosPhi" suffix. It is then looked up in _ChannelMap.
                string channelName = HelperFunctions.GetChannelNameFromSpName(sharedProperty.Name, "DynSpCosPhi");
                if (this._ChannelMap.ContainsKey(channelName)) {
                    EnergyCounterChannel channel = this._Property_Channels[_ChannelMap[channelName]];
                    // Nothing happens when the value equals the stored CosPhi. This avoids
                    // recalculating on repeated identical values.
                    if (channel.CosPhi.Equals(dValue) == false) {
                        // Energy consumption is updated while the previous CosPhi is still set.
                        // Only after that is the new value stored and the power properties for the
                        // channel refreshed.
                        channel.UpdateEnergyConsumption(this._Property_MainPowerChannels);
                        channel.CosPhi = dValue;
                        UpdatePowerSPsForChannel(channel, true, -1, false);
                    }
                }
            }
        } catch (Exception ex) {
            SimpleTrace.Error(ex.ToString());
        }
    }

    private void SPHandler_ChannelCurrentL1Received(object value, DateTime timestamp, SharedProperty sharedProperty) {
        try {
            if (SydefenValueChecker.IsNumeric(value)) {
                double dValue = Convert.ToDouble(SydefenValueConverter.ConvertToNumericDotNetType(value));
                // Values for channels not in _ChannelMap, for example after a channel was removed,
                // are ignored.
                string channelName = HelperFunctions.GetChannelNameFromSpName(sharedProperty.Name, "DynSpCurrent_L1");
                if (this._ChannelMap.ContainsKey(channelName)) {
                    EnergyCounterChannel channel = this._Property_Channels[this._ChannelMap[channelName]];
                    // The phase index is 0 for L1, 1 for L2 and 2 for L3. The last argument is
                    // false here because the value arrived as a current, and true in the power
                    // handlers that derive the current.
                    this.UpdateChannel(channel, dValue, 0, false);
                }
            }
        } catch (Exception ex) {
            SimpleTrace.Error(ex.ToString());
        }
    }

    private void SPHandler_ChannelPowerL1Received(object value, DateTime timestamp, SharedProperty sharedProperty) {
        try {
            if (SydefenValueChecker.IsNumeric(value)) {
                double dValue = Convert.ToDouble(SydefenValueConverter.ConvertToNumericDotNetType(value));
                string channelName = HelperFunctions.GetChannelNameFromSpName(sharedProperty.Name, "DynSpPowerL1");
                if (this._ChannelMap.ContainsKey(channelName)) {
                    EnergyCounterChannel channel = this._Property_Channels[this._ChannelMap[channelName]];
                    // The received power is turned into a current using the channel's own data and
                    // the main power channels.
                    double current = channel.GetCurrentFromPowerAC(dValue, this._Property_MainPowerChannels);
                    SharedProperty current_L1_SP = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "DynSpCurrent_L1"));
                    if (current_L1_SP != null) {
                        // The current is published to the channel's L1 current property, rounded
                        // to _DigitsToShowCurrent places. For example, with 2 digits, 3.14159 is
                        // sent as 3.14. Nothing is sent if that property does not exist.
                        current_L1_SP.SendValue(Math.Round(current, this._DigitsToShowCurrent));
                    }
                    // The unrounded current is passed on with phase index 0. Only the published
                    // value is rounded.
                    this.UpdateChannel(channel, current, 0, true);
                }
            }
        } catch (Exception ex) {
            SimpleTrace.Error(ex.ToString());
        }
    }

    private void SPHandler_ChannelPowerL2Received(object value, DateTime timestamp, SharedProperty sharedProperty) {
        try {
            if (SydefenValueChecker.IsNumeric(value)) {
                double dValue = Convert.ToDouble(SydefenValueConverter.ConvertToNumericDotNetType(value));
                string channelName = HelperFunctions.GetChannelNameFromSpName(sharedProperty.Name, "DynSpPowerL2");
                if (this._ChannelMap.ContainsKey(channelName)) {
                    EnergyCounterChannel channel = this._Property_Channels[this._ChannelMap[channelName]];
                    // Works the same way as the L1 power handler, but reads the power from the L2
                    // property and writes the result to the L2 current property.
                    double current = channel.GetCurrentFromPowerAC(dValue, this._Property_MainPowerChannels);
                    SharedProperty current_L2_SP = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "DynSpCurrent_L2"));
                    if (current_L2_SP != null) {
                        current_L2_SP.SendValue(Math.Round(current, this._DigitsToShowCurrent));
                    }
                    // Phase index 1 marks L2, and true marks the current as derived from power.
                    this.UpdateChannel(channel, current, 1, true);
                }
            }
        } catch (Exception ex) {
            SimpleTrace.Error(ex.ToString());
        }
    }

    private void SPHandler_ChannelPowerL3Received(object value, DateTime timestamp, SharedProperty sharedProperty) {
        try {
            if (SydefenValueChecker.IsNumeric(value)) {
                double dValue = Convert.ToDouble(SydefenValueConverter.ConvertToNumericDotNetType(value));
                string channelName = HelperFunctions.GetChannelNameFromSpName(sharedProperty.Name, "DynSpPowerL3");
                if (this._ChannelMap.ContainsKey(channelName)) {
                    EnergyCounterChannel channel = this._Property_Channels[this._ChannelMap[channelName]];
                    // Works the same way as the L1 and L2 power handlers, but for phase L3.
                    double current = channel.GetCurrentFromPowerAC(dValue, this._Property_MainPowerChannels);
                    SharedProperty current_L3_SP = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "DynSpCurrent_L3"));
                    if (current_L3_SP != null) {
                        current_L3_SP.SendValue(Math.Round(current, this._DigitsToShowCurrent));
                    }
                    // Phase index 2 marks L3, and the unrounded current is used for the update.
                    this.UpdateChannel(channel, current, 2, true);
                }
            }
        } catch (Exception ex) {
            SimpleTrace.Error(ex.ToString());
        }
    }

    private void SPHandler_ChannelCurrentL2Received(object value, DateTime timestamp, SharedProperty sharedProperty) {
        try {
            if (SydefenValueChecker.IsNumeric(value)) {
                double dValue = Convert.ToDouble(SydefenValueConverter.ConvertToNumericDotNetType(value));
                string channelName = HelperFunctions.GetChannelNameFromSpName(sharedProperty.Name, "DynSpCurrent_L2");
                if (this._ChannelMap.ContainsKey(channelName)) {
                    EnergyCounterChannel channel = this._Property_Channels[this._ChannelMap[channelName]];
                    // A directly measured L2 current is passed on with index 1 and false, without
                    // any conversion.
                    this.UpdateChannel(channel, dValue, 1, false);
                }
            }
        } catch (Exception ex) {
            SimpleTrace.Error(ex.ToString());
        }
    }

    private void SPHandler_ChannelCurrentL3Received(object value, DateTime timestamp, SharedProperty sharedProperty) {
        try {
            if (SydefenValueChecker.IsNumeric(value)) {
                double dValue = Convert.ToDouble(SydefenValueConverter.ConvertToNumericDotNetType(value));
                string channelName = HelperFunctions.GetChannelNameFromSpName(sharedProperty.Name, "DynSpCurrent_L3");
                if (this._ChannelMap.ContainsKey(channelName)) {
                    EnergyCounterChannel channel = this._Property_Channels[this._ChannelMap[channelName]];
                    // A directly measured L3 current is passed on with index 2 and false.
                    // Exceptions are logged so that one bad value does not break the subscription.
                    this.UpdateChannel(channel, dValue, 2, false);
                }
            }
        } catch (Exception ex) {
            SimpleTrace.Error(ex.ToString());
        }
    }
}
}
