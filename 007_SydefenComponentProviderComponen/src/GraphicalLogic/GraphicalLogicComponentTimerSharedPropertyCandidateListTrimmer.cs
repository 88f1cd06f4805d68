/*
 * Keeps a stored list of timer candidates and the shared property bag in step with a freshly
 * supplied candidate list. Trim first calls CompareLists. It walks the stored list, copies updated
 * data into matching entries, renames their shared properties when a timer's name changed, and
 * collects candidates to drop; it then walks the new list to collect the ones the stored list
 * lacks. Trim then deletes the On, Off and Pulse properties of dropped timers from the network and
 * the bag, and registers those three properties for each new timer. The stored list is changed in
 * place, so it reflects the last call and has to be passed again on the next one.
 */
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.GraphicalLogic;
using Sydefen.Definitions.SharedPropertyCandidate;

using System;
using System.Collections;
using System.Collections.Generic;

namespace Sydefen.ComponentProvider.Components.GraphicalLogic
{
    public class GraphicalLogicComponentTimerSharedPropertyCandidateListTrimmer
    {
        private const string TIMER_PREFIX = "Timer.";
        /// <summary>
        /// Suffixes placed between the timer's name and its ID, so each timer owns three
        /// properties, e.g. Timer.Lamp_On_7, Timer.Lamp_Off_7 and Timer.Lamp_Pulse_7.
        /// </summary>
        private const string TIMER_PREFIX_ON = "On";
        private const string TIMER_PREFIX_OFF = "Off";
        private const string TIMER_PREFIX_PULSE = "Pulse";

        /// <summary>
        /// oldList is the stored state and is modified here. Candidates in both lists must be
        /// TimerElementDescription objects, since the loops here and in CompareLists cast to that
        /// type, and any other type throws InvalidCastException.
        /// </summary>
        public static void Trim(GetComponentIDDelegate delcompid, 
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate vrec, 
            SharedProperty.RequestValueFromCommunicationFrameworkDelegate vreq,
            ISharedPropertyBag spbag,
            ISharedPropertyCandidateList newList,
            ISharedPropertyCandidateList oldList,
            IComponentCommunicationFacade cfac)
        {
            List<ISharedPropertyCandidate> NewCandidates = new List<ISharedPropertyCandidate>();
            List<ISharedPropertyCandidate> RemoveCandidates = new List<ISharedPropertyCandidate>();
            // Both result lists are filled before anything is removed or added, so oldList is not
            // changed while CompareLists enumerates it.
            CompareLists(newList, oldList, NewCandidates, RemoveCandidates, spbag);

            // Removals run before additions. Each of the three properties is looked up by its
            // internal name and, if found, deleted from the network before it leaves the bag; a
            // missing one is skipped silently.
            foreach (TimerElementDescription f in RemoveCandidates)
            {
                string spNameOn = GraphicalLogicTimerUtils.CreateTimerInputSPName(f, TIMER_PREFIX_ON);
                string spNameOff = GraphicalLogicTimerUtils.CreateTimerInputSPName(f, TIMER_PREFIX_OFF);
                string spNamePulse = GraphicalLogicTimerUtils.CreateTimerInputSPName(f, TIMER_PREFIX_PULSE);

                SharedProperty? sp = spbag.GetSharedPropertyByInternalName(spNameOn);
                if (sp != null)
                {
                    cfac.DeleteSPFromNet(sp);
                    spbag.RemoveSharedProperty(sp);
                }

                sp = spbag.GetSharedPropertyByInternalName(spNameOff);
                if (sp != null)
                {
                    cfac.DeleteSPFromNet(sp);
                    spbag.RemoveSharedProperty(sp);
                }

                sp = spbag.GetSharedPropertyByInternalName(spNamePulse);
                if (sp != null)
                {
                    cfac.DeleteSPFromNet(sp);
                    spbag.RemoveSharedProperty(sp);
                }

                // Dropping the candidate from oldList means the next Trim no longer treats this
                // timer as present.
                oldList.RemoveCandidate(f);
            }

            foreach (TimerElementDescription f in NewCandidates)
            {
                // Names come from the candidate's current name and TimerID, e.g. name Lamp with ID
                // 7 gives Timer.Lamp_On_7, Timer.Lamp_Off_7 and Timer.Lamp_Pulse_7.
                StringList strList = new StringList();
                strList.Add(GraphicalLogicTimerUtils.CreateTimerInputSPName(f, TIMER_PREFIX_ON));
                strList.Add(GraphicalLogicTimerUtils.CreateTimerInputSPName(f, TIMER_PREFIX_OFF));
                strList.Add(GraphicalLogicTimerUtils.CreateTimerInputSPName(f, TIMER_PREFIX_PULSE));

                SharedProperty? sp = null;
                // All three properties get the same sending type, receiving types and value
                // delegates, taken from the timer description and the caller.
                Type tSend = f.GetTypeSending();
                Type[] tReceive = f.GetTypeReceiving();

                foreach (string s in strList)
                {
                    sp = spbag.AddSharedProperty(delcompid,
                        s,
                        tSend,
                        tReceive,
                        vrec,
                        vreq,
                        false,
                        false
                        );
                } //foreach (string s in strList)
                // Recording the candidate in oldList means the next call matches it against
                // newList instead of collecting it as new.
                oldList.AddCandidate(f);
            }
        }

