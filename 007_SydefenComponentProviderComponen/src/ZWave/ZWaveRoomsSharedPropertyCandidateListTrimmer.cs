/*
 * Keeps the stored room list, and the shared properties each room owns, in step with a newly
 * supplied room list. Trim first deletes the properties of rooms the new list no longer holds and
 * drops those rooms from oldList. CompareListsAndUpdateEqualSharedProperties then copies new data
 * into rooms found in both lists, renames their properties when a room's name changed, and
 * collects rooms found only in the new list. Trim then registers properties for those rooms and
 * adds them to oldList, so oldList ends up matching newList. Properties are created, renamed or
 * deleted only when the driver is Engine2016, but the lists are updated for every driver.
 */
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using static Sydefen.Component.Definitions.Communication.SharedProperty;
using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.SharedPropertyCandidate;
using Sydefen.Definitions.ZWave;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Sydefen.ComponentProvider.Components.ZWave
{
    // Driver is the Z-Wave driver enum, not the Sydefen.Driver namespace.
    using Driver = Sydefen.Definitions.ZWave.Driver;

    public class ZWaveRoomsSharedPropertyCandidateListTrimmer
    {
        public static void Trim(GetComponentIDDelegate delcompid, ISharedPropertyBag spbag, Driver driver, ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, IComponentCommunicationFacade cfac)
        {
            // Filled by CompareListsAndUpdateEqualSharedProperties with the rooms oldList does not
            // contain, and read only after that call returns.
            List<ISharedPropertyCandidate> NewCandidates = new List<ISharedPropertyCandidate>();
            List<ISharedPropertyCandidate> RemoveCandidates = new List<ISharedPropertyCandidate>();
            // Channels gone from the new list lose their points first, before a kept channel can take over their names.
            RemoveCandidates.AddRange(SharedPropertyCandidateUtils.GetRemovedCandidates(newList, oldList));

            foreach (ISharedPropertyCandidate candidate in RemoveCandidates)
            {
                ZWaveRoom room = (ZWaveRoom)candidate;
                // Each room owns four properties, named by GetRoomSpName from the room and a
                // suffix key. The same four keys are used for removing, renaming and creating, so
                // all three places must change together.
                if (driver == Driver.Engine2016)
                {
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetRoomSpName(room, "SpSuffixRoomHumidity"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetRoomSpName(room, "SpSuffixRoomLight"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetRoomSpName(room, "SpSuffixRoomTemperature"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetRoomSpName(room, "SpSuffixRoomThermostat"));
                }
                // The room leaves oldList for any driver, even when a property could not be
                // removed, because RemoveSp logs its failures and does not throw them.
                oldList.RemoveCandidate(candidate);
            }

            // Runs after the removals, so renamed points cannot collide with the points of removed channels.
            CompareListsAndUpdateEqualSharedProperties(newList, oldList, NewCandidates, RemoveCandidates, spbag, driver);

            foreach (var candidate in NewCandidates)
            {
                ZWaveRoom room = (ZWaveRoom)candidate;
                if (driver == Driver.Engine2016)
                {
                    // Every new room gets its four properties with a two-octet float data point
                    // type and no receive handler, under the same names that removal and renaming
                    // build.
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetRoomSpName(room, "SpSuffixRoomHumidity"), typeof(DataPoint2OctetFloatValue), null, null, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetRoomSpName(room, "SpSuffixRoomLight"), typeof(DataPoint2OctetFloatValue), null, null, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetRoomSpName(room, "SpSuffixRoomTemperature"), typeof(DataPoint2OctetFloatValue), null, null, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetRoomSpName(room, "SpSuffixRoomThermostat"), typeof(DataPoint2OctetFloatValue), null, null, null, false, false);
                }
                // The room is added after its properties, so a later Trim finds it in oldList and
                // can rename or remove them.
                oldList.AddCandidate(candidate);
            }
        }

        /// <summary>
        /// Deletes one property, first from the network through the facade and then from the bag. A
        /// missing property or any exception is only logged, so one failure does not stop the other
        /// removals. If DeleteSPFromNet throws, the property stays in the bag.
        /// </summary>
        private static void RemoveSp(ISharedPropertyCandidate candidate, ISharedPropertyBag spbag, IComponentCommunicationFacade cfac, string spName)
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
                    SimpleTrace.Error("ZWave Trimmer - Remove Error for channel " + candidate.GetName() + ". SP not found: " + spName);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("ZWave - Remove Exception for channel " + candidate.GetName() + ". SP = " + spName + " :" + ex.Message);
            }
        }

        /// <summary>
        /// Compares the Candidate Lists and updates the equal SharedProperties for overgiven candidates
        /// </summary>
        private static void CompareListsAndUpdateEqualSharedProperties(ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, List<ISharedPropertyCandidate> NewCandidates, List<ISharedPropertyCandidate> RemoveCandidates, ISharedPropertyBag spbag, Driver driver)
        {
            // Maps a property's current name to a SwapCandidate for each rename whose target name
            // is still taken. Assigning by key keeps one entry per name, where Hashtable.Add would
            // throw on a repeat.
            Hashtable Swaps = new Hashtable();

            IEnumerator enumerator = oldList.GetSharedPropertyCandidateListEnumerator();
            while (enumerator.MoveNext())
            {
                ISharedPropertyCandidate candidate = (ISharedPropertyCandidate)enumerator.Current;

                // Finds the matching room in the new list, or returns null when the room is gone.
                ISharedPropertyCandidate candidate2 = newList.GetCandidate(candidate);
                if (candidate2 != null)
                {
                    ZWaveRoom oldroom = (ZWaveRoom)candidate;
                    ZWaveRoom newroom = (ZWaveRoom)candidate2;

                    string oldName = oldroom.Name;
                    string newName = newroom.Name;

                    // The clones are taken before CopyFrom overwrites the old room with the new
                    // data. Without them, the old property names would be built from the new name
                    // and no rename would be seen.
                    ZWaveRoom oldRoomClone = (ZWaveRoom)oldroom.Clone();
                    ZWaveRoom newRoomClone = (ZWaveRoom)newroom.Clone();

                    // Runs for every matched room, renamed or not, and for any driver.
                    candidate.CopyFrom(candidate2);

                    if (oldName != newName)
                    {
                        StringList oldspnames = new StringList();
                        StringList newspnames = new StringList();
                        if (driver == Driver.Engine2016)
                        {
                            oldspnames.Add(HelperFunctions.GetRoomSpName(oldRoomClone, "SpSuffixRoomHumidity"));
                            oldspnames.Add(HelperFunctions.GetRoomSpName(oldRoomClone, "SpSuffixRoomLight"));
                            oldspnames.Add(HelperFunctions.GetRoomSpName(oldRoomClone, "SpSuffixRoomTemperature"));
                            oldspnames.Add(HelperFunctions.GetRoomSpName(oldRoomClone, "SpSuffixRoomThermostat"));
                            newspnames.Add(HelperFunctions.GetRoomSpName(newRoomClone, "SpSuffixRoomHumidity"));
                            newspnames.Add(HelperFunctions.GetRoomSpName(newRoomClone, "SpSuffixRoomLight"));
                            newspnames.Add(HelperFunctions.GetRoomSpName(newRoomClone, "SpSuffixRoomTemperature"));
                            newspnames.Add(HelperFunctions.GetRoomSpName(newRoomClone, "SpSuffixRoomThermostat"));
                        }

                        // Both name lists are filled in the same suffix order, so index i pairs a
                        // property's old and new name. For other drivers both lists are empty and
                        // the loop does nothing.
                        for (int i = 0; i < oldspnames.Count; i++)
                        {
                            if (oldspnames[i] != newspnames[i])
                            {
                                SharedProperty sp = spbag.GetSharedPropertyByInternalName(oldspnames[i]);
                                if (sp != null)
                                {
                                    //Say, through all GUIs to do a 'Swap', the following changes!!!
                                    if (spbag.ExistSharedProperty(newspnames[i]))
                                    {
                                        // Example: rooms A and B trade names. Renaming A's
                                        // humidity property to B's old name would clash while B's
                                        // property still holds it. So the change is queued, and
                                        // B's matching rename is queued in the same way.
                                        SwapCandidate sc = SwapCandidate.Create(sp.SPID, sp.Name, newspnames[i]);
                                        Swaps[sp.Name] = sc;
                                    }
                                    else
                                    {
                                        // The target name is free, so the rename takes effect at
                                        // once.
                                        spbag.ChangeSharedPropertyName(sp.SPID, sp.Name, newspnames[i]);
                                    }
                                }
                                else
                                {
                                    SimpleTrace.Warning("Shared Property not found: " + oldspnames[i]);
                                }

                            }
                        }
                    }
                }
                else
                {
                    RemoveCandidates.Add(candidate);
                }
            }

            // Called once, after every matched room has been handled, with all the queued swaps
            // together.
            SharedPropertyCandidateUtils.SwapNames(spbag, Swaps);

            //Now find all entries in list2 which are not in list1
            enumerator = newList.GetSharedPropertyCandidateListEnumerator();
            while (enumerator.MoveNext())
            {
                ISharedPropertyCandidate candidate = (ISharedPropertyCandidate)enumerator.Current;
                // Runs after the removals and updates, so it collects only rooms that oldList
                // never held, for Trim to create.
                if (!oldList.Contains(candidate))
                {
                    NewCandidates.Add(candidate);
                }
            }

        }
    }
}
