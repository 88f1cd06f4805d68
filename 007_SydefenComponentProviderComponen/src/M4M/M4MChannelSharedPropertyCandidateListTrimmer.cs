/*
 * Reconciles an old list of shared property candidates with a newly built list and keeps a shared
 * property bag in step with the result. Each old candidate that the new list still matches is
 * refreshed from its match. If its name changed, the bag entries built from the old name are
 * renamed to the new name: a channel info entry plus 695 fixed suffixes. A rename happens directly
 * when the target name is free; otherwise it is recorded and applied in one batch after the walk.
 * Unmatched old candidates go to the caller's removal list, and new candidates that the old list
 * lacks go to the caller's addition list.
 */
using Sydefen.Definitions.Common;
using System;
using System.Collections;
using System.Collections.Generic;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.SharedPropertyCandidate;


namespace Sydefen.ComponentProvider.Components.M4M
{
	public partial class M4MChannelSharedPropertyCandidateListTrimmer 
	{
		/// <summary>
		/// The method returns nothing; its whole outcome is side effects. It mutates old candidates
		/// and the bag in place and appends to the two caller-supplied lists without clearing them,
		/// so anything already in NewCandidates or RemoveCandidates stays there. The work runs in
		/// three phases whose order matters: match and rename while walking oldList, apply every
		/// deferred swap once, then walk newList to collect additions. With an empty oldList the
		/// first phase does nothing, SwapNames receives an empty table, and additions are decided
		/// by the Contains test alone.
		/// </summary>
		private static void CompareListsAndUpdateEqualSharedProperties(
			ISharedPropertyCandidateList newList, 
			ISharedPropertyCandidateList oldList,
			List<ISharedPropertyCandidate> NewCandidates, 
			List<ISharedPropertyCandidate> RemoveCandidates,
			ISharedPropertyBag spbag)
		{
			// Holds renames whose target name already exists in the bag, keyed by the name being
			// replaced. Because entries are stored by key, a second record for the same current
			// name replaces the first instead of sitting beside it. The table is read only once,
			// by the SwapNames call after the whole old list has been walked, so every direct
			// rename made in the loop comes before any recorded swap is applied. Example: if
			// "A#CHANNEL_INFO" must become "B#CHANNEL_INFO" and the latter already exists, a
			// record under the key "A#CHANNEL_INFO" waits here until the loop ends.
			System.Collections.Hashtable swapCandidates = new System.Collections.Hashtable();
            
			// The old list drives the matching: each old candidate is visited once and ends up
			// either refreshed from a counterpart in the new list or appended to RemoveCandidates.
			// The enumerator is the non-generic IEnumerator, so Current comes back as object and
			// is cast below.
			IEnumerator oldE = oldList.GetSharedPropertyCandidateListEnumerator();
			// One pass over the old list does both the matching and all renames. A candidate's
			// direct bag renames therefore finish before the next old candidate is looked at.
			while (oldE.MoveNext())
			{
				// The cast throws InvalidCastException if the list yields an element that does not
				// implement ISharedPropertyCandidate; nothing here catches it, so such an element
				// ends the whole method before the swaps are applied.
				ISharedPropertyCandidate oldC = (ISharedPropertyCandidate)oldE.Current;
				// GetCandidate is asked for the new-list entry corresponding to this old
				// candidate. When it finds one, the old candidate object is kept and updated in
				// place rather than replaced by the new one.
				ISharedPropertyCandidate newC = newList.GetCandidate(oldC);
				// A null match is the only way an old candidate reaches RemoveCandidates, through
				// the else branch at the end of this block. A removed candidate gets no renames,
				// and its bag entries are left as they are by this method.
				if (newC != null)
				{
					// Both names are read before CopyFrom runs, so oldName holds the name the old
					// candidate had on entry. If CopyFrom carries the name over and oldName were
					// read afterwards, the comparison below would see no change and skip every
					// rename in the bag.
					string oldName = oldC.GetName();

                    // newName comes from the matched new candidate and becomes the prefix of every
                    // target name below.
                    string newName = newC.GetName();

					// The existing old candidate object is updated from its match, so anything
					// else holding a reference to oldC sees the new data. newC itself is not put
					// into the old list by this method.
					oldC.CopyFrom(newC);
					

					// Renaming in the bag happens only when the names differ; with equal names
					// CopyFrom is the only change. C# string inequality compares text by value, so
					// two separately built strings with the same characters count as equal. Inside
					// this block every bag entry of the candidate is addressed as the candidate
					// name, a '#', and a fixed suffix: "CHANNEL_INFO" for the first entry and 695
					// measurement suffixes for the rest.
					if (oldName != newName)
					{
						// Rename shared properties when the channel has changed
						if (spbag.ExistSharedProperty(newName + "#" + "CHANNEL_INFO"))
						{
							// Use swap since new name does already exist.
							SwapCandidate swap = SwapCandidate.Create(oldC.GetSPID(), oldName + "#" + "CHANNEL_INFO", newName + "#" + "CHANNEL_INFO");
							// The swap record holds the old candidate's SPID together with the
							// current and target channel info names. It is filed under the current
							// name and waits for the SharedPropertyCandidateUtils.SwapNames call
							// after the loop; no direct rename is tried for this entry in this
							// pass.
							swapCandidates[oldName + "#" + "CHANNEL_INFO"] = swap;
						}
						else
						{
							// The target channel info name is free, so the rename is made in the
							// bag at once, using the candidate's SPID and both full names.
							// Example: with oldName "A" and newName "B", "A#CHANNEL_INFO" becomes
							// "B#CHANNEL_INFO" here, before any swap from the table is applied.
							spbag.ChangeSharedPropertyName(oldC.GetSPID(), oldName + "#" + "CHANNEL_INFO", newName + "#" + "CHANNEL_INFO");
						}

						// Builds every bag internal name that belongs to the old name, in a fixed
						// order: oldName, then '#', then one fixed suffix. The new-name list below
						// is built from the same suffixes in the same order, so index i of one
						// list pairs with index i of the other, and both hold 695 entries. Adding,
						// removing or reordering a suffix in one list without the same change at
						// the same position in the other pairs unrelated names. If this list ends
						// up longer, indexing the other list throws ArgumentOutOfRangeException.
						StringList SPOldList = new StringList();

						// Indexes 0 to 8 are nine totals: active, reactive and apparent energy,
						// each with import, export and net. Example with oldName "Meter1": index 0
						// is "Meter1#Active energy import [0.01 kWh]" and index 8 is
						// "Meter1#Apparent energy net [0.01 kVA]". The bracketed unit text is part
						// of each string, so it is compared and renamed along with the rest of the
						// name.
						SPOldList.Add(oldName+"#Active energy import [0.01 kWh]");
						SPOldList.Add(oldName+"#Active energy export [0.01 kWh]");
						SPOldList.Add(oldName+"#Active energy net [0.01 kWh]");
						SPOldList.Add(oldName+"#Reactive energy import [0.01 kvarh]");
						SPOldList.Add(oldName+"#Reactive energy export [0.01 kvarh]");
						SPOldList.Add(oldName+"#Reactive energy net [0.01 kvarh]");
						SPOldList.Add(oldName+"#Apparent energy import [0.01 kVA]");
						SPOldList.Add(oldName+"#Apparent energy export [0.01 kVA]");
						SPOldList.Add(oldName+"#Apparent energy net [0.01 kVA]");
						// Indexes 9 and 10 carry the CO2 and currency suffixes. Their bracketed
						// text contains a slash and several spaces, and every one of those
						// characters belongs to the name that is looked up in the bag.
						SPOldList.Add(oldName+"#Active energy import (CO2) [0.001 kg / kWh]");
						SPOldList.Add(oldName+"#Active energy import (Currency) [0.001 Currency / kWh]");
						// Indexes 11 to 16 are the six active energy import tariff names. The
						// tariff number, 1 to 6, comes after the closing parenthesis. Example:
						// index 13 is oldName + "#Active energy import (Tariffs) 3 [0.01 kWh]".
						SPOldList.Add(oldName+"#Active energy import (Tariffs) 1 [0.01 kWh]");
						SPOldList.Add(oldName+"#Active energy import (Tariffs) 2 [0.01 kWh]");
						SPOldList.Add(oldName+"#Active energy import (Tariffs) 3 [0.01 kWh]");
						SPOldList.Add(oldName+"#Active energy import (Tariffs) 4 [0.01 kWh]");
						SPOldList.Add(oldName+"#Active energy import (Tariffs) 5 [0.01 kWh]");
						SPOldList.Add(oldName+"#Active energy import (Tariffs) 6 [0.01 kWh]");
						// Indexes 17 to 22 repeat the tariff pattern for active export. Each
						// tariff block has six entries, so each direction's block starts six
						// indexes after the one before it.
						SPOldList.Add(oldName+"#Active energy export (Tariffs) 1 [0.01 kWh]");
						SPOldList.Add(oldName+"#Active energy export (Tariffs) 2 [0.01 kWh]");
						SPOldList.Add(oldName+"#Active energy export (Tariffs) 3 [0.01 kWh]");
						SPOldList.Add(oldName+"#Active energy export (Tariffs) 4 [0.01 kWh]");
						SPOldList.Add(oldName+"#Active energy export (Tariffs) 5 [0.01 kWh]");
						SPOldList.Add(oldName+"#Active energy export (Tariffs) 6 [0.01 kWh]");
						// Indexes 23 to 28 hold the reactive import tariffs, whose bracketed text
						// changes to kvarh.
						SPOldList.Add(oldName+"#Reactive energy import (Tariffs) 1 [0.01 kvarh]");
						SPOldList.Add(oldName+"#Reactive energy import (Tariffs) 2 [0.01 kvarh]");
						SPOldList.Add(oldName+"#Reactive energy import (Tariffs) 3 [0.01 kvarh]");
						SPOldList.Add(oldName+"#Reactive energy import (Tariffs) 4 [0.01 kvarh]");
						SPOldList.Add(oldName+"#Reactive energy import (Tariffs) 5 [0.01 kvarh]");
						SPOldList.Add(oldName+"#Reactive energy import (Tariffs) 6 [0.01 kvarh]");
						// Indexes 29 to 34 hold reactive export tariffs 1 to 6. They finish the 24
						// tariff names that follow the CO2 and currency pair.
						SPOldList.Add(oldName+"#Reactive energy export (Tariffs) 1 [0.01 kvarh]");
						SPOldList.Add(oldName+"#Reactive energy export (Tariffs) 2 [0.01 kvarh]");
						SPOldList.Add(oldName+"#Reactive energy export (Tariffs) 3 [0.01 kvarh]");
						SPOldList.Add(oldName+"#Reactive energy export (Tariffs) 4 [0.01 kvarh]");
						SPOldList.Add(oldName+"#Reactive energy export (Tariffs) 5 [0.01 kvarh]");
						SPOldList.Add(oldName+"#Reactive energy export (Tariffs) 6 [0.01 kvarh]");
						// Indexes 35 to 43 are per-phase active energy: import, export and net,
						// each for L1, L2 and L3 in that order. Example: index 41 is oldName +
						// "#Active energy net (L1) [0.01 kWh]".
						SPOldList.Add(oldName+"#Active energy import (L1) [0.01 kWh]");
						SPOldList.Add(oldName+"#Active energy import (L2) [0.01 kWh]");
						SPOldList.Add(oldName+"#Active energy import (L3) [0.01 kWh]");
						SPOldList.Add(oldName+"#Active energy export (L1) [0.01 kWh]");
						SPOldList.Add(oldName+"#Active energy export (L2) [0.01 kWh]");
						SPOldList.Add(oldName+"#Active energy export (L3) [0.01 kWh]");
						SPOldList.Add(oldName+"#Active energy net (L1) [0.01 kWh]");
						SPOldList.Add(oldName+"#Active energy net (L2) [0.01 kWh]");
						SPOldList.Add(oldName+"#Active energy net (L3) [0.01 kWh]");
						// Indexes 44 to 52 use the same per-phase layout for reactive energy with
						// kvarh bracket text.
						SPOldList.Add(oldName+"#Reactive energy import (L1) [0.01 kvarh]");
						SPOldList.Add(oldName+"#Reactive energy import (L2) [0.01 kvarh]");
						SPOldList.Add(oldName+"#Reactive energy import (L3) [0.01 kvarh]");
						SPOldList.Add(oldName+"#Reactive energy export (L1) [0.01 kvarh]");
						SPOldList.Add(oldName+"#Reactive energy export (L2) [0.01 kvarh]");
						SPOldList.Add(oldName+"#Reactive energy export (L3) [0.01 kvarh]");
						SPOldList.Add(oldName+"#Reactive energy net (L1) [0.01 kvarh]");
						SPOldList.Add(oldName+"#Reactive energy net (L2) [0.01 kvarh]");
						SPOldList.Add(oldName+"#Reactive energy net (L3) [0.01 kvarh]");
						// Indexes 53 to 61 use the layout again for apparent energy, which closes
						// the 27 per-phase energy names.
						SPOldList.Add(oldName+"#Apparent energy import (L1) [0.01 kVA]");
						SPOldList.Add(oldName+"#Apparent energy import (L2) [0.01 kVA]");
						SPOldList.Add(oldName+"#Apparent energy import (L3) [0.01 kVA]");
						SPOldList.Add(oldName+"#Apparent energy export (L1) [0.01 kVA]");
						SPOldList.Add(oldName+"#Apparent energy export (L2) [0.01 kVA]");
						SPOldList.Add(oldName+"#Apparent energy export (L3) [0.01 kVA]");
						SPOldList.Add(oldName+"#Apparent energy net (L1) [0.01 kVA]");
						SPOldList.Add(oldName+"#Apparent energy net (L2) [0.01 kVA]");
						SPOldList.Add(oldName+"#Apparent energy net (L3) [0.01 kVA]");
						// Indexes 62 to 68 are voltages: one three-phase system value, three phase
						// voltages, then three line voltages labelled L1-L2, L3-L2 and L1-L3. The
						// new list uses exactly these labels at indexes 66 to 68, and the pairing
						// depends on the two staying character for character identical.
						SPOldList.Add(oldName+"#Three phase system voltage [0.1 V]");
						SPOldList.Add(oldName+"#Phase voltage (L1) [0.1 V]");
						SPOldList.Add(oldName+"#Phase voltage (L2) [0.1 V]");
						SPOldList.Add(oldName+"#Phase voltage (L3) [0.1 V]");
						SPOldList.Add(oldName+"#Line voltage (L1-L2) [0.1 V]");
						SPOldList.Add(oldName+"#Line voltage (L3-L2) [0.1 V]");
						SPOldList.Add(oldName+"#Line voltage (L1-L3) [0.1 V]");
						// Indexes 69 to 73 hold the system current, the three phase currents and
						// the neutral current, labelled N here.
						SPOldList.Add(oldName+"#Three phase system current [0.01 A]");
						SPOldList.Add(oldName+"#Current (L1) [0.01 A]");
						SPOldList.Add(oldName+"#Current (L2) [0.01 A]");
						SPOldList.Add(oldName+"#Current (L3) [0.01 A]");
						SPOldList.Add(oldName+"#Current (N) [0.01 A]");
						// Indexes 74 to 77 are the active power names for Total, L1, L2 and L3.
						// The same four-item order is reused by the reactive and apparent groups
						// that follow.
						SPOldList.Add(oldName+"#Active power (Total) [0.01 W]");
						SPOldList.Add(oldName+"#Active power (L1) [0.01 W]");
						SPOldList.Add(oldName+"#Active power (L2) [0.01 W]");
						SPOldList.Add(oldName+"#Active power (L3) [0.01 W]");
						// Indexes 78 to 81 hold reactive power, with "var" in lowercase inside the
						// brackets.
						SPOldList.Add(oldName+"#Reactive power (Total) [0.01 var]");
						SPOldList.Add(oldName+"#Reactive power (L1) [0.01 var]");
						SPOldList.Add(oldName+"#Reactive power (L2) [0.01 var]");
						SPOldList.Add(oldName+"#Reactive power (L3) [0.01 var]");
						// Indexes 82 to 85 hold apparent power with VA bracket text.
						SPOldList.Add(oldName+"#Apparent power (Total) [0.01 VA]");
						SPOldList.Add(oldName+"#Apparent power (L1) [0.01 VA]");
						SPOldList.Add(oldName+"#Apparent power (L2) [0.01 VA]");
						SPOldList.Add(oldName+"#Apparent power (L3) [0.01 VA]");
						// Index 86 is the single frequency name.
						SPOldList.Add(oldName+"#Frequency [0.01 Hz]");
						// Indexes 87 to 96 are phase angles: four for power (Total and L1 to L3),
						// then three for voltage and three for current, L1 to L3 only. The degree
						// sign is a non-ASCII character inside the string, so it is part of the
						// name that is compared and renamed.
						SPOldList.Add(oldName+"#Phase angles power (Total) [0.1 °]");
						SPOldList.Add(oldName+"#Phase angles power (L1) [0.1 °]");
						SPOldList.Add(oldName+"#Phase angles power (L2) [0.1 °]");
						SPOldList.Add(oldName+"#Phase angles power (L3) [0.1 °]");
						SPOldList.Add(oldName+"#Phase angles voltage (L1) [0.1 °]");
						SPOldList.Add(oldName+"#Phase angles voltage (L2) [0.1 °]");
						SPOldList.Add(oldName+"#Phase angles voltage (L3) [0.1 °]");
						SPOldList.Add(oldName+"#Phase angles current (L1) [0.1 °]");
						SPOldList.Add(oldName+"#Phase angles current (L2) [0.1 °]");
						SPOldList.Add(oldName+"#Phase angles current (L3) [0.1 °]");
						// Indexes 97 to 100 hold the power factor names. The bracket text "0.001 "
						// has a space before the closing bracket, and that space belongs to the
						// name.
						SPOldList.Add(oldName+"#Power factors (Total) [0.001 ]");
						SPOldList.Add(oldName+"#Power factors (L1) [0.001 ]");
						SPOldList.Add(oldName+"#Power factors (L2) [0.001 ]");
						SPOldList.Add(oldName+"#Power factors (L3) [0.001 ]");
						// Indexes 101 to 104 hold the current quadrant names; here too a space
						// stands inside the brackets after the 1.
						SPOldList.Add(oldName+"#Current quadrant (Total) [1 ]");
						SPOldList.Add(oldName+"#Current quadrant (L1) [1 ]");
						SPOldList.Add(oldName+"#Current quadrant (L2) [1 ]");
						SPOldList.Add(oldName+"#Current quadrant (L3) [1 ]");
						// Indexes 105 to 108 hold the cosphi names for Total and L1 to L3.
						SPOldList.Add(oldName+"#Cosphi (displacement factor) (Total) [0.001 °]");
						SPOldList.Add(oldName+"#Cosphi (displacement factor) (L1) [0.001 °]");
						SPOldList.Add(oldName+"#Cosphi (displacement factor) (L2) [0.001 °]");
						SPOldList.Add(oldName+"#Cosphi (displacement factor) (L3) [0.001 °]");
						// Indexes 109 to 130 are 22 average names: four currents (L1, L2, L3,
						// neutral), six voltages (three phase voltages and three pairs), then
						// active, reactive and apparent power, each as total plus L1 to L3. This
						// 22-item layout is reused for maxima, for minima and for their
						// timestamps, so each of those blocks starts 22 indexes after the one
						// before it.
						SPOldList.Add(oldName+"#Average current L1 [0.01 A]");
						SPOldList.Add(oldName+"#Average current L2 [0.01 A]");
						SPOldList.Add(oldName+"#Average current L3 [0.01 A]");
						SPOldList.Add(oldName+"#Average current neutral [0.01 A]");
						SPOldList.Add(oldName+"#Average voltage L1 [0.1 V]");
						SPOldList.Add(oldName+"#Average voltage L2 [0.1 V]");
						SPOldList.Add(oldName+"#Average voltage L3 [0.1 V]");
						SPOldList.Add(oldName+"#Average voltage L1-L2 [0.1 V]");
						SPOldList.Add(oldName+"#Average voltage L2-L3 [0.1 V]");
						SPOldList.Add(oldName+"#Average voltage L1-L3 [0.1 V]");
						SPOldList.Add(oldName+"#Average active power total [0.01 W]");
						SPOldList.Add(oldName+"#Average active power L1 [0.01 W]");
						SPOldList.Add(oldName+"#Average active power L2 [0.01 W]");
						SPOldList.Add(oldName+"#Average active power L3 [0.01 W]");
						SPOldList.Add(oldName+"#Average reactive power total [0.01 var]");
						SPOldList.Add(oldName+"#Average reactive power L1 [0.01 var]");
						SPOldList.Add(oldName+"#Average reactive power L2 [0.01 var]");
						SPOldList.Add(oldName+"#Average reactive power L3 [0.01 var]");
						SPOldList.Add(oldName+"#Average apparent power total [0.01 VA]");
						SPOldList.Add(oldName+"#Average apparent power L1 [0.01 VA]");
						SPOldList.Add(oldName+"#Average apparent power L2 [0.01 VA]");
						SPOldList.Add(oldName+"#Average apparent power L3 [0.01 VA]");
						// Indexes 131 to 152 are the maxima in the 22-item layout. Each has a
						// timestamp name exactly 22 indexes later. Example: "Maximum current L1
						// [0.01 A]" is index 131 and "Maximum current L1 timestamp" is index 153.
						SPOldList.Add(oldName+"#Maximum current L1 [0.01 A]");
						SPOldList.Add(oldName+"#Maximum current L2 [0.01 A]");
						SPOldList.Add(oldName+"#Maximum current L3 [0.01 A]");
						SPOldList.Add(oldName+"#Maximum current neutral [0.01 A]");
						SPOldList.Add(oldName+"#Maximum voltage L1 [0.1 V]");
						SPOldList.Add(oldName+"#Maximum voltage L2 [0.1 V]");
						SPOldList.Add(oldName+"#Maximum voltage L3 [0.1 V]");
						SPOldList.Add(oldName+"#Maximum voltage L1-L2 [0.1 V]");
						SPOldList.Add(oldName+"#Maximum voltage L2-L3 [0.1 V]");
						SPOldList.Add(oldName+"#Maximum voltage L1-L3 [0.1 V]");
						SPOldList.Add(oldName+"#Maximum active power total [0.01 W]");
						SPOldList.Add(oldName+"#Maximum active power L1 [0.01 W]");
						SPOldList.Add(oldName+"#Maximum active power L2 [0.01 W]");
						SPOldList.Add(oldName+"#Maximum active power L3 [0.01 W]");
						SPOldList.Add(oldName+"#Maximum reactive power total [0.01 var]");
						SPOldList.Add(oldName+"#Maximum reactive power L1 [0.01 var]");
						SPOldList.Add(oldName+"#Maximum reactive power L2 [0.01 var]");
						SPOldList.Add(oldName+"#Maximum reactive power L3 [0.01 var]");
						SPOldList.Add(oldName+"#Maximum apparent power total [0.01 VA]");
						SPOldList.Add(oldName+"#Maximum apparent power L1 [0.01 VA]");
						SPOldList.Add(oldName+"#Maximum apparent power L2 [0.01 VA]");
						SPOldList.Add(oldName+"#Maximum apparent power L3 [0.01 VA]");
						// Indexes 153 to 174 are the maximum timestamps; these suffixes have no
						// bracketed unit text.
						SPOldList.Add(oldName+"#Maximum current L1 timestamp");
						SPOldList.Add(oldName+"#Maximum current L2 timestamp");
						SPOldList.Add(oldName+"#Maximum current L3 timestamp");
						SPOldList.Add(oldName+"#Maximum current neutral timestamp");
						SPOldList.Add(oldName+"#Maximum voltage L1 timestamp");
						SPOldList.Add(oldName+"#Maximum voltage L2 timestamp");
						SPOldList.Add(oldName+"#Maximum voltage L3 timestamp");
						SPOldList.Add(oldName+"#Maximum voltage L1-L2 timestamp");
						SPOldList.Add(oldName+"#Maximum voltage L2-L3 timestamp");
						SPOldList.Add(oldName+"#Maximum voltage L1-L3 timestamp");
						SPOldList.Add(oldName+"#Maximum active power total timestamp");
						SPOldList.Add(oldName+"#Maximum active power L1 timestamp");
						SPOldList.Add(oldName+"#Maximum active power L2 timestamp");
						SPOldList.Add(oldName+"#Maximum active power L3 timestamp");
						SPOldList.Add(oldName+"#Maximum reactive power total timestamp");
						SPOldList.Add(oldName+"#Maximum reactive power L1 timestamp");
						SPOldList.Add(oldName+"#Maximum reactive power L2 timestamp");
						SPOldList.Add(oldName+"#Maximum reactive power L3 timestamp");
						SPOldList.Add(oldName+"#Maximum apparent power total timestamp");
						SPOldList.Add(oldName+"#Maximum apparent power L1 timestamp");
						SPOldList.Add(oldName+"#Maximum apparent power L2 timestamp");
						SPOldList.Add(oldName+"#Maximum apparent power L3 timestamp");
						// Indexes 175 to 196 are the minima, in the same order as the maxima.
						SPOldList.Add(oldName+"#Minimum current L1 [0.01 A]");
						SPOldList.Add(oldName+"#Minimum current L2 [0.01 A]");
						SPOldList.Add(oldName+"#Minimum current L3 [0.01 A]");
						SPOldList.Add(oldName+"#Minimum current neutral [0.01 A]");
						SPOldList.Add(oldName+"#Minimum voltage L1 [0.1 V]");
						SPOldList.Add(oldName+"#Minimum voltage L2 [0.1 V]");
						SPOldList.Add(oldName+"#Minimum voltage L3 [0.1 V]");
						SPOldList.Add(oldName+"#Minimum voltage L1-L2 [0.1 V]");
						SPOldList.Add(oldName+"#Minimum voltage L2-L3 [0.1 V]");
						SPOldList.Add(oldName+"#Minimum voltage L1-L3 [0.1 V]");
						SPOldList.Add(oldName+"#Minimum active power total [0.01 W]");
						SPOldList.Add(oldName+"#Minimum active power L1 [0.01 W]");
						SPOldList.Add(oldName+"#Minimum active power L2 [0.01 W]");
						SPOldList.Add(oldName+"#Minimum active power L3 [0.01 W]");
						SPOldList.Add(oldName+"#Minimum reactive power total [0.01 var]");
						SPOldList.Add(oldName+"#Minimum reactive power L1 [0.01 var]");
						SPOldList.Add(oldName+"#Minimum reactive power L2 [0.01 var]");
						SPOldList.Add(oldName+"#Minimum reactive power L3 [0.01 var]");
						SPOldList.Add(oldName+"#Minimum apparent power total [0.01 VA]");
						SPOldList.Add(oldName+"#Minimum apparent power L1 [0.01 VA]");
						SPOldList.Add(oldName+"#Minimum apparent power L2 [0.01 VA]");
						SPOldList.Add(oldName+"#Minimum apparent power L3 [0.01 VA]");
						// Indexes 197 to 218 are the minimum timestamps, the last group before the
						// harmonic tables. Index 197 is "Minimum current L1 timestamp".
						SPOldList.Add(oldName+"#Minimum current L1 timestamp");
						SPOldList.Add(oldName+"#Minimum current L2 timestamp");
						SPOldList.Add(oldName+"#Minimum current L3 timestamp");
						SPOldList.Add(oldName+"#Minimum current neutral timestamp");
						SPOldList.Add(oldName+"#Minimum voltage L1 timestamp");
						SPOldList.Add(oldName+"#Minimum voltage L2 timestamp");
						SPOldList.Add(oldName+"#Minimum voltage L3 timestamp");
						SPOldList.Add(oldName+"#Minimum voltage L1-L2 timestamp");
						SPOldList.Add(oldName+"#Minimum voltage L2-L3 timestamp");
						SPOldList.Add(oldName+"#Minimum voltage L1-L3 timestamp");
						SPOldList.Add(oldName+"#Minimum active power total timestamp");
						SPOldList.Add(oldName+"#Minimum active power L1 timestamp");
						SPOldList.Add(oldName+"#Minimum active power L2 timestamp");
						SPOldList.Add(oldName+"#Minimum active power L3 timestamp");
						SPOldList.Add(oldName+"#Minimum reactive power total timestamp");
						SPOldList.Add(oldName+"#Minimum reactive power L1 timestamp");
						SPOldList.Add(oldName+"#Minimum reactive power L2 timestamp");
						SPOldList.Add(oldName+"#Minimum reactive power L3 timestamp");
						SPOldList.Add(oldName+"#Minimum apparent power total timestamp");
						SPOldList.Add(oldName+"#Minimum apparent power L1 timestamp");
						SPOldList.Add(oldName+"#Minimum apparent power L2 timestamp");
						SPOldList.Add(oldName+"#Minimum apparent power L3 timestamp");
						// Index 219 starts the harmonic tables. Each table has 40 names for one
						// line or line pair: order 0 carries "THD Main" and orders 1 to 39 carry
						// only the number, with '#' between group, line and order. Example: order
						// k of voltage table L1 is at index 219 + k, so "#Voltage THD
						// harmonics#L1#5 [0.1 %]" is index 224. The extra '#' characters are just
						// text here, since this method never splits a name.
						SPOldList.Add(oldName+"#Voltage THD harmonics#L1#0 THD Main [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L1#1 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L1#2 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L1#3 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L1#4 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L1#5 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L1#6 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L1#7 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L1#8 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L1#9 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L1#10 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L1#11 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L1#12 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L1#13 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L1#14 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L1#15 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L1#16 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L1#17 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L1#18 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L1#19 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L1#20 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L1#21 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L1#22 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L1#23 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L1#24 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L1#25 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L1#26 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L1#27 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L1#28 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L1#29 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L1#30 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L1#31 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L1#32 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L1#33 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L1#34 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L1#35 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L1#36 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L1#37 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L1#38 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L1#39 [0.1 %]");
						// Voltage table L2 takes indexes 259 to 298; order k is at 259 + k.
						SPOldList.Add(oldName+"#Voltage THD harmonics#L2#0 THD Main [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L2#1 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L2#2 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L2#3 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L2#4 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L2#5 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L2#6 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L2#7 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L2#8 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L2#9 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L2#10 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L2#11 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L2#12 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L2#13 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L2#14 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L2#15 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L2#16 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L2#17 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L2#18 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L2#19 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L2#20 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L2#21 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L2#22 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L2#23 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L2#24 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L2#25 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L2#26 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L2#27 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L2#28 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L2#29 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L2#30 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L2#31 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L2#32 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L2#33 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L2#34 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L2#35 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L2#36 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L2#37 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L2#38 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L2#39 [0.1 %]");
						// Voltage table L3 takes indexes 299 to 338; order 0 at 299 is the "THD
						// Main" entry.
						SPOldList.Add(oldName+"#Voltage THD harmonics#L3#0 THD Main [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L3#1 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L3#2 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L3#3 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L3#4 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L3#5 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L3#6 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L3#7 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L3#8 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L3#9 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L3#10 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L3#11 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L3#12 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L3#13 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L3#14 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L3#15 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L3#16 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L3#17 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L3#18 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L3#19 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L3#20 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L3#21 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L3#22 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L3#23 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L3#24 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L3#25 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L3#26 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L3#27 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L3#28 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L3#29 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L3#30 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L3#31 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L3#32 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L3#33 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L3#34 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L3#35 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L3#36 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L3#37 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L3#38 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L3#39 [0.1 %]");
						// Voltage table L1-L2 takes indexes 339 to 378.
						SPOldList.Add(oldName+"#Voltage THD harmonics#L1-L2#0 THD Main [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L1-L2#1 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L1-L2#2 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L1-L2#3 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L1-L2#4 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L1-L2#5 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L1-L2#6 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L1-L2#7 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L1-L2#8 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L1-L2#9 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L1-L2#10 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L1-L2#11 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L1-L2#12 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L1-L2#13 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L1-L2#14 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L1-L2#15 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L1-L2#16 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L1-L2#17 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L1-L2#18 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L1-L2#19 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L1-L2#20 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L1-L2#21 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L1-L2#22 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L1-L2#23 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L1-L2#24 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L1-L2#25 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L1-L2#26 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L1-L2#27 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L1-L2#28 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L1-L2#29 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L1-L2#30 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L1-L2#31 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L1-L2#32 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L1-L2#33 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L1-L2#34 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L1-L2#35 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L1-L2#36 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L1-L2#37 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L1-L2#38 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L1-L2#39 [0.1 %]");
						// Voltage table L3-L2 takes indexes 379 to 418.
						SPOldList.Add(oldName+"#Voltage THD harmonics#L3-L2#0 THD Main [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L3-L2#1 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L3-L2#2 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L3-L2#3 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L3-L2#4 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L3-L2#5 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L3-L2#6 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L3-L2#7 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L3-L2#8 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L3-L2#9 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L3-L2#10 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L3-L2#11 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L3-L2#12 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L3-L2#13 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L3-L2#14 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L3-L2#15 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L3-L2#16 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L3-L2#17 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L3-L2#18 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L3-L2#19 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L3-L2#20 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L3-L2#21 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L3-L2#22 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L3-L2#23 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L3-L2#24 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L3-L2#25 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L3-L2#26 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L3-L2#27 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L3-L2#28 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L3-L2#29 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L3-L2#30 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L3-L2#31 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L3-L2#32 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L3-L2#33 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L3-L2#34 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L3-L2#35 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L3-L2#36 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L3-L2#37 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L3-L2#38 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L3-L2#39 [0.1 %]");
						// Voltage table L1-L3 takes indexes 419 to 458. Together the six voltage
						// tables hold 240 names.
						SPOldList.Add(oldName+"#Voltage THD harmonics#L1-L3#0 THD Main [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L1-L3#1 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L1-L3#2 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L1-L3#3 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L1-L3#4 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L1-L3#5 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L1-L3#6 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L1-L3#7 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L1-L3#8 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L1-L3#9 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L1-L3#10 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L1-L3#11 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L1-L3#12 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L1-L3#13 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L1-L3#14 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L1-L3#15 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L1-L3#16 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L1-L3#17 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L1-L3#18 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L1-L3#19 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L1-L3#20 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L1-L3#21 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L1-L3#22 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L1-L3#23 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L1-L3#24 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L1-L3#25 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L1-L3#26 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L1-L3#27 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L1-L3#28 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L1-L3#29 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L1-L3#30 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L1-L3#31 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L1-L3#32 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L1-L3#33 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L1-L3#34 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L1-L3#35 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L1-L3#36 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L1-L3#37 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L1-L3#38 [0.1 %]");
						SPOldList.Add(oldName+"#Voltage THD harmonics#L1-L3#39 [0.1 %]");
						// The current tables start at index 459. They have the same 40-entry
						// shape, with "Current harmonics" as the group text. Order k for L1 is at
						// 459 + k, so the "THD Main" entry is 459 and order 39 is 498.
						SPOldList.Add(oldName+"#Current harmonics#L1#0 THD Main [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#L1#1 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#L1#2 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#L1#3 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#L1#4 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#L1#5 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#L1#6 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#L1#7 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#L1#8 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#L1#9 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#L1#10 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#L1#11 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#L1#12 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#L1#13 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#L1#14 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#L1#15 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#L1#16 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#L1#17 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#L1#18 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#L1#19 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#L1#20 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#L1#21 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#L1#22 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#L1#23 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#L1#24 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#L1#25 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#L1#26 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#L1#27 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#L1#28 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#L1#29 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#L1#30 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#L1#31 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#L1#32 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#L1#33 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#L1#34 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#L1#35 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#L1#36 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#L1#37 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#L1#38 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#L1#39 [0.1 %]");
						// Current table L2 takes indexes 499 to 538.
						SPOldList.Add(oldName+"#Current harmonics#L2#0 THD Main [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#L2#1 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#L2#2 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#L2#3 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#L2#4 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#L2#5 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#L2#6 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#L2#7 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#L2#8 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#L2#9 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#L2#10 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#L2#11 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#L2#12 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#L2#13 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#L2#14 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#L2#15 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#L2#16 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#L2#17 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#L2#18 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#L2#19 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#L2#20 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#L2#21 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#L2#22 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#L2#23 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#L2#24 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#L2#25 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#L2#26 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#L2#27 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#L2#28 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#L2#29 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#L2#30 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#L2#31 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#L2#32 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#L2#33 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#L2#34 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#L2#35 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#L2#36 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#L2#37 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#L2#38 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#L2#39 [0.1 %]");
						// Current table L3 takes indexes 539 to 578.
						SPOldList.Add(oldName+"#Current harmonics#L3#0 THD Main [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#L3#1 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#L3#2 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#L3#3 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#L3#4 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#L3#5 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#L3#6 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#L3#7 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#L3#8 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#L3#9 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#L3#10 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#L3#11 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#L3#12 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#L3#13 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#L3#14 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#L3#15 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#L3#16 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#L3#17 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#L3#18 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#L3#19 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#L3#20 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#L3#21 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#L3#22 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#L3#23 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#L3#24 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#L3#25 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#L3#26 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#L3#27 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#L3#28 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#L3#29 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#L3#30 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#L3#31 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#L3#32 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#L3#33 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#L3#34 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#L3#35 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#L3#36 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#L3#37 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#L3#38 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#L3#39 [0.1 %]");
						// Current table N takes indexes 579 to 618. The four current tables add
						// 160 names, so the harmonics fill indexes 219 to 618 in all.
						SPOldList.Add(oldName+"#Current harmonics#N#0 THD Main [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#N#1 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#N#2 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#N#3 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#N#4 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#N#5 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#N#6 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#N#7 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#N#8 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#N#9 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#N#10 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#N#11 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#N#12 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#N#13 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#N#14 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#N#15 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#N#16 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#N#17 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#N#18 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#N#19 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#N#20 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#N#21 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#N#22 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#N#23 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#N#24 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#N#25 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#N#26 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#N#27 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#N#28 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#N#29 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#N#30 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#N#31 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#N#32 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#N#33 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#N#34 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#N#35 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#N#36 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#N#37 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#N#38 [0.1 %]");
						SPOldList.Add(oldName+"#Current harmonics#N#39 [0.1 %]");
						// Indexes 619 to 621 hold the three unbalance names: phase voltage, line
						// voltage and current.
						SPOldList.Add(oldName+"#Unbalances (Phase voltage) [0.1 %]");
						SPOldList.Add(oldName+"#Unbalances (Line voltage) [0.1 %]");
						SPOldList.Add(oldName+"#Unbalances (Current) [0.1 %]");
						// Indexes 622 to 627 hold six output names; the text in parentheses
						// numbers each one, and there is no unit bracket.
						SPOldList.Add(oldName+"#Outputs (Output 1)");
						SPOldList.Add(oldName+"#Outputs (Output 2)");
						SPOldList.Add(oldName+"#Outputs (Output 3)");
						SPOldList.Add(oldName+"#Outputs (Output 4)");
						SPOldList.Add(oldName+"#Outputs (Output 5)");
						SPOldList.Add(oldName+"#Outputs (Output 6)");
						// Indexes 628 to 633 hold six input names in the same style.
						SPOldList.Add(oldName+"#Inputs (Input 1)");
						SPOldList.Add(oldName+"#Inputs (Input 2)");
						SPOldList.Add(oldName+"#Inputs (Input 3)");
						SPOldList.Add(oldName+"#Inputs (Input 4)");
						SPOldList.Add(oldName+"#Inputs (Input 5)");
						SPOldList.Add(oldName+"#Inputs (Input 6)");
						// Indexes 634 to 639 hold six input counter names.
						SPOldList.Add(oldName+"#Input Counters (Input Counter 1)");
						SPOldList.Add(oldName+"#Input Counters (Input Counter 2)");
						SPOldList.Add(oldName+"#Input Counters (Input Counter 3)");
						SPOldList.Add(oldName+"#Input Counters (Input Counter 4)");
						SPOldList.Add(oldName+"#Input Counters (Input Counter 5)");
						SPOldList.Add(oldName+"#Input Counters (Input Counter 6)");
						// Indexes 640 and 641 hold the two analogue output names.
						SPOldList.Add(oldName+"#Analogue Outputs (Analogue Output 1)");
						SPOldList.Add(oldName+"#Analogue Outputs (Analogue Output 2)");
						// Index 642 is the current tariff name. Its suffix has nested parentheses,
						// all of which belong to the string.
						SPOldList.Add(oldName+"#Current tariff (Current active tariff (form 1 to 6))");
						// Indexes 643 to 646 hold four flag names. The third has a space before
						// its closing parenthesis, and the new list repeats that text exactly at
						// index 645, so the suffixes at that index stay identical.
						SPOldList.Add(oldName+"#Error flags (64 bits flags)");
						SPOldList.Add(oldName+"#Information flags (64 bits flags)");
						SPOldList.Add(oldName+"#Warning flags (64 bits flags )");
						SPOldList.Add(oldName+"#Alarm flags (simple and complex) (64 bits flags)");
						// Indexes 647 to 694 are 48 scaler names in four blocks of 12
						// (instantaneous, average, max, min). Each block runs active, reactive,
						// then apparent, each as total plus L1 to L3. These suffixes spell "Max",
						// "Min" and "[VAR]" differently from the earlier names, so they are
						// distinct names with their own lookups.
						SPOldList.Add(oldName+"#Active power total Scaler 1 [W]");
						SPOldList.Add(oldName+"#Active power L1 Scaler 1 [W]");
						SPOldList.Add(oldName+"#Active power L2 Scaler 1 [W]");
						SPOldList.Add(oldName+"#Active power L3 Scaler 1 [W]");
						SPOldList.Add(oldName+"#Reactive power total Scaler 1 [VAR]");
						SPOldList.Add(oldName+"#Reactive power L1 Scaler 1 [VAR]");
						SPOldList.Add(oldName+"#Reactive power L2 Scaler 1 [VAR]");
						SPOldList.Add(oldName+"#Reactive power L3 Scaler 1 [VAR]");
						SPOldList.Add(oldName+"#Apparent power total Scaler 1 [VA]");
						SPOldList.Add(oldName+"#Apparent power L1 Scaler 1 [VA]");
						SPOldList.Add(oldName+"#Apparent power L2 Scaler 1 [VA]");
						SPOldList.Add(oldName+"#Apparent power L3 Scaler 1 [VA]");
						// Indexes 659 to 670 are the average scaler block. "Active" is capitalised
						// after "Average", unlike the averages at indexes 109 to 130.
						SPOldList.Add(oldName+"#Average Active power total Scaler 1 [W]");
						SPOldList.Add(oldName+"#Average Active power L1 Scaler 1 [W]");
						SPOldList.Add(oldName+"#Average Active power L2 Scaler 1 [W]");
						SPOldList.Add(oldName+"#Average Active power L3 Scaler 1 [W]");
						SPOldList.Add(oldName+"#Average Reactive power total Scaler 1 [VAR]");
						SPOldList.Add(oldName+"#Average Reactive power L1 Scaler 1 [VAR]");
						SPOldList.Add(oldName+"#Average Reactive power L2 Scaler 1 [VAR]");
						SPOldList.Add(oldName+"#Average Reactive power L3 Scaler 1 [VAR]");
						SPOldList.Add(oldName+"#Average Apparent power total Scaler 1 [VA]");
						SPOldList.Add(oldName+"#Average Apparent power L1 Scaler 1 [VA]");
						SPOldList.Add(oldName+"#Average Apparent power L2 Scaler 1 [VA]");
						SPOldList.Add(oldName+"#Average Apparent power L3 Scaler 1 [VA]");
						// Indexes 671 to 682 are the max scaler block.
						SPOldList.Add(oldName+"#Max Active power total Scaler 1 [W]");
						SPOldList.Add(oldName+"#Max Active power L1 Scaler 1 [W]");
						SPOldList.Add(oldName+"#Max Active power L2 Scaler 1 [W]");
						SPOldList.Add(oldName+"#Max Active power L3 Scaler 1 [W]");
						SPOldList.Add(oldName+"#Max Reactive power total Scaler 1 [VAR]");
						SPOldList.Add(oldName+"#Max Reactive power L1 Scaler 1 [VAR]");
						SPOldList.Add(oldName+"#Max Reactive power L2 Scaler 1 [VAR]");
						SPOldList.Add(oldName+"#Max Reactive power L3 Scaler 1 [VAR]");
						SPOldList.Add(oldName+"#Max Apparent power total Scaler 1 [VA]");
						SPOldList.Add(oldName+"#Max Apparent power L1 Scaler 1 [VA]");
						SPOldList.Add(oldName+"#Max Apparent power L2 Scaler 1 [VA]");
						SPOldList.Add(oldName+"#Max Apparent power L3 Scaler 1 [VA]");
						// Indexes 683 to 694 are the min scaler block. Index 694, "Min Apparent
						// power L3 Scaler 1 [VA]", is the last entry, which makes 695.
						SPOldList.Add(oldName+"#Min Active power total Scaler 1 [W]");
						SPOldList.Add(oldName+"#Min Active power L1 Scaler 1 [W]");
						SPOldList.Add(oldName+"#Min Active power L2 Scaler 1 [W]");
						SPOldList.Add(oldName+"#Min Active power L3 Scaler 1 [W]");
						SPOldList.Add(oldName+"#Min Reactive power total Scaler 1 [VAR]");
						SPOldList.Add(oldName+"#Min Reactive power L1 Scaler 1 [VAR]");
						SPOldList.Add(oldName+"#Min Reactive power L2 Scaler 1 [VAR]");
						SPOldList.Add(oldName+"#Min Reactive power L3 Scaler 1 [VAR]");
						SPOldList.Add(oldName+"#Min Apparent power total Scaler 1 [VA]");
						SPOldList.Add(oldName+"#Min Apparent power L1 Scaler 1 [VA]");
						SPOldList.Add(oldName+"#Min Apparent power L2 Scaler 1 [VA]");
						SPOldList.Add(oldName+"#Min Apparent power L3 Scaler 1 [VA]");

					    // Target names for the renames: newName, then '#', then the suffixes used
					    // above in the same order. Entry i here is the new name for entry i of the
					    // old-name list. Any suffix edit must be made at the same index in both
					    // lists, or a property gets renamed to another property's name.
					    StringList SPNewList = new StringList();
						// Indexes 0 to 8 pair with the old energy totals. Example with oldName
						// "Meter1" and newName "Meter2": the loop maps "Meter1#Active energy net
						// [0.01 kWh]" (index 2) to "Meter2#Active energy net [0.01 kWh]".
						SPNewList.Add(newName+"#Active energy import [0.01 kWh]");
						SPNewList.Add(newName+"#Active energy export [0.01 kWh]");
						SPNewList.Add(newName+"#Active energy net [0.01 kWh]");
						SPNewList.Add(newName+"#Reactive energy import [0.01 kvarh]");
						SPNewList.Add(newName+"#Reactive energy export [0.01 kvarh]");
						SPNewList.Add(newName+"#Reactive energy net [0.01 kvarh]");
						SPNewList.Add(newName+"#Apparent energy import [0.01 kVA]");
						SPNewList.Add(newName+"#Apparent energy export [0.01 kVA]");
						SPNewList.Add(newName+"#Apparent energy net [0.01 kVA]");
						// Indexes 9 and 10, the CO2 and currency names, have to keep exactly the
						// same bracket text as their old counterparts so that only the prefix
						// changes.
						SPNewList.Add(newName+"#Active energy import (CO2) [0.001 kg / kWh]");
						SPNewList.Add(newName+"#Active energy import (Currency) [0.001 Currency / kWh]");
						// Indexes 11 to 16 are the new active import tariff names. Index 16 maps
						// tariff 6 of the old name to tariff 6 of the new name.
						SPNewList.Add(newName+"#Active energy import (Tariffs) 1 [0.01 kWh]");
						SPNewList.Add(newName+"#Active energy import (Tariffs) 2 [0.01 kWh]");
						SPNewList.Add(newName+"#Active energy import (Tariffs) 3 [0.01 kWh]");
						SPNewList.Add(newName+"#Active energy import (Tariffs) 4 [0.01 kWh]");
						SPNewList.Add(newName+"#Active energy import (Tariffs) 5 [0.01 kWh]");
						SPNewList.Add(newName+"#Active energy import (Tariffs) 6 [0.01 kWh]");
						// Indexes 17 to 22 are the active export tariffs under the new name.
						SPNewList.Add(newName+"#Active energy export (Tariffs) 1 [0.01 kWh]");
						SPNewList.Add(newName+"#Active energy export (Tariffs) 2 [0.01 kWh]");
						SPNewList.Add(newName+"#Active energy export (Tariffs) 3 [0.01 kWh]");
						SPNewList.Add(newName+"#Active energy export (Tariffs) 4 [0.01 kWh]");
						SPNewList.Add(newName+"#Active energy export (Tariffs) 5 [0.01 kWh]");
						SPNewList.Add(newName+"#Active energy export (Tariffs) 6 [0.01 kWh]");
						// Indexes 23 to 28 are the reactive import tariffs under the new name.
						SPNewList.Add(newName+"#Reactive energy import (Tariffs) 1 [0.01 kvarh]");
						SPNewList.Add(newName+"#Reactive energy import (Tariffs) 2 [0.01 kvarh]");
						SPNewList.Add(newName+"#Reactive energy import (Tariffs) 3 [0.01 kvarh]");
						SPNewList.Add(newName+"#Reactive energy import (Tariffs) 4 [0.01 kvarh]");
						SPNewList.Add(newName+"#Reactive energy import (Tariffs) 5 [0.01 kvarh]");
						SPNewList.Add(newName+"#Reactive energy import (Tariffs) 6 [0.01 kvarh]");
						// Indexes 29 to 34 are the reactive export tariffs; with them all 24
						// tariff names have a target.
						SPNewList.Add(newName+"#Reactive energy export (Tariffs) 1 [0.01 kvarh]");
						SPNewList.Add(newName+"#Reactive energy export (Tariffs) 2 [0.01 kvarh]");
						SPNewList.Add(newName+"#Reactive energy export (Tariffs) 3 [0.01 kvarh]");
						SPNewList.Add(newName+"#Reactive energy export (Tariffs) 4 [0.01 kvarh]");
						SPNewList.Add(newName+"#Reactive energy export (Tariffs) 5 [0.01 kvarh]");
						SPNewList.Add(newName+"#Reactive energy export (Tariffs) 6 [0.01 kvarh]");
						// Indexes 35 to 43 are the per-phase active energy targets. Example: index
						// 38 turns oldName + "#Active energy export (L1) [0.01 kWh]" into the same
						// text after newName.
						SPNewList.Add(newName+"#Active energy import (L1) [0.01 kWh]");
						SPNewList.Add(newName+"#Active energy import (L2) [0.01 kWh]");
						SPNewList.Add(newName+"#Active energy import (L3) [0.01 kWh]");
						SPNewList.Add(newName+"#Active energy export (L1) [0.01 kWh]");
						SPNewList.Add(newName+"#Active energy export (L2) [0.01 kWh]");
						SPNewList.Add(newName+"#Active energy export (L3) [0.01 kWh]");
						SPNewList.Add(newName+"#Active energy net (L1) [0.01 kWh]");
						SPNewList.Add(newName+"#Active energy net (L2) [0.01 kWh]");
						SPNewList.Add(newName+"#Active energy net (L3) [0.01 kWh]");
						// Indexes 44 to 52 are the per-phase reactive energy targets.
						SPNewList.Add(newName+"#Reactive energy import (L1) [0.01 kvarh]");
						SPNewList.Add(newName+"#Reactive energy import (L2) [0.01 kvarh]");
						SPNewList.Add(newName+"#Reactive energy import (L3) [0.01 kvarh]");
						SPNewList.Add(newName+"#Reactive energy export (L1) [0.01 kvarh]");
						SPNewList.Add(newName+"#Reactive energy export (L2) [0.01 kvarh]");
						SPNewList.Add(newName+"#Reactive energy export (L3) [0.01 kvarh]");
						SPNewList.Add(newName+"#Reactive energy net (L1) [0.01 kvarh]");
						SPNewList.Add(newName+"#Reactive energy net (L2) [0.01 kvarh]");
						SPNewList.Add(newName+"#Reactive energy net (L3) [0.01 kvarh]");
						// Indexes 53 to 61 are the per-phase apparent energy targets.
						SPNewList.Add(newName+"#Apparent energy import (L1) [0.01 kVA]");
						SPNewList.Add(newName+"#Apparent energy import (L2) [0.01 kVA]");
						SPNewList.Add(newName+"#Apparent energy import (L3) [0.01 kVA]");
						SPNewList.Add(newName+"#Apparent energy export (L1) [0.01 kVA]");
						SPNewList.Add(newName+"#Apparent energy export (L2) [0.01 kVA]");
						SPNewList.Add(newName+"#Apparent energy export (L3) [0.01 kVA]");
						SPNewList.Add(newName+"#Apparent energy net (L1) [0.01 kVA]");
						SPNewList.Add(newName+"#Apparent energy net (L2) [0.01 kVA]");
						SPNewList.Add(newName+"#Apparent energy net (L3) [0.01 kVA]");
						// Indexes 62 to 68 are the voltage targets. The line voltage labels at 66
						// to 68 match the old-name list, so each line voltage keeps its own label
						// after the rename.
						SPNewList.Add(newName+"#Three phase system voltage [0.1 V]");
						SPNewList.Add(newName+"#Phase voltage (L1) [0.1 V]");
						SPNewList.Add(newName+"#Phase voltage (L2) [0.1 V]");
						SPNewList.Add(newName+"#Phase voltage (L3) [0.1 V]");
						SPNewList.Add(newName+"#Line voltage (L1-L2) [0.1 V]");
						SPNewList.Add(newName+"#Line voltage (L3-L2) [0.1 V]");
						SPNewList.Add(newName+"#Line voltage (L1-L3) [0.1 V]");
						// Indexes 69 to 73 are the current targets, the neutral current last at
						// index 73.
						SPNewList.Add(newName+"#Three phase system current [0.01 A]");
						SPNewList.Add(newName+"#Current (L1) [0.01 A]");
						SPNewList.Add(newName+"#Current (L2) [0.01 A]");
						SPNewList.Add(newName+"#Current (L3) [0.01 A]");
						SPNewList.Add(newName+"#Current (N) [0.01 A]");
						// Indexes 74 to 77 are the active power targets for Total and L1 to L3.
						SPNewList.Add(newName+"#Active power (Total) [0.01 W]");
						SPNewList.Add(newName+"#Active power (L1) [0.01 W]");
						SPNewList.Add(newName+"#Active power (L2) [0.01 W]");
						SPNewList.Add(newName+"#Active power (L3) [0.01 W]");
						// Indexes 78 to 81 are the reactive power targets.
						SPNewList.Add(newName+"#Reactive power (Total) [0.01 var]");
						SPNewList.Add(newName+"#Reactive power (L1) [0.01 var]");
						SPNewList.Add(newName+"#Reactive power (L2) [0.01 var]");
						SPNewList.Add(newName+"#Reactive power (L3) [0.01 var]");
						// Indexes 82 to 85 are the apparent power targets.
						SPNewList.Add(newName+"#Apparent power (Total) [0.01 VA]");
						SPNewList.Add(newName+"#Apparent power (L1) [0.01 VA]");
						SPNewList.Add(newName+"#Apparent power (L2) [0.01 VA]");
						SPNewList.Add(newName+"#Apparent power (L3) [0.01 VA]");
						// Index 86 is the frequency target.
						SPNewList.Add(newName+"#Frequency [0.01 Hz]");
						// Indexes 87 to 96 are the phase angle targets. The degree sign has to be
						// the same character as in the old-name list; otherwise only the prefix
						// would not be the sole difference.
						SPNewList.Add(newName+"#Phase angles power (Total) [0.1 °]");
						SPNewList.Add(newName+"#Phase angles power (L1) [0.1 °]");
						SPNewList.Add(newName+"#Phase angles power (L2) [0.1 °]");
						SPNewList.Add(newName+"#Phase angles power (L3) [0.1 °]");
						SPNewList.Add(newName+"#Phase angles voltage (L1) [0.1 °]");
						SPNewList.Add(newName+"#Phase angles voltage (L2) [0.1 °]");
						SPNewList.Add(newName+"#Phase angles voltage (L3) [0.1 °]");
						SPNewList.Add(newName+"#Phase angles current (L1) [0.1 °]");
						SPNewList.Add(newName+"#Phase angles current (L2) [0.1 °]");
						SPNewList.Add(newName+"#Phase angles current (L3) [0.1 °]");
						// Indexes 97 to 100 are the power factor targets, with the same trailing
						// space inside the brackets as the old names.
						SPNewList.Add(newName+"#Power factors (Total) [0.001 ]");
						SPNewList.Add(newName+"#Power factors (L1) [0.001 ]");
						SPNewList.Add(newName+"#Power factors (L2) [0.001 ]");
						SPNewList.Add(newName+"#Power factors (L3) [0.001 ]");
						// Indexes 101 to 104 are the current quadrant targets.
						SPNewList.Add(newName+"#Current quadrant (Total) [1 ]");
						SPNewList.Add(newName+"#Current quadrant (L1) [1 ]");
						SPNewList.Add(newName+"#Current quadrant (L2) [1 ]");
						SPNewList.Add(newName+"#Current quadrant (L3) [1 ]");
						// Indexes 105 to 108 are the cosphi targets.
						SPNewList.Add(newName+"#Cosphi (displacement factor) (Total) [0.001 °]");
						SPNewList.Add(newName+"#Cosphi (displacement factor) (L1) [0.001 °]");
						SPNewList.Add(newName+"#Cosphi (displacement factor) (L2) [0.001 °]");
						SPNewList.Add(newName+"#Cosphi (displacement factor) (L3) [0.001 °]");
						// Indexes 109 to 130 are the average targets in the 22-item layout.
						// Example: index 119, "Average active power total [0.01 W]", moves from
						// the old prefix to the new one.
						SPNewList.Add(newName+"#Average current L1 [0.01 A]");
						SPNewList.Add(newName+"#Average current L2 [0.01 A]");
						SPNewList.Add(newName+"#Average current L3 [0.01 A]");
						SPNewList.Add(newName+"#Average current neutral [0.01 A]");
						SPNewList.Add(newName+"#Average voltage L1 [0.1 V]");
						SPNewList.Add(newName+"#Average voltage L2 [0.1 V]");
						SPNewList.Add(newName+"#Average voltage L3 [0.1 V]");
						SPNewList.Add(newName+"#Average voltage L1-L2 [0.1 V]");
						SPNewList.Add(newName+"#Average voltage L2-L3 [0.1 V]");
						SPNewList.Add(newName+"#Average voltage L1-L3 [0.1 V]");
						SPNewList.Add(newName+"#Average active power total [0.01 W]");
						SPNewList.Add(newName+"#Average active power L1 [0.01 W]");
						SPNewList.Add(newName+"#Average active power L2 [0.01 W]");
						SPNewList.Add(newName+"#Average active power L3 [0.01 W]");
						SPNewList.Add(newName+"#Average reactive power total [0.01 var]");
						SPNewList.Add(newName+"#Average reactive power L1 [0.01 var]");
						SPNewList.Add(newName+"#Average reactive power L2 [0.01 var]");
						SPNewList.Add(newName+"#Average reactive power L3 [0.01 var]");
						SPNewList.Add(newName+"#Average apparent power total [0.01 VA]");
						SPNewList.Add(newName+"#Average apparent power L1 [0.01 VA]");
						SPNewList.Add(newName+"#Average apparent power L2 [0.01 VA]");
						SPNewList.Add(newName+"#Average apparent power L3 [0.01 VA]");
						// Indexes 131 to 152 are the maxima targets; each timestamp target sits 22
						// indexes later, at 153 to 174.
						SPNewList.Add(newName+"#Maximum current L1 [0.01 A]");
						SPNewList.Add(newName+"#Maximum current L2 [0.01 A]");
						SPNewList.Add(newName+"#Maximum current L3 [0.01 A]");
						SPNewList.Add(newName+"#Maximum current neutral [0.01 A]");
						SPNewList.Add(newName+"#Maximum voltage L1 [0.1 V]");
						SPNewList.Add(newName+"#Maximum voltage L2 [0.1 V]");
						SPNewList.Add(newName+"#Maximum voltage L3 [0.1 V]");
						SPNewList.Add(newName+"#Maximum voltage L1-L2 [0.1 V]");
						SPNewList.Add(newName+"#Maximum voltage L2-L3 [0.1 V]");
						SPNewList.Add(newName+"#Maximum voltage L1-L3 [0.1 V]");
						SPNewList.Add(newName+"#Maximum active power total [0.01 W]");
						SPNewList.Add(newName+"#Maximum active power L1 [0.01 W]");
						SPNewList.Add(newName+"#Maximum active power L2 [0.01 W]");
						SPNewList.Add(newName+"#Maximum active power L3 [0.01 W]");
						SPNewList.Add(newName+"#Maximum reactive power total [0.01 var]");
						SPNewList.Add(newName+"#Maximum reactive power L1 [0.01 var]");
						SPNewList.Add(newName+"#Maximum reactive power L2 [0.01 var]");
						SPNewList.Add(newName+"#Maximum reactive power L3 [0.01 var]");
						SPNewList.Add(newName+"#Maximum apparent power total [0.01 VA]");
						SPNewList.Add(newName+"#Maximum apparent power L1 [0.01 VA]");
						SPNewList.Add(newName+"#Maximum apparent power L2 [0.01 VA]");
						SPNewList.Add(newName+"#Maximum apparent power L3 [0.01 VA]");
						// Indexes 153 to 174 are the maximum timestamp targets.
						SPNewList.Add(newName+"#Maximum current L1 timestamp");
						SPNewList.Add(newName+"#Maximum current L2 timestamp");
						SPNewList.Add(newName+"#Maximum current L3 timestamp");
						SPNewList.Add(newName+"#Maximum current neutral timestamp");
						SPNewList.Add(newName+"#Maximum voltage L1 timestamp");
						SPNewList.Add(newName+"#Maximum voltage L2 timestamp");
						SPNewList.Add(newName+"#Maximum voltage L3 timestamp");
						SPNewList.Add(newName+"#Maximum voltage L1-L2 timestamp");
						SPNewList.Add(newName+"#Maximum voltage L2-L3 timestamp");
						SPNewList.Add(newName+"#Maximum voltage L1-L3 timestamp");
						SPNewList.Add(newName+"#Maximum active power total timestamp");
						SPNewList.Add(newName+"#Maximum active power L1 timestamp");
						SPNewList.Add(newName+"#Maximum active power L2 timestamp");
						SPNewList.Add(newName+"#Maximum active power L3 timestamp");
						SPNewList.Add(newName+"#Maximum reactive power total timestamp");
						SPNewList.Add(newName+"#Maximum reactive power L1 timestamp");
						SPNewList.Add(newName+"#Maximum reactive power L2 timestamp");
						SPNewList.Add(newName+"#Maximum reactive power L3 timestamp");
						SPNewList.Add(newName+"#Maximum apparent power total timestamp");
						SPNewList.Add(newName+"#Maximum apparent power L1 timestamp");
						SPNewList.Add(newName+"#Maximum apparent power L2 timestamp");
						SPNewList.Add(newName+"#Maximum apparent power L3 timestamp");
						// Indexes 175 to 196 are the minima targets.
						SPNewList.Add(newName+"#Minimum current L1 [0.01 A]");
						SPNewList.Add(newName+"#Minimum current L2 [0.01 A]");
						SPNewList.Add(newName+"#Minimum current L3 [0.01 A]");
						SPNewList.Add(newName+"#Minimum current neutral [0.01 A]");
						SPNewList.Add(newName+"#Minimum voltage L1 [0.1 V]");
						SPNewList.Add(newName+"#Minimum voltage L2 [0.1 V]");
						SPNewList.Add(newName+"#Minimum voltage L3 [0.1 V]");
						SPNewList.Add(newName+"#Minimum voltage L1-L2 [0.1 V]");
						SPNewList.Add(newName+"#Minimum voltage L2-L3 [0.1 V]");
						SPNewList.Add(newName+"#Minimum voltage L1-L3 [0.1 V]");
						SPNewList.Add(newName+"#Minimum active power total [0.01 W]");
						SPNewList.Add(newName+"#Minimum active power L1 [0.01 W]");
						SPNewList.Add(newName+"#Minimum active power L2 [0.01 W]");
						SPNewList.Add(newName+"#Minimum active power L3 [0.01 W]");
						SPNewList.Add(newName+"#Minimum reactive power total [0.01 var]");
						SPNewList.Add(newName+"#Minimum reactive power L1 [0.01 var]");
						SPNewList.Add(newName+"#Minimum reactive power L2 [0.01 var]");
						SPNewList.Add(newName+"#Minimum reactive power L3 [0.01 var]");
						SPNewList.Add(newName+"#Minimum apparent power total [0.01 VA]");
						SPNewList.Add(newName+"#Minimum apparent power L1 [0.01 VA]");
						SPNewList.Add(newName+"#Minimum apparent power L2 [0.01 VA]");
						SPNewList.Add(newName+"#Minimum apparent power L3 [0.01 VA]");
						// Indexes 197 to 218 are the minimum timestamp targets, the last group
						// before the harmonics.
						SPNewList.Add(newName+"#Minimum current L1 timestamp");
						SPNewList.Add(newName+"#Minimum current L2 timestamp");
						SPNewList.Add(newName+"#Minimum current L3 timestamp");
						SPNewList.Add(newName+"#Minimum current neutral timestamp");
						SPNewList.Add(newName+"#Minimum voltage L1 timestamp");
						SPNewList.Add(newName+"#Minimum voltage L2 timestamp");
						SPNewList.Add(newName+"#Minimum voltage L3 timestamp");
						SPNewList.Add(newName+"#Minimum voltage L1-L2 timestamp");
						SPNewList.Add(newName+"#Minimum voltage L2-L3 timestamp");
						SPNewList.Add(newName+"#Minimum voltage L1-L3 timestamp");
						SPNewList.Add(newName+"#Minimum active power total timestamp");
						SPNewList.Add(newName+"#Minimum active power L1 timestamp");
						SPNewList.Add(newName+"#Minimum active power L2 timestamp");
						SPNewList.Add(newName+"#Minimum active power L3 timestamp");
						SPNewList.Add(newName+"#Minimum reactive power total timestamp");
						SPNewList.Add(newName+"#Minimum reactive power L1 timestamp");
						SPNewList.Add(newName+"#Minimum reactive power L2 timestamp");
						SPNewList.Add(newName+"#Minimum reactive power L3 timestamp");
						SPNewList.Add(newName+"#Minimum apparent power total timestamp");
						SPNewList.Add(newName+"#Minimum apparent power L1 timestamp");
						SPNewList.Add(newName+"#Minimum apparent power L2 timestamp");
						SPNewList.Add(newName+"#Minimum apparent power L3 timestamp");
						// Index 219 starts the harmonic targets, laid out as in the old-name list:
						// 40 entries per line, order k at table start + k. Example: voltage L1
						// order 3 is index 222 in both lists, so oldName + "#Voltage THD
						// harmonics#L1#3 [0.1 %]" is renamed to the same text after newName.
						SPNewList.Add(newName+"#Voltage THD harmonics#L1#0 THD Main [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L1#1 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L1#2 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L1#3 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L1#4 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L1#5 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L1#6 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L1#7 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L1#8 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L1#9 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L1#10 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L1#11 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L1#12 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L1#13 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L1#14 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L1#15 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L1#16 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L1#17 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L1#18 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L1#19 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L1#20 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L1#21 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L1#22 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L1#23 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L1#24 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L1#25 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L1#26 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L1#27 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L1#28 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L1#29 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L1#30 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L1#31 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L1#32 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L1#33 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L1#34 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L1#35 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L1#36 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L1#37 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L1#38 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L1#39 [0.1 %]");
						// Voltage L2 targets take indexes 259 to 298.
						SPNewList.Add(newName+"#Voltage THD harmonics#L2#0 THD Main [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L2#1 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L2#2 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L2#3 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L2#4 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L2#5 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L2#6 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L2#7 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L2#8 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L2#9 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L2#10 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L2#11 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L2#12 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L2#13 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L2#14 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L2#15 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L2#16 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L2#17 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L2#18 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L2#19 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L2#20 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L2#21 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L2#22 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L2#23 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L2#24 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L2#25 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L2#26 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L2#27 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L2#28 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L2#29 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L2#30 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L2#31 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L2#32 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L2#33 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L2#34 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L2#35 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L2#36 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L2#37 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L2#38 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L2#39 [0.1 %]");
						// Voltage L3 targets take indexes 299 to 338.
						SPNewList.Add(newName+"#Voltage THD harmonics#L3#0 THD Main [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L3#1 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L3#2 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L3#3 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L3#4 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L3#5 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L3#6 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L3#7 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L3#8 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L3#9 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L3#10 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L3#11 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L3#12 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L3#13 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L3#14 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L3#15 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L3#16 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L3#17 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L3#18 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L3#19 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L3#20 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L3#21 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L3#22 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L3#23 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L3#24 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L3#25 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L3#26 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L3#27 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L3#28 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L3#29 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L3#30 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L3#31 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L3#32 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L3#33 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L3#34 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L3#35 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L3#36 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L3#37 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L3#38 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L3#39 [0.1 %]");
						// Voltage L1-L2 targets take indexes 339 to 378.
						SPNewList.Add(newName+"#Voltage THD harmonics#L1-L2#0 THD Main [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L1-L2#1 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L1-L2#2 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L1-L2#3 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L1-L2#4 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L1-L2#5 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L1-L2#6 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L1-L2#7 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L1-L2#8 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L1-L2#9 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L1-L2#10 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L1-L2#11 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L1-L2#12 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L1-L2#13 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L1-L2#14 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L1-L2#15 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L1-L2#16 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L1-L2#17 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L1-L2#18 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L1-L2#19 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L1-L2#20 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L1-L2#21 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L1-L2#22 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L1-L2#23 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L1-L2#24 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L1-L2#25 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L1-L2#26 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L1-L2#27 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L1-L2#28 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L1-L2#29 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L1-L2#30 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L1-L2#31 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L1-L2#32 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L1-L2#33 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L1-L2#34 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L1-L2#35 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L1-L2#36 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L1-L2#37 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L1-L2#38 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L1-L2#39 [0.1 %]");
						// Voltage L3-L2 targets take indexes 379 to 418.
						SPNewList.Add(newName+"#Voltage THD harmonics#L3-L2#0 THD Main [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L3-L2#1 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L3-L2#2 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L3-L2#3 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L3-L2#4 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L3-L2#5 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L3-L2#6 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L3-L2#7 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L3-L2#8 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L3-L2#9 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L3-L2#10 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L3-L2#11 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L3-L2#12 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L3-L2#13 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L3-L2#14 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L3-L2#15 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L3-L2#16 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L3-L2#17 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L3-L2#18 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L3-L2#19 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L3-L2#20 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L3-L2#21 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L3-L2#22 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L3-L2#23 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L3-L2#24 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L3-L2#25 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L3-L2#26 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L3-L2#27 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L3-L2#28 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L3-L2#29 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L3-L2#30 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L3-L2#31 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L3-L2#32 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L3-L2#33 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L3-L2#34 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L3-L2#35 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L3-L2#36 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L3-L2#37 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L3-L2#38 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L3-L2#39 [0.1 %]");
						// Voltage L1-L3 targets take indexes 419 to 458.
						SPNewList.Add(newName+"#Voltage THD harmonics#L1-L3#0 THD Main [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L1-L3#1 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L1-L3#2 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L1-L3#3 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L1-L3#4 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L1-L3#5 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L1-L3#6 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L1-L3#7 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L1-L3#8 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L1-L3#9 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L1-L3#10 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L1-L3#11 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L1-L3#12 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L1-L3#13 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L1-L3#14 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L1-L3#15 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L1-L3#16 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L1-L3#17 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L1-L3#18 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L1-L3#19 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L1-L3#20 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L1-L3#21 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L1-L3#22 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L1-L3#23 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L1-L3#24 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L1-L3#25 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L1-L3#26 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L1-L3#27 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L1-L3#28 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L1-L3#29 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L1-L3#30 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L1-L3#31 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L1-L3#32 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L1-L3#33 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L1-L3#34 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L1-L3#35 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L1-L3#36 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L1-L3#37 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L1-L3#38 [0.1 %]");
						SPNewList.Add(newName+"#Voltage THD harmonics#L1-L3#39 [0.1 %]");
						// Current harmonic targets start at index 459 with L1. Order 0 is "THD
						// Main" and orders 1 to 39 follow.
						SPNewList.Add(newName+"#Current harmonics#L1#0 THD Main [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#L1#1 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#L1#2 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#L1#3 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#L1#4 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#L1#5 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#L1#6 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#L1#7 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#L1#8 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#L1#9 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#L1#10 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#L1#11 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#L1#12 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#L1#13 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#L1#14 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#L1#15 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#L1#16 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#L1#17 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#L1#18 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#L1#19 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#L1#20 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#L1#21 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#L1#22 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#L1#23 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#L1#24 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#L1#25 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#L1#26 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#L1#27 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#L1#28 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#L1#29 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#L1#30 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#L1#31 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#L1#32 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#L1#33 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#L1#34 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#L1#35 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#L1#36 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#L1#37 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#L1#38 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#L1#39 [0.1 %]");
						// Current L2 targets take indexes 499 to 538.
						SPNewList.Add(newName+"#Current harmonics#L2#0 THD Main [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#L2#1 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#L2#2 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#L2#3 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#L2#4 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#L2#5 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#L2#6 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#L2#7 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#L2#8 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#L2#9 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#L2#10 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#L2#11 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#L2#12 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#L2#13 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#L2#14 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#L2#15 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#L2#16 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#L2#17 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#L2#18 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#L2#19 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#L2#20 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#L2#21 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#L2#22 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#L2#23 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#L2#24 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#L2#25 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#L2#26 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#L2#27 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#L2#28 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#L2#29 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#L2#30 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#L2#31 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#L2#32 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#L2#33 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#L2#34 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#L2#35 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#L2#36 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#L2#37 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#L2#38 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#L2#39 [0.1 %]");
						// Current L3 targets take indexes 539 to 578.
						SPNewList.Add(newName+"#Current harmonics#L3#0 THD Main [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#L3#1 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#L3#2 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#L3#3 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#L3#4 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#L3#5 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#L3#6 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#L3#7 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#L3#8 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#L3#9 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#L3#10 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#L3#11 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#L3#12 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#L3#13 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#L3#14 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#L3#15 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#L3#16 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#L3#17 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#L3#18 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#L3#19 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#L3#20 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#L3#21 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#L3#22 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#L3#23 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#L3#24 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#L3#25 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#L3#26 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#L3#27 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#L3#28 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#L3#29 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#L3#30 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#L3#31 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#L3#32 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#L3#33 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#L3#34 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#L3#35 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#L3#36 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#L3#37 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#L3#38 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#L3#39 [0.1 %]");
						// Current N targets take indexes 579 to 618, ending the 400 harmonic
						// targets.
						SPNewList.Add(newName+"#Current harmonics#N#0 THD Main [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#N#1 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#N#2 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#N#3 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#N#4 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#N#5 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#N#6 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#N#7 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#N#8 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#N#9 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#N#10 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#N#11 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#N#12 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#N#13 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#N#14 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#N#15 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#N#16 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#N#17 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#N#18 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#N#19 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#N#20 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#N#21 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#N#22 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#N#23 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#N#24 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#N#25 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#N#26 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#N#27 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#N#28 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#N#29 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#N#30 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#N#31 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#N#32 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#N#33 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#N#34 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#N#35 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#N#36 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#N#37 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#N#38 [0.1 %]");
						SPNewList.Add(newName+"#Current harmonics#N#39 [0.1 %]");
						// Indexes 619 to 621 are the unbalance targets.
						SPNewList.Add(newName+"#Unbalances (Phase voltage) [0.1 %]");
						SPNewList.Add(newName+"#Unbalances (Line voltage) [0.1 %]");
						SPNewList.Add(newName+"#Unbalances (Current) [0.1 %]");
						// Indexes 622 to 627 are the output targets.
						SPNewList.Add(newName+"#Outputs (Output 1)");
						SPNewList.Add(newName+"#Outputs (Output 2)");
						SPNewList.Add(newName+"#Outputs (Output 3)");
						SPNewList.Add(newName+"#Outputs (Output 4)");
						SPNewList.Add(newName+"#Outputs (Output 5)");
						SPNewList.Add(newName+"#Outputs (Output 6)");
						// Indexes 628 to 633 are the input targets.
						SPNewList.Add(newName+"#Inputs (Input 1)");
						SPNewList.Add(newName+"#Inputs (Input 2)");
						SPNewList.Add(newName+"#Inputs (Input 3)");
						SPNewList.Add(newName+"#Inputs (Input 4)");
						SPNewList.Add(newName+"#Inputs (Input 5)");
						SPNewList.Add(newName+"#Inputs (Input 6)");
						// Indexes 634 to 639 are the input counter targets.
						SPNewList.Add(newName+"#Input Counters (Input Counter 1)");
						SPNewList.Add(newName+"#Input Counters (Input Counter 2)");
						SPNewList.Add(newName+"#Input Counters (Input Counter 3)");
						SPNewList.Add(newName+"#Input Counters (Input Counter 4)");
						SPNewList.Add(newName+"#Input Counters (Input Counter 5)");
						SPNewList.Add(newName+"#Input Counters (Input Counter 6)");
						// Indexes 640 and 641 are the analogue output targets.
						SPNewList.Add(newName+"#Analogue Outputs (Analogue Output 1)");
						SPNewList.Add(newName+"#Analogue Outputs (Analogue Output 2)");
						// Index 642 is the current tariff target, with the same nested parentheses
						// as the old name.
						SPNewList.Add(newName+"#Current tariff (Current active tariff (form 1 to 6))");
						// Indexes 643 to 646 are the flag targets. Index 645 keeps the same inner
						// spacing as its old counterpart.
						SPNewList.Add(newName+"#Error flags (64 bits flags)");
						SPNewList.Add(newName+"#Information flags (64 bits flags)");
						SPNewList.Add(newName+"#Warning flags (64 bits flags )");
						SPNewList.Add(newName+"#Alarm flags (simple and complex) (64 bits flags)");
						// Indexes 647 to 658 are the instantaneous scaler targets; the three
						// scaler blocks that follow bring the list to 695 entries.
						SPNewList.Add(newName+"#Active power total Scaler 1 [W]");
						SPNewList.Add(newName+"#Active power L1 Scaler 1 [W]");
						SPNewList.Add(newName+"#Active power L2 Scaler 1 [W]");
						SPNewList.Add(newName+"#Active power L3 Scaler 1 [W]");
						SPNewList.Add(newName+"#Reactive power total Scaler 1 [VAR]");
						SPNewList.Add(newName+"#Reactive power L1 Scaler 1 [VAR]");
						SPNewList.Add(newName+"#Reactive power L2 Scaler 1 [VAR]");
						SPNewList.Add(newName+"#Reactive power L3 Scaler 1 [VAR]");
						SPNewList.Add(newName+"#Apparent power total Scaler 1 [VA]");
						SPNewList.Add(newName+"#Apparent power L1 Scaler 1 [VA]");
						SPNewList.Add(newName+"#Apparent power L2 Scaler 1 [VA]");
						SPNewList.Add(newName+"#Apparent power L3 Scaler 1 [VA]");
						// Indexes 659 to 670 are the average scaler targets.
						SPNewList.Add(newName+"#Average Active power total Scaler 1 [W]");
						SPNewList.Add(newName+"#Average Active power L1 Scaler 1 [W]");
						SPNewList.Add(newName+"#Average Active power L2 Scaler 1 [W]");
						SPNewList.Add(newName+"#Average Active power L3 Scaler 1 [W]");
						SPNewList.Add(newName+"#Average Reactive power total Scaler 1 [VAR]");
						SPNewList.Add(newName+"#Average Reactive power L1 Scaler 1 [VAR]");
						SPNewList.Add(newName+"#Average Reactive power L2 Scaler 1 [VAR]");
						SPNewList.Add(newName+"#Average Reactive power L3 Scaler 1 [VAR]");
						SPNewList.Add(newName+"#Average Apparent power total Scaler 1 [VA]");
						SPNewList.Add(newName+"#Average Apparent power L1 Scaler 1 [VA]");
						SPNewList.Add(newName+"#Average Apparent power L2 Scaler 1 [VA]");
						SPNewList.Add(newName+"#Average Apparent power L3 Scaler 1 [VA]");
						// Indexes 671 to 682 are the max scaler targets.
						SPNewList.Add(newName+"#Max Active power total Scaler 1 [W]");
						SPNewList.Add(newName+"#Max Active power L1 Scaler 1 [W]");
						SPNewList.Add(newName+"#Max Active power L2 Scaler 1 [W]");
						SPNewList.Add(newName+"#Max Active power L3 Scaler 1 [W]");
						SPNewList.Add(newName+"#Max Reactive power total Scaler 1 [VAR]");
						SPNewList.Add(newName+"#Max Reactive power L1 Scaler 1 [VAR]");
						SPNewList.Add(newName+"#Max Reactive power L2 Scaler 1 [VAR]");
						SPNewList.Add(newName+"#Max Reactive power L3 Scaler 1 [VAR]");
						SPNewList.Add(newName+"#Max Apparent power total Scaler 1 [VA]");
						SPNewList.Add(newName+"#Max Apparent power L1 Scaler 1 [VA]");
						SPNewList.Add(newName+"#Max Apparent power L2 Scaler 1 [VA]");
						SPNewList.Add(newName+"#Max Apparent power L3 Scaler 1 [VA]");
						// Indexes 683 to 694 are the min scaler targets. Index 694 is the last, so
						// SPNewList.Count equals SPOldList.Count at 695.
						SPNewList.Add(newName+"#Min Active power total Scaler 1 [W]");
						SPNewList.Add(newName+"#Min Active power L1 Scaler 1 [W]");
						SPNewList.Add(newName+"#Min Active power L2 Scaler 1 [W]");
						SPNewList.Add(newName+"#Min Active power L3 Scaler 1 [W]");
						SPNewList.Add(newName+"#Min Reactive power total Scaler 1 [VAR]");
						SPNewList.Add(newName+"#Min Reactive power L1 Scaler 1 [VAR]");
						SPNewList.Add(newName+"#Min Reactive power L2 Scaler 1 [VAR]");
						SPNewList.Add(newName+"#Min Reactive power L3 Scaler 1 [VAR]");
						SPNewList.Add(newName+"#Min Apparent power total Scaler 1 [VA]");
						SPNewList.Add(newName+"#Min Apparent power L1 Scaler 1 [VA]");
						SPNewList.Add(newName+"#Min Apparent power L2 Scaler 1 [VA]");
						SPNewList.Add(newName+"#Min Apparent power L3 Scaler 1 [VA]");

						// Walks the paired names by index. The bound is the old list's count only,
						// and the new list is read with the same i, so it must hold at least as
						// many entries; the two 695-entry lists meet that. Renames run in index
						// order, so within one candidate a direct rename at a lower index is done
						// before any at a higher index.
						for (int i=0; i<SPOldList.Count; i++)
						{
							// Only pairs whose text differs reach the bag; a pair with identical
							// strings is left alone. Example: "Meter1#Frequency [0.01 Hz]" against
							// "Meter2#Frequency [0.01 Hz]" differs and goes on to the lookup.
							if (SPOldList[i] != SPNewList[i])
							{
								// The bag is searched by internal name using the constructed
								// old-name string. A null result sends control to the warning
								// branch and the loop moves on to the next index.
								Sydefen.Component.Definitions.Communication.SharedProperty sp = spbag.GetSharedPropertyByInternalName(SPOldList[i]);
								// Anything below this check works on the property object the bag
								// returned, not on the candidate.
								if (sp != null)
								{
									// The same choice as for the channel info entry: if the target
									// name already exists, the rename waits for the batch swap; if
									// it is free, it is renamed now.
									if (spbag.ExistSharedProperty(SPNewList[i]))
									{
										// The record takes the SPID and Name of the property
										// returned by the bag, not the candidate's SPID or the
										// constructed old-name string. The swap is therefore tied
										// to that specific property even where its Name differs
										// from the internal name used for the lookup.
										SwapCandidate swapC = SwapCandidate.Create(sp.SPID, sp.Name, SPNewList[i]);
										// Filed under sp.Name. If another record with the same
										// current name is added later, in this or another
										// candidate's pass, the later record replaces this one.
										swapCandidates[sp.Name] = swapC;
									}
									else
									{
										// The target name is free, so this property is renamed in
										// the bag at once, using the SPID and name the bag
										// returned for it.
										spbag.ChangeSharedPropertyName(sp.SPID, sp.Name, SPNewList[i]);
									}
								}
								else
								{
									// A missing name only produces a trace warning; the loop
									// carries on, so the names that do exist are still renamed.
									// Example: if the bag holds just the nine energy totals under
									// "Meter1", those nine are renamed or queued and each of the
									// other 686 indexes logs one warning.
									SimpleTrace.Warning("Shared Property not found: " + SPOldList[i]);
								}
							}
						}
					}
				}
				else RemoveCandidates.Add(oldC);
			}
			// Applies every deferred rename in one call, after all old candidates are processed,
			// so each direct rename made in the loop is already in the bag first. The call is made
			// even when the table is empty, for example when no candidate changed its name.
			SharedPropertyCandidateUtils.SwapNames(spbag, swapCandidates);

			// The second pass runs over the new list only after all renames and swaps are done. It
			// does not touch the bag; it only decides which new candidates are additions.
			IEnumerator newE = newList.GetSharedPropertyCandidateListEnumerator();
			while (newE.MoveNext())
			{
				// The same non-generic cast as in the first pass; a non-candidate element throws
				// here, after the bag has already been changed.
				ISharedPropertyCandidate newC = (ISharedPropertyCandidate)newE.Current;
				// A new candidate counts as an addition when the oldList.Contains test fails; this
				// test is separate from the GetCandidate match used in the first pass. The append
				// has no duplicate check, so running the method again with the same NewCandidates
				// list adds the same candidates again.
				if (!oldList.Contains(newC)) NewCandidates.Add(newC);
			}
		}
	}
}
