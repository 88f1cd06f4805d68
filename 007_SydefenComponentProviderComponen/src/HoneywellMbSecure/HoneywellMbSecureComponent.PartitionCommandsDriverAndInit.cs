/*
 * Turns writes to shared properties into commands for the alarm panel wrapper held in _mbSecure,
 * and handles starting, stopping and incoming event data for the driver. Each command handler
 * checks DriverActivated first. It then looks up the target channel from the property name and
 * picks the command variant from the name's suffix. It calls one wrapper method and writes the
 * boolean result, or any exception, to the debug property. The driver on/off handler builds and
 * connects _mbSecure on a background task. A reconnection re-runs event registration, and
 * out-of-order data is split into per-channel state changes.
 */
namespace Sydefen.ComponentProvider.Components.HoneywellMbSecure
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Threading.Tasks;
    using System.Windows.Forms;

    using Sydefen.Component.Definitions;
    using Sydefen.Component.Definitions.Communication;
    using Sydefen.Definitions;
    using Sydefen.Definitions.Geometry;
    using Sydefen.Definitions.Graphics;
    using Sydefen.Definitions.HoneywellMbSecure;
    using Sydefen.Utils;
    using Sydefen.Utils.Conversion;
    using Sydefen.Utils.HoneywellMbSecure;
    using Sydefen.Utils.HoneywellMbSecure.EventMessages; 

    /// <summary>
/// The honeywell mb secure.
/// </summary>
public partial class HoneywellMbSecureComponent : SydefenComponent
{
    #region M1_Events

    #region Macros

    /// <summary>
    /// The sp handler macro start stop.
    /// </summary>
    /// <param name="value">
    /// The value.
    /// </param>
    /// <param name="timestamp">
    /// The timestamp.
    /// </param>
    /// <param name="sharedProperty">
    /// The shared property.
    /// </param>
    private void SpHandler_MacroStartStop(object value, DateTime timestamp, SharedProperty sharedProperty)
    {
        // Writes that arrive while the driver is off are dropped without a message, because
        // _mbSecure is only created when the driver is switched on.
        if (!this.DriverActivated)
        {
            return;
        }

        // The channel is looked up from the property's name together with the macro folder name. A
        // null result means no configured channel matches, so the write is reported on the debug
        // property and ignored.
        HoneywellMbSecureChannel channel = GetChannel(sharedProperty.Name, "SpNameFolderMacros");
        if (channel == null)
        {
            PrintMessageToDebugSp(string.Format("Can not determine channel from SP {0}", sharedProperty.Name));
            return;
        }

        // Only the name suffix decides between start and stop. The written value and the timestamp
        // are never read, so any write to a Start property starts the macro. A name ending in
        // neither suffix is reported and nothing is sent to the panel.
        bool newState = false;
        if (sharedProperty.Name.EndsWith("SpNameSuffix_MacrosStart"))
        {
            newState = true; // ON
        }
        else if (sharedProperty.Name.EndsWith("SpNameSuffix_MacrosStop"))
        {
            newState = false; // OFF
        }
        else
        {
            PrintMessageToDebugSp(string.Format("Can not determine macro start/stop to set from SP {0}", sharedProperty.Name));
            return;
        }

        // The wrapper reports failure in two ways: a false return with a result code and
        // description, or an exception. Both end up on the debug property, so this handler never
        // throws back to the code that raised the property change.
        try
        {
            string errorDescription;
            string debugText;
            int resultCode;

            // channel.ObjectID identifies the macro on the panel; true asks for start and false
            // for stop. The out values are only read when the call returns false.
            if (this._mbSecure.Macro_StartStop(channel.ObjectID,
                                          newState,
                                          out debugText,
                                          out errorDescription,
                                          out resultCode))
            {
                PrintMessageToDebugSp("Macro Mode start/stop command sucessfully sent.", false, true);
            }
            else
            {
                PrintMessageToDebugSp(string.Format("Macro Mode start/stop command {0} failed ({1}): ", debugText, resultCode) + errorDescription);
            }
        }
        catch (Exception e)
        {
             // The exception is logged and swallowed, so a failing command does not stop later
             // property handling.
             PrintMessageToDebugSp("Execption in the SpHandler_MacroStartStop: " + ExceptionHelper.GetaAllMessages(e));
        }
    }

