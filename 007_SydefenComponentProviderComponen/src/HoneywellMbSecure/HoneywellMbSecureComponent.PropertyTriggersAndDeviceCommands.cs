/*
 * Stores driver settings when their component properties change, and turns changes on command
 * shared properties into calls on the _mbSecure client. The trigger methods store user, password,
 * cyclic-request and driver-switch values. TriggerChannelsChanged hands a new channel list,
 * together with every SpHandler_ delegate, to a trimmer that adjusts the shared properties, and
 * then calls FillChannelMap. Each SpHandler_ follows the same path: it returns at once while
 * DriverActivated is false, and it resolves the channel from an id in angle brackets inside the
 * property name through _idsToNames. It then picks the command state from the name's suffix, sends
 * it with the channel's ObjectID, and writes the outcome through PrintMessageToDebugSp.
 */
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.HoneywellMbSecure;
using Sydefen.Utils;
using Sydefen.Utils.HoneywellMbSecure;
using System;
using System.Windows.Forms;

// ReSharper disable CheckNamespace 

namespace Sydefen.ComponentProvider.Components.HoneywellMbSecure
{
    public partial class HoneywellMbSecureComponent : SydefenComponent
    {
        #region Properties
        /// <summary> user event handler. sets the user to the honeywell mb secure solution server.</summary>
        /// <param name="Value">value of the property from type string</param>
        /// <param name="ErrorMessage">error message while setting the value</param>
        private bool TriggerUser(object Value, ref string ErrorMessage)
        {
            // ret stays false unless the assignment finishes, so the caller gets false only when
            // an exception is caught.
            bool ret = false;
            try
            {
                // Convert.ToString turns a null value into an empty string, so a null user is
                // stored as empty rather than refused.
                _Property_User = Convert.ToString(Value);
                ret = true;
            }
            catch (Exception e)
            {
                // The full exception text, including the stack, goes to the trace, while only the
                // short message goes back to the caller through ErrorMessage.
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }
            return ret;
        }

        /// <summary> password event handler. sets the password to the honeywell mb secure solution server.</summary>
        /// <param name="Value">value of the property from type string</param>
        /// <param name="ErrorMessage">error message while setting the value</param>
        private bool TriggerPassword(object Value, ref string ErrorMessage)
        {
            bool ret = false;
            try
            {
                // As with the user, a null value becomes an empty password and is not rejected.
                _Property_Password = Convert.ToString(Value);
                ret = true;
            }
            catch (Exception e)
            {
                // Failures are traced in full and only the short message is handed back, so the
                // caller can show it without the stack trace.
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }
            return ret;
        }

        /// <summary> Cyclic state request flag event handler.</summary>
        /// <param name="Value">value of the property from type bool</param>
        /// <param name="ErrorMessage">error message while setting the value</param>
        private bool Trigger_CyclicStateRequests(object Value, ref string ErrorMessage)
        {
            var ret = false;
            try
            {
                // Convert.ToBoolean accepts a bool, the strings "true" or "false" in any case, or
                // a number, where any nonzero value is true; null gives false. Any other string
                // throws FormatException, which leaves both fields unchanged and makes the trigger
                // return false.
                _Property_CyclicStateRequests = Convert.ToBoolean(Value);
                // The component-level flag is set from the stored property value, so the two hold
                // the same value after a successful call.
                CyclicStateRequests = _Property_CyclicStateRequests;
                ret = true;
            }
            catch (Exception e)
            {
                var Message = e.ToString();
                SimpleTrace.Error(Message);
                ErrorMessage = e.Message;
            }
            return ret;
        }

        /// <summary> driver power switch internal event handler.</summary>
        /// <param name="Value">value of the property from type bool</param>
        /// <param name="ErrorMessage">error message while setting the value</param>
        private bool TriggerDriverOnOff(object Value, ref string ErrorMessage)
        {
            var ret = false;
            try
            {
                _Property_DriverOnOff = Convert.ToBoolean(Value);
                // DriverActivated is the gate that every SpHandler_ method below checks first, so
                // setting false here makes all command handlers return without contacting the
                // server.
                DriverActivated = _Property_DriverOnOff;
                ret = true;
            }
            catch (Exception e)
            {
                var Message = e.ToString();
                // The full exception text is traced, while ErrorMessage gets only e.Message for
                // the caller.
                SimpleTrace.Error(Message);
                ErrorMessage = e.Message;
            }
            return ret;
        }

