/*
 * Keeps a bag of shared properties (data points) in step with a changed list of Chirp devices,
 * with oldList serving as the state carried from one call to the next. Trim builds two profile
 * lookups, deletes the data points of devices missing from newList, then calls
 * CompareListsAndUpdateEqualSharedProperties for devices present in both lists, and finally
 * registers data points for devices found only in newList. The comparison adds or removes field
 * data points when a device's profile ids change, copies the new device data into the old
 * candidate, and renames every data point when the device name changes. Renames onto a name still
 * in use are collected and handed to SwapNames in one batch. RemoveSp is the one delete path and
 * logs problems instead of throwing. Each data point name comes from HelperFunctions, built from
 * the device plus a suffix key, or from the device, a profile and a field name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Sydefen.ComponentProvider.Components.Base;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions.Chirp;
using Sydefen.Definitions.SharedPropertyCandidate;
namespace Sydefen.ComponentProvider.Components.Chirp
{
	/// <summary>
	/// Stateless and static; every call works only on the lists, bag and facade it is given, so
	/// several device lists can be trimmed with separate bags.
	/// </summary>
	public class ChirpDevicesSharedPropertyCandidateListTrimmer
	{
		/// <summary>
		/// Order of steps: remove the data points of vanished devices; compare and update existing
		/// devices, including renames and swaps; add data points for new devices. The old list then
		/// matches the new one.
		/// </summary>
		public static void Trim(GetComponentIDDelegate delcompid
			, ISharedPropertyBag spbag
			, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate fieldValueReciveHandler
			, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate loraPortReceivedHandler
			, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate rawReceivedHandler
			, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate jsonReceivedHandler
			, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate triggerFieldsHandler
			, ISharedPropertyCandidateList newList
			, ISharedPropertyCandidateList oldList
			, Sydefen.Definitions.Common.DeviceProfileList deviceProfiles
			, IComponentCommunicationFacade cfac)
		{
			// Filled by the comparison with candidates that are in newList but not in oldList;
			// read only after that call returns.
			List<ISharedPropertyCandidate> NewCandidates = new List<ISharedPropertyCandidate>();
			// Holds the removed candidates from GetRemovedCandidates; the comparison also appends
			// unmatched old candidates to it, but the removal loop has already run by then.
			List<ISharedPropertyCandidate> RemoveCandidates = new List<ISharedPropertyCandidate>();

			// Lookup keyed by the integer id, passed to
			// DeviceProfiles_GetAllSpNamesForProfileChannel to expand a profile's channel names.
			var profilesById = Sydefen.Definitions.Common.CommonHelperFunctions.DeviceProfiles_GetProflesById(deviceProfiles);
			// Lookup keyed by the string ProfileId, the key that device.ProfileIds holds; a
			// ProfileId with no entry here yields no field data points.
			var profilesByProfileId = Sydefen.Definitions.Common.CommonHelperFunctions.DeviceProfiles_GetProflesByProfileId(deviceProfiles);

			// Devices gone from the new list lose their data points first, before a kept device can take over their names.
			RemoveCandidates.AddRange(Sydefen.Component.Definitions.SharedPropertyCandidateUtils.GetRemovedCandidates(newList, oldList));

			// Each removed candidate is cast to ChirpDevice, so every candidate in these lists
			// must be a ChirpDevice.
			foreach (ChirpDevice device in RemoveCandidates)
			{
				// The 36 fixed data points that every device has are removed first, one name per
				// suffix key. The names must match those created in the add loop further down, or
				// RemoveSp only logs that it found nothing.
				RemoveSp(device, spbag, cfac, HelperFunctions.GetSpNameFromDeviceName(device, "SpNameSuffixDeviceInfoEuid"));
				RemoveSp(device, spbag, cfac, HelperFunctions.GetSpNameFromDeviceName(device, "SpNameSuffixDeviceInfoApplication"));
				RemoveSp(device, spbag, cfac, HelperFunctions.GetSpNameFromDeviceName(device, "SpNameSuffixDeviceInfoOrganization"));
				RemoveSp(device, spbag, cfac, HelperFunctions.GetSpNameFromDeviceName(device, "SpNameSuffixDeviceInfoName"));
				RemoveSp(device, spbag, cfac, HelperFunctions.GetSpNameFromDeviceName(device, "SpNameSuffixDeviceInfoDescription"));
				RemoveSp(device, spbag, cfac, HelperFunctions.GetSpNameFromDeviceName(device, "SpNameSuffixDeviceInfoBatteryState"));
				RemoveSp(device, spbag, cfac, HelperFunctions.GetSpNameFromDeviceName(device, "SpNameSuffixDeviceInfoBatteryLevel"));
				RemoveSp(device, spbag, cfac, HelperFunctions.GetSpNameFromDeviceName(device, "SpNameSuffixDeviceInfoBatteryLevelAvailable"));
				RemoveSp(device, spbag, cfac, HelperFunctions.GetSpNameFromDeviceName(device, "SpNameSuffixDeviceInfoExternalPowerSource"));
				RemoveSp(device, spbag, cfac, HelperFunctions.GetSpNameFromDeviceName(device, "SpNameSuffixDeviceInfoLastSeenAt"));
				RemoveSp(device, spbag, cfac, HelperFunctions.GetSpNameFromDeviceName(device, "SpNameSuffixDeviceInfoLastSeenAgo"));
				RemoveSp(device, spbag, cfac, HelperFunctions.GetSpNameFromDeviceName(device, "SpNameSuffixDeviceInfoDeviceStateMargin"));
				RemoveSp(device, spbag, cfac, HelperFunctions.GetSpNameFromDeviceName(device, "SpNameSuffixRxInfoNumberOfGateways"));
				RemoveSp(device, spbag, cfac, HelperFunctions.GetSpNameFromDeviceName(device, "SpNameSuffixRxInfoGatewayIdList"));
				RemoveSp(device, spbag, cfac, HelperFunctions.GetSpNameFromDeviceName(device, "SpNameSuffixRxInfoGatewayNameList"));
				RemoveSp(device, spbag, cfac, HelperFunctions.GetSpNameFromDeviceName(device, "SpNameSuffixRxInfoGatewayRssiList"));
				RemoveSp(device, spbag, cfac, HelperFunctions.GetSpNameFromDeviceName(device, "SpNameSuffixRxInfoGatewaySnrList"));
				RemoveSp(device, spbag, cfac, HelperFunctions.GetSpNameFromDeviceName(device, "SpNameSuffixRxInfoGatewayChannelList"));
				RemoveSp(device, spbag, cfac, HelperFunctions.GetSpNameFromDeviceName(device, "SpNameSuffixRxInfoBestGatewayId"));
				RemoveSp(device, spbag, cfac, HelperFunctions.GetSpNameFromDeviceName(device, "SpNameSuffixRxInfoBestGatewayName"));
				RemoveSp(device, spbag, cfac, HelperFunctions.GetSpNameFromDeviceName(device, "SpNameSuffixRxInfoBestGatewayRssi"));
				RemoveSp(device, spbag, cfac, HelperFunctions.GetSpNameFromDeviceName(device, "SpNameSuffixRxInfoBestGatewaySnr"));
				RemoveSp(device, spbag, cfac, HelperFunctions.GetSpNameFromDeviceName(device, "SpNameSuffixRxInfoBestGatewayChannel"));
				RemoveSp(device, spbag, cfac, HelperFunctions.GetSpNameFromDeviceName(device, "SpNameSuffixTxInfoFrequency"));
				RemoveSp(device, spbag, cfac, HelperFunctions.GetSpNameFromDeviceName(device, "SpNameSuffixTxInfoBandwidth"));
				RemoveSp(device, spbag, cfac, HelperFunctions.GetSpNameFromDeviceName(device, "SpNameSuffixTxInfoSpreadingFactor"));
				RemoveSp(device, spbag, cfac, HelperFunctions.GetSpNameFromDeviceName(device, "SpNameSuffixTxInfoCodeRate"));
				RemoveSp(device, spbag, cfac, HelperFunctions.GetSpNameFromDeviceName(device, "SpNameSuffixFrameCounter"));
				RemoveSp(device, spbag, cfac, HelperFunctions.GetSpNameFromDeviceName(device, "SpNameSuffixDataRate"));
				RemoveSp(device, spbag, cfac, HelperFunctions.GetSpNameFromDeviceName(device, "SpNameSuffixPort"));
				RemoveSp(device, spbag, cfac, HelperFunctions.GetSpNameFromDeviceName(device, "SpNameSuffixDataRaw"));
				RemoveSp(device, spbag, cfac, HelperFunctions.GetSpNameFromDeviceName(device, "SpNameSuffixDataJson"));
				RemoveSp(device, spbag, cfac, HelperFunctions.GetSpNameFromDeviceName(device, "SpNameSuffixWholeMessage"));
				RemoveSp(device, spbag, cfac, HelperFunctions.GetSpNameFromDeviceName(device, "SpNameSuffixSetDownlinkPort"));
				RemoveSp(device, spbag, cfac, HelperFunctions.GetSpNameFromDeviceName(device, "SpNameSuffixDataRawDownlink"));
				RemoveSp(device, spbag, cfac, HelperFunctions.GetSpNameFromDeviceName(device, "SpNameSuffixDataJsonDownlink"));
				// All profiles are scanned, and only those whose ProfileId appears in the device's
				// ProfileIds produce names. Example: a device with ProfileIds ["p1"], where p1 has
				// ParentId -1, is not a container and has 2 channel names, loses 36 + 3 + 2 = 41
				// data points.
				foreach (Sydefen.Definitions.Common.DeviceProfile deviceProfile in deviceProfiles.Values)
				{
					if (device.ProfileIds.Contains(deviceProfile.ProfileId))
					{
						// A ParentId of -1 marks a top-level profile; only such profiles carry the
						// three per-device downlink data points (trigger, current JSON, last sent
						// JSON).
						if (deviceProfile.ParentId == -1)
						{
							RemoveSp(device, spbag, cfac
															, HelperFunctions.GetSpNameFromDeviceField(device, deviceProfile, "SpNameSuffixTriggerFieldsDownlink"));
							RemoveSp(device, spbag, cfac
															, HelperFunctions.GetSpNameFromDeviceField(device, deviceProfile, "SpNameSuffixFieldsDownlinkCurrentJson"));
							RemoveSp(device, spbag, cfac
															, HelperFunctions.GetSpNameFromDeviceField(device, deviceProfile, "SpNameSuffixFieldsDownlinkLastSentJson"));
						}
						// Container profiles have no field data points of their own, so only
						// non-container profiles expand to channel names.
						if (!deviceProfile.IsContainer)
						{
							List<string> spnames
								= Sydefen.Definitions.Common.CommonHelperFunctions.DeviceProfiles_GetAllSpNamesForProfileChannel(deviceProfile, profilesById, null);

							// The names are built from the profile stored under this ProfileId,
							// while the list of channel names comes from deviceProfile itself; if
							// several profiles share a ProfileId, the dictionary holds only one of
							// them.
							Sydefen.Definitions.Common.DeviceProfile profile = profilesByProfileId.ContainsKey(deviceProfile.ProfileId) ? profilesByProfileId[deviceProfile.ProfileId] : null;
							if (profile != null)
							{
								foreach (string spname in spnames)
								{
									RemoveSp(device, spbag, cfac
															, HelperFunctions.GetSpNameFromDeviceField(device, profile, spname));
								}
							}
						}
					}
				}

				// The candidate leaves oldList only after its data points are gone, so oldList
				// never lists a device whose points were already deleted.
				oldList.RemoveCandidate(device);
			}

			// Runs after the removals, so renamed data points cannot collide with the data points of removed devices.
			CompareListsAndUpdateEqualSharedProperties(newList
				, oldList
				, NewCandidates
				, RemoveCandidates
				, spbag
				, cfac
				, delcompid
				, fieldValueReciveHandler
				, triggerFieldsHandler
				, deviceProfiles
				, profilesById
				, profilesByProfileId);

			// New devices are registered here, after removals and renames, so their names do not
			// clash with names that are being freed or moved.
			foreach (ISharedPropertyCandidate isp in NewCandidates)
			{
				// The cast requires every new candidate to be a ChirpDevice; any other candidate
				// type throws here.
				ChirpDevice chirpdevice = (ChirpDevice)isp;
				// Uplink values get only a sending type; the list mirrors the 36 suffix keys
				// removed above, and the types (string, int, bool, DateTime, uint, byte[])
				// describe each value as it is published.
				spbag.AddSharedProperty(delcompid
																, HelperFunctions.GetSpNameFromDeviceName(chirpdevice, "SpNameSuffixDeviceInfoEuid")
																, typeof(string));
				spbag.AddSharedProperty(delcompid
																, HelperFunctions.GetSpNameFromDeviceName(chirpdevice, "SpNameSuffixDeviceInfoApplication")
																, typeof(string));
				spbag.AddSharedProperty(delcompid
																, HelperFunctions.GetSpNameFromDeviceName(chirpdevice, "SpNameSuffixDeviceInfoOrganization")
																, typeof(string));
				spbag.AddSharedProperty(delcompid
																, HelperFunctions.GetSpNameFromDeviceName(chirpdevice, "SpNameSuffixDeviceInfoName")
																, typeof(string));
				spbag.AddSharedProperty(delcompid
																, HelperFunctions.GetSpNameFromDeviceName(chirpdevice, "SpNameSuffixDeviceInfoDescription")
																, typeof(string));
				spbag.AddSharedProperty(delcompid
																, HelperFunctions.GetSpNameFromDeviceName(chirpdevice, "SpNameSuffixDeviceInfoBatteryState")
																, typeof(int));
				spbag.AddSharedProperty(delcompid
																, HelperFunctions.GetSpNameFromDeviceName(chirpdevice, "SpNameSuffixDeviceInfoBatteryLevel")
																, typeof(int));
				spbag.AddSharedProperty(delcompid
																, HelperFunctions.GetSpNameFromDeviceName(chirpdevice, "SpNameSuffixDeviceInfoBatteryLevelAvailable")
																, typeof(bool));
				spbag.AddSharedProperty(delcompid
																, HelperFunctions.GetSpNameFromDeviceName(chirpdevice, "SpNameSuffixDeviceInfoExternalPowerSource")
																, typeof(bool));
				spbag.AddSharedProperty(delcompid
																, HelperFunctions.GetSpNameFromDeviceName(chirpdevice, "SpNameSuffixDeviceInfoLastSeenAt")
																, typeof(DateTime));
				spbag.AddSharedProperty(delcompid
																, HelperFunctions.GetSpNameFromDeviceName(chirpdevice, "SpNameSuffixDeviceInfoLastSeenAgo")
																, typeof(string));
				spbag.AddSharedProperty(delcompid
																, HelperFunctions.GetSpNameFromDeviceName(chirpdevice, "SpNameSuffixDeviceInfoDeviceStateMargin")
																, typeof(uint));
				spbag.AddSharedProperty(delcompid
																, HelperFunctions.GetSpNameFromDeviceName(chirpdevice, "SpNameSuffixRxInfoNumberOfGateways")
																, typeof(int));
				spbag.AddSharedProperty(delcompid
																, HelperFunctions.GetSpNameFromDeviceName(chirpdevice, "SpNameSuffixRxInfoGatewayIdList")
																, typeof(string));
				spbag.AddSharedProperty(delcompid
																, HelperFunctions.GetSpNameFromDeviceName(chirpdevice, "SpNameSuffixRxInfoGatewayNameList")
																, typeof(string));
				spbag.AddSharedProperty(delcompid
																, HelperFunctions.GetSpNameFromDeviceName(chirpdevice, "SpNameSuffixRxInfoGatewayRssiList")
																, typeof(string));
				spbag.AddSharedProperty(delcompid
																, HelperFunctions.GetSpNameFromDeviceName(chirpdevice, "SpNameSuffixRxInfoGatewaySnrList")
																, typeof(string));
				spbag.AddSharedProperty(delcompid
																, HelperFunctions.GetSpNameFromDeviceName(chirpdevice, "SpNameSuffixRxInfoGatewayChannelList")
																, typeof(string));
				spbag.AddSharedProperty(delcompid
																, HelperFunctions.GetSpNameFromDeviceName(chirpdevice, "SpNameSuffixRxInfoBestGatewayId")
																, typeof(string));
				spbag.AddSharedProperty(delcompid
																, HelperFunctions.GetSpNameFromDeviceName(chirpdevice, "SpNameSuffixRxInfoBestGatewayName")
																, typeof(string));
				spbag.AddSharedProperty(delcompid
																, HelperFunctions.GetSpNameFromDeviceName(chirpdevice, "SpNameSuffixRxInfoBestGatewayRssi")
																, typeof(int));
				spbag.AddSharedProperty(delcompid
																, HelperFunctions.GetSpNameFromDeviceName(chirpdevice, "SpNameSuffixRxInfoBestGatewaySnr")
																, typeof(int));
				spbag.AddSharedProperty(delcompid
																, HelperFunctions.GetSpNameFromDeviceName(chirpdevice, "SpNameSuffixRxInfoBestGatewayChannel")
																, typeof(int));
				spbag.AddSharedProperty(delcompid
																, HelperFunctions.GetSpNameFromDeviceName(chirpdevice, "SpNameSuffixTxInfoFrequency")
																, typeof(int));
				spbag.AddSharedProperty(delcompid
																, HelperFunctions.GetSpNameFromDeviceName(chirpdevice, "SpNameSuffixTxInfoBandwidth")
																, typeof(int));
				spbag.AddSharedProperty(delcompid
																, HelperFunctions.GetSpNameFromDeviceName(chirpdevice, "SpNameSuffixTxInfoSpreadingFactor")
																, typeof(int));
				spbag.AddSharedProperty(delcompid
																, HelperFunctions.GetSpNameFromDeviceName(chirpdevice, "SpNameSuffixTxInfoCodeRate")
																, typeof(string));
				spbag.AddSharedProperty(delcompid
																, HelperFunctions.GetSpNameFromDeviceName(chirpdevice, "SpNameSuffixFrameCounter")
																, typeof(int));
				spbag.AddSharedProperty(delcompid
																, HelperFunctions.GetSpNameFromDeviceName(chirpdevice, "SpNameSuffixDataRate")
																, typeof(int));
				spbag.AddSharedProperty(delcompid
																, HelperFunctions.GetSpNameFromDeviceName(chirpdevice, "SpNameSuffixPort")
																, typeof(int));
				spbag.AddSharedProperty(delcompid
																, HelperFunctions.GetSpNameFromDeviceName(chirpdevice, "SpNameSuffixDataRaw")
																, typeof(byte[]));
				spbag.AddSharedProperty(delcompid
																, HelperFunctions.GetSpNameFromDeviceName(chirpdevice, "SpNameSuffixDataJson")
																, typeof(string));
				spbag.AddSharedProperty(delcompid
																, HelperFunctions.GetSpNameFromDeviceName(chirpdevice, "SpNameSuffixWholeMessage")
																, typeof(string));
				// The three downlink data points pass null as the sending type and give a
				// receiving type together with a handler. Values that arrive from the
				// communication framework go to loraPortReceivedHandler, rawReceivedHandler or
				// jsonReceivedHandler respectively.
				spbag.AddSharedProperty(delcompid
																, HelperFunctions.GetSpNameFromDeviceName(chirpdevice, "SpNameSuffixSetDownlinkPort")
																, null
																, new Type[] { typeof(uint) }, loraPortReceivedHandler);
				spbag.AddSharedProperty(delcompid
																, HelperFunctions.GetSpNameFromDeviceName(chirpdevice, "SpNameSuffixDataRawDownlink")
																, null
																, new Type[] { typeof(Sydefen.Definitions.DataPoint.DataPointByteArrayValue) }, rawReceivedHandler);
				spbag.AddSharedProperty(delcompid
																, HelperFunctions.GetSpNameFromDeviceName(chirpdevice, "SpNameSuffixDataJsonDownlink")
																, null
																, new Type[] { typeof(string) }, jsonReceivedHandler);
				foreach (Sydefen.Definitions.Common.DeviceProfile deviceProfile in deviceProfiles.Values)
				{
					if (chirpdevice.ProfileIds.Contains(deviceProfile.ProfileId))
					{
						if (deviceProfile.ParentId == -1)
						{
							// The trigger point receives any object and routes it to
							// triggerFieldsHandler; the two JSON points that follow only send
							// strings.
							spbag.AddSharedProperty(delcompid
																			, HelperFunctions.GetSpNameFromDeviceField(chirpdevice, deviceProfile, "SpNameSuffixTriggerFieldsDownlink")
																			, null
																			, new Type[] { typeof(object) }, triggerFieldsHandler);
							spbag.AddSharedProperty(delcompid
																			, HelperFunctions.GetSpNameFromDeviceField(chirpdevice, deviceProfile, "SpNameSuffixFieldsDownlinkCurrentJson")
																			, typeof(string));
							spbag.AddSharedProperty(delcompid
																			, HelperFunctions.GetSpNameFromDeviceField(chirpdevice, deviceProfile, "SpNameSuffixFieldsDownlinkLastSentJson")
																			, typeof(string));
						}
						if (!deviceProfile.IsContainer)
						{
							List<string> spnames
								= Sydefen.Definitions.Common.CommonHelperFunctions.DeviceProfiles_GetAllSpNamesForProfileChannel(deviceProfile, profilesById, null);

							// The same ProfileId lookup as in the removal loop, so the names
							// created here match the names that RemoveSp will later look for.
							Sydefen.Definitions.Common.DeviceProfile profile = profilesByProfileId.ContainsKey(deviceProfile.ProfileId) ? profilesByProfileId[deviceProfile.ProfileId] : null;
							if (profile != null)
							{
								foreach (string spname in spnames)
								{
									// An exception from one field is swallowed and the loop goes
									// on with the next channel name, so a single bad field does
									// not stop the device from being registered.
									try
									{
										// Here field data points get the field value handler, as
										// in the profile-change path of the comparison.
										spbag.AddSharedProperty(delcompid
																			, HelperFunctions.GetSpNameFromDeviceField(chirpdevice, profile, spname)
																			, deviceProfile.GetTypeSending()
																			, deviceProfile.GetTypeReceiving(), fieldValueReciveHandler);
									}
									catch
									{
									}
								}
							}
						}
					}
				}
				// The candidate joins oldList only after its data points exist, which leaves
				// oldList equal to newList once Trim returns.
				oldList.AddCandidate(isp);
			}
		}

		/// <summary>
		/// The single delete path for one data point, addressed by its internal name. A name that
		/// is not in the bag is logged as an error, and any exception is logged with its message
		/// and not rethrown, so the callers' long lists of removals always run to the end.
		/// </summary>
		static void RemoveSp(ISharedPropertyCandidate candidate
													, ISharedPropertyBag spbag
													, IComponentCommunicationFacade cfac

													, string spName)
		{
			try
			{
				// The name is looked up at call time, so this must run before a kept device is
				// renamed to it, or it will find the wrong data point.
				Sydefen.Component.Definitions.Communication.SharedProperty sp = spbag.GetSharedPropertyByInternalName(spName);
				if(sp != null)
				{ 
					// Deleted from the network through the facade first, while the property is
					// still registered in the bag, and only then removed from the bag.
					cfac.DeleteSPFromNet(sp);
					spbag.RemoveSharedProperty(sp);
				}
				else
				{
					Sydefen.Definitions.SimpleTrace.Error("Chirp Trimmer - Remove Error for channel " + candidate.GetName() + ". SP not found: " + spName);
				}
			}
			catch (Exception ex)
			{
				Sydefen.Definitions.SimpleTrace.Error("Chirp Trimmer - Remove Exception for channel " + candidate.GetName() + ". SP = " + spName + " :" + ex.Message);
			}
		}

		/// <summary>
		/// Walks oldList and, for each candidate that newList also holds, brings its data points in
		/// line with the new version. Old candidates with no match are queued in RemoveCandidates.
		/// Renames whose target name is taken are applied together at the end, and then every
		/// newList candidate missing from oldList is collected into NewCandidates for Trim to add.
		/// </summary>
		private static void CompareListsAndUpdateEqualSharedProperties(ISharedPropertyCandidateList newList
				, ISharedPropertyCandidateList oldList
				, List<ISharedPropertyCandidate> NewCandidates
				, List<ISharedPropertyCandidate> RemoveCandidates
				, ISharedPropertyBag spbag
				, IComponentCommunicationFacade cfac
				, GetComponentIDDelegate delcompid
				, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate fieldValueReciveHandler
				, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate triggerFieldsHandler
				, Sydefen.Definitions.Common.DeviceProfileList deviceProfiles
				, Dictionary<int, Sydefen.Definitions.Common.DeviceProfile> profilesById
				, Dictionary<string, Sydefen.Definitions.Common.DeviceProfile> profilesByProfileId)
		{
			// Keyed by the data point's current name, so a second swap for the same name replaces
			// the first; the table is only applied after every old candidate has been handled.
			Hashtable Swaps = new Hashtable();
			IEnumerator somelist = oldList.GetSharedPropertyCandidateListEnumerator();
			while (somelist.MoveNext())
			{
				ISharedPropertyCandidate tmplist = (ISharedPropertyCandidate)somelist.Current;
				// Matching is left to newList.GetCandidate; a null result means the device is
				// gone.
				ISharedPropertyCandidate newval = newList.GetCandidate(tmplist);


				if (newval != null)
				{
					// Both clones are taken before tmplist.CopyFrom below changes tmplist. All old
					// names are then built from cdold and all new names from cdnew, even after
					// tmplist already holds the new data.
					ChirpDevice cdold = (ChirpDevice)((ChirpDevice)tmplist).Clone();
					ChirpDevice cdnew = (ChirpDevice)((ChirpDevice)newval).Clone();

					string previousName = tmplist.GetName();
					string newname = newval.GetName();
					List<string> deviceprofilesold = cdold.ProfileIds;
					List<string> deviceprofilesnew = cdnew.ProfileIds;
					// Profile ids are compared in both directions. Example: old ["p1","p2"] and
					// new ["p2","p3"] removes p1's data points, adds p3's, and leaves p2's alone.
					foreach (string proid in deviceprofilesold)
					{
						if (!deviceprofilesnew.Contains(proid))
						{
							//remove
							foreach (Sydefen.Definitions.Common.DeviceProfile deviceProfile in deviceProfiles.Values)
							{
								// Every profile entry carrying this ProfileId is handled, and its
								// names are built from cdold because those are the names that
								// exist in the bag right now.
								if (deviceProfile.ProfileId.Equals(proid))
								{
									if(deviceProfile.ParentId == -1)
									{
										RemoveSp(cdold, spbag, cfac, HelperFunctions.GetSpNameFromDeviceField(cdold, deviceProfile, "SpNameSuffixTriggerFieldsDownlink"));
										RemoveSp(cdold, spbag, cfac, HelperFunctions.GetSpNameFromDeviceField(cdold, deviceProfile, "SpNameSuffixFieldsDownlinkCurrentJson"));
										RemoveSp(cdold, spbag, cfac, HelperFunctions.GetSpNameFromDeviceField(cdold, deviceProfile, "SpNameSuffixFieldsDownlinkLastSentJson"));
									}
									if(!deviceProfile.IsContainer)
									{
										List <string> spnames
																	= Sydefen.Definitions.Common.CommonHelperFunctions.DeviceProfiles_GetAllSpNamesForProfileChannel(deviceProfile, profilesById, null);

										Sydefen.Definitions.Common.DeviceProfile profile = profilesByProfileId.ContainsKey(deviceProfile.ProfileId) ? profilesByProfileId[deviceProfile.ProfileId] : null;
										if(profile != null)
										{
											foreach(string spname in spnames)
											{
												RemoveSp(cdold, spbag, cfac, HelperFunctions.GetSpNameFromDeviceField(cdold, profile, spname));
											}
										}
									}
								}
							}
						}
					}
					foreach (string proid in deviceprofilesnew)
					{
						if (!deviceprofilesold.Contains(proid))
						{
							//add
							foreach (Sydefen.Definitions.Common.DeviceProfile deviceProfile in deviceProfiles.Values)
							{
								// Names for added profiles are built from cdnew, so they already
								// carry the device's new name.
								if (deviceProfile.ProfileId.Equals(proid))
								{
									if (deviceProfile.ParentId == -1)
									{
										// The same three downlink data points and handler wiring
										// as in Trim's add loop, so a profile added later looks
										// the same as one present from the start.
										spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromDeviceField(cdnew, deviceProfile, "SpNameSuffixTriggerFieldsDownlink")
																																																				, null
																																																				, new Type[] { typeof(object) }, triggerFieldsHandler);
										spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromDeviceField(cdnew, deviceProfile, "SpNameSuffixFieldsDownlinkCurrentJson")
																																																				, typeof(string));
										spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromDeviceField(cdnew, deviceProfile, "SpNameSuffixFieldsDownlinkLastSentJson")
																																																				, typeof(string));
									}
									if (!deviceProfile.IsContainer)
									{
										List<string> spnames
																	= Sydefen.Definitions.Common.CommonHelperFunctions.DeviceProfiles_GetAllSpNamesForProfileChannel(deviceProfile, profilesById, null);

										Sydefen.Definitions.Common.DeviceProfile profile = profilesByProfileId.ContainsKey(deviceProfile.ProfileId) ? profilesByProfileId[deviceProfile.ProfileId] : null;
										if (profile != null)
										{
											foreach (string spname in spnames)
											{
												try
												{
													// Empty catch, as in Trim, so a field whose
													// registration throws is simply skipped.
													spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromDeviceField(cdnew, profile, spname)
																							, deviceProfile.GetTypeSending()
																							, deviceProfile.GetTypeReceiving(), fieldValueReciveHandler);
												}
												catch
												{
												}
											}
										}
									}
								}
							}
						}
					}
					// Copies the new device data into the candidate that stays in oldList; the
					// candidate object itself is kept, so oldList keeps its membership.
					tmplist.CopyFrom(newval);


					// Only a name change moves data points; a device with the same name keeps
					// every name as it is.
					if (previousName != newname)
					{
						//swap names == replacement if present or move if new
						Sydefen.Definitions.Common.StringList spNamesOld = new Sydefen.Definitions.Common.StringList();
						Sydefen.Definitions.Common.StringList spNamesNew = new Sydefen.Definitions.Common.StringList();

						spNamesOld.Add( HelperFunctions.GetSpNameFromDeviceName(cdold
																		, "SpNameSuffixDeviceInfoEuid"));
						spNamesOld.Add(HelperFunctions.GetSpNameFromDeviceName(cdold
															, "SpNameSuffixDeviceInfoApplication"));
						spNamesOld.Add(HelperFunctions.GetSpNameFromDeviceName(cdold
															, "SpNameSuffixDeviceInfoOrganization"));
						spNamesOld.Add(HelperFunctions.GetSpNameFromDeviceName(cdold
															, "SpNameSuffixDeviceInfoName"));
						spNamesOld.Add(HelperFunctions.GetSpNameFromDeviceName(cdold
															, "SpNameSuffixDeviceInfoDescription"));
						spNamesOld.Add(HelperFunctions.GetSpNameFromDeviceName(cdold
															, "SpNameSuffixDeviceInfoBatteryState"));
						spNamesOld.Add(HelperFunctions.GetSpNameFromDeviceName(cdold
															, "SpNameSuffixDeviceInfoBatteryLevel"));
						spNamesOld.Add(HelperFunctions.GetSpNameFromDeviceName(cdold
															, "SpNameSuffixDeviceInfoBatteryLevelAvailable"));
						spNamesOld.Add(HelperFunctions.GetSpNameFromDeviceName(cdold
															, "SpNameSuffixDeviceInfoExternalPowerSource"));
						spNamesOld.Add(HelperFunctions.GetSpNameFromDeviceName(cdold
															, "SpNameSuffixDeviceInfoLastSeenAt"));
						spNamesOld.Add(HelperFunctions.GetSpNameFromDeviceName(cdold
															, "SpNameSuffixDeviceInfoLastSeenAgo"));
						spNamesOld.Add(HelperFunctions.GetSpNameFromDeviceName(cdold
															, "SpNameSuffixDeviceInfoDeviceStateMargin"));
						spNamesOld.Add(HelperFunctions.GetSpNameFromDeviceName(cdold
															, "SpNameSuffixRxInfoNumberOfGateways"));
						spNamesOld.Add(HelperFunctions.GetSpNameFromDeviceName(cdold
															, "SpNameSuffixRxInfoGatewayIdList"));
						spNamesOld.Add(HelperFunctions.GetSpNameFromDeviceName(cdold
															, "SpNameSuffixRxInfoGatewayNameList"));
						spNamesOld.Add(HelperFunctions.GetSpNameFromDeviceName(cdold
															, "SpNameSuffixRxInfoGatewayRssiList"));
						spNamesOld.Add(HelperFunctions.GetSpNameFromDeviceName(cdold
															, "SpNameSuffixRxInfoGatewaySnrList"));
						spNamesOld.Add(HelperFunctions.GetSpNameFromDeviceName(cdold
															, "SpNameSuffixRxInfoGatewayChannelList"));
						spNamesOld.Add(HelperFunctions.GetSpNameFromDeviceName(cdold
															, "SpNameSuffixRxInfoBestGatewayId"));
						spNamesOld.Add(HelperFunctions.GetSpNameFromDeviceName(cdold
															, "SpNameSuffixRxInfoBestGatewayName"));
						spNamesOld.Add(HelperFunctions.GetSpNameFromDeviceName(cdold
															, "SpNameSuffixRxInfoBestGatewayRssi"));
						spNamesOld.Add(HelperFunctions.GetSpNameFromDeviceName(cdold
															, "SpNameSuffixRxInfoBestGatewaySnr"));
						spNamesOld.Add(HelperFunctions.GetSpNameFromDeviceName(cdold
															, "SpNameSuffixRxInfoBestGatewayChannel"));
						spNamesOld.Add(HelperFunctions.GetSpNameFromDeviceName(cdold
															, "SpNameSuffixTxInfoFrequency"));
						spNamesOld.Add(HelperFunctions.GetSpNameFromDeviceName(cdold
															, "SpNameSuffixTxInfoBandwidth"));
						spNamesOld.Add(HelperFunctions.GetSpNameFromDeviceName(cdold
															, "SpNameSuffixTxInfoSpreadingFactor"));
						spNamesOld.Add(HelperFunctions.GetSpNameFromDeviceName(cdold
															, "SpNameSuffixTxInfoCodeRate"));
						spNamesOld.Add(HelperFunctions.GetSpNameFromDeviceName(cdold
															, "SpNameSuffixFrameCounter"));
						spNamesOld.Add(HelperFunctions.GetSpNameFromDeviceName(cdold
															, "SpNameSuffixDataRate"));
						spNamesOld.Add(HelperFunctions.GetSpNameFromDeviceName(cdold
															, "SpNameSuffixPort"));
						spNamesOld.Add(HelperFunctions.GetSpNameFromDeviceName(cdold
															, "SpNameSuffixDataRaw"));
						spNamesOld.Add(HelperFunctions.GetSpNameFromDeviceName(cdold
															, "SpNameSuffixDataJson"));
						spNamesOld.Add(HelperFunctions.GetSpNameFromDeviceName(cdold
															, "SpNameSuffixWholeMessage"));

						spNamesOld.Add(HelperFunctions.GetSpNameFromDeviceName(cdold
															, "SpNameSuffixDataRawDownlink"));
						spNamesOld.Add(HelperFunctions.GetSpNameFromDeviceName(cdold
															, "SpNameSuffixDataJsonDownlink"));
						spNamesOld.Add(HelperFunctions.GetSpNameFromDeviceName(cdold
															, "SpNameSuffixSetDownlinkPort"));
						// This loop goes over every profile in deviceProfiles, not only those in
						// the device's ProfileIds. Names that do not exist in the bag end up as
						// warnings in the loop below.
						foreach (Sydefen.Definitions.Common.DeviceProfile deviceProfile in deviceProfiles.Values)
						{
							if (deviceProfile.ParentId == -1)
							{
								spNamesOld.Add(HelperFunctions.GetSpNameFromDeviceField(cdold, deviceProfile
																												, "SpNameSuffixTriggerFieldsDownlink"));
								spNamesOld.Add(HelperFunctions.GetSpNameFromDeviceField(cdold, deviceProfile
																												, "SpNameSuffixFieldsDownlinkCurrentJson"));
								spNamesOld.Add(HelperFunctions.GetSpNameFromDeviceField(cdold, deviceProfile
																												, "SpNameSuffixFieldsDownlinkLastSentJson"));

							}
							if (!deviceProfile.IsContainer)
							{
								List<string> spnames
																	= Sydefen.Definitions.Common.CommonHelperFunctions.DeviceProfiles_GetAllSpNamesForProfileChannel(deviceProfile, profilesById, null);

								Sydefen.Definitions.Common.DeviceProfile profile = profilesByProfileId.ContainsKey(deviceProfile.ProfileId) ? profilesByProfileId[deviceProfile.ProfileId] : null;
								if (profile != null)
								{
									foreach (string spname in spnames)
									{
										// A field name is added only once, which keeps duplicates
										// out of the list when several profiles expand to the same
										// name.
										if (!spNamesOld.Contains(HelperFunctions.GetSpNameFromDeviceField(cdold, profile, spname)))
										{
											spNamesOld.Add(HelperFunctions.GetSpNameFromDeviceField(cdold, profile, spname));
										}
									}
								}
								
							}
						}

						
						spNamesNew.Add(HelperFunctions.GetSpNameFromDeviceName(cdnew
															, "SpNameSuffixDeviceInfoEuid"));
						spNamesNew.Add(HelperFunctions.GetSpNameFromDeviceName(cdnew
															, "SpNameSuffixDeviceInfoApplication"));
						spNamesNew.Add(HelperFunctions.GetSpNameFromDeviceName(cdnew
															, "SpNameSuffixDeviceInfoOrganization"));
						spNamesNew.Add(HelperFunctions.GetSpNameFromDeviceName(cdnew
															, "SpNameSuffixDeviceInfoName"));
						spNamesNew.Add(HelperFunctions.GetSpNameFromDeviceName(cdnew
															, "SpNameSuffixDeviceInfoDescription"));
						spNamesNew.Add(HelperFunctions.GetSpNameFromDeviceName(cdnew
															, "SpNameSuffixDeviceInfoBatteryState"));
						spNamesNew.Add(HelperFunctions.GetSpNameFromDeviceName(cdnew
															, "SpNameSuffixDeviceInfoBatteryLevel"));
						spNamesNew.Add(HelperFunctions.GetSpNameFromDeviceName(cdnew
															, "SpNameSuffixDeviceInfoBatteryLevelAvailable"));
						spNamesNew.Add(HelperFunctions.GetSpNameFromDeviceName(cdnew
															, "SpNameSuffixDeviceInfoExternalPowerSource"));
						spNamesNew.Add(HelperFunctions.GetSpNameFromDeviceName(cdnew
															, "SpNameSuffixDeviceInfoLastSeenAt"));
						spNamesNew.Add(HelperFunctions.GetSpNameFromDeviceName(cdnew
															, "SpNameSuffixDeviceInfoLastSeenAgo"));
						spNamesNew.Add(HelperFunctions.GetSpNameFromDeviceName(cdnew
															, "SpNameSuffixDeviceInfoDeviceStateMargin"));
						spNamesNew.Add(HelperFunctions.GetSpNameFromDeviceName(cdnew
															, "SpNameSuffixRxInfoNumberOfGateways"));
						spNamesNew.Add(HelperFunctions.GetSpNameFromDeviceName(cdnew
															, "SpNameSuffixRxInfoGatewayIdList"));
						spNamesNew.Add(HelperFunctions.GetSpNameFromDeviceName(cdnew
															, "SpNameSuffixRxInfoGatewayNameList"));
						spNamesNew.Add(HelperFunctions.GetSpNameFromDeviceName(cdnew
															, "SpNameSuffixRxInfoGatewayRssiList"));
						spNamesNew.Add(HelperFunctions.GetSpNameFromDeviceName(cdnew
															, "SpNameSuffixRxInfoGatewaySnrList"));
						spNamesNew.Add(HelperFunctions.GetSpNameFromDeviceName(cdnew
															, "SpNameSuffixRxInfoGatewayChannelList"));
						spNamesNew.Add(HelperFunctions.GetSpNameFromDeviceName(cdnew
															, "SpNameSuffixRxInfoBestGatewayId"));
						spNamesNew.Add(HelperFunctions.GetSpNameFromDeviceName(cdnew
															, "SpNameSuffixRxInfoBestGatewayName"));
						spNamesNew.Add(HelperFunctions.GetSpNameFromDeviceName(cdnew
															, "SpNameSuffixRxInfoBestGatewayRssi"));
						spNamesNew.Add(HelperFunctions.GetSpNameFromDeviceName(cdnew
															, "SpNameSuffixRxInfoBestGatewaySnr"));
						spNamesNew.Add(HelperFunctions.GetSpNameFromDeviceName(cdnew
															, "SpNameSuffixRxInfoBestGatewayChannel"));
						spNamesNew.Add(HelperFunctions.GetSpNameFromDeviceName(cdnew
															, "SpNameSuffixTxInfoFrequency"));
						spNamesNew.Add(HelperFunctions.GetSpNameFromDeviceName(cdnew
															, "SpNameSuffixTxInfoBandwidth"));
						spNamesNew.Add(HelperFunctions.GetSpNameFromDeviceName(cdnew
															, "SpNameSuffixTxInfoSpreadingFactor"));
						spNamesNew.Add(HelperFunctions.GetSpNameFromDeviceName(cdnew
															, "SpNameSuffixTxInfoCodeRate"));
						spNamesNew.Add(HelperFunctions.GetSpNameFromDeviceName(cdnew
															, "SpNameSuffixFrameCounter"));
						spNamesNew.Add(HelperFunctions.GetSpNameFromDeviceName(cdnew
															, "SpNameSuffixDataRate"));
						spNamesNew.Add(HelperFunctions.GetSpNameFromDeviceName(cdnew
															, "SpNameSuffixPort"));
						spNamesNew.Add(HelperFunctions.GetSpNameFromDeviceName(cdnew
															, "SpNameSuffixDataRaw"));
						spNamesNew.Add(HelperFunctions.GetSpNameFromDeviceName(cdnew
															, "SpNameSuffixDataJson"));
						spNamesNew.Add(HelperFunctions.GetSpNameFromDeviceName(cdnew
															, "SpNameSuffixWholeMessage"));

						spNamesNew.Add(HelperFunctions.GetSpNameFromDeviceName(cdnew
															, "SpNameSuffixDataRawDownlink"));
						spNamesNew.Add(HelperFunctions.GetSpNameFromDeviceName(cdnew
															, "SpNameSuffixDataJsonDownlink"));
						spNamesNew.Add(HelperFunctions.GetSpNameFromDeviceName(cdnew
															, "SpNameSuffixSetDownlinkPort"));
						// Mirrors the spNamesOld construction step for step, with cdnew in place
						// of cdold, so that index nn in both lists refers to the same data point.
						foreach (Sydefen.Definitions.Common.DeviceProfile deviceProfile in deviceProfiles.Values)
						{
							if (deviceProfile.ParentId == -1)
							{
								spNamesNew.Add(HelperFunctions.GetSpNameFromDeviceField(cdnew, deviceProfile
																												, "SpNameSuffixTriggerFieldsDownlink"));
								spNamesNew.Add(HelperFunctions.GetSpNameFromDeviceField(cdnew, deviceProfile
																												, "SpNameSuffixFieldsDownlinkCurrentJson"));
								spNamesNew.Add(HelperFunctions.GetSpNameFromDeviceField(cdnew, deviceProfile
																												, "SpNameSuffixFieldsDownlinkLastSentJson"));

							}
							if (!deviceProfile.IsContainer)
							{
								List<string> spnames
																	= Sydefen.Definitions.Common.CommonHelperFunctions.DeviceProfiles_GetAllSpNamesForProfileChannel(deviceProfile, profilesById, null);

								Sydefen.Definitions.Common.DeviceProfile profile = profilesByProfileId.ContainsKey(deviceProfile.ProfileId) ? profilesByProfileId[deviceProfile.ProfileId] : null;
								if (profile != null)
								{
									foreach (string spname in spnames)
									{
										if (!spNamesNew.Contains(HelperFunctions.GetSpNameFromDeviceField(cdnew, profile, spname)))
										{
											spNamesNew.Add(HelperFunctions.GetSpNameFromDeviceField(cdnew, profile, spname));
										}
									}
								}
							}
						}

						// Runs over spNamesOld.Count and reads spNamesNew at the same index, so
						// the loop relies on both lists being built in the same order with
						// matching entries.
						for (int nn = 0; nn < spNamesOld.Count; ++nn)
						{
							//swap for each
							if (spNamesOld[nn] != spNamesNew[nn])
							{
								// Looked up by the old name, which is still the name under which
								// the data point is registered at this point.
								Sydefen.Component.Definitions.Communication.SharedProperty sp = spbag.GetSharedPropertyByInternalName(spNamesOld[nn]);
								if (sp != null)
								{
									// If the target name is already taken, for example by another
									// device in the middle of being renamed, the move is deferred
									// to the swap table; otherwise the point is renamed in place
									// at once.
									if (spbag.ExistSharedProperty(spNamesNew[nn]))
									{
										Sydefen.Component.Definitions.SwapCandidate swapCandidate
											= Sydefen.Component.Definitions.SwapCandidate.Create(
												sp.SPID, sp.Name, spNamesNew[nn]);
										// Example: devices A and B trade names. A's point "A_x"
										// targets "B_x", which still exists, so it is queued; B's
										// "B_x" then targets "A_x", which also exists, so it is
										// queued too, and both are handled by SwapNames.
										Swaps[sp.Name] = swapCandidate;
									}
									else
									{
										spbag.ChangeSharedPropertyName(sp.SPID, sp.Name, spNamesNew[nn]);
									}
								}
								else
								{
									Sydefen.Definitions.SimpleTrace.Warning("Shared Property not found: " + spNamesOld[nn]);
								}
							}
						}
					}
				}
				else
				{
					// Only queued here; Trim removes vanished devices before this comparison runs.
					RemoveCandidates.Add(tmplist);
				}
			}
			// Applied once, after all candidates have been walked, so every pending exchange is
			// known before any of the deferred names are moved.
			Sydefen.Component.Definitions.SharedPropertyCandidateUtils.SwapNames(spbag, Swaps);


			// A second pass over newList picks out candidates that oldList does not contain. Trim
			// has already taken the removed devices out of oldList, so only devices that are
			// really new end up in NewCandidates.
			somelist = newList.GetSharedPropertyCandidateListEnumerator();
			while (somelist.MoveNext())
			{
				ISharedPropertyCandidate tmplist = (ISharedPropertyCandidate)somelist.Current;
				if (!oldList.Contains(tmplist))
				{
					NewCandidates.Add(tmplist);
				}
			}

		}
	} //..class
} //..namespace