    #endregion

    #region Partitions

    /// <summary>
    /// The sp handler partition clear alarm.
    /// </summary>
    /// <param name="value">
    /// The value.
    /// </param>
    /// <param name="timestamp">
    /// The timestamp.
    /// </param>
    /// <param name="sharedProperty">
    /// The shared property.
    /// </param>
    private void SpHandler_PartitionClearAlarm(object value, System.DateTime timestamp, SharedProperty sharedProperty)
    {
        // This is the same guard as in the macro handler: no partition command reaches the panel
        // while the driver is off.
        if (!this.DriverActivated)
        {
            return;
        }

        // Partition handlers pass the partitions folder name to the channel lookup. A null result
        // is reported and ends the handler before any suffix checks.
        HoneywellMbSecureChannel channel = GetChannel(sharedProperty.Name, "SpNameFolderPartitions");
        if (channel == null)
        {
            PrintMessageToDebugSp(string.Format("Can not determine channel from SP {0}", sharedProperty.Name));
            return;
        }

        // The initial All is overwritten by whichever suffix matches. The chain is tested top to
        // bottom and the first match wins. For example, a name ending in
        // SpNameSuffix_ClearAlarmFire clears only Fire alarms on this partition, while a name
        // matching no suffix is reported and sends nothing.
        AlarmTypes alarmType = AlarmTypes.All;
        if (sharedProperty.Name.EndsWith("SpNameSuffix_ClearAlarmAll"))
        {
            alarmType = AlarmTypes.All;
        }
        else if (sharedProperty.Name.EndsWith("SpNameSuffix_ClearAlarmAlways"))
        {
            alarmType = AlarmTypes.Always;
        }
        else if (sharedProperty.Name.EndsWith("SpNameSuffix_ClearAlarmFire"))
        {
            alarmType = AlarmTypes.Fire;
        }
        else if (sharedProperty.Name.EndsWith("SpNameSuffix_ClearAlarmIntruder"))
        {
            alarmType = AlarmTypes.Intruder;
        }
        else if (sharedProperty.Name.EndsWith("SpNameSuffix_ClearAlarmPanic"))
        {
            alarmType = AlarmTypes.Panic;
        }
        else if (sharedProperty.Name.EndsWith("SpNameSuffix_ClearAlarmTamper"))
        {
            alarmType = AlarmTypes.Tamper;
        }
        else if (sharedProperty.Name.EndsWith("SpNameSuffix_ClearAlarmTechnical"))
        {
            alarmType = AlarmTypes.Technical;
        }
        else
        {
            PrintMessageToDebugSp(string.Format("Can not determine alarm to clear from SP {0}", sharedProperty.Name));
            return;
        }

        try
        {
            string errorDescription;
            string debugText;
            int resultCode;

            // One clear request goes to the partition identified by ObjectID for the chosen alarm
            // type. Success means the wrapper returned true; the debug text, result code and
            // description are then not shown.
            if (this._mbSecure.Partition_ClearAlarm(channel.ObjectID,
                                                                alarmType,
                                                                out debugText,
                                                                out errorDescription,
                                                                out resultCode))
            {
                PrintMessageToDebugSp("Clear Partition Alarm command sucessfully sent.", false, true);
            }
            else
            {
                // On failure the message combines the wrapper's debug text, its numeric result
                // code and the error description, in that order.
                PrintMessageToDebugSp(string.Format("Clear Partition Alarm command {0} failed ({1}): ", debugText, resultCode) + errorDescription);
            }
        }
        catch (Exception e)
        {
            PrintMessageToDebugSp("Execption in the SpHandler_PartitionClearAlarm: " + ExceptionHelper.GetaAllMessages(e));
        }
    }

