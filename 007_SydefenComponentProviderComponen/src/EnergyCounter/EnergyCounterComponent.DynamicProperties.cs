/*
 * Declares the shared properties an energy counter component exposes, built from its configured
 * channels, main power channels and channel groups. One method walks the channel table and
 * registers, per channel, a set of current and power properties chosen by its power line type,
 * then a common set of limit, energy, reset and on-time properties. It then registers voltage and
 * phase-sum properties for each main power channel. Last, it registers combined group properties,
 * but only where a surrogate with the matching name already exists. Properties that take incoming
 * values are registered with a handler; the rest only declare their sending and receiving types.
 */
using System;
using System.Collections.Generic;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.EnergyCounter;

namespace Sydefen.ComponentProvider.Components.EnergyCounter
{
    public partial class EnergyCounterComponent : SydefenComponent
    {
        /// <summary>
        /// Registers every dynamic shared property of the component under the component's ID. Names
        /// come from the HelperFunctions name builders, so each channel, main power channel or
        /// group gets its own copy of each property. Group registration depends on the group list
        /// gathered while walking the channels, so the channel loop must run before the group loop.
        /// </summary>
        public override void InitDynamicProperties()
        {
            // The base properties are registered first, before any dynamic ones are added.
            base.InitDynamicProperties();

            // Collects the distinct group names seen on the channels, in first-seen order, for the
            // group pass at the end of the method.
            List<string> ListOfGroupNames = new List<string>();

            // Each channel is handled on its own; the branch taken depends only on its
            // PowerLineType, and the properties after the branches are added for every channel.
            foreach (EnergyCounterChannel ChannelElement in _Property_Channels.Values)
            {
                // Contains keeps the list free of duplicates, so a group shared by several
                // channels is handled once in the group pass.
                if (!ListOfGroupNames.Contains(ChannelElement.Group))
                    ListOfGroupNames.Add(ChannelElement.Group);

                // SP_Name is reused for every registration of this channel; each call overwrites
                // it before use.
                string SP_Name = "";
                // One-line channels get only the L1 current and power set.
                if(ChannelElement.PowerLineType == PowerLineType.OnelineMeasurement)
                {
                    // The property name combines the channel name with a fixed suffix through the
                    // helper, so two channels each get their own property.
                    SP_Name = HelperFunctions.GetSpNameFromChannelName(ChannelElement.Name, "DynSpCurrent_L1");
                    // Current is registered with a handler, so values received on this property
                    // are passed to SPHandler_ChannelCurrentL1Received.
                    SharedProperties.AddSharedProperty(GetID, SP_Name,
                                                       SPTypes.CurrentTypeSending, SPTypes.CurrentTypeReceiving,
                                                       SPHandler_ChannelCurrentL1Received);

                    // Power also takes a handler here, unlike in the max-measurement branch below,
                    // where the same names are registered without one.
                    SP_Name = HelperFunctions.GetSpNameFromChannelName(ChannelElement.Name, "DynSpPowerL1");
                    SharedProperties.AddSharedProperty(GetID, SP_Name,
                                                       SPTypes.EstimatedPowerTypeSending, SPTypes.EstimatedPowerTypeReceiving,
                                                       SPHandler_ChannelPowerL1Received);

                    // Maximum and average properties carry no handler; they only declare the
                    // sending and receiving types.
                    SP_Name = HelperFunctions.GetSpNameFromChannelName(ChannelElement.Name, "DynSpMaximumPowerL1");
                    SharedProperties.AddSharedProperty(GetID, SP_Name,
                                                       SPTypes.MaxPowerTypeSending, SPTypes.MaxPowerTypeReceiving);

                    SP_Name = HelperFunctions.GetSpNameFromChannelName(ChannelElement.Name, "DynSpAvgPowerL1");
                    SharedProperties.AddSharedProperty(GetID, SP_Name,
                                                       SPTypes.AvgPowerTypeSending, SPTypes.AvgPowerTypeReceiving);

                    SP_Name = HelperFunctions.GetSpNameFromChannelName(ChannelElement.Name, "DynSpMaximumCurrentL1");
                    SharedProperties.AddSharedProperty(GetID, SP_Name,
                                                       SPTypes.MaxCurrentTypeSending, SPTypes.MaxCurrentTypeReceiving);

                    SP_Name = HelperFunctions.GetSpNameFromChannelName(ChannelElement.Name, "DynSpAvgCurrentL1");
                    SharedProperties.AddSharedProperty(GetID, SP_Name,
                                                       SPTypes.AvgCurrentTypeSending, SPTypes.AvgCurrentTypeReceiving);
                }
                else if(ChannelElement.PowerLineType == PowerLineType.TwolineMeasurement)
                {
                    // Two-line channels register only the L2 set, with the same six properties and
                    // the same handler pattern as the L1 set above.
                    SP_Name = HelperFunctions.GetSpNameFromChannelName(ChannelElement.Name, "DynSpCurrent_L2");
                    SharedProperties.AddSharedProperty(GetID, SP_Name,
                                                       SPTypes.CurrentTypeSending, SPTypes.CurrentTypeReceiving,
                                                       SPHandler_ChannelCurrentL2Received);

                    SP_Name = HelperFunctions.GetSpNameFromChannelName(ChannelElement.Name, "DynSpPowerL2");
                    SharedProperties.AddSharedProperty(GetID, SP_Name,
                                                       SPTypes.EstimatedPowerTypeSending, SPTypes.EstimatedPowerTypeReceiving,
                                                       SPHandler_ChannelPowerL2Received);

                    SP_Name = HelperFunctions.GetSpNameFromChannelName(ChannelElement.Name, "DynSpMaximumPowerL2");
                    SharedProperties.AddSharedProperty(GetID, SP_Name,
                                                       SPTypes.MaxPowerTypeSending, SPTypes.MaxPowerTypeReceiving);

                    SP_Name = HelperFunctions.GetSpNameFromChannelName(ChannelElement.Name, "DynSpAvgPowerL2");
                    SharedProperties.AddSharedProperty(GetID, SP_Name,
                                                       SPTypes.AvgPowerTypeSending, SPTypes.AvgPowerTypeReceiving);

                    SP_Name = HelperFunctions.GetSpNameFromChannelName(ChannelElement.Name, "DynSpMaximumCurrentL2");
                    SharedProperties.AddSharedProperty(GetID, SP_Name,
                                                       SPTypes.MaxCurrentTypeSending, SPTypes.MaxCurrentTypeReceiving);

                    SP_Name = HelperFunctions.GetSpNameFromChannelName(ChannelElement.Name, "DynSpAvgCurrentL2");
                    SharedProperties.AddSharedProperty(GetID, SP_Name,
                                                       SPTypes.AvgCurrentTypeSending, SPTypes.AvgCurrentTypeReceiving);
                }
                else if (ChannelElement.PowerLineType == PowerLineType.ThreelineMeasurement)
                {
                    // Three-line channels register only the L3 set.
                    SP_Name = HelperFunctions.GetSpNameFromChannelName(ChannelElement.Name, "DynSpCurrent_L3");
                    SharedProperties.AddSharedProperty(GetID, SP_Name,
                                                       SPTypes.CurrentTypeSending, SPTypes.CurrentTypeReceiving,
                                                       SPHandler_ChannelCurrentL3Received);

                    SP_Name = HelperFunctions.GetSpNameFromChannelName(ChannelElement.Name, "DynSpPowerL3");
                    SharedProperties.AddSharedProperty(GetID, SP_Name,
                                                       SPTypes.EstimatedPowerTypeSending, SPTypes.EstimatedPowerTypeReceiving,
                                                       SPHandler_ChannelPowerL3Received);

                    SP_Name = HelperFunctions.GetSpNameFromChannelName(ChannelElement.Name, "DynSpMaximumPowerL3");
                    SharedProperties.AddSharedProperty(GetID, SP_Name,
                                                       SPTypes.MaxPowerTypeSending, SPTypes.MaxPowerTypeReceiving);

                    SP_Name = HelperFunctions.GetSpNameFromChannelName(ChannelElement.Name, "DynSpAvgPowerL3");
                    SharedProperties.AddSharedProperty(GetID, SP_Name,
                                                       SPTypes.AvgPowerTypeSending, SPTypes.AvgPowerTypeReceiving);

                    SP_Name = HelperFunctions.GetSpNameFromChannelName(ChannelElement.Name, "DynSpMaximumCurrentL3");
                    SharedProperties.AddSharedProperty(GetID, SP_Name,
                                                       SPTypes.MaxCurrentTypeSending, SPTypes.MaxCurrentTypeReceiving);

                    SP_Name = HelperFunctions.GetSpNameFromChannelName(ChannelElement.Name, "DynSpAvgCurrentL3");
                    SharedProperties.AddSharedProperty(GetID, SP_Name,
                                                       SPTypes.AvgCurrentTypeSending, SPTypes.AvgCurrentTypeReceiving);
                }
                else if (ChannelElement.PowerLineType == PowerLineType.OnelineMaxMeasurement || 
                         ChannelElement.PowerLineType == PowerLineType.TwolineMaxMeasurement)
                {
                    // OnelineMax and TwolineMax channels share one branch that registers all three
                    // phase sets, L1, L2 and L3, for the same channel.
                    SP_Name = HelperFunctions.GetSpNameFromChannelName(ChannelElement.Name, "DynSpCurrent_L1");
                    SharedProperties.AddSharedProperty(GetID, SP_Name,
                                                       SPTypes.CurrentTypeSending, SPTypes.CurrentTypeReceiving,
                                                       SPHandler_ChannelCurrentL1Received);

                    // In this branch power is registered without a handler, so only the current
                    // properties of each phase take incoming values.
                    SP_Name = HelperFunctions.GetSpNameFromChannelName(ChannelElement.Name, "DynSpPowerL1");
                    SharedProperties.AddSharedProperty(GetID, SP_Name,
                                                       SPTypes.EstimatedPowerTypeSending, SPTypes.EstimatedPowerTypeReceiving);

                    SP_Name = HelperFunctions.GetSpNameFromChannelName(ChannelElement.Name, "DynSpMaximumPowerL1");
                    SharedProperties.AddSharedProperty(GetID, SP_Name,
                                                       SPTypes.MaxPowerTypeSending, SPTypes.MaxPowerTypeReceiving);

                    SP_Name = HelperFunctions.GetSpNameFromChannelName(ChannelElement.Name, "DynSpAvgPowerL1");
                    SharedProperties.AddSharedProperty(GetID, SP_Name,
                                                       SPTypes.AvgPowerTypeSending, SPTypes.AvgPowerTypeReceiving);

                    SP_Name = HelperFunctions.GetSpNameFromChannelName(ChannelElement.Name, "DynSpMaximumCurrentL1");
                    SharedProperties.AddSharedProperty(GetID, SP_Name,
                                                       SPTypes.MaxCurrentTypeSending, SPTypes.MaxCurrentTypeReceiving);

                    SP_Name = HelperFunctions.GetSpNameFromChannelName(ChannelElement.Name, "DynSpAvgCurrentL1");
                    SharedProperties.AddSharedProperty(GetID, SP_Name,
                                                       SPTypes.AvgCurrentTypeSending, SPTypes.AvgCurrentTypeReceiving);

                    // The L2 set follows the same pattern: current with its handler, then power,
                    // maximum and average values without one.
                    SP_Name = HelperFunctions.GetSpNameFromChannelName(ChannelElement.Name, "DynSpCurrent_L2");
                    SharedProperties.AddSharedProperty(GetID, SP_Name,
                                                       SPTypes.CurrentTypeSending, SPTypes.CurrentTypeReceiving,
                                                       SPHandler_ChannelCurrentL2Received);

                    SP_Name = HelperFunctions.GetSpNameFromChannelName(ChannelElement.Name, "DynSpPowerL2");
                    SharedProperties.AddSharedProperty(GetID, SP_Name,
                                                       SPTypes.EstimatedPowerTypeSending, SPTypes.EstimatedPowerTypeReceiving);

                    SP_Name = HelperFunctions.GetSpNameFromChannelName(ChannelElement.Name, "DynSpMaximumPowerL2");
                    SharedProperties.AddSharedProperty(GetID, SP_Name,
                                                       SPTypes.MaxPowerTypeSending, SPTypes.MaxPowerTypeReceiving);

                    SP_Name = HelperFunctions.GetSpNameFromChannelName(ChannelElement.Name, "DynSpAvgPowerL2");
                    SharedProperties.AddSharedProperty(GetID, SP_Name,
                                                       SPTypes.AvgPowerTypeSending, SPTypes.AvgPowerTypeReceiving);

                    SP_Name = HelperFunctions.GetSpNameFromChannelName(ChannelElement.Name, "DynSpMaximumCurrentL2");
                    SharedProperties.AddSharedProperty(GetID, SP_Name,
                                                       SPTypes.MaxCurrentTypeSending, SPTypes.MaxCurrentTypeReceiving);

                    SP_Name = HelperFunctions.GetSpNameFromChannelName(ChannelElement.Name, "DynSpAvgCurrentL2");
                    SharedProperties.AddSharedProperty(GetID, SP_Name,
                                                       SPTypes.AvgCurrentTypeSending, SPTypes.AvgCurrentTypeReceiving);

                    // The L3 set completes the three phases; it matches the L1 and L2 sets above.
                    SP_Name = HelperFunctions.GetSpNameFromChannelName(ChannelElement.Name, "DynSpCurrent_L3");
                    SharedProperties.AddSharedProperty(GetID, SP_Name,
                                                       SPTypes.CurrentTypeSending, SPTypes.CurrentTypeReceiving,
                                                       SPHandler_ChannelCurrentL3Received);

                    SP_Name = HelperFunctions.GetSpNameFromChannelName(ChannelElement.Name, "DynSpPowerL3");
                    SharedProperties.AddSharedProperty(GetID, SP_Name,
                                                       SPTypes.EstimatedPowerTypeSending, SPTypes.EstimatedPowerTypeReceiving);

                    SP_Name = HelperFunctions.GetSpNameFromChannelName(ChannelElement.Name, "DynSpMaximumPowerL3");
                    SharedProperties.AddSharedProperty(GetID, SP_Name,
                                                       SPTypes.MaxPowerTypeSending, SPTypes.MaxPowerTypeReceiving);

                    SP_Name = HelperFunctions.GetSpNameFromChannelName(ChannelElement.Name, "DynSpAvgPowerL3");
                    SharedProperties.AddSharedProperty(GetID, SP_Name,
                                                       SPTypes.AvgPowerTypeSending, SPTypes.AvgPowerTypeReceiving);

                    SP_Name = HelperFunctions.GetSpNameFromChannelName(ChannelElement.Name, "DynSpMaximumCurrentL3");
                    SharedProperties.AddSharedProperty(GetID, SP_Name,
                                                       SPTypes.MaxCurrentTypeSending, SPTypes.MaxCurrentTypeReceiving);

                    SP_Name = HelperFunctions.GetSpNameFromChannelName(ChannelElement.Name, "DynSpAvgCurrentL3");
                    SharedProperties.AddSharedProperty(GetID, SP_Name,
                                                       SPTypes.AvgCurrentTypeSending, SPTypes.AvgCurrentTypeReceiving);
                }

                // From here every channel gets the same properties whatever its type, including a
                // type that matches none of the branches above and so has no phase properties.
                SP_Name = HelperFunctions.GetSpNameFromChannelName(ChannelElement.Name, "DynSpLowerLimit");
                SharedProperties.AddSharedProperty(GetID, SP_Name,
                                                   SPTypes.LowerCurrentLimitExceededTypeSending, SPTypes.LowerCurrentLimitExceededTypeReceiving);

                SP_Name = HelperFunctions.GetSpNameFromChannelName(ChannelElement.Name, "DynSpUpperLimit");
                SharedProperties.AddSharedProperty(GetID, SP_Name,
                                                   SPTypes.UpperCurrentLimitExceededTypeSending, SPTypes.UpperCurrentLimitExceededTypeReceiving);

                // The current limit and overload properties are declared with types only; no
                // handler is attached.
                SP_Name = HelperFunctions.GetSpNameFromChannelName(ChannelElement.Name, "DynSpOverload");
                SharedProperties.AddSharedProperty(GetID, SP_Name,
                                                   SPTypes.LineOvercurrentTypeSending, SPTypes.LineOvercurrentTypeReceiving);

                // The power limit and overload properties mirror the three current ones above,
                // using the power types.
                SP_Name = HelperFunctions.GetSpNameFromChannelName(ChannelElement.Name, "DynSpLowerLimitPower");
                SharedProperties.AddSharedProperty(GetID, SP_Name,
                                                   SPTypes.LowerPowerLimitExceededTypeSending, SPTypes.LowerPowerLimitExceededTypeReceiving);

                SP_Name = HelperFunctions.GetSpNameFromChannelName(ChannelElement.Name, "DynSpUpperLimitPower");
                SharedProperties.AddSharedProperty(GetID, SP_Name,
                                                   SPTypes.UpperPowerLimitExceededTypeSending, SPTypes.UpperPowerLimitExceededTypeReceiving);

                SP_Name = HelperFunctions.GetSpNameFromChannelName(ChannelElement.Name, "DynSpOverloadPower");
                SharedProperties.AddSharedProperty(GetID, SP_Name,
                                                   SPTypes.LineOverPowerTypeSending, SPTypes.LineOverPowerTypeReceiving);

                // Reset properties take handlers, so a value received on them reaches the matching
                // SPHandler_Reset method.
                SP_Name = HelperFunctions.GetSpNameFromChannelName(ChannelElement.Name, "DynSpResetMaxAvgPower");
                SharedProperties.AddSharedProperty(GetID, SP_Name,
                                                   SPTypes.ResetMaxAvgPowerTypeSending, SPTypes.ResetMaxAvgPowerTypeReceiving,
                                                   SPHandler_ResetMaxAvgPower);

                SP_Name = HelperFunctions.GetSpNameFromChannelName(ChannelElement.Name, "DynSpResetMaxAvgCurrent");
                SharedProperties.AddSharedProperty(GetID, SP_Name,
                                                   SPTypes.ResetMaxAvgCurrentTypeSending, SPTypes.ResetMaxAvgPowerTypeReceiving,
                                                   SPHandler_ResetMaxAvgCurrent);

                // Total and partial energy are two properties with the same consumption types;
                // only the name suffix tells them apart.
                SP_Name = HelperFunctions.GetSpNameFromChannelName(ChannelElement.Name, "DynSpEnergy");
                SharedProperties.AddSharedProperty(GetID, SP_Name,
                                                   SPTypes.EnergyConsumptionTypeSending, SPTypes.EnergyConsumptionTypeReceiving);

                SP_Name = HelperFunctions.GetSpNameFromChannelName(ChannelElement.Name, "DynSpEnergyPartial");
                SharedProperties.AddSharedProperty(GetID, SP_Name,
                                                   SPTypes.EnergyConsumptionTypeSending, SPTypes.EnergyConsumptionTypeReceiving);

                // Cos phi is the one measurement in the common set that takes a handler.
                SP_Name = HelperFunctions.GetSpNameFromChannelName(ChannelElement.Name, "DynSpCosPhi");
                SharedProperties.AddSharedProperty(GetID, SP_Name,
                                                   SPTypes.CosPhiTypeSending, SPTypes.CosPhiTypeReceiving,
                                                   SPHandler_ChannelCosPhiReceived);

                // Each of these reset properties has its own handler: total consumption, partial
                // consumption, on-time and partial on-time.
                SP_Name = HelperFunctions.GetSpNameFromChannelName(ChannelElement.Name, "DynSpResetConsumptionCounter");
                SharedProperties.AddSharedProperty(GetID, SP_Name,
                                                   SPTypes.ResetConsumptionTypeSending, SPTypes.ResetConsumptionTypeReceiving,
                                                   SPHandler_ResetConsumptionCounter);

                SP_Name = HelperFunctions.GetSpNameFromChannelName(ChannelElement.Name, "DynSpResetConsumptionPartialCounter");
                SharedProperties.AddSharedProperty(GetID, SP_Name,
                                                   SPTypes.ResetPartialConsumptionTypeSending, SPTypes.ResetPartialConsumptionTypeReceiving,
                                                   SPHandler_ResetPartialConsumptionCounter);

                SP_Name = HelperFunctions.GetSpNameFromChannelName(ChannelElement.Name, "DynSpResetOnTime");
                SharedProperties.AddSharedProperty(GetID, SP_Name,
                                                   SPTypes.ResetOnTimeTypeSending, SPTypes.ResetOnTimeTypeReceiving,
                                                   SPHandler_ResetOnTime);

                SP_Name = HelperFunctions.GetSpNameFromChannelName(ChannelElement.Name, "DynSpResetPartialOnTime");
                SharedProperties.AddSharedProperty(GetID, SP_Name,
                                                   SPTypes.ResetPartialOnTimeTypeSending, SPTypes.ResetPartialOnTimeTypeReceiving,
                                                   SPHandler_ResetPartialOnTime);

                // The six on-time properties (hours, timespan and threshold reached, for the full
                // and the partial count) are declared with types only and take no handler.
                SP_Name = HelperFunctions.GetSpNameFromChannelName(ChannelElement.Name, "DynSpOnTimeHours");
                SharedProperties.AddSharedProperty(GetID, SP_Name,
                                                   SPTypes.PartialOnTimeHoursTypeSending, SPTypes.PartialOnTimeHoursTypeReceiving);

                SP_Name = HelperFunctions.GetSpNameFromChannelName(ChannelElement.Name, "DynSpOnTimeTimespan");
                SharedProperties.AddSharedProperty(GetID, SP_Name,
                                                   SPTypes.PartialOnTimeTimespanTypeSending, SPTypes.PartialOnTimeTimespanTypeReceiving);

                SP_Name = HelperFunctions.GetSpNameFromChannelName(ChannelElement.Name, "DynSpOnTimeThresholdReached");
                SharedProperties.AddSharedProperty(GetID, SP_Name,
                                                   SPTypes.PartialOnTimeThresholdReachedTypeSending, SPTypes.PartialOnTimeThresholdReachedTypeReceiving);

                SP_Name = HelperFunctions.GetSpNameFromChannelName(ChannelElement.Name, "DynSpOnTimePartialHours");
                SharedProperties.AddSharedProperty(GetID, SP_Name,
                                                   SPTypes.PartialOnTimePartialHoursTypeSending, SPTypes.PartialOnTimePartialHoursTypeReceiving);

                SP_Name = HelperFunctions.GetSpNameFromChannelName(ChannelElement.Name, "DynSpOnTimePartialTimespan");
                SharedProperties.AddSharedProperty(GetID, SP_Name,
                                                   SPTypes.PartialOnTimePartialTimespanTypeSending, SPTypes.PartialOnTimePartialTimespanTypeReceiving);

                SP_Name = HelperFunctions.GetSpNameFromChannelName(ChannelElement.Name, "DynSpOnTimePartialThresholdReached");
                SharedProperties.AddSharedProperty(GetID, SP_Name,
                                                   SPTypes.PartialOnTimePartialThresholdReachedTypeSending, SPTypes.PartialOnTimePartialThresholdReachedTypeReceiving);
            }

            // Main power channels are named through GetSpNameFromMainPower, a separate builder
            // from the one used for channels.
            foreach(MainPowerChannel MainPowerChannelElement in _Property_MainPowerChannels.Values)
            {
                // The voltage properties pass null in the sending-type slot and an array of double
                // and UInt32 as the receiving types, and each has its own handler.
                string SP_Name = HelperFunctions.GetSpNameFromMainPower(MainPowerChannelElement.Name, "DynSpMainPowerViltageL1N");
                SharedProperties.AddSharedProperty(GetID, SP_Name,
                                                   null, new Type[] { typeof(double), typeof(UInt32) },
                                                   SPHandler_MainPowerVoltageL1NReceived);

                // The remaining phase-to-neutral and phase-to-phase voltages follow the same
                // pattern, one handler per property.
                SP_Name = HelperFunctions.GetSpNameFromMainPower(MainPowerChannelElement.Name, "DynSpMainPowerViltageL2N");
                SharedProperties.AddSharedProperty(GetID, SP_Name,
                                                   null, new Type[] { typeof(double), typeof(UInt32) },
                                                   SPHandler_MainPowerVoltageL2NReceived);

                SP_Name = HelperFunctions.GetSpNameFromMainPower(MainPowerChannelElement.Name, "DynSpMainPowerViltageL3N");
                SharedProperties.AddSharedProperty(GetID, SP_Name,
                                                   null, new Type[] { typeof(double), typeof(UInt32) },
                                                   SPHandler_MainPowerVoltageL3NReceived);

                SP_Name = HelperFunctions.GetSpNameFromMainPower(MainPowerChannelElement.Name, "DynSpMainPowerViltageL1L2");
                SharedProperties.AddSharedProperty(GetID, SP_Name,
                                                   null, new Type[] { typeof(double), typeof(UInt32) },
                                                   SPHandler_MainPowerVoltageL1L2Received);

                SP_Name = HelperFunctions.GetSpNameFromMainPower(MainPowerChannelElement.Name, "DynSpMainPowerViltageL2L3");
                SharedProperties.AddSharedProperty(GetID, SP_Name,
                                                   null, new Type[] { typeof(double), typeof(UInt32) },
                                                   SPHandler_MainPowerVoltageL2L3Received);

                SP_Name = HelperFunctions.GetSpNameFromMainPower(MainPowerChannelElement.Name, "DynSpMainPowerViltageL3L1");
                SharedProperties.AddSharedProperty(GetID, SP_Name,
                                                   null, new Type[] { typeof(double), typeof(UInt32) },
                                                   SPHandler_MainPowerVoltageL3L1Received);

                // The phase-sum properties are the reverse of the voltages: a double sending type,
                // null for receiving, and no handler.
                SP_Name = HelperFunctions.GetSpNameFromMainPower(MainPowerChannelElement.Name, "DynSpMainPowerPhaseSumL1");
                SharedProperties.AddSharedProperty(GetID, SP_Name,
                                                   typeof(double), null);

                SP_Name = HelperFunctions.GetSpNameFromMainPower(MainPowerChannelElement.Name, "DynSpMainPowerPhaseSumL2");
                SharedProperties.AddSharedProperty(GetID, SP_Name,
                                                   typeof(double), null);

                SP_Name = HelperFunctions.GetSpNameFromMainPower(MainPowerChannelElement.Name, "DynSpMainPowerPhaseSumL3");
                SharedProperties.AddSharedProperty(GetID, SP_Name,
                                                   typeof(double), null);
            }

            // Runs after the channel loop, so ListOfGroupNames holds every group seen on any
            // channel.
            foreach(string GroupName in ListOfGroupNames)
            {

                // The group properties are not added unconditionally; each is added only when a
                // surrogate with the same name is found among SPNameAndIDs.
                IEnumerator<SharedPropertySurrogate> enum_Surrogate = this.SharedPropertySurrogates.SPNameAndIDs.GetEnumerator();
                while (enum_Surrogate.MoveNext())
                {
                    // With groups "A" and "B", and only A's combined name present among the
                    // surrogates, only A's combined property is registered.
                    SharedPropertySurrogate Element = enum_Surrogate.Current;
                    // Null entries in the surrogate list are skipped.
                    if (Element != null)
                    {
                        // The expected name is rebuilt for each surrogate and compared by plain
                        // string equality with the surrogate's name.
                        if (Element.Name == HelperFunctions.GetSpNameFromGroup(GroupName, "DynSpGroupCombined"))
                        {
                            // A channel with an empty group name gets no group property, even if a
                            // surrogate name matches.
                            if(GroupName != "")
                                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromGroup(GroupName, "DynSpGroupCombined"), typeof(double), null);
                        }
                        else if (Element.Name == HelperFunctions.GetSpNameFromGroup(GroupName, "DynSpGroupCombinedPartial"))
                        {
                            // The partial combined property follows the same rule as the combined
                            // one: it needs a matching surrogate and a non-empty group name, and
                            // it is declared with a double sending type and no receiving type.
                            if (GroupName != "")
                                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromGroup(GroupName, "DynSpGroupCombinedPartial"), typeof(double), null);
                        }
                    }
                }
            }
        }
    }
}
