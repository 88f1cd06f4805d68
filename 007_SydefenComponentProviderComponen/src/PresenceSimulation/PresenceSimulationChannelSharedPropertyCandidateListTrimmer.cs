using System;
using System.Collections;
using System.Collections.Generic;
using Sydefen.Definitions;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.PresenceSimulation;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.ComponentProvider.Components.PresenceSimulation
{
	/// <summary>
	/// Keeps the channel, "_Playback" and "_StatusInput" shared properties of a presence simulation
	/// in step with the channel list.
	/// </summary>
	public class PresenceSimulationChannelSharedPropertyCandidateListTrimmer
	{
		/// <summary>
		/// Renames are applied first, then removed channels are deleted, then new channels are
		/// added with their three shared properties.
		/// </summary>
		public static void Trim(GetComponentIDDelegate delcompid, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate vrecChannel, SharedProperty.RequestValueFromCommunicationFrameworkDelegate vreqChannel, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate vrecChannelPlayback, SharedProperty.RequestValueFromCommunicationFrameworkDelegate vreqChannelPlayback, ISharedPropertyBag spbag, ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, IComponentCommunicationFacade cfac)
		{
			//Tupel aus alt und neu Element, falls der name geändert wurde or different (eg: reloaded Layout)
			List<ISharedPropertyCandidate> NewCandidates = new List<ISharedPropertyCandidate>();
			List<ISharedPropertyCandidate> RemoveCandidates = new List<ISharedPropertyCandidate>();
			// Channels gone from the new list lose their points first, before a kept channel can take over their names.
			RemoveCandidates.AddRange(SharedPropertyCandidateUtils.GetRemovedCandidates(newList, oldList));

			foreach (ISharedPropertyCandidate sdc in RemoveCandidates)
			{
				//Kanal sp löschen
				SharedProperty sp = spbag.GetSharedPropertyByInternalName(sdc.GetName());
				if (sp != null)
				{
					// Each shared property is removed from the network before it is dropped from
					// the bag, so no connection stays pointing at it.
					cfac.DeleteSPFromNet(sp);//Delete from communication framework
					spbag.RemoveSharedProperty(sp);//remove local from phys comp
					// The candidate leaves the old list only if its channel property was found;
					// otherwise it stays and is retried next trim.
					oldList.RemoveCandidate(sdc);

					//Playback löschen
					string nameSp_Playback = sdc.GetName() + "_Playback";
					sp = spbag.GetSharedPropertyByInternalName(nameSp_Playback);
					if (sp != null)
					{
						cfac.DeleteSPFromNet(sp);//Delete from communication framework
						spbag.RemoveSharedProperty(sp);//remove local from phys comp
					}
					//status löschen
					string nameSp_StatusInput = sdc.GetName() + "_StatusInput";
					sp = spbag.GetSharedPropertyByInternalName(nameSp_StatusInput);
					if (sp != null)
					{
						cfac.DeleteSPFromNet(sp);//Delete from communication framework
						spbag.RemoveSharedProperty(sp);//remove local from phys comp
					}
				}
			}

			// Runs after the removals, so renamed points cannot collide with the points of removed channels.
			CompareListsAndUpdateEqualSharedProperties(newList, oldList, NewCandidates, RemoveCandidates, spbag);
			foreach (ISharedPropertyCandidate sdc in NewCandidates)
			{
				//Add Kanal SP
				SharedProperty sp = spbag.AddSharedProperty(delcompid, sdc.GetName(), sdc.GetTypeSending(), sdc.GetTypeReceiving(), vrecChannel, vreqChannel, false, false);
				if (sp != null)
				{
					// The channel's SPID is stored on the candidate so later renames can find the
					// property by ID.
					sdc.SetSPID(sp.SPID);

					//Add Playback SP
					sp = spbag.AddSharedProperty(delcompid, sdc.GetName() + "_Playback", PresenceSimulationSPTypes.PlaybackTypeSending, PresenceSimulationSPTypes.PlaybackTypeReceiving, vrecChannelPlayback, vreqChannelPlayback, false, false);
					//Add Status SP
					sp = spbag.AddSharedProperty(delcompid, sdc.GetName() + "_StatusInput", null, new System.Type[] { typeof(object) }, vrecChannel, vreqChannel, false, false);

					// Only candidates whose channel property was created join the old list, so a
					// failed add is tried again next time.
					oldList.AddCandidate(sdc);
				}
			}
		}

		#region private Functions
		/// <summary>
		/// Compare Lists und update if element was modified
		/// </summary>
		/// <param name="newList"></param>
		/// <param name="oldList"></param>
		/// <param name="NewCandidates"></param>
		/// <param name="RemoveCandidates"></param>
		/// <param name="spbag"></param>
		private static void CompareListsAndUpdateEqualSharedProperties(ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, List<ISharedPropertyCandidate> NewCandidates, List<ISharedPropertyCandidate> RemoveCandidates, ISharedPropertyBag spbag)
		{
			Hashtable NameSwap = new Hashtable();

			IEnumerator enOldList = oldList.GetSharedPropertyCandidateListEnumerator();
			while (enOldList.MoveNext())//SP check
			{
				ISharedPropertyCandidate oldItem = (ISharedPropertyCandidate)enOldList.Current;
				// Matching is done by the list's own GetCandidate, not by name, so a renamed
				// channel is found and kept.
				ISharedPropertyCandidate newItem = newList.GetCandidate(oldItem);
				if (newItem != null)
				{
					string oldName = oldItem.GetName();
					string newName = newItem.GetName();
					// The old entry takes over the new settings but keeps its identity and SPID.
					oldItem.CopyFrom(newItem);
					if (oldName != newName)
					{
						//exchange name in devices
						if (spbag.ExistSharedProperty(newName))
						{
							SwapCandidate sw = SwapCandidate.Create(oldItem.GetSPID(), oldName, newName);
							NameSwap[oldName] = sw;
						}
						else
						{
							spbag.ChangeSharedPropertyName(oldItem.GetSPID(), oldName, newName);
						}
						//exchange name in playbacks
						StringList oldFixText = new StringList();
						oldFixText.Add(oldName + "_Playback");
						oldFixText.Add(oldName + "_StatusInput");
						StringList newFixText = new StringList();
						newFixText.Add(newName + "_Playback");
						newFixText.Add(newName + "_StatusInput");
						for (int i = 0; i < oldFixText.Count; i++)
						{
							// The new and old channel names differ, so this holds for both
							// suffixed names.
							if (oldFixText[i] != newFixText[i])
							{
								SharedProperty sp = spbag.GetSharedPropertyByInternalName(oldFixText[i]);
								if (sp != null)
								{
									if (spbag.ExistSharedProperty(newFixText[i]))
									{
										SwapCandidate sw = SwapCandidate.Create(sp.SPID, sp.Name, newFixText[i]);
										NameSwap[sp.Name] = sw;
									}
									else
									{
										spbag.ChangeSharedPropertyName(sp.SPID, sp.Name, newFixText[i]);
									}
								}
								else
								{
									SimpleTrace.Warning("Shared Property not found: " + oldFixText[i]);
								}
							}
						}
					}
				}
				else
				{
					RemoveCandidates.Add(oldItem);
				}
			}

			//Correct Name Swap
			SharedPropertyCandidateUtils.SwapNames(spbag, NameSwap);

			IEnumerator enNewList = newList.GetSharedPropertyCandidateListEnumerator();
			while (enNewList.MoveNext())
			{
				ISharedPropertyCandidate newItem = (ISharedPropertyCandidate)enNewList.Current;
				// Runs after the old list was updated, so renamed channels are found there and are
				// not added twice.
				if (!oldList.Contains(newItem))
				{
					NewCandidates.Add(newItem);
				}
			}
		}
		#endregion
	}
}