        // Naming rule in CommunicationFramework: "Timer.[givenname]_[On|Off|Pulse]_[timerid]"
        private static void CompareLists(ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, List<ISharedPropertyCandidate> NewCandidates, List<ISharedPropertyCandidate> RemoveCandidates, ISharedPropertyBag spbag)
        {
            // Holds renames whose target name is already taken, keyed by the property's current
            // name. They are applied together by SwapNames after every old candidate has been
            // checked, not one by one onto an existing name.
            Hashtable ht = new Hashtable();

            // Find Candidates that are no longer in new list
            IEnumerator enumOldList = oldList.GetSharedPropertyCandidateListEnumerator();
            while (enumOldList.MoveNext())
            {
                ISharedPropertyCandidate o = (ISharedPropertyCandidate)enumOldList.Current;
                ISharedPropertyCandidate? n = newList.GetCandidate(o); //newList may have changed List-Object
                if (n != null)
                {
                    // Name and TimerID are read before CopyFrom overwrites o. Both name lists
                    // below use this old TimerID, so only the name part of each property changes.
                    string spNamePrefixOld = o.GetName();
                    string spNamePrefixNew = n.GetName();
                    ulong tid_old = ((TimerElementDescription)o).TimerID;

                    // o stays the object held in oldList but takes over n's data, so later lookups
                    // see the updated name.
                    o.CopyFrom(n);
                    if (spNamePrefixOld != spNamePrefixNew)
                    {
                        // Example: renaming Lamp to Hall for TimerID 7 maps Timer.Lamp_On_7 to
                        // Timer.Hall_On_7, and likewise for Off and Pulse, pairing the entries by
                        // index.
                        StringList oldestStrList = new StringList();
                        oldestStrList.Add(GraphicalLogicTimerUtils.CreateTimerInputSPName(spNamePrefixOld, TIMER_PREFIX_ON, tid_old));
                        oldestStrList.Add(GraphicalLogicTimerUtils.CreateTimerInputSPName(spNamePrefixOld, TIMER_PREFIX_OFF, tid_old));
                        oldestStrList.Add(GraphicalLogicTimerUtils.CreateTimerInputSPName(spNamePrefixOld, TIMER_PREFIX_PULSE, tid_old));

                        StringList oldStrList = new StringList();
                        oldStrList.Add(GraphicalLogicTimerUtils.CreateTimerInputSPName(spNamePrefixNew, TIMER_PREFIX_ON, tid_old));
                        oldStrList.Add(GraphicalLogicTimerUtils.CreateTimerInputSPName(spNamePrefixNew, TIMER_PREFIX_OFF, tid_old));
                        oldStrList.Add(GraphicalLogicTimerUtils.CreateTimerInputSPName(spNamePrefixNew, TIMER_PREFIX_PULSE, tid_old));

                        for (int i = 0; i < oldestStrList.Count; i++)
                        {
                            if (oldestStrList[i] != oldStrList[i])
                            {
                                SharedProperty? sp = spbag.GetSharedPropertyByInternalName(oldestStrList[i]);
                                if (sp != null)
                                {
                                    // If the target name already exists in the bag, a direct
                                    // rename would clash, so the change is recorded as a swap; a
                                    // second entry for the same current name replaces the first.
                                    if (spbag.ExistSharedProperty(oldStrList[i]))
                                    {
                                        SwapCandidate sc = SwapCandidate.Create(sp.SPID, sp.Name, oldStrList[i]);
                                        ht[sp.Name] = sc;
                                    }
                                    else
                                    {
                                        // The target name is free, so the property is renamed at
                                        // once through its SPID.
                                        spbag.ChangeSharedPropertyName(sp.SPID, sp.Name, oldStrList[i]);
                                    }
                                }
                                else
                                {
                                    // A property missing from the bag is only logged; the
                                    // candidate's data has still been updated.
                                    SimpleTrace.Warning("Shared Property not found: " + oldestStrList[i]);
                                }
                            }
                        }


                    }
                }
                else //if(!newList.Contains(o))
                {
                    // Only collected here; Trim deletes its properties and removes it from oldList
                    // after the comparison.
                    RemoveCandidates.Add(o);
                }
            }



            // Runs after the whole old list has been walked, so all clashing renames are handed
            // over at once.
            SharedPropertyCandidateUtils.SwapNames(spbag, ht);

            // Second pass: anything in newList that oldList.Contains rejects becomes a new
            // candidate, which Trim then registers.
            IEnumerator enumNewList = newList.GetSharedPropertyCandidateListEnumerator();
            while (enumNewList.MoveNext())
            {
                ISharedPropertyCandidate n = (ISharedPropertyCandidate)enumNewList.Current;
                if (!oldList.Contains(n))
                {
                    NewCandidates.Add(n);
                }
            }
        }