    /// <summary>
    /// The sp handler partition clear troubles.
    /// </summary>
    /// <param name="value">
    /// The value.
    /// </param>
    /// <param name="timestamp">
    /// The timestamp.
    /// </param>
    /// <param name="sharedProperty">
    /// The shared property.
    /// </param>
    private void SpHandler_PartitionClearTroubles(object value, System.DateTime timestamp, SharedProperty sharedProperty)
    {
        // Unlike the clear-alarm handler, there is no suffix check here. Any write to a property
        // routed to this handler clears troubles on the resolved partition, whatever value was
        // written.
        if (!this.DriverActivated)
        {
            return;
        }

        HoneywellMbSecureChannel channel = GetChannel(sharedProperty.Name, "SpNameFolderPartitions");
        if (channel == null)
        {
            PrintMessageToDebugSp(string.Format("Can not determine channel from SP {0}", sharedProperty.Name));
            return;
        }

        try
        {
            string errorDescription;
            string debugText;
            int resultCode;

            // The panel command takes only the partition's ObjectID. The three out values are
            // filled by the wrapper and used only for the failure message.
            if (this._mbSecure.Partition_ClearTroubles(channel.ObjectID,                                                   
                                                                out debugText,
                                                                out errorDescription,
                                                                out resultCode))
            {
                PrintMessageToDebugSp("Clear Troubles command sucessfully sent.", false, true);
            }
            else
            {
                PrintMessageToDebugSp(string.Format("Clear Troubles command {0} failed ({1}): ", debugText, resultCode) + errorDescription);
            }
        }
        catch (Exception e)
        {
             PrintMessageToDebugSp("Execption in the SpHandler_PartitionClearTroubles: " + ExceptionHelper.GetaAllMessages(e));
        }
    }

    /// <summary>
    /// The sp handler partition clear releases.
    /// </summary>
    /// <param name="value">
    /// The value.
    /// </param>
    /// <param name="timestamp">
    /// The timestamp.
    /// </param>
    /// <param name="sharedProperty">
    /// The shared property.
    /// </param>
    private void SpHandler_PartitionClearReleases(object value, System.DateTime timestamp, SharedProperty sharedProperty)
    {
        // The guard and channel lookup match the other partition handlers. Only the wrapper method
        // called below differs.
        if (!this.DriverActivated)
        {
            return;
        }

        // A null channel ends the handler with a debug message, and no command is sent.
        HoneywellMbSecureChannel channel = GetChannel(sharedProperty.Name, "SpNameFolderPartitions");
        if (channel == null)
        {
            PrintMessageToDebugSp(string.Format("Can not determine channel from SP {0}", sharedProperty.Name));
            return;
        }

        try
        {
            string errorDescription;
            string debugText;
            int resultCode;

            // Like clearing troubles, clearing releases needs no variant. Every write to the
            // routed property sends one request for this partition, and the value is ignored.
            if (this._mbSecure.Partition_ClearReleases(channel.ObjectID,                                                           
                                                            out debugText,
                                                            out errorDescription,
                                                            out resultCode))
            {
                PrintMessageToDebugSp("Clear Releases command sucessfully sent.", false, true);
            }
            else
            {
                PrintMessageToDebugSp(string.Format("Clear Releases command {0} failed ({1}): ", debugText, resultCode) + errorDescription);
            }
        }
        catch (Exception e)
        {
                PrintMessageToDebugSp("Execption in the SpHandler_PartitionClearReleases: " + ExceptionHelper.GetaAllMessages(e));
        }
    }

