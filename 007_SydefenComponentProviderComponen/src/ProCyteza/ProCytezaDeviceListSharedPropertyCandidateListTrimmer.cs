/*
 * Brings the shared properties in a bag in line with a new ProCyteza device list, with oldList
 * serving as the record of channels that already have properties. Trim first finds old channels
 * that are missing from the new list or have a different device type, deletes their properties
 * through RemoveSp and drops them from oldList. CompareListsAndUpdateEqualSharedProperties then
 * updates the kept channels in place, renames their properties when the channel name changed, and
 * collects the channels not yet in oldList. Trim then creates properties for those channels, wires
 * each one to the trigger delegate for its suffix, and adds the channels to oldList. Each device
 * type keeps the same suffix set in the removal, rename and add steps.
 */
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.ProCyteza;
using Sydefen.Definitions.SharedPropertyCandidate;
using System;
using System.Collections;
using System.Collections.Generic;
using static Sydefen.Component.Definitions.Communication.SharedProperty;

namespace Sydefen.ComponentProvider.Components.ProCyteza
{


    /// <summary>
    /// Holds no state; all work is done by static methods on the bag, lists and facade that are
    /// passed in.
    /// </summary>
    public class ProCytezaDeviceListSharedPropertyCandidateListTrimmer
    {
        /// <summary>
        /// Makes oldList and spbag match newList; newList is only queried. Both lists must be
        /// ProCytezaDeviceList and their candidates ProCytezaDevice, or the casts throw
        /// InvalidCastException. delcompid is passed to every AddSharedProperty call. Each trigger
        /// delegate serves the properties of one suffix, and triggerOnOff is shared by the _OnOff
        /// property of all four types that have one.
        /// </summary>
        public static void Trim(GetComponentIDDelegate delcompid, ISharedPropertyBag spbag, ReceivedValueFromCommunicationFrameworkDelegate triggerOnOff, ReceivedValueFromCommunicationFrameworkDelegate triggerBrightness, ReceivedValueFromCommunicationFrameworkDelegate triggerBrightnessScaled, ReceivedValueFromCommunicationFrameworkDelegate triggerColorTemp, ReceivedValueFromCommunicationFrameworkDelegate triggerColor, ReceivedValueFromCommunicationFrameworkDelegate triggerColorR, ReceivedValueFromCommunicationFrameworkDelegate triggerColorG, ReceivedValueFromCommunicationFrameworkDelegate triggerColorB, ReceivedValueFromCommunicationFrameworkDelegate triggerPosition, ReceivedValueFromCommunicationFrameworkDelegate triggerPositionScaled, ReceivedValueFromCommunicationFrameworkDelegate triggerAngle,  ReceivedValueFromCommunicationFrameworkDelegate triggerTargetTemp, ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, IComponentCommunicationFacade cfac)
        {
            // Filled only by CompareListsAndUpdateEqualSharedProperties; it holds the channels
            // that get new properties in the last loop.
            List<ISharedPropertyCandidate> NewCandidates = new List<ISharedPropertyCandidate>();
            // Filled by the scan below and possibly by CompareListsAndUpdateEqualSharedProperties,
            // but the delete loop runs before that call, so later additions get no RemoveSp here.
            List<ISharedPropertyCandidate> RemoveCandidates = new List<ISharedPropertyCandidate>();



            // Channels gone from the new list, or whose device type changed, lose their points first, before a kept channel can take over their names.
            System.Collections.IEnumerator removedEnumerator = oldList.GetSharedPropertyCandidateListEnumerator();
            // Matches are collected first and removed in a second loop, so oldList is not changed
            // while its own enumerator is still running.
            while (removedEnumerator.MoveNext())
            {
                ISharedPropertyCandidate removedCandidate = (ISharedPropertyCandidate)removedEnumerator.Current;
                ISharedPropertyCandidate keptCandidate = newList.GetCandidate(removedCandidate);
                // A matching channel whose type changed counts as removed, because its old
                // property set differs from the one its new type needs.
                if (keptCandidate == null || ((ProCytezaDevice)keptCandidate).DeviceType != ((ProCytezaDevice)removedCandidate).DeviceType)
                {
                    RemoveCandidates.Add(removedCandidate);
                }
            }

            // The branch follows the removed candidate's old type, so the properties of the old
            // type are deleted. AnalogSensor, DigitalSensor and any other type have no branch and
            // lose no properties, but they are still taken out of oldList.
            foreach (ISharedPropertyCandidate candidate in RemoveCandidates)
            {
                ProCytezaDevice dev = (ProCytezaDevice)candidate;
                if (dev.DeviceType == ProCytezaDeviceTypes.LightDimmable)
                {
                    // Names are derived from the removed device with newList as the list argument,
                    // the same argument the add loop uses.
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(dev, "_OnOff", (ProCytezaDeviceList)newList));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(dev, "_Brightness", (ProCytezaDeviceList)newList));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(dev, "_BrightnessScaled", (ProCytezaDeviceList)newList));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(dev, "_Color", (ProCytezaDeviceList)newList));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(dev, "_ColorR", (ProCytezaDeviceList)newList));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(dev, "_ColorG", (ProCytezaDeviceList)newList));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(dev, "_ColorB", (ProCytezaDeviceList)newList));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(dev, "_ColorTemp", (ProCytezaDeviceList)newList));

                }
                else if (dev.DeviceType == ProCytezaDeviceTypes.Switch)
                {
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(dev, "_OnOff", (ProCytezaDeviceList)newList));
                }
                else if (dev.DeviceType == ProCytezaDeviceTypes.Shutter)
                {
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(dev, "_OnOff", (ProCytezaDeviceList)newList));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(dev, "_Position", (ProCytezaDeviceList)newList));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(dev, "_PositionScaled", (ProCytezaDeviceList)newList));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(dev, "_Angle", (ProCytezaDeviceList)newList));
                }
                else if (dev.DeviceType == ProCytezaDeviceTypes.Thermostat)
                {
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(dev, "_TargetTemp", (ProCytezaDeviceList)newList));
                }
                else if (dev.DeviceType == ProCytezaDeviceTypes.ContactSensor)
                {
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(dev, "_OnOff", (ProCytezaDeviceList)newList));
                }

                // The candidate leaves oldList, so the compare pass does not see it. A channel
                // whose type changed can then return through NewCandidates with the properties of
                // its new type.
                oldList.RemoveCandidate(candidate);
            }

            // Runs after the removals, so renamed points cannot collide with the points of removed channels.
            CompareListsAndUpdateEqualSharedProperties(newList, oldList, NewCandidates, RemoveCandidates, spbag);

            // Each new channel gets one property per suffix of its type. The value type and the
            // one accepted type are the same, for example bool for _OnOff, Byte for _Brightness
            // and _Position, ushort for _ColorTemp and _Angle, and float for _TargetTemp.
            foreach (ISharedPropertyCandidate candidate in NewCandidates)
            {
                ProCytezaDevice dev = (ProCytezaDevice)candidate;
                if (dev.DeviceType == ProCytezaDeviceTypes.LightDimmable)
                {
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(dev, "_OnOff", (ProCytezaDeviceList)newList), typeof(bool), new Type[] { typeof(bool) }, triggerOnOff, null, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(dev, "_Brightness", (ProCytezaDeviceList)newList), typeof(Byte), new Type[] { typeof(Byte) }, triggerBrightness, null, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(dev, "_BrightnessScaled", (ProCytezaDeviceList)newList), typeof(Byte), new Type[] { typeof(Byte) }, triggerBrightnessScaled, null, false);
                    // _Color carries the full RGB value as DataPoint3OctetRGBValue, while _ColorR,
                    // _ColorG and _ColorB expose each channel as its own Byte property.
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(dev, "_Color", (ProCytezaDeviceList)newList), typeof(DataPoint3OctetRGBValue), new Type[] { typeof(DataPoint3OctetRGBValue) }, triggerColor, null, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(dev, "_ColorR", (ProCytezaDeviceList)newList), typeof(Byte), new Type[] { typeof(Byte) }, triggerColorR, null, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(dev, "_ColorG", (ProCytezaDeviceList)newList), typeof(Byte), new Type[] { typeof(Byte) }, triggerColorG, null, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(dev, "_ColorB", (ProCytezaDeviceList)newList), typeof(Byte), new Type[] { typeof(Byte) }, triggerColorB, null, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(dev, "_ColorTemp", (ProCytezaDeviceList)newList), typeof(ushort), new Type[] { typeof(ushort) }, triggerColorTemp, null, false);
                }
                else if (dev.DeviceType == ProCytezaDeviceTypes.Switch)
                {
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(dev, "_OnOff", (ProCytezaDeviceList)newList), typeof(bool), new Type[] { typeof(bool) }, triggerOnOff, null, false);
                }
                else if (dev.DeviceType == ProCytezaDeviceTypes.Shutter)
                {
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(dev, "_OnOff", (ProCytezaDeviceList)newList), typeof(bool), new Type[] { typeof(bool) }, triggerOnOff, null, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(dev, "_Position", (ProCytezaDeviceList)newList), typeof(Byte), new Type[] { typeof(Byte) }, triggerPosition, null, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(dev, "_PositionScaled", (ProCytezaDeviceList)newList), typeof(Byte), new Type[] { typeof(Byte) }, triggerPositionScaled, null, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(dev, "_Angle", (ProCytezaDeviceList)newList), typeof(ushort), new Type[] { typeof(ushort) }, triggerAngle, null, false);
                }
                else if (dev.DeviceType == ProCytezaDeviceTypes.Thermostat)
                {
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(dev, "_TargetTemp", (ProCytezaDeviceList)newList), typeof(float), new Type[] { typeof(float) }, triggerTargetTemp, null, false);
                }
                else if (dev.DeviceType == ProCytezaDeviceTypes.ContactSensor)
                {
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(dev, "_OnOff", (ProCytezaDeviceList)newList), typeof(bool), new Type[] { typeof(bool) }, triggerOnOff, null, false);
                }
                // The candidate is added to oldList even when its type got no properties, such as
                // AnalogSensor or DigitalSensor, so oldList holds every channel of the new list
                // after the call.
                oldList.AddCandidate(candidate);
            }



        }

        /// <summary>
        /// Removes a SP if it is no longer needed
        /// </summary>
        /// <param name="candidate"></param>
        /// <param name="spbag">shared property bag</param>
        /// <param name="cfac">communication facade</param>
        /// <param name="spName">name of SP</param>
        private static void RemoveSp(ISharedPropertyCandidate candidate, ISharedPropertyBag spbag, IComponentCommunicationFacade cfac, string spName)
        {
            // Any exception is traced and swallowed, so one failing property does not stop the
            // other suffixes of the channel or its removal from oldList.
            try
            {
                // The pattern match also covers a lookup result that is null or not a
                // SharedProperty, which falls to the else branch.
                if (spbag.GetSharedPropertyByInternalName(spName) is SharedProperty sp)
                {
                    // The property is deleted on the net through the facade first and only then
                    // removed from the bag.
                    cfac.DeleteSPFromNet(sp);
                    spbag.RemoveSharedProperty(sp);
                }
                else
                {
                    // A missing property is only traced as an error; nothing else changes for this
                    // channel.
                    SimpleTrace.Error("ProCyteza Trimmer - Remove Error for channel " + candidate.GetName() + ". SP not found: " + spName);
                }

            }
            catch (Exception ex)
            {
                SimpleTrace.Error("ProCyteza Trimmer - Remove Exception for channel " + candidate.GetName() + ". SP = " + spName + " :" + ex.Message);
            }
        }

        /// <summary>
        /// Walks oldList, updates each kept channel in place from its match and renames its
        /// properties when the name changed. Renames whose target name is taken are deferred to
        /// SwapNames. Unmatched or retyped old channels go to RemoveCandidates, and channels of
        /// newList that oldList lacks go to NewCandidates.
        /// </summary>
        private static void CompareListsAndUpdateEqualSharedProperties(ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, List<ISharedPropertyCandidate> NewCandidates, List<ISharedPropertyCandidate> RemoveCandidates, ISharedPropertyBag spbag)
        {
            // Maps a property's current name to a SwapCandidate for renames that could not run
            // directly because their target name was still in use.
            Hashtable SwapSpHash = new Hashtable();

            IEnumerator enumerator = oldList.GetSharedPropertyCandidateListEnumerator();

            while (enumerator.MoveNext())
            {
                ISharedPropertyCandidate oldcandidate = (ISharedPropertyCandidate)enumerator.Current;
                // A null result means the old channel has no counterpart in the new list.
                ISharedPropertyCandidate newcandidate = newList.GetCandidate(oldcandidate);
                if (newcandidate != null)
                {
                    string OldName = oldcandidate.GetName();
                    string NewName = newcandidate.GetName();
                    StringList NewChannelShareProperties = new StringList();
                    StringList OldChannelShareProperties = new StringList();

                    ProCytezaDevice olddev = (ProCytezaDevice)oldcandidate;
                    ProCytezaDevice newdev = (ProCytezaDevice)newcandidate;

                    // On a type change, the old channel is queued for removal and the new one for
                    // creation, with no rename and no CopyFrom.
                    if (newdev.DeviceType != olddev.DeviceType)
                    {
                        RemoveCandidates.Add(oldcandidate);
                        NewCandidates.Add(newcandidate);
                    }
                    else
                    {
                        // Sensor types are skipped for renames, and so are unchanged names. The
                        // two name lists then stay empty, so only CopyFrom below takes effect.
                        if (newdev.DeviceType != ProCytezaDeviceTypes.AnalogSensor && newdev.DeviceType != ProCytezaDeviceTypes.DigitalSensor)
                        {
                            if (OldName != NewName)
                            {
                                if (newdev.DeviceType == ProCytezaDeviceTypes.LightDimmable)
                                {
                                    // NewChannelShareProperties gets the names derived from
                                    // olddev, which are the current property names looked up in
                                    // the bag below. OldChannelShareProperties gets the names
                                    // derived from newdev, which are the rename targets. Both
                                    // lists get the same suffixes in the same order, so index i
                                    // pairs a current name with its target.
                                    NewChannelShareProperties.Add(HelperFunctions.GetSpNameFromChannelName(olddev, "_OnOff", (ProCytezaDeviceList)newList));
                                    NewChannelShareProperties.Add(HelperFunctions.GetSpNameFromChannelName(olddev, "_Brightness", (ProCytezaDeviceList)newList));
                                    NewChannelShareProperties.Add(HelperFunctions.GetSpNameFromChannelName(olddev, "_BrightnessScaled", (ProCytezaDeviceList)newList));
                                    NewChannelShareProperties.Add(HelperFunctions.GetSpNameFromChannelName(olddev, "_Color", (ProCytezaDeviceList)newList));
                                    NewChannelShareProperties.Add(HelperFunctions.GetSpNameFromChannelName(olddev, "_ColorR", (ProCytezaDeviceList)newList));
                                    NewChannelShareProperties.Add(HelperFunctions.GetSpNameFromChannelName(olddev, "_ColorG", (ProCytezaDeviceList)newList));
                                    NewChannelShareProperties.Add(HelperFunctions.GetSpNameFromChannelName(olddev, "_ColorB", (ProCytezaDeviceList)newList));
                                    NewChannelShareProperties.Add(HelperFunctions.GetSpNameFromChannelName(olddev, "_ColorTemp", (ProCytezaDeviceList)newList));

                                    OldChannelShareProperties.Add(HelperFunctions.GetSpNameFromChannelName(newdev, "_OnOff", (ProCytezaDeviceList)oldList));
                                    OldChannelShareProperties.Add(HelperFunctions.GetSpNameFromChannelName(newdev, "_Brightness", (ProCytezaDeviceList)oldList));
                                    OldChannelShareProperties.Add(HelperFunctions.GetSpNameFromChannelName(newdev, "_BrightnessScaled", (ProCytezaDeviceList)oldList));
                                    OldChannelShareProperties.Add(HelperFunctions.GetSpNameFromChannelName(newdev, "_Color", (ProCytezaDeviceList)oldList));
                                    OldChannelShareProperties.Add(HelperFunctions.GetSpNameFromChannelName(newdev, "_ColorR", (ProCytezaDeviceList)oldList));
                                    OldChannelShareProperties.Add(HelperFunctions.GetSpNameFromChannelName(newdev, "_ColorG", (ProCytezaDeviceList)oldList));
                                    OldChannelShareProperties.Add(HelperFunctions.GetSpNameFromChannelName(newdev, "_ColorB", (ProCytezaDeviceList)oldList));
                                    OldChannelShareProperties.Add(HelperFunctions.GetSpNameFromChannelName(newdev, "_ColorTemp", (ProCytezaDeviceList)oldList));
                                }
                                else if (newdev.DeviceType == ProCytezaDeviceTypes.Switch)
                                {
                                    NewChannelShareProperties.Add(HelperFunctions.GetSpNameFromChannelName(olddev, "_OnOff", (ProCytezaDeviceList)newList));

                                    OldChannelShareProperties.Add(HelperFunctions.GetSpNameFromChannelName(newdev, "_OnOff", (ProCytezaDeviceList)oldList));
                                }
                                else if (newdev.DeviceType == ProCytezaDeviceTypes.Shutter)
                                {
                                    NewChannelShareProperties.Add(HelperFunctions.GetSpNameFromChannelName(olddev, "_OnOff", (ProCytezaDeviceList)newList));
                                    NewChannelShareProperties.Add(HelperFunctions.GetSpNameFromChannelName(olddev, "_Position", (ProCytezaDeviceList)newList));
                                    NewChannelShareProperties.Add(HelperFunctions.GetSpNameFromChannelName(olddev, "_PositionScaled", (ProCytezaDeviceList)newList));
                                    NewChannelShareProperties.Add(HelperFunctions.GetSpNameFromChannelName(olddev, "_Angle", (ProCytezaDeviceList)newList));


                                    OldChannelShareProperties.Add(HelperFunctions.GetSpNameFromChannelName(newdev, "_OnOff", (ProCytezaDeviceList)oldList));
                                    OldChannelShareProperties.Add(HelperFunctions.GetSpNameFromChannelName(newdev, "_Position", (ProCytezaDeviceList)oldList));
                                    OldChannelShareProperties.Add(HelperFunctions.GetSpNameFromChannelName(newdev, "_PositionScaled", (ProCytezaDeviceList)oldList));
                                    OldChannelShareProperties.Add(HelperFunctions.GetSpNameFromChannelName(newdev, "_Angle", (ProCytezaDeviceList)oldList));
                                }
                                else if (newdev.DeviceType == ProCytezaDeviceTypes.Thermostat)
                                {
                                    NewChannelShareProperties.Add(HelperFunctions.GetSpNameFromChannelName(olddev, "_TargetTemp", (ProCytezaDeviceList)newList));

                                    OldChannelShareProperties.Add(HelperFunctions.GetSpNameFromChannelName(newdev, "_TargetTemp", (ProCytezaDeviceList)oldList));
                                }
                                else if (newdev.DeviceType == ProCytezaDeviceTypes.ContactSensor)
                                {
                                    NewChannelShareProperties.Add(HelperFunctions.GetSpNameFromChannelName(olddev, "_OnOff", (ProCytezaDeviceList)newList));

                                    OldChannelShareProperties.Add(HelperFunctions.GetSpNameFromChannelName(newdev, "_OnOff", (ProCytezaDeviceList)oldList));
                                }
                            }
                        }


                        // Called only after both name lists are built, so the names derived from
                        // olddev reflect its state before the copy.
                        oldcandidate.CopyFrom(newcandidate);

                        // Both lists always have equal length, because every branch above adds one
                        // entry to each per suffix.
                        for (int i = 0; i < NewChannelShareProperties.Count; i++)
                        {
                            // A pair whose derived names are equal needs no rename.
                            if (NewChannelShareProperties[i] != OldChannelShareProperties[i])
                            {
                                if (spbag.GetSharedPropertyByInternalName(NewChannelShareProperties[i]) is SharedProperty sp)
                                {
                                    // Renaming straight to a target name that still exists would
                                    // collide. For example, when channels A and B trade names, A's
                                    // target is B's current property name, so the rename is
                                    // recorded for the swap step instead.
                                    if (spbag.ExistSharedProperty(OldChannelShareProperties[i]))//"tauschename für spätere verwendung, zb. altes kanalnameschild"
                                    {
                                        SwapCandidate swap = SwapCandidate.Create(sp.SPID, sp.Name, OldChannelShareProperties[i]);
                                        // Keyed by the current property name, so a later swap for
                                        // the same name replaces the earlier entry.
                                        SwapSpHash[sp.Name] = swap;
                                    }
                                    else
                                    {
                                        // The target name is free, so the property is renamed at
                                        // once, keeping its SPID.
                                        spbag.ChangeSharedPropertyName(sp.SPID, sp.Name, OldChannelShareProperties[i]);
                                    }
                                }
                                else
                                {
                                    // A missing property is only warned about; the loop goes on
                                    // with the next suffix.
                                    SimpleTrace.Warning("Shared Property not found: " + NewChannelShareProperties[i]); ;
                                }



                            }
                        }
                    }
                }
                else
                {
                    // The old channel is gone from the new list. Trim normally removes such
                    // channels before this call, so this catches any that are still left.
                    RemoveCandidates.Add(oldcandidate);
                }

            }

            // Runs once after the whole list has been walked, so every direct rename is already
            // done when the deferred ones are handed over.
            SharedPropertyCandidateUtils.SwapNames(spbag, SwapSpHash);

            // A second pass over newList finds the channels oldList does not hold: newly added
            // ones, and ones Trim removed earlier because their type changed.
            enumerator = newList.GetSharedPropertyCandidateListEnumerator();
            while (enumerator.MoveNext())
            {
                ISharedPropertyCandidate candidate = (ISharedPropertyCandidate)enumerator.Current;
                // Channels already matched and kept in oldList are skipped, so they do not get a
                // second set of properties.
                if (!oldList.Contains(candidate))
                {
                    //kommt in neue Liste
                    NewCandidates.Add(candidate);
                }
            }
        }
    }
}
