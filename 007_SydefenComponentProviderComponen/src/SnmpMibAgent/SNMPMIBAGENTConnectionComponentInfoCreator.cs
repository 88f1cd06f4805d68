/*
 * Builds the table that a connection view shows for an SNMP MIB agent component, and keeps the
 * agent's shared properties in step when its channel list is edited. Create fills a
 * ConnectionComponentInfo with a name column, an object ID column and a hidden SPID column, then
 * adds one row per typed channel and one per static shared property. Trim reconciles an old and a
 * new candidate list in three passes: it deletes the properties of dropped or retyped channels,
 * renames properties whose object ID changed, and adds properties for new channels. The old list
 * is edited in place, so it ends up holding the kept and the added candidates.
 */
using System.Collections.Generic;
using System.Data;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.Lists;
using Sydefen.Resources;
using Sydefen.Definitions.Snmp;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using System;

namespace Sydefen.ComponentProvider.Components.SnmpMibAgent
{
	public class SnmpMibAgentConnectionComponentInfoCreator
	{

		/// <summary>
		/// Each ColumnInfo is added together with a DataColumn at the same index, so ColumnList and
		/// DPs.Columns stay aligned. Every row added later must give its values in that order:
		/// name, object ID, SPID.
		/// </summary>
		public static ConnectionComponentInfo Create(SnmpMibAgentComponent component, Lazy<SharedPropertyInfoList> lst)
		{
			ConnectionComponentInfo cci = new ConnectionComponentInfo();
			int index = 0;

			cci.ColumnList.Add(new ColumnInfo(index++, int.MaxValue, DPTViewRes.DPTVIEW_NAME_NAME, false, true, true, null));
			var col = new DataColumn();
			col.Caption = DPTViewRes.DPTVIEW_NAME_NAME;
			col.ColumnName = "Name";
			col.ReadOnly = true;
			col.DataType = typeof(string);
			cci.DPs.Columns.Add(col);

			cci.ColumnList.Add(new ColumnInfo(index++, int.MaxValue, DPTViewRes.DPTVIEW_SNMP_MIB_AGENT_OBJECTID, false, true, true, null));
			var col2 = new DataColumn();
			col2.Caption = DPTViewRes.DPTVIEW_SNMP_MIB_AGENT_OBJECTID;
			col2.ColumnName = "ObjectId";
			col2.ReadOnly = true;
			col2.DataType = typeof(string);
			cci.DPs.Columns.Add(col2);


			// Hilfsspalte mit SPID
			cci.ColumnList.Add(new ColumnInfo(index++, int.MaxValue, "SPID", false, false, false, null));
			var col3 = new DataColumn();
			col3.Caption = "SPID";
			col3.ColumnName = "SPID";
			col3.ReadOnly = true;
			col3.DataType = typeof(SharedPropertyID);
			cci.DPs.Columns.Add(col3);

			// Channels of Undefined type are skipped. A channel is listed only when its ObjectId
			// also names a shared property, which AddExtraSPChannel looks up as an internal name.
			foreach (SnmpMibNode chan in component._Property_Channels.Values)
				if (chan.Type != SnmpValueTypes.Undefined)
					AddExtraSPChannel(chan.ObjectId, component, cci, chan);

			// Static shared properties get a row with an empty object ID, since no channel stands
			// behind them. Their name comes from the shared list rather than from the component.
			var en = component.GetSharedProperties();
			while (en.MoveNext())
			{
				var isp = (SharedProperty)en.Current;
				if (isp.IsStatic == true)
				{
					string displayName = GetDisplayName(isp.SPID, lst);
					cci.DPs.Rows.Add(displayName, "", isp.SPID);
				}
			}

			return cci;
		}

		/// <summary>
		/// Falls back to "&lt;Not found&gt;" when no entry matches. Because lst.Value is read only
		/// here, the lazy list is built when the first static shared property is met, and never
		/// when there is none.
		/// </summary>
		static string GetDisplayName(SharedPropertyID spid, Lazy<SharedPropertyInfoList> lst)
		{
			string result = "<Not found>";
			SharedPropertyInfo si = lst.Value.Find(x => x.SPID == spid);
			if (si != null)
				result = si.DisplayName;

			return result;
		}

