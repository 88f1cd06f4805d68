/*
 * Brings the shared properties in a bag into line with a new list of Netatmo device candidates,
 * using the old list as the record of what already exists. Trim first deletes, from the net and
 * then from the bag, every property of candidates that `GetRemovedCandidates` reports, and drops
 * those candidates from oldList. It then calls CompareListsAndUpdateEqualSharedProperties, which
 * copies each matched new candidate into its old one, renames its properties when the name
 * changed, and collects the candidates that oldList does not yet hold. Trim finally creates the
 * properties for those new candidates and adds them to oldList, so oldList is mutated in place to
 * reflect the new state. Which properties a device owns depends on the strings in its DataTypes
 * and on whether its BaseStationId is empty, and the same suffix sets are repeated in the removal,
 * creation and rename steps.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;

using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.Netatmo;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.ComponentProvider.Components.Netatmo
{
    /// <summary>
    /// Stateless holder for the trim logic: every member is static, and all state lives in the bag,
    /// the two candidate lists and the two local candidate lists built in Trim.
    /// </summary>
    public class NetatmoDevicesSharedPropertyCandidateListTrimmer
    {
        /// <summary>
        /// Applies the difference between oldList and newList to spbag: removes, renames, then
        /// adds, in that order. delcompid is only passed through to AddSharedProperty, and cfac is
        /// only used by RemoveSp to delete points from the net. Both lists are cast to
        /// NetatmoDeviceList and their items to NetatmoDevice, so any other implementation throws
        /// InvalidCastException and aborts the trim part way through.
        /// </summary>
        public static void Trim(GetComponentIDDelegate delcompid,
                                ISharedPropertyBag spbag,
                                ISharedPropertyCandidateList newList, 
                                ISharedPropertyCandidateList oldList,
                                IComponentCommunicationFacade cfac)
        {
            // Filled only by CompareListsAndUpdateEqualSharedProperties with the candidates of
            // newList that oldList does not contain after the removals and copies; read by the
            // creation loop.
            List<ISharedPropertyCandidate> NewCandidates = new List<ISharedPropertyCandidate>();
            // Seeded here with the candidates gone from newList and consumed by the removal loop
            // directly below.
            List<ISharedPropertyCandidate> RemoveCandidates = new List<ISharedPropertyCandidate>();

            // Channels gone from the new list lose their points first, before a kept channel can take over their names.
            RemoveCandidates.AddRange(SharedPropertyCandidateUtils.GetRemovedCandidates(newList, oldList));

            // For each removed candidate, the property names are rebuilt from its suffixes and
            // each one is deleted through RemoveSp, which logs and carries on if a name is missing
            // or deletion fails.
            foreach (ISharedPropertyCandidate newcand in RemoveCandidates)
            {
                // The cast needs every candidate to be a NetatmoDevice; any other type throws here
                // and leaves the earlier removals already applied.
                NetatmoDevice nw = (NetatmoDevice)newcand;
                // DataTypes is matched by exact string, so a type spelled differently adds no
                // suffixes. For example, a device whose DataTypes holds Temperature and Humidity
                // loses 6 + 1 = 7 measurement properties here, plus the 3 or 5 status properties
                // chosen by BaseStationId below.
                if (nw.DataTypes.Contains("Temperature"))
                {
                    RemoveSp(newcand, spbag, cfac, HelperFunctions.GetSpName(nw, (NetatmoDeviceList)newList, "SPSuffix_Temperature"));
                    RemoveSp(newcand, spbag, cfac, HelperFunctions.GetSpName(nw, (NetatmoDeviceList)newList, "SPSuffix_TemperatureMax"));
                    RemoveSp(newcand, spbag, cfac, HelperFunctions.GetSpName(nw, (NetatmoDeviceList)newList, "SPSuffix_TemperatureMaxDate"));
                    RemoveSp(newcand, spbag, cfac, HelperFunctions.GetSpName(nw, (NetatmoDeviceList)newList, "SPSuffix_TemperatureMin"));
                    RemoveSp(newcand, spbag, cfac, HelperFunctions.GetSpName(nw, (NetatmoDeviceList)newList, "SPSuffix_TemperatureMinDate"));
                    RemoveSp(newcand, spbag, cfac, HelperFunctions.GetSpName(nw, (NetatmoDeviceList)newList, "SPSuffix_TemperatureTrend"));
                }
                if (nw.DataTypes.Contains("Humidity"))
                {
                    RemoveSp(newcand, spbag, cfac, HelperFunctions.GetSpName(nw, (NetatmoDeviceList)newList, "SPSuffix_Humidity"));
                }
                if (nw.DataTypes.Contains("CO2"))
                {
                    RemoveSp(newcand, spbag, cfac, HelperFunctions.GetSpName(nw, (NetatmoDeviceList)newList, "SPSuffix_CO2"));
                }
                if (nw.DataTypes.Contains("Noise"))
                {
                    RemoveSp(newcand, spbag, cfac, HelperFunctions.GetSpName(nw, (NetatmoDeviceList)newList, "SPSuffix_Noise"));
                }
                if (nw.DataTypes.Contains("Pressure"))
                {
                    RemoveSp(newcand, spbag, cfac, HelperFunctions.GetSpName(nw, (NetatmoDeviceList)newList, "SPSuffix_Pressure"));
                    RemoveSp(newcand, spbag, cfac, HelperFunctions.GetSpName(nw, (NetatmoDeviceList)newList, "SPSuffix_PressureTrend"));
                    RemoveSp(newcand, spbag, cfac, HelperFunctions.GetSpName(nw, (NetatmoDeviceList)newList, "SPSuffix_PressureAbsolute"));
                }
                if (nw.DataTypes.Contains("Wind"))
                { 
                    RemoveSp(newcand, spbag, cfac, HelperFunctions.GetSpName(nw, (NetatmoDeviceList)newList, "SPSuffix_WindAngle"));
                    RemoveSp(newcand, spbag, cfac, HelperFunctions.GetSpName(nw, (NetatmoDeviceList)newList, "SPSuffix_WindAngleMax"));
                    RemoveSp(newcand, spbag, cfac, HelperFunctions.GetSpName(nw, (NetatmoDeviceList)newList, "SPSuffix_WindStrength"));
                    RemoveSp(newcand, spbag, cfac, HelperFunctions.GetSpName(nw, (NetatmoDeviceList)newList, "SPSuffix_WindStrengthMax"));
                    RemoveSp(newcand, spbag, cfac, HelperFunctions.GetSpName(nw, (NetatmoDeviceList)newList, "SPSuffix_WindStrengthMaxDate"));
                    RemoveSp(newcand, spbag, cfac, HelperFunctions.GetSpName(nw, (NetatmoDeviceList)newList, "SPSuffix_GustAngle"));
                    RemoveSp(newcand, spbag, cfac, HelperFunctions.GetSpName(nw, (NetatmoDeviceList)newList, "SPSuffix_GustStrength"));
                }
                if (nw.DataTypes.Contains("Rain"))
                {
                    RemoveSp(newcand, spbag, cfac, HelperFunctions.GetSpName(nw, (NetatmoDeviceList)newList, "SPSuffix_Rain"));
                    RemoveSp(newcand, spbag, cfac, HelperFunctions.GetSpName(nw, (NetatmoDeviceList)newList, "SPSuffix_RainSum1"));
                    RemoveSp(newcand, spbag, cfac, HelperFunctions.GetSpName(nw, (NetatmoDeviceList)newList, "SPSuffix_RainSum24"));
                }
     
                // The status properties depend on BaseStationId. When it is exactly empty, the
                // device has Firmware, LastUpgrade and WifiStatus. Any other value, including null
                // (null is not equal to ""), selects LastSeen, BatteryVp, BatteryPercent, RfStatus
                // and Firmware.
                if (nw.BaseStationId == "")
                {
                    RemoveSp(newcand, spbag, cfac, HelperFunctions.GetSpName(nw, (NetatmoDeviceList)newList, "SPSuffix_Firmware"));
                    RemoveSp(newcand, spbag, cfac, HelperFunctions.GetSpName(nw, (NetatmoDeviceList)newList, "SPSuffix_LastUpgrade"));
                    RemoveSp(newcand, spbag, cfac, HelperFunctions.GetSpName(nw, (NetatmoDeviceList)newList, "SPSuffix_WifiStatus"));
                }
                else
                {
                    RemoveSp(newcand, spbag, cfac, HelperFunctions.GetSpName(nw, (NetatmoDeviceList)newList, "SPSuffix_LastSeen"));
                    RemoveSp(newcand, spbag, cfac, HelperFunctions.GetSpName(nw, (NetatmoDeviceList)newList, "SPSuffix_BatteryVp"));
                    RemoveSp(newcand, spbag, cfac, HelperFunctions.GetSpName(nw, (NetatmoDeviceList)newList, "SPSuffix_BatteryPercent"));
                    RemoveSp(newcand, spbag, cfac, HelperFunctions.GetSpName(nw, (NetatmoDeviceList)newList, "SPSuffix_RfStatus"));
                    RemoveSp(newcand, spbag, cfac, HelperFunctions.GetSpName(nw, (NetatmoDeviceList)newList, "SPSuffix_Firmware"));
                }
                // The candidate is dropped from oldList only after its properties have been
                // handled, so the comparison that follows neither matches nor renames it.
                oldList.RemoveCandidate(newcand);
            }

            // Runs after the removals, so renamed points cannot collide with the points of removed channels.
            CompareListsAndUpdateEqualSharedProperties(newList, oldList, NewCandidates, RemoveCandidates, spbag);

            // Creates the full property set for each candidate that is new relative to the trimmed
            // and updated oldList. The suffixes and the DataTypes and BaseStationId conditions
            // mirror the removal loop, so a later removal of this device deletes exactly what is
            // created here.
            foreach (ISharedPropertyCandidate newcand in NewCandidates)
            {
                // Same cast rule as in the removal loop: a candidate that is not a NetatmoDevice
                // throws and stops the remaining creations.
                NetatmoDevice nw = (NetatmoDevice)newcand;
                if (nw.DataTypes.Contains("Temperature"))
                {
                    // Value types differ by suffix. Temperature and its extremes use a 4-octet
                    // float, the two date suffixes use DateTime, and the trend suffix uses string.
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpName(nw, (NetatmoDeviceList)newList, "SPSuffix_Temperature"), typeof(DataPoint4OctetFloatValue), null, null, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpName(nw, (NetatmoDeviceList)newList, "SPSuffix_TemperatureMax"), typeof(DataPoint4OctetFloatValue), null, null, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpName(nw, (NetatmoDeviceList)newList, "SPSuffix_TemperatureMaxDate"), typeof(DateTime), null, null, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpName(nw, (NetatmoDeviceList)newList, "SPSuffix_TemperatureMin"), typeof(DataPoint4OctetFloatValue), null, null, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpName(nw, (NetatmoDeviceList)newList, "SPSuffix_TemperatureMinDate"), typeof(DateTime), null, null, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpName(nw, (NetatmoDeviceList)newList, "SPSuffix_TemperatureTrend"), typeof(string), null, null, null, false, false);
                }
                if (nw.DataTypes.Contains("Humidity"))
                {
                    // Humidity is created as a 2-octet unsigned value. CO2 below uses 4 octets,
                    // and Noise uses 2.
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpName(nw, (NetatmoDeviceList)newList, "SPSuffix_Humidity"), typeof(DataPoint2OctetUnsignedValue), null, null, null, false, false);
                }
                if (nw.DataTypes.Contains("CO2"))
                {
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpName(nw, (NetatmoDeviceList)newList, "SPSuffix_CO2"), typeof(DataPoint4OctetUnsignedValue), null, null, null, false, false);
                }
                if (nw.DataTypes.Contains("Noise"))
                {
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpName(nw, (NetatmoDeviceList)newList, "SPSuffix_Noise"), typeof(DataPoint2OctetUnsignedValue), null, null, null, false, false);
                }
                if (nw.DataTypes.Contains("Pressure"))
                {
                    // Pressure and absolute pressure are floats, and the pressure trend is a
                    // string, matching the temperature trend.
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpName(nw, (NetatmoDeviceList)newList, "SPSuffix_Pressure"), typeof(DataPoint4OctetFloatValue), null, null, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpName(nw, (NetatmoDeviceList)newList, "SPSuffix_PressureTrend"), typeof(string), null, null, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpName(nw, (NetatmoDeviceList)newList, "SPSuffix_PressureAbsolute"), typeof(DataPoint4OctetFloatValue), null, null, null, false, false);
                }
                if (nw.DataTypes.Contains("Wind"))
                {
                    // The angles use a 2-octet signed type and the strengths a 2-octet unsigned
                    // type. The max-strength date is a DateTime.
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpName(nw, (NetatmoDeviceList)newList, "SPSuffix_WindAngle"), typeof(DataPoint2OctetSignedValue), null, null, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpName(nw, (NetatmoDeviceList)newList, "SPSuffix_WindAngleMax"), typeof(DataPoint2OctetSignedValue), null, null, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpName(nw, (NetatmoDeviceList)newList, "SPSuffix_WindStrength"), typeof(DataPoint2OctetUnsignedValue), null, null, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpName(nw, (NetatmoDeviceList)newList, "SPSuffix_WindStrengthMax"), typeof(DataPoint2OctetUnsignedValue), null, null, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpName(nw, (NetatmoDeviceList)newList, "SPSuffix_WindStrengthMaxDate"), typeof(DateTime), null, null, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpName(nw, (NetatmoDeviceList)newList, "SPSuffix_GustAngle"), typeof(DataPoint2OctetSignedValue), null, null, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpName(nw, (NetatmoDeviceList)newList, "SPSuffix_GustStrength"), typeof(DataPoint2OctetUnsignedValue), null, null, null, false, false);
                }
                if (nw.DataTypes.Contains("Rain"))
                {
                    // All three rain values, the current value and the 1 and 24 sums, are 4-octet
                    // floats.
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpName(nw, (NetatmoDeviceList)newList, "SPSuffix_Rain"), typeof(DataPoint4OctetFloatValue), null, null, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpName(nw, (NetatmoDeviceList)newList, "SPSuffix_RainSum1"), typeof(DataPoint4OctetFloatValue), null, null, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpName(nw, (NetatmoDeviceList)newList, "SPSuffix_RainSum24"), typeof(DataPoint4OctetFloatValue), null, null, null, false, false);
                }
                
                // Same split as in removal: an empty BaseStationId gets three status properties,
                // and any other value, null included, gets five. Firmware is created in both
                // branches, each time with the same signed 2-octet type.
                if (nw.BaseStationId == "")
                {
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpName(nw, (NetatmoDeviceList)newList, "SPSuffix_Firmware"), typeof(DataPoint2OctetSignedValue), null, null, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpName(nw, (NetatmoDeviceList)newList, "SPSuffix_LastUpgrade"), typeof(DateTime), null, null, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpName(nw, (NetatmoDeviceList)newList, "SPSuffix_WifiStatus"), typeof(DataPoint2OctetSignedValue), null, null, null, false, false);
                }
                else
                {
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpName(nw, (NetatmoDeviceList)newList, "SPSuffix_LastSeen"), typeof(DateTime), null, null, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpName(nw, (NetatmoDeviceList)newList, "SPSuffix_BatteryVp"), typeof(DataPoint2OctetSignedValue), null, null, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpName(nw, (NetatmoDeviceList)newList, "SPSuffix_BatteryPercent"), typeof(DataPoint2OctetSignedValue), null, null, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpName(nw, (NetatmoDeviceList)newList, "SPSuffix_RfStatus"), typeof(DataPoint2OctetSignedValue), null, null, null, false, false);
                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpName(nw, (NetatmoDeviceList)newList, "SPSuffix_Firmware"), typeof(DataPoint2OctetSignedValue), null, null, null, false, false);
                }

                // Adding the candidate to oldList completes the sync, so in the next trim oldList
                // already holds this device and it is matched rather than created again.
                oldList.AddCandidate(newcand);
            }
        }

        /// <summary>
        /// Deletes one property by internal name, first from the net through cfac and then from the
        /// bag. If DeleteSPFromNet throws, the exception skips the bag removal, so the property
        /// stays in the bag. Every failure, a missing name or an exception, is only logged with the
        /// candidate name, so one bad property does not stop the caller's remaining removals.
        /// </summary>
        private static void RemoveSp(ISharedPropertyCandidate candidate, ISharedPropertyBag spbag, IComponentCommunicationFacade cfac, string spName)
        {
            try
            {
                // The lookup returns null for an unknown name. That is the case for a property
                // already gone or one never created for this DataTypes/BaseStationId combination.
                SharedProperty sp = spbag.GetSharedPropertyByInternalName(spName);
                if (sp != null)
                {
                    // The net deletion runs before the bag removal while the SharedProperty object
                    // is still registered.
                    cfac.DeleteSPFromNet(sp);
                    spbag.RemoveSharedProperty(sp);
                }
                else
                {
                    SimpleTrace.Error("Netatmo Device Trimmer - Remove Error for channel " + candidate.GetName() + ". SP not found: " + spName);
                }
            }
            catch (Exception exc)
            {
                SimpleTrace.Error("Netatmo Device Trimmer - Remove Exception for channel " + candidate.GetName() + ". SP = " + spName + " :" + exc.Message);
            }
        }
        
        /// <summary>
        /// Walks oldList once to update, rename or mark candidates, and then walks newList once to
        /// find the additions. Renames whose target name is already taken are collected in ht and
        /// applied together through SwapNames only after every old candidate has been processed.
        /// Outputs go into NewCandidates and RemoveCandidates and into the mutated oldList items
        /// and bag, and nothing is returned.
        /// </summary>
        private static void CompareListsAndUpdateEqualSharedProperties(ISharedPropertyCandidateList newList, 
                                                                       ISharedPropertyCandidateList oldList, 
                                                                       List<ISharedPropertyCandidate> NewCandidates, 
                                                                       List<ISharedPropertyCandidate> RemoveCandidates, 
                                                                       ISharedPropertyBag spbag)
        {
            // Maps the current property name to a SwapCandidate for renames that cannot be done
            // directly because the target name still exists. For example, when one device's
            // properties must go from X to Y while another's go from Y to X, renaming X first
            // would clash with the existing Y, so both are deferred. A later entry for the same
            // current name replaces an earlier one.
            Hashtable ht = new Hashtable();

            // oldList is only read during this walk. CopyFrom changes the items themselves but
            // adds or removes none, and candidates with no match go to RemoveCandidates rather
            // than being taken out of oldList here.
            IEnumerator myenum = oldList.GetSharedPropertyCandidateListEnumerator();
            while (myenum.MoveNext())
            {
                ISharedPropertyCandidate oldvar = (ISharedPropertyCandidate)myenum.Current;

                // GetCandidate looks up the counterpart of oldvar in newList and returns null when
                // there is none. The null branch is handled at the end of this loop.
                ISharedPropertyCandidate newvar = newList.GetCandidate(oldvar);
                if (newvar != null)
                {
                    // The names are read before CopyFrom, so oldname is the name the existing
                    // properties were built from. A rename happens only when the two names differ.
                    string oldname = oldvar.GetName();
                    string newname = newvar.GetName();

                    // Paired name lists are filled in the same order and under the same
                    // conditions, so index i in both lists refers to the same suffix.
                    StringList oldspl = new StringList();
                    StringList newspl = new StringList();

                    // Snapshots are taken before CopyFrom overwrites oldvar, so oldclone still
                    // yields the old property names. Both sets of conditions are read from
                    // newclone, which keeps the two name lists the same length.
                    NetatmoDevice oldclone = (NetatmoDevice)((NetatmoDevice)oldvar).Clone();
                    NetatmoDevice newclone = (NetatmoDevice)((NetatmoDevice)newvar).Clone();

                    /* CopyFrom may change the name,
                       so the shared properties have to be renamed too
                    */
                    oldvar.CopyFrom(newvar);

                    /* no we need to rename the sharedpropertes if necessary*/
                    if (oldname != newname)
                    {
                        /* Collect old names */
                        if (newclone.DataTypes.Contains("Temperature"))
                        {
                            // Old names come from the old snapshot within oldList, and new names
                            // from the new snapshot within newList. GetSpName is therefore given
                            // the list that matches each snapshot.
                            oldspl.Add(HelperFunctions.GetSpName(oldclone, (NetatmoDeviceList)oldList, "SPSuffix_Temperature"));
                            oldspl.Add(HelperFunctions.GetSpName(oldclone, (NetatmoDeviceList)oldList, "SPSuffix_TemperatureMax"));
                            oldspl.Add(HelperFunctions.GetSpName(oldclone, (NetatmoDeviceList)oldList, "SPSuffix_TemperatureMaxDate"));
                            oldspl.Add(HelperFunctions.GetSpName(oldclone, (NetatmoDeviceList)oldList, "SPSuffix_TemperatureMin"));
                            oldspl.Add(HelperFunctions.GetSpName(oldclone, (NetatmoDeviceList)oldList, "SPSuffix_TemperatureMinDate"));
                            oldspl.Add(HelperFunctions.GetSpName(oldclone, (NetatmoDeviceList)oldList, "SPSuffix_TemperatureTrend"));
                            newspl.Add(HelperFunctions.GetSpName(newclone, (NetatmoDeviceList)newList, "SPSuffix_Temperature"));
                            newspl.Add(HelperFunctions.GetSpName(newclone, (NetatmoDeviceList)newList, "SPSuffix_TemperatureMax"));
                            newspl.Add(HelperFunctions.GetSpName(newclone, (NetatmoDeviceList)newList, "SPSuffix_TemperatureMaxDate"));
                            newspl.Add(HelperFunctions.GetSpName(newclone, (NetatmoDeviceList)newList, "SPSuffix_TemperatureMin"));
                            newspl.Add(HelperFunctions.GetSpName(newclone, (NetatmoDeviceList)newList, "SPSuffix_TemperatureMinDate"));
                            newspl.Add(HelperFunctions.GetSpName(newclone, (NetatmoDeviceList)newList, "SPSuffix_TemperatureTrend"));
                        }
                        if (newclone.DataTypes.Contains("Humidity"))
                        {
                            oldspl.Add(HelperFunctions.GetSpName(oldclone, (NetatmoDeviceList)oldList, "SPSuffix_Humidity"));
                            newspl.Add(HelperFunctions.GetSpName(newclone, (NetatmoDeviceList)newList, "SPSuffix_Humidity"));
                        }
                        if (newclone.DataTypes.Contains("CO2"))
                        {
                            oldspl.Add(HelperFunctions.GetSpName(oldclone, (NetatmoDeviceList)oldList, "SPSuffix_CO2"));
                            newspl.Add(HelperFunctions.GetSpName(newclone, (NetatmoDeviceList)newList, "SPSuffix_CO2"));
                        }
                        if (newclone.DataTypes.Contains("Noise"))
                        {
                            oldspl.Add(HelperFunctions.GetSpName(oldclone, (NetatmoDeviceList)oldList, "SPSuffix_Noise"));
                            newspl.Add(HelperFunctions.GetSpName(newclone, (NetatmoDeviceList)newList, "SPSuffix_Noise"));
                        }
                        if (newclone.DataTypes.Contains("Pressure"))
                        {
                            oldspl.Add(HelperFunctions.GetSpName(oldclone, (NetatmoDeviceList)oldList, "SPSuffix_Pressure"));
                            oldspl.Add(HelperFunctions.GetSpName(oldclone, (NetatmoDeviceList)oldList, "SPSuffix_PressureTrend"));
                            oldspl.Add(HelperFunctions.GetSpName(oldclone, (NetatmoDeviceList)oldList, "SPSuffix_PressureAbsolute"));
                            newspl.Add(HelperFunctions.GetSpName(newclone, (NetatmoDeviceList)newList, "SPSuffix_Pressure"));
                            newspl.Add(HelperFunctions.GetSpName(newclone, (NetatmoDeviceList)newList, "SPSuffix_PressureTrend"));
                            newspl.Add(HelperFunctions.GetSpName(newclone, (NetatmoDeviceList)newList, "SPSuffix_PressureAbsolute"));
                        }
                        if (newclone.DataTypes.Contains("Wind"))
                        {
                            oldspl.Add(HelperFunctions.GetSpName(oldclone, (NetatmoDeviceList)oldList, "SPSuffix_WindAngle"));
                            oldspl.Add(HelperFunctions.GetSpName(oldclone, (NetatmoDeviceList)oldList, "SPSuffix_WindAngleMax"));
                            oldspl.Add(HelperFunctions.GetSpName(oldclone, (NetatmoDeviceList)oldList, "SPSuffix_WindStrength"));
                            oldspl.Add(HelperFunctions.GetSpName(oldclone, (NetatmoDeviceList)oldList, "SPSuffix_WindStrengthMax"));
                            oldspl.Add(HelperFunctions.GetSpName(oldclone, (NetatmoDeviceList)oldList, "SPSuffix_WindStrengthMaxDate"));
                            oldspl.Add(HelperFunctions.GetSpName(oldclone, (NetatmoDeviceList)oldList, "SPSuffix_GustAngle"));
                            oldspl.Add(HelperFunctions.GetSpName(oldclone, (NetatmoDeviceList)oldList, "SPSuffix_GustStrength"));
                            newspl.Add(HelperFunctions.GetSpName(newclone, (NetatmoDeviceList)newList, "SPSuffix_WindAngle"));
                            newspl.Add(HelperFunctions.GetSpName(newclone, (NetatmoDeviceList)newList, "SPSuffix_WindAngleMax"));
                            newspl.Add(HelperFunctions.GetSpName(newclone, (NetatmoDeviceList)newList, "SPSuffix_WindStrength"));
                            newspl.Add(HelperFunctions.GetSpName(newclone, (NetatmoDeviceList)newList, "SPSuffix_WindStrengthMax"));
                            newspl.Add(HelperFunctions.GetSpName(newclone, (NetatmoDeviceList)newList, "SPSuffix_WindStrengthMaxDate"));
                            newspl.Add(HelperFunctions.GetSpName(newclone, (NetatmoDeviceList)newList, "SPSuffix_GustAngle"));
                            newspl.Add(HelperFunctions.GetSpName(newclone, (NetatmoDeviceList)newList, "SPSuffix_GustStrength"));
                        }
                        if (newclone.DataTypes.Contains("Rain"))
                        {
                            oldspl.Add(HelperFunctions.GetSpName(oldclone, (NetatmoDeviceList)oldList, "SPSuffix_Rain"));
                            oldspl.Add(HelperFunctions.GetSpName(oldclone, (NetatmoDeviceList)oldList, "SPSuffix_RainSum1"));
                            oldspl.Add(HelperFunctions.GetSpName(oldclone, (NetatmoDeviceList)oldList, "SPSuffix_RainSum24"));
                            newspl.Add(HelperFunctions.GetSpName(newclone, (NetatmoDeviceList)newList, "SPSuffix_Rain"));
                            newspl.Add(HelperFunctions.GetSpName(newclone, (NetatmoDeviceList)newList, "SPSuffix_RainSum1"));
                            newspl.Add(HelperFunctions.GetSpName(newclone, (NetatmoDeviceList)newList, "SPSuffix_RainSum24"));
                        }

                        // The branch again follows newclone's BaseStationId, so the old and new
                        // lists gain the same 3 or 5 status names and stay index-aligned.
                        if (newclone.BaseStationId == "")
                        {
                            oldspl.Add(HelperFunctions.GetSpName(oldclone, (NetatmoDeviceList)oldList, "SPSuffix_Firmware"));
                            oldspl.Add(HelperFunctions.GetSpName(oldclone, (NetatmoDeviceList)oldList, "SPSuffix_LastUpgrade"));
                            oldspl.Add(HelperFunctions.GetSpName(oldclone, (NetatmoDeviceList)oldList, "SPSuffix_WifiStatus"));
                            newspl.Add(HelperFunctions.GetSpName(newclone, (NetatmoDeviceList)newList, "SPSuffix_Firmware"));
                            newspl.Add(HelperFunctions.GetSpName(newclone, (NetatmoDeviceList)newList, "SPSuffix_LastUpgrade"));
                            newspl.Add(HelperFunctions.GetSpName(newclone, (NetatmoDeviceList)newList, "SPSuffix_WifiStatus"));
                        }
                        else
                        {
                            oldspl.Add(HelperFunctions.GetSpName(oldclone, (NetatmoDeviceList)oldList, "SPSuffix_LastSeen"));
                            oldspl.Add(HelperFunctions.GetSpName(oldclone, (NetatmoDeviceList)oldList, "SPSuffix_BatteryVp"));
                            oldspl.Add(HelperFunctions.GetSpName(oldclone, (NetatmoDeviceList)oldList, "SPSuffix_BatteryPercent"));
                            oldspl.Add(HelperFunctions.GetSpName(oldclone, (NetatmoDeviceList)oldList, "SPSuffix_RfStatus"));
                            oldspl.Add(HelperFunctions.GetSpName(oldclone, (NetatmoDeviceList)oldList, "SPSuffix_Firmware"));
                            newspl.Add(HelperFunctions.GetSpName(newclone, (NetatmoDeviceList)newList, "SPSuffix_LastSeen"));
                            newspl.Add(HelperFunctions.GetSpName(newclone, (NetatmoDeviceList)newList, "SPSuffix_BatteryVp"));
                            newspl.Add(HelperFunctions.GetSpName(newclone, (NetatmoDeviceList)newList, "SPSuffix_BatteryPercent"));
                            newspl.Add(HelperFunctions.GetSpName(newclone, (NetatmoDeviceList)newList, "SPSuffix_RfStatus"));
                            newspl.Add(HelperFunctions.GetSpName(newclone, (NetatmoDeviceList)newList, "SPSuffix_Firmware"));
                        }

                        // Walks the paired names. An index whose old and new names are equal needs
                        // no action, and any other index is renamed either at once or later by
                        // SwapNames.
                        for (var i =0; i < oldspl.Count; i++)
                        {
                            // if the same number in lists
                            if (oldspl[i] != newspl[i]) 
                            {
                                // The property is found by its old name. It may be missing if it
                                // was never created or was deleted earlier, and in that case only
                                // a warning is written.
                                SharedProperty sp = spbag.GetSharedPropertyByInternalName(oldspl[i]);
                                if ( sp != null)
                                {
                                    // we rename only if there is the new sp not present
                                    if (spbag.ExistSharedProperty(newspl[i]))
                                    {
                                        // The target name is still in use, possibly by a property
                                        // that is itself about to be renamed away, so the rename
                                        // of this SPID is recorded and not applied now.
                                        SwapCandidate sc = SwapCandidate.Create(sp.SPID, sp.Name, newspl[i]);
                                        ht[sp.Name] = sc;
                                    }
                                    else
                                    {                    
                                        // The target name is free, so the property is renamed
                                        // directly by SPID. A later rename in the same pass can
                                        // then find this new name in use and defer its own change
                                        // to the swap table.
                                        spbag.ChangeSharedPropertyName(sp.SPID, sp.Name, newspl[i]);
                                    }
                                }
                                else
                                {
                                    SimpleTrace.Warning("Shared Property not found: " + oldspl[i]);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // An old candidate with no counterpart in newList is appended to
                    // RemoveCandidates and receives no copy or rename.
                    RemoveCandidates.Add(oldvar);
                }
            }

            /* now we do the renames, since there can be swaps */
            SharedPropertyCandidateUtils.SwapNames(spbag, ht);


            // The second pass collects the candidates of newList that oldList does not contain.
            // Removed candidates were already dropped from oldList and matched ones remain, so
            // only unmatched new ones are expected here.
            myenum = newList.GetSharedPropertyCandidateListEnumerator();
            while (myenum.MoveNext())
            {
                ISharedPropertyCandidate newcand = (ISharedPropertyCandidate)myenum.Current;

                if (!oldList.Contains(newcand))
                {
                    // The candidates collected here are the ones Trim's creation loop builds
                    // properties for and then adds to oldList.
                    NewCandidates.Add(newcand);
                }
            }
        }


    }
}
