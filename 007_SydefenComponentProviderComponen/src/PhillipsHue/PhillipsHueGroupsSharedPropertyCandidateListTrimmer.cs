/*
 * Keeps the published data points of Philips Hue groups in step with a freshly read list of
 * groups. Trim first deletes every point of the groups that dropped out, then lets
 * CompareListsAndUpdateEqualSharedProperties copy data into the groups that remain and rename
 * their points when a group's name changed, and finally creates the full point set for groups that
 * are new. oldList is the state shared across calls: removed groups leave it and added groups join
 * it, so the next call compares against the result of this one. Each group owns 29 points, and
 * their names are derived from the group name plus a fixed suffix key.
 */
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions.PhillipsHue;
using Sydefen.Definitions.SharedPropertyCandidate;
using System.Collections;
using System.Collections.Generic;

using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.DataPoint;

namespace Sydefen.ComponentProvider.Components.PhillipsHue
{
    /// <summary>
    /// Stateless holder for the trimming logic; all members are static and work only on the lists,
    /// bag and facade passed in.
    /// </summary>
    public class PhillipsHueGroupsSharedPropertyCandidateListTrimmer
    {
        /// <summary>
        /// Fifteen handler parameters are taken because each command point gets its own receive
        /// handler, passed unchanged to AddSharedProperty; the remaining fourteen state and info
        /// points are registered without one. oldList is both read and modified, while newList is
        /// only read.
        /// </summary>
        public static void Trim(GetComponentIDDelegate delcompid, ISharedPropertyBag spbag, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate onOffReceiveHandler, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate brightnessReceiveHandler, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate hueReceiveHandler, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate satturationReceiveHandler, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate redReceiveHandler, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate greenReceiveHandler, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate blueReceiveHandler, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate alertNoneReceiveHandler, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate alertSelectReceiveHandler, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate alertLSelectReceiveHandler, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate effectColorloopReceiveHandler, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate incrementBrightnessReceiveHandler, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate incrementHueReceiveHandler, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate incrementSatturationReceiveHandler, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate colorTemperatureReceiveHandler, ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, IComponentCommunicationFacade cfac)
        {
            // Filled by CompareListsAndUpdateEqualSharedProperties with groups present in newList
            // but not in oldList; read only by the add loop below.
            List<ISharedPropertyCandidate> NewCandidates = new List<ISharedPropertyCandidate>();
            // Seeded from the utility's diff and also handed to the compare step, which appends
            // old groups it finds no match for.
            List<ISharedPropertyCandidate> RemoveCandidates = new List<ISharedPropertyCandidate>();

            // Channels gone from the new list lose their points first, before a kept channel can take over their names.
            RemoveCandidates.AddRange(SharedPropertyCandidateUtils.GetRemovedCandidates(newList, oldList));

            // Remove CIs which are no longer present
            foreach (PhillipsHueGroup candidate in RemoveCandidates)
            {

                // Removes the full set of 29 points, one RemoveSp call per suffix key; RemoveSp
                // logs and swallows failures, so a missing or failing point never stops the rest
                // of the set from being removed.
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromGroupName(candidate.Name, "SpNameSuffixGroupsOnOff_"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromGroupName(candidate.Name, "SpNameSuffixGroupsBrightness_"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromGroupName(candidate.Name, "SpNameSuffixGroupsHue_"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromGroupName(candidate.Name, "SpNameSuffixGroupsSatturation_"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromGroupName(candidate.Name, "SpNameSuffixGroupsRed_"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromGroupName(candidate.Name, "SpNameSuffixGroupsGreen_"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromGroupName(candidate.Name, "SpNameSuffixGroupsBlue_"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromGroupName(candidate.Name, "SpNameSuffixGroupStateColorTemperature"));

                // State points that mirror the group's current values; these have no receive
                // handler when created below, but are removed the same way.
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromGroupName(candidate.Name, "SpNameSuffixGroupsOnOffState_"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromGroupName(candidate.Name, "SpNameSuffixGroupsBrightnessState_"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromGroupName(candidate.Name, "SpNameSuffixGroupsHueState_"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromGroupName(candidate.Name, "SpNameSuffixGroupsSatturationState_"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromGroupName(candidate.Name, "SpNameSuffixGroupsRedState"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromGroupName(candidate.Name, "SpNameSuffixGroupsGreenState"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromGroupName(candidate.Name, "SpNameSuffixGroupsBlueState"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromGroupName(candidate.Name, "SpNameSuffixGroupStateColorTemperatureState"));

                // Read-only status text points for alert, last effect and colour mode.
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromGroupName(candidate.Name, "SpNameSuffixGroupStateAlert"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromGroupName(candidate.Name, "SpNameSuffixGroupStateLastEffect"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromGroupName(candidate.Name, "SpNameSuffixGroupStateColorMode"));

                // Descriptive points holding the group type, its lights and its name.
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromGroupName(candidate.Name, "SpNameSuffixGroupType"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromGroupName(candidate.Name, "SpNameSuffixGroupLights"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromGroupName(candidate.Name, "SpNameSuffixGroupName"));

                // Action points for alerts, the colour loop effect and relative changes; these
                // close the 29-point set that the add loop creates.
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromGroupName(candidate.Name, "SpNameSuffixGroupAlertNone"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromGroupName(candidate.Name, "SpNameSuffixGroupAlertSelect"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromGroupName(candidate.Name, "SpNameSuffixGroupAlertLSelect"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromGroupName(candidate.Name, "SpNameSuffixGroupEffectColorloop"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromGroupName(candidate.Name, "SpNameSuffixGroupsIncreaseBrightness"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromGroupName(candidate.Name, "SpNameSuffixGroupsIncreaseHue"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromGroupName(candidate.Name, "SpNameSuffixGroupsIncreaseSatturation"));

                // Dropping the group from oldList only after its points are gone keeps the stored
                // list consistent with the bag even when some removals failed and were only
                // logged.
                oldList.RemoveCandidate(candidate);

            }

            // Runs after the removals, so renamed points cannot collide with the points of removed channels.
            CompareListsAndUpdateEqualSharedProperties(newList, oldList, NewCandidates, RemoveCandidates, spbag);

            // Add new IO
            foreach (PhillipsHueGroup candidate in NewCandidates)
            {

                // Command points: the third and fourth arguments name the same type, and the
                // handler fires when a value for the group arrives from the communication side.
                // Brightness and saturation take a byte, hue a ushort.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromGroupName(candidate.Name, "SpNameSuffixGroupsOnOff_"), typeof(bool), new System.Type[] { typeof(bool) }, onOffReceiveHandler, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromGroupName(candidate.Name, "SpNameSuffixGroupsBrightness_"), typeof(byte), new System.Type[] { typeof(byte) }, brightnessReceiveHandler, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromGroupName(candidate.Name, "SpNameSuffixGroupsHue_"), typeof(ushort), new System.Type[] { typeof(ushort) }, hueReceiveHandler, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromGroupName(candidate.Name, "SpNameSuffixGroupsSatturation_"), typeof(byte), new System.Type[] { typeof(byte) }, satturationReceiveHandler, null, false, false);

                // Colour channel commands pass null as the third argument and only list byte as an
                // accepted type, unlike the On/Off, brightness, hue and saturation commands above.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromGroupName(candidate.Name, "SpNameSuffixGroupsRed_"), null, new System.Type[] { typeof(byte) }, redReceiveHandler, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromGroupName(candidate.Name, "SpNameSuffixGroupsGreen_"), null, new System.Type[] { typeof(byte) }, greenReceiveHandler, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromGroupName(candidate.Name, "SpNameSuffixGroupsBlue_"), null, new System.Type[] { typeof(byte) }, blueReceiveHandler, null, false, false);

                // Colour temperature is carried as a two-octet unsigned data point value rather
                // than a plain number, in both its command and its state point.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromGroupName(candidate.Name, "SpNameSuffixGroupStateColorTemperature"), typeof(DataPoint2OctetUnsignedValue), new System.Type[] { typeof(DataPoint2OctetUnsignedValue) }, colorTemperatureReceiveHandler, null, false, false);

                // State points pass null for the accepted types and the handler, so nothing
                // written to them from outside reaches this component through a handler.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromGroupName(candidate.Name, "SpNameSuffixGroupsOnOffState_"), typeof(bool), null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromGroupName(candidate.Name, "SpNameSuffixGroupsBrightnessState_"), typeof(byte), null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromGroupName(candidate.Name, "SpNameSuffixGroupsHueState_"), typeof(ushort), null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromGroupName(candidate.Name, "SpNameSuffixGroupsSatturationState_"), typeof(byte), null, null, null, false, false);

                // Colour channel state points use byte for the third argument, while their command
                // counterparts above pass null there.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromGroupName(candidate.Name, "SpNameSuffixGroupsRedState"), typeof(byte), null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromGroupName(candidate.Name, "SpNameSuffixGroupsGreenState"), typeof(byte), null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromGroupName(candidate.Name, "SpNameSuffixGroupsBlueState"), typeof(byte), null, null, null, false, false);

                // State counterpart of the colour temperature command, using the same data point
                // value type.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromGroupName(candidate.Name, "SpNameSuffixGroupStateColorTemperatureState"), typeof(DataPoint2OctetUnsignedValue), null, null, null, false, false);

                // Datenpunkt-Objekte...
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromGroupName(candidate.Name, "SpNameSuffixGroupStateAlert"), typeof(string), null, null, null, false, false);
                // Last effect and colour mode follow the same read-only string pattern as the
                // alert status above.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromGroupName(candidate.Name, "SpNameSuffixGroupStateLastEffect"), typeof(string), null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromGroupName(candidate.Name, "SpNameSuffixGroupStateColorMode"), typeof(string), null, null, null, false, false);

                // Each trigger accepts either a boolean data point value or a plain bool, and
                // passes null as the third argument, which marks it as write-only in the same way
                // as the colour channel commands.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromGroupName(candidate.Name, "SpNameSuffixGroupAlertNone"), null, new System.Type[] { typeof(DataPointBooleanValue), typeof(bool) }, alertNoneReceiveHandler, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromGroupName(candidate.Name, "SpNameSuffixGroupAlertSelect"), null, new System.Type[] { typeof(DataPointBooleanValue), typeof(bool) }, alertSelectReceiveHandler, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromGroupName(candidate.Name, "SpNameSuffixGroupAlertLSelect"), null, new System.Type[] { typeof(DataPointBooleanValue), typeof(bool) }, alertLSelectReceiveHandler, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromGroupName(candidate.Name, "SpNameSuffixGroupEffectColorloop"), null, new System.Type[] { typeof(DataPointBooleanValue), typeof(bool) }, effectColorloopReceiveHandler, null, false, false);
                // Brightness and saturation steps accept a two-octet signed value or a short; the
                // hue step at the next line uses the four-octet signed value or an int instead.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromGroupName(candidate.Name, "SpNameSuffixGroupsIncreaseBrightness"), null, new System.Type[] { typeof(DataPoint2OctetSignedValue), typeof(short) }, incrementBrightnessReceiveHandler, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromGroupName(candidate.Name, "SpNameSuffixGroupsIncreaseHue"), null, new System.Type[] { typeof(DataPoint4OctetSignedValue), typeof(int) }, incrementHueReceiveHandler, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromGroupName(candidate.Name, "SpNameSuffixGroupsIncreaseSatturation"), null, new System.Type[] { typeof(DataPoint2OctetSignedValue), typeof(short) }, incrementSatturationReceiveHandler, null, false, false);

                // Info points as plain strings with no handler; same three suffix keys as the
                // descriptive group removed above.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromGroupName(candidate.Name, "SpNameSuffixGroupType"), typeof(string), null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromGroupName(candidate.Name, "SpNameSuffixGroupName"), typeof(string), null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromGroupName(candidate.Name, "SpNameSuffixGroupLights"), typeof(string), null, null, null, false, false);

                // Recording the group in oldList makes the next Trim call see it as existing, so
                // its points are compared and renamed rather than created twice.
                oldList.AddCandidate(candidate);

            }

        }

        /// <summary>
        /// Deletes one point both on the network side and from the bag. Never throws: a missing
        /// name and any exception each produce one error trace naming the group and the point.
        /// </summary>
        private static void RemoveSp(ISharedPropertyCandidate candidate, ISharedPropertyBag spbag, IComponentCommunicationFacade cfac, string spName)
        {
            try
            {
                // Lookup is by the internal name built from the group name; a null result means
                // the bag has no point of that name.
                SharedProperty sp = spbag.GetSharedPropertyByInternalName(spName);
                if (sp != null)
                {
                    // The point is deleted from the network while it is still in the bag, and only
                    // then is it dropped from the bag; if the network delete throws, the bag keeps
                    // the point and the catch below logs it.
                    cfac.DeleteSPFromNet(sp);
                    spbag.RemoveSharedProperty(sp);
                }
                else
                {
                    // A missing point is logged but not treated as fatal, so removing a group
                    // whose point set is incomplete still finishes.
                    SimpleTrace.Error("Philips Hue Group Trimmer - Remove Error for channel " + candidate.GetName() + ". SP not found: " + spName);
                }
            }
            catch (System.Exception exc)
            {
                // Catching every exception here means the caller's sequence of 29 calls always
                // runs to the end.
                SimpleTrace.Error("Philips Hue Group - Remove Exception for channel " + candidate.GetName() + ". SP = " + spName + " :" + exc.Message);
            }
        }

        /// <summary>
        /// Matches each old group against newList. Matched groups take the new data through
        /// CopyFrom, and if their name changed their points are renamed, either directly or through
        /// a deferred swap; unmatched old groups are appended to RemoveCandidates. A final pass
        /// over newList collects the groups that oldList lacks into NewCandidates.
        /// </summary>
        private static void CompareListsAndUpdateEqualSharedProperties(ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, List<ISharedPropertyCandidate> NewCandidates, List<ISharedPropertyCandidate> RemoveCandidates, ISharedPropertyBag spbag)
        {
            // Holds deferred renames keyed by the current point name; a second entry for the same
            // name replaces the first.
            Hashtable htSwap = new Hashtable();

            // Only the candidates are changed during this loop, never oldList itself, so the
            // enumerator stays valid.
            IEnumerator oldenu = oldList.GetSharedPropertyCandidateListEnumerator();
            while (oldenu.MoveNext())
            {
                ISharedPropertyCandidate oldCandidate = (ISharedPropertyCandidate)oldenu.Current;
                // Matching is done by the list's GetCandidate; a null result means the old group
                // has no counterpart in the new read.
                ISharedPropertyCandidate newCandidate = newList.GetCandidate(oldCandidate);
                if (newCandidate != null)
                {
                    // Alte CI noch immer in neuer Liste enthalten => Werte aktualisieren

                    // Name vor dem Update merken
                    PhillipsHueGroup oldCaceCandidate = (PhillipsHueGroup)oldCandidate;
                    PhillipsHueGroup newLightCandidate = (PhillipsHueGroup)newCandidate;
                    // Both names are read before CopyFrom, so the old name is still available to
                    // build the old point names even after the copy has taken in the new data.
                    string oldName = oldCandidate.GetName();
                    string newName = newCandidate.GetName();
                    // Only a name change needs work on the points; other changed data is taken
                    // over by CopyFrom alone.
                    bool update = false;  // Prüfung ob es einen Unterschied gibt
                    if (oldName != newName)
                    {
                        update = true;
                    }

                    // Runs for every matched group, renamed or not, so oldList ends up holding
                    // current data for all of them.
                    oldCandidate.CopyFrom(newCandidate);
                    // Checken, ob der Name verändert wurde...

                    if (update)
                    {
                        // The old and new name lists must stay in the same suffix order, because
                        // the loop below pairs them by index; adding a suffix to only one list
                        // would rename points to the wrong names.
                        StringList oldspnames = new StringList();
                        oldspnames.Add(HelperFunctions.GetSpNameFromGroupName(oldName, "SpNameSuffixGroupsOnOff_"));
                        oldspnames.Add(HelperFunctions.GetSpNameFromGroupName(oldName, "SpNameSuffixGroupsBrightness_"));
                        oldspnames.Add(HelperFunctions.GetSpNameFromGroupName(oldName, "SpNameSuffixGroupsHue_"));
                        oldspnames.Add(HelperFunctions.GetSpNameFromGroupName(oldName, "SpNameSuffixGroupsSatturation_"));
                        oldspnames.Add(HelperFunctions.GetSpNameFromGroupName(oldName, "SpNameSuffixGroupsRed_"));
                        oldspnames.Add(HelperFunctions.GetSpNameFromGroupName(oldName, "SpNameSuffixGroupsGreen_"));
                        oldspnames.Add(HelperFunctions.GetSpNameFromGroupName(oldName, "SpNameSuffixGroupsBlue_"));
                        oldspnames.Add(HelperFunctions.GetSpNameFromGroupName(oldName, "SpNameSuffixGroupStateColorTemperature"));
                        oldspnames.Add(HelperFunctions.GetSpNameFromGroupName(oldName, "SpNameSuffixGroupsOnOffState_"));
                        oldspnames.Add(HelperFunctions.GetSpNameFromGroupName(oldName, "SpNameSuffixGroupsBrightnessState_"));
                        oldspnames.Add(HelperFunctions.GetSpNameFromGroupName(oldName, "SpNameSuffixGroupsHueState_"));
                        oldspnames.Add(HelperFunctions.GetSpNameFromGroupName(oldName, "SpNameSuffixGroupsSatturationState_"));
                        oldspnames.Add(HelperFunctions.GetSpNameFromGroupName(oldName, "SpNameSuffixGroupsRedState"));
                        oldspnames.Add(HelperFunctions.GetSpNameFromGroupName(oldName, "SpNameSuffixGroupsGreenState"));
                        oldspnames.Add(HelperFunctions.GetSpNameFromGroupName(oldName, "SpNameSuffixGroupsBlueState"));
                        oldspnames.Add(HelperFunctions.GetSpNameFromGroupName(oldName, "SpNameSuffixGroupStateColorTemperatureState"));
                        oldspnames.Add(HelperFunctions.GetSpNameFromGroupName(oldName, "SpNameSuffixGroupStateAlert"));
                        oldspnames.Add(HelperFunctions.GetSpNameFromGroupName(oldName, "SpNameSuffixGroupStateLastEffect"));
                        oldspnames.Add(HelperFunctions.GetSpNameFromGroupName(oldName, "SpNameSuffixGroupStateColorMode"));
                        oldspnames.Add(HelperFunctions.GetSpNameFromGroupName(oldName, "SpNameSuffixGroupAlertLSelect"));
                        oldspnames.Add(HelperFunctions.GetSpNameFromGroupName(oldName, "SpNameSuffixGroupAlertNone"));
                        oldspnames.Add(HelperFunctions.GetSpNameFromGroupName(oldName, "SpNameSuffixGroupAlertSelect"));
                        oldspnames.Add(HelperFunctions.GetSpNameFromGroupName(oldName, "SpNameSuffixGroupEffectColorloop"));
                        oldspnames.Add(HelperFunctions.GetSpNameFromGroupName(oldName, "SpNameSuffixGroupsIncreaseBrightness"));
                        oldspnames.Add(HelperFunctions.GetSpNameFromGroupName(oldName, "SpNameSuffixGroupsIncreaseHue"));
                        oldspnames.Add(HelperFunctions.GetSpNameFromGroupName(oldName, "SpNameSuffixGroupsIncreaseSatturation"));
                        oldspnames.Add(HelperFunctions.GetSpNameFromGroupName(oldName, "SpNameSuffixGroupName"));
                        oldspnames.Add(HelperFunctions.GetSpNameFromGroupName(oldName, "SpNameSuffixGroupLights"));
                        oldspnames.Add(HelperFunctions.GetSpNameFromGroupName(oldName, "SpNameSuffixGroupType"));

                        // Mirror of the list above built from the new name; it covers the same 29
                        // suffix keys as the creation code in Trim.
                        StringList newspnames = new StringList();
                        newspnames.Add(HelperFunctions.GetSpNameFromGroupName(newName, "SpNameSuffixGroupsOnOff_"));
                        newspnames.Add(HelperFunctions.GetSpNameFromGroupName(newName, "SpNameSuffixGroupsBrightness_"));
                        newspnames.Add(HelperFunctions.GetSpNameFromGroupName(newName, "SpNameSuffixGroupsHue_"));
                        newspnames.Add(HelperFunctions.GetSpNameFromGroupName(newName, "SpNameSuffixGroupsSatturation_"));
                        newspnames.Add(HelperFunctions.GetSpNameFromGroupName(newName, "SpNameSuffixGroupsRed_"));
                        newspnames.Add(HelperFunctions.GetSpNameFromGroupName(newName, "SpNameSuffixGroupsGreen_"));
                        newspnames.Add(HelperFunctions.GetSpNameFromGroupName(newName, "SpNameSuffixGroupsBlue_"));
                        newspnames.Add(HelperFunctions.GetSpNameFromGroupName(newName, "SpNameSuffixGroupStateColorTemperature"));
                        newspnames.Add(HelperFunctions.GetSpNameFromGroupName(newName, "SpNameSuffixGroupsOnOffState_"));
                        newspnames.Add(HelperFunctions.GetSpNameFromGroupName(newName, "SpNameSuffixGroupsBrightnessState_"));
                        newspnames.Add(HelperFunctions.GetSpNameFromGroupName(newName, "SpNameSuffixGroupsHueState_"));
                        newspnames.Add(HelperFunctions.GetSpNameFromGroupName(newName, "SpNameSuffixGroupsSatturationState_"));
                        newspnames.Add(HelperFunctions.GetSpNameFromGroupName(newName, "SpNameSuffixGroupsRedState"));
                        newspnames.Add(HelperFunctions.GetSpNameFromGroupName(newName, "SpNameSuffixGroupsGreenState"));
                        newspnames.Add(HelperFunctions.GetSpNameFromGroupName(newName, "SpNameSuffixGroupsBlueState"));
                        newspnames.Add(HelperFunctions.GetSpNameFromGroupName(newName, "SpNameSuffixGroupStateColorTemperatureState"));
                        newspnames.Add(HelperFunctions.GetSpNameFromGroupName(newName, "SpNameSuffixGroupStateAlert"));
                        newspnames.Add(HelperFunctions.GetSpNameFromGroupName(newName, "SpNameSuffixGroupStateLastEffect"));
                        newspnames.Add(HelperFunctions.GetSpNameFromGroupName(newName, "SpNameSuffixGroupStateColorMode"));
                        newspnames.Add(HelperFunctions.GetSpNameFromGroupName(newName, "SpNameSuffixGroupAlertLSelect"));
                        newspnames.Add(HelperFunctions.GetSpNameFromGroupName(newName, "SpNameSuffixGroupAlertNone"));
                        newspnames.Add(HelperFunctions.GetSpNameFromGroupName(newName, "SpNameSuffixGroupAlertSelect"));
                        newspnames.Add(HelperFunctions.GetSpNameFromGroupName(newName, "SpNameSuffixGroupEffectColorloop"));
                        newspnames.Add(HelperFunctions.GetSpNameFromGroupName(newName, "SpNameSuffixGroupsIncreaseBrightness"));
                        newspnames.Add(HelperFunctions.GetSpNameFromGroupName(newName, "SpNameSuffixGroupsIncreaseHue"));
                        newspnames.Add(HelperFunctions.GetSpNameFromGroupName(newName, "SpNameSuffixGroupsIncreaseSatturation"));
                        newspnames.Add(HelperFunctions.GetSpNameFromGroupName(newName, "SpNameSuffixGroupName"));
                        newspnames.Add(HelperFunctions.GetSpNameFromGroupName(newName, "SpNameSuffixGroupLights"));
                        newspnames.Add(HelperFunctions.GetSpNameFromGroupName(newName, "SpNameSuffixGroupType"));



                        // Example: groups A and B swap names. Renaming A's points to B's names
                        // finds those names still taken by B's points, so each of A's renames is
                        // stored in htSwap instead of applied.
                        for (int i = 0; i < oldspnames.Count; i++)
                        {
                            // Pairs whose derived names come out equal are skipped, so only names
                            // that actually differ are touched.
                            if (oldspnames[i] != newspnames[i])
                            {
                                // Looks the point up under its old name; if the point is not
                                // there, nothing can be renamed for this suffix.
                                SharedProperty sp = spbag.GetSharedPropertyByInternalName(oldspnames[i]);
                                if (sp != null)
                                {
                                    // Umbenennung per SwapList (ganz am Ende der Funktion)
                                    if (spbag.ExistSharedProperty(newspnames[i]))
                                    {
                                        // Renaming straight into a name that is still taken would
                                        // clash with an existing point, so the rename is recorded
                                        // and handed to SwapNames after every group has been seen.
                                        SwapCandidate swap = SwapCandidate.Create(sp.SPID, sp.Name, newspnames[i]);
                                        // Keyed by the point's current name, so one pending rename
                                        // per point is kept.
                                        htSwap[sp.Name] = swap;
                                    }
                                    else
                                    {
                                        // The target name is free, so the rename is applied at
                                        // once, keeping the point's SPID.
                                        spbag.ChangeSharedPropertyName(sp.SPID, sp.Name, newspnames[i]);
                                    }
                                }
                                else
                                {
                                    // A missing old point is only a warning; the remaining
                                    // suffixes of the same group are still processed.
                                    SimpleTrace.Warning("Shared Property not found: " + oldspnames[i]);
                                }
                            }
                        }

                    }


                }
                else
                {
                    // The old group has no match in newList and is recorded in the caller's
                    // removal list.
                    RemoveCandidates.Add(oldCandidate);
                }
            }

            // Runs once, after every matched group has queued its renames, so points whose names
            // are exchanged between groups are handled together in one step.
            SharedPropertyCandidateUtils.SwapNames(spbag, htSwap);

            // Second pass: any group in newList that oldList does not contain is new and needs its
            // full point set created by Trim.
            IEnumerator newenu = newList.GetSharedPropertyCandidateListEnumerator();
            while (newenu.MoveNext())
            {
                ISharedPropertyCandidate newCandidate = (ISharedPropertyCandidate)newenu.Current;
                // Containment is tested against oldList as it stands after the matched groups were
                // updated; groups matched above are therefore not collected again.
                if (!oldList.Contains(newCandidate))
                {
                    // Neue CI nicht in alter Liste => neu anlegen
                    NewCandidates.Add(newCandidate);
                }
            }
        }
    }
}