        // Naming rule in CommunicationFramework: "Timer.[givenname]_[On|Off|Pulse]_[timerid]"
        private static void CompareListsOld(ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, List<ISharedPropertyCandidate> NewCandidates, List<ISharedPropertyCandidate> RemoveCandidates, ISharedPropertyBag spbag)
        {
            // Find Candidates that are no longer in new list
            IEnumerator enumOldList = oldList.GetSharedPropertyCandidateListEnumerator();
            while (enumOldList.MoveNext())
            {
                ISharedPropertyCandidate o = (ISharedPropertyCandidate)enumOldList.Current;
                ISharedPropertyCandidate? n = newList.GetCandidate(o); //newList may have changed List-Object
                if (n != null)
                {
                    StringList oldStrList = new StringList();
                    oldStrList.Add(GraphicalLogicTimerUtils.CreateTimerInputSPName((TimerElementDescription)o, TIMER_PREFIX_ON));
                    oldStrList.Add(GraphicalLogicTimerUtils.CreateTimerInputSPName((TimerElementDescription)o, TIMER_PREFIX_OFF));
                    oldStrList.Add(GraphicalLogicTimerUtils.CreateTimerInputSPName((TimerElementDescription)o, TIMER_PREFIX_PULSE));

                    StringList newStrList = new StringList();
                    newStrList.Add(GraphicalLogicTimerUtils.CreateTimerInputSPName((TimerElementDescription)n, TIMER_PREFIX_ON));
                    newStrList.Add(GraphicalLogicTimerUtils.CreateTimerInputSPName((TimerElementDescription)n, TIMER_PREFIX_OFF));
                    newStrList.Add(GraphicalLogicTimerUtils.CreateTimerInputSPName((TimerElementDescription)n, TIMER_PREFIX_PULSE));

                    o.CopyFrom(n);
                    for (int i = 0; i < oldStrList.Count; i++)
                    {
                        if (oldStrList[i] != newStrList[i])
                        {
                            SharedProperty? sp = spbag.GetSharedPropertyByInternalName(oldStrList[i]);
                            if (sp != null)
                            {
                                spbag.ChangeSharedPropertyName(sp.SPID, sp.Name, newStrList[i]);
                            }
                            else
                            {
                                SimpleTrace.Warning("Shared Property not found.");
                            }
                        }
                    }
                }
                else //if(!newList.Contains(o))
                {
                    RemoveCandidates.Add(o);
                }
            }



            IEnumerator enumNewList = newList.GetSharedPropertyCandidateListEnumerator();
            while (enumNewList.MoveNext())
            {
                ISharedPropertyCandidate n = (ISharedPropertyCandidate)enumNewList.Current;
                if (!oldList.Contains(n))
                {
                    NewCandidates.Add(n);
                }
            }
        }
    } //class GraphicalLogicComponentTimerSharedPropertyCandidateListTrimmer
}