        /// <summary> Set the channel event handler. add or remove/modify the shared properties</summary>
        /// <param name="Value">value of the property from type HoneywellMbSecureChannelList</param>
        /// <param name="ErrorMessage">error message while setting the value</param>
        private bool TriggerChannelsChanged(object Value, ref string ErrorMessage)
        {
            var ret = false;
            try
            {
                // This is a direct cast, so a value of any other type throws InvalidCastException.
                // That exception is caught below, so neither the shared properties nor the channel
                // map are touched and the trigger returns false.
                var newList = (HoneywellMbSecureChannelList)Value;

                // The trigger's return value comes only from this step, which reports a trimming
                // failure as false rather than as an exception.
                ret = SetDynamicSharedProperties(newList);

                // This runs even when SetDynamicSharedProperties returned false, because that
                // method catches its own exceptions. Only an exception thrown here or in the cast
                // skips it.
                FillChannelMap();
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }

            return ret;
        }
        /// <summary> Set the channel event handler. add or remove/modify the shared properties</summary>
        /// <param name="newList">value of the property from type HoneywellMbSecureChannelList</param>
        private bool SetDynamicSharedProperties(HoneywellMbSecureChannelList newList)
        {
            // ret starts true and is changed only in the catch block, so false means the trimmer
            // threw.
            var ret = true;
            try
            {
                // The trimmer receives the component id accessor, the current shared properties,
                // one delegate for each command kind handled in this class, the new list, the
                // current _Property_Channels value and the communication facade singleton. Any new
                // command handler has to be added to this argument list to be handed over.
                HoneywellMbSecureChannelSharedPropertyCandidateListTrimmer.Trim(GetID, SharedProperties, SpHandler_PartitionArmMode, SpHandler_PartitionClearAlarm,
                    SpHandler_PartitionClearReleases, SpHandler_PartitionClearTroubles, SpHandler_PartitionSetOmitState, SpHandler_PartitionSetBypassState,
                    SpHandler_PartitionSetAlarmSilence, SpHandler_PartitionSetWalkTest, SpHandler_PartitionMemberBypassState, SpHandler_PartitionMemberOmitState,
                    SpHandler_AccessPointRangeTest, SpHandler_DoorSetBlockState, SpHandler_DoorSetLatchState, SpHandler_PeripheralStartStopLedTest, SpHandler_PeripheralStartStopWalkTest, 
                    SpHandler_InputClearReleases, SpHandler_InputSetReleaseState, SpHandler_OutputSetReleaseState, SpHandler_SmokeDetectorClearReleases, SpHandler_MacroEnableDisable, SpHandler_MacroStartStop,
                    newList, _Property_Channels, ComponentCommunicationFacade.Singleton);
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                // Any exception from trimming is traced and turned into false. Changes the trimmer
                // made before throwing are not rolled back here.
                ret = false;
            }

            return ret;
        }

        /// <summary> takes the id from the s/p name and returns the channel</summary>
        private HoneywellMbSecureChannel GetChannel(string spName, string preceedingText)
        {
            // Channel stays null when the extracted id is not a key of _idsToNames, and callers
            // treat null as "no channel".
            HoneywellMbSecureChannel Channel = null;

            // LastIndexOf is used for both texts, so when the name contains the folder text more
            // than once, the last occurrence counts. The folder text must come before the suffix
            // text for the slice below to fit.
            var indexOfFolderPeripheral = spName.LastIndexOf(preceedingText);
            var indexOfSpSuffix = spName.LastIndexOf("SpNameSuffix");

            // The slice starts one character after the folder text, which skips a single
            // separator. For example, with "SpNameFolderDoors/<42>/SpNameSuffix_X" the folder text
            // sits at 0 with length 17, so the start is 0 + 17 + 1 = 18, where '<' is.
            var ridOfBeginning = indexOfFolderPeripheral + preceedingText.Length + 1;
            // This is a length, not an end index; the extra minus one drops the separator before
            // the suffix. In the example, the suffix starts at 23, so the length is 23 - 18 - 1 =
            // 4 and the slice is "<42>".
            var ridOfEnding = indexOfSpSuffix - ridOfBeginning - 1;
            var identifier = spName.Substring(ridOfBeginning, ridOfEnding);
            // Only the presence of '<' and '>' is checked, not their place. The stripping below
            // assumes they are the first and last characters of the slice.
            if (!identifier.Contains("<") || !identifier.Contains(">"))
            {
                PrintMessageToDebugSp("Can not determine channel id from SP " + spName);
                return null;
            }
            // The first and last characters are removed, so "<42>" becomes the key "42".
            var id = identifier.Substring(1, identifier.Length - 2);
            // ContainsKey guards the indexer so that an unknown id returns null instead of
            // throwing KeyNotFoundException.
            if (_idsToNames.ContainsKey(id))
            {
                Channel = _idsToNames[id];
            }
            return Channel;
        }

