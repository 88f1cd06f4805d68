/*
 * Reconciles the shared properties in the bag with a reloaded structure. It compares an old and a
 * new StructureFile, and an old and a new candidate list, then adds or removes properties so that
 * rooms, room categories, controls, control commands and control states match the new side. Global
 * state ids, control UUIDs and state UUIDs are recorded in LoxoneIdSpNameMap next to the property
 * names built for them. Rooms and categories are handled first. Then
 * CompareListsAndUpdateEqualSharedProperties fills the added and removed lists, removals run
 * before additions, and oldList is updated one candidate at a time so that it ends up holding the
 * new set.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Sydefen.Utils;
using Sydefen.Definitions.SharedPropertyCandidate;
using Sydefen.Definitions.Loxone;
using Sydefen.Definitions;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.ComponentModel;

using Newtonsoft.Json;

namespace Sydefen.ComponentProvider.Components.Loxone
{
	public partial class LoxoneControlsSharedPropertyCandidateListTrimmer
	{

		/// <summary>
		/// Brings the bag and oldList in line with newStructure and newList. Either StructureFile
		/// may be null: a null newStructure skips room and category additions and leaves no
		/// structure controls to read new states from, and a null oldStructure skips room and
		/// category removals. Candidates are cast to LoxoneControl and the lists to
		/// LoxoneControlsList without checks. delcompid goes unchanged to every AddSharedProperty
		/// call, commandReceivedHandler is attached only to command properties, and cfac is handed
		/// only to RemoveSp. LoxoneIdSpNameMap is changed in place and never cleared here, so
		/// entries build up across calls.
		/// </summary>
		public static void Trim(GetComponentIDDelegate delcompid, ISharedPropertyBag spbag, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate commandReceivedHandler, ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, StructureFile oldStructure, StructureFile newStructure, Dictionary<String, List<String>> LoxoneIdSpNameMap, IComponentCommunicationFacade cfac)
		{
			//Globalstates Start
			List<String> globalStatesUUID = new List<string>();
			// Global states come only from the new structure. No shared property is added for them
			// here; only the global state property name is recorded under each global state id in
			// LoxoneIdSpNameMap.
			if ((newStructure != null) && (newStructure.GlobalStates != null) )
			{
				// The dictionary key is not used, because the ids are in the values. A value is
				// either one id string or a list whose string items are ids, and any other value
				// type is skipped.
				foreach (String guuid in newStructure.GlobalStates.States.Keys)
				{
					Object o = newStructure.GlobalStates.States[guuid];
					// The check is an exact type comparison, not an "is" test, so a List<string>
					// or any other collection type falls through both branches and is ignored. A
					// null value would throw on GetType, and nothing here catches it, so Trim
					// would abort.
					if (o.GetType() == typeof(String))
					{
						String gsid = Convert.ToString(o);
						// An id that is already present gets the name appended rather than
						// replaced. Calling Trim twice with the same structure therefore leaves
						// the same global state name twice in that id's list.
						if(!LoxoneIdSpNameMap.ContainsKey(gsid))
						{
							LoxoneIdSpNameMap.Add(gsid, new List<string>() { HelperFunctions.GetGlobalStateSpName(gsid) });
						} else
						{
							LoxoneIdSpNameMap[gsid].Add(HelperFunctions.GetGlobalStateSpName(gsid));
						}
						globalStatesUUID.Add(Convert.ToString(o));
					} else if(o.GetType() == typeof(List<Object>))
					{
						List<Object> gsl = (List<Object>)o;
						// For a list value such as ["g1", 5, "g2"], only g1 and g2 are mapped. The
						// number 5 fails the String test and is dropped.
						foreach (Object guo in gsl)
						{
							if (guo.GetType() == typeof(String))
							{
								String gsid = Convert.ToString(guo);
								// Uses the same append-or-create rule as the single-id branch
								// above.
								if (!LoxoneIdSpNameMap.ContainsKey(gsid))
								{
									LoxoneIdSpNameMap.Add(gsid, new List<string>() { HelperFunctions.GetGlobalStateSpName(gsid) });
								}
								else
								{
									LoxoneIdSpNameMap[gsid].Add(HelperFunctions.GetGlobalStateSpName(gsid));
								}
								globalStatesUUID.Add(Convert.ToString(gsid));
							}
						}
					}
				}
			}

			List<String> oldGlobalStatesUUID = new List<string>();
			if ((oldStructure != null) && (oldStructure.GlobalStates != null))
			{
				foreach (String guuid in oldStructure.GlobalStates.States.Keys)
				{
					Object o = oldStructure.GlobalStates.States[guuid];
					if (o.GetType() == typeof(String))
					{
						oldGlobalStatesUUID.Add(Convert.ToString(o));
					}
					else if (o.GetType() == typeof(List<Object>))
					{
						List<Object> gsl = (List<Object>)o;
						foreach (Object guo in gsl)
						{
							if (guo.GetType() == typeof(String))
							{
								oldGlobalStatesUUID.Add(Convert.ToString(guo));
							}
						}
					}
				}
			}

			//Globalstates End

			if(newStructure != null)
			{
				// Addition pass over the rooms of the new structure. The category difference below
				// is computed for every room, not only for newly added ones, so a category that
				// appears in a room that already existed still gets its properties.
				foreach (String roomuuid in newStructure.Rooms.Keys)
				{
					// A room counts as new when there is no old structure, the old structure has
					// no rooms, or the old room dictionary lacks this UUID. Rooms that already
					// existed keep their two properties untouched.
					if(oldStructure == null || oldStructure.Rooms == null || !oldStructure.Rooms.ContainsKey(roomuuid))
					{
						// Each new room gets a Name and a Type property, both typed string, added
						// with null as the last argument. Command properties further down pass
						// commandReceivedHandler in that place.
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetRoomSpName(roomuuid, "SpNameSuffixName"), typeof(string), null);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetRoomSpName(roomuuid, "SpNameSuffixType"), typeof(string), null);
					}

					// Category sets are rebuilt per room from the candidate lists, not from the
					// structure files. A category belongs to this room exactly when some control
					// in that list has this RoomUUID and that CategoryUUID.
					List<String> newRoomCategories = new List<string>();
					List<String> oldRoomCategories = new List<string>();

					// newList is cast to LoxoneControlsList here. A list of any other type throws
					// InvalidCastException, and because no try surrounds this, Trim aborts.
					foreach (LoxoneControl lxch in ((LoxoneControlsList)newList).Values)
					{
						// RoomUUID is compared with Equals, which is exact and case-sensitive. The
						// Contains check keeps each category UUID in the list at most once.
						if (lxch.RoomUUID.Equals(roomuuid) && !newRoomCategories.Contains(lxch.CategoryUUID))
						{
							newRoomCategories.Add(lxch.CategoryUUID);
						}
					}

					// Old categories are read from oldList whenever oldStructure is null or has a
					// Controls collection. If the old structure has no Controls, oldRoomCategories
					// stays empty and every category found in the room is treated as new.
					if (oldStructure == null || oldStructure.Controls != null)
					{
						// oldList goes through the same unchecked LoxoneControlsList cast as
						// newList.
						foreach (LoxoneControl lxch in ((LoxoneControlsList)oldList).Values)
						{
							if (lxch.RoomUUID.Equals(roomuuid) && !oldRoomCategories.Contains(lxch.CategoryUUID))
							{
								oldRoomCategories.Add(lxch.CategoryUUID);
							}
						}
					}

					// Only the difference is added. Example: room R with new categories {A, B} and
					// old categories {A, C} adds the three properties for B only. A is left alone,
					// and C is handled by the removal pass below.
					foreach (String catuuid in newRoomCategories)
					{
						// Controls whose CategoryUUID is the empty string get no category
						// properties.
						if (catuuid != "" && !oldRoomCategories.Contains(catuuid))
						{
							// Category property names are built from both the room UUID and the
							// category UUID. One category used in two rooms therefore gets two
							// separate sets of Name, Type and Color properties.
							spbag.AddSharedProperty(delcompid, HelperFunctions.GetCategorySpName(roomuuid, catuuid, "SpNameSuffixName"), typeof(string), null);
							spbag.AddSharedProperty(delcompid, HelperFunctions.GetCategorySpName(roomuuid, catuuid, "SpNameSuffixType"), typeof(string), null);
							spbag.AddSharedProperty(delcompid, HelperFunctions.GetCategorySpName(roomuuid, catuuid, "SpNameSuffixColor"), typeof(string), null);
						}
					
					}

				}
			}

			if(oldStructure != null)
			{
				// Removal pass over the rooms of the old structure, mirroring the addition pass.
				// Rooms missing from the new structure lose their two properties, and categories
				// that disappeared from a room lose their three.
				foreach (String roomuuid in oldStructure.Rooms.Keys)
				{
					// A null newStructure, or one without rooms, makes every old room count as
					// removed.
					if (newStructure == null || newStructure.Rooms == null || !newStructure.Rooms.ContainsKey(roomuuid))
					{
						// RemoveSp gets the room UUID as its first argument here; the control
						// removals further down pass the candidate's name instead. The property
						// name comes from the same GetRoomSpName calls used when adding, so the
						// two sides match.
						RemoveSp(roomuuid, spbag, cfac, HelperFunctions.GetRoomSpName(roomuuid, "SpNameSuffixName"));
						RemoveSp(roomuuid, spbag, cfac, HelperFunctions.GetRoomSpName(roomuuid, "SpNameSuffixType"));
					}

					// The category lists are recomputed rather than reused from the addition pass,
					// because this loop walks a different set of rooms.
					List<String> newRoomCategories = new List<string>();
					List<String> oldRoomCategories = new List<string>();

					foreach (LoxoneControl lxch in ((LoxoneControlsList)newList).Values)
					{
						if (lxch.RoomUUID.Equals(roomuuid) && !newRoomCategories.Contains(lxch.CategoryUUID))
						{
							newRoomCategories.Add(lxch.CategoryUUID);
						}
					}

					// This is the same guard as in the addition pass. The block only runs with a
					// non-null oldStructure, so here it depends on oldStructure.Controls being
					// set; otherwise oldRoomCategories stays empty and no category of this room is
					// removed.
					if (oldStructure == null || oldStructure.Controls != null)
					{
						foreach (LoxoneControl lxch in ((LoxoneControlsList)oldList).Values)
						{
							if (lxch.RoomUUID.Equals(roomuuid) && !oldRoomCategories.Contains(lxch.CategoryUUID))
							{
								oldRoomCategories.Add(lxch.CategoryUUID);
							}
						}
					}

					// Continuing the example: category C, present in oldList for room R but absent
					// from newList, loses its Name, Type and Color properties. If R itself was
					// removed, every category that had controls in R in oldList but none in
					// newList is removed too.
					foreach (String catuuid in oldRoomCategories)
					{
						if (catuuid != "" && !newRoomCategories.Contains(catuuid))
						{
							// These names are built with the same GetCategorySpName arguments as
							// in the addition pass, so each removal targets the exact property
							// added earlier.
							RemoveSp(roomuuid, spbag, cfac, HelperFunctions.GetCategorySpName(roomuuid, catuuid, "SpNameSuffixName"));
							RemoveSp(roomuuid, spbag, cfac, HelperFunctions.GetCategorySpName(roomuuid, catuuid, "SpNameSuffixType"));
							RemoveSp(roomuuid, spbag, cfac, HelperFunctions.GetCategorySpName(roomuuid, catuuid, "SpNameSuffixColor"));
						}

					}
				}
			}

			// newControlList is filled from oldStructure's controls and is the lookup used by the
			// removal loop. A removed control's states are therefore read from the old structure.
			Dictionary<String, Control> newControlList = new Dictionary<string, Control>();
			if(oldStructure != null)
			{
				foreach (Control lxc in oldStructure.Controls.Values)
				{
					// AddControlsWithSubcontrols receives each top-level control together with the
					// target dictionary. The lookups further down query it by control UUID.
					AddControlsWithSubcontrols(lxc, newControlList);
				}
			}

			// oldControlList is filled from newStructure's controls and serves the addition loop.
			// A new control's states therefore come from the new structure.
			Dictionary<String, Control> oldControlList = new Dictionary<string, Control>();
			if (newStructure != null)
			{
				foreach (Control lxc in newStructure.Controls.Values)
				{
					AddControlsWithSubcontrols(lxc, oldControlList);
				}
			}

			// Both lists start empty. Only the call below writes to them, and the two loops that
			// follow only read them.
			List<ISharedPropertyCandidate> added = new List<ISharedPropertyCandidate>();
			List<ISharedPropertyCandidate> removed = new List<ISharedPropertyCandidate>();

			// The loops below act only on what this call places in added and removed. Candidates
			// it leaves out of both lists are not touched again by this method.
			CompareListsAndUpdateEqualSharedProperties(newList, oldList, added, removed, spbag, newControlList, oldControlList);

			// Removals run before additions. Each removed candidate is taken out of oldList after
			// its properties are removed, whether or not that removal threw.
			foreach (ISharedPropertyCandidate toRemoveCandidate in removed)
			{
				// The cast is outside the try. A candidate that is not a LoxoneControl throws
				// InvalidCastException out of Trim instead of being logged.
				LoxoneControl toRemove = (LoxoneControl) toRemoveCandidate;
				// Any exception in this block, including one from a null Type, ends the removal of
				// that control's remaining properties only. It is logged and the loop moves on to
				// the next candidate.
				try
				{
					// Every added control got a Name and a Value property whatever its type, so
					// both are removed first.
					RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlSpName(toRemove, "SpNameSuffixName"));
					RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlSpName(toRemove, "SpNameSuffixValue"));

					// Type matching is case-insensitive through ToLower but otherwise exact:
					// "Dimmer" and "DIMMER" both select the dimmer branch. A type not named in any
					// branch has no command properties to remove.
					if (toRemove.Type.ToLower().Equals("alarm"))
					{
						// Each branch removes the same command names that the matching branch of
						// the addition loop creates. A command added on one side needs the same
						// name on the other, or its property stays behind when the control goes
						// away.
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandAlarmOnOff"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandAlarmDelayedOn"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandAlarmQuit"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandAlarmMovementOnOff"));
					}
					else if (toRemove.Type.ToLower().Equals("alarmclock"))
					{
						// Alarm clock removes nine commands, matching the nine created for it
						// below.
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandAlarmClockSnooze"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandAlarmClockDismiss"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandAlarmClockOnOff"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandAlarmClockPrepDuration"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandAlarmClockRingDuration"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandAlarmClockSnoozeDuration"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandAlarmClockBeepOnOff"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandAlarmClockBrightnessInactive"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandAlarmClockBrightnessActive"));
					}
					else if (toRemove.Type.ToLower().Equals("audiozone"))
					{
						// Audio zone removes its twelve playback, volume and power commands.
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandAudioZoneVolume"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandAudioZoneVolumeStep"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandAudioZonePrevious"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandAudioZoneNext"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandAudioZonePlay"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandAudioZonePause"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandAudioZoneShuffle"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandAudioZoneRepeat"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandAudioZoneOnOff"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandAudioZoneWakeup"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandAudioZoneStandby"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandAudioZoneSource"));
					}
					else if (toRemove.Type.ToLower().Equals("carcharger"))
					{
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandCarChargerOnOff"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandCarChargerLimitMode"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandCarChargerLimit"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandCarChargerProfile"));
					}
					else if (toRemove.Type.ToLower().Equals("climatecontroller"))
					{
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandClimateCotrolerResetMainenance"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandClimateCotrolerSetServiceMode"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandClimateCotrolerVentilation"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandClimateCotrolerAutomode"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandClimateCotrolerSetHeatingBoundary"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandClimateCotrolerSetCoolingBoundary"));
					}
					else if (toRemove.Type.ToLower().Equals("colorpickerv2"))
					{
						// The colorpickerv2 and colorpicker branches both remove the three
						// HsvRgbSet names. Because equality is exact, a control matches only one
						// of the two branches.
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandColorPickerV2SetBrightness"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandColorPickerV2SetBrightness255"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandColorPickerV2SetHsvHue"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandColorPickerV2SetHsvSaturation"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandColorPickerV2SetHsvValue"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandColorPickerV2SetBrightnessBrightness"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandColorPickerV2SetBrightnessTemperature"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandColorPickerHsvRgbSetR"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandColorPickerHsvRgbSetG"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandColorPickerHsvRgbSetB"));
					}
					else if (toRemove.Type.ToLower().Equals("colorpicker"))
					{
						// The plain colorpicker branch removes the Lumitech-named brightness
						// commands, where colorpickerv2 removes V2-named ones. The names only need
						// to match their own addition branch.
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandColorPickerOnOff"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandColorPickerSetHsvHue"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandColorPickerSetHsvSaturation"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandColorPickerSetHsvValue"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandColorPickerLumitechSetBrightnessBrightness"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandColorPickerLumitechSetBrightnessTemperature"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandColorPickerHsvRgbSetR"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandColorPickerHsvRgbSetG"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandColorPickerHsvRgbSetB"));
					}
					else if (toRemove.Type.ToLower().Equals("dimmer"))
					{
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandDimmerOnOff"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandDimmerDimValue"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandDimmerDimValue255"));
					}
					else if (toRemove.Type.ToLower().Equals("fancontroller"))
					{
						// The fan controller has two groups of command names, SetMode and
						// SetMode2, and both are removed.
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandFanSetModeMode"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandFanSetModeDuration"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandFanSetMode2Duration"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandFanSetMode2Speed"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandFanSetMode2VentMode"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandFanSetMode2HeatExchanger"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandFanSetMode2Trigger"));
					}
					else if (toRemove.Type.ToLower().Equals("gate"))
					{
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandGateOpenClose"));
					}
					else if (toRemove.Type.ToLower().Equals("hourcounter"))
					{
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameHourcounterReset"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameHourcounterResetAll"));
					}
					else if (toRemove.Type.ToLower().Equals("intelligentroomcontrollerv2"))
					{
						// intelligentroomcontrollerv2 and intelligentroomcontroller are separate
						// exact matches. Checking the V2 name first has no effect on which branch
						// is chosen, and the same holds for lightcontrollerv2 and colorpickerv2.
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandIRCV2OverrideMode"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandIRCV2OverrideDuration"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandIRCV2OverrideManualTemp"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandIRCV2OverrideStartStop"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandIRCV2SetComfortTemperature"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandIRCV2SetComfortTolerance"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandIRCV2SetAbsentMinTemperature"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandIRCV2SetAbsentMaxTemperature"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandIRCV2SetManualTemperature"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandIRCV2SetOperatingMode"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandIRCV2SetComfortModeTemperatur"));
					}
					else if (toRemove.Type.ToLower().Equals("intelligentroomcontroller"))
					{
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandIRCSetOperatingMode"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandIRCSetServiceMode"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandIRCStartStopTimer"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandIRCSetTemperature"));
					}
					else if (toRemove.Type.ToLower().Equals("intercom"))
					{
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandIntercomAnswer"));
					}
					else if (toRemove.Type.ToLower().Equals("jalousie"))
					{
						// Jalousie removes six movement commands, matching the six created for it.
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandJalousieFullUp"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandJalousieFullDown"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandJalousieUp"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandJalousieDown"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandJalousieShade"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandJalousieAuto"));
					}
					else if (toRemove.Type.ToLower().Equals("nfccodetouch"))
					{
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandNfcCodeTouchTriggerOutput"));
					}
					else if (toRemove.Type.ToLower().Equals("lightcontrollerv2"))
					{
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandLCV2SetMood"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandLCV2AddMood"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandLCV2RemoveMood"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandLCV2NextMood"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandLCV2PreviousMood"));
					}
					else if (toRemove.Type.ToLower().Equals("lightcontroller"))
					{
						// The lightcontroller branch removes the ILC-named scene-stepping commands
						// along with the LC-named ones, the same four names its addition branch
						// creates.
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandLCOnOff"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandLCSceneCall"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandILCNextScene"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandILCPreviousScene"));
					}
					else if (toRemove.Type.ToLower().Equals("lightscenergb"))
					{
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandLCRGBOnOff"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandLCRGBCallScene"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandLCRGBSaveScene"));
					}
					else if (toRemove.Type.ToLower().Equals("meter"))
					{
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandMeterReset"));
					}
					else if (toRemove.Type.ToLower().Equals("poolcontroller"))
					{
						// The pool branch lists its command names in the same order as the pool
						// addition branch.
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandPoolCoverOpenClose"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandPoolSetOperatingMode"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandPoolSetTempMode"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandPoolEcoOnOff"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandPoolTargetTemp"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandPoolFilter"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandPoolBackwash"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandPoolCirculate"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandPoolDrain"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandPoolValvePosition"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandPoolPumpOnOff"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandPoolDrainValveOpenClose"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandPoolReset"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandPoolChildLockOnOff"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandPoolDelayTime"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandPoolFilterTime"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandPoolBackwashTime"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandPoolRinseTime"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandPoolCirculateTime"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandPoolDrainTime"));	
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandPoolAproveHeatingOnOff"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandPoolAproveHeatingOnOff"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandPoolSkipDelay"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandPoolAckError"));
					}
					else if (toRemove.Type.ToLower().Equals("pushbutton"))
					{
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandPushButtonOnOff"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandPushButtonPulse"));
					}
					else if (toRemove.Type.ToLower().Equals("radio"))
					{
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandRadioReset"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandRadioId"));
					}
					else if (toRemove.Type.ToLower().Equals("remote"))
					{
						// Remote removes the largest set of commands of all branches, one per name
						// created in its addition branch.
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandRemoteMode"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandRemoteOn"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandRemoteOff"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandRemoteMute"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandRemotePlay"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandRemotePause"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandRemoteStop"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandRemoteRewind"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandRemotePrevious"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandRemoteNext"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandRemoteForward"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandRemoteMenu"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandRemoteInfo"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandRemoteExit"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandRemoteGuide"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandRemoteVolPlus"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandRemoteVolMinus"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandRemotePrgMinus"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandRemotePrgPlus"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandRemoteReturn"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandRemoteBtnRed"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandRemoteBtnBlue"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandRemoteBtnYellow"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandRemoteBtnGreen"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandRemoteDirOk"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandRemoteDirUp"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandRemoteDirDown"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandRemoteDirLeft"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandRemoteDirRight"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandRemoteDigit"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandRemoteNumber"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandRemoteReset"));
					}
					else if (toRemove.Type.ToLower().Equals("sauna"))
					{
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandSaunaOnOff"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandSaunaFanOnOff"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandSaunaSetTemperature"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandSaunaSetHumidity"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandSaunaSetMode"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandSaunaNextState"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandSaunaStartTimer"));
					}
					else if (toRemove.Type.ToLower().Equals("slider"))
					{
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandSliderPosition"));
					}
					else if (toRemove.Type.ToLower().Equals("smokealarm"))
					{
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandSmokeAlarmMute"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandSmokeAlarmQuit"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandSmokeAlarmServiceMode"));
					}
					else if (toRemove.Type.ToLower().Equals("switch"))
					{
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandSwitchOnOff"));
					}
					else if (toRemove.Type.ToLower().Equals("timedswitch"))
					{
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandTimedSwitchOnOff"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandTimedSwitchPulse"));
					}
					else if (toRemove.Type.ToLower().Equals("updownleftrightdigital"))
					{
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandUDLRDUpOnOff"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandUDLRDPulseUp"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandUDLRDDownOnOff"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandUDLRDPulseDown"));
					}
					else if (toRemove.Type.ToLower().Equals("updownleftrightanalog"))
					{
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandUDLRAValue"));
					}
					else if (toRemove.Type.ToLower().Equals("valueselector"))
					{
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandValueSelectorValue"));
					}
					else if (toRemove.Type.ToLower().Equals("ventilation"))
					{
						// Ventilation removes the timer, absence, presence and filter-change
						// commands created for it.
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandVentilationSetTimerIntervall"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandVentilationSetTimerSpeed"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandVentilationSetTimerMode"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandVentilationSetTimerProfile"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandVentilationSetTimerTrigger"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandVentilationSetAbsenceMin"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandVentilationSetAbsenceMax"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandVentilationSetPresenceMin"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandVentilationSetPresenceMax"));
						RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlCommandsSpName(toRemove, "SpNameCommandVentilationAckFilterChange"));
					}

					// States are removed only when the control is found in newControlList, which
					// holds the old structure's controls. A candidate whose UUID is missing there
					// loses just its Name, Value and command properties.
					Control c = null;

					if (newControlList.Keys.Contains(toRemove.UUID))
					{
						c = newControlList[toRemove.UUID];
						// Each entry maps a state key to one state UUID string or to a list of
						// them. The sensors key is skipped, compared case-insensitively, so sensor
						// states never have properties to remove.
						foreach (String s in c.States.States.Keys)
						{
							if (!s.ToLower().Equals("sensors"))
							{
								Object o = c.States.States[s];
								// As with global states, the value type is compared exactly: only
								// a String or a List<Object> is handled, and other values are
								// skipped.
								if (o.GetType() == typeof(String))
								{
									// The state property name comes from the control and the state
									// UUID through the same helper the addition loop uses.
									RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlStatesSpName(toRemove, Convert.ToString(o)));

									// The color and position key tests are case-sensitive, unlike
									// the sensors test. A key spelled "Color" has its plain state
									// property removed but not the derived ones, which matches how
									// the addition loop created them.
									if (s == "color")
									{
										// Both color picker types carry six derived state
										// properties (R, G, B, H, S and V), added next to the
										// color state under fixed names rather than a state UUID.
										// All six are removed here.
										if (c.Type.ToLower().Equals("colorpicker") || c.Type.ToLower().Equals("colorpickerv2"))
										{
											RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlStatesSpName(toRemove, "SpNameStateColorPickerHsvRgbR"));
											RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlStatesSpName(toRemove, "SpNameStateColorPickerHsvRgbG"));
											RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlStatesSpName(toRemove, "SpNameStateColorPickerHsvRgbB"));
											RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlStatesSpName(toRemove, "SpNameStateColorPickerHsvH"));
											RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlStatesSpName(toRemove, "SpNameStateColorPickerHsvS"));
											RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlStatesSpName(toRemove, "SpNameStateColorPickerHsvV"));
										}
									}

									// A dimmer or jalousie with a position state also has one
									// extra 255-suffixed property, added beside its position
									// state.
									if (s == "position" && c.Type.ToLower().Equals("dimmer"))
									{
										RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlStatesSpName(toRemove, "SpNameStateDimmerDim255"));
									}

									if (s == "position" && c.Type.ToLower().Equals("jalousie"))
									{
										RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlStatesSpName(toRemove, "SpNameStateJalousiePosition255"));
									}

								}
								else if (o.GetType() == typeof(List<Object>))
								{
									// List entries are removed one by one, and non-string items
									// are skipped, just as they were skipped when the properties
									// were added.
									List<Object> ol = (List<Object>)o;
									foreach (Object ov in ol)
									{
										if (ov.GetType() == typeof(String))
										{
											RemoveSp(toRemoveCandidate.GetName(), spbag, cfac, HelperFunctions.GetControlStatesSpName(toRemove, Convert.ToString(ov)));
										}

									}
								}
							}
						}
					}
				}
				catch(Exception e)
				{
					// Only the message is logged, without a stack trace, and nothing is rethrown.
					SimpleTrace.Error("Exception removing SPs for channel " + toRemove.Name + ": " + e.Message);
				}
				// This runs outside the try, so oldList loses the candidate even when removing its
				// properties failed partway.
				oldList.RemoveCandidate(toRemoveCandidate);
			}

			// Additions run after all removals. Each added candidate is appended to oldList at the
			// end of its iteration, whether or not all its properties were created.
			foreach (ISharedPropertyCandidate newCandidate in added)
			{
				// The cast is outside the try, as in the removal loop, so a candidate that is not
				// a LoxoneControl throws out of Trim.
				LoxoneControl newlxch = (LoxoneControl)newCandidate;
				try
				{
					//Write to dictionary Start
					if (!LoxoneIdSpNameMap.ContainsKey(newlxch.UUID))
					{
						// The control UUID is mapped to its Value property name, not its Name
						// property. A UUID already present from an earlier call gets the name
						// appended, so repeated calls make its list grow.
						LoxoneIdSpNameMap.Add(newlxch.UUID, new List<string>() { HelperFunctions.GetControlSpName(newlxch, "SpNameSuffixValue") });
					} else
					{
						LoxoneIdSpNameMap[newlxch.UUID].Add(HelperFunctions.GetControlSpName(newlxch, "SpNameSuffixValue"));
					}
					//Write to dictionary End


					spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlSpName(newlxch, "SpNameSuffixName"), typeof(string), null);
					// Value is typed double for every control type and Name is typed string.
					// Neither gets commandReceivedHandler; it goes only to the per-type command
					// properties below.
					spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlSpName(newlxch, "SpNameSuffixValue"), typeof(double), null);

					// Command properties use the other AddSharedProperty overload: null third,
					// then an array of types, then commandReceivedHandler. A type matching no
					// branch ends with only Name and Value. Example: an "alarm" control gets four
					// commands, OnOff and DelayedOn with bool and byte, Quit with object, and
					// MovementOnOff with bool.
					if (newlxch.Type.ToLower().Equals("alarm"))
					{
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandAlarmOnOff"), null, new Type[] { typeof(bool), typeof(byte) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandAlarmDelayedOn"), null, new Type[] { typeof(bool), typeof(byte) }, commandReceivedHandler);
						// Commands registered with typeof(object) are not tied to a specific value
						// type. Across the branches these are the ones named like actions, such as
						// Quit, Next, Play, Reset, Pulse and Trigger.
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandAlarmQuit"), null, new Type[] { typeof(object) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandAlarmMovementOnOff"), null, new Type[] { typeof(bool) }, commandReceivedHandler);
					}
					else if (newlxch.Type.ToLower().Equals("alarmclock"))
					{
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandAlarmClockSnooze"), null, new Type[] { typeof(object), typeof(byte) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandAlarmClockDismiss"), null, new Type[] { typeof(object), typeof(byte) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandAlarmClockOnOff"), null, new Type[] { typeof(bool) }, commandReceivedHandler);
						// The alarm clock durations use ushort (0 to 65535), wider than the byte
						// range of 0 to 255 used for mode-like selectors elsewhere.
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandAlarmClockPrepDuration"), null, new Type[] { typeof(ushort) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandAlarmClockRingDuration"), null, new Type[] { typeof(ushort) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandAlarmClockSnoozeDuration"), null, new Type[] { typeof(ushort) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandAlarmClockBeepOnOff"), null, new Type[] { typeof(bool) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandAlarmClockBrightnessInactive"), null, new Type[] { typeof(bool) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandAlarmClockBrightnessActive"), null, new Type[] { typeof(bool) }, commandReceivedHandler);
					}
					else if (newlxch.Type.ToLower().Equals("audiozone"))
					{
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandAudioZoneVolume"), null, new Type[] { typeof(byte) }, commandReceivedHandler);
						// VolumeStep is sbyte, so negative steps fit: -128 to 127 covers a step of
						// -5, which a byte (0 to 255) cannot hold.
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandAudioZoneVolumeStep"), null, new Type[] { typeof(sbyte) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandAudioZonePrevious"), null, new Type[] { typeof(object) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandAudioZoneNext"), null, new Type[] { typeof(object) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandAudioZonePlay"), null, new Type[] { typeof(object) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandAudioZonePause"), null, new Type[] { typeof(object) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandAudioZoneShuffle"), null, new Type[] { typeof(object) }, commandReceivedHandler);
						// Repeat and Source take byte, so they carry a number, while Previous,
						// Next, Play and Pause take object.
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandAudioZoneRepeat"), null, new Type[] { typeof(byte) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandAudioZoneOnOff"), null, new Type[] { typeof(bool) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandAudioZoneWakeup"), null, new Type[] { typeof(object) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandAudioZoneStandby"), null, new Type[] { typeof(object) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandAudioZoneSource"), null, new Type[] { typeof(byte) }, commandReceivedHandler);
					}
					else if (newlxch.Type.ToLower().Equals("carcharger"))
					{
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandCarChargerOnOff"), null, new Type[] { typeof(bool) }, commandReceivedHandler);
						// LimitMode and Profile are byte selectors, and Limit is ushort, so it can
						// go above 255.
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandCarChargerLimitMode"), null, new Type[] { typeof(byte) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandCarChargerLimit"), null, new Type[] { typeof(ushort) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandCarChargerProfile"), null, new Type[] { typeof(byte) }, commandReceivedHandler);
					}
					else if (newlxch.Type.ToLower().Equals("climatecontroller"))
					{
						// The climate controller's maintenance reset takes object, its two
						// switches take bool, and the mode and both boundaries take byte.
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandClimateCotrolerResetMainenance"), null, new Type[] { typeof(object) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandClimateCotrolerSetServiceMode"), null, new Type[] { typeof(bool) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandClimateCotrolerVentilation"), null, new Type[] { typeof(bool) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandClimateCotrolerAutomode"), null, new Type[] { typeof(byte) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandClimateCotrolerSetHeatingBoundary"), null, new Type[] { typeof(byte) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandClimateCotrolerSetCoolingBoundary"), null, new Type[] { typeof(byte) }, commandReceivedHandler);
					}
					else if (newlxch.Type.ToLower().Equals("colorpickerv2"))
					{
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandColorPickerV2SetBrightness"), null, new Type[] { typeof(byte) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandColorPickerV2SetBrightness255"), null, new Type[] { typeof(byte) }, commandReceivedHandler);
						// Hue is ushort while saturation and value are byte. A byte holds 0 to 255
						// only, so a hue of 300 needs the wider type, and the brightness
						// temperature below is ushort for the same range reason.
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandColorPickerV2SetHsvHue"), null, new Type[] { typeof(ushort) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandColorPickerV2SetHsvSaturation"), null, new Type[] { typeof(byte) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandColorPickerV2SetHsvValue"), null, new Type[] { typeof(byte) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandColorPickerV2SetBrightnessBrightness"), null, new Type[] { typeof(byte) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandColorPickerV2SetBrightnessTemperature"), null, new Type[] { typeof(ushort) }, commandReceivedHandler);
						// The HsvRgbSet names are shared by colorpicker and colorpickerv2. Each is
						// built with the control, so two pickers still get distinct properties.
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandColorPickerHsvRgbSetR"), null, new Type[] { typeof(byte) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandColorPickerHsvRgbSetG"), null, new Type[] { typeof(byte) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandColorPickerHsvRgbSetB"), null, new Type[] { typeof(byte) }, commandReceivedHandler);
					}
					else if (newlxch.Type.ToLower().Equals("colorpicker"))
					{
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandColorPickerOnOff"), null, new Type[] { typeof(bool) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandColorPickerSetHsvHue"), null, new Type[] { typeof(ushort) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandColorPickerSetHsvSaturation"), null, new Type[] { typeof(byte) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandColorPickerSetHsvValue"), null, new Type[] { typeof(byte) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandColorPickerLumitechSetBrightnessBrightness"), null, new Type[] { typeof(byte) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandColorPickerLumitechSetBrightnessTemperature"), null, new Type[] { typeof(ushort) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandColorPickerHsvRgbSetR"), null, new Type[] { typeof(byte) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandColorPickerHsvRgbSetG"), null, new Type[] { typeof(byte) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandColorPickerHsvRgbSetB"), null, new Type[] { typeof(byte) }, commandReceivedHandler);
					}
					else if (newlxch.Type.ToLower().Equals("dimmer"))
					{
						// DimValue and DimValue255 are both byte commands. The 255 variant sits
						// beside the SpNameStateDimmerDim255 state property added further down for
						// dimmers with a position state.
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandDimmerOnOff"), null, new Type[] { typeof(bool) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandDimmerDimValue"), null, new Type[] { typeof(byte) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandDimmerDimValue255"), null, new Type[] { typeof(byte) }, commandReceivedHandler);
					}
					else if (newlxch.Type.ToLower().Equals("fancontroller"))
					{
						// The fan controller splits into SetMode and SetMode2 groups: durations
						// and speed are ushort, modes and the heat exchanger are byte, and the
						// trigger is object.
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandFanSetModeMode"), null, new Type[] { typeof(byte) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandFanSetModeDuration"), null, new Type[] { typeof(ushort) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandFanSetMode2Duration"), null, new Type[] { typeof(ushort) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandFanSetMode2Speed"), null, new Type[] { typeof(ushort) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandFanSetMode2VentMode"), null, new Type[] { typeof(byte) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandFanSetMode2HeatExchanger"), null, new Type[] { typeof(byte) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandFanSetMode2Trigger"), null, new Type[] { typeof(object) }, commandReceivedHandler);
					}
					else if (newlxch.Type.ToLower().Equals("gate"))
					{
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandGateOpenClose"), null, new Type[] { typeof(bool) }, commandReceivedHandler);
					}
					else if (newlxch.Type.ToLower().Equals("hourcounter"))
					{
						// Both hour counter resets take object.
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameHourcounterReset"), null, new Type[] { typeof(object) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameHourcounterResetAll"), null, new Type[] { typeof(object) }, commandReceivedHandler);
					}
					else if (newlxch.Type.ToLower().Equals("intelligentroomcontrollerv2"))
					{
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandIRCV2OverrideMode"), null, new Type[] { typeof(byte) }, commandReceivedHandler);
						// OverrideDuration is uint, as is RemoteNumber further down. These are the
						// only unsigned 32-bit commands in this method.
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandIRCV2OverrideDuration"), null, new Type[] { typeof(uint) }, commandReceivedHandler);
						// Temperature setpoints use float in the room controller, pool and sauna
						// branches, as do slider position and the value selector values, so
						// fractional values such as 21.5 can be sent.
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandIRCV2OverrideManualTemp"), null, new Type[] { typeof(float) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandIRCV2OverrideStartStop"), null, new Type[] { typeof(bool) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandIRCV2SetComfortTemperature"), null, new Type[] { typeof(float) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandIRCV2SetComfortTolerance"), null, new Type[] { typeof(float) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandIRCV2SetAbsentMinTemperature"), null, new Type[] { typeof(float) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandIRCV2SetAbsentMaxTemperature"), null, new Type[] { typeof(float) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandIRCV2SetManualTemperature"), null, new Type[] { typeof(float) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandIRCV2SetOperatingMode"), null, new Type[] { typeof(byte) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandIRCV2SetComfortModeTemperatur"), null, new Type[] { typeof(float) }, commandReceivedHandler);

					}
					else if (newlxch.Type.ToLower().Equals("intelligentroomcontroller"))
					{
						// The older room controller registers operating and service modes as byte,
						// its timer as bool and its temperature as float.
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandIRCSetOperatingMode"), null, new Type[] { typeof(byte) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandIRCSetServiceMode"), null, new Type[] { typeof(byte) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandIRCStartStopTimer"), null, new Type[] { typeof(bool) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandIRCSetTemperature"), null, new Type[] { typeof(float) }, commandReceivedHandler);
					}
					else if (newlxch.Type.ToLower().Equals("intercom"))
					{
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandIntercomAnswer"), null, new Type[] { typeof(object) }, commandReceivedHandler);
					}
					else if (newlxch.Type.ToLower().Equals("jalousie"))
					{
						// FullUp, FullDown and Shade take object, while Up, Down and Auto take
						// bool, so only the second group carries a true/false value.
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandJalousieFullUp"), null, new Type[] { typeof(object) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandJalousieFullDown"), null, new Type[] { typeof(object) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandJalousieUp"), null, new Type[] { typeof(bool) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandJalousieDown"), null, new Type[] { typeof(bool) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandJalousieShade"), null, new Type[] { typeof(object) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandJalousieAuto"), null, new Type[] { typeof(bool) }, commandReceivedHandler);
					}
					else if (newlxch.Type.ToLower().Equals("nfccodetouch"))
					{
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandNfcCodeTouchTriggerOutput"), null, new Type[] { typeof(byte) }, commandReceivedHandler);
					}
					else if (newlxch.Type.ToLower().Equals("lightcontrollerv2"))
					{
						// Set, add and remove mood take a byte mood number, while next and
						// previous take object.
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandLCV2SetMood"), null, new Type[] { typeof(byte) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandLCV2AddMood"), null, new Type[] { typeof(byte) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandLCV2RemoveMood"), null, new Type[] { typeof(byte) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandLCV2NextMood"), null, new Type[] { typeof(object) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandLCV2PreviousMood"), null, new Type[] { typeof(object) }, commandReceivedHandler);
					}
					else if (newlxch.Type.ToLower().Equals("lightcontroller"))
					{
						// The lightcontroller branch mixes LC and ILC name prefixes. The removal
						// branch uses the same four names, so both sides stay consistent.
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandLCOnOff"), null, new Type[] { typeof(bool) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandLCSceneCall"), null, new Type[] { typeof(byte) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandILCNextScene"), null, new Type[] { typeof(object) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandILCPreviousScene"), null, new Type[] { typeof(object) }, commandReceivedHandler);
					}
					else if (newlxch.Type.ToLower().Equals("lightscenergb"))
					{
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandLCRGBOnOff"), null, new Type[] { typeof(bool) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandLCRGBCallScene"), null, new Type[] { typeof(byte) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandLCRGBSaveScene"), null, new Type[] { typeof(byte) }, commandReceivedHandler);
					}
					else if (newlxch.Type.ToLower().Equals("meter"))
					{
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandMeterReset"), null, new Type[] { typeof(object) }, commandReceivedHandler);
					}
					else if (newlxch.Type.ToLower().Equals("poolcontroller"))
					{
						// The pool branch's *Time commands are ushort, its setpoint is float, its
						// switches are bool, its modes and valve position are byte, and its
						// one-shot actions are object.
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandPoolCoverOpenClose"), null, new Type[] { typeof(bool) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandPoolSetOperatingMode"), null, new Type[] { typeof(byte) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandPoolSetTempMode"), null, new Type[] { typeof(byte) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandPoolEcoOnOff"), null, new Type[] { typeof(bool) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandPoolTargetTemp"), null, new Type[] { typeof(float) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandPoolFilter"), null, new Type[] { typeof(object) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandPoolBackwash"), null, new Type[] { typeof(object) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandPoolCirculate"), null, new Type[] { typeof(object) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandPoolDrain"), null, new Type[] { typeof(object) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandPoolValvePosition"), null, new Type[] { typeof(byte) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandPoolPumpOnOff"), null, new Type[] { typeof(bool) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandPoolDrainValveOpenClose"), null, new Type[] { typeof(bool) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandPoolReset"), null, new Type[] { typeof(object) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandPoolChildLockOnOff"), null, new Type[] { typeof(bool) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandPoolDelayTime"), null, new Type[] { typeof(ushort) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandPoolFilterTime"), null, new Type[] { typeof(ushort) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandPoolBackwashTime"), null, new Type[] { typeof(ushort) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandPoolRinseTime"), null, new Type[] { typeof(ushort) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandPoolCirculateTime"), null, new Type[] { typeof(ushort) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandPoolDrainTime"), null, new Type[] { typeof(ushort) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandPoolAproveHeatingOnOff"), null, new Type[] { typeof(bool) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandPoolAproveHeatingOnOff"), null, new Type[] { typeof(bool) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandPoolSkipDelay"), null, new Type[] { typeof(object) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandPoolAckError"), null, new Type[] { typeof(object) }, commandReceivedHandler);
					}
					else if (newlxch.Type.ToLower().Equals("pushbutton"))
					{
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandPushButtonOnOff"), null, new Type[] { typeof(bool) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandPushButtonPulse"), null, new Type[] { typeof(object) }, commandReceivedHandler);
					}
					else if (newlxch.Type.ToLower().Equals("radio"))
					{
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandRadioReset"), null, new Type[] { typeof(object) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandRadioId"), null, new Type[] { typeof(byte) }, commandReceivedHandler);
					}
					else if (newlxch.Type.ToLower().Equals("remote"))
					{
						// Almost every remote command takes object. The exceptions are Mode and
						// Digit (byte) and Number (uint).
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandRemoteMode"), null, new Type[] { typeof(byte) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandRemoteOn"), null, new Type[] { typeof(object) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandRemoteOff"), null, new Type[] { typeof(object) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandRemoteMute"), null, new Type[] { typeof(object) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandRemotePlay"), null, new Type[] { typeof(object) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandRemotePause"), null, new Type[] { typeof(object) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandRemoteStop"), null, new Type[] { typeof(object) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandRemoteRewind"), null, new Type[] { typeof(object) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandRemotePrevious"), null, new Type[] { typeof(object) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandRemoteNext"), null, new Type[] { typeof(object) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandRemoteForward"), null, new Type[] { typeof(object) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandRemoteMenu"), null, new Type[] { typeof(object) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandRemoteInfo"), null, new Type[] { typeof(object) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandRemoteExit"), null, new Type[] { typeof(object) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandRemoteGuide"), null, new Type[] { typeof(object) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandRemoteVolPlus"), null, new Type[] { typeof(object) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandRemoteVolMinus"), null, new Type[] { typeof(object) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandRemotePrgMinus"), null, new Type[] { typeof(object) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandRemotePrgPlus"), null, new Type[] { typeof(object) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandRemoteReturn"), null, new Type[] { typeof(object) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandRemoteBtnRed"), null, new Type[] { typeof(object) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandRemoteBtnBlue"), null, new Type[] { typeof(object) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandRemoteBtnYellow"), null, new Type[] { typeof(object) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandRemoteBtnGreen"), null, new Type[] { typeof(object) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandRemoteDirOk"), null, new Type[] { typeof(object) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandRemoteDirUp"), null, new Type[] { typeof(object) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandRemoteDirDown"), null, new Type[] { typeof(object) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandRemoteDirLeft"), null, new Type[] { typeof(object) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandRemoteDirRight"), null, new Type[] { typeof(object) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandRemoteDigit"), null, new Type[] { typeof(byte) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandRemoteNumber"), null, new Type[] { typeof(uint) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandRemoteReset"), null, new Type[] { typeof(object) }, commandReceivedHandler);
					}
					else if (newlxch.Type.ToLower().Equals("sauna"))
					{
						// The sauna's on/off switches are bool, temperature and humidity are
						// float, the mode is byte, and next state and start timer are object.
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandSaunaOnOff"), null, new Type[] { typeof(bool) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandSaunaFanOnOff"), null, new Type[] { typeof(bool) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandSaunaSetTemperature"), null, new Type[] { typeof(float) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandSaunaSetHumidity"), null, new Type[] { typeof(float) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandSaunaSetMode"), null, new Type[] { typeof(byte) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandSaunaNextState"), null, new Type[] { typeof(object) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandSaunaStartTimer"), null, new Type[] { typeof(object) }, commandReceivedHandler);
					}
					else if (newlxch.Type.ToLower().Equals("slider"))
					{
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandSliderPosition"), null, new Type[] { typeof(float) }, commandReceivedHandler);
					}
					else if (newlxch.Type.ToLower().Equals("smokealarm"))
					{
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandSmokeAlarmMute"), null, new Type[] { typeof(object) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandSmokeAlarmQuit"), null, new Type[] { typeof(object) }, commandReceivedHandler);
						// The smoke alarm's ServiceMode is ushort, unlike the bool service mode of
						// the climate controller.
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandSmokeAlarmServiceMode"), null, new Type[] { typeof(ushort) }, commandReceivedHandler);
					}
					else if (newlxch.Type.ToLower().Equals("switch"))
					{
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandSwitchOnOff"), null, new Type[] { typeof(bool) }, commandReceivedHandler);
					}
					else if (newlxch.Type.ToLower().Equals("timedswitch"))
					{
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandTimedSwitchOnOff"), null, new Type[] { typeof(bool) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandTimedSwitchPulse"), null, new Type[] { typeof(object) }, commandReceivedHandler);
					}
					else if (newlxch.Type.ToLower().Equals("updownleftrightdigital"))
					{
						// Each direction of the digital up/down control has a bool on/off command
						// and an object pulse command.
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandUDLRDUpOnOff"), null, new Type[] { typeof(bool) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandUDLRDPulseUp"), null, new Type[] { typeof(object) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandUDLRDDownOnOff"), null, new Type[] { typeof(bool) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandUDLRDPulseDown"), null, new Type[] { typeof(object) }, commandReceivedHandler);
					}
					else if (newlxch.Type.ToLower().Equals("updownleftrightanalog"))
					{
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandUDLRAValue"), null, new Type[] { typeof(float) }, commandReceivedHandler);
					}
					else if (newlxch.Type.ToLower().Equals("valueselector"))
					{
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandValueSelectorValue"), null, new Type[] { typeof(float) }, commandReceivedHandler);
					}
					else if (newlxch.Type.ToLower().Equals("ventilation"))
					{
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandVentilationSetTimerIntervall"), null, new Type[] { typeof(ushort) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandVentilationSetTimerSpeed"), null, new Type[] { typeof(byte) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandVentilationSetTimerMode"), null, new Type[] { typeof(byte) }, commandReceivedHandler);
						// TimerProfile is sbyte, so it can carry values down to -128. The absence
						// and presence limits below are int, signed 32-bit.
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandVentilationSetTimerProfile"), null, new Type[] { typeof(sbyte) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandVentilationSetTimerTrigger"), null, new Type[] { typeof(object) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandVentilationSetAbsenceMin"), null, new Type[] { typeof(int) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandVentilationSetAbsenceMax"), null, new Type[] { typeof(int) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandVentilationSetPresenceMin"), null, new Type[] { typeof(int) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandVentilationSetPresenceMax"), null, new Type[] { typeof(int) }, commandReceivedHandler);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlCommandsSpName(newlxch, "SpNameCommandVentilationAckFilterChange"), null, new Type[] { typeof(object) }, commandReceivedHandler);
					}

					// States are registered only when the control is found in oldControlList,
					// which holds the new structure's controls. A candidate missing from it ends
					// with only Name, Value and its commands.
					Control c = null;

					if (oldControlList.ContainsKey(newlxch.UUID))
					{
						c = oldControlList[newlxch.UUID];
						// This walks the same state dictionary layout as the removal loop and
						// skips the sensors key the same way.
						foreach (String s in c.States.States.Keys)
						{
							if (!s.ToLower().Equals("sensors"))
							{
								Object o = c.States.States[s];
								if (o.GetType() == typeof(String))
								{
									// A single state UUID is mapped to its state property name and
									// registered as an object-typed property.
									String stateuuid = Convert.ToString(o);
									// Append-or-create, like the control UUID entry above. A state
									// UUID already in the map from an earlier call gets a second
									// copy of the name.
									if (!LoxoneIdSpNameMap.ContainsKey(stateuuid))
									{
										LoxoneIdSpNameMap.Add(stateuuid, new List<string>() { HelperFunctions.GetControlStatesSpName(newlxch, stateuuid) });
									}
									else
									{
										LoxoneIdSpNameMap[stateuuid].Add(HelperFunctions.GetControlStatesSpName(newlxch, stateuuid));
									}

									// Single-UUID states are typed object, while states coming
									// from a list below are typed string.
									spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlStatesSpName(newlxch, stateuuid), typeof(object), null);

									// The extras depend on the exact, case-sensitive key "color"
									// and on c.Type from the structure control, not on the
									// candidate's Type used for the command branches.
									if (s == "color")
									{
										if (c.Type.ToLower().Equals("colorpicker") || c.Type.ToLower().Equals("colorpickerv2"))
										{
											// Derived color state properties: R, G, B, S and V as
											// byte and H as ushort, the same types as the matching
											// set commands.
											spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlStatesSpName(newlxch, "SpNameStateColorPickerHsvRgbR"), typeof(byte), null);
											spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlStatesSpName(newlxch, "SpNameStateColorPickerHsvRgbG"), typeof(byte), null);
											spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlStatesSpName(newlxch, "SpNameStateColorPickerHsvRgbB"), typeof(byte), null);
											spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlStatesSpName(newlxch, "SpNameStateColorPickerHsvH"), typeof(ushort), null);
											spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlStatesSpName(newlxch, "SpNameStateColorPickerHsvS"), typeof(byte), null);
											spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlStatesSpName(newlxch, "SpNameStateColorPickerHsvV"), typeof(byte), null);
										}
									}

									// A jalousie or dimmer with a position state gets one extra
									// byte property under a fixed 255-suffixed name. It is built
									// from no state UUID, so it is not recorded in
									// LoxoneIdSpNameMap.
									if (s == "position" && c.Type.ToLower().Equals("jalousie"))
									{
										spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlStatesSpName(newlxch, "SpNameStateJalousiePosition255"), typeof(byte), null);
									}

									if (s == "position" && c.Type.ToLower().Equals("dimmer"))
									{
										spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlStatesSpName(newlxch, "SpNameStateDimmerDim255"), typeof(byte), null);
									}

								}
								else if (o.GetType() == typeof(List<Object>))
								{
									// Any exception while handling a list of state UUIDs is
									// swallowed without logging. It stops the rest of that list
									// but not the control's other states or the outer catch.
									try
									{
										List<Object> ol = (List<Object>)o;
										foreach (Object ov in ol)
										{
											// Non-string items are skipped. Each string is mapped
											// in LoxoneIdSpNameMap and registered as a
											// string-typed property.
											if (ov.GetType() == typeof(String))
											{
												String stateuuid = Convert.ToString(ov);
												if (!LoxoneIdSpNameMap.ContainsKey(stateuuid))
												{
													LoxoneIdSpNameMap.Add(stateuuid, new List<string>() { HelperFunctions.GetControlStatesSpName(newlxch, stateuuid) });
												}
												else
												{
													LoxoneIdSpNameMap[stateuuid].Add(HelperFunctions.GetControlStatesSpName(newlxch, stateuuid));
												}
												spbag.AddSharedProperty(delcompid, HelperFunctions.GetControlStatesSpName(newlxch, stateuuid), typeof(string), null);
											}
										}
									} catch { }
								}
							}
						}
					}
				}
				catch (Exception e)
				{
					// Only the exception message is logged. The candidate is still added to
					// oldList below, even if some of its properties were not created.
					SimpleTrace.Error("Exception adding SPs for channel " + newlxch.Name + ": " + e.Message);
				}
				// From here on oldList contains the candidate, so the next call that passes this
				// list as oldList finds it there.
				oldList.AddCandidate(newCandidate);
			}
		}
	}
}
