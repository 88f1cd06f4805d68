/*
 * Handles the component's lifecycle, changes to its configured properties and the per-channel
 * shared-property events that start and stop processes on the host server. AfterLoad gives each
 * channel the SPID of its shared property, builds the channel name map and loads runtime values.
 * TriggerValue lets the base class handle a property first, then passes it to a setter that
 * converts the value and reports conversion errors through errorMessage. A new channel list goes
 * to the trimmer together with SPHandler_TriggerCall and SPHandler_StopCall. Those handlers find
 * the channel through _channelMapNameToId, call _EspaWrapper, publish error flags and response
 * fields, and write history rows through _DB. _DriverActivated gates both handlers and is set from
 * Autostart and from SPHandler_Active.
 */
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.EspaXHost;
using Sydefen.Utils.Conversion;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Sydefen.ComponentProvider.Components.EspaXHost;
public partial class EspaXHostComponent
    : Component.Definitions.SydefenComponent, Component.Definitions.IDataStoreAccess
{
    public override void AfterLoad()
    {
        base.AfterLoad();

        //Since DynamicSharedProperties in general have no IDs, we have to search for them during AfterLoad()
        foreach (EspaXHostChannel channel in this._Property_Channels.Values)
        {
            // The lookup uses the channel's name as the internal name. A channel with no matching
            // shared property keeps whatever SPID it already had.
            SharedProperty sp = this.SharedProperties.GetSharedPropertyByInternalName(channel.Name);
            if (sp != null)
            {
                channel.SPID = sp.SPID;
            }
        }

        // Activation starts out as the persisted Autostart value, which TriggerAutostart keeps in
        // _Property_DriverOnOff.
        _DriverActivated = _Property_DriverOnOff;

        // The handlers resolve channels only through _channelMapNameToId, so the map has to be
        // filled before any channel shared property can act.
        FillChannelMap();
        this.RuntimeValuesLoad();
    }

    public override void Dispose()
    {
        // CleanUp runs on a background task and is not awaited, so base.Dispose can run before
        // CleanUp has finished.
        Task.Factory.StartNew(() => CleanUp());
        base.Dispose();
    }

    public override void TurnOn()
    {
        base.TurnOn();
        // TurnOn only restores the activation flag from Autostart and does not start InitEspaXHost
        // itself.
        _DriverActivated = _Property_DriverOnOff;
    }

    public override void TurnOff()
    {
        // As in Dispose, cleanup is started in the background and not awaited. TurnOff leaves
        // _DriverActivated as it is.
        Task.Factory.StartNew(() => CleanUp());
        base.TurnOff();
    }

    #region -- Properties Trigger Values --
    public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
    {
        // The names below are checked only when the base class returns false. A name that matches
        // none of them returns false, with errorMessage left as the base call set it.
        bool success = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);
        if (!success)
        {
            // The comparisons are exact and case-sensitive, so the internal names must match these
            // literals, including "HeartbeatIntervall".
            if (sInternalPropertyName == "Channels")
            {
                success = this.TriggerChannelsChanged(value, ref errorMessage);
            }
            else if (sInternalPropertyName == "ServerAddress")
            {
                success = this.TriggerServer(value, ref errorMessage);
            }
            else if (sInternalPropertyName == "ServerPort")
            {
                success = this.TriggerPort(value, ref errorMessage);
            }
            else if (sInternalPropertyName == "ClientName")
            {
                success = this.TriggerClientName(value, ref errorMessage);
            }
            else if (sInternalPropertyName == "User")
            {
                success = this.TriggerUser(value, ref errorMessage);
            }
            else if (sInternalPropertyName == "Password")
            {
                success = this.TriggerPassword(value, ref errorMessage);
            }
            else if (sInternalPropertyName == "Autostart")
            {
                success = this.TriggerAutostart(value, ref errorMessage);
            }
            else if (sInternalPropertyName == "HeartbeatIntervall")
            {
                success = this.TriggerHeartbeatInterval(value, ref errorMessage);
            }
        }

        return success;
    }

    private bool TriggerHeartbeatInterval(object Value, ref string ErrorMessage)
    {
        bool success = false;
        try
        {
            // Convert.ToUInt16 throws OverflowException outside 0..65535 (for example 70000) and
            // FormatException for non-numeric text. Both are caught, the field keeps its old value
            // and the exception message is returned.
            this._Property_HeartbeatIntervall = Convert.ToUInt16(Value);
            success = true;
        }
        catch (Exception ex)
        {
            SimpleTrace.Error(ex.ToString());
            ErrorMessage = ex.Message;
        }
        return success;
    }
    private bool TriggerServer(object Value, ref string ErrorMessage)
    {
        bool success = false;
        try
        {
            // Convert.ToString on a null object returns an empty string, so a null value clears
            // the address instead of failing. The same holds for the client name, user and
            // password setters below.
            this._Property_ServerAddress = Convert.ToString(Value);
            success = true;
        }
        catch (Exception ex)
        {
            SimpleTrace.Error(ex.ToString());
            ErrorMessage = ex.Message;
        }
        return success;
    }
    private bool TriggerPort(object Value, ref string ErrorMessage)
    {
        bool success = false;
        try
        {
            // The port has the same 0..65535 range and failure handling as the heartbeat interval.
            this._Property_ServerPort = Convert.ToUInt16(Value);
            success = true;
        }
        catch (Exception ex)
        {
            SimpleTrace.Error(ex.ToString());
            ErrorMessage = ex.Message;
        }
        return success;
    }

    private bool TriggerClientName(object Value, ref string ErrorMessage)
    {
        bool success = false;
        try
        {
            this._Property_ClientName = Convert.ToString(Value);
            success = true;
        }
        catch (Exception ex)
        {
            SimpleTrace.Error(ex.ToString());
            ErrorMessage = ex.Message;
        }
        return success;
    }

    private bool TriggerUser(object Value, ref string ErrorMessage)
    {
        bool success = false;
        try
        {
            this._Property_User = Convert.ToString(Value);
            success = true;
        }
        catch (Exception ex)
        {
            SimpleTrace.Error(ex.ToString());
            ErrorMessage = ex.Message;
        }
        return success;
    }

    private bool TriggerPassword(object Value, ref string ErrorMessage)
    {
        bool success = false;
        try
        {
            this._Property_Password = Convert.ToString(Value);
            success = true;
        }
        catch (Exception ex)
        {
            SimpleTrace.Error(ex.ToString());
            ErrorMessage = ex.Message;
        }
        return success;
    }

    private bool TriggerAutostart(object Value, ref string ErrorMessage)
    {
        bool success = false;
        try
        {
            // Convert.ToBoolean accepts "True"/"false" strings and numbers, where any nonzero
            // value is true, and throws on text such as "yes". The activation flag follows the new
            // value only if the conversion succeeded.
            this._Property_DriverOnOff = Convert.ToBoolean(Value);
            this._DriverActivated = _Property_DriverOnOff;
            success = true;
        }
        catch (Exception ex)
        {
            SimpleTrace.Error(ex.ToString());
            ErrorMessage = ex.Message;
        }
        return success;
    }

    private bool TriggerChannelsChanged(object Value, ref string ErrorMessage)
    {
        bool success = false;
        try
        {
            //Update dynamic sharedProperties here
            EspaXHostChannelList newChannels = (EspaXHostChannelList)Value;

            // A value that is not an EspaXHostChannelList throws InvalidCastException, which is
            // caught below and gives false. If the trimmer fails, false is returned without
            // setting ErrorMessage, and FillChannelMap still runs to rebuild the name-to-ID map
            // from _Property_Channels.
            success = this.SetDynamicSharedProperties(newChannels);

            //Update translation map from indexless SP name --> indexed channel ID
            FillChannelMap();
        }
        catch (Exception ex)
        {
            SimpleTrace.Error(ex.ToString());
            ErrorMessage = ex.Message;
        }
        return success;
    }
    #endregion

    #region -- Shared Properties Handling --
    private bool SetDynamicSharedProperties(EspaXHostChannelList newList)
    {
        bool success = true;
        try
        {
            // The trimmer receives the component ID, the shared-property collection, both channel
            // handlers, the new list and the current channels. Any exception it throws is only
            // logged and turns into a false result.
            EspaXHostChannelSharedPropertyCandidateListTrimmer.Trim(this.GetID, this.SharedProperties, SPHandler_TriggerCall, SPHandler_StopCall, newList, this._Property_Channels, ComponentCommunicationFacade.Singleton);
        }
        catch (Exception ex)
        {
            SimpleTrace.Error(ex.ToString());
            success = false;
        }
        return success;
    }

    private void SPHandler_Active(object value, DateTime timestamp, SharedProperty sharedProperty)
    {
        // Values that are not boolean are ignored, and _DriverActivated does not change.
        if (SydefenValueChecker.IsBoolean(value))
        {
            bool bValue = SydefenValueConverter.ConvertToBooleanDotNetType(value);

            // Only a change of state does anything. A false-to-true change starts InitEspaXHost in
            // the background. A true-to-false change first publishes false on the driver state
            // output and then starts cleanup. Repeating the current value does nothing.
            if (bValue && !_DriverActivated)
            {
                Task.Factory.StartNew(() => InitEspaXHost());
            }
            else if (!bValue && _DriverActivated)
            {
                _spOutDriverState.SendValue(false);
                Task.Factory.StartNew(() => CleanUp());
            }
            // The flag changes at once, before the background initialisation or cleanup has
            // finished.
            _DriverActivated = bValue;
        }
    }

    /// <summary>
    /// This method requests all current running processes from EspaXHost server (e.g. after connect).
    /// This is necessary, because the onResponse/onBroadcast callbacks are running from the moment of connection.
    /// </summary>
    private void RequestAllStates()
    {
        //Search running processes by using maskOne of the process status request
        List<ProcessMaskTypes> maskOne = new List<ProcessMaskTypes>{ ProcessMaskTypes.State };

        // The list is replaced before the request, so earlier entries are gone even if the request
        // fails.
        currentProcesses = new List<string>();
        // Null reference and TAN are passed with only the State mask. On failure the message
        // carries code, reason and info when the server returned a status child, and an empty
        // detail text otherwise.
        if (!_EspaWrapper.Process_RequestStatus(null, null, maskOne, out var friendlyMask, out var response, out var errorReason))
        {
            String errorDetails = "";
            if (response != null && response.ProcessStatusResponseChild != null)
            {
                errorDetails = "Code=" + response.ProcessStatusResponseChild.Code.ToString() + " / Reason=" + response.ProcessStatusResponseChild.Reason + " / Info=" + response.ProcessStatusResponseChild.Info;
            }
            PrintMessageToDebugSp("Error requesting process states: " + errorDetails, false);
        }
    }

    private void SPHandler_StopCall(object value, DateTime timestamp, SharedProperty sharedProperty)
    {
        // While the driver is deactivated, every stop request is only logged and ignored.
        if (!_DriverActivated)
        {
            PrintMessageToDebugSp("Driver not activated.");
            return;
        }

        // The shared-property name is reduced to a channel name, which is mapped to a channel ID.
        // Both the map entry and membership in _Property_Channels must exist, so a shared property
        // whose channel has been removed is ignored without any message.
        String channelNameFromSP = HelperFunctions.GetChannelNameFromSpName(sharedProperty.Name);

        if (_channelMapNameToId.ContainsKey(channelNameFromSP) && _Property_Channels.Contains(_channelMapNameToId[channelNameFromSP]))
        {
            EspaXHostChannel chan = _Property_Channels[_channelMapNameToId[channelNameFromSP]];
            // The channel's metadata shared properties are cleared before the stop request, so
            // they are empty even if stopping fails.
            ClearChannelSps(chan);
            
            //Note: At this point stopping the call is independent of Mode (TxOnly, TxRxWav) and Prompts and the associated BackendClient! 
            List<ProcessMaskTypes> maskOne = new List<ProcessMaskTypes> { ProcessMaskTypes.State };
            // The error flag's name is built with an empty folder part. It may not exist, which is
            // why every use is null-checked.
            SharedProperty sp_error = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(chan.Name, "", "SpSuffixErrorLastCall"));

            // The stop uses the reference and TAN stored when the process started. In both
            // outcomes the history entry in chan._DbId is then updated as canceled, and the id
            // that comes back is stored again.
            if (_EspaWrapper.Process_RequestStop(chan.ProcessReference, chan.ProcessTan, maskOne, out var friendlyMask, out var request, out var response, out var errorReason)) 
            {
                chan.ProcessInProgress = false;
                PrintMessageToDebugSp("Process stopped for channel " + chan.Name + ". Process reference = " + chan.ProcessReference + " / Process TAN = " + chan.ProcessTan);
                if (sp_error != null)
                {
                    sp_error.SendValue(false);
                }
            }
            else 
            {
                // A failed stop raises both this channel's error flag and the component-wide
                // request error trigger.
                if (sp_error != null)
                {
                    sp_error.SendValue(true);
                }
                _spOutRequestErrorTrigger.SendValue(true);

                // The error fields stay "n.a." when the server sent no stop response child, for
                // example when the request never reached it.
                String erCode = "n.a.";
                String erReason = "n.a.";
                String erInfo = "n.a.";

                if (response != null && response.ProcessStopResponseChild != null)
                {
                    erCode = response.ProcessStopResponseChild.Code.ToString();
                    erReason = response.ProcessStopResponseChild.Reason;
                    erInfo = response.ProcessStopResponseChild.Info;
                }

                PrintMessageToDebugSp("Error stopping process for channel " + chan.Name + " ErrorCode = " + erCode + " / Reason = " + erReason + " / Info = " + erInfo, true);
            }

            //Create database entry
            chan._DbId = _DB.UpdateHistoryEntry_Canceled(chan._DbId, request, response);
        }
    }

    private void SPHandler_TriggerCall(object value, DateTime timestamp, SharedProperty sharedProperty)
    {
        if (!_DriverActivated)
        {
            PrintMessageToDebugSp("Driver not activated.");
            return;
        }

        String channelNameFromSP = HelperFunctions.GetChannelNameFromSpName(sharedProperty.Name);

        if (_channelMapNameToId.ContainsKey(channelNameFromSP) && _Property_Channels.Contains(_channelMapNameToId[channelNameFromSP]))
        {
            EspaXHostChannel chan = _Property_Channels[_channelMapNameToId[channelNameFromSP]];
            //Check trigger
            bool TriggerTrue = false;
            // Example: with IfTrue, the boolean true, a number such as 2.5 or a non-empty string
            // triggers, while 0 or "" does not. IfFalse is the reverse. Any other value type never
            // triggers under IfTrue or IfFalse, and Alway triggers for every value.
            if (chan.Trigger == SendTrigger.Alway)
            {
                TriggerTrue = true;
            }
            else if (chan.Trigger == SendTrigger.IfTrue)
            {
                if (SydefenValueChecker.IsBoolean(value))
                {
                    if (SydefenValueConverter.ConvertToBooleanDotNetType(value))
                    {
                        TriggerTrue = true;
                    }
                }
                else if (SydefenValueChecker.IsNumeric(value))
                {
                    // The numeric branch is reached only when the value is not boolean. The value
                    // is compared as a double, so 0.0 counts as zero.
                    if ((Convert.ToDouble(SydefenValueConverter.ConvertToNumericDotNetType(value))) != 0)
                    {
                        TriggerTrue = true;
                    }
                }
                else if (SydefenValueChecker.IsString(value) && (!String.IsNullOrEmpty(Convert.ToString(SydefenValueConverter.ConvertToStringDotNetType(value)))))
                {
                    TriggerTrue = true;
                }
            }
            else if (chan.Trigger == SendTrigger.IfFalse)
            {
                if (SydefenValueChecker.IsBoolean(value))
                {
                    if (!(SydefenValueConverter.ConvertToBooleanDotNetType(value)))
                    {
                        TriggerTrue = true;
                    }
                }
                else if (SydefenValueChecker.IsNumeric(value))
                {
                    if ((Convert.ToDouble(SydefenValueConverter.ConvertToNumericDotNetType(value))) == 0)
                    {
                        TriggerTrue = true;
                    }
                }
                else if (SydefenValueChecker.IsString(value) && (String.IsNullOrEmpty(Convert.ToString(SydefenValueConverter.ConvertToStringDotNetType(value)))))
                {
                    TriggerTrue = true;
                }
            }

            // Without a trigger the method returns before clearing shared properties, calling the
            // server or writing history.
            if (!TriggerTrue)
            {
                return;
            }

            //Clear any associated sp for metadata of current process reference
            ClearChannelSps(chan);

            //Send start command for EspaXHost process
            //Generate process reference, this is equal to process name and has max. 32 characters
            String processReference = Guid.NewGuid().ToString().Substring(0, 32);
            // Example: the GUID text "xxxxxxxx-xxxx-xxxx-xxxx-xxxxxxxxxxxx" has 36 characters.
            // Taking the first 32 keeps its four hyphens and drops the last four hex digits.
            // Request, response and reason start as null so that the history and publishing steps
            // below can run after a failed start.
            ProcessStartRequest request = null;
            ProcessStartResponse response = null;
            String errorReason = null;
            String friendlyProcessPrompts = null;
            SharedProperty sp_error = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(chan.Name, "", "SpSuffixErrorLastCall"));
            if (_EspaWrapper.Process_RequestStart(processReference, chan, out friendlyProcessPrompts, out request, out response, out errorReason))
            {
                chan.ProcessInProgress = true;
                if (sp_error != null)
                {
                    sp_error.SendValue(false);
                }
                PrintMessageToDebugSp("Process started for channel " + chan.Name + ". Process reference = " + processReference + " / Process TAN = " + response.ProcessStartResponseChild.ProcessTan);
                // callLock guards the channel's reference and TAN and the _CurrentCalls map. A
                // reference already in the map is not added again. The reference and TAN are
                // stored only on success, so after a failed start the channel keeps the values
                // from its previous process.
                lock (callLock)
                {
                    chan.ProcessReference = processReference;
                    if (response != null && response.ProcessStartResponseChild != null)
                    {
                        chan.ProcessTan = response.ProcessStartResponseChild.ProcessTan;
                    }

                    if (!_CurrentCalls.ContainsKey(processReference))
                    {
                        _CurrentCalls.Add(processReference, chan);
                    }
                }
            }
            else
            {
                // A failed start raises the channel's error flag and the component-wide request
                // error trigger, the same way a failed stop does.
                if (sp_error != null)
                {
                    sp_error.SendValue(true);
                }
                _spOutRequestErrorTrigger.SendValue(true);

                String erCode = "n.a.";
                String erReason = "n.a.";
                String erInfo = "n.a.";

                if (response != null && response.ProcessStartResponseChild != null)
                {
                    erCode = response.ProcessStartResponseChild.Code.ToString();
                    erReason = response.ProcessStartResponseChild.Reason;
                    erInfo = response.ProcessStartResponseChild.Info;
                }

                // After either branch a new history entry is added with the request and response,
                // which may be null. Its id replaces chan._DbId, which the stop handler later
                // updates.
                PrintMessageToDebugSp("Error starting process for channel " + chan.Name + " ErrorCode = " + erCode + " / Reason = " + erReason + " / Info = " + erInfo, true);
            }

            //Create database entry
            chan._DbId = _DB.AddNewHistoryEntry(chan.Name, request, response);

            //Send sps for reason and code
            if (response != null && response.ProcessStartResponseChild != null)
            {
                // The response fields go to the channel's shared properties in its
                // "_FolderProcessStart_" folder, and each is skipped if it does not exist. They
                // are sent whenever the server returned a start child, including on failure.
                // Nothing is sent when there is no response or child.
                SharedProperty sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(chan.Name, "_FolderProcessStart_", "SpSuffixProcessStartCode"));
                if (sp != null)
                {
                    sp.SendValue(response.ProcessStartResponseChild.Code);
                }

                sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(chan.Name, "_FolderProcessStart_", "SpSuffixProcessStartReason"));
                if (sp != null)
                {
                    sp.SendValue(response.ProcessStartResponseChild.Reason);
                }

                sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(chan.Name, "_FolderProcessStart_", "SpSuffixProcessStartInfo"));
                if (sp != null)
                {
                    sp.SendValue(response.ProcessStartResponseChild.Info);
                }

                sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(chan.Name, "_FolderProcessStart_", "SpSuffixProcessStartReference"));
                if (sp != null)
                {
                    sp.SendValue(response.ProcessStartResponseChild.ProcessReference);
                }

                sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(chan.Name, "_FolderProcessStart_", "SpSuffixProcessStartTan"));
                if (sp != null)
                {
                    sp.SendValue(response.ProcessStartResponseChild.ProcessTan);
                }

                sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(chan.Name, "_FolderProcessStart_", "SpSuffixProcessStartLoad"));
                if (sp != null)
                {
                    sp.SendValue(response.ProcessStartResponseChild.Load);
                }

                sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(chan.Name, "_FolderProcessStart_", "SpSuffixProcessStartCodeDescription"));
                if (sp != null)
                {
                    // The numeric code is cast to Codes to publish its description text alongside
                    // the raw code sent above.
                    sp.SendValue(HelperFunctions.GetEnumDescription((Codes)response.ProcessStartResponseChild.Code));
                }
            }
        }
    }
    #endregion
}
