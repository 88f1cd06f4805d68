/*
 * Registers one door's shared properties under names built from its channel, access point, access
 * point owner and a suffix, and drives the component's lifecycle hooks and incoming property
 * writes. AddDoorSps wires six door command properties to two handlers (block state and latch
 * state) and adds the remaining typed state properties with no handler. AfterLoad links each
 * channel to its shared property ID, restores the driver flags, loads runtime values and builds
 * the channel map. TurnOn and AfterLoad copy the driver flags from stored settings; Dispose and
 * TurnOff start CleanUp on a background task. TriggerValue lets the base class handle a write
 * first and only falls back to its own per-name handlers when the base returns false.
 */
using Sydefen.Definitions;
using System;
using Sydefen.Definitions.HoneywellMbSecure;

namespace Sydefen.ComponentProvider.Components.HoneywellMbSecure
{
    public partial class HoneywellMbSecureComponent
    {
        #region Channel Handling
        /// <summary>
        /// Every call builds its name from the same three channels, so two doors that produce the
        /// same name through GetSpNameFromDoorChannelName would register the same name twice. The
        /// first six entries pass a single object parameter type and a handler. Block and unblock
        /// both go to SpHandler_DoorSetBlockState, and the four latch commands all go to
        /// SpHandler_DoorSetLatchState, so those handlers must tell the commands apart themselves.
        /// All later entries pass only a value type, bool or string, and no handler.
        /// </summary>
        private void AddDoorSps( HoneywellMbSecureChannel ch, HoneywellMbSecureChannel accessPoint, HoneywellMbSecureChannel accessPointOwner)
        {
            SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromDoorChannelName( ch, accessPoint, accessPointOwner, HoneywellMbSecureConstants.SpNameSuffix_DoorSetBlockStateBlock), null, new Type[] { typeof( object) }, SpHandler_DoorSetBlockState);
            SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromDoorChannelName( ch, accessPoint, accessPointOwner, HoneywellMbSecureConstants.SpNameSuffix_DoorSetBlockStateUnBlock), null, new Type[] { typeof( object) }, SpHandler_DoorSetBlockState);
            SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromDoorChannelName( ch, accessPoint, accessPointOwner, HoneywellMbSecureConstants.SpNameSuffix_DoorSetLatchStateLatch), null, new Type[] { typeof( object) }, SpHandler_DoorSetLatchState);
            SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromDoorChannelName( ch, accessPoint, accessPointOwner, HoneywellMbSecureConstants.SpNameSuffix_DoorSetLatchStatePermanentLatch), null, new Type[] { typeof( object) }, SpHandler_DoorSetLatchState);
            SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromDoorChannelName( ch, accessPoint, accessPointOwner, HoneywellMbSecureConstants.SpNameSuffix_DoorSetLatchStateUnLatch), null, new Type[] { typeof( object) }, SpHandler_DoorSetLatchState);
            SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromDoorChannelName( ch, accessPoint, accessPointOwner, HoneywellMbSecureConstants.SpNameSuffix_DoorSetLatchStatePermanentUnLatch), null, new Type[] { typeof( object) }, SpHandler_DoorSetLatchState);
            // From here on, each summary state of type string is followed by one bool flag per
            // possible value, e.g. LatchState plus LatchStateLatch, LatchStatePermanentLatch,
            // LatchStatePermanentUnlatch and LatchStateUnlatch, so whatever writes these must keep
            // the string and its flags in step.
            SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromDoorChannelName( ch, accessPoint, accessPointOwner, HoneywellMbSecureConstants.SpNameSuffix_ReleasesStateSingle), typeof(bool), null, null, null);
            SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromDoorChannelName( ch, accessPoint, accessPointOwner, HoneywellMbSecureConstants.SpNameSuffix_OmitState), typeof(bool), null, null, null);
            SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromDoorChannelName( ch, accessPoint, accessPointOwner, HoneywellMbSecureConstants.SpNameSuffix_BypassState), typeof(bool), null, null, null);
            SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromDoorChannelName( ch, accessPoint, accessPointOwner, HoneywellMbSecureConstants.SpNameSuffix_TamperState), typeof(bool), null, null, null);
            SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromDoorChannelName( ch, accessPoint, accessPointOwner, HoneywellMbSecureConstants.SpNameSuffix_BlockState), typeof(bool), null, null, null);
            SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromDoorChannelName( ch, accessPoint, accessPointOwner, HoneywellMbSecureConstants.SpNameSuffix_LatchState), typeof(string), null, null, null);
            SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromDoorChannelName( ch, accessPoint, accessPointOwner, HoneywellMbSecureConstants.SpNameSuffix_LatchStateLatch), typeof(bool), null, null, null);
            SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromDoorChannelName( ch, accessPoint, accessPointOwner, HoneywellMbSecureConstants.SpNameSuffix_LatchStatePermanentLatch), typeof(bool), null, null, null);
            SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromDoorChannelName( ch, accessPoint, accessPointOwner, HoneywellMbSecureConstants.SpNameSuffix_LatchStatePermanentUnlatch), typeof(bool), null, null, null);
            SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromDoorChannelName( ch, accessPoint, accessPointOwner, HoneywellMbSecureConstants.SpNameSuffix_LatchStateUnlatch), typeof(bool), null, null, null);
            SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromDoorChannelName( ch, accessPoint, accessPointOwner, HoneywellMbSecureConstants.SpNameSuffix_LatchPhysicalState), typeof(string), null, null, null);
            SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromDoorChannelName( ch, accessPoint, accessPointOwner, HoneywellMbSecureConstants.SpNameSuffix_LatchPhysicalStateNormal), typeof(bool), null, null, null);
            SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromDoorChannelName( ch, accessPoint, accessPointOwner, HoneywellMbSecureConstants.SpNameSuffix_LatchPhysicalStateRelease), typeof(bool), null, null, null);
            SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromDoorChannelName( ch, accessPoint, accessPointOwner, HoneywellMbSecureConstants.SpNameSuffix_BlockSenseState), typeof(string), null, null, null);
            SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromDoorChannelName( ch, accessPoint, accessPointOwner, HoneywellMbSecureConstants.SpNameSuffix_BlockSenseStateBlock), typeof(bool), null, null, null);
            SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromDoorChannelName( ch, accessPoint, accessPointOwner, HoneywellMbSecureConstants.SpNameSuffix_BlockSenseStateFault), typeof(bool), null, null, null);
            SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromDoorChannelName( ch, accessPoint, accessPointOwner, HoneywellMbSecureConstants.SpNameSuffix_BlockSenseStateUnblock), typeof(bool), null, null, null);
            SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromDoorChannelName( ch, accessPoint, accessPointOwner, HoneywellMbSecureConstants.SpNameSuffix_BlockSenseStateUnknown), typeof(bool), null, null, null);
            SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromDoorChannelName( ch, accessPoint, accessPointOwner, HoneywellMbSecureConstants.SpNameSuffix_BoltSenseState), typeof(string), null, null, null);
            SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromDoorChannelName( ch, accessPoint, accessPointOwner, HoneywellMbSecureConstants.SpNameSuffix_BoltSenseStateBolt), typeof(bool), null, null, null);
            SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromDoorChannelName( ch, accessPoint, accessPointOwner, HoneywellMbSecureConstants.SpNameSuffix_BoltSenseStateBoltRestore), typeof(bool), null, null, null);
            SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromDoorChannelName( ch, accessPoint, accessPointOwner, HoneywellMbSecureConstants.SpNameSuffix_BoltSenseStateFault), typeof(bool), null, null, null);
            SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromDoorChannelName( ch, accessPoint, accessPointOwner, HoneywellMbSecureConstants.SpNameSuffix_BoltSenseStateUnknown), typeof(bool), null, null, null);
            SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromDoorChannelName( ch, accessPoint, accessPointOwner, HoneywellMbSecureConstants.SpNameSuffix_DoorSenseState), typeof(string), null, null, null);
            SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromDoorChannelName( ch, accessPoint, accessPointOwner, HoneywellMbSecureConstants.SpNameSuffix_DoorSenseStateClosed), typeof(bool), null, null, null);
            SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromDoorChannelName( ch, accessPoint, accessPointOwner, HoneywellMbSecureConstants.SpNameSuffix_DoorSenseStateFault), typeof(bool), null, null, null);
            SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromDoorChannelName( ch, accessPoint, accessPointOwner, HoneywellMbSecureConstants.SpNameSuffix_DoorSenseStateOpen), typeof(bool), null, null, null);
            SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromDoorChannelName( ch, accessPoint, accessPointOwner, HoneywellMbSecureConstants.SpNameSuffix_DoorSenseStateUnknown), typeof(bool), null, null, null);
            SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromDoorChannelName( ch, accessPoint, accessPointOwner, HoneywellMbSecureConstants.SpNameSuffix_LatchSenseState), typeof(string), null, null, null);
            SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromDoorChannelName( ch, accessPoint, accessPointOwner, HoneywellMbSecureConstants.SpNameSuffix_LatchSenseStateFault), typeof(bool), null, null, null);
            SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromDoorChannelName( ch, accessPoint, accessPointOwner, HoneywellMbSecureConstants.SpNameSuffix_LatchSenseStateLatch), typeof(bool), null, null, null);
            SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromDoorChannelName( ch, accessPoint, accessPointOwner, HoneywellMbSecureConstants.SpNameSuffix_LatchSenseStateUnknown), typeof(bool), null, null, null);
            SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromDoorChannelName( ch, accessPoint, accessPointOwner, HoneywellMbSecureConstants.SpNameSuffix_LatchSenseStateUnlatch), typeof(bool), null, null, null);
            SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromDoorChannelName( ch, accessPoint, accessPointOwner, HoneywellMbSecureConstants.SpNameSuffix_TroubleDoorHeldOpen), typeof(bool), null, null, null);
            SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromDoorChannelName( ch, accessPoint, accessPointOwner, HoneywellMbSecureConstants.SpNameSuffix_TroubleDoorHeldOpenPreWarn), typeof(bool), null, null, null);
            SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromDoorChannelName( ch, accessPoint, accessPointOwner, HoneywellMbSecureConstants.SpNameSuffix_TroubleLockError), typeof(bool), null, null, null);
        }

        /// <summary>
        /// The base class runs first, so anything it loads is in place before the channels and
        /// flags below read it.
        /// </summary>
        public override void AfterLoad()
        {
            base.AfterLoad();
            // Matches each channel to a shared property by the channel's Name used as the internal
            // name. When no match exists, the channel's SPID is left as it was rather than
            // cleared.
            foreach (HoneywellMbSecureChannel hmCh in this._Property_Channels.Values)
            {
                Sydefen.Component.Definitions.Communication.SharedProperty sp = this.SharedProperties.GetSharedPropertyByInternalName(hmCh.Name);
                if (sp != null) hmCh.SPID = sp.SPID;
            }
            
            // Copies the stored settings into the runtime flags, the same two assignments TurnOn
            // makes after a restart.
            DriverActivated = _Property_DriverOnOff;
            CyclicStateRequests = _Property_CyclicStateRequests;

            // Runs after the SPID loop, so any SPID that RuntimeValuesLoad or FillChannelMap reads
            // from a channel has already been assigned.
            RuntimeValuesLoad();
            FillChannelMap();
        }

        /// <summary>
        /// CleanUp is started on a task and not awaited, so base.Dispose runs at once and CleanUp
        /// may still be running after Dispose returns.
        /// </summary>
        public override void Dispose()
        {
            System.Threading.Tasks.Task.Factory.StartNew(() => { this.CleanUp(); });
            base.Dispose();
        }

        /// <summary>
        /// The base class is turned on before the flags are set, and both flags come from stored
        /// settings, so a prior TurnOff does not carry over into the new session.
        /// </summary>
        public override void TurnOn()
        {
            base.TurnOn();
            DriverActivated = _Property_DriverOnOff;
            CyclicStateRequests = _Property_CyclicStateRequests;
        }

        /// <summary>
        /// As in Dispose, CleanUp runs on a separate task while base.TurnOff proceeds without
        /// waiting for it.
        /// </summary>
        public override void TurnOff()
        {
            System.Threading.Tasks.Task.Factory.StartNew(() => { this.CleanUp(); });
            base.TurnOff();
        }

        /// <summary>
        /// The result is true when either the base class or one of the handlers below accepted the
        /// value. Names the base does not handle and that match no case fall through and return
        /// false, leaving errorMessage as the base left it.
        /// </summary>
        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            bool useBase = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);
            if (!useBase)
            {
                // The names must match exactly, including the spelling
                // ConnectionCheckAndKeepAliveIntervall. A name handled by the base class never
                // reaches these cases even if it appears here.
                switch (sInternalPropertyName)
                {
                    case "Channels": useBase = this.TriggerChannelsChanged(value, ref errorMessage);
                        break;                      
                    case "CyclicStateRequests": useBase = this.Trigger_CyclicStateRequests(value, ref errorMessage);
                        break;                      
                    case "Ip": useBase = this.TriggerIp(value, ref errorMessage);
                        break;                      
                    case "Port": useBase = this.TriggerPort(value, ref errorMessage);
                        break;                      
                    case "User": useBase = this.TriggerUser(value, ref errorMessage);
                        break;                      
                    case "Password": useBase = this.TriggerPassword(value, ref errorMessage);
                        break;                      
                    case "DriverOnOff": useBase = this.TriggerDriverOnOff(value, ref errorMessage);
                        break;                      
                    case "StateRequestInterval": useBase = this.TriggerStateRequestInterval(value, ref errorMessage);
                        break;
                    case "ConnectionCheckAndKeepAliveIntervall": useBase = this.TriggerConnectionCheckAndKeepAliveIntervall(value, ref errorMessage);
                        break;
                }
            }

            return useBase;
        }

        /*
         * Typspezifische Property-Trigger-Übersetzungen und attribut Validitätsprüfungen.
        */
        private bool TriggerConnectionCheckAndKeepAliveIntervall(object Value, ref string ErrorMessage)
        {
            // The conversion runs before the assignment, so on failure the field keeps its
            // previous value.
            bool bOk = false;
            try
            {
                // Convert.ToInt32 turns null into 0 and rounds a double to even, so 2.5 is stored
                // as 2. A string such as "abc" throws FormatException and "3000000000" throws
                // OverflowException, and both are caught below. The value is not range-checked, so
                // -5 is stored as -5.
                this._Property_ConnectionCheckAndKeepAliveIntervall = System.Convert.ToInt32(Value);
                bOk = true;
            }
            catch (System.Exception e)
            {
                // The full exception, stack trace included, goes to the trace. Only the short
                // message is passed back to the caller through ErrorMessage.
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }
            return bOk;
        }
        /// <summary>
        /// Same conversion and failure rules as the keep-alive interval handler. A null value
        /// stores 0, and a negative number is stored unchanged.
        /// </summary>
        private bool TriggerStateRequestInterval(object Value, ref string ErrorMessage)
        {
            bool bOk = false;
            try
            {
                // The field changes only if the conversion succeeds. A failed write leaves the
                // previous interval in place and returns false.
                this._Property_StateRequestInterval = System.Convert.ToInt32(Value);
                bOk = true;
            }
            catch (System.Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }
            return bOk;
        }
        /// <summary>
        /// Convert.ToString stores a null value as an empty string instead of failing, and a
        /// non-string value is stored in its ToString form. The text is not checked as an address
        /// here.
        /// </summary>
        private bool TriggerIp(object Value, ref string ErrorMessage)
        {
            bool bOk = false;
            try
            {
                // Because this conversion seldom throws, this handler returns true for nearly any
                // input, unlike the integer handlers.
                this._Property_Ip = System.Convert.ToString(Value);
                bOk = true;
            }
            catch (System.Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }
            return bOk;
        }
        /// <summary>
        /// Uses the same Int32 conversion as the interval handlers. Any Int32 is accepted, so 70000
        /// is stored even though it lies outside the 0 to 65535 port range.
        /// </summary>
        private bool TriggerPort(object Value, ref string ErrorMessage)
        {
            bool bOk = false;
            try
            {
                // On a FormatException or OverflowException the old port stays in place, and the
                // caller gets false together with the exception message.
                this._Property_Port = System.Convert.ToInt32(Value);
                bOk = true;
            }
            catch (System.Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }
            return bOk;
        }
        #endregion
    }
}
