/*
 * Keeps a shared property bag in step with a changed list of GardenaNew channel candidates. Trim
 * first deletes, from the network and the bag, the properties of channels that are in the old list
 * but not in the new one. CompareListsAndUpdateEqualSharedProperties then copies matched channels'
 * data into the old list and renames their properties when a channel's name changed. Each channel
 * left unmatched then gets its properties and joins the old list, the state carried between runs.
 * Every step builds names with HelperFunctions.GetSpNameFromChannelName from per-service suffix
 * sets that must stay in step across the remove, rename and add tables.
 */
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.GardenaNew;
using Sydefen.Definitions.SharedPropertyCandidate;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Sydefen.ComponentProvider.Components.GardenaNew
{
    /// <summary>
    /// Holds no fields; all members are static, and all state lives in the candidate lists and the
    /// property bag passed in.
    /// </summary>
    public class GardenaNewChannelSharedPropertyCandidateListTrimmer
    {
        /// <summary>
        /// Gives the first instance number for one service's name sets. When the channel reports a
        /// non-null count, 0 is returned whatever the count is, so a count of 3 still starts
        /// numbering at 0. When the count is null, null is returned, and every name set of that
        /// service is then built with a null instance number.
        /// </summary>
        private static int? GetServiceInstanceNumber(GardenaNewChannel ch, Services service)
        {
            int? instanceNumber = ch.NumberOfServiceInstances(service);

            if (instanceNumber != null)
            {
                return 0;
            }

            return instanceNumber;
        }

        /// <summary>
        /// Call with oldList holding the candidates from the previous run; oldList is edited in
        /// place. delcompid goes to every AddSharedProperty call, and cfac is used only for
        /// removals through RemoveSp. The eight handler delegates are bound to the command
        /// properties of new channels. Each delegate is reused for every channel and every instance
        /// that gets that command, so no channel is bound to a handler here.
        /// </summary>
        public static void Trim(
            Component.Definitions.Communication.GetComponentIDDelegate delcompid,
            ISharedPropertyBag spbag,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate spHandlerStartOverrideDuration,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate spHandlerStartOverride,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate spHandlerStopUntilNextTask,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate spHandlerPause,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate spHandlerUnpause,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate spHandlerStopOverride,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate spHandlerParkUntilNextTask,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate spHandlerParkUntilFurtherNotice,
            ISharedPropertyCandidateList newList,
            ISharedPropertyCandidateList oldList,
            IComponentCommunicationFacade cfac)
        {
            // RemoveCandidates is filled before the removals, NewCandidates by the comparison
            // step. They hold channel objects that are cast to GardenaNewChannel below, so every
            // candidate in either list must be of that type.
            List<ISharedPropertyCandidate> NewCandidates = new System.Collections.Generic.List<ISharedPropertyCandidate>();
            List<ISharedPropertyCandidate> RemoveCandidates = new System.Collections.Generic.List<ISharedPropertyCandidate>();

            // Channels gone from the new list lose their properties first, before a kept channel can take over their names.
            RemoveCandidates.AddRange(SharedPropertyCandidateUtils.GetRemovedCandidates(newList, oldList));


            // Each removed channel is handled in full: all of its properties go first, then the
            // channel itself leaves oldList.
            foreach (ISharedPropertyCandidate rc in RemoveCandidates)
            {
                // A candidate of another type makes this cast throw InvalidCastException, which
                // ends Trim with the earlier removals already done.
                GardenaNewChannel rmch = (GardenaNewChannel)rc;

                // Each service key is tested against all six service blocks. A key that matches
                // none has nothing removed here, and the add loop below creates nothing for it
                // either.
                foreach (var service in rmch.Services.Keys)
                {
                    // Device name set: ten names, the seven attributes plus timestamps for battery
                    // level, battery state and RF link level only. It must match the Device add
                    // block, or a property is left in the bag or a missing one is traced.
                    if (service == Services.Device)
                    {
                        // Numbering restarts per service, so a channel's Device and Sensor
                        // instances both start from the value GetServiceInstanceNumber returns.
                        int? serviceInstaceNumber = GetServiceInstanceNumber(rmch, service);

                        // One pass per entry in the service's list. The entry only counts the
                        // passes; each pass removes the name set for the current instance number.
                        foreach (var serviceIDstr in rmch.Services[service])
                        {
                            // RemoveSp catches its own failures, so a name that is not in the bag
                            // is only traced and the rest of the names are still removed.
                            RemoveSp(rc, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(rmch, service, "SpSuffix_Attribute_Name", serviceInstaceNumber));
                            RemoveSp(rc, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(rmch, service, "SpSuffix_Attribute_BatteryLevel", serviceInstaceNumber));
                            RemoveSp(rc, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(rmch, service, "SpSuffix_Attribute_BatteryState", serviceInstaceNumber));
                            RemoveSp(rc, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(rmch, service, "SpSuffix_Attribute_RfLinkLevel", serviceInstaceNumber));
                            RemoveSp(rc, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(rmch, service, "SpSuffix_Attribute_RfLinkState", serviceInstaceNumber));
                            RemoveSp(rc, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(rmch, service, "SpSuffix_Attribute_Serial", serviceInstaceNumber));
                            RemoveSp(rc, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(rmch, service, "SpSuffix_Attribute_ModelType", serviceInstaceNumber));
                            RemoveSp(rc, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(rmch, service, "SpSuffix_Attribute_BatteryLevel_Timestamp", serviceInstaceNumber));
                            RemoveSp(rc, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(rmch, service, "SpSuffix_Attribute_BatteryState_Timestamp", serviceInstaceNumber));
                            RemoveSp(rc, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(rmch, service, "SpSuffix_Attribute_RfLinkLevel_Timestamp", serviceInstaceNumber));

                            // Steps to the next instance, e.g. 0 then 1 for a service with two
                            // entries. A null number stays null, so each pass then builds its
                            // names with null.
                            if (serviceInstaceNumber != null)
                                serviceInstaceNumber = serviceInstaceNumber + 1;
                        }
                    }


                    // Sensor name set: four readings, each with its timestamp, eight names in all.
                    if (service == Services.Sensor)
                    {
                        int? serviceInstaceNumber = GetServiceInstanceNumber(rmch, service);

                        foreach (var serviceIDstr in rmch.Services[service])
                        {
                            RemoveSp(rc, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(rmch, service, "SpSuffix_Attribute_LightIntensity", serviceInstaceNumber));
                            RemoveSp(rc, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(rmch, service, "SpSuffix_Attribute_SoilHumidity", serviceInstaceNumber));
                            RemoveSp(rc, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(rmch, service, "SpSuffix_Attribute_SoilTemperature", serviceInstaceNumber));
                            RemoveSp(rc, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(rmch, service, "SpSuffix_Attribute_AmbientTemperature", serviceInstaceNumber));
                            RemoveSp(rc, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(rmch, service, "SpSuffix_Attribute_LightIntensity_Timestamp", serviceInstaceNumber));
                            RemoveSp(rc, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(rmch, service, "SpSuffix_Attribute_SoilHumidity_Timestamp", serviceInstaceNumber));
                            RemoveSp(rc, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(rmch, service, "SpSuffix_Attribute_SoilTemperature_Timestamp", serviceInstaceNumber));
                            RemoveSp(rc, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(rmch, service, "SpSuffix_Attribute_AmbientTemperature_Timestamp", serviceInstaceNumber));


                            if (serviceInstaceNumber != null)
                                serviceInstaceNumber = serviceInstaceNumber + 1;
                        }
                    }


                    // Mower name set: thirteen names, eight attributes and timestamps, then five
                    // commands. StartOverride, Pause and Unpause are among them, and power
                    // equipment has none of these three.
                    if (service == Services.gardena_smart_system__MOWER)
                    {
                        int? serviceInstaceNumber = GetServiceInstanceNumber(rmch, service);

                        foreach (var serviceIDstr in rmch.Services[service])
                        {
                            RemoveSp(rc, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(rmch, service, "SpSuffix_Attribute_Activity", serviceInstaceNumber));
                            RemoveSp(rc, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(rmch, service, "SpSuffix_Attribute_State", serviceInstaceNumber));
                            RemoveSp(rc, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(rmch, service, "SpSuffix_Attribute_LastErrorCode", serviceInstaceNumber));
                            RemoveSp(rc, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(rmch, service, "SpSuffix_Attribute_Duration", serviceInstaceNumber));
                            RemoveSp(rc, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(rmch, service, "SpSuffix_Attribute_Activity_Timestamp", serviceInstaceNumber));
                            RemoveSp(rc, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(rmch, service, "SpSuffix_Attribute_State_Timestamp", serviceInstaceNumber));
                            RemoveSp(rc, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(rmch, service, "SpSuffix_Attribute_LastErrorCode_Timestamp", serviceInstaceNumber));
                            RemoveSp(rc, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(rmch, service, "SpSuffix_Attribute_Duration_Timestamp", serviceInstaceNumber));
                            // StartOverrideDuration is removed for mowers, power equipment and
                            // water control alike, matching the three add blocks that create it.
                            RemoveSp(rc, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(rmch, service, "SpSuffix_Command_StartOverrideDuration", serviceInstaceNumber));




                            RemoveSp(rc, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(rmch, service, "SpSuffix_Command_StartOverride", serviceInstaceNumber));
                            RemoveSp(rc, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(rmch, service, "SpSuffix_Command_StopUntilNextTask", serviceInstaceNumber));
                            RemoveSp(rc, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(rmch, service, "SpSuffix_Command_Pause", serviceInstaceNumber));
                            RemoveSp(rc, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(rmch, service, "SpSuffix_Command_Unpause", serviceInstaceNumber));

                            if (serviceInstaceNumber != null)
                                serviceInstaceNumber = serviceInstaceNumber + 1;
                        }
                    }

                    // Power equipment shares the mower's eight attribute names and
                    // StartOverrideDuration. Its other commands are StopOverride,
                    // ParkUntilNextTask and ParkUntilFurtherNotice, twelve names in all.
                    if (service == Services.gardena_smart_system__POWER_EQUIPMENT)
                    {
                        int? serviceInstaceNumber = GetServiceInstanceNumber(rmch, service);

                        foreach (var serviceIDstr in rmch.Services[service])
                        {
                            RemoveSp(rc, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(rmch, service, "SpSuffix_Attribute_Activity", serviceInstaceNumber));
                            RemoveSp(rc, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(rmch, service, "SpSuffix_Attribute_State", serviceInstaceNumber));
                            RemoveSp(rc, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(rmch, service, "SpSuffix_Attribute_LastErrorCode", serviceInstaceNumber));
                            RemoveSp(rc, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(rmch, service, "SpSuffix_Attribute_Duration", serviceInstaceNumber));
                            RemoveSp(rc, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(rmch, service, "SpSuffix_Attribute_Activity_Timestamp", serviceInstaceNumber));
                            RemoveSp(rc, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(rmch, service, "SpSuffix_Attribute_State_Timestamp", serviceInstaceNumber));
                            RemoveSp(rc, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(rmch, service, "SpSuffix_Attribute_LastErrorCode_Timestamp", serviceInstaceNumber));
                            RemoveSp(rc, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(rmch, service, "SpSuffix_Attribute_Duration_Timestamp", serviceInstaceNumber));
                            RemoveSp(rc, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(rmch, service, "SpSuffix_Command_StartOverrideDuration", serviceInstaceNumber));




                            // These three command names exist only for power equipment, both here
                            // and in the add and rename blocks.
                            RemoveSp(rc, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(rmch, service, "SpSuffix_Command_StopOverride", serviceInstaceNumber));
                            RemoveSp(rc, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(rmch, service, "SpSuffix_Command_ParkUntilNextTask", serviceInstaceNumber));
                            RemoveSp(rc, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(rmch, service, "SpSuffix_Command_ParkUntilFurtherNotice", serviceInstaceNumber)); 
                            
                            if (serviceInstaceNumber != null)
                                serviceInstaceNumber = serviceInstaceNumber + 1;
                        }
                    }

                    // Water control puts a Name attribute before the mower-style attributes and
                    // has StartOverrideDuration, StopUntilNextTask, Pause and Unpause, thirteen
                    // names in all.
                    if (service == Services.gardena_smart_system__WATER_CONTROL)
                    {
                        int? serviceInstaceNumber = GetServiceInstanceNumber(rmch, service);

                        foreach (var serviceIDstr in rmch.Services[service])
                        {
                            // Only the Device and water control sets carry a Name attribute.
                            RemoveSp(rc, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(rmch, service, "SpSuffix_Attribute_Name", serviceInstaceNumber));
                            RemoveSp(rc, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(rmch, service, "SpSuffix_Attribute_Activity", serviceInstaceNumber));
                            RemoveSp(rc, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(rmch, service, "SpSuffix_Attribute_State", serviceInstaceNumber));
                            RemoveSp(rc, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(rmch, service, "SpSuffix_Attribute_LastErrorCode", serviceInstaceNumber));
                            RemoveSp(rc, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(rmch, service, "SpSuffix_Attribute_Duration", serviceInstaceNumber));
                            RemoveSp(rc, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(rmch, service, "SpSuffix_Attribute_Activity_Timestamp", serviceInstaceNumber));
                            RemoveSp(rc, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(rmch, service, "SpSuffix_Attribute_State_Timestamp", serviceInstaceNumber));
                            RemoveSp(rc, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(rmch, service, "SpSuffix_Attribute_LastErrorCode_Timestamp", serviceInstaceNumber));
                            RemoveSp(rc, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(rmch, service, "SpSuffix_Attribute_Duration_Timestamp", serviceInstaceNumber));
                            RemoveSp(rc, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(rmch, service, "SpSuffix_Command_StartOverrideDuration", serviceInstaceNumber));
                            RemoveSp(rc, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(rmch, service, "SpSuffix_Command_StopUntilNextTask", serviceInstaceNumber));
                            RemoveSp(rc, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(rmch, service, "SpSuffix_Command_Pause", serviceInstaceNumber)); 
                            RemoveSp(rc, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(rmch, service, "SpSuffix_Command_Unpause", serviceInstaceNumber));
                            
                            if (serviceInstaceNumber != null)
                                serviceInstaceNumber = serviceInstaceNumber + 1;
                        }
                    }

                    // Connect has only state and last error code, their two timestamps and the
                    // StopUntilNextTask command, five names in all.
                    if (service == Services.gardena_smart_system__CONNECT)
                    {
                        int? serviceInstaceNumber = GetServiceInstanceNumber(rmch, service);

                        foreach (var serviceIDstr in rmch.Services[service])
                        {
                            RemoveSp(rc, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(rmch, service, "SpSuffix_Attribute_State", serviceInstaceNumber));
                            RemoveSp(rc, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(rmch, service, "SpSuffix_Attribute_LastErrorCode", serviceInstaceNumber));
                            RemoveSp(rc, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(rmch, service, "SpSuffix_Attribute_State_Timestamp", serviceInstaceNumber));
                            RemoveSp(rc, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(rmch, service, "SpSuffix_Attribute_LastErrorCode_Timestamp", serviceInstaceNumber));
                            RemoveSp(rc, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(rmch, service, "SpSuffix_Command_StopUntilNextTask", serviceInstaceNumber));
                            
                            if (serviceInstaceNumber != null)
                                serviceInstaceNumber = serviceInstaceNumber + 1;
                        }
                    }

                }

                // The vanished channel leaves the old list, so a later run neither removes it
                // again nor treats it as existing when it returns.
                oldList.RemoveCandidate(rc);
            }

            // This runs after the removals, so renamed properties cannot collide with the
            // properties of removed channels. It updates matched channels in the old list and
            // renames their properties, and only what it leaves unmatched is added below.
            CompareListsAndUpdateEqualSharedProperties(newList, oldList, NewCandidates, RemoveCandidates, spbag);

            // Only candidates that the comparison left unmatched arrive here. Each one gets its
            // full property set and then joins oldList.
            foreach (ISharedPropertyCandidate c in NewCandidates)
            {
                // Same cast rule as in the removal loop: a candidate of another type ends Trim
                // here, after the removals and renames are already done.
                GardenaNewChannel ch = (GardenaNewChannel)c;

                // Each service's suffix set here must equal the removal block and the rename
                // lists. A suffix added only here would never be removed or renamed later.
                foreach (var service in ch.Services.Keys)
                {
                    // Device attributes are typed: battery and RF link levels as Int32, name,
                    // states, serial and model as String, timestamps as DateTime.
                    if (service == Services.Device)
                    {
                        int? serviceInstaceNumber = GetServiceInstanceNumber(ch, service);

                        foreach (var serviceIDstr in ch.Services[service])
                        {
                            // Attribute properties are registered with only a value type and no
                            // handler, unlike the command properties below.
                            spbag.AddSharedProperty(delcompid,
                                HelperFunctions.GetSpNameFromChannelName(ch, service, "SpSuffix_Attribute_Name", serviceInstaceNumber),
                               typeof(System.String));

                            spbag.AddSharedProperty(delcompid,
                                HelperFunctions.GetSpNameFromChannelName(ch, service, "SpSuffix_Attribute_BatteryLevel", serviceInstaceNumber),
                               typeof(System.Int32));

                            spbag.AddSharedProperty(delcompid,
                                HelperFunctions.GetSpNameFromChannelName(ch, service, "SpSuffix_Attribute_BatteryState", serviceInstaceNumber),
                               typeof(System.String));

                            spbag.AddSharedProperty(delcompid,
                                HelperFunctions.GetSpNameFromChannelName(ch, service, "SpSuffix_Attribute_RfLinkLevel", serviceInstaceNumber),
                               typeof(System.Int32));

                            spbag.AddSharedProperty(delcompid,
                                HelperFunctions.GetSpNameFromChannelName(ch, service, "SpSuffix_Attribute_RfLinkState", serviceInstaceNumber),
                               typeof(System.String));

                            spbag.AddSharedProperty(delcompid,
                                HelperFunctions.GetSpNameFromChannelName(ch, service, "SpSuffix_Attribute_Serial", serviceInstaceNumber),
                               typeof(System.String));

                            spbag.AddSharedProperty(delcompid,
                                HelperFunctions.GetSpNameFromChannelName(ch, service, "SpSuffix_Attribute_ModelType", serviceInstaceNumber),
                               typeof(System.String));




                            // Only three Device timestamps exist: Name, RfLinkState, Serial and
                            // ModelType have none.
                            spbag.AddSharedProperty(delcompid,
                                HelperFunctions.GetSpNameFromChannelName(ch, service, "SpSuffix_Attribute_BatteryLevel_Timestamp", serviceInstaceNumber),
                               typeof(System.DateTime));

                            spbag.AddSharedProperty(delcompid,
                                HelperFunctions.GetSpNameFromChannelName(ch, service, "SpSuffix_Attribute_BatteryState_Timestamp", serviceInstaceNumber),
                               typeof(System.DateTime));

                            spbag.AddSharedProperty(delcompid,
                                HelperFunctions.GetSpNameFromChannelName(ch, service, "SpSuffix_Attribute_RfLinkLevel_Timestamp", serviceInstaceNumber),
                               typeof(System.DateTime));



                            // Steps the same way as the removal loop, so the nth entry gets the
                            // same instance number here as when it is later removed or renamed.
                            if (serviceInstaceNumber != null)
                                serviceInstaceNumber = serviceInstaceNumber + 1;
                        }
                    }


                    // All four sensor readings are Int32, each with a DateTime timestamp.
                    if (service == Services.Sensor)
                    {
                        int? serviceInstaceNumber = GetServiceInstanceNumber(ch, service);

                        foreach (var serviceIDstr in ch.Services[service])
                        {
                            spbag.AddSharedProperty(delcompid,
                                HelperFunctions.GetSpNameFromChannelName(ch, service, "SpSuffix_Attribute_LightIntensity", serviceInstaceNumber),
                               typeof(System.Int32));

                            spbag.AddSharedProperty(delcompid,
                                HelperFunctions.GetSpNameFromChannelName(ch, service, "SpSuffix_Attribute_SoilHumidity", serviceInstaceNumber),
                               typeof(System.Int32));

                            spbag.AddSharedProperty(delcompid,
                                HelperFunctions.GetSpNameFromChannelName(ch, service, "SpSuffix_Attribute_SoilTemperature", serviceInstaceNumber),
                               typeof(System.Int32));

                            spbag.AddSharedProperty(delcompid,
                                HelperFunctions.GetSpNameFromChannelName(ch, service, "SpSuffix_Attribute_AmbientTemperature", serviceInstaceNumber),
                               typeof(System.Int32));




                            spbag.AddSharedProperty(delcompid,
                                HelperFunctions.GetSpNameFromChannelName(ch, service, "SpSuffix_Attribute_LightIntensity_Timestamp", serviceInstaceNumber),
                               typeof(System.DateTime));

                            spbag.AddSharedProperty(delcompid,
                                HelperFunctions.GetSpNameFromChannelName(ch, service, "SpSuffix_Attribute_SoilHumidity_Timestamp", serviceInstaceNumber),
                               typeof(System.DateTime));

                            spbag.AddSharedProperty(delcompid,
                                HelperFunctions.GetSpNameFromChannelName(ch, service, "SpSuffix_Attribute_SoilTemperature_Timestamp", serviceInstaceNumber),
                               typeof(System.DateTime));

                            spbag.AddSharedProperty(delcompid,
                                HelperFunctions.GetSpNameFromChannelName(ch, service, "SpSuffix_Attribute_AmbientTemperature_Timestamp", serviceInstaceNumber),
                               typeof(System.DateTime));



                            if (serviceInstaceNumber != null)
                                serviceInstaceNumber = serviceInstaceNumber + 1;
                        }
                    }

                    // Mower: Activity, State and LastErrorCode as String, Duration as Int32, four
                    // DateTime timestamps, then five command properties.
                    if (service == Services.gardena_smart_system__MOWER)
                    {
                        int? serviceInstaceNumber = GetServiceInstanceNumber(ch, service);

                        foreach (var serviceIDstr in ch.Services[service])
                        {
                            spbag.AddSharedProperty(delcompid,
                                HelperFunctions.GetSpNameFromChannelName(ch, service, "SpSuffix_Attribute_Activity", serviceInstaceNumber),
                               typeof(System.String));

                            spbag.AddSharedProperty(delcompid,
                                HelperFunctions.GetSpNameFromChannelName(ch, service, "SpSuffix_Attribute_State", serviceInstaceNumber),
                               typeof(System.String));

                            spbag.AddSharedProperty(delcompid,
                                HelperFunctions.GetSpNameFromChannelName(ch, service, "SpSuffix_Attribute_LastErrorCode", serviceInstaceNumber),
                               typeof(System.String));

                            spbag.AddSharedProperty(delcompid,
                                HelperFunctions.GetSpNameFromChannelName(ch, service, "SpSuffix_Attribute_Duration", serviceInstaceNumber),
                               typeof(System.Int32));



                            spbag.AddSharedProperty(delcompid,
                                HelperFunctions.GetSpNameFromChannelName(ch, service, "SpSuffix_Attribute_Activity_Timestamp", serviceInstaceNumber),
                               typeof(System.DateTime));

                            spbag.AddSharedProperty(delcompid,
                                HelperFunctions.GetSpNameFromChannelName(ch, service, "SpSuffix_Attribute_State_Timestamp", serviceInstaceNumber),
                               typeof(System.DateTime));

                            spbag.AddSharedProperty(delcompid,
                                HelperFunctions.GetSpNameFromChannelName(ch, service, "SpSuffix_Attribute_LastErrorCode_Timestamp", serviceInstaceNumber),
                               typeof(System.DateTime));

                            spbag.AddSharedProperty(delcompid,
                                HelperFunctions.GetSpNameFromChannelName(ch, service, "SpSuffix_Attribute_Duration_Timestamp", serviceInstaceNumber),
                               typeof(System.DateTime));




                            // Command properties pass null where attributes pass a type, then a
                            // one-element array of accepted value types and the handler.
                            // StartOverrideDuration accepts Int32; every other command in this
                            // method accepts Object.
                            spbag.AddSharedProperty(delcompid,
                                HelperFunctions.GetSpNameFromChannelName(ch, service, "SpSuffix_Command_StartOverrideDuration", serviceInstaceNumber),
                               null, new Type[] { typeof(Int32) }, spHandlerStartOverrideDuration);

                            // The same delegate is passed for every mower and every instance.
                            spbag.AddSharedProperty(delcompid,
                                HelperFunctions.GetSpNameFromChannelName(ch, service, "SpSuffix_Command_StartOverride", serviceInstaceNumber),
                               null, new Type[] { typeof(System.Object) }, spHandlerStartOverride);

                            spbag.AddSharedProperty(delcompid,
                                HelperFunctions.GetSpNameFromChannelName(ch, service, "SpSuffix_Command_StopUntilNextTask", serviceInstaceNumber),
                               null, new Type[] { typeof(System.Object) }, spHandlerStopUntilNextTask);

                            spbag.AddSharedProperty(delcompid,
                                HelperFunctions.GetSpNameFromChannelName(ch, service, "SpSuffix_Command_Pause", serviceInstaceNumber),
                               null, new Type[] { typeof(System.Object) }, spHandlerPause);

                            spbag.AddSharedProperty(delcompid,
                                HelperFunctions.GetSpNameFromChannelName(ch, service, "SpSuffix_Command_Unpause", serviceInstaceNumber),
                               null, new Type[] { typeof(System.Object) }, spHandlerUnpause);

                            if (serviceInstaceNumber != null)
                                serviceInstaceNumber = serviceInstaceNumber + 1;
                        }
                    }

                    // Power equipment: the same attribute names and types as the mower, with its
                    // own stop and park commands.
                    if (service == Services.gardena_smart_system__POWER_EQUIPMENT)
                    {
                        int? serviceInstaceNumber = GetServiceInstanceNumber(ch, service);

                        foreach (var serviceIDstr in ch.Services[service])
                        {
                            spbag.AddSharedProperty(delcompid,
                                HelperFunctions.GetSpNameFromChannelName(ch, service, "SpSuffix_Attribute_Activity", serviceInstaceNumber),
                               typeof(System.String));

                            spbag.AddSharedProperty(delcompid,
                                HelperFunctions.GetSpNameFromChannelName(ch, service, "SpSuffix_Attribute_State", serviceInstaceNumber),
                               typeof(System.String));

                            spbag.AddSharedProperty(delcompid,
                                HelperFunctions.GetSpNameFromChannelName(ch, service, "SpSuffix_Attribute_LastErrorCode", serviceInstaceNumber),
                               typeof(System.String));

                            spbag.AddSharedProperty(delcompid,
                                HelperFunctions.GetSpNameFromChannelName(ch, service, "SpSuffix_Attribute_Duration", serviceInstaceNumber),
                               typeof(System.Int32));



                            spbag.AddSharedProperty(delcompid,
                                HelperFunctions.GetSpNameFromChannelName(ch, service, "SpSuffix_Attribute_Activity_Timestamp", serviceInstaceNumber),
                               typeof(System.DateTime));

                            spbag.AddSharedProperty(delcompid,
                                HelperFunctions.GetSpNameFromChannelName(ch, service, "SpSuffix_Attribute_State_Timestamp", serviceInstaceNumber),
                               typeof(System.DateTime));

                            spbag.AddSharedProperty(delcompid,
                                HelperFunctions.GetSpNameFromChannelName(ch, service, "SpSuffix_Attribute_LastErrorCode_Timestamp", serviceInstaceNumber),
                               typeof(System.DateTime));

                            spbag.AddSharedProperty(delcompid,
                                HelperFunctions.GetSpNameFromChannelName(ch, service, "SpSuffix_Attribute_Duration_Timestamp", serviceInstaceNumber),
                               typeof(System.DateTime));




                            // StartOverrideDuration uses the same handler and Int32 value type as
                            // in the mower and water control blocks.
                            spbag.AddSharedProperty(delcompid,
                                HelperFunctions.GetSpNameFromChannelName(ch, service, "SpSuffix_Command_StartOverrideDuration", serviceInstaceNumber),
                               null, new Type[] { typeof(Int32) }, spHandlerStartOverrideDuration);


                            // StopOverride, ParkUntilNextTask and ParkUntilFurtherNotice are
                            // created only in this block.
                            spbag.AddSharedProperty(delcompid,
                                HelperFunctions.GetSpNameFromChannelName(ch, service, "SpSuffix_Command_StopOverride", serviceInstaceNumber),
                               null, new Type[] { typeof(System.Object) }, spHandlerStopOverride);

                            spbag.AddSharedProperty(delcompid,
                                HelperFunctions.GetSpNameFromChannelName(ch, service, "SpSuffix_Command_ParkUntilNextTask", serviceInstaceNumber),
                               null, new Type[] { typeof(System.Object) }, spHandlerParkUntilNextTask);

                            spbag.AddSharedProperty(delcompid,
                                HelperFunctions.GetSpNameFromChannelName(ch, service, "SpSuffix_Command_ParkUntilFurtherNotice", serviceInstaceNumber),
                               null, new Type[] { typeof(System.Object) }, spHandlerParkUntilFurtherNotice);

                            if (serviceInstaceNumber != null)
                                serviceInstaceNumber = serviceInstaceNumber + 1;
                        }
                    }

                    // Water control: Name as String ahead of the mower-style attributes, then four
                    // commands.
                    if (service == Services.gardena_smart_system__WATER_CONTROL)
                    {
                        int? serviceInstaceNumber = GetServiceInstanceNumber(ch, service);

                        foreach (var serviceIDstr in ch.Services[service])
                        {
                            spbag.AddSharedProperty(delcompid,
                                HelperFunctions.GetSpNameFromChannelName(ch, service, "SpSuffix_Attribute_Name", serviceInstaceNumber),
                               typeof(System.String));

                            spbag.AddSharedProperty(delcompid,
                                HelperFunctions.GetSpNameFromChannelName(ch, service, "SpSuffix_Attribute_Activity", serviceInstaceNumber),
                               typeof(System.String));

                            spbag.AddSharedProperty(delcompid,
                                HelperFunctions.GetSpNameFromChannelName(ch, service, "SpSuffix_Attribute_State", serviceInstaceNumber),
                               typeof(System.String));

                            spbag.AddSharedProperty(delcompid,
                                HelperFunctions.GetSpNameFromChannelName(ch, service, "SpSuffix_Attribute_LastErrorCode", serviceInstaceNumber),
                               typeof(System.String));

                            spbag.AddSharedProperty(delcompid,
                                HelperFunctions.GetSpNameFromChannelName(ch, service, "SpSuffix_Attribute_Duration", serviceInstaceNumber),
                               typeof(System.Int32));



                            spbag.AddSharedProperty(delcompid,
                                HelperFunctions.GetSpNameFromChannelName(ch, service, "SpSuffix_Attribute_Activity_Timestamp", serviceInstaceNumber),
                               typeof(System.DateTime));

                            spbag.AddSharedProperty(delcompid,
                                HelperFunctions.GetSpNameFromChannelName(ch, service, "SpSuffix_Attribute_State_Timestamp", serviceInstaceNumber),
                               typeof(System.DateTime));

                            spbag.AddSharedProperty(delcompid,
                                HelperFunctions.GetSpNameFromChannelName(ch, service, "SpSuffix_Attribute_LastErrorCode_Timestamp", serviceInstaceNumber),
                               typeof(System.DateTime));

                            spbag.AddSharedProperty(delcompid,
                                HelperFunctions.GetSpNameFromChannelName(ch, service, "SpSuffix_Attribute_Duration_Timestamp", serviceInstaceNumber),
                               typeof(System.DateTime));




                            // The water control set has no StartOverride or StopOverride command.
                            spbag.AddSharedProperty(delcompid,
                                HelperFunctions.GetSpNameFromChannelName(ch, service, "SpSuffix_Command_StartOverrideDuration", serviceInstaceNumber),
                               null, new Type[] { typeof(Int32) }, spHandlerStartOverrideDuration);

                            // StopUntilNextTask shares its handler with the mower and Connect
                            // blocks.
                            spbag.AddSharedProperty(delcompid,
                                HelperFunctions.GetSpNameFromChannelName(ch, service, "SpSuffix_Command_StopUntilNextTask", serviceInstaceNumber),
                               null, new Type[] { typeof(System.Object) }, spHandlerStopUntilNextTask);

                            spbag.AddSharedProperty(delcompid,
                                HelperFunctions.GetSpNameFromChannelName(ch, service, "SpSuffix_Command_Pause", serviceInstaceNumber),
                               null, new Type[] { typeof(System.Object) }, spHandlerPause);

                            spbag.AddSharedProperty(delcompid,
                                HelperFunctions.GetSpNameFromChannelName(ch, service, "SpSuffix_Command_Unpause", serviceInstaceNumber),
                               null, new Type[] { typeof(System.Object) }, spHandlerUnpause);
                            
                            if (serviceInstaceNumber != null)
                                serviceInstaceNumber = serviceInstaceNumber + 1;
                        }
                    }

                    // Connect: two String attributes, two DateTime timestamps and one command.
                    if (service == Services.gardena_smart_system__CONNECT)
                    {
                        int? serviceInstaceNumber = GetServiceInstanceNumber(ch, service);

                        foreach (var serviceIDstr in ch.Services[service])
                        {
                            spbag.AddSharedProperty(delcompid,
                                HelperFunctions.GetSpNameFromChannelName(ch, service, "SpSuffix_Attribute_State", serviceInstaceNumber),
                               typeof(System.String));

                            spbag.AddSharedProperty(delcompid,
                                HelperFunctions.GetSpNameFromChannelName(ch, service, "SpSuffix_Attribute_LastErrorCode", serviceInstaceNumber),
                               typeof(System.String));




                            spbag.AddSharedProperty(delcompid,
                                HelperFunctions.GetSpNameFromChannelName(ch, service, "SpSuffix_Attribute_State_Timestamp", serviceInstaceNumber),
                               typeof(System.DateTime));

                            spbag.AddSharedProperty(delcompid,
                                HelperFunctions.GetSpNameFromChannelName(ch, service, "SpSuffix_Attribute_LastErrorCode_Timestamp", serviceInstaceNumber),
                               typeof(System.DateTime));




                            // The one Connect command reuses the StopUntilNextTask handler and
                            // accepts Object.
                            spbag.AddSharedProperty(delcompid,
                                HelperFunctions.GetSpNameFromChannelName(ch, service, "SpSuffix_Command_StopUntilNextTask", serviceInstaceNumber),
                               null, new Type[] { typeof(System.Object) }, spHandlerStopUntilNextTask);
                            
                            if (serviceInstaceNumber != null)
                                serviceInstaceNumber = serviceInstaceNumber + 1;
                        }
                    }
                }

                // Adding the channel to oldList lets the next Trim compare against it instead of
                // treating it as new again.
                oldList.AddCandidate(c);
            }
        }

        /// <summary>
        /// Deletes one property, looked up by internal name, first from the network and then from
        /// the bag. The candidate is used only for its name in trace text. Any exception is traced
        /// and swallowed, so one bad name does not stop the caller's long run of removals.
        /// </summary>
        private static void RemoveSp(ISharedPropertyCandidate candidate, ISharedPropertyBag spbag, IComponentCommunicationFacade cfac, string spName)
        {
            try
            {
                var sp = spbag.GetSharedPropertyByInternalName(spName);

                // A null result means the bag has no property under that internal name.
                if (sp != null)
                {
                    // The network delete runs first. If it throws, RemoveSharedProperty is skipped
                    // and the property stays in the bag.
                    cfac.DeleteSPFromNet(sp);
                    spbag.RemoveSharedProperty(sp);
                }
                else
                {
                    // A missing property is only traced; nothing else changes and no exception
                    // leaves the method.
                    SimpleTrace.Error("GardenaNew Trimmer - Remove Error for channel " + candidate.GetName() + ". SP not found: " + spName);
                }
            }
            catch (Exception ex)
            {
                // Only ex.Message is written to the trace, not the stack trace.
                SimpleTrace.Error("GardenaNew Trimmer - Remove Exception for channel " + candidate.GetName() + ". SP = " + spName + " :" + ex.Message);
            }
        }

        /// <summary>
        /// Internal SP names and candidate names are changed.
        /// </summary>
        /// <param name="newList"></param>
        /// <param name="oldList"></param>
        static void CompareListsAndUpdateEqualSharedProperties(ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList,
            List<ISharedPropertyCandidate> NewCandidates, List<ISharedPropertyCandidate> RemoveCandidates, ISharedPropertyBag spbag)
        {

            //<old> , <new>
            var swapnames = new Hashtable();

            // Walks every candidate of oldList and looks up its partner in newList with
            // GetCandidate. A matched pair has the new data copied into the old candidate. If the
            // candidate name changed, each property is renamed from the name built from the old
            // channel to the one built from the new channel. After the walk, newList candidates
            // that oldList does not contain are appended to NewCandidates.
            IEnumerator ocenumerator = oldList.GetSharedPropertyCandidateListEnumerator();
            while (ocenumerator.MoveNext())
            {
                ISharedPropertyCandidate oc = (ISharedPropertyCandidate)ocenumerator.Current;
                // Matching is decided by GetCandidate; a null result means this old candidate has
                // no partner in the new list.
                ISharedPropertyCandidate nc = newList.GetCandidate(oc);

                if (nc != null)
                {
                    // Both names are read before CopyFrom runs on oc.
                    string old_cand_name = oc.GetName();
                    string new_cand_name = nc.GetName();

                    // Two parallel lists of internal names, built by identical rules from the old
                    // and the new channel. The same position in both lists stands for the same
                    // property.
                    StringList old_spinternalname_list = new StringList();
                    StringList new_spinternalname_list = new StringList();

                    // The clones hold each channel as it was before CopyFrom, so old property
                    // names are built from oc's earlier state and not from the copied data.
                    GardenaNewChannel old_ch = (GardenaNewChannel)((GardenaNewChannel)oc).Clone();
                    GardenaNewChannel new_ch = (GardenaNewChannel)((GardenaNewChannel)nc).Clone();

                    // oc keeps its place in oldList and takes on the new data, so the matched
                    // channel is updated instead of replaced.
                    oc.CopyFrom(nc);

                    // With equal candidate names no property is renamed, even if the two channels'
                    // services differ.
                    if (old_cand_name != new_cand_name)
                    {
                        // The name sets built here must mirror the removal and add blocks in Trim;
                        // a suffix left out here is never renamed.
                        foreach (var service in old_ch.Services.Keys)
                        {
                            if (service == Services.Device)
                            {
                                int? serviceInstaceNumber = GetServiceInstanceNumber(old_ch, service);

                                // old_ch, not oc, supplies the services and entry counts, so the
                                // names match what Trim created for the channel earlier.
                                foreach (var serviceIDstr in old_ch.Services[service])
                                {
                                    old_spinternalname_list.Add(HelperFunctions.GetSpNameFromChannelName(old_ch, service, "SpSuffix_Attribute_Name", serviceInstaceNumber));
                                    old_spinternalname_list.Add(HelperFunctions.GetSpNameFromChannelName(old_ch, service, "SpSuffix_Attribute_BatteryLevel", serviceInstaceNumber));
                                    old_spinternalname_list.Add(HelperFunctions.GetSpNameFromChannelName(old_ch, service, "SpSuffix_Attribute_BatteryState", serviceInstaceNumber));
                                    old_spinternalname_list.Add(HelperFunctions.GetSpNameFromChannelName(old_ch, service, "SpSuffix_Attribute_RfLinkLevel", serviceInstaceNumber));
                                    old_spinternalname_list.Add(HelperFunctions.GetSpNameFromChannelName(old_ch, service, "SpSuffix_Attribute_RfLinkState", serviceInstaceNumber));
                                    old_spinternalname_list.Add(HelperFunctions.GetSpNameFromChannelName(old_ch, service, "SpSuffix_Attribute_Serial", serviceInstaceNumber));
                                    old_spinternalname_list.Add(HelperFunctions.GetSpNameFromChannelName(old_ch, service, "SpSuffix_Attribute_ModelType", serviceInstaceNumber));
                                    old_spinternalname_list.Add(HelperFunctions.GetSpNameFromChannelName(old_ch, service, "SpSuffix_Attribute_BatteryLevel_Timestamp", serviceInstaceNumber));
                                    old_spinternalname_list.Add(HelperFunctions.GetSpNameFromChannelName(old_ch, service, "SpSuffix_Attribute_BatteryState_Timestamp", serviceInstaceNumber));
                                    old_spinternalname_list.Add(HelperFunctions.GetSpNameFromChannelName(old_ch, service, "SpSuffix_Attribute_RfLinkLevel_Timestamp", serviceInstaceNumber));


                                    // Same stepping as in Trim, so the nth entry gets the instance
                                    // number its properties were created with.
                                    if (serviceInstaceNumber != null)
                                        serviceInstaceNumber = serviceInstaceNumber + 1;
                                }
                            }



                            if (service == Services.Sensor)
                            {
                                int? serviceInstaceNumber = GetServiceInstanceNumber(old_ch, service);

                                foreach (var serviceIDstr in old_ch.Services[service])
                                {
                                    old_spinternalname_list.Add(HelperFunctions.GetSpNameFromChannelName(old_ch, service, "SpSuffix_Attribute_LightIntensity", serviceInstaceNumber));
                                    old_spinternalname_list.Add(HelperFunctions.GetSpNameFromChannelName(old_ch, service, "SpSuffix_Attribute_SoilHumidity", serviceInstaceNumber));
                                    old_spinternalname_list.Add(HelperFunctions.GetSpNameFromChannelName(old_ch, service, "SpSuffix_Attribute_SoilTemperature", serviceInstaceNumber));
                                    old_spinternalname_list.Add(HelperFunctions.GetSpNameFromChannelName(old_ch, service, "SpSuffix_Attribute_AmbientTemperature", serviceInstaceNumber));
                                    old_spinternalname_list.Add(HelperFunctions.GetSpNameFromChannelName(old_ch, service, "SpSuffix_Attribute_LightIntensity_Timestamp", serviceInstaceNumber));
                                    old_spinternalname_list.Add(HelperFunctions.GetSpNameFromChannelName(old_ch, service, "SpSuffix_Attribute_SoilHumidity_Timestamp", serviceInstaceNumber));
                                    old_spinternalname_list.Add(HelperFunctions.GetSpNameFromChannelName(old_ch, service, "SpSuffix_Attribute_SoilTemperature_Timestamp", serviceInstaceNumber));
                                    old_spinternalname_list.Add(HelperFunctions.GetSpNameFromChannelName(old_ch, service, "SpSuffix_Attribute_AmbientTemperature_Timestamp", serviceInstaceNumber));


                                    if (serviceInstaceNumber != null)
                                        serviceInstaceNumber = serviceInstaceNumber + 1;
                                }
                            }

                            // Same thirteen mower names, in the same order as the new-channel list
                            // below, so index i means the same suffix in both lists.
                            if (service == Services.gardena_smart_system__MOWER)
                            {
                                int? serviceInstaceNumber = GetServiceInstanceNumber(old_ch, service);

                                foreach (var serviceIDstr in old_ch.Services[service])
                                {
                                    old_spinternalname_list.Add(HelperFunctions.GetSpNameFromChannelName(old_ch, service, "SpSuffix_Attribute_Activity", serviceInstaceNumber));
                                    old_spinternalname_list.Add(HelperFunctions.GetSpNameFromChannelName(old_ch, service, "SpSuffix_Attribute_State", serviceInstaceNumber));
                                    old_spinternalname_list.Add(HelperFunctions.GetSpNameFromChannelName(old_ch, service, "SpSuffix_Attribute_LastErrorCode", serviceInstaceNumber));
                                    old_spinternalname_list.Add(HelperFunctions.GetSpNameFromChannelName(old_ch, service, "SpSuffix_Attribute_Duration", serviceInstaceNumber));
                                    old_spinternalname_list.Add(HelperFunctions.GetSpNameFromChannelName(old_ch, service, "SpSuffix_Attribute_Activity_Timestamp", serviceInstaceNumber));
                                    old_spinternalname_list.Add(HelperFunctions.GetSpNameFromChannelName(old_ch, service, "SpSuffix_Attribute_State_Timestamp", serviceInstaceNumber));
                                    old_spinternalname_list.Add(HelperFunctions.GetSpNameFromChannelName(old_ch, service, "SpSuffix_Attribute_LastErrorCode_Timestamp", serviceInstaceNumber));
                                    old_spinternalname_list.Add(HelperFunctions.GetSpNameFromChannelName(old_ch, service, "SpSuffix_Attribute_Duration_Timestamp", serviceInstaceNumber));
                                    old_spinternalname_list.Add(HelperFunctions.GetSpNameFromChannelName(old_ch, service, "SpSuffix_Command_StartOverrideDuration", serviceInstaceNumber));




                                    old_spinternalname_list.Add(HelperFunctions.GetSpNameFromChannelName(old_ch, service, "SpSuffix_Command_StartOverride", serviceInstaceNumber));
                                    old_spinternalname_list.Add(HelperFunctions.GetSpNameFromChannelName(old_ch, service, "SpSuffix_Command_StopUntilNextTask", serviceInstaceNumber));
                                    old_spinternalname_list.Add(HelperFunctions.GetSpNameFromChannelName(old_ch, service, "SpSuffix_Command_Pause", serviceInstaceNumber));
                                    old_spinternalname_list.Add(HelperFunctions.GetSpNameFromChannelName(old_ch, service, "SpSuffix_Command_Unpause", serviceInstaceNumber));

                                    if (serviceInstaceNumber != null)
                                        serviceInstaceNumber = serviceInstaceNumber + 1;
                                }
                            }

                            // Power equipment: same twelve names and order as its removal block.
                            if (service == Services.gardena_smart_system__POWER_EQUIPMENT)
                            {
                                int? serviceInstaceNumber = GetServiceInstanceNumber(old_ch, service);

                                foreach (var serviceIDstr in old_ch.Services[service])
                                {
                                    old_spinternalname_list.Add(HelperFunctions.GetSpNameFromChannelName(old_ch, service, "SpSuffix_Attribute_Activity", serviceInstaceNumber));
                                    old_spinternalname_list.Add(HelperFunctions.GetSpNameFromChannelName(old_ch, service, "SpSuffix_Attribute_State", serviceInstaceNumber));
                                    old_spinternalname_list.Add(HelperFunctions.GetSpNameFromChannelName(old_ch, service, "SpSuffix_Attribute_LastErrorCode", serviceInstaceNumber));
                                    old_spinternalname_list.Add(HelperFunctions.GetSpNameFromChannelName(old_ch, service, "SpSuffix_Attribute_Duration", serviceInstaceNumber));
                                    old_spinternalname_list.Add(HelperFunctions.GetSpNameFromChannelName(old_ch, service, "SpSuffix_Attribute_Activity_Timestamp", serviceInstaceNumber));
                                    old_spinternalname_list.Add(HelperFunctions.GetSpNameFromChannelName(old_ch, service, "SpSuffix_Attribute_State_Timestamp", serviceInstaceNumber));
                                    old_spinternalname_list.Add(HelperFunctions.GetSpNameFromChannelName(old_ch, service, "SpSuffix_Attribute_LastErrorCode_Timestamp", serviceInstaceNumber));
                                    old_spinternalname_list.Add(HelperFunctions.GetSpNameFromChannelName(old_ch, service, "SpSuffix_Attribute_Duration_Timestamp", serviceInstaceNumber));
                                    old_spinternalname_list.Add(HelperFunctions.GetSpNameFromChannelName(old_ch, service, "SpSuffix_Command_StartOverrideDuration", serviceInstaceNumber));




                                    old_spinternalname_list.Add(HelperFunctions.GetSpNameFromChannelName(old_ch, service, "SpSuffix_Command_StopOverride", serviceInstaceNumber));
                                    old_spinternalname_list.Add(HelperFunctions.GetSpNameFromChannelName(old_ch, service, "SpSuffix_Command_ParkUntilNextTask", serviceInstaceNumber));
                                    old_spinternalname_list.Add(HelperFunctions.GetSpNameFromChannelName(old_ch, service, "SpSuffix_Command_ParkUntilFurtherNotice", serviceInstaceNumber));

                                    if (serviceInstaceNumber != null)
                                        serviceInstaceNumber = serviceInstaceNumber + 1;
                                }
                            }

                            // Water control: same thirteen names and order as its removal block.
                            if (service == Services.gardena_smart_system__WATER_CONTROL)
                            {
                                int? serviceInstaceNumber = GetServiceInstanceNumber(old_ch, service);

                                foreach (var serviceIDstr in old_ch.Services[service])
                                {
                                    old_spinternalname_list.Add(HelperFunctions.GetSpNameFromChannelName(old_ch, service, "SpSuffix_Attribute_Name", serviceInstaceNumber));
                                    old_spinternalname_list.Add(HelperFunctions.GetSpNameFromChannelName(old_ch, service, "SpSuffix_Attribute_Activity", serviceInstaceNumber));
                                    old_spinternalname_list.Add(HelperFunctions.GetSpNameFromChannelName(old_ch, service, "SpSuffix_Attribute_State", serviceInstaceNumber));
                                    old_spinternalname_list.Add(HelperFunctions.GetSpNameFromChannelName(old_ch, service, "SpSuffix_Attribute_LastErrorCode", serviceInstaceNumber));
                                    old_spinternalname_list.Add(HelperFunctions.GetSpNameFromChannelName(old_ch, service, "SpSuffix_Attribute_Duration", serviceInstaceNumber));
                                    old_spinternalname_list.Add(HelperFunctions.GetSpNameFromChannelName(old_ch, service, "SpSuffix_Attribute_Activity_Timestamp", serviceInstaceNumber));
                                    old_spinternalname_list.Add(HelperFunctions.GetSpNameFromChannelName(old_ch, service, "SpSuffix_Attribute_State_Timestamp", serviceInstaceNumber));
                                    old_spinternalname_list.Add(HelperFunctions.GetSpNameFromChannelName(old_ch, service, "SpSuffix_Attribute_LastErrorCode_Timestamp", serviceInstaceNumber));
                                    old_spinternalname_list.Add(HelperFunctions.GetSpNameFromChannelName(old_ch, service, "SpSuffix_Attribute_Duration_Timestamp", serviceInstaceNumber));
                                    old_spinternalname_list.Add(HelperFunctions.GetSpNameFromChannelName(old_ch, service, "SpSuffix_Command_StartOverrideDuration", serviceInstaceNumber));
                                    old_spinternalname_list.Add(HelperFunctions.GetSpNameFromChannelName(old_ch, service, "SpSuffix_Command_StopUntilNextTask", serviceInstaceNumber));
                                    old_spinternalname_list.Add(HelperFunctions.GetSpNameFromChannelName(old_ch, service, "SpSuffix_Command_Pause", serviceInstaceNumber));
                                    old_spinternalname_list.Add(HelperFunctions.GetSpNameFromChannelName(old_ch, service, "SpSuffix_Command_Unpause", serviceInstaceNumber)); 

                                    if (serviceInstaceNumber != null)
                                        serviceInstaceNumber = serviceInstaceNumber + 1;
                                }
                            }

                            // Connect: same five names as its removal block.
                            if (service == Services.gardena_smart_system__CONNECT)
                            {
                                int? serviceInstaceNumber = GetServiceInstanceNumber(old_ch, service);

                                foreach (var serviceIDstr in old_ch.Services[service])
                                {
                                    old_spinternalname_list.Add(HelperFunctions.GetSpNameFromChannelName(old_ch, service, "SpSuffix_Attribute_State", serviceInstaceNumber));
                                    old_spinternalname_list.Add(HelperFunctions.GetSpNameFromChannelName(old_ch, service, "SpSuffix_Attribute_LastErrorCode", serviceInstaceNumber));
                                    old_spinternalname_list.Add(HelperFunctions.GetSpNameFromChannelName(old_ch, service, "SpSuffix_Attribute_State_Timestamp", serviceInstaceNumber));
                                    old_spinternalname_list.Add(HelperFunctions.GetSpNameFromChannelName(old_ch, service, "SpSuffix_Attribute_LastErrorCode_Timestamp", serviceInstaceNumber));
                                    old_spinternalname_list.Add(HelperFunctions.GetSpNameFromChannelName(old_ch, service, "SpSuffix_Command_StopUntilNextTask", serviceInstaceNumber));
  


                                    if (serviceInstaceNumber != null)
                                        serviceInstaceNumber = serviceInstaceNumber + 1;
                                }
                            }
                        }



                        // Built the same way from the new channel. If both channels have the same
                        // services, in the same key order and with the same entry counts, the
                        // lists are equally long and line up name for name.
                        foreach (var service in new_ch.Services.Keys)
                        {
                            if (service == Services.Device)
                            {
                                int? serviceInstaceNumber = GetServiceInstanceNumber(new_ch, service);

                                foreach (var serviceIDstr in new_ch.Services[service])
                                {
                                    new_spinternalname_list.Add(HelperFunctions.GetSpNameFromChannelName(new_ch, service, "SpSuffix_Attribute_Name", serviceInstaceNumber));
                                    new_spinternalname_list.Add(HelperFunctions.GetSpNameFromChannelName(new_ch, service, "SpSuffix_Attribute_BatteryLevel", serviceInstaceNumber));
                                    new_spinternalname_list.Add(HelperFunctions.GetSpNameFromChannelName(new_ch, service, "SpSuffix_Attribute_BatteryState", serviceInstaceNumber));
                                    new_spinternalname_list.Add(HelperFunctions.GetSpNameFromChannelName(new_ch, service, "SpSuffix_Attribute_RfLinkLevel", serviceInstaceNumber));
                                    new_spinternalname_list.Add(HelperFunctions.GetSpNameFromChannelName(new_ch, service, "SpSuffix_Attribute_RfLinkState", serviceInstaceNumber));
                                    new_spinternalname_list.Add(HelperFunctions.GetSpNameFromChannelName(new_ch, service, "SpSuffix_Attribute_Serial", serviceInstaceNumber));
                                    new_spinternalname_list.Add(HelperFunctions.GetSpNameFromChannelName(new_ch, service, "SpSuffix_Attribute_ModelType", serviceInstaceNumber));
                                    new_spinternalname_list.Add(HelperFunctions.GetSpNameFromChannelName(new_ch, service, "SpSuffix_Attribute_BatteryLevel_Timestamp", serviceInstaceNumber));
                                    new_spinternalname_list.Add(HelperFunctions.GetSpNameFromChannelName(new_ch, service, "SpSuffix_Attribute_BatteryState_Timestamp", serviceInstaceNumber));
                                    new_spinternalname_list.Add(HelperFunctions.GetSpNameFromChannelName(new_ch, service, "SpSuffix_Attribute_RfLinkLevel_Timestamp", serviceInstaceNumber));


                                    if (serviceInstaceNumber != null)
                                        serviceInstaceNumber = serviceInstaceNumber + 1;
                                }
                            }



                            if (service == Services.Sensor)
                            {
                                int? serviceInstaceNumber = GetServiceInstanceNumber(new_ch, service);

                                foreach (var serviceIDstr in new_ch.Services[service])
                                {
                                    new_spinternalname_list.Add(HelperFunctions.GetSpNameFromChannelName(new_ch, service, "SpSuffix_Attribute_LightIntensity", serviceInstaceNumber));
                                    new_spinternalname_list.Add(HelperFunctions.GetSpNameFromChannelName(new_ch, service, "SpSuffix_Attribute_SoilHumidity", serviceInstaceNumber));
                                    new_spinternalname_list.Add(HelperFunctions.GetSpNameFromChannelName(new_ch, service, "SpSuffix_Attribute_SoilTemperature", serviceInstaceNumber));
                                    new_spinternalname_list.Add(HelperFunctions.GetSpNameFromChannelName(new_ch, service, "SpSuffix_Attribute_AmbientTemperature", serviceInstaceNumber));
                                    new_spinternalname_list.Add(HelperFunctions.GetSpNameFromChannelName(new_ch, service, "SpSuffix_Attribute_LightIntensity_Timestamp", serviceInstaceNumber));
                                    new_spinternalname_list.Add(HelperFunctions.GetSpNameFromChannelName(new_ch, service, "SpSuffix_Attribute_SoilHumidity_Timestamp", serviceInstaceNumber));
                                    new_spinternalname_list.Add(HelperFunctions.GetSpNameFromChannelName(new_ch, service, "SpSuffix_Attribute_SoilTemperature_Timestamp", serviceInstaceNumber));
                                    new_spinternalname_list.Add(HelperFunctions.GetSpNameFromChannelName(new_ch, service, "SpSuffix_Attribute_AmbientTemperature_Timestamp", serviceInstaceNumber));


                                    if (serviceInstaceNumber != null)
                                        serviceInstaceNumber = serviceInstaceNumber + 1;
                                }
                            }

                            if (service == Services.gardena_smart_system__MOWER)
                            {
                                int? serviceInstaceNumber = GetServiceInstanceNumber(new_ch, service);

                                foreach (var serviceIDstr in new_ch.Services[service])
                                {
                                    new_spinternalname_list.Add(HelperFunctions.GetSpNameFromChannelName(new_ch, service, "SpSuffix_Attribute_Activity", serviceInstaceNumber));
                                    new_spinternalname_list.Add(HelperFunctions.GetSpNameFromChannelName(new_ch, service, "SpSuffix_Attribute_State", serviceInstaceNumber));
                                    new_spinternalname_list.Add(HelperFunctions.GetSpNameFromChannelName(new_ch, service, "SpSuffix_Attribute_LastErrorCode", serviceInstaceNumber));
                                    new_spinternalname_list.Add(HelperFunctions.GetSpNameFromChannelName(new_ch, service, "SpSuffix_Attribute_Duration", serviceInstaceNumber));
                                    new_spinternalname_list.Add(HelperFunctions.GetSpNameFromChannelName(new_ch, service, "SpSuffix_Attribute_Activity_Timestamp", serviceInstaceNumber));
                                    new_spinternalname_list.Add(HelperFunctions.GetSpNameFromChannelName(new_ch, service, "SpSuffix_Attribute_State_Timestamp", serviceInstaceNumber));
                                    new_spinternalname_list.Add(HelperFunctions.GetSpNameFromChannelName(new_ch, service, "SpSuffix_Attribute_LastErrorCode_Timestamp", serviceInstaceNumber));
                                    new_spinternalname_list.Add(HelperFunctions.GetSpNameFromChannelName(new_ch, service, "SpSuffix_Attribute_Duration_Timestamp", serviceInstaceNumber));
                                    new_spinternalname_list.Add(HelperFunctions.GetSpNameFromChannelName(new_ch, service, "SpSuffix_Command_StartOverrideDuration", serviceInstaceNumber));




                                    new_spinternalname_list.Add(HelperFunctions.GetSpNameFromChannelName(new_ch, service, "SpSuffix_Command_StartOverride", serviceInstaceNumber));
                                    new_spinternalname_list.Add(HelperFunctions.GetSpNameFromChannelName(new_ch, service, "SpSuffix_Command_StopUntilNextTask", serviceInstaceNumber));
                                    new_spinternalname_list.Add(HelperFunctions.GetSpNameFromChannelName(new_ch, service, "SpSuffix_Command_Pause", serviceInstaceNumber));
                                    new_spinternalname_list.Add(HelperFunctions.GetSpNameFromChannelName(new_ch, service, "SpSuffix_Command_Unpause", serviceInstaceNumber));

                                    if (serviceInstaceNumber != null)
                                        serviceInstaceNumber = serviceInstaceNumber + 1;
                                }
                            }

                            if (service == Services.gardena_smart_system__POWER_EQUIPMENT)
                            {
                                int? serviceInstaceNumber = GetServiceInstanceNumber(new_ch, service);

                                foreach (var serviceIDstr in new_ch.Services[service])
                                {
                                    new_spinternalname_list.Add(HelperFunctions.GetSpNameFromChannelName(new_ch, service, "SpSuffix_Attribute_Activity", serviceInstaceNumber));
                                    new_spinternalname_list.Add(HelperFunctions.GetSpNameFromChannelName(new_ch, service, "SpSuffix_Attribute_State", serviceInstaceNumber));
                                    new_spinternalname_list.Add(HelperFunctions.GetSpNameFromChannelName(new_ch, service, "SpSuffix_Attribute_LastErrorCode", serviceInstaceNumber));
                                    new_spinternalname_list.Add(HelperFunctions.GetSpNameFromChannelName(new_ch, service, "SpSuffix_Attribute_Duration", serviceInstaceNumber));
                                    new_spinternalname_list.Add(HelperFunctions.GetSpNameFromChannelName(new_ch, service, "SpSuffix_Attribute_Activity_Timestamp", serviceInstaceNumber));
                                    new_spinternalname_list.Add(HelperFunctions.GetSpNameFromChannelName(new_ch, service, "SpSuffix_Attribute_State_Timestamp", serviceInstaceNumber));
                                    new_spinternalname_list.Add(HelperFunctions.GetSpNameFromChannelName(new_ch, service, "SpSuffix_Attribute_LastErrorCode_Timestamp", serviceInstaceNumber));
                                    new_spinternalname_list.Add(HelperFunctions.GetSpNameFromChannelName(new_ch, service, "SpSuffix_Attribute_Duration_Timestamp", serviceInstaceNumber));
                                    new_spinternalname_list.Add(HelperFunctions.GetSpNameFromChannelName(new_ch, service, "SpSuffix_Command_StartOverrideDuration", serviceInstaceNumber));




                                    new_spinternalname_list.Add(HelperFunctions.GetSpNameFromChannelName(new_ch, service, "SpSuffix_Command_StopOverride", serviceInstaceNumber));
                                    new_spinternalname_list.Add(HelperFunctions.GetSpNameFromChannelName(new_ch, service, "SpSuffix_Command_ParkUntilNextTask", serviceInstaceNumber));
                                    new_spinternalname_list.Add(HelperFunctions.GetSpNameFromChannelName(new_ch, service, "SpSuffix_Command_ParkUntilFurtherNotice", serviceInstaceNumber));

                                    if (serviceInstaceNumber != null)
                                        serviceInstaceNumber = serviceInstaceNumber + 1;
                                }
                            }

                            if (service == Services.gardena_smart_system__WATER_CONTROL)
                            {
                                int? serviceInstaceNumber = GetServiceInstanceNumber(new_ch, service);

                                foreach (var serviceIDstr in new_ch.Services[service])
                                {
                                    new_spinternalname_list.Add(HelperFunctions.GetSpNameFromChannelName(new_ch, service, "SpSuffix_Attribute_Name", serviceInstaceNumber));
                                    new_spinternalname_list.Add(HelperFunctions.GetSpNameFromChannelName(new_ch, service, "SpSuffix_Attribute_Activity", serviceInstaceNumber));
                                    new_spinternalname_list.Add(HelperFunctions.GetSpNameFromChannelName(new_ch, service, "SpSuffix_Attribute_State", serviceInstaceNumber));
                                    new_spinternalname_list.Add(HelperFunctions.GetSpNameFromChannelName(new_ch, service, "SpSuffix_Attribute_LastErrorCode", serviceInstaceNumber));
                                    new_spinternalname_list.Add(HelperFunctions.GetSpNameFromChannelName(new_ch, service, "SpSuffix_Attribute_Duration", serviceInstaceNumber));
                                    new_spinternalname_list.Add(HelperFunctions.GetSpNameFromChannelName(new_ch, service, "SpSuffix_Attribute_Activity_Timestamp", serviceInstaceNumber));
                                    new_spinternalname_list.Add(HelperFunctions.GetSpNameFromChannelName(new_ch, service, "SpSuffix_Attribute_State_Timestamp", serviceInstaceNumber));
                                    new_spinternalname_list.Add(HelperFunctions.GetSpNameFromChannelName(new_ch, service, "SpSuffix_Attribute_LastErrorCode_Timestamp", serviceInstaceNumber));
                                    new_spinternalname_list.Add(HelperFunctions.GetSpNameFromChannelName(new_ch, service, "SpSuffix_Attribute_Duration_Timestamp", serviceInstaceNumber));
                                    new_spinternalname_list.Add(HelperFunctions.GetSpNameFromChannelName(new_ch, service, "SpSuffix_Command_StartOverrideDuration", serviceInstaceNumber));
                                    new_spinternalname_list.Add(HelperFunctions.GetSpNameFromChannelName(new_ch, service, "SpSuffix_Command_StopUntilNextTask", serviceInstaceNumber));
                                    new_spinternalname_list.Add(HelperFunctions.GetSpNameFromChannelName(new_ch, service, "SpSuffix_Command_Pause", serviceInstaceNumber)); 
                                    new_spinternalname_list.Add(HelperFunctions.GetSpNameFromChannelName(new_ch, service, "SpSuffix_Command_Unpause", serviceInstaceNumber));

                                    if (serviceInstaceNumber != null)
                                        serviceInstaceNumber = serviceInstaceNumber + 1;
                                }
                            }

                            if (service == Services.gardena_smart_system__CONNECT)
                            {
                                int? serviceInstaceNumber = GetServiceInstanceNumber(new_ch, service);

                                foreach (var serviceIDstr in new_ch.Services[service])
                                {
                                    new_spinternalname_list.Add(HelperFunctions.GetSpNameFromChannelName(new_ch, service, "SpSuffix_Attribute_State", serviceInstaceNumber));
                                    new_spinternalname_list.Add(HelperFunctions.GetSpNameFromChannelName(new_ch, service, "SpSuffix_Attribute_LastErrorCode", serviceInstaceNumber));
                                    new_spinternalname_list.Add(HelperFunctions.GetSpNameFromChannelName(new_ch, service, "SpSuffix_Attribute_State_Timestamp", serviceInstaceNumber));
                                    new_spinternalname_list.Add(HelperFunctions.GetSpNameFromChannelName(new_ch, service, "SpSuffix_Attribute_LastErrorCode_Timestamp", serviceInstaceNumber));
                                    new_spinternalname_list.Add(HelperFunctions.GetSpNameFromChannelName(new_ch, service, "SpSuffix_Command_StopUntilNextTask", serviceInstaceNumber));



                                    if (serviceInstaceNumber != null)
                                        serviceInstaceNumber = serviceInstaceNumber + 1;
                                }
                            }
                        }

                        // The loop runs over the old list and indexes the new list at the same
                        // position. It stops at the end of the shorter of the two lists.
                        for (int i = 0; i < old_spinternalname_list.Count && i < new_spinternalname_list.Count; i++)
                        {
                            // Equal names at a position need no rename.
                            if (old_spinternalname_list[i] != new_spinternalname_list[i])
                            {
                                // The live property is found by its old internal name.
                                SharedProperty inneweris = spbag.GetSharedPropertyByInternalName(old_spinternalname_list[i]);

                                if (inneweris != null)
                                {
                                    // When the target name is already in the bag, renaming now
                                    // would give two properties one name, so the rename is stored
                                    // for SwapNames. Example: when channels A and B swap names,
                                    // A's property cannot take B's name while B's property still
                                    // has it.
                                    if (spbag.ExistSharedProperty(new_spinternalname_list[i]))
                                    {
                                        var candi = SwapCandidate.Create(inneweris.SPID, inneweris.Name, new_spinternalname_list[i]);
                                        // Keyed by the property's Name, so a second entry for the
                                        // same property replaces the first.
                                        swapnames[inneweris.Name] = candi;
                                    }
                                    else
                                    {
                                        // The target name is free, so the property is renamed at
                                        // once.
                                        spbag.ChangeSharedPropertyName(inneweris.SPID, inneweris.Name, new_spinternalname_list[i]);
                                    }
                                }
                                else
                                {
                                    // A missing old property is only warned about; no property is
                                    // created under the new name.
                                    SimpleTrace.Warning("Shared Property not found: " + old_spinternalname_list[i]);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // The old candidate's properties were already removed from the bag in Trim;
                    // it is not taken out of oldList here.
                    RemoveCandidates.Add(oc);
                }
            }

            // Stored renames run once, after every matched pair has been handled.
            SharedPropertyCandidateUtils.SwapNames(spbag, swapnames);

            // Runs after the matching loop, so only newList candidates that oldList does not
            // contain reach NewCandidates, for Trim to create.
            IEnumerator ncenumerator = newList.GetSharedPropertyCandidateListEnumerator();
            while (ncenumerator.MoveNext())
            {
                ISharedPropertyCandidate nc = (ISharedPropertyCandidate)ncenumerator.Current;

                if (!oldList.Contains(nc))
                {
                    // Trim gives each candidate added here a full property set and then adds it to
                    // oldList.
                    NewCandidates.Add(nc);
                }
            }
        }
    }
}