        /// <summary> Event Handler for starting and stopping a smoke detector led test.</summary>
        /// <param name="value">new value of the property. bool</param>
        /// <param name="timestamp">new timestamp of the property</param>
        /// <param name="sharedProperty">the changed property</param>
        private void SpHandler_PeripheralStartStopLedTest(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // Commands are dropped silently while the driver switch property is off.
            if (DriverActivated == false) return;

            // The channel id is read from the part of the name that follows the peripheral folder
            // text.
            HoneywellMbSecureChannel Channel = GetChannel(sharedProperty.Name, "SpNameFolderPeripheral");
            if (Channel == null)
            {
                PrintMessageToDebugSp("Can not determine channel from SP " + sharedProperty.Name);
                return;
            }

            var runOrStopState = false;
            // Start or stop is taken from the end of the property name. EndsWith matches the whole
            // suffix, so the two branches cannot both apply.
            if (sharedProperty.Name.EndsWith("SpNameSuffix_PeripheralStartLedTest"))
            { runOrStopState = true; }
            else if (sharedProperty.Name.EndsWith("SpNameSuffix_PeripheralStopLedTest"))
            { runOrStopState = false; }
            else
            {
                // A name that ends with neither suffix is logged and no command is sent.
                PrintMessageToDebugSp($"Can not determine LED test state to set from SP {sharedProperty.Name}");
                return;
            }

            var result = false;
            try
            {
                // The server call gets the channel's ObjectID. Its out values (method name, error
                // message and code) are used only to build the failure log.
                if (_mbSecure.Peripheral_SetLedTest(Channel.ObjectID, runOrStopState, out string methodName, out string errorMessage, out int errorCode))
                {
                    PrintMessageToDebugSp($"start/stop LED test command sucessfully sent.", false, true, false);
                }
                else
                {
                    // The failure log includes the method name and error code reported by the
                    // client, so a rejected command can be traced to the exact server method.
                    PrintMessageToDebugSp($"start/stop LED test command {methodName} failed ({errorCode}): " + errorMessage);
                }
            }
            catch (Exception ex)
            {
                // Exceptions from the server call are caught and logged with all nested messages
                // combined, so a failing command does not escape this handler.
                PrintMessageToDebugSp("Execption in the SpHandler_PeripheralStartStopLEDTest: " + ExceptionHelper.GetaAllMessages(ex));
            }
        }