    /// <summary>
    /// The sp handler partition set omit state.
    /// </summary>
    /// <param name="value">
    /// The value.
    /// </param>
    /// <param name="timestamp">
    /// The timestamp.
    /// </param>
    /// <param name="sharedProperty">
    /// The shared property.
    /// </param>
    private void SpHandler_PartitionSetOmitState(object value, System.DateTime timestamp, SharedProperty sharedProperty)
    {
        // The guard is the same as for the other partition commands. Nothing is sent while the
        // driver is inactive.
        if (!this.DriverActivated)
        {
            return;
        }

        HoneywellMbSecureChannel channel = GetChannel(sharedProperty.Name, "SpNameFolderPartitions");
        if (channel == null)
        {
            PrintMessageToDebugSp(string.Format("Can not determine channel from SP {0}", sharedProperty.Name));
            return;
        }

        // Only two suffixes are accepted, each setting one OmitState value that is passed
        // unchanged to Partition_SetOmitState. Any other name is reported and nothing is sent.
        OmitState omitState = OmitState.Off;
        if (sharedProperty.Name.EndsWith("SpNameSuffix_SetOmitStateOmit"))
        {
            omitState = OmitState.Off;
        }
        else if (sharedProperty.Name.EndsWith("SpNameSuffix_SetOmitStateUnomit"))
        {
            omitState = OmitState.On;
        }
        else
        {
            PrintMessageToDebugSp(string.Format("Can not determine omit state to set from SP {0}", sharedProperty.Name));
            return;
        }

        try
        {
            string errorDescription;
            string debugText;
            int resultCode;
            
            // The chosen omit state and the partition's ObjectID are the only inputs. The result
            // is reported the same way as in the other handlers.
            if (this._mbSecure.Partition_SetOmitState(channel.ObjectID,
                                                            omitState,
                                                            out debugText,
                                                            out errorDescription,
                                                            out resultCode))
            {
                PrintMessageToDebugSp("Set Omit State command sucessfully sent.", false, true);
            }
            else
            {
                PrintMessageToDebugSp(string.Format("Set Omit State command {0} failed ({1}): ", debugText, resultCode) + errorDescription);
            }
        }
        catch (Exception e)
        {
            PrintMessageToDebugSp("Execption in the SpNameSuffix_PartitionSetOmitState: " + ExceptionHelper.GetaAllMessages(e));
        }
    }

    /// <summary>
    /// The sp handler partition set bypass state.
    /// </summary>
    /// <param name="value">
    /// The value.
    /// </param>
    /// <param name="timestamp">
    /// The timestamp.
    /// </param>
    /// <param name="sharedProperty">
    /// The shared property.
    /// </param>
    private void SpHandler_PartitionSetBypassState(object value, System.DateTime timestamp, SharedProperty sharedProperty)
    {
        // The same flow as the omit handler, but the variable set from the suffix holds a
        // BypassState.
        if (!this.DriverActivated)
        {
            return;
        }

        HoneywellMbSecureChannel channel = GetChannel(sharedProperty.Name, "SpNameFolderPartitions");
        if (channel == null)
        {
            PrintMessageToDebugSp(string.Format("Can not determine channel from SP {0}", sharedProperty.Name));
            return;
        }

        // Bypass is the starting value but is only kept when the Bypass suffix matches. A name
        // ending in neither suffix returns before anything is sent.
        BypassState omitState = BypassState.Bypass;
        if (sharedProperty.Name.EndsWith("SpNameSuffix_SetBypassStateBypass"))
        {
            omitState = BypassState.Bypass;
        }
        else if (sharedProperty.Name.EndsWith("SpNameSuffix_SetBypassStateNormal"))
        {
            omitState = BypassState.Normal;
        }
        else
        {
            PrintMessageToDebugSp(string.Format("Can not determine bypass state to set from SP {0}", sharedProperty.Name));
            return;
        }

        try
        {
            string errorDescription;
            string debugText;
            int resultCode;

            // The chosen BypassState is sent for the partition identified by ObjectID.
            if (this._mbSecure.Partition_SetBypassState(channel.ObjectID,
                                                            omitState,
                                                            out debugText,
                                                            out errorDescription,
                                                            out resultCode))
            {
                PrintMessageToDebugSp("Set Bypass State command sucessfully sent.", false, true);
            }
            else
            {
                PrintMessageToDebugSp(string.Format("Set Bypass State command {0} failed ({1}): ", debugText, resultCode) + errorDescription);
            }
        }
        catch (Exception e)
        {
            PrintMessageToDebugSp("Execption in the SpHandler_PartitionSetBypassState: " + ExceptionHelper.GetaAllMessages(e));
        }
    }

