/*
 * Keeps a shared property bag in step with a changed list of modular devices, where each input or
 * output device owns its own shared properties plus a select and an is-selected property for each
 * pairing with a device of the other direction. Trim sorts both device lists into inputs and
 * outputs. It then lets CompareListsAndUpdateEqualSharedProperties copy fresh data into devices
 * found in both lists, rename their properties when a device name changed, and collect the devices
 * that vanished or appeared. Trim then deletes the properties of vanished devices through RemoveSp
 * and creates properties for new devices. It also edits the old list in place, removing vanished
 * devices and adding new ones.
 */
using System;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.LightwareModular;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.ComponentProvider.Components.LightwareModular
{
    /// <summary>
    /// Holds only static methods and no fields; all state lives in the passed candidate lists and
    /// the property bag.
    /// </summary>
    public class LightwareModularDevicesSharedPropertyCandidateListTrimmer
    {
        /// <summary>
        /// Compares 2 lists of shared property candidates and modifies the shared properties of the lists.
        /// This can be changeds names, added or removed properies.
        /// </summary>  
        /// <param name="delcompid">From Provider</param>
        /// <param name="spbag">From CommunicationDatenbaseWrapper</param>
        /// <param name="switchInputToOutput">From component</param>
        /// <param name="newList">From CommunicationDatenbaseWrapper</param>
        /// <param name="oldList">From CommunicationDatenbaseWrapper</param>
        /// <param name="cfac">From Provider</param>
        public static void Trim(GetComponentIDDelegate delcompid, ISharedPropertyBag spbag, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate switchInputToOutput, ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, IComponentCommunicationFacade cfac)
        {
            // compare new list with old list
            // 1. Make sure all existing shared properties are up to date.
            // 2. Create a list of new outputs
            // 3. Create a list of removed outputs

            System.Collections.Generic.List<ISharedPropertyCandidate> NewCandidates = new System.Collections.Generic.List<ISharedPropertyCandidate>();
            // The compare step fills these two lists: NewCandidates gets devices found only in the
            // new list, and RemoveCandidates gets old devices with no match in the new list.
            System.Collections.Generic.List<ISharedPropertyCandidate> RemoveCandidates = new System.Collections.Generic.List<ISharedPropertyCandidate>();
            // These are per-direction splits of both lists; a device whose ProductType is neither
            // Input nor Output lands in none of them and so takes part in no pairing.
            System.Collections.Generic.List<LightwareModularDevice> oldInputs = new System.Collections.Generic.List<LightwareModularDevice>();
            System.Collections.Generic.List<LightwareModularDevice> oldOutputs = new System.Collections.Generic.List<LightwareModularDevice>();
            System.Collections.Generic.List<LightwareModularDevice> newInputs = new System.Collections.Generic.List<LightwareModularDevice>();
            System.Collections.Generic.List<LightwareModularDevice> newOutputs = new System.Collections.Generic.List<LightwareModularDevice>();

            // The casts require both lists to be LightwareModularDeviceList instances; any other
            // implementation throws InvalidCastException here.
            foreach (LightwareModularDevice oldDev in ((LightwareModularDeviceList)oldList).Values)
            {
                if (oldDev.ProductType == Types.Input) oldInputs.Add(oldDev);
                else if (oldDev.ProductType == Types.Output) oldOutputs.Add(oldDev);
            }
            foreach (LightwareModularDevice newDev in ((LightwareModularDeviceList)newList).Values)
            {
                if (newDev.ProductType == Types.Input) newInputs.Add(newDev);
                else if (newDev.ProductType == Types.Output) newOutputs.Add(newDev);
            }

            // This runs before any removal or addition, so renames and swaps are already applied
            // to the bag, and the old list still holds every old device, when the name building
            // below starts.
            CompareListsAndUpdateEqualSharedProperties(newList, oldList, NewCandidates, RemoveCandidates, spbag, cfac, delcompid, newInputs, newOutputs, oldInputs, oldOutputs);


            // compare lists of removed and changed candidates with our lists to remove all sps after name change
            // Sps with changed device name are included in RemoveCandidates-list

            System.Collections.Generic.List<LightwareModularDevice> remainingInputs = new System.Collections.Generic.List<LightwareModularDevice>();
            System.Collections.Generic.List<LightwareModularDevice> remainingOutputs = new System.Collections.Generic.List<LightwareModularDevice>();

            // add devices of new list which are already included in old list to remaining lists
            foreach (LightwareModularDevice newDev in ((LightwareModularDeviceList)newList).Values)
            {
                // A new device counts as remaining when the old list contains it. The compare step
                // used the same Contains test to fill NewCandidates, so each new-list device ends
                // up either here or in NewCandidates, never both.
                if (oldList.Contains(newDev))
                {
                    if (newDev.ProductType == Types.Input) remainingInputs.Add(newDev);
                    else if (newDev.ProductType == Types.Output) remainingOutputs.Add(newDev);
                }
            }

            // For each vanished device, this deletes its own three properties, its pairings toward
            // every old device of the other direction, and the pairings owned by surviving devices
            // that point at it. Example: removing output X with old inputs A and B, where only A
            // survives, deletes X, X direct-select, X selected-channel, X-select-A and X-select-B
            // with their is-selected flags, and A-select-output-X with its flag.
            foreach (ISharedPropertyCandidate removeCandidate in RemoveCandidates)
            {
                LightwareModularDevice dev = (LightwareModularDevice)removeCandidate;

                if (dev.ProductType == Types.Output)
                {
                    // A name that is not in the bag only produces a trace message in RemoveSp and
                    // does not stop this loop.
                    RemoveSp(removeCandidate, spbag, cfac, HelperFunctions.GetOutputCentricSpName(dev.Name));
                    RemoveSp(removeCandidate, spbag, cfac, HelperFunctions.GetOutputCentricSpName(dev.Name, HelperFunctions.SuffixSelectInput, null, HelperFunctions.SuffixDirectSelect));
                    RemoveSp(removeCandidate, spbag, cfac, HelperFunctions.GetOutputCentricSpName(dev.Name, HelperFunctions.SuffixSelectInput, null, HelperFunctions.SuffixSelectedChannel));

                    // This iterates all old inputs, including ones that are also being removed, so
                    // every output-centric pairing the device could have is attempted.
                    foreach (LightwareModularDevice in_dev in oldInputs)
                    {
                        RemoveSp(removeCandidate, spbag, cfac, HelperFunctions.GetOutputCentricSpName(dev.Name, HelperFunctions.SuffixSelectInput, in_dev.Name));
                        RemoveSp(removeCandidate, spbag, cfac, HelperFunctions.GetOutputCentricSpName(dev.Name, HelperFunctions.SuffixSelectInput, in_dev.Name, HelperFunctions.SpSuffixIsSelected));
                    }
                    // Input-centric pairings that point at the removed output belong to surviving
                    // inputs. Those of removed inputs are deleted when that input's own candidate
                    // runs its oldOutputs loop.
                    foreach (LightwareModularDevice remainInput in remainingInputs)
                    {
                        RemoveSp(removeCandidate, spbag, cfac, HelperFunctions.GetInputCentricSpName(remainInput.Name, HelperFunctions.SuffixSelectOutput, dev.Name));
                        RemoveSp(removeCandidate, spbag, cfac, HelperFunctions.GetInputCentricSpName(remainInput.Name, HelperFunctions.SuffixSelectOutput, dev.Name, HelperFunctions.SpSuffixIsSelected));
                    }
                }
                else if (dev.ProductType == Types.Input)
                {
                    // This mirrors the output branch with input-centric and output-centric names
                    // exchanged.
                    RemoveSp(removeCandidate, spbag, cfac, HelperFunctions.GetInputCentricSpName(dev.Name));
                    RemoveSp(removeCandidate, spbag, cfac, HelperFunctions.GetInputCentricSpName(dev.Name, HelperFunctions.SuffixSelectOutput, null, HelperFunctions.SuffixDirectSelect));
                    RemoveSp(removeCandidate, spbag, cfac, HelperFunctions.GetInputCentricSpName(dev.Name, HelperFunctions.SuffixSelectOutput, null, HelperFunctions.SuffixSelectedChannel));

                    foreach (LightwareModularDevice out_dev in oldOutputs)
                    {
                        RemoveSp(removeCandidate, spbag, cfac, HelperFunctions.GetInputCentricSpName(dev.Name, HelperFunctions.SuffixSelectOutput, out_dev.Name));
                        RemoveSp(removeCandidate, spbag, cfac, HelperFunctions.GetInputCentricSpName(dev.Name, HelperFunctions.SuffixSelectOutput, out_dev.Name, HelperFunctions.SpSuffixIsSelected));
                    }
                    foreach (LightwareModularDevice remainOutput in remainingOutputs)
                    {
                        RemoveSp(removeCandidate, spbag, cfac, HelperFunctions.GetOutputCentricSpName(remainOutput.Name, HelperFunctions.SuffixSelectInput, dev.Name));
                        RemoveSp(removeCandidate, spbag, cfac, HelperFunctions.GetOutputCentricSpName(remainOutput.Name, HelperFunctions.SuffixSelectInput, dev.Name, HelperFunctions.SpSuffixIsSelected));
                    }
                }

                // The candidate leaves the old list only after its properties are gone from the
                // bag.
                oldList.RemoveCandidate(removeCandidate);
            }

            // New devices get the same property set that removal deletes. Example: old list {input
            // A, output X}, new list adds output Y; Y gets its three own properties, Y-select-A
            // with its flag from newInputs, and A-select-output-Y with its flag from
            // remainingInputs.
            foreach (ISharedPropertyCandidate newCandidate in NewCandidates)
            {
                LightwareModularDevice dev = (LightwareModularDevice)newCandidate;

                if (dev.ProductType == Types.Output)
                {
                    // The state property is bool and the selected-channel property is byte. Only
                    // the direct-select and pairing select properties get switchInputToOutput as
                    // their received-value callback; the direct-select one takes a byte and the
                    // pairing ones take an object.
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetOutputCentricSpName(dev.Name), typeof(bool));
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetOutputCentricSpName(dev.Name, HelperFunctions.SuffixSelectInput, null, HelperFunctions.SuffixDirectSelect), null, new Type[] { typeof(byte) }, switchInputToOutput);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetOutputCentricSpName(dev.Name, HelperFunctions.SuffixSelectInput, null, HelperFunctions.SuffixSelectedChannel), typeof(byte));

                    // newInputs holds both surviving and new inputs, so this covers every
                    // output-centric pairing. The input-centric side for new inputs is created
                    // when those inputs run their own branch, which is why the next loop uses only
                    // remainingInputs.
                    foreach (LightwareModularDevice in_dev in newInputs)
                    {
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetOutputCentricSpName(dev.Name, HelperFunctions.SuffixSelectInput, in_dev.Name), null, new Type[] { typeof(object) }, switchInputToOutput);
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetOutputCentricSpName(dev.Name, HelperFunctions.SuffixSelectInput, in_dev.Name, HelperFunctions.SpSuffixIsSelected), typeof(bool));
                    }
                    foreach (LightwareModularDevice remainInput in remainingInputs)
                    {
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetInputCentricSpName(remainInput.Name, HelperFunctions.SuffixSelectOutput, dev.Name), null, new Type[] { typeof(object) }, switchInputToOutput);
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetInputCentricSpName(remainInput.Name, HelperFunctions.SuffixSelectOutput, dev.Name, HelperFunctions.SpSuffixIsSelected), typeof(bool));
                    }
                }
                else if (dev.ProductType == Types.Input)
                {
                    // This mirrors the output branch, using newOutputs for input-centric pairings
                    // and remainingOutputs for the output-centric ones pointing at this input.
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetInputCentricSpName(dev.Name), typeof(bool));
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetInputCentricSpName(dev.Name, HelperFunctions.SuffixSelectOutput, null, HelperFunctions.SuffixDirectSelect), null, new Type[] { typeof(byte) }, switchInputToOutput);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetInputCentricSpName(dev.Name, HelperFunctions.SuffixSelectOutput, null, HelperFunctions.SuffixSelectedChannel), typeof(byte));

                    foreach (LightwareModularDevice out_dev in newOutputs)
                    {
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetInputCentricSpName(dev.Name, HelperFunctions.SuffixSelectOutput, out_dev.Name), null, new Type[] { typeof(object) }, switchInputToOutput);
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetInputCentricSpName(dev.Name, HelperFunctions.SuffixSelectOutput, out_dev.Name, HelperFunctions.SpSuffixIsSelected), typeof(bool));
                    }
                    foreach (LightwareModularDevice remainOutput in remainingOutputs)
                    {
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetOutputCentricSpName(remainOutput.Name, HelperFunctions.SuffixSelectInput, dev.Name), null, new Type[] { typeof(object) }, switchInputToOutput);
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetOutputCentricSpName(remainOutput.Name, HelperFunctions.SuffixSelectInput, dev.Name, HelperFunctions.SpSuffixIsSelected), typeof(bool));
                    }
                }

                // The candidate is added to the old list only after its properties exist in the
                // bag.
                oldList.AddCandidate(newCandidate);
            }

        }

        /// <summary>
        /// Removes a shared property from the spbag, if it exists. Otherwise it outputs an error to the trace.
        /// </summary>
        /// <param name="candidate">Just used to print candidate name with error message to trace.</param>
        private static void RemoveSp(ISharedPropertyCandidate candidate, ISharedPropertyBag spbag, IComponentCommunicationFacade cfac, string spName)
        {
            // The property is deleted from the network through the facade before it leaves the
            // bag. An exception from either step is caught and traced, so one failing name does
            // not abort the caller's removal loop.
            try
            {
                Sydefen.Component.Definitions.Communication.SharedProperty sp = spbag.GetSharedPropertyByInternalName(spName);
                if (sp != null)
                {
                    cfac.DeleteSPFromNet(sp);
                    spbag.RemoveSharedProperty(sp);
                }
                else
                {
                    Sydefen.Definitions.SimpleTrace.Error("MqttBroker Trimmer - Remove Error for channel " + candidate.GetName() + ". SP not found: " + spName);
                }
            }
            catch (Exception e)
            {
                Sydefen.Definitions.SimpleTrace.Error("MqttBroker Trimmer - Remove Exception for channel " + candidate.GetName() + ". SP = " + spName + " :" + e.Message);
            }
        }

        /// <summary>
        /// Compares the lists and updates equal shared properties
        /// List 1 is the new list
        /// List 2 should be copied into NewCandidates
        /// List 3 is the old list
        /// List 4 should be copied into RemoveCandidates
        /// </summary>
        private static void CompareListsAndUpdateEqualSharedProperties(ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList,
            System.Collections.Generic.List<ISharedPropertyCandidate> NewCandidates, System.Collections.Generic.List<ISharedPropertyCandidate> RemoveCandidates,
            ISharedPropertyBag spbag, IComponentCommunicationFacade cfac, GetComponentIDDelegate delcompid,
            System.Collections.Generic.List<LightwareModularDevice> InputsOfNewList, System.Collections.Generic.List<LightwareModularDevice> OutputsOfNewList,
            System.Collections.Generic.List<LightwareModularDevice> InputsOfOldList, System.Collections.Generic.List<LightwareModularDevice> OutputsOfOldList)
        {
            // This collects renames whose target name is already taken, keyed by the current
            // property name, so a later entry for the same name replaces an earlier one. All
            // entries are applied together after the loop.
            System.Collections.Hashtable swapCandidates = new System.Collections.Hashtable();


            // This walks the old list; vanished devices are only collected here and removed later
            // in Trim, so the list itself is not changed while this enumerator is in use.
            System.Collections.IEnumerator SPCListEnum = oldList.GetSharedPropertyCandidateListEnumerator();
            while (SPCListEnum.MoveNext())
            {
                ISharedPropertyCandidate oldSPC = (ISharedPropertyCandidate)SPCListEnum.Current;
                // GetCandidate yields the new-list entry matching this old entry, or null when
                // there is none. A matched pair can still differ in name, which the code below
                // handles.
                ISharedPropertyCandidate newSPC = newList.GetCandidate(oldSPC);
                if (newSPC != null)
                {
                    // The clones are taken before CopyFrom changes the old entry, so the old
                    // ProductType is still available when the old names are built.
                    LightwareModularDevice CloneOldSPC = (LightwareModularDevice)((LightwareModularDevice)oldSPC).Clone();
                    LightwareModularDevice CloneNewSPC = (LightwareModularDevice)((LightwareModularDevice)newSPC).Clone();
                    // Both names are read before the copy for the same reason, because the old
                    // entry's name may change with CopyFrom.
                    string oldName = oldSPC.GetName();
                    string newName = newSPC.GetName(); 
                    // Matched devices take their data from the new entry, so the old list holds
                    // current values without being rebuilt.
                    oldSPC.CopyFrom(newSPC);

                    // Only a name change needs work on the bag; if the name is unchanged, every
                    // derived property name stays valid.
                    if (oldName != newName)
                    {
                        // oldList1 and newList1 hold the property names before and after the
                        // rename, and the loop below pairs them by index.
                        StringList oldList1 = new StringList();
                        StringList newList1 = new StringList();

                        // Each side is built from its own clone's ProductType; a device of neither
                        // type leaves its list empty, and then no rename happens.
                        if (CloneOldSPC.ProductType == Types.Output)
                        {
                            oldList1.Add(HelperFunctions.GetOutputCentricSpName(oldName));
                            oldList1.Add(HelperFunctions.GetOutputCentricSpName(oldName, HelperFunctions.SuffixSelectInput, null, HelperFunctions.SuffixDirectSelect));
                            oldList1.Add(HelperFunctions.GetOutputCentricSpName(oldName, HelperFunctions.SuffixSelectInput, null, HelperFunctions.SuffixSelectedChannel));

                            // A renamed output lists its own select-input pairings and the
                            // input-centric pairings that point at it, both taken from the inputs
                            // of the new list.
                            foreach (LightwareModularDevice in_dev in InputsOfNewList)
                            {
                                oldList1.Add(HelperFunctions.GetOutputCentricSpName(oldName, HelperFunctions.SuffixSelectInput, in_dev.Name));
                                oldList1.Add(HelperFunctions.GetOutputCentricSpName(oldName, HelperFunctions.SuffixSelectInput, in_dev.Name, HelperFunctions.SpSuffixIsSelected));
                            }
                            foreach (LightwareModularDevice in_dev in InputsOfNewList)
                            {
                                oldList1.Add(HelperFunctions.GetInputCentricSpName(in_dev.Name, HelperFunctions.SuffixSelectOutput, oldName));
                                oldList1.Add(HelperFunctions.GetInputCentricSpName(in_dev.Name, HelperFunctions.SuffixSelectOutput, oldName, HelperFunctions.SpSuffixIsSelected));
                            }
                        }
                        else if (CloneOldSPC.ProductType == Types.Input)
                        {
                            oldList1.Add(HelperFunctions.GetInputCentricSpName(oldName));
                            oldList1.Add(HelperFunctions.GetInputCentricSpName(oldName, HelperFunctions.SuffixSelectOutput, null, HelperFunctions.SuffixDirectSelect));
                            oldList1.Add(HelperFunctions.GetInputCentricSpName(oldName, HelperFunctions.SuffixSelectOutput, null, HelperFunctions.SuffixSelectedChannel));

                            // Input renames build old and new names from the outputs of the new
                            // list, so each entry pairs with the newList1 entry at the same index.
                            foreach (LightwareModularDevice out_dev in OutputsOfNewList)
                            {
                                oldList1.Add(HelperFunctions.GetInputCentricSpName(oldName, HelperFunctions.SuffixSelectOutput, out_dev.Name));
                                oldList1.Add(HelperFunctions.GetInputCentricSpName(oldName, HelperFunctions.SuffixSelectOutput, out_dev.Name, HelperFunctions.SpSuffixIsSelected));
                            }
                            foreach (LightwareModularDevice out_dev in OutputsOfNewList)
                            {
                                oldList1.Add(HelperFunctions.GetOutputCentricSpName(out_dev.Name, HelperFunctions.SuffixSelectInput, oldName));
                                oldList1.Add(HelperFunctions.GetOutputCentricSpName(out_dev.Name, HelperFunctions.SuffixSelectInput, oldName, HelperFunctions.SpSuffixIsSelected));
                            }
                        }

                        // These entries are built in exactly the order of oldList1, so equal
                        // indexes name the same property before and after the rename; reordering
                        // either block would give properties the wrong names.
                        if (CloneNewSPC.ProductType == Types.Output)
                        {
                            newList1.Add(HelperFunctions.GetOutputCentricSpName(newName));
                            newList1.Add(HelperFunctions.GetOutputCentricSpName(newName, HelperFunctions.SuffixSelectInput, null, HelperFunctions.SuffixDirectSelect));
                            newList1.Add(HelperFunctions.GetOutputCentricSpName(newName, HelperFunctions.SuffixSelectInput, null, HelperFunctions.SuffixSelectedChannel));

                            foreach (LightwareModularDevice in_dev in InputsOfNewList)
                            {
                                newList1.Add(HelperFunctions.GetOutputCentricSpName(newName, HelperFunctions.SuffixSelectInput, in_dev.Name));
                                newList1.Add(HelperFunctions.GetOutputCentricSpName(newName, HelperFunctions.SuffixSelectInput, in_dev.Name, HelperFunctions.SpSuffixIsSelected));
                            }
                            foreach (LightwareModularDevice in_dev in InputsOfNewList)
                            {
                                newList1.Add(HelperFunctions.GetInputCentricSpName(in_dev.Name, HelperFunctions.SuffixSelectOutput, newName));
                                newList1.Add(HelperFunctions.GetInputCentricSpName(in_dev.Name, HelperFunctions.SuffixSelectOutput, newName, HelperFunctions.SpSuffixIsSelected));
                            }
                        }
                        else if (CloneNewSPC.ProductType == Types.Input)
                        {
                            newList1.Add(HelperFunctions.GetInputCentricSpName(newName));
                            newList1.Add(HelperFunctions.GetInputCentricSpName(newName, HelperFunctions.SuffixSelectOutput, null, HelperFunctions.SuffixDirectSelect));
                            newList1.Add(HelperFunctions.GetInputCentricSpName(newName, HelperFunctions.SuffixSelectOutput, null, HelperFunctions.SuffixSelectedChannel));

                            foreach (LightwareModularDevice out_dev in OutputsOfNewList)
                            {
                                newList1.Add(HelperFunctions.GetInputCentricSpName(newName, HelperFunctions.SuffixSelectOutput, out_dev.Name));
                                newList1.Add(HelperFunctions.GetInputCentricSpName(newName, HelperFunctions.SuffixSelectOutput, out_dev.Name, HelperFunctions.SpSuffixIsSelected));
                            }
                            foreach (LightwareModularDevice out_dev in OutputsOfNewList)
                            {
                                newList1.Add(HelperFunctions.GetOutputCentricSpName(out_dev.Name, HelperFunctions.SuffixSelectInput, newName));
                                newList1.Add(HelperFunctions.GetOutputCentricSpName(out_dev.Name, HelperFunctions.SuffixSelectInput, newName, HelperFunctions.SpSuffixIsSelected));
                            }
                        }

                        // Example: input A is renamed to B and there is one output X. This gives
                        // seven pairs: A's three own properties, A-select-X and its flag, and
                        // X-select-A and its flag. Each differing pair is either renamed or queued
                        // for a swap.
                        for (int i = 0; i < oldList1.Count; i++)
                        {
                            // Pairs whose names are equal are skipped, so they cost no bag
                            // operation.
                            if (oldList1[i] != newList1[i])
                            {
                                Sydefen.Component.Definitions.Communication.SharedProperty sp_o = spbag.GetSharedPropertyByInternalName(oldList1[i]);
                                if (sp_o != null)
                                {
                                    // entry already there
                                    if (spbag.ExistSharedProperty(newList1[i]))
                                    {
                                        // The target name already exists, so renaming now would
                                        // clash, and the change is queued instead. For example,
                                        // two devices that exchange names A and B each find the
                                        // other's name taken.
                                        Sydefen.Component.Definitions.SwapCandidate cand = Sydefen.Component.Definitions.SwapCandidate.Create(sp_o.SPID, sp_o.Name, newList1[i]);
                                        swapCandidates[sp_o.Name] = cand;
                                    }
                                    else   // update entry
                                    {
                                        // The target name is free, so the property is renamed
                                        // directly, addressed by its SPID and current name.
                                        spbag.ChangeSharedPropertyName(sp_o.SPID, sp_o.Name, newList1[i]);
                                    }
                                }
                                else
                                {
                                    // A missing old name is traced as a warning and skipped, and
                                    // the remaining pairs are still processed.
                                    Sydefen.Definitions.SimpleTrace.Warning("Shared Property not found: " + oldList1[i]);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // remove old entry
                    RemoveCandidates.Add(oldSPC);
                }
            }

            // The queued swaps are applied once, after every non-conflicting rename has been done
            // directly.
            SharedPropertyCandidateUtils.SwapNames(spbag, swapCandidates);

            //Compare the new list with the old list and check for all changed candidates
            System.Collections.IEnumerator candEnumerator = newList.GetSharedPropertyCandidateListEnumerator();
            // A new-list device that the old list does not contain becomes a new candidate. This
            // check runs after CopyFrom has updated the matched old entries.
            while (candEnumerator.MoveNext())
            {
                ISharedPropertyCandidate Candidate = (ISharedPropertyCandidate)candEnumerator.Current;
                if (!oldList.Contains(Candidate))
                {
                    NewCandidates.Add(Candidate);
                }
            }
        }
        //end compare
    }
}
