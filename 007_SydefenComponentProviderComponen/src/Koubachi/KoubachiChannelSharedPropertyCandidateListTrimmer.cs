/*
 * Brings the shared properties of Koubachi device and plant channels in line with a freshly
 * supplied channel list. Trim first deletes the points of each candidate that GetRemovedCandidates
 * reports, both through the communication facade and from the bag, and drops that candidate from
 * oldList. It then calls CompareListsAndUpdateEqualSharedProperties, which copies matched
 * candidates onto their old counterparts, renames their points when the channel name changed, and
 * gathers the unmatched new candidates. Trim then creates the points of those new candidates and
 * adds them to oldList. oldList is the shared state that carries these changes into the next call.
 */
using System;
using System.Collections;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.Koubachi;
using Sydefen.Definitions.SharedPropertyCandidate;


namespace Sydefen.ComponentProvider.Components.Koubachi
{
	/// <summary>
	/// Stateless holder of the trimming logic; it has no fields, and every piece of state lives in
	/// the arguments passed to Trim. Each point name in both methods comes from
	/// HelperFunctions.GetSpNameFromChannelName(channel name, key, channel type), so the same key
	/// strings must appear identically in the removal, creation and rename blocks for a point to be
	/// found again later.
	/// </summary>
	public class KoubachiChannelSharedPropertyCandidateListTrimmer
	{
		/// <summary>
		/// Runs in three fixed phases: remove, then reconcile matched channels, then create.
		/// oldList is read and also modified, while newList is only read. spbag and cfac receive
		/// the point changes. delcompid and receiveHandlerTask are used only when points are
		/// created. Every candidate in either list is cast to KoubachiChannel, so any other
		/// candidate type raises InvalidCastException. With empty lists, both loops do nothing and
		/// the reconcile step finds nothing to rename.
		/// </summary>
		public static void Trim(GetComponentIDDelegate delcompid, ISharedPropertyBag spbag, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate receiveHandlerTask, ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, IComponentCommunicationFacade cfac)
		{
			// Filled only by CompareListsAndUpdateEqualSharedProperties, which appends the
			// candidates of newList that oldList does not contain. It is a separate ArrayList, so
			// the oldList.AddCandidate calls made while it is enumerated later do not alter the
			// collection being walked.
			ArrayList NewCandidates = new ArrayList();  
			// AddRange copies the reported candidates into this local ArrayList. Because of that
			// copy, the oldList.RemoveCandidate call inside the loop below changes oldList, not
			// the collection the foreach is enumerating.
			ArrayList RemoveCandidates = new ArrayList();  

			// Channels gone from the new list lose their points first, before a kept channel can take over their names.
			RemoveCandidates.AddRange(SharedPropertyCandidateUtils.GetRemovedCandidates(newList, oldList));

			// Each removed candidate is handled by channel type. A Device channel has up to 18
			// points looked up, and a Plant channel has 70 (54 data points plus 16 task points). A
			// channel of any other type has no points deleted, but it is still taken out of
			// oldList at the end of the iteration.
			foreach(ISharedPropertyCandidate candidate in RemoveCandidates)
			{
				// The cast throws InvalidCastException if a candidate is not a KoubachiChannel.
				// The channel's Name and ChannelType are both passed to the name builder, so they
				// must still hold the values that were used when the points were created.
				// Otherwise the lookups return null and the points stay in the bag.
				KoubachiChannel theChannel = (KoubachiChannel)candidate;

				// device
				if (theChannel.ChannelType == ChannelType.Device)
				{
					// Each key below repeats the same three steps: build the name, look it up in
					// the bag, and delete it if found. Removal tries all 18 device keys whatever
					// the product type. For example, a device that was never a PlantSensor has no
					// DevIrValue point, so that lookup returns null and the key is skipped.
					SharedProperty spDelete = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "DevAssociatedSince", theChannel.ChannelType));

					// The null check lets the removal run over the full key list even when only
					// some of the points exist. A missing point is skipped silently, with no
					// trace. The rename path logs a warning in the same situation.
					if (spDelete != null)
					{
						// The net deletion is issued while the property is still registered in
						// spbag, and the bag entry is removed afterwards. Keeping this order means
						// cfac is always handed a property that the bag still holds.
						cfac.DeleteSPFromNet(spDelete);

						spbag.RemoveSharedProperty(spDelete);
					}

					spDelete = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "DevId", theChannel.ChannelType));

					if (spDelete != null)
					{
						cfac.DeleteSPFromNet(spDelete);

						spbag.RemoveSharedProperty(spDelete);
					}

