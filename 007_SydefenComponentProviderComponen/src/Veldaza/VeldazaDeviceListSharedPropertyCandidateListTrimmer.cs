/*
 * Brings oldList and the shared property bag in line with newList, one set of typed shared
 * properties per Veldaza device channel, with the suffixes chosen by device type. Trim first finds
 * old channels that have no match in newList or whose device type changed, deletes their
 * properties from the network and the bag through RemoveSp, and drops them from oldList.
 * CompareListsAndUpdateEqualSharedProperties then renames the properties of matched channels whose
 * name changed, copies the new data into the old candidates, and collects the newList candidates
 * that oldList lacks. Trim registers properties for each collected candidate and adds it to
 * oldList. The three steps must run in this order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.DataPoint;
using DptVeldaza = Sydefen.Definitions.Veldaza;
using Sydefen.Layer.Communication.Definitions;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Component.Definitions.Communication.ComponentHeader;
using SharedPropertyCandidate = Sydefen.Definitions.SharedPropertyCandidate;


namespace Sydefen.ComponentProvider.Components.Veldaza
{
    /// <summary>
    /// Holds no state: the lists, the bag, the communication facade and the handlers all come in
    /// through Trim's parameters. The suffix set for each device type is written out three times:
    /// in Trim's removal, in the comparison's rename, and in Trim's add. The three sets must stay
    /// equal, or a rename or removal will look for a name that was never registered.
    /// </summary>
    public class VeldazaDeviceListSharedPropertyCandidateListTrimmer
    {
        /// <summary>
        /// Every candidate in both lists must be a VeldazaDevice and newList must be a
        /// VeldazaDeviceList, or the casts throw InvalidCastException. oldList is changed in place.
        /// The trigger delegates become the receive handlers of the data points created for new
        /// devices, one per channel kind.
        /// </summary>
        public static void Trim(GetComponentIDDelegate delcompid,
                                               ISharedPropertyBag spbag,
                                               SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate triggerOnOff,
                                               SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate triggerBrightness,
                                               SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate triggerBrightnessScaled,
                                               SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate triggerColorTemp,
                                               SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate triggerColor,
                                               SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate triggerColorR,
                                               SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate triggerColorG,
                                               SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate triggerColorB,
                                               SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate triggerPosition,
                                               SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate triggerPositionScaled,
                                               SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate triggerAngle,
                                               SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate triggerTargetTemp,
                                               SharedPropertyCandidate.ISharedPropertyCandidateList newList,
                                               SharedPropertyCandidate.ISharedPropertyCandidateList oldList, IComponentCommunicationFacade cfac)
        {
            // Left empty here and filled by CompareListsAndUpdateEqualSharedProperties with the
            // candidates that Trim must register and add to oldList.
            List<SharedPropertyCandidate.ISharedPropertyCandidate> newCandidates = new List<SharedPropertyCandidate.ISharedPropertyCandidate>();
            // Filled completely before any removal, so oldList is not changed while its enumerator
            // is still running.
            List<SharedPropertyCandidate.ISharedPropertyCandidate> removeCandidates = new List<SharedPropertyCandidate.ISharedPropertyCandidate>();


            // Channels gone from the new list, or whose device type changed, lose their points first, before a kept channel can take over their names.
            System.Collections.IEnumerator removedEnumerator = oldList.GetSharedPropertyCandidateListEnumerator();
            // Takes each old candidate and looks for its counterpart in newList through
            // GetCandidate.
            while (removedEnumerator.MoveNext())
            {
                SharedPropertyCandidate.ISharedPropertyCandidate removedCandidate = (SharedPropertyCandidate.ISharedPropertyCandidate)removedEnumerator.Current;
                SharedPropertyCandidate.ISharedPropertyCandidate keptCandidate = newList.GetCandidate(removedCandidate);
                // A null match means the channel is gone. A different DeviceType means its
                // property set differs; for example, SWITCH has one _OnOff, while BLIND has
                // _OnOff, _Position, _PositionScaled and _Angle. In both cases the old set is
                // deleted here, and any new set is added in the registration loop.
                if (keptCandidate == null || ((DptVeldaza.VeldazaDevice)keptCandidate).DeviceType != ((DptVeldaza.VeldazaDevice)removedCandidate).DeviceType)
                {
                    removeCandidates.Add(removedCandidate);
                }
            }


            // Deletes one property for each suffix of the old device type. UNKNOWN, CURTAIN and
            // any other type match no branch, so for them only the candidate leaves oldList.
            foreach (SharedPropertyCandidate.ISharedPropertyCandidate oldc in removeCandidates)
            {
                //RemoveSP
                DptVeldaza.VeldazaDevice voc = (DptVeldaza.VeldazaDevice)oldc;
                // Eight suffixes for RGBLIGHT, in the same order as the rename lists and the add
                // calls below.
                if (voc.DeviceType == DptVeldaza.VeldazaDeviceTypes.RGBLIGHT)
                {
                    // Each name is built from the old device and newList. When the name does not
                    // resolve in the bag, RemoveSp only logs it, so the remaining suffixes and
                    // channels are still handled.
                    RemoveSp(oldc, spbag, cfac, DptVeldaza.HelperFunctions.GetSpNameFromChannelName(voc, "_OnOff", (DptVeldaza.VeldazaDeviceList)newList));
                    RemoveSp(oldc, spbag, cfac, DptVeldaza.HelperFunctions.GetSpNameFromChannelName(voc, "_Brightness", (DptVeldaza.VeldazaDeviceList)newList));
                    RemoveSp(oldc, spbag, cfac, DptVeldaza.HelperFunctions.GetSpNameFromChannelName(voc, "_BrightnessScaled", (DptVeldaza.VeldazaDeviceList)newList));
                    RemoveSp(oldc, spbag, cfac, DptVeldaza.HelperFunctions.GetSpNameFromChannelName(voc, "_Color", (DptVeldaza.VeldazaDeviceList)newList));
                    RemoveSp(oldc, spbag, cfac, DptVeldaza.HelperFunctions.GetSpNameFromChannelName(voc, "_ColorR", (DptVeldaza.VeldazaDeviceList)newList));
                    RemoveSp(oldc, spbag, cfac, DptVeldaza.HelperFunctions.GetSpNameFromChannelName(voc, "_ColorG", (DptVeldaza.VeldazaDeviceList)newList));
                    RemoveSp(oldc, spbag, cfac, DptVeldaza.HelperFunctions.GetSpNameFromChannelName(voc, "_ColorB", (DptVeldaza.VeldazaDeviceList)newList));
                    RemoveSp(oldc, spbag, cfac, DptVeldaza.HelperFunctions.GetSpNameFromChannelName(voc, "_ColorTemp", (DptVeldaza.VeldazaDeviceList)newList));
                }
                else if (voc.DeviceType == DptVeldaza.VeldazaDeviceTypes.SWITCH)
                {
                    RemoveSp(oldc, spbag, cfac, DptVeldaza.HelperFunctions.GetSpNameFromChannelName(voc, "_OnOff", (DptVeldaza.VeldazaDeviceList)newList));
                }
                else if (voc.DeviceType == DptVeldaza.VeldazaDeviceTypes.BLIND)
                {
                    RemoveSp(oldc, spbag, cfac, DptVeldaza.HelperFunctions.GetSpNameFromChannelName(voc, "_OnOff", (DptVeldaza.VeldazaDeviceList)newList));
                    RemoveSp(oldc, spbag, cfac, DptVeldaza.HelperFunctions.GetSpNameFromChannelName(voc, "_Position", (DptVeldaza.VeldazaDeviceList)newList));
                    RemoveSp(oldc, spbag, cfac, DptVeldaza.HelperFunctions.GetSpNameFromChannelName(voc, "_PositionScaled", (DptVeldaza.VeldazaDeviceList)newList));
                    RemoveSp(oldc, spbag, cfac, DptVeldaza.HelperFunctions.GetSpNameFromChannelName(voc, "_Angle", (DptVeldaza.VeldazaDeviceList)newList));
                }
                else if (voc.DeviceType == DptVeldaza.VeldazaDeviceTypes.THERMOSTAT)
                {
                    RemoveSp(oldc, spbag, cfac, DptVeldaza.HelperFunctions.GetSpNameFromChannelName(voc, "_TargetTemp", (DptVeldaza.VeldazaDeviceList)newList));
                }
                else if (voc.DeviceType == DptVeldaza.VeldazaDeviceTypes.PUSHBUTTON)
                {
                    RemoveSp(oldc, spbag, cfac, DptVeldaza.HelperFunctions.GetSpNameFromChannelName(voc, "_OnOff", (DptVeldaza.VeldazaDeviceList)newList));
                }



                // Removed only after its properties, so the comparison that follows does not see
                // this candidate in oldList.
                oldList.RemoveCandidate(oldc);
            }

            // Runs after the removals, so renamed points cannot collide with the points of removed channels.
            CompareListsAndUpdateEqualSharedProperties(newList, oldList, newCandidates, removeCandidates, spbag);

            // Each candidate in newCandidates gets the full property set for its device type. One
            // handler can serve several kinds of device: triggerOnOff receives _OnOff for
            // RGBLIGHT, SWITCH, BLIND and PUSHBUTTON.
            foreach (SharedPropertyCandidate.ISharedPropertyCandidate newc in newCandidates)
            {
                // Types outside the five branches get no properties, but they are still added to
                // oldList below.
                DptVeldaza.VeldazaDevice voc = (DptVeldaza.VeldazaDevice)newc;
                if (voc.DeviceType == DptVeldaza.VeldazaDeviceTypes.RGBLIGHT)
                {
                    // The value type and the single accepted type in the array always match. Every
                    // add call in this loop passes the same trailing null, false, false.
                    spbag.AddSharedProperty(delcompid, DptVeldaza.HelperFunctions.GetSpNameFromChannelName(voc, "_OnOff", (DptVeldaza.VeldazaDeviceList)newList), typeof(System.Boolean), new Type[1] { typeof(bool) }, triggerOnOff, null, false, false);
                    spbag.AddSharedProperty(delcompid, DptVeldaza.HelperFunctions.GetSpNameFromChannelName(voc, "_Brightness", (DptVeldaza.VeldazaDeviceList)newList), typeof(System.Byte), new Type[1] { typeof(System.Byte) }, triggerBrightness, null, false, false);
                    spbag.AddSharedProperty(delcompid, DptVeldaza.HelperFunctions.GetSpNameFromChannelName(voc, "_BrightnessScaled", (DptVeldaza.VeldazaDeviceList)newList), typeof(System.Byte), new Type[1] { typeof(System.Byte) }, triggerBrightnessScaled, null, false, false);
                    // The whole colour is one DataPoint3OctetRGBValue. The R, G and B parts are
                    // separate byte properties with their own handlers, and colour temperature is
                    // a UInt16.
                    spbag.AddSharedProperty(delcompid, DptVeldaza.HelperFunctions.GetSpNameFromChannelName(voc, "_Color", (DptVeldaza.VeldazaDeviceList)newList), typeof(DataPoint3OctetRGBValue), new Type[1] { typeof(DataPoint3OctetRGBValue) }, triggerColor, null, false, false);
                    spbag.AddSharedProperty(delcompid, DptVeldaza.HelperFunctions.GetSpNameFromChannelName(voc, "_ColorR", (DptVeldaza.VeldazaDeviceList)newList), typeof(System.Byte), new Type[1] { typeof(System.Byte) }, triggerColorR, null, false, false);
                    spbag.AddSharedProperty(delcompid, DptVeldaza.HelperFunctions.GetSpNameFromChannelName(voc, "_ColorG", (DptVeldaza.VeldazaDeviceList)newList), typeof(System.Byte), new Type[1] { typeof(System.Byte) }, triggerColorG, null, false, false);
                    spbag.AddSharedProperty(delcompid, DptVeldaza.HelperFunctions.GetSpNameFromChannelName(voc, "_ColorB", (DptVeldaza.VeldazaDeviceList)newList), typeof(System.Byte), new Type[1] { typeof(System.Byte) }, triggerColorB, null, false, false);
                    spbag.AddSharedProperty(delcompid, DptVeldaza.HelperFunctions.GetSpNameFromChannelName(voc, "_ColorTemp", (DptVeldaza.VeldazaDeviceList)newList), typeof(System.UInt16), new Type[1] { typeof(System.UInt16) }, triggerColorTemp, null, false, false);
                }
                else if (voc.DeviceType == DptVeldaza.VeldazaDeviceTypes.SWITCH)
                {
                    // A SWITCH has only the _OnOff property, shared in type and handler with the
                    // other devices.
                    spbag.AddSharedProperty(delcompid, DptVeldaza.HelperFunctions.GetSpNameFromChannelName(voc, "_OnOff", (DptVeldaza.VeldazaDeviceList)newList), typeof(System.Boolean), new Type[1] { typeof(bool) }, triggerOnOff, null, false, false);
                }
                else if (voc.DeviceType == DptVeldaza.VeldazaDeviceTypes.BLIND)
                {
                    spbag.AddSharedProperty(delcompid, DptVeldaza.HelperFunctions.GetSpNameFromChannelName(voc, "_OnOff", (DptVeldaza.VeldazaDeviceList)newList), typeof(System.Boolean), new Type[1] { typeof(bool) }, triggerOnOff, null, false, false);
                    // Blind position and scaled position are bytes, and the angle on the next line
                    // is a UInt16.
                    spbag.AddSharedProperty(delcompid, DptVeldaza.HelperFunctions.GetSpNameFromChannelName(voc, "_Position", (DptVeldaza.VeldazaDeviceList)newList), typeof(System.Byte), new Type[1] { typeof(System.Byte) }, triggerPosition, null, false, false);
                    spbag.AddSharedProperty(delcompid, DptVeldaza.HelperFunctions.GetSpNameFromChannelName(voc, "_PositionScaled", (DptVeldaza.VeldazaDeviceList)newList), typeof(System.Byte), new Type[1] { typeof(System.Byte) }, triggerPositionScaled, null, false, false);
                    spbag.AddSharedProperty(delcompid, DptVeldaza.HelperFunctions.GetSpNameFromChannelName(voc, "_Angle", (DptVeldaza.VeldazaDeviceList)newList), typeof(System.UInt16), new Type[1] { typeof(System.UInt16) }, triggerAngle, null, false, false);
                }
                else if (voc.DeviceType == DptVeldaza.VeldazaDeviceTypes.THERMOSTAT)
                {
                    // The target temperature is the only Single property. It exists only for
                    // THERMOSTAT.
                    spbag.AddSharedProperty(delcompid, DptVeldaza.HelperFunctions.GetSpNameFromChannelName(voc, "_TargetTemp", (DptVeldaza.VeldazaDeviceList)newList), typeof(System.Single), new Type[1] { typeof(System.Single) }, triggerTargetTemp, null, false, false);
                }
                else if (voc.DeviceType == DptVeldaza.VeldazaDeviceTypes.PUSHBUTTON)
                {
                    // A PUSHBUTTON has only the _OnOff property, like a SWITCH.
                    spbag.AddSharedProperty(delcompid, DptVeldaza.HelperFunctions.GetSpNameFromChannelName(voc, "_OnOff", (DptVeldaza.VeldazaDeviceList)newList), typeof(System.Boolean), new Type[1] { typeof(bool) }, triggerOnOff, null, false, false);
                }



                // Added only after its properties are registered, so oldList gains each candidate
                // that the comparison found missing from it.
                oldList.AddCandidate(newc);
            }



        }

        /// <summary>
        /// Deletes one property by its internal name: first from the network through cfac, then
        /// from the bag. It never throws. A missing property or an exception is logged with the
        /// channel and property name, so the caller's loop always goes on.
        /// </summary>
        private static void RemoveSp(SharedPropertyCandidate.ISharedPropertyCandidate candidate,
                                                   ISharedPropertyBag spbag,
                                                   IComponentCommunicationFacade cfac, string spName)
        {
            // The catch below covers the lookup, the network delete and the bag removal together.
            try
            {
                // A null result means no property with this name is registered. That case is
                // logged as an error below rather than treated as an exception.
                SharedProperty sp = spbag.GetSharedPropertyByInternalName(spName);

                if (null != sp)
                {

                    // The property is still in the bag while the network delete runs. If
                    // DeleteSPFromNet throws, RemoveSharedProperty is skipped, so the property
                    // stays in the bag and the failure is only logged.
                    cfac.DeleteSPFromNet(sp);
                    spbag.RemoveSharedProperty(sp);
                }
                else
                {
                    // Nothing is removed in this case. The message names both the channel and the
                    // expected property name.
                    SimpleTrace.Error("Veldaza Trimmer - Remove Error for channel " + candidate.GetName() + ". SP not found: " + spName);
                }


            }
            catch (Exception ex)
            {
                // Only ex.Message is logged, and the exception is not rethrown.
                SimpleTrace.Error("Veldaza Trimmer - Remove Exception for channel " + candidate.GetName() + ". SP = " + spName + " :" + ex.Message);
            }

        }


        /// <summary>
        /// vergleicht die alte und neue liste
        /// und updated für gleiche sps
        /// </summary>
        private static void CompareListsAndUpdateEqualSharedProperties
                        (
                            SharedPropertyCandidate.ISharedPropertyCandidateList newList,
                            SharedPropertyCandidate.ISharedPropertyCandidateList oldList,
                            List<SharedPropertyCandidate.ISharedPropertyCandidate> NewCandidates,
                            List<SharedPropertyCandidate.ISharedPropertyCandidate> RemoveCandidates,
                            ISharedPropertyBag spbag
                        )
        {


            // Maps a current property name to a SwapCandidate that holds its SPID, current name
            // and target name. The indexer assignment overwrites a repeated key; Hashtable.Add
            // would throw on one.
            Hashtable spNamesSwaps = new Hashtable();

            // First pass: goes over oldList and matches each candidate against newList.
            IEnumerator e = oldList.GetSharedPropertyCandidateListEnumerator();

            while (e.MoveNext())
            {
                SharedPropertyCandidate.ISharedPropertyCandidate sp = (SharedPropertyCandidate.ISharedPropertyCandidate)e.Current;
                // Matched candidates are updated in place. Unmatched ones go to RemoveCandidates
                // in the else branch.
                SharedPropertyCandidate.ISharedPropertyCandidate newc = newList.GetCandidate(sp);
                if (null != newc)
                {
                    // Only channel names are compared here. When both names and types are equal,
                    // the suffix lists stay empty and only CopyFrom runs.
                    String oldSpName = sp.GetName();
                    String newSpName = newc.GetName();

                    // subscribedSps holds the names the properties have now, and NewSubscribedSps
                    // holds the names they should get. The two lists are parallel by index.
                    StringList subscribedSps = new StringList();
                    StringList NewSubscribedSps = new StringList();


                    DptVeldaza.VeldazaDevice voc = (DptVeldaza.VeldazaDevice)sp;
                    DptVeldaza.VeldazaDevice vonewc = (DptVeldaza.VeldazaDevice)newc;


                    //Gleiches Gerät, aber unterschiedlicher Typ
                    if (vonewc.DeviceType != voc.DeviceType)
                    {
                        // A type change is queued for removal and re-adding instead of a rename.
                        // The continue skips CopyFrom, so the old candidate keeps its old data.
                        RemoveCandidates.Add(sp);
                        NewCandidates.Add(newc);
                        continue;

                    }

                    // UNKNOWN and CURTAIN are skipped because Trim registers no properties for
                    // them. An unchanged channel name is skipped too, and both lists stay empty.
                    if ((vonewc.DeviceType != DptVeldaza.VeldazaDeviceTypes.UNKNOWN) &&
                        (vonewc.DeviceType != DptVeldaza.VeldazaDeviceTypes.CURTAIN) &&
                        (oldSpName != newSpName))
                    {
                        if (vonewc.DeviceType == DptVeldaza.VeldazaDeviceTypes.RGBLIGHT)
                        {
                            // Current names come from the old device and newList.
                            subscribedSps.Add(DptVeldaza.HelperFunctions.GetSpNameFromChannelName(voc, "_OnOff", (DptVeldaza.VeldazaDeviceList)newList));
                            subscribedSps.Add(DptVeldaza.HelperFunctions.GetSpNameFromChannelName(voc, "_Brightness", (DptVeldaza.VeldazaDeviceList)newList));
                            subscribedSps.Add(DptVeldaza.HelperFunctions.GetSpNameFromChannelName(voc, "_BrightnessScaled", (DptVeldaza.VeldazaDeviceList)newList));
                            subscribedSps.Add(DptVeldaza.HelperFunctions.GetSpNameFromChannelName(voc, "_Color", (DptVeldaza.VeldazaDeviceList)newList));
                            subscribedSps.Add(DptVeldaza.HelperFunctions.GetSpNameFromChannelName(voc, "_ColorR", (DptVeldaza.VeldazaDeviceList)newList));
                            subscribedSps.Add(DptVeldaza.HelperFunctions.GetSpNameFromChannelName(voc, "_ColorG", (DptVeldaza.VeldazaDeviceList)newList));
                            subscribedSps.Add(DptVeldaza.HelperFunctions.GetSpNameFromChannelName(voc, "_ColorB", (DptVeldaza.VeldazaDeviceList)newList));
                            subscribedSps.Add(DptVeldaza.HelperFunctions.GetSpNameFromChannelName(voc, "_ColorTemp", (DptVeldaza.VeldazaDeviceList)newList));

                            // Target names come from the new device and oldList, so the lists are
                            // crossed compared with the line above. The suffixes are in the same
                            // order as subscribedSps, so index i pairs the same property; index 1
                            // is _Brightness in both lists.
                            NewSubscribedSps.Add(DptVeldaza.HelperFunctions.GetSpNameFromChannelName(vonewc, "_OnOff", (DptVeldaza.VeldazaDeviceList)oldList));
                            NewSubscribedSps.Add(DptVeldaza.HelperFunctions.GetSpNameFromChannelName(vonewc, "_Brightness", (DptVeldaza.VeldazaDeviceList)oldList));
                            NewSubscribedSps.Add(DptVeldaza.HelperFunctions.GetSpNameFromChannelName(vonewc, "_BrightnessScaled", (DptVeldaza.VeldazaDeviceList)oldList));
                            NewSubscribedSps.Add(DptVeldaza.HelperFunctions.GetSpNameFromChannelName(vonewc, "_Color", (DptVeldaza.VeldazaDeviceList)oldList));
                            NewSubscribedSps.Add(DptVeldaza.HelperFunctions.GetSpNameFromChannelName(vonewc, "_ColorR", (DptVeldaza.VeldazaDeviceList)oldList));
                            NewSubscribedSps.Add(DptVeldaza.HelperFunctions.GetSpNameFromChannelName(vonewc, "_ColorG", (DptVeldaza.VeldazaDeviceList)oldList));
                            NewSubscribedSps.Add(DptVeldaza.HelperFunctions.GetSpNameFromChannelName(vonewc, "_ColorB", (DptVeldaza.VeldazaDeviceList)oldList));
                            NewSubscribedSps.Add(DptVeldaza.HelperFunctions.GetSpNameFromChannelName(vonewc, "_ColorTemp", (DptVeldaza.VeldazaDeviceList)oldList));
                        }
                        else if (vonewc.DeviceType == DptVeldaza.VeldazaDeviceTypes.SWITCH)
                        {
                            subscribedSps.Add(DptVeldaza.HelperFunctions.GetSpNameFromChannelName(voc, "_OnOff", (DptVeldaza.VeldazaDeviceList)newList));
                            // The SWITCH pair has one entry in each list.
                            NewSubscribedSps.Add(DptVeldaza.HelperFunctions.GetSpNameFromChannelName(vonewc, "_OnOff", (DptVeldaza.VeldazaDeviceList)oldList));
                        }
                        else if (vonewc.DeviceType == DptVeldaza.VeldazaDeviceTypes.BLIND)
                        {
                            // The four BLIND suffixes are in the same order in both lists.
                            subscribedSps.Add(DptVeldaza.HelperFunctions.GetSpNameFromChannelName(voc, "_OnOff", (DptVeldaza.VeldazaDeviceList)newList));
                            subscribedSps.Add(DptVeldaza.HelperFunctions.GetSpNameFromChannelName(voc, "_Position", (DptVeldaza.VeldazaDeviceList)newList));
                            subscribedSps.Add(DptVeldaza.HelperFunctions.GetSpNameFromChannelName(voc, "_PositionScaled", (DptVeldaza.VeldazaDeviceList)newList));
                            subscribedSps.Add(DptVeldaza.HelperFunctions.GetSpNameFromChannelName(voc, "_Angle", (DptVeldaza.VeldazaDeviceList)newList));

                            NewSubscribedSps.Add(DptVeldaza.HelperFunctions.GetSpNameFromChannelName(vonewc, "_OnOff", (DptVeldaza.VeldazaDeviceList)oldList));
                            NewSubscribedSps.Add(DptVeldaza.HelperFunctions.GetSpNameFromChannelName(vonewc, "_Position", (DptVeldaza.VeldazaDeviceList)oldList));
                            NewSubscribedSps.Add(DptVeldaza.HelperFunctions.GetSpNameFromChannelName(vonewc, "_PositionScaled", (DptVeldaza.VeldazaDeviceList)oldList));
                            NewSubscribedSps.Add(DptVeldaza.HelperFunctions.GetSpNameFromChannelName(vonewc, "_Angle", (DptVeldaza.VeldazaDeviceList)oldList));

                        }
                        else if (vonewc.DeviceType == DptVeldaza.VeldazaDeviceTypes.THERMOSTAT)
                        {
                            // The THERMOSTAT pair has one entry in each list.
                            subscribedSps.Add(DptVeldaza.HelperFunctions.GetSpNameFromChannelName(voc, "_TargetTemp", (DptVeldaza.VeldazaDeviceList)newList));

                            NewSubscribedSps.Add(DptVeldaza.HelperFunctions.GetSpNameFromChannelName(vonewc, "_TargetTemp", (DptVeldaza.VeldazaDeviceList)oldList));

                        }
                        else if (vonewc.DeviceType == DptVeldaza.VeldazaDeviceTypes.PUSHBUTTON)
                        {
                            // The PUSHBUTTON pair has one entry in each list.
                            subscribedSps.Add(DptVeldaza.HelperFunctions.GetSpNameFromChannelName(voc, "_OnOff", (DptVeldaza.VeldazaDeviceList)newList));

                            NewSubscribedSps.Add(DptVeldaza.HelperFunctions.GetSpNameFromChannelName(vonewc, "_OnOff", (DptVeldaza.VeldazaDeviceList)oldList));

                        }

                    }

                    // Runs after both name lists are built, so the old names were taken from the
                    // data sp held before this update.
                    sp.CopyFrom(newc);

                    // Relies on both lists having equal length. Each branch above adds the same
                    // number of entries to each list.
                    for (int i = 0; i < subscribedSps.Count; i++)
                    {
                        // Pairs whose derived names already agree need no rename.
                        if (subscribedSps[i] != NewSubscribedSps[i])
                        {
                            // The property is looked up by its current name, and its SPID drives
                            // the rename.
                            SharedProperty subsp = spbag.GetSharedPropertyByInternalName(subscribedSps[i]);
                            if (subsp != null)
                            {
                                // The target name is already taken. For example, when channels A
                                // and B trade names, A's target _OnOff is B's current _OnOff. A
                                // direct rename would clash, so it is held back for SwapNames.
                                if (spbag.ExistSharedProperty(NewSubscribedSps[i]))
                                {
                                    // The entry records SPID, current name and target name for the
                                    // later batch rename.
                                    SwapCandidate swapCandidate = SwapCandidate.Create(subsp.SPID, subsp.Name, NewSubscribedSps[i]);
                                    spNamesSwaps[subsp.Name] = swapCandidate;

                                }
                                else
                                {
                                    // The target name is free, so the property is renamed at once
                                    // by SPID.
                                    spbag.ChangeSharedPropertyName(subsp.SPID, subsp.Name, NewSubscribedSps[i]);
                                }
                            }
                            else
                            {
                                // A missing property is only warned about, and the other pairs are
                                // still processed.
                                SimpleTrace.Warning("Shared Property not found: " + subscribedSps[i]);
                            }
                        }
                    }

                }
                else
                {
                    // The old candidate has no counterpart in newList and is queued for removal.
                    RemoveCandidates.Add(sp);
                }

            }

            // Applies every held-back rename together, after all direct renames in the loop have
            // run. The table may be empty.
            SharedPropertyCandidateUtils.SwapNames(spbag, spNamesSwaps);

            // Second pass: goes over newList to find candidates that oldList does not hold.
            e = newList.GetSharedPropertyCandidateListEnumerator();

            while (e.MoveNext())
            {
                SharedPropertyCandidate.ISharedPropertyCandidate newc = (SharedPropertyCandidate.ISharedPropertyCandidate)e.Current;
                // Each such candidate is appended to NewCandidates for Trim to register and add to
                // oldList.
                if (false == oldList.Contains(newc))
                {
                    NewCandidates.Add(newc);
                }

            }

        }


    }
}
