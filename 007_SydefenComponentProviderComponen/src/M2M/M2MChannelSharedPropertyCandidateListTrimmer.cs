/*
 * Brings a component's shared properties into line with an edited list of channel candidates, so
 * that the bag, the network and oldList end up agreeing. Trim first deletes the points of
 * candidates that dropped out, through both the communication facade and the property bag. It then
 * calls CompareListsAndUpdateEqualSharedProperties, which updates matching old candidates in
 * place, renames their points when a channel's name changed and collects the candidates that exist
 * only in the new list. Trim then creates a full point set for each of those. Every point's
 * internal name is the channel name, "#_" and a fixed suffix, and the same suffixes are written
 * out four times: for deletion, for creation, and in the old and new name lists used for renaming.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Sydefen.Definitions.M2M;
using Sydefen.Definitions.SharedPropertyCandidate;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Component.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions;

namespace Sydefen.ComponentProvider.Components.M2M
{
    /// <summary>
    /// Has only static members and keeps no state of its own; everything it changes, the property
    /// bag, the communication facade and oldList, belongs to the caller, so every effect of a call
    /// lands on objects the caller passed in.
    /// </summary>
    public class M2MChannelSharedPropertyCandidateListTrimmer
    {
        /// <summary>
        /// Runs in three steps: delete the points of removed channels, match the lists, then create
        /// the points of new channels. Renames happen after deletion and before creation, so a
        /// renamed channel can take a freed name and a new channel cannot collide with a name that
        /// is about to be freed. On return, oldList holds the channels that now have points in the bag.
        /// </summary>
        public static void Trim(GetComponentIDDelegate delcompid, ISharedPropertyBag spbag, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate idSensorReceiveHandler, ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, IComponentCommunicationFacade cfac)
        {
            // Filled by CompareListsAndUpdateEqualSharedProperties with the candidates of newList
            // that oldList does not contain. It stays empty until that call returns, so the
            // creation loop must come after the call and not before it.
            var newCandidates = new List<ISharedPropertyCandidate>();
            // Holds the candidates whose points the loop below deletes. The same list object is
            // later handed to the helper, which appends the old candidates that find no
            // counterpart in newList.
            var removeCandidates = new List<ISharedPropertyCandidate>();

            // Channels gone from the new list lose their points first, before a kept channel can take over their names.
            removeCandidates.AddRange(SharedPropertyCandidateUtils.GetRemovedCandidates(newList, oldList));
            

            // A removed candidate owns up to 86 points, one per suffix, and all of them are found
            // here by internal name. The candidate itself keeps only the SPID of its voltage
            // point, so the name is the only way to reach the others.
            foreach (var candidate in removeCandidates)
            {


                // The voltage point serves as the channel's marker: it is the first point created
                // for a channel and the only one whose SPID is stored on the candidate, so whether
                // it exists decides if the channel is torn down at all. Example: a candidate named
                // Meter1 is looked up as "Meter1#_3PhaseSystemVoltage [V]".
                var s = spbag.GetSharedPropertyByInternalName(candidate.GetName() + "#_3PhaseSystemVoltage [V]");
                // Without the marker, the whole block is skipped. The candidate stays in oldList
                // and none of its other points are looked up, even if some of them are still in
                // the bag.
                if (s != null)
                {
                    // Each point is first removed from the network through the facade and then
                    // dropped from the bag. Every block below keeps this same pair of calls in the
                    // same order, so the network and the bag lose each point together.
                    cfac.DeleteSPFromNet(s);
                    // Once the bag has dropped the point, its name is free, and a kept channel can
                    // be renamed onto it later in the same Trim call.
                    spbag.RemoveSharedProperty(s);
                    // The candidate leaves oldList as soon as its marker point is gone, before the
                    // rest of its points are deleted. The loop walks removeCandidates, not
                    // oldList, so removing an entry from oldList here does not disturb the
                    // enumeration.
                    oldList.RemoveCandidate(candidate);
                    // The variable s is reused for every lookup, and each block tests it afresh. A
                    // missing point is skipped without any message, and the next suffix is still
                    // tried, so a partly built channel is cleared as far as its points exist.
                    s = spbag.GetSharedPropertyByInternalName(candidate.GetName() + "#_ChannelInfo");
                    if (s != null)
                    {
                        cfac.DeleteSPFromNet(s);
                        spbag.RemoveSharedProperty(s);
                    }
                    // These are the phase-to-neutral voltages L1N, L2N and L3N. They are deleted
                    // in the same order in which the creation loop adds them, which keeps the
                    // deletion and creation lists easy to compare line by line.
                    s = spbag.GetSharedPropertyByInternalName(candidate.GetName() + "#_PhaseVoltage L1N [V]");
                    if (s != null)
                    {
                        cfac.DeleteSPFromNet(s);
                        spbag.RemoveSharedProperty(s);
                    }
                    s = spbag.GetSharedPropertyByInternalName(candidate.GetName() + "#_PhaseVoltage L2N [V]");
                    if (s != null)
                    {
                        cfac.DeleteSPFromNet(s);
                        spbag.RemoveSharedProperty(s);
                    }
                    s = spbag.GetSharedPropertyByInternalName(candidate.GetName() + "#_PhaseVoltage L3N [V]");
                    if (s != null)
                    {
                        cfac.DeleteSPFromNet(s);
                        spbag.RemoveSharedProperty(s);
                    }
                    // These are the line-to-line voltages. The unit in brackets, here [V], is part
                    // of the lookup key. If a unit label is changed in only one of the four suffix
                    // lists, the points that already exist are neither found nor deleted under the
                    // new text.
                    s = spbag.GetSharedPropertyByInternalName(candidate.GetName() + "#_LineVoltage L1L2 [V]");
                    if (s != null)
                    {
                        cfac.DeleteSPFromNet(s);
                        spbag.RemoveSharedProperty(s);
                    }
                    s = spbag.GetSharedPropertyByInternalName(candidate.GetName() + "#_LineVoltage L2L3 [V]");
                    if (s != null)
                    {
                        cfac.DeleteSPFromNet(s);
                        spbag.RemoveSharedProperty(s);
                    }
                    s = spbag.GetSharedPropertyByInternalName(candidate.GetName() + "#_LineVoltage L3L1 [V]");
                    if (s != null)
                    {
                        cfac.DeleteSPFromNet(s);
                        spbag.RemoveSharedProperty(s);
                    }
                    // Currents carry [mA] in their names. That text only takes part in the name;
                    // this code applies no scaling or conversion to any value.
                    s = spbag.GetSharedPropertyByInternalName(candidate.GetName() + "#_3PhaseSystemCurrent [mA]");
                    if (s != null)
                    {
                        cfac.DeleteSPFromNet(s);
                        spbag.RemoveSharedProperty(s);
                    }
                    s = spbag.GetSharedPropertyByInternalName(candidate.GetName() + "#_LineCurrent L1 [mA]");
                    if (s != null)
                    {
                        cfac.DeleteSPFromNet(s);
                        spbag.RemoveSharedProperty(s);
                    }
                    s = spbag.GetSharedPropertyByInternalName(candidate.GetName() + "#_LineCurrent L2 [mA]");
                    if (s != null)
                    {
                        cfac.DeleteSPFromNet(s);
                        spbag.RemoveSharedProperty(s);
                    }
                    s = spbag.GetSharedPropertyByInternalName(candidate.GetName() + "#_LineCurrent L3 [mA]");
                    if (s != null)
                    {
                        cfac.DeleteSPFromNet(s);
                        spbag.RemoveSharedProperty(s);
                    }
                    // Suffixes such as [*1000] contain square brackets, an asterisk and a space.
                    // All of them are plain characters of the key and must match the creation
                    // calls exactly.
                    s = spbag.GetSharedPropertyByInternalName(candidate.GetName() + "#_3PhaseSystemPowerFactor [*1000]");
                    if (s != null)
                    {
                        cfac.DeleteSPFromNet(s);
                        spbag.RemoveSharedProperty(s);
                    }
                    s = spbag.GetSharedPropertyByInternalName(candidate.GetName() + "#_PowerFactor L1 [*1000]");
                    if (s != null)
                    {
                        cfac.DeleteSPFromNet(s);
                        spbag.RemoveSharedProperty(s);
                    }
                    s = spbag.GetSharedPropertyByInternalName(candidate.GetName() + "#_PowerFactor L2 [*1000]");
                    if (s != null)
                    {
                        cfac.DeleteSPFromNet(s);
                        spbag.RemoveSharedProperty(s);
                    }
                    s = spbag.GetSharedPropertyByInternalName(candidate.GetName() + "#_PowerFactor L3 [*1000]");
                    if (s != null)
                    {
                        cfac.DeleteSPFromNet(s);
                        spbag.RemoveSharedProperty(s);
                    }
                    // The per-phase cos phi points are named PhaseCosPhi1 to PhaseCosPhi3, not L1
                    // to L3 as the other per-phase groups are. The lookup needs exactly that
                    // spelling.
                    s = spbag.GetSharedPropertyByInternalName(candidate.GetName() + "#_3PhaseSystemCosPhi [*1000]");
                    if (s != null)
                    {
                        cfac.DeleteSPFromNet(s);
                        spbag.RemoveSharedProperty(s);
                    }
                    s = spbag.GetSharedPropertyByInternalName(candidate.GetName() + "#_PhaseCosPhi1 [*1000]");
                    if (s != null)
                    {
                        cfac.DeleteSPFromNet(s);
                        spbag.RemoveSharedProperty(s);
                    }
                    s = spbag.GetSharedPropertyByInternalName(candidate.GetName() + "#_PhaseCosPhi2 [*1000]");
                    if (s != null)
                    {
                        cfac.DeleteSPFromNet(s);
                        spbag.RemoveSharedProperty(s);
                    }
                    s = spbag.GetSharedPropertyByInternalName(candidate.GetName() + "#_PhaseCosPhi3 [*1000]");
                    if (s != null)
                    {
                        cfac.DeleteSPFromNet(s);
                        spbag.RemoveSharedProperty(s);
                    }
                    // Each quantity group starts with a 3PhaseSystem total, followed by its L1, L2
                    // and L3 points. Apparent power follows that pattern, as do active power and
                    // reactive power below.
                    s = spbag.GetSharedPropertyByInternalName(candidate.GetName() + "#_3PhaseSystemApparentPower [VA]");
                    if (s != null)
                    {
                        cfac.DeleteSPFromNet(s);
                        spbag.RemoveSharedProperty(s);
                    }
                    s = spbag.GetSharedPropertyByInternalName(candidate.GetName() + "#_ApparentPower L1 [VA]");
                    if (s != null)
                    {
                        cfac.DeleteSPFromNet(s);
                        spbag.RemoveSharedProperty(s);
                    }
                    s = spbag.GetSharedPropertyByInternalName(candidate.GetName() + "#_ApparentPower L2 [VA]");
                    if (s != null)
                    {
                        cfac.DeleteSPFromNet(s);
                        spbag.RemoveSharedProperty(s);
                    }
                    s = spbag.GetSharedPropertyByInternalName(candidate.GetName() + "#_ApparentPower L3 [VA]");
                    if (s != null)
                    {
                        cfac.DeleteSPFromNet(s);
                        spbag.RemoveSharedProperty(s);
                    }
                    // Each point here is deleted regardless of whether the others in its group
                    // were found. If the L1 point is absent, the L2 and L3 points are still looked
                    // up and deleted.
                    s = spbag.GetSharedPropertyByInternalName(candidate.GetName() + "#_3PhaseSystemActivePower [W]");
                    if (s != null)
                    {
                        cfac.DeleteSPFromNet(s);
                        spbag.RemoveSharedProperty(s);
                    }
                    s = spbag.GetSharedPropertyByInternalName(candidate.GetName() + "#_ActivePower L1 [W]");
                    if (s != null)
                    {
                        cfac.DeleteSPFromNet(s);
                        spbag.RemoveSharedProperty(s);
                    }
                    s = spbag.GetSharedPropertyByInternalName(candidate.GetName() + "#_ActivePower L2 [W]");
                    if (s != null)
                    {
                        cfac.DeleteSPFromNet(s);
                        spbag.RemoveSharedProperty(s);
                    }
                    s = spbag.GetSharedPropertyByInternalName(candidate.GetName() + "#_ActivePower L3 [W]");
                    if (s != null)
                    {
                        cfac.DeleteSPFromNet(s);
                        spbag.RemoveSharedProperty(s);
                    }
                    // Reactive power uses [VAr] with a capital A. The pulse-input reactive points
                    // further down use [Var] and [Varh*100] instead, and each spelling has to
                    // match its own creation call letter for letter.
                    s = spbag.GetSharedPropertyByInternalName(candidate.GetName() + "#_3PhaseSystemReactivePower [VAr]");
                    if (s != null)
                    {
                        cfac.DeleteSPFromNet(s);
                        spbag.RemoveSharedProperty(s);
                    }
                    s = spbag.GetSharedPropertyByInternalName(candidate.GetName() + "#_ReactivePower L1 [VAr]");
                    if (s != null)
                    {
                        cfac.DeleteSPFromNet(s);
                        spbag.RemoveSharedProperty(s);
                    }
                    s = spbag.GetSharedPropertyByInternalName(candidate.GetName() + "#_ReactivePower L2 [VAr]");
                    if (s != null)
                    {
                        cfac.DeleteSPFromNet(s);
                        spbag.RemoveSharedProperty(s);
                    }
                    s = spbag.GetSharedPropertyByInternalName(candidate.GetName() + "#_ReactivePower L3 [VAr]");
                    if (s != null)
                    {
                        cfac.DeleteSPFromNet(s);
                        spbag.RemoveSharedProperty(s);
                    }
                    // These two energy totals have no per-phase companions at this position. The
                    // per-phase active and reactive energies appear further down, after the 15AVER
                    // system powers.
                    s = spbag.GetSharedPropertyByInternalName(candidate.GetName() + "#_3PhaseSystemActiveEnergy [Wh*100]");
                    if (s != null)
                    {
                        cfac.DeleteSPFromNet(s);
                        spbag.RemoveSharedProperty(s);
                    }
                    s = spbag.GetSharedPropertyByInternalName(candidate.GetName() + "#_3PhaseSystemReactiveEnergy [VArh*100]");
                    if (s != null)
                    {
                        cfac.DeleteSPFromNet(s);
                        spbag.RemoveSharedProperty(s);
                    }
                    // Frequency is a single point per channel, in [mHz], with no phase variants.
                    s = spbag.GetSharedPropertyByInternalName(candidate.GetName() + "#_Frequency [mHz]");
                    if (s != null)
                    {
                        cfac.DeleteSPFromNet(s);
                        spbag.RemoveSharedProperty(s);
                    }
                    // These are the per-phase maximum line currents. The 3PhaseSystem maximum
                    // powers that follow have no per-phase entries next to them; the per-phase
                    // maxima appear later under names containing 15AVER.
                    s = spbag.GetSharedPropertyByInternalName(candidate.GetName() + "#_MaxLineCurrent L1 [mA]");
                    if (s != null)
                    {
                        cfac.DeleteSPFromNet(s);
                        spbag.RemoveSharedProperty(s);
                    }
                    s = spbag.GetSharedPropertyByInternalName(candidate.GetName() + "#_MaxLineCurrent L2 [mA]");
                    if (s != null)
                    {
                        cfac.DeleteSPFromNet(s);
                        spbag.RemoveSharedProperty(s);
                    }
                    s = spbag.GetSharedPropertyByInternalName(candidate.GetName() + "#_MaxLineCurrent L3 [mA]");
                    if (s != null)
                    {
                        cfac.DeleteSPFromNet(s);
                        spbag.RemoveSharedProperty(s);
                    }
                    s = spbag.GetSharedPropertyByInternalName(candidate.GetName() + "#_3PhaseSystemMaxActivePower [W]");
                    if (s != null)
                    {
                        cfac.DeleteSPFromNet(s);
                        spbag.RemoveSharedProperty(s);
                    }
                    s = spbag.GetSharedPropertyByInternalName(candidate.GetName() + "#_3PhaseSystemMaxApparentPower [VA]");
                    if (s != null)
                    {
                        cfac.DeleteSPFromNet(s);
                        spbag.RemoveSharedProperty(s);
                    }
                    // Names that contain 15AVER are separate points from the plain power points
                    // above. For example, "3PhaseSystemActivePower [W]" and
                    // "3PhaseSystemActivePower15AVER [W]" are two distinct keys, and each must be
                    // deleted on its own.
                    s = spbag.GetSharedPropertyByInternalName(candidate.GetName() + "#_3PhaseSystemActivePower15AVER [W]");
                    if (s != null)
                    {
                        cfac.DeleteSPFromNet(s);
                        spbag.RemoveSharedProperty(s);
                    }
                    s = spbag.GetSharedPropertyByInternalName(candidate.GetName() + "#_3PhaseSystemApparentPower15AVER [VA]");
                    if (s != null)
                    {
                        cfac.DeleteSPFromNet(s);
                        spbag.RemoveSharedProperty(s);
                    }
                    // These are the per-phase active energies, followed by the per-phase reactive
                    // energies. Their system totals were deleted earlier in the list, next to each
                    // other.
                    s = spbag.GetSharedPropertyByInternalName(candidate.GetName() + "#_ActiveEnergy L1 [Wh*100]");
                    if (s != null)
                    {
                        cfac.DeleteSPFromNet(s);
                        spbag.RemoveSharedProperty(s);
                    }
                    s = spbag.GetSharedPropertyByInternalName(candidate.GetName() + "#_ActiveEnergy L2 [Wh*100]");
                    if (s != null)
                    {
                        cfac.DeleteSPFromNet(s);
                        spbag.RemoveSharedProperty(s);
                    }
                    s = spbag.GetSharedPropertyByInternalName(candidate.GetName() + "#_ActiveEnergy L3 [Wh*100]");
                    if (s != null)
                    {
                        cfac.DeleteSPFromNet(s);
                        spbag.RemoveSharedProperty(s);
                    }
                    s = spbag.GetSharedPropertyByInternalName(candidate.GetName() + "#_ReactiveEnergy L1 [VArh*100]");
                    if (s != null)
                    {
                        cfac.DeleteSPFromNet(s);
                        spbag.RemoveSharedProperty(s);
                    }
                    s = spbag.GetSharedPropertyByInternalName(candidate.GetName() + "#_ReactiveEnergy L2 [VArh*100]");
                    if (s != null)
                    {
                        cfac.DeleteSPFromNet(s);
                        spbag.RemoveSharedProperty(s);
                    }
                    s = spbag.GetSharedPropertyByInternalName(candidate.GetName() + "#_ReactiveEnergy L3 [VArh*100]");
                    if (s != null)
                    {
                        cfac.DeleteSPFromNet(s);
                        spbag.RemoveSharedProperty(s);
                    }
                    // This is the system total for the 15AVER active-power maxima. It sits before
                    // the ThdF points, while its per-phase points come after them, so this group
                    // is not contiguous in any of the four lists.
                    s = spbag.GetSharedPropertyByInternalName(candidate.GetName() + "#_3PhaseSystemMaxActivePower15AVER [W]");
                    if (s != null)
                    {
                        cfac.DeleteSPFromNet(s);
                        spbag.RemoveSharedProperty(s);
                    }
                    // The ThdF points use the label [*100] rather than the [*1000] used by power
                    // factor and cos phi. The scale label is again only text within the key.
                    s = spbag.GetSharedPropertyByInternalName(candidate.GetName() + "#_VoltageThdF L1 [*100]");
                    if (s != null)
                    {
                        cfac.DeleteSPFromNet(s);
                        spbag.RemoveSharedProperty(s);
                    }
                    s = spbag.GetSharedPropertyByInternalName(candidate.GetName() + "#_VoltageThdF L2 [*100]");
                    if (s != null)
                    {
                        cfac.DeleteSPFromNet(s);
                        spbag.RemoveSharedProperty(s);
                    }
                    s = spbag.GetSharedPropertyByInternalName(candidate.GetName() + "#_VoltageThdF L3 [*100]");
                    if (s != null)
                    {
                        cfac.DeleteSPFromNet(s);
                        spbag.RemoveSharedProperty(s);
                    }
                    s = spbag.GetSharedPropertyByInternalName(candidate.GetName() + "#_CurrentThdF L1 [*100]");
                    if (s != null)
                    {
                        cfac.DeleteSPFromNet(s);
                        spbag.RemoveSharedProperty(s);
                    }
                    s = spbag.GetSharedPropertyByInternalName(candidate.GetName() + "#_CurrentThdF L2 [*100]");
                    if (s != null)
                    {
                        cfac.DeleteSPFromNet(s);
                        spbag.RemoveSharedProperty(s);
                    }
                    s = spbag.GetSharedPropertyByInternalName(candidate.GetName() + "#_CurrentThdF L3 [*100]");
                    if (s != null)
                    {
                        cfac.DeleteSPFromNet(s);
                        spbag.RemoveSharedProperty(s);
                    }
                    // These are the per-phase 15AVER active-power maxima. Their system total was
                    // deleted a few blocks earlier, before the voltage ThdF points.
                    s = spbag.GetSharedPropertyByInternalName(candidate.GetName() + "#_MaxActivePower15AVER L1 [W]");
                    if (s != null)
                    {
                        cfac.DeleteSPFromNet(s);
                        spbag.RemoveSharedProperty(s);
                    }
                    s = spbag.GetSharedPropertyByInternalName(candidate.GetName() + "#_MaxActivePower15AVER L2 [W]");
                    if (s != null)
                    {
                        cfac.DeleteSPFromNet(s);
                        spbag.RemoveSharedProperty(s);
                    }
                    s = spbag.GetSharedPropertyByInternalName(candidate.GetName() + "#_MaxActivePower15AVER L3 [W]");
                    if (s != null)
                    {
                        cfac.DeleteSPFromNet(s);
                        spbag.RemoveSharedProperty(s);
                    }                    
                    // Unlike the active-power maxima, the apparent-power 15AVER maxima have their
                    // system total directly before their per-phase points.
                    s = spbag.GetSharedPropertyByInternalName(candidate.GetName() + "#_3PhaseSystemMaxApparentPower15AVER [VA]");
                    if (s != null)
                    {
                        cfac.DeleteSPFromNet(s);
                        spbag.RemoveSharedProperty(s);
                    }
                    s = spbag.GetSharedPropertyByInternalName(candidate.GetName() + "#_MaxApparentPower15AVER L1 [VA]");
                    if (s != null)
                    {
                        cfac.DeleteSPFromNet(s);
                        spbag.RemoveSharedProperty(s);
                    }
                    s = spbag.GetSharedPropertyByInternalName(candidate.GetName() + "#_MaxApparentPower15AVER L2 [VA]");
                    if (s != null)
                    {
                        cfac.DeleteSPFromNet(s);
                        spbag.RemoveSharedProperty(s);
                    }
                    s = spbag.GetSharedPropertyByInternalName(candidate.GetName() + "#_MaxApparentPower15AVER L3 [VA]");
                    if (s != null)
                    {
                        cfac.DeleteSPFromNet(s);
                        spbag.RemoveSharedProperty(s);
                    }
                    // In the pulse-input points, the Ch1 names are the active ones and the Ch2
                    // names the reactive ones. Both reactive names use "Var" rather than "VAr",
                    // matching the creation calls.
                    s = spbag.GetSharedPropertyByInternalName(candidate.GetName() + "#_AVERActivePowerFromPulseInputCh1 [W]");
                    if (s != null)
                    {
                        cfac.DeleteSPFromNet(s);
                        spbag.RemoveSharedProperty(s);
                    }
                    s = spbag.GetSharedPropertyByInternalName(candidate.GetName() + "#_AVERReactivePowerFromPulseInputCh2 [Var]");
                    if (s != null)
                    {
                        cfac.DeleteSPFromNet(s);
                        spbag.RemoveSharedProperty(s);
                    }
                    s = spbag.GetSharedPropertyByInternalName(candidate.GetName() + "#_ActiveEnergyFromPulseInputCh1 [Wh*100]");
                    if (s != null)
                    {
                        cfac.DeleteSPFromNet(s);
                        spbag.RemoveSharedProperty(s);
                    }
                    s = spbag.GetSharedPropertyByInternalName(candidate.GetName() + "#_ReactiveEnergyFromPulseInputCh2 [Varh*100]");
                    if (s != null)
                    {
                        cfac.DeleteSPFromNet(s);
                        spbag.RemoveSharedProperty(s);
                    }
                    // This is a single timer-threshold point in [mA], with no phase variants.
                    s = spbag.GetSharedPropertyByInternalName(candidate.GetName() + "#_CurrentThForTimer2Activation [mA]");
                    if (s != null)
                    {
                        cfac.DeleteSPFromNet(s);
                        spbag.RemoveSharedProperty(s);
                    }
                    // Apparent energy follows the total-plus-three-phases pattern, with the unit
                    // label [VAh*100].
                    s = spbag.GetSharedPropertyByInternalName(candidate.GetName() + "#_3PhaseSystemApparentEnergy [VAh*100]");
                    if (s != null)
                    {
                        cfac.DeleteSPFromNet(s);
                        spbag.RemoveSharedProperty(s);
                    }
                    s = spbag.GetSharedPropertyByInternalName(candidate.GetName() + "#_ApparentEnergy L1 [VAh*100]");
                    if (s != null)
                    {
                        cfac.DeleteSPFromNet(s);
                        spbag.RemoveSharedProperty(s);
                    }
                    s = spbag.GetSharedPropertyByInternalName(candidate.GetName() + "#_ApparentEnergy L2 [VAh*100]");
                    if (s != null)
                    {
                        cfac.DeleteSPFromNet(s);
                        spbag.RemoveSharedProperty(s);
                    }
                    s = spbag.GetSharedPropertyByInternalName(candidate.GetName() + "#_ApparentEnergy L3 [VAh*100]");
                    if (s != null)
                    {
                        cfac.DeleteSPFromNet(s);
                        spbag.RemoveSharedProperty(s);
                    }
                    // Generated energies repeat the active, reactive and apparent pattern of a
                    // total plus three phases. That makes twelve points across this block and the
                    // eleven that follow it.
                    s = spbag.GetSharedPropertyByInternalName(candidate.GetName() + "#_3PhaseSystemGeneratedActiveEnergy [Wh*100]");
                    if (s != null)
                    {
                        cfac.DeleteSPFromNet(s);
                        spbag.RemoveSharedProperty(s);
                    }
                    s = spbag.GetSharedPropertyByInternalName(candidate.GetName() + "#_GeneratedActiveEnergy L1 [Wh*100]");
                    if (s != null)
                    {
                        cfac.DeleteSPFromNet(s);
                        spbag.RemoveSharedProperty(s);
                    }
                    s = spbag.GetSharedPropertyByInternalName(candidate.GetName() + "#_GeneratedActiveEnergy L2 [Wh*100]");
                    if (s != null)
                    {
                        cfac.DeleteSPFromNet(s);
                        spbag.RemoveSharedProperty(s);
                    }
                    s = spbag.GetSharedPropertyByInternalName(candidate.GetName() + "#_GeneratedActiveEnergy L3 [Wh*100]");
                    if (s != null)
                    {
                        cfac.DeleteSPFromNet(s);
                        spbag.RemoveSharedProperty(s);
                    }
                    s = spbag.GetSharedPropertyByInternalName(candidate.GetName() + "#_3PhaseSystemGeneratedReactiveEnergy [VArh*100]");
                    if (s != null)
                    {
                        cfac.DeleteSPFromNet(s);
                        spbag.RemoveSharedProperty(s);
                    }
                    s = spbag.GetSharedPropertyByInternalName(candidate.GetName() + "#_GeneratedReactiveEnergy L1 [VArh*100]");
                    if (s != null)
                    {
                        cfac.DeleteSPFromNet(s);
                        spbag.RemoveSharedProperty(s);
                    }
                    s = spbag.GetSharedPropertyByInternalName(candidate.GetName() + "#_GeneratedReactiveEnergy L2 [VArh*100]");
                    if (s != null)
                    {
                        cfac.DeleteSPFromNet(s);
                        spbag.RemoveSharedProperty(s);
                    }
                    s = spbag.GetSharedPropertyByInternalName(candidate.GetName() + "#_GeneratedReactiveEnergy L3 [VArh*100]");
                    if (s != null)
                    {
                        cfac.DeleteSPFromNet(s);
                        spbag.RemoveSharedProperty(s);
                    }
                    s = spbag.GetSharedPropertyByInternalName(candidate.GetName() + "#_3PhaseSystemGeneratedApparentEnergy [VAh*100]");
                    if (s != null)
                    {
                        cfac.DeleteSPFromNet(s);
                        spbag.RemoveSharedProperty(s);
                    }
                    s = spbag.GetSharedPropertyByInternalName(candidate.GetName() + "#_GeneratedApparentEnergy L1 [VAh*100]");
                    if (s != null)
                    {
                        cfac.DeleteSPFromNet(s);
                        spbag.RemoveSharedProperty(s);
                    }
                    s = spbag.GetSharedPropertyByInternalName(candidate.GetName() + "#_GeneratedApparentEnergy L2 [VAh*100]");
                    if (s != null)
                    {
                        cfac.DeleteSPFromNet(s);
                        spbag.RemoveSharedProperty(s);
                    }
                    s = spbag.GetSharedPropertyByInternalName(candidate.GetName() + "#_GeneratedApparentEnergy L3 [VAh*100]");
                    if (s != null)
                    {
                        cfac.DeleteSPFromNet(s);
                        spbag.RemoveSharedProperty(s);
                    }
                    // The transformer ratio names end in a tag in parentheses and carry no unit in
                    // brackets. The parentheses are ordinary characters in the key.
                    s = spbag.GetSharedPropertyByInternalName(candidate.GetName() + "#_CurrentTransformRatio (CT)");
                    if (s != null)
                    {
                        cfac.DeleteSPFromNet(s);
                        spbag.RemoveSharedProperty(s);
                    }
                    s = spbag.GetSharedPropertyByInternalName(candidate.GetName() + "#_VoltageTransformRatio (VT)");
                    if (s != null)
                    {
                        cfac.DeleteSPFromNet(s);
                        spbag.RemoveSharedProperty(s);
                    }

                    // PulseEnergyWeight has no unit suffix. It is the last entry in each of the
                    // four suffix lists, so it is a natural place to check that a list was copied
                    // in full.
                    s = spbag.GetSharedPropertyByInternalName(candidate.GetName() + "#_PulseEnergyWeight");
                    if (s != null)
                    {
                        cfac.DeleteSPFromNet(s);
                        spbag.RemoveSharedProperty(s);
                    }
                }
            }

            // Runs after the removals, so renamed points cannot collide with the points of removed channels.
            CompareListsAndUpdateEqualSharedProperties(newList, oldList, newCandidates, removeCandidates, spbag);

            // Runs over the candidates that appear only in newList. Each one gets its whole point
            // set created and is then added to oldList, so a later call can match it as an
            // existing channel.
            foreach (var candidate in newCandidates)
            {
                // The voltage point is created first, and it alone takes its sending and receiving
                // types from the candidate; every other point gets a fixed type. The result of
                // this call decides whether anything else is created for the candidate.
                SharedProperty sp = spbag.AddSharedProperty(delcompid, candidate.GetName() + "#_3PhaseSystemVoltage [V]", candidate.GetTypeSending(), candidate.GetTypeReceiving(), null, null, false, false);

 
                // If the bag returns null for the voltage point, no other point is created for
                // this candidate and it is not added to oldList. The bag and oldList then both
                // stay without it.
                if (sp != null)
                {
                    // The stored SPID is what CompareListsAndUpdateEqualSharedProperties uses to
                    // rename or swap the voltage point. It therefore has to be set before the
                    // candidate joins oldList.
                    candidate.SetSPID(sp.SPID);



                    // ChannelInfo is sent as a string and has a null receiving type. Apart from
                    // the voltage point, it is the only point here whose type is not an
                    // M2MSPTypeSending constant.
                    spbag.AddSharedProperty(delcompid, candidate.GetName() + "#_ChannelInfo", typeof(string), null, null, null, false, false);
                  
                    // From here on, the points take the M2MSPTypeSending constants in order, from
                    // CHANNEL_2 up to CHANNEL_85, one per suffix. The return values of these calls
                    // are not kept, so these points are reached later only through their names.
                    spbag.AddSharedProperty(delcompid, candidate.GetName() + "#_PhaseVoltage L1N [V]", M2MSPTypeSending.CHANNEL_2_PHASE_VOLTAGE_L1_N, null, null, null, false, false);
                  
                    spbag.AddSharedProperty(delcompid, candidate.GetName() + "#_PhaseVoltage L2N [V]", M2MSPTypeSending.CHANNEL_3_PHASE_VOLTAGE_L2_N, null, null, null, false, false);
                   
                    spbag.AddSharedProperty(delcompid, candidate.GetName() + "#_PhaseVoltage L3N [V]", M2MSPTypeSending.CHANNEL_4_PHASE_VOLTAGE_L3_N, null, null, null, false, false);
              
                    spbag.AddSharedProperty(delcompid, candidate.GetName() + "#_LineVoltage L1L2 [V]", M2MSPTypeSending.CHANNEL_5_LINE_VOLTAGE_L1_L2, null, null, null, false, false);
                   
                    spbag.AddSharedProperty(delcompid, candidate.GetName() + "#_LineVoltage L2L3 [V]", M2MSPTypeSending.CHANNEL_6_LINE_VOLTAGE_L2_L3, null, null, null, false, false);
                    
                    spbag.AddSharedProperty(delcompid, candidate.GetName() + "#_LineVoltage L3L1 [V]", M2MSPTypeSending.CHANNEL_7_LINE_VOLTAGE_L3_L1, null, null, null, false, false);
                   
                    // Adding a point here also requires the same suffix in the deletion blocks and
                    // in both name lists of the rename code. A point missing from those lists
                    // would keep its old name when the channel is renamed and would stay in the
                    // bag when the channel is removed.
                    spbag.AddSharedProperty(delcompid, candidate.GetName() + "#_3PhaseSystemCurrent [mA]", M2MSPTypeSending.CHANNEL_8_3PHASE_SYSTEM_CURRENT, null, null, null, false, false);
                   
                    spbag.AddSharedProperty(delcompid, candidate.GetName() + "#_LineCurrent L1 [mA]", M2MSPTypeSending.CHANNEL_9_LINE_CURRENT_L1, null, null, null, false, false);
                   
                    spbag.AddSharedProperty(delcompid, candidate.GetName() + "#_LineCurrent L2 [mA]", M2MSPTypeSending.CHANNEL_10_LINE_CURRENT_L2, null, null, null, false, false);
                    
                    spbag.AddSharedProperty(delcompid, candidate.GetName() + "#_LineCurrent L3 [mA]", M2MSPTypeSending.CHANNEL_11_LINE_CURRENT_L3, null, null, null, false, false);
 
                    // Each constant is paired with its suffix by hand on its own line. A wrong
                    // pairing would still compile, since every argument has the same enum type, so
                    // a suffix and its constant should be checked together when edited.
                    spbag.AddSharedProperty(delcompid, candidate.GetName() + "#_3PhaseSystemPowerFactor [*1000]", M2MSPTypeSending.CHANNEL_12_3PHASE_SYSTEM_POWER_FACTOR, null, null, null, false, false);
                   
                    spbag.AddSharedProperty(delcompid, candidate.GetName() + "#_PowerFactor L1 [*1000]", M2MSPTypeSending.CHANNEL_13_POWER_FACTOR_L1, null, null, null, false, false);
                   
                    spbag.AddSharedProperty(delcompid, candidate.GetName() + "#_PowerFactor L2 [*1000]", M2MSPTypeSending.CHANNEL_14_POWER_FACTOR_L2, null, null, null, false, false);
                   
                    spbag.AddSharedProperty(delcompid, candidate.GetName() + "#_PowerFactor L3 [*1000]", M2MSPTypeSending.CHANNEL_15_POWER_FACTOR_L3, null, null, null, false, false);
                  
                    spbag.AddSharedProperty(delcompid, candidate.GetName() + "#_3PhaseSystemCosPhi [*1000]", M2MSPTypeSending.CHANNEL_16_3PHASE_SYSTEM_COS_PHI, null, null, null, false, false);
                   
                    spbag.AddSharedProperty(delcompid, candidate.GetName() + "#_PhaseCosPhi1 [*1000]", M2MSPTypeSending.CHANNEL_17_PHASE_COS_PHI1, null, null, null, false, false);
                    
                    spbag.AddSharedProperty(delcompid, candidate.GetName() + "#_PhaseCosPhi2 [*1000]", M2MSPTypeSending.CHANNEL_18_PHASE_COS_PHI2, null, null, null, false, false);
                    
                    spbag.AddSharedProperty(delcompid, candidate.GetName() + "#_PhaseCosPhi3 [*1000]", M2MSPTypeSending.CHANNEL_19_PHASE_COS_PHI3, null, null, null, false, false);
             
                    // The constant numbers run one above the point's position in this sequence of
                    // fixed-type points. Apparent power for the system is CHANNEL_20, for example,
                    // and its three phases are CHANNEL_21 to CHANNEL_23.
                    spbag.AddSharedProperty(delcompid, candidate.GetName() + "#_3PhaseSystemApparentPower [VA]", M2MSPTypeSending.CHANNEL_20_3PHASE_SYSTEM_APPARENT_POWER, null, null, null, false, false);
                   
                    spbag.AddSharedProperty(delcompid, candidate.GetName() + "#_ApparentPower L1 [VA]", M2MSPTypeSending.CHANNEL_21_APPARENT_POWER_L1, null, null, null, false, false);
                   
                    spbag.AddSharedProperty(delcompid, candidate.GetName() + "#_ApparentPower L2 [VA]", M2MSPTypeSending.CHANNEL_22_APPARENT_POWER_L2, null, null, null, false, false);
                   
                    spbag.AddSharedProperty(delcompid, candidate.GetName() + "#_ApparentPower L3 [VA]", M2MSPTypeSending.CHANNEL_23_APPARENT_POWER_L3, null, null, null, false, false);
                   
                    spbag.AddSharedProperty(delcompid, candidate.GetName() + "#_3PhaseSystemActivePower [W]",  M2MSPTypeSending.CHANNEL_24_3PHASE_SYSTEM_ACTIVE_POWER, null,  null, null, false, false);
                    
                    spbag.AddSharedProperty(delcompid, candidate.GetName() + "#_ActivePower L1 [W]", M2MSPTypeSending.CHANNEL_25_ACTIVE_POWER_L1, null, null, null, false, false);
                    
                    spbag.AddSharedProperty(delcompid, candidate.GetName() + "#_ActivePower L2 [W]", M2MSPTypeSending.CHANNEL_26_ACTIVE_POWER_L2, null, null, null, false, false);
                   
                    spbag.AddSharedProperty(delcompid, candidate.GetName() + "#_ActivePower L3 [W]", M2MSPTypeSending.CHANNEL_27_ACTIVE_POWER_L3, null, null, null, false, false);
                   
                    spbag.AddSharedProperty(delcompid, candidate.GetName() + "#_3PhaseSystemReactivePower [VAr]", M2MSPTypeSending.CHANNEL_28_3PHASE_SYSTEM_REACTIVE_POWER, null, null, null, false, false);
                   
                    spbag.AddSharedProperty(delcompid, candidate.GetName() + "#_ReactivePower L1 [VAr]", M2MSPTypeSending.CHANNEL_29_REACTIVE_POWER_L1, null, null, null, false, false);
                   
                    spbag.AddSharedProperty(delcompid, candidate.GetName() + "#_ReactivePower L2 [VAr]", M2MSPTypeSending.CHANNEL_30_REACTIVE_POWER_L2, null, null, null, false, false);
                    
                    spbag.AddSharedProperty(delcompid, candidate.GetName() + "#_ReactivePower L3 [VAr]", M2MSPTypeSending.CHANNEL_31_REACTIVE_POWER_L3, null, null, null, false, false);
                   
                    spbag.AddSharedProperty(delcompid, candidate.GetName() + "#_3PhaseSystemActiveEnergy [Wh*100]", M2MSPTypeSending.CHANNEL_32_3PHASE_SYSTEM_ACTIVE_ENERGY, null, null, null, false, false);
                   
                    spbag.AddSharedProperty(delcompid, candidate.GetName() + "#_3PhaseSystemReactiveEnergy [VArh*100]", M2MSPTypeSending.CHANNEL_33_3PHASE_SYSTEM_REACTIVE_ENERGY, null, null, null, false, false);
                   
                    // Frequency takes CHANNEL_34, between the system energy totals at CHANNEL_32
                    // and CHANNEL_33 and the maximum line currents from CHANNEL_35.
                    spbag.AddSharedProperty(delcompid, candidate.GetName() + "#_Frequency [mHz]", M2MSPTypeSending.CHANNEL_34_FREQUENCY, null, null, null, false, false);
                   
                    spbag.AddSharedProperty(delcompid, candidate.GetName() + "#_MaxLineCurrent L1 [mA]", M2MSPTypeSending.CHANNEL_35_MAX_LINE_CURRENT_L1, null, null, null, false, false);
                  
                    spbag.AddSharedProperty(delcompid, candidate.GetName() + "#_MaxLineCurrent L2 [mA]", M2MSPTypeSending.CHANNEL_36_MAX_LINE_CURRENT_L2, null, null, null, false, false);
                   
                    spbag.AddSharedProperty(delcompid, candidate.GetName() + "#_MaxLineCurrent L3 [mA]", M2MSPTypeSending.CHANNEL_37_MAX_LINE_CURRENT_L3, null, null, null, false, false);
                   
                    spbag.AddSharedProperty(delcompid, candidate.GetName() + "#_3PhaseSystemMaxActivePower [W]", M2MSPTypeSending.CHANNEL_38_3PHASE_SYSTEM_MAX_ACTIVE_POWER, null, null, null, false, false);
                   
                    spbag.AddSharedProperty(delcompid, candidate.GetName() + "#_3PhaseSystemMaxApparentPower [VA]", M2MSPTypeSending.CHANNEL_39_3PHASE_SYSTEM_MAX_APPARENT_POWER, null, null, null, false, false);
                   
                    // The constant for the system apparent power 15AVER point is spelled APPRENT.
                    // The enum member's name has to be used as it stands, while the suffix string
                    // keeps its own spelling, "ApparentPower15AVER".
                    spbag.AddSharedProperty(delcompid, candidate.GetName() + "#_3PhaseSystemActivePower15AVER [W]", M2MSPTypeSending.CHANNEL_40_3PHASE_SYSTEM_ACTIVE_POWER_15_AVER, null, null, null, false, false);
                   
                    spbag.AddSharedProperty(delcompid, candidate.GetName() + "#_3PhaseSystemApparentPower15AVER [VA]", M2MSPTypeSending.CHANNEL_41_3PHASE_SYSTEM_APPRENT_POWER_15_AVER, null, null, null, false, false);
                   
                    spbag.AddSharedProperty(delcompid, candidate.GetName() + "#_ActiveEnergy L1 [Wh*100]", M2MSPTypeSending.CHANNEL_42_ACTIVE_ENERGY_L1, null, null, null, false, false);
                   
                    spbag.AddSharedProperty(delcompid, candidate.GetName() + "#_ActiveEnergy L2 [Wh*100]", M2MSPTypeSending.CHANNEL_43_ACTIVE_ENERGY_L2, null, null, null, false, false);
                   
                    spbag.AddSharedProperty(delcompid, candidate.GetName() + "#_ActiveEnergy L3 [Wh*100]", M2MSPTypeSending.CHANNEL_44_ACTIVE_ENERGY_L3, null, null, null, false, false);
                   
                    spbag.AddSharedProperty(delcompid, candidate.GetName() + "#_ReactiveEnergy L1 [VArh*100]", M2MSPTypeSending.CHANNEL_45_REACTIVE_ENERGY_L1, null, null, null, false, false);
                   
                    spbag.AddSharedProperty(delcompid, candidate.GetName() + "#_ReactiveEnergy L2 [VArh*100]", M2MSPTypeSending.CHANNEL_46_REACTIVE_ENERGY_L2, null, null, null, false, false);
                   
                    spbag.AddSharedProperty(delcompid, candidate.GetName() + "#_ReactiveEnergy L3 [VArh*100]", M2MSPTypeSending.CHANNEL_47_REACTIVE_ENERGY_L3, null, null, null, false, false);
                   
                    spbag.AddSharedProperty(delcompid, candidate.GetName() + "#_3PhaseSystemMaxActivePower15AVER [W]", M2MSPTypeSending.CHANNEL_48_3PHASE_SYSTEM_MAX_ACTIVE_POWER_15_AVER, null, null, null, false, false);
                   
                    spbag.AddSharedProperty(delcompid, candidate.GetName() + "#_VoltageThdF L1 [*100]", M2MSPTypeSending.CHANNEL_49_VOLTAGE_THDF_L1, null, null, null, false, false);
                   
                    spbag.AddSharedProperty(delcompid, candidate.GetName() + "#_VoltageThdF L2 [*100]", M2MSPTypeSending.CHANNEL_50_VOLTAGE_THDF_L2, null, null, null, false, false);
                   
                    spbag.AddSharedProperty(delcompid, candidate.GetName() + "#_VoltageThdF L3 [*100]", M2MSPTypeSending.CHANNEL_51_VOLTAGE_THDF_L3, null, null, null, false, false);
                   
                    spbag.AddSharedProperty(delcompid, candidate.GetName() + "#_CurrentThdF L1 [*100]", M2MSPTypeSending.CHANNEL_52_CURRENT_THDF_L1, null, null, null, false, false);
                  
                    spbag.AddSharedProperty(delcompid, candidate.GetName() + "#_CurrentThdF L2 [*100]", M2MSPTypeSending.CHANNEL_53_CURRENT_THDF_L2, null, null, null, false, false);
                  
                    spbag.AddSharedProperty(delcompid, candidate.GetName() + "#_CurrentThdF L3 [*100]", M2MSPTypeSending.CHANNEL_54_CURRENT_THDF_L3, null, null, null, false, false);
                  
                    spbag.AddSharedProperty(delcompid, candidate.GetName() + "#_MaxActivePower15AVER L1 [W]", M2MSPTypeSending.CHANNEL_55_MAX_ACTIVE_POWER_15_AVER_L1, null, null, null, false, false);
                  
                    spbag.AddSharedProperty(delcompid, candidate.GetName() + "#_MaxActivePower15AVER L2 [W]", M2MSPTypeSending.CHANNEL_56_MAX_ACTIVE_POWER_15_AVER_L2, null, null, null, false, false);
                  
                    spbag.AddSharedProperty(delcompid, candidate.GetName() + "#_MaxActivePower15AVER L3 [W]", M2MSPTypeSending.CHANNEL_57_MAX_ACTIVE_POWER_15_AVER_L3, null, null, null, false, false);
                   
                    spbag.AddSharedProperty(delcompid, candidate.GetName() + "#_3PhaseSystemMaxApparentPower15AVER [VA]", M2MSPTypeSending.CHANNEL_58_3PHASE_SYSTEM_MAX_APPARENT_POWER_15AVER, null, null, null, false, false);
                  
                    spbag.AddSharedProperty(delcompid, candidate.GetName() + "#_MaxApparentPower15AVER L1 [VA]", M2MSPTypeSending.CHANNEL_59_MAX_APPARENT_POWER_15AVER_L1, null, null, null, false, false);
                   
                    spbag.AddSharedProperty(delcompid, candidate.GetName() + "#_MaxApparentPower15AVER L2 [VA]", M2MSPTypeSending.CHANNEL_60_MAX_APPARENT_POWER_15AVER_L2, null, null, null, false, false);
                  
                    spbag.AddSharedProperty(delcompid, candidate.GetName() + "#_MaxApparentPower15AVER L3 [VA]", M2MSPTypeSending.CHANNEL_61_MAX_APPARENT_POWER_15AVER_L3, null, null, null, false, false);
                   
                    // The pulse-input points take CHANNEL_62 to CHANNEL_65. Their suffixes use
                    // "Var" and "Varh", as in the deletion blocks and in both rename lists.
                    spbag.AddSharedProperty(delcompid, candidate.GetName() + "#_AVERActivePowerFromPulseInputCh1 [W]", M2MSPTypeSending.CHANNEL_62_AVER_ACTIVE_POWER_FROM_PULSE_INPUT_CH1, null, null, null, false, false);
                    
                    spbag.AddSharedProperty(delcompid, candidate.GetName() + "#_AVERReactivePowerFromPulseInputCh2 [Var]", M2MSPTypeSending.CHANNEL_63_AVER_REACTIVE_POWER_FROM_PULSE_INPUT_CH2, null, null, null, false, false);
                   
                    spbag.AddSharedProperty(delcompid, candidate.GetName() + "#_ActiveEnergyFromPulseInputCh1 [Wh*100]", M2MSPTypeSending.CHANNEL_64_ACTIVE_ENERGY_FROM_PULSE_INPUT_CH1, null, null, null, false, false);
                   
                    spbag.AddSharedProperty(delcompid, candidate.GetName() + "#_ReactiveEnergyFromPulseInputCh2 [Varh*100]", M2MSPTypeSending.CHANNEL_65_REACTIVE_ENERGY_FROM_PULSE_INPUT_CH2, null, null, null, false, false);
                   
                    // The timer-threshold point is CHANNEL_66. The apparent energies follow as
                    // CHANNEL_67 to CHANNEL_70 and the generated energies as CHANNEL_71 to
                    // CHANNEL_82.
                    spbag.AddSharedProperty(delcompid, candidate.GetName() + "#_CurrentThForTimer2Activation [mA]", M2MSPTypeSending.CHANNEL_66_CURRENT_TH_FOR_TIMER2_ACTIVATION, null, null, null, false, false);
                   
                    spbag.AddSharedProperty(delcompid, candidate.GetName() + "#_3PhaseSystemApparentEnergy [VAh*100]", M2MSPTypeSending.CHANNEL_67_3PHASE_SYSTEM_APPARENT_ENERGY, null, null, null, false, false);
                   
                    spbag.AddSharedProperty(delcompid, candidate.GetName() + "#_ApparentEnergy L1 [VAh*100]", M2MSPTypeSending.CHANNEL_68_APPARENT_ENERGY_L1, null, null, null, false, false);
                   
                    spbag.AddSharedProperty(delcompid, candidate.GetName() + "#_ApparentEnergy L2 [VAh*100]", M2MSPTypeSending.CHANNEL_69_APPARENT_ENERGY_L2, null, null, null, false, false);
                    
                    spbag.AddSharedProperty(delcompid, candidate.GetName() + "#_ApparentEnergy L3 [VAh*100]", M2MSPTypeSending.CHANNEL_70_APPARENT_ENERGY_L3, null, null, null, false, false);
                 
                    spbag.AddSharedProperty(delcompid, candidate.GetName() + "#_3PhaseSystemGeneratedActiveEnergy [Wh*100]", M2MSPTypeSending.CHANNEL_71_3PHASE_SYSTEM_GENERATED_ACTIVE_ENERGY, null, null, null, false, false);
                  
                    spbag.AddSharedProperty(delcompid, candidate.GetName() + "#_GeneratedActiveEnergy L1 [Wh*100]", M2MSPTypeSending.CHANNEL_72_GENERATED_ACTIVE_ENERGY_L1, null, null, null, false, false);
                   
                    spbag.AddSharedProperty(delcompid, candidate.GetName() + "#_GeneratedActiveEnergy L2 [Wh*100]", M2MSPTypeSending.CHANNEL_73_GENERATED_ACTIVE_ENERGY_L2, null, null, null, false, false);
                    
                    spbag.AddSharedProperty(delcompid, candidate.GetName() + "#_GeneratedActiveEnergy L3 [Wh*100]", M2MSPTypeSending.CHANNEL_74_GENERATED_ACTIVE_ENERGY_L3, null, null, null, false, false);
                  
                    spbag.AddSharedProperty(delcompid, candidate.GetName() + "#_3PhaseSystemGeneratedReactiveEnergy [VArh*100]", M2MSPTypeSending.CHANNEL_75_3PHASE_SYSTEM_GENERATED_REACTIVE_ENERGY, null, null, null, false, false);
                    
                    spbag.AddSharedProperty(delcompid, candidate.GetName() + "#_GeneratedReactiveEnergy L1 [VArh*100]", M2MSPTypeSending.CHANNEL_76_GENERATED_REACTIVE_ENERGY_L1, null, null, null, false, false);
                   
                    spbag.AddSharedProperty(delcompid, candidate.GetName() + "#_GeneratedReactiveEnergy L2 [VArh*100]", M2MSPTypeSending.CHANNEL_77_GENERATED_REACTIVE_ENERGY_L2, null, null, null, false, false);
                  
                    spbag.AddSharedProperty(delcompid, candidate.GetName() + "#_GeneratedReactiveEnergy L3 [VArh*100]", M2MSPTypeSending.CHANNEL_78_GENERATED_REACTIVE_ENERGY_L3, null, null, null, false, false);
                  
                    spbag.AddSharedProperty(delcompid, candidate.GetName() + "#_3PhaseSystemGeneratedApparentEnergy [VAh*100]", M2MSPTypeSending.CHANNEL_79_3PHASE_SYSTEM_GENERATED_APPARENT_ENERGY, null, null, null, false, false);
                   
                    spbag.AddSharedProperty(delcompid, candidate.GetName() + "#_GeneratedApparentEnergy L1 [VAh*100]", M2MSPTypeSending.CHANNEL_80_GENERATED_APPARENT_ENERGY_L1, null, null, null, false, false);
                  
                    spbag.AddSharedProperty(delcompid, candidate.GetName() + "#_GeneratedApparentEnergy L2 [VAh*100]", M2MSPTypeSending.CHANNEL_81_GENERATED_APPARENT_ENERGY_L2, null, null, null, false, false);
                  
                    spbag.AddSharedProperty(delcompid, candidate.GetName() + "#_GeneratedApparentEnergy L3 [VAh*100]", M2MSPTypeSending.CHANNEL_82_GENERATED_APPARENT_ENERGY_L3, null, null, null, false, false);
               
                    // The two transformer-ratio points take CHANNEL_83 and CHANNEL_84. The pulse
                    // energy weight after them closes the sequence at CHANNEL_85.
                    spbag.AddSharedProperty(delcompid, candidate.GetName() + "#_CurrentTransformRatio (CT)", M2MSPTypeSending.CHANNEL_83_CURRENT_TRANSFORM_RATIO, null, null, null, false, false);
         
                    spbag.AddSharedProperty(delcompid, candidate.GetName() + "#_VoltageTransformRatio (VT)", M2MSPTypeSending.CHANNEL_84_VOLTAGE_TRANSFORM_RATIO, null, null, null, false, false);
          
                    spbag.AddSharedProperty(delcompid, candidate.GetName() + "#_PulseEnergyWeight", M2MSPTypeSending.CHANNEL_85_PULSE_ENERGY_WEIGHT, null, null, null, false, false);
                    // The candidate joins oldList only after all its AddSharedProperty calls have
                    // returned. If one of those calls throws, this line is not reached and oldList
                    // does not list a channel whose creation stopped part way.
                    oldList.AddCandidate(candidate);
                }


            }


        }

        /// <summary>
        /// Matches old candidates to new ones and brings their points' names in line with the new
        /// names. For each candidate in oldList, newList.GetCandidate looks for its counterpart. A
        /// match receives the new data through CopyFrom and, if its name changed, has every point
        /// renamed, either at once or later through SharedPropertyCandidateUtils.SwapNames when the
        /// target name is still taken. An old candidate without a match goes to RemoveCandidates,
        /// and a new candidate that oldList does not contain goes to NewCandidates; both lists
        /// belong to the caller and are appended to, never cleared.
        /// </summary>
        static private void CompareListsAndUpdateEqualSharedProperties(ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, List<ISharedPropertyCandidate> NewCandidates, List<ISharedPropertyCandidate> RemoveCandidates, ISharedPropertyBag spbag)
        {
            // Holds deferred renames, keyed by a point's current internal name, with a
            // SwapCandidate as the value. A rename is recorded here when its target name still
            // belongs to another point, and the table is applied only once every old candidate has
            // been seen.
            Hashtable ht = new Hashtable();
            // The non-generic enumerator yields object, so each item is cast. This method does not
            // add to or remove from oldList while walking it; membership changes happen in Trim.
            System.Collections.IEnumerator etor = oldList.GetSharedPropertyCandidateListEnumerator();
            while (etor.MoveNext())
            {
                ISharedPropertyCandidate cand = (ISharedPropertyCandidate)etor.Current;
                // The two names are compared only afterwards, so a candidate matched here can
                // carry a different name from the old one.
                ISharedPropertyCandidate cand2 = newList.GetCandidate(cand);
                // A null result means the channel no longer exists in the new list.
                if (cand2 != null)
                {
                    // Both names are read before CopyFrom runs, because the copy can replace the
                    // old candidate's data, including its name. The old name is still needed to
                    // find the points under their current keys.
                    string oldname = cand.GetName();
                    string newname = cand2.GetName();
                    // The old candidate object stays the one held in oldList and absorbs the new
                    // data. The SPID used for the voltage rename below is read from it after this
                    // copy.
                    cand.CopyFrom(cand2);
                    // Only a change of name touches the bag; a match with an unchanged name just
                    // has its data copied. Example: with the old name Meter1 and the new name
                    // Main, each "Meter1#_..." point is to become "Main#_...".
                    if (oldname != newname)
                    {
                        // A rename onto a name the bag already holds cannot be done directly, so
                        // it is recorded for the swap step instead. Example: channels A and B
                        // exchange names; when A is processed, B's voltage point still exists, so
                        // A's rename waits, and B's rename waits for the same reason.
                        if (spbag.ExistSharedProperty(newname + "#_3PhaseSystemVoltage [V]"))
                        {
                            // The swap entry uses the SPID stored on the candidate, which is the
                            // SPID of the channel's voltage point, rather than one found by a
                            // fresh lookup by name.
                            SwapCandidate sc = SwapCandidate.Create(cand.GetSPID(), oldname + "#_3PhaseSystemVoltage [V]", newname + "#_3PhaseSystemVoltage [V]");
                            // The Hashtable indexer adds or replaces, so a later write to the same
                            // key overwrites this entry instead of throwing as Add would. The
                            // voltage name is also in the lists built below, and the loop over
                            // them can write this key again.
                            ht[oldname + "#_3PhaseSystemVoltage [V]"] = sc;
                        }
                        else
                            spbag.ChangeSharedPropertyName(cand.GetSPID(), oldname + "#_3PhaseSystemVoltage [V]", newname + "#_3PhaseSystemVoltage [V]");

                        // The old and new names are built in the same order, entry by entry, so
                        // index i in both lists refers to the same suffix; the loop below depends
                        // on that pairing. Each list holds 86 names, with ChannelInfo first.
                        StringList oldlist = new StringList();
                        oldlist.Add(oldname + "#_ChannelInfo");
                        // The voltage name appears in this list as well, so the loop below handles
                        // it a second time, through a lookup by name rather than through the
                        // stored SPID.
                        oldlist.Add(oldname + "#_3PhaseSystemVoltage [V]");
                        oldlist.Add(oldname + "#_PhaseVoltage L1N [V]");
                        oldlist.Add(oldname + "#_PhaseVoltage L2N [V]");
                        oldlist.Add(oldname + "#_PhaseVoltage L3N [V]");
                        oldlist.Add(oldname + "#_LineVoltage L1L2 [V]");
                        oldlist.Add(oldname + "#_LineVoltage L2L3 [V]");
                        oldlist.Add(oldname + "#_LineVoltage L3L1 [V]");
                        oldlist.Add(oldname + "#_3PhaseSystemCurrent [mA]");
                        oldlist.Add(oldname + "#_LineCurrent L1 [mA]");
                        oldlist.Add(oldname + "#_LineCurrent L2 [mA]");
                        oldlist.Add(oldname + "#_LineCurrent L3 [mA]");
                        oldlist.Add(oldname + "#_3PhaseSystemPowerFactor [*1000]");
                        oldlist.Add(oldname + "#_PowerFactor L1 [*1000]");
                        oldlist.Add(oldname + "#_PowerFactor L2 [*1000]");
                        oldlist.Add(oldname + "#_PowerFactor L3 [*1000]");
                        oldlist.Add(oldname + "#_3PhaseSystemCosPhi [*1000]");
                        oldlist.Add(oldname + "#_PhaseCosPhi1 [*1000]");
                        oldlist.Add(oldname + "#_PhaseCosPhi2 [*1000]");
                        oldlist.Add(oldname + "#_PhaseCosPhi3 [*1000]");
                        oldlist.Add(oldname + "#_3PhaseSystemApparentPower [VA]");
                        oldlist.Add(oldname + "#_ApparentPower L1 [VA]");
                        oldlist.Add(oldname + "#_ApparentPower L2 [VA]");
                        oldlist.Add(oldname + "#_ApparentPower L3 [VA]");
                        oldlist.Add(oldname + "#_3PhaseSystemActivePower [W]");
                        oldlist.Add(oldname + "#_ActivePower L1 [W]");
                        oldlist.Add(oldname + "#_ActivePower L2 [W]");
                        oldlist.Add(oldname + "#_ActivePower L3 [W]");
                        oldlist.Add(oldname + "#_3PhaseSystemReactivePower [VAr]");
                        oldlist.Add(oldname + "#_ReactivePower L1 [VAr]");
                        oldlist.Add(oldname + "#_ReactivePower L2 [VAr]");
                        oldlist.Add(oldname + "#_ReactivePower L3 [VAr]");
                        oldlist.Add(oldname + "#_3PhaseSystemActiveEnergy [Wh*100]");
                        oldlist.Add(oldname + "#_3PhaseSystemReactiveEnergy [VArh*100]");
                        oldlist.Add(oldname + "#_Frequency [mHz]");
                        oldlist.Add(oldname + "#_MaxLineCurrent L1 [mA]");
                        oldlist.Add(oldname + "#_MaxLineCurrent L2 [mA]");
                        oldlist.Add(oldname + "#_MaxLineCurrent L3 [mA]");
                        oldlist.Add(oldname + "#_3PhaseSystemMaxActivePower [W]");
                        oldlist.Add(oldname + "#_3PhaseSystemMaxApparentPower [VA]");
                        oldlist.Add(oldname + "#_3PhaseSystemActivePower15AVER [W]");
                        oldlist.Add(oldname + "#_3PhaseSystemApparentPower15AVER [VA]");
                        oldlist.Add(oldname + "#_ActiveEnergy L1 [Wh*100]");
                        oldlist.Add(oldname + "#_ActiveEnergy L2 [Wh*100]");
                        oldlist.Add(oldname + "#_ActiveEnergy L3 [Wh*100]");
                        oldlist.Add(oldname + "#_ReactiveEnergy L1 [VArh*100]");
                        oldlist.Add(oldname + "#_ReactiveEnergy L2 [VArh*100]");
                        oldlist.Add(oldname + "#_ReactiveEnergy L3 [VArh*100]");
                        oldlist.Add(oldname + "#_3PhaseSystemMaxActivePower15AVER [W]");
                        oldlist.Add(oldname + "#_VoltageThdF L1 [*100]");
                        oldlist.Add(oldname + "#_VoltageThdF L2 [*100]");
                        oldlist.Add(oldname + "#_VoltageThdF L3 [*100]");
                        oldlist.Add(oldname + "#_CurrentThdF L1 [*100]");
                        oldlist.Add(oldname + "#_CurrentThdF L2 [*100]");
                        oldlist.Add(oldname + "#_CurrentThdF L3 [*100]");
                        oldlist.Add(oldname + "#_MaxActivePower15AVER L1 [W]");
                        oldlist.Add(oldname + "#_MaxActivePower15AVER L2 [W]");
                        oldlist.Add(oldname + "#_MaxActivePower15AVER L3 [W]");
                        oldlist.Add(oldname + "#_3PhaseSystemMaxApparentPower15AVER [VA]");
                        oldlist.Add(oldname + "#_MaxApparentPower15AVER L1 [VA]");
                        oldlist.Add(oldname + "#_MaxApparentPower15AVER L2 [VA]");
                        oldlist.Add(oldname + "#_MaxApparentPower15AVER L3 [VA]");
                        oldlist.Add(oldname + "#_AVERActivePowerFromPulseInputCh1 [W]");
                        oldlist.Add(oldname + "#_AVERReactivePowerFromPulseInputCh2 [Var]");
                        oldlist.Add(oldname + "#_ActiveEnergyFromPulseInputCh1 [Wh*100]");
                        oldlist.Add(oldname + "#_ReactiveEnergyFromPulseInputCh2 [Varh*100]");
                        oldlist.Add(oldname + "#_CurrentThForTimer2Activation [mA]");
                        oldlist.Add(oldname + "#_3PhaseSystemApparentEnergy [VAh*100]");
                        oldlist.Add(oldname + "#_ApparentEnergy L1 [VAh*100]");
                        oldlist.Add(oldname + "#_ApparentEnergy L2 [VAh*100]");
                        oldlist.Add(oldname + "#_ApparentEnergy L3 [VAh*100]");
                        oldlist.Add(oldname + "#_3PhaseSystemGeneratedActiveEnergy [Wh*100]");
                        oldlist.Add(oldname + "#_GeneratedActiveEnergy L1 [Wh*100]");
                        oldlist.Add(oldname + "#_GeneratedActiveEnergy L2 [Wh*100]");
                        oldlist.Add(oldname + "#_GeneratedActiveEnergy L3 [Wh*100]");
                        oldlist.Add(oldname + "#_3PhaseSystemGeneratedReactiveEnergy [VArh*100]");
                        oldlist.Add(oldname + "#_GeneratedReactiveEnergy L1 [VArh*100]");
                        oldlist.Add(oldname + "#_GeneratedReactiveEnergy L2 [VArh*100]");
                        oldlist.Add(oldname + "#_GeneratedReactiveEnergy L3 [VArh*100]");
                        oldlist.Add(oldname + "#_3PhaseSystemGeneratedApparentEnergy [VAh*100]");
                        oldlist.Add(oldname + "#_GeneratedApparentEnergy L1 [VAh*100]");
                        oldlist.Add(oldname + "#_GeneratedApparentEnergy L2 [VAh*100]");
                        oldlist.Add(oldname + "#_GeneratedApparentEnergy L3 [VAh*100]");
                        oldlist.Add(oldname + "#_CurrentTransformRatio (CT)");
                        oldlist.Add(oldname + "#_VoltageTransformRatio (VT)");
                        oldlist.Add(oldname + "#_PulseEnergyWeight");

                        // Must keep the same order and length as the old list. Both lists are
                        // indexed with one counter, so a missing or moved entry would pair the
                        // later old names with the wrong new names.
                        StringList newlist = new StringList();
                        newlist.Add(newname + "#_ChannelInfo");
                        newlist.Add(newname + "#_3PhaseSystemVoltage [V]");
                        newlist.Add(newname + "#_PhaseVoltage L1N [V]");
                        newlist.Add(newname + "#_PhaseVoltage L2N [V]");
                        newlist.Add(newname + "#_PhaseVoltage L3N [V]");
                        newlist.Add(newname + "#_LineVoltage L1L2 [V]");
                        newlist.Add(newname + "#_LineVoltage L2L3 [V]");
                        newlist.Add(newname + "#_LineVoltage L3L1 [V]");
                        newlist.Add(newname + "#_3PhaseSystemCurrent [mA]");
                        newlist.Add(newname + "#_LineCurrent L1 [mA]");
                        newlist.Add(newname + "#_LineCurrent L2 [mA]");
                        newlist.Add(newname + "#_LineCurrent L3 [mA]");
                        newlist.Add(newname + "#_3PhaseSystemPowerFactor [*1000]");
                        newlist.Add(newname + "#_PowerFactor L1 [*1000]");
                        newlist.Add(newname + "#_PowerFactor L2 [*1000]");
                        newlist.Add(newname + "#_PowerFactor L3 [*1000]");
                        newlist.Add(newname + "#_3PhaseSystemCosPhi [*1000]");
                        newlist.Add(newname + "#_PhaseCosPhi1 [*1000]");
                        newlist.Add(newname + "#_PhaseCosPhi2 [*1000]");
                        newlist.Add(newname + "#_PhaseCosPhi3 [*1000]");
                        newlist.Add(newname + "#_3PhaseSystemApparentPower [VA]");
                        newlist.Add(newname + "#_ApparentPower L1 [VA]");
                        newlist.Add(newname + "#_ApparentPower L2 [VA]");
                        newlist.Add(newname + "#_ApparentPower L3 [VA]");
                        newlist.Add(newname + "#_3PhaseSystemActivePower [W]");
                        newlist.Add(newname + "#_ActivePower L1 [W]");
                        newlist.Add(newname + "#_ActivePower L2 [W]");
                        newlist.Add(newname + "#_ActivePower L3 [W]");
                        newlist.Add(newname + "#_3PhaseSystemReactivePower [VAr]");
                        newlist.Add(newname + "#_ReactivePower L1 [VAr]");
                        newlist.Add(newname + "#_ReactivePower L2 [VAr]");
                        newlist.Add(newname + "#_ReactivePower L3 [VAr]");
                        newlist.Add(newname + "#_3PhaseSystemActiveEnergy [Wh*100]");
                        newlist.Add(newname + "#_3PhaseSystemReactiveEnergy [VArh*100]");
                        newlist.Add(newname + "#_Frequency [mHz]");
                        newlist.Add(newname + "#_MaxLineCurrent L1 [mA]");
                        newlist.Add(newname + "#_MaxLineCurrent L2 [mA]");
                        newlist.Add(newname + "#_MaxLineCurrent L3 [mA]");
                        newlist.Add(newname + "#_3PhaseSystemMaxActivePower [W]");
                        newlist.Add(newname + "#_3PhaseSystemMaxApparentPower [VA]");
                        newlist.Add(newname + "#_3PhaseSystemActivePower15AVER [W]");
                        newlist.Add(newname + "#_3PhaseSystemApparentPower15AVER [VA]");
                        newlist.Add(newname + "#_ActiveEnergy L1 [Wh*100]");
                        newlist.Add(newname + "#_ActiveEnergy L2 [Wh*100]");
                        newlist.Add(newname + "#_ActiveEnergy L3 [Wh*100]");
                        newlist.Add(newname + "#_ReactiveEnergy L1 [VArh*100]");
                        newlist.Add(newname + "#_ReactiveEnergy L2 [VArh*100]");
                        newlist.Add(newname + "#_ReactiveEnergy L3 [VArh*100]");
                        newlist.Add(newname + "#_3PhaseSystemMaxActivePower15AVER [W]");
                        newlist.Add(newname + "#_VoltageThdF L1 [*100]");
                        newlist.Add(newname + "#_VoltageThdF L2 [*100]");
                        newlist.Add(newname + "#_VoltageThdF L3 [*100]");
                        newlist.Add(newname + "#_CurrentThdF L1 [*100]");
                        newlist.Add(newname + "#_CurrentThdF L2 [*100]");
                        newlist.Add(newname + "#_CurrentThdF L3 [*100]");
                        newlist.Add(newname + "#_MaxActivePower15AVER L1 [W]");
                        newlist.Add(newname + "#_MaxActivePower15AVER L2 [W]");
                        newlist.Add(newname + "#_MaxActivePower15AVER L3 [W]");
                        newlist.Add(newname + "#_3PhaseSystemMaxApparentPower15AVER [VA]");
                        newlist.Add(newname + "#_MaxApparentPower15AVER L1 [VA]");
                        newlist.Add(newname + "#_MaxApparentPower15AVER L2 [VA]");
                        newlist.Add(newname + "#_MaxApparentPower15AVER L3 [VA]");
                        newlist.Add(newname + "#_AVERActivePowerFromPulseInputCh1 [W]");
                        newlist.Add(newname + "#_AVERReactivePowerFromPulseInputCh2 [Var]");
                        newlist.Add(newname + "#_ActiveEnergyFromPulseInputCh1 [Wh*100]");
                        newlist.Add(newname + "#_ReactiveEnergyFromPulseInputCh2 [Varh*100]");
                        newlist.Add(newname + "#_CurrentThForTimer2Activation [mA]");
                        newlist.Add(newname + "#_3PhaseSystemApparentEnergy [VAh*100]");
                        newlist.Add(newname + "#_ApparentEnergy L1 [VAh*100]");
                        newlist.Add(newname + "#_ApparentEnergy L2 [VAh*100]");
                        newlist.Add(newname + "#_ApparentEnergy L3 [VAh*100]");
                        newlist.Add(newname + "#_3PhaseSystemGeneratedActiveEnergy [Wh*100]");
                        newlist.Add(newname + "#_GeneratedActiveEnergy L1 [Wh*100]");
                        newlist.Add(newname + "#_GeneratedActiveEnergy L2 [Wh*100]");
                        newlist.Add(newname + "#_GeneratedActiveEnergy L3 [Wh*100]");
                        newlist.Add(newname + "#_3PhaseSystemGeneratedReactiveEnergy [VArh*100]");
                        newlist.Add(newname + "#_GeneratedReactiveEnergy L1 [VArh*100]");
                        newlist.Add(newname + "#_GeneratedReactiveEnergy L2 [VArh*100]");
                        newlist.Add(newname + "#_GeneratedReactiveEnergy L3 [VArh*100]");
                        newlist.Add(newname + "#_3PhaseSystemGeneratedApparentEnergy [VAh*100]");
                        newlist.Add(newname + "#_GeneratedApparentEnergy L1 [VAh*100]");
                        newlist.Add(newname + "#_GeneratedApparentEnergy L2 [VAh*100]");
                        newlist.Add(newname + "#_GeneratedApparentEnergy L3 [VAh*100]");
                        newlist.Add(newname + "#_CurrentTransformRatio (CT)");
                        newlist.Add(newname + "#_VoltageTransformRatio (VT)");
                        newlist.Add(newname + "#_PulseEnergyWeight");

                        // Walks the pairs by index. The bound comes from oldlist.Count, so the new
                        // list needs at least as many entries as the old one.
                        for (int i = 0; i < oldlist.Count; ++i)
                        {
                            // Equal strings need no rename and are skipped.
                            if (oldlist[i] != newlist[i])
                            {
                                // Each point is found by its old internal name, since the
                                // candidate keeps the SPID of its voltage point only.
                                SharedProperty sp = spbag.GetSharedPropertyByInternalName(oldlist[i]);
                                if (sp != null)
                                {
                                    // Follows the same rule as the voltage point: if the target
                                    // name is taken, the rename is deferred under the point's
                                    // current name; otherwise the point is renamed at once using
                                    // its own SPID.
                                    if(spbag.ExistSharedProperty(newlist[i]))
                                    {
                                        // Built from the point's own SPID and Name, so the
                                        // deferred rename refers to exactly the point that was
                                        // found.
                                        SwapCandidate sc = SwapCandidate.Create(sp.SPID, sp.Name, newlist[i]);
                                        // Keyed by sp.Name, the name the bag returned for the
                                        // lookup by oldlist[i].
                                        ht[sp.Name] = sc;
                                    }
                                    else
                                        spbag.ChangeSharedPropertyName(sp.SPID, sp.Name, newlist[i]);
                                }
                                else
                                {
                                    // A point not found under its old name is reported through a
                                    // warning trace and left alone. The loop goes on with the next
                                    // suffix, so one missing point does not stop the channel's
                                    // other renames.
                                    SimpleTrace.Warning("Shared Property not found: " + oldlist[i]);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // An old candidate with no counterpart in newList is appended to the caller's
                    // RemoveCandidates list. Its points are not touched in this method.
                    RemoveCandidates.Add(cand);
                }
            }

            // All deferred renames are applied together, after every old candidate has been
            // processed, so both halves of an exchange of names are in the table before SwapNames
            // runs.
            SharedPropertyCandidateUtils.SwapNames(spbag, ht);

            // The second pass walks newList, after all renames, to collect the candidates that
            // oldList does not contain.
            etor = newList.GetSharedPropertyCandidateListEnumerator();
            while (etor.MoveNext())
            {
                ISharedPropertyCandidate cand = (ISharedPropertyCandidate)etor.Current;
                // Matched channels are represented in oldList by the old candidate objects updated
                // through CopyFrom, so whether a new candidate counts as contained is decided by
                // oldList.Contains.
                if (!oldList.Contains(cand))
                {
                    // Collected for Trim's creation loop, which builds their points and then adds
                    // them to oldList.
                    NewCandidates.Add(cand);
                }
            }


        }
    }
}
