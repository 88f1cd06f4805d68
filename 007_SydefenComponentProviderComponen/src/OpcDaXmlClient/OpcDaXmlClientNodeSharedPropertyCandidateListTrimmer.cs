/*
 * Brings a component's OPC DA XML channel points in line with an edited channel list, with oldList
 * as the current state and newList as the wanted one. Trim first deletes the points of channels
 * that vanished or whose direction, data type or bit coding changed, both from the network facade
 * and from the shared property bag. CompareListsAndUpdateEqualSharedProperties then copies new
 * settings into matching channels, renames their points when the name changed, and collects the
 * channels that need fresh points. Trim finally creates those points and adds each such channel to
 * oldList, so oldList ends up describing what the bag holds.
 */
namespace Sydefen.ComponentProvider.Components.OpcDaXmlClient
{
    using Sydefen.Component.Definitions.Communication;
    using Sydefen.Definitions.OpcDaXmlClient;
    using OpcNodeDataDirection = Sydefen.Definitions.OpcUaClient.OpcNodeDataDirection;
    using Sydefen.Definitions.SharedPropertyCandidate;
    using Sydefen.Definitions.SharedPropertyCandidate.Communication;
    using System;
    using System.Collections;
    using System.Collections.Generic;

    public class OpcDaXmlClientNodeSharedPropertyCandidateListTrimmer
	{
		/// <summary>
		/// delcompid and receiveHandler are only handed to AddSharedProperty for each new .Value
		/// and bit point, and cfac is used only for network deletion; matching between the lists is
		/// done by GetCandidate, not by name.
		/// </summary>
		public static void Trim(GetComponentIDDelegate delcompid, ISharedPropertyBag spbag, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate receiveHandler, ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, IComponentCommunicationFacade cfac)
		{
			List<ISharedPropertyCandidate> NewCandidates = new List<ISharedPropertyCandidate>();
			List<ISharedPropertyCandidate> RemoveCandidates = new List<ISharedPropertyCandidate>();
			// Channels gone from the new list, or whose direction, data type or bit coding changed, lose their points first, before a kept channel can take over their names.
			System.Collections.IEnumerator removedEnumerator = oldList.GetSharedPropertyCandidateListEnumerator();
			while (removedEnumerator.MoveNext())
			{
				ISharedPropertyCandidate removedCandidate = (ISharedPropertyCandidate)removedEnumerator.Current;
				ISharedPropertyCandidate keptCandidate = newList.GetCandidate(removedCandidate);
				// Every candidate in both lists is cast to OpcDaXmlClientNode, so any other
				// candidate type throws InvalidCastException here.
				if (keptCandidate == null || ((OpcDaXmlClientNode)keptCandidate).DataDirection != ((OpcDaXmlClientNode)removedCandidate).DataDirection || ((OpcDaXmlClientNode)keptCandidate).DataType != ((OpcDaXmlClientNode)removedCandidate).DataType || ((OpcDaXmlClientNode)keptCandidate).BitCoding != ((OpcDaXmlClientNode)removedCandidate).BitCoding)
				{
					RemoveCandidates.Add(removedCandidate);
				}
			}
			// Each point is deleted from the network through cfac before it leaves the bag, and a
			// lookup that returns null skips that point, so a channel whose points were never
			// created passes through without error.
			foreach (ISharedPropertyCandidate candidate in RemoveCandidates)
			{
				OpcDaXmlClientNode node = (OpcDaXmlClientNode)candidate;

				SharedProperty sp;
				// NAME .Value
				sp = spbag.GetSharedPropertyByInternalName(candidate.GetName() + ".Value");
				if (sp != null)
				{
					cfac.DeleteSPFromNet(sp);
					spbag.RemoveSharedProperty(sp);
					// The candidate leaves oldList here only when its .Value point existed;
					// otherwise it stays in oldList and is seen again by
					// CompareListsAndUpdateEqualSharedProperties.
					oldList.RemoveCandidate(candidate);
				}
				
				string sSPName;
				
				sSPName = candidate.GetName() + ".Bad";
				sp = spbag.GetSharedPropertyByInternalName(sSPName);
				if (sp != null)
				{
					cfac.DeleteSPFromNet(sp);
					spbag.RemoveSharedProperty(sp);
				}
                
				sSPName = candidate.GetName() + ".Good";
				sp = spbag.GetSharedPropertyByInternalName(sSPName);
				if (sp != null)
				{
					cfac.DeleteSPFromNet(sp);
					spbag.RemoveSharedProperty(sp);
				}
                
				sSPName = candidate.GetName() + ".StatusInfo";
				sp = spbag.GetSharedPropertyByInternalName(sSPName);
				if (sp != null)
				{
					cfac.DeleteSPFromNet(sp);
					spbag.RemoveSharedProperty(sp);
				}
                
				sSPName = candidate.GetName() + ".StatusString";
				sp = spbag.GetSharedPropertyByInternalName(sSPName);
				if (sp != null)
				{
					cfac.DeleteSPFromNet(sp);
					spbag.RemoveSharedProperty(sp);
				}
                
				sSPName = candidate.GetName() + ".Timestamp";
				sp = spbag.GetSharedPropertyByInternalName(sSPName);
				if (sp != null)
				{
					cfac.DeleteSPFromNet(sp);
					spbag.RemoveSharedProperty(sp);
				}
                
				sSPName = candidate.GetName() + ".Uncertain";
				sp = spbag.GetSharedPropertyByInternalName(sSPName);
				if (sp != null)
				{
					cfac.DeleteSPFromNet(sp);
					spbag.RemoveSharedProperty(sp);
				}

				// The bit count follows the data type: 8 for XSD_UNSIGNEDBYTE, 16 for XSD_INT, 32
				// for XSD_LONG, and 0 for any other type, so the loop then does nothing. For
				// example, a bit-coded XSD_INT channel "Pump" owns Pump.Value<0> through
				// Pump.Value<15>. The same mapping is repeated below, in the rename step and in
				// OpcDaXmlConnectionComponentInfoCreator, and all copies must agree, or points are
				// created under names that are never deleted, renamed or listed.
				if (node.BitCoding)
				{
					int iBits = 0;
					switch (node.DataType)
					{
						case OpcDaXmlNodeDataTypes.XSD_UNSIGNEDBYTE:
							iBits = 8;
							break;
						case OpcDaXmlNodeDataTypes.XSD_INT:
							iBits = 16;
							break;
						case OpcDaXmlNodeDataTypes.XSD_LONG:
							iBits = 32;
							break;
						default:
							break;
					}
					
					for (int k = 0; k < iBits; ++k)
					{	
						sp = spbag.GetSharedPropertyByInternalName(candidate.GetName() + ".Value<" + k.ToString() + ">");
						if (sp != null)
						{
							cfac.DeleteSPFromNet(sp);
							spbag.RemoveSharedProperty(sp);
						}
					}
					// Bit-coded candidates leave oldList whether or not a .Value point was found.
					oldList.RemoveCandidate(candidate);
				}
			}

			// Runs after the removals, so renamed points cannot collide with the points of removed channels.
			CompareListsAndUpdateEqualSharedProperties(newList, oldList, NewCandidates, RemoveCandidates, spbag);
			// NewCandidates holds newList entries that oldList does not contain, plus matched ones
			// whose direction, type or bit coding changed.
			foreach (ISharedPropertyCandidate candidate2 in NewCandidates)
			{
				OpcDaXmlClientNode node = (OpcDaXmlClientNode)candidate2;

				SharedProperty sp;
				// If this call returns null, none of the other points are created and the
				// candidate is not added to oldList, so it still counts as new on the next run.
				sp = spbag.AddSharedProperty(delcompid, candidate2.GetName() + ".Value", candidate2.GetTypeSending(), candidate2.GetTypeReceiving(), receiveHandler,null , false, false);

				if (sp != null)
				{
					candidate2.SetSPID(sp.SPID);
					// The status points have fixed types (Bad, Good and Uncertain bool, StatusInfo
					// byte, StatusString string, Timestamp DateTime) and get no receiving type or
					// receive handler, unlike .Value.
					spbag.AddSharedProperty(delcompid, candidate2.GetName() + ".Bad", typeof(bool), null , null, null, false, false);
					spbag.AddSharedProperty(delcompid, candidate2.GetName() + ".Good", typeof(bool), null , null, null, false, false);
					spbag.AddSharedProperty(delcompid, candidate2.GetName() + ".StatusInfo", typeof(byte), null, null, null, false, false);
					spbag.AddSharedProperty(delcompid, candidate2.GetName() + ".StatusString", typeof(string), null, null, null, false, false);
					spbag.AddSharedProperty(delcompid, candidate2.GetName() + ".Timestamp", typeof(DateTime), null, null, null, false, false);
					spbag.AddSharedProperty(delcompid, candidate2.GetName() + ".Uncertain", typeof(bool), null, null, null, false, false);
					
					if (node.BitCoding)
					{
						int iBits = 0;
						switch (node.DataType)
						{
							case OpcDaXmlNodeDataTypes.XSD_UNSIGNEDBYTE:
								iBits = 8;
								break;
							case OpcDaXmlNodeDataTypes.XSD_INT:
								iBits = 16;
								break;
							case OpcDaXmlNodeDataTypes.XSD_LONG:
								iBits = 32;
								break;
							default:
								break;
						}

						for (int k = 0; k < iBits; ++k)
						{
							// Each bit point takes the channel's own sending and receiving types
							// and shares receiveHandler with .Value.
							spbag.AddSharedProperty(delcompid, candidate2.GetName() + ".Value<" + k.ToString() + ">", candidate2.GetTypeSending(), candidate2.GetTypeReceiving(), receiveHandler, null, false, false);
						}
					}
					
					// Adding the candidate here makes oldList record the channel as present for
					// the next comparison.
					oldList.AddCandidate(candidate2);
				}
			}
		}
		
