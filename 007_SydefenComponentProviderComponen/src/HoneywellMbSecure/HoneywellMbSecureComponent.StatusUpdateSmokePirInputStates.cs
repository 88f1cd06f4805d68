/*
 * Reads the current states of the device's partitions, partition members, doors, peripherals,
 * inputs, PIRs and smoke detectors, and writes them into the component's shared properties.
 * DoStatusUpdate goes through the seven ID sets in that fixed order and collects each set into
 * batches of up to 30 IDs. Each batch is turned into one string by GetIdList and passed to the
 * UpdateStates method for that kind. The run stops early when StopRequested is set or when a batch
 * method returns false, and StatusUpdateInProgress stays raised for the whole run. The three
 * UpdateStates methods shown here query _mbSecure, find the channel and its owner for each
 * returned element, and map each state string to null, false or true on the matching shared
 * property.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Utils;
using Sydefen.Resources;
using Sydefen.Utils.HoneywellMbSecure;
using Sydefen.Definitions.HoneywellMbSecure;
using InputGetStateResponse = Sydefen.Utils.HoneywellMbSecure.InputGetStateResponse;
using PirGetStateResponse = Sydefen.Utils.HoneywellMbSecure.PirGetStateResponse;
using SmokeDetectorGetStateResponse = Sydefen.Utils.HoneywellMbSecure.SmokeDetectorGetStateResponse;

namespace Sydefen.ComponentProvider.Components.HoneywellMbSecure
{
    public partial class HoneywellMbSecureComponent : Component.Definitions.SydefenComponent
    {
        /// <summary>
        /// Führt das Update der Status für alle Komponenten aus.
        /// </summary>
        /// <param name="state"></param>
        private void DoStatusUpdate(object state)
        {
            //Prüfen, ob überhaupt eine Verbindung besteht:
            if (!_connected)
            {
                // Without a connection no request is sent. StatusUpdateInProgress is left alone
                // here because it has not been raised yet, and no duration is reported for this
                // call.
                this.PrintMessageToDebugSp("System not connected - don't perform status requests.", false, true);
                return;
            }

            // Raised for the whole run. Each return below lowers it again before leaving,
            // including the stop exits and the failure exits, so a reader of the flag sees those
            // runs as finished.
            StatusUpdateInProgress = true;

            // Environment.TickCount counts milliseconds, and the start value is kept to report how
            // long the run took. Runs that leave through one of the early returns never reach that
            // report, so only completed runs and runs ended by a caught exception are timed.
            int startTick = Environment.TickCount;
            int duration;

            try
            {

                #region Partition

                // One buffer is reused for all seven device kinds. It collects IDs until 30 are
                // held, and then that batch is sent and the buffer is emptied.
                List<string> tempIdList = new List<string>();

                foreach (string id in _partitionIds)
                {
                    tempIdList.Add(id);

                    // A full batch goes out as soon as the 30th ID is added. Example: 65 partition
                    // IDs give two sends of 30 inside the loop, and the remaining 5 are sent by
                    // the remainder block after the loop. With exactly 60 IDs the loop sends two
                    // batches and the remainder block sends nothing.
                    if (tempIdList.Count == 30)
                    {
                        // GetIdList turns the buffered IDs into the single string argument of the
                        // update method. A false result is treated as the device not answering, so
                        // the whole run ends here and no later kind is queried in this cycle.
                        if (!UpdateStates_Partitions(GetIdList(tempIdList)))
                        {
                            //Schwerer Fehler
                            this.StatusUpdateInProgress = false;

                            this.PrintMessageToDebugSp("Stop Status Requests as return code was 444 (no response from device).", true, false);

                            return;
                        }

                        // The buffer is emptied only after a successful send, so the next ID
                        // starts a new batch. A failed send never reaches this point because the
                        // method has already returned.
                        tempIdList.Clear();
                    }

                    //Abbruchabfrage
                    if (StopRequested)
                    {
                        // The stop flag is checked after every single ID, not only after each
                        // batch, so a stop takes effect within one ID. IDs that are buffered but
                        // not yet sent are dropped, and the duration is not reported.
                        this.StatusUpdateInProgress = false;
                        return;
                    }
                }

                //Rest abfragen:
                if (tempIdList.Count > 0)
                {
                    // Sends the last partial batch. If the ID count was an exact multiple of 30,
                    // the loop has already emptied the buffer and no extra request is made. An
                    // empty ID set also leads to no request at all.
                    if (!UpdateStates_Partitions(GetIdList(tempIdList)))
                    {
                        //Schwerer Fehler
                        this.StatusUpdateInProgress = false;

                        this.PrintMessageToDebugSp("Stop Status Requests as return code was 444 (no response from device).", true, false);

                        return;

                    }
                }
                #endregion

                //Abbruchabfrage
                if (StopRequested)
                {
                    // A stop is checked again between kinds. The last check inside the loop ran
                    // before the remainder send, so a stop raised during that send is honoured
                    // before the next kind starts.
                    this.StatusUpdateInProgress = false;
                    return;
                }

                #region PartitionMember

                // After the partition remainder is sent, the buffer still holds those IDs. Without
                // this Clear they would be sent again as the first entries of the first
                // partition-member batch.
                tempIdList.Clear();

                // Partition members follow the same batching, failure and stop rules as
                // partitions, using UpdateStates_PartitionMembers.
                foreach (string id in _partitionMemberIds)
                {
                    tempIdList.Add(id);

                    if (tempIdList.Count == 30)
                    {
                        if (!UpdateStates_PartitionMembers(GetIdList(tempIdList)))
                        {
                            //Schwerer Fehler
                            this.StatusUpdateInProgress = false;

                            this.PrintMessageToDebugSp("Stop Status Requests as return code was 444 (no response from device).", true, false);

                            return;
                        }

                        tempIdList.Clear();
                    }

                    //Abbruchabfrage
                    if (StopRequested)
                    {
                        this.StatusUpdateInProgress = false;
                        return;
                    }
                }

                //Rest abfragen:
                if (tempIdList.Count > 0)
                {
                    if (!UpdateStates_PartitionMembers(GetIdList(tempIdList)))
                    {
                        //Schwerer Fehler
                        this.StatusUpdateInProgress = false;

                        this.PrintMessageToDebugSp("Stop Status Requests as return code was 444 (no response from device).", true, false);

                        return;

                    }
                }
                #endregion

                //Abbruchabfrage
                if (StopRequested)
                {
                    this.StatusUpdateInProgress = false;
                    return;
                }


                #region Door

                //Doors: 
                tempIdList.Clear();

                // Doors are batched the same way. The Clear above first removes the leftover
                // partition-member IDs.
                foreach (string id in _doorIds)
                {
                    tempIdList.Add(id);

                    if (tempIdList.Count == 30)
                    {
                        // Each full batch of 30 door IDs goes to UpdateStates_Doors, and a false
                        // result ends the run before peripherals are queried.
                        if (!UpdateStates_Doors(GetIdList(tempIdList)))
                        {
                            //Schwerer Fehler
                            this.StatusUpdateInProgress = false;

                            this.PrintMessageToDebugSp("Stop Status Requests as return code was 444 (no response from device).", true, false);

                            return;
                        }

                        tempIdList.Clear();
                    }

                    //Abbruchabfrage
                    if (StopRequested)
                    {
                        this.StatusUpdateInProgress = false;
                        return;
                    }
                }

                //Rest abfragen:
                if (tempIdList.Count > 0)
                {
                    if (!UpdateStates_Doors(GetIdList(tempIdList)))
                    {
                        //Schwerer Fehler
                        this.StatusUpdateInProgress = false;

                        this.PrintMessageToDebugSp("Stop Status Requests as return code was 444 (no response from device).", true, false);

                        return;
                    }

                }

                #endregion

                //Abbruchabfrage
                if (StopRequested)
                {
                    this.StatusUpdateInProgress = false;
                    return;
                }

                #region Peripheral

                //Peripherals: 
                tempIdList.Clear();

                // Peripherals use the same pattern with UpdateStates_Peripheral.
                foreach (string id in _peripheralIds)
                {
                    tempIdList.Add(id);

                    if (tempIdList.Count == 30)
                    {
                        // As with every other kind, a false result here ends the run before
                        // inputs, PIRs and smoke detectors are queried.
                        if (!UpdateStates_Peripheral(GetIdList(tempIdList)))
                        {
                            //Schwerer Fehler
                            this.StatusUpdateInProgress = false;

                            this.PrintMessageToDebugSp("Stop Status Requests as return code was 444 (no response from device).", true, false);

                            return;
                        }

                        tempIdList.Clear();
                    }

                    //Abbruchabfrage
                    if (StopRequested)
                    {
                        this.StatusUpdateInProgress = false;
                        return;
                    }
                }

                //Rest abfragen:
                if (tempIdList.Count > 0)
                {
                    if (!UpdateStates_Peripheral(GetIdList(tempIdList)))
                    {
                        //Schwerer Fehler
                        this.StatusUpdateInProgress = false;

                        this.PrintMessageToDebugSp("Stop Status Requests as return code was 444 (no response from device).", true, false);

                        return;

                    }
                }
                #endregion

                //Abbruchabfrage
                if (StopRequested)
                {
                    this.StatusUpdateInProgress = false;
                    return;
                }

                #region Inputs

                //Inputs:
                tempIdList.Clear();

                // Inputs are sent through UpdateStates_Inputs below. That method returns false
                // only when its request fails with return code 444.
                foreach (string id in _inputIds)
                {
                    tempIdList.Add(id);

                    if (tempIdList.Count == 30)
                    {
                        // A 444 failure for inputs ends the run, so PIRs and smoke detectors keep
                        // their earlier values for this cycle.
                        if (!UpdateStates_Inputs(GetIdList(tempIdList)))
                        {
                            //Schwerer Fehler
                            this.StatusUpdateInProgress = false;

                            this.PrintMessageToDebugSp("Stop Status Requests as return code was 444 (no response from device).", true, false);

                            return;
                        }

                        tempIdList.Clear();
                    }

                    //Abbruchabfrage
                    if (StopRequested)
                    {
                        this.StatusUpdateInProgress = false;
                        return;
                    }
                }

                //Rest abfragen:
                if (tempIdList.Count > 0)
                {
                    if (!UpdateStates_Inputs(GetIdList(tempIdList)))
                    {
                        //Schwerer Fehler
                        this.StatusUpdateInProgress = false;

                        this.PrintMessageToDebugSp("Stop Status Requests as return code was 444 (no response from device).", true, false);

                        return;

                    }
                }
                #endregion

                //Abbruchabfrage
                if (StopRequested)
                {
                    this.StatusUpdateInProgress = false;
                    return;
                }

                #region PIR

                //PIRs:
                tempIdList.Clear();

                // PIRs are sent through UpdateStates_PIRs, with the same 30-ID batching and the
                // same per-ID stop checks.
                foreach (string id in _pirIds)
                {
                    tempIdList.Add(id);

                    if (tempIdList.Count == 30)
                    {
                        if (!UpdateStates_PIRs(GetIdList(tempIdList)))
                        {
                            //Schwerer Fehler
                            this.StatusUpdateInProgress = false;

                            this.PrintMessageToDebugSp("Stop Status Requests as return code was 444 (no response from device).", true, false);

                            return;
                        }

                        tempIdList.Clear();
                    }

                    //Abbruchabfrage
                    if (StopRequested)
                    {
                        this.StatusUpdateInProgress = false;
                        return;
                    }
                }

                //Rest abfragen:
                if (tempIdList.Count > 0)
                {
                    if (!UpdateStates_PIRs(GetIdList(tempIdList)))
                    {
                        //Schwerer Fehler
                        this.StatusUpdateInProgress = false;

                        this.PrintMessageToDebugSp("Stop Status Requests as return code was 444 (no response from device).", true, false);

                        return;

                    }
                }
                #endregion

                //Abbruchabfrage
                if (StopRequested)
                {
                    this.StatusUpdateInProgress = false;
                    return;
                }

                #region SmokeDetector

                //Smoke Detectors:
                tempIdList.Clear();

                // Smoke detectors are the last kind queried, through UpdateStates_SmokeDetectors.
                foreach (string id in _smokeDetectorIds)
                {
                    tempIdList.Add(id);

                    if (tempIdList.Count == 30)
                    {
                        // A false result for this last kind still returns early, so the duration
                        // report below is skipped.
                        if (!UpdateStates_SmokeDetectors(GetIdList(tempIdList)))
                        {
                            //Schwerer Fehler
                            this.StatusUpdateInProgress = false;

                            this.PrintMessageToDebugSp("Stop Status Requests as return code was 444 (no response from device).", true, false);

                            return;
                        }

                        tempIdList.Clear();
                    }

                    //Abbruchabfrage
                    if (StopRequested)
                    {
                        this.StatusUpdateInProgress = false;
                        return;
                    }
                }

                //Rest abfragen:
                if (tempIdList.Count > 0)
                {
                    if (!UpdateStates_SmokeDetectors(GetIdList(tempIdList)))
                    {
                        //Schwerer Fehler
                        this.StatusUpdateInProgress = false;

                        this.PrintMessageToDebugSp("Stop Status Requests as return code was 444 (no response from device).", true, false);

                        return;

                    }
                }
                #endregion

                //Abbruchabfrage
                if (StopRequested)
                {
                    // This final check only lowers the flag and returns. A stop that is requested
                    // during the last smoke-detector send therefore also skips the duration
                    // report.
                    this.StatusUpdateInProgress = false;
                    return;
                }

            }
            catch (Exception ex)
            {
                // An exception that escapes a batch method or the ID loops ends the whole run.
                // Unlike the return paths, it falls through to the duration report and the flag
                // reset below. ExceptionHelper.GetaAllMessages builds the text that is logged.
                this.PrintMessageToDebugSp("Exception during status update: " + ExceptionHelper.GetaAllMessages(ex), true, false);
            }

            // Elapsed milliseconds from two TickCount readings. In the default unchecked context
            // the int subtraction still gives the right span when TickCount wraps to a negative
            // value between the readings, as long as the run is shorter than about 24.9 days.
            duration = Environment.TickCount - startTick;

            // The duration output is optional. When the property is not configured, the measured
            // value is dropped.
            if (_spOutRequestAllStatesDuration != null)
                _spOutRequestAllStatesDuration.SendValue(duration);

            // Reached both after a complete run and after a caught exception.
            this.StatusUpdateInProgress = false;
        }

        
        /// <summary>
        /// Fragt die Status der Smoke Detectors ab.
        /// </summary>
        /// <param name="idList">Der Aufruf von GetIdList.</param>
        /// <returns>FALSE, wenn das Gerät nicht antwortet (Return Code 444).</returns>
        private bool UpdateStates_SmokeDetectors(string idList)
        {
            // A null or empty ID string sends no request and counts as success, so the caller
            // moves on to the next batch.
            if (!string.IsNullOrEmpty(idList))
            {
                SmokeDetectorGetStateResponse.SmokeDetector_GetStateResponse response;

                string uri;
                string responseContent;
                int returnCode;

                // C# requires the callee to assign every out argument, so uri, responseContent and
                // returnCode hold values in the error branch as well. Only the bool result decides
                // whether the response is processed or the error branch runs.
                if (this._mbSecure.SmokeDetector_GetState(idList, out response, out uri, out responseContent, out returnCode))
                {
                    // A successful call with no parsed response or no State list updates nothing
                    // and still returns true.
                    if (response != null && response.State != null)
                    {
                        // Each state element carries a device ID, and the channel for that ID is
                        // looked up first. That lookup is outside the try below, so an exception
                        // from it leaves this method and ends the whole run in DoStatusUpdate.
                        foreach (SmokeDetectorGetStateResponse.StateElement Element in response.State)
                        {
                            //Den Kanal bestimmen:
                            HoneywellMbSecureChannel channel = GetChannel(Element.Id);

                            // An element whose ID matches no channel is logged and skipped, and
                            // the rest of the response is still processed.
                            if (channel == null)
                            {
                                //Fehler!
                                PrintMessageToDebugSp("UpdateStates_SmokeDetectors() channel with id " + Element.Id.ToString() + "not found.", true);
                            }
                            else
                            {
                                // Errors while updating one channel are caught per element, so the
                                // rest of the response is still handled. The remaining properties
                                // of the failing element are not sent.
                                try
                                {
                                    // The channel's Owner is looked up as a channel too. That
                                    // result and the channel are passed to the name helper, which
                                    // builds each shared property name from both plus a suffix
                                    // key. No null check is made on it here.
                                    HoneywellMbSecureChannel partition = GetChannel(channel.Owner);

                                    string tempState;

                                    SharedProperty tempSP;

                                    #region ReleasesState

                                    // Every state block follows the same mapping. A property that
                                    // is not found is skipped. A missing sub-object or an empty
                                    // state string sends null. The neutral string sends false, and
                                    // any other string sends true. Example: ReleaseState.State
                                    // "normal" sends false, an empty string sends null, and any
                                    // other text sends true.
                                    tempSP = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromSmokeDetectorChannelName(channel, partition, "SpNameSuffix_ReleasesStateSingle"));
                                    if (tempSP != null)
                                    {
                                        // Null is sent rather than nothing, so a state missing
                                        // from this response overwrites the value the property
                                        // held before.
                                        if (Element.ReleaseState == null)
                                        {
                                            tempSP.SendValue(null);
                                        }
                                        else
                                        {
                                            // The same tempState variable is reused for each state
                                            // kind and is always reassigned before it is read.
                                            tempState = Element.ReleaseState.State;

                                            // An empty or null State string is treated like a
                                            // missing sub-object and sets the property to null.
                                            if (string.IsNullOrEmpty(tempState))
                                            {
                                                tempSP.SendValue(null);
                                            }
                                            else
                                            {
                                                //normal = false, other = true
                                                if (tempState == "normal")
                                                {
                                                    tempSP.SendValue(false);
                                                }
                                                else
                                                {
                                                    // Any non-empty value other than exactly "normal"
                                                    // counts as active, including values the code does
                                                    // not list. The comparison is case-sensitive.
                                                    tempSP.SendValue(true);
                                                }
                                            }
                                        }
                                    }

                                    #endregion

                                    #region OmitState

                                    // Omit uses "unOmit" as its neutral value instead of "normal".
                                    // The comparison is case-sensitive, so "unomit" would send
                                    // true.
                                    tempSP = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromSmokeDetectorChannelName(channel, partition, "SpNameSuffix_OmitState"));
                                    if (tempSP != null)
                                    {
                                        if (Element.OmitState == null)
                                        {
                                            tempSP.SendValue(null);
                                        }
                                        else
                                        {
                                            tempState = Element.OmitState.State;

                                            if (string.IsNullOrEmpty(tempState))
                                            {
                                                tempSP.SendValue(null);
                                            }
                                            else
                                            {
                                                //unOmit = false, other = true
                                                if (tempState == "unOmit")
                                                {
                                                    tempSP.SendValue(false);
                                                }
                                                else
                                                {
                                                    tempSP.SendValue(true);
                                                }
                                            }
                                        }
                                    }

                                    #endregion

                                    #region BypassState

                                    // Bypass maps the same way as release: only "normal" sends
                                    // false.
                                    tempSP = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromSmokeDetectorChannelName(channel, partition, "SpNameSuffix_BypassState"));
                                    if (tempSP != null)
                                    {
                                        if (Element.BypassState == null)
                                        {
                                            tempSP.SendValue(null);
                                        }
                                        else
                                        {
                                            tempState = Element.BypassState.State;

                                            if (string.IsNullOrEmpty(tempState))
                                            {
                                                tempSP.SendValue(null);
                                            } else
                                            {
                                                //normal = false, other = true
                                                if (tempState == "normal")
                                                {
                                                    tempSP.SendValue(false);
                                                }
                                                else
                                                {
                                                    tempSP.SendValue(true);
                                                }
                                            }
                                        }
                                    }

                                    #endregion

                                    #region TroubleState

                                    // For smoke detectors, the single trouble property is fed from
                                    // ActiveTroubles.State, with "normal" as the neutral value.
                                    tempSP = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromSmokeDetectorChannelName(channel, partition, "SpNameSuffix_TroubleStateSingle"));
                                    if (tempSP != null)
                                    {
                                        if (Element.ActiveTroubles == null)
                                        {
                                            tempSP.SendValue(null);
                                        }
                                        else
                                        {
                                            tempState = Element.ActiveTroubles.State;

                                            if (string.IsNullOrEmpty(tempState))
                                            {
                                                tempSP.SendValue(null);
                                            }
                                            else
                                            {
                                                //normal = false, other = true
                                                if (tempState == "normal")
                                                {
                                                    tempSP.SendValue(false);
                                                }
                                                else
                                                {
                                                    tempSP.SendValue(true);
                                                }
                                            }
                                        }
                                    }

                                    #endregion

                                    #region TestState

                                    // Test state uses "off" as its neutral value, so any other
                                    // non-empty test state sends true.
                                    tempSP = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromSmokeDetectorChannelName(channel, partition, "SpNameSuffix_TestState"));
                                    if (tempSP != null)
                                    {
                                        if (Element.TestState == null)
                                        {
                                            tempSP.SendValue(null);
                                        }
                                        else
                                        {
                                            tempState = Element.TestState.State;

                                            if (string.IsNullOrEmpty(tempState))
                                            {
                                                tempSP.SendValue(null);
                                            }
                                            else
                                            {
                                                //off = false, other = true
                                                if (tempState == "off")
                                                {
                                                    tempSP.SendValue(false);
                                                }
                                                else
                                                {
                                                    tempSP.SendValue(true);
                                                }
                                            }
                                        }
                                    }
                                    #endregion

                                }
                                catch (Exception ex)
                                {
                                    // The raw response text is logged with the channel name so the
                                    // whole reply can be inspected. Processing then moves on to
                                    // the next element.
                                    PrintMessageToDebugSp("Exception request states of PIR " + channel.Name + ": " + responseContent, false, false);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // A failed request is logged with its return code, raw response and URI.
                    PrintMessageToDebugSp(string.Format("Error request smoke detector states: ReturnCode = {0} -> {1}: uri = {2}", returnCode, responseContent, uri), false);

                    // Only 444, which the caller's log text describes as no response from the
                    // device, makes this method return false and end the run. Any other failure
                    // code is logged, and the run continues with the next batch.
                    if (returnCode == 444)
                    {
                        return false;
                    }
                }

            }

            // Reached for empty input, for processed responses and for failures with codes other
            // than 444.
            return true;
        }

        /// <summary>
        /// Fragt die Status der PIRs ab.
        /// </summary>
        /// <param name="idList">Der Aufruf von GetIdList.</param>
        /// <returns>FALSE, wenn das Gerät nicht antwortet (Return Code 444).</returns>
        private bool UpdateStates_PIRs(string idList)
        {
            // Uses the same request and mapping flow as the smoke-detector method, with
            // Pir_GetState and PIR property names. An empty ID string makes no request and returns
            // true.
            if (!string.IsNullOrEmpty(idList))
            {
                PirGetStateResponse.Pir_GetStateResponse response;

                string uri;
                string responseContent;
                int returnCode;

                // On success the response is walked element by element. On failure, the error
                // branch below decides whether the run must stop.
                if (this._mbSecure.Pir_GetState(idList, out response, out uri, out responseContent, out returnCode))
                {
                    if (response != null && response.State != null)
                    {
                        foreach (PirGetStateResponse.StateElement Element in response.State)
                        {
                            //Den Kanal bestimmen:
                            HoneywellMbSecureChannel channel = GetChannel(Element.Id);

                            // A PIR ID with no matching channel is logged and skipped, and the
                            // other elements are still updated.
                            if (channel == null)
                            {
                                //Fehler!
                                PrintMessageToDebugSp("UpdateStates_PIRs() channel with id " + Element.Id.ToString() + "not found.", true);
                            }
                            else
                            {
                                try
                                {
                                    // The owner channel is looked up and passed, together with the
                                    // PIR channel, to GetSpNameFromPirChannelName for every
                                    // property name.
                                    HoneywellMbSecureChannel partition = GetChannel(channel.Owner);

                                    string tempState;

                                    SharedProperty tempSP;

                                    #region ReleasesState

                                    // Release, omit, bypass and tamper map a missing sub-object or
                                    // an empty string to null, their neutral value to false and
                                    // anything else to true.
                                    tempSP = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromPirChannelName(channel, partition, "SpNameSuffix_ReleasesStateSingle"));
                                    if (tempSP != null)
                                    {
                                        if (Element.ReleaseState == null)
                                        {
                                            tempSP.SendValue(null);
                                        }
                                        else
                                        {
                                            tempState = Element.ReleaseState.State;

                                            if (string.IsNullOrEmpty(tempState))
                                            {
                                                tempSP.SendValue(null);
                                            }
                                            else
                                            {
                                                //normal = false, other = true
                                                if (tempState == "normal")
                                                {
                                                    tempSP.SendValue(false);
                                                }
                                                else
                                                {
                                                    tempSP.SendValue(true);
                                                }
                                            }
                                        }
                                    }

                                    #endregion

                                    #region OmitState

                                    // "unOmit" is the neutral omit value here as well.
                                    tempSP = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromPirChannelName(channel, partition, "SpNameSuffix_OmitState"));
                                    if (tempSP != null)
                                    {
                                        if (Element.OmitState == null)
                                        {
                                            tempSP.SendValue(null);
                                        }
                                        else
                                        {
                                            tempState = Element.OmitState.State;

                                            if (string.IsNullOrEmpty(tempState))
                                            {
                                                tempSP.SendValue(null);
                                            }
                                            else
                                            {
                                                //unOmit = false, other = true
                                                if (tempState == "unOmit")
                                                {
                                                    tempSP.SendValue(false);
                                                }
                                                else
                                                {
                                                    tempSP.SendValue(true);
                                                }
                                            }
                                        }
                                    }

                                    #endregion

                                    #region BypassState

                                    tempSP = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromPirChannelName(channel, partition, "SpNameSuffix_BypassState"));
                                    if (tempSP != null)
                                    {
                                        if (Element.BypassState == null)
                                        {
                                            tempSP.SendValue(null);
                                        }
                                        else
                                        {
                                            tempState = Element.BypassState.State;

                                            if (string.IsNullOrEmpty(tempState))
                                            {
                                                tempSP.SendValue(null);
                                            }
                                            else
                                            {
                                                //normal = false, other = true
                                                if (tempState == "normal")
                                                {
                                                    tempSP.SendValue(false);
                                                }
                                                else
                                                {
                                                    tempSP.SendValue(true);
                                                }
                                            }
                                        }
                                    }

                                    #endregion

                                    #region TamperState

                                    // PIRs also report a tamper state, which the smoke-detector
                                    // method does not read. Here "normal" sends false.
                                    tempSP = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromPirChannelName(channel, partition, "SpNameSuffix_TamperState"));
                                    if (tempSP != null)
                                    {
                                        if (Element.TamperState == null)
                                        {
                                            tempSP.SendValue(null);
                                        }
                                        else
                                        {
                                            tempState = Element.TamperState.State;

                                            if (string.IsNullOrEmpty(tempState))
                                            {
                                                tempSP.SendValue(null);
                                            }
                                            else
                                            {
                                                //normal = false, other = true
                                                if (tempState == "normal")
                                                {
                                                    tempSP.SendValue(false);
                                                }
                                                else
                                                {
                                                    tempSP.SendValue(true);
                                                }
                                            }
                                        }
                                    }
                                    #endregion

                                    #region TroubleState

                                    // Unlike the smoke-detector method, the PIR trouble state is
                                    // compared with the string "false", not "normal". So "false"
                                    // sends false, and any other non-empty text, including
                                    // "normal", sends true.
                                    tempSP = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromPirChannelName(channel, partition, "SpNameSuffix_TroubleStateSingle"));
                                    if (tempSP != null)
                                    {
                                        if (Element.ActiveTroubles == null)
                                        {
                                            tempSP.SendValue(null);
                                        }
                                        else
                                        {
                                            tempState = Element.ActiveTroubles.State;

                                            if (string.IsNullOrEmpty(tempState))
                                            {
                                                tempSP.SendValue(null);
                                            }
                                            else
                                            {
                                                //false = false, other = true
                                                if (tempState == "false")
                                                {
                                                    tempSP.SendValue(false);
                                                }
                                                else
                                                {
                                                    tempSP.SendValue(true);
                                                }
                                            }
                                        }
                                    }
                                    #endregion

                                }
                                catch (Exception ex)
                                {
                                    // Per-element failures are logged with the channel name and
                                    // the raw reply, and then the loop continues with the next
                                    // element.
                                    PrintMessageToDebugSp("Exception request states of PIR " + channel.Name + ": " + responseContent, false, false);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Request errors are logged the same way as for smoke detectors.
                    PrintMessageToDebugSp(string.Format("Error request pir states: ReturnCode = {0} -> {1}: uri = {2}", returnCode, responseContent, uri), false);

                    // Only return code 444 stops the caller. A false result from the call alone
                    // does not.
                    if (returnCode == 444)
                    {
                        return false;
                    }
                }

            }

            // True tells DoStatusUpdate to go on with the next batch or kind.
            return true;
        }

        /// <summary>
        /// Fragt die Status der Inputs ab.
        /// </summary>
        /// <param name="idList">Der Aufruf von GetIdList.</param>
        /// <returns>FALSE, wenn das Gerät nicht antwortet (Return Code 444).</returns>
        private bool UpdateStates_Inputs(string idList)
        {
            // Input states are fetched and mapped like PIR states, using Input_GetState and input
            // property names. In addition, two trouble flags are passed through unchanged.
            if (!string.IsNullOrEmpty(idList))
            {
                InputGetStateResponse.Input_GetStateResponse response;

                string uri;
                string responseContent;
                int returnCode;

                // Return code, URI and raw content come back from the call so that failures can be
                // logged and classified below.
                if (this._mbSecure.Input_GetState(idList, out response, out uri, out responseContent, out returnCode))
                {
                    if (response != null && response.State != null)
                    {
                        foreach (InputGetStateResponse.StateElement Element in response.State)
                        {
                            //Den Kanal bestimmen:
                            HoneywellMbSecureChannel channel = GetChannel(Element.Id);

                            // An input ID without a channel is logged and skipped, and the rest of
                            // the batch is not affected.
                            if (channel == null)
                            {
                                //Fehler!
                                PrintMessageToDebugSp("UpdateStates_Inputs() channel with id " + Element.Id.ToString() + "not found.", true);
                            }
                            else
                            {
                                try
                                {
                                    // The owner channel and the input channel together give each
                                    // property name through GetSpNameFromInputChannelName.
                                    HoneywellMbSecureChannel partition = GetChannel(channel.Owner);

                                    string tempState;

                                    SharedProperty tempSP;

                                    #region TroubleState

                                    // Inputs take their single trouble value from TroubleState,
                                    // not from ActiveTroubles as the other two kinds do. Here
                                    // "normal" sends false.
                                    tempSP = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromInputChannelName(channel, partition, "SpNameSuffix_TroubleStateSingle"));
                                    if (tempSP != null)
                                    {
                                        if (Element.TroubleState == null)
                                        {
                                            tempSP.SendValue(null);
                                        }
                                        else
                                        {
                                            tempState = Element.TroubleState.State;

                                            if (string.IsNullOrEmpty(tempState))
                                            {
                                                tempSP.SendValue(null);
                                            }
                                            else
                                            {
                                                //normal = false, other = true
                                                if (tempState == "normal")
                                                {
                                                    tempSP.SendValue(false);
                                                }
                                                else
                                                {
                                                    tempSP.SendValue(true);
                                                }
                                            }
                                        }
                                    }

                                    #endregion

                                    #region ReleaseState

                                    // Release state follows the usual mapping: missing or empty
                                    // sends null, "normal" sends false, and anything else sends
                                    // true.
                                    tempSP = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromInputChannelName(channel, partition, "SpNameSuffix_ReleasesStateSingle"));
                                    if (tempSP != null)
                                    {
                                        if (Element.ReleaseState == null)
                                        {
                                            tempSP.SendValue(null);
                                        }
                                        else
                                        {
                                            tempState = Element.ReleaseState.State;

                                            if (string.IsNullOrEmpty(tempState))
                                            {
                                                tempSP.SendValue(null);
                                            }
                                            else
                                            {
                                                //normal = false, other = true
                                                if (tempState == "normal")
                                                {
                                                    tempSP.SendValue(false);
                                                }
                                                else
                                                {
                                                    tempSP.SendValue(true);
                                                }
                                            }
                                        }
                                    }

                                    #endregion

                                    #region OmittState

                                    // Omit state: "unOmit" sends false, and any other non-empty
                                    // value sends true.
                                    tempSP = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromInputChannelName(channel, partition, "SpNameSuffix_OmitState"));
                                    if (tempSP != null)
                                    {
                                        if (Element.OmitState == null)
                                        {
                                            tempSP.SendValue(null);
                                        }
                                        else
                                        {
                                            tempState = Element.OmitState.State;

                                            if (string.IsNullOrEmpty(tempState))
                                            {
                                                tempSP.SendValue(null);
                                            }
                                            else
                                            {
                                                //unOmit = false, other = true
                                                if (tempState == "unOmit")
                                                {
                                                    tempSP.SendValue(false);
                                                }
                                                else
                                                {
                                                    tempSP.SendValue(true);
                                                }
                                            }
                                        }
                                    }

                                    #endregion

                                    #region BypassState

                                    // Bypass: "normal" sends false, any other non-empty value
                                    // sends true, and a missing or empty value sends null.
                                    tempSP = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromInputChannelName(channel, partition, "SpNameSuffix_BypassState"));
                                    if (tempSP != null)
                                    {
                                        if (Element.BypassState == null)
                                        {
                                            tempSP.SendValue(null);
                                        }
                                        else
                                        {
                                            tempState = Element.BypassState.State;

                                            if (string.IsNullOrEmpty(tempState))
                                            {
                                                tempSP.SendValue(null);
                                            }
                                            else
                                            {
                                                //normal = false, other = true
                                                if (tempState == "normal")
                                                {
                                                    tempSP.SendValue(false);
                                                }
                                                else
                                                {
                                                    tempSP.SendValue(true);
                                                }
                                            }
                                        }
                                    }
                                    #endregion

                                    #region TamperState

                                    // Tamper follows the same mapping as bypass.
                                    tempSP = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromInputChannelName(channel, partition, "SpNameSuffix_TamperState"));
                                    if (tempSP != null)
                                    {
                                        if (Element.TamperState == null)
                                        {
                                            tempSP.SendValue(null);
                                        }
                                        else
                                        {
                                            tempState = Element.TamperState.State;

                                            if (string.IsNullOrEmpty(tempState))
                                            {
                                                tempSP.SendValue(null);
                                            }
                                            else
                                            {
                                                //normal = false, other = true
                                                if (tempState == "normal")
                                                {
                                                    tempSP.SendValue(false);
                                                }
                                                else
                                                {
                                                    tempSP.SendValue(true);
                                                }
                                            }
                                        }
                                    }

                                    #endregion

                                    #region ActiveTroubles (Bools)

                                    // The circuit-break and short-circuit properties are written
                                    // only when ActiveTroubles is present. When it is missing,
                                    // they keep their last value instead of receiving null as the
                                    // state properties above do.
                                    if (Element.ActiveTroubles != null)
                                    {
                                        // The circuit-break flag goes to the property named with
                                        // the TroubleCircuitBreak suffix key.
                                        tempSP = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromInputChannelName(channel, partition, "SpNameSuffix_TroubleCircuitBreak"));
                                        if (tempSP != null)
                                        {
                                            // The value is sent as the response object holds it,
                                            // with no string mapping.
                                            tempSP.SendValue(Element.ActiveTroubles.CircuitBreak);
                                        }

                                        // The short-circuit flag goes to the property named with
                                        // the TroubleShortCirquit suffix key, used as it is
                                        // spelled.
                                        tempSP = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromInputChannelName(channel, partition, "SpNameSuffix_TroubleShortCirquit"));
                                        if (tempSP != null)
                                        {
                                            tempSP.SendValue(Element.ActiveTroubles.ShortCircuit);
                                        }
                                    }
                                    #endregion

                                }
                                catch (Exception ex)
                                {
                                    // Any exception in the block above, including one from the two
                                    // flag sends, skips only the rest of this element.
                                    PrintMessageToDebugSp("Exception request states of input " + channel.Name + ": " + responseContent, false, false);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Failed input requests are logged with their return code, raw content and
                    // URI.
                    PrintMessageToDebugSp(string.Format("Error request input states: ReturnCode = {0} -> {1}: uri = {2}", returnCode, responseContent, uri), false);

                    if (returnCode == 444)
                    {
                        // Return code 444 is the only case that reports failure to DoStatusUpdate,
                        // which then ends the run.
                        return false;
                    }
                }

            }

            // All other outcomes let the caller continue.
            return true;
        }
    }
}
