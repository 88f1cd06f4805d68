/*
 * Brings an old channel list and the shared properties of its channels in line with an edited
 * channel list, updating the old list in place until it matches. Trim first drops old channels
 * that are gone or whose receiving type appeared or vanished, deleting their properties from
 * network and bag. CompareListsAndUpdateEqualSharedProperties then updates kept channels,
 * rebuilding properties on a type change or renaming them on a name change, and collects channels
 * still missing, which Trim creates and adds. Property sets follow TypeId, sending and receiving
 * types, AutoTermination and SupportsQuality, and the removal, creation and rename blocks must
 * agree on them.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Sydefen.Definitions;
using Sydefen.Definitions.IEC60870Server;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.SharedPropertyCandidate;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Component.Definitions;

namespace Sydefen.ComponentProvider.Components.IEC60870Server
{
    /// <summary>
    /// Holds no state of its own: both methods are static and every list, bag and facade comes in
    /// per call. Candidates arrive as ISharedPropertyCandidate and are cast to Channel wherever
    /// type id or flags are read, so every candidate in both lists has to be a Channel.
    /// </summary>
    public class ChannelSharedPropertyCandidateListTrimmer
    {
        /// <summary>
        /// Runs three steps whose order matters: removals, then in-place updates and renames, then
        /// creation of channels new to oldList. oldList is the live list and changes throughout,
        /// while newList is only read. delcompid and valueReciveHandler are handed to the
        /// AddSharedProperty calls, and cfac is used only to take removed properties off the
        /// network. Example: old {A, B}, new {A under a new name, C}, where GetCandidate pairs the
        /// two A entries: B loses its properties, A's properties are renamed, C's are created and C
        /// is added to oldList.
        /// </summary>
        public static void Trim(GetComponentIDDelegate delcompid, ISharedPropertyBag spbag,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate valueReciveHandler,
            ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, IComponentCommunicationFacade cfac)
        {
            // Filled only inside CompareListsAndUpdateEqualSharedProperties; each entry later gets
            // its full property set and is appended to oldList by the last loop of Trim.
            List<ISharedPropertyCandidate> NewCandidates = new List<ISharedPropertyCandidate>();
            // Old candidates whose properties are torn down. They are gathered first and removed
            // in a second loop, so oldList is not modified while its enumerator is still moving;
            // the same list object is then handed to the compare step.
            List<ISharedPropertyCandidate> RemoveCandidates = new List<ISharedPropertyCandidate>();

            // Channels gone from the new list, or whose receiving direction changed, lose their points first, before a kept channel can take over their names.
            System.Collections.IEnumerator removedEnumerator = oldList.GetSharedPropertyCandidateListEnumerator();
            while (removedEnumerator.MoveNext())
            {
                // Entries of oldList still carry the settings they were created with, which is
                // what the removal names below are derived from.
                ISharedPropertyCandidate removedCandidate = (ISharedPropertyCandidate)removedEnumerator.Current;
                // Asks newList for the counterpart of this old channel; null means the channel is
                // no longer configured.
                ISharedPropertyCandidate keptCandidate = newList.GetCandidate(removedCandidate);
                // Only the presence of a receiving type is compared, not which type it is.
                // Example: an old channel with a receiving type whose new version has none is
                // removed here; it is then absent from oldList, so the last loop of the compare
                // step puts the new version into NewCandidates and it is rebuilt with its new
                // direction.
                if (keptCandidate == null || (keptCandidate.GetTypeReceiving() == null) != (removedCandidate.GetTypeReceiving() == null))
                {
                    // Queued only; nothing is deleted until the enumeration above has finished.
                    RemoveCandidates.Add(removedCandidate);
                }
            }

            //Remove Candidates from oldlist and spbag and cfac
            foreach (ISharedPropertyCandidate candidate in RemoveCandidates)
            {
                // An explicit cast: a candidate that is not a Channel throws InvalidCastException
                // here and the exception leaves Trim, unlike the lookups inside RemoveSp, which
                // only log.
                Channel chan = (Channel)candidate;
                // These two command types own only the step-lower and step-higher properties and
                // no Value property, so two removals suffice.
                if (chan.TypeId == TypeID.C_RC_NA_1 ||
                    chan.TypeId == TypeID.C_RC_TA_1)
                {
                    // SinglePointWithStatusChangedDetection
                    RemoveSp(candidate, spbag, cfac,
                        HelperFunctions.GetSpNameFromChannelName(chan, "SpNameSuffixStepLower"));
                    // Both step names come from the same channel name, so they are removed or kept
                    // together.
                    RemoveSp(candidate, spbag, cfac,
                        HelperFunctions.GetSpNameFromChannelName(chan, "SpNameSuffixStepHigher"));
                }
                else
                if (chan.TypeId == TypeID.C_DC_NA_1 ||
                    chan.TypeId == TypeID.C_DC_TA_1 ||
                    chan.TypeId == TypeID.M_DP_NA_1 ||
                    chan.TypeId == TypeID.M_DP_TA_1 ||
                    chan.TypeId == TypeID.M_DP_TB_1)
                {
                    // Double-point types own seven properties: Value, two bits and four states.
                    // All five type ids are removed alike, although creation gives M_DP_TA_1 and
                    // M_DP_TB_1 send-side bits and states and the other three receive-side ones;
                    // the names are the same either way.
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(chan, "Value"));

                    // Bit and state names are derived from the channel name plus their suffix key,
                    // the same call used at creation, so they resolve to the same internal names.
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(chan, "SpNameSuffixDoublePoint_Bit1"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(chan, "SpNameSuffixDoublePoint_Bit2"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(chan, "SpNameSuffixDoublePoint_State1"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(chan, "SpNameSuffixDoublePoint_State2"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(chan, "SpNameSuffixDoublePoint_State3"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(chan, "SpNameSuffixDoublePoint_State4"));
                }
                else
                    if (chan.TypeId == TypeID.M_IT_TA_1 ||
                        chan.TypeId == TypeID.M_IT_NA_1 ||
                        chan.TypeId == TypeID.M_IT_TB_1)
                {
                        // Integrated totals own Value plus the counter-reset flag, two properties
                        // in all.
                        RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(chan, "Value"));
                        RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(chan, "SpNameSuffixIntegratedTotal_CounterReset"));
                    }
                    else if (chan.TypeId == TypeID.M_BO_NA_1 ||
                            chan.TypeId == TypeID.M_BO_TA_1 || chan.TypeId == TypeID.M_BO_TB_1)
                    {
                        // Bitstring types own Value plus one property per bit index, 33 properties
                        // in all.
                        RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(chan, "Value"));
                        // Indices run 0 to 31 and are passed as the extra argument of
                        // GetSpNameFromChannelName, giving one distinct name per bit.
                        for (int i = 0; i < 32; i++)
                        {
                            RemoveSp(candidate, spbag, cfac,
                            HelperFunctions.GetSpNameFromChannelName(chan, "SpNameSuffixBinaryOutput", i));
                        }
                    }
                    else if (chan.TypeId == TypeID.C_BO_TA_1 ||
                            chan.TypeId == TypeID.C_BO_NA_1)
                    {
                        // Command bitstrings use the same 33 names as the monitoring ones; only
                        // the direction chosen at creation differs.
                        RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(chan, "Value"));
                        for (int i = 0; i < 32; i++)
                        {
                            RemoveSp(candidate, spbag, cfac,
                            HelperFunctions.GetSpNameFromChannelName(chan, "SpNameSuffixBinaryOutput", i));
                        }
                    }
                    else if (chan.TypeId == TypeID.P_ME_NA_1 ||
                    chan.TypeId == TypeID.P_ME_NB_1 ||
                        chan.TypeId == TypeID.P_ME_NC_1)
                    {
                        // Parameter types own Value plus the active flag.
                        RemoveSp(candidate, spbag, cfac,
                            HelperFunctions.GetSpNameFromChannelName(chan, "Value"));
                        RemoveSp(candidate, spbag, cfac,
                            HelperFunctions.GetSpNameFromChannelName(chan, "SpNameSuffixParameter_Active"));
                    }
                    else
                    {
                        // Any type id not listed above owns just the Value property.
                        RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(chan, "Value"));
                    }
                    
                    // From here on the properties depend on channel flags, not on type, and come
                    // on top of the type-specific set. Example: a channel with a sending type and
                    // AutoTermination off loses its timestamp and its termination property as
                    // well, two extra removals.
                    if (chan.GetTypeSending() != null)
                    {
                        // remove Ts
                        RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(chan, "SpNameSuffixTimestamp"));
                
                        // remove Termination
                        if (!chan.AutoTermination)
                        {
                            // With AutoTermination on, no termination property was created, so
                            // none is looked up; a lookup would only trace a not-found error.
                            RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(chan, "SpNameSuffixTermination"));
                        }
                    }
                    
                    // The five quality flag properties exist only for channels that receive and
                    // whose type does not carry quality itself. Example: for a bitstring channel
                    // that receives, does not send and lacks quality support, the calls above
                    // total 33 + 5 = 38 removals.
                    if (chan.GetTypeReceiving() != null && !chan.SupportsQuality())
                    {
                        // Suffix keys are passed exactly as they are used at creation; a changed
                        // key would leave the created property unmatched and only a trace would
                        // show it.
                        RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(chan, "SpNameSuffixQuality_Overflow"));
                        RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(chan, "SpNameSuffixQuality_Blocked"));
                        RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(chan, "SpNameSuffixQuality_Substituded"));
                        RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(chan, "SpNameSuffixQuality_NonTopical"));
                        RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(chan, "SpNameSuffixQuality_Invalid"));
                    }
                    
                    // Taken out of oldList only after its properties are gone, so the compare
                    // step, which walks oldList, never touches it again.
                    oldList.RemoveCandidate(candidate);
                }

            // Runs after the removals, so renamed points cannot collide with the points of removed channels.
            CompareListsAndUpdateEqualSharedProperties(newList, oldList,
                    NewCandidates, RemoveCandidates,
                    spbag, cfac, delcompid, valueReciveHandler);
                
                //create SharedProperty for NewCandidates
                foreach (ISharedPropertyCandidate candidate in NewCandidates)
                {
                // Each entry carries the new configuration, so names and directions below are
                // those of the new settings.
                Channel channel = (Channel)candidate;
                // These two command types get only the two step properties, as send-side bools
                // with no receive handler; the compare step creates the same pair but with the
                // handler attached.
                if (channel.TypeId == TypeID.C_RC_NA_1 ||
                    channel.TypeId == TypeID.C_RC_TA_1)
                {
                    // SinglePointWithStatusChangedDetection
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixStepLower"), typeof(bool),
                                            null, null, null, false, false);
                        // Both step properties use the same arguments; only the suffix key
                        // differs.
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixStepHigher"), typeof(bool),
                                            null, null, null, false, false);
                    }
                    else
                    {
                        // For these three types the bit and state properties are receive-side with
                        // valueReciveHandler, bits typed bool and states typed object.
                        if (channel.TypeId == TypeID.C_DC_NA_1 ||
                            channel.TypeId == TypeID.C_DC_TA_1 ||
                            channel.TypeId == TypeID.M_DP_NA_1)
                        {
                            // Value passes the channel's own sending type as the third argument
                            // and its receiving types as the fourth, which shows the argument
                            // order used throughout: a single Type for sending, a Type array for
                            // receiving, then the handler.
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel, "Value"), 
                                channel.GetTypeSending(), channel.GetTypeReceiving(), valueReciveHandler, null, false, false);

                            // Null sending type plus a one-element Type array makes these
                            // receive-only properties.
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixDoublePoint_Bit1"), null, new Type[] { typeof(bool) }, valueReciveHandler, null, false, false);
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixDoublePoint_Bit2"), null, new Type[] { typeof(bool) }, valueReciveHandler, null, false, false);
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixDoublePoint_State1"), null, new Type[] { typeof(object) }, valueReciveHandler, null, false, false);
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixDoublePoint_State2"), null, new Type[] { typeof(object) }, valueReciveHandler, null, false, false);
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixDoublePoint_State3"), null, new Type[] { typeof(object) }, valueReciveHandler, null, false, false);
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixDoublePoint_State4"), null, new Type[] { typeof(object) }, valueReciveHandler, null, false, false);
                        }
                        else
                            if (channel.TypeId == TypeID.M_DP_TA_1 ||
                            channel.TypeId == TypeID.M_DP_TB_1)
                        {
                            // M_DP_TA_1 and M_DP_TB_1 get the same seven names as the group above,
                            // but here bits and states are send-side bools without a handler.
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel, "Value"),
                                channel.GetTypeSending(), channel.GetTypeReceiving(), valueReciveHandler, null, false, false);
                            // Sending type bool with null receiving types and a null handler: a
                            // send-only property.
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixDoublePoint_Bit1"), 
                                typeof(bool), null, null, null, false, false);
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixDoublePoint_Bit2"), 
                                typeof(bool), null, null, null, false, false);
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixDoublePoint_State1"), 
                                typeof(bool), null, null, null, false, false);
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixDoublePoint_State2"), 
                                typeof(bool), null, null, null, false, false);
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixDoublePoint_State3"), 
                                typeof(bool), null, null, null, false, false);
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixDoublePoint_State4"), 
                                typeof(bool), null, null, null, false, false);
                        }
                        else
                            if (channel.TypeId == TypeID.M_IT_TA_1 ||
                            channel.TypeId == TypeID.M_IT_NA_1 ||
                            channel.TypeId == TypeID.M_IT_TB_1)
                        {
                            // Integrated totals: Value typed after the channel's directions, plus
                            // the counter reset below.
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel, "Value"),
                                channel.GetTypeSending(), channel.GetTypeReceiving(), valueReciveHandler, null, false, false);
                            // Counter reset is a send-side bool with no handler.
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixIntegratedTotal_CounterReset"), 
                                typeof(bool), null, null, null, false, false);
                        }
                        else
                            if (channel.TypeId == TypeID.M_BO_NA_1 ||
                            channel.TypeId == TypeID.M_BO_TA_1 || channel.TypeId == TypeID.M_BO_TB_1)
                        {
                            // Monitoring bitstrings: Value plus 32 bit properties.
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel, "Value"),
                                channel.GetTypeSending(), channel.GetTypeReceiving(), valueReciveHandler, null, false, false);
                            for (int i = 0; i < 32; i++)
                            {
                            // Each bit is a receive-side bool that reports through
                            // valueReciveHandler, indices 0 to 31.
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixBinaryOutput", i), 
                                null, new Type[] { typeof(bool) }, valueReciveHandler, null, false, false);
                            }
                    }
                        else
                            if (channel.TypeId == TypeID.C_BO_TA_1 ||
                            channel.TypeId == TypeID.C_BO_NA_1)
                        {
                            // Command bitstrings: Value plus 32 bit properties in the other
                            // direction.
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel, "Value"),
                                channel.GetTypeSending(), channel.GetTypeReceiving(), valueReciveHandler, null, false, false);
                            for (int i = 0; i < 32; i++)
                            {
                                // Here each bit is a send-side bool with no handler, the reverse
                                // of the monitoring case.
                                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixBinaryOutput", i), 
                                typeof(bool), null, null, null, false, false);
                            }
                        }
                        else
                            if (channel.TypeId == TypeID.P_ME_NA_1 ||
                            channel.TypeId == TypeID.P_ME_NB_1 ||
                            channel.TypeId == TypeID.P_ME_NC_1)
                        {
                        // Parameter types: Value typed after the channel's directions.
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel, "Value"), 
                            channel.GetTypeSending(), channel.GetTypeReceiving(), valueReciveHandler, null, false, false);
                            // The active flag of parameter types is a send-side bool.
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixParameter_Active"), 
                                typeof(bool), null, null, null, false, false);
                        }
                        else
                        {
                        // Every other type owns only Value, typed after the channel's own
                        // directions.
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel, "Value"), 
                            channel.GetTypeSending(), channel.GetTypeReceiving(), valueReciveHandler, null, false, false);
                        }
                    }

                        // The flag-driven properties mirror the removal rules in the first loop,
                        // so a channel created here is later torn down by the same conditions.
                        if (channel.GetTypeSending() != null)
                        {
                        // Timestamp is a send-side DateTime.
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixTimestamp"), 
                            typeof(System.DateTime), null, null, null, false, false);

                            // Termination exists only for sending channels with AutoTermination
                            // off.
                            if (!channel.AutoTermination)
                            {
                            // Termination is receive-side, typed object, with the handler.
                            spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixTermination"), 
                                null, new Type[] { typeof(object) }, valueReciveHandler, null, false, false);
                            }
                        }

                        // Five receive-side quality bools with the handler, only for receiving
                        // channels without quality support.
                        if (channel.GetTypeReceiving() != null && !channel.SupportsQuality())
                        {
                        // Quality properties are all created with the same receive-side bool
                        // arguments; only the suffix key differs.
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixQuality_Overflow"), 
                            null, new Type[] { typeof(bool) }, valueReciveHandler, null, false, false);
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixQuality_Blocked"), 
                            null, new Type[] { typeof(bool) }, valueReciveHandler, null, false, false);
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixQuality_Substituded"), 
                            null, new Type[] { typeof(bool) }, valueReciveHandler, null, false, false);
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixQuality_NonTopical"), 
                            null, new Type[] { typeof(bool) }, valueReciveHandler, null, false, false);
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel, "SpNameSuffixQuality_Invalid"), 
                            null, new Type[] { typeof(bool) }, valueReciveHandler, null, false, false);
                        }

                        // Joins oldList only after its properties exist, so a later Trim finds the
                        // channel and derives the same names from its settings.
                        oldList.AddCandidate(candidate);
                }
        }

        /// <summary>
        /// Deletes one property by internal name, first from the network through cfac and then from
        /// the bag. A missing name or any exception is only traced, so a caller's sequence of
        /// removals always runs to its end. candidate is used only for the channel name in the
        /// trace text.
        /// </summary>
        private static void RemoveSp(ISharedPropertyCandidate candidate, ISharedPropertyBag spbag,
            IComponentCommunicationFacade cfac, string spName)
        {
            try
            {
                // Lookup uses the internal name produced by GetSpNameFromChannelName; null means
                // no property of that name is in the bag.
                SharedProperty sp = spbag.GetSharedPropertyByInternalName(spName);

                // Only an existing property is handed to the facade and the bag.
                if (sp != null)
                {
                    // If DeleteSPFromNet throws, the catch below skips RemoveSharedProperty and
                    // the property stays in the bag.
                    cfac.DeleteSPFromNet(sp);
                    spbag.RemoveSharedProperty(sp);
                }
                else
                {
                    // A missing property is reported as an error and not thrown; the caller
                    // carries on with its next name.
                    SimpleTrace.Error("IEC60870Server Trimmer - Remove Error for channel " +
                      candidate.GetName() + ". SP not found: " + spName);
                }
            }
            catch (Exception exp)
            {
                // Catching Exception keeps one failing delete from stopping the remaining removals
                // of the same channel or of later ones.
                SimpleTrace.Error("IEC60870Server Trimmer - Remove Exception for channel " +
                    candidate.GetName() + ". SP = " + spName + " :" + exp.Message);
            }
        }

        /// <summary>
        /// Walks the old candidates left after Trim's removals and, for each one still present in
        /// newList, copies the new settings into it and repairs its properties. Renames that would
        /// hit a name still in use are gathered and passed to
        /// SharedPropertyCandidateUtils.SwapNames after the walk. Finally every newList candidate
        /// that oldList lacks goes into NewCandidates for Trim to create, and old candidates
        /// without a partner are appended to RemoveCandidates.
        /// </summary>
        private static void CompareListsAndUpdateEqualSharedProperties(ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList,
            List<ISharedPropertyCandidate> NewCandidates, List<ISharedPropertyCandidate> RemoveCandidates,
            ISharedPropertyBag spbag, IComponentCommunicationFacade cfac,
            GetComponentIDDelegate delcompid, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate valueReciveHandler)
        {
            // Deferred renames keyed by the property's current name; a second entry for the same
            // name replaces the first.
            Hashtable swapCandidateCoolection = new Hashtable();

            //Compare and check for changes
            IEnumerator enumOld = oldList.GetSharedPropertyCandidateListEnumerator();
            // oldList is only read in this loop; changes go to the candidate objects, the bag, the
            // hashtable and the two lists.
            while (enumOld.MoveNext())
            {
                ISharedPropertyCandidate candidateOld = (ISharedPropertyCandidate)enumOld.Current;
                // Same pairing as in Trim's first loop.
                ISharedPropertyCandidate candidateNew = newList.GetCandidate(candidateOld);

                //candidate is still there
                if (candidateNew != null)
                {
                    // Names are read before CopyFrom below, so oldName still holds the old value.
                    String oldName = candidateOld.GetName();
                    String newName = candidateNew.GetName();

                    // Clones snapshot both channels before CopyFrom overwrites candidateOld, so
                    // channelOld still yields the old names and flags for the removals and renames
                    // below.
                    Channel channelOld = (Channel)((Channel)candidateOld).Clone();
                    Channel channelNew = (Channel)((Channel)candidateNew).Clone();

                    // Allow new empty receive type
                    if ((channelOld.GetTypeReceiving() != null && channelNew.GetTypeReceiving() == null) ||
                        (channelOld.GetTypeReceiving() == null && channelNew.GetTypeReceiving() != null))
                    {
                        // Receiving type switched on or off: the pair is queued for removal and
                        // re-creation instead of an in-place update, and candidateOld is left
                        // unchanged.
                        RemoveCandidates.Add(candidateOld);
                        NewCandidates.Add(candidateNew);
                    }
                    else
                    {
                        // Updates the old list's own object with the new settings; from here on
                        // only channelOld holds the old state.
                        candidateOld.CopyFrom(candidateNew);
                        // With the type unchanged, a flip of AutoTermination only moves the
                        // termination property. When the type changed too, the full rebuild below
                        // handles termination instead.
                        if (channelOld.AutoTermination != channelNew.AutoTermination && channelOld.TypeId == channelNew.TypeId)
                        {
                            // The old channel had a termination property only if it sent and
                            // AutoTermination was off.
                            if (channelOld.GetTypeSending() != null && !channelOld.AutoTermination)
                            {
                                // channelOld keeps the old name, so the property is removed under
                                // the name it was created with.
                                RemoveSp(channelOld, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channelOld, "SpNameSuffixTermination"));
                            }

                            // The new termination property is created under the new channel name,
                            // even if the name changes in this same edit.
                            if (channelNew.GetTypeSending() != null && !channelNew.AutoTermination)
                            {
                                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channelNew, "SpNameSuffixTermination"),
                                    null, new Type[] { typeof(object) }, (SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate)valueReciveHandler, null, false, false);
                            }
                        }


                        // A type change rebuilds everything: each property of the old set is
                        // removed by old name, then the new set is created by new name, so a
                        // rename in the same edit needs no extra step.
                        if (channelOld.TypeId != channelNew.TypeId)
                        {
                        // Removal follows the same per-type table as Trim, driven by channelOld.
                        if (channelOld.TypeId == TypeID.C_RC_NA_1 ||
                                    channelOld.TypeId == TypeID.C_RC_TA_1)
                            {
                                // SinglePointWithStatusChangedDetection
                                RemoveSp(channelOld, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channelOld, "SpNameSuffixStepLower"));
                                RemoveSp(channelOld, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channelOld, "SpNameSuffixStepHigher"));
                            }
                            else
                                if (channelOld.TypeId == TypeID.C_DC_NA_1 ||
                                    channelOld.TypeId == TypeID.C_DC_TA_1 ||
                                    channelOld.TypeId == TypeID.M_DP_NA_1 ||
                                    channelOld.TypeId == TypeID.M_DP_TA_1 ||
                                    channelOld.TypeId == TypeID.M_DP_TB_1)
                            {
                                // Double-point group: the same seven removals as in Trim.
                                RemoveSp(channelOld, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channelOld, "Value"));
                                RemoveSp(channelOld, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channelOld, "SpNameSuffixDoublePoint_Bit1"));
                                RemoveSp(channelOld, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channelOld, "SpNameSuffixDoublePoint_Bit2"));
                                RemoveSp(channelOld, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channelOld, "SpNameSuffixDoublePoint_State1"));
                                RemoveSp(channelOld, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channelOld, "SpNameSuffixDoublePoint_State2"));
                                RemoveSp(channelOld, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channelOld, "SpNameSuffixDoublePoint_State3"));
                                RemoveSp(channelOld, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channelOld, "SpNameSuffixDoublePoint_State4"));
                            }
                            else
                                if (channelOld.TypeId == TypeID.M_IT_TA_1 ||
                                    channelOld.TypeId == TypeID.M_IT_NA_1 ||
                            channelOld.TypeId == TypeID.M_IT_TB_1)
                            {
                            RemoveSp(channelOld, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channelOld, "Value"));
                            RemoveSp(channelOld, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channelOld, "SpNameSuffixIntegratedTotal_CounterReset"));
                            }
                            else
                                if (channelOld.TypeId == TypeID.M_BO_NA_1 ||
                                channelOld.TypeId == TypeID.M_BO_TA_1 ||
                                channelOld.TypeId == TypeID.M_BO_TB_1)
                            {
                                // Monitoring bitstrings: Value plus 32 bit properties.
                                RemoveSp(channelOld, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channelOld, "Value"));
                                for (int i = 0; i < 32; i++)
                                {
                                    RemoveSp(channelOld, spbag, cfac,
                                        HelperFunctions.GetSpNameFromChannelName(channelOld, "SpNameSuffixBinaryOutput", i));
                                }
                            }
                            else
                                if (channelOld.TypeId == TypeID.C_BO_TA_1 ||
                                channelOld.TypeId == TypeID.C_BO_NA_1)
                            {
                                // Command bitstrings: the same 33 names.
                                RemoveSp(channelOld, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channelOld, "Value"));
                                for (int i = 0; i < 32; i++)
                                {
                                    RemoveSp(channelOld, spbag, cfac,
                                    HelperFunctions.GetSpNameFromChannelName(channelOld, "SpNameSuffixBinaryOutput", i));
                                }
                            }
                            else
                                if (channelOld.TypeId == TypeID.P_ME_NA_1 ||
                                    channelOld.TypeId == TypeID.P_ME_NB_1 ||
                                    channelOld.TypeId == TypeID.P_ME_NC_1)
                            {
                                // Parameter types: Value and the active flag.
                                RemoveSp(channelOld, spbag, cfac,
                                    HelperFunctions.GetSpNameFromChannelName(channelOld, "Value"));
                                RemoveSp(channelOld, spbag, cfac,
                                    HelperFunctions.GetSpNameFromChannelName(channelOld, "SpNameSuffixParameter_Active"));
                            }
                            else
                            {
                                // All other types: Value only.
                                RemoveSp(channelOld, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channelOld, "Value"));
                            }

                            // Flag-driven properties of the old channel, by the same rules as in
                            // Trim.
                            if (channelOld.GetTypeSending() != null)
                            {
                                RemoveSp(channelOld, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channelOld, "SpNameSuffixTimestamp"));

                                if (!channelOld.AutoTermination)
                                {
                                    RemoveSp(channelOld, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channelOld, "SpNameSuffixTermination"));
                                }
                            }

                            // Quality flags are removed only if the old channel received and
                            // lacked quality support.
                            if (channelOld.GetTypeReceiving() != null && !channelOld.SupportsQuality())
                            {
                                RemoveSp(channelOld, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channelOld, "SpNameSuffixQuality_Overflow"));
                                RemoveSp(channelOld, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channelOld, "SpNameSuffixQuality_Blocked"));
                                RemoveSp(channelOld, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channelOld, "SpNameSuffixQuality_Substituded"));
                                RemoveSp(channelOld, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channelOld, "SpNameSuffixQuality_NonTopical"));
                                RemoveSp(channelOld, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channelOld, "SpNameSuffixQuality_Invalid"));
                            }

                            // Creation follows Trim's creation table, except that the step pair
                            // here gets valueReciveHandler.
                            if (channelNew.TypeId == TypeID.C_RC_NA_1 ||
                                channelNew.TypeId == TypeID.C_RC_TA_1)
                            {
                                // SinglePointWithStatusChangedDetection
                                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channelNew, "SpNameSuffixStepLower"), typeof(bool),
                                    null, (SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate)valueReciveHandler, null, false, false);
                                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channelNew, "SpNameSuffixStepHigher"), typeof(bool),
                                    null, (SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate)valueReciveHandler, null, false, false);
                            }
                            else
                            {
                                // Receive-side bits and states for these three types, as in Trim.
                                if (channelNew.TypeId == TypeID.C_DC_NA_1 ||
                                    channelNew.TypeId == TypeID.C_DC_TA_1 ||
                                    channelNew.TypeId == TypeID.M_DP_NA_1)
                                {
                                    // Value typed after the new channel's own directions.
                                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channelNew, "Value"),
                                        channelNew.GetTypeSending(), channelNew.GetTypeReceiving(), (SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate)valueReciveHandler, null, false, false);

                                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channelNew, "SpNameSuffixDoublePoint_Bit1"), null, new Type[] { typeof(bool) }, (SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate)valueReciveHandler, null, false, false);
                                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channelNew, "SpNameSuffixDoublePoint_Bit2"), null, new Type[] { typeof(bool) }, (SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate)valueReciveHandler, null, false, false);
                                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channelNew, "SpNameSuffixDoublePoint_State1"), null, new Type[] { typeof(object) }, (SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate)valueReciveHandler, null, false, false);
                                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channelNew, "SpNameSuffixDoublePoint_State2"), null, new Type[] { typeof(object) }, (SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate)valueReciveHandler, null, false, false);
                                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channelNew, "SpNameSuffixDoublePoint_State3"), null, new Type[] { typeof(object) }, (SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate)valueReciveHandler, null, false, false);
                                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channelNew, "SpNameSuffixDoublePoint_State4"), null, new Type[] { typeof(object) }, (SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate)valueReciveHandler, null, false, false);
                                }
                                else
                                if (channelNew.TypeId == TypeID.M_DP_TA_1 ||
                                    channelNew.TypeId == TypeID.M_DP_TB_1)
                                {
                                    // Send-side bits and states without handler for these two
                                    // types.
                                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channelNew, "Value"),
                                        channelNew.GetTypeSending(), channelNew.GetTypeReceiving(), (SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate)valueReciveHandler, null, false, false);
                                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channelNew, "SpNameSuffixDoublePoint_Bit1"),
                                        typeof(bool), null, null, null, false, false);
                                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channelNew, "SpNameSuffixDoublePoint_Bit2"),
                                        typeof(bool), null, null, null, false, false);
                                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channelNew, "SpNameSuffixDoublePoint_State1"),
                                        typeof(bool), null, null, null, false, false);
                                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channelNew, "SpNameSuffixDoublePoint_State2"),
                                        typeof(bool), null, null, null, false, false);
                                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channelNew, "SpNameSuffixDoublePoint_State3"),
                                        typeof(bool), null, null, null, false, false);
                                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channelNew, "SpNameSuffixDoublePoint_State4"),
                                        typeof(bool), null, null, null, false, false);
                                }
                                else
                                if (channelNew.TypeId == TypeID.M_IT_TA_1 ||
                                    channelNew.TypeId == TypeID.M_IT_NA_1 ||
                                    channelNew.TypeId == TypeID.M_IT_TB_1)
                                {
                                    // Integrated totals: Value plus a send-side counter reset.
                                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channelNew, "Value"),
                                        channelNew.GetTypeSending(), channelNew.GetTypeReceiving(), (SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate)valueReciveHandler, null, false, false);
                                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channelNew, "SpNameSuffixIntegratedTotal_CounterReset"),
                                        typeof(bool), null, null, null, false, false);
                                }
                                else
                                if (channelNew.TypeId == TypeID.M_BO_NA_1 ||
                                    channelNew.TypeId == TypeID.M_BO_TA_1 || channelNew.TypeId == TypeID.M_BO_TB_1)
                                {
                                    // Monitoring bitstrings: 32 receive-side bits with the
                                    // handler.
                                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channelNew, "Value"),
                                        channelNew.GetTypeSending(), channelNew.GetTypeReceiving(), (SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate)valueReciveHandler, null, false, false);
                                    for (int i = 0; i < 32; i++)
                                    {
                                         spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channelNew, "SpNameSuffixBinaryOutput", i),
                                        null, new Type[] { typeof(bool) }, (SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate)valueReciveHandler, null, false, false);
                                    }
                                }
                                else
                                if (channelNew.TypeId == TypeID.C_BO_TA_1 ||
                                    channelNew.TypeId == TypeID.C_BO_NA_1)
                                {
                                    // Command bitstrings: 32 send-side bits without handler.
                                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channelNew, "Value"),
                                        channelNew.GetTypeSending(), channelNew.GetTypeReceiving(), (SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate)valueReciveHandler, null, false, false);
                                    for (int i = 0; i < 32; i++)
                                    {
                                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channelNew, "SpNameSuffixBinaryOutput", i),
                                        typeof(bool), null, null, null, false, false);
                                    }
                                }
                                else
                                if (channelNew.TypeId == TypeID.P_ME_NA_1 ||
                                    channelNew.TypeId == TypeID.P_ME_NB_1 ||
                                    channelNew.TypeId == TypeID.P_ME_NC_1)
                                {
                                    // Parameter types: Value plus a send-side active flag.
                                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channelNew, "Value"),
                                        channelNew.GetTypeSending(), channelNew.GetTypeReceiving(), (SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate)valueReciveHandler, null, false, false);
                                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channelNew, "SpNameSuffixParameter_Active"),
                                        typeof(bool), null, null, null, false, false);
                                }
                                else
                                {
                                    // All other types: Value only.
                                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channelNew, "Value"),
                                        channelNew.GetTypeSending(), channelNew.GetTypeReceiving(), (SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate)valueReciveHandler, null, false, false);
                                }
                            }

                            // Flag-driven properties of the new channel, by the same rules as in
                            // Trim.
                            if (channelNew.GetTypeSending() != null)
                            {
                                // Timestamp as a send-side DateTime.
                                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channelNew, "SpNameSuffixTimestamp"),
                                    typeof(System.DateTime), null, null, null, false, false);

                                // Termination only when AutoTermination is off.
                                if (!channelNew.AutoTermination)
                                {
                                    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channelNew, "SpNameSuffixTermination"),
                                        null, new Type[] { typeof(object) }, (SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate)valueReciveHandler, null, false, false);
                                }
                            }

                            // Quality flags only for a receiving new channel without quality
                            // support.
                            if (channelNew.GetTypeReceiving() != null && !channelNew.SupportsQuality())
                            {
                                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channelNew, "SpNameSuffixQuality_Overflow"),
                                    null, new Type[] { typeof(bool) }, (SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate)valueReciveHandler, null, false, false);
                                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channelNew, "SpNameSuffixQuality_Blocked"),
                                    null, new Type[] { typeof(bool) }, (SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate)valueReciveHandler, null, false, false);
                                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channelNew, "SpNameSuffixQuality_Substituded"),
                                    null, new Type[] { typeof(bool) }, (SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate)valueReciveHandler, null, false, false);
                                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channelNew, "SpNameSuffixQuality_NonTopical"),
                                    null, new Type[] { typeof(bool) }, (SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate)valueReciveHandler, null, false, false);
                                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channelNew, "SpNameSuffixQuality_Invalid"),
                                    null, new Type[] { typeof(bool) }, (SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate)valueReciveHandler, null, false, false);
                            }
                        }
                        else
                        {
                            //change only names
                            if (oldName != newName)
                            {
                                // Parallel lists: entry i of oldNames is renamed to entry i of
                                // newNames, so both must be filled in the same order and to the
                                // same length.
                                StringList oldNames = new StringList();
                                StringList newNames = new StringList();

                                // Always true on this path, since unequal type ids took the
                                // rebuild branch above.
                                if (channelOld.TypeId == channelNew.TypeId)
                                {
                                    // Each group below adds the same suffix keys to both lists in
                                    // the same order, so equal indices refer to the same property.
                                    if (channelOld.TypeId == TypeID.C_DC_NA_1 ||
                                        channelOld.TypeId == TypeID.C_DC_TA_1 ||
                                        channelOld.TypeId == TypeID.M_DP_NA_1 ||
                                        channelOld.TypeId == TypeID.M_DP_TA_1 ||
                                        channelOld.TypeId == TypeID.M_DP_TB_1)
                                    {
                                        // Old names come from channelOld, which still carries the
                                        // old channel name.
                                        oldNames.Add(HelperFunctions.GetSpNameFromChannelName(channelOld, "Value"));

                                        oldNames.Add(HelperFunctions.GetSpNameFromChannelName(channelOld, "SpNameSuffixDoublePoint_Bit1"));
                                        oldNames.Add(HelperFunctions.GetSpNameFromChannelName(channelOld, "SpNameSuffixDoublePoint_Bit2"));
                                        oldNames.Add(HelperFunctions.GetSpNameFromChannelName(channelOld, "SpNameSuffixDoublePoint_State1"));
                                        oldNames.Add(HelperFunctions.GetSpNameFromChannelName(channelOld, "SpNameSuffixDoublePoint_State2"));
                                        oldNames.Add(HelperFunctions.GetSpNameFromChannelName(channelOld, "SpNameSuffixDoublePoint_State3"));
                                        oldNames.Add(HelperFunctions.GetSpNameFromChannelName(channelOld, "SpNameSuffixDoublePoint_State4"));

                                        // New names come from channelNew, which carries the new
                                        // channel name.
                                        newNames.Add(HelperFunctions.GetSpNameFromChannelName(channelNew, "Value"));

                                        newNames.Add(HelperFunctions.GetSpNameFromChannelName(channelNew, "SpNameSuffixDoublePoint_Bit1"));
                                        newNames.Add(HelperFunctions.GetSpNameFromChannelName(channelNew, "SpNameSuffixDoublePoint_Bit2"));
                                        newNames.Add(HelperFunctions.GetSpNameFromChannelName(channelNew, "SpNameSuffixDoublePoint_State1"));
                                        newNames.Add(HelperFunctions.GetSpNameFromChannelName(channelNew, "SpNameSuffixDoublePoint_State2"));
                                        newNames.Add(HelperFunctions.GetSpNameFromChannelName(channelNew, "SpNameSuffixDoublePoint_State3"));
                                        newNames.Add(HelperFunctions.GetSpNameFromChannelName(channelNew, "SpNameSuffixDoublePoint_State4"));
                                    }
                                    else
                                    if (channelOld.TypeId == TypeID.M_IT_TA_1 ||
                                        channelOld.TypeId == TypeID.M_IT_NA_1 ||
                            channelOld.TypeId == TypeID.M_IT_TB_1)
                                    {
                                        // Integrated totals: two pairs.
                                        oldNames.Add(HelperFunctions.GetSpNameFromChannelName(channelOld, "Value"));
                                        oldNames.Add(HelperFunctions.GetSpNameFromChannelName(channelOld, "SpNameSuffixIntegratedTotal_CounterReset"));

                                        newNames.Add(HelperFunctions.GetSpNameFromChannelName(channelNew, "Value"));
                                        newNames.Add(HelperFunctions.GetSpNameFromChannelName(channelNew, "SpNameSuffixIntegratedTotal_CounterReset"));
                                    }
                                    else
                                    if (channelOld.TypeId == TypeID.M_BO_NA_1 ||
                                        channelOld.TypeId == TypeID.M_BO_TA_1 ||
                                channelOld.TypeId == TypeID.M_BO_TB_1)
                                    {
                                        // Bitstrings: Value first, then the 32 bits interleaved
                                        // into both lists in one loop, 33 pairs.
                                        oldNames.Add(HelperFunctions.GetSpNameFromChannelName(channelOld, "Value"));
                                        newNames.Add(HelperFunctions.GetSpNameFromChannelName(channelNew, "Value"));

                                        for (int i = 0; i < 32; i++)
                                        {
                                            oldNames.Add(HelperFunctions.GetSpNameFromChannelName(channelOld, "SpNameSuffixBinaryOutput", i));
                                            newNames.Add(HelperFunctions.GetSpNameFromChannelName(channelNew, "SpNameSuffixBinaryOutput", i));
                                        }
                                    }
                                    else
                                    if (channelOld.TypeId == TypeID.C_BO_TA_1 ||
                                        channelOld.TypeId == TypeID.C_BO_NA_1)
                                    {
                                        // Command bitstrings: the same 33 pairs.
                                        oldNames.Add(HelperFunctions.GetSpNameFromChannelName(channelOld, "Value"));
                                        newNames.Add(HelperFunctions.GetSpNameFromChannelName(channelNew, "Value"));

                                        for (int i = 0; i < 32; i++)
                                        {
                                            oldNames.Add(HelperFunctions.GetSpNameFromChannelName(channelOld, "SpNameSuffixBinaryOutput", i));
                                            newNames.Add(HelperFunctions.GetSpNameFromChannelName(channelNew, "SpNameSuffixBinaryOutput", i));
                                        }
                                    }
                                    else
                                    if (channelOld.TypeId == TypeID.P_ME_NA_1 ||
                                        channelOld.TypeId == TypeID.P_ME_NB_1 ||
                                        channelOld.TypeId == TypeID.P_ME_NC_1)
                                    {
                                        // Parameter types: two pairs.
                                        oldNames.Add(HelperFunctions.GetSpNameFromChannelName(channelOld, "Value"));
                                        oldNames.Add(HelperFunctions.GetSpNameFromChannelName(channelOld, "SpNameSuffixParameter_Active"));
                                        newNames.Add(HelperFunctions.GetSpNameFromChannelName(channelNew, "Value"));
                                        newNames.Add(HelperFunctions.GetSpNameFromChannelName(channelNew, "SpNameSuffixParameter_Active"));
                                    }
                                    else
                                    if (channelNew.TypeId == TypeID.C_RC_NA_1 ||
                                        channelNew.TypeId == TypeID.C_RC_TA_1)
                                    {
                                        // Reached for the step command types, which own no Value
                                        // property; the test uses channelNew, whose type equals
                                        // channelOld's here.
                                        oldNames.Add(HelperFunctions.GetSpNameFromChannelName(channelOld, "SpNameSuffixStepLower"));
                                        oldNames.Add(HelperFunctions.GetSpNameFromChannelName(channelOld, "SpNameSuffixStepHigher"));
                                        newNames.Add(HelperFunctions.GetSpNameFromChannelName(channelNew, "SpNameSuffixStepLower"));
                                        newNames.Add(HelperFunctions.GetSpNameFromChannelName(channelNew, "SpNameSuffixStepHigher"));
                                    }
                                    else
                                    {
                                        // All other types: one Value pair.
                                        oldNames.Add(HelperFunctions.GetSpNameFromChannelName(channelOld, "Value"));
                                        newNames.Add(HelperFunctions.GetSpNameFromChannelName(channelNew, "Value"));
                                    }

                                    // Flag tests use channelNew for both lists. If AutoTermination
                                    // was just switched off, the termination property was created
                                    // above under the new name, so the old name is not found below
                                    // and only a warning is traced.
                                    if (channelNew.GetTypeSending() != null)
                                    {
                                        // Timestamp pair for sending channels.
                                        oldNames.Add(HelperFunctions.GetSpNameFromChannelName(channelOld, "SpNameSuffixTimestamp"));
                                        newNames.Add(HelperFunctions.GetSpNameFromChannelName(channelNew, "SpNameSuffixTimestamp"));

                                        if (!channelNew.AutoTermination)
                                        {
                                            oldNames.Add(HelperFunctions.GetSpNameFromChannelName(channelOld, "SpNameSuffixTermination"));
                                            newNames.Add(HelperFunctions.GetSpNameFromChannelName(channelNew, "SpNameSuffixTermination"));
                                        }
                                    }

                                    // Five quality pairs for receiving channels without quality
                                    // support.
                                    if (channelNew.GetTypeReceiving() != null && !channelNew.SupportsQuality())
                                    {
                                        oldNames.Add(HelperFunctions.GetSpNameFromChannelName(channelOld, "SpNameSuffixQuality_Overflow"));
                                        oldNames.Add(HelperFunctions.GetSpNameFromChannelName(channelOld, "SpNameSuffixQuality_Blocked"));
                                        oldNames.Add(HelperFunctions.GetSpNameFromChannelName(channelOld, "SpNameSuffixQuality_Substituded"));
                                        oldNames.Add(HelperFunctions.GetSpNameFromChannelName(channelOld, "SpNameSuffixQuality_NonTopical"));
                                        oldNames.Add(HelperFunctions.GetSpNameFromChannelName(channelOld, "SpNameSuffixQuality_Invalid"));
                                        newNames.Add(HelperFunctions.GetSpNameFromChannelName(channelNew, "SpNameSuffixQuality_Overflow"));
                                        newNames.Add(HelperFunctions.GetSpNameFromChannelName(channelNew, "SpNameSuffixQuality_Blocked"));
                                        newNames.Add(HelperFunctions.GetSpNameFromChannelName(channelNew, "SpNameSuffixQuality_Substituded"));
                                        newNames.Add(HelperFunctions.GetSpNameFromChannelName(channelNew, "SpNameSuffixQuality_NonTopical"));
                                        newNames.Add(HelperFunctions.GetSpNameFromChannelName(channelNew, "SpNameSuffixQuality_Invalid"));
                                    }
                                }

                                // Walks the pairs by index; identical names are skipped.
                                for (int i = 0; i < oldNames.Count; i++)
                                {
                                    if (oldNames[i] != newNames[i])
                                    {
                                        // Looked up by old internal name; the rename itself is
                                        // keyed by the property's SPID and Name.
                                        SharedProperty spOld = spbag.GetSharedPropertyByInternalName(oldNames[i]);

                                        if (spOld != null)
                                        {
                                            // The target name is already taken, for instance by
                                            // another channel not yet renamed in this walk.
                                            // Example: channels X and Y trade names; X's Value
                                            // cannot take Y's name while Y's still exists, so it
                                            // is queued, then Y's is queued the same way, and
                                            // SwapNames handles both after the loop.
                                            if (spbag.ExistSharedProperty(newNames[i]))
                                            {
                                                SwapCandidate swapCandidate = Sydefen.Component.Definitions.SwapCandidate.Create(spOld.SPID, spOld.Name, newNames[i]);
                                                // Keyed by spOld.Name, so each property is queued at
                                                // most once.
                                                swapCandidateCoolection[spOld.Name] = swapCandidate;
                                            }
                                            else
                                            {
                                                // Free target name: renamed at once.
                                                spbag.ChangeSharedPropertyName(spOld.SPID, spOld.Name, newNames[i]);
                                            }
                                        }
                                        else
                                        {
                                            // A missing property is only warned about, and the
                                            // remaining pairs still run.
                                            SimpleTrace.Warning("Shared Property not found: " + oldNames[i]);
                                        }
                                    }
                                }
                            }
                        }

                    }
                }
                else
                {
                    //candidate is not on new list so it will be removed from the old list
                    RemoveCandidates.Add(candidateOld);
                }
            }

            // Called once, after every direct rename of every channel is done.
            SharedPropertyCandidateUtils.SwapNames(spbag, swapCandidateCoolection);

            // Second pass over newList to find channels oldList lacks.
            IEnumerator enumNew = newList.GetSharedPropertyCandidateListEnumerator();
            while (enumNew.MoveNext())
            {
                ISharedPropertyCandidate candidateNew = (ISharedPropertyCandidate)enumNew.Current;
                // Besides truly new channels, this also catches those Trim's first loop took out
                // of oldList because their receiving type appeared or vanished, so they are
                // rebuilt by Trim.
                if (!oldList.Contains(candidateNew))
                {
                    NewCandidates.Add(candidateNew);
                }
            }
        }
    }
}
