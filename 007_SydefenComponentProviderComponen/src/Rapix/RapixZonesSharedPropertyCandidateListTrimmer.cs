/*
 * Keeps a bag of shared properties in step with a list of Rapix zone and scene channels, by
 * comparing a freshly built candidate list against the list the bag was last built from. Trim
 * works in three phases. It deletes the points of channels that have disappeared, both from the
 * network and from the bag. It then calls CompareListsAndUpdateEqualSharedProperties to copy new
 * values into kept channels and rename their points. Last, it creates points for channels that are
 * new. Along the way oldList is edited in place, with removals, CopyFrom updates and additions, so
 * it ends up describing the channels whose points the bag now holds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.Rapix;
using Sydefen.Definitions.SharedPropertyCandidate;


namespace Sydefen.ComponentProvider.Components.Rapix
{
    /// <summary>
    /// Stateless helper: every member is static, and all state lives in the bag, the two candidate
    /// lists and the communication facade passed in by the caller.
    /// </summary>
    public class RapixZonesSharedPropertyCandidateListTrimmer
    {
        /// <summary>
        /// Each handler is attached to one matching zone or scene point when that point is created,
        /// so the caller supplies one delegate per writable point type. newList is only read, and
        /// oldList is changed to match it. Every candidate in either list must be a RapixChannel:
        /// the casts in the two loops sit outside any try block, so any other type throws
        /// InvalidCastException out of Trim.
        /// </summary>
        public static void Trim(GetComponentIDDelegate delcompid,
                ISharedPropertyBag spbag,
                SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate onOffReceiveHandler,
                SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate levelReceiveHandler,
                SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate upOnReceiveHandler,
                SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate downOffReceiveHandler,
                SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate fadeTimeReceiveHandler,
                SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate levelDirectReceiveHandler,
                SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate targetLevelDirectReceiveHandler,
                SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate setReceiveHandler,
                SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate offReceiveHandler,
                SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate nudgeReceiveHandler,
                SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate offsetReceiveHandler,
                SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate storeReceiveHandler,
                SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate SPHandler_ZoneColorCt,
                SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate SPHandler_ZoneColorXy_X,
                SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate SPHandler_ZoneColorXy_Y,
                SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate SPHandler_ZoneColorRgbwaf_R,
                SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate SPHandler_ZoneColorRgbwaf_G,
                SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate SPHandler_ZoneColorRgbwaf_B,
                SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate SPHandler_ZoneColorRgbwaf_W,
                SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate SPHandler_ZoneColorRgbwaf_A,
                SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate SPHandler_ZoneColorRgbwaf_F,
                SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate SPHandler_ZoneColorRgbw,
                ISharedPropertyCandidateList newList,
                ISharedPropertyCandidateList oldList,
                IComponentCommunicationFacade cfac)
        {

            // Left empty here and filled by CompareListsAndUpdateEqualSharedProperties with
            // newList entries that oldList does not contain. The third loop then creates their
            // points.
            List<ISharedPropertyCandidate> NewCandidates = new List<ISharedPropertyCandidate>();
            // Starts with the channels GetRemovedCandidates reports. The compare step appends old
            // channels it cannot find in newList, but only after the removal loop below has
            // finished.
            List<ISharedPropertyCandidate> RemoveCandidates = new List<ISharedPropertyCandidate>();

            // Channels gone from the new list lose their points first, before a kept channel can take over their names.
            RemoveCandidates.AddRange(SharedPropertyCandidateUtils.GetRemovedCandidates(newList, oldList));

            // For each removed channel, every zone suffix and every scene suffix is tried,
            // whatever the channel's type. RemoveSp builds the point name with the builder that
            // matches the channel type, and it only logs a name it cannot find, so one missing
            // point never stops the rest.
            foreach (ISharedPropertyCandidate candid in RemoveCandidates)
            {

                // Throws InvalidCastException, uncaught, if a removed candidate is not a
                // RapixChannel.
                RapixChannel ITCandidate = (RapixChannel)candid;

                // These are the 27 zone point suffixes, the same set the creation branch below
                // adds and the rename lists build.
                RemoveSp(candid, spbag, cfac, "SpNameSuffixZoneOnOff");
                RemoveSp(candid, spbag, cfac, "SpNameSuffixZoneLevel");
                RemoveSp(candid, spbag, cfac, "SpNameSuffixZoneUpOn");
                RemoveSp(candid, spbag, cfac, "SpNameSuffixZoneDownOff");
                RemoveSp(candid, spbag, cfac, "SpNameSuffixZoneEvents");
                RemoveSp(candid, spbag, cfac, "SpNameSuffixZoneFadeTime");
                RemoveSp(candid, spbag, cfac, "SpNameSuffixZoneLevelDirect");
                RemoveSp(candid, spbag, cfac, "SpNameSuffixZoneTargetLevelDirect");
                RemoveSp(candid, spbag, cfac, "SpNameSuffixZoneError");
                RemoveSp(candid, spbag, cfac, "SpNameSuffixZoneError_DaliLineFailure");
                RemoveSp(candid, spbag, cfac, "SpNameSuffixZoneError_DeviceFailure");
                RemoveSp(candid, spbag, cfac, "SpNameSuffixZoneError_DeviceMissing");
                RemoveSp(candid, spbag, cfac, "SpNameSuffixZoneError_EMFailure");
                RemoveSp(candid, spbag, cfac, "SpNameSuffixZoneError_LampFailure");
                RemoveSp(candid, spbag, cfac, "SpNameSuffixZoneError_LevelUnknown");
                RemoveSp(candid, spbag, cfac, "SpNameSuffixZoneError_OK");
                RemoveSp(candid, spbag, cfac, "SpNameSuffixZoneError_ZoneControlerFailure");
                RemoveSp(candid, spbag, cfac, "SpNameSuffixZoneColorCt");
                RemoveSp(candid, spbag, cfac, "SpNameSuffixZoneColorXy_X");
                RemoveSp(candid, spbag, cfac, "SpNameSuffixZoneColorXy_Y");
                RemoveSp(candid, spbag, cfac, "SpNameSuffixZoneColorRGBWAF_R");
                RemoveSp(candid, spbag, cfac, "SpNameSuffixZoneColorRGBWAF_G");
                RemoveSp(candid, spbag, cfac, "SpNameSuffixZoneColorRGBWAF_B");
                RemoveSp(candid, spbag, cfac, "SpNameSuffixZoneColorRGBWAF_W");
                RemoveSp(candid, spbag, cfac, "SpNameSuffixZoneColorRGBWAF_A");
                RemoveSp(candid, spbag, cfac, "SpNameSuffixZoneColorRGBWAF_F");
                RemoveSp(candid, spbag, cfac, "SpNameSuffixZoneColorRGBW");

                // These are the scene point suffixes, the same set that is created for a scene
                // channel.
                RemoveSp(candid, spbag, cfac, "SpNameSuffixSceneEvents");
                RemoveSp(candid, spbag, cfac, "SpNameSuffixSceneSet");
                RemoveSp(candid, spbag, cfac, "SpNameSuffixSceneOff");
                RemoveSp(candid, spbag, cfac, "SpNameSuffixSceneNudge");
                RemoveSp(candid, spbag, cfac, "SpNameSuffixSceneOffset");
                RemoveSp(candid, spbag, cfac, "SpNameSuffixSceneStore");
                RemoveSp(candid, spbag, cfac, "SpNameSuffixSceneOffset");

                // The channel is dropped from oldList only after its points are gone. The compare
                // step then enumerates only channels that still have a counterpart candidate.
                oldList.RemoveCandidate(candid);
            }

            // Runs after the removals, so renamed points cannot collide with the points of removed channels.
            CompareListsAndUpdateEqualSharedProperties(newList, oldList, NewCandidates, RemoveCandidates, spbag);

            // Only channels that oldList did not contain when compared reach this loop, so
            // existing channels never get their points added a second time.
            foreach (ISharedPropertyCandidate candid in NewCandidates)
            {
                // This cast is also outside the try, so a non-RapixChannel entry aborts Trim
                // instead of being logged.
                RapixChannel ITCandidate = (RapixChannel)candid;

                // One try covers all the additions for a channel. If any AddSharedProperty throws,
                // the points added before it stay in the bag, and the channel is not added to
                // oldList.
                try
                {

                    // A zone channel gets 27 points, named by combining the channel with each zone
                    // suffix through GetSpNameFromZoneChannelName.
                    if (ITCandidate.RapixType == ChannelType.Zone)
                    {
                        // On/off point. It takes a bool or a DataPointBooleanValue, and incoming
                        // values go to onOffReceiveHandler.
                        spbag.AddSharedProperty(delcompid,
                                                ITCandidate.GetSpNameFromZoneChannelName("SpNameSuffixZoneOnOff"),
                                                typeof (DataPointBooleanValue),
                                                new Type[] {typeof (bool), typeof (DataPointBooleanValue)},
                                                onOffReceiveHandler, null, false, false);

                        spbag.AddSharedProperty(delcompid,
                                                ITCandidate.GetSpNameFromZoneChannelName("SpNameSuffixZoneLevel"),
                                                typeof (DataPoint8BitUnsignedValue),
                                                new Type[] {typeof (byte), typeof (DataPoint8BitUnsignedValue)},
                                                levelReceiveHandler, null, false, false);

                        // UpOn, DownOff and FadeTime pass null as the third argument. They still
                        // list accepted byte types and a handler, unlike the level points, which
                        // give DataPoint8BitUnsignedValue in that position.
                        spbag.AddSharedProperty(delcompid,
                                                ITCandidate.GetSpNameFromZoneChannelName("SpNameSuffixZoneUpOn"),
                                                null,
                                                new Type[] {typeof (byte), typeof (DataPoint8BitUnsignedValue)},
                                                upOnReceiveHandler,
                                                null, false, false);

                        spbag.AddSharedProperty(delcompid,
                                                ITCandidate.GetSpNameFromZoneChannelName("SpNameSuffixZoneDownOff"),
                                                null,
                                                new Type[] {typeof (byte), typeof (DataPoint8BitUnsignedValue)},
                                                downOffReceiveHandler, null, false, false);

                        // Events point: a string type with no accepted input types and no handler,
                        // so nothing is wired to receive values on it.
                        spbag.AddSharedProperty(delcompid,
                                                ITCandidate.GetSpNameFromZoneChannelName("SpNameSuffixZoneEvents"),
                                                typeof (string),
                                                null,
                                                null, null, false, false);

                        spbag.AddSharedProperty(delcompid,
                                                ITCandidate.GetSpNameFromZoneChannelName("SpNameSuffixZoneFadeTime"),
                                                null,
                                                new Type[] {typeof (byte), typeof (DataPoint8BitUnsignedValue)},
                                                fadeTimeReceiveHandler,
                                                null, false, false);

                        spbag.AddSharedProperty(delcompid,
                                                ITCandidate.GetSpNameFromZoneChannelName("SpNameSuffixZoneLevelDirect"),
                                                typeof (DataPoint8BitUnsignedValue),
                                                new Type[] {typeof (byte), typeof (DataPoint8BitUnsignedValue)},
                                                levelDirectReceiveHandler, null, false, false);

                        spbag.AddSharedProperty(delcompid,
                                                ITCandidate.GetSpNameFromZoneChannelName("SpNameSuffixZoneTargetLevelDirect"),
                                                typeof (DataPoint8BitUnsignedValue),
                                                new Type[] {typeof (byte), typeof (DataPoint8BitUnsignedValue)},
                                                targetLevelDirectReceiveHandler, null, false, false);

                        // Overall error point, typed as a 4-octet unsigned value with no handler.
                        // The eight bool points after it are registered the same way, without
                        // handlers.
                        spbag.AddSharedProperty(delcompid,
                                                ITCandidate.GetSpNameFromZoneChannelName("SpNameSuffixZoneError"),
                                                typeof (DataPoint4OctetUnsignedValue),
                                                null, null, null, false, false);

                        // Each error flag is its own bool point with no handler. The suffix after
                        // "Error_" tells the flags apart.
                        spbag.AddSharedProperty(delcompid,
                                                ITCandidate.GetSpNameFromZoneChannelName("SpNameSuffixZoneError_DaliLineFailure"),
                                                typeof (bool),
                                                null, null, null, false, false);
                        spbag.AddSharedProperty(delcompid,
                                                ITCandidate.GetSpNameFromZoneChannelName("SpNameSuffixZoneError_DeviceFailure"),
                                                typeof (bool),
                                                null, null, null, false, false);
                        spbag.AddSharedProperty(delcompid,
                                                ITCandidate.GetSpNameFromZoneChannelName("SpNameSuffixZoneError_DeviceMissing"),
                                                typeof (bool),
                                                null, null, null, false, false);
                        spbag.AddSharedProperty(delcompid,
                                                ITCandidate.GetSpNameFromZoneChannelName("SpNameSuffixZoneError_EMFailure"),
                                                typeof (bool),
                                                null, null, null, false, false);
                        spbag.AddSharedProperty(delcompid,
                                                ITCandidate.GetSpNameFromZoneChannelName("SpNameSuffixZoneError_LampFailure"),
                                                typeof (bool),
                                                null, null, null, false, false);
                        spbag.AddSharedProperty(delcompid,
                                                ITCandidate.GetSpNameFromZoneChannelName("SpNameSuffixZoneError_LevelUnknown"),
                                                typeof (bool),
                                                null, null, null, false, false);
                        spbag.AddSharedProperty(delcompid,
                                                ITCandidate.GetSpNameFromZoneChannelName("SpNameSuffixZoneError_OK"),
                                                typeof(bool),
                                                null, null, null, false, false);
                        spbag.AddSharedProperty(delcompid,
                                                ITCandidate.GetSpNameFromZoneChannelName("SpNameSuffixZoneError_ZoneControlerFailure"),
                                                typeof (bool),
                                                null, null, null, false, false);

                        // Colour temperature and the two xy coordinates are 2-octet unsigned
                        // points. They accept a UInt16 or a DataPoint2OctetUnsignedValue, and each
                        // has its own handler.
                        spbag.AddSharedProperty(delcompid,
                                                ITCandidate.GetSpNameFromZoneChannelName("SpNameSuffixZoneColorCt"),
                                                typeof (DataPoint2OctetUnsignedValue),
                                                new Type[] {typeof (UInt16), typeof (DataPoint2OctetUnsignedValue)},
                                                SPHandler_ZoneColorCt, null, false, false);

                        spbag.AddSharedProperty(delcompid,
                                                ITCandidate.GetSpNameFromZoneChannelName("SpNameSuffixZoneColorXy_X"),
                                                typeof (DataPoint2OctetUnsignedValue),
                                                new Type[] {typeof (UInt16), typeof (DataPoint2OctetUnsignedValue)},
                                                SPHandler_ZoneColorXy_X, null, false, false);

                        spbag.AddSharedProperty(delcompid,
                                                ITCandidate.GetSpNameFromZoneChannelName("SpNameSuffixZoneColorXy_Y"),
                                                typeof (DataPoint2OctetUnsignedValue),
                                                new Type[] {typeof (UInt16), typeof (DataPoint2OctetUnsignedValue)},
                                                SPHandler_ZoneColorXy_Y, null, false, false);

                        // Each RGBWAF component, R, G, B, W, A and F, is a separate 8-bit point
                        // with its own handler, passed in the same order as the suffixes.
                        spbag.AddSharedProperty(delcompid,
                                                ITCandidate.GetSpNameFromZoneChannelName("SpNameSuffixZoneColorRGBWAF_R"),
                                                typeof (DataPoint8BitUnsignedValue),
                                                new Type[] {typeof (byte), typeof (DataPoint8BitUnsignedValue)},
                                                SPHandler_ZoneColorRgbwaf_R, null, false, false);

                        spbag.AddSharedProperty(delcompid,
                                                ITCandidate.GetSpNameFromZoneChannelName("SpNameSuffixZoneColorRGBWAF_G"),
                                                typeof (DataPoint8BitUnsignedValue),
                                                new Type[] {typeof (byte), typeof (DataPoint8BitUnsignedValue)},
                                                SPHandler_ZoneColorRgbwaf_G, null, false, false);

                        spbag.AddSharedProperty(delcompid,
                                                ITCandidate.GetSpNameFromZoneChannelName("SpNameSuffixZoneColorRGBWAF_B"),
                                                typeof (DataPoint8BitUnsignedValue),
                                                new Type[] {typeof (byte), typeof (DataPoint8BitUnsignedValue)},
                                                SPHandler_ZoneColorRgbwaf_B, null, false, false);

                        spbag.AddSharedProperty(delcompid,
                                                ITCandidate.GetSpNameFromZoneChannelName("SpNameSuffixZoneColorRGBWAF_W"),
                                                typeof (DataPoint8BitUnsignedValue),
                                                new Type[] {typeof (byte), typeof (DataPoint8BitUnsignedValue)},
                                                SPHandler_ZoneColorRgbwaf_W, null, false, false);

                        spbag.AddSharedProperty(delcompid,
                                                ITCandidate.GetSpNameFromZoneChannelName("SpNameSuffixZoneColorRGBWAF_A"),
                                                typeof (DataPoint8BitUnsignedValue),
                                                new Type[] {typeof (byte), typeof (DataPoint8BitUnsignedValue)},
                                                SPHandler_ZoneColorRgbwaf_A, null, false, false);

                        spbag.AddSharedProperty(delcompid,
                                                ITCandidate.GetSpNameFromZoneChannelName("SpNameSuffixZoneColorRGBWAF_F"),
                                                typeof (DataPoint8BitUnsignedValue),
                                                new Type[] {typeof (byte), typeof (DataPoint8BitUnsignedValue)},
                                                SPHandler_ZoneColorRgbwaf_F, null, false, false);

                        // The combined RGBW point accepts only a DataPointByteArrayValue, with no
                        // plain CLR type listed, unlike every other writable zone point.
                        spbag.AddSharedProperty(delcompid,
                                                ITCandidate.GetSpNameFromZoneChannelName("SpNameSuffixZoneColorRGBW"),
                                                typeof (DataPointByteArrayValue),
                                                new Type[] {typeof (DataPointByteArrayValue)},
                                                SPHandler_ZoneColorRgbw, null, false, false);
                    }
                    else if (ITCandidate.RapixType == ChannelType.Scene)
                    {
                        // A scene channel gets 6 points, named through
                        // GetSpNameFromSceneChannelName. As with zones, the events point has a
                        // string type and no handler.
                        spbag.AddSharedProperty(delcompid,
                                                ITCandidate.GetSpNameFromSceneChannelName("SpNameSuffixSceneEvents"),
                                                typeof (string),
                                                null,
                                                null, null, false, false);

                        // Set and Off are boolean points, each with its own handler.
                        spbag.AddSharedProperty(delcompid,
                                                ITCandidate.GetSpNameFromSceneChannelName("SpNameSuffixSceneSet"),
                                                typeof (DataPointBooleanValue),
                                                new Type[] {typeof (bool), typeof (DataPointBooleanValue)},
                                                setReceiveHandler, null, false, false);

                        spbag.AddSharedProperty(delcompid,
                                                ITCandidate.GetSpNameFromSceneChannelName("SpNameSuffixSceneOff"),
                                                typeof (DataPointBooleanValue),
                                                new Type[] {typeof (bool), typeof (DataPointBooleanValue)},
                                                offReceiveHandler, null, false, false);

                        // Nudge passes null as the third argument and accepts only a
                        // DataPoint2OctetSignedValue. Offset has the same accepted type, but also
                        // names it as its type.
                        spbag.AddSharedProperty(delcompid,
                                                ITCandidate.GetSpNameFromSceneChannelName("SpNameSuffixSceneNudge"),
                                                null,
                                                new Type[] {typeof (DataPoint2OctetSignedValue)},
                                                nudgeReceiveHandler, null, false, false);

                        spbag.AddSharedProperty(delcompid,
                                                ITCandidate.GetSpNameFromSceneChannelName("SpNameSuffixSceneOffset"),
                                                typeof (DataPoint2OctetSignedValue),
                                                new Type[] {typeof (DataPoint2OctetSignedValue)},
                                                offsetReceiveHandler, null, false, false);

                        // Store accepts any object, so every incoming value reaches
                        // storeReceiveHandler whatever its type.
                        spbag.AddSharedProperty(delcompid,
                                                ITCandidate.GetSpNameFromSceneChannelName("SpNameSuffixSceneStore"),
                                                null,
                                                new Type[] {typeof (object)},
                                                storeReceiveHandler, null, false, false);
                    }

                    // This runs for every channel whose additions did not throw, including a
                    // channel that is neither Zone nor Scene, for which nothing was added. From
                    // then on oldList counts the channel as present, so a later Trim will not
                    // create its points again.
                    oldList.AddCandidate(candid);
                }
                catch (Exception e)
                {
                    // The error is logged with the channel's RapixName and RapixNumber, and the
                    // loop goes on to the next new channel.
                    SimpleTrace.Error("Rapix Channel SP Trimmer - error adding channel " + ITCandidate.RapixName + "/" + ITCandidate.RapixNumber + ": " + e.Message);
                }
            }
        }

        /// <summary>
        /// Removes one point of one channel. The name is built from the channel type and spSuffix,
        /// the point is deleted from the network through the facade, and then it is removed from
        /// the bag. Every outcome is handled inside, so callers can run one suffix after another
        /// without guarding each call.
        /// </summary>
        private static void RemoveSp(ISharedPropertyCandidate candidate, ISharedPropertyBag spbag, IComponentCommunicationFacade cfac,
                                     string spSuffix)
        {
            RapixChannel ITCandidate = (RapixChannel)candidate;

            // spname is set only for Zone or Scene channels. For any other type the lookup below
            // uses this initial value.
            string spname = "";
            if (ITCandidate.RapixType == ChannelType.Zone)
            {
                spname = ((RapixChannel) candidate).GetSpNameFromZoneChannelName(spSuffix);
            }
            else if (ITCandidate.RapixType == ChannelType.Scene)
            {
                spname = ((RapixChannel)candidate).GetSpNameFromSceneChannelName(spSuffix);
            }

            try
            {
                // The lookup is by internal name, which is the name the creation code registered
                // through the same GetSpName builders.
                SharedProperty sp = spbag.GetSharedPropertyByInternalName(spname);
                if (null != sp)
                {
                    // The network deletion comes first. If it throws, RemoveSharedProperty is
                    // skipped and the catch below only logs, so the point stays in the bag.
                    cfac.DeleteSPFromNet(sp);
                    spbag.RemoveSharedProperty(sp);
                }
                else
                {
                    // An absent point is logged as an error, not thrown. This is the expected
                    // result for any suffix that a channel of this type never had.
                    SimpleTrace.Error("Rapix Channel Trimmer - Remove Error for channel " + candidate.GetName() +
                    ". SP not found: " + spname);
                }
            }
            catch (Exception e)
            {
                // The channel name, the point name and the exception message are logged. The
                // exception does not reach Trim.
                SimpleTrace.Error("Rapix Channel Trimmer - Remove Exception for channel " + candidate.GetName() +
                    ". SP = " + spname + " :" + e.Message);
            }
        }

        /// <summary>
        /// Walks oldList to find channels that still exist in newList. For each such channel it
        /// copies the new values into the old candidate and renames the channel's points when its
        /// name changed. Old channels not found are appended to RemoveCandidates. It then collects
        /// into NewCandidates every newList entry that oldList lacks. Trim reads only NewCandidates
        /// afterwards.
        /// </summary>
        private static void CompareListsAndUpdateEqualSharedProperties(
            ISharedPropertyCandidateList newList,
            ISharedPropertyCandidateList oldList,
            List<ISharedPropertyCandidate> NewCandidates,
            List<ISharedPropertyCandidate> RemoveCandidates,
            ISharedPropertyBag spbag)
        {
            // Holds renames that would clash with a name already in the bag, as SwapCandidate
            // objects keyed by the point's current name. SwapNames applies them after every
            // channel has been handled.
            Hashtable elemsToRename = new Hashtable();

            // Each old candidate is handled in its own try, so an exception in one channel is
            // logged and the walk goes on to the next.
            IEnumerator e_old = oldList.GetSharedPropertyCandidateListEnumerator();
            while (e_old.MoveNext()) //durchlaufe die alte Kandidatenliste
            {
                try
                {
                    ISharedPropertyCandidate candidateOld = (ISharedPropertyCandidate)e_old.Current;
                    // The match cannot rest on the name alone, because the branch below handles a
                    // match whose name differs. GetCandidate decides what counts as the same
                    // channel.
                    ISharedPropertyCandidate candidateNew = newList.GetCandidate(candidateOld); // kommt er noch in der neuen Kandidatenliste vor?
                    if (null != candidateNew)
                    {
                        // Both names are read before CopyFrom overwrites candidateOld, so oldname
                        // still holds the name the existing points were built from.
                        String oldname = candidateOld.GetName();
                        String newname = candidateNew.GetName();

                        RapixChannel ITCandidate_Old = (RapixChannel)candidateOld;
                        RapixChannel ITCandidate_New = (RapixChannel)candidateNew;

                        // Objekte klonen, weil wir sie noch benötigen
                        RapixChannel alt_Name_container = (RapixChannel)ITCandidate_Old.Clone();
                        // The clones keep the old and the new channel data apart. After CopyFrom,
                        // candidateOld holds the new values, so old point names can be derived
                        // only from the clone made before the copy.
                        RapixChannel alt_New = (RapixChannel)ITCandidate_New.Clone();

                        // Werte aus neuer Liste in alter Liste übernehmen
                        candidateOld.CopyFrom(candidateNew);

                        // Point names are derived from the channel name, so a name change moves
                        // every point to a new name. When the names are equal, the points keep
                        // their names and only CopyFrom applies.
                        if (oldname != newname) // wenn die Name nicht gleich sind, müssen die SP-Namen auch geändert werden
                        {
                            // alle SPs aus SPBag holen
                            StringList listeAltSpNamen = new StringList();
                            // This list and the new-name list below must add the same suffixes in
                            // the same order. The rename loop pairs them by index.
                            if (ITCandidate_Old.RapixType == ChannelType.Zone)
                            {
                                listeAltSpNamen.Add(alt_Name_container.GetSpNameFromZoneChannelName("SpNameSuffixZoneOnOff"));
                                listeAltSpNamen.Add(alt_Name_container.GetSpNameFromZoneChannelName("SpNameSuffixZoneLevel"));
                                listeAltSpNamen.Add(alt_Name_container.GetSpNameFromZoneChannelName("SpNameSuffixZoneUpOn"));
                                listeAltSpNamen.Add(alt_Name_container.GetSpNameFromZoneChannelName("SpNameSuffixZoneDownOff"));
                                listeAltSpNamen.Add(alt_Name_container.GetSpNameFromZoneChannelName("SpNameSuffixZoneEvents"));
                                listeAltSpNamen.Add(alt_Name_container.GetSpNameFromZoneChannelName("SpNameSuffixZoneFadeTime"));
                                listeAltSpNamen.Add(alt_Name_container.GetSpNameFromZoneChannelName("SpNameSuffixZoneLevelDirect"));
                                listeAltSpNamen.Add(alt_Name_container.GetSpNameFromZoneChannelName("SpNameSuffixZoneTargetLevelDirect"));
                                listeAltSpNamen.Add(alt_Name_container.GetSpNameFromZoneChannelName("SpNameSuffixZoneError"));
                                listeAltSpNamen.Add(alt_Name_container.GetSpNameFromZoneChannelName("SpNameSuffixZoneError_DaliLineFailure"));
                                listeAltSpNamen.Add(alt_Name_container.GetSpNameFromZoneChannelName("SpNameSuffixZoneError_DeviceFailure"));
                                listeAltSpNamen.Add(alt_Name_container.GetSpNameFromZoneChannelName("SpNameSuffixZoneError_DeviceMissing"));
                                listeAltSpNamen.Add(alt_Name_container.GetSpNameFromZoneChannelName("SpNameSuffixZoneError_EMFailure"));
                                listeAltSpNamen.Add(alt_Name_container.GetSpNameFromZoneChannelName("SpNameSuffixZoneError_LampFailure"));
                                listeAltSpNamen.Add(alt_Name_container.GetSpNameFromZoneChannelName("SpNameSuffixZoneError_LevelUnknown"));
                                listeAltSpNamen.Add(alt_Name_container.GetSpNameFromZoneChannelName("SpNameSuffixZoneError_OK"));
                                listeAltSpNamen.Add(alt_Name_container.GetSpNameFromZoneChannelName("SpNameSuffixZoneError_ZoneControlerFailure"));
                                listeAltSpNamen.Add(alt_Name_container.GetSpNameFromZoneChannelName("SpNameSuffixZoneColorCt"));
                                listeAltSpNamen.Add(alt_Name_container.GetSpNameFromZoneChannelName("SpNameSuffixZoneColorXy_X"));
                                listeAltSpNamen.Add(alt_Name_container.GetSpNameFromZoneChannelName("SpNameSuffixZoneColorXy_Y"));
                                listeAltSpNamen.Add(alt_Name_container.GetSpNameFromZoneChannelName("SpNameSuffixZoneColorRGBWAF_R"));
                                listeAltSpNamen.Add(alt_Name_container.GetSpNameFromZoneChannelName("SpNameSuffixZoneColorRGBWAF_G"));
                                listeAltSpNamen.Add(alt_Name_container.GetSpNameFromZoneChannelName("SpNameSuffixZoneColorRGBWAF_B"));
                                listeAltSpNamen.Add(alt_Name_container.GetSpNameFromZoneChannelName("SpNameSuffixZoneColorRGBWAF_W"));
                                listeAltSpNamen.Add(alt_Name_container.GetSpNameFromZoneChannelName("SpNameSuffixZoneColorRGBWAF_A"));
                                listeAltSpNamen.Add(alt_Name_container.GetSpNameFromZoneChannelName("SpNameSuffixZoneColorRGBWAF_F"));
                                listeAltSpNamen.Add(alt_Name_container.GetSpNameFromZoneChannelName("SpNameSuffixZoneColorRGBW"));
                            }
                            else if (ITCandidate_Old.RapixType == ChannelType.Scene)
                            {
                                // The scene branch lists the same six suffixes, in the same order,
                                // as the new-name scene branch.
                                listeAltSpNamen.Add(alt_Name_container.GetSpNameFromSceneChannelName("SpNameSuffixSceneEvents"));
                                listeAltSpNamen.Add(alt_Name_container.GetSpNameFromSceneChannelName("SpNameSuffixSceneSet"));
                                listeAltSpNamen.Add(alt_Name_container.GetSpNameFromSceneChannelName("SpNameSuffixSceneOff"));
                                listeAltSpNamen.Add(alt_Name_container.GetSpNameFromSceneChannelName("SpNameSuffixSceneNudge"));
                                listeAltSpNamen.Add(alt_Name_container.GetSpNameFromSceneChannelName("SpNameSuffixSceneOffset"));
                                listeAltSpNamen.Add(alt_Name_container.GetSpNameFromSceneChannelName("SpNameSuffixSceneStore"));
                            }

                            // alle SPs aus neuer Kandidatenliste holen
                            StringList listeNeuSpNamen = new StringList();
                            // Both lists branch on ITCandidate_Old's type, so they have the same
                            // length and the indexes line up. For a type other than Zone or Scene
                            // both lists stay empty and nothing is renamed.
                            if (ITCandidate_Old.RapixType == ChannelType.Zone)
                            {
                                listeNeuSpNamen.Add(alt_New.GetSpNameFromZoneChannelName("SpNameSuffixZoneOnOff"));
                                listeNeuSpNamen.Add(alt_New.GetSpNameFromZoneChannelName("SpNameSuffixZoneLevel"));
                                listeNeuSpNamen.Add(alt_New.GetSpNameFromZoneChannelName("SpNameSuffixZoneUpOn"));
                                listeNeuSpNamen.Add(alt_New.GetSpNameFromZoneChannelName("SpNameSuffixZoneDownOff"));
                                listeNeuSpNamen.Add(alt_New.GetSpNameFromZoneChannelName("SpNameSuffixZoneEvents"));
                                listeNeuSpNamen.Add(alt_New.GetSpNameFromZoneChannelName("SpNameSuffixZoneFadeTime"));
                                listeNeuSpNamen.Add(alt_New.GetSpNameFromZoneChannelName("SpNameSuffixZoneLevelDirect"));
                                listeNeuSpNamen.Add(alt_New.GetSpNameFromZoneChannelName("SpNameSuffixZoneTargetLevelDirect"));
                                listeNeuSpNamen.Add(alt_New.GetSpNameFromZoneChannelName("SpNameSuffixZoneError"));
                                listeNeuSpNamen.Add(alt_New.GetSpNameFromZoneChannelName("SpNameSuffixZoneError_DaliLineFailure"));
                                listeNeuSpNamen.Add(alt_New.GetSpNameFromZoneChannelName("SpNameSuffixZoneError_DeviceFailure"));
                                listeNeuSpNamen.Add(alt_New.GetSpNameFromZoneChannelName("SpNameSuffixZoneError_DeviceMissing"));
                                listeNeuSpNamen.Add(alt_New.GetSpNameFromZoneChannelName("SpNameSuffixZoneError_EMFailure"));
                                listeNeuSpNamen.Add(alt_New.GetSpNameFromZoneChannelName("SpNameSuffixZoneError_LampFailure"));
                                listeNeuSpNamen.Add(alt_New.GetSpNameFromZoneChannelName("SpNameSuffixZoneError_LevelUnknown"));
                                listeNeuSpNamen.Add(alt_New.GetSpNameFromZoneChannelName("SpNameSuffixZoneError_OK"));
                                listeNeuSpNamen.Add(alt_New.GetSpNameFromZoneChannelName("SpNameSuffixZoneError_ZoneControlerFailure"));
                                listeNeuSpNamen.Add(alt_New.GetSpNameFromZoneChannelName("SpNameSuffixZoneColorCt"));
                                listeNeuSpNamen.Add(alt_New.GetSpNameFromZoneChannelName("SpNameSuffixZoneColorXy_X"));
                                listeNeuSpNamen.Add(alt_New.GetSpNameFromZoneChannelName("SpNameSuffixZoneColorXy_Y"));
                                listeNeuSpNamen.Add(alt_New.GetSpNameFromZoneChannelName("SpNameSuffixZoneColorRGBWAF_R"));
                                listeNeuSpNamen.Add(alt_New.GetSpNameFromZoneChannelName("SpNameSuffixZoneColorRGBWAF_G"));
                                listeNeuSpNamen.Add(alt_New.GetSpNameFromZoneChannelName("SpNameSuffixZoneColorRGBWAF_B"));
                                listeNeuSpNamen.Add(alt_New.GetSpNameFromZoneChannelName("SpNameSuffixZoneColorRGBWAF_W"));
                                listeNeuSpNamen.Add(alt_New.GetSpNameFromZoneChannelName("SpNameSuffixZoneColorRGBWAF_A"));
                                listeNeuSpNamen.Add(alt_New.GetSpNameFromZoneChannelName("SpNameSuffixZoneColorRGBWAF_F"));
                                listeNeuSpNamen.Add(alt_New.GetSpNameFromZoneChannelName("SpNameSuffixZoneColorRGBW"));
                            }
                            else if (ITCandidate_Old.RapixType == ChannelType.Scene)
                            {
                                listeNeuSpNamen.Add(alt_New.GetSpNameFromSceneChannelName("SpNameSuffixSceneEvents"));
                                listeNeuSpNamen.Add(alt_New.GetSpNameFromSceneChannelName("SpNameSuffixSceneSet"));
                                listeNeuSpNamen.Add(alt_New.GetSpNameFromSceneChannelName("SpNameSuffixSceneOff"));
                                listeNeuSpNamen.Add(alt_New.GetSpNameFromSceneChannelName("SpNameSuffixSceneNudge"));
                                listeNeuSpNamen.Add(alt_New.GetSpNameFromSceneChannelName("SpNameSuffixSceneOffset"));
                                listeNeuSpNamen.Add(alt_New.GetSpNameFromSceneChannelName("SpNameSuffixSceneStore"));
                            }

                            // Position i holds the same suffix in both lists. For example, index 0
                            // pairs the old and new OnOff names of a zone.
                            for (int i = 0; i < listeAltSpNamen.Count; i++)
                            {
                                // Pairs with equal names are skipped, so only points whose derived
                                // name actually changes are touched.
                                if (listeAltSpNamen[i] != listeNeuSpNamen[i])
                                {
                                    SharedProperty sp;
                                    // The point is looked up under its old name. Earlier direct
                                    // renames in this walk may already have moved other points,
                                    // which is why the existence check below is made at this
                                    // moment.
                                    sp = spbag.GetSharedPropertyByInternalName(listeAltSpNamen[i]);

                                    if (null != sp)
                                    {
                                        // A direct rename is made only when the target name is
                                        // free. Otherwise two points would share one name in the
                                        // bag.
                                        if (spbag.ExistSharedProperty(listeNeuSpNamen[i]))
                                        {
                                            // Falls neuer Name schon existertt einen temporären Namen benutzen und spätern tauschen

                                            SwapCandidate tsc = SwapCandidate.Create(sp.SPID, sp.Name, listeNeuSpNamen[i]);

                                            // The indexer replaces any earlier entry with the same
                                            // current name, so each point has at most one pending
                                            // swap.
                                            elemsToRename[sp.Name] = tsc;
                                        }
                                        else
                                        {
                                            // The target name is free, so the point is renamed at
                                            // once, keeping its SPID.
                                            spbag.ChangeSharedPropertyName(sp.SPID, sp.Name, listeNeuSpNamen[i]);
                                        }
                                    }
                                    else
                                    {
                                        // Only a warning is logged. The remaining suffixes of this
                                        // channel are still processed.
                                        SimpleTrace.Warning("Shared Property not found: " + listeAltSpNamen[i]);
                                    }
                                }

                            }
                        }
                    }
                    else
                    {
                        // The old channel has no counterpart in newList. It is added to
                        // RemoveCandidates, which Trim has already finished iterating.
                        RemoveCandidates.Add(candidateOld);
                    }
                }
                catch (Exception e)
                {
                    // CopyFrom or some renames may already have been applied to this channel
                    // before the exception. Only the message is logged.
                    SimpleTrace.Error("Rapix Channel SP Trimmer - error updating channel: " + e.Message);
                }
            }

            // Deferred renames resolve names that point at each other. For example, if channels A
            // and B exchange names, A's OnOff point finds B's name taken, and B's finds A's name
            // still taken, so both are queued here and swapped together.
            SharedPropertyCandidateUtils.SwapNames(spbag, elemsToRename);

            // oldList was updated above, so any newList entry it still lacks is a channel that
            // needs points created.
            IEnumerator e_new = newList.GetSharedPropertyCandidateListEnumerator();
            while (e_new.MoveNext())  // durchalufe die Einträge der neuen CandidatenListe
            {
                ISharedPropertyCandidate candidateNew = (ISharedPropertyCandidate)e_new.Current;
                // The check uses oldList's own Contains, after the removals and the CopyFrom
                // updates above.
                if (!oldList.Contains(candidateNew))
                {
                    // Trim creates this channel's points and then adds the channel to oldList.
                    NewCandidates.Add(candidateNew);
                }
            }
        }
    }
}
