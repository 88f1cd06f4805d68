/*
 * Receives DALI emergency-lighting test values (results, states and triggers) from the shared
 * properties of devices and gateways and converts each into one common bit layout before passing
 * it on. Each handler does its work on a background task. It finds the DaliChannel either by the
 * property name cut at a '#' or by gateway name plus an address taken from the low six bits of the
 * value, then rewrites the raw value according to the channel's gateway type. Result values go to
 * ProcessResponse, which logs, stores and filters them before ParseTestResponse. State values go
 * to ProcessTestStateReceived, which decodes the test kind and phase and calls SetTestState, while
 * trigger values are logged and mapped straight to a DaliTestCommands value. The channels in
 * _PropertyChannels and their test fields are the state all handlers share.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.Dali;
using Sydefen.Definitions.DataPoint;
using Sydefen.Utils.Conversion;

namespace Sydefen.ComponentProvider.Components.Dali
{

    public partial class DaliComponent :  SydefenComponent, IDataStoreAccess, IDataConfigAccess
    {
        #region Datenkommunikation / Update-Methoden

        /// <summary>
        /// Handles a device's test-result property. The channel is the one whose name equals the
        /// property name cut at its last '#': 'Floor2#Exit1#Result' gives 'Floor2#Exit1'. The raw
        /// value is then unpacked by gateway type (EACN six-octet, NADALI2K three-octet, NADALIFCD
        /// two-octet) into the layout ProcessResponse expects. A channel of any other gateway type,
        /// or a value of any other type, leads to no call at all.
        /// </summary>
        private void SPHandler_DeviceTestResultReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {

            // Entgegennahme Antworttelegramm + Auswertung für DEVICES
            // (z.B. DALI ERROR RESPONSE)

            Task.Factory.StartNew(() =>
            {

                // Declared outside the try so the catch can print them; gateway is never assigned
                // in this handler and stays empty.
                UInt64 response = 0;
                string gateway = "";

                string devicereading = sharedProperty.Name;
                // Cutting at the last '#' keeps any earlier '#' characters, so device names that
                // contain '#' themselves still match.
                int trimIndex = devicereading.LastIndexOf("#", StringComparison.Ordinal);
                string devicename = devicereading.Substring(0, trimIndex);
                // FirstOrDefault takes the first channel with that name, so if two channels share
                // a name, only the first is ever updated here.
                DaliChannel channel = _PropertyChannels.Values.Cast<DaliChannel>().FirstOrDefault(ch => ch.GetName() == devicename);

                // GATEWAY: DALI (in) - OPC-UA +EACN
                try
                {
                    if (channel.GatewayType == DaliGatewayType.EACN)
                    {
                        // Only the typed six-octet value or an integer is accepted; anything else
                        // is silently ignored.
                        if ((value is DataPoint6OctetGenericValue) || SydefenValueChecker.IsInteger(value))
                        {
                            DataPoint6OctetGenericValue dp6OctetGenericVal;
                            if (value is DataPoint6OctetGenericValue)
                            {
                                dp6OctetGenericVal = (DataPoint6OctetGenericValue)value;
                                response = dp6OctetGenericVal.ToUInt64(null);
                            }
                            else
                            {
                                // Integer values are first normalised to a numeric .NET type and
                                // then widened to 64 bits.
                                response = Convert.ToUInt64(SydefenValueConverter.ConvertToNumericDotNetType(value));
                            }
                            // Fields of the 48-bit word: bits 44-47 hold the code read during a
                            // function test, bits 40-43 the code read during a duration test, and
                            // bits 8-23 a 16-bit count that is halved into minutes below. Example:
                            // 0x030000003C00 gives partB1 0, partB2 3 and partB4 0x3C (60).
                            byte partB1 = (byte)((response & 0xF00000000000) >> 44);
                            byte partB2 = (byte)((response & 0x00000F0000000000) >> 40);
                            byte partB3 = (byte)((response & 0x000000F000000000) >> 36);
                            UInt16 partB4 = (UInt16)((response & 0xFFFF00) >> 8);
                            byte partB6 = (byte)(response & 0xFF);

                            // Which field is read depends on channel.CurrentTestRunning, the test
                            // this component last recorded for the channel. With no matching test,
                            // a zero result is still passed to ProcessResponse.
                            UInt32 parsedResponse = 0;
                            if (channel.CurrentTestRunning == DaliTestCommands.EmergencyLightFunction)
                            {
                                // Codes 3 and 4 count as failures and set bits 22 and 11, and code
                                // 4 also sets bit 20. Codes 1, 2 and 5 leave only bit 8 set.
                                bool emergencyTestReceived = partB1 == 1;
                                bool emergencyTestStartDelay = partB1 == 2;
                                bool emergencyStartFailed = partB1 == 3;
                                bool emergencyEndFailed = partB1 == 4;
                                bool emergencyEndNoFailed = partB1 == 5;

                                parsedResponse = SetBit(parsedResponse, 8); //EmergencyTest

                                if (emergencyStartFailed || emergencyEndFailed)
                                {
                                    parsedResponse = SetBit(parsedResponse, 22); //EmergencyLightNoResult
                                    parsedResponse = SetBit(parsedResponse, 11); //EmergencyTestlFailed
                                }

                                if (emergencyEndFailed)
                                {
                                    parsedResponse = SetBit(parsedResponse, 20); //EmergencyDurationFailed
                                    parsedResponse = SetBit(parsedResponse, 11); //EmergencyTestlFailed
                                }
                            }
                            else if (channel.CurrentTestRunning == DaliTestCommands.EmergencyDuration || channel.CurrentTestRunning == DaliTestCommands.EmergencyPartialDuration)
                            {
                                // Codes 3 and 4 set bits 23 and 11, and code 4 also sets bit 21.
                                // Any other code leaves only bit 10 set besides the minutes.
                                bool emergencyEnabled = (partB2 == 1);
                                bool emergencyDisabled = (partB2 == 2);
                                bool emergencyDurationFailed = (partB2 == 3);
                                bool emergencyPartialDurationFailed = (partB2 == 4);
                                bool emergencyPartialDurationNoFailed = (partB2 == 5);

                                parsedResponse = SetBit(parsedResponse, 10); //EmergecnyDuration

                                if (emergencyDurationFailed|| emergencyPartialDurationFailed)
                                {
                                    parsedResponse = SetBit(parsedResponse, 23);  //EmergencyDurationNoResult
                                    parsedResponse = SetBit(parsedResponse, 11); //EmergencyTestlFailed
                                }

                                if(emergencyPartialDurationFailed)
                                {
                                    parsedResponse = SetBit(parsedResponse, 21); //EmergencyPartialDurationFailed
                                    parsedResponse = SetBit(parsedResponse, 11); //EmergencyTestlFailed
                                }

                                // The count is halved into minutes and placed in bits 24-31.
                                // Example: partB4 60 gives 30, so 30 << 24 is OR-ed in. Only the
                                // low eight bits of the minutes land in the top byte, so the byte
                                // holds the minute count modulo 256.
                                ushort durationMinutes = (ushort)((partB4 / 2));
                                parsedResponse |= (UInt32)(durationMinutes << 24);

                            }

                            // For the example word during a duration test, this passes bits 10, 11
                            // and 23 set plus 30 in the top byte.
                            ProcessResponse(parsedResponse, timestamp, channel);
                        }

                    }
                    // GATEWAY: DALI (2000) - OPC-UA
                    else if (channel.GatewayType == DaliGatewayType.NADALI2K)
                    {
                        // Integer values go through Convert.ToUInt32, which throws for negative or
                        // too-large numbers; the catch below reports that.
                        if ((value is DataPoint3OctetGenericValue) ||
                            SydefenValueChecker.IsInteger(value))
                        {
                            UInt32 nadaliResponse;
                            if (value is DataPoint3OctetGenericValue)
                                nadaliResponse = ((DataPoint3OctetGenericValue)value).ToUInt32(null);
                            else
                                nadaliResponse = Convert.ToUInt32(value);

                            // Gateway bits are moved into the common layout: 0 to 8, 1 to 9, 3 to
                            // 11, 4 to 12, 8 to 16, 10 to 18, 11 to 19, 14 to 22 and 15 to 23.
                            // Bits 5-7, 9, 12 and 13 are not carried over.
                            UInt32 response_cand = 0;

                            if (IsBitSet(nadaliResponse, 0))
                            {
                                response_cand = SetBit(response_cand, 8);
                            }

                            if (IsBitSet(nadaliResponse, 1))
                            {
                                response_cand = SetBit(response_cand, 9);
                            }

                            // Bit 2 becomes bit 10 only while a partial-duration test is recorded
                            // for the channel; otherwise it is dropped.
                            if (IsBitSet(nadaliResponse, 2))
                            {
                                if (channel.CurrentTestRunning == DaliTestCommands.EmergencyPartialDuration)
                                {
                                    response_cand = SetBit(response_cand, 10);
                                }
                            }

                            if (IsBitSet(nadaliResponse, 4))
                            {
                                response_cand = SetBit(response_cand, 12);
                            }

                            if (IsBitSet(nadaliResponse, 3))
                            {
                                response_cand = SetBit(response_cand, 11);
                            }

                            if (IsBitSet(nadaliResponse, 8))
                            {
                                response_cand = SetBit(response_cand, 16);
                            }

                            if (IsBitSet(nadaliResponse, 10))
                            {
                                response_cand = SetBit(response_cand, 18);
                            }

                            if (IsBitSet(nadaliResponse, 11))
                            {
                                response_cand = SetBit(response_cand, 19);
                            }

                            if (IsBitSet(nadaliResponse, 14))
                            {
                                response_cand = SetBit(response_cand, 22);
                            }

                            if (IsBitSet(nadaliResponse, 15))
                            {
                                response_cand = SetBit(response_cand, 23);
                            }

                            // duration test result
                            ushort durationMinutes = (ushort)((nadaliResponse & 0xFF0000) >> 16);
                            // Bits 16-23 already hold minutes and are moved unhalved to bits
                            // 24-31. Example: 0x1E0009 sets bits 8 and 11 (from bits 0 and 3) and
                            // puts 30 in the top byte.
                            response_cand |= (UInt32)(durationMinutes << 24);

                            ProcessResponse(response_cand, timestamp, channel);
                        }
                    }
                    // GATEWAY: DALI (NAFCD20NET) - OPC-UA
                    else if (channel.GatewayType == DaliGatewayType.NADALIFCD)
                    {

                        // Integer values go through Convert.ToUInt16, which throws for values
                        // outside 0 to 65535.
                        if ((value is DataPoint2OctetUnsignedValue) ||
                            SydefenValueChecker.IsInteger(value))
                        {
                            UInt16 nadaliResponse;
                            if (value is DataPoint2OctetUnsignedValue)
                                nadaliResponse = ((DataPoint2OctetUnsignedValue)value).ToUInt16(null);
                            else
                                nadaliResponse = Convert.ToUInt16(value);

                            UInt32 convResponse = 0;

                            // Every accepted value gets the Apparated bit whatever its content;
                            // only bits 8 and 9 of the gateway word add failure bits.
                            convResponse = SetBit(convResponse, (int)DaliTestResultDataPoint.Apparated);


                            // Either failure bit also sets AnyFailureTestResult. Example: 0x0300
                            // yields Apparated, AnyFailureTestResult, LampFailure and
                            // EmergencyTestlFailed.
                            if (IsBitSet(nadaliResponse, 8) || IsBitSet(nadaliResponse, 9))
                            {
                                convResponse = SetBit(convResponse, (int)DaliTestResultDataPoint.AnyFailureTestResult);
                            }

                            if (IsBitSet(nadaliResponse, 8))
                            {
                                convResponse = SetBit(convResponse, (int)DaliTestResultDataPoint.LampFailure);
                            }

                            if (IsBitSet(nadaliResponse, 9))
                            {
                                convResponse = SetBit(convResponse, (int)DaliTestResultDataPoint.EmergencyTestlFailed);

                            }

                            ProcessResponse(convResponse, timestamp, channel);
                        }
                    }

                }
                catch (Exception ex)
                {
                    // Every exception in the branches lands here, including conversion overflows
                    // and lookups without a channel. It is traced, and response is printed with
                    // whatever value it held at that moment.
                    SimpleTrace.Error(ex.ToString());
                    PrintDebugMessage("Error processing test response of device " + gateway + " (" + response + ")");
                }
            });
        }
        /// <summary>
        /// Handles a device's test-state property. It re-encodes the state word into the layout
        /// ProcessTestStateReceived reads: a test status in bits 8-10 and a phase in bits 11-12.
        /// The channel's gateway type is not checked here.
        /// </summary>
        private void SPHandler_DeviceTestStateReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            Task.Factory.StartNew(() =>
            {

                UInt32 response = 0;
                string gateway = "";

                try
                {
                    if (SydefenValueChecker.IsNumeric(value))
                    {
                        // Non-numeric values are ignored. Convert.ToUInt32 throws for negative
                        // values, which the catch reports.
                        response = Convert.ToUInt32(SydefenValueConverter.ConvertToNumericDotNetType(value));

                        // GATEWAY: DALI (IN) - OPC-UA +EACN
                        // Transform the received test result and test state data into the format used before (DALI test completed)
                        string devicereading = sharedProperty.Name;
                        int trimIndex = devicereading.LastIndexOf("#", StringComparison.Ordinal);
                        string devicename = devicereading.Substring(0, trimIndex);
                        DaliChannel channel = _PropertyChannels.Values.Cast<DaliChannel>().FirstOrDefault(ch => ch.GetName() == devicename);

                        // bit 15-12: state
                        // bit 11-8: Status of last or current test
                        // bit 7-6: test function
                        // bit 5-4: battery failer
                        // bit 3-2: lamp failure
                        // bit 1-0: emergency mode
                        byte state = ((byte)((response & 0xF000) >> 12));               // bit 15-12: state
                        byte lastOrCurrentTest = ((byte)((response & 0x0F00) >> 8));    // bit 11-8: Status of last or current test
                        byte batFail = ((byte)((response & 0xC0) >> 6));                // bit 7-6: test function
                        byte overUnderVoltage = ((byte)((response & 0x30) >> 4));       // bit 5-4: battery failer
                        byte hardError = ((byte)((response & 0x0C) >> 2));              // bit 3-2: lamp failure
                        byte control = ((byte)(response & 0x03));                       // bit 1-0: emergency mode

                        // Of these fields, only state values 7 and 8, value 2 in bits 6-7, value 2
                        // in bits 4-5 and value 2 in bits 0-1 influence the word built below.
                        bool emergencyTestActive = (state == 7);
                        bool emergencyTestFinished = (state == 8);
                        bool noLatestTestResult = (state == 9);
                        bool durationTestRunning = (batFail == 2);
                        bool emergencyModeRunning = (control == 2);
                        bool emergencyOverUnderVoltageRunning = (overUnderVoltage == 2);
                        bool emergencyHardErrorrunning = (hardError == 2);

                        UInt32 parsedResponse = 0;

                        // Value 2 in bits 0-1 sets bits 14 and 15, independently of the test
                        // fields below.
                        if (emergencyModeRunning)
                        {
                            parsedResponse = SetBit(parsedResponse, 14);
                            parsedResponse = SetBit(parsedResponse, 15);
                        }

                        byte lampfailureResult = 0;
                        byte testType = 0;

                        // Active or running tests become status 1; finished tests or value 2 in
                        // bits 4-5 become status 3. The phase is 2 when the state field decided
                        // and 1 otherwise. State 7 is tested first, so it wins over value 2 in
                        // bits 6-7.
                        if (emergencyTestActive || durationTestRunning)
                        {
                            lampfailureResult = 1;

                            if (emergencyTestActive)
                            {
                                testType = 2;
                            }
                            else if (durationTestRunning)
                            {
                                testType = 1;
                            }
                        }
                        else if(emergencyTestFinished || emergencyOverUnderVoltageRunning)
                        {
                            lampfailureResult = 3;

                            if (emergencyTestFinished)
                            {
                                testType = 2;
                            }
                            else if (emergencyOverUnderVoltageRunning)
                            {
                                testType = 1;
                            }
                        }

                        // Example: raw 0x7000 (state 7) gives status 1 and phase 2, so 0x100 |
                        // 0x1000 = 0x1100, which is read as a function test in the paused phase. A
                        // word matching none of the cases yields status 0 and phase 0, the
                        // not-started phase.
                        parsedResponse |= (UInt32)lampfailureResult << 8;
                        parsedResponse |= (UInt32)testType << 11;

                        // The cast to UInt16 loses nothing, because bit 15 is the highest bit that
                        // can be set.
                        ProcessTestStateReceived((UInt16)parsedResponse, channel, timestamp);
                    }
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error(ex.ToString());
                    PrintDebugMessage("Error processing test response of device " + gateway + " (" + response + ")");

                }
            });
        }
        /// <summary>
        /// Handles a device's test-trigger property. The raw value is logged, translated into a
        /// DaliTestCommands value according to the gateway type, and applied with SetTestState.
        /// </summary>
        private void SPHandler_DeviceTestTriggerReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // Entgegennahme Antworttelegramm + Auswertung
            // GATEWAY DALI (out) - OPC-UA +EACN
            // (Ausführungsnachricht Einzelsteuergerät)

            Task.Factory.StartNew(() =>
            {

                UInt32 response = 0;
                string gateway = "";

                try
                {
                    if (SydefenValueChecker.IsNumeric(value))
                    {
                        // Convert.ToUInt16 throws for values outside 0 to 65535; the catch reports
                        // it.
                        UInt16 response2 = Convert.ToUInt16(SydefenValueConverter.ConvertToNumericDotNetType(value));
                        string devicereading = sharedProperty.Name;
                        int trimIndex = devicereading.LastIndexOf("#", StringComparison.Ordinal);
                        string devicename = devicereading.Substring(0, trimIndex);
                        DaliChannel channel = _PropertyChannels.Values.Cast<DaliChannel>().FirstOrDefault(ch => ch.GetName() == devicename);

                        // The raw trigger is logged with the channel address before any
                        // translation, so unknown values are still recorded.
                        LogMessageToDb(channel, channel.GatewayName, DaliCytezaObjectTypes.DaliTestTrigger, timestamp, response2, true, channel.Address);

                        // Transform the received test control into the format used before
                        DaliTestCommands daliTestCommandValue = DaliTestCommands.DaliTestInvalid;

                        // NADALI2K sends one bit per command, so each command has two accepted
                        // values (4 or 8 means a duration test). Other gateways send a plain code
                        // in which 2 is partial duration and 3 is full duration, the reverse of
                        // the gateway-trigger mapping below.
                        if (channel.GatewayType == DaliGatewayType.NADALI2K)
                        {
                            if (response2 == 1 || response2 == 2)               //FunctionTest = 0/1, DurationTest = 0/1
                            {
                                daliTestCommandValue = DaliTestCommands.EmergencyLightFunction;
                            }
                            else if (response2 == 4 || response2 == 8)          // DurationTest = 0/1, PartialDurationTest = 2/3
                            {
                                daliTestCommandValue = DaliTestCommands.EmergencyDuration;
                            }
                            else if (response2 == 16 || response2 == 32)        // PartialDurationTest = 0/1, PartialDurationTest = 4/5
                            {
                                daliTestCommandValue = DaliTestCommands.EmergencyPartialDuration;
                            }
                            else if (response2 == 64 || response2 == 128)       //EmergencyLightStart = 0/1, EmsergencyLightStop = 6/7
                            {
                                daliTestCommandValue = DaliTestCommands.EmergencyMode;
                            }

                        }
                        else
                        {
                            if (response2 == 1)         //FunctionTest
                            {
                                daliTestCommandValue = DaliTestCommands.EmergencyLightFunction;
                            }
                            else if (response2 == 2)
                            {
                                daliTestCommandValue = DaliTestCommands.EmergencyPartialDuration;
                            }
                            else if (response2 == 3)
                            {
                                daliTestCommandValue = DaliTestCommands.EmergencyDuration;
                            }
                            else if (response2 == 4)
                            {
                                // Code 4 clears the test by passing None instead of a test
                                // command.
                                daliTestCommandValue = DaliTestCommands.None;
                            }
                        }

                        SetTestState(channel, daliTestCommandValue, false, true, false, false);

                    }
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error(ex.ToString());
                    PrintDebugMessage("Error processing test response of device " + gateway + " (" + response + ")");
                }
            });
        }

        /// <summary>
        /// Handles a gateway's test-result property. The target device is found from the gateway
        /// name and an address encoded in the value itself. For NADALIFCDBT channels the value is
        /// rebuilt into the common layout; every other gateway type passes the raw value to
        /// ProcessResponse.
        /// </summary>
        private void SPHandler_GatewayTestResultReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // Entgegennahme Antworttelegramm + Auswertung für GATEWAYS
            // GATEWAY: DALI +EnO
            // (Antworttelegramm Testverfahren

            Task.Factory.StartNew(() =>
            {

                UInt32 response = 0;
                string gateway = "";

                try
                {
                    if (SydefenValueChecker.IsNumeric(value))
                    {
                        response = Convert.ToUInt32(SydefenValueConverter.ConvertToNumericDotNetType(value));

                        // The gateway name is the property name before the first '#', while the
                        // device handlers cut at the last '#'.
                        gateway = sharedProperty.Name.Substring(0, sharedProperty.Name.IndexOf("#", StringComparison.Ordinal));
                        // Address is the low six bits plus one, so it runs from 1 to 64. Example:
                        // response 0x0105 gives 5 + 1 = 6. The & 255 never changes a value in that
                        // range.
                        byte address = ((byte)(((response & 0x3F) + 1) & 255));

                        var channelMatch = _PropertyChannels.Values.Cast<DaliChannel>().FirstOrDefault(ch => ch.GatewayName == gateway && ch.Address == address);

                        // Without a matching channel, the value is neither logged nor stored; only
                        // a debug message is printed.
                        if (channelMatch == null)
                        {
                            PrintDebugMessage(string.Format("Channel for Gateway: {0} with address: {1} nicht gefunden!", gateway, address));
                            return;
                        }

                        // For gateway types other than NADALIFCDBT, the raw value goes on
                        // unchanged, address bits in bits 0-5 included.
                        UInt32 convResponse = response;

                        // GATEWAY: DALI (2000) - OPC-UA
                        if (channelMatch.GatewayType == DaliGatewayType.NADALIFCDBT)
                        {
                            if ((value is DataPoint2OctetUnsignedValue) || SydefenValueChecker.IsInteger(value))
                            {
                                UInt16 nadaliResponse;
                                if (value is DataPoint2OctetUnsignedValue)
                                {
                                    nadaliResponse = ((DataPoint2OctetUnsignedValue)value).ToUInt16(null);
                                }
                                else
                                {
                                    nadaliResponse = Convert.ToUInt16(value);
                                }
                                // The address bits are discarded and the result is rebuilt only
                                // from bits 8-10. Example: 0x0100 gives bits 8, 11, 22 and 19;
                                // 0x0400 gives bits 8, 11, 22 and 16.
                                convResponse = 0;
                                // Apparated
                                convResponse = SetBit(convResponse, 8);

                                if (IsBitSet(nadaliResponse, 8) || IsBitSet(nadaliResponse, 9) || IsBitSet(nadaliResponse, 10))
                                {
                                    // Error logged (any failure/test failure)
                                    convResponse = SetBit(convResponse, 11);

                                    // Batterie erschöpft
                                    convResponse = SetBit(convResponse, 22);
                                }

                                if (IsBitSet(nadaliResponse, 8))
                                {
                                    // Lampenaustausch nötig
                                    convResponse = SetBit(convResponse, 19);
                                }
                                
                                if (IsBitSet(nadaliResponse, 9))
                                {
                                    // Andere Störung
                                    convResponse = SetBit(convResponse, 16);
                                }

                                if (IsBitSet(nadaliResponse, 10))
                                {
                                    // Andere Störung
                                    convResponse = SetBit(convResponse, 16);
                                }
                                
                            }
                        }

                        ProcessResponse(convResponse, timestamp, channelMatch);
                    }
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error(ex.ToString());
                    PrintDebugMessage("Error processing test response of gateway " + gateway + " (" + response + ")");
                }
            });
        }

        /// <summary>
        /// Handles a gateway's test-state property. The address comes from the low six bits, as for
        /// results. The raw word is passed unchanged, so ProcessTestStateReceived reads status and
        /// phase from bits 8-12 of the same word that carries the address.
        /// </summary>
        private void SPHandler_GatewayTestStateReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // Entgegennahme Antworttelegramm + Auswertung für GATEWAYS
            // GATEWAY: DALI +EnO - Nur +EACN
            // (Zustand Gateway (letztes bzw. aktuelles Testverfahren))

            Task.Factory.StartNew(() =>
            {

                UInt16 response = 0;
                string gateway = "";

                try
                {
                    if (SydefenValueChecker.IsNumeric(value))
                    {

                        // Convert.ToUInt16 throws for values above 65535, which the catch reports.
                        response = Convert.ToUInt16(SydefenValueConverter.ConvertToNumericDotNetType(value));

                        gateway = sharedProperty.Name.Substring(0, sharedProperty.Name.IndexOf("#", StringComparison.Ordinal));
                        byte address = ((byte)(((response & 0x3F) + 1) & 255));

                        // If no channel matches, null is passed on and ProcessTestStateReceived
                        // has to deal with it.
                        var channelMatch = _PropertyChannels.Values.Cast<DaliChannel>().FirstOrDefault(ch => ch.GatewayName == gateway && ch.Address == address);
                        ProcessTestStateReceived(response, channelMatch, timestamp);
                    }
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error(ex.ToString());
                    PrintDebugMessage("Error processing test state received from gateway " + gateway + " (" + response + ")");
                }
            });
        }

        /// <summary>
        /// Handles a gateway test trigger. It is logged as a push-button state, and only NADALIFCD
        /// channels get a mapped command; for every other gateway type SetTestState receives None.
        /// </summary>
        private void SPHandler_GatewayTestTriggerReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            Task.Factory.StartNew(() =>
            {

                // (Durchführungsnachricht Testverfahren)
                if (SydefenValueChecker.IsNumeric(value))
                {
                    UInt16 response = Convert.ToUInt16(SydefenValueConverter.ConvertToNumericDotNetType(value));
                    string devicereading = sharedProperty.Name;
                    int trimIndex = devicereading.LastIndexOf("#", StringComparison.Ordinal);
                    string devicename = devicereading.Substring(0, trimIndex);
                    DaliChannel channel = _PropertyChannels.Values.Cast<DaliChannel>().FirstOrDefault(ch => ch.GetName() == devicename);

                    LogMessageToDb(channel, channel.GatewayName, DaliCytezaObjectTypes.DaliPushButtonState, timestamp, response, true, channel.Address);
                    
                    DaliTestCommands daliTestCommandValue = DaliTestCommands.None;

                    // Mapping for NADALIFCD: 1 function test, 2 duration, 3 partial duration, 4
                    // emergency mode; any other value keeps None.
                    if (channel.GatewayType == DaliGatewayType.NADALIFCD)
                    {
                        if (response == 1)
                        {
                            daliTestCommandValue = DaliTestCommands.EmergencyLightFunction;
                        }
                        else if (response == 2)
                        {
                            daliTestCommandValue = DaliTestCommands.EmergencyDuration;
                        }
                        else if (response == 3)
                        {
                            daliTestCommandValue = DaliTestCommands.EmergencyPartialDuration;
                        }
                        else if (response == 4)
                        {
                            daliTestCommandValue = DaliTestCommands.EmergencyMode;
                        }
                    }

                    SetTestState(channel, daliTestCommandValue, false, true, false);       // Re-Trigger Testverfahren ; Don't reset Flags on IsPushbutton
                }
            });
        }

        #endregion

        #region Interne Methoden

        /// <summary>
        /// Common end point for all result handlers. The value is logged first, then stored in
        /// LastResultValue, then filtered, so a value dropped by a filter is still logged and
        /// stored. A value that passes is checked for surprises, parsed into channel state by
        /// ParseTestResponse, and followed by a printout of the tests still running.
        /// </summary>
        private void ProcessResponse(UInt32 response, DateTime timestamp, DaliChannel channel)
        {

            try
            {
                // Results are logged with address 0, while state and trigger values are logged
                // with the channel address. A logging failure is reported but does not stop
                // processing.
                LogMessageToDb(channel, channel.GatewayName, DaliCytezaObjectTypes.DaliTestResult, timestamp, response, true, 0);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                PrintDebugMessage("ProcessTestStateReceived() - Error logging message to database: response=" + response + " / gateway=" + channel?.GatewayName + " / address=" + channel?.Address);
            }

            if (channel == null)
            {
                PrintDebugMessage("Error processing test result - channel addressed in the response not found (Gateway=" + channel?.GatewayName + " Address=" + channel?.Address);
                return;
            }

            channel.LastResultValue = response;

            // A value equal to the channel address minus one carries only the zero-based address
            // and no result bits, so it counts as a test-start confirmation (for address 6,
            // exactly 5 is dropped). Next, a set TestStarted bit drops the value as an external
            // request.
            bool responseIsTestStart = IsBitSet(response, (int)DaliTestResultDataPoint.TestStarted);
            bool responseIsInvalid = IsBitSet(response, (int)DaliTestResultDataPoint.InvalidTestResult);

            // discard the first response received after sending a test command (ED or CTRL-TT)
            if ((long)response == (channel.Address - 1))
            {
                PrintDebugMessage("<Gateway=" + channel.GatewayName + " Device=" + channel.Description + " DeviceId=" + channel.DeviceId + "> test start confirmation received over the result object (" + response + ").");
                return;
            }

            if (responseIsTestStart)
            {
                PrintDebugMessage("<Gateway=" + channel.GatewayName + " Device=" + channel.Description + " DeviceId=" + channel.DeviceId + "> external test result request received over the result object (" + response + ").");
                return;
            }

            if (responseIsInvalid)
            {
                PrintDebugMessage("<Gateway=" + channel.GatewayName + " Device=" + channel.Description + " DeviceId=" + channel.DeviceId + "> invalid test result received over the result object (" + response + ").");

                // An invalid result becomes an all-failed result: bits 11 and 16-23 are set, the
                // duration byte (bits 24-31) is zeroed, and bits 8, 9, 10 and 12 are cleared.
                response = SetBit(response, 11);
                response = SetBit(response, 18);
                response = SetBit(response, 17);
                response = SetBit(response, 16);
                response = SetBit(response, 23);
                response = SetBit(response, 21);
                response = SetBit(response, 19);
                response = SetBit(response, 22);
                response = SetBit(response, 20);

                response = response & 0x00FFFFFF;       // Duration reset

                response = ClearBit(response, 12);
                response = ClearBit(response, 10);
                response = ClearBit(response, 8);
                response = ClearBit(response, 9);
            }

            // The check and the parser both see the rewritten value, not the one received.
            PrintErrorIfUnexpectedResultReceived(channel, response);

            ParseTestResponse(channel, response);

            CheckAndPrintCurrentRunningTests(false, 0);
        }

        /// <summary>
        /// Decodes a state word, status in bits 8-10 and phase in bits 11-12, into a test command
        /// and applies it with SetTestState. For paused duration tests it also starts the
        /// partial-duration and duration timers on the channel.
        /// </summary>
        private void ProcessTestStateReceived(UInt16 response, DaliChannel channel, DateTime timestamp)
        {
            try
            {
                LogMessageToDb(channel, channel.GatewayName, DaliCytezaObjectTypes.DaliTestState, timestamp, response, true, channel.Address);

                if (channel != null)
                {
                    try
                    {
                        // A failure while adding the state text is reported but does not stop the
                        // state from being applied.
                        AddStateMessageToLogEntry(channel, response);
                    }
                    catch (Exception)
                    {
                        PrintDebugMessage("ProcessTestStateReceived() - Error adding state message to database: response=" + response + " / gateway=" + channel.GatewayName + " / address=" + channel.Address);
                    }

                    // A set Invalid flag ends processing after the value has already been logged
                    // and added to the log entry.
                    bool resultInvalid = IsBitSet(response, (int)DaliTestStateResponseFlag.Invalid);
                    if (resultInvalid) { return; }

                    DaliTestCommands testCommandValue = DaliTestCommands.DaliTestInvalid;

                    // Example: 0x1100 gives status 1 (function test) and phase 2 (paused).
                    byte StatusValueOfTest = (byte)((response & 0x700) >> 8);
                    byte StateValueOfTest = (byte)((response & 0x1800) >> 11);

                    PrintDebugMessage("State Received: <Gateway=" + channel.GatewayName + " Device=" +
                                    channel.Description + " DeviceId=" + channel.DeviceId + "> " +
                                    "Test=" + (TestStateResponseLastOrCurrentTest)StatusValueOfTest +
                                    " State=" + (TestStateResponseTestState)StateValueOfTest);

                    // Status 3 maps to the duration test instead of the partial one whenever
                    // PartialDurationTestState is anything but NotRunning. Statuses 0, 5 and 6
                    // leave DaliTestInvalid.
                    switch (StatusValueOfTest)
                    {
                        case 1: testCommandValue = DaliTestCommands.EmergencyLightFunction; break;
                        case 2: testCommandValue = DaliTestCommands.EmergencyDuration; break;
                        case 3:
                            if (channel.PartialDurationTestState != PartialDurationTestStates.NotRunning)
                            { //execute properties change, when a currently running test is updated!
                                testCommandValue = DaliTestCommands.EmergencyDuration;
                            }
                            else
                            {
                                testCommandValue = DaliTestCommands.EmergencyPartialDuration;
                            }
                            break;
                        case 4: testCommandValue = DaliTestCommands.EmergencyMode; break;
                        case 7: testCommandValue = DaliTestCommands.DaliTestInvalid; break;
                    }

                    // Every phase returns early when enableStateUpdateByStateInput is off; the
                    // not-started phase also gives way to a test the channel is running. Not
                    // started and finished both clear the test with DaliTestInvalid, while running
                    // and paused apply the decoded command.
                    switch (StateValueOfTest)
                    {
                        case 0:         // not started
                            {
                                if (channel.IsRunningTest) { return; }
                                if (!channel.enableStateUpdateByStateInput) { return; }
                                SetTestState(channel, DaliTestCommands.DaliTestInvalid, false);
                                break;
                            }
                        case 3:        // finished
                            {
                                if (!channel.enableStateUpdateByStateInput) { return; }
                                SetTestState(channel, DaliTestCommands.DaliTestInvalid, false);
                                break;
                            }
                        case 1:        // running
                            {
                                if (!channel.enableStateUpdateByStateInput) { return; }
                                SetTestState(channel, testCommandValue, false);
                                break;
                            }
                        case 2:        // paused
                            {

                                // This timer bookkeeping runs before the enable check, so it
                                // happens even when updates from the state input are off.
                                // Environment.TickCount counts milliseconds since system start and
                                // wraps around; a DurationTestStartTimestamp of 0 is taken as not
                                // yet started.
                                if (StatusValueOfTest == 3)       //Duration or PartialDuration
                                {
                                    if (channel.CurrentTestRunning == DaliTestCommands.EmergencyDuration)
                                    { //regular Duration Test?
                                        if (channel.PartialDurationTestState == PartialDurationTestStates.PartialDurationInitiateStarted)
                                        {// partial duration, test running?
                                            // A pause report while the partial test is
                                            // InitiateStarted moves it to Started and records the
                                            // start tick.
                                            channel.PartialDurationTestState = PartialDurationTestStates.PartialDurationStarted;
                                            channel.PartialDurationTestStartTimestamp = Environment.TickCount;
                                        }
                                    }
                                    else if (channel.CurrentTestRunning == DaliTestCommands.EmergencyPartialDuration)
                                    {
                                        if (channel.DurationTestStartTimestamp == 0) //duration test was not running so far
                                            channel.DurationTestStartTimestamp = Environment.TickCount; //=> start now
                                    }
                                }

                                if (!channel.enableStateUpdateByStateInput) { return; }
                                SetTestState(channel, testCommandValue, false);
                                break;
                            }

                    }
                }
                else
                {
                    PrintDebugMessage("ProcessTestStateReceived() - Channel not found: response=" + response + " / gateway=" + channel.GatewayName + " / address=" + channel.Address);
                }

            }
            catch (Exception ex)
            {
                // Only the exception message is traced here, not the stack trace the result
                // handlers record.
                SimpleTrace.Error("Dali Exception in ProcessTestStateReceived(): " + ex.Message);
                PrintDebugMessage("Exception processing received test state.");
            }
        }
        #endregion

    }
}