        /// <summary> Event Handler for starting and stopping a smoke detector walk test.</summary>
        /// <param name="value">new value of the property. bool</param>
        /// <param name="timestamp">new timestamp of the property</param>
        /// <param name="sharedProperty">the changed property</param>
        private void SpHandler_PeripheralStartStopWalkTest(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // Same gate as the LED test: nothing is sent while DriverActivated is false.
            if (DriverActivated == false) return;

            // Walk-test properties are resolved under the same peripheral folder text as the LED
            // test.
            HoneywellMbSecureChannel Channel = GetChannel(sharedProperty.Name, "SpNameFolderPeripheral");
            if (Channel == null)
            {
                PrintMessageToDebugSp("Can not determine channel from SP " + sharedProperty.Name);
                return;
            }

            var runOrStopState = false;
            // The walk-test suffixes differ from the LED-test suffixes, so a name from the other
            // handler falls to the else branch and is only logged.
            if (sharedProperty.Name.EndsWith("SpNameSuffix_PeripheralStartWalkTest"))
            { runOrStopState = true; }
            else if (sharedProperty.Name.EndsWith("SpNameSuffix_PeripheralStopWalkTest"))
            { runOrStopState = false; }
            else
            {
                PrintMessageToDebugSp($"Can not determine walk test state to set from SP {sharedProperty.Name}");
                return;
            }

            var result = false;
            try
            {
                // The true or false state from the suffix is passed straight to the walk-test call
                // for the resolved ObjectID.
                if (_mbSecure.Peripheral_SetWalkTest(Channel.ObjectID, runOrStopState, out string methodName, out string errorMessage, out int errorCode))
                {
                    PrintMessageToDebugSp($"start/stop walk test command sucessfully sent.", false, true, false);
                }
                else
                {
                    PrintMessageToDebugSp($"start/stop walk test command {methodName} failed ({errorCode}): " + errorMessage);
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged with all nested messages combined, and the handler returns
                // normally.
                PrintMessageToDebugSp("Execption in the SpHandler_PeripheralStartStopWalkTest: " + ExceptionHelper.GetaAllMessages(ex));
            }
        }

        /// <summary> Event Handler for clearing smoke detector releases.</summary>
        /// <param name="value">new value of the property. bool</param>
        /// <param name="timestamp">new timestamp of the property</param>
        /// <param name="sharedProperty">the changed property</param>
        private void SpHandler_SmokeDetectorClearReleases(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (DriverActivated == false) return;

            // The channel is looked up under the smoke-detector folder text.
            HoneywellMbSecureChannel Channel = GetChannel(sharedProperty.Name, "SpNameFolderSmokeDetectors");
            if (Channel == null)
            {
                PrintMessageToDebugSp("Can not determine channel from SP " + sharedProperty.Name);
                return;
            }

            var result = false;
            try
            {
                // No suffix is checked here: any property routed to this handler whose channel
                // resolves sends a clear-releases command for it.
                if (_mbSecure.SmokeDetector_ClearReleases(Channel.ObjectID, out string methodName, out string errorMessage, out int errorCode))
                {
                    PrintMessageToDebugSp($"Smoke detector clear releases command sucessfully sent.", false, true, false);
                }
                else
                {
                    PrintMessageToDebugSp($"Smoke detector clear releases command {methodName} failed ({errorCode}): " + errorMessage);
                }
            }
            catch (Exception ex)
            {
                // Exceptions from the client are logged with all combined messages, not rethrown.
                PrintMessageToDebugSp("Execption in the SpHandler_SmokeDetectorClearReleases: " + ExceptionHelper.GetaAllMessages(ex));

            }
        }

        /// <summary> Event Handler for clearing input releases.</summary>
        /// <param name="value">new value of the property. bool</param>
        /// <param name="timestamp">new timestamp of the property</param>
        /// <param name="sharedProperty">the changed property</param>
        private void SpHandler_InputClearReleases(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (DriverActivated == false) return;
            // The channel id is read from the part of the name that follows the doors folder text.
            HoneywellMbSecureChannel Channel = GetChannel(sharedProperty.Name, "SpNameFolderDoors");
            if (Channel == null)
            {
                PrintMessageToDebugSp("Can not determine channel from SP " + sharedProperty.Name);
                return;
            }

            var result = false;
            try
            {
                // As with smoke detectors, there is no state to choose; a resolved channel always
                // gets one clear-releases call.
                if (_mbSecure.Input_ClearReleases(Channel.ObjectID, out string methodName, out string errorMessage, out int errorCode))
                {
                    PrintMessageToDebugSp($"Set input clear releases command sucessfully sent.", false, true, false);
                }
                else
                {
                    PrintMessageToDebugSp($"Set input clear releases command {methodName} failed ({errorCode}): " + errorMessage);
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("Execption in the SpHandler_InputClearReleases: " + ExceptionHelper.GetaAllMessages(ex));
            }
        }

        /// <summary> Event Handler for start and end input releases.</summary>
        /// <param name="value">new value of the property. bool</param>
        /// <param name="timestamp">new timestamp of the property</param>
        /// <param name="sharedProperty">the changed property</param>
        private void SpHandler_InputSetReleaseState(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (DriverActivated == false) return;

            // The channel id is read from the part of the name that follows the inputs folder
            // text.
            HoneywellMbSecureChannel Channel = GetChannel(sharedProperty.Name, "SpNameFolderInputs");
            if (Channel == null)
            {
                PrintMessageToDebugSp("Can not determine channel from SP " + sharedProperty.Name);
                return;
            }

            var releaseState = ReleaseState.Normal;
            // The release state comes from the name's suffix: the Normal suffix gives
            // ReleaseState.Normal and the Release suffix gives ReleaseState.Release. Any other
            // name is logged and ignored.
            if (sharedProperty.Name.EndsWith("SpNameSuffix_InputReleaseStateNormal"))
            { releaseState = ReleaseState.Normal; }
            else if (sharedProperty.Name.EndsWith("SpNameSuffix_InputReleaseStateRelease"))
            { releaseState = ReleaseState.Release; }
            else
            {
                PrintMessageToDebugSp($"Can not determine release state to set from SP {sharedProperty.Name}");
                return;
            }
                                 
            var result = false;
            try
            {
                // The chosen release state and the channel's ObjectID are sent in one call, and
                // its result decides between the success and failure logs.
                if (_mbSecure.Input_SetReleaseState(Channel.ObjectID, releaseState, out string methodName, out string errorMessage, out int errorCode))
                {
                    PrintMessageToDebugSp($"Set input release state command sucessfully sent.", false, true, false);
                }
                else
                {
                    PrintMessageToDebugSp($"Set input release state command {methodName} failed ({errorCode}): " + errorMessage);
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("Execption in the SpHandler_InputSetReleaseState: " + ExceptionHelper.GetaAllMessages(ex));
            }
        }

        /// <summary> Event Handler for start and end output releases.</summary>
        /// <param name="value">new value of the property. bool</param>
        /// <param name="timestamp">new timestamp of the property</param>
        /// <param name="sharedProperty">the changed property</param>
        private void SpHandler_OutputSetReleaseState(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (DriverActivated == false) return;

            // The channel is found under the outputs folder text. The release state is read from
            // the output suffixes.
            HoneywellMbSecureChannel Channel = GetChannel(sharedProperty.Name, "SpNameFolderOutputs");
            if (Channel == null)
            {
                PrintMessageToDebugSp("Can not determine channel from SP " + sharedProperty.Name);
                return;
            }

            var releaseState = ReleaseState.Normal;
            // These are the output-specific suffixes. An input-release suffix reaching this
            // handler does not match and only produces the log below.
            if (sharedProperty.Name.EndsWith("SpNameSuffix_OutputReleaseStateNormal"))
            { releaseState = ReleaseState.Normal; }
            else if (sharedProperty.Name.EndsWith("SpNameSuffix_OutputReleaseStateRelease"))
            { releaseState = ReleaseState.Release; }
            else
            {
                PrintMessageToDebugSp($"Can not determine release state to set from SP {sharedProperty.Name}");
                return;
            }

            var result = false;
            try
            {
                // The output variant of the release-state call takes the same ReleaseState values
                // as the input handler.
                if (_mbSecure.Output_SetReleaseState(Channel.ObjectID, releaseState, out string methodName, out string errorMessage, out int errorCode))
                {
                    PrintMessageToDebugSp($"Set output release state command sucessfully sent.", false, true, false);
                }
                else
                {
                    PrintMessageToDebugSp($"Set output release state command {methodName} failed ({errorCode}): " + errorMessage);
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("Execption in the SpHandler_OutputSetReleaseState: " + ExceptionHelper.GetaAllMessages(ex));
            }
        }

        /// <summary> Event Handler for start and end door block value.</summary>
        /// <param name="value">new value of the property. bool</param>
        /// <param name="timestamp">new timestamp of the property</param>
        /// <param name="sharedProperty">the changed property</param>
        private void SpHandler_DoorSetBlockState(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (DriverActivated == false) return;

            // Door channels are resolved from the part of the name that follows the doors folder
            // text.
            HoneywellMbSecureChannel Channel = GetChannel(sharedProperty.Name, "SpNameFolderDoors");
            if (Channel == null)
            {
                PrintMessageToDebugSp("Can not determine channel from SP " + sharedProperty.Name);
                return;
            }

            var blockState = BlockState.Block;
            // The Block suffix maps to BlockState.Block and the UnBlock suffix to
            // BlockState.UnBlock. Because EndsWith compares the full suffix text, the two cannot
            // be mistaken for each other.
            if (sharedProperty.Name.EndsWith("SpNameSuffix_DoorSetBlockStateBlock"))
            { blockState = BlockState.Block; }
            else if (sharedProperty.Name.EndsWith("SpNameSuffix_DoorSetBlockStateUnBlock"))
            { blockState = BlockState.UnBlock; }
            else
            {
                PrintMessageToDebugSp($"Can not determine bypass state to set from SP {sharedProperty.Name}");
                return;
            }

            var result = false;
            try
            {
                // The chosen block state is sent for the door's ObjectID, and the outcome is only
                // logged, not returned.
                if (_mbSecure.Door_SetBlockState(Channel.ObjectID, blockState, out string methodName, out string errorMessage, out int errorCode))
                {
                    PrintMessageToDebugSp($"Set Door-Block State command sucessfully sent.", false, true, false);
                }
                else
                {
                    PrintMessageToDebugSp($"Set Door-Block State command {methodName} failed ({errorCode}): " + errorMessage);
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("Execption in the SpHandler_DoorSetBlockState: " + ExceptionHelper.GetaAllMessages(ex));
            }
        }

        /// <summary> Event Handler for start and end door latch value.</summary>
        /// <param name="value">new value of the property. bool</param>
        /// <param name="timestamp">new timestamp of the property</param>
        /// <param name="sharedProperty">the changed property</param>
        private void SpHandler_DoorSetLatchState(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (DriverActivated == false) return;

            // Latch commands use the same doors folder text as block commands, so both kinds of
            // property share one id format.
            HoneywellMbSecureChannel Channel = GetChannel(sharedProperty.Name, "SpNameFolderDoors");
            if (Channel == null)
            {
                PrintMessageToDebugSp("Can not determine channel from SP " + sharedProperty.Name);
                return;
            }

            var latchState = LatchState.Latch;
            // Four suffixes map to the four LatchState values, and each is compared as a whole
            // tail of the name. A name ending in the PermanentLatch suffix therefore does not end
            // with the plain Latch suffix, and it selects PermanentLatch.
            if (sharedProperty.Name.EndsWith("SpNameSuffix_DoorSetLatchStateLatch"))
            { latchState = LatchState.Latch; }
            else if (sharedProperty.Name.EndsWith("SpNameSuffix_DoorSetLatchStatePermanentLatch"))
            { latchState = LatchState.PermanentLatch; }
            else if (sharedProperty.Name.EndsWith("SpNameSuffix_DoorSetLatchStatePermanentUnLatch"))
            { latchState = LatchState.PermanentUnLatch; }
            else if (sharedProperty.Name.EndsWith("SpNameSuffix_DoorSetLatchStateUnLatch"))
            { latchState = LatchState.UnLatch; }
            else
            {
                PrintMessageToDebugSp($"Can not determine bypass state to set from SP {sharedProperty.Name}");
                return;
            }

            var result = false;
            try
            {
                // The selected latch state goes to the server with the door's ObjectID, and the
                // result only affects logging.
                if (_mbSecure.Door_SetLatchState(Channel.ObjectID, latchState, out string methodName, out string errorMessage, out int errorCode))
                {
                    PrintMessageToDebugSp($"Set Door-Latch State command sucessfully sent.", false, true, false);
                }
                else
                {
                    PrintMessageToDebugSp($"Set Door-Latch State command {methodName} failed ({errorCode}): " + errorMessage);
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("Execption in the SpHandler_DoorSetLatchState: " + ExceptionHelper.GetaAllMessages(ex));
            }
        }

        /// <summary> Event Handler for start and end partition member bypass value.</summary>
        /// <param name="value">new value of the property. bool</param>
        /// <param name="timestamp">new timestamp of the property</param>
        /// <param name="sharedProperty">the changed property</param>
        private void SpHandler_PartitionMemberBypassState(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (DriverActivated == false) return;
            // Partition members can come from two folders, so the folder text passed to GetChannel
            // is chosen from the name itself.
            var spNameToRemove = string.Empty;
            // Access points are checked before detector groups. If a name contains both texts, the
            // access-point text is used; if it contains neither, GetChannel receives an empty
            // string.
            if (sharedProperty.Name.Contains("SpNameFolderAccessPoints"))
            {
                spNameToRemove = "SpNameFolderAccessPoints";
            }
            else if (sharedProperty.Name.Contains("SpNameFolderDetectorGroups"))
            {
                spNameToRemove = "SpNameFolderDetectorGroups";
            }

            HoneywellMbSecureChannel Channel = GetChannel(sharedProperty.Name, spNameToRemove);
            if (Channel == null)
            {
                PrintMessageToDebugSp("Can not determine channel from SP " + sharedProperty.Name);
                return;
            }

            var bypassState = BypassState.Bypassed;
            // The Bypass suffix selects BypassState.Bypassed and the Normal suffix selects
            // BypassState.Normal. Any other name is logged and nothing is sent.
            if (sharedProperty.Name.EndsWith("SpNameSuffix_PartitionMemberBypassStateBypass"))
            { bypassState = BypassState.Bypassed; }
            else if (sharedProperty.Name.EndsWith("SpNameSuffix_PartitionMemberBypassStateNormal"))
            { bypassState = BypassState.Normal; }
            else
            {
                PrintMessageToDebugSp($"Can not determine bypass state to set from SP {sharedProperty.Name}");
                return;
            }

            var result = false;
            try
            {
                // The same member call is used whichever folder the channel came from; only the
                // ObjectID from _idsToNames tells them apart.
                if (_mbSecure.PartitionMember_SetBypassState(Channel.ObjectID, bypassState, out string methodName, out string errorMessage, out int errorCode))
                {
                    PrintMessageToDebugSp($"Set Bypass State command sucessfully sent.", false, true, false);
                }
                else
                {
                    PrintMessageToDebugSp($"Set Bypass State command {methodName} failed ({errorCode}): " + errorMessage);
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("Execption in the SpHandler_PartitionMemberBypassState: " + ExceptionHelper.GetaAllMessages(ex));
            }
        }

        /// <summary> Event Handler for start and end partition member omit value.</summary>
        /// <param name="value">new value of the property. bool</param>
        /// <param name="timestamp">new timestamp of the property</param>
        /// <param name="sharedProperty">the changed property</param>
        private void SpHandler_PartitionMemberOmitState(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (DriverActivated == false) return;
            // The folder is chosen the same way as for the bypass handler, with access points
            // checked before detector groups.
            var spNameToRemove = string.Empty;
            if (sharedProperty.Name.Contains("SpNameFolderAccessPoints"))
            {
                spNameToRemove = "SpNameFolderAccessPoints";
            }
            else if (sharedProperty.Name.Contains("SpNameFolderDetectorGroups"))
            {
                spNameToRemove = "SpNameFolderDetectorGroups";
            }

            HoneywellMbSecureChannel Channel = GetChannel(sharedProperty.Name, spNameToRemove);
            if (Channel == null)
            {
                PrintMessageToDebugSp("Can not determine channel from SP " + sharedProperty.Name);
                return;
            }

            var omitState = OmitState.NoOmitOverride;
            // Seven suffixes map one-to-one onto OmitState values. Because EndsWith needs the full
            // tail, "...OmitWhenUnsetOrPartial" does not match "...OmitWhenUnset", and
            // "...OmitOverride" does not match "...Omit", so the order of the branches does not
            // change the result.
            if (sharedProperty.Name.EndsWith("SpNameSuffix_PartitionMemberOmitNoOverride"))
            { omitState = OmitState.NoOmitOverride; }
            else if (sharedProperty.Name.EndsWith("SpNameSuffix_PartitionMemberOmitOverride"))
            { omitState = OmitState.OmitOverride; }
            else if (sharedProperty.Name.EndsWith("SpNameSuffix_PartitionMemberOmit"))
            { omitState = OmitState.Omit; }
            else if (sharedProperty.Name.EndsWith("SpNameSuffix_PartitionMemberUnOmit"))
            { omitState = OmitState.UnOmit; }
            else if (sharedProperty.Name.EndsWith("SpNameSuffix_PartitionMemberOmitWhenFullset"))
            { omitState = OmitState.OmitWhenFullset; }
            else if (sharedProperty.Name.EndsWith("SpNameSuffix_PartitionMemberOmitWhenUnset"))
            { omitState = OmitState.OmitWhenUnset; }
            else if (sharedProperty.Name.EndsWith("SpNameSuffix_PartitionMemberOmitWhenUnsetOrPartial"))
            { omitState = OmitState.OmitWhenUnsetOrPartial; }
            else
            {
                PrintMessageToDebugSp($"Can not determine omit state to set from SP {sharedProperty.Name}");
                return;
            }

            var result = false;
            try
            {
                // The omit state is sent for the member's ObjectID, and a failure is logged
                // together with the server method name and error code.
                if (_mbSecure.PartitionMember_SetOmitState(Channel.ObjectID, omitState, out string methodName, out string errorMessage, out int errorCode))
                {
                    PrintMessageToDebugSp($"Set PartitionMember Omit State command sucessfully sent.", false, true, false);
                }
                else
                {
                    PrintMessageToDebugSp($"Set PartitionMember Omit State command {methodName} failed ({errorCode}): " + errorMessage);
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("Execption in the SpHandler_PartitionMemberOmitOverride: " + ExceptionHelper.GetaAllMessages(ex));
            }
        }

        /// <summary> Event Handler for start and end partition set arm mode.</summary>
        /// <param name="value">new value of the property. bool</param>
        /// <param name="timestamp">new timestamp of the property</param>
        /// <param name="sharedProperty">the changed property</param>
        private void SpHandler_PartitionArmMode(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (DriverActivated == false) return;

            // Partition channels are resolved from the part of the name that follows the
            // partitions folder text.
            HoneywellMbSecureChannel Channel = GetChannel(sharedProperty.Name, "SpNameFolderPartitions");
            if (Channel == null)
            {
                PrintMessageToDebugSp("Can not determine channel from SP " + sharedProperty.Name);
                return;
            }

            var mode = PartitionStates.FullSet;
            // Each suffix is matched against the whole end of the name. For example, a name ending
            // "SpNameSuffix_SetArmModeFullSetMax" fails the FullSet test because its last
            // characters are "...FullSetMax", and it then selects FullSetMax.
            if (sharedProperty.Name.EndsWith("SpNameSuffix_SetArmModeFullSet"))
            { mode = PartitionStates.FullSet; }
            else if (sharedProperty.Name.EndsWith("SpNameSuffix_SetArmModeFullSetMax"))
            { mode = PartitionStates.FullSetMax; }
            else if (sharedProperty.Name.EndsWith("SpNameSuffix_SetArmModePartSet"))
            { mode = PartitionStates.PartSet; }
            else if (sharedProperty.Name.EndsWith("SpNameSuffix_SetArmModePartSetInstant"))
            { mode = PartitionStates.PartSetInstant; }
            else if (sharedProperty.Name.EndsWith("SpNameSuffix_SetArmModePartSetNight"))
            { mode = PartitionStates.PartSetNight; }
            else if (sharedProperty.Name.EndsWith("SpNameSuffix_SetArmModeDisarmed"))
            { mode = PartitionStates.Disarmed; }
            else
            {
                PrintMessageToDebugSp($"Can not determine mode to set from SP {sharedProperty.Name}");
                return;
            }

            var result = false;
            try
            {
                // The selected PartitionStates value, including Disarmed, is sent through the same
                // arm-state call for the partition's ObjectID.
                if (_mbSecure.Partition_SetArmState(Channel.ObjectID, mode, out string methodName, out string errorMessage, out int errorCode))
                {
                    PrintMessageToDebugSp($"Set Partition Arm Mode command sucessfully sent.", false, true, false);
                }
                else
                {
                    PrintMessageToDebugSp($"Set Partition Arm Mode command {methodName} failed ({errorCode}): " + errorMessage);
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("Execption in the SpHandler_PartitionArmMode: " + ExceptionHelper.GetaAllMessages(ex));
            }
        }

        /// <summary> Event Handler for start and end partition set macro mode.</summary>
        /// <param name="value">new value of the property. bool</param>
        /// <param name="timestamp">new timestamp of the property</param>
        /// <param name="sharedProperty">the changed property</param>
        private void SpHandler_MacroEnableDisable(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (DriverActivated == false) return;

            // Macro channels are resolved from the part of the name that follows the macros folder
            // text.
            HoneywellMbSecureChannel Channel = GetChannel(sharedProperty.Name, "SpNameFolderMacros");
            if (Channel == null)
            {
                PrintMessageToDebugSp("Can not determine channel from SP " + sharedProperty.Name);
                return;
            }

            var mode = MacroState.MacroDisable;
            // Three suffixes map to the three macro modes. "...EnableForUser" and
            // "...EnableForUserAndProcesses" are told apart because EndsWith compares the full
            // tail.
            if (sharedProperty.Name.EndsWith("SpNameSuffix_MacrosDisable"))
            { mode = MacroState.MacroDisable; }
            else if (sharedProperty.Name.EndsWith("SpNameSuffix_MacrosEnableForUser"))
            { mode = MacroState.MacroEnableForUser; }
            else if (sharedProperty.Name.EndsWith("SpNameSuffix_MacrosEnableForUserAndProcesses"))
            { mode = MacroState.MacroEnableForUserAndProcesses; }
            else
            {
                PrintMessageToDebugSp($"Can not determine macro mode to set from SP {sharedProperty.Name}");
                return;
            }

            var result = false;
            try
            {
                // The chosen macro mode is sent for the macro's ObjectID, and the outcome is
                // logged only, never returned to the shared property.
                if (_mbSecure.Macro_SetMode(Channel.ObjectID, mode, out string methodName, out string errorMessage, out int errorCode))
                {
                    PrintMessageToDebugSp($"Macro Mode set command sucessfully sent.", false, true, false);
                }
                else
                {
                    PrintMessageToDebugSp($"Macro Mode set command {methodName} failed ({errorCode}): " + errorMessage);
                }
            }
            catch (Exception ex)
            {
                // Exceptions from the macro call are logged with all nested messages combined, and
                // the handler returns normally.
                PrintMessageToDebugSp("Execption in the SpHandler_MacroEnableDisable: " + ExceptionHelper.GetaAllMessages(ex));
            }
        }
        #endregion

    }
}