    /// <summary>
    /// The sp handler partition set alarm silence.
    /// </summary>
    /// <param name="value">
    /// The value.
    /// </param>
    /// <param name="timestamp">
    /// The timestamp.
    /// </param>
    /// <param name="sharedProperty">
    /// The shared property.
    /// </param>
    private void SpHandler_PartitionSetAlarmSilence(object value, System.DateTime timestamp, SharedProperty sharedProperty)
    {
        // As with clearing troubles, there is no suffix check. Every routed write asks the panel
        // to silence the alarm on this partition.
        if (!this.DriverActivated)
        {
            return;
        }

        HoneywellMbSecureChannel channel = GetChannel(sharedProperty.Name, "SpNameFolderPartitions");
        if (channel == null)
        {
            PrintMessageToDebugSp(string.Format("Can not determine channel from SP {0}", sharedProperty.Name));
            return;
        }

        try
        {
            string errorDescription;
            string debugText;
            int resultCode;

            // The command takes only the partition's ObjectID. The out values serve only the
            // failure message.
            if (this._mbSecure.Partition_SetAlarmSilence(channel.ObjectID,                                                         
                                                                out debugText,
                                                                out errorDescription,
                                                                out resultCode))
            {
                PrintMessageToDebugSp("Set Alarm-Silence command sucessfully sent.", false, true);
            }
            else
            {
                PrintMessageToDebugSp(string.Format("Set Alarm-Silence command {0} failed ({1}): ", debugText, resultCode) + errorDescription);
            }
        }
        catch (Exception e)
        {
            PrintMessageToDebugSp("Execption in the SpHandler_PartitionSetAlarmSilence: " + ExceptionHelper.GetaAllMessages(e));
        }
    }

    /// <summary>
    /// The sp handler partition set walk test.
    /// </summary>
    /// <param name="value">
    /// The value.
    /// </param>
    /// <param name="timestamp">
    /// The timestamp.
    /// </param>
    /// <param name="sharedProperty">
    /// The shared property.
    /// </param>
    private void SpHandler_PartitionSetWalkTest(object value, System.DateTime timestamp, SharedProperty sharedProperty)
    {
        if (!this.DriverActivated)
        {
            return;
        }

        HoneywellMbSecureChannel channel = GetChannel(sharedProperty.Name, "SpNameFolderPartitions");
        if (channel == null)
        {
            PrintMessageToDebugSp(string.Format("Can not determine channel from SP {0}", sharedProperty.Name));
            return;
        }

        // The Start suffix maps to true and the Stop suffix to false. Any other name is reported
        // and no walk-test command is sent.
        bool newState = false;
        if (sharedProperty.Name.EndsWith("SpNameSuffix_SetWalkTestStart"))
        {
            newState = true; // On
        }
        else if (sharedProperty.Name.EndsWith("SpNameSuffix_SetWalkTestStop"))
        {
            newState = false; // Off
        }
        else
        {
            PrintMessageToDebugSp(string.Format("Can not determine walk test state to set from SP {0}", sharedProperty.Name));
            return;
        }

        try
        {
            string errorDescription;
            string debugText;
            int resultCode;

            // The boolean goes straight to the wrapper: true starts and false stops the walk test
            // for this partition.
            if (this._mbSecure.Partition_SetWalkTest(channel.ObjectID,
                                                        newState,
                                                        out debugText,
                                                        out errorDescription,
                                                        out resultCode))
            {
                PrintMessageToDebugSp("Set walk test State command sucessfully sent.", false, true);
            }
            else
            {
                PrintMessageToDebugSp(string.Format("Set walk test State command {0} failed ({1}): ", debugText, resultCode) + errorDescription);
            }
        }
        catch (Exception e)
        {
             PrintMessageToDebugSp("Execption in the SpHandler_PartitionSetWalkTest: " + ExceptionHelper.GetaAllMessages(e));
        }
    }

