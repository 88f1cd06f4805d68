/*
 * Brings an EnOcean component's shared properties in line with a new device list, keeping oldList
 * as the persistent list that ends up matching it. Trim runs three steps in a fixed order. First,
 * devices that GetRemovedCandidates reports have their points deleted from the network and the bag
 * and leave oldList. Next, CompareListsAndUpdateEqualSharedProperties updates kept devices from
 * their new versions and renames their points when a device name changed. Last, devices not yet in
 * oldList get their points created and join oldList. Points exist only for the ATTEMS driver and
 * are named from the device, its 1-based function group index and the function key.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Component.Definitions.Component;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.EnOcean;
using Sydefen.Definitions.SharedPropertyCandidate;
using Sydefen.Definitions.Tools;
using Sydefen.Definitions;
using Sydefen.Definitions.EnOcean.DigitalConcepts;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.Enumerations;
using Sydefen.Component.Definitions;

namespace Sydefen.ComponentProvider.Components.EnOcean
{
    using Driver = Sydefen.Definitions.EnOcean.Driver; // the enum, not the namespace Sydefen.Driver this assembly also holds
    public class EnOceanDevicesSharedPropertyCandidateListTrimmer
    {
        /// <summary>
        /// delcompid goes to every point created for a new device, while functionHandler is
        /// attached only to function points whose group direction is both or to. spbag and oldList
        /// are changed in place.
        /// </summary>
        static public void Trim(Sydefen.Component.Definitions.Communication.GetComponentIDDelegate delcompid,
                                Sydefen.Component.Definitions.Communication.ISharedPropertyBag spbag,
                                Sydefen.Definitions.EnOcean.Driver driver,
                                Sydefen.Component.Definitions.Communication.SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate functionHandler,
                                Sydefen.Definitions.SharedPropertyCandidate.ISharedPropertyCandidateList newList,
                                Sydefen.Definitions.SharedPropertyCandidate.ISharedPropertyCandidateList oldList,
                                Sydefen.Component.Definitions.Communication.IComponentCommunicationFacade cfac)
        {
            List<ISharedPropertyCandidate> newCandidates = new List<ISharedPropertyCandidate>();
            List<ISharedPropertyCandidate> removeCandidates = new List<ISharedPropertyCandidate>();


            // Devices gone from the new list lose their points first, before a kept device can take over their names.
            removeCandidates.AddRange(SharedPropertyCandidateUtils.GetRemovedCandidates(newList, oldList));

            #region new_list_phase1
            foreach (ISharedPropertyCandidate candidate in removeCandidates)
            {
                EnOceanDevice chan = (EnOceanDevice)candidate;

                // The names removed here must be built exactly as in the add step below, with the
                // same 1-based group index and suffix keys, or RemoveSp finds nothing and only
                // traces an error.
                if (driver == Driver.ATTEMS)
                {
                    int fGroupIndex = 0;
                    foreach (FunctionGroup fg in chan.FunctionGroups)
                    {
                        fGroupIndex++;
                        foreach (Function function in fg.functions)
                        {
                            // Switch devices carry a pressed and a released point per function,
                            // removed alongside the function point and the value-meaning point.
                            if (chan.IsEepOfType(EepMainTypes.Switch))
                            {
                                RemoveSp(candidate, spbag, cfac, Sydefen.Definitions.EnOcean.HelperFunctions.GetDeviceFunctionSpNameSwitchSpecific(chan, fGroupIndex, function.key, "SpSuffixSwitchSpecificPressed"));
                                RemoveSp(candidate, spbag, cfac, Sydefen.Definitions.EnOcean.HelperFunctions.GetDeviceFunctionSpNameSwitchSpecific(chan, fGroupIndex, function.key, "SpSuffixSwitchSpecificReleased"));
                            }

                            RemoveSp(candidate, spbag, cfac, Sydefen.Definitions.EnOcean.HelperFunctions.GetDeviceFunctionSpName(chan, fGroupIndex, function.key));
                            RemoveSp(candidate, spbag, cfac, Sydefen.Definitions.EnOcean.HelperFunctions.GetDeviceFunctionValueMeaningSpName(chan, fGroupIndex, function.key));
                        }
                    }
                }

                // removeCandidates is a separate list, so taking the candidate out of oldList does
                // not disturb this enumeration.
                oldList.RemoveCandidate(candidate);
            }
            #endregion

            // Runs after the removals, so renamed points cannot collide with the points of removed
            // devices; it settles renames and swaps of surviving devices and fills the add list.
            CompareListsAndUpdateEqualSharedProperties(newList, oldList, newCandidates, removeCandidates, spbag, driver);

            #region new_list_phase1
            // Each level has its own catch. A failing function is traced and the next function is
            // tried, and a failing group is traced and the next group is tried. An exception
            // reaching the channel level skips oldList.AddCandidate, so that device stays out of
            // oldList.
            foreach (ISharedPropertyCandidate candidate in newCandidates)
            {
                try
                {
                    EnOceanDevice chan = (EnOceanDevice)candidate;

                    if (driver == Driver.ATTEMS)
                    {
                        int fGroupIndex = 0;

                        foreach (FunctionGroup fg in chan.FunctionGroups)
                        {
                            try
                            {
                                fGroupIndex++;
                                foreach (Function function in fg.functions)
                                {
                                    try
                                    {
                                        if (chan.IsEepOfType(EepMainTypes.Switch))
                                        {
                                            // Pressed and released points get a boolean value type
                                            // and no accepted write types or handler.
                                            spbag.AddSharedProperty(delcompid, Sydefen.Definitions.EnOcean.HelperFunctions.GetDeviceFunctionSpNameSwitchSpecific(chan, fGroupIndex, function.key, "SpSuffixSwitchSpecificPressed"), typeof(DataPointBooleanValue), null, null, null, false, false);
                                            spbag.AddSharedProperty(delcompid, Sydefen.Definitions.EnOcean.HelperFunctions.GetDeviceFunctionSpNameSwitchSpecific(chan, fGroupIndex, function.key, "SpSuffixSwitchSpecificReleased"), typeof(DataPointBooleanValue), null, null, null, false, false);
                                        }

                                        // direction decides the function point's shape. both gives
                                        // a value type object plus an accepted write type object
                                        // with functionHandler; to gives only the write side with
                                        // the handler; from gives only the value type. Any other
                                        // direction creates no function point, though the
                                        // value-meaning point below is still added.
                                        if (fg.direction == "both")
                                        {
                                            spbag.AddSharedProperty(delcompid, Sydefen.Definitions.EnOcean.HelperFunctions.GetDeviceFunctionSpName(chan, fGroupIndex, function.key), typeof(object), new Type[] { typeof(object) }, functionHandler, null, false, false);
                                        }
                                        else if (fg.direction == "to")
                                        {
                                            spbag.AddSharedProperty(delcompid, Sydefen.Definitions.EnOcean.HelperFunctions.GetDeviceFunctionSpName(chan, fGroupIndex, function.key), null, new Type[] { typeof(object) }, functionHandler, null, false, false);
                                        }
                                        else if (fg.direction == "from")
                                        {
                                            spbag.AddSharedProperty(delcompid, Sydefen.Definitions.EnOcean.HelperFunctions.GetDeviceFunctionSpName(chan, fGroupIndex, function.key), typeof(object), null, null, null, false, false);
                                        }



                                        // Every function gets a string value-meaning point,
                                        // whatever its group direction.
                                        spbag.AddSharedProperty(delcompid, Sydefen.Definitions.EnOcean.HelperFunctions.GetDeviceFunctionValueMeaningSpName(chan, fGroupIndex, function.key), typeof(string), null, null, null, false, false);
                                    }

                                    catch (Exception x)
                                    {
                                        SimpleTrace.Error("EnOcean Channel Trimmer Exception for function " + function.key + " of function group " + fGroupIndex + " of channel " + candidate.GetName() + ": " + x.Message);
                                    }
                                }
                            }
                            catch (Exception x)
                            {
                                SimpleTrace.Error("EnOcean Channel Trimmer Exception for function group " + fGroupIndex + " of channel " + candidate.GetName() + ": " + x.Message);
                            }
                        }
                    }

                    oldList.AddCandidate(candidate);
                }
                catch (Exception x)
                {
                    SimpleTrace.Error("EnOcean Channel Trimmer Exception for channel " + candidate.GetName() + ": " + x.Message);
                }
            }
            #endregion
        }

        /// <summary>
        /// Deletes the named point from the network through cfac, then removes it from the bag. A
        /// missing name is traced as an error. Any exception is traced and swallowed, so the
        /// remaining points and devices are still processed.
        /// </summary>
        private static void RemoveSp(ISharedPropertyCandidate candidate, Sydefen.Component.Definitions.Communication.ISharedPropertyBag spbag, Sydefen.Component.Definitions.Communication.IComponentCommunicationFacade cfac, string spName)
        {
            try
            {
                var exchange = spbag.GetSharedPropertyByInternalName(spName);
                if (exchange != null)
                {
                    cfac.DeleteSPFromNet(exchange);

                    spbag.RemoveSharedProperty(exchange);

                }
                else
                    SimpleTrace.Error("EnOcean Trimmer - Remove Error for channel " + candidate.GetName() + ". SP not found: " + spName);
            }
            catch (Exception x)
            {
                SimpleTrace.Error("EnOcean - Remove Exception for channel " + candidate.GetName() + ". SP = " + spName + " :" + x.Message);
            }
        }

        /// <summary>
        /// Walks oldList, and for each candidate that newList.GetCandidate matches, copies the new
        /// data into the old object, so oldList keeps its object while taking on the new settings.
        /// Old candidates without a match are appended to RemoveCandidates. Afterwards every
        /// newList entry for which oldList.Contains returns false goes into NewCandidates for Trim
        /// to create.
        /// </summary>
        static private void CompareListsAndUpdateEqualSharedProperties(Sydefen.Definitions.SharedPropertyCandidate.ISharedPropertyCandidateList newList,
                                                                       Sydefen.Definitions.SharedPropertyCandidate.ISharedPropertyCandidateList oldList,
                                                                       List<ISharedPropertyCandidate> NewCandidates,
                                                                       List<ISharedPropertyCandidate> RemoveCandidates,
                                                                       Sydefen.Component.Definitions.Communication.ISharedPropertyBag spbag,
                                                                       Sydefen.Definitions.EnOcean.Driver driver)
        {
            #region findequalities
            // Swap holds renames whose target name is already taken in the bag, keyed by the
            // point's current name; SwapNames resolves them together after the loop.
            Hashtable Swap = new Hashtable();

            IEnumerator it = oldList.GetSharedPropertyCandidateListEnumerator();
            while (it.MoveNext())
            {
                ISharedPropertyCandidate oldCandidate = (ISharedPropertyCandidate)it.Current;
                ISharedPropertyCandidate newCandidate = newList.GetCandidate(oldCandidate);
                if (newCandidate != null)
                {
                    EnOceanDevice oldChan = (EnOceanDevice)oldCandidate;
                    EnOceanDevice newChan = (EnOceanDevice)newCandidate;
                    string oldName = oldChan.Name;
                    string newName = newChan.Name;

                    // The clones are taken before CopyFrom overwrites the old device with the new
                    // one's data; oldchanCopy keeps the old name and structure needed to rebuild
                    // the old point names.
                    var oldchanCopy = (EnOceanDevice)oldChan.Clone();
                    var newChanCopy = (EnOceanDevice)newChan.Clone();

                    oldCandidate.CopyFrom(newCandidate);

                    // Points are renamed only when the device name changed; an unchanged name
                    // leaves every point name as it is.
                    if (oldName != newName)
                    {
                        StringList OldSPs = new StringList();
                        StringList NewSPs = new StringList();

                        if (driver == Driver.ATTEMS)
                        {
                            int fGroupIndex = 0;
                            // Both name lists are built from the old device's groups and function
                            // keys, so old and new names differ only through what the helpers take
                            // from the device copies.
                            foreach (FunctionGroup fg in oldchanCopy.FunctionGroups)
                            {
                                fGroupIndex++;
                                foreach (Function function in fg.functions)
                                {
                                    if (oldchanCopy.IsEepOfType(EepMainTypes.Switch) && newChanCopy.IsEepOfType(EepMainTypes.Switch))
                                    {
                                        OldSPs.Add(Sydefen.Definitions.EnOcean.HelperFunctions.GetDeviceFunctionSpNameSwitchSpecific(oldchanCopy, fGroupIndex, function.key, "SpSuffixSwitchSpecificPressed"));
                                        OldSPs.Add(Sydefen.Definitions.EnOcean.HelperFunctions.GetDeviceFunctionSpNameSwitchSpecific(oldchanCopy, fGroupIndex, function.key, "SpSuffixSwitchSpecificReleased"));
                                    }

                                    OldSPs.Add(Sydefen.Definitions.EnOcean.HelperFunctions.GetDeviceFunctionSpName(oldchanCopy, fGroupIndex, function.key));
                                    OldSPs.Add(Sydefen.Definitions.EnOcean.HelperFunctions.GetDeviceFunctionValueMeaningSpName(oldchanCopy, fGroupIndex, function.key));

                                    if (oldchanCopy.IsEepOfType(EepMainTypes.Switch) && newChanCopy.IsEepOfType(EepMainTypes.Switch))
                                    {
                                        NewSPs.Add(Sydefen.Definitions.EnOcean.HelperFunctions.GetDeviceFunctionSpNameSwitchSpecific(newChanCopy, fGroupIndex, function.key, "SpSuffixSwitchSpecificPressed"));
                                        NewSPs.Add(Sydefen.Definitions.EnOcean.HelperFunctions.GetDeviceFunctionSpNameSwitchSpecific(newChanCopy, fGroupIndex, function.key, "SpSuffixSwitchSpecificReleased"));
                                    }

                                    NewSPs.Add(Sydefen.Definitions.EnOcean.HelperFunctions.GetDeviceFunctionSpName(newChanCopy, fGroupIndex, function.key));
                                    NewSPs.Add(Sydefen.Definitions.EnOcean.HelperFunctions.GetDeviceFunctionValueMeaningSpName(newChanCopy, fGroupIndex, function.key));
                                }
                            }
                        }

                        // Old and new names are paired by position, so both lists need the same
                        // length and order. Switch-specific names are only listed when old and new
                        // are both switches, so a change in switch type keeps the pairing intact.
                        for (int i = 0; i < OldSPs.Count; i++)
                        {
                            if (OldSPs[i] != NewSPs[i])
                            {
                                Sydefen.Component.Definitions.Communication.SharedProperty spne = spbag.GetSharedPropertyByInternalName(OldSPs[i]);
                                if (spne != null)
                                {
                                    // If the target name is already in use, for example when
                                    // devices A and B trade names, renaming A's point at once
                                    // would clash with B's. In that case the pair is recorded in
                                    // Swap; otherwise the point is renamed directly by its SPID.
                                    if (spbag.ExistSharedProperty(NewSPs[i]))
                                    {
                                        Sydefen.Component.Definitions.SwapCandidate sc = Sydefen.Component.Definitions.SwapCandidate.Create(spne.SPID, spne.Name, (string)NewSPs[i]);

                                        Swap[spne.Name] = sc;
                                    }
                                    else
                                        spbag.ChangeSharedPropertyName(spne.SPID, spne.Name, (string)NewSPs[i]);
                                }
                                else
                                    SimpleTrace.Warning("Shared Property not found: " + OldSPs[i]);
                            }
                        }
                    }
                }
                else
                    RemoveCandidates.Add(oldCandidate);
            }
            #endregion

            // Called once, after every direct rename is done, with all clashes collected; an empty
            // Swap is passed as well.
            Component.Definitions.SharedPropertyCandidateUtils.SwapNames(spbag, Swap);

            #region NewCandidates
            // Entries for which oldList.Contains returns false become NewCandidates, which Trim
            // then creates and adds to oldList.
            it = newList.GetSharedPropertyCandidateListEnumerator();
            while (it.MoveNext())
            {
                ISharedPropertyCandidate newCandidate = (ISharedPropertyCandidate)it.Current;

                if (!oldList.Contains(newCandidate))
                {
                    NewCandidates.Add(newCandidate);
                }
            }
            #endregion
        }


    }
}
