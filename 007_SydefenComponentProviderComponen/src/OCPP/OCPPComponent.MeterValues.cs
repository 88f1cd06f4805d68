/*
 * Handles an OCPP 1.6 MeterValues request from a charge point for one channel and connector. It
 * first reconciles the reported transaction id, then keeps one sample per measurand and phase and
 * normalises and rotates the phases. It stores the samples through SetMeassurement and
 * UpdateMeassurementSp. DC chargers set up for conversion get grid-side power and per-phase
 * current derived from the car-side power. For AC chargers, missing inlet or outlet values are
 * filled from the other side and overall sums are built. Finally it decides by power change
 * whether to forward the raw message to the backend, updates DLM data and pushes changed values to
 * the charge station bridge.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Sydefen.Component.Definitions;
using Sydefen.ComponentUtils.OCPP;
using Sydefen.ComponentUtils.OCPP.V16;
using Sydefen.ComponentUtils.OCPP.V16.Core;
using Sydefen.Definitions.ChargeStationBridge;
using Sydefen.Definitions.OCPP;
using Sydefen.Utils;
using TransactionData = Sydefen.Definitions.OCPP.TransactionData;

namespace Sydefen.ComponentProvider.Components.OCPP
{

	/// <summary>
	/// Connect/Update to Backend OCPP Serive and Update StateTable
	/// </summary>
	public partial class OCPPComponent : SydefenComponent, IDataConfigAccess, IDataStoreAccess
	{
#region Handle Specific Requests from Backend -----------------------------------------------------------------------------------------------------------------

        /// <summary>
        /// Entry point for one MeterValues request on a channel. The steps run in a fixed order:
        /// transaction check, charging check, sample selection, normalisation and storage, derived
        /// values, backend forwarding, DLM update and bridge updates. Later steps read values that
        /// earlier steps stored on the channel, so reordering them changes what the backend and the
        /// bridge see. originalMessage is the raw text that is forwarded unchanged when the power
        /// change is large enough.
        /// </summary>
        private void HandleRequestMeterValues(MeterValuesRequest request, OCPPChannel channel, ComponentUtils.OCPP.ChargePoint chargePoint, string originalMessage)
        {
            // Each MeterValues request handled here runs under MeterValueLock. Two requests
            // therefore cannot interleave their reads and writes of the channel's measurement
            // state inside this method.
            lock (MeterValueLock)
            {
                try
                {
                    // This is stamped before anything else. A request that returns early for a
                    // connector that is not charging, or that throws, still records when meter
                    // values last arrived. Environment.TickCount counts milliseconds since system
                    // start and wraps around after about 24.9 days.
                    channel.LastMeterTimeStamp = Environment.TickCount;

                    // Overall outlet import power as it was before this request changes anything.
                    // It is compared further down with the value after the update to decide
                    // whether the message is forwarded to the backend.
                    var previous_powerImport = GetMeterValue(channel, request.ConnectorId, SampledValuePhase.N,
                        SampledValueMeasurand.Power_Active_Import, SampledValueLocation.Outlet);

                    // A transaction id of 0 skips this check. When the charge point reports a
                    // different id than the one tracked for the connector, the tracked transaction
                    // is treated as ended. A stop record is logged for it and the reported id
                    // becomes the current one.
                    if (request.TransactionId != 0 && !channel.CheckCurrentTransactionId(request.ConnectorId, request.TransactionId))
                    {
                        // Stays -1 when no transaction is tracked for the connector. It is used
                        // only in the debug message.
                        long oldTransactionId = -1;
                        // Both the key and a non-null entry are checked, because the dictionary
                        // can hold a null entry for a connector.
                        if (channel.CurrentTransactions.ContainsKey(request.ConnectorId) && channel.CurrentTransactions[request.ConnectorId] != null)
                        {
                            oldTransactionId = channel.CurrentTransactions[request.ConnectorId].TransactionId;
                        }

                        PrintMessageToDebugSp(
                            string.Format(
                                "{0} (HandleRequest) CheckCurrentTransactionId(con={1}, oldId={2}, requestId={3}) failed -> Log old and set new Transaction",
                                GetDebugHeader(channel), request.ConnectorId, oldTransactionId, request.TransactionId), false, false, 1);

                        // Looks up the stored data of the transaction that is about to be
                        // replaced, so the stop record can carry its id tag and last meter
                        // reading.
                        var previousTransactionData = channel.GetTransactionDataByTransactionId(
                            channel.GetCurrentTransactionId(request.ConnectorId));

                        // The stop record is built locally and only passed to LogTransaction.
                        // MeterStop falls back to -1 when there is no stored data or no meter end.
                        // The timestamp is the local time at which the mismatch was seen.
                        StopTransactionRequest transactionRequest = new StopTransactionRequest()
                        {
                            TransactionId = channel.GetCurrentTransactionId(request.ConnectorId),
                            Timestamp = DateTime.Now,
                            IdTag = previousTransactionData?.IdTag,
                            MeterStop = previousTransactionData?.MeterEnd ?? -1
                        };

                        // This must come before SetCurrentTransaction. After the new id is set,
                        // GetCurrentTransactionId would return the new id and the old transaction
                        // could no longer be logged.
                        LogTransaction(transactionRequest, channel, chargePoint);


                        SetCurrentTransaction(channel, request.ConnectorId, request.TransactionId, "", "", "HandleRequestMeterValues()");
                        // Clears the connector's charge power history, so data points added
                        // further down start fresh for the new transaction.
                        channel.ResetChargePowerData(request.ConnectorId);
                    }

                    bool connectorIsActuallyCharging;
                    // If ConnectorIsActuallyCharging throws, the exception is swallowed and the
                    // samples are processed as if the connector were charging.
                    try
                    {
                        connectorIsActuallyCharging = ConnectorIsActuallyCharging(channel, request.ConnectorId);
                        if (!connectorIsActuallyCharging)
                        {
                            // For a connector that is not charging, the stored measurements are
                            // reset and all samples are dropped. The return also skips backend
                            // forwarding, the DLM update and the bridge updates, and the lock is
                            // released.
                            ResetMeassurementValues(channel, request.ConnectorId, false);
                            return;
                        }
                    }
                    catch
                    {
                    }

                    // Holds one chosen sample per key across all MeterValue entries of the
                    // request, together with the timestamp of the entry it came from.
                    Dictionary<string, MeassureData> overallMeassureData = new Dictionary<string, MeassureData>();
                    // A fixed en-US culture makes decimal values parse and format with a point,
                    // whatever the machine's culture is.
                    IFormatProvider cultureInfo = CultureInfo.GetCultureInfo("en-US");
                    foreach (MeterValue meterValue in request.MeterValue)
                    {
                        foreach (SampledValue data in meterValue.SampledValue)
                        {
                            // The key combines measurand and phase only. Location is not part of
                            // it, so samples that differ only in location compete for the same
                            // slot. A missing phase adds an empty string, so Current_Import
                            // without a phase gets the key "Current_Import".
                            String key = data.Measurand.ToString() + data.Phase.ToString();

                            // State of charge is always filed under the EV location. The bridge
                            // update at the end reads SoC from that location.
                            if (data.Measurand == SampledValueMeasurand.SoC)
                            {
                                data.Location = SampledValueLocation.EV;
                            }

                            if (overallMeassureData.ContainsKey(key))
                            {
                                // An entry with a strictly later timestamp replaces the stored
                                // sample.
                                bool isNewer = overallMeassureData[key].timestamp < meterValue.Timestamp;

                                bool isEquallyDated = false;
                                // For equal timestamps the larger numeric value wins, so 15.8
                                // replaces a stored 15.2. If either value fails to parse, the
                                // sample seen first is kept. isEquallyDated is set only when the
                                // new value is larger, not for every equal timestamp.
                                if(overallMeassureData[key].timestamp.Equals(meterValue.Timestamp))
                                {
                                    //equally dated value, take larger value
                                    if(  double.TryParse(data.Value, NumberStyles.Any, cultureInfo, out double currentValue) 
                                      && double.TryParse(overallMeassureData[key].data.Value, NumberStyles.Any, cultureInfo, out double currentHighest))
                                        {
                                        if(currentHighest < currentValue)
                                        {
                                            isEquallyDated = true;
                                        }
                                    }
                                }

                                if (isNewer || isEquallyDated)
                                {
                                        overallMeassureData[key] = new MeassureData { timestamp = meterValue.Timestamp, data = data };
                                }
                            }
                            else
                            {
                                // First sample for this key. The SampledValue object itself is
                                // stored, so the phase changes below modify the request's own
                                // samples.
                                overallMeassureData.Add(key, new MeassureData { timestamp = meterValue.Timestamp, data = data });
                            }
                        }
                    }

                    // With no selected samples, storage and derived values are skipped. The
                    // forwarding decision, the DLM update and the bridge updates below still run.
                    if (overallMeassureData.Count > 0)
                    {
                        foreach (MeassureData meassureData in overallMeassureData.Values)
                        {
                            SampledValue data = meassureData.data;
                            // Only samples in Raw format are normalised, rotated and stored.
                            // Samples in any other format pass through this loop without effect.
                            if (data.Format == SampledValueFormat.Raw)
                            {
                                // Currents reported against neutral are renamed to the plain names
                                // L1..L3. Every current is then stored under one phase name per
                                // conductor.
                                if (data.Measurand.Equals(SampledValueMeasurand.Current_Export) || data.Measurand.Equals(SampledValueMeasurand.Current_Import))
                                {
                                    //swap phases for 
                                    if (data.Phase.Equals(SampledValuePhase.L1N))
                                    {
                                        data.Phase = SampledValuePhase.L1;
                                    }
                                    if (data.Phase.Equals(SampledValuePhase.L2N))
                                    {
                                        data.Phase = SampledValuePhase.L2;
                                    }
                                    if (data.Phase.Equals(SampledValuePhase.L3N))
                                    {
                                        data.Phase = SampledValuePhase.L3;
                                    }
                                }

                                // Voltages are renamed the other way, to L1N..L3N. These are the
                                // names under which the voltage lookups further down read them.
                                if(data.Measurand == SampledValueMeasurand.Voltage)
                                {
                                    if(data.Phase == SampledValuePhase.L1)
                                    {
                                        data.Phase = SampledValuePhase.L1N;
                                    }
                                    
                                    if (data.Phase == SampledValuePhase.L2)
                                    {
                                        data.Phase = SampledValuePhase.L2N;
                                    }
                                    
                                    if (data.Phase == SampledValuePhase.L3)
                                    {
                                        data.Phase = SampledValuePhase.L3N;
                                    }
                                }

                                // Maps the phases reported by the charge point onto the
                                // installation's wiring, as set by the channel's PhaseRotation
                                // setting. It runs after normalisation, so currents are mapped via
                                // L1..L3 and voltages via L1N..L3N. N and missing phases are left
                                // unchanged. Each case is a permutation, so no two phases end up
                                // on the same name.
                                PhaseRotation phaseRotation = channel.ExtendedSettingsToUse.PhaseRotation;
                                switch (phaseRotation)
                                {
                                    // L1 stays and L2 and L3 swap, so a current on L2 is stored as
                                    // L3.
                                    case PhaseRotation.RotateCCW:
                                        if (data.Phase == SampledValuePhase.L1)
                                        {
                                            data.Phase = SampledValuePhase.L1;
                                        }
                                        else if (data.Phase == SampledValuePhase.L2)
                                        {
                                            data.Phase = SampledValuePhase.L3;
                                        }
                                        else if (data.Phase == SampledValuePhase.L3)
                                        {
                                            data.Phase = SampledValuePhase.L2;
                                        }
                                        else if (data.Phase == SampledValuePhase.L1N)
                                        {
                                            data.Phase = SampledValuePhase.L1N;
                                        }
                                        else if (data.Phase == SampledValuePhase.L2N)
                                        {
                                            data.Phase = SampledValuePhase.L3N;
                                        }
                                        else if (data.Phase == SampledValuePhase.L3N)
                                        {
                                            data.Phase = SampledValuePhase.L2N;
                                        }

                                        break;
                                    // Cyclic shift: L1 becomes L2, L2 becomes L3 and L3 becomes
                                    // L1, and the same for the neutral-referenced names.
                                    case PhaseRotation.RotateCW:
                                        if (data.Phase == SampledValuePhase.L1)
                                        {
                                            data.Phase = SampledValuePhase.L2;
                                        }
                                        else if (data.Phase == SampledValuePhase.L2)
                                        {
                                            data.Phase = SampledValuePhase.L3;
                                        }
                                        else if (data.Phase == SampledValuePhase.L3)
                                        {
                                            data.Phase = SampledValuePhase.L1;
                                        }
                                        else if (data.Phase == SampledValuePhase.L1N)
                                        {
                                            data.Phase = SampledValuePhase.L2N;
                                        }
                                        else if (data.Phase == SampledValuePhase.L2N)
                                        {
                                            data.Phase = SampledValuePhase.L3N;
                                        }
                                        else if (data.Phase == SampledValuePhase.L3N)
                                        {
                                            data.Phase = SampledValuePhase.L1N;
                                        }

                                        break;
                                    // L1 and L2 swap and L3 stays.
                                    case PhaseRotation.Swap_L1_CW:
                                        if (data.Phase == SampledValuePhase.L1)
                                        {
                                            data.Phase = SampledValuePhase.L2;
                                        }
                                        else if (data.Phase == SampledValuePhase.L2)
                                        {
                                            data.Phase = SampledValuePhase.L1;
                                        }
                                        else if (data.Phase == SampledValuePhase.L3)
                                        {
                                            data.Phase = SampledValuePhase.L3;
                                        }
                                        else if (data.Phase == SampledValuePhase.L1N)
                                        {
                                            data.Phase = SampledValuePhase.L2N;
                                        }
                                        else if (data.Phase == SampledValuePhase.L2N)
                                        {
                                            data.Phase = SampledValuePhase.L1N;
                                        }
                                        else if (data.Phase == SampledValuePhase.L3N)
                                        {
                                            data.Phase = SampledValuePhase.L3N;
                                        }

                                        break;
                                    // L1 becomes L3, L2 becomes L1 and L3 becomes L2. This
                                    // reverses the RotateCW shift.
                                    case PhaseRotation.Swap_L1_CCW:
                                        if (data.Phase == SampledValuePhase.L1)
                                        {
                                            data.Phase = SampledValuePhase.L3;
                                        }
                                        else if (data.Phase == SampledValuePhase.L2)
                                        {
                                            data.Phase = SampledValuePhase.L1;
                                        }
                                        else if (data.Phase == SampledValuePhase.L3)
                                        {
                                            data.Phase = SampledValuePhase.L2;
                                        }
                                        else if (data.Phase == SampledValuePhase.L1N)
                                        {
                                            data.Phase = SampledValuePhase.L3N;
                                        }
                                        else if (data.Phase == SampledValuePhase.L2N)
                                        {
                                            data.Phase = SampledValuePhase.L1N;
                                        }
                                        else if (data.Phase == SampledValuePhase.L3N)
                                        {
                                            data.Phase = SampledValuePhase.L2N;
                                        }

                                        break;
                                    default:
                                        break;
                                }


                                // Without DC conversion, each phase voltage is stored twice: as
                                // inlet voltage on its own phase and as overall outlet voltage.
                                // The overall outlet voltage therefore ends up holding whichever
                                // phase voltage was processed last. This check reads
                                // ExtendedSettings, while the DC branch below reads
                                // ExtendedSettingsToUse.
                                if (!channel.ExtendedSettings.ConvertDC2AC && data.Measurand.Equals(SampledValueMeasurand.Voltage) && data.Phase != null)
                                {
                                    channel.SetMeassurement(request.ConnectorId, (int)data.Phase.Value, (int)data.Measurand, (int)SampledValueLocation.Inlet, data.Value);
                                    channel.SetMeassurement(request.ConnectorId, (int)SampledValuePhase.N, (int)data.Measurand, (int)SampledValueLocation.Outlet, data.Value);
                                }

                                // Samples with context Transaction_Begin are not stored, except
                                // temperature. All other samples go to UpdateMeassurementSp with
                                // their own unit and location.
                                if (data.Context != SampledValueContext.Transaction_Begin || data.Measurand == SampledValueMeasurand.Temperature)
                                {
                                    UpdateMeassurementSp(channel, request.ConnectorId, data.Phase, data.Measurand, data.Value, data.Unit, data.Location, request.TransactionId);

                                    // overall current is needed by the frontend
                                    if (data.Measurand == SampledValueMeasurand.Current_Import
                                        && (data.Phase == SampledValuePhase.N || data.Phase == null))
                                    {
                                        // When this setting is on, the overall current is copied
                                        // to L1, L2 and L3. Each copy is first set on the channel
                                        // at the EV location, then at the Inlet location.
                                        // UpdateMeassurementSp follows only when the matching
                                        // SetMeassurement call returns true: with Inlet after the
                                        // EV write and with Outlet after the Inlet write.
                                        if(channel.ExtendedSettingsToUse.UseOverallCurrentAsPhaseCurrent)
                                        {
                                            List<SampledValuePhase> phasesToUpdate = new List<SampledValuePhase>();
                                            phasesToUpdate.Add(SampledValuePhase.L1);
                                            phasesToUpdate.Add(SampledValuePhase.L2);
                                            phasesToUpdate.Add(SampledValuePhase.L3);

                                            foreach(var phaseToUpdate in phasesToUpdate)
                                            {
                                                if (channel.SetMeassurement(request.ConnectorId, (int)phaseToUpdate,
                                                    (int)SampledValueMeasurand.Current_Import, (int)SampledValueLocation.EV, data.Value))
                                                {
                                                    UpdateMeassurementSp(channel, request.ConnectorId, phaseToUpdate,  data.Measurand, data.Value, data.Unit, SampledValueLocation.Inlet, request.TransactionId);
                                                }

                                                if (channel.SetMeassurement(request.ConnectorId, (int)phaseToUpdate,
                                                    (int)SampledValueMeasurand.Current_Import, (int)SampledValueLocation.Inlet, data.Value))
                                                {
                                                    UpdateMeassurementSp(channel, request.ConnectorId, phaseToUpdate, data.Measurand, data.Value, data.Unit, SampledValueLocation.Outlet, request.TransactionId);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // DC conversion derives grid-side values from the car-side power using the
                        // configured efficiency and the grid voltage. The else branch instead
                        // fills missing inlet or outlet values for AC charge points.
                        if (channel.ExtendedSettingsToUse.ConvertDC2AC)
                        {
                            double? carSidePower = GetCarSideMeassurement(channel, request.ConnectorId, SampledValuePhase.N,
                                SampledValueMeasurand.Power_Active_Import, typeof(double));

                            // When the car-side power is missing or zero, it is computed as DC
                            // voltage times DC current, so 400 V and 25 A give 10000 W. A missing
                            // voltage falls back to the configured DCVoltage. A missing current
                            // falls back to 0, which yields 0 W.
                            if (carSidePower == null || carSidePower == 0)
                            {
                                double? dC_Voltage = GetCarSideMeassurement(channel, request.ConnectorId, SampledValuePhase.N,
                                    SampledValueMeasurand.Voltage, typeof(double));
                                double? dC_Current = GetCarSideMeassurement(channel, request.ConnectorId, SampledValuePhase.N,
                                    SampledValueMeasurand.Current_Import, typeof(double));

                                if (dC_Voltage == null)
                                {
                                    dC_Voltage = channel.ExtendedSettings.DCVoltage;
                                }

                                if (dC_Current == null)
                                {
                                    dC_Current = 0;
                                }

                                double calculatedPower = (double)dC_Voltage * (double)dC_Current;

                                // The computed power is written as overall outlet power only when
                                // it differs from the value read. A power that is still 0 after
                                // the computation is not written again.
                                if (carSidePower != calculatedPower)
                                {
                                    carSidePower = calculatedPower;
                                    UpdateMeassurementSp(channel, request.ConnectorId, SampledValuePhase.N,
                                        SampledValueMeasurand.Power_Active_Import, carSidePower.ToString(),
                                        SampledValueUnit.W, SampledValueLocation.Outlet, request.TransactionId);
                                }
                            }

                            if (carSidePower != null)
                            {
                                // The grid voltage is the average of the three inlet phase
                                // voltages, and only when all three are present. Otherwise the
                                // configured ACVoltage is used, and it is also written as the
                                // L1N..L3N inlet voltage. The lookups use the phase names L1N..L3N
                                // under which voltages are stored after normalisation.
                                double? gridVoltage = channel.ExtendedSettingsToUse.ACVoltage;
                                double? power_l1 = (double?)channel.GetMeassurement(request.ConnectorId, (int)SampledValuePhase.L1N,
                                    (int)SampledValueMeasurand.Voltage, (int)SampledValueLocation.Inlet, null);
                                double? power_l2 = (double?)channel.GetMeassurement(request.ConnectorId, (int)SampledValuePhase.L2N,
                                    (int)SampledValueMeasurand.Voltage, (int)SampledValueLocation.Inlet, null);
                                double? power_l3 = (double?)channel.GetMeassurement(request.ConnectorId, (int)SampledValuePhase.L3N,
                                    (int)SampledValueMeasurand.Voltage, (int)SampledValueLocation.Inlet, null);

                                // When all three inlet phase voltages are present they are
                                // averaged, so 231, 229 and 230 V give 230 V.
                                if (power_l1 != null && power_l2 != null && power_l3 != null)
                                {
                                    gridVoltage = (power_l1 + power_l2 + power_l3) / 3;
                                }
                                else
                                {
                                    List<SampledValuePhase> sampledValuePhases = new List<SampledValuePhase>();
                                    sampledValuePhases.Add(SampledValuePhase.L1N);
                                    sampledValuePhases.Add(SampledValuePhase.L2N);
                                    sampledValuePhases.Add(SampledValuePhase.L3N);

                                    foreach (var phase in sampledValuePhases)
                                    {
                                        UpdateMeassurementSp(channel, request.ConnectorId, phase,
                                            SampledValueMeasurand.Voltage, channel.ExtendedSettingsToUse.ACVoltage.ToString(cultureInfo),
                                            SampledValueUnit.V, SampledValueLocation.Inlet, request.TransactionId);
                                    }
                                }

                                // These two checks only log. The fallbacks themselves are applied
                                // just below.
                                if (channel.ExtendedSettingsToUse.AC2DCEfficency == 0)
                                {
                                    PrintMessageToDebugSp(GetDebugHeader(channel) +
                                                          " (HandleRequest) Efficency is set to 0 - using default value of 0.9", false, false, 1);
                                }

                                if (gridVoltage == 0)
                                {
                                    PrintMessageToDebugSp(GetDebugHeader(channel) +
                                                          " (HandleRequest) V_AC is set to 0 - using default value of 230V", false, false, 1);
                                }

                                // Worked example: 11000 W on the car side with efficiency 0.9
                                // gives 12222.2 W on the grid side, written floored as 12222 W. At
                                // 230 V that is 53.1 A in total, written as 17.7 A per phase after
                                // rounding to one decimal.
                                double efficency = channel.ExtendedSettingsToUse.AC2DCEfficency > 0
                                    ? channel.ExtendedSettingsToUse.AC2DCEfficency
                                    : 0.9;

                                // A missing or non-positive grid voltage falls back to 230 V, so
                                // the current division below never divides by zero.
                                gridVoltage = gridVoltage > 0 ? gridVoltage : 230;
                                double power = (double)carSidePower / efficency;
                                double gridCurrent = power / (double)gridVoltage;
                                // The total current is split evenly over three phases, however
                                // many phases the charger actually uses.
                                double current = gridCurrent / 3;

                                UpdateMeassurementSp(channel, request.ConnectorId, SampledValuePhase.N,
                                    SampledValueMeasurand.Power_Active_Import, Math.Floor(power).ToString(),
                                    SampledValueUnit.W, SampledValueLocation.Inlet, request.TransactionId);

                                // The overall inlet current is written with the one-third
                                // per-phase value. The same value is written for L1, L2 and L3
                                // below.
                                UpdateMeassurementSp(channel, request.ConnectorId, SampledValuePhase.N,
                                    SampledValueMeasurand.Current_Import, Math.Round(current, 1).ToString(cultureInfo),
                                    SampledValueUnit.A, SampledValueLocation.Inlet, request.TransactionId);

                                List<SampledValuePhase> sampledValuePhases_l = new List<SampledValuePhase>();
                                sampledValuePhases_l.Add(SampledValuePhase.L1);
                                sampledValuePhases_l.Add(SampledValuePhase.L2);
                                sampledValuePhases_l.Add(SampledValuePhase.L3);

                                foreach (var phase in sampledValuePhases_l)
                                {
                                    UpdateMeassurementSp(channel, request.ConnectorId, phase,
                                        SampledValueMeasurand.Current_Import, Math.Round(current, 1).ToString(cultureInfo),
                                        SampledValueUnit.A, SampledValueLocation.Inlet, request.TransactionId);
                                }
                            }
                        }
                        else
                        {
                            // AC branch. The overall current sums are read once, before the
                            // per-phase loop. They decide below whether the computed total is
                            // written to each side.
                            var currentSum_in = GetMeassurement(request, SampledValuePhase.N,
                                SampledValueMeasurand.Current_Import, SampledValueLocation.Inlet);

                            var currentSum_out = GetMeassurement(request, SampledValuePhase.N,
                                SampledValueMeasurand.Current_Import, SampledValueLocation.Outlet);

                            double maxCurrentOffered = 0.0;

                            double overall_current_offered = 0.0; // has to be written to state table to have the overall sum for
                            // frontend visualization

                            List<SampledValuePhase> phasesToCheck = new List<SampledValuePhase>();
                            phasesToCheck.Add(SampledValuePhase.L1);
                            phasesToCheck.Add(SampledValuePhase.L2);
                            phasesToCheck.Add(SampledValuePhase.L3);

                            // For each phase, a missing inlet value is copied from an existing
                            // outlet value. An inlet-only value is copied to the outlet when the
                            // request also has no overall outlet current. The phase contributes
                            // its inlet value, else its outlet value, else 0.
                            foreach (var phase in phasesToCheck)
                            {
                                double? currentValue_in = (double?)GetMeassurement(request,
                                                     phase,
                                                     SampledValueMeasurand.Current_Import, SampledValueLocation.Inlet);

                                double? currentValue_out = (double?)GetMeassurement(request,
                                                     phase,
                                                     SampledValueMeasurand.Current_Import, SampledValueLocation.Outlet);

                                // patch if charge point deliver grid side only measurements

                                if (currentValue_in == null && currentValue_out != null)
                                {
                                    UpdateMeassurementSp(channel, request.ConnectorId, phase,
                                        SampledValueMeasurand.Current_Import, ((double)currentValue_out).ToString(cultureInfo),
                                        SampledValueUnit.A, SampledValueLocation.Inlet, request.TransactionId);
                                }

                                if (currentSum_out == null && currentValue_in != null && currentValue_out == null)
                                {
                                    UpdateMeassurementSp(channel, request.ConnectorId, phase,
                                        SampledValueMeasurand.Current_Import, ((double)currentValue_in).ToString(cultureInfo),
                                        SampledValueUnit.A, SampledValueLocation.Outlet, request.TransactionId);
                                }

                                // Example: L1 at 16 A on the inlet, L2 at 16 A on the outlet only
                                // and L3 absent give contributions of 16, 16 and 0.
                                // overall_current_offered is then 32.
                                double value = currentValue_in != null ? (double)currentValue_in :
                                    currentValue_out != null ? (double)currentValue_out :
                                    0;

                                if (maxCurrentOffered < value)
                                {
                                    maxCurrentOffered = value;
                                }

                                overall_current_offered += value;
                            }

                            // If the phases sum to 0, the reported overall inlet current is used
                            // first, then the overall outlet current.
                            if (overall_current_offered == 0 && currentSum_in != null)
                            {
                                overall_current_offered = (double)currentSum_in;
                            }

                            if (overall_current_offered == 0 && currentSum_out != null)
                            {
                                overall_current_offered = (double)currentSum_out;
                            }

                            // write overall sum in
                            // visualization, prio "in"

                            if (currentSum_in == null)
                            {
                                // The computed total is written only to a side that had no overall
                                // current of its own, so a reported total is not overwritten.
                                UpdateMeassurementSp(channel, request.ConnectorId, SampledValuePhase.N,
                                   SampledValueMeasurand.Current_Import, overall_current_offered.ToString(cultureInfo),
                                   SampledValueUnit.A, SampledValueLocation.Inlet, request.TransactionId);
                            }

                            if (currentSum_out == null)
                            {
                                UpdateMeassurementSp(channel, request.ConnectorId, SampledValuePhase.N,
                                    SampledValueMeasurand.Current_Import, overall_current_offered.ToString(cultureInfo),
                                    SampledValueUnit.A, SampledValueLocation.Outlet, request.TransactionId);
                            }

                            // offered voltage, max calc
                            maxCurrentOffered = 0.0;
                            // Collects the highest per-phase voltage of L1N..L3N in
                            // maxCurrentOffered, which is reset to 0 just above. A phase voltage
                            // missing on the inlet is copied from the outlet.
                            List<SampledValuePhase> phases = new List<SampledValuePhase>();
                            phases.Add(SampledValuePhase.L1N);
                            phases.Add(SampledValuePhase.L2N);
                            phases.Add(SampledValuePhase.L3N);

                            foreach (var phase in phases)
                            {
                                double? value_in = (double?)GetMeassurement(request, phase,
                                                     SampledValueMeasurand.Voltage, SampledValueLocation.Inlet);

                                double? value_out = (double?)GetMeassurement(request, phase,
                                                     SampledValueMeasurand.Voltage, SampledValueLocation.Outlet);

                                // patch if charge point deliver grid side only measurements

                                if (value_in == null && value_out != null)
                                {
                                    UpdateMeassurementSp(channel, request.ConnectorId, phase,
                                        SampledValueMeasurand.Voltage, ((double)value_out).ToString(cultureInfo),
                                        SampledValueUnit.V, SampledValueLocation.Inlet, request.TransactionId);
                                }

                                double value = value_in != null ? (double)value_in :
                                    value_out != null ? (double)value_out :
                                    0;

                                if (maxCurrentOffered < value)
                                {
                                    maxCurrentOffered = value;
                                }
                            }

                            var voltageOffered_in_L = GetMeassurement(request,
                                                 SampledValuePhase.N,
                                                 SampledValueMeasurand.Voltage, SampledValueLocation.Inlet);

                            var voltageOffered_out_L = GetMeassurement(request,
                                                 SampledValuePhase.N,
                                                 SampledValueMeasurand.Voltage, SampledValueLocation.Outlet);

                            // When the request has an overall inlet voltage but no overall outlet
                            // voltage, the highest phase voltage is written as the overall inlet
                            // voltage.
                            if (voltageOffered_out_L == null && voltageOffered_in_L != null)
                            {
                                UpdateMeassurementSp(channel, request.ConnectorId, SampledValuePhase.N,
                                    SampledValueMeasurand.Voltage, maxCurrentOffered.ToString(cultureInfo),
                                    SampledValueUnit.V, SampledValueLocation.Inlet, request.TransactionId);
                            }

                            // For overall and per-phase active import power, an outlet value
                            // without an inlet value is copied to the inlet. Nothing is copied the
                            // other way here; the overall value is mirrored both ways further
                            // down.
                            var powerOffered_in = GetMeassurement(request,
                                                     SampledValuePhase.N,
                                                     SampledValueMeasurand.Power_Active_Import, SampledValueLocation.Inlet);

                            var powerOffered_out = GetMeassurement(request,
                                                     SampledValuePhase.N,
                                                     SampledValueMeasurand.Power_Active_Import, SampledValueLocation.Outlet);

                            // patch if charge point deliver grid side only measurements

                            if (powerOffered_in == null && powerOffered_out != null)
                            {
                                UpdateMeassurementSp(channel, request.ConnectorId, SampledValuePhase.N,
                                    SampledValueMeasurand.Power_Active_Import, ((double)powerOffered_out).ToString(cultureInfo),
                                    SampledValueUnit.W, SampledValueLocation.Inlet, request.TransactionId);
                            }

                            List<SampledValuePhase> phasesP = new List<SampledValuePhase>();
                            phasesP.Add(SampledValuePhase.L1);
                            phasesP.Add(SampledValuePhase.L2);
                            phasesP.Add(SampledValuePhase.L3);

                            foreach (var phase in phasesP)
                            {
                                double? value_in = (double?)GetMeassurement(request,
                                                     phase,
                                                     SampledValueMeasurand.Power_Active_Import, SampledValueLocation.Inlet);

                                double? value_out = (double?)GetMeassurement(request,
                                                     phase,
                                                     SampledValueMeasurand.Power_Active_Import, SampledValueLocation.Outlet);

                                // patch if charge point deliver grid side only measurements

                                if (value_in == null && value_out != null)
                                {
                                    UpdateMeassurementSp(channel, request.ConnectorId, phase,
                                        SampledValueMeasurand.Power_Active_Import, ((double)value_out).ToString(cultureInfo), 
                                        SampledValueUnit.W, SampledValueLocation.Inlet, request.TransactionId);
                                }
                            }
                        }

                        // Runs after both the DC and the AC branch, but only when at least one
                        // sample was selected. For each of the four power measurands,
                        // PatchOverallPower is applied to the outlet location before the inlet
                        // location.
                        List<SampledValueMeasurand> offeredValuesToMerge = new List<SampledValueMeasurand>();
                        offeredValuesToMerge.Add(SampledValueMeasurand.Power_Active_Import);
                        offeredValuesToMerge.Add(SampledValueMeasurand.Power_Active_Export);
                        offeredValuesToMerge.Add(SampledValueMeasurand.Power_Reactive_Import);
                        offeredValuesToMerge.Add(SampledValueMeasurand.Power_Reactive_Export);

                        foreach (var measurand in offeredValuesToMerge)
                        {
                            PatchOverallPower(channel, request.ConnectorId, measurand, SampledValueLocation.Outlet);
                            PatchOverallPower(channel, request.ConnectorId, measurand, SampledValueLocation.Inlet);
                        }
                    }

                    // Overall outlet import power after all updates of this request. It is the
                    // counterpart of previous_powerImport in the forwarding decision below.
                    var inlet_powerImport = GetMeterValue(channel, request.ConnectorId, SampledValuePhase.N,
                        SampledValueMeasurand.Power_Active_Import, SampledValueLocation.Outlet);

                    // Can Happen that Charging is already finished - but meter values are still send
                    double energyTransfered = 0;
                    // The transferred energy of the connector's transaction data is used when that
                    // data exists, and 0 otherwise.
                    TransactionData lastTransactionData = channel.GetTransactionDataByConnector(request.ConnectorId);
                    if (lastTransactionData != null)
                    {
                        energyTransfered = lastTransactionData.MeterTransfered;
                    }

                    // Conversion failures here are ignored, so a value that cannot be converted
                    // does not stop the forwarding decision or the bridge updates.
                    try
                    {
                        if (inlet_powerImport != null)
                        {
                            channel.AddChargePowerDataPoint(request.ConnectorId, Convert.ToDouble(inlet_powerImport),
                                Convert.ToDouble(energyTransfered));
                        }
                    }
                    catch
                    {
                    }

                    if (inlet_powerImport != null)
                    {
                        try
                        {
                            // The message is forwarded when no earlier power was known, or when
                            // power starts from 0. It is also forwarded when power crosses the
                            // band between 800 W and 1000 W, or changes by more than 10 percent
                            // while both values are above 1000 W. So 5000 W to 5600 W is sent,
                            // since 600/5600 is about 0.107. 5000 W to 5400 W is not sent, since
                            // 400/5400 is about 0.074.
                            bool sendPower = previous_powerImport == null
                                             || ((double)previous_powerImport == 0d && (double)inlet_powerImport > 0);

                            if (previous_powerImport != null && (double)previous_powerImport > 0)
                            {
                                double inPower = (double)inlet_powerImport;
                                double lastPower = (double)previous_powerImport;

                                // && binds tighter than ||, so this is two crossing tests: rising
                                // from below 800 W to above 1000 W, or falling from above 1000 W
                                // to below 800 W. A move from 700 W to 900 W is neither.
                                if (inPower > 1000
                                          && lastPower < 800
                                          || inPower < 800
                                          && lastPower > 1000)
                                {
                                    sendPower = true;
                                }

                                // The change is measured relative to the new value, not the
                                // previous one.
                                if (inPower > 1000 && lastPower > 1000
                                                   && Math.Abs((inPower - lastPower) / inPower) > 0.1)
                                {
                                    sendPower = true;
                                }
                            }

                            // A message is forwarded at most once, tracked by its message id. It
                            // is sent only while the backend is connected and a connection exists
                            // for the channel. The raw original text is forwarded, not the samples
                            // as modified above.
                            if (sendPower && request.MessageId != channel.LastMeterValueMessageIdForwardedToBackend)
                            {
                                if (channel.BackendConnected == true)
                                {
                                    ComponentUtils.OCPP.ChargePoint connection = GetConnection(channel);
                                    if (connection != null)
                                    {
                                        _ocpp.Backend_ForwardRequest(connection, originalMessage, false, false);
                                        channel.LastMeterValueMessageIdForwardedToBackend = request.MessageId;
                                    }
                                }
                            }
                        }
                        catch
                        {
                        }
                    }
                    

                    // Called after the forwarding decision and before the overall power mirroring
                    // below, so it sees the values as stored up to this point.
                    UpdateDlmData(channel);

                    // patch if charge point deliver grid side only measurements
                    var power_in = GetMeassurement(request, SampledValuePhase.N,
                                                     SampledValueMeasurand.Power_Active_Import, SampledValueLocation.Inlet);

                    var power_out = GetMeassurement(request, SampledValuePhase.N,
                                                     SampledValueMeasurand.Power_Active_Import, SampledValueLocation.Outlet);

                    // Overall import power is mirrored in both directions. A value on only one
                    // side is copied to the other, so both sides hold a value when either was
                    // present.
                    if (power_out == null && power_in != null)
                    {
                        UpdateMeassurementSp(channel, request.ConnectorId, SampledValuePhase.N,
                            SampledValueMeasurand.Power_Active_Import, ((double)power_in).ToString(cultureInfo),
                            SampledValueUnit.W, SampledValueLocation.Outlet, request.TransactionId);

                    }

                    if (power_in == null && power_out != null)
                    {
                        UpdateMeassurementSp(channel, request.ConnectorId, SampledValuePhase.N,
                            SampledValueMeasurand.Power_Active_Import, ((double)power_out).ToString(cultureInfo),
                            SampledValueUnit.W, SampledValueLocation.Inlet, request.TransactionId);
                    }

                    var ev_powerImport = (double?)GetMeterValue(channel, request.ConnectorId, SampledValuePhase.N,
                        SampledValueMeasurand.Power_Active_Import, SampledValueLocation.Outlet);

                    // Pushes selected values to the charge station bridge. SoC is read from the EV
                    // location, and phase currents from the inlet. Phase voltages come from the
                    // inlet under L1N..L3N, and overall voltage and current from the outlet.
                    SendDataToChargePointBridgeIfChangedEnough(channel, request.ConnectorId,
                        ChargeStationBridgeDataKeys.SoC, GetMeterValue(channel, request.ConnectorId, SampledValuePhase.N,
                        SampledValueMeasurand.SoC, SampledValueLocation.EV));

                    SendDataToChargePointBridgeIfChangedEnough(channel, request.ConnectorId,
                        ChargeStationBridgeDataKeys.Current_L1, GetMeterValue(channel, request.ConnectorId, SampledValuePhase.L1,
                            SampledValueMeasurand.Current_Import, SampledValueLocation.Inlet));

                    SendDataToChargePointBridgeIfChangedEnough(channel, request.ConnectorId,
                        ChargeStationBridgeDataKeys.Current_L2, GetMeterValue(channel, request.ConnectorId, SampledValuePhase.L2,
                            SampledValueMeasurand.Current_Import, SampledValueLocation.Inlet));

                    SendDataToChargePointBridgeIfChangedEnough(channel, request.ConnectorId,
                        ChargeStationBridgeDataKeys.Current_L3, GetMeterValue(channel, request.ConnectorId, SampledValuePhase.L3,
                            SampledValueMeasurand.Current_Import, SampledValueLocation.Inlet));

                    SendDataToChargePointBridgeIfChangedEnough(channel, request.ConnectorId,
                        ChargeStationBridgeDataKeys.Voltage_L1, GetMeterValue(channel, request.ConnectorId, SampledValuePhase.L1N,
                            SampledValueMeasurand.Voltage, SampledValueLocation.Inlet));

                    SendDataToChargePointBridgeIfChangedEnough(channel, request.ConnectorId,
                        ChargeStationBridgeDataKeys.Voltage_L2, GetMeterValue(channel, request.ConnectorId, SampledValuePhase.L2N,
                            SampledValueMeasurand.Voltage, SampledValueLocation.Inlet));

                    SendDataToChargePointBridgeIfChangedEnough(channel, request.ConnectorId,
                        ChargeStationBridgeDataKeys.Voltage_L3, GetMeterValue(channel, request.ConnectorId, SampledValuePhase.L3N,
                            SampledValueMeasurand.Voltage, SampledValueLocation.Inlet));

                    // Inlet and outlet power pass a minChange of 100, while the other values use
                    // the default of SendDataToChargePointBridgeIfChangedEnough.
                    SendDataToChargePointBridgeIfChangedEnough(channel, request.ConnectorId,
                        ChargeStationBridgeDataKeys.PowerInlet, GetMeterValue(channel, request.ConnectorId, SampledValuePhase.N, 
                            SampledValueMeasurand.Power_Active_Import, SampledValueLocation.Inlet), minChange: 100);

                    SendDataToChargePointBridgeIfChangedEnough(channel, request.ConnectorId,
                        ChargeStationBridgeDataKeys.PowerOutlet, GetMeterValue(channel, request.ConnectorId, SampledValuePhase.N, 
                            SampledValueMeasurand.Power_Active_Import, SampledValueLocation.Outlet), minChange: 100);

                    SendDataToChargePointBridgeIfChangedEnough(channel, request.ConnectorId,
                        ChargeStationBridgeDataKeys.Voltage_Overall, GetMeterValue(channel, request.ConnectorId, SampledValuePhase.N, 
                            SampledValueMeasurand.Voltage, SampledValueLocation.Outlet));

                    SendDataToChargePointBridgeIfChangedEnough(channel, request.ConnectorId,
                        ChargeStationBridgeDataKeys.Current_Overall, GetMeterValue(channel, request.ConnectorId, SampledValuePhase.N, 
                            SampledValueMeasurand.Current_Import, SampledValueLocation.Outlet));
                    
                }
                catch (Exception ex)
                {
                    // Any exception in the steps above is logged through
                    // ExceptionHelper.GetaAllMessages and not rethrown. The remaining steps for
                    // this request are skipped, and the lock is released.
                    PrintMessageToDebugSp(
                        "Exception in HandleRequestMeterValues(): " + ExceptionHelper.GetaAllMessages(ex), false, false, 1);
                }
            }
        }
#endregion
    } 
}