    #endregion

    #region AccessPoint

   
    /// <summary>
    /// The sp handler access point range test.
    /// </summary>
    /// <param name="value">
    /// The value.
    /// </param>
    /// <param name="timestamp">
    /// The timestamp.
    /// </param>
    /// <param name="sharedProperty">
    /// The shared property.
    /// </param>
    private void SpHandler_AccessPointRangeTest(object value, DateTime timestamp, SharedProperty sharedProperty)
    {
        // The guard is the same as in the partition handlers. The command goes to the access point
        // identified by the resolved channel.
        if (!this.DriverActivated)
        {
            return;
        }

        HoneywellMbSecureChannel channel = GetChannel(sharedProperty.Name, "SpNameFolderPartitions");
        if (channel == null)
        {
            PrintMessageToDebugSp(string.Format("Can not determine channel from SP {0}", sharedProperty.Name));
            return;
        }

        // The Start suffix gives true and the Stop suffix gives false. An unmatched name is
        // reported and ends the handler before the panel is called.
        bool newState = false;
        if (sharedProperty.Name.EndsWith("SpNameSuffix_AccessPoint_RangeTestStart"))
        {
            newState = true; // On
        }
        else if (sharedProperty.Name.EndsWith("SpNameSuffix_AccessPoint_RangeTestStop"))
        {
            newState = false; // Off
        }
        else
        {
            PrintMessageToDebugSp(string.Format("Can not determine range test state to set from SP {0}", sharedProperty.Name));
            return;
        }

        try
        {
            string errorDescription;
            string debugText;
            int resultCode;

            // The range-test state is sent for channel.ObjectID. Success and failure are logged
            // like the partition commands.
            if (_mbSecure.AccessPoint_SetRangeTest(channel.ObjectID,
                                                        newState,
                                                        out debugText,
                                                        out errorDescription,
                                                        out resultCode))
            {
                PrintMessageToDebugSp("Set range test State command sucessfully sent.", false, true);
            }
            else
            {
                PrintMessageToDebugSp(string.Format("Set range test State command {0} failed ({1}): ", debugText, resultCode) + errorDescription);
            }
        }
        catch (Exception e)
        {
             PrintMessageToDebugSp("Execption in the SpHandler_AccessPointRangeTest: " + ExceptionHelper.GetaAllMessages(e));
        }
    }

    #endregion
    
    #region Debug

    /// <summary>
    /// The sp handler debug verbose.
    /// </summary>
    /// <param name="value">
    /// The value.
    /// </param>
    /// <param name="timestamp">
    /// The timestamp.
    /// </param>
    /// <param name="sharedProperty">
    /// The shared property.
    /// </param>
    private void SPHandler_DebugVerbose(object value, System.DateTime timestamp, SharedProperty sharedProperty)
    {
        // Values that are not boolean are ignored and leave Verbose as it was. This handler does
        // not check DriverActivated, so verbosity can be changed while the driver is off.
        if (SydefenValueChecker.IsBoolean(value))
        {
            this.Verbose = SydefenValueConverter.ConvertToBooleanDotNetType(value);
        }
    }

    /// <summary>
    /// The sp handler debug events.
    /// </summary>
    /// <param name="value">
    /// The value.
    /// </param>
    /// <param name="timestamp">
    /// The timestamp.
    /// </param>
    /// <param name="sharedProperty">
    /// The shared property.
    /// </param>
    private void SPHandler_DebugEvents(object value, System.DateTime timestamp, SharedProperty sharedProperty)
    {
        // Same pattern as the verbose handler: only a boolean value changes EventDebug, and
        // anything else is silently ignored.
        if (SydefenValueChecker.IsBoolean(value))
        {
            this.EventDebug = SydefenValueConverter.ConvertToBooleanDotNetType(value);
        }
    }

