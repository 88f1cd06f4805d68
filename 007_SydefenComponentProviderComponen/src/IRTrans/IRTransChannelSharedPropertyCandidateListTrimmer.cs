/*
 * Brings a component's live list of IR channels, and the shared properties (points) they own, in
 * line with an edited channel list. Trim first deletes the points of old channels that are gone or
 * whose Receive flag changed. CompareListsAndUpdateEqualSharedProperties then copies edited values
 * into kept channels, renames their points and gathers channels that need a new point, and Trim
 * creates those points last. The old list is changed in place and is left holding the channels
 * that own points, while the new list is only read. Channels are paired across the lists by
 * GetCandidate, not by name, since a kept channel may have been renamed.
 */
using System.Collections;
using System.Collections.Generic;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.IRTrans;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.ComponentProvider.Components.IRTrans
{
	public class IRTransChannelSharedPropertyCandidateListTrimmer
	{
		/// <summary>
		/// New points are wired to receiveHandler. When the bag returns one, the channel records
		/// its SPID and joins oldList; when AddSharedProperty returns null, the channel stays out
		/// of oldList.
		/// </summary>
		public static void Trim(GetComponentIDDelegate delcompid, ISharedPropertyBag spbag, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate receiveHandler, ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, IComponentCommunicationFacade cfac)
		{
			List<ISharedPropertyCandidate> NewCandidates = new List<ISharedPropertyCandidate>();
			List<ISharedPropertyCandidate> RemoveCandidates = new List<ISharedPropertyCandidate>();
			// Channels gone from the new list, or whose receive flag changed, lose their points first, before a kept channel can take over their names.
			System.Collections.IEnumerator removedEnumerator = oldList.GetSharedPropertyCandidateListEnumerator();
			while (removedEnumerator.MoveNext())
			{
				ISharedPropertyCandidate removedCandidate = (ISharedPropertyCandidate)removedEnumerator.Current;
				ISharedPropertyCandidate keptCandidate = newList.GetCandidate(removedCandidate);
				if (keptCandidate == null || ((IRTransChannel)keptCandidate).Receive != ((IRTransChannel)removedCandidate).Receive)
				{
					RemoveCandidates.Add(removedCandidate);
				}
			}
			foreach (IRTransChannel spc in RemoveCandidates)
			{
				SharedProperty sPbyInternalName = spbag.GetSharedPropertyByInternalName(spc.GetName());
				// A channel without a point is skipped and stays in oldList, so the compare step
				// still sees it. With no match it is added to RemoveCandidates again, and with a
				// changed Receive flag its new version is queued for a fresh point.
				if (sPbyInternalName == null)
				{
					continue;
				}
				cfac.DeleteSPFromNet(sPbyInternalName);
				spbag.RemoveSharedProperty(sPbyInternalName);
				oldList.RemoveCandidate(spc);
			}

			// Runs after the removals, so renamed points cannot collide with the points of removed channels.
			CompareListsAndUpdateEqualSharedProperties(newList, oldList, NewCandidates, RemoveCandidates, spbag);
			foreach (IRTransChannel nc in NewCandidates)
			{
				SharedProperty sharedProperty = spbag.AddSharedProperty(delcompid, nc.GetName(), nc.GetTypeSending(), nc.GetTypeReceiving(), receiveHandler, null, false, false);
				if (sharedProperty != null)
				{
					nc.SetSPID(sharedProperty.SPID);
					oldList.AddCandidate(nc);
				}
			}
		}

		/// <summary>
		/// Renames whose target name is already taken are collected in the hashtable, keyed by the
		/// point's current name, and handed to SharedPropertyCandidateUtils.SwapNames once all old
		/// channels have been seen. Trim uses only NewCandidates after this call.
		/// </summary>
		private static void CompareListsAndUpdateEqualSharedProperties(ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, List<ISharedPropertyCandidate> NewCandidates, List<ISharedPropertyCandidate> RemoveCandidates, ISharedPropertyBag spbag)
		{
			Hashtable hashtable = new Hashtable();
			IEnumerator sharedPropertyCandidateListEnumerator = oldList.GetSharedPropertyCandidateListEnumerator();
			while (sharedPropertyCandidateListEnumerator.MoveNext())
			{
				ISharedPropertyCandidate sharedPropertyCandidate = (ISharedPropertyCandidate)sharedPropertyCandidateListEnumerator.Current;
				ISharedPropertyCandidate sharedPropertyCandidate2 = newList.GetCandidate(sharedPropertyCandidate);
				if (sharedPropertyCandidate2 != null)
				{
					string name = sharedPropertyCandidate.GetName();
					string name2 = sharedPropertyCandidate2.GetName();
					List<string> list = new List<string>();
					List<string> list2 = new List<string>();
					IRTransChannel iRTransChannel = (IRTransChannel)sharedPropertyCandidate;
					IRTransChannel iRTransChannel2 = (IRTransChannel)sharedPropertyCandidate2;
					if (iRTransChannel.Receive != iRTransChannel2.Receive)
					{
						RemoveCandidates.Add(sharedPropertyCandidate);
						NewCandidates.Add(sharedPropertyCandidate2);
						continue;
					}
					// The kept old candidate takes over the edited values, so the live list keeps
					// its own object. Example: old channel "TV_On" edited to "TV_Power" with the
					// same Receive flag becomes "TV_Power" here, and its point is renamed below.
					sharedPropertyCandidate.CopyFrom(sharedPropertyCandidate2);
					if (name != name2)
					{
						list.Add(name);
						list2.Add(name2);
					}
					// list and list2 hold at most one pair: the old name and the new name.
					for (int i = 0; i < list.Count; i++)
					{
						if (list[i] != list2[i])
						{
							SharedProperty sharedPropertyByInternalName = spbag.GetSharedPropertyByInternalName(list[i]);
							if (sharedPropertyByInternalName != null)
							{
								// Renaming onto a name another point still holds would clash, so
								// that rename waits for SwapNames.
								if (spbag.ExistSharedProperty(list2[i]))
								{
									SwapCandidate value = SwapCandidate.Create(sharedPropertyByInternalName.SPID, sharedPropertyByInternalName.Name, list2[i]);
									hashtable[sharedPropertyByInternalName.Name] = value;
								}
								else
								{
									spbag.ChangeSharedPropertyName(sharedPropertyByInternalName.SPID, sharedPropertyByInternalName.Name, list2[i]);
								}
							}
							else
							{
								SimpleTrace.Warning("Shared Property not found: " + list[i]);
							}
						}
					}
				}
				else
				{
					RemoveCandidates.Add(sharedPropertyCandidate);
				}
			}
			SharedPropertyCandidateUtils.SwapNames(spbag, hashtable);
			IEnumerator sharedPropertyCandidateListEnumerator2 = newList.GetSharedPropertyCandidateListEnumerator();
			while (sharedPropertyCandidateListEnumerator2.MoveNext())
			{
				ISharedPropertyCandidate sharedPropertyCandidate3 = (ISharedPropertyCandidate)sharedPropertyCandidateListEnumerator2.Current;
				// Any new-list channel that oldList does not contain after the updates above needs
				// a point of its own.
				if (!oldList.Contains(sharedPropertyCandidate3))
				{
					NewCandidates.Add(sharedPropertyCandidate3);
				}
			}
		}
	}
}
