/*
 * Keeps the shared properties published for AvmAHA channels in step with a freshly read channel
 * list. Trim first removes, through RemoveSp, every shared property of the channels that
 * GetRemovedCandidates reports, and drops those channels from oldList. It then calls
 * CompareListsAndUpdateEqualSharedProperties, which renames the properties of channels that both
 * lists hold and collects the channels that only newList has. Trim creates the properties for
 * those channels and adds them to oldList, so oldList and the shared property bag are the shared
 * state that every step edits together. Delete, rename and create all decide which properties a
 * channel owns by the same per-function checks, so a suffix added to one path has to be added to
 * all three.
 */
using Sydefen.Definitions.Common;
using Sydefen.Definitions.SharedPropertyCandidate;
using System;
using System.Collections;
using System.Collections.Generic;
using Sydefen.Component.Definitions.Communication;

namespace Sydefen.ComponentProvider.Components.AvmAHA
{
	/// <summary>
	/// Holds only static methods and no fields, so each call works only on the lists, bag, facade
	/// and delegates passed in.
	/// </summary>
	public class ChannelSharedPropertyCandidateListTrimmer
	{
		/// <summary>
		/// Runs three phases in a fixed order: delete, rename, create. Every candidate in both
		/// lists must be a Definitions.AvmAHA.Channel, because each one is cast without a check and
		/// a failed cast throws out of Trim. delcompid and spHandler_CommandReceived are used only
		/// when properties are created. cfac is used only when properties are deleted.
		/// </summary>
		public static void Trim(
			Component.Definitions.Communication.GetComponentIDDelegate delcompid,
			ISharedPropertyBag				spbag,
			Component.Definitions.Communication.SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate spHandler_CommandReceived,
			Definitions.SharedPropertyCandidate.ISharedPropertyCandidateList newList,
			Definitions.SharedPropertyCandidate.ISharedPropertyCandidateList oldList,
			IComponentCommunicationFacade cfac)
		{
			// Filled by CompareListsAndUpdateEqualSharedProperties with the channels that newList
			// holds and oldList does not contain. The create loop reads it only after that call
			// returns.
			List<ISharedPropertyCandidate> NewCandidates = new List<ISharedPropertyCandidate>();
			// Seeded with the result of GetRemovedCandidates and consumed by the delete loop
			// below. The same list object is passed to the compare step later as RemoveCandidates.
			List<ISharedPropertyCandidate> DeleteCandidates = new List<ISharedPropertyCandidate>();
			// Channels gone from the new list lose their points first, before a kept channel can take over their names.
			DeleteCandidates.AddRange(Sydefen.Component.Definitions.SharedPropertyCandidateUtils.GetRemovedCandidates(newList, oldList));

			//Delete old SPs
			foreach (ISharedPropertyCandidate c in DeleteCandidates)
			{
				// The cast throws InvalidCastException for a candidate of any other type. It runs
				// before any RemoveSp call, so RemoveSp's catch does not cover it.
				Definitions.AvmAHA.Channel channel = (Definitions.AvmAHA.Channel)c;
				// Every channel carries these seven general properties whatever its functions are,
				// so they are removed unconditionally. Index 0 is passed for every property that
				// does not belong to a single button.
				RemoveSp(c, spbag, cfac, Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixFwVersion", 0));
				RemoveSp(c, spbag, cfac, Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixManufacturer", 0));
				RemoveSp(c, spbag, cfac, Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixName", 0));
				RemoveSp(c, spbag, cfac, Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixProductName", 0));
				RemoveSp(c, spbag, cfac, Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixPresent", 0));
				RemoveSp(c, spbag, cfac, Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixBatteryPercentage", 0));
				RemoveSp(c, spbag, cfac, Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixBatteryLow", 0));
				if (channel.SupportsFunction(Definitions.AvmAHA.Functions.FunctionAVMSwitch)) {
					// A channel that supports both the switch and the on/off plug function takes
					// only this branch. Its six names include the three that the plug branch would
					// remove, so no plug property is left behind.
					RemoveSp(c, spbag, cfac, Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixSwitchState", 0));
					RemoveSp(c, spbag, cfac, Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixSwitchMode", 0));
					RemoveSp(c, spbag, cfac, Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixSwitchLock", 0));
					RemoveSp(c, spbag, cfac, Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixSwitchDeviceLock", 0));
					RemoveSp(c, spbag, cfac, Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixSwitchCommandOnOff", 0));
					RemoveSp(c, spbag, cfac, Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixSwitchCommandToggle", 0));
				}
				else if (channel.SupportsFunction(Definitions.AvmAHA.Functions.FunctionAVMOnoffPlug)) {
					// A plug-only channel owns just the state property and the two command
					// properties, which matches what the create loop adds for the same branch.
					RemoveSp(c, spbag, cfac, Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixSwitchState", 0));
					RemoveSp(c, spbag, cfac, Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixSwitchCommandOnOff", 0));
					RemoveSp(c, spbag, cfac, Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixSwitchCommandToggle", 0));
				}
				
				// The remaining function checks are independent ifs. A channel with several
				// functions, for example dimmer plus powermeter, loses 4 + 3 = 7 properties here
				// on top of the seven general ones.
				if (channel.SupportsFunction(Definitions.AvmAHA.Functions.FunctionAVMDimmer)) {
					RemoveSp(c, spbag, cfac, Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixLevelControlLevel", 0));
					RemoveSp(c, spbag, cfac, Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixLevelControlLevelPercentage", 0));
					RemoveSp(c, spbag, cfac, Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixSwitchCommandSetLevel", 0));
					RemoveSp(c, spbag, cfac, Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixSwitchCommandSetLevelPercentage", 0));
				}

				// The three powermeter names are all value properties with no command counterpart,
				// as in the create loop.
				if (channel.SupportsFunction(Definitions.AvmAHA.Functions.FunctionAVMPowermeter)) {
					RemoveSp(c, spbag, cfac, Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixPowermeterEnergy", 0));
					RemoveSp(c, spbag, cfac, Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixPowermeterPower", 0));
					RemoveSp(c, spbag, cfac, Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixPowermeterVoltage", 0));
				}

				// The temperature sensor block removes the reading and its offset and nothing
				// else.
				if (channel.SupportsFunction(Definitions.AvmAHA.Functions.FunctionAVMTemperaturesensor)) {
					RemoveSp(c, spbag, cfac, Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixTemperaturesensorTemp", 0));
					RemoveSp(c, spbag, cfac, Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixTemperaturesensorOffset", 0));
				}

				// The heating block has fifteen status properties followed by three command
				// properties. The set must stay identical to the one in the create loop and the
				// rename lists, or a suffix added in one place only leaves a stray or missing
				// property.
				if (channel.SupportsFunction(Definitions.AvmAHA.Functions.FunctionAVMHkr)) {
					RemoveSp(c, spbag, cfac, Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixHkrCurrentTemperature", 0));
					RemoveSp(c, spbag, cfac, Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixHkrSetTemperature", 0));
					RemoveSp(c, spbag, cfac, Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixHkrComfortTemperature", 0));
					RemoveSp(c, spbag, cfac, Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixHkrAbsenkTemperature", 0));
					RemoveSp(c, spbag, cfac, Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixHkrWindowOpenActive", 0));
					RemoveSp(c, spbag, cfac, Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixHkrWindowOpenActiveEndtime", 0));
					RemoveSp(c, spbag, cfac, Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixHkrBoostActive", 0));
					RemoveSp(c, spbag, cfac, Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixHkrBoostActiveEndtime", 0));
					RemoveSp(c, spbag, cfac, Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixHkrHolidayActive", 0));
					RemoveSp(c, spbag, cfac, Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixHkrSummerActive", 0));
					RemoveSp(c, spbag, cfac, Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixHkrLock", 0));
					RemoveSp(c, spbag, cfac, Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixHkrDeviceLock", 0));
					RemoveSp(c, spbag, cfac, Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixHkrErrorCode", 0));
					RemoveSp(c, spbag, cfac, Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixHkrNextChangeEndtime", 0));
					RemoveSp(c, spbag, cfac, Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixHkrNextChangeTemperature", 0));

					// The command properties of the heating block are removed by name like the
					// status ones; RemoveSp makes no distinction between the two kinds.
					RemoveSp(c, spbag, cfac, Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixHkrCommandSetBoost", 0));
					RemoveSp(c, spbag, cfac, Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixHkrCommandSetTemperature", 0));
					RemoveSp(c, spbag, cfac, Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixHkrCommandSetWindowOpen", 0));
				}

				// The colour light block has five status properties followed by three command
				// properties, the same split as in the create loop.
				if (channel.SupportsFunction(Definitions.AvmAHA.Functions.FunctionAVMColorLight)) {
					RemoveSp(c, spbag, cfac, Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixColorLampSupportedModes", 0));
					RemoveSp(c, spbag, cfac, Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixColorLampCurrentMode", 0));
					RemoveSp(c, spbag, cfac, Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixColorLampHue", 0));
					RemoveSp(c, spbag, cfac, Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixColorLampSaturation", 0));
					RemoveSp(c, spbag, cfac, Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixColorLampTemperature", 0));
					RemoveSp(c, spbag, cfac, Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixColorLampCommandHue", 0));
					RemoveSp(c, spbag, cfac, Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixColorLampCommandSaturation", 0));
					RemoveSp(c, spbag, cfac, Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixColorLampCommandTemperature", 0));
				}

				// Button properties sit inside the humidity check, not under a separate function
				// check. A channel's button properties are therefore removed only when that
				// channel reports the humidity function.
				if (channel.SupportsFunction(Definitions.AvmAHA.Functions.FunctionAVMHumidity)) {
					RemoveSp(c, spbag, cfac, Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixHumidity", 0));

					// Buttons are numbered from 1 up to and including NumberOfSubitems. For
					// example, 4 subitems gives indices 1 to 4 and 5 × 4 = 20 names, while a count
					// of 0 or less removes no button properties.
					for (int idxButton = 1; idxButton <= channel.NumberOfSubitems; idxButton++) {
						RemoveSp(c, spbag, cfac, Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixButtonPressedTrigger", idxButton));
						RemoveSp(c, spbag, cfac, Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixButtonPressedTimestamp", idxButton));
						RemoveSp(c, spbag, cfac, Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixButtonId", idxButton));
						RemoveSp(c, spbag, cfac, Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixButtonIdentifier", idxButton));
						RemoveSp(c, spbag, cfac, Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixButtonName", idxButton));
					}
				}

				// The candidate leaves oldList only after all its removals were attempted.
				// RemoveSp swallows failures, so this line runs even when some properties could
				// not be found or deleted.
				oldList.RemoveCandidate(c);
			}

			// Runs after the removals, so renamed points cannot collide with the points of removed channels.
			CompareListsAndUpdateEqualSharedProperties(newList, oldList, NewCandidates, DeleteCandidates, spbag, cfac, delcompid);

			//Create new SPs
			foreach (ISharedPropertyCandidate c in NewCandidates) {
				// These are the channels that newList holds and oldList lacks after the rename
				// step. Each one gets its full property set from the same function checks as the
				// removal loop, and the same unchecked cast applies.
				Definitions.AvmAHA.Channel channel = (Definitions.AvmAHA.Channel)c;
				// Value properties pass a value type, no argument types and no handler. The
				// trailing null and the two false arguments are the same in every
				// AddSharedProperty call in this method.
				spbag.AddSharedProperty(delcompid, Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixFwVersion", 0), typeof(string), null, null, null, false, false);
				spbag.AddSharedProperty(delcompid, Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixManufacturer", 0), typeof(string), null, null, null, false, false);
				spbag.AddSharedProperty(delcompid, Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixName", 0), typeof(string), null, null, null, false, false);
				spbag.AddSharedProperty(delcompid, Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixProductName", 0), typeof(string), null, null, null, false, false);
				// Presence and the low-battery flag are bool while the battery percentage is a
				// byte.
				spbag.AddSharedProperty(delcompid, Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixPresent", 0), typeof(bool), null, null, null, false, false);
				spbag.AddSharedProperty(delcompid, Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixBatteryPercentage", 0), typeof(byte), null, null, null, false, false);
				spbag.AddSharedProperty(delcompid, Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixBatteryLow", 0), typeof(bool), null, null, null, false, false);
				if (channel.SupportsFunction(Definitions.AvmAHA.Functions.FunctionAVMSwitch)) {
					spbag.AddSharedProperty(delcompid, Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixSwitchState", 0), typeof(bool), null, null, null, false, false);
					spbag.AddSharedProperty(delcompid, Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixSwitchMode", 0), typeof(string), null, null, null, false, false);
					spbag.AddSharedProperty(delcompid, Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixSwitchLock", 0), typeof(bool), null, null, null, false, false);
					spbag.AddSharedProperty(delcompid, Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixSwitchDeviceLock", 0), typeof(bool), null, null, null, false, false);
					// Command properties pass null as the value type, an argument type array and
					// spHandler_CommandReceived, so values received for them are handed to that
					// delegate. Toggle and OnOff are added in the opposite order from the removal
					// loop, which has no effect because removal goes by name.
					spbag.AddSharedProperty(delcompid, Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixSwitchCommandToggle", 0), null, new Type[] { typeof(bool) }, spHandler_CommandReceived, null, false, false);
					spbag.AddSharedProperty(delcompid, Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixSwitchCommandOnOff", 0), null, new Type[] { typeof(bool) }, spHandler_CommandReceived, null, false, false);
				}
				else if (channel.SupportsFunction(Definitions.AvmAHA.Functions.FunctionAVMOnoffPlug)) {
					// The plug branch creates the same three names as the plug removal branch,
					// with the same types the switch branch uses for them.
					spbag.AddSharedProperty(delcompid, Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixSwitchState", 0), typeof(bool), null, null, null, false, false);
					spbag.AddSharedProperty(delcompid, Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixSwitchCommandToggle", 0), null, new Type[] { typeof(bool) }, spHandler_CommandReceived, null, false, false);
					spbag.AddSharedProperty(delcompid, Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixSwitchCommandOnOff", 0), null, new Type[] { typeof(bool) }, spHandler_CommandReceived, null, false, false);
				}

				// The dimmer block is independent of the switch/plug choice above, so a dimmable
				// switch gets both sets.
				if (channel.SupportsFunction(Definitions.AvmAHA.Functions.FunctionAVMDimmer)) {
					spbag.AddSharedProperty(delcompid, Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixLevelControlLevel", 0), typeof(byte), null, null, null, false, false);
					spbag.AddSharedProperty(delcompid, Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixLevelControlLevelPercentage", 0), typeof(byte), null, null, null, false, false);
					// Both level commands take a byte argument, the same type as the two level
					// status properties.
					spbag.AddSharedProperty(delcompid, Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixSwitchCommandSetLevel", 0), null, new Type[] { typeof(byte) }, spHandler_CommandReceived, null, false, false);
					spbag.AddSharedProperty(delcompid, Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixSwitchCommandSetLevelPercentage", 0), null, new Type[] { typeof(byte) }, spHandler_CommandReceived, null, false, false);
				}

				// All three powermeter readings are published as double.
				if (channel.SupportsFunction(Definitions.AvmAHA.Functions.FunctionAVMPowermeter)) {
					spbag.AddSharedProperty(delcompid, Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixPowermeterEnergy", 0), typeof(double), null, null, null, false, false);
					spbag.AddSharedProperty(delcompid, Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixPowermeterPower", 0), typeof(double), null, null, null, false, false);
					spbag.AddSharedProperty(delcompid, Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixPowermeterVoltage", 0), typeof(double), null, null, null, false, false);
				}

				// The sensor reading and its offset are both double.
				if (channel.SupportsFunction(Definitions.AvmAHA.Functions.FunctionAVMTemperaturesensor)) {
					spbag.AddSharedProperty(delcompid, Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixTemperaturesensorTemp", 0), typeof(double), null, null, null, false, false);
					spbag.AddSharedProperty(delcompid, Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixTemperaturesensorOffset", 0), typeof(double), null, null, null, false, false);
				}

				// Heating temperatures are double, the flags are bool and the end times are
				// DateTime, matching the fifteen names removed in the delete loop.
				if (channel.SupportsFunction(Definitions.AvmAHA.Functions.FunctionAVMHkr)) {
					spbag.AddSharedProperty(delcompid, Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixHkrCurrentTemperature", 0), typeof(double), null, null, null, false, false);
					spbag.AddSharedProperty(delcompid, Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixHkrSetTemperature", 0), typeof(double), null, null, null, false, false);
					spbag.AddSharedProperty(delcompid, Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixHkrComfortTemperature", 0), typeof(double), null, null, null, false, false);
					spbag.AddSharedProperty(delcompid, Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixHkrAbsenkTemperature", 0), typeof(double), null, null, null, false, false);
					spbag.AddSharedProperty(delcompid, Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixHkrWindowOpenActive", 0), typeof(bool), null, null, null, false, false);
					spbag.AddSharedProperty(delcompid, Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixHkrWindowOpenActiveEndtime", 0), typeof(DateTime), null, null, null, false, false);
					spbag.AddSharedProperty(delcompid, Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixHkrBoostActive", 0), typeof(bool), null, null, null, false, false);
					spbag.AddSharedProperty(delcompid, Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixHkrBoostActiveEndtime", 0), typeof(DateTime), null, null, null, false, false);
					spbag.AddSharedProperty(delcompid, Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixHkrHolidayActive", 0), typeof(bool), null, null, null, false, false);
					spbag.AddSharedProperty(delcompid, Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixHkrSummerActive", 0), typeof(bool), null, null, null, false, false);
					spbag.AddSharedProperty(delcompid, Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixHkrLock", 0), typeof(bool), null, null, null, false, false);
					spbag.AddSharedProperty(delcompid, Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixHkrDeviceLock", 0), typeof(bool), null, null, null, false, false);
					// The error code is the only byte-typed status property in the heating block.
					spbag.AddSharedProperty(delcompid, Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixHkrErrorCode", 0), typeof(byte), null, null, null, false, false);
					spbag.AddSharedProperty(delcompid, Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixHkrNextChangeEndtime", 0), typeof(DateTime), null, null, null, false, false);
					spbag.AddSharedProperty(delcompid, Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixHkrNextChangeTemperature", 0), typeof(double), null, null, null, false, false);

					// The boost and window-open commands take an int argument and the
					// set-temperature command takes a double.
					spbag.AddSharedProperty(delcompid, Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixHkrCommandSetBoost", 0), null, new Type[] { typeof(int) }, spHandler_CommandReceived, null, false, false);
					spbag.AddSharedProperty(delcompid, Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixHkrCommandSetTemperature", 0), null, new Type[] { typeof(double) }, spHandler_CommandReceived, null, false, false);
					spbag.AddSharedProperty(delcompid, Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixHkrCommandSetWindowOpen", 0), null, new Type[] { typeof(int) }, spHandler_CommandReceived, null, false, false);
				}

				// As in the removal loop, button properties are created only for channels that
				// report the humidity function.
				if (channel.SupportsFunction(Definitions.AvmAHA.Functions.FunctionAVMHumidity)) {
					spbag.AddSharedProperty(delcompid, Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixHumidity", 0), typeof(double), null, null, null, false, false);

					// Uses the same 1 to NumberOfSubitems range as the removal loop. The button
					// count at creation therefore decides which button names a later removal or
					// rename will look for.
					for (int idxButton = 1; idxButton <= channel.NumberOfSubitems; idxButton++) {
						spbag.AddSharedProperty(delcompid, Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixButtonPressedTrigger", idxButton), typeof(bool), null, null, null, false, false);
						spbag.AddSharedProperty(delcompid, Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixButtonPressedTimestamp", idxButton), typeof(DateTime), null, null, null, false, false);
						spbag.AddSharedProperty(delcompid, Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixButtonId", idxButton), typeof(int), null, null, null, false, false);
						spbag.AddSharedProperty(delcompid, Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixButtonIdentifier", idxButton), typeof(string), null, null, null, false, false);
						spbag.AddSharedProperty(delcompid, Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixButtonName", idxButton), typeof(string), null, null, null, false, false);
					}
				}

				// The colour light block comes after humidity here but before it in the removal
				// loop. The order between blocks has no effect because each property is addressed
				// by name.
				if (channel.SupportsFunction(Definitions.AvmAHA.Functions.FunctionAVMColorLight)) {
					spbag.AddSharedProperty(delcompid, Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixColorLampSupportedModes", 0), typeof(string), null, null, null, false, false);
					spbag.AddSharedProperty(delcompid, Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixColorLampCurrentMode", 0), typeof(string), null, null, null, false, false);
					// Hue and colour temperature are UInt32 while saturation is a byte, both for
					// the status properties and for the matching commands.
					spbag.AddSharedProperty(delcompid, Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixColorLampHue", 0), typeof(UInt32), null, null, null, false, false);
					spbag.AddSharedProperty(delcompid, Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixColorLampSaturation", 0), typeof(byte), null, null, null, false, false);
					spbag.AddSharedProperty(delcompid, Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixColorLampTemperature", 0), typeof(UInt32), null, null, null, false, false);
					// The three colour commands take the same argument types as their status
					// counterparts above.
					spbag.AddSharedProperty(delcompid, Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixColorLampCommandHue", 0), null, new Type[] { typeof(UInt32) }, spHandler_CommandReceived, null, false, false);
					spbag.AddSharedProperty(delcompid, Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixColorLampCommandSaturation", 0), null, new Type[] { typeof(byte) }, spHandler_CommandReceived, null, false, false);
					spbag.AddSharedProperty(delcompid, Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixColorLampCommandTemperature", 0), null, new Type[] { typeof(UInt32) }, spHandler_CommandReceived, null, false, false);
				}

				// Registering the candidate in oldList after its properties exist makes the next
				// Trim match it as an existing channel, so it is renamed or removed rather than
				// created again.
				oldList.AddCandidate(c);
			}

		}


		/// <summary>
		/// Deletes one property, looked up by internal name, from both the network and the bag.
		/// Lookup failures and exceptions are logged and swallowed, so the caller can run its whole
		/// fixed list of names even when a channel never had some of them. If DeleteSPFromNet
		/// throws, control reaches the catch before RemoveSharedProperty runs, so the property
		/// stays in the bag.
		/// </summary>
		private static void RemoveSp(ISharedPropertyCandidate candidate, ISharedPropertyBag spbag, IComponentCommunicationFacade cfac, string spName) {
			try
			{
				Sydefen.Component.Definitions.Communication.SharedProperty sp = spbag.GetSharedPropertyByInternalName(spName);
				if (sp != null)
				{
					// The network deletion runs first, while the property is still registered in
					// the bag.
					cfac.DeleteSPFromNet(sp);
					spbag.RemoveSharedProperty(sp);
				}
				else
				{
					// A missing name is only logged. The message carries the candidate's name and
					// the property name that was looked up.
					Definitions.SimpleTrace.Error("AvmAHA Trimmer - Remove Error for channel " + candidate.GetName() + ". SP not found: " + spName);
				}
			}
			catch (Exception ex)
			{
				// Any exception from the lookup, the network delete or the bag removal ends up
				// here, and only its message is logged.
				Definitions.SimpleTrace.Error("AvmAHA Trimmer - Remove Exception for channel " + candidate.GetName() + ". SP = " + spName + " :" + ex.Message);
			}
		}


		/// <summary>
		/// Walks oldList and matches each entry against newList with GetCandidate. Matched
		/// candidates are updated in place, and their properties are renamed when the channel name
		/// changed. Renames whose target name is already taken are deferred to SwapNames, so that
		/// channels can exchange names. Old candidates without a match are appended to
		/// RemoveCandidates, and newList entries that oldList does not contain are appended to
		/// NewCandidates.
		/// </summary>
		private static void CompareListsAndUpdateEqualSharedProperties(
			Definitions.SharedPropertyCandidate.ISharedPropertyCandidateList newList, 
		    Definitions.SharedPropertyCandidate.ISharedPropertyCandidateList oldList,
		    List<ISharedPropertyCandidate> NewCandidates,
		    List<ISharedPropertyCandidate> RemoveCandidates,
		    ISharedPropertyBag spbag,
		    IComponentCommunicationFacade cfac,
			GetComponentIDDelegate delcompid)
		{
			// Maps a property's current name to a SwapCandidate for each rename that could not be
			// applied directly. Assignment through the Hashtable indexer means a repeated key
			// replaces the earlier entry instead of throwing.
			Hashtable swaplist = new Hashtable();

			//Loop for Update existing SPs and remove Old which were removed
			IEnumerator e = oldList.GetSharedPropertyCandidateListEnumerator();
			// The first loop only renames properties and never adds or removes entries of oldList
			// itself.
			while (e.MoveNext())
			{
				ISharedPropertyCandidate candidate = (ISharedPropertyCandidate)e.Current;
				// GetCandidate decides which new entry counts as the same channel. A null result
				// marks the old channel as gone.
				ISharedPropertyCandidate candidateNew = newList.GetCandidate(candidate);
				if (candidateNew != null)
				{
					// Only the names are compared to decide whether any properties need renaming;
					// other changes to the channel never trigger a rename.
					string oldName = candidate.GetName();
					string newName = candidateNew.GetName();

					// Both clones are taken before CopyFrom below overwrites candidate. channelOld
					// therefore still holds the old name and functions needed to derive the
					// property names that currently exist.
					Sydefen.Definitions.AvmAHA.Channel channelOld = (Definitions.AvmAHA.Channel)((Sydefen.Definitions.AvmAHA.Channel)candidate).Clone();
					Sydefen.Definitions.AvmAHA.Channel channelNew = (Definitions.AvmAHA.Channel)((Sydefen.Definitions.AvmAHA.Channel)candidateNew).Clone();

					// CopyFrom runs for every matched channel, not only for renamed ones.
					candidate.CopyFrom(candidateNew); //Change Name in Old-Candidate
					
					//Change SP Names
					if (oldName != newName)
                    {
						// The two lists are built in lockstep: entry i of spOldNames and entry i
						// of spNewNames come from the same suffix and button index, so the loop
						// below can pair them by position.
						StringList spOldNames = new StringList();
						StringList spNewNames = new StringList();
						
						// For example, if a channel is renamed from Kitchen to Hall, the
						// firmware-version entry is derived from Kitchen in spOldNames and from
						// Hall at the same index in spNewNames.
						spOldNames.Add(Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channelOld, "SpNameSuffixFwVersion", 0));
						spOldNames.Add(Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channelOld, "SpNameSuffixManufacturer", 0));
						spOldNames.Add(Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channelOld, "SpNameSuffixName", 0));
						spOldNames.Add(Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channelOld, "SpNameSuffixProductName", 0));
						spOldNames.Add(Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channelOld, "SpNameSuffixPresent", 0));
						spOldNames.Add(Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channelOld, "SpNameSuffixBatteryPercentage", 0));
						spOldNames.Add(Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channelOld, "SpNameSuffixBatteryLow", 0));

						spNewNames.Add(Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channelNew, "SpNameSuffixFwVersion", 0));
						spNewNames.Add(Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channelNew, "SpNameSuffixManufacturer", 0));
						spNewNames.Add(Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channelNew, "SpNameSuffixName", 0));
						spNewNames.Add(Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channelNew, "SpNameSuffixProductName", 0));
						spNewNames.Add(Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channelNew, "SpNameSuffixPresent", 0));
						spNewNames.Add(Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channelNew, "SpNameSuffixBatteryPercentage", 0));
						spNewNames.Add(Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channelNew, "SpNameSuffixBatteryLow", 0));

						// Every function check here reads channelOld, also for the new names. Both
						// lists therefore always get the same length, and spNewNames[i] stays in
						// range even when the new channel reports other functions.
						if (channelOld.SupportsFunction(Definitions.AvmAHA.Functions.FunctionAVMSwitch)) {
							spOldNames.Add(Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channelOld, "SpNameSuffixSwitchState", 0));
							spOldNames.Add(Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channelOld, "SpNameSuffixSwitchMode", 0));
							spOldNames.Add(Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channelOld, "SpNameSuffixSwitchLock", 0));
							spOldNames.Add(Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channelOld, "SpNameSuffixSwitchDeviceLock", 0));
							spOldNames.Add(Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channelOld, "SpNameSuffixSwitchCommandOnOff", 0));
							spOldNames.Add(Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channelOld, "SpNameSuffixSwitchCommandToggle", 0));

							spNewNames.Add(Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channelNew, "SpNameSuffixSwitchState", 0));
							spNewNames.Add(Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channelNew, "SpNameSuffixSwitchMode", 0));
							spNewNames.Add(Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channelNew, "SpNameSuffixSwitchLock", 0));
							spNewNames.Add(Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channelNew, "SpNameSuffixSwitchDeviceLock", 0));
							spNewNames.Add(Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channelNew, "SpNameSuffixSwitchCommandOnOff", 0));
							spNewNames.Add(Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channelNew, "SpNameSuffixSwitchCommandToggle", 0));
						}
						else if (channelOld.SupportsFunction(Definitions.AvmAHA.Functions.FunctionAVMOnoffPlug)) {
							// The plug-only branch pairs the same three names that the plug
							// branches of the delete and create loops handle.
							spOldNames.Add(Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channelOld, "SpNameSuffixSwitchState", 0));
							spOldNames.Add(Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channelOld, "SpNameSuffixSwitchCommandOnOff", 0));
							spOldNames.Add(Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channelOld, "SpNameSuffixSwitchCommandToggle", 0));

							spNewNames.Add(Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channelNew, "SpNameSuffixSwitchState", 0));
							spNewNames.Add(Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channelNew, "SpNameSuffixSwitchCommandOnOff", 0));
							spNewNames.Add(Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channelNew, "SpNameSuffixSwitchCommandToggle", 0));
						}

						// As in the other two paths, the dimmer check is independent of the
						// switch/plug choice.
						if (channelOld.SupportsFunction(Definitions.AvmAHA.Functions.FunctionAVMDimmer)) {
							spOldNames.Add(Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channelOld, "SpNameSuffixLevelControlLevel", 0));
							spOldNames.Add(Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channelOld, "SpNameSuffixLevelControlLevelPercentage", 0));
							spOldNames.Add(Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channelOld, "SpNameSuffixSwitchCommandSetLevel", 0));
							spOldNames.Add(Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channelOld, "SpNameSuffixSwitchCommandSetLevelPercentage", 0));

							spNewNames.Add(Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channelNew, "SpNameSuffixLevelControlLevel", 0));
							spNewNames.Add(Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channelNew, "SpNameSuffixLevelControlLevelPercentage", 0));
							spNewNames.Add(Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channelNew, "SpNameSuffixSwitchCommandSetLevel", 0));
							spNewNames.Add(Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channelNew, "SpNameSuffixSwitchCommandSetLevelPercentage", 0));
						}

						if (channelOld.SupportsFunction(Definitions.AvmAHA.Functions.FunctionAVMPowermeter)) {
							spOldNames.Add(Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channelOld, "SpNameSuffixPowermeterEnergy", 0));
							spOldNames.Add(Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channelOld, "SpNameSuffixPowermeterPower", 0));
							spOldNames.Add(Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channelOld, "SpNameSuffixPowermeterVoltage", 0));

							spNewNames.Add(Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channelNew, "SpNameSuffixPowermeterEnergy", 0));
							spNewNames.Add(Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channelNew, "SpNameSuffixPowermeterPower", 0));
							spNewNames.Add(Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channelNew, "SpNameSuffixPowermeterVoltage", 0));
						}

						if (channelOld.SupportsFunction(Definitions.AvmAHA.Functions.FunctionAVMTemperaturesensor)) {
							spOldNames.Add(Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channelOld, "SpNameSuffixTemperaturesensorTemp", 0));
							spOldNames.Add(Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channelOld, "SpNameSuffixTemperaturesensorOffset", 0));

							spNewNames.Add(Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channelNew, "SpNameSuffixTemperaturesensorTemp", 0));
							spNewNames.Add(Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channelNew, "SpNameSuffixTemperaturesensorOffset", 0));
						}

						// The heating block pairs all eighteen heating names, status and command
						// alike.
						if (channelOld.SupportsFunction(Definitions.AvmAHA.Functions.FunctionAVMHkr)) {
							spOldNames.Add(Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channelOld, "SpNameSuffixHkrCurrentTemperature", 0));
							spOldNames.Add(Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channelOld, "SpNameSuffixHkrSetTemperature", 0));
							spOldNames.Add(Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channelOld, "SpNameSuffixHkrComfortTemperature", 0));
							spOldNames.Add(Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channelOld, "SpNameSuffixHkrAbsenkTemperature", 0));
							spOldNames.Add(Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channelOld, "SpNameSuffixHkrWindowOpenActive", 0));
							spOldNames.Add(Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channelOld, "SpNameSuffixHkrWindowOpenActiveEndtime", 0));
							spOldNames.Add(Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channelOld, "SpNameSuffixHkrBoostActive", 0));
							spOldNames.Add(Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channelOld, "SpNameSuffixHkrBoostActiveEndtime", 0));
							spOldNames.Add(Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channelOld, "SpNameSuffixHkrHolidayActive", 0));
							spOldNames.Add(Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channelOld, "SpNameSuffixHkrSummerActive", 0));
							spOldNames.Add(Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channelOld, "SpNameSuffixHkrLock", 0));
							spOldNames.Add(Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channelOld, "SpNameSuffixHkrDeviceLock", 0));
							spOldNames.Add(Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channelOld, "SpNameSuffixHkrErrorCode", 0));
							spOldNames.Add(Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channelOld, "SpNameSuffixHkrNextChangeEndtime", 0));
							spOldNames.Add(Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channelOld, "SpNameSuffixHkrNextChangeTemperature", 0));
							// Unlike in the removal and create loops, the commands come straight
							// after the status names here. Order only has to agree between the old
							// list and the new list.
							spOldNames.Add(Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channelOld, "SpNameSuffixHkrCommandSetBoost", 0));
							spOldNames.Add(Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channelOld, "SpNameSuffixHkrCommandSetTemperature", 0));
							spOldNames.Add(Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channelOld, "SpNameSuffixHkrCommandSetWindowOpen", 0));

							spNewNames.Add(Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channelNew, "SpNameSuffixHkrCurrentTemperature", 0));
							spNewNames.Add(Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channelNew, "SpNameSuffixHkrSetTemperature", 0));
							spNewNames.Add(Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channelNew, "SpNameSuffixHkrComfortTemperature", 0));
							spNewNames.Add(Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channelNew, "SpNameSuffixHkrAbsenkTemperature", 0));
							spNewNames.Add(Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channelNew, "SpNameSuffixHkrWindowOpenActive", 0));
							spNewNames.Add(Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channelNew, "SpNameSuffixHkrWindowOpenActiveEndtime", 0));
							spNewNames.Add(Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channelNew, "SpNameSuffixHkrBoostActive", 0));
							spNewNames.Add(Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channelNew, "SpNameSuffixHkrBoostActiveEndtime", 0));
							spNewNames.Add(Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channelNew, "SpNameSuffixHkrHolidayActive", 0));
							spNewNames.Add(Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channelNew, "SpNameSuffixHkrSummerActive", 0));
							spNewNames.Add(Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channelNew, "SpNameSuffixHkrLock", 0));
							spNewNames.Add(Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channelNew, "SpNameSuffixHkrDeviceLock", 0));
							spNewNames.Add(Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channelNew, "SpNameSuffixHkrErrorCode", 0));
							spNewNames.Add(Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channelNew, "SpNameSuffixHkrNextChangeEndtime", 0));
							spNewNames.Add(Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channelNew, "SpNameSuffixHkrNextChangeTemperature", 0));
							spNewNames.Add(Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channelNew, "SpNameSuffixHkrCommandSetBoost", 0));
							spNewNames.Add(Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channelNew, "SpNameSuffixHkrCommandSetTemperature", 0));
							spNewNames.Add(Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channelNew, "SpNameSuffixHkrCommandSetWindowOpen", 0));
						}

						// The button names are paired only for channels whose old state reports
						// the humidity function, matching where the other paths create and remove
						// them.
						if (channelOld.SupportsFunction(Definitions.AvmAHA.Functions.FunctionAVMHumidity)) {
							spOldNames.Add(Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channelOld, "SpNameSuffixHumidity", 0));

							// The old button names are listed for indices 1 to
							// channelOld.NumberOfSubitems, the same range the create loop used.
							for (int idxButton = 1; idxButton <= channelOld.NumberOfSubitems; idxButton++) {
								spOldNames.Add(Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channelOld, "SpNameSuffixButtonPressedTrigger", idxButton));
								spOldNames.Add(Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channelOld, "SpNameSuffixButtonPressedTimestamp", idxButton));
								spOldNames.Add(Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channelOld, "SpNameSuffixButtonId", idxButton));
								spOldNames.Add(Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channelOld, "SpNameSuffixButtonIdentifier", idxButton));
								spOldNames.Add(Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channelOld, "SpNameSuffixButtonName", idxButton));
							}

							spNewNames.Add(Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channelNew, "SpNameSuffixHumidity", 0));
							// This loop also counts with channelOld.NumberOfSubitems, which keeps
							// both lists equal in length. With 2 buttons, each list gains 1 + 2 ×
							// 5 = 11 names in this block.
							for (int idxButton = 1; idxButton <= channelOld.NumberOfSubitems; idxButton++) {
								spNewNames.Add(Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channelNew, "SpNameSuffixButtonPressedTrigger", idxButton));
								spNewNames.Add(Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channelNew, "SpNameSuffixButtonPressedTimestamp", idxButton));
								spNewNames.Add(Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channelNew, "SpNameSuffixButtonId", idxButton));
								spNewNames.Add(Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channelNew, "SpNameSuffixButtonIdentifier", idxButton));
								spNewNames.Add(Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channelNew, "SpNameSuffixButtonName", idxButton));
							}
						}

						// The colour light names are paired with the same eight suffixes as in the
						// delete and create loops.
						if (channelOld.SupportsFunction(Definitions.AvmAHA.Functions.FunctionAVMColorLight)) {
							spOldNames.Add(Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channelOld, "SpNameSuffixColorLampSupportedModes", 0));
							spOldNames.Add(Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channelOld, "SpNameSuffixColorLampCurrentMode", 0));
							spOldNames.Add(Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channelOld, "SpNameSuffixColorLampHue", 0));
							spOldNames.Add(Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channelOld, "SpNameSuffixColorLampSaturation", 0));
							spOldNames.Add(Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channelOld, "SpNameSuffixColorLampTemperature", 0));
							spOldNames.Add(Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channelOld, "SpNameSuffixColorLampCommandHue", 0));
							spOldNames.Add(Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channelOld, "SpNameSuffixColorLampCommandSaturation", 0));
							spOldNames.Add(Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channelOld, "SpNameSuffixColorLampCommandTemperature", 0));

							spNewNames.Add(Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channelNew, "SpNameSuffixColorLampSupportedModes", 0));
							spNewNames.Add(Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channelNew, "SpNameSuffixColorLampCurrentMode", 0));
							spNewNames.Add(Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channelNew, "SpNameSuffixColorLampHue", 0));
							spNewNames.Add(Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channelNew, "SpNameSuffixColorLampSaturation", 0));
							spNewNames.Add(Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channelNew, "SpNameSuffixColorLampTemperature", 0));
							spNewNames.Add(Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channelNew, "SpNameSuffixColorLampCommandHue", 0));
							spNewNames.Add(Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channelNew, "SpNameSuffixColorLampCommandSaturation", 0));
							spNewNames.Add(Definitions.AvmAHA.HelperFunctions.GetSpNameFromChannelName(channelNew, "SpNameSuffixColorLampCommandTemperature", 0));
						}

						// Walks the paired names by index. This relies on the lockstep
						// construction above.
						for (int i = 0; i < spOldNames.Count; i++) {
							// Pairs whose derived names are equal are skipped, so only properties
							// whose name actually changes are touched.
							if (spOldNames[i] != spNewNames[i]) {
								// The property is looked up under its old name. Both the direct
								// rename and the deferred swap identify it by its SPID together
								// with its current name.
								Sydefen.Component.Definitions.Communication.SharedProperty sp = spbag.GetSharedPropertyByInternalName(spOldNames[i]);
								if (sp != null) {

									// If another property already holds the target name, renaming
									// now would clash. Example: channels A and B exchange names.
									// A's properties want B's current names, which still exist, so
									// they are queued. B's properties want A's names, which are
									// also still in use, so they are queued too, and SwapNames
									// resolves both sets together.
									if(spbag.ExistSharedProperty(spNewNames[i])) { 
										//Swap Name Already Existing
										Sydefen.Component.Definitions.SwapCandidate sc = Sydefen.Component.Definitions.SwapCandidate.Create(
											sp.SPID, sp.Name, spNewNames[i]);
										// The entry is keyed by the property's current name and
										// records its SPID, old name and target name.
										swaplist[sp.Name] = sc;
									} else { 
										// When the target name is free, the property is renamed
										// immediately.
										spbag.ChangeSharedPropertyName(sp.SPID, sp.Name, spNewNames[i]); 
									}

								} else {
									// A missing old property only raises a warning, and the
									// remaining pairs are still processed.
									Definitions.SimpleTrace.Warning("Shared Property not found: " + spOldNames[i]);
								}
							}
						}

					}

				}
				else
				{ //Remove old
					// An old channel with no match in newList is appended to the list passed as
					// RemoveCandidates; its properties are not touched here.
					RemoveCandidates.Add(candidate);
				}
			}
			
			// Runs once, after every direct rename is done, so the deferred swaps see the bag with
			// all non-conflicting renames already applied. It is called even when swaplist is
			// empty.
			Component.Definitions.SharedPropertyCandidateUtils.SwapNames(spbag, swaplist);

			//Add new
			e = newList.GetSharedPropertyCandidateListEnumerator();
			// The second loop runs after all renames, and the enumerator is reused for newList.
			while (e.MoveNext())
			{
				ISharedPropertyCandidate candidate = (ISharedPropertyCandidate)e.Current;
				// Only channels that oldList does not contain are queued. Trim creates their
				// properties and then adds them to oldList.
				if (!oldList.Contains(candidate))
				{
					// NewCandidates keeps newList's enumeration order, which is the order in which
					// Trim creates the properties.
					NewCandidates.Add(candidate);
				}
			}
			
		}

	}
}