		/// <summary>
		/// The object ID serves both as the property's internal name and as the row's Name cell, so
		/// a row shows, for example, 1.3.2 twice, followed by the SPID.
		/// </summary>
		static void AddExtraSPChannel(string sSPName, SnmpMibAgentComponent component, ConnectionComponentInfo cci, SnmpMibNode chan)
		{
			SharedProperty sp = component.GetSharedPropertyByInternalName(sSPName);
			if (sp != null)
				cci.DPs.Rows.Add(sSPName, chan.ObjectId, sp.SPID);
		}
	}

	/// <summary>
	/// Keeps an agent's shared properties consistent with an edited channel list. oldList holds the
	/// current state and is changed to match newList.
	/// </summary>
	public class SnmpMibAgentNodeSharedPropertyCandidateListTrimmer
	{

		public static void Trim(GetComponentIDDelegate delcompid, ISharedPropertyBag spbag, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate receiveHandler, Sydefen.Definitions.SharedPropertyCandidate.ISharedPropertyCandidateList newList, Sydefen.Definitions.SharedPropertyCandidate.ISharedPropertyCandidateList oldList, IComponentCommunicationFacade cfac)
		{
			var newCands = new List<Sydefen.Definitions.SharedPropertyCandidate.ISharedPropertyCandidate>();
			var removeCands = new List<Sydefen.Definitions.SharedPropertyCandidate.ISharedPropertyCandidate>();

			// Channels gone from the new list, or whose type changed, lose their points first, before a kept channel can take over their names.
			System.Collections.IEnumerator removedEnumerator = oldList.GetSharedPropertyCandidateListEnumerator();
			while (removedEnumerator.MoveNext())
			{
				Sydefen.Definitions.SharedPropertyCandidate.ISharedPropertyCandidate removedCandidate = (Sydefen.Definitions.SharedPropertyCandidate.ISharedPropertyCandidate)removedEnumerator.Current;
				Sydefen.Definitions.SharedPropertyCandidate.ISharedPropertyCandidate keptCandidate = newList.GetCandidate(removedCandidate);
				// A null match means the channel was removed. A type change counts as a removal
				// too, since the property was created with the old channel's receiving type.
				if (keptCandidate == null || ((SnmpMibNode)keptCandidate).Type != ((SnmpMibNode)removedCandidate).Type)
				{
					removeCands.Add(removedCandidate);
				}
			}

			foreach (Sydefen.Definitions.SharedPropertyCandidate.ISharedPropertyCandidate snmpmib in removeCands)
			{
				var cand = snmpmib as SnmpMibNode;
				string internalName = cand.ObjectId;
				// Undefined and Unknown channels never got a shared property, so there is nothing
				// to delete, but the candidate still leaves oldList.
				if (cand.Type != SnmpValueTypes.Undefined && cand.Type != SnmpValueTypes.Unknown)
					RemoveSp(snmpmib, spbag, cfac, internalName);

				oldList.RemoveCandidate(snmpmib);
			}

			// Runs after the removals, so renamed points cannot collide with the points of removed channels.
			CompareListsAndUpdateEqualSharedProperties(newList, oldList, newCands, removeCands, spbag);

			// Each new candidate is handled on its own. If adding its property throws,
			// AddCandidate is not reached, so that candidate is not recorded in oldList, and the
			// loop goes on with the next one.
			foreach (Sydefen.Definitions.SharedPropertyCandidate.ISharedPropertyCandidate snmpmib in newCands)
			{
				try
				{
					SnmpMibNode cand = snmpmib as SnmpMibNode;
					string internalName = cand.ObjectId;
					if (cand.Type != SnmpValueTypes.Undefined && cand.Type != SnmpValueTypes.Unknown)
						spbag.AddSharedProperty(delcompid, internalName, null,
							snmpmib.GetTypeReceiving(), receiveHandler, null, false, false);

					oldList.AddCandidate(snmpmib);
				}
				catch (Exception) { }
			}
		}

		/// <summary>
		/// Takes the property off the network before dropping it from the bag. A missing property
		/// or an exception is traced rather than thrown, so the caller still removes the candidate
		/// from oldList.
		/// </summary>
		static void RemoveSp(Sydefen.Definitions.SharedPropertyCandidate.ISharedPropertyCandidate candidate, ISharedPropertyBag spbag, IComponentCommunicationFacade cfac, string spName)
		{
			try
			{
				var sp = spbag.GetSharedPropertyByInternalName(spName);
				if (sp != null)
				{
					cfac.DeleteSPFromNet(sp);
					spbag.RemoveSharedProperty(sp);
				}
				else
				{
					Sydefen.Definitions.SimpleTrace.Error("SNMP MibAgent Trimmer - Remove Error for channel " + candidate.GetName() + ". SP not found: " + spName);
				}
			}
			catch (Exception ex)
			{
				Sydefen.Definitions.SimpleTrace.Error("SNMP MibAgent - Remove Exception for channel " + candidate.GetName() + ". SP = " + spName + " :" + ex.Message);
			}
		}