    /// <summary>
    /// The sp handler request all states.
    /// </summary>
    /// <param name="value">
    /// The value.
    /// </param>
    /// <param name="timestamp">
    /// The timestamp.
    /// </param>
    /// <param name="sharedProperty">
    /// The shared property.
    /// </param>
    private void SPHandler_RequestAllStates(object value, System.DateTime timestamp, SharedProperty sharedProperty)
    {
        // The value, the timestamp and DriverActivated are not checked here. Any write to this
        // property asks for a full status update, passing true to InitiateStatusUpdate.
        this.InitiateStatusUpdate(true);
    }
    #endregion
    #region Driver

    /// <summary>
    /// The sp handler cyclic state request.
    /// </summary>
    /// <param name="value">
    /// The value.
    /// </param>
    /// <param name="timestamp">
    /// The timestamp.
    /// </param>
    /// <param name="sharedProperty">
    /// The shared property.
    /// </param>
    private void SPHandler_CyclicStateRequest(object value, System.DateTime timestamp, SharedProperty sharedProperty)
    {
        // Non-boolean writes are ignored. A boolean value is copied into CyclicStateRequests
        // whether or not the driver is active.
        if (SydefenValueChecker.IsBoolean(value))
        {
            bool cyclicStateRequests = SydefenValueConverter.ConvertToBooleanDotNetType(value);
            this.CyclicStateRequests = cyclicStateRequests;
        }
    }

       /// <summary>
    /// The sp handler driver on off.
    /// </summary>
    /// <param name="value">
    /// The value.
    /// </param>
    /// <param name="timestamp">
    /// The timestamp.
    /// </param>
    /// <param name="sharedProperty">
    /// The shared property.
    /// </param>
    private void SPHandler_DriverOnOff(object value, System.DateTime timestamp, SharedProperty sharedProperty)
    {
        // Only a change of state does any work. Switching on while already on, or off while
        // already off, starts no task. Init and cleanup run on a task-pool thread, so this handler
        // returns before the connection attempt or cleanup has finished.
        if (SydefenValueChecker.IsBoolean(value))
        {
            bool driverActivated = SydefenValueConverter.ConvertToBooleanDotNetType(value);
            if (driverActivated && (!this.DriverActivated))
            {
                Task.Factory.StartNew(() => this.InitHoneywellMbSecure());
                
            }
            else if ((!driverActivated) && this.DriverActivated)
            {
                Task.Factory.StartNew(() => this.CleanUp());
            }
            
            // Every boolean write sets the flag, including repeats of the current state, which
            // leave it unchanged.
            this.DriverActivated = driverActivated;
        }
    }

