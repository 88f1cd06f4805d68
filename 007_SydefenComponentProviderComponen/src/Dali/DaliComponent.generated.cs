/*
 * Gives the DALI component its display names for dynamic shared properties, its handling of
 * configuration writes, and its reactions to per-channel trigger and battery-info properties.
 * GetAdditionalInfo maps a property name's suffix to a translation key and copies the resulting
 * display name onto the live shared property. TriggerValue lets the base class try a write first,
 * then routes each known internal name to a setter that converts the value and stores it in a
 * backing field. A new channel list goes through TriggerChannels, which rebuilds the dynamic
 * shared properties under _lockOutputList with SetDynamicSharedProperties and then persists
 * _PropertyChannels. The SPHandler_ callbacks run on thread-pool tasks, find the channel in
 * _PropertyChannels that a property belongs to, and either start a test or repack a battery
 * reading before ProcessResponse.
 */
using System;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.Info;
using Sydefen.DataPackets;
using Sydefen.Definitions.Mailer;
using Sydefen.Definitions.Dali;
using Sydefen.Definitions.Common;
using Sydefen.ComponentModel;
using Sydefen.Definitions.EnumsExtender;
using Sydefen.LayerModel.Layer1.Smpl;
using Sydefen.LayerModel.Layer2.DaliSmpl;
using Sydefen.Utils.Editor;
using Sydefen.ComponentProvider.Components.Dali.Features.TestLog;
using Sydefen.Component.Definitions.Common.CommunicationUpdateUtils;
using System.Linq;
using Sydefen.Utils.Conversion;
using Sydefen.Utils.Generics;
using System.Threading.Tasks;
using System.Threading;
using Timer = System.Timers.Timer;

namespace Sydefen.ComponentProvider.Components.Dali
{
    public partial class DaliComponent : SydefenComponent, IDataStoreAccess, IDataConfigAccess
    {
        #region uOverride for display name

