/*
 * Turns shared-property writes that limit charging current into OCPP 1.6 charging profiles, and
 * handles the properties for clearing profiles, ID-tag teach-in, the connection check and the
 * charge history bridge. A max-current write runs SpHandler_SetMaxCurrent, then
 * SpHandler_Decoupled_SetMaxCurrent, which either only stores the limit on the channel (no
 * connection) or starts a background task that runs SetMaxCurrent_CheckRamp and then
 * SetMaxCurrent. SetMaxCurrent clamps the value, stores it, converts it to watts or DC amperes,
 * clears old profiles, sends the new profile and mirrors the stored limits to the charge station
 * bridge. Connector 0 holds the station-wide limit. ChargeHistoryBridgeSubscriptions is a
 * reference-counted dictionary guarded by a lock.
 */
using Sydefen.Definitions;
using Sydefen.Definitions.OCPP;
using Sydefen.ComponentUtils.EMS;
using Sydefen.Definitions.UI.EnumTypeConverter;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using VoIP.SDK;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
namespace Sydefen.ComponentProvider.Components.OCPP
{
	public partial class OCPPComponent : SydefenComponent, IDataConfigAccess, IDataStoreAccess
	{
		/// <summary>
		/// Returns early while the driver is off or the station is unknown, unused or switched off.
		/// A connection that is present is handled on a thread-pool task, so the property callback
		/// does not wait for OCPP round trips. Exceptions from that task are swallowed.
		/// </summary>
		private void SpHandler_Decoupled_SetMaxCurrent(object value, SharedProperty sharedProperty, bool sendToBridge)
		{
			if(!DriverActivated) return;
			var channel = GetStation(sharedProperty);
			// ReSharper disable once RedundantJumpStatement
			if(channel == null) return;
			if(!channel.UseInProject) return;
			if(!channel.StationOnOff) return;
			SetSp(sharedProperty, value, false, true); // Reset value to same to trigger event based polls again
			var currentToSet = 0.0d;
			var connector = GetConnector(sharedProperty);
			var connection = GetConnection(channel);
			// The SetSp call above has already run, so the property is re-set even when a
			// non-numeric value is then rejected here.
			if(Utils.Conversion.SydefenValueChecker.IsNumeric(value))
				currentToSet = Convert.ToDouble(Utils.Conversion.SydefenValueConverter.ConvertToNumericDotNetType(value));
			else
			{
				PrintMessageToDebugSp(GetDebugHeader(connection, connector) + " (SetMaxCurrent) SpHandler_SetMaxCurrent() Error - nummeric value required.");
				return;
			}
			// With no OCPP connection the limit is only stored on the channel model: no profile is
			// sent and the bridge is not told. Connector 0 is copied to every connector, and on a
			// single-connector station a connector write is mirrored to 0. Example: with 2
			// connectors, 16 on connector 0 sets 0, 1 and 2 to 16, while 10 on connector 1 changes
			// only connector 1.
			if(connection == null)
			{
#pragma warning disable CS0618 // Typ oder Element ist veraltet
				channel.SetMaxCurrent(connector, currentToSet);
#pragma warning restore CS0618 // Typ oder Element ist veraltet
				if(connector == 0)
				{
					for(var i = 1; i <= channel.NumberOfConenctors; i++)
						// ReSharper disable once ObsoleteMemberUsage
						channel.SetMaxCurrent(i, currentToSet);
				}
				else
				{
					if(channel.NumberOfConenctors == 1)
#pragma warning disable CS0618 // Typ oder Element ist veraltet
						channel.SetMaxCurrent(0, currentToSet);
#pragma warning restore CS0618 // Typ oder Element ist veraltet
				}
				return;
			}
			System.Threading.Tasks.Task.Factory.StartNew(() =>
			{
				try
				{
					// The error text from the ramp check is discarded; only the debug log shows
					// failures.
					SetMaxCurrent_CheckRamp(channel, connector, connection, currentToSet, $"{nameof(SpHandler_Decoupled_SetMaxCurrent)}()", out string error, sendToBridge);
				}
				catch
				{
					// ignored
				}
			});
		}
		/// <summary>
		/// Registered property handler. It ignores the timestamp and always asks for the limits to
		/// be mirrored to the charge station bridge.
		/// </summary>
		private void SpHandler_SetMaxCurrent(object value, DateTime timestamp, Sydefen.Component.Definitions.Communication.SharedProperty sharedProperty)
		{
			SpHandler_Decoupled_SetMaxCurrent(value, sharedProperty, true);
		}
		/// <summary>
		/// Returns true when a ramp step is deferred, and also when an exception is caught, because
		/// change starts as true.
		/// </summary>
		private bool SetMaxCurrent_CheckRamp(OCPPChannel station, int connector, Sydefen.ComponentUtils.OCPP.ChargePoint chargePoint, double targetCurrent, string callInfo, out string error, bool sendToBridge = true, bool skipClear = false, bool doNotSetConnectors = false, bool force = false, bool useLowerStart = true, bool treatRampAsInternalRamp = false, bool useIncrementalCurrentWork = true, bool isAutomatic = false)
		{
			// Without useIncrementalCurrentWork the target is set at once (no ramp); without
			// useLowerStart a ramp step is not raised to MinimumRampStartCurrent. treatRampAsInternalRamp
			// and isAutomatic (a limit of the load management) change nothing here.
			bool change = true;
			error = "";
			var valueToSet = targetCurrent;
			bool sendNotApplyRamp = false;
			try
			{
				OCPPChannel.RampData rampData = station.GetRampData(connector);
				// With ramping on, a lower limit is sent at once. A higher limit is approached by
				// RampIncrementPerTick per step, and only once more than _Property_RampInterval
				// seconds have passed since the last step. Example: stored 0 A, increment 2,
				// MinimumRampStartCurrent 6, target 16 gives 6 first (raised to the start
				// current), then 8, 10 and so on up to 16.
				if(station.ExtendedSettingsToUse.EnableRampming && useIncrementalCurrentWork)
				{
					if(targetCurrent < station.GetMaxCurrent(connector))
					{
						sendNotApplyRamp = true;
						// Resetting the timestamp lets the next increase pass the interval check
						// at once instead of waiting a full interval.
						rampData.LastRampUpateTimestamp = DateTime.MinValue;
					}
					else
					{
						if((DateTime.Now - rampData.LastRampUpateTimestamp).TotalSeconds > _Property_RampInterval)
						{
							sendNotApplyRamp = true;
							valueToSet = station.GetMaxCurrent(connector) + station.ExtendedSettingsToUse.RampIncrementPerTick;
							if(useLowerStart && valueToSet < station.MinimumRampStartCurrent) valueToSet = station.MinimumRampStartCurrent;
							// Caps the step at the target. Example: stored 14 A with increment 4
							// gives 18, which becomes 16.
							if(valueToSet > targetCurrent) valueToSet = targetCurrent;
							rampData.LastRampUpateTimestamp = DateTime.Now;
						}
						else
							sendNotApplyRamp = false;
					}
				}
				else
					sendNotApplyRamp = true;
				// The target is recorded even when no step is sent in this call.
				rampData.TargetCurrent = targetCurrent;
				if(sendNotApplyRamp)
				{
					change = SetMaxCurrent(station, connector, chargePoint, valueToSet, callInfo, out error, sendToBridge, skipClear, doNotSetConnectors, force);
				}
				else
				{
					PrintMessageToDebugSp(GetDebugHeader(station) + $" (SetMaxCurrent) {nameof(SetMaxCurrent_CheckRamp)}() do not set direct", false, true);
				}
			}
			catch(Exception e)
			{
				PrintMessageToDebugSp(GetDebugHeader(station) + $" (SetMaxCurrent) {nameof(SetMaxCurrent_CheckRamp)}() Exception {e.Message}");
			}
			return change;
		}
		/// <summary>
		/// The do/while(false) lets each guard break out to the common return with change still
		/// false. After the guards it clamps and stores the value, converts it, clears profiles,
		/// sends the profile and then notifies the bridge.
		/// </summary>
		private bool SetMaxCurrent(OCPPChannel station, int connector, Sydefen.ComponentUtils.OCPP.ChargePoint chargePoint, double value, string callInfo, out string error, bool sendToBridge = true, bool skipClear = false, bool doNotSetConnectors = false, bool force = false)
		{
			bool change = false;
			error = "";
			string ignore = "";
			do
			{
				try
				{
					// Rounded to two decimals before any comparison, so the zero and min/max
					// checks see the same number that is stored.
					value = Math.Round(value, 2);
					// When the charge point is not connected the stored limits are left unchanged
					// and false is returned.
					if(_ocpp == null || chargePoint == null || chargePoint.channel == null || !chargePoint.channel.Connected)
					{
						PrintMessageToDebugSp(GetDebugHeader(station) + " (SetMaxCurrent) skipped (_ocpp null or charge point not (no longer) connected)", false, true);
						break;
					}
					if(station.ExtendedSettingsToUse.DisableSmartCharging)
					{
						PrintMessageToDebugSp(string.Format("{0} (SetMaxCurrent) " + "SetMaxCurrent(connector {1}, {2}A) skiped as smart charging is disabled for this station.", GetDebugHeader(chargePoint, connector), connector, value), false, true);
						break;
					}
					if(station.FullTransparentProxy)
					{
						PrintMessageToDebugSp(string.Format("{0} (SetMaxCurrent) " + "SetMaxCurrent(connector {1}, {2}A) skiped as we are working as full transparent proxy for this station", GetDebugHeader(chargePoint, connector), connector, value), false, true);
						break;
					}
					// A ChargePointMaxProfile applies to the whole charge point, so this mode
					// accepts only connector 0.
					if(connector != 0 && station.ExtendedSettingsToUse.MaxCurrentProfileType == Sydefen.Definitions.OCPP.MaxCurrentProfileType.ChargePointMaxProfilePurpose)
					{
						PrintMessageToDebugSp(string.Format("{0} (SetMaxCurrent) Do not perform SetMaxCurrent(connector {1}, {2}A) as ProfilePurpose is set to ChargePointMaxProfile which is not valid on connector level.", GetDebugHeader(chargePoint, connector), connector, value), true);
						break;
					}
					Sydefen.ComponentUtils.OCPP.V16.SmartCharging.CsChargingProfiles chargingProfile = null;
					// TxDefaultProfile is the default purpose. TxDefaultProfileSimulateReadyState
					// also sends its main profile as TxProfile, and sends a separate
					// TxDefaultProfile further down.
					Sydefen.ComponentUtils.OCPP.V16.SmartCharging.CsChargingProfilesChargingProfilePurpose profilePurpose = Sydefen.ComponentUtils.OCPP.V16.SmartCharging.CsChargingProfilesChargingProfilePurpose.TxDefaultProfile;
					if(station.ExtendedSettingsToUse.MaxCurrentProfileType == Sydefen.Definitions.OCPP.MaxCurrentProfileType.ChargePointMaxProfilePurpose)
						profilePurpose = Sydefen.ComponentUtils.OCPP.V16.SmartCharging.CsChargingProfilesChargingProfilePurpose.ChargePointMaxProfile;
					else if(station.ExtendedSettingsToUse.MaxCurrentProfileType == Sydefen.Definitions.OCPP.MaxCurrentProfileType.TxProfile)
						profilePurpose = Sydefen.ComponentUtils.OCPP.V16.SmartCharging.CsChargingProfilesChargingProfilePurpose.TxProfile;
					else if(station.ExtendedSettingsToUse.MaxCurrentProfileType == Sydefen.Definitions.OCPP.MaxCurrentProfileType.TxDefaultProfileSimulateReadyState)
						profilePurpose = Sydefen.ComponentUtils.OCPP.V16.SmartCharging.CsChargingProfilesChargingProfilePurpose.TxProfile;
					// A value below the station minimum becomes 0 (stop) rather than being raised.
					// Example: MinCurrent 6 and a request of 4 A sends 0.
					if(value != 0 && value < station.MinCurrent)
					{
						PrintMessageToDebugSp(
							string.Format(
								"{0} (SetMaxCurrent) Requested MaxCurrent is {1}, but min value for the station is {2} -> Replace requested value by 0.", GetDebugHeader(chargePoint, connector), value,
								station.MinCurrent));
						value = 0;
					}
					// The upper clamp applies only when MaxCurrent is set above MinCurrent.
					// Example: Max 32, Min 6 and a request of 40 A gives 32.
					if(value != 0 && station.MaxCurrent > station.MinCurrent && value > station.MaxCurrent)
					{
						PrintMessageToDebugSp(
							string.Format("{0} (SetMaxCurrent) " +
														"Requested MaxCurrent is {1}, but max value for the station is {2} -> Replace requested value by maximum current."
								, GetDebugHeader(chargePoint, connector), value, station.MaxCurrent));
						value = station.MaxCurrent;
					}
					// Read before the overwrite below, for the zero-to-zero check further down.
					double oldValue = station.GetMaxCurrent(connector);

#pragma warning disable CS0618 // Typ oder Element ist veraltet
					// The stored value is the clamped AC current, before any conversion to watts
					// or DC amperes. doNotSetConnectors turns off copying it to the other
					// connectors.
					station.SetMaxCurrent(connector, value);
#pragma warning restore CS0618 // Typ oder Element ist veraltet
					if(doNotSetConnectors == false)
					{
						if(connector == 0)
						{
							for(var i = 1; i <= station.NumberOfConenctors; i++)
								// ReSharper disable once ObsoleteMemberUsage
								station.SetMaxCurrent(i, value);
						}
						else
						{
							if(station.NumberOfConenctors == 1)
#pragma warning disable CS0618 // Typ oder Element ist veraltet
								station.SetMaxCurrent(0, value);
#pragma warning restore CS0618 // Typ oder Element ist veraltet
						}
					}
					// The measured inlet voltage is used, and the configured AC or DC voltage
					// replaces it when it is missing or zero.
					double? acVoltage = (double?)station.GetMeassurement(connector, (int)Sydefen.ComponentUtils.OCPP.V16.Core.SampledValuePhase.N, (int)Sydefen.ComponentUtils.OCPP.V16.Core.SampledValueMeasurand.Voltage, (int)Sydefen.ComponentUtils.OCPP.V16.Core.SampledValueLocation.Inlet);
					double? dcVoltage = GetCarSideMeassurement(station, connector, Sydefen.ComponentUtils.OCPP.V16.Core.SampledValuePhase.N, Sydefen.ComponentUtils.OCPP.V16.Core.SampledValueMeasurand.Voltage, type: typeof(double));
					if(acVoltage == null || acVoltage == 0.0) acVoltage = station.ExtendedSettingsToUse.ACVoltage;
					if(dcVoltage == null || dcVoltage == 0.0) dcVoltage = station.ExtendedSettingsToUse.DCVoltage;
					// The fallback limit is used for the TxDefault profile in ready-state
					// simulation; a negative DefaultFallbackLimit means the station minimum is
					// used.
					var defaultValue = station.ExtendedSettings.DefaultFallbackLimit >= 0 ? station.ExtendedSettings.DefaultFallbackLimit : station.MinCurrent;
					var limitLabel = "MAX CURRENT (AC)";
					Sydefen.ComponentUtils.OCPP.V16.Core.ChargingScheduleChargingRateUnit chargingRateUnit = Sydefen.ComponentUtils.OCPP.V16.Core.ChargingScheduleChargingRateUnit.A;
					if(station.ExtendedSettingsToUse.SetPower)
					{
						chargingRateUnit = Sydefen.ComponentUtils.OCPP.V16.Core.ChargingScheduleChargingRateUnit.W;
						if(station.ExtendedSettings.SetDc)
						{
							limitLabel = "MAX POWER (DC)";
						}
						else
						{
							limitLabel = "MAX POWER (AC)";
						}
						// The charge limit and the fallback limit are both converted to watts with
						// the same voltage and efficiency.
						value = GetPowerValue(value, acVoltage.Value, station.ExtendedSettingsToUse.SetDc, station.ExtendedSettingsToUse.AC2DCEfficency);
						defaultValue = GetPowerValue(defaultValue, acVoltage.Value, station.ExtendedSettingsToUse.SetDc, station.ExtendedSettingsToUse.AC2DCEfficency);
					}
					else
					{
						if(station.ExtendedSettings.SetDc)
						{
							limitLabel = "MAX CURRENT (DC)";
							// Converts AC amperes to the DC current that gives the same power
							// after conversion losses.
							value = GetDcCurrent(value, acVoltage.Value, dcVoltage.Value, station.ExtendedSettings.AC2DCEfficency);
							defaultValue = GetDcCurrent(defaultValue, acVoltage.Value, dcVoltage.Value, station.ExtendedSettings.AC2DCEfficency);
						}
					}
					// A calendar block forces both limits to 0 after conversion, so it wins over
					// every other setting.
					if(station.IsDisabledByCalendar(connector))
					{
						value = 0;
						defaultValue = 0;
					}
					// force bypasses this shortcut. The shortcut returns true and also skips the
					// bridge update.
					if(force == false && oldValue == 0.0d && value == 0)
					{
						PrintMessageToDebugSp(GetDebugHeader(chargePoint, connector) + " (SetMaxCurrent) Old and new value is 0 - do not send to avoid clearing profile and set it to 0 which would leadt to a switch on/off cycle: ", false, true);
						return true;
					}
					// The profile id is the connector plus one, so connector 0 uses id 1 and
					// connector 2 uses id 3. The stack level is either the connector number or the
					// configured level.
					int profileId = connector + 1;
					int profileStackLevel = station.ExtendedSettingsToUse.ProfileStackLevelConnectorBased ? connector : station.ExtendedSettingsToUse.ProfileStackLevel;
					int? duration = null;
					// Only in ready-state simulation with a positive Duration does the profile get
					// a duration, set to Duration plus 10.
					if(station.ExtendedSettings.MaxCurrentProfileType == Sydefen.Definitions.OCPP.MaxCurrentProfileType.TxDefaultProfileSimulateReadyState && station.ExtendedSettings.Duration > 0)
						duration = station.ExtendedSettings.Duration + 10;
					Sydefen.ComponentUtils.OCPP.V16.SmartCharging.CsChargingProfilesChargingProfileKind chargingProfileKind = Sydefen.ComponentUtils.OCPP.V16.SmartCharging.CsChargingProfilesChargingProfileKind.Absolute;
					if(station.ExtendedSettingsToUse.ProfileTypeRecurrance) chargingProfileKind = Sydefen.ComponentUtils.OCPP.V16.SmartCharging.CsChargingProfilesChargingProfileKind.Recurring;

					chargingProfile = this.CreateCsChargingProfiles(profileId, profileStackLevel, profilePurpose, chargingRateUnit, null, value, station.ExtendedSettingsToUse.ProfileAddStartSchedule, chargingProfileKind, duration);
					// Clears in order: profile 1 on connector 0, then this connector's own id,
					// then on single-connector stations an unfiltered clear (unless skipped) and,
					// for connector 0, id 2 on connector 1. Only ChargePointMax mode uses its own
					// purpose; every other mode, TxProfile included, clears TxDefaultProfile.
					// Clear responses are ignored.
					if(skipClear == false && station.ExtendedSettingsToUse.ClearProfilesBeforeSet)
					{
						Sydefen.ComponentUtils.OCPP.V16.SmartCharging.ClearChargingProfileRequestChargingProfilePurpose chargingProfilePurpose = Sydefen.ComponentUtils.OCPP.V16.SmartCharging.ClearChargingProfileRequestChargingProfilePurpose.TxDefaultProfile;
						if(station.ExtendedSettingsToUse.MaxCurrentProfileType == Sydefen.Definitions.OCPP.MaxCurrentProfileType.ChargePointMaxProfilePurpose)
							chargingProfilePurpose = Sydefen.ComponentUtils.OCPP.V16.SmartCharging.ClearChargingProfileRequestChargingProfilePurpose.ChargePointMaxProfile;
						Sydefen.ComponentUtils.OCPP.V16.SmartCharging.ClearChargingProfileResponse clearChargingProfileResponse;
						_ocpp.ClearChargingProfile(chargePoint, out clearChargingProfileResponse, out ignore, profileId: 1, connectorId: 0, type: chargingProfilePurpose);
						if(connector > 0)
							_ocpp.ClearChargingProfile(chargePoint, out clearChargingProfileResponse, out ignore, profileId: profileId, connectorId: connector, type: chargingProfilePurpose);
						if(station.NumberOfConenctors == 1) // Just to be compatible with V2.6, we used ID 0 as global profile for connectorless stations
						{
							if(station.ExtendedSettingsToUse.SkipClearProfilesGlobal == false)
								_ocpp.ClearChargingProfile(chargePoint, out clearChargingProfileResponse, out ignore);
							if(connector == 0) // Clear 2,1 intead of 0,1
								_ocpp.ClearChargingProfile(chargePoint, out clearChargingProfileResponse, out ignore, profileId: 2, connectorId: 1, type: chargingProfilePurpose);
						}
					}
					Sydefen.ComponentUtils.OCPP.V16.SmartCharging.SetChargingProfileResponse setChargingProfileResponse = null;
					// Sent once per connector until station.DefaultProfile marks it as set. If the
					// main profile is sent afterwards, change and error are overwritten by that
					// result.
					if(station.ExtendedSettings.MaxCurrentProfileType == Sydefen.Definitions.OCPP.MaxCurrentProfileType.TxDefaultProfileSimulateReadyState && station.IsDefaultProfileSet(connector) == false)
					{
						int profileIdTxDefault = GetDefaultProfileId(profileId, station);

						var chargingProfileDefault = this.CreateCsChargingProfiles(profileIdTxDefault, profileStackLevel, Sydefen.ComponentUtils.OCPP.V16.SmartCharging.CsChargingProfilesChargingProfilePurpose.TxDefaultProfile, chargingRateUnit, null, defaultValue, station.ExtendedSettingsToUse.ProfileAddStartSchedule, chargingProfileKind);
						change = _ocpp.SetChargingProfile(chargePoint, connector, chargingProfileDefault, out setChargingProfileResponse, out error);
						if(change)
						{
							station.DefaultProfile(connector, true);
							PrintMessageToDebugSp(string.Format("{0} (SetMaxCurrent) ({1}) TxDefault sucessfully  set to {2}.", GetDebugHeader(chargePoint, connector), callInfo, value), false, true);
						}
						else
						{
							PrintMessageToDebugSp(string.Format("{0} (SetMaxCurrent) ({1}) TxDefault failed to set to {2} ({3})", GetDebugHeader(chargePoint, connector), callInfo, value, error));
						}
					}
					bool okToSend = true;
					if(station.ExtendedSettings.MaxCurrentProfileType == Sydefen.Definitions.OCPP.MaxCurrentProfileType.TxDefaultProfileSimulateReadyState || station.ExtendedSettings.MaxCurrentProfileType == Sydefen.Definitions.OCPP.MaxCurrentProfileType.TxProfile)
					{
						// We need to set it after reading default profiles so the station is not simulated as charging afterwards
						long transactionId = station.GetCurrentTransactionId(connector);
						// -1 means no running transaction is known. A transaction-bound profile
						// cannot be addressed, so nothing is sent and false is returned with an
						// error.
						if(transactionId == -1)
						{
							okToSend = false;
							setChargingProfileResponse = null;
							change = false;
							error = @"Can not send Tx specific request as TX id is not known";
						}
						else
						{
							chargingProfile.TransactionId = (int)transactionId;
							station.LastTxRefreshTimestamp = DateTime.Now; // We do not get a recurring TX specific profile as transaction id is unique - simulate recuring request by heartbeat
						}
					}
					if(okToSend)
						change = _ocpp.SetChargingProfile(chargePoint, connector, chargingProfile, out setChargingProfileResponse, out error);

					// The log shows the charge point's response status followed by any error in
					// brackets.
					string logMessage = setChargingProfileResponse != null ? setChargingProfileResponse.Status.ToString() : "";
					if(error != "")
						logMessage = logMessage + "(" + error + ")";
					if(change)
					{
						PrintMessageToDebugSp(string.Format("{0} (SetMaxCurrent) ({1}) Max current sucessfully set to {2}: {3}", GetDebugHeader(chargePoint, connector), callInfo, value, logMessage), false, true);
					}
					else
					{
						PrintMessageToDebugSp(string.Format("{0} (SetMaxCurrent) ({1}) Failed to set max current to {2}: {3}", GetDebugHeader(chargePoint, connector), callInfo, value, logMessage));
					}
					// Sends the stored ampere limits for connector 0 and each connector, not the
					// converted values, and does so even when the send failed.
					if(sendToBridge == true)
					{
						SendDataToChargePointBridge(station, 0, Sydefen.Definitions.ChargeStationBridge.ChargeStationBridgeDataKeys.MaxCurrent, station.GetMaxCurrent(0));
	
						for(int i = 1; i <= station.NumberOfConenctors; i++)
							SendDataToChargePointBridge(station, i, Sydefen.Definitions.ChargeStationBridge.ChargeStationBridgeDataKeys.MaxCurrent, station.GetMaxCurrent(i));
					}
				}
				catch(Exception e)
				{
					// The exception is logged and change keeps whatever value it had when the
					// exception was thrown.
					PrintMessageToDebugSp(GetDebugHeader(station) + " (SetMaxCurrent) Exception: " + e.Message, true);
				}
			}
			while(false);
			return change;
		}
		/// <summary>
		/// Three-phase power from phase current and phase voltage, with an optional AC-to-DC loss
		/// (0.9 when no positive efficiency is configured). Example: 16 A at 230 V gives 11040 W,
		/// and with DC and efficiency 0 it gives 9936 W.
		/// </summary>
		private double GetPowerValue(double value, double acVoltage, bool setDc, double aC2DCEfficency)
		{
			value = 3.0 * value * (double)acVoltage;
			if(setDc)
			{
				double factor = aC2DCEfficency > 0 ? aC2DCEfficency : 0.9;
				value = value * factor;
			}
			value = Math.Round(value, 2);
			return value;
		}
		/// <summary>
		/// AC power in kW, scaled by efficiency, divided by DC voltage. Example: 16 A, 230 V,
		/// efficiency 0.9 and 400 V DC give 11.04 kW, then 9.936 kW, then 24.84 A. A result of 0
		/// (for example efficiency 0) leaves the AC value unchanged.
		/// </summary>
		private double GetDcCurrent(double value, double acVoltage, double dcVoltage, double efficency)
		{
			double powerAc = value * 3.0 * acVoltage / 1000.0;
			double powerDc = powerAc * efficency;
			double dcCurrent = (1000.0 * powerDc / dcVoltage);
			if(dcCurrent != 0.0)
				value = dcCurrent;
			value = Math.Round(value, 2);
			return value;
		}
		/// <summary>
		/// A numeric value clears only that profile id; any other value clears all profiles. It
		/// runs in the background across stations and skips transparent-proxy, unused, disconnected
		/// and connectionless stations.
		/// </summary>
		private void SPHandler_ClearAllProfiles(object value, DateTime timestamp, SharedProperty sharedProperty)
		{
			int? id = null;
			if(Utils.Conversion.SydefenValueChecker.IsNumeric(value))
				id = Utils.Conversion.SydefenValueConverter.ConvertToInt32(value);
			if(DriverActivated && _ocpp != null)
			{
				System.Threading.Tasks.Task.Factory.StartNew(() =>
				{
					foreach(var station in _Property_Channels.Values)
					{
						if(station.FullTransparentProxy)
						{
							PrintMessageToDebugSp("(ClearProfiles) " + $"{nameof(SPHandler_ClearAllProfiles)}() skiped (FullTransparentProxy) for station " + station.Name, false, true);
							continue;
						}
						if(!station.UseInProject || !station.Connected) continue;
						var connection = GetConnection(station);
						if(connection == null) continue;
						if(!id.HasValue)
							ClearProfiles(connection);
						else
							ClearProfiles(connection, profileId: id);
					}
				});
			}
		}
		/// <summary>
		/// Sets the teach-in state from a boolean value and marks it as global. Non-boolean values
		/// are ignored.
		/// </summary>
		private void SPHandler_EnableIdTeachIn(object value, DateTime timestamp, SharedProperty sharedProperty)
		{
			if(DriverActivated && _ocpp != null && Utils.Conversion.SydefenValueChecker.IsBoolean(value))
			{
				TeachInMode = Utils.Conversion.SydefenValueConverter.ConvertToBooleanDotNetType(value);
				TeachInModePerStation = false;
				PrintMessageToDebugSp($"Set ID-Tag TeachIn Mode to {value}", true);
			}
		}
		/// <summary>
		/// Same as the global teach-in handler, except that TeachInModePerStation is set to true.
		/// </summary>
		private void SPHandler_EnableIdTeachPerStation(object value, DateTime timestamp, SharedProperty sharedProperty)
		{
			if(DriverActivated && _ocpp != null && Utils.Conversion.SydefenValueChecker.IsBoolean(value))
			{
				TeachInMode = Utils.Conversion.SydefenValueConverter.ConvertToBooleanDotNetType(value);
				TeachInModePerStation = true;
				PrintMessageToDebugSp($"Set ID-Tag TeachIn Mode (per station) to {value}", true);
			}
		}
		/// <summary>
		/// Passes a boolean value straight to the OCPP server's connection-check switch. Other
		/// values are ignored.
		/// </summary>
		private void SPHandler_DisableConnectionCheck(object value, DateTime timestamp, SharedProperty sharedProperty)
		{
			if(DriverActivated && _ocpp != null && Utils.Conversion.SydefenValueChecker.IsBoolean(value))
			{
				_ocpp.DisableConnectionCheck = Utils.Conversion.SydefenValueConverter.ConvertToBooleanDotNetType(value);
			}
		}
		/// <summary>
		/// A value that is not bridge data is logged and otherwise ignored. Messages from the two
		/// car bridge senders and messages with key None are dropped, and any key not handled below
		/// is ignored too.
		/// </summary>
		private void SPHandler_ChargeHistoryBridge(object value, DateTime timestamp, SharedProperty sharedProperty)
		{
			Sydefen.Definitions.ChargeHistoryBridge.ChargeHistoryBridgeData data = null;
			try
			{
				data = (Sydefen.Definitions.ChargeHistoryBridge.ChargeHistoryBridgeData)value;
			}
			catch
			{
				SimpleTrace.Error("(ChargeHistoryBridge) Error converting Shared Property <OCPPConnection>");
			}
			if(data != null)
			{
				if(data.Sender == Sydefen.Definitions.ChargeHistoryBridge.ChargeHistoryBridgeDataSender.CarBridgeOCPP)
					return;
				if(data.Sender == Sydefen.Definitions.ChargeHistoryBridge.ChargeHistoryBridgeDataSender.CarBridgeAmperix)
					return;
				if(data.DataKey == Sydefen.Definitions.ChargeHistoryBridge.ChargeHistoryBridgeDataKeys.None)
					return;

				if(data.DataKey == Sydefen.Definitions.ChargeHistoryBridge.ChargeHistoryBridgeDataKeys.Subscribe)
				{
					PrintMessageToDebugSp("(ChargeHistoryBridge) subscripe " + (data.IsStationName ? "station" : "idtag") + " " + data.IdTagOrStationName, false, true);
					lock(ChargeHistoryBridgeSubscriptions)
					{
						// Station names get a trailing asterisk so that a station and an ID tag
						// with the same text have separate counters. Example: two subscribes to
						// station Garage give key "Garage*" with count 2.
						string key = data.IsStationName ? data.IdTagOrStationName + "*" : data.IdTagOrStationName;
						try
						{
							if(ChargeHistoryBridgeSubscriptions.ContainsKey(key) == false)
								ChargeHistoryBridgeSubscriptions.Add(key, 1);
							else
								ChargeHistoryBridgeSubscriptions[key] += 1;
						}
						catch
						{
							// ignored
						}
					}
					// After subscribing, it sends the transaction history, pauses 10 ms, sends the
					// energy of running transactions and finally the consumption plots.
					SendDataToChargeHistoryBridge(data.IdTagOrStationName, data.IsStationName);
					System.Threading.Thread.Sleep(10);
					try
					{
						// Send current energy
						foreach(OCPPChannel station in _Property_Channels.Values)
						{
							// A station name stops at the first station with that name. An ID tag
							// is searched across all stations' running transactions.
							if(data.IsStationName)
							{
								if(data.IdTagOrStationName == station.Name)
								{
									foreach(var transaction in station.CurrentTransactions.Values)
									{
										SendDataToChargeHistoryBridge_UpdateCurrentTransactionEnergy(transaction.IdTag, station.Name, transaction.TransactionId, transaction.MeterTransfered);
									}
									break;
								}
							}
							else
							{
								foreach(var transaction in station.CurrentTransactions.Values)
								{
									if(transaction != null && transaction.IdTag == data.IdTagOrStationName)
									{
										SendDataToChargeHistoryBridge_UpdateCurrentTransactionEnergy(transaction.IdTag, station.Name, transaction.TransactionId, transaction.MeterTransfered);
									}
								}
							}
						}
					}
					catch(Exception e)
					{
						PrintMessageToDebugSp("(ChargeHistoryBridge) Exception sending current transaction energy to history bridge: "+ e.Message);
					}
					SendDataToChargeHistoryBridge_ConsumptionPlots(data.IdTagOrStationName, data.IsStationName);
					return;
				}
				if(data.DataKey == Sydefen.Definitions.ChargeHistoryBridge.ChargeHistoryBridgeDataKeys.Unsubscribe)
				{
					PrintMessageToDebugSp("(ChargeHistoryBridge) unsubscripe " + (data.IsStationName ? "station" : "idtag") + " " + data.IdTagOrStationName, false, true);
					lock(ChargeHistoryBridgeSubscriptions)
					{
						// Each unsubscribe lowers the count, and the key is removed at zero.
						// Example: after two subscribes, the second unsubscribe removes "Garage*".
						// Unknown keys are ignored.
						string key = data.IsStationName ? data.IdTagOrStationName + "*" : data.IdTagOrStationName;
						try
						{
							if(ChargeHistoryBridgeSubscriptions.ContainsKey(key) == true)
							{
								ChargeHistoryBridgeSubscriptions[key]--;
								if(ChargeHistoryBridgeSubscriptions[key] == 0)
									ChargeHistoryBridgeSubscriptions.Remove(key);
							}
						}
						catch
						{
							// ignored
						}
					}
					return;
				}
				// A refresh only re-sends the transaction history; subscriptions, running energy
				// and plots are not touched.
				if(data.DataKey == Sydefen.Definitions.ChargeHistoryBridge.ChargeHistoryBridgeDataKeys.RequestTransactions)
				{
					PrintMessageToDebugSp("(ChargeHistoryBridge) Refresh request received from history bridge for id " + data.IdTagOrStationName);
					SendDataToChargeHistoryBridge(data.IdTagOrStationName, data.IsStationName);
				}
			}
		}
	}
}