		static void CompareListsAndUpdateEqualSharedProperties(Sydefen.Definitions.SharedPropertyCandidate.ISharedPropertyCandidateList newList, Sydefen.Definitions.SharedPropertyCandidate.ISharedPropertyCandidateList oldList, List<Sydefen.Definitions.SharedPropertyCandidate.ISharedPropertyCandidate> NewCandidates, List<Sydefen.Definitions.SharedPropertyCandidate.ISharedPropertyCandidate> RemoveCandidates, ISharedPropertyBag spbag)
		{
			// Collects renames whose target name is still in use, keyed by the old property name,
			// and passes them to SwapNames in one call after the scan instead of renaming them at
			// once.
			var Swaps = new System.Collections.Hashtable();

			var olden = oldList.GetSharedPropertyCandidateListEnumerator();
			while (olden.MoveNext())
			{
				var old = olden.Current as Sydefen.Definitions.SharedPropertyCandidate.ISharedPropertyCandidate;
				var isNewReferenced = newList.GetCandidate(old);
				if (isNewReferenced != null) // Candidate exists in newList
				{
					Sydefen.Definitions.Common.StringList oldInternalNames = new Sydefen.Definitions.Common.StringList();
					Sydefen.Definitions.Common.StringList newInternalNames = new Sydefen.Definitions.Common.StringList();
					var firstOldSnmpMib = old as SnmpMibNode;
					var firstNewSnmpMib = isNewReferenced as SnmpMibNode;
					// Both IDs are read before CopyFrom, so the old object ID is still known for
					// the rename even if CopyFrom overwrites it.
					string oldInternalName = firstOldSnmpMib.ObjectId;
					string newInternalName = firstNewSnmpMib.ObjectId;
					var oldType = firstOldSnmpMib.Type;
					var newType = firstNewSnmpMib.Type;

					if (oldType != newType)
					{
						RemoveCandidates.Add(old); // Remove old node (type not equals new type)
						NewCandidates.Add(isNewReferenced); // Add with new id and new type
					}
					else
					{
						old.CopyFrom(isNewReferenced);

						if (oldInternalName != newInternalName)
						{
							oldInternalNames.Add(oldInternalName);
							newInternalNames.Add(newInternalName);
						}

						// The name lists hold at most one pair. This loop therefore runs once when
						// the object ID changed, for example from 1.3.1 to 1.3.2, and not at all
						// otherwise.
						for (int i = 0; i < oldInternalNames.Count; i++)
						{
							if (oldInternalNames[i] != newInternalNames[i])
							{
								var oldsp = spbag.GetSharedPropertyByInternalName(oldInternalNames[i]);
								if (oldsp != null)
								{
									// If a property named 1.3.2 already exists, a direct rename
									// would clash, so the change is queued as a swap. Otherwise
									// the property is renamed at once and keeps its SPID.
									if (spbag.ExistSharedProperty(newInternalNames[i]) == true)
									{
										var sc = SwapCandidate.Create(oldsp.SPID, oldsp.Name, newInternalNames[i]);
										Swaps[oldsp.Name] = sc;
									}
									else
										spbag.ChangeSharedPropertyName(oldsp.SPID, oldsp.Name, newInternalNames[i]);
								}
								else
									Sydefen.Definitions.SimpleTrace.Warning("Shared Property not found: " + oldInternalNames[i]);
							}
						}
					} // if type
				}
				else
				{
					// Does not exist
					RemoveCandidates.Add(old);
				}
			}

			Sydefen.Component.Definitions.SharedPropertyCandidateUtils.SwapNames(spbag, Swaps);


			// Candidates in newList that oldList does not contain are queued for creation. This
			// runs after the matching pass, which leaves every matched old candidate in oldList.
			var newen = newList.GetSharedPropertyCandidateListEnumerator();
			while (newen.MoveNext())
			{
				var _new = newen.Current as Sydefen.Definitions.SharedPropertyCandidate.ISharedPropertyCandidate;
				if (oldList.Contains(_new) == false)
					NewCandidates.Add(_new);
			}
		}
	}
}