					spDelete = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "DevLastTransmission", theChannel.ChannelType));

					if (spDelete != null)
					{
						cfac.DeleteSPFromNet(spDelete);

						spbag.RemoveSharedProperty(spDelete);
					}

					spDelete = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "DevLightPollingInterval", theChannel.ChannelType));

					if (spDelete != null)
					{
						cfac.DeleteSPFromNet(spDelete);

						spbag.RemoveSharedProperty(spDelete);
					}

					spDelete = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "DevLightReadingTime", theChannel.ChannelType));

					if (spDelete != null)
					{
						cfac.DeleteSPFromNet(spDelete);

						spbag.RemoveSharedProperty(spDelete);
					}

					spDelete = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "DevLightSiValue", theChannel.ChannelType));

					if (spDelete != null)
					{
						cfac.DeleteSPFromNet(spDelete);

						spbag.RemoveSharedProperty(spDelete);
					}

					spDelete = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "DevNextTransmission", theChannel.ChannelType));

					if (spDelete != null)
					{
						cfac.DeleteSPFromNet(spDelete);

						spbag.RemoveSharedProperty(spDelete);
					}

					spDelete = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "DevProductType", theChannel.ChannelType));

					if (spDelete != null)
					{
						cfac.DeleteSPFromNet(spDelete);

						spbag.RemoveSharedProperty(spDelete);
					}

					spDelete = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "DevSoilmoistureReadingTime", theChannel.ChannelType));

					if (spDelete != null)
					{
						cfac.DeleteSPFromNet(spDelete);

						spbag.RemoveSharedProperty(spDelete);
					}

					spDelete = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "DevSoilmoistureSiValue", theChannel.ChannelType));

					if (spDelete != null)
					{
						cfac.DeleteSPFromNet(spDelete);

						spbag.RemoveSharedProperty(spDelete);
					}

					spDelete = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "DevTemperaturePollingInterval", theChannel.ChannelType));

					if (spDelete != null)
					{
						cfac.DeleteSPFromNet(spDelete);

						spbag.RemoveSharedProperty(spDelete);
					}

					spDelete = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "DevTemperatureReadingTime", theChannel.ChannelType));

					if (spDelete != null)
					{
						cfac.DeleteSPFromNet(spDelete);

						spbag.RemoveSharedProperty(spDelete);
					}

					spDelete = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "DevTemperatureSiValue", theChannel.ChannelType));

					if (spDelete != null)
					{
						cfac.DeleteSPFromNet(spDelete);

						spbag.RemoveSharedProperty(spDelete);
					}

					// DevVirtualBatteryLevel is the last of the 14 keys that creation adds for
					// every device. The four keys that follow are created only for some product
					// types.
					spDelete = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "DevVirtualBatteryLevel", theChannel.ChannelType));

					if (spDelete != null)
					{
						cfac.DeleteSPFromNet(spDelete);

						spbag.RemoveSharedProperty(spDelete);
					}

					// The soil temperature pair exists only for PlantPartner and PlantSensor
					// devices. Removal does not test ProductType; it simply relies on the null
					// check when the pair was never created.
					spDelete = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "DevSoilTemperatureValue", theChannel.ChannelType));

					if (spDelete != null)
					{
						cfac.DeleteSPFromNet(spDelete);

						spbag.RemoveSharedProperty(spDelete);
					}

					spDelete = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "DevSoilTemperatureReadingTime", theChannel.ChannelType));

					if (spDelete != null)
					{
						cfac.DeleteSPFromNet(spDelete);

						spbag.RemoveSharedProperty(spDelete);
					}

					// The IR pair is created only for PlantSensor devices. For any other device,
					// both lookups return null and the pair is skipped.
					spDelete = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "DevIrValue", theChannel.ChannelType));

					if (spDelete != null)
					{
						cfac.DeleteSPFromNet(spDelete);

						spbag.RemoveSharedProperty(spDelete);
					}

					spDelete = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "DevIrReadingTime", theChannel.ChannelType));

					if (spDelete != null)
					{
						cfac.DeleteSPFromNet(spDelete);

						spbag.RemoveSharedProperty(spDelete);
					}
				}

				// plant
				else if (theChannel.ChannelType == ChannelType.Plant)
				{
					// A Plant channel has 70 keys to try: 54 data points, from PlantCreated
					// through PlantWcdCalibrationStartedAt, and then the 16 Task points. The order
					// of removal does not matter, since each point is found by its own name.
					SharedProperty spDelete = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "PlantCreated", theChannel.ChannelType));

					if (spDelete != null)
					{
						cfac.DeleteSPFromNet(spDelete);

						spbag.RemoveSharedProperty(spDelete);
					}

					spDelete = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "PlantDeviceAssociated", theChannel.ChannelType));

					if (spDelete != null)
					{
						cfac.DeleteSPFromNet(spDelete);

						spbag.RemoveSharedProperty(spDelete);
					}

					spDelete = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "PlantFertilizerId", theChannel.ChannelType));

					if (spDelete != null)
					{
						cfac.DeleteSPFromNet(spDelete);

						spbag.RemoveSharedProperty(spDelete);
					}

					spDelete = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "PlantFertilizerType", theChannel.ChannelType));

					if (spDelete != null)
					{
						cfac.DeleteSPFromNet(spDelete);

						spbag.RemoveSharedProperty(spDelete);
					}

					// PlantId is looked up like any other key; no plant point is treated specially
					// during removal.
					spDelete = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "PlantId", theChannel.ChannelType));

					if (spDelete != null)
					{
						cfac.DeleteSPFromNet(spDelete);

						spbag.RemoveSharedProperty(spDelete);
					}

					spDelete = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "PlantLastFertilizerAt", theChannel.ChannelType));

					if (spDelete != null)
					{
						cfac.DeleteSPFromNet(spDelete);

						spbag.RemoveSharedProperty(spDelete);
					}

					spDelete = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "PlantLastMistAt", theChannel.ChannelType));

					if (spDelete != null)
					{
						cfac.DeleteSPFromNet(spDelete);

						spbag.RemoveSharedProperty(spDelete);
					}

					spDelete = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "PlantLastPhoto", theChannel.ChannelType));

					if (spDelete != null)
					{
						cfac.DeleteSPFromNet(spDelete);

						spbag.RemoveSharedProperty(spDelete);
					}

					spDelete = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "PlantLastWaterAt", theChannel.ChannelType));

					if (spDelete != null)
					{
						cfac.DeleteSPFromNet(spDelete);

						spbag.RemoveSharedProperty(spDelete);
					}

					spDelete = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "PlantLocation", theChannel.ChannelType));

					if (spDelete != null)
					{
						cfac.DeleteSPFromNet(spDelete);

						spbag.RemoveSharedProperty(spDelete);
					}

					spDelete = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "PlantName", theChannel.ChannelType));

					if (spDelete != null)
					{
						cfac.DeleteSPFromNet(spDelete);

						spbag.RemoveSharedProperty(spDelete);
					}

					spDelete = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "PlantNextFertilizerAt", theChannel.ChannelType));

					if (spDelete != null)
					{
						cfac.DeleteSPFromNet(spDelete);

						spbag.RemoveSharedProperty(spDelete);
					}

					spDelete = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "PlantNextMistAt", theChannel.ChannelType));

					if (spDelete != null)
					{
						cfac.DeleteSPFromNet(spDelete);

						spbag.RemoveSharedProperty(spDelete);
					}

					spDelete = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "PlantNextWaterAt", theChannel.ChannelType));

					if (spDelete != null)
					{
						cfac.DeleteSPFromNet(spDelete);

						spbag.RemoveSharedProperty(spDelete);
					}

					spDelete = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "PlantNote", theChannel.ChannelType));

					if (spDelete != null)
					{
						cfac.DeleteSPFromNet(spDelete);

						spbag.RemoveSharedProperty(spDelete);
					}

					spDelete = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "PlantPlantTypeFamilyId", theChannel.ChannelType));

					if (spDelete != null)
					{
						cfac.DeleteSPFromNet(spDelete);

						spbag.RemoveSharedProperty(spDelete);
					}

					spDelete = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "PlantPotColor", theChannel.ChannelType));

					if (spDelete != null)
					{
						cfac.DeleteSPFromNet(spDelete);

						spbag.RemoveSharedProperty(spDelete);
					}

					spDelete = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "PlantPotColorHex", theChannel.ChannelType));

					if (spDelete != null)
					{
						cfac.DeleteSPFromNet(spDelete);

						spbag.RemoveSharedProperty(spDelete);
					}

					spDelete = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "PlantPotShape", theChannel.ChannelType));

					if (spDelete != null)
					{
						cfac.DeleteSPFromNet(spDelete);

						spbag.RemoveSharedProperty(spDelete);
					}

					spDelete = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "PlantUpdatedAt", theChannel.ChannelType));

					if (spDelete != null)
					{
						cfac.DeleteSPFromNet(spDelete);

						spbag.RemoveSharedProperty(spDelete);
					}

					spDelete = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "PlantUserId", theChannel.ChannelType));

					if (spDelete != null)
					{
						cfac.DeleteSPFromNet(spDelete);

						spbag.RemoveSharedProperty(spDelete);
					}

					spDelete = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "PlantVdmCalibrationCheckPending", theChannel.ChannelType));

					if (spDelete != null)
					{
						cfac.DeleteSPFromNet(spDelete);

						spbag.RemoveSharedProperty(spDelete);
					}

					spDelete = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "PlantVdmCalibrationInProgress", theChannel.ChannelType));

					if (spDelete != null)
					{
						cfac.DeleteSPFromNet(spDelete);

						spbag.RemoveSharedProperty(spDelete);
					}

					spDelete = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "PlantVdmCalibrationStartPending", theChannel.ChannelType));

					if (spDelete != null)
					{
						cfac.DeleteSPFromNet(spDelete);

						spbag.RemoveSharedProperty(spDelete);
					}

					spDelete = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "PlantVdmFertilizerInstruction", theChannel.ChannelType));

					if (spDelete != null)
					{
						cfac.DeleteSPFromNet(spDelete);

						spbag.RemoveSharedProperty(spDelete);
					}

					spDelete = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "PlantVdmFertilizerPending", theChannel.ChannelType));

					if (spDelete != null)
					{
						cfac.DeleteSPFromNet(spDelete);

						spbag.RemoveSharedProperty(spDelete);
					}

					spDelete = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "PlantVdmFertilizerLevel", theChannel.ChannelType));

					if (spDelete != null)
					{
						cfac.DeleteSPFromNet(spDelete);

						spbag.RemoveSharedProperty(spDelete);
					}

					spDelete = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "PlantVdmLastCalibrationCheckAt", theChannel.ChannelType));

					if (spDelete != null)
					{
						cfac.DeleteSPFromNet(spDelete);

						spbag.RemoveSharedProperty(spDelete);
					}

					spDelete = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "PlantVdmLastWaterSource", theChannel.ChannelType));

					if (spDelete != null)
					{
						cfac.DeleteSPFromNet(spDelete);

						spbag.RemoveSharedProperty(spDelete);
					}

					spDelete = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "PlantVdmLightAdvice", theChannel.ChannelType));

					if (spDelete != null)
					{
						cfac.DeleteSPFromNet(spDelete);

						spbag.RemoveSharedProperty(spDelete);
					}

					spDelete = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "PlantVdmLightAnalysingUntil", theChannel.ChannelType));

					if (spDelete != null)
					{
						cfac.DeleteSPFromNet(spDelete);

						spbag.RemoveSharedProperty(spDelete);
					}

					spDelete = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "PlantVdmLightHint", theChannel.ChannelType));

					if (spDelete != null)
					{
						cfac.DeleteSPFromNet(spDelete);

						spbag.RemoveSharedProperty(spDelete);
					}

					spDelete = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "PlantVdmLightInstruction", theChannel.ChannelType));

					if (spDelete != null)
					{
						cfac.DeleteSPFromNet(spDelete);

						spbag.RemoveSharedProperty(spDelete);
					}

					spDelete = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "PlantVdmLightLevel", theChannel.ChannelType));

					if (spDelete != null)
					{
						cfac.DeleteSPFromNet(spDelete);

						spbag.RemoveSharedProperty(spDelete);
					}

					spDelete = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "PlantVdmLightPending", theChannel.ChannelType));

					if (spDelete != null)
					{
						cfac.DeleteSPFromNet(spDelete);

						spbag.RemoveSharedProperty(spDelete);
					}

					spDelete = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "PlantVdmMistInstruction", theChannel.ChannelType));

					if (spDelete != null)
					{
						cfac.DeleteSPFromNet(spDelete);

						spbag.RemoveSharedProperty(spDelete);
					}

					spDelete = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "PlantVdmMistLevel", theChannel.ChannelType));

					if (spDelete != null)
					{
						cfac.DeleteSPFromNet(spDelete);

						spbag.RemoveSharedProperty(spDelete);
					}

					spDelete = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "PlantVdmMistPending", theChannel.ChannelType));

					if (spDelete != null)
					{
						cfac.DeleteSPFromNet(spDelete);

						spbag.RemoveSharedProperty(spDelete);
					}

					spDelete = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "PlantVdmNextCalibrationCheckAt", theChannel.ChannelType));

					if (spDelete != null)
					{
						cfac.DeleteSPFromNet(spDelete);

						spbag.RemoveSharedProperty(spDelete);
					}

					spDelete = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "PlantVdmPreCalibrated", theChannel.ChannelType));

					if (spDelete != null)
					{
						cfac.DeleteSPFromNet(spDelete);

						spbag.RemoveSharedProperty(spDelete);
					}

					spDelete = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "PlantVdmTemperatureAdvice", theChannel.ChannelType));

					if (spDelete != null)
					{
						cfac.DeleteSPFromNet(spDelete);

						spbag.RemoveSharedProperty(spDelete);
					}

					spDelete = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "PlantVdmTemperatureAnalysingUntil", theChannel.ChannelType));

					if (spDelete != null)
					{
						cfac.DeleteSPFromNet(spDelete);

						spbag.RemoveSharedProperty(spDelete);
					}

					spDelete = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "PlantVdmTemperatureHint", theChannel.ChannelType));

					if (spDelete != null)
					{
						cfac.DeleteSPFromNet(spDelete);

						spbag.RemoveSharedProperty(spDelete);
					}

					spDelete = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "PlantVdmTemperatureInstruction", theChannel.ChannelType));

					if (spDelete != null)
					{
						cfac.DeleteSPFromNet(spDelete);

						spbag.RemoveSharedProperty(spDelete);
					}

					spDelete = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "PlantVdmTemperatureLevel", theChannel.ChannelType));

					if (spDelete != null)
					{
						cfac.DeleteSPFromNet(spDelete);

						spbag.RemoveSharedProperty(spDelete);
					}

					spDelete = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "PlantVdmTemperaturePending", theChannel.ChannelType));

					if (spDelete != null)
					{
						cfac.DeleteSPFromNet(spDelete);

						spbag.RemoveSharedProperty(spDelete);
					}

					spDelete = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "PlantVdmWateranalysingUntil", theChannel.ChannelType));

					if (spDelete != null)
					{
						cfac.DeleteSPFromNet(spDelete);

						spbag.RemoveSharedProperty(spDelete);
					}

					spDelete = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "PlantVdmWaterCycle", theChannel.ChannelType));

					if (spDelete != null)
					{
						cfac.DeleteSPFromNet(spDelete);

						spbag.RemoveSharedProperty(spDelete);
					}

					spDelete = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "PlantVdmWaterInstruction", theChannel.ChannelType));

					if (spDelete != null)
					{
						cfac.DeleteSPFromNet(spDelete);

						spbag.RemoveSharedProperty(spDelete);
					}

					spDelete = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "PlantVdmWaterLevel", theChannel.ChannelType));

					if (spDelete != null)
					{
						cfac.DeleteSPFromNet(spDelete);

						spbag.RemoveSharedProperty(spDelete);
					}

					spDelete = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "PlantVdmWaterPending", theChannel.ChannelType));

					if (spDelete != null)
					{
						cfac.DeleteSPFromNet(spDelete);

						spbag.RemoveSharedProperty(spDelete);
					}

					spDelete = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "PlantWcdCalibrationCheckedAt", theChannel.ChannelType));

					if (spDelete != null)
					{
						cfac.DeleteSPFromNet(spDelete);

						spbag.RemoveSharedProperty(spDelete);
					}

					spDelete = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "PlantWcdCalibrationEndedAt", theChannel.ChannelType));

					if (spDelete != null)
					{
						cfac.DeleteSPFromNet(spDelete);

						spbag.RemoveSharedProperty(spDelete);
					}

					spDelete = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "PlantWcdCalibrationStartedAt", theChannel.ChannelType));

					if (spDelete != null)
					{
						cfac.DeleteSPFromNet(spDelete);

						spbag.RemoveSharedProperty(spDelete);
					}

					// The Task keys begin here. They were created with receiveHandlerTask
					// attached, so removing them from the bag is the only step that detaches them
					// from that delegate in this code.
					spDelete = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "TaskCalIsDry", theChannel.ChannelType));

					if (spDelete != null)
					{
						cfac.DeleteSPFromNet(spDelete);

						spbag.RemoveSharedProperty(spDelete);
					}

					spDelete = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "TaskCalIsNotDry", theChannel.ChannelType));

					if (spDelete != null)
					{
						cfac.DeleteSPFromNet(spDelete);

						spbag.RemoveSharedProperty(spDelete);
					}

					spDelete = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "TaskCalRestarted", theChannel.ChannelType));

					if (spDelete != null)
					{
						cfac.DeleteSPFromNet(spDelete);

						spbag.RemoveSharedProperty(spDelete);
					}

					spDelete = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "TaskCalWatered", theChannel.ChannelType));

					if (spDelete != null)
					{
						cfac.DeleteSPFromNet(spDelete);

						spbag.RemoveSharedProperty(spDelete);
					}

					spDelete = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "TaskFertilizeChanged", theChannel.ChannelType));

					if (spDelete != null)
					{
						cfac.DeleteSPFromNet(spDelete);

						spbag.RemoveSharedProperty(spDelete);
					}

					spDelete = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "TaskFertilizePerformed", theChannel.ChannelType));

					if (spDelete != null)
					{
						cfac.DeleteSPFromNet(spDelete);

						spbag.RemoveSharedProperty(spDelete);
					}

					spDelete = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "TaskFertilizeSkipped", theChannel.ChannelType));

					if (spDelete != null)
					{
						cfac.DeleteSPFromNet(spDelete);

						spbag.RemoveSharedProperty(spDelete);
					}

					spDelete = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "TaskPutIntoLight", theChannel.ChannelType));

					if (spDelete != null)
					{
						cfac.DeleteSPFromNet(spDelete);

						spbag.RemoveSharedProperty(spDelete);
					}

					spDelete = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "TaskPutIntoShade", theChannel.ChannelType));

					if (spDelete != null)
					{
						cfac.DeleteSPFromNet(spDelete);

						spbag.RemoveSharedProperty(spDelete);
					}

					spDelete = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "TaskMistChanged", theChannel.ChannelType));

					if (spDelete != null)
					{
						cfac.DeleteSPFromNet(spDelete);

						spbag.RemoveSharedProperty(spDelete);
					}

					spDelete = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "TaskMistPerformed", theChannel.ChannelType));

					if (spDelete != null)
					{
						cfac.DeleteSPFromNet(spDelete);

						spbag.RemoveSharedProperty(spDelete);
					}

					spDelete = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "TaskMistSkipped", theChannel.ChannelType));

					if (spDelete != null)
					{
						cfac.DeleteSPFromNet(spDelete);

						spbag.RemoveSharedProperty(spDelete);
					}

					spDelete = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "TaskCoolPlant", theChannel.ChannelType));

					if (spDelete != null)
					{
						cfac.DeleteSPFromNet(spDelete);

						spbag.RemoveSharedProperty(spDelete);
					}

					spDelete = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "TaskHeatPlant", theChannel.ChannelType));

					if (spDelete != null)
					{
						cfac.DeleteSPFromNet(spDelete);

						spbag.RemoveSharedProperty(spDelete);
					}

					spDelete = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "TaskWaterChanged", theChannel.ChannelType));

					if (spDelete != null)
					{
						cfac.DeleteSPFromNet(spDelete);

						spbag.RemoveSharedProperty(spDelete);
					}

					// TaskWaterPerformed is the 70th and last plant key, which matches the 70
					// points created for a plant channel further down.
					spDelete = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "TaskWaterPerformed", theChannel.ChannelType));

					if (spDelete != null)
					{
						cfac.DeleteSPFromNet(spDelete);

						spbag.RemoveSharedProperty(spDelete);
					}
				}
				// Runs for every removed candidate, including types that had no points deleted.
				// This ensures that the compare step called next no longer sees the candidate when
				// it enumerates oldList.
				oldList.RemoveCandidate(candidate);
			}

			// Runs after the removals, so renamed points cannot collide with the points of removed channels.
			CompareListsAndUpdateEqualSharedProperties(newList, oldList, NewCandidates, RemoveCandidates, spbag);
			
			
			// Creates the points of each candidate in NewCandidates. The keys and types listed
			// here must match the removal keys above and the rename keys in
			// CompareListsAndUpdateEqualSharedProperties, or later calls will fail to find these
			// points. No existence check is made before AddSharedProperty.
			foreach (ISharedPropertyCandidate candidate in NewCandidates)
			{
				// The same KoubachiChannel cast as in removal applies here; ChannelType selects
				// the block, and for devices ProductType also decides which extra points are
				// added.
				KoubachiChannel theChannel = (KoubachiChannel)candidate;


				// device
				if (theChannel.ChannelType == ChannelType.Device)
				{
					// Each data point passes a value Type and null where the task points pass an
					// input-type array and receiveHandlerTask. The remaining arguments are the
					// same literals (null, false, false) for every point in this method. Every
					// device gets these 14 points: DevId and DevProductType as string, the four
					// readings as double, the polling intervals and battery level as int, and the
					// timestamps as DateTime.
					spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "DevId", theChannel.ChannelType), typeof(string), null, null, null, false, false);

					spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "DevAssociatedSince", theChannel.ChannelType), typeof(DateTime), null, null, null, false, false);

					spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "DevLastTransmission", theChannel.ChannelType), typeof(DateTime), null, null, null, false, false);

					// DevLightPollingInterval and DevTemperaturePollingInterval are the only
					// int-typed device points apart from DevVirtualBatteryLevel.
					spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "DevLightPollingInterval", theChannel.ChannelType), typeof(int), null, null, null, false, false);

					spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "DevLightReadingTime", theChannel.ChannelType), typeof(DateTime), null, null, null, false, false);

					spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "DevLightSiValue", theChannel.ChannelType), typeof(double), null, null, null, false, false);

					spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "DevNextTransmission", theChannel.ChannelType), typeof(DateTime), null, null, null, false, false);

					spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "DevProductType", theChannel.ChannelType), typeof(string), null, null, null, false, false);

					spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "DevSoilmoistureReadingTime", theChannel.ChannelType), typeof(DateTime), null, null, null, false, false);

					spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "DevSoilmoistureSiValue", theChannel.ChannelType), typeof(double), null, null, null, false, false);

					// DevTemperatureSiValue is created before DevTemperaturePollingInterval, while
					// removal and the rename list use the opposite order. This does not matter,
					// because every lookup goes by name.
					spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "DevTemperatureSiValue", theChannel.ChannelType), typeof(double), null, null, null, false, false);

					spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "DevTemperaturePollingInterval", theChannel.ChannelType), typeof(int), null, null, null, false, false);

					spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "DevTemperatureReadingTime", theChannel.ChannelType), typeof(DateTime), null, null, null, false, false);

					spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "DevVirtualBatteryLevel", theChannel.ChannelType), typeof(int), null, null, null, false, false);

					// Adds product-specific points on top of the 14 base points. Worked counts: a
					// PlantSensor gets 14 + 2 + 2 = 18 points, a PlantPartner gets 14 + 2 = 16,
					// and any other product type gets 14.
					if (theChannel.ProductType == ProductType.PlantPartner || theChannel.ProductType == ProductType.PlantSensor)
					{
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "DevSoilTemperatureValue", theChannel.ChannelType), typeof(double), null, null, null, false, false);

						spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "DevSoilTemperatureReadingTime", theChannel.ChannelType), typeof(DateTime), null, null, null, false, false);

						// The IR pair is nested inside the soil-temperature test, so only a
						// PlantSensor reaches it; a PlantPartner stops at the soil-temperature
						// pair.
						if (theChannel.ProductType == ProductType.PlantSensor)
						{
							spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "DevIrValue", theChannel.ChannelType), typeof(double), null, null, null, false, false);

							spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "DevIrReadingTime", theChannel.ChannelType), typeof(DateTime), null, null, null, false, false);
						}
					}
				} 

					// plant
				else if (theChannel.ChannelType == ChannelType.Plant)
				{
					// Creates the 54 plant data points. Their types are DateTime for timestamps,
					// bool for flags and pending states, long for the id fields, double for levels
					// and the water cycle, int for PotColor and PotShape, and string for text.
					spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "PlantCreated", theChannel.ChannelType), typeof(DateTime), null, null, null, false, false);

					spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "PlantDeviceAssociated", theChannel.ChannelType), typeof(bool), null, null, null, false, false);

					// PlantFertilizerId, PlantId, PlantPlantTypeFamilyId and PlantUserId are the
					// four long-typed plant points.
					spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "PlantFertilizerId", theChannel.ChannelType), typeof(long), null, null, null, false, false);

					spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "PlantFertilizerType", theChannel.ChannelType), typeof(string), null, null, null, false, false);

					spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "PlantId", theChannel.ChannelType), typeof(long), null, null, null, false, false);

					spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "PlantLastFertilizerAt", theChannel.ChannelType), typeof(DateTime), null, null, null, false, false);

					spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "PlantLastMistAt", theChannel.ChannelType), typeof(DateTime), null, null, null, false, false);

					spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "PlantLastPhoto", theChannel.ChannelType), typeof(string), null, null, null, false, false);

					spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "PlantLastWaterAt", theChannel.ChannelType), typeof(DateTime), null, null, null, false, false);

					spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "PlantLocation", theChannel.ChannelType), typeof(string), null, null, null, false, false);

					spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "PlantName", theChannel.ChannelType), typeof(string), null, null, null, false, false);

					spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "PlantNextFertilizerAt", theChannel.ChannelType), typeof(DateTime), null, null, null, false, false);

					spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "PlantNextMistAt", theChannel.ChannelType), typeof(DateTime), null, null, null, false, false);

					spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "PlantNextWaterAt", theChannel.ChannelType), typeof(DateTime), null, null, null, false, false);

					spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "PlantNote", theChannel.ChannelType), typeof(string), null, null, null, false, false);

					spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "PlantPlantTypeFamilyId", theChannel.ChannelType), typeof(long), null, null, null, false, false);

					// PlantPotColor is an int point, while PlantPotColorHex is a separate string
					// point; both are created and removed independently.
					spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "PlantPotColor", theChannel.ChannelType), typeof(int), null, null, null, false, false);

					spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "PlantPotColorHex", theChannel.ChannelType), typeof(string), null, null, null, false, false);

					spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "PlantPotShape", theChannel.ChannelType), typeof(int), null, null, null, false, false);

					spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "PlantUpdatedAt", theChannel.ChannelType), typeof(DateTime), null, null, null, false, false);

					spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "PlantUserId", theChannel.ChannelType), typeof(long), null, null, null, false, false);

					// The three Vdm calibration flags are bool points. From here on, the Vdm
					// points follow the same pattern for each topic: instruction or hint as
					// string, level as double, pending as bool.
					spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "PlantVdmCalibrationCheckPending", theChannel.ChannelType), typeof(bool), null, null, null, false, false);

					spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "PlantVdmCalibrationInProgress", theChannel.ChannelType), typeof(bool), null, null, null, false, false);

					spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "PlantVdmCalibrationStartPending", theChannel.ChannelType), typeof(bool), null, null, null, false, false);

					spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "PlantVdmFertilizerInstruction", theChannel.ChannelType), typeof(string), null, null, null, false, false);

					spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "PlantVdmFertilizerLevel", theChannel.ChannelType), typeof(double), null, null, null, false, false);

					spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "PlantVdmFertilizerPending", theChannel.ChannelType), typeof(bool), null, null, null, false, false);

					spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "PlantVdmLastCalibrationCheckAt", theChannel.ChannelType), typeof(DateTime), null, null, null, false, false);

					spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "PlantVdmLastWaterSource", theChannel.ChannelType), typeof(string), null, null, null, false, false);

					spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "PlantVdmLightAdvice", theChannel.ChannelType), typeof(string), null, null, null, false, false);

					spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "PlantVdmLightAnalysingUntil", theChannel.ChannelType), typeof(DateTime), null, null, null, false, false);

					spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "PlantVdmLightHint", theChannel.ChannelType), typeof(string), null, null, null, false, false);

					spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "PlantVdmLightInstruction", theChannel.ChannelType), typeof(string), null, null, null, false, false);

					spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "PlantVdmLightLevel", theChannel.ChannelType), typeof(double), null, null, null, false, false);

					spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "PlantVdmLightPending", theChannel.ChannelType), typeof(bool), null, null, null, false, false);

					spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "PlantVdmMistInstruction", theChannel.ChannelType), typeof(string), null, null, null, false, false);

					spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "PlantVdmMistLevel", theChannel.ChannelType), typeof(double), null, null, null, false, false);

					spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "PlantVdmMistPending", theChannel.ChannelType), typeof(bool), null, null, null, false, false);

					spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "PlantVdmNextCalibrationCheckAt", theChannel.ChannelType), typeof(DateTime), null, null, null, false, false);

					spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "PlantVdmPreCalibrated", theChannel.ChannelType), typeof(bool), null, null, null, false, false);

					spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "PlantVdmTemperatureAdvice", theChannel.ChannelType), typeof(string), null, null, null, false, false);

					spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "PlantVdmTemperatureAnalysingUntil", theChannel.ChannelType), typeof(DateTime), null, null, null, false, false);

					spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "PlantVdmTemperatureHint", theChannel.ChannelType), typeof(string), null, null, null, false, false);

					spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "PlantVdmTemperatureInstruction", theChannel.ChannelType), typeof(string), null, null, null, false, false);

					spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "PlantVdmTemperatureLevel", theChannel.ChannelType), typeof(double), null, null, null, false, false);

					spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "PlantVdmTemperaturePending", theChannel.ChannelType), typeof(bool), null, null, null, false, false);

					spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "PlantVdmWateranalysingUntil", theChannel.ChannelType), typeof(DateTime), null, null, null, false, false);

					// PlantVdmWaterCycle is a double, unlike the other Vdm*Until and *At entries,
					// which are DateTime.
					spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "PlantVdmWaterCycle", theChannel.ChannelType), typeof(double), null, null, null, false, false);

					spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "PlantVdmWaterInstruction", theChannel.ChannelType), typeof(string), null, null, null, false, false);

					spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "PlantVdmWaterLevel", theChannel.ChannelType), typeof(double), null, null, null, false, false);

					spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "PlantVdmWaterPending", theChannel.ChannelType), typeof(bool), null, null, null, false, false);

					spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "PlantWcdCalibrationCheckedAt", theChannel.ChannelType), typeof(DateTime), null, null, null, false, false);

					spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "PlantWcdCalibrationEndedAt", theChannel.ChannelType), typeof(DateTime), null, null, null, false, false);

					spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "PlantWcdCalibrationStartedAt", theChannel.ChannelType), typeof(DateTime), null, null, null, false, false);

					// Starts the 16 task points. Each one passes null as its value Type, a
					// two-element type array {bool, DataPointBooleanValue}, and receiveHandlerTask
					// as its delegate. Every task point of every plant channel is registered with
					// the same delegate instance, so the handler has to tell points apart by the
					// property it receives.
					Type[] inputTypes = {typeof(bool), typeof(DataPointBooleanValue)};
					spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "TaskCalIsDry", theChannel.ChannelType), null, inputTypes, receiveHandlerTask, null, false, false);

					// Each task gets a fresh array rather than reusing inputTypes. This keeps
					// every AddSharedProperty call independent of any other array, even if the bag
					// holds on to the one it is given.
					Type[] inputTypes3 = {typeof(bool), typeof(DataPointBooleanValue)};
					spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "TaskCalIsNotDry", theChannel.ChannelType), null, inputTypes3, receiveHandlerTask, null, false, false);

					Type[] inputTypes5 = {typeof(bool), typeof(DataPointBooleanValue)};
					spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "TaskCalRestarted", theChannel.ChannelType), null, inputTypes5, receiveHandlerTask, null, false, false);

					Type[] inputTypes7 = {typeof(bool), typeof(DataPointBooleanValue)};
					spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "TaskCalWatered", theChannel.ChannelType), null, inputTypes7, receiveHandlerTask, null, false, false);

					Type[] inputTypes9 = {typeof(bool), typeof(DataPointBooleanValue)};
					spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "TaskFertilizeChanged", theChannel.ChannelType), null, inputTypes9, receiveHandlerTask, null, false, false);

					Type[] inputTypes11 = {typeof(bool), typeof(DataPointBooleanValue)};
					spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "TaskFertilizePerformed", theChannel.ChannelType), null, inputTypes11, receiveHandlerTask, null, false, false);

					Type[] inputTypes13 = {typeof(bool), typeof(DataPointBooleanValue)};
					spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "TaskFertilizeSkipped", theChannel.ChannelType), null, inputTypes13, receiveHandlerTask, null, false, false);

					Type[] inputTypes15 = {typeof(bool), typeof(DataPointBooleanValue)};
					spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "TaskPutIntoLight", theChannel.ChannelType), null, inputTypes15, receiveHandlerTask, null, false, false);

					Type[] inputTypes17 = {typeof(bool), typeof(DataPointBooleanValue)};
					spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "TaskPutIntoShade", theChannel.ChannelType), null, inputTypes17, receiveHandlerTask, null, false, false);

					Type[] inputTypes19 = {typeof(bool), typeof(DataPointBooleanValue)};
					spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "TaskMistChanged", theChannel.ChannelType), null, inputTypes19, receiveHandlerTask, null, false, false);

					Type[] inputTypes21 = {typeof(bool), typeof(DataPointBooleanValue)};
					spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "TaskMistPerformed", theChannel.ChannelType), null, inputTypes21, receiveHandlerTask, null, false, false);

					Type[] inputTypes23 = {typeof(bool), typeof(DataPointBooleanValue)};
					spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "TaskMistSkipped", theChannel.ChannelType), null, inputTypes23, receiveHandlerTask, null, false, false);

					Type[] inputTypes25 = {typeof(bool), typeof(DataPointBooleanValue)};
					spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "TaskCoolPlant", theChannel.ChannelType), null, inputTypes25, receiveHandlerTask, null, false, false);

					Type[] inputTypes27 = {typeof(bool), typeof(DataPointBooleanValue)};
					spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "TaskHeatPlant", theChannel.ChannelType), null, inputTypes27, receiveHandlerTask, null, false, false);

					Type[] inputTypes29 = {typeof(bool), typeof(DataPointBooleanValue)};
					spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "TaskWaterChanged", theChannel.ChannelType), null, inputTypes29, receiveHandlerTask, null, false, false);

					Type[] inputTypes31 = {typeof(bool), typeof(DataPointBooleanValue)};
					// After this call, a new plant channel owns exactly 70 points: 54 data points
					// and 16 task points.
					spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(theChannel.Name, "TaskWaterPerformed", theChannel.ChannelType), null, inputTypes31, receiveHandlerTask, null, false, false);
				}

				// Runs for each new candidate regardless of type, and only after its points exist.
				// The next Trim call will then find the channel in oldList and treat it as matched
				// instead of creating its points again.
				oldList.AddCandidate(candidate); // update the oldlist
			}
		}

		/// <summary>
		/// compares the old and the new list
		/// if a key is in the oldlist but not in the newlist, add the concrete ISharedPropertyCandidate to the RemoveCandidates list
		/// if a key is in the newlist but not in the oldlist, add the concrete ISharedPropertyCandidate to the NewCandidates list
		/// if a key is in both lists, update the concrete ISharedPropertyCandidates
		/// </summary>
		static private void CompareListsAndUpdateEqualSharedProperties(ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, ArrayList NewCandidates, ArrayList RemoveCandidates, ISharedPropertyBag spbag)
		{
			// Collects the renames that cannot be applied right away because the target name is
			// already taken in the bag. It is keyed by the current property name and handed to
			// SwapNames once, after every old candidate has been visited.
			Hashtable NamesToSwap = new Hashtable();

			// When called from Trim, oldList has already lost the removed candidates, so this walk
			// covers only the channels that were kept or that have no match for another reason.
			// The loop body never adds to or removes from oldList, which keeps the enumerator
			// valid.
			IEnumerator OldCandidates = oldList.GetSharedPropertyCandidateListEnumerator();
			IEnumerator NewCandidates2;

			while(OldCandidates.MoveNext())
			{
				ISharedPropertyCandidate oldcandidate = (ISharedPropertyCandidate) OldCandidates.Current;
				// Returns null when newList has no candidate matching oldcandidate. That case
				// leads to the else branch at the end of the loop.
				ISharedPropertyCandidate newcandidate = newList.GetCandidate(oldcandidate);

				if (newcandidate != null)
				{
					// update data
					// update each shared property name
					string oldName = oldcandidate.GetName();
					// Both names are read before CopyFrom. oldName therefore keeps the pre-update
					// name even if CopyFrom overwrites the name on oldcandidate.
					string newName = newcandidate.GetName();

					// These two lists are kept parallel: entry i of oldNameList and entry i of
					// newNameList name the same key for the old and the new channel name. The
					// rename loop depends on this pairing and on both lists having equal length.
					StringList oldNameList = new StringList();
					StringList newNameList = new StringList();

					// oldKoubachiCandidate is the same object as oldcandidate, so once CopyFrom
					// runs, its ChannelType and ProductType reflect whatever was copied from the
					// new candidate.
					KoubachiChannel oldKoubachiCandidate = (KoubachiChannel)oldcandidate;
					KoubachiChannel newKoubachiCandidate = (KoubachiChannel)newcandidate;

					// Updates the kept candidate in place from its match, so oldList holds current
					// data without removing and re-adding entries. This happens whether or not the
					// name changed.
					oldcandidate.CopyFrom(newcandidate);
					
					// When the channel name did not change, no point names change either. Both
					// lists stay empty and no rename is attempted.
					if (oldName != newName)
					{
						// The branch is chosen from the type read after CopyFrom. A channel whose
						// type is neither Device nor Plant leaves both lists empty, so its points
						// are not renamed.
						if (oldKoubachiCandidate.ChannelType == ChannelType.Device)
						{ // device

							// Builds the old device names in the same key order used for
							// newNameList below. The base list has 15 entries, with DevId
							// appearing twice at positions 1 and 2, followed by the
							// product-specific pairs.
							oldNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "DevAssociatedSince", oldKoubachiCandidate.ChannelType));
							oldNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "DevId", oldKoubachiCandidate.ChannelType));
							oldNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "DevId", oldKoubachiCandidate.ChannelType));
							oldNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "DevLastTransmission", oldKoubachiCandidate.ChannelType));
							oldNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "DevLightPollingInterval", oldKoubachiCandidate.ChannelType));
							oldNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "DevLightReadingTime", oldKoubachiCandidate.ChannelType));
							oldNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "DevLightSiValue", oldKoubachiCandidate.ChannelType));
							oldNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "DevNextTransmission", oldKoubachiCandidate.ChannelType));
							oldNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "DevProductType", oldKoubachiCandidate.ChannelType));
							oldNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "DevSoilmoistureReadingTime", oldKoubachiCandidate.ChannelType));
							oldNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "DevSoilmoistureSiValue", oldKoubachiCandidate.ChannelType));
							oldNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "DevTemperaturePollingInterval", oldKoubachiCandidate.ChannelType));
							oldNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "DevTemperatureReadingTime", oldKoubachiCandidate.ChannelType));
							oldNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "DevTemperatureSiValue", oldKoubachiCandidate.ChannelType));
							oldNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "DevVirtualBatteryLevel", oldKoubachiCandidate.ChannelType));

							// Mirrors the old list entry for entry, using newName with the same
							// keys. If this order were changed, the index pairing would rename a
							// point to another key's name.
							newNameList.Add(HelperFunctions.GetSpNameFromChannelName(newName, "DevAssociatedSince", newKoubachiCandidate.ChannelType));
							newNameList.Add(HelperFunctions.GetSpNameFromChannelName(newName, "DevId", newKoubachiCandidate.ChannelType));
							newNameList.Add(HelperFunctions.GetSpNameFromChannelName(newName, "DevId", newKoubachiCandidate.ChannelType));
							newNameList.Add(HelperFunctions.GetSpNameFromChannelName(newName, "DevLastTransmission", newKoubachiCandidate.ChannelType));
							newNameList.Add(HelperFunctions.GetSpNameFromChannelName(newName, "DevLightPollingInterval", newKoubachiCandidate.ChannelType));
							newNameList.Add(HelperFunctions.GetSpNameFromChannelName(newName, "DevLightReadingTime", newKoubachiCandidate.ChannelType));
							newNameList.Add(HelperFunctions.GetSpNameFromChannelName(newName, "DevLightSiValue", newKoubachiCandidate.ChannelType));
							newNameList.Add(HelperFunctions.GetSpNameFromChannelName(newName, "DevNextTransmission", newKoubachiCandidate.ChannelType));
							newNameList.Add(HelperFunctions.GetSpNameFromChannelName(newName, "DevProductType", newKoubachiCandidate.ChannelType));
							newNameList.Add(HelperFunctions.GetSpNameFromChannelName(newName, "DevSoilmoistureReadingTime", newKoubachiCandidate.ChannelType));
							newNameList.Add(HelperFunctions.GetSpNameFromChannelName(newName, "DevSoilmoistureSiValue", newKoubachiCandidate.ChannelType));
							newNameList.Add(HelperFunctions.GetSpNameFromChannelName(newName, "DevTemperaturePollingInterval", newKoubachiCandidate.ChannelType));
							newNameList.Add(HelperFunctions.GetSpNameFromChannelName(newName, "DevTemperatureReadingTime", newKoubachiCandidate.ChannelType));
							newNameList.Add(HelperFunctions.GetSpNameFromChannelName(newName, "DevTemperatureSiValue", newKoubachiCandidate.ChannelType));
							newNameList.Add(HelperFunctions.GetSpNameFromChannelName(newName, "DevVirtualBatteryLevel", newKoubachiCandidate.ChannelType));

							// The product test is read once from oldKoubachiCandidate and then
							// feeds both lists, so the lists grow together and stay the same
							// length. Worked counts for each list: PlantSensor gives 15 + 2 + 2 =
							// 19 entries, PlantPartner gives 17, and any other device gives 15.
							if (oldKoubachiCandidate.ProductType == ProductType.PlantPartner || oldKoubachiCandidate.ProductType == ProductType.PlantSensor)
							{
								oldNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "DevSoilTemperatureValue", oldKoubachiCandidate.ChannelType));
								oldNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "DevSoilTemperatureReadingTime", oldKoubachiCandidate.ChannelType));

								newNameList.Add(HelperFunctions.GetSpNameFromChannelName(newName, "DevSoilTemperatureValue", newKoubachiCandidate.ChannelType));
								newNameList.Add(HelperFunctions.GetSpNameFromChannelName(newName, "DevSoilTemperatureReadingTime", newKoubachiCandidate.ChannelType));

								if (oldKoubachiCandidate.ProductType == ProductType.PlantSensor)
								{
									oldNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "DevIrValue", oldKoubachiCandidate.ChannelType));
									oldNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "DevIrReadingTime", oldKoubachiCandidate.ChannelType));

									newNameList.Add(HelperFunctions.GetSpNameFromChannelName(newName, "DevIrValue", newKoubachiCandidate.ChannelType));
									newNameList.Add(HelperFunctions.GetSpNameFromChannelName(newName, "DevIrReadingTime", newKoubachiCandidate.ChannelType));
								}
							}
						} 

						else if (oldKoubachiCandidate.ChannelType == ChannelType.Plant)
						{ // plant
							// Plant channels list all 70 keys, task points included, so renaming a
							// plant also renames the task points that receiveHandlerTask is
							// attached to.
							oldNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "PlantCreated", oldKoubachiCandidate.ChannelType));
							oldNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "PlantDeviceAssociated", oldKoubachiCandidate.ChannelType));
							oldNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "PlantFertilizerId", oldKoubachiCandidate.ChannelType));
							oldNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "PlantFertilizerType", oldKoubachiCandidate.ChannelType));
							oldNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "PlantId", oldKoubachiCandidate.ChannelType));
							oldNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "PlantLastFertilizerAt", oldKoubachiCandidate.ChannelType));
							oldNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "PlantLastMistAt", oldKoubachiCandidate.ChannelType));
							oldNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "PlantLastPhoto", oldKoubachiCandidate.ChannelType));
							oldNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "PlantLastWaterAt", oldKoubachiCandidate.ChannelType));
							oldNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "PlantLocation", oldKoubachiCandidate.ChannelType));
							oldNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "PlantName", oldKoubachiCandidate.ChannelType));
							oldNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "PlantNextFertilizerAt", oldKoubachiCandidate.ChannelType));
							oldNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "PlantNextMistAt", oldKoubachiCandidate.ChannelType));
							oldNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "PlantNextWaterAt", oldKoubachiCandidate.ChannelType));
							oldNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "PlantNote", oldKoubachiCandidate.ChannelType));
							oldNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "PlantPlantTypeFamilyId", oldKoubachiCandidate.ChannelType));
							oldNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "PlantPotColor", oldKoubachiCandidate.ChannelType));
							oldNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "PlantPotColorHex", oldKoubachiCandidate.ChannelType));
							oldNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "PlantPotShape", oldKoubachiCandidate.ChannelType));
							oldNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "PlantUpdatedAt", oldKoubachiCandidate.ChannelType));
							oldNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "PlantUserId", oldKoubachiCandidate.ChannelType));
							oldNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "PlantVdmCalibrationCheckPending", oldKoubachiCandidate.ChannelType));
							oldNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "PlantVdmCalibrationInProgress", oldKoubachiCandidate.ChannelType));
							oldNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "PlantVdmCalibrationStartPending", oldKoubachiCandidate.ChannelType));
							oldNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "PlantVdmFertilizerInstruction", oldKoubachiCandidate.ChannelType));
							oldNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "PlantVdmFertilizerLevel", oldKoubachiCandidate.ChannelType));
							oldNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "PlantVdmFertilizerPending", oldKoubachiCandidate.ChannelType));
							oldNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "PlantVdmLastCalibrationCheckAt", oldKoubachiCandidate.ChannelType));
							oldNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "PlantVdmLastWaterSource", oldKoubachiCandidate.ChannelType));
							oldNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "PlantVdmLightAdvice", oldKoubachiCandidate.ChannelType));
							oldNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "PlantVdmLightAnalysingUntil", oldKoubachiCandidate.ChannelType));
							oldNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "PlantVdmLightHint", oldKoubachiCandidate.ChannelType));
							oldNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "PlantVdmLightInstruction", oldKoubachiCandidate.ChannelType));
							oldNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "PlantVdmLightLevel", oldKoubachiCandidate.ChannelType));
							oldNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "PlantVdmLightPending", oldKoubachiCandidate.ChannelType));
							oldNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "PlantVdmMistInstruction", oldKoubachiCandidate.ChannelType));
							oldNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "PlantVdmMistLevel", oldKoubachiCandidate.ChannelType));
							oldNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "PlantVdmMistPending", oldKoubachiCandidate.ChannelType));
							oldNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "PlantVdmNextCalibrationCheckAt", oldKoubachiCandidate.ChannelType));
							oldNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "PlantVdmPreCalibrated", oldKoubachiCandidate.ChannelType));
							oldNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "PlantVdmTemperatureAdvice", oldKoubachiCandidate.ChannelType));
							oldNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "PlantVdmTemperatureAnalysingUntil", oldKoubachiCandidate.ChannelType));
							oldNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "PlantVdmTemperatureHint", oldKoubachiCandidate.ChannelType));
							oldNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "PlantVdmTemperatureInstruction", oldKoubachiCandidate.ChannelType));
							oldNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "PlantVdmTemperatureLevel", oldKoubachiCandidate.ChannelType));
							oldNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "PlantVdmTemperaturePending", oldKoubachiCandidate.ChannelType));
							oldNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "PlantVdmWateranalysingUntil", oldKoubachiCandidate.ChannelType));
							oldNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "PlantVdmWaterCycle", oldKoubachiCandidate.ChannelType));
							oldNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "PlantVdmWaterInstruction", oldKoubachiCandidate.ChannelType));
							oldNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "PlantVdmWaterLevel", oldKoubachiCandidate.ChannelType));
							oldNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "PlantVdmWaterPending", oldKoubachiCandidate.ChannelType));
							oldNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "PlantWcdCalibrationCheckedAt", oldKoubachiCandidate.ChannelType));
							oldNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "PlantWcdCalibrationEndedAt", oldKoubachiCandidate.ChannelType));
							oldNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "PlantWcdCalibrationStartedAt", oldKoubachiCandidate.ChannelType));
							// The 16 Task keys follow the 54 data keys here in the same order as
							// in newNameList, which keeps index i aligned across both lists.
							oldNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "TaskCalIsDry", oldKoubachiCandidate.ChannelType));
							oldNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "TaskCalIsNotDry", oldKoubachiCandidate.ChannelType));
							oldNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "TaskCalRestarted", oldKoubachiCandidate.ChannelType));
							oldNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "TaskCalWatered", oldKoubachiCandidate.ChannelType));
							oldNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "TaskFertilizeChanged", oldKoubachiCandidate.ChannelType));
							oldNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "TaskFertilizePerformed", oldKoubachiCandidate.ChannelType));
							oldNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "TaskFertilizeSkipped", oldKoubachiCandidate.ChannelType));
							oldNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "TaskPutIntoLight", oldKoubachiCandidate.ChannelType));
							oldNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "TaskPutIntoShade", oldKoubachiCandidate.ChannelType));
							oldNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "TaskMistChanged", oldKoubachiCandidate.ChannelType));
							oldNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "TaskMistPerformed", oldKoubachiCandidate.ChannelType));
							oldNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "TaskMistSkipped", oldKoubachiCandidate.ChannelType));
							oldNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "TaskCoolPlant", oldKoubachiCandidate.ChannelType));
							oldNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "TaskHeatPlant", oldKoubachiCandidate.ChannelType));
							oldNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "TaskWaterChanged", oldKoubachiCandidate.ChannelType));
							oldNameList.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "TaskWaterPerformed", oldKoubachiCandidate.ChannelType));

							// Adds the same 70 keys for newName, in the same sequence as the old
							// list above.
							newNameList.Add(HelperFunctions.GetSpNameFromChannelName(newName, "PlantCreated", newKoubachiCandidate.ChannelType));
							newNameList.Add(HelperFunctions.GetSpNameFromChannelName(newName, "PlantDeviceAssociated", newKoubachiCandidate.ChannelType));
							newNameList.Add(HelperFunctions.GetSpNameFromChannelName(newName, "PlantFertilizerId", newKoubachiCandidate.ChannelType));
							newNameList.Add(HelperFunctions.GetSpNameFromChannelName(newName, "PlantFertilizerType", newKoubachiCandidate.ChannelType));
							newNameList.Add(HelperFunctions.GetSpNameFromChannelName(newName, "PlantId", newKoubachiCandidate.ChannelType));
							newNameList.Add(HelperFunctions.GetSpNameFromChannelName(newName, "PlantLastFertilizerAt", newKoubachiCandidate.ChannelType));
							newNameList.Add(HelperFunctions.GetSpNameFromChannelName(newName, "PlantLastMistAt", newKoubachiCandidate.ChannelType));
							newNameList.Add(HelperFunctions.GetSpNameFromChannelName(newName, "PlantLastPhoto", newKoubachiCandidate.ChannelType));
							newNameList.Add(HelperFunctions.GetSpNameFromChannelName(newName, "PlantLastWaterAt", newKoubachiCandidate.ChannelType));
							newNameList.Add(HelperFunctions.GetSpNameFromChannelName(newName, "PlantLocation", newKoubachiCandidate.ChannelType));
							newNameList.Add(HelperFunctions.GetSpNameFromChannelName(newName, "PlantName", newKoubachiCandidate.ChannelType));
							newNameList.Add(HelperFunctions.GetSpNameFromChannelName(newName, "PlantNextFertilizerAt", newKoubachiCandidate.ChannelType));
							newNameList.Add(HelperFunctions.GetSpNameFromChannelName(newName, "PlantNextMistAt", newKoubachiCandidate.ChannelType));
							newNameList.Add(HelperFunctions.GetSpNameFromChannelName(newName, "PlantNextWaterAt", newKoubachiCandidate.ChannelType));
							newNameList.Add(HelperFunctions.GetSpNameFromChannelName(newName, "PlantNote", newKoubachiCandidate.ChannelType));
							newNameList.Add(HelperFunctions.GetSpNameFromChannelName(newName, "PlantPlantTypeFamilyId", newKoubachiCandidate.ChannelType));
							newNameList.Add(HelperFunctions.GetSpNameFromChannelName(newName, "PlantPotColor", newKoubachiCandidate.ChannelType));
							newNameList.Add(HelperFunctions.GetSpNameFromChannelName(newName, "PlantPotColorHex", newKoubachiCandidate.ChannelType));
							newNameList.Add(HelperFunctions.GetSpNameFromChannelName(newName, "PlantPotShape", newKoubachiCandidate.ChannelType));
							newNameList.Add(HelperFunctions.GetSpNameFromChannelName(newName, "PlantUpdatedAt", newKoubachiCandidate.ChannelType));
							newNameList.Add(HelperFunctions.GetSpNameFromChannelName(newName, "PlantUserId", newKoubachiCandidate.ChannelType));
							newNameList.Add(HelperFunctions.GetSpNameFromChannelName(newName, "PlantVdmCalibrationCheckPending", newKoubachiCandidate.ChannelType));
							newNameList.Add(HelperFunctions.GetSpNameFromChannelName(newName, "PlantVdmCalibrationInProgress", newKoubachiCandidate.ChannelType));
							newNameList.Add(HelperFunctions.GetSpNameFromChannelName(newName, "PlantVdmCalibrationStartPending", newKoubachiCandidate.ChannelType));
							newNameList.Add(HelperFunctions.GetSpNameFromChannelName(newName, "PlantVdmFertilizerInstruction", newKoubachiCandidate.ChannelType));
							newNameList.Add(HelperFunctions.GetSpNameFromChannelName(newName, "PlantVdmFertilizerLevel", newKoubachiCandidate.ChannelType));
							newNameList.Add(HelperFunctions.GetSpNameFromChannelName(newName, "PlantVdmFertilizerPending", newKoubachiCandidate.ChannelType));
							newNameList.Add(HelperFunctions.GetSpNameFromChannelName(newName, "PlantVdmLastCalibrationCheckAt", newKoubachiCandidate.ChannelType));
							newNameList.Add(HelperFunctions.GetSpNameFromChannelName(newName, "PlantVdmLastWaterSource", newKoubachiCandidate.ChannelType));
							newNameList.Add(HelperFunctions.GetSpNameFromChannelName(newName, "PlantVdmLightAdvice", newKoubachiCandidate.ChannelType));
							newNameList.Add(HelperFunctions.GetSpNameFromChannelName(newName, "PlantVdmLightAnalysingUntil", newKoubachiCandidate.ChannelType));
							newNameList.Add(HelperFunctions.GetSpNameFromChannelName(newName, "PlantVdmLightHint", newKoubachiCandidate.ChannelType));
							newNameList.Add(HelperFunctions.GetSpNameFromChannelName(newName, "PlantVdmLightInstruction", newKoubachiCandidate.ChannelType));
							newNameList.Add(HelperFunctions.GetSpNameFromChannelName(newName, "PlantVdmLightLevel", newKoubachiCandidate.ChannelType));
							newNameList.Add(HelperFunctions.GetSpNameFromChannelName(newName, "PlantVdmLightPending", newKoubachiCandidate.ChannelType));
							newNameList.Add(HelperFunctions.GetSpNameFromChannelName(newName, "PlantVdmMistInstruction", newKoubachiCandidate.ChannelType));
							newNameList.Add(HelperFunctions.GetSpNameFromChannelName(newName, "PlantVdmMistLevel", newKoubachiCandidate.ChannelType));
							newNameList.Add(HelperFunctions.GetSpNameFromChannelName(newName, "PlantVdmMistPending", newKoubachiCandidate.ChannelType));
							newNameList.Add(HelperFunctions.GetSpNameFromChannelName(newName, "PlantVdmNextCalibrationCheckAt", newKoubachiCandidate.ChannelType));
							newNameList.Add(HelperFunctions.GetSpNameFromChannelName(newName, "PlantVdmPreCalibrated", newKoubachiCandidate.ChannelType));
							newNameList.Add(HelperFunctions.GetSpNameFromChannelName(newName, "PlantVdmTemperatureAdvice", newKoubachiCandidate.ChannelType));
							newNameList.Add(HelperFunctions.GetSpNameFromChannelName(newName, "PlantVdmTemperatureAnalysingUntil", newKoubachiCandidate.ChannelType));
							newNameList.Add(HelperFunctions.GetSpNameFromChannelName(newName, "PlantVdmTemperatureHint", newKoubachiCandidate.ChannelType));
							newNameList.Add(HelperFunctions.GetSpNameFromChannelName(newName, "PlantVdmTemperatureInstruction", newKoubachiCandidate.ChannelType));
							newNameList.Add(HelperFunctions.GetSpNameFromChannelName(newName, "PlantVdmTemperatureLevel", newKoubachiCandidate.ChannelType));
							newNameList.Add(HelperFunctions.GetSpNameFromChannelName(newName, "PlantVdmTemperaturePending", newKoubachiCandidate.ChannelType));
							newNameList.Add(HelperFunctions.GetSpNameFromChannelName(newName, "PlantVdmWateranalysingUntil", newKoubachiCandidate.ChannelType));
							newNameList.Add(HelperFunctions.GetSpNameFromChannelName(newName, "PlantVdmWaterCycle", newKoubachiCandidate.ChannelType));
							newNameList.Add(HelperFunctions.GetSpNameFromChannelName(newName, "PlantVdmWaterInstruction", newKoubachiCandidate.ChannelType));
							newNameList.Add(HelperFunctions.GetSpNameFromChannelName(newName, "PlantVdmWaterLevel", newKoubachiCandidate.ChannelType));
							newNameList.Add(HelperFunctions.GetSpNameFromChannelName(newName, "PlantVdmWaterPending", newKoubachiCandidate.ChannelType));
							newNameList.Add(HelperFunctions.GetSpNameFromChannelName(newName, "PlantWcdCalibrationCheckedAt", newKoubachiCandidate.ChannelType));
							newNameList.Add(HelperFunctions.GetSpNameFromChannelName(newName, "PlantWcdCalibrationEndedAt", newKoubachiCandidate.ChannelType));
							newNameList.Add(HelperFunctions.GetSpNameFromChannelName(newName, "PlantWcdCalibrationStartedAt", newKoubachiCandidate.ChannelType));
							newNameList.Add(HelperFunctions.GetSpNameFromChannelName(newName, "TaskCalIsDry", newKoubachiCandidate.ChannelType));
							newNameList.Add(HelperFunctions.GetSpNameFromChannelName(newName, "TaskCalIsNotDry", newKoubachiCandidate.ChannelType));
							newNameList.Add(HelperFunctions.GetSpNameFromChannelName(newName, "TaskCalRestarted", newKoubachiCandidate.ChannelType));
							newNameList.Add(HelperFunctions.GetSpNameFromChannelName(newName, "TaskCalWatered", newKoubachiCandidate.ChannelType));
							newNameList.Add(HelperFunctions.GetSpNameFromChannelName(newName, "TaskFertilizeChanged", newKoubachiCandidate.ChannelType));
							newNameList.Add(HelperFunctions.GetSpNameFromChannelName(newName, "TaskFertilizePerformed", newKoubachiCandidate.ChannelType));
							newNameList.Add(HelperFunctions.GetSpNameFromChannelName(newName, "TaskFertilizeSkipped", newKoubachiCandidate.ChannelType));
							newNameList.Add(HelperFunctions.GetSpNameFromChannelName(newName, "TaskPutIntoLight", newKoubachiCandidate.ChannelType));
							newNameList.Add(HelperFunctions.GetSpNameFromChannelName(newName, "TaskPutIntoShade", newKoubachiCandidate.ChannelType));
							newNameList.Add(HelperFunctions.GetSpNameFromChannelName(newName, "TaskMistChanged", newKoubachiCandidate.ChannelType));
							newNameList.Add(HelperFunctions.GetSpNameFromChannelName(newName, "TaskMistPerformed", newKoubachiCandidate.ChannelType));
							newNameList.Add(HelperFunctions.GetSpNameFromChannelName(newName, "TaskMistSkipped", newKoubachiCandidate.ChannelType));
							newNameList.Add(HelperFunctions.GetSpNameFromChannelName(newName, "TaskCoolPlant", newKoubachiCandidate.ChannelType));
							newNameList.Add(HelperFunctions.GetSpNameFromChannelName(newName, "TaskHeatPlant", newKoubachiCandidate.ChannelType));
							newNameList.Add(HelperFunctions.GetSpNameFromChannelName(newName, "TaskWaterChanged", newKoubachiCandidate.ChannelType));
							newNameList.Add(HelperFunctions.GetSpNameFromChannelName(newName, "TaskWaterPerformed", newKoubachiCandidate.ChannelType));
						}


						// Walks the paired lists by index. For example, renaming a plant channel
						// from A to B pairs the PlantName name built from A with the PlantName
						// name built from B, at the same index. The loop is bounded by
						// oldNameList.Count, which equals newNameList.Count because both are
						// filled under the same conditions.
						for (int i = 0; i<oldNameList.Count; i++)
						{
							// The string comparison is by value. A pair whose built names are
							// equal needs no rename, which can happen if the name builder maps
							// both channel names to the same result for that key.
							if (oldNameList[i]!=newNameList[i])
							{
								// find old shared property
								SharedProperty oldSharedProperty2 = spbag.GetSharedPropertyByInternalName(oldNameList[i]);

								// The old point is looked up by its current name in the bag. A
								// match yields the SPID and Name needed for either renaming it
								// directly or recording a swap.
								if (oldSharedProperty2!=null)
								{
									// change name of shared property
									if (spbag.ExistSharedProperty(newNameList[i]))
									{
										// The target name is already in use, typically by another
										// kept channel's point. For example, when channels A and B
										// exchange names, A's points cannot take B's names until
										// B's points have moved, so the rename is recorded as a
										// SwapCandidate holding the SPID, the current name and the
										// wanted name.
										SwapCandidate swc = SwapCandidate.Create(oldSharedProperty2.SPID, oldSharedProperty2.Name, newNameList[i]);
										// The Hashtable indexer adds the key or overwrites it, so
										// a second entry for the same current name replaces the
										// first instead of throwing.
										NamesToSwap[oldSharedProperty2.Name] = swc;
									}
									else
									{
										// The target name is free, so the point is renamed
										// immediately by SPID and current name. Later checks of
										// ExistSharedProperty in this same pass will see the new
										// name as taken.
										spbag.ChangeSharedPropertyName(oldSharedProperty2.SPID, oldSharedProperty2.Name, newNameList[i]);
									}
								}
								else
								{
									// Reached when a point expected for the old name is not in the
									// bag. For example, a device whose ProductType changed in
									// CopyFrom gets extra keys it never had. The warning carries
									// the missing name, and the loop continues with the next
									// index.
									SimpleTrace.Warning("Shared Property not found: "+oldNameList[i]);
								}
							}
						}
					}

				}
				else
				{
					// An old candidate with no match is appended to the same RemoveCandidates list
					// that Trim used. Trim's removal loop has already finished at this point, so
					// nothing in this call deletes the points of candidates appended here.
					RemoveCandidates.Add(oldcandidate);
				}
			}

			// Swap Names
			SharedPropertyCandidateUtils.SwapNames(spbag, NamesToSwap);
			
			// Runs after SwapNames, so every rename for kept channels has been applied before the
			// new candidates are collected. The creation in Trim therefore happens after all
			// renames.
			NewCandidates2 = newList.GetSharedPropertyCandidateListEnumerator();

			while(NewCandidates2.MoveNext())
			{
				ISharedPropertyCandidate candidate = (ISharedPropertyCandidate) NewCandidates2.Current;

				// Candidates that oldList still contains were matched and updated above. Only
				// those it lacks are queued, so a kept channel never has its points created a
				// second time.
				if (!oldList.Contains(candidate))
				{
					// Queued in newList's enumeration order. Trim creates points and adds
					// candidates to oldList in that same order.
					NewCandidates.Add(candidate);
				}
			}
		}
	}
}
