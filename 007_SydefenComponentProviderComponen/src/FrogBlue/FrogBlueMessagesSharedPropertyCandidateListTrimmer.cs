/*
 * Brings a FrogBlue component's shared properties in line with a new list of message channels,
 * using oldList as the record of what already exists. Trim first deletes the points of channels
 * missing from the new list. CompareListsAndUpdateEqualSharedProperties then updates channels
 * found in both lists by switching between shutter and plain point sets, copying data and renaming
 * points. Finally the points of channels only in the new list are created and those channels are
 * added to oldList. RemoveSp is the common removal step, and every candidate is cast to
 * FrogBlueMessage, so both lists must hold only that type.
 */
namespace Sydefen.ComponentProvider.Components.FrogBlue
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using Sydefen.Component.Definitions;
    using Sydefen.Component.Definitions.Communication;
    using Sydefen.Definitions;
    using Sydefen.Definitions.Common;
    using Sydefen.Definitions.IDs;
    using Sydefen.Definitions.SharedPropertyCandidate;
    using Sydefen.Definitions.FrogBlue;


    public class FrogBlueMessagesSharedPropertyCandidateListTrimmer
    {
        /// <summary>
        /// trigger serves each channel's Object-typed trigger point, triggerOnOff the bool OnOff
        /// point, and triggerValue every int point (Value, ShutterPos, ShutterSlats). On return
        /// oldList holds the surviving, updated and newly added candidates.
        /// </summary>
        public static void Trim(
            GetComponentIDDelegate delcompid,
            ISharedPropertyBag spbag,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate trigger, 
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate triggerOnOff,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate triggerValue,
            ISharedPropertyCandidateList newList, 
            ISharedPropertyCandidateList oldList, 
            IComponentCommunicationFacade cfac)
        {

            // nc is filled by the comparison with candidates found in newList but not in oldList.
            var nc = new List<ISharedPropertyCandidate>();
            var rc = new List<ISharedPropertyCandidate>();
            // Channels gone from the new list lose their points first, before a kept channel can take over their names.
            rc.AddRange(SharedPropertyCandidateUtils.GetRemovedCandidates(newList, oldList));

            foreach (var rc1 in rc)
            {
                // The names must be derived exactly as when the points were created: a trigger
                // point plus the pair chosen by IsShutter. If a name does not match, RemoveSp
                // finds nothing and only logs.
                var c = (FrogBlueMessage)rc1;
                RemoveSp(rc1.GetName(), spbag, cfac, HelperFunctions.GetSpName(c, "SpSuffixTrigger"));
                
                if (c.IsShutter)
                {
                    RemoveSp(rc1.GetName(), spbag, cfac, HelperFunctions.GetSpName(c, "SpSuffixShutterPos"));
                    RemoveSp(rc1.GetName(), spbag, cfac, HelperFunctions.GetSpName(c, "SpSuffixShutterSlats"));
                }
                else
                {
                    RemoveSp(rc1.GetName(), spbag, cfac, HelperFunctions.GetSpName(c, "SpSuffixOnOff"));
                    RemoveSp(rc1.GetName(), spbag, cfac, HelperFunctions.GetSpName(c, "SpSuffixValue"));
                }

                // Taking the candidate out of oldList keeps the comparison below from pairing it
                // again.
                oldList.RemoveCandidate(rc1);
            }

            // Runs after the removals, so renamed points cannot collide with the points of removed channels.
            CompareListsAndUpdateEqualSharedProperties(newList, oldList, nc, rc, spbag, delcompid, cfac, triggerOnOff, triggerValue);



            // Each new channel gets the same point set built elsewhere: an Object trigger, then
            // int Pos and Slats for shutters or bool OnOff and int Value otherwise.
            foreach (ISharedPropertyCandidate nc1 in nc)
            {
                try
                {
                    var c = (FrogBlueMessage)nc1;
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpName(c, "SpSuffixTrigger"), null, new[] { typeof(Object) },
                        trigger, null, false, false);

                    if (c.IsShutter)
                    {
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpName(c, "SpSuffixShutterPos"), null, new[] { typeof(int) },
                            triggerValue, null, false, false);
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpName(c, "SpSuffixShutterSlats"), null, new[] { typeof(int) },
                            triggerValue, null, false, false);

                    }
                    else
                    {
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpName(c, "SpSuffixOnOff"), null, new[] { typeof(bool) },
                            triggerOnOff, null, false, false);
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpName(c, "SpSuffixValue"), null, new[] { typeof(int) },
                            triggerValue, null, false, false);
                    }

                }
                catch
                {
                }
                // The candidate joins oldList even when adding a point threw, because the empty
                // catch above swallows the exception; points created before the failure stay in
                // the bag.
                oldList.AddCandidate(nc1);
            }
        }

        /// <summary>
        /// The point is deleted from the network through the facade while it is still in the bag,
        /// and only then removed from the bag. A missing point is only traced, and any exception is
        /// traced with its message, so one failed removal never stops the caller's loop.
        /// </summary>
        static void RemoveSp(string nameOfChannel, ISharedPropertyBag spbag, IComponentCommunicationFacade cfac, String spName)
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
                    SimpleTrace.Error("FrogBlue Trimmer - Remove Error for channel " + nameOfChannel + ". SP not found: " + spName);
                }
            }
            catch (Exception e)
            {
                SimpleTrace.Error("FrogBlue - Remove Exception for channel " + nameOfChannel + ". SP = " + spName + " :" + e.Message);
            }
        }

        /// <summary>
        /// Walks oldList and pairs each entry with its counterpart from newList.GetCandidate.
        /// Matched pairs are updated in place and unmatched old entries go to RemoveCandidates.
        /// Afterwards every newList entry that oldList does not contain goes to NewCandidates.
        /// </summary>
        static void CompareListsAndUpdateEqualSharedProperties(
            ISharedPropertyCandidateList newList, 
            ISharedPropertyCandidateList oldList,
            List<ISharedPropertyCandidate> NewCandidates,
            List<ISharedPropertyCandidate> RemoveCandidates,
            ISharedPropertyBag spbag,
            GetComponentIDDelegate delcompid,
            IComponentCommunicationFacade cfac, 
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate triggerOnOff,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate triggerValue)
        {
            // rh maps a point's current name to a SwapCandidate whenever its target name is still
            // taken, and SwapNames applies these after the loop. A second entry under the same
            // current name overwrites the first.
            var rh = new Hashtable();

            IEnumerator it = oldList.GetSharedPropertyCandidateListEnumerator();
            while (it.MoveNext())
            {
                ISharedPropertyCandidate oldSPC = (ISharedPropertyCandidate)it.Current;
                ISharedPropertyCandidate newSPC = newList.GetCandidate(oldSPC);

                if (newSPC != null)
                {
                    var renameOldNames = new StringList();
                    var renameNewNames = new StringList();

                    var oldn = oldSPC.GetName();
                    var newn = newSPC.GetName();
                    // The clone preserves the old name and shutter flag. CopyFrom below overwrites
                    // oldSPC with the new data, and the old point names must still be derivable
                    // after that.
                    var oldSpName = (FrogBlueMessage) ((FrogBlueMessage)oldSPC).Clone();
                    var newSpName = (FrogBlueMessage)newSPC;

                    // A change of kind replaces the kind-specific pair. Shutter to plain drops Pos
                    // and Slats and adds OnOff and Value under the new names; plain to shutter
                    // does the reverse. The trigger point is common to both kinds and is kept, to
                    // be renamed below if needed.
                    if (oldSpName.IsShutter && !newSpName.IsShutter)
                    {
                        RemoveSp(oldSpName.GetName(), spbag, cfac, HelperFunctions.GetSpName(oldSpName, "SpSuffixShutterPos"));
                        RemoveSp(oldSpName.GetName(), spbag, cfac, HelperFunctions.GetSpName(oldSpName, "SpSuffixShutterSlats"));
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpName(newSpName, "SpSuffixOnOff"), null, new[] { typeof(bool) },
                            triggerOnOff, null, false, false);
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpName(newSpName, "SpSuffixValue"), null, new[] { typeof(int) },
                            triggerValue, null, false, false);
                    }
                    else if (newSpName.IsShutter && !oldSpName.IsShutter)
                    {
                        RemoveSp(oldSpName.GetName(), spbag, cfac, HelperFunctions.GetSpName(oldSpName, "SpSuffixOnOff"));
                        RemoveSp(oldSpName.GetName(), spbag, cfac, HelperFunctions.GetSpName(oldSpName, "SpSuffixValue"));

                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpName(newSpName, "SpSuffixShutterPos"), null, new[] { typeof(int) },
                            triggerValue, null, false, false);
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpName(newSpName, "SpSuffixShutterSlats"), null, new[] { typeof(int) },
                            triggerValue, null, false, false);
                    }


                    oldSPC.CopyFrom(newSPC);

                    // check if internal SP names modified
                    if (!oldn.Equals(newn))
                    {
                        // Both name lists have three slots in the same order (trigger, then the
                        // kind pair), so index i pairs matching points. After a kind change the
                        // old pair was already removed above, so those lookups fail and only log a
                        // warning, and only the trigger is renamed.
                        renameOldNames.Add(HelperFunctions.GetSpName(oldSpName, "SpSuffixTrigger"));
                        if (oldSpName.IsShutter)
                        {
                            renameOldNames.Add(HelperFunctions.GetSpName(oldSpName, "SpSuffixShutterPos"));
                            renameOldNames.Add(HelperFunctions.GetSpName(oldSpName, "SpSuffixShutterSlats"));
                        }
                        else
                        {
                            renameOldNames.Add(HelperFunctions.GetSpName(oldSpName, "SpSuffixOnOff"));
                            renameOldNames.Add(HelperFunctions.GetSpName(oldSpName, "SpSuffixValue"));
                        }

                        renameNewNames.Add(HelperFunctions.GetSpName(newSpName, "SpSuffixTrigger"));
                        if (newSpName.IsShutter)
                        {
                            renameNewNames.Add(HelperFunctions.GetSpName(newSpName, "SpSuffixShutterPos"));
                            renameNewNames.Add(HelperFunctions.GetSpName(newSpName, "SpSuffixShutterSlats"));
                        }
                        else
                        {
                            renameNewNames.Add(HelperFunctions.GetSpName(newSpName, "SpSuffixOnOff"));
                            renameNewNames.Add(HelperFunctions.GetSpName(newSpName, "SpSuffixValue"));
                        }


                        for (int i = 0; i < renameOldNames.Count; i++)
                        {
                            if (renameOldNames[i] != renameNewNames[i])
                            {
                                Sydefen.Component.Definitions.Communication.SharedProperty sp;

                                sp = spbag.GetSharedPropertyByInternalName(renameOldNames[i]);
                                if (sp != null)
                                {
                                    // If another point still holds the target name, as when two
                                    // channels exchange names, renaming now would clash, so the
                                    // rename is deferred to SwapNames.
                                    if (spbag.ExistSharedProperty(renameNewNames[i]))
                                    {
                                        Sydefen.Component.Definitions.SwapCandidate tsc =
                                            Sydefen.Component.Definitions.SwapCandidate.Create(
                                                sp.SPID, sp.Name, renameNewNames[i]);
                                        rh[sp.Name] = tsc;
                                        continue;
                                    }
                                    spbag.ChangeSharedPropertyName(sp.SPID, sp.Name, renameNewNames[i]);
                                }
                                else
                                {
                                    SimpleTrace.Warning("Shared Property not found: " + renameOldNames[i]);
                                }

                            }
                        }
                    }
                }
                else
                {
                    RemoveCandidates.Add(oldSPC);

                }
            }
            // The deferred renames are handed over in one batch after every direct rename in the
            // loop is done.
            Sydefen.Component.Definitions.SharedPropertyCandidateUtils.SwapNames(spbag, rh);

            // Runs after the matching above, and oldList.Contains decides what counts as new, so a
            // matched channel is not created a second time.
            it = newList.GetSharedPropertyCandidateListEnumerator();
            while (it.MoveNext())
            {
                ISharedPropertyCandidate newSPC = (ISharedPropertyCandidate)it.Current;
                if (!oldList.Contains(newSPC))
                {
                    NewCandidates.Add(newSPC);
                }
            }
        }
    }
}