    /// <summary>
    /// The init honeywell mb secure.
    /// </summary>
    private void InitHoneywellMbSecure()
    {
        // Start and end of init are traced with the component name. Environment.TickCount gives
        // the elapsed time in milliseconds for the closing trace line.
        SimpleTrace.Info("Component Init started: " + this.Name);
        int startTick = Environment.TickCount;
        // Reset at the start of each init, so a value left by an earlier stop does not carry over
        // into this run.
        this.StopRequested = false;
           
        try
        {
            // A new wrapper is built on every activation from the configured IP, port, user,
            // password and keep-alive interval. The port is cast to ushort for the wrapper's
            // constructor.
            this._mbSecure = new HoneywellMbSecureWrapper(this._Property_Ip, (ushort) this._Property_Port,this._Property_User,this._Property_Password,this._Property_ConnectionCheckAndKeepAliveIntervall);
            // The handlers are attached before Connect, so events raised during the first
            // connection attempt already reach this component.
            this._mbSecure.OnDebugMessage += this.MbSecureOnOnDebugMessage;
            this._mbSecure.OnConnection += this._mbSecure_OnConnection;
            this._mbSecure.OnOutOfOrderData += this._mbSecure_OnOutOfOrderData;
            this._mbSecure.OnReConnection += this._mbSecure_OnReConnection;
            // Sending null clears the driver state property while the connection is being tried.
            this._spOutDriverState.SendValue(null);
            
            PrintMessageToDebugSp("Initializing component.");

            string connectionResult;
            int connectionResultCode;
            // A false return means the connection failed. The result code and text are logged and
            // the driver state is set to false. On success nothing is sent here.
            if (!this._mbSecure.Connect(out connectionResult, out connectionResultCode))
            {
                PrintMessageToDebugSp("Init failed: (" + connectionResultCode.ToString() + ") " + connectionResult);
                this._spOutDriverState.SendValue(false);
            }

        }
        catch (Exception excpt)
        {
            // Only the top-level exception message is logged, both to the debug property and to
            // the trace. DriverActivated is not reset here.
            PrintMessageToDebugSp("Error initializing HoneywellMbSecure: " + excpt.Message);
            SimpleTrace.Error("Component Init exception: " + this.Name + " -> " + excpt.Message);
        }

        // The elapsed time is the difference of two TickCount readings. For example, a start of
        // 5000 and an end of 5420 logs 420ms.
        SimpleTrace.Info(string.Format("Component Init done: {0} -> {1}ms", this.Name, (Environment.TickCount - startTick)));
    }

    #endregion
    #region Mbsecure events

    /// <summary>
    /// The mb secure on reconnection.
    /// </summary>
    /// <param name="Args">
    /// The args.
    /// </param>
    private void _mbSecure_OnReConnection(HoneywellMbSecureReconnectionEventArgs Args)
    {
        // After a reconnection the event subscriptions are set up again, so state changes keep
        // arriving on the new connection.
        PrintMessageToDebugSp("Perform event registration after reconnection. ", true);
        InitiateEventRegistration();
    }

    /// <summary>
    /// The mb secure on on out of order data received.
    /// </summary>
    /// <param name="args">
    /// The args.
    /// </param>
    private void _mbSecure_OnOutOfOrderData(HoneywellMbSecureOutOfOrderDataReceivedEventArgs args)
    {
        // The decoded message is always logged first. When Events is null, nothing else happens.
        PrintMessageToDebugSp("Out of order data received: " + args.DecodedMessage, false, false, true);
        if (args.Events != null)
        {
            foreach (EventList e in args.Events.EventList)
            {
                try
                {
                    // The event type is split on '/'. For a type a/b/c/Z/S.T, segment 3 gives the
                    // zone id Z, and segment 4 split on '.' gives state S and sub-state T.
                    string[] eventSplit = e.EventType.Split('/');
                    string zoneId = "";

                    // More than four segments are needed so that index 4 exists. Shorter event
                    // types are skipped without a message.
                    if (eventSplit.Length > 4)
                    {
                        zoneId = eventSplit[3];
                        HoneywellMbSecureChannel channel = GetChannel(zoneId);
                        if (channel != null)
                        {
                            // If the fifth segment has no dot, index 1 is out of range. The
                            // exception is caught below, which logs the event type and continues
                            // with the next event.
                            string[] eventSplit4 = eventSplit[4].Split('.');
                            string state = eventSplit4[0];
                            string subState = eventSplit4[1];

                            // The channel and the two state strings are passed on to HandleEvent,
                            // which applies the change for that channel.
                            HandleEvent(channel, state, subState);
                        }
                        else
                        {
                            PrintMessageToDebugSp("channel not found for id " + e.Id.ToString(), true);
                        }
                    }

                }
                catch
                {
                    // The catch is per event, so one malformed entry does not stop the rest of the
                    // list from being handled.
                    PrintMessageToDebugSp("Exception on event handling: " + e.EventType, true);
                }
            }
        }
    }

    #endregion

    #endregion
}
}
