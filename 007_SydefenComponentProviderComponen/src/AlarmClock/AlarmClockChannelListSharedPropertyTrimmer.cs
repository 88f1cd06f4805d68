/*
 * Brings the shared properties of an alarm clock's channel list in line with a newly edited
 * candidate list, with oldList kept as the record of channels that already have points. Each
 * channel owns three shared properties: one under its own name and two companions named with the
 * suffixes TimeOffset and ActiveTime, and removal, renaming and creation all handle the three
 * together. Trim first deletes the points of channels missing from the new list. It then has
 * CompareListsAndUpdateEqualSharedProperties update and rename the points of kept channels.
 * Finally it creates points for the channels that only the new list holds.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.AlarmClock;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.ComponentProvider.Components.AlarmClock
{
	public class AlarmClockChannelListSharedPropertyTrimmer
	{

		/// <summary>
		/// Changes oldList in place, so that afterwards it holds the kept channels and the newly
		/// created ones. The channel delegate pair serves each main point, and the other two pairs
		/// serve the TimeOffset and ActiveTime companions. The bag, both candidate lists and the
		/// network facade are all changed, so the order removal, rename, creation has to be kept.
		/// </summary>
		public static void Trim (
			GetComponentIDDelegate delcompid,
			SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate vrecChannel,
			SharedProperty.RequestValueFromCommunicationFrameworkDelegate vreqChannel,
			SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate vrecTimeOffsetDelegate,
			SharedProperty.RequestValueFromCommunicationFrameworkDelegate vreqTimeOffsetDelegate,
			SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate vrecActiveTimeDelegate,
			SharedProperty.RequestValueFromCommunicationFrameworkDelegate vreqActiveTimeDelegate,
			ISharedPropertyBag spbag,
			ISharedPropertyCandidateList newList, 
			ISharedPropertyCandidateList oldList,
			IComponentCommunicationFacade cfac)
		{
			// Filled by the compare step with candidates that are in newList but that oldList does
			// not contain.
			List<ISharedPropertyCandidate> newlist = new List<ISharedPropertyCandidate> ();
			// Channels of oldList that GetCandidate cannot match in newList.
			List<ISharedPropertyCandidate> removelist = new List<ISharedPropertyCandidate> ();
			
			// Channels gone from the new list lose their points first, before a kept channel can take over their names.
			IEnumerator removedEnumerator = oldList.GetSharedPropertyCandidateListEnumerator ();
			while (removedEnumerator.MoveNext ())
			{
				ISharedPropertyCandidate removedCandidate = (ISharedPropertyCandidate)removedEnumerator.Current;
				if (newList.GetCandidate (removedCandidate) == null)
				{
					removelist.Add (removedCandidate);
				}
			}
						
			// Only channels whose main point is found in the bag by name are processed here.
			foreach (ISharedPropertyCandidate item in removelist)
			{
				SharedProperty sp = spbag.GetSharedPropertyByInternalName (item.GetName ());
				if (sp != null)
				{
					//Remove SP from Network
					cfac.DeleteSPFromNet (sp);

					//Remove SP from bag
					spbag.RemoveSharedProperty (sp);
					
					//Remove SP from List
					oldList.RemoveCandidate (item);

					//Remove TimeOffset and ActiveTime SP
					string name = item.GetName () + "TimeOffset";
					SharedProperty toSP = spbag.GetSharedPropertyByInternalName (name);
					// Network löschen
					if (toSP != null) 
					{
						cfac.DeleteSPFromNet (toSP);
						spbag.RemoveSharedProperty (toSP);
					}

					name = item.GetName () + "ActiveTime";
					SharedProperty atSP = spbag.GetSharedPropertyByInternalName (name);
					// Network löschen
					if (atSP != null) 
					{
						cfac.DeleteSPFromNet (atSP);
						spbag.RemoveSharedProperty (atSP);
					}
				}
			}

			// Runs after the removals, so renamed points cannot collide with the points of removed channels.
			CompareListsAndUpdateEqualSharedProperties (newList, oldList, newlist, removelist, spbag);
								
			// newlist comes from the compare step, so it holds only candidates that oldList lacked
			// after the removals and renames.
			foreach (ISharedPropertyCandidate item in newlist)
			{
				// If the bag returns null for the main point, neither companion is created and the
				// candidate is not added to oldList.
				SharedProperty sp = spbag.AddSharedProperty (delcompid, item.GetName (),item.GetTypeSending (), item.GetTypeReceiving (), vrecChannel, vreqChannel, false, false);
				if (sp != null)
				{
					// The candidate keeps the ID of its main point, and the compare step passes
					// this ID when it renames the point.
					item.SetSPID (sp.SPID);
					// Zusätzlich SP einfügen für TimeOffset
					spbag.AddSharedProperty (delcompid, item.GetName () + "TimeOffset",AlarmClockSPTypes.TimeOffsetTypeSending,AlarmClockSPTypes.TimeOffsetTypeReceiving, vrecTimeOffsetDelegate, vreqTimeOffsetDelegate, false, false);
					// Zusätzlich SP einfügen für ActiveTime
					spbag.AddSharedProperty (delcompid, item.GetName () + "ActiveTime", AlarmClockSPTypes.ActiveTimeTypeSending,AlarmClockSPTypes.ActiveTimeTypeReceiving, vrecActiveTimeDelegate, vreqActiveTimeDelegate, false, false);
					// A candidate is recorded in oldList only after its points exist, so later
					// comparisons treat it as an existing channel.
					oldList.AddCandidate (item);
				}
			}
		}

		/// <summary>
		/// Walks oldList and, for each channel also found in newList, copies the new candidate's
		/// data into the old one. When the name changed, it renames the main point and both
		/// companions. A rename onto a name the bag already holds is not done at once. It is
		/// collected in a table keyed by the old name and handed to
		/// SharedPropertyCandidateUtils.SwapNames after the loop, so that, for example, channels A
		/// and B exchanging names are not renamed one at a time onto a name still in use.
		/// </summary>
		private static void CompareListsAndUpdateEqualSharedProperties (ISharedPropertyCandidateList newList, 
			ISharedPropertyCandidateList oldList,
			List<ISharedPropertyCandidate> NewCandidates,
			List<ISharedPropertyCandidate> RemoveCandidates,
			ISharedPropertyBag spbag)
		{
			Hashtable oldSPNameToNewSPNameHashtable = new Hashtable ();

			IEnumerator enumoldlist = oldList.GetSharedPropertyCandidateListEnumerator ();

			while (enumoldlist.MoveNext ())
			{
				ISharedPropertyCandidate cacoldlist = (ISharedPropertyCandidate)enumoldlist.Current;
				
				ISharedPropertyCandidate cacnewlist = newList.GetCandidate (cacoldlist);

				if (cacnewlist != null)//CandidatenName ist in beiden listen
				{
					// Both names are read before CopyFrom takes the new candidate's data over into
					// the old one.
					string oldname = cacoldlist.GetName ();
					string newname = cacnewlist.GetName ();

					cacoldlist.CopyFrom (cacnewlist);

					if (oldname != newname)
					{
						// Renaming onto a name still held by another point would clash, so such a
						// rename is deferred.
						if (spbag.ExistSharedProperty (newname))
						{
							// The point is identified by the SPID read from the old candidate
							// after CopyFrom.
							SwapCandidate swapcandidate = SwapCandidate.Create (cacoldlist.GetSPID (), oldname, newname);

							oldSPNameToNewSPNameHashtable [oldname] = swapcandidate;
						}
						else
						{
							spbag.ChangeSharedPropertyName(cacoldlist.GetSPID (), oldname, newname);
						}

						//Namen der TimeOffset Shared Properties aktualisieren:
						StringList oldnames = new StringList ();
						oldnames.Add (oldname + "TimeOffset");
						oldnames.Add (oldname + "ActiveTime");
						StringList newnames = new StringList ();
						newnames.Add (newname + "TimeOffset");
						newnames.Add (newname + "ActiveTime");

						for (int i = 0; i < oldnames.Count; i++)
						{
							if (oldnames [i] != newnames [i])
							{
								SharedProperty toSP = spbag.GetSharedPropertyByInternalName (oldnames [i]);
								if (toSP != null)
								{
									if (spbag.ExistSharedProperty(newnames[i]))
									{
										SwapCandidate swapcandidate = SwapCandidate.Create (toSP.SPID, toSP.Name, newnames [i]);

										oldSPNameToNewSPNameHashtable [toSP.Name] = swapcandidate;
									}
									else
									{
										spbag.ChangeSharedPropertyName(toSP.SPID, toSP.Name, newnames [i]);
									}
								}
								else
								{
									// A missing companion is only logged, and the rename of the
									// main point stays in effect.
									SimpleTrace.Warning ("Shared Property not found: " + oldnames [i]);
								}
							}
						}
					}
				}
				else
				{
					RemoveCandidates.Add (cacoldlist);
				}
			}

			// All deferred renames, for main points and companions alike, are applied together
			// only after every direct rename is done.
			SharedPropertyCandidateUtils.SwapNames (spbag, oldSPNameToNewSPNameHashtable);

			IEnumerator enumnewlist = newList.GetSharedPropertyCandidateListEnumerator ();

			while (enumnewlist.MoveNext ())
			{
				ISharedPropertyCandidate cac = (ISharedPropertyCandidate)enumnewlist.Current;
				// Candidates of newList that oldList does not contain are returned through
				// NewCandidates for Trim to create.
				if (!oldList.Contains (cac))
				{
					NewCandidates.Add (cac);
				}
			}
		}
	}
}
