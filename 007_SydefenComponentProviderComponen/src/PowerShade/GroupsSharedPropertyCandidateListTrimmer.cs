/*
 * Brings the shared properties registered for PowerShade groups in line with a new group list, and
 * updates oldList in place. Trim first deletes, from the network and the bag, the six properties
 * of each group that is no longer present, and drops that group from oldList. Next,
 * CompareListsAndUpdateEqualSharedProperties copies the new data into kept groups, renames their
 * properties when a name changed, and collects groups not yet in oldList. Last, Trim registers six
 * properties with their handlers for each new group and adds the group to oldList. Each property
 * name is built from the group name plus one suffix key.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions.PowerShade;
using Sydefen.Definitions.SharedPropertyCandidate;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.Common;

namespace Sydefen.ComponentProvider.Components.PowerShade
{
	public class GroupsSharedPropertyCandidateListTrimmer
	{
		/// <summary>
		/// Every candidate is cast to Group, so both lists must hold Group objects or an
		/// InvalidCastException leaves this method. The six handlers are attached in the same order
		/// as the suffix keys.
		/// </summary>
		public static void Trim( GetComponentIDDelegate delcompid, ISharedPropertyBag spbag, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate spHandler_jogUpDown,
			SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate spHandler_jogUp, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate spHandler_jogDown, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate spHandler_jogStop, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate spHandler_MoveToPosition, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate spHandler_MoveToPosition255,
			ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, IComponentCommunicationFacade cfac )
		{
			List<ISharedPropertyCandidate> newCan = new List<ISharedPropertyCandidate>();
			List<ISharedPropertyCandidate> removeCan = new List<ISharedPropertyCandidate>();

			// Channels gone from the new list lose their points first, before a kept channel can take over their names.
			removeCan.AddRange(SharedPropertyCandidateUtils.GetRemovedCandidates(newList, oldList));

			foreach( ISharedPropertyCandidate spc in removeCan )
			{
				Group g = (Group) spc;
				
				RemoveSp( spc,spbag, cfac, HelperFunctions.GetSpNameFromGroupName( g.Name, "SpNameSuffix_JogUpDown" ));
				RemoveSp( spc,spbag, cfac, HelperFunctions.GetSpNameFromGroupName( g.Name, "SpNameSuffix_JogUp" ));
				RemoveSp( spc,spbag, cfac, HelperFunctions.GetSpNameFromGroupName( g.Name, "SpNameSuffix_JogDown" ));
				RemoveSp( spc,spbag, cfac, HelperFunctions.GetSpNameFromGroupName( g.Name, "SpNameSuffix_JogStop" ));
				RemoveSp( spc, spbag, cfac, HelperFunctions.GetSpNameFromGroupName( g.Name, "SpNameSuffix_SetPosition" ) );
				RemoveSp( spc, spbag, cfac, HelperFunctions.GetSpNameFromGroupName( g.Name, "SpNameSuffix_SetPosition255" ) );
				// Removing the group here keeps the later comparison from visiting it again.
				oldList.RemoveCandidate( spc );
			}

			// Runs after the removals, so renamed points cannot collide with the points of removed channels.
			CompareListsAndUpdateEqualSharedProperties( newList, oldList, newCan, removeCan, spbag, cfac, delcompid );
			
			foreach( ISharedPropertyCandidate spc in newCan )
			{
				Group g = (Group) spc;

				// Jog up/down accepts bool, the other jog commands accept any object, and both
				// position properties accept a Byte or a DataPoint8BitUnsignedValue.
				spbag.AddSharedProperty( delcompid, HelperFunctions.GetSpNameFromGroupName( g.Name, "SpNameSuffix_JogUpDown" ), null, new Type[] { typeof(bool) }, spHandler_jogUpDown, null, false, false );
				spbag.AddSharedProperty( delcompid, HelperFunctions.GetSpNameFromGroupName( g.Name, "SpNameSuffix_JogUp" ), null, new Type[] {typeof(object)}, spHandler_jogUp, null, false, false );
				spbag.AddSharedProperty( delcompid, HelperFunctions.GetSpNameFromGroupName( g.Name, "SpNameSuffix_JogDown" ), null, new Type[] { typeof(object) }, spHandler_jogDown, null, false, false );
				spbag.AddSharedProperty( delcompid, HelperFunctions.GetSpNameFromGroupName( g.Name, "SpNameSuffix_JogStop" ), null, new Type[] { typeof(object) }, spHandler_jogStop, null, false, false );
				spbag.AddSharedProperty( delcompid, HelperFunctions.GetSpNameFromGroupName( g.Name, "SpNameSuffix_SetPosition" ), null, new Type[] {typeof(Byte),typeof(DataPoint8BitUnsignedValue)}, spHandler_MoveToPosition, null, false, false );
				spbag.AddSharedProperty( delcompid, HelperFunctions.GetSpNameFromGroupName( g.Name, "SpNameSuffix_SetPosition255" ), null, new Type[] { typeof(Byte), typeof(DataPoint8BitUnsignedValue) }, spHandler_MoveToPosition255, null, false, false );

				// The group is added only after its properties are registered, so oldList lists a
				// group only once its points exist.
				oldList.AddCandidate( spc );
			}
		}
		
		/// <summary>
		/// Looks up the property by its internal name and deletes it from the network before
		/// removing it from the bag. A missing property or a thrown exception is only logged, so
		/// one failure does not stop the removal of a group's other properties.
		/// </summary>
		private static void RemoveSp( ISharedPropertyCandidate candidate, ISharedPropertyBag spbag, IComponentCommunicationFacade cfac, string spName )
		{
			try
			{
				SharedProperty sp =  spbag.GetSharedPropertyByInternalName( spName );
				if( sp != null )
				{
					cfac.DeleteSPFromNet( sp );
					spbag.RemoveSharedProperty( sp );
				}
				else
				{
					Sydefen.Definitions.SimpleTrace.Error( "PowerShade Group Trimmer - Remove Error for channel " + candidate.GetName() + ". SP not found: " + spName );
				}
			}
			catch( Exception ex )
			{
				Sydefen.Definitions.SimpleTrace.Error( "PowerShade Group - Remove Exception for channel " + candidate.GetName() + ". SP = " + spName + " :" + ex.Message );
			}
		}

		/// <summary>
		/// For each old group that newList still matches, the new data is copied in and the
		/// properties are renamed if the name changed. Unmatched old groups are added to
		/// RemoveCandidates. Afterwards every group of newList that oldList does not contain is
		/// added to NewCandidates.
		/// </summary>
		private static void CompareListsAndUpdateEqualSharedProperties( ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, List<ISharedPropertyCandidate> NewCandidates, List<ISharedPropertyCandidate> RemoveCandidates, ISharedPropertyBag spbag, IComponentCommunicationFacade cfac, GetComponentIDDelegate delcompid )
		{
			Hashtable renameSps = new Hashtable();
			IEnumerator it_old = oldList.GetSharedPropertyCandidateListEnumerator();
			while( it_old.MoveNext() )
			{
				ISharedPropertyCandidate oldCandi = (ISharedPropertyCandidate) it_old.Current;
				ISharedPropertyCandidate newCandi = newList.GetCandidate( oldCandi );

				if( newCandi != null ) //candidate contains to exists
				{
					string oldName = oldCandi.GetName();
					string newName = newCandi.GetName();
					int oldIndex = (int) oldCandi.GetIdentifier();
					int newIndex = (int) newCandi.GetIdentifier();

					Group oldGroup = (Group) oldCandi;
					Group newGroup  = (Group) newCandi;

					// The names were read before this copy, so the rename below still sees the old
					// name.
					oldCandi.CopyFrom( newCandi );

					if( oldName != newName ) //change the names of the existing shared properties for the new Name
					{
						//list of all shared properties (old wie new)
						StringList oldSps = new StringList();			
						StringList newSps = new StringList();

						//add all shared properties for the old Name

						oldSps.Add( HelperFunctions.GetSpNameFromGroupName( oldName, "SpNameSuffix_JogUpDown" ) );
						oldSps.Add( HelperFunctions.GetSpNameFromGroupName( oldName, "SpNameSuffix_JogUp" ) );
						oldSps.Add( HelperFunctions.GetSpNameFromGroupName( oldName, "SpNameSuffix_JogDown" ) );
						oldSps.Add( HelperFunctions.GetSpNameFromGroupName( oldName, "SpNameSuffix_JogStop" ) );
						oldSps.Add( HelperFunctions.GetSpNameFromGroupName( oldName, "SpNameSuffix_SetPosition" ) );
						oldSps.Add( HelperFunctions.GetSpNameFromGroupName( oldName, "SpNameSuffix_SetPosition255" ) );

						//add all shared properties for the new Name
						newSps.Add( HelperFunctions.GetSpNameFromGroupName( newName, "SpNameSuffix_JogUpDown" ) );
						newSps.Add( HelperFunctions.GetSpNameFromGroupName( newName, "SpNameSuffix_JogUp" ) );
						newSps.Add( HelperFunctions.GetSpNameFromGroupName( newName, "SpNameSuffix_JogDown" ) );
						newSps.Add( HelperFunctions.GetSpNameFromGroupName( newName, "SpNameSuffix_JogStop" ) );
						newSps.Add( HelperFunctions.GetSpNameFromGroupName( newName, "SpNameSuffix_SetPosition" ) );
						newSps.Add( HelperFunctions.GetSpNameFromGroupName( newName, "SpNameSuffix_SetPosition255" ) );

						//rename them

						for( int i = 0; i < oldSps.Count; i++ )
						{
							// Both lists are built in the same suffix order, so index i pairs the
							// old and new name of one property. Equal names are left alone.
							if( oldSps[ i ] != newSps[ i ] )
							{
								SharedProperty sp = spbag.GetSharedPropertyByInternalName( oldSps[ i ] );
								if( sp != null )
								{
									// A direct rename would collide when the target name still
									// exists. For example, if groups A and B swap names, A's
									// properties cannot take B's names yet, so the rename is
									// stored by old name and done later.
									if(spbag.ExistSharedProperty(newSps[i]))
                                        // handle swapping of existing shared properties where new candidates 
                                        // have the same name as old existing candidates with different indexes
                                    {
										SwapCandidate swapCan = SwapCandidate.Create(sp.SPID, sp.Name, newSps[i]);
										renameSps[sp.Name] = swapCan;
                                    }
									else
                                    {
										spbag.ChangeSharedPropertyName(sp.SPID, sp.Name, newSps[i]);
									}
								}
								else
								{
									Sydefen.Definitions.SimpleTrace.Warning( "Shared Property not found: " + oldSps[ i ] );
								}
							}
						}
					}
				}
				else
				{
					RemoveCandidates.Add( oldCandi );
				}
			}

			// Deferred renames run only after every kept group has been visited, so all of the
			// swapped names are known at that point.
			SharedPropertyCandidateUtils.SwapNames(spbag, renameSps);

			IEnumerator it_new = newList.GetSharedPropertyCandidateListEnumerator();
			while( it_new.MoveNext() )
			{
				ISharedPropertyCandidate newCandi = (ISharedPropertyCandidate) it_new.Current;

				// By now oldList holds only kept groups, so whatever it does not contain is
				// treated as new and gets properties in Trim.
				if( !oldList.Contains( newCandi ) )
				{
					NewCandidates.Add( newCandi );
				}
			}
		}
	}
}