		/// <summary>
		/// Sorts oldList against newList into three outcomes: no counterpart goes to
		/// RemoveCandidates, a counterpart with another direction, type or bit coding goes to both
		/// lists, and anything else is updated in place. Then each newList entry that oldList does
		/// not contain joins NewCandidates. Both lists are only appended to.
		/// </summary>
		static private void CompareListsAndUpdateEqualSharedProperties(ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, List<ISharedPropertyCandidate> NewCandidates, List<ISharedPropertyCandidate> RemoveCandidates, ISharedPropertyBag spbag)
		{
			IEnumerator oldEnum = oldList.GetSharedPropertyCandidateListEnumerator();
			while (oldEnum.MoveNext())
			{
				ISharedPropertyCandidate oldCandidate = (ISharedPropertyCandidate) oldEnum.Current;
				ISharedPropertyCandidate newCandidate = newList.GetCandidate(oldCandidate);
				if (newCandidate != null)
				{

					// The names are read before CopyFrom, which can change oldCandidate's name to
					// the new one.
					string oldname = oldCandidate.GetName();
					string newname = newCandidate.GetName();

					OpcDaXmlClientNode oldnode = (OpcDaXmlClientNode)oldCandidate;
					OpcDaXmlClientNode newnode = (OpcDaXmlClientNode)newCandidate;
					OpcNodeDataDirection oldNodeDataDirection = oldnode.DataDirection;
					OpcNodeDataDirection newNodeDataDirection = newnode.DataDirection;
					OpcDaXmlNodeDataTypes oldNodeDataType = oldnode.DataType;
					OpcDaXmlNodeDataTypes newNodeDataType = newnode.DataType;
					bool oldbitcoding = oldnode.BitCoding;
					bool newbitcoding = newnode.BitCoding;

					if (oldNodeDataDirection != newNodeDataDirection || oldNodeDataType != newNodeDataType || oldbitcoding != newbitcoding)
					{
						RemoveCandidates.Add(oldCandidate);
						NewCandidates.Add(newCandidate);

					}
					else
					{
						// The instance held in oldList takes the new settings, so its existing
						// points are kept and only renamed, not rebuilt.
						oldCandidate.CopyFrom(newCandidate);
						{
							if (oldname != newname)
							{
								
								// Both lists are filled in the same order, so index i pairs the
								// old and new name of one point, e.g. "Tank.Bad" with "Level.Bad"
								// when "Tank" becomes "Level".
								Definitions.Common.StringList oldnames = new Definitions.Common.StringList();
								Definitions.Common.StringList newnames = new Definitions.Common.StringList();

								OpcDaXmlClientNode actnode = (OpcDaXmlClientNode)oldCandidate;

								oldnames.Add(oldname + ".Value");
								oldnames.Add(oldname + ".Bad");
								oldnames.Add(oldname + ".Good");
								oldnames.Add(oldname + ".StatusInfo");
								oldnames.Add(oldname + ".StatusString");
								oldnames.Add(oldname + ".Timestamp");
								oldnames.Add(oldname + ".Uncertain");
								
								newnames.Add(newname + ".Value");
								newnames.Add(newname + ".Bad");
								newnames.Add(newname + ".Good");
								newnames.Add(newname + ".StatusInfo");
								newnames.Add(newname + ".StatusString");
								newnames.Add(newname + ".Timestamp");
								newnames.Add(newname + ".Uncertain");
								
								
								// actnode is oldCandidate after CopyFrom, and in this branch its
								// bit coding and type equal the old ones, so the bit count matches
								// the points that exist.
								if (actnode.BitCoding)
								{
									int iBits = 0;
									switch (actnode.DataType)
									{
										case OpcDaXmlNodeDataTypes.XSD_UNSIGNEDBYTE:
											iBits = 8;
											break;
										case OpcDaXmlNodeDataTypes.XSD_INT:
											iBits = 16;
											break;
										case OpcDaXmlNodeDataTypes.XSD_LONG:
											iBits = 32;
											break;
										default:
											break;
									}

									for (int k = 0; k < iBits; ++k)
									{
										oldnames.Add(oldname + ".Value<" + k.ToString() + ">");
										newnames.Add(newname + ".Value<" + k.ToString() + ">");
									}
								}
								
								for (int namecount = 0; namecount < oldnames.Count; ++namecount)
								{ 
									if (oldnames[namecount] != newnames[namecount])
									{
										SharedProperty sp = spbag.GetSharedPropertyByInternalName(oldnames[namecount]);
										if (sp != null)
										{
											spbag.ChangeSharedPropertyName(sp.SPID, sp.Name, newnames[namecount]);
										} else {
											// A point missing from the bag only produces a trace
											// warning; the loop goes on with the remaining names.
											Definitions.SimpleTrace.Warning("Shared Property not found: " + oldnames[namecount]);
										}
									}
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
			IEnumerator newEnum = newList.GetSharedPropertyCandidateListEnumerator();
			while (newEnum.MoveNext())
			{
				ISharedPropertyCandidate newCandidate = (ISharedPropertyCandidate) newEnum.Current;
				if (!oldList.Contains(newCandidate))
				{
					NewCandidates.Add(newCandidate);
				}
			}
		}
	}
}
