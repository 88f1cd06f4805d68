/*
 * Brings a component's stored list of MQTT broker clients, and the shared properties published for
 * each client, in line with a newly supplied client list. Trim first deletes the fifteen
 * per-client points of clients that have disappeared, from both the network and the property bag,
 * and drops those clients from the old list. It then walks the old list against the new one.
 * Surviving entries receive the new data and have their points renamed when the client's name
 * changed, with renames onto a still-occupied name deferred. Clients found only in the new list
 * then get fifteen fresh points and are appended to the old list, which the caller keeps as the
 * current state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.MqttBroker;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.ComponentProvider.Components.MqttBroker;

/// <summary>
/// Holds no state of its own; every step works on the objects passed in, and oldList is edited in
/// place.
/// </summary>
public class MqttBrokerClientsSharedPropertyCandidateListTrimmer
{
	/// <summary>
	/// Returns through userRenamings each changed client name, mapped from old to new, as filled by
	/// the comparison step. The same fifteen suffixes appear in removal, renaming and creation and
	/// must stay in step, since a point left out of one of these lists would either be left behind
	/// or never be created.
	/// </summary>
	public static void Trim(GetComponentIDDelegate delcompid, ISharedPropertyBag spbag,
		SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate resetHandler, 
		ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, 
		IComponentCommunicationFacade cfac, out Dictionary<string, string> userRenamings)
	{
		// Filled by the comparison step with clients of newList that have no counterpart in
		// oldList; it stays empty until that step runs.
		List<ISharedPropertyCandidate> NewCandidates = new List<ISharedPropertyCandidate>();
		List<ISharedPropertyCandidate> RemoveCandidates = new List<ISharedPropertyCandidate>();
		// Channels gone from the new list lose their points first, before a kept channel can take over their names.
		RemoveCandidates.AddRange(SharedPropertyCandidateUtils.GetRemovedCandidates(newList, oldList));
		
		foreach ( ISharedPropertyCandidate candidate in RemoveCandidates )
		{
			// The cast throws InvalidCastException for any candidate that is not an
			// MqttBrokerClient. The client's Name property, not GetName(), is what builds the
			// point names here.
			MqttBrokerClient rpc = (MqttBrokerClient)candidate;
			// Each call stands alone: RemoveSp only logs a missing point or a thrown error, so the
			// remaining points of the client are still attempted.
			RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameForClient(rpc.Name, "_dynConnected"));
			RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameForClient(rpc.Name, "_dynNumberOfPublishedMessagesCurrentMinute"));
			RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameForClient(rpc.Name, "_dynNumberOfPublishedMessagesCurrentHour"));
			RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameForClient(rpc.Name, "_dynNumberOfPublishedMessagesCurrentDay"));
			RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameForClient(rpc.Name, "_dynNumberOfPublishedMessagesCurrentWeek"));
			RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameForClient(rpc.Name, "_dynNumberOfPublishedMessagesCurrentMonth"));
			RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameForClient(rpc.Name, "_dynNumberOfPublishedMessagesCurrentYear"));
			RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameForClient(rpc.Name, "_dynNumberOfPublishedMessagesLastMinute"));
			RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameForClient(rpc.Name, "_dynNumberOfPublishedMessagesLastHour"));
			RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameForClient(rpc.Name, "_dynNumberOfPublishedMessagesLastDay"));
			RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameForClient(rpc.Name, "_dynNumberOfPublishedMessagesLastWeek"));
			RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameForClient(rpc.Name, "_dynNumberOfPublishedMessagesLastMonth"));
			RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameForClient(rpc.Name, "_dynNumberOfPublishedMessagesLastYear"));
			RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameForClient(rpc.Name, "_dynNumberOfPublishedMessagesTotal"));
			RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameForClient(rpc.Name, "_dynNumberOfPublishedMessagesReset"));
			
			// Channel aus der Listentfernen.
			//
			oldList.RemoveCandidate(candidate);
		}

		// Runs after the removals, so renamed points cannot collide with the points of removed channels.
		CompareListsAndUpdateEqualSharedProperties(newList, oldList, NewCandidates, RemoveCandidates, spbag, cfac, delcompid, out userRenamings);
		
		// Es mueassen noch die neuen Channels behandelt werden.
		//
		foreach ( ISharedPropertyCandidate candidate in NewCandidates )
		{
			MqttBrokerClient rpp = (MqttBrokerClient)candidate;
			// Connected is a bool point and the counters below are long points. None of them gets
			// a handler, and the last two flags are the same true, false for every point of the
			// client.
			spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameForClient(rpp.Name, "_dynConnected"), typeof(bool), null, null, null , true, false);
			spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameForClient(rpp.Name, "_dynNumberOfPublishedMessagesCurrentMinute"), typeof(long), null, null, null , true, false);
			spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameForClient(rpp.Name, "_dynNumberOfPublishedMessagesCurrentHour"), typeof(long), null, null, null , true, false);
			spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameForClient(rpp.Name, "_dynNumberOfPublishedMessagesCurrentDay"), typeof(long), null, null, null , true, false);
			spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameForClient(rpp.Name, "_dynNumberOfPublishedMessagesCurrentWeek"), typeof(long), null, null, null , true, false);
			spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameForClient(rpp.Name, "_dynNumberOfPublishedMessagesCurrentMonth"), typeof(long), null, null, null , true, false);
			spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameForClient(rpp.Name, "_dynNumberOfPublishedMessagesCurrentYear"), typeof(long), null, null, null , true, false);
			spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameForClient(rpp.Name, "_dynNumberOfPublishedMessagesLastMinute"), typeof(long), null, null, null , true, false);
			spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameForClient(rpp.Name, "_dynNumberOfPublishedMessagesLastHour"), typeof(long), null, null, null , true, false);
			spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameForClient(rpp.Name, "_dynNumberOfPublishedMessagesLastDay"), typeof(long), null, null, null , true, false);
			spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameForClient(rpp.Name, "_dynNumberOfPublishedMessagesLastWeek"), typeof(long), null, null, null , true, false);
			spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameForClient(rpp.Name, "_dynNumberOfPublishedMessagesLastMonth"), typeof(long), null, null, null , true, false);
			spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameForClient(rpp.Name, "_dynNumberOfPublishedMessagesLastYear"), typeof(long), null, null, null , true, false);
			spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameForClient(rpp.Name, "_dynNumberOfPublishedMessagesTotal"), typeof(long), null, null, null , true, false);
			// Reset differs from the other points: it has no value type, one Object parameter
			// type, and the caller's resetHandler, which is attached to no other point.
			spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameForClient(rpp.Name, "_dynNumberOfPublishedMessagesReset"), null, new Type[] { typeof(Object) }, resetHandler, null , true, false);

			// Appending only after the points exist leaves oldList listing every current client,
			// ready to serve as the old list on the next call.
			oldList.AddCandidate(candidate);
		}
	}
	
	
	// Entfernt die uebergebene SP aus den Resourcen, sofern sie existiert.
	//
	private static void RemoveSp(ISharedPropertyCandidate candidate, ISharedPropertyBag spbag, IComponentCommunicationFacade cfac, string spName)
	{
		// Any exception is caught and logged with the channel and point name, so one failing point
		// never aborts the caller's removal sequence.
		try
		{
			var spRef = spbag.GetSharedPropertyByInternalName(spName);

			if (spRef != null)
			{
				// The point is withdrawn from the network using the bag's reference before it is
				// dropped from the bag. If DeleteSPFromNet throws, RemoveSharedProperty is skipped
				// and the point stays in the bag.
				cfac.DeleteSPFromNet(spRef);
				spbag.RemoveSharedProperty(spRef);
			}
			else
				SimpleTrace.Error("MqttBroker Trimmer - Remove Error for channel " + candidate.GetName() + ". SP not found: " + spName);
		}
		catch (Exception e)
		{
			SimpleTrace.Error("MqttBroker Trimmer - Remove Exception for channel " + candidate.GetName() + ". SP = " + spName + " :" + e.Message);
		}
	}
	
	// Diese Methode geht beide Listen durch und:
	// - Falls der Kandidat auf beiden Seiten vorkommt, werden die Daten aus der neuen
	//   Kandidatenliste auf die der alten kopiert
	// - falls der Kandidat auf der alten Liste nicht vorkommt, wird er in der Liste
	//   der Neuen Kandidaten aufgenommen
	// - falls der Kandidat auf der neuen Liste nicht vorkommt, wird er in der Liste
	//   der zu entfernenden Kandidaten aufgenommen
	//
	private static void CompareListsAndUpdateEqualSharedProperties(ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, 
		List<ISharedPropertyCandidate> NewCandidates, 
		List<ISharedPropertyCandidate> RemoveCandidates, 
		ISharedPropertyBag spbag, 
		IComponentCommunicationFacade cfac, 
		GetComponentIDDelegate delcompid, out Dictionary<string, string> userRenamings)
	{
		// Keyed by the old point name; the Hashtable indexer overwrites rather than throws on a
		// repeated key. It collects renames whose target name is still occupied, so that they can
		// be applied together after the loop.
		Hashtable SwappedNames = new Hashtable();
		// Created before the loop, so the out value is an empty dictionary, not null, when nothing
		// was renamed.
		userRenamings = new Dictionary<string, string>();
		System.Collections.IEnumerator enumerator = oldList.GetSharedPropertyCandidateListEnumerator();

		while ( enumerator.MoveNext() )
		{
			ISharedPropertyCandidate oldC = (ISharedPropertyCandidate)enumerator.Current;
			String oldName = oldC.GetName();
			// Asks newList for the counterpart of oldC; null means the client has no entry in the
			// new list.
			ISharedPropertyCandidate newC = newList.GetCandidate(oldC);
				
			if ( newC != null )
			{
				String newName = newC.GetName();
				// oldName was read before the lookup and newName before CopyFrom, so both names
				// are still at hand after the new data is copied into oldC.
				oldC.CopyFrom(newC);
			
				if (oldName != newName)
				{
					// Dictionary.Add throws ArgumentException if the same old name comes up twice
					// in one pass.
					userRenamings.Add(oldName, newName);
					// Die alten Spnamen aufbauen.
					StringList spNamesOld = new StringList();
					spNamesOld.Add(HelperFunctions.GetSpNameForClient(oldName, "_dynConnected"));
					spNamesOld.Add(HelperFunctions.GetSpNameForClient(oldName, "_dynNumberOfPublishedMessagesCurrentMinute"));
					spNamesOld.Add(HelperFunctions.GetSpNameForClient(oldName, "_dynNumberOfPublishedMessagesCurrentHour"));
					spNamesOld.Add(HelperFunctions.GetSpNameForClient(oldName, "_dynNumberOfPublishedMessagesCurrentDay"));
					spNamesOld.Add(HelperFunctions.GetSpNameForClient(oldName, "_dynNumberOfPublishedMessagesCurrentWeek"));
					spNamesOld.Add(HelperFunctions.GetSpNameForClient(oldName, "_dynNumberOfPublishedMessagesCurrentMonth"));
					spNamesOld.Add(HelperFunctions.GetSpNameForClient(oldName, "_dynNumberOfPublishedMessagesCurrentYear"));
					spNamesOld.Add(HelperFunctions.GetSpNameForClient(oldName, "_dynNumberOfPublishedMessagesLastMinute"));
					spNamesOld.Add(HelperFunctions.GetSpNameForClient(oldName, "_dynNumberOfPublishedMessagesLastHour"));
					spNamesOld.Add(HelperFunctions.GetSpNameForClient(oldName, "_dynNumberOfPublishedMessagesLastDay"));
					spNamesOld.Add(HelperFunctions.GetSpNameForClient(oldName, "_dynNumberOfPublishedMessagesLastWeek"));
					spNamesOld.Add(HelperFunctions.GetSpNameForClient(oldName, "_dynNumberOfPublishedMessagesLastMonth"));
					spNamesOld.Add(HelperFunctions.GetSpNameForClient(oldName, "_dynNumberOfPublishedMessagesLastYear"));
					spNamesOld.Add(HelperFunctions.GetSpNameForClient(oldName, "_dynNumberOfPublishedMessagesTotal"));
					spNamesOld.Add(HelperFunctions.GetSpNameForClient(oldName, "_dynNumberOfPublishedMessagesReset"));
					// Die neuen Spnamen aufbauen
					StringList spNamesNew = new StringList();
					spNamesNew.Add(HelperFunctions.GetSpNameForClient(newName, "_dynConnected"));
					spNamesNew.Add(HelperFunctions.GetSpNameForClient(newName, "_dynNumberOfPublishedMessagesCurrentMinute"));
					spNamesNew.Add(HelperFunctions.GetSpNameForClient(newName, "_dynNumberOfPublishedMessagesCurrentHour"));
					spNamesNew.Add(HelperFunctions.GetSpNameForClient(newName, "_dynNumberOfPublishedMessagesCurrentDay"));
					spNamesNew.Add(HelperFunctions.GetSpNameForClient(newName, "_dynNumberOfPublishedMessagesCurrentWeek"));
					spNamesNew.Add(HelperFunctions.GetSpNameForClient(newName, "_dynNumberOfPublishedMessagesCurrentMonth"));
					spNamesNew.Add(HelperFunctions.GetSpNameForClient(newName, "_dynNumberOfPublishedMessagesCurrentYear"));
					spNamesNew.Add(HelperFunctions.GetSpNameForClient(newName, "_dynNumberOfPublishedMessagesLastMinute"));
					spNamesNew.Add(HelperFunctions.GetSpNameForClient(newName, "_dynNumberOfPublishedMessagesLastHour"));
					spNamesNew.Add(HelperFunctions.GetSpNameForClient(newName, "_dynNumberOfPublishedMessagesLastDay"));
					spNamesNew.Add(HelperFunctions.GetSpNameForClient(newName, "_dynNumberOfPublishedMessagesLastWeek"));
					spNamesNew.Add(HelperFunctions.GetSpNameForClient(newName, "_dynNumberOfPublishedMessagesLastMonth"));
					spNamesNew.Add(HelperFunctions.GetSpNameForClient(newName, "_dynNumberOfPublishedMessagesLastYear"));
					spNamesNew.Add(HelperFunctions.GetSpNameForClient(newName, "_dynNumberOfPublishedMessagesTotal"));
					spNamesNew.Add(HelperFunctions.GetSpNameForClient(newName, "_dynNumberOfPublishedMessagesReset"));
					// Both lists are built with the same suffixes in the same order, so index i
					// pairs a point with its renamed counterpart. For example, renaming client A
					// to B gives index 0 the connected point of A and the connected point of B.
					for(int i=0; i<spNamesOld.Count; i++)
					{
						// Pairs whose names come out equal need no change and are skipped.
						if (spNamesOld[i] != spNamesNew[i])
						{
							SharedProperty spRef = spbag.GetSharedPropertyByInternalName(spNamesOld[i]);
							if (spRef != null)
							{
								// Example: clients A and B swap names. When A is handled, B's
								// points still exist, so A's rename cannot happen yet and is
								// stored as a SwapCandidate for SwapNames after the loop.
								if (spbag.ExistSharedProperty(spNamesNew[i]))
								{
									SwapCandidate sc = SwapCandidate.Create(spRef.SPID, spRef.Name, spNamesNew[i] );
									SwappedNames[spRef.Name] = sc;
								}
								else
								{
									// The target name is free, so the point is renamed at once
									// through its SPID.
									spbag.ChangeSharedPropertyName(spRef.SPID, spRef.Name, spNamesNew[i]);
								}
							}
							else
							{
								// A missing old point only raises a warning; the client's other
								// points are still renamed.
								SimpleTrace.Warning("Shared Property not found: " + spNamesOld[i]);
							}
						}
					}
				}
			}
			else
			{
				RemoveCandidates.Add(oldC);
			}
		}
		
		// Die Namen, falls noetig, aktualisiert.
		//
		SharedPropertyCandidateUtils.SwapNames(spbag, SwappedNames);

		// Second pass over newList: every candidate that oldList does not contain is handed back
		// to Trim, which creates its points and appends it.
		enumerator = newList.GetSharedPropertyCandidateListEnumerator();

		while ( enumerator.MoveNext() )
		{
			ISharedPropertyCandidate newC = ( ISharedPropertyCandidate ) enumerator.Current;

			if ( ! oldList.Contains(newC))
				NewCandidates.Add(newC);
		}
	}
}
