/*
 * Keeps the shared properties of a set of Clage channels in line with a new channel list. Trim
 * first lets CompareListsAndUpdateEqualSharedProperties walk oldList. Matched channels take over
 * the new data and, if their name changed, have each derived property renamed, either at once or
 * through a deferred swap. Unmatched old channels are queued for removal and unseen new channels
 * for addition. Trim then deletes the properties of dropped channels from the network and the bag,
 * registers a fixed set of typed properties for each added channel, and updates oldList to match.
 * Candidates that Trim removes or adds must be ClageChannel instances.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Sydefen.Definitions;
using Sydefen.Definitions.Common;

using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;

using Sydefen.Definitions.SharedPropertyCandidate;

using Sydefen.Definitions.Clage;

namespace Sydefen.ComponentProvider.Components.Clage {

    /// <summary>
    /// generische Trimmungsklasse fuer Shared Property Candidate Listen der Clage Komponenten.
    /// 
    /// Änderung der Componente erfordert manuelle Modifikation dieses Helfers.
    /// 
    /// </summary>
	public class ClageChannelSharedPropertyCandidateListTrimmer {

        /// <summary>
        /// Veraetet die alte SharedProperty-Liste anhand einer neuen Liste
        /// Ueberfluessige SharedProperties werden entfernt und fehlende hinzugefuegt
        /// </summary>
        /// <param name="newList">Liste mit neuen SharedProperties Liste, die nach den Aederungen gelten soll</param>
        /// <param name="oldList">SharedProperty-Liste zur BUS-ID</param>
        public static void Trim(GetComponentIDDelegate delcompid, ISharedPropertyBag spbag, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate setpointReciveHandler, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate flowMaxReciveHandler, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate loadSheddingReciveHandler, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate scaldProtectionReciveHandler, ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, Sydefen.Component.Definitions.Communication.IComponentCommunicationFacade cfac) {

            // Both lists are filled only by the comparison below. Trim works through them after
            // the enumeration of oldList has ended, so oldList is not changed while it is being
            // enumerated. spbag holds the properties, cfac is used for network deletion, and the
            // four handlers are attached to writable properties of added channels.
            List<ISharedPropertyCandidate> NewCandidates = new List<ISharedPropertyCandidate>();
            // RemoveCandidates receives channels of oldList that have no counterpart in newList.
            // NewCandidates receives channels of newList that oldList does not contain. Channels
            // matched in both lists appear in neither.
            List<ISharedPropertyCandidate> RemoveCandidates = new List<ISharedPropertyCandidate>();

            //compare lists
            CompareListsAndUpdateEqualSharedProperties(newList, oldList, NewCandidates, RemoveCandidates, spbag, cfac, delcompid);

            // Removals run before additions. If an added channel reuses the name of a dropped one,
            // the dropped channel's property names are already gone from the bag when the new ones
            // are registered.
            foreach(ISharedPropertyCandidate c in RemoveCandidates) {
                // The cast throws InvalidCastException for a candidate that is not a ClageChannel,
                // which ends Trim and leaves the remaining candidates untouched. The channel name
                // is the base from which every property name below is derived.
                ClageChannel ch = (ClageChannel)c;

                // Each of the 52 calls derives one property name from the channel name and a
                // suffix key, and removes it independently. RemoveSp logs and swallows its own
                // failures, so one missing or failing property does not stop the rest. This suffix
                // set mirrors the one registered for added channels and the one renamed in the
                // comparison. A suffix added to only one of them leaves properties behind or
                // produces not-found errors.
                RemoveSp(c, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffixConnected"));
                RemoveSp(c, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffixName"));
                RemoveSp(c, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffixBusId"));
                RemoveSp(c, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffixSignal"));
                RemoveSp(c, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffixRssi"));
                RemoveSp(c, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffixLqi"));
                RemoveSp(c, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffixInfoSetpoint"));
                RemoveSp(c, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffixInfoLimit"));
                RemoveSp(c, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffixInfoFillingLeft"));
                RemoveSp(c, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffixInfoAccess"));
                RemoveSp(c, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffixInfoFlags"));
                RemoveSp(c, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffixInfoSystemFlags"));
                RemoveSp(c, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffixInfoValvePosition"));
                RemoveSp(c, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffixInfoValveFlags"));
                RemoveSp(c, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffixInfoError"));
                RemoveSp(c, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffixInfoActivity"));
                RemoveSp(c, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffixInfoServerUri"));
                RemoveSp(c, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffixInfoServerChannel"));
                RemoveSp(c, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffixInfoServerAddress"));
                RemoveSp(c, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffixTSetupInit"));
                RemoveSp(c, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffixTSetupOff"));
                RemoveSp(c, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffixTSetupMin"));
                RemoveSp(c, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffixTSetupMax"));
                RemoveSp(c, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffixPSetupInit"));
                RemoveSp(c, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffixPSetupSelected"));
                RemoveSp(c, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffixStatusTIn"));
                RemoveSp(c, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffixStatusTOut"));
                RemoveSp(c, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffixStatusTP1"));
                RemoveSp(c, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffixStatusTP2"));
                RemoveSp(c, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffixStatusTP3"));
                RemoveSp(c, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffixStatusTP4"));
                RemoveSp(c, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffixStatusFlow"));
                RemoveSp(c, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffixStatusFlowMax"));
                RemoveSp(c, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffixStatusPower"));
                RemoveSp(c, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffixStatusPowerMax"));
                RemoveSp(c, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffixStatusPower100"));
                RemoveSp(c, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffixConsumptionTimeStamp"));
                RemoveSp(c, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffixConsumptionDuration"));
                RemoveSp(c, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffixConsumptionPower"));
                RemoveSp(c, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffixConsumptionWater"));
                RemoveSp(c, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffixConsumptionPowerTotal"));
                RemoveSp(c, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffixConsumptionWaterTotal"));
                RemoveSp(c, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffixSetupFlowMax"));
                RemoveSp(c, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffixSetupLoadShedding"));
                RemoveSp(c, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffixSetupScaldProtection"));
                RemoveSp(c, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffixSetupThermalTreatment"));
                RemoveSp(c, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffixSetupTimerPowerOn"));
                RemoveSp(c, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffixSetupTimerLifetime"));
                RemoveSp(c, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffixSetupTimerStandby"));
                RemoveSp(c, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffixSetupTotalPowerConsumption"));
                RemoveSp(c, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffixSetupTotalWaterConsumption"));
                RemoveSp(c, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffixSetupSerial"));

                // The channel leaves oldList only after removal has been attempted for all 52 of
                // its properties, whatever the outcome of each attempt.
                oldList.RemoveCandidate(c);
            }

            // Added channels get the same 52 derived names. Each is registered under the component
            // id supplied by delcompid, together with the value type the property carries.
            foreach(ISharedPropertyCandidate c in NewCandidates) {
                // This is the same cast as in the removal loop. The name here comes from the
                // candidate taken from newList, so the properties are registered under the
                // channel's current name.
                ClageChannel ch = (ClageChannel)c;

                // Most properties are registered with only a name and a value type. The types used
                // are bool, string, int, float and DateTime.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffixConnected"), typeof(bool));
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffixName"), typeof(string));
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffixBusId"), typeof(int));
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffixSignal"), typeof(int));
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffixRssi"), typeof(int));
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffixLqi"), typeof(int));
                // InfoSetpoint is one of four properties registered with an extra Type array
                // holding int and a receive handler passed in by the caller. The same handler
                // instance is attached to this property of every added channel.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffixInfoSetpoint"), typeof(float), new Type[] { typeof(int)  }, setpointReciveHandler);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffixInfoLimit"), typeof(float));
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffixInfoFillingLeft"), typeof(float));
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffixInfoAccess"), typeof(int));
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffixInfoFlags"), typeof(int));
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffixInfoSystemFlags"), typeof(int));
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffixInfoValvePosition"), typeof(float));
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffixInfoValveFlags"), typeof(int));
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffixInfoError"), typeof(int));
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffixInfoActivity"), typeof(int));
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffixInfoServerUri"), typeof(string));
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffixInfoServerChannel"), typeof(int));
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffixInfoServerAddress"), typeof(int));
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffixTSetupInit"), typeof(float));
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffixTSetupOff"), typeof(float));
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffixTSetupMin"), typeof(float));
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffixTSetupMax"), typeof(float));
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffixPSetupInit"), typeof(int));
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffixPSetupSelected"), typeof(int));
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffixStatusTIn"), typeof(float));
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffixStatusTOut"), typeof(float));
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffixStatusTP1"), typeof(float));
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffixStatusTP2"), typeof(float));
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffixStatusTP3"), typeof(float));
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffixStatusTP4"), typeof(float));
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffixStatusFlow"), typeof(float));
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffixStatusFlowMax"), typeof(float));
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffixStatusPower"), typeof(float));
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffixStatusPowerMax"), typeof(float));
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffixStatusPower100"), typeof(float));
                // ConsumptionTimeStamp is the only property with a DateTime value.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffixConsumptionTimeStamp"), typeof(DateTime));
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffixConsumptionDuration"), typeof(int));
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffixConsumptionPower"), typeof(float));
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffixConsumptionWater"), typeof(float));
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffixConsumptionPowerTotal"), typeof(float));
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffixConsumptionWaterTotal"), typeof(float));
                // FlowMax, LoadShedding and ScaldProtection follow the same pattern as
                // InfoSetpoint, each with its own handler. LoadShedding carries a bool value,
                // while FlowMax and ScaldProtection carry floats.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffixSetupFlowMax"), typeof(float), new Type[] { typeof(int) }, flowMaxReciveHandler);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffixSetupLoadShedding"), typeof(bool), new Type[] { typeof(int) }, loadSheddingReciveHandler);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffixSetupScaldProtection"), typeof(float), new Type[] { typeof(int) }, scaldProtectionReciveHandler);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffixSetupThermalTreatment"), typeof(bool));
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffixSetupTimerPowerOn"), typeof(int));
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffixSetupTimerLifetime"), typeof(int));
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffixSetupTimerStandby"), typeof(int));
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffixSetupTotalPowerConsumption"), typeof(int));
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffixSetupTotalWaterConsumption"), typeof(int));
                // Serial is the last of the 52. A suffix added to this block needs a matching
                // removal call in Trim and matching entries in both rename lists of the
                // comparison.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffixSetupSerial"), typeof(string));

                // The channel is added to oldList only after its registrations. An exception from
                // AddSharedProperty therefore leaves the channel out of oldList rather than
                // listing it without properties.
                oldList.AddCandidate(c);
            }
        }

        /// <summary>
        /// Removes one named property from both the network and the bag; the candidate is used only
        /// for the log text. A name missing from the bag is logged as an error and nothing is
        /// deleted. Any exception is caught and logged, so the caller's sequence of removals
        /// continues.
        /// </summary>
        private static void RemoveSp(ISharedPropertyCandidate candidate, ISharedPropertyBag spbag, Sydefen.Component.Definitions.Communication.IComponentCommunicationFacade cfac, string spName) {
            try {
                
                // The lookup uses the internal name, the same derived name the rename path uses. A
                // null result means the bag has no such property.
                SharedProperty spToRemove = spbag.GetSharedPropertyByInternalName(spName);
                if(spToRemove != null) {
                    // The network deletion comes first and is given the property object found in
                    // the bag. If it throws, the bag removal is skipped, the property stays in the
                    // bag and the catch below logs the message.
                    cfac.DeleteSPFromNet(spToRemove);
                    spbag.RemoveSharedProperty(spToRemove);
                }
                else {
                    // A not-found name is reported as an error, not thrown, so the removal of the
                    // channel's other properties goes on.
                    SimpleTrace.Error("Clage Trimmer - Remove Error for channel " + candidate.GetName() + ". SP not found: " + spName);
                }
            }
            catch(Exception exc) {
                // Only exc.Message is logged, not the stack trace or any inner exception.
                SimpleTrace.Error("Clage Trimmer - Remove Exception for channel " + candidate.GetName() + ". SP = " + spName + " :" + exc.Message);
            }
        }

        /// <summary>
        /// Vergleicht die alte SharedProperty-list mit der neuen und spuert alle Aenderung auf.
        /// </summary>
        /// <param name="newList">neue SharedProperty-List</param>
        /// <param name="oldList">alte SharedProperty-List</param>
        /// <param name="NewCandidates">SharedPropertyCandidates die hinzugefuegt werden muessen</param>
        /// <param name="RemoveCandidates">SharedPropertyCandidates die entfernt werden koennen</param>
        private static void CompareListsAndUpdateEqualSharedProperties(ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, List<ISharedPropertyCandidate> NewCandidates, List<ISharedPropertyCandidate> RemoveCandidates, ISharedPropertyBag spbag, IComponentCommunicationFacade cfac, GetComponentIDDelegate delcompid) {
            // Collects renames that cannot be applied at once because the target name is already
            // taken in the bag. They are applied together after the pass over oldList. The table
            // is keyed by the property's current name, so a second entry for the same name
            // replaces the first through the indexer instead of throwing.
            Hashtable SwapNames = new Hashtable();

            // check old Channels
            IEnumerator enu = oldList.GetSharedPropertyCandidateListEnumerator();
            // Each old candidate ends in one of two outcomes. Either it is updated in place from
            // its counterpart in newList, or it is queued in RemoveCandidates.
            while (enu.MoveNext()) {
                // The non-generic enumerator yields object, so each element is cast. An element
                // that is not an ISharedPropertyCandidate throws here.
                ISharedPropertyCandidate oldC = (ISharedPropertyCandidate)enu.Current;
                // The matching rule lives in the list implementation. Since the branch below
                // handles a changed name, a match does not require equal names. A null result
                // means the channel has no counterpart and will be removed.
                ISharedPropertyCandidate newC = newList.GetCandidate(oldC);
                if (newC != null) {
                    

                    // The old name is read before CopyFrom, so the names the bag still uses for
                    // this channel are known even after the copy has updated oldC.
                    string oldname = oldC.GetName();
                    string newname = newC.GetName();

                    //Copy Channel
                    oldC.CopyFrom(newC);

                    //channel was updated, update SPs	
                    if (oldname != newname) {

                        // Only a rename touches the bag. With an unchanged name the properties
                        // keep their names and the copy above is the whole update. Both lists are
                        // built in the same suffix order, so index i pairs the old and new name of
                        // one property.
                        StringList oldSpNames = new StringList();
                        StringList newSpNames = new StringList();

                        // Example: renaming a channel derives 52 old names from oldname and 52 new
                        // ones from newname, one per suffix key, in the same order Trim uses for
                        // removal and registration.
                        oldSpNames.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "SpNameSuffixConnected"));
                        oldSpNames.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "SpNameSuffixName"));
                        oldSpNames.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "SpNameSuffixBusId"));
                        oldSpNames.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "SpNameSuffixSignal"));
                        oldSpNames.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "SpNameSuffixRssi"));
                        oldSpNames.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "SpNameSuffixLqi"));
                        oldSpNames.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "SpNameSuffixInfoSetpoint"));
                        oldSpNames.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "SpNameSuffixInfoLimit"));
                        oldSpNames.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "SpNameSuffixInfoFillingLeft"));
                        oldSpNames.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "SpNameSuffixInfoAccess"));
                        oldSpNames.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "SpNameSuffixInfoFlags"));
                        oldSpNames.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "SpNameSuffixInfoSystemFlags"));
                        oldSpNames.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "SpNameSuffixInfoValvePosition"));
                        oldSpNames.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "SpNameSuffixInfoValveFlags"));
                        oldSpNames.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "SpNameSuffixInfoError"));
                        oldSpNames.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "SpNameSuffixInfoActivity"));
                        oldSpNames.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "SpNameSuffixInfoServerUri"));
                        oldSpNames.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "SpNameSuffixInfoServerChannel"));
                        oldSpNames.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "SpNameSuffixInfoServerAddress"));
                        oldSpNames.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "SpNameSuffixTSetupInit"));
                        oldSpNames.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "SpNameSuffixTSetupOff"));
                        oldSpNames.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "SpNameSuffixTSetupMin"));
                        oldSpNames.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "SpNameSuffixTSetupMax"));
                        oldSpNames.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "SpNameSuffixPSetupInit"));
                        oldSpNames.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "SpNameSuffixPSetupSelected"));
                        oldSpNames.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "SpNameSuffixStatusTIn"));
                        oldSpNames.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "SpNameSuffixStatusTOut"));
                        oldSpNames.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "SpNameSuffixStatusTP1"));
                        oldSpNames.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "SpNameSuffixStatusTP2"));
                        oldSpNames.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "SpNameSuffixStatusTP3"));
                        oldSpNames.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "SpNameSuffixStatusTP4"));
                        oldSpNames.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "SpNameSuffixStatusFlow"));
                        oldSpNames.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "SpNameSuffixStatusFlowMax"));
                        oldSpNames.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "SpNameSuffixStatusPower"));
                        oldSpNames.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "SpNameSuffixStatusPowerMax"));
                        oldSpNames.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "SpNameSuffixStatusPower100"));
                        oldSpNames.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "SpNameSuffixConsumptionTimeStamp"));
                        oldSpNames.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "SpNameSuffixConsumptionDuration"));
                        oldSpNames.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "SpNameSuffixConsumptionPower"));
                        oldSpNames.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "SpNameSuffixConsumptionWater"));
                        oldSpNames.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "SpNameSuffixConsumptionPowerTotal"));
                        oldSpNames.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "SpNameSuffixConsumptionWaterTotal"));
                        oldSpNames.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "SpNameSuffixSetupFlowMax"));
                        oldSpNames.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "SpNameSuffixSetupLoadShedding"));
                        oldSpNames.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "SpNameSuffixSetupScaldProtection"));
                        oldSpNames.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "SpNameSuffixSetupThermalTreatment"));
                        oldSpNames.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "SpNameSuffixSetupTimerPowerOn"));
                        oldSpNames.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "SpNameSuffixSetupTimerLifetime"));
                        oldSpNames.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "SpNameSuffixSetupTimerStandby"));
                        oldSpNames.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "SpNameSuffixSetupTotalPowerConsumption"));
                        oldSpNames.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "SpNameSuffixSetupTotalWaterConsumption"));
                        oldSpNames.Add(HelperFunctions.GetSpNameFromChannelName(oldname, "SpNameSuffixSetupSerial"));

                        // This list must keep exactly the order of oldSpNames. A shifted entry
                        // would rename a property to the name of another suffix.
                        newSpNames.Add(HelperFunctions.GetSpNameFromChannelName(newname, "SpNameSuffixConnected"));
                        newSpNames.Add(HelperFunctions.GetSpNameFromChannelName(newname, "SpNameSuffixName"));
                        newSpNames.Add(HelperFunctions.GetSpNameFromChannelName(newname, "SpNameSuffixBusId"));
                        newSpNames.Add(HelperFunctions.GetSpNameFromChannelName(newname, "SpNameSuffixSignal"));
                        newSpNames.Add(HelperFunctions.GetSpNameFromChannelName(newname, "SpNameSuffixRssi"));
                        newSpNames.Add(HelperFunctions.GetSpNameFromChannelName(newname, "SpNameSuffixLqi"));
                        newSpNames.Add(HelperFunctions.GetSpNameFromChannelName(newname, "SpNameSuffixInfoSetpoint"));
                        newSpNames.Add(HelperFunctions.GetSpNameFromChannelName(newname, "SpNameSuffixInfoLimit"));
                        newSpNames.Add(HelperFunctions.GetSpNameFromChannelName(newname, "SpNameSuffixInfoFillingLeft"));
                        newSpNames.Add(HelperFunctions.GetSpNameFromChannelName(newname, "SpNameSuffixInfoAccess"));
                        newSpNames.Add(HelperFunctions.GetSpNameFromChannelName(newname, "SpNameSuffixInfoFlags"));
                        newSpNames.Add(HelperFunctions.GetSpNameFromChannelName(newname, "SpNameSuffixInfoSystemFlags"));
                        newSpNames.Add(HelperFunctions.GetSpNameFromChannelName(newname, "SpNameSuffixInfoValvePosition"));
                        newSpNames.Add(HelperFunctions.GetSpNameFromChannelName(newname, "SpNameSuffixInfoValveFlags"));
                        newSpNames.Add(HelperFunctions.GetSpNameFromChannelName(newname, "SpNameSuffixInfoError"));
                        newSpNames.Add(HelperFunctions.GetSpNameFromChannelName(newname, "SpNameSuffixInfoActivity"));
                        newSpNames.Add(HelperFunctions.GetSpNameFromChannelName(newname, "SpNameSuffixInfoServerUri"));
                        newSpNames.Add(HelperFunctions.GetSpNameFromChannelName(newname, "SpNameSuffixInfoServerChannel"));
                        newSpNames.Add(HelperFunctions.GetSpNameFromChannelName(newname, "SpNameSuffixInfoServerAddress"));
                        newSpNames.Add(HelperFunctions.GetSpNameFromChannelName(newname, "SpNameSuffixTSetupInit"));
                        newSpNames.Add(HelperFunctions.GetSpNameFromChannelName(newname, "SpNameSuffixTSetupOff"));
                        newSpNames.Add(HelperFunctions.GetSpNameFromChannelName(newname, "SpNameSuffixTSetupMin"));
                        newSpNames.Add(HelperFunctions.GetSpNameFromChannelName(newname, "SpNameSuffixTSetupMax"));
                        newSpNames.Add(HelperFunctions.GetSpNameFromChannelName(newname, "SpNameSuffixPSetupInit"));
                        newSpNames.Add(HelperFunctions.GetSpNameFromChannelName(newname, "SpNameSuffixPSetupSelected"));
                        newSpNames.Add(HelperFunctions.GetSpNameFromChannelName(newname, "SpNameSuffixStatusTIn"));
                        newSpNames.Add(HelperFunctions.GetSpNameFromChannelName(newname, "SpNameSuffixStatusTOut"));
                        newSpNames.Add(HelperFunctions.GetSpNameFromChannelName(newname, "SpNameSuffixStatusTP1"));
                        newSpNames.Add(HelperFunctions.GetSpNameFromChannelName(newname, "SpNameSuffixStatusTP2"));
                        newSpNames.Add(HelperFunctions.GetSpNameFromChannelName(newname, "SpNameSuffixStatusTP3"));
                        newSpNames.Add(HelperFunctions.GetSpNameFromChannelName(newname, "SpNameSuffixStatusTP4"));
                        newSpNames.Add(HelperFunctions.GetSpNameFromChannelName(newname, "SpNameSuffixStatusFlow"));
                        newSpNames.Add(HelperFunctions.GetSpNameFromChannelName(newname, "SpNameSuffixStatusFlowMax"));
                        newSpNames.Add(HelperFunctions.GetSpNameFromChannelName(newname, "SpNameSuffixStatusPower"));
                        newSpNames.Add(HelperFunctions.GetSpNameFromChannelName(newname, "SpNameSuffixStatusPowerMax"));
                        newSpNames.Add(HelperFunctions.GetSpNameFromChannelName(newname, "SpNameSuffixStatusPower100"));
                        newSpNames.Add(HelperFunctions.GetSpNameFromChannelName(newname, "SpNameSuffixConsumptionTimeStamp"));
                        newSpNames.Add(HelperFunctions.GetSpNameFromChannelName(newname, "SpNameSuffixConsumptionDuration"));
                        newSpNames.Add(HelperFunctions.GetSpNameFromChannelName(newname, "SpNameSuffixConsumptionPower"));
                        newSpNames.Add(HelperFunctions.GetSpNameFromChannelName(newname, "SpNameSuffixConsumptionWater"));
                        newSpNames.Add(HelperFunctions.GetSpNameFromChannelName(newname, "SpNameSuffixConsumptionPowerTotal"));
                        newSpNames.Add(HelperFunctions.GetSpNameFromChannelName(newname, "SpNameSuffixConsumptionWaterTotal"));
                        newSpNames.Add(HelperFunctions.GetSpNameFromChannelName(newname, "SpNameSuffixSetupFlowMax"));
                        newSpNames.Add(HelperFunctions.GetSpNameFromChannelName(newname, "SpNameSuffixSetupLoadShedding"));
                        newSpNames.Add(HelperFunctions.GetSpNameFromChannelName(newname, "SpNameSuffixSetupScaldProtection"));
                        newSpNames.Add(HelperFunctions.GetSpNameFromChannelName(newname, "SpNameSuffixSetupThermalTreatment"));
                        newSpNames.Add(HelperFunctions.GetSpNameFromChannelName(newname, "SpNameSuffixSetupTimerPowerOn"));
                        newSpNames.Add(HelperFunctions.GetSpNameFromChannelName(newname, "SpNameSuffixSetupTimerLifetime"));
                        newSpNames.Add(HelperFunctions.GetSpNameFromChannelName(newname, "SpNameSuffixSetupTimerStandby"));
                        newSpNames.Add(HelperFunctions.GetSpNameFromChannelName(newname, "SpNameSuffixSetupTotalPowerConsumption"));
                        newSpNames.Add(HelperFunctions.GetSpNameFromChannelName(newname, "SpNameSuffixSetupTotalWaterConsumption"));
                        newSpNames.Add(HelperFunctions.GetSpNameFromChannelName(newname, "SpNameSuffixSetupSerial"));

                        // The loop bound comes from oldSpNames, and newSpNames has the same count
                        // because both are filled from the same 52 keys.
                        for(int i = 0; i < oldSpNames.Count; i++) {
                            // A differing name is resolved in one of three ways. A free target
                            // name renames the property directly, a taken one defers it to
                            // SwapNames, and a missing source only logs a warning. Entries whose
                            // old and new names are equal are left alone.
                            if(oldSpNames[i] != newSpNames[i]) {

                                // get sp
                                SharedProperty sp = spbag.GetSharedPropertyByInternalName(oldSpNames[i]);
                                // A property missing from the bag is only warned about and
                                // skipped. The remaining suffixes of the channel are still
                                // processed.
                                if(sp != null) {
                                    // check if new SP candidate already exists!!
                                    if(spbag.ExistSharedProperty(newSpNames[i])) {
                                        // build new SwapCandidate 
                                        SwapCandidate sc = SwapCandidate.Create(sp.SPID, sp.Name, newSpNames[i]);
                                        // Renaming now would collide with the existing property.
                                        // This happens, for instance, when two channels exchange
                                        // names A and B: while A is processed, B's properties
                                        // still exist. The rename is therefore recorded with the
                                        // property's id, current name and target name, and
                                        // resolved by SwapNames after every old channel has been
                                        // handled.
                                        SwapNames[sp.Name] = sc;
                                    }
                                    else {
                                        // no name conflict - save rename
                                        spbag.ChangeSharedPropertyName(sp.SPID, sp.Name, newSpNames[i]);
                                    }
                                }
                                else {
                                    // Unlike RemoveSp, which logs an error, a missing property
                                    // here is a warning. No property is created under the new name
                                    // in its place.
                                    SimpleTrace.Warning("Shared Property not found: " + oldSpNames[i]);
                                }
                            }
                        }
                    }
                }
                else {
                    // Removal is only queued here. The channel stays in oldList until Trim
                    // processes RemoveCandidates, which also keeps the running enumeration of
                    // oldList valid.
                    RemoveCandidates.Add(oldC);
                }
            }

            // swap equal sp names
            SharedPropertyCandidateUtils.SwapNames(spbag, SwapNames);

            //Neue Elemente aufspueren
            enu = newList.GetSharedPropertyCandidateListEnumerator();
            // This pass runs after the swaps and walks newList. At this point oldList still holds
            // the channels queued for removal, and matched channels were updated in place rather
            // than replaced.
            while (enu.MoveNext()) {
                ISharedPropertyCandidate c = (ISharedPropertyCandidate)enu.Current;
                // Contains decides by the list's own equality rule. A candidate it does not find
                // is treated as brand new, and Trim registers all 52 of its properties and adds it
                // to oldList.
                if (!oldList.Contains(c)) {
                    NewCandidates.Add(c);
                }
            }
        }
    }
}
