/*
 * Brings a component's shared properties and its stored channel list (oldList) in line with a
 * freshly edited channel list (newList). Trim first collects old channels that are missing from
 * newList or whose component type changed. It deletes their three points from the network and the
 * bag and drops those channels from oldList. CompareListsAndUpdateEqualSharedProperties then
 * copies new settings into the kept channels and renames their points when a channel name changed.
 * It defers name exchanges between existing points into a swap table, and it collects channels
 * that are not yet in oldList. Finally Trim creates three boolean points per new button or LED
 * channel, wired to the matching callback, and adds each such channel to oldList.
 */
using Sydefen.Component.Definitions.Communication;
using Sydefen.Component.Definitions;
using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.SharedPropertyCandidate;
using System.Collections;
using Sydefen.Definitions.Lutron;
using System;
using System.Collections.Generic;

namespace Sydefen.ComponentProvider.Components.Lutron
{
    public class LutronSharedPropertyCandidateListTrimmer
    {
        /// <summary>
        /// Each of the six delegates becomes the receive callback of one point kind. Button
        /// channels use the first three and LED channels use the last three. oldList is changed in
        /// place, and by the end it mirrors newList.
        /// </summary>
        public static void Trim(
                    GetComponentIDDelegate delcompid
                    , ISharedPropertyBag spbag
                    , SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate buttonPressRelease
                    , SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate buttonHoldRelease
                    , SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate buttonMultiTap
                    , SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate ledOnOff
                    , SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate ledFlash
                    , SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate ledFlashRapid
                    , ISharedPropertyCandidateList newList
                    , ISharedPropertyCandidateList oldList
                    , IComponentCommunicationFacade cfac)
        {
            // Vorher is filled by the compare step with channels needing new points. Nachher holds
            // the channels whose points are deleted.
            List<ISharedPropertyCandidate> Vorher = new List<ISharedPropertyCandidate>();
            List<ISharedPropertyCandidate> Nachher = new List<ISharedPropertyCandidate>();

            // Channels gone from the new list, or whose component type changed, lose their points first, before a kept channel can take over their names.
            System.Collections.IEnumerator removedEnumerator = oldList.GetSharedPropertyCandidateListEnumerator();
            while (removedEnumerator.MoveNext())
            {
                ISharedPropertyCandidate removedCandidate = (ISharedPropertyCandidate)removedEnumerator.Current;
                ISharedPropertyCandidate keptCandidate = newList.GetCandidate(removedCandidate);
                // Both candidates are cast to LutronDeviceComponent. A candidate of any other type
                // throws here, outside every try block, and aborts the whole Trim.
                if (keptCandidate == null || ((LutronDeviceComponent)keptCandidate).ComponentType != ((LutronDeviceComponent)removedCandidate).ComponentType)
                {
                    Nachher.Add(removedCandidate);
                }
            }

            // An exception for one channel is logged and the loop moves on to the next, so one bad
            // channel doesn't stop the others from being removed.
            foreach (var item in Nachher)
            {
                try
                {
                    LutronDeviceComponent chan = (LutronDeviceComponent)item;
                    if (chan.ComponentType == Sydefen.Definitions.Lutron.ComponentTypes.RadioRa2SelectKeypadButton)
                    {
                        LutronSharedPropertyCandidateListTrimmer.RemoveSp(item, spbag, cfac, "SpSuffixButtonPressRelease");
                        LutronSharedPropertyCandidateListTrimmer.RemoveSp(item, spbag, cfac, "SpSuffixButtonHoldRelease");
                        LutronSharedPropertyCandidateListTrimmer.RemoveSp(item, spbag, cfac, "SpSuffixButtonMultiTap");
                    }
                    else if (chan.ComponentType == Sydefen.Definitions.Lutron.ComponentTypes.RadioRa2SelectKeypadLed)
                    {
                        LutronSharedPropertyCandidateListTrimmer.RemoveSp(item, spbag, cfac, "SpSuffixLedOnOff");
                        LutronSharedPropertyCandidateListTrimmer.RemoveSp(item, spbag, cfac, "SpSuffixLedFlash");
                        LutronSharedPropertyCandidateListTrimmer.RemoveSp(item, spbag, cfac, "SpSuffixLedFlashRapid");
                    }
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error("Lutron Channel Trimmer - Remove Error for channel " + item.GetName() + ": " + ex.Message);
                }


                // Runs outside the try, so the channel leaves oldList even when deleting its
                // points failed.
                oldList.RemoveCandidate(item);
            }

            // Runs after the removals, so renamed points cannot collide with the points of removed channels.
            LutronSharedPropertyCandidateListTrimmer.CompareListsAndUpdateEqualSharedProperties(newList, oldList, Vorher, Nachher, spbag);

            // Point names come from the channel via GetSpNameFromChannelName, so they line up with
            // what RemoveSp and the compare step later look up under the same suffix.
            foreach (var item in Vorher)
            {
                LutronDeviceComponent chan = (LutronDeviceComponent)item;
                try
                {
                    if (chan.ComponentType == Sydefen.Definitions.Lutron.ComponentTypes.RadioRa2SelectKeypadButton)
                    {
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(chan, "SpSuffixButtonPressRelease"),
                                                typeof(DataPointBooleanValue),
                                            new Type[] { typeof(DataPointBooleanValue) },
                                            buttonPressRelease, null, false, false);
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(chan, "SpSuffixButtonHoldRelease"),
                                                typeof(DataPointBooleanValue),
                                            new Type[] { typeof(DataPointBooleanValue) },
                                            buttonHoldRelease, null, false, false);
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(chan, "SpSuffixButtonMultiTap"),
                                                typeof(DataPointBooleanValue),
                                            new Type[] { typeof(DataPointBooleanValue) },
                                            buttonMultiTap, null, false, false);


                    }
                    else if (chan.ComponentType == Sydefen.Definitions.Lutron.ComponentTypes.RadioRa2SelectKeypadLed)
                    {
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(chan, "SpSuffixLedOnOff"),
                                                typeof(DataPointBooleanValue),
                                            new Type[] { typeof(DataPointBooleanValue) },
                                            ledOnOff, null, false, false);
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(chan, "SpSuffixLedFlash"),
                                                typeof(DataPointBooleanValue),
                                            new Type[] { typeof(DataPointBooleanValue) },
                                            ledFlash, null, false, false);
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(chan, "SpSuffixLedFlashRapid"),
                                                typeof(DataPointBooleanValue),
                                            new Type[] { typeof(DataPointBooleanValue) },
                                            ledFlashRapid, null, false, false);

                    }
                    // Inside the try, so a channel whose point creation throws is not added to
                    // oldList. Any point it had already added before the throw stays in the bag.
                    oldList.AddCandidate(item);
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error("Lutron SP Trimmer - error adding component " + chan.DeviceId.ToString() + "/" + chan.ComponentNumber.ToString() + ": " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Derives the internal name from the channel and the suffix. It logs rather than throws
        /// when the point is missing or removal fails, so the caller can always go on to the next
        /// suffix.
        /// </summary>
        private static void RemoveSp(ISharedPropertyCandidate candidate,
                                    ISharedPropertyBag spbag,
                                    IComponentCommunicationFacade cfac,
                                    string spSuffix)
        {
            string sSPName = HelperFunctions.GetSpNameFromChannelName((LutronDeviceComponent) candidate, spSuffix);


            try
            {
                var sp = spbag.GetSharedPropertyByInternalName(sSPName);
                if (sp != null)
                {
                    // The point is deleted from the network while it is still registered in the
                    // bag, and only after that removed from the bag.
                    cfac.DeleteSPFromNet(sp);
                    spbag.RemoveSharedProperty(sp);
                }
                else
                {
                    SimpleTrace.Error("Lutron Channel Trimmer - Remove Error for channel " + candidate.GetName() + ". SP not found: " + sSPName);
                }

            }
            catch (Exception ex)
            {
                SimpleTrace.Error("Lutron Channel Trimmer - Remove Exception for channel " + candidate.GetName() + ". SP = " + sSPName + " :" + ex.Message);
            }
        }

        /// <summary>
        /// NewCandidates and RemoveCandidates are filled through the caller's lists. spbag is
        /// renamed in place, and each kept old candidate takes over the new candidate's data
        /// through CopyFrom.
        /// </summary>
        private static void CompareListsAndUpdateEqualSharedProperties(
                        ISharedPropertyCandidateList newList
                        , ISharedPropertyCandidateList oldList
                        , List<ISharedPropertyCandidate> NewCandidates
                        , List<ISharedPropertyCandidate> RemoveCandidates
                        , ISharedPropertyBag spbag)
        {
            // Name exchanges are collected here, keyed by the point's current name, and resolved
            // together after the loop. A later entry for the same name replaces an earlier one.
            Hashtable swaps = new Hashtable();
            IEnumerator en = oldList.GetSharedPropertyCandidateListEnumerator();
            while (en.MoveNext())
            {
                // are candidates in both old and new list?
                var oldc = (ISharedPropertyCandidate)en.Current;
                // GetCandidate pairs an old channel with its match in newList. A null result means
                // the channel is gone, and it is queued for removal.
                var newc = newList.GetCandidate(oldc);

                if (newc != null)
                {
                    // Namensänderung, keinesfalls die Mapppings in trash ewerfen und neu anlegen
                    string
                        sBeforeChange = oldc.GetName(),
                        sAfterChange = newc.GetName();
                    LutronDeviceComponent ldcOld = (LutronDeviceComponent) oldc;
                    LutronDeviceComponent ldcNew = (LutronDeviceComponent) newc;

                    // Clones are taken before CopyFrom overwrites oldc, so names derived from
                    // ldcObeforeUpdate still reflect the channel's previous state.
                    LutronDeviceComponent ldcObeforeUpdate = (LutronDeviceComponent) ldcOld.Clone();
                    LutronDeviceComponent ldcNafterUpdate = (LutronDeviceComponent) ldcNew.Clone();

                    StringList BeforeUpdateSpChanNames = new StringList(), AfterUpdateSpChanNames = new StringList();

                    if (ldcOld.ComponentType != ldcNew.ComponentType)
                    {
                        // wenn z.B. ein Tastsensor-Kanal in eine LED-Kanal gewechselt wird
                        RemoveCandidates.Add(oldc);
                        NewCandidates.Add(newc);
                        continue;
                    }

                    // hole alte Werte ab
                    oldc.CopyFrom(newc);

                    // Points are only renamed when the channel name itself changed. A channel with
                    // the same name keeps its points untouched after CopyFrom.
                    if (sBeforeChange != sAfterChange)
                    {
                        // Despite the names, AfterUpdateSpChanNames holds the names derived from
                        // the old clone (the current point names), and BeforeUpdateSpChanNames
                        // holds those from the new clone (the target names). Both lists are filled
                        // in the same suffix order, so matching indices refer to the same point
                        // kind.
                        if (ldcNafterUpdate.ComponentType == Sydefen.Definitions.Lutron.ComponentTypes.RadioRa2SelectKeypadButton)
                        {
                            AfterUpdateSpChanNames.Add(HelperFunctions.GetSpNameFromChannelName(ldcObeforeUpdate, "SpSuffixButtonPressRelease"));
                            AfterUpdateSpChanNames.Add(HelperFunctions.GetSpNameFromChannelName(ldcObeforeUpdate, "SpSuffixButtonHoldRelease"));
                            AfterUpdateSpChanNames.Add(HelperFunctions.GetSpNameFromChannelName(ldcObeforeUpdate, "SpSuffixButtonMultiTap"));


                            BeforeUpdateSpChanNames.Add(HelperFunctions.GetSpNameFromChannelName(ldcNafterUpdate, "SpSuffixButtonPressRelease"));
                            BeforeUpdateSpChanNames.Add(HelperFunctions.GetSpNameFromChannelName(ldcNafterUpdate, "SpSuffixButtonHoldRelease"));
                            BeforeUpdateSpChanNames.Add(HelperFunctions.GetSpNameFromChannelName(ldcNafterUpdate, "SpSuffixButtonMultiTap"));
                        }
                        else if (ldcNafterUpdate.ComponentType == Sydefen.Definitions.Lutron.ComponentTypes.RadioRa2SelectKeypadLed)
                        {
                            AfterUpdateSpChanNames.Add(HelperFunctions.GetSpNameFromChannelName(ldcObeforeUpdate, "SpSuffixLedOnOff"));
                            AfterUpdateSpChanNames.Add(HelperFunctions.GetSpNameFromChannelName(ldcObeforeUpdate, "SpSuffixLedFlash"));
                            AfterUpdateSpChanNames.Add(HelperFunctions.GetSpNameFromChannelName(ldcObeforeUpdate, "SpSuffixLedFlashRapid"));

                            BeforeUpdateSpChanNames.Add(HelperFunctions.GetSpNameFromChannelName(ldcNafterUpdate, "SpSuffixLedOnOff"));
                            BeforeUpdateSpChanNames.Add(HelperFunctions.GetSpNameFromChannelName(ldcNafterUpdate, "SpSuffixLedFlash"));
                            BeforeUpdateSpChanNames.Add(HelperFunctions.GetSpNameFromChannelName(ldcNafterUpdate, "SpSuffixLedFlashRapid"));

                        }

                        // For a type that is neither button nor LED both lists stay empty, and
                        // nothing is renamed.
                        for (int iKk = 0; iKk < AfterUpdateSpChanNames.Count; iKk++)
                        {
                            if (AfterUpdateSpChanNames[iKk] != BeforeUpdateSpChanNames[iKk])
                            {
                                var sp = spbag.GetSharedPropertyByInternalName(AfterUpdateSpChanNames[iKk]);
                                if (sp != null)
                                {

                                    // When the target name is already used, for example because
                                    // channels A and B exchanged names, a direct rename would
                                    // collide with B's point. In that case a swap is recorded and
                                    // resolved later. Otherwise the point is renamed at once,
                                    // keeping its SPID.
                                    if (spbag.ExistSharedProperty(BeforeUpdateSpChanNames[iKk]))
                                    {

                                        // vertausche alte und neue Namen
                                        SwapCandidate tswap = SwapCandidate.Create(sp.SPID, sp.Name, BeforeUpdateSpChanNames[iKk]);
                                        swaps[sp.Name] = tswap;
                                    }
                                    else
                                    {
                                        // einfach nur umbenennen
                                        spbag.ChangeSharedPropertyName(sp.SPID, sp.Name, BeforeUpdateSpChanNames[iKk]);
                                    }
                                }
                                else
                                {
                                    // A point missing under its old name only logs a warning, and
                                    // the remaining suffixes are still processed.
                                    SimpleTrace.Warning("Shared Property not found: " + AfterUpdateSpChanNames[iKk]);
                                }

                            }
                        }
                    }




                }
                else
                {
                    RemoveCandidates.Add(oldc);
                }
            }

            // falls es Swaps gibt, dann jetzt aufelösen
            SharedPropertyCandidateUtils.SwapNames(spbag, swaps);

            // Any channel in newList that oldList does not contain is treated as new and gets its
            // points created by the caller.
            IEnumerator newen = newList.GetSharedPropertyCandidateListEnumerator();
            while (newen.MoveNext())
            {
                var newc = (ISharedPropertyCandidate)newen.Current;
                if (!oldList.Contains(newc))
                {
                    NewCandidates.Add(newc);
                }
            }
        }


    }
}
