/*
 * Keeps the shared properties (data points) of REST client channels in step with an edited channel
 * list. Trim compares the new list with the old one. Channels that disappeared have their trigger,
 * response, response-code and profile field points deleted from the network and the bag. Channels
 * present in both are updated in place, with their points rebuilt or renamed, and channels only in
 * the new list get fresh points. The old list is the running state: it loses removed channels,
 * kept ones are overwritten through CopyFrom, and new ones are appended, so after Trim it holds
 * the same channels as the new list. Removal, rename and creation all build point names through
 * the same HelperFunctions calls, so those calls must produce identical names in every step.
 */
#region USING STATEMENTS
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.SharedPropertyCandidate;
using Sydefen.Definitions.RestClient;
#endregion

namespace Sydefen.ComponentProvider.Components.RestClient {
	/// <summary>
	///  Trimmer
	/// </summary>
	public class ChannelSharedPropertyCandidateListTrimmer {

		/// <summary>
		/// Trimmer
		/// </summary>
		/// <param name="delcompid">Delegate to get component id</param>
		/// <param name="spbag">Shared properties that are visible in SCB</param>
		/// <param name="triggerEndpointRecived">Delegate for shared property tiggerEndpoint that was received</param>
		/// <param name="requestFieldValueRecived">Delegate for shared property field that was received</param>
		/// <param name="newList">New list of channel</param>
		/// <param name="oldList">Old list of channel</param>
		/// <param name="parameterProfiles">Profiles for channel parameter</param>
		/// <param name="responseProfiles">Profiles for channel response</param>
		/// <param name="cfac">ComponentCommunicationFacade</param>
		public static void Trim(
			Sydefen.Component.Definitions.Communication.GetComponentIDDelegate delcompid,
			ISharedPropertyBag spbag,
			SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate triggerEndpointRecived,
			SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate requestFieldValueRecived,
			ISharedPropertyCandidateList newList,
			ISharedPropertyCandidateList oldList,
			DeviceProfileList parameterProfiles,
			DeviceProfileList responseProfiles,
			IComponentCommunicationFacade cfac
		) {
			// Filled by CompareListsAndUpdateEqualSharedProperties with the channels that oldList
			// lacks; the last loop of Trim gives each of them its points.
			List<ISharedPropertyCandidate> NewCandidates = new List<ISharedPropertyCandidate>();
			// Seeded with the channels GetRemovedCandidates reports for the removal loop below;
			// the compare step appends to the same list afterwards.
			List<ISharedPropertyCandidate> RemoveCandidates = new List<ISharedPropertyCandidate>();

			// Id-keyed lookups let the profile helpers follow parent ids when they build field
			// names, while the profile lists themselves are still scanned to find the channel's
			// profile.
			Dictionary<int, DeviceProfile> parameterProfilesById = CommonHelperFunctions.DeviceProfiles_GetProflesById(parameterProfiles);
			Dictionary<int, DeviceProfile> responseProfilesById = CommonHelperFunctions.DeviceProfiles_GetProflesById(responseProfiles);

			// Channels gone from the new list lose their points first, before a kept channel can take over their names.
			RemoveCandidates.AddRange(SharedPropertyCandidateUtils.GetRemovedCandidates(newList, oldList));


			// Remove the candidates that were removed from new list
			foreach (ISharedPropertyCandidate candidate in RemoveCandidates) {
				// The cast requires every candidate to be a RestClient channel; any other type
				// throws InvalidCastException and ends Trim.
				Sydefen.Definitions.RestClient.Channel channel = (Sydefen.Definitions.RestClient.Channel)candidate;

				// ----------- Remove endpoint trigger
				RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixTriggerEndpoint"));

				// ------------- Remove response
				RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixResponse"));


				// ---------------- Remove response code
				RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixResponseCode"));

				// ------------- Remove Parameter Fields
				if (!string.IsNullOrEmpty(channel.ParameterProfile)) {
					// All profiles are scanned and every one whose ProfileId matches the channel's
					// parameter profile is handled.
					foreach (DeviceProfile profile in parameterProfiles.Values) {
						if (profile.ProfileId.Equals(channel.ParameterProfile)) {
							// Only non-container parameter profiles own field points, which
							// matches how the add loop below creates them.
							if (!profile.IsContainer) {

								// One point per returned name; RemoveSp only logs a name that has
								// no point, so the loop always runs to the end.
								List<string> pfNames = CommonHelperFunctions.DeviceProfiles_GetAllSpNamesForProfileChannel(profile, parameterProfilesById);
								foreach (string pfName in pfNames) {
									RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromParameterField(channel, pfName));
								}
							}
						}
					}
				}
				// ------------- Remove Response Fields
				if (!string.IsNullOrEmpty(channel.ResultProfile)) {
					foreach (DeviceProfile profile in responseProfiles.Values) {
						if (profile.ProfileId.Equals(channel.ResultProfile)) {
							// A container response profile has one JSON point for the whole
							// structure, plus one per element when it is an array.
							if (profile.IsContainer) {
								// A top-level profile (ParentId -1) starts from an empty name, a
								// nested one from its own name; after the helper adds the parents,
								// the first entry of the list is used as the field path.
								List<string> names = new List<string>() { profile.ParentId != -1 ? profile.Name : "" };
								CommonHelperFunctions.DeviceProfiles_AddParentToNames(profile, responseProfilesById, ref names);

								RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromResponseField(channel, names.First(), "SpNameSuffixJson"));

								// Example: an array container with NumberOfElements 3 yields
								// points for Name[0], Name[1] and Name[2] besides the
								// whole-container point, four JSON points in all; with 0 elements
								// only the container point is removed.
								if (profile.IsArray) {
									for (int i = 0; i < profile.NumberOfElements; i++) {
										// For a top-level array (ParentId -1) the index is not
										// used, so every element produces the same empty start
										// name as the container point.
										names = new List<string>() { profile.ParentId != -1 ? string.Format("{0}[{1}]", profile.Name, i) : "" };
										CommonHelperFunctions.DeviceProfiles_AddParentToNames(profile, responseProfilesById, ref names);
										RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromResponseField(channel, names.First(), "SpNameSuffixJson"));
									}
								}
							} else {
								// Non-container response profiles get one point per field name,
								// built without the JSON suffix.
								List<string> pfNames = CommonHelperFunctions.DeviceProfiles_GetAllSpNamesForProfileChannel(profile, responseProfilesById);
								foreach (string pfName in pfNames) {
									RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromResponseField(channel, pfName));
								}
							}
						}
					}
				}

				// Taking the channel out of oldList here means the compare step no longer sees it
				// as a kept channel.
				oldList.RemoveCandidate(candidate);
			}

			// Runs after the removals, so renamed points cannot collide with the points of removed channels.
			CompareListsAndUpdateEqualSharedProperties(
				newList,
				oldList,
				NewCandidates,
				RemoveCandidates,
				spbag,
				cfac,
				delcompid,
				requestFieldValueRecived,
				parameterProfiles,
				parameterProfilesById,
				responseProfiles,
				responseProfilesById
			);


			// Add new Candidates
			foreach (ISharedPropertyCandidate candidate in NewCandidates) {
				// Same cast as in the removal loop; a non-channel candidate throws here.
				Sydefen.Definitions.RestClient.Channel channel = (Sydefen.Definitions.RestClient.Channel)candidate;


				// ---------------------- Create Shared property for triggerEndpoint
				spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixTriggerEndpoint"), null, new Type[] { typeof(object) }, triggerEndpointRecived /*datasource is more serving*/, null /*datasource is more serving*/, false, false);


				// ----------------------- Create Shared property for raw response (complete response received)
				spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixResponse"), typeof(string), null, null, null, false, false);


				// ----------------------- Create Shared property for Response Code
				spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixResponseCode"), typeof(string), null, null, null, false, false);

				// The try covers only the field points; the three fixed points above are created
				// outside it. If building field points fails, the error is logged and the channel
				// is still appended to oldList.
				try {
					// ----------------------- Create Shared property for Parameter fields		
					if (!string.IsNullOrEmpty(channel.ParameterProfile)) {
						foreach (DeviceProfile profile in parameterProfiles.Values) {
							if (!profile.IsContainer) {
								if (profile.ProfileId.Equals(channel.ParameterProfile)) {
									List<string> pfNames = CommonHelperFunctions.DeviceProfiles_GetAllSpNamesForProfileChannel(profile, parameterProfilesById);
									foreach (string pfName in pfNames) {
										try {
											// Parameter points send the profile's sending type and
											// accept its receiving type, and incoming values go to
											// requestFieldValueRecived; an exception from a single
											// add is swallowed so the remaining fields still get
											// points.
											spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromParameterField(channel, pfName), profile.GetTypeSending()/*Value*/, profile.GetTypeReceiving(), requestFieldValueRecived, null, false, false);
										} catch {
											//Shared property already exitst (should not happen)
										}
									}
								}
							}
						}
					}
					// ------------------- Create Shared property for Response Fields
					if (!string.IsNullOrEmpty(channel.ResultProfile)) {
						foreach (DeviceProfile profile in responseProfiles.Values) {
							if (profile.ProfileId.Equals(channel.ResultProfile)) {
								// Container points carry the JSON as a string and are created with
								// no receiving type and no handler.
								if (profile.IsContainer) {
									List<string> names = new List<string>() { profile.ParentId != -1 ? profile.Name : "" };
									CommonHelperFunctions.DeviceProfiles_AddParentToNames(profile, responseProfilesById, ref names);
									// This add has no try of its own, so a failure goes to the
									// outer catch and skips the channel's remaining field points.
									spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromResponseField(channel, names.First(), "SpNameSuffixJson"), typeof(string), null, null, null, false, false);

									if (profile.IsArray) {
										for (int i = 0; i < profile.NumberOfElements; i++) {
											names = new List<string> { profile.ParentId != -1 ? string.Format("{0}[{1}]", profile.Name, i) : "" };
											CommonHelperFunctions.DeviceProfiles_AddParentToNames(profile, responseProfilesById, ref names);
											spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromResponseField(channel, names.First(), "SpNameSuffixJson"), typeof(string), null, null, null, false, false);
										}
									}
								} else {
									List<string> pfNames = CommonHelperFunctions.DeviceProfiles_GetAllSpNamesForProfileChannel(profile, responseProfilesById);
									foreach (string pfName in pfNames) {
										try {
											// Response fields created here get the profile's
											// receiving type and the same requestFieldValueRecived
											// handler as parameter fields, unlike those added in
											// the compare step.
											spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromResponseField(channel, pfName), profile.GetTypeSending()/*Value*/, profile.GetTypeReceiving(), requestFieldValueRecived, null, false, false);
										} catch {
											//aready in use
										}
									}
								}
							}
						}
					}
				} catch (Exception e) {
					// Logged rather than rethrown, so the remaining new channels still get their
					// points.
					SimpleTrace.Error("Error creatring datapoints for channel " + channel.Name + ": " + e.Message);
				}

				// Appending each new channel makes oldList hold every channel of newList once this
				// loop ends.
				oldList.AddCandidate(candidate);
			}


		}


		/// <summary>
		/// Deletes one point by internal name, first from the network through the facade, then from
		/// the bag. A missing point or any exception is only traced, so callers can remove a whole
		/// set of names without stopping at the first failure.
		/// </summary>
		private static void RemoveSp(ISharedPropertyCandidate candidate, ISharedPropertyBag spbag, IComponentCommunicationFacade cfac, string spName) {
			try {
				SharedProperty sp = spbag.GetSharedPropertyByInternalName(spName);
				if (sp != null) {
					// The bag entry is removed only after the network delete returns; if that call
					// throws, the point stays in the bag and the exception is traced.
					cfac.DeleteSPFromNet(sp);
					spbag.RemoveSharedProperty(sp);
				} else {
					SimpleTrace.Error("MqttClient Trimmer - Remove Error for channel " + candidate.GetName() + ". SP not found: " + spName);
				}
			} catch (Exception e) {
				SimpleTrace.Error("MqttClient Trimmer - Remove Exception for channel " + candidate.GetName() + ". SP = " + spName + " :" + e.Message);
			}
		}

		/// <summary>
		/// Method to Compare the Old and new List for channel
		/// </summary>
		/// <param name="newList">New Channel List</param>
		/// <param name="oldList">Older Channel List</param>
		/// <param name="NewCandidates">List of Channel found only in newList</param>
		/// <param name="RemoveCandidates">List of Channel found only in oldList</param>
		/// <param name="spbag">ShadredPropertyBag</param>/// 
		/// <param name="fieldValueReciveHandler">DynamicVariable Shared Prop recive result deligate/// </param>
		private static void CompareListsAndUpdateEqualSharedProperties(
			ISharedPropertyCandidateList newList,
			ISharedPropertyCandidateList oldList,
			List<ISharedPropertyCandidate> NewCandidates,
			List<ISharedPropertyCandidate> RemoveCandidates,
			ISharedPropertyBag spbag,
			IComponentCommunicationFacade cfac,
			GetComponentIDDelegate delcompid,
			SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate fieldValueReciveHandler,
			DeviceProfileList parameterProfiles,
			Dictionary<int, DeviceProfile> parameterProfilesById,
			DeviceProfileList responseProfiles,
			Dictionary<int, DeviceProfile> responseProfilesById

		) {
			// Maps an old point name to a SwapCandidate for renames whose target name is already
			// taken; SwapNames applies them all together after every kept channel has been
			// processed.
			Hashtable swapList = new Hashtable();


			// Each old channel either matches a channel in newList and is updated, or is appended
			// to RemoveCandidates.
			IEnumerator oldListEnum = oldList.GetSharedPropertyCandidateListEnumerator();
			while (oldListEnum.MoveNext()) {
				ISharedPropertyCandidate oldCandidate = (ISharedPropertyCandidate)oldListEnum.Current;
				// The match cannot rest on the name alone, since a renamed channel must still be
				// found and is handled further down as a rename.
				ISharedPropertyCandidate newCandidate = newList.GetCandidate(oldCandidate);			// gets new candidate if he is in new list too
				if (newCandidate != null) {

					// Clones are taken because CopyFrom overwrites oldCandidate below, and the
					// field removal and the old-name list need the profiles as they were before
					// the update.
					Sydefen.Definitions.RestClient.Channel oldChannel = (Sydefen.Definitions.RestClient.Channel)((Sydefen.Definitions.RestClient.Channel)oldCandidate).Clone();
					Sydefen.Definitions.RestClient.Channel newChannel = (Sydefen.Definitions.RestClient.Channel)((Sydefen.Definitions.RestClient.Channel)newCandidate).Clone();

					string oldName = oldCandidate.GetName();
					string newName = newCandidate.GetName();

					// Name and endpoint are also read before CopyFrom, for the rename check
					// further down.
					string oldEndpoint = ((Sydefen.Definitions.RestClient.Channel)oldCandidate).Endpoint;
					string newEndpoint = ((Sydefen.Definitions.RestClient.Channel)newCandidate).Endpoint;

					string oldParameterProfile = oldChannel.ParameterProfile;
					string newParameterProfile = newChannel.ParameterProfile;

					string oldResultProfile = oldChannel.ResultProfile;
					string newResultProfile = newChannel.ResultProfile;

					// Field points are rebuilt rather than renamed when the profile changes: the
					// old profile's points are removed under oldChannel's names, and the new
					// profile's points are created under newChannel's names.
					if (oldParameterProfile != newParameterProfile) {
						// remove old fields
						foreach (DeviceProfile profile in parameterProfiles.Values) {
							// As in Trim, only non-container parameter profiles have field points
							// to remove or add.
							if (!profile.IsContainer) {
								if (profile.ProfileId.Equals(oldChannel.ParameterProfile)) {
									List<string> pfNames = CommonHelperFunctions.DeviceProfiles_GetAllSpNamesForProfileChannel(profile, parameterProfilesById);
									foreach (string pfName in pfNames) {
										RemoveSp(oldChannel, spbag, cfac, HelperFunctions.GetSpNameFromParameterField(oldChannel, pfName));
									}
								}
							}
						}
						// add new fields
						foreach (DeviceProfile profile in parameterProfiles.Values) {
							if (!profile.IsContainer) {
								if (profile.ProfileId.Equals(newChannel.ParameterProfile)) {
									List<string> pfNames = CommonHelperFunctions.DeviceProfiles_GetAllSpNamesForProfileChannel(profile, parameterProfilesById);
									foreach (string pfName in pfNames) {
										try {
											// Each add is tried on its own, so a name already
											// present does not stop the other fields.
											spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromParameterField(newChannel, pfName), profile.GetTypeSending()/*Value*/, profile.GetTypeReceiving(), fieldValueReciveHandler, null, false, false);
										} catch {
											//aready in use
										}
									}
								}
							}
						}
					}


					// As for removal of a whole channel, the container's top-level JSON point and
					// its per-element array points are removed and added here. New
					// non-container fields are added without a receive handler.
					if (oldResultProfile != newResultProfile) {
						// remove old fields
						foreach (DeviceProfile profile in responseProfiles.Values) {
							// Old response points are named from oldChannel, the clone taken
							// before CopyFrom, so these are the names under which they were
							// created.
							if (profile.ProfileId.Equals(oldChannel.ResultProfile)) {
								if (profile.IsContainer) {
									List<string> names = new List<string>() { profile.ParentId != -1 ? profile.Name : "" };
									CommonHelperFunctions.DeviceProfiles_AddParentToNames(profile, responseProfilesById, ref names);
									RemoveSp(oldChannel, spbag, cfac, HelperFunctions.GetSpNameFromResponseField(oldChannel, names.First(), "SpNameSuffixJson"));

									if (profile.IsArray) {
										for (int i = 0; i < profile.NumberOfElements; i++) {
											names = new List<string>() { profile.ParentId != -1 ? string.Format("{0}[{1}]", profile.Name, i) : "" };
											CommonHelperFunctions.DeviceProfiles_AddParentToNames(profile, responseProfilesById, ref names);
											RemoveSp(oldChannel, spbag, cfac, HelperFunctions.GetSpNameFromResponseField(oldChannel, names.First(), "SpNameSuffixJson"));
										}
									}
								} else {
									List<string> pfNames = CommonHelperFunctions.DeviceProfiles_GetAllSpNamesForProfileChannel(profile, responseProfilesById);
									foreach (string pfName in pfNames) {
										RemoveSp(oldChannel, spbag, cfac, HelperFunctions.GetSpNameFromResponseField(oldChannel, pfName));
									}
								}
							}
						}
						// add new fields
						foreach (DeviceProfile profile in responseProfiles.Values) {
							// New response points use the same naming scheme as the add loop in
							// Trim, so a later removal of this channel finds them.
							if (profile.ProfileId.Equals(newChannel.ResultProfile)) {
								if (profile.IsContainer) {
									List<string> names = new List<string>() { profile.ParentId != -1 ? profile.Name : "" };
									CommonHelperFunctions.DeviceProfiles_AddParentToNames(profile, responseProfilesById, ref names);
									spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromResponseField(newChannel, names.First(), "SpNameSuffixJson"), typeof(string), null, null, null, false, false);

									if (profile.IsArray) {
										for (int i = 0; i < profile.NumberOfElements; i++) {
											names = new List<string>() { profile.ParentId != -1 ? string.Format("{0}[{1}]", profile.Name, i) : "" };
											CommonHelperFunctions.DeviceProfiles_AddParentToNames(profile, responseProfilesById, ref names);
											spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromResponseField(newChannel, names.First(), "SpNameSuffixJson"), typeof(string), null, null, null, false, false);
										}
									}
								} else {
									List<string> pfNames = CommonHelperFunctions.DeviceProfiles_GetAllSpNamesForProfileChannel(profile, responseProfilesById);
									foreach (string pfName in pfNames) {
										try {
											spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromResponseField(newChannel, pfName), profile.GetTypeSending()/*Value*/, null, null, null, false, false);
										} catch {
											//aready in use
										}
									}
								}
							}
						}
					}


					// Update internal version of channel
					oldCandidate.CopyFrom(newCandidate);

					// A name or endpoint change rebuilds the full ordered list of point names for
					// the old and the new channel and renames by position; pairs whose two names
					// come out equal are skipped.
					if (oldEndpoint != newEndpoint || oldName != newName) {
						//Rename channel: rename shared property names
						StringList listOfOldNames = new StringList();
						StringList listOfNewNames = new StringList();

						// The three fixed points come first in both lists, so trigger pairs with
						// trigger, response with response and code with code.
						listOfOldNames.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "SpNameSuffixTriggerEndpoint"));
						listOfOldNames.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "SpNameSuffixResponse"));
						listOfOldNames.Add(HelperFunctions.GetSpNameFromChannelName(oldName, "SpNameSuffixResponseCode"));

						if (!string.IsNullOrEmpty(oldChannel.ParameterProfile)) {
							foreach (DeviceProfile profile in parameterProfiles.Values) {
								if (!profile.IsContainer) {
									if (profile.ProfileId.Equals(oldChannel.ParameterProfile)) {
										List<string> pfNames = CommonHelperFunctions.DeviceProfiles_GetAllSpNamesForProfileChannel(profile, parameterProfilesById);
										foreach (string pfName in pfNames) {
											// The Contains check keeps each generated name in the
											// list once.
											if (!listOfOldNames.Contains(HelperFunctions.GetSpNameFromParameterField(oldChannel, pfName))) {
												listOfOldNames.Add(HelperFunctions.GetSpNameFromParameterField(oldChannel, pfName));
											}
										}
									}
								}
							}
						}

						if (!string.IsNullOrEmpty(oldChannel.ResultProfile)) {
							foreach (DeviceProfile profile in responseProfiles.Values) {
								if (profile.ProfileId.Equals(oldChannel.ResultProfile)) {
									if (profile.IsContainer) {
										List<string> names = new List<string>() { profile.ParentId != -1 ? profile.Name : "" };
										CommonHelperFunctions.DeviceProfiles_AddParentToNames(profile, responseProfilesById, ref names);

										// Response names follow the parameter names, in the same
										// order as for the new list below, so positions line up
										// when both channels use the same profiles.
										if (!listOfOldNames.Contains(HelperFunctions.GetSpNameFromResponseField(oldChannel, names.First(), "SpNameSuffixJson"))) {
											listOfOldNames.Add(HelperFunctions.GetSpNameFromResponseField(oldChannel, names.First(), "SpNameSuffixJson"));
										}

										if (profile.IsArray) {
											for (int i = 0; i < profile.NumberOfElements; i++) {
												names = new List<string>() { profile.ParentId != -1 ? string.Format("{0}[{1}]", profile.Name, i) : "" };
												CommonHelperFunctions.DeviceProfiles_AddParentToNames(profile, responseProfilesById, ref names);

												if (!listOfOldNames.Contains(HelperFunctions.GetSpNameFromResponseField(oldChannel, names.First(), "SpNameSuffixJson"))) {
													listOfOldNames.Add(HelperFunctions.GetSpNameFromResponseField(oldChannel, names.First(), "SpNameSuffixJson"));
												}
											}
										}
									} else {
										List<string> pfNames = CommonHelperFunctions.DeviceProfiles_GetAllSpNamesForProfileChannel(profile, responseProfilesById);
										foreach (string pfName in pfNames) {
											if (!listOfOldNames.Contains(HelperFunctions.GetSpNameFromResponseField(oldChannel, pfName))) {
												listOfOldNames.Add(HelperFunctions.GetSpNameFromResponseField(oldChannel, pfName));
											}
										}
									}
								}
							}
						}

						// Built from newName and newChannel in the same order as the old list, so
						// index i in both lists refers to the same kind of point.
						listOfNewNames.Add(HelperFunctions.GetSpNameFromChannelName(newName, "SpNameSuffixTriggerEndpoint"));
						listOfNewNames.Add(HelperFunctions.GetSpNameFromChannelName(newName, "SpNameSuffixResponse"));
						listOfNewNames.Add(HelperFunctions.GetSpNameFromChannelName(newName, "SpNameSuffixResponseCode"));

						if (!string.IsNullOrEmpty(newChannel.ParameterProfile)) {
							foreach (DeviceProfile profile in parameterProfiles.Values) {
								if (!profile.IsContainer) {
									if (profile.ProfileId.Equals(newChannel.ParameterProfile)) {
										List<string> pfNames = CommonHelperFunctions.DeviceProfiles_GetAllSpNamesForProfileChannel(profile, parameterProfilesById);
										foreach (string pfName in pfNames) {
											if (!listOfNewNames.Contains(HelperFunctions.GetSpNameFromParameterField(newChannel, pfName))) {
												listOfNewNames.Add(HelperFunctions.GetSpNameFromParameterField(newChannel, pfName));
											}
										}
									}
								}
							}
						}
						if (!string.IsNullOrEmpty(newChannel.ResultProfile)) {
							foreach (DeviceProfile profile in responseProfiles.Values) {
								if (profile.ProfileId.Equals(newChannel.ResultProfile)) {
									if (profile.IsContainer) {
										List<string> names = new List<string>() { profile.ParentId != -1 ? profile.Name : "" };
										CommonHelperFunctions.DeviceProfiles_AddParentToNames(profile, responseProfilesById, ref names);

										if (!listOfNewNames.Contains(HelperFunctions.GetSpNameFromResponseField(newChannel, names.First(), "SpNameSuffixJson"))) {
											listOfNewNames.Add(HelperFunctions.GetSpNameFromResponseField(newChannel, names.First(), "SpNameSuffixJson"));
										}

										if (profile.IsArray) {
											for (int i = 0; i < profile.NumberOfElements; i++) {
												names = new List<string>() { profile.ParentId != -1 ? string.Format("{0}[{1}]", profile.Name, i) : "" };
												CommonHelperFunctions.DeviceProfiles_AddParentToNames(profile, responseProfilesById, ref names);

												if (!listOfNewNames.Contains(HelperFunctions.GetSpNameFromResponseField(newChannel, names.First(), "SpNameSuffixJson"))) {
													listOfNewNames.Add(HelperFunctions.GetSpNameFromResponseField(newChannel, names.First(), "SpNameSuffixJson"));
												}
											}
										}
									} else {
										List<string> pfNames = CommonHelperFunctions.DeviceProfiles_GetAllSpNamesForProfileChannel(profile, responseProfilesById);
										foreach (string pfName in pfNames) {
											if (!listOfNewNames.Contains(HelperFunctions.GetSpNameFromResponseField(newChannel, pfName))) {
												listOfNewNames.Add(HelperFunctions.GetSpNameFromResponseField(newChannel, pfName));
											}
										}
									}
								}
							}
						}

						//do rename:
						for (int i = 0; i < listOfOldNames.Count; i++) {
							// The catch ends only the current pair and the loop moves on. Example:
							// with five old names and four new ones, index 4 has no partner and
							// that old point keeps its name.
							try {
								if (listOfOldNames[i] != listOfNewNames[i]) {
									//Rename Shared Properties
									SharedProperty oldSp = spbag.GetSharedPropertyByInternalName(listOfOldNames[i]);
									// An old point that is already gone, such as a field point
									// removed by the profile change above, produces only a
									// warning.
									if (oldSp != null) {
										// When the target name is already in the bag, the rename
										// is queued instead of done now and is applied by
										// SwapNames after all channels are handled.
										if (spbag.ExistSharedProperty(listOfNewNames[i])) {
											//Swap:
											SwapCandidate swapCandidate = SwapCandidate.Create(oldSp.SPID, oldSp.Name, listOfNewNames[i]);
											// Keyed by the point's current name, so a second entry
											// for the same point replaces the first.
											swapList[oldSp.Name] = swapCandidate;
										} else {
											//Simple Rename:
											spbag.ChangeSharedPropertyName(oldSp.SPID, oldSp.Name, listOfNewNames[i]);
										}
									} else {
										SimpleTrace.Warning("Shared Property not found: " + listOfOldNames[i]);
									}
								}
							} catch {
								//IndexOutOfRange can accur while the new Endpoint contains less properties.
							}
						}
					}
				} else {
					//not in new list: Remove from candidatelist
					RemoveCandidates.Add(oldCandidate);
				}

			}

			//Now swap when neccessary
			SharedPropertyCandidateUtils.SwapNames(spbag, swapList);


			// After removals and updates, any newList entry that oldList does not contain counts
			// as new; when the list is unchanged, NewCandidates stays empty.
			IEnumerator newListEnum = newList.GetSharedPropertyCandidateListEnumerator();
			while (newListEnum.MoveNext()) {
				ISharedPropertyCandidate newCandidate = (ISharedPropertyCandidate)newListEnum.Current;
				if (!oldList.Contains(newCandidate)) {
					NewCandidates.Add(newCandidate);
				}
			}
		}

	}
}
