/*
 * Keeps a bag of shared properties in step with an edited list of MQTT device profiles. For each
 * channel that uses a profile, it adds, removes or renames the properties built from that
 * profile's field names. Trim removes properties of dropped profiles, then has
 * CompareListsAndUpdateEqualSharedProperties reconcile matched profiles and collect new ones, then
 * creates properties for the new ones. After each step, oldList is changed so that it mirrors
 * newList.
 */
namespace Sydefen.ComponentProvider.Components.MqttClient
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Linq;

	using Sydefen.Component.Definitions;
	using Sydefen.Component.Definitions.Communication;

	using Sydefen.Definitions.Common;
	using Sydefen.Definitions.SharedPropertyCandidate;
	using Sydefen.Definitions.MqttClient;

	/// <summary>
	/// Has no instance state: everything runs through the static Trim, and the lists, bag and
	/// lookup maps are passed along from call to call.
	/// </summary>
	public class ProfilesSharedPropertyCandidateListTrimmer
	{
		/// <summary>
		/// Both candidate lists must really be DeviceProfileList instances, or the casts below
		/// throw before anything changes. The bag and oldList are changed in place, and
		/// per-property failures are logged rather than thrown.
		/// </summary>
		public static void Trim(GetComponentIDDelegate delcompid, ISharedPropertyBag spbag, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate setValueReceiveHandler, ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, MqttClientChannelList deviceChannelList, IComponentCommunicationFacade cfac)
		{
			// Keyed by the profiles' integer ids, which parent links use; the maps built next are
			// keyed by the string ProfileId that channels refer to.
			Dictionary<int, DeviceProfile> newProfilesById = CommonHelperFunctions.DeviceProfiles_GetProflesById((DeviceProfileList)newList);
			Dictionary<int, DeviceProfile> oldProfilesById = CommonHelperFunctions.DeviceProfiles_GetProflesById((DeviceProfileList)oldList);
			// Snapshot, so old names stay old while the candidates take new data.
			oldProfilesById = oldProfilesById.ToDictionary(kv => kv.Key, kv => (DeviceProfile)kv.Value.Clone());

			Dictionary<string, DeviceProfile> newProfilesByProfileId = CommonHelperFunctions.DeviceProfiles_GetProflesByProfileId((DeviceProfileList)newList);
			Dictionary<string, DeviceProfile> oldProfilesByProfileId = CommonHelperFunctions.DeviceProfiles_GetProflesByProfileId((DeviceProfileList)oldList);

			// Filled by the compare step. RemoveCandidates already holds the dropped profiles
			// processed just below, and entries added later by the compare step are not visited by
			// that loop.
			List<ISharedPropertyCandidate> NewCandidates = new List<ISharedPropertyCandidate>();
			List<ISharedPropertyCandidate> RemoveCandidates = new List<ISharedPropertyCandidate>();

			// Channels gone from the new list lose their points first, before a kept channel can take over their names.
			RemoveCandidates.AddRange(SharedPropertyCandidateUtils.GetRemovedCandidates(newList, oldList));

			foreach (ISharedPropertyCandidate rc in RemoveCandidates)
			{
				DeviceProfile profilecandidate = (DeviceProfile)rc;

				// Profiles with ParentId -1 get no properties made or removed here, but are still
				// taken out of oldList.
				if (profilecandidate.ParentId != -1)
				{
					foreach (MqttClientChannel dev in deviceChannelList.Values)
					{
						if (dev.ProfileId.Equals(profilecandidate.ProfileId))
						{
							// Field names come from the old maps, so the names removed are the
							// ones that were built when the properties were created.
							List<string> ll = CommonHelperFunctions.DeviceProfiles_GetAllSpNamesForProfileChannel(profilecandidate, oldProfilesById);
							foreach (string l in ll)
							{
								RemoveSp(rc, spbag, cfac, HelperFunctions.GetSpNameFromDeviceField(dev, l));
							}
						}
					}
				}
				// Taking the candidate out here keeps the compare step from matching it again.
				oldList.RemoveCandidate(rc);
			}

			// Runs after the removals, so renamed points cannot collide with the points of removed channels.
			CompareListsAndUpdateEqualSharedProperties(newList, oldList, NewCandidates, RemoveCandidates, spbag, deviceChannelList, setValueReceiveHandler, delcompid, cfac, newProfilesById, oldProfilesById, newProfilesByProfileId, oldProfilesByProfileId);
			foreach (ISharedPropertyCandidate nc in NewCandidates)
			{
				DeviceProfile profilecandidate = (DeviceProfile)nc;

				// As for removals, only profiles with a parent produce properties; each matching
				// channel gets one property per field name.
				if (profilecandidate.ParentId != -1)
				{
					foreach (MqttClientChannel dev in deviceChannelList.Values)
					{
						if (dev.ProfileId.Equals(profilecandidate.ProfileId))
						{
							List<string> ll = CommonHelperFunctions.DeviceProfiles_GetAllSpNamesForProfileChannel(profilecandidate, newProfilesById);
							foreach (string l in ll)
							{
								// A failed add is logged and skipped, so the remaining fields and
								// channels are still added.
								try
								{
									spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromDeviceField(dev, l), profilecandidate.GetTypeSending(), profilecandidate.GetTypeReceiving(), setValueReceiveHandler, null, false, false);
								}
								catch (Exception ex)
								{
									Definitions.SimpleTrace.Error("MqttClient Profiles Trimmer Exception adding sp " + l + ":" + ex.Message);
								}
							}
						}
					}
				}
				// Adding the candidate keeps oldList matching newList for the next trim.
				oldList.AddCandidate(nc);
			}
		}

		/// <summary>
		/// Looks up the full internal name. If the property exists, it is deleted from the network
		/// through the facade and then dropped from the bag; if not, only an error is logged.
		/// Exceptions are logged and never rethrown.
		/// </summary>
		private static void RemoveSp(ISharedPropertyCandidate candidate, ISharedPropertyBag spbag, IComponentCommunicationFacade cfac, string spName)
		{
			try
			{
				SharedProperty sp = spbag.GetSharedPropertyByInternalName(spName);
				if (sp != null)
				{
					cfac.DeleteSPFromNet(sp);

					spbag.RemoveSharedProperty(sp);
				}
				else
				{
					Definitions.SimpleTrace.Error("Chirp Device Profile Trimmer - Remove Error for channel " + candidate.GetName() + ". SP not found: " + spName);
				}

			}
			catch (Exception ex)
			{
				Definitions.SimpleTrace.Error("Chirp Device Profile Trimmer - Remove Exception for channel " + candidate.GetName() + ". SP = " + spName + " :" + ex.Message);
			}
		}

		/// <summary>
		/// Walks oldList. A candidate with no counterpart in newList is queued for removal. When
		/// the matched ProfileId changed, the old profile's properties are replaced by the new
		/// one's. When it is unchanged, properties are renamed, deleted or added to follow the new
		/// names and structure. Renames whose target name is already taken are deferred and applied
		/// together by SwapNames.
		/// </summary>
		private static void CompareListsAndUpdateEqualSharedProperties
			(
			ISharedPropertyCandidateList newList,
			ISharedPropertyCandidateList oldList,
			List<ISharedPropertyCandidate> NewCandidates,
			List<ISharedPropertyCandidate> RemoveCandidates,
			ISharedPropertyBag spbag,
			MqttClientChannelList deviceChannelList,
			SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate setValueReceiveHandler,
			GetComponentIDDelegate delcompid,
			IComponentCommunicationFacade cfac,
			Dictionary<int, DeviceProfile> newProfilesById,
			Dictionary<int, DeviceProfile> oldProfilesById,
			Dictionary<string, DeviceProfile> newProfilesByProfileId,
			Dictionary<string, DeviceProfile> oldProfilesByProfileId
			)
		{
			// Keyed by the current property name, so a second rename of the same property
			// overwrites the first.
			Hashtable swaptable = new Hashtable();
			// Old structure with new names: each old profile whose id is still present takes over
			// the new name. Field names built from it are the names the old properties should
			// carry after the rename.
			Dictionary<int, DeviceProfile> oldProfilesByIdClone = new Dictionary<int, DeviceProfile>();
			foreach (int key in oldProfilesById.Keys)
			{
				oldProfilesByIdClone.Add(key, (DeviceProfile)oldProfilesById[key].Clone());

				if (newProfilesById.ContainsKey(key))
				{
					oldProfilesByIdClone[key].Name = newProfilesById[key].Name;
				}
			}

			IEnumerator ice = oldList.GetSharedPropertyCandidateListEnumerator();
			while (ice.MoveNext())
			{
				ISharedPropertyCandidate ocandidate = (ISharedPropertyCandidate)ice.Current;

				// How candidates are matched is left to the list; a null result means the profile
				// was deleted.
				ISharedPropertyCandidate ncandidate = newList.GetCandidate(ocandidate);
				if (ncandidate != null)
				{
					DeviceProfile ocandiclone = (DeviceProfile)((DeviceProfile)ocandidate).Clone();
					DeviceProfile ncandiclone = (DeviceProfile)((DeviceProfile)ncandidate).Clone();
					// A different ProfileId means other channels use this profile now, so the
					// properties are rebuilt instead of renamed.
					if (!ocandiclone.ProfileId.Equals(ncandiclone.ProfileId))
					{
						foreach (MqttClientChannel dev in deviceChannelList.Values)
						{
							// A channel with the old ProfileId only loses properties, and one with
							// the new ProfileId only gains them; the else-if keeps a channel from
							// doing both.
							if (dev.ProfileId.Equals(ocandiclone.ProfileId))
							{
								List<string> ll = CommonHelperFunctions.DeviceProfiles_GetAllSpNamesForProfileChannel(ocandiclone, oldProfilesById);
								foreach (string l in ll)
								{
									RemoveSp(ocandidate, spbag, cfac, HelperFunctions.GetSpNameFromDeviceField(dev, l));
								}
							}
							else if (dev.ProfileId.Equals(ncandiclone.ProfileId))
							{
								List<string> ll = CommonHelperFunctions.DeviceProfiles_GetAllSpNamesForProfileChannel(ncandiclone, newProfilesById);
								foreach (string l in ll)
								{
									try
									{
										spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromDeviceField(dev, l), ncandiclone.GetTypeSending(), ncandiclone.GetTypeReceiving(), setValueReceiveHandler, null, false, false);
									}
									catch (Exception ex)
									{
										Definitions.SimpleTrace.Error("MqttClient Profiles Trimmer Exception adding sp " + l + ":" + ex.Message);
									}
								}
							}
						}
						// Brings the new data into the kept candidate, so oldList ends up holding
						// the new values.
						ocandidate.CopyFrom(ncandidate);

					}
					else
					{
						// Compares full parent paths, so renaming a parent also counts as a rename
						// here.
						string holdname = GetHierarchicalName(ocandiclone, oldProfilesById, ocandiclone.Name);
						string hnewname = GetHierarchicalName(ncandiclone, newProfilesById, ncandiclone.Name);
						ocandidate.CopyFrom(ncandidate);

						if (holdname != hnewname)
						{
							// New name, old element count: the new names below have the old structure.
							DeviceProfile tmpoldclone = (DeviceProfile)ncandiclone.Clone();

							tmpoldclone.NumberOfElements = ocandiclone.NumberOfElements;

							StringList holdlist = new StringList();
							StringList hnewlist = new StringList();

							foreach (MqttClientChannel dev in deviceChannelList.Values)
							{
								if (dev.ProfileId.Equals(ocandiclone.ProfileId))
								{
									// Only non-container profiles on channels of this profile get
									// rename pairs, and only when both the old and the new profile
									// are found by ProfileId.
									if (!ocandiclone.IsContainer)
									{
											List<string> old = CommonHelperFunctions.DeviceProfiles_GetAllSpNamesForProfileChannel(ocandiclone, oldProfilesById);

											List<string> newn = CommonHelperFunctions.DeviceProfiles_GetAllSpNamesForProfileChannel(tmpoldclone, oldProfilesByIdClone);

											DeviceProfile oldProf = oldProfilesByProfileId.ContainsKey(ocandiclone.ProfileId) ? oldProfilesByProfileId[ocandiclone.ProfileId] : null;
											DeviceProfile newProf = newProfilesByProfileId.ContainsKey(ncandiclone.ProfileId) ? newProfilesByProfileId[ncandiclone.ProfileId] : null;
											if (oldProf != null && newProf != null)
											{
												foreach (string l in old)
												{
													// Duplicates are skipped so that each full property
													// name is renamed only once.
													if (!holdlist.Contains(HelperFunctions.GetSpNameFromDeviceField(dev, l)))
													{
														holdlist.Add(HelperFunctions.GetSpNameFromDeviceField(dev, l));
													}
												}
												foreach (string l in newn)
												{
													if (!hnewlist.Contains(HelperFunctions.GetSpNameFromDeviceField(dev, l)))
													{
														hnewlist.Add(HelperFunctions.GetSpNameFromDeviceField(dev, l));
													}
												}
											}
									}
								}
							}

							// Old and new name lists are paired by position, so the same index
							// must mean the same channel and field in both lists; both are built
							// from the old structure, so they have the same length.
							for (int idx = 0; idx < holdlist.Count; idx++)
							{
								if (holdlist[idx] != hnewlist[idx])
								{
									SharedProperty sp = spbag.GetSharedPropertyByInternalName(holdlist[idx]);
									if (sp != null)
									{
										// A direct rename onto an existing name would clash, so
										// the pair waits in swaptable until every rename has been
										// decided.
										if (spbag.ExistSharedProperty(hnewlist[idx]))
										{
											SwapCandidate sc = SwapCandidate.Create(sp.SPID, sp.Name, hnewlist[idx]);
											swaptable[sp.Name] = sc;
										}
										else
										{
											spbag.ChangeSharedPropertyName(sp.SPID, sp.Name, hnewlist[idx]);
										}
									}
									else
									{
										Definitions.SimpleTrace.Warning("Shared Property not found: " + holdlist[idx]);
									}
								}
							}
						}

						{
							// Always runs, whether or not the name changed, to settle differences
							// in structure.
							List<string> allnewspn = CommonHelperFunctions.DeviceProfiles_GetAllSpNamesForProfileChannel(ncandiclone, newProfilesById);

							ocandiclone.Name = ncandiclone.Name;

							// Field names the properties should have after the renames above,
							// since the old structure is used with the new names.
							List<string> allisspn = CommonHelperFunctions.DeviceProfiles_GetAllSpNamesForProfileChannel(ocandiclone, oldProfilesByIdClone);
							foreach (string spref in allisspn)
							{
								// If the new profile gives fields A and B but the renamed old
								// structure gives A, B and C, then C is deleted on each channel of
								// this profile.
								if (!allnewspn.Contains(spref))
								{ //Delete SP
									foreach (MqttClientChannel dev in deviceChannelList.Values)
									{
										if (dev.ProfileId.Equals(ocandiclone.ProfileId))
										{
											// The channel itself is passed as the candidate, so
											// the log names the channel rather than the profile.
											RemoveSp(dev, spbag, cfac, HelperFunctions.GetSpNameFromDeviceField(dev, spref));
										}
									}
								}
							}

							foreach (string spname in allnewspn)
							{
								// Names present only in the new structure are created; failed adds
								// are dropped without logging.
								if (!allisspn.Contains(spname))
								{ //Add SP
									foreach (MqttClientChannel dev in deviceChannelList.Values)
									{
										if (dev.ProfileId.Equals(ncandiclone.ProfileId))
										{
											try
											{
												spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromDeviceField(dev, spname), ncandiclone.GetTypeSending(), ncandiclone.GetTypeReceiving(), setValueReceiveHandler, null, false, false);
											}
											catch { }
										}
									}
								}
							}
						}





					}
				}
				else
				{
					// Collected for the caller, since deleting during the enumeration would change
					// the list being walked.
					RemoveCandidates.Add(ocandidate);
				}
			}
			// Applied after the walk, so each deferred rename sees the bag after all direct
			// renames.
			SharedPropertyCandidateUtils.SwapNames(spbag, swaptable);

			IEnumerator nce = newList.GetSharedPropertyCandidateListEnumerator();
			while (nce.MoveNext())
			{
				ISharedPropertyCandidate ncand = (ISharedPropertyCandidate)nce.Current;
				// New candidates are those not yet in oldList; the caller creates their properties
				// and adds them.
				if (!oldList.Contains(ncand))
				{
					NewCandidates.Add(ncand);
				}
			}
		}

		/// <summary>
		/// Builds the name from the parent chain, joined with "#". Example: "Temp" whose parent
		/// "Sensor" has a ParentId that is not in the map gives "Sensor#Temp".
		/// </summary>
		private static string GetHierarchicalName(DeviceProfile profile, Dictionary<int, DeviceProfile> profilesById, string name)
		{
			DeviceProfile parent = null;
			// A ParentId missing from the map, -1 included, ends the chain.
			if (profilesById.ContainsKey(profile.ParentId))
				parent = profilesById[profile.ParentId];
			if (parent == null)
			{
				return name;
			}
			// The parent's name goes in front of the name built so far, and the climb goes on from
			// the parent.
			return GetHierarchicalName(parent, profilesById, parent.Name + "#" + name);
		}
	}
}