        /// <summary>
        /// Fills spinf.DisplayName from the suffix of a dynamic property name, using
        /// TranslateDynSpName with a per-suffix translation key. The branches form one else-if
        /// chain, so the first matching suffix wins. Most suffixes begin with '#', so
        /// "#DeviceTestLog" does not match a name ending in "#DevicePrintTestLog".
        /// </summary>
        public override void GetAdditionalInfo(string spName, SharedPropertyInfo spinf)
        {
            // A null or empty name, or no info object to fill, leaves everything unchanged.
            if (string.IsNullOrEmpty(spName) || spinf == null) return;


            // The live property is looked up before any branch runs. The final step copies
            // spinf.DisplayName onto it whenever that name is non-empty. This also happens when no
            // suffix matched but spinf already carried a display name.
            var sp = SharedProperties.GetSharedPropertyByInternalName(spName);

            if (spName.EndsWith("#DeviceBatteryChargeState"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Dali.ChannelSuffixBatChargeState");
            }
            else if (spName.EndsWith("#DeviceBatteryDischargeTime"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Dali.ChannelSuffixBatDischargeTime");
            }
            else if (spName.EndsWith("#DeviceLastTestOk"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Dali.ChannelSuffixLastTestResult");
            }
            else if (spName.EndsWith("#DevicePerformingBattCheck"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Dali.ChannelSuffixPerformingBatCheck");
            }
            else if (spName.EndsWith("#DevicePerformingDurationTest"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Dali.ChannelSuffixPerformingDurationTest");
            }
            else if (spName.EndsWith("#DevicePerformingFunctionalTest"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Dali.ChannelSuffixPerformingFunctionalTest");
            }
            else if (spName.EndsWith("#DevicePerformingPartialDurationTest"))
            {
                spinf.DisplayName =
                    TranslateDynSpName(spName, "Dali.ChannelSuffixPerformingPartialDurationTest");
            }
            else if (spName.EndsWith("#DeviceResultBatteryDefect"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Dali.ChannelSuffixResultBatDefect");
            }
            else if (spName.EndsWith("#DeviceResultDefect"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Dali.ChannelSuffixResultDefect");
            }
            else if (spName.EndsWith("#DeviceResultDurationFailed"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Dali.ChannelSuffixResultDurationTestFailed");
            }
            else if (spName.EndsWith("#DeviceResultDurationTestNotStartedInTime"))
            {
                spinf.DisplayName =
                    TranslateDynSpName(spName, "Dali.ChannelSuffixResultDurationTestNotStartedInTime");
            }
            else if (spName.EndsWith("#DeviceResultDurationToLow"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Dali.ChannelSuffixResultDurationToLow");
            }
            else if (spName.EndsWith("#DeviceResultFunctionalFailed"))
            {
                spinf.DisplayName =
                    TranslateDynSpName(spName, "Dali.ChannelSuffixResultFunctionalTestFailed");
            }
            else if (spName.EndsWith("#DeviceResultFunctionalTestNotStartedInTime"))
            {
                spinf.DisplayName =
                    TranslateDynSpName(spName, "Dali.ChannelSuffixResultFunctionalTestNotStartedInTime");
            }
            else if (spName.EndsWith("#DeviceResultLampDefect"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Dali.ChannelSuffixResultLampDefect");
            }
            else if (spName.EndsWith("#SpSuffixResultPartialDurationFailed"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Dali.ChannelSuffixPartialDurationFailed");
            }
            else if (spName.EndsWith("#DeviceTriggerBattCheck"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Dali.ChannelSuffixTriggerBatStateCheck");
            }
            else if (spName.EndsWith("#DeviceTriggerDurationTest"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Dali.ChannelSuffixTriggerDurationTest");
            }
            else if (spName.EndsWith("#DeviceTriggerFunctionalTest"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Dali.ChannelSuffixTriggerFunctionalTest");
            }
            else if (spName.EndsWith("#DeviceTriggerPartialDurationTest"))
            {
                spinf.DisplayName =
                    TranslateDynSpName(spName, "Dali.ChannelSuffixTriggerPartialDurationTest");
            }
            else if (spName.EndsWith("#DeviceTriggerStop"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Dali.ChannelSuffixTriggerStop");
            }
            else if (spName.EndsWith("#DeviceInfo"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Dali.ChannelSuffixInfo");
            }
            else if (spName.EndsWith("#DeviceOperatingTime"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Dali.ChannelSuffixOperatingTime");
            }
            else if (spName.EndsWith("#DeviceTestLog"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Dali.ChannelSuffixTestLog");
            }
            else if (spName.EndsWith("#DevicePrintTestLog"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Dali.ChannelSuffixPrintTestLog");
            }
            else if (spName.EndsWith("#GatewaySendCmdToGateway"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Dali.GatewaySuffixTestTrigger");
            }
            else if (spName.EndsWith("#GatewayResponseFromGateway"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Dali.GatewaySuffixTestResult");
            }
            else if (spName.EndsWith("#GatewayTestState"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Dali.GatewaySuffixTestState");
            }
            else if (spName.EndsWith("DeviceUi"))
            {
                // Unlike its neighbours, this test has no leading '#', so any name that ends in
                // DeviceUi matches here whatever comes before it. Names ending in the '#'-prefixed
                // gateway suffixes above are caught earlier.
                spinf.DisplayName = TranslateDynSpName(spName, "Dali.GatewaySuffixDeviceUi");
            }
            else if (spName.EndsWith("#SpSuffixDeviceTestTrigger"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Dali.DeviceSuffixTestTrigger");
            }
            else if (spName.EndsWith("#SpSuffixDeviceTestResult"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Dali.DeviceSuffixTestResult");
            }
            else if (spName.EndsWith("#SpSuffixDeviceTestState"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Dali.DeviceSuffixTestState");
            }
            else if (spName.EndsWith("#SpSuffixDeviceBatteryInfo"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Dali.DeviceSuffixBatteryInfo");
            }
            else if (spName.EndsWith("#SpSuffixDeviceConverterDataRequest"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Dali.DeviceSuffixConverterDataRequest");
            }

            //Overwrite the displayname of sp, if found
            if (sp != null && !string.IsNullOrEmpty(spinf.DisplayName)) sp.DisplayName = spinf.DisplayName;
        }
        #endregion

        #region uTriggerHandler
        /// <summary>
        /// Returns true only if the base class or one of the setters below accepted the value. On
        /// failure, errorMessage holds the reason, either the exception message or its full text
        /// depending on the setter.
        /// </summary>
        public override bool TriggerValue(String sInternalPropertyName, Object value, ref String errorMessage)
        {
            // The base class gets the first chance at every name, so a name it accepts never
            // reaches the DALI-specific setters.
            bool retVal = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);
            if (!retVal)
            {
                // An internal name matched by no case leaves retVal false, and errorMessage is
                // left as the base call set it.
                switch (sInternalPropertyName)
                {
                    case "DaliChannels": retVal = TriggerChannels(value, ref errorMessage); break;
                    case "EMailSettings": retVal = TriggerEmailAccountSettings(value, ref errorMessage); break;
                    case "EMailSendTo": retVal = TriggerEmailSendTo(value, ref errorMessage); break;
                    case "EMailSendCC": retVal = TriggerEmailSendCc(value, ref errorMessage); break;
                    case "EMailSendBCC": retVal = TriggerEmailSendBcc(value, ref errorMessage); break;
                    case "EMailSendOnEachResult": retVal = TriggerEmailSendOnEachResult(value, ref errorMessage); break;
                    case "InterGroupDelay": retVal = TriggerInterGroupDelay(value, ref errorMessage); break;
                    case "IntraGroupDelay": retVal = TriggerIntraGroupDelay(value, ref errorMessage); break;
                    case "StopAllTestsOnStart": retVal = TriggerStopTestsOnStartup(value, ref errorMessage); break;
                    case "RequestTestResultsOnStartup":
                        retVal = TriggerRequestTestResultsOnStartup(value, ref errorMessage);
                        break;
                    case "RequestStatesOnStartup": retVal = TriggerRequestStatesOnStartup(value, ref errorMessage); break;
                    case "StateRequestInterval": retVal = TriggerStateRequestInterval(value, ref errorMessage); break;
                    // The StateRequestDelay key is handled by TriggerBatchRequestDelay, which
                    // writes _PropertyBatchRequestDelay.
                    case "StateRequestDelay": retVal = TriggerBatchRequestDelay(value, ref errorMessage); break;
                    case "StateRequestStopWhenTestStarted":
                        retVal = TriggerStateRequestStopWhenTestStarted(value, ref errorMessage);
                        break;
                    case "MailEncoding": retVal = TriggerMailEncoding(value, ref errorMessage); break;
                    case "CsvSeperator": retVal = TriggerCsvSeperator(value, ref errorMessage); break;
                    case "FirstDurationTestMinTime":
                        retVal = TriggerFirstDurationTestMinTime(value, ref errorMessage);
                        break;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Convert.ToInt32 accepts numeric types and numeric strings and turns null into 0. It
        /// rounds fractions to the nearest even integer, so 2.5 becomes 2 and 3.5 becomes 4. If
        /// conversion throws, the old value stays, false is returned, and ErrorMessage gets the
        /// full exception text including its stack trace.
        /// </summary>
        public bool TriggerFirstDurationTestMinTime(Object Value, ref String ErrorMessage)
        {
            bool retVal = false;
            try
            {
                _PropertyFirstDurationTestMinTime = Convert.ToInt32(Value);
                retVal = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.ToString();
            }

            return retVal;
        }

        public bool TriggerCsvSeperator(Object Value, ref String ErrorMessage)
        {
            bool retVal = false;
            try
            {
                // This is a cast, not a conversion: a null or a value that cannot be unboxed to
                // Seperators throws. The exception is caught and the previous separator is kept.
                _Property_CsvSeperator = (Seperators)Value;
                retVal = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.ToString();
            }

            return retVal;
        }

        public bool TriggerMailEncoding(Object Value, ref String ErrorMessage)
        {
            bool retVal = false;
            try
            {
                // The same cast rule as the separator holds here: anything not unboxable to
                // MailEncoding leaves the old encoding and returns false.
                _Property_EmailEncoding = (MailEncoding)Value;
                retVal = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.ToString();
            }

            return retVal;
        }

        /// <summary>
        /// Replaces the channel configuration in three steps: build the group list from the new
        /// channels, rebuild the dynamic shared properties, then copy MaxDeviceId and persist. A
        /// value that is not a DaliChannelList throws at the cast before any step runs.
        /// </summary>
        public bool TriggerChannels(Object value, ref String errorMessage)
        {
            bool retVal = false;
            try
            {
                DaliChannelList newList = (DaliChannelList)value;
                // Store Schaltgruppenlist
                GetChannelsGroupList(newList);
                // The return value of this call becomes the method's result.
                // SetDynamicSharedProperties catches its own exceptions and returns false, so the
                // two steps below still run and persist _PropertyChannels even when the rebuild
                // failed.
                retVal = SetDynamicSharedProperties(newList);
                // MaxDeviceId is copied from the incoming list onto the stored list object.
                _PropertyChannels.MaxDeviceId = ((DaliChannelList)value).MaxDeviceId;
                // Persists the stored channel list under the same key that TriggerValue routes on,
                // so the saved entry matches the "DaliChannels" property.
                ConfigValuesStore("DaliChannels", _PropertyChannels);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                // Unlike most setters here, this reports only ex.Message, without the stack trace.
                errorMessage = ex.Message;
            }

            return retVal;
        }

        public bool TriggerEmailSendOnEachResult(Object value, ref String errorMessage)
        {
            bool retVal = false;
            try
            {
                // Unboxing null or a non-bool value throws. The exception is caught and the flag
                // keeps its old value.
                _PropertyEmailSendOnEachResult = (Boolean)value;
                retVal = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                errorMessage = ex.ToString();
            }

            return retVal;
        }

        public bool TriggerEmailSendTo(Object value, ref String errorMessage)
        {
            bool retVal = false;
            try
            {
                // A null value passes the string cast and is stored as null. Any other non-string
                // throws and leaves the old address.
                _PropertyEmailSendTo = (String)value;
                retVal = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                errorMessage = ex.ToString();
            }

            return retVal;
        }

        public bool TriggerEmailSendCc(Object value, ref String errorMessage)
        {
            bool retVal = false;
            try
            {
                _PropertyEmailSendCc = (String)value;
                retVal = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                errorMessage = ex.ToString();
            }

            return retVal;
        }

        public bool TriggerEmailSendBcc(Object value, ref String errorMessage)
        {
            bool retVal = false;
            try
            {
                _PropertyEmailSendBcc = (String)value;
                retVal = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                errorMessage = ex.ToString();
            }

            return retVal;
        }

        public bool TriggerEmailAccountSettings(Object value, ref String errorMessage)
        {
            bool retVal = false;
            try
            {
                // The settings object is stored as given, with no validation of its contents.
                _PropertyEmailAccountSettings = (EmailAccountData)value;
                retVal = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                errorMessage = ex.ToString();
            }

            return retVal;
        }

        public bool TriggerInterGroupDelay(Object value, ref String errorMessage)
        {
            bool retVal = false;
            try
            {
                // Convert.ToUInt16 allows 0 to 65535. A negative value, or one above that range,
                // throws OverflowException, which is caught and reported with the old delay kept.
                _PropertyInterGroupDelay = Convert.ToUInt16(value);
                retVal = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                errorMessage = ex.Message;
            }

            return retVal;
        }

        public bool TriggerRequestStatesOnStartup(object value, ref string errorMessage)
        {
            bool retVal = false;
            try
            {
                // Convert.ToBoolean accepts bools, the strings "True"/"False" in any case, and
                // numbers, where non-zero means true. Null becomes false. An unparsable string
                // throws and is reported.
                _PropertyRequestStatesOnStartup = Convert.ToBoolean(value);
                retVal = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                errorMessage = ex.Message;
            }

            return retVal;
        }

        public bool TriggerRequestTestResultsOnStartup(object value, ref string errorMessage)
        {
            bool retVal = false;
            try
            {
                _PropertyRequestTestResultsOnStartup = Convert.ToBoolean(value);
                retVal = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                errorMessage = ex.Message;
            }

            return retVal;
        }

        public bool TriggerStopTestsOnStartup(object value, ref string errorMessage)
        {
            bool retVal = false;
            try
            {
                _PropertyStopTestsOnStartup = Convert.ToBoolean(value);
                retVal = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                errorMessage = ex.Message;
            }

            return retVal;
        }

        public bool TriggerStateRequestInterval(object value, ref string errorMessage)
        {
            bool retVal = false;
            try
            {
                // Convert.ToInt16 limits the interval to -32768 to 32767. Values outside that
                // range throw OverflowException and leave the previous interval.
                _PropertyStateRequestInterval = Convert.ToInt16(value);
                retVal = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                errorMessage = ex.Message;
            }

            return retVal;
        }

        public bool TriggerStateRequestStopWhenTestStarted(object value, ref string errorMessage)
        {
            bool retVal = false;
            try
            {
                _PropertyStopStateRequestsIfTestStarted = Convert.ToBoolean(value);
                retVal = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                errorMessage = ex.Message;
            }

            return retVal;
        }

        public bool TriggerBatchRequestDelay(object value, ref string errorMessage)
        {
            bool retVal = false;
            try
            {
                // This is the target of the StateRequestDelay key. It has the same Int16 range
                // rule as the interval above.
                _PropertyBatchRequestDelay = Convert.ToInt16(value);
                retVal = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                errorMessage = ex.Message;
            }

            return retVal;
        }

        public bool TriggerIntraGroupDelay(Object value, ref String errorMessage)
        {
            bool retVal = false;
            try
            {
                // This has the same unsigned 16-bit range and overflow handling as the inter-group
                // delay.
                _PropertyIntraGroupDelay = Convert.ToUInt16(value);
                retVal = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                errorMessage = ex.Message;
            }

            return retVal;
        }
        #endregion

        #region uManageDynSharedProperties
        /// <summary>
        /// Hands the new and current channel lists, the component id, the shared-property
        /// collection, the communication facade, and every SPHandler_ callback to
        /// DaliChannelSharedPropertyCandidateListTrimmer.Trim. Returns false only if Trim throws.
        /// </summary>
        private bool SetDynamicSharedProperties(DaliChannelList newList)
        {
            bool retVal = true;

            // Holding _lockOutputList for the whole call means two channel-list updates cannot
            // rebuild the shared properties at the same time.
            lock (_lockOutputList)
            {
                try
                {
                    // The callbacks share the signature (value, timestamp, sharedProperty). Each
                    // one works out its channel from sharedProperty.Name, so the same method can
                    // serve every channel.
                    DaliChannelSharedPropertyCandidateListTrimmer.Trim(
                        GetID,
                        SharedProperties,
                        SPHandler_ChannelTriggerFunctionalTest,
                        SPHandler_ChannelTriggerDurationTest,
                        SPHandler_ChannelTriggerPartialDurationTest,
                        SPHandler_ChannelTriggerBatteryStateCheck,
                        SPHandler_ChannelTriggerStop,
                        SPHandler_ChannelTriggerDisplayTask,
                        SPHandler_GatewayTestTriggerReceived,
                        SPHandler_GatewayTestResultReceived,
                        SPHandler_GatewayTestStateReceived,
                        SPHandler_DeviceTestTriggerReceived,
                        SPHandler_DeviceTestResultReceived,
                        SPHandler_DeviceTestStateReceived,
                        SPHandler_DeviceBatteryInfoReceived,
                        SPHandler_ChannelTriggerTestLog,
                        SPHandler_ChannelSetOperatingTime,
                        newList,
                        _PropertyChannels,
                        ComponentCommunicationFacade.Singleton
                        );
                }
                catch (Exception ex)
                {
                    // The exception is logged and reported through the return value only. Nothing
                    // is rethrown, so the caller's remaining steps still run.
                    SimpleTrace.Error(ex.ToString());
                    retVal = false;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Starts a functional test on the channel whose trigger property changed. The work runs on
        /// a thread-pool task, so the property update that called this returns at once.
        /// </summary>
        private void SPHandler_ChannelTriggerFunctionalTest(Object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // The task is not awaited or observed. Errors inside the try are only traced, and the
            // caller never learns whether a test started.
            Task.Factory.StartNew(() =>
            {
                // Only a boolean true starts a test. Writing false, for example to reset the
                // trigger, or writing a non-boolean value is ignored with a debug message.
                if (!value.IsBoolean() || !value.ConvertToBooleanDotNetType())
                {
                    PrintDebugMessage("Ignoring non-boolean values and false values");
                    return;
                }

                try
                {
                    DaliChannel match = null;
                    foreach (DaliChannel entry in _PropertyChannels.Values)
                    {
                        // This is a prefix match, and the channel with the longest matching name
                        // wins, so of "Ch1" and "Ch10" the trigger of "Ch10" selects "Ch10".
                        if (sharedProperty.Name.StartsWith(entry.GetName()) &&
                            (match == null || entry.GetName().Length > match.GetName().Length))
                        {
                            match = entry;
                        }
                    }

                    // If no channel name is a prefix of the property name, nothing happens and no
                    // message is written.
                    if (match != null)
                    {
                        // The same StartTest call with the same three false flags is used by the
                        // duration and partial-duration handlers. Only the command differs.
                        StartTest(match, DaliTestCommands.Functional, false, false, false);
                    }
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error(ex.ToString());
                }

                return;
            });
        }

        /// <summary>
        /// Same flow as the functional-test handler, but it starts a DaliTestCommands.Duration test
        /// on the matched channel.
        /// </summary>
        private void SPHandler_ChannelTriggerDurationTest(Object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            Task.Factory.StartNew(() =>
            {
                if (!value.IsBoolean() || !value.ConvertToBooleanDotNetType())
                {
                    PrintDebugMessage("Ignoring non-boolean values and false values");
                    return;
                }

                try
                {
                    DaliChannel match = null;
                    foreach (DaliChannel entry in _PropertyChannels.Values)
                    {
                        // Uses the same longest-prefix rule as the functional handler, so a
                        // trigger on "Ch10" selects channel "Ch10" and not "Ch1".
                        if (sharedProperty.Name.StartsWith(entry.GetName()) &&
                            (match == null || entry.GetName().Length > match.GetName().Length))
                        {
                            match = entry;
                        }
                    }

                    if (match != null)
                    {
                        StartTest(match, DaliTestCommands.Duration, false, false, false);
                    }
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error(ex.ToString());
                }

                return;
            });
        }

        /// <summary>
        /// Same flow again with DaliTestCommands.PartialDuration. A true value on a channel's
        /// trigger property starts the partial duration test on that channel.
        /// </summary>
        private void SPHandler_ChannelTriggerPartialDurationTest(Object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            Task.Factory.StartNew(() =>
            {
                if (!value.IsBoolean() || !value.ConvertToBooleanDotNetType())
                {
                    PrintDebugMessage("Ignoring non-boolean values and false values");
                    return;
                }

                try
                {
                    DaliChannel match = null;
                    foreach (DaliChannel entry in _PropertyChannels.Values)
                    {
                        if (sharedProperty.Name.StartsWith(entry.GetName()) &&
                            (match == null || entry.GetName().Length > match.GetName().Length))
                        {
                            match = entry;
                        }
                    }

                    if (match != null)
                    {
                        StartTest(match, DaliTestCommands.PartialDuration, false, false, false);
                    }
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error(ex.ToString());
                }

                return;
            });
        }

        /// <summary>
        /// Tests one bit. For example, IsBitSet(0x300, 8) computes 0x300 &amp; 0x100 = 0x100 and
        /// returns true.
        /// </summary>
        public bool IsBitSet(uint value, byte bitPosition)
        {
            // The shift is done on an int, and C# masks int shift counts to five bits. Positions 0
            // to 31 are meaningful, and 32 behaves like 0. For position 31, the mixed uint/int
            // operation is evaluated as long, so the top bit still tests correctly.
            return (value & (1 << bitPosition)) != 0;
        }

        /// <summary>
        /// Returns a copy with one bit set. For example, SetBit(0, 12) gives 0x1000. The uint cast
        /// drops the sign-extended upper bits produced by the long arithmetic.
        /// </summary>
        public uint SetBit(uint value, byte bitPosition)
        {
            return (uint)(value | (1 << bitPosition));
        }

        /// <summary>
        /// Returns a copy with one bit cleared. For example, ClearBit(0x1800, 11) gives 0x1000.
        /// </summary>
        public uint ClearBit(uint value, byte bitPosition)
        {
            return (uint)(value & ~(1 << bitPosition));
        }

        /// <summary>
        /// Reads the top byte, bits 24 to 31, where SPHandler_DeviceBatteryInfoReceived stores the
        /// battery charge. For example, 0x5A041800 yields 0x5A = 90.
        /// </summary>
        public byte GetBatteryValue(uint value)
        {
            return (byte)((value & 0xFF000000) >> 24);
        }

        /// <summary>
        /// Turns a numeric battery-info reading into the bit layout that ProcessResponse takes.
        /// Bits 8 and 9 of the reading select status flags, and its low byte becomes the charge in
        /// the top byte.
        /// </summary>
        private void SPHandler_DeviceBatteryInfoReceived(Object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            Task.Factory.StartNew(() =>
            {
                // Declared outside the try so the catch can report it. The message shows 0 when
                // the failure happened before or during the conversion.
                uint responseValue = 0x00000000;
                string deviceUi = "";

                try
                {
                    // A non-numeric value is dropped silently, with no debug message and no call
                    // to ProcessResponse.
                    if (value.IsNumeric())
                    {
                        // Convert.ToUInt32 throws OverflowException for negative or oversized
                        // values. That exception goes to the catch below.
                        responseValue = Convert.ToUInt32(value.ConvertToNumericDotNetType());

                        string name = sharedProperty.Name;
                        // The channel name is everything before the last '#'. For a name with no
                        // '#', hashPos is -1 and Substring throws, which lands in the catch.
                        int hashPos = name.LastIndexOf("#", StringComparison.Ordinal);
                        string baseName = name.Substring(0, hashPos);
                        // Unlike the trigger handlers, this needs an exact name match. If no
                        // channel matches, channel stays null and is still passed to
                        // ProcessResponse.
                        var channel = _PropertyChannels.Values.Cast<DaliChannel>()
                            .FirstOrDefault(ch => ch.GetName() == baseName);

                        // Of the reading, only bits 8 and 9 and the low byte are used. All other
                        // bits are discarded.
                        bool isBatteryOk =
                            IsBitSet(responseValue, 8);
                        bool isBatteryConnectZero =
                            IsBitSet(responseValue, 9);

                        uint myValue = 0;

                        // Bit 12 is set in every result, whatever the reading contains.
                        myValue = SetBit(myValue, 12);
                        if (isBatteryOk)
                            myValue = SetBit(myValue, 18);
                        if (isBatteryConnectZero)
                            myValue = SetBit(myValue, 17);
                        // Bit 11 marks that at least one of the two flags was present. Bit 18
                        // mirrors reading bit 8, and bit 17 mirrors reading bit 9.
                        if (isBatteryOk || isBatteryConnectZero)
                            myValue = SetBit(myValue, 11);

                        // Example: a reading of 0x15A has bit 8 set, bit 9 clear and low byte 0x5A
                        // (90). That gives 0x1000 | 0x40000 | 0x800 | 0x5A000000 = 0x5A041800.
                        myValue =
                            (uint)(myValue |
                                   ((responseValue & 0x000000FF) << 24)); // Add batteryCharge'%' to higher bits

                        // The caller's timestamp is passed through unchanged, so the result is
                        // dated by the property update and not by when the task ran.
                        ProcessResponse(myValue, timestamp, channel);
                    }
                }
                catch (Exception ex)
                {
                    // Any failure, from parsing the name to processing the response, is traced and
                    // summarised with the raw value. No error reaches the property system.
                    SimpleTrace.Error(ex.ToString());
                    PrintDebugMessage(
                        $"Error processing test response of device {deviceUi} ({responseValue})");
                }
                return;
            });
        }

        #endregion
    }


}
