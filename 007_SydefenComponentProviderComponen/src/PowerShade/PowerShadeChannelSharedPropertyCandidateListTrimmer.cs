/*
 * Reconciles the shared properties of PowerShade channels with an updated channel list. Each
 * channel owns eleven properties, whose names are built from the channel name plus a fixed suffix
 * key. Trim first deletes the properties of channels that are gone. It then lets
 * CompareListsAndUpdateEqualSharedProperties update kept channels and rename their properties when
 * a channel's name has changed. Finally it registers all eleven properties for each channel that
 * is new. The old list serves as the record of what the bag holds and is edited in place until it
 * matches the new list.
 */
using System.Collections;

using System.Collections.Generic;

using Sydefen.Component.Definitions;

using Sydefen.Definitions;

using Sydefen.Definitions.Common;

using Sydefen.Definitions.PowerShade;

using Sydefen.Definitions.SharedPropertyCandidate;

using static Sydefen.Component.Definitions.Communication.SharedProperty;

namespace Sydefen.ComponentProvider.Components.PowerShade
{
    /// <summary>
    /// Class, that removes all PowerShade Channels from the sharedPropertyBag, that are
    /// not referenced in a given PowerShadeComponentProperties Instance if they
    /// are belonging to this component.
    /// </summary>
    public class PowerShadeChannelSharedPropertyCandidateListTrimmer
    {
        /// <summary>
        /// Of the handlers passed in, only nine are attached to properties below. The eleven suffix
        /// keys must be the same in the removal, creation and rename blocks, or names would drift
        /// apart. oldList must describe the bag's current contents, because properties are found
        /// again by deriving their names from its channel names.
        /// </summary>
        public static void Trim(Component.Definitions.Communication.GetComponentIDDelegate delcompid, 
                                Component.Definitions.Communication.ISharedPropertyBag spbag,
                                ReceivedValueFromCommunicationFrameworkDelegate spHandler_setEndStop,
                                ReceivedValueFromCommunicationFrameworkDelegate spHandler_moveToEndStop,
                                ReceivedValueFromCommunicationFrameworkDelegate spHandler_jogUpDown,
                                ReceivedValueFromCommunicationFrameworkDelegate spHandler_jogUp,
                                ReceivedValueFromCommunicationFrameworkDelegate spHandler_jogDown,
                                ReceivedValueFromCommunicationFrameworkDelegate spHandler_jogStop,
                                ReceivedValueFromCommunicationFrameworkDelegate spHandler_Identify,
                                ReceivedValueFromCommunicationFrameworkDelegate spHandler_MoveToPosition,
                                ReceivedValueFromCommunicationFrameworkDelegate spHandler_MoveToPosition255,
                                ReceivedValueFromCommunicationFrameworkDelegate spHandler_pairingPair,
                                ReceivedValueFromCommunicationFrameworkDelegate spHandler_pairingFeedback,
                                ReceivedValueFromCommunicationFrameworkDelegate spHandler_pairingUnpair,
                                ISharedPropertyCandidateList newList,
                                ISharedPropertyCandidateList oldList,
                                Component.Definitions.Communication.IComponentCommunicationFacade cfac)
        {
            List<ISharedPropertyCandidate> NewCandidates = new List<ISharedPropertyCandidate>();
            List<ISharedPropertyCandidate> RemoveCandidates = new List<ISharedPropertyCandidate>();

            // Channels gone from the new list lose their points first, before a kept channel can take over their names.
            RemoveCandidates.AddRange(SharedPropertyCandidateUtils.GetRemovedCandidates(newList, oldList));

            foreach (ISharedPropertyCandidate candidate in RemoveCandidates)
            {
                // Properties are found by the channel's current name, so this relies on oldList
                // still holding the name they were registered under.
                PowerShadeChannel psc = candidate as PowerShadeChannel;
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(psc.Name, "SpNameSuffix_JogUpDown"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(psc.Name, "SpNameSuffix_JogUp"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(psc.Name, "SpNameSuffix_JogDown"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(psc.Name, "SpNameSuffix_JogStop"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(psc.Name, "SpNameSuffix_SetPosition"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(psc.Name, "SpNameSuffix_SetPosition255"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(psc.Name, "SpNameSuffix_Temperature"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(psc.Name, "SpNameSuffix_Battery"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(psc.Name, "SpNameSuffix_Pairing_Pair"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(psc.Name, "SpNameSuffix_Pairing_Feedback"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(psc.Name, "SpNameSuffix_Pairing_Unpair"));
                // Removing the channel from oldList also keeps the comparison pass that follows
                // from visiting it.
                oldList.RemoveCandidate(candidate);
            }

            // Runs after the removals, so renamed points cannot collide with the points of removed channels.
            CompareListsAndUpdateEqualSharedProperties(newList, oldList, NewCandidates, RemoveCandidates, spbag, cfac, delcompid);

            // Each new channel gets all eleven properties, in the same suffix order used when
            // removing and renaming them.
            foreach (ISharedPropertyCandidate candidate in NewCandidates)
            {
                PowerShadeChannel psc = candidate as PowerShadeChannel;
                
                // Command points have no sending type and accept the listed receive types.
                // JogUpDown takes a bool, while JogUp, JogDown, JogStop and the pairing points
                // accept any object and pass it to their handler.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(psc.Name, "SpNameSuffix_JogUpDown"), null, new System.Type[] { typeof(bool) }, spHandler_jogUpDown);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(psc.Name, "SpNameSuffix_JogUp"),     null, new System.Type[] { typeof(object) }, spHandler_jogUp);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(psc.Name, "SpNameSuffix_JogDown"),   null, new System.Type[] { typeof(object) }, spHandler_jogDown);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(psc.Name, "SpNameSuffix_JogStop"),   null, new System.Type[] { typeof(object) }, spHandler_jogStop);
                // Both position points send an 8-bit unsigned data point and accept either a raw
                // byte or that data point type. Each is routed to its own handler.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(psc.Name, "SpNameSuffix_SetPosition"), typeof(Definitions.DataPoint.DataPoint8BitUnsignedValue), new System.Type[] { typeof(byte), typeof(Definitions.DataPoint.DataPoint8BitUnsignedValue) }, spHandler_MoveToPosition);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(psc.Name, "SpNameSuffix_SetPosition255"), typeof(Definitions.DataPoint.DataPoint8BitUnsignedValue), new System.Type[] { typeof(byte), typeof(Definitions.DataPoint.DataPoint8BitUnsignedValue) }, spHandler_MoveToPosition255);
                // Temperature and Battery are registered with a type and no handler, unlike the
                // command points around them.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(psc.Name, "SpNameSuffix_Temperature"), typeof(byte));
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(psc.Name, "SpNameSuffix_Battery"),     typeof(float));
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(psc.Name, "SpNameSuffix_Pairing_Pair"),     null, new System.Type[] { typeof(object) }, spHandler_pairingPair);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(psc.Name, "SpNameSuffix_Pairing_Feedback"),     null, new System.Type[] { typeof(object) }, spHandler_pairingFeedback);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(psc.Name, "SpNameSuffix_Pairing_Unpair"),     null, new System.Type[] { typeof(object) }, spHandler_pairingUnpair);
                // Adding the channel to oldList makes it part of the recorded state, so a later
                // Trim call will compare against it.
                oldList.AddCandidate(candidate);
            }

        }

        /// <summary>
        /// Same pattern as for DMX: look the property up by internal name, then delete it from the
        /// network before removing it from the bag. A missing property or any exception is only
        /// traced, so the caller's loop over suffixes and channels keeps going.
        /// </summary>
        private static void RemoveSp(ISharedPropertyCandidate candidate, Component.Definitions.Communication.ISharedPropertyBag spbag, Component.Definitions.Communication.IComponentCommunicationFacade cfac, string spName)
        {
            try
            {
                Component.Definitions.Communication.SharedProperty sp = spbag.GetSharedPropertyByInternalName(spName);
                if (sp != null)
                {
                    cfac.DeleteSPFromNet(sp);
                    spbag.RemoveSharedProperty(sp);
                }
			    else
			    {
                    SimpleTrace.Error("PowerShade Trimmer - Remove Error for channel " + candidate.GetName() + ". SP not found: " + spName);
                }
            }
            catch (System.Exception e)
            {
                SimpleTrace.Error("PowerShade Trimmer - Remove Exception for channel " + candidate.GetName() + ". SP = " + spName + " :" + e.Message);
            }
        }

        /// <summary>
        /// Old-list channels without a match in newList are added to RemoveCandidates. Renames of
        /// kept channels are done directly on the bag. New channels are collected in NewCandidates
        /// for the caller to create.
        /// </summary>
        private static void CompareListsAndUpdateEqualSharedProperties(ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, List<ISharedPropertyCandidate> NewCandidates, List<ISharedPropertyCandidate> RemoveCandidates, Component.Definitions.Communication.ISharedPropertyBag spbag, Component.Definitions.Communication.IComponentCommunicationFacade cfac, Component.Definitions.Communication.GetComponentIDDelegate delcompid)
        {
            Hashtable swapnames = new Hashtable();


            // this loop generates for old list a new list with only the new PowerShadeChannel channels
            // all channels in the old list, that have changed without adding new will be in the RemoveCandidates
            IEnumerator OldCandidateListEnumerator = oldList.GetSharedPropertyCandidateListEnumerator();
            while (OldCandidateListEnumerator.MoveNext())
            {
                ISharedPropertyCandidate candidate = (ISharedPropertyCandidate)OldCandidateListEnumerator.Current;
                // Matching is done by newList.GetCandidate, so a channel can count as the same one
                // even when its name differs. That is what makes the rename path below reachable.
                ISharedPropertyCandidate newCandidate = newList.GetCandidate(candidate);

                if (newCandidate != null)
                {
                    // candiate exists in new list, so check name
                    string oldname = candidate.GetName();
                    string newname = newCandidate.GetName();

                    // oldname is read before CopyFrom, so the property names still registered in
                    // the bag can be derived from it after the candidate takes the new settings.
                    candidate.CopyFrom(newCandidate);

                    // rename the corresponding shared properties
                    if (oldname != newname)
                    {
                        // Index i in both lists refers to the same suffix, which lets the loop
                        // below pair each old property name with its new name.
                        StringList oldspnames = new StringList();
                        StringList newspnames = new StringList();
                        oldspnames.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "SpNameSuffix_JogUpDown") );
                        oldspnames.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "SpNameSuffix_JogUp"));
                        oldspnames.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "SpNameSuffix_JogDown"));
                        oldspnames.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "SpNameSuffix_JogStop"));
                        oldspnames.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "SpNameSuffix_SetPosition"));
                        oldspnames.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "SpNameSuffix_SetPosition255"));
                        oldspnames.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "SpNameSuffix_Temperature"));
                        oldspnames.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "SpNameSuffix_Battery"));
                        oldspnames.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "SpNameSuffix_Pairing_Pair"));
                        oldspnames.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "SpNameSuffix_Pairing_Feedback"));
                        oldspnames.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "SpNameSuffix_Pairing_Unpair"));

                        newspnames.Add(HelperFunctions.GetSpNameFromChannelName(newname, "SpNameSuffix_JogUpDown"));
                        newspnames.Add(HelperFunctions.GetSpNameFromChannelName(newname, "SpNameSuffix_JogUp"));
                        newspnames.Add(HelperFunctions.GetSpNameFromChannelName(newname, "SpNameSuffix_JogDown"));
                        newspnames.Add(HelperFunctions.GetSpNameFromChannelName(newname, "SpNameSuffix_JogStop"));
                        newspnames.Add(HelperFunctions.GetSpNameFromChannelName(newname, "SpNameSuffix_SetPosition"));
                        newspnames.Add(HelperFunctions.GetSpNameFromChannelName(newname, "SpNameSuffix_SetPosition255"));
                        newspnames.Add(HelperFunctions.GetSpNameFromChannelName(newname, "SpNameSuffix_Temperature"));
                        newspnames.Add(HelperFunctions.GetSpNameFromChannelName(newname, "SpNameSuffix_Battery"));
                        newspnames.Add(HelperFunctions.GetSpNameFromChannelName(newname, "SpNameSuffix_Pairing_Pair"));
                        newspnames.Add(HelperFunctions.GetSpNameFromChannelName(newname, "SpNameSuffix_Pairing_Feedback"));
                        newspnames.Add(HelperFunctions.GetSpNameFromChannelName(newname, "SpNameSuffix_Pairing_Unpair"));

                        // Only pairs whose names actually differ are touched. If the derived name
                        // does not change for a suffix, that property is left alone.
                        for(int i = 0; i < oldspnames.Count; i++)
				        {
                            if(oldspnames[i] != newspnames[i])
					        {
                                // The property is looked up by its old name, so an earlier direct
                                // rename in this pass does not affect the lookups for other
                                // channels.
                                Component.Definitions.Communication.SharedProperty oldsp = spbag.GetSharedPropertyByInternalName(oldspnames[i]);
                                if(oldsp != null)
					            {
                                    // The target name is already taken, for example when two
                                    // channels exchange names, where renaming the first would
                                    // collide with the second's still-present property. So the
                                    // rename is recorded and deferred to SwapNames instead of
                                    // being applied now.
                                    if (spbag.ExistSharedProperty(newspnames[i]))
								    {
                                        SwapCandidate swap = SwapCandidate.Create(oldsp.SPID, oldsp.Name, newspnames[i]);
                                        // Entries are keyed by the property's current name, so a
                                        // second entry for the same old name would replace the
                                        // first.
                                        swapnames[oldsp.Name] = swap;
                                        // new names curently exists, then we have to swap names later
                                    }
                                    else
								    {
                                        // The target name is free, so the property is renamed
                                        // right away and keeps its SPID.
                                        spbag.ChangeSharedPropertyName(oldsp.SPID, oldsp.Name, newspnames[i]);
                                    }
                                }
                                else
					            {
                                    // A missing property is only warned about, and the remaining
                                    // suffixes of the channel are still processed.
                                    SimpleTrace.Warning("Shared Property not found: " + oldspnames[i]);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // The channel has no counterpart in the new list.
                    RemoveCandidates.Add(candidate);
                }
            }

            // Deferred renames are applied only after every kept channel has been visited, when
            // all direct renames are done.
            Component.Definitions.SharedPropertyCandidateUtils.SwapNames(spbag, swapnames);

            IEnumerator InputCandidateListEnumerator = newList.GetSharedPropertyCandidateListEnumerator();
            while (InputCandidateListEnumerator.MoveNext())
            {
                ISharedPropertyCandidate newCandidate = (ISharedPropertyCandidate)InputCandidateListEnumerator.Current;
                // Only channels with no counterpart in oldList are created, so kept and renamed
                // channels are not registered twice.
                if (oldList.Contains(newCandidate) == false)
                {
                    NewCandidates.Add(newCandidate);
                }
}
        }
    }
}
