/*
 * Keeps the shared properties of TeslaEnergy channels in step with a new channel list: for each
 * channel the code removes, renames or creates a fixed set of properties whose internal names are
 * the channel name, "#_" and a fixed suffix. Trim is the only public entry point and runs three
 * phases against the same bag and the same oldList. First it removes dropped channels from the
 * network, the bag and oldList. Then CompareListsAndUpdateEqualSharedProperties updates matched
 * channels, renames their properties and collects the channels still unknown. Last, Trim adds a
 * full property set for each of those channels and puts it in oldList. The four suffix lists
 * (remove, add, old paths, new paths) must be kept in step by hand.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.ComponentProvider.Components.TeslaEnergy
{
	/// <summary>
	/// Has no fields and no instance state; all of its data comes in through the parameters of
	/// Trim, and the two helpers are private static methods that only Trim calls. The bag and
	/// oldList are shared, mutable state that each phase reads and changes.
	/// </summary>
	public class TeslaEnergyChannelSharedPropertyCandidateListTrimmer
	{
		/// <summary>
		/// Brings oldList, the bag and the bus in line with newList, and treats oldList as the
		/// current state. There are three phases, and their order matters. First, channels missing
		/// from newList lose their properties and leave oldList. Second, matching channels are
		/// updated and renamed. Last, channels only in newList get their properties and join oldList.
		/// Because oldList is changed in place, a second call with the same newList finds nothing
		/// to add or remove. If newList is empty, every old channel is removed. If oldList is
		/// empty, every new channel is created.
		/// </summary>
		public static void Trim(GetComponentIDDelegate delcompid, ISharedPropertyBag spbag, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate writeValueReceiveHandler, ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, IComponentCommunicationFacade cfac)
		{
			// Both lists are filled while oldList is enumerated and only acted on after that
			// enumeration ends. Candidates therefore never leave or join oldList while oldList is
			// being enumerated.
			List<ISharedPropertyCandidate> NewCandidates = new List<ISharedPropertyCandidate>();
			List<ISharedPropertyCandidate> RemoveCandidates = new List<ISharedPropertyCandidate>();

			// The set of channels to drop comes entirely from GetRemovedCandidates, given both
			// lists, and is copied into a local list before anything is changed. The loop below
			// then walks this copy rather than oldList, so oldList.RemoveCandidate at the end of
			// each pass does not disturb the collection being enumerated.
			RemoveCandidates.AddRange(SharedPropertyCandidateUtils.GetRemovedCandidates(newList, oldList));

			// Each removed channel loses the same 133 suffixes that the add loop creates. RemoveSp
			// catches its own errors and only logs them, so one missing or failing property never
			// stops the remaining suffixes or the removal of the candidate from oldList.
			foreach (ISharedPropertyCandidate c in RemoveCandidates)
			{
				// The name is read from the candidate on every call and is not cached. It must
				// still be the name under which the properties were created, because RemoveSp
				// looks them up by that exact string. Example: a channel named "Bat1" yields the
				// lookup "Bat1#_Config_ProtocolVersion".
				RemoveSp(c, spbag, cfac, c.GetName() + "#_Config_ProtocolVersion");
				RemoveSp(c, spbag, cfac, c.GetName() + "#_Config_NumBlocks");
				RemoveSp(c, spbag, cfac, c.GetName() + "#_Config_FirmwareVersion");
				RemoveSp(c, spbag, cfac, c.GetName() + "#_Config_Serial");
				RemoveSp(c, spbag, cfac, c.GetName() + "#_Config_NumBatMeters");
				RemoveSp(c, spbag, cfac, c.GetName() + "#_Config_NumSiteMeters");
				RemoveSp(c, spbag, cfac, c.GetName() + "#_Config_NumGenMeters");
				RemoveSp(c, spbag, cfac, c.GetName() + "#_Config_NumLoadMeters");
				RemoveSp(c, spbag, cfac, c.GetName() + "#_Config_NumBusMeters");
				RemoveSp(c, spbag, cfac, c.GetName() + "#_Config_MaxChargePower");
				RemoveSp(c, spbag, cfac, c.GetName() + "#_Config_MaxDischargePower");
				RemoveSp(c, spbag, cfac, c.GetName() + "#_Config_MaxApparentPower");
				RemoveSp(c, spbag, cfac, c.GetName() + "#_Config_Energs");
				RemoveSp(c, spbag, cfac, c.GetName() + "#_Status_CommandSource");
				RemoveSp(c, spbag, cfac, c.GetName() + "#_Status_BatteryTargetP");
				RemoveSp(c, spbag, cfac, c.GetName() + "#_Status_BatteryTargetQ");
				RemoveSp(c, spbag, cfac, c.GetName() + "#_Status_FullChargeEnergy");
				RemoveSp(c, spbag, cfac, c.GetName() + "#_Status_NominalEnergy");
				RemoveSp(c, spbag, cfac, c.GetName() + "#_Status_EnergyRemainingAtFullPower");
				RemoveSp(c, spbag, cfac, c.GetName() + "#_Status_MaxChargePower");
				RemoveSp(c, spbag, cfac, c.GetName() + "#_Status_MaxDischargePower");
				RemoveSp(c, spbag, cfac, c.GetName() + "#_Status_MaxApparentPower");
				RemoveSp(c, spbag, cfac, c.GetName() + "#_Status_Island");
				RemoveSp(c, spbag, cfac, c.GetName() + "#_Status_AvailableBlocks");
				RemoveSp(c, spbag, cfac, c.GetName() + "#_Status_SmartInverterPdelta");
				RemoveSp(c, spbag, cfac, c.GetName() + "#_Status_SmartInverterQdelta");
				RemoveSp(c, spbag, cfac, c.GetName() + "#_Status_EnergyToBeChargedAtFullPower");
				RemoveSp(c, spbag, cfac, c.GetName() + "#_BatteryMeter_Power3PH");
				RemoveSp(c, spbag, cfac, c.GetName() + "#_BatteryMeter_ReactivePower3Ph");
				RemoveSp(c, spbag, cfac, c.GetName() + "#_BatteryMeter_ApparentPower3Ph");
				RemoveSp(c, spbag, cfac, c.GetName() + "#_BatteryMeter_AcVoltage");
				RemoveSp(c, spbag, cfac, c.GetName() + "#_BatteryMeter_AcCurrent");
				RemoveSp(c, spbag, cfac, c.GetName() + "#_BatteryMeter_AcFrequency");
				RemoveSp(c, spbag, cfac, c.GetName() + "#_BatteryMeter_RealEnergyExported");
				RemoveSp(c, spbag, cfac, c.GetName() + "#_BatteryMeter_RealEnergyImported");
				RemoveSp(c, spbag, cfac, c.GetName() + "#_SiteMeter_Power3PH");
				RemoveSp(c, spbag, cfac, c.GetName() + "#_SiteMeter_ReactivePower3Ph");
				RemoveSp(c, spbag, cfac, c.GetName() + "#_SiteMeter_ApparentPower3Ph");
				RemoveSp(c, spbag, cfac, c.GetName() + "#_SiteMeter_AcVoltage");
				RemoveSp(c, spbag, cfac, c.GetName() + "#_SiteMeter_AcCurrent");
				RemoveSp(c, spbag, cfac, c.GetName() + "#_SiteMeter_AcFrequency");
				RemoveSp(c, spbag, cfac, c.GetName() + "#_SiteMeter_RealEnergyExported");
				RemoveSp(c, spbag, cfac, c.GetName() + "#_SiteMeter_RealEnergyImported");
				RemoveSp(c, spbag, cfac, c.GetName() + "#_LoadMeter_Power");
				RemoveSp(c, spbag, cfac, c.GetName() + "#_LoadMeter_ReactivePower");
				RemoveSp(c, spbag, cfac, c.GetName() + "#_LoadMeter_ApparentPower");
				RemoveSp(c, spbag, cfac, c.GetName() + "#_LoadMeter_AcVoltage");
				RemoveSp(c, spbag, cfac, c.GetName() + "#_LoadMeter_AcCurrent");
				RemoveSp(c, spbag, cfac, c.GetName() + "#_LoadMeter_AcFrequency");
				RemoveSp(c, spbag, cfac, c.GetName() + "#_LoadMeter_RealEnergyExported");
				RemoveSp(c, spbag, cfac, c.GetName() + "#_LoadMeter_RealEnergyImported");
				RemoveSp(c, spbag, cfac, c.GetName() + "#_SolarMeter_Power");
				RemoveSp(c, spbag, cfac, c.GetName() + "#_SolarMeter_ReactivePower");
				RemoveSp(c, spbag, cfac, c.GetName() + "#_SolarMeter_ApparentPower");
				RemoveSp(c, spbag, cfac, c.GetName() + "#_SolarMeter_AcVoltage");
				RemoveSp(c, spbag, cfac, c.GetName() + "#_SolarMeter_AcCurrent");
				RemoveSp(c, spbag, cfac, c.GetName() + "#_SolarMeter_AcFrequency");
				RemoveSp(c, spbag, cfac, c.GetName() + "#_SolarMeter_RealEnergyExported");
				RemoveSp(c, spbag, cfac, c.GetName() + "#_SolarMeter_RealEnergyImported");
				RemoveSp(c, spbag, cfac, c.GetName() + "#_BusMeter_Power");
				RemoveSp(c, spbag, cfac, c.GetName() + "#_BusMeter_ReactivePower");
				RemoveSp(c, spbag, cfac, c.GetName() + "#_BusMeter_ApparentPower");
				RemoveSp(c, spbag, cfac, c.GetName() + "#_BusMeter_AcVoltage");
				RemoveSp(c, spbag, cfac, c.GetName() + "#_BusMeter_AcCurrent");
				RemoveSp(c, spbag, cfac, c.GetName() + "#_BusMeter_AcFrequency");
				RemoveSp(c, spbag, cfac, c.GetName() + "#_BusMeter_RealEnergyExported");
				RemoveSp(c, spbag, cfac, c.GetName() + "#_BusMeter_RealEnergyImported");
				RemoveSp(c, spbag, cfac, c.GetName() + "#_GeneratorMeter_Power");
				RemoveSp(c, spbag, cfac, c.GetName() + "#_GeneratorMeter_ReactivePower");
				RemoveSp(c, spbag, cfac, c.GetName() + "#_GeneratorMeter_ApparentPower");
				RemoveSp(c, spbag, cfac, c.GetName() + "#_GeneratorMeter_AcVoltage");
				RemoveSp(c, spbag, cfac, c.GetName() + "#_GeneratorMeter_AcCurrent");
				RemoveSp(c, spbag, cfac, c.GetName() + "#_GeneratorMeter_AcFrequency");
				RemoveSp(c, spbag, cfac, c.GetName() + "#_GeneratorMeter_RealEnergyExported");
				RemoveSp(c, spbag, cfac, c.GetName() + "#_GeneratorMeter_RealEnergyImported");
				// From here on the suffixes are the ones the add loop registers with
				// writeValueReceiveHandler. They are removed the same way as the read-only ones:
				// RemoveSp does not tell the two kinds apart.
				RemoveSp(c, spbag, cfac, c.GetName() + "#_Real_Mode");
				RemoveSp(c, spbag, cfac, c.GetName() + "#_Real_AlwaysActive");
				RemoveSp(c, spbag, cfac, c.GetName() + "#_Real_PeakPowerMode");
				RemoveSp(c, spbag, cfac, c.GetName() + "#_DirectReal_Power");
				RemoveSp(c, spbag, cfac, c.GetName() + "#_DirectReal_Heartbeat");
				RemoveSp(c, spbag, cfac, c.GetName() + "#_DirectReal_Timeout");
				RemoveSp(c, spbag, cfac, c.GetName() + "#_RealPower_RampUp");
				RemoveSp(c, spbag, cfac, c.GetName() + "#_RealPower_RampDown");
				RemoveSp(c, spbag, cfac, c.GetName() + "#_SiteControl_MinPower");
				RemoveSp(c, spbag, cfac, c.GetName() + "#_SiteControl_MaxPower");
				RemoveSp(c, spbag, cfac, c.GetName() + "#_SiteControl_EnergyTarget");
				RemoveSp(c, spbag, cfac, c.GetName() + "#_SiteControl_ChargePower");
				RemoveSp(c, spbag, cfac, c.GetName() + "#_SiteControl_DischargePower");
				RemoveSp(c, spbag, cfac, c.GetName() + "#_SiteControl_MaxRampRate");
				RemoveSp(c, spbag, cfac, c.GetName() + "#_GoToEnergy_EnergyTarget");
				RemoveSp(c, spbag, cfac, c.GetName() + "#_GoToEnergy_ChargePower");
				RemoveSp(c, spbag, cfac, c.GetName() + "#_GoToEnergy_DischargePower");
				RemoveSp(c, spbag, cfac, c.GetName() + "#_Reactive_Mode");
				RemoveSp(c, spbag, cfac, c.GetName() + "#_DirectReactive_Q");
				// The suffix is spelled "Heartbet" here and in every other list in this file.
				// Lookups compare exact strings, so any change to the spelling must be made in all
				// four places, or the old properties will no longer be found.
				RemoveSp(c, spbag, cfac, c.GetName() + "#_DirectReactive_Heartbet");
				RemoveSp(c, spbag, cfac, c.GetName() + "#_DirectReactive_Timeout");
				RemoveSp(c, spbag, cfac, c.GetName() + "#_ReactivePower_RampUp");
				RemoveSp(c, spbag, cfac, c.GetName() + "#_ReactivePower_RampDown");
				RemoveSp(c, spbag, cfac, c.GetName() + "#_VoltageControl_VRef");
				RemoveSp(c, spbag, cfac, c.GetName() + "#_PFMode_PfCharge");
				RemoveSp(c, spbag, cfac, c.GetName() + "#_PFMode_PfChargeLEead");
				RemoveSp(c, spbag, cfac, c.GetName() + "#_PFMode_PfDischarge");
				RemoveSp(c, spbag, cfac, c.GetName() + "#_PFMode_PfDischargeLead");
				RemoveSp(c, spbag, cfac, c.GetName() + "#_VoltageSupport_Active");
				RemoveSp(c, spbag, cfac, c.GetName() + "#_VoltVar_V1");
				RemoveSp(c, spbag, cfac, c.GetName() + "#_VoltVar_Q1");
				RemoveSp(c, spbag, cfac, c.GetName() + "#_VoltVar_V2");
				RemoveSp(c, spbag, cfac, c.GetName() + "#_VoltVar_Q2");
				RemoveSp(c, spbag, cfac, c.GetName() + "#_VoltVar_V3");
				RemoveSp(c, spbag, cfac, c.GetName() + "#_VoltVar_Q3");
				RemoveSp(c, spbag, cfac, c.GetName() + "#_VoltVar_V4");
				RemoveSp(c, spbag, cfac, c.GetName() + "#_VoltVar_Q4");
				RemoveSp(c, spbag, cfac, c.GetName() + "#_FreqSupport_Active");
				RemoveSp(c, spbag, cfac, c.GetName() + "#_FreqSupport_FreqLow");
				RemoveSp(c, spbag, cfac, c.GetName() + "#_FreqSupport_FreqHigh");
				RemoveSp(c, spbag, cfac, c.GetName() + "#_FreqSupport_FreqLowDelta");
				RemoveSp(c, spbag, cfac, c.GetName() + "#_FreqSupport_FreqHighDelta");
				RemoveSp(c, spbag, cfac, c.GetName() + "#_FreqSupport_FreqHysteresis");
				RemoveSp(c, spbag, cfac, c.GetName() + "#_FreqSupport_PowerLowDelta");
				RemoveSp(c, spbag, cfac, c.GetName() + "#_FreqSupport_PowerHighDelta");
				// "Shutdown" is the only suffix with no group part before it. The name becomes
				// "channel#_Shutdown" in the same way as the grouped ones.
				RemoveSp(c, spbag, cfac, c.GetName() + "#_Shutdown");
				RemoveSp(c, spbag, cfac, c.GetName() + "#_HeatMode_HeatForEnergy");
				RemoveSp(c, spbag, cfac, c.GetName() + "#_HeatMode_MinChargePower");
				RemoveSp(c, spbag, cfac, c.GetName() + "#_HeatMode_MinDischargePower");
				RemoveSp(c, spbag, cfac, c.GetName() + "#_Island_Mode");
				RemoveSp(c, spbag, cfac, c.GetName() + "#_Island_Frequency");
				RemoveSp(c, spbag, cfac, c.GetName() + "#_Island_FreqSlope");
				RemoveSp(c, spbag, cfac, c.GetName() + "#_Island_Voltage");
				RemoveSp(c, spbag, cfac, c.GetName() + "#_Island_VoltageSlope");
				// The four Alert suffixes close every list in this file. They are added as
				// read-only properties, with no handler, but are removed here exactly like the
				// others.
				RemoveSp(c, spbag, cfac, c.GetName() + "#_Alert_MeterComm");
				RemoveSp(c, spbag, cfac, c.GetName() + "#_Alert_Battery");
				RemoveSp(c, spbag, cfac, c.GetName() + "#_Alert_Limits");
				RemoveSp(c, spbag, cfac, c.GetName() + "#_Alert_Commandtimeout");
				// The candidate leaves oldList only after every suffix has been tried. If a
				// property could not be found or deleted, RemoveSp has already logged it, and the
				// channel is still dropped from oldList.
				oldList.RemoveCandidate(c);
			}

			// This step must run after the remove loop and before the add loop. It renames the
			// properties of kept channels and decides which channels are new by asking oldList
			// after the renames. Adding first would make the new channels look like existing ones.
			CompareListsAndUpdateEqualSharedProperties(newList, oldList, NewCandidates, RemoveCandidates, spbag);

			// NewCandidates holds only what CompareListsAndUpdateEqualSharedProperties found
			// missing from oldList after the removals. A channel that matched an existing one is
			// therefore never created a second time here. Each channel gets all 133 properties,
			// and the candidate joins oldList only after those calls.
			foreach (ISharedPropertyCandidate c in NewCandidates)
			{
				// The first 75 properties (Config, Status and the meter groups) pass null where
				// the writable ones pass an accepted-type array and a handler. They are registered
				// with a value type only, and no write handler is attached to them.
				spbag.AddSharedProperty(delcompid, c.GetName() + "#_Config_ProtocolVersion", typeof(ushort), null);
				spbag.AddSharedProperty(delcompid, c.GetName() + "#_Config_NumBlocks", typeof(ushort), null);
				// FirmwareVersion and Serial are the only string-typed properties in the set. The
				// other Config entries are ushort counts or int values.
				spbag.AddSharedProperty(delcompid, c.GetName() + "#_Config_FirmwareVersion", typeof(string), null);
				spbag.AddSharedProperty(delcompid, c.GetName() + "#_Config_Serial", typeof(string), null);
				spbag.AddSharedProperty(delcompid, c.GetName() + "#_Config_NumBatMeters", typeof(ushort), null);
				spbag.AddSharedProperty(delcompid, c.GetName() + "#_Config_NumSiteMeters", typeof(ushort), null);
				spbag.AddSharedProperty(delcompid, c.GetName() + "#_Config_NumGenMeters", typeof(ushort), null);
				spbag.AddSharedProperty(delcompid, c.GetName() + "#_Config_NumLoadMeters", typeof(ushort), null);
				spbag.AddSharedProperty(delcompid, c.GetName() + "#_Config_NumBusMeters", typeof(ushort), null);
				spbag.AddSharedProperty(delcompid, c.GetName() + "#_Config_MaxChargePower", typeof(int), null);
				spbag.AddSharedProperty(delcompid, c.GetName() + "#_Config_MaxDischargePower", typeof(int), null);
				spbag.AddSharedProperty(delcompid, c.GetName() + "#_Config_MaxApparentPower", typeof(int), null);
				spbag.AddSharedProperty(delcompid, c.GetName() + "#_Config_Energs", typeof(int), null);
				// Each Status entry is a ushort or int value with no handler, so the set stays
				// read-only up to the meter groups.
				spbag.AddSharedProperty(delcompid, c.GetName() + "#_Status_CommandSource", typeof(ushort), null);
				spbag.AddSharedProperty(delcompid, c.GetName() + "#_Status_BatteryTargetP", typeof(int), null);
				spbag.AddSharedProperty(delcompid, c.GetName() + "#_Status_BatteryTargetQ", typeof(int), null);
				spbag.AddSharedProperty(delcompid, c.GetName() + "#_Status_FullChargeEnergy", typeof(int), null);
				spbag.AddSharedProperty(delcompid, c.GetName() + "#_Status_NominalEnergy", typeof(int), null);
				spbag.AddSharedProperty(delcompid, c.GetName() + "#_Status_EnergyRemainingAtFullPower", typeof(int), null);
				spbag.AddSharedProperty(delcompid, c.GetName() + "#_Status_MaxChargePower", typeof(int), null);
				spbag.AddSharedProperty(delcompid, c.GetName() + "#_Status_MaxDischargePower", typeof(int), null);
				spbag.AddSharedProperty(delcompid, c.GetName() + "#_Status_MaxApparentPower", typeof(int), null);
				spbag.AddSharedProperty(delcompid, c.GetName() + "#_Status_Island", typeof(ushort), null);
				spbag.AddSharedProperty(delcompid, c.GetName() + "#_Status_AvailableBlocks", typeof(ushort), null);
				spbag.AddSharedProperty(delcompid, c.GetName() + "#_Status_SmartInverterPdelta", typeof(int), null);
				spbag.AddSharedProperty(delcompid, c.GetName() + "#_Status_SmartInverterQdelta", typeof(int), null);
				spbag.AddSharedProperty(delcompid, c.GetName() + "#_Status_EnergyToBeChargedAtFullPower", typeof(int), null);
				// Every meter group (Battery, Site, Load, Solar, Bus, Generator) follows one
				// pattern of eight properties. Power, reactive power, apparent power, voltage and
				// current are int, the frequency is ushort, and the two energy counters are ulong.
				spbag.AddSharedProperty(delcompid, c.GetName() + "#_BatteryMeter_Power3PH", typeof(int), null);
				spbag.AddSharedProperty(delcompid, c.GetName() + "#_BatteryMeter_ReactivePower3Ph", typeof(int), null);
				spbag.AddSharedProperty(delcompid, c.GetName() + "#_BatteryMeter_ApparentPower3Ph", typeof(int), null);
				spbag.AddSharedProperty(delcompid, c.GetName() + "#_BatteryMeter_AcVoltage", typeof(int), null);
				spbag.AddSharedProperty(delcompid, c.GetName() + "#_BatteryMeter_AcCurrent", typeof(int), null);
				spbag.AddSharedProperty(delcompid, c.GetName() + "#_BatteryMeter_AcFrequency", typeof(ushort), null);
				// The exported and imported energy counters are the only ulong properties in the
				// set. A maintainer who adds a counter of this kind must keep the same type in
				// this list.
				spbag.AddSharedProperty(delcompid, c.GetName() + "#_BatteryMeter_RealEnergyExported", typeof(ulong), null);
				spbag.AddSharedProperty(delcompid, c.GetName() + "#_BatteryMeter_RealEnergyImported", typeof(ulong), null);
				spbag.AddSharedProperty(delcompid, c.GetName() + "#_SiteMeter_Power3PH", typeof(int), null);
				spbag.AddSharedProperty(delcompid, c.GetName() + "#_SiteMeter_ReactivePower3Ph", typeof(int), null);
				spbag.AddSharedProperty(delcompid, c.GetName() + "#_SiteMeter_ApparentPower3Ph", typeof(int), null);
				spbag.AddSharedProperty(delcompid, c.GetName() + "#_SiteMeter_AcVoltage", typeof(int), null);
				spbag.AddSharedProperty(delcompid, c.GetName() + "#_SiteMeter_AcCurrent", typeof(int), null);
				spbag.AddSharedProperty(delcompid, c.GetName() + "#_SiteMeter_AcFrequency", typeof(ushort), null);
				spbag.AddSharedProperty(delcompid, c.GetName() + "#_SiteMeter_RealEnergyExported", typeof(ulong), null);
				spbag.AddSharedProperty(delcompid, c.GetName() + "#_SiteMeter_RealEnergyImported", typeof(ulong), null);
				spbag.AddSharedProperty(delcompid, c.GetName() + "#_LoadMeter_Power", typeof(int), null);
				spbag.AddSharedProperty(delcompid, c.GetName() + "#_LoadMeter_ReactivePower", typeof(int), null);
				spbag.AddSharedProperty(delcompid, c.GetName() + "#_LoadMeter_ApparentPower", typeof(int), null);
				spbag.AddSharedProperty(delcompid, c.GetName() + "#_LoadMeter_AcVoltage", typeof(int), null);
				spbag.AddSharedProperty(delcompid, c.GetName() + "#_LoadMeter_AcCurrent", typeof(int), null);
				spbag.AddSharedProperty(delcompid, c.GetName() + "#_LoadMeter_AcFrequency", typeof(ushort), null);
				spbag.AddSharedProperty(delcompid, c.GetName() + "#_LoadMeter_RealEnergyExported", typeof(ulong), null);
				spbag.AddSharedProperty(delcompid, c.GetName() + "#_LoadMeter_RealEnergyImported", typeof(ulong), null);
				spbag.AddSharedProperty(delcompid, c.GetName() + "#_SolarMeter_Power", typeof(int), null);
				spbag.AddSharedProperty(delcompid, c.GetName() + "#_SolarMeter_ReactivePower", typeof(int), null);
				spbag.AddSharedProperty(delcompid, c.GetName() + "#_SolarMeter_ApparentPower", typeof(int), null);
				spbag.AddSharedProperty(delcompid, c.GetName() + "#_SolarMeter_AcVoltage", typeof(int), null);
				spbag.AddSharedProperty(delcompid, c.GetName() + "#_SolarMeter_AcCurrent", typeof(int), null);
				spbag.AddSharedProperty(delcompid, c.GetName() + "#_SolarMeter_AcFrequency", typeof(ushort), null);
				spbag.AddSharedProperty(delcompid, c.GetName() + "#_SolarMeter_RealEnergyExported", typeof(ulong), null);
				spbag.AddSharedProperty(delcompid, c.GetName() + "#_SolarMeter_RealEnergyImported", typeof(ulong), null);
				spbag.AddSharedProperty(delcompid, c.GetName() + "#_BusMeter_Power", typeof(int), null);
				spbag.AddSharedProperty(delcompid, c.GetName() + "#_BusMeter_ReactivePower", typeof(int), null);
				spbag.AddSharedProperty(delcompid, c.GetName() + "#_BusMeter_ApparentPower", typeof(int), null);
				spbag.AddSharedProperty(delcompid, c.GetName() + "#_BusMeter_AcVoltage", typeof(int), null);
				spbag.AddSharedProperty(delcompid, c.GetName() + "#_BusMeter_AcCurrent", typeof(int), null);
				spbag.AddSharedProperty(delcompid, c.GetName() + "#_BusMeter_AcFrequency", typeof(ushort), null);
				spbag.AddSharedProperty(delcompid, c.GetName() + "#_BusMeter_RealEnergyExported", typeof(ulong), null);
				spbag.AddSharedProperty(delcompid, c.GetName() + "#_BusMeter_RealEnergyImported", typeof(ulong), null);
				spbag.AddSharedProperty(delcompid, c.GetName() + "#_GeneratorMeter_Power", typeof(int), null);
				spbag.AddSharedProperty(delcompid, c.GetName() + "#_GeneratorMeter_ReactivePower", typeof(int), null);
				spbag.AddSharedProperty(delcompid, c.GetName() + "#_GeneratorMeter_ApparentPower", typeof(int), null);
				spbag.AddSharedProperty(delcompid, c.GetName() + "#_GeneratorMeter_AcVoltage", typeof(int), null);
				spbag.AddSharedProperty(delcompid, c.GetName() + "#_GeneratorMeter_AcCurrent", typeof(int), null);
				spbag.AddSharedProperty(delcompid, c.GetName() + "#_GeneratorMeter_AcFrequency", typeof(ushort), null);
				spbag.AddSharedProperty(delcompid, c.GetName() + "#_GeneratorMeter_RealEnergyExported", typeof(ulong), null);
				spbag.AddSharedProperty(delcompid, c.GetName() + "#_GeneratorMeter_RealEnergyImported", typeof(ulong), null);
				// The next 54 properties use the overload that takes an array of accepted types
				// and writeValueReceiveHandler. In each of these entries the array holds one type,
				// equal to the declared type. The same handler instance is shared by every
				// writable property of every channel created in this call.
				spbag.AddSharedProperty(delcompid, c.GetName() + "#_Real_Mode", typeof(ushort), new Type[] { typeof(ushort) }, writeValueReceiveHandler);
				spbag.AddSharedProperty(delcompid, c.GetName() + "#_Real_AlwaysActive", typeof(bool), new Type[] { typeof(bool) }, writeValueReceiveHandler);
				spbag.AddSharedProperty(delcompid, c.GetName() + "#_Real_PeakPowerMode", typeof(ushort), new Type[] { typeof(ushort) }, writeValueReceiveHandler);
				spbag.AddSharedProperty(delcompid, c.GetName() + "#_DirectReal_Power", typeof(int), new Type[] { typeof(int) }, writeValueReceiveHandler);
				spbag.AddSharedProperty(delcompid, c.GetName() + "#_DirectReal_Heartbeat", typeof(ushort), new Type[] { typeof(ushort) }, writeValueReceiveHandler);
				spbag.AddSharedProperty(delcompid, c.GetName() + "#_DirectReal_Timeout", typeof(ushort), new Type[] { typeof(ushort) }, writeValueReceiveHandler);
				spbag.AddSharedProperty(delcompid, c.GetName() + "#_RealPower_RampUp", typeof(int), new Type[] { typeof(int) }, writeValueReceiveHandler);
				spbag.AddSharedProperty(delcompid, c.GetName() + "#_RealPower_RampDown", typeof(int), new Type[] { typeof(int) }, writeValueReceiveHandler);
				spbag.AddSharedProperty(delcompid, c.GetName() + "#_SiteControl_MinPower", typeof(int), new Type[] { typeof(int) }, writeValueReceiveHandler);
				spbag.AddSharedProperty(delcompid, c.GetName() + "#_SiteControl_MaxPower", typeof(int), new Type[] { typeof(int) }, writeValueReceiveHandler);
				spbag.AddSharedProperty(delcompid, c.GetName() + "#_SiteControl_EnergyTarget", typeof(int), new Type[] { typeof(int) }, writeValueReceiveHandler);
				spbag.AddSharedProperty(delcompid, c.GetName() + "#_SiteControl_ChargePower", typeof(int), new Type[] { typeof(int) }, writeValueReceiveHandler);
				spbag.AddSharedProperty(delcompid, c.GetName() + "#_SiteControl_DischargePower", typeof(int), new Type[] { typeof(int) }, writeValueReceiveHandler);
				spbag.AddSharedProperty(delcompid, c.GetName() + "#_SiteControl_MaxRampRate", typeof(int), new Type[] { typeof(int) }, writeValueReceiveHandler);
				// The three GoToEnergy values and VoltageControl_VRef are uint. Most other
				// writable power values in this set are signed int.
				spbag.AddSharedProperty(delcompid, c.GetName() + "#_GoToEnergy_EnergyTarget", typeof(uint), new Type[] { typeof(uint) }, writeValueReceiveHandler);
				spbag.AddSharedProperty(delcompid, c.GetName() + "#_GoToEnergy_ChargePower", typeof(uint), new Type[] { typeof(uint) }, writeValueReceiveHandler);
				spbag.AddSharedProperty(delcompid, c.GetName() + "#_GoToEnergy_DischargePower", typeof(uint), new Type[] { typeof(uint) }, writeValueReceiveHandler);
				spbag.AddSharedProperty(delcompid, c.GetName() + "#_Reactive_Mode", typeof(ushort), new Type[] { typeof(ushort) }, writeValueReceiveHandler);
				spbag.AddSharedProperty(delcompid, c.GetName() + "#_DirectReactive_Q", typeof(int), new Type[] { typeof(int) }, writeValueReceiveHandler);
				spbag.AddSharedProperty(delcompid, c.GetName() + "#_DirectReactive_Heartbet", typeof(ushort), new Type[] { typeof(ushort) }, writeValueReceiveHandler);
				spbag.AddSharedProperty(delcompid, c.GetName() + "#_DirectReactive_Timeout", typeof(ushort), new Type[] { typeof(ushort) }, writeValueReceiveHandler);
				spbag.AddSharedProperty(delcompid, c.GetName() + "#_ReactivePower_RampUp", typeof(int), new Type[] { typeof(int) }, writeValueReceiveHandler);
				spbag.AddSharedProperty(delcompid, c.GetName() + "#_ReactivePower_RampDown", typeof(int), new Type[] { typeof(int) }, writeValueReceiveHandler);
				spbag.AddSharedProperty(delcompid, c.GetName() + "#_VoltageControl_VRef", typeof(uint), new Type[] { typeof(uint) }, writeValueReceiveHandler);
				spbag.AddSharedProperty(delcompid, c.GetName() + "#_PFMode_PfCharge", typeof(int), new Type[] { typeof(int) }, writeValueReceiveHandler);
				spbag.AddSharedProperty(delcompid, c.GetName() + "#_PFMode_PfChargeLEead", typeof(bool), new Type[] { typeof(bool) }, writeValueReceiveHandler);
				spbag.AddSharedProperty(delcompid, c.GetName() + "#_PFMode_PfDischarge", typeof(int), new Type[] { typeof(int) }, writeValueReceiveHandler);
				spbag.AddSharedProperty(delcompid, c.GetName() + "#_PFMode_PfDischargeLead", typeof(bool), new Type[] { typeof(bool) }, writeValueReceiveHandler);
				spbag.AddSharedProperty(delcompid, c.GetName() + "#_VoltageSupport_Active", typeof(bool), new Type[] { typeof(bool) }, writeValueReceiveHandler);
				// The VoltVar points alternate between ushort voltages (V1 to V4) and short
				// reactive values (Q1 to Q4). A signed type lets each Q point be below zero.
				spbag.AddSharedProperty(delcompid, c.GetName() + "#_VoltVar_V1", typeof(ushort), new Type[] { typeof(ushort) }, writeValueReceiveHandler);
				spbag.AddSharedProperty(delcompid, c.GetName() + "#_VoltVar_Q1", typeof(short), new Type[] { typeof(short) }, writeValueReceiveHandler);
				spbag.AddSharedProperty(delcompid, c.GetName() + "#_VoltVar_V2", typeof(ushort), new Type[] { typeof(ushort) }, writeValueReceiveHandler);
				spbag.AddSharedProperty(delcompid, c.GetName() + "#_VoltVar_Q2", typeof(short), new Type[] { typeof(short) }, writeValueReceiveHandler);
				spbag.AddSharedProperty(delcompid, c.GetName() + "#_VoltVar_V3", typeof(ushort), new Type[] { typeof(ushort) }, writeValueReceiveHandler);
				spbag.AddSharedProperty(delcompid, c.GetName() + "#_VoltVar_Q3", typeof(short), new Type[] { typeof(short) }, writeValueReceiveHandler);
				spbag.AddSharedProperty(delcompid, c.GetName() + "#_VoltVar_V4", typeof(ushort), new Type[] { typeof(ushort) }, writeValueReceiveHandler);
				spbag.AddSharedProperty(delcompid, c.GetName() + "#_VoltVar_Q4", typeof(short), new Type[] { typeof(short) }, writeValueReceiveHandler);
				spbag.AddSharedProperty(delcompid, c.GetName() + "#_FreqSupport_Active", typeof(bool), new Type[] { typeof(bool) }, writeValueReceiveHandler);
				spbag.AddSharedProperty(delcompid, c.GetName() + "#_FreqSupport_FreqLow", typeof(ushort), new Type[] { typeof(ushort) }, writeValueReceiveHandler);
				spbag.AddSharedProperty(delcompid, c.GetName() + "#_FreqSupport_FreqHigh", typeof(ushort), new Type[] { typeof(ushort) }, writeValueReceiveHandler);
				spbag.AddSharedProperty(delcompid, c.GetName() + "#_FreqSupport_FreqLowDelta", typeof(ushort), new Type[] { typeof(ushort) }, writeValueReceiveHandler);
				spbag.AddSharedProperty(delcompid, c.GetName() + "#_FreqSupport_FreqHighDelta", typeof(ushort), new Type[] { typeof(ushort) }, writeValueReceiveHandler);
				spbag.AddSharedProperty(delcompid, c.GetName() + "#_FreqSupport_FreqHysteresis", typeof(ushort), new Type[] { typeof(ushort) }, writeValueReceiveHandler);
				spbag.AddSharedProperty(delcompid, c.GetName() + "#_FreqSupport_PowerLowDelta", typeof(int), new Type[] { typeof(int) }, writeValueReceiveHandler);
				spbag.AddSharedProperty(delcompid, c.GetName() + "#_FreqSupport_PowerHighDelta", typeof(int), new Type[] { typeof(int) }, writeValueReceiveHandler);
				// Shutdown and the HeatMode flag are writable bool properties. Shutdown is
				// registered like any other writable value, with no special treatment.
				spbag.AddSharedProperty(delcompid, c.GetName() + "#_Shutdown", typeof(bool), new Type[] { typeof(bool) }, writeValueReceiveHandler);
				spbag.AddSharedProperty(delcompid, c.GetName() + "#_HeatMode_HeatForEnergy", typeof(bool), new Type[] { typeof(bool) }, writeValueReceiveHandler);
				spbag.AddSharedProperty(delcompid, c.GetName() + "#_HeatMode_MinChargePower", typeof(int), new Type[] { typeof(int) }, writeValueReceiveHandler);
				spbag.AddSharedProperty(delcompid, c.GetName() + "#_HeatMode_MinDischargePower", typeof(int), new Type[] { typeof(int) }, writeValueReceiveHandler);
				spbag.AddSharedProperty(delcompid, c.GetName() + "#_Island_Mode", typeof(ushort), new Type[] { typeof(ushort) }, writeValueReceiveHandler);
				spbag.AddSharedProperty(delcompid, c.GetName() + "#_Island_Frequency", typeof(ushort), new Type[] { typeof(ushort) }, writeValueReceiveHandler);
				// The island FreqSlope, Voltage and VoltageSlope are short, while Island_Mode and
				// Island_Frequency are ushort. Keep these types in step if the set changes.
				spbag.AddSharedProperty(delcompid, c.GetName() + "#_Island_FreqSlope", typeof(short), new Type[] { typeof(short) }, writeValueReceiveHandler);
				spbag.AddSharedProperty(delcompid, c.GetName() + "#_Island_Voltage", typeof(short), new Type[] { typeof(short) }, writeValueReceiveHandler);
				spbag.AddSharedProperty(delcompid, c.GetName() + "#_Island_VoltageSlope", typeof(short), new Type[] { typeof(short) }, writeValueReceiveHandler);
				// The Alert properties go back to the read-only form (null, no handler). They are
				// the last four of the 133 suffixes.
				spbag.AddSharedProperty(delcompid, c.GetName() + "#_Alert_MeterComm", typeof(ushort), null);
				spbag.AddSharedProperty(delcompid, c.GetName() + "#_Alert_Battery", typeof(ushort), null);
				spbag.AddSharedProperty(delcompid, c.GetName() + "#_Alert_Limits", typeof(ushort), null);
				spbag.AddSharedProperty(delcompid, c.GetName() + "#_Alert_Commandtimeout", typeof(ushort), null);
				// Adding the candidate to oldList last means a later Trim call treats this channel
				// as existing. That call would then find it through GetCandidate and not re-create
				// its properties.
				oldList.AddCandidate(c);
			}
		}

		/// <summary>
		/// Removes one property, first from the network through the facade and then from the bag.
		/// The candidate is used only to name the channel in trace messages. This helper never
		/// throws: a missing property and any exception each end in one SimpleTrace.Error line, and
		/// the caller goes on with the next suffix.
		/// </summary>
		static private void RemoveSp(ISharedPropertyCandidate candidate, ISharedPropertyBag spbag, IComponentCommunicationFacade cfac, string spName)
		{
			// The try covers the lookup and both deletes. An exception from DeleteSPFromNet
			// therefore skips RemoveSharedProperty, and the property stays in the bag, with only
			// the trace line recording it.
			try
			{
				// The lookup is by the internal "channel#_suffix" name. It must use the channel
				// name currently held by the candidate.
				SharedProperty sp = spbag.GetSharedPropertyByInternalName(spName);
				// A null result means no property with that internal name is in the bag. That case
				// is logged as an error and not thrown, so a channel whose properties are partly
				// gone can still be removed.
				if (sp != null)
				{
					// The network delete runs while sp is still held by the bag. The bag entry is
					// removed only if this call returns without throwing.
					cfac.DeleteSPFromNet(sp);
					spbag.RemoveSharedProperty(sp);
				}
				else
				{
					// The message carries both the channel name and the full internal name. A
					// failed lookup can then be traced to the exact suffix, for example
					// "Bat1#_Alert_Limits".
					SimpleTrace.Error("TeslaEnergy Trimmer - Remove Error for channel " + candidate.GetName() + ". SP not found: " + spName);
				}
			}
			catch (Exception ex)
			{
				// Only ex.Message is written. The exception type and stack trace are not part of
				// the log line.
				SimpleTrace.Error("TeslaEnergy Trimmer - Remove Exception for channel " + candidate.GetName() + ". SP = " + spName + " :" + ex.Message);
			}
		}
		/// <summary>
		/// Walks oldList once to update and rename kept channels, then walks newList once to
		/// collect channels that oldList does not hold. Renames that would clash with a name
		/// already in the bag are deferred and applied together after the first walk. Both lists
		/// are filled in place for the caller, and oldList membership is never changed here.
		/// </summary>
		private static void CompareListsAndUpdateEqualSharedProperties(ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, List<ISharedPropertyCandidate> NewCandidates, List<ISharedPropertyCandidate> RemoveCandidates, ISharedPropertyBag spbag)
		{
			// Maps a property's current name to the SwapCandidate that holds its target name. It
			// collects only renames whose target already existed in the bag when checked. Because
			// entries are set by indexer and not added, a second entry with the same key replaces
			// the first without throwing.
			Hashtable nameReplacement = new Hashtable();

			// Only candidate contents and bag names change inside this loop. oldList gains and
			// loses no members, so the enumerator stays valid.
			IEnumerator it = oldList.GetSharedPropertyCandidateListEnumerator();
			while (it.MoveNext())
			{
				ISharedPropertyCandidate oldList_Candidate = (ISharedPropertyCandidate)it.Current;

				// The match comes from newList.GetCandidate and not from comparing names. A
				// matched pair can therefore carry different names, which the rename branch below
				// handles.
				ISharedPropertyCandidate newList_Candidate = newList.GetCandidate(oldList_Candidate);
				if (newList_Candidate != null)
				{
					// Both names are read before CopyFrom. After CopyFrom the old candidate takes
					// on newList data, so old_Name is the only record of the name the bag's
					// properties are still filed under.
					string old_Name = oldList_Candidate.GetName();
					string new_Name = newList_Candidate.GetName();
					// The oldList candidate object is kept and updated in place, not replaced.
					// oldList's later Contains checks and any references held elsewhere to this
					// object keep working.
					oldList_Candidate.CopyFrom(newList_Candidate);

					// A property rename is needed only when the channel name changed. With equal
					// names the properties already carry the right internal names, and the 266
					// strings below are never built.
					if (old_Name != new_Name)
					{
						// oldSubPaths and newSubPaths are built with the same 133 suffixes in the
						// same order, so index i pairs one suffix under two channel names.
						// Example: with old "Bat1" and new "Bat2", index 0 pairs
						// "Bat1#_Config_ProtocolVersion" with "Bat2#_Config_ProtocolVersion".
						// Adding or moving a suffix in one list and not the other would pair the
						// wrong properties.
						StringList oldSubPaths = new StringList();
						oldSubPaths.Add(old_Name + "#_Config_ProtocolVersion");
						oldSubPaths.Add(old_Name + "#_Config_NumBlocks");
						oldSubPaths.Add(old_Name + "#_Config_FirmwareVersion");
						oldSubPaths.Add(old_Name + "#_Config_Serial");
						oldSubPaths.Add(old_Name + "#_Config_NumBatMeters");
						oldSubPaths.Add(old_Name + "#_Config_NumSiteMeters");
						oldSubPaths.Add(old_Name + "#_Config_NumGenMeters");
						oldSubPaths.Add(old_Name + "#_Config_NumLoadMeters");
						oldSubPaths.Add(old_Name + "#_Config_NumBusMeters");
						oldSubPaths.Add(old_Name + "#_Config_MaxChargePower");
						oldSubPaths.Add(old_Name + "#_Config_MaxDischargePower");
						oldSubPaths.Add(old_Name + "#_Config_MaxApparentPower");
						oldSubPaths.Add(old_Name + "#_Config_Energs");
						oldSubPaths.Add(old_Name + "#_Status_CommandSource");
						oldSubPaths.Add(old_Name + "#_Status_BatteryTargetP");
						oldSubPaths.Add(old_Name + "#_Status_BatteryTargetQ");
						oldSubPaths.Add(old_Name + "#_Status_FullChargeEnergy");
						oldSubPaths.Add(old_Name + "#_Status_NominalEnergy");
						oldSubPaths.Add(old_Name + "#_Status_EnergyRemainingAtFullPower");
						oldSubPaths.Add(old_Name + "#_Status_MaxChargePower");
						oldSubPaths.Add(old_Name + "#_Status_MaxDischargePower");
						oldSubPaths.Add(old_Name + "#_Status_MaxApparentPower");
						oldSubPaths.Add(old_Name + "#_Status_Island");
						oldSubPaths.Add(old_Name + "#_Status_AvailableBlocks");
						oldSubPaths.Add(old_Name + "#_Status_SmartInverterPdelta");
						oldSubPaths.Add(old_Name + "#_Status_SmartInverterQdelta");
						oldSubPaths.Add(old_Name + "#_Status_EnergyToBeChargedAtFullPower");
						oldSubPaths.Add(old_Name + "#_BatteryMeter_Power3PH");
						oldSubPaths.Add(old_Name + "#_BatteryMeter_ReactivePower3Ph");
						oldSubPaths.Add(old_Name + "#_BatteryMeter_ApparentPower3Ph");
						oldSubPaths.Add(old_Name + "#_BatteryMeter_AcVoltage");
						oldSubPaths.Add(old_Name + "#_BatteryMeter_AcCurrent");
						oldSubPaths.Add(old_Name + "#_BatteryMeter_AcFrequency");
						oldSubPaths.Add(old_Name + "#_BatteryMeter_RealEnergyExported");
						oldSubPaths.Add(old_Name + "#_BatteryMeter_RealEnergyImported");
						oldSubPaths.Add(old_Name + "#_SiteMeter_Power3PH");
						oldSubPaths.Add(old_Name + "#_SiteMeter_ReactivePower3Ph");
						oldSubPaths.Add(old_Name + "#_SiteMeter_ApparentPower3Ph");
						oldSubPaths.Add(old_Name + "#_SiteMeter_AcVoltage");
						oldSubPaths.Add(old_Name + "#_SiteMeter_AcCurrent");
						oldSubPaths.Add(old_Name + "#_SiteMeter_AcFrequency");
						oldSubPaths.Add(old_Name + "#_SiteMeter_RealEnergyExported");
						oldSubPaths.Add(old_Name + "#_SiteMeter_RealEnergyImported");
						oldSubPaths.Add(old_Name + "#_LoadMeter_Power");
						oldSubPaths.Add(old_Name + "#_LoadMeter_ReactivePower");
						oldSubPaths.Add(old_Name + "#_LoadMeter_ApparentPower");
						oldSubPaths.Add(old_Name + "#_LoadMeter_AcVoltage");
						oldSubPaths.Add(old_Name + "#_LoadMeter_AcCurrent");
						oldSubPaths.Add(old_Name + "#_LoadMeter_AcFrequency");
						oldSubPaths.Add(old_Name + "#_LoadMeter_RealEnergyExported");
						oldSubPaths.Add(old_Name + "#_LoadMeter_RealEnergyImported");
						oldSubPaths.Add(old_Name + "#_SolarMeter_Power");
						oldSubPaths.Add(old_Name + "#_SolarMeter_ReactivePower");
						oldSubPaths.Add(old_Name + "#_SolarMeter_ApparentPower");
						oldSubPaths.Add(old_Name + "#_SolarMeter_AcVoltage");
						oldSubPaths.Add(old_Name + "#_SolarMeter_AcCurrent");
						oldSubPaths.Add(old_Name + "#_SolarMeter_AcFrequency");
						oldSubPaths.Add(old_Name + "#_SolarMeter_RealEnergyExported");
						oldSubPaths.Add(old_Name + "#_SolarMeter_RealEnergyImported");
						oldSubPaths.Add(old_Name + "#_BusMeter_Power");
						oldSubPaths.Add(old_Name + "#_BusMeter_ReactivePower");
						oldSubPaths.Add(old_Name + "#_BusMeter_ApparentPower");
						oldSubPaths.Add(old_Name + "#_BusMeter_AcVoltage");
						oldSubPaths.Add(old_Name + "#_BusMeter_AcCurrent");
						oldSubPaths.Add(old_Name + "#_BusMeter_AcFrequency");
						oldSubPaths.Add(old_Name + "#_BusMeter_RealEnergyExported");
						oldSubPaths.Add(old_Name + "#_BusMeter_RealEnergyImported");
						oldSubPaths.Add(old_Name + "#_GeneratorMeter_Power");
						oldSubPaths.Add(old_Name + "#_GeneratorMeter_ReactivePower");
						oldSubPaths.Add(old_Name + "#_GeneratorMeter_ApparentPower");
						oldSubPaths.Add(old_Name + "#_GeneratorMeter_AcVoltage");
						oldSubPaths.Add(old_Name + "#_GeneratorMeter_AcCurrent");
						oldSubPaths.Add(old_Name + "#_GeneratorMeter_AcFrequency");
						oldSubPaths.Add(old_Name + "#_GeneratorMeter_RealEnergyExported");
						oldSubPaths.Add(old_Name + "#_GeneratorMeter_RealEnergyImported");
						oldSubPaths.Add(old_Name + "#_Real_Mode");
						oldSubPaths.Add(old_Name + "#_Real_AlwaysActive");
						oldSubPaths.Add(old_Name + "#_Real_PeakPowerMode");
						oldSubPaths.Add(old_Name + "#_DirectReal_Power");
						oldSubPaths.Add(old_Name + "#_DirectReal_Heartbeat");
						oldSubPaths.Add(old_Name + "#_DirectReal_Timeout");
						oldSubPaths.Add(old_Name + "#_RealPower_RampUp");
						oldSubPaths.Add(old_Name + "#_RealPower_RampDown");
						oldSubPaths.Add(old_Name + "#_SiteControl_MinPower");
						oldSubPaths.Add(old_Name + "#_SiteControl_MaxPower");
						oldSubPaths.Add(old_Name + "#_SiteControl_EnergyTarget");
						oldSubPaths.Add(old_Name + "#_SiteControl_ChargePower");
						oldSubPaths.Add(old_Name + "#_SiteControl_DischargePower");
						oldSubPaths.Add(old_Name + "#_SiteControl_MaxRampRate");
						oldSubPaths.Add(old_Name + "#_GoToEnergy_EnergyTarget");
						oldSubPaths.Add(old_Name + "#_GoToEnergy_ChargePower");
						oldSubPaths.Add(old_Name + "#_GoToEnergy_DischargePower");
						oldSubPaths.Add(old_Name + "#_Reactive_Mode");
						oldSubPaths.Add(old_Name + "#_DirectReactive_Q");
						oldSubPaths.Add(old_Name + "#_DirectReactive_Heartbet");
						oldSubPaths.Add(old_Name + "#_DirectReactive_Timeout");
						oldSubPaths.Add(old_Name + "#_ReactivePower_RampUp");
						oldSubPaths.Add(old_Name + "#_ReactivePower_RampDown");
						oldSubPaths.Add(old_Name + "#_VoltageControl_VRef");
						oldSubPaths.Add(old_Name + "#_PFMode_PfCharge");
						oldSubPaths.Add(old_Name + "#_PFMode_PfChargeLEead");
						oldSubPaths.Add(old_Name + "#_PFMode_PfDischarge");
						oldSubPaths.Add(old_Name + "#_PFMode_PfDischargeLead");
						oldSubPaths.Add(old_Name + "#_VoltageSupport_Active");
						oldSubPaths.Add(old_Name + "#_VoltVar_V1");
						oldSubPaths.Add(old_Name + "#_VoltVar_Q1");
						oldSubPaths.Add(old_Name + "#_VoltVar_V2");
						oldSubPaths.Add(old_Name + "#_VoltVar_Q2");
						oldSubPaths.Add(old_Name + "#_VoltVar_V3");
						oldSubPaths.Add(old_Name + "#_VoltVar_Q3");
						oldSubPaths.Add(old_Name + "#_VoltVar_V4");
						oldSubPaths.Add(old_Name + "#_VoltVar_Q4");
						oldSubPaths.Add(old_Name + "#_FreqSupport_Active");
						oldSubPaths.Add(old_Name + "#_FreqSupport_FreqLow");
						oldSubPaths.Add(old_Name + "#_FreqSupport_FreqHigh");
						oldSubPaths.Add(old_Name + "#_FreqSupport_FreqLowDelta");
						oldSubPaths.Add(old_Name + "#_FreqSupport_FreqHighDelta");
						oldSubPaths.Add(old_Name + "#_FreqSupport_FreqHysteresis");
						oldSubPaths.Add(old_Name + "#_FreqSupport_PowerLowDelta");
						oldSubPaths.Add(old_Name + "#_FreqSupport_PowerHighDelta");
						oldSubPaths.Add(old_Name + "#_Shutdown");
						oldSubPaths.Add(old_Name + "#_HeatMode_HeatForEnergy");
						oldSubPaths.Add(old_Name + "#_HeatMode_MinChargePower");
						oldSubPaths.Add(old_Name + "#_HeatMode_MinDischargePower");
						oldSubPaths.Add(old_Name + "#_Island_Mode");
						oldSubPaths.Add(old_Name + "#_Island_Frequency");
						oldSubPaths.Add(old_Name + "#_Island_FreqSlope");
						oldSubPaths.Add(old_Name + "#_Island_Voltage");
						oldSubPaths.Add(old_Name + "#_Island_VoltageSlope");
						oldSubPaths.Add(old_Name + "#_Alert_MeterComm");
						oldSubPaths.Add(old_Name + "#_Alert_Battery");
						oldSubPaths.Add(old_Name + "#_Alert_Limits");
						oldSubPaths.Add(old_Name + "#_Alert_Commandtimeout");
						// Must mirror oldSubPaths entry for entry. The loop below indexes both
						// lists with the same i, bounded by oldSubPaths.Count.
						StringList newSubPaths = new StringList();
						newSubPaths.Add(new_Name + "#_Config_ProtocolVersion");
						newSubPaths.Add(new_Name + "#_Config_NumBlocks");
						newSubPaths.Add(new_Name + "#_Config_FirmwareVersion");
						newSubPaths.Add(new_Name + "#_Config_Serial");
						newSubPaths.Add(new_Name + "#_Config_NumBatMeters");
						newSubPaths.Add(new_Name + "#_Config_NumSiteMeters");
						newSubPaths.Add(new_Name + "#_Config_NumGenMeters");
						newSubPaths.Add(new_Name + "#_Config_NumLoadMeters");
						newSubPaths.Add(new_Name + "#_Config_NumBusMeters");
						newSubPaths.Add(new_Name + "#_Config_MaxChargePower");
						newSubPaths.Add(new_Name + "#_Config_MaxDischargePower");
						newSubPaths.Add(new_Name + "#_Config_MaxApparentPower");
						newSubPaths.Add(new_Name + "#_Config_Energs");
						newSubPaths.Add(new_Name + "#_Status_CommandSource");
						newSubPaths.Add(new_Name + "#_Status_BatteryTargetP");
						newSubPaths.Add(new_Name + "#_Status_BatteryTargetQ");
						newSubPaths.Add(new_Name + "#_Status_FullChargeEnergy");
						newSubPaths.Add(new_Name + "#_Status_NominalEnergy");
						newSubPaths.Add(new_Name + "#_Status_EnergyRemainingAtFullPower");
						newSubPaths.Add(new_Name + "#_Status_MaxChargePower");
						newSubPaths.Add(new_Name + "#_Status_MaxDischargePower");
						newSubPaths.Add(new_Name + "#_Status_MaxApparentPower");
						newSubPaths.Add(new_Name + "#_Status_Island");
						newSubPaths.Add(new_Name + "#_Status_AvailableBlocks");
						newSubPaths.Add(new_Name + "#_Status_SmartInverterPdelta");
						newSubPaths.Add(new_Name + "#_Status_SmartInverterQdelta");
						newSubPaths.Add(new_Name + "#_Status_EnergyToBeChargedAtFullPower");
						newSubPaths.Add(new_Name + "#_BatteryMeter_Power3PH");
						newSubPaths.Add(new_Name + "#_BatteryMeter_ReactivePower3Ph");
						newSubPaths.Add(new_Name + "#_BatteryMeter_ApparentPower3Ph");
						newSubPaths.Add(new_Name + "#_BatteryMeter_AcVoltage");
						newSubPaths.Add(new_Name + "#_BatteryMeter_AcCurrent");
						newSubPaths.Add(new_Name + "#_BatteryMeter_AcFrequency");
						newSubPaths.Add(new_Name + "#_BatteryMeter_RealEnergyExported");
						newSubPaths.Add(new_Name + "#_BatteryMeter_RealEnergyImported");
						newSubPaths.Add(new_Name + "#_SiteMeter_Power3PH");
						newSubPaths.Add(new_Name + "#_SiteMeter_ReactivePower3Ph");
						newSubPaths.Add(new_Name + "#_SiteMeter_ApparentPower3Ph");
						newSubPaths.Add(new_Name + "#_SiteMeter_AcVoltage");
						newSubPaths.Add(new_Name + "#_SiteMeter_AcCurrent");
						newSubPaths.Add(new_Name + "#_SiteMeter_AcFrequency");
						newSubPaths.Add(new_Name + "#_SiteMeter_RealEnergyExported");
						newSubPaths.Add(new_Name + "#_SiteMeter_RealEnergyImported");
						newSubPaths.Add(new_Name + "#_LoadMeter_Power");
						newSubPaths.Add(new_Name + "#_LoadMeter_ReactivePower");
						newSubPaths.Add(new_Name + "#_LoadMeter_ApparentPower");
						newSubPaths.Add(new_Name + "#_LoadMeter_AcVoltage");
						newSubPaths.Add(new_Name + "#_LoadMeter_AcCurrent");
						newSubPaths.Add(new_Name + "#_LoadMeter_AcFrequency");
						newSubPaths.Add(new_Name + "#_LoadMeter_RealEnergyExported");
						newSubPaths.Add(new_Name + "#_LoadMeter_RealEnergyImported");
						newSubPaths.Add(new_Name + "#_SolarMeter_Power");
						newSubPaths.Add(new_Name + "#_SolarMeter_ReactivePower");
						newSubPaths.Add(new_Name + "#_SolarMeter_ApparentPower");
						newSubPaths.Add(new_Name + "#_SolarMeter_AcVoltage");
						newSubPaths.Add(new_Name + "#_SolarMeter_AcCurrent");
						newSubPaths.Add(new_Name + "#_SolarMeter_AcFrequency");
						newSubPaths.Add(new_Name + "#_SolarMeter_RealEnergyExported");
						newSubPaths.Add(new_Name + "#_SolarMeter_RealEnergyImported");
						newSubPaths.Add(new_Name + "#_BusMeter_Power");
						newSubPaths.Add(new_Name + "#_BusMeter_ReactivePower");
						newSubPaths.Add(new_Name + "#_BusMeter_ApparentPower");
						newSubPaths.Add(new_Name + "#_BusMeter_AcVoltage");
						newSubPaths.Add(new_Name + "#_BusMeter_AcCurrent");
						newSubPaths.Add(new_Name + "#_BusMeter_AcFrequency");
						newSubPaths.Add(new_Name + "#_BusMeter_RealEnergyExported");
						newSubPaths.Add(new_Name + "#_BusMeter_RealEnergyImported");
						newSubPaths.Add(new_Name + "#_GeneratorMeter_Power");
						newSubPaths.Add(new_Name + "#_GeneratorMeter_ReactivePower");
						newSubPaths.Add(new_Name + "#_GeneratorMeter_ApparentPower");
						newSubPaths.Add(new_Name + "#_GeneratorMeter_AcVoltage");
						newSubPaths.Add(new_Name + "#_GeneratorMeter_AcCurrent");
						newSubPaths.Add(new_Name + "#_GeneratorMeter_AcFrequency");
						newSubPaths.Add(new_Name + "#_GeneratorMeter_RealEnergyExported");
						newSubPaths.Add(new_Name + "#_GeneratorMeter_RealEnergyImported");
						newSubPaths.Add(new_Name + "#_Real_Mode");
						newSubPaths.Add(new_Name + "#_Real_AlwaysActive");
						newSubPaths.Add(new_Name + "#_Real_PeakPowerMode");
						newSubPaths.Add(new_Name + "#_DirectReal_Power");
						newSubPaths.Add(new_Name + "#_DirectReal_Heartbeat");
						newSubPaths.Add(new_Name + "#_DirectReal_Timeout");
						newSubPaths.Add(new_Name + "#_RealPower_RampUp");
						newSubPaths.Add(new_Name + "#_RealPower_RampDown");
						newSubPaths.Add(new_Name + "#_SiteControl_MinPower");
						newSubPaths.Add(new_Name + "#_SiteControl_MaxPower");
						newSubPaths.Add(new_Name + "#_SiteControl_EnergyTarget");
						newSubPaths.Add(new_Name + "#_SiteControl_ChargePower");
						newSubPaths.Add(new_Name + "#_SiteControl_DischargePower");
						newSubPaths.Add(new_Name + "#_SiteControl_MaxRampRate");
						newSubPaths.Add(new_Name + "#_GoToEnergy_EnergyTarget");
						newSubPaths.Add(new_Name + "#_GoToEnergy_ChargePower");
						newSubPaths.Add(new_Name + "#_GoToEnergy_DischargePower");
						newSubPaths.Add(new_Name + "#_Reactive_Mode");
						newSubPaths.Add(new_Name + "#_DirectReactive_Q");
						newSubPaths.Add(new_Name + "#_DirectReactive_Heartbet");
						newSubPaths.Add(new_Name + "#_DirectReactive_Timeout");
						newSubPaths.Add(new_Name + "#_ReactivePower_RampUp");
						newSubPaths.Add(new_Name + "#_ReactivePower_RampDown");
						newSubPaths.Add(new_Name + "#_VoltageControl_VRef");
						newSubPaths.Add(new_Name + "#_PFMode_PfCharge");
						newSubPaths.Add(new_Name + "#_PFMode_PfChargeLEead");
						newSubPaths.Add(new_Name + "#_PFMode_PfDischarge");
						newSubPaths.Add(new_Name + "#_PFMode_PfDischargeLead");
						newSubPaths.Add(new_Name + "#_VoltageSupport_Active");
						newSubPaths.Add(new_Name + "#_VoltVar_V1");
						newSubPaths.Add(new_Name + "#_VoltVar_Q1");
						newSubPaths.Add(new_Name + "#_VoltVar_V2");
						newSubPaths.Add(new_Name + "#_VoltVar_Q2");
						newSubPaths.Add(new_Name + "#_VoltVar_V3");
						newSubPaths.Add(new_Name + "#_VoltVar_Q3");
						newSubPaths.Add(new_Name + "#_VoltVar_V4");
						newSubPaths.Add(new_Name + "#_VoltVar_Q4");
						newSubPaths.Add(new_Name + "#_FreqSupport_Active");
						newSubPaths.Add(new_Name + "#_FreqSupport_FreqLow");
						newSubPaths.Add(new_Name + "#_FreqSupport_FreqHigh");
						newSubPaths.Add(new_Name + "#_FreqSupport_FreqLowDelta");
						newSubPaths.Add(new_Name + "#_FreqSupport_FreqHighDelta");
						newSubPaths.Add(new_Name + "#_FreqSupport_FreqHysteresis");
						newSubPaths.Add(new_Name + "#_FreqSupport_PowerLowDelta");
						newSubPaths.Add(new_Name + "#_FreqSupport_PowerHighDelta");
						newSubPaths.Add(new_Name + "#_Shutdown");
						newSubPaths.Add(new_Name + "#_HeatMode_HeatForEnergy");
						newSubPaths.Add(new_Name + "#_HeatMode_MinChargePower");
						newSubPaths.Add(new_Name + "#_HeatMode_MinDischargePower");
						newSubPaths.Add(new_Name + "#_Island_Mode");
						newSubPaths.Add(new_Name + "#_Island_Frequency");
						newSubPaths.Add(new_Name + "#_Island_FreqSlope");
						newSubPaths.Add(new_Name + "#_Island_Voltage");
						newSubPaths.Add(new_Name + "#_Island_VoltageSlope");
						newSubPaths.Add(new_Name + "#_Alert_MeterComm");
						newSubPaths.Add(new_Name + "#_Alert_Battery");
						newSubPaths.Add(new_Name + "#_Alert_Limits");
						newSubPaths.Add(new_Name + "#_Alert_Commandtimeout");
						// Renames each property of the kept channel one suffix at a time. Each
						// property either is renamed on the spot or is queued in nameReplacement
						// for SwapNames later.
						for (int i = 0; i < oldSubPaths.Count; i++)
						{
							if (oldSubPaths[i] != newSubPaths[i])
							{
								// The property is found by its old internal name. If an earlier
								// deferred or direct rename has already moved it, this lookup
								// returns null and the warning branch runs.
								var sp = spbag.GetSharedPropertyByInternalName(oldSubPaths[i]);
								if (sp != null)
								{
									// A direct rename is done only when the target name is free.
									// Example: channels "A" and "B" trade names. When A is
									// processed, "B#_Shutdown" still exists, so renaming
									// "A#_Shutdown" to it now would collide, and the move is
									// recorded for SwapNames.
									if (spbag.ExistSharedProperty(newSubPaths[i]))
									{
										// The swap record keeps the property's SPID, its current
										// Name and the target internal name. That is the same data
										// the direct ChangeSharedPropertyName call uses, so the
										// rename can be applied later.
										SwapCandidate swap = SwapCandidate.Create(sp.SPID, sp.Name, newSubPaths[i]);
										nameReplacement[sp.Name] = swap;
									}
									else
									{
										// With no name clash, the rename happens immediately,
										// keyed by SPID and current name. A later channel in this
										// walk that targets the name just freed finds it free and
										// can rename directly.
										spbag.ChangeSharedPropertyName(sp.SPID, sp.Name, newSubPaths[i]);
									}
								}
								else
								{
									// A missing old property is only a warning here, while
									// RemoveSp treats the same case as an error. The other
									// suffixes of the channel are still renamed.
									SimpleTrace.Warning("Shared Property not found: " + oldSubPaths[i]);
								}
							}
						}
					}
				}
				else
				{
					RemoveCandidates.Add(oldList_Candidate);
				}
			}

			// Runs once, after the oldList walk has ended and every direct rename is done, and
			// passes the collected table to SwapNames. Moving this call inside the loop would
			// apply swaps while later channels were still being renamed.
			SharedPropertyCandidateUtils.SwapNames(spbag, nameReplacement);

			// The same enumerator variable is reused for newList. By now oldList holds only kept
			// candidates, updated with newList data and renamed.
			it = newList.GetSharedPropertyCandidateListEnumerator();
			while (it.MoveNext())
			{
				ISharedPropertyCandidate newList_Candidate = (ISharedPropertyCandidate)it.Current;
				// Contains is asked of oldList after dropped channels are removed and before any
				// candidate is added. A channel in both lists is therefore never created twice.
				if (!oldList.Contains(newList_Candidate))
				{
					// These candidates are not yet in oldList and have no properties. Trim creates
					// their properties and adds them to oldList after this method returns.
					NewCandidates.Add(newList_Candidate);
				}
			}
		}
	}
}
