/*
 * Keeps the shared properties of eKey users in step with an edited user list, and brings the old
 * list level with the new one. Each user whose name parses as an integer owns twelve boolean
 * points per scanner: ten finger points plus a code point and an RFID point, all named through
 * HelperFunctions.GetUserSpNameFromChannelName. Trim makes three passes over the shared bag. Users
 * missing from the new list lose their points on the network and in the bag. Matched users whose
 * number changed get their points renamed. Users found only in the new list get fresh points. The
 * old list is edited in place along the way.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Component.Definitions;
using Sydefen.Definitions.SharedPropertyCandidate;
using Sydefen.Definitions;
using Sydefen.Definitions.eKey;
using Sydefen.Definitions.Common;

namespace Sydefen.ComponentProvider.Components.eKey
{
	/// <summary>
	/// Has no state of its own; all work is done in static methods that take the bag, the lists and
	/// the scanners as arguments.
	/// </summary>
	public class eKeyUserSharedPropertyCandidateListTrimmer
	{
		/// <summary>
		/// Every candidate in both lists must be an eKeyUser, because each one is cast without a
		/// check and any other type throws InvalidCastException. delcompid is only passed on to
		/// AddSharedProperty for new points, and cfac is used here only to delete points from the
		/// network.
		/// </summary>
		public static void Trim( GetComponentIDDelegate delcompid, ISharedPropertyBag spbag, ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, eKeyScannerList scanner, IComponentCommunicationFacade cfac )
		{
			// Filled by CompareListsAndUpdateEqualSharedProperties with the candidates of the new
			// list that the old list does not contain, and read only after that call.
			List<ISharedPropertyCandidate> NewCandidates = new List<ISharedPropertyCandidate>();
			List<ISharedPropertyCandidate> RemoveCandidates = new List<ISharedPropertyCandidate>();

			// Channels gone from the new list lose their points first, before a kept channel can take over their names.
			RemoveCandidates.AddRange(SharedPropertyCandidateUtils.GetRemovedCandidates(newList, oldList));

			foreach ( ISharedPropertyCandidate candidate in RemoveCandidates )
			{
				eKeyUser curruser = (eKeyUser) candidate;
				SharedProperty sp = null;
				
				int NumberUser = -1;
				// A user name that is not an integer has no points to delete, but the candidate is
				// still removed from the old list below. For example, name "7" gives NumberUser 7,
				// while "guest" skips the scanner loop.
				if( int.TryParse( curruser.Name, out NumberUser ) )
				{
					// Each scanner carries its own set of twelve points for the same user, so two
					// scanners mean up to 24 lookups. A point that was never created comes back
					// null and is skipped.
					foreach( eKeyScanner curr_scanner in scanner.Values )
					{
						// The same twelve suffixes appear in the creation block and in both rename
						// lists. A suffix added or dropped here must change in all of those
						// places, or points are left behind or created with no way to remove them.
						sp = spbag.GetSharedPropertyByInternalName( HelperFunctions.GetUserSpNameFromChannelName( curr_scanner.Name, "User", NumberUser, "SpSuffixFinger1" ) );
						if( sp != null )
						{
							// The network delete is issued while the point is still registered in
							// the bag; keep this order for every suffix.
							cfac.DeleteSPFromNet( sp );
							spbag.RemoveSharedProperty( sp );
						}
						sp = spbag.GetSharedPropertyByInternalName( HelperFunctions.GetUserSpNameFromChannelName( curr_scanner.Name, "User", NumberUser, "SpSuffixFinger2" ) );
						if( sp != null )
						{
							cfac.DeleteSPFromNet( sp );
							spbag.RemoveSharedProperty( sp );
						}
						sp = spbag.GetSharedPropertyByInternalName( HelperFunctions.GetUserSpNameFromChannelName( curr_scanner.Name, "User", NumberUser, "SpSuffixFinger3" ) );
						if( sp != null )
						{
							cfac.DeleteSPFromNet( sp );
							spbag.RemoveSharedProperty( sp );
						}
						sp = spbag.GetSharedPropertyByInternalName( HelperFunctions.GetUserSpNameFromChannelName( curr_scanner.Name, "User", NumberUser, "SpSuffixFinger4" ) );
						if( sp != null )
						{
							cfac.DeleteSPFromNet( sp );
							spbag.RemoveSharedProperty( sp );
						}
						sp = spbag.GetSharedPropertyByInternalName( HelperFunctions.GetUserSpNameFromChannelName( curr_scanner.Name, "User", NumberUser, "SpSuffixFinger5" ) );
						if( sp != null )
						{
							cfac.DeleteSPFromNet( sp );
							spbag.RemoveSharedProperty( sp );
						}
						sp = spbag.GetSharedPropertyByInternalName( HelperFunctions.GetUserSpNameFromChannelName( curr_scanner.Name, "User", NumberUser, "SpSuffixFinger6" ) );
						if( sp != null )
						{
							cfac.DeleteSPFromNet( sp );
							spbag.RemoveSharedProperty( sp );
						}
						sp = spbag.GetSharedPropertyByInternalName( HelperFunctions.GetUserSpNameFromChannelName( curr_scanner.Name, "User", NumberUser, "SpSuffixFinger7" ) );
						if( sp != null )
						{
							cfac.DeleteSPFromNet( sp );
							spbag.RemoveSharedProperty( sp );
						}
						sp = spbag.GetSharedPropertyByInternalName( HelperFunctions.GetUserSpNameFromChannelName( curr_scanner.Name, "User", NumberUser, "SpSuffixFinger8" ) );
						if( sp != null )
						{
							cfac.DeleteSPFromNet( sp );
							spbag.RemoveSharedProperty( sp );
						}
						sp = spbag.GetSharedPropertyByInternalName( HelperFunctions.GetUserSpNameFromChannelName( curr_scanner.Name, "User", NumberUser, "SpSuffixFinger9" ) );
						if( sp != null )
						{
							cfac.DeleteSPFromNet( sp );
							spbag.RemoveSharedProperty( sp );
						}
						sp = spbag.GetSharedPropertyByInternalName( HelperFunctions.GetUserSpNameFromChannelName( curr_scanner.Name, "User", NumberUser, "SpSuffixFinger10" ) );
						if( sp != null )
						{
							cfac.DeleteSPFromNet( sp );
							spbag.RemoveSharedProperty( sp );
						}
						sp = spbag.GetSharedPropertyByInternalName( HelperFunctions.GetUserSpNameFromChannelName( curr_scanner.Name, "User", NumberUser, "SpSuffixFingerCode" ) );
						if( sp != null )
						{
							cfac.DeleteSPFromNet( sp );
							spbag.RemoveSharedProperty( sp );
						}
						sp = spbag.GetSharedPropertyByInternalName( HelperFunctions.GetUserSpNameFromChannelName( curr_scanner.Name, "User", NumberUser, "SpSuffixFingerRfid" ) );
						if( sp != null )
						{
							cfac.DeleteSPFromNet( sp );
							spbag.RemoveSharedProperty( sp );
						}
					}
				}
				// Runs whether or not any point was found, so the candidate leaves the old list
				// even when its name was not numeric.
				oldList.RemoveCandidate( candidate );
			}

			// Runs after the removals, so renamed points cannot collide with the points of removed channels.
			CompareListsAndUpdateEqualSharedProperties( newList, oldList, NewCandidates, RemoveCandidates, spbag, cfac, scanner, delcompid );

			foreach ( ISharedPropertyCandidate candidate in NewCandidates )
			{
				eKeyUser curruser = (eKeyUser) candidate;
				int NumberUser = -1;
				// The same integer rule applies as for removal: a non-numeric name gets no points
				// but still joins the old list at the end of this loop.
				if( int.TryParse( curruser.Name, out NumberUser ) )
				{
					foreach( eKeyScanner curr_scanner in scanner.Values )
					{									
						// Every point is a bool, and the remaining arguments are the same null and
						// false values for each suffix, so all twelve points of a user are created
						// alike. For example, user "4" with scanners A and B creates 24 points.
						spbag.AddSharedProperty( delcompid, HelperFunctions.GetUserSpNameFromChannelName( curr_scanner.Name, "User", NumberUser, "SpSuffixFinger1" ), typeof(bool), null, null, null, false, false );
						spbag.AddSharedProperty( delcompid, HelperFunctions.GetUserSpNameFromChannelName( curr_scanner.Name, "User", NumberUser, "SpSuffixFinger2" ), typeof(bool), null, null, null, false, false );
						spbag.AddSharedProperty( delcompid, HelperFunctions.GetUserSpNameFromChannelName( curr_scanner.Name, "User", NumberUser, "SpSuffixFinger3" ), typeof(bool), null, null, null, false, false );
						spbag.AddSharedProperty( delcompid, HelperFunctions.GetUserSpNameFromChannelName( curr_scanner.Name, "User", NumberUser, "SpSuffixFinger4" ), typeof(bool), null, null, null, false, false );
						spbag.AddSharedProperty( delcompid, HelperFunctions.GetUserSpNameFromChannelName( curr_scanner.Name, "User", NumberUser, "SpSuffixFinger5" ), typeof(bool), null, null, null, false, false );
						spbag.AddSharedProperty( delcompid, HelperFunctions.GetUserSpNameFromChannelName( curr_scanner.Name, "User", NumberUser, "SpSuffixFinger6" ), typeof(bool), null, null, null, false, false );
						spbag.AddSharedProperty( delcompid, HelperFunctions.GetUserSpNameFromChannelName( curr_scanner.Name, "User", NumberUser, "SpSuffixFinger7" ), typeof(bool), null, null, null, false, false );
						spbag.AddSharedProperty( delcompid, HelperFunctions.GetUserSpNameFromChannelName( curr_scanner.Name, "User", NumberUser, "SpSuffixFinger8" ), typeof(bool), null, null, null, false, false );
						spbag.AddSharedProperty( delcompid, HelperFunctions.GetUserSpNameFromChannelName( curr_scanner.Name, "User", NumberUser, "SpSuffixFinger9" ), typeof(bool), null, null, null, false, false );
						spbag.AddSharedProperty( delcompid, HelperFunctions.GetUserSpNameFromChannelName( curr_scanner.Name, "User", NumberUser, "SpSuffixFinger10" ), typeof(bool), null, null, null, false, false );
						spbag.AddSharedProperty( delcompid, HelperFunctions.GetUserSpNameFromChannelName( curr_scanner.Name, "User", NumberUser, "SpSuffixFingerCode" ), typeof(bool), null, null, null, false, false );
						spbag.AddSharedProperty( delcompid, HelperFunctions.GetUserSpNameFromChannelName( curr_scanner.Name, "User", NumberUser, "SpSuffixFingerRfid" ), typeof(bool), null, null, null, false, false );
					}						
				}
				// Together with RemoveCandidate above and CopyFrom in the helper, this brings the
				// old list level with the new one.
				oldList.AddCandidate( candidate );
			}
		}
		/// <summary>
		/// Walks the old list and copies the data of each matching new candidate into it. For users
		/// whose number changed, it renames their points. Renames that would land on a name already
		/// in the bag are not done here; they are gathered and handed to
		/// SharedPropertyCandidateUtils.SwapNames in one call after the walk. Last, it collects the
		/// candidates that are only in the new list into NewCandidates.
		/// </summary>
		private static void CompareListsAndUpdateEqualSharedProperties(	ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList,
																		List<ISharedPropertyCandidate> NewCandidates, List<ISharedPropertyCandidate> RemoveCandidates,
																		ISharedPropertyBag spbag, IComponentCommunicationFacade cfac, eKeyScannerList scanner, GetComponentIDDelegate delcompid )
		{
			// Keyed by the point's current name, so a second entry for the same point overwrites
			// the first. The values are SwapCandidate objects holding the SPID, the current name
			// and the target name.
			Hashtable SwapSharedProperties = new Hashtable();
			IEnumerator enumOldList = oldList.GetSharedPropertyCandidateListEnumerator();
			while( enumOldList.MoveNext() )
			{
				ISharedPropertyCandidate oldcandidate = (ISharedPropertyCandidate) enumOldList.Current;
				// GetCandidate can return a candidate whose name differs from the old one, and the
				// rename branch below depends on that.
				ISharedPropertyCandidate newcandidate = newList.GetCandidate( oldcandidate );
				if( newcandidate != null )
				{
					// Both names are read before CopyFrom, because the copy overwrites the old
					// candidate's name and the difference would be lost.
					string OldName = oldcandidate.GetName();
					string NewName = newcandidate.GetName();
					oldcandidate.CopyFrom( newcandidate );
					if( OldName != NewName )
					{
						StringList OldNames = new StringList();
						StringList NewNames = new StringList();
						int OldUserNumber = -1;
						int NewUserNumber = -1;

						// Renames need both numbers. If either name is not an integer, both lists
						// stay empty and the loop below does nothing, so the points keep their old
						// names while the candidate already carries the new one.
						if( int.TryParse( OldName, out OldUserNumber ) && int.TryParse( NewName, out NewUserNumber ) )
						{
							// The two lists are filled in lockstep, so index i names the same
							// scanner and suffix in both. For example, renaming user 3 to 5 with
							// scanners A and B gives 24 pairs; pair 0 is A's finger-1 point of
							// user 3 and of user 5.
							foreach( eKeyScanner curr_scanner in scanner.Values )
							{
								OldNames.Add( HelperFunctions.GetUserSpNameFromChannelName( curr_scanner.Name, "User", OldUserNumber, "SpSuffixFinger1" ) );
								OldNames.Add( HelperFunctions.GetUserSpNameFromChannelName( curr_scanner.Name, "User", OldUserNumber, "SpSuffixFinger2" ) );
								OldNames.Add( HelperFunctions.GetUserSpNameFromChannelName( curr_scanner.Name, "User", OldUserNumber, "SpSuffixFinger3" ) );
								OldNames.Add( HelperFunctions.GetUserSpNameFromChannelName( curr_scanner.Name, "User", OldUserNumber, "SpSuffixFinger4" ) );
								OldNames.Add( HelperFunctions.GetUserSpNameFromChannelName( curr_scanner.Name, "User", OldUserNumber, "SpSuffixFinger5" ) );
								OldNames.Add( HelperFunctions.GetUserSpNameFromChannelName( curr_scanner.Name, "User", OldUserNumber, "SpSuffixFinger6" ) );
								OldNames.Add( HelperFunctions.GetUserSpNameFromChannelName( curr_scanner.Name, "User", OldUserNumber, "SpSuffixFinger7" ) );
								OldNames.Add( HelperFunctions.GetUserSpNameFromChannelName( curr_scanner.Name, "User", OldUserNumber, "SpSuffixFinger8" ) );
								OldNames.Add( HelperFunctions.GetUserSpNameFromChannelName( curr_scanner.Name, "User", OldUserNumber, "SpSuffixFinger9" ) );
								OldNames.Add( HelperFunctions.GetUserSpNameFromChannelName( curr_scanner.Name, "User", OldUserNumber, "SpSuffixFinger10" ) );
								OldNames.Add( HelperFunctions.GetUserSpNameFromChannelName( curr_scanner.Name, "User", OldUserNumber, "SpSuffixFingerCode" ) );
								OldNames.Add( HelperFunctions.GetUserSpNameFromChannelName( curr_scanner.Name, "User", OldUserNumber, "SpSuffixFingerRfid" ) );
								NewNames.Add( HelperFunctions.GetUserSpNameFromChannelName( curr_scanner.Name, "User", NewUserNumber, "SpSuffixFinger1" ) );
								NewNames.Add( HelperFunctions.GetUserSpNameFromChannelName( curr_scanner.Name, "User", NewUserNumber, "SpSuffixFinger2" ) );
								NewNames.Add( HelperFunctions.GetUserSpNameFromChannelName( curr_scanner.Name, "User", NewUserNumber, "SpSuffixFinger3" ) );
								NewNames.Add( HelperFunctions.GetUserSpNameFromChannelName( curr_scanner.Name, "User", NewUserNumber, "SpSuffixFinger4" ) );
								NewNames.Add( HelperFunctions.GetUserSpNameFromChannelName( curr_scanner.Name, "User", NewUserNumber, "SpSuffixFinger5" ) );
								NewNames.Add( HelperFunctions.GetUserSpNameFromChannelName( curr_scanner.Name, "User", NewUserNumber, "SpSuffixFinger6" ) );
								NewNames.Add( HelperFunctions.GetUserSpNameFromChannelName( curr_scanner.Name, "User", NewUserNumber, "SpSuffixFinger7" ) );
								NewNames.Add( HelperFunctions.GetUserSpNameFromChannelName( curr_scanner.Name, "User", NewUserNumber, "SpSuffixFinger8" ) );
								NewNames.Add( HelperFunctions.GetUserSpNameFromChannelName( curr_scanner.Name, "User", NewUserNumber, "SpSuffixFinger9" ) );
								NewNames.Add( HelperFunctions.GetUserSpNameFromChannelName( curr_scanner.Name, "User", NewUserNumber, "SpSuffixFinger10" ) );
								NewNames.Add( HelperFunctions.GetUserSpNameFromChannelName( curr_scanner.Name, "User", NewUserNumber, "SpSuffixFingerCode" ) );
								NewNames.Add( HelperFunctions.GetUserSpNameFromChannelName( curr_scanner.Name, "User", NewUserNumber, "SpSuffixFingerRfid" ) );
							}
						}

						for( int i = 0; i < OldNames.Count; i++ )
						{
							if( OldNames[ i ] != NewNames[ i ] )
							{
								SharedProperty sp = spbag.GetSharedPropertyByInternalName( OldNames[ i ] );
								if( sp != null )
								{
									// The target name can already be taken, for instance when
									// users 3 and 5 trade numbers; a direct rename of 3 to 5 would
									// then meet 5's existing point. The change is held back for
									// SwapNames, which runs only after every matched candidate has
									// been seen.
									if( spbag.ExistSharedProperty( NewNames[ i ] ) )
									{
										SwapCandidate candidate = SwapCandidate.Create( sp.SPID, sp.Name, NewNames[ i ] );
										SwapSharedProperties[ sp.Name ] = candidate;
									}
									else
									{
										// The target name is free, so the point, identified by its
										// SPID and current name, is renamed at once.
										spbag.ChangeSharedPropertyName( sp.SPID, sp.Name, NewNames[ i ] );
									}
								}
								else
								{
									// A missing old point is only traced, and the loop goes on
									// with the remaining pairs.
									SimpleTrace.Warning( "Shared Property not found: " + OldNames[ i ] );
								}
							}
						}
					}
				}
				else
				{
					RemoveCandidates.Add( oldcandidate );
				}
			}

			// Called once the whole old list has been walked, so every held-back rename is known
			// before any of them is carried out.
			SharedPropertyCandidateUtils.SwapNames( spbag, SwapSharedProperties );
			enumOldList = newList.GetSharedPropertyCandidateListEnumerator();
			while( enumOldList.MoveNext() )
			{
				ISharedPropertyCandidate newCandidate = (ISharedPropertyCandidate) enumOldList.Current;
				// Candidates the old list does not contain get their points created back in Trim;
				// matched ones were already updated in the walk above.
				if( !oldList.Contains( newCandidate ) )
				{
					NewCandidates.Add( newCandidate );
				}
			}
		}
	}
}
