/*
 * Keeps the input channel candidates of a Yamaha MusicCast component, and the per-zone input
 * command shared properties, in step with a newly obtained candidate list. Trim first compares the
 * two lists. Matching candidates are updated in place, and their properties are renamed when the
 * channel name changed. Candidates missing from newList are collected for removal, and unknown
 * ones for addition. Only after that comparison does Trim delete or create one shared property per
 * zone in Globals.Zones for each collected channel, and update oldList to match.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.SharedPropertyCandidate;
using Sydefen.Definitions.YamahaMusicCast;
using Sydefen.Utils.YamahaMusicCast;

namespace Sydefen.ComponentProvider.Components.YamahaMusicCast
{
	public class YamahaMusicCastChannelSharedPropertyCandidateListTrimmer
	{
		public static void Trim(GetComponentIDDelegate delcompid, ISharedPropertyBag spbag,
		                        SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate spHandler_setInput,
		                        ISharedPropertyCandidateList newList,
		                        ISharedPropertyCandidateList oldList,
		                        IComponentCommunicationFacade cfac)
		{
			// Both lists are filled by CompareListsAndUpdateEqualSharedProperties. oldList is
			// changed only after that method has finished enumerating it.
			List<ISharedPropertyCandidate> NewCandidates = new List<ISharedPropertyCandidate>();
			List<ISharedPropertyCandidate> RemoveCandidates = new List<ISharedPropertyCandidate>();

			CompareListsAndUpdateEqualSharedProperties(newList, oldList, NewCandidates, RemoveCandidates, spbag, cfac,
			                                           delcompid);

			foreach (ISharedPropertyCandidate candidate in RemoveCandidates)
			{
				// Candidates are cast to InputChannel, so both lists must hold only input
				// channels; any other candidate type throws InvalidCastException.
				InputChannel chan = (InputChannel) candidate;

				foreach (string sZone in Globals.Zones)
				{
					string sInputCommandSPName = HelperFunctions.GetInputCommandSpNameFromZoneName(sZone, chan.Name);
					RemoveSp(candidate, spbag, cfac, sInputCommandSPName);
				}

				// The candidate leaves oldList even if deleting some of its properties failed,
				// because RemoveSp only logs errors.
				oldList.RemoveCandidate(candidate);
			}

			foreach (ISharedPropertyCandidate candidate in NewCandidates)
			{
				InputChannel chan = (InputChannel) candidate;

				foreach (string sZone in Globals.Zones)
				{
					string sInputCommandSPName = HelperFunctions.GetInputCommandSpNameFromZoneName(sZone, chan.Name);

					// One input command property is created per zone name, using delcompid and
					// wired to spHandler_setInput. Every zone gets the same remaining arguments.
					spbag.AddSharedProperty(delcompid, sInputCommandSPName, null, new[]
					                        {
						                        typeof(object)
					                        }, spHandler_setInput, null,
					                        true, false);
				}

				oldList.AddCandidate(candidate);
			}
		}

		/// <summary>
		/// Deletes the named property from the network through cfac and then from the bag. A
		/// missing property or any exception is only logged, so Trim carries on with the remaining
		/// zones and candidates.
		/// </summary>
		private static void RemoveSp(ISharedPropertyCandidate candidate, ISharedPropertyBag spbag,
		                             IComponentCommunicationFacade cfac, string spName)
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
					SimpleTrace.Error("YamahaMusicCast Trimmer - Remove Error for channel " + candidate.GetName() +
					                  ". SP not found: " + spName);
				}
			}
			catch (Exception ex)
			{
				SimpleTrace.Error("YamahaMusicCast Trimmer - Remove Exception for channel " + candidate.GetName() +
				                  ". SP = " + spName + " :" + ex.Message);
			}
		}

		/// <summary>
		/// Walks oldList against newList, sorting each old candidate into update or removal, and
		/// then collects the newList entries that oldList lacks. Renames whose target name is
		/// already taken are deferred to a swap table applied after the first walk.
		/// </summary>
		private static void CompareListsAndUpdateEqualSharedProperties(ISharedPropertyCandidateList newList,
		                                                               ISharedPropertyCandidateList oldList,
		                                                               List<ISharedPropertyCandidate> NewCandidates,
		                                                               List<ISharedPropertyCandidate> RemoveCandidates,
		                                                               ISharedPropertyBag spbag,
		                                                               IComponentCommunicationFacade cfac,
		                                                               GetComponentIDDelegate delcompid)
		{
			Hashtable spSwapTable = new Hashtable();

			IEnumerator iEnum = oldList.GetSharedPropertyCandidateListEnumerator();

			//remove module candidates which are missing in newList
			while (iEnum.MoveNext())
			{
				ISharedPropertyCandidate oldCandidate = (ISharedPropertyCandidate) iEnum.Current;
				// GetCandidate returns the newList entry matching oldCandidate, or null when that
				// channel is gone. This result decides between updating the candidate and removing
				// it.
				ISharedPropertyCandidate newCandidate = newList.GetCandidate(oldCandidate);

				if (newCandidate != null)
				{
					// Both names are read before CopyFrom overwrites oldCandidate with the data
					// from newList, so the check below compares the previous name with the new
					// one.
					string oldName = oldCandidate.GetName();
					string newName = newCandidate.GetName();

					//update new name from newList
					oldCandidate.CopyFrom(newCandidate);

					//SPs names has changed? then we need to change names within SPBag as well
					if (oldName != newName)
					{
						// The old and new property names are built over the same zones in the same
						// order, so index i pairs the old and new name for one zone.
						StringList oldNames = new StringList();
						StringList newNames = new StringList();

						foreach (string sZone in Globals.Zones)
						{
							oldNames.Add(HelperFunctions.GetInputCommandSpNameFromZoneName(sZone, oldName));
							newNames.Add(HelperFunctions.GetInputCommandSpNameFromZoneName(sZone, newName));
						}

						for (int i = 0; i < oldNames.Count; i++)
						{
							// Only zones whose composed property name actually changes are
							// touched.
							if (oldNames[i] != newNames[i])
							{
								SharedProperty spOld = spbag.GetSharedPropertyByInternalName(oldNames[i]);

								if (spOld != null)
								{
									if (spbag.ExistSharedProperty(newNames[i]))
									{
										//moving requested - already existing
										//create a swaptable for the renaming
										SwapCandidate swapc = SwapCandidate.Create(spOld.SPID, spOld.Name, newNames[i]);
										// The target name is still taken, for example when two
										// channels trade names and A would be renamed to B while B
										// still exists. So the rename is only recorded, keyed by
										// the old property name, and SwapNames carries it out
										// together with the other pending renames after the loop.
										spSwapTable[spOld.Name] = swapc;
									}
									else
									{
										//move to new name
										spbag.ChangeSharedPropertyName(spOld.SPID, spOld.Name, newNames[i]);
									}
								}
								else
								{
									SimpleTrace.Warning("Shared Property not found: " + oldNames[i]);
								}
							}
						}
					}
				}
				else
				{
					RemoveCandidates.Add(oldCandidate);
				}
			}

			// Runs once after every old candidate has been processed, so all pending renames are
			// known together.
			SharedPropertyCandidateUtils.SwapNames(spbag, spSwapTable);

			iEnum = newList.GetSharedPropertyCandidateListEnumerator();

			//add module candidates which are missing in oldList
			while (iEnum.MoveNext())
			{
				ISharedPropertyCandidate newCandidate = (ISharedPropertyCandidate) iEnum.Current;

				// A newList candidate that oldList does not contain is a new channel. At this
				// point oldList already holds the copies updated by CopyFrom.
				if (!oldList.Contains(newCandidate))
				{
					NewCandidates.Add(newCandidate);
				}
			}
		}
	}
}
